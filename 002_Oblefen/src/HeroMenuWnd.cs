/*
 * Shows the action menu for one hero and sends the player on to that hero's sub-windows.
 * UpdateData takes a DB_HERO_DATA and fills the labels, icons, button tints and the
 * weapon/armor/medal panel, adding equipment and medal bonuses to the base stats. Each button
 * handler checks player level and system-switch flags. On success it calls OnClickBtn, which asks
 * MainScreen to slide the menu away. OpenCallBack then hides this window and OpenWndCallBack opens
 * the chosen window and registers it with the back-key stack. Every handler reads the static
 * m_HeroDBData, so UpdateData must have run with a non-null hero before any click.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;
using System;
using System.Linq;
using UnityEngine;

public class HeroMenuWnd : GeneralWnd<HeroMenuWnd>
{
	public enum StatusType : byte
	{
		ATTACK,
		DEFENCE,
		HEALTH,
		CRITICAL
	}

	/// <summary>
	/// OpenCallBack unboxes objs[0] as byte, which works for a boxed SubsetType only while this
	/// enum's underlying type stays byte.
	/// </summary>
	public enum SubsetType : byte
	{
		LEVEL_UP,
		MAX_LEVEL_UP,
		EQUIPMENT,
		RANK_UP,
		RANK_UP_AWAKENING,
		DETAIL,
		SELL,
		EXPLODE,
		PRINCESS,
		MADEL
	}

	public UISprite m_HeroMenuBG;

	/// <summary>
	/// When the hero is rank 10 with rank type 1 or 2, every sprite in this array gets the same
	/// window sprite.
	/// </summary>
	public UISprite[] m_HeroMenuWindow;

	public UILabel m_HeroLv;

	public UILabel m_HeroName;

	public UILabel m_HeroCost;

	public UILabel m_HeroAttrib_HP;

	public UILabel m_HeroAttrib_ATK;

	public UILabel m_HeroAttrib_DEF;

	public UILabel m_HeroAttrib_CTRL;

	public UISprite m_HeroFace;

	public UISprite m_HeroRank;

	public UISprite m_HeroJob;

	public UILabel m_NoMadel;

	/// <summary>
	/// Indices 0 to 8 are bound in Start to level-up, max level-up, equipment, rank-up, detail,
	/// sell, explode, princess and medal, in that order. Index 7 is also shown or hidden by
	/// LikeBtnState.
	/// </summary>
	public UIButton[] m_Btns;

	public GameObject m_HelpBtn;

	public UILabel m_HeroRankUpTitle;

	public UISprite m_LikeBtnSprite;

	public UISprite m_LikeBtnBGSprite;

	public GameObject m_EquipArea;

	public GameObject m_EquipsDataBtn;

	public GameObject m_EquipsData;

	public GameObject m_CloseEquipsDataBtn;

	/// <summary>
	/// These equipment arrays share one index layout: 0 weapon, 1 armor, 2 medal. Only slots 0 and
	/// 1 of m_EquipsDatas are ever toggled.
	/// </summary>
	public GameObject[] m_EquipsDatas;

	public UISprite[] m_EquipsDataPics;

	public UISprite[] m_EquipsDataPicsForWnd;

	public UILabel[] m_EquipsDataRanks;

	public UILabel[] m_EquipsDataNames;

	public UILabel[] m_EquipsDataHPs;

	public UILabel[] m_EquipsDataDEFs;

	public UILabel[] m_EquipsDataATKs;

	public UILabel[] m_EquipsDataCRTs;

	/// <summary>
	/// Medal bonuses from the last UpdateData, reset to 0 when there is no medal, and added to the
	/// equipment bonuses in the summary labels.
	/// </summary>
	private int hp;

	private int atk;

	private int def;

	public UISprite m_SellsBtn;

	public UISprite m_ExplodeBtn;

	public UISprite m_UpgradeBtn;

	/// <summary>
	/// Holds at most one sell confirmation. The previous one is destroyed before a new one is made
	/// and whenever the menu is shown again.
	/// </summary>
	private AlertYesNo m_YesNoWnd;

	/// <summary>
	/// Static, so every instance shares it. It is only assigned in UpdateData, after the null
	/// check.
	/// </summary>
	public static DB_HERO_DATA m_HeroDBData;

	/// <summary>
	/// Binds each button to its handler by array position, so reordering m_Btns in the scene
	/// changes which action a button runs.
	/// </summary>
	private void Start()
	{
		UIEventListener.Get(m_Btns[0].gameObject).onClick = OnClickToLevelUp;
		UIEventListener.Get(m_Btns[1].gameObject).onClick = OnClickToMaxLevelUp;
		UIEventListener.Get(m_Btns[2].gameObject).onClick = OnClickToEquipment;
		UIEventListener.Get(m_Btns[3].gameObject).onClick = OnClickToRankUpSystem;
		UIEventListener.Get(m_Btns[4].gameObject).onClick = OnClickToHeroDetail;
		UIEventListener.Get(m_Btns[5].gameObject).onClick = OnClickToSellHero;
		UIEventListener.Get(m_Btns[6].gameObject).onClick = OnClickToExplode;
		UIEventListener.Get(m_Btns[7].gameObject).onClick = OnClickToPrincessMaker;
		UIEventListener.Get(m_Btns[8].gameObject).onClick = OnClickToMadelCollection;
		UIEventListener.Get(m_HelpBtn).onClick = StartHelp;
		UIEventListener.Get(m_EquipsDataBtn).onClick = OpenEquipsData;
		UIEventListener.Get(m_CloseEquipsDataBtn).onClick = CloseEquipsData;
	}

	/// <summary>
	/// A null hero only hides the window and returns, leaving m_HeroDBData pointing at the previous
	/// hero.
	/// </summary>
	public void UpdateData(DB_HERO_DATA heroDBData)
	{
		if (heroDBData == null)
		{
			base.gameObject.SetActive(value: false);
			return;
		}
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(value: true);
		}
		// LikeBtnState also recolors the like sprites as a side effect. It runs again two lines
		// below, so it is evaluated twice per update.
		if (LikeBtnState() == 2)
		{
			CountObj.ShowCountObj(CountObj.CountType.MAINWND_LIKE, (GData.PlayerParams.GetInteractive() > 0) ? (-2) : 0);
		}
		// Assigned before the button tints and GetStatusPoint calls, because both read the static
		// field rather than the parameter.
		m_HeroDBData = heroDBData;
		// Full white only when the explode switch is on, the player is level 35 or higher, and the
		// hero can be fired, deleted and sold. Otherwise the color is lerped 70% toward black,
		// giving (0.3, 0.3, 0.3). OnClickToExplode checks the same condition again, so the tint is
		// only a visual cue.
		m_ExplodeBtn.color = ((GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.EXPLODE_SYSTEM) && GData.PlayerParams.m_SelfData.nLevel >= 35 && m_HeroDBData.CanFire() && _HERODATA_.CanDelete(m_HeroDBData.uXID) && _HERODATA_.CanSell(m_HeroDBData.uXID)) ? Color.white : Color.Lerp(Color.white, Color.black, 0.7f));
		m_SellsBtn.color = ((m_HeroDBData.CanFire() && _HERODATA_.CanDelete(m_HeroDBData.uXID) && _HERODATA_.CanSell(m_HeroDBData.uXID)) ? Color.white : Color.Lerp(Color.white, Color.black, 0.7f));
		// Grey below level 5, matching the level 5 gate in GoToRankUp and GoToAwake.
		m_UpgradeBtn.color = ((GData.PlayerParams.m_SelfData.nLevel < 5) ? Color.gray : Color.white);
		m_Btns[7].gameObject.SetActive(LikeBtnState() != 0);
		// nudeHeroData comes from the full record and feeds the name, level, rank and icon. phero
		// is built only from XID and level and supplies the base stats for the equipment bonus
		// math and the summary labels.
		ProtoHero nudeHeroData = new ProtoHero(heroDBData);
		ProtoHero phero = new ProtoHero(heroDBData.uXID, heroDBData.nLevel, CTeamPos.None);
		_EQUIPDATA_ dataWeapon = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(heroDBData.uWeapon);
		_EQUIPDATA_ dataArmor = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(heroDBData.uArmor);
		_SPECIALNAMEDATA_ dataMadel = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(heroDBData.uSPNameXID);
		// Rank 10 uses string 1511 for the rank-up title, every other rank uses 1109.
		m_HeroRankUpTitle.text = ((nudeHeroData.XmlData.cRank == 10) ? _STRINGDATA_.GetString(1511u) : _STRINGDATA_.GetString(1109u));
		m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179u), nudeHeroData.nLevel);
		m_HeroName.text = nudeHeroData.XmlData.pName;
		m_HeroCost.text = nudeHeroData.XmlData.uCost.ToString();
		// Zero scale keeps the face hidden while it loads. SetHeroIcon later multiplies the scale
		// it finds by 0.8.
		m_HeroFace.transform.localScale = new Vector3(0f, 0f, 1f);
		string sdPicID = GData.PlayerParams.GetCharaSDPicID(nudeHeroData.uXID, nudeHeroData.bAwakeSDSet) + "w-00";
		string path = GData.PlayerParams.GetCharaPath(nudeHeroData.uXID, nudeHeroData.bAwakeSDSet);
		m_HeroFace.LoadAndSetIconExbyCharaSDPic(sdPicID, path, SetHeroIcon, nudeHeroData, changeColor: false, allowCashLoad: true);
		// Only rank 10 with rank type 1 or 2 swaps the background and window sprites. Other ranks
		// and types leave whatever sprites are already set.
		if (nudeHeroData.XmlData.cRank == 10)
		{
			switch (nudeHeroData.XmlData.cRankType)
			{
			case 1:
			{
				m_HeroMenuBG.LoadAndSetIconExbyAtlas("Deified_MenuBG", "ui14");
				foreach (UISprite windowSprite in m_HeroMenuWindow)
				{
					windowSprite.LoadAndSetIconExbyAtlas("Deified_Window", "ui14");
				}
				break;
			}
			case 2:
			{
				m_HeroMenuBG.LoadAndSetIconExbyAtlas("Enchanted_MenuBG", "ui14");
				foreach (UISprite windowSprite in m_HeroMenuWindow)
				{
					windowSprite.LoadAndSetIconExbyAtlas("Enchanted_Window", "ui14");
				}
				break;
			}
			}
		}
		// The picture name is the same either way; only the atlas differs for this country.
		if (GData.CheckCountry_TI())
		{
			m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(nudeHeroData.XmlData.cRank, GData.GetCountryString()), "uiHeroBall", isPerfect: true);
		}
		else
		{
			m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(nudeHeroData.XmlData.cRank, GData.GetCountryString()), "ui_common01", isPerfect: true);
		}
		// cAttrib 1, 2 and 3 select the R, G and B job icons. Any other value leaves the previous
		// icon in place.
		switch (nudeHeroData.XmlData.cAttrib)
		{
		case 1:
			m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", isPerfect: true);
			break;
		case 2:
			m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", isPerfect: true);
			break;
		case 3:
			m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", isPerfect: true);
			break;
		}
		// Slot 0 is the weapon and slot 1 the armor. An empty slot keeps 0, so it adds nothing to
		// the bonus sums below.
		int[] hpPoints = new int[2];
		int[] defPoints = new int[2];
		int[] atkPoints = new int[2];
		float[] critPoints = new float[2];
		if (dataWeapon == null)
		{
			m_EquipsDatas[0].SetActive(value: false);
		}
		else
		{
			m_EquipsDatas[0].SetActive(value: true);
			m_EquipsDataPics[0].LoadAndSetIconExbyItemIcon(dataWeapon.pIcon, dataWeapon.pPath);
			m_EquipsDataPicsForWnd[0].LoadAndSetIconExbyItemIcon(dataWeapon.pIcon, dataWeapon.pPath);
			m_EquipsDataRanks[0].text = dataWeapon.cRank.ToString();
			m_EquipsDataNames[0].text = dataWeapon.pName;
			hpPoints[0] = GetStatusPoint(phero, dataWeapon, EquipWndObj_Ver2.StatusType.HEALTH);
			defPoints[0] = GetStatusPoint(phero, dataWeapon, EquipWndObj_Ver2.StatusType.DEFENCE);
			atkPoints[0] = GetStatusPoint(phero, dataWeapon, EquipWndObj_Ver2.StatusType.ATTACK);
			// Crit is computed here instead of in GetStatusPoint, which has no crit case. The
			// weapon passes its own reinforcement and fCRIT with the armor positions zeroed; the
			// armor call below does the reverse.
			critPoints[0] = CalculationsData.GetHeroAttributeWithEquip(phero.fCritWithLevel, m_HeroDBData.uWReinCRIT, 0u, dataWeapon.fCRIT, 0f, 0f, dataWeapon.cType);
			m_EquipsDataHPs[0].text = hpPoints[0].ToString();
			m_EquipsDataDEFs[0].text = defPoints[0].ToString();
			m_EquipsDataATKs[0].text = atkPoints[0].ToString();
			// The crit fraction is scaled to percent and rounded to one decimal, for example
			// 0.0537 becomes "5.4%".
			m_EquipsDataCRTs[0].text = Math.Round(critPoints[0] * 100f, 1) + "%";
		}
		if (dataArmor == null)
		{
			m_EquipsDatas[1].SetActive(value: false);
		}
		else
		{
			m_EquipsDatas[1].SetActive(value: true);
			m_EquipsDataPics[1].LoadAndSetIconExbyItemIcon(dataArmor.pIcon, dataArmor.pPath);
			m_EquipsDataPicsForWnd[1].LoadAndSetIconExbyItemIcon(dataArmor.pIcon, dataArmor.pPath);
			m_EquipsDataRanks[1].text = dataArmor.cRank.ToString();
			m_EquipsDataNames[1].text = dataArmor.pName;
			hpPoints[1] = GetStatusPoint(phero, dataArmor, EquipWndObj_Ver2.StatusType.HEALTH);
			defPoints[1] = GetStatusPoint(phero, dataArmor, EquipWndObj_Ver2.StatusType.DEFENCE);
			atkPoints[1] = GetStatusPoint(phero, dataArmor, EquipWndObj_Ver2.StatusType.ATTACK);
			critPoints[1] = CalculationsData.GetHeroAttributeWithEquip(phero.fCritWithLevel, 0u, m_HeroDBData.uAReinCRIT, 0f, dataArmor.fCRIT, 0f, dataArmor.cType);
			m_EquipsDataHPs[1].text = hpPoints[1].ToString();
			m_EquipsDataDEFs[1].text = defPoints[1].ToString();
			m_EquipsDataATKs[1].text = atkPoints[1].ToString();
			m_EquipsDataCRTs[1].text = Math.Round(critPoints[1] * 100f, 1) + "%";
		}
		// With no medal, both medal sprites are cleared, all its labels read "0", the medal
		// bonuses are zeroed and the no-medal label is shown.
		if (dataMadel == null)
		{
			m_EquipsDataPics[2].atlas = null;
			m_EquipsDataPics[2].spriteName = string.Empty;
			m_EquipsDataPicsForWnd[2].atlas = null;
			m_EquipsDataPicsForWnd[2].spriteName = string.Empty;
			m_EquipsDataNames[2].text = string.Empty;
			m_EquipsDataHPs[2].text = "0";
			m_EquipsDataDEFs[2].text = "0";
			m_EquipsDataATKs[2].text = "0";
			m_EquipsDataCRTs[2].text = "0";
			hp = 0;
			atk = 0;
			def = 0;
			m_NoMadel.gameObject.SetActive(value: true);
		}
		else
		{
			string picName = _SPECIALNAMEDATA_.getPicName(heroDBData.uSPNameXID);
			Debug.Log(picName);
			// An empty picture name clears only the sprites. The medal's name and stats are still
			// shown.
			if (picName == string.Empty)
			{
				m_EquipsDataPics[2].atlas = null;
				m_EquipsDataPics[2].spriteName = string.Empty;
				m_EquipsDataPicsForWnd[2].atlas = null;
				m_EquipsDataPicsForWnd[2].spriteName = string.Empty;
			}
			else
			{
				m_EquipsDataPics[2].LoadAndSetIconExbyAtlas(picName, "ui13", isPerfect: true);
				m_EquipsDataPicsForWnd[2].LoadAndSetIconExbyAtlas(picName, "ui13", isPerfect: true);
			}
			m_EquipsDataNames[2].text = dataMadel.sName;
			m_EquipsDataHPs[2].text = ((dataMadel.iEffectHP == 0) ? "0" : dataMadel.iEffectHP.ToString());
			m_EquipsDataDEFs[2].text = ((dataMadel.iEffectDEF == 0) ? "0" : dataMadel.iEffectDEF.ToString());
			m_EquipsDataATKs[2].text = ((dataMadel.iEffectATK == 0) ? "0" : dataMadel.iEffectATK.ToString());
			// The medal's crit label is always "0", and the crit total below adds only weapon and
			// armor.
			m_EquipsDataCRTs[2].text = "0";
			hp = ((dataMadel.iEffectHP == 0) ? 0 : dataMadel.iEffectHP);
			atk = ((dataMadel.iEffectATK == 0) ? 0 : dataMadel.iEffectATK);
			def = ((dataMadel.iEffectDEF == 0) ? 0 : dataMadel.iEffectDEF);
			m_NoMadel.gameObject.SetActive(value: false);
		}
		// Each bonus is the weapon, armor and medal sum behind the NGUI color tag [00FF2F]. A zero
		// sum gives an empty string. For example HP bonuses of 120, 80 and 50 give "[00FF2F]+250",
		// and with base HP 1000 the label reads "1000[00FF2F]+250".
		string hpBonus = (hpPoints[0] + hpPoints[1] + hp == 0) ? string.Empty : ("[00FF2F]+" + (hpPoints[0] + hpPoints[1] + hp));
		string atkBonus = (atkPoints[0] + atkPoints[1] + atk == 0) ? string.Empty : ("[00FF2F]+" + (atkPoints[0] + atkPoints[1] + atk));
		string defBonus = (defPoints[0] + defPoints[1] + def == 0) ? string.Empty : ("[00FF2F]+" + (defPoints[0] + defPoints[1] + def));
		// Weapon 0.05 plus armor 0.03 gives "[00FF2F]+8%".
		string critBonus = (critPoints[0] + critPoints[1] == 0f) ? string.Empty : ("[00FF2F]+" + Math.Round((double)((critPoints[0] + critPoints[1]) * 100f), 1) + "%");
		m_HeroAttrib_HP.text = ((hpBonus != string.Empty) ? (phero.nHPMaxWithLevel + hpBonus) : phero.nHPMaxWithLevel.ToString());
		m_HeroAttrib_ATK.text = ((atkBonus != string.Empty) ? (phero.nAtkWithLevel + atkBonus) : phero.nAtkWithLevel.ToString());
		m_HeroAttrib_DEF.text = ((defBonus != string.Empty) ? (phero.nDefWithLevel + defBonus) : phero.nDefWithLevel.ToString());
		// Base crit is shown times 100 without rounding. With a bonus the percent sign appears
		// only after the bonus, for example "10[00FF2F]+8%".
		m_HeroAttrib_CTRL.text = ((critBonus != string.Empty) ? (phero.fCritWithLevel * 100f + critBonus) : (phero.fCritWithLevel * 100f + "%"));
		// The equipment detail panel starts closed on every refresh.
		m_EquipsData.SetActive(value: false);
	}

	/// <summary>
	/// Returns one equipment stat bonus. The first argument selects attack, defence or HP (1, 2,
	/// 3). The equip's rate and flat value are passed in both the weapon and armor positions, along
	/// with both reinforcement values from the static hero record and the equip's cType. Any other
	/// type returns 0.
	/// </summary>
	private int GetStatusPoint(ProtoHero PHeroNude, _EQUIPDATA_ Equipdata, EquipWndObj_Ver2.StatusType Type)
	{
		switch (Type)
		{
		case EquipWndObj_Ver2.StatusType.ATTACK: return CalculationsData.GetHeroAttributeWithEquip(1, PHeroNude.nAtkWithLevel, m_HeroDBData.uWReinATK, m_HeroDBData.uAReinATK, Equipdata.fATKRate, Equipdata.fATKRate, Equipdata.nATK, Equipdata.nATK, 0f, Equipdata.cType);
		case EquipWndObj_Ver2.StatusType.DEFENCE: return CalculationsData.GetHeroAttributeWithEquip(2, PHeroNude.nDefWithLevel, m_HeroDBData.uWReinDEF, m_HeroDBData.uAReinDEF, Equipdata.fDEFRate, Equipdata.fDEFRate, Equipdata.nDEF, Equipdata.nDEF, 0f, Equipdata.cType);
		case EquipWndObj_Ver2.StatusType.HEALTH: return CalculationsData.GetHeroAttributeWithEquip(3, PHeroNude.nHPMaxWithLevel, m_HeroDBData.uWReinHP, m_HeroDBData.uAReinHP, Equipdata.fHPRate, Equipdata.fHPRate, Equipdata.nHP, Equipdata.nHP, 0f, Equipdata.cType);
		default: return 0;
		}
	}

	/// <summary>
	/// Load callback for the face icon. It runs only when obj is a ProtoHero. It shrinks the sprite
	/// to 80% and scales the group Y offset by the same 0.8, for example nOffsetY 20 gives y = 34 -
	/// 16 = 18.
	/// </summary>
	private void SetHeroIcon(object obj)
	{
		if (obj is ProtoHero protoHero)
		{
			m_HeroFace.transform.localScale = new Vector3(m_HeroFace.transform.localScale.x * 0.8f, m_HeroFace.transform.localScale.y * 0.8f, m_HeroFace.transform.localScale.z);
			m_HeroFace.transform.localPosition = new Vector3(-148f, 34f + -(protoHero.GroupData.nOffsetY * 0.8f), -5f);
		}
	}

	/// <summary>
	/// Opens the equipment detail panel; CloseEquipsData and every UpdateData close it again.
	/// </summary>
	private void OpenEquipsData(GameObject go)
	{
		m_EquipsData.SetActive(value: true);
	}

	private void CloseEquipsData(GameObject go)
	{
		m_EquipsData.SetActive(value: false);
	}

	private void OnClickToLevelUp(GameObject go)
	{
		OnClickBtn(SubsetType.LEVEL_UP);
	}

	private void OnClickToMaxLevelUp(GameObject go)
	{
		OnClickBtn(SubsetType.MAX_LEVEL_UP);
	}

	/// <summary>
	/// Below level 25 the handler shows string 5705 formatted with 25 and does not open anything.
	/// </summary>
	private void OnClickToEquipment(GameObject go)
	{
		if (GData.PlayerParams.m_SelfData.nLevel < 25)
		{
			MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705u), 25.ToString()));
			return;
		}
		OnClickBtn(SubsetType.EQUIPMENT);
	}

	/// <summary>
	/// Uses an AlertWnd rather than a note to show the level 20 requirement.
	/// </summary>
	private void OnClickToPrincessMaker(GameObject go)
	{
		if (GData.PlayerParams.m_SelfData.nLevel < 20)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(5705u), 20), null);
		}
		else
		{
			OnClickBtn(SubsetType.PRINCESS);
		}
	}

	/// <summary>
	/// With the awakening switch on, rank 10 or higher needs uRankUp2 or uRankUp3 to go to
	/// awakening, and lower ranks need uRankUp. With the switch off, rank is ignored and only
	/// uRankUp counts. Either route first posts C2M_ReloadItemData and continues in the reply
	/// callback.
	/// </summary>
	private void OnClickToRankUpSystem(GameObject go)
	{
		ProtoHero protoHero = new ProtoHero(m_HeroDBData);
		if (protoHero.XmlData == null)
		{
			return;
		}
		if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.AWAKENING_RANKUP_SYSTEM))
		{
			if (protoHero.XmlData.cRank >= 10)
			{
				if (protoHero.XmlData.uRankUp2 != 0 || protoHero.XmlData.uRankUp3 != 0)
				{
					NetworkTask.PostPacket(new C2M_ReloadItemData(), GoToAwake);
				}
				else
				{
					MainTask.m_MainTask.SendNote(1507u, null);
				}
			}
			else if (protoHero.XmlData.uRankUp != 0)
			{
				NetworkTask.PostPacket(new C2M_ReloadItemData(), GoToRankUp);
			}
			else
			{
				MainTask.m_MainTask.SendNote(1138u, null);
			}
		}
		else if (protoHero.XmlData.uRankUp != 0)
		{
			NetworkTask.PostPacket(new C2M_ReloadItemData(), GoToRankUp);
		}
		else
		{
			MainTask.m_MainTask.SendNote(1138u, null);
		}
	}

	/// <summary>
	/// Does nothing when bState is false. Otherwise the level 5 gate applies before the rank-up
	/// window opens.
	/// </summary>
	private void GoToRankUp(bool bState, object param)
	{
		if (bState)
		{
			if (GData.PlayerParams.m_SelfData.nLevel < 5)
			{
				MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705u), 5.ToString()));
			}
			else
			{
				OnClickBtn(SubsetType.RANK_UP);
			}
		}
	}

	private void GoToAwake(bool bState, object param)
	{
		if (bState)
		{
			if (GData.PlayerParams.m_SelfData.nLevel < 5)
			{
				MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705u), 5.ToString()));
			}
			else
			{
				OnClickBtn(SubsetType.RANK_UP_AWAKENING);
			}
		}
	}

	/// <summary>
	/// Any existing detail window is destroyed first so only one exists. This action opens
	/// directly, without OnClickBtn.
	/// </summary>
	private void OnClickToHeroDetail(GameObject go)
	{
		if (GeneralWnd<HeroDetailWnd>.m_Self != null)
		{
			GeneralWnd<HeroDetailWnd>.DestroyWnd();
		}
		HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -1350f), m_HeroDBData, true);
	}

	/// <summary>
	/// Rank 2 or lower gets the short confirmation with count 1 and sell price. Higher ranks also
	/// show the rank and charm. Confirming calls SendSellHero. A hero that fails the checks gets
	/// string 1192 instead.
	/// </summary>
	private void OnClickToSellHero(GameObject go)
	{
		if (m_HeroDBData.CanFire() && _HERODATA_.CanDelete(m_HeroDBData.uXID) && _HERODATA_.CanSell(m_HeroDBData.uXID))
		{
			if (m_HeroDBData == null || !m_HeroDBData.CanFire() || !_HERODATA_.CanSell(m_HeroDBData.uXID))
			{
				return;
			}
			ProtoHero protoHero = new ProtoHero(m_HeroDBData);
			int charm = _HERODATA_.GetCharm(m_HeroDBData);
			if (m_YesNoWnd != null)
			{
				UnityEngine.Object.DestroyImmediate(m_YesNoWnd.gameObject);
			}
			if (protoHero.XmlData.cRank <= 2)
			{
				string message = string.Format(_STRINGDATA_.GetString(1126u), 1, protoHero.XmlData.SellPrice());
				m_YesNoWnd = AlertYesNo.Create(base.transform, new Vector3(0f, 0f, -200f), message, SendSellHero);
			}
			else
			{
				string rankMessage = string.Format(_STRINGDATA_.GetString(1127u), 1, protoHero.XmlData.cRank, protoHero.XmlData.SellPrice(), charm);
				m_YesNoWnd = AlertYesNo.Create(base.transform, new Vector3(0f, 0f, -200f), rankMessage, SendSellHero);
			}
		}
		else
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), _STRINGDATA_.GetString(1192u), null);
		}
	}

	/// <summary>
	/// Uses the same condition as the explode button tint. Failing players below level 35 see the
	/// level message; everyone else sees string 1191.
	/// </summary>
	private void OnClickToExplode(GameObject go)
	{
		if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.EXPLODE_SYSTEM) && GData.PlayerParams.m_SelfData.nLevel >= 35 && m_HeroDBData.CanFire() && _HERODATA_.CanDelete(m_HeroDBData.uXID) && _HERODATA_.CanSell(m_HeroDBData.uXID))
		{
			OnClickBtn(SubsetType.EXPLODE);
		}
		else if (GData.PlayerParams.m_SelfData.nLevel < 35)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(5705u), 35), null);
		}
		else
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), _STRINGDATA_.GetString(1191u), null);
		}
	}

	/// <summary>
	/// Uses the same switch and level 20 condition that makes LikeBtnState return 2.
	/// </summary>
	private void OnClickToMadelCollection(GameObject go)
	{
		if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.FIVE_STAR_SYSTEM) && GData.PlayerParams.m_SelfData.nLevel >= 20)
		{
			OnClickBtn(SubsetType.MADEL);
		}
		else
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(5705u), 20), null);
		}
	}

	/// <summary>
	/// Passes this window's transform with a single target offset of (-800, 0, 0) and the subset
	/// type as the callback argument. The sub-window itself opens later in OpenCallBack.
	/// </summary>
	private void OnClickBtn(SubsetType type)
	{
		MainScreen.self.ShowMenu(base.gameObject, new Transform[1]
		{
			base.transform
		}, Enumerable.ToArray(Enumerable.Repeat(new Vector3(-800f, 0f, 0f), 1)), false, false, OpenCallBack, type);
	}

	/// <summary>
	/// A null or empty argument array is ignored. Otherwise the menu hides itself before opening
	/// the chosen window.
	/// </summary>
	private void OpenCallBack(object[] objs)
	{
		if (objs != null && objs.Length != 0)
		{
			base.gameObject.SetActive(value: false);
			OpenWndCallBack((SubsetType)(byte)objs[0]);
		}
	}

	private void StartHelp(GameObject obj)
	{
		NewHandWnd.ShowNewHand(103u, null);
	}

	/// <summary>
	/// CanFire is checked again when the confirm fires. The fire request carries a one-element
	/// array holding this hero's unique ID.
	/// </summary>
	private void SendSellHero()
	{
		if (m_HeroDBData != null && m_HeroDBData.CanFire())
		{
			C2M_FireHero packet = new C2M_FireHero
			{
				lUniqID = new long[1]
				{
					m_HeroDBData.lUniqID
				}
			};
			NetworkTask.PostPacket(packet);
		}
	}

	/// <summary>
	/// Refetches the hero by unique ID from the player's hero map. On a miss TryGetValue yields
	/// null, so UpdateData hides the window.
	/// </summary>
	public void ObjShow(bool bShow)
	{
		GData.PlayerParams.m_HeroDatas.TryGetValue(m_HeroDBData.lUniqID, out DB_HERO_DATA value);
		ObjShow(bShow, value);
	}

	/// <summary>
	/// Hiding only deactivates the window. Showing drops any open sell confirmation, places the
	/// menu 50 units in front of its parent on z, and refreshes it.
	/// </summary>
	public void ObjShow(bool bShow, DB_HERO_DATA heroDBData)
	{
		base.gameObject.SetActive(bShow);
		if (bShow)
		{
			if (m_YesNoWnd != null)
			{
				UnityEngine.Object.DestroyImmediate(m_YesNoWnd.gameObject);
			}
			base.transform.position = base.transform.parent.position + new Vector3(0f, 0f, -50f);
			UpdateData(heroDBData);
		}
	}

	/// <summary>
	/// Each opening case also registers a HERO_MENU_WND to child pair with the back-key stack.
	/// MAX_LEVEL_UP sets the static level-up type before opening. DETAIL does nothing here. SELL
	/// steps back only when the current child type is HERO_MENU_WND.
	/// </summary>
	public void OpenWndCallBack(SubsetType type)
	{
		switch (type)
		{
		case SubsetType.LEVEL_UP:
			MainScreen.self.OpenHeroLevelUpWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_LEVEL_UP_WND);
			break;
		case SubsetType.MAX_LEVEL_UP:
			HeroLevelUpWnd.m_Type = C2M_LevelUpHero.HeroLeveUpType.MAXLEVELUP;
			MainScreen.self.OpenHeroLevelUpWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_LEVEL_UP_WND);
			break;
		case SubsetType.EQUIPMENT:
			MainScreen.self.OpenEquipWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.EQUIP_WND_VER2);
			break;
		case SubsetType.RANK_UP:
			MainScreen.self.OpenHeroRankUpWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_RANK_UP_WND);
			break;
		case SubsetType.RANK_UP_AWAKENING:
			MainScreen.self.OpenHeroRankUpAwakeningWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_RANK_UP_AWAKENING_WND);
			break;
		case SubsetType.DETAIL:
			break;
		case SubsetType.SELL:
			if (BackKeys.self.GetChildType() == BackKeys.BackBtnType.HERO_MENU_WND)
			{
				BackKeys.self.PlayBack();
			}
			break;
		case SubsetType.EXPLODE:
			MainScreen.self.OpenHeroExplodeWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.HERO_EXPLODE_WND);
			break;
		case SubsetType.PRINCESS:
			MainScreen.self.OpenPrincessWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.PRINCESS_WND);
			break;
		case SubsetType.MADEL:
			MainScreen.self.OpenMadelCollectionWnd(m_HeroDBData);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_MENU_WND, BackKeys.BackBtnType.MADEL_COLLECTION_WND);
			break;
		}
	}

	/// <summary>
	/// Returns 0 when the five-star switch is off, and also hides button 7. Returns 1 when the
	/// switch is on but the player is below level 20, graying the like sprites to 0.39. Returns 2
	/// at level 20 or higher, after calling ChangeParentColor on both sprites.
	/// </summary>
	private int LikeBtnState()
	{
		if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.FIVE_STAR_SYSTEM))
		{
			if (GData.PlayerParams.m_SelfData.nLevel >= 20)
			{
				m_LikeBtnSprite.ChangeParentColor();
				m_LikeBtnBGSprite.ChangeParentColor();
				return 2;
			}
			m_LikeBtnSprite.color = new Color(0.39f, 0.39f, 0.39f);
			m_LikeBtnBGSprite.color = new Color(0.39f, 0.39f, 0.39f);
			return 1;
		}
		m_Btns[7].gameObject.SetActive(value: false);
		return 0;
	}
}
