/*
 * A selectable item icon used in the appoint lists. One Create overload takes an item ID directly;
 * the other takes equip buff spec data, maps it to a skill-ball item ID, and also keeps the spec
 * ID and its buff tip text. Both name the object after the item ID and load that item's icon. A
 * click on the background passes the object to the stored callback, and Select and CancelSelect
 * swap the background sprite to show the choice.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ItemAppointObj : GeneralWnd<ItemAppointObj>
{
    public delegate void ClickItem(ItemAppointObj ItemAppointObj);
    public ClickItem m_ClickItem;
    /// <summary>
    /// The item whose icon is shown; for spec data this is the skill-ball item that TransData
    /// returns.
    /// </summary>
    public uint m_ItemID;

	public UISprite m_Bg;
	public UISprite m_Icon;
	public uint m_SpecDataID;
	/// <summary>
	/// Buff tip text, filled only by the spec-data Create.
	/// </summary>
	public string m_SpecComment = string.Empty;

    void Start()
    {
		// Only the background takes clicks.
		UIEventListener.Get(m_Bg.gameObject).onClick = ClickItemObj;
    }

	public static ItemAppointObj Create(Transform Parent, Vector3 Pos, uint ItemData,ClickItem ClickItem)
    {
		ItemAppointObj newSkillObj = GData.dataLoadManager.LoadObject("ItemAppointObj", "ResGUI/ItemWnd/").GetComponent<ItemAppointObj>();

		newSkillObj.transform.parent = Parent;
		newSkillObj.transform.localPosition = Pos;
		newSkillObj.m_ClickItem = ClickItem;
		newSkillObj.m_ItemID = ItemData;
		newSkillObj.name = ItemData.ToString();
        NGUITools.SetActive(newSkillObj.gameObject, true);
		_ITEMDATA_ itemData = _GAMEDATA_<uint,_ITEMDATA_>.GetData(ItemData);
		newSkillObj.m_Icon.LoadAndSetIconExbyItemIcon(itemData.pIcon,itemData.pPath);

		return newSkillObj;
    }
	/// <summary>
	/// Creates the equip skill item obj.
	/// </summary>
	/// <returns>The equip skill item obj.</returns>
	/// <param name="Parent">Parent trans.</param>
	/// <param name="Pos">local position.</param>
	/// <param name="specData">equip buff spec data.</param>
	/// <param name="ClickItem">click callback.</param>
	public static ItemAppointObj Create(Transform Parent, Vector3 Pos, EQUIP_BUFF_SPEC_DATA specData,ClickItem ClickItem)
	{
		ItemAppointObj newSkillObj = GData.dataLoadManager.LoadObject("ItemAppointObj", "ResGUI/ItemWnd/").GetComponent<ItemAppointObj>();

		newSkillObj.transform.parent = Parent;
		newSkillObj.transform.localPosition = Pos;
		newSkillObj.m_ClickItem = ClickItem;
		newSkillObj.m_ItemID = TransData.GetSkillBallID(specData);
		newSkillObj.name = newSkillObj.m_ItemID.ToString();
		newSkillObj.m_SpecDataID = specData.uID;
		string partName = string.Empty;
		// The part name found from the item type goes into the tip text built on the next line.
		ToPartBuffData(specData,out partName);
		newSkillObj.m_SpecComment = TransData.GetSkill_BuffTip(specData,partName,string.Empty);
		NGUITools.SetActive(newSkillObj.gameObject, true);
		_ITEMDATA_ itemData = _GAMEDATA_<uint,_ITEMDATA_>.GetData(newSkillObj.m_ItemID);
		newSkillObj.m_Icon.LoadAndSetIconExbyItemIcon(itemData.pIcon,itemData.pPath);
		return newSkillObj;
	}

    void ClickItemObj(GameObject Obj)
    {
        // With no callback set, a click does nothing.
        if (m_ClickItem != null)
            m_ClickItem(this);
    }

	public void Select()
	{
		// The "_p" sprite marks the selected state; CancelSelect puts back the plain one.
		m_Bg.spriteName = "bg_item_icon_p";
	}

	public void CancelSelect()
	{
		m_Bg.spriteName = "bg_item_icon";
	}

	/// <summary>
	/// Gives the target of the buff, as the other windows word it: one enemy for a weapon's, self
	/// for an armor's; null data or any other type gives an empty string.
	/// </summary>
	public static void ToPartBuffData(EQUIP_BUFF_SPEC_DATA data,out string target)
	{
		// Set before the null check so that the out value is assigned on every return.
		target = string.Empty;
		if(data == null) 
			return;
					switch (data.cItemType)
					{
						case (byte)C2M_EquipItem.EQUIPTYPE.WEAPON:
							target = _STRINGDATA_.GetString(4413);
							break;
						case (byte)C2M_EquipItem.EQUIPTYPE.ARMOR:
							target = _STRINGDATA_.GetString(4411);
							break;
						default:
							break;
					}

	}
}
