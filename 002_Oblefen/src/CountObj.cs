/*
 * Manages numeric or red-dot badges shown on menu buttons. UpdateCount draws a badge from a count
 * code. Create loads a badge prefab under a parent, sets it up and starts a scale tween.
 * ShowCountObj keeps at most one badge per CountType in the shared static g_CountObjList: it
 * creates the badge on first use, updates it later and destroys it when the count is zero. A badge
 * is attached only where its host window or button is found; otherwise nothing is stored and a
 * later call tries again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using GameData = TELRELIN.GameData;

public class CountObj : MonoBehaviour {
	public UILabel m_CounterLabel;

	public UISprite m_NoticeRed;
	public GameObject m_Background;

	public TweenScale m_Tween_S;

	/// <summary>
	/// Names the button a badge belongs to and is the key of the registry.
	/// </summary>
	public enum CountType : byte{
		MAINWND_ADVENTURE = 0,
		MAINWND_QUEST,
		MAINWND_ITEM,
		MAINWND_ACTIVITY,
		MAINWND_GIFT,
		MAINWND_LIKE,
		MAINWND_GUILD,
		MENU_HERO,
		MENU_MAIN,
		MENU_SOCIAL,
		MENU_MAP,
		GIFT_BOX_MAIL,
		HEROWND_MENU,
		MAPPOINT_PVP,
		MAPPOINT_HITWALL_MENU,
		MENU_INFO,
		MENU_INFO_WORKSHOP,
		MENU_INFO_FRIEND,
		FRIEND_UNACCEPT,
		PVP_GET_REWARD,
		GUILD_APPLY,
		QUEST_DAILY,
		QUEST_ACTIVITY,
		QUEST_MAIN,
		QUEST_SUB,
		QUEST_ACHIEVEMENT,
		QUEST_BK_EVENT
	};

	/// <summary>
	/// Registry of live badges, one per type, shared by every caller. An entry can hold a badge
	/// destroyed elsewhere, which Unity compares equal to null, so ShowCountObj checks for that
	/// first.
	/// </summary>
	public static SortedList<CountType, CountObj> g_CountObjList = new SortedList<CountType, CountObj>();
	
	/// <summary>
	/// A positive count shows the number; -1 shows string entry 175 in red with a black effect
	/// color; -2 shows the red notice icon with no text. Zero and other negative values leave the
	/// badge as it was.
	/// </summary>
	public void UpdateCount(int count)
	{
		if (count > 0) {
			m_Background.gameObject.SetActive (true);
			m_NoticeRed.gameObject.SetActive (false);
			m_CounterLabel.text = count.ToString ();
		} else if (count == -1) {
			m_CounterLabel.text = GameData._STRINGDATA_.GetString(175);
			m_CounterLabel.color = Color.red;
			m_CounterLabel.effectColor = Color.black;
			m_Background.gameObject.SetActive (true);
			m_NoticeRed.gameObject.SetActive (false);
		} else if (count == -2) {
			m_Background.gameObject.SetActive (true);
			m_NoticeRed.gameObject.SetActive (true);
			m_NoticeRed.LoadAndSetIconExbyAtlas("NoticeRed", "ui04", true);
			m_CounterLabel.text = "";
		}
	}
	
	static public CountObj Create(int count, Transform parent, Vector3 pos,bool bGoRight = false,float fscale = 1.1f)
	{
		GameObject TempObj = GData.dataLoadManager.LoadObject ("CountObj", "ResGUI/CommonWnd/");
		
		// With a null parent, pos is applied within whatever parent the loaded object already has.
		if(parent != null){		
			TempObj.transform.parent = parent;
		}
		
		TempObj.transform.localPosition = pos;
		CountObj TempScript = TempObj.GetComponent<CountObj> ();

		// With bGoRight, the number is anchored at its right edge, so longer counts grow leftward.
		if(bGoRight == true){
			TempScript.m_CounterLabel.pivot = UIWidget.Pivot.Right;
		}

		NGUITools.SetActive (TempObj, true);

		TempScript.UpdateCount (count);

		// Tweens from normal size to fscale; with the default of 1.1, x and y reach 110% while z
		// stays 1.
		TempScript.m_Tween_S.from = new Vector3(1.0f,1.0f,1.0f);
		TempScript.m_Tween_S.to = new Vector3(fscale,fscale,1.0f);
		TempScript.m_Tween_S.Play(true);

		return TempScript;
	}

	static public void ShowCountObj(CountType type, int count)
	{
		// Drops a stale entry whose badge was destroyed, so this type falls through to creation;
		// SortedList.Add throws on a key that is already present.
		if (g_CountObjList.ContainsKey(type) && g_CountObjList[type] == null)
			g_CountObjList.Remove(type);
		
		// Zero removes the badge at once with DestroyImmediate and forgets the type.
		if((count == 0)){
			if (g_CountObjList.ContainsKey(type)) {
				if (g_CountObjList [type] != null) {
					GameObject.DestroyImmediate (g_CountObjList [type].gameObject);
				}

				g_CountObjList.Remove (type);
			}
		}
		else if (g_CountObjList.ContainsKey(type))
		{
			// An existing badge is reused: only its display changes, while its position and tween
			// stay.
			g_CountObjList[type].UpdateCount(count);
		}
		else
		{
			// Creation path. Each case finds the host button, usually through a window singleton
			// that may not exist yet, and adds the badge at a fixed local offset. Example:
			// ShowCountObj(MAINWND_QUEST, 3) with MainWnd open finds the QUEST menu button,
			// creates a badge showing 3 at (100, 35, -2) and stores it; a later call with 0
			// destroys it.
			switch (type) {
			case	CountType.MAINWND_ADVENTURE:
				if(MainWnd.m_Self != null){
					// Only the first button of the matching type gets the badge; with no match,
					// nothing is stored.
					foreach (MainWndListObj obj in MainWnd.m_Self.m_MenuBtns) {
						if (obj.m_Type == MainWndListObj.TYPE.ADVENTURE) {
							g_CountObjList.Add ( type, Create (count, obj.transform, new Vector3(100, 35,-2), false) );
							break;
						}
					}
				}
				break;
			case	CountType.MAINWND_QUEST:
				if(MainWnd.m_Self != null){
					foreach (MainWndListObj obj in MainWnd.m_Self.m_MenuBtns) {
						if (obj.m_Type == MainWndListObj.TYPE.QUEST) {
							g_CountObjList.Add ( type, Create (count, obj.transform, new Vector3(100, 35,-2),false) );
							break;
						}
					}
				}
				break;
			case	CountType.MENU_INFO_WORKSHOP:
				if(MenuInfo.m_Self != null){
					foreach (SmallHexAgonObj obj in MenuInfo.m_Self.m_MenuBtns) {
						if (obj.m_Type == SmallHexAgonObj.TYPE.WORKSHOP) {
							g_CountObjList.Add ( type, Create (count, obj.gameObject.transform, new Vector3(40, 50,-10),false) );
							break;
						}
					}
				}
				break;
			case	CountType.MENU_INFO_FRIEND:
				if(MenuInfo.m_Self != null){
					foreach (SmallHexAgonObj obj in MenuInfo.m_Self.m_MenuBtns) {
						if (obj.m_Type == SmallHexAgonObj.TYPE.FRIEND) {
							g_CountObjList.Add ( type, Create (count, obj.gameObject.transform, new Vector3(40, 50,-10),false) );
							break;
						}
					}
				}
				break;
			case	CountType.MAINWND_ITEM:
				if(MainWnd.m_Self != null){
					foreach (MainWndListObj obj in MainWnd.m_Self.m_MenuBtns) {
						if (obj.m_Type == MainWndListObj.TYPE.ITEM) {
							g_CountObjList.Add ( type, Create (count, obj.transform, new Vector3(100, 35,-2),false) );
							break;
						}
					}
				}
				break;
			case	CountType.MAINWND_GIFT:
				if(MainWnd.m_Self != null){
					foreach (MainWndListObj obj in MainWnd.m_Self.m_MenuBtns) {
						if (obj.m_Type == MainWndListObj.TYPE.GIFTBOX) {
							g_CountObjList.Add ( type, Create (count, obj.transform, new Vector3(100, 35,-2),false) );
							break;
						}
					}

				}
				break;
			case	CountType.MAINWND_ACTIVITY:
				if(MainWnd.m_Self != null){
					foreach (MainWndListObj obj in MainWnd.m_Self.m_MenuBtns) {
						if (obj.m_Type == MainWndListObj.TYPE.EVENT) {
							g_CountObjList.Add ( type, Create (count, obj.transform, new Vector3(100, 35,-2),false) );
							break;
						}
					}
				}
				break;
			case	CountType.MAINWND_GUILD:
				if(MainWnd.m_Self != null){
					foreach (MainWndListObj obj in MainWnd.m_Self.m_MenuBtns) {
						if (obj.m_Type == MainWndListObj.TYPE.GUILD) {
							g_CountObjList.Add ( type, Create (count, obj.transform, new Vector3(100, 35,-2),false) );
							break;
						}
					}
				}
				break;
			case	CountType.MENU_HERO:
				// Menu badges index MainScreen.self.m_MenuBtn directly: 0 is main, 1 map, 2 hero
				// and 5 info.
				g_CountObjList.Add ( type, Create (count, MainScreen.self.m_MenuBtn[2].transform, new Vector3(40, 40,-15),false) );
				break;
			case	CountType.MENU_MAIN:
				g_CountObjList.Add ( type, Create (count, MainScreen.self.m_MenuBtn[0].transform, new Vector3(40, 40,-15),false) );
				break;
			case	CountType.MENU_SOCIAL:
				// No badge is created for this type, so this call adds nothing.
				break;
			case	CountType.HEROWND_MENU:
				if(HeroMenuWnd.m_Self != null){
					// Always shown as the red dot (-2) at scale 0.9, whatever count was passed.
					g_CountObjList.Add ( type, Create (-2,HeroMenuWnd.m_Self.m_Btns[7].transform, new Vector3(45, 60,-15),false,0.9f) );
				}
				break;
			case	CountType.MAINWND_LIKE:
				// Shows the player's interactive count instead of count, and only while MainWnd.m_Self
				// exists.
				if(MainWnd.m_Self != null){
					g_CountObjList.Add ( type, Create (GData.PlayerParams.GetInteractive(), MainWnd.m_Self.m_LikeBtn.transform, new Vector3(25,45, -15),false,0.9f));
				}
				break;
			case	CountType.MENU_MAP:
				g_CountObjList.Add ( type, Create (count, MainScreen.self.m_MenuBtn[1].transform, new Vector3(40, 40,-15),false) );
				break;
			case	CountType.MAPPOINT_PVP:
				if(MapWnd2.m_Self != null){
					CountObj TempObj = Create (count, MapWnd2.m_Self.m_MapPointArea, new Vector3(-345, -175,-10),false);
					g_CountObjList.Add ( type, TempObj );
				}
				break;
			case	CountType.MENU_INFO:
				g_CountObjList.Add ( type, Create (count, MainScreen.self.m_MenuBtn[5].transform, new Vector3(10, 40,-15),false) );			
				break;
			case	CountType.FRIEND_UNACCEPT:
				// Attached to the friend window's check button through MainScreen, with no
				// visibility test.
				g_CountObjList.Add ( type, Create (count, MainScreen.self.m_FriendWnd.m_CheckFriendBtn.transform, new Vector3(77, 27,-10),false) );
				break;
			case	CountType.PVP_GET_REWARD:
				if(PvPWnd.m_Self != null){
					g_CountObjList.Add ( type, Create (count, PvPWnd.m_Self.m_GetRewardBtn.transform, new Vector3(80, 50,-10),false,0.9f) );			
				}
				break;
			case	CountType.GUILD_APPLY:
				if(GuildMemberWnd.m_Self != null){
					g_CountObjList.Add ( type, Create (count, GuildMemberWnd.m_Self.m_ChangeWndTypeBtn.gameObject.transform, new Vector3(45, 45,-9),false,0.9f) );			
				}
				break;
			case    CountType.QUEST_DAILY:
				// Quest tab badges are created only while the quest list is active in the
				// hierarchy; each type maps to a fixed index in m_QuestBtns, 0 to 5 in enum order.
				if(MainScreen.self.m_QuestWndList.gameObject.activeInHierarchy == true){
					g_CountObjList.Add ( type, Create (count, MainScreen.self.m_QuestWndList.m_QuestBtns[0].transform, new Vector3(70, 60,-30),false) );
				}
				break;

			case    CountType.QUEST_ACTIVITY:
				if(MainScreen.self.m_QuestWndList.gameObject.activeInHierarchy == true){
					g_CountObjList.Add ( type, Create (count, MainScreen.self.m_QuestWndList.m_QuestBtns[1].transform, new Vector3(70, 60,-30),false) );
				}
				break;

			case    CountType.QUEST_MAIN:
				if(MainScreen.self.m_QuestWndList.gameObject.activeInHierarchy == true){
					g_CountObjList.Add ( type, Create (count, MainScreen.self.m_QuestWndList.m_QuestBtns[2].transform, new Vector3(70, 60,-30),false) );
				}
				break;

			case    CountType.QUEST_SUB:
				if(MainScreen.self.m_QuestWndList.gameObject.activeInHierarchy == true){
					g_CountObjList.Add ( type, Create (count, MainScreen.self.m_QuestWndList.m_QuestBtns[3].transform, new Vector3(70, 60,-30),false) );
				}
				break;
			case    CountType.QUEST_ACHIEVEMENT:
				if(MainScreen.self.m_QuestWndList.gameObject.activeInHierarchy == true){
					g_CountObjList.Add ( type, Create (count, MainScreen.self.m_QuestWndList.m_QuestBtns[4].transform, new Vector3(70, 60,-30),false) );
				}
				break;
			case    CountType.QUEST_BK_EVENT:
				if(MainScreen.self.m_QuestWndList.gameObject.activeInHierarchy == true){
					g_CountObjList.Add ( type, Create (count, MainScreen.self.m_QuestWndList.m_QuestBtns[5].transform, new Vector3(70, 60,-30),false) );
				}
				break;

			case    CountType.GIFT_BOX_MAIL:
				if(GiftBoxWnd.m_Self != null){
					g_CountObjList.Add ( type, Create (count, GiftBoxWnd.m_Self.m_MailBtn.transform, new Vector3(30, 30,-10),false) );
				}
				break;
			case    CountType.MAPPOINT_HITWALL_MENU:
				if(HitWallWnd.m_Self != null){
					g_CountObjList.Add ( type, Create (count, HitWallWnd.m_Self.m_SkillAssignBtn.transform, new Vector3(100, 100,-1),false) );
				}
				break;
			// Every named CountType has its own case, so only values outside the enum land here,
			// and they add nothing.
			default:
				break;
			}
		}
	}
}
