/*
 * A list row for one casino match record. UpdateData takes a DB_CASINO_REVIEW and picks portrait
 * suffixes and widget visibility from the match result. It then loads the attacker and defender
 * portraits, sets their names, and builds a title from the game-time bits and the round.
 * OpenReview parses the stored battle data into CASINO_CREATE_BATTLE and builds hero data for both
 * sides with their tech bonuses and team indices. It groups seven buff lists by byte key and
 * passes all of this, with the seed and the outcome, to MainScreen.BeforeOpenCasinoBattleWnd. The
 * review button is active only for CampA or CampB results, and OpenReview reads the name labels,
 * so UpdateData must run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System.Linq;
using TELRELIN.Battle;

public class CasinoBattleReviewObj : MonoBehaviour
{
    public UIDragPanelContents m_DragPanelContent;
    public GameObject m_OpenReviewBtn;
    public GameObject m_WinFlag;
    public GameObject m_Battling;
    public UISprite m_AttackPic;
    public UISprite m_DefencePic;
    public UILabel m_ReviewTitle;
    public UILabel m_AttackName;
    public UILabel m_DefenceName;

    /// <summary>
    /// Review record shown by this row, set in UpdateData and parsed again on each OpenReview.
    /// </summary>
    public DB_CASINO_REVIEW aTargetData;

    void Start()
    {
        UIEventListener.Get(m_OpenReviewBtn).onClick += OpenReview;
    }

    public void OpenReview(GameObject obj)
    {
        CASINO_CREATE_BATTLE hivData = new CASINO_CREATE_BATTLE();
        // pBattle holds the serialized battle setup, and Parse fills the hero arrays, tech ids,
        // buff lists and seed used below.
        hivData.Parse(aTargetData.pBattle);
        List<CHeroData> DatainBattleHeroes = new List<CHeroData>();
        List<CHeroData> DatafeBattleHeroes = new List<CHeroData>();
        foreach (var herodata in hivData.cPlayerHeros)
        {
            // Array.IndexOf returns the first position holding this entry, and that position is
            // passed to CHero as the slot index.
            int i = Array.IndexOf(hivData.cPlayerHeros, herodata);
            // Player heroes use the player's tech ids and TeamIndex(false). The defender loop uses
            // the defender's tech ids and TeamIndex(true).
            CHero chero = new CHero(herodata, _WORKSHOPDATA_.GetTechBonus(hivData.uPlayerTechDataIDs), i, BattleCalc.TeamIndex(false));
            DatainBattleHeroes.Add(chero.GetCHeroData);
        }
        foreach (var herodata in hivData.cDefenderHeros)
        {
            int i = Array.IndexOf(hivData.cDefenderHeros, herodata);
            CHero chero = new CHero(herodata, _WORKSHOPDATA_.GetTechBonus(hivData.uDefenderTechDataIDs), i, BattleCalc.TeamIndex(true));
            DatafeBattleHeroes.Add(chero.GetCHeroData);
        }

        // The buff lists go under fixed keys: 0 R, 1 G, 2 B, 3 China, 4 India, 5 Japan, 6 Other.
        Dictionary<byte, List<uint>> NationEventList = new Dictionary<byte, List<uint>>();
        NationEventList.Add(0, hivData.dRBuff.ToList());
        NationEventList.Add(1, hivData.dGBuff.ToList());
        NationEventList.Add(2, hivData.dBBuff.ToList());
        NationEventList.Add(3, hivData.dChinaBuff.ToList());
        NationEventList.Add(4, hivData.dIndiaBuff.ToList());
        NationEventList.Add(5, hivData.dJapanBuff.ToList());
        NationEventList.Add(6, hivData.dOtherBuff.ToList());

        // The match counts as won only for a CampA result, so any other value passes false.
        bool isWin = aTargetData.cResult == (byte)BattleCalc.Victory.CampA ? true : false;
        MainScreen.self.BeforeOpenCasinoBattleWnd(DatainBattleHeroes.ToArray(), DatafeBattleHeroes.ToArray(), hivData.uPlayerTechDataIDs, hivData.uDefenderTechDataIDs, hivData.nSeed, isWin, NationEventList, m_AttackName.text, m_DefenceName.text);
    }

    public void UpdateData(DB_CASINO_REVIEW data, bool isTopEight = false)
    {
        aTargetData = data;

        _HERODATA_ attackerherodata = _GAMEDATA_<uint, _HERODATA_>.GetData(aTargetData.uAMainHeroID);
        _HEROGROUPDATA_ heroGroupdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(attackerherodata.uPicid);
        _HERODATA_ defenderherodata = _GAMEDATA_<uint, _HERODATA_>.GetData(aTargetData.uDMainHeroID);
        _HEROGROUPDATA_ heroGroupdata1 = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(defenderherodata.uPicid);

        string AttackerNameSD = string.Empty;
        string DefenderNameSD = string.Empty;
        // A None result means the match is still running: both portraits use the a-03 suffix, the
        // in-progress marker shows, and the review button hides. CampA and CampB swap the c-00 and
        // h-00 suffixes between the sides and move the win flag to x 90 or -90. For any other
        // value, both suffixes stay empty and the widgets keep their previous visibility.
        switch (aTargetData.cResult)
        {
            case (byte)BattleCalc.Victory.None:
                AttackerNameSD = "a-03";
                DefenderNameSD = "a-03";
                m_OpenReviewBtn.SetActive(false);
                m_WinFlag.SetActive(false);
                m_Battling.SetActive(true);
                break;
            case (byte)BattleCalc.Victory.CampA:
                AttackerNameSD = "c-00";
                DefenderNameSD = "h-00";
                m_OpenReviewBtn.SetActive(true);
                m_WinFlag.SetActive(true);
                m_Battling.SetActive(false);
                m_WinFlag.transform.localPosition = new Vector3(90f, m_WinFlag.transform.localPosition.y, m_WinFlag.transform.localPosition.z);
                break;
            case (byte)BattleCalc.Victory.CampB:
                AttackerNameSD = "h-00";
                DefenderNameSD = "c-00";
                m_OpenReviewBtn.SetActive(true);
                m_WinFlag.SetActive(true);
                m_Battling.SetActive(false);
                m_WinFlag.transform.localPosition = new Vector3(-90f, m_WinFlag.transform.localPosition.y, m_WinFlag.transform.localPosition.z);
                break;
            default:
                break;
        }


        // Each portrait name is the hero's SD picture id plus the suffix chosen above, and each
        // side has its own load callback.
        string NameSD = GData.PlayerParams.GetCharaSDPicID(attackerherodata.id) + AttackerNameSD;
        string PathSD = GData.PlayerParams.GetCharaPath(attackerherodata.id);
        m_AttackPic.LoadAndSetIconExbyCharaSDPic(NameSD, PathSD, new WWWResLoader.LoadResBack(SetHeroIconA), heroGroupdata, false, true);

        string NameSD1 = GData.PlayerParams.GetCharaSDPicID(defenderherodata.id) + DefenderNameSD;
        string PathSD1 = GData.PlayerParams.GetCharaPath(defenderherodata.id);
        m_DefencePic.LoadAndSetIconExbyCharaSDPic(NameSD1, PathSD1, new WWWResLoader.LoadResBack(SetHeroIconD), heroGroupdata1, false, true);

        m_AttackName.text = aTargetData.sANameString;
        m_DefenceName.text = aTargetData.sDNameString;

        // In the regular layout, the stage bits are tested in the order FINALE, SEMI_FINALE,
        // BATTLE_16, TOP_8, 32, and the first set bit names the stage. String 10366 then formats
        // that name with a 1-based round, so cGameRound 0 shows as 1. If no bit matches, the stage
        // name is empty.
        if (!isTopEight)
        {
            string ReviewTitle = string.Empty;
            if ((data.cGameTime & (byte)CasinoTime.CASINO_TIME_FINALE) != 0)
                ReviewTitle = _STRINGDATA_.GetString(10371);
            else if ((data.cGameTime & (byte)CasinoTime.CASINO_TIME_SEMI_FINALE) != 0)
                ReviewTitle = _STRINGDATA_.GetString(10370);
            else if ((data.cGameTime & (byte)CasinoTime.CASINO_TIME_BATTLE_16) != 0)
                ReviewTitle = _STRINGDATA_.GetString(10369);
            else if ((data.cGameTime & (byte)CasinoTime.CASINO_TIME_TOP_8) != 0)
                ReviewTitle = _STRINGDATA_.GetString(10368);
            else if ((data.cGameTime & (byte)CasinoTime.CASINO_TIME_32) != 0)
                ReviewTitle = _STRINGDATA_.GetString(10367);

            m_ReviewTitle.text = string.Format(_STRINGDATA_.GetString(10366), ReviewTitle, (data.cGameRound + 1));
        }
        else
        {
            // In the top-eight layout, the title comes straight from the TOP_8, SEMIFINAL_16 or
            // FINAL_4 bit, with no round number. If none of these bits is set, the label keeps its
            // previous text.
            if ((data.cGameTime & (byte)CasinoTime.CASINO_TIME_TOP_8) != 0)
                m_ReviewTitle.text = _STRINGDATA_.GetString(10367);
            else if ((data.cGameTime & (byte)CasinoTime.CASINO_TIME_SEMIFINAL_16) != 0)
                m_ReviewTitle.text = _STRINGDATA_.GetString(10394);
            else if ((data.cGameTime & (byte)CasinoTime.CASINO_TIME_FINAL_4) != 0)
                m_ReviewTitle.text = _STRINGDATA_.GetString(10393);
        }
    }

    /// <summary>
    /// Load callback for the attacker portrait. It acts only when the object passed back is the
    /// group data.
    /// </summary>
    void SetHeroIconA(object obj)
    {
        _HEROGROUPDATA_ data;
        if ((data = obj as _HEROGROUPDATA_) != null)
        {
            m_AttackPic.transform.localPosition = new Vector3(m_AttackPic.transform.localPosition.x, m_AttackPic.transform.localPosition.y,
                m_AttackPic.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Load callback for the defender portrait. It acts only when the object passed back is the
    /// group data.
    /// </summary>
    void SetHeroIconD(object obj)
    {
        _HEROGROUPDATA_ data;
        if ((data = obj as _HEROGROUPDATA_) != null)
        {
            m_DefencePic.transform.localPosition = new Vector3(m_DefencePic.transform.localPosition.x, m_DefencePic.transform.localPosition.y,
                m_DefencePic.transform.localPosition.z);
        }
    }
}
