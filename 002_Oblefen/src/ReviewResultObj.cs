/*
 * Shows a clickable hero portrait for one casino battle review and replays that battle when it is
 * clicked. SetData stores the entry and the review, then shows the main hero's ball icon. ClickObj
 * parses the review's serialized battle, builds hero data for both sides along with their tech
 * bonuses and seven buff lists, and passes everything to the casino battle window.
 */
using TELRELIN;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Battle;
using UnityEngine;
using TELRELIN.GameData;

public class ReviewResultObj : MonoBehaviour
{
    public UISprite m_Pic;
    public GameObject m_PicObj;
    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_DATA m_CasinoData;
    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_REVIEW m_ReviewData;

    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_DATA data, TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_REVIEW review)
    {
        m_CasinoData = data;
        m_ReviewData = review;
        // The handler is added with +=, so each SetData call on the same object adds another
        // registration.
        UIEventListener.Get(m_PicObj).onClick += ClickObj;

        _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData(m_CasinoData.uMainHeroID);
	    // The hero group lookup runs only when the hero exists, and the icon is set only when both
	    // lookups succeed.
	    _HEROGROUPDATA_ herogroupdata = hero != null ? _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(hero.uPicid) : null;
	    if(hero != null && herogroupdata != null)
	    {
		    string pic = GData.PlayerParams.GetGroupCharaPic(hero.id, false);
		    m_Pic.LoadAndSetIconExbyMercBall(pic, herogroupdata.pBallPath);
            m_PicObj.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
	    }
    }

    void ClickObj(GameObject obj)
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.CASINO_CREATE_BATTLE pBattle = new TELRELIN.Network.Protocols.GameClient.GameServer.CASINO_CREATE_BATTLE();
        // Parse fills the battle setup from the review's stored battle record.
        pBattle.Parse(m_ReviewData.pBattle);

        List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData> player_heroes = new List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData>();
        List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData> computer_heroes = new List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData>();

        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA hero in pBattle.cPlayerHeros)
        {
            // The hero's position in the source array becomes its slot index in the team.
            int index = Array.IndexOf(pBattle.cPlayerHeros, hero);
            // The player side gets team index false and the defender side true. Each side's tech
            // bonus comes from its own tech id list.
            var h = new CHero(hero, _WORKSHOPDATA_.GetTechBonus(pBattle.uPlayerTechDataIDs), index, BattleCalc.TeamIndex(false));
            player_heroes.Add(h.GetCHeroData);
        }

        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA hero in pBattle.cDefenderHeros)
        {
            int index = Array.IndexOf(pBattle.cDefenderHeros, hero);
            var h = new CHero(hero, _WORKSHOPDATA_.GetTechBonus(pBattle.uDefenderTechDataIDs), index, BattleCalc.TeamIndex(true));
            computer_heroes.Add(h.GetCHeroData);
        }

        // Keys 0 to 6 hold the R, G, B, China, India, Japan and other buff lists in that order.
        Dictionary<byte, List<uint>> BuffData = new Dictionary<byte, List<uint>>();
        BuffData.Add(0, pBattle.dRBuff.ToList());
        BuffData.Add(1, pBattle.dGBuff.ToList());
        BuffData.Add(2, pBattle.dBBuff.ToList());
        BuffData.Add(3, pBattle.dChinaBuff.ToList());
        BuffData.Add(4, pBattle.dIndiaBuff.ToList());
        BuffData.Add(5, pBattle.dJapanBuff.ToList());
        BuffData.Add(6, pBattle.dOtherBuff.ToList());

        // Only a cResult of 1 counts as a win; every other value is passed as a loss.
        bool isWin = m_ReviewData.cResult == 1 ? true : false;
        MainScreen.self.BeforeOpenCasinoBattleWnd((player_heroes.ToArray()), (computer_heroes.ToArray()), pBattle.uPlayerTechDataIDs, pBattle.uDefenderTechDataIDs, pBattle.nSeed, isWin, BuffData,m_ReviewData.sANameString,m_ReviewData.sDNameString);
    }
}
