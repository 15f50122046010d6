/*
 * Runs a book window with two parts. The story view lists story nodes and their chapters across
 * four tabs. The character archive shows hero entries in rows of four, filtered by group. Init
 * sorts every _VIENTIANEBOOK_ record by cType into four lists, binds the buttons and opens the
 * first main-story tab. m_WndType and m_Type record the current view and tab, and each tab handler
 * reads them to return early or to pop the back-key stack first. Clicking a node calls
 * SetLittleTitleList, which rebuilds the chapter grid from quest or map progress. LateUpdate
 * enables only the archive rows near the visible area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

public class VientianeBookWnd : GeneralWnd<VientianeBookWnd>
{
	// 界面有两个分块，一个是剧情故事界面，一个是人物档案界面

	// 界面视图1，剧情故事界面
	// 可以切换四个部分：主线一，主线二，支线，和英雄
	// 主线一和主线二需要对应的剧情完成，对应剧情不随机，因为和任务相关

	#region Public Obj
	// 剧情故事界面
	public GameObject m_StoryDataWnd;
	
	// 人物档案
	public GameObject m_HeroDataWnd;

	// 一级标题按钮
	public GameObject m_StoryDataBtn;
	// 二级标题按钮
	public GameObject m_HeroDataBtn;

	// 界面滑动提示小手
	public GameObject m_DownTip;

	// 四个按钮
	public GameObject m_MainStoryBtn;
	public GameObject m_SecMainStoryBtn;
	public GameObject m_SubStoryBtn;
	public GameObject m_HeroStoryBtn;

	// 各个按钮背景
	public UISprite m_MainStoryBg;
	public UISprite m_SecMainStoryBg;
	public UISprite m_SubStoryBg;
	public UISprite m_HeroStoryBg;

	// 标题
	public UISprite m_VientianeBookPic;
	public UISprite m_DramaReviewPic;

	// 视图切换的标题
	public UISprite m_NowHeroGroupBG;

	// 剧情节点区域
	public GameObject m_BigTitleArea;
	// 单章节剧情区域
	public GameObject m_LittleTitleArea;

	// 剧情节点排列grid
	public UIGrid m_BigTitleGrid;
	// 章节排列grid
	public UIGrid m_LittleTitleGrid;

	// 视图主要切换按钮
	public GameObject m_TypeChangeBtn;
	public UILabel m_TypeChangeLabel;
	public GameObject m_SortConditionWnd;
	public GameObject m_BlackBtn;
	public GameObject m_AllHeroBtn;
	public GameObject m_PLHeroBtn;
	public GameObject m_TCHeroBtn;
	public GameObject m_GDHeroBtn;
	public GameObject m_MonsterBtn;
	public GameObject m_OtherHeroBtn;

	// 人物档案区域
	public GameObject m_HeroArea;
	// 人物收集数
	public UILabel m_HeroCountLabel;
	// 人物档案布局区域
	public UIDraggablePanel m_HeroReset;

	public enum WndType
	{
		StoryDataWnd_Big = 0,
		StoryDataWnd_Little = 1, 
		HeroDataWnd = 2,
	}
	
	// 界面类型
	public WndType m_WndType;

	// 要开启的地图ID
	private uint m_MapID;
	
	// 临时切换界面
	public WndType m_TempWndType;


	/// <summary>
	/// Records sorted by cType in SetVientianeData: 0 into main one, 3 into main two, 1 into side
	/// and 2 into hero. They are filled once and read by the tab handlers.
	/// </summary>
	List<_VIENTIANEBOOK_> m_VientianeMainDataList = new List<_VIENTIANEBOOK_>();
	List<_VIENTIANEBOOK_> m_VientianeSecMainDataList = new List<_VIENTIANEBOOK_>();
	List<_VIENTIANEBOOK_> m_VientianeSubDataList = new List<_VIENTIANEBOOK_>();
	List<_VIENTIANEBOOK_> m_VientianeHeroDataList = new List<_VIENTIANEBOOK_>();
	
	/// <summary>
	/// The window owns these spawned objects. Each rebuild destroys every entry before it clears
	/// its list.
	/// </summary>
	List<BigTitleObj> m_BigTitleObjList = new List<BigTitleObj>();
	List<LittleTitleObj> m_LittleTitleObjList = new List<LittleTitleObj>();
	List<HeroFourObj> m_HeroFourObjList = new List<HeroFourObj>();
	
	
	/// <summary>
	/// Starts at SUB2, not MAIN. Init calls ChooseMainStory with m_WndType already at
	/// StoryDataWnd_Big, and this value keeps that first call past the MAIN early return.
	/// </summary>
	_VIENTIANEBOOK_.Type m_Type = _VIENTIANEBOOK_.Type.SUB2;

	// 排序方式
	enum SortType
	{
		All = 0,
		PL = 1,
		TC = 2,
		GD = 3,
		Monster = 4,
		Other = 5,
	}
	/// <summary>
	/// The current archive filter, starting at PL. SetNowPick has a label and icon for every value
	/// except All.
	/// </summary>
	SortType m_SortType = SortType.PL;
	#endregion
	
	void Start()
	{
		Init();
	}
	
	void Init()
	{
		GData.soundManager.PlayBgm("14_home_take01", "ResDATA/BGM", false);
		
		// SetVientianeData must run before ChooseMainStory below, because that method searches
		// m_VientianeMainDataList.
		SetClickBtn();
		SetVientianeData();

		// Picks the title atlas by region. The first matching check wins, and any other region
		// uses the ui04 atlas.
		if(GData.CheckCountry_CH())
		{
			m_VientianeBookPic.LoadAndSetIconExbyAtlas("StoryDataTitle_ch", "uiWordForCH", true);
			m_DramaReviewPic.LoadAndSetIconExbyAtlas("StoryDataReplayTitle_ch", "uiWordForCH", true);
		}
		else if(GData.CheckCountry_JP())
		{
			m_VientianeBookPic.LoadAndSetIconExbyAtlas("StoryDataTitle_JP","uiWordForJP",true);
			m_DramaReviewPic.LoadAndSetIconExbyAtlas("drama_riview_JP","uiWordForJP",true);
		}
		else if(GData.CheckCountry_TI())
		{
			m_VientianeBookPic.LoadAndSetIconExbyAtlas("StoryDataTitle_ti", "uiWordForTI", true);
			m_DramaReviewPic.LoadAndSetIconExbyAtlas("StoryDataReplayTitle_TI", "uiWordForTI", true);
		}
		else
		{
			m_VientianeBookPic.LoadAndSetIconExbyAtlas("StoryDataTitle", "ui04", true);
			m_DramaReviewPic.LoadAndSetIconExbyAtlas("StoryDataReplayTitle", "ui04", true);
		}
		
		// Forces the node view so that ChooseMainStory below takes its first branch and never
		// plays the back key while the window opens.
		m_WndType = WndType.StoryDataWnd_Big;
		
		MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
		
		SetNowPick();
		
		ChooseMainStory(m_MainStoryBtn);
	}
	
	/// <summary>
	/// Binds each button through UIEventListener. Assigning onClick replaces any earlier handler,
	/// so a second call does not stack listeners.
	/// </summary>
	void SetClickBtn()
	{
		UIEventListener.Get(m_StoryDataBtn).onClick = OpenStoryDataWnd;
		UIEventListener.Get(m_HeroDataBtn).onClick = OpenHeroDataWnd;
		
		UIEventListener.Get(m_MainStoryBtn).onClick = ChooseMainStory;
		UIEventListener.Get(m_SecMainStoryBtn).onClick = ChooseSecMainStory;
		UIEventListener.Get(m_SubStoryBtn).onClick = ChooseSubStory;
		UIEventListener.Get(m_HeroStoryBtn).onClick = ChooseHeroStory;
		
		UIEventListener.Get(m_TypeChangeBtn).onClick = OpenSortConditionWnd;
		UIEventListener.Get(m_BlackBtn).onClick = CloseSortConditionWnd;
		UIEventListener.Get(m_AllHeroBtn).onClick = SortByAllHero;
		UIEventListener.Get(m_PLHeroBtn).onClick = SortByPLHero;
		UIEventListener.Get(m_TCHeroBtn).onClick = SortByTCHero;
		UIEventListener.Get(m_GDHeroBtn).onClick = SortByGDHero;
		UIEventListener.Get(m_MonsterBtn).onClick = SortByMonster;
		UIEventListener.Get(m_OtherHeroBtn).onClick = SortByOtherHero;

		// 废弃的全部英雄按钮
		m_AllHeroBtn.SetActive(false);
	}
	
	/// <summary>
	/// Shows the active filter on the sort button label and the header icon. No case matches All,
	/// so for All the previous label and icon stay.
	/// </summary>
	void SetNowPick()
	{
		switch(m_SortType)
		{
		case SortType.TC:
			m_TypeChangeLabel.text = _STRINGDATA_.GetString(1173);
			m_NowHeroGroupBG.LoadAndSetIconExbyAtlas("BtnTj_y", "ui17", true);
			break;
		case SortType.GD:
			m_TypeChangeLabel.text = _STRINGDATA_.GetString(1174);
			m_NowHeroGroupBG.LoadAndSetIconExbyAtlas("Btn_GD_y", "ui17", true);
			break;
		case SortType.PL:
			m_TypeChangeLabel.text = _STRINGDATA_.GetString(1175);
			m_NowHeroGroupBG.LoadAndSetIconExbyAtlas("Btn_PL_y", "ui17", true);
			break;
		case SortType.Monster:
			m_TypeChangeLabel.text = _STRINGDATA_.GetString(1176);
			m_NowHeroGroupBG.LoadAndSetIconExbyAtlas("Btn_Mon_y", "ui17", true);
			break;
		case SortType.Other:
			m_TypeChangeLabel.text = _STRINGDATA_.GetString(1177);
			m_NowHeroGroupBG.LoadAndSetIconExbyAtlas("Btn_Other_y", "ui17", true);
			break;
		}
	}
	
	/// <summary>
	/// Appends each record to one of four lists by cType and drops any other cType. The lists are
	/// never cleared, so a second call would add duplicates; Init calls this once.
	/// </summary>
	void SetVientianeData()
	{
		foreach(_VIENTIANEBOOK_ _data in _GAMEDATA_<uint, _VIENTIANEBOOK_>.GetDataList())
		{
			switch(_data.cType)
			{
			case 0:
				{
					m_VientianeMainDataList.Add(_data);
				}
				break;
			case 3:
				{
					m_VientianeSecMainDataList.Add(_data);
				}
				break;
			case 1:
				{
					m_VientianeSubDataList.Add(_data);
				}
				break;
			case 2:
				{
					m_VientianeHeroDataList.Add(_data);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Updates the widges.
	/// </summary>
	void UpdateWidges()
	{
		// clipRange holds the visible centre in x,y and the size in z,w. The vertical bounds are
		// moved into m_HeroArea's local space and widened by 150 on each side. Example: centre y
		// -600, height 600 and area y 0 give -1050 up to -150.
		float _leftBorder = m_HeroReset.panel.clipRange.x - m_HeroReset.panel.clipRange.z / 2.0f;
		float _rightBorder = m_HeroReset.panel.clipRange.x + m_HeroReset.panel.clipRange.z / 2.0f;
		float _upBorder = m_HeroReset.panel.clipRange.y - m_HeroReset.panel.clipRange.w / 2.0f - m_HeroArea.transform.localPosition.y - 150.0f;
		float _botBorder = m_HeroReset.panel.clipRange.y + m_HeroReset.panel.clipRange.w / 2.0f - m_HeroArea.transform.localPosition.y + 150.0f;
		
		foreach(HeroFourObj _obj in m_HeroFourObjList)
		{
			// A row is enabled only while its m_Center lies inside the bounds. SetData runs only
			// when a row turns from disabled to enabled, once each time it comes into range, not
			// every frame.
			bool isEnabled = _obj.enabled;
			_obj.enabled = (_obj.m_Center.x >= _leftBorder && _obj.m_Center.x <= _rightBorder && _obj.m_Center.y >= _upBorder && _obj.m_Center.y <= _botBorder);
			
			if(!isEnabled && _obj.enabled)
			{
				_obj.SetData();
			}
			
			if(_obj.enabled)
			{
				// Only enabled rows get their position set again from m_Center.
				_obj.transform.localPosition = _obj.m_Center;
			}
		}
		
		m_HeroReset.panel.Refresh();
	}
	
	void LateUpdate()
	{
		// Skips the layout pass unless the panel's CheckVisibility flag is set.
		if(m_HeroReset.panel.CheckVisibility)
		{
			UpdateWidges();
		}
	}
	
	// ----------------------------------------------------------------
	// 功能函数
	// ----------------------------------------------------------------
	// 打开剧情故事界面
	public void OpenStoryDataWnd(GameObject obj)
	{
		// Restores the story view type that OpenHeroDataWnd saved. Leaving the archive then lands
		// on the same node or chapter view.
		MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
		
		m_StoryDataWnd.SetActive(true);
		m_HeroDataWnd.SetActive(false);
		
		m_StoryDataBtn.SetActive(false);
		
		m_WndType = m_TempWndType;
	}
	/// <summary>
	/// Runs the same steps as OpenStoryDataWnd but takes no GameObject argument, so it can be
	/// called outside a click listener.
	/// </summary>
	public void OpenStoryDataWndForBackKeys()
	{
		MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
		
		m_StoryDataWnd.SetActive(true);
		m_HeroDataWnd.SetActive(false);
		
		m_StoryDataBtn.SetActive(false);
		
		m_WndType = m_TempWndType;
	}
	/// <summary>
	/// Sets both the current and the saved type to the node view. A later trip to the archive and
	/// back then also returns to the node list.
	/// </summary>
	public void OpenBigTitleForBackKeys()
	{
		m_WndType = WndType.StoryDataWnd_Big;
		m_TempWndType = m_WndType;
		
		m_BigTitleArea.SetActive(true);
		m_LittleTitleArea.SetActive(false);
	}
	// 打开人物档案界面
	public void OpenHeroDataWnd(GameObject obj = null)
	{
		MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
		
		m_StoryDataWnd.SetActive(false);
		m_HeroDataWnd.SetActive(true);
		
		m_HeroDataBtn.SetActive(false);
		
		m_TempWndType = m_WndType;
		m_WndType = WndType.HeroDataWnd;
		
		CreateHeroFourObjList();

		m_SortConditionWnd.SetActive(false);
	}
	
	// ------------------------------------------
	// 主线界面
	// ------------------------------------------
	// 选择主线一界面
	void ChooseMainStory(GameObject obj)
	{
		// 已在主线一的剧情节点界面则不处理
		// 不在剧情节点界面且不在英雄界面时，先返回上一级
		if(m_WndType == WndType.StoryDataWnd_Big)
		{
			if(m_Type == _VIENTIANEBOOK_.Type.MAIN)
			{
				return;
			}
		}
		else
		{
			if(m_Type == _VIENTIANEBOOK_.Type.SUB2)
			{
				
			}
			else
			{
				MainScreen.self.m_BackKeys.PlayBack(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
			}
		}
		
		
		m_WndType = WndType.StoryDataWnd_Big;
		m_Type = _VIENTIANEBOOK_.Type.MAIN;
		
		m_MainStoryBg.LoadAndSetIconExbyAtlas("StoryBtnLight", "ui_common01", true);
		m_SecMainStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		m_SubStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		m_HeroStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);

		m_BigTitleArea.SetActive(true);
		m_LittleTitleArea.SetActive(false);
		
		// 清除之前可能存在的 对象
		if(m_BigTitleObjList.Count != 0)
		{
			foreach(BigTitleObj _obj in m_BigTitleObjList)
			{
				DestroyObject(_obj.gameObject);
			}
			// Destroy takes effect only at the end of the frame. The children are detached now so
			// Reposition does not lay out objects that are about to be removed.
			m_BigTitleGrid.gameObject.transform.DetachChildren();
			
			m_BigTitleObjList.Clear();
		}
		
		// 找到前置任务已完成的主线一剧情
		List<uint> _questList = new List<uint>();
		
		// 101号剧情始终显示
		_questList.Add(101);
		
		// Each completed quest (cStep 2) unlocks the main-one record whose uPreCondition equals
		// its quest ID, and that record's id becomes a node. Example: if quest 5 is done and a
		// record with uPreCondition 5 has id 102, node 102 joins 101.
		foreach(DB_QUEST_DATA _questDBData in GData.PlayerParams.m_QuestData.Values.ToList().FindAll(r => { return r.cStep == 2; }))
		{
			_VIENTIANEBOOK_ _data = m_VientianeMainDataList.Find(r => { return r.uPreCondition == _questDBData.uQuestID; });
			
			if(_data != null && !_questList.Contains(_questDBData.uQuestID))
			{
				_questList.Add(_data.id);
			}
		}
		
		foreach(uint _questID in _questList)
		{
			// Each node gets SetLittleTitleList as its click callback, which opens the chapter
			// list for that node's id.
			BigTitleObj _bigTitleObj = BigTitleObj.Create(m_BigTitleGrid.transform, Vector3.zero, _questID, SetLittleTitleList);
			
			m_BigTitleObjList.Add(_bigTitleObj);
		}
		
		m_BigTitleGrid.sorted = true;
		m_BigTitleGrid.Reposition();
		
		// The scroll hint shows only when more than eight items are listed.
		m_DownTip.SetActive(m_BigTitleObjList.Count > 8);
	}
	
	// 主线二界面
	void ChooseSecMainStory(GameObject obj)
	{
		// 已在主线二的剧情节点界面则不处理
		// 不在剧情节点界面且不在英雄界面时，先返回上一级
		if(m_WndType == WndType.StoryDataWnd_Big)
		{
			if(m_Type == _VIENTIANEBOOK_.Type.MAIN2)
			{
				return;
			}
		}
		else
		{
			if(m_Type == _VIENTIANEBOOK_.Type.SUB2)
			{
				
			}
			else
			{
				MainScreen.self.m_BackKeys.PlayBack(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
			}
		}

		m_WndType = WndType.StoryDataWnd_Big;
		m_Type = _VIENTIANEBOOK_.Type.MAIN2;
		
		m_MainStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		m_SecMainStoryBg.LoadAndSetIconExbyAtlas("StoryBtnLight", "ui_common01", true);
		m_SubStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		m_HeroStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		
		m_BigTitleArea.SetActive(true);
		m_LittleTitleArea.SetActive(false);
		
		// 清除之前可能存在的 对象
		if(m_BigTitleObjList.Count != 0)
		{
			foreach(BigTitleObj _obj in m_BigTitleObjList)
			{
				DestroyObject(_obj.gameObject);
			}
			m_BigTitleGrid.gameObject.transform.DetachChildren();
			
			m_BigTitleObjList.Clear();
		}
		
		foreach(_VIENTIANEBOOK_ _data in m_VientianeSecMainDataList)
		{
			if(_data.uPreCondition == 0 || GData.PlayerParams.GetMapRate(_data.uPreCondition) == 1)
			{
				BigTitleObj _bigTitleObj = BigTitleObj.Create(m_BigTitleGrid.transform, Vector3.zero, _data.id, SetLittleTitleList);
				
				m_BigTitleObjList.Add(_bigTitleObj);
			}
		}
		
		m_BigTitleGrid.sorted = true;
		m_BigTitleGrid.Reposition();
		
		m_DownTip.SetActive(m_BigTitleObjList.Count > 8);
	}
	
	// 支线界面
	void ChooseSubStory(GameObject obj)
	{
		// 已在支线的剧情节点界面则不处理
		// 不在剧情节点界面且不在英雄界面时，先返回上一级
		if(m_WndType == WndType.StoryDataWnd_Big)
		{
			if(m_Type == _VIENTIANEBOOK_.Type.SUB1)
			{
				return;
			}
		}
		else
		{
			if(m_Type == _VIENTIANEBOOK_.Type.SUB2)
			{
				
			}
			else
			{
				MainScreen.self.m_BackKeys.PlayBack(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
			}
		}
		
		
		m_WndType = WndType.StoryDataWnd_Big;
		m_Type = _VIENTIANEBOOK_.Type.SUB1;
		
		m_MainStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		m_SecMainStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		m_SubStoryBg.LoadAndSetIconExbyAtlas("StoryBtnLight", "ui_common01", true);
		m_HeroStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		
		m_BigTitleArea.SetActive(true);
		m_LittleTitleArea.SetActive(false);
		
		// 清除之前可能存在的 对象
		if(m_BigTitleObjList.Count != 0)
		{
			foreach(BigTitleObj _obj in m_BigTitleObjList)
			{
				DestroyObject(_obj.gameObject);
			}
			m_BigTitleGrid.gameObject.transform.DetachChildren();
			
			m_BigTitleObjList.Clear();
		}
		
		foreach(_VIENTIANEBOOK_ _data in m_VientianeSubDataList)
		{
			BigTitleObj _bigTitleObj = BigTitleObj.Create(m_BigTitleGrid.transform, Vector3.zero, _data.id, SetLittleTitleList);
			
			m_BigTitleObjList.Add(_bigTitleObj);
		}
		
		m_BigTitleGrid.sorted = true;
		m_BigTitleGrid.Reposition();
		
		m_DownTip.SetActive(m_BigTitleObjList.Count > 8);
	}
	
	// 英雄界面
	void ChooseHeroStory(GameObject obj)
	{
		// 已在英雄的单章节界面则不处理
		// 在其他单章节界面时，先返回上一级
		if(m_WndType == WndType.StoryDataWnd_Little)
		{
			if(m_Type == _VIENTIANEBOOK_.Type.SUB2)
			{
				return;
			}
			MainScreen.self.m_BackKeys.PlayBack(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
		}
		
		// 这里直接跳转至 单章节界面，且无返回按键
		// 轮流创建每一个相对应的前置Map
		m_WndType = WndType.StoryDataWnd_Little;
		m_Type = _VIENTIANEBOOK_.Type.SUB2;
		
		m_MainStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		m_SecMainStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		m_SubStoryBg.LoadAndSetIconExbyAtlas("StoryBtnDark", "ui_common01", true);
		m_HeroStoryBg.LoadAndSetIconExbyAtlas("StoryBtnLight", "ui_common01", true);
		
		// 重建单剧情界面
		if(m_LittleTitleObjList.Count != 0)
		{
			foreach(LittleTitleObj _obj in m_LittleTitleObjList)
			{
				DestroyObject(_obj.gameObject);
			}
			m_LittleTitleGrid.gameObject.transform.DetachChildren();
			
			m_LittleTitleObjList.Clear();
		}
		
		// 检查 每个地图是否开启
		foreach(_VIENTIANEBOOK_ _data in m_VientianeHeroDataList)
		{
			// A hero entry appears only when GetMapRate of its uPreCondition is 1. It then uses
			// only index 0 of its arrays: state 0 when the map in uConditions[0] also rates 1,
			// state 2 otherwise.
			byte _mapRate = GData.PlayerParams.GetMapRate(_data.uPreCondition);
			
			if(_mapRate == 1)
			{
				// 检查剧情对应的地图是否开启
				_mapRate = GData.PlayerParams.GetMapRate(_data.uConditions[0]);
				
				if(_mapRate == 1)
				{
					LittleTitleObj _obj = LittleTitleObj.Create(m_LittleTitleGrid.transform, Vector3.zero, _data.uTalkIDs[0], _data.uPicIDs[0], _data.uConditions[0], 0, _data.sBigTitle, false);
					
					m_LittleTitleObjList.Add(_obj);
				}
				else
				{
					LittleTitleObj _obj = LittleTitleObj.Create(m_LittleTitleGrid.transform, Vector3.zero, _data.uTalkIDs[0], _data.uPicIDs[0], _data.uConditions[0], 2, _data.sBigTitle, false);
					
					m_LittleTitleObjList.Add(_obj);
				}
			}
		}
		
		m_BigTitleArea.SetActive(false);
		m_LittleTitleArea.SetActive(true);
		
		m_LittleTitleGrid.sorted = true;
		m_LittleTitleGrid.Reposition();
		
		m_DownTip.SetActive(m_LittleTitleObjList.Count > 8);
	}
	
	/// <summary>
	/// Serves as the click callback of every node. It looks up the record by mapId and uses it with
	/// no null check, so mapId must exist in the table. It pushes a back-key entry so the back key
	/// returns to the nodes. Main-one chapters take their state from quest progress; main-two and
	/// side chapters take it from map progress.
	/// </summary>
	public void SetLittleTitleList(uint mapId)
	{
		_VIENTIANEBOOK_ _data = _GAMEDATA_<uint, _VIENTIANEBOOK_>.GetData(mapId);
		
		List<uint> _questList1 = new List<uint>();		// 已完成任务
		List<uint> _questList2 = new List<uint>();		// 可接任务
		List<uint> _questList3 = new List<uint>();		// 未完成任务
		
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.VIENTIANEBOOK_WND, BackKeys.BackBtnType.VIENTIANEBOOKLittleTitle_WND);

		m_WndType = WndType.StoryDataWnd_Little;

		if (m_LittleTitleObjList.Count != 0)
		{
			foreach (LittleTitleObj _obj in m_LittleTitleObjList)
			{
				DestroyObject(_obj.gameObject);
			}
			m_LittleTitleGrid.gameObject.transform.DetachChildren();
			
			m_LittleTitleObjList.Clear();
		}
		
		// 根据点击的BigTitle 创建出对应的LittleTitle
		if (_data.cType == 0)
		{
			// 主线一
			// 找到完成，能接以及未完成三种任务
			foreach(DB_QUEST_DATA _questData in GData.PlayerParams.m_QuestData.Values.ToList())
			{
				// 1、已完成任务
				if(_questData.cStep == 2)
				{
					if(!_questList1.Contains(_questData.uQuestID))
					{
						_questList1.Add(_questData.uQuestID);
					}
				}
				// 2、能接任务
				else if(_questData.cStep == 1)
				{
					if(!_questList2.Contains(_questData.uQuestID))
					{
						_questList2.Add(_questData.uQuestID);
					}
				}
				// 3、未完成任务
				else if(_questData.cStep == 0)
				{
					if(!_questList3.Contains(_questData.uQuestID))
					{
						_questList3.Add(_questData.uQuestID);
					}
				}
			}
			
			// uConditions, uTalkIDs and uPicIDs are parallel arrays read with the same index. The
			// other two must be at least as long as uConditions.
			for(int i = 0; i < _data.uConditions.Length; ++i)
			{
				// 无ID则不添加
				if(_data.uConditions[i] == 0)
					continue;
				
				// The state argument follows the first list that holds the quest: done gives 0,
				// can take 1, in progress 2, and none of them 3. Quest-based chapters pass true as
				// the last argument and map-based chapters pass false.
				if(_questList1.Contains(_data.uConditions[i]))
				{
					LittleTitleObj _obj = LittleTitleObj.Create(m_LittleTitleGrid.transform, Vector3.zero, _data.uTalkIDs[i], _data.uPicIDs[i], _data.uConditions[i], 0, _GAMEDATA_<uint, _QUESTDATA_>.GetData(_data.uConditions[i]).pName, true);
					
					m_LittleTitleObjList.Add(_obj);
				}
				else if(_questList2.Contains(_data.uConditions[i]))
				{
					LittleTitleObj _obj = LittleTitleObj.Create(m_LittleTitleGrid.transform, Vector3.zero, _data.uTalkIDs[i], _data.uPicIDs[i], _data.uConditions[i], 1, _GAMEDATA_<uint, _QUESTDATA_>.GetData(_data.uConditions[i]).pName, true);
					
					m_LittleTitleObjList.Add(_obj);
				}
				else if(_questList3.Contains(_data.uConditions[i]))
				{
					LittleTitleObj _obj = LittleTitleObj.Create(m_LittleTitleGrid.transform, Vector3.zero, _data.uTalkIDs[i], _data.uPicIDs[i], _data.uConditions[i], 2, _GAMEDATA_<uint, _QUESTDATA_>.GetData(_data.uConditions[i]).pName, true);
					
					m_LittleTitleObjList.Add(_obj);
				}
				else
				{
					// 未领取的任务，条件取前一个任务
					uint _condition = i > 0 ? _data.uConditions[i - 1] : _data.uConditions[i];
					LittleTitleObj _obj = LittleTitleObj.Create(m_LittleTitleGrid.transform, Vector3.zero, _data.uTalkIDs[i], _data.uPicIDs[i], _condition, 3, _GAMEDATA_<uint, _QUESTDATA_>.GetData(_data.uConditions[i]).pName, true);
					
					m_LittleTitleObjList.Add(_obj);
				}
			}
		}
		else if(_data.cType == 1 || _data.cType == 3)
		{
			// 支线和主线二
			// 找到所有子剧情
			for(int i = 0; i < _data.uConditions.Length; ++i)
			{
				// 无ID则不添加
				if(_data.uConditions[i] == 0)
					continue;
				
				// A map rate of 1 gives state 0. Otherwise the state is 4 if the player's
				// m_MapDatas already holds the map and 3 if it does not. Names here come from
				// _MAPDATA_, not _QUESTDATA_.
				byte _mapRate = GData.PlayerParams.GetMapRate(_data.uConditions[i]);
				
				// 解锁
				if(_mapRate == 1)
				{
					LittleTitleObj _obj = LittleTitleObj.Create(m_LittleTitleGrid.transform, Vector3.zero, _data.uTalkIDs[i], _data.uPicIDs[i], _data.uConditions[i], 0, _GAMEDATA_<uint, _MAPDATA_>.GetData(_data.uConditions[i]).pName, false);
					
					m_LittleTitleObjList.Add(_obj);
				}
				// 已锁，但地图现有数据中有该地图，则表示该地图已开启为新地图
				else
				{
					LittleTitleObj _obj;
					if(GData.PlayerParams.m_MapDatas.ContainsKey(_data.uConditions[i]))
						_obj = LittleTitleObj.Create(m_LittleTitleGrid.transform, Vector3.zero, _data.uTalkIDs[i], _data.uPicIDs[i], _data.uConditions[i], 4, _GAMEDATA_<uint, _MAPDATA_>.GetData(_data.uConditions[i]).pName, false);
					else
						_obj = LittleTitleObj.Create(m_LittleTitleGrid.transform, Vector3.zero, _data.uTalkIDs[i], _data.uPicIDs[i], _data.uConditions[i], 3, _GAMEDATA_<uint, _MAPDATA_>.GetData(_data.uConditions[i]).pName, false);
					
					m_LittleTitleObjList.Add(_obj);
				}
			}
		}
		
		// The chapter grid replaces the node grid after either branch. For any other cType the
		// grid is left empty but still shown.
		m_BigTitleArea.SetActive(false);
		m_LittleTitleArea.SetActive(true);
		
		m_LittleTitleGrid.sorted = true;
		m_LittleTitleGrid.Reposition();
		
		m_DownTip.SetActive(m_LittleTitleObjList.Count > 8);
	}
	
	/// <summary>
	/// Rebuilds the archive for the current filter. It resets the scroll, picks hero group records
	/// of the chosen group and orders them by uHeroNo. It pads them to a multiple of four and
	/// builds one HeroFourObj per row of four. UpdateWidges then enables only the rows near the
	/// view.
	/// </summary>
	public void CreateHeroFourObjList()
	{
		Resources.UnloadUnusedAssets();
		
		// Moves the clip centre back to 0,0 while keeping its size, and puts the panel back at its
		// start position. A new list therefore always opens scrolled to the top.
		m_HeroReset.panel.clipRange = new Vector4(0.0f, 0.0f, m_HeroReset.panel.clipRange.z, m_HeroReset.panel.clipRange.w);

		m_HeroReset.gameObject.transform.localPosition = new Vector3(0.0f, -35.0f, -10.0f);
		
		// 恢复设定的参数
		SpringPanel _springPanel = m_HeroReset.gameObject.GetComponent<SpringPanel>();
		// A SpringPanel left from a drag would keep moving the panel toward its old target and
		// undo the reset above, so it is removed.
		if(_springPanel != null)
		{
			Destroy(_springPanel);
		}
		
		// 清除之前可能存在的 对象
		if(m_HeroFourObjList.Count != 0)
		{
			foreach(HeroFourObj _obj in m_HeroFourObjList)
			{
				DestroyObject(_obj.gameObject);
			}
			
			m_HeroFourObjList.Clear();
		}
		
		// 当前分类的人物列表
		SortedList<uint, uint> _pickedHeroDataIDList = new SortedList<uint, uint>();

		// 人物总数
		int _heroCount = 0;
		// 已收集数
		int _heroHaveCount = 0;

		// Every filter keeps records with a nonzero uHeroNo. All takes any group; PL takes cGroup
		// 3, TC 1, GD 2, Monster 4 and Other 5. Each kept record adds to the total, and to the
		// collected count when IsLogHeroPicID is true.
		switch(m_SortType)
		{
		case SortType.All:
			{
				foreach(_HEROGROUPDATA_ _data in _GAMEDATA_<uint, _HEROGROUPDATA_>.GetDataList())
				{
					if(_data.uHeroNo != 0)
					{
						_pickedHeroDataIDList.Add(_data.uHeroNo, _data.id);
						
						if(GData.PlayerParams.IsLogHeroPicID(_data.id))
						{
							_heroHaveCount++;
						}

						_heroCount++;
					}
				}
			}
			break;
		case SortType.PL:
			{
				foreach(_HEROGROUPDATA_ _data in _GAMEDATA_<uint, _HEROGROUPDATA_>.GetDataList())
				{
					if(_data.uHeroNo != 0 && _data.cGroup == 3)
					{
						_pickedHeroDataIDList.Add(_data.uHeroNo, _data.id);
						
						if(GData.PlayerParams.IsLogHeroPicID(_data.id))
						{
							_heroHaveCount++;
						}

						_heroCount++;
					}
				}
			}
			break;
		case SortType.TC:
			{
				foreach(_HEROGROUPDATA_ _data in _GAMEDATA_<uint, _HEROGROUPDATA_>.GetDataList())
				{
					if(_data.uHeroNo != 0 && _data.cGroup == 1)
					{
						_pickedHeroDataIDList.Add(_data.uHeroNo, _data.id);
						
						if(GData.PlayerParams.IsLogHeroPicID(_data.id))
						{
							_heroHaveCount++;
						}

						_heroCount++;
					}
				}
			}
			break;
		case SortType.GD:
			{
				foreach(_HEROGROUPDATA_ _data in _GAMEDATA_<uint, _HEROGROUPDATA_>.GetDataList())
				{
					if(_data.uHeroNo != 0 && _data.cGroup == 2)
					{
						_pickedHeroDataIDList.Add(_data.uHeroNo, _data.id);
						
						if(GData.PlayerParams.IsLogHeroPicID(_data.id))
						{
							_heroHaveCount++;
						}

						_heroCount++;
					}
				}
			}
			break;
		case SortType.Monster:
			{
				foreach(_HEROGROUPDATA_ _data in _GAMEDATA_<uint, _HEROGROUPDATA_>.GetDataList())
				{
					if(_data.uHeroNo != 0 && _data.cGroup == 4)
					{
						_pickedHeroDataIDList.Add(_data.uHeroNo, _data.id);
						
						if(GData.PlayerParams.IsLogHeroPicID(_data.id))
						{
							_heroHaveCount++;
						}

						_heroCount++;
					}
				}
			}
			break;
		case SortType.Other:
			{
				foreach(_HEROGROUPDATA_ _data in _GAMEDATA_<uint, _HEROGROUPDATA_>.GetDataList())
				{
					if(_data.uHeroNo != 0 && _data.cGroup == 5)
					{
						_pickedHeroDataIDList.Add(_data.uHeroNo, _data.id);
						
						if(GData.PlayerParams.IsLogHeroPicID(_data.id))
						{
							_heroHaveCount++;
						}

						_heroCount++;
					}
				}
			}
			break;
		}
		
		List<uint> _idList = new List<uint>();
		_idList = _pickedHeroDataIDList.Values.ToList();
		
		// 若不足4的倍数则补齐
		if(_idList.Count % 4 != 0)
		{
			for(int i = (_idList.Count % 4); i < 4; ++i)
			{
				_idList.Add(0);
			}
		}
		
		// 3列
		for(int i = 0; i < 3; ++i)
		{
			HeroFourObj _tempObj = null;
			
			for(int j = 0; true; ++j)
			{
				int _idnum = j * 3 + i;
				
				if(_idnum >= _idList.Count / 4)
				{
					break;
				}
				
				Vector3 _vPos = new Vector3(0.0f, 0 - 300 * _idnum, -5.0f);
				
				// Creates the first row of each chain; each later row is cloned from the previous
				// row in the same chain.
				if(_tempObj == null)
				{
					HeroFourObj _obj = HeroFourObj.Create(m_HeroArea.transform, _vPos, _idList[_idnum * 4], _idList[_idnum * 4 + 1], _idList[_idnum * 4 + 2], _idList[_idnum * 4 + 3]);
					
					m_HeroFourObjList.Add(_obj);
					
					_tempObj = _obj;
				}
				else
				{
					_tempObj = HeroFourObj.Clone(_tempObj, _vPos, _idList[_idnum * 4], _idList[_idnum * 4 + 1], _idList[_idnum * 4 + 2], _idList[_idnum * 4 + 3]);
					
					m_HeroFourObjList.Add(_tempObj);
				}
				
				// New rows start disabled, so UpdateWidges below sees the change to enabled for
				// visible rows and calls SetData on them.
				_tempObj.enabled = false;
			}
		}
		
		UpdateWidges();
		
		// Passes the collected and total counts to the format string as one argument, for example
		// "7/12".
		m_HeroCountLabel.text = string.Format(_STRINGDATA_.GetString(5807), (_heroHaveCount + "/" + _heroCount));
	}

	void OpenSortConditionWnd(GameObject obj)
	{
		m_SortConditionWnd.SetActive(true);
	}

	void CloseSortConditionWnd(GameObject obj)
	{
		m_SortConditionWnd.SetActive(false);
	}
	
	void SortByAllHero(GameObject obj)
	{
	}
	
	/// <summary>
	/// Picking the active filter only closes the popup. A new filter updates the label and icon,
	/// rebuilds the rows, then closes the popup. The TC, GD, Monster and Other handlers follow the
	/// same steps.
	/// </summary>
	void SortByPLHero(GameObject obj)
	{
		if(m_SortType == SortType.PL)
		{
			m_SortConditionWnd.SetActive(false);
			return;
		}

		m_SortType = SortType.PL;
		
		SetNowPick();
		
		CreateHeroFourObjList();
		
		m_SortConditionWnd.SetActive(false);
	}
	
	void SortByTCHero(GameObject obj)
	{
		if(m_SortType == SortType.TC)
		{
			m_SortConditionWnd.SetActive(false);
			return;
		}

		m_SortType = SortType.TC;
		
		SetNowPick();
		
		CreateHeroFourObjList();
		
		m_SortConditionWnd.SetActive(false);
	}
	
	void SortByGDHero(GameObject obj)
	{
		if(m_SortType == SortType.GD)
		{
			m_SortConditionWnd.SetActive(false);
			return;
		}

		m_SortType = SortType.GD;
		
		SetNowPick();
		
		CreateHeroFourObjList();
		
		m_SortConditionWnd.SetActive(false);
	}
	
	void SortByMonster(GameObject obj)
	{
		if(m_SortType == SortType.Monster)
		{
			m_SortConditionWnd.SetActive(false);
			return;
		}

		m_SortType = SortType.Monster;
		
		SetNowPick();
		
		CreateHeroFourObjList();
		
		m_SortConditionWnd.SetActive(false);
	}
	
	void SortByOtherHero(GameObject obj)
	{
		if(m_SortType == SortType.Other)
		{
			m_SortConditionWnd.SetActive(false);
			return;
		}

		m_SortType = SortType.Other;
		
		SetNowPick();
		
		CreateHeroFourObjList();
		
		m_SortConditionWnd.SetActive(false);
	}

	public void SetActiveMapID(uint mapID)
	{
		m_MapID = mapID;
	}

	/// <summary>
	/// Handles the special-area reply and gathers each uMapID from it. If m_MapID divided by 100 is
	/// among them, it opens the map set by SetActiveMapID; otherwise it shows an alert. Example:
	/// m_MapID 12305 gives 123, which must appear in aSPMapDatas.
	/// </summary>
	public void OpenActiveMap(M2C_LoadSPArea recvparam)
	{
		// 激活地图ID
		List<uint> _spMapArea = new List<uint>();
		
		for(int i = 0; i < recvparam.aSPMapDatas.Length; ++i)
			_spMapArea.Add(recvparam.aSPMapDatas[i].uMapID);


		// 如果该地图已激活，则进入对应的地图 否则提示窗口
		if(_spMapArea.Contains(m_MapID / 100))
		{
			MainScreen.self.OpenMapWnd_ShortCut(m_MapID);
		}
		else
		{
			AlertWnd.Create(m_Self.transform, new Vector3(0.0f, 0.0f, -1200.0f), _STRINGDATA_.GetString(5820));
		}
	}
}
