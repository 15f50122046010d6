/*
 * Drives a loading screen. Start shows a placeholder label and runs a coroutine that waits for the
 * preload data flag and spawns a map hero object. It then retries random picks from a fixed hero
 * id list until one has group data, loads that hero's portrait and sprite animation, and shows a
 * random hint. The load callbacks position the portrait and start the animation from the chosen
 * record. Callers report the stage through SetTYPE, file counts through SetNumLabel, and byte
 * progress through SetProgress, which merges per-url partial downloads with finished bytes;
 * ClearProgress resets that tracking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN;


public class PreLoadingWnd : MonoBehaviour
{

    public enum WND_TYPE
    {
        DOWNLOAD_XML = 0,   // 0: 下载配置文件
        LOAING_XML = 1,     // 1: 读取xml表
        PATCH = 2,          // 2: 下载配布
    }

    public UILabel m_Numlabel;
    public UILabel m_Sizelabel;
    public UISprite m_ExpBar;

    public UISprite m_HeroLargeFace;
    public UILabel m_Hintlabel;

    public GameObject[] m_MoveWnd;
    [HideInInspector]
    public MapHeroObj m_MapHeroObj;

    /// <summary>
    /// Must be set by the caller before SetProgress, which divides by it for the bar.
    /// </summary>
    public long m_TotalSize = 0;                    // 所有要下载的资源文件的大小
    private long m_lDownloadedSize = 0;             // 已经下载的资源文件的大小
    private long m_lDownloadingSize = 0;            // 正在下载的资源的大小
    /// <summary>
    /// Fraction done per url; multiplied by the matching m_SizeList entry it gives in-progress
    /// bytes.
    /// </summary>
    public SortedList<string, float> m_ProgressList = new SortedList<string, float>();     // 下载资源的进度列表
    public SortedList<string, long> m_SizeList = new SortedList<string, long>();           // 下载资源的正在的大小列表
    public _HEROGROUPDATA_ m_heroGroupData;

    void Start()
    {
        m_Numlabel.text = "Loading...";
        StartCoroutine("SetMapHero");
    }

    IEnumerator SetMapHero()
    {
        yield return 0;
        while (!_GAMEDATA_.m_bLoadPreXmlEnd)
        {
            yield return 0;
        }

        uint[] heroIDs = new uint[] { 11001, 11003, 11006, 11008, 11009, 11016, 11024, 31003, 31005, 31007, 31008, 51001 };

        m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
        m_MapHeroObj.transform.parent = this.transform;
        m_MapHeroObj.transform.localPosition = new Vector3(-228, -420, -5);
        m_MapHeroObj.transform.eulerAngles = Vector3.zero;
        m_MapHeroObj.transform.localScale = Vector3.one;
        // The animation stays hidden until ModifyHeroObj runs after its sprite loads.
        m_MapHeroObj.m_UIAni.gameObject.SetActive(false);

        // A pick without group data waits a frame and draws again, so the loop ends only once a
        // listed id has data.
        while ((m_heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroIDs[Utility.GetRandomInt() % heroIDs.Length])) == null)
        {
            yield return 0;
        }
        m_HeroLargeFace.LoadAndSetIconExbyCharaPic("ResDATA/MERC/" + m_heroGroupData.id.ToString() + "/", new WWWResLoader.LoadResBack(ModifyFace), this.gameObject, true, false);

        // The suffix r-00 loads a first frame; ModifyHeroObj later sets the prefix so that all r-
        // frames play.
        string aniName = m_heroGroupData.uSDPicID + "r-00";
        m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(aniName, m_heroGroupData.pPicPath, new WWWResLoader.LoadResBack(ModifyHeroObj), m_MapHeroObj.gameObject, true, true);

        // For a non-negative random value, this picks one of the 30 string ids starting at 10001.
        m_Hintlabel.text = _STRINGDATA_.GetString((uint)(Utility.GetRandomInt() % 30 + 10001));

        yield return new WaitForSeconds(15f);
    }

    void ModifyFace(object obj)
    {
        if (m_heroGroupData != null)
        {
            m_HeroLargeFace.pivot = UIWidget.Pivot.TopLeft;
            // The portrait is offset from a fixed base by the hero's center values.
            m_HeroLargeFace.transform.localPosition = new Vector3(148, -550, -1) + new Vector3(m_heroGroupData.nCenterX, m_heroGroupData.nCenterY, 0);
        }
    }

    void ModifyHeroObj(object obj)
    {
        if (m_heroGroupData != null)
        {
            m_MapHeroObj.m_UIAni.namePrefix = m_heroGroupData.uSDPicID + "r-";
            m_MapHeroObj.m_UIAni.framesPerSecond = 8;
            // The animation is lowered by the hero's nOffsetY.
            m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(0, -m_heroGroupData.nOffsetY, 0);
            m_MapHeroObj.m_UIAni.loop = true;
            NGUITools.SetActive(m_MapHeroObj.gameObject, true);
        }
    }

    public void SetTYPE(WND_TYPE type)
    {
        if (type == WND_TYPE.DOWNLOAD_XML)
        {
            m_Numlabel.text = "Loading...";
        }
        else if (type == WND_TYPE.LOAING_XML)
        {
            m_Numlabel.text = "Loading FINISH";
        }
        else if (type == WND_TYPE.PATCH)
        {
            m_Numlabel.text = _STRINGDATA_.GetString(22);
        }
    }

    public void SetNumLabel(int comploading, int totalloading)
    {
        m_Numlabel.text = _STRINGDATA_.GetString(24) + " " + 
            comploading.ToString() + "/" + totalloading.ToString();
        // Example: 3 of 12 gives percent 25 and a fill of 0.25.
        float percent = (comploading * 100f) / totalloading;
        m_ExpBar.fillAmount = percent / 100;
        return;
    }

    public void ClearProgress()
    {
        // Resets the byte counters and hides the size label; the next SetProgress shows it again.
        m_TotalSize = 0;
        m_lDownloadedSize = 0;
        m_lDownloadingSize = 0;
        m_ProgressList.Clear();
        m_Sizelabel.gameObject.SetActive(false);
    }

    public void SetProgress(string pUrl, float fProgress, long lSize)
    {
        if (!m_Sizelabel.gameObject.activeSelf)
        {
            m_Sizelabel.gameObject.SetActive(true);
        }

        // Reports of size 0 are ignored once the label is shown.
        if (lSize == 0)
        {
            return;
        }

        // A progress value of 999 marks a finished download: the url leaves both lists and its
        // size moves into the completed total.
        if (fProgress == 999)
        {
            if (m_ProgressList.ContainsKey(pUrl))
            {
                m_ProgressList.Remove(pUrl);
            }
            if (m_SizeList.ContainsKey(pUrl))
            {
                m_SizeList.Remove(pUrl);
            }
            m_lDownloadedSize += lSize;
        }
        else
        {
            if (m_ProgressList.ContainsKey(pUrl))
            {
                m_ProgressList[pUrl] = fProgress;
            }
            else
            {
                m_ProgressList.Add(pUrl, fProgress);
            }
            if (m_SizeList.ContainsKey(pUrl))
            {
                m_SizeList[pUrl] = lSize;
            }
            else
            {
                m_SizeList.Add(pUrl, lSize);
            }
        }

        // In-progress bytes are recomputed on each call from every tracked url. For example, 0.5
        // of 2048 plus 1024 completed gives 2048 bytes, shown as 2 KBytes.
        m_lDownloadingSize = 0;
        foreach (string key in m_ProgressList.Keys)
        {
            m_lDownloadingSize += (long)(m_ProgressList[key] * m_SizeList[key]);
        }

        m_Sizelabel.text = ((m_lDownloadingSize + m_lDownloadedSize) / 1024f).ToString() + " KBytes" + " / " + (m_TotalSize / 1024f) + " KBytes";
        m_ExpBar.fillAmount = (float)(m_lDownloadingSize + m_lDownloadedSize) / m_TotalSize;
    }

}
