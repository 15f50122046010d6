/*
 * Drives a combine window that switches among five screens: a main menu, an item list, a
 * hero-choice screen, a hero list and an after-choice screen. Category buttons set m_SelectType,
 * and ChoiceType filters the _COMBINEDATA_ table by that category into either a grid or a
 * one-column detail list. Clicking an entry stores m_ChoiceItemID and opens a CombineItemData
 * child window; the hero list lets the player pick a hero through a CombineHeroData window.
 * UpdateItemData and UpdateHero fill the after-choice screen, and CombineYes sends the chosen
 * item, hero and count to the server. All three scroll lists only create entries up front;
 * LateUpdate enables the ones inside the clip area and loads their data the first time they become
 * visible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols;
using System.Linq;
/// <summary>
/// Static access to the window goes through m_Self, inherited from GeneralWnd&lt;CombineWnd&gt;;
/// CombineTen and the hero-view code read state through it.
/// </summary>
public class CombineWnd : GeneralWnd<CombineWnd> {
    
    #region mainscreen
    /// <summary>
    /// Each value selects which child panels ChangeCombinType activates. CHOICEHERO and AFTERCHOICE
    /// share the m_CombineAfterChoice panel and differ only in which parts of it are shown.
    /// </summary>
    public enum CombineType : int
    {
        MAINSCREEN = 0,
        ITEMVIEW = 1,
        CHOICEHERO = 2,
        HEROVIEW = 3,
        AFTERCHOICE = 4,
    }
    public GameObject m_CombineItemView;
    public GameObject m_CombineMainScreen;
    public GameObject m_CombineAfterChoice;       
    public GameObject m_CombineHeroView;
    public GameObject m_RuleBtn;
    /// <summary>
    /// The screen last passed to ChangeCombinType.
    /// </summary>
    private CombineType m_CombineType;
    [HideInInspector]
    public uint m_ChoiceHeroID = 0;//hidden:搭配的英雄ID
    [HideInInspector]
    public uint m_ChoiceItemID = 0;//hidden:选择的物品ID
    [HideInInspector]
    public bool m_LimitItem = false;
    [HideInInspector]
    public bool m_CanDoOne = true;
    [HideInInspector]
    public bool m_CanDoTen = true;
    public UISprite m_PicMoonRabbit;
    public UISpriteAnimation m_AnimMoonRabbit;
    public GameObject m_HeromMoonRabbit;
    /// <summary>
    /// Hero group ID loaded in Start for the looping sprite animation on the main screen.
    /// </summary>
    public uint m_MoonRabbitID = 11077;
    public UIDraggablePanel m_ItemReset;
    public GameObject m_ItemListArea;

    [HideInInspector]
    public UnityEngine.GameObject[] m_ItemBtns   = new UnityEngine.GameObject[9];
    [HideInInspector]
    public UnityEngine.GameObject[] m_ItemChangeBtn  = new UnityEngine.GameObject[9];
    /// <summary>
    /// String-table IDs for the tip label, indexed by m_SelectType - 1. The nine entries line up
    /// with the nine buttons.
    /// </summary>
    private uint[] m_ItemType = new uint[9]{8603, 8642, 8644, 8643, 8606, 8608, 8605, 8607, 8611};
    /// <summary>
    /// Category value from 1 to 9, compared with each recipe's cType in ChoiceType.
    /// </summary>
    private byte m_SelectType;
    public GameObject m_CombineBtnList;
    public GameObject m_BlackBtn;
    public GameObject m_TipBtn;
    public UILabel m_TipLabel;
    /// <summary>
    /// Values run from 1 to 9 in button order, so a value equals its button index plus one. NULL is
    /// 10 and has no button.
    /// </summary>
    public enum SelectType:byte
    {
        SelectCONSUME_ITEM = 1,         /*消耗品*/
        SelectR_EQUIPMENT ,             /*R装备*/
        SelectG_EQUIPMENT ,             /*G装备*/
        SelectB_EQUIPMENT ,             /*B装备*/
        SelectTREASURE_BOX ,             /*宝箱*/
        SelectITEM ,                    /*道具*/
        SelectUPGRADE_ITEM,             //升级道具
        SelectSPECIAL_ITEM,             /*特殊道具*/
        SelectANOTHER,                  /*其他*/
        NULL,
    }
    public UISprite m_TitlePic;
    [HideInInspector]
    public ChoiceWndType m_ChoiceType;
    public enum ChoiceWndType : int
    {
        CHOICEHERO = 0,
        AFTERCHOICE = 1,
    }
    #endregion
    #region aftehchoice
    public UISpriteAnimation m_AniChoiceHero;
    public UISprite m_PicChoiceHero;
    public UISprite m_CombineOnePic;
    public UISprite m_CombineTenPic;
    public UISprite m_Icon;
    public UISprite m_BallPic;
    [HideInInspector]
    public UILabel[] m_LabelStatus;//hidden:hero生涯中的属性Label
    public UILabel m_ItemComment;
    public UILabel m_Dialog;
    public UILabel m_ItemTitle;
    public UIGrid m_Grid;
    public GameObject m_CharInfo;    
    public GameObject m_BtnInfo;
    public GameObject m_BtnChoice;
    public GameObject m_ItemObj;
    public GameObject m_ChoiceHeroObj;  
    public GameObject m_CloadChoiceHero;
    public GameObject m_CombineOne;
    public GameObject m_CombineTen;
    public GameObject m_ChangeBtn;
    public GameObject m_BtnArea;
    public UILabel m_CombineOdds;
    public UILabel m_CostTotal;
    public UILabel m_CostTotal10;
    public UILabel m_LimitHeroName;
    public UILabel m_AppointHeroName;
    
    #endregion
    #region hero
    public GameObject m_HeroListArea;
    public UIDraggablePanel m_HeroReset;
    public UILabel m_HeroCountLabel;
    public UILabel m_HeroType;
    public UILabel m_NowType;
    /// <summary>
    /// Values 0 to 5 line up with HeroTypeBtns indexes. GetHeroData treats 0 as no filter and
    /// compares any other value with a hero's cGroup.
    /// </summary>
    public enum SortType:byte
    {
        ALL = 0,
        TC = 1,
        GD = 2,
        PL = 3,
        MONSTER = 4,
        OTHER = 5,
    };
    [HideInInspector]
    public byte m_SelectHeroType;//hidden:选择的Hero分类Type
    [HideInInspector]
    public UnityEngine.GameObject[] HeroTypeBtns = new UnityEngine.GameObject[6];
    /// <summary>
    /// String-table IDs for the hero-type labels, parallel to HeroTypeBtns.
    /// </summary>
    private uint[] m_HeroChoiceType =new uint[6]{ 5808, 5810, 5811, 5809, 5812, 5813 };
    public GameObject m_HeroSortBtn;
    public GameObject m_SortConditionWnd;
    public GameObject m_HeroViewBlackBtn;
    public UISprite m_HeroViewTitlePic;
    #endregion
    #region ItemDetail
    public enum WndType : int
    {
        NORMAL = 0,
        DETAIL = 1,
    }
    [HideInInspector]
    public byte m_WndType;//hiden:选择的显示模式
    //hiden:itemdetail
    public UIDraggablePanel m_ItemDetailReset;
    public GameObject m_ItemDetailArea;
    /// <summary>
    /// Entries of the one-column detail list. Only this list or m_ItemViewList holds entries at any
    /// time, because each rebuild clears both.
    /// </summary>
    private List<ItemDetailObj> m_ItemDetailObjList = new List<ItemDetailObj>();
    #endregion
    /// <summary>
    /// Recipe row loaded by UpdateItemData for m_ChoiceItemID.
    /// </summary>
    private _COMBINEDATA_ m_CombineItemData;
    /// <summary>
    /// IDs of the ingredient items shown in m_Grid, cleared by ClearItemObjList at the start of
    /// each UpdateItemData.
    /// </summary>
    private List<uint> m_ItemObjList = new List<uint>();
    /// <summary>
    /// Ingredient icons created in m_Grid by UpdateItemData. They are destroyed immediately at the
    /// next refresh.
    /// </summary>
    private List<CombineItemObj> m_CombineItemObjList = new List<CombineItemObj>();
    private List<CombineItemViewObj> m_ItemViewList = new List<CombineItemViewObj>();
    private CombineItemViewObj m_ItemViewObjTarget;
    private ItemDetailObj m_ItemDetailTarget;
    private List<CombineHeroObj> m_HeroViewList = new List<CombineHeroObj>();
    private CombineItemObj m_ItemTarget;
    private CombineHeroObj m_HeroTarget;
    private bool m_ShowHeroInfo;
    /// <summary>
    /// Attribute name chosen from uAppointNumerical in UpdateItemData. For values outside 1 to 6 it
    /// keeps whatever an earlier call stored.
    /// </summary>
    string m_tempstring;
    void Start () 
    {
        // Opens the main screen before any handler is attached, so panels from the editor layout
        // do not stay visible.
        m_CombineType = CombineType.MAINSCREEN;
        ChangeCombinType(m_CombineType);
        _HEROGROUPDATA_ MoonRabbit = _GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(m_MoonRabbitID);
        _HERODATA_ HeroX = _GAMEDATA_<uint, _HERODATA_>.GetData(MoonRabbit.uHeroXID);
        if (MoonRabbit == null || HeroX == null)
        {
            return;
        }
        // Stores the hero group ID in the object name so the SetPicActive load callback can look
        // the hero up again.
        m_PicMoonRabbit.gameObject.name = m_MoonRabbitID.ToString();
        string spritename = MoonRabbit.uSDPicID + "w-00";
        m_PicMoonRabbit.LoadAndSetIconExbyCharaSDPic(spritename, MoonRabbit.pPicPath, new WWWResLoader.LoadResBack(SetPicActive), m_PicMoonRabbit, true, true);
        m_AnimMoonRabbit.enabled = true;
        m_WndType = (byte)CombineWnd.WndType.NORMAL;
        // Uses assignment rather than +=, so this replaces any click handler already on the
        // button; m_HeroViewBlackBtn below does the same.
        UIEventListener.Get(m_ChangeBtn).onClick = ChangeWndType;
        UIEventListener.Get(m_RuleBtn).onClick += OpenRuleWnd;
        UIEventListener.Get(m_TipBtn.gameObject).onClick += ChoiceItemType;
        UIEventListener.Get(m_BlackBtn.gameObject).onClick += CloseChoiceType;
        UIEventListener.Get(m_BtnChoice.gameObject).onClick += BackToChoiceHero;
        UIEventListener.Get(m_CombineOne.gameObject).onClick += CombineOne;
        UIEventListener.Get(m_CombineTen.gameObject).onClick += CombineTen;
        UIEventListener.Get(m_BtnInfo.gameObject).onClick += OnInforShow;
        UIEventListener.Get(m_CloadChoiceHero.gameObject).onClick += ChangeView;
        UIEventListener.Get(m_ItemObj.gameObject).onClick += BackToChoiceItem;
        UIEventListener.Get(m_HeroSortBtn).onClick += OnShowObj;
        UIEventListener.Get(m_HeroViewBlackBtn).onClick = CloseSortConditionWnd;
        
        // Every button in each array shares one handler, which works out the pressed button from
        // its index with Array.IndexOf.
        foreach (UnityEngine.GameObject obj in HeroTypeBtns)
        {
            UIEventListener.Get(obj).onClick += SelectHeroType;
        }
        foreach (UnityEngine.GameObject obj in m_ItemBtns)
        {
            UIEventListener.Get(obj).onClick += SelectCombineType;
        }
        foreach (GameObject obj in m_ItemChangeBtn)
        {
            UIEventListener.Get(obj).onClick += ChangeCombineType;
        }
	}//start結束
    /// <summary>
    /// 物品觸碰設定
    /// </summary>
    /// <param name="obj"></param>
    void ChangeWndType(GameObject obj)
    {
        // Toggles between NORMAL (0) and DETAIL (1); any other value stays as it is. ChoiceType
        // then rebuilds the list in the new mode.
        if (m_WndType == 0)
        {
            m_WndType = 1;
        }
        else if (m_WndType == 1)
        {
            m_WndType = 0;
        }
        ChoiceType();
    }
    /// <summary>
    /// "LateUpdat"
    /// </summary>
    void LateUpdate()
    {
        // Runs each frame for every panel whose CheckVisibility flag is set, and enables only the
        // entries inside that panel's clip area.
        if (m_ItemReset.panel.CheckVisibility)
        {
            UpdateItemWidges();
        }
        if (m_HeroReset.panel.CheckVisibility)
        {
            UpdateHeroWidges();
        }
        if (m_ItemDetailReset.panel.CheckVisibility)
        {
            UpdateItemDetailWidges();
        }
    }
    /// <summary>
    /// 照選擇的數量兌換
    /// </summary>
    #region combine
    public void CombineYes(int num)
    {
        // Nothing is sent without a chosen recipe.
        if (m_ChoiceItemID == 0)
        {
            return;
        }
        // A hero-limited recipe also needs a chosen hero.
        if (m_LimitItem  && m_ChoiceHeroID == 0)
        {
            return;
        }
        else
        {
            // Num is 1 or 10, coming from CombineOne or CombineTen. The server decides the result;
            // this method only sends the request.
            C2M_CombineItem obj = new C2M_CombineItem { ItemID = m_ChoiceItemID, HeroID = m_ChoiceHeroID, Num = num };
            NetworkTask.PostPacket(obj);
        }     
    }
    #endregion

    /// <summary>
    /// 改變wnd的類型
    /// </summary>
    /// <param name="type"></param>
    #region ChanageType
    /// <summary>
    /// change wnd type
    /// </summary>
    /// <param name="type"></param>
    public void ChangeCombinType(CombineType type)
    {
        #region 透過轉換不同的Wnd類型給不同的值
        // Any open CombineHeroData window is destroyed first, so a hero detail window never stays
        // open after the screen changes.
        m_CombineType = type;
        if (GeneralWnd<CombineHeroData>.m_Self != null)
        {
            GeneralWnd<CombineHeroData>.DestroyWnd();
        }
        switch (m_CombineType)
        {
            case CombineType.MAINSCREEN:
                {
                    m_CombineItemView.SetActive(false);
                    m_CombineAfterChoice.SetActive(false);
                    m_CombineHeroView.SetActive(false);
                    m_CombineMainScreen.SetActive(true);
                    m_RuleBtn.SetActive(true);
                    m_HeromMoonRabbit.SetActive(true);
                    // Going back to the main screen allows both combine counts again.
                    m_CanDoTen = true;
                    m_CanDoOne = true;
                    break;
                }
            case CombineType.ITEMVIEW:
                {
                    m_CombineMainScreen.SetActive(false);
                    m_CombineAfterChoice.SetActive(false);
                    m_CombineHeroView.SetActive(false);
                    m_CombineItemView.SetActive(true);
                    m_CombineBtnList.SetActive(false);
                    m_HeromMoonRabbit.SetActive(false);
                    m_RuleBtn.SetActive(false);
                    // Rebuilds the list for the current m_SelectType, so m_SelectType must already
                    // be between 1 and 9.
                    ChoiceType();
                    // Picks the title atlas for the client's region. If none of the four checks
                    // match, the title sprite keeps its earlier image.
                    if (GData.CheckCountry_TW())
                    {
                        m_TitlePic.LoadAndSetIconExbyAtlas("item_menu_word", "uiWordForTW", true);
                    }
                    else
                     if (GData.CheckCountry_CH())
                    {
                        m_TitlePic.LoadAndSetIconExbyAtlas("itemlist_ch", "uiWordForCH", true);
                    }
                    else
                        if (GData.CheckCountry_TI())
                    {
                        m_TitlePic.LoadAndSetIconExbyAtlas("itemlist_ti", "uiWordForTI", true);
                    }
                    else 
                        if (GData.CheckCountry_JP())
                    {
                        m_TitlePic.LoadAndSetIconExbyAtlas("item_menu_word_jp", "uiWordForJP", true);
                    }
                    break;
                }
            case CombineType.CHOICEHERO:
                {
                    m_CombineItemView.SetActive(false);
                    m_CombineMainScreen.SetActive(false);
                    m_CombineAfterChoice.SetActive(true);
                    m_CombineHeroView.SetActive(false);
                    m_RuleBtn.SetActive(true);
                    m_HeromMoonRabbit.SetActive(true);
                    m_ChoiceHeroObj.SetActive(false);
                    m_BtnArea.SetActive(false);
                    m_CloadChoiceHero.SetActive(true);
                    m_CharInfo.SetActive(false);
                    // Shows the empty hero slot instead of the hero panel; UpdateItemData then
                    // uses dialog string 8619.
                    m_ChoiceType = ChoiceWndType.CHOICEHERO;
                    UpdateItemData();
                    break;
                }
            case CombineType.HEROVIEW:
                {
                    m_CombineItemView.SetActive(false);
                    m_CombineMainScreen.SetActive(false);
                    m_CombineAfterChoice.SetActive(false);
                    m_CombineHeroView.SetActive(true);
                    m_RuleBtn.SetActive(false);
                    m_HeromMoonRabbit.SetActive(false);
                    m_SortConditionWnd.SetActive(false);
                    // Each opening of the hero list starts with no type filter.
                    m_SelectHeroType = 0;
                    if (GData.CheckCountry_CH())
                    {
                        m_HeroViewTitlePic.LoadAndSetIconExbyAtlas("herolist_ch", "uiWordForCH", true);
                    }
                    else
                        if (GData.CheckCountry_TI())
                        {
                            m_HeroViewTitlePic.LoadAndSetIconExbyAtlas("herolist_ti", "uiWordForTI", true);
                        }
                        else
                            if (GData.CheckCountry_JP())
                            {
                                m_HeroViewTitlePic.LoadAndSetIconExbyAtlas("herolist_JP", "uiWordForJP", true);
                            }
                            else
                            {
                                // The hero-list title falls back to the TW atlas when no other
                                // region matches.
                                m_HeroViewTitlePic.LoadAndSetIconExbyAtlas("text_hero_list", "uiWordForTW", true);
                            }
                    GetHeroData();
                    break;
                }
            case CombineType.AFTERCHOICE:
                {
                    m_CombineItemView.SetActive(false);
                    m_CombineMainScreen.SetActive(false);
                    m_CombineHeroView.SetActive(false);
                    m_CombineAfterChoice.SetActive(true);
                    m_RuleBtn.SetActive(true);
                    m_HeromMoonRabbit.SetActive(true);
                    m_ChoiceHeroObj.SetActive(true);
                    m_BtnArea.SetActive(true);
                    m_CloadChoiceHero.SetActive(false);
                    m_CharInfo.SetActive(false);
                    m_ChoiceType = ChoiceWndType.AFTERCHOICE;
                    // Fills the chosen hero's picture and stats before the recipe text, which
                    // reads the same m_ChoiceHeroID.
                    UpdateHero();
                    UpdateItemData();
                    break;
                }

            default:
                break;
        }
        #endregion
    }
    public void OpenRuleWnd(GameObject obj = null)
    {
        // Opens the rule popup 200 units in front of this window, using string 8645 as its title
        // and 8646 as its body.
        GuildMoneyTreeRuleObj.Create(this.transform, Vector3.zero + new Vector3(0, 0, -200), _STRINGDATA_.GetString(8645), string.Empty, _STRINGDATA_.GetString(8646));
    }
    void SetPicActive(object obj)
    {
        UISprite _Picsprite = obj as UISprite;
        UISpriteAnimation _PicAni = _Picsprite.gameObject.GetComponent<UISpriteAnimation>();
        if (obj == null)
        {
            return;
        }
        // The sprite's object name holds the hero group ID set before loading; the animation then
        // cycles that hero's "w-" frames at 8 fps.
        _HEROGROUPDATA_ MoonRabbit = _GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(Convert.ToUInt32(_Picsprite.gameObject.name));
        _PicAni.namePrefix = MoonRabbit.uSDPicID + "w-";
        _PicAni.framesPerSecond = 8;
        // Positions the main-screen animation; SetPicActive2 does the same for the chosen hero at
        // another spot.
        _PicAni.transform.localPosition = new Vector3(448, -294, 0);
        _PicAni.loop = true;
        NGUITools.SetActive(_PicAni.gameObject, true);
    }
    #endregion
    #region SelectBtn
    /// <summary>
    /// 選擇的動物資訊顯示
    /// </summary>
    /// <param name="obj"></param>
    #region 合成部分
    void SelectCombineType(GameObject obj)
    {
        // Array.IndexOf plus one turns button 0 into category 1, matching SelectType and cType.
        m_SelectType = (byte)(Array.IndexOf(m_ItemBtns, obj) + 1);
        ChangeCombinType(CombineType.ITEMVIEW);
        // Registers the pair (COMBINE_WND, COMBINEITEM_VIEW) with the main screen's back-key
        // handler.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND,BackKeys.BackBtnType.COMBINEITEM_VIEW);
    }
    #endregion
    #region 取得合成Type的值並轉換成相對應的類型
    /// <summary>
    /// change type method
    /// </summary>
    void ChoiceType()
    {
        // Example: m_SelectType 3 reads m_ItemType[2], string 8644.
        m_TipLabel.text = _STRINGDATA_.GetString(m_ItemType[m_SelectType-1]);
        List<_COMBINEDATA_> tarItems = new List<_COMBINEDATA_>();
        // Scans the whole combine table and keeps the rows whose cType equals the selected
        // category, in table order.
        foreach (_COMBINEDATA_ obj in _GAMEDATA_<uint,_COMBINEDATA_>.GetDataList())
        {
            if (obj.cType == m_SelectType)
            {
                tarItems.Add(obj);
            }
        }
        // Any m_WndType other than 0 or 1 builds no list.
        if (m_WndType == (byte)WndType.NORMAL)
        {
            UpdateItemObjList(tarItems);
        }
        else if (m_WndType == (byte)WndType.DETAIL)
        {
            UpdateItemDetailObjList(tarItems);
        }
    }
    void ChoiceItemType(GameObject obj)
    {
        m_CombineBtnList.SetActive(true);
    }
    void CloseChoiceType(GameObject obj)
    {
        m_CombineBtnList.SetActive(false);
    }
    void ChangeCombineType(GameObject obj)
    {
        // Same index-plus-one mapping as SelectCombineType, but stays on the item screen and
        // closes the drop-down.
        m_SelectType = (byte)( Array.IndexOf(m_ItemChangeBtn, obj) +1);
        m_CombineBtnList.SetActive(false);
        ChoiceType();
    }
    #endregion
    #endregion
    #region ItemDetailScrollView
    void UpdateItemDetailObjList(List<_COMBINEDATA_> tarItems)
    {
        // Resets the clip to the top and the panel to its start position, so a new category always
        // starts scrolled up.
        m_ItemDetailReset.panel.clipRange = new Vector4(0, -40, m_ItemDetailReset.panel.clipRange.z, m_ItemDetailReset.panel.clipRange.w);
        m_ItemDetailReset.transform.localPosition = new Vector3(0.0f, 0.0f, -20.0f);
        // Removes any running SpringPanel so a spring started before the reset cannot move the
        // panel back.
        SpringPanel spanel = m_ItemDetailReset.gameObject.GetComponent<SpringPanel>();
        if (spanel != null)
        {
            Destroy(spanel);
        }
        // Clears both lists, because the grid and the detail view share the screen and only one
        // may hold entries.
        if (m_ItemDetailObjList.Count() != 0)
        {
            foreach (ItemDetailObj obj in m_ItemDetailObjList)
            {
                GameObject.DestroyObject(obj.gameObject);
            }
            m_ItemDetailObjList.Clear();
        }
        if (m_ItemViewList.Count() != 0)
        {
            foreach (CombineItemViewObj obj in m_ItemViewList)
            {
                GameObject.DestroyObject(obj.gameObject);
            }
            m_ItemViewList.Clear();
        }
 
        #region
        // With nRow equal to nLine at 5, index j*5+i visits every item once; column i starts a
        // clone chain for items i, i+5, i+10, and so on.
        const int nLine = 5;
        const int nRow = 5;
        Vector3 tarPos;
        for (int i = 0; i < nLine; ++i)
        {
            ItemDetailObj tarItem = null;
            // A category with fewer than 5 items leaves the later chains empty.
            for (int j = 0; j * nRow + i < tarItems.Count; ++j)
            {
                // One column, 175 units per row: item 7 (i=2, j=1) goes to y = -1225.
                tarPos = new Vector3(0, 0 - 175 * (j * nRow + i), 0);
                if (tarItem == null)
                {
                    ItemDetailObj newObj = ItemDetailObj.CreateByComebine(m_ItemDetailArea.transform, tarPos,
                        tarItems[j * nRow + i], ClickDetailItem);
                    m_ItemDetailObjList.Add(newObj);
                    tarItem = newObj;
                }
                else
                {
                    // Later entries in a chain are cloned from the previous one rather than loaded
                    // again.
                    tarItem = ItemDetailObj.CloneByComebine(tarItem, tarPos, tarItems[j * nRow + i], ClickDetailItem);
                    m_ItemDetailObjList.Add(tarItem);
                }
                // Entries start disabled; UpdateItemDetailWidges enables the visible ones and
                // fills their data then.
                tarItem.enabled = false;
            }
        }
        #endregion
        // Runs the visibility pass at once, so the first screenful shows without waiting for
        // LateUpdate.
        UpdateItemDetailWidges();
    }
    void UpdateItemDetailWidges()
    {
   
        // Left and right edges of the clip area: centre x plus or minus half the width.
        float left = m_ItemDetailReset.panel.clipRange.x - m_ItemDetailReset.panel.clipRange.z/2;
        float right = m_ItemDetailReset.panel.clipRange.x + m_ItemDetailReset.panel.clipRange.z/2;

        // Top and bottom are moved into list coordinates by subtracting the area's y offset, and
        // widened by 52.5 so partly visible rows still count.
        float top = m_ItemDetailReset.panel.clipRange.y - m_ItemDetailReset.panel.clipRange.w / 2 - m_ItemDetailArea.transform.localPosition.y - 52.5f;
        float btoom = m_ItemDetailReset.panel.clipRange.y + m_ItemDetailReset.panel.clipRange.w / 2 - m_ItemDetailArea.transform.localPosition.y + 52.5f;
        foreach (ItemDetailObj obj in m_ItemDetailObjList)
        {           
            bool last = obj.enabled;
            // Entries whose centre falls inside the widened area are enabled; all others are
            // disabled.
            obj.enabled = obj.m_Center.x >= left && obj.m_Center.x <= right && 
                obj.m_Center.y >= top && obj.m_Center.y <= btoom;
            // Data is set only when an entry changes from disabled to enabled, so scrolling does
            // not reload entries that stay on screen.
            if (!last && obj.enabled)
            {
                obj.SetCombineData();
            }
            if (obj.enabled)
            {
                // Puts the entry back at its stored grid centre each frame it is visible.
                obj.transform.localPosition = obj.m_Center;
            }

        }
   
        // Refreshes the panel after enable states change.
        m_ItemDetailReset.panel.Refresh();
    }
    #endregion

    #region ItemListScrollView
    void UpdateItemObjList(List<_COMBINEDATA_> tarItems)
    {
        // Resets the grid's clip and position and clears both lists, as the detail builder does.
        m_ItemReset.panel.clipRange = new Vector4(0, 20, m_ItemReset.panel.clipRange.z, m_ItemReset.panel.clipRange.w);
        m_ItemReset.gameObject.transform.localPosition = new Vector3(-28f, -50.0f, -10.0f);
        SpringPanel spanel = m_ItemReset.gameObject.GetComponent<SpringPanel>();
        if (spanel != null)
        {
            Destroy(spanel);
        }
        if (m_ItemViewList.Count() != 0)
        {
            foreach (CombineItemViewObj obj in m_ItemViewList)
            {
                GameObject.DestroyObject(obj.gameObject);
            }
            m_ItemViewList.Clear();
        }
        if (m_ItemDetailObjList.Count() != 0)
        {
            foreach (ItemDetailObj obj in m_ItemDetailObjList)
            {
                GameObject.DestroyObject(obj.gameObject);
            }
            m_ItemDetailObjList.Clear();
        }

        #region
        // nLine is 20 chains and nRow is 4 columns. Because 20 is a multiple of 4, chain i always
        // lands in column i % 4.
        const int nLine = 20;
        const int nRow = 4;
        Vector3 tarPos;
        for (int i = 0; i < nLine; ++i)
        {
            CombineItemViewObj tarItem = null;
            for (int j = 0; j * nLine + i < tarItems.Count; ++j)
            {
                // Example: item 25 has i=5, j=1, so x = -160 + 160*1 = 0 and y = -150*(25/4) =
                // -900, the second column of row 6.
                tarPos = new Vector3(-160 + 160 * (i % nRow), 0 - 150 * ((j * nLine + i) / nRow), -5.0f);
                if (tarItem == null)
                {
                    CombineItemViewObj newObj = CombineItemViewObj.Create(m_ItemListArea.transform, tarPos,
                        tarItems[j * nLine + i], ClickItem);
                    m_ItemViewList.Add(newObj);
                    tarItem = newObj;
                }
                else
                {
                    // Clones the previous entry in this chain with the new position and row.
                    tarItem = CombineItemViewObj.Clone(tarItem, tarPos, tarItems[j * nLine + i], ClickItem);
                    m_ItemViewList.Add(tarItem);
                }
                // Disabled until UpdateItemWidges finds the entry inside the clip area.
                tarItem.enabled = false;
            }
        }
        #endregion
        UpdateItemWidges();
    }
    void UpdateItemWidges()
    {

        float left = m_ItemReset.panel.clipRange.x - m_ItemReset.panel.clipRange.z / 2;
        float right = m_ItemReset.panel.clipRange.x + m_ItemReset.panel.clipRange.z / 2;
        // The 75-unit margin is half of the 150-unit row spacing.
        float top = m_ItemReset.panel.clipRange.y - m_ItemReset.panel.clipRange.w / 2 - m_ItemListArea.transform.localPosition.y - 75f;
        float btoom = m_ItemReset.panel.clipRange.y + m_ItemReset.panel.clipRange.w / 2 - m_ItemListArea.transform.localPosition.y + 75f;
        foreach (CombineItemViewObj obj in m_ItemViewList)
        {
            bool last = obj.enabled;
            obj.enabled = obj.m_Center.x >= left && obj.m_Center.x <= right &&
                obj.m_Center.y >= top && obj.m_Center.y <= btoom;
            if (!last && obj.enabled)
            {
                obj.UpdateData();
            }
            if (obj.enabled)
            {
                obj.transform.localPosition = obj.m_Center;
            }

        }

        m_ItemReset.panel.Refresh();
    }

    public void UpdateItemData()
    {       
        // Clears the texts first, so the labels are blank if the method stops early because no
        // recipe is chosen.
        m_CombineOdds.text = string.Empty;
        m_LimitHeroName.text = string.Empty;
        m_AppointHeroName.text = string.Empty;
        m_Dialog.text = string.Empty;
        m_CombineOdds.thinToFit = false;
        // Stat value fed to the odds calculation; it stays 0 when the player has no feeling record
        // for the hero.
        int m_useRate = 0;
        ClearItemObjList();
        //gooditem 清除舊廕牆内物件
        if (m_Grid.transform.childCount != 0)
        {
            for (int i = 0; i < m_Grid.transform.childCount; i++)
            {
                GameObject temp = m_Grid.transform.GetChild(i).gameObject;
                GameObject.Destroy(temp);
            }
            // Destroy runs only at the end of the frame, so DetachChildren is what empties the
            // grid right away, before new icons are added.
            m_Grid.gameObject.transform.DetachChildren();
        }
      
        // Without a chosen recipe the screen stays empty.
        if (m_ChoiceItemID == 0)
        {
            return;
        }
        _COMBINEDATA_ tarCombineData = _GAMEDATA_<uint, _COMBINEDATA_>.GetData(m_ChoiceItemID);
        m_CombineItemData = tarCombineData;
     
        _ITEMDATA_ tarItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_CombineItemData.uCombineItemID);
        m_Icon.LoadAndSetIconExbyItemIcon(tarItemData.pIcon, tarItemData.pPath, null, null);
        m_ItemTitle.text = tarItemData.pName;
        // The dialog string depends on whether a hero has been picked yet.
        if (m_ChoiceType == ChoiceWndType.CHOICEHERO)
        {
            m_Dialog.text = _STRINGDATA_.GetString(8619);
        }
        else
        {
            m_Dialog.text = _STRINGDATA_.GetString(8630);
        }
        #region limit
   
        // uAppointNumerical 1 to 5 selects stats A to E, and 6 selects favorability. Example: 3
        // takes iNumericalC.
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(m_ChoiceHeroID))
        {
            DB_HERO_FEELING tarFeel = GData.PlayerParams.m_HeroFeelings[m_ChoiceHeroID];
         
            if (m_CombineItemData.uAppointNumerical != 0)
            {
                switch (m_CombineItemData.uAppointNumerical)
                {

                    case 1:
                        m_useRate = tarFeel.iNumericalA;
                        break;
                    case 2:
                        m_useRate = tarFeel.iNumericalB;
                        break;
                    case 3:
                        m_useRate = tarFeel.iNumericalC;
                        break;
                    case 4:
                        m_useRate = tarFeel.iNumericalD;
                        break;
                    case 5:
                        m_useRate = tarFeel.iNumericalE;
                        break;
                    case 6:
                        m_useRate = tarFeel.iFavorability;
                        break;
                    default:
                        break;
                }
            }
        }      
        // Picks the attribute name from the same 1 to 6 code, for string 8635's placeholder.
        switch (m_CombineItemData.uAppointNumerical)
        {
            case 1:
                m_tempstring = _STRINGDATA_.GetString(3843);
                break;
            case 2:
                m_tempstring = _STRINGDATA_.GetString(3844);
                break;
            case 3:
                m_tempstring = _STRINGDATA_.GetString(3845);
                break;
            case 4:
                m_tempstring = _STRINGDATA_.GetString(3846);
                break;
            case 5:
                m_tempstring = _STRINGDATA_.GetString(3847);
                break;
            case 6:
                m_tempstring = _STRINGDATA_.GetString(3848);
                break;
            default:
                break;
        }

        // For a limited recipe, the comment names the required hero from uLimitCharID, then adds
        // the item text and the attribute line.
        if (m_LimitItem)
        {
            _HEROGROUPDATA_ tarHeroGroudata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_CombineItemData.uLimitCharID);
            _HERODATA_ tarHerodata = _GAMEDATA_<uint, _HERODATA_>.GetData(tarHeroGroudata.uHeroXID);
            m_ItemComment.text = _STRINGDATA_.GetString(8636) + tarHerodata.pName + "\n" +
            tarItemData.pComment + "\n" + string.Format(_STRINGDATA_.GetString(8635), m_tempstring);
        }
        else
        {
            // Otherwise each appointed hero's name is appended, each followed by "、", before the
            // item text and the attribute line.
            if (m_CombineItemData.uAppointCharID != null)
            {
                m_ItemComment.text = _STRINGDATA_.GetString(8637);
                foreach (uint id in m_CombineItemData.uAppointCharID)
                {
                    _HEROGROUPDATA_ tarHeroGroudata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(id);
                    _HERODATA_ tarHerodata = _GAMEDATA_<uint, _HERODATA_>.GetData(tarHeroGroudata.uHeroXID);
                    m_ItemComment.text = m_ItemComment.text + tarHerodata.pName + "、";
                }
                m_ItemComment.text = m_ItemComment.text + "\n" +
                tarItemData.pComment + "\n" + string.Format(_STRINGDATA_.GetString(8635), m_tempstring);
            }
        }      
        #endregion

        #region
     
        // Odds come from CalculationsData using the recipe, the limit flag, the chosen hero and
        // the selected stat. The result is shown as a whole percent.
        uint test = (uint)CalculationsData.GetCombineOdds(m_CombineItemData, m_LimitItem, m_ChoiceHeroID, m_useRate);
        m_CombineOdds.text = (int)(test) + "%";
        // Sets the ball's alpha from the odds: 30% gives 0.3 + 0.4 = 0.7, 80% gives 0.8 + 0.1 =
        // 0.9.
        m_BallPic.alpha = (test / 100f) < 0.5f ? (test / 100f) + 0.4f : (test / 100f) + 0.1f;
        m_CombineOdds.thinToFit = true;
        // A consume type of 0 leaves both cost labels unchanged. Type 1 uses string 8621 and any
        // other type uses 8622.
        if (m_CombineItemData.uConsumeType != 0)
        {
            if (m_CombineItemData.uConsumeType == 1)
            {
                m_CostTotal.text = string.Format(_STRINGDATA_.GetString(8621), m_CombineItemData.nConsumeTatal);
                // The ten-times label shows ten times the single cost: 50 becomes 500.
                m_CostTotal10.text = string.Format(_STRINGDATA_.GetString(8621), m_CombineItemData.nConsumeTatal * 10);
            }
            else
            {
                m_CostTotal.text = string.Format(_STRINGDATA_.GetString(8622), m_CombineItemData.nConsumeTatal);
                m_CostTotal10.text = string.Format(_STRINGDATA_.GetString(8622), m_CombineItemData.nConsumeTatal * 10);
            }
        }

        // DestroyImmediate removes the old ingredient icons now, before new ones are created in
        // the same grid.
        foreach (CombineItemObj obj in m_CombineItemObjList)
        {
            GameObject.DestroyImmediate(obj.gameObject);
        }
        #endregion
        m_CombineItemObjList.Clear();
        // uItemID and nNums are parallel arrays; slots with ID 0 are skipped, so only real
        // ingredients get icons.
        for (int i = 0; i < m_CombineItemData.uItemID.Length; ++i)
        {
            if (m_CombineItemData.uItemID[i] != 0)
            {              
                CombineItemObj tarItem = CombineItemObj.Create(m_Grid.transform, new Vector3(-232f, 108f, -1f),
                    m_CombineItemData.uItemID[i], m_CombineItemData.nNums[i], ClickItem);
                m_CombineItemObjList.Add(tarItem);
                m_ItemObjList.Add(m_CombineItemData.uItemID[i]);
            }
        }
        // Sorted reposition lays the icons out in the grid, whatever their creation position.
        m_Grid.sorted = true;
        m_Grid.Reposition();
        #region
        if (m_LimitItem)
        {
            // With m_ChoiceItemID already nonzero here, the buttons turn gray for a limited recipe
            // only when it has a limit hero and no hero is chosen, or when single combines are
            // blocked.
            if (m_ChoiceItemID == 0 || (m_CombineItemData.uLimitCharID != 0
                && m_ChoiceHeroID != m_CombineItemData.uLimitCharID && m_ChoiceHeroID == 0) || 
                m_CanDoOne == false)
            {
                m_CombineOnePic.color = Color.gray;
                m_CombineTenPic.color = Color.gray;
            }
            else
            {
                m_CombineOnePic.color = Color.white;
                m_CombineTenPic.color = Color.white;
            }
        }
        else
        {
            // Unlimited recipes are grayed only by m_CanDoOne. m_CanDoTen does not affect the
            // color.
            if (m_ChoiceItemID == 0 || m_CanDoOne == false)
            {
                m_CombineOnePic.color = Color.gray;
                m_CombineTenPic.color = Color.gray;
            }
            else
            {
                m_CombineOnePic.color = Color.white;
                m_CombineTenPic.color = Color.white;
            }
        }

        #endregion
    }
    #endregion
    #region hero
    public void UpdateHero()
    {

        // With no hero chosen, the hero panel keeps its earlier contents.
        if (m_ChoiceHeroID != 0)
        {
            _HEROGROUPDATA_ tarHeroGroudata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_ChoiceHeroID);
            _HERODATA_ tarHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(tarHeroGroudata.uHeroXID);

            if (tarHeroGroudata == null || tarHeroData == null)
            {
                return;
            }
            // The object name carries the hero ID into the SetPicActive2 callback.
            m_PicChoiceHero.gameObject.name = m_ChoiceHeroID.ToString();
            string spritename = tarHeroGroudata.uSDPicID + "w-00";
            m_PicChoiceHero.LoadAndSetIconExbyCharaSDPic(spritename, tarHeroGroudata.pPicPath, new WWWResLoader.LoadResBack(SetPicActive2), m_PicChoiceHero, true, true);
            m_AniChoiceHero.enabled = true;
            //Hero Status
            DB_HERO_FEELING tarHeroFeel = null;
            // Uses the player's feeling record for the hero; without one, every stat shows zero.
            if (GData.PlayerParams.m_HeroFeelings.TryGetValue(m_ChoiceHeroID, out tarHeroFeel))
            {
                // Favorability is stored in tenths: 735 is shown as "73.5%".
                double t = tarHeroFeel.iFavorability / 10d;
                m_LabelStatus[0].text = tarHeroFeel.iNumericalA.ToString();
                m_LabelStatus[1].text = tarHeroFeel.iNumericalB.ToString();
                m_LabelStatus[2].text = tarHeroFeel.iNumericalC.ToString();
                m_LabelStatus[3].text = tarHeroFeel.iNumericalD.ToString();
                m_LabelStatus[4].text = tarHeroFeel.iNumericalE.ToString();
                m_LabelStatus[5].text = t.ToString("#0.0") + "%";
            }
            else
            {
                m_LabelStatus[0].text = "0";
                m_LabelStatus[1].text = "0";
                m_LabelStatus[2].text = "0";
                m_LabelStatus[3].text = "0";
                m_LabelStatus[4].text = "0";
                m_LabelStatus[5].text = "0.0%";
            }
        }
    }
    void BackToChoiceHero(GameObject obj)
    {
        ChangeCombinType(CombineType.HEROVIEW);
        // Registers a different return target depending on whether the recipe is hero-limited.
        if(m_LimitItem)
        {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINELIMITHEROVIEW);
        }
        else
        {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINECHOICEHERO);
        }       
    }
    void CombineOne(GameObject obj)
    {
        // A request is sent only when the count is allowed and, for limited recipes, the chosen
        // hero passes IsLogHeroPicID.
        if (m_CanDoOne)
        {
            if (m_LimitItem)
            {
                if (GData.PlayerParams.IsLogHeroPicID(m_ChoiceHeroID))
                {
                    CombineYes(1);
                }
                else
                {
                    // String 8617 is shown when a limited recipe's hero fails IsLogHeroPicID;
                    // string 8648 when the count is blocked.
                    AlertWnd.Create(GData.m_MainPanel.transform, Vector3.zero + new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8617), null, false);
                }
            }
            else
            {
                CombineYes(1);
            }
        }       
        else
        {
            if (m_LimitItem)
            {
                if (GData.PlayerParams.IsLogHeroPicID(m_ChoiceHeroID))
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, Vector3.zero + new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8648), null, false);
                }
                else
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, Vector3.zero + new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8617), null, false);
                }
            }
            else
            {
                AlertWnd.Create(GData.m_MainPanel.transform, Vector3.zero + new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8648), null, false);
            }
        }

    }
    void CombineTen(GameObject obj)
    {
        if (m_CanDoTen)
        {
            if (m_LimitItem)
            {
                if (GData.PlayerParams.IsLogHeroPicID(m_ChoiceHeroID))
                {
                    // Same checks as CombineOne with m_CanDoTen, but the request for 10 goes
                    // through m_Self.
                    CombineWnd.m_Self.CombineYes(10);
                }
                else
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, Vector3.zero + new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8617), null, false);
                }
            }
            else
            {
                CombineWnd.m_Self.CombineYes(10);
            }
        }
        else
        {
            if (m_LimitItem)
            {
                if (GData.PlayerParams.IsLogHeroPicID(m_ChoiceHeroID))
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, Vector3.zero + new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8648), null, false);
                }
                else
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, Vector3.zero + new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8617), null, false);
                }
            }
            else
            {
                AlertWnd.Create(GData.m_MainPanel.transform, Vector3.zero + new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8648), null, false);
            }
        }
    }
    void OnInforShow(GameObject obj)
    {
        // Each press shows or hides the character info panel, with m_ShowHeroInfo tracking its
        // state.
        if (m_ShowHeroInfo == false)
        {
            m_CharInfo.SetActive(true);
            m_ShowHeroInfo = true;
        }
        else
        {
            m_CharInfo.SetActive(false);
            m_ShowHeroInfo = false;
        }
    }
    void BackToChoiceItem(GameObject obj)
    {
        // Allows both counts again before going back to the item list.
        m_CanDoTen = true;
        m_CanDoOne = true;
        ChangeCombinType(CombineType.ITEMVIEW);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINEHEROVIEW);             
    }
    void ChangeView(GameObject obj)
    {
        ChangeCombinType(CombineType.HEROVIEW);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE,BackKeys.BackBtnType.COMBINEHEROVIEW);
    }

    void ClearItemObjList()
    {
        // Drops the clicked ingredient and the stored ingredient IDs before the grid is rebuilt.
        m_ItemTarget = null;
        m_ItemObjList.Clear();
    }
    /// <summary>
    /// 點選時打開Wnd詳細資訊
    /// </summary>
    /// <param name="obj"></param>
    void ClickItem(CombineItemObj obj)
    {
        m_ItemTarget = obj;
        // Opens the shared item tooltip for the clicked ingredient.
        MainScreen.self.OpenItemTip(m_ItemTarget.m_ItemData);
    }
    void SetPicActive2(object obj)
    {
        UISprite _Picsprite = obj as UISprite;
        UISpriteAnimation _PicAni = _Picsprite.gameObject.GetComponent<UISpriteAnimation>();
        if (obj == null)
        {
            return;
        }
        _HEROGROUPDATA_ MoonRabbit = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(Convert.ToUInt32(_Picsprite.gameObject.name));
        _PicAni.namePrefix = MoonRabbit.uSDPicID + "w-";
        _PicAni.framesPerSecond = 8;
        // Same as SetPicActive, but places the animation at the chosen hero's position on the
        // after-choice screen.
        _PicAni.transform.localPosition = new Vector3(70, -284, 0);
        _PicAni.loop = true;
        NGUITools.SetActive(_PicAni.gameObject, true);
    }
    #endregion
    #region heroview
    void OnShowObj(GameObject obj)
    {
        // Hero type sorting is offered only for recipes that are not hero-limited.
        if(!m_Self.m_LimitItem)
        {
            m_SortConditionWnd.SetActive(true);
        }
    }
    void SelectHeroType(GameObject obj)
    {
        // Unlike the item buttons, there is no plus one: button 0 means all heroes.
        m_SelectHeroType = (byte)Array.IndexOf(HeroTypeBtns, obj);
        m_SortConditionWnd.SetActive(false);
        GetHeroData();
    }
    void CloseSortConditionWnd(GameObject obj)
    {
        m_SortConditionWnd.SetActive(false);
    }
    /// <summary>
    /// 獲得可合成Hero資料
    /// </summary>
    public void GetHeroData()
    {
        // Both type labels show the string for the current filter.
        m_HeroType.text = _STRINGDATA_.GetString(m_HeroChoiceType[m_SelectHeroType]);
        m_NowType.text = _STRINGDATA_.GetString(m_HeroChoiceType[m_SelectHeroType]);
        // Resets the hero panel to a fixed clip of 720 by 600 centred at (26, 80), so the visible
        // x range is -334 to 386.
        m_HeroReset.panel.clipRange = new Vector4(26, 80, 720, 600);
        m_HeroReset.transform.localPosition = new Vector3(-28,-100,-10);
        if (m_HeroViewList.Count() != 0)
        {
            foreach (CombineHeroObj obj in m_HeroViewList)
            {
                GameObject.DestroyObject(obj.gameObject);
            }
            m_HeroViewList.Clear();
        }
        
        // m_HaveCount counts heroes that pass IsLogHeroPicID; m_NotHave counts every hero listed.
        int m_HaveCount = 0;
        int m_NotHave = 0;
        List<_HEROGROUPDATA_> tarHeros = new List<_HEROGROUPDATA_>();
        // An unlimited recipe lists the whole hero group table, or only the heroes whose cGroup
        // equals the selected type.
        if (!m_LimitItem)
        {
            foreach (_HEROGROUPDATA_ item in _GAMEDATA_<uint, _HEROGROUPDATA_>.GetDataList())
            {
                if (m_SelectHeroType != 0)
                {
                    if (item.cGroup == m_SelectHeroType)
                    {
                        tarHeros.Add(item);
                        ++m_NotHave;
                        if (GData.PlayerParams.IsLogHeroPicID(item.id))
                        {
                            ++m_HaveCount;
                        }
                    }
                }
                else
                {
                    tarHeros.Add(item);
                    ++m_NotHave;
                    if (GData.PlayerParams.IsLogHeroPicID(item.id))
                    {
                        ++m_HaveCount;
                    }
                }
            }
        }
        else
        {
            // A limited recipe lists only its uLimitCharID hero, so both counts are at most 1.
            _COMBINEDATA_ comData = _GAMEDATA_<uint, _COMBINEDATA_>.GetData(m_Self.m_ChoiceItemID);
            _HEROGROUPDATA_ limitData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(comData.uLimitCharID);
            tarHeros.Add(limitData);
            ++m_NotHave;
            if (GData.PlayerParams.IsLogHeroPicID(limitData.id))
            {
                ++m_HaveCount;
            }
        }
        // An empty list leaves the old count label unchanged.
        if (tarHeros == null || tarHeros.Count == 0)
        {
            return;
        }
        #region
        OnShowChooseHero(tarHeros);
        #endregion
        // Example: 3 listed heroes passing the check out of 12 listed gives "3/12" inside string
        // 5807.
        m_HeroCountLabel.text = string.Format(_STRINGDATA_.GetString(5807), (m_HaveCount + "/" + m_NotHave));
    }
    void OnShowChooseHero(List<_HEROGROUPDATA_> tarHeros)
    {
        #region
        // Same chain layout as the item grid: 20 clone chains over 4 columns.
        const int nLine = 20;
        const int nRow = 4;
        Vector3 tarPos;
        for (int i = 0; i < nLine; ++i)
        {
            CombineHeroObj tarItem = null;
            // Visits item index j*20+i, so every hero is placed exactly once.
            for (int j = 0; j * nLine + i < tarHeros.Count; ++j)
            {
                // Example: hero 6 has i=6, so x = -170 + 170*2 = 170 and y = -300*(6/4) = -300,
                // the third column of row 2.
                tarPos = new Vector3(-170 + 170 * (i % nRow), 0 - 300 * ((j * nLine + i) / nRow), -5.0f);
                if (tarItem == null)
                {
                    CombineHeroObj newObj = CombineHeroObj.Create(m_HeroListArea.transform, tarPos,
                        tarHeros[j * nLine + i], ClickHero);
                    m_HeroViewList.Add(newObj);
                    tarItem = newObj;
                }
                else
                {
                    tarItem = CombineHeroObj.Clone(tarItem, tarPos,
                        tarHeros[j * nLine + i], ClickHero);
                    m_HeroViewList.Add(tarItem);
                }
                tarItem.enabled = false;
            }
        }
        #endregion
        UpdateHeroWidges();
    }
    void UpdateHeroWidges()
    {
        #region
        float left = m_HeroReset.panel.clipRange.x - m_HeroReset.panel.clipRange.z / 2;
        float right = m_HeroReset.panel.clipRange.x + m_HeroReset.panel.clipRange.z / 2;
        // A 75-unit margin here, against a row spacing of 300.
        float top = m_HeroReset.panel.clipRange.y - m_HeroReset.panel.clipRange.w / 2 - m_HeroListArea.transform.localPosition.y - 75f;
        float btoom = m_HeroReset.panel.clipRange.y + m_HeroReset.panel.clipRange.w / 2 - m_HeroListArea.transform.localPosition.y + 75f;
        foreach (CombineHeroObj obj in m_HeroViewList)
        {
            bool last = obj.enabled;
            obj.enabled = obj.m_Center.x >= left && obj.m_Center.x <= right &&
                obj.m_Center.y >= top && obj.m_Center.y <= btoom;
            if (!last && obj.enabled)
            {
                obj.UpdateData();
            }
            if (obj.enabled)
            {
                obj.transform.localPosition = obj.m_Center;
            }
        }
        #endregion
        m_HeroReset.panel.Refresh();
    }
    void ClickHero (CombineHeroObj obj)
    {
        m_HeroTarget = obj;
        // Heroes that fail IsLogHeroPicID get no detail window; the click only records the target.
        if (GData.PlayerParams.IsLogHeroPicID(m_HeroTarget.m_HeroDBData.id))
        {
            if (GeneralWnd<CombineHeroData>.m_Self != null)
            {
                GeneralWnd<CombineHeroData>.DestroyWnd();
            }

            // Only one CombineHeroData window exists at a time; it is created under this window,
            // 50 units in front.
            CombineHeroData wnd = GeneralWnd<CombineHeroData>.Create("CombineHeroData", "ResGUI/CombineWnd/", false);
            wnd.transform.parent = this.transform;
            wnd.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
            NGUITools.SetActive(wnd.gameObject, true);
            // Passes the hero row together with the current recipe and hero, so the child window
            // can act on this selection.
            wnd.SetData(m_HeroTarget.m_HeroDBData,m_ChoiceItemID,m_ChoiceHeroID);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEHEROVIEW, BackKeys.BackBtnType.NULL);
        }
    }
    #endregion
    /// <summary>
    /// 點選時打開Wnd詳細資訊
    /// </summary>
    /// <param name="obj"></param>
    void ClickItem(CombineItemViewObj obj)
    {
        m_ItemViewObjTarget = obj;
        // The clicked entry's row ID becomes the chosen recipe for the later screens.
        m_ChoiceItemID = m_ItemViewObjTarget.m_ItemDBData.id;
        if (GeneralWnd<CombineItemData>.m_Self != null)
        {
            GeneralWnd<CombineItemData>.DestroyWnd();
        }

        CombineItemData wnd = GeneralWnd<CombineItemData>.Create("CombineItemData", "ResGUI/CombineWnd/", false);
        wnd.transform.parent = this.transform;
        wnd.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
        NGUITools.SetActive(wnd.gameObject, true);
        // cType 2, 3 and 4 are the R, G and B equipment categories and use SetEquipData; every
        // other category uses SetData.
        if (m_ItemViewObjTarget.m_ItemDBData.cType != 2 && m_ItemViewObjTarget.m_ItemDBData.cType != 3 && m_ItemViewObjTarget.m_ItemDBData.cType != 4)
        {
            wnd.SetData(m_ItemViewObjTarget.m_ItemDBData);
        }
        else
        {
            wnd.SetEquipData(m_ItemViewObjTarget.m_ItemDBData);
        }
        // Registers the pair (COMBINEITEM_VIEW, COMBINEHEROVIEW) with the back-key handler.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEITEM_VIEW, BackKeys.BackBtnType.COMBINEHEROVIEW);           
    }
    /// <summary>
    /// itemdetail的詳細部分Btn
    /// </summary>
    /// <param name="obj"></param>
    void ClickDetailItem(ItemDetailObj obj)
    {
        m_ItemDetailTarget = obj;
        // The detail-list path sets the same chosen recipe as ClickItem.
        m_ChoiceItemID = m_ItemDetailTarget.m_ComebineData.id;
        if (GeneralWnd<CombineItemData>.m_Self == null)
        {
            GeneralWnd<CombineItemData>.DestroyWnd();
        }

        CombineItemData wnd = GeneralWnd<CombineItemData>.Create("CombineItemData", "ResGUI/CombineWnd/", false);
        wnd.transform.parent = this.transform;
        wnd.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
        NGUITools.SetActive(wnd.gameObject, true);
        // Uses the same equipment split on cType 2 to 4 as ClickItem.
        if (m_ItemDetailTarget.m_ComebineData.cType != 2 && m_ItemDetailTarget.m_ComebineData.cType != 3 && m_ItemDetailTarget.m_ComebineData.cType != 4)
        {
            wnd.SetData(m_ItemDetailTarget.m_ComebineData);
        }
        else
        {
            wnd.SetEquipData(m_ItemDetailTarget.m_ComebineData);
        }
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINEITEM_VIEW, BackKeys.BackBtnType.COMBINEHEROVIEW);
    }
}
