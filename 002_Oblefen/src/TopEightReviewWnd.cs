/*
 * Shows one casino entrant's details, the player's bet state for the selected stage and a
 * scrollable list of that entrant's battle reviews. SetData destroys the previous review rows,
 * fills the portrait and labels, turns the best-battle flags into text, refreshes the bet controls
 * through UpdateBetBtn, then creates one row per review and lays out the grid. UpdateBetBtn and
 * BetTarget depend on the CasinoWnd singleton, its selected stage index and its schedule and
 * gambler arrays. BetTarget opens the bet window under CasinoWnd and registers it with the
 * back-key handler.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN;

public class TopEightReviewWnd : GeneralWnd<TopEightReviewWnd>
{
    public GameObject m_BetTargetStatus;
    public GameObject m_BetTargetBtn;
    public UISprite m_BetHeroPic;
    public UILabel m_BetTargetName;
    public UILabel m_BetTargetPower;
    public UILabel m_BetTargetBestBattle;
    public UILabel m_BetTotalPrice;
    public UILabel m_BetPrice;
    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_DATA m_CasinoData;
    public UIGrid m_ReviewGrid;
    public UIDraggablePanel m_ReviewDragPanel;

    /// <summary>
    /// SetData creates these rows and destroys them on its next call.
    /// </summary>
    List<CasinoBattleReviewObj> m_Reviews = new List<CasinoBattleReviewObj>();

    void Start()
    {
        UIEventListener.Get(m_BetTargetBtn).onClick += BetTarget;
    }


    void Update()
    {

    }


    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_DATA aCasino)
    {
        foreach (CasinoBattleReviewObj obj in m_Reviews)
        {
            // DestroyImmediate removes the old rows right away, so they are gone before Reposition
            // lays out the grid later in this call.
            DestroyImmediate(obj.gameObject);
        }
        m_Reviews.Clear();

        m_CasinoData = aCasino;

        // set bet target data
        _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData(m_CasinoData.uMainHeroID);
        // The main hero id must resolve, because hero is dereferenced without a check.
        _HEROGROUPDATA_ herogroupdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(hero.uPicid);
        string iconname = GData.PlayerParams.GetCharaSDPicID(hero.id) + "w-00";
        string iconpath = GData.PlayerParams.GetCharaPath(hero.id);
        m_BetHeroPic.LoadAndSetIconExbyCharaSDPic(iconname, iconpath, SetHeroIcon, herogroupdata);

        m_BetTargetName.text = m_CasinoData.sNameString;
        m_BetTargetPower.text = _STRINGDATA_.GetString(10341) + m_CasinoData.nTeamPower.ToString();
        m_BetTotalPrice.text = m_CasinoData.nTotalBetPrice.ToString();

        string BestBattle = string.Empty;
        // A flag of 0 gives text 10372. Otherwise the highest set bit among 64, 32, 16 and 8 picks
        // the text, so 40 (32 + 8) gives 10376. Values 1 to 7 give 10373. A value of 8 or more
        // with none of those bits set, such as 128, leaves the text empty.
        if (m_CasinoData.cBestBattleFlag == 0)
        {
            BestBattle = _STRINGDATA_.GetString(10372);
        }
        else if ((m_CasinoData.cBestBattleFlag & 64) != 0)
        {
            BestBattle = _STRINGDATA_.GetString(10377);
        }
        else if ((m_CasinoData.cBestBattleFlag & 32) != 0)
        {
            BestBattle = _STRINGDATA_.GetString(10376);
        }
        else if ((m_CasinoData.cBestBattleFlag & 16) != 0)
        {
            BestBattle = _STRINGDATA_.GetString(10375);
        }
        else if ((m_CasinoData.cBestBattleFlag & 8) != 0)
        {
            BestBattle = _STRINGDATA_.GetString(10374);
        }
        else if (m_CasinoData.cBestBattleFlag < 8)
        {
            BestBattle = _STRINGDATA_.GetString(10373);
        }
        m_BetTargetBestBattle.text = BestBattle;
        UpdateBetBtn();

        // One row is created per entry in aSortReview, in array order, and each GameObject is
        // named by its game time.
        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_REVIEW review in m_CasinoData.aSortReview)
        {
            CasinoBattleReviewObj obj = GData.dataLoadManager.LoadObject("CasinoBattleReviewObj", "ResGUI/CasinoWnd/", true).GetComponent<CasinoBattleReviewObj>();
            obj.gameObject.SetActive(true);
            obj.UpdateData(review, true);
            obj.transform.parent = m_ReviewGrid.transform;
            obj.transform.localPosition = Vector3.zero;
            // Pointing each row at this window's draggable panel lets a drag on a row scroll the
            // review list.
            obj.m_DragPanelContent.draggablePanel = m_ReviewDragPanel;
            obj.name = review.cGameTime.ToString();
            m_Reviews.Add(obj);
        }

        m_ReviewGrid.Reposition();
    }

    public void UpdateBetBtn()
    {
        // CasinoWnd must exist and have a selected stage. When that stage's schedule is CLOSE,
        // both the bet button and the bet status are hidden.
        if (GeneralWnd<CasinoWnd>.m_Self.m_CasinoDatas[GeneralWnd<CasinoWnd>.m_Self.m_nSelectStage].getStatus(GeneralWnd<CasinoWnd>.m_Self.m_CasinoDatas[GeneralWnd<CasinoWnd>.m_Self.m_nSelectStage].cStatus) == TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_SCHEDULE_DATA.Status.CLOSE)
        {
            m_BetTargetBtn.SetActive(false);
            m_BetTargetStatus.SetActive(false);
            return;
        }
        else
        {
            // A nonzero lBetid means the player has already bet on this stage. If it matches this
            // entrant's lAid, the bet amount and status are shown; if not, both are hidden. A zero
            // id shows the bet button.
            if (GeneralWnd<CasinoWnd>.m_Self != null && GeneralWnd<CasinoWnd>.m_Self.m_GamblerDatas[GeneralWnd<CasinoWnd>.m_Self.m_nSelectStage].lBetid != 0)
            {
                if (GeneralWnd<CasinoWnd>.m_Self.m_GamblerDatas[GeneralWnd<CasinoWnd>.m_Self.m_nSelectStage].lBetid == m_CasinoData.lAid)
                {
                    m_BetPrice.text = GeneralWnd<CasinoWnd>.m_Self.m_GamblerDatas[GeneralWnd<CasinoWnd>.m_Self.m_nSelectStage].nBetPrice.ToString();
                    m_BetTargetBtn.SetActive(false);
                    m_BetTargetStatus.SetActive(true);
                }
                else
                {
                    m_BetTargetBtn.SetActive(false);
                    m_BetTargetStatus.SetActive(false);
                }
            }
            else
            {
                m_BetTargetBtn.SetActive(true);
                m_BetTargetStatus.SetActive(false);
            }
        }
    }

    private void SetHeroIcon(object obj)
    {
        _HEROGROUPDATA_ datas = obj as _HEROGROUPDATA_;
        if (datas != null)
        {
            // Reassigning the current coordinates leaves the portrait where it is.
            m_BetHeroPic.transform.localPosition = new Vector3(m_BetHeroPic.transform.localPosition.x, m_BetHeroPic.transform.localPosition.y, m_BetHeroPic.transform.localPosition.z);
        }
    }

    public void BetTarget(GameObject obj)
    {
        // Creates the bet window, hands it this entrant's data, places it in front of the review
        // window under CasinoWnd and registers its back-key pair.
        GeneralWnd<BetTargetWnd>.Create("BetTargetWnd", "ResGUI/CasinoWnd/");
        GeneralWnd<BetTargetWnd>.m_Self.gameObject.SetActive(true);
        GeneralWnd<BetTargetWnd>.m_Self.SetData(m_CasinoData);
        GeneralWnd<BetTargetWnd>.m_Self.transform.parent = GeneralWnd<CasinoWnd>.m_Self.transform;
        GeneralWnd<BetTargetWnd>.m_Self.transform.localPosition = new Vector3(0.0f, 0.0f, -170f);
        
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_BET_TARGET, BackKeys.BackBtnType.CASINO_BET_NUM);
    }

}
