/*
 * Hero management window. Start wires the buttons once. ObjShow(true) activates the window, swaps
 * the title and background, plays a sound and calls Init. Init refreshes the hero selection list,
 * the interactive count and the hero-slot purchase button. Picking a hero reaches GetHeroListData,
 * which ignores the pick during certain tutorial steps and otherwise hides this window's controls
 * and opens the hero menu. The other buttons open sibling windows or buy a hero slot. m_ShopItem
 * is filled by Init and read by AddHeroSlot and BuyShopItem, so Init must run before either.
 */
using UnityEngine;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using System;



public class HeroWnd : MonoBehaviour
{
	public UIDraggablePanel m_DragPanel;                        // 드래그 패널
	public UIGrid m_DragPanelGrid;                              // 드래그 패널에 달려있는 그리드
	public HeroSelectWnd_Ver2 			m_HeroSelectWnd2;
	public DB_HERO_DATA m_SelectHero;

	public List<UIImageButton> m_DragMenuBtns = new List<UIImageButton>();
	public TweenScale m_MeltingPotBtn;
	public TweenScale m_EditTeamBtn;
	public TweenScale m_AddHeroSlotBtn;
	public GameObject m_HelpBtn;
	public UILabel m_ProduceTime;
	public DB_SHOP_ITEM_DATA m_ShopItem;
	private bool m_bShow = false;

	void Start()
	{
		UIEventListener.Get(m_MeltingPotBtn.gameObject).onClick += OpenMeltingPotWnd;
		UIEventListener.Get(m_EditTeamBtn.gameObject).onClick += OpenEditTeamWnd;
		UIEventListener.Get(m_AddHeroSlotBtn.gameObject).onClick += AddHeroSlot;
		// The help button's handler is assigned with = and replaces any earlier listeners, while
		// the other three buttons add to theirs with +=.
		UIEventListener.Get(m_HelpBtn).onClick = StartHelp;

        // Disabling the TweenScale components keeps the button scale animations from running on
        // their own.
        m_MeltingPotBtn.enabled = false; 
        m_EditTeamBtn.enabled = false;
		m_AddHeroSlotBtn.enabled = false;
    }

	private void Init()
	{
		// The existing list is reused only when its hero count matches the player's current count.
		// If a hero was gained or lost (say 10 versus 11), the old list is destroyed and a new one
		// is created with GetHeroListData as its selection callback.
		if (m_HeroSelectWnd2 != null && m_HeroSelectWnd2.tempHeroDatas.Count == GData.PlayerParams.m_HeroDatas.Count)
		{
			if (!m_HeroSelectWnd2.gameObject.activeSelf)
			{
				m_HeroSelectWnd2.gameObject.SetActive(true);
			}
			// This shares the player's list by reference rather than copying it before the redraw.
			m_HeroSelectWnd2.tempHeroDatas = GData.PlayerParams.m_HeroDatas;
			m_HeroSelectWnd2.UpdateHeroList(m_HeroSelectWnd2.tempHeroDatas, false);
		}
		else
		{
			if (m_HeroSelectWnd2 != null) Destroy(m_HeroSelectWnd2.gameObject);
			m_HeroSelectWnd2 = HeroSelectWnd_Ver2.Create(transform, new Vector3(0, 0, -10), HeroSelectWnd_Ver2.WndSize.ROWS_4, 1, HeroSelectWnd_Ver2.FilterType.HERO_WND, GetHeroListData);
		}

		m_MeltingPotBtn.gameObject.SetActive(true);
		m_EditTeamBtn.gameObject.SetActive(true);
		m_AddHeroSlotBtn.gameObject.SetActive(true);
		m_HelpBtn.gameObject.SetActive(true);
		// The interactive count is shown only when the princess system's switch is on and the player is level
		// 20 or higher.
		if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PRINCESSMAKER_SYSTEM) && GData.PlayerParams.m_SelfData.nLevel >= 20)
		{
			m_ProduceTime.text = _STRINGDATA_.GetString(8208) + GData.PlayerParams.GetInteractive();
			m_ProduceTime.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			m_ProduceTime.transform.parent.gameObject.SetActive(false);
		}

		// The slot button is hidden once the bought count reaches the product limit, for example 5
		// bought against a limit of 5.
		m_ShopItem = GData.PlayerParams.GetSpecialProduct((uint)eGoldShopItem.HERO_SLOT);
		if (GData.PlayerParams.GetShopItemNum(m_ShopItem.uShopProductID) >= m_ShopItem.uShopProductLimit)
		{
			m_AddHeroSlotBtn.gameObject.SetActive(false);
		}

	}

	// 선택한 영웅 리스트 데이터
	void GetHeroListData(List<DB_HERO_DATA> list)
	{
		// A null or empty selection is ignored, which keeps the list[0] accesses below in range.
		if (list == null || list.Count == 0) return;

		// 임시로 아리아, 카루, 에스터 제외
		uint[] array = new uint[] 
		{ 
			1001,
			1002, 
			1003 
		};

		// While the create-role-success step is active as group 1 and its flag is still unset,
		// every guard below is skipped, so the pick always opens the menu.
		if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group != null &&
			GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.CREATE_ROLE_SUCCESS) == false &&
			NewHandWnd.m_Self.m_Group[1].uGroup == (uint)_NEWHAND_.GROUP.CREATE_ROLE_SUCCESS)
		{
			// 부화씬 불투명 가리개 때문에 내부 이벤트가 무시되지 않도록 예외처리
		}
		else
		{
			// Until the first team-edit flag is set, only heroes 1001, 1002 and 1003 open the
			// menu; any other pick is ignored.
			if (NewHandWnd.m_Self != null &&
				GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_TEAM_EDIT) == false &&
				!array.Contains(list[0].uXID))
			{
				return;
			}

			// Until the second team-edit flag is set, any hero whose cost is not zero is ignored.
			if (NewHandWnd.m_Self != null &&
				GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.SECOND_TEAM_EDIT) == false &&
				_GAMEDATA_<uint, _HERODATA_>.GetData(list[0].uXID).uCost != 0 )
			{
				// 드래그 메뉴 튜토리얼
				return;
			}

			// These two checks look at the group at m_uPlayIndexMax and again block heroes whose
			// cost is not zero.
			if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == (uint)_NEWHAND_.GROUP.FIRST_TEAM_EDIT &&
				_GAMEDATA_<uint, _HERODATA_>.GetData(list[0].uXID).uCost != 0)
			{
				// 영웅 타입 선택에서 피아식별 튜토리얼
				return;
			}

			if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == (uint)_NEWHAND_.GROUP.SECOND_TEAM_EDIT &&
				_GAMEDATA_<uint, _HERODATA_>.GetData(list[0].uXID).uCost != 0)
			{
				// 영웅 타입 선택에서 배치 튜토리얼
				return;
			}
		}

		// 메뉴
		m_SelectHero = list[0];
		// Only the first selected hero is used. This window's own controls are hidden so they do
		// not overlap the hero menu that opens next.
		m_HeroSelectWnd2.gameObject.SetActive(false);
		m_MeltingPotBtn.gameObject.SetActive(false);
		m_EditTeamBtn.gameObject.SetActive(false);
		m_AddHeroSlotBtn.gameObject.SetActive(false);
		m_HelpBtn.gameObject.SetActive(false);
		m_ProduceTime.transform.parent.gameObject.SetActive(false);

		MainScreen.self.OpenHeroMenuWnd(m_SelectHero);
		// Registering the pair lets the back key return from the hero menu to this window.
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_WND, BackKeys.BackBtnType.HERO_MENU_WND);
	}

    /// <summary>
    /// Toggles visibility, so repeated calls alternate between showing and hiding.
    /// </summary>
    public void ObjShow()
    {
        if (m_bShow)
            ObjShow( false );
        else
            ObjShow( true );
    }

    public void ObjShow( bool bShow )
    {
        m_bShow = bShow;

        if (m_bShow)
        {
            if (gameObject.activeSelf == false)
                gameObject.SetActive(true);

			// Each show redoes the title, sound and Init, so the list and counts are refreshed
			// every time the window opens.
			MainScreen.self.ChangeTitleAndBg("create_role_bg", "CreateRoleUI");

			GData.soundManager.PlayLvUpTake();
            Init();
        }
        else
        {
            if (gameObject.activeSelf == true)
                gameObject.SetActive(false);
        }
    }


	void OpenMeltingPotWnd(GameObject obj)
	{
		gameObject.SetActive(false);
		MainScreen.self.OpenMeltingPotWnd(true, true, false);
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_WND, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
	}

	void OpenEditTeamWnd(GameObject obj)
	{
		gameObject.SetActive(false);
		MainScreen.self.OpenEditTeamWnd();
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_WND, BackKeys.BackBtnType.PARTY_WND);
	}

	void AddHeroSlot(GameObject obj)
	{
		// The price is checked before confirming: with too few points only an alert appears and no
		// purchase dialog opens.
		if (m_ShopItem.uShopProductPrice > (uint)GData.PlayerParams.GetPoints())
		{
			AlertWnd.Create(gameObject.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(1216), null);
			return;
		}

		string str_price = string.Format(_STRINGDATA_.GetString(2022), m_ShopItem.uShopProductPrice);
		// The prompt combines the formatted price, the product name, the current hero limit and
		// the bought-versus-limit count, such as 2/5.
		string text = string.Format(_STRINGDATA_.GetString(4923), str_price, m_ShopItem.pShopProductName) + "\n"
			+ _STRINGDATA_.GetString(1229) + GData.PlayerParams.GetHeroLimit() + "\n"
			+ _STRINGDATA_.GetString(1230) + GData.PlayerParams.GetShopItemNum(m_ShopItem.uShopProductID) + "/"
			+ m_ShopItem.uShopProductLimit;
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), text, BuyShopItem, null);
	}

	void StartHelp(GameObject obj)
	{
		// npc 대화로 바로가기
		NewHandWnd.ShowNewHand(102);
	}

	void BuyShopItem()
	{
		// Points are checked again on confirmation because the balance may change while the dialog
		// is open; a shortfall sends the player to the charge screen instead.
		if (m_ShopItem.uShopProductPrice > (uint)GData.PlayerParams.GetPoints())
		{
			Oblefen.Tasks.MainTask.m_MainTask.GoToChargePoint();
			return;
		}
		// Requests one unit paid in points. Nothing local is updated here.
		C2M_BuyShopItem packet = new C2M_BuyShopItem();
		packet.cCurrency = (byte)DB_SHOP_ITEM_DATA.Currency.POINTS;
		packet.uCount = 1;
		packet.uShopID = m_ShopItem.uShopProductID;
		NetworkTask.PostPacket(packet);
	}

	void OnDestroy()
	{
		// Destroying the window sets the global unload flag.
		GData.g_NeedUnload = true;
	}
}
