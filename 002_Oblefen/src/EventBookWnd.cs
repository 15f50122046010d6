/*
 * Runs the event book window, which switches between a selection pane of set cards and a detail
 * pane for the chosen set. Cards are built once, on first show, in two columns: hero sets first,
 * then grayed placeholders, then equipment sets. They are kept in sorted lists keyed by event book
 * id. Choosing a card stores it as m_Target, sets up the claim button and fills the detail pane
 * with tiles. Claiming posts a finish packet, and M2CFinishEventBook then refreshes the card and
 * disables the button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventBookWnd : MonoBehaviour {

    public UIGrid m_MainDataGrid;
    public UILabel m_GetBtnName;
    public UILabel m_MainDataTitle;

    public UILabel m_ItemTip_ItemName;
    public UILabel m_ItemTip_ItemComment;
    public UISprite m_ItemTip_ItemPic;
    public Color m_CanGetColor;
    public Color m_CanNotGetColor;
    /// <summary>
    /// Column x positions and the row step; each card moves down by half a step, so the two columns
    /// are staggered.
    /// </summary>
    const float m_LeftPosX = -175;
    const float m_RightPosX = 175;
    const float m_PreYRange = -200;

    public Transform m_EventBookObjParent;
    public GameObject m_MainDataWnd;
    public GameObject m_SelectEventBookWnd;
    public GameObject m_ItemTip;
    public GameObject m_CloseItemTipBtn;

    public UIButton m_GetBtn;
    public UIButton m_MainDataBtn;
    public UISprite m_ItemPic;
    public GameObject m_ShowItemTipBtn;

    /// <summary>
    /// The card whose set is shown in the detail pane; null until the first card is chosen.
    /// </summary>
    EventBookObj m_Target;

    /// <summary>
    /// Detail tiles currently in the grid, destroyed and cleared before each refill.
    /// </summary>
    List<GameObject> m_ObjList = new List<GameObject>();

    /// <summary>
    /// Keyed by event book id so M2CFinishEventBook can find the card to refresh.
    /// </summary>
    SortedList<uint,EventBookObj> m_HeroTypeList = new SortedList<uint,EventBookObj>();
    SortedList<uint, EventBookObj> m_EquipTypeList = new SortedList<uint,EventBookObj>();
    SortedList<uint, EventBookObj> m_EmptyTypeList = new SortedList<uint, EventBookObj>();

    bool m_bInit = false;
    bool m_bShow = false;

    void Start()
    {
        UIEventListener.Get(m_GetBtn.gameObject).onClick = GetRewardItem;
        UIEventListener.Get(m_MainDataBtn.gameObject).onClick = SetMainDataAndOpenWnd;
        UIEventListener.Get(m_CloseItemTipBtn).onClick = CloseItemTip;
        UIEventListener.Get(m_ShowItemTipBtn.gameObject).onClick = SetItemTip;
        NGUITools.SetActive(m_MainDataBtn.gameObject, false);
    }

    void Init()
    {
        if(!m_bInit)
        {
            CreateEventBookObj();
            m_bInit = true;
        }
        
    }

    public void ObjShow()
    {
        if(m_bShow)
            ObjShow(false);
        else
            ObjShow(true);
    }

    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (bShow)
        {
            if (gameObject.activeSelf == false)
                gameObject.SetActive(true);
            MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
            GData.soundManager.PlayLvUpTake();
            // Cards are built once; later shows only reset to the selection pane and close the
            // item tip.
            Init();
            UpdateDate();
        }
        else
        {
            if (gameObject.activeSelf == true)
                gameObject.SetActive(false);
        }
    }

    void UpdateDate()
    {
        ControlWnd(false);
        CloseItemTip(null);
    }

    public void ControlWnd(bool bMainDataWnd)
    {
        // Only opening the detail pane registers it with the back key handling.
        if (bMainDataWnd)
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.EVENTBOOKWND, BackKeys.BackBtnType.EVENTBOOK_MAIN_DATA);
        m_MainDataWnd.SetActive(bMainDataWnd);
        m_SelectEventBookWnd.SetActive(!bMainDataWnd);
    }

    void SetMainDataAndOpenWnd(GameObject Obj)
    {
        // Old tiles are destroyed first so that repeated selections do not stack tiles in the
        // grid.
        ClearGameObjList();
        SetMainData();

        ControlWnd(true);
    }

    void SetMainData()
    {
        m_MainDataTitle.text = m_Target.m_EventBookData.pTitle;
        if(m_Target.m_EventBookData.cSetType == TELRELIN.GameData._EVENTBOOKDATA_.SET_TYPE.HERO)
        {
            foreach (uint uHeroID in m_Target.m_EventBookData.uIDs)
            {
                // bShow is whether the hero picture ID is logged, which chooses between an
                // animated portrait and a darkened one.
                EventBookHero EventBookHero = EventBookHero.Create(m_MainDataGrid.transform, new Vector3(0, 0, -5), uHeroID, 
                    GData.PlayerParams.m_LogHeroPicID.Contains(uHeroID));

                // The display name comes from the first hero whose uPicid equals this ID, found by
                // scanning the whole hero table for each tile.
                IList<TELRELIN.GameData._HERODATA_> HeroList = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetDataList();
                foreach (TELRELIN.GameData._HERODATA_ HeroData in HeroList)
                {
                    if (uHeroID == HeroData.uPicid)
                    {
                        EventBookHero.m_HeroName.text = HeroData.pName;
                        break;
                    }
                }
                m_ObjList.Add(EventBookHero.gameObject);
            }
        }
        else if (m_Target.m_EventBookData.cSetType == TELRELIN.GameData._EVENTBOOKDATA_.SET_TYPE.EQUIP)
        {
            foreach (uint uEquipID in m_Target.m_EventBookData.uIDs)
            {
                TELRELIN.GameData._EQUIPDATA_ EquipData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EQUIPDATA_>.GetData(uEquipID);
                // Owned equipment, meaning a key in m_LogEquips, gets a normal icon and a
                // clickable tip through SetEquipTip.
                EventBookEquip EventBookEquip = EventBookEquip.Create(m_MainDataGrid.transform, new Vector3(0, 0, -5), EquipData,
                    GData.PlayerParams.m_LogEquips.ContainsKey(uEquipID), SetEquipTip);
                
                m_ObjList.Add(EventBookEquip.gameObject);
            }
        }
        else
        {
            // Other set types leave the grid empty and skip both the reposition and the reward
            // icon.
            return;
        }
        m_MainDataGrid.repositionNow = true;
        TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(m_Target.m_EventBookData.uItem);
        if (ItemData != null)
        {
            m_ItemPic.LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
        }
    }

    void ClearGameObjList()
    {
        foreach (GameObject Obj in m_ObjList)
        {
            Destroy(Obj);
        }
        m_ObjList.Clear();
    }

    void GetRewardItem(GameObject Obj)
    {
        // Only a complete set whose reward is still unclaimed sends C2M_FinishEventBook.
        if (m_Target.bGetReward)
            return;
        if (m_Target.bCanGet)
        {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_FinishEventBook()
            {
                uEventBookID = m_Target.m_EventBookData.id
            });
        }
    }

    public void M2CFinishEventBook(uint uID)
    {
        // SetData re-reads the player's completion record, so the card switches to its claimed
        // state if that record now holds the id.
        if (m_HeroTypeList.ContainsKey(uID))
            m_HeroTypeList[uID].SetData(m_HeroTypeList[uID].m_EventBookData);
        if (m_EquipTypeList.ContainsKey(uID))
            m_EquipTypeList[uID].SetData(m_EquipTypeList[uID].m_EventBookData);
        m_GetBtn.isEnabled = false;
        m_GetBtnName.color = m_CanNotGetColor;
    }

    void CreateEventBookObj()
    {
        int uIndex = 0;
        IList<TELRELIN.GameData._EVENTBOOKDATA_> EventBookDataList = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EVENTBOOKDATA_>.GetDataList();
        foreach (TELRELIN.GameData._EVENTBOOKDATA_ EventBookData in EventBookDataList)
        {
            if (EventBookData.cSetType == TELRELIN.GameData._EVENTBOOKDATA_.SET_TYPE.HERO)
            {
                // Hero cards alternate columns by index, and each one steps down half a row: y =
                // Count * -200 / 2. So the first four cards sit at (-175, 0), (175, -100), (-175,
                // -200) and (175, -300).
                if(uIndex % 2 == 0)
                    m_HeroTypeList.Add(EventBookData.id, EventBookObj.Create(m_EventBookObjParent, new Vector3(m_LeftPosX, m_HeroTypeList.Count * m_PreYRange / 2, -5),
                        EventBookData, SelectSet, SetItemTip));
                else
                    m_HeroTypeList.Add(EventBookData.id, EventBookObj.Create(m_EventBookObjParent, new Vector3(m_RightPosX, m_HeroTypeList.Count * m_PreYRange / 2, -5),
                        EventBookData, SelectSet, SetItemTip));
                uIndex++;
            }
        }

        // Integer division makes 1 / 2 zero, so this asks for 5 - Count / 2 left placeholders; for
        // example, 6 hero sets give 2, and 10 or more give none.
        CreateEmptyObj(true, 5 - (m_HeroTypeList.Count + 1 / 2)/2);

        uIndex = 0;
        foreach (TELRELIN.GameData._EVENTBOOKDATA_ EventBookData in EventBookDataList)
        {
            if (EventBookData.cSetType == TELRELIN.GameData._EVENTBOOKDATA_.SET_TYPE.EQUIP)
            {
                // Equipment cards continue below everything placed so far: y = (heroes +
                // placeholders + equipment so far) * -100 + 20.
                if(uIndex % 2 == 0)
                    m_EquipTypeList.Add(EventBookData.id, EventBookObj.Create(m_EventBookObjParent, 
                        new Vector3(m_LeftPosX, (m_HeroTypeList.Count + m_EmptyTypeList.Count + m_EquipTypeList.Count) * m_PreYRange / 2 + 20, -5),
                        EventBookData, SelectSet, SetItemTip));
                else
                    m_EquipTypeList.Add(EventBookData.id, EventBookObj.Create(m_EventBookObjParent,
                        new Vector3(m_RightPosX, (m_HeroTypeList.Count + m_EmptyTypeList.Count + m_EquipTypeList.Count) * m_PreYRange / 2 + 20, -5),
                        EventBookData, SelectSet, SetItemTip));
                uIndex++;
            }
        }


        // Right-column placeholders make up the difference between the number of hero cards and
        // equipment cards.
        CreateEmptyObj(false, m_HeroTypeList.Count - m_EquipTypeList.Count);
    }

    /// <summary>
    /// Empty cards are keyed by their running count, so keys stay unique across calls.
    /// </summary>
    void CreateEmptyObj(bool bLeft, int nNum)
    {
        // Comparing uint i with int nNum widens both to long, so a zero or negative nNum runs the
        // loop zero times.
        for (uint i = 1; i <= nNum; ++i)
        {
            if (bLeft)
            {
                // Left placeholders sit at (heroes + placeholders so far) * -200, a full row step;
                // right ones sit at (equipment + placeholders so far) * -200 - 100.
                m_EmptyTypeList.Add((uint)(m_EmptyTypeList.Count + 1), EventBookObj.CreateEmpty(m_EventBookObjParent, new Vector3(m_LeftPosX, (m_HeroTypeList.Count + m_EmptyTypeList.Count) * m_PreYRange, -1)));
            }
            else
            {
                m_EmptyTypeList.Add((uint)(m_EmptyTypeList.Count + 1), EventBookObj.CreateEmpty(m_EventBookObjParent, new Vector3(m_RightPosX, (m_EquipTypeList.Count + m_EmptyTypeList.Count) * m_PreYRange + -100, -1)));
            }
            
        }
    }

    void SelectSet(EventBookObj EventBookObj)
    {
        m_Target = EventBookObj;
        // The claim button is active only for a complete set whose reward has not been claimed,
        // and its label color follows the same test.
        m_GetBtn.isEnabled = !EventBookObj.bGetReward && EventBookObj.bCanGet;
        m_GetBtnName.color = (!EventBookObj.bGetReward && EventBookObj.bCanGet) ? m_CanGetColor : m_CanNotGetColor;
        SetMainDataAndOpenWnd(EventBookObj.gameObject);
    }

    void SetItemTip(GameObject obj)
    {
        if (m_Target != null && m_Target.m_EventBookData != null)
        {
            // Shows the reward item of the selected set; does nothing before any card is chosen.
            SetItemTip(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(m_Target.m_EventBookData.uItem));
        }
    }

    void SetItemTip(TELRELIN.GameData._ITEMDATA_ ItemData)
    {
        m_ItemTip_ItemName.text = ItemData.pName;
        m_ItemTip_ItemComment.text = ItemData.pComment;
        m_ItemTip_ItemPic.LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
        m_ItemTip.SetActive(true);
    }

    void SetEquipTip(TELRELIN.GameData._EQUIPDATA_ EquipData)
    {
        m_ItemTip_ItemName.text = EquipData.pName;
        m_ItemTip_ItemComment.text = EquipData.pComment;
        m_ItemTip_ItemPic.LoadAndSetIconExbyItemIcon(EquipData.pIcon, EquipData.pPath);
        m_ItemTip.SetActive(true);
    }

    void CloseItemTip(GameObject Obj)
    {
        m_ItemTip.SetActive(false);
    }
}
