/*
 * Item cell that is filled in two steps. Create or Clone only stores the DB record, callback and
 * position. SetData then wires the click, looks up the static _ITEMDATA_, and shows or hides the
 * new label, star and rank before filling icon, count and rank text. Unlike ItemObj, it toggles
 * these parts instead of destroying them, so a cell can be bound again to another record.
 */
using UnityEngine;

using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 新物品对象
/// </summary>
public class ItemObj_v2 : MonoBehaviour 
{
    public delegate void ClickItem(ItemObj_v2 ItemObj);

    public UISprite     m_Icon;                          // 图标
    public UISprite     m_Star;                          // 星
    public UILabel      m_ItemNum;                       // 数量
    public UILabel      m_NewLabel;                      // new
    public UILabel      m_ItemRank;                      // 等阶
    public _ITEMDATA_   m_ItemData;                      // 道具数据
    public DB_ITEM_DATA m_ItemDBData;
    public GameObject   m_ItemClickObj;                  // 点击图标
    public ClickItem    m_ClickItem;                     // 回调函数

    /// <summary>
    /// Holds the localPos passed to Create or Clone; Clone does not move the transform.
    /// </summary>
    [HideInInspector] public Vector3 m_Center;

    #region Public
    //###################Interface

    /// <summary>
    /// 创建物品对象
    /// </summary>
    public static ItemObj_v2 Create(Transform parentTrans, Vector3 localPos, DB_ITEM_DATA itemDBData, ClickItem clickItem ) 
    {
        ItemObj_v2 retItemObjv2 = GData.dataLoadManager.LoadObject("ItemObj_v2", "ResGUI/ItemWnd/").GetComponent<ItemObj_v2>();
        retItemObjv2.transform.parent = parentTrans;
        retItemObjv2.transform.localPosition = localPos;
        retItemObjv2.m_ItemDBData = itemDBData;
        retItemObjv2.m_Center = localPos;
        retItemObjv2.m_ClickItem = clickItem;
        // Create does not call SetData, so the click is not wired and nothing is drawn until the
        // caller does.
        retItemObjv2.m_ItemClickObj.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive(retItemObjv2.gameObject, true);
        return retItemObjv2;
    }

    /// <summary>
    /// 克隆ItemObjv2
    /// </summary>
    public static ItemObj_v2 Clone(ItemObj_v2 src,Vector3 localPos, DB_ITEM_DATA itemDBData, ClickItem clickItem) 
    {
        // Adds a second ItemObj_v2 to the source's own GameObject that shares all its widget
        // references; m_ItemData is not copied and comes from the next SetData.
        ItemObj_v2 retItemObjv2 = src.gameObject.AddComponent<ItemObj_v2>();
        retItemObjv2.m_Icon = src.m_Icon;
        retItemObjv2.m_Star = src.m_Star;
        retItemObjv2.m_ItemNum = src.m_ItemNum;
        retItemObjv2.m_NewLabel = src.m_NewLabel;
        retItemObjv2.m_ItemClickObj = src.m_ItemClickObj;
        retItemObjv2.m_ItemRank = src.m_ItemRank;
        retItemObjv2.m_ItemDBData = itemDBData;
        retItemObjv2.m_Center = localPos;
        retItemObjv2.m_ClickItem = clickItem;
        return retItemObjv2;
    }

    /// <summary>
    /// 设置图标数据
    /// </summary>
    public void SetData() 
    {
        // Assignment replaces any earlier handler, so when several components share this click
        // object only the one whose SetData ran last receives clicks.
        UIEventListener.Get(m_ItemClickObj.gameObject).onClick = new UIEventListener.VoidDelegate(ClickItemObj);
        _ITEMDATA_ ret = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ItemDBData.uXID);
        // An unknown uXID leaves the click wired but the previous item data and visuals unchanged.
        if (null == ret)
        {
            return;
        }
        m_ItemData =  ret;

        if (null != m_NewLabel && m_ItemData.cType != 3 &&                                                      // 消耗物品
            m_ItemData.cType != 6 && m_ItemData.cType != 4 && m_ItemData.cType != 5 && 
            m_ItemData.cType != 13 && m_ItemData.cType != 20 && m_ItemData.cType != 21 &&                       // 消耗物品
            m_ItemData.cType != 23 && m_ItemData.cType != 24 )
        {
                m_NewLabel.gameObject.SetActive(false);
        }
        else
        {
            m_NewLabel.gameObject.SetActive(true);
        }
        // Star and rank show only for types 2, 14, 11, 10 and 9.
        if (null != m_Star && null != m_ItemRank && m_ItemData.cType != 2 && m_ItemData.cType != 14 &&           // 装备
            m_ItemData.cType != 11 && m_ItemData.cType != 10 && m_ItemData.cType != 9 )                         // 宝箱                          
        {
                m_Star.gameObject.SetActive(false);
                m_ItemRank.gameObject.SetActive(false);
        }
        else
        {
            m_Star.gameObject.SetActive(true);
            m_ItemRank.gameObject.SetActive(true);
        }
        
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath, null, null);
        m_ItemNum.text = "X" + m_ItemDBData.uNum;
        m_ItemRank.text = m_ItemData.cRank.ToString();
    }

    /// <summary>
    /// 点击图标
    /// </summary>
    private void ClickItemObj(GameObject obj)
    {
        // A disabled component ignores clicks even while its handler is still registered.
        if (!enabled)
            return;

        if (null != m_ClickItem)
        {
            m_ClickItem(this);
        }
    }
    #endregion
}
