/*
 * Shows one boss fight report as a list row and opens the full BossReportWnd when the row is
 * clicked. Create loads the row prefab, stores the record and subscribes OpenReportWnd to clicks
 * on m_Self. SetData fills the row's labels and win or lose art from the record, and renames the
 * GameObject to the report's creation ticks. Clone adds another ReportObj to the same GameObject
 * and reuses its widgets, so that component's click handler is only attached in its own Start.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols;
using TELRELIN.NetworkTasks;

public class ReportObj : MonoBehaviour {

    public UILabel m_BossName;

    public UILabel m_PlayerName;

    public UILabel m_Time;

    public UILabel m_JoinNum;

    public UILabel m_BossLv;

    public UISprite m_HeroBall;

    public UISprite m_Mask;

    public UISprite m_WinLosePic;

    public UISprite m_Bg;

    public DB_BOSSREPORT_DATA m_DBReportData;

    public Vector3 m_Center;

    public GameObject m_Self;

    void Start()
    {
        // Create also subscribes OpenReportWnd, so any earlier subscription is removed first and
        // the window opens once per click.
        UIEventListener.Get(m_Self).onClick -= OpenReportWnd;
        UIEventListener.Get(m_Self).onClick += OpenReportWnd; 
    }

    void OpenReportWnd(GameObject obj)
    {
        // Every ReportObj on the GameObject that subscribed gets the click, as after Clone. This
        // check lets a disabled component ignore it.
        if(enabled == false)
        {
            return;
        }

        // The report title is hidden while the detail window is open; BossReportWnd.CloseWnd shows
        // it again.
        if (BossFightWnd.m_Self != null)
        {
            GeneralWnd<BossFightWnd>.m_Self.m_ReportTitleObj.SetActive(false);
        }

        // The window is created, then parented to MainScreen at z -600 and activated before
        // SetData fills it with this row's record.
        GeneralWnd<BossReportWnd>.Create("BossReportWnd", "ResGUI/BossFightWnd/", false);
        GeneralWnd<BossReportWnd>.m_Self.transform.parent = MainScreen.self.transform;
        GeneralWnd<BossReportWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -600);
        NGUITools.SetActive(GeneralWnd<BossReportWnd>.m_Self.gameObject, true);

        GeneralWnd<BossReportWnd>.m_Self.SetData(m_DBReportData);
    }

    public static ReportObj Create(Transform Parent, Vector3 Pos, DB_BOSSREPORT_DATA cReportData)
    {
        ReportObj pScript = GData.dataLoadManager.LoadObject("ReportObj", "ResGUI/BossFightWnd/").GetComponent<ReportObj>();
        pScript.transform.parent = Parent;
        pScript.transform.localPosition = Pos;
        pScript.m_Center = Pos;
        pScript.m_Self.AddComponent<UIDragPanelContents>();
        pScript.m_DBReportData = cReportData;        

        UIEventListener.Get(pScript.m_Self.gameObject).onClick += pScript.OpenReportWnd;
        NGUITools.SetActive(pScript.gameObject, true);

        return pScript;
    }

    /// <summary>
    /// 复制战报. 
    /// </summary>
    public static ReportObj Clone(ReportObj src, Vector3 Pos, DB_BOSSREPORT_DATA cReportData)
    {
        ReportObj obj = src.gameObject.AddComponent<ReportObj>();
        obj.m_Self = src.m_Self;

        obj.m_BossName = src.m_BossName;
        obj.m_PlayerName = src.m_PlayerName;

        obj.m_Time = src.m_Time;
        obj.m_JoinNum = src.m_JoinNum;

        obj.m_BossLv = src.m_BossLv;
        obj.m_HeroBall = src.m_HeroBall;

        obj.m_Mask = src.m_Mask;
        obj.m_Bg = src.m_Bg;
        obj.m_WinLosePic = src.m_WinLosePic;

        obj.m_DBReportData = cReportData;
        obj.m_Center = Pos;
        return obj;
    }

    public void SetData()
    {
        _BOSSFIGHTDATA_ pBossData = CalculationsData.GetBossDataByIDLV(m_DBReportData.iBossID, m_DBReportData.iBossLv);

        if (pBossData == null)
        {
            return;
        }

        _HEROGROUPDATA_ pData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(pBossData.uPicID);

        m_BossName.text = pBossData.pName;

        m_Time.text = new System.DateTime(m_DBReportData.lCreateTime).ToString("yyyy/MM/dd HH:mm");

        m_PlayerName.text = string.Format(_STRINGDATA_.GetString(9303), m_DBReportData.pDiscoverPlayer);

        string[] pStringArray = m_DBReportData.pInjureData.Split(',');
        // As in BossReportWnd, the count is the comma parts minus one. For example, "a|x|10,"
        // counts 1.
        m_JoinNum.text =  string.Format(_STRINGDATA_.GetString(9305), pStringArray.Length - 1);

        m_BossLv.text = string.Format(_STRINGDATA_.GetString(179), m_DBReportData.iBossLv);

        string pCharaPic = GData.PlayerParams.GetGroupCharaPic(pBossData);
        m_HeroBall.LoadAndSetIconExbyMercBall(pCharaPic, pData.pBallPath, null, null);

        m_Mask.LoadAndSetIconExbyAtlas(TransData.AttribBallName(pBossData.cAttrib), "ui_common01", true);

        // A bIsWin of 0 picks the lose background and word, and any other value picks the win
        // pair.
        if (m_DBReportData.bIsWin == 0)
        {
            m_Bg.LoadAndSetIconExbyAtlas("ReportBgLose", "ui21", true);
            
            m_WinLosePic.LoadAndSetIconExbyAtlas("LoseWord", "ui21", true);
        }
        else
        {
            m_Bg.LoadAndSetIconExbyAtlas("reportbg", "ui16", true);

            m_WinLosePic.LoadAndSetIconExbyAtlas("WinWord", "ui21", true);
        }

        // The name is the creation tick count as a plain decimal string, with no padding.
        gameObject.name = m_DBReportData.lCreateTime.ToString();
    }
}
