/*
 * Drives the battle screen and feeds battle commands to m_BattleAction. Update runs on a short
 * random interval. Each pass refreshes the immediate-stage countdown, runs AutoProcess, spawns
 * background clouds and refreshes the start button. AutoProcess picks a path by stage type:
 * automatic attacks for PvP and casino, queued server commands and then a round-switch packet for
 * the immediate stage, and win and lose checks followed by an attack for the other stages. Init
 * must run once before the rest, because it builds the two BattleTeam objects, the slot position
 * table and the unit panels that InitUnitUI later looks up. A boss fight starts in two steps:
 * OpenBossFightBattle queues resource preloading, and OpenBossFightBattleAfterPreLoad either
 * starts the fight or closes the battle.
 */
using System;
using System.Collections.Generic;
using Oblefen;
using Oblefen.Tasks;
using TELRELIN;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;
using UnityEngine;

//! 战斗界面类
//! 2012/12/22
public partial class BattleWnd : MonoBehaviour
{
    #region # 变量、属性

    //###################
    //! 技能图标路径常量
    //! 2012/4/25
    public const string SKILL_PIC = "ResDATA/SKILL/PIC/";
    public const string BATTLEBG_PIC = "ResDATA/BATTLE/BG/";

    //! 掉落表现的起始偏移X
    //! 2012/5/4
    public const float ITEM_GET_OFFSET_X = 80;

    //! 显示文字的AutoDestroy偏移Y
    //! 2012/8/4
    public const float VAL_LABEL_Y_OFFSET = 0;

    //! 显示文字的表现持续移动距离
    //! 2012/4/26
    public const float VAL_SHOW_DISTANCE = 60f;

    //! 显示文字的表现持续时间
    //! 2012/4/27
    public const float VAL_SHOW_DURTIME = 2.5f;

    //! 显示文字的淡出
    //! 2012/4/27
    public const float VAL_FADE_OUT_DUR = 1f;

    //! 暴击字体倍率
    //! 2012/5/9
    public const float VAL_CRIT_FONT_SCALE = 1.5f;

    //###################
    //! 冒泡表现字的移动距离
    //! 2012/4/27
    public const float BUBBLE_SHOW_DISTANCE = 100f;

    //! 冒泡表现的持续时间
    //! 2012/4/27
    public const float BUBBLE_SHOW_DURTIME = 5f;

    //! 冒泡表现字的淡出
    //! 2012/4/27
    public const float BUBBLE_FADE_OUT_DUR = 1f;

    //! 技能表现的Z偏移
    //! 2012/8/6
    public const float SKILL_ACT_OFFSET_Z = 0f;

    //! 技能攻击的Z偏移
    //! 2012/8/6
    public const float SKILL_HIT_OFFSET_Z = 0f;

    //! 超链接技能结束表现解除的间隔
    //! 2012/4/25
    public const float EMIT_FALSE_DUR = 2f;

    //! 受击表现虚拟物理伤害持续时间
    //! 2012/7/16
    public const float HURT_DMG_DUR = 0.5f;
    //! 移动表现持续时间
    //! 2012/7/23
    public const float MOVE_ATK_DUR = 0.5f;
    //! 技能表现的最小持续时间
    //! 2012/11/19
    public const float MIN_SKILLACT_DUR = 0.5f;
    //! Wave的Effect播放频率
    public const float WaveEffectDur = 3.0f;

    //! 左右队伍中心点坐标
    public static Vector3 L_TEAM_CENTER = new Vector3(-180, 0, 0);
    /// <summary>
    /// Init places the right team object at this point, mirroring L_TEAM_CENTER; both are static
    /// and writable, so a change affects every window that runs Init afterwards.
    /// </summary>
    public static Vector3 R_TEAM_CENTER = new Vector3(180, 0, 0);

    //! WAVE滑入的开始偏移
    public static Vector3 vWaveOffset = new Vector3(-720, 0, 0);
    //! 背景层滑动的开始偏移
    public static Vector3 vBgTopPos = new Vector3(0, 400, -2);
    /// <summary>
    /// Init parks the middle background tween at this offset and the top one at vBgTopPos, with
    /// both tweens stopped.
    /// </summary>
    public static Vector3 vBgMiddePos = new Vector3(0, 200, -6);
    //! WAVE转场开始偏移
    public static Vector3 vWaveEffect = new Vector3(0, 60, -40);

    public static Vector3 vBattleItemOffset = new Vector3(320, -540, 0);

    //! 云飘的间隔前期
    public const float BGCLOUD_CREATE_FRONT_TIME = 4f;
    //! 云飘的间隔后期
    public const float BGCLOUD_CREATE_REAR_TIME = 12f;

    //! 云飘的几率
    public const float BGCLOUD_CREATE_PROB = 0.5f;

    //###################
    // 战斗界面变量
    //###################
    //! 对战Star按钮
    public GameObject m_PvPStartBtn;
    //! Star按钮
    public GameObject m_StartBtn;
    //! Star按钮
    public UISprite m_StartBtnSP;
    //! 加速按钮
    public GameObject m_SpeedUpBtn;
    //! 加速按钮
    public UISprite m_SpeedUpSP;
    //! Menu按钮
    public GameObject m_MenuBtn;
    //! Sikip按钮
    public GameObject m_SkipBtn;

    //! 战斗单位
    public GameObject m_BattleUnitUIObj;
    //! 队伍
    public GameObject m_TeamObj;

    //! 技能表现
    public GameObject m_SkillObj;
    //! 数值表现
    public GameObject m_ValObj;
    //! 数值表现
    public GameObject m_BubbleObj;
    public GameObject m_Alert;

    //! 移动表现
    //! 战斗背景的中景
    public TweenPosition m_BGMiddleTWeenPos;
    public UISprite m_BGMiddle1;
    public UISprite m_BGMiddle2;
    public UISprite m_BGMiddle3;
    public UISprite m_BGMiddle4;
    //! 战斗背景的前景
    public TweenPosition m_BGTopTWeenPos;
    public UISprite m_BGTop1;
    public UISprite m_BGTop2;

    //! 背景的后景飘浮物
    public GameObject m_BGCloudRear;
    //! 背景的前景飘浮物
    public GameObject m_BGCloudFront;


    //! 战斗单位攻击力
    public GameObject m_DemageObj;
    /// <summary>
    /// On the hit-wall stage Update writes BattleCalc.nHitWallInjure into this label every pass;
    /// Init hides its parent object m_DemageObj.
    /// </summary>
    public UILabel m_Demage;
    //! 回合数表现父节点
    public GameObject m_RoundObj;
    //! 顶层的显示
    public UILabel m_TopInfoRound;
    public UILabel m_TopInfoWave;
    //! 第N回合
    public UILabel m_BerserkRound;
    //! 拿到交接Jump物品
    public GameObject m_ItemGet;

    //! Wave数量表现
    public UILabel m_WaveText;
    //! Wave数量表现的移动表现
    public TweenPosition m_WaveTweenPos;

    //! 战斗报告界面类
    //! 2012/11/9
    public BattleReportWnd m_BattleReportWnd;
    public long lBattleStartTime;
    public bool m_bLose;

    /// <summary>
    /// Init loads this sprite with a per-country picture from the ui04 atlas.
    /// </summary>
    public UISprite m_BattleWaveSprite;
    //#################################
    //! 一个战报完后进入商店购物的标志
    //! 2012/9/29
    public bool m_IsOpenBoss = false;

    //! 一个战报完成后 当前战斗资源加载完成的标识
    //! 2012/9/29
    public bool m_loadFinish = false;

    //! 极速战斗剩余时间
    public UILabel m_ImmediateTime;

    public bool m_ImmCheckSwitchPos = false;

    //###################
    // 战斗状态变量
    //###################
    private BATTLE_CALC_TYPE m_CalcType;
    //! 战斗局域防护罩
    public BoxCollider m_BattlePtlProtector;
    //! 战斗单位UI字典
    public Dictionary<CTeamPos, BattleUnitUI> m_BattleUnitUIs = new Dictionary<CTeamPos, BattleUnitUI>();
    //! 战斗单位UI位置
    public Dictionary<CTeamPos, Vector3> m_vUnitUIPos = new Dictionary<CTeamPos, Vector3>();

    //! 战斗菜单
    public BattleMenu m_BattleMenu;
    //! 战斗队伍列表字典
    public SortedList<byte, BattleTeam> m_Teams = new SortedList<byte, BattleTeam>();
    //! 战斗行为
    public BattleAction m_BattleAction;

    //! 掉落物品
    public List<BattleItem> m_BattleItemObjs = new List<BattleItem>();

    //! 职业图标集合
    public List<GameObject> m_JobIconCollect = new List<GameObject>();
    //! Buff集合
    public List<GameObject> m_BuffCollect = new List<GameObject>();

    //! 通关奖励道具
    public DB_ITEM_DATA[] FirstKillRewardItems = new DB_ITEM_DATA[0];

    //! 轮次同步信息信息
    public DB_BOSSFIGHT_DATA DBBossData = new DB_BOSSFIGHT_DATA();

    private List<GameObject> m_ValObjs = new List<GameObject>();
    private List<GameObject> m_SkillObjs = new List<GameObject>();
    private List<GameObject> m_BubbleObjs = new List<GameObject>();

    //! 基础指令运行频率控制
    //! 通过休息模拟延迟
    //! 2012/6/8
    private float m_fNextCmdTime;

    #region # 背景浮游物部分处理

    //! 背景浮游物飘出时间
    private float fBGCloudFrontTime;
    //! 背景浮游物飘出时间
    private float fBGCloudRearTime;

    #endregion

    //! 玩家排名
    public int m_Rank = -1;
    //! 跳过频率控制
    private float m_fNextSkipTime;

    //! 速度控制
    private byte m_cSpeedUpNum = 0;
    /// <summary>
    /// Guards Init; a second run would call Add again with existing keys on m_Teams and
    /// m_vUnitUIPos and throw, and would attach the button handlers twice.
    /// </summary>
    private bool bInit = false;
    public bool m_bNewHandStop;

    //! 是否可以停止战斗控制
    public bool bCanCtrlStart;
    //! 战斗是否停止
    public bool bCtrlStart;
    //! 是否战斗已经开始
    public bool bStarted;
    //! 是否复活中
    public bool bRebirth;

    //###################
    // 极速战报相关变量
    //###################
    public bool m_ForCheckBossOpen;
    public bool m_WinOrLose;
    /// <summary>
    /// Set once a PvP or casino battle passes round 100; from then on AutoProcess returns at once.
    /// </summary>
    private bool m_EndToPlay;
    private bool m_Review;
    /// <summary>
    /// Queue of commands for the immediate stage; AutoProcess reads only the head and removes one
    /// entry per pass at most.
    /// </summary>
    public List<TeamCmd> m_ImmediateTeamCmd = new List<TeamCmd>();
    [HideInInspector]
    public STAGETYPE m_StageType;

    //! 限时操作制约时间(毫秒)
    public long m_ImmediateRoundLimitTime = 0;

    //! 闯关战报标识，

    public uint m_MapID;

    public bool m_FirstWin;

    //! 保存战斗内容
    public CHeroVerify[] m_CHeroverifys = new CHeroVerify[0];
    //! 强制指令
    public TeamCmdVerify[] m_ImmediateCmd = new TeamCmdVerify[0];

    //! 玩家头部显示名字
    public UILabel m_ImmediateRight;
    public UILabel m_ImmediateNameLeft;
    //! 人名头的命名父节点
    public GameObject m_ImmediateNameObj;
    public GameObject m_ImmediatePromptObj;

    public DB_HITWALL_DATA m_HitWallData = new DB_HITWALL_DATA();

    public DB_CHALLENGEMAP_DATA m_challengemap = new DB_CHALLENGEMAP_DATA();

    //! 检查当前开始技能模块是否有技能
    private List<CHero> m_AutoCastList = new List<CHero>();

    [HideInInspector]
    public CTeamPos m_TempGoUnitUITeamPos;
    [HideInInspector]
    public CTeamPos a_TempGoUnitUIActPos;
    [HideInInspector]
    public CTeamPos a_TempDraggedUnitUIActPos;

    //! 保存 切换武将位置的 信息
    private SortedList<byte, Dictionary<CTeamPos, CTeamPos>> m_SwitchHeroActPos = new SortedList<byte, Dictionary<CTeamPos, CTeamPos>>();

    /// <summary>
    /// While true, AutoProcess returns before issuing any command.
    /// </summary>
    [HideInInspector]
    public bool m_AddendumBossSwitch;
    //! 追加的BossID,带魔王特效用
    private uint m_AddendumBossID;

    //! for 换装表现临时使用
    public GameObject m_Blackobj;
    private bool m_WaveChangeing;
    public bool m_Repatch;

    public bool m_bSwitchPos;

    #endregion

    #region # 基础处理

    private void Update()
    {
        // Throttle: Update does nothing until the time stored on the previous pass has been
        // reached.
        if (m_fNextCmdTime > Time.time)
        {
            return;
        }
        // Example: if GetRandomInt returns 2, the next pass runs 2 × 0.1 + 0.1 = 0.3 seconds
        // later.
        m_fNextCmdTime = Time.time + Utility.GetRandomInt(1, 3) * .1f + 0.1f;
        //###################
        // 极速战斗制约时间
        if (m_StageType == STAGETYPE.IMMEDIATE_STAGE)
        {
            // The countdown label only changes while the limit lies in the future; once it passes,
            // the last text stays.
            if (m_ImmediateRoundLimitTime > GData.PlayerParams.GetServerTimeTicks())
            {
                // The remaining interval is read as DateTime ticks, and "ss" prints only the
                // seconds field. For example, 750,000,000 ticks is 1 minute 15 seconds and shows
                // "15".
                long mInterval = m_ImmediateRoundLimitTime - GData.PlayerParams.GetServerTimeTicks();
                if (GData.PlayerParams.GetServerTimeTicks() < m_ImmediateRoundLimitTime)
                {
                    m_ImmediateTime.text = new DateTime(mInterval).ToString("ss");
                }
            }
            
        }
        // Commands are issued before the clouds and the button are refreshed, so the button shows
        // the bCtrlStart value this pass left behind.
        AutoProcess();
        BGCloudCreate();


        UpdateStartBtn();
        if (m_StageType == STAGETYPE.HIT_WALL_STAGE)
        {
            m_Demage.text=BattleCalc.nHitWallInjure.ToString();
        }

    }
    
    //! 自动处理
    //! 2012/6/8
    public void AutoProcess()
    {
        if (m_BattleAction != null)
        {
            #region 领取战队报酬

            // After a PvP round-limit end, no further commands, checks or auto-casts run.
            if (m_EndToPlay)
            {
                return;
            }
            #endregion
            //! 如果追加的BOSSID存在，则播放通知，然后开始战斗
            if (m_AddendumBossSwitch)
            {
                return;
            }

            // PvP and casino battles skip the turn-start and started handling. Whenever
            // bCanCtrlStart is set, each pass attacks with whichever team is acting, aimed at the
            // target SearchToAct picks.
            if (m_StageType == STAGETYPE.PVP_STAGE || m_StageType == STAGETYPE.CASINO_STAGE)
            {
                if (bCanCtrlStart)
                {
                    TeamCmd aRequestTeamCmd = new TeamCmd(BattleCmd.HERO_ATK,
                        m_BattleAction.cActTeam,
                        m_BattleAction.SearchToAct(m_BattleAction.cActTeam));

                    m_BattleAction.TeamAction(aRequestTeamCmd);
                    ////! 如果大于100回合开始步进
                    if (m_BattleAction.m_nRound > 100)
                    {
                        m_BattleAction.WaveEnd(true);
                        m_EndToPlay = true;
                    }
                    return;
                }
            }


            // At a turn start, any position-swap display runs first. Then the pause state chosen
            // with the start button is copied into bStarted, but only when control is allowed, so
            // pause and resume take effect only at turn boundaries.
            if (m_BattleAction.m_bTurnStart)
            {
                //! 如果有交换位置，就先交换位置表现
                DoSwitchHeroPos();

                if (bCanCtrlStart)
                {
                    bStarted = bCtrlStart;
                }
            }

            //###################
            // 极速战斗处理

            if (m_StageType == STAGETYPE.IMMEDIATE_STAGE)
            {
                // The battle server's commands run in their order, one a pass. Its attack stands for
                // the acting team's attacks, as the other stages make them, until that team's turn
                // is over; no round is ended while commands wait.
                if (m_ImmediateTeamCmd.Count > 0)
                {
                    // Only the head of the queue is looked at; later commands wait for it to
                    // finish.
                    TeamCmd aServerCmd = m_ImmediateTeamCmd[0];
                    // A command other than an attack is applied once and removed in the same pass.
                    if (aServerCmd.BCmd != BattleCmd.HERO_ATK)
                    {
                        m_BattleAction.TeamAction(aServerCmd);
                    }
                    else if (m_BattleAction.bActive && m_BattleAction.cActTeam == aServerCmd.cActTeam)
                    {
                        // The attack stays at the head, and each pass issues a fresh attack with a
                        // new target. On the first pass where the action is inactive or another
                        // team is acting, the entry is removed without attacking.
                        m_BattleAction.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, aServerCmd.cActTeam, m_BattleAction.SearchToAct(aServerCmd.cActTeam)));
                        return;
                    }
                    m_ImmediateTeamCmd.RemoveAt(0);
                    return;
                }
                // Zero means no time limit is pending; SetLimitTime sets it, and sending the check
                // below clears it.
                if (m_ImmediateRoundLimitTime == 0)
                {
                    return;
                }
                // Nothing is sent before the limit expires, so the player keeps the full window to
                // rearrange positions.
                if (GData.PlayerParams.GetServerTimeTicks() < m_ImmediateRoundLimitTime)
                {
                    return;
                }
                // Only when the team at BattleCalc.TeamIndex(false) is acting is the round-switch
                // check sent. Otherwise the limit stays set and is checked again on later passes.
                if (m_BattleAction.cActTeam == BattleCalc.TeamIndex(false))
                {
                    C2BTask aC2BTask = (C2BTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.C2BTask);
                    C2B_RoundSwitchCheck aC2B_RoundSwitchCheck = new C2B_RoundSwitchCheck();
                    aC2B_RoundSwitchCheck.lThreadKey = GData.PlayerParams.lImmediateKey;
                    // Carries the current position swaps of the player's team; GetSwitchCmd
                    // returns null when the team or its position map is not ready.
                    aC2B_RoundSwitchCheck.TeamCmdS = GetSwitchCmd();

                    //! 速度切换的时候，小轮次切换有延迟，此时点击出手会传空
                    if (aC2B_RoundSwitchCheck.TeamCmdS == null)
                    {
                        return;
                    }
                    // The limit is cleared right after posting, so one packet is sent for each
                    // limit set.
                    aC2BTask.m_C2BNetworkTask.PostPacket(aC2B_RoundSwitchCheck);
                    m_ImmediateRoundLimitTime = 0;
                }
                return;
            }

            // The remaining stages issue one attack per pass while started; pausing stops the
            // attacks but not the auto-cast handling below.
            if (bStarted)
            {
                #region 挑战闯关结束检测

                // The challenge win and lose checks run only when one of the map's three
                // achievements has a no-death condition and no wave data exists for m_uWaveID + 1,
                // that is, on the last wave. Win is tested before lose, and either one calls
                // CheckState and skips this pass's attack.
                if (m_StageType == STAGETYPE.CHALLENGE_STAGE)
                {
                    _CHALLENGEMAPDATA_ chdata
                        = _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_challengemap.uMapID);
                    if (chdata != null)
                    {
                        if (
                            m_BattleAction.CheckHaveNoDieCondition(chdata.uAchievement1) 
                            || m_BattleAction.CheckHaveNoDieCondition(chdata.uAchievement2) 
                            || m_BattleAction.CheckHaveNoDieCondition(chdata.uAchievement3))
                        {
                            if (_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(m_BattleAction.m_uWaveID + 1) == null)
                            {
                                bool bWin1 = m_BattleAction.CheckChallengeWin(
                                   chdata.uAchievement1, chdata.uAchievementNum1);
                                bool bWin2 = m_BattleAction.CheckChallengeWin(
                                    chdata.uAchievement2, chdata.uAchievementNum2);
                                bool bWin3 = m_BattleAction.CheckChallengeWin(
                                    chdata.uAchievement3, chdata.uAchievementNum3);
                                if (bWin1 || bWin2 || bWin3)
                                { 
                                    m_BattleAction.CheckState(); 
                                    return;
                                }
                                bool bLose1 = m_BattleAction.CheckChallengeLose(
                                   chdata.uAchievement1, chdata.uAchievementNum1);
                                bool bLose2 = m_BattleAction.CheckChallengeLose(
                                    chdata.uAchievement2, chdata.uAchievementNum2);
                                bool bLose3 = m_BattleAction.CheckChallengeLose(
                                    chdata.uAchievement3, chdata.uAchievementNum3);
                                if (bLose1 || bLose2 || bLose3)
                                { 
                                    m_BattleAction.CheckState(); 
                                    return;
                                }
                            }
                        }
                    }
                }

                #endregion
                // The attack goes to the currently acting team, aimed at the target SearchToAct
                // picks for it.
                TeamCmd aRequestTeamCmd = new TeamCmd(BattleCmd.HERO_ATK,
                        m_BattleAction.cActTeam,
                        m_BattleAction.SearchToAct(m_BattleAction.cActTeam));

                m_BattleAction.TeamAction(aRequestTeamCmd);
            }

            //! 响应AutoCast技能释放
            foreach (CHero aHero in m_AutoCastList)
            {
                // Passing false means no unit panel is created here. An invalid or substitute
                // position returns null.
                BattleUnitUI aBattleUnitUI = InitUnitUI(aHero.TeamPos, aHero.m_ActPos, false);
                // A queued hero casts automatically only when the battle new-hand flag check
                // passes, the auto-skill setting is above zero (it defaults to 0, off), SP equals
                // its maximum and the panel is not already casting.
                if (aBattleUnitUI.aHero != null)
                {
                    if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE))
                    {
                        if (PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.AUTO_SKILL.ToString(), 0) > 0)
                        {
                            if (aBattleUnitUI.aHero.nSP == aBattleUnitUI.aHero.nSPMax && !aBattleUnitUI.bCast)
                            {
                                aBattleUnitUI.CastSkill(null);
                            }
                        }
                    }
                }
            }
            // Emptied after every pass that gets this far, so each queued hero is checked once.
            // The early returns above keep the list for a later pass.
            m_AutoCastList.Clear();
        }
    }

    /// <summary>
    /// //! 取得切换指令
    /// </summary>
    /// <returns></returns>
    public TeamCmdVerify[] GetSwitchCmd()
    {
        // The player's team index, the same one AutoProcess tests before sending the round-switch
        // check.
        byte cIndex = BattleCalc.TeamIndex(false);
        // The position map for our team is built once, on first use, from the team's current hero
        // positions. The key is the acting slot and the value is the real slot. Two slots sharing
        // one acting slot abort the build with null, and the partly built entry is removed from
        // the map.
        if (!m_SwitchHeroActPos.ContainsKey(cIndex))
        {
            CTeam aActTeam = null;
            if (m_BattleAction.m_Teams.ContainsKey(cIndex))
            {
                aActTeam = m_BattleAction.m_Teams[cIndex];
            }
            // No cache entry is made here, so a later call tries the build again.
            if (aActTeam == null)
            {
                return null;
            }
            m_SwitchHeroActPos.Add(cIndex, new Dictionary<CTeamPos, CTeamPos>());
            // Every slot except None is mapped, substitutes included, so the map also records
            // which real slot holds each substitute acting slot.
            foreach (CTeamPos aTeamPos in Enum.GetValues(typeof(CTeamPos)))
            {
                if (aTeamPos == CTeamPos.None)
                {
                    continue;
                }
                // Each real slot must act from a distinct slot. A duplicate means the swap is half
                // done, and returning null makes AutoProcess wait a pass and try again.
                if (m_SwitchHeroActPos[cIndex].ContainsKey(aActTeam.m_HeroActPos[aTeamPos]))
                {
                    m_SwitchHeroActPos.Remove(cIndex);
                    return null;
                }
                // Example: after Main_1 and Main_2 swap, the map holds Main_2 → Main_1 and Main_1
                // → Main_2.
                m_SwitchHeroActPos[cIndex].Add(aActTeam.m_HeroActPos[aTeamPos], aTeamPos);
            }
        }

        List<TeamCmdVerify> aTeamCmdVerifys = new List<TeamCmdVerify>();

        // The map is cached per team and not rebuilt, so later calls send the positions captured
        // on the first successful build.
        foreach (KeyValuePair<byte, Dictionary<CTeamPos, CTeamPos>> aActDic in m_SwitchHeroActPos)
        {
            CTeam aActTeam = null;
            if (m_BattleAction.m_Teams.ContainsKey(aActDic.Key))
            {
                aActTeam = m_BattleAction.m_Teams[aActDic.Key];
            }
            if (aActTeam == null)
            {
                continue;
            }
            foreach (KeyValuePair<CTeamPos, CTeamPos> aTeamDic in aActDic.Value)
            {
                // Substitute and empty slots never produce swap commands. Every other mapped slot
                // yields one SWITCH command on its own team.
                if (aTeamDic.Key == CTeamPos.None
                    || aTeamDic.Key == CTeamPos.Sub_1
                    || aTeamDic.Key == CTeamPos.Sub_2)
                {
                    continue;
                }
                byte tSrcIndex = aActDic.Key;
                // The third argument is the real slot and the fifth is the acting slot; the same
                // team index is given as both the acting team and the source team.
                TeamCmd aTeamCmd = new TeamCmd(BattleCmd.HERO_SWITCH_POS, aActDic.Key, aTeamDic.Value, tSrcIndex, aTeamDic.Key);

                // Converted into the verify form that C2B_RoundSwitchCheck carries.
                aTeamCmdVerifys.Add(CalculationsData.TurnTeamCmdToTeamCmdVerify(aTeamCmd));
            }
        }


        // Returns an empty array, not null, when no cached team is found, and AutoProcess then
        // posts a check with no swaps.
        return aTeamCmdVerifys.ToArray();
    }

    //! 设置限时操作制约时间
    public void SetLimitTime(long time)
    {
        // Takes an absolute server time, compared against GData.PlayerParams.GetServerTimeTicks.
        // Zero turns off the round-switch send in AutoProcess.
        m_ImmediateRoundLimitTime = time;
    }

    //! 背景浮游物飘动
    //! 2012/5/17
    private void BGCloudCreate()
    {
        //! 飘出背景浮游物，干涉层是前景 非干涉层是后景
        if (fBGCloudFrontTime + BGCLOUD_CREATE_FRONT_TIME < Time.time)
        {
            // Both timers start at 0. For example, the first front cloud appears once Time.time
            // passes 4 seconds, and later ones every 4 seconds; rear clouds follow the same
            // pattern every 12 seconds.
            fBGCloudFrontTime = Time.time;
            BGRandomCloud aBGRandomCloud = null;
            // Each cloud is a new prefab instance, parented to the front layer and created with
            // true; the rear branch passes false.
            aBGRandomCloud = GData.dataLoadManager.LoadObject("BGRandomCloud", "ResGUI/BattleWnd/").GetComponent<BGRandomCloud>();
            aBGRandomCloud.transform.parent = m_BGCloudFront.transform;
            aBGRandomCloud.Create(true);
        }
        if (fBGCloudRearTime + BGCLOUD_CREATE_REAR_TIME < Time.time)
        {
            fBGCloudRearTime = Time.time;
            BGRandomCloud aBGRandomCloud = null;
            aBGRandomCloud = GData.dataLoadManager.LoadObject("BGRandomCloud", "ResGUI/BattleWnd/").GetComponent<BGRandomCloud>();
            aBGRandomCloud.transform.parent = m_BGCloudRear.transform;
            aBGRandomCloud.Create(false);
        }
    }

    //! 更新Start及加速按钮
    void UpdateStartBtn()
    {
        // The sprite name is compared first so the icon is only reloaded, and its scale only
        // reset, when it actually changes.
        if (bCtrlStart)
        {

            if (m_StartBtnSP.spriteName != "BattlePause")
            {
                m_StartBtnSP.LoadAndSetIconExbyAtlas("BattlePause", "ui04");
                m_StartBtn.GetComponent<UIButtonScale>().Reset();
            }

        }
        else
        {
            //! 台湾写成Start
            if (GData.CheckCountry_TW() || GData.GetCountry() == GameMainObject.Country.FY)
            {
                // For these countries, the pass returns right after switching to BattleStart; once
                // the sprite is already BattleStart, the country checks below still run.
                if (m_StartBtnSP.spriteName != "BattleStart")
                {
                    m_StartBtnSP.LoadAndSetIconExbyAtlas("BattleStart", "uiWordForTW");
                    m_StartBtn.GetComponent<UIButtonScale>().Reset();
                    return;
                }
            }
            // The first matching country wins; if none matches, the sprite keeps whatever it
            // showed before.
            if (GData.CheckCountry_CH() && m_StartBtnSP.spriteName != "start_ch")
            {
                m_StartBtnSP.LoadAndSetIconExbyAtlas("start_ch", "uiWordForCH");
                m_StartBtn.GetComponent<UIButtonScale>().Reset();
            }
            else if (GData.CheckCountry_TI() && m_StartBtnSP.spriteName != "start_ti")
            {
                m_StartBtnSP.LoadAndSetIconExbyAtlas("start_ti", "uiWordForTI");
                m_StartBtn.GetComponent<UIButtonScale>().Reset();
            }
            else if (GData.CheckCountry_JP() && m_StartBtnSP.spriteName != "start_JP")
            {
                m_StartBtnSP.LoadAndSetIconExbyAtlas("start_JP", "uiWordForJP");
                m_StartBtn.GetComponent<UIButtonScale>().Reset();
            }
        }
    }

    #endregion

    #region # 战斗UI表现

    /// <summary>
    /// Must run before any battle opens. It fills m_Teams, m_vUnitUIPos and m_BattleUnitUIs, which
    /// the other methods index into without checking.
    /// </summary>
    public void Init()
    {
        if (bInit) return;

        //! 左队
        GameObject aLTeamObj = new GameObject("LTeamObj");
        aLTeamObj.transform.parent = m_TeamObj.transform;
        aLTeamObj.transform.localPosition = L_TEAM_CENTER;
        aLTeamObj.transform.localEulerAngles = Vector3.zero;
        aLTeamObj.transform.localScale = Vector3.one;
        BattleTeam aLBattleTeam = aLTeamObj.AddComponent<BattleTeam>();
        aLBattleTeam.Init(this, true);
        // Teams are keyed by BattleCalc.TeamIndex(bLeft), so m_Teams[BattleCalc.TeamIndex(false)]
        // is the right-hand team; boss fights assign the player's heroes to that index.
        m_Teams.Add(BattleCalc.TeamIndex(aLBattleTeam.bLeft), aLBattleTeam);

        //! 右队
        GameObject aRTeamObj = new GameObject("RTeamObj");
        aRTeamObj.transform.parent = m_TeamObj.transform;
        aRTeamObj.transform.localPosition = R_TEAM_CENTER;
        aRTeamObj.transform.localEulerAngles = Vector3.zero;
        aRTeamObj.transform.localScale = Vector3.one;
        BattleTeam aRBattleTeam = aRTeamObj.AddComponent<BattleTeam>();
        aRBattleTeam.Init(this, false);
        m_Teams.Add(BattleCalc.TeamIndex(aRBattleTeam.bLeft), aRBattleTeam);

        // 出场位置被编排为4个大格子中的1,2,3,4
        m_vUnitUIPos.Add(CTeamPos.Main_1, new Vector3( 0, 10, 0));
        // A 2 × 2 grid: columns 360 apart and rows 180 apart. Only Main_1 to Main_4 have an entry.
        m_vUnitUIPos.Add(CTeamPos.Main_2, new Vector3( 360, 10, 0));
        m_vUnitUIPos.Add(CTeamPos.Main_3, new Vector3( 0, -170, 0));
        m_vUnitUIPos.Add(CTeamPos.Main_4, new Vector3( 360, -170, 0));

        // Handlers are added with +=, and bInit keeps them from being added a second time.
        UIEventListener.Get(m_StartBtn).onClick += ClickOnStart;
        UIEventListener.Get(m_SkipBtn).onClick += ClickOnSkip;

        UIEventListener.Get(m_MenuBtn).onClick += ShowBattleMenu;

        UIEventListener.Get(m_SpeedUpBtn).onClick += OnClickSpeedUpBtn;

        // Panels are prebuilt only for hero slots, each at its own slot. Substitute and auxiliary
        // slots get none.
        foreach (CTeamPos aTeamPos in Enum.GetValues(typeof(CTeamPos)))
        {
            if (aTeamPos == CTeamPos.None)
            {
                continue;
            }
            if (aTeamPos == CTeamPos.Sub_1)
            {
                continue;
            }
            if (aTeamPos == CTeamPos.Sub_2)
            {
                continue;
            }
            if (aTeamPos == CTeamPos.Addendum_1)
            {
                continue;
            }
            // Passing the slot as both the real and the acting slot places each panel in its own
            // grid cell.
            InitUnitUI(aTeamPos, aTeamPos, true);
        }

        #region # 移动表现-战斗背景

        // Both background tweens are stopped and reset to their raised start offsets.
        m_BGMiddleTWeenPos.enabled = false;
        m_BGMiddleTWeenPos.transform.localPosition = vBgMiddePos;

        m_BGTopTWeenPos.enabled = false;
        m_BGTopTWeenPos.transform.localPosition = vBgTopPos;

        #endregion

        #region # 移动表现-Wave的转场

        m_WaveTweenPos.enabled = false;
        // The wave banner starts at vWaveEffect + vWaveOffset = (-720, 60, -40), stopped and
        // hidden.
        m_WaveTweenPos.transform.localPosition = vWaveEffect + vWaveOffset;
        m_WaveTweenPos.gameObject.SetActive(false);

        #endregion

        // The country check order matters: CH is tested before JP, and every other country gets
        // the default picture.
        if (GData.CheckCountry_CH())
        {
            m_BattleWaveSprite.LoadAndSetIconExbyAtlas("BattleWave_CN", "ui04");
        }
        else if ( GData.CheckCountry_JP() )
        {
            m_BattleWaveSprite.LoadAndSetIconExbyAtlas( "BattleWave_JP", "ui04" );
        }
        else
        {
            m_BattleWaveSprite.LoadAndSetIconExbyAtlas("BattleWave", "ui04");
        }
        // The PvP start button and the damage display start hidden.
        m_PvPStartBtn.SetActive(false);
        m_DemageObj.SetActive(false);

        bInit = true;
    }

    /// <summary>
    /// 初始化战斗单位UI
    /// </summary>
    /// <param name="aTeamPos">真实地址</param>
    /// <param name="aActPos">出手地址</param>
    /// <param name="bCreate">创建</param>
    /// <returns></returns>
    public BattleUnitUI InitUnitUI(CTeamPos aTeamPos, CTeamPos aActPos, bool bCreate)
    {
        // Empty and substitute acting slots never get a panel, whatever bCreate says.
        if (aActPos == CTeamPos.None)
        {
            return null;
        }
        if (aActPos == CTeamPos.Sub_1)
        {
            return null;
        }

        if (aActPos == CTeamPos.Sub_2)
        {
            return null;
        }

        BattleUnitUI aBattleUnitUI = null;
        //! 另外关于取出的目标单位UI是否是为空，原因未知，检查战斗中新建的新人部队的是否有错误

        if (m_BattleUnitUIs.ContainsKey(aTeamPos))
        {
            // A destroyed Unity object compares equal to null, so a stale entry is dropped here
            // and, when bCreate is true, rebuilt below.
            aBattleUnitUI = m_BattleUnitUIs[aTeamPos];
            if (aBattleUnitUI == null)
            {
                m_BattleUnitUIs.Remove(aTeamPos);
            }
        }
        // Without bCreate, the method only looks a panel up, returning the existing one or null.
        if (bCreate)
        {
            if (aBattleUnitUI == null)
            {
                // New panels are placed by acting slot, so that slot must be one of Main_1 to
                // Main_4, the only keys in m_vUnitUIPos.
                aBattleUnitUI = GData.dataLoadManager.LoadObject("BattleUnitUI", "ResGUI/BattleWnd/").GetComponent<BattleUnitUI>();
                aBattleUnitUI.transform.parent = m_BattleUnitUIObj.transform;
                aBattleUnitUI.transform.localPosition = m_vUnitUIPos[aActPos];
                aBattleUnitUI.transform.localEulerAngles = Vector3.zero;
                aBattleUnitUI.transform.localScale = Vector3.one;
                NGUITools.SetActive(aBattleUnitUI.gameObject, true);

                aBattleUnitUI.Init(this, aTeamPos, aActPos);
                // Panels are keyed by real slot, so there is one panel per real slot, whatever
                // slot it acts from.
                m_BattleUnitUIs.Add(aTeamPos, aBattleUnitUI);
            }
            // The acting slot is updated even on an existing panel, but the panel is not moved
            // here.
            aBattleUnitUI.m_ActPos = aActPos;
        }
        return aBattleUnitUI;
    }

    #endregion

    /// <summary>
    /// //! 开始Boss战
    /// </summary>
    /// <param name="cPlayerHeros"></param>
    /// <param name="uMapID"></param>
    /// <param name="nSeed"></param>
    /// <param name="uPlayerTechDataIDs"></param>
    public void OpenBossFightBattle(CHero[] cPlayerHeros, uint uMapID, int nSeed,
                                           uint[] uPlayerTechDataIDs, DB_BOSSFIGHT_DATA BossData)
    {
        // The stage type is set first, so AutoProcess and Update follow the boss-fight path from
        // their next pass.
        m_StageType = STAGETYPE.BOSS_FIGHT_STAGE;

        AllBattleInit();

        // Null entries are dropped, and every remaining hero is assigned to the player's team
        // index.
        byte tIndex = BattleCalc.TeamIndex(false);

        List<CHero> tList = new List<CHero>(); //cPlayerHeros

        foreach (CHero tCHero in cPlayerHeros)
        {
            if (tCHero != null)
            {
                tCHero.m_cTeam = tIndex;
                tList.Add(tCHero);
            }
        }


        //! 对表现进行预加载，以防出现表现时候再做加载资源
        List<uint> aLPicIDS = new List<uint>();
        // Picture ids are collected without duplicates, so shared art is loaded once.
        foreach (CHero tCHero in tList.ToArray())
        {
            if (((ProtoHero)tCHero).XmlData != null)
            {
                if (!aLPicIDS.Contains(((ProtoHero)tCHero).XmlData.uPicid))
                {
                    aLPicIDS.Add(((ProtoHero)tCHero).XmlData.uPicid);
                }
            }
        }
        // Wave rows for a map are keyed by map id × 100. Example: map 12 reads the range 1200 to
        // 1300. Only each wave's uMainHero1 is added for preloading.
        List<_WAVEDATA_> aDatas = _GAMEDATA_<uint, _WAVEDATA_>.RangeData(uMapID * 100, (uMapID + 1) * 100);

        if (aDatas != null)
        {
            foreach (_WAVEDATA_ aData in aDatas)
            {
                _HERODATA_ tHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(aData.uMainHero1);

                if (tHeroData != null)
                {
                    if (!aLPicIDS.Contains(tHeroData.uPicid))
                    {
                        aLPicIDS.Add(tHeroData.uPicid);
                    }
                }
            }
        }

        List<WWWResLoader.WWWRes> aLWWWRes = new List<WWWResLoader.WWWRes>();
        foreach (uint uPicid in aLPicIDS)
        {
            // Each picture id queues three resources: picture, face and voice folder, each keyed
            // by its own path.
            string aPicPath = "ResDATA/MERC/" + uPicid + "/pic";
            string aFacePath = "ResDATA/MERC/" + uPicid + "/face";
            string aVoicePath = "ResDATA/VOICE/" + uPicid + "/";
            aLWWWRes.Add(new WWWResLoader.WWWRes(aPicPath, aPicPath));
            aLWWWRes.Add(new WWWResLoader.WWWRes(aFacePath, aFacePath));
            aLWWWRes.Add(new WWWResLoader.WWWRes(aVoicePath, aVoicePath));
        }

        // Carries the battle parameters through the loader to the callback, since the fight can
        // only start after loading.
        LoadBossFightBattlePic aLoadBossFightBattlePic = new LoadBossFightBattlePic();
        aLoadBossFightBattlePic.uMapID = uMapID;
        aLoadBossFightBattlePic.cPlayerHeros = tList.ToArray();
        aLoadBossFightBattlePic.nSeed = nSeed;
        aLoadBossFightBattlePic.uTechDataIDs = uPlayerTechDataIDs;
        aLoadBossFightBattlePic.BossData = BossData;

        GData.wwwResLoader.LoadRes(aLWWWRes.ToArray(), false, OpenBossFightBattleAfterPreLoad,
            aLoadBossFightBattlePic);
    }


    //! Boss的预加载,后进行的处理  预加载加载完成后 ，才进入战斗
    /// <summary>
    /// //! 开始战斗
    /// </summary>
    /// <param name="obj"></param>
    public void OpenBossFightBattleAfterPreLoad(object obj)
    {
        // An argument of any other type, or null, makes the callback do nothing.
        LoadBossFightBattlePic aL = obj as LoadBossFightBattlePic;

        if (aL != null)
        {
            // The workshop bonus passed in is the one for the main-story drop-rate type, computed
            // from the player's tech ids. If the start fails, the battle is closed instead.
            if (m_BattleAction.StartBossFightBattle(aL.nSeed, aL.uMapID,
                                               aL.cPlayerHeros, GData.PlayerParams.GetTechAdd((byte)_WORKSHOPDATA_.Type.MAIN_STORY_BATTLE_DROP_ITEM_PROB_UP,
                                               aL.uTechDataIDs), aL.BossData,GData.PlayerParams.m_DBBossSchedule))
            {
                //! 播放背景音乐
                PlayNormalGM(aL.uMapID);

                // The preload window is told the load has finished only after the fight has
                // started.
                if (MainScreen.self.m_BattlePreLoadWnd != null)
                {
                    MainScreen.self.m_BattlePreLoadWnd.PreLoadFinish();
                }


                //! !加速控制
                byte tNum = (byte)PlayerPrefs.GetInt("BattleSpeed", 0);
                // Saved speeds of 2 or more need VIP above 3. Example: a saved 2 at VIP 3 becomes
                // 0, while at VIP 4 it stays 2.
                SetSpeedUp(GData.PlayerParams.GetVIPLevel() <= 3 && tNum >= 2 ? (byte)0 : (byte)tNum);

                //!//! 开关控制表现
                bool tIsShowJob = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1) > 0;
                // Both settings default to 1, so job icons and buffs show unless the player has
                // turned them off.
                bool tIsShowBuff = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1) > 0;
                // The saved visibility is applied to icons that already exist, read through
                // MainScreen.self.m_BattleWnd; null entries are skipped.
                foreach (GameObject tObj in MainScreen.self.m_BattleWnd.m_JobIconCollect)
                {
                    if (tObj != null)
                    {
                        tObj.SetActive(tIsShowJob);
                    }
                }
                foreach (GameObject tObj in MainScreen.self.m_BattleWnd.m_BuffCollect)
                {
                    if (tObj != null)
                    {
                        tObj.SetActive(tIsShowBuff);
                    }
                }
            }
            else
            {
                // Closes the battle when StartBossFightBattle reports failure.
                CloseBattle(true, false, false);
            }

        }
    }
}
