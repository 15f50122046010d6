/*
 * Drives a map window with three pages, tracked in the static m_NowPage: page 1 shows map points
 * on a chapter map and in two grids, page 2 lists the areas behind a clicked point, and page 3
 * lists an area's stages or shows its stage-point view. A click stores the point in static
 * m_MapPointData; ToNextArea then builds the area list itself or posts a request whose reply (such
 * as OnM2C_LoadSPArea) builds it, and an area choice ends in SetSelectStageArea. The statics
 * outlive the window, so Create and ObjShow reopen it on the saved page. Init loads a per-login
 * MapSetInfo from PlayerPrefs as JSON, and OnDestroy saves it. Announcement banners rotate on
 * three-second coroutine timers, and raids spend item 252 plus AP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks.Base;
using Newtonsoft.Json;
using Oblefen.Tasks;

using UnityEngine;

/// <summary>
/// One instance at a time, reached through GeneralWnd&lt;MapWnd2&gt;.m_Self; Create builds it and
/// ObjShow picks the page to rebuild.
/// </summary>
public class MapWnd2 : GeneralWnd<MapWnd2> 
{
	/// <summary>
	/// Per-login view settings, stored as JSON under "PPKEYS_MAP_SET_INFO_" plus login_id.
	/// m_ChaputerType 0 or 1 selects the CH1 background and 2 selects chapter two, where
	/// m_SelectSecBigMap 0 or 1 picks CH2_F or CH2_B. The three uint fields hold the last MAINSTAGE
	/// point id clicked in CH1, CH2_F and CH2_B, which SetBackGround uses to restore the hero
	/// position.
	/// </summary>
	public class MapSetInfo
	{
		/// <summary>
		/// Written by Init from m_MapPointData and read by SetBackGround; values other than 0, 1
		/// and 2 leave the background unset.
		/// </summary>
		public byte m_ChaputerType;
		/// <summary>
		/// 1 means the side map panel is slid open (see MoveMainPoint); OnChangeMap flips it
		/// between 0 and 1.
		/// </summary>
		public int m_SelectSpMap;
		public int m_SelectSecBigMap;
		public uint m_FirBigMapPoint;
		public uint m_SecSmallMapPoint;
		public uint m_SecBigMapPoint;
	}
	
	/// <summary>
	/// Decides the area button colour, which ShowMenu offset and description apply, and whether
	/// locked areas are hidden or greyed.
	/// </summary>
	public enum MapType
	{
		MainQuest = 0, SPEvent = 1, PVP = 2,
		// The stage area page (m_NowPage 3), as BackKeys compares it.
		STAGEAREAWND = 3,
	}

	public enum Chapter
	{
		NULL = 0, CH1 = 1, CH2 = 2,
	}

	/// <summary>
	/// Small point icons parented under m_MapPointArea on the chapter map; SetMapPoint and
	/// UpdateMapPoint rebuild them, and GoFromMapPoint looks clicks up here by point id.
	/// </summary>
	private List<MapPointObj> m_MapPointObjs = new List<MapPointObj>();
	
	public GameObject m_BigMapArea;
	public UIDraggablePanel m_BigMapDragPanel;
	public GameObject[] m_ChaputerMaps;
	/// <summary>
	/// Transform of whichever m_ChaputerMaps entry is active, set by Init or SetBackGround.
	/// SetMapArea and SetSelectStageArea scale it to 0.5, and FocusStagePoint uses the scale from
	/// the big-map data, so one of those setters must run first.
	/// </summary>
	private Transform m_ScaleMap;
	public Transform m_MapPointArea;
	public GameObject m_MainMapArea;
	public UIGrid m_SpMapPointGrid;
	private List<MapPointObj> m_SpMapPointObjs = new List<MapPointObj>();
	
	public GameObject m_EventMapTitleObj;
	
	public GameObject m_OldMainMapArea;
	public UIGrid m_OldSpMapPointGrid;
	public UIGrid m_OldMainMapPointGrid;
	/// <summary>
	/// Grid entries for MAINSTAGE points, paired with their small icons; UpdateMapPoint rebuilds
	/// this list too.
	/// </summary>
	private List<MapPointObj> m_OldMainMapPointObjs = new List<MapPointObj>();
	/// <summary>
	/// Grid entries for every other non-NULL point type; only SetMapPoint rebuilds them, and
	/// GoFromSpMapPoint searches them on click.
	/// </summary>
	private List<MapPointObj> m_OldSpMapPointObjs = new List<MapPointObj>();
	public GameObject m_OldMainMapTitleObj;
	public GameObject m_OldEventMapTitleObj;
	
	public GameObject m_MainAnnArea;
	public GameObject m_AnnounceArea;
	/// <summary>
	/// Page-1 banners built by InitAnnounce and rotated vertically by NextPage and
	/// DetailMovePageEffect.
	/// </summary>
	private List<MapAnnPicObj> m_MapAnnPicObjList = new List<MapAnnPicObj>();
	public GameObject m_ChangeMapBtn;
	public GameObject m_ChangeMapBtn2;
	public GameObject m_ChangeMapPic;
	public GameObject m_ChangeChaputerBtn;

	/// <summary>
	/// Hero marker on the chapter map; FocusMapPoint destroys and reloads it on every call and
	/// shows it only on page 1.
	/// </summary>
	private MapHeroObj m_aMapHeroObj;
	/// <summary>
	/// Description panel slides from x=900 to x=0 when shown and is parked back at 900 when page 1
	/// is rebuilt.
	/// </summary>
	private Vector3 v3MapAreaFrom = new Vector3(900, 0, 0);
	private Vector3 v3MapAreaTo = new Vector3(0, 0, 0);
	/// <summary>
	/// Side map panel travels between x=470 (closed) and x=260 (open).
	/// </summary>
	private Vector3 v3SpMapAreaFrom = new Vector3(470, 0, 0);
	private Vector3 v3SpMapAreaTo = new Vector3(260, 0, 0);
	[HideInInspector] public _MAPPOINTDATA_.Chaputer m_NowChaputer;
	public MapSetInfo m_Info = new MapSetInfo();

	public const string PPKEYS_MAP_SET_INFO = "PPKEYS_MAP_SET_INFO";
	/// <summary>
	/// Horizontal distance of one area-banner slide; new banners start one step off to the side so
	/// only the first is in view.
	/// </summary>
	const int m_nMovePos = 720;
	const int m_nMovePos2 = 1440;
	/// <summary>
	/// Duration in seconds of a banner slide and of the chapter-change fade, not a speed.
	/// </summary>
	private float m_fMoveSpeed = 0.3f;
	/// <summary>
	/// Blocks chapter-button clicks while set.
	/// </summary>
	private bool m_bAnim;
	/// <summary>
	/// Tracks whether the old main-map grid panel is shown; OnMenuArea toggles it and every page
	/// change resets it to false.
	/// </summary>
	private bool m_bOpen;

	/// <summary>
	/// Fixed positions for the NEWHAND point, chosen by cSex in SetMapPoint and UpdateMapPoint.
	/// </summary>
	public const int chinaPosx = -109;
	public const int chinaPosy = -362;
	public const int japanPosx = 264;
	public const int japanPosy = 392;
	public const int indiaPosx = -200;
	public const int indiaPosy = 131;

	/// <summary>
	/// When this map's rate is 1, SetMapPoint shows the chapter-select button.
	/// </summary>
	public const uint FirChLastMap = 208312;
	
	public GameObject m_SelectArea;

	//公告Page區域
	public GameObject m_AreaAnnArea;
	public GameObject m_AnnounceArea_Area;
	private List<MapAnnPicObj> m_MapAnnPicObjList_Area = new List<MapAnnPicObj>();
	/// <summary>
	/// Parallel to m_MapAnnPicObjList_Area, one base position per banner (all (0,0,-10)), used as
	/// slide origins by DetailMovePageEffect_Area.
	/// </summary>
	private List<Vector3> m_ObjStartPos_Area = new List<Vector3>();
	public GameObject m_NextAnnBtn_Area;
	public GameObject m_PrevAnnBtn_Area;

	//地圖選擇區
	public GameObject m_SelectMapArea;
	public GameObject m_MapArea;
	public UIGrid m_MapAreaGrid;
	public UIDraggablePanel m_AreaDragPanel;
	public GameObject m_DescationArea;
	public UILabel m_DescationTitle;
	public UILabel m_Descation;
	private Vector3 v3AreaFrom = new Vector3(0, -640, 0);
	private Vector3 v3AreaTo = Vector3.zero;
	/// <summary>
	/// Index of the banner coming into view; both banner sets share it and the two Init methods
	/// reset it to 0.
	/// </summary>
	private int m_nindex;
	/// <summary>
	/// Index of the banner leaving view during the current slide.
	/// </summary>
	private int m_nextindex;
	
	/// <summary>
	/// Set while a banner slide runs so paging clicks and timer ticks do nothing until the effect
	/// ends.
	/// </summary>
	private bool m_bIsMoving;

	//關卡列表區
	[HideInInspector] 
	public List<MenuBtn01> m_MapAreaBtns = new List<MenuBtn01>();
	/// <summary>
	/// Once true, SetMapArea skips its slide-in animation and SetSelectStageArea skips the
	/// description tween; SetMapArea sets it on its first run.
	/// </summary>
	[HideInInspector] 
	public bool m_bIsSetting; 

	public GameObject m_SelectStageArea;
	public UILabel m_AreaCh;
	public UILabel m_AreaName;
	public UILabel m_Bouns;
	public GameObject m_MapListWarning;
	public GameObject BounsInfo;	
	[HideInInspector] 
	public List<MapObj> m_MapObjList = new List<MapObj>();
	public UIGrid m_MapGrid;
	public UIDraggablePanel m_StageDragPanel;
	public UIDraggablePanel m_ChallengeReset;
	public GameObject m_ChallengeArea;
	private List<ChallengeObj> m_ChallengeObjList = new List<ChallengeObj>();
	[HideInInspector]
	public ChallengeObj m_ChallengeTarget = null;
	public GameObject m_AllChallengeArea;
	public GameObject m_RaidsButton;
	public GameObject m_RaidsCheck;
	/// <summary>
	/// Mirrors PlayerPrefs "Raids" (0 or 1); when true, the stage list keeps only cleared maps and
	/// clicks start raids.
	/// </summary>
	private bool m_bRaids = false;
	/// <summary>
	/// SP map entries from the latest M2C_LoadSPArea, searched by GoToSetStageArea for area
	/// descriptions.
	/// </summary>
	private List<DB_SPMAP_DATA> m_SpArea = new List<DB_SPMAP_DATA>();
	/// <summary>
	/// Map and count chosen in OnSendRaids and sent by SendRaidsOne or SendRaidsTen.
	/// </summary>
	private uint m_RaidsMapID = 0;
	private byte m_RaidsCount = 10;
	
	[HideInInspector]
	public static uint m_LastMapID = 0;
	
	/// <summary>
	/// Static so a re-created window can return to the same area in ObjShow.
	/// </summary>
	public static uint m_uAreaID = 0;
	public static MapType m_NowMapType = MapType.MainQuest;
	/// <summary>
	/// 1 = map points, 2 = area list, 3 = stage list or stage-point view; other values make ObjShow
	/// only run Init.
	/// </summary>
	public static byte m_NowPage = 0;
	
	public GameObject m_StagePointArea;
	public Transform m_StageAreaParent;
	private bool bInit;
	public GameObject m_MapPointObj;
	/// <summary>
	/// Point last clicked; ToNextArea, Init and the description panel read it, and it survives
	/// window re-creation.
	/// </summary>
	public static _MAPPOINTDATA_ m_MapPointData;
	public static bool m_AfterBattle = false;
	public static bool m_FirstWin;
	public StageAreaWnd m_StageAreaWnd;
	/// <summary>
	/// Set to null by Create unless bShowDropItem is true; a non-null list makes each stage object
	/// call SetDropItemIcon.
	/// </summary>
	public static List<uint> m_DropItemMap = new List<uint>();
	public static uint m_DropItemXid = 0;

	/// <summary>
	/// Description of the last chosen SP area; shown instead of the point description while
	/// m_NowMapType is SPEvent.
	/// </summary>
	public static string temp = string.Empty;

	/// <summary>
	/// Re-culls the challenge entries every frame, but only while the challenge list is active and
	/// its panel reports itself visible.
	/// </summary>
	void LateUpdate ()
	{
		if( m_AllChallengeArea.activeSelf == true &&
		    m_ChallengeReset.panel.CheckVisibility == true )
		{
			UpdateChallengeWidges();
		}
	}

	/// <summary>
	/// Enables only the challenge entries whose centres lie inside the scroll panel's clip
	/// rectangle. In clipRange, x and y are the centre and z and w the size, so the edges are
	/// centre ± size/2. The vertical edges are shifted by the container's local y because entries
	/// sit inside m_ChallengeArea, and each is padded by 52.5. With clipRange (0,-170,720,600) and
	/// container y 0, the limits are -522.5 and 182.5. An entry that has just become enabled loads
	/// its content via SetData.
	/// </summary>
	void UpdateChallengeWidges()
	{
		var leftFlag = m_ChallengeReset.panel.clipRange.x - 
	    	(m_ChallengeReset.panel.clipRange.z /  2f);
		var rightFlag = m_ChallengeReset.panel.clipRange.x + 
		    	(m_ChallengeReset.panel.clipRange.z /  2f);
		var downFlag = m_ChallengeReset.panel.clipRange.y - 
			(m_ChallengeReset.panel.clipRange.w /  2f) - 
		    	m_ChallengeArea.transform.localPosition.y - 
			    52.5f;
		var upFlag = m_ChallengeReset.panel.clipRange.y + 
			(m_ChallengeReset.panel.clipRange.w /  2f) -  
		    	m_ChallengeArea.transform.localPosition.y +
			52.5f;

		foreach(var oneObj in m_ChallengeObjList)
		{
			// Remember the old state so SetData runs only on the hidden-to-visible transition, not
			// every frame.
			bool preFlag = oneObj.enabled;
			oneObj.enabled = 
		    		(oneObj.m_Center.x >= leftFlag && oneObj.m_Center.x <= rightFlag) &&
			    	(oneObj.m_Center.y >= downFlag && oneObj.m_Center.y <= upFlag);

			if( preFlag == false &&
			    	oneObj.enabled == true)
			{
				oneObj.SetData();
			}

			// Snap visible entries back to their stored centre so their position follows m_Center.
			if( oneObj.enabled == true )
			    	oneObj.transform.localPosition = oneObj.m_Center;
		}

		// Redraw the panel after enabling or disabling widgets this frame.
		m_ChallengeReset.panel.Refresh();
	}
	
	/// <summary>
	/// Rebuilds the challenge entries as a single column spaced 155 apart (entry n at y = -155·n).
	/// With isInit, the scroll is first reset to clip centre (0,-170) and panel position (0,0,-20),
	/// and any SpringPanel is removed so a running scroll spring does not move the list afterwards.
	/// </summary>
	private void UpdateChallengeObjList(List<_CHALLENGEDATA_> challengeList, bool isInit)
	{
		if( isInit == true )
		{
			m_ChallengeReset.panel.clipRange = 
				new Vector4(0, -170f, 
				            m_ChallengeReset.panel.clipRange.z, 
				            		m_ChallengeReset.panel.clipRange.w);

			m_ChallengeReset.gameObject.transform.localPosition = 
		    			new Vector3(0, 0, -20);

			var NowSpringPanel = 
				m_ChallengeReset.gameObject.GetComponent<SpringPanel>();

			if( NowSpringPanel != null )
				UnityEngine.Object.Destroy(NowSpringPanel);
		}

		// DestroyObject is deferred until the end of the frame; clearing the list stops later code
		// from using the doomed entries.
		if(m_ChallengeObjList.Count != 0)
		{
			foreach(var oneObj in m_ChallengeObjList)
			{
				UnityEngine.Object.DestroyObject(oneObj.gameObject);
			}
			
			m_ChallengeObjList.Clear();
		}

		// Walks indices in four chains: chain i visits i, i+4, i+8 and so on. With six entries,
		// chain 0 builds 0 and 4, chain 1 builds 1 and 5, and chains 2 and 3 build 2 and 3. The
		// first entry in a chain is created and later ones are cloned from the previous entry in
		// that chain. m_ChallengeObjList therefore ends up in chain order, not index order.
		for(int i = 0; i < 4; i++)
		{
			int loopTime = 0;
			int startIndex = 0;
			ChallengeObj preObj = null;

			while((startIndex = loopTime * 4 + i) < challengeList.Count)
			{
				var localPos = new Vector3(0f, 
				                           0 - 155 * startIndex, 0);
				
				if(preObj == null)
				{
					var tempObj = ChallengeObj.Create( m_ChallengeArea.transform, localPos,
					                                  		challengeList[startIndex], 
				                                  			ClickChallenge);
					
					m_ChallengeObjList.Add(tempObj);
					
					preObj = tempObj;
				}
				else 
				{
					preObj = ChallengeObj.Clone( preObj, localPos, 
					                                  challengeList[startIndex],
					                            ClickChallenge );
					
					m_ChallengeObjList.Add(preObj);
				}

				// Everything starts hidden; the UpdateChallengeWidges call below enables what
				// falls inside the clip area.
				preObj.enabled = false;
				
				++loopTime;
			}
		}

		UpdateChallengeWidges();
	}

	/// <summary>
	/// Remembers the clicked entry and asks the server for its challenge map by uSPMapID.
	/// </summary>
	private void ClickChallenge(ChallengeObj obj)
	{
		m_ChallengeTarget = obj;

		NetworkTask.PostPacket(	new C2M_GetChallengeMapData{
			                       	uMapID = obj.m_ChallengeData.uSPMapID });
	}

	/// <summary>
	/// Destroy is deferred, so childCount stays the same during the loop and every child is
	/// visited; DetachChildren then removes them from the hierarchy at once so a following layout
	/// pass does not see them.
	/// </summary>
	private void ClearChildObj( GameObject obj )
	{
		if(obj.transform.childCount != 0)
		{
			for(int i = 0; i < obj.transform.childCount; i++)
			{
				GameObject oneObj = obj.transform.GetChild(i).gameObject;
				UnityEngine.Object.Destroy(oneObj);
			}
			
			obj.gameObject.transform.DetachChildren();
		}
	}
	
	/// <summary>
	/// Builds page 1: it hides the area and stage panels and clears all three point collections. It
	/// then filters the map-point table by tutorial state, system switches, level and
	/// prerequisites, and places each point on the chapter map and/or in the old grids. Finally it
	/// lays out the grids and rebuilds the page-1 banners. UpdateMapPoint repeats the filtering but
	/// rebuilds only the chapter-map icons and the main grid.
	/// </summary>
	public void SetMapPoint()
	{
		m_BigMapArea.SetActive(true);
		m_ChangeMapBtn.SetActive(false);
		m_ChangeMapBtn2.SetActive(true);
		// The chapter-select button appears only when map FirChLastMap has rate 1.
		m_ChangeChaputerBtn.SetActive( GData.PlayerParams.GetMapRate(FirChLastMap) == 1 );
		m_SelectArea.SetActive(false);
		m_SelectMapArea.SetActive(false);
		m_SelectStageArea.SetActive(false);
		m_StagePointArea.SetActive(false);
		m_MainMapArea.SetActive(false);
		m_OldMainMapArea.SetActive(false);
		m_bOpen = false;
		m_DescationArea.transform.localPosition = v3MapAreaFrom;
		
		// At tutorial group 43 or 55 the side panel is forced closed and its saved toggle reset;
		// otherwise it reopens only if it was saved open and the page is 1.
		if (NewHandWnd.m_Self != null && 
		    (NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 43 || NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 55)) 
		{
			StartCoroutine(MoveMainPoint(false));
			m_Info.m_SelectSpMap = 0;
		}
		else
		{
			if(m_Info.m_SelectSpMap == 1 && m_NowPage == 1) 	StartCoroutine(MoveMainPoint(m_Info.m_SelectSpMap == 1));
		}
		
		// Destroy is deferred, so indexing by childCount here visits every child once.
		if (m_MapPointObjs.Count > 0) {
			for(int i = 0; i < this.m_MapPointArea.gameObject.transform.childCount; i++) {
				Destroy(this.m_MapPointArea.gameObject.transform.GetChild(i).gameObject);
			}
			m_MapPointObjs.Clear();
		}

		if (m_OldMainMapPointObjs.Count > 0) {
			for(int i = 0; i < this.m_OldMainMapPointGrid.gameObject.transform.childCount; i++) {
				Destroy(this.m_OldMainMapPointGrid.gameObject.transform.GetChild(i).gameObject);
			}
			// Detaching at once keeps the grid's next reposition from counting children that are
			// only marked for destruction.
			this.m_OldMainMapPointGrid.gameObject.transform.DetachChildren();
			m_OldMainMapPointObjs.Clear();
		}

		if (m_OldSpMapPointObjs.Count > 0) {
			for(int i = 0; i < this.m_OldSpMapPointGrid.gameObject.transform.childCount; i++) {
				Destroy(this.m_OldSpMapPointGrid.gameObject.transform.GetChild(i).gameObject);
			}
			this.m_OldSpMapPointGrid.gameObject.transform.DetachChildren();
			m_OldSpMapPointObjs.Clear();
		}

		// The progress value packs an area id and a two-digit part: /100 gives the area id and
		// %100 the rest. For 30412 this gives area 304 and 12, so preObjInTW is true because 12 ≥
		// 12.
		var maxArea_Pro =  GData.PlayerParams.GetMaxMainAreaRate();
		var maxArea = _GAMEDATA_<uint, _AREADATA_>.GetData(maxArea_Pro / 100);
		var preObjInTW = maxArea_Pro % 100 >= 12;
		// True while the BATTLE tutorial flag is unset. In that state only NEWHAND points survive
		// the switch below; once the flag is set, NEWHAND points are dropped and the others are
		// gated.
		var notNewHand = !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE);

		var dataList = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();
		for (int i = 0; i < dataList.Count; i++)
		{
			var data = dataList[i];
			uint preAreaID = 0;
			
			if(data != null)
			{
				preAreaID = data.uPreMapID;
			}
			else 
			{
				continue;
			}
			
			byte preArea = GData.PlayerParams.GetMapRate(preAreaID);

			// A point whose prerequisite map has rate 0 is dropped outside JP; in JP it is kept
			// and greyed further down.
			if(preAreaID > 0 && preArea == 0 && 
			   GData.CheckCountry_JP() == false )
				continue;
			
			string status = string.Empty;
			byte preBranch = 0;
			bool preCheck = false;
			Color colorIn = Color.white;
			Color colorOut = Color.white;
				
			// Feature points need their system switch and a minimum level (VERSUS 10, SURVIVAL 30,
			// POINT_COLLECTION 10, BOSS 5, HIT_WALL 5) and are dropped when their Check…Open call
			// returns true.
			switch (data.cMapType) {
			case _MAPPOINTDATA_.MAP_TYPE.VERSUS:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PVP_BATTLE_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 10)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.SURVIVAL:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PVE_BATTLE_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 30)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.POINT_COLLECTION:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.POINT_COLLECTION_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 10 || GData.PlayerParams.CheckPointCollectionOpen() == true)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.CAMPAIGN:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.ACTIVITY_POINTS_SYSTEM) == false)
					continue;
		
				// pMapPointDesc holds the activity id as text; Convert.ToInt32 throws
				// FormatException if it is not numeric, and the point is dropped when the activity
				// is missing or its cSwitch is 0.
				var act = GData.PlayerParams.m_ActivityDatas.Find(n => n.act_id == Convert.ToInt32(data.pMapPointDesc));
	                    
				if(act == null || act.cSwitch == 0)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.BOSS:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.BOSS_FIGHT_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 5 || GData.PlayerParams.CheckBossFightOpen() == true)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.HIT_WALL:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.HITWALL_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 5 || GData.PlayerParams.CheckHitWallOpen() == true)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.CASINO:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.CASINO_SYSTEM) == false)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.CHALLENGE:
				// A CHALLENGE point needs at least one challenge and challenge data whose type
				// equals the number in pMapPointDesc.
				if (notNewHand || _CHALLENGEDATA_.GetChallengeCount() == 0 || 
				    _CHALLENGEDATA_.GetChallengeMapDataByType(Convert.ToUInt32(data.pMapPointDesc)) == null)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.PEACH_TREE:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PEACH_TREE_SYSTEM) == false)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.IMMEDIATE:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.IMMEDIATE_BATTLE_SYSTEM) == false || GData.PlayerParams.CheckImmediateOpen() == true)
					continue;
				break;

			case _MAPPOINTDATA_.MAP_TYPE.NEWHAND:
				if (notNewHand == false)
					continue;

				// Writes the position and picture id into this data record itself, by cSex: 1 uses
				// the india constants with "7", 2 the japan ones with "9", 3 the china ones with
				// "1"; other values keep the record's own values.
				m_MapPointData = data;
				switch (GData.PlayerParams.m_SelfData.cSex)
				{
				case 1:
					data.aBuildPlace = new int[] { indiaPosx, indiaPosy };
					data.pMapPointPicID = "7";
					break;
				case 2:
					data.aBuildPlace = new int[] { japanPosx, japanPosy };
					data.pMapPointPicID = "9";
					break;
				case 3:
					data.aBuildPlace = new int[] { chinaPosx, chinaPosy };
					data.pMapPointPicID = "1";
					break;
				}
				preBranch = 1;
				break;

			case _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE:
				if (notNewHand == true)
				continue;
				
				// preBranch for a MAINSTAGE point ends as 1 if any of its NORMAL areas qualifies
				// and as 2 otherwise. An area qualifies if it has no prerequisite and its
				// second-to-last map is not at rate 1, which needs at least two maps. It also
				// qualifies if its prerequisite is cleared, preObjInTW is false and the max area's
				// map point is this point, or if preObjInTW is true and the prerequisite's area id
				// (uPreMap/100) equals the max area id.
				var areaDataList = _AREADATA_.GetAreaData(_AREADATA_.Type.NORMAL, true, data.id);
			                                          
				if (areaDataList == null || areaDataList.Count == 0)
					continue;
				
				// Points whose last area has no maps are skipped entirely.
				var areaMaps = _MAPDATA_.GetAreaMaps(areaDataList.Last().id);
				if (areaMaps == null || areaMaps.Length == 0)
					continue;

				bool anyFlag = false;
				
				foreach (var oneArea in areaDataList)
				{
					if (oneArea.uPreMap == 0)
					{
						var preAreaMaps = _MAPDATA_.GetAreaMaps(oneArea.id);

						if( GData.PlayerParams.GetMapRate(
							preAreaMaps[preAreaMaps.Length - 2]) != 1 )
						{
							preBranch = 1;
							anyFlag = true;
						}
					}
					if ((GData.PlayerParams.GetMapRate(oneArea.uPreMap) == 1 &&
					     preObjInTW == false && maxArea.uMapPoint == data.id)
					 || (preObjInTW == true && oneArea.uPreMap / 100 == maxArea.id)) 
					{
						preBranch = 1;
						anyFlag = true;
					}
				}

				if (anyFlag == false)
					preBranch = 2;

				break;
			case _MAPPOINTDATA_.MAP_TYPE.EVENTSTAGE:
				if (notNewHand == true)
					continue;

				// Event points get a status text and green tints, with the inner colour 70% and
				// the outer 40% of the way from gray to green.
				status = _STRINGDATA_.GetString(4713);
				colorIn = Color.Lerp (Color.gray, Color.green, 0.7f);
				colorOut = Color.Lerp (Color.gray, Color.green, 0.4f);
				break;
			default:
				if (notNewHand == true)
					continue;
				break;
			}
			
			// These types belong to a chapter and are placed only when their cChaputer matches the
			// chapter on screen.
			if (data.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE || data.cMapType == _MAPPOINTDATA_.MAP_TYPE.NEWHAND || data.cMapType == _MAPPOINTDATA_.MAP_TYPE.GOTO_JP || data.cMapType == _MAPPOINTDATA_.MAP_TYPE.GETOUT_JP) {
				if (data.cChaputer != m_NowChaputer)
					continue;
				MapPointObj tempMapPointObj = MapPointObj.SmallCreate(m_MapPointArea, data, status, colorIn, colorOut, preBranch, preCheck);
				tempMapPointObj.m_DragContent.draggablePanel = m_BigMapDragPanel;
				// Names count down from 100000 as the id rises, so a larger id gets a smaller
				// name.
				tempMapPointObj.name = (100000 - data.id).ToString();
				// The GOTO_JP and GETOUT_JP points switch between the two chapter-two maps instead
				// of opening areas.
				if (data.cMapType == _MAPPOINTDATA_.MAP_TYPE.GOTO_JP || data.cMapType == _MAPPOINTDATA_.MAP_TYPE.GETOUT_JP)
					UIEventListener.Get(tempMapPointObj.gameObject).onClick += OnChangeBigMap;
				else
					UIEventListener.Get(tempMapPointObj.gameObject).onClick += GoFromMapPoint;
				// JP-only locked state: the icon is darkened, the click handler is replaced with
				// null, and the status text and picture are cleared.
				if (preAreaID > 0 && preArea == 0 && 
				    GData.CheckCountry_JP() == true && 
				    data.cMapType != _MAPPOINTDATA_.MAP_TYPE.NEWHAND) 
				{
					tempMapPointObj.m_MapPointPic.color = Color.Lerp(Color.black, Color.gray, 0.5f);
					UIEventListener.Get(tempMapPointObj.gameObject).onClick = null;
					tempMapPointObj.m_MapPointStatus.text = string.Empty;
					status = string.Empty;
					tempMapPointObj.m_MapPointStatusPic.atlas = null;
				}
				
				m_MapPointObjs.Add(tempMapPointObj);
				
				if(data.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE)
				{
					// Each MAINSTAGE point also gets a grid entry. Non-JP locked points never
					// reach this line, so here the lock check needs no country test.
					MapPointObj tempMapPointObj2 = MapPointObj.Create(m_OldMainMapPointGrid.gameObject.transform, data, string.Empty, colorIn, colorOut, preBranch);
					tempMapPointObj2.name = (50000 - data.id).ToString();
					UIEventListener.Get(tempMapPointObj2.gameObject).onClick += GoFromMapPoint;
					
					if (preAreaID > 0 && preArea == 0)
					{
						tempMapPointObj2.m_MapPointPic.color = Color.Lerp(Color.black, Color.gray, 0.5f);
						UIEventListener.Get(tempMapPointObj2.gameObject).onClick = null;
						tempMapPointObj2.m_MapPointStatus.text = string.Empty;
						tempMapPointObj2.m_MapPointStatusPic.atlas = null;
					}
					
					m_OldMainMapPointObjs.Add(tempMapPointObj2);
				}
			} else {
				// Other non-NULL types always go into the old SP grid, and onto the chapter map
				// only while CH1 is shown.
				if (data.cMapType != _MAPPOINTDATA_.MAP_TYPE.NULL) {
					MapPointObj tempMapPointObj2 = MapPointObj.Create(m_OldSpMapPointGrid.gameObject.transform, data, string.Empty, colorIn, colorOut, preBranch);
					tempMapPointObj2.name = (50000 - data.id).ToString();
					UIEventListener.Get(tempMapPointObj2.gameObject).onClick += GoFromSpMapPoint;
					m_OldSpMapPointObjs.Add (tempMapPointObj2);

					// During tutorial groups 43 and 55, a touch box is put over the VERSUS or
					// IMMEDIATE grid entry respectively.
					if(NewHandWnd.m_Self != null )
					{
						if(NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 43 && 
						   tempMapPointObj2.m_MapPointData.cMapType == _MAPPOINTDATA_.MAP_TYPE.VERSUS)
						{
							NewHandWnd.AddTouchBox(tempMapPointObj2.transform, 
							                       new Vector3(-90, 60, -100) , new Vector3(180, 150, 1));
						}
						else if(NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 55 && 
						        tempMapPointObj2.m_MapPointData.cMapType == _MAPPOINTDATA_.MAP_TYPE.IMMEDIATE)
						{
							NewHandWnd.AddTouchBox(tempMapPointObj2.transform, 
							                       new Vector3(-90, 60, -100) , new Vector3(180, 150, 1));
						}
					}

					if(m_NowChaputer != _MAPPOINTDATA_.Chaputer.CH1)
						continue;
					
					MapPointObj tempMapPointObj = MapPointObj.SmallCreate(m_MapPointArea, data, status, colorIn, colorOut, preBranch, preCheck);
					tempMapPointObj.m_DragContent.draggablePanel = m_BigMapDragPanel;
					tempMapPointObj.name = (100000 - data.id).ToString();
					UIEventListener.Get(tempMapPointObj.gameObject).onClick += GoFromMapPoint;
					
					m_MapPointObjs.Add(tempMapPointObj);
				}
			}
		}
		// Stacks the layout top-down: each grid sits 100 below its title, and the old main title
		// sits below the old SP grid by its row height times its rows (three per row). With 7
		// entries there are 3 rows, so with cellHeight 120 the title sits at gridY − 360 + 50.
		UnityEngine.Vector3 OtherPos = this.m_EventMapTitleObj.gameObject.transform.localPosition;
		UnityEngine.Vector3 SelfPos = this.m_SpMapPointGrid.gameObject.transform.localPosition;
		this.m_SpMapPointGrid.gameObject.transform.localPosition = new Vector3(SelfPos.x, OtherPos.y - 100, SelfPos.z);
		SelfPos = this.m_SpMapPointGrid.gameObject.transform.localPosition;
		// After the line above, the next use of SelfPos is further down, so this refresh has no
		// effect on layout.
		this.m_SpMapPointGrid.Reposition();
		
		int m_RowCount = Mathf.CeilToInt((m_OldSpMapPointObjs.Count) / 3f);

		UnityEngine.Vector3 OtherPos2 = this.m_OldEventMapTitleObj.gameObject.transform.localPosition;
		UnityEngine.Vector3 SelfPos2 = this.m_OldSpMapPointGrid.gameObject.transform.localPosition;
		UnityEngine.Vector3 OtherPos3 = this.m_OldMainMapTitleObj.gameObject.transform.localPosition;
		UnityEngine.Vector3 SelfPos3 = this.m_OldMainMapPointGrid.gameObject.transform.localPosition;

		this.m_OldEventMapTitleObj.gameObject.transform.localPosition = new Vector3(OtherPos2.x, SelfPos2.y, OtherPos2.z);
		OtherPos2 = this.m_OldEventMapTitleObj.gameObject.transform.localPosition;
		
		this.m_OldSpMapPointGrid.gameObject.transform.localPosition = new Vector3(SelfPos2.x, OtherPos2.y - 100, SelfPos2.z);
		SelfPos2 = this.m_OldSpMapPointGrid.gameObject.transform.localPosition;
		
		this.m_OldMainMapTitleObj.gameObject.transform.localPosition = new Vector3(OtherPos3.x, SelfPos2.y - (this.m_OldSpMapPointGrid.cellHeight * m_RowCount) + 50, OtherPos3.z);
		OtherPos3 = this.m_OldMainMapTitleObj.gameObject.transform.localPosition;

		this.m_OldMainMapPointGrid.gameObject.transform.localPosition = new Vector3(SelfPos3.x, OtherPos3.y - 100, SelfPos3.z);
		
		// Flag the grids so they lay out their new children on their next update instead of
		// immediately.
		this.m_OldSpMapPointGrid.repositionNow = true;
		this.m_OldMainMapPointGrid.repositionNow = true;
		
		// Build the banners; with none, the banner area is hidden.
		SetAnn();
		
		if (m_MapAnnPicObjList.Count == 0) m_MainAnnArea.SetActive(false);
	}

	/// <summary>
	/// Re-runs the SetMapPoint filter after a chapter or sub-map change but rebuilds only the
	/// chapter-map icons and the old main grid. The old SP grid and its entries are kept, and no
	/// tutorial touch boxes are added. EVENTSTAGE has no case here, so it falls to default and
	/// keeps white colours and empty status. The method then re-aligns the main grid under the
	/// existing SP rows and recentres on the hero.
	/// </summary>
	public void UpdateMapPoint()
	{
		if (m_MapPointObjs.Count > 0) 
		{
            for(int i = 0; i < this.m_MapPointArea.gameObject.transform.childCount; i++) 
			{
				Destroy(this.m_MapPointArea.gameObject.transform.GetChild(i).gameObject);
            }
            m_MapPointObjs.Clear();
        }
		
		if (m_OldMainMapPointObjs.Count > 0) {
			for(int i = 0; i < this.m_OldMainMapPointGrid.gameObject.transform.childCount; i++) {
				Destroy(this.m_OldMainMapPointGrid.gameObject.transform.GetChild(i).gameObject);
			}
			this.m_OldMainMapPointGrid.gameObject.transform.DetachChildren();
			m_OldMainMapPointObjs.Clear();
		}

		// Same unpacking as in SetMapPoint: area id = value/100, and the low two digits decide
		// preObjInTW.
		var maxArea_Pro =  GData.PlayerParams.GetMaxMainAreaRate();
		var maxArea = _GAMEDATA_<uint, _AREADATA_>.GetData(maxArea_Pro / 100);
		var preObjInTW = maxArea_Pro % 100 >= 12;
		var notNewHand = !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE);
		
		var dataList = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();		
		for (int i = 0; i < dataList.Count; i++)
		{
			var data = dataList[i];
			uint preAreaID = 0;
			
			if(data != null)
			{
				preAreaID = data.uPreMapID;
			}
			else 
			{
				continue;
			}
			
			byte preArea = GData.PlayerParams.GetMapRate(preAreaID);

			if(preAreaID > 0 && preArea == 0 && 
			   GData.CheckCountry_JP() == false )
				continue;
			
			string status = string.Empty;
			byte preBranch = 0;
			bool preCheck = false;
			Color colorIn = Color.white;
			Color colorOut = Color.white;
				
			switch (data.cMapType) 
			{
			case _MAPPOINTDATA_.MAP_TYPE.VERSUS:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PVP_BATTLE_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 10)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.SURVIVAL:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PVE_BATTLE_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 30)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.POINT_COLLECTION:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.POINT_COLLECTION_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 10 || GData.PlayerParams.CheckPointCollectionOpen() == true)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.CAMPAIGN:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.ACTIVITY_POINTS_SYSTEM) == false)
					continue;
		
				var act = GData.PlayerParams.m_ActivityDatas.Find(n => n.act_id == Convert.ToInt32(data.pMapPointDesc));
	                    
				if(act == null || act.cSwitch == 0)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.BOSS:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.BOSS_FIGHT_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 5 || GData.PlayerParams.CheckBossFightOpen() == true)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.HIT_WALL:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.HITWALL_SYSTEM) == false || GData.PlayerParams.m_SelfData.nLevel < 5 || GData.PlayerParams.CheckHitWallOpen() == true)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.CASINO:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.CASINO_SYSTEM) == false)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.CHALLENGE:
				if (notNewHand || _CHALLENGEDATA_.GetChallengeCount() == 0 || 
				    _CHALLENGEDATA_.GetChallengeMapDataByType(Convert.ToUInt32(data.pMapPointDesc)) == null)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.PEACH_TREE:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PEACH_TREE_SYSTEM) == false)
					continue;
				break;
			case _MAPPOINTDATA_.MAP_TYPE.IMMEDIATE:
				if (notNewHand || GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.IMMEDIATE_BATTLE_SYSTEM) == false || GData.PlayerParams.CheckImmediateOpen() == true)
					continue;
				break;

			case _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE:
				if (notNewHand == true)
					continue;

				var areaDataList = _AREADATA_.GetAreaData(_AREADATA_.Type.NORMAL, true, data.id);
			                                          
				if (areaDataList == null || areaDataList.Count == 0)
					continue;
				
				var areaMaps = _MAPDATA_.GetAreaMaps(areaDataList.Last().id);
				if (areaMaps == null || areaMaps.Length == 0)
					continue;

				bool anyFlag = false;

				foreach (var oneArea in areaDataList)
				{
					if (oneArea.uPreMap == 0)
					{
						var preAreaMaps = _MAPDATA_.GetAreaMaps(oneArea.id);

						if( GData.PlayerParams.GetMapRate(
							preAreaMaps[preAreaMaps.Length - 2]) != 1 )
						{
							preBranch = 1;
							anyFlag = true;
						}
					}
					if ((GData.PlayerParams.GetMapRate(oneArea.uPreMap) == 1 &&
					     preObjInTW == false && maxArea.uMapPoint == data.id)
					 || (preObjInTW == true && oneArea.uPreMap / 100 == maxArea.id)) 
					{
						preBranch = 1;
						anyFlag = true;
					}
				}

				if (anyFlag == false)
					preBranch = 2;

				break;

			case _MAPPOINTDATA_.MAP_TYPE.NEWHAND:
				if (notNewHand == false)
					continue;

				m_MapPointData = data;
				switch (GData.PlayerParams.m_SelfData.cSex)
				{
				case 1:
					data.aBuildPlace = new int[] { indiaPosx, indiaPosy };
					data.pMapPointPicID = "7";
					break;
				case 2:
					data.aBuildPlace = new int[] { japanPosx, japanPosy };
					data.pMapPointPicID = "9";
					break;
				case 3:
					data.aBuildPlace = new int[] { chinaPosx, chinaPosy };
					data.pMapPointPicID = "1";
					break;
				}
				preBranch = 1;
				break;

			default:
				if (notNewHand == true)
					continue;
				break;
			}
			
			if (data.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE || 
			    data.cMapType == _MAPPOINTDATA_.MAP_TYPE.NEWHAND || 
			    data.cMapType == _MAPPOINTDATA_.MAP_TYPE.GOTO_JP || 
			    data.cMapType == _MAPPOINTDATA_.MAP_TYPE.GETOUT_JP) 
			{
				if (data.cChaputer != m_NowChaputer)
					continue;
				MapPointObj tempMapPointObj = MapPointObj.SmallCreate(m_MapPointArea, data, status, colorIn, colorOut, preBranch, preCheck);
				tempMapPointObj.m_DragContent.draggablePanel = m_BigMapDragPanel;
				tempMapPointObj.name = (100000 - data.id).ToString();
				if (data.cMapType == _MAPPOINTDATA_.MAP_TYPE.GOTO_JP || data.cMapType == _MAPPOINTDATA_.MAP_TYPE.GETOUT_JP)
					UIEventListener.Get(tempMapPointObj.gameObject).onClick += OnChangeBigMap;
				else
					UIEventListener.Get(tempMapPointObj.gameObject).onClick += GoFromMapPoint;
				if (preAreaID > 0 && preArea == 0 && 
				    GData.CheckCountry_JP() == true && 
				    data.cMapType != _MAPPOINTDATA_.MAP_TYPE.NEWHAND) 
				{
					tempMapPointObj.m_MapPointPic.color = Color.Lerp(Color.black, Color.gray, 0.5f);
					UIEventListener.Get(tempMapPointObj.gameObject).onClick = null;
					tempMapPointObj.m_MapPointStatus.text = string.Empty;
					status = string.Empty;
					tempMapPointObj.m_MapPointStatusPic.atlas = null;
				}
				
				m_MapPointObjs.Add(tempMapPointObj);
				
				if(data.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE)
				{
					MapPointObj tempMapPointObj2 = MapPointObj.Create(m_OldMainMapPointGrid.gameObject.transform, data, string.Empty, colorIn, colorOut, preBranch);
					tempMapPointObj2.name = (50000 - data.id).ToString();
					UIEventListener.Get(tempMapPointObj2.gameObject).onClick += GoFromMapPoint;
					
					if (preAreaID > 0 && preArea == 0)
					{
						tempMapPointObj2.m_MapPointPic.color = Color.Lerp(Color.black, Color.gray, 0.5f);
						UIEventListener.Get(tempMapPointObj2.gameObject).onClick = null;
						tempMapPointObj2.m_MapPointStatus.text = string.Empty;
						tempMapPointObj2.m_MapPointStatusPic.atlas = null;
					}
					
					m_OldMainMapPointObjs.Add(tempMapPointObj2);
				}
			} else {
				// Non-chapter points appear on the chapter map only in CH1; they are not added to
				// any grid here.
				if (data.cMapType != _MAPPOINTDATA_.MAP_TYPE.NULL) 
				{   if (m_NowChaputer != _MAPPOINTDATA_.Chaputer.CH1)
						continue;
					
					MapPointObj tempMapPointObj = MapPointObj.SmallCreate(m_MapPointArea, data, status, colorIn, colorOut, preBranch, preCheck);
					tempMapPointObj.m_DragContent.draggablePanel = m_BigMapDragPanel;
					tempMapPointObj.name = (100000 - data.id).ToString();
					UIEventListener.Get(tempMapPointObj.gameObject).onClick += GoFromMapPoint;
					
					m_MapPointObjs.Add(tempMapPointObj);
				}
			}
		}

		// The row count comes from the SP entries kept since SetMapPoint, so the main title lands
		// below them unchanged.
		var aMaxRowCount = Mathf.CeilToInt((m_OldSpMapPointObjs.Count) / 3f);
		var SelfPos2 = this.m_OldSpMapPointGrid.gameObject.transform.localPosition;
		var OtherPos3 = this.m_OldMainMapTitleObj.gameObject.transform.localPosition;
		var SelfPos3 = this.m_OldMainMapPointGrid.gameObject.transform.localPosition;

		this.m_OldMainMapTitleObj.gameObject.transform.localPosition = new Vector3(OtherPos3.x, 
		                                            SelfPos2.y - (this.m_OldSpMapPointGrid.cellHeight * aMaxRowCount) + 50, 
		                                            OtherPos3.z);
		OtherPos3 = this.m_OldMainMapTitleObj.gameObject.transform.localPosition;

		this.m_OldMainMapPointGrid.gameObject.transform.localPosition = new Vector3(SelfPos3.x, 
		                                            OtherPos3.y - 100, 
		                                            SelfPos3.z);
		
		this.m_OldMainMapPointGrid.repositionNow = true;

		// Re-place the hero marker and scroll the chapter map to it.
		StartCoroutine (FocusMapPoint ());
	}
	
	/// <summary>
	/// Click on a chapter-map icon or main-grid entry. During tutorial group 43 only VERSUS points
	/// react. The point is resolved to its chapter-map icon by id, so Find must succeed or
	/// .gameObject throws.
	/// </summary>
	void GoFromMapPoint(GameObject obj)
	{
		if(GData.PlayerParams.CanClickBtn(1) == false)
			return;

		MapPointObj mapPoint = obj.GetComponent<MapPointObj>();

		if(NewHandWnd.m_Self != null)
		{
			if(NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 43 && mapPoint.m_MapPointData.cMapType != _MAPPOINTDATA_.MAP_TYPE.VERSUS)
				return;
		}

		m_MapPointData = mapPoint.m_MapPointData;
		
		m_MapPointObj = m_MapPointObjs.Find(x => x.m_MapPointData.id == mapPoint.m_MapPointData.id).gameObject;
		
		ToNextArea ();
	}
	
	/// <summary>
	/// Same as GoFromMapPoint, but the clicked object is resolved in the old SP grid list.
	/// </summary>
	void GoFromSpMapPoint(GameObject obj)
	{
		if(GData.PlayerParams.CanClickBtn(1) == false)
			return;

		MapPointObj mapPoint = obj.GetComponent<MapPointObj>();
		
		if(NewHandWnd.m_Self != null)
		{
			if(NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 43 && mapPoint.m_MapPointData.cMapType != _MAPPOINTDATA_.MAP_TYPE.VERSUS)
				return;
		}

		m_MapPointData = mapPoint.m_MapPointData;
		
		m_MapPointObj = m_OldSpMapPointObjs.Find(x => x.m_MapPointData.id == mapPoint.m_MapPointData.id).gameObject;
		
		ToNextArea ();
	}

	/// <summary>
	/// Acts on the current m_MapPointData. MAINSTAGE and NEWHAND build the area list at once
	/// through SetMapArea. EVENTSTAGE, CAMPAIGN, CASINO, SURVIVAL, BOSS, POINT_COLLECTION and
	/// CHALLENGE post a request, which is answered elsewhere. ObjShow calls this again on page 2,
	/// so an SP event list is re-requested after the window is re-created.
	/// </summary>
	public void ToNextArea()
	{
		m_Descation.text = m_MapPointData.pMapPointDesc;
		
		// For main stages, remember the point's position for the hero marker, and its id under the
		// chapter on screen so SetBackGround can restore it after a restart.
		if (m_MapPointData.cMapType == _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE) {
			MainScreen.m_MapPointPos = new Vector2(m_MapPointData.aBuildPlace[0], m_MapPointData.aBuildPlace[1]);
      		switch(m_NowChaputer) {
      		case _MAPPOINTDATA_.Chaputer.CH1:
      			m_Info.m_FirBigMapPoint = m_MapPointData.id;
      			break;
      		case _MAPPOINTDATA_.Chaputer.CH2_F:
      			m_Info.m_SecSmallMapPoint = m_MapPointData.id;
      			break;
      		case _MAPPOINTDATA_.Chaputer.CH2_B:
      			m_Info.m_SecBigMapPoint = m_MapPointData.id;
      			break;
      		}
      	}
        
        List<_AREADATA_> areaData = new List<_AREADATA_>();

		var notNewHand = !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE);

		switch (m_MapPointData.cMapType) {
		case _MAPPOINTDATA_.MAP_TYPE.EVENTSTAGE:
			if(MainScreen.self.CheckPartyCost() == false)
				return;
			// Shows tutorial 10 the first time an event is opened.
			if(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_ACYIVITY)==false)
			{
				NewHandWnd.ShowNewHand(10, null);
			}
			
			m_NowMapType = MapType.SPEvent;
			C2M_LoadSPArea send = new C2M_LoadSPArea();
			NetworkTask.PostPacket(send);
			break;
		case _MAPPOINTDATA_.MAP_TYPE.CAMPAIGN:

			if (MainScreen.self.CheckPartyCost() == false)
				return;
				
			// Checks run in this order: full heroes offers the melting pot, full items shows a
			// note, and a full melting-pot exp asks first (yes continues via DoClickEvent, no
			// opens the hero window). Only if all pass is the activity requested.
			if(GData.PlayerParams.IsHeroFull())
			{
				AlertYesNo.Create(GData.m_MainPanel.transform, 
				                  new Vector3(0, 0, -1500), 
				                  _STRINGDATA_.GetString(4918), null, 
				                  OpenMeltingPotWnd, 
				                  string.Empty, _STRINGDATA_.GetString(1268),
				                  false, false, false, false);
			}
			else if(GData.PlayerParams.IsItemFull())
			{
				MainTask.m_MainTask.SendNote(4917, null);
			}
            else if (GData.PlayerParams.m_SelfData.nMeltingPotExp >= GData.PlayerParams.GetMaxMelitingPotExp()) {
                AlertYesNo.Create (GData.m_MainPanel.transform, new Vector3 (0, 0, -1500), _STRINGDATA_.GetString (3512), DoClickEvent, MainScreen.self.OpenHeroWnd, _STRINGDATA_.GetString (3513), _STRINGDATA_.GetString (3514), false, false, false, false);
            }
            else {
				NetworkTask.PostPacket(new C2M_GetActivityData{uActivityID = Convert.ToUInt32(m_MapPointData.pMapPointDesc)});
            }
			break;
            case _MAPPOINTDATA_.MAP_TYPE.CASINO:
		    	NetworkTask.PostPacket (new C2M_GetCasinoGamblerData ());
		    	break;
		case _MAPPOINTDATA_.MAP_TYPE.VERSUS:
	    	if (GData.PlayerParams.m_SelfData.nLevel < 10) {
				MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705), "10"));
	    	} else {
	    		MainScreen.self.OpenPvPWnd();
	    	}
			break;
		case _MAPPOINTDATA_.MAP_TYPE.SURVIVAL:
			if (GData.PlayerParams.m_SelfData.nLevel < 30)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(8309), null, false);
			}
			else
			{
				C2M_PvEData send2 = new C2M_PvEData();
				NetworkTask.PostPacket(send2);
			}
			break;
		case _MAPPOINTDATA_.MAP_TYPE.BOSS:
			// Requires level 10 here, while the point filter shows BOSS from level 5, so levels 5
			// to 9 see the point but get this alert.
			if (GData.PlayerParams.m_SelfData.nLevel < 10)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9335), null, false);
			}
			else
			{
				C2M_GetBossFightData send3 = new C2M_GetBossFightData();
				NetworkTask.PostPacket(send3);
			}
			break;
		case _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE:

			if( MainScreen.self.CheckPartyCost() == false)
				return;
			
			// Shows tutorial 9 only when the SECOND_MAP_WND flag is unset and the BATTLE flag is
			// set.
			if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.SECOND_MAP_WND) && 
			    	notNewHand == false)  
			    	NewHandWnd.ShowNewHand(9, null);
			
			m_NowMapType = MapType.MainQuest;
			areaData = _AREADATA_.GetAreaData(_AREADATA_.Type.NORMAL, true, m_MapPointData.id);
			SetMapArea(areaData);
			break;
		case _MAPPOINTDATA_.MAP_TYPE.NEWHAND:
			if (notNewHand)
				NewHandWnd.ShowNewHand(4, null);
			
			m_NowMapType = MapType.MainQuest;
			areaData = _AREADATA_.GetAreaData(_AREADATA_.Type.NEWHAND, false);
			SetMapArea(areaData);
			break;
		case _MAPPOINTDATA_.MAP_TYPE.POINT_COLLECTION:
			if (GData.PlayerParams.m_SelfData.nLevel < 10)
				MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705), "10"));
			else
				NetworkTask.PostPacket(new C2M_GetPointCollection());
			break;
		case _MAPPOINTDATA_.MAP_TYPE.HIT_WALL:
			if (GData.PlayerParams.m_SelfData.nLevel < 5)
				MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705), "5"));
			else
				MainScreen.self.BeforeOpenHitWallWnd();
			break;
		case _MAPPOINTDATA_.MAP_TYPE.CHALLENGE:
			// CHALLENGE needs level 15 here; the request is sent only if challenge data matches
			// the type number in pMapPointDesc.
			if (GData.PlayerParams.m_SelfData.nLevel < 15)
				MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705), "15"));
			else
			{
				var spData = _CHALLENGEDATA_.GetChallengeMapDataByType(
					Convert.ToUInt32(m_MapPointData.pMapPointDesc));

				if( spData != null )
				{
					NetworkTask.PostPacket(	new C2M_GetChallengeMapData{
						                       	uMapID = spData.uSPMapID });
				}
			}
		    break;
			
		case _MAPPOINTDATA_.MAP_TYPE.PEACH_TREE:
			MainScreen.self.OpenPeachTreeWnd();
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PEACH_TREE_WND);
			break;

		case _MAPPOINTDATA_.MAP_TYPE.IMMEDIATE:
            // Registers a C2BTask and fetches it back by type. With no network task, or one whose
            // CheckConnecting returns false, a login packet is posted; only a connecting task
            // opens the window directly.
            GData.AddTask(new C2BTask(50));
            C2BTask tempImmediateTask = (C2BTask)GData.GetTask(TaskType.C2BTask);

			if (tempImmediateTask.m_C2BNetworkTask == null)
			{
				NetworkTask.PostPacket(new C2M_BServer_Login());
			} 
			else 
			{
				if((tempImmediateTask.m_C2BNetworkTask != null && tempImmediateTask.m_C2BNetworkTask.CheckConnecting()) == false) {
					NetworkTask.PostPacket(new C2M_BServer_Login());
				} else {
					MainScreen.self.BeforeOpenImmediateWnd();
				}
			}
			break;

		default:
			break;
		}
	}
	
	/// <summary>
	/// Reply to C2M_LoadSPArea. It keeps the entries for description lookups and builds the area
	/// list from every entry with known area data. It collects each banner picture id once, from
	/// the first entry whose area is unlocked (no prerequisite, or prerequisite at rate 1).
	/// SetMapArea runs first because it calls StopAllCoroutines, which would cancel the banner
	/// timer that InitAnnounce_Area starts.
	/// </summary>
	public void OnM2C_LoadSPArea(M2C_LoadSPArea recvparam)
	{
		m_SpArea.Clear();
		m_SpArea = recvparam.aSPMapDatas.ToList ();
		
		List<_AREADATA_> dataList = new List<_AREADATA_>();
		
		List<uint> preAnnPicID = new List<uint>();
		
		foreach (var oneData in recvparam.aSPMapDatas)
		{
			_AREADATA_ data = _GAMEDATA_<uint, _AREADATA_>.GetData(oneData.uMapID);
			
			if(data == null)
			   	continue;
			
			dataList.Add(data);
			
			if(preAnnPicID.Contains(oneData.uAnnPicID) == false) 
			{
				if(data.uPreMap == 0 || 
				   GData.PlayerParams.GetMapRate(data.uPreMap) == 1)
					preAnnPicID.Add(oneData.uAnnPicID);
			}
		}
		
		SetMapArea(dataList);
		
		InitAnnounce_Area ( preAnnPicID, recvparam.aSPMapDatas);
	}

	/// <summary>
	/// Builds page-1 banners from the player's special-map list with the same once-per-picture,
	/// unlocked-only rule, skipping the area lookup for picture ids already taken.
	/// </summary>
	private void SetAnn()
	{
		List<DB_SPMAP_DATA> tempAll = GData.PlayerParams.m_SpecialMapData;
		List<uint> preAnnPicID = new List<uint>();
		
		foreach(var one in tempAll)
		{
			if(preAnnPicID.Contains(one.uAnnPicID) == false) 
			{
				_AREADATA_ data = _GAMEDATA_<uint, _AREADATA_>.GetData(one.uMapID);

				if(data == null)
				   	continue;

				if(data.uPreMap == 0 || 
				   GData.PlayerParams.GetMapRate(data.uPreMap) == 1)
					preAnnPicID.Add(one.uAnnPicID);
			}
		}
		
		
		InitAnnounce(preAnnPicID, tempAll.ToArray());
	}
	
	/// <summary>
	/// Opens the chapter select window and registers it with the back-key stack; ignored during a
	/// chapter animation.
	/// </summary>
	private void OnOpenChaputer(GameObject obj)
	{
		if(m_bAnim == true)
		  	return;
		MainScreen.self.OpenChapterSelectWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.MAP_CHAPTER_SELECT_WND);
	}

	public void OnChangeChaputer( GameObject obj )
	{
		if(m_bAnim == true)
			return;
		StartCoroutine(OnChangeChaputer());
	}
	
	/// <summary>
	/// The whole body runs in the coroutine's first step, so m_bAnim is true only while the
	/// background and points are rebuilt.
	/// </summary>
	private IEnumerator OnChangeChaputer()
	{
		m_bAnim = true;
		SetBackGround ();
		UpdateMapPoint();
		FadeBlack.FadeIn(m_fMoveSpeed, transform, 
		                 new Vector3(0, 0, -450));
		m_bAnim = false;
		yield break;
	}
	
	/// <summary>
	/// Flips between the two chapter-two maps (0 and 1), fades, then rebuilds the background and
	/// the chapter-map icons for the new map.
	/// </summary>
	private void OnChangeBigMap(GameObject obj)
	{
		m_Info.m_SelectSecBigMap = m_Info.m_SelectSecBigMap == 1 ? 0 : 1;
		FadeBlack.FadeIn(1, transform, new Vector3(0, 0, -450));
		SetBackGround ();
		UpdateMapPoint();
	}

	private void OnChangeMap(GameObject obj)
	{
        m_Info.m_SelectSpMap = m_Info.m_SelectSpMap == 0 ? 1 : 0;
        StartCoroutine(MoveMainPoint(m_Info.m_SelectSpMap == 1));
	}
	
	/// <summary>
	/// Shows or hides the old main-map grid panel.
	/// </summary>
	private void OnMenuArea(GameObject obj)
	{
		m_bOpen=!m_bOpen;
		m_OldMainMapArea.SetActive(m_bOpen);
	}
	
	/// <summary>
	/// Advances the page-1 banners one step, wrapping from the last to the first: with three
	/// banners, index 2 becomes 0 and banner 2 slides out. The incoming banner is activated before
	/// the effect starts.
	/// </summary>
	private void NextPage(object obj)
	{
        if (m_bIsMoving == false)
		{
			m_nindex++;
			m_nextindex = m_nindex-1;
			if (m_nindex >= m_MapAnnPicObjList.Count)
			{
				m_nindex = 0;
				m_nextindex = m_MapAnnPicObjList.Count-1;
			}
			m_bIsMoving = true;
			m_MapAnnPicObjList[m_nindex].gameObject.SetActive(true);	
			StopCoroutine("DetailMovePageEffect");
		    StopCoroutine ("DetailMovePageEffect_Area");	
		    StartCoroutine(DetailMovePageEffect(m_MapAnnPicObjList[m_nindex].gameObject, m_MapAnnPicObjList[m_nextindex].gameObject, true));
        }
	}

	/// <summary>
	/// Slides the side map panel open (470 to 260) or closed (260 to 470) over 0.3 s; Reset before
	/// Play restarts the tween from its start.
	/// </summary>
	IEnumerator MoveMainPoint(bool bOpen)
	{
		TweenPosition TP_MainMapPointArea = this.m_MainMapArea.gameObject.GetComponent<TweenPosition>();

		this.m_MainMapArea.transform.position = bOpen ? this.v3SpMapAreaTo : this.v3SpMapAreaFrom;
		TP_MainMapPointArea.from = bOpen ? this.v3SpMapAreaFrom : this.v3SpMapAreaTo;
		TP_MainMapPointArea.to = bOpen ? this.v3SpMapAreaTo : this.v3SpMapAreaFrom; 
		TP_MainMapPointArea.duration = 0.3f;
		TP_MainMapPointArea.Reset();
		TP_MainMapPointArea.Play(true);

		this.m_ChangeMapPic.transform.localRotation = new Quaternion(0, 0, bOpen ? 0 : 180, 0);
		yield break;
	}
	
	/// <summary>
	/// Reloads the hero marker at the stored map-point position plus (55,12), at half scale,
	/// visible only on page 1. It then scrolls the chapter map so the hero's x is the view centre.
	/// The panel moves by −x while the clip centre moves by +x, so the visible window stays put on
	/// screen. For x = 300 that gives panel −300 and clip 300, or −395 and 395 with the side panel
	/// open.
	/// </summary>
	IEnumerator FocusMapPoint()
	{
        if (this.m_aMapHeroObj != null)
            UnityEngine.Object.DestroyImmediate(this.m_aMapHeroObj.gameObject);
		DB_HERO_DATA aData = GData.PlayerParams.GetMainHero();

        this.m_aMapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
        this.m_aMapHeroObj.transform.parent = this.m_MapPointArea;
		this.m_aMapHeroObj.transform.localPosition = 
			new Vector3(MainScreen.m_MapPointPos.x + 55, 
			            MainScreen.m_MapPointPos.y + 12, -10);
		
		this.m_aMapHeroObj.transform.eulerAngles = Vector3.zero;
		this.m_aMapHeroObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		NGUITools.SetActive(this.m_aMapHeroObj.gameObject, true);

		this.m_aMapHeroObj.SetPvPHero(aData, false);
		this.m_aMapHeroObj.gameObject.SetActive( m_NowPage == 1 );
                
        if (this.m_aMapHeroObj != null)
        {
			if (m_Info.m_SelectSpMap == 1 && m_NowPage == 1)
			{
				this.m_BigMapDragPanel.gameObject.transform.localPosition = new Vector3(-this.m_aMapHeroObj.transform.localPosition.x - 95, 0);
				this.m_BigMapDragPanel.gameObject.GetComponent<UIPanel>().clipRange = new Vector4(this.m_aMapHeroObj.transform.localPosition.x + 95, 0, 
				                                                                                 722, 
				                                                                                 1280);
			}
			else
			{
				this.m_BigMapDragPanel.gameObject.transform.localPosition = new Vector3(-this.m_aMapHeroObj.transform.localPosition.x, 0);
				this.m_BigMapDragPanel.gameObject.GetComponent<UIPanel>().clipRange = new Vector4(this.m_aMapHeroObj.transform.localPosition.x, 0, 
				                                                722,
				                                                 1280);
			}
        }
		yield break;
	}
	
	/// <summary>
	/// Waits three seconds, then advances the page-1 banners. Each finished slide restarts this, so
	/// the rotation continues until the coroutine is stopped.
	/// </summary>
	IEnumerator TimeMove()
	{
		yield return new WaitForSeconds(3f);
		NextPage(null);
	}
	
	/// <summary>
	/// Vertical banner swap over m_fMoveSpeed seconds: the incoming banner drops from y=180 to 0
	/// one unit in front, and the outgoing one rises from 0 to 180. The outgoing texture darkens at
	/// 1.5 times the progress, so it is fully black at two-thirds of the time (Lerp clamps); at
	/// half time the blend is 0.75. With bNext false the roles of the two banners are swapped.
	/// </summary>
	IEnumerator DetailMovePageEffect(GameObject Obj, GameObject FrontObj, bool bNext)
	{
		Vector3 vStartDis = new Vector3(0, 180, 0);
		Vector3 vEndDis = new Vector3(0,0,0);
		float fStartTime = Time.time;
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime)/m_fMoveSpeed;
			Obj.transform.localPosition = bNext? vEndDis+vStartDis*(1-fFactor)+new Vector3(0,0,-1) : vEndDis+vStartDis*fFactor;
			FrontObj.transform.localPosition = bNext? vEndDis+vStartDis*fFactor : vEndDis+vStartDis*(1-fFactor)+new Vector3(0,0,-1);
			Obj.gameObject.GetComponent<MapAnnPicObj>().m_AnnTexture.color = bNext? Color.white: Color.Lerp(Color.white,Color.black, fFactor*1.5f);
			FrontObj.gameObject.GetComponent<MapAnnPicObj>().m_AnnTexture.color = bNext? Color.Lerp(Color.white, Color.black, fFactor*1.5f): Color.white;
			yield return new WaitForEndOfFrame();
		}
		// Snap to the final positions in case the last frame stopped short of them, then hide the
		// banner that left.
		Obj.transform.localPosition = bNext? vEndDis : vStartDis;	
		FrontObj.transform.localPosition = bNext? vStartDis : vEndDis;
		if(bNext)
		{
            FrontObj.SetActive(false);
		}
		else
		{
            Obj.SetActive(false);
		}	
		m_bIsMoving = false;
		StartCoroutine("TimeMove");
		yield break;
	}

	/// <summary>
	/// Builds page 2 from the given areas. StopAllCoroutines cancels banner timers, tweens and
	/// focus coroutines still running from the earlier page. Buttons use DestroyImmediate so the
	/// grid is empty before new buttons are added. Locked areas are skipped, except in JP main
	/// quest, where they are greyed and unclickable. The status is CLEAR when the area's last map
	/// has rate above 0 and NEW otherwise.
	/// </summary>
	void SetMapArea(List<_AREADATA_> list)
	{
        m_NowPage = 2;

        StopAllCoroutines();

		if(m_NowMapType == MapType.MainQuest)
			m_AreaAnnArea.SetActive(false);
        
		if (!m_bIsSetting)
			m_MapArea.transform.localPosition = v3AreaFrom;
            
        if (m_aMapHeroObj != null)
        	this.m_aMapHeroObj.gameObject.SetActive(false);
            
        // Tutorial group 4 forces the side panel closed and the CH1 background.
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 4)
        {
			StartCoroutine(MoveMainPoint(false));
			m_Info.m_SelectSpMap = 0;
			m_Info.m_SelectSecBigMap = 0;
			SetBackGround();
        }
        
        m_BigMapArea.SetActive(true);
        m_ScaleMap.localScale = new Vector3(0.5f, 0.5f, 1);
		// Started through m_Self rather than this instance.
		GeneralWnd<MapWnd2>.m_Self.StartCoroutine(FocusMapPoint());
		
		m_SelectArea.SetActive(true);
		m_SelectMapArea.SetActive(true);
		m_MainAnnArea.SetActive(false);
        m_StagePointArea.SetActive(false);
        m_SelectStageArea.SetActive(false);
        m_ChangeMapBtn.SetActive(false);
        m_ChangeMapBtn2.SetActive(false);
        m_ChangeChaputerBtn.SetActive(false);
        m_MainMapArea.SetActive(false);
        m_OldMainMapArea.SetActive(false);
        m_bOpen = false;

		// Registers page 2 with the back-key stack so the back key can return from it.
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_LIST, BackKeys.BackBtnType.MAP_AREA_WND);
        
        // reset
        foreach (var oneBtn in m_MapAreaBtns)
        {
            UnityEngine.Object.DestroyImmediate(oneBtn.gameObject);
        }
        m_MapAreaBtns.Clear();
        
        foreach (var child in m_MapAreaGrid.transform)
        {
            UnityEngine.Object.DestroyImmediate(((Transform)child).gameObject);
        }
        
        foreach (_AREADATA_ data in list)
        {
            uint preAreaID = 0;
            if(data != null)
            {
                preAreaID = data.uPreMap;
            }
            else 
            {
                continue;
            }
            
            byte preArea = GData.PlayerParams.GetMapRate(preAreaID);

            // Skips locked areas outside JP, and locked non-main-quest areas in JP.
            if (preAreaID > 0 && preArea == 0 && GData.CheckCountry_JP() == false || 
			    (preAreaID > 0 && preArea == 0 && GData.CheckCountry_JP() == true && m_NowMapType != MapType.MainQuest)) 
			{
				continue;
		  	}
            MenuBtn01 newBtn = GData.dataLoadManager.LoadObject("MenuBtn01" , "ResGUI/CommonWnd/").GetComponent<MenuBtn01>();
            switch (m_NowMapType) {
                case MapType.MainQuest:
                    newBtn.m_BackGround.LoadAndSetIconExbyAtlas("menubtn_red", "ui05");
                    break;
                case MapType.SPEvent:
                    newBtn.m_BackGround.LoadAndSetIconExbyAtlas("menubtn_blue", "ui05");
                    break;
            }
            newBtn.gameObject.SetActive(true);
            newBtn.transform.parent = m_MapAreaGrid.transform;
            newBtn.transform.localPosition = Vector3.zero;
            newBtn.m_Text.text = data.pName;
            newBtn.m_DragContent.draggablePanel = m_AreaDragPanel;
            newBtn.m_ParaUInt = data.id;
            // Same countdown naming as the map points; the Sort below parses these names, so they
            // must stay numeric.
            newBtn.name = (100000 - data.id).ToString();
            newBtn.CheckServerSet();
            UIEventListener.Get(newBtn.gameObject).onClick += GoToSetStageArea;
            
            var areaMaps = _MAPDATA_.GetAreaMaps(data.id);
            // An area without maps ends the whole method, so later areas get no buttons and the
            // sort, focus and flag updates below are skipped.
            if (areaMaps == null || areaMaps.Length == 0)
            	return;

            if (preAreaID > 0 && preArea == 0 && GData.CheckCountry_JP() == true && m_NowMapType == MapType.MainQuest) 
			{
				newBtn.m_BackGround.color = Color.gray;
                UIEventListener.Get(newBtn.gameObject).onClick = null;
                newBtn.OpenStatusObj(MenuBtn01.StatusType.NONE);
			} 
			else if (GData.PlayerParams.GetMapRate(areaMaps[areaMaps.Length - 1]) > 0) 
			{
                newBtn.OpenStatusObj(MenuBtn01.StatusType.CLEAR);
			} 
			else 
			{
                newBtn.OpenStatusObj(MenuBtn01.StatusType.NEW);
            }

			if (data.cRecommendGroup > 0 || data.uRecommendHeros > 0) 
			{
				newBtn.m_RecommendBtn.gameObject.SetActive(true);
				UIEventListener.Get(newBtn.m_RecommendBtn.gameObject).onClick += OpenRecommendTip;
			}

			m_MapAreaBtns.Add(newBtn);
        }
        
		m_MapAreaGrid.SetStartValue(true);
        // Sorting by the parsed names (100000 − id) orders the list by descending area id.
        m_MapAreaBtns.Sort((x, y) => int.Parse(x.name).CompareTo(int.Parse(y.name)));
        m_MapAreaGrid.Reposition();

		// In JP main quest, FocusMap scrolls to the first NEW area a frame later.
		if(GData.CheckCountry_JP() == true && m_NowMapType == MapType.MainQuest)
			StartCoroutine ("FocusMap");

		if(m_bIsSetting == false)
			StartCoroutine ("FocusMapPointByAreaAnime");

		m_bIsSetting = true;

        // The check uses the area banners built so far; OnM2C_LoadSPArea rebuilds them right after
        // this returns.
        if (m_MapAnnPicObjList_Area.Count == 0) m_AreaAnnArea.SetActive(false);
	}
	
	/// <summary>
	/// Rebuilds the area-list banners. Each banner groups the SP map entries that share its picture
	/// id, and all except the first start one slide step to the right, out of view. With two or
	/// more banners the three-second rotation starts; with one or none, the arrows are hidden.
	/// </summary>
	private void InitAnnounce_Area(List<uint> uAnnPicIds, DB_SPMAP_DATA[] aSPMapData)
	{
		((Transform)this.m_AnnounceArea_Area.gameObject.transform.parent).gameObject.SetActive(true);
		this.m_AnnounceArea_Area.gameObject.SetActive(true);
		
		for(int i = 0; i < this.m_AnnounceArea_Area.gameObject.transform.childCount; i++) 
		{
			Destroy(this.m_AnnounceArea_Area.gameObject.transform.GetChild(i).gameObject);
		}

		this.m_AnnounceArea_Area.gameObject.transform.DetachChildren();
		m_MapAnnPicObjList_Area.Clear();
		m_ObjStartPos_Area.Clear();
		int i2 = 0;

		foreach (uint uPicID in uAnnPicIds)
		{
            m_ObjStartPos_Area.Add(new Vector3(0, 0, -10));
            MapAnnPicObj Obj = null;
            Obj = GData.dataLoadManager.LoadObject("MapAnnPicObj", "ResGUI/MapWnd/").GetComponent<MapAnnPicObj>();
            NGUITools.SetActive(Obj.gameObject, true);

            Obj.transform.parent = this.m_AnnounceArea_Area.transform;
            Obj.transform.localPosition = new Vector3(i2 == 0 ? 0 : m_nMovePos, 0, 0);
            Obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			Obj.SetPic(uPicID.ToString(), null);
            Obj.m_SPMapDatas = aSPMapData.ToList().FindAll( x => x.uAnnPicID == uPicID).ToArray();
            Obj.name = (100000 - uPicID).ToString();
            UIEventListener.Get(Obj.gameObject).onClick += GoToSetStageArea_Ann;
            m_MapAnnPicObjList_Area.Add(Obj);
            i2++;
		}
		
		m_nindex = 0;
		if (m_MapAnnPicObjList_Area.Count > 1)
		{
			StopCoroutine("TimeMove_Area");
            StopCoroutine("TimeMove");
			StartCoroutine("TimeMove_Area");
		}
        else 
		{
			this.m_NextAnnBtn_Area.SetActive(false);
			this.m_PrevAnnBtn_Area.SetActive(false);
		}
	}
	
	/// <summary>
	/// Page-1 version of InitAnnounce_Area: banners go to m_AnnounceArea, all but the first start
	/// one step to the left, and the rotation uses the vertical TimeMove effect, which sets
	/// positions itself once a slide runs.
	/// </summary>
	private void InitAnnounce(List<uint> uAnnPicIds, DB_SPMAP_DATA[] aSPMapData)
	{
		((Transform)this.m_AnnounceArea.gameObject.transform.parent).gameObject.SetActive(true);
		this.m_AnnounceArea.gameObject.SetActive(true);
		
		for(int i = 0; i < this.m_AnnounceArea.gameObject.transform.childCount; i++) 
		{
			Destroy(this.m_AnnounceArea.gameObject.transform.GetChild(i).gameObject);
		}

		m_MapAnnPicObjList.Clear();
		this.m_AnnounceArea.gameObject.transform.DetachChildren();
		int i2 = 0;

		foreach (uint uPicID in uAnnPicIds)
		{
            MapAnnPicObj Obj = null;
            Obj = GData.dataLoadManager.LoadObject("MapAnnPicObj", "ResGUI/MapWnd/").GetComponent<MapAnnPicObj>();
            NGUITools.SetActive(Obj.gameObject, true);

            Obj.transform.parent = this.m_AnnounceArea.transform;
            Obj.transform.localPosition = new Vector3(i2 == 0 ? 0 : -m_nMovePos, 0, 0);
            Obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			Obj.SetPic(uPicID.ToString(), null);
            Obj.m_SPMapDatas = aSPMapData.ToList().FindAll( x => x.uAnnPicID == uPicID).ToArray();
            Obj.name = (100000 - uPicID).ToString();
            UIEventListener.Get(Obj.gameObject).onClick += GoToSetStageArea_Ann;
            m_MapAnnPicObjList.Add(Obj);
            i2++;
		}
		
		m_nindex = 0;
		if (m_MapAnnPicObjList.Count > 1)
		{
			StopCoroutine("TimeMove_Area");
            StopCoroutine("TimeMove");
			StartCoroutine("TimeMove");
		}
	}

	/// <summary>
	/// Click on a banner: walks its SP entries in order and picks the first area whose last map is
	/// not cleared, or the last one if all are. Any entry without maps aborts the click. The first
	/// EVENTSTAGE point becomes m_MapPointData so the description follows the event point.
	/// </summary>
	private void GoToSetStageArea_Ann(GameObject go)
	{
		var annObj = go.GetComponent<MapAnnPicObj>();

		uint areaID = 0;

		foreach( var oneSPMapData in annObj.m_SPMapDatas.ToList() )
		{ 
			areaID = oneSPMapData.uMapID;

			var areaMaps = _MAPDATA_.GetAreaMaps (oneSPMapData.uMapID);
        	if (areaMaps == null || areaMaps.Length == 0)
            	return;

			if (GData.PlayerParams.GetMapRate(areaMaps[areaMaps.Length - 1]) > 0)
			{
				continue;
			}
			else
				break;
		}

		if(annObj == null || _GAMEDATA_<uint, _AREADATA_>.GetData(areaID) == null)
			return;
		
		m_MapPointData = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList().Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.EVENTSTAGE);

		
		GoToSetStageAreaCallBack(new object[]{areaID});
	}
	
	/// <summary>
	/// Click on an area button. Outside JP main quest, the buttons first animate sideways through
	/// ShowMenu (−700 for main quest, +700 for SP events), and the callback then opens the area; in
	/// JP main quest the area opens at once. For SP events the area's description is stored in temp
	/// first.
	/// </summary>
	private void GoToSetStageArea(GameObject go)
	{
		MenuBtn01 menuBtn01 = go.GetComponent<MenuBtn01>();
		
		if (menuBtn01 == null || _GAMEDATA_<uint, _AREADATA_>.GetData(menuBtn01.m_ParaUInt) == null)
			return;
		
		
		switch(m_NowMapType)
		{
			case MapType.MainQuest:
				if(GData.CheckCountry_JP() == false)
					MainScreen.self.ShowMenu(base.gameObject, this.m_MapAreaBtns.ConvertAll<Transform>(p => p.transform).ToArray(), Enumerable.Repeat(new Vector3(-700, 0, 0), m_MapAreaBtns.Count).ToArray(), false, false, GoToSetStageAreaCallBack, new object[] { menuBtn01.m_ParaUInt });
				else 
					GoToSetStageAreaCallBack(new object[]{menuBtn01.m_ParaUInt});
				break;
			case MapType.SPEvent:
				var nSPArea = m_SpArea.Find(x => x.uMapID == menuBtn01.m_ParaUInt);
				if(nSPArea != null)
					temp = nSPArea.pDesc;
				MainScreen.self.ShowMenu(base.gameObject, this.m_MapAreaBtns.ConvertAll<Transform>(p => p.transform).ToArray(), Enumerable.Repeat(new Vector3(700, 0, 0), m_MapAreaBtns.Count).ToArray(), false, false, GoToSetStageAreaCallBack, new object[] { menuBtn01.m_ParaUInt });
				break;
		}
	}
	
	private void GoToSetStageAreaCallBack(object[] callObjs)
	{
		if (callObjs == null || callObjs.Length == 0)
			return;
		// The first element must be a boxed uint, as every caller in this class passes, or the
		// cast throws InvalidCastException.
		uint uAreaID = (uint)callObjs[0];
		
		SetSelectStageArea(uAreaID);
	}

    /// <summary>
    /// The recommend button is a child of an area button, so the parent's MenuBtn01.m_ParaUInt is
    /// the area id used for the tip.
    /// </summary>
    private void OpenRecommendTip(GameObject obj)
    {
		var parentObj = obj.transform.parent.gameObject;
		if( parentObj == null )
			return;

		var hero = parentObj.GetComponent<MenuBtn01>();
		if( hero == null )
			return;

		var heroId = hero.m_ParaUInt;

        var area = _GAMEDATA_<uint, _AREADATA_>.GetData(heroId);
        if (area == null)
            return;

		GeneralWnd<RecommendWnd>.Create ("RecommendWnd", "ResGUI/MapWnd/");
		GeneralWnd<RecommendWnd>.m_Self.transform.parent = GData.m_MainPanel.transform;
		GeneralWnd<RecommendWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -1500);
		GeneralWnd<RecommendWnd>.m_Self.gameObject.SetActive (true);
		GeneralWnd<RecommendWnd>.m_Self.SetData(area);
    }
	
	/// <summary>
	/// Forward step for the area banners, wrapping past the end; each banner slides relative to its
	/// own stored start position.
	/// </summary>
	private void NextPage_Area(object obj)
	{
        if (m_bIsMoving == false)
		{
			m_nindex++;
			m_nextindex = m_nindex-1;
			if (m_nindex >= m_MapAnnPicObjList_Area.Count)
			{
				m_nindex = 0;
				m_nextindex = m_MapAnnPicObjList_Area.Count-1;
			}
			m_bIsMoving = true;
			m_MapAnnPicObjList_Area[m_nindex].gameObject.SetActive(true);	
			StopCoroutine("DetailMovePageEffect");
		    StopCoroutine ("DetailMovePageEffect_Area");						
		    StartCoroutine(DetailMovePageEffect_Area(m_MapAnnPicObjList_Area[m_nindex].gameObject, m_MapAnnPicObjList_Area[m_nextindex].gameObject, m_ObjStartPos_Area[m_nindex], m_ObjStartPos_Area[m_nextindex] , true));
        }
	}
	
	/// <summary>
	/// Backward step with wrap: with three banners, index 0 becomes 2 and banner 0 leaves. The
	/// arguments are swapped and bNext is false, so the incoming banner comes from the left.
	/// </summary>
	private void FrontPage_Area(object obj)
	{
        if (m_bIsMoving == false)
        {
			m_nindex--;
			m_nextindex = m_nindex+1;
			if (m_nindex < 0)
			{
				m_nindex = m_MapAnnPicObjList_Area.Count-1;
				m_nextindex = 0;
			}

			m_bIsMoving = true;
			m_MapAnnPicObjList_Area[m_nindex].gameObject.SetActive(true);				
			StopCoroutine("DetailMovePageEffect");
			StopCoroutine ("DetailMovePageEffect_Area");			
			StartCoroutine(DetailMovePageEffect_Area(m_MapAnnPicObjList_Area[m_nextindex].gameObject, m_MapAnnPicObjList_Area[m_nindex].gameObject,  m_ObjStartPos_Area[m_nextindex], m_ObjStartPos_Area[m_nindex], false));
		}
	}

	/// <summary>
	/// Waits one frame so the grid has placed the buttons, then scrolls the area list by the first
	/// NEW button's y, moving panel and clip together so the view follows.
	/// </summary>
	IEnumerator FocusMap()
	{
		yield return null;

		var btn =  m_MapAreaBtns.Find(x => x.m_StatusType == MenuBtn01.StatusType.NEW);
		if( btn != null)
		{
			m_AreaDragPanel.gameObject.transform.localPosition -= new Vector3( 0, btn.transform.localPosition.y, 0);
			m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange += new Vector4(0, btn.transform.localPosition.y, 0, 0);
		}
		yield break;
	}
	
	/// <summary>
	/// Hides the chapter-map icons, fills the description panel (the stored SP description wins for
	/// SP events), and slides the panel in from x=900 over 0.3 s.
	/// </summary>
	IEnumerator FocusMapPointByArea()
	{
		foreach (MapPointObj mapPoint in m_MapPointObjs)
		{
			mapPoint.gameObject.SetActive(false);
		}
		if (m_MapPointData != null)
		{
			m_DescationTitle.text = m_MapPointData.pMapPointName;
		    if(!string.IsNullOrEmpty(temp) && m_NowMapType == MapType.SPEvent)
        		m_Descation.text = temp;
			else
				m_Descation.text = m_MapPointData.pMapPointDesc;
			m_DescationArea.transform.localPosition = v3MapAreaFrom;	
		}
		TweenPosition TP_DescationArea = this.m_DescationArea.gameObject.GetComponent<TweenPosition>(); 
		TP_DescationArea.from = v3MapAreaFrom;
		TP_DescationArea.to = v3MapAreaTo; 
		TP_DescationArea.duration = 0.3f;
		TP_DescationArea.Reset();
		TP_DescationArea.Play(true);
		yield break;
	}
	
	/// <summary>
	/// First-time entry animation for page 2: hides the chapter-map icons, slides the area list up
	/// from y=−640, and slides in the description panel.
	/// </summary>
	IEnumerator FocusMapPointByAreaAnime()
	{
		foreach (MapPointObj mapPoint in m_MapPointObjs)
		{
			mapPoint.gameObject.SetActive(false);			
		}
		m_MapArea.SetActive(true);
		m_MapArea.transform.localPosition = v3AreaFrom;
		TweenPosition TP_MapArea = this.m_MapArea.gameObject.GetComponent<TweenPosition>();
		TP_MapArea.from =v3AreaFrom;
		TP_MapArea.to =v3AreaTo;
		TP_MapArea.duration = 0.3f;
		TP_MapArea.Reset();
		TP_MapArea.Play(true);
		if (m_MapPointData != null)
		{
			m_DescationTitle.text = m_MapPointData.pMapPointName;
		    m_Descation.text = m_MapPointData.pMapPointDesc;
		    GeneralWnd<MapWnd2>.m_Self.m_DescationArea.SetActive(true);
			m_DescationArea.transform.localPosition = v3MapAreaFrom;
		}
		TweenPosition TP_DescationArea = this.m_DescationArea.gameObject.GetComponent<TweenPosition>(); 
		TP_DescationArea.from = v3MapAreaFrom;
		TP_DescationArea.to = v3MapAreaTo; 
		TP_DescationArea.duration = 0.3f;
		TP_DescationArea.Reset();
		TP_DescationArea.Play(true);
		yield break;
	}
	
	/// <summary>
	/// Three-second delay between area-banner slides; restarted at the end of each slide.
	/// </summary>
	IEnumerator TimeMove_Area()
	{
		yield return new WaitForSeconds(3f);
		NextPage_Area(null);
	}
	
	/// <summary>
	/// Horizontal banner swap. Forward, the incoming banner moves from StartPos+720 to StartPos and
	/// the outgoing one from FrontStartPos to FrontStartPos−720; at a quarter of the time they sit
	/// at +540 and −180. Backward reverses both. Darkening follows the same 1.5× rule as the
	/// vertical effect.
	/// </summary>
	IEnumerator DetailMovePageEffect_Area(GameObject Obj, GameObject FrontObj, Vector3 StartPos, Vector3 FrontStartPos, bool bNext)
	{
		Vector3 MovDis = new Vector3(m_nMovePos, 0, 0);
		float fStartTime = Time.time;
		
		while (Time.time - fStartTime < m_fMoveSpeed)
		{
			float fFactor = (Time.time - fStartTime)/m_fMoveSpeed;
			Obj.transform.localPosition = bNext? StartPos+MovDis*(1-fFactor) : StartPos+MovDis*fFactor;
			FrontObj.transform.localPosition = bNext? FrontStartPos-MovDis*fFactor : FrontStartPos-MovDis*(1-fFactor);
			Obj.gameObject.GetComponent<MapAnnPicObj>().m_AnnTexture.color = bNext? Color.white: Color.Lerp(Color.white,Color.black, fFactor*1.5f);
			FrontObj.gameObject.GetComponent<MapAnnPicObj>().m_AnnTexture.color = bNext? Color.Lerp(Color.white, Color.black, fFactor*1.5f): Color.white;
			yield return new WaitForEndOfFrame();
		}

		Obj.transform.localPosition = bNext? StartPos : StartPos+MovDis;	
		FrontObj.transform.localPosition = bNext? FrontStartPos-MovDis : FrontStartPos;
		if(bNext)
		{
            FrontObj.SetActive(false);
		}
		else
		{
            Obj.SetActive(false);
		}	
		m_bIsMoving = false;
		StartCoroutine("TimeMove_Area");
		yield break;
	}

	/// <summary>
	/// Tutorial entry: opens the first area button, so at least one must exist.
	/// </summary>
	public void NewHandSetSelectStageArea()
	{
        SetSelectStageArea(m_MapAreaBtns[0].m_ParaUInt);
	}
	
	/// <summary>
	/// Builds page 3. If the area has position data, the stage-point view is shown in a
	/// StageAreaWnd that is created once and reused, and the map is focused on the area's location.
	/// Otherwise the stage list is rebuilt with the raid state restored, and the page is marked as
	/// an SP event when the area's parent (uAreaID/100) is of EVENT type. The area must exist,
	/// because area.pPosition is read without a null check.
	/// </summary>
	public void SetSelectStageArea(uint uAreaID, bool bAddBackKey = false)
	{
        m_NowPage = 3;
		m_uAreaID = uAreaID;

		if (!m_bIsSetting)
		{
			m_bIsSetting = true;
			NGUITools.SetActive(m_DescationArea, true);
			StartCoroutine ("FocusMapPointByArea");
		}
		
		_AREADATA_ area = _GAMEDATA_<uint, _AREADATA_>.GetData(m_uAreaID);
		List<AreaPosition> areaposition = _AREADATA_.GetPosition(area.pPosition);
		
		if (areaposition.Count > 0) 
		{
			this.m_BigMapArea.SetActive(true);
			this.m_StagePointArea.SetActive(true);
			if(m_StageAreaWnd == null)
			{
				m_StageAreaWnd = StageAreaWnd.Create (m_StageAreaParent, new Vector3(0, 0, 0), m_uAreaID, m_FirstWin);
			}
			
			if(m_StageAreaWnd != null)
			{
				m_StageAreaWnd.gameObject.SetActive(true);
			}
			
			m_StageAreaWnd.SetData(m_uAreaID);
			
			StartCoroutine (FocusStagePoint(area.pLocation));
			m_MainAnnArea.SetActive(false);
			m_DescationArea.SetActive(false);
			m_SelectArea.SetActive(false);
			m_SelectMapArea.SetActive(false);
			m_SelectStageArea.SetActive(false);
            m_ChangeMapBtn.SetActive(false);
            m_ChangeMapBtn2.SetActive(false);
            m_ChangeChaputerBtn.SetActive(false);
            m_MainMapArea.SetActive(false);
            m_OldMainMapArea.SetActive(false);
            m_bOpen = false;

			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_STAGE_POINT_AREA, BackKeys.BackBtnType.MAP_WND);
		}
		else
		{
            if (m_aMapHeroObj != null)
                this.m_aMapHeroObj.gameObject.SetActive(false);
			m_MainAnnArea.SetActive(false);
			this.m_BigMapArea.SetActive(true);
            m_ScaleMap.localScale = new Vector3(0.5f, 0.5f, 1);
			this.m_SelectArea.SetActive(true);
			this.m_SelectMapArea.SetActive(false);
			this.m_StagePointArea.SetActive(false);
			this.m_SelectStageArea.SetActive(true);
            this.m_ChangeMapBtn.SetActive(false);
            this.m_ChangeMapBtn2.SetActive(false);
            this.m_ChangeChaputerBtn.SetActive(false);
			this.m_MainMapArea.SetActive(false);
			this.m_OldMainMapArea.SetActive(false);
			this.m_bOpen = false;
			
			foreach (var oneMap in m_MapObjList)
			{
				if(oneMap != null)
					UnityEngine.Object.DestroyImmediate(oneMap.gameObject);
			}
			
			m_MapObjList.Clear();

            // Without item 252, raids are switched off and saved as 0, and the raid button stays
            // visible only for the CH and TI country checks.
            var item = GData.PlayerParams.FindItem(252);
			if (item == null || item.uNum == 0)
			{
				m_bRaids = false;
				PlayerPrefs.SetInt("Raids", 0);
				m_RaidsButton.SetActive(GData.CheckCountry_CH() || GData.CheckCountry_TI());
				m_RaidsCheck.SetActive(m_bRaids);
			}
			else
			{
				m_bRaids = PlayerPrefs.GetInt("Raids") == 0 ? false : true;
				m_RaidsButton.SetActive(true);
				m_RaidsCheck.SetActive(m_bRaids);
			}

			// 做設定地圖關卡UI
			InitSelectStageArea(uAreaID);

			// While the BATTLE tutorial flag is unset and the tutorial window exists, hand control
			// back to it after the list is built.
			if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE) == false && 
		    MainScreen.self.m_NewHandWnd != null)
		    	MainScreen.self.NewHandCallBackDo();
				
			var thisArea = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID / 100);
			if(thisArea != null && thisArea.type == _AREADATA_.Type.EVENT)
				m_NowMapType = MapType.SPEvent;

			if(!string.IsNullOrEmpty(temp) && m_NowMapType == MapType.SPEvent)
				m_Descation.text = temp;		
			
			BounsInfo.SetActive(false);

			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_AREA_WND, BackKeys.BackBtnType.MAP_WND);
		}
	}

	/// <summary>
	/// Moves the chapter map to the location's stored offset, with the clip centre at the negated
	/// offset and 50 lower so the view stays in place on screen, and applies its scale.
	/// </summary>
	IEnumerator FocusStagePoint(string location)
	{
		BigMapData tar = _AREADATA_.GetBigMapData(location);
		
		m_BigMapDragPanel.gameObject.transform.localPosition = new Vector3(tar.position_x, tar.position_y, 0);
		m_BigMapDragPanel.gameObject.GetComponent<UIPanel>().clipRange = new Vector4(-tar.position_x, -tar.position_y - 50, 
		                                                                             722, 
		                                                                             1280);
        m_ScaleMap.localScale = new Vector3(tar.Scale, tar.Scale, 1);
        yield break;
	}
	
	/// <summary>
	/// Fills the stage list for an unlocked area. A map appears only if it is the first of the area
	/// or the previous id (map − 1) has a nonzero rate, so map ids must be consecutive within an
	/// area. In raid mode only cleared maps remain.
	/// </summary>
	void InitSelectStageArea(uint uAreaID)
	{
		_AREADATA_ area = CheckArea(uAreaID);
		if (area == null)
			return;
			
		m_uAreaID = uAreaID;
		
		UpdateMap();

		uint[] areaMaps = _MAPDATA_.GetAreaMaps(uAreaID);

		int i = 1;
		foreach (uint map in areaMaps)
		{
            uint uIndex = _MAPDATA_.MapIndex(map);

			if (uIndex > 1 && GData.PlayerParams.GetMapRate(map - 1) == 0) 
			{
				continue;
			}

			uint uIsFinished = GData.PlayerParams.GetMapRate(map);

			if (m_bRaids && uIsFinished <= 0) 
			{
				continue;
			}

			MapObj Obj = GData.dataLoadManager.LoadObject("MapObj", "ResGUI/MapWnd/").GetComponent<MapObj>();
			Obj.transform.parent = m_MapGrid.transform;
			// Creation order 1..n, reused below for the final names.
			Obj.name = i.ToString();
			Obj.transform.localPosition = Vector3.zero;
			Obj.transform.eulerAngles = Vector3.zero;
			Obj.transform.localScale = Vector3.one;
			NGUITools.SetActive(Obj.gameObject, true);

			Obj.SetMap(map);
			i ++;

			if (!m_bRaids)
			{
				Obj.SetStatus(uIsFinished != 0);
				Obj.m_OnClickMapObj = OpenInviteFriendWnd;
				Obj.m_OnClickLongMapObj = OpenItemDropListWnd;
				Obj.m_BG.LoadAndSetIconExbyAtlas("MapObjBG", "ui05");
			}
			else
			{
				Obj.m_MapStatus.gameObject.SetActive(false);
				
				if (uIsFinished > 0)
				{
					Obj.m_BG.LoadAndSetIconExbyAtlas("RaidObjBG", "ui05");
				}
				else
				{
					Obj.m_BG.color = new Color(0f, 0.25f, 0.125f);
				}
				Obj.m_OnClickMapObj = OnSendRaids;	
				Obj.m_OnClickLongMapObj = OpenItemDropListWnd;
			}

			if (m_DropItemMap != null)
			{
				Obj.SetDropItemIcon();
			}
			
			m_MapObjList.Add(Obj);
		}

		// Renames by reversed position with a parity offset: with four maps, objects 1 to 4 become
		// 103, 104, 101 and 102.
		int mapCount = m_MapObjList.Count;
		foreach (MapObj map in m_MapObjList)
		{
			if (Int32.TryParse(map.name, out i))
			{
				i = mapCount - i;
				if (i % 2 == 0)
					map.name = (i + 102).ToString();
				else
					map.name = (i + 100).ToString();
			}	
		}
		
		m_MapGrid.Reposition();
	}
	
	/// <summary>
	/// Header text: NORMAL areas format their id mod 1000 (2003 gives 3), EVENT areas use a fixed
	/// string. A name starting with "[" loses its first 8 characters, so such names must be at
	/// least 8 long, and an empty name makes Substring throw.
	/// </summary>
	private void UpdateMap()
	{
		_AREADATA_ area = _GAMEDATA_<uint, _AREADATA_>.GetData(m_uAreaID);
		if (area.type == _AREADATA_.Type.NORMAL)
		{
                m_AreaCh.text = string.Format(_STRINGDATA_.GetString(3501), (m_uAreaID % 1000).ToString());
        }
        else if (area.type == _AREADATA_.Type.EVENT)
        {
            m_AreaCh.text = _STRINGDATA_.GetString(3503);
		}
        else
        {
            m_AreaCh.text = string.Empty;
        }
        m_AreaName.text = (area.pName.Substring(0, 1) == "[") ? area.pName.Remove(0, 8) : area.pName;	
		m_AreaName.transform.parent.gameObject.SetActive(true);
		
		m_MapListWarning.SetActive(true);
    }
	
	/// <summary>
	/// Returns null for id 0, an unknown id, or an area whose prerequisite map has rate 0, so
	/// callers treat locked and missing areas the same.
	/// </summary>
	private _AREADATA_ CheckArea(uint uAreaID)
	{
		if (uAreaID == 0)
			return null;
		
		_AREADATA_ data = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID);
		if (data == null)
			return null;
		
		if (data.uPreMap > 0 && GData.PlayerParams.GetMapRate(data.uPreMap) == 0)
			return null;
		
		return data;
	}
	
	/// <summary>
	/// Tutorial entry: opens the first stage, so the list must not be empty.
	/// </summary>
	public void NewHandOpenInviteFriendWnd()
	{
		OpenInviteFriendWnd(m_MapObjList[0]);
	}
	
	private void OpenInviteFriendWnd(MapObj Obj)
	{
        MainScreen.self.OpenInviteFriendBattleWnd(Obj.m_uMapID);
	}

	/// <summary>
	/// Shows the drop list only for maps with drop-item data, 250 units in front of this window,
	/// and registers it for the back key.
	/// </summary>
	private void OpenItemDropListWnd(MapObj Obj)
	{
		if (Obj != null)
		{
			_MAPDATA_ dataMap = _GAMEDATA_<uint, _MAPDATA_>.GetData(Obj.m_uMapID);
			if (dataMap != null && dataMap.cDropItem != null)
			{
				Vector3 v3Position = base.gameObject.transform.localPosition;
				v3Position.z -= 250;
				MapInfoWnd.Create(base.transform, v3Position);
				GeneralWnd<MapInfoWnd>.m_Self.ObjShow(true);
				GeneralWnd<MapInfoWnd>.m_Self.SetData(dataMap.cDropItem, _GAMEDATA_<uint, _AREADATA_>.GetData(m_uAreaID), dataMap);
				
				MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_INFO_WND, BackKeys.BackBtnType.MAP_WND);
			}
		}	
	}
	
	/// <summary>
	/// Toggles raid mode, saves it, and rebuilds the stage list. The CH country check blocks
	/// enabling or disabling until the area's last map has a positive rate.
	/// </summary>
	private void OnCheckRaids(GameObject go)
	{
		var areaMaps = _MAPDATA_.GetAreaMaps(m_uAreaID);
	    if (GData.CheckCountry_CH() && GData.PlayerParams.GetMapRate(areaMaps[areaMaps.Length - 1]) <= 0)
	    {
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5043), null, false);
	        return;
	    }
	
		if (m_bRaids)
		{
			m_bRaids = false;
			PlayerPrefs.SetInt("Raids", 0);
			m_RaidsCheck.SetActive(false);
		}
		else
		{
			m_bRaids = true;
			PlayerPrefs.SetInt("Raids", 1);
			m_RaidsCheck.SetActive(true);
		}
		
		foreach (var oneMap in m_MapObjList)
		{
			if (oneMap != null)
				UnityEngine.Object.DestroyImmediate(oneMap.gameObject);
		}
		
		m_MapObjList.Clear();

		InitSelectStageArea(m_uAreaID);
	}

	/// <summary>
	/// Raid count = min(10, item count, AP ÷ cost), where AP ÷ cost is integer division done before
	/// the float cast. Example: 8 items, 50 AP and cost 12 give 50/12 = 4, so count 4. A cost of −1
	/// aborts, and cost above AP offers AP recovery. A count of 1 shows only the single-run button.
	/// </summary>
	private void OnSendRaids(MapObj Obj)
	{
		string name = _GAMEDATA_<uint, _ITEMDATA_>.GetData(252).pName;

		var temp = GData.PlayerParams.FindItem(252);

		if (temp == null || temp.uNum == 0)
		{
			MainScreen.SendNote(5040, new object[] { name });
			return;
		}
		
		// 勇者肉乾張數
		uint i = temp.uNum > 10 ? 10 : temp.uNum;
		
		// 要橫掃的地圖ID
		m_RaidsMapID = Obj.m_uMapID;

		// 該地圖一次橫掃需要的體力
		int c = GData.PlayerParams.GetCostAp(m_RaidsMapID);

		if (c == -1)
			return;

		// 目前自己剩餘體力
		int ap = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit());

		if (c > ap)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(5001), RecoverAp, false);
			return;	
		}

		// 自己剩餘體力如果不足以負擔所有橫掃次數
		if (temp.uNum > Utility.ToUInt((float)(ap / c)))
			i = Utility.ToUInt((float)(ap / c)) > 10 ? 10 : Utility.ToUInt((float)(ap / c));

		m_RaidsCount = (byte)i;

		// 可以用勇者肉乾橫掃
		if (i != 1)
		{
			AlertYesNo.Create(GData.m_MainPanel.transform, 
			                  new Vector3(0, 0, -1300), 
			                  string.Format(_STRINGDATA_.GetString(5041), name, temp.uNum), 
			                  SendRaidsOne, SendRaidsTen, 
			                  string.Format(_STRINGDATA_.GetString(5039), 1),
			                  string.Format(_STRINGDATA_.GetString(5039), i), 
			                  false, false, true, false);			
		}
		//不足，詢問是否一鍵橫掃
		else
		{
			AlertYesNo.Create(GData.m_MainPanel.transform, 
			                  new Vector3(0, 0, -1300),
			                  string.Format(_STRINGDATA_.GetString(5041), name, temp.uNum), SendRaidsOne, null, 
			                  string.Format(_STRINGDATA_.GetString(5039), 1),
			                  string.Empty, 
			                  false,false, true, false);			
		}
	}

	/// <summary>
	/// Opens the AP recovery window under this window's parent without a back-key entry.
	/// </summary>
	private void RecoverAp()
	{
		MainScreen.self.OpenRecoverApWnd(transform.parent.gameObject,
		                                 new Vector3(0, 0, -1500), BackKeys.BackBtnType.NULL);
	}

	/// <summary>
	/// Sends one raid on the remembered map; it does nothing until OnSendRaids has chosen a map.
	/// </summary>
	private void SendRaidsOne()
	{
		if (GData.PlayerParams.CanClickBtn(1) == false)
			return;
		
		if (m_RaidsMapID != 0)
			NetworkTask.PostPacket(new C2M_Raids{ mapID = m_RaidsMapID, count = 1 });
	}

	/// <summary>
	/// Sends the count computed in OnSendRaids (at most 10).
	/// </summary>
	private void SendRaidsTen()
	{
		if (GData.PlayerParams.CanClickBtn(1) == false)
			return;
		
		if (m_RaidsMapID != 0)
			NetworkTask.PostPacket(new C2M_Raids{ mapID = m_RaidsMapID, count = m_RaidsCount });
	}
	
	/// <summary>
	/// Loads the prefab into m_Self, parents it 50 units forward, and shows it. On page 1, unless
	/// bJump is set, the first matching tutorial starts: 52 when the HIT_WALL_FIRST flag is unset
	/// and hit wall is available at level 5+, else 43 when the PVP guide flag is unset at level
	/// 10+, else 55 when IMMEDIATE_FIRST is unset and the feature is available at level 10+.
	/// </summary>
	public static MapWnd2 Create(Transform Parent, bool bLockPos = false, bool bShowDropItem = false, bool bJump = false)
	{
		GeneralWnd<MapWnd2>.Create("MapWnd_MK2", "ResGUI/MapWnd/");
		GeneralWnd<MapWnd2>.m_Self.transform.parent = Parent;
		GeneralWnd<MapWnd2>.m_Self.transform.localPosition = new Vector3(0, 0, -50);

		if (bShowDropItem == false)
		{
			m_DropItemMap = null;
			m_DropItemXid = 0;
		}

		// 做新手教學中，進地圖時要判斷進不進行處理
		if(bJump == false && m_NowPage == 1)
		{
			var notNewHand = !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.HIT_WALL_FIRST);

			if(notNewHand == true &&
			   GData.PlayerParams.m_SelfData.nLevel >= 5 &&
			   GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.HITWALL_SYSTEM) ==  true &&
			   GData.PlayerParams.CheckHitWallOpen() == false)
			{
				NewHandWnd.ShowNewHand(52);
			}
			else if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.PVP_SYSTEM_GUIDE) && 
			        GData.PlayerParams.m_SelfData.nLevel >= 10)
			{
				NewHandWnd.ShowNewHand(43);
			}
			else if(!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.IMMEDIATE_FIRST) && 
			        GData.PlayerParams.m_SelfData.nLevel >= 10 && 
					GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.IMMEDIATE_BATTLE_SYSTEM) == true &&
					GData.PlayerParams.CheckImmediateOpen() == false)
			{
				NewHandWnd.ShowNewHand(55);
			}
		}

		GeneralWnd<MapWnd2>.m_Self.ObjShow(true);
		
		if (bLockPos)
			GeneralWnd<MapWnd2>.m_Self.StartCoroutine("FocusMapPoint");
			
		return GeneralWnd<MapWnd2>.m_Self;
	}
	
	/// <summary>
	/// Showing runs Init once, then rebuilds the page stored in m_NowPage; page 3 falls through
	/// unless its area is still unlocked, and page 0 rebuilds nothing.
	/// </summary>
	public void ObjShow(bool bShow)
	{
		if (bShow)
		{
			if (!this.gameObject.activeSelf) this.gameObject.SetActive(true);	
			Init();
			if (m_NowPage == 3 && CheckArea(m_uAreaID) != null)
			{
				SetSelectStageArea(m_uAreaID);
			} 
			else if(m_NowPage == 2)
			{
				ToNextArea();
			}
            else if(m_NowPage == 1)
            {
            	SetMapPoint();	
            }
		}
		else
		{
			if (this.gameObject.activeSelf) this.gameObject.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Runs once per instance: loads saved settings (defaults to CH1 when nothing is deserialized),
	/// lets the last clicked main-stage point pick the chapter, and binds the buttons with = so
	/// repeat calls would not stack handlers. With a tutorial window present, the CH1 map is forced
	/// instead of the saved background.
	/// </summary>
	private void Init()
	{
		if (bInit)
			return;
		bInit = true;
		m_Info = JsonConvert.DeserializeObject<MapSetInfo>(PlayerPrefs.GetString("PPKEYS_MAP_SET_INFO_" + GData.PlayerParams.m_SelfData.login_id.ToString()));
		if (m_Info == null) 
		{
			m_Info = new MapSetInfo();
			m_Info.m_ChaputerType = 1;
			m_Info.m_SelectSpMap = 0;
			m_Info.m_SelectSecBigMap = 0;
		}
		if (m_MapPointData != null)
		{
			if (m_MapPointData.cMapType != _MAPPOINTDATA_.MAP_TYPE.MAINSTAGE)
			{
				m_Info.m_ChaputerType = 1;
			}
			else 
			{
				switch(m_MapPointData.cChaputer) {
				case _MAPPOINTDATA_.Chaputer.CH1:
					m_Info.m_ChaputerType = 1;
					break;
				case _MAPPOINTDATA_.Chaputer.CH2_F:
					m_Info.m_ChaputerType = 2;
					m_Info.m_SelectSecBigMap = 0;
					break;
				case _MAPPOINTDATA_.Chaputer.CH2_B:
					m_Info.m_ChaputerType = 2;
					m_Info.m_SelectSecBigMap = 1;
					break;
				}
			}
		}
		GData.soundManager.PlayCharaTake();

        UIEventListener.Get(this.m_NextAnnBtn_Area).onClick = NextPage_Area;
		UIEventListener.Get(this.m_PrevAnnBtn_Area).onClick = FrontPage_Area;
		UIEventListener.Get(this.m_RaidsButton).onClick = OnCheckRaids;
		UIEventListener.Get(this.m_ChangeMapBtn).onClick = OnChangeMap;
		UIEventListener.Get(this.m_ChangeMapBtn2).onClick = OnMenuArea;
        UIEventListener.Get(this.m_ChangeChaputerBtn).onClick = OnOpenChaputer;

		if(NewHandWnd.m_Self != null)
		{
            foreach (GameObject one in this.m_ChaputerMaps)
            {
                one.SetActive(false);
            }
            this.m_ChaputerMaps[0].SetActive(true);
            m_ScaleMap = this.m_ChaputerMaps[0].transform;
            m_NowChaputer = _MAPPOINTDATA_.Chaputer.CH1;
		}
		else
		{
			SetBackGround ();
		}
	}

	/// <summary>
	/// Activates exactly one chapter map and sets m_ScaleMap and m_NowChaputer. The ChaputerSet
	/// switch swaps map 0 for map 3 in chapter one. The remembered point for that chapter, if any,
	/// becomes the hero position.
	/// </summary>
	void SetBackGround()
	{
		foreach (GameObject one in this.m_ChaputerMaps)
		{
			one.SetActive(false);
		}

        // 全部沒設定或預設的話一律會到中國
        _MAPPOINTDATA_ tar = null;
        if (m_Info.m_ChaputerType == 1 || m_Info.m_ChaputerType == 0)
        {
			if(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.ChaputerSet) == false)
            {
                this.m_ChaputerMaps[0].SetActive(true);
                m_ScaleMap = this.m_ChaputerMaps[0].transform;
            }
            else
            {
            	this.m_ChaputerMaps[3].SetActive(true);
            	m_ScaleMap = this.m_ChaputerMaps[3].transform;
            }
            m_NowChaputer = _MAPPOINTDATA_.Chaputer.CH1;
            if (m_Info.m_FirBigMapPoint != 0)
                tar = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetData(m_Info.m_FirBigMapPoint);
        } 
        else if (m_Info.m_ChaputerType == 2)
        {
            if (m_Info.m_SelectSecBigMap == 0) {
                this.m_ChaputerMaps[1].SetActive(true);
				m_ScaleMap = this.m_ChaputerMaps[1].transform;
                m_NowChaputer = _MAPPOINTDATA_.Chaputer.CH2_F;
                if (m_Info.m_SecSmallMapPoint != 0)
                    tar = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetData(m_Info.m_SecSmallMapPoint);
            } else {
                this.m_ChaputerMaps[2].SetActive(true);
				m_ScaleMap = this.m_ChaputerMaps[2].transform;
                m_NowChaputer = _MAPPOINTDATA_.Chaputer.CH2_B;
                
                if (m_Info.m_SecBigMapPoint != 0)
                    tar = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetData(m_Info.m_SecBigMapPoint);
            }
        }
        
        if (tar != null && tar.id != 0)
        {
            MainScreen.m_MapPointPos = new Vector2(tar.aBuildPlace[0], tar.aBuildPlace[1]);
        }
	}

	/// <summary>
	/// Registers the return path, destroys this window, then opens the melting pot window.
	/// </summary>
	private void OpenMeltingPotWnd()
	{
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_WND_NOW, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
		DestroyWnd();
		MainScreen.self.OpenMeltingPotWnd(false);
	}
	
	/// <summary>
	/// Yes-branch of the melting-pot warning: requests the activity without the checks.
	/// </summary>
	private void DoClickEvent()
	{
		NetworkTask.PostPacket(new C2M_GetActivityData{uActivityID = Convert.ToUInt32(m_MapPointData.pMapPointDesc)});
	}
    
    /// <summary>
    /// Saves the settings under the same per-login key Init reads.
    /// </summary>
    void OnDestroy()
    {
        PlayerPrefs.SetString("PPKEYS_MAP_SET_INFO_" + GData.PlayerParams.m_SelfData.login_id.ToString(), JsonConvert.SerializeObject(m_Info));
    }
}
