/*
 * Builds one reward board that shows up to five items from a _SPECIALITEMDATA_ entry, plus a claim
 * button. Create loads the prefab and adds UIDragPanelContents to the board, the button and each
 * item, so drags on them move the enclosing NGUI panel. Clone instead adds a second component to
 * an existing board that shares its widgets. SetData must run after either one to fill the icons
 * and pick the look: comment-title mode with the button hidden, or point-cost mode styled by
 * ReSetType. Every handler checks the component's own enabled flag.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using System.Collections.Generic;
public class BossFightBonusItemBoard : GeneralWnd<BossFightBonusItemBoard>
{
    public UISprite m_BoardBG;
    public UILabel m_BoardTitleLabel;
    public GameObject[] m_ItemsObj;
    public UISprite[] m_ItemsPic;
    public GameObject m_GetRewardBtn;
    public UISprite m_GetRewardBG;
    public UILabel m_GetRewardLabel;
    public UISprite m_GetRewardIsGetBG;

    /// <summary>
    /// pName is parsed as the point cost in OnGetItem and is also formatted into the title, and
    /// nItem lists the item IDs to show.
    /// </summary>
    public _SPECIALITEMDATA_ m_SpecialItemData;
    public Vector3 m_Center;
    public GameObject m_SelfObj;

    public bool bShowGetBtn = false;
    /// <summary>
    /// 0 means grey and unclaimable, 1 means gold and claimable, and any other value means gold
    /// with the already-got stamp.
    /// </summary>
    public byte bGetType = 0;


    /// <summary>
    /// Matches m_ItemsObj slot by slot, and OnShowItemDetail turns a clicked object's index into
    /// its ID.
    /// </summary>
    private List<uint> m_ShowItemXID = new List<uint>();

    void Start()
    {
        // Each component on the GameObject registers its own handlers here, including one added by
        // Clone.
        UIEventListener.Get(m_GetRewardBtn).onClick += OnGetItem;
        foreach (var item in m_ItemsObj)
        {
            UIEventListener.Get(item).onClick += OnShowItemDetail;
        }
    }

    void OnGetItem(GameObject obj)
    {
        if (enabled)
        {
            // pName must hold a decimal integer, or Convert.ToInt32 throws. If it is "300" and the
            // player has 250 points, the alert appears and nothing is sent.
            if (System.Convert.ToInt32(m_SpecialItemData.pName) > GData.PlayerParams.m_DBBossFightData.iPoint)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9022));
                return;
            }
            // Other types pass the point check but send nothing.
            if (this.bGetType == 1)
            {
                TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightAccItem pack = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightAccItem();
                pack.ItemID = m_SpecialItemData.id;
                NetworkTask.PostPacket(pack);
            }

        }
    }

    void OnShowItemDetail(GameObject obj)
    {
        if (enabled)
        {
            // Slots past the ID list are hidden by SetData. A slot hidden for missing item data
            // still keeps its ID, so indices stay aligned.
            MainScreen.self.OpenItemTip(m_ShowItemXID[System.Array.IndexOf(m_ItemsObj, obj)]);
        }
    }

    public static BossFightBonusItemBoard Create(Transform Parent, Vector3 Pos, _SPECIALITEMDATA_ cItemData, bool showBtn, byte GetType)
    {
        BossFightBonusItemBoard _wnd = GData.dataLoadManager.LoadObject("BossFightBonusItemBoard", "ResGUI/BossFightWnd/").GetComponent<BossFightBonusItemBoard>();
        _wnd.transform.parent = Parent;
        _wnd.transform.localPosition = Pos;
        _wnd.m_Center = Pos;
        _wnd.m_SelfObj.AddComponent<UIDragPanelContents>();
        _wnd.m_GetRewardBtn.AddComponent<UIDragPanelContents>();
        foreach (var item in _wnd.m_ItemsObj)
        {
            item.AddComponent<UIDragPanelContents>();
        }
        _wnd.m_SpecialItemData = cItemData;
        _wnd.bShowGetBtn = showBtn;
        _wnd.bGetType = GetType;
        NGUITools.SetActive(_wnd.gameObject, true);
        return _wnd;
    }

    /// <summary>
    /// Both components share the same widget references. No drag components are added, the board is
    /// not activated, and m_ShowItemXID starts empty.
    /// </summary>
    public static BossFightBonusItemBoard Clone(BossFightBonusItemBoard src, Vector3 Pos, _SPECIALITEMDATA_ cItemData, bool showBtn, byte GetType)
    {
         BossFightBonusItemBoard _wnd = src.gameObject.AddComponent<BossFightBonusItemBoard>();
         _wnd.m_SelfObj = src.m_SelfObj;
         _wnd.m_BoardBG = src.m_BoardBG;
         _wnd.m_BoardTitleLabel = src.m_BoardTitleLabel;
         _wnd.m_ItemsObj = src.m_ItemsObj;
         _wnd.m_ItemsPic = src.m_ItemsPic;
         _wnd.m_GetRewardBtn = src.m_GetRewardBtn;
         _wnd.m_GetRewardBG = src.m_GetRewardBG;
         _wnd.m_GetRewardLabel = src.m_GetRewardLabel;
         _wnd.m_GetRewardIsGetBG = src.m_GetRewardIsGetBG;
         _wnd.m_SpecialItemData = cItemData;
         _wnd.bShowGetBtn = showBtn;
         _wnd.bGetType = GetType;
         _wnd.m_Center = Pos;
         return _wnd;
    }

    public void SetData()
    {
        if (enabled)
        {
            // IDs are appended, not replaced, so after a second call the first call's IDs still
            // fill the five visible slots.
            foreach (int itemXID in m_SpecialItemData.nItem)
            {
                m_ShowItemXID.Add((uint)itemXID);
            }
            // Exactly five slots, so m_ItemsObj and m_ItemsPic need at least five entries. With
            // three IDs, slots 0–2 show when item data exists, and slots 3–4 hide.
            for (int i = 0; i < 5; i++)
            {
                if (m_ShowItemXID.Count >= i + 1)
                {
                    _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ShowItemXID[i]);
                    if (itemData != null)
                    {
                        m_ItemsPic[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath);
                        m_ItemsObj[i].SetActive(true);
                    }
                    else
                    {
                        m_ItemsObj[i].SetActive(false);
                    }
                }
                else
                {
                    m_ItemsObj[i].SetActive(false);
                }
            }

            if (bShowGetBtn)
            {
                m_BoardTitleLabel.gameObject.transform.localScale = new Vector3(28, 28, 1);
                m_BoardTitleLabel.text = m_SpecialItemData.pComment;
                m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_red", "ui19");
                m_GetRewardBtn.SetActive(false);
            }
            else
            {
                m_BoardTitleLabel.text = string.Format(_STRINGDATA_.GetString(9313), m_SpecialItemData.pName);
                // Passing the field makes the board take its stored claim state.
                ReSetType(bGetType);
            }
        }
    }

    /// <summary>
    /// The parameter hides the field, so this restyles the board without changing bGetType, which
    /// OnGetItem still reads.
    /// </summary>
    public void ReSetType(byte bGetType)
    {
        if (!enabled)
            return;
        m_GetRewardIsGetBG.gameObject.SetActive(true);

        // The stamp sprite depends on the country, but types 0 and 1 hide it again.
        if (GData.CheckCountry_JP()) m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("Hasget_JP", "uiWordForJP");
        else if (GData.CheckCountry_TI()) m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("Hasget_TI", "uiWordForTI");
        else m_GetRewardIsGetBG.LoadAndSetIconExbyAtlas("HasGet", "uiWordForTW");
        if (bGetType == 0)
        {
            m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gray", "ui19");
            m_GetRewardBG.spriteName = "Get_bonus_off";
            m_GetRewardLabel.color = Color.gray;
            m_GetRewardIsGetBG.gameObject.SetActive(false);
        }
        else if (bGetType == 1)
        {
            m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gold", "ui19");
            m_GetRewardBG.spriteName = "Get_bonus_on";
            m_GetRewardLabel.color = new Color(0.98f, 0.94f, 0.5f);
            m_GetRewardIsGetBG.gameObject.SetActive(false);
        }
        else
        {
            m_BoardBG.LoadAndSetIconExbyAtlas("Item_list_BG_gold", "ui19");
            m_GetRewardLabel.color = new Color(0.98f, 0.94f, 0.5f);
            m_GetRewardBG.spriteName = "Get_bonus_on";
            m_GetRewardIsGetBG.gameObject.SetActive(true);
        }
    }
}
