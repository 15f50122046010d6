/*
 * Builds one clickable reward tile for a scrollable activity list. Create loads the prefab, fills
 * the icon and point text from game data and wires a click on the whole tile to OnGetItemData. A
 * click then does one of two things: it shows an alert when the claimed marker is visible, or it
 * passes m_ReturnValue back through the GetItemData callback the caller supplied.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;

public class ActivityBonusItem : MonoBehaviour
{
    public UISprite m_ItemPic;
    public UILabel m_PointLabel;
    public GameObject m_IsGetItemPic;
    /// <summary>
    /// Value handed to the callback on click, so one handler can tell the tiles apart.
    /// </summary>
    public Int32 m_ReturnValue;

    public GetItemDataDelegate GetItemData;
    public delegate void GetItemDataDelegate(Int32 id);

    public void OnGetItemData( GameObject Obj )
    {
        if ( m_IsGetItemPic.activeSelf == true )
        {
            AlertWnd.Create( GData.m_MainPanel.transform, new Vector3( 0, 0, -1300 ), _STRINGDATA_.GetString(8925), null );
            return;
        }
        if ( GetItemData != null )
        {
            GetItemData( m_ReturnValue );
        }
    }


    public static ActivityBonusItem Create( Transform parent, Vector3 pos, Int32 iReturnValue, UInt32 xid
        , int point, bool isGet, bool canGet, GetItemDataDelegate func )
    {
        ActivityBonusItem Item = GData.dataLoadManager.LoadObject( "ActivityBonusItem", "ResGUI/MapWnd/" ).GetComponent<ActivityBonusItem>();

        Item.transform.parent = parent;
        Item.transform.localPosition = pos;
        
        Item.m_ReturnValue = iReturnValue;

        {
            _ITEMDATA_ item = _GAMEDATA_<uint,_ITEMDATA_>.GetData( xid );
            Item.m_ItemPic.LoadAndSetIconExbyItemIcon( item.pIcon, item.pPath );
            Item.m_PointLabel.text = string.Format( _STRINGDATA_.GetString(8922), point );
        }

        Item.GetItemData = func;
        UIEventListener.Get( Item.gameObject ).onClick = new UIEventListener.VoidDelegate( Item.OnGetItemData );
        Item.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive( Item.gameObject, true );
        Item.m_IsGetItemPic.SetActive( isGet );
        // Graying is visual only, because OnGetItemData checks just m_IsGetItemPic. A tile created
        // with canGet false still invokes the callback.
        if ( !canGet )
        {
            Item.m_ItemPic.color = Color.gray;
        }

        return Item;
    }
}
