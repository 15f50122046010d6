/*
 * Implements the top-left back button as a stack of window pairs. Callers push a (parent, child)
 * pair with AddWnd, and PlayBack pops the newest pair. It passes the child to PlayBackInner with
 * bShow false, so that window is hidden or destroyed, and then passes the parent with bShow true,
 * so that window is shown again or rebuilt. PlayBackInner is one large switch that knows, for each
 * BackBtnType, which singleton window (a GeneralWnd<T>.m_Self, a static m_Self or a MainScreen
 * field) to touch and how. Some cases push a pair back or clear the whole stack while a pop is in
 * progress. A separate record list keeps every type pushed since the last ClearWnd, and
 * UnloadUnuse reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/*
 *  使用方法
 *  
 *  1.加入一個 BackKeys.BackBtnType. 將新的wnd 加入此類別
 *  2.直接 MainScreen.self.m_BackKeys.AddWnd(parent,child) 
 *    註:參數都是BackKeys.BackBtnType.類別
 */

/// <summary>
/// 左上角的後退鍵
/// </summary>
public class BackKeys : MonoBehaviour 
{
    //---Back Btn Type---
    public enum BackBtnType
    {
        #region Main Screen
        /// <summary>
        /// Main-screen windows use 1 to 9. Later groups start at 1001, 2001, 3001, 4001, 5001 and
        /// 6001. Every member has a distinct value, so each case label in PlayBackInner matches
        /// exactly one member.
        /// </summary>
        MAIN_WND = 1,
        DAILY_GIFT_WND = 2,
        ADVENTURE_WND = 3,
        ADVENTURE_SET_WND = 4,
        WORKSHOP_WND = 5,
        CHANGE_MAIN_HERO_WND = 6,
        WEEKLY_GIFT_WND = 7,
        MENU_INFO = 8,
        RULE_OBJ = 9,
        #endregion

        #region Map Screen
        /// <summary>
        /// The map group runs on from 1001 through the casino, PvP, activity, PvE, point-collection
        /// and boss-fight entries up to 1051. The challenge entries further down continue it at
        /// 1052 to 1055.
        /// </summary>
        MAP_WND_LIST = 1001,
        MAP_AREA_WND = 1002,
        MAP_WND = 1003,
        MAP_WND_NOW = 1004,
        MAP_ITEMLIST_WND = 1005,
        MAP_INFO_WND = 1006,
        MAP_CHALLENGE_AREA = 1007,
        MAP_STAGE_POINT_AREA = 1008,
        MAP_CHAPTER_SELECT_WND = 1009,
        #endregion

        #region CASINO
        /// <summary>
        /// The casino entries have two kinds of handlers. CASINO_BET_TARGET,
        /// CASINO_COMPETITIONEVENT and CASINO_RESULT only affect the live CasinoWnd when they are
        /// popped as children. CASINO_WND itself rebuilds the map before it is destroyed.
        /// </summary>
        CASINO_WND = 1010,
        CASINO_BET_TARGET = 1011,
        CASINO_BET_NUM = 1012,
        CASINO_RESULT = 1013,
        CASINO_REVIEW = 1014,
        CASINO_SHOP = 1015,

        CASINO_HISTORY = 1016,
        CASINO_TOPEIGHTREVIEW = 1017,
        CASINO_COMPETITIONEVENT = 1018,        
        #endregion

        #region PVP
        PVP_WND = 1019,
        PVP_WND_EDIT_MYTEAM = 1020,
        PVP_WND_EDIT_BATTLE_TEAM = 1021,
        PVP_WND_SHOP = 1022,
        PVP_WND_REVIEW = 1023,
        #endregion 

        #region ACTIVITY
        ACTIVITY_MAP_WND = 1024,
        ACTIVITY_MAP_RULE = 1025,
        ACTIVITY_MAP_RANKING = 1026,
        ACTIVITY_MAP_RANKING_ALL = 1027,
        ACTIVITY_MAP_CHANGE_BONUS = 1028,
        ACTIVITY_MAP_AREA = 1029,
        #endregion 

        #region PVE
        PVE_WND = 1030,
        PVE_CHOOSE_GUILDMEMBER_WND = 1031,
        PVE_EDITTEAM_WND = 1032,
        PVE_SHOP_WND = 1033,
        #endregion

        #region POINTCOLLECTION
        POINTCOLLECTION_WND = 1034,//點數競賽的地圖
        POINTCOLLECTION_RULE = 1035,//點數競賽的規則
        POINTCOLLECTION_RANKING = 1036,//點數競賽的世界排名
        POINTCOLLECTION_RANKING_ALL = 1037,//點數競賽的世界完整排名
        POINTCOLLECTION_CHANGE_BONUS = 1038,//點數競賽的世界獎勵兌換
        POINTCOLLECTION_READY = 1039,
        #endregion

        #region BOSSFIGHT
        BOSSFIGHTWND = 1040,//頭目戰的地圖
        BOSSFIGHT_RULE = 1041,//頭目戰的規則
        BOSSFIGHT_UNFOLD = 1042,//頭目戰的關卡
        BOSSFIGHT_CHALLANGE = 1043,//頭目戰的挑戰
        BOSSFIGHT_RANKING = 1044,//頭目戰的世界排名
        BOSSFIGHT_RANKING_ALL  = 1045,//頭目戰的世界完整排名                       
        BOSSFIGHT_GUILDRANK = 1046,//頭目戰的公會領先榜
        BOSSFIGHT_REPORT = 1047,//頭目戰的戰報
        BOSSFIGHT_CHANGE_BONUS = 1048 ,
        BOSS_REPORTWND = 1049,//頭目戰通用戰報(與好友比較用)
        BOSS_FRIEND_WND = 1050,
        BOSS_CHOICE_FRIENDHERO = 1051,
        #endregion 

        #region HeroWnd
        HERO_WND = 2001,
        HERO_MENU_WND = 2002,
        HERO_LEVEL_UP_WND = 2003,
        HERO_MELTING_POT_WND=2004,
        HERO_RANK_UP_WND= 2005,
        HERO_SORT_WND=2006,
        HERO_EXPLODE_WND= 2007,
        HERO_RANK_UP_AWAKENING_WND= 2008,
        PARTY_WND = 2009,
        HERO_SORT_NEW=2010,
        HERO_EFFECT_SPEC = 2011,

        #region Princess 
        /// <summary>
        /// The princess and medal entries are nested inside the HeroWnd region but keep consecutive
        /// numbers 2012 to 2019. The region nesting is only a source-layout grouping and does not
        /// affect the values.
        /// </summary>
        PRINCESS_WND=2012,
        PRINCESS_QUEST_WND = 2013,
        PRINCESS_ANI_WND= 2014,
        #endregion

        #region MADEL
        INTERACTIVE_WND= 2015,
		INTERACTIVE_GIFT_WND = 2016,
		INTERACTIVE_STORY_REVIEW_WND = 2017,
		MADEL_COLLECTION_WND=2018,
        PEACH_TREE_WND = 2019,
        #endregion 

        #region Equip 
        EQUIP_WND=2020,
        EQUIP_WND_VER2 = 2021,
        EQUIP_UPGRADE_WND=2022,
        EQUIP_CHANGE_WND=2023,
        EQUIP_CHANGE_WND_VER2 = 2024,
        DRAW_EQUIP_BUFF_WND=2025,
        DRAW_EQUIP_BUFF_ANIM=2026,
        #endregion

        /// <summary>
        /// These three entries close the HeroWnd range at 2029. Their handlers only act on hide:
        /// each destroys its own GeneralWnd singleton when it is popped as a child.
        /// </summary>
        INJECT_SKILL_WND = 2027,
        ITEM_APPOINT_WND = 2028,
        HERO_APPOINT_WND = 2029,
        #endregion

        #region ShopWnd 
        /// <summary>
        /// Several shop entries, such as SHOP_WND and DRAW_CARD_MENU, share this range. Only the
        /// ones with a case label in PlayBackInner do anything when popped. A type with no case
        /// label passes through the switch with no effect.
        /// </summary>
        SHOP_WND = 3001,
        DRAW_CARD_WND = 3002,
        DRAW_CARD_ANIM = 3003,
        DRAW_CARD_ANIM_INNER = 3004,
        DRAW_ITEM_ANIM = 3005,
        BUY_SHOP_WND = 3006,
        SELECT_NUM_WND = 3007,
        RECOVER_AP_WND = 3008,
        DRAW_CARD_MENU= 3009,
        DRAW_ITEM_MENU = 3010,
        BUY_POINT_WND = 3011,
        CHARM_SHOP_WND = 3012,
        SHOP_STREET_WND = 3013,
        #endregion 

        #region RewardWnd 
        REWARD_WND=4001,
        #endregion 

        #region AlertHeroSelect
        ALERT_HERO_SELECT = 5001,
        FRIEND_SELECT = 5002,
        ITEM_SELECT = 5003,
        #endregion 

        #region Quest 
        QUEST_LIST_WND = 6001,
        QUEST_WND = 6002,
        QUEST_WND_QUEST_TIP = 6003,
        QUEST_WND_ITEM_TIP = 6004,
        EVENTBOOKWND=6005,
        EVENTBOOK_MAIN_DATA=6006,
        WORKSHOP_MENU_WND = 6007,
        MAIL_WND = 6008,
        MAIL_WND_READ_OBJ = 6009,
        MAIL_WND_WRITE_OBJ = 6010,
        #endregion
        #region VientianeBook
        VIENTIANEBOOK_WND =6011,
        RANDOMSHOP_WND=6012,
        COLLECTIONHERO_WND=6013,
        VIENTIANEBOOKLittleTitle_WND=6014,
        #endregion
        #region RankingBoard 排名榜
        RANKINGBOARD_WND = 6015,    
        RANKINGSORT_WND = 6016,//現在還有副官排序、戰力排序和特殊排序
        ALLRANKING_WND = 6017,
        PVPRANKING_WND = 6018,
        #endregion
        /// <summary>
        /// EVENT_WMD sits between the ranking-board and guild groups at 6019. Its handler uses the
        /// GeneralWnd&lt;EventWnd&gt; singleton.
        /// </summary>
        EVENT_WMD = 6019,
        SOCIAL_MENU_WND = 6020,
        
        #region Guild 
        GUILD_WND=6021,
        GUILD_MEMBER_WND=6022,
        GUILD_MONEY_TREE_WND=6023,
        GUILD_MISSION_WND = 6024,
        GUILD_MISSION_STATUS = 6025,
        GUILD_MISSION_EDIT = 6026,
        GUILD_WORKSHOP_WND=6027,
        GUILD_WORKSHOP_MENU_WND=6028,
        GUILD_WORKSHOP_ITEM_WND=6029,
        GUILD_LIST_WND = 6030,
        GUILD_DETAIL = 6031,
        #endregion

        #region Friend 
        FRIEND_WND=6032,
        FRIEND_DATA_TIP_BY_FRIEND_WND = 6033,
        FRIEND_DATA_TIP_BY_INVITE_FRIEND_BATTLE_WND = 6034,
        INVITE_FRIEND_BATTLE_WND = 6035,
        #endregion 

        #region Item
        ITEM_MENU = 6036,
        GIFT_BOX_WND = 6037,
        ITEM_DATA_WND = 6038,
        ITEM_TIP_WND = 6039,
        ITEM_DROP_WND = 6040,
        #endregion

        #region Combine
        COMBINE_WND = 6041,
        COMBINEITEM_VIEW = 6042,
        COMBINEHEROVIEW = 6043,
        COMBINEAFTERCHOICE = 6044,
        COMBINECHOICEHERO = 6045,
        COMBINELIMITHEROVIEW = 6046,
        #endregion

        ANNOUNCE_WND = 6047,
        VARIOUS_INFO_WND = 6048,
        SYSTEM_SETTING_LIST = 6049,
        SYSTEM_SETTING_WND = 6050,
        HELP_WND = 6051,
        BATTLE_MENU = 6052,
        BATTLE_HELP = 6053,
        BATTLE_SKILL_HELP = 6054,
        ITEM_MELTING_POT_WND = 6055,
        /// <summary>
        /// Although these four challenge entries are written among the 6000-range members, their
        /// values are 1052 to 1055. That places them numerically right after BOSS_CHOICE_FRIENDHERO
        /// in the map group.
        /// </summary>
        CHALLENGEWND = 1052,
        CHALLENGEWND_REWARDWND= 1053,
        CHALLENGEWND_MISSIONWND = 1054,
        CHALLENGEWND_RULEWND = 1055,
        #region HIT_WALL
        HIT_WALL_WND = 6056,
        HIT_WALL_RULE = 6057,        
        HIT_WALL_SKILL_ASSIGN_WND = 6058,
        HIT_WALL_RANKING_ALL = 6059,
        HIT_WALL_RANKING = 6060,
        HIT_WALL_CHANGE_BONUS = 6061,
        HIT_WALL_BUY_SKILLPOINT = 6062,
        #endregion

        #region IMMEDIATE
        IMMEDIATE_WND = 6063,
        IMMEDIATE_RULE = 6064,
        IMMEDIATE_SKILL_ASSIGN_WND = 6065,
        IMMEDIATE_RANKING = 6066,
        IMMEDIATE_RANKING_ALL = 6067,
        IMMEDIATE_CHANGE_BONUS = 6068,
        IMMEDIATE_EDIT_TEAM = 6069,
        #endregion

        QUEST_FB_WND = 6070,
        /// <summary>
        /// NULL is the highest value and acts as the "nothing" answer from GetChildType and
        /// GetParentype when the stack is empty. It has no case in PlayBackInner, so popping a pair
        /// whose parent is NULL only closes the child. The WEEKLY_GIFT_WND handler relies on this.
        /// </summary>
        NULL = 6071        
    }
    //---End Back Btn Type---
    public static BackKeys self;
    /// <summary>
    /// The button that is shown whenever at least one pair is on the stack. It is hidden again by
    /// ClearWnd, RemoveOneWnd or PlayBack once nothing is left to go back to.
    /// </summary>
    public UIButton m_BackBtn;
    /// <summary>
    /// The sprite whose atlas icon Start picks according to the country checks in GData.
    /// </summary>
    public UISprite m_BackPic;
    /// <summary>
    /// Parent half of the back stack. Index i here pairs with index i in m_childList, and the last
    /// index is the top that PlayBack and the getters read. Every method that changes one list
    /// changes the other in the same call.
    /// </summary>
    List<BackKeys.BackBtnType> m_parentList = new List<BackKeys.BackBtnType>();
    /// <summary>
    /// Child half of the back stack. It holds the window that was opened on top of the parent at
    /// the same index and is closed first when that pair is popped.
    /// </summary>
    List<BackKeys.BackBtnType> m_childList = new List<BackKeys.BackBtnType>();
	
	/// <summary>
	/// Every type passed to AddWnd is appended here, two entries per call. Only ClearWnd empties
	/// it, so popping pairs with PlayBack or RemoveOneWnd leaves it unchanged. Its length divided
	/// by two is therefore the number of AddWnd calls since the last clear.
	/// </summary>
	List<BackKeys.BackBtnType> m_RecordList = new List<BackKeys.BackBtnType>();

    /// <summary>
    /// Wires the button and chooses its artwork once, when Unity first enables the component.
    /// PlayBack takes a GameObject argument, so it fits the NGUI onClick delegate directly.
    /// </summary>
    void Start() 
    {
        UIEventListener.Get(m_BackBtn.gameObject).onClick += PlayBack;
        // The JP and TI checks come first and are exclusive. Any other country falls through to
        // the default "back_btn_n" sprite from the same "ui_common01" atlas.
        if (GData.CheckCountry_JP())
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_JP", "ui_common01", true);
        }
        else if(GData.CheckCountry_TI())
        {            
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_TI", "ui_common01", true);
        }
        else
        {
            m_BackPic.LoadAndSetIconExbyAtlas("back_btn_n", "ui_common01", true);
        }
    }

    /// <summary>
    /// Pushes one (parent, child) pair: the parent is the window PlayBack will restore and the
    /// child is the one it will close. Duplicates are allowed, so pushing the same pair twice needs
    /// two back presses to unwind. The button is shown even if it was hidden.
    /// </summary>
    public void AddWnd(BackKeys.BackBtnType parentWnd, BackKeys.BackBtnType childWnd)
    {
        m_parentList.Add(parentWnd);
        m_childList.Add(childWnd);
		// Both types are also logged in m_RecordList, which is what makes UnloadUnuse count in
		// pairs.
		m_RecordList.Add(parentWnd);
		m_RecordList.Add(childWnd);
        m_BackBtn.gameObject.SetActive(true);
    }

	/// <summary>
	/// Decides from the history since the last ClearWnd and from the current stack depth. The
	/// checks run in a fixed order and the first match wins. An invite-friend-battle data tip in
	/// the record forces false even if HERO_WND or MAP_WND is also recorded. Otherwise either of
	/// those forces true. Failing both, the method returns true when at least two AddWnd calls are
	/// recorded or two pairs are still stacked.
	/// </summary>
	public bool UnloadUnuse()
	{
		if (m_RecordList.Contains(BackKeys.BackBtnType.FRIEND_DATA_TIP_BY_INVITE_FRIEND_BATTLE_WND))
		{
			return false;
		}
		if (m_RecordList.Contains(BackKeys.BackBtnType.HERO_WND))
		{
			return true;
		}
		if (m_RecordList.Contains(BackKeys.BackBtnType.MAP_WND))
		{
			return true;
		}
		// Each AddWnd adds two record entries, so Count / 2 is the number of pushes. Example: one
		// AddWnd(MAIN_WND, QUEST_LIST_WND) gives 2 / 2 = 1 with one stacked pair, so the result is
		// false. After a second push, 4 / 2 = 2 gives true, and it stays true even if one pair is
		// then popped, because the record is not trimmed.
		if (m_RecordList.Count / 2 >= 2 || m_parentList.Count >= 2)
		{
			return true;
		}
		return false;
	}


    /// <summary>
    /// Drops the top pair without calling PlayBackInner, so no window is hidden, destroyed or
    /// reopened. It is safe on an empty stack because each list is checked before RemoveAt.
    /// </summary>
    public void RemoveOneWnd()
    {
        if(m_parentList.Count > 0)
            m_parentList.RemoveAt(m_parentList.Count - 1);
        if(m_childList.Count > 0)
            m_childList.RemoveAt(m_childList.Count - 1);
        // Visibility here is based on the child list, while PlayBack and GetCount use the parent
        // list. Both lists shrink together, so they give the same answer.
        m_BackBtn.gameObject.SetActive((m_childList.Count >= 1));
    }
    
    /// <summary>
    /// Empties the stack and the history together and hides the button. It does not close any
    /// windows. The map area handlers call it in the middle of a PlayBack to start a fresh back
    /// history.
    /// </summary>
    public void ClearWnd()
    {
        m_parentList.Clear();
        m_childList.Clear();
		m_RecordList.Clear();
        m_BackBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the number of stacked pairs, counted from the parent list, so 0 means the back
    /// button has nothing to do.
    /// </summary>
    public int GetCount()
    {
        return m_parentList.Count;
    }

    /// <summary>
    /// Peeks at the top child without popping. The emptiness test uses the parent list and the read
    /// uses the child list, which works because AddWnd and the pop methods keep both lists the same
    /// length.
    /// </summary>
    public BackKeys.BackBtnType GetChildType()
    {
        if (m_parentList.Count <= 0)
        {
            return BackKeys.BackBtnType.NULL;
        }
        return m_childList[m_childList.Count - 1];
    }

    /// <summary>
    /// Peeks at the top parent. On an empty stack it returns NULL instead of throwing, mirroring
    /// GetChildType.
    /// </summary>
    public BackKeys.BackBtnType GetParentype()
    {
        if (m_parentList.Count <= 0)
            return BackKeys.BackBtnType.NULL;
        else
            return m_parentList[m_parentList.Count - 1];
    }

    /// <summary>
    /// 為了給一般wnd 自行呼叫
    /// </summary>
    public void PlayBackFunc()
    {
        // Lets a window's own close button run the same pop as a press on the back button. The
        // null argument matches what the NGUI click handler would pass.
        PlayBack(null);
    }

    /// <summary>
    /// 播放後退的方法
    /// </summary>
    /// <param name="go"></param>
    public void PlayBack(GameObject go = null)
    {
        // While NetworkTask has a connection in progress (m_Connecting is non-null), the press is
        // ignored and the stack stays as it is. This keeps a window from being torn down while its
        // request is still pending.
        if (TELRELIN.NetworkTasks.NetworkTask.m_Connecting != null)
            return;
        if (m_parentList.Count <= 0)
            return;
        //原本應該是MainScreen.self.m_BackKeys.m_parentList.Count，但是有鎮購了就會變成0，所以indexOutOfException
        int nBackWndIndex = m_parentList.Count - 1;
        // The index is the top of the stack, computed once before anything is removed. Both
        // removals below use it, so the child and the parent come from the same pair.
        if(nBackWndIndex < 0)
            return;

        // 新手檢查
        if (null != NewHandWnd.m_Self
            && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 43)
        {
            // During the tutorial step whose current group value is 43, the pop is refused while
            // the party alert reports an empty hero slot. Outside that step, or with no
            // AlertPartyWnd open, this check has no effect.
            if (null != GeneralWnd<AlertPartyWnd>.m_Self
                && GeneralWnd<AlertPartyWnd>.m_Self.CheckHeroEmpty()
                )
            {
                return;
            }
        }

        bool bIsChildOK = false;
        bool bIsParentOK = false;
        BackKeys.BackBtnType childBtnType = BackKeys.BackBtnType.NULL;
        BackKeys.BackBtnType parentBtnType = BackKeys.BackBtnType.NULL;
        // Both halves are taken off the stack before either handler runs. A handler that calls
        // AddWnd, ClearWnd or PlayBack therefore sees the stack without this pair. For example, a
        // recursive PlayBack from HERO_MENU_WND pops the next-older pair, not this one again.
        if (m_childList.Count > nBackWndIndex)
        {
            childBtnType = m_childList[nBackWndIndex];
            m_childList.RemoveAt(nBackWndIndex);
            bIsChildOK = true;
        }

        if (m_parentList.Count > nBackWndIndex)
        {
            parentBtnType = m_parentList[nBackWndIndex];
            m_parentList.RemoveAt(nBackWndIndex);
            bIsParentOK = true;
        }

        // Closing the child before restoring the parent means the newer window is already hidden
        // or gone when the older one is shown or rebuilt. Handlers such as CHALLENGEWND and
        // CASINO_WND reopen the map on hide, before their parent runs.
        if (bIsChildOK)
            PlayBackInner(childBtnType, false);
        if (bIsParentOK)
            PlayBackInner(parentBtnType, true);

        // This runs after both handlers, so it reflects any pair they pushed back (COMBINE_WND,
        // QUEST_LIST_WND, WEEKLY_GIFT_WND) or any clear they did (map area cases). In both
        // situations the button ends up matching the real stack depth.
        m_BackBtn.gameObject.SetActive((m_parentList.Count > 0));
    }

    /// <summary>
    /// Applies one direction of a pop to one window type. bShow false means the type was the popped
    /// child and should go away; bShow true means it was the popped parent and should come back.
    /// Many cases act in only one direction. Types without a case label do nothing.
    /// </summary>
    void PlayBackInner(BackKeys.BackBtnType btnType, bool bShow)
    {        
        switch (btnType)
        {            
            #region MainScreen
            case BackKeys.BackBtnType.MAIN_WND:                
                // If the main window is gone and needs to be shown, MainScreen reopens it.
                // Otherwise the existing instance is told to show or hide through ObjShow.
                if(GeneralWnd<MainWnd>.m_Self == null && bShow == true)
                    MainScreen.self.OpenMainWnd(null);
                else
                    GeneralWnd<MainWnd>.m_Self.ObjShow(bShow);
                break;

            // The daily gift and adventure windows follow the same pattern. On show, an existing
            // MainScreen instance is revealed, or the window is reopened if it was destroyed. On
            // hide, the instance is destroyed immediately instead of merely hidden, so the next
            // show rebuilds it.
            case BackKeys.BackBtnType.DAILY_GIFT_WND:
                if(bShow == true)
                {
                    if(MainScreen.self.m_DailyGiftWnd != null)
                        MainScreen.self.m_DailyGiftWnd.ObjShow(true);
                    else
                        MainScreen.self.OpenDailyGiftWnd();
                }
                else
                {
                    if (MainScreen.self.m_DailyGiftWnd != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_DailyGiftWnd.gameObject);
                }
                break;
            // The rule object is only ever torn down when popped as a child. Restoring it as a
            // parent does nothing.
            case BackKeys.BackBtnType.RULE_OBJ:
                if(GeneralWnd<GuildMoneyTreeRuleObj>.m_Self != null && bShow == false)
                    GeneralWnd<GuildMoneyTreeRuleObj>.DestroyWnd();
                break;
            case BackKeys.BackBtnType.MENU_INFO:
                // MenuInfo is opened only when no instance exists, so a show never creates a
                // second copy. A hide destroys the object immediately.
                if(bShow == true)
                {
                    if(GeneralWnd<MenuInfo>.m_Self == null)
                        MainScreen.self.OpenMenuObj(null);
                }
                else
                {
                    if(GeneralWnd<MenuInfo>.m_Self != null)
                        GameObject.DestroyImmediate(GeneralWnd<MenuInfo>.m_Self.gameObject);
                }
                break;    
            case BackKeys.BackBtnType.ADVENTURE_WND:
                if(bShow == true)
                {
                    if(MainScreen.self.m_AdvantureWnd != null)
                        MainScreen.self.m_AdvantureWnd.ObjShow(true);
                    else
                        MainScreen.self.OpenAdvantureWnd();
                }   
                else
                {
                    if(MainScreen.self.m_AdvantureWnd != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_AdvantureWnd.gameObject);
                }
                break;
            // Only the hide direction is handled. DestroyWnd is called without first checking for
            // an instance.
            case BackKeys.BackBtnType.ADVENTURE_SET_WND:
                if(bShow == false)
                {
                    GeneralWnd<AdvantureSetWnd>.DestroyWnd();
                }
                break;

            // A missing workshop window is reopened with this BackKeys GameObject as the argument
            // to OpenWorkShopWnd.
            case BackKeys.BackBtnType.WORKSHOP_WND:
                if(bShow == true)
                {
                    if(GeneralWnd<WorkShopWnd>.m_Self != null)
                        GeneralWnd<WorkShopWnd>.m_Self.ObjShow(true);
                    else
                        MainScreen.self.OpenWorkShopWnd(gameObject);
                }
                else
                {
                    if(GeneralWnd<WorkShopWnd>.m_Self != null)
                        GeneralWnd<WorkShopWnd>.DestroyWnd();
                }                
                break;

            // Unlike the neighbouring windows, the change-main-hero window is not reopened when it
            // is missing: show only reveals an existing instance.
            case BackKeys.BackBtnType.CHANGE_MAIN_HERO_WND:
                if(bShow == true)
                {
                    if(MainScreen.self.m_ChangeMainHeroWnd != null)
                        MainScreen.self.m_ChangeMainHeroWnd.ObjShow(true);
                }
                else
                {
                    if(MainScreen.self.m_ChangeMainHeroWnd != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_ChangeMainHeroWnd.gameObject);
                }
                break;

            case BackKeys.BackBtnType.WEEKLY_GIFT_WND:
                if (bShow == true)
                {
                    // Restoring the weekly gift as a parent pushes a new pair (NULL,
                    // WEEKLY_GIFT_WND), so the next back press closes it. The NULL parent then
                    // falls through the switch with nothing to restore.
                    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.WEEKLY_GIFT_WND);
                }
                else
                {
                    GeneralWnd<WeeklyGiftWnd>.DestroyWnd();
                }                
                break;
            #endregion

            #region Boss頭目戰
            // When restored as a parent, this case removes the friend hero-select window and
            // re-enables the invite panel of the party alert's party object. It acts only if the
            // hero-select window still exists.
            case BackKeys.BackBtnType.BOSS_CHOICE_FRIENDHERO:
                if(bShow)
                {
                    if (null != GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.m_HeroSelectWnd)
                    {
                        GameObject.DestroyImmediate(GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.m_HeroSelectWnd.gameObject);
                        GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.m_InviteFriendBattleWnd.gameObject.SetActive(true);
                    }
                }                
                break;
            case BackKeys.BackBtnType.INVITE_FRIEND_BATTLE_WND:
                // Popping the invite window as a child routes through its own ReturnBtn handler
                // instead of destroying it directly.
                if (!bShow && GeneralWnd<InviteFriendBattleWnd>.m_Self != null)
                {
                    GeneralWnd<InviteFriendBattleWnd>.m_Self.ReturnBtn(null);
                }
                break;

            case BackKeys.BackBtnType.CHALLENGEWND:
                if(bShow)
                {
                    if(GeneralWnd<ChallengeWnd>.m_Self != null)
                        GeneralWnd<ChallengeWnd>.m_Self.gameObject.SetActive(true);
                }
                else
                {
                    // Page 1 is set before the map is reopened, so OpenMapWndInner builds the
                    // first page. The challenge window is destroyed only after the map is back.
                    MapWnd2.m_NowPage = 1;
                    MainScreen.self.OpenMapWndInner(true, false);
					GeneralWnd<ChallengeWnd>.DestroyWnd();
                }
                break;

            // The three challenge sub-panels share one handler: popping any of them as a child
            // closes every sub-panel on the challenge window.
            case BackKeys.BackBtnType.CHALLENGEWND_REWARDWND:
            case BackKeys.BackBtnType.CHALLENGEWND_MISSIONWND:
            case BackKeys.BackBtnType.CHALLENGEWND_RULEWND:
                if(bShow == false)
                    GeneralWnd<ChallengeWnd>.m_Self.CloseShowAllTypeWnd();
                break;

            // When this area is restored as a parent, its challenge-area object on MapWnd2 is
            // switched off instead of on.
            case BackKeys.BackBtnType.MAP_CHALLENGE_AREA:
                if(bShow)
                {
                    GeneralWnd<MapWnd2>.m_Self.m_AllChallengeArea.SetActive(false);
                }
                break;
            
            case BackKeys.BackBtnType.BOSSFIGHTWND:
                if(bShow)
                {
                    // With no boss-fight window in memory, a C2M_GetBossFightData packet is posted
                    // instead of building the window locally. An existing window is reset instead.
                    if(GeneralWnd<BossFightWnd>.m_Self == null)
                    {
                        C2M_GetBossFightData sendData = new C2M_GetBossFightData();
                        TELRELIN.NetworkTasks.NetworkTask.PostPacket(sendData);
                    }
                    else
                        GeneralWnd<BossFightWnd>.m_Self.Reset();
                }
                else
                {
                    // The boss-fight close mirrors CHALLENGEWND: map page 1, reopen the map, then
                    // destroy the boss-fight window.
                    MapWnd2.m_NowPage = 1;
                    MainScreen.self.OpenMapWndInner(true, false);
					GeneralWnd<BossFightWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.COMBINE_WND:
                if (bShow == true)
                {
                    if (null != GeneralWnd<CombineWnd>.m_Self)
                    {
                        // Restoring the combine window re-registers it under ITEM_MENU, so the
                        // back button stays live. The window is then put back into MAINSCREEN mode
                        // with its button list hidden.
                        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.COMBINE_WND);
                        GeneralWnd<CombineWnd>.m_Self.m_CombineBtnList.SetActive(false);
                        GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.MAINSCREEN);
                    }
                }                
                break;
            case BackKeys.BackBtnType.COMBINEAFTERCHOICE:
                if (bShow == true)
                {
                    if (null != GeneralWnd<CombineWnd>.m_Self)
                    {
                        // The mode restored follows the window's m_ChoiceType. CHOICEHERO and
                        // AFTERCHOICE map to the matching CombineType, and any other choice type
                        // leaves the mode unchanged.
                        if (CombineWnd.ChoiceWndType.CHOICEHERO == GeneralWnd<CombineWnd>.m_Self.m_ChoiceType)
                            GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.CHOICEHERO);
                        else if (GeneralWnd<CombineWnd>.m_Self.m_ChoiceType == CombineWnd.ChoiceWndType.AFTERCHOICE)
                            GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.AFTERCHOICE);
                    }
                }                
                break;
            // The hero and item data views act only in the show direction. When either is restored
            // as a parent, it is destroyed if it exists.
            case BackKeys.BackBtnType.COMBINEHEROVIEW:
                if (bShow == true)
                {
                    if (null != GeneralWnd<CombineHeroData>.m_Self)
                    {
                        GeneralWnd<CombineHeroData>.DestroyWnd();        
                    }
                }                
                break;
            case BackKeys.BackBtnType.COMBINEITEM_VIEW:
                if (bShow == true)
                {
                    if (null != GeneralWnd<CombineItemData>.m_Self)
                        GeneralWnd<CombineItemData>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.GIFT_BOX_WND:
                if (bShow == true)
                {                    
                    // An existing gift box window replays its read animation with Play(false).
                    // Without one, the first page is requested from the server with bFirst true
                    // and nPage 1.
                    if (GeneralWnd<GiftBoxWnd>.m_Self != null)
                        GeneralWnd<GiftBoxWnd>.m_Self.m_GiftRead.m_GiftRead.Play(false);
                    else
                        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_LoadGiftBoxList { bFirst = true, nPage = 1 });
                }
                else
                    GeneralWnd<GiftBoxWnd>.DestroyWnd();
                break;
            case BackKeys.BackBtnType.COMBINECHOICEHERO:
                if (bShow == true)
                {
                    if (null != GeneralWnd<CombineWnd>.m_Self)
                        GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.CHOICEHERO);
                }                
                break;
            #endregion

            #region HeroWnd

            // The hero window uses the MainScreen field pattern: reveal it or reopen it on show,
            // and destroy it immediately on hide.
            case BackKeys.BackBtnType.HERO_WND:
                if(bShow == true)
                {
                    if(MainScreen.self.m_HeroWnd != null)
                        MainScreen.self.m_HeroWnd.ObjShow(true);
                    else
                        MainScreen.self.OpenHeroWnd(null);
                }
                else
                {
                    if(MainScreen.self.m_HeroWnd != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_HeroWnd.gameObject);
                }
                break;
            #endregion

            #region MapWndByBacktype
            case BackKeys.BackBtnType.MAP_WND_LIST:
                if(bShow)
                {
                    // An existing map is reset in place. Page 1 is chosen, the setting flag is
                    // cleared, points are rebuilt, and FocusMapPoint is started by name, so that
                    // coroutine's method name must stay exactly "FocusMapPoint".
                    if(GeneralWnd<MapWnd2>.m_Self != null)
                    {
                        MapWnd2.m_NowPage = 1;
                        GeneralWnd<MapWnd2>.m_Self.m_bIsSetting = false;
                        GeneralWnd<MapWnd2>.m_Self.SetMapPoint();
                        GeneralWnd<MapWnd2>.m_Self.StartCoroutine("FocusMapPoint");
                    }
                    else
                    {
                        MapWnd2.m_NowPage = 1;
                        MainScreen.self.OpenMapWndInner(true, false);
                    }
                }
                break;
            case BackKeys.BackBtnType.MAP_AREA_WND:
                if(bShow == true)
                {
                    if(GeneralWnd<MapWnd2>.m_Self != null)
                    {
                        // Going back to the area view discards the whole back history, including
                        // m_RecordList, before moving to the next area. If the map has to be
                        // reopened instead, page 2 is selected and the stack is kept.
                        MainScreen.self.m_BackKeys.ClearWnd();
                        GeneralWnd<MapWnd2>.m_Self.ToNextArea();
                    }
                    else
                    {
                        MapWnd2.m_NowPage = 2;
                        MainScreen.self.OpenMapWndInner(false, false);
                    }
                }
                break;
            case BackKeys.BackBtnType.MAP_STAGE_POINT_AREA:
                if (bShow)
                {
                    if (GeneralWnd<MapWnd2>.m_Self != null)
                    {
                        // The stage-point path does the same clear as MAP_AREA_WND and also
                        // empties the stage area container before showing the destination area.
                        MainScreen.self.m_BackKeys.ClearWnd();

                        if (GeneralWnd<MapWnd2>.m_Self.m_StageAreaParent.childCount != 0)
                        {
                            // GameObject.Destroy takes effect at the end of the frame, so
                            // childCount does not shrink during this loop and every child index
                            // from 0 up is visited once.
                            for (int i = 0; i < GeneralWnd<MapWnd2>.m_Self.m_StageAreaParent.childCount; ++i)
                            {
                                Transform trans = GeneralWnd<MapWnd2>.m_Self.m_StageAreaParent.GetChild(i);
                                GameObject childGameObject = trans.gameObject;
                                GameObject.Destroy(childGameObject);
                            }
                        }

                        GeneralWnd<MapWnd2>.m_Self.m_DescationArea.SetActive(true);
                        GeneralWnd<MapWnd2>.m_Self.ToNextArea();
                    }
                    else
                    {
                        MapWnd2.m_NowPage = 2;
                        MainScreen.self.OpenMapWndInner(false, false);
                    }
                }
                break;
            case BackKeys.BackBtnType.MAP_WND:
                if(bShow == true)
                {
                    // The map is always rebuilt here: an existing instance is destroyed first,
                    // then the map is reopened and the stored area ID MapWnd2.m_uAreaID is
                    // selected again.
                    if(GeneralWnd<MapWnd2>.m_Self != null)
                    {
                        GeneralWnd<MapWnd2>.DestroyWnd();
                    }
                    MainScreen.self.OpenMapWndInner(true, false);
                    GeneralWnd<MapWnd2>.m_Self.SetSelectStageArea(MapWnd2.m_uAreaID, false);
                }
                break;
            case BackKeys.BackBtnType.MAP_WND_NOW:
                if(bShow == true)
                {
                    if(GeneralWnd<MapWnd2>.m_Self != null)
                    {
                        GeneralWnd<MapWnd2>.DestroyWnd();
                    }
                    // m_NowPage decides how the map is rebuilt. If it equals the STAGEAREAWND
                    // value, the map opens with the first flag set and the stored area is
                    // reselected. Any other page reopens it with the first flag false.
                    if (MapWnd2.m_NowPage == (byte)MapWnd2.MapType.STAGEAREAWND)
                    {
                        MainScreen.self.OpenMapWndInner(true, false);
                        GeneralWnd<MapWnd2>.m_Self.SetSelectStageArea(MapWnd2.m_uAreaID, false);
                    }
                    else
                        MainScreen.self.OpenMapWndInner(false, false);
                }
                break;
            #endregion

            #region CasinoWnd
            case BackKeys.BackBtnType.CASINO_WND:
                // Closing the casino brings the map back before destroying the casino window.
                // Showing the casino as a parent does nothing.
                if (bShow == false)
                {
                    MainScreen.self.OpenMapWndInner(true, false);
                    GeneralWnd<CasinoWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.CASINO_BET_TARGET:
                // After the bet-target or competition panel closes, the live casino window
                // refreshes its data. These cases do not check that CasinoWnd exists.
                if (bShow == false)
                {
                    GeneralWnd<CasinoWnd>.m_Self.UpdateData();
                }
                break;
            case BackKeys.BackBtnType.CASINO_COMPETITIONEVENT:
                if (bShow == false)
                {
                    GeneralWnd<CasinoWnd>.m_Self.UpdateData();
                }
                break;
            case BackKeys.BackBtnType.CASINO_BET_NUM:                
                // This handler ignores bShow: whenever the bet-number type is popped, in either
                // role, an open BetTargetWnd is closed through its own CloseWnd.
                if (GeneralWnd<BetTargetWnd>.m_Self != null)
                {
                    GeneralWnd<BetTargetWnd>.m_Self.CloseWnd();
                }
                break;
            case BackKeys.BackBtnType.CASINO_RESULT:
                if (bShow == false && GeneralWnd<CasinoWnd>.m_Self != null)
                {
                    GeneralWnd<CasinoWnd>.m_Self.CloseShowAllTypeWnd();
                }
                break;            
            case BackKeys.BackBtnType.CASINO_TOPEIGHTREVIEW:
                if(bShow == true && GeneralWnd<TopEightReviewWnd>.m_Self != null)
                {
                    GeneralWnd<TopEightReviewWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.CASINO_HISTORY:
                if (bShow == false && GeneralWnd<CasinoWnd>.m_Self != null)
                {
                    GeneralWnd<CasinoWnd>.m_Self.CloseHistoryWnd();
                }
                break;
            case BackKeys.BackBtnType.CASINO_REVIEW:
                if (bShow == false && GeneralWnd<CasinoWnd>.m_Self != null)
                {
                    GeneralWnd<CasinoWnd>.m_Self.m_ArenaReviewArea.SetActive(false);
                }
                break;
            case BackKeys.BackBtnType.CASINO_SHOP:
                // The early break only ends this case. The show direction has nothing to do; the
                // hide direction destroys the casino shop if present.
                if (bShow)
                {
                    break;
                }
                else
                {
                    if (GeneralWnd<CasinoShopWnd>.m_Self != null)
                        GeneralWnd<CasinoShopWnd>.DestroyWnd();
                }
                break;
            #endregion

            #region PVPWnd
            case BackKeys.BackBtnType.PVP_WND:
                // Closing PvP follows the casino order: reopen the map, then destroy the PvP
                // window.
                if (bShow == false)
                {
                    MainScreen.self.OpenMapWndInner(true, false);
                    GeneralWnd<PvPWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.PVP_WND_SHOP:                
                if (bShow == false)
                {
                    if (GeneralWnd<PvPShopWnd>.m_Self != null)
                        GeneralWnd<PvPShopWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.PVP_WND_EDIT_BATTLE_TEAM:
                // The PvP sub-views close through PvPWnd's own methods, and only when the PvP
                // window still exists.
                if (bShow == false && GeneralWnd<PvPWnd>.m_Self != null)
                {
                    GeneralWnd<PvPWnd>.m_Self.CloseBattleTeam();
                }
                break;
            case BackKeys.BackBtnType.PVP_WND_REVIEW:
                if (bShow == false && GeneralWnd<PvPWnd>.m_Self != null)
                {
                    GeneralWnd<PvPWnd>.m_Self.CloseBattleReveiw();
                }
                break;
            #endregion

            #region ActivityMapWnd
            case BackKeys.BackBtnType.ACTIVITY_MAP_WND:
                if (bShow == true)
                {
                    // A missing activity map is requested from the server for the activity ID
                    // stored in GData.PlayerParams.m_CallBackActID. On hide, the activity window
                    // is destroyed before the map is reopened, which is the reverse of the casino
                    // and PvP order.
                    if (GeneralWnd<ActivityMapWnd>.m_Self == null)
                        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetActivityData { uActivityID = GData.PlayerParams.m_CallBackActID });
                }
                else
                {
                    GeneralWnd<ActivityMapWnd>.DestroyWnd();
                    MainScreen.self.OpenMapWndInner(true, false);
                }
                break;
            case BackKeys.BackBtnType.ACTIVITY_MAP_RULE:
            case BackKeys.BackBtnType.ACTIVITY_MAP_RANKING:
            case BackKeys.BackBtnType.ACTIVITY_MAP_CHANGE_BONUS:                
                // Rule, ranking and bonus-exchange panels share one close path. The full ranking
                // list and the map area each have their own close method on ActivityMapWnd.
                if (bShow == false && GeneralWnd<ActivityMapWnd>.m_Self != null)
                {
                    GeneralWnd<ActivityMapWnd>.m_Self.CloseShowAllTypeWnd();
                }
                break;
            case BackKeys.BackBtnType.ACTIVITY_MAP_RANKING_ALL:
                if (bShow == false && GeneralWnd<ActivityMapWnd>.m_Self != null)
                {
                    GeneralWnd<ActivityMapWnd>.m_Self.CloseAllRankingWnd();
                }
                break;
            case BackKeys.BackBtnType.ACTIVITY_MAP_AREA:
                if (bShow == false && GeneralWnd<ActivityMapWnd>.m_Self != null)
                {
                    GeneralWnd<ActivityMapWnd>.m_Self.CloseMapWnd();
                }
                break;
            #endregion

            #region PVEWnd
            case BackKeys.BackBtnType.PVE_WND:
                if (bShow == false)
                {
                    MainScreen.self.OpenMapWndInner(true, false);
                    GeneralWnd<PvEWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.PVE_CHOOSE_GUILDMEMBER_WND:
                // Popping the guild-member chooser returns the PvE window to its main view instead
                // of destroying anything.
                if (bShow == false && GeneralWnd<PvEWnd>.m_Self != null)
                {
                    GeneralWnd<PvEWnd>.m_Self.OpenPvEMainWnd();
                }
                break;
            case BackKeys.BackBtnType.PVE_EDITTEAM_WND:
                if (bShow == false && GeneralWnd<PvEWnd>.m_Self != null)
                {
                    GeneralWnd<PvEWnd>.m_Self.ClosePvEEditWnd();
                }
                break;
            case BackKeys.BackBtnType.PVE_SHOP_WND:
                // Restoring the PvE shop calls ObjShow(true) and also activates its GameObject.
                // Hiding destroys the shop without first checking for an instance.
                if (bShow == true)
                {
                    if (GeneralWnd<PvEShopWnd>.m_Self != null)
                    {
                        GeneralWnd<PvEShopWnd>.m_Self.ObjShow(true);
                        GeneralWnd<PvEShopWnd>.m_Self.gameObject.SetActive(true);
                    }
                }
                else
                {
                    GeneralWnd<PvEShopWnd>.DestroyWnd();
                }
                break;
            #endregion

			#region BOSS好友排行榜
            case BackKeys.BackBtnType.BOSS_FRIEND_WND:
				if (bShow == false)
				{
					// Before the friend ranking is destroyed, the battle report it covered is
					// re-enabled on MainScreen's battle window, if that report exists.
					if (null != MainScreen.self.m_BattleWnd.m_BattleReportWnd)
					{
						MainScreen.self.m_BattleWnd.m_BattleReportWnd.gameObject.SetActive( true );
					}
					GeneralWnd<BossFriendWnd>.DestroyWnd();
				}
				break;
			#endregion


			#region POINTCOLLECTION
			case BackKeys.BackBtnType.POINTCOLLECTION_WND:        
				// Closing point collection repeats the map-return sequence: page 1, reopen the
				// map, then destroy PointCollectionWnd.
				if(bShow == false)
				{
					MapWnd2.m_NowPage = 1;
					MainScreen.self.OpenMapWndInner(true, false);
					GeneralWnd<PointCollectionWnd>.DestroyWnd();
				}
				break;
			case BackKeys.BackBtnType.POINTCOLLECTION_RULE:
			case BackKeys.BackBtnType.POINTCOLLECTION_RANKING:
			case BackKeys.BackBtnType.POINTCOLLECTION_CHANGE_BONUS:        
				if(bShow == false && GeneralWnd<PointCollectionWnd>.m_Self != null)        
					GeneralWnd<PointCollectionWnd>.m_Self.CloseShowAllTypeWnd();        
				break;
			case BackKeys.BackBtnType.POINTCOLLECTION_READY:
				// Leaving the ready panel calls ShowWnd(0) on the point-collection window.
				if(bShow == false && GeneralWnd<PointCollectionWnd>.m_Self != null)        
					GeneralWnd<PointCollectionWnd>.m_Self.ShowWnd(0);        
				break;
			case BackKeys.BackBtnType.POINTCOLLECTION_RANKING_ALL:
				if(bShow == false && GeneralWnd<PointCollectionWnd>.m_Self != null)        
					GeneralWnd<PointCollectionWnd>.m_Self.CloseAllRankingWnd();        
				break;
			#endregion

			#region BOSSFIGHT              
			// Each boss-fight sub-panel closes through BossFightWnd. The report, rule, ranking and
			// bonus types all use CloseShowAllTypeWnd, while the guild rank and full ranking have
			// dedicated close methods.
			case BackKeys.BackBtnType.BOSSFIGHT_GUILDRANK:
				if(bShow == false && GeneralWnd<BossFightWnd>.m_Self != null)
					GeneralWnd<BossFightWnd>.m_Self.CloseBossGuildRankWnd();
				break;
			case BackKeys.BackBtnType.BOSSFIGHT_RANKING_ALL:
				if(bShow == false && GeneralWnd<BossFightWnd>.m_Self != null)
					GeneralWnd<BossFightWnd>.m_Self.CloseAllRankingWnd();
				break;
			case BackKeys.BackBtnType.BOSSFIGHT_REPORT:
				if(bShow == false && GeneralWnd<BossFightWnd>.m_Self != null)
					GeneralWnd<BossFightWnd>.m_Self.CloseShowAllTypeWnd();
				break;
			case BackKeys.BackBtnType.BOSSFIGHT_RULE:
			case BackKeys.BackBtnType.BOSSFIGHT_RANKING:
			case BackKeys.BackBtnType.BOSSFIGHT_CHANGE_BONUS:
				if(bShow == false && GeneralWnd<BossFightWnd>.m_Self != null)        
					GeneralWnd<BossFightWnd>.m_Self.CloseShowAllTypeWnd();        
				break;              
			#endregion

            #region Hero 
            #region HeroMenu
            case BackKeys.BackBtnType.HERO_MENU_WND:
                if(bShow == true)
                {
                    if(GeneralWnd<HeroMenuWnd>.m_Self != null)
                    {
                        // The menu is restored only if the hero it was showing, identified by
                        // HeroMenuWnd.m_HeroDBData.lUniqID, is still in the player's hero data.
                        // The background is switched to "create_role_bg" first.
                        if(GData.PlayerParams.m_HeroDatas.ContainsKey(HeroMenuWnd.m_HeroDBData.lUniqID) == true)
                        {
                            MainScreen.self.m_Bg.LoadAndSetIconExbyAtlas("create_role_bg", "CreateRoleUI", true);
                            GeneralWnd<HeroMenuWnd>.m_Self.ObjShow(true);
                        }
                        else
                        {
                            // If that hero is gone, PlayBack is called again. Because the current
                            // pair was already removed, this pops the next-older pair, so a menu
                            // for a missing hero is skipped instead of reopened.
                            PlayBack(null);
                        }
                    }
                    else
                    {
						// When the menu window itself was destroyed, the same hero-ID check
						// decides between skipping back again and reopening the menu for that
						// hero.
						if(GData.PlayerParams.m_HeroDatas.ContainsKey(HeroMenuWnd.m_HeroDBData.lUniqID) == false)
						{
							PlayBack(null);
						}
						else
						{
                        	MainScreen.self.m_Bg.LoadAndSetIconExbyAtlas("create_role_bg", "CreateRoleUI", true);
							MainScreen.self.OpenHeroMenuWnd(HeroMenuWnd.m_HeroDBData);
						}
                    }
                }
                else
                {
                    GeneralWnd<HeroMenuWnd>.DestroyWnd();
                }
                break;
            #endregion
            #region HeroLevelUp
            case BackKeys.BackBtnType.HERO_LEVEL_UP_WND:
                if(bShow == true)
                {
                    if(GeneralWnd<HeroLevelUpWnd>.m_Self != null)
                    {
                        // The level-up window recalculates its values with UpdateValue before it
                        // is made visible again.
                        GeneralWnd<HeroLevelUpWnd>.m_Self.UpdateValue();
                        GeneralWnd<HeroLevelUpWnd>.m_Self.gameObject.SetActive(true);
                    }
                }
                else
                {
                    GeneralWnd<HeroLevelUpWnd>.DestroyWnd();
                }
                break;
            #endregion

            #region Equip
            case BackKeys.BackBtnType.EQUIP_WND_VER2:
                if (bShow)
                {
                    if (GeneralWnd<EquipWnd_Ver2>.m_Self != null)
                    {
                        MainScreen.self.m_Bg.LoadAndSetIconExbyAtlas("create_role_bg", "CreateRoleUI", true);
                        GeneralWnd<EquipWnd_Ver2>.m_Self.ObjShow(true);
                        GeneralWnd<EquipWnd_Ver2>.m_Self.gameObject.SetActive(true);
                        // Along with the background and visibility, the window's local x position
                        // is set back to 0 while y and z keep their current values.
                        GeneralWnd<EquipWnd_Ver2>.m_Self.gameObject.transform.localPosition = new Vector3(0, GeneralWnd<EquipWnd_Ver2>.m_Self.gameObject.transform.localPosition.y, GeneralWnd<EquipWnd_Ver2>.m_Self.gameObject.transform.localPosition.z);
                    }
                }   
                else
                {
                    GeneralWnd<EquipWnd_Ver2>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.EQUIP_CHANGE_WND_VER2:
                if (bShow == true)
                {
                    if (GeneralWnd<EquipChangeWnd_Ver2>.m_Self != null)
                    {
                        GeneralWnd<EquipChangeWnd_Ver2>.m_Self.ObjShow(true);
                        GeneralWnd<EquipChangeWnd_Ver2>.m_Self.gameObject.SetActive(true);
                    }
                }
                else
                {
                    GeneralWnd<EquipChangeWnd_Ver2>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.EQUIP_UPGRADE_WND:
                // Restoring the upgrade window as a parent does not reopen it.
                // GData.ShowMsgAndOpenMainWnd gets a message built from string-table entry 5323
                // followed by a marker naming this case and bShow.
                if(bShow == true)
                    GData.ShowMsgAndOpenMainWnd(TELRELIN.GameData._STRINGDATA_.GetString(5323u) + ":BackBtnType.EQUIP_UPGRADE_WND:bShow = true");
                else
                    GeneralWnd<EquipUpgradeWnd2>.DestroyWnd();
                break;
            #endregion

            #region HeroMeltingPot
            case BackKeys.BackBtnType.HERO_MELTING_POT_WND:
                // The melting-pot window is handled even when it is missing: in that case
                // OpenMeltingPotWnd(false, true, false) runs in either direction, including when
                // bShow is false.
                if(MainScreen.self.m_MeltingPotWnd != null)
                {
                    if(bShow == false)
                        GameObject.DestroyImmediate(MainScreen.self.m_MeltingPotWnd.gameObject);
                    else
                        MainScreen.self.m_MeltingPotWnd.ObjShow(true, false);
                }
                else
                {
                    MainScreen.self.OpenMeltingPotWnd(false, true, false);
                }
                break;
            #endregion

            #region HeroRankUp
            // The rank-up, awakening and explode windows share one rule: show reveals an existing
            // instance only, and hide calls DestroyWnd without checking for an instance.
            case BackKeys.BackBtnType.HERO_RANK_UP_WND:
                if(bShow == true)
                {
                    if(GeneralWnd<HeroRankUpWnd>.m_Self != null)
                        GeneralWnd<HeroRankUpWnd>.m_Self.ObjShow(true);
                }
                else
                    GeneralWnd<HeroRankUpWnd>.DestroyWnd();
                break;
            #endregion
            #region HERO_RANK_UP_AWAKENING_WND
            case BackKeys.BackBtnType.HERO_RANK_UP_AWAKENING_WND:
                if (bShow == true)
                {
                    if (GeneralWnd<HeroRankUpAwakeningWnd>.m_Self != null)
                        GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.ObjShow(true);
                }
                else
                    GeneralWnd<HeroRankUpAwakeningWnd>.DestroyWnd();
                break;
            #endregion
            #region HeroExplode
            case BackKeys.BackBtnType.HERO_EXPLODE_WND:
                if(bShow == true)
                {
                    if(GeneralWnd<ExplodeWnd>.m_Self != null)
                        GeneralWnd<ExplodeWnd>.m_Self.ObjShow(true);
                }
                else
                    GeneralWnd<ExplodeWnd>.DestroyWnd();
                break;
            #endregion

            #region Princess 
            case BackKeys.BackBtnType.PRINCESS_WND:
                if (bShow == true)
                {
                    if (GeneralWnd<PrincessWnd>.m_Self != null)
                        GeneralWnd<PrincessWnd>.m_Self.ObjShow(true);
                }
                else
                {

                    // Closing the princess window also plays the level-up sound and re-enables the
                    // change-main-hero window if MainScreen still holds one.
                    GeneralWnd<PrincessWnd>.DestroyWnd();
					GData.soundManager.PlayLvUpTake();

					if (MainScreen.self.m_ChangeMainHeroWnd != null)
						MainScreen.self.m_ChangeMainHeroWnd.gameObject.SetActive(true);

                }                
                break;
            case BackKeys.BackBtnType.PRINCESS_QUEST_WND:
                if(bShow == true)
                {
                    if(GeneralWnd<PrincessQuestWnd>.m_Self != null)
                        GeneralWnd<PrincessQuestWnd>.m_Self.ObjShow(true);
                }
                else
                {
                    GeneralWnd<PrincessQuestWnd>.DestroyWnd();
                }
                break;
            #endregion
            #region Peach Tree
            case BackKeys.BackBtnType.PEACH_TREE_WND:
                if (bShow == true)
                {
                    if (GeneralWnd<PeachTreeWnd>.m_Self != null)
                        GeneralWnd<PeachTreeWnd>.m_Self.ObjShow(true);
                }
                else
                {
                    GeneralWnd<PeachTreeWnd>.DestroyWnd();
                }
                break;

            // The affection animation window is destroyed whenever this type is popped, whether it
            // is the child or the parent.
            case BackKeys.BackBtnType.PRINCESS_ANI_WND:
                if (null != GeneralWnd<LikeAbilityWnd>.m_Self)
                {
                    GeneralWnd<LikeAbilityWnd>.DestroyWnd();
                }
                break;

            #endregion 

            #region MapItemList
            // The map item list is destroyed in either direction, if present.
            case BackKeys.BackBtnType.MAP_ITEMLIST_WND:
                if(GeneralWnd<ItemListWnd>.m_Self != null)
                    GeneralWnd<ItemListWnd>.DestroyWnd();
                break;
            #endregion

            #region EventWnd
            case BackKeys.BackBtnType.EVENT_WMD:
				if (bShow == true)
				{
					if (GeneralWnd<EventWnd>.m_Self != null)
						GeneralWnd<EventWnd>.m_Self.ObjShow(true);
				}
				else
					GeneralWnd<EventWnd>.DestroyWnd();                break;
            #endregion              

            #region Interactive 
			// The interactive, medal collection and event windows use the reveal-or-destroy
			// pattern. A missing instance is not reopened on show.
			case BackKeys.BackBtnType.INTERACTIVE_WND:
				if (bShow == true)
                {
                    if(GeneralWnd<InteractiveWnd>.m_Self != null)
					    GeneralWnd<InteractiveWnd>.m_Self.ObjShow(true);
                }
				else
                {
					GeneralWnd<InteractiveWnd>.DestroyWnd();
                }
				break;
            #endregion

			#region MadelCollection
			case BackKeys.BackBtnType.MADEL_COLLECTION_WND:
				if (bShow== true)
				{
					if(GeneralWnd<MadelCollectionWnd>.m_Self != null)
						GeneralWnd<MadelCollectionWnd>.m_Self.ObjShow(true);
				}
				else
					GeneralWnd<MadelCollectionWnd>.DestroyWnd();
				break;
			#endregion


            #region MadelInteractive(餽贈)
			// The gift, story review and appoint windows are only torn down in the hide direction.
			// Restoring them as parents does nothing.
			case BackKeys.BackBtnType.INTERACTIVE_GIFT_WND:
                if (bShow == false)
                {
                    GeneralWnd<GivePresentWnd>.DestroyWnd();
                }
                break;
            #endregion
            case BackKeys.BackBtnType.INJECT_SKILL_WND:
                if (bShow == false)
                {
                    GeneralWnd<InjectSkillWnd>.DestroyWnd();
                }
                break;
            #region MadelInteractiveStoryReview
            case BackKeys.BackBtnType.INTERACTIVE_STORY_REVIEW_WND:
                if (bShow == false)
                {
                    GeneralWnd<FavorabilityStoryReviewWnd>.DestroyWnd();
                }
                break;
            #endregion
            case BackKeys.BackBtnType.ITEM_APPOINT_WND:
                if (bShow == false)
                {
                    GeneralWnd<ItemAppointWnd>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.BOSS_REPORTWND:
                if (bShow == false)
                {
                    GeneralWnd<BossReportWnd>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.HERO_APPOINT_WND:
                if (bShow == false)
                {
                    GeneralWnd<HeroAppointWnd>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.HERO_SORT_NEW:
                if (bShow == false)
                {
                    // Back first closes whichever sub-panel of HeroSelectWnd_Ver2 is open (the
                    // sort list here, the effect spec below). Only when that panel is already
                    // hidden is the whole selection window destroyed, with GameObject.Destroy
                    // taking effect at frame end.
                    if (GeneralWnd<HeroSelectWnd_Ver2>.m_Self.m_SortListObj.activeSelf == true)
                    {
                        GeneralWnd<HeroSelectWnd_Ver2>.m_Self.CloseSortObj();
                    }
                    else
                    {
                        GameObject.Destroy(GeneralWnd<HeroSelectWnd_Ver2>.m_Self.gameObject);
                    }
                }
                break;

            case BackKeys.BackBtnType.HERO_EFFECT_SPEC:
                if (bShow == false)
                {
                    if (GeneralWnd<HeroSelectWnd_Ver2>.m_Self.m_EffectSpecObj.activeSelf == true)
                    {
                        GeneralWnd<HeroSelectWnd_Ver2>.m_Self.CloseSpecObj();
                    }
                    else
                    {
                        GameObject.Destroy(GeneralWnd<HeroSelectWnd_Ver2>.m_Self.gameObject);
                    }
                }
                break;
            #endregion

            #region DrawCard
            case BackKeys.BackBtnType.DRAW_CARD_WND:
                if(bShow == true)
                {
                    // A destroyed draw-card window is reopened with OpenType.NotClose. An existing
                    // one is simply reactivated.
                    if(GeneralWnd<DrawCardWnd_New>.m_Self == null)
                        MainScreen.self.OpenDrawCardWnd(DrawCardWnd_New.OpenType.NotClose);
                    else
                        GeneralWnd<DrawCardWnd_New>.m_Self.gameObject.SetActive(true);
                }
                else
                {
                    GeneralWnd<DrawCardWnd_New>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.DRAW_CARD_ANIM:
                if(DrawCardAnim.self != null && bShow == false)
                {
                    // The draw animation is destroyed immediately, then the draw-card window, if
                    // still open, moves on to its gift window.
                    GameObject.DestroyImmediate(DrawCardAnim.self.gameObject);
                    if (GeneralWnd<DrawCardWnd_New>.m_Self != null)
                    {
                        GeneralWnd<DrawCardWnd_New>.m_Self.OpenDrawCardGiftWnd();
                    }
                }
                break;

            // Popping the inner draw animation removes the hero detail window shown inside it.
            case BackKeys.BackBtnType.DRAW_CARD_ANIM_INNER:
                if (GeneralWnd<HeroDetailWnd>.m_Self != null && bShow == false)
                {
                    GeneralWnd<HeroDetailWnd>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.DRAW_ITEM_ANIM:
                if(DrawItemAnim.self != null && bShow == false)
                {
                    GameObject.DestroyImmediate(DrawItemAnim.self.gameObject);
                }
                break;


            case BackKeys.BackBtnType.BUY_SHOP_WND:
                if(bShow == true)
                {
                    // Restoring the point shop first removes any hero data popup on top of it,
                    // then reactivates the shop. If the shop is gone, MainScreen fetches the shop
                    // data again.
                    if(GeneralWnd<BuyShopheroData>.m_Self != null)
                        GeneralWnd<BuyShopheroData>.DestroyWnd();
                    if(GeneralWnd<BuyShopWnd>.m_Self != null)
                        GeneralWnd<BuyShopWnd>.m_Self.gameObject.SetActive(true);
                    else
                        MainScreen.self.GetPointShopData(null);
                }
                else
                {
                    GeneralWnd<BuyShopWnd>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.SELECT_NUM_WND:
                // The number selector closes through its own CloseWnd in either direction.
                if (GeneralWnd<SelectNumWnd>.m_Self != null)
                {
                    GeneralWnd<SelectNumWnd>.m_Self.CloseWnd();
                }
                break;

            case BackKeys.BackBtnType.RECOVER_AP_WND:
                // The AP recovery window can exist as a static instance, as a MainScreen field, or
                // both. Each one present plays its animation for bShow. The MainScreen copy is
                // also destroyed on hide, right after its animation is started.
                if(RecoverApWnd.m_Self != null)
                {
                    RecoverApWnd.m_Self.PlayAnim(bShow);
                }
                if(MainScreen.self.m_RecoverApWnd != null)
                {
                    MainScreen.self.m_RecoverApWnd.PlayAnim(bShow);
                    if (bShow == false)
                        GameObject.DestroyImmediate(MainScreen.self.m_RecoverApWnd.gameObject);
                }
                break;
            case BackKeys.BackBtnType.FRIEND_SELECT:
                if(bShow == false)
                {
                    GeneralWnd<FriendSelectWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.ITEM_SELECT:
                if(bShow == false)
                {
                    GeneralWnd<ItemSelectWnd>.DestroyWnd();
                }
                break;
            #endregion

            #region Quest 
            case BackKeys.BackBtnType.QUEST_LIST_WND:
                if (bShow == true)
                {
                    if (MainScreen.self.m_QuestWndList != null)
                        MainScreen.self.m_QuestWndList.ObjShow(true);
                    else
                    {
                        // If the quest list has to be reopened, it is also pushed back under
                        // MAIN_WND. The back button therefore still leads from the list to the
                        // main window.
                        MainScreen.self.OpenQuestListWnd();
                        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.QUEST_LIST_WND);
                    }
                }
                else
                {
                    if (MainScreen.self.m_QuestWndList != null)
                        GameObject.DestroyImmediate(MainScreen.self.m_QuestWndList.gameObject);
                }
                break;
            case BackKeys.BackBtnType.QUEST_WND:
                // The quest detail lives inside the quest list, so nothing happens unless both
                // exist. Show reveals it and hide destroys it immediately.
                if (MainScreen.self.m_QuestWndList != null && MainScreen.self.m_QuestWndList.m_QuestWnd != null)
                {
                    if (bShow == true)
                    {
                        MainScreen.self.m_QuestWndList.m_QuestWnd.ObjShow(bShow);
                    }
                    else
                    {
                        GameObject.DestroyImmediate(MainScreen.self.m_QuestWndList.m_QuestWnd.gameObject);
                    }
                }
                break;
            case BackKeys.BackBtnType.QUEST_WND_QUEST_TIP:
                // Only the hide direction does anything for the quest tip: it stops the tip on the
                // quest window inside the list.
                if (bShow == true)
                {
                }
                else
                {
                    if (MainScreen.self.m_QuestWndList != null && MainScreen.self.m_QuestWndList.m_QuestWnd != null)
                    {
                        MainScreen.self.m_QuestWndList.m_QuestWnd.SetQuestTipPlay(false);
                    }
                }
                break;
            #endregion
            #region DrawCard
            case BackKeys.BackBtnType.DRAW_CARD_MENU:
                // The hero and item draw menus close through their own CloseWnd whichever role
                // they were popped in.
                if (DrawHeroMenuWnd.m_Self != null)
                    DrawHeroMenuWnd.m_Self.CloseWnd();
                break;

            case BackKeys.BackBtnType.DRAW_ITEM_MENU:
                if (DrawItemMenuWnd.m_Self != null)
                    DrawItemMenuWnd.m_Self.CloseWnd();
                break;


            case BackKeys.BackBtnType.BUY_POINT_WND:
                if (bShow == true)
                {
                    if (GeneralWnd<BuyPointWnd>.m_Self != null)
                    {
                        // BuyPointWnd and CharmShopWnd take a second ObjShow argument (true and
                        // null respectively) and are also activated explicitly on restore.
                        GeneralWnd<BuyPointWnd>.m_Self.ObjShow(true, true);
                        GeneralWnd<BuyPointWnd>.m_Self.gameObject.SetActive(true);
                    }
                }
                else
                {
                    GeneralWnd<BuyPointWnd>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.CHARM_SHOP_WND:
                if(bShow == true)
                {
                    if (GeneralWnd<CharmShopWnd>.m_Self != null)
                    {
                        GeneralWnd<CharmShopWnd>.m_Self.ObjShow(true, null);
                        GeneralWnd<CharmShopWnd>.m_Self.gameObject.SetActive(true);
                    }
                }
                else
                {
                    GeneralWnd<CharmShopWnd>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.MAP_CHAPTER_SELECT_WND:
                if(bShow == true)
                {
                }
                else
                {
                    GeneralWnd<ChapterSelectWnd>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.SHOP_STREET_WND:
                // An existing shop street is revealed or destroyed. A missing one is reopened only
                // on show, through OpenShopWnd(null).
                if (GeneralWnd<ShopStreetWnd>.m_Self != null)
                {
                    if (bShow == true)
                        GeneralWnd<ShopStreetWnd>.m_Self.ObjShow(true);
                    else
                        GameObject.DestroyImmediate(GeneralWnd<ShopStreetWnd>.m_Self.gameObject);
                }
                else
                {
                    if (bShow == true)
                        MainScreen.self.OpenShopWnd(null);
                }
                break;
            #endregion

            case BackKeys.BackBtnType.EVENTBOOKWND:
                // The event book is reached through the MainScreen field directly: show calls
                // ObjShow and hide destroys the object immediately.
                if(bShow == true)
                {
                    MainScreen.self.m_EventBookWnd.ObjShow(bShow);
                }
                else
                {
                    GameObject.DestroyImmediate(MainScreen.self.m_EventBookWnd.gameObject);
                }
                break;
            case BackKeys.BackBtnType.EVENTBOOK_MAIN_DATA:
                if (MainScreen.self.m_EventBookWnd != null)
                {
                    // The main-data panel is touched only while it is active. With bShow false it
                    // gets hidden. With bShow true it stays active, and an already hidden panel is
                    // left alone.
                    if (MainScreen.self.m_EventBookWnd.m_MainDataWnd.activeSelf == true)
                    {
                        MainScreen.self.m_EventBookWnd.m_MainDataWnd.SetActive(bShow);
                    }
                }
                break;

            case BackKeys.BackBtnType.WORKSHOP_MENU_WND:
                // The workshop menu closes through its own cancel handler, and only when it is
                // popped as a child while the workshop window and its menu both exist.
                if (GeneralWnd<WorkShopWnd>.m_Self != null && GeneralWnd<WorkShopWnd>.m_Self.m_WorkShopMenu != null
                    && bShow == false)
                {
                    GeneralWnd<WorkShopWnd>.m_Self.m_WorkShopMenu.OnClickCancel(null);
                }
                break;

            #region Guild 
            case BackKeys.BackBtnType.GUILD_WND:
                if (bShow == true)
                {
                    // Guild windows are reopened through MainScreen on every show, with no check
                    // for an existing instance. On hide they are destroyed.
                    MainScreen.self.OpenGuildWnd();
                }
                else
                {
                    GeneralWnd<GuildWnd_Ver2>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.GUILD_MEMBER_WND:
                if (bShow == true)
                {
                    MainScreen.self.OpenGuildMember();
                }
                else
                {
                    GeneralWnd<GuildMemberWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.GUILD_MONEY_TREE_WND:
                if (bShow == true)
                {
                    MainScreen.self.OpenGuildMoneyTree();
                }
                else
                {
                    GeneralWnd<GuildMoneyTreeWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.GUILD_WORKSHOP_WND:
                if (bShow == true)
                {
                    MainScreen.self.OpenGuildWorkShop();
                }
                else
                {
                    GeneralWnd<GuildWorkShopWnd>.DestroyWnd();
                }
                break;
            case BackKeys.BackBtnType.GUILD_MISSION_WND:
                if (bShow == true)
                {
                    MainScreen.self.OpenGuildMission();
                }
                else
                {
                    // Closing guild missions also plays the level-up sound, as PRINCESS_WND does.
                    GeneralWnd<GuildMissionWnd>.DestroyWnd();
					GData.soundManager.PlayLvUpTake();
                }
                break;

            case BackKeys.BackBtnType.GUILD_MISSION_STATUS:
                // Both mission sub-states act whenever popped, ignoring bShow. The status type
                // shows the mission window again, and the edit type returns it to the status view.
                if (GeneralWnd<GuildMissionWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMissionWnd>.m_Self.ObjShow(true);
                }
                break;

            case BackKeys.BackBtnType.GUILD_MISSION_EDIT:
                if (GeneralWnd<GuildMissionWnd>.m_Self != null)
                {
                    GeneralWnd<GuildMissionWnd>.m_Self.ReturnToStatus();
                }
                break;

            // The guild workshop menu and item panels also ignore bShow. They cancel the menu or
            // play the item panel's closing animation whenever popped.
            case BackKeys.BackBtnType.GUILD_WORKSHOP_MENU_WND:
                if (GeneralWnd<GuildWorkShopWnd>.m_Self != null)
                {
                    GeneralWnd<GuildWorkShopWnd>.m_Self.m_GuildWorkShopMenu.OnClickCancel(null);
                }
                break;
            case BackKeys.BackBtnType.GUILD_WORKSHOP_ITEM_WND:
                if (GeneralWnd<GuildWorkShopWnd>.m_Self != null)
                {
                    GeneralWnd<GuildWorkShopWnd>.m_Self.m_GuildWorkShopItemWnd.PlayAnim(false);
                }
                break;
            #endregion

            #region Friend 
            case BackKeys.BackBtnType.FRIEND_WND:
                // The friend window is switched to its FRIEND_MENU view before show or hide is
                // applied. On hide it is then destroyed immediately.
                if (MainScreen.self.m_FriendWnd != null)
                {                    
                    MainScreen.self.m_FriendWnd.SetWndType(FriendWnd.WndType.FRIEND_MENU);
                    MainScreen.self.m_FriendWnd.ObjShow(bShow);
                    if (bShow == false)
                        GameObject.DestroyImmediate(MainScreen.self.m_FriendWnd.gameObject);
                }
                break;
            case BackKeys.BackBtnType.FRIEND_DATA_TIP_BY_FRIEND_WND:
                if (GeneralWnd<FriendDataTip>.m_Self != null && bShow == false)
                {
                    GeneralWnd<FriendDataTip>.m_Self.CloseFriendDataTip(null);
                }
                break;
			case BackKeys.BackBtnType.FRIEND_DATA_TIP_BY_INVITE_FRIEND_BATTLE_WND:
				// This type shows or hides the invite-friend-battle window to match bShow, instead
				// of the data tip it is named after.
				if(GeneralWnd<InviteFriendBattleWnd>.m_Self != null)
				{
					GeneralWnd<InviteFriendBattleWnd>.m_Self.ObjShow(bShow);
				}
				break;
            #endregion
            #region Party
            case BackKeys.BackBtnType.PARTY_WND:
                if (GeneralWnd<PartyWnd>.m_Self != null)
                {                    
                    // When the party window is popped in either role, a non-zero FriendInviteID
                    // sends the player back to the invite window for the same map and activity
                    // window. Otherwise SaveParty runs, and a false result leads to no extra step.
                    // The party window is destroyed in both branches.
                    if( GeneralWnd<PartyWnd>.m_Self.m_SendNeedData.send.FriendInviteID != 0 )
                    {
                        MainScreen.self.OpenInviteFriendBattleWnd(GeneralWnd<PartyWnd>.m_Self.m_SendNeedData.send.uMapID, GeneralWnd<PartyWnd>.m_Self.m_ActivityMapWnd);
                    }
                    else if( GeneralWnd<PartyWnd>.m_Self.SaveParty() == false )
                    {

                    }
                    GeneralWnd<PartyWnd>.DestroyWnd();
                }
                else if( null != GeneralWnd<AlertPartyWnd>.m_Self )
                {
                    GeneralWnd<AlertPartyWnd>.DestroyWnd();
                }
                break;
            #endregion
            #region Social
            case BackKeys.BackBtnType.SOCIAL_MENU_WND:
                // The social menu destroys itself through CloseAndDestroyWnd, and only in the hide
                // direction.
                if (GeneralWnd<SocialMenuWnd>.m_Self != null)
                {
                    if (bShow == false)
                    {
                        GeneralWnd<SocialMenuWnd>.m_Self.CloseAndDestroyWnd();
                    }
                }
                break;
            #endregion

            #region VientianeBook
            case BackKeys.BackBtnType.VIENTIANEBOOK_WND:
                if(bShow == false)
                {
                    GeneralWnd<VientianeBookWnd>.DestroyWnd();
                }
                break;

            case BackKeys.BackBtnType.RANDOMSHOP_WND:
                if(bShow == false)
                {
                    GeneralWnd<RandomShopWnd>.DestroyWnd();
                }
                break;

            // Leaving the collection hero and little-title views does not destroy them. It asks
            // VientianeBookWnd to reopen the story data or big-title view.
            case BackKeys.BackBtnType.COLLECTIONHERO_WND:
                if(bShow == false)
                {
					GeneralWnd<VientianeBookWnd>.m_Self.OpenStoryDataWndForBackKeys();
				}
                break;

			case BackKeys.BackBtnType.VIENTIANEBOOKLittleTitle_WND:
                if(bShow == false)
                {
					GeneralWnd<VientianeBookWnd>.m_Self.OpenBigTitleForBackKeys();
                }
                break;
            #endregion

            #region RankingBoard 
            // Ranking board cases act on the board singleton without checking that it exists. The
            // board itself closes with PlayAnim(false).
            case BackKeys.BackBtnType.RANKINGBOARD_WND:
                if(bShow == false)
                {
                    GeneralWnd<RankingBoardWnd>.m_Self.PlayAnim(false);
                }
                break;
            case BackKeys.BackBtnType.RANKINGSORT_WND:
                if(bShow == false)
                {
                    GeneralWnd<RankingBoardWnd>.m_Self.CloseSortRanking();
                }
                break;
            case BackKeys.BackBtnType.ALLRANKING_WND:
				if (bShow == false)
				{
					// Closing the full or PvP ranking restores the type list and the type switcher
					// and hides the ranking view that was open.
					GeneralWnd<RankingBoardWnd>.m_Self.m_RankingBoardTypeWnd.SetActive(true);
					GeneralWnd<RankingBoardWnd>.m_Self.m_AllRankingWnd.SetActive(false);                    
					GeneralWnd<RankingBoardWnd>.m_Self.m_TypeChangeArea.SetActive(true);                   
				}
                break;
			case BackKeys.BackBtnType.PVPRANKING_WND:
				if (bShow == false)
				{
					GeneralWnd<RankingBoardWnd>.m_Self.m_RankingBoardTypeWnd.SetActive(true);
					GeneralWnd<RankingBoardWnd>.m_Self.m_PVPRankingWnd.SetActive(false);                  
					GeneralWnd<RankingBoardWnd>.m_Self.m_TypeChangeArea.SetActive(true);                    
				}
				break;
            #endregion

            #region ItemObj
            case BackKeys.BackBtnType.ITEM_MENU:
                // The item menu is reused if present and reopened through MainScreen if not. On
                // hide it is destroyed only when an instance exists.
                if (bShow == true)
                {
                    if (GeneralWnd<ItemMenu>.m_Self != null)
                        GeneralWnd<ItemMenu>.m_Self.ObjShow(true);
                    else
                    {
                        MainScreen.self.OpenItemMenuWnd();
                    }
                }
                else
                {
                    if (GeneralWnd<ItemMenu>.m_Self != null)
                        GeneralWnd<ItemMenu>.DestroyWnd();
                }
                break;
            #endregion

            #region ItemDataWnd
            // The item data, tip and drop windows are only torn down in the hide direction.
            // Restoring them as parents does nothing.
            case BackKeys.BackBtnType.ITEM_DATA_WND:
                if (bShow == true)
                {
                    
                }
                else
                {
                    GeneralWnd<ItemDataWnd>.DestroyWnd();
                }
                break;
            #endregion

            #region ItemTipWnd
            case BackKeys.BackBtnType.ITEM_TIP_WND:
                if (bShow == true)
                {
                }
                else
                    GeneralWnd<ItemTipWnd>.DestroyWnd();
                break;
            #endregion

            #region ItemDropTip
            case BackKeys.BackBtnType.ITEM_DROP_WND:
                if (bShow == false)
                    GeneralWnd<ItemDropWnd>.DestroyWnd();
                break;
            #endregion

            #region AnnounceWnd
            case BackKeys.BackBtnType.ANNOUNCE_WND:
                // The announcement and various-info windows share this shape. An existing instance
                // is revealed or destroyed. A missing one is reopened only on show.
                if(MainScreen.self.m_AnnounceWnd != null)
                {
                    if(bShow)
                        MainScreen.self.m_AnnounceWnd.ObjShow(bShow);
                    else
                        GameObject.DestroyImmediate(MainScreen.self.m_AnnounceWnd.gameObject);
                }
                else if(bShow)
                    MainScreen.self.OpenAnnounceWnd();
                break;
            #endregion

            #region VariousInfoWnd
            case BackKeys.BackBtnType.VARIOUS_INFO_WND:
                if(GeneralWnd<VariousInfoWnd>.m_Self != null)
                {
                    if(bShow)
                        GeneralWnd<VariousInfoWnd>.m_Self.ObjShow(bShow);
                    else
                        GameObject.DestroyImmediate(GeneralWnd<VariousInfoWnd>.m_Self.gameObject);
                }
                else if(bShow)
                    MainScreen.self.OpenVariousInfoWnd();
                break;
            #endregion

            #region SystemSettingWnd
            case BackKeys.BackBtnType.SYSTEM_SETTING_WND:
                if(bShow == true)
                {
                    // The settings window uses a static m_Self instead of GeneralWnd<T>.
                    // SYSTEM_SETTING_LIST has no case, so popping it has no effect.
                    if(SystemSettingWnd.m_Self != null)
                        SystemSettingWnd.m_Self.ObjShow(bShow);
                }
                else
                {
                    if(SystemSettingWnd.m_Self != null)
                        GameObject.DestroyImmediate(SystemSettingWnd.m_Self.gameObject);
                }
                break;
            #endregion

            #region HelpWnd
            case BackKeys.BackBtnType.HELP_WND:
                if(bShow == true)
                {
                    if(GeneralWnd<HelpWnd>.m_Self == null)
                        MainScreen.self.OpenHelpWnd();
                }
                else
                {
                    if(GeneralWnd<HelpWnd>.m_Self != null)
                        GeneralWnd<HelpWnd>.DestroyWnd();
                }
                break;
            #endregion

            #region BattleInfo
            // The battle menu follows bShow directly. The battle help and skill help types both
            // toggle the same m_Help object on that menu.
            case BackKeys.BackBtnType.BATTLE_MENU:
                if(MainScreen.self.m_BattleWnd.m_BattleMenu != null)
                    MainScreen.self.m_BattleWnd.m_BattleMenu.ObjShow(bShow);
                break;

            case BackKeys.BackBtnType.BATTLE_HELP:
                if(MainScreen.self.m_BattleWnd.m_BattleMenu != null && MainScreen.self.m_BattleWnd.m_BattleMenu.m_Help != null)
                    MainScreen.self.m_BattleWnd.m_BattleMenu.m_Help.SetActive(bShow);
                break;

            case BackKeys.BackBtnType.BATTLE_SKILL_HELP:
                if(MainScreen.self.m_BattleWnd.m_BattleMenu != null && MainScreen.self.m_BattleWnd.m_BattleMenu.m_Help != null)
                    MainScreen.self.m_BattleWnd.m_BattleMenu.m_Help.SetActive(bShow);
                break;
            #endregion

            #region MailWnd
            case BackKeys.BackBtnType.MAIL_WND:
                if(MainScreen.self.m_MailWnd != null)
                {
                    // Restoring the mail window activates its GameObject before calling ObjShow.
                    if(bShow == false)
                        GameObject.DestroyImmediate(MainScreen.self.m_MailWnd.gameObject);
                    else
					{
						MainScreen.self.m_MailWnd.gameObject.SetActive( true );
                        MainScreen.self.m_MailWnd.ObjShow(true);
					}
                }
                break;

            case BackKeys.BackBtnType.MAIL_WND_READ_OBJ:
                // The read panel is shown or hidden inside the existing mail window. It does
                // nothing if the mail window is gone.
                if(MainScreen.self.m_MailWnd != null)
                {
                    if(bShow)
                        MainScreen.self.m_MailWnd.ShowMailRead(null);
                    else
                        MainScreen.self.m_MailWnd.HideMailRead(null);
                }
                break;

            case BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ:
                // The write panel can belong to one of three hosts, checked in order: mail window,
                // friend data tip, then social menu. Only the first one found is used. The last
                // two are only acted on when hiding, where the panel is hidden and then destroyed.
                if(MainScreen.self.m_MailWnd != null)
                {
                    if(bShow)
                        MainScreen.self.m_MailWnd.ShowMailWrite(null);
                    else
                        MainScreen.self.m_MailWnd.HideMailWrite(null);
                }
                else if(GeneralWnd<FriendDataTip>.m_Self != null)
                {
                    if(bShow == false)
                    {
                        GeneralWnd<FriendDataTip>.m_Self.m_MailWrite.MailShowHide(false);
                        GameObject.DestroyImmediate(GeneralWnd<FriendDataTip>.m_Self.m_MailWrite.gameObject);
                    }
                }
                else if(GeneralWnd<SocialMenuWnd>.m_Self != null)
                {
                    if(bShow == false)
                    {
                        GeneralWnd<SocialMenuWnd>.m_Self.m_MailWrite.MailShowHide(false);
                        GameObject.DestroyImmediate(GeneralWnd<SocialMenuWnd>.m_Self.m_MailWrite.gameObject);
                    }
                }
                break;
            #endregion

            #region FBQuestWnd
            case BackKeys.BackBtnType.QUEST_FB_WND:
                if(bShow == true)
                {
                }
                else
                {
                    GeneralWnd<FBQuestWnd>.DestroyWnd();
                }
                break;
            #endregion

            #region MapInfo
            case BackKeys.BackBtnType.MAP_INFO_WND:
                // The map info window is destroyed in either direction if present.
                if(GeneralWnd<MapInfoWnd>.m_Self != null)
                {
                    GameObject.DestroyImmediate(GeneralWnd<MapInfoWnd>.m_Self.gameObject);
                }
                break;
            #endregion
            #region GuildDetail
            case BackKeys.BackBtnType.GUILD_DETAIL:
                if(bShow == false)
                {
                    GeneralWnd<GuildDetailWnd>.DestroyWnd();
                }
                break;
            #endregion
			#region ItemMeltingPot
            case BackKeys.BackBtnType.ITEM_MELTING_POT_WND:
                if(bShow == false)
                {
                    GameObject.DestroyImmediate(GeneralWnd<ItemMeltingPotWnd>.m_Self.gameObject);
                }
                else
                {
                    // Restoring the item melting pot swaps the shared MainScreen background to
                    // "mainscreen_bg" before the window is shown.
                    MainScreen.self.m_Bg.LoadAndSetIconExbyAtlas("mainscreen_bg", "ui01", true);
                    GeneralWnd<ItemMeltingPotWnd>.m_Self.gameObject.SetActive(true);
                }
                break;
			#endregion
			#region DrawEquipBuffWnd
            case BackKeys.BackBtnType.DRAW_EQUIP_BUFF_WND:
                if(bShow == false)
                {
                    // 背景色遮罩設定白
                    MainScreen.self.m_Bg.color = UnityEngine.Color.white;
                    GameObject.DestroyImmediate(GeneralWnd<DrawEquipBuffWnd>.m_Self.gameObject);
                }
                else
                {
                    GeneralWnd<DrawEquipBuffWnd>.m_Self.gameObject.SetActive(true);
                    GeneralWnd<DrawEquipBuffWnd>.m_Self.m_Anim.gameObject.SetActive(false);

					// On restore, the animation child is hidden, the background switches to
					// "hero_reinforce_wnd_bg", and the background's local scale is set to 720 by
					// 1280 by 1.
					MainScreen.self.m_Bg.LoadAndSetIconExbyAtlas("hero_reinforce_wnd_bg", "ui01", true);
					MainScreen.self.m_Bg.gameObject.transform.localScale = new Vector3(720.0f, 1280.0f, 1.0f);
                }
                break;
		    case BackKeys.BackBtnType.DRAW_EQUIP_BUFF_ANIM:
                if(bShow == false)
                {
                    GeneralWnd<DrawEquipBuffWnd>.m_Self.m_Anim.gameObject.SetActive(false);
                    GeneralWnd<DrawEquipBuffWnd>.m_Self.m_AnimBlack.gameObject.SetActive(false);
                    // The window's own coroutines are stopped, and the end-of-animation wait with
                    // m_Conform and 0.1 is then started on this BackKeys component. That wait
                    // therefore runs on BackKeys and is tied to its lifetime, not the window's.
                    GeneralWnd<DrawEquipBuffWnd>.m_Self.StopAllCoroutines();
                    StartCoroutine(GeneralWnd<DrawEquipBuffWnd>.m_Self.WaitAnimEndCoroutine(GeneralWnd<DrawEquipBuffWnd>.m_Self.m_Conform, 0.1f));
                }
                break;
			#endregion
			#region 
            case BackKeys.BackBtnType.HIT_WALL_BUY_SKILLPOINT:
                if (!bShow && null != GeneralWnd<SkillAssignWnd>.m_Self)
                {
                    GeneralWnd<SkillAssignWnd>.m_Self.m_BuySkillWnd.SetActive(false);
                }
                break;
            case BackKeys.BackBtnType.HIT_WALL_WND:
                if (!bShow)
                {
                    // The wall window is destroyed on hide only when no SkillAssignWnd exists.
                    if (null == GeneralWnd<SkillAssignWnd>.m_Self)        
                        GameObject.DestroyImmediate(GeneralWnd<HitWallWnd>.m_Self.gameObject);
                }
                else
                {
                    GeneralWnd<HitWallWnd>.m_Self.gameObject.SetActive(true);
                    // On restore, the hit-wall menu counter gets -2 when iSkillPoint is greater
                    // than 0 and 0 otherwise. Example: iSkillPoint 3 passes -2, and iSkillPoint 0
                    // passes 0.
                    CountObj.ShowCountObj(CountObj.CountType.MAPPOINT_HITWALL_MENU,
                        GeneralWnd<HitWallWnd>.m_Self.m_DBHitWallData.iSkillPoint > 0 ? -2 : 0);
                }
                break;
            case BackKeys.BackBtnType.HIT_WALL_RANKING_ALL:
                if (bShow == false)
                {
                    GeneralWnd<HitWallWnd>.m_Self.CloseAllRankingWnd();
                }
                break;
            case BackKeys.BackBtnType.HIT_WALL_RULE:
            case BackKeys.BackBtnType.HIT_WALL_RANKING:
            case BackKeys.BackBtnType.HIT_WALL_CHANGE_BONUS:
                if (bShow == false)
                {
                    GeneralWnd<HitWallWnd>.m_Self.CloseShowAllTypeWnd();
                }
                break;
            case BackKeys.BackBtnType.HIT_WALL_SKILL_ASSIGN_WND:
                if (bShow == false)
                {
                    GameObject.DestroyImmediate(GeneralWnd<SkillAssignWnd>.m_Self.gameObject);
                }
                break;
			#endregion


			#region
            case BackKeys.BackBtnType.IMMEDIATE_EDIT_TEAM:
                if (bShow == false && GeneralWnd<ImmediateWnd>.m_Self != null)
                {
                    GeneralWnd<ImmediateWnd>.m_Self.CloseEditTeamWnd();
                    // After the edit panel closes, pending matchmaking is cancelled. In the
                    // SEARCHBATTLE state the C2BTask stops the match. In the CREATEROOM state it
                    // closes the room and clears m_IsSendGuildMsg. Other states need no cleanup.
                    if (GeneralWnd<ImmediateWnd>.m_Self.m_BattleState == ImmediateWnd.BattleState.SEARCHBATTLE)
                    {
                        Oblefen.Tasks.C2BTask task_battle = (Oblefen.Tasks.C2BTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.C2BTask);
                        task_battle.StopMatch();

                    }
                    else if (GeneralWnd<ImmediateWnd>.m_Self.m_BattleState == ImmediateWnd.BattleState.CREATEROOM)
                    {
                        Oblefen.Tasks.C2BTask task_battle = (Oblefen.Tasks.C2BTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.C2BTask);

                        task_battle.CloseBattleRoom();
                        GeneralWnd<ImmediateWnd>.m_Self.m_IsSendGuildMsg = false;
                    }
                }
                break;
            case BackKeys.BackBtnType.IMMEDIATE_WND:
                if (bShow == true)
                {
                    // The immediate-battle window is only reactivated on restore. Its rankings and
                    // rule panels close through ImmediateWnd methods when popped as children.
                    GeneralWnd<ImmediateWnd>.m_Self.gameObject.SetActive(true);
                }
                break;
            case BackKeys.BackBtnType.IMMEDIATE_RANKING_ALL:
                if (bShow == false)
                {
                    GeneralWnd<ImmediateWnd>.m_Self.CloseAllRankingWnd();
                }
                break;
            case BackKeys.BackBtnType.IMMEDIATE_RULE:
            case BackKeys.BackBtnType.IMMEDIATE_RANKING:
            case BackKeys.BackBtnType.IMMEDIATE_CHANGE_BONUS:
                if (bShow == false)
                {
                    GeneralWnd<ImmediateWnd>.m_Self.CloseShowAllTypeWnd();
                }
                break;
			#endregion
        }
    }
}
