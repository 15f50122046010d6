/*
 * Static global hub for the game. It forwards task creation, release and messaging to one shared
 * task scheduler and reads the country and distribution channel from the main game object. It also
 * builds and removes scrolling UI grid lists, clears the asset cache before reloading the scene,
 * and filters heroes by attribute or group flags. Static fields hold the scheduler, managers, main
 * panel and camera, web login strings and timing values. The forwarding and country methods
 * dereference taskScheduler and gameMainObject directly, so both must be assigned before those
 * methods are first called.
 */
using System;
using UnityEngine;
using System.IO;
using TELRELIN.Data;
using TELRELIN.GameData;
using Object = UnityEngine.Object;
using TELRELIN;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network;

// ゲーム中の共通設定
static public class GData
{
    /// <summary>
    /// Returns whatever id the scheduler hands back for the added task. Like every forwarding
    /// method below, it throws NullReferenceException if taskScheduler has not been assigned yet.
    /// </summary>
    public static uint AddTask(Task task)
    {
        return taskScheduler.AddTask(task);
    }

    public static void ReleaseTask(TaskType taskType)
    {
        taskScheduler.ReleaseTask(taskType);
    }

    public static void ReleaseTask(Task task)
    {
        taskScheduler.ReleaseTask(task);
    }

    public static void ReleaseTask(uint taskId)
    {
        taskScheduler.ReleaseTask(taskId);
    }

    public static void ReleaseAllTask()
    {
        taskScheduler.ReleaseAllTask();
    }

    public static void SendMessage(TaskType targetTaskType, int messageID, object param)
    {
        taskScheduler.SendMessage(targetTaskType, messageID, param);
    }

    public static void SendMessage(uint targetTaskId, int messageID, object param)
    {
        taskScheduler.SendMessage(targetTaskId, messageID, param);
    }

    /// <summary>
    /// Unlike SendMessage, which returns nothing, the PostMessage overloads hand the scheduler's
    /// result object back to the caller.
    /// </summary>
    public static object PostMessage(TaskType targetTaskType, int messageID, object param)
    {
        return taskScheduler.PostMessage(targetTaskType, messageID, param);
    }

    public static object PostMessage(uint targetTaskId, int messageID, object param)
    {
        return taskScheduler.PostMessage(targetTaskId, messageID, param);
    }

    public static object PostMessage(Message msg)
    {
        return taskScheduler.PostMessage(msg);
    }

    public static bool TryGetTask(TaskType taskType)
    {
        return taskScheduler.TryGetTask(taskType);
    }

    public static Task GetTask(TaskType taskType)
    {
        return taskScheduler.GetTask(taskType);
    }

    public static void PostMessageForFieldTask(int messageID, object param)
    {
        taskScheduler.PostMessage(TaskType.FieldTask, messageID, param);
    }

    public static void SendMessageForFieldTask(int messageID, object param)
    {
        taskScheduler.PostMessage(TaskType.FieldTask, messageID, param);
    }

    public static GameMainObject.Country GetCountry()
    {
        return gameMainObject.m_Country;
    }

    public static string GetCountryString()
    {
        return GetCountry().ToString();
    }

    /// <summary>
    /// The CH family covers three variants (CH, CHT and CHL). Each comparison calls GetCountry
    /// again, so every check reads gameMainObject.m_Country afresh.
    /// </summary>
    public static bool CheckCountry_CH()
    {
        return (GetCountry() == GameMainObject.Country.CH) ||
               (GetCountry() == GameMainObject.Country.CHT) ||
               (GetCountry() == GameMainObject.Country.CHL);
    }

    public static bool CheckCountry_TW()
    {
        return (GetCountry() == GameMainObject.Country.TW || GetCountry() == GameMainObject.Country.TWT);
    }

    public static bool CheckCountry_JP()
    {
        return (GetCountry() == GameMainObject.Country.JP) || (GetCountry() == GameMainObject.Country.JPT);
    }
    public static bool CheckCountry_TI()
    {
        return (GetCountry() == GameMainObject.Country.TI) || (GetCountry() == GameMainObject.Country.TIT);
    }

    /// <summary>
    /// A channel is only reported for the CH, JP and TW country families. Any other country, TI
    /// included, yields Channels.NULL, however m_Channels is set.
    /// </summary>
    public static GameMainObject.Channels GetChannels()
    {
        if (CheckCountry_CH() || CheckCountry_JP() || CheckCountry_TW())
            return gameMainObject.m_Channels;
        else
            return GameMainObject.Channels.NULL;
    }
    
    public static bool CheckChannels_BILI()
    {
        return (GetChannels() == GameMainObject.Channels.BILIBILI) || (GetChannels() == GameMainObject.Channels.SHAREJOY);
    }

    /// <summary>
    /// True for any channel other than BILIBILI, SHAREJOY or NULL. For example, a JP build with
    /// another channel counts as UO. A TI build is never UO, because GetChannels returns NULL for
    /// it.
    /// </summary>
    public static bool CheckChannels_UO()
    {
        return (GetChannels() != GameMainObject.Channels.BILIBILI) && 
            (GetChannels() != GameMainObject.Channels.SHAREJOY) && 
            (GetChannels() != GameMainObject.Channels.NULL);
    }

    // 動態創造表列
    static public GameObject CreateListObject(GameObject parentObj, Vector3 objVector, Vector4 clipRange, UIGrid.Arrangement arrangement, int nMaxPerLine)
    {
        // Softness and drag axis depend on the arrangement. Horizontal gives softness (0,10) and
        // drag scale (0,1,0), so dragging is limited to the y axis. Any other arrangement gives
        // softness (10,0) and scale (1,0,0), limiting dragging to x.
        Vector2 clipSoftness;
        Vector3 scale;
        if (arrangement == UIGrid.Arrangement.Horizontal)
        {
            clipSoftness = new Vector2(0, 10);
            scale = new Vector3(0, 1, 0);
        }
        else
        {
            clipSoftness = new Vector2(10, 0);
            scale = new Vector3(1, 0, 0);
        }

        // Builds a three-level hierarchy: a "List" root, then a child holding UIPanel and
        // UIDraggablePanel, then a "UIGrid" grandchild. SetListCellSize and DestroyList depend on
        // exactly this parent chain.
        GameObject gameObject;
        gameObject = new GameObject();
        gameObject.name = "List";
        gameObject.transform.parent = parentObj.transform;
        // The local position is set after parenting, so objVector is measured relative to
        // parentObj.
        gameObject.transform.localPosition = objVector;

        GameObject child = new GameObject();
        child.name = "UIDraggablePanel";
        child.transform.parent = gameObject.transform;
        child.transform.localPosition = Vector3.zero;

        UIPanel pane = child.AddComponent<UIPanel>();
        pane.clipping = UIDrawCall.Clipping.SoftClip;
        pane.clipRange = clipRange;
        pane.clipSoftness = clipSoftness;

        UIDraggablePanel ChatList = child.AddComponent<UIDraggablePanel>();
        ChatList.scale = scale;

        GameObject grid = new GameObject();
        grid.name = "UIGrid";
        grid.transform.parent = child.transform;

        UIGrid uiGrid = grid.AddComponent<UIGrid>();
        uiGrid.arrangement = arrangement;
        uiGrid.maxPerLine = nMaxPerLine;

        // The grid object is returned rather than the root, because callers add cells under the
        // grid.
        return grid;
    }

    static public void SetListCellSize(UIGrid grid, Vector2 cellSize)
    {
        grid.cellWidth = cellSize.x;
        grid.cellHeight = cellSize.y;

        // The grid is moved back one cell width and up half the panel's clip height. For example,
        // cellSize (100,50) with clipRange.w 400 gives (-100, 200, -1). The grid's parent must
        // carry a UIPanel, or this line throws.
        grid.transform.localPosition = new Vector3(-cellSize.x, grid.transform.parent.GetComponent<UIPanel>().clipRange.w / 2, -1);
    }

    static public void DestroyList(UIGrid grid)
    {
        // Destroys the grandparent, which is the "List" root from CreateListObject, so the panel
        // and grid go with it. Calling this on a grid built any other way destroys whatever object
        // sits two levels up.
        UnityEngine.Object.Destroy(grid.transform.parent.parent.gameObject);
    }

    #region 公共函式
    static public void ShowMsgAndOpenMainWnd(string msg)
    {
        AlertWnd.Create(m_MainPanel.transform, new Vector3(0, 0, -1500f), msg, MainScreen.self.OpenMainWnd, false);
    }


    /// <summary>
    /// Shows a yes/no alert using string id 80 and passes the ClearCache method group as the
    /// confirm callback.
    /// </summary>
    static public void ClearCache(GameObject go)
    {
        AlertYesNo.Create(m_MainPanel.transform, new Vector3(0, 0, -1300f), TELRELIN.GameData._STRINGDATA_.GetString(80), ClearCache, null, string.Empty, string.Empty, false, false, false, false);
    }

    static public void ClearCache()
    {
        Debug.Log("ClearCache");

        // Loaded resources are released first, before anything else is torn down.
        WWWResLoader.ReleaseAllRes();

        // 先把畫面清空，才開始清cache，不然會來不及清
        GameObject.DestroyImmediate(m_MainPanel.gameObject);
        // CleanCache returns false while the cache is in use; in that case only a warning is
        // logged and the reset still continues.
        if (Caching.CleanCache())
        {
            Debug.LogWarning("Successfully cleaned all caches.");
        }
        else
        {
            Debug.LogWarning("Cache was in use.");
        }

        // Both XML-loaded flags are cleared so that data loading starts over after the scene
        // reload.
        TELRELIN.GameData._GAMEDATA_.m_bLoadPreXmlEnd = false;
        TELRELIN.GameData._GAMEDATA_.m_bLoadXmlEnd = false;

        TELRELIN.GameData._GAMEDATA_.g_AssetVersion.Unload(true);

        // g_AssetVersion is nulled after unloading so it is not used again before the reload.
        TELRELIN.GameData._GAMEDATA_.g_AssetVersion = null;
        // Reloads the current scene, restarting the game flow from the top with the reset state
        // above.
        Application.LoadLevel(Application.loadedLevel);
    }
    #endregion

    #region  根據類型過濾武將
    /// <summary>
    /// Bits 1 and 2 are always added to the mask before checking, so an input of 0 becomes 3.
    /// cAttrib values 1, 2 and 3 map to R, G and B. Any other value leaves the flag at 0, and the
    /// final answer comes from DB_HERO_DATA.CheckAttribFlag.
    /// </summary>
    static public bool checkAttribType(uint HeroXID, long lCheckArrtib)
    {
        lCheckArrtib |= 1L;
        lCheckArrtib |= 2L;
        DB_HERO_DATA.ATTRIB_FLAG nCheckArrtib = (DB_HERO_DATA.ATTRIB_FLAG)0;

        _HERODATA_ herodata_ = _HERODATA_.GetData(HeroXID);
        switch (herodata_.cAttrib)
        {
            case 1: nCheckArrtib = DB_HERO_DATA.ATTRIB_FLAG.R_TYPE; break;
            case 2: nCheckArrtib = DB_HERO_DATA.ATTRIB_FLAG.G_TYPE; break;
            case 3: nCheckArrtib = DB_HERO_DATA.ATTRIB_FLAG.B_TYPE; break;
        }
        return DB_HERO_DATA.CheckAttribFlag(nCheckArrtib, lCheckArrtib);
    }
    #endregion
    #region  根據勢カ過濾武將
    /// <summary>
    /// Bits 4 and 2 are always added to the mask, so 0 becomes 6. The group is found through the
    /// hero's uPicid rather than its XID. cGroup values 1 to 5 map to a group flag, and any other
    /// value leaves the flag at 0.
    /// </summary>
    static public bool checkGroupType(uint HeroXID, long lCheckArrtib)
    {
        lCheckArrtib |= 4L;
        lCheckArrtib |= 2L;

        DB_HERO_DATA.GROUP_FLAG nCheckArrtib = (DB_HERO_DATA.GROUP_FLAG)0;

        _HEROGROUPDATA_ herogroupdata_ = _HEROGROUPDATA_.GetData(_HERODATA_.GetData(HeroXID).uPicid);
        switch (herogroupdata_.cGroup)
        {
            case 2: nCheckArrtib = DB_HERO_DATA.GROUP_FLAG.JAPAN_TYPE; break;
            case 3: nCheckArrtib = DB_HERO_DATA.GROUP_FLAG.INDIA_TYPE; break;
            case 1: nCheckArrtib = DB_HERO_DATA.GROUP_FLAG.CHINA_TYPE; break;
            case 4: nCheckArrtib = DB_HERO_DATA.GROUP_FLAG.BEAST_TYPE; break;
            case 5: nCheckArrtib = DB_HERO_DATA.GROUP_FLAG.OTHER_TYPE; break;
        }

        return DB_HERO_DATA.CheckGroupFlag(nCheckArrtib, lCheckArrtib);
    }
    #endregion

    /// <summary>
	/// 設定遠程推播令牌
	/// </summary>
	static public TELRELIN.Network.Protocols.GameClient.GameServer.DB_NotifyToken g_NotifyToken = new DB_NotifyToken();

    #region Property

    /// <summary>
    /// These core references are null until assigned, and the forwarding and country methods above
    /// dereference them without checks.
    /// </summary>
    static public TELRELIN.Tasks.TaskScheduler taskScheduler;
    static public GameMainObject gameMainObject;
    static public DataLoadManager dataLoadManager;
    static public SoundManager soundManager;
    static public WWWResLoader wwwResLoader;
    static public DebugWnd g_Debug;

    static public bool IsFinishGetAtlas = false;
    static public TELRELIN.Data.Database Database { get; set; }
    static public TELRELIN.Data.PlayerParams PlayerParams { get; set; }
    static public float red = 0.365f;
    static public float green = 0.004f;
    static public float blue = 0.173f;

    static public GameObject g_ConfirmWnd = null;
    static public UIPanel m_MainPanel = null; // 主畫面的Panel
    static public Camera m_MainGUICamera = null;  // 主畫面的GUICamera
    static public TouchEffect m_TouchEffect = null; 

    static public string debugMsg = string.Empty;
    //! 網業連線驗証相關
    static public string webAccount = string.Empty;
    static public string webSetID = string.Empty;
    static public string webTime = string.Empty;
    static public string webTicket = string.Empty;
    //! 遊戲伺服器的IP
    static public string gameIP = string.Empty;

    // Time
    static public float gameMainDeltaTime = 0.0f;
    static public float gameMainTotalTime = 0.0f;
    static public float gameMainUpdateTime = 0.0f;
    static public float gameMainOverAllTime = 0.0f;
    static public float gameMainStartTime = 0.0f;

    //顯示tooltip
    static public GameObject g_Tooltip = null;
    //Shop tooltip同UI渲染階層
    static public bool g_ShopTooltip = false;

    //是否要播放拍拍城暗的動畫
    static public bool g_bPromotionCamera = false;

    static public bool g_NeedUnload = false;

    /// <summary>
    /// Created at static initialisation, so it exists before any other code touches GData.
    /// </summary>
    static public GlobalSetting m_GlobalSetting = new GlobalSetting();
    #endregion

    /// <summary>
    /// Always returns false, so code guarded by this property never takes its debug branch.
    /// </summary>
    static public bool IsSelfDebugMode
    {
        get
        {
            return false;
        }
    }
}
