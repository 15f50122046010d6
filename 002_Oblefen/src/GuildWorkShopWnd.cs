/*
 * A guild workshop list window that, on its first show, builds one GuildWorkshopObj button per
 * technology line belonging to the guild shop. A filter button cycles through the All, System and
 * Battle views. ObjShow(true) runs Init, which creates the buttons once, hides the menu and item
 * subwindows and shows the held count of item 251. Each button calls back into OpenWorkShopMenu.
 * Button names serve as sort keys: visible buttons are named int.MaxValue plus their data id, and
 * hidden ones uint.MaxValue. UpdateData refreshes every button and any open subwindow.
 */
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;

public class GuildWorkShopWnd : GeneralWnd<GuildWorkShopWnd>
{
	public UILabel m_LabelFilter;
	public GameObject m_FilterBtn;
	public UILabel m_LabelTechPoints;
	public UIDraggablePanel m_DragPanel;
	public UIGrid m_DragPanelGrid;
	public System.Collections.Generic.List<GuildWorkshopObj> m_DragMenuBtns = new System.Collections.Generic.List<GuildWorkshopObj>();
	/// <summary>
	/// Index shared by m_SortDelegate and m_SortDelegateTipID: 0 is All, 1 is System and 2 is
	/// Battle.
	/// </summary>
	private byte m_cSortNum = 0;
	private bool m_bInit = false;
	/// <summary>
	/// Filled in CreateWorkShopObj, and its order must match m_SortDelegateTipID.
	/// </summary>
	private UIEventListener.VoidDelegate[] m_SortDelegate = {};
	private uint[] m_SortDelegateTipID = { 4925, 5319, 5320 };
	public GuildWorkShopMenu m_GuildWorkShopMenu;
	public GuildWorkShopItemWnd m_GuildWorkShopItemWnd;

	void Start()
	{
		UIEventListener.Get(m_FilterBtn).onClick = ClickLabelFilter; 
	}

	private void ClickLabelFilter(GameObject go)
	{
		// Requests the next filter, and the byte overload wraps it. For example, 2 becomes 3,
		// which is past the three delegates, so it wraps to 0.
		ClickLabelFilter((byte)(m_cSortNum + 1));
	}

	private void ClickLabelFilter(byte cSortNum)
	{
		// Makes no change when the current index is 255.
		if (m_cSortNum < byte.MaxValue) { }
		else return;

		m_cSortNum = cSortNum;
		if (m_cSortNum >= m_SortDelegate.Length) m_cSortNum = 0;

		m_LabelFilter.text = _STRINGDATA_.GetString(m_SortDelegateTipID[m_cSortNum]);
		m_SortDelegate [m_cSortNum] (null);
	}

	private void SortByAll(GameObject go)
	{
		foreach (var it in m_DragMenuBtns) {
			it.gameObject.SetActive (true);
			// Every value from int.MaxValue up to uint.MaxValue has 10 digits, so string order
			// equals numeric order. For example, id 1203 gives "2147484850", and hidden buttons
			// ("4294967295") sort after all visible ones.
			it.name = ((uint)int.MaxValue + it.GetWorkShopDataID ()).ToString();
		}

		m_DragPanelGrid.SetStartValue (true);
		m_DragPanelGrid.Reposition ();
	}

	private void SortBySystem(GameObject go)
	{
		foreach (var it in m_DragMenuBtns) {
			if (it.GetSortNum () == (int)_WORKSHOPDATA_.Sort.SYSTEM) {
				it.gameObject.SetActive (true);
				it.name = ((uint)int.MaxValue + it.GetWorkShopDataID ()).ToString();
			} else {
				it.gameObject.SetActive (false);
				it.name = uint.MaxValue.ToString();
			}
		}

		m_DragPanelGrid.SetStartValue (true);
		m_DragPanelGrid.Reposition ();
	}

	private void SortByBattle(GameObject go)
	{
		foreach (var it in m_DragMenuBtns) {
			if (it.GetSortNum () == (int)_WORKSHOPDATA_.Sort.BATTLE) {
				it.gameObject.SetActive (true);
				it.name = ((uint)int.MaxValue + it.GetWorkShopDataID ()).ToString();
			} else {
				it.gameObject.SetActive (false);
				it.name = uint.MaxValue.ToString();
			}
		}

		m_DragPanelGrid.SetStartValue (true);
		m_DragPanelGrid.Reposition ();
	}

	public void OpenWorkShopMenu(_WORKSHOPDATA_ workShopData, bool bUnlearn)
	{
		m_GuildWorkShopMenu.gameObject.SetActive (true);
		//需要避免menu界面被Panel给遮挡，因此需要加一个深度值
		m_GuildWorkShopMenu.transform.position = new Vector3(0.0f, 0.0f, MainScreen.self.m_BackKeys.transform.position.z + -180.0f);
		m_GuildWorkShopMenu.UpdateData (workShopData, bUnlearn);
		m_GuildWorkShopMenu.PlayAnim (true);
	}

	public void OpenWorkShopItemWnd(_WORKSHOPDATA_ workShopData)
	{
		//需要避免Wnd界面被Panel给遮挡，因此需要加一个深度值
		m_GuildWorkShopItemWnd.transform.position = new Vector3(0.0f, 0.0f, MainScreen.self.m_BackKeys.transform.position.z + -230.0f);
		m_GuildWorkShopItemWnd.gameObject.SetActive(true);
		m_GuildWorkShopItemWnd.UpdateData (workShopData);
		m_GuildWorkShopItemWnd.PlayAnim (true);
		return;
	}
				
	private void Init()
	{
		if (!m_bInit) 
		{
			CreateWorkShopObj();
			m_bInit = true; 
		}

		m_GuildWorkShopMenu.gameObject.SetActive (false);
		m_GuildWorkShopItemWnd.gameObject.SetActive (false);

		// Item 251 is the tech-point resource, and its name and held count fill string 5499.
		_ITEMDATA_ resItemXmlData = _GAMEDATA_<uint, _ITEMDATA_>.GetData (251);
		uint nResNum = GData.PlayerParams.GetItemNum (251);
		
		m_LabelTechPoints.text = string.Format(_STRINGDATA_.GetString(5499), resItemXmlData.pName, nResNum);
	}

	private void CreateWorkShopObj()
	{
		// MaxTechLv's keys are tech line ids. When the player's highest learned id has no data,
		// the line's first level key*100+1 is shown as unlearned, so key 12 becomes 1201.
		uint[] keys = _WORKSHOPDATA_.MaxTechLv.Keys.ToArray ();

		foreach (var key in keys) {
			bool bUnlearn = false;

			uint uTechID = GData.PlayerParams.GetMaxLevelTechID(key);
			_WORKSHOPDATA_ workShopData = _GAMEDATA_<uint,_WORKSHOPDATA_>.GetData(uTechID);
			if (workShopData == null)
			{
				bUnlearn = true;
				workShopData = _GAMEDATA_<uint,_WORKSHOPDATA_>.GetData(key * 100 + 1);
			}

			// Only GUILD shop entries get a button.
			if (workShopData.ShopType != _WORKSHOPDATA_.SHOP_TYPE.GUILD)
				continue;

			GuildWorkshopObj obj = GData.dataLoadManager.LoadObject("GuildWorkshopObj", @"ResGUI/GuildWnd/").GetComponent<GuildWorkshopObj>();
			obj.transform.parent = m_DragPanelGrid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.m_DragPanelContents.draggablePanel = m_DragPanel;
			obj.m_GuildWorkShopWnd = this;
			// Same name-based sort key that the filters use.
			obj.name = ((uint)int.MaxValue + workShopData.id).ToString();
			NGUITools.SetActive (obj.gameObject, true);
			obj.UpdateData (workShopData, bUnlearn);
			
			m_DragMenuBtns.Add (obj);
		}

		// Sorting by name orders the buttons by data id, per the 10-digit rule in SortByAll.
		m_DragMenuBtns.Sort ((x, y) => { return x.name.CompareTo (y.name); });

		m_SortDelegate = new UIEventListener.VoidDelegate[] { 
			new UIEventListener.VoidDelegate (SortByAll), 
			new UIEventListener.VoidDelegate (SortBySystem), 
			new UIEventListener.VoidDelegate (SortByBattle) 
		};
		
		// Applies the All filter and sets its label.
		ClickLabelFilter (0);
	}

	public void UpdateData()
	{
		foreach (var i in m_DragMenuBtns) {
			if (null != i)
				i.UpdateSelf();
		}

		// Subwindows are refreshed only while they are showing.
		if (m_GuildWorkShopMenu.gameObject.activeInHierarchy)
			m_GuildWorkShopMenu.UpdateSelf();

		if(m_GuildWorkShopItemWnd.gameObject.activeInHierarchy)
			m_GuildWorkShopItemWnd.PlayAnim (false);

		_ITEMDATA_ resItemXmlData = _GAMEDATA_<uint, _ITEMDATA_>.GetData (251);
		uint nResNum = GData.PlayerParams.GetItemNum (251);
		
		m_LabelTechPoints.text = string.Format(_STRINGDATA_.GetString(5499), resItemXmlData.pName, nResNum);
	}

	public void ObjShow(bool bShow)
	{
		if(bShow)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			
			MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
			GData.soundManager.PlayLvUpTake();
			
			Init();
			
			// Passes every button, including any hidden by a filter, with the same offset vector
			// for each.
			MainScreen.self.ShowMenu(gameObject, m_DragMenuBtns.ConvertAll<Transform>(p => p.transform).ToArray(),
			                         System.Linq.Enumerable.Repeat(new Vector3(700, 0, 0), m_DragMenuBtns.Count).ToArray(), true);
		}
		else 
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
