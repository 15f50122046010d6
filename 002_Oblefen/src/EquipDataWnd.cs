/*
 * Shows a tooltip window for one equipment item and lets the player sell that item's stack. One of
 * the SetData overloads fills the labels, icons and stat-light rows from the item and equipment
 * tables, sets the sell quantity and enables or disables the use and sell buttons. Selling goes
 * from the sell button through a yes/no alert to a C2M_SellItem packet, and
 * SellOrUseItemUpdateData re-reads the stack afterwards. PlayAnim fades the dark backdrop in or
 * out and sets whether the window's colliders take clicks.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
public class EquipDataWnd : GeneralWnd<EquipDataWnd>
{
    /// <summary>
    /// Holds the player's owned stack, including its uNum count and lUniqID. It is null when the
    /// window was filled from table data only, and that disables selling and using.
    /// </summary>
    public DB_ITEM_DATA m_ItemDBData            = null;
    /// <summary>
    /// Static item table row. Its nSPVal gives the key for the equipment row.
    /// </summary>
    public _ITEMDATA_ m_ItemData                = null;
    /// <summary>
    /// Equipment table row that supplies the type, attribute and stat caps.
    /// </summary>
    public _EQUIPDATA_ m_EquipData              = null;
    public UILabel m_ItemName                   = null;
    public UILabel m_PriceSingle                = null;
    public UILabel m_EquipType                  = null;
    public UISprite m_Icon                      = null;
    public UISprite m_HeroEquipType             = null;
    /// <summary>
    /// Index 0 holds the ATK lights, 1 DEF, 2 HP and 3 CRIT. Each entry pairs with the grid at the
    /// same index in m_HeroEquipStatusAreaGrid.
    /// </summary>
    public Transform[] m_HeroEquipStatusArea    = null;
    public UIGrid[] m_HeroEquipStatusAreaGrid   = null;
    public GameObject m_SellBtn                 = null;
    public UILabel m_SellBtnLabel               = null;
    public UISprite m_SellBtnSprite             = null;
    public GameObject m_UseBtn                  = null;
    public UILabel m_UseBtnLabel                = null;
    public UISprite m_UseBtnSprite              = null;
    public GameObject m_BackgroundClick         = null;
    public TweenAlpha m_BackBlackAlpha          = null;
    public UISprite m_BackBlack                 = null;
    /// <summary>
    /// SetData sets this to the whole stack count, so a sale always offers the full stack.
    /// </summary>
    private int m_nSellNum                      = 0;  //出售个数

    void Start()
    {
        // The background click goes through the back-key stack rather than closing the window
        // directly.
        UIEventListener.Get(m_SellBtn).onClick = IsSellItem;
        UIEventListener.Get(m_BackgroundClick).onClick = this.CloseWnd;
    }
    public static EquipDataWnd Create(Transform Parent, Vector3 Pos)
    {
        // Loads the window through the shared GeneralWnd loader. The caller only chooses its
        // parent and local position.
        EquipDataWnd But = GeneralWnd<EquipDataWnd>.Create("EquipDataWnd", "ResGUI/DataTipWnd/", false);
        But.transform.parent = Parent;
        But.transform.localPosition = Pos;
        NGUITools.SetActive(But.gameObject, true);
        return But;
    }
    /// <summary>
    /// Fills the window for an owned stack. Callers must run this before the sell button is
    /// pressed.
    /// </summary>
    public void SetData(DB_ITEM_DATA ItemDBData)
    {
        m_ItemDBData = ItemDBData;
        m_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ItemDBData.uXID);
        // The item row's nSPVal is used as the equipment table key.
        m_EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint)m_ItemData.nSPVal);
        //设置物品图标
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        //设置类型
        switch (m_EquipData.cType)
        {
            // Any other cType leaves the type label unchanged.
            case (byte)_EQUIPDATA_.Type.WEAPON:
                m_EquipType.text = _STRINGDATA_.GetString(1241);
                break;
            case (byte)_EQUIPDATA_.Type.ARMOR:
                m_EquipType.text = _STRINGDATA_.GetString(1274);
                break;
        }

        //设置英雄适合类型
        switch(m_EquipData.cAttrib)
	    {
	        // Any other cAttrib leaves the hero icon unchanged.
	        case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true);
                break;
            case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true);
                break;
            case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true);
                break;
	    }
        //设置物品名称
        m_ItemName.text = m_ItemData.pName;
        //设置英雄装备加成能力灯光
        for (int i = 0; i < m_HeroEquipStatusArea.Length; i++)
        {
            // Each area gets one light per point of its cap, so a uATKCap of 3 creates lights 0, 1
            // and 2 in area 0. Areas after index 3 get no lights.
            switch (i)
            {
                case 0:
                    for (uint j = 0; j < m_EquipData.uATKCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j);
                    }
                    // Reposition lays out the newly created lights in the area's grid.
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case 1:
                    for (uint j = 0; j < m_EquipData.uDEFCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case 2:
                    for (uint j = 0; j < m_EquipData.uHPCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case 3:
                    for (uint j = 0; j < m_EquipData.uCRITCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
            }
            m_HeroEquipStatusAreaGrid[i].Reposition();
        }

        // Shows the price of one unit. The total is worked out only in the sell prompt.
        m_PriceSingle.text = m_ItemData.nMoneyPrice.ToString();
        m_nSellNum = (int)m_ItemDBData.uNum;
        // The button states depend on m_ItemDBData and m_ItemData, so both must be assigned first.
        SetUseBtnType();
        SetSellBtnType();
    }
    /// <summary>
    /// Fills the window from table data only. The owned count comes from the player's inventory.
    /// </summary>
    public void SetData(_ITEMDATA_ itemData)
    {
        int nHaveNum = (int)(GData.PlayerParams.GetItemNum(itemData .id));
        // With no owned stack, both SetUseBtnType and SetSellBtnType turn their buttons off.
        m_ItemDBData = null;
        m_ItemData = itemData;
        m_EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint)m_ItemData.nSPVal);
        //设置物品图标
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        //设置类型
        switch (m_EquipData.cType)
        {
            case (byte)_EQUIPDATA_.Type.WEAPON:
                m_EquipType.text = _STRINGDATA_.GetString(1241);
                break;
            case (byte)_EQUIPDATA_.Type.ARMOR:
                m_EquipType.text = _STRINGDATA_.GetString(1274);
                break;
        }
        //设置英雄适合类型
        switch (m_EquipData.cAttrib)
        {
            case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true);
                break;
            case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true);
                break;
            case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
                m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true);
                break;
        }
        //设置物品名称
        m_ItemName.text = m_ItemData.pName;
        //设置英雄装备加成能力灯光
        for (int i = 0; i < m_HeroEquipStatusArea.Length; i++)
        {
            switch (i)
            {
                case 0:
                    for (uint j = 0; j < m_EquipData.uATKCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case 1:
                    for (uint j = 0; j < m_EquipData.uDEFCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case 2:
                    for (uint j = 0; j < m_EquipData.uHPCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case 3:
                    for (uint j = 0; j < m_EquipData.uCRITCap; j++)
                    {
                        StatusLight.Create(m_HeroEquipStatusArea[i], 0, j);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
            }
        }
        m_PriceSingle.text = m_ItemData.nMoneyPrice.ToString();
        m_nSellNum = nHaveNum;
        SetUseBtnType();
        SetSellBtnType();
    }
    /// <summary>
    /// Syncs the sell count after m_ItemDBData has been replaced with a fresh copy.
    /// </summary>
    private void SetData()
    {
        m_nSellNum = (int)m_ItemDBData.uNum;
    }

    /// <summary>
    /// Runs after a sell or use. It assumes m_ItemDBData is set, since it looks the stack up by its
    /// unique id.
    /// </summary>
    public void SellOrUseItemUpdateData()
    {
        // If the stack is still in the inventory, the window keeps the latest instance and count.
        if (GData.PlayerParams.m_ItemDatas.ContainsKey(m_ItemDBData.lUniqID))
        {
            m_ItemDBData = GData.PlayerParams.m_ItemDatas[m_ItemDBData.lUniqID];
            SetData();
        }
        else
        {
            // Once the stack is gone, the window leaves through the back-key stack and does not
            // refresh.
            MainScreen.self.m_BackKeys.PlayBack();
            return;
        }
    }

    //监测按钮状态
    private void SetUseBtnType()
    {
        // The use button needs an owned stack and an item row marked usable. Otherwise its
        // collider is off and it shows the cancel sprite.
        if (m_ItemDBData != null && m_ItemData.bCanUse)
        {            
            m_UseBtn.GetComponent<BoxCollider>().enabled = true;
            m_UseBtnSprite.spriteName = "confirm_btn";
        }
        else
        {
            m_UseBtn.GetComponent<BoxCollider>().enabled = false;
            m_UseBtnSprite.spriteName = "cancel_btn";
        }
    }
    private void SetSellBtnType()
    {
        // The sell button needs an owned stack with at least one unit.
        if (m_ItemDBData != null && m_ItemDBData.uNum > 0)
        {
            m_SellBtn.GetComponent<BoxCollider>().enabled = true;
            m_SellBtnSprite.spriteName = "confirm_btn";
        }
        else
        {
            m_SellBtn.GetComponent<BoxCollider>().enabled = false;
            m_SellBtnSprite.spriteName = "cancel_btn";
        }
    }
    /// <summary>
    /// Click handler for the background.
    /// </summary>
    public void CloseWnd(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack();
    }
    /// <summary>
    /// Starts the fade-out, which also turns off all child colliders.
    /// </summary>
    public void CloseWnd()
    {
        PlayAnim(false);
    }
    public void IsSellItem(GameObject Obj)
    {
        // Three guards: there must be something to sell, an owned stack, and at least m_nSellNum
        // units in that stack.
        if (m_nSellNum < 1)
        {
            return;
        }
        if (m_ItemDBData == null)
        {
            return;
        }
        if (m_ItemDBData.uNum < m_nSellNum)
        {
            return;
        }
        // Asks for confirmation using a format string from the string table, filled with the
        // count, the name and the total. For example, 3 units at a price of 50 show a total of
        // 150. SellItem runs only on confirmation.
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f),
            string.Format(_STRINGDATA_.GetString(4912),
                m_nSellNum,
                m_ItemData.pName,
                (m_nSellNum*m_ItemData.nMoneyPrice)),
            SellItem);
    }
    /// <summary>
    /// Confirmed-sale callback.
    /// </summary>
    private void SellItem()
    {
        if (GeneralWnd<ItemMenu>.m_Self != null)
        {
            // If the item menu is open, its current scroll offset is saved in m_FocusY before the
            // request goes out.
            GeneralWnd<ItemMenu>.m_Self.m_FocusY = GeneralWnd<ItemMenu>.m_Self.m_Grid.transform.parent.GetComponent<UIDraggablePanel>().panel.transform.localPosition.y;
        }
        // Asks the server to sell m_nSellNum units of the stack with this unique id.
        NetworkTask.PostPacket(new C2M_SellItem()
        {
            lItemUniqueID = m_ItemDBData.lUniqID,
            uSellNum = (uint)m_nSellNum
        });
    }

    /// <summary>
    /// Pass true to fade in and false to fade out and then tear down the window.
    /// </summary>
    public void PlayAnim(bool bForward)
    {
        if (m_BackBlackAlpha != null)
        {
            // Removes any earlier tween so only one tween drives the backdrop alpha.
            Destroy(m_BackBlackAlpha);
        }
        m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();
        // Includes inactive children, so clicks turn off during the fade-out and back on during
        // the fade-in.
        BoxCollider[] boxColiders = this.GetComponentsInChildren<BoxCollider>(true);
        foreach (BoxCollider boxColider in boxColiders)
        {
            if (boxColider != null)
            {
                boxColider.enabled = bForward;
            }
        }
        // Both directions take 0.2 seconds, between 0.5 and 1 alpha.
        if (bForward)
        {
            m_BackBlackAlpha.from = 0.5f;
            m_BackBlackAlpha.to = 1f;
            m_BackBlackAlpha.duration = .2f;
        }
        else
        {
            m_BackBlackAlpha.from = 1f;
            m_BackBlackAlpha.to = 0.5f;
            m_BackBlackAlpha.duration = .2f;
            // Only the fade-out calls DestroyWnd on this object when it finishes.
            m_BackBlackAlpha.eventReceiver = this.gameObject;
            m_BackBlackAlpha.callWhenFinished = "DestroyWnd";
        }
        m_BackBlackAlpha.Play();
    }
}
