using UnityEngine;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Battle;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// The parts of BattleWnd that the other files call and that none of them holds: the setup every
/// opener runs first, the normal-map and casino openers with their preload, the PvP start after
/// its preload, the battle music, and the end of a battle (report window, closing, boss check).
/// </summary>
public partial class BattleWnd : MonoBehaviour
{
    /// <summary>
    /// Builds the window once and starts a fresh battle calculation; the stage type and the PvP
    /// flags the opener set stay as they are.
    /// </summary>
    public void AllBattleInit()
    {
        Init();
        if (m_BattleAction != null)
        {
            Clear();
        }
        m_BattleAction = new BattleAction(this);
        m_BattleReportWnd = null;
        bStarted = false;
    }

    // 开启普通关卡战斗
    public void OpenBattle(CHeroData[] RightHeros, uint uMapID, float fDropRateBonus, uint[] uTechDataIDs, byte[] bGetWaveDataItems, int nSeed)
    {
        m_StageType = STAGETYPE.NORMAL_STAGE;
        AllBattleInit();

        byte cRightTeam = BattleCalc.TeamIndex(false);
        List<CHero> limitHeros = new List<CHero>();
        foreach (CHeroData hero in RightHeros)
        {
            if (hero != null)
            {
                limitHeros.Add(new CHero(hero, cRightTeam));
            }
        }
        PreLoadRes(uMapID, limitHeros.ToArray(), fDropRateBonus, uTechDataIDs, bGetWaveDataItems, nSeed);
    }

    /// <summary>
    /// Loads the pictures, faces and voices of the player's heroes and of each wave's main hero
    /// of the map, then starts the battle: guild fights through OpenGuildBattleAfterPreLoad, the
    /// others through OpenBattleAfterPreLoad.
    /// </summary>
    public void PreLoadRes(uint uMapID, CHero[] cPlayerHeros, float fDropRateBonus, uint[] uTechDataIDs, byte[] bGetWaveDataItems, int nSeed)
    {
        List<uint> ResList = new List<uint>();
        foreach (CHero hero in cPlayerHeros)
        {
            if (hero.XmlData != null && !ResList.Contains(hero.XmlData.uPicid))
                ResList.Add(hero.XmlData.uPicid);
        }
        List<_WAVEDATA_> aDatas = _GAMEDATA_<uint, _WAVEDATA_>.RangeData(uMapID * 100, (uMapID + 1) * 100);
        if (aDatas != null)
        {
            foreach (_WAVEDATA_ aData in aDatas)
            {
                _HERODATA_ tHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(aData.uMainHero1);
                if (tHeroData != null && !ResList.Contains(tHeroData.uPicid))
                    ResList.Add(tHeroData.uPicid);
            }
        }
        List<WWWResLoader.WWWRes> loadList = HeroResList(ResList);

        if (m_StageType == STAGETYPE.GUILD_MISSION_STAGE)
        {
            LoadGuildBattlePic loadRes = new LoadGuildBattlePic();
            loadRes.uMapID = uMapID;
            loadRes.fItemDropBonusRate = fDropRateBonus;
            loadRes.nSeed = nSeed;
            loadRes.cPlayerHeros = cPlayerHeros;
            loadRes.bGetWaveDataItems = bGetWaveDataItems;
            GData.wwwResLoader.LoadRes(loadList.ToArray(), false, OpenGuildBattleAfterPreLoad, loadRes);
        }
        else
        {
            LoadBattlePic loadRes = new LoadBattlePic();
            loadRes.uMapID = uMapID;
            loadRes.fItemDropBonusRate = fDropRateBonus;
            loadRes.uTechDataIDs = uTechDataIDs;
            loadRes.nSeed = nSeed;
            loadRes.RightHeros = cPlayerHeros;
            loadRes.bGetWaveDataItems = bGetWaveDataItems;
            GData.wwwResLoader.LoadRes(loadList.ToArray(), false, OpenBattleAfterPreLoad, loadRes);
        }
    }

    // The picture, face and voice of each picture id, each loaded under its own path.
    private static List<WWWResLoader.WWWRes> HeroResList(List<uint> ResList)
    {
        List<WWWResLoader.WWWRes> loadList = new List<WWWResLoader.WWWRes>();
        foreach (uint picid in ResList)
        {
            string path0 = "ResDATA/MERC/" + picid + "/pic";
            string path1 = "ResDATA/MERC/" + picid + "/face";
            string path2 = "ResDATA/VOICE/" + picid + "/";
            loadList.Add(new WWWResLoader.WWWRes(path0, path0));
            loadList.Add(new WWWResLoader.WWWRes(path1, path1));
            loadList.Add(new WWWResLoader.WWWRes(path2, path2));
        }
        return loadList;
    }

    public void OpenBattleAfterPreLoad(System.Object obj)
    {
        LoadBattlePic loadres = obj as LoadBattlePic;
        if (loadres != null)
        {
            if (m_BattleAction.StartNewMapBattle(loadres.nSeed, loadres.uMapID, loadres.RightHeros,
                GData.PlayerParams.GetTechAdd((byte)_WORKSHOPDATA_.Type.MAIN_STORY_BATTLE_DROP_ITEM_PROB_UP, loadres.uTechDataIDs),
                loadres.bGetWaveDataItems, loadres.fItemDropBonusRate))
            {
                PlayNormalGM(loadres.uMapID);
                AfterBattleStart();
            }
            else
            {
                CloseBattle(true, false, false);
            }
        }
    }

    public void OpenPvPBattleAfterPreLoad(System.Object obj)
    {
        LoadPvPBattlePic loadres = obj as LoadPvPBattlePic;
        if (loadres != null)
        {
            if (m_BattleAction.StartNewPvPBattle(loadres.nSeed, loadres.cPlayerHeros, loadres.cDefenderHeros, loadres.dPvPEventBuff) == 0)
            {
                BattleNextWave();
                PlayNormalGM(200113);
                AfterBattleStart();
            }
            else
            {
                CloseBattle(true, false, false);
            }
        }
    }

    // 开启赌场战斗
    public void OpenCasinoBattle(CHeroData[] cPlayerHeros,
                                 CHeroData[] cDefenderHeros,
                                 uint[] uPlayerTechDataIDs,
                                 uint[] uDefenderTechDataIDs,
                                 int nSeed,
                                 bool bWinOrLose,
                                 Dictionary<byte, List<uint>> dPvPEventBuff,
                                 string pAtkName,
                                 string pDefName)
    {
        m_WinOrLose = bWinOrLose;
        m_Review = false;
        m_StageType = STAGETYPE.CASINO_STAGE;
        AllBattleInit();

        byte cRightTeam = BattleCalc.TeamIndex(false);
        byte cLeftTeam = BattleCalc.TeamIndex(true);
        List<CHero> limitHeros = new List<CHero>();
        foreach (CHeroData hero in cPlayerHeros)
        {
            if (hero != null)
                limitHeros.Add(new CHero(hero, cRightTeam));
        }
        foreach (CHeroData hero in cDefenderHeros)
        {
            if (hero != null)
                limitHeros.Add(new CHero(hero, cLeftTeam));
        }

        List<uint> ResList = new List<uint>();
        foreach (CHero hero in limitHeros)
        {
            if (hero.XmlData != null && !ResList.Contains(hero.XmlData.uPicid))
                ResList.Add(hero.XmlData.uPicid);
        }
        List<WWWResLoader.WWWRes> loadList = HeroResList(ResList);
        LoadCasinoBattlePic loadRes = new LoadCasinoBattlePic();
        loadRes.cPlayerHeros = limitHeros.FindAll(r => r.m_cTeam == cRightTeam).ToArray();
        loadRes.cDefenderHeros = limitHeros.FindAll(r => r.m_cTeam == cLeftTeam).ToArray();
        loadRes.nSeed = nSeed;
        loadRes.dPvPEventBuff = dPvPEventBuff;
        loadRes.pAtkName = pAtkName;
        loadRes.pDefName = pDefName;
        GData.wwwResLoader.LoadRes(loadList.ToArray(), false, OpenCasinoBattleAfterPreLoad, loadRes);
    }

    public void OpenCasinoBattleAfterPreLoad(System.Object obj)
    {
        LoadCasinoBattlePic loadres = obj as LoadCasinoBattlePic;
        if (loadres != null)
        {
            if (m_BattleAction.StartNewCasinoBattle(loadres.nSeed, loadres.cPlayerHeros, loadres.cDefenderHeros, loadres.dPvPEventBuff) == 0)
            {
                BattleNextWave();
                PlayNormalGM(200113);
                AfterBattleStart();
            }
            else
            {
                CloseBattle(true, false, false);
            }
        }
    }

    /// <summary>
    /// What every opener does once its battle has started: close the preload window, restore the
    /// saved speed (2 or more only above VIP 3) and the job and buff icon switches.
    /// </summary>
    private void AfterBattleStart()
    {
        if (MainScreen.self.m_BattlePreLoadWnd != null)
            MainScreen.self.m_BattlePreLoadWnd.PreLoadFinish();
        byte cSpeed = (byte)PlayerPrefs.GetInt("BattleSpeed", 0);
        SetSpeedUp((GData.PlayerParams.GetVIPLevel() <= 3 && cSpeed >= 2) ? (byte)0 : cSpeed);
        bool bShowJobIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1) > 0;
        bool bShowBuffIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0;
        foreach (GameObject icon in m_JobIconCollect)
        {
            if (icon != null) icon.SetActive(bShowJobIcon);
        }
        foreach (GameObject icon in m_BuffCollect)
        {
            if (icon != null) icon.SetActive(bShowBuffIcon);
        }
    }

    /// <summary>
    /// Battle music of a map (or the default battle track for an id that is no map).
    /// </summary>
    public void PlayNormalGM(uint uMapID)
    {
        GData.soundManager.PlayBgm(_MAPDATA_.GetBGMName(uMapID), "ResDATA/BGM");
    }

    public void PlayNormalBGMForChallenge(uint uMapID)
    {
        GData.soundManager.PlayBgm(_CHALLENGEMAPDATA_.GetBGMName(uMapID), "ResDATA/BGM");
    }

    public void PlayBossBGM()
    {
        GData.soundManager.PlayBgm("08_ch_bossbattle_take01", "ResDATA/BGM");
    }

    /// <summary>
    /// End of a battle that the server does not verify (PvP, casino, immediate): the report shows
    /// the result the server sent beforehand.
    /// </summary>
    public void BattleFinish(bool bIsPvE)
    {
        if (m_StageType == STAGETYPE.PVP_STAGE || m_StageType == STAGETYPE.CASINO_STAGE || m_StageType == STAGETYPE.IMMEDIATE_STAGE)
        {
            // The immediate battle's report names no rank: its points show in the window after it.
            m_BattleReportWnd = BattleReportWnd.Create(transform, new Vector3(0, 0, -200), m_WinOrLose, m_StageType == STAGETYPE.IMMEDIATE_STAGE ? 0 : m_Rank, bIsPvE, m_StageType == STAGETYPE.CASINO_STAGE);
        }
        else
        {
            CloseBattle(false, false, false);
        }
    }

    /// <summary>
    /// Goes on from the addendum boss offer without fighting it: the report resumes, or the battle
    /// closes when there is none.
    /// </summary>
    public void FinishBattle()
    {
        if (m_BattleReportWnd != null)
        {
            m_BattleReportWnd.ExecutePhase();
        }
        else
        {
            CloseBattle(true, m_FirstWin, false);
        }
    }

    /// <summary>
    /// Called by the report's last phase: closes the battle (bOpenMapWnd returns to the map of a
    /// normal stage) and removes the report.
    /// </summary>
    public void AfterBattleFinish(bool bOpenMapWnd)
    {
        // The report goes first: CloseBattle does nothing more while a report is open.
        if (m_BattleReportWnd != null)
        {
            Destroy(m_BattleReportWnd.gameObject);
            m_BattleReportWnd = null;
        }
        if (m_BattleAction != null)
        {
            CloseBattle(bOpenMapWnd, m_FirstWin, false);
        }
    }

    /// <summary>
    /// After a cleared map: when the battle opened the boss, the boss data is fetched again.
    /// </summary>
    public void CheckStatus(uint uMapID)
    {
        if (m_IsOpenBoss || m_ForCheckBossOpen)
        {
            m_IsOpenBoss = false;
            m_ForCheckBossOpen = false;
            NetworkTask.PostPacket(new C2M_GetBossFightData());
        }
    }
}
