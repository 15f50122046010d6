/*
 * Shows the heroes a player can take into a battle: an optional cooperation hero defined by the
 * map, then one row for each entry in the static g_FriendDatas. Create loads the prefab, parents
 * it, stores the click callback and hides it. ObjShow(true) runs Init, which picks the sort mode
 * once per instance, and then UpdateData, which rebuilds every row and sorts them. Sorting renames
 * the row GameObjects so that the name-sorted UIGrid lays them out. A row click either hands the
 * hero to m_ClickD while BossFightWnd is open, or opens PartyWnd and destroys this window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class InviteFriendBattleWnd : GeneralWnd<InviteFriendBattleWnd>
{
    /// <summary>
    /// Passed unchanged to PartyWnd.Create whenever a friend row is chosen outside a boss fight.
    /// </summary>
    public static long g_stamp = 0;
    public UIDraggablePanel m_AreaDragPanel;
    public UIGrid m_Grid;
    public UILabel m_LabelTip;
    public GameObject m_ReturnBtn;
    public GameObject m_BlackBg;
    public UISprite m_BackPic;
    #region 排序规则
    private bool m_bInit=false;
    /// <summary>
    /// Current sort mode. It indexes m_SortDelegateTipID and m_SortObj, and it selects a case in
    /// SetSortList.
    /// </summary>
    private byte m_cSortNum = 0;
    #endregion
    //Key=loginID
    public static SortedList<long, CLIENT_FRIEND_DATA> g_FriendDatas = new SortedList<long, CLIENT_FRIEND_DATA>();
    /// <summary>
    /// Friend rows keyed like g_FriendDatas. Only these rows are renamed, striped and considered
    /// for m_newhandObj; the cooperation row lives in m_SupportHeroList.
    /// </summary>
    public Dictionary<long, InviteFriendObj> m_FriendObjList = new Dictionary<long, InviteFriendObj>();
    private List<InviteFriendObj> m_SupportHeroList = new List<InviteFriendObj>();
    [HideInInspector]
    public InviteFriendObj m_newhandObj = null;
    public uint m_MapID;// 地图ID
    public bool m_ActivityMapWnd = false;

    public GameObject m_SortFriendBtnListObj;
    /// <summary>
    /// Label string ID for each sort mode, with the same index as m_cSortNum and m_SortObj.
    /// </summary>
    private uint[] m_SortDelegateTipID = new uint[] { 1116, 1123, 1165, 1166, 1167, 1168 };
    public GameObject m_BlackBtn;
    public GameObject m_HeroBtn;
    /// <summary>
    /// Sort buttons; a button's position in this array is the sort mode it selects (see OnSortObj).
    /// </summary>
    public GameObject[] m_SortObj = new GameObject[6];
    
    void Start()
    {
        UIEventListener.Get(m_ReturnBtn).onClick = ReturnBtn;
        UIEventListener.Get(m_HeroBtn).onClick = OnClickHeroBtn;
        UIEventListener.Get(m_LabelTip.gameObject).onClick = ClickLabelTip;
        foreach (GameObject item in m_SortObj)
        {
            // Each sort button gets UIDragPanelContents and an extra click handler that applies
            // its sort.
            item.AddComponent<UIDragPanelContents>();
            UIEventListener.Get(item).onClick += OnSortObj;
        }
        UIEventListener.Get(m_BlackBtn.gameObject).onClick = OnCloseSortList;

        if (GData.CheckCountry_JP())
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_JP", "ui_common01",true);
        }
        else if (GData.CheckCountry_TI())
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_TI", "ui_common01",true);
        }
        else
        {
            m_BackPic.LoadAndSetIconExbyAtlas("back_btn_n", "ui_common01",true);
        }
    }

    public static InviteFriendBattleWnd Create(Transform parentTrans, Vector3 localPos,ClickDelegate clickD)
    {
        string PackageName = "InviteFriendBattleWnd";
        GameObject obj = GData.dataLoadManager.LoadObject(PackageName, "ResGUI/BattleWnd/");
        InviteFriendBattleWnd script = obj.GetComponent<InviteFriendBattleWnd>();
        // The loaded object is activated at once, then hidden by ObjShow(false) after wiring, so
        // nothing is built until ObjShow(true).
        NGUITools.SetActive(script.gameObject, true);

        #region 把自己挂到父对象上
        script.transform.parent = parentTrans;
        script.transform.localPosition = localPos;
        #endregion
        script.m_ClickD = clickD;
        // The hero-select button starts hidden; nothing shown here turns it back on.
        script.m_HeroBtn.SetActive(false);
        script.ObjShow(false);
        return script;
    }

    private void Init()
    {
        // The dark backdrop appears only when the list is opened from a boss fight.
        if (BossFightWnd.m_Self != null)
        {
            m_BlackBg.SetActive(true);
        }
        else
        {
            m_BlackBg.SetActive(false);
        }
        m_ReturnBtn.SetActive(false);
        //是否开启标志
        if (m_bInit == false)
        {
            m_bInit = true;
            //初始化排序规则
            {
                // With the tutorial open the mode is forced to 1, the rank-then-level sort, so the
                // tutorial sees a fixed order. Otherwise the saved preference is used, with 0 when
                // none is stored.
                if (NewHandWnd.m_Self != null) //如果是新手引导，默认选择1（等级排序）
                {
                    m_cSortNum = 1;
                }
                else
                {
                    m_cSortNum = (byte)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_FRIEND_SELECT_SORT, 0);
                }
            }

            m_Grid.SetStartValue(true);
            // With sorted on, Reposition orders the grid children by GameObject name, which is
            // what SetSortList relies on.
            m_Grid.sorted = true;//排序操作
        }
        
    }
    
    /// <summary>
    /// 显示或隐藏整个Wnd
    /// </summary>
    /// <param name="bShow"></param>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
            GData.soundManager.PlayCharaTake();
            // Init must run before UpdateData: UpdateFriendList applies m_cSortNum, so the mode
            // has to be set first.
            Init();
            UpdateData();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void OnClickHeroBtn(GameObject obj)
    {
        // Acts only when this window is the one held by the party window. It hides this window,
        // replaces any hero-select window with a fresh boss-fight one whose pick goes to
        // GetSelectHero, and registers the back key.
        if (AlertPartyWnd.m_Self != null
                && AlertPartyWnd.m_Self.m_PartyObj.m_InviteFriendBattleWnd != null)
        {
            AlertPartyWnd.m_Self.m_PartyObj.m_InviteFriendBattleWnd.gameObject.SetActive(false);
            if (AlertPartyWnd.m_Self.m_PartyObj.m_HeroSelectWnd != null)
            {
                DestroyImmediate(AlertPartyWnd.m_Self.m_PartyObj.m_HeroSelectWnd.gameObject);
            }
            AlertPartyWnd.m_Self.m_PartyObj.m_HeroSelectWnd = HeroSelectWnd_Ver2.Create(AlertPartyWnd.m_Self.m_PartyObj.transform,
               new Vector3(0, 0, -200), HeroSelectWnd_Ver2.WndSize.ROWS_4, 1, HeroSelectWnd_Ver2.FilterType.BOSS_FIGHT,
               AlertPartyWnd.m_Self.m_PartyObj.GetSelectHero);
            AlertPartyWnd.m_Self.m_PartyObj.m_HeroSelectWnd.m_FriendBtn.SetActive(false);

            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BOSS_CHOICE_FRIENDHERO, BackKeys.BackBtnType.NULL);
        }
    }
    
    public void ReturnBtn(GameObject Obj)
    {
        //如果是在boss战中打开的好友随行列表
        if (BossFightWnd.m_Self != null)
        {        
            if (AlertPartyWnd.m_Self.m_PartyObj.m_HeroSelectWnd != null)
            {
                AlertPartyWnd.m_Self.m_PartyObj.m_HeroSelectWnd.gameObject.SetActive(true);
                Destroy(AlertPartyWnd.m_Self.m_PartyObj.m_InviteFriendBattleWnd.gameObject);
            }           
            else if (AlertPartyWnd.m_Self.m_PartyObj.m_InviteFriendBattleWnd != null)
            {
                Destroy(AlertPartyWnd.m_Self.m_PartyObj.m_InviteFriendBattleWnd.gameObject);
            }            
            return;
        }

        // For an activity map, return asks the server for that map's activity data. Otherwise it
        // reopens the map window and reselects the remembered area when one is set.
        if (m_ActivityMapWnd)
        {
            _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_MapID);
            C2M_GetActivityData packet = new C2M_GetActivityData()
            {
                uActivityID = mapData.nActivityNum,
                uMapID = m_MapID
            };
            NetworkTask.PostPacket(packet);
        }
        else
        {
            // The second argument is true only when a drop-item map is set and its item xid is
            // nonzero.
            MainScreen.self.OpenMapWndInner(true, MapWnd2.m_DropItemMap != null && MapWnd2.m_DropItemXid != 0);
            if (MapWnd2.m_uAreaID != 0)
            {
                GeneralWnd<MapWnd2>.m_Self.SetSelectStageArea(MapWnd2.m_uAreaID);
            }
        }
    }

    public void RecoverAp()
    {
        ObjShow(false);
        MainScreen.self.OpenRecoverApWnd(transform.parent.gameObject, 
            new Vector3(0, 0, -800), BackKeys.BackBtnType.FRIEND_DATA_TIP_BY_INVITE_FRIEND_BATTLE_WND);
    }

    /// <summary>
    /// 加载好友列表数据
    /// </summary>
    private void UpdateData()
    {
        UpdateFriendList();

        // UpdateFriendList has already applied the saved sort. Under the tutorial this sorts again
        // with mode 1 so m_newhandObj is chosen from that order.
        if ((NewHandWnd.m_Self)!= null)
        {
            SetSortList(1);
        }

        // While the quick-battle tutorial flag is not yet set, the main screen's tutorial callback
        // continues.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.NH_FLAG_MAP_FAST_NEW_BATTLE_CLICK))
        {
            MainScreen.self.NewHandCallBackDo();
        }
    }
    /// <summary>
    /// 引导中使用
    /// </summary>
    public void NewHandClickInviteFriendObj()
    {
        ClickInviteFriendObj(m_newhandObj);
    }

    private void ClickInviteFriendObj(InviteFriendObj inviteFriendObj)
    {
        if (inviteFriendObj != null)
        {
            // Stored in both branches, so the selection is kept whether or not a battle is
            // started.
            m_ClickFriendData = inviteFriendObj.m_FriendData;
            if (BossFightWnd.m_Self != null)
            {
                // In a boss fight the callback gets a one-element list with only the chosen hero.
                List<DB_HERO_DATA> list = new List<DB_HERO_DATA>();
                list.Add(inviteFriendObj.m_FriendData.friendDbHeroData);
                if (m_ClickD != null)
                {
                    m_ClickD(list);
                }
            }
            else
            {
                // The invite ID is derived from the account ID of the hero's owner. For a
                // cooperation row that hero comes from the data built in
                // InviteFriendObj.SetCooperationData.
                PartyWnd.Create(transform.parent, transform.position, m_MapID,
                SVR_DEFINE.LoginID2InviteID(inviteFriendObj.m_FriendData.friendDbHeroData.lAccID), //一场战斗房间
                     inviteFriendObj.m_FriendData, g_stamp, m_ActivityMapWnd, inviteFriendObj.m_IsCooperationHero, BackKeys.BackBtnType.NULL);

                if (NewHandWnd.m_Self != null)
                {
                    // The tutorial is given the party window's resend hook before this list is
                    // destroyed.
                    NewHandWnd.m_Self.OpenResend(GeneralWnd<PartyWnd>.m_Self.ResendCreateBattle);
                }
                DestroyWnd();
            }
        }
    }
    /// <summary>
    /// 更新好友背包数据
    /// </summary>
    public void UpdateFriendList()
    {
        //先删原来的
        if (m_FriendObjList.Count > 0)
        {
            var info = m_FriendObjList.Values.ToList();
            foreach (var item in info)
            {
                DestroyImmediate(item.gameObject);
            }
            m_FriendObjList.Clear();
        }
        foreach (var item in m_SupportHeroList)
        {
            if (item != null)
            {
                DestroyImmediate(item.gameObject);
            }
        }
        m_SupportHeroList.Clear();

        //再添加系统英雄
        if (m_MapID != 0)
        {
            _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(m_MapID);
            if (mapData != null)
            {
                // A cooperation row is added only when the map names both a hero and a nonzero
                // level and that hero's data exists. Its CLIENT_FRIEND_DATA is empty; the row
                // builds its own.
                if (mapData.uCooperationHero != 0 && mapData.uCooperationHeroLv != 0)
                {
                    CLIENT_FRIEND_DATA SupportData = new CLIENT_FRIEND_DATA();

                    _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(mapData.uCooperationHero);
                    if (data != null)
                    {
                        DB_HERO_DATA cooperationHero = CalculationsData.HeroTurntoDBHero(data, GData.PlayerParams.m_SelfData.login_id,
                            mapData.uCooperationHeroLv);
                        InviteFriendObj inviteFriendObj = InviteFriendObj.Create(m_Grid.transform, new Vector3(0, 0, -5), SupportData,
                            ClickInviteFriendObj, true, cooperationHero);
                        m_SupportHeroList.Add(inviteFriendObj);
                    }
                }
            }
        }

        //最后添加玩家好友
        foreach (KeyValuePair<long, CLIENT_FRIEND_DATA> item in g_FriendDatas)
        {
            if (m_FriendObjList.ContainsKey(item.Key))
            {
                m_FriendObjList[item.Key].SetData(item.Value);
            }
            else
            {
                InviteFriendObj inviteFriendObj = InviteFriendObj.Create(m_Grid.transform, new Vector3(0, 0, -5), item.Value,
                    ClickInviteFriendObj);

                m_FriendObjList.Add(item.Key, inviteFriendObj);
            }
        }

        // Applies and saves the current sort mode. It also closes the sort list and fills the tip
        // label.
        ClickLabelTip(m_cSortNum);       
        m_Grid.repositionNow = true;
        // The scroll panel and its clip range are both set back to y = -20, so the list opens at
        // the top.
        m_AreaDragPanel.gameObject.transform.localPosition = new Vector3(m_AreaDragPanel.gameObject.transform.localPosition.x, -20.0f,
                                m_AreaDragPanel.gameObject.transform.localPosition.z);
        m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange = new Vector4(m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange.x, -20.0f,
                                m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange.z, m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange.w);
    }

    /// <summary>
    /// This overload only opens the sort button list. The byte overload below applies a sort.
    /// </summary>
    private void ClickLabelTip(GameObject go)
    {
        m_SortFriendBtnListObj.SetActive(true);
    }
    private void OnSortObj(GameObject go)
    {
        // Array.IndexOf gives -1 for a sender that is not in m_SortObj. The byte cast makes that
        // 255, which ClickLabelTip then resets to 0.
        byte cType = (byte)Array.IndexOf(m_SortObj, go);
        ClickLabelTip(cType);
    }
    private void OnCloseSortList(GameObject go)
    {
        m_SortFriendBtnListObj.SetActive(false);
    }

    private void ClickLabelTip(byte cSortNum)
    {
        m_cSortNum = cSortNum;
        // Any mode at or past the six tip IDs falls back to 0 for the label and the saved
        // preference. SetSortList still receives the value as passed.
        if (m_cSortNum >= m_SortDelegateTipID.Length)
        {
            m_cSortNum = 0;
        }
        m_LabelTip.text = _STRINGDATA_.GetString(m_SortDelegateTipID[m_cSortNum]);
        SetSortList(cSortNum);
        // The mode is saved on every sort, so the next window instance starts with it.
        PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_FRIEND_SELECT_SORT, m_cSortNum);
    }

    /// <summary>
    /// 设置条目的背景上下颠倒
    /// </summary>
    private void SetRotation()
    {
        int inum = 1;
        if (m_FriendObjList.Values.Count == 0)
        {
            return;
        }
        // Rows are walked in name order, which matches the grid order. Odd positions keep the
        // background's normal rotation, and every even one is turned 180 degrees about Y, giving
        // alternating rows.
        foreach (InviteFriendObj item in m_FriendObjList.Values.ToList().OrderBy(r => r.gameObject.name))
        {
            if (inum % 2 == 0)
            {
                item.m_Background.gameObject.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                item.m_Background.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            inum = inum + 1;
        }
    }
    //这一次的排序是把好友的信息从低到高排列，而投入竞技场和属性排序是反向的，那是因为用
    //的String类型比较字母顺序造成的，算法依然是UInt类型求差
    /// <summary>
    ///排序，改变GameObject的name然后用UIGrid自动排列
    /// </summary>
    /// <param name="cType"></param>
    private void SetSortList(byte cType)
    {
        // The suffix starts at 10 and grows by one per row, so every name ends in a distinct
        // number even when two keys are equal.
        int i = 10;//防止添加多个同样的好友时GameObject名字相同
        switch (cType)
        {
            case 0:
                foreach (InviteFriendObj item in m_FriendObjList.Values)
                {
                    // "{000}" is a format item for argument 0, so it just prints the number. Level
                    // 50 gives 4294967295 - 50 = 4294967245, then the suffix, e.g. "424967245" +
                    // "10" = "429496724510". Higher levels give smaller names and sort first.
                    item.name = string.Format("{000}", UInt32.MaxValue - item.m_HeroBall.m_HeroDBData.nLevel) + (i++);
                }
                break;
            case 1:
                foreach (InviteFriendObj item in m_FriendObjList.Values)
                {
                    // The rank weighs 1000 per step above the level. Rank 5 at level 40 gives a
                    // key of 5040 and a name prefix of 4294962255, so it comes before rank 4 at
                    // any level below 1040.
                    item.name = string.Format("{000}", UInt32.MaxValue - (item.m_HeroBall.m_HeroData.cRank * 1000 +
                                                                          item.m_HeroBall.m_HeroDBData.nLevel)) + (i++);
                }
                break;
            case 2:
                foreach (InviteFriendObj item in m_FriendObjList.Values)
                {
                    // Cases 2 to 4 parse the HP, ATK and DEF numbers that SetData wrote into the
                    // row's labels, with the highest value first.
                    item.name = string.Format("{000}", UInt32.MaxValue - Convert.ToUInt32(
                        item.m_HeroAttrib_HP.text)) + (i++);
                }
                break;
            case 3:
                foreach (InviteFriendObj item in m_FriendObjList.Values)
                {
                    item.name = string.Format("{000}", UInt32.MaxValue - Convert.ToUInt32(
                        item.m_HeroAttrib_ATK.text)) + (i++);
                }
                break;
            case 4:
                foreach (InviteFriendObj item in m_FriendObjList.Values)
                {
                    item.name = string.Format("{000}", UInt32.MaxValue - Convert.ToUInt32(
                        item.m_HeroAttrib_DEF.text)) + (i++);
                }
                break;
            case 5:
                foreach (InviteFriendObj item in m_FriendObjList.Values)
                {
                    // The attribute is multiplied by -10000, so it raises the name. Attribute 2,
                    // rank 5, level 40 gives -20000 + 5040 = -14960 and a prefix of 4294967295 +
                    // 14960 = 4294982255. A higher attribute sorts later, and inside one attribute
                    // a higher rank and level sort earlier.
                    item.name = string.Format("{000}", UInt32.MaxValue - ((item.m_HeroBall.m_HeroData.cAttrib * -10000) +
                    (item.m_HeroBall.m_HeroData.cRank * 1000) + (item.m_HeroBall.m_HeroDBData.nLevel))) + (i++);
                }
                break;
        }
        // Reposition must come before SetRotation so the stripes follow the new order. The scroll
        // panel is then reset to the top the same way as in UpdateFriendList.
        m_Grid.Reposition();
        SetRotation();
        m_AreaDragPanel.gameObject.transform.localPosition = new Vector3(m_AreaDragPanel.gameObject.transform.localPosition.x, -20.0f,
                        m_AreaDragPanel.gameObject.transform.localPosition.z);
        m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange = new Vector4(m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange.x, -20.0f,
                                m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange.z, m_AreaDragPanel.gameObject.GetComponent<UIPanel>().clipRange.w);
        if (NewHandWnd.m_Self != null)
        {
            //得到排序后名字最小的条目
            foreach (InviteFriendObj item in m_FriendObjList.Values)
            {
                if (m_newhandObj == null)
                {
                    m_newhandObj = item;
                }
                else if (Convert.ToUInt64(item.name) < Convert.ToUInt64(m_newhandObj.name))
                {
                    m_newhandObj = item;
                }
            }
        }
        m_SortFriendBtnListObj.SetActive(false);
    }
    #region 被ClickDelegate委托使用的变量和方法
    /// <summary>
    /// 好友数据，不管是不是开启战斗，都会用
    /// </summary>
    public CLIENT_FRIEND_DATA m_ClickFriendData;
    /// <summary>
    /// 点击之后委托
    /// </summary>
    public ClickDelegate m_ClickD;
    /// <summary>
    /// Receives the heroes picked from the list; ClickInviteFriendObj always passes exactly one.
    /// </summary>
    public delegate void ClickDelegate(List<DB_HERO_DATA> list);
    #endregion
}
