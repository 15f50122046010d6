/*
 * Shows a hero's equipment screen with a weapon page and an armor page. Init fills the hero
 * labels, icons and the two equipment buttons from the hero record. It then hands the record and
 * the current page, as an equip type, to EquipWndObj_Ver2, whose UpdateData refreshes the detail
 * panel. Page buttons go through PageChange, which redoes only the page-dependent parts. Upgrade,
 * change and draw-buff slide this window away through MainScreen.ShowMenu, open the matching
 * subwindow in the callback and register it on the back-key stack; extract asks for confirmation
 * and then posts an extract request.
 */
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class EquipWnd_Ver2 : GeneralWnd<EquipWnd_Ver2>
{
	public enum EquipType : byte
	{
		WEAPON = 1,
		ARMOR
	}

	public enum Page : byte
	{
		WEAPON = 1,
		ARMOR
	}

	/// <summary>
	/// Passed as the ShowMenu argument and read back in OpenCallBack to choose which subwindow to
	/// open.
	/// </summary>
	public enum SubsetType : byte
	{
		UPGRADE,
		CHANGE,
		DRAW_BUFF
	}

	[HideInInspector]
	public Page m_ThisPage = Page.WEAPON;

	[HideInInspector]
	public Page m_NewPage = Page.WEAPON;

	public UILabel m_HeroLv;

	public UILabel m_HeroName;

	public UISprite m_HeroRank;

	public UISprite m_HeroSDPic;

	public UISprite[] m_WeaponBtnSprites;

	public UISprite[] m_ArmorBtnSprites;

	public UILabel m_WeaponRank;

	public UILabel m_ArmorRank;

	public GameObject m_WeaponBtn;

	public GameObject m_ArmorBtn;

	public GameObject m_ChangeBtn;

	public GameObject m_UpgradeBtn;

	public GameObject m_DrawBuffBtn;

	public GameObject m_ExtractBtn;

	/// <summary>
	/// Static, so the last hero passed to Init is shared by every instance; ObjShow uses its
	/// lUniqID to fetch a current record.
	/// </summary>
	public static DB_HERO_DATA m_HeroDBData;

	public EquipWndObj_Ver2 EquipWndObj2;

	private void Start()
	{
		UIEventListener.Get(m_WeaponBtn).onClick = SetPageWeapon;
		UIEventListener.Get(m_ArmorBtn).onClick = SetPageArmor;
		UIEventListener.Get(m_ChangeBtn).onClick = OnClickChange;
		UIEventListener.Get(m_UpgradeBtn).onClick = OnClickUpgrade;
		UIEventListener.Get(m_DrawBuffBtn).onClick = OnClickDrawBuff;
		UIEventListener.Get(m_ExtractBtn).onClick = OnClickExtract;
	}

	/// <summary>
	/// A null hero hides the window and leaves the stored hero and page untouched. Otherwise the
	/// page is kept as it was, so reopening for another hero stays on armor if armor was last
	/// shown.
	/// </summary>
	public void Init(DB_HERO_DATA heroDBData)
	{
		if (heroDBData == null)
		{
			base.gameObject.SetActive(false);
			return;
		}
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		m_HeroDBData = heroDBData;
		TELRELIN.GameData.ProtoHero protoHero = new TELRELIN.GameData.ProtoHero(heroDBData);
		m_HeroLv.text = TELRELIN.GameData._STRINGDATA_.GetString(177u) + protoHero.nLevel;
		m_HeroName.text = protoHero.XmlData.pName;
		if (GData.CheckCountry_TI())
		{
			m_HeroRank.LoadAndSetIconExbyAtlas(TELRELIN.GameData._HERODATA_.GetPicName(protoHero.XmlData.cRank, GData.GetCountryString()), "uiHeroBall", true);
		}
		else
		{
			m_HeroRank.spriteName = TELRELIN.GameData._HERODATA_.GetPicName(protoHero.XmlData.cRank, GData.GetCountryString());
		}
		SetHeroSDPic((byte)m_ThisPage);
		SetEquipSprite();
		SetEquipSpriteColor();
		// Hero and equip type are handed over before UpdateData, and the extract button check
		// reads EquipWndObj2's comment label only after that call, so this order matters.
		EquipWndObj2.m_HeroDBData = m_HeroDBData;
		if (m_ThisPage == Page.WEAPON)
		{
			EquipWndObj2.cEquipType = 1;
		}
		if (m_ThisPage == Page.ARMOR)
		{
			EquipWndObj2.cEquipType = 2;
		}
		EquipWndObj2.UpdateData();
		// Extract is hidden exactly when the comment label equals string 4576 and shown for any
		// other text.
		m_ExtractBtn.SetActive(((EquipWndObj2.m_EquipComment.text == TELRELIN.GameData._STRINGDATA_.GetString(4576u)) ? false : true) ? true : false);
	}

	/// <summary>
	/// Showing re-reads the hero from the player data by unique ID, so the display follows the
	/// current player data rather than the stored record; if that lookup returns null, Init hides
	/// the window again.
	/// </summary>
	public void ObjShow(bool bShow)
	{
		if (bShow)
		{
			if (!base.gameObject.activeSelf)
			{
				base.gameObject.SetActive(true);
			}
			if (!(m_HeroDBData == null))
			{
				DB_HERO_DATA heroDataBylUniqID = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
				Init(heroDataBylUniqID);
			}
		}
		else if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The hero picture is loaded only while the sprite has neither an atlas path nor a sprite
	/// name, so later calls reuse it, while size and rotation are reapplied on every call. Page 1
	/// (weapon) gets the all-zero quaternion and any other page the one with 180 in its y
	/// component.
	/// </summary>
	public void SetHeroSDPic(byte page)
	{
		if (m_HeroDBData == null)
		{
			return;
		}
		TELRELIN.GameData.ProtoHero protoHero = new TELRELIN.GameData.ProtoHero(m_HeroDBData);
		if (protoHero == null)
		{
			return;
		}
		if (m_HeroSDPic.atlasPath == string.Empty && m_HeroSDPic.spriteName == string.Empty)
		{
			string iconName = GData.PlayerParams.GetCharaSDPicID(protoHero.uXID, protoHero.bAwakeSDSet) + "w-00";
			string iconPath = GData.PlayerParams.GetCharaPath(protoHero.uXID, protoHero.bAwakeSDSet);
			m_HeroSDPic.LoadAndSetIconExbyCharaSDPic(iconName, iconPath, bMark: true, bCut: true);
		}
		m_HeroSDPic.MakePixelPerfect();
		((Component)m_HeroSDPic).gameObject.transform.localRotation = ((page == 1) ? new Quaternion(0f, 0f, 0f, 0f) : new Quaternion(0f, 180f, 0f, 0f));
	}

	/// <summary>
	/// Fills slot 0 of each button sprite array with the icon of the equipped weapon or armor and
	/// sets the rank labels from cRank; nothing changes when no hero is stored.
	/// </summary>
	public void SetEquipSprite()
	{
		if (m_HeroDBData != null)
		{
			TELRELIN.GameData._EQUIPDATA_ weaponData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EQUIPDATA_>.GetData(m_HeroDBData.uWeapon);
			TELRELIN.GameData._EQUIPDATA_ armorData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EQUIPDATA_>.GetData(m_HeroDBData.uArmor);
			m_WeaponBtnSprites[0].LoadAndSetIconExbyItemIcon(weaponData.pIcon, weaponData.pPath, null, null);
			m_ArmorBtnSprites[0].LoadAndSetIconExbyItemIcon(armorData.pIcon, armorData.pPath, null, null);
			m_WeaponRank.text = weaponData.cRank.ToString();
			m_ArmorRank.text = armorData.cRank.ToString();
		}
	}

	/// <summary>
	/// Highlights both sprites of the current page's button and grays both of the other; each array
	/// needs at least two entries.
	/// </summary>
	public void SetEquipSpriteColor()
	{
		if (m_ThisPage == Page.WEAPON)
		{
			m_WeaponBtnSprites[0].ChangeParentColor();
			m_WeaponBtnSprites[1].ChangeParentColor();
			m_ArmorBtnSprites[0].ChangeGray();
			m_ArmorBtnSprites[1].ChangeGray();
		}
		else if (m_ThisPage == Page.ARMOR)
		{
			m_WeaponBtnSprites[0].ChangeGray();
			m_WeaponBtnSprites[1].ChangeGray();
			m_ArmorBtnSprites[0].ChangeParentColor();
			m_ArmorBtnSprites[1].ChangeParentColor();
		}
	}

	public void SetPageWeapon(GameObject Obj)
	{
		PageChange(Page.WEAPON);
	}

	public void SetPageArmor(GameObject Obj)
	{
		PageChange(Page.ARMOR);
	}

	/// <summary>
	/// Nothing happens when the requested page is already shown or there is no detail object,
	/// though m_NewPage is still updated. Unlike Init, this reloads no labels or equipment icons,
	/// only the hero picture, the detail panel, the extract button and the colors.
	/// </summary>
	public void PageChange(Page type)
	{
		m_NewPage = type;
		if (m_NewPage != m_ThisPage && !(EquipWndObj2 == null))
		{
			m_ThisPage = m_NewPage;
			if (m_ThisPage == Page.WEAPON)
			{
				EquipWndObj2.cEquipType = 1;
			}
			if (m_ThisPage == Page.ARMOR)
			{
				EquipWndObj2.cEquipType = 2;
			}
			SetHeroSDPic((byte)m_ThisPage);
			EquipWndObj2.UpdateData();
			m_ExtractBtn.SetActive(((EquipWndObj2.m_EquipComment.text == TELRELIN.GameData._STRINGDATA_.GetString(4576u)) ? false : true) ? true : false);
			SetEquipSpriteColor();
		}
	}

	private void OnClickExtract(GameObject go)
	{
		string s = GData.PlayerParams.GetSpecialProduct(9722u).uShopProductPrice.ToString();
		AlertYesNo.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1450f), string.Format(TELRELIN.GameData._STRINGDATA_.GetString(9948u), s), ExtractSkill);
	}

	private void ExtractSkill()
	{
		// cType is the requested page as a byte, 1 for weapon and 2 for armor.
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_ExtractEquipBuff
		{
			cType = (byte)m_NewPage,
			lUniqueID = m_HeroDBData.lUniqID
		});
	}

	private void OnClickUpgrade(GameObject go)
	{
		OnClickBtn(SubsetType.UPGRADE);
	}

	private void OnClickChange(GameObject go)
	{
		OnClickBtn(SubsetType.CHANGE);
	}

	private void OnClickDrawBuff(GameObject go)
	{
		// When the charm shop switch is off, only an alert is shown and the menu transition never
		// starts.
		if (!GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.CHARM_SHOP_SYSTEM))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), TELRELIN.GameData._STRINGDATA_.GetString(2429u));
		}
		else
		{
			OnClickBtn(SubsetType.DRAW_BUFF);
		}
	}

	private void OnClickBtn(SubsetType type)
	{
		// Moves this window 800 units left through MainScreen.ShowMenu and passes the subset type
		// along; OpenCallBack receives it as the first array entry.
		MainScreen.self.ShowMenu(m_Self.gameObject, new Transform[1] { m_Self.transform }, Enumerable.Repeat(new Vector3(-800f, 0f, 0f), 1).ToArray(), false, false, OpenCallBack, type);
	}

	/// <summary>
	/// A null or empty argument array opens nothing. Otherwise this window is hidden and the
	/// subwindow opens with the equip type EquipWndObj2 currently holds.
	/// </summary>
	private void OpenCallBack(object[] objs)
	{
		if (objs != null && objs.Length != 0)
		{
			m_Self.gameObject.SetActive(false);
			OpenWndCallBack((SubsetType)(byte)objs[0], EquipWndObj2.cEquipType);
		}
	}

	/// <summary>
	/// Each case records on the back-key stack that this window is the one to return to. Draw-buff
	/// opens no window here; it requests shop products of type 8 from the server.
	/// </summary>
	public void OpenWndCallBack(SubsetType type, byte equipType)
	{
		switch (type)
		{
		case SubsetType.UPGRADE:
			MainScreen.self.OpenEquipUpgradeWnd(m_HeroDBData, equipType);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.EQUIP_WND_VER2, BackKeys.BackBtnType.EQUIP_UPGRADE_WND);
			break;
		case SubsetType.CHANGE:
			MainScreen.self.OpenEquipChangeWnd(m_HeroDBData, equipType);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.EQUIP_WND_VER2, BackKeys.BackBtnType.EQUIP_CHANGE_WND_VER2);
			break;
		case SubsetType.DRAW_BUFF:
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetShopProduct
			{
				ProductType = 8
			});
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.EQUIP_WND_VER2, BackKeys.BackBtnType.DRAW_EQUIP_BUFF_WND);
			break;
		}
	}
}
