/*
 * Shows up to ITEMLIST_LANGHT item slots, each with a button, an icon and a name. SetData stores
 * the id list and fills the slots in order. Clicking a slot looks up the id at that button's
 * index. A type 6 item opens a hero tip built from a placeholder hero record, and any other item
 * opens the normal item tip. ObjShow calls Init, so SetData must follow it or the slots end up
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ItemListWnd : GeneralWnd<ItemListWnd> {

    /// <summary>
    /// Slot count; Init and SetData index all three arrays up to this value, so each array needs at
    /// least this many entries.
    /// </summary>
    public int ITEMLIST_LANGHT = 6;
    public UILabel m_TitleLabel;
    public UIButton[] m_OddsItemBtn;
    public UISprite[] m_OddsItemIcon;
    public UILabel[] m_OddsItemLabel;

    public BoxCollider m_BlockBtn;

    /// <summary>
    /// Kept so that a clicked button can be mapped back to its item id by its index.
    /// </summary>
    private List<uint> m_ItemXIDList;

    private bool m_bShow;

    /// <summary>
    /// Each icon's original scale, captured on the first fill before any slot is rescaled.
    /// </summary>
    private Vector3[] m_IconScale;

	// Use this for initialization
	void Start () 
    {
        foreach (UIButton Obj in m_OddsItemBtn)
        {
            // Every slot button shares one handler, which tells the slots apart by button index.
            UIEventListener.Get(Obj.gameObject).onClick += ClickOddsItemBtn;
        }

        // Clicking the blocking collider runs the back-key handler.
        UIEventListener.Get(m_BlockBtn.gameObject).onClick = BackKeys.self.PlayBack;
	}

    public static ItemListWnd Create(Transform Parent, Vector3 Pos)
    {

        ItemListWnd Wnd = GeneralWnd<ItemListWnd>.Create("ItemListWnd", "ResGUI/ItemWnd/", false);
        Wnd.transform.parent = Parent;
        Wnd.transform.localPosition = Pos;

        return Wnd as ItemListWnd;
    }

    public void Init() 
    {
        m_TitleLabel.text = string.Empty;
        for (int Index = 0; Index < ITEMLIST_LANGHT; Index++)
        {
            m_OddsItemBtn[Index].gameObject.SetActive(false);
            m_OddsItemIcon[Index].gameObject.SetActive(false);
            m_OddsItemLabel[Index].text = string.Empty;
        }
    }

    public void ObjShow()
    {
        // Flips the current visibility.
        ObjShow(!m_bShow);
    }

    public void ObjShow(bool bState)
    {
        m_bShow = bState;
        this.gameObject.SetActive(m_bShow);
        // Init runs on every show or hide, clearing the title and all slots.
        Init();
    }

    public void SetData(List<uint> cItemXIDList)
    {
        m_ItemXIDList = cItemXIDList;

        // Only the first ITEMLIST_LANGHT ids are shown: 8 ids with 6 slots fill slots 0 to 5, and
        // an id of 0 leaves its slot hidden.
        int Nums = m_ItemXIDList.Count > ITEMLIST_LANGHT ? ITEMLIST_LANGHT : m_ItemXIDList.Count;
        for (int Index = 0; Index < Nums; Index++)
        {
            if (m_ItemXIDList != null && m_ItemXIDList[Index] > 0)
            {
                SetItemDat(m_ItemXIDList[Index], Index);
            }
        }
    }

    public void SetTitleLabel(string sTitle)
    {
        m_TitleLabel.text = sTitle;
    }

    /// <summary>
    /// An id with no item data leaves the slot hidden, as Init left it.
    /// </summary>
    public void SetItemDat(uint ItemXID, int nIndex)
    {
        _ITEMDATA_ Dat = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ItemXID);
        if (Dat != null)
        {
            m_OddsItemBtn[nIndex].gameObject.SetActive(true);
            m_OddsItemIcon[nIndex].gameObject.SetActive(true);
            if (m_IconScale == null)
            {
                m_IconScale = new Vector3[m_OddsItemIcon.Length];
                for (int i = 0; i < m_OddsItemIcon.Length; i++)
                {
                    m_IconScale[i] = m_OddsItemIcon[i].gameObject.transform.localScale;
                }
            }
            // Type 6 items use a hero picture. The special item's first nItem entry gives the
            // hero, and the hero's uPicid gives the group whose ball path frames the icon. The
            // icon is shrunk to 0.8 in x and y.
            if (Dat.cType == 6)
            {
                _SPECIALITEMDATA_ sitem = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)Dat.nSPVal);
                _HERODATA_ herodat = _GAMEDATA_<uint, _HERODATA_>.GetData((uint)sitem.nItem[0]);
                _HEROGROUPDATA_ GroupDat = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(herodat.uPicid);
                string file = GData.PlayerParams.GetGroupCharaPic(herodat.id);
                m_OddsItemIcon[nIndex].LoadAndSetIconExbyMercBall(file, GroupDat.pBallPath);
                Vector3 defalutScale = m_IconScale[nIndex];
                // The scale is taken from the slot's original scale, so filling the same slot again
                // gives the same size.
                m_OddsItemIcon[nIndex].gameObject.transform.localScale = new Vector3(defalutScale.x*0.8f,defalutScale.y*0.8f,defalutScale.z);
            }
            else
            {
                // Restores the original scale, since this slot may have held a shrunken type 6
                // icon before.
                m_OddsItemIcon[nIndex].gameObject.transform.localScale = m_IconScale[nIndex];
                m_OddsItemIcon[nIndex].LoadAndSetIconExbyItemIcon(Dat.pIcon,Dat.pPath);
            }
            m_OddsItemLabel[nIndex].text = Dat.pName;
        }
    }

    //*******************************
    //列表Item按钮点击
    //*******************************
    private void ClickOddsItemBtn(GameObject go)
    {
        // The button's position in m_OddsItemBtn is also the index of its id in m_ItemXIDList.
        UIButton btn = go.GetComponent<UIButton>();
        ShowItemInfo(m_ItemXIDList[Array.IndexOf(m_OddsItemBtn, btn)]);
    }
    private void ShowItemInfo(uint itemID)
    {
        _ITEMDATA_ Item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemID);
        if (Item == null)
        {
            return;
        }

        // A type 6 item opens the hero tip for the hero in the special item's first nItem entry,
        // instead of the item tip.
        if (Item.cType == 6)
        {
            _SPECIALITEMDATA_ sitem = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)Item.nSPVal);
            FriendDataTip.Create(this.transform, new Vector3(0, 0, -1260));
            FriendDataTip.m_Self.m_infotype = FriendDataTip.INFOTYPE.HERO;
            FriendDataTip.m_Self.SetData(CreateFakeHero((uint)sitem.nItem[0]));
        }
        else
        {
            MainScreen.self.OpenItemTip(itemID);
        }
    }

    //*******************************
    //制作假的伙伴
    //*******************************
    private DB_HERO_DATA CreateFakeHero(uint uHeroID)
    {
        // Returns null if no hero template exists. Otherwise the record is level 1 with a new
        // unique id and the template's weapon and armor, and every experience, flag and
        // reinforcement field is zero.
        _HERODATA_ pData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
        if (pData == null)
        {
            return null;
        }
        DB_HERO_DATA HeroDat = new DB_HERO_DATA();
        HeroDat.lUniqID = Utility.lUnique; 
        HeroDat.nLevel = 1;
        HeroDat.lAccID = 0;
        HeroDat.lExp = 0;
        HeroDat.uFlag = 0;
        HeroDat.uXID = uHeroID;
        HeroDat.lDeleteTime = 0;
        HeroDat.uGP = 0;
        HeroDat.uWeapon = pData.uWeapon;
        HeroDat.uWReinHP = 0;
        HeroDat.uWReinATK = 0;
        HeroDat.uWReinDEF = 0;
        HeroDat.uWReinCRIT = 0;
        HeroDat.uArmor = pData.uArmor;
        HeroDat.uAReinHP = 0;
        HeroDat.uAReinATK = 0;
        HeroDat.uAReinDEF = 0;
        HeroDat.uAReinCRIT = 0;

        return HeroDat;
    }
}
