/*
 * MainScreen is the hub of the main game screen. It keeps the header labels and bars (AP, EXP,
 * money, VIP line, leader portrait) in step with GData.PlayerParams, maps the Escape key to back,
 * main or exit actions, and opens child windows by parenting them under its own transform at a
 * fixed local z depth. CloseWnd is the shared teardown. It destroys every tracked window, stops
 * this component's coroutines and clears the BackKeys history, so most Open methods call it first
 * and call m_BackKeys.AddWnd afterwards. Every battle mode follows the same chain: a BeforeOpen
 * method packs its arguments into a small data class and starts a coroutine on GData.m_MainPanel.
 * That coroutine waits for XML data and builds a preload window, which later hands the data object
 * back to the matching Pre callback, which finally loads or reuses BattleWnd. The static self and
 * m_bAnime fields are read from many places, so Start must have run before any call that goes
 * through self.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Oblefen.Tasks;
using TELRELIN.GameData;
using static TELRELIN.GameData.TransData;
using TELRELIN.Battle;
using TELRELIN.Network;

using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;


using DB_GIFTBOX_DATA = TELRELIN.Network.Protocols.GameClient.GameServer.DB_GIFTBOX_DATA;

using CHeroData = TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData;
using DB_HERO_DATA = TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA;
using PlayerDBData = TELRELIN.Network.Protocols.GameClient.GameServer.PlayerDBData;
using A2M_SNSwitch = TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch;


public class MainScreen : MonoBehaviour
{
    /// <summary>
    /// Slide duration, in seconds, for each transform animated by ShowMenuAll. DELAY_TIME below is
    /// the stagger between transforms. With three transforms the run lasts 0.2 + 0.05 × 2 = 0.3 s.
    /// </summary>
    private const float TWEEN_TIME = 0.2f;
    private const float DELAY_TIME = 0.05f;

    /// <summary>
    /// Set in Start. Most Open methods reach the back-key stack and other windows through self
    /// rather than this, so calling them before Start has run would dereference null.
    /// </summary>
    public static MainScreen self = null;
    public ServerSet[] m_ServerSet = new ServerSet[0];
    /// <summary>
    /// BgChangingEffectSoft reassigns this field to a TweenAlpha component added to m_Bg, but only
    /// when m_Bg has no TweenAlpha yet. The two finish callbacks then drive that same instance.
    /// </summary>
    public TweenAlpha m_TweenAlphaForBg = new TweenAlpha();
    /// <summary>
    /// Gates both regional branches of OpenUnityWebView. When false, no web view is ever opened
    /// from there.
    /// </summary>
    public bool m_Webview = true;


    public static Vector2 m_MapPointPos;

    public GameObject m_SceenObj;
    public GameObject m_TopMenu;
    public GameObject m_BtmMenu;
    /// <summary>
    /// Window references from here down are null while their window is closed, and Unity's
    /// overloaded null check also reports true once the object is destroyed. Open methods test
    /// these fields to choose between loading a new instance and reusing one, and CloseWnd destroys
    /// each live one.
    /// </summary>
    public BattleWnd m_BattleWnd;
    public BattlePreLoadWnd m_BattlePreLoadWnd;
    public RecoverApWnd m_RecoverApWnd;
    public HeroWnd m_HeroWnd;
    public MeltingPotWnd m_MeltingPotWnd;
    public AdvantureWnd m_AdvantureWnd;
    public ChangeMainHeroWnd m_ChangeMainHeroWnd;
    public QuestWndList m_QuestWndList;
    public DailyGiftWnd m_DailyGiftWnd;
    public MailWnd m_MailWnd;
    public CreateRoleWnd m_CreateRoleWnd;
    public NewHandWnd m_NewHandWnd;
    public TalkWnd m_TalkWnd;
    public AnnounceWnd m_AnnounceWnd;
    public FriendWnd m_FriendWnd;
    public SystemSettingWnd m_SystemSettingWnd;
    public EventBookWnd m_EventBookWnd;
    public MainScreen_MenuBottoms m_MenuBottoms;
    public MainScreen_MenuTitle m_MenuTitle;
    public BackKeys m_BackKeys;
    public UILabel m_PlayerName;
    public UILabel m_CountDownTime;
    public UILabel m_AP;
    public UILabel m_Point;
    public UILabel m_Money;
    public UILabel m_FPoint;
    public UILabel m_Level;
    public UILabel m_EXP;
    public UILabel m_VIPRank;
    public UILabel m_CheckboxLabel;
    public UISprite m_Bg;
    public UISprite m_LeaderFace;
    public UISprite m_LeaderMask;
    public UISprite m_CheckboxSprite;
    public UIFilledSprite m_APBar;
    public UIFilledSprite m_EXPBar;
    public GameObject m_Rename;
    /// <summary>
    /// InitUI wires m_MenuBtn[0] through m_MenuBtn[5], so the inspector array needs at least six
    /// entries.
    /// </summary>
    public UICheckbox[] m_MainMenu;
    public UIButton[] m_MenuBtn;
    /// <summary>
    /// Overwritten by UpdateCount from the server counts. Nothing else in this class reads or
    /// changes these two counters.
    /// </summary>
    public int m_GuildApplyNum = 0;
    public int m_NoReadGuildMsgCount = 0;
    /// <summary>
    /// Filled by SetMainHeroPic with the unique id of the hero whose IsMainHero() is true. It keeps
    /// its previous value when no main hero is found.
    /// </summary>
    public long m_lLeaderUniqID = 0;
    /// <summary>
    /// True while ShowMenuAll animates. Update then ignores Escape, so a back action cannot tear
    /// down a window mid-slide. CloseWnd forces it back to false, because StopAllCoroutines may
    /// halt ShowMenuAll before it clears the flag itself.
    /// </summary>
    public static bool m_bAnime = false;
    public Vector3 m_TalkWndLocPos;
    private Vector3 m_BattleWndLocPos;
    /// <summary>
    /// Mirrors the last call to ObjShow(bool), which lets the parameterless ObjShow toggle between
    /// the two z positions.
    /// </summary>
    private bool m_bShow = false;

    //--update Quest checker 20130507
    public bool m_bUpdateQuestData = false;

    private float m_fLastUpdateTime;

    /// <summary>
    /// At most one rename input window is kept. OnRename destroys the previous one before creating
    /// another, so repeated taps do not stack input boxes.
    /// </summary>
    public GameObject m_InputNameWnd = null;
    /// <summary>
    /// Non-null while the exit confirmation exists, which stops CheckExitGame from opening a second
    /// one. Destroying the alert makes Unity's null check true again, and that re-enables the
    /// prompt.
    /// </summary>
    private GameObject m_AlertExit = null;

    /// <summary>
    /// Shared local position (z = -1) for windows that sit just in front of this screen's root,
    /// such as HeroWnd, AnnounceWnd, GuildWnd_Ver2 and WeeklyGiftWnd.
    /// </summary>
    private Vector3 m_CommonLocPos = new Vector3(0, 0, -1f);

    /// <summary>
    /// DateTime ticks after which UpdateQuestData sends an ACCOUNT-type request. The initial 0
    /// makes the first request of the session account-type.
    /// </summary>
    private static long g_timeForCheckQuestFormAccount = 0;


    /// <summary>
    /// Places the top and bottom menus at z -1200 and the talk window slot at z -1400. The z values
    /// set here and in the Open methods decide how windows under this transform stack.
    /// </summary>
    void InitUI()
    {
        m_TopMenu.transform.localPosition = new Vector3(0, 0, -1200f);
        m_BtmMenu.transform.localPosition = new Vector3(0, -570, -1200f);
        m_TalkWndLocPos = new Vector3(0, 0, -1400);
        m_BattleWndLocPos = new Vector3(0, 0, -1f);

        // Button slots: 0 main, 1 map, 2 hero, 3 shop street, 4 draw card, 5 side menu. Handlers
        // are added with +=, and InitUI is called only from Start.
        UIEventListener.Get(m_MenuBtn[0].gameObject).onClick += new UIEventListener.VoidDelegate(OpenMainWnd);
        UIEventListener.Get(m_MenuBtn[1].gameObject).onClick += new UIEventListener.VoidDelegate(OpenMapWnd);
        UIEventListener.Get(m_MenuBtn[2].gameObject).onClick += new UIEventListener.VoidDelegate(OpenHeroWnd);

        UIEventListener.Get(m_MenuBtn[3].gameObject).onClick += new UIEventListener.VoidDelegate(OpenShopStreetWnd);
        UIEventListener.Get(m_MenuBtn[4].gameObject).onClick += new UIEventListener.VoidDelegate(OpenDrawCardWndDirect);

        UIEventListener.Get(m_MenuBtn[5].gameObject).onClick += new UIEventListener.VoidDelegate(OpenMenuObj);

        // The same SetBlock arguments are restored at the end of each battle preload coroutine.
        // Those coroutines use SetBlock(true, false, false) while loading.
        m_MenuBottoms.SetBlock(false, true, false);

        GeneralWnd<MarqueeWnd>.m_Self.OpenWnd();
    }

    /// <summary>
    /// self must be set before InitUI and the calls below, because they and later callbacks resolve
    /// windows through the static reference. An empty player name takes the new-account path:
    /// new-hand step 1 runs, and its end callback opens the role creation window. Otherwise this
    /// GameObject is deactivated, which also stops Update, and the main window data is requested.
    /// The PvP/PvE data request is sent on both paths.
    /// </summary>
    private void Start()
    {
        self = this;
        BackKeys.self = m_BackKeys;
        InitUI();
        GData.soundManager.PlayLvUpTake();

        if (GData.PlayerParams.m_SelfData.pName == string.Empty)
        {
            NewHandWnd.ShowNewHand(1, new NewHandWnd.EndDo(OpenCreateRoleWnd));
        }
        else
        {
            base.gameObject.SetActive(false);
            NetworkTask.PostPacket(new C2M_LoadMainWndData());
        }

        NetworkTask.PostPacket(new C2M_GetPvPAndPvEData());
    }

    private void Update()
    {
        // AP is recomputed every frame from server time, so the label and bar advance without any
        // server push.
        long lTicks = GData.PlayerParams.GetServerTimeTicks();
        int nAPLimit = GData.PlayerParams.GetApLimit();
        int nAP = GData.PlayerParams.GetAP(lTicks, nAPLimit);

        // The label caps the shown AP at the limit, but the bar uses the raw value. For example,
        // 37 AP of 50 gives "37[-]/50" and a fill of 0.74. "[-]" is NGUI's colour-reset markup.
        m_AP.text = ((nAP < nAPLimit) ? nAP : nAPLimit) + "[-]/" + nAPLimit;
        m_APBar.fillAmount = (float)nAP / (float)(nAPLimit);
        // The countdown shows only while the bar is not exactly full. The remaining value is split
        // by 60 into minutes and zero-padded seconds: 125 becomes "2:05".
        if (m_APBar.fillAmount != 1f)
        {
            int nApReamin = 0;
            // Region and VIP choose the remaining-time routine. CheckCountry_CH or CheckCountry_TI
            // with VIP above 5 uses the VIP variant with argument 5. CheckCountry_TW with VIP
            // above 4 and the PLATINUM_VIP_SYSTEM switch uses the VIP variant with argument 3. All
            // other cases use GetAPRemain, with 5 for CH/TI and 3 elsewhere.
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
            {
                if (GData.PlayerParams.GetVIPLevel() > 5)
                {
                    nApReamin = GData.PlayerParams.m_SelfData.GetAPRemainForVIP(lTicks, nAPLimit, 5);
                }
                else
                {
                    nApReamin = GData.PlayerParams.m_SelfData.GetAPRemain(lTicks, nAPLimit, 5);
                }
            }
            else if (GData.CheckCountry_TW())
            {
                if (GData.PlayerParams.GetVIPLevel() > 4 && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM))
                {
                    nApReamin = GData.PlayerParams.m_SelfData.GetAPRemainForVIP(lTicks, nAPLimit, 3);
                }
                else
                {
                    nApReamin = GData.PlayerParams.m_SelfData.GetAPRemain(lTicks, nAPLimit, 3);
                }
            }
            else
            {
                nApReamin = GData.PlayerParams.m_SelfData.GetAPRemain(lTicks, nAPLimit, 3);
            }

            m_CountDownTime.text = (nApReamin/60).ToString() + ":" 
                + (nApReamin%60).ToString("00");
        }
        else
        {
            m_CountDownTime.text = string.Empty;
        }

        // Escape is ignored while a new-hand tutorial exists. Otherwise the checks below run in
        // priority order and the first match wins: an animation in progress, an interactive talk
        // in progress, an open web view, a visible back button, one of the listed top-level
        // windows, and finally the exit prompt.
        if (Input.GetKeyDown(KeyCode.Escape)
            && NewHandWnd.m_Self == null)
        {
            if (m_bAnime)
            {
                return;
            }

            if (GeneralWnd<InteractiveWnd>.m_Self != null
                && m_TalkWnd.gameObject.activeInHierarchy)
            {
                return;
            }

            if (GeneralWnd<UnityWebView>.m_Self != null)
            {
                GeneralWnd<UnityWebView>.m_Self.CloseWnd(null);
                return;
            }

            // A visible back button means BackKeys has history. Pending alerts are destroyed first
            // so PlayBack does not leave a dialog floating over the previous window.
            if (m_BackKeys.m_BackBtn.gameObject.activeInHierarchy)
            {
                if (GeneralWnd<AlertWnd>.m_Self != null)
                {
                    GeneralWnd<AlertWnd>.DestroyWnd();
                }
                if (GeneralWnd<AlertYesNo>.m_Self != null)
                {
                    GeneralWnd<AlertYesNo>.DestroyWnd();
                }
                m_BackKeys.PlayBack(null);
            }
            else if (GeneralWnd<EventWnd>.m_Self != null
                || GeneralWnd<MapWnd2>.m_Self != null 
                || m_HeroWnd != null
				|| GeneralWnd<DrawCardWnd_New>.m_Self != null 
                || GeneralWnd<ShopStreetWnd>.m_Self != null
                )
            {
                
                // For these top-level windows, Escape returns to the main window rather than
                // stepping back through history.
                OpenMainWnd(null);
            }
            else
            {
                CheckExitGame();
            }
        }
    }

    /// <summary>
    /// The same string id fills both the title and the default text; id 9 is the third argument.
    /// AfterRename receives the entered text.
    /// </summary>
    protected void OnRename()
    {
        if (m_InputNameWnd != null)
        {
            Destroy(m_InputNameWnd.gameObject);
        }

        m_InputNameWnd =
            InputWnd.Create(self.transform, new Vector3(0, 0, -1500),
                                _STRINGDATA_.GetString(8010),
                                _STRINGDATA_.GetString(8010),
                                _STRINGDATA_.GetString(9),
                                new InputWnd.OnCallBack(AfterRename)
            ).gameObject;
    }

    /// <summary>
    /// Checks run in this order, and the first failure shows an alert and stops: SQL filter word,
    /// more than 8 characters, empty string, filter word, reserved word. Only a name that passes
    /// all five is sent as C2M_Rename. A 9-character name such as "abcdefghi" stops at the length
    /// check. An empty string passes the length check and is rejected by the next one.
    /// </summary>
    void AfterRename(string pStr)
    {
        Debug.Log(pStr);

        if (TELRELIN.Utility.IsSQLFilterWord(pStr))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(52), null);
            return;
        }

        if (pStr.Length > 8)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(55), null);
            return;
        }

        if (pStr == string.Empty)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(5605), null);
            return;

        }
        else if (_GAMEDATA_.IsFilterWord(pStr))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(5605), null);
            return;
        }
        else if (_GAMEDATA_.IsReservedWord(pStr))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(5605), null);
            return;
        }

        C2M_Rename ptlC2MRename = new C2M_Rename();
        ptlC2MRename.new_name = pStr;
        NetworkTask.PostPacket(ptlC2MRename);
    }

    /// <summary>
    /// m_DoQuitGame is set to true here, and ExitGame reads it to decide between quitting and
    /// reloading. NoExitGame clears it. Existing AlertWnd/AlertYesNo dialogs and any battle alert
    /// are destroyed first so the confirmation is the only dialog left.
    /// </summary>
    public void CheckExitGame()
    {
        if (m_AlertExit != null)
        {
            return;
        }

        //移除當前彈出視窗
        GeneralWnd<AlertWnd>.DestroyWnd();
        GeneralWnd<AlertYesNo>.DestroyWnd();

        //安卓 增加檢查猜拳資訊彈出窗
        if (m_BattleWnd != null)
        {
            if (m_BattleWnd.m_Alert != null)
                DestroyImmediate(m_BattleWnd.m_Alert);
        }

        GameMainObject.m_DoQuitGame = true;

        m_AlertExit =
            AlertYesNo.Create(GData.m_MainPanel.transform,
                                new Vector3(0, 0, -1500),
                                _STRINGDATA_.GetString(59),
                                new AlertYesNo.OnCallBack(ExitGame),
                                new AlertYesNo.OnCallBack(NoExitGame)
                                ).gameObject;
    }

    /// <summary>
    /// Runs when the player declines to exit. If the battle window reports m_bLose, the battle is
    /// resolved as a loss via BattleLose.
    /// </summary>
    public void NoExitGame()
    {
        GameMainObject.m_DoQuitGame = false;

        //戰鬥中，判定為失敗
        if (m_BattleWnd != null
            && m_BattleWnd.m_bLose)
        {
            m_BattleWnd.BattleLose();
        }
    }

    /// <summary>
    /// Reached from CheckExitGame, the flag is true and the application quits. Level 0 is reloaded
    /// only when ExitGame is reached with the flag cleared.
    /// </summary>
    public void ExitGame()
    {
        if (GameMainObject.m_DoQuitGame)
        {
            //exit game
            Application.Quit();
        }
        else
        {
            //go title
            Application.LoadLevel(0);
        }
    }

    //已知問題:
    //這個代表Wnd的介面，只採手動方式清理。
    //如果忘記unload，就會有遺留的情況發生！！！

    //後續的自動unload(unUse)方式必須先考慮好
    //有bug別的wnd會丟失。
    public void CloseWnd(bool bUnload = false, bool bForceUnload = false)
    {
        // Fade overlay at local z -450, started before anything is destroyed.
        FadeBlack.FadeIn(0.3f, this.transform, new Vector3(0, 0, -450));

        //斷掉一定要做的聯動
        StopAllCoroutines();
        m_bAnime = false;

        //血戰且自attack start
        if (m_BattleWnd != null)
        {
            if (m_BattleWnd.m_BattleReportWnd != null)
            {
                DestroyImmediate(m_BattleWnd.m_BattleReportWnd.gameObject);
            }

            DestroyImmediate(m_BattleWnd.gameObject);
        }

        //熔爐
        if (m_MeltingPotWnd != null)
        {
            DestroyImmediate(m_MeltingPotWnd.gameObject);
        }

        //冒険
        if (m_AdvantureWnd != null)
        {
            DestroyImmediate(m_AdvantureWnd.gameObject);
        }

        //任務
        if (m_QuestWndList != null)
        {
            DestroyImmediate(m_QuestWndList.gameObject);
        }

        //娜娜禮物
        if (m_DailyGiftWnd != null)
        {
            DestroyImmediate(m_DailyGiftWnd.gameObject);
        }

        //啾啾之戒
        if (m_ChangeMainHeroWnd != null)
        {
            DestroyImmediate(m_ChangeMainHeroWnd.gameObject);
        }

        if (m_CreateRoleWnd != null)
        {
            DestroyImmediate(m_CreateRoleWnd.gameObject);
        }

        //信箱
        if (m_MailWnd != null)
        {
            DestroyImmediate(m_MailWnd.gameObject);
        }

        //朋友
        if (m_FriendWnd != null)
        {
            DestroyImmediate(m_FriendWnd.gameObject);
        }

        //回行動力
        if (m_RecoverApWnd != null)
        {
            DestroyImmediate(m_RecoverApWnd.gameObject);
        }

        // 公告
        if (m_AnnounceWnd != null)
        {
            DestroyImmediate(m_AnnounceWnd.gameObject);
        }

        //夥伴特典書
        if (m_EventBookWnd != null)
        {
            DestroyImmediate(m_EventBookWnd.gameObject);
        }

        if (m_TalkWnd != null)
        {
            DestroyImmediate(m_TalkWnd.gameObject);
        }

        if (m_HeroWnd != null)
            DestroyImmediate(m_HeroWnd.gameObject);

        // Every GeneralWnd singleton that can be opened from this screen is destroyed here,
        // whether or not it is open. A new window type opened under this transform needs a line
        // here too, or it survives the next CloseWnd.
        GeneralWnd<HeroMenuWnd>.DestroyWnd();
        GeneralWnd<HeroLevelUpWnd>.DestroyWnd();
        GeneralWnd<HeroRankUpWnd>.DestroyWnd();
        GeneralWnd<HeroRankUpAwakeningWnd>.DestroyWnd();
        GeneralWnd<HeroLvUpAnimWnd>.DestroyWnd();
        GeneralWnd<HeroDetailWnd>.DestroyWnd();
        GeneralWnd<ExplodeWnd>.DestroyWnd();
        GeneralWnd<PrincessWnd>.DestroyWnd();
        GeneralWnd<LikeAbilityWnd>.DestroyWnd();
        GeneralWnd<GivePresentWnd>.DestroyWnd();
        GeneralWnd<MadelCollectionWnd>.DestroyWnd();
        GeneralWnd<InteractiveWnd>.DestroyWnd();
        GeneralWnd<PrincessQuestWnd>.DestroyWnd();
        GeneralWnd<FavorabilityStoryReviewWnd>.DestroyWnd();
        GeneralWnd<InviteFriendBattleWnd>.DestroyWnd();
        GeneralWnd<ActivityMapWnd>.DestroyWnd();
        GeneralWnd<PvEWnd>.DestroyWnd();
        GeneralWnd<PointCollectionWnd>.DestroyWnd();
        GeneralWnd<RankingBoardWnd>.DestroyWnd();
        GeneralWnd<PartyWnd>.DestroyWnd();
        GeneralWnd<MapWnd2>.DestroyWnd();
        GeneralWnd<PvPWnd>.DestroyWnd();
        GeneralWnd<ImmediateWnd>.DestroyWnd();
        GeneralWnd<ChapterSelectWnd>.DestroyWnd();
        GeneralWnd<HitWallWnd>.DestroyWnd();
        GeneralWnd<SkillAssignWnd>.DestroyWnd();
        GeneralWnd<CasinoWnd>.DestroyWnd();
        GeneralWnd<BetTargetWnd>.DestroyWnd();
        GeneralWnd<BossFightWnd>.DestroyWnd();
        GeneralWnd<BossReportWnd>.DestroyWnd();
        GeneralWnd<BossComeWnd>.DestroyWnd();
        GeneralWnd<BossFriendWnd>.DestroyWnd();
        GeneralWnd<ChallengeWnd>.DestroyWnd();
        GeneralWnd<HelpWnd>.DestroyWnd();

        GeneralWnd<VientianeBookWnd>.DestroyWnd();
        GeneralWnd<VariousInfoWnd>.DestroyWnd();
        GeneralWnd<MenuInfo>.DestroyWnd();
        GeneralWnd<MainWnd>.DestroyWnd();
        GeneralWnd<GuildWnd_Ver2>.DestroyWnd();
        GeneralWnd<GuildMemberWnd>.DestroyWnd();


        GeneralWnd<GuildMoneyTreeWnd>.DestroyWnd();
        GeneralWnd<GuildWorkShopWnd>.DestroyWnd();
        GeneralWnd<GuildMessageWnd>.DestroyWnd();
        GeneralWnd<GuildMissionWnd>.DestroyWnd();
        GeneralWnd<GuildListWnd>.DestroyWnd();
        GeneralWnd<FriendDataTip>.DestroyWnd();
        GeneralWnd<FriendSelectWnd>.DestroyWnd();
        GeneralWnd<EventWnd>.DestroyWnd();
        GeneralWnd<WeeklyGiftWnd>.DestroyWnd();
        GeneralWnd<ItemDataWnd>.DestroyWnd();
        GeneralWnd<ItemTipWnd>.DestroyWnd();
        GeneralWnd<ItemListWnd>.DestroyWnd();
        GeneralWnd<ItemDropWnd>.DestroyWnd();
        GeneralWnd<GiftBoxWnd>.DestroyWnd();
        GeneralWnd<AdvantureSetWnd>.DestroyWnd();
        GeneralWnd<HeroAppointWnd>.DestroyWnd();
        GeneralWnd<ItemAppointWnd>.DestroyWnd();
        GeneralWnd<PeachTreeWnd>.DestroyWnd();
        GeneralWnd<WorkShopWnd>.DestroyWnd();
        GeneralWnd<ItemMeltingPotWnd>.DestroyWnd();
        GeneralWnd<ItemMenu>.DestroyWnd();
        GeneralWnd<CombineWnd>.DestroyWnd();
        GeneralWnd<EquipWnd_Ver2>.DestroyWnd();
        GeneralWnd<EquipChangeWnd_Ver2>.DestroyWnd();
        GeneralWnd<EquipUpgradeWnd2>.DestroyWnd();
        GeneralWnd<EquipChangeWnd_Ver2>.DestroyWnd();
        GeneralWnd<DrawEquipBuffWnd>.DestroyWnd();
        GeneralWnd<InjectSkillWnd>.DestroyWnd();
        GeneralWnd<MsgBoardWnd>.DestroyWnd();
        GeneralWnd<NewHeroWnd>.DestroyWnd();
        GeneralWnd<DrawCardWnd_New>.DestroyWnd();
        GeneralWnd<ShopStreetWnd>.DestroyWnd();
        GeneralWnd<CharmShopWnd>.DestroyWnd();
        GeneralWnd<RandomShopWnd>.DestroyWnd();
        GeneralWnd<BuyShopWnd>.DestroyWnd();
        GeneralWnd<BuyPointWnd>.DestroyWnd();
        GeneralWnd<PvPShopWnd>.DestroyWnd();
        GeneralWnd<PvEShopWnd>.DestroyWnd();
        GeneralWnd<BuyShopheroData>.DestroyWnd();
        GeneralWnd<SelectNumWnd>.DestroyWnd();
        GeneralWnd<CasinoShopWnd>.DestroyWnd();

        // Asset unloading: with bForceUnload the caller's bUnload alone decides. Without it,
        // m_BackKeys.UnloadUnuse() can also trigger the unload. Battle openers pass (false, true),
        // so entering a battle never unloads assets. OpenCreateRoleWnd passes (true, false), so it
        // always unloads.
        if (bForceUnload)
        {
            if (bUnload)
            {
                WWWResLoader.UnloadUnusedAsset();
            }
        }
        else
        {
            if (bUnload || m_BackKeys.UnloadUnuse())
            {
                WWWResLoader.UnloadUnusedAsset();
            }
        }

        //--destory 全部視窗後清空梯子紀錄
        m_BackKeys.ClearWnd();

        //--背包開放後檢查背包滿了乜
        GData.PlayerParams.CheckItemFullTip();
    }

    /// <summary>
    /// Toggles between the two states of ObjShow(bool) using m_bShow.
    /// </summary>
    public void ObjShow()
    {
        if (m_bShow)
        {
            ObjShow(false);
        }
        else
        {
            ObjShow(true);
        }
    }

    /// <summary>
    /// Visibility here only moves the object's world z, to 0 when shown and -1 when hidden, keeping
    /// x and y. Its active state is untouched.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, base.gameObject.transform.position.y, 0.0f);
            m_bShow = true;
        }
        else
        {
            base.gameObject.transform.position = new Vector3(base.gameObject.transform.position.x, base.gameObject.transform.position.y, -1.0f);
            m_bShow = false;
        }
    }

    public void OpenMainWnd()
    {
        OpenMainWnd(null);
    }

    /// <summary>
    /// If MainWnd already exists, only its new-hand check is re-run. Otherwise the screen frame and
    /// menus are re-enabled, MenuInfo, DailyGiftWnd and FriendWnd are removed, and CloseWnd clears
    /// everything else. A new MainWnd is then created at local z -30.
    /// </summary>
    public void OpenMainWnd(GameObject go)
    {
        if (GeneralWnd<MainWnd>.m_Self != null)
        {
            GeneralWnd<MainWnd>.m_Self.IsShowNewHand();
            return;
        }

        m_SceenObj.SetActive(true);
        m_TopMenu.SetActive(true);
        m_BtmMenu.SetActive(true);
        m_MenuBottoms.SetBlock(false, false, false);

        if (GeneralWnd<MenuInfo>.m_Self != null)
        {
            GeneralWnd<MenuInfo>.DestroyWnd();
        }
        if (m_DailyGiftWnd != null)
            DestroyImmediate(m_DailyGiftWnd.gameObject);

        if (m_FriendWnd != null)
            DestroyImmediate(m_FriendWnd.gameObject);

        if (GeneralWnd<MainWnd>.m_Self != null
            && GeneralWnd<MainWnd>.m_Self.gameObject.activeInHierarchy)
        {
            return;
        }

        CloseWnd(false, false);

        GeneralWnd<MainWnd>.Create("MainWnd", "ResGUI/MainWnd/");

        GeneralWnd<MainWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<MainWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -30f);
        NGUITools.SetActive(GeneralWnd<MainWnd>.m_Self.gameObject, true);
        GeneralWnd<MainWnd>.m_Self.ObjShow(true);
    }

    /// <summary>
    /// Opens the party editor as an overlay, without CloseWnd, and records MAP_WND_LIST as the back
    /// target. The first team edit triggers tutorial 3, whose end returns to the main window.
    /// Otherwise tutorial 8 runs if the second team edit is still unflagged.
    /// </summary>
    public void OpenTeamEditWnd()
    {
        PartyWnd.Create(transform, new Vector3(0, 0, -100), 0, 0, null, 0, false, false, BackKeys.BackBtnType.NULL);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.PARTY_WND);
        if (false == GData.PlayerParams. CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_TEAM_EDIT))
        {
            NewHandWnd.ShowNewHand(3, new NewHandWnd.EndDo(self.OpenMainWnd));
        }
        else if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.SECOND_TEAM_EDIT) == false)
        {
            NewHandWnd.ShowNewHand(8);
        }
    }

    /// <summary>
    /// Overlay at local z -500, with no CloseWnd. The back entry has no previous window (NULL).
    /// </summary>
    public void OpenBuyShopHeroWnd()
    {
        GeneralWnd<BuyShopheroData>.Create("BuyShopHeroData", "ResGUI/ShopWnd/");

        GeneralWnd<BuyShopheroData>.m_Self.transform.parent = this.transform;
        GeneralWnd<BuyShopheroData>.m_Self.transform.localPosition = new Vector3(0, 0, -500f);
        NGUITools.SetActive(GeneralWnd<BuyShopheroData>.m_Self.gameObject, true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BUY_SHOP_WND, BackKeys.BackBtnType.NULL);
    }

    /// <summary>
    /// The three talk openers share lazy creation. The window is loaded once, placed at
    /// m_TalkWndLocPos and kept between calls. The skip button is hidden only when the window is
    /// first created, not on reuse.
    /// </summary>
    public void OpenTalkWnd(uint uEventID)
    {
        if (m_TalkWnd == null)
        {
            m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
            m_TalkWnd.transform.parent = this.transform;
            m_TalkWnd.transform.localPosition = m_TalkWndLocPos;
            NGUITools.SetActive(m_TalkWnd.gameObject, true);

            m_TalkWnd.m_SkipBtn.SetActive(false);
        }

        m_TalkWnd.ObjShow(true);

        self.m_TalkWnd.Play(uEventID);
    }

    /// <summary>
    /// Same lazy creation as OpenTalkWnd; only the playback entry point differs.
    /// </summary>
    public void OpenTalkWndByMoMoHead(uint uEventID)
    {
        if (m_TalkWnd == null)
        {
            m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
            m_TalkWnd.transform.parent = this.transform;
            m_TalkWnd.transform.localPosition = m_TalkWndLocPos;
            NGUITools.SetActive(m_TalkWnd.gameObject, true);

            m_TalkWnd.m_SkipBtn.SetActive(false);
        }

        m_TalkWnd.ObjShow(true);

        self.m_TalkWnd.PlayMoMoHead(uEventID);
    }

    /// <summary>
    /// Same lazy creation as OpenTalkWnd; the extra item id is passed through to PlayGift.
    /// </summary>
    public void OpenTalkWndByGift(uint uEventID, uint uItemXID)
    {
        if (m_TalkWnd == null)
        {
            m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
            m_TalkWnd.transform.parent = this.transform;
            m_TalkWnd.transform.localPosition = m_TalkWndLocPos;
            NGUITools.SetActive(m_TalkWnd.gameObject, true);

            m_TalkWnd.m_SkipBtn.SetActive(false);
        }

        m_TalkWnd.ObjShow(true);

        self.m_TalkWnd.PlayGift(uEventID, uItemXID);
    }

    /// <summary>
    /// Builds the casino window from the server's gambler data after clearing every other window.
    /// </summary>
    public void OpenCasinoWnd(M2C_GetCasinoGamblerData protocols)
    {
        CloseWnd(false, false);
        CasinoWnd.Create(base.transform, protocols);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.CASINO_WND);
    }

    /// <summary>
    /// Does nothing while MapWnd2 exists. Otherwise it resets MapWnd2's static page state (page 1,
    /// first win, not after a battle) before building the map with a locked position.
    /// </summary>
    public void OpenMapWnd(GameObject go = null)
    {
        if (GeneralWnd<MapWnd2>.m_Self != null
            && !GeneralWnd<MapWnd2>.m_Self.m_SelectMapArea.gameObject.activeInHierarchy
            && !GeneralWnd<MapWnd2>.m_Self.m_SelectStageArea.gameObject.activeInHierarchy)
        {
            return;
        }
        if (GeneralWnd<MapWnd2>.m_Self != null)
        {
            return;
        }

        MapWnd2.m_NowPage = 1;
        MapWnd2.m_FirstWin = true;
        MapWnd2.m_AfterBattle = false;

        OpenMapWndInner(true);
    }

    /// <summary>
    /// Every map entry path goes through here, so any open window is closed before MapWnd2 is
    /// created. The server set is then requested for it.
    /// </summary>
    public void OpenMapWndInner(bool bLockPos = false, bool bShowDropItem = false, bool bJump = false)
    {
        CloseWnd(false, false);

        MapWnd2.Create(transform, bLockPos, bShowDropItem, bJump);
        NetworkTask.PostPacket(new C2M_LoadServerSet());
    }

    /// <summary>
    /// The area id is the map id divided by 100, so map 12345 belongs to area 123. The map point
    /// chosen is the first whose description string equals that area's activity number as text.
    /// With no match, nothing opens. On a match the map opens locked and advances one area.
    /// </summary>
    public void OpenActivityWnd_ShortCut(uint uMapID)
    {
        _AREADATA_ aData = _GAMEDATA_<uint, _AREADATA_>.GetData(uMapID / 100);

        List<_MAPPOINTDATA_> mapList = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();

        _MAPPOINTDATA_ mpData = mapList.Find(x => (x as _MAPPOINTDATA_).pMapPointDesc == aData.nActivityNum.ToString());

        if (mpData == null)
        {
            return;
        }

        MapWnd2.m_MapPointData = mpData;
        MapWnd2.m_NowPage = 1;
        bool bLockPos = true;

        OpenMapWndInner(bLockPos);
        GeneralWnd<MapWnd2>.m_Self.ToNextArea();

    }

    /// <summary>
    /// The first VERSUS map point in data-list order is found up front. A NORMAL area uses its own
    /// uMapPoint and a PVP area uses that versus point. Any other area type leaves id 0, which
    /// GetData looks up as is.
    /// </summary>
    public void OpenMapWnd_ShortCut(uint uMapID, bool FirstWin = false, List<uint> itemDropMap=null, uint itemXid=0)
    {
        uint mapPointID = 0;
        uint pvpMapPointID = 0;

        List<_MAPPOINTDATA_> mapList = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();

        foreach( _MAPPOINTDATA_ mData in mapList )
        {
            if (mData.cMapType == _MAPPOINTDATA_.MAP_TYPE.VERSUS)
            {
                pvpMapPointID = mData.id;
                break;
            }
        }

        _AREADATA_ mapData = _GAMEDATA_<uint, _AREADATA_>.GetData(uMapID / 100);

        switch(mapData.type)
        {
            case _AREADATA_.Type.NORMAL:
                mapPointID = mapData.uMapPoint;
                break;
            case _AREADATA_.Type.PVP:
                mapPointID = pvpMapPointID;
                break;
        }

        _MAPPOINTDATA_ mpData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetData(mapPointID);

        // Drop-item targets are stored only when a list and a non-zero item id are both given. The
        // bShowDropItem argument below is computed from MapWnd2's static fields, so values left by
        // an earlier call also count.
        if (itemDropMap != null && itemXid != 0)
        {
            MapWnd2.m_DropItemMap = itemDropMap;
            MapWnd2.m_DropItemXid = itemXid;
        }

        MapWnd2.m_MapPointData = mpData;
        MapWnd2.m_uAreaID = uMapID/100;
        MapWnd2.m_NowPage = 3;
        MapWnd2.m_FirstWin = FirstWin;
        MapWnd2.m_AfterBattle = true;

        MapWnd2.m_LastMapID = uMapID;

        // A null map point selects the MainQuest type.
        MapWnd2.m_NowMapType = mpData != null && mpData.cMapType == _MAPPOINTDATA_.MAP_TYPE.VERSUS ? MapWnd2.MapType.PVP : MapWnd2.MapType.MainQuest;
        bool bLockPos = true;
        
        OpenMapWndInner(bLockPos, MapWnd2.m_DropItemMap != null && MapWnd2.m_DropItemXid != 0, true);
    }

    /// <summary>
    /// Opens the map on page 1 with the jump flag, then steps to the next area straight away.
    /// </summary>
    public void OpenPVPWnd_ShortCut()
    {
        MapWnd2.m_NowPage = 1;

        OpenMapWndInner(false, false, true);
        GeneralWnd<MapWnd2>.m_Self.ToNextArea();
    }

    /// <summary>
    /// Same as OpenPVPWnd_ShortCut. If a PvPWnd exists after the step, it is switched to review
    /// mode.
    /// </summary>
    public void OpenPVPReviewWnd_ShortCut()
    {
        MapWnd2.m_NowPage = 1;

        OpenMapWndInner(false, false, true);
        GeneralWnd<MapWnd2>.m_Self.ToNextArea();

        if (GeneralWnd<PvPWnd>.m_Self != null)
        {
            GeneralWnd<PvPWnd>.m_Self.m_Review = true;
        }
    }

    /// <summary>
    /// The back target is always MAP_WND_LIST. In the first-team-edit tutorial, MapWnd2 is pre-set
    /// to page 2 at the first MAINSTAGE map point. Tutorial 3's end callback then opens the map
    /// with default arguments.
    /// </summary>
    public void OpenEditTeamWnd()
    {
        BackKeys.BackBtnType lastWnd = BackKeys.BackBtnType.NULL;
        lastWnd = BackKeys.BackBtnType.MAP_WND_LIST;

        CloseWnd(false);
        PartyWnd.Create(transform, new Vector3(0, 0, -100), 0, 0, null, 0, false, false, lastWnd);

        if (GData.PlayerParams. CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_TEAM_EDIT) == false)
        {
            MapWnd2.m_NowPage = 2;
            MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList().Find((_MAPPOINTDATA_ x) => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE);
            NewHandWnd.ShowNewHand(3, new NewHandWnd.EndDo(() => self.OpenMapWndInner()));
        }
        else if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.SECOND_TEAM_EDIT) == false)
        {
            NewHandWnd.ShowNewHand(8);
        }
    }

    /// <summary>
    /// Unknown item ids are ignored silently.
    /// </summary>
    public void OpenItemTip(uint itemID)
    {
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemID);

        if (itemData == null)
        {
            return;
        }

        OpenItemTip(itemData);
    }

    /// <summary>
    /// Reuses an existing tip window by reactivating it, so only one tip exists. Every call
    /// refreshes the data, replays the animation and pushes another ITEM_TIP_WND back entry.
    /// </summary>
    public void OpenItemTip(_ITEMDATA_ itemData)
    {
        if (itemData == null)
        {
            return;
        }

        if (GeneralWnd<ItemTipWnd>.m_Self == null)
        {
            ItemTipWnd.Create(transform,
                                new Vector3(0, 0, -1250),
                                true);
        }
        else
        {
            NGUITools.SetActive(GeneralWnd<ItemTipWnd>.m_Self.gameObject, true);
        }

        GeneralWnd<ItemTipWnd>.m_Self.SetData(itemData);
        GeneralWnd<ItemTipWnd>.m_Self.PlayAnim(true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_TIP_WND);
    }

    /// <summary>
    /// Data is set only when the drop window is newly created. If one already exists, the call only
    /// adds a back entry. The window sits at this object's local y, 500 units nearer in z: a screen
    /// at local (0, 0, 0) places it at (0, 0, -500).
    /// </summary>
    public void OpenItemDropWnd(_ITEMDATA_ itemData)
    {
        if (itemData == null)
        {
            return;
        }

        if (GeneralWnd<ItemDropWnd>.m_Self == null)
        {
            Vector3 vPos = Vector3.zero;
            vPos.y += transform.gameObject.transform.localPosition.y;
            vPos.z = transform.gameObject.transform.localPosition.z - 500;
            ItemDropWnd itemDropWnd = ItemDropWnd.Create(transform, vPos);
            itemDropWnd.Init();
            itemDropWnd.SetData(itemData);
        }
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_DROP_WND);
    }

    /// <summary>
    /// The window is created hidden, with its hero button off, and stays so until the friend list
    /// reply arrives. The request carries InviteFriendBattleWnd.g_stamp. A resend hook goes to the
    /// tutorial window when one exists, otherwise to a new ReloadWnd, but only when no ReloadWnd is
    /// already present.
    /// </summary>
    public void OpenInviteFriendBattleWnd(uint uMapID, bool isActivityMapWnd = false)
    {
        CloseWnd(false, false);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.INVITE_FRIEND_BATTLE_WND);
        GeneralWnd<InviteFriendBattleWnd>.Create("InviteFriendBattleWnd", "ResGUI/BattleWnd/");

        GeneralWnd<InviteFriendBattleWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<InviteFriendBattleWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<InviteFriendBattleWnd>.m_Self.gameObject, true);

        GeneralWnd<InviteFriendBattleWnd>.m_Self.ObjShow(false);
        GeneralWnd<InviteFriendBattleWnd>.m_Self.m_HeroBtn.SetActive(false);
        GeneralWnd<InviteFriendBattleWnd>.m_Self.m_MapID = uMapID;
        GeneralWnd<InviteFriendBattleWnd>.m_Self.m_ActivityMapWnd = isActivityMapWnd;

        C2M_GetInviteBattleFriend protocol = new C2M_GetInviteBattleFriend();
        protocol.stamp = InviteFriendBattleWnd.g_stamp;
        NetworkTask.PostPacket(protocol);

        if (NewHandWnd.m_Self != null)
        {
            NewHandWnd.m_Self.OpenResend(ResendGetInviteBattleFriend);
        }
        else
        {
            if (ReloadWnd.m_Self == null)
            {
                ReloadWnd.Create(transform);
                ReloadWnd.m_Self.OpenResend(ResendGetInviteBattleFriend);
            }
        }
    }

    /// <summary>
    /// Resend handler; it rebuilds the request with the current static stamp rather than the one
    /// first sent.
    /// </summary>
    public void ResendGetInviteBattleFriend(GameObject Obj)
    {
        C2M_GetInviteBattleFriend protocol = new C2M_GetInviteBattleFriend();
        protocol.stamp = InviteFriendBattleWnd.g_stamp;
        NetworkTask.PostPacket(protocol);
    }

    /// <summary>
    /// Sets the background first. For the player's own heroes, the passed data is swapped for the
    /// locally stored record with the same unique id when one exists. The window gets a parent but
    /// no explicit local position.
    /// </summary>
    public void OpenHeroMenuWnd(DB_HERO_DATA heroDBData)
    {
        //--背景
        self.m_Bg.LoadAndSetIconExbyAtlas("create_role_bg", "CreateRoleUI", true);
        

        GeneralWnd<HeroMenuWnd>.Create("HeroMenuWnd", "ResGUI/HeroWnd/");

        GeneralWnd<HeroMenuWnd>.m_Self.transform.parent = this.transform;

        if (heroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
        {
            DB_HERO_DATA realHeroDB = GData.PlayerParams.GetHeroDataBylUniqID(heroDBData.lUniqID);
            //怕有time差用拿比較的方式
            if (realHeroDB != null)
            {
                heroDBData = realHeroDB;
            }
        }

        GeneralWnd<HeroMenuWnd>.m_Self.ObjShow(true, heroDBData);
    }

    /// <summary>
    /// The level-up window is initialised with the static HeroLevelUpWnd.m_Type, then slides in
    /// with ShowMenu from 700 units to the left of its resting position.
    /// </summary>
    public void OpenHeroLevelUpWnd(DB_HERO_DATA heroDBData)
    {
        GeneralWnd<HeroLevelUpWnd>.Create("HeroLevelUpWnd", "ResGUI/HeroWnd/");
        NGUITools.SetActive(GeneralWnd<HeroLevelUpWnd>.m_Self.gameObject, true);

        GeneralWnd<HeroLevelUpWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<HeroLevelUpWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -100f);
        GeneralWnd<HeroLevelUpWnd>.m_Self.Init(heroDBData, HeroLevelUpWnd.m_Type);
        self.ShowMenu(GeneralWnd<HeroLevelUpWnd>.m_Self.gameObject,
            new Transform[] { GeneralWnd<HeroLevelUpWnd>.m_Self.transform },
            Enumerable.Repeat(new Vector3(700f, 0f, 0f), 1).ToArray(),
            true,
            false,
            null,
            null);
    }

    /// <summary>
    /// Overlay at local z -300. It does not close other windows or touch the back history.
    /// </summary>
    public void OpenBossComeWnd()
    {
        GeneralWnd<BossComeWnd>.Create("BossComeWnd", "ResGUI/BossFightWnd/");
        NGUITools.SetActive(GeneralWnd<BossComeWnd>.m_Self.gameObject, true);

        GeneralWnd<BossComeWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<BossComeWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -300f);
        GeneralWnd<BossComeWnd>.m_Self.ObjShow(true);
    }

    /// <summary>
    /// Overlay at local z -1250, in front of most windows, showing the boss with the given id.
    /// </summary>
    public void OpenAddendumBossWnd(uint uAddBossID)
    {
        GeneralWnd<AddendumBossWnd>.Create("AddendumBossWnd", "ResGUI/BattleWnd/");
        NGUITools.SetActive(GeneralWnd<AddendumBossWnd>.m_Self.gameObject, true);

        GeneralWnd<AddendumBossWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<AddendumBossWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -1250f);
        GeneralWnd<AddendumBossWnd>.m_Self.ObjShow(true, uAddBossID);
    }

    /// <summary>
    /// EquipWnd_Ver2.m_HeroDBData is read from the player's own hero table by unique id, not taken
    /// from the argument. A hero not owned by the player therefore resolves to whatever
    /// GetHeroDataBylUniqID returns for that id.
    /// </summary>
    public void OpenEquipWnd(DB_HERO_DATA heroDBData)
    {
        GeneralWnd<EquipWnd_Ver2>.Create("EquipWnd_Ver2", "ResGUI/EquipWnd/");
        NGUITools.SetActive(GeneralWnd<EquipWnd_Ver2>.m_Self.gameObject, true);

        GeneralWnd<EquipWnd_Ver2>.m_Self.transform.parent = this.transform;
        GeneralWnd<EquipWnd_Ver2>.m_Self.transform.localPosition = new Vector3(0, 0, -100f);
        EquipWnd_Ver2.m_HeroDBData = GData.PlayerParams.GetHeroDataBylUniqID(heroDBData.lUniqID);

        GeneralWnd<EquipWnd_Ver2>.m_Self.ObjShow(true);
        self.ShowMenu(GeneralWnd<EquipWnd_Ver2>.m_Self.gameObject,
            new Transform[] { GeneralWnd<EquipWnd_Ver2>.m_Self.transform },
            Enumerable.Repeat(new Vector3(700f, 0f, 0f), 1).ToArray(),
            true,
            false,
            null,
            null);
    }

    /// <summary>
    /// Initialised with the hero and equipment slot, then slid in from 700 units left like the
    /// other hero sub-windows.
    /// </summary>
    public void OpenEquipUpgradeWnd(DB_HERO_DATA heroDBData, byte equipType)
    {
        GeneralWnd<EquipUpgradeWnd2>.Create("EquipUpgradeWnd2", "ResGUI/EquipWnd/");

        GeneralWnd<EquipUpgradeWnd2>.m_Self.transform.parent = this.transform;
        GeneralWnd<EquipUpgradeWnd2>.m_Self.transform.localPosition = new Vector3(0, 0, -100f);
        GeneralWnd<EquipUpgradeWnd2>.m_Self.Init(heroDBData, equipType);
        self.ShowMenu(GeneralWnd<EquipUpgradeWnd2>.m_Self.gameObject,
            new Transform[] { GeneralWnd<EquipUpgradeWnd2>.m_Self.transform },
            Enumerable.Repeat(new Vector3(700f, 0f, 0f), 1).ToArray(),
            true,
            false,
            null,
            null);
    }

    /// <summary>
    /// Shown before Init runs, unlike EquipUpgradeWnd2, then slid in the same way.
    /// </summary>
    public void OpenEquipChangeWnd(DB_HERO_DATA heroDBData, byte equipType)
    {
        GeneralWnd<EquipChangeWnd_Ver2>.Create("EquipChangeWnd_Ver2", "ResGUI/EquipWnd/");
        NGUITools.SetActive(GeneralWnd<EquipChangeWnd_Ver2>.m_Self.gameObject, true);

        GeneralWnd<EquipChangeWnd_Ver2>.m_Self.transform.parent = transform;
        GeneralWnd<EquipChangeWnd_Ver2>.m_Self.transform.localPosition = new Vector3(0f, 0f, -100f);
        GeneralWnd<EquipChangeWnd_Ver2>.m_Self.ObjShow(true);
        GeneralWnd<EquipChangeWnd_Ver2>.m_Self.Init(heroDBData, equipType);

        self.ShowMenu(GeneralWnd<EquipChangeWnd_Ver2>.m_Self.gameObject,
            new Transform[] { GeneralWnd<EquipChangeWnd_Ver2>.m_Self.transform },
            Enumerable.Repeat(new Vector3(700f, 0f, 0f), 1).ToArray(),
            true,
            false,
            null,
            null);
    }

    /// <summary>
    /// The background fade starts before the window is built. The background is swapped to a black
    /// sprite scaled to ConstValue.WIDTH × HIGHT. The tween's finish callbacks then switch the
    /// sprite and run AppearAnim, so the window's entrance waits for both halves of the fade.
    /// </summary>
    public void OpenDrawEquipBuffWnd(DB_SHOP_ITEM_DATA[] shopDatas, DB_HERO_DATA heroDBData, byte equipType)
    {
        BgChangingEffectSoft(1.2f, 1, 0);

        GeneralWnd<DrawEquipBuffWnd>.Create("DrawEquipBuffWnd", "ResGUI/EquipWnd/");

        self.m_Bg.LoadAndSetIconExbyAtlas("black3x3", "ui01", true);
        self.m_Bg.gameObject.transform.localScale = new Vector3(ConstValue.WIDTH, ConstValue.HIGHT, 1f);
        NGUITools.SetActive(GeneralWnd<DrawEquipBuffWnd>.m_Self.gameObject, true);

        GeneralWnd<DrawEquipBuffWnd>.m_Self.transform.parent = transform;
        GeneralWnd<DrawEquipBuffWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -100f);
        GeneralWnd<DrawEquipBuffWnd>.m_Self.m_RecyclingShopDatas = shopDatas;

        GeneralWnd<DrawEquipBuffWnd>.m_Self.m_BtnArea.SetActive(true);
        GeneralWnd<DrawEquipBuffWnd>.m_Self.m_MeltingPot.SetActive(true);
        GeneralWnd<DrawEquipBuffWnd>.m_Self.m_EquipArea.SetActive(true);

        GeneralWnd<DrawEquipBuffWnd>.m_Self.ObjShow(true);
        GeneralWnd<DrawEquipBuffWnd>.m_Self.Init(heroDBData, equipType);
    }

    /// <summary>
    /// The given duration covers a fade out and a fade back, so each leg gets half: 1.2 gives 0.6 s
    /// per leg. onFinished points at TweenAlphaOnFinish1, which re-targets it to
    /// TweenAlphaOnFinish2 for the reverse leg.
    /// </summary>
    public void BgChangingEffectSoft(float duration, float from, float to)
    {
        if (self.m_Bg.gameObject.GetComponent<TweenAlpha>() == null)
        {
            m_TweenAlphaForBg = self.m_Bg.gameObject.AddComponent<TweenAlpha>();
        }

        m_TweenAlphaForBg.enabled = true;
        m_TweenAlphaForBg.Play(true);

        m_TweenAlphaForBg.style = UITweener.Style.Once;
        m_TweenAlphaForBg.duration = duration / 2;
        m_TweenAlphaForBg.from = from;
        m_TweenAlphaForBg.to = to;
        m_TweenAlphaForBg.onFinished = TweenAlphaOnFinish1;
    }

    /// <summary>
    /// First leg done: swap the background sprite while it is faded, then play the same tween in
    /// reverse with the second callback attached.
    /// </summary>
    public void TweenAlphaOnFinish1(UITweener tween)
    {
        self.m_Bg.LoadAndSetIconExbyAtlas("hero_reinforce_wnd_bg", "ui01", true);
        m_TweenAlphaForBg.onFinished = TweenAlphaOnFinish2;
        m_TweenAlphaForBg.Play(false);
    }

    /// <summary>
    /// Second leg done: disable the tween so it stops updating, and start the equipment window's
    /// entrance if that window still exists. This runs on this component, so CloseWnd's
    /// StopAllCoroutines can cancel it.
    /// </summary>
    public void TweenAlphaOnFinish2(UITweener tween)
    {
        m_TweenAlphaForBg.enabled = false;

        if (GeneralWnd<DrawEquipBuffWnd>.m_Self != null)
        {
            StartCoroutine(GeneralWnd<DrawEquipBuffWnd>.m_Self.AppearAnim());
        }
    }

    /// <summary>
    /// Unlike the equipment windows, these hero sub-windows are placed by world position (this
    /// position plus z -100) rather than local position.
    /// </summary>
    public void OpenHeroRankUpWnd(DB_HERO_DATA heroDBData)
    {
        GeneralWnd<HeroRankUpWnd>.Create("HeroRankUpWnd", "ResGUI/HeroWnd/");
        GeneralWnd<HeroRankUpWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<HeroRankUpWnd>.m_Self.transform.position = this.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<HeroRankUpWnd>.m_Self.gameObject, true);
        GeneralWnd<HeroRankUpWnd>.m_Self.ObjShow(true);
        GeneralWnd<HeroRankUpWnd>.m_Self.SetRankUpHero(heroDBData);
        self.ShowMenu(GeneralWnd<HeroRankUpWnd>.m_Self.gameObject,
            new Transform[] { GeneralWnd<HeroRankUpWnd>.m_Self.transform },
            Enumerable.Repeat(new Vector3(700f, 0f, 0f), 1).ToArray(),
            true,
            false,
            null,
            null);
    }

    public void OpenHeroRankUpAwakeningWnd(DB_HERO_DATA heroDBData)
    {
        GeneralWnd<HeroRankUpAwakeningWnd>.Create("HeroRankUpAwakeningWnd", "ResGUI/HeroWnd/");
        GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.transform.position = this.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.gameObject, true);
        GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.ObjShow(true);
        GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.SetData(heroDBData);
        self.ShowMenu(GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.gameObject,
            new Transform[] { GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.transform },
            Enumerable.Repeat(new Vector3(700f, 0f, 0f), 1).ToArray(),
            true,
            false,
            null,
            null);
    }

    /// <summary>
    /// Same world-position placement as the rank-up windows, but without the ShowMenu slide.
    /// </summary>
    public void OpenHeroExplodeWnd(DB_HERO_DATA heroDBData)
    {
        GeneralWnd<ExplodeWnd>.Create("ExplodeWnd", "ResGUI/HeroWnd/");
        GeneralWnd<ExplodeWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<ExplodeWnd>.m_Self.transform.position = this.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<ExplodeWnd>.m_Self.gameObject, true);
        GeneralWnd<ExplodeWnd>.m_Self.ObjShow(true);
        GeneralWnd<ExplodeWnd>.m_Self.SetExplodeHero(heroDBData);
    }

    public void OpenPrincessWnd(DB_HERO_DATA heroDBData)
    {
        GeneralWnd<PrincessWnd>.Create("PrincessWnd", "ResGUI/HeroWnd/");
        GeneralWnd<PrincessWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<PrincessWnd>.m_Self.transform.position = this.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<PrincessWnd>.m_Self.gameObject, true);
        GeneralWnd<PrincessWnd>.m_Self.ObjShow(true);
        GeneralWnd<PrincessWnd>.m_Self.SetPrincess(heroDBData);
    }

    /// <summary>
    /// Same placement pattern as the hero sub-windows, with no hero data passed.
    /// </summary>
    public void OpenPeachTreeWnd()
    {
        GeneralWnd<PeachTreeWnd>.Create("PeachTreeWnd", "ResGUI/LikeAbilityWnd/");
        GeneralWnd<PeachTreeWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<PeachTreeWnd>.m_Self.transform.position = this.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<PeachTreeWnd>.m_Self.gameObject, true);
        GeneralWnd<PeachTreeWnd>.m_Self.ObjShow(true);
    }

    public void OpenMadelCollectionWnd(DB_HERO_DATA heroDBData)
    {
        GeneralWnd<MadelCollectionWnd>.Create("MadelCollectionWnd", "ResGUI/HeroWnd/");
        GeneralWnd<MadelCollectionWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<MadelCollectionWnd>.m_Self.transform.position = this.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<MadelCollectionWnd>.m_Self.gameObject, true);
        GeneralWnd<MadelCollectionWnd>.m_Self.ObjShow(true);
        GeneralWnd<MadelCollectionWnd>.m_Self.SetHero(heroDBData);
    }

    /// <summary>
    /// Holds the boss battle arguments while they pass, typed as object, through BattlePreLoadWnd
    /// and back into OpenBossFightBattleWndPre.
    /// </summary>
    public class OpenBossBattleData
    {
        public CHero[] cPlayerHeros;
        public uint uMapID;
        public int nSeed;
        public uint[] uPlayerTechDataIDs;
        public DB_BOSSFIGHT_DATA m_DBBossFightData = new DB_BOSSFIGHT_DATA();
    }

    /// <summary>
    /// The coroutine runs on GData.m_MainPanel rather than this component, so a CloseWnd during
    /// preload does not stop it.
    /// </summary>
    public void BeforeOpenBossFightBattleWnd(CHero[] cPlayerHeros, uint uMapID, int nSeed, uint[] uPlayerTechDataIDs, DB_BOSSFIGHT_DATA m_DBBossData)
    {
        OpenBossBattleData data = new OpenBossBattleData();
        data.cPlayerHeros = cPlayerHeros;
        data.uMapID = uMapID;
        data.nSeed = nSeed;
        data.uPlayerTechDataIDs = uPlayerTechDataIDs;
        data.m_DBBossFightData = m_DBBossData;

        GData.m_MainPanel.StartCoroutine(BeforeOpenBossFightBattleWndCo(new WWWResLoader.LoadResBack(OpenBossFightBattleWndPre), data));
    }

    /// <summary>
    /// Plays the main hero's attack voice when its XML data exists and blocks the menu. Any
    /// previous preload window is destroyed. The coroutine waits frame by frame for the XML tables,
    /// re-showing the connecting indicator each frame. Once loaded, it builds the preload window
    /// with the callback and data, then unblocks the menu after 0.5 s.
    /// </summary>
    private IEnumerator BeforeOpenBossFightBattleWndCo(WWWResLoader.LoadResBack delback, OpenBossBattleData param)
    {
        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());

        if (PHero.XmlData != null)
        {
            GData.soundManager.PlayVoice("Atk01", PHero.XmlData.uPicid.ToString(), true);
        }
        m_MenuBottoms.SetBlock(true, false, false);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        while (!_GAMEDATA_.m_bLoadXmlEnd)
        {
            NetworkTask.ShowConnectingObject(3600f);
            yield return null;
        }
        NetworkTask.DestroyConnectingObject();

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform,
            new Vector3(0, 0, -1450),
            param.uMapID,
            delback,
            param,
            param.m_DBBossFightData);

        yield return new WaitForSeconds(0.5f);
        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    /// <summary>
    /// The as-cast means a wrong or null object makes this a no-op.
    /// </summary>
    private void OpenBossFightBattleWndPre(object obj)
    {
        OpenBossBattleData param = obj as OpenBossBattleData;
        if (param != null)
        {
            OpenBossFightBattleWnd(param.cPlayerHeros, param.uMapID, param.nSeed, param.uPlayerTechDataIDs, param.m_DBBossFightData);
        }
    }

    /// <summary>
    /// BattleWnd is reused when it already exists. In that case CloseWnd is skipped and DBBossData
    /// is not reassigned; the boss data is still passed to OpenBossFightBattle. CloseWnd(false,
    /// true) clears other windows without unloading assets.
    /// </summary>
    private void OpenBossFightBattleWnd(CHero[] cPlayerHeros, uint uMapID, int nSeed, uint[] uPlayerTechDataIDs, DB_BOSSFIGHT_DATA m_DBBossdata)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
            m_BattleWnd.DBBossData = m_DBBossdata;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.OpenBossFightBattle(cPlayerHeros, uMapID, nSeed, uPlayerTechDataIDs, m_DBBossdata);
    }

    /// <summary>
    /// Argument carrier for the immediate battle. Its two names feed the pre-fight window, and only
    /// the enemy name reaches BattleWnd.
    /// </summary>
    public class OpenImmediateBattleData
    {
        public CHero[] cPlayerHeros;
        public CHero[] cEnemyHeros;
        public uint uMapID;
        public int nSeed;
        public uint[] uPlayerTechDataIDs;
        public uint[] uEnemyTechDataIDs;
        public bool bFirst;
        public string pMyName;
        public string pEnemyName;
        public byte cRoomType;
    }

    public void BeforeOpenImmediateBattleWnd(CHero[] cPlayerHeros, CHero[] cEnemyHeros, uint uMapID, int nSeed, uint[] uPlayerTechDataIDs, uint[] uEnemyTechDataIDs, bool bFirst, string myName, string enemyName, byte RommType)
    {
        OpenImmediateBattleData data = new OpenImmediateBattleData();
        data.cPlayerHeros = cPlayerHeros;
        data.cEnemyHeros = cEnemyHeros;
        data.uMapID = uMapID;
        data.nSeed = nSeed;
        data.uPlayerTechDataIDs = uPlayerTechDataIDs;
        data.uEnemyTechDataIDs = uEnemyTechDataIDs;
        data.bFirst = bFirst;
        data.pMyName = myName;
        data.pEnemyName = enemyName;
        data.cRoomType = RommType;

        GData.m_MainPanel.StartCoroutine(BeforeOpenImmediateBattleWndCo(new WWWResLoader.LoadResBack(OpenImmediateBattleWndPre), data));
    }

    /// <summary>
    /// Unlike the other modes, there is no BattlePreLoadWnd here. A BeforeImmediateFightWnd is
    /// shown, and after 0.5 s this coroutine calls OpenImmediateBattleWndPre itself with the same
    /// data.
    /// </summary>
    private IEnumerator BeforeOpenImmediateBattleWndCo(WWWResLoader.LoadResBack delback, OpenImmediateBattleData param)
    {

        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());

        if ( PHero.XmlData != null )
        {
            GData.soundManager.PlayVoice("Atk01", PHero.XmlData.uPicid.ToString(), true);
        }
        m_MenuBottoms.SetBlock(true, false, false);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        while (!_GAMEDATA_.m_bLoadXmlEnd)
        {
            NetworkTask.ShowConnectingObject(3600f);
            yield return null;
        }
        NetworkTask.DestroyConnectingObject();

        CreateBeforeImmedaiteWnd(param);

        yield return new WaitForSeconds(0.5f);
        OpenImmediateBattleWndPre(param);
        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    /// <summary>
    /// Shown at local z -1450 with both teams and names, and its load animation starts at once.
    /// </summary>
    void CreateBeforeImmedaiteWnd(OpenImmediateBattleData param)
    {
        GeneralWnd<BeforeImmediateFightWnd>.Create("BeforeImmediateFightWnd", "ResGUI/ImmediateBattleWnd/");
        GeneralWnd<BeforeImmediateFightWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<BeforeImmediateFightWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -1450);
        GeneralWnd<BeforeImmediateFightWnd>.m_Self.gameObject.SetActive(true);

        GeneralWnd<BeforeImmediateFightWnd>.m_Self.SetData(param.cPlayerHeros, param.cEnemyHeros, param.pMyName, param.pEnemyName);
        GeneralWnd<BeforeImmediateFightWnd>.m_Self.PlayLoadAnim();
    }

    private void OpenImmediateBattleWndPre(object obj)
    {
        OpenImmediateBattleData param = obj as OpenImmediateBattleData;
        if (param != null)
        {
            OpenImmediateBattleWnd(param.cPlayerHeros, param.cEnemyHeros, param.uMapID, param.nSeed, param.uPlayerTechDataIDs, param.uEnemyTechDataIDs, param.bFirst, param.pEnemyName, param.cRoomType);
        }
    }

    /// <summary>
    /// Same create-or-reuse logic as the boss battle.
    /// </summary>
    private void OpenImmediateBattleWnd(CHero[] cPlayerHeros, CHero[] cEnemyHeros, uint uMapID, int nSeed, uint[] uPlayerTechDataIDs, uint[] uEnemyTechDataIDs, bool bFirst, string enemyName, byte RoomType)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.OpenImmediateBattle(cPlayerHeros, cEnemyHeros, uMapID, nSeed, uPlayerTechDataIDs, uEnemyTechDataIDs, bFirst, enemyName, RoomType);
    }

    /// <summary>
    /// Argument carrier for the hit-wall battle.
    /// </summary>
    public class OpenHitWallBattleData
    {
        public CHero[] cPlayerHeros;
        public uint uMapID;
        public int nSeed;
        public uint[] uPlayerTechDataIDs;
        public DB_HITWALL_DATA m_HitWallData = new DB_HITWALL_DATA();
    }

    public void BeforeOpenHitWallBattleWnd(CHero[] cPlayerHeros, uint uMapID, int nSeed, uint[] uPlayerTechDataIDs, DB_HITWALL_DATA m_HitWallData)
    {
        OpenHitWallBattleData data = new OpenHitWallBattleData();
        data.cPlayerHeros = cPlayerHeros;
        data.uMapID = uMapID;
        data.nSeed = nSeed;
        data.uPlayerTechDataIDs = uPlayerTechDataIDs;
        data.m_HitWallData = m_HitWallData;

        GData.m_MainPanel.StartCoroutine(BeforeOpenHitWallBattleWndCo(new WWWResLoader.LoadResBack(OpenHitWallBattleWndPre), data));
    }

    /// <summary>
    /// Same sequence as the boss coroutine, except the preload window is built without boss data.
    /// </summary>
    private IEnumerator BeforeOpenHitWallBattleWndCo(WWWResLoader.LoadResBack delback, OpenHitWallBattleData param)
    {
        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());

        if (PHero.XmlData != null)
        {
            GData.soundManager.PlayVoice("Atk01", PHero.XmlData.uPicid.ToString(), true);
        }

        m_MenuBottoms.SetBlock(true, false, false);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        while (!_GAMEDATA_.m_bLoadXmlEnd)
        {
            NetworkTask.ShowConnectingObject(3600f);
            yield return null;
        }
        NetworkTask.DestroyConnectingObject();

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform,
            new Vector3(0, 0, -1450),
            param.uMapID,
            delback,
            param
            );

        yield return new WaitForSeconds(0.5f);
        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    private void OpenHitWallBattleWndPre(object obj)
    {
        OpenHitWallBattleData param = obj as OpenHitWallBattleData;
        if (param != null)
        {
            OpenHitWallBattleWnd(param.cPlayerHeros, param.uMapID, param.nSeed, param.uPlayerTechDataIDs, param.m_HitWallData);
        }
    }

    /// <summary>
    /// m_HitWallData is attached only to a newly loaded BattleWnd; a reused one keeps its previous
    /// value on that field.
    /// </summary>
    private void OpenHitWallBattleWnd(CHero[] cPlayerHeros, uint uMapID, int nSeed, uint[] uPlayerTechDataIDs, DB_HITWALL_DATA m_HitWallData)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
            m_BattleWnd.m_HitWallData = m_HitWallData;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.OpenHitWallBattle(cPlayerHeros, uMapID, nSeed, uPlayerTechDataIDs, m_HitWallData);
    }

    /// <summary>
    /// The challenge battle carries no map id; the challenge map record takes its place.
    /// </summary>
    public class OpenChallengeBattleData
    {
        public CHero[] cPlayerHeros;
        public int nSeed;
        public uint[] uPlayerTechDataIDs;
        public DB_CHALLENGEMAP_DATA aChallengeMap = new DB_CHALLENGEMAP_DATA();
    }

    public void BeforeOpenChallengeBattleWnd(CHero[] cPlayerHeros, int nSeed, uint[] uPlayerTechDataIDs, DB_CHALLENGEMAP_DATA m_ChallengeMapData)
    {
        OpenChallengeBattleData data = new OpenChallengeBattleData();
        data.cPlayerHeros = cPlayerHeros;
        data.nSeed = nSeed;
        data.uPlayerTechDataIDs = uPlayerTechDataIDs;
        data.aChallengeMap = m_ChallengeMapData;

        GData.m_MainPanel.StartCoroutine(BeforeOpenChallengeBattleWndCo(new WWWResLoader.LoadResBack(OpenChallengeBattleWndPre), data));
    }

    /// <summary>
    /// The preload window is created through CreateByChallenge with the challenge map record
    /// instead of a map id.
    /// </summary>
    private IEnumerator BeforeOpenChallengeBattleWndCo(WWWResLoader.LoadResBack delback, OpenChallengeBattleData param)
    {

        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());

        if (PHero.XmlData != null)
        {
            GData.soundManager.PlayVoice("Atk01", PHero.XmlData.uPicid.ToString(), true);
        }
        m_MenuBottoms.SetBlock(true, false, false);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        while (!_GAMEDATA_.m_bLoadXmlEnd)
        {
            NetworkTask.ShowConnectingObject(3600f);
            yield return null;
        }
        NetworkTask.DestroyConnectingObject();

        m_BattlePreLoadWnd = BattlePreLoadWnd.CreateByChallenge(self.transform,
            new Vector3(0, 0, -1450),
            delback,
            param,
            param.aChallengeMap
            );

        yield return new WaitForSeconds(0.5f);
        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    private void OpenChallengeBattleWndPre(object obj)
    {
        OpenChallengeBattleData param = obj as OpenChallengeBattleData;
        if (param != null)
        {
            OpenChallengeBattleWnd(param.cPlayerHeros, param.nSeed, param.uPlayerTechDataIDs, param.aChallengeMap);
        }
    }

    private void OpenChallengeBattleWnd(CHero[] cPlayerHeros, int nSeed, uint[] uPlayerTechDataIDs, DB_CHALLENGEMAP_DATA aChallengeData)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.OpenChallengeBattle(cPlayerHeros, nSeed, uPlayerTechDataIDs, aChallengeData);
    }

    /// <summary>
    /// Argument carrier for the guild battle, including the drop-rate bonus and per-wave item
    /// flags.
    /// </summary>
    public class OpenGuildBattleData
    {
        public CHero[] cPlayerHeros;
        public uint uMapID;
        public float fDropRateBonus;
        public int nSeed;
        public uint[] uPlayerTechDataIDs;
        public byte[] cGetWaveDataItems;
    }

    public void BeforeOpenGuildBattleWnd(CHero[] cPlayerHeros, uint uMapID, float fDropRateBonus, int nSeed, uint[] uPlayerTechDataIDs, byte[] cGetWaveDataItems)
    {
        OpenGuildBattleData data = new OpenGuildBattleData();
        data.cPlayerHeros = cPlayerHeros;
        data.uMapID = uMapID;
        data.fDropRateBonus = fDropRateBonus;
        data.nSeed = nSeed;
        data.uPlayerTechDataIDs = uPlayerTechDataIDs;
        data.cGetWaveDataItems = cGetWaveDataItems;

        GData.m_MainPanel.StartCoroutine(BeforeOpenGuildBattleWndCo(new WWWResLoader.LoadResBack(OpenGuildBattleWndPre), data));
    }

    /// <summary>
    /// From this mode on, the opening voice comes from the main hero's GroupData (clip and pack)
    /// rather than its XmlData.
    /// </summary>
    private IEnumerator BeforeOpenGuildBattleWndCo(WWWResLoader.LoadResBack delback, OpenGuildBattleData param)
    {

        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if( PHero.GroupData != null )
        {
            GData.soundManager.PlayVoice(PHero.GroupData.pVBOpen, PHero.GroupData.pVPack, true);
        }
        m_MenuBottoms.SetBlock(true, false, false);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        while (!_GAMEDATA_.m_bLoadXmlEnd)
        {
            NetworkTask.ShowConnectingObject(3600f);
            yield return null;
        }
        NetworkTask.DestroyConnectingObject();

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform,
            new Vector3(0, 0, -1450),
            param.uMapID,
            delback,
            param
            );

        yield return new WaitForSeconds(0.5f);
        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    private void OpenGuildBattleWndPre(object obj)
    {
        OpenGuildBattleData param = obj as OpenGuildBattleData;
        if (param != null)
        {
            OpenGuildBattleWnd(param.cPlayerHeros, param.uMapID, param.fDropRateBonus, param.nSeed, param.uPlayerTechDataIDs, param.cGetWaveDataItems);
        }
    }

    private void OpenGuildBattleWnd(CHero[] cPlayerHeros, uint uMapID, float fDropRateBonus, int nSeed, uint[] uPlayerTechDataIDs, byte[] bGetWaveDataItems)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.OpenGuildBattle(cPlayerHeros, uMapID, fDropRateBonus, nSeed, uPlayerTechDataIDs, bGetWaveDataItems);
    }

    /// <summary>
    /// Attacker and defender teams for a point-collection battle.
    /// </summary>
    public class OpenPointCollectionBattleData
    {
        public CHero[] cPlayerHeros;
        public CHero[] cDefenderHeros;
        public uint[] uPlayerTechDataIDs;
        public int nSeed;
    }

    public void BeforeOpenPointCollectionBattleWnd(CHero[] cPlayerHeros, CHero[] cDefenderHeros, uint[] uPlayerTechDataIDs, int nSeed)
    {
        OpenPointCollectionBattleData data = new OpenPointCollectionBattleData();
        data.cPlayerHeros = cPlayerHeros;
        data.cDefenderHeros = cDefenderHeros;
        data.uPlayerTechDataIDs = uPlayerTechDataIDs;
        data.nSeed = nSeed;

        GData.m_MainPanel.StartCoroutine(BeforeOpenPointCollectionBattleWndCo(new WWWResLoader.LoadResBack(OpenPointCollectionBattleWndPre), data));
    }

    /// <summary>
    /// Unlike the boss, hit-wall, challenge and guild coroutines, this one does not wait for the
    /// XML tables before building the preload window. The same holds for PvE, PvP and casino.
    /// </summary>
    private IEnumerator BeforeOpenPointCollectionBattleWndCo(WWWResLoader.LoadResBack delback, OpenPointCollectionBattleData param)
    {

        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.GroupData != null)
        {
            GData.soundManager.PlayVoice(PHero.GroupData.pVBOpen, PHero.GroupData.pVPack, true);
        }
        m_MenuBottoms.SetBlock(true, false, false);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform,
            new Vector3(0, 0, -1450),
            delback,
            param
            );

        yield return new WaitForSeconds(0.5f);
        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    private void OpenPointCollectionBattleWndPre(object obj)
    {
        OpenPointCollectionBattleData param = obj as OpenPointCollectionBattleData;
        if (param != null)
        {
            OpenPointCollectionBattleWnd(param.cPlayerHeros, param.cDefenderHeros, param.uPlayerTechDataIDs, param.nSeed);
        }
    }

    private void OpenPointCollectionBattleWnd(CHero[] cPlayerHeros, CHero[] cDefenderHeros, uint[] uPlayerTechDataIDs, int nSeed)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.OpenPointCollectionBattle(cPlayerHeros, cDefenderHeros, uPlayerTechDataIDs, nSeed);
    }

    /// <summary>
    /// Argument carrier for the PvE battle.
    /// </summary>
    public class OpenPvEBattleData
    {
        public CHero[] cPlayerHeros;
        public CHero[] cDefenderHeros;
        public uint[] uPlayerTechDataIDs;
        public int nSeed;
    }

    public void BeforeOpenPvEBattleWnd(CHero[] cPlayerHeros, CHero[] cDefenderHeros, uint[] uPlayerTechDataIDs, int nSeed)
    {
        OpenPvEBattleData data = new OpenPvEBattleData();
        data.cPlayerHeros = cPlayerHeros;
        data.cDefenderHeros = cDefenderHeros;
        data.uPlayerTechDataIDs = uPlayerTechDataIDs;
        data.nSeed = nSeed;

        GData.m_MainPanel.StartCoroutine(BeforeOpenPvEBattleWndCo(new WWWResLoader.LoadResBack(OpenPvEBattleWndPre), data));
    }

    private IEnumerator BeforeOpenPvEBattleWndCo(WWWResLoader.LoadResBack delback, OpenPvEBattleData param)
    {

        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.GroupData != null)
        {
            GData.soundManager.PlayVoice(PHero.GroupData.pVBOpen, PHero.GroupData.pVPack, true);
        }
        m_MenuBottoms.SetBlock(true, false, false);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform,
            new Vector3(0, 0, -1450),
            delback,
            param
            );

        yield return new WaitForSeconds(0.5f);
        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    private void OpenPvEBattleWndPre(object obj)
    {
        OpenPvEBattleData param = obj as OpenPvEBattleData;
        if (param != null)
        {
            OpenPvEBattleWnd(param.cPlayerHeros, param.cDefenderHeros, param.uPlayerTechDataIDs, param.nSeed);
        }
    }

    private void OpenPvEBattleWnd(CHero[] cPlayerHeros, CHero[] cDefenderHeros, uint[] uPlayerTechDataIDs, int nSeed)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.OpenPvEBattle(cPlayerHeros, cDefenderHeros, uPlayerTechDataIDs, nSeed);
    }

    /// <summary>
    /// PvP teams are carried as CHeroData rather than CHero. dPvPEventBuff maps a byte key to a
    /// list of ids, as received.
    /// </summary>
    public class OpenPvPBattleData
    {
        public CHeroData[] cPlayerHeros;
        public CHeroData[] cDefenderHeros;
        public uint[] uPlayerTechDataIDs;
        public uint[] uDefenderTechDataIDs;
        public int nSeed;
        public bool bWinOrLose;
        public int iRank;
        public bool bReview;
        public Dictionary<byte, List<uint>> dPvPEventBuff;
    }

    /// <summary>
    /// bReview is the last parameter here, but OpenPvPattleWnd takes it before the buff dictionary;
    /// the Pre callback reorders them.
    /// </summary>
    public void BeforeOpenPvPBattleWnd(CHeroData[] cPlayerHeros, CHeroData[] cDefenderHeros, uint[] uPlayerTechDataIDs, uint[] uDefenderTechDataIDs, int nSeed, bool bWinOrLose, int iRank, Dictionary<byte, List<uint>> t_PvPEventBuff,bool bReview)
    {
        OpenPvPBattleData data = new OpenPvPBattleData();
        data.cPlayerHeros = cPlayerHeros;
        data.cDefenderHeros = cDefenderHeros;
        data.uPlayerTechDataIDs = uPlayerTechDataIDs;
        data.uDefenderTechDataIDs = uDefenderTechDataIDs;
        data.nSeed = nSeed;
        data.bWinOrLose = bWinOrLose;
        data.iRank = iRank;
        data.bReview = bReview;

        data.dPvPEventBuff = t_PvPEventBuff;

        GData.m_MainPanel.StartCoroutine(BeforeOpenPvPBattleWndCo(new WWWResLoader.LoadResBack(OpenPvPBattleWndPre), data));
    }

    private IEnumerator BeforeOpenPvPBattleWndCo(WWWResLoader.LoadResBack delback, OpenPvPBattleData param)
    {

        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.GroupData != null)
        {
            GData.soundManager.PlayVoice(PHero.GroupData.pVBOpen, PHero.GroupData.pVPack, true);
        }
        m_MenuBottoms.SetBlock(true, false, false);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform,
            new Vector3(0, 0, -1450),
            delback,
            param
            );

        yield return new WaitForSeconds(0.5f);
        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    private void OpenPvPBattleWndPre(object obj)
    {
        OpenPvPBattleData param = obj as OpenPvPBattleData;
        if (param != null)
        {
            OpenPvPattleWnd(param.cPlayerHeros, param.cDefenderHeros, param.uPlayerTechDataIDs, param.uDefenderTechDataIDs, param.nSeed, param.bWinOrLose, param.iRank, param.bReview, param.dPvPEventBuff);
        }
    }

    private void OpenPvPattleWnd(CHeroData[] cPlayerHeros, CHeroData[] cDefenderHeros, uint[] uPlayerTechDataIDs, uint[] uDefenderTechDataIDs, int nSeed, bool bWinOrLose,int iRank, bool bReview, Dictionary<byte, List<uint>> dPvPEventBuff)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.OpenPvPBattle(cPlayerHeros, cDefenderHeros, uPlayerTechDataIDs, uDefenderTechDataIDs, nSeed, bWinOrLose, iRank, bReview, dPvPEventBuff);
    }

    /// <summary>
    /// Argument carrier for the casino battle; the whole object is passed on to
    /// OpenCasinoBattleWnd.
    /// </summary>
    public class OpenCasinoBattleData
    {
        public CHeroData[] cPlayerHeros;
        public CHeroData[] cDefenderHeros;
        public uint[] uPlayerTechDataIDs;
        public uint[] uDefenderTechDataIDs;
        public int nSeed;
        public bool bWinOrLose;

        public string pAtkName;
        public string pDefName;

        public Dictionary<byte, List<uint>> dPvPEventBuff;
    }

    public void BeforeOpenCasinoBattleWnd(CHeroData[] cPlayerHeros, CHeroData[] cDefenderHeros, uint[] uPlayerTechDataIDs, uint[] uDefenderTechDataIDs, int nSeed, bool bWinOrLose, Dictionary<byte, List<uint>> t_PvPEventBuff, string pAtkName, string pDefName)
    {
        OpenCasinoBattleData data = new OpenCasinoBattleData();
        data.cPlayerHeros = cPlayerHeros;
        data.cDefenderHeros = cDefenderHeros;
        data.uPlayerTechDataIDs = uPlayerTechDataIDs;
        data.uDefenderTechDataIDs = uDefenderTechDataIDs;
        data.nSeed = nSeed;
        data.bWinOrLose = bWinOrLose;
        data.dPvPEventBuff = t_PvPEventBuff;
        data.pAtkName = pAtkName;
        data.pDefName = pDefName;

        GData.m_MainPanel.StartCoroutine(BeforeOpenCasinoBattleWndCo(new WWWResLoader.LoadResBack(OpenCasinoBattleWndPre), data));
    }

    private IEnumerator BeforeOpenCasinoBattleWndCo(WWWResLoader.LoadResBack delback, OpenCasinoBattleData param)
    {

        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.GroupData != null)
        {
            GData.soundManager.PlayVoice(PHero.GroupData.pVBOpen, PHero.GroupData.pVPack, true);
        }
        m_MenuBottoms.SetBlock(true, false, false);

        if (param == null)
        {
            yield break;
        }

        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform,
            new Vector3(0, 0, -1450),
            delback,
            param
            );

        yield return new WaitForSeconds(0.5f);
        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    private void OpenCasinoBattleWndPre(object obj)
    {
        OpenCasinoBattleData param = obj as OpenCasinoBattleData;
        if (param != null)
        {
            OpenCasinoBattleWnd(param);
        }
    }

    private void OpenCasinoBattleWnd(OpenCasinoBattleData data)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.OpenCasinoBattle(data.cPlayerHeros, data.cDefenderHeros, data.uPlayerTechDataIDs, data.uDefenderTechDataIDs, data.nSeed, data.bWinOrLose, data.dPvPEventBuff , data.pAtkName, data.pDefName);
    }

    /// <summary>
    /// Argument carrier for the normal map battle. lBattleStartTime stays 0 unless the caller
    /// supplies it.
    /// </summary>
    public class OpenBattleData
    {
        public CHeroData[] RightHeros;
        public uint uMapID;
        public long lBattleStartTime;
        public float fDropRateBonus;
        public uint[] uTechDataIDs;
        public byte[] cGetWaveDataItems;
        public int nSeed;
    }

    public void BeforeOpenBattleWnd(CHeroData[] RightHeros, uint uMapID, float fDropRateBonus, uint[] uTechDataIDs, byte[] cGetWaveDataItems, int nSeed, long lBattleStartTime = 0)
    {
        OpenBattleData data = new OpenBattleData();
        data.RightHeros = RightHeros;
        data.uMapID = uMapID;
        data.lBattleStartTime = lBattleStartTime;
        data.fDropRateBonus = fDropRateBonus;
        data.uTechDataIDs = uTechDataIDs;
        data.cGetWaveDataItems = cGetWaveDataItems;
        data.nSeed = nSeed;
        GData.m_MainPanel.StartCoroutine(BeforeOpenBattleWndCo(new WWWResLoader.LoadResBack(OpenBattleWndPre), data));
    }
    /// <summary>
    /// Joins the item names with ", " (two items A and B give "A, B") into one alert. It then
    /// replaces the list with an empty array so the same rewards are not announced again. An empty
    /// list shows nothing.
    /// </summary>
    public void BeforeBattleCheckGiftItem()
    {
        DB_ITEM_DATA[] firstKillItemData = GData.PlayerParams.FirstKillRewardItems;

        if (firstKillItemData.Count() != 0)
        {
            string itemName = string.Empty;
            foreach (DB_ITEM_DATA tempData in firstKillItemData)
            {
                if (itemName != string.Empty)
                {
                    itemName += ", ";
                }
                _ITEMDATA_ xmlData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(tempData.uXID);
                itemName += xmlData.pName;
            }
            string alert = string.Format(_STRINGDATA_.GetString(5124), itemName);
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), alert, null, false);
            GData.PlayerParams.FirstKillRewardItems = new DB_ITEM_DATA[0];
        }
    }

    /// <summary>
    /// Unlike the other battle coroutines, this one never blocks the menu at the start, but it
    /// still sends the same unblock call at the end.
    /// </summary>
    private IEnumerator BeforeOpenBattleWndCo(WWWResLoader.LoadResBack delback, OpenBattleData param)
    {
        ProtoHero PHero = new ProtoHero(GData.PlayerParams.GetMainHero());
        if (PHero.GroupData != null)
        {
            GData.soundManager.PlayVoice(PHero.GroupData.pVBOpen, PHero.GroupData.pVPack, true);
        }

        if (param == null)
        {
            yield break;
        }
        
        if (m_BattlePreLoadWnd != null)
        {
            GameObject.Destroy(m_BattlePreLoadWnd.gameObject);
        }

        while (!_GAMEDATA_.m_bLoadXmlEnd)
        {
            NetworkTask.ShowConnectingObject(3600f);
            yield return null;
        }
        NetworkTask.DestroyConnectingObject();

        m_BattlePreLoadWnd = BattlePreLoadWnd.Create(self.transform,
            new Vector3(0, 0, -1450),
            param.uMapID,
            delback,
            param
            );

        yield return new WaitForSeconds(0.5f);

        m_MenuBottoms.SetBlock(false, true, false);
        yield break;
    }

    private void OpenBattleWndPre(object obj)
    {
        OpenBattleData param = obj as OpenBattleData;
        if (param != null)
        {
            OpenBattleWnd(param.RightHeros, param.uMapID, param.fDropRateBonus, param.uTechDataIDs, param.cGetWaveDataItems, param.nSeed, param.lBattleStartTime);
        }
    }

    /// <summary>
    /// lBattleStartTime is written to BattleWnd before OpenBattle, so it is in place when the
    /// battle starts.
    /// </summary>
    private void OpenBattleWnd(CHeroData[] RightHeros, uint uMapID, float fDropRateBonus, uint[] uTechDataIDs, byte[] bGetWaveDataItems, int nSeed, long lBattleStartTime = 0)
    {
        if (m_BattleWnd == null)
        {
            CloseWnd(false, true);
            m_BattleWnd = GData.dataLoadManager.LoadObject("BattleWnd", "ResGUI/BattleWnd/").GetComponent<BattleWnd>();
            m_BattleWnd.transform.parent = this.transform;
            m_BattleWnd.transform.localPosition = m_BattleWndLocPos;
        }
        NGUITools.SetActive(m_BattleWnd.gameObject, true);

        m_BattleWnd.lBattleStartTime = lBattleStartTime;
        m_BattleWnd.OpenBattle(RightHeros, uMapID, fDropRateBonus, uTechDataIDs, bGetWaveDataItems, nSeed);
    }

    /// <summary>
    /// Below level 5 a note is shown with 5 in the message and nothing opens. An existing adventure
    /// window is kept as is, but a back entry is pushed on every call.
    /// </summary>
    public void OpenAdvantureWnd()
    {
        if (GData.PlayerParams.m_SelfData.nLevel < 5)
        {
            SendNote( string.Format( _STRINGDATA_.GetString(5705), 5 ) );
            return;
        }

        if (m_AdvantureWnd == null)
        {
            CloseWnd(false , false);
            m_AdvantureWnd = GData.dataLoadManager.LoadObject("AdvantureWnd", "ResGUI/AdvantureWnd/").GetComponent<AdvantureWnd>();
            m_AdvantureWnd.transform.parent = this.transform;
            m_AdvantureWnd.transform.localPosition = new Vector3(0f, 0f, -100f);
            NGUITools.SetActive(m_AdvantureWnd.gameObject, true);
            m_AdvantureWnd.ObjShow(true);
        }

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.ADVENTURE_WND);
    }

    /// <summary>
    /// Network-callback form: opens only when the request succeeded. The param object is ignored.
    /// </summary>
    public void OpenChangeMainHeroWnd(bool bState, object param)
    {
        if (bState)
        {
            OpenChangeMainHeroWnd();
        }
    }

    /// <summary>
    /// Always closes other windows and loads a fresh instance. CloseWnd has already destroyed any
    /// previous one.
    /// </summary>
    public void OpenChangeMainHeroWnd()
    {
        CloseWnd(false , false);
        m_ChangeMainHeroWnd = GData.dataLoadManager.LoadObject("ChangeMainHeroWnd", "ResGUI/HeroWnd/").GetComponent<ChangeMainHeroWnd>();
        m_ChangeMainHeroWnd.transform.parent = this.transform;
        m_ChangeMainHeroWnd.transform.localPosition = new Vector3(0f, 0f, -100f);
        NGUITools.SetActive(m_ChangeMainHeroWnd.gameObject, true);
        m_ChangeMainHeroWnd.ObjShow(true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.CHANGE_MAIN_HERO_WND);
    }

    /// <summary>
    /// When CheckCountry_JP is true, a web view opens at local z -1300 instead of the native
    /// window. Its address depends on whether the country is JPT, and no back entry is pushed.
    /// Other regions get AnnounceWnd plus a back entry to the given type.
    /// </summary>
    public void OpenAnnounceWnd(bool bUsual, BackKeys.BackBtnType backType)
    {
        if (GData.CheckCountry_JP())
        {
            GeneralWnd<UnityWebView>.Create("WebViewObj", "ResGUI/CommonWnd/");
            GeneralWnd<UnityWebView>.m_Self.transform.parent = this.transform;
            GeneralWnd<UnityWebView>.m_Self.transform.localPosition = new Vector3(0f, 0f, -1300f);
            NGUITools.SetActive(GeneralWnd<UnityWebView>.m_Self.gameObject, true);

            GeneralWnd<UnityWebView>.m_Self.ActivateWebView( GData.GetCountry() == GameMainObject.Country.JPT ? "https://test.publisher.example/information?from=ingame&username=example" : "https://www.game.example/information?from=ingame&username=example" );
        }
        else
        {
            OpenAnnounceWnd(bUsual);
            self.m_BackKeys.AddWnd(backType, BackKeys.BackBtnType.ANNOUNCE_WND);
        }
    }

    /// <summary>
    /// bUsual closes other windows first; false lays the announcement over them. Nothing happens if
    /// AnnounceWnd is already open.
    /// </summary>
    public void OpenAnnounceWnd(bool bUsual = true)
    {
        if (m_AnnounceWnd == null)
        {
            if (bUsual)
            {
                CloseWnd(false);
            }
            m_AnnounceWnd = GData.dataLoadManager.LoadObject("AnnounceWnd", "ResGUI/SystemSettingWnd/", true).GetComponent<AnnounceWnd>();
            m_AnnounceWnd.transform.parent = this.transform;
            m_AnnounceWnd.transform.localPosition = m_CommonLocPos;
            NGUITools.SetActive(m_AnnounceWnd.gameObject, true);
            m_AnnounceWnd.ObjShow(true);
        }
    }

    public void OpenVariousInfoWnd()
    {
        CloseWnd(false, false);

        GeneralWnd<VariousInfoWnd>.Create("VariousInfoWnd", "ResGUI/SystemSettingWnd/");
        GeneralWnd<VariousInfoWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<VariousInfoWnd>.m_Self.transform.localPosition = m_CommonLocPos;
        GeneralWnd<VariousInfoWnd>.m_Self.gameObject.SetActive(true);

        GeneralWnd<VariousInfoWnd>.m_Self.ObjShow(true);
    }

    /// <summary>
    /// Overlay at local z -100 without CloseWnd or a back entry; it is initialised right after
    /// activation.
    /// </summary>
    public void OpenHelpWnd()
    {
        GeneralWnd<HelpWnd>.Create("HelpWnd", "ResGUI/SystemSettingWnd/");
        GeneralWnd<HelpWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<HelpWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -100f);
        GeneralWnd<HelpWnd>.m_Self.gameObject.SetActive(true);

        GeneralWnd<HelpWnd>.m_Self.Init();
    }

    /// <summary>
    /// Event window at local z -10 after clearing others. Update treats it as a top-level window,
    /// so Escape from it returns to the main window.
    /// </summary>
    public void OpenEventWnd()
    {
        CloseWnd(false, false);
        GeneralWnd<EventWnd>.Create("EventWnd", "ResGUI/EventWnd/");

        GeneralWnd<EventWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<EventWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -10f);

        GeneralWnd<EventWnd>.m_Self.ObjShow(true);
    }

    /// <summary>
    /// The guild-enter request is only posted here; the mission window opens right away without
    /// waiting for its reply. OpenGuildMission runs CloseWnd again.
    /// </summary>
    public void OpenGuildMission_ShortCut()
    {
        CloseWnd(false, false);

        EnterGuildWnd();
        OpenGuildMission();
    }

    /// <summary>
    /// An open side menu is closed through PlayBack first, so its history entry goes before the
    /// settings entry is pushed. The settings window is created once at local z -1230 and reused.
    /// </summary>
    public void OpenSystemSettingWnd()
    {

        if (GeneralWnd<MenuInfo>.m_Self != null)
        {
            self.m_BackKeys.PlayBack(null);
        }
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.SYSTEM_SETTING_WND);

        if (m_SystemSettingWnd == null)
        {
            m_SystemSettingWnd = SystemSettingWnd.Create(this.transform, new Vector3(0, 0, -1230f));
        }
        m_SystemSettingWnd.ObjShow(true);
    }

    /// <summary>
    /// Role creation is the only caller here that passes bUnload = true, so entering it always
    /// unloads unused assets. It sits at z -1400.
    /// </summary>
    public void OpenCreateRoleWnd()
    {
        if (m_CreateRoleWnd == null)
        {
            CloseWnd(true, false);
            m_CreateRoleWnd = GData.dataLoadManager.LoadObject("CreateRoleWnd", "ResGUI/CreateRoleWnd/").GetComponent<CreateRoleWnd>();
            m_CreateRoleWnd.transform.parent = this.transform;
            m_CreateRoleWnd.transform.localPosition = new Vector3(0, 0, -1400);
            NGUITools.SetActive(m_CreateRoleWnd.gameObject, true);
            m_CreateRoleWnd.ObjShow(true);
        }
    }

    public void OpenWorkShopWnd()
    {
        OpenWorkShopWnd(null);
    }

    /// <summary>
    /// Below level 3 a note is shown with 3 in the message. An existing workshop is left as is.
    /// </summary>
    public void OpenWorkShopWnd(GameObject Obj)
    {
        if (GData.PlayerParams.m_SelfData.nLevel < 3)
        {
            SendNote(string.Format(_STRINGDATA_.GetString(5705), 3));
            return;
        }

        if (GeneralWnd<WorkShopWnd>.m_Self == null)
        {
            CloseWnd(false, false);
            GeneralWnd<WorkShopWnd>.Create("WorkShopWnd", "ResGUI/WorkShopWnd/");

            GeneralWnd<WorkShopWnd>.m_Self.transform.parent = this.transform;
            GeneralWnd<WorkShopWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -10f);

            GeneralWnd<WorkShopWnd>.m_Self.ObjShow(true);
        }
    }

    /// <summary>
    /// The back target is GIFT_BOX_WND, so going back from mail lands on the gift box. The entry is
    /// pushed even when the mail window already existed.
    /// </summary>
    public void OpenMailWnd(GameObject Obj)
    {
        if (m_MailWnd == null)
        {
            CloseWnd(false, false);
            m_MailWnd = GData.dataLoadManager.LoadObject("MailWnd", "ResGUI/MailWnd/").GetComponent<MailWnd>();
            m_MailWnd.transform.parent = this.transform;
            m_MailWnd.transform.localPosition = new Vector3(0f, 0f, -10f);
            NGUITools.SetActive(m_MailWnd.gameObject, true);
            m_MailWnd.ObjShow(true);
        }

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GIFT_BOX_WND, BackKeys.BackBtnType.MAIL_WND);
    }

    /// <summary>
    /// Opens only when no quest list exists and pushes no back entry.
    /// </summary>
    public void OpenQuestListWnd()
    {
        if (m_QuestWndList == null)
        {
            CloseWnd(false , false);
            m_QuestWndList = GData.dataLoadManager.LoadObject("QuestWndList", "ResGUI/QuestWnd/").GetComponent<QuestWndList>();
            m_QuestWndList.transform.parent = this.transform;
            m_QuestWndList.transform.localPosition = new Vector3(0f, 0f, -10f);
            NGUITools.SetActive(m_QuestWndList.gameObject, true);
            m_QuestWndList.ObjShow(true);
        }
    }

    /// <summary>
    /// Overlay at local z -1230, without CloseWnd. An open side menu is popped first, and ObjShow
    /// runs on every call, including reuse.
    /// </summary>
    public void OpenDailyGiftWnd()
    {
        if (GeneralWnd<MenuInfo>.m_Self != null)
        {
            self.m_BackKeys.PlayBack(null);
        }

        if (m_DailyGiftWnd == null)
        {
            m_DailyGiftWnd = GData.dataLoadManager.LoadObject("DailyGiftWnd", "ResGUI/DailyGiftWnd/").GetComponent<DailyGiftWnd>();
            m_DailyGiftWnd.transform.parent = this.transform;
            m_DailyGiftWnd.transform.localPosition = new Vector3(0f, 0f, -1230f);
            NGUITools.SetActive(m_DailyGiftWnd.gameObject, true);
        }
        m_DailyGiftWnd.ObjShow(true);


    }

    /// <summary>
    /// Closes other windows and creates the book at local z -100, with no back entry.
    /// </summary>
    public void OpenVientianeBookWnd(GameObject Obj = null)
    {
        CloseWnd(false, false);

        GeneralWnd<VientianeBookWnd>.Create("VientianeBookWnd", "ResGUI/VientianeBookWnd/");
        GeneralWnd<VientianeBookWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<VientianeBookWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -100f);
        NGUITools.SetActive(GeneralWnd<VientianeBookWnd>.m_Self.gameObject, true);
    }

    /// <summary>
    /// The activity id, map id and rank are applied after the window is active and its back entry
    /// is pushed.
    /// </summary>
    public void OpenActivityMapWnd(uint act_id, uint uMapID, int rank)
    {
        CloseWnd(false, false);

        GeneralWnd<ActivityMapWnd>.Create("ActivityMapWnd", "ResGUI/MapWnd/");
        GeneralWnd<ActivityMapWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<ActivityMapWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -100f);
        NGUITools.SetActive(GeneralWnd<ActivityMapWnd>.m_Self.gameObject, true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_WND);

        GeneralWnd<ActivityMapWnd>.m_Self.SetActivityID(act_id, uMapID, rank);
    }

    /// <summary>
    /// The defender list is fetched as soon as the window is active.
    /// </summary>
    public void OpenPvPWnd()
    {
        CloseWnd(false, false);
        GeneralWnd<PvPWnd>.Create("PvPWnd", "ResGUI/MapWnd/");
        GeneralWnd<PvPWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<PvPWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -100f);
        NGUITools.SetActive(GeneralWnd<PvPWnd>.m_Self.gameObject, true);
        GeneralWnd<PvPWnd>.m_Self.GetDefenders();

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PVP_WND);
    }

    /// <summary>
    /// Closes other windows and creates the PvE window at local z -100 with a PVE_WND back entry.
    /// </summary>
    public void OpenPvEWnd()
    {
        CloseWnd(false, false);
        GeneralWnd<PvEWnd>.Create("PvEWnd", "ResGUI/MapWnd/");
        GeneralWnd<PvEWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<PvEWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -100f);
        NGUITools.SetActive(GeneralWnd<PvEWnd>.m_Self.gameObject, true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PVE_WND);
    }

    /// <summary>
    /// Passes the campaign's champion, end time, own rank and banner picture straight to the
    /// window's Init.
    /// </summary>
    public void OpenPointCollectionWnd(int iActID, byte type, RANKING_DATA cChampionData, string sChampionTalk, long lEndTime, int iMyRank, int iBannerPic)
    {
        CloseWnd(false, false);
        GeneralWnd<PointCollectionWnd>.Create("PointCollectionWnd", "ResGUI/PointCollectionWnd/");
        GeneralWnd<PointCollectionWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<PointCollectionWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -100f);
        NGUITools.SetActive(GeneralWnd<PointCollectionWnd>.m_Self.gameObject, true);

        GeneralWnd<PointCollectionWnd>.m_Self.Init(iActID, type, cChampionData, sChampionTalk, lEndTime, iMyRank, iBannerPic);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_WND);

    }

    /// <summary>
    /// Keeps the unsent packet on the window at local z -1350 so it can be posted again from there.
    /// </summary>
    public void OpenRePostPacketWnd(ProtocolBase sendPacket)
    {
        GeneralWnd<RePostPacketWnd>.Create("RePostPacketWnd", "ResGUI/CommonWnd/");

        GeneralWnd<RePostPacketWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<RePostPacketWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -1350f);
        GeneralWnd<RePostPacketWnd>.m_Self.m_Packet = sendPacket;

        NGUITools.SetActive(GeneralWnd<RePostPacketWnd>.m_Self.gameObject, true);
    }

    /// <summary>
    /// The gift, skill-injection and story-review windows overlay at local z -300 without CloseWnd.
    /// Each pushes its own back entry before receiving the hero data.
    /// </summary>
    public void OpenGivePresentWnd(DB_HERO_DATA cHeroDBData)
    {
        GeneralWnd<GivePresentWnd>.Create("GivePresentWnd", "ResGUI/HeroWnd/");

        GeneralWnd<GivePresentWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<GivePresentWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -300f);
        NGUITools.SetActive(GeneralWnd<GivePresentWnd>.m_Self.gameObject, true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.INTERACTIVE_GIFT_WND);
        GeneralWnd<GivePresentWnd>.m_Self.SetData(cHeroDBData);
    }
    public void OpenInjectSkillWnd(DB_HERO_DATA cHeroDBData, byte cEquipType)
    {
        GeneralWnd<InjectSkillWnd>.Create("InjectSkillWnd", "ResGUI/EquipWnd/");

        GeneralWnd<InjectSkillWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<InjectSkillWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -300f);
        NGUITools.SetActive(GeneralWnd<InjectSkillWnd>.m_Self.gameObject, true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.INJECT_SKILL_WND);
        GeneralWnd<InjectSkillWnd>.m_Self.SetData(cHeroDBData, cEquipType);
    }

    public void OpenFavorabilityStoryReviewWnd(DB_HERO_DATA cHeroDBData)
    {
        GeneralWnd<FavorabilityStoryReviewWnd>.Create("FavorabilityStoryReviewWnd", "ResGUI/HeroWnd/");

        GeneralWnd<FavorabilityStoryReviewWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<FavorabilityStoryReviewWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -300f);
        NGUITools.SetActive(GeneralWnd<FavorabilityStoryReviewWnd>.m_Self.gameObject, true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.INTERACTIVE_STORY_REVIEW_WND);
        GeneralWnd<FavorabilityStoryReviewWnd>.m_Self.SetData(cHeroDBData);
    }

    /// <summary>
    /// The two appoint windows overlay at local (0, 20, -300), 20 units above centre, and push
    /// their own back entries.
    /// </summary>
    public void OpenItemAppointWnd()
    {
        GeneralWnd<ItemAppointWnd>.Create("ItemAppointWnd", "ResGUI/ItemWnd/");

        GeneralWnd<ItemAppointWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<ItemAppointWnd>.m_Self.transform.localPosition = new Vector3(0, 20f, -300f);
        NGUITools.SetActive(GeneralWnd<ItemAppointWnd>.m_Self.gameObject, true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_APPOINT_WND);
    }

    public void OpenHeroAppointWnd()
    {
        GeneralWnd<HeroAppointWnd>.Create("HeroAppointWnd", "ResGUI/ItemWnd/");

        GeneralWnd<HeroAppointWnd>.m_Self.transform.parent = transform;
        GeneralWnd<HeroAppointWnd>.m_Self.transform.localPosition = new Vector3(0, 20f, -300f);
        NGUITools.SetActive(GeneralWnd<HeroAppointWnd>.m_Self.gameObject, true);
        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_APPOINT_WND);
    }

    /// <summary>
    /// Closes other windows and places the charm shop by world position, 100 units nearer in z.
    /// </summary>
    public void OpenCharmShopWnd()
    {
        CloseWnd(false, false);
        GeneralWnd<CharmShopWnd>.Create("CharmShopWnd", "ResGUI/CharmShopWnd/");
        GeneralWnd<CharmShopWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<CharmShopWnd>.m_Self.transform.position = this.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<CharmShopWnd>.m_Self.gameObject, true);
    }

    /// <summary>
    /// Overlay placed by world position, with no CloseWnd or back entry; SetData runs after
    /// activation.
    /// </summary>
    public void OpenChapterSelectWnd()
    {
        GeneralWnd<ChapterSelectWnd>.Create("ChapterSelectWnd", "ResGUI/MapWnd/");
        GeneralWnd<ChapterSelectWnd>.m_Self.transform.parent = transform;
        GeneralWnd<ChapterSelectWnd>.m_Self.transform.position = transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<ChapterSelectWnd>.m_Self.gameObject, true);
        GeneralWnd<ChapterSelectWnd>.m_Self.SetData();
    }

    /// <summary>
    /// Two guards run before the shop opens. The shop flag equal to 31 shows one alert, and a close
    /// time already before server time shows another. Each clears the AlertWnd static reference,
    /// shows the alert with OpenMainWnd as its callback and stops. Only if both pass does the
    /// random shop open with the given products.
    /// </summary>
    public void OpenRandomShopWnd(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        if (GData.PlayerParams.m_DBShopFlag.lGetFlag == 31)
        {
            string alert = string.Format(_STRINGDATA_.GetString(3705), _STRINGDATA_.GetString(3701));
            GeneralWnd<AlertWnd>.m_Self = null;
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1480f), alert, OpenMainWnd);
            return;
        }

        if (GData.PlayerParams.m_DBShopFlag.lCloseTime < GData.PlayerParams.GetServerTimeTicks())
        {
            string alert = string.Format(_STRINGDATA_.GetString(3702), _STRINGDATA_.GetString(3701));
            GeneralWnd<AlertWnd>.m_Self = null;
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1480f), alert, OpenMainWnd);
            return;
        }

        CloseWnd(false, false);
        GeneralWnd<RandomShopWnd>.Create("RandomShopWnd", "ResGUI/RandomShopWnd/");
        GeneralWnd<RandomShopWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<RandomShopWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<RandomShopWnd>.m_Self.gameObject, true);
        GeneralWnd<RandomShopWnd>.m_Self.ObjShow(true, aProductDatas);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.RANDOMSHOP_WND);
    }
    
    /// <summary>
    /// Ranking board at local (0, -1000, -500), with PVP_WND as its back target.
    /// </summary>
    public void OpenRankingBoardWnd(int type,string pString="")
    {
        GeneralWnd<RankingBoardWnd>.Create("RankingBoardWnd", "ResGUI/RankingBoardWnd/");
        GeneralWnd<RankingBoardWnd>.m_Self.transform.parent = transform;
        GeneralWnd<RankingBoardWnd>.m_Self.transform.localPosition = new Vector3(0, -1000, -500);
        NGUITools.SetActive(GeneralWnd<RankingBoardWnd>.m_Self.gameObject, true);
        GeneralWnd<RankingBoardWnd>.m_Self.ObjShow(type, pString);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVP_WND, BackKeys.BackBtnType.RANKINGBOARD_WND);
    }


    /// <summary>
    /// Opens nothing if ItemMenu is already up. When m_ReloadItem is set, it is cleared first and
    /// the item data is re-requested, and the menu opens from the reply callback. Otherwise the
    /// menu opens at once.
    /// </summary>
    public void OpenItemMenuWnd()
    {
        if (GeneralWnd<ItemMenu>.m_Self == null)
        {
            if (GData.PlayerParams.m_ReloadItem)
            {
                GData.PlayerParams.m_ReloadItem = false;
                C2M_ReloadItemData ptlReloadItemData = new C2M_ReloadItemData();
                NetworkTask.PostPacket(ptlReloadItemData, OpenItemMenuWndAfterReloadItem, null);
            }
            else
            {
                OpenItemMenuWndAfterReloadItem();
            }
        }
    }

    public void OpenItemMenuWndAfterReloadItem()
    {
        OpenItemMenuWndAfterReloadItem(true, null);
    }

    /// <summary>
    /// Network-callback form, also called directly with true. A failed reload leaves the menu
    /// closed.
    /// </summary>
    public void OpenItemMenuWndAfterReloadItem(bool bState, object param)
    {
        if (bState)
        {
            CloseWnd(false, false);
            GeneralWnd<ItemMenu>.Create("ItemMenu", "ResGUI/ItemWnd/");
            GeneralWnd<ItemMenu>.m_Self.transform.parent = this.transform;
            GeneralWnd<ItemMenu>.m_Self.transform.localPosition = new Vector3(0, 0, -1f);
            NGUITools.SetActive(GeneralWnd<ItemMenu>.m_Self.gameObject, true);
            GeneralWnd<ItemMenu>.m_Self.ObjShow(true);

            self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.ITEM_MENU);
        }
    }

    public void OpenHeroWnd()
    {
        OpenHeroWnd(null);
    }
 
    /// <summary>
    /// Does nothing when the hero window is active and its selection panel is showing. Otherwise a
    /// fresh HeroWnd replaces whatever CloseWnd removed.
    /// </summary>
    public void OpenHeroWnd(GameObject go)
    {
        if (m_HeroWnd != null && m_HeroWnd.gameObject.activeInHierarchy &&
            m_HeroWnd.m_HeroSelectWnd2.gameObject.activeSelf)
        {
            return;
        }

        CloseWnd(false, false);
        m_HeroWnd = GData.dataLoadManager.LoadObject("HeroWnd", "ResGUI/HeroWnd/").GetComponent<HeroWnd>();
        m_HeroWnd.transform.parent = this.transform;
        m_HeroWnd.transform.localPosition = m_CommonLocPos;

        NGUITools.SetActive(m_HeroWnd.gameObject, true);
        m_HeroWnd.ObjShow(true);
    }

    /// <summary>
    /// CheckCountry_CH, CheckCountry_TI and CheckCountry_JP go straight to card drawing; every
    /// other region opens the shop street.
    /// </summary>
    public void OpenShopWnd(GameObject go = null)
    {
        if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP())
        {
            OpenDrawCardWndDirect(null);
        }
        else
        {
            OpenShopStreetWnd(null);
        }
    }

    /// <summary>
    /// Ignored while a draw-card window exists. CloseWnd is the open type, so any other open window
    /// is closed when the window is built.
    /// </summary>
    public void OpenDrawCardWndDirect(GameObject obj)
    {
        if (GeneralWnd<DrawCardWnd_New>.m_Self != null)
        {
            return;
        }
        OpenDrawCardWnd(DrawCardWnd_New.OpenType.CloseWnd, true);
    }

    /// <summary>
    /// Ignored while an active shop street exists; otherwise it replaces all other windows.
    /// </summary>
    public void OpenShopStreetWnd(GameObject go = null)
    {
        if (GeneralWnd<ShopStreetWnd>.m_Self != null
            && GeneralWnd<ShopStreetWnd>.m_Self.gameObject.activeInHierarchy)
        {
            return;
        }

        CloseWnd(false, false);
        GeneralWnd<ShopStreetWnd>.Create("ShopStreetWnd", "ResGUI/ShopWnd/");
        GeneralWnd<ShopStreetWnd>.m_Self.transform.parent = transform;
        GeneralWnd<ShopStreetWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -10f);
        GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(true);
    }

    public void OpenMenuObj()
    {
        OpenMenuObj(null);
    }

    /// <summary>
    /// Refused while the point-purchase or AP-recovery window is open. Otherwise it toggles: it
    /// creates the side menu at local z -1000 with a back entry, or pops it through PlayBack when
    /// already open.
    /// </summary>
    public void OpenMenuObj(GameObject obj)
    {
        if(GeneralWnd<BuyPointWnd>.m_Self != null || m_RecoverApWnd !=null)
        {
            return;
        }
        if (GeneralWnd<MenuInfo>.m_Self == null)
        {

            GeneralWnd<MenuInfo>.Create("MenuInfo", "ResGUI/MainWnd/");
            GeneralWnd<MenuInfo>.m_Self.transform.parent = this.transform;
            GeneralWnd<MenuInfo>.m_Self.transform.localPosition = new Vector3(0f, 0f, -1000f);
            GeneralWnd<MenuInfo>.m_Self.gameObject.SetActive(true);

            self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.MENU_INFO);
        }
        else
        {
            self.m_BackKeys.PlayBack(null);
        }
    }

    public void OpenMeltingPot(GameObject go)
    {
        OpenMeltingPotWnd(true, true);
    }

    /// <summary>
    /// Creates the melting pot only when none exists, optionally closing other windows first.
    /// bMoneyBlock picks the two-argument ObjShow. The summon button is hidden whenever
    /// bActiveDrawCardBtn is false, even on an existing window.
    /// </summary>
    public void OpenMeltingPotWnd(bool bCloseWnd = false, bool bActiveDrawCardBtn = true, bool bMoneyBlock = false)
    {
        if (m_MeltingPotWnd == null)
        {
            if (bCloseWnd)
            {
                CloseWnd(false, false);
            }
            m_MeltingPotWnd = GData.dataLoadManager.LoadObject("MeltingPotWnd", "ResGUI/HeroWnd/").GetComponent<MeltingPotWnd>();
            m_MeltingPotWnd.transform.parent = this.transform;
            m_MeltingPotWnd.transform.localPosition = new Vector3(0f, 0f, -200);
            NGUITools.SetActive(m_MeltingPotWnd.gameObject, true);
            if (bMoneyBlock)
            {
                m_MeltingPotWnd.ObjShow(true, true);
            }
            else
            {
                m_MeltingPotWnd.ObjShow(true);
            }
        }
        if (!bActiveDrawCardBtn)
        {
            m_MeltingPotWnd.m_SummonBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Creates the item melting pot only when absent, optionally after closing others. The
    /// background is switched before creation.
    /// </summary>
    public void OpenItemMeltingPotWnd(bool bCloseWnd)
    {
        if (GeneralWnd<ItemMeltingPotWnd>.m_Self == null)
        {
            if (bCloseWnd)
            {
                CloseWnd(false , false);
            }
            self.m_Bg.LoadAndSetIconExbyAtlas("mainscreen_bg", "ui01", true);
            GeneralWnd<ItemMeltingPotWnd>.Create("ItemMeltingPotWnd", "ResGUI/EquipWnd/");
            GeneralWnd<ItemMeltingPotWnd>.m_Self.transform.parent = this.transform;
            GeneralWnd<ItemMeltingPotWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -100);
            GeneralWnd<ItemMeltingPotWnd>.m_Self.Init();
        }
    }

    /// <summary>
    /// Only stores the open mode and centre index in DrawCardWnd_New's static fields and requests
    /// the draw schedule. The window is built by OpenDrawCardWndNew from the schedule reply, which
    /// reads these statics back.
    /// </summary>
    public void OpenDrawCardWnd(DrawCardWnd_New.OpenType openType, bool bActiveMeltingPotWnd = true, int nCenter = 0)
    {
        DrawCardWnd_New.g_CenterIndex = nCenter;
        DrawCardWnd_New.g_OpenType = openType;

        C2M_GetDrawcardSchedule protocol = new C2M_GetDrawcardSchedule();

        NetworkTask.PostPacket(protocol);
    }

    /// <summary>
    /// The stored open type decides what happens to the window the player came from. CloseWnd
    /// clears everything. The other types hide only the activity window, melting pot or shop street
    /// and push a back entry that returns to it. Then the draw window is created at local z -100
    /// and the background is switched.
    /// </summary>
    public void OpenDrawCardWndNew(M2C_GetDrawcardSchedule protocol)
    {
        switch (DrawCardWnd_New.g_OpenType)
        {
            case DrawCardWnd_New.OpenType.CloseWnd:
                CloseWnd(false, false);
                break;

            case DrawCardWnd_New.OpenType.CloseActivityWnd:
                if (GeneralWnd<ActivityWnd>.m_Self != null)
                {
                    GeneralWnd<ActivityWnd>.m_Self.transform.parent.gameObject.SetActive(false);
                    self.m_BackKeys.AddWnd(BackKeys.BackBtnType.EVENT_WMD, BackKeys.BackBtnType.DRAW_CARD_WND);
                }
                break;

            case DrawCardWnd_New.OpenType.CloseMeltingPotWnd:
                if (m_MeltingPotWnd != null)
                {
                    m_MeltingPotWnd.ObjShow(false, false);
                    self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MELTING_POT_WND, BackKeys.BackBtnType.DRAW_CARD_WND);
                }
                break;

            case DrawCardWnd_New.OpenType.CloseShopStreetWnd:
                if (GeneralWnd<ShopStreetWnd>.m_Self != null)
                {
                    GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(false);
                    self.m_BackKeys.AddWnd(BackKeys.BackBtnType.SHOP_STREET_WND, BackKeys.BackBtnType.DRAW_CARD_WND);
                }
                break;

            default: break;
        }

        GeneralWnd<DrawCardWnd_New>.Create("DrawCardWnd_New", "ResGUI/ShopWnd/");
        GeneralWnd<DrawCardWnd_New>.m_Self.transform.parent = this.transform;
        GeneralWnd<DrawCardWnd_New>.m_Self.transform.localPosition = new Vector3(0, 0, -100f);
        GeneralWnd<DrawCardWnd_New>.m_Self.gameObject.SetActive(true);

        GeneralWnd<DrawCardWnd_New>.m_Self.SetData(protocol);

        self.ChangeTitleAndBg("DrawCard_BG", "ui02");
    }

    /// <summary>
    /// Other windows are cleared only when no AP-recovery window is open, so the friend list can
    /// open over it. The friend window is created once and reused, and its position adds z -300 to
    /// this object's world position.
    /// </summary>
    public void OpenFindFriendWnd(FriendWnd.WndType Type)
    {
        if (RecoverApWnd.m_Self == null)
        {
            CloseWnd(false, false);
        }

        if (m_FriendWnd == null)
        {
            m_FriendWnd = GData.dataLoadManager.LoadObject("FriendWnd", "ResGUI/FriendWnd/").GetComponent<FriendWnd>();
            m_FriendWnd.transform.parent = this.transform;
            m_FriendWnd.transform.localPosition = transform.position + new Vector3(0, 0, -300f);
            NGUITools.SetActive(m_FriendWnd.gameObject, true);
        }
        m_FriendWnd.SetWndType(FriendWnd.WndType.FRIEND_MENU);
        m_FriendWnd.ObjShow(true);

        m_FriendWnd.OpenFriendList(null);
    }

    /// <summary>
    /// Created once at world position z -1200 and reused. Its friend button shows only while no
    /// friend window exists, so it cannot open a second one.
    /// </summary>
    public void OpenRecoverApWnd(GameObject parent, Vector3 Pos, BackKeys.BackBtnType BackKey)
    {
        if (m_RecoverApWnd == null)
        {
            m_RecoverApWnd = RecoverApWnd.Create(transform,transform.position + new Vector3(0, 0, -1200));
        }
        m_RecoverApWnd.m_FriendBtn.gameObject.SetActive(m_FriendWnd == null);
        self.m_RecoverApWnd.PlayAnim(true);
        self.m_BackKeys.AddWnd(BackKey, BackKeys.BackBtnType.RECOVER_AP_WND);

    }

    /// <summary>
    /// When the COMBINE_SYSTEM switch is off, note 8653 is shown and nothing opens.
    /// </summary>
    public void CreateAndOpenCombineWnd(GameObject Obj)
    {
        if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.COMBINE_SYSTEM))
        {
            CloseWnd(false, false);
            GeneralWnd<CombineWnd>.Create("CombineWnd", "ResGUI/CombineWnd/");
            GeneralWnd<CombineWnd>.m_Self.transform.parent = this.transform;
            GeneralWnd<CombineWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -400);
            NGUITools.SetActive(GeneralWnd<CombineWnd>.m_Self.gameObject, true);
            self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.COMBINE_WND);
        }
        else
        {
            SendNote(8653);
        }
    }

    /// <summary>
    /// Created only if absent, at local z -1200; no back entry is pushed.
    /// </summary>
    public void CreateAndOpenBuyPointWnd()
    {
        if (GeneralWnd<BuyPointWnd>.m_Self == null)
        {
            GeneralWnd<BuyPointWnd>.Create("BuyPointWnd", "ResGUI/BuyPointWnd/");
            GeneralWnd<BuyPointWnd>.m_Self.transform.parent = this.transform;
            GeneralWnd<BuyPointWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -1200f);
            NGUITools.SetActive(GeneralWnd<BuyPointWnd>.m_Self.gameObject, true);
            GeneralWnd<BuyPointWnd>.m_Self.ObjShow(true);
        }
    }

    /// <summary>
    /// An existing gift box is refreshed in place with a count of 0 and no back entry. A new one
    /// gets the real count, the main background, and a MAIN_WND back entry.
    /// </summary>
    public void CreateAndOpenGiftBoxWnd(DB_GIFTBOX_DATA[] aGiftBoxDatas, int iGiftCount)
    {
        if (GeneralWnd<GiftBoxWnd>.m_Self != null)
        {
            GeneralWnd<GiftBoxWnd>.m_Self.SetData(aGiftBoxDatas, 0);
        }
        else
        {
            CloseWnd(false, false);
            GeneralWnd<GiftBoxWnd>.Create("GiftBoxWnd", "ResGUI/MailWnd/");
            GeneralWnd<GiftBoxWnd>.m_Self.transform.parent = this.transform;
            GeneralWnd<GiftBoxWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -300);
            NGUITools.SetActive(GeneralWnd<GiftBoxWnd>.m_Self.gameObject, true);
            GeneralWnd<GiftBoxWnd>.m_Self.SetData(aGiftBoxDatas, iGiftCount);
            self.ChangeTitleAndBg("mainscreen_bg", "ui01");

            self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.GIFT_BOX_WND);
        }
    }

    /// <summary>
    /// Created only if absent, after closing other windows, by world position 200 units nearer in
    /// z.
    /// </summary>
    public void CreateBuyShopWnd(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        if (GeneralWnd<BuyShopWnd>.m_Self == null)
        {
            CloseWnd(false, false);
            GeneralWnd<BuyShopWnd>.Create("BuyShopWnd", "ResGUI/ShopWnd/");
            GeneralWnd<BuyShopWnd>.m_Self.transform.parent = this.transform;
            GeneralWnd<BuyShopWnd>.m_Self.transform.position = this.transform.position + new Vector3(0, 0, -200f);
            NGUITools.SetActive(GeneralWnd<BuyShopWnd>.m_Self.gameObject, true);
            GeneralWnd<BuyShopWnd>.m_Self.ObjShow(true,aProductDatas);
        }
    }

    /// <summary>
    /// The first-visit tutorial is shown, but opening continues instead of returning.
    /// </summary>
    public void OpenGuildWnd()
    {
        if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_GUILD_WND))
        {
            NewHandWnd.ShowNewHand(26);
        }

        CloseWnd(false, false);
        GeneralWnd<GuildWnd_Ver2>.Create("GuildWnd_Ver2", "ResGUI/GuildWnd/");
        GeneralWnd<GuildWnd_Ver2>.m_Self.transform.parent = this.transform;
        GeneralWnd<GuildWnd_Ver2>.m_Self.transform.localPosition = m_CommonLocPos;
        NGUITools.SetActive(GeneralWnd<GuildWnd_Ver2>.m_Self.gameObject, true);
        GeneralWnd<GuildWnd_Ver2>.m_Self.Init();

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.GUILD_LIST_WND);
    }

    /// <summary>
    /// Like OpenGuildWnd, but shows tutorial 18 and pushes the caller-supplied back target.
    /// </summary>
    public void OpenGuildListBtn(BackKeys.BackBtnType backType)
    {
        if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_GUILD_WND))
        {
            NewHandWnd.ShowNewHand(18);
        }

        self.CloseWnd(false, false);

        GeneralWnd<GuildListWnd>.Create("GuildListWnd", "ResGUI/GuildWnd/");
        GeneralWnd<GuildListWnd>.m_Self.transform.parent = self.transform;
        GeneralWnd<GuildListWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -50f);
        NGUITools.SetActive(GeneralWnd<GuildListWnd>.m_Self.gameObject, true);

        GeneralWnd<GuildListWnd>.m_Self.ObjShow(true);

        self.m_BackKeys.AddWnd(backType, BackKeys.BackBtnType.GUILD_LIST_WND);
    }

    /// <summary>
    /// Only posts the enter request; nothing here opens a window.
    /// </summary>
    public void EnterGuildWnd()
    {
        C2M_EnterGuild ptlEnterGuild = new C2M_EnterGuild();
        NetworkTask.PostPacket(ptlEnterGuild);
    }

    /// <summary>
    /// The member window is shown over the guild window with no CloseWnd and no explicit activation
    /// call, using a GUILD_WND back target.
    /// </summary>
    public void OpenGuildMember()
    {
        GeneralWnd<GuildMemberWnd>.Create("GuildMemberWnd", "ResGUI/GuildWnd/");
        GeneralWnd<GuildMemberWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<GuildMemberWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -50f);

        GeneralWnd<GuildMemberWnd>.m_Self.ObjShow(true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_MEMBER_WND);
    }

    /// <summary>
    /// Message overlay at local z -1450, in front of most windows, with no back entry.
    /// </summary>
    public void OpenGuildMessage()
    {
        GeneralWnd<GuildMessageWnd>.Create("GuildMessageWnd", "ResGUI/GuildWnd/");
        GeneralWnd<GuildMessageWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<GuildMessageWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -1450);
        NGUITools.SetActive(GeneralWnd<GuildMessageWnd>.m_Self.gameObject, true);
        GeneralWnd<GuildMessageWnd>.m_Self.ObjShow(true);
    }

    /// <summary>
    /// Shows the money-tree tutorial on first visit, then replaces other windows with the money
    /// tree.
    /// </summary>
    public void OpenGuildMoneyTree()
    {
        if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_MONEY_TREE))
        {
            NewHandWnd.ShowNewHand(19);
        }

        CloseWnd(false, false);
        GeneralWnd<GuildMoneyTreeWnd>.Create("GuildMoneyTreeWnd", "ResGUI/GuildWnd/");
        GeneralWnd<GuildMoneyTreeWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<GuildMoneyTreeWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -50f);
        NGUITools.SetActive(GeneralWnd<GuildMoneyTreeWnd>.m_Self.gameObject, true);

        GeneralWnd<GuildMoneyTreeWnd>.m_Self.ObjShow(true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_MONEY_TREE_WND);
    }

    /// <summary>
    /// The workshop and mission windows replace other windows and return to GUILD_WND.
    /// </summary>
    public void OpenGuildWorkShop()
    {
        CloseWnd(false, false);
        GeneralWnd<GuildWorkShopWnd>.Create("GuildWorkShopWnd", "ResGUI/GuildWnd/");
        GeneralWnd<GuildWorkShopWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<GuildWorkShopWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -50f);
        NGUITools.SetActive(GeneralWnd<GuildWorkShopWnd>.m_Self.gameObject, true);

        GeneralWnd<GuildWorkShopWnd>.m_Self.ObjShow(true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_WORKSHOP_WND);
    }

    public void OpenGuildMission()
    {
        CloseWnd(false, false);
        GeneralWnd<GuildMissionWnd>.Create("GuildMissionWnd", "ResGUI/GuildWnd/");
        GeneralWnd<GuildMissionWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<GuildMissionWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -50f);

        GeneralWnd<GuildMissionWnd>.m_Self.ObjShow(true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GUILD_WND, BackKeys.BackBtnType.GUILD_MISSION_WND);
    }

    /// <summary>
    /// Placed at m_CommonLocPos without CloseWnd or a back entry.
    /// </summary>
    public void OpenWeeklyGiftWnd()
    {
        GeneralWnd<WeeklyGiftWnd>.Create("WeeklyGiftWnd", "ResGUI/EventWnd/");
        GeneralWnd<WeeklyGiftWnd>.m_Self.transform.parent = transform;
        GeneralWnd<WeeklyGiftWnd>.m_Self.transform.localPosition = m_CommonLocPos;

        GeneralWnd<WeeklyGiftWnd>.m_Self.ObjShow(true);
    }

    /// <summary>
    /// Only requests immediate-battle data; OpenImmediateWnd builds the window from the reply's
    /// fields.
    /// </summary>
    public void BeforeOpenImmediateWnd()
    {
        C2M_GetImmediateData protocol = new C2M_GetImmediateData();
        NetworkTask.PostPacket(protocol);
    }

    public void OpenImmediateWnd(byte type, RANKING_DATA cChampionData, string cChampionTalk, long endTime, int myRank, int bannerPic)
    {
        CloseWnd(false, false);

        GeneralWnd<ImmediateWnd>.Create("ImmediateWnd", "ResGUI/ImmediateBattleWnd/");
        GeneralWnd<ImmediateWnd>.m_Self.transform.parent = transform;
        GeneralWnd<ImmediateWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -300f);
        GeneralWnd<ImmediateWnd>.m_Self.gameObject.SetActive(true);

        GeneralWnd<ImmediateWnd>.m_Self.Init(type, cChampionData, cChampionTalk, endTime, myRank, bannerPic);

        m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.IMMEDIATE_WND);
    }

    /// <summary>
    /// Only requests hit-wall data; OpenHitWallWnd builds the window from the reply's fields.
    /// </summary>
    public void BeforeOpenHitWallWnd()
    {
        C2M_GetHitWallData protocol = new C2M_GetHitWallData();
        NetworkTask.PostPacket(protocol);
    }
    public void OpenHitWallWnd(byte type, RANKING_DATA cChampionData, string cChampionTalk, long endTime, int myRank, int bannerPic, int iReward)
    {
        CloseWnd(false, false);

        GeneralWnd<HitWallWnd>.Create("HitWallWnd", "ResGUI/HitWallWnd/");
        GeneralWnd<HitWallWnd>.m_Self.transform.parent = transform;
        GeneralWnd<HitWallWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -300f);
        GeneralWnd<HitWallWnd>.m_Self.gameObject.SetActive(true);

        GeneralWnd<HitWallWnd>.m_Self.Init(type, cChampionData, cChampionTalk, endTime, myRank, bannerPic, iReward);

        m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.HIT_WALL_WND);
    }
    /// <summary>
    /// Expects HitWallWnd to exist and hides it while skills are assigned. The back entry returns
    /// to HIT_WALL_WND.
    /// </summary>
    public void OpenSkillAssignWnd(DB_HITWALL_DATA data, DB_HITWALL_SCHEDULE schedule)
    {
        GeneralWnd<SkillAssignWnd>.Create("SkillAssignWnd", "ResGUI/HitWallWnd/");

        GeneralWnd<HitWallWnd>.m_Self.gameObject.SetActive(false);
        GeneralWnd<SkillAssignWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<SkillAssignWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -100f);
        GeneralWnd<SkillAssignWnd>.m_Self.gameObject.SetActive(true);

        GeneralWnd<SkillAssignWnd>.m_Self.Init(data, schedule, 1);

        m_BackKeys.AddWnd(BackKeys.BackBtnType.HIT_WALL_WND, BackKeys.BackBtnType.HIT_WALL_SKILL_ASSIGN_WND);
    }

    /// <summary>
    /// Created once and re-initialised on each call. On creation it is parented to HeroDetailWnd
    /// when that window exists, otherwise to this screen.
    /// </summary>
    public void OpenMsgBoardWnd(M2C_UpdateMsgDatas recvparam)
    {
        if (GeneralWnd<MsgBoardWnd>.m_Self == null)
        {
            GeneralWnd<MsgBoardWnd>.Create("MsgBoardWnd", "ResGUI/MsgBoardWnd/");
            GeneralWnd<MsgBoardWnd>.m_Self.transform.parent = GeneralWnd<HeroDetailWnd>.m_Self != null ? GeneralWnd<HeroDetailWnd>.m_Self.transform : this.transform;
            GeneralWnd<MsgBoardWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -300f);
            NGUITools.SetActive(GeneralWnd<MsgBoardWnd>.m_Self.gameObject, true);
        }
        GeneralWnd<MsgBoardWnd>.m_Self.Init(recvparam);
    }

    /// <summary>
    /// Refreshes the header from m_SelfData. The rename badge is active when the MERGE_RENAME bit
    /// is set in lFlag. Its sprite is reset by MakePixelPerfect and then scaled by 0.95 ± 0.05 ×
    /// sin(5·time), between 0.90 and 1.00. The pulse advances only as often as this method is
    /// called.
    /// </summary>
    public void RefreshPlayerInfo()
    {
        m_PlayerName.text = GData.PlayerParams.m_SelfData.pName;
        m_Point.text = GData.PlayerParams.GetPoints().ToString();
        m_Money.text = GData.PlayerParams.m_SelfData.nMoney.ToString();
        m_FPoint.text = GData.PlayerParams.m_SelfData.nLink.ToString();
        m_Level.text = GData.PlayerParams.m_SelfData.nLevel.ToString();
        m_Rename.SetActive( (GData.PlayerParams.m_SelfData.lFlag & (long)PlayerDBData.NEW_HAND_FLAG.MERGE_RENAME) != 0 ); 

        if (m_Rename.activeSelf)
        {
            UISprite sprite = m_Rename.GetComponentInChildren<UISprite>();
            if (sprite != null)
            {
                sprite.MakePixelPerfect();
                sprite.transform.localScale =
                    sprite.transform.localScale
                    * (0.95f + Mathf.Sin(Time.time * 5f) * 0.05f);
            }
        }

        

        // EXP is shown as progress inside the current level. For example, level 5 starting at
        // 1000, level 6 at 1500 and 1200 total EXP gives "200/500" and a fill of 0.4.
        long baseExp = _EXPDATA_.g_PlayerExp.GetExp(GData.PlayerParams.m_SelfData.nLevel);
        long needExp = _EXPDATA_.g_PlayerExp.GetExp(GData.PlayerParams.m_SelfData.nLevel + 1);
        m_EXP.text = (GData.PlayerParams.m_SelfData.lExp - baseExp).ToString() + "/" + (needExp - baseExp).ToString();
        m_EXPBar.fillAmount = (float)(GData.PlayerParams.m_SelfData.lExp - baseExp) / (float)(needExp - baseExp);

        // The VIP line appears in CH, TI and JP, and in TW only with the PLATINUM_VIP_SYSTEM switch on.
        if (GData.CheckCountry_CH()
            || GData.CheckCountry_TI()
            || GData.CheckCountry_JP()
            || (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM))
            )
        {
            m_VIPRank.text = "[ffff80]" + _STRINGDATA_.GetString(3500) + ":[-]" + GData.PlayerParams.GetVIPLevel();
        }
        else
        {
            m_VIPRank.text = string.Empty;
        }
        // The portrait waits for XML loading in a coroutine on GData.gameMainObject, so CloseWnd
        // on this screen does not cancel it.
        GData.gameMainObject.StartCoroutine(SetMainHeroPic());
    }

    /// <summary>
    /// Waits until both the pre-XML and XML tables are loaded. The main hero is the first record
    /// whose IsMainHero() is true. The face is reloaded only when its picture id differs from the
    /// current sprite name. The attribute mask is updated whenever a main hero is found, and with
    /// none the face atlas is cleared.
    /// </summary>
    public IEnumerator SetMainHeroPic()
    {
        while (!_GAMEDATA_.m_bLoadPreXmlEnd || !_GAMEDATA_.m_bLoadXmlEnd)
        {
            yield return null;
        }
        DB_HERO_DATA dbHeroData = GData.PlayerParams.m_HeroDatas.Values.ToList().Find(r => r.IsMainHero());

        if (dbHeroData != null)
        {
            m_lLeaderUniqID = dbHeroData.lUniqID;

            _HERODATA_ HeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(dbHeroData.uXID);
            _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(HeroData.uPicid);


            if (HeroData != null && HeroData.uPicid.ToString() != m_LeaderFace.spriteName)
            {
                string ballID = GData.PlayerParams.GetGroupCharaPic(dbHeroData.uXID, dbHeroData.IsAwakeSet());

                m_LeaderFace.LoadAndSetIconExbyMercBall(ballID, heroGroupData.pBallPath, null, null);
            }

            m_LeaderMask.spriteName = TransData.AttribBallName(HeroData.cAttrib);
        }
        else
        {
            m_LeaderFace.atlas = null;
        }
    }

    /// <summary>
    /// Does nothing unless both names are non-empty. Same atlas with a different sprite switches
    /// the sprite; a different atlas reloads. Afterwards the scale is raised to at least
    /// ConstValue.WIDTH by HIGHT but never reduced: an x scale of 600 with WIDTH 640 grows by 40.
    /// </summary>
    public void ChangeTitleAndBg( string pBgSprite = "", string pBgAtlas = "" )
    {
        if ( pBgSprite != string.Empty && pBgAtlas != string.Empty )
        {
            bool bSameAtlas = m_Bg.atlas.name == pBgAtlas;
            bool bsameSprite = m_Bg.spriteName == pBgSprite;

            if( bSameAtlas && !bsameSprite )
            {
                m_Bg.spriteName = pBgSprite;
            }
            else if (!bSameAtlas )
            {
                m_Bg.LoadAndSetIconExbyAtlas(pBgSprite, pBgAtlas, true);
            }

            if (m_Bg.gameObject.transform.localScale.x < ConstValue.WIDTH)
            {
                m_Bg.gameObject.transform.localScale += new Vector3(ConstValue.WIDTH - m_Bg.gameObject.transform.localScale.x, 0f, 0f);
            }

            if (m_Bg.gameObject.transform.localScale.y < ConstValue.HIGHT)
            {
                m_Bg.gameObject.transform.localScale += new Vector3(0f, ConstValue.HIGHT - m_Bg.gameObject.transform.localScale.y, 0f);
            }
        }
    }

    /// <summary>
    /// Completion callback for ShowMenu; it receives ShowMenu's trailing params array.
    /// </summary>
    public delegate void CallBack(object[] objs);

    /// <summary>
    /// Runs on this component, so CloseWnd's StopAllCoroutines can halt it mid-slide. That is why
    /// CloseWnd clears m_bAnime.
    /// </summary>
    public void ShowMenu(GameObject parent, Transform[] trans, Vector3[] v3vel, bool bPushOut = true, bool bCloseGameObj = false, CallBack callFunc = null, params object[] callObjs)
    {
        StartCoroutine(ShowMenuAll(parent, trans, v3vel, TWEEN_TIME, DELAY_TIME, bPushOut, bCloseGameObj, callFunc, callObjs));
    }

    /// <summary>
    /// Each transform i moves along v3vel[i]. With bPushOut it starts at origin − vel and eases
    /// back to origin; otherwise it eases from origin to origin + vel. Easing is sin(π/2 · t), so
    /// halfway through (t = 0.5) a transform has covered about 71% of its path. Transform i starts
    /// i × fTimeInterval later. For example, i = 2 with a 0.05 interval and 0.2 play time is at t =
    /// (0.15 − 0.1) / 0.2 = 0.25 when 0.15 s have passed.
    /// </summary>
    public IEnumerator ShowMenuAll(GameObject parent, Transform[] trans, Vector3[] v3vel, float fPlayTime, float fTimeInterval, bool bPushOut, bool bCloseGameObj, CallBack callFunc, object[] callObjs)
    {
        m_bAnime = true;

        if (trans == null || v3vel == null || trans.Length != v3vel.Length)
        {
            yield break;
        }

        int nCount = trans.Length;
        Vector3[] originPos = new Vector3[nCount];
        // Positions are recorded and every child BoxCollider is disabled, so nothing can be
        // clicked mid-animation. Push-out targets are also hidden so they do not flash at their
        // resting place for a frame.
        for (int i = 0; i < nCount; i++)
        {
            originPos[i] = trans[i].position;
            if (bPushOut)
            {
                trans[i].gameObject.SetActive(false);
            }
            BoxCollider[] bc = trans[i].GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider box in bc)
            {
                box.enabled = false;
            }
        }

        // Waits one frame before moving the targets to their start offsets and reactivating them.
        yield return null;

        for (int i = 0; i < nCount; i++)
        {
            if (bPushOut && trans[i] != null)
            {
                trans[i].position = originPos[i] - v3vel[i];
                trans[i].gameObject.SetActive(true);
            }
        }

        float fStartTime = Time.time;
        float fTotalPlayTime = fPlayTime + fTimeInterval * (nCount - 1);

        while (fStartTime + fTotalPlayTime >= Time.time)
        {
            for (int i = 0; i < nCount; i++)
            {
                // If any target is destroyed mid-run, the animation ends at once with m_bAnime
                // cleared, and the remaining colliders are not re-enabled.
                if (trans[i] == null)
                {
                    m_bAnime = false;
                    yield break;
                }

                float t = (Time.time - fStartTime - fTimeInterval * i) / fPlayTime;
                if (t < 0)
                {
                    continue;
                }
                else if ( t > 1)
                {
                    t = 1;
                }

				if (bPushOut)
				{
					trans[i].position = originPos[i] - v3vel[i] + v3vel[i] * Mathf.Sin(Mathf.PI / 2f * t);
				}
				else
				{
					trans[i].position = originPos[i] + v3vel[i] * Mathf.Sin(Mathf.PI / 2f * t);
				}
            }
            yield return null;
        }

        // Snaps each surviving transform to its exact end point and re-enables its colliders. The
        // callback and the optional parent deactivation follow.
        for (int i = 0; i < nCount; i++)
        {
			if(trans[i] == null)
			{
				continue;
			}
			
            trans[i].position = bPushOut ? originPos[i] : originPos[i] + v3vel[i];
            BoxCollider[] bc = trans[i].GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider box in bc)
            {
                box.enabled = true;
            }
        }

        if (callFunc != null)
        {
            callFunc(callObjs);
        }

        if (bCloseGameObj && parent != null)
        {
            parent.SetActive(false);
        }

        m_bAnime = false;
        yield break;
    }

    /// <summary>
    /// Forwards to the tutorial's click box when both the tutorial window and its click box exist.
    /// </summary>
    public void NewHandCallBackDo()
    {
        if (self.m_NewHandWnd != null && self.m_NewHandWnd.m_ClickBoxPlayer != null)
        {
            self.m_NewHandWnd.m_ClickBoxPlayer.CallBack();
        }
    }
    /// <summary>
    /// Shows at most one milestone tutorial per call: the first unflagged level milestone the
    /// player has reached. For example, at level 12 with LV_2 and LV_5 flagged but LV_10 not,
    /// tutorial 31 is shown.
    /// </summary>
    public void CheckLvUpNewHand()
    {
        int MainHeroLv = GData.PlayerParams.m_SelfData.nLevel;
        if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_2) && MainHeroLv >= 2)
        {
            NewHandWnd.ShowNewHand(29);
        }
        else if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_5) && MainHeroLv >= 5)
        {
            NewHandWnd.ShowNewHand(30);
        }
        else if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_10) && MainHeroLv >= 10)
        {
            NewHandWnd.ShowNewHand(31);
        }
        else if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_20) && MainHeroLv >= 20)
        {
            NewHandWnd.ShowNewHand(32);
        }
        else if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_30) && MainHeroLv >= 30)
        {
            NewHandWnd.ShowNewHand(33);
        }
        else if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_40) && MainHeroLv >= 40)
        {
            NewHandWnd.ShowNewHand(34);
        }
        else if (false == GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_50) && MainHeroLv >= 50)
        {
            NewHandWnd.ShowNewHand(35);
        }
    }

    /// <summary>
    /// The three counts come from PlayerPrefs. When CheckCountry_CH is true and all three new-hand
    /// flags are already set, the whole method returns, including the tutorials further down.
    /// Otherwise each flag whose count has reached 3 is set locally and written to the packet's add
    /// field, and a C2M_ModifyFlag is posted.
    /// </summary>
    public void CheckSeriesNewhand()
    {
        int rQuestN = PlayerPrefs.GetInt("ESTSNewHandQuestTimes");
        int rLvUpN = PlayerPrefs.GetInt("ESTSNewHandLevelUpTimes");
        int rRankUpN = PlayerPrefs.GetInt("ESTSNewHandRankUpTimes");

        if (GData.CheckCountry_CH())
        {
            C2M_ModifyFlag Proto = new C2M_ModifyFlag();

            {
                if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NEW_HAND_QUEST) &&
                    GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NEW_HAND_LEVEL_UP) &&
                    GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NEW_HAND_RANK_UP))
                {
                    return;
                }

                if (3 <= rQuestN
                    && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NEW_HAND_QUEST))
                {
                    Proto.add = (long)PlayerDBData.NEW_HAND_FLAG.NEW_HAND_QUEST;
                    GData.PlayerParams.m_SelfData.lFlag |= (long)PlayerDBData.NEW_HAND_FLAG.NEW_HAND_QUEST;
                }
                if (3 <= rLvUpN
                    && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NEW_HAND_LEVEL_UP))
                {
                    Proto.add = (long)PlayerDBData.NEW_HAND_FLAG.NEW_HAND_LEVEL_UP;
                    GData.PlayerParams.m_SelfData.lFlag |= (long)PlayerDBData.NEW_HAND_FLAG.NEW_HAND_LEVEL_UP;
                }
                if (3 <= rRankUpN
                    && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NEW_HAND_RANK_UP))
                {
                    Proto.add = (long)PlayerDBData.NEW_HAND_FLAG.NEW_HAND_RANK_UP;
                    GData.PlayerParams.m_SelfData.lFlag |= (long)PlayerDBData.NEW_HAND_FLAG.NEW_HAND_RANK_UP;
                }
                NetworkTask.PostPacket(Proto);
            }
        }

        // The reference hero is the first one whose table cost is 0. The tutorials below are
        // mutually exclusive, CheckCountry_CH only, and skipped while a tutorial is open. Quest
        // tutorial 40 needs a completed quest.
        DB_HERO_DATA heroDBData = GData.PlayerParams.m_HeroDatas.Values.ToList().Find(x => _GAMEDATA_<uint, _HERODATA_>.GetData(x.uXID).uCost == 0);
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(heroDBData.uXID);

        if (GData.CheckCountry_CH() && GData.PlayerParams.GetQuestCompleteCount() > 0 && rQuestN < 3 && NewHandWnd.m_Self == null)
        {
            NewHandWnd.ShowNewHand(40);
        }
        else if (GData.CheckCountry_CH() &&
            _EXPDATA_.g_HeroExp.GetExp(heroDBData.nLevel + 1) - heroDBData.lExp < GData.PlayerParams.m_SelfData.nMeltingPotExp && rLvUpN < 3
            && (heroDBData.nLevel != (int)heroData.GetLvMax(heroData.cRank, heroData.cRankType, GData.PlayerParams.m_SelfData.nLevel))
            && NewHandWnd.m_Self == null)
        {
            NewHandWnd.ShowNewHand(41);
        }
        else if (GData.CheckCountry_CH() && heroData.cRank < 6 && heroData.uRankUpItems[0] == 6028 && rRankUpN < 3 && NewHandWnd.m_Self == null && GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP))
        {
            DB_ITEM_DATA dbItem = GData.PlayerParams.FindItem(6028);
            if (dbItem != null && heroData.nRankUpItemNum[0] < (long)dbItem.uNum)
            {
                NewHandWnd.ShowNewHand(42);
            }
        }
    }

    public static void SendNote(uint uStringID)
    {
        SendNote(uStringID, new object[] { });
    }

    /// <summary>
    /// An unknown string id shows nothing. With no arguments the raw text is used; otherwise the
    /// text is a format string filled by string.Format.
    /// </summary>
    public static void SendNote(uint uStringID, object[] objs)
    {
        _STRINGDATA_ strData = _GAMEDATA_<uint, _STRINGDATA_>.GetData(uStringID);

        if (strData == null)
        {
            return;
        }

        string str = string.Empty;
        if (objs == null || objs.Length <= 0)
        {
            str = strData.pString;
        }
        else
        {
            str = string.Format(strData.pString, objs);
        }

        SendNote(str);
    }

    /// <summary>
    /// Every note is an AlertWnd on the main panel at local z -1500, with no callback.
    /// </summary>
    public static void SendNote(string pMsg)
    {
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), pMsg, null);
    }

    /// <summary>
    /// A null reply is ignored. The gift-box mail badge is updated only while the gift box is open
    /// and only when mail exists. The main-window gift badge is set to -2 when any mail or gift is
    /// new, and to 0 otherwise. The guild counters are overwritten from the reply.
    /// </summary>
    public void UpdateCount(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetCountByBtnMenuWnd ptl)
    {
        if (ptl == null)
        {
            return;
        }

        if (GeneralWnd<GiftBoxWnd>.m_Self != null)
        {
            if (ptl.nNewMailCount > 0)
                CountObj.ShowCountObj(CountObj.CountType.GIFT_BOX_MAIL, ptl.nNewMailCount);
        }

        if (GeneralWnd<MainWnd>.m_Self != null)
        {
            if (ptl.nNewMailCount > 0 ||
                ptl.nNewGiftCount > 0)
            {
                CountObj.ShowCountObj(CountObj.CountType.MAINWND_GIFT, -2);
            }
            else
                CountObj.ShowCountObj(CountObj.CountType.MAINWND_GIFT, 0);
        }

        m_GuildApplyNum = ptl.nGuildApplyCount;
        m_NoReadGuildMsgCount = ptl.nGuildMagCount;

        GData.PlayerParams.CheckItemFullTip();
    }

    /// <summary>
    /// Both drop-rate methods post the same request; the GameObject overload serves as a button or
    /// resend callback.
    /// </summary>
    public void CheckDropRate()
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CheckDropRate ptl = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CheckDropRate();
        NetworkTask.PostPacket(ptl);
    }

    public void ReloadCheckDropRate(GameObject Obj)
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CheckDropRate ptl = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CheckDropRate();
        NetworkTask.PostPacket(ptl);
    }

    /// <summary>
    /// Asks the server whether the boss on the given map is available; nothing else happens here.
    /// </summary>
    public void CheckBossOpen(uint mapID)
    {
        C2M_CheckBossOpen protocol = new C2M_CheckBossOpen();
        protocol.uMapID = mapID;
        NetworkTask.PostPacket(protocol);
    }

    /// <summary>
    /// Boss data is applied before the window is shown, after other windows are cleared.
    /// </summary>
    public void OpenBossFightWnd(int myRank, int myGuildRank, RANKING_DATA aChampionData, string aChampionTalk)
    {
        CloseWnd(false, false);
        GeneralWnd<BossFightWnd>.Create("BossFightWnd", "ResGUI/BossFightWnd/");
        GeneralWnd<BossFightWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<BossFightWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -300f);
        GeneralWnd<BossFightWnd>.m_Self.SetData(myRank, myGuildRank, aChampionData, aChampionTalk);
        GeneralWnd<BossFightWnd>.m_Self.ObjShow(true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BOSSFIGHTWND);

    }

    /// <summary>
    /// The challenge window receives the whole map-data reply before it is shown.
    /// </summary>
    public void OpenChallengeWnd(M2C_GetChallengeMapData protocol)
    {
        CloseWnd(false, false);
        GeneralWnd<ChallengeWnd>.Create("ChallengeWnd", "ResGUI/ChallengeWnd/");
        GeneralWnd<ChallengeWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<ChallengeWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -300f);
        GeneralWnd<ChallengeWnd>.m_Self.SetData(protocol);
        GeneralWnd<ChallengeWnd>.m_Self.ObjShow(true);

        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BOSSFIGHTWND);

    }

    /// <summary>
    /// Other windows are cleared first, and the event book is then loaded or reshown with a
    /// MAIN_WND back target.
    /// </summary>
    public void OpenEventBookWnd()
    {
        CloseWnd(false, false);

        if (m_EventBookWnd == null)
        {
            m_EventBookWnd = GData.dataLoadManager.LoadObject("EventBookWnd", "ResGUI/EventBookWnd/").GetComponent<EventBookWnd>();
            m_EventBookWnd.transform.parent = this.transform;
            m_EventBookWnd.transform.localPosition = new Vector3(0f, 0f, -10f);
            NGUITools.SetActive(m_EventBookWnd.gameObject, true);
            m_EventBookWnd.ObjShow(true);
        }
        else
        {
            m_EventBookWnd.ObjShow(true);
        }


        self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.EVENTBOOKWND);
    }

    /// <summary>
    /// Keeps products whose sale window contains the current server time. A 0 time means no bound
    /// on that side: a product with both times 0 is always kept. One added in the future or removed
    /// in the past is dropped.
    /// </summary>
    public List<DB_SHOP_ITEM_DATA> ScreeningProducts(List<DB_SHOP_ITEM_DATA> aProducts)
    {
        List<DB_SHOP_ITEM_DATA> aEffectiveProducts = new List<DB_SHOP_ITEM_DATA>();
        foreach (DB_SHOP_ITEM_DATA data in aProducts)
        {
            if (data.lShopProductAddedTime > 0
                && data.lShopProductAddedTime > GData.PlayerParams.GetServerTimeTicks())
            {
                continue;
            }
            if (data.lShopProductRemovedTime > 0
                && data.lShopProductRemovedTime < GData.PlayerParams.GetServerTimeTicks())
            {
                continue;
            }
            aEffectiveProducts.Add(data);
        }
        return aEffectiveProducts;
    }

    public void GetRandomShopData()
    {
        GetRandomShopData(null);
    }
    /// <summary>
    /// Each shop getter checks CanClickBtn with REQUIRE_TYPE_COMMON, then requests its own product
    /// type.
    /// </summary>
    public void GetPointShopData(GameObject go = null)
    {
        if (!GData.PlayerParams.CanClickBtn((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_COMMON))
        {
            return;
        }

        GetProductData((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_COMMON);
    }
    public void GetCharmShopData(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_COMMON))
        {
            return;
        }

        GetProductData((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_HERO_SOUL);
    }
    public void GetPVPShopData(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_COMMON))
        {
            return;
        }

        GetProductData((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_PVP);
    }
    public void GetPVEShopData(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_COMMON))
        {
            return;
        }

        GetProductData((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_PVE);
    }

    public void GetRandomShopData(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_COMMON))
        {
            return;
        }

        GetProductData((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_DIAMOND);
    }

    public void GetCasinoShopData(GameObject go)
    {
        if (!GData.PlayerParams.CanClickBtn((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_COMMON))
        {
            return;
        }

        GetProductData((int)C2M_GetShopProduct.PRODUCT_YPE.REQUIRE_TYPE_DEALER_MEDAL);
    }


    /// <summary>
    /// The reply to this request is handled outside this class.
    /// </summary>
    private void GetProductData(byte cProductType)
    {
        C2M_GetShopProduct ptl = new C2M_GetShopProduct();
        ptl.ProductType = cProductType;
        NetworkTask.PostPacket(ptl);

    }

    //side menu msg
    public void UpdateCounter(bool bState, object param)
    {
        MainWndListObj.TYPE outType = (MainWndListObj.TYPE)((int)Enum.Parse(typeof(MainWndListObj.TYPE), param.ToString()));

        if (bState)
        {
            switch (outType)
            {
                case MainWndListObj.TYPE.QUEST:

                    CountObj.ShowCountObj(CountObj.CountType.MAINWND_QUEST, GData.PlayerParams.GetQuestCompleteCount());
                    CountObj.ShowCountObj(CountObj.CountType.MAINWND_ACTIVITY, GData.PlayerParams.GetActivityQuestCompleteCount());

                    GData.PlayerParams.CheckItemFullTip();
                    break;
            }
        }
    }
    //--update Quest checker 20130507
    public void checkUpdateGDData()
    {
        if (self.m_bUpdateQuestData)
        {
            UpdateQuestData();
        }
    }

    /// <summary>
    /// An ACCOUNT-type update is sent at most once per 30 minutes of local clock; calls in between
    /// send MAP type. For example, a call at 10:00 sends ACCOUNT, a call at 10:10 sends MAP, and
    /// one at 10:31 sends ACCOUNT again. The reply runs UpdateCounter with QUEST.
    /// </summary>
    public void UpdateQuestData()
    {
        C2M_UpdateQuest ptl = new C2M_UpdateQuest();

        if (g_timeForCheckQuestFormAccount < System.DateTime.Now.Ticks)
        {
            ptl.update_type =(int) C2M_UpdateQuest.RESULT.ACCOUNT;
            g_timeForCheckQuestFormAccount = (System.DateTime.Now + new TimeSpan(0, 30, 0)).Ticks;
        }
        else
        {
            ptl.update_type = (int)C2M_UpdateQuest.RESULT.MAP;
        }

        NetworkTask.PostPacket(ptl, UpdateCounter, MainWndListObj.TYPE.QUEST);
    }

    /// <summary>
    /// Refreshes an open activity window in place instead of rebuilding it.
    /// </summary>
    public void UpdateEventWnd()
    {
        if (GeneralWnd<ActivityWnd>.m_Self != null)
        {
            //--不關閉，直接更新
            GeneralWnd<ActivityWnd>.m_Self.UpdateData();
        }
    }

    /// <summary>
    /// When CheckCountry_TI or CheckCountry_JP is true and m_Webview is set, the web view opens at
    /// local z -1550 at most once per day. The saved PlayerPrefs time counts as today when its
    /// DayOfYear equals the current DayOfYear. This method reads that key but does not write it.
    /// </summary>
    public void OpenUnityWebView()
    {
        if (GData.CheckCountry_TI() && m_Webview)
        {
            bool canOpen = true;
            if (PlayerPrefs.GetString("UnityWebViewTime") != string.Empty)
            {
                DateTime lastOpenTime = Convert.ToDateTime(PlayerPrefs.GetString("UnityWebViewTime"));
                Debug.Log(lastOpenTime.ToString());
                Debug.Log(DateTime.Now.DayOfYear.ToString());
                canOpen = DateTime.Now.DayOfYear == lastOpenTime.DayOfYear ? false : true;
            }
            if (canOpen)
            {
                GeneralWnd<UnityWebView>.Create("WebViewObj", "ResGUI/CommonWnd/");
                GeneralWnd<UnityWebView>.m_Self.transform.parent = this.transform;
                GeneralWnd<UnityWebView>.m_Self.transform.localPosition = new Vector3(0f, 0f, -1550f);
                NGUITools.SetActive(GeneralWnd<UnityWebView>.m_Self.gameObject, true);

                GeneralWnd<UnityWebView>.m_Self.ActivateWebView("https://www.partner.example/activity/", true);
            }
        }

        if (GData.CheckCountry_JP() && m_Webview)
        {
            bool canOpen = true;
            if (PlayerPrefs.GetString("UnityWebViewTime") != string.Empty)
            {
                DateTime lastOpenTime = Convert.ToDateTime(PlayerPrefs.GetString("UnityWebViewTime"));
                Debug.Log(lastOpenTime.ToString());
                Debug.Log(DateTime.Now.DayOfYear.ToString());
                canOpen = DateTime.Now.DayOfYear == lastOpenTime.DayOfYear ? false : true;
            }
            if (canOpen)
            {
                GeneralWnd<UnityWebView>.Create("WebViewObj", "ResGUI/CommonWnd/");
                GeneralWnd<UnityWebView>.m_Self.transform.parent = this.transform;
                GeneralWnd<UnityWebView>.m_Self.transform.localPosition = new Vector3(0f, 0f, -1550f);
                NGUITools.SetActive(GeneralWnd<UnityWebView>.m_Self.gameObject, true);

                GeneralWnd<UnityWebView>.m_Self.ActivateWebView(GData.GetCountry() == GameMainObject.Country.JPT ? "https://test.publisher.example/Information?from=ingame&username=example" : "https://www.game.example/Information?from=ingame&username=example", true);
            }
        }
    }

    /// <summary>
    /// Only rank-10 heroes with rank type 1 or 2 get a particle; the other cases return null. The
    /// particle is parented, offset by +1 in z from the given position, set to zero rotation and
    /// given a ParticleScaler.
    /// </summary>
    public GameObject SetHeroParticleObj(_HERODATA_ heroData, Transform parent, Vector3 pos)
    {
        GameObject particle = null;

        if (heroData.cRank == 10 )
        {
            switch (heroData.cRankType)
            {
                default:
                    break;
                case 1:
                    particle = GData.dataLoadManager.LoadParticleObject("3001");
                    break;
                case 2:
                    particle = GData.dataLoadManager.LoadParticleObject("3002");
                    break;
            }
        }

        if (particle != null)
        {
            particle.transform.parent = parent;
            particle.transform.localPosition = pos + new Vector3(0, 0, 1);
            particle.transform.eulerAngles = Vector3.zero;

            ParticleScaler.AddParticleScaler(particle);
            particle.gameObject.SetActive(true);

            return particle;
        }
        return null;
    }

    /// <summary>
    /// Sums the table cost of each party slot whose id is in the player's hero map; ids not found
    /// add nothing. The first party over the limit shows note 4627, whose callback opens the team
    /// editor, and returns false. For example, with a limit of 60, costs of 20 + 25 + 18 = 63 fail.
    /// </summary>
    public bool CheckPartyCost()
    {
        int nLimitCost = GData.PlayerParams.GetCostLimit();

        foreach (var partyData in GData.PlayerParams.m_Party)
        {
            int nTempCostTotal = 0;
            long[] parties = new long[]{
					partyData.lMain1, partyData.lMain2, partyData.lMain3, partyData.lMain4,
					partyData.lSub1, partyData.lSub2
				};
            foreach (long lParty in parties)
            {
                if (GData.PlayerParams.m_HeroDatas.ContainsKey(lParty))
                {
                    _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(GData.PlayerParams.m_HeroDatas[lParty].uXID);
                    nTempCostTotal += (int)heroData.uCost;
                }
                else
                {
                    //--主角不算入
                    continue;
                }
            }

            if (nTempCostTotal > nLimitCost)
            {
                Oblefen.Tasks.MainTask.m_MainTask.SendNote(4627U, new AlertWnd.OnCallBack(self.OpenEditTeamWnd));

                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same selection and placement as SetHeroParticleObj, without returning the object.
    /// </summary>
    public void SetHeroParticle(_HERODATA_ heroData, Transform parent, Vector3 pos)
    {
        GameObject particle = null;

        if (heroData.cRank == 10)
        {
            switch (heroData.cRankType)
            {
                default:
                    break;
                case 1:
                    particle = GData.dataLoadManager.LoadParticleObject("3001");
                    break;
                case 2:
                    particle = GData.dataLoadManager.LoadParticleObject("3002");
                    break;
            }
        }

        if (particle != null)
        {
            particle.transform.parent = parent;
            particle.transform.localPosition = pos + new Vector3(0, 0, 1);
            particle.transform.eulerAngles = Vector3.zero;

            ParticleScaler.AddParticleScaler(particle);
            particle.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Loads and places the wall particle with the same +1 z offset, rotation reset and scaler.
    /// </summary>
    public void SetWallParticle(Transform parent, Vector3 pos)
    {
        GameObject particle = null;
        particle = GData.dataLoadManager.LoadParticleObject("5619");

        if (particle != null)
        {
            particle.transform.parent = parent;
            particle.transform.localPosition = pos + new Vector3(0, 0, 1);
            particle.transform.eulerAngles = Vector3.zero;

            ParticleScaler.AddParticleScaler(particle);
            particle.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only entries whose uPreRank is below the player level count. Priority: a type 2 entry
    /// matching today's server month and day, then a type 3 entry matching the same, then the first
    /// type 4 entry whose day is at most MainWnd.m_nUnloginDay, then a random type 1 entry. Returns
    /// 0 when nothing qualifies.
    /// </summary>
    public uint GetHelloTalkID()
    {
        int Tomonth = new DateTime(GData.PlayerParams.GetServerTimeTicks()).Month;
        int Today = new DateTime(GData.PlayerParams.GetServerTimeTicks()).Day;

        List<_HALLODATA_> dataArrayBirth = _GAMEDATA_<uint, _HALLODATA_>.GetDataList().ToList().FindAll(x => x.cType == 2 && x.uPreRank < GData.PlayerParams.m_SelfData.nLevel);
        if (dataArrayBirth != null && dataArrayBirth.Count > 0)
        {
            _HALLODATA_ birthdayData = dataArrayBirth.Find(x => x.uMonth == Tomonth && x.uDay == Today);

            if (birthdayData != null)
            {
                return birthdayData.id;
            }
        }

        List<_HALLODATA_> HolidayArray = _GAMEDATA_<uint, _HALLODATA_>.GetDataList().ToList().FindAll(x => x.cType == 3 && x.uPreRank < GData.PlayerParams.m_SelfData.nLevel);
        if (HolidayArray != null && HolidayArray.Count > 0)
        {
            _HALLODATA_ holidayData = HolidayArray.Find(x => x.uMonth == Tomonth && x.uDay == Today);
            if (holidayData != null)
            {
                return holidayData.id;
            }
        }


        List<_HALLODATA_> SeriesArray = _GAMEDATA_<uint, _HALLODATA_>.GetDataList().ToList().FindAll(x => x.cType == 4 && x.uPreRank < GData.PlayerParams.m_SelfData.nLevel);
        if (SeriesArray != null && SeriesArray.Count > 0)
        {
            _HALLODATA_ seriesData = SeriesArray.Find(x => x.uDay <= MainWnd.m_nUnloginDay);
            if (seriesData != null)
            {
                return seriesData.id;
            }
        }


        List<_HALLODATA_> dataArray = _GAMEDATA_<uint, _HALLODATA_>.GetDataList().ToList().FindAll(x => x.cType == 1 && x.uPreRank < GData.PlayerParams.m_SelfData.nLevel);
        if (dataArray != null && dataArray.Count > 0)
        {
            int nTemp = TELRELIN.Utility.GetRandomInt(0, dataArray.Count - 1);
            return dataArray[nTemp].id;
        }

        return 0;
    }
}
