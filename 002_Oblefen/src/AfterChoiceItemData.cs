/*
 * Item detail popup: AfterChoice.ClickItem passes a material's item row to SetData, which fills
 * the icon, name and comment. Tapping the background or m_btn1 hides AfterChoice's detail object,
 * and the drop button opens an ItemDropWnd for the same item.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.GameClient;
using Newtonsoft.Json;
using TELRELIN.GameData;
using System.IO;
using System.Text;

public class AfterChoiceItemData : GeneralWnd<AfterChoiceItemData>
{

    public UILabel m_ItemName;
    public UISprite m_Icon;
    public UILabel m_Comment;
    public _ITEMDATA_ m_ItemData = null;
    public GameObject m_btn1;

    public GameObject m_Bg;
    public GameObject m_ItemDropBtn;
    public bool m_CheckLimit;

    void Start()
    {
        if (m_btn1 != null)
        {
            // m_btn1 is optional; the other two buttons are wired unconditionally.
            UIEventListener.Get(m_btn1.gameObject).onClick += OnItemClick;
        }

        UIEventListener.Get(m_Bg.gameObject).onClick += CloseWnd;
        UIEventListener.Get(m_ItemDropBtn.gameObject).onClick += OpenItemDropWnd;
    }

    public void CloseWnd(GameObject obj)
    {
        GeneralWnd<AfterChoice>.m_Self.m_ItemData.SetActive(false);
    }

    void OpenItemDropWnd(GameObject obj)
    {
        Vector3 pos = Vector3.zero;
        // Puts the drop window 100 units lower in local z than this popup, then hides the
        // background and registers a back key for it.
        pos.z = gameObject.transform.localPosition.z - 100;
        ItemDropWnd itemdropwnd = ItemDropWnd.Create(GeneralWnd<AfterChoiceItemData>.m_Self.transform.parent, pos);
        itemdropwnd.Init();
        itemdropwnd.SetData(m_ItemData);
        GeneralWnd<AfterChoiceItemData>.m_Self.m_Bg.SetActive(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_DROP_WND);
    }


    public void SetData(_ITEMDATA_ itemDBData)
    {
        m_ItemData = itemDBData;
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        m_ItemName.text = m_ItemData.pName;
        m_Comment.text = m_ItemData.pComment;

    }

    void OnItemClick(GameObject obj)
    {
        // If AfterChoice has no detail object, an alert is shown; otherwise that object is hidden.
        if (GeneralWnd<AfterChoice>.m_Self.m_ItemData == null)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0,0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8707), null);
            
            return;
        }
        GeneralWnd<AfterChoice>.m_Self.m_ItemData.SetActive(false);

    }


}
