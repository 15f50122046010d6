/*
 * Downloads Unity asset bundles over WWW, keeps them in a static table keyed by bundle name, and
 * calls back once every bundle in a request is ready. LoadRes first makes sure the version bundle
 * is loaded through LoadVersion, then StartLoadResList registers new names in LoadResList and
 * starts one ResLoading coroutine per bundle, capped by m_OnLoading against MAX_SYNC_LOADING.
 * Names that another request is already downloading are parked in WaitList, which Update polls
 * through CheckWaitList. Loaded bundles stay until ReleaseNonWaitingAsset or ReleaseAllRes unloads
 * them. The same path fetches the setting bundle, whose XML is parsed partly on a worker thread,
 * and a patch pass (PreLoad, StartPreLoad, ResPreLoading) fills the cache for uncached bundles
 * behind a progress window.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

using TELRELIN.NetworkTasks;

using Oblefen.Tasks;
using TELRELIN.Network.Protocols;
using System.Text;
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Utils;

using System.Xml;
using System.Threading;

using Ionic.Zlib;
using Ionic.Zip;
using System.Diagnostics;

/// <summary>
/// Awake picks the server roots and starts the connection request before Start waits on it; Update
/// drives the wait list for the whole lifetime of the component.
/// </summary>
public class WWWResLoader : MonoBehaviour
{
    /// <summary>
    /// Created in Start; SetLoadingWnd writes its completed/total counter and ShowLoadingWnd
    /// toggles it.
    /// </summary>
    public LoadingWnd m_LoadingWnd;
    /// <summary>
    /// Created lazily by ShowPreLoadingWnd(true) and destroyed by ShowPreLoadingWnd(false).
    /// </summary>
    public PreLoadingWnd m_PreLoadingWnd;

    /// <summary>
    /// Ceiling on concurrent downloads; ResLoading and ResPreLoading coroutines sleep
    /// WAIT_CHECK_TIME at a time while m_OnLoading is at or above it.
    /// </summary>
    private const int MAX_SYNC_LOADING = 16;
    /// <summary>
    /// Incremented just before a WWW starts and decremented once it completes; it is an instance
    /// field, so only coroutines of this component share the cap.
    /// </summary>
    private int m_OnLoading = 0;

    /// <summary>
    /// Used both as the Update polling period for the wait list and as the sleep between throttle
    /// checks.
    /// </summary>
    private const float WAIT_CHECK_TIME = 0.05f;
    /// <summary>
    /// Compared with Time.realtimeSinceStartup, so polling keeps running even when Time.timeScale
    /// is zero.
    /// </summary>
    private float m_LastCheckTime = 0.0f;

    /// <summary>
    /// Set to WWW_PIC_URL at the end of SetWWWURL; it keeps its old value when the country matches
    /// no branch.
    /// </summary>
    public string URL = string.Empty;

    /// <summary>
    /// Base for every bundle download; the name built by GetPackName and a "?v=" query are appended
    /// to it.
    /// </summary>
    public static string WWW_URL = string.Empty;
    public static string WWW_FRONTSTART_URL = string.Empty;
    public static string WWW_PIC_URL = string.Empty;

    /// <summary>
    /// Static because the static LoadingVersion coroutine reads it; it is empty until Start has
    /// chosen the folder for the country.
    /// </summary>
    public static string m_VersionFolder = string.Empty;
    /// <summary>
    /// Used as both the url and the name of the setting bundle requested by LoadXmlAsset.
    /// </summary>
    private string m_SettingFolder = string.Empty;

    /// <summary>
    /// Pending callbacks for bundles that some other request is downloading; static, so it is
    /// shared by every instance but only drained from Update.
    /// </summary>
    private static List<WaitDelBack> WaitList = new List<WaitDelBack>();

    /// <summary>
    /// One entry per bundle name; an entry is added before its download starts, with isdone false,
    /// so later requests see it as in flight. Failed downloads and released bundles are removed.
    /// </summary>
    private static Dictionary<string, ResObj> LoadResList = new Dictionary<string, ResObj>();

    /// <summary>
    /// Started by SetWWWURL and awaited by Start and ReloadConnectionCoroutine; its text is XML for
    /// _CONNECTION_.
    /// </summary>
    public static WWW m_Connection = null;
    public static WWW m_Agreement = null;

    /// <summary>
    /// Parses every XML table except the necessary ones after AfterLoadXmlAsset has started it.
    /// </summary>
    public System.Threading.Thread m_LoadSettingThread;

    /// <summary>
    /// Every loader hands the same obj it was given back to this callback, so callers use obj to
    /// carry their own state.
    /// </summary>
    public delegate void LoadResBack(object obj);

    /// <summary>
    /// Bookkeeping for one bundle: where to fetch it, the cache version, the loaded AssetBundle and
    /// which instantiated GameObjects still depend on it.
    /// </summary>
    public class ResObj
    {
        public List<GameObject> LoadedObj = new List<GameObject>();
        public string url;
        public string name;
        public int ver;
        /// <summary>
        /// Every ResObj built in this class gets 0 here.
        /// </summary>
        public uint crc;
        /// <summary>
        /// Taken from the version data; when false, ReleaseNonWaitingAsset never unloads the
        /// bundle.
        /// </summary>
        public bool bCanBeUnload;

        public AssetBundle asset;
        /// <summary>
        /// Set true only after a successful download in ResLoading; ResPreLoading sets it on its
        /// own private entries even when the download failed.
        /// </summary>
        public bool isdone;
        /// <summary>
        /// Nothing in this class sets it; ReleaseNonWaitingAsset keeps any entry where it is true.
        /// </summary>
        public bool isuse;
        public ResObj(string t_url,string t_name,int t_ver,uint t_crc,bool t_bCanBeLoad)
        {
            url = t_url;
            name = t_name;
            ver = t_ver;
            crc = t_crc;
            bCanBeUnload = t_bCanBeLoad;
        }

        /// <summary>
        /// Duplicates are ignored, so registering the same object twice still needs only one
        /// removal.
        /// </summary>
        public void AddLoadedObj(GameObject go)
        {
            if (!LoadedObj.Contains(go))
            {
                LoadedObj.Add(go);
            }
        }
        public void RemoveLoadedObj(GameObject go)
        {
            LoadedObj.Remove(go);
        }
        /// <summary>
        /// Unity's overloaded == reports destroyed GameObjects as null, so this also drops objects
        /// destroyed since they were registered.
        /// </summary>
        public void RemoveNullLoadedObj()
        {
            LoadedObj.RemoveAll(delegate(GameObject r) { return r == null; });
        }
    }


    /// <summary>
    /// A pending callback that fires once every name in namelist is either done or absent from
    /// LoadResList; extracnt offsets the counter by downloads that already finished in the request
    /// that queued it.
    /// </summary>
    private class WaitDelBack
    {
        public LoadResBack delback;
        public object obj;

        public List<string> namelist;

        public bool bShow;
        public int extracnt;

        public WaitDelBack(List<string> t_namelist, object t_obj, LoadResBack t_delback, bool t_bShow, int t_extracnt)
        {
            delback = t_delback;
            obj = t_obj;
            namelist = t_namelist;
            bShow = t_bShow;
            extracnt = t_extracnt;
        }
    }

    /// <summary>
    /// url is the pack path that GetPackName turns into a file name; name is the key in LoadResList
    /// and in the version table.
    /// </summary>
    public class WWWRes
    {
        public string url = string.Empty;
        public string name = string.Empty;
        public WWWRes(string t_url, string t_name)
        {
            url = t_url;
            name = t_name;
        }
    }

    public class ResloadVersData
    {
        public WWWRes res;
        public bool showloading;
        public LoadResBack delback;
        public object obj;
        public ResloadVersData(WWWRes t_wwwres, bool t_showloading, LoadResBack t_delback, object t_obj)
        {
            res = t_wwwres;
            showloading = t_showloading;
            delback = t_delback;
            obj = t_obj;
        }
    }
    /// <summary>
    /// Packs the LoadRes arguments so they survive the LoadVersion detour and are unpacked in
    /// StartLoadingResList.
    /// </summary>
    public class ResListloadVersData
    {
        public WWWRes[] reslist = new WWWRes[0];
        public bool showloading;
        public LoadResBack delback;
        public object obj;
        public ResListloadVersData(WWWRes[] t_reslist, bool t_showloading, LoadResBack t_delback, object t_obj)
        {
            reslist = t_reslist;
            showloading = t_showloading;
            delback = t_delback;
            obj = t_obj;
        }
    }

    /// <summary>
    /// Wraps the caller's callback so AfterLoadXmlAsset parses the setting bundle before the caller
    /// is notified.
    /// </summary>
    public class LoadXmlAssetData 
    {
        public LoadResBack delback;
        public object obj;
        public LoadXmlAssetData(LoadResBack t_delback, object t_obj)
        {
            delback = t_delback;
            obj = t_obj;
        }
    }

    /// <summary>
    /// Running this in Awake puts the connection request in flight before Start yields on it.
    /// </summary>
    void Awake()
    {
        SetWWWURL();
    }

    /// <summary>
    /// Coroutine: builds the loading window, chooses the folders for the country, then waits for
    /// the connection response and loads it into _CONNECTION_.
    /// </summary>
    IEnumerator Start()
    {
        m_LoadingWnd = GData.dataLoadManager.LoadObject("LoadingWnd", "ResGUI/LoadingWnd").GetComponent<LoadingWnd>() as LoadingWnd;

        DataLoadManager.InitTransform(GData.m_MainPanel.transform, m_LoadingWnd.transform);

        m_LoadingWnd.transform.localPosition = new Vector3(0.0f, 0.0f, -1400.0f);
        // Kept hidden until a load with showloading set shows it.
        m_LoadingWnd.ObjShow(false);

        // These folder names feed both LoadingVersion and LoadXmlAsset, so they must be set before
        // either runs.
        if (GData.CheckCountry_JP())
        {
            m_SettingFolder = "setting_jp";
            m_VersionFolder = "version_jp";
        }
        else
        {
            m_SettingFolder = "setting";
            m_VersionFolder = "version";
        }

        // m_Connection is null when SetWWWURL hit no country branch and nothing had set it before.
        if (m_Connection != null)
        {
            // WWW download and wait
            yield return m_Connection;
        }

        // On failure _CONNECTION_ stays unloaded and nothing retries here; ReloadConnection starts
        // another attempt.
        if (m_Connection == null || m_Connection.error != null)
        {
            yield break;
        }

        XmlTextReader reader_remote = new XmlTextReader(new StringReader(m_Connection.text));

        _CONNECTION_.Load(_GAMEDATA_.LoadData(reader_remote));
    }

    /// <summary>
    /// Polls the wait list about every 0.05 s of real time instead of every frame.
    /// </summary>
    void Update()
    {
        if (Time.realtimeSinceStartup >= m_LastCheckTime + WAIT_CHECK_TIME)
        {
            CheckWaitList();

            // Using the current time rather than adding the period means a long frame causes one
            // check, not a burst of catch-up checks.
            m_LastCheckTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Each country branch sets the three URL roots and starts the connection and agreement
    /// requests; the default case returns before URL is assigned and leaves everything unchanged.
    /// </summary>
    private void SetWWWURL()
    {
        switch (GData.GetCountry())
        {
            case GameMainObject.Country.JP:
                if (GData.CheckChannels_BILI())
                {
                    WWW_URL = "https://stg-cdn.game.example/Android/2.0.0/";
                    WWW_PIC_URL = "https://stg-cdn.game.example/";
                    WWW_FRONTSTART_URL = "https://stg-cs.game.example/";

                    // The version query carries the numeric value of COUNTRY_VERSION.JP.
                    m_Connection = new WWW(WWW_FRONTSTART_URL + "getconnection.php?channel=NULL&version=" + (uint)ALL_DEFINE.COUNTRY_VERSION.JP);
                    m_Agreement = new WWW(WWW_FRONTSTART_URL + "agreement.txt");
                }
                else
                {
                    WWW_URL = "https://prd-cdn.game.example/Android/2.0.0/";
                    WWW_PIC_URL = "https://prd-cdn.game.example/";
                    WWW_FRONTSTART_URL = "https://prd-cs.game.example/";

                    m_Connection = new WWW(WWW_FRONTSTART_URL + "getconnection.php?channel=NULL&version=" + (uint)ALL_DEFINE.COUNTRY_VERSION.JP);
                    m_Agreement = new WWW(WWW_FRONTSTART_URL + "agreement.txt");
                }
                break;
            // The JPT branches send the same JP version value as the JP branches and differ only
            // in their hosts.
            case GameMainObject.Country.JPT:
                if (GData.CheckChannels_BILI())
                {
                    WWW_URL = "https://dev-origin02.game.example/Android/2.0.0/";
                    WWW_PIC_URL = "https://dev-origin02.game.example/";
                    WWW_FRONTSTART_URL = "https://dev-cs02.game.example/";

                    m_Connection = new WWW(WWW_FRONTSTART_URL + "getconnection.php?channel=NULL&version=" + (uint)ALL_DEFINE.COUNTRY_VERSION.JP);
                    m_Agreement = new WWW(WWW_FRONTSTART_URL + "agreement.txt");
                }
                else
                {
                    WWW_URL = "https://dev-origin.game.example/Android/2.0.0/";
                    WWW_PIC_URL = "https://dev-origin.game.example/";
                    WWW_FRONTSTART_URL = "https://dev-cs.game.example/";

                    m_Connection = new WWW(WWW_FRONTSTART_URL + "getconnection.php?channel=NULL&version=" + (uint)ALL_DEFINE.COUNTRY_VERSION.JP);
                    m_Agreement = new WWW(WWW_FRONTSTART_URL + "agreement.txt");
                }
                break;


            // This branch fetches a static connection.xml instead of the query endpoint used by
            // the other branches.
            case GameMainObject.Country.FY:
                WWW_URL = "https://203.0.113.10/ests/res/Android/";
                WWW_PIC_URL = "https://203.0.113.10/ests/res/";
                WWW_FRONTSTART_URL = "https://127.0.0.1/BiliAndroid/";

                m_Connection = new WWW(WWW_FRONTSTART_URL + "connection.xml");
                m_Agreement = new WWW(WWW_FRONTSTART_URL + "agreement.txt");
                break;
            default:
                return;
        }

        URL = WWW_PIC_URL;
    }

    /// <summary>
    /// Returns 0 for names not in the table, which is also what a name with no version looks like
    /// to StartLoadResList.
    /// </summary>
    public static int GetVer(string name)
    {
        if (LoadResList.ContainsKey(name))
        {
            ResObj res = LoadResList[name];
            return res.ver;
        }

        return 0;
    }

    /// <summary>
    /// Returns null for unknown names; an entry whose download is still running is returned with
    /// asset still null.
    /// </summary>
    public static ResObj GetResObj(string name)
    {
        if (LoadResList.ContainsKey(name))
        {
            return LoadResList[name];
        }

        return null;
    }

    // 回傳特定AssetBundle name的AssetBundle
    public static AssetBundle GetAsset(string name)
    {
        // Returns null both for unknown names and for bundles still downloading, because asset is
        // assigned only on success.
        ResObj res = GetResObj(name);
        if (res != null && res.asset != null)
        {
            return res.asset;
        }

        return null;
    }

    /// <summary>
    /// Registering an object keeps its bundle from being released by ReleaseNonWaitingAsset until
    /// the object is destroyed or removed; unknown names are ignored.
    /// </summary>
    public static void AddAssetLoadObj(string name,GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        ResObj res;
        if (LoadResList.TryGetValue(name, out res))
        {
            if (res != null)
            {
                res.AddLoadedObj(obj);
            }
        }       
    }
    /// <summary>
    /// Once no live objects remain, the bundle may be released on the next UnloadUnusedAsset.
    /// </summary>
    public static void RemoveAssetLoadObj(string name, GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        ResObj res;
        if (LoadResList.TryGetValue(name, out res))
        {
            if (res != null)
            {
                res.RemoveLoadedObj(obj);
            }
        }
    }

    //得到assetBundle中的资源名相关资源
    public static GameObject GetAssetGameObj(string name, string objname)
    {
        // Loads synchronously from the bundle; null when the bundle is missing or when no asset of
        // that name is a GameObject.
        AssetBundle asset = GetAsset(name);
        if (asset != null)
        {
            GameObject t_obj = asset.LoadAsset(objname, typeof(GameObject)) as GameObject;

            return t_obj;
        }
        return null;
    }

    /// <summary>
    /// Same lookup as GetAssetGameObj, typed for AudioClip.
    /// </summary>
    public static AudioClip GetAssetAudioClip(string name,string objname)
    {
        AssetBundle asset = GetAsset(name);
        if (asset != null)
        {
            AudioClip t_audio = asset.LoadAsset(objname, typeof(AudioClip)) as AudioClip;

            return t_audio;
        }
        return null;
    }

    /// <summary>
    /// The caller must yield on the returned request and read its asset; null comes back when no
    /// bundle is given.
    /// </summary>
    public static AssetBundleRequest AsyncLoadAssetObj<T>(AssetBundle asset, string objname) where T : UnityEngine.Object
    {
        if (asset != null)
        {
            return asset.LoadAssetAsync(objname, typeof(T));
        }
        return null;
    }

    /// <summary>
    /// Order matters: bundles are unloaded first, then a GC drops the managed references, so
    /// Resources.UnloadUnusedAssets can free what nothing points to any more.
    /// </summary>
    public static void UnloadUnusedAsset()
    {
        ReleaseNonWaitingAsset();
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    // 卸載所有場景無用的Asset
    private static void ReleaseNonWaitingAsset()
    {
        // A bundle survives if its key is pinned here, named by any WaitList entry, has live
        // LoadedObj, is not done, is marked in use, or cannot be unloaded.
        List<string> notreleaseReslist = GetNoReleaseKey();
        // The keys are copied because entries are removed inside the loop, and removing from a
        // Dictionary while enumerating its Keys throws.
        string[] keys = LoadResList.Keys.ToArray();

        // 釋放掉不需要的Obj
        foreach (string key in keys)
        {
            if (notreleaseReslist.Contains(key))
            {
                continue;
            }
            bool bWaiting = false;
            // Any pending wait that names the key keeps it, so a callback never finds its bundle
            // already gone.
            foreach (WaitDelBack wait in WaitList)
            {
                if (wait.namelist.Contains(key))
                {
                    bWaiting = true;
                }
            }
            ResObj reso=null;

            reso = LoadResList[key];

            // Null entries are purged as they are found.
            if (reso == null)
            {
                LoadResList.Remove(key);
                continue;
            }

            // Destroyed objects are pruned first so that only live ones pin the bundle.
            reso.RemoveNullLoadedObj();
            if (reso.LoadedObj.Count > 0)
            {
                bWaiting = true;
            }

            // Requiring isdone keeps bundles whose download is still running, since ResLoading
            // writes into the entry when it finishes.
            if (!bWaiting && reso.isdone && !reso.isuse && reso.bCanBeUnload)
            {
                UnityEngine.Debug.Log("Release " + key);
                // Unload(true) also destroys objects that were loaded from the bundle.
                if (reso.asset != null)
                {
                    // Release memory
                    reso.asset.Unload(true);
                    reso.asset = null;
                }
                reso = null;
                LoadResList.Remove(key);
            }
        }
    }
    /// <summary>
    /// Collects keys the release pass must keep: the main hero's face bundle and the pic bundle of
    /// every hero in every party. For example, a main hero whose uPicid is 12 adds
    /// "ResDATA/MERC/12/face".
    /// </summary>
    private static List<string> GetNoReleaseKey()
    {
        List<string> notreleaseReslist = new List<string>();
        _HERODATA_ t_herodata=null;

        DB_HERO_DATA mainhero = GData.PlayerParams.GetMainHero();
        if (mainhero != null)
        {
            t_herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(mainhero.uXID);
            if (t_herodata != null)
            {
                notreleaseReslist.Add("ResDATA/MERC/" + t_herodata.uPicid + "/face");
            }
        }
        // Null parties and null heroes are skipped rather than ending the scan.
        foreach (DB_PARTY t_Party in GData.PlayerParams.m_Party)
        {
            if (t_Party == null)
            {
                continue;
            }
            foreach (DB_HERO_DATA herodata in GData.PlayerParams.GetPartyHero(t_Party))
            {
                if (herodata == null)
                {
                    continue;
                }
                if ((t_herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(herodata.uXID)) != null)
                {
                    notreleaseReslist.Add("ResDATA/MERC/" + t_herodata.uPicid + "/pic");
                }
            }
        }


        return notreleaseReslist;
    }

    /// <summary>
    /// Entry point for a batch: the version table is loaded first, because StartLoadResList needs a
    /// _VERSION_ entry for each name.
    /// </summary>
    public void LoadRes(WWWRes[] ResList, bool showloading, LoadResBack delback , object obj)
    {
        ResListloadVersData Data = new ResListloadVersData(ResList, showloading, delback, obj);

        LoadResBack back = new LoadResBack(StartLoadingResList);

        LoadVersion(back, Data);
    }

    /// <summary>
    /// Unpacks the arguments saved by LoadRes once the version table is available.
    /// </summary>
    private void StartLoadingResList(object obj)
    {
        ResListloadVersData Data = obj as ResListloadVersData;

        StartLoadResList(Data.reslist,Data.showloading, Data.delback,Data.obj);
    }
    private void DestroyLocalRes(UnityEngine.Object[] objs)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i] = null;
        }
    }

    /// <summary>
    /// Sorts each request into new downloads, waits on downloads already in flight, or nothing to
    /// do. For example, with A unknown, B in flight and C done, A is downloaded, B is waited on, C
    /// is ignored, and the window shows 0/2.
    /// </summary>
    public void StartLoadResList(WWWRes[] ResList,bool showloading, LoadResBack delback , object obj)
    {
        // An empty array calls back at once.
        if (ResList.Length > 0)
        {
            int i;
            List<ResObj> t_reslist = new List<ResObj>();
            List<string> t_waitlist = new List<string>();

            for (i = 0; i < ResList.Length; i++)
            {
                WWWRes t_wwwres = ResList[i];
                if (t_wwwres == null)
                {
                    continue;
                }
                // Entries with an empty url or name are silently dropped.
                if (t_wwwres.url == string.Empty || t_wwwres.name == string.Empty)
                {
                    continue;
                }

                _VERSION_ ver = _GAMEDATA_<string, _VERSION_>.GetData(t_wwwres.name);
                // Names with no version or version 0 are skipped, and the callback still fires
                // without them.
                if (ver == null || ver.nVers == 0)
                {
                    continue;
                }

                uint crc = 0;

                ResObj t_resobj = new ResObj(t_wwwres.url, t_wwwres.name, ver.nVers, crc, ver.bCanBeUnload);

                // The same name twice in one array sends the second copy to t_waitlist, because
                // the first copy has just been added with isdone false.
                if (LoadResList.ContainsKey(t_resobj.name))
                {
                    if (!LoadResList[t_resobj.name].isdone)
                    {
                        t_waitlist.Add(t_resobj.name);
                    }
                    continue;
                }
                else
                {
                    // The entry is added before the download starts, so other requests made
                    // meanwhile treat it as in flight.
                    LoadResList.Add(t_resobj.name, t_resobj);
                    t_reslist.Add(t_resobj);
                }
            }

            // Nothing new to download: call back now, or hand the in-flight names to the wait
            // list.
            if (t_reslist.Count == 0)
            {
                if (t_waitlist.Count == 0)
                {
                    // no need load
                    if (delback != null)
                    {
                        delback(obj);
                    }
                    return;
                }
                else
                {
                    // wait needload download complete

                    WaitForComplete(t_waitlist, delback, obj, showloading, 0);
                }
            }
            else
            {
                if (showloading)
                {
                    ShowLoadingWnd(true);
                }

                if (showloading)
                {
                    // The total counts both this batch's downloads and the names it is waiting on.
                    SetLoadingWnd(0, t_reslist.Count + t_waitlist.Count);
                }

                // All coroutines share the same lists; whichever one sees everything complete
                // fires the callback.
                for (i = 0; i < t_reslist.Count; i++)
                {
                    StartCoroutine(ResLoading(t_reslist[i], delback, obj, t_reslist, t_waitlist, showloading));
                }
            }
        }
        else
        {
            if (delback != null)
            {
                delback(obj);
            }
            return;
        }

    }

    // for single download
    public void LoadRes(WWWRes t_res, bool showloading, LoadResBack delback, object obj)
    {
        // Wrapped in a one-element array so single and batch requests follow the same path.
        List<WWWRes> t_reslist = new List<WWWRes>();
        t_reslist.Add(t_res);

        LoadRes(t_reslist.ToArray(), showloading, delback, obj);
    }



    /// <summary>
    /// Queues a callback for one name; it fires from Update once that name is done or absent.
    /// </summary>
    public void WaitForComplete(string name,LoadResBack delback,object obj, bool bShow, int extracnt)
    {
        List<string> t_reslist = new List<string>();
        t_reslist.Add(name);

        WaitDelBack wait = new WaitDelBack(t_reslist, obj, delback, bShow, extracnt);

        WaitList.Add(wait);
    }
    /// <summary>
    /// Keeps a reference to namelist rather than a copy, so the caller must not change the list
    /// afterwards.
    /// </summary>
    public void WaitForComplete(List<string> namelist,LoadResBack delback,object obj, bool bShow, int extracnt)
    {

        WaitDelBack wait = new WaitDelBack(namelist, obj, delback, bShow, extracnt);

        WaitList.Add(wait);
    }

    /// <summary>
    /// Counts in i every name that is done or absent; absent counts as complete, so failed or
    /// released downloads do not block. For example, namelist [A, B] with A done, B loading and
    /// extracnt 2 shows 3/4; once B finishes it shows 4/4 and the callback fires.
    /// </summary>
    private void CheckWaitList()
    {
        if (WaitList.Count > 0)
        {
            int i;
            List<WaitDelBack> delwaitlist = new List<WaitDelBack>();
            
            // Iterates over a copy because a callback may call WaitForComplete and add to WaitList
            // during the loop.
            foreach (WaitDelBack wait in WaitList.ToArray())
            {
                i = 0;
                foreach (string t_name in wait.namelist.ToArray())
                {
                    if (LoadResList.ContainsKey(t_name) && !LoadResList[t_name].isdone)
                    {
                        continue;
                    }
                    i++;                                    
                }

                // Entries with bShow refresh the counter and re-show the window on every poll.
                if (wait.bShow)
                {
                    SetLoadingWnd(wait.extracnt + i, wait.extracnt + wait.namelist.Count);
                    ShowLoadingWnd(true);
                }
               
                if (i == wait.namelist.Count)
                {
                    if (wait.bShow)
                    {
                        ShowLoadingWnd(false);
                    }

                    delwaitlist.Add(wait);
                    if (wait.delback != null)
                    {
                        wait.delback(wait.obj);
                    }
                }
            }
            // Finished entries are removed after the loop, so each callback fires exactly once.
            if (delwaitlist.Count > 0)
            {
                foreach (WaitDelBack wait in delwaitlist.ToArray())
                {                   
                    WaitList.Remove(wait);
                }
                delwaitlist.Clear();
            }
        }
    }

    /// <summary>
    /// When the version bundle is already loaded, the callback runs synchronously before
    /// LoadVersion returns.
    /// </summary>
    public void LoadVersion(LoadResBack delback, object obj)
    {
        if (_GAMEDATA_.g_AssetVersion != null)
        {
            if (delback != null)
            {
                delback(obj);
            }
        }
        else
        {
            StartCoroutine(LoadingVersion(delback,obj));
        }
    }

    /// <summary>
    /// Static coroutine, so a MonoBehaviour has to start it; it always ends by calling delback,
    /// whether or not the download succeeded.
    /// </summary>
    public static IEnumerator LoadingVersion(LoadResBack delback, object obj)
    {

        // Ticks count 100 ns steps, so dividing by 10,000,000 gives whole seconds; the query
        // changes every second and the request does not reuse a cached response.
        long pTime = System.DateTime.Now.Ticks / 10000000;
        string pURL = WWW_URL + GetPackName(m_VersionFolder) + "?v=" + pTime;

        WWW pWWW = new WWW(pURL);
        yield return pWWW;

        // On error the callback still runs; g_AssetVersion stays null, so the next LoadVersion
        // tries again.
        if (pWWW.error != null)
        {
            if (delback != null)
            {
                delback(obj);
            }
            yield break;
        }
        // Another LoadingVersion may have finished while this one waited; the first result is kept
        // and this download is discarded.
        if (_GAMEDATA_.g_AssetVersion != null)
        {
            if (delback != null)
            {
                delback(obj);
            }
            yield break;
        }

        _GAMEDATA_.g_AssetVersion = pWWW.assetBundle;

        // The MD5 of the raw bundle bytes is stored as the global version value.
        _VERSION_.g_Version = Digest.Md5(pWWW.bytes);

        // Runs only after g_AssetVersion has been assigned just above.
        _VERSION_.Load(_GAMEDATA_.LoadData(_GAMEDATA_.LoadVersion(m_VersionFolder + "/version")));



        if (delback != null)
        {
            delback(obj);
        }

        yield break;
    }

    /// <summary>
    /// True unless some listed name is in the table and not done; names that are not in the table
    /// count as finished.
    /// </summary>
    public static bool CheckRes(ArrayList ResList)
    {
        bool bFinish = true;
        if (ResList[0] != null)
        {
            for (int i = 0; i < ResList.Count; i++)
            {
                if (ResList[i] == null)
                {
                    continue;
                }
                WWWRes t_wwwres = ResList[i] as WWWRes;
                if (t_wwwres.url == string.Empty || t_wwwres.name == string.Empty)
                {
                    continue;
                }
                if (LoadResList.ContainsKey(t_wwwres.name))
                {
                    if (!LoadResList[t_wwwres.name].isdone)
                    {
                        bFinish = false;
                    }
                }
            }
        }

        return bFinish;
    }

    /// <summary>
    /// Single-resource form of CheckRes: null, empty or unknown resources count as finished.
    /// </summary>
    public static bool CheckRes(WWWRes t_res)
    {
        if (t_res != null)
        {
            if (t_res.url == string.Empty || t_res.name == string.Empty)
            {
                return true;
            }
            if (LoadResList.ContainsKey(t_res.name))
            {
                if (!LoadResList[t_res.name].isdone)
                {
                    return false;
                }
            }
        }

        return true;
    }


    public void ShowLoadingWnd(bool isShow)
    {
        if (m_LoadingWnd != null)
        {
            m_LoadingWnd.ObjShow(isShow);
        }
    }

    /// <summary>
    /// Writes the counter as "completed/total", for example "3/5".
    /// </summary>
    public void SetLoadingWnd(int comploading, int totalloading)
    {
        if (m_LoadingWnd != null)
        {
            m_LoadingWnd.m_label.text = comploading.ToString() + "/" + totalloading.ToString();
        }
    }

    // preLoadding
    public void ShowPreLoadingWnd(bool isShow)
    {
        // The window is created on first show and cleared and re-activated on later shows; hiding
        // destroys it, so Unity's null check on the field becomes true and the next show loads a
        // fresh one.
        if (isShow)
        {
            if (m_PreLoadingWnd == null)
            {
                m_PreLoadingWnd = GData.dataLoadManager.LoadObject("PreLoadingWnd", "ResGUI/LoadingWnd/").GetComponent<PreLoadingWnd>() as PreLoadingWnd;

                DataLoadManager.InitTransform(GData.m_MainPanel.transform, m_PreLoadingWnd.transform);

                m_PreLoadingWnd.transform.localPosition = new Vector3(0.0f, 0.0f, -1450.0f);
            }

            m_PreLoadingWnd.ClearProgress();
            m_PreLoadingWnd.gameObject.SetActive(true);
            
        }
        else
        {
            if (m_PreLoadingWnd != null)
            {
                Destroy(m_PreLoadingWnd.gameObject);
            }
        }
    }

    /// <summary>
    /// These pre-loading setters do nothing while the window does not exist.
    /// </summary>
    public void SetPreLoadingWndType(PreLoadingWnd.WND_TYPE type)
    {
        if (m_PreLoadingWnd != null)
        {
            m_PreLoadingWnd.SetTYPE(type);
        }
    }

    public void SetPreLoadingWndNum(int comploading, int totalloading)
    {
        if (m_PreLoadingWnd != null)
        {
            m_PreLoadingWnd.SetNumLabel(comploading, totalloading);
        }
    }

    public void SetPreloadingWndTotalPatchSize(long lTotalSize)
    {
        if (m_PreLoadingWnd != null)
        {
            m_PreLoadingWnd.m_TotalSize = lTotalSize;
        }
    }

    public void SetPreLoadingWndProgross(string pUrl, float fProgress, long lSize)
    {
        if (m_PreLoadingWnd != null)
        {
            m_PreLoadingWnd.SetProgress(pUrl, fProgress, lSize);
        }
    }

    /// <summary>
    /// Single-bundle download: throttled like the batch version, it fires the callback on success
    /// or error and hides the window either way.
    /// </summary>
    private IEnumerator ResLoading(ResObj t_resobj, LoadResBack delback, object obj, bool bShow)
    {
        // Waits for a free download slot before starting.
        while (m_OnLoading >= MAX_SYNC_LOADING)
        {
            yield return new WaitForSeconds(WAIT_CHECK_TIME);
        }

        m_OnLoading++;

        // WWW
        string pURL = WWW_URL + GetPackName(t_resobj.url) + "?v=" + t_resobj.ver.ToString();

        // The version is both the cache key and the "?v=" query; with the same name and version a
        // cached copy is used instead of downloading.
        WWW pWWW = WWW.LoadFromCacheOrDownload(pURL, t_resobj.ver, t_resobj.crc);

        // WWW
        yield return pWWW;

        m_OnLoading--;

        // On error the entry is removed, so waiters count it as complete and a later request
        // downloads it again.
        if (pWWW.error != null)
        {
            LoadResList.Remove(t_resobj.name);
            UnityEngine.Debug.Log("WWW download had an error : " + pWWW.error + " url : " + pURL);

            if (bShow)
            {
                ShowLoadingWnd(false);
            }

            if (delback != null)
            {
                delback(obj);
            }

            yield break;
        }
        else
        {
            // assign the downloaded bundle
            LoadResList[t_resobj.name].asset = pWWW.assetBundle;

            // isdone is set after asset, so any code that sees the entry done also finds its
            // bundle.
            LoadResList[t_resobj.name].isdone = true;

            if (bShow)
            {
                ShowLoadingWnd(false);
            }

            if (delback != null)
            {
                delback(obj);
            }
        }

        yield break;
    }

    /// <summary>
    /// Batch download: after its own download it recounts the whole batch. For example, with two
    /// downloads and one waited name, the first finisher may show 2/3 and do nothing; if the waited
    /// name is still loading when the second finishes, it hands off to WaitForComplete with
    /// extracnt 2.
    /// </summary>
    private IEnumerator ResLoading(ResObj t_resobj, LoadResBack delback, object obj, List<ResObj> reslist,List<string> namelist, bool bShow)
    {
        while (m_OnLoading >= MAX_SYNC_LOADING)
        {
            yield return new WaitForSeconds(WAIT_CHECK_TIME);
        }

        m_OnLoading++;

        string pURL = WWW_URL + GetPackName(t_resobj.url) + "?v=" + t_resobj.ver.ToString();

        WWW pWWW = WWW.LoadFromCacheOrDownload(pURL, t_resobj.ver, t_resobj.crc);

        // WWW
        yield return pWWW;

        m_OnLoading--;

        int compcnt;
        int waitcompcnt;

        if (pWWW.error != null)
        {
            // Removing the failed entry lets the counts below treat it as complete, so the batch
            // callback still fires after a failure.
            LoadResList.Remove(t_resobj.name);
            UnityEngine.Debug.Log("WWW download had an error : " + pWWW.error + " url : " + pURL);

            compcnt = 0;
            waitcompcnt = 0;

            foreach (ResObj r_resobj in reslist)
            {
                if (LoadResList.ContainsKey(r_resobj.name) && !LoadResList[r_resobj.name].isdone)
                {
                }
                else
                {
                    compcnt++;
                }
            }
            foreach (string t_name in namelist)
            {
                if (LoadResList.ContainsKey(t_name) && !LoadResList[t_name].isdone)
                {
                }
                else
                {
                    waitcompcnt++;
                }
            }
            if (bShow)
            {
                SetLoadingWnd(compcnt + waitcompcnt, reslist.Count + namelist.Count);
            }
            // Only the coroutine that sees every download and every waited name finished calls
            // back.
            if (compcnt + waitcompcnt == reslist.Count + namelist.Count)
            {
                if (bShow)
                {
                    ShowLoadingWnd(false);
                }

                if (delback != null)
                {
                    delback(obj);
                }
            }
            else if (compcnt == reslist.Count)
            {
                // All of this batch's downloads are done but some waited names are not; the wait
                // list finishes the job from Update.
                WaitForComplete(namelist, delback, obj, bShow, compcnt);
            }

            yield break;
        }
        else
        {
            // assign the downloaded bundle
            LoadResList[t_resobj.name].asset = pWWW.assetBundle;

            LoadResList[t_resobj.name].isdone = true;

            compcnt = 0;
            waitcompcnt = 0;

            foreach (ResObj r_resobj in reslist)
            {
                if (LoadResList.ContainsKey(r_resobj.name) && !LoadResList[r_resobj.name].isdone)
                {
                }
                else
                { 
                    compcnt++;
                }
            }
            foreach (string t_name in namelist)
            {
                if (LoadResList.ContainsKey(t_name) && !LoadResList[t_name].isdone)
                {
                }
                else
                {
                    waitcompcnt++;
                }
            }
            if (bShow)
            {
                SetLoadingWnd(compcnt + waitcompcnt, reslist.Count + namelist.Count);
            }

            if (compcnt + waitcompcnt == reslist.Count + namelist.Count)
            {
                if (bShow)
                {
                    ShowLoadingWnd(false);
                }

                if (delback != null)
                {
                    delback(obj);
                }
            }
            else if (compcnt == reslist.Count)
            {
                WaitForComplete(namelist, delback, obj,bShow, compcnt);
            }
        }

        yield break;
    }
 

    /// <summary>
    /// Unloads every bundle whatever its pins and clears the table; pending waits then find their
    /// names absent and fire on the next poll.
    /// </summary>
    public static void ReleaseAllRes()
    {
        foreach (ResObj reso in LoadResList.Values)
        {
            if (reso != null && reso.asset != null)
            {
                reso.asset.Unload(true);
            }
        }
        LoadResList.Clear();
    }

    /// <summary>
    /// Downloads the setting bundle, using the folder name as both url and key, then runs
    /// AfterLoadXmlAsset before the caller's callback.
    /// </summary>
    public void LoadXmlAsset(bool isShowLoading, LoadResBack t_delback, object t_obj)
    {
        LoadXmlAssetData Data = new LoadXmlAssetData(t_delback, t_obj);

        LoadResBack t_resback = new LoadResBack(AfterLoadXmlAsset);
        List<WWWResLoader.WWWRes> t_reslist = new List<WWWResLoader.WWWRes>();
        t_reslist.Add(new WWWResLoader.WWWRes(m_SettingFolder, m_SettingFolder));

        LoadRes(t_reslist.ToArray(), isShowLoading, t_resback, Data);
    }

    /// <summary>
    /// Data.obj is expected to be a LoadXMLParam that receives the success flag. The necessary
    /// tables are parsed here and the rest on a worker thread, and the caller is called back before
    /// the worker finishes; m_bLoadXmlEnd marks its end.
    /// </summary>
    public void AfterLoadXmlAsset(object t_obj)
    {
        LoadXmlAssetData Data = t_obj as LoadXmlAssetData;

        if (Data == null)
        {
            return;
        }

        UnityEngine.Debug.Log("Load XML Asset Successful!");
        GameMainObject.LoadXMLParam xmlparam = Data.obj as GameMainObject.LoadXMLParam;
        if (GetAsset(m_SettingFolder) != null)
        {
            SetPreLoadingWndType(PreLoadingWnd.WND_TYPE.LOAING_XML);
            _GAMEDATA_.g_DownloadAssetBundle = GetAsset(m_SettingFolder);

            SortedList<string, XmlTextReader> xmls = new SortedList<string, XmlTextReader>();
            // Each TextAsset is keyed by its asset name, which LoadDataTheard later uses for
            // lookups.
            foreach (UnityEngine.Object obj in _GAMEDATA_.g_DownloadAssetBundle.LoadAllAssets())
            {
                if (obj is TextAsset)
                {
                    // SortedList.Add throws if two text assets share a name.
                    xmls.Add(obj.name, new XmlTextReader(new StringReader((obj as TextAsset).text)));
                }
            }

            // Runs synchronously, so the necessary tables exist before the worker starts and
            // before the caller is notified.
            LoadDataTheard_Necessary(xmls);
            // Both passes share the same SortedList, but the XOR filter gives each table name to
            // exactly one pass, so no reader is used by two threads.
            m_LoadSettingThread = new System.Threading.Thread(new ParameterizedThreadStart(LoadDataTheard_Others));
            m_LoadSettingThread.Name = "LoadDataTheard_Others";
            m_LoadSettingThread.Start(xmls);

            GData.wwwResLoader.ShowPreLoadingWnd(true);
            GData.wwwResLoader.SetPreLoadingWndType(PreLoadingWnd.WND_TYPE.DOWNLOAD_XML);

            if (xmlparam != null)
            {
                xmlparam.bSuccess = true;
            }
        }
        else
        {
            if (xmlparam != null)
            {
                xmlparam.bSuccess = false;
            }
        }
        // Runs on both success and failure, before the caller's callback.
        NetworkTask.DestroyConnectingObject();
        if (Data.delback != null)
        {
            Data.delback(Data.obj);
        }
    }


    #region 資料庫

    /// <summary>
    /// Parses only the necessary tables; run on the main thread.
    /// </summary>
    private void LoadDataTheard_Necessary(object obj)
    {
        LoadDataTheard(obj, true);
    }

    /// <summary>
    /// Thread entry point that parses every table that is not necessary.
    /// </summary>
    private void LoadDataTheard_Others(object obj)
    {
        LoadDataTheard(obj, false);
    }

    /// <summary>
    /// LoadDataFromXML asks the delegate for each table name. The XOR keeps "string" and
    /// "herogroup" when bNecessary is true (true^true is false) and rejects every other name, which
    /// get true^false; when bNecessary is false the result is the reverse.
    /// </summary>
    private void LoadDataTheard(object obj, bool bNecessary)
    {
        SortedList<string, XmlTextReader> xmls = obj as SortedList<string, XmlTextReader>;

        _GAMEDATA_.LoadDataFromXML(
            delegate(string name) {
                // XOR ^
                if (bNecessary ^ (name == "string" || name == "herogroup"))
                {
                    return null;
                }
                UnityEngine.Debug.Log("name = " + name);
                XmlTextReader t_XmlTextReader;
                if (xmls.TryGetValue(name, out t_XmlTextReader))
                {
                    return t_XmlTextReader;
                }
                return null;
            }
        );

        // The flag is set only after parsing returns; m_bLoadXmlEnd is written from the worker
        // thread and polled by ResPreLoading.
        if (bNecessary)
        {
            _GAMEDATA_.m_bLoadPreXmlEnd = true;
        }
        else
        {
            _GAMEDATA_.m_bLoadXmlEnd = true;
        }
        UnityEngine.Debug.Log("LoadDataFromXML finish!! " + bNecessary);
    }

    #endregion
    #region 資源預下載
    /// <summary>
    /// Flattens a path into a dotted bundle name: "ResDATA//BGM/x" first becomes "ResDATA/BGM/x"
    /// and then "ResDATA.BGM.x", which is wrapped with the "ests." prefix, the version name and
    /// ".unity3d".
    /// </summary>
    private static string GetPackName(string pFullPathName)
    {
        string t_str = "ests." + ALL_DEFINE.COUNTRY_VERSION.VERSION_CN.ToString() + "." + pFullPathName.Replace("//", "/").Replace("/", ".") + ".unity3d";

        return t_str;
    }

    /// <summary>
    /// Patch pass over every versioned bundle except the connection, setting and one BGM entry.
    /// Bundles with version 0 or already cached at their version are skipped, and the rest are
    /// downloaded into the cache.
    /// </summary>
    public void PreLoad(LoadResBack delback, object obj)
    {
        GData.wwwResLoader.SetPreLoadingWndType(PreLoadingWnd.WND_TYPE.PATCH);

        List<string> t_keylist = _GAMEDATA_<string, _VERSION_>.GetKeyArray().ToList();
        string t_str = _STRINGDATA_.GetString(21);//被Remove掉的Hash
        t_keylist.Remove("connection");

        t_keylist.Remove("setting");

        t_keylist.Remove("ResDATA/BGM/" + t_str);
        List<string> t_waitlist = new List<string>();
        List<WWWRes> t_reslist = new List<WWWRes>();
        foreach (string str in t_keylist)
        {
            int t_nVersion = _VERSION_.GetVersion(str);
            if (t_nVersion == 0)
            {
                continue;
            }

            string pUrl = WWW_URL + GetPackName(str) + "?v=" + t_nVersion.ToString();
            // Uses the same URL and version that ResLoading builds, so a bundle cached here is
            // found there.
            if (Caching.IsVersionCached(pUrl, t_nVersion))
            {
                continue;
            }
            UnityEngine.Debug.Log("Not download file = " + str);
            t_reslist.Add(new WWWRes(str, str));
            t_waitlist.Add(str);
        }

        StartPreLoad(t_reslist.ToArray(), true, delback, obj);
    }

    /// <summary>
    /// Removes duplicate names, skips entries without bPatch and those already in LoadResList, and
    /// adds up their sizes for the progress window. The ResObj entries stay private and are never
    /// put into LoadResList.
    /// </summary>
    private void StartPreLoad(WWWRes[] ResList, bool bShow, LoadResBack delback, object obj)
    {
        if (ResList.Length > 0)
        {
            int i;
            long lTotalLoadSize = 0;
            Dictionary<string, ResObj> t_reslist = new Dictionary<string, ResObj>();
            Dictionary<string, long> t_size = new Dictionary<string, long>();
            for (i = 0; i < ResList.Length; i++)
            {
                WWWRes t_wwwres = ResList[i];
                if (t_wwwres == null)
                {
                    continue;
                }
                if (t_wwwres.url == string.Empty || t_wwwres.name == string.Empty)
                {
                    continue;
                }
                if (t_reslist.ContainsKey(t_wwwres.name))
                {
                    continue;
                }

                _VERSION_ ver = _GAMEDATA_<string, _VERSION_>.GetData(t_wwwres.name);
                if (ver == null || ver.nVers == 0 || !ver.bPatch)
                {
                    continue;
                }

                uint crc = 0;
                long lSize = _VERSION_.GetSpace(t_wwwres.name, _VERSION_.VERS_TYPE.ANDROID);
                ResObj t_resobj = new ResObj(t_wwwres.url, t_wwwres.name, ver.nVers, crc, ver.bCanBeUnload);

                if (LoadResList.ContainsKey(t_resobj.name))
                {
                    continue;
                }
                lTotalLoadSize = lTotalLoadSize + lSize;



                t_reslist.Add(t_resobj.name, t_resobj);
                t_size.Add(t_resobj.name, lSize);
            }

            // When nothing needs patching, the window is hidden and the callback fires at once.
            if (t_reslist.Count == 0)
            {
                ShowPreLoadingWnd(false);
                if (delback != null)
                {
                    delback(obj);
                }
                return;
            }

            SetPreloadingWndTotalPatchSize(lTotalLoadSize);
            SetPreLoadingWndNum(0, t_reslist.Count);
            foreach (ResObj r_resobj in t_reslist.Values)
            {
                // Each coroutine gets its own list, but the lists hold the same ResObj instances,
                // so every isdone set is seen by all of them.
                StartCoroutine(ResPreLoading(r_resobj, delback, obj, t_reslist.Values.ToList(), t_size[r_resobj.name], bShow));
            }
        }
        else
        {
            ShowPreLoadingWnd(false);
            if (delback != null)
            {
                delback(obj);
            }
            return;
        }
    }
    /// <summary>
    /// Downloads one bundle only to fill the cache: the bundle is unloaded right away. The last
    /// coroutine to finish plays the outro, calls back, and waits for the title background before
    /// hiding the window.
    /// </summary>
    private IEnumerator ResPreLoading(ResObj t_resobj, LoadResBack delback, object obj, List<ResObj> reslist, long lSize, bool bShow)
    {
        while (m_OnLoading >= MAX_SYNC_LOADING)
        {
            yield return new WaitForSeconds(WAIT_CHECK_TIME);
        }

        m_OnLoading++;


        string pURL = WWW_URL + GetPackName(t_resobj.url) + "?v=" + t_resobj.ver.ToString();

        WWW pWWW = WWW.LoadFromCacheOrDownload(pURL, t_resobj.ver, t_resobj.crc);
        // Polls progress every frame instead of yielding on the WWW, so the progress bar moves
        // during large downloads.
        SetPreLoadingWndProgross(pWWW.url, 0, 0);
        // big file for bundle 50+ Mb,must coroutine
        while (!pWWW.isDone)
        {
            SetPreLoadingWndProgross(pWWW.url, pWWW.progress, lSize);
            yield return null;
        }

        m_OnLoading--;

        if (pWWW.error != null)
        {
            UnityEngine.Debug.Log("WWW download had an error : " + pWWW.error + " url : " + pURL);
            SetPreLoadingWndProgross(pWWW.url, 1, lSize);//有可能发生错误因此使进度进入错误画面中以防止其他模块陷入等待中
        }
        else
        {
            // assign the downloaded bundle
            t_resobj.asset = pWWW.assetBundle;
            SetPreLoadingWndProgross(pWWW.url, 999, lSize);
        }

        // The bundle is unloaded immediately because only the cache copy is wanted; g_NeedUnload
        // records that an unload happened.
        if (t_resobj.asset != null)
        {
            t_resobj.asset.Unload(true);
            t_resobj.asset = null;

            GData.g_NeedUnload = true;
        }

        // Release memory
        pWWW.Dispose();
        // Marked done even on error, so the completion count still reaches the total and the patch
        // pass ends.
        t_resobj.isdone = true;

        int compcnt = 0;

        foreach (ResObj r_resobj in reslist)
        {
            if (r_resobj.isdone)
            {
                compcnt++;
            }
        }

        if (bShow)
        {
            SetPreLoadingWndNum(compcnt, reslist.Count);
        }

        // Only the coroutine whose finish makes the count complete runs the outro and the
        // callback.
        if (compcnt == reslist.Count)
        {

            // The outro animation runs only when the window and its hero object exist; the hint
            // label fades out in 0.1 s steps between the tweens.
            if (bShow && m_PreLoadingWnd != null && m_PreLoadingWnd.m_MapHeroObj != null)
            {
                TweenAlpha TA_Obj = m_PreLoadingWnd.m_MoveWnd[2].AddComponent<TweenAlpha>() as TweenAlpha;
                TA_Obj.duration = 1.0f;
                TA_Obj.from = 0.5f;
                TA_Obj.to = 0.0f;

                TweenPosition TP_Obj = m_PreLoadingWnd.m_MoveWnd[1].AddComponent<TweenPosition>() as TweenPosition;
                TP_Obj.duration = 1.0f;
                TP_Obj.from = TP_Obj.transform.localPosition;
                TP_Obj.to = TP_Obj.from + new Vector3(-720.0F, 0.0F, 0.0F) * 1.5F;
                TP_Obj = m_PreLoadingWnd.m_HeroLargeFace.gameObject.AddComponent<TweenPosition>() as TweenPosition;
                TP_Obj.duration = 1.0f;
                TP_Obj.from = TP_Obj.transform.localPosition;
                TP_Obj.to = TP_Obj.from + new Vector3(0.0F, -1280.0F, 0.0F);

                if (m_PreLoadingWnd.m_heroGroupData != null)
                {
                    m_PreLoadingWnd.m_MapHeroObj.m_UIAni.namePrefix = m_PreLoadingWnd.m_heroGroupData.uSDPicID + "h-0";
                }
                yield return new WaitForSeconds(0.1f);
                m_PreLoadingWnd.m_Hintlabel.alpha = 0.8f;

                yield return new WaitForSeconds(0.1f);
                m_PreLoadingWnd.m_Hintlabel.alpha = 0.6f;

                TweenRotation TR_Obj = m_PreLoadingWnd.m_MapHeroObj.gameObject.AddComponent<TweenRotation>() as TweenRotation;
                TR_Obj.duration = 1.0f / 1.5f;
                TR_Obj.to = new Vector3(0, 0, -360) * 2.0F;
                TR_Obj.style = UITweener.Style.Loop;

                TP_Obj = m_PreLoadingWnd.m_MapHeroObj.gameObject.AddComponent<TweenPosition>() as TweenPosition;

                TP_Obj.duration = 1.0f;
                TP_Obj.from = TP_Obj.transform.localPosition;
                TP_Obj.to = TP_Obj.from + new Vector3(720.0F, 640.0F, 0.0F) * 1.5F;
                yield return new WaitForSeconds(0.1f);
                m_PreLoadingWnd.m_Hintlabel.alpha = 0.5f;
                yield return new WaitForSeconds(0.1f);
                m_PreLoadingWnd.m_Hintlabel.alpha = 0.4f;
                yield return new WaitForSeconds(0.1f);
                m_PreLoadingWnd.m_Hintlabel.alpha = 0.3f;
                yield return new WaitForSeconds(0.1f);
                m_PreLoadingWnd.m_Hintlabel.alpha = 0.15f;
                yield return new WaitForSeconds(0.1f);
                m_PreLoadingWnd.m_Hintlabel.alpha = 0.0f;

                yield return new WaitForSeconds(0.1f);
                
                TP_Obj = m_PreLoadingWnd.m_MoveWnd[0].AddComponent<TweenPosition>() as TweenPosition;
                TP_Obj.duration = 0.5f;
                TP_Obj.from = TP_Obj.transform.localPosition;
                TP_Obj.method = UITweener.Method.EaseOut;
                TP_Obj.to = Vector3.zero;
                TP_Obj.animationCurve = new AnimationCurve(
                                                        new Keyframe(0.0f, 0.0f, 0.0f, 1.0f),
                                                        new Keyframe(0.8f, 1.1f, 1.0f, -1.0f),
                                                        new Keyframe(1.0f, 1.0f, -1.0f, 0.0f)
                                                        );

                yield return new WaitForSeconds(0.5f);
            }

            // The callback runs before the window is hidden; the window stays until all XML is
            // parsed, the preload into memory is done, and the title task has its background.
            if (delback != null)
            {
                delback(obj);
            }

            //等待背景加載完畢
            while (!(_GAMEDATA_.m_bLoadXmlEnd & _VERSION_.g_bPreloadToMemory) || TitleTask.m_TitleTask == null || !TitleTask.m_TitleTask.HaveBG())
            {
                yield return new WaitForEndOfFrame();
            }
            // Hiding destroys the pre-loading window, so later setters become no-ops.
            if (bShow)
            {
                ShowPreLoadingWnd(false);
            }
        }
        yield break;
    }
    /// <summary>
    /// Clears g_bPreloadToMemory, then loads every bPreload bundle into memory with no window;
    /// LoadingPatchFinish sets the flag again and releases the wait at the end of ResPreLoading.
    /// </summary>
    public void LoadingPatch()
    {
        _VERSION_.g_bPreloadToMemory = false;
        List<WWWRes> t_reslist = new List<WWWRes>();
        List<string> t_keylist = _GAMEDATA_<string, _VERSION_>.GetKeyArray().ToList();


        foreach (string str in t_keylist)
        {
            _VERSION_ ver = _GAMEDATA_<string, _VERSION_>.GetData(str);
            if (ver == null || !ver.bPreload)
            {
                continue;
            }

            t_reslist.Add(new WWWRes(str, str));

        }

        LoadRes(t_reslist.ToArray(), false, LoadingPatchFinish, null);
    }

    /// <summary>
    /// Runs through the normal LoadRes callback, even when some bundles failed or were skipped.
    /// </summary>
    private void LoadingPatchFinish(object obj)
    {
        _VERSION_.g_bPreloadToMemory = true;
    }

    #endregion
    
    
    /// <summary>
    /// Recomputes the URLs, which also starts new connection and agreement requests, then waits on
    /// the new response; the coroutine is started by name.
    /// </summary>
    public void ReloadConnection(){

        SetWWWURL();

        StartCoroutine("ReloadConnectionCoroutine");
    }

    /// <summary>
    /// Same wait-and-parse steps as the end of Start, run against the request that was just
    /// restarted.
    /// </summary>
    private IEnumerator ReloadConnectionCoroutine()
    {
        if (m_Connection != null)
        {
            // WWW download and wait
            yield return m_Connection;
        }

        if (m_Connection == null || m_Connection.error != null)
        {
            yield break;
        }

        XmlTextReader reader_remote = new XmlTextReader(new StringReader(m_Connection.text));

        _CONNECTION_.Load(_GAMEDATA_.LoadData(reader_remote));
    }
}
