/*
 * Shows one gift box entry. SetData stores the gift record, takes the icon from item data for its
 * picture id (falling back to a fixed item when there is none), fills the time and content labels,
 * and keeps the callback. Start wires the receive button to hand the stored record back through
 * that callback. A click on the row itself opens the reader in the current gift box window and
 * registers that window for back-key handling.
 */
using UnityEngine;
using System;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GiftBoxObj : MonoBehaviour
{
    public UISprite m_ItemIcon;
    public UILabel m_GetTime;
    public UILabel m_Commont;
    public UILabel m_Number;

    public GameObject m_ReceiveBtn;
    public RetGiftIDDelegate RetGiftID;
    public delegate void RetGiftIDDelegate(DB_GIFTBOX_DATA id);

    public DB_GIFTBOX_DATA m_GiftData;

    void Start()
    {
        UIEventListener.Get(m_ReceiveBtn).onClick += ClickReceiveBtn;
        UIEventListener.Get(this.gameObject).onClick += ClickObj;
    }

    public void ClickReceiveBtn(GameObject Obj)
    {
        RetGiftID.Invoke(m_GiftData);
    }

    void ClickObj(GameObject obj)
    {
        if (GiftBoxWnd.m_Self != null)
        {
            GiftBoxWnd.m_Self.OpenGiftRead(m_GiftData);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.GIFT_BOX_WND, BackKeys.BackBtnType.NULL);
        }
    }

    public void SetData(DB_GIFTBOX_DATA giftData, RetGiftIDDelegate func)
    {
        m_GiftData = giftData;

        _ITEMDATA_ t_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_GiftData.uPicID);
        if (t_ItemData == null)
        {
            t_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(2503);
        }
        m_ItemIcon.LoadAndSetIconExbyItemIcon(t_ItemData.pIcon, t_ItemData.pPath);
        // lCTime is read as DateTime ticks and shown as month/day hour:minute.
        m_GetTime.text = new DateTime(giftData.lCTime).ToString("MM/dd HH:mm");
        m_Commont.text = giftData.pContent;

        RetGiftID = func;
    }
}
