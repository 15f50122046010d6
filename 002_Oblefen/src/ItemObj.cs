/*
 * Builds and drives one inventory item cell. Create loads the ItemObj prefab, parents and
 * positions it, and looks up the static _ITEMDATA_ for the DB record's uXID. It fills icon, count
 * and rank through SetData, then destroys the new label, star, rank, like marker and drop button
 * when the item's type and the flags do not call for them. Clicks on the background reach the
 * caller's ClickItem delegate. The drop button opens an ItemDropWnd for the same item, and Select,
 * CancelSelect, SelectNum and UpdateData restyle the cell afterwards.
 */
using System;
using System.Linq;

using UnityEngine;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ItemObj : MonoBehaviour 
{
    public delegate void ClickItem(ItemObj ItemObj);

    public UISprite m_Bg;                                // 图标背景
    public UISprite m_NumBg;                             // 数量背景
    public UISprite m_Icon;                              // 图标
    public UISprite m_Star;                              // 星
    public UISprite m_Like;                              // 喜好
    public UILabel m_ItemNum;                            // 数量
    public UILabel m_NewLabel;                           // new
    public UILabel m_ItemRank;                           // 等阶
    public _ITEMDATA_ m_ItemData;                        // 道具数据

    public DB_ITEM_DATA m_ItemDBData;                    // DB物品数据
    public ClickItem m_ClickItem;                        // 回调函数
    public BoxCollider m_ItemDropBtn;                    // 掉落按钮

    /// <summary>
    /// Only SelectNum writes this and only GetSelectNum reads it; UpdateData leaves it unchanged.
    /// </summary>
    private int m_SelectNum = 0;                         // 选择数量

    #region
    //###################Interface

    /// <summary>
    /// 创建物品对象
    /// </summary>
    public static ItemObj Create(Transform Parent, Vector3 Pos, DB_ITEM_DATA ItemData, ClickItem ClickItem, uint[] likeItems=null, bool bShowDrop = false, bool bSortByRank = false ) 
    {
        ItemObj component = GData.dataLoadManager.LoadObject("ItemObj", "ResGUI/ItemWnd/").GetComponent<ItemObj>();
        component.transform.parent = Parent;
        component.transform.localPosition = Pos;
        component.m_ItemDBData = ItemData;
        component.m_ClickItem = ClickItem;
        // Every step below reads m_ItemData, so ItemData.uXID must exist in the item table.
        component.m_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ItemData.uXID);
        // With bSortByRank the name becomes uint.MaxValue minus the rank, so higher ranks give
        // smaller strings of equal length: rank 5 gives 4294967290 and rank 3 gives 4294967292.
        component.name = bSortByRank ? (uint.MaxValue - component.m_ItemData.cRank).ToString() : ItemData.uXID.ToString();
        UIEventListener.Get(component.m_Bg.gameObject).onClick = new UIEventListener.VoidDelegate(component.ClickItemObj);    
        NGUITools.SetActive(component.gameObject, true);
        // SetData runs before the destroys below because it writes m_ItemRank and, given
        // likeItems, toggles m_Like; both objects may be removed right after.
        if (likeItems == null)
        {
            component.SetData();
        }
        else
        {
            component.SetData(likeItems);
        }
        // The new label survives only for the type codes listed here; any other type loses it.
        if (component.m_NewLabel != null && component.m_ItemData.cType != 3 &&                                               // 消耗物品
            component.m_ItemData.cType != 6 && component.m_ItemData.cType != 4 && component.m_ItemData.cType != 5 &&
            component.m_ItemData.cType != 13 && component.m_ItemData.cType != 20 && component.m_ItemData.cType != 21 &&      // 消耗物品
            component.m_ItemData.cType != 23 && component.m_ItemData.cType != 24 ) 
        {
            GameObject.DestroyImmediate(component.m_NewLabel.gameObject);        
        }
        // Star and rank stay for types 2, 14, 11, 10 and 9, or for any type when bSortByRank is
        // set.
        if (component.m_Star != null && component.m_ItemRank != null && component.m_ItemData.cType != 2 && component.m_ItemData.cType != 14 &&     // 装备
            component.m_ItemData.cType != 11 && component.m_ItemData.cType != 10 && component.m_ItemData.cType != 9 && !bSortByRank)              // 宝箱
        {
            GameObject.DestroyImmediate(component.m_Star.gameObject);
            GameObject.DestroyImmediate(component.m_ItemRank.gameObject);
        }
        // && binds before ||, so the like marker is always destroyed when likeItems is null, and
        // otherwise only for types outside 15 to 19 whose iGoodPoint is 0 or less.
        if (component.m_Like != null && component.m_ItemData.cType != 15 && component.m_ItemData.cType != 16 &&     // 经验物品
            component.m_ItemData.cType != 17 && component.m_ItemData.cType != 18 && component.m_ItemData.cType != 19 && 
            component.m_ItemData.iGoodPoint <= 0  || likeItems == null)            
        {
            GameObject.DestroyImmediate(component.m_Like.gameObject);
        }
        // The drop button is wired only when the item has at least one drop map and bShowDrop is
        // true; otherwise it is destroyed.
        if ( component.m_ItemData.cDropMap.Count > 0 && bShowDrop) 
        {
            UIEventListener.Get( component.m_ItemDropBtn.gameObject ).onClick = new UIEventListener.VoidDelegate(component.ClickItemDropObj);
        }
        else 
        {
            GameObject.DestroyImmediate(component.m_ItemDropBtn.gameObject);
        }
        return component;
    }

    /// <summary>
    /// 点击图标
    /// </summary>
    private void ClickItemObj(GameObject Obj)
    {
        if (m_ClickItem != null)
        {
            m_ClickItem(this);
        }
    }

    /// <summary>
    /// 点击掉落按钮
    /// </summary>
    private void ClickItemDropObj(GameObject Obj) 
    {
        Vector3 localPos = Vector3.zero;
        localPos.z = base.gameObject.transform.localPosition.z;
        // The drop window is parented five transform levels above this cell, at x and y zero with
        // the cell's own z.
        ItemDropWnd dropWnd = ItemDropWnd.Create(base.gameObject.transform.parent.parent.parent.parent.parent, localPos);
        dropWnd.Init();
        dropWnd.SetData(m_ItemData);
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    public void SetData() 
    {
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath, null, null);
        m_ItemNum.text = "X" + m_ItemDBData.uNum;
        m_ItemRank.text = m_ItemData.cRank.ToString();
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    public void SetData(uint[] likeItems) 
    {
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath, null, null);
        m_ItemNum.text = "X" + m_ItemDBData.uNum;
        m_ItemRank.text = m_ItemData.cRank.ToString();
        // The like marker shows only when this record's uXID appears in likeItems.
        m_Like.gameObject.SetActive(likeItems.Contains(m_ItemDBData.uXID));
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    public void UpdateData(DB_ITEM_DATA ItemData) 
    {
        // Only the record and the count text change, and the text returns to the X form even if
        // SelectNum had shown a fraction.
        m_ItemDBData = ItemData;
        m_ItemNum.text =  "X" +  m_ItemDBData.uNum;
    }

    /// <summary>
    /// 选中
    /// </summary>
    public void Select()
    {
        m_Bg.spriteName = "bg_item_icon_p";
    }

    /// <summary>
    /// 取消选中
    /// </summary>
    public void CancelSelect()
    {
        m_Bg.spriteName = "bg_item_icon";
    }

    /// <summary>
    /// 选中数量
    /// </summary>
    public void SelectNum(int nNum)
    {
        m_SelectNum = nNum;
        // Zero shows a plain fraction such as 0/5; any other count is wrapped in NGUI's green
        // colour tag, so 2 of 5 reads [00FF00]2[-]/5.
        if (0 == m_SelectNum)
        {
            m_ItemNum.text = String.Format("{0}/{1}", m_SelectNum, m_ItemDBData.uNum);
        }
        else
        {
            m_ItemNum.text = String.Format("[00FF00]{0}[-]/{1}", m_SelectNum, m_ItemDBData.uNum);
        }
    }

    /// <summary>
    /// 获得选中数量
    /// </summary>
    public int GetSelectNum()
    {
        return m_SelectNum;
    }

    #endregion
}
