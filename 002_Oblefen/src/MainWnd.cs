/*
 * Builds and drives the main lobby window. It shows the boss-fight button and its badge, a menu
 * grid of feature buttons, the main hero portrait and a rotating strip of announcement banners,
 * and it routes taps to other windows or server requests. ObjShow is the entry point: it sets the
 * background, lets IsShowNewHand take over for any pending tutorial or login popup, and otherwise
 * calls Init, which refreshes badges and rebuilds the banners through SetAnn and InitAnnounce.
 * Banners then rotate through a loop: TimeMove waits, NextPage picks the next index, and
 * DetailMovePageEffect animates the slide and restarts TimeMove. The static GetPic coroutine fills
 * g_PicURLDic with announcement textures and sets g_PicReady once every download has been tried.
 */
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Oblefen.Tasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;
using UnityEngine;

public class MainWnd : GeneralWnd<MainWnd>
{
/// <summary>
/// Announcement textures keyed by picture id; GetPic fills it with 1x1 placeholders and replaces
/// each one whose download succeeds.
/// </summary>
public static Dictionary<int, Texture2D> g_PicURLDic = new Dictionary<int, Texture2D>();
/// <summary>
/// False while GetPic is running; it is set true only after every picture has been tried.
/// </summary>
public static bool g_PicReady = false;
public UISprite m_HeroPic;
public UISprite m_HeroRank;
public UISprite m_DialogBg;
public UIButton m_DialogBtn;
public UIGrid m_MenuGrid;
public UIButton m_LikeBtn;
public GameObject m_MainAnnArea;
public GameObject m_AnnounceArea;
public GameObject m_HeroPicArea;
public GameObject m_BossFightBtn;
public GameObject m_BosscountObj;
public UILabel m_HeroNameLabel;

public static _MAPPOINTDATA_ m_MapPointData;

private ProtoHero m_PHero;

/// <summary>
/// Menu buttons built once by Init, in grid order; ObjShow passes their transforms to ShowMenu.
/// </summary>
public List<MainWndListObj> m_MenuBtns = new List<MainWndListObj>();

/// <summary>
/// Guards the one-time menu build in Init, so repeated Init calls only refresh state.
/// </summary>
private bool m_bInit = false;
private bool m_bShow = false;

private List<DB_Announces_DATA> aAnnouncesData = new List<DB_Announces_DATA>();

/// <summary>
/// Banner objects created by InitAnnounce, sorted by uMateriality descending; NextPage indexes into
/// it.
/// </summary>
private List<MapAnnPicObj> m_MapAnnPicObjList = new List<MapAnnPicObj>();
/// <summary>
/// True while DetailMovePageEffect is animating; NextPage ignores requests while it is set.
/// </summary>
private bool m_bIsMoving = false;
private const int m_nMovePos = 720;
/// <summary>
/// Index of the banner currently sliding in or shown.
/// </summary>
private int m_nindex = 0;
/// <summary>
/// Index of the banner sliding out, which is always the one shown before m_nindex.
/// </summary>
private int m_nextindex = 0;
/// <summary>
/// Despite its name, this is the slide's duration in seconds; DetailMovePageEffect divides elapsed
/// time by it.
/// </summary>
private float m_fMoveSpeed = 0.3f;


/// <summary>
/// Wires the dialog, like and boss buttons; the menu buttons are wired through MainWndListObj,
/// which calls OnPressBtn.
/// </summary>
void Start()
{
UIEventListener.Get(m_DialogBtn.gameObject).onClick += OpenDialogBox;
UIEventListener.Get(m_LikeBtn.gameObject).onClick += ClickLikeBtn;
UIEventListener.Get(m_BossFightBtn).onClick += OpenBossFight;
}

public void GoBattle(GameObject obj)
{
// Registers a C2BTask, then reads the registered task back by type so the check below uses the
// instance GData holds.
GData.AddTask(new C2BTask(50));

C2BTask c2b = GData.GetTask(TaskType.C2BTask) as C2BTask;
// A login packet is posted when there is no battle-server network task or when it is not
// connecting; only when a live connection exists does the immediate window open directly.
if (c2b.m_C2BNetworkTask == null)
{
C2M_BServer_Login m = new C2M_BServer_Login();
NetworkTask.PostPacket(m); /// C2BNetworkTask
}
else if (c2b.m_C2BNetworkTask != null && !c2b.m_C2BNetworkTask.CheckConnecting())
{
C2M_BServer_Login m = new C2M_BServer_Login();
NetworkTask.PostPacket(m); /// C2BNetworkTask
}
else
{
MainScreen.self.BeforeOpenImmediateWnd();
}
}

/// <summary>
/// Refreshes everything that can change between visits. The boss state and badges are evaluated on
/// every call, while the menu grid is created only on the first call.
/// </summary>
private void Init()
{
// The boss button shows only while all four hold: the schedule has not ended, the system switch is
// on, the fight is flagged open, and the boss survival time has not passed.
if (GData.PlayerParams.GetServerTimeTicks() < GData.PlayerParams.m_DBBossSchedule.lEndTime
&& GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.BOSS_FIGHT_SYSTEM)
&& GData.PlayerParams.m_DBBossFightData.bISOpen == 1
&& GData.PlayerParams.GetServerTimeTicks() < GData.PlayerParams.m_DBBossFightData.lBossSurvivalTime)
{
m_BossFightBtn.SetActive(true);
}
else
{
m_BossFightBtn.SetActive(false);
}
bool getBonus = CalculationsData.IsCanGetBossBonus(GData.PlayerParams.m_DBBossFightData);
// The badge is updated only while the button is visible; when the button is hidden the badge keeps
// its last state.
if (m_BossFightBtn.activeSelf)
{
// By operator precedence this reads (after clear time AND before end time AND a rank reward flag
// set) OR getBonus, so an available bonus lights the badge even outside the schedule window.
if (GData.PlayerParams.GetServerTimeTicks() > GData.PlayerParams.m_DBBossSchedule.lCleartime
&& GData.PlayerParams.GetServerTimeTicks() < GData.PlayerParams.m_DBBossSchedule.lEndTime
&& (GData.PlayerParams.m_DBBossFightData.iGetRankflag != 0
|| GData.PlayerParams.m_DBBossFightData.iGetGuildRankflag != 0
) || getBonus)
{
m_BosscountObj.SetActive(true);
}
else
{
m_BosscountObj.SetActive(false);
}
}
if (!m_bInit)
{
m_bInit = true;

m_MenuGrid.gameObject.SetActive(true);

MainWndListObj.TYPE[] arrType;
// The player level is read only at the first build, so a player who passes level 5 gets the
// ADVENTURE entry only once the window is created again.
if (GData.PlayerParams.m_SelfData.nLevel < 5)
{
                    arrType = new MainWndListObj.TYPE[] { MainWndListObj.TYPE.GIFTBOX, MainWndListObj.TYPE.ITEM, MainWndListObj.TYPE.QUEST, MainWndListObj.TYPE.EVENT, MainWndListObj.TYPE.GUILD };
}
else
{
arrType = new MainWndListObj.TYPE[] { MainWndListObj.TYPE.GIFTBOX, MainWndListObj.TYPE.ITEM, MainWndListObj.TYPE.QUEST, MainWndListObj.TYPE.EVENT, MainWndListObj.TYPE.GUILD, MainWndListObj.TYPE.ADVENTURE };
}

for (int i = 0; i < arrType.Length; i++)
{
// Each pass loads a fresh button prototype instance and parents it to the grid before Init gives
// it its type.
MainWndListObj _MainWndListObj = GData.dataLoadManager.LoadObject("BtnPrototype", "RESGUI/MainWnd/").GetComponent<MainWndListObj>();
_MainWndListObj.transform.parent = m_MenuGrid.transform;
_MainWndListObj.transform.localPosition = Vector3.zero;
_MainWndListObj.m_MainWnd = this;
// Zero-padded names keep lexical order equal to creation order, for example i = 3 gives "03",
// which sorts before "10".
_MainWndListObj.name = String.Format("{0:00}", i);
_MainWndListObj.gameObject.SetActive(true);
_MainWndListObj.Init(arrType[i]);
m_MenuBtns.Add(_MainWndListObj);
}
m_MenuGrid.SetStartValue(true);
}
// Runs on every Init so the grid re-lays out even when the buttons already exist.
m_MenuGrid.Reposition();

// Skipped when no hero data is loaded yet, leaving the portrait unchanged.
if (GData.PlayerParams.m_HeroDatas.Count != 0)
SetMainHeroPic();

CountObj.ShowCountObj(CountObj.CountType.MAINWND_ADVENTURE, GData.PlayerParams.GetAdvantureFinishCount());
CountObj.ShowCountObj(CountObj.CountType.MENU_INFO_WORKSHOP, (int)(GData.PlayerParams.GetTechPoint() - GData.PlayerParams.GetUsedTechPoint()));
// The item badge value is -1 when the inventory is full, -2 when it is not full and an item can be
// used, and 0 otherwise.
CountObj.ShowCountObj(CountObj.CountType.MAINWND_ITEM, !GData.PlayerParams.IsItemFull() ? (GData.PlayerParams.CanUseItem() ? -2 : 0) : -1);
CountObj.ShowCountObj(CountObj.CountType.PVP_GET_REWARD, GData.PlayerParams.m_MyPvPBattleData.iPvPReward > 0 ? -2 : 0);
CountObj.ShowCountObj(CountObj.CountType.MAINWND_GUILD, (MainScreen.self.m_GuildApplyNum + MainScreen.self.m_NoReadGuildMsgCount) > 0 ? -2 : 0);
// LikeBtnState also shows or hides the like button as a side effect; the heart count is shown only
// in state 2, which means level 20 or more with the system switched on.
if (LikeBtnState() == 2)
{
// 오늘 받은 하트수
CountObj.ShowCountObj(CountObj.CountType.MAINWND_LIKE, GData.PlayerParams.GetInteractive());
}

// Rebuilds the banner strip on every Init, which also restarts its rotation timer.
SetAnn();
}
/// <summary>
/// Takes the first hero whose IsMainHero is true, stores it in m_PHero for the load callback and
/// the dialog button, and starts an asynchronous portrait load that finishes in SetMainHeroPicEx.
/// </summary>
public void SetMainHeroPic()
{
DB_HERO_DATA hero = GData.PlayerParams.m_HeroDatas.Values.ToList<DB_HERO_DATA>().Find((DB_HERO_DATA r) =>
{
return r.IsMainHero();
});
// With no main hero, m_PHero keeps its previous value.
if (hero == null)
return;

m_PHero = new ProtoHero(hero);
// The load starts only when both the XML data and the group data exist, because the callback needs
// both for its layout.
if (m_PHero.XmlData != null && m_PHero.GroupData != null)
m_HeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(m_PHero.uXID, m_PHero.bAwakeSet),
new WWWResLoader.LoadResBack(SetMainHeroPicEx), null, true, false);
}
/// <summary>
/// Load callback that lays out the name and portrait once the picture arrives. It re-checks the
/// references, because the window or hero can change while the load is pending.
/// </summary>
void SetMainHeroPicEx(System.Object obj)
{
if (m_HeroPic != null && m_PHero != null && m_PHero.XmlData != null)
{
m_DialogBg.transform.localScale = new Vector3(250, 130, 1);
// Spaces become line breaks so a multi-word name stacks vertically, for example "A B" becomes two
// lines.
m_HeroNameLabel.text = m_PHero.XmlData.pName.Replace(" ", "\n");
m_HeroPic.pivot = UIWidget.Pivot.TopLeft;
// The portrait is pinned top-left at a fixed base and shifted by the hero group's centre offset; a
// centre of (10, 20) gives (120, -562, 0).
m_HeroPic.transform.localPosition = new Vector3(110, -582, 0) + new Vector3(m_PHero.GroupData.nCenterX, m_PHero.GroupData.nCenterY, 0);
HeroDetailWnd.SetFaceEffect(m_PHero.XmlData, m_HeroPicArea.transform, new Vector3(110, -82, 0), false);
// Only rank 10 heroes of the magic-awakening type get a 3-pixel outline; the other rank types fall
// through with no effect change.
if (m_PHero.XmlData.cRank == 10)
{
switch (m_PHero.XmlData.cRankType)
{
case (int)_HERODATA_.RankType.NORMAL:
case (int)_HERODATA_.RankType.NORMAL_AWAKENING:
break;
case (int)_HERODATA_.RankType.MAGIC_AWAKENING:
m_HeroPic.effectStyle = UISprite.Effect.Outline;
m_HeroPic.effectDistance = new Vector2(3, 3);
break;
}
}
}
}
public void OpenDialogBox(GameObject go)
{
// Uses the hero stored by SetMainHeroPic, so this relies on that method having found a main hero.
MainScreen.self.OpenTalkWnd(m_PHero.uXID);
}
void ClickLikeBtn(GameObject obj)
{
// The like feature is gated at level 20, the same threshold LikeBtnState uses to show the button.
if(GData.PlayerParams.m_SelfData.nLevel < 20)
{
AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(5705u), 20));
return;
}


// The main window is destroyed before the princess window opens, and the back-key link MAIN_WND to
// PRINCESS_WND lets the back button return here.
DestroyWnd();
MainScreen.self.OpenPrincessWnd(GData.PlayerParams.GetMainHero());
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.PRINCESS_WND);
}
void ClickPeachBtn(GameObject obj)
{
// Follows the same pattern as ClickLikeBtn: destroy, open, then register the back-key link.
DestroyWnd();
MainScreen.self.OpenPeachTreeWnd();
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.PEACH_TREE_WND);
}

private void OpenBossFight(GameObject obj)
{
// Only asks the server for boss data; this method opens no window itself.
C2M_GetBossFightData send = new C2M_GetBossFightData();
NetworkTask.PostPacket(send);
}

public void OpenDailyGiftWnd(object[] objs)
{
MainScreen.self.OpenDailyGiftWnd();
}
public void OpenAnnounceWnd(object[] objs)
{
MainScreen.self.OpenAnnounceWnd(true , BackKeys.BackBtnType.MAIN_WND);
}
/// <summary>
/// Static, so the login greeting voice plays at most once per app session, not once per window.
/// </summary>
static private bool m_bGreetingVoice = false;
static public bool m_bShowDailyGiftWnd = false;
/// <summary>
/// Starts true, so the first ObjShow opens the web view and announcements; it is cleared once that
/// has happened.
/// </summary>
static public bool m_bOpenAnnounceWnd = true;
static public bool m_bShowWeeklyGiftWnd = false; 

static public int m_nUnloginDay = 0; 
/// <summary>
/// Routes a menu button's type to its target; types with no case are ignored.
/// </summary>
public void OnPressBtn(MainWndListObj.TYPE type)
{
switch (type)
{
case MainWndListObj.TYPE.QUEST:
OpenQuestWnd();
break;
case MainWndListObj.TYPE.EVENT:
OpenEventWnd();
break;
case MainWndListObj.TYPE.ITEM:
MainScreen.self.OpenItemMenuWnd();
break;
case MainWndListObj.TYPE.ADVENTURE:
MainScreen.self.OpenAdvantureWnd();
break;
case MainWndListObj.TYPE.GIFTBOX:
ClickGiftBox();
break;
case MainWndListObj.TYPE.GUILD:
MainScreen.self.EnterGuildWnd();
break;
}
}

public void OpenQuestWnd()
{
MainScreen.self.OpenQuestListWnd();
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.QUEST_LIST_WND);
}

public void OpenEventWnd()
{
MainScreen.self.OpenEventWnd();
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.EVENT_WMD);
}

private void ClickGiftBox()
{
// Requests the first page of the gift box list, marked as the first load.
NetworkTask.PostPacket(new C2M_LoadGiftBoxList() { bFirst = true, nPage = 1 });
}
#region 공통 인터페이스

/// <summary>
/// Shows or hides the window. Showing picks the background, then may hand control to a tutorial or
/// popup, and otherwise refreshes the window and sends the per-visit server requests.
/// </summary>
public void ObjShow(bool bShow)
{
m_bShow = bShow;

if (m_bShow)
{
ProtoHero p_main_hero = new ProtoHero(GData.PlayerParams.GetMainHero());
// The background depends on the main hero's rank type only at rank 10; every other rank uses the
// default role background.
if (p_main_hero.XmlData.cRank == 10)
{
switch (p_main_hero.XmlData.cRankType)
{
case (int)_HERODATA_.RankType.NORMAL:
MainScreen.self.ChangeTitleAndBg("create_role_bg", "CreateRoleUI");
break;
case (int)_HERODATA_.RankType.NORMAL_AWAKENING:
MainScreen.self.ChangeTitleAndBg("Deified_BG", "ui16");
break;
case (int)_HERODATA_.RankType.MAGIC_AWAKENING:
MainScreen.self.ChangeTitleAndBg("Enchanted_BG", "ui16");
break;
}
}
else
{
MainScreen.self.ChangeTitleAndBg("create_role_bg", "CreateRoleUI");
}

GData.soundManager.PlayLvUpTake();

// When a tutorial step or login popup is pending, it has already taken over the screen, so the
// rest of the show path is skipped.
if (IsShowNewHand())
{
return;
}

MainScreen.self.CheckLvUpNewHand();

// The first show in a session opens the web view and announcements instead of the normal refresh.
if (m_bOpenAnnounceWnd != false && NewHandWnd.m_Self == null)
{
MainScreen.self.OpenUnityWebView();
m_bOpenAnnounceWnd = false;
if (GData.CheckCountry_JP() == false)
{
MainScreen.self.OpenAnnounceWnd(true, BackKeys.BackBtnType.MAIN_WND);
}
else
{
// In Japan the announcement window is skipped, and this call re-enters ObjShow. Because
// m_bOpenAnnounceWnd was just cleared, that second pass takes the normal refresh branch below.
MainWnd.m_Self.ObjShow(true);
}
}
else if (m_Self != null)
{
if (!this.gameObject.activeSelf)
this.gameObject.SetActive(true);

// Init runs after the object is activated.
Init();

if (!m_bGreetingVoice)
{
m_bGreetingVoice = true;
if (p_main_hero.GroupData != null)
{
GData.soundManager.PlayVoice(p_main_hero.GroupData.pVLogin, p_main_hero.GroupData.pVPack);
}
}

// Each menu button is given the same slide offset of 150 along x.
MainScreen.self.ShowMenu(this.gameObject,
Array.ConvertAll(m_MenuBtns.ToArray(), p => p.transform),
Enumerable.Repeat(new Vector3(150,0,0), m_MenuBtns.Count).ToArray(),
true);
/// 길드 새로 받은 메세지 갯수 받아오기
NetworkTask.PostPacket(
new C2M_GetCountByBtnMenuWnd
{
lIsReadTime = PlayerPrefs.GetString("GuildIsReadTime") != string.Empty ?
Convert.ToInt64(PlayerPrefs.GetString("GuildIsReadTime")) : 0
}
);

// Both values are tick counts. The daily gift is refreshed when the server date is on a later day
// of the year or in a later year than the stored gift time.
System.DateTime tTime = new System.DateTime(GData.PlayerParams.GetServerTimeTicks());
System.DateTime sTime = new System.DateTime(GData.PlayerParams.m_SelfData.lDailyGiftTime);
if (tTime.DayOfYear > sTime.DayOfYear || tTime.Year > sTime.Year)
{
NetworkTask.PostPacket(new C2M_RefreshDailyGift());
}
}
}
else
{
if (this.gameObject.activeSelf)
this.gameObject.SetActive(false);
}
}
/// <summary>
/// Checks the onboarding steps in a fixed order and acts on the first one that is still pending. It
/// returns true when it has taken over the screen, which makes ObjShow stop, and false when nothing
/// is pending.
/// </summary>
public bool IsShowNewHand()
{
// An empty name with no role created starts at guide 1, which leads to role creation.
if (GData.PlayerParams.m_SelfData.pName == string.Empty && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.CREATE_ROLE_SUCCESS))
{
MainScreen.self.CloseWnd(false, false);
NewHandWnd.ShowNewHand(1, MainScreen.self.OpenCreateRoleWnd);

return true;
}
else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.CREATE_ROLE_SUCCESS))
{
// A role with a name but no completed creation flag goes to guide 2 and team editing.
MainScreen.self.CloseWnd(false, false);
NewHandWnd.ShowNewHand(2, MainScreen.self.OpenTeamEditWnd);

return true;
}
else /// 파티가 저장되지 않았을때
if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_TEAM_EDIT))
{
/// 노드 제거 했을때를 고려해서 0번 파티는 일단 저장해보낸다.
C2M_SaveParty m = new C2M_SaveParty();

// Party 0 is saved with its first hero slot set to 0 and the other five slots unchanged before
// team editing opens.
DB_PARTY party = GData.PlayerParams.GetPartyByNum(0);
m.HeroUniqIDs = new long[] { 0, party.lMain2, party.lMain3, party.lMain4, party.lSub1, party.lSub2 };
m.cPartyNum = 0;
NetworkTask.PostPacket(m);

MainScreen.self.CloseWnd(false, false);
MainScreen.self.OpenTeamEditWnd();

return true;
}
else if (!(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE)))
{
// Until the first battle is done, the map opens on page 1 at the first MAINSTAGE map point and
// advances into it.
MapWnd2.m_NowPage = 1;
MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.MAINSTAGE));
MainScreen.self.OpenMapWndInner(false, false, true);
MapWnd2.m_Self.ToNextArea();
return true;
}
else if (!(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.MAIN_WND)))
{
// The remaining guide steps all refresh the window before showing their guide, and some of them
// are gated by player level or country.
Init();
NewHandWnd.ShowNewHand(6, MainScreen.self.OpenMainWnd);
return true;
}
else if (!(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_DRAW_CARD)) && GData.GetCountry() != GameMainObject.Country.CHL)
{
Init();
NewHandWnd.ShowNewHand(36, MainScreen.self.OpenMainWnd);
return true;
}
else if (!(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_INVITE_CODE)))
{
Init();
NewHandWnd.ShowNewHand(37);
return true;
}
else if (!(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP)) && GData.PlayerParams.m_SelfData.nLevel >= 5)
{
Init();
NewHandWnd.ShowNewHand(38, MainScreen.self.OpenMainWnd);
return true;
}
else if (!(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.PRINCESS_SYSTEM_GUIDE)) && GData.PlayerParams.m_SelfData.nLevel >= 20)
{
Init();
NewHandWnd.ShowNewHand(45);
return true;
}
else if (!(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EQUIP)) && GData.PlayerParams.m_SelfData.nLevel >= 25)
{
Init();
NewHandWnd.ShowNewHand(13);
return true;
}
else if (GData.PlayerParams.m_SelfData.nLevel >= 3 && !(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_WORKSHOP)) && !GData.CheckCountry_TI())
{
Init();
NewHandWnd.ShowNewHand(17);
return true;

}
else if (!(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_ADD_FRIEND)) &&
GData.PlayerParams.GetUnacceptFriendCount() > 0 && !GData.CheckCountry_TI())
{
Init();
NewHandWnd.ShowNewHand(49);
return true;
}
else if (m_bShowWeeklyGiftWnd != false && NewHandWnd.m_Self == null)
{
MainScreen.self.OpenUnityWebView();
MainScreen.self.CloseWnd(false, false);

// A non-zero hello talk id plays a talk first, with OpenWeeklyGiftWnd as the callback run when it
// ends. Without one, the weekly gift opens at once.
uint nHelloTalkID = MainScreen.self.GetHelloTalkID();

if (nHelloTalkID != 0)
{
// The talk window is created lazily and kept on MainScreen for reuse.
if (MainScreen.self.m_TalkWnd == null)
{
MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;
NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
}

MainScreen.self.m_TalkWnd.ObjShow(true);
MainScreen.self.m_TalkWnd.MainTalkPlay(nHelloTalkID, new TalkWnd.OnCallBack(MainScreen.self.OpenWeeklyGiftWnd));
}
else
{
MainScreen.self.OpenWeeklyGiftWnd();
}

// These back-key links chain the popups so the back button walks them in reverse. With daily gift
// and announcements pending outside Japan the chain is MAIN_WND, ANNOUNCE_WND, DAILY_GIFT_WND,
// WEEKLY_GIFT_WND.
if (m_bShowDailyGiftWnd != false && NewHandWnd.m_Self == null)
{
if (m_bOpenAnnounceWnd != false && NewHandWnd.m_Self == null)
{
m_bOpenAnnounceWnd = false;
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.ANNOUNCE_WND);
if (GData.CheckCountry_JP() == false)
{
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ANNOUNCE_WND, BackKeys.BackBtnType.DAILY_GIFT_WND);
}
}
else
{
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.DAILY_GIFT_WND);
}
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DAILY_GIFT_WND, BackKeys.BackBtnType.WEEKLY_GIFT_WND);
}
else if (m_bOpenAnnounceWnd != false && NewHandWnd.m_Self == null)
{
m_bOpenAnnounceWnd = false;
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.ANNOUNCE_WND);
if (GData.CheckCountry_JP() == false)
{
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ANNOUNCE_WND, BackKeys.BackBtnType.WEEKLY_GIFT_WND);
}
}
else
{
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.WEEKLY_GIFT_WND);
}
return true;
}
else if (m_bShowDailyGiftWnd != false && NewHandWnd.m_Self == null)
{
// Same as the weekly branch but without the talk step, and it ends at the daily gift window.
MainScreen.self.OpenUnityWebView();
MainScreen.self.CloseWnd(false, false);
MainScreen.self.OpenDailyGiftWnd();
if (m_bOpenAnnounceWnd != false && NewHandWnd.m_Self == null)
{
m_bOpenAnnounceWnd = false;
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.ANNOUNCE_WND);
if (GData.CheckCountry_JP() == false)
{
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ANNOUNCE_WND, BackKeys.BackBtnType.DAILY_GIFT_WND );
}
}
else
{
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.DAILY_GIFT_WND);
}
return true;
}
// Nothing pending, so the caller continues its normal show path.
return false;
}


public void OpenStoreWnd()
{
// Returns early when the shop street is already open, so the back-key link is not added twice.
if (ShopStreetWnd.m_Self == null)
MainScreen.self.OpenShopStreetWnd();
else
return;
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.SHOP_STREET_WND);
}

public void OpenSignWnd()
{
MainScreen.self.OpenCharmShopWnd();
MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.CHARM_SHOP_WND);
}
#endregion

void OnDestroy()
{
// Raises the global unload flag when the window is destroyed.
GData.g_NeedUnload = true;
}


/// <summary>
/// Collects announcements that are live now, flagged for today and marked TOP, then hands them to
/// InitAnnounce.
/// </summary>
void SetAnn()
{

UInt32 nDayOfWeek = 0;
// The weekday comes from the device clock, while the time window below is checked against server
// ticks.
switch (System.DateTime.Now.DayOfWeek)
{
case DayOfWeek.Monday: nDayOfWeek = DB_Announces_DATA.MONDAY; break; // 당일 공지 사항만 표시 하도록 수정
case DayOfWeek.Tuesday: nDayOfWeek = DB_Announces_DATA.TUESDAY; break;
case DayOfWeek.Wednesday: nDayOfWeek = DB_Announces_DATA.WEDNESDAY; break;
case DayOfWeek.Thursday: nDayOfWeek = DB_Announces_DATA.THURSDAY; break;
case DayOfWeek.Friday: nDayOfWeek = DB_Announces_DATA.FRIDAY; break;
case DayOfWeek.Saturday: nDayOfWeek = DB_Announces_DATA.SATURDAY; break;
case DayOfWeek.Sunday: nDayOfWeek = DB_Announces_DATA.SUNDAY; break;
}

aAnnouncesData.Clear();
// Iterates a snapshot copy of the list.
foreach (DB_Announces_DATA Announces in GData.PlayerParams.m_Announces.ToArray())
{
// A start or end time of 0 means the window is open on that side. An entry with both set to 0, the
// today bit and the TOP bit is always shown.
if (Announces.lStartTime == 0 || Announces.lStartTime <= GData.PlayerParams.GetServerTimeTicks())
if (Announces.lEndTime == 0 || Announces.lEndTime >= GData.PlayerParams.GetServerTimeTicks())
if ((Announces.uFlag & nDayOfWeek) != 0)
if ((Announces.uFlag & DB_Announces_DATA.TOP) != 0)
{
aAnnouncesData.Add(Announces);
}
}
InitAnnounce(aAnnouncesData);
}
/// <summary>
/// Rebuilds the banner strip from scratch and starts the rotation when there are at least two
/// banners.
/// </summary>
void InitAnnounce(List<DB_Announces_DATA> aAnnounces)
{
m_AnnounceArea.gameObject.transform.parent.gameObject.SetActive(true);
m_AnnounceArea.gameObject.SetActive(true);

// The old banners' slide and its timer stop with them (Init runs again on the open window).
StopAllCoroutines();
m_bIsMoving = false;
for (int i = 0; i < m_AnnounceArea.gameObject.transform.childCount; i++)
{
// Destroy takes effect only at the end of the frame, so DetachChildren below is what removes the
// old banners from the area straight away.
GameObject.Destroy(m_AnnounceArea.gameObject.transform.GetChild(i).gameObject);
}
m_MapAnnPicObjList.Clear();
m_AnnounceArea.gameObject.transform.DetachChildren();
// Sorted by uMateriality descending, so the highest value becomes index 0, the first banner shown.
aAnnounces.Sort(delegate(DB_Announces_DATA x, DB_Announces_DATA y)
{
return y.uMateriality.CompareTo(x.uMateriality);
});
MapAnnPicObj newObj = null;
int i1 = 0;
foreach (DB_Announces_DATA Announces in aAnnounces)
{
newObj = GData.dataLoadManager.LoadObject("MainAnnPicObj", "ResGUI/MainWnd/").GetComponent<MapAnnPicObj>() as MapAnnPicObj;
NGUITools.SetActive(newObj.gameObject, true);

newObj.transform.parent = m_AnnounceArea.transform;
// Only the first banner sits at y 0; the rest wait at y 200 until NextPage slides them in.
newObj.transform.localPosition = new Vector3(0, i1 == 0 ? 0 : 200, 0);
newObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
newObj.m_Announces = Announces;
newObj.SetPic(Announces.wPicture.ToString(), null);
// Each banner is named after its uMateriality value.
newObj.name = Announces.uMateriality.ToString();
UIEventListener.Get(newObj.gameObject).onClick += OpenBannerWnd;
m_MapAnnPicObjList.Add(newObj);
i1++;
}
// Rotation restarts at the first banner. With a single banner no timer starts, so it stays still.
m_nindex = 0;
if (m_MapAnnPicObjList.Count > 1)
{
///coroutine 3초
StartCoroutine("TimeMove");
}
}
/// <summary>
/// Dispatches a banner tap by the keyword in pUrl. Map keywords set MapWnd2's static map point and
/// page before opening the map; a keyword that matches no case is treated as a web address.
/// </summary>
private void OpenBannerWnd(GameObject obj)
{
MapAnnPicObj annPicObj = obj.GetComponent<MapAnnPicObj>();
switch (annPicObj.m_Announces.pUrl)
{
case "MAPLIST":
MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.MAINSTAGE));
MapWnd2.m_NowPage = 1;
MainScreen.self.OpenMapWndInner(false, false, true);
MapWnd2.m_Self.ToNextArea();
break;
case "PVP":
// PVP, CHALLENGE and WALLHIT reject a low level with a note, while PVE and BOSS use an alert box
// and return.
if (GData.PlayerParams.m_SelfData.nLevel < 10)
{
MainScreen.SendNote(String.Format(_STRINGDATA_.GetString(5705u), "10"));
break;
}
MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.VERSUS));
MapWnd2.m_NowPage = 1;

// While the PVP guide is pending, the guide is shown and the map opens without advancing, because
// ToNextArea runs only once the guide flag is set.
if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.PVP_SYSTEM_GUIDE) && GData.PlayerParams.m_SelfData.nLevel >= 10)
{
NewHandWnd.ShowNewHand(43);
}
MainScreen.self.OpenMapWndInner(false, false, true);
if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.PVP_SYSTEM_GUIDE))
{
MapWnd2.m_Self.ToNextArea();
}
break;
case "PVE":
if (GData.PlayerParams.m_SelfData.nLevel < 30)
{
AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(8309u));
return;
}
MapWnd2.m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.SURVIVAL));
MapWnd2.m_NowPage = 1;
MainScreen.self.OpenMapWndInner(false, false, true);
MapWnd2.m_Self.ToNextArea();
break;
case "PEACHTREE":
_MAPPOINTDATA_ mapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.PEACH_TREE));
if (mapPointData != null)
{
MapWnd2.m_MapPointData = mapPointData;
MapWnd2.m_NowPage = 1;
MainScreen.self.OpenMapWndInner(false, false, true);
MapWnd2.m_Self.ToNextArea();
}
break;
case "CHALLENGE":
if (GData.PlayerParams.m_SelfData.nLevel < 15)
{
MainScreen.SendNote(String.Format(_STRINGDATA_.GetString(5705u), "15"));
break;
}
_MAPPOINTDATA_ mapPointDataChallenge = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.CHALLENGE));
if (mapPointDataChallenge != null)
{
MapWnd2.m_MapPointData = mapPointDataChallenge;
MapWnd2.m_NowPage = 1;
MainScreen.self.OpenMapWndInner(false, false, true);
MapWnd2.m_Self.ToNextArea();
}
break;
case "IMMEDIATE":
_MAPPOINTDATA_ mapPointDataImmediate = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.IMMEDIATE));
if (mapPointDataImmediate != null)
{
MapWnd2.m_MapPointData = mapPointDataImmediate;
MapWnd2.m_NowPage = 1;
if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.IMMEDIATE_FIRST) && GData.PlayerParams.m_SelfData.nLevel >= 10 &&
GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.IMMEDIATE_BATTLE_SYSTEM))
{
NewHandWnd.ShowNewHand(55);
}
MainScreen.self.OpenMapWndInner(false, false, true);
if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.IMMEDIATE_FIRST))
{
MapWnd2.m_Self.ToNextArea();
}
}
break;
case "CASINO":
_MAPPOINTDATA_ mapPointDataCasino = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.CASINO));
if (mapPointDataCasino != null)
{
MapWnd2.m_MapPointData = mapPointDataCasino;
MapWnd2.m_NowPage = 1;
MainScreen.self.OpenMapWndInner(false, false, true);
MapWnd2.m_Self.ToNextArea();
}
break;
case "POINTPVP":
if (GData.PlayerParams.m_SelfData.nLevel < 10)
{
MainScreen.SendNote(String.Format(_STRINGDATA_.GetString(5705u), "10"));
break;
}
_MAPPOINTDATA_ mapPointPvpData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.VERSUS));
if (mapPointPvpData != null)
{
MapWnd2.m_MapPointData = mapPointPvpData;
MapWnd2.m_NowPage = 1;
MainScreen.self.OpenMapWndInner(false, false, true);
if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.PVP_SYSTEM_GUIDE))
{
MapWnd2.m_Self.ToNextArea();
}
}
break;
case "ACTIVITY":
// The && makes the description parse only for EVENTSTAGE entries, and each of their descriptions
// must be numeric for Convert.ToUInt32 to succeed. The match uses the banner's uValue.
_MAPPOINTDATA_ mapPointExtraData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.EVENTSTAGE) && Convert.ToUInt32(x.pMapPointDesc) == annPicObj.m_Announces.uValue);
if (mapPointExtraData != null)
{
MapWnd2.m_MapPointData = mapPointExtraData;
MapWnd2.m_NowPage = 1;
MainScreen.self.OpenMapWndInner(false, false, true);
MapWnd2.m_Self.ToNextArea();
}
break;
case "BOSS":
if (GData.PlayerParams.m_SelfData.nLevel < 10)
{
AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9335u));
return;
}
_MAPPOINTDATA_ mapPointDataBoss = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.BOSS));
if (mapPointDataBoss != null)
{
MapWnd2.m_MapPointData = mapPointDataBoss;
MapWnd2.m_NowPage = 1;
MainScreen.self.OpenMapWndInner(false, false, true);
MapWnd2.m_Self.ToNextArea();
}
break;
case "WALLHIT":
if (GData.PlayerParams.m_SelfData.nLevel < 5)
{
MainScreen.SendNote(String.Format(_STRINGDATA_.GetString(5705u), "5"));
break;
}
_MAPPOINTDATA_ mapPointDataWallhit = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList<_MAPPOINTDATA_>().Find(x => x.cMapType == (_MAPPOINTDATA_.MAP_TYPE)(_MAPPOINTDATA_.MAP_TYPE.HIT_WALL));
// A found map point with id 0 is treated the same as no map point.
if (mapPointDataWallhit != null && mapPointDataWallhit.id != 0)
{
MapWnd2.m_MapPointData = mapPointDataWallhit;
MapWnd2.m_NowPage = 1;
if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.HIT_WALL_FIRST) && GData.PlayerParams.m_SelfData.nLevel >= 5)
{
NewHandWnd.ShowNewHand(52);
}
MainScreen.self.OpenMapWndInner(false, false, true);
if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.HIT_WALL_FIRST))
{
MapWnd2.m_Self.ToNextArea();
}
}
break;
case "SHOP":
// CH, TI and JP fetch point shop data, and only while BuyShopWnd is not already open; every other
// country opens the regular shop.
if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP())
{
if (BuyShopWnd.m_Self == null)
MainScreen.self.GetPointShopData();
}
else
{
MainScreen.self.OpenShopWnd();
}
break;
case "DRAW":
MainScreen.self.OpenDrawCardWnd(DrawCardWnd_New.OpenType.CloseWnd, true, (int)annPicObj.m_Announces.uValue);
break;
case "SOCIAL":
MainScreen.self.EnterGuildWnd();
break;
case "SETTING":
MainScreen.self.OpenMenuObj();
break;
default:
// Skips null and empty values.
if (annPicObj.m_Announces.pUrl != string.Empty && annPicObj.m_Announces.pUrl != null)
Application.OpenURL(annPicObj.m_Announces.pUrl);
break;
}
}
/// <summary>
/// Shows a connecting overlay with a 60-second value, gathers each distinct picture id above 0 with
/// a 1x1 placeholder, then downloads them one at a time. A failed download keeps its placeholder,
/// and the ready flag is set only after the loop.
/// </summary>
public static IEnumerator GetPic()
{
NetworkTask.ShowConnectingObject(60f);
g_PicURLDic.Clear();
g_PicReady = false;
foreach (DB_Announces_DATA data in GData.PlayerParams.m_Announces.ToArray())
if (data.wPicture > 0 && !g_PicURLDic.ContainsKey((int)data.wPicture))
g_PicURLDic.Add((int)data.wPicture, new Texture2D(1, 1));
foreach (int key in g_PicURLDic.Keys.ToList<int>())
{
string url = GData.wwwResLoader.URL + "AnnouncePic/" + key.ToString() + ".jpg";
WWW www = new WWW(url);
// Each yield waits for one download to finish before the next one starts.
yield return www;
if (www.error == null)
{
g_PicURLDic[key] = www.texture;

}
}
g_PicReady = true;
NetworkTask.DestroyConnectingObject();
}

/// <summary>
/// Waits 3 seconds between slides; DetailMovePageEffect starts it again at the end of each slide,
/// which keeps the rotation looping.
/// </summary>
IEnumerator TimeMove()
{
yield return new WaitForSeconds(3);

NextPage(null);
}

/// <summary>
/// Moves to the next banner and wraps around. With 3 banners m_nindex goes 0 to 1 to 2, then 3
/// wraps to 0 with index 2 sliding out.
/// </summary>
private void NextPage(System.Object obj)
{
if (m_bIsMoving == false)
{
m_nindex++;
m_nextindex = m_nindex - 1;
if (m_nindex >= m_MapAnnPicObjList.Count)
{
m_nindex = 0;
m_nextindex = m_MapAnnPicObjList.Count - 1;
}
m_bIsMoving = true;
// The incoming banner is activated before the slide, and the outgoing one is deactivated when the
// slide ends.
m_MapAnnPicObjList[m_nindex].gameObject.SetActive(true);
StopCoroutine("TimeMove");
StopCoroutine("DetailMovePageEffect");
StartCoroutine(DetailMovePageEffect(m_MapAnnPicObjList[m_nindex].gameObject, m_MapAnnPicObjList[m_nextindex].gameObject, true));
}
}
/// <summary>
/// Slides one banner in and the other out over m_fMoveSpeed seconds, updating once a frame. When
/// bNext is true, Obj moves from y 180 down to 0 while FrontObj moves from 0 up to 180; false
/// reverses the roles.
/// </summary>
IEnumerator DetailMovePageEffect(GameObject Obj, GameObject FrontObj,bool bNext)
{
Vector3 vStartDis = new Vector3(0f, 180f, 0f);
Vector3 vEndDis = new Vector3(0f, 0f, 0f);

float fStartTime = Time.time;
while (Time.time - fStartTime < m_fMoveSpeed)
{
float fFactor = (Time.time - fStartTime) / m_fMoveSpeed;
// The z of -1 keeps the incoming banner in front during the slide.
Obj.transform.localPosition = (bNext ? (vEndDis + vStartDis * (1f - fFactor) + new Vector3(0,0,-1)) : (vEndDis + vStartDis * (fFactor)));
FrontObj.transform.localPosition = (bNext ? ( vEndDis + vStartDis * (fFactor)) : (vEndDis + vStartDis * (1f -fFactor) + new Vector3(0, 0, -1)));
// The outgoing banner fades toward black at 1.5 times the slide rate, so Color.Lerp, which clamps
// its factor, reaches black at two-thirds of the slide.
Obj.gameObject.GetComponent<MapAnnPicObj>().m_AnnTexture.color = ( bNext ?
UnityEngine.Color.white :
UnityEngine.Color.Lerp(UnityEngine.Color.white, UnityEngine.Color.black, fFactor * 1.5f));
FrontObj.gameObject.GetComponent<MapAnnPicObj>().m_AnnTexture.color = (bNext ?
UnityEngine.Color.Lerp(UnityEngine.Color.white, UnityEngine.Color.black, fFactor * 1.5f) :
UnityEngine.Color.white);
yield return new WaitForEndOfFrame();
}

// Snaps both banners to their exact end positions, since the loop stops short of fFactor 1.
Obj.transform.localPosition = bNext ? vEndDis : vStartDis;
FrontObj.transform.localPosition = bNext ? vStartDis : vEndDis;
if(bNext)
FrontObj.SetActive(false);
else
Obj.SetActive(false);

// Clears the busy flag before the next timer starts, so the next NextPage is accepted.
m_bIsMoving = false;

StartCoroutine("TimeMove");
yield break;
}
//int를 리턴해서 unlock과 보여지지않음을 구분
private int LikeBtnState()
{

// Returns 0 when the system switch is off, 1 when it is on but the player is below level 20, and 2
// when the button is shown, setting the button's visibility to match each case.
if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PRINCESSMAKER_SYSTEM))
{
if (GData.PlayerParams.m_SelfData.nLevel >= 20)
{
m_LikeBtn.gameObject.SetActive(true);
return 2;
}
else
{
m_LikeBtn.gameObject.SetActive(false);
return 1;
}
}
else
{
m_LikeBtn.gameObject.SetActive(false);
return 0;
}
}

}
