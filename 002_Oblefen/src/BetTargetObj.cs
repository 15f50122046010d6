/*
 * A list entry for one casino bet candidate. UpdateData stores the DB_CASINO_DATA record and fills
 * the entry with a portrait, the name, team power, total bets placed and a best-record label. It
 * then calls UpdateBetState, which reads the CasinoWnd singleton's gambler data for the selected
 * stage to decide whether the bet button or the placed-bet status is visible. The bet button opens
 * BetTargetWnd with this record, and the detail button shows the target's four-hero party. Both
 * click handlers read aTargetData, so UpdateData must have run before either button is pressed.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Battle;

public class BetTargetObj : MonoBehaviour
{
    public UIDragPanelContents m_DragPanelContent;
    public GameObject m_BetTargetBtn;
    public GameObject m_TargetDetailBtn;
    public GameObject m_BetTargetStatus;
    public UISprite m_BetTargetPic;
    public UILabel m_BetTargetName;
    public UILabel m_BetTargetPower;
    public UILabel m_BetTargetBestBattle;
    public UILabel m_BetTotalPrice;
    public UILabel m_BetPrice;

    /// <summary>
    /// Record for this entry. UpdateData sets it, and BetTarget, OpenDetail and UpdateBetState all
    /// read it.
    /// </summary>
    public DB_CASINO_DATA aTargetData;

    void Start()
    {
        // Handlers are added with += in Start, which runs once per component, so each click fires
        // its handler once.
        UIEventListener.Get(m_BetTargetBtn).onClick += BetTarget;
        UIEventListener.Get(m_TargetDetailBtn).onClick += OpenDetail;
    }

    public void UpdateData(DB_CASINO_DATA data)
    {
        aTargetData = data;

        // The main hero's static data supplies the character id used for the portrait and the
        // uPicid that keys the group data.
        _HERODATA_ herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(aTargetData.uMainHeroID);
        _HEROGROUPDATA_ heroGroupdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(herodata.uPicid);
        string NameSD = GData.PlayerParams.GetCharaSDPicID(herodata.id) + "w-00";
        string PathSD = GData.PlayerParams.GetCharaPath(herodata.id);
        // The group data is passed to the loader, and the loader hands it back to SetHeroIcon when
        // the image is set.
        m_BetTargetPic.LoadAndSetIconExbyCharaSDPic(NameSD, PathSD, new WWWResLoader.LoadResBack(SetHeroIcon), heroGroupdata, false, true);

        m_BetTargetName.text = aTargetData.sNameString;
        m_BetTargetPower.text = _STRINGDATA_.GetString(10341) + aTargetData.nTeamPower.ToString();
        m_BetTotalPrice.text = aTargetData.nTotalBetPrice.ToString();

        string BestBattle = string.Empty;
        // A zero flag selects the 10372 text. Otherwise the bits are tested in the order TOP,
        // FINALS, 4, 8, and the first set bit wins, so a flag with both FINALS and 4 set shows the
        // FINALS text. If no bit matches and the value is not below BEST_RECORD_8, the label is
        // set to an empty string.
        if (data.cBestBattleFlag == 0)
            BestBattle = _STRINGDATA_.GetString(10372);
        else if ((data.cBestBattleFlag & (byte)ResultBestBattle.BEST_RECORD_TOP) != 0)
            BestBattle = _STRINGDATA_.GetString(10377);
        else if ((data.cBestBattleFlag & (byte)ResultBestBattle.BEST_RECORD_FINALS) != 0)
            BestBattle = _STRINGDATA_.GetString(10376);
        else if ((data.cBestBattleFlag & (byte)ResultBestBattle.BEST_RECORD_4) != 0)
            BestBattle = _STRINGDATA_.GetString(10375);
        else if ((data.cBestBattleFlag & (byte)ResultBestBattle.BEST_RECORD_8) != 0)
            BestBattle = _STRINGDATA_.GetString(10374);
        else if (data.cBestBattleFlag < (byte)ResultBestBattle.BEST_RECORD_8)
            BestBattle = _STRINGDATA_.GetString(10373);

        m_BetTargetBestBattle.text = BestBattle;

        UpdateBetState();
    }

    public void UpdateBetState()
    {
        // There are three states. With no CasinoWnd or no bet in the selected stage (lBetid 0),
        // the bet button shows. With a bet on this entry, its amount and status show. With a bet
        // on another entry, both are hidden, which allows one bet per stage.
        if (GeneralWnd<CasinoWnd>.m_Self != null && GeneralWnd<CasinoWnd>.m_Self.m_GamblerDatas[GeneralWnd<CasinoWnd>.m_Self.m_nSelectStage].lBetid != 0)
        {
            if(GeneralWnd<CasinoWnd>.m_Self.m_GamblerDatas[GeneralWnd<CasinoWnd>.m_Self.m_nSelectStage].lBetid == aTargetData.lAid)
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

    void SetHeroIcon(object obj)
    {
        _HEROGROUPDATA_ data;
        if ((data = obj as _HEROGROUPDATA_) != null)
        {
            m_BetTargetPic.transform.localPosition = new Vector3(m_BetTargetPic.transform.localPosition.x, m_BetTargetPic.transform.localPosition.y,
                m_BetTargetPic.transform.localPosition.z);
        }
    }

    public void BetTarget(GameObject obj)
    {
        // The window is created, activated and filled, then parented under CasinoWnd at z -70 so
        // that it draws in front.
        BetTargetWnd.Create("BetTargetWnd", "ResGUI/CasinoWnd/", false);
        BetTargetWnd.m_Self.gameObject.SetActive(true);
        BetTargetWnd.m_Self.SetData(aTargetData);
        BetTargetWnd.m_Self.transform.parent = CasinoWnd.m_Self.transform;

        BetTargetWnd.m_Self.transform.localPosition = new Vector3(0, 0, -70);
        // Registers the bet windows with MainScreen's back-key handler, which
        // BetTargetWnd.CloseWnd later triggers through PlayBack.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_BET_TARGET, BackKeys.BackBtnType.CASINO_BET_NUM);

    }

    public void OpenDetail(GameObject obj)
    {
        // The party array has a fixed slot order of UF, UB, DF, DB, shown by AlertPartyWnd in
        // BET_TARGET mode.
        DB_HERO_DATA[] party = new DB_HERO_DATA[4];
        party[0] = aTargetData.cHeroData_UF;
        party[1] = aTargetData.cHeroData_UB;
        party[2] = aTargetData.cHeroData_DF;
        party[3] = aTargetData.cHeroData_DB;
        AlertPartyWnd.Create(MainScreen.self.transform, new Vector3(0.0f, 0.0f, -500.0f), party, AlertPartyWnd.EDIT_PARTY_TYPE.BET_TARGET);
    }
}
