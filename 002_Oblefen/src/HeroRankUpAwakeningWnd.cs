/*
 * A window for awakening one hero by one of two rank-up types, Normal_Awakening or
 * Magic_Awakening. Each type needs either a list of materials or a single special item. Start
 * wires the click handlers, ObjShow(true) resets the window through Init, and SetData(hero) fills
 * per-type dictionaries from the hero's table row and redraws everything. Type-button clicks go
 * through SetRankUpType, which calls SetData(null) to redraw with the stored hero, and ChangeItem
 * switches between the material list and the special item. m_bItemLack and the player's money gate
 * EnterRankUp, which opens a confirm dialog whose Yes posts C2M_AwakeningRankUp using m_SelectType
 * and m_UseSpecial.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public class HeroRankUpAwakeningWnd : GeneralWnd<HeroRankUpAwakeningWnd>
{

	public UIButton m_ChangeBtn;
	public UIButton m_SpecilItemBtn;
	public UIButton m_SpecialItemClickBtn;

	public UISprite m_AwakeningBackground;
	public UILabel m_AcceptBtnCost;
	public UILabel m_AcceptBtnTitle;

	public UISprite m_AwakeningHeroFace;

	public UILabel m_AwakeningItemLabel;

	public GameObject m_AwakeningAccept;
	public GameObject m_AwakeningStatusArea;
	public GameObject m_ItemList;

	public UISprite[] m_AwakeningTypeBtnBg;
	public GameObject[] m_AwakeningTypeBtn;
	public UILabel[] m_AwakeningTypeBtnLabel;

	public UIButton[] m_NeedItemBtn;
	public UISprite[] m_NeedItemIcon;
	public UISprite m_NeedSpecialIcon;

	public UILabel[] m_LabelNeedNum;
	public UILabel[] m_LabelOwnNum;


	public UILabel[] m_HeroDataHPs = new UILabel[2];
	public UILabel[] m_HeroDataATKs = new UILabel[2];
	public UILabel[] m_HeroDataDEFs = new UILabel[2];
	public UISprite[] m_AwakeningHeroJobs;

	public UILabel m_SpecialItemNeedNum;
	public UILabel m_SpecialItemOwnNum;

	/// <summary>
	/// Holds the enum value of the selected rank-up type, which is also the 0-based index of its
	/// type button; it starts at NULL until SetData or SetRankUpType picks a type.
	/// </summary>
	C2M_AwakeningRankUp.AwakeningRankUpType m_SelectType = C2M_AwakeningRankUp.AwakeningRankUpType.NULL;
	/// <summary>
	/// Starts true, so Accept is refused until SetData or ChangeItem has counted the player's items
	/// and cleared it.
	/// </summary>
	bool m_bItemLack = true;
	/// <summary>
	/// 进阶类型-英雄进阶ID
	/// </summary>
	Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, uint> dAwakenHero;
	/// <summary>
	/// 进阶类型-进阶道具
	/// </summary>
	Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, uint[]> dAwakenItems;
	/// <summary>
	/// 进阶类型-进阶道具需求数量
	/// </summary>
	Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, int[]> dAwakenItemsNum;
	/// <summary>
	/// The hero being awakened; SetData(null), the click handlers and EnterRankUpYes all read this
	/// stored value instead of taking a hero argument.
	/// </summary>
	DB_HERO_DATA m_AwakeHeroDBData;
	DB_SHOP_ITEM_DATA m_MoneyData;
	/// <summary>
	/// Read by the click handlers, which ignore input while it is true; Init sets it to false.
	/// </summary>
	bool m_bPlayAnim;
	/// <summary>
	/// When true, the special item replaces the material list, SetData skips the list refresh, and
	/// the request sends bUseSpecilItem = true.
	/// </summary>
	bool m_UseSpecial;
	/// <summary>
	/// Price of shop product 9012, or 0 if that product is not found; EnterRankUp compares it with
	/// the player's money.
	/// </summary>
	int m_nMoneyPrice;

	/// <summary>
	/// Local y of a type button that is not selected; the selected one sits at DefaultBtnY_H,
	/// slightly higher.
	/// </summary>
	float DefaultBtnY_N = -75;
	float DefaultBtnY_H = -60;

	void Start()
	{
		// The change button, which switches between materials and the special item, is shown only
		// when CheckCountry_TI returns false.
		if (!GData.CheckCountry_TI())
			m_ChangeBtn.gameObject.SetActive(true);
		else
			m_ChangeBtn.gameObject.SetActive(false);
		// The special-item view starts hidden and the material list is the default; ChangeItem
		// turns it on.
		m_SpecilItemBtn.gameObject.SetActive(false);
		UIEventListener.Get(m_AwakeningAccept).onClick += EnterRankUp;
		UIEventListener.Get(m_AwakeningStatusArea).onClick += OpenAwakeHeroDetail;
		UIEventListener.Get(m_ChangeBtn.gameObject).onClick += ChangeItem;
		UIEventListener.Get(m_SpecialItemClickBtn.gameObject).onClick += ClickSpecial;
		// Every background sprite of a type button shares one handler, which finds the clicked
		// button's position in m_AwakeningTypeBtnBg.
		foreach (UISprite sp in m_AwakeningTypeBtnBg)
			UIEventListener.Get(sp.gameObject).onClick += ClickRankUpType;
		foreach (UIButton btn in m_NeedItemBtn)
			UIEventListener.Get(btn.gameObject).onClick += ClickItembyItemID;
	}

	/// <summary>
	/// Resets the fixed art, the labels and the price, and clears every material slot; heroDBData
	/// is not read, so ObjShow passes null and SetData must follow to show a hero.
	/// </summary>
	public void Init(DB_HERO_DATA heroDBData)
	{
		m_AwakeningBackground.LoadAndSetIconExbyAtlas("awakeningbg1", "ui14");
		m_AwakeningTypeBtnBg[0].LoadAndSetIconExbyAtlas("awakeningbtn_n", "ui14");
		m_AwakeningTypeBtnBg[1].LoadAndSetIconExbyAtlas("awakeningbtn_n", "ui14");
		m_AwakeningTypeBtnLabel[0].text = _STRINGDATA_.GetString(1501);
		m_AwakeningTypeBtnLabel[1].text = _STRINGDATA_.GetString(1502);
		m_AwakeningItemLabel.text = _STRINGDATA_.GetString(1503);
		m_MoneyData = GData.PlayerParams.GetSpecialProduct(9012);
		// A missing shop product gives a price of 0, so the money check in EnterRankUp always
		// passes.
		m_nMoneyPrice = (int)(m_MoneyData != null ? m_MoneyData.uShopProductPrice : 0);
		m_AcceptBtnCost.text = _STRINGDATA_.GetString(101) + m_nMoneyPrice;

		m_bPlayAnim = false;
		// Accept stays blocked until materials are counted again.
		m_bItemLack = true;

		for (int i = 0; i < m_NeedItemIcon.Length; i++)
			ResetItemData(i);
	}

	/// <summary>
	/// Returns the position in targetObj of obj's T component, or -1 from Array.IndexOf when obj
	/// has no such component or it is not in the array.
	/// </summary>
	int GetObjIndex<T>(GameObject obj, T[] targetObj) where T:Component
	{
		int index = 0;
		T comp = obj.GetComponent<T>();
		index = Array.IndexOf(targetObj, comp);
		return index;
	}

	/// <summary>
	/// Switches to the type whose button is at nIndex and redraws; it returns false when that type
	/// is already selected, when no hero is stored, or when the hero has no rank-up target for that
	/// type.
	/// </summary>
	bool SetRankUpType(int nIndex)
	{
		if ((int)m_SelectType == (byte)nIndex)
			return false;

		if (m_AwakeHeroDBData != null)
		{
			ProtoHero protoHero = new ProtoHero(m_AwakeHeroDBData);
			if (protoHero != null)
			{
				uint _heroID = 0;
				if (Enum.IsDefined(typeof(C2M_AwakeningRankUp.AwakeningRankUpType), (byte)nIndex))
				{
					// dAwakenHero only has entries for the types the hero can reach, so a button
					// for a missing path does nothing.
					if (dAwakenHero.TryGetValue((C2M_AwakeningRankUp.AwakeningRankUpType)(byte)nIndex, out _heroID))
					{
						m_SelectType = (C2M_AwakeningRankUp.AwakeningRankUpType)(byte)nIndex;
						// Passing null keeps the stored hero and dictionaries and redraws only for
						// the new m_SelectType.
						SetData(null);
						return true;
					}
				}
			}
		}
		return false;
	}

	void SetHeroFace(ProtoHero PHero)
	{
		// The picture loads asynchronously; SetRankUpHeroStandIcon receives PHero when it is ready
		// and positions the sprite.
		m_AwakeningHeroFace.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(PHero.uXID, PHero.bAwakeSet),SetRankUpHeroStandIcon, PHero);
	}

	/// <summary>
	/// nIndex is 1-based; for example, a type value of 1 gives nIndex 2 and the sprite
	/// "awakeningbg2".
	/// </summary>
	void SetBackground(int nIndex)
	{
		m_AwakeningBackground.LoadAndSetIconExbyAtlas("awakeningbg" + nIndex, "ui14");
	}

	/// <summary>
	/// Resets all buttons to the normal sprite and y, then highlights button nIndex-1 and raises
	/// it. For example, nIndex 1 gives button 0 the sprite "awakeningbtn1_h" at y -60, while the
	/// others stay at -75.
	/// </summary>
	void SetTypeBtn(int nIndex)
	{
		foreach (UISprite sBG in m_AwakeningTypeBtnBg)
			sBG.spriteName = "awakeningbtn_n";
		Vector3 vPosition;
		foreach (GameObject Btn in m_AwakeningTypeBtn)
		{
			vPosition = Btn.gameObject.transform.localPosition;
			vPosition.y = DefaultBtnY_N;
			Btn.gameObject.transform.localPosition = vPosition;
		}
		if (m_AwakeningTypeBtnBg[nIndex - 1] != null)
		{
			m_AwakeningTypeBtnBg[nIndex - 1].LoadAndSetIconExbyAtlas("awakeningbtn" + nIndex + "_h", "ui14");
			vPosition = m_AwakeningTypeBtn[nIndex - 1].gameObject.transform.localPosition;
			vPosition.y = DefaultBtnY_H;
			m_AwakeningTypeBtn[nIndex - 1].gameObject.transform.localPosition = vPosition;
		}
	}

	/// <summary>
	/// Empties slot nIndex and hides its button so that clicks on it cannot open a tip for a stale
	/// item.
	/// </summary>
	void ResetItemData(int nIndex)
	{
		m_LabelOwnNum[nIndex].text = string.Empty;
		m_LabelNeedNum[nIndex].text = string.Empty;
		m_NeedItemIcon[nIndex].atlas = null;
		m_NeedItemBtn[nIndex].gameObject.SetActive(false);
	}

	/// <summary>
	/// A non-null heroDBData stores the hero and rebuilds the per-type dictionaries, while null
	/// reuses both, so SetData(null) depends on an earlier non-null call. It then updates the
	/// special item, the background, the type buttons, the material slots, the job icons and the
	/// before-and-after stats.
	/// </summary>
	public void SetData(DB_HERO_DATA heroDBData)
	{		
		bool bItemNotEnough = true;
		bool bItemEnough = false;

		if (heroDBData != null)
			m_AwakeHeroDBData = heroDBData;

		ProtoHero protoHero = new ProtoHero(m_AwakeHeroDBData);

		if (protoHero == null)
			return;

		// Dictionaries are rebuilt only for a new hero, so the data for both types stays available
		// while the player switches tabs.
		if (heroDBData != null)
		{
			dAwakenHero = new Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, uint>();
			dAwakenItems = new Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, uint[]>();
			dAwakenItemsNum = new Dictionary<C2M_AwakeningRankUp.AwakeningRankUpType, int[]>();

			if (protoHero.XmlData.uRankUp2 != 0)
			{
				m_SelectType = C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening;
				dAwakenHero.Add(C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening, protoHero.XmlData.uRankUp2);
				dAwakenItems.Add(C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening, protoHero.XmlData.uRankUp2Items);
				dAwakenItemsNum.Add(C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening, protoHero.XmlData.uRankUp2ItemNum);
			}

			// Checked after the Normal block, so a hero with both targets starts with
			// Magic_Awakening selected; a hero with neither keeps the previous m_SelectType.
			if (protoHero.XmlData.uRankUp3 != 0)
			{
				m_SelectType = C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening;
				dAwakenHero.Add(C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening, protoHero.XmlData.uRankUp3);
				dAwakenItems.Add(C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening, protoHero.XmlData.uRankUp3Items);
				dAwakenItemsNum.Add(C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening, protoHero.XmlData.uRankUp3ItemNum);
			}
		}

		// The special item always gets set up, even in material mode, so ChangeItem can show it;
		// here m_bItemLack is true only when its count is 0.
		if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening)
		{
			_ITEMDATA_ spEquipmentData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(6177);
			m_NeedSpecialIcon.LoadAndSetIconExbyItemIcon(spEquipmentData.pIcon, spEquipmentData.pPath);
			m_SpecialItemOwnNum.text = _STRINGDATA_.GetString(1137) + ":" + GData.PlayerParams.GetItemNum(6177).ToString();
			if (GData.PlayerParams.GetItemNum(6177) > 0)
			{
				m_SpecialItemOwnNum.color = Color.white;
				m_bItemLack = false;
			}
			else
			{
				m_SpecialItemOwnNum.color = Color.red;
				m_bItemLack = true;
			}
			m_SpecialItemNeedNum.text = _STRINGDATA_.GetString(8614);
		}

		if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening)
		{
			_ITEMDATA_ spEquipmentData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(6178);
			m_NeedSpecialIcon.LoadAndSetIconExbyItemIcon(spEquipmentData.pIcon, spEquipmentData.pPath);
			m_SpecialItemOwnNum.text = _STRINGDATA_.GetString(1137) + ":" + GData.PlayerParams.GetItemNum(6178).ToString();
			if (GData.PlayerParams.GetItemNum(6178) > 0)
			{
				m_SpecialItemOwnNum.color = Color.white;
				m_bItemLack = false;
			}
			else
			{
				m_SpecialItemOwnNum.color = Color.red;
				m_bItemLack = true;
			}
			m_SpecialItemNeedNum.text = _STRINGDATA_.GetString(8614);

		}

		// The picture is reloaded only for a new hero, because switching type does not change the
		// current hero.
		if (heroDBData != null)
		{
			SetHeroFace(protoHero);
		}

		// Makes the type value 1-based for SetBackground and SetTypeBtn, which subtract 1 again to
		// index the button arrays.
		int nIDType = (int)m_SelectType + 1;

		SetBackground(nIDType);
		SetTypeBtn(nIDType);

		uint[] uItemIDs = null;
		int[] uItemNums = null;
		dAwakenItems.TryGetValue(m_SelectType, out uItemIDs);
		dAwakenItemsNum.TryGetValue(m_SelectType, out uItemNums);

		// In material mode the list overrides the special-item result. Slot 0 sets m_bItemLack
		// directly; for later slots, OR-ing with false (enough) leaves it unchanged and OR-ing
		// with true (short) sets it. Having 3 of 5 in slot 1 therefore blocks Accept even if slot
		// 0 is met.
		if (!m_UseSpecial)
		{
			for (int i = 0; i < m_NeedItemIcon.Length; i++)
			{
				if (uItemIDs == null)
					continue;
				// Assumes that uItemIDs and uItemNums have at least as many entries as there are
				// icons; an unknown item id clears that slot.
				_ITEMDATA_ ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(uItemIDs[i]);
				if (ItemData == null)
					ResetItemData(i);
				else
				{
					m_NeedItemIcon[i].gameObject.SetActive(true);

					uint uHaveNum = GData.PlayerParams.GetItemNum(uItemIDs[i]);														// 拥有数量
					m_LabelOwnNum[i].text = _STRINGDATA_.GetString(1137) + ":" + uHaveNum;											// 拥有数量
					m_LabelNeedNum[i].text = "X" + uItemNums[i];																	// 需求数量
					if (uHaveNum >= uItemNums[i])
					{
						if (i == 0)
							m_bItemLack = false;
						else
							m_bItemLack |= bItemEnough;
						m_NeedItemIcon[i].LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
						m_LabelOwnNum[i].color = Color.white;
					}
					else
					{
						if (i == 0)
							m_bItemLack = true;
						else
							m_bItemLack |= bItemNotEnough;
						m_NeedItemIcon[i].LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
						m_LabelOwnNum[i].color = Color.red;
					}
					m_NeedItemBtn[i].gameObject.SetActive(true);
				}
			}
		}

		// The before and after heroes share the current level, so the stats differ only by hero
		// id; any type other than Normal_Awakening reads uRankUp3.
		ProtoHero HeroBefore = new ProtoHero(m_AwakeHeroDBData.uXID, m_AwakeHeroDBData.nLevel, CTeamPos.None);
		uint uCurHeroID = m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening ? protoHero.XmlData.uRankUp2 : protoHero.XmlData.uRankUp3;
		ProtoHero HeroAfter = new ProtoHero(uCurHeroID, m_AwakeHeroDBData.nLevel, CTeamPos.None);

		// The first job icon shows the Normal target's job and the second the Magic target's job;
		// each falls back to the current hero's job when that target is 0.
		string strJobBefore = _HERODATA_.GetJobString(_GAMEDATA_<uint, _HERODATA_>.GetData(protoHero.XmlData.uRankUp2 != 0 ? protoHero.XmlData.uRankUp2 : protoHero.uXID).cAttrib);
		string strJobCurrent = _HERODATA_.GetJobString(_GAMEDATA_<uint, _HERODATA_>.GetData(protoHero.XmlData.uRankUp3 != 0 ? protoHero.XmlData.uRankUp3 : protoHero.uXID).cAttrib);

		m_AwakeningHeroJobs[0].LoadAndSetIconExbyAtlas(strJobBefore, "ui_common01");
		m_AwakeningHeroJobs[1].LoadAndSetIconExbyAtlas(strJobCurrent, "ui_common01");

		m_HeroDataHPs[0].text = HeroBefore.nHPMax.ToString();
		// NGUI colour tags mark a gain in green and a loss in red, with no tag when equal; for
		// example, HP going from 1000 to 1200 shows "[00FF00]1200".
		m_HeroDataHPs[1].text = (HeroAfter.nHPMax > HeroBefore.nHPMax ? "[00FF00]" : HeroAfter.nHPMax < HeroBefore.nHPMax ? "[FF0000]" : string.Empty) + HeroAfter.nHPMax.ToString();
		m_HeroDataATKs[0].text = HeroBefore.nATK.ToString();
		m_HeroDataATKs[1].text = (HeroAfter.nATK > HeroBefore.nATK ? "[00FF00]" : HeroAfter.nATK < HeroBefore.nATK ? "[FF0000]" : string.Empty) + HeroAfter.nATK.ToString();
		m_HeroDataDEFs[0].text = HeroBefore.nDEF.ToString();
		m_HeroDataDEFs[1].text = (HeroAfter.nDEF > HeroBefore.nDEF ? "[00FF00]" : HeroAfter.nDEF < HeroBefore.nDEF ? "[FF0000]" : string.Empty) + HeroAfter.nDEF.ToString();
	}

	/// <summary>
	/// Callback for the loaded face picture: it anchors the sprite at its top-left, offsets it by
	/// the hero group's centre from a base of (0, -525), and re-applies the face effect. Rank 10
	/// heroes also get a sprite effect chosen by rank type.
	/// </summary>
	void SetRankUpHeroStandIcon(object obj)
	{
		ProtoHero obj1 = obj as ProtoHero;
		if (obj1 != null)
		{			
			m_AwakeningHeroFace.pivot = UIWidget.Pivot.TopLeft;
			m_AwakeningHeroFace.transform.localPosition = new Vector3(0f, -525, 0f) + new Vector3(obj1.GroupData.nCenterX, obj1.GroupData.nCenterY, 0f);
			HeroDetailWnd.SetFaceEffect(_GAMEDATA_<uint, _HERODATA_>.GetData(obj1.uXID), m_AwakeningHeroFace.transform.parent, new Vector3(0f, -125f), true);
			if (obj1.XmlData.cRank == 10)
			{
				switch (obj1.XmlData.cRankType)
				{
					case (byte)_HERODATA_.RankType.NORMAL:
						break;
					case (byte)_HERODATA_.RankType.NORMAL_AWAKENING:
						m_AwakeningHeroFace.effectStyle = UISprite.Effect.None;
						break;
					case (byte)_HERODATA_.RankType.MAGIC_AWAKENING:
						m_AwakeningHeroFace.effectStyle = UISprite.Effect.Outline;
						m_AwakeningHeroFace.effectDistance = new UnityEngine.Vector2(3, 3);
						break;
				}

			}
		}
	}

	/// <summary>
	/// Does the same setup as SetRankUpHeroStandIcon but on the animation window's picture, and
	/// also picks that window's background by rank type.
	/// </summary>
	void SetRankUpHeroStandIcon1(object obj)
	{
		ProtoHero obj1 = obj as ProtoHero;
		if (obj1 != null)
		{
			HeroAwakeAnimWnd.m_Self.m_HeroStandPic.pivot = UIWidget.Pivot.TopLeft;
			HeroAwakeAnimWnd.m_Self.m_HeroStandPic.transform.localPosition = new Vector3(0f, -525f, 0f) + new Vector3(obj1.GroupData.nCenterX, obj1.GroupData.nCenterY, 0f);
			HeroDetailWnd.SetFaceEffect(_GAMEDATA_<uint, _HERODATA_>.GetData(obj1.uXID), HeroAwakeAnimWnd.m_Self.m_HeroStandPic.transform.parent, new Vector3(0f, -125f), true);

			if (obj1.XmlData.cRank == 10)
			{
				switch (obj1.XmlData.cRankType)
				{
					case (byte)_HERODATA_.RankType.NORMAL:
						HeroAwakeAnimWnd.m_Self.m_AwakeBG.LoadAndSetIconExbyAtlas("mainscreen_bg", "ui01");
						break;
					case (byte)_HERODATA_.RankType.NORMAL_AWAKENING:
						HeroAwakeAnimWnd.m_Self.m_AwakeBG.LoadAndSetIconExbyAtlas("Deified_BG", "ui16");
						break;
					case (byte)_HERODATA_.RankType.MAGIC_AWAKENING:
						HeroAwakeAnimWnd.m_Self.m_AwakeBG.LoadAndSetIconExbyAtlas("Enchanted_BG", "ui16");
						HeroAwakeAnimWnd.m_Self.m_HeroStandPic.effectStyle = UISprite.Effect.Outline;
						HeroAwakeAnimWnd.m_Self.m_HeroStandPic.effectDistance = new UnityEngine.Vector2(3, 3);
						break;
				}

			}
		}
	}

	// 点击选择
	void ClickRankUpType(GameObject obj)
	{
		if (m_bPlayAnim)
			return;
		// The result is not used further; SetRankUpType already redraws when the type changes.
		if (!SetRankUpType(GetObjIndex(obj, m_AwakeningTypeBtnBg)))
			return;
	}

	/// <summary>
	/// 英雄进阶
	/// </summary>
	/// <param name="go"></param>
	void EnterRankUp(GameObject go)
	{
		//进阶动画未结束时点击
		if (m_bPlayAnim)
			return;
		//材料不足
		if (m_bItemLack)
		{
			// The checks run in this order: animation playing, missing materials, too little
			// money, and finally no hero. Only after all of them pass is the confirmation shown.
			MainTask.m_MainTask.SendNote(1509);
			return;
		}
		//金钱不足
		if (GData.PlayerParams.m_SelfData.nMoney < m_nMoneyPrice)
		{
			MainTask.m_MainTask.SendNote(1508);
			return;
		}
		if (m_AwakeHeroDBData == null)
			return;

		string strTitle = string.Empty;
		string strItem = string.Empty;
		switch (m_SelectType)
		{
			case C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening:
				strTitle = _STRINGDATA_.GetString(1501);
				break;
			case C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening:
				strTitle = _STRINGDATA_.GetString(1502);
				break;
			default:
				break;
		}

		string strMessage = string.Empty;
		string strMessageNormal = string.Empty;

		//检查有没有免金券
		DB_ITEM_DATA PCoupon = null;
		switch (m_SelectType)
		{
			case C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening:
				// Looks for a coupon item whose id depends on the selected type; any other type
				// leaves PCoupon null and the normal message.
				PCoupon = GData.PlayerParams.FindItem(1019);
				break;
			case C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening:
				PCoupon = GData.PlayerParams.FindItem(1020);
				break;
			default:
				break;

		}

		//正常消耗提示信息
		strMessageNormal = string.Format(_STRINGDATA_.GetString(1405), m_AcceptBtnCost.text, strTitle);

		//使用免金券之后的消耗提示信息
		strMessage = ((PCoupon == null || PCoupon.uNum <= 0) ? strMessageNormal : String.Format(_STRINGDATA_.GetString(2003), strTitle, strItem, string.Empty)
				+ "\n" + String.Format(_STRINGDATA_.GetString(5499), strItem, PCoupon.uNum.ToString())
				+ "\n" + _STRINGDATA_.GetString(4930));

		// The request is sent only from the dialog's Yes callback, so cancelling changes nothing.
		AlertYesNo.Create(this.transform, new Vector3(0.0f, 0.0f, -1300), strMessage, EnterRankUpYes, null);
	}

	//点YES之后进行英雄进阶网络请求
	void EnterRankUpYes()
	{
		// The request carries only the hero's unique id, the selected type and the material mode;
		// the result comes back later through ShowSuccessAnim.
		NetworkTask.PostPacket(new C2M_AwakeningRankUp()
		{
			lRankUpHeroUID = m_AwakeHeroDBData.lUniqID,
			GetAndSetType = m_SelectType,
			bUseSpecilItem = m_UseSpecial
		});
	}

	public DB_HERO_DATA GetRankUpHeroData()
	{
		return m_AwakeHeroDBData;
	}
	/// <summary>
	/// 控制此界面的打开关闭
	/// </summary>
	/// <param name="bShow"></param>
	public void ObjShow(bool bShow)
	{
		if (bShow)
		{
			if (!gameObject.activeSelf)
				gameObject.SetActive(true);
			MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
			GData.soundManager.PlayLvUpTake();

			//此界面的初始化
			Init(null);
		}
		else
		{
			if (gameObject.activeSelf)
				gameObject.SetActive(false);
		}

	}

	void ClickItembyItemID(GameObject go)
	{
		// The button's GameObject name is read as a 1-based slot number: "1" opens slot 0. A name
		// that is not a number makes Convert.ToInt32 throw.
		ClickItem(Convert.ToInt32(go.name) - 1);
	}

	void ClickSpecial(GameObject obj)
	{
		// If the type is neither Normal nor Magic, the tip gets this empty item.
		_ITEMDATA_ HDT = new _ITEMDATA_();
		if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening)
		{
			HDT = _GAMEDATA_<uint, _ITEMDATA_>.GetData(6177);
		}

		if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening)
		{
			HDT = _GAMEDATA_<uint, _ITEMDATA_>.GetData(6178);
		}

		MainScreen.self.OpenItemTip(HDT);//点英雄突破材料的道具详细信息
	}

	void ClickItem(int index)
	{
		uint[] HDT;
		// Reads the ids for the selected type again, so the tip always matches the list on screen.
		dAwakenItems.TryGetValue(m_SelectType, out HDT);

		MainScreen.self.OpenItemTip(HDT[index]);//点英雄突破材料的道具详细信息
	}

	/// <summary>
	/// 显示特效，成功的效果
	/// </summary>
	/// <param name="heroData"></param>
	public void ShowSuccessAnim(DB_HERO_DATA heroData)
	{
		// Different data means the awakening produced a new hero. The animation window starts from
		// the stored, pre-awakening hero and is hidden while its picture loads, then shown, then
		// runs ShowSuccessAnim from the old to the new data. The same data just redraws.
		if (m_AwakeHeroDBData != heroData)
		{
			ProtoHero protoHero = new ProtoHero(m_AwakeHeroDBData);
			HeroAwakeAnimWnd.Create("HeroAwakeAnimWnd", "ResGUI/HeroWnd", false);
			HeroAwakeAnimWnd.m_Self.transform.parent = GData.m_MainPanel.transform;
			HeroAwakeAnimWnd.m_Self.transform.localPosition = new Vector3(0, 0, -600);
			NGUITools.SetActive(HeroAwakeAnimWnd.m_Self.gameObject, false);
			HeroAwakeAnimWnd.m_Self.m_HeroStandPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(protoHero.uXID,protoHero.bAwakeSet),SetRankUpHeroStandIcon1, protoHero);
			NGUITools.SetActive(HeroAwakeAnimWnd.m_Self.gameObject, true);
			HeroAwakeAnimWnd.m_Self.StartCoroutine(HeroAwakeAnimWnd.m_Self.ShowSuccessAnim(m_AwakeHeroDBData, heroData));
		}

		else
			SetData(heroData);
	}

	/// <summary>
	/// Any open detail window is closed first. A placeholder hero of the selected target at the
	/// current level is then opened, so the player sees the result before paying.
	/// </summary>
	void OpenAwakeHeroDetail(GameObject go)
	{
		if (HeroDetailWnd.m_Self != null)
			HeroDetailWnd.DestroyWnd();
		_HERODATA_ HDT = _GAMEDATA_<uint, _HERODATA_>.GetData(m_AwakeHeroDBData.uXID);
		uint uHeroID = m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening ? HDT.uRankUp2 : HDT.uRankUp3;
		DB_HERO_DATA FakeHero = CreateFakeHero(uHeroID, m_AwakeHeroDBData.nLevel);
		HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -1350f), FakeHero, true, true, false);
	}

	/// <summary>
	/// Switches between material mode and special-item mode and recomputes m_bItemLack for the mode
	/// just entered; m_SelectType and the dictionaries are not changed.
	/// </summary>
	void ChangeItem(GameObject obj)
	{
		bool bItemLack = false;
		bool bItemEnough = true;
		if (!m_UseSpecial)
		{
			m_ItemList.SetActive(false);
			m_SpecilItemBtn.gameObject.SetActive(true);
			// The collider is re-enabled, so the special item's tip can be clicked in this mode.
			m_SpecilItemBtn.gameObject.GetComponent<Collider>().enabled = true;

			m_UseSpecial = true;

			if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.Normal_Awakening)
			{
				_ITEMDATA_ spEquipmentData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(6177);
				m_NeedSpecialIcon.LoadAndSetIconExbyItemIcon(spEquipmentData.pIcon, spEquipmentData.pPath);
				m_SpecialItemOwnNum.text = _STRINGDATA_.GetString(1137) + ":" + GData.PlayerParams.GetItemNum(6177).ToString();
				if (GData.PlayerParams.GetItemNum(6177) > 0)
				{
					m_SpecialItemOwnNum.color = Color.white;
					m_bItemLack = false;
				}
				else
				{
					m_SpecialItemOwnNum.color = Color.red;
					m_bItemLack = true;
				}
				m_SpecialItemNeedNum.text = _STRINGDATA_.GetString(8614);
			}

			if (m_SelectType == C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening)
			{
				_ITEMDATA_ spEquipmentData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(6178);
				m_NeedSpecialIcon.LoadAndSetIconExbyItemIcon(spEquipmentData.pIcon, spEquipmentData.pPath);
				m_SpecialItemOwnNum.text = _STRINGDATA_.GetString(1137) + ":" + GData.PlayerParams.GetItemNum(6178).ToString();
				if (GData.PlayerParams.GetItemNum(6178) > 0)
				{
					m_SpecialItemOwnNum.color = Color.white;
					m_bItemLack = false;
				}
				else
				{
					m_SpecialItemOwnNum.color = Color.red;
					m_bItemLack = true;
				}
				m_SpecialItemNeedNum.text = _STRINGDATA_.GetString(8614);
			}

		}
		else
		{
			// Going back to materials repeats SetData's list refresh with the same slot-0 rule: a
			// later slot that is short sets the flag, and one that is met leaves it as it was.
			m_ItemList.SetActive(true);
			m_SpecilItemBtn.gameObject.SetActive(false);

			m_UseSpecial = false;

			uint[] uItemIDs = null;
			int[] uItemNums = null;
			dAwakenItems.TryGetValue(m_SelectType, out uItemIDs);
			dAwakenItemsNum.TryGetValue(m_SelectType, out uItemNums);
			for (int i = 0; i < m_NeedItemIcon.Length; i++)
			{
				if (uItemIDs == null)
					continue;
				_ITEMDATA_ ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(uItemIDs[i]);
				if (ItemData == null)
					ResetItemData(i);
				else
				{
					m_NeedItemIcon[i].gameObject.SetActive(true);

					uint uHaveNum = GData.PlayerParams.GetItemNum(uItemIDs[i]);														// 拥有数量
					m_LabelOwnNum[i].text = _STRINGDATA_.GetString(1137) + ":" + uHaveNum;											// 拥有数量
					m_LabelNeedNum[i].text = "X" + uItemNums[i];																	// 需求数量
					if (uHaveNum >= uItemNums[i])
					{
						if (i == 0)
							m_bItemLack = false;
						else
							m_bItemLack |= bItemLack;
						m_NeedItemIcon[i].LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
						m_LabelOwnNum[i].color = Color.white;
					}
					else
					{
						if (i == 0)
							m_bItemLack = true;
						else
							m_bItemLack |= bItemEnough;
						m_NeedItemIcon[i].LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
						m_LabelOwnNum[i].color = Color.red;
					}
					m_NeedItemBtn[i].gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Returns null when uHeroID has no table row. The id comes from Utility.lUnique, while money,
	/// experience and reinforcements are zero and the equipment ids come from the hero table.
	/// </summary>
	DB_HERO_DATA CreateFakeHero(uint uHeroID, int nLevel)
	{
		_HERODATA_ hData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
		if (hData == null)
			return null;

		DB_HERO_DATA FakeHero = new DB_HERO_DATA();
		FakeHero.lUniqID = Utility.lUnique;
		FakeHero.nLevel = nLevel;
		FakeHero.lAccID = 0;
		FakeHero.lExp = 0;
		FakeHero.uFlag = 0;
		FakeHero.uXID = uHeroID;
		FakeHero.lDeleteTime = 0;
		FakeHero.uGP = 0;

		FakeHero.uWeapon = hData.uWeapon;
		FakeHero.uWReinHP = 0;
		FakeHero.uWReinATK = 0;
		FakeHero.uWReinDEF = 0;
		FakeHero.uWReinCRIT = 0;
		FakeHero.uArmor = hData.uArmor;
		FakeHero.uAReinHP = 0;
		FakeHero.uAReinATK = 0;
		FakeHero.uAReinDEF = 0;
		FakeHero.uAReinCRIT = 0;

		return FakeHero;
	}
	/// <summary>
	/// Re-creates the face effect under the hero picture's parent, using the same offset that
	/// SetRankUpHeroStandIcon uses.
	/// </summary>
	public void ResetParticle()
	{
		ProtoHero protoHero = new ProtoHero(m_AwakeHeroDBData);
		//命石特效
		HeroDetailWnd.SetFaceEffect(_GAMEDATA_<uint, _HERODATA_>.GetData(protoHero.uXID), m_AwakeningHeroFace.transform.parent, new Vector3(0f, -125f), true);
	}
}
