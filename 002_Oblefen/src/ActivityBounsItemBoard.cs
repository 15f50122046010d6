/*
 * Shows one reward board with up to five item icons and a claim button. Create loads the prefab
 * and wires the claim button to OnGetItemData, but only when a callback is given. SetData then
 * expands a special-item record into item ids, fills the icon slots and styles the board, and
 * ReSetType sets the claim state. OnGetItemData answers with an alert whenever the claimed stamp
 * is visible. Item icons open an item tip, and Start maps each clicked icon back to its id by slot
 * index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TELRELIN.GameData;

public class ActivityBounsItemBoard : MonoBehaviour
{
    public UISprite m_BoardBG;
    public UILabel m_BoardTitleLabel;
    public GameObject[] m_ItemsObj;
    public UISprite[] m_ItemsPic;
    public GameObject m_GetRewardBtn;
    public UISprite m_GetRewardBG;
    public UILabel m_GetRewardLabel;
    public UISprite m_GetRewardIsGetBG;
    public Int32 m_ReturnValue;

    /// <summary>
    /// SetData fills this list in slot order, so slot i of m_ItemsObj shows entry i. SetData only
    /// appends, so a second call adds its ids after the first set.
    /// </summary>
    public List<UInt32> m_ShowItemXID = new List<UInt32>();


    public GetItemDataDelegate GetItemData;
    public delegate void GetItemDataDelegate(Int32 id);


    void Start()
    {
        foreach (GameObject item in m_ItemsObj)
        {
            UIEventListener.Get(item).onClick += OnShowItemDetail;
        }
    }

    private void OnShowItemDetail(GameObject obj)
    {
        // Slots past the end of the list are hidden by SetData, so a clicked slot's index falls
        // within it.
        uint iteName = m_ShowItemXID[Array.IndexOf(m_ItemsObj, obj)];
        MainScreen.self.OpenItemTip(iteName);
    }

    public void OnGetItemData( GameObject Obj )
    {
        if (m_GetRewardIsGetBG.gameObject.activeSelf == true )
        {
            AlertWnd.Create( GData.m_MainPanel.transform, new Vector3( 0, 0, -1300 ), _STRINGDATA_.GetString(8925), null );
            return;
        }
        if ( GetItemData != null )
        {
            GetItemData( m_ReturnValue );
        }
    }


    public static ActivityBounsItemBoard Create( Transform parent, Vector3 pos, bool bType, string sTitle, UInt32 uItemXID, byte bGetType, Int32 iReturnValue, GetItemDataDelegate func = null )
    {
        ActivityBounsItemBoard Board = GData.dataLoadManager.LoadObject( "ActivityBonusItemBoard", "ResGUI/MapWnd/" ).GetComponent<ActivityBounsItemBoard>();

        Board.transform.parent = parent;
        Board.transform.localPosition = pos;
        Board.m_BoardTitleLabel.text = sTitle;
        Board.m_ReturnValue = iReturnValue;

        
        // Without a callback the claim button gets no click handler and does nothing when pressed.
        if ( func != null )
        {
            UIEventListener.Get( Board.m_GetRewardBtn ).onClick = new UIEventListener.VoidDelegate( Board.OnGetItemData );
            Board.GetItemData = func;
        }

        Board.m_GetRewardBtn.AddComponent<UIDragPanelContents>();

        foreach ( GameObject item in Board.m_ItemsObj )
        {
            item.AddComponent<UIDragPanelContents>();
        }
        
        NGUITools.SetActive( Board.gameObject, true );

        Board.SetData( bType, uItemXID, bGetType );
        

        return Board;
    }


    public void SetData( bool bType, UInt32 uItemXID, byte bGetType )
    {
        _SPECIALITEMDATA_ specialItem = _GAMEDATA_<uint,_SPECIALITEMDATA_>.GetData( uItemXID );
        if ( null == specialItem )
        {
            return;
        }
        // Ids are read until the first zero or negative entry, so nItem {101, 205, 0, 7} keeps
        // only 101 and 205.
        foreach ( int id in specialItem.nItem )
        {
            if ( id <= 0 )
            {
                break;
            }
            m_ShowItemXID.Add( ( uint )id );
        }

        // There are five fixed slots, and a slot with no id or no item data is hidden. When bType
        // is false, slots 3 and 4 are hidden as well. With four ids and bType false, slots 0 to 2
        // show icons, slot 3 is hidden by the type rule and slot 4 for lacking an id.
        for ( Int32 i = 0; i < 5; ++i )
        {
            if ( m_ShowItemXID.Count >= ( i + 1 ) )
            {
                _ITEMDATA_ item = _GAMEDATA_<uint,_ITEMDATA_>.GetData( m_ShowItemXID[i] );
                if ( item != null )
                {
                    m_ItemsPic[i].LoadAndSetIconExbyItemIcon( item.pIcon, item.pPath );
                }
                else
                {
                    m_ItemsObj[i].SetActive( false );
                }
            }
            else
            {
                m_ItemsObj[i].SetActive( false );
            }

            if ( !bType && i >= 3 )
            {
                m_ItemsObj[i].SetActive( false );
            }
        }
        

        // The bType layout hides the claim button and never calls ReSetType.
        if ( bType )
        {
            m_BoardTitleLabel.gameObject.transform.localScale = new Vector3( 28, 28, 1 );
            m_BoardBG.LoadAndSetIconExbyAtlas( "Item_list_BG_red","ui19" );
            m_GetRewardBtn.SetActive( false );
        }
        else
        {
            ReSetType( bGetType );
        }
    }

    public void ReSetType( byte bGetType )
    {
        // The stamp is turned on so its country-specific sprite loads, and the branches below hide
        // it again for states 0 and 1.
        m_GetRewardIsGetBG.gameObject.SetActive( true );

        if (GData.CheckCountry_JP())
        {
            m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("Hasget_JP", "uiWordForJP");
        }
        else if (GData.CheckCountry_TI())
        {
            m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("Hasget_TI", "uiWordForTI");
        }
        else
        {
            m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("HasGet", "uiWordForTW");
        }

        // State 0 draws a gray board with the off button. State 1 draws a gold board with the on
        // button. Any other value also keeps the claimed stamp, which makes OnGetItemData show the
        // alert instead of calling back.
        if (bGetType == 0)
        {
            m_BoardBG.LoadAndSetIconExbyAtlas( "Item_list_BG_gray","ui19" );
            m_GetRewardBG.spriteName = "Get_bonus_off";
            m_GetRewardLabel.color = Color.gray;
            m_GetRewardIsGetBG.gameObject.SetActive( false );
        }
        else if ( bGetType == 1 )
        {
            m_BoardBG.LoadAndSetIconExbyAtlas( "Item_list_BG_gold","ui19" );
            m_GetRewardBG.spriteName = "Get_bonus_on";
            m_GetRewardIsGetBG.gameObject.SetActive( false );
        }
        else
        {
            m_BoardBG.LoadAndSetIconExbyAtlas( "Item_list_BG_gold", "ui19" );
            m_GetRewardBG.spriteName = "Get_bonus_on";
        }
    }
}
