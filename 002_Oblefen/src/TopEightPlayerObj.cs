/*
 * Shows one top-eight casino entrant's SD hero portrait and opens that entrant's review window on
 * click. UpdateData stores the entry and starts the icon load. OpenPlayerDetail records the entry
 * in player params, creates the review window under CasinoWnd, hides the competition area and
 * registers the back-key pair. CasinoWnd must already exist.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN;

public class TopEightPlayerObj : MonoBehaviour
{
    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_DATA m_CasionData;
    public UISprite m_HeroPic;
    public GameObject m_TargetDetailBtn;


    void Start()
    {
        UIEventListener.Get(m_TargetDetailBtn).onClick += OpenPlayerDetail;
    }

    public void UpdateData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_DATA data)
    {
        m_CasionData = data;

        _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData(m_CasionData.uMainHeroID);
        // The main hero id must resolve, because hero is used without a check.
        _HEROGROUPDATA_ herogroupdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(hero.uPicid);
        string iconname = GData.PlayerParams.GetCharaSDPicID(hero.id) + "w-00";
        string iconpath = GData.PlayerParams.GetCharaPath(hero.id);
        // SetHeroIcon receives herogroupdata once the icon load finishes.
        m_HeroPic.LoadAndSetIconExbyCharaSDPic(iconname, iconpath, SetHeroIcon, herogroupdata);
    }

    private void SetHeroIcon(object obj)
    {
        _HEROGROUPDATA_ datas = obj as _HEROGROUPDATA_;
        if (datas != null)
        {
            // Reassigning the current coordinates leaves the portrait where it is.
            m_HeroPic.transform.localPosition = new Vector3(m_HeroPic.transform.localPosition.x, m_HeroPic.transform.localPosition.y, m_HeroPic.transform.localPosition.z);
        }
    }

    public void OpenPlayerDetail(GameObject obj)
    {
        GData.PlayerParams.m_ClickCasinoBackup = m_CasionData;
        // Create makes m_Self available, and the lines below configure that instance before
        // placing it under CasinoWnd.
        GeneralWnd<TopEightReviewWnd>.Create("TopEightReviewWnd", "ResGUI/CasinoWnd/");
        GeneralWnd<TopEightReviewWnd>.m_Self.gameObject.SetActive(true);
        GeneralWnd<TopEightReviewWnd>.m_Self.SetData(m_CasionData);
        GeneralWnd<TopEightReviewWnd>.m_Self.transform.parent = GeneralWnd<CasinoWnd>.m_Self.transform;
        GeneralWnd<TopEightReviewWnd>.m_Self.transform.localPosition = new Vector3(0.0f, 0.0f, -70f);

        GeneralWnd<CasinoWnd>.m_Self.m_CompetitionEventArea.SetActive(false);
        
        // Registers the review window with the back-key handler, paired with the bet-amount type.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_TOPEIGHTREVIEW, BackKeys.BackBtnType.CASINO_BET_NUM);
    }

}
