/*
 * Starts battles of several stage types in two phases. First, an Open method records the stage
 * type and resets the window through AllBattleInit. It then tags each non-null hero with the
 * player or enemy team index, gathers the distinct hero picture IDs (plus each wave's main monster
 * for challenge and hit-wall maps), and queues three downloads per ID on GData.wwwResLoader. A
 * Load…Pic state object carries the heroes, seed and mode data to the matching AfterPreLoad
 * callback, which asks m_BattleAction to start the battle and force-closes the window if that
 * fails. On success the callbacks dismiss the preload window, restore the saved speed and icon
 * visibility settings, and set mode-specific HUD elements. The guild mode hands resource loading
 * to PreLoadRes, and the PvP mode builds fresh CHero objects from CHeroData instead of retagging
 * the caller's heroes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Battle;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public partial class BattleWnd : MonoBehaviour
{
    // 开启临时副本
    public void OpenImmediateBattle(CHero[]         cPlayerHeros,
                                    CHero[]         cEnemyHeros,
                                    uint            uMapID, 
                                    int             nSeed, 
                                    uint[]          uPlayerTechDataIDs,
                                    uint[]          uEnemyTechDataIDs,
                                    bool            bFirst,
                                    string          pEnemyName,
                                    byte            RoomType)
    {

        // The stage type is set before the download starts because OpenImmediateBattleAfterPreLoad
        // reads m_StageType again when the resources arrive, and only fills the 1/1 wave text and
        // shows the speed and menu buttons if it is still IMMEDIATE_STAGE.
        m_StageType = STAGETYPE.IMMEDIATE_STAGE;
        // 初始化
        AllBattleInit();

        // 分派敌我标记
        byte cRightTeam = BattleCalc.TeamIndex(false);                                  // 我方阵营标记
        // Player heroes get TeamIndex(false) and enemies TeamIndex(true); the same two values are
        // used further down to split the combined list back into sides.
        byte cLeftTeam  = BattleCalc.TeamIndex(true);                                   // 敌方阵营标记
        // Both sides go into one list so resource collection runs once; null slots are skipped, so
        // an input like [h1, null, h2] contributes two heroes.
        List<CHero> limitHeros      = new List<CHero>();
        foreach (CHero hero in cPlayerHeros)
        {
            if(hero != null)
            {
                // The team is written onto the caller's own CHero objects, so the arrays passed in
                // come back retagged.
                hero.m_cTeam = cRightTeam;
                limitHeros.Add(hero);
            }
        }

        foreach (CHero hero in cEnemyHeros)
        {
            if (hero != null)
            {
                hero.m_cTeam = cLeftTeam;
                limitHeros.Add(hero);
            }
        }

        // 加载所需资源
        List<uint> ResList = new List<uint>();
        // Heroes are reduced to distinct uPicid values; a hero without XmlData still fights but
        // adds nothing to load. Two heroes sharing picture 1001 plus one with 1002 give the list
        // [1001, 1002].
        foreach (CHero hero in limitHeros)
        {
            if (hero.XmlData != null && !ResList.Contains(hero.XmlData.uPicid))
                ResList.Add(hero.XmlData.uPicid);
        }
        List<WWWResLoader.WWWRes> loadList = new List<WWWResLoader.WWWRes>();
        // Each distinct picture ID queues three entries (its pic, its face and its voice folder),
        // each using the path as both key and location; the [1001, 1002] example yields six
        // entries.
        foreach (uint picid in ResList)
        {
            string path0 = "ResDATA/MERC/" + picid + "/pic";
            string path1 = "ResDATA/MERC/" + picid + "/face";
            string path2 = "ResDATA/VOICE/" + picid + "/";
            loadList.Add(new WWWResLoader.WWWRes(path0, path0));
            loadList.Add(new WWWResLoader.WWWRes(path1, path1));
            loadList.Add(new WWWResLoader.WWWRes(path2, path2));
        }
        // The state object is the only channel to the callback, so everything StartImmediateBattle
        // and the HUD need, including the room type byte and enemy name, must be copied into it
        // here.
        LoadImmediateBattlePic loadRes = new LoadImmediateBattlePic();
        // Filtering the merged list by team rebuilds each side without null slots, keeping the
        // original order.
        loadRes.cPlayerHeros   = limitHeros.FindAll(r => r.m_cTeam == cRightTeam).ToArray();
        loadRes.cEnemyHeros    = limitHeros.FindAll(r => r.m_cTeam == cLeftTeam).ToArray();
        loadRes.nSeed         = nSeed;
        loadRes.bFirst        = bFirst;
        loadRes.pEnemyName    = pEnemyName;
        loadRes.cRoomType     = RoomType;
        // OpenImmediateBattleAfterPreLoad is handed loadRes as its object argument when the loader
        // calls back.
        GData.wwwResLoader.LoadRes(loadList.ToArray(), false, OpenImmediateBattleAfterPreLoad, loadRes);

    }


    /// <summary>
    /// Runs when the immediate battle's resources are loaded. A null or wrongly typed state object
    /// makes it do nothing at all: the preload window stays open and the battle is neither started
    /// nor closed.
    /// </summary>
    public void OpenImmediateBattleAfterPreLoad(System.Object obj)
    {
        LoadImmediateBattlePic loadres = obj as LoadImmediateBattlePic;
        if (loadres != null)
        {
            // StartImmediateBattle reports success with 0; any other value counts as failure and
            // force-closes the battle in the else branch. The stored room type byte is cast back
            // to BattleCalc.ImmediateRoomType here.
            if (m_BattleAction.StartImmediateBattle(loadres.nSeed, loadres.cPlayerHeros, loadres.cEnemyHeros, loadres.bFirst, (BattleCalc.ImmediateRoomType)loadres.cRoomType) == 0)
            {
                // On success the battle advances into its first wave before the sound, speed and
                // HUD setup.
                BattleNextWave();
                PlayNormalGM(200113);                                             // GM音效
                m_StartBtnSP.gameObject.SetActive(false);
                // 关闭预加载
                if (MainScreen.self.m_BattlePreLoadWnd != null) 
                    MainScreen.self.m_BattlePreLoadWnd.PreLoadFinish();
                // 读取变速
                byte cSpeed = (byte)PlayerPrefs.GetInt("BattleSpeed", 0);
                // The saved speed defaults to 0. Players at VIP level 3 or below cannot keep speed
                // 2 or higher: VIP 2 with saved speed 2 starts at 0, VIP 2 with saved speed 1
                // keeps 1, and VIP 4 with saved speed 2 keeps 2.
                SetSpeedUp((GData.PlayerParams.GetVIPLevel() <= 3 && cSpeed >= 2) ? (byte)0 : cSpeed);  // 玩家参数初始化完毕后再设置
                // 读取开关状态
                bool bShowJobIcon  = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1) > 0;
                // Both toggles are stored as floats defaulting to 1, so a player who never changed
                // them sees job and buff icons; any stored value of 0 or below hides them.
                bool bShowBuffIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0;
                // Null entries in the icon collections are skipped rather than stopping the loop.
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_JobIconCollect)
                {
                    if (icon != null) icon.SetActive(bShowJobIcon);
                }
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_BuffCollect)
                {
                    if (icon != null) icon.SetActive(bShowBuffIcon);
                }

                // An immediate battle is treated as a single wave, so the counter is fixed at 1/1,
                // with string 181 as the prefix of the top label.
                if(m_StageType == STAGETYPE.IMMEDIATE_STAGE)
                {
                    m_WaveText.text = "1/1";
                    m_TopInfoWave.text = _STRINGDATA_.GetString(181) + "1/1";

                    m_SpeedUpBtn.SetActive(true);
                    m_MenuBtn.SetActive(true);
                }
                m_ImmediateNameObj.SetActive(true);
                m_ImmediatePromptObj.SetActive(true);
                // The opponent name is inserted into format string 10460; pEnemyName reaches here
                // unchanged from OpenImmediateBattle.
                m_ImmediateNameLeft.text  = string.Format(_STRINGDATA_.GetString(10460), loadres.pEnemyName);

                // m_loadFinish is set only on this success path; none of the other callbacks here
                // touch it.
                m_loadFinish = true;
            }
            else
            {
                // Every failure branch in this file closes the battle with these same three
                // arguments.
                CloseBattle(true, false, false);                                    // 强制关闭
            }
        }
    }

    // 开启挑战副本
    public void OpenChallengeBattle(CHero[] cPlayerHeros,
                                    int             nSeed,
                                    uint[]          uPlayerTechDataIDs,
                                    DB_CHALLENGEMAP_DATA aChallengeMap)
    {

        // Challenge battles get no enemy array; their enemies come from the challenge map's wave
        // table, so only the player side is tagged.
        m_StageType = STAGETYPE.CHALLENGE_STAGE;
        // 初始化
        AllBattleInit();

        m_RoundObj.SetActive(false);

        // The challenge map is kept on the window here as well as being passed to the callback
        // through loadRes.
        m_challengemap = aChallengeMap;

        // 分派敌我标记
        byte cRightTeam = BattleCalc.TeamIndex(false);                                  // 我方阵营标记
        List<CHero> limitHeros = new List<CHero>();
        foreach (CHero hero in cPlayerHeros)
        {
            if (hero != null)
            {
                hero.m_cTeam = cRightTeam;
                limitHeros.Add(hero);
            }
        }
        // 加载所需资源
        List<uint> ResList = new List<uint>();
        foreach (CHero hero in limitHeros.ToArray())
        {
            if (hero.XmlData != null && !ResList.Contains(hero.XmlData.uPicid))
                ResList.Add(hero.XmlData.uPicid);
        }
        // Wave rows are keyed by map ID times 100, so map 12 asks RangeData for the key range
        // bounded by 1200 and 1300. A null result just means no monster art is added.
        List<_CHALLENGEWAVEDATA_> data = _GAMEDATA_<UInt32, _CHALLENGEWAVEDATA_>.RangeData(aChallengeMap.uMapID * 100, (aChallengeMap.uMapID+1) * 100);
        if (data != null)
        {
            foreach (_CHALLENGEWAVEDATA_ wave in data)           // 把地图需要的怪物也加到预加载资源里面
            {
                // Only each wave's uMainHero1 is looked up. A wave whose hero has no _HERODATA_
                // entry is skipped, and picture IDs already collected from the player side are not
                // added twice.
                _HERODATA_ hd = _GAMEDATA_<uint, _HERODATA_>.GetData(wave.uMainHero1);
                if(hd != null)
                {
                    if (!ResList.Contains(hd.uPicid))
                        ResList.Add(hd.uPicid);
                }
            }
        }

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
        m_RoundObj.SetActive(false);

        // The damage counter is hidden for challenge battles; hit-wall battles show it instead.
        m_DemageObj.SetActive(false);

        // The challenge map reaches the callback through aChallengeMapData, and the tech IDs are
        // copied into the state object alongside it.
        LoadChallengeBattlePic loadRes = new LoadChallengeBattlePic();
        loadRes.cPlayerHeros       = limitHeros.ToArray();
        loadRes.nSeed              = nSeed;
        loadRes.uTechDataIDs       = uPlayerTechDataIDs;
        loadRes.aChallengeMapData = aChallengeMap;
        GData.wwwResLoader.LoadRes(loadList.ToArray(), false, OpenChallengeBattleAfterPreLoad, loadRes);
    }

    /// <summary>
    /// As with the immediate callback, a missing or wrongly typed state object does nothing.
    /// </summary>
    public void OpenChallengeBattleAfterPreLoad(System.Object obj)
    {
        LoadChallengeBattlePic loadres = obj as LoadChallengeBattlePic;
        if (loadres != null)
        {
            // StartChallengeBattle returns a bool rather than a code, so true means started; no
            // BattleNextWave call follows in this mode.
            if (m_BattleAction.StartChallengeBattle(loadres.nSeed, loadres.aChallengeMapData, loadres.cPlayerHeros))
            {
                // Music is chosen from the challenge map's ID instead of a fixed sound number.
                PlayNormalBGMForChallenge(loadres.aChallengeMapData.uMapID);

                // 关闭预加载
                if (MainScreen.self.m_BattlePreLoadWnd != null)
                    MainScreen.self.m_BattlePreLoadWnd.PreLoadFinish();
                // 读取变速
                byte cSpeed = (byte)PlayerPrefs.GetInt("BattleSpeed", 0);
                SetSpeedUp((GData.PlayerParams.GetVIPLevel() <= 3 && cSpeed >= 2) ? (byte)0 : cSpeed);  // 玩家参数初始化完毕后再设置
                // 读取开关状态
                bool bShowJobIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1) > 0;
                bool bShowBuffIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0;
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_JobIconCollect)
                {
                    if (icon != null) icon.SetActive(bShowJobIcon);
                }
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_BuffCollect)
                {
                    if (icon != null) icon.SetActive(bShowBuffIcon);
                }
            }
            else
            {
                CloseBattle(true, false, false);                                    // 强制关闭
            }
        }
    }


    // 开启碰壁战
    public void OpenHitWallBattle(CHero[]          cPlayerHeros,
                                    uint            uMapID,
                                    int             nSeed,
                                    uint[]          uPlayerTechDataIDs,
                                    DB_HITWALL_DATA HitWallData)
    {

        // Hit-wall battles take their monsters from the ordinary _WAVEDATA_ table for uMapID.
        m_StageType = STAGETYPE.HIT_WALL_STAGE;
        // 初始化
        AllBattleInit();

        m_RoundObj.SetActive(false);

        // 分派敌我标记
        byte cRightTeam = BattleCalc.TeamIndex(false);                                  // 我方阵营标记
        List<CHero> limitHeros = new List<CHero>();
        foreach (CHero hero in cPlayerHeros)
        {
            if (hero != null)
            {
                hero.m_cTeam = cRightTeam;
                limitHeros.Add(hero);
            }
        }
        // 加载所需资源
        List<uint> ResList = new List<uint>();
        foreach (CHero hero in limitHeros.ToArray())
        {
            if (hero.XmlData != null && !ResList.Contains(hero.XmlData.uPicid))
                ResList.Add(hero.XmlData.uPicid);
        }
        // This uses the same times-100 key scheme as challenge maps, so map 3 asks for the range
        // bounded by 300 and 400.
        List<_WAVEDATA_> data = _GAMEDATA_<UInt32, _WAVEDATA_>.RangeData(uMapID * 100, (uMapID + 1) * 100);
        if (data != null)
        {
            foreach (_WAVEDATA_ wave in data)           // 把地图需要的怪物也加到预加载资源里面
            {
                _HERODATA_ hd = _GAMEDATA_<uint, _HERODATA_>.GetData(wave.uMainHero1);
                if (hd != null)
                {
                    if (!ResList.Contains(hd.uPicid))
                        ResList.Add(hd.uPicid);
                }
            }
        }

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
        m_RoundObj.SetActive(false);

        // The damage counter is shown and filled with the current BattleCalc.nHitWallInjure value
        // before the battle itself has started.
        m_DemageObj.SetActive(true);
        m_Demage.text = BattleCalc.nHitWallInjure.ToString();

        // Unlike the challenge state, this one also carries uMapID, which the callback needs both
        // for the battle start and for the sound.
        LoadHitWallBattlePic loadRes = new LoadHitWallBattlePic();
        loadRes.uMapID       = uMapID;
        loadRes.cPlayerHeros = limitHeros.ToArray();
        loadRes.nSeed        = nSeed;
        loadRes.uTechDataIDs = uPlayerTechDataIDs;
        loadRes.aHitWallData = HitWallData;
        GData.wwwResLoader.LoadRes(loadList.ToArray(), false, OpenHitWallBattleAfterPreLoad, loadRes);

    }



    public void OpenHitWallBattleAfterPreLoad(System.Object obj)
    {
        LoadHitWallBattlePic loadres = obj as LoadHitWallBattlePic;
        if (loadres != null)
        {
            // The tech IDs are turned into a bonus by GData.PlayerParams.GetTechAdd, called with
            // 10 as its first argument, at callback time, so the bonus reflects player parameters
            // as they are when loading ends.
            if (m_BattleAction.StartHitWallBattle(loadres.nSeed, loadres.uMapID, loadres.cPlayerHeros, GData.PlayerParams.GetTechAdd(10, loadres.uTechDataIDs), loadres.aHitWallData))
            {
                // The map ID doubles as the sound number passed to PlayNormalGM.
                PlayNormalGM(loadres.uMapID);                                             // GM音效
                // 关闭预加载
                if (MainScreen.self.m_BattlePreLoadWnd != null) 
                    MainScreen.self.m_BattlePreLoadWnd.PreLoadFinish();
                // 读取变速
                byte cSpeed = (byte)PlayerPrefs.GetInt("BattleSpeed", 0);
                SetSpeedUp((GData.PlayerParams.GetVIPLevel() <= 3 && cSpeed >= 2) ? (byte)0 : cSpeed);  // 玩家参数初始化完毕后再设置
                // 读取开关状态
                bool bShowJobIcon  = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1) > 0;
                bool bShowBuffIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0;
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_JobIconCollect)
                {
                    if (icon != null) icon.SetActive(bShowJobIcon);
                }
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_BuffCollect)
                {
                    if (icon != null) icon.SetActive(bShowBuffIcon);
                }
            }
            else
            {
                CloseBattle(true, false, false);                                    // 强制关闭
            }
        }
    }

    // 开启公会战
    public void OpenGuildBattle(CHero[] cPlayerHeros,
                                uint uMapID,
                                float fDropRateBonus,
                                int nSeed,
                                uint[] uPlayerTechDataIDs,
                                byte[] bGetWaveDataItems)
    {

        // Guild battles tag only the player team here; resource gathering and the load request are
        // delegated to PreLoadRes.
        m_StageType = STAGETYPE.GUILD_MISSION_STAGE;
        // 初始化
        AllBattleInit();

        // 分派敌我标记
        byte cRightTeam = BattleCalc.TeamIndex(false);                                  // 我方阵营标记
        List<CHero> limitHeros = new List<CHero>();
        foreach (CHero hero in cPlayerHeros)
        {
            if (hero != null)
            {
                hero.m_cTeam = cRightTeam;
                limitHeros.Add(hero);
            }
        }
        // PreLoadRes receives the map, heroes, drop bonus, tech IDs, wave item flags and seed;
        // OpenGuildBattleAfterPreLoad expects a LoadGuildBattlePic carrying these values.
        PreLoadRes(uMapID, limitHeros.ToArray(), fDropRateBonus, uPlayerTechDataIDs, bGetWaveDataItems, nSeed);
    }

    public void OpenGuildBattleAfterPreLoad(System.Object obj)
    {
        LoadGuildBattlePic loadres = obj as LoadGuildBattlePic;
        if (loadres != null)
        {
            // A guild battle starts as an ordinary map battle through StartNewMapBattle, with 0 as
            // the fourth argument and the drop bonus rate passed last.
            if (m_BattleAction.StartNewMapBattle(loadres.nSeed, loadres.uMapID, loadres.cPlayerHeros, 0, loadres.bGetWaveDataItems, loadres.fItemDropBonusRate))
            {
                PlayNormalGM(loadres.uMapID);                                       // GM音效
                // 关闭预加载
                if (MainScreen.self.m_BattlePreLoadWnd != null) 
                    MainScreen.self.m_BattlePreLoadWnd.PreLoadFinish();
                // 读取变速
                byte cSpeed = (byte)PlayerPrefs.GetInt("BattleSpeed", 0);
                SetSpeedUp((GData.PlayerParams.GetVIPLevel() <= 3 && cSpeed >= 2) ? (byte)0 : cSpeed);  // 玩家参数初始化完毕后再设置
                // 读取开关状态
                bool bShowJobIcon  = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1) > 0;
                bool bShowBuffIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0;
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_JobIconCollect)
                {
                    if (icon != null) icon.SetActive(bShowJobIcon);
                }
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_BuffCollect)
                {
                    if (icon != null) icon.SetActive(bShowBuffIcon);
                }
            }
            else
            {
                CloseBattle(true, false, false);                                    // 强制关闭
            }
        }
    }

    // 开启采集点战斗
    public void OpenPointCollectionBattle(CHero[] cPlayerHeros,
                                         CHero[] cDefenderHeros,
                                          uint[] uPlayerTechDataIDs, 
                                         int nSeed)
    {

        // Collection-point battles set the player against defender heroes, which are tagged with
        // the enemy team index.
        m_StageType = STAGETYPE.POINT_COLLECT_STAGE;
        // 初始化
        AllBattleInit();

        // 分派敌我标记
        byte cRightTeam = BattleCalc.TeamIndex(false);                                  // 我方阵营标记
        byte cLeftTeam  = BattleCalc.TeamIndex(true);                                   // 敌方阵营标记
        List<CHero> limitHeros      = new List<CHero>();
        foreach (CHero hero in cPlayerHeros)
        {
            if(hero != null)
            {
                hero.m_cTeam = cRightTeam;
                limitHeros.Add(hero);
            }
        }

        foreach (CHero hero in cDefenderHeros)
        {
            if (hero != null)
            {
                hero.m_cTeam = cLeftTeam;
                limitHeros.Add(hero);
            }
        }

        // 加载所需资源
        List<uint> ResList = new List<uint>();
        foreach (CHero hero in limitHeros)
        {
            if (hero.XmlData != null && !ResList.Contains(hero.XmlData.uPicid))
                ResList.Add(hero.XmlData.uPicid);
        }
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
        LoadPointCollectionBattlePic loadRes = new LoadPointCollectionBattlePic();
        // Sides are split back out of the merged list, without nulls, before being stored in the
        // state object.
        loadRes.cPlayerHeros    = limitHeros.FindAll(r => r.m_cTeam == cRightTeam).ToArray();
        loadRes.cDefenderHeros  = limitHeros.FindAll(r => r.m_cTeam == cLeftTeam).ToArray();
        loadRes.nSeed           = nSeed;
        GData.wwwResLoader.LoadRes(loadList.ToArray(), false, OpenPointCollectionBattleAfterPreLoad, loadRes);
    }

    public void OpenPointCollectionBattleAfterPreLoad(System.Object obj)
    {
        LoadPointCollectionBattlePic loadres = obj as LoadPointCollectionBattlePic;
        if (loadres != null)
        {
            // A return of 0 from StartNewPointCollectionBattle means success, as in the immediate
            // mode.
            if (m_BattleAction.StartNewPointCollectionBattle(loadres.nSeed, loadres.cPlayerHeros, loadres.cDefenderHeros) == 0)
            {
                BattleNextWave();
                PlayNormalGM(200113);                                                   // GM音效
                // 关闭预加载
                if (MainScreen.self.m_BattlePreLoadWnd != null)
                    MainScreen.self.m_BattlePreLoadWnd.PreLoadFinish();
                // 读取变速
                byte cSpeed = (byte)PlayerPrefs.GetInt("BattleSpeed", 0);
                SetSpeedUp((GData.PlayerParams.GetVIPLevel() <= 3 && cSpeed >= 2) ? (byte)0 : cSpeed);  // 玩家参数初始化完毕后再设置
                // 读取开关状态
                bool bShowJobIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1) > 0;
                bool bShowBuffIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0;
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_JobIconCollect)
                {
                    if (icon != null) icon.SetActive(bShowJobIcon);
                }
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_BuffCollect)
                {
                    if (icon != null) icon.SetActive(bShowBuffIcon);
                }
                // The 1/1 wave text and the speed and menu buttons are set here without a
                // stage-type check, unlike the immediate and PvE callbacks.
                m_WaveText.text = "1/1";
                m_TopInfoWave.text = _STRINGDATA_.GetString(181) + "1/1";

                m_SpeedUpBtn.SetActive(true);
                m_MenuBtn.SetActive(true);
            }
            else
            {
                CloseBattle(true, false, false);                                    // 强制关闭
            }
        }
    }

    // 开启PVE演武战
    public void OpenPvEBattle(CHero[] cPlayerHeros, 
                                CHero[] cDefenderHeros, 
                                uint[] uPlayerTechDataIDs, 
                                int nSeed)
    {

        // PvE battles follow the same flow as collection-point battles but start through
        // StartNewPvEBattle.
        m_StageType = STAGETYPE.PVE_STAGE;
        // 初始化
        AllBattleInit();

        // 分派敌我标记
        byte cRightTeam = BattleCalc.TeamIndex(false);                                  // 我方阵营标记
        byte cLeftTeam  = BattleCalc.TeamIndex(true);                                   // 敌方阵营标记
        List<CHero> limitHeros      = new List<CHero>();
        foreach (CHero hero in cPlayerHeros)
        {
            if(hero != null)
            {
                hero.m_cTeam = cRightTeam;
                limitHeros.Add(hero);
            }
        }

        foreach (CHero hero in cDefenderHeros)
        {
            if (hero != null)
            {
                hero.m_cTeam = cLeftTeam;
                limitHeros.Add(hero);
            }
        }

        // 加载所需资源
        List<uint> ResList = new List<uint>();
        foreach (CHero hero in limitHeros)
        {
            if (hero.XmlData != null && !ResList.Contains(hero.XmlData.uPicid))
                ResList.Add(hero.XmlData.uPicid);
        }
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
        LoadPvEBattlePic loadRes = new LoadPvEBattlePic();
        loadRes.cPlayerHeros    = limitHeros.FindAll(r => r.m_cTeam == cRightTeam).ToArray();
        loadRes.cDefenderHeros  = limitHeros.FindAll(r => r.m_cTeam == cLeftTeam).ToArray();
        loadRes.nSeed           = nSeed;
        GData.wwwResLoader.LoadRes(loadList.ToArray(), false, OpenPvEBattleAfterPreLoad, loadRes);
    }

    public void OpenPvEBattleAfterPreLoad(System.Object obj)
    {
        LoadPvEBattlePic loadres = obj as LoadPvEBattlePic;
        if (loadres != null)
        {
            // Success is again signalled by a return value of 0; anything else force-closes the
            // battle.
            if (m_BattleAction.StartNewPvEBattle(loadres.nSeed, loadres.cPlayerHeros, loadres.cDefenderHeros) == 0)
            {
                BattleNextWave();
                PlayNormalGM(200113);                                                   // GM音效
                // 关闭预加载
                if (MainScreen.self.m_BattlePreLoadWnd != null) 
                    MainScreen.self.m_BattlePreLoadWnd.PreLoadFinish();
                // 读取变速
                byte cSpeed = (byte)PlayerPrefs.GetInt("BattleSpeed", 0);
                SetSpeedUp((GData.PlayerParams.GetVIPLevel() <= 3 && cSpeed >= 2) ? (byte)0 : cSpeed);  // 玩家参数初始化完毕后再设置
                // 读取开关状态
                bool bShowJobIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1) > 0;
                bool bShowBuffIcon = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0;
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_JobIconCollect)
                {
                    if (icon != null) icon.SetActive(bShowJobIcon);
                }
                foreach (GameObject icon in MainScreen.self.m_BattleWnd.m_BuffCollect)
                {
                    if (icon != null) icon.SetActive(bShowBuffIcon);
                }
                // The stage type is checked again at callback time before the single-wave HUD is
                // set.
                if(m_StageType == STAGETYPE.PVE_STAGE)
                {
                    m_WaveText.text = "1/1";
                    m_TopInfoWave.text = _STRINGDATA_.GetString(181) + "1/1";

                    m_SpeedUpBtn.SetActive(true);
                    m_MenuBtn.SetActive(true);
                }
            }
            else
            {
                CloseBattle(true, false, false);                                    // 强制关闭
            }
        }
    }

    // 开启PvP战斗
    public void OpenPvPBattle(CHeroData[] cPlayerHeros, 
                                CHeroData[] cDefenderHeros, 
                                uint[] uPlayerTechDataIDs, 
                                uint[] uDefenderTechDataIDs, 
                                int nSeed, 
                                bool bWinOrLose,
                                int iRank,
                                bool bReview,
                                Dictionary<byte, List<uint>> dPvPEventBuff)
    {
        // The result, review flag and rank are stored before AllBattleInit, and the stage type is
        // set after it, the reverse of the order the other modes use for the stage type.
        m_WinOrLose = bWinOrLose;
        m_Review = bReview;
        m_Rank = iRank;
        // 初始化
        AllBattleInit();

        m_StageType = STAGETYPE.PVP_STAGE;

        // The PvP start button is shown right away, before the resources finish loading.
        m_PvPStartBtn.SetActive(true);
        // 分派敌我标记
        byte cRightTeam = BattleCalc.TeamIndex(false);                                  // 我方阵营标记
        byte cLeftTeam  = BattleCalc.TeamIndex(true);                                   // 敌方阵营标记
        List<CHero> limitHeros      = new List<CHero>();
        foreach (CHeroData hero in cPlayerHeros)
        {
            if (hero != null)
            {
                // PvP heroes arrive as CHeroData, so a new CHero is built for each, with its team
                // passed to the constructor; this method sets no field on the caller's data
                // objects.
                limitHeros.Add(new CHero(hero, cRightTeam));
            }
        }

        foreach (CHeroData hero in cDefenderHeros)
        {
            if (hero != null)
            {
                limitHeros.Add(new CHero(hero, cLeftTeam));
            }
        }

        // 加载所需资源
        List<uint> ResList = new List<uint>();
        foreach (CHero hero in limitHeros)
        {
            if (hero.XmlData != null && !ResList.Contains(hero.XmlData.uPicid))
                ResList.Add(hero.XmlData.uPicid);
        }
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
        // The event buff map travels with the heroes and seed to OpenPvPBattleAfterPreLoad, while
        // win/lose, rank and review stay in the window fields set at the top.
        LoadPvPBattlePic loadRes = new LoadPvPBattlePic();
        loadRes.cPlayerHeros    = limitHeros.FindAll(r => r.m_cTeam == cRightTeam).ToArray();
        loadRes.cDefenderHeros  = limitHeros.FindAll(r => r.m_cTeam == cLeftTeam).ToArray();
        loadRes.nSeed           = nSeed;
        loadRes.dPvPEventBuff   = dPvPEventBuff;
        GData.wwwResLoader.LoadRes(loadList.ToArray(), false, OpenPvPBattleAfterPreLoad, loadRes);
    }
}
