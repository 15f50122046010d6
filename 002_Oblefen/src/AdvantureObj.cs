/*
 * Runs one adventure slot in the UI: it shows a hero, a destination map and a reward, switches one
 * button between go and claim, and posts start, finish, speed-up and remove requests to the
 * server. SetData decides the state from m_AdvantureDBData. When it is null, the slot is idle or
 * being set up; otherwise an adventure is running. While running and not finished, Update calls
 * CheckIsFinish every frame to count down against server time. When time runs out it shows the
 * claim button and sets m_bFinish, which stops the polling. The hero sprite object is created on
 * demand, and the ModifyHero callbacks set the pose after each load.
 */
using System;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AdvantureObj : MonoBehaviour
{
	public delegate void ShowItem(_ITEMDATA_ ItemData);

	/// <summary>
	/// Handlers pass these member names through ToString as sprite names, so renaming a member
	/// changes which sprite is looked up.
	/// </summary>
	public enum BtnType {
		getbtn,
		getbtn_hover,
		gobtn,
		gobtn_hover,
		gobtn_dark,
	};
	
	public UISprite m_Map;
	public UISprite m_Reward;
	public UISprite m_AdvanturePic;
	public UISprite m_EndMarkPic;
	public UILabel m_Title;
	public UILabel m_GoOrGetBtnName;
	public UILabel m_Time;
	public UILabel m_Exp;

	public UIImageButton m_GoOrGetBtn;
	public GameObject m_EndMark;
	public GameObject m_CanNotClickShow;
	public GameObject m_AdvantureSetArea;
	public GameObject m_WaitFinishShow;
	public GameObject m_CancelBtn;
	public GameObject m_AddSpeedBtn;
	public GameObject m_ItemTipBtn;
	
	public Transform m_HeroPicTransform;

	/// <summary>
	/// OpenSelectAdvantureMapWnd invokes this with the slot's own GameObject, and only while no
	/// adventure is running.
	/// </summary>
	public UIEventListener.VoidDelegate m_ClickMap;

	public DB_HERO_DATA m_HeroDBData;
	/// <summary>
	/// Null means no adventure is running in this slot; SetData, Update and the button handlers all
	/// branch on it.
	/// </summary>
	public DB_ADVANTURE_DATA m_AdvantureDBData;
	/// <summary>
	/// Table row chosen by group ID and hero level, so the same group can give a different row as
	/// the hero levels up.
	/// </summary>
	public _ADVANTRUE_ m_AdvantureData;

	public ShowItem m_ShowItemTip;

	public MapHeroObj m_MapHeroObj;
	public int m_nGroupID;
	/// <summary>
	/// Slot index sent in every start, finish, speed-up and remove packet.
	/// </summary>
	public byte m_cIndex;
	/// <summary>
	/// Becomes true once the countdown reaches zero. That stops Update polling and lets the go
	/// button claim. SetData resets it only in the idle branch.
	/// </summary>
	private bool m_bFinish = false;
	
	void Start ()
	{
		// One button serves both start and claim; GoOrGetBtn tells them apart by whether
		// m_AdvantureDBData is set.
		UIEventListener.Get(m_GoOrGetBtn.gameObject).onClick = GoOrGetBtn;
		UIEventListener.Get(m_AddSpeedBtn.gameObject).onClick = AddSpeed;
		UIEventListener.Get(m_CancelBtn.gameObject).onClick = IsRemoveAdvanture;
		UIEventListener.Get(m_ItemTipBtn).onClick = ShowItemTip;
	}

	/// <summary>
	/// When idle, this starts an adventure, first asking for confirmation if the cost type is
	/// POINT. When running, it posts a finish request only after m_bFinish is set. If the inventory
	/// is full it shows an alert instead. Clicks on an adventure that is running but unfinished do
	/// nothing.
	/// </summary>
	private void GoOrGetBtn(GameObject Obj)
	{
		if(!CanAction()) {
			return;
		}

		if(m_AdvantureDBData == null) {
			if(m_AdvantureData.cCostType == _ADVANTRUE_.CostType.POINT) {
				// If the player holds none of item 1012, the prompt shows the shop price of the
				// special product keyed by nCostNum. Otherwise it names the item and the count
				// held.
				string szItemName = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1012u).pName;
				DB_ITEM_DATA ItemData = GData.PlayerParams.FindItem(1012u);

				string szMessage = string.Empty;
				string szMessageForNoDiamond = string.Empty;

				// The two region branches pass string 102 and the price in opposite order, so
				// format 4318's placeholders receive them swapped.
				if(GData.CheckCountry_JP()) {
					szMessageForNoDiamond = string.Format(_STRINGDATA_.GetString(4318), _STRINGDATA_.GetString(102), GData.PlayerParams.GetSpecialProduct((uint)m_AdvantureData.nCostNum).uShopProductPrice.ToString());
				}
				else {
					szMessageForNoDiamond = string.Format(_STRINGDATA_.GetString(4318), GData.PlayerParams.GetSpecialProduct((uint)m_AdvantureData.nCostNum).uShopProductPrice.ToString(), _STRINGDATA_.GetString(102));
				}
				
				if(ItemData == null || ItemData.uNum <= 0) {
					szMessage = szMessageForNoDiamond;
				}
				else {
					szMessage = string.Format(_STRINGDATA_.GetString(4318), szItemName, string.Empty)
						+ "\n" + string.Format(_STRINGDATA_.GetString(5499), szItemName, ItemData.uNum.ToString() + _STRINGDATA_.GetString(4905))
						+ "\n" + _STRINGDATA_.GetString(4930);
				}
				
				// StartAdvanture runs only if the player confirms; declining posts nothing.
				AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), szMessage, StartAdvanture);
			}
			else {
				StartAdvanture();
			}
		}
		else
		{
			if(m_bFinish)
			{
				if(GData.PlayerParams.IsItemFull())
				{
					AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4917));
					return;
				}

				C2M_FinishAdvanture pPacket = new C2M_FinishAdvanture();
				// The packet takes arrays, so this single slot is sent as a one-element batch.
				pPacket.cIndexs = new byte[]{m_cIndex};
				TELRELIN.NetworkTasks.NetworkTask.PostPacket(pPacket);
			}
			else
			{
				return;
			}
		}
	}

	/// <summary>
	/// Only acts on a running adventure. It builds the same kind of prompt as GoOrGetBtn, but with
	/// item 1011, format 4319 and product 6002. Confirming posts UsePointFinishAdvanture.
	/// </summary>
	private void AddSpeed(GameObject Obj)
	{
		if(!CanAction()) {
			return;
		}

		if(m_AdvantureDBData != null) 
		{
			string szItemName = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1011u).pName;
			DB_ITEM_DATA ItemData = GData.PlayerParams.FindItem(1011u);
			
			string szMessage = string.Empty;
			string szMessageForNoDiamond = string.Empty;

			if(GData.CheckCountry_JP()) {
				szMessageForNoDiamond = string.Format(_STRINGDATA_.GetString(4319), _STRINGDATA_.GetString(102), GData.PlayerParams.GetSpecialProduct(6002).uShopProductPrice.ToString());
			}
			else {
				szMessageForNoDiamond = string.Format(_STRINGDATA_.GetString(4319), GData.PlayerParams.GetSpecialProduct(6002).uShopProductPrice.ToString(), _STRINGDATA_.GetString(102));
			}
			
			if(ItemData == null || ItemData.uNum <= 0) {
				szMessage = szMessageForNoDiamond;
			}
			else {
				szMessage = string.Format(_STRINGDATA_.GetString(4319), szItemName, string.Empty)
					+ "\n" + string.Format(_STRINGDATA_.GetString(5499), szItemName, ItemData.uNum.ToString() + _STRINGDATA_.GetString(4905))
					+ "\n" + _STRINGDATA_.GetString(4930);
			}
			
			AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), szMessage, UsePointFinishAdvanture);
		}
	}

	private void IsRemoveAdvanture(GameObject Obj)
	{
		if(!CanAction()) {
			return;
		}

		if(m_AdvantureDBData != null)
		{
			// Removal is posted only after the player confirms.
			AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(4320), RemoveAdvanture);
		}
	}
	
	private void ShowItemTip(GameObject Obj)
	{
		// This handler does not go through CanAction; it reads the reward item straight from
		// m_AdvantureData.
		MainScreen.self.OpenItemTip(m_AdvantureData.uItemID);
	}

	void Update()
	{
		// Polling stops once m_bFinish is set, so the finish switch in CheckIsFinish runs once per
		// adventure until SetData resets the flag.
		if(m_AdvantureDBData != null && !m_bFinish) 
		{
			CheckIsFinish();
		}
	}
	
	/// <summary>
	/// Zero-pads each part of the time of day; for example, 9:05:30 becomes "09:05:30". The date
	/// part is ignored.
	/// </summary>
	private string GetTimeShow(DateTime Time)
	{
		string szHour = (Time.Hour < 10)? "0" + Time.Hour: Time.Hour.ToString();
		string szMinute = (Time.Minute < 10)? "0" + Time.Minute: Time.Minute.ToString();
		string szSecond = (Time.Second < 10)? "0" + Time.Second: Time.Second.ToString();
		
		return szHour + ":" + szMinute + ":" + szSecond;
	}

	/// <summary>
	/// 檢查是否完成了
	/// </summary>
	private void CheckIsFinish()
	{
		// Remaining time in DateTime ticks (100 ns each). For example, 90 minutes left is
		// 54,000,000,000 ticks, which becomes DateTime 01:30:00 and shows "01:30:00".
		Int64 lTime = m_AdvantureDBData.lFinishTime - (Int64)GData.PlayerParams.GetServerTimeTicks();
		
		if(lTime > 0) 
		{
			DateTime Time = new DateTime(lTime);
			m_Time.text = GetTimeShow(Time);
		}
		else 
		{
			// Time is up. This shows the claim button and 00:00:00, sets the flag, and loads the
			// hero's first cheer frame ("c-00"). ModifyHeroCheerObj then finishes the setup.
			SetGetBtn();
			DateTime Time = new DateTime(1,1,1,0,0,0);
			m_Time.text = GetTimeShow(Time);
			m_bFinish = true;

			_HERODATA_ HeroData = _HERODATA_.GetData(m_HeroDBData.uXID);
			_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(HeroData.uPicid);
			if(m_MapHeroObj == null)
			{
				m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
				m_MapHeroObj.transform.parent = m_HeroPicTransform;
				m_MapHeroObj.transform.localPosition = Vector3.zero;
				m_MapHeroObj.transform.eulerAngles = Vector3.zero;
				m_MapHeroObj.transform.localScale = Vector3.one;
				m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
			}

            // The frame name is the SD picture ID plus a pose letter and frame "00". The load
            // callback later sets namePrefix to the same string without "00".
            string SDName = GData.PlayerParams.GetCharaSDPicID(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet()) + "c-" + "00";
            string FilePath = GData.PlayerParams.GetCharaPath(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet());
            m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(SDName, FilePath, ModifyHeroCheerObj, m_MapHeroObj.gameObject);
		}
	}

	/// <summary>
	/// 使用道具完成
	/// </summary>
	private void UsePointFinishAdvanture()
	{
		C2M_UsePointFinishAdvanture packet = new C2M_UsePointFinishAdvanture();
		
		//地域ID
		packet.cIndexs = m_cIndex;
		
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);
	}

	/// <summary>
	/// 移除冒險
	/// </summary>
	private void RemoveAdvanture()
	{
		C2M_RemoveAdvanture packet = new C2M_RemoveAdvanture();
		
		//地域ID
		packet.cIndex = m_cIndex;
		
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);
	}
	
	public bool CanAction()
	{
		// Actions need a hero, a nonzero group and adventure data. Without all three, every gated
		// handler returns silently.
		if(m_HeroDBData == null)
		{
			return false;
		}
		
		if(m_nGroupID == 0 || m_AdvantureData == null)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// 開始冒險
	/// </summary>
	private void StartAdvanture()
	{
		C2M_StartAdvanture packet = new C2M_StartAdvanture();
		
		//英雄ID
		packet.lHeroUniqIDs = new long[]{m_HeroDBData.lUniqID};

		//地域ID
		packet.nGroupIDs = new int[]{m_nGroupID};
		
		//地域ID
		packet.cIndexs = new byte[]{m_cIndex};

		TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);
	}

	/// <summary>
	/// 開啟地圖選擇視窗
	/// </summary>
	public void OpenSelectAdvantureMapWnd(GameObject Obj) 
	{
		// Its signature matches a click handler. It does nothing while an adventure is running or
		// when no m_ClickMap is set.
		if(m_AdvantureDBData == null) 
		{
			if(m_ClickMap != null)
			{
				m_ClickMap(this.gameObject);
			}
		}
	}

	/// <summary>
	/// 傳入單位資訊
	/// </summary>
	public void SetData(DB_HERO_DATA heroData, _ADVANTRUE_ advantureData, int nGroupId)
	{
		// The adventure data and group are replaced only as a pair, and only when both are valid.
		// The hero is replaced only when non-null. So passing nulls just refreshes the display
		// with the current values.
		if(advantureData != null && nGroupId != 0) {
			m_AdvantureData = advantureData;
			m_nGroupID = nGroupId;
		}
		
		if(heroData != null) {
			m_HeroDBData = heroData;
		}

		SetData();
	}

	/// <summary>
	/// 設定資訊
	/// </summary>
	public void SetData() 
	{
		// The reward is cleared on every refresh so a previous slot's reward never lingers; later
		// branches fill it in again.
		NoShowReward();
		m_EndMark.SetActive(false);

		if(m_AdvantureDBData == null) 
		{
			m_bFinish = false;
			m_WaitFinishShow.SetActive(false);

			// Idle but incomplete. A hero, if present, is shown in the wait pose; otherwise any
			// hero object is destroyed. The button is replaced by the can't-go display.
			if(m_nGroupID == 0 || m_HeroDBData == null) 
			{

				if(m_HeroDBData != null) {
					_HERODATA_ HeroData = _HERODATA_.GetData(m_HeroDBData.uXID);
					_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(HeroData.uPicid);

					if(m_MapHeroObj == null)
					{
						m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
						m_MapHeroObj.transform.parent = m_HeroPicTransform;
						m_MapHeroObj.transform.localPosition = Vector3.zero;
						m_MapHeroObj.transform.eulerAngles = Vector3.zero;
						m_MapHeroObj.transform.localScale = Vector3.one;
						m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
					}

                    string SDName = GData.PlayerParams.GetCharaSDPicID(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet()) + "w-" + "00";
                    string FilePath = GData.PlayerParams.GetCharaPath(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet());
                    m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(SDName, FilePath, ModifyHeroWaitObj, m_MapHeroObj.gameObject);
				}
				else {
					if(m_MapHeroObj != null) {
						DestroyImmediate(m_MapHeroObj.gameObject);
					}
				}

				if(m_nGroupID == 0) {
					// A group ID of 0 shows placeholder map "Advanture_0" and title string 4302.
					m_Map.spriteName = "Advanture_0";
					m_Title.text = _STRINGDATA_.GetString(4302);
				}
				else {
					SetTitleNameAndMap(m_AdvantureData);
				}

				SetCanNotGoBtn();
			}
			else 
			{
				// Idle with both a hero and a group: show the wait pose, fill the reward, and show
				// the go button.
				if(m_HeroDBData != null) {
					_HERODATA_ HeroData = _HERODATA_.GetData(m_HeroDBData.uXID);
					_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(HeroData.uPicid);
					
					if(m_MapHeroObj == null)
					{
						m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
						m_MapHeroObj.transform.parent = m_HeroPicTransform;
						m_MapHeroObj.transform.localPosition = Vector3.zero;
						m_MapHeroObj.transform.eulerAngles = Vector3.zero;
						m_MapHeroObj.transform.localScale = Vector3.one;
						m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
					}
					string SDName = GData.PlayerParams.GetCharaSDPicID(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet()) + "w-" + "00";
					string FilePath = GData.PlayerParams.GetCharaPath(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet());
					m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(SDName, FilePath, ModifyHeroWaitObj, m_MapHeroObj.gameObject);
				}
				
				BothSetData();
				SetTitleNameAndMap(m_AdvantureData);
				SetGoBtn();
			}
		}
		else
		{
			// Running. The hero is read from the player's hero collection by unique ID, and the
			// table row is derived again from the group and the hero's level.
			m_HeroDBData = GData.PlayerParams.m_HeroDatas[m_AdvantureDBData.lHeroUniqueID];
			m_AdvantureData = _ADVANTRUE_.GetAdvantureData((int)m_AdvantureDBData.uAdvantureGroupID, m_HeroDBData.nLevel);
			
			// With no matching row the refresh stops here, leaving the reward cleared and the end
			// mark hidden.
			if(m_AdvantureData == null) {
				return;
			}

			m_nGroupID = m_AdvantureData.nGroup;

			_HERODATA_ HeroData = _HERODATA_.GetData(m_HeroDBData.uXID);
			_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(HeroData.uPicid);
			if(m_MapHeroObj == null)
			{
				m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
				m_MapHeroObj.transform.parent = m_HeroPicTransform;
				m_MapHeroObj.transform.localPosition = Vector3.zero;
				m_MapHeroObj.transform.eulerAngles = Vector3.zero;
				m_MapHeroObj.transform.localScale = Vector3.one;
				m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
			}

            string SDName = GData.PlayerParams.GetCharaSDPicID(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet()) + "r-" + "00";
            string FilePath = GData.PlayerParams.GetCharaPath(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet());
            m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(SDName, FilePath, ModifyHeroRunObj, m_MapHeroObj.gameObject);

			m_Exp.text = m_AdvantureData.pExp;

			_ITEMDATA_ ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_AdvantureData.uItemID);
			if(ItemData != null)
			{
				m_ItemTipBtn.SetActive(true);
				m_Reward.LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
			}
			
			SetTitleNameAndMap(m_AdvantureData);
			// If the adventure is already over, this switches straight to the claim state.
			// Otherwise the waiting overlay is shown.
			CheckIsFinish();
			
			if(!m_bFinish) 
			{
				SetWaitFinishShow();
			}
		}
	}

	private void NoShowReward()
	{
		m_Exp.text = string.Empty;
		m_Reward.spriteName = string.Empty;
		m_ItemTipBtn.SetActive(false);
	}

	/// <summary>
	/// 設定顯示名稱與地圖
	/// </summary>
	/// <param name="AdvantureData">Advanture data.</param>
	private void SetTitleNameAndMap(_ADVANTRUE_ AdvantureData)
	{
		if(AdvantureData == null) {
			return;
		}

		// For example, nCostTime 6 gives the title "name(6H)" and the time "06:00:00". nCostTime
		// must be 0–23, the hour range DateTime accepts.
		m_Title.text = AdvantureData.pName + "(" + AdvantureData.nCostTime + "H)";
		m_Map.spriteName = "Advanture_" + AdvantureData.nMapType.ToString();
		
		DateTime Time = new DateTime(1,1,1,AdvantureData.nCostTime,0,0);
		m_Time.text = GetTimeShow(Time);
	}

	private void BothSetData()
	{
		// Also replaces m_AdvantureData, using the current group ID and hero level.
		m_AdvantureData = _ADVANTRUE_.GetAdvantureData(m_nGroupID, m_HeroDBData.nLevel);
		
		if(m_AdvantureData != null) 
		{
			m_Exp.text = m_AdvantureData.pExp;
			
			_ITEMDATA_ ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_AdvantureData.uItemID);
			if(ItemData != null)
			{
				m_ItemTipBtn.SetActive(true);
				m_Reward.LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
			}
		}
	}

	/// <summary>
	/// 設定去冒險
	/// </summary>
	private void SetGoBtn()
	{
		m_CanNotClickShow.SetActive(false);
		m_GoOrGetBtn.gameObject.SetActive(true);
		// The normal and hover states share the plain sprite; only the pressed state uses the
		// hover sprite.
		m_GoOrGetBtn.target.spriteName = BtnType.gobtn.ToString();
		m_GoOrGetBtn.normalSprite = BtnType.gobtn.ToString();
		m_GoOrGetBtn.hoverSprite = BtnType.gobtn.ToString();
		m_GoOrGetBtn.pressedSprite = BtnType.gobtn_hover.ToString();
		m_GoOrGetBtnName.text = _STRINGDATA_.GetString(4306);
		m_EndMark.SetActive(false);
	}

	/// <summary>
	/// 設定去領取
	/// </summary>
	private void SetGetBtn()
	{
		// Hides the waiting overlay and shows the claim button and end mark, using a
		// region-specific image from the matching word atlas.
		m_WaitFinishShow.SetActive(false);
		m_GoOrGetBtn.gameObject.SetActive(true);
		m_CanNotClickShow.SetActive(false);
		m_GoOrGetBtn.target.spriteName = BtnType.getbtn.ToString();
		m_GoOrGetBtn.normalSprite = BtnType.getbtn.ToString();
		m_GoOrGetBtn.hoverSprite = BtnType.getbtn.ToString();
		m_GoOrGetBtn.pressedSprite = BtnType.getbtn_hover.ToString();
		m_GoOrGetBtnName.text = _STRINGDATA_.GetString(4305);
		m_EndMark.SetActive(true);
		if(GData.CheckCountry_JP())
		{
			m_EndMarkPic.LoadAndSetIconExbyAtlas("end_mark_JP", "uiWordForJP", true);
		}
        else if (GData.CheckCountry_TI())
        {
            m_EndMarkPic.LoadAndSetIconExbyAtlas("end_mark_TI", "uiWordForTI", true);
        }
		else 
		{
			m_EndMarkPic.LoadAndSetIconExbyAtlas("end_mark", "uiWordForTW", true);
		}
	}
	
	/// <summary>
	/// 設定不能
	/// </summary>
	private void SetCanNotGoBtn()
	{
		// Hides the button entirely and shows the can't-click display in its place.
		m_GoOrGetBtn.gameObject.SetActive(false);
		m_CanNotClickShow.SetActive(true);
		m_GoOrGetBtnName.text = _STRINGDATA_.GetString(4306);
		m_EndMark.SetActive(false);
	}
	
	/// <summary>
	/// While the adventure runs there is no button, only the region-specific "in progress" image.
	/// </summary>
	private void SetWaitFinishShow()
	{
		m_GoOrGetBtn.gameObject.SetActive(false);
		m_CanNotClickShow.SetActive(false);
		m_GoOrGetBtnName.text = string.Empty;
		m_WaitFinishShow.SetActive(true);
		if(GData.CheckCountry_JP())
		{
			m_AdvanturePic.LoadAndSetIconExbyAtlas("advantureing_JP", "uiWordForJP", true);
		}
        else if (GData.CheckCountry_TI())
        {
            m_AdvanturePic.LoadAndSetIconExbyAtlas("advantureing_TI", "uiWordForTI", true);
        }
		else
		{
			m_AdvanturePic.LoadAndSetIconExbyAtlas("advantureing", "uiWordForTW", true);
		}
	}

    /// <summary>
    /// Load callback for the wait pose. It returns early if hero or group data is missing, which
    /// leaves the object inactive. Frames named prefix plus a number loop at 8 fps.
    /// </summary>
    private void ModifyHeroWaitObj(object obj)
	{
		_HERODATA_ HeroData = _HERODATA_.GetData(m_HeroDBData.uXID);
		
		if(HeroData == null) {
			return;
		}

		_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(HeroData.uPicid);
		
		if(HeroGroupData == null) {
			return;
		}
		
		if(HeroGroupData != null)
		{
            string SDName = GData.PlayerParams.GetCharaSDPicID(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet()) + "w-";
            m_MapHeroObj.m_UIAni.namePrefix = SDName;
			m_MapHeroObj.m_UIAni.framesPerSecond = 8;
			// X stays at the target sprite's X; Y is -nOffsetY - 88. For example, nOffsetY 20
			// gives y = -108.
			m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x, (float)(-HeroGroupData.nOffsetY - 88));
			m_MapHeroObj.m_UIAni.loop = true;
			NGUITools.SetActive(m_MapHeroObj.gameObject, true);
		}
	}
	
	/// <summary>
	/// Same setup as the wait pose, but with the run ("r-") frames.
	/// </summary>
	private void ModifyHeroRunObj(object obj)
	{
		_HERODATA_ HeroData = _HERODATA_.GetData(m_HeroDBData.uXID);
		
		if(HeroData == null) {
			return;
		}
		
		_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(HeroData.uPicid);
		
		if(HeroGroupData == null) {
			return;
		}
		
		if(HeroGroupData != null)
		{
            string SDName = GData.PlayerParams.GetCharaSDPicID(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet()) + "r-";
            m_MapHeroObj.m_UIAni.namePrefix = SDName;
			m_MapHeroObj.m_UIAni.framesPerSecond = 8;
			m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x, (float)(-HeroGroupData.nOffsetY - 88));
			m_MapHeroObj.m_UIAni.loop = true;
			NGUITools.SetActive(m_MapHeroObj.gameObject, true);
		}
	}
	
	private void ModifyHeroCheerObj(object obj)
	{
		_HERODATA_ HeroData = _HERODATA_.GetData(m_HeroDBData.uXID);
		
		if(HeroData == null) {
			return;
		}
		
		_HEROGROUPDATA_ HeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(HeroData.uPicid);
		
		if(HeroGroupData == null) {
			return;
		}
		
		if(HeroGroupData != null)
		{
            string SDName = GData.PlayerParams.GetCharaSDPicID(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet()) + "c-";
            m_MapHeroObj.m_UIAni.namePrefix = SDName;
			// At 0 fps the animation does not advance, so the cheer pose holds its loaded frame.
			m_MapHeroObj.m_UIAni.framesPerSecond = 0;
			m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x, (float)(-HeroGroupData.nOffsetY - 88));
			m_MapHeroObj.m_UIAni.loop = true;
			NGUITools.SetActive(m_MapHeroObj.gameObject, true);
		}
	}
}
