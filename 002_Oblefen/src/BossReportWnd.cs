/*
 * Fills the detailed boss fight report window from one DB_BOSSREPORT_DATA record. SetData looks up
 * the boss by ID and level and returns before touching any widget if no boss is found. Otherwise
 * it sets the names, level, points and attribute icon, and picks win or lose art for each country
 * check. It then rebuilds the participant grid from pInjureData, whose entries are separated by
 * commas and each read by ReportJoinList as a '|' separated record. Closing the window, by the
 * button or by the backdrop, destroys it and shows the report title on BossFightWnd again if that
 * window exists.
 */
using UnityEngine;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class BossReportWnd : GeneralWnd<BossReportWnd> {

    public UILabel m_BossName;

    public UILabel m_DiscoverName;

    public UILabel m_JoinNum;

    public UILabel m_KillTime;

    public UILabel m_BossLv;

    public UILabel m_PointLabel;

    public UILabel m_NoOneAtkLabel;

    public DB_BOSSREPORT_DATA m_DBBossReportData;

    public UISprite m_HeroBall;

    public UISprite m_SpriteText01;

    public UISprite m_SpriteText02;

    public UISprite m_Mask;

    public UISprite m_TitleBg;

    public UISprite m_Bg;

    public GameObject m_Btn;

    public GameObject m_BG;

    public GameObject m_ArrowSign;

    public GameObject m_PointObj;

    public UIGrid m_JoinListGrid;

    public UIDraggablePanel m_InjureArea;

    void Start()
    {
        UIEventListener.Get(m_Btn).onClick += CloseWnd;
        UIEventListener.Get(m_BG).onClick += CloseWnd;
    }

    void CloseWnd(GameObject obj)
    {
        DestroyWnd();
        // BossFightWnd may already be gone when this report closes, so its static instance is
        // checked before the title object is touched.
        if (BossFightWnd.m_Self != null)
        {
            GeneralWnd<BossFightWnd>.m_Self.m_ReportTitleObj.SetActive(true);
        }
        
    }

    public void SetData(DB_BOSSREPORT_DATA data)
    {
        m_DBBossReportData = data;

        _BOSSFIGHTDATA_ pBossData = CalculationsData.GetBossDataByIDLV(m_DBBossReportData.iBossID, m_DBBossReportData.iBossLv);

        if (pBossData == null)
        {
            return;
        }

        _HEROGROUPDATA_ pData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(pBossData.uPicID);

        m_BossName.text = pBossData.pName;

        m_DiscoverName.text = string.Format(_STRINGDATA_.GetString(9303), data.pDiscoverPlayer);

        string[] pStringArray = data.pInjureData.Split(',');
        // The count is the number of comma parts minus one, which fits data ending in a trailing
        // comma. For example, "a|x|10,b|y|5," splits into three parts with the last one empty,
        // giving 2. An empty string gives one empty part, and so 0.
        m_JoinNum.text = string.Format(_STRINGDATA_.GetString(9305), pStringArray.Length - 1);
        
        m_BossLv.text = string.Format(_STRINGDATA_.GetString(179), data.iBossLv);

        string pCharaPic = GData.PlayerParams.GetGroupCharaPic(pBossData);
        m_HeroBall.LoadAndSetIconExbyMercBall(pCharaPic, pData.pBallPath, null, null);

        m_PointLabel.text = string.Format(_STRINGDATA_.GetString(9343), data.iGetPoint);

        m_Mask.LoadAndSetIconExbyAtlas(TransData.AttribBallName(pBossData.cAttrib), "ui_common01", true);

        // A bIsWin of 0 is a loss, and any other value is a win. In both branches the CH and TI
        // checks load that country's word atlas and the TI case hides the second word sprite,
        // while all other countries use atlas ui05.
        if (m_DBBossReportData.bIsWin == 0)
        {
            if (GData.CheckCountry_CH())
            {
                m_SpriteText01.LoadAndSetIconExbyAtlas("lose_ch", "uiWordForCH", true);
                m_SpriteText02.spriteName = "text_lose02";
            }
            else if (GData.CheckCountry_TI())
            {
                m_SpriteText01.LoadAndSetIconExbyAtlas("lose_ti", "uiWordForTI", true);
                m_SpriteText02.gameObject.SetActive(false);
            }
            else
            {
                m_SpriteText01.LoadAndSetIconExbyAtlas("text_lose01", "ui05", true);
                m_SpriteText02.spriteName = "text_lose02";
            }
            

            m_Bg.LoadAndSetIconExbyAtlas("ReportBg", "ui17", true);

            m_TitleBg.LoadAndSetIconExbyAtlas("PuppleBg", "ui17", true);

            m_TitleBg.transform.localScale = new Vector3(720, 240, 1);
            
            m_Bg.transform.localScale = new Vector3(660, 750, 1);

            // The point row is hidden only on a loss; on a win its active state is left as the
            // prefab has it.
            m_PointObj.SetActive(false);
            // lCreateTime is read as DateTime ticks. A loss shows the bare date, while a win wraps
            // the same date in string 9325.
            m_KillTime.text = new System.DateTime(data.lCreateTime).ToString("yyyy/MM/dd HH:mm");
        }
        else
        {
            if (GData.CheckCountry_CH())
            {
                m_SpriteText01.LoadAndSetIconExbyAtlas("win_text01_ch", "uiWordForCH", true);
                m_SpriteText02.spriteName = "text_win02";
            }
            else if (GData.CheckCountry_TI())
            {
                m_SpriteText01.LoadAndSetIconExbyAtlas("win_text01_ti", "uiWordForTI", true);
                m_SpriteText01.transform.localPosition = new Vector3(83, 0, 0);
                m_SpriteText02.gameObject.SetActive(false);
            }
            else
            {
                m_SpriteText01.LoadAndSetIconExbyAtlas("text_win01", "ui05", true);
                m_SpriteText02.spriteName = "text_win02";
            }
            
            m_Bg.LoadAndSetIconExbyAtlas("RedBg", "ui21", true);

            m_TitleBg.LoadAndSetIconExbyAtlas("Strick_Red", "ui21", true);
            m_TitleBg.transform.localScale = new Vector3(720, 240, 1);
            m_Bg.transform.localScale = new Vector3(660, 750, 1);
            m_KillTime.text = string.Format(_STRINGDATA_.GetString(9325), new System.DateTime(data.lCreateTime).ToString("yyyy/MM/dd HH:mm"));
        }
        

        // The old rows are destroyed and then detached at once, because Destroy is deferred to the
        // end of the frame; the child count checks below must see only the new rows.
        if (m_JoinListGrid.transform.childCount != 0)
        {
            for (int i = 0; i < m_JoinListGrid.transform.childCount; i++)
            {
                GameObject selfObj = m_JoinListGrid.transform.GetChild(i).gameObject;

                Destroy(selfObj);
            }
            m_JoinListGrid.gameObject.transform.DetachChildren();
        }

        for (int i = 0; i < pStringArray.Length; i++)
        {
            // Empty parts, such as the one after a trailing comma, are skipped, so no blank row is
            // created.
            if (pStringArray[i] != string.Empty)
            {
                ReportJoinList.Create(m_JoinListGrid.transform, Vector3.zero, pStringArray[i]);
            }
        }

        m_JoinListGrid.Reposition();

        // With fewer than five rows, the scroll arrow is hidden and dragging of the list is
        // switched off. With five or more rows, the else branch only shows the arrow.
        if (m_JoinListGrid.transform.childCount < 5)
        {
            m_ArrowSign.SetActive(false);
            m_InjureArea.GetComponent<UIDraggablePanel>().enabled = false;
        }
        else
        {
            m_ArrowSign.SetActive(true);
        }

        // After the detach above, childCount counts only the rows just created. Zero rows means no
        // participant, and string 9362 is shown with the boss name.
        if (m_JoinListGrid.transform.childCount == 0)
        {
            m_NoOneAtkLabel.text = string.Format(_STRINGDATA_.GetString(9362), pBossData.pName);
        }
        else
        {
            m_NoOneAtkLabel.text = string.Empty;
        }
    }
}
