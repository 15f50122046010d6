/*
 * Simulates a seeded, turn-based battle between two hero teams kept in m_Teams: key 1 is the left
 * side, filled from wave tables or from defenders, and key 2 is the right side, the player's
 * heroes. A Start method clears the teams, reseeds the static aRandom, adds heroes and calls Init.
 * Each TeamCmd then goes through TeamAction, which validates and runs it, records it in m_TeamCmd
 * and calls CheckState to end a wave or pass the turn. Skills flow through ActHeroSkill, SkillAct,
 * SkillDmg, SkillRecovery and SkillBuff. Static fields are shared by all instances, and the
 * virtual members are display hooks.
 */
namespace TELRELIN.Battle
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using TELRELIN.GameData;
    using TELRELIN.Network.Protocols.GameClient.GameServer;

    /// <summary>
    /// Holds all battle state in public fields, so callers and derived classes read and write it
    /// directly. The logic methods change HP, SP, buffs and slots on CHero and CTeam objects and
    /// report each visible change through the virtual hooks.
    /// </summary>
    public class BattleCalc
    {
        /// <summary>
        /// In this class only CheckState writes this, and only in immediate battles, where it
        /// records RIGHT_WIN or LEFT_WIN according to bImmediate_First.
        /// </summary>
        public BattleState m_BattleState;
        /// <summary>
        /// True while the current wave accepts commands. Init and CmdReBirth set it and WaveEnd
        /// clears it. TeamAction rejects every command except REBIRTH while it is false, which
        /// stops play between a wave's end and the next Init.
        /// </summary>
        public bool bActive;
        /// <summary>
        /// Raised when the right team (key 2) starts a turn, by Init, CmdReBirth and CheckTurn. The
        /// first accepted HERO_ATK command lowers it.
        /// </summary>
        public bool m_bTurnStart;
        /// <summary>
        /// The constructor creates both keys, 1 and 2, and no method here removes a key, so most
        /// methods index this list directly without ContainsKey.
        /// </summary>
        public SortedList<byte, CTeam> m_Teams = new SortedList<byte, CTeam>();
        /// <summary>
        /// Accepted commands in order, plus CHECK_STATE and REBIRTH markers added when a check
        /// ended a turn or wave or a rebirth ran. GetVeriftTeamCmds turns this list into protocol
        /// records. Its Count also serves as the position key that CmdReBirth looks up in
        /// m_ReBirth.
        /// </summary>
        public List<TeamCmd> m_TeamCmd = new List<TeamCmd>();
        public List<TeamCmd> m_ImmediateTeamCmd = new List<TeamCmd>();
        /// <summary>
        /// Maps a command count to whether a rebirth is allowed at that point. CmdReBirth succeeds
        /// only when the entry for the current m_TeamCmd.Count exists and is true.
        /// </summary>
        public Dictionary<int, bool> m_ReBirth = new Dictionary<int, bool>();
        /// <summary>
        /// Bubbles dropped when left-team heroes take damage. Each new bubble gets the id Count +
        /// 1, so ids run 1, 2, 3 and so on within a battle, and CmdTouchBubble finds them by that
        /// id. bAct marks a bubble as already touched.
        /// </summary>
        public SortedList<int, CBubble> m_Bubbles = new SortedList<int, CBubble>();
        public uint m_uMapID;
        public uint m_uWaveID;
        /// <summary>
        /// Item ids earned by won waves. WaveEnd fills it and GetVerifyWaveItems hands it out.
        /// </summary>
        public List<uint> m_WaveItem = new List<uint>();
        /// <summary>
        /// Wave ids that WaveEnd has already rewarded, so each wave can add its item at most once
        /// even if WaveEnd runs again for it.
        /// </summary>
        public List<uint> m_WaveCheck = new List<uint>();
        public uint m_AddendumItemID;
        /// <summary>
        /// Per-wave flags indexed by (wave id % 100) - 1, so wave 20011303 reads index 2. A wave's
        /// item counts only where the flag is 1. The array must cover every wave number of the map,
        /// because WaveEnd and GetRewardItems index it without a bounds check.
        /// </summary>
        public byte[] m_bGetWaveDataItems;
        /// <summary>
        /// The battle seed. Each Start method rebuilds aRandom from it, and GetRewardItems rebuilds
        /// m_ItemRandom from it.
        /// </summary>
        public int m_nSeed;
        /// <summary>
        /// Static, so every instance shares one random source, and starting any battle reseeds it
        /// for all of them. Crit, escape, buff, bubble and target rolls all draw from it. The
        /// number and order of draws therefore shapes every later roll, and adding or skipping a
        /// draw anywhere changes the rest of the battle.
        /// </summary>
        public static Random aRandom;
        public Random m_ItemRandom;
        /// <summary>
        /// Starts at 1 and grows by one each time the turn passes to the other team, so one
        /// exchange of turns counts as two rounds. Thresholds such as nBerserkRound * 2, times * 2
        /// and the map buff periods are written in those half-steps.
        /// </summary>
        public int m_nRound = 1;
        /// <summary>
        /// The round at which the last rebirth took effect. Berserk timing counts rounds from here
        /// rather than from the start of the battle.
        /// </summary>
        public int m_nReBirthRound = 1;
        public float m_fItemDropProAdd;
        public float m_fItemDropBonusRate;
        public BattleType battleType;
        public const uint MAX_ATTRIB_SP = 20;
        /// <summary>
        /// Crit multiplier used by SkillDmg and SkillRecovery: a hit of 200 becomes 300.
        /// </summary>
        public const float DMG_CRIT_RATE = 1.5f;
        public const float MAX_BLOCK_PROB = 0.75f;
        public const float DMG_BLOCK_RATE = 0.5f;
        public const float MOVE_ATK_DUR = 0.5f;
        public const float SWITCH_HERO_SUB_DUR = 1f;
        public const float SWITCH_HERO_FRONT_DUR = 0.3f;
        public const float SWITCH_HERO_POS_DUR = 0.5f;
        /// <summary>
        /// 0x66 is 102 rounds, which is 51 turns per team. CheckMaxTurn writes the same numbers,
        /// 102 and 40, as literals, and CheckLose and CheckWin use 40 as well.
        /// </summary>
        public const int MAX_PER_WAVE_ROUND = 0x66;
        public const int MAX_PER_BOSS_WAVE_ROUND = 40;
        public const float SKILL_CUT_IN = 0.5f;
        public const float SKILL_CUT_DELAY = 0.5f;
        public const float SKILL_CUT_OUT = 0.5f;
        public const float MAX_DEF_RATE = 0.75f;
        /// <summary>
        /// Event buff ids by slot, set by StartNewPvPBattle and StartNewCasinoBattle and passed on
        /// to HeroPassiveSkillBuff. Slots 0 to 2 are chosen by hero attribute and slots 3 to 6 by
        /// group.
        /// </summary>
        public Dictionary<byte, List<uint>> m_PvPEventBuff;
        /// <summary>
        /// Boss id, level and HP. CheckNextWave uses them to build a boss wave and to resolve
        /// monster levels coded -1 and -2 in a boss fight.
        /// </summary>
        public DB_BOSSFIGHT_DATA m_BossData = new DB_BOSSFIGHT_DATA();
        public static DB_BOSSFIGHTSCHEDULE_DATA m_BossSchedule = new DB_BOSSFIGHTSCHEDULE_DATA();
        public static DB_HITWALL_DATA m_HitWallData = new DB_HITWALL_DATA();
        /// <summary>
        /// Left-team HP as last seen on a boss wave, written when CheckLose, CheckMaxTurn or
        /// CheckWin look at such a wave. With several left heroes, the last one iterated wins.
        /// </summary>
        public static int nBossHP = 0;
        /// <summary>
        /// Running total of damage and negative HP ticks that left-team heroes take in a hit-wall
        /// battle, where their HP is not lowered. StartHitWallBattle resets it to 0.
        /// </summary>
        public static long nHitWallInjure = 0L;
        /// <summary>
        /// Set by StartBossFightBattle. CheckNextWave clears it for every other battle type. It
        /// turns on the boss-fight level rules in CheckNextWave and the boss buff in
        /// HeroPassiveSkillBuff.
        /// </summary>
        public static bool isBossFight = false;
        /// <summary>
        /// Set by CheckNextWave when it builds a boss wave. No method in this class resets it.
        /// </summary>
        public static bool nIsBoss = false;
        /// <summary>
        /// Hit-wall upgrade levels as text, copied from the hit-wall data and parsed by
        /// SetSpecialLevel as id:level pairs separated by ';'.
        /// </summary>
        public static string pskillstate = string.Empty;
        /// <summary>
        /// Decides which side opens an immediate battle (true gives the right team, key 2) and
        /// which BattleState CheckState records when that battle ends.
        /// </summary>
        public static bool bImmediate_First = false;
        /// <summary>
        /// Hit-wall mode. Damage and HP ticks on the left are tallied in nHitWallInjure instead of
        /// lowering HP, bubbles follow the upgrade levels, and the battle counts as won after round
        /// 40. StartHitWallBattle sets it and ReSetSpecialSkill clears it.
        /// </summary>
        public static bool bisHitWall = false;
        /// <summary>
        /// Set by Init from battleType == IMMEDIATE and read by HeroPassiveSkillBuff to apply room
        /// buffs.
        /// </summary>
        public static bool bisImmediate = false;
        /// <summary>
        /// Data of the addendum boss. Its nBerserkRound drives berserk in TeamPassiveSkillBuff for
        /// ADDENDUMBOSS battles.
        /// </summary>
        public _ADDENDUMBOSSDATA_ m_AddBossData;
        public DB_CHALLENGEMAP_DATA m_ChallengeMapData = new DB_CHALLENGEMAP_DATA();
        /// <summary>
        /// Challenge map record, looked up by StartChallengeBattle from m_ChallengeMapData.uMapID.
        /// Its three achievement codes and numbers feed the challenge checks in CheckWin, CheckLose
        /// and WaveEnd.
        /// </summary>
        public _CHALLENGEMAPDATA_ m_ChallengeMap;
        /// <summary>
        /// Set to true when the matching achievement of the challenge map is met.
        /// StartChallengeBattle resets all three.
        /// </summary>
        public static bool m_ChallengeCondition1 = false;
        public static bool m_ChallengeCondition2 = false;
        public static bool m_ChallengeCondition3 = false;
        /// <summary>
        /// Counters for challenge achievements, updated only in challenge battles. ActHeroSkill
        /// counts right-team active skills by target side, and CmdTouchBubble counts bubble
        /// touches. CheckChallengeCondition compares them with the achievement numbers.
        /// </summary>
        public int m_TotalUseSkillTimes;
        public int m_UseSkillForMyTeamTimes;
        public int m_UseSkillForEnemyTeamTimes;
        public int m_TouchBubbleTimes;
        /// <summary>
        /// The boss hero built by CreateAddendumBoss.
        /// </summary>
        public CHero m_AddendumBoss;
        /// <summary>
        /// Hit-wall upgrade levels, parsed by SetSpecialLevel and zeroed by ReSetSpecialSkill. Each
        /// level buys a fixed effect: attack, skill scale and starting SP in SetSpecialType, resist
        /// buff scale in SkillBuff, bubble rates in CheckNextWave, and SP skills in
        /// HeroPassiveSkillBuff.
        /// </summary>
        public static int nAtkAddLV = 0;
        public static int nSkillAddHarmLV = 0;
        public static int nResistAddHarmLV = 0;
        public static int nRedBallLV = 0;
        public static int nGreenBallLV = 0;
        public static int nBlueBallLV = 0;
        public static int nInitSPLV = 0;
        public static int nSPPlusOneLV = 0;
        public static int nSPPlusTwoLV = 0;
        /// <summary>
        /// Room of the current immediate battle, set by StartImmediateBattle. It picks the map in
        /// GetImmediateMapID and the favored heroes in HeroPassiveSkillBuff.
        /// </summary>
        public static ImmediateRoomType m_RoomType = ImmediateRoomType.NONE;
        /// <summary>
        /// Key of the team whose turn it is. cTargetTeam is derived from it.
        /// </summary>
        public byte cActTeam;
        /// <summary>
        /// When set, most steps append a line to m_Log. Failures in TeamAction rewrite the tail of
        /// the last line with the reason.
        /// </summary>
        public bool m_BattleDebugLog;
        public string m_Log = string.Empty;

        /// <summary>
        /// Creates the left (1) and right (2) teams up front. The rest of the class indexes m_Teams
        /// by these keys and expects both to exist.
        /// </summary>
        public BattleCalc()
        {
            if (!this.m_Teams.ContainsKey(TeamIndex(true)))
            {
                this.m_Teams.Add(TeamIndex(true), new CTeam(true));
            }
            if (!this.m_Teams.ContainsKey(TeamIndex(false)))
            {
                this.m_Teams.Add(TeamIndex(false), new CTeam(false));
            }
        }

        /// <summary>
        /// Clears every hit-wall upgrade level and the hit-wall flag. These fields are static, so
        /// without this call the levels of one hit-wall battle stay in force for the next battle on
        /// any instance.
        /// </summary>
        public static void ReSetSpecialSkill()
        {
            nAtkAddLV = 0;
            nSkillAddHarmLV = 0;
            nResistAddHarmLV = 0;
            nRedBallLV = 0;
            nGreenBallLV = 0;
            nBlueBallLV = 0;
            nInitSPLV = 0;
            nSPPlusOneLV = 0;
            nSPPlusTwoLV = 0;
            bisHitWall = false;
        }

        /// <summary>
        /// Team key for a side: left is 1, right is 2. Several checks compare m_cTeam with the
        /// literals 1 and 2, which are these same keys.
        /// </summary>
        public static byte TeamIndex(bool bLeft)
        {
            if (bLeft)
            {
                return 1;
            }
            return 2;
        }

        /// <summary>
        /// Overwrites one right-team hero with server-verified state: HP, SP, active, passive and
        /// enemy-passive buffs, and act slot. Nothing changes unless the hero at the verified
        /// TeamPos has the same uXID. Each buff is re-added through the hero's own Add method. A
        /// refused buff is skipped, and each accepted one recalculates attributes and is reported
        /// through BuffEffect.
        /// </summary>
        public void ResetCHeroData(CHeroVerify Cheroverify)
        {
            CHero hero = this.m_Teams[TeamIndex(false)].m_Heros[(CTeamPos) Cheroverify.TeamPos];
            if (hero.uXID == Cheroverify.uXID)
            {
                hero.nHP = Cheroverify.nHP;
                hero.nSP = Cheroverify.nSP;
                // Active buffs and escape rates are emptied before the verified list is replayed,
                // so the local active buffs are replaced by the verified ones.
                hero.m_Buffs.Clear();
                hero.m_EscRates.Clear();
                foreach (CBuffVerify verify in Cheroverify.m_Buffs)
                {
                    CBuff aBuff = new CBuff(verify, hero);
                    if (hero.AddBuff(aBuff))
                    {
                        hero.CalcBuffAttr();
                        this.BuffEffect(hero, aBuff.uXid, true, false, 0f);
                    }
                }
                hero.m_PassBuffs.Clear();
                foreach (CBuffVerify verify2 in Cheroverify.m_PassBuffs)
                {
                    CBuff buff2 = new CBuff(verify2, hero);
                    if (hero.AddPassiveBuff(buff2))
                    {
                        hero.CalcBuffAttr();
                        this.BuffEffect(hero, buff2.uXid, true, true, 0f);
                    }
                }
                hero.m_EnemyPassBuffs.Clear();
                foreach (CBuffVerify verify3 in Cheroverify.m_EnemyPassBuffs)
                {
                    CBuff buff3 = new CBuff(verify3, hero);
                    if (hero.AddEnemyPassiveBuff(buff3))
                    {
                        hero.CalcBuffAttr();
                        this.BuffEffect(hero, buff3.uXid, true, true, 0f);
                    }
                }
                // The act slot is taken as given. The team's m_HeroActPos is not updated here.
                hero.m_ActPos = (CTeamPos) Cheroverify.m_ActPos;
            }
        }

        /// <summary>
        /// Sets up an addendum boss fight on this instance. The command log, rebirth points and
        /// bubbles are dropped, a boss hero is built from the table at Addendum_1 on the left team,
        /// and battleType switches to ADDENDUMBOSS. A living boss not yet on the team replaces the
        /// whole left team, moves to the Main_1 slot, and Init starts the fight. When the boss has
        /// no HP, its reward id is stored instead.
        /// </summary>
        public void CreateAddendumBoss(uint uAddBossID)
        {
            this.m_TeamCmd.Clear();
            this.m_ReBirth.Clear();
            this.m_Bubbles.Clear();
            _ADDENDUMBOSSDATA_ data = _GAMEDATA_<uint, _ADDENDUMBOSSDATA_>.GetData(uAddBossID);
            byte tIndex = TeamIndex(true);
            CHero hero = new CHero(data, CTeamPos.Addendum_1, null, tIndex);
            this.m_AddendumBoss = hero;
            this.BattleAddUnit(hero);
            this.battleType = BattleType.ADDENDUMBOSS;
            this.m_AddBossData = data;
            if ((this.m_AddendumBoss != null) && (data != null))
            {
                if ((uAddBossID >= 0) && (this.m_AddendumBoss.nHP > 0))
                {
                    // If the slot is already taken, nothing else happens: no reset and no Init.
                    if (!this.m_Teams[this.m_AddendumBoss.m_cTeam].m_Heros.ContainsKey(this.m_AddendumBoss.TeamPos))
                    {
                        this.m_Teams[TeamIndex(true)].Clear();
                        this.m_Teams[this.m_AddendumBoss.m_cTeam].m_Heros.Add(this.m_AddendumBoss.TeamPos, this.m_AddendumBoss);
                        this.m_Teams[this.m_AddendumBoss.m_cTeam].m_HeroActPos[this.m_AddendumBoss.m_ActPos] = this.m_AddendumBoss.TeamPos;
                        CHero hero2 = this.m_Teams[this.m_AddendumBoss.m_cTeam].m_Heros[CTeamPos.Addendum_1];
                        // The boss arrives in the Addendum_1 act slot and is promoted to Main_1.
                        // The old slot is cleared in m_HeroActPos before m_ActPos is overwritten,
                        // because that line still reads the Addendum_1 value.
                        if (((hero2 != null) && (hero2.nHP > 0)) && (hero2.m_ActPos == CTeamPos.Addendum_1))
                        {
                            this.UnitUIChangeHero(hero2.m_cTeam, CTeamPos.Main_1, hero2);
                            this.m_Teams[this.m_AddendumBoss.m_cTeam].m_HeroActPos[CTeamPos.Main_1] = hero2.TeamPos;
                            this.m_Teams[this.m_AddendumBoss.m_cTeam].m_HeroActPos[hero2.m_ActPos] = CTeamPos.None;
                            hero2.m_ActPos = CTeamPos.Main_1;
                            this.SwitchHeroPos(hero2, 1f, 0f);
                        }
                        this.Init();
                    }
                }
                else
                {
                    this.m_AddendumItemID = data.uRewardID;
                }
            }
        }

        /// <summary>
        /// Starts or restarts a wave. Rounds go back to 1, the first acting team is chosen, and
        /// passive buffs are rebuilt for both sides. The acting team then gets its turn setup
        /// through CTeam.Init, map buffs and a buff tick. Outside immediate battles the right team
        /// (2) opens, so it acts on odd rounds and the left team on even ones.
        /// </summary>
        public void Init()
        {
            this.bActive = true;
            this.m_nRound = 1;
            this.m_nReBirthRound = 1;
            if (this.battleType == BattleType.IMMEDIATE)
            {
                bisImmediate = true;
                // bImmediate_First true gives the right team the first turn.
                if (bImmediate_First)
                {
                    this.cActTeam = TeamIndex(false);
                }
                else
                {
                    this.cActTeam = TeamIndex(true);
                }
            }
            else
            {
                bisImmediate = false;
                this.cActTeam = TeamIndex(false);
            }
            // Each call also rebuilds the enemy-passive buffs the team casts on the other side, so
            // both calls are needed to set up both directions.
            this.TeamPassiveSkillBuff(TeamIndex(false));
            this.TeamPassiveSkillBuff(TeamIndex(true));
            if (this.m_Teams.ContainsKey(this.cActTeam))
            {
                CTeam team = this.m_Teams[this.cActTeam];
                if (team != null)
                {
                    team.Init();
                }
                // MapBuff and CheckBuff act on cActTeam, so the opening side gets its map effects
                // and first buff tick before any command arrives.
                this.MapBuff();
                this.CheckBuff();
            }
            this.m_bTurnStart = true;
        }

        /// <summary>
        /// Empties both teams (TeamClear also calls the BattleTeamClear hook) and drops recorded
        /// commands. Rounds, bubbles, rebirth points and wave state are left as they are.
        /// </summary>
        public void Clear()
        {
            this.m_TeamCmd.Clear();
            this.m_ImmediateTeamCmd.Clear();
            this.TeamClear(TeamIndex(true));
            this.TeamClear(TeamIndex(false));
        }

        /// <summary>
        /// Registers a hero under its TeamPos, points its act slot at it in m_HeroActPos, then
        /// calls BattleAddUnit. It returns false for heroes without hero or group data, with
        /// TeamPos 0, with an unknown team key, or with a TeamPos already taken. The Start methods
        /// ignore the result and only check the team size afterwards.
        /// </summary>
        public bool AddHero(CHero aHero)
        {
            if (aHero == null)
            {
                return false;
            }
            if (aHero.XmlData == null)
            {
                return false;
            }
            if (aHero.GroupData == null)
            {
                return false;
            }
            if (aHero.TeamPos == 0)
            {
                return false;
            }
            if (!this.m_Teams.ContainsKey(aHero.m_cTeam))
            {
                return false;
            }
            if (this.m_Teams[aHero.m_cTeam].m_Heros.ContainsKey(aHero.TeamPos))
            {
                return false;
            }
            this.m_Teams[aHero.m_cTeam].m_Heros.Add(aHero.TeamPos, aHero);
            this.m_Teams[aHero.m_cTeam].m_HeroActPos[aHero.m_ActPos] = aHero.TeamPos;
            this.BattleAddUnit(aHero);
            return true;
        }

        /// <summary>
        /// Sets auto-cast for a team. CmdHeroAtk then fires the acting hero's active skill as soon
        /// as its SP is full, without a queued cast.
        /// </summary>
        public void SetTeamAutoCast(byte t_cTeam, bool bAutoCast)
        {
            if (this.m_Teams.ContainsKey(t_cTeam))
            {
                CTeam team = this.m_Teams[t_cTeam];
                if (team != null)
                {
                    team.bAutoCast = bAutoCast;
                }
            }
        }

        /// <summary>
        /// Evaluates one challenge achievement code for the right team, with times as the code's
        /// number. Depending on the code, a count of dead heroes, skill uses, bubble touches,
        /// rounds or heroes must stay within times, or a hero picture, attribute or group must or
        /// must not be present. Codes 9 to 11 and unknown codes return false here;
        /// CheckChallengeWin and CheckChallengeLose handle 9 to 11.
        /// </summary>
        public bool CheckChallengeCondition(uint uCondition, uint times)
        {
            switch (uCondition)
            {
                // Code 1 holds whenever it is checked, which WaveEnd does only after the last wave
                // is won.
                case 1:
                    return true;

                // At most times right-team heroes may be at 0 HP, sub heroes included. With times
                // 1, losing two heroes fails.
                case 2:
                {
                    int num = 0;
                    foreach (CHero hero in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                    {
                        if (hero.nHP <= 0)
                        {
                            num++;
                        }
                    }
                    return (num <= times);
                }
                // Met when any right-team hero has picture id times.
                case 3:
                {
                    bool flag = false;
                    foreach (CHero hero2 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                    {
                        if (hero2.XmlData.uPicid == times)
                        {
                            flag = true;
                        }
                    }
                    return flag;
                }
                // Codes 4 and 5 need zero active skills aimed at the own side or at the enemy, as
                // ActHeroSkill classifies them by target code.
                case 4:
                    return (this.m_UseSkillForMyTeamTimes == 0);

                case 5:
                    return (this.m_UseSkillForEnemyTeamTimes == 0);

                case 6:
                    return (this.m_TotalUseSkillTimes <= times);

                case 7:
                    return (this.m_TouchBubbleTimes <= times);

                // Rounds count each team's turn, so times is in full exchanges: times 5 allows
                // m_nRound up to 10.
                case 12:
                    return (this.m_nRound <= (times * 2));

                // Counts team size, not survivors: every hero added to the right team counts.
                case 8:
                    return (this.m_Teams[TeamIndex(false)].m_Heros.Count <= times);

                // Met when no right-team hero has picture id times.
                case 13:
                {
                    bool flag7 = true;
                    foreach (CHero hero6 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                    {
                        if (hero6.XmlData.uPicid == times)
                        {
                            flag7 = false;
                        }
                    }
                    return flag7;
                }
                // Every right-team hero must have attribute times. An empty team passes.
                case 14:
                {
                    bool flag8 = true;
                    foreach (CHero hero7 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                    {
                        if (hero7.XmlData.cAttrib != times)
                        {
                            flag8 = false;
                        }
                    }
                    return flag8;
                }
                // No right-team hero may have attribute times.
                case 15:
                {
                    bool flag9 = true;
                    foreach (CHero hero8 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                    {
                        if (hero8.XmlData.cAttrib == times)
                        {
                            flag9 = false;
                        }
                    }
                    return flag9;
                }
                // Codes 16 and 17 do the same with the hero's group instead of its attribute: all
                // heroes in group times, or none in it.
                case 0x10:
                {
                    bool flag10 = true;
                    foreach (CHero hero9 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                    {
                        if (hero9.GroupData.cGroup != times)
                        {
                            flag10 = false;
                        }
                    }
                    return flag10;
                }
                case 0x11:
                {
                    bool flag11 = true;
                    foreach (CHero hero10 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                    {
                        if (hero10.GroupData.cGroup == times)
                        {
                            flag11 = false;
                        }
                    }
                    return flag11;
                }
            }
            return false;
        }

        /// <summary>
        /// For codes 9 to 11, reports a loss when a left-team hero whose uXID is xid has HP 0 or
        /// less. Without such a hero, or for any other code, it returns false.
        /// </summary>
        public bool CheckChallengeLose(uint uCondition, uint xid)
        {
            bool flag = true;
            if (((uCondition == 9) || (uCondition == 10)) || (uCondition == 11))
            {
                foreach (CHero hero in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                {
                    if (hero.uXID == xid)
                    {
                        if (hero.nHP <= 0)
                        {
                            flag = false;
                        }
                        continue;
                    }
                    if (hero != null)
                    {
                        if (hero.m_ActPos == 0)
                        {
                            continue;
                        }
                        if (hero.m_ActPos == CTeamPos.Sub_1)
                        {
                            continue;
                        }
                        if (hero.m_ActPos == CTeamPos.Sub_2)
                        {
                            continue;
                        }
                    }
                }
                return !flag;
            }
            return false;
        }

        /// <summary>
        /// For codes 9 to 11, reports a win when the left-team hero with uXID xid is alive and no
        /// other left hero in an active slot is. Sub slots and act slot 0 are ignored. Code 10 also
        /// needs that hero above half its max HP, and code 11 above three quarters: with nHPMax
        /// 1000, 600 HP passes 10 and fails 11.
        /// </summary>
        public bool CheckChallengeWin(uint uCondition, uint xid)
        {
            bool flag = false;
            bool flag2 = false;
            CHero hero = null;
            if (((uCondition == 9) || (uCondition == 10)) || (uCondition == 11))
            {
                foreach (CHero hero2 in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                {
                    if (hero2.uXID == xid)
                    {
                        hero = hero2;
                        if (hero2.nHP > 0)
                        {
                            flag2 = true;
                        }
                        continue;
                    }
                    if (hero2 != null)
                    {
                        if (hero2.m_ActPos == 0)
                        {
                            continue;
                        }
                        if (hero2.m_ActPos == CTeamPos.Sub_1)
                        {
                            continue;
                        }
                        if (hero2.m_ActPos == CTeamPos.Sub_2)
                        {
                            continue;
                        }
                        if (hero2.nHP > 0)
                        {
                            flag = true;
                        }
                    }
                }
                // Reads as: no other active left hero is alive, and the hero with xid is alive.
                if (!(flag || !flag2))
                {
                    switch (uCondition)
                    {
                        case 9:
                            return true;

                        case 10:
                            return (hero.nHP > (hero.nHPMax * 0.5f));

                        case 11:
                            return (hero.nHP > (hero.nHPMax * 0.75f));
                    }
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Codes 9 to 11 are the ones tied to a single left hero named by xid. CheckWin and
        /// CheckLose switch to their special challenge rules only when one of the map's three
        /// achievements uses such a code.
        /// </summary>
        public bool CheckHaveNoDieCondition(uint uCondition)
        {
            if (((uCondition == 9) || (uCondition == 10)) || (uCondition == 11))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides whether the current check ends the wave on CheckState's lose branch. In an
        /// immediate battle this means the right team has no living active hero, or more than 40
        /// rounds have passed. Otherwise it looks at the acting team. While that team has a living
        /// active hero the answer is false, except on the last challenge wave with codes 9 to 11.
        /// When it has none the answer is true, except on that same last wave with the left team
        /// acting and a 9 to 11 code in use.
        /// </summary>
        public bool CheckLose()
        {
            if (this.battleType == BattleType.IMMEDIATE)
            {
                bool flag = false;
                foreach (CHero hero in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                {
                    if (hero == null)
                    {
                        continue;
                    }
                    if (hero.m_ActPos == 0)
                    {
                        continue;
                    }
                    if (hero.m_ActPos == CTeamPos.Sub_1)
                    {
                        continue;
                    }
                    if (hero.m_ActPos == CTeamPos.Sub_2)
                    {
                        continue;
                    }
                    if (hero.nHP > 0)
                    {
                        flag = true;
                    }
                }
                // A right side that is still alive loses anyway once m_nRound passes 40, the round
                // limit for immediate battles.
                if (flag)
                {
                    if (this.m_nRound > 40)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            bool flag2 = false;
            bool flag3 = false;
            foreach (CHero hero2 in this.m_Teams[this.cActTeam].m_Heros.Values)
            {
                if (hero2 != null)
                {
                    if (hero2.m_ActPos == 0)
                    {
                        continue;
                    }
                    if (hero2.m_ActPos == CTeamPos.Sub_1)
                    {
                        continue;
                    }
                    if (hero2.m_ActPos == CTeamPos.Sub_2)
                    {
                        continue;
                    }
                    if (hero2.nHP > 0)
                    {
                        flag2 = true;
                    }
                }
            }
            // The acting team still has someone standing, so only the last challenge wave can end
            // here.
            if (flag2)
            {
                if (this.battleType != BattleType.CHALLENGE)
                {
                    return false;
                }
                if (_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData((uint) (this.m_uWaveID + 1)) != null)
                {
                    return false;
                }
                // Right team acting: it loses when the left hero named by a 9 to 11 code has
                // fallen, for any of the three achievements.
                if (this.cActTeam == TeamIndex(false))
                {
                    if ((this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement1) || this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement2)) || this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement3))
                    {
                        return (this.CheckChallengeLose(this.m_ChallengeMap.uAchievement1, this.m_ChallengeMap.uAchievementNum1) || ((this.CheckChallengeLose(this.m_ChallengeMap.uAchievement2, this.m_ChallengeMap.uAchievementNum2) || this.CheckChallengeLose(this.m_ChallengeMap.uAchievement3, this.m_ChallengeMap.uAchievementNum3)) ? true : false));
                    }
                    return false;
                }
                // Left team acting: a met 9 to 11 code ends the wave here. Only the first
                // achievement found, in order 1, 2, 3, is flagged.
                if ((!this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement1) && !this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement2)) && !this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement3))
                {
                    return false;
                }
                if (this.CheckChallengeWin(this.m_ChallengeMap.uAchievement1, this.m_ChallengeMap.uAchievementNum1))
                {
                    m_ChallengeCondition1 = true;
                    return true;
                }
                if (this.CheckChallengeWin(this.m_ChallengeMap.uAchievement2, this.m_ChallengeMap.uAchievementNum2))
                {
                    m_ChallengeCondition2 = true;
                    return true;
                }
                if (!this.CheckChallengeWin(this.m_ChallengeMap.uAchievement3, this.m_ChallengeMap.uAchievementNum3))
                {
                    return false;
                }
                m_ChallengeCondition3 = true;
                return true;
            }
            // The acting team has no living active hero. Outside challenges that ends the wave,
            // and on a boss wave the left HP is saved to nBossHP first.
            if (this.battleType != BattleType.CHALLENGE)
            {
                _WAVEDATA_ data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(this.m_uWaveID);
                if ((data != null) && (data.nIsBoss == 1))
                {
                    foreach (CHero hero3 in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                    {
                        nBossHP = hero3.nHP;
                    }
                }
                return true;
            }
            // In a challenge the wave also ends when more waves follow or the right team was
            // acting. On the last wave with the left acting, a 9 to 11 code keeps the wave going.
            if (_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData((uint) (this.m_uWaveID + 1)) != null)
            {
                return true;
            }
            if (this.cActTeam == TeamIndex(false))
            {
                return true;
            }
            return !((this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement1) || this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement2)) || this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement3));
        }

        /// <summary>
        /// Round limit: BOSS battles end at round 40 and every other type at round 102 (0x66). A
        /// BOSS battle at round 40 returns true, and a PVE battle at round 101 returns false. Below
        /// the limit, a non-challenge boss wave has its left HP saved to nBossHP.
        /// </summary>
        public bool CheckMaxTurn()
        {
            if ((this.battleType == BattleType.BOSS) && (this.m_nRound < 40))
            {
                return false;
            }
            if ((this.battleType != BattleType.BOSS) && (this.m_nRound < 0x66))
            {
                if (this.battleType != BattleType.CHALLENGE)
                {
                    _WAVEDATA_ data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(this.m_uWaveID);
                    if ((data != null) && (data.nIsBoss == 1))
                    {
                        foreach (CHero hero in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                        {
                            nBossHP = hero.nHP;
                        }
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs after each accepted command and before each attack, but only while no hero is
        /// mid-action. The checks run in a fixed order: win, lose, round limit, then end of turn.
        /// The first one that holds records a CHECK_STATE marker, acts and returns true. False
        /// means nothing changed and the acting team keeps its turn.
        /// </summary>
        public bool CheckState()
        {
            // bHeroActing looks at every hero of both teams.
            if (!this.bHeroActing)
            {
                if (this.CheckWin())
                {
                    // The marker goes into m_TeamCmd next to the accepted commands, so the
                    // recorded log shows each point where a check ended a wave or a turn.
                    this.m_TeamCmd.Add(new TeamCmd(BattleCmd.CHECK_STATE));
                    if (this.m_BattleDebugLog)
                    {
                        this.m_Log = this.m_Log + "TeamCmdVerify:true\t" + new TeamCmd(BattleCmd.CHECK_STATE).GetDebugInfo() + "\n";
                    }
                    // WaveEnd takes "left won". A win by the acting team is a left win only when
                    // the left team is acting; in an immediate battle CheckWin means the left team
                    // is down, a right win whoever acts.
                    this.WaveEnd(this.battleType != BattleType.IMMEDIATE && this.cActTeam == TeamIndex(true));
                    if (this.battleType == BattleType.IMMEDIATE)
                    {
                        if (bImmediate_First)
                        {
                            this.m_BattleState = BattleState.RIGHT_WIN;
                        }
                        else
                        {
                            this.m_BattleState = BattleState.LEFT_WIN;
                        }
                    }
                    return true;
                }
                if (this.CheckLose())
                {
                    this.m_TeamCmd.Add(new TeamCmd(BattleCmd.CHECK_STATE));
                    if (this.m_BattleDebugLog)
                    {
                        this.m_Log = this.m_Log + "TeamCmdVerify:true\t" + new TeamCmd(BattleCmd.CHECK_STATE).GetDebugInfo() + "\n";
                    }
                    // In an immediate battle CheckLose means the right team is down (or out of
                    // rounds), a left win whoever acts.
                    this.WaveEnd(this.battleType == BattleType.IMMEDIATE || this.cActTeam == TeamIndex(false));
                    if (this.battleType == BattleType.IMMEDIATE)
                    {
                        if (bImmediate_First)
                        {
                            this.m_BattleState = BattleState.LEFT_WIN;
                        }
                        else
                        {
                            this.m_BattleState = BattleState.RIGHT_WIN;
                        }
                    }
                    return true;
                }
                // Hitting the round limit is scored as a left win, so the right side gets
                // BattleLose.
                if (this.CheckMaxTurn())
                {
                    this.m_TeamCmd.Add(new TeamCmd(BattleCmd.CHECK_STATE));
                    if (this.m_BattleDebugLog)
                    {
                        this.m_Log = this.m_Log + "TeamCmdVerify:true\t" + new TeamCmd(BattleCmd.CHECK_STATE).GetDebugInfo() + "\n";
                    }
                    this.WaveEnd(true);
                    return true;
                }
                // CheckTurn has already handed the turn over, so the flag passed is the side now
                // acting.
                if (this.CheckTurn())
                {
                    this.BattleChangeTurn(this.cActTeam == TeamIndex(true));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ends the acting team's turn once CTeam.bActCnt is false. It records a CHECK_STATE
        /// marker, gives the turn to the other team, re-inits that team and counts a round. It then
        /// applies the new turn's effects: berserk on the last wave when due, map buffs, and the
        /// buff tick for the new acting team.
        /// </summary>
        public bool CheckTurn()
        {
            if (!this.m_Teams[this.cActTeam].bActCnt)
            {
                this.m_TeamCmd.Add(new TeamCmd(BattleCmd.CHECK_STATE));
                if (this.m_BattleDebugLog)
                {
                    this.m_Log = this.m_Log + "TeamCmdVerify:true\t" + new TeamCmd(BattleCmd.CHECK_STATE).GetDebugInfo() + "\n";
                }
                this.cActTeam = this.cTargetTeam;
                this.m_Teams[this.cActTeam].Init();
                this.m_nRound++;
                if (this.m_BattleDebugLog)
                {
                    this.m_Log = this.m_Log + string.Format("BattleChangeTurn:{0} Round:{1}\n", (this.cActTeam == TeamIndex(true)) ? "left" : "right", this.m_nRound);
                }
                // Berserk starts only on the last wave, when rounds since the rebirth reach twice
                // nBerserkRound. With nBerserkRound 3 and no rebirth (m_nReBirthRound 1), 3 * 2 +
                // 1 = 7 matches 7 - 1 + 1 at round 7. TeamPassiveSkillBuff then sees 6 < 7 and
                // adds the berserk skill to the left team.
                if (this.battleType != BattleType.CHALLENGE)
                {
                    if (_GAMEDATA_<uint, _WAVEDATA_>.GetData((uint) (this.m_uWaveID + 1)) == null)
                    {
                        _WAVEDATA_ data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(this.m_uWaveID);
                        if (((data != null) && (data.nBerserkRound > 0)) && (((data.nBerserkRound * 2) + 1) == ((this.m_nRound - this.m_nReBirthRound) + 1)))
                        {
                            this.TeamPassiveSkillBuff(TeamIndex(true));
                        }
                    }
                }
                else if (_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData((uint) (this.m_uWaveID + 1)) == null)
                {
                    _CHALLENGEWAVEDATA_ ydata = _GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(this.m_uWaveID);
                    if (((ydata != null) && (ydata.nBerserkRound > 0)) && (((ydata.nBerserkRound * 2) + 1) == ((this.m_nRound - this.m_nReBirthRound) + 1)))
                    {
                        this.TeamPassiveSkillBuff(TeamIndex(true));
                    }
                }
                this.MapBuff();
                this.CheckBuff();
                // m_bTurnStart marks only the start of a right-team turn.
                if (this.cActTeam == TeamIndex(false))
                {
                    this.m_bTurnStart = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the map's recurring effects through SkillBuff with probability 1, each hero
        /// acting on itself. An effect fires when m_nRound % (value * 2) == 1. Outside immediate
        /// battles the right team acts on odd rounds, so value 2 fires on its 1st, 3rd and 5th
        /// turns (rounds 1, 5, 9). Poison, silence and sleep hit only the right team's active
        /// heroes while it acts; resist effects reach both teams. Each SkillBuff call still draws a
        /// random number.
        /// </summary>
        public void MapBuff()
        {
            _MAPDATA_ data = _GAMEDATA_<uint, _MAPDATA_>.GetData(this.m_uMapID);
            if (data == null)
            {
                return;
            }
            if (((data.poison > 0) && (this.cActTeam == TeamIndex(false))) && ((this.m_nRound % (data.poison * 2)) == 1))
            {
                foreach (CHero hero in this.m_Teams[this.cActTeam].m_Heros.Values)
                {
                    // Only active slots count: act slot 0 and the two sub slots are skipped, here
                    // and in every loop below.
                    if (((hero != null) && (hero.m_ActPos != 0)) && ((hero.m_ActPos != CTeamPos.Sub_1) && (hero.m_ActPos != CTeamPos.Sub_2)))
                    {
                        this.SkillBuff(_BUFFDATA_.MapPoison, 1f, hero, hero, 0f, false, true);
                    }
                }
            }
            if ((data.resistPoison > 0) && ((this.m_nRound % (data.resistPoison * 2)) == 1))
            {
                foreach (CHero hero2 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                {
                    if (((hero2 != null) && (hero2.m_ActPos != 0)) && ((hero2.m_ActPos != CTeamPos.Sub_1) && (hero2.m_ActPos != CTeamPos.Sub_2)))
                    {
                        this.SkillBuff(_BUFFDATA_.MapResistPoison, 1f, hero2, hero2, 0f, false, true);
                    }
                }
                foreach (CHero hero3 in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                {
                    if (((hero3 != null) && (hero3.m_ActPos != 0)) && ((hero3.m_ActPos != CTeamPos.Sub_1) && (hero3.m_ActPos != CTeamPos.Sub_2)))
                    {
                        this.SkillBuff(_BUFFDATA_.MapResistPoison, 1f, hero3, hero3, 0f, false, true);
                    }
                }
            }
            if ((data.resistDizzy > 0) && ((this.m_nRound % (data.resistDizzy * 2)) == 1))
            {
                foreach (CHero hero4 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                {
                    if (((hero4 != null) && (hero4.m_ActPos != 0)) && ((hero4.m_ActPos != CTeamPos.Sub_1) && (hero4.m_ActPos != CTeamPos.Sub_2)))
                    {
                        this.SkillBuff(_BUFFDATA_.MapResistDizzy, 1f, hero4, hero4, 0f, false, true);
                    }
                }
                foreach (CHero hero5 in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                {
                    if (((hero5 != null) && (hero5.m_ActPos != 0)) && ((hero5.m_ActPos != CTeamPos.Sub_1) && (hero5.m_ActPos != CTeamPos.Sub_2)))
                    {
                        this.SkillBuff(_BUFFDATA_.MapResistDizzy, 1f, hero5, hero5, 0f, false, true);
                    }
                }
            }
            // A map with resistSilent never applies silence, since the silence branch is the else
            // of this one. Sleep below follows the same rule.
            if (data.resistSilent > 0)
            {
                if ((this.m_nRound % (data.resistSilent * 2)) == 1)
                {
                    foreach (CHero hero6 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                    {
                        if (((hero6 != null) && (hero6.m_ActPos != 0)) && ((hero6.m_ActPos != CTeamPos.Sub_1) && (hero6.m_ActPos != CTeamPos.Sub_2)))
                        {
                            this.SkillBuff(_BUFFDATA_.MapResistSilent, 1f, hero6, hero6, 0f, false, true);
                        }
                    }
                    foreach (CHero hero7 in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                    {
                        if (((hero7 != null) && (hero7.m_ActPos != 0)) && ((hero7.m_ActPos != CTeamPos.Sub_1) && (hero7.m_ActPos != CTeamPos.Sub_2)))
                        {
                            this.SkillBuff(_BUFFDATA_.MapResistSilent, 1f, hero7, hero7, 0f, false, true);
                        }
                    }
                }
            }
            else if (((data.silent > 0) && (this.cActTeam == TeamIndex(false))) && ((this.m_nRound % (data.silent * 2)) == 1))
            {
                foreach (CHero hero8 in this.m_Teams[this.cActTeam].m_Heros.Values)
                {
                    if (((hero8 != null) && (hero8.m_ActPos != 0)) && ((hero8.m_ActPos != CTeamPos.Sub_1) && (hero8.m_ActPos != CTeamPos.Sub_2)))
                    {
                        this.SkillBuff(_BUFFDATA_.MapSilent, 1f, hero8, hero8, 0f, false, true);
                    }
                }
            }
            if (data.resistSleep > 0)
            {
                if ((this.m_nRound % (data.resistSleep * 2)) == 1)
                {
                    foreach (CHero hero9 in this.m_Teams[TeamIndex(false)].m_Heros.Values)
                    {
                        if (((hero9 != null) && (hero9.m_ActPos != 0)) && ((hero9.m_ActPos != CTeamPos.Sub_1) && (hero9.m_ActPos != CTeamPos.Sub_2)))
                        {
                            this.SkillBuff(_BUFFDATA_.MapResistSleep, 1f, hero9, hero9, 0f, false, true);
                        }
                    }
                    foreach (CHero hero10 in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                    {
                        if (((hero10 != null) && (hero10.m_ActPos != 0)) && ((hero10.m_ActPos != CTeamPos.Sub_1) && (hero10.m_ActPos != CTeamPos.Sub_2)))
                        {
                            this.SkillBuff(_BUFFDATA_.MapResistSleep, 1f, hero10, hero10, 0f, false, true);
                        }
                    }
                }
            }
            else if (((data.sleep > 0) && (this.cActTeam == TeamIndex(false))) && ((this.m_nRound % (data.sleep * 2)) == 1))
            {
                foreach (CHero hero11 in this.m_Teams[this.cActTeam].m_Heros.Values)
                {
                    if (((hero11 != null) && (hero11.m_ActPos != 0)) && ((hero11.m_ActPos != CTeamPos.Sub_1) && (hero11.m_ActPos != CTeamPos.Sub_2)))
                    {
                        this.SkillBuff(_BUFFDATA_.MapSleep, 1f, hero11, hero11, 0f, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Per-turn buff tick for the acting team's living heroes. HP and SP change by the buff
        /// totals, then every timed buff loses one turn, and expired buffs are removed and
        /// reported. Buffs with nBuffDur of 0 or less are not timed and stay. CalcBuffAttr rebuilds
        /// the totals only at the end, so the tick uses the totals from before expiry.
        /// </summary>
        public void CheckBuff()
        {
            foreach (CHero hero in this.m_Teams[this.cActTeam].m_Heros.Values)
            {
                if ((hero != null) && (hero.nHP > 0))
                {
                    // The HP change is skipped in rounds 1 and 2 of a wave whose id ends in 1,
                    // such as 20011301. From round 3, or on any other wave, it applies.
                    if ((this.m_nRound > 2) || ((this.m_uWaveID % 10) != 1))
                    {
                        if (hero.m_BuffAttr.nHPAdd != 0)
                        {
                            // In hit-wall mode, negative ticks on left heroes add to
                            // nHitWallInjure and their HP stays as it was.
                            if (bisHitWall && ((hero.m_BuffAttr.nHPAdd < 0) && (hero.m_cTeam == TeamIndex(true))))
                            {
                                nHitWallInjure += -hero.m_BuffAttr.nHPAdd;
                            }
                            if (!bisHitWall)
                            {
                                hero.nHP += hero.m_BuffAttr.nHPAdd;
                            }
                            if (hero.nHP < 0)
                            {
                                hero.nHP = 0;
                            }
                            if (hero.nHP > hero.nHPMax)
                            {
                                hero.nHP = hero.nHPMax;
                            }
                            // The shown value is the full tick even when the clamp cut it short: a
                            // 300 heal on a hero 50 HP below max still shows 300.
                            bool flag = hero.m_BuffAttr.nHPAdd < 0;
                            int nVal = flag ? -hero.m_BuffAttr.nHPAdd : hero.m_BuffAttr.nHPAdd;
                            // CheckHeroHP runs only when an HP tick happened, and reacts only when
                            // HP is exactly 0 after the clamp.
                            this.CheckHeroHP(hero, 0f);
                            this.ShowValText(0f, 0f, flag ? ValTextType.BUFF_DMG : ValTextType.HP_RECOVER, nVal, hero, false, hero);
                        }
                    }
                    _MAPDATA_ data = _GAMEDATA_<uint, _MAPDATA_>.GetData(this.m_uMapID);
                    // SP ticks are off on maps with nosp set. Otherwise the change is clamped to
                    // 0..nSPMax.
                    if (((data == null) || (data.nosp == 0)) && (hero.m_BuffAttr.nSPAdd != 0))
                    {
                        hero.nSP += hero.m_BuffAttr.nSPAdd;
                        if (hero.nSP > hero.nSPMax)
                        {
                            hero.nSP = hero.nSPMax;
                        }
                        if (hero.nSP < 0)
                        {
                            hero.nSP = 0;
                        }
                        this.ShowValText(0f, 0f, ValTextType.SP_RECOVER, hero.m_BuffAttr.nSPAdd, hero, false, hero);
                    }
                    // Keys are copied first because standard .NET collections do not allow
                    // removing entries while they are being enumerated.
                    uint[] numArray = Enumerable.ToArray<uint>(hero.m_Buffs.Keys);
                    for (int i = 0; i < numArray.Length; i++)
                    {
                        uint xid = numArray[i];
                        CBuff buff = hero.m_Buffs[xid];
                        if (buff == null)
                        {
                            hero.m_Buffs.Remove(xid);
                        }
                        else if (buff.BuffData.nBuffDur > 0)
                        {
                            buff.nDurTime--;
                            if (buff.nDurTime <= 0)
                            {
                                hero.m_Buffs.Remove(xid);
                                // Buffs of type 20 and type 0x15 (21) also keep an entry in
                                // m_EscRates or m_OffsetRates under the same id, and that entry is
                                // removed along with the buff.
                                if (buff.BuffData.cBuffType == 20)
                                {
                                    hero.m_EscRates.Remove(xid);
                                }
                                if (buff.BuffData.cBuffType == 0x15)
                                {
                                    hero.m_OffsetRates.Remove(xid);
                                }
                                this.BuffEffect(hero, xid, false, false, 0f);
                            }
                        }
                    }
                    hero.CalcBuffAttr();
                }
            }
        }

        /// <summary>
        /// Removes control debuffs the hero now resists: dizzy, stone, silence, sleep, and
        /// HP_RECOVERY buffs that IsHpRecovery does not list, which count as poison. TeamAction
        /// runs it on the acting team's living heroes when the team's bNoAct is set. Unlike
        /// CheckBuff, it does not touch durations.
        /// </summary>
        public void ResistBuff()
        {
            foreach (CHero hero in this.m_Teams[this.cActTeam].m_Heros.Values)
            {
                if ((hero != null) && (hero.nHP > 0))
                {
                    uint[] numArray = Enumerable.ToArray<uint>(hero.m_Buffs.Keys);
                    for (int i = 0; i < numArray.Length; i++)
                    {
                        uint xid = numArray[i];
                        CBuff buff = hero.m_Buffs[xid];
                        if (buff == null)
                        {
                            hero.m_Buffs.Remove(xid);
                            continue;
                        }
                        bool bResist = false;
                        switch ((_BUFFDATA_.BuffType) buff.BuffData.cBuffType)
                        {
                            case _BUFFDATA_.BuffType.DIZZY:
                                bResist = hero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_DIZZY);
                                break;

                            case _BUFFDATA_.BuffType.STONE:
                                bResist = hero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_STONE);
                                break;

                            case _BUFFDATA_.BuffType.SILENT:
                                bResist = hero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_SILENT);
                                break;

                            case _BUFFDATA_.BuffType.SLEEP:
                                bResist = hero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_SLEEP);
                                break;

                            // HP_RECOVERY buffs not listed by IsHpRecovery are checked against
                            // poison resistance. SkillBuff uses the same rule.
                            case _BUFFDATA_.BuffType.HP_RECOVERY:
                                if (!_BUFFDATA_.IsHpRecovery(buff.BuffData.id))
                                {
                                    bResist = hero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_POISON);
                                }
                                break;
                        }
                        if (bResist)
                        {
                            hero.m_Buffs.Remove(xid);
                            this.BuffEffect(hero, xid, false, false, 0f);
                        }
                    }
                    hero.CalcBuffAttr();
                }
            }
        }

        /// <summary>
        /// Presentation hook with no body here. AddHero and CreateAddendumBoss call it for each new
        /// hero.
        /// </summary>
        public virtual void BattleAddUnit(CHero aHero)
        {
        }

        /// <summary>
        /// Hook called by CheckState after CheckTurn has switched sides. bLeft is true when the
        /// left team now acts.
        /// </summary>
        public virtual void BattleChangeTurn(bool bLeft)
        {
        }

        /// <summary>
        /// Called by WaveEnd when the left team wins. With logging on, a Lose header is put in
        /// front of the log.
        /// </summary>
        public virtual void BattleLose()
        {
            if (this.m_BattleDebugLog)
            {
                this.m_Log = "Lose:\n" + this.m_Log;
            }
        }

        /// <summary>
        /// Called after a new wave is set up, by the map, challenge, hit-wall and boss-fight starts
        /// and by WaveEnd.
        /// </summary>
        public virtual void BattleNextWave()
        {
            if (this.m_BattleDebugLog)
            {
                this.m_Log = this.m_Log + "BattleNextWave\n";
            }
        }

        /// <summary>
        /// Hook that WaveEnd calls with false as the wave stops.
        /// </summary>
        public virtual void BattlePlay(bool bStart)
        {
        }

        public virtual void BattleReBirth()
        {
            if (this.m_BattleDebugLog)
            {
                this.m_Log = this.m_Log + "BattleReBirth\n";
            }
        }

        /// <summary>
        /// Hook called once per successful skill, with only the heroes on whom the skill took
        /// effect.
        /// </summary>
        public virtual void BattleSkillAct(CSkill ActSkill, CHero ActHero, CHero[] TargetHeros)
        {
        }

        public virtual void BattleTeamClear(byte t_cTeam)
        {
        }

        /// <summary>
        /// Hook called by CheckSubHero for each fallen active hero. bFound tells whether a sub hero
        /// took its place.
        /// </summary>
        public virtual void BattleUnitUISetDead(byte t_cTeam, CTeamPos o_TeamPos, bool bFound, float fDelay)
        {
        }

        public virtual void BattleWin()
        {
            if (this.m_BattleDebugLog)
            {
                this.m_Log = "Win:\n" + this.m_Log;
            }
        }

        public virtual void BubbleEffect(float fDelay, float fHitSec, CBubble bubble, CHero hero)
        {
            if (this.m_BattleDebugLog)
            {
                this.m_Log = this.m_Log + "BubbleEffect\tbubble:" + bubble.type.ToString() + " id" + bubble.id + " create:" + bubble.create + "\n";
            }
        }

        /// <summary>
        /// Hook called whenever a buff is added (bShow true) or removed (false). bPassive marks
        /// passive and enemy-passive buffs. The body here only logs.
        /// </summary>
        public virtual void BuffEffect(CHero ActHero, uint uBuffID, bool bShow, bool bPassive, float fDelay)
        {
            if (this.m_BattleDebugLog)
            {
                string str = string.Format("{0} {1}Buff:{3}\t{2}", new object[] { bShow ? "add" : "del", bPassive ? "Pass" : string.Empty, _BUFFDATA_.GetDebugName(uBuffID), ActHero.GetDebugInfo() });
                this.m_Log = this.m_Log + str + "\n";
            }
        }

        /// <summary>
        /// Death handling, which runs only when HP is exactly 0, so callers clamp HP to 0 first. It
        /// calls AntiDeBuff on the fallen hero and lets CheckSubHero bring in a sub hero. It then
        /// rebuilds the team's passives, because the line-up that pair skills and row passives
        /// depend on has changed.
        /// </summary>
        public void CheckHeroHP(CHero hero, float fDelay)
        {
            if (hero.nHP == 0)
            {
                if (this.m_BattleDebugLog)
                {
                    string str = string.Format("Died:{0}", hero.GetDebugInfo());
                    this.m_Log = this.m_Log + str + "\n";
                }
                hero.AntiDeBuff();
                this.CheckSubHero(hero, fDelay);
                this.TeamPassiveSkillBuff(hero.m_cTeam);
            }
        }

        /// <summary>
        /// Replaces a fallen hero in an active slot with the first living sub hero still in its sub
        /// slot, Sub_1 before Sub_2. The sub hero takes over the fallen hero's act slot, the sub
        /// slot is emptied, and the fallen hero's act slot becomes None. Returns whether a swap
        /// happened. Either way, BattleUnitUISetDead is told about the fallen hero.
        /// </summary>
        public bool CheckSubHero(CHero DeadHero, float fDelay)
        {
            if (DeadHero == null)
            {
                return false;
            }
            if (DeadHero.m_ActPos == 0)
            {
                return false;
            }
            if (DeadHero.m_ActPos == CTeamPos.Sub_1)
            {
                return false;
            }
            if (DeadHero.m_ActPos == CTeamPos.Sub_2)
            {
                return false;
            }
            if (DeadHero.nHP > 0)
            {
                return false;
            }
            bool flag = false;
            if (!flag && this.m_Teams[DeadHero.m_cTeam].m_Heros.ContainsKey(CTeamPos.Sub_1))
            {
                CHero hero = this.m_Teams[DeadHero.m_cTeam].m_Heros[CTeamPos.Sub_1];
                if (((hero != null) && (hero.nHP > 0)) && (hero.m_ActPos == CTeamPos.Sub_1))
                {
                    this.UnitUIChangeHero(hero.m_cTeam, DeadHero.TeamPos, hero);
                    // m_HeroActPos is rewritten before m_ActPos changes, because both writes still
                    // need the old slot values.
                    this.m_Teams[DeadHero.m_cTeam].m_HeroActPos[DeadHero.m_ActPos] = hero.TeamPos;
                    this.m_Teams[DeadHero.m_cTeam].m_HeroActPos[hero.m_ActPos] = CTeamPos.None;
                    hero.m_ActPos = DeadHero.m_ActPos;
                    DeadHero.m_ActPos = CTeamPos.None;
                    flag = true;
                    this.SwitchHeroPos(hero, 1f, fDelay);
                }
            }
            // Sub_2 is tried only if Sub_1 did not take the slot.
            if (!flag && this.m_Teams[DeadHero.m_cTeam].m_Heros.ContainsKey(CTeamPos.Sub_2))
            {
                CHero hero2 = this.m_Teams[DeadHero.m_cTeam].m_Heros[CTeamPos.Sub_2];
                if (((hero2 != null) && (hero2.nHP > 0)) && (hero2.m_ActPos == CTeamPos.Sub_2))
                {
                    this.UnitUIChangeHero(hero2.m_cTeam, DeadHero.TeamPos, hero2);
                    this.m_Teams[DeadHero.m_cTeam].m_HeroActPos[DeadHero.m_ActPos] = hero2.TeamPos;
                    this.m_Teams[DeadHero.m_cTeam].m_HeroActPos[hero2.m_ActPos] = CTeamPos.None;
                    hero2.m_ActPos = DeadHero.m_ActPos;
                    DeadHero.m_ActPos = CTeamPos.None;
                    flag = true;
                    this.SwitchHeroPos(hero2, 1f, fDelay);
                }
            }
            this.BattleUnitUISetDead(DeadHero.m_cTeam, DeadHero.TeamPos, flag, fDelay);
            return flag;
        }

        /// <summary>
        /// Entry point for every command. REBIRTH is handled first, even between waves, and every
        /// other command needs bActive. Skill-cast toggles, position switches and bubble touches
        /// run next with no turn or animation gate. Every other command then passes the switching,
        /// cut-in and CheckState gates, and only HERO_ATK can be accepted after them. Accepted
        /// commands are appended to m_TeamCmd and followed by CheckState.
        /// </summary>
        public bool TeamAction(TeamCmd aTeamCmd)
        {
            if (aTeamCmd == null)
            {
                return false;
            }
            if (this.m_BattleDebugLog)
            {
                string info = aTeamCmd.GetDebugInfo();
                this.m_Log = this.m_Log + info + "\n";
            }
            if (aTeamCmd.BCmd == BattleCmd.REBIRTH)
            {
                if (this.CmdReBirth())
                {
                    this.m_TeamCmd.Add(new TeamCmd(BattleCmd.REBIRTH));
                    if (this.m_BattleDebugLog)
                    {
                        this.m_Log = this.m_Log + "TeamCmdVerify:true\t" + new TeamCmd(BattleCmd.REBIRTH).GetDebugInfo() + "\n";
                    }
                    // Berserk timing restarts from this round. CmdReBirth has just reset m_nRound,
                    // normally to 1.
                    this.m_nReBirthRound = this.m_nRound;
                    this.BattleReBirth();
                    if (this.m_Teams.ContainsKey(TeamIndex(true)))
                    {
                        CTeam enemyTeam = this.m_Teams[TeamIndex(true)];
                        if (enemyTeam != null)
                        {
                            // The berserk passive is taken off every left hero and both of its
                            // buff ids are reported as removed, so a rebirth also ends berserk.
                            foreach (CHero hero in enemyTeam.m_Heros.Values)
                            {
                                CSkill berserk = new CSkill(_SKILLDATA_.BerserkID);
                                enemyTeam.RemovePassiveSkillBuff(berserk, hero);
                                if (berserk.SkillData.uBuff1 > 0)
                                {
                                    this.BuffEffect(hero, berserk.SkillData.uBuff1, false, true, 0f);
                                }
                                if (berserk.SkillData.uBuff2 > 0)
                                {
                                    this.BuffEffect(hero, berserk.SkillData.uBuff2, false, true, 0f);
                                }
                            }
                        }
                    }
                    return true;
                }
                if (this.m_BattleDebugLog)
                {
                    StringBuilder builder = new StringBuilder(this.m_Log);
                    builder.Length -= 2;
                    builder.Append("failed(CmdReBirth)\n");
                    this.m_Log = builder.ToString();
                }
                return false;
            }
            if (!this.bActive)
            {
                if (this.m_BattleDebugLog)
                {
                    StringBuilder builder2 = new StringBuilder(this.m_Log);
                    builder2.Length -= 2;
                    builder2.Append("failed(!bActive)\n");
                    this.m_Log = builder2.ToString();
                }
                return false;
            }
            CHero actHero = null;
            CTeam team = null;
            bool bActed = false;
            // None of these three checks that the command's team is the acting team, and none
            // spends a team hero's action, so they are accepted on either side's turn.
            if (((aTeamCmd.BCmd == BattleCmd.HERO_SKILL_CAST) || (aTeamCmd.BCmd == BattleCmd.HERO_SWITCH_POS)) || (aTeamCmd.BCmd == BattleCmd.TOUCH_BUBBLE))
            {
                if (this.m_Teams.ContainsKey(aTeamCmd.cActTeam))
                {
                    team = this.m_Teams[aTeamCmd.cActTeam];
                    if ((team != null) && team.m_Heros.ContainsKey(aTeamCmd.ActTeamPos))
                    {
                        actHero = team.m_Heros[aTeamCmd.ActTeamPos];
                    }
                }
                switch (aTeamCmd.BCmd)
                {
                    case BattleCmd.HERO_SKILL_CAST:
                        bActed = this.CmdHeroSkillCast(actHero);
                        break;

                    case BattleCmd.HERO_SWITCH_POS:
                        bActed = this.CmdHeroSwitchPos(actHero, aTeamCmd.cTargetTeam, aTeamCmd.TargetTeamPos);
                        break;

                    case BattleCmd.TOUCH_BUBBLE:
                        bActed = this.CmdTouchBubble(aTeamCmd.bubbleIndex);
                        break;
                }
                if (bActed)
                {
                    this.m_TeamCmd.Add(aTeamCmd);
                    if (this.m_BattleDebugLog)
                    {
                        this.m_Log = this.m_Log + "TeamCmdVerify:true\t" + aTeamCmd.GetDebugInfo() + "\n";
                    }
                    this.CheckState();
                    return true;
                }
                if (this.m_BattleDebugLog)
                {
                    StringBuilder builder3 = new StringBuilder(this.m_Log);
                    builder3.Length -= 2;
                    builder3.Append("failed(!bActed)\n");
                    this.m_Log = builder3.ToString();
                }
                return false;
            }
            // Any hero still switching or playing a cut-in blocks the attack.
            if (this.bHeroSwitching && (aTeamCmd.BCmd != BattleCmd.HERO_SWITCH_POS))
            {
                if (this.m_BattleDebugLog)
                {
                    StringBuilder builder4 = new StringBuilder(this.m_Log);
                    builder4.Length -= 2;
                    builder4.Append("failed(bHeroSwitching)\n");
                    this.m_Log = builder4.ToString();
                }
                return false;
            }
            if (this.bHeroCutIning)
            {
                if (this.m_BattleDebugLog)
                {
                    StringBuilder builder5 = new StringBuilder(this.m_Log);
                    builder5.Length -= 2;
                    builder5.Append("failed(bHeroCutIning)\n");
                    this.m_Log = builder5.ToString();
                }
                return false;
            }
            // Pending checks run before the attack. If one of them ended the wave or handed over
            // the turn, the attack is dropped.
            if (this.CheckState())
            {
                return false;
            }
            if (this.m_Teams.ContainsKey(this.cActTeam))
            {
                team = this.m_Teams[this.cActTeam];
                // When the acting team's bNoAct is set, ResistBuff runs first, so debuffs the
                // heroes now resist are gone before the attack is judged.
                if ((team != null) && team.bNoAct)
                {
                    this.ResistBuff();
                }
            }
            if (this.m_Teams.ContainsKey(aTeamCmd.cActTeam))
            {
                team = this.m_Teams[aTeamCmd.cActTeam];
                if ((team != null) && team.m_Heros.ContainsKey(aTeamCmd.ActTeamPos))
                {
                    actHero = team.m_Heros[aTeamCmd.ActTeamPos];
                }
            }
            if (aTeamCmd.BCmd == BattleCmd.HERO_ATK)
            {
                bActed = this.CmdHeroAtk(actHero);
            }
            if (bActed)
            {
                // Only the first accepted attack of a turn clears m_bTurnStart.
                if (this.m_bTurnStart && (aTeamCmd.BCmd == BattleCmd.HERO_ATK))
                {
                    this.m_bTurnStart = false;
                }
                this.m_TeamCmd.Add(aTeamCmd);
                if (this.m_BattleDebugLog)
                {
                    this.m_Log = this.m_Log + "TeamCmdVerify:true\t" + aTeamCmd.GetDebugInfo() + "\n";
                }
                this.CheckState();
                return true;
            }
            if (this.m_BattleDebugLog)
            {
                StringBuilder builder6 = new StringBuilder(this.m_Log);
                builder6.Length -= 2;
                builder6.Append("failed(!bActed)\n");
                this.m_Log = builder6.ToString();
            }
            return false;
        }

        /// <summary>
        /// Active-skill path for CmdHeroAtk. The hero must be on the acting team, idle, free of
        /// dizzy, stone, sleep and silence, have an action left, be in an active slot and be alive.
        /// AFSkill is used when bFront is set, ARSkill otherwise. Only type 1 (active) skills pass,
        /// and ActHeroSkill then requires full SP.
        /// </summary>
        public bool CmdHeroASkill(CHero ActHero)
        {
            if (ActHero == null)
            {
                return false;
            }
            if (ActHero.m_cTeam != this.cActTeam)
            {
                return false;
            }
            if (ActHero.bActing)
            {
                return false;
            }
            if (ActHero.bSwitching)
            {
                return false;
            }
            if (ActHero.bDizzy)
            {
                return false;
            }
            if (ActHero.bStone)
            {
                return false;
            }
            if (ActHero.bSleep)
            {
                return false;
            }
            if (ActHero.bSilent)
            {
                return false;
            }
            if (ActHero.nActCnt <= 0)
            {
                return false;
            }
            if (ActHero.m_ActPos == 0)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_1)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_2)
            {
                return false;
            }
            if (ActHero.nHP <= 0)
            {
                return false;
            }
            CSkill aSkill = null;
            if (ActHero.bFront)
            {
                aSkill = ActHero.AFSkill;
            }
            else
            {
                aSkill = ActHero.ARSkill;
            }
            if (aSkill == null)
            {
                return false;
            }
            if (aSkill.SkillData == null)
            {
                return false;
            }
            if (aSkill.SkillData.cType != 1)
            {
                return false;
            }
            return this.ActHeroSkill(ActHero, aSkill);
        }

        /// <summary>
        /// Resolves an attack command into one skill use, trying in order: a boss special skill for
        /// this round; the row's active skill when it is queued or the team auto-casts and SP is
        /// full; finally the normal skill. Silence is not checked here, so a silenced hero still
        /// reaches the normal attack, while CmdHeroASkill refuses the active skill.
        /// </summary>
        public bool CmdHeroAtk(CHero ActHero)
        {
            if (ActHero == null)
            {
                return false;
            }
            if (ActHero.m_cTeam != this.cActTeam)
            {
                return false;
            }
            if (ActHero.bActing)
            {
                return false;
            }
            if (ActHero.bSwitching)
            {
                return false;
            }
            if (ActHero.bDizzy)
            {
                return false;
            }
            if (ActHero.bStone)
            {
                return false;
            }
            if (ActHero.bSleep)
            {
                return false;
            }
            if (ActHero.nActCnt <= 0)
            {
                return false;
            }
            if (ActHero.m_ActPos == 0)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_1)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_2)
            {
                return false;
            }
            if (ActHero.nHP <= 0)
            {
                return false;
            }
            bool flag = false;
            CSkill aSkill = null;
            if (ActHero.bFront)
            {
                aSkill = ActHero.AFSkill;
            }
            else
            {
                aSkill = ActHero.ARSkill;
            }
            // A boss hero may have one special skill per exchange, indexed by m_nRound / 2, so
            // rounds 4 and 5 both use entry 2. It replaces AFSkill for good. When it is queued or
            // auto-cast (auto-cast is ignored in immediate battles), it fires with SP raised to
            // max for the cast. After a successful cast, SP goes back to the saved value.
            if ((ActHero.m_BossData != null) && (ActHero.m_BossData.uSpecialSkills[this.m_nRound / 2] != 0))
            {
                ActHero.AFSkill = new CSkill(ActHero.m_BossData.uSpecialSkills[this.m_nRound / 2]);
                aSkill = new CSkill(ActHero.m_BossData.uSpecialSkills[this.m_nRound / 2]);
                int num = ActHero.nSP;
                bool flag2 = false;
                if ((this.battleType != BattleType.IMMEDIATE) && this.m_Teams.ContainsKey(ActHero.m_cTeam))
                {
                    CTeam team = this.m_Teams[ActHero.m_cTeam];
                    if (team != null)
                    {
                        flag2 = team.bAutoCast;
                    }
                }
                if (aSkill.bCast || flag2)
                {
                    ActHero.nSP = ActHero.nSPMax;
                    this.UpdateSP(ActHero.TeamPos, ActHero.m_ActPos);
                    flag = this.ActHeroSkill(ActHero, aSkill);
                }
                if (flag)
                {
                    ActHero.nSP = num;
                    this.UpdateSP(ActHero.TeamPos, ActHero.m_ActPos);
                    aSkill.bCast = false;
                    return true;
                }
            }
            // A queued or auto-cast active skill needs full SP. A normal attack follows when the
            // active skill did not fire.
            if (aSkill != null)
            {
                bool flag3 = false;
                if (this.m_Teams.ContainsKey(ActHero.m_cTeam))
                {
                    CTeam team2 = this.m_Teams[ActHero.m_cTeam];
                    if (team2 != null)
                    {
                        flag3 = team2.bAutoCast;
                    }
                }
                if ((aSkill.bCast || flag3) && (ActHero.nSP >= ActHero.nSPMax))
                {
                    flag = this.CmdHeroASkill(ActHero);
                }
            }
            if (flag)
            {
                aSkill.bCast = false;
                return true;
            }
            return this.CmdHeroNormal(ActHero);
        }

        /// <summary>
        /// Normal-attack path: the same gates as CmdHeroASkill except silence, then NSkill must be
        /// a type 0 (normal) skill. Normal skills cost no SP, and a hit earns the attacker one, as
        /// CostSkillSp shows.
        /// </summary>
        public bool CmdHeroNormal(CHero ActHero)
        {
            if (ActHero == null)
            {
                return false;
            }
            if (ActHero.m_cTeam != this.cActTeam)
            {
                return false;
            }
            if (ActHero.bActing)
            {
                return false;
            }
            if (ActHero.bSwitching)
            {
                return false;
            }
            if (ActHero.bDizzy)
            {
                return false;
            }
            if (ActHero.bStone)
            {
                return false;
            }
            if (ActHero.bSleep)
            {
                return false;
            }
            if (ActHero.nActCnt <= 0)
            {
                return false;
            }
            if (ActHero.m_ActPos == 0)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_1)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_2)
            {
                return false;
            }
            if (ActHero.nHP <= 0)
            {
                return false;
            }
            CSkill aSkill = ActHero.NSkill;
            if (aSkill == null)
            {
                return false;
            }
            if (aSkill.SkillData == null)
            {
                return false;
            }
            if (aSkill.SkillData.cType != 0)
            {
                return false;
            }
            return this.ActHeroSkill(ActHero, aSkill);
        }

        /// <summary>
        /// Toggles the queued state of the hero's row skill. Queuing needs full SP but spends none
        /// yet, and a second command clears the queue. The only checks are for an alive hero in an
        /// active slot, so a skill can be queued during the other team's turn.
        /// </summary>
        public bool CmdHeroSkillCast(CHero ActHero)
        {
            if (ActHero == null)
            {
                return false;
            }
            if (ActHero.m_ActPos == 0)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_1)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_2)
            {
                return false;
            }
            if (ActHero.nHP <= 0)
            {
                return false;
            }
            CSkill aSkill = null;
            if (ActHero.bFront)
            {
                aSkill = ActHero.AFSkill;
            }
            else
            {
                aSkill = ActHero.ARSkill;
            }
            if (aSkill == null)
            {
                return false;
            }
            if (aSkill.SkillData == null)
            {
                return false;
            }
            if (aSkill.SkillData.cType != 1)
            {
                return false;
            }
            if (!aSkill.bCast)
            {
                if (this.CostSkillSp(ActHero, aSkill, false))
                {
                    aSkill.bCast = true;
                    return true;
                }
            }
            else
            {
                aSkill.bCast = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the hero into another main act slot of its own team. The hero holding that slot,
        /// if any, takes the mover's old slot. Moving to an empty slot is refused, because the
        /// target slot must map to a TeamPos. Both heroes must be free of action, dizzy, stone and
        /// sleep, and the mover must be alive in an active slot. The move costs no action, and
        /// passives are rebuilt at the end because row-based passives depend on the slots.
        /// </summary>
        public bool CmdHeroSwitchPos(CHero ActHero, byte cTargetTeam, CTeamPos TargetActPos)
        {
            if (ActHero == null)
            {
                return false;
            }
            if (ActHero.m_cTeam != cTargetTeam)
            {
                return false;
            }
            if (TargetActPos == 0)
            {
                return false;
            }
            if (TargetActPos == CTeamPos.Sub_1)
            {
                return false;
            }
            if (TargetActPos == CTeamPos.Sub_2)
            {
                return false;
            }
            if (ActHero.m_ActPos == TargetActPos)
            {
                return false;
            }
            CTeam team = null;
            CHero hero = null;
            CTeamPos team2 = CTeamPos.None;
            if (this.m_Teams.ContainsKey(cTargetTeam))
            {
                team = this.m_Teams[cTargetTeam];
            }
            if (team == null)
            {
                return false;
            }
            team2 = team.m_HeroActPos[TargetActPos];
            if (team2 == 0)
            {
                return false;
            }
            if (team.m_Heros.ContainsKey(team2))
            {
                hero = team.m_Heros[team2];
            }
            if (ActHero == null)
            {
                return false;
            }
            if (ActHero.bActing)
            {
                return false;
            }
            if (ActHero.bDizzy)
            {
                return false;
            }
            if (ActHero.bStone)
            {
                return false;
            }
            if (ActHero.bSleep)
            {
                return false;
            }
            if (ActHero.m_ActPos == 0)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_1)
            {
                return false;
            }
            if (ActHero.m_ActPos == CTeamPos.Sub_2)
            {
                return false;
            }
            if (ActHero.nHP <= 0)
            {
                return false;
            }
            // A queued cast survives the move. The flags are read, cleared on both row skills, and
            // set again after the swap on the skill matching bFront after the move. A rear hero
            // with ARSkill queued that moves to the front ends with AFSkill queued.
            bool bCast = false;
            if (ActHero.bFront)
            {
                bCast = ActHero.AFSkill.bCast;
            }
            else
            {
                bCast = ActHero.ARSkill.bCast;
            }
            if (ActHero.AFSkill != null)
            {
                ActHero.AFSkill.bCast = false;
            }
            if (ActHero.ARSkill != null)
            {
                ActHero.ARSkill.bCast = false;
            }
            if (hero != null)
            {
                if (hero.bActing)
                {
                    return false;
                }
                if (hero.bDizzy)
                {
                    return false;
                }
                if (hero.bStone)
                {
                    return false;
                }
                if (hero.bSleep)
                {
                    return false;
                }
                bool flag2 = false;
                if (hero.bFront)
                {
                    flag2 = hero.AFSkill.bCast;
                }
                else
                {
                    flag2 = hero.ARSkill.bCast;
                }
                if (hero.AFSkill != null)
                {
                    hero.AFSkill.bCast = false;
                }
                if (hero.ARSkill != null)
                {
                    hero.ARSkill.bCast = false;
                }
                // The slot map is updated first, using the mover's old m_ActPos, and then each
                // hero's own slot.
                team.m_HeroActPos[TargetActPos] = ActHero.TeamPos;
                team.m_HeroActPos[ActHero.m_ActPos] = team2;
                hero.m_ActPos = ActHero.m_ActPos;
                this.SwitchHeroPos(hero, 0.5f, 0f);
                ActHero.m_ActPos = TargetActPos;
                this.SwitchHeroPos(ActHero, 0.5f, 0f);
                if (flag2)
                {
                    if (hero.bFront)
                    {
                        hero.AFSkill.bCast = flag2;
                    }
                    else
                    {
                        hero.ARSkill.bCast = flag2;
                    }
                }
            }
            else
            {
                team.m_HeroActPos[TargetActPos] = ActHero.TeamPos;
                team.m_HeroActPos[ActHero.m_ActPos] = team2;
                ActHero.m_ActPos = TargetActPos;
                this.SwitchHeroPos(ActHero, 0.5f, 0f);
            }
            if (bCast)
            {
                if (ActHero.bFront)
                {
                    ActHero.AFSkill.bCast = bCast;
                }
                else
                {
                    ActHero.ARSkill.bCast = bCast;
                }
            }
            this.TeamPassiveSkillBuff(ActHero.m_cTeam);
            return true;
        }

        /// <summary>
        /// Restarts the right team when a rebirth is allowed at the current command count. The
        /// right team's heroes are snapshotted, the team is cleared and rebuilt from the snapshot
        /// as new CHero objects, and passives are rebuilt. The right team then gets a fresh first
        /// turn from round 1, with map buffs and a buff tick.
        /// </summary>
        public bool CmdReBirth()
        {
            byte key = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return false;
            }
            if (this.m_ReBirth.ContainsKey(this.m_TeamCmd.Count) && this.m_ReBirth[this.m_TeamCmd.Count])
            {
                CHeroData[] cHeroDatas = this.GetCHeroDatas(false);
                // SP of every left-team hero is set to 0 before the right team is rebuilt.
                foreach (CHero hero in this.m_Teams[1].m_Heros.Values)
                {
                    hero.nSP = 0;
                }
                this.TeamClear(key);
                // Each rebuilt hero goes through AddHero, which refuses any whose data is
                // incomplete.
                foreach (CHeroData data in cHeroDatas)
                {
                    this.AddHero(new CHero(data, key));
                }
                this.TeamPassiveSkillBuff(key);
                this.bActive = true;
                this.cActTeam = key;
                // The right team takes the turn with a fresh CTeam.Init, map buffs and a buff
                // tick, and the round count restarts at 1.
                if (this.m_Teams.ContainsKey(this.cActTeam))
                {
                    CTeam team = this.m_Teams[this.cActTeam];
                    if (team != null)
                    {
                        team.Init();
                        this.MapBuff();
                        this.CheckBuff();
                        this.m_nRound = 1;
                        this.m_bTurnStart = true;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies a dropped bubble. Colored bubbles give SP, 1 or 2 for the *2 kinds, to
        /// right-team active heroes of the matching attribute (red 1, green 2, blue 3). Heal and
        /// bomb bubbles cast their skill through ActHeroSkill, with a bare level-1 hero built here
        /// as the caster. A used or unknown id is refused. On nosp maps, colored bubbles do nothing
        /// but still count as touched.
        /// </summary>
        public bool CmdTouchBubble(int bubbleID)
        {
            byte key = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return false;
            }
            if (this.m_Bubbles.ContainsKey(bubbleID))
            {
                CBubble bubble = this.m_Bubbles[bubbleID];
                if (bubble.bAct)
                {
                    return false;
                }
                // The caster sits on the right team with ATK 1, crit chance 1, empty hero data and
                // full SP. Full SP lets an active-type bubble skill pass CostSkillSp. The heal and
                // bomb amounts come from the target's max HP, so the caster's attack does not
                // enter them.
                CHero aHero = new CHero(0, 1, CTeamPos.None, new TechBonus(), TeamIndex(false), 1);
                aHero.nSP = aHero.nSPMax;
                aHero.nATK = 1;
                aHero.m_BuffAttr = new CBuffAttr();
                aHero.nLevel = 1;
                aHero.fCRIT = 1f;
                aHero.XmlData = new _HERODATA_();
                _MAPDATA_ data = _GAMEDATA_<uint, _MAPDATA_>.GetData(this.m_uMapID);
                if (this.battleType == BattleType.CHALLENGE)
                {
                    this.m_TouchBubbleTimes++;
                }
                switch (bubble.type)
                {
                    case CBubble.BubbleType.RED:
                        if ((data != null) && (data.nosp != 0))
                        {
                            break;
                        }
                        foreach (CHero hero2 in this.m_Teams[key].m_Heros.Values)
                        {
                            if (((hero2 != null) && (hero2.m_ActPos != 0)) && ((hero2.m_ActPos != CTeamPos.Sub_1) && (hero2.m_ActPos != CTeamPos.Sub_2)))
                            {
                                int num = hero2.XmlData.cAttrib;
                                if (num == 1)
                                {
                                    // SP rises before the clamp, so the text shows 1 even when the
                                    // hero was already full.
                                    hero2.nSP++;
                                    this.ShowValText(0f, 0f, ValTextType.SP_RECOVER, 1, hero2, false, hero2);
                                    if (hero2.nSP > hero2.nSPMax)
                                    {
                                        hero2.nSP = hero2.nSPMax;
                                    }
                                    this.UpdateSPByBubble(hero2.TeamPos, hero2.m_ActPos, 1);
                                }
                            }
                        }
                        break;

                    case CBubble.BubbleType.GREEN:
                        if ((data == null) || (data.nosp == 0))
                        {
                            foreach (CHero hero3 in this.m_Teams[key].m_Heros.Values)
                            {
                                if (((hero3 != null) && (hero3.m_ActPos != 0)) && ((hero3.m_ActPos != CTeamPos.Sub_1) && (hero3.m_ActPos != CTeamPos.Sub_2)))
                                {
                                    int num2 = hero3.XmlData.cAttrib;
                                    if (num2 == 2)
                                    {
                                        hero3.nSP++;
                                        this.ShowValText(0f, 0f, ValTextType.SP_RECOVER, 1, hero3, false, hero3);
                                        if (hero3.nSP > hero3.nSPMax)
                                        {
                                            hero3.nSP = hero3.nSPMax;
                                        }
                                        this.UpdateSPByBubble(hero3.TeamPos, hero3.m_ActPos, 1);
                                    }
                                }
                            }
                        }
                        break;

                    case CBubble.BubbleType.BLUE:
                        if ((data != null) && (data.nosp != 0))
                        {
                            break;
                        }
                        foreach (CHero hero4 in this.m_Teams[key].m_Heros.Values)
                        {
                            if (((hero4 != null) && (hero4.m_ActPos != 0)) && ((hero4.m_ActPos != CTeamPos.Sub_1) && (hero4.m_ActPos != CTeamPos.Sub_2)))
                            {
                                int num3 = hero4.XmlData.cAttrib;
                                if (num3 == 3)
                                {
                                    hero4.nSP++;
                                    this.ShowValText(0f, 0f, ValTextType.SP_RECOVER, 1, hero4, false, hero4);
                                    if (hero4.nSP > hero4.nSPMax)
                                    {
                                        hero4.nSP = hero4.nSPMax;
                                    }
                                    this.UpdateSPByBubble(hero4.TeamPos, hero4.m_ActPos, 1);
                                }
                            }
                        }
                        break;

                    // Heal and bomb bubbles are marked used before the cast, so a cast that finds
                    // no target still uses the bubble up.
                    case CBubble.BubbleType.HEAL:
                        bubble.bAct = true;
                        return this.ActHeroSkill(aHero, new CSkill(_SKILLDATA_.BubbleHeal));

                    case CBubble.BubbleType.BOMB:
                        bubble.bAct = true;
                        return this.ActHeroSkill(aHero, new CSkill(_SKILLDATA_.BubbleBomb));

                    case CBubble.BubbleType.RED2:
                        if ((data != null) && (data.nosp != 0))
                        {
                            break;
                        }
                        foreach (CHero hero5 in this.m_Teams[key].m_Heros.Values)
                        {
                            if (((hero5 != null) && (hero5.m_ActPos != 0)) && ((hero5.m_ActPos != CTeamPos.Sub_1) && (hero5.m_ActPos != CTeamPos.Sub_2)))
                            {
                                int num4 = hero5.XmlData.cAttrib;
                                if (num4 == 1)
                                {
                                    hero5.nSP += 2;
                                    this.ShowValText(0f, 0f, ValTextType.SP_RECOVER, 2, hero5, false, hero5);
                                    if (hero5.nSP > hero5.nSPMax)
                                    {
                                        hero5.nSP = hero5.nSPMax;
                                    }
                                    this.UpdateSPByBubble(hero5.TeamPos, hero5.m_ActPos, 2);
                                }
                            }
                        }
                        break;

                    case CBubble.BubbleType.GREEN2:
                        if ((data == null) || (data.nosp == 0))
                        {
                            foreach (CHero hero6 in this.m_Teams[key].m_Heros.Values)
                            {
                                if (((hero6 != null) && (hero6.m_ActPos != 0)) && ((hero6.m_ActPos != CTeamPos.Sub_1) && (hero6.m_ActPos != CTeamPos.Sub_2)))
                                {
                                    int num5 = hero6.XmlData.cAttrib;
                                    if (num5 == 2)
                                    {
                                        hero6.nSP += 2;
                                        this.ShowValText(0f, 0f, ValTextType.SP_RECOVER, 2, hero6, false, hero6);
                                        if (hero6.nSP > hero6.nSPMax)
                                        {
                                            hero6.nSP = hero6.nSPMax;
                                        }
                                        this.UpdateSPByBubble(hero6.TeamPos, hero6.m_ActPos, 2);
                                    }
                                }
                            }
                        }
                        break;

                    case CBubble.BubbleType.BLUE2:
                        if ((data != null) && (data.nosp != 0))
                        {
                            break;
                        }
                        foreach (CHero hero7 in this.m_Teams[key].m_Heros.Values)
                        {
                            if (((hero7 != null) && (hero7.m_ActPos != 0)) && ((hero7.m_ActPos != CTeamPos.Sub_1) && (hero7.m_ActPos != CTeamPos.Sub_2)))
                            {
                                int num6 = hero7.XmlData.cAttrib;
                                if (num6 == 3)
                                {
                                    hero7.nSP += 2;
                                    this.ShowValText(0f, 0f, ValTextType.SP_RECOVER, 2, hero7, false, hero7);
                                    if (hero7.nSP > hero7.nSPMax)
                                    {
                                        hero7.nSP = hero7.nSPMax;
                                    }
                                    this.UpdateSPByBubble(hero7.TeamPos, hero7.m_ActPos, 2);
                                }
                            }
                        }
                        break;

                    case CBubble.BubbleType.HEAL2:
                        bubble.bAct = true;
                        return this.ActHeroSkill(aHero, new CSkill(_SKILLDATA_.BubbleHeal2));

                    case CBubble.BubbleType.BOMB2:
                        bubble.bAct = true;
                        return this.ActHeroSkill(aHero, new CSkill(_SKILLDATA_.BubbleBomb2));

                    default:
                        return false;
                }
                // Colored bubbles end here, including those the nosp check skipped.
                bubble.bAct = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs a normal (type 0) or active (type 1) skill. CostSkillSp checks affordability
        /// without spending, then the target code picks the handler, which applies the skill and
        /// only then pays the SP. Codes: 0 self, 1 one ally, 2 one enemy, 3 all allies, 4 all
        /// enemies, 5 and 6 a sweep pair, 7 and 8 a through pair, 9 to 11 random enemies, 12 a coin
        /// flip between enemy sweep and through. Returns false when the skill is unaffordable or
        /// took effect on no target.
        /// </summary>
        public bool ActHeroSkill(CHero ActHero, CSkill ActSkill)
        {
            if (ActSkill == null)
            {
                return false;
            }
            // Passive (type 2) and other skill types cannot be cast. They reach heroes only
            // through the passive rebuild.
            if ((ActSkill.SkillData.cType != 0) && (ActSkill.SkillData.cType != 1))
            {
                return false;
            }
            bool flag = false;
            if (this.CostSkillSp(ActHero, ActSkill, false))
            {
                switch (ActSkill.SkillData.cTarget)
                {
                    case 0:
                        flag = this.SkillMySelf(ActHero, ActSkill);
                        break;

                    case 1:
                        flag = this.SkillMyOne(ActHero, ActSkill);
                        break;

                    case 2:
                        flag = this.SkillEnemyOne(ActHero, ActSkill);
                        break;

                    case 3:
                        flag = this.SkillMyAll(ActHero, ActSkill);
                        break;

                    case 4:
                        flag = this.SkillEnemyAll(ActHero, ActSkill);
                        break;

                    case 5:
                        flag = this.SkillMySweep(ActHero, ActSkill);
                        break;

                    case 6:
                        flag = this.SkillEnemySweep(ActHero, ActSkill);
                        break;

                    case 7:
                        flag = this.SkillMyThrough(ActHero, ActSkill);
                        break;

                    case 8:
                        flag = this.SkillEnemyThrough(ActHero, ActSkill);
                        break;

                    case 9:
                    case 10:
                    case 11:
                        flag = this.SkillEnemyRandom(ActHero, ActSkill);
                        break;

                    // Code 12 uses one aRandom draw to choose between the sweep and the through
                    // pattern.
                    case 12:
                        if (Utility.GetRandomBool(aRandom))
                        {
                            flag = this.SkillEnemySweep(ActHero, ActSkill);
                        }
                        else
                        {
                            flag = this.SkillEnemyThrough(ActHero, ActSkill);
                        }
                        break;
                }
            }
            // Challenge statistics: successful right-team active skills count toward the total and
            // toward either own-side use (codes 0, 1, 3, 5, 7) or enemy-side use.
            if (((ActHero.m_cTeam == TeamIndex(false)) && (this.battleType == BattleType.CHALLENGE)) && ((ActSkill.SkillData.cType == 1) && flag))
            {
                this.m_TotalUseSkillTimes++;
                byte target = ActSkill.SkillData.cTarget;
                if ((((target == 0) || (target == 1)) || ((target == 3) || (target == 5))) || (target == 7))
                {
                    this.m_UseSkillForMyTeamTimes++;
                }
                else
                {
                    this.m_UseSkillForEnemyTeamTimes++;
                }
            }
            return flag;
        }

        /// <summary>
        /// Checks (bCost false) or pays (bCost true) for a skill. Normal skills are always
        /// affordable, and paying earns one SP, except on nosp maps or for a hero with
        /// bResistDamage. Active skills need SP at max, and paying empties it and calls UpdateSP.
        /// With nSPMax 5, a hero at 4 can only attack normally, which brings it to 5. Other skill
        /// types return false.
        /// </summary>
        public bool CostSkillSp(CHero ActHero, CSkill ActSkill, bool bCost)
        {
            if (ActSkill.SkillData.cType == 0)
            {
                _MAPDATA_ data = _GAMEDATA_<uint, _MAPDATA_>.GetData(this.m_uMapID);
                if ((((data == null) || (data.nosp == 0)) && bCost) && !ActHero.bResistDamage)
                {
                    ActHero.nSP++;
                    if (ActHero.nSP > ActHero.nSPMax)
                    {
                        ActHero.nSP = ActHero.nSPMax;
                    }
                }
                return true;
            }
            if ((ActSkill.SkillData.cType == 1) && (ActHero.nSP >= ActHero.nSPMax))
            {
                if (bCost)
                {
                    ActHero.nSP = 0;
                    this.UpdateSP(ActHero.TeamPos, ActHero.m_ActPos);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Self-target skill. Like every handler below, SkillAct applies the effect first, and only
        /// on success is the SP paid, one action spent and BattleSkillAct told about the targets.
        /// </summary>
        public bool SkillMySelf(CHero ActHero, CSkill ActSkill)
        {
            CHero target = ActHero;
            if (target == null)
            {
                return false;
            }
            if (this.SkillAct(ActSkill, ActHero, target))
            {
                this.CostSkillSp(ActHero, ActSkill, true);
                ActHero.nActCnt--;
                this.BattleSkillAct(ActSkill, ActHero, new CHero[] { target });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Single-ally skill. Healing skills go to the living active hero of the acting team with
        /// the lowest fHpRate. Other skills go to a random ally chosen by SearchTarget, which
        /// applies the front and stone rules.
        /// </summary>
        public bool SkillMyOne(CHero ActHero, CSkill ActSkill)
        {
            CHero target = null;
            if (ActSkill.SkillData.IsHpRecovery())
            {
                List<CHero> list = this.SearchTargetS(this.cActTeam, true, false, false).ToList<CHero>();
                if (list.Count > 0)
                {
                    // List.Sort is not stable, so ties in fHpRate resolve in whatever order the
                    // sort leaves them.
                    list.Sort((x, y) => x.fHpRate.CompareTo(y.fHpRate));
                    target = list[0];
                }
            }
            else
            {
                target = this.SearchTarget(this.cActTeam, true, true, true);
            }
            if (target == null)
            {
                return false;
            }
            if (this.SkillAct(ActSkill, ActHero, target))
            {
                this.CostSkillSp(ActHero, ActSkill, true);
                ActHero.nActCnt--;
                this.BattleSkillAct(ActSkill, ActHero, new CHero[] { target });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Single-enemy skill: the first hero from SearchTargetBySkill on cTargetTeam, with the
        /// attacker's bUp choosing which row is searched first.
        /// </summary>
        public bool SkillEnemyOne(CHero ActHero, CSkill ActSkill)
        {
            CHero target = null;
            CHero[] targets = this.SearchTargetBySkill(this.cTargetTeam, _SKILLDATA_.Target.ENEMY_ONE, ActHero.bUp);
            if (targets.Length > 0)
            {
                target = targets[0];
            }
            if (target == null)
            {
                return false;
            }
            if (this.SkillAct(ActSkill, ActHero, target))
            {
                this.CostSkillSp(ActHero, ActSkill, true);
                ActHero.nActCnt--;
                this.BattleSkillAct(ActSkill, ActHero, new CHero[] { target });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hits every living active ally of the actor's team. It succeeds if SkillAct accepted at
        /// least one target, and the SP and action are paid once for the whole group.
        /// </summary>
        public bool SkillMyAll(CHero ActHero, CSkill ActSkill)
        {
            CHero[] targets = this.SearchTargetS(ActHero.m_cTeam, true, false, false);
            if (targets.Length > 0)
            {
                List<CHero> list = new List<CHero>();
                foreach (CHero hero in targets)
                {
                    if ((hero != null) && this.SkillAct(ActSkill, ActHero, hero))
                    {
                        list.Add(hero);
                    }
                }
                if (list.Count > 0)
                {
                    this.CostSkillSp(ActHero, ActSkill, true);
                    ActHero.nActCnt--;
                    this.BattleSkillAct(ActSkill, ActHero, list.ToArray());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The enemy side is worked out from the actor's team, not from cTargetTeam: a right-team
        /// actor (2) hits team 1, and any other actor hits team 2.
        /// </summary>
        public bool SkillEnemyAll(CHero ActHero, CSkill ActSkill)
        {
            CHero[] targets = this.SearchTargetS(TeamIndex(ActHero.m_cTeam == TeamIndex(false)), true, false, false);
            if (targets.Length > 0)
            {
                List<CHero> list = new List<CHero>();
                foreach (CHero hero in targets)
                {
                    if ((hero != null) && this.SkillAct(ActSkill, ActHero, hero))
                    {
                        list.Add(hero);
                    }
                }
                if (list.Count > 0)
                {
                    this.CostSkillSp(ActHero, ActSkill, true);
                    ActHero.nActCnt--;
                    this.BattleSkillAct(ActSkill, ActHero, list.ToArray());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ally sweep pair. Healing skills center on the weakest living ally and take that slot's
        /// sweep partner (Main_1 with Main_3, Main_2 with Main_4). Other skills center on the
        /// actor's own slot.
        /// </summary>
        public bool SkillMySweep(CHero ActHero, CSkill ActSkill)
        {
            CHero[] targets = new CHero[0];
            CHero center = null;
            if (ActSkill.SkillData.IsHpRecovery())
            {
                List<CHero> candidates = this.SearchTargetS(this.cActTeam, true, false, false).ToList<CHero>();
                if (candidates.Count > 0)
                {
                    candidates.Sort((x, y) => x.fHpRate.CompareTo(y.fHpRate));
                    center = candidates[0];
                }
                if (center != null)
                {
                    targets = this.SearchSweepTargetS(center.m_ActPos, center.m_cTeam, true, false);
                }
            }
            else
            {
                targets = this.SearchSweepTargetS(ActHero.m_ActPos, ActHero.m_cTeam, true, false);
            }
            if (targets.Length > 0)
            {
                List<CHero> list = new List<CHero>();
                foreach (CHero hero in targets)
                {
                    if ((hero != null) && this.SkillAct(ActSkill, ActHero, hero))
                    {
                        list.Add(hero);
                    }
                }
                if (list.Count > 0)
                {
                    this.CostSkillSp(ActHero, ActSkill, true);
                    ActHero.nActCnt--;
                    this.BattleSkillAct(ActSkill, ActHero, list.ToArray());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enemy sweep pair, as chosen by SearchTargetBySkill.
        /// </summary>
        public bool SkillEnemySweep(CHero ActHero, CSkill ActSkill)
        {
            CHero[] targets = this.SearchTargetBySkill(this.cTargetTeam, _SKILLDATA_.Target.ENEMY_SWEEP, ActHero.bUp);
            if (targets.Length > 0)
            {
                List<CHero> list = new List<CHero>();
                foreach (CHero hero in targets)
                {
                    if ((hero != null) && this.SkillAct(ActSkill, ActHero, hero))
                    {
                        list.Add(hero);
                    }
                }
                if (list.Count > 0)
                {
                    this.CostSkillSp(ActHero, ActSkill, true);
                    ActHero.nActCnt--;
                    this.BattleSkillAct(ActSkill, ActHero, list.ToArray());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ally through pair, built like the sweep version but with IsThrough pairs: Main_1 with
        /// Main_2, Main_3 with Main_4.
        /// </summary>
        public bool SkillMyThrough(CHero ActHero, CSkill ActSkill)
        {
            CHero[] targets = new CHero[0];
            CHero center = null;
            if (ActSkill.SkillData.IsHpRecovery())
            {
                List<CHero> candidates = this.SearchTargetS(this.cActTeam, true, false, false).ToList<CHero>();
                if (candidates.Count > 0)
                {
                    candidates.Sort((x, y) => x.fHpRate.CompareTo(y.fHpRate));
                    center = candidates[0];
                }
                if (center != null)
                {
                    targets = this.SearchThroughTargetS(center.m_ActPos, center.m_cTeam, true, false);
                }
            }
            else
            {
                targets = this.SearchThroughTargetS(ActHero.m_ActPos, ActHero.m_cTeam, true, false);
            }
            if (targets.Length > 0)
            {
                List<CHero> list = new List<CHero>();
                foreach (CHero hero in targets)
                {
                    if ((hero != null) && this.SkillAct(ActSkill, ActHero, hero))
                    {
                        list.Add(hero);
                    }
                }
                if (list.Count > 0)
                {
                    this.CostSkillSp(ActHero, ActSkill, true);
                    ActHero.nActCnt--;
                    this.BattleSkillAct(ActSkill, ActHero, list.ToArray());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enemy through pair, as chosen by SearchTargetBySkill.
        /// </summary>
        public bool SkillEnemyThrough(CHero ActHero, CSkill ActSkill)
        {
            CHero[] targets = this.SearchTargetBySkill(this.cTargetTeam, _SKILLDATA_.Target.ENEMY_THROUGH, ActHero.bUp);
            if (targets.Length > 0)
            {
                List<CHero> list = new List<CHero>();
                foreach (CHero hero in targets)
                {
                    if ((hero != null) && this.SkillAct(ActSkill, ActHero, hero))
                    {
                        list.Add(hero);
                    }
                }
                if (list.Count > 0)
                {
                    this.CostSkillSp(ActHero, ActSkill, true);
                    ActHero.nActCnt--;
                    this.BattleSkillAct(ActSkill, ActHero, list.ToArray());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Random enemies. The target code (9, 10 or 11) sets how many, and the null entries
        /// SearchTargetBySkill leaves when fewer enemies are alive are skipped.
        /// </summary>
        public bool SkillEnemyRandom(CHero ActHero, CSkill ActSkill)
        {
            CHero[] targets = this.SearchTargetBySkill(this.cTargetTeam, (_SKILLDATA_.Target) ActSkill.SkillData.cTarget, ActHero.bUp);
            if (targets.Length > 0)
            {
                List<CHero> list = new List<CHero>();
                foreach (CHero hero in targets)
                {
                    if ((hero != null) && this.SkillAct(ActSkill, ActHero, hero))
                    {
                        list.Add(hero);
                    }
                }
                if (list.Count > 0)
                {
                    this.CostSkillSp(ActHero, ActSkill, true);
                    ActHero.nActCnt--;
                    this.BattleSkillAct(ActSkill, ActHero, list.ToArray());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies one skill to one target and reports whether it took effect. The hit delay is the
        /// larger of the two pic hit delays, plus 0.5 if the skill moves and 1.5 for an active
        /// skill: delays 0.3 and 0.6 on a moving active skill give 2.6. cActType 0 only buffs and
        /// always succeeds, 1 deals damage with equipment effects, and 2 heals. A dead target fails
        /// types 1 and 2.
        /// </summary>
        public bool SkillAct(CSkill ActSkill, CHero ActHero, CHero TargetHero)
        {
            float fDelay = 0f;
            float fHitSec = 0f;
            bool bMove = false;
            bool bActiveSkill = false;
            if (ActSkill.SkillPicData != null)
            {
                bMove = ActSkill.SkillPicData.cMove > 0;
                bActiveSkill = ActSkill.SkillData.cType == 1;
                if (ActSkill.SkillPicData.fHitDelay1 > fDelay)
                {
                    fDelay = ActSkill.SkillPicData.fHitDelay1;
                }
                if (ActSkill.SkillPicData.fHitDelay2 > fDelay)
                {
                    fDelay = ActSkill.SkillPicData.fHitDelay2;
                }
                if (ActSkill.SkillPicData.fHitSec1 > fHitSec)
                {
                    fHitSec = ActSkill.SkillPicData.fHitSec1;
                }
                if (ActSkill.SkillPicData.fHitSec2 > fHitSec)
                {
                    fHitSec = ActSkill.SkillPicData.fHitSec2;
                }
                if (bMove)
                {
                    fDelay += 0.5f;
                }
                if (bActiveSkill)
                {
                    fDelay += 1.5f;
                }
            }
            if (ActSkill.SkillData.cActType == 0)
            {
                this.SkillBuff(ActSkill.SkillData.uBuff1, ActSkill.SkillData.fBProb1, ActHero, TargetHero, fDelay, false, true);
                this.SkillBuff(ActSkill.SkillData.uBuff2, ActSkill.SkillData.fBProb2, ActHero, TargetHero, fDelay, false, true);
                return true;
            }
            if (ActSkill.SkillData.cActType == 1)
            {
                _SKILLDATA_ weaponSkill = null;
                _SKILLDATA_ armorSkill = null;
                // Only normal skills roll the attacker's weapon effect.
                if ((ActSkill.SkillData.cType == 0) && (ActHero.m_WeaponBuffData != null))
                {
                    weaponSkill = this.GetSkill(ActHero, true);
                }
                // A type-19 weapon buffs the attacker itself, before the damage and only while the
                // target is alive.
                if (((weaponSkill != null) && (TargetHero.nHP > 0)) && (ActHero.m_WeaponBuffData.cBufftype == 19))
                {
                    this.SkillBuff(weaponSkill.uBuff1, weaponSkill.fBProb1, ActHero, ActHero, fDelay, true, true);
                }
                if (this.SkillDmg(ActSkill, ActHero, TargetHero, fDelay, fHitSec))
                {
                    // After a hit, the skill's own two buffs reach the target only when there is
                    // no weapon effect. A weapon effect of another type replaces them with the
                    // weapon's buff. With a type-19 weapon, neither reaches the target.
                    if (weaponSkill == null)
                    {
                        this.SkillBuff(ActSkill.SkillData.uBuff1, ActSkill.SkillData.fBProb1, ActHero, TargetHero, fDelay, false, true);
                        this.SkillBuff(ActSkill.SkillData.uBuff2, ActSkill.SkillData.fBProb2, ActHero, TargetHero, fDelay, false, true);
                    }
                    else if (ActHero.m_WeaponBuffData.cBufftype != 19)
                    {
                        this.SkillBuff(weaponSkill.uBuff1, weaponSkill.fBProb1, ActHero, TargetHero, fDelay, true, true);
                    }
                    // The target's armor effect then buffs the target itself. GetSkill fills only
                    // uBuff1; uBuff2 is whatever the hero's armor skill object already holds.
                    if (TargetHero.m_ArmorBuffData != null)
                    {
                        armorSkill = this.GetSkill(TargetHero, false);
                        if (armorSkill != null)
                        {
                            this.SkillBuff(armorSkill.uBuff1, armorSkill.fBProb1, TargetHero, TargetHero, fDelay, true, false);
                            this.SkillBuff(armorSkill.uBuff2, armorSkill.fBProb2, TargetHero, TargetHero, fDelay, true, false);
                        }
                    }
                    return true;
                }
            }
            else if ((ActSkill.SkillData.cActType == 2) && this.SkillRecovery(ActSkill, ActHero, TargetHero, fDelay, fHitSec))
            {
                this.SkillBuff(ActSkill.SkillData.uBuff1, ActSkill.SkillData.fBProb1, ActHero, TargetHero, fDelay, false, true);
                this.SkillBuff(ActSkill.SkillData.uBuff2, ActSkill.SkillData.fBProb2, ActHero, TargetHero, fDelay, false, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns a hero's equipment effect type into a skill whose uBuff1 and fBProb1 are the buff
        /// to apply and its chance. It writes into the hero's own m_WeaponBuffSkill or
        /// m_ArmorBuffSkill object in place and returns that object. Each listed type maps to one
        /// fixed buff id, and any other type gives null, meaning no effect. Weapon and armor use
        /// separate type lists.
        /// </summary>
        public _SKILLDATA_ GetSkill(CHero aHero, bool isWeapon)
        {
            if (isWeapon)
            {
                _SKILLDATA_ weaponSkill = aHero.m_WeaponBuffSkill;
                switch (aHero.m_WeaponBuffData.cBufftype)
                {
                    case 1:
                        weaponSkill.uBuff1 = 15;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    case 2:
                        weaponSkill.uBuff1 = 16;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    case 3:
                        weaponSkill.uBuff1 = 17;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    case 4:
                        weaponSkill.uBuff1 = 11;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    case 5:
                        weaponSkill.uBuff1 = 12;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    case 6:
                        weaponSkill.uBuff1 = 13;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    case 7:
                        weaponSkill.uBuff1 = 14;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    case 8:
                        weaponSkill.uBuff1 = 18;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    case 17:
                        weaponSkill.uBuff1 = 10;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    case 19:
                        weaponSkill.uBuff1 = 34;
                        weaponSkill.fBProb1 = aHero.m_WeaponBuffData.fProb;
                        break;

                    default:
                        weaponSkill = null;
                        break;
                }
                return weaponSkill;
            }
            _SKILLDATA_ armorSkill = aHero.m_ArmorBuffSkill;
            switch (aHero.m_ArmorBuffData.cBufftype)
            {
                case 11:
                    armorSkill.uBuff1 = 19;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 12:
                    armorSkill.uBuff1 = 20;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 13:
                    armorSkill.uBuff1 = 21;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 14:
                    armorSkill.uBuff1 = 22;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 1:
                    armorSkill.uBuff1 = 23;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 2:
                    armorSkill.uBuff1 = 24;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 3:
                    armorSkill.uBuff1 = 25;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 18:
                    armorSkill.uBuff1 = 26;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 15:
                    armorSkill.uBuff1 = 27;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 8:
                    armorSkill.uBuff1 = 28;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 19:
                    armorSkill.uBuff1 = 29;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 10:
                    armorSkill.uBuff1 = 30;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 17:
                    armorSkill.uBuff1 = 31;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 16:
                    armorSkill.uBuff1 = 33;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 20:
                    armorSkill.uBuff1 = 32;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 21:
                    armorSkill.uBuff1 = 35;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 22:
                    armorSkill.uBuff1 = 36;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                case 23:
                    armorSkill.uBuff1 = 37;
                    armorSkill.fBProb1 = aHero.m_ArmorBuffData.fProb;
                    break;

                default:
                    armorSkill = null;
                    break;
            }
            return armorSkill;
        }

        /// <summary>
        /// Tries to put a buff on a target and returns whether the roll hit. The roll is drawn
        /// right after the checks for buff id 0 and a dead target, so each call past them uses one
        /// random number. A buff the target already has is refreshed to full duration on a hit, not
        /// stacked. A new buff may be resisted, and a buff of type 10 strips debuffs instead. When
        /// the target HaveSyncType, the same buff is also offered to the actor.
        /// </summary>
        public bool SkillBuff(uint uBuffID, float fBuffProb, CHero ActHero, CHero TargetHero, float fDelay, bool isEquipBuff = false, bool isWeapon = true)
        {
            if (uBuffID == 0)
            {
                return false;
            }
            if (TargetHero.nHP <= 0)
            {
                return false;
            }
            bool bHit = Utility.GetRandomFloat(aRandom, 0f, 1f) <= fBuffProb;
            CBuff buff = null;
            if (TargetHero.m_Buffs.ContainsKey(uBuffID))
            {
                buff = TargetHero.m_Buffs[uBuffID];
                if (buff == null)
                {
                    TargetHero.m_Buffs.Remove(uBuffID);
                    this.BuffEffect(TargetHero, uBuffID, false, false, 0f);
                }
            }
            if (buff != null)
            {
                // Refresh: the duration resets to nBuffDur. Attributes are not recalculated here.
                if (bHit)
                {
                    buff.nDurTime = buff.BuffData.nBuffDur;
                }
                return bHit;
            }
            if (isEquipBuff)
            {
                buff = new CBuff(uBuffID, ActHero, true, isWeapon);
            }
            else
            {
                buff = new CBuff(uBuffID, (ProtoHero) ActHero);
            }
            // Hit-wall resist upgrade: resist buffs take their data from CopyData and get their
            // scale cut by 0.04 per level, so level 3 lowers fBuffScale by 0.12. The buff's
            // attributes are recalculated from that data.
            if (((nResistAddHarmLV != 0) && bisHitWall) && _BUFFDATA_.IsResist(buff.BuffData.id))
            {
                _BUFFDATA_ buffData = _BUFFDATA_.CopyData(buff.BuffData.id);
                buffData.fBuffScale -= 0.04f * nResistAddHarmLV;
                buff.BuffAttr.Reset();
                buff.BuffAttr.CalcAttr(ActHero, buffData);
            }
            if (buff.BuffData != null)
            {
                // Type 10 is a cleanse. On a hit it calls AntiDeBuff, recalculates and reports
                // each removed id, and the buff itself is never stored.
                if (buff.BuffData.cBuffType == 10)
                {
                    if (bHit)
                    {
                        uint[] removed = TargetHero.AntiDeBuff();
                        TargetHero.CalcBuffAttr();
                        foreach (uint xid in removed)
                        {
                            if (xid > 0)
                            {
                                this.BuffEffect(TargetHero, xid, false, false, fDelay);
                            }
                        }
                    }
                    return bHit;
                }
                if (bHit)
                {
                    bool bResist = false;
                    bool bSync = false;
                    switch ((_BUFFDATA_.BuffType) buff.BuffData.cBuffType)
                    {
                        case _BUFFDATA_.BuffType.DIZZY:
                            bResist = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_DIZZY);
                            bSync = TargetHero.HaveSyncType();
                            break;

                        case _BUFFDATA_.BuffType.STONE:
                            bResist = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_STONE);
                            bSync = TargetHero.HaveSyncType();
                            break;

                        case _BUFFDATA_.BuffType.SILENT:
                            bResist = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_SILENT);
                            bSync = TargetHero.HaveSyncType();
                            break;

                        case _BUFFDATA_.BuffType.SLEEP:
                            bResist = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_SLEEP);
                            bSync = TargetHero.HaveSyncType();
                            break;

                        case _BUFFDATA_.BuffType.HP_RECOVERY:
                            if (!_BUFFDATA_.IsHpRecovery(buff.BuffData.id))
                            {
                                bResist = TargetHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_POISON);
                                bSync = TargetHero.HaveSyncType();
                            }
                            break;
                    }
                    // A resisted buff only shows RESIST text. AddBuff may still refuse a buff that
                    // was not resisted, in which case nothing is reported.
                    if (bResist)
                    {
                        this.ShowValText(0f, 0f, ValTextType.RESIST, 0, TargetHero, false, ActHero);
                    }
                    else if (TargetHero.AddBuff(buff))
                    {
                        TargetHero.CalcBuffAttr();
                        this.BuffEffect(TargetHero, buff.uXid, true, false, fDelay);
                    }
                    // The sync copy goes to the actor even when the target resisted, and the actor
                    // gets its own resistance check.
                    if (bSync)
                    {
                        bool bActResist = false;
                        switch ((_BUFFDATA_.BuffType) buff.BuffData.cBuffType)
                        {
                            case _BUFFDATA_.BuffType.DIZZY:
                                bActResist = ActHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_DIZZY);
                                break;

                            case _BUFFDATA_.BuffType.STONE:
                                bActResist = ActHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_STONE);
                                break;

                            case _BUFFDATA_.BuffType.SILENT:
                                bActResist = ActHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_SILENT);
                                break;

                            case _BUFFDATA_.BuffType.SLEEP:
                                bActResist = ActHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_SLEEP);
                                break;

                            case _BUFFDATA_.BuffType.HP_RECOVERY:
                                if (!_BUFFDATA_.IsHpRecovery(buff.BuffData.id))
                                {
                                    bActResist = ActHero.HaveBuffType(_BUFFDATA_.BuffType.RESIST_POISON);
                                }
                                break;
                        }
                        if (bActResist)
                        {
                            this.ShowValText(0f, 0f, ValTextType.RESIST, 0, ActHero, false, TargetHero);
                        }
                        else if (ActHero.AddBuff(buff))
                        {
                            ActHero.CalcBuffAttr();
                            this.BuffEffect(ActHero, buff.uXid, true, false, fDelay);
                        }
                    }
                }
                return bHit;
            }
            return bHit;
        }

        /// <summary>
        /// Deals one hit and returns true, or false when the target is already at 0 HP. Damage =
        /// ((atk * fAtkScale + fAtkAdd) * attribute scale) * (1 - defRate) * sqrt(attacker level),
        /// after which crit, overrides, offset and escape apply. After the hit the target gains one
        /// SP, sleep breaks, death is handled, and a left-team target may drop bubbles.
        /// </summary>
        public bool SkillDmg(CSkill ActSkill, CHero ActHero, CHero TargetHero, float fDelay, float fHitSec)
        {
            if (TargetHero.nHP <= 0)
            {
                return false;
            }
            bool bCrit = false;
            int atk = ActHero.nATK + ActHero.m_BuffAttr.nATKAdd;
            if (atk < 0)
            {
                atk = 0;
            }
            // Defense has a floor of 4. Above 1000 a gentler curve applies (divisor 3600, scale
            // 0.95) instead of divisor 5 and scale 0.75.
            int def = TargetHero.nDEF + TargetHero.m_BuffAttr.nDEFAdd;
            if (def < 4)
            {
                def = 4;
            }
            int divisor = (def > 1000) ? 3600 : 5;
            float defScale = (def > 1000) ? 0.95f : 0.75f;
            // Worked example: def 100 and target level 10 give defBase (10000 + 1000) / 5 = 2200.
            // sqrt(sqrt(2200) * 2200 + 2200) / 2200 is about 0.148, so defRate = (1 - 0.148) *
            // 0.75, about 0.639. An attack of 500 with scale 1, add 0, attribute scale 1 and
            // attacker level 9 then deals about 500 * 0.361 * 3 = 541.
            double defBase = ((((double) def) * def) + (((double) def) * TargetHero.nLevel)) / divisor;
            float defRate = ((float) (1.0 - (Math.Sqrt((Math.Sqrt(defBase) * defBase) + defBase) / defBase))) * defScale;
            float attrScale = TransData.AttrDmgScale(ActHero.XmlData.cAttrib, TargetHero.XmlData.cAttrib);
            int dmg = Utility.ToInt(((((atk * ActSkill.SkillData.fAtkScale) + ActSkill.SkillData.fAtkAdd) * attrScale) * (1f - defRate)) * Math.Sqrt((double) ActHero.nLevel));
            float critProb = ActHero.fCRIT + ActHero.m_BuffAttr.fCritProbAdd;
            float escapeRate = TargetHero.m_BuffAttr.fEscapeRate;
            float offsetRate = TargetHero.m_BuffAttr.fOffsetRate;
            // The crit roll is drawn even against a sleeping target, and a sleeping target is
            // always crit. A crit multiplies damage by 1.5.
            if ((critProb >= Utility.GetRandomFloat(aRandom, 0f, 1f)) || TargetHero.bSleep)
            {
                bCrit = true;
                dmg = Utility.ToInt(dmg * DMG_CRIT_RATE);
            }
            // Bubble bombs ignore the formula: damage is the target's nHPMax * fAtkScale +
            // fAtkAdd, e.g. 5000 * 0.1 = 500. This replaces any crit result.
            if ((ActSkill.SkillData.id == _SKILLDATA_.BubbleBomb) || (ActSkill.SkillData.id == _SKILLDATA_.BubbleBomb2))
            {
                dmg = Utility.ToInt((TargetHero.nHPMax * ActSkill.SkillData.fAtkScale) + ActSkill.SkillData.fAtkAdd);
            }
            // Stoned targets and targets with bResistDamage take exactly 1, as does any result
            // below 1.
            if (((dmg < 1) || TargetHero.bStone) || TargetHero.bResistDamage)
            {
                dmg = 1;
            }
            // Offset reduces anything above 1 by its rate: 400 with offset 0.25 becomes 300.
            if ((dmg != 1) && (offsetRate != 0f))
            {
                dmg = Utility.ToInt(dmg * (1f - offsetRate));
            }
            // The escape roll is drawn only when the target has an escape rate, so escape buffs
            // change how many numbers later rolls use. A miss deals nothing and shows 0, and bMiss
            // is reset right away.
            if ((escapeRate != 0f) && (escapeRate >= Utility.GetRandomFloat(aRandom, 0f, 1f)))
            {
                TargetHero.bMiss = true;
            }
            // Hit-wall damage to the left team is tallied before the miss check, so misses count
            // too. HP is not lowered in that mode.
            if (bisHitWall && (TargetHero.m_cTeam == 1))
            {
                nHitWallInjure += dmg;
            }
            if (!TargetHero.bMiss)
            {
                if (!bisHitWall)
                {
                    TargetHero.nHP -= dmg;
                }
                this.ShowValText(fDelay, fHitSec, ValTextType.DMG, dmg, TargetHero, bCrit, ActHero);
                // Life steal is (int)(dmg * fDmgToHPRate) + fDmgToHPAdd, capped at max HP: 300
                // damage at rate 0.1 plus 5 heals 35.
                int heal = ((int) (dmg * ActHero.m_BuffAttr.fDmgToHPRate)) + ActHero.m_BuffAttr.fDmgToHPAdd;
                if (heal != 0)
                {
                    ActHero.nHP = ((ActHero.nHP + heal) > ActHero.nHPMax) ? ActHero.nHPMax : (ActHero.nHP + heal);
                    this.ShowValText(fDelay, fHitSec, ValTextType.HP_RECOVER, heal, ActHero, false, ActHero);
                }
            }
            else
            {
                TargetHero.bMiss = false;
                this.ShowValText(fDelay, fHitSec, ValTextType.DMG, 0, TargetHero, false, ActHero);
            }
            if (TargetHero.nHP < 0)
            {
                TargetHero.nHP = 0;
            }
            _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(this.m_uMapID);
            // Being hit earns the target one SP, miss or not, unless the map is nosp or the target
            // has bResistDamage.
            if (((mapData == null) || (mapData.nosp == 0)) && !TargetHero.bResistDamage)
            {
                TargetHero.nSP++;
                if (TargetHero.nSP > TargetHero.nSPMax)
                {
                    TargetHero.nSP = TargetHero.nSPMax;
                }
            }
            // Any hit, even a miss, wakes a sleeping target: its sleep buffs are removed and
            // reported.
            if (TargetHero.bSleep)
            {
                uint[] removed = TargetHero.AntiSleep();
                TargetHero.CalcBuffAttr();
                foreach (uint xid in removed)
                {
                    if (xid > 0)
                    {
                        this.BuffEffect(TargetHero, xid, false, false, fDelay);
                    }
                }
            }
            this.CheckHeroHP(TargetHero, fDelay);
            // Bubbles drop only when a left-team hero is hit, and never from bubble bombs. Each
            // new bubble's id is the bubble count + 1 at creation.
            if ((ActSkill.SkillData.id != _SKILLDATA_.BubbleBomb) && (ActSkill.SkillData.id != _SKILLDATA_.BubbleBomb2))
            {
                if (this.battleType == BattleType.CHALLENGE)
                {
                    _CHALLENGEWAVEDATA_ cdata = _GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(this.m_uWaveID);
                    if (((TargetHero.m_cTeam == TeamIndex(true)) && (cdata != null)) && (cdata.DropBubble(aRandom) && ((this.m_Bubbles.Count + 1) < int.MaxValue)))
                    {
                        CBubble.BubbleType bubbleType = cdata.DropBubbleType(aRandom);
                        if (bubbleType != 0)
                        {
                            CBubble bubble = new CBubble(this.m_Bubbles.Count + 1, this.m_nRound, bubbleType);
                            this.m_Bubbles.Add(bubble.id, bubble);
                            this.BubbleEffect(fDelay, fHitSec, bubble, TargetHero);
                        }
                    }
                }
                else
                {
                    _WAVEDATA_ data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(this.m_uWaveID);
                    if ((TargetHero.m_cTeam == TeamIndex(true)) && (data != null))
                    {
                        if (!bisHitWall)
                        {
                            if (data.DropBubble(aRandom) && ((this.m_Bubbles.Count + 1) < int.MaxValue))
                            {
                                CBubble.BubbleType bubbleType2 = data.DropBubbleType(aRandom);
                                if (bubbleType2 != 0)
                                {
                                    CBubble bubble2 = new CBubble(this.m_Bubbles.Count + 1, this.m_nRound, bubbleType2);
                                    this.m_Bubbles.Add(bubble2.id, bubble2);
                                    this.BubbleEffect(fDelay, fHitSec, bubble2, TargetHero);
                                }
                            }
                        }
                        else
                        {
                            // Hit-wall drops use three independent rolls, one per color, against
                            // the upgrade rates that CheckNextWave wrote into the wave data. With
                            // nBubbleR 40 and nBubbleR2 60, a red roll of 35 drops RED and a roll
                            // of 70 drops RED2.
                            int redRoll = Utility.GetRandomInt(aRandom, 1, 100);
                            int greenRoll = Utility.GetRandomInt(aRandom, 1, 100);
                            int blueRoll = Utility.GetRandomInt(aRandom, 1, 100);
                            if ((redRoll <= (data.nBubbleR + data.nBubbleR2)) && ((this.m_Bubbles.Count + 1) < int.MaxValue))
                            {
                                CBubble.BubbleType redType = (redRoll <= data.nBubbleR) ? CBubble.BubbleType.RED : CBubble.BubbleType.RED2;
                                CBubble redBubble = new CBubble(this.m_Bubbles.Count + 1, this.m_nRound, redType);
                                this.m_Bubbles.Add(redBubble.id, redBubble);
                                this.BubbleEffect(fDelay, fHitSec, redBubble, TargetHero);
                            }
                            if ((greenRoll <= (data.nBubbleG + data.nBubbleG2)) && ((this.m_Bubbles.Count + 1) < int.MaxValue))
                            {
                                CBubble.BubbleType greenType = (greenRoll <= data.nBubbleG) ? CBubble.BubbleType.GREEN : CBubble.BubbleType.GREEN2;
                                CBubble greenBubble = new CBubble(this.m_Bubbles.Count + 1, this.m_nRound, greenType);
                                this.m_Bubbles.Add(greenBubble.id, greenBubble);
                                this.BubbleEffect(fDelay, fHitSec, greenBubble, TargetHero);
                            }
                            if ((blueRoll <= (data.nBubbleB + data.nBubbleB2)) && ((this.m_Bubbles.Count + 1) < int.MaxValue))
                            {
                                CBubble.BubbleType blueType = (blueRoll <= data.nBubbleB) ? CBubble.BubbleType.BLUE : CBubble.BubbleType.BLUE2;
                                CBubble blueBubble = new CBubble(this.m_Bubbles.Count + 1, this.m_nRound, blueType);
                                this.m_Bubbles.Add(blueBubble.id, blueBubble);
                                this.BubbleEffect(fDelay, fHitSec, blueBubble, TargetHero);
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Heals one living target and returns true; a dead target gets nothing and the result is
        /// false. Heal = atk * fAtkScale + fAtkAdd, times 1.5 on a crit, and at least 1: atk 300,
        /// scale 1.2 and add 50 give 410, or 615 on a crit. Bubble heals use the target's max HP
        /// instead, after the crit roll. No defense or attribute scaling applies, and the result is
        /// capped at max HP.
        /// </summary>
        public bool SkillRecovery(CSkill ActSkill, CHero ActHero, CHero TargetHero, float fDelay, float fHitSec)
        {
            if (TargetHero.nHP <= 0)
            {
                return false;
            }
            bool bCrit = false;
            int atk = ActHero.nATK + ActHero.m_BuffAttr.nATKAdd;
            if (atk < 0)
            {
                atk = 0;
            }
            int heal = Utility.ToInt((atk * ActSkill.SkillData.fAtkScale) + ActSkill.SkillData.fAtkAdd);
            float critProb = ActHero.fCRIT + ActHero.m_BuffAttr.fCritProbAdd;
            if (critProb >= Utility.GetRandomFloat(aRandom, 0f, 1f))
            {
                bCrit = true;
                heal = Utility.ToInt(heal * DMG_CRIT_RATE);
            }
            if ((ActSkill.SkillData.id == _SKILLDATA_.BubbleHeal) || (ActSkill.SkillData.id == _SKILLDATA_.BubbleHeal2))
            {
                heal = Utility.ToInt((TargetHero.nHPMax * ActSkill.SkillData.fAtkScale) + ActSkill.SkillData.fAtkAdd);
            }
            if (heal < 1)
            {
                heal = 1;
            }
            TargetHero.nHP += heal;
            if (TargetHero.nHP > TargetHero.nHPMax)
            {
                TargetHero.nHP = TargetHero.nHPMax;
            }
            this.ShowValText(fDelay, fHitSec, ValTextType.HP_RECOVER, heal, TargetHero, bCrit, ActHero);
            return true;
        }

        /// <summary>
        /// Snapshots each hero of one side through GetCHeroData, in team order. CmdReBirth uses it
        /// to rebuild the right team.
        /// </summary>
        public CHeroData[] GetCHeroDatas(bool bLeft)
        {
            List<CHeroData> list = new List<CHeroData>();
            byte key = TeamIndex(bLeft);
            if (this.m_Teams.ContainsKey(key))
            {
                foreach (CHero hero in this.m_Teams[key].m_Heros.Values)
                {
                    if (hero != null)
                    {
                        list.Add(hero.GetCHeroData);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Maps the static m_RoomType to the immediate-battle map id, with NONE and unknown rooms
        /// sharing one default. StartImmediateBattle sets m_RoomType just before calling this.
        /// </summary>
        public uint GetImmediateMapID(ImmediateRoomType type)
        {
            uint num = 0;
            switch (m_RoomType)
            {
                case ImmediateRoomType.NONE:
                    num = 400601;
                    break;

                case ImmediateRoomType.R:
                    num = 400602;
                    break;

                case ImmediateRoomType.G:
                    num = 400603;
                    break;

                case ImmediateRoomType.B:
                    num = 400604;
                    break;

                case ImmediateRoomType.PL:
                    num = 400607;
                    break;

                case ImmediateRoomType.GD:
                    num = 400606;
                    break;

                case ImmediateRoomType.TJ:
                    num = 400605;
                    break;

                case ImmediateRoomType.OTHER:
                    num = 400608;
                    break;

                default:
                    num = 400601;
                    break;
            }
            return num;
        }

        public uint[] GetVerifyWaveItems()
        {
            return this.m_WaveItem.ToArray();
        }

        /// <summary>
        /// Converts the recorded commands into protocol records in the same order, skipping null
        /// entries.
        /// </summary>
        public TELRELIN.Network.Protocols.GameClient.GameServer.TeamCmdVerify[] GetVeriftTeamCmds()
        {
            List<TELRELIN.Network.Protocols.GameClient.GameServer.TeamCmdVerify> list = new List<TELRELIN.Network.Protocols.GameClient.GameServer.TeamCmdVerify>();
            foreach (TeamCmd cmd in this.m_TeamCmd)
            {
                if (cmd != null)
                {
                    list.Add(CalculationsData.TurnTeamCmdToTeamCmdVerify(cmd));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Adds every passive buff a hero earns while alive in an active slot: its row passive
        /// (PFSkill in front, else PRSkill), berserk for left heroes when due, pair skills from
        /// teammates, the area recommendation for right heroes, the boss-fight buff, the
        /// immediate-room buff, hit-wall SP skills and event buffs. A hero that is dead, in a sub
        /// slot or at act slot 0 casts none of these, so its contributions vanish on a rebuild.
        /// </summary>
        public void HeroPassiveSkillBuff(CHero actHero, bool bBerserk, uint mapID, Dictionary<byte, List<uint>> t_PvPEventBuff = null)
        {
            if (actHero != null)
            {
                if (actHero.nHP > 0)
                {
                    if (actHero.m_ActPos != 0)
                    {
                        if (actHero.m_ActPos != CTeamPos.Sub_1)
                        {
                            if (actHero.m_ActPos != CTeamPos.Sub_2)
                            {
                                CTeam team;
                                if (this.m_Teams.TryGetValue(actHero.m_cTeam, out team))
                                {
                                    if (actHero.bFront)
                                    {
                                        this.AddPassiveSkillBuff(actHero.PFSkill, actHero, false);
                                    }
                                    else
                                    {
                                        this.AddPassiveSkillBuff(actHero.PRSkill, actHero, false);
                                    }
                                    if ((actHero.m_cTeam == 1) && bBerserk)
                                    {
                                        this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.BerserkID), actHero, false);
                                    }
                                    // Pair skills: GetHGSkill is asked about each teammate's
                                    // picture id, skipping only act slot 0, so fallen and sub-slot
                                    // teammates count as partners. Each id is added once, even if
                                    // several teammates yield it.
                                    List<uint> list = new List<uint>();
                                    foreach (CHero hero in team.m_Heros.Values)
                                    {
                                        if (hero != null)
                                        {
                                            if (hero.m_ActPos == 0)
                                            {
                                                continue;
                                            }
                                            if (actHero != hero)
                                            {
                                                uint item = actHero.GroupData.GetHGSkill(hero.XmlData.uPicid);
                                                if (item != 0)
                                                {
                                                    if (!list.Contains(item))
                                                    {
                                                        list.Add(item);
                                                    }
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                    foreach (uint num3 in list)
                                    {
                                        this.AddPassiveSkillBuff(new CSkill(num3), actHero, false);
                                    }
                                    if (actHero.m_cTeam == 2)
                                    {
                                        // Area data is keyed by the map id divided by 100, so map
                                        // 200113 reads area 2001. A group recommendation in 1..5
                                        // gives the recommend buff to a matching group and the
                                        // debuff to the rest. A recommended hero list does the
                                        // same by group data id. Both may apply to one hero.
                                        _AREADATA_ data = _GAMEDATA_<uint, _AREADATA_>.GetData(mapID / 100);
                                        if (data != null)
                                        {
                                            if ((data.cRecommendGroup > 0) && (data.cRecommendGroup <= 5))
                                            {
                                                if (actHero.GroupData.cGroup == data.cRecommendGroup)
                                                {
                                                    this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.RecommendBuff), actHero, false);
                                                }
                                                else
                                                {
                                                    this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.RecommendDebuff), actHero, false);
                                                }
                                            }
                                            if (data.uRecommendHeros > 0)
                                            {
                                                _EVENTBOOKDATA_ d_event = _GAMEDATA_<uint, _EVENTBOOKDATA_>.GetData(data.uRecommendHeros);
                                                if (d_event != null)
                                                {
                                                    if (d_event.uIDs.Contains(actHero.GroupData.id))
                                                    {
                                                        this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.RecommendBuff), actHero, false);
                                                    }
                                                    else
                                                    {
                                                        this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.RecommendDebuff), actHero, false);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (isBossFight)
                                    {
                                        uint buffIDForBoss = CalculationsData.GetBuffIDForBoss(m_BossSchedule, actHero.XmlData.uPicid);
                                        if (buffIDForBoss != 0)
                                        {
                                            this.AddPassiveSkillBuff(new CSkill(buffIDForBoss), actHero, false);
                                        }
                                    }
                                    // Room buffs: R, G and B rooms favor attributes 1, 2 and 3;
                                    // PL, GD, TJ and OTHER rooms favor groups 3, 2, 1 and 5.
                                    if (bisImmediate)
                                    {
                                        switch (m_RoomType)
                                        {
                                            case ImmediateRoomType.R:
                                                if (actHero.XmlData.cAttrib == 1)
                                                {
                                                    this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.ImmediateRoomBuff), actHero, false);
                                                }
                                                break;

                                            case ImmediateRoomType.G:
                                                if (actHero.XmlData.cAttrib == 2)
                                                {
                                                    this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.ImmediateRoomBuff), actHero, false);
                                                }
                                                break;

                                            case ImmediateRoomType.B:
                                                if (actHero.XmlData.cAttrib == 3)
                                                {
                                                    this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.ImmediateRoomBuff), actHero, false);
                                                }
                                                break;

                                            case ImmediateRoomType.PL:
                                                if (actHero.GroupData.cGroup == 3)
                                                {
                                                    this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.ImmediateRoomBuff), actHero, false);
                                                }
                                                break;

                                            case ImmediateRoomType.GD:
                                                if (actHero.GroupData.cGroup == 2)
                                                {
                                                    this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.ImmediateRoomBuff), actHero, false);
                                                }
                                                break;

                                            case ImmediateRoomType.TJ:
                                                if (actHero.GroupData.cGroup == 1)
                                                {
                                                    this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.ImmediateRoomBuff), actHero, false);
                                                }
                                                break;

                                            case ImmediateRoomType.OTHER:
                                                if (actHero.GroupData.cGroup == 5)
                                                {
                                                    this.AddPassiveSkillBuff(new CSkill(_SKILLDATA_.ImmediateRoomBuff), actHero, false);
                                                }
                                                break;

                                            default:
                                                break;
                                        }
                                    }
                                    // Hit-wall SP upgrades for non-left heroes, capped at level 5.
                                    // The first skill's chance is 0.1 per level (level 5 gives
                                    // 0.5), and the second's is 0.05 per level (0.25).
                                    if (bisHitWall)
                                    {
                                        if ((nSPPlusOneLV != 0) && (actHero.m_cTeam != 1))
                                        {
                                            CSkill skill = new CSkill(_SKILLDATA_.HitWallSPID);
                                            int num4 = nSPPlusOneLV;
                                            if (num4 > 5)
                                            {
                                                num4 = 5;
                                            }
                                            skill.SkillData.fBProb1 = 0.1f * num4;
                                            this.AddPassiveSkillBuff(skill, actHero, true);
                                        }
                                        if ((nSPPlusTwoLV != 0) && (actHero.m_cTeam != 1))
                                        {
                                            CSkill skill2 = new CSkill(_SKILLDATA_.HitWallSPID2);
                                            int num5 = nSPPlusTwoLV;
                                            if (num5 > 5)
                                            {
                                                num5 = 5;
                                            }
                                            skill2.SkillData.fBProb1 = 0.05f * num5;
                                            this.AddPassiveSkillBuff(skill2, actHero, true);
                                        }
                                    }
                                    // Event buffs: attributes 1 to 3 read slots 0 to 2, and groups
                                    // 1, 2, 3 and 5 read slots 4, 5, 3 and 6. Any slot a hero
                                    // selects must be present in the dictionary. Zero ids are
                                    // skipped.
                                    if (t_PvPEventBuff != null)
                                    {
                                        List<uint> list2 = new List<uint>();
                                        switch (actHero.XmlData.cAttrib)
                                        {
                                            case 1:
                                                list2.AddRange(t_PvPEventBuff[0]);
                                                break;

                                            case 2:
                                                list2.AddRange(t_PvPEventBuff[1]);
                                                break;

                                            case 3:
                                                list2.AddRange(t_PvPEventBuff[2]);
                                                break;

                                            default:
                                                break;
                                        }
                                        switch (actHero.GroupData.cGroup)
                                        {
                                            case 1:
                                                list2.AddRange(t_PvPEventBuff[4]);
                                                break;

                                            case 2:
                                                list2.AddRange(t_PvPEventBuff[5]);
                                                break;

                                            case 3:
                                                list2.AddRange(t_PvPEventBuff[3]);
                                                break;

                                            case 5:
                                                list2.AddRange(t_PvPEventBuff[6]);
                                                break;

                                            default:
                                                break;
                                        }
                                        foreach (uint num6 in list2)
                                        {
                                            if (num6 != 0)
                                            {
                                                this.AddPvPEventBuff(num6, actHero);
                                            }
                                        }
                                    }
                                }
                                return;
                            }
                        }
                        return;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Adds one event buff to the hero as a passive buff and recalculates. No BuffEffect is
        /// sent here.
        /// </summary>
        private void AddPvPEventBuff(uint buff, CHero actHero)
        {
            CBuff aBuff = new CBuff(buff, (ProtoHero) actHero);
            if (actHero.AddPassiveBuff(aBuff))
            {
                actHero.CalcBuffAttr();
            }
        }

        /// <summary>
        /// Applies a passive (type 2) skill: builds buffs from uBuff1 and uBuff2 and spreads them
        /// by the skill's target code. If uBuff1 has no buff data, uBuff2 is not tried. For
        /// hit-wall SP skills, the skill's fBProb1 becomes the buff's fprob.
        /// </summary>
        private void AddPassiveSkillBuff(CSkill aSkill, CHero ActHero, bool hitwallbuff = false)
        {
            if (aSkill == null)
            {
                return;
            }
            if (aSkill.SkillData == null)
            {
                return;
            }
            if (aSkill.SkillData.cType != 2)
            {
                return;
            }
            CBuff aBuff = new CBuff(aSkill.SkillData.uBuff1, (ProtoHero) ActHero);
            if (aBuff.BuffData == null)
            {
                return;
            }
            if (hitwallbuff)
            {
                aBuff.fprob = aSkill.SkillData.fBProb1;
            }
            this.SetPassiveBuff(aBuff, ActHero, aSkill.SkillData.cTarget);
            aBuff = new CBuff(aSkill.SkillData.uBuff2, (ProtoHero) ActHero);
            if (aBuff.BuffData == null)
            {
                return;
            }
            this.SetPassiveBuff(aBuff, ActHero, aSkill.SkillData.cTarget);
        }

        /// <summary>
        /// Spreads a passive buff by target code: 3 the whole own team, 0 and 1 the caster, 7
        /// teammates with the same bUp, 5 teammates with the same bFront, 4 every enemy, 2 one
        /// enemy in the caster's place, 8 enemies with the same bUp, 6 enemies with the same
        /// bFront. Other codes add nothing. Allies get it as a passive buff and enemies as an
        /// enemy-passive buff, and each accepted add recalculates that hero.
        /// </summary>
        private void SetPassiveBuff(CBuff aBuff, CHero ActHero, byte TargetType)
        {
            CTeam team;
            if (!this.m_Teams.TryGetValue(ActHero.m_cTeam, out team))
            {
                return;
            }
            CTeam enemyTeam;
            if (ActHero.m_cTeam == TeamIndex(true))
            {
                if (!this.m_Teams.TryGetValue(TeamIndex(false), out enemyTeam))
                {
                    return;
                }
            }
            else if (!this.m_Teams.TryGetValue(TeamIndex(true), out enemyTeam))
            {
                return;
            }
            if (TargetType == 3)
            {
                foreach (CHero hero in team.m_Heros.Values)
                {
                    if ((hero != null) && hero.AddPassiveBuff(aBuff))
                    {
                        hero.CalcBuffAttr();
                    }
                }
            }
            else if ((TargetType == 0) || (TargetType == 1))
            {
                if (ActHero.AddPassiveBuff(aBuff))
                {
                    ActHero.CalcBuffAttr();
                }
            }
            else if (TargetType == 7)
            {
                foreach (CHero hero2 in team.m_Heros.Values)
                {
                    if (((hero2 != null) && (ActHero.bUp == hero2.bUp)) && hero2.AddPassiveBuff(aBuff))
                    {
                        hero2.CalcBuffAttr();
                    }
                }
            }
            else if (TargetType == 5)
            {
                foreach (CHero hero3 in team.m_Heros.Values)
                {
                    if (((hero3 != null) && (ActHero.bFront == hero3.bFront)) && hero3.AddPassiveBuff(aBuff))
                    {
                        hero3.CalcBuffAttr();
                    }
                }
            }
            else if (TargetType == 4)
            {
                foreach (CHero hero4 in enemyTeam.m_Heros.Values)
                {
                    if ((hero4 != null) && hero4.AddEnemyPassiveBuff(aBuff))
                    {
                        hero4.CalcBuffAttr();
                    }
                }
            }
            else if (TargetType == 2)
            {
                foreach (CHero hero5 in enemyTeam.m_Heros.Values)
                {
                    if ((hero5 != null) && ((ActHero.bUp == hero5.bUp) && (ActHero.bFront == hero5.bFront)))
                    {
                        if (hero5.AddEnemyPassiveBuff(aBuff))
                        {
                            hero5.CalcBuffAttr();
                        }
                        // Only the first enemy in the same place is buffed.
                        break;
                    }
                }
            }
            else if (TargetType == 8)
            {
                foreach (CHero hero6 in enemyTeam.m_Heros.Values)
                {
                    if (((hero6 != null) && (ActHero.bUp == hero6.bUp)) && hero6.AddEnemyPassiveBuff(aBuff))
                    {
                        hero6.CalcBuffAttr();
                    }
                }
            }
            else if (TargetType == 6)
            {
                foreach (CHero hero7 in enemyTeam.m_Heros.Values)
                {
                    if (((hero7 != null) && (ActHero.bFront == hero7.bFront)) && hero7.AddEnemyPassiveBuff(aBuff))
                    {
                        hero7.CalcBuffAttr();
                    }
                }
            }
        }

        /// <summary>
        /// Starts an addendum-boss battle from given line-ups. Like the other byte-returning
        /// starts, it returns 3 when a team slot is missing, 2 when the right team ends up empty, 1
        /// when the left team does, and 0 on success. Heroes are kept only if their m_cTeam matches
        /// their list. The boss moves from Addendum_1 to Main_1, and the verified states are
        /// applied once the heroes exist.
        /// </summary>
        public byte StartAddendumBossBattle(int nSeed, _ADDENDUMBOSSDATA_ t_AddBossData, CHero[] t_PlayerHero, CHero[] t_DefenderHero, CHeroVerify[] t_HeroVerifys, uint mapID, uint waveID)
        {
            this.battleType = BattleType.ADDENDUMBOSS;
            this.m_AddBossData = t_AddBossData;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return 3;
            }
            if (this.m_Teams[key] == null)
            {
                return 3;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return 3;
            }
            if (this.m_Teams[index] == null)
            {
                return 3;
            }
            this.Clear();
            this.m_uMapID = mapID;
            this.m_uWaveID = waveID;
            this.m_nSeed = nSeed;
            // aRandom is static, so reseeding it here resets the random sequence for every
            // instance.
            aRandom = new Random(this.m_nSeed);
            foreach (CHero hero in t_PlayerHero)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    this.AddHero(hero);
                }
            }
            foreach (CHero hero2 in t_DefenderHero)
            {
                if ((hero2 != null) && (hero2.m_cTeam == key))
                {
                    this.AddHero(hero2);
                }
            }
            // The left team must contain a hero at Addendum_1 for this lookup to succeed.
            CHero hero3 = this.m_Teams[key].m_Heros[CTeamPos.Addendum_1];
            if (((hero3 != null) && (hero3.nHP > 0)) && (hero3.m_ActPos == CTeamPos.Addendum_1))
            {
                this.UnitUIChangeHero(hero3.m_cTeam, CTeamPos.Main_1, hero3);
                this.m_Teams[key].m_HeroActPos[CTeamPos.Main_1] = hero3.TeamPos;
                this.m_Teams[key].m_HeroActPos[hero3.m_ActPos] = CTeamPos.None;
                hero3.m_ActPos = CTeamPos.Main_1;
                this.SwitchHeroPos(hero3, 1f, 0f);
            }
            foreach (CHeroVerify verify in t_HeroVerifys)
            {
                this.ResetCHeroData(verify);
            }
            // The right team is checked first, so with both teams empty the result is 2.
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return 2;
            }
            if (this.m_Teams[key].m_Heros.Count == 0)
            {
                return 1;
            }
            // Only the left side's auto-cast is switched on here.
            this.SetTeamAutoCast(key, true);
            this.Init();
            if (this.m_BattleDebugLog)
            {
                this.m_Log = this.m_Log + "AddendumBoss Battle Start\n";
            }
            return 0;
        }

        /// <summary>
        /// Starts an immediate battle. The room type and first mover go into statics before
        /// anything else, the map comes from the room, and the wave id is 1. Neither team's
        /// auto-cast is set here. Return codes are those of StartAddendumBossBattle.
        /// </summary>
        public byte StartImmediateBattle(int nSeed, CHero[] t_PlayerHero, CHero[] t_DefenderHero, bool bFirst, ImmediateRoomType type = ImmediateRoomType.NONE)
        {
            this.battleType = BattleType.IMMEDIATE;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return 3;
            }
            if (this.m_Teams[key] == null)
            {
                return 3;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return 3;
            }
            if (this.m_Teams[index] == null)
            {
                return 3;
            }
            m_RoomType = type;
            bImmediate_First = bFirst;
            this.Clear();
            this.m_uMapID = this.GetImmediateMapID(type);
            this.m_uWaveID = 1;
            this.m_nSeed = nSeed;
            aRandom = new Random(this.m_nSeed);
            foreach (CHero hero in t_PlayerHero)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    this.AddHero(hero);
                }
            }
            foreach (CHero hero2 in t_DefenderHero)
            {
                if ((hero2 != null) && (hero2.m_cTeam == key))
                {
                    this.AddHero(hero2);
                }
            }
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return 2;
            }
            if (this.m_Teams[key].m_Heros.Count == 0)
            {
                return 1;
            }
            this.Init();
            if (this.m_BattleDebugLog)
            {
                this.m_Log = this.m_Log + "Immediate Battle Start\n";
            }
            return 0;
        }

        /// <summary>
        /// Starts a casino battle on a fixed map and wave 1, with both sides auto-casting. The
        /// event buffs are stored before Init, so its passive rebuild already hands them to
        /// HeroPassiveSkillBuff.
        /// </summary>
        public byte StartNewCasinoBattle(int nSeed, CHero[] t_PlayerHero, CHero[] t_DefenderHero, Dictionary<byte, List<uint>> t_CasinoEventBuff)
        {
            this.battleType = BattleType.CASINO;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return 3;
            }
            if (this.m_Teams[key] == null)
            {
                return 3;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return 3;
            }
            if (this.m_Teams[index] == null)
            {
                return 3;
            }
            this.Clear();
            this.m_uMapID = 200113;
            this.m_uWaveID = 1;
            this.m_nSeed = nSeed;
            aRandom = new Random(this.m_nSeed);
            foreach (CHero hero in t_PlayerHero)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    this.AddHero(hero);
                }
            }
            foreach (CHero hero2 in t_DefenderHero)
            {
                if ((hero2 != null) && (hero2.m_cTeam == key))
                {
                    this.AddHero(hero2);
                }
            }
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return 2;
            }
            if (this.m_Teams[key].m_Heros.Count == 0)
            {
                return 1;
            }
            this.SetTeamAutoCast(index, true);
            this.SetTeamAutoCast(key, true);
            this.m_PvPEventBuff = t_CasinoEventBuff;
            this.Init();
            return 0;
        }

        /// <summary>
        /// Starts a wave-based map battle with the given right heroes; the left side comes from the
        /// map's waves. battleType is not set here, so the value already on the instance applies.
        /// If the first wave does not exist, everything is cleared and false is returned.
        /// </summary>
        public bool StartNewMapBattle(int t_nSeed, uint uMapID, CHero[] RightHeros, float fItemDropProAdd, byte[] bGetWaveDataItems, float fItemDropBonusRate = 1f)
        {
            this.m_fItemDropProAdd = fItemDropProAdd;
            this.m_fItemDropBonusRate = fItemDropBonusRate;
            this.m_bGetWaveDataItems = bGetWaveDataItems;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return false;
            }
            if (this.m_Teams[key] == null)
            {
                return false;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return false;
            }
            if (this.m_Teams[index] == null)
            {
                return false;
            }
            this.Clear();
            this.m_uMapID = uMapID;
            this.m_nSeed = t_nSeed;
            aRandom = new Random(this.m_nSeed);
            this.m_ItemRandom = new Random(this.m_nSeed);
            foreach (CHero hero in RightHeros)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    this.AddHero(hero);
                }
            }
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return false;
            }
            // The wave id starts at mapID * 100 and CheckNextWave loads the next id: map 200113
            // starts at 20011300, so the first wave loaded is 20011301.
            this.m_uWaveID = (uint) (this.m_uMapID * 100);
            if (this.CheckNextWave())
            {
                this.Init();
                this.BattleNextWave();
                return true;
            }
            this.Clear();
            return false;
        }

        /// <summary>
        /// Point-collection battle: fixed map, wave 1, and the left side auto-casts. Return codes
        /// are as in StartAddendumBossBattle.
        /// </summary>
        public byte StartNewPointCollectionBattle(int nSeed, CHero[] t_PlayerHero, CHero[] t_DefenderHero)
        {
            this.battleType = BattleType.POINT_COLLECTION;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return 3;
            }
            if (this.m_Teams[key] == null)
            {
                return 3;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return 3;
            }
            if (this.m_Teams[index] == null)
            {
                return 3;
            }
            this.Clear();
            this.m_uMapID = 200113;
            this.m_uWaveID = 1;
            this.m_nSeed = nSeed;
            aRandom = new Random(this.m_nSeed);
            foreach (CHero hero in t_PlayerHero)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    this.AddHero(hero);
                }
            }
            foreach (CHero hero2 in t_DefenderHero)
            {
                if ((hero2 != null) && (hero2.m_cTeam == key))
                {
                    this.AddHero(hero2);
                }
            }
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return 2;
            }
            if (this.m_Teams[key].m_Heros.Count == 0)
            {
                return 1;
            }
            this.SetTeamAutoCast(key, true);
            this.Init();
            if (this.m_BattleDebugLog)
            {
                this.m_Log = this.m_Log + "Point Collection Battle Start\n";
            }
            return 0;
        }

        /// <summary>
        /// PvE battle, set up the same way as point collection and differing only in battleType and
        /// the log line.
        /// </summary>
        public byte StartNewPvEBattle(int nSeed, CHero[] t_PlayerHero, CHero[] t_DefenderHero)
        {
            this.battleType = BattleType.PVE;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return 3;
            }
            if (this.m_Teams[key] == null)
            {
                return 3;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return 3;
            }
            if (this.m_Teams[index] == null)
            {
                return 3;
            }
            this.Clear();
            this.m_uMapID = 200113;
            this.m_uWaveID = 1;
            this.m_nSeed = nSeed;
            aRandom = new Random(this.m_nSeed);
            foreach (CHero hero in t_PlayerHero)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    this.AddHero(hero);
                }
            }
            foreach (CHero hero2 in t_DefenderHero)
            {
                if ((hero2 != null) && (hero2.m_cTeam == key))
                {
                    this.AddHero(hero2);
                }
            }
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return 2;
            }
            if (this.m_Teams[key].m_Heros.Count == 0)
            {
                return 1;
            }
            this.SetTeamAutoCast(key, true);
            this.Init();
            if (this.m_BattleDebugLog)
            {
                this.m_Log = this.m_Log + "PVE Battle Start\n";
            }
            return 0;
        }

        /// <summary>
        /// PvP battle. Like the casino start, both sides auto-cast and the event buffs are stored
        /// for Init's passive rebuild.
        /// </summary>
        public byte StartNewPvPBattle(int nSeed, CHero[] t_PlayerHero, CHero[] t_DefenderHero, Dictionary<byte, List<uint>> t_PvPEventBuff)
        {
            this.battleType = BattleType.PVP;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return 3;
            }
            if (this.m_Teams[key] == null)
            {
                return 3;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return 3;
            }
            if (this.m_Teams[index] == null)
            {
                return 3;
            }
            this.Clear();
            this.m_uMapID = 200113;
            this.m_uWaveID = 1;
            this.m_nSeed = nSeed;
            aRandom = new Random(this.m_nSeed);
            foreach (CHero hero in t_PlayerHero)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    this.AddHero(hero);
                }
            }
            foreach (CHero hero2 in t_DefenderHero)
            {
                if ((hero2 != null) && (hero2.m_cTeam == key))
                {
                    this.AddHero(hero2);
                }
            }
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return 2;
            }
            if (this.m_Teams[key].m_Heros.Count == 0)
            {
                return 1;
            }
            this.SetTeamAutoCast(index, true);
            this.SetTeamAutoCast(key, true);
            this.m_PvPEventBuff = t_PvPEventBuff;
            this.Init();
            return 0;
        }

        /// <summary>
        /// Challenge battle. It clears the three achievement flags, loads the challenge map record
        /// and runs waves from _CHALLENGEWAVEDATA_, starting at mapID * 100 + 1 as in
        /// StartNewMapBattle. Returns false when a team slot is missing, no right hero was added,
        /// or the first wave does not exist.
        /// </summary>
        public bool StartChallengeBattle(int nSeed, DB_CHALLENGEMAP_DATA tChallengeMapData, CHero[] RightHeros)
        {
            this.battleType = BattleType.CHALLENGE;
            m_ChallengeCondition1 = false;
            m_ChallengeCondition2 = false;
            m_ChallengeCondition3 = false;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return false;
            }
            if (this.m_Teams[key] == null)
            {
                return false;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return false;
            }
            if (this.m_Teams[index] == null)
            {
                return false;
            }
            this.Clear();
            this.m_ChallengeMapData = tChallengeMapData;
            this.m_ChallengeMap = _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(this.m_ChallengeMapData.uMapID);
            this.m_uMapID = tChallengeMapData.uMapID;
            this.m_nSeed = nSeed;
            aRandom = new Random(this.m_nSeed);
            foreach (CHero hero in RightHeros)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    this.AddHero(hero);
                }
            }
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return false;
            }
            this.m_uWaveID = (uint) (this.m_uMapID * 100);
            this.SetTeamAutoCast(key, true);
            if (this.m_BattleDebugLog)
            {
                this.m_Log = this.m_Log + "Challenge Battle Start\n";
            }
            if (this.CheckNextWave())
            {
                this.Init();
                this.BattleNextWave();
                return true;
            }
            this.Clear();
            return false;
        }

        /// <summary>
        /// Ends the current wave. bLeftWin true means the left side won, which calls BattleLose.
        /// Otherwise the wave's item is recorded once, outside challenges, then the next wave
        /// starts if there is one. After the last wave, challenge achievements are checked and
        /// BattleWin is called. CheckNextWave rebuilds only the left team, so the right heroes stay
        /// the same objects into the next wave.
        /// </summary>
        public void WaveEnd(bool bLeftWin)
        {
            this.bActive = false;
            this.BattlePlay(false);
            if (bLeftWin)
            {
                this.BattleLose();
            }
            else
            {
                if ((this.battleType != BattleType.CHALLENGE) && !this.m_WaveCheck.Contains(this.m_uWaveID))
                {
                    this.m_WaveCheck.Add(this.m_uWaveID);
                    _WAVEDATA_ data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(this.m_uWaveID);
                    // Addendum-boss fights get no wave item. Wave 20011303 uses flag index 2.
                    if (((data != null) && (this.battleType != BattleType.ADDENDUMBOSS)) && ((data.uItemID > 0) && (this.m_bGetWaveDataItems[(data.id % 100) - 1] == 1)))
                    {
                        this.m_WaveItem.Add(data.uItemID);
                    }
                }
                // CheckNextWave replaces the left team and advances m_uWaveID before Init, so Init
                // sees the new wave.
                if (this.CheckNextWave())
                {
                    this.Init();
                    this.BattleNextWave();
                }
                else
                {
                    if (this.battleType == BattleType.CHALLENGE)
                    {
                        if (this.CheckChallengeCondition(this.m_ChallengeMap.uAchievement1, this.m_ChallengeMap.uAchievementNum1))
                        {
                            m_ChallengeCondition1 = true;
                        }
                        if (this.CheckChallengeCondition(this.m_ChallengeMap.uAchievement2, this.m_ChallengeMap.uAchievementNum2))
                        {
                            m_ChallengeCondition2 = true;
                        }
                        if (this.CheckChallengeCondition(this.m_ChallengeMap.uAchievement3, this.m_ChallengeMap.uAchievementNum3))
                        {
                            m_ChallengeCondition3 = true;
                        }
                    }
                    this.BattleWin();
                }
            }
        }

        /// <summary>
        /// Lists the items of every wave of the map whose flag in m_bGetWaveDataItems is 1, walking
        /// wave ids from mapID * 100 + 1 until one is missing. It does not look at which waves were
        /// won. m_ItemRandom is reseeded from m_nSeed on each call.
        /// </summary>
        public List<uint> GetRewardItems()
        {
            this.m_ItemRandom = new Random(this.m_nSeed);
            List<uint> list = new List<uint>();
            uint waveID = this.m_uMapID * 100;
            waveID++;
            _WAVEDATA_ data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(waveID);
            while (data != null)
            {
                if ((data.uItemID > 0) && (this.m_bGetWaveDataItems[(data.id % 100) - 1] == 1))
                {
                    list.Add(data.uItemID);
                }
                waveID++;
                data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(waveID);
            }
            return list;
        }

        /// <summary>
        /// Hook for floating numbers; here it only logs. When the hero is its own source, the log
        /// line leaves out the second hero.
        /// </summary>
        public virtual void ShowValText(float fDelay, float fHitSec, ValTextType cType, int nVal, CHero aHero, bool bCrit, CHero fromHero)
        {
            if (this.m_BattleDebugLog)
            {
                string str;
                if (aHero == fromHero)
                {
                    str = string.Format("{3}{0}\t{2}\tVal: {1}", new object[] { cType.ToString(), nVal, aHero.GetDebugInfo(), bCrit ? "Crit" : string.Empty });
                }
                else
                {
                    str = string.Format("{4}{0}\t{3}\t{2}\tVal: {1}", new object[] { cType.ToString(), nVal, aHero.GetDebugInfo(), fromHero.GetDebugInfo(), bCrit ? "Crit" : string.Empty });
                }
                this.m_Log = this.m_Log + str + "\n";
            }
        }

        public virtual void SwitchHeroPos(CHero ActHero, float fSwitch, float fDelay)
        {
        }

        /// <summary>
        /// Empties one team and tells the presentation through BattleTeamClear.
        /// </summary>
        public void TeamClear(byte t_cTeam)
        {
            this.m_Teams[t_cTeam].Clear();
            this.BattleTeamClear(t_cTeam);
        }

        /// <summary>
        /// Rebuilds the passive buffs team t_cTeam gives its own heroes and the enemy-passive buffs
        /// it casts on the other team, then reports the difference. Old ids are saved per TeamPos
        /// and the lists cleared, each hero's passives are re-added, and ids that vanished or
        /// appeared go to BuffEffect as removals or additions. It is called after any change in
        /// line-up, life or round that the passives depend on.
        /// </summary>
        public void TeamPassiveSkillBuff(byte t_cTeam)
        {
            CTeam team;
            if (this.m_Teams.TryGetValue(t_cTeam, out team))
            {
                CTeam team2;
                if (t_cTeam == TeamIndex(true))
                {
                    if (!this.m_Teams.TryGetValue(TeamIndex(false), out team2))
                    {
                        return;
                    }
                }
                else if (!this.m_Teams.TryGetValue(TeamIndex(true), out team2))
                {
                    return;
                }
                // Old passive ids of the own team, keyed by TeamPos. The lists are emptied so
                // HeroPassiveSkillBuff starts from nothing.
                Dictionary<CTeamPos, uint[]> dictionary = new Dictionary<CTeamPos, uint[]>();
                foreach (CHero hero in team.m_Heros.Values)
                {
                    if (hero != null)
                    {
                        dictionary[hero.TeamPos] = Enumerable.ToArray<uint>(hero.m_PassBuffs.Keys);
                        hero.m_PassBuffs.Clear();
                    }
                }
                // The other team's enemy-passive lists are cleared too, since they hold what this
                // team's heroes cast on them.
                Dictionary<CTeamPos, uint[]> dictionary2 = new Dictionary<CTeamPos, uint[]>();
                foreach (CHero hero2 in team2.m_Heros.Values)
                {
                    if (hero2 != null)
                    {
                        dictionary2[hero2.TeamPos] = Enumerable.ToArray<uint>(hero2.m_EnemyPassBuffs.Keys);
                        hero2.m_EnemyPassBuffs.Clear();
                    }
                }
                // Berserk is due for the left team on the last wave once rounds since the rebirth
                // exceed twice nBerserkRound. Addendum-boss battles take nBerserkRound from their
                // boss data instead. With nBerserkRound 3 and no rebirth, it holds from round 7.
                bool bBerserk = false;
                if (this.battleType != BattleType.CHALLENGE)
                {
                    if ((((t_cTeam == TeamIndex(true)) && (_GAMEDATA_<uint, _WAVEDATA_>.GetData((uint) (this.m_uWaveID + 1)) == null)) && (this.battleType != BattleType.ADDENDUMBOSS)) && ((_GAMEDATA_<uint, _WAVEDATA_>.GetData(this.m_uWaveID) != null) && ((_GAMEDATA_<uint, _WAVEDATA_>.GetData(this.m_uWaveID).nBerserkRound > 0) && ((_GAMEDATA_<uint, _WAVEDATA_>.GetData(this.m_uWaveID).nBerserkRound * 2) < ((this.m_nRound - this.m_nReBirthRound) + 1)))))
                    {
                        bBerserk = true;
                    }
                }
                else if (((t_cTeam == TeamIndex(true)) && (_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData((uint) (this.m_uWaveID + 1)) == null)) && ((_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(this.m_uWaveID) != null) && ((_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(this.m_uWaveID).nBerserkRound > 0) && ((_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(this.m_uWaveID).nBerserkRound * 2) < ((this.m_nRound - this.m_nReBirthRound) + 1)))))
                {
                    bBerserk = true;
                }
                if (((t_cTeam == TeamIndex(true)) && (this.battleType == BattleType.ADDENDUMBOSS)) && (((this.m_AddBossData != null) && (this.m_AddBossData.nBerserkRound > 0)) && ((this.m_AddBossData.nBerserkRound * 2) < ((this.m_nRound - this.m_nReBirthRound) + 1))))
                {
                    bBerserk = true;
                }
                foreach (CHero hero3 in team.m_Heros.Values)
                {
                    this.HeroPassiveSkillBuff(hero3, bBerserk, this.m_uMapID, this.m_PvPEventBuff);
                    // In hit-wall mode, every left hero also puts its AFSkill's uBuff1 on itself
                    // at each rebuild, using the same delay rule as SkillAct. This can draw from
                    // aRandom.
                    if (bisHitWall && (hero3.m_cTeam == 1))
                    {
                        CSkill skill = hero3.AFSkill;
                        float num = 0f;
                        float num2 = 0f;
                        bool flag2 = false;
                        bool flag3 = false;
                        if (skill.SkillPicData != null)
                        {
                            flag2 = skill.SkillPicData.cMove > 0;
                            flag3 = skill.SkillData.cType == 1;
                            if (skill.SkillPicData.fHitDelay1 > num)
                            {
                                num = skill.SkillPicData.fHitDelay1;
                            }
                            if (skill.SkillPicData.fHitDelay2 > num)
                            {
                                num = skill.SkillPicData.fHitDelay2;
                            }
                            if (skill.SkillPicData.fHitSec1 > num2)
                            {
                                num2 = skill.SkillPicData.fHitSec1;
                            }
                            if (skill.SkillPicData.fHitSec2 > num2)
                            {
                                num2 = skill.SkillPicData.fHitSec2;
                            }
                            if (flag2)
                            {
                                num += 0.5f;
                            }
                            if (flag3)
                            {
                                num += 1.5f;
                            }
                        }
                        this.SkillBuff(skill.SkillData.uBuff1, skill.SkillData.fBProb1, hero3, hero3, num, false, true);
                    }
                }
                Dictionary<CTeamPos, uint[]> dictionary3 = new Dictionary<CTeamPos, uint[]>();
                foreach (CHero hero4 in team.m_Heros.Values)
                {
                    if (hero4 != null)
                    {
                        if (dictionary3.ContainsKey(hero4.TeamPos))
                        {
                            dictionary3[hero4.TeamPos] = Enumerable.ToArray<uint>(hero4.m_PassBuffs.Keys);
                        }
                        else
                        {
                            dictionary3.Add(hero4.TeamPos, Enumerable.ToArray<uint>(hero4.m_PassBuffs.Keys));
                        }
                    }
                }
                // An id in the old list but not in the new one is reported as removed, and an id
                // only in the new list as added. Ids in both stay silent.
                foreach (CTeamPos num5 in dictionary.Keys)
                {
                    uint[] sourceArray = dictionary[num5];
                    uint[] other = new uint[0];
                    if (dictionary3.ContainsKey(num5))
                    {
                        other = dictionary3[num5];
                    }
                    if (team.m_Heros.ContainsKey(num5))
                    {
                        CHero hero5 = team.m_Heros[num5];
                        if (hero5 != null)
                        {
                            foreach (uint num6 in sourceArray)
                            {
                                if (!Enumerable.Contains<uint>(other, num6))
                                {
                                    this.BuffEffect(hero5, num6, false, true, 0f);
                                }
                            }
                            foreach (uint num7 in other)
                            {
                                if (!Enumerable.Contains<uint>(sourceArray, num7))
                                {
                                    this.BuffEffect(hero5, num7, true, true, 0f);
                                }
                            }
                        }
                    }
                }
                // Same comparison for the other team's enemy-passive buffs.
                Dictionary<CTeamPos, uint[]> dictionary4 = new Dictionary<CTeamPos, uint[]>();
                foreach (CHero hero6 in team2.m_Heros.Values)
                {
                    if (hero6 != null)
                    {
                        dictionary4[hero6.TeamPos] = Enumerable.ToArray<uint>(hero6.m_EnemyPassBuffs.Keys);
                    }
                }
                foreach (CTeamPos num9 in dictionary2.Keys)
                {
                    uint[] numArray3 = dictionary2[num9];
                    uint[] numArray4 = new uint[0];
                    if (dictionary4.ContainsKey(num9))
                    {
                        numArray4 = dictionary4[num9];
                    }
                    if (team2.m_Heros.ContainsKey(num9))
                    {
                        CHero hero7 = team2.m_Heros[num9];
                        if (hero7 != null)
                        {
                            foreach (uint num10 in numArray3)
                            {
                                if (!Enumerable.Contains<uint>(numArray4, num10))
                                {
                                    this.BuffEffect(hero7, num10, false, true, 0f);
                                }
                            }
                            foreach (uint num11 in numArray4)
                            {
                                if (!Enumerable.Contains<uint>(numArray3, num11))
                                {
                                    this.BuffEffect(hero7, num11, true, true, 0f);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook called when a sub hero or the boss takes over a slot, before the slot maps change.
        /// </summary>
        public virtual void UnitUIChangeHero(byte t_cTeam, CTeamPos o_TeamPos, CHero SetHero)
        {
        }

        public virtual void UnitUIMove(byte t_cTeam, CTeamPos o_TeamPos, CTeamPos t_ActPos, float fSwitch, float fDelay, CHero SetHero)
        {
        }

        /// <summary>
        /// Hook called when a hero's SP is emptied by a cast or set around a boss special skill.
        /// </summary>
        public virtual void UpdateSP(CTeamPos aTeamPos, CTeamPos aActPos)
        {
        }

        /// <summary>
        /// Hook called for each bubble SP gain, with the amount, 1 or 2.
        /// </summary>
        public virtual void UpdateSPByBubble(CTeamPos aTeamPos, CTeamPos aActPos, int point)
        {
        }

        /// <summary>
        /// Loads the next wave, id m_uWaveID + 1, into the left team, reading _WAVEDATA_ or, in
        /// challenges, _CHALLENGEWAVEDATA_. When that wave is missing, the teams and wave id stay
        /// as they are and false is returned. Otherwise the left team is cleared, the wave id
        /// advanced and the heroes built: a boss wave gets one boss at Main_1, and other waves get
        /// up to four main and two sub heroes. The left team is then set to auto-cast.
        /// </summary>
        public bool CheckNextWave()
        {
            byte index = TeamIndex(true);
            if (!this.m_Teams.ContainsKey(index))
            {
                return false;
            }
            if (this.m_Teams[index] == null)
            {
                return false;
            }
            uint num = this.m_uWaveID + 1;
            if (this.battleType != BattleType.CHALLENGE)
            {
                _WAVEDATA_ data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(num);
                // isBossFight is static, so any wave load outside a BOSS_FIGHT battle clears
                // whatever an earlier boss fight left.
                if (this.battleType != BattleType.BOSS_FIGHT)
                {
                    isBossFight = false;
                }
                if (data == null)
                {
                    return false;
                }
                this.TeamClear(index);
                this.m_uWaveID = num;
                // A boss wave builds the boss from m_BossData at the stored iBossHP, which also
                // becomes nBossHP. The left team's auto-cast is set and setup ends here.
                if (data.nIsBoss == 1)
                {
                    _BOSSFIGHTDATA_ bossDataByIDLV = CalculationsData.GetBossDataByIDLV(this.m_BossData.iBossID, this.m_BossData.iBOssLV);
                    CHero aHero = new CHero(bossDataByIDLV, CTeamPos.Main_1, null, index, this.m_BossData.iBossHP);
                    this.AddHero(aHero);
                    this.SetTeamAutoCast(index, true);
                    nIsBoss = true;
                    nBossHP = this.m_BossData.iBossHP;
                    return true;
                }
                if (data.uMainHero1 > 0)
                {
                    CHero hero2 = null;
                    // In a boss fight the hero level may be coded: -1 takes the boss level and -2
                    // half of it, rounded down (boss level 7 gives 3). Other values are used as
                    // they are. This branch passes 1 as the last argument and does not use
                    // nMonsterHpBuff.
                    if (isBossFight)
                    {
                        int lv = 1;
                        if (data.nHeroLv == -1)
                        {
                            lv = this.m_BossData.iBOssLV;
                        }
                        else if (data.nHeroLv == -2)
                        {
                            lv = this.m_BossData.iBOssLV / 2;
                        }
                        else
                        {
                            lv = data.nHeroLv;
                        }
                        hero2 = new CHero(data.uMainHero1, lv, CTeamPos.Main_1, null, index, 1);
                    }
                    else if (data.nMonsterHpBuff != 0)
                    {
                        // Outside boss fights, nMonsterHpBuff goes to the constructor when it is
                        // non-zero, else 1. The other five slots follow the same pattern.
                        hero2 = new CHero(data.uMainHero1, data.nHeroLv, CTeamPos.Main_1, null, index, data.nMonsterHpBuff);
                    }
                    else
                    {
                        hero2 = new CHero(data.uMainHero1, data.nHeroLv, CTeamPos.Main_1, null, index, 1);
                    }
                    this.AddHero(hero2);
                }
                if (data.uMainHero2 > 0)
                {
                    CHero hero3 = null;
                    if (isBossFight)
                    {
                        int num3 = 1;
                        if (data.nHeroLv == -1)
                        {
                            num3 = this.m_BossData.iBOssLV;
                        }
                        else if (data.nHeroLv == -2)
                        {
                            num3 = this.m_BossData.iBOssLV / 2;
                        }
                        else
                        {
                            num3 = data.nHeroLv;
                        }
                        hero3 = new CHero(data.uMainHero2, num3, CTeamPos.Main_2, null, index, 1);
                    }
                    else if (data.nMonsterHpBuff != 0)
                    {
                        hero3 = new CHero(data.uMainHero2, data.nHeroLv, CTeamPos.Main_2, null, index, data.nMonsterHpBuff);
                    }
                    else
                    {
                        hero3 = new CHero(data.uMainHero2, data.nHeroLv, CTeamPos.Main_2, null, index, 1);
                    }
                    this.AddHero(hero3);
                }
                if (data.uMainHero3 > 0)
                {
                    CHero hero4 = null;
                    if (isBossFight)
                    {
                        int num4 = 1;
                        if (data.nHeroLv == -1)
                        {
                            num4 = this.m_BossData.iBOssLV;
                        }
                        else if (data.nHeroLv == -2)
                        {
                            num4 = this.m_BossData.iBOssLV / 2;
                        }
                        else
                        {
                            num4 = data.nHeroLv;
                        }
                        hero4 = new CHero(data.uMainHero3, num4, CTeamPos.Main_3, null, index, 1);
                    }
                    else if (data.nMonsterHpBuff != 0)
                    {
                        hero4 = new CHero(data.uMainHero3, data.nHeroLv, CTeamPos.Main_3, null, index, data.nMonsterHpBuff);
                    }
                    else
                    {
                        hero4 = new CHero(data.uMainHero3, data.nHeroLv, CTeamPos.Main_3, null, index, 1);
                    }
                    this.AddHero(hero4);
                }
                if (data.uMainHero4 > 0)
                {
                    CHero hero5 = null;
                    if (isBossFight)
                    {
                        int num5 = 1;
                        if (data.nHeroLv == -1)
                        {
                            num5 = this.m_BossData.iBOssLV;
                        }
                        else if (data.nHeroLv == -2)
                        {
                            num5 = this.m_BossData.iBOssLV / 2;
                        }
                        else
                        {
                            num5 = data.nHeroLv;
                        }
                        hero5 = new CHero(data.uMainHero4, num5, CTeamPos.Main_4, null, index, 1);
                    }
                    else if (data.nMonsterHpBuff != 0)
                    {
                        hero5 = new CHero(data.uMainHero4, data.nHeroLv, CTeamPos.Main_4, null, index, data.nMonsterHpBuff);
                    }
                    else
                    {
                        hero5 = new CHero(data.uMainHero4, data.nHeroLv, CTeamPos.Main_4, null, index, 1);
                    }
                    this.AddHero(hero5);
                }
                if (data.uSubHero1 > 0)
                {
                    CHero hero6 = null;
                    if (isBossFight)
                    {
                        int num6 = 1;
                        if (data.nHeroLv == -1)
                        {
                            num6 = this.m_BossData.iBOssLV;
                        }
                        else if (data.nHeroLv == -2)
                        {
                            num6 = this.m_BossData.iBOssLV / 2;
                        }
                        else
                        {
                            num6 = data.nHeroLv;
                        }
                        hero6 = new CHero(data.uSubHero1, num6, CTeamPos.Sub_1, null, index, 1);
                    }
                    else if (data.nMonsterHpBuff != 0)
                    {
                        hero6 = new CHero(data.uSubHero1, data.nHeroLv, CTeamPos.Sub_1, null, index, data.nMonsterHpBuff);
                    }
                    else
                    {
                        hero6 = new CHero(data.uSubHero1, data.nHeroLv, CTeamPos.Sub_1, null, index, 1);
                    }
                    this.AddHero(hero6);
                }
                if (data.uSubHero2 > 0)
                {
                    CHero hero7 = null;
                    if (isBossFight)
                    {
                        int num7 = 1;
                        if (data.nHeroLv == -1)
                        {
                            num7 = this.m_BossData.iBOssLV;
                        }
                        else if (data.nHeroLv == -2)
                        {
                            num7 = this.m_BossData.iBOssLV / 2;
                        }
                        else
                        {
                            num7 = data.nHeroLv;
                        }
                        hero7 = new CHero(data.uSubHero2, num7, CTeamPos.Sub_2, null, index, 1);
                    }
                    else if (data.nMonsterHpBuff != 0)
                    {
                        hero7 = new CHero(data.uSubHero2, data.nHeroLv, CTeamPos.Sub_2, null, index, data.nMonsterHpBuff);
                    }
                    else
                    {
                        hero7 = new CHero(data.uSubHero2, data.nHeroLv, CTeamPos.Sub_2, null, index, 1);
                    }
                    this.AddHero(hero7);
                }
                // Hit-wall mode overwrites the bubble chances in the wave data object from GetData
                // with the upgrade levels. Per color, levels 1 to 5 give basic/double rates of
                // 40/0, 80/0, 80/20, 40/60 and 0/100. nBubbleProb is the sum capped at 100, so red
                // 3 with green 2 gives 80 + 20 + 80 = 180, capped to 100.
                if (bisHitWall)
                {
                    data.nBubbleProb = 0;
                    data.nBubbleR = 0;
                    data.nBubbleR2 = 0;
                    data.nBubbleG = 0;
                    data.nBubbleG2 = 0;
                    data.nBubbleB = 0;
                    data.nBubbleB2 = 0;
                    if (nRedBallLV != 0)
                    {
                        switch (nRedBallLV)
                        {
                            case 1:
                                data.nBubbleR = 40;
                                break;

                            case 2:
                                data.nBubbleR = 80;
                                break;

                            case 3:
                                data.nBubbleR = 80;
                                data.nBubbleR2 = 20;
                                break;

                            case 4:
                                data.nBubbleR = 40;
                                data.nBubbleR2 = 60;
                                break;

                            case 5:
                                data.nBubbleR2 = 100;
                                break;

                            default:
                                break;
                        }
                    }
                    if (nGreenBallLV != 0)
                    {
                        switch (nGreenBallLV)
                        {
                            case 1:
                                data.nBubbleG = 40;
                                break;

                            case 2:
                                data.nBubbleG = 80;
                                break;

                            case 3:
                                data.nBubbleG = 80;
                                data.nBubbleG2 = 20;
                                break;

                            case 4:
                                data.nBubbleG = 40;
                                data.nBubbleG2 = 60;
                                break;

                            case 5:
                                data.nBubbleG2 = 100;
                                break;

                            default:
                                break;
                        }
                    }
                    if (nBlueBallLV != 0)
                    {
                        switch (nBlueBallLV)
                        {
                            case 1:
                                data.nBubbleB = 40;
                                break;

                            case 2:
                                data.nBubbleB = 80;
                                break;

                            case 3:
                                data.nBubbleB = 80;
                                data.nBubbleB2 = 20;
                                break;

                            case 4:
                                data.nBubbleB = 40;
                                data.nBubbleB2 = 60;
                                break;

                            case 5:
                                data.nBubbleB2 = 100;
                                break;

                            default:
                                break;
                        }
                    }
                    data.nBubbleProb = ((((((data.nBubbleR + data.nBubbleR2) + data.nBubbleG) + data.nBubbleG2) + data.nBubbleB) + data.nBubbleB2) >= 100) ? 100 : (((((data.nBubbleR + data.nBubbleR2) + data.nBubbleG) + data.nBubbleG2) + data.nBubbleB) + data.nBubbleB2);
                }
                this.SetTeamAutoCast(index, true);
                return true;
            }
            // Challenge waves follow the same layout without the boss wave or level coding.
            _CHALLENGEWAVEDATA_ cdata = _GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(num);
            if (cdata == null)
            {
                return false;
            }
            this.TeamClear(index);
            this.m_uWaveID = num;
            if (cdata.uMainHero1 > 0)
            {
                CHero hero8 = null;
                if (cdata.nMonsterHpBuff != 0)
                {
                    hero8 = new CHero(cdata.uMainHero1, cdata.nHeroLv, CTeamPos.Main_1, null, index, cdata.nMonsterHpBuff);
                }
                else
                {
                    hero8 = new CHero(cdata.uMainHero1, cdata.nHeroLv, CTeamPos.Main_1, null, index, 1);
                }
                this.AddHero(hero8);
            }
            if (cdata.uMainHero2 > 0)
            {
                CHero hero9 = null;
                if (cdata.nMonsterHpBuff != 0)
                {
                    hero9 = new CHero(cdata.uMainHero2, cdata.nHeroLv, CTeamPos.Main_2, null, index, cdata.nMonsterHpBuff);
                }
                else
                {
                    hero9 = new CHero(cdata.uMainHero2, cdata.nHeroLv, CTeamPos.Main_2, null, index, 1);
                }
                this.AddHero(hero9);
            }
            if (cdata.uMainHero3 > 0)
            {
                CHero hero10 = null;
                if (cdata.nMonsterHpBuff != 0)
                {
                    hero10 = new CHero(cdata.uMainHero3, cdata.nHeroLv, CTeamPos.Main_3, null, index, cdata.nMonsterHpBuff);
                }
                else
                {
                    hero10 = new CHero(cdata.uMainHero3, cdata.nHeroLv, CTeamPos.Main_3, null, index, 1);
                }
                this.AddHero(hero10);
            }
            if (cdata.uMainHero4 > 0)
            {
                CHero hero11 = null;
                if (cdata.nMonsterHpBuff != 0)
                {
                    hero11 = new CHero(cdata.uMainHero4, cdata.nHeroLv, CTeamPos.Main_4, null, index, cdata.nMonsterHpBuff);
                }
                else
                {
                    hero11 = new CHero(cdata.uMainHero4, cdata.nHeroLv, CTeamPos.Main_4, null, index, 1);
                }
                this.AddHero(hero11);
            }
            if (cdata.uSubHero1 > 0)
            {
                CHero hero12 = null;
                if (cdata.nMonsterHpBuff != 0)
                {
                    hero12 = new CHero(cdata.uSubHero1, cdata.nHeroLv, CTeamPos.Sub_1, null, index, cdata.nMonsterHpBuff);
                }
                else
                {
                    hero12 = new CHero(cdata.uSubHero1, cdata.nHeroLv, CTeamPos.Sub_1, null, index, 1);
                }
                this.AddHero(hero12);
            }
            if (cdata.uSubHero2 > 0)
            {
                CHero hero13 = null;
                if (cdata.nMonsterHpBuff != 0)
                {
                    hero13 = new CHero(cdata.uSubHero2, cdata.nHeroLv, CTeamPos.Sub_2, null, index, cdata.nMonsterHpBuff);
                }
                else
                {
                    hero13 = new CHero(cdata.uSubHero2, cdata.nHeroLv, CTeamPos.Sub_2, null, index, 1);
                }
                this.AddHero(hero13);
            }
            this.SetTeamAutoCast(index, true);
            return true;
        }

        /// <summary>
        /// Decides whether the current check ends the wave on CheckState's win branch. In an
        /// immediate battle, this means the left team has no living active hero. Otherwise it looks
        /// at cTargetTeam. While that team has a living active hero, only a met 9 to 11 code on the
        /// last challenge wave, or round 40 passed in hit-wall mode, counts as a win. When it has
        /// none the wave is won, except on the last challenge wave against the left team with a 9
        /// to 11 code in use.
        /// </summary>
        public bool CheckWin()
        {
            if (this.battleType == BattleType.IMMEDIATE)
            {
                bool flag = false;
                foreach (CHero hero in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                {
                    if (hero == null)
                    {
                        continue;
                    }
                    if (hero.m_ActPos == 0)
                    {
                        continue;
                    }
                    if (hero.m_ActPos == CTeamPos.Sub_1)
                    {
                        continue;
                    }
                    if (hero.m_ActPos == CTeamPos.Sub_2)
                    {
                        continue;
                    }
                    if (hero.nHP > 0)
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    return false;
                }
                return true;
            }
            bool flag2 = false;
            foreach (CHero hero2 in this.m_Teams[this.cTargetTeam].m_Heros.Values)
            {
                if (hero2 != null)
                {
                    if (hero2.m_ActPos == 0)
                    {
                        continue;
                    }
                    if (hero2.m_ActPos == CTeamPos.Sub_1)
                    {
                        continue;
                    }
                    if (hero2.m_ActPos == CTeamPos.Sub_2)
                    {
                        continue;
                    }
                    if (hero2.nHP > 0)
                    {
                        flag2 = true;
                    }
                }
            }
            if (flag2)
            {
                if (this.battleType == BattleType.CHALLENGE)
                {
                    if (_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData((uint) (this.m_uWaveID + 1)) == null)
                    {
                        if (this.cTargetTeam == TeamIndex(true))
                        {
                            if ((this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement1) || this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement2)) || this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement3))
                            {
                                bool flag3 = this.CheckChallengeWin(this.m_ChallengeMap.uAchievement1, this.m_ChallengeMap.uAchievementNum1);
                                bool flag4 = this.CheckChallengeWin(this.m_ChallengeMap.uAchievement2, this.m_ChallengeMap.uAchievementNum2);
                                bool flag5 = this.CheckChallengeWin(this.m_ChallengeMap.uAchievement3, this.m_ChallengeMap.uAchievementNum3);
                                if (flag3 || flag4 || flag5)
                                {
                                    // Only the first condition met, in order 1, 2, 3, is flagged.
                                    if (flag3)
                                    {
                                        m_ChallengeCondition1 = true;
                                    }
                                    else if (flag4)
                                    {
                                        m_ChallengeCondition2 = true;
                                    }
                                    else if (flag5)
                                    {
                                        m_ChallengeCondition3 = true;
                                    }
                                    return true;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                // While the attacked side still has a living hero, a hit-wall battle past round 40
                // counts as a win; the score lies in nHitWallInjure.
                if (bisHitWall && (this.m_nRound > 40))
                {
                    return true;
                }
                return false;
            }
            // The attacked side has no living active hero. Outside challenges the wave is won,
            // after saving the left HP on a boss wave.
            if (this.battleType != BattleType.CHALLENGE)
            {
                _WAVEDATA_ data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(this.m_uWaveID);
                if ((data != null) && (data.nIsBoss == 1))
                {
                    foreach (CHero hero3 in this.m_Teams[TeamIndex(true)].m_Heros.Values)
                    {
                        nBossHP = hero3.nHP;
                    }
                }
                return true;
            }
            if (_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData((uint) (this.m_uWaveID + 1)) == null)
            {
                if (this.cTargetTeam == TeamIndex(true))
                {
                    if ((this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement1) || this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement2)) || this.CheckHaveNoDieCondition(this.m_ChallengeMap.uAchievement3))
                    {
                        return false;
                    }
                    return true;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Sweep pairs: a slot pairs with itself and with its partner, Main_1 with Main_3 and
        /// Main_2 with Main_4. Sub slots pair only with themselves.
        /// </summary>
        public static bool IsSweep(CTeamPos aActPos, CTeamPos bActPos)
        {
            if (aActPos == bActPos)
            {
                return true;
            }
            switch (aActPos)
            {
                case CTeamPos.Main_1:
                    if (bActPos != CTeamPos.Main_3)
                    {
                        return false;
                    }
                    return true;

                case CTeamPos.Main_2:
                    if (bActPos != CTeamPos.Main_4)
                    {
                        return false;
                    }
                    return true;

                case CTeamPos.Main_3:
                    if (bActPos != CTeamPos.Main_1)
                    {
                        return false;
                    }
                    return true;

                case CTeamPos.Main_4:
                    if (bActPos != CTeamPos.Main_2)
                    {
                        return false;
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Heroes of a team in the sweep pair of t_ActPos that pass CanBeTarget, without the front
        /// rule.
        /// </summary>
        public CHero[] SearchSweepTargetS(CTeamPos t_ActPos, byte t_cTargetTeam, bool bAlive, bool bStoneRule)
        {
            List<CHero> list = new List<CHero>();
            if (this.m_Teams.ContainsKey(t_cTargetTeam))
            {
                foreach (CHero hero in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                {
                    if (IsSweep(t_ActPos, hero.m_ActPos) && this.CanBeTarget(hero, bAlive, false, bStoneRule))
                    {
                        list.Add(hero);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Through pairs: Main_1 with Main_2 and Main_3 with Main_4, plus each slot with itself.
        /// </summary>
        public static bool IsThrough(CTeamPos aActPos, CTeamPos bActPos)
        {
            if (aActPos == bActPos)
            {
                return true;
            }
            switch (aActPos)
            {
                case CTeamPos.Main_1:
                    if (bActPos != CTeamPos.Main_2)
                    {
                        return false;
                    }
                    return true;

                case CTeamPos.Main_2:
                    if (bActPos != CTeamPos.Main_1)
                    {
                        return false;
                    }
                    return true;

                case CTeamPos.Main_3:
                    if (bActPos != CTeamPos.Main_4)
                    {
                        return false;
                    }
                    return true;

                case CTeamPos.Main_4:
                    if (bActPos != CTeamPos.Main_3)
                    {
                        return false;
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Target filter. bAlive true accepts only living heroes, and false only fallen ones. The
        /// stone rule excludes stoned heroes, and only active slots qualify. Under the front rule,
        /// a hero not in front qualifies only when no other hero of its team in front would
        /// qualify, so the front must be cleared first.
        /// </summary>
        public bool CanBeTarget(CHero TargetHero, bool bAlive, bool bFrontRule, bool bStoneRule)
        {
            if (TargetHero == null)
            {
                return false;
            }
            if (TargetHero.nHP <= 0)
            {
                if (bAlive)
                {
                    return false;
                }
            }
            else if (!bAlive)
            {
                return false;
            }
            if (bStoneRule && TargetHero.bStone)
            {
                return false;
            }
            if (TargetHero.m_ActPos == 0)
            {
                return false;
            }
            if (TargetHero.m_ActPos == CTeamPos.Sub_1)
            {
                return false;
            }
            if (TargetHero.m_ActPos == CTeamPos.Sub_2)
            {
                return false;
            }
            if ((bFrontRule && !TargetHero.bFront) && this.m_Teams.ContainsKey(TargetHero.m_cTeam))
            {
                CTeam team = this.m_Teams[TargetHero.m_cTeam];
                if (team != null)
                {
                    foreach (CHero hero in team.m_Heros.Values)
                    {
                        if (hero == TargetHero)
                        {
                            continue;
                        }
                        // The recursion stops at once, because the hero checked here is in front
                        // and the front rule recurses only for heroes that are not.
                        if (hero.bFront && this.CanBeTarget(hero, bAlive, bFrontRule, bStoneRule))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Picks one hero passing CanBeTarget at random with one aRandom draw, or returns null when
        /// none qualifies.
        /// </summary>
        public CHero SearchTarget(byte t_cTargetTeam, bool bAlive, bool bFrontRule, bool bStoneRule)
        {
            if (this.m_Teams.ContainsKey(t_cTargetTeam))
            {
                List<CHero> list = new List<CHero>();
                foreach (CHero hero in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                {
                    if (this.CanBeTarget(hero, bAlive, bFrontRule, bStoneRule))
                    {
                        list.Add(hero);
                    }
                }
                if (list.Count > 0)
                {
                    int randomInt = Utility.GetRandomInt(aRandom, 0, list.Count - 1);
                    return list[randomInt];
                }
            }
            return null;
        }

        /// <summary>
        /// Search order for single and through targets. With bUpRowFirst, Main_1 to Main_4 rank 1
        /// to 4; otherwise Main_3, Main_4, Main_1 and Main_2 rank 1 to 4. Other slots rank 0.
        /// </summary>
        private int SortActPosByRow(CTeamPos t_pos, bool bUpRowFirst)
        {
            switch (t_pos)
            {
                case CTeamPos.Main_1:
                    return bUpRowFirst ? 1 : 3;

                case CTeamPos.Main_2:
                    return bUpRowFirst ? 2 : 4;

                case CTeamPos.Main_3:
                    return bUpRowFirst ? 3 : 1;

                case CTeamPos.Main_4:
                    return bUpRowFirst ? 4 : 2;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Inverse of SortActPosByRow: turns a rank back into its slot for the same row order.
        /// Anything outside 1..4 gives None.
        /// </summary>
        private CTeamPos GetPosBySortIndex(int index, bool bUpRowFirst)
        {
            if (bUpRowFirst)
            {
                switch (index)
                {
                    case 1:
                        return CTeamPos.Main_1;

                    case 2:
                        return CTeamPos.Main_2;

                    case 3:
                        return CTeamPos.Main_3;

                    case 4:
                        return CTeamPos.Main_4;

                    default:
                        return CTeamPos.None;
                }
            }
            switch (index)
            {
                case 1:
                    return CTeamPos.Main_3;

                case 2:
                    return CTeamPos.Main_4;

                case 3:
                    return CTeamPos.Main_1;

                case 4:
                    return CTeamPos.Main_2;

                default:
                    return CTeamPos.None;
            }
        }

        /// <summary>
        /// Chooses enemy targets by skill target type. All: every hero passing CanBeTarget. One and
        /// through: the slot with the lowest rank from SortActPosByRow, searched in three passes
        /// with loosening rules, then that hero or its through pair. Sweep: a chosen slot and its
        /// sweep pair. Random: up to three heroes in a shuffled slot order. An empty array means no
        /// target.
        /// </summary>
        public CHero[] SearchTargetBySkill(byte t_cTargetTeam, _SKILLDATA_.Target target, bool bUpRowFirst)
        {
            SortedList<int, CHero> list = new SortedList<int, CHero>();
            if (this.m_Teams.ContainsKey(t_cTargetTeam))
            {
                switch (target)
                {
                    case _SKILLDATA_.Target.ENEMY_ALL:
                        foreach (CHero hero in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                        {
                            if (this.CanBeTarget(hero, true, false, false))
                            {
                                // Keys 1, 2, 3 and so on keep the heroes in team order.
                                list.Add(list.Count + 1, hero);
                            }
                        }
                        return list.Values.ToArray<CHero>();

                    case _SKILLDATA_.Target.ENEMY_ONE:
                    case _SKILLDATA_.Target.ENEMY_THROUGH:
                    {
                        // 5 is above every rank and means nothing found yet. Pass 1 takes
                        // non-stoned heroes with bHitMe, pass 2 any non-stoned hero, and pass 3
                        // any living hero.
                        int num = 5;
                        int num2 = 0;
                        foreach (CHero hero2 in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                        {
                            if (this.CanBeTarget(hero2, true, false, true) && hero2.bHitMe)
                            {
                                num2 = this.SortActPosByRow(hero2.m_ActPos, bUpRowFirst);
                                if (num2 < num)
                                {
                                    num = num2;
                                }
                            }
                        }
                        if (num == 5)
                        {
                            foreach (CHero hero3 in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                            {
                                if (this.CanBeTarget(hero3, true, false, true))
                                {
                                    num2 = this.SortActPosByRow(hero3.m_ActPos, bUpRowFirst);
                                    if (num2 < num)
                                    {
                                        num = num2;
                                    }
                                }
                            }
                        }
                        if (num == 5)
                        {
                            foreach (CHero hero4 in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                            {
                                if (this.CanBeTarget(hero4, true, false, false))
                                {
                                    num2 = this.SortActPosByRow(hero4.m_ActPos, bUpRowFirst);
                                    if (num2 < num)
                                    {
                                        num = num2;
                                    }
                                }
                            }
                        }
                        if (num == 5)
                        {
                            return new CHero[0];
                        }
                        // Example: with bUpRowFirst false and living targets at Main_1 (rank 3)
                        // and Main_4 (rank 2), Main_4 is chosen. A through skill then returns the
                        // heroes at Main_3 and Main_4.
                        CTeamPos posBySortIndex = this.GetPosBySortIndex(num, bUpRowFirst);
                        if (target == _SKILLDATA_.Target.ENEMY_ONE)
                        {
                            return new CHero[] { this.m_Teams[t_cTargetTeam].GetHeroByActPos(posBySortIndex) };
                        }
                        // Through partners come from GetHeroByActPos without CanBeTarget. SkillDmg
                        // and SkillRecovery later refuse any partner at 0 HP.
                        switch (posBySortIndex)
                        {
                            case CTeamPos.Main_1:
                            case CTeamPos.Main_2:
                            {
                                CHero heroByActPos = this.m_Teams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_1);
                                CHero hero6 = this.m_Teams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_2);
                                if (heroByActPos != null)
                                {
                                    if (hero6 != null)
                                    {
                                        return new CHero[] { heroByActPos, hero6 };
                                    }
                                    return new CHero[] { heroByActPos };
                                }
                                if (hero6 != null)
                                {
                                    return new CHero[] { hero6 };
                                }
                                return new CHero[0];
                            }
                            case CTeamPos.Main_3:
                            case CTeamPos.Main_4:
                            {
                                CHero hero7 = this.m_Teams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_3);
                                CHero hero8 = this.m_Teams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_4);
                                if (hero7 != null)
                                {
                                    if (hero8 != null)
                                    {
                                        return new CHero[] { hero7, hero8 };
                                    }
                                    return new CHero[] { hero7 };
                                }
                                if (hero8 != null)
                                {
                                    return new CHero[] { hero8 };
                                }
                                return new CHero[0];
                            }
                        }
                        break;
                    }
                    case _SKILLDATA_.Target.ENEMY_SWEEP:
                    {
                        // Slot pick for sweep: among non-stoned heroes with bHitMe, the first one
                        // found, replaced by each later one in front. If there is none, the first
                        // non-stoned hero in front. If there is still none, the first living hero,
                        // replaced by the first living one in front.
                        CTeamPos none = CTeamPos.None;
                        foreach (CHero hero9 in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                        {
                            if (this.CanBeTarget(hero9, true, false, true) && hero9.bHitMe)
                            {
                                if (none == CTeamPos.None)
                                {
                                    none = hero9.m_ActPos;
                                }
                                else if (hero9.bFront)
                                {
                                    none = hero9.m_ActPos;
                                }
                            }
                        }
                        if (none == CTeamPos.None)
                        {
                            foreach (CHero hero10 in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                            {
                                if (this.CanBeTarget(hero10, true, false, true) && hero10.bFront)
                                {
                                    none = hero10.m_ActPos;
                                    break;
                                }
                            }
                        }
                        if (none == CTeamPos.None)
                        {
                            foreach (CHero hero11 in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                            {
                                if (this.CanBeTarget(hero11, true, false, false))
                                {
                                    if (none == CTeamPos.None)
                                    {
                                        none = hero11.m_ActPos;
                                    }
                                    if (hero11.bFront)
                                    {
                                        none = hero11.m_ActPos;
                                        break;
                                    }
                                }
                            }
                        }
                        if (none == CTeamPos.None)
                        {
                            return new CHero[0];
                        }
                        // The pick is widened to its sweep pair: Main_1 with Main_3, or Main_2
                        // with Main_4.
                        switch (none)
                        {
                            case CTeamPos.Main_1:
                            case CTeamPos.Main_3:
                            {
                                CHero hero13 = this.m_Teams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_1);
                                CHero hero14 = this.m_Teams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_3);
                                if (hero13 != null)
                                {
                                    if (hero14 != null)
                                    {
                                        return new CHero[] { hero13, hero14 };
                                    }
                                    return new CHero[] { hero13 };
                                }
                                if (hero14 != null)
                                {
                                    return new CHero[] { hero14 };
                                }
                                return new CHero[0];
                            }
                            case CTeamPos.Main_2:
                            case CTeamPos.Main_4:
                            {
                                CHero hero15 = this.m_Teams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_2);
                                CHero hero16 = this.m_Teams[t_cTargetTeam].GetHeroByActPos(CTeamPos.Main_4);
                                if (hero15 != null)
                                {
                                    if (hero16 != null)
                                    {
                                        return new CHero[] { hero15, hero16 };
                                    }
                                    return new CHero[] { hero15 };
                                }
                                if (hero16 != null)
                                {
                                    return new CHero[] { hero16 };
                                }
                                return new CHero[0];
                            }
                        }
                        break;
                    }
                    case _SKILLDATA_.Target.ENEMY_RANDOM1:
                    case _SKILLDATA_.Target.ENEMY_RANDOM2:
                    case _SKILLDATA_.Target.ENEMY_RANDOM3:
                    {
                        // Shuffle: each of four steps removes a random slot from those remaining,
                        // so GetRandomInt is called on aRandom four times whatever the result.
                        List<CTeamPos> list2 = new List<CTeamPos>();
                        list2.Add(CTeamPos.Main_1);
                        list2.Add(CTeamPos.Main_2);
                        list2.Add(CTeamPos.Main_3);
                        list2.Add(CTeamPos.Main_4);
                        List<CTeamPos> list3 = new List<CTeamPos>();
                        int count = list2.Count;
                        for (int i = 0; i < count; i++)
                        {
                            int num6 = Utility.GetRandomInt(aRandom, list2.Count);
                            CTeamPos item = list2[num6];
                            list3.Add(item);
                            list2.Remove(item);
                        }
                        // The result always has three entries. With fewer living targets the rest
                        // stay null, so RANDOM2 with one living enemy gives { hero, null, null }.
                        // Callers skip the nulls.
                        CHero[] heroArray = new CHero[3];
                        int index = 0;
                        foreach (CTeamPos pos in list3)
                        {
                            CHero ahero = this.m_Teams[t_cTargetTeam].GetHeroByActPos(pos);
                            if (this.CanBeTarget(ahero, true, false, false))
                            {
                                heroArray[index++] = ahero;
                            }
                            if ((index == 1) && (target == _SKILLDATA_.Target.ENEMY_RANDOM1))
                            {
                                return heroArray;
                            }
                            if ((index == 2) && (target == _SKILLDATA_.Target.ENEMY_RANDOM2))
                            {
                                return heroArray;
                            }
                            if ((index == 3) && (target == _SKILLDATA_.Target.ENEMY_RANDOM3))
                            {
                                return heroArray;
                            }
                        }
                        return heroArray;
                    }
                }
            }
            return new CHero[0];
        }

        /// <summary>
        /// Every hero of a team that passes CanBeTarget, in team order.
        /// </summary>
        public CHero[] SearchTargetS(byte t_cTargetTeam, bool bAlive, bool bFrontRule, bool bStoneRule)
        {
            List<CHero> list = new List<CHero>();
            if (this.m_Teams.ContainsKey(t_cTargetTeam))
            {
                foreach (CHero hero in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                {
                    if (this.CanBeTarget(hero, bAlive, bFrontRule, bStoneRule))
                    {
                        list.Add(hero);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Heroes in the through pair of t_ActPos that pass CanBeTarget, without the front rule.
        /// </summary>
        public CHero[] SearchThroughTargetS(CTeamPos t_ActPos, byte t_cTargetTeam, bool bAlive, bool bStoneRule)
        {
            List<CHero> list = new List<CHero>();
            if (this.m_Teams.ContainsKey(t_cTargetTeam))
            {
                foreach (CHero hero in this.m_Teams[t_cTargetTeam].m_Heros.Values)
                {
                    if (IsThrough(t_ActPos, hero.m_ActPos) && this.CanBeTarget(hero, bAlive, false, bStoneRule))
                    {
                        list.Add(hero);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Finds the first hero of a team ready to act, checking slots Main_1, Main_3, Main_2 and
        /// Main_4 in that order. Ready means alive, in an active slot, with actions left, and not
        /// acting, switching, dizzy, stoned or asleep; silence does not matter. Returns the hero's
        /// TeamPos rather than its act slot, or None.
        /// </summary>
        public CTeamPos SearchToAct(byte t_cTargetTeam)
        {
            if (this.m_Teams.ContainsKey(t_cTargetTeam))
            {
                CTeamPos heroActPos = CTeamPos.Main_1;
                for (int i = 0; i < 4; i++)
                {
                    switch (i)
                    {
                        case 0:
                            heroActPos = CTeamPos.Main_1;
                            break;

                        case 1:
                            heroActPos = CTeamPos.Main_3;
                            break;

                        case 2:
                            heroActPos = CTeamPos.Main_2;
                            break;

                        case 3:
                            heroActPos = CTeamPos.Main_4;
                            break;
                    }
                    if (this.m_Teams[t_cTargetTeam].m_HeroActPos.ContainsKey(heroActPos) && this.m_Teams[t_cTargetTeam].m_Heros.ContainsKey(this.m_Teams[t_cTargetTeam].m_HeroActPos[heroActPos]))
                    {
                        CHero hero = this.m_Teams[t_cTargetTeam].m_Heros[this.m_Teams[t_cTargetTeam].m_HeroActPos[heroActPos]];
                        if (((hero != null) && (hero.nHP > 0)) && ((!hero.bActing && !hero.bSwitching) && ((!hero.bDizzy && !hero.bStone) && (!hero.bSleep && (hero.nActCnt > 0)))) && ((hero.m_ActPos != 0) && (hero.m_ActPos != CTeamPos.Sub_1) && (hero.m_ActPos != CTeamPos.Sub_2)))
                        {
                            return hero.TeamPos;
                        }
                    }
                }
            }
            return CTeamPos.None;
        }

        /// <summary>
        /// Starts a hit-wall battle. The flags and statics are set before validation, and the
        /// damage tally starts at 0. Upgrade levels are parsed, then each right hero is boosted by
        /// SetSpecialType before being added. Waves start as in StartNewMapBattle, and
        /// CheckNextWave rewrites the bubble rates from the levels.
        /// </summary>
        public bool StartHitWallBattle(int t_nSeed, uint uMapID, CHero[] RightHeros, float fItemDropProAdd, DB_HITWALL_DATA hitwalldata)
        {
            this.battleType = BattleType.HITWALL;
            bisHitWall = true;
            this.m_fItemDropProAdd = fItemDropProAdd;
            m_HitWallData = hitwalldata;
            nHitWallInjure = 0L;
            pskillstate = m_HitWallData.pSkillState;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return false;
            }
            if (this.m_Teams[key] == null)
            {
                return false;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return false;
            }
            if (this.m_Teams[index] == null)
            {
                return false;
            }
            this.Clear();
            this.m_uMapID = uMapID;
            this.m_nSeed = t_nSeed;
            aRandom = new Random(this.m_nSeed);
            this.m_ItemRandom = new Random(this.m_nSeed);
            // Levels must be parsed before SetSpecialType reads them. SetSpecialLevel writes only
            // non-zero levels, so levels from an earlier hit-wall battle stay unless
            // ReSetSpecialSkill ran.
            this.SetSpecialLevel();
            foreach (CHero hero in RightHeros)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    CHero ahero = this.SetSpecialType(hero);
                    this.AddHero(ahero);
                }
            }
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return false;
            }
            this.m_uWaveID = (uint) (this.m_uMapID * 100);
            if (this.CheckNextWave())
            {
                this.Init();
                this.BattleNextWave();
                return true;
            }
            this.Clear();
            return false;
        }

        /// <summary>
        /// Starts a boss-fight battle. isBossFight is raised first and survives CheckNextWave
        /// because battleType is BOSS_FIGHT, so the waves use the boss level rules and the boss
        /// buff.
        /// </summary>
        public bool StartBossFightBattle(int t_nSeed, uint uMapID, CHero[] RightHeros, float fItemDropProAdd, DB_BOSSFIGHT_DATA BossData, DB_BOSSFIGHTSCHEDULE_DATA BossSchedule)
        {
            this.battleType = BattleType.BOSS_FIGHT;
            isBossFight = true;
            this.m_fItemDropProAdd = fItemDropProAdd;
            this.m_BossData = BossData;
            m_BossSchedule = BossSchedule;
            byte key = TeamIndex(true);
            byte index = TeamIndex(false);
            if (!this.m_Teams.ContainsKey(key))
            {
                return false;
            }
            if (this.m_Teams[key] == null)
            {
                return false;
            }
            if (!this.m_Teams.ContainsKey(index))
            {
                return false;
            }
            if (this.m_Teams[index] == null)
            {
                return false;
            }
            this.Clear();
            this.m_uMapID = uMapID;
            this.m_nSeed = t_nSeed;
            aRandom = new Random(this.m_nSeed);
            this.m_ItemRandom = new Random(this.m_nSeed);
            foreach (CHero hero in RightHeros)
            {
                if ((hero != null) && (hero.m_cTeam == index))
                {
                    this.AddHero(hero);
                }
            }
            if (this.m_Teams[index].m_Heros.Count == 0)
            {
                return false;
            }
            this.m_uWaveID = (uint) (this.m_uMapID * 100);
            if (this.CheckNextWave())
            {
                this.Init();
                this.BattleNextWave();
                return true;
            }
            this.Clear();
            return false;
        }

        /// <summary>
        /// Parses pskillstate, entries of the form 'id:level' joined by ';', into the static
        /// levels. Ids 1 to 9 select attack, skill scale, resist scale, red, green and blue
        /// bubbles, starting SP and the two SP skills, so '1:2;4:3' sets nAtkAddLV to 2 and
        /// nRedBallLV to 3. Each entry must be two integers around ':', or Convert.ToInt32 or the
        /// index throws. Unknown ids and level 0 are skipped.
        /// </summary>
        public void SetSpecialLevel()
        {
            if (pskillstate != string.Empty)
            {
                string[] strArray = pskillstate.Split(new char[] { ';' });
                for (int i = 0; i < strArray.Length; i++)
                {
                    string[] strArray2 = strArray[i].Split(new char[] { ':' });
                    if (Convert.ToInt32(strArray2[1]) != 0)
                    {
                        switch (Convert.ToInt32(strArray2[0]))
                        {
                            case 1:
                                nAtkAddLV = Convert.ToInt32(strArray2[1]);
                                break;

                            case 2:
                                nSkillAddHarmLV = Convert.ToInt32(strArray2[1]);
                                break;

                            case 3:
                                nResistAddHarmLV = Convert.ToInt32(strArray2[1]);
                                break;

                            case 4:
                                nRedBallLV = Convert.ToInt32(strArray2[1]);
                                break;

                            case 5:
                                nGreenBallLV = Convert.ToInt32(strArray2[1]);
                                break;

                            case 6:
                                nBlueBallLV = Convert.ToInt32(strArray2[1]);
                                break;

                            case 7:
                                nInitSPLV = Convert.ToInt32(strArray2[1]);
                                break;

                            case 8:
                                nSPPlusOneLV = Convert.ToInt32(strArray2[1]);
                                break;

                            case 9:
                                nSPPlusTwoLV = Convert.ToInt32(strArray2[1]);
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies hit-wall upgrades to a hero in place and returns the same object: +200 attack
        /// per level, +0.4 scale on both active skills per level, and +1 starting SP per level.
        /// Attack level 3 adds 600.
        /// </summary>
        public CHero SetSpecialType(CHero hero)
        {
            CHero hero2 = hero;
            if (nAtkAddLV != 0)
            {
                hero2.nATK += 200 * nAtkAddLV;
            }
            if (nSkillAddHarmLV != 0)
            {
                hero2.AFSkill.SkillData.fAtkScale += 0.4f * nSkillAddHarmLV;
                hero2.ARSkill.SkillData.fAtkScale += 0.4f * nSkillAddHarmLV;
            }
            if (nInitSPLV != 0)
            {
                hero2.nSP += 1 * nInitSPLV;
            }
            return hero2;
        }

        /// <summary>
        /// Debug trace of living heroes: the right side by act slot (main slots only), the left
        /// side in team order.
        /// </summary>
        public void PrintHeros()
        {
            string str = string.Empty;
            str = str + "\nR:";
            foreach (KeyValuePair<CTeamPos, CTeamPos> pair in this.m_Teams[TeamIndex(false)].m_HeroActPos)
            {
                if (((pair.Key == 0) || (pair.Key == CTeamPos.Sub_1)) || (pair.Key == CTeamPos.Sub_2))
                {
                    continue;
                }
                if (this.m_Teams[TeamIndex(false)].m_Heros.ContainsKey(pair.Value))
                {
                    CHero hero = this.m_Teams[TeamIndex(false)].m_Heros[pair.Value];
                    if ((hero != null) && (hero.nHP > 0))
                    {
                        str = str + hero.TeamPos.ToString() + " " + hero.nHP + "\t";
                    }
                }
            }
            str = str + "\nL:";
            foreach (CHero hero2 in this.m_Teams[TeamIndex(true)].m_Heros.Values)
            {
                if (hero2.nHP > 0)
                {
                    str = str + hero2.TeamPos.ToString() + " " + hero2.nHP + "\t";
                }
            }
            DBG.Trace(str, true);
        }

        /// <summary>
        /// Debug trace of one command. For attacks and other default commands it also prints the
        /// heroes.
        /// </summary>
        public void PrintCmd(TeamCmd aTeamCmd)
        {
            string side = string.Empty;
            if (aTeamCmd.cActTeam == TeamIndex(false))
            {
                side = "R";
            }
            else
            {
                side = "L";
            }
            switch (aTeamCmd.BCmd)
            {
                case BattleCmd.TOUCH_BUBBLE:
                    if (this.m_Bubbles.ContainsKey(aTeamCmd.bubbleIndex))
                    {
                        DBG.Trace(string.Concat(new object[] { aTeamCmd.BCmd.ToString(), "\t", aTeamCmd.bubbleIndex, "\t", this.m_Bubbles[aTeamCmd.bubbleIndex].type.ToString() }), true);
                    }
                    else
                    {
                        DBG.Trace(aTeamCmd.BCmd.ToString() + "\t" + aTeamCmd.bubbleIndex + "\tIndex Error!!!!!!!!!!", true);
                    }
                    break;

                case BattleCmd.CHECK_STATE:
                case BattleCmd.REBIRTH:
                    DBG.Trace(aTeamCmd.BCmd.ToString(), true);
                    break;

                case BattleCmd.HERO_SWITCH_POS:
                    DBG.Trace(string.Concat(new object[] { aTeamCmd.BCmd.ToString(), "\t", side, "\t", aTeamCmd.ActTeamPos, "\t", aTeamCmd.TargetTeamPos }), true);
                    break;

                default:
                    DBG.Trace(aTeamCmd.BCmd.ToString() + "\t" + side + "\t" + aTeamCmd.ActTeamPos, true);
                    this.PrintHeros();
                    break;
            }
        }

        /// <summary>
        /// The team that is not acting: 2 while 1 acts, otherwise 1.
        /// </summary>
        public byte cTargetTeam
        {
            get
            {
                if (this.cActTeam == TeamIndex(true))
                {
                    return TeamIndex(false);
                }
                return TeamIndex(true);
            }
        }

        /// <summary>
        /// True while any hero of either team is mid-action. CheckState does nothing while this
        /// holds.
        /// </summary>
        public bool bHeroActing
        {
            get
            {
                foreach (CTeam team in this.m_Teams.Values)
                {
                    if (team != null)
                    {
                        foreach (CHero hero in team.m_Heros.Values)
                        {
                            if ((hero != null) && hero.bActing)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True while any hero is switching. TeamAction refuses attacks meanwhile.
        /// </summary>
        public bool bHeroSwitching
        {
            get
            {
                foreach (CTeam team in this.m_Teams.Values)
                {
                    if (team != null)
                    {
                        foreach (CHero hero in team.m_Heros.Values)
                        {
                            if ((hero != null) && hero.bSwitching)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True while any hero plays its skill cut-in. TeamAction refuses attacks meanwhile.
        /// </summary>
        public bool bHeroCutIning
        {
            get
            {
                foreach (CTeam team in this.m_Teams.Values)
                {
                    if (team != null)
                    {
                        foreach (CHero hero in team.m_Heros.Values)
                        {
                            if ((hero != null) && hero.bSkillCutIn)
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// In this class only RIGHT_WIN and LEFT_WIN are set, by CheckState at the end of an
        /// immediate battle.
        /// </summary>
        public enum BattleState : byte
        {
            WAIT_FOR_START = 0,
            GOBATTLE = 1,
            WAIT_PLAY = 2,
            RUN = 3,
            RIGHT_WIN = 4,
            LEFT_WIN = 5,
            DISCONNECTION = 6
        }

        /// <summary>
        /// Outcome of a recorded match (a casino review's cResult): none while it is still being
        /// fought, else the side that won, the attacker (A) or the defender (B).
        /// </summary>
        public enum Victory : byte
        {
            None = 0,
            CampA = 1,
            CampB = 2
        }

        /// <summary>
        /// Battle modes. Each Start method sets its own except StartNewMapBattle. The checks branch
        /// mostly on IMMEDIATE, CHALLENGE, BOSS, BOSS_FIGHT and ADDENDUMBOSS.
        /// </summary>
        public enum BattleType : byte
        {
            NULL = 0,
            MAIN = 1,
            PVP = 2,
            PVE = 3,
            GUILD_MISSION = 4,
            BOSS = 5,
            POINT_COLLECTION = 6,
            BOSS_FIGHT = 7,
            HITWALL = 8,
            IMMEDIATE = 9,
            CASINO = 10,
            ADDENDUMBOSS = 11,
            CHALLENGE = 12
        }

        /// <summary>
        /// Immediate-battle rooms. Each selects a map in GetImmediateMapID and, except NONE, an
        /// attribute or group that gets the room buff.
        /// </summary>
        public enum ImmediateRoomType : byte
        {
            NONE,
            R,
            G,
            B,
            PL,
            GD,
            TJ,
            OTHER
        }

        /// <summary>
        /// Kinds of floating text sent to ShowValText.
        /// </summary>
        public enum ValTextType : byte
        {
            DMG,
            BUFF_DMG,
            HP_RECOVER,
            SP_RECOVER,
            RESIST
        }
    }
}
