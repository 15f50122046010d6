/*
 * Boots the game through a startup state machine that runs frame by frame, then hands each frame
 * to the task scheduler. Awake sets up logging, the shared GData references, the screen resolution
 * and the GrowthPush and AppsFlyer SDKs. Start loads the version table and the first-load
 * resources, and their callback picks the logo, warning or initialize step. Update then moves
 * m_StartState one step per frame, or waits for async callbacks to move it, until FirstSetup
 * creates the first tasks and sets WayToGo. The object also receives callbacks by method name: URL
 * intents, user data, purchase inventory and memory warnings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;

public class GameMainObject : MonoBehaviour
{
    public enum Country
    {
        FY = 0,
        TW,
        TWT,
        CH,
        CHT,
        CHL,
        JP,
        JPT,
        TI,
        TIT,
    }

    public enum Channels
    {
        NULL = 0,
        BILIBILI,
        SHAREJOY,
        UC,
        BAIDU,
        CH360,
        MI,
        SINA,
        CH178,
        CH766,
        PTBUS,
        LJ,
        WDJ,
        UO,
    }

	/// <summary>
	/// Static switch read by ExitGame and ApplicationQuit: true quits the application, false
	/// reloads scene 0 instead.
	/// </summary>
	public static bool m_DoQuitGame = false;

    /// <summary>
    /// Steps of the startup sequence. Some are advanced by Update itself, others (StartPatch,
    /// PreLoading, WaitConn) only by an async callback. Only WayToGo and ErrorOccured let Update
    /// drive the task scheduler.
    /// </summary>
    private enum StartState
    {
        GetUI,
        WaitConn,
        Logo,
        Warning,
        Initialize,
        StartPatch,
        Opening,
        Openend,
        PreLoad,
        PreLoading,
        FirstSetup,
        WayToGo,
        ErrorOccured,
    }

    /// <summary>
    /// Passed to LoadXmlAsset and handed back to LoadedXML, which treats a null param or a false
    /// bSuccess as a failed load.
    /// </summary>
    public class LoadXMLParam
    {
        public bool bSuccess;
    }

    public Country m_Country	= Country.FY;
    public Channels m_Channels	= Channels.NULL;

    public UIPanel m_MainPanel;

    public Camera m_MainGUICamera;

    public TouchEffect m_TouchEffect;

    public bool g_bPromotionCamera = false;
    public bool g_bSkillParticleTest = false;

    /// <summary>
    /// Starts at WaitConn, which Update does nothing for, so startup stays idle until Start sets
    /// Warning or AfterGetAtlas sets the next step.
    /// </summary>
    private StartState          m_StartState = StartState.WaitConn;
	/// <summary>
	/// Guards OnMemoryWarning against starting a second unload while one is still running.
	/// </summary>
	private bool 				m_Unloading = false;

    private CheckConnecting     m_CheckConnecting;

    /// <summary>
    /// Holds the logo or warning window while it fades. Update only builds a new one while this is
    /// null, so the window is created once rather than every frame.
    /// </summary>
    private GameObject          m_Logo;

    [HideInInspector]
    public int                  applicationId;
    [HideInInspector]
    public string               secret = string.Empty;

    [HideInInspector]
    public bool                 debug = true;
    [HideInInspector]
    public GrowthPush.Environment   environment = GrowthPush.Environment.Development;
    [HideInInspector]
    public string               senderId = string.Empty;

    /// <summary>
    /// Full screen size, captured in Awake before any SetResolution call. Low mode is therefore
    /// always 3/4 of the real screen and does not shrink again on each switch.
    /// </summary>
    private int m_FullScreenWidth;
    private int m_FullScreenHeight;

    /// <summary>
    /// 初期化関数
    /// </summary>
    private void Awake()
    {
        // 起動時に一回キャッシュをクリアする（オンラインデータリソースエラーの出る対策）
        if(PlayerPrefs.GetInt("RePatch") != 1)
        {
            // Runs only while the "RePatch" pref is not 1, and the pref is set right after. The
            // cache is cleared once, not on every launch.
            Caching.CleanCache();
            PlayerPrefs.SetInt("RePatch", 1);
        }


        TELRELIN.Debug.Loggers.Logger.Instance.Initialize(new TELRELIN.Debug.Loggers.LogTargetUnity());
        TELRELIN.Utility.Initialize();

        Application.runInBackground = true;

        // Publishes this object and its scene references through GData so other code can reach
        // them without scene lookups.
        GData.gameMainObject    = this;
        GData.m_MainPanel       = m_MainPanel;
        GData.m_MainGUICamera   = m_MainGUICamera;
        GData.m_TouchEffect     = m_TouchEffect;

        GData.dataLoadManager   = this.GetComponent<DataLoadManager>();
        GData.soundManager      = this.GetComponent<SoundManager>();
        GData.wwwResLoader      = this.GetComponent<WWWResLoader>();

        GData.g_bPromotionCamera = g_bPromotionCamera;

		Input.multiTouchEnabled = false;

        // Read before SetResolution below, because that call changes Screen.width and
        // Screen.height.
        m_FullScreenWidth   = Screen.width;
        m_FullScreenHeight  = Screen.height;

        // An unset pref reads as 0, which is not 1, so a first launch uses high (full) resolution.
        SetResolution(PlayerPrefs.GetInt("Resoulution_VALUE", 0) != 1);

        environment = GrowthPush.Environment.Production;

        // Only JP (with the channel check choosing between two sets) and JPT assign push
        // credentials here. Any other country keeps the field values as they were.
        switch (GData.GetCountry())
        {
        case Country.JP:
            if (GData.CheckChannels_BILI())
            {
                applicationId = 0;
                secret = "YOUR_GROWTHPUSH_SECRET";
                senderId = "YOUR_GCM_SENDER_ID";
            }
            else
            {
                applicationId = 0;
                secret = "YOUR_GROWTHPUSH_SECRET";
                senderId = "YOUR_GCM_SENDER_ID";
            }
            break;
        case Country.JPT:
            applicationId = 0;
            secret = "YOUR_GROWTHPUSH_SECRET";
            senderId = "YOUR_GCM_SENDER_ID";
            break;
        }

        // Registers with GrowthPush using the values chosen above, then records a launch event,
        // sends device tags and clears the badge.
        GrowthPush.Initialize(applicationId, secret, environment, debug, senderId);
        GrowthPush.TrackEvent("Launch");
        GrowthPush.SetDeviceTags();
        GrowthPush.ClearBadge();

        AppsFlyer.init(("YOUR_APPSFLYER_DEV_KEY"));

        AppsFlyer.setIsDebug(true);

        // Chooses the AppsFlyer app ID with the same country and channel split used for the push
        // credentials.
        switch (GData.GetCountry())
        {
        case Country.JP:
            if (GData.CheckChannels_BILI())
            {
                AppsFlyer.setAppID("YOUR_STAGING_APP_ID");
            }
            else
            {
                AppsFlyer.setAppID("YOUR_APP_ID");
            }
            break;
        case Country.JPT:
            AppsFlyer.setAppID("YOUR_DEV_APP_ID");
            break;
        }

        // The strings match this class name and the two callback methods below, so renaming either
        // side breaks the link.
        AppsFlyer.loadConversionData("GameMainObject", "didReceiveConversionData", "didReceiveConversionDataWithError");

        if (GData.CheckCountry_TI())
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }
    }

    public void didReceiveConversionData(string conversionData)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
    }

    public void didReceiveConversionDataWithError(string conversionData)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
    }

    public void onInAppBillingSuccess(string conversionData)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: billing validation data = " + conversionData);
    }

    public void onInAppBillingFailure(string conversionData)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: billing validation data = " + conversionData);
    }

    /// <summary>
    /// Coroutine run once after Awake. For CH it goes straight to the Warning step and skips
    /// version loading. Otherwise it waits for the version data to load, then starts the atlas
    /// load.
    /// </summary>
    IEnumerator Start()
    {
        if (GData.CheckCountry_CH())
        {
            m_StartState = StartState.Warning;
            yield break;
        }

        // Selects the server folder that GetAtlas reads "<folder>/version" from. For example, TW
        // reads "version_tw/version".
        if (GData.CheckCountry_TW())
        {
	        WWWResLoader.m_VersionFolder = "version_tw";
        }
        else if (GData.CheckCountry_CH())
        {
            WWWResLoader.m_VersionFolder = "version_ch";
        }
        else if(GData.CheckCountry_TI())
        {
            WWWResLoader.m_VersionFolder = "version_ti";
        }
        else if(GData.CheckCountry_JP())
        {
            WWWResLoader.m_VersionFolder = "version_jp";
        }
        else
        {
			WWWResLoader.m_VersionFolder = "version";
        }

        yield return StartCoroutine(WWWResLoader.LoadingVersion(null, null));

        GetAtlas(null);
    }

    /// <summary>
    /// Advances the startup state machine. Each branch handles one state and returns, so at most
    /// one step runs per frame.
    /// </summary>
    private void Update()
    {
        if (m_StartState == StartState.GetUI)
        {
            if (GData.CheckCountry_CH())
            {
                m_StartState = StartState.Warning;
            }
            else
            {
                // Checks connectivity first; GetAtlas runs as its callback, and WaitConn holds the
                // state until AfterGetAtlas moves it on.
                m_CheckConnecting = CheckConnecting.Create(CheckConnecting.TestTarget.BAIDU, GetAtlas, null);
                m_StartState = StartState.WaitConn;
            }
            return;
        }

        if (m_StartState == StartState.Warning)
        {
            // Fades the warning in over 0.5 s, holds it 1 s, fades it out over 0.5 s, then moves
            // to Initialize and destroys it. That is about 2 s in all.
            if (m_Logo == null)
            {
                m_Logo = GData.dataLoadManager.LoadObject("Warning", "ResGUI/TitleWnd/");
                m_Logo.gameObject.SetActive(true);
                m_Logo.transform.parent = m_MainPanel.transform;

                TweenAlpha TA_Obj = m_Logo.gameObject.AddComponent<TweenAlpha>();
                TA_Obj.duration = 0.5f;
                TA_Obj.from = 0.0f;
                TA_Obj.to = 1.0f;
                // Reuses the same TweenAlpha for the fade out by swapping its settings and
                // callback, then Reset and Play restart it.
                TA_Obj.onFinished = delegate(UITweener theTweener2)
                {

                    TA_Obj.delay = 1.0f;
                    TA_Obj.duration = 0.5f;
                    TA_Obj.from = 1.0f;
                    TA_Obj.to = 0.0f;
                    TA_Obj.onFinished = delegate(UITweener theTweener3)
                    {
                        m_StartState = StartState.Initialize;
                        DestroyObject(m_Logo.gameObject);
                    };
                    TA_Obj.Reset();
                    TA_Obj.Play(true);
                };
            }
            return;
        }

        if (m_StartState == StartState.Logo)
        {
            // Same fade sequence as the warning, with 0.2 s fades, so the logo shows for about 1.4
            // s.
            if (m_Logo == null)
            {
                m_Logo          = GData.dataLoadManager.LoadObject("Logo", "ResGUI/TitleWnd/");
                m_Logo.gameObject.SetActive(true);
                m_Logo.transform.parent = m_MainPanel.transform;

                TweenAlpha TA_Obj = m_Logo.gameObject.AddComponent<TweenAlpha>();
                TA_Obj.duration = 0.2f;
                TA_Obj.from = 0.0f;
                TA_Obj.to = 1.0f;
                TA_Obj.onFinished = delegate(UITweener theTweener2)
                {

                    TA_Obj.delay = 1.0f;
                    TA_Obj.duration = 0.2f;
                    TA_Obj.from = 1.0f;
                    TA_Obj.to = 0.0f;
                    TA_Obj.onFinished = delegate(UITweener theTweener3)
                    {
                        m_StartState = StartState.Initialize;
                        DestroyObject(m_Logo.gameObject);
                    };
                    TA_Obj.Reset();
                    TA_Obj.Play(true);
                };
            }
            return;
        }

        if (m_StartState == StartState.Initialize)
        {
            // The state is set to StartPatch before the async XML request, so the next frame does
            // not send the request again; LoadedXML moves it on.
            m_StartState = StartState.StartPatch;
            WWWResLoader.LoadResBack callBack = LoadedXML;
            LoadXMLParam param = new LoadXMLParam();
            GData.wwwResLoader.LoadXmlAsset(false, callBack, param);
            return;
        }

        if (m_StartState == StartState.PreLoad)
        {
            // PreLoading parks the state until AfterPreLoad fires, for the same reason.
            m_StartState = StartState.PreLoading;
            GData.wwwResLoader.PreLoad(AfterPreLoad, null);
            return;
        }

        if (m_StartState == StartState.Opening)
        {
            SetLoginType();
            return;
        }

        if (m_StartState == StartState.Openend)
        {
            AwakeAfterMounted();
            return;
        }

        if (m_StartState == StartState.FirstSetup)
        {
            // Waits until the connection table has at least one entry before running FirstSetup.
            if (TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._CONNECTION_>.GetMaxCount() > 0)
            {
                FirstSetup();
            }
            return;
        }

        // Scheduler updates also run in ErrorOccured, while FixedUpdate and LateUpdate below run
        // only in WayToGo.
        if (m_StartState == StartState.WayToGo || m_StartState == StartState.ErrorOccured)
        {
            if (GData.taskScheduler != null)
            {
                GData.taskScheduler.Update();
            }
        }
    }

    private void FixedUpdate()
    {
        if (m_StartState != StartState.WayToGo)
        {
            return;
        }

        if (GData.taskScheduler != null)
        {
            GData.taskScheduler.FixedUpdate();
        }
    }

    private void LateUpdate()
    {
        if (m_StartState != StartState.WayToGo)
        {
            return;
        }

        // Frame timing uses Time.fixedTime. For example, a previous total of 10.00 and a current
        // 10.02 give a gameMainDeltaTime of 0.02.
        float updateTime = Time.fixedTime;

        GData.gameMainDeltaTime = updateTime - GData.gameMainTotalTime;
        GData.gameMainTotalTime = updateTime;
        GData.gameMainUpdateTime = GData.gameMainTotalTime;

        if (GData.taskScheduler != null)
        {
            GData.taskScheduler.LateUpdate();
        }
    }

    /// <summary>
    /// Takes an object argument so it can serve as the CheckConnecting callback. It loads the
    /// version table and queues every entry marked bFirstLoad, using the key as both resource
    /// arguments, then continues in AfterGetAtlas.
    /// </summary>
    private void GetAtlas(object obj)
    {
        List<WWWResLoader.WWWRes> _atlasList = new List<WWWResLoader.WWWRes>();

        TELRELIN.GameData._VERSION_.Load(TELRELIN.GameData._GAMEDATA_.LoadData(TELRELIN.GameData._GAMEDATA_.LoadVersion(WWWResLoader.m_VersionFolder + "/version")));

        foreach (string key in TELRELIN.GameData._GAMEDATA_<string, TELRELIN.GameData._VERSION_>.GetKeyArray().ToList())
        {
            if (TELRELIN.GameData._GAMEDATA_<string, TELRELIN.GameData._VERSION_>.GetData(key).bFirstLoad)
            {
                _atlasList.Add(new WWWResLoader.WWWRes(key, key));
            }
        }

        GData.wwwResLoader.LoadRes(_atlasList.ToArray(), true, AfterGetAtlas, null);
    }

    /// <summary>
    /// Chooses the first visible step: TW shows the logo, JP shows the warning, and any other
    /// country goes straight to Initialize.
    /// </summary>
    private void AfterGetAtlas(object obj)
    {
        if (GData.CheckCountry_TW())
             m_StartState = StartState.Logo;
        else if (GData.CheckCountry_JP())
            m_StartState = StartState.Warning;
        else
            m_StartState = StartState.Initialize;
    }

    private void LoadedXML(object obj)
    {
        LoadXMLParam param = obj as LoadXMLParam;
        if (param == null || param.bSuccess == false)
        {
            // On a failed load, shows a no-network alert whose action, ReInitialize, resets the
            // connection and retries from Initialize.
            AlertWnd.CreateNoNetworkVer(m_MainPanel.transform, new Vector3(0.0f, 0.0f, -1570.0f), ReInitialize);
        }
        else
        {
            // Makes sure the GUI camera has an AudioListener before the sound manager starts
            // playing music.
            AudioListener AudioListenerCon = m_MainGUICamera.gameObject.GetComponent<AudioListener>();
            if (AudioListenerCon == null)
            {
                AudioListenerCon = m_MainGUICamera.gameObject.AddComponent<AudioListener>();
            }

            GData.soundManager.InitializeSound();

            string SoundName = TELRELIN.GameData._STRINGDATA_.GetString(21);
            // An empty string entry 21 falls back to a fixed title track name.
            if (SoundName == string.Empty)
            {
                SoundName = "01_title_take01";
            }

            GData.soundManager.PlayBgm(SoundName, "ResDATA/BGM", false);

            m_StartState = StartState.PreLoad;
        }
    }

    /// <summary>
    /// Starts the patch load and moves to Opening, which Update passes through to Openend on the
    /// next frame.
    /// </summary>
    void AfterPreLoad(object obj)
    {
        m_StartState = StartState.Opening;
        GData.wwwResLoader.LoadingPatch();
    }

    void SetLoginType()
    {
        m_StartState = StartState.Openend;
    }

    /// <summary>
    /// Creates the task scheduler and player parameters, then waits in FirstSetup for connection
    /// data.
    /// </summary>
    void AwakeAfterMounted()
    {
        GData.taskScheduler = new TaskScheduler(this);
        GData.taskScheduler.Awake();

        GData.PlayerParams = new TELRELIN.Data.PlayerParams();
        GData.PlayerParams.Initialize();

        m_StartState = StartState.FirstSetup;
    }

    void FirstSetup()
    {
        gameObject.AddComponent<FBImplement>();

        GData.taskScheduler.Start();

        GData.gameMainTotalTime     = Time.fixedTime;
        // Both values are set after the scheduler starts, so they measure from this point on.
        GData.gameMainOverAllTime   = GData.gameMainTotalTime - GData.gameMainUpdateTime;

        // Promotion camera mode zooms the GUI camera to an orthographic size of 320 and raises it
        // by 77 units.
        if (GData.g_bPromotionCamera)
        {
            m_MainGUICamera.orthographicSize        = 320.0f;
            m_MainGUICamera.transform.position      = new Vector3(0.0f, 77.0f, 0.0f);
        }

        // Normal runs queue the network and title tasks. The particle test mode loads a debug
        // tester window instead and adds no tasks.
        if (!g_bSkillParticleTest)
        {
            GData.AddTask(new NetworkTask(50));
            GData.AddTask(new TitleTask(50));
        }
        else
        {
            GameObject skillTestWnd = GData.dataLoadManager.LoadObject("BattleParticleTester", "ResGUI/DebugWnd/");
            skillTestWnd.transform.localPosition = Vector3.zero;
            skillTestWnd.transform.parent = GData.m_MainPanel.transform;
            NGUITools.SetActive(skillTestWnd, true);
        }

        GameObject frontScreen = GData.dataLoadManager.LoadObject("FrontBG", "ResGUI/MainScreen/");

        // The front background is attached only when both the panel and the loaded object exist,
        // and sits at z -1599 in front of the panel.
        if (GData.m_MainPanel != null && frontScreen != null)
        {
            frontScreen.transform.parent = GData.m_MainPanel.transform;

            frontScreen.transform.localPosition = new Vector3(0.0f, 0.0f, -1599.0f);

            NGUITools.SetActive(frontScreen, true);
        }

        // WayToGo is set before the asset unload and GC, so the scheduler takes over from the next
        // frame.
        m_StartState = StartState.WayToGo;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 画面解像度を変更する
    /// </summary>
    /// <param name="high"></param>
    public void SetResolution(bool high)
    {
        // Low mode uses integer 3/4 scaling; for example, 1920x1080 becomes 1440x810. The choice
        // is saved so the next Awake restores it.
        if (high)
        {
            Screen.SetResolution(m_FullScreenWidth, m_FullScreenHeight, false);
            PlayerPrefs.SetInt("Resoulution_VALUE", 0);
        }
        else
        {
            Screen.SetResolution(m_FullScreenWidth * 3 / 4, m_FullScreenHeight * 3 / 4, false);
            PlayerPrefs.SetInt("Resoulution_VALUE", 1);
        }
    }

    /// <summary>
    /// 引数URLへのブラウザ誘導
    /// </summary>
    /// <param name="url"></param>
    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    private void ReInitialize()
    {
        GData.wwwResLoader.ReloadConnection();
        m_StartState = StartState.Initialize;
    }

    /// <summary>
    /// Reached by name as a URL callback. It does nothing until MainScreen exists, and closes the
    /// web view before acting. The command is the text after the last '=', so "page=SHOP" gives
    /// "SHOP", and a URL with no '=' is used whole.
    /// </summary>
    private void OnViewUrlIntent(string url)
    {
        if (MainScreen.self == null)
        {
            return;
        }
        GeneralWnd<UnityWebView>.m_Self.CloseWnd(null);

        string[] intent = url.Split('=');
        
        switch (intent[intent.Length - 1])
        {
        case "DRAW":
            MainScreen.self.OpenDrawCardWnd(DrawCardWnd_New.OpenType.CloseWnd, true, 0);
            break;
        case "MAPLIST":
            // Selects the first map point whose type is EVENTSTAGE, opens the map on page 1 and
            // moves to the next area.
            MapWnd2.m_MapPointData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPPOINTDATA_>.GetDataList().ToList().Find(x => x.cMapType == TELRELIN.GameData._MAPPOINTDATA_.MAP_TYPE.EVENTSTAGE);
            MapWnd2.m_NowPage = 1;
            MainScreen.self.OpenMapWndInner(false, false, true);
            GeneralWnd<MapWnd2>.m_Self.ToNextArea();
            break;
        case "SHOP":
            // For CH, TI and JP, the point shop data is requested only when no BuyShopWnd is open.
            // Other countries open the plain shop window.
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP())
            {
                if (GeneralWnd<BuyShopWnd>.m_Self == null)
                {
                    MainScreen.self.GetPointShopData(null);
                }
            }
            else
            {
                MainScreen.self.OpenShopWnd(null);
            }
            break;
        case "CHARGE":
            MainScreen.self.CreateAndOpenBuyPointWnd();
            break;
        }
    }

    /// <summary>
    /// Expects at least four '&amp;'-separated fields, in the order account, set ID, time and
    /// ticket; for example, "a&amp;b&amp;c&amp;d". Any extra fields are ignored. Then skips ahead
    /// to Openend.
    /// </summary>
    public void GetCurrentUserComplete(string data)
    {
        string[] sp = data.Split(('&'));

        GData.webAccount    = sp[0];
        GData.webSetID      = sp[1];
        GData.webTime       = sp[2];
        GData.webTicket     = sp[3];

        m_StartState = StartState.Openend;
    }

    /// <summary>
    /// Does nothing unless the MainTask exists. The LJ channel first shows a confirm alert whose
    /// action is ApplicationQuit; other channels quit or reload scene 0 straight away.
    /// </summary>
    public void ExitGame()
    {
        MainTask mainTask = (MainTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.MainTask);
        if (mainTask != null)
        {
            if(GData.GetChannels() == Channels.LJ)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0.0f, 0.0f, -1500.0f), TELRELIN.GameData._STRINGDATA_.GetString(185), ApplicationQuit, false);
            }
            else
            {
                if (m_DoQuitGame)
                {
                    Application.Quit();
                }
                else
                {
                    Application.LoadLevel(0);
                } 
            }
        }
    }

    private void ApplicationQuit()
    {
        if (m_DoQuitGame)
        {
            Application.Quit();
        }
        else
        {
            Application.LoadLevel(0);
        } 
    }

    /// <summary>
    /// Turns off physics contacts between these layer pairs: GUI with Character and FieldGUI,
    /// Character with itself and FieldGUI, and FadeGUI with Character and FieldGUI.
    /// </summary>
    void SetCollisionIgnore()
    {
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("GUI"), LayerMask.NameToLayer("Character"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("GUI"), LayerMask.NameToLayer("FieldGUI"));

        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Character"), LayerMask.NameToLayer("Character"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Character"), LayerMask.NameToLayer("FieldGUI"));

        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("FadeGUI"), LayerMask.NameToLayer("Character"));
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("FadeGUI"), LayerMask.NameToLayer("FieldGUI"));
    }

	/// <summary>
	/// Runs only when GData.g_NeedUnload is set and no unload is already running. Once the unload
	/// and GC finish, it clears both flags.
	/// </summary>
	protected IEnumerator OnMemoryWarning()
	{
		Debug.Log("OnMemoryWarning");

		if(m_Unloading || GData.g_NeedUnload == false)
			yield break;
		m_Unloading = true;

        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
        
        m_Unloading  = false;
        
        GData.g_NeedUnload = false;
    }

    /// <summary>
    /// Input is ';'-separated pairs of purchase JSON and signature, with empty entries dropped; for
    /// example, "J1;S1;J2;S2" gives two entries. Fewer than two parts returns at once. New entries
    /// are appended to BuyPointWnd.m_Iabs, and productId and purchaseToken are read from each JSON
    /// when present.
    /// </summary>
    public void onQueryInventoryFinished(string p)
    {
        string[] sp = p.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

        if (sp.Length < 2)
        {
            return;
        }

        for(int i = 0; i < sp.Length; i += 2)
        {
            BuyPointWnd.InAppBilling iab = new BuyPointWnd.InAppBilling();

            iab.pJson = sp[i];
            iab.pSignature = sp[i + 1];

            Newtonsoft.Json.Linq.JObject json = Newtonsoft.Json.Linq.JObject.Parse(sp[i]);

            Newtonsoft.Json.Linq.JToken value = null;

            if (json.TryGetValue("productId", out value))
            {
                iab.pProduct = value.ToString();
            }

            if (json.TryGetValue("purchaseToken", out value))
            {
                iab.pToken = value.ToString();
            }

            BuyPointWnd.m_Iabs.Add(iab);
        }

        // This refers to the same dictionary as m_UnCashData, so the writes below change the
        // player's saved data directly.
        Dictionary<string, BuyPointWnd.BuyPointData> buyPointDics = GData.PlayerParams.m_UnCashData;

        long aid = GData.PlayerParams.m_SelfData.login_id;
        int serverIndex = PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX);

        int number = 0;

        //読み込んだ未承認課金をチェック
        foreach (BuyPointWnd.InAppBilling iab in BuyPointWnd.m_Iabs)
        {
            BuyPointWnd.BuyPointData buyPointData = null;

            if (GData.PlayerParams.m_UnCashData.TryGetValue(iab.pToken, out buyPointData))
            {
                //ローカルセーブと異アカウント
                if (
                    buyPointData.nServer != PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX)
                    || buyPointData.lAID != GData.PlayerParams.m_SelfData.login_id
                    )
                {
                    number++;
                    continue;
                }
            }

            buyPointDics[iab.pToken] = new BuyPointWnd.BuyPointData(iab.pToken, aid, serverIndex);           
        }

        GData.PlayerParams.UpdateUnCashData(buyPointDics.Values.ToList());

        // When some purchases belong to another server or account, the count is shown in string
        // 193. Yes sends all of them through AllCash; no sends only this account's through
        // WithoutOtnerServer.
        if (number > 0)
        {
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0.0f, 0.0f, -1300.0f), string.Format(TELRELIN.GameData._STRINGDATA_.GetString(193), number), AllCash, WithoutOtnerServer);
        }
        else
        {
            AllCash();
        }
    }

    /// <summary>
    /// Posts every entry in BuyPointWnd.m_Iabs through this object's coroutine, and removes the
    /// connecting indicator when the buy point window is open.
    /// </summary>
    public void AllCash()
    {
        GData.gameMainObject.StartCoroutine(NetworkTask.ConnectingPostPacket(BuyPointWnd.GetSendInAppBilling()));

        if (GeneralWnd<BuyPointWnd>.m_Self != null)
        {
            NetworkTask.DestroyConnectingObject();
        }
    }

    public void WithoutOtnerServer()
    {
        Dictionary<string, BuyPointWnd.BuyPointData> buyPointDics = GData.PlayerParams.m_UnCashData;

        long aid = GData.PlayerParams.m_SelfData.login_id;
        int serverIndex = PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX);

        //読み込んだ未承認課金をチェック
        foreach (BuyPointWnd.InAppBilling iab in BuyPointWnd.m_Iabs.ToList())
        {
            BuyPointWnd.BuyPointData buyPointData = null;

            if (GData.PlayerParams.m_UnCashData.TryGetValue(iab.pToken, out buyPointData))
            {
                //ローカルセーブと異アカウント
                if (
                    buyPointData.nServer != serverIndex
                    || buyPointData.lAID != aid
                    )
                {
                    BuyPointWnd.m_Iabs.Remove(iab);
                    continue;
                }
            }
        }

        // Nothing is posted once every pending purchase has been filtered out.
        if (BuyPointWnd.m_Iabs.Count == 0)
        {
            return;
        }

        GData.gameMainObject.StartCoroutine(NetworkTask.ConnectingPostPacket(BuyPointWnd.GetSendInAppBilling()));

        if (GeneralWnd<BuyPointWnd>.m_Self != null)
        {
            NetworkTask.DestroyConnectingObject();
        }
    }
}
