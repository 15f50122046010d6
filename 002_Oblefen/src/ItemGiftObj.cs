/*
 * Builds one clickable cell in a gift item list. Create loads the prefab, fills it from a
 * DB_ITEM_DATA and its item config, marks liked items, and routes background clicks to the
 * supplied delegate with the cell itself. Select and CancelSelect swap the background sprite to
 * show selection.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ItemGiftObj : MonoBehaviour {

	public UISprite m_Bg;

	public UISprite m_Icon;

    public GameObject m_Like;

    public UILabel m_ItemNum;
	
    public DB_ITEM_DATA m_ItemDBData;

    public _ITEMDATA_ m_ItemData;

    public delegate void ClickItem(ItemGiftObj r_ItemObj);

	public ClickItem m_ClickItem;

    /// <summary>
    /// bSkill hides the like marker regardless of likeItems; a null likeItems also hides it.
    /// </summary>
    public static ItemGiftObj Create(Transform Parent, Vector3 Pos, string sObjectName, DB_ITEM_DATA cItemData, List<uint> likeItems, ClickItem dClickItem, bool bSkill = false)
    {
        ItemGiftObj t_ItemNode = GData.dataLoadManager.LoadObject("ItemGiftObj", "ResGUI/HeroWnd/").GetComponent<ItemGiftObj>();
        t_ItemNode.transform.parent = Parent;
        t_ItemNode.transform.localPosition = Pos;
        // Assignment with = replaces any earlier click handler on the background.
        UIEventListener.Get(t_ItemNode.m_Bg.gameObject).onClick = t_ItemNode.ClickItemObj;
        NGUITools.SetActive(t_ItemNode.gameObject, true);
        t_ItemNode.name = sObjectName;
        t_ItemNode.m_ItemDBData = cItemData;
        t_ItemNode.m_ClickItem = dClickItem;
        // The item config must exist, since the like check and the icon load dereference it.
        t_ItemNode.m_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(cItemData.uXID);
        if (!bSkill)
        {
            t_ItemNode.m_Like.SetActive(likeItems != null && likeItems.Contains(t_ItemNode.m_ItemData.id));
        }
        else
        {
            t_ItemNode.m_Like.SetActive(false);
        }
        t_ItemNode.m_ItemNum.text = "x" + cItemData.uNum;

        t_ItemNode.m_Icon.LoadAndSetIconExbyItemIcon(t_ItemNode.m_ItemData.pIcon, t_ItemNode.m_ItemData.pPath, null, null);

        return t_ItemNode;
    }

    public void ClickItemObj(GameObject Obj)
    {
        if (m_ClickItem != null)
        {
            // Passing the cell itself lets the listener call Select or CancelSelect on it.
            m_ClickItem(this);
        }
    }

    public void Select()
    {
        m_Bg.spriteName = "bg_item_icon_p";
    }

    public void CancelSelect()
    {
        m_Bg.spriteName = "bg_item_icon";
    }
}
