/*
 * Lists the player's items that can inject a buff into a hero's weapon or armor, lets one be
 * picked and shows its buff text. After a recycling-point check and a confirmation, it posts the
 * inject request. SetData must run first: it stores the hero, builds one grid entry per matching
 * item and selects the first. Price, equip type and the draw animation come from the
 * DrawEquipBuffWnd instance, so that window must exist while this one is used. ToPartBuffData
 * turns a stored equipment buff into the buff form the tooltip formatter takes.
 */
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class InjectSkillWnd : GeneralWnd<InjectSkillWnd>
{
	public UILabel m_ItemName;

	public UILabel m_ItemDetail;

	public UIGrid m_Grid;

	public GameObject m_TopArrowSignObj;

	public GameObject m_BottomArrowSignObj;

	public GameObject m_SendOneButton;

	private DB_HERO_DATA m_HeroDBData;

	private ItemGiftObj m_Target;

	/// <summary>
	/// Keyed by the item's unique ID as a string; ClickItem looks entries up by the clicked
	/// object's name, so that name must equal this key.
	/// </summary>
	private Dictionary<string, ItemGiftObj> m_ItemGiftObjs = new Dictionary<string, ItemGiftObj>();

	private C2M_InjectEquipBuff.WayToDraw m_Way = C2M_InjectEquipBuff.WayToDraw.RECYCLING_POINT;

	/// <summary>
	/// Keeps items whose item data has cType 22 and whose buff item type equals cEquipType. The
	/// SortedList orders them by unique ID, so the grid and the default selection follow ascending
	/// ID; its Add throws if two items share an ID.
	/// </summary>
	public void SetData(DB_HERO_DATA cHeroDBData, byte cEquipType)
	{
		m_HeroDBData = cHeroDBData;
		UIEventListener.Get(m_SendOneButton).onClick = ClickSendOne;
		SortedList<long, DB_ITEM_DATA> sortedList = new SortedList<long, DB_ITEM_DATA>();
		foreach (DB_ITEM_DATA itemDBData in GData.PlayerParams.m_ItemDatas.Values)
		{
			_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemDBData.uXID);
			if (data != null && data.cType == 22 && itemDBData.aBuffdata.cItemType == cEquipType)
			{
				sortedList.Add(itemDBData.lUniqID, itemDBData);
			}
		}
		// With nothing to list, an alert is shown and the back-key handler runs, leaving m_Target
		// unset.
		if (sortedList.Count <= 0)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9952u));
			BackKeys.self.PlayBackFunc();
			return;
		}
		foreach (KeyValuePair<long, DB_ITEM_DATA> item in sortedList)
		{
			string text = item.Key.ToString();
			ItemGiftObj itemGiftObj = ItemGiftObj.Create(m_Grid.transform, new Vector3(0f, 0f, -5f), text, item.Value, null, ClickItem, bSkill: true);
			m_ItemGiftObjs.Add(text, itemGiftObj);
		}
		// Scroll arrows appear only with more than 8 entries: 9 items show both, 8 show neither.
		m_TopArrowSignObj.SetActive(m_ItemGiftObjs.Count > 8);
		m_BottomArrowSignObj.SetActive(m_ItemGiftObjs.Count > 8);
		KeyValuePair<string, ItemGiftObj> keyValuePair = m_ItemGiftObjs.First();
		m_Target = keyValuePair.Value;
		m_Target.Select();
		m_ItemName.text = m_Target.m_ItemData.pName;
		string target = string.Empty;
		_BUFFDATA_ buffData = ToPartBuffData(m_Target.m_ItemDBData.aBuffdata, out target);
		m_ItemDetail.text = TransData.GetSkill_BuffTip(buffData, m_Target.m_ItemDBData.aBuffdata.fProb, target, 0, 0, 0, string.Empty);
		m_Grid.repositionNow = true;
	}

	private void ClickSendOne(GameObject Obj)
	{
		byte cGroup = m_Target.m_ItemDBData.aBuffdata.cGroup;
		// Groups count from 1 while the shop data list counts from 0, so group 1 reads entry 0.
		uint price = DrawEquipBuffWnd.m_Self.m_RecyclingShopDatas[cGroup - 1].uShopProductPrice;
		string message = string.Empty;
		string text = m_ItemName.text;
		message = string.Format(_STRINGDATA_.GetString(9922u), text, price) + "\n\n" + _STRINGDATA_.GetString(9923u) + "\n\n" + _STRINGDATA_.GetString(9924u);
		// Points are checked before the confirmation, so a player with too few points never sees
		// the yes/no box.
		if (GData.PlayerParams.m_SelfData.nRecyclingPoint < (int)price)
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9950u));
			return;
		}
		m_Way = C2M_InjectEquipBuff.WayToDraw.RECYCLING_POINT;
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), message, ConfirmToInjectSkill);
	}

	private void ConfirmToInjectSkill()
	{
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_InjectEquipBuff
		{
			cType = DrawEquipBuffWnd.m_Self.cEquipType,
			cWayToDraw = (byte)m_Way,
			lHeroUniqueID = m_HeroDBData.lUniqID,
			lItemUniqueID = m_Target.m_ItemDBData.lUniqID
		});
		DrawEquipBuffWnd.m_Self.m_Anim.gameObject.SetActive(true);
		DrawEquipBuffWnd.m_Self.m_AnimBlack.gameObject.SetActive(true);
		DrawEquipBuffWnd.m_Self.m_Anim.loop = false;
		DrawEquipBuffWnd.m_Self.m_AnimBlack.GetComponent<TweenAlpha>().Reset();
		DrawEquipBuffWnd.m_Self.m_AnimBlack.GetComponent<TweenAlpha>().Play(forward: true);
		DrawEquipBuffWnd.m_Self.m_Anim.Play();
		// The coroutine runs on this component, so it stops if this window's object is deactivated
		// or destroyed.
		StartCoroutine(DrawEquipBuffWnd.m_Self.PlayDrawBuff());
	}

	private void ClickItem(ItemGiftObj Obj)
	{
		m_Target.CancelSelect();
		m_Target = m_ItemGiftObjs[Obj.name];
		m_Target.Select();
		m_ItemName.text = m_Target.m_ItemData.pName;
		string target = string.Empty;
		_BUFFDATA_ buffData = ToPartBuffData(m_Target.m_ItemDBData.aBuffdata, out target);
		m_ItemDetail.text = TransData.GetSkill_BuffTip(buffData, m_Target.m_ItemDBData.aBuffdata.fProb, target, 0, 0, 0, string.Empty);
	}

	/// <summary>
	/// Returns null for null data, with target left empty. cItemType 2 yields a non-debuff with
	/// string 4411 as target, and 1 a debuff with string 4413; other values keep the defaults and
	/// an empty target.
	/// </summary>
	public _BUFFDATA_ ToPartBuffData(DB_EQUIP_BUFF_DATA data, out string target)
	{
		target = string.Empty;
		if (data == null)
		{
			return null;
		}
		_BUFFDATA_ buffData = new _BUFFDATA_();
		buffData.cBuffType = data.cBufftype;
		// Buff types flagged by ScaleMustNoDecimal store the scale as a flat addition, and all
		// others as a scale factor.
		if (_DRAWEQUIPBUFF_.ScaleMustNoDecimal(buffData.cBuffType))
		{
			buffData.fBuffAdd = data.fScale;
		}
		else
		{
			buffData.fBuffScale = data.fScale;
		}
		buffData.nBuffDur = data.nDuring;
		switch (data.cItemType)
		{
		case 2:
			buffData.cDebuff = 0;
			target = _STRINGDATA_.GetString(4411u);
			break;
		case 1:
			buffData.cDebuff = 1;
			target = _STRINGDATA_.GetString(4413u);
			break;
		default:
			break;
		}
		return buffData;
	}
}
