/*
 * Runs the quest menu, which has a row of tab buttons, a guide-quest panel and one shared QuestWnd
 * child. ObjShow(true) calls Init, which refreshes the badge count for each subset the region
 * allows, fills the guide panel through SetGuideQuest and shows the tabs again. A tab click goes
 * through a tutorial guard, then OpenCWnd and OpenWndCallBack, which hide the current child window
 * and reopen it in the chosen mode; the tabs and guide panel hide while it is open. The guide
 * panel's reward button and reward icons act on m_NowQuest, which SetGuideQuest sets.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;

public class QuestWndList : MonoBehaviour
{
    /// <summary>
    /// Tab kinds used to pick badge counts, back-key entries and the child window's mode; the byte
    /// values are not used anywhere in this class.
    /// </summary>
    public enum SubsetType : byte
    {
        DAILY = 0,
        QUEST_MAIN = 1,
        QUEST_SUB = 2,
        ACHIEVEMENT = 3,
        EVENTBOOK = 4,
        BKEVENT = 5,
        QUEST_FB = 6,   
        ACTIVITY = 7
    }
    /// <summary>
    /// Child window created lazily by CreateQuestWnd and then reused; CloseWnd hides it, or
    /// destroys it when asked to.
    /// </summary>
    public QuestWnd		m_QuestWnd;
    /// <summary>
    /// Indexed by position in Start: 0 daily, 1 activity, 2 main, 3 sub, 4 achievement, 5 back
    /// event, so at least six entries are needed.
    /// </summary>
    public GameObject[]	m_QuestBtns;
    public GameObject 	m_QuestField;
    public GameObject 	m_QuestEndField;
    public GameObject 	m_GetRewardBtn;
    /// <summary>
    /// Reward slots whose positions match quest.uItems: SetRewardData fills slots 0 and 1, and
    /// ClickRewardItem maps a clicked slot back to the item by its index here.
    /// </summary>
    public GameObject[] m_Rewards;
    public UILabel		m_QuestInfo;
    public UILabel      m_Progress;
	public UISprite m_GetRewardSprite;
	public TweenColor m_GetRewardTweenColor;
	public UISprite[] m_RewardSprite;
	
    public _ITEMDATA_ m_RewardItems;
    /// <summary>
    /// Guide quest shown in the panel; SetGuideQuest replaces it, and until then ClickGetRewardBtn
    /// sends the id of this default instance.
    /// </summary>
    public _QUESTDATA_ m_NowQuest = new _QUESTDATA_();
    private bool _bInit = false;

    void Start()
    {
        // Button order here must match the tab layout, because each index is tied to one handler.
        UIEventListener.Get(m_QuestBtns[0]).onClick += OpenDailyQuestAndActivityList;
        UIEventListener.Get(m_QuestBtns[1]).onClick += OpenActivityQuestList;
        UIEventListener.Get(m_QuestBtns[2]).onClick += OpenMainQuestList;
        UIEventListener.Get(m_QuestBtns[3]).onClick += OpenSubQuestList;
        UIEventListener.Get(m_QuestBtns[4]).onClick += OpenAchievementWnd;
        UIEventListener.Get(m_QuestBtns[5]).onClick += OpenBackEventList;

        UIEventListener.Get(m_GetRewardBtn).onClick += ClickGetRewardBtn;

        // Every reward slot shares one handler, which works out the slot from the clicked object.
        foreach (var i in m_Rewards)
        {
            UIEventListener.Get(i.gameObject).onClick += ClickRewardItem;
        }
    }

    void Init()
    {
        if (_bInit == false)
        {
            // Picks the subsets whose badges are refreshed: the JP list has no EVENTBOOK, and
            // QUEST_FB is added only for TI with a logged-in FB player. UpdateCountObj has no case
            // for EVENTBOOK or QUEST_FB, so for those entries it computes a count but shows
            // nothing.
            var types = new SubsetType[] {};
            if (GData.CheckCountry_JP())
            {
                types = new SubsetType[]
                {
                    SubsetType.DAILY,
                    SubsetType.ACTIVITY,
                    SubsetType.QUEST_MAIN,
                    SubsetType.QUEST_SUB,
                    SubsetType.ACHIEVEMENT,
                    SubsetType.BKEVENT
                };
            }
            else if(GData.CheckCountry_TI() && FBImplement.m_self.FBIsPlayerLogin())
            {
                types = new SubsetType[]
                {
                    SubsetType.DAILY,
                    SubsetType.ACTIVITY,
                    SubsetType.QUEST_MAIN,
                    SubsetType.QUEST_SUB,
                    SubsetType.ACHIEVEMENT,
                    SubsetType.EVENTBOOK,
                    SubsetType.BKEVENT,
                    SubsetType.QUEST_FB
                };
            }
            else if(GData.CheckCountry_TI() && FBImplement.m_self.FBIsPlayerLogin()==false)
            {
                types = new SubsetType[]
                {
                    SubsetType.DAILY,
                    SubsetType.ACTIVITY,
                    SubsetType.QUEST_MAIN,
                    SubsetType.QUEST_SUB,
                    SubsetType.ACHIEVEMENT,
                    SubsetType.EVENTBOOK,
                    SubsetType.BKEVENT
                };
            }
            else
            {
                types = new SubsetType[]
                {
                    SubsetType.DAILY,
                    SubsetType.ACTIVITY,
                    SubsetType.QUEST_MAIN,
                    SubsetType.QUEST_SUB,
                    SubsetType.ACHIEVEMENT,
                    SubsetType.EVENTBOOK,
                    SubsetType.BKEVENT
                };
            }
            foreach (var type in types)
            {
                UpdateCountObj(type);
            }

            SetGuideQuest();
        }
        
        // Runs whether or not the block above ran, so tabs that OpenCWnd hid come back each time
        // the list is shown.
        foreach (var i in m_QuestBtns)
        {
            i.SetActive(true);
        }
    }

    /// <summary>
    /// With bDestroy false the instance stays, so CreateQuestWnd can reuse it without loading the
    /// prefab again.
    /// </summary>
    void CloseWnd(bool bDestroy)
    {
        if (m_QuestWnd != null)
        {
            if (bDestroy)
            {
                DestroyImmediate(m_QuestWnd.gameObject);
            }
            else
            {
                m_QuestWnd.gameObject.SetActive(false);
            }
        }
    }
    //日常
    public void OpenDailyQuestAndActivityList(GameObject go)
    {
        // Tutorial guard: while NewHandWnd exists and its group at m_uPlayIndexMax has uGroup 40,
        // a tab with a badge count of zero ignores the click; the other tab handlers below repeat
        // this check for their own subsets.
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40 && GetQuestStepCompleteNum(SubsetType.DAILY) == 0)
        {
            return;
        }
        OpenCWnd(SubsetType.DAILY);
    }
    //活动
    public void OpenActivityQuestList(GameObject go)
    {
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40 && GetQuestStepCompleteNum(SubsetType.ACTIVITY) == 0)
        {
            return;
        }
        OpenCWnd(SubsetType.ACTIVITY);
    }
    //主线
    public void OpenMainQuestList(GameObject go)
    {
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40 && GetQuestStepCompleteNum(SubsetType.QUEST_MAIN) == 0)
        {
            return;
        }
        OpenCWnd(SubsetType.QUEST_MAIN);
    }
    //支线
    public void OpenSubQuestList(GameObject go)
    {
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40 && GetQuestStepCompleteNum(SubsetType.QUEST_SUB) == 0)
        {
            return;
        }
        OpenCWnd(SubsetType.QUEST_SUB);
    }
    //成就
    public void OpenAchievementWnd(GameObject go)
    {
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40 && GetQuestStepCompleteNum(SubsetType.ACHIEVEMENT) == 0)
        {
            return;
        }
        OpenCWnd(SubsetType.ACHIEVEMENT);
    }
    //回归
    public void OpenBackEventList(GameObject go)
    {
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40 && GetQuestStepCompleteNum(SubsetType.BKEVENT) == 0)
        {
            return;
        }
        OpenCWnd(SubsetType.BKEVENT);
    }
    //FB
    public void OpenFBQuestWnd(GameObject go)
    {
        // Unlike the other tabs, this guard reads the badge label on the clicked button's
        // MenuBtn01 and treats an empty label as nothing to do; a button without that component
        // does nothing.
        MenuBtn01 type = go.GetComponent<MenuBtn01>();
        if (type == null)
        {
            return;
        }
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40 && type.m_CounterLabel.text == string.Empty )
        {
            return;
        }
        OpenCWnd(SubsetType.QUEST_FB);
    }
    /// <summary>
    /// Each case only registers the back-key pair; the FB case pairs the list with QUEST_FB_WND
    /// rather than QUEST_WND. EVENTBOOK hits the default and returns before any window changes.
    /// cbParams is filled here but not passed anywhere in this method.
    /// </summary>
    public void OpenCWnd(SubsetType Type)
    {
        object[] cbParams = new object[1];
        switch (Type)
        {
            case SubsetType.DAILY://每日
                cbParams[0] = SubsetType.DAILY;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                break;
            case SubsetType.ACTIVITY://活动
                cbParams[0] = SubsetType.ACTIVITY;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                break;
            case SubsetType.QUEST_MAIN:// 主线
                cbParams[0] = SubsetType.QUEST_MAIN;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                break;
            case SubsetType.QUEST_SUB:	//Subwindow
                cbParams[0] = SubsetType.QUEST_SUB;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                break;
            case SubsetType.ACHIEVEMENT://成就
                cbParams[0] = SubsetType.ACHIEVEMENT;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                break;
            case SubsetType.BKEVENT://回归
                cbParams[0] = SubsetType.BKEVENT;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_WND);
                break;
            case SubsetType.QUEST_FB:			//FB
                cbParams[0] = SubsetType.QUEST_FB;
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.QUEST_LIST_WND, BackKeys.BackBtnType.QUEST_FB_WND);
                break;
            default:
                return;// 无类型
        }

        // The child window opens first; after that the guide fields and every tab button are
        // hidden until Init shows the tabs again.
        OpenWndCallBack(Type);

        m_QuestEndField.SetActive(false);
        m_QuestField.SetActive(false);
        foreach (var i in m_QuestBtns)
        {
            i.SetActive(false);
        }
    }

    /// <summary>
    /// Same as the typed overload, taking the subset from the first element; a null or empty array
    /// does nothing.
    /// </summary>
    public void OpenWndCallBack(object[] callObjs)
    {
        if (callObjs == null || callObjs.Length == 0)
        {
            return;
        }
        OpenWndCallBack((SubsetType)callObjs[0]);
    }

    public void OpenWndCallBack(SubsetType type)
    {
        // Hides the shared QuestWnd first, so for QUEST_FB only the FB window stays visible, and
        // for EVENTBOOK the call only hides it.
        CloseWnd(false);
        switch (type)
        {
            case SubsetType.DAILY:
                CreateQuestWnd(QuestWnd.WndType.DAILY);
                break;
            case SubsetType.ACTIVITY:
                CreateQuestWnd(QuestWnd.WndType.ACTIVITY);
                break;
            case SubsetType.QUEST_MAIN:
                CreateQuestWnd(QuestWnd.WndType.MAIN);
                break;
            case SubsetType.QUEST_SUB://Subwindow
                CreateQuestWnd(QuestWnd.WndType.SUB);
                break;
            case SubsetType.ACHIEVEMENT://成就
                CreateQuestWnd(QuestWnd.WndType.ACHIEVEMENT);
                break;
            case SubsetType.BKEVENT://Back
                CreateQuestWnd(QuestWnd.WndType.BKEVENT);
                break;
            case SubsetType.QUEST_FB:			//FB
                CreateFBQuestWnd();
                break;
        }
    }

    public void CreateQuestWnd(QuestWnd.WndType Type)
    {
        // The prefab is loaded only once; later calls just switch the mode of the same instance. z
        // = -100 puts it in front of the list.
        if (m_QuestWnd == null)
        {
            m_QuestWnd = GData.dataLoadManager.LoadObject("QuestWnd", "ResGUI/QuestWnd/").GetComponent<QuestWnd>();
                        
            m_QuestWnd.transform.parent = this.transform;
            m_QuestWnd.transform.localPosition = new Vector3(0, 0, -100);
        }

        // The mode is set before the object is activated, so it is already in place when the
        // window shows.
        m_QuestWnd.SetWndType(Type);
        m_QuestWnd.gameObject.SetActive(true);
        m_QuestWnd.ObjShow(true);
    }

    //---fb
    public void CreateFBQuestWnd()
    {
        // FB windows go through GeneralWnd and are reparented under this list each call. The
        // object is switched off through NGUITools and then back on, so its components see a fresh
        // activation even if Create gave back an active object.
        GeneralWnd<FBQuestWnd>.Create("FBQuestWnd", "ResGUI/QuestWnd/",false);

        GeneralWnd<FBQuestWnd>.m_Self.transform.parent = this.transform;
        GeneralWnd<FBQuestWnd>.m_Self.transform.localPosition = new Vector3(0, 0, 0);
        NGUITools.SetActive(GeneralWnd<FBQuestWnd>.m_Self.gameObject, false);
        GeneralWnd<FBQuestWnd>.m_Self.gameObject.SetActive(true);
    }
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            // Showing the list sets the screen title and background, plays a sound, then runs Init
            // to refresh badges, the guide quest and the tabs.
            MainScreen.self.ChangeTitleAndBg("QuestWndList_BG", "ui22");
            GData.soundManager.PlayLvUpTake();
            Init();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    public void ClickGetRewardBtn(GameObject go)
    {
        // Sends just one quest id, the guide quest picked last by SetGuideQuest.
        NetworkTask.PostPacket(new C2M_FinishQuest()
        {
            uQuestIDs = new uint[1] { m_NowQuest.id }
        });
    }

    public void SetGuideQuest()
    {
        // Player quest records whose table entry has cType 16. Records with no table entry are
        // dropped.
        List<DB_QUEST_DATA> list = GData.PlayerParams.m_QuestData.Values.ToList().FindAll(r =>
        {
            _QUESTDATA_ _data = _GAMEDATA_<uint, _QUESTDATA_>.GetData(r.uQuestID);
            if (_data != null)
            {
                if (_data.cType == 16)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        });

        // The total counts open cType 16 table entries (cOpen 1), while Finish counts the player's
        // records at cStep 2. For example, 3 finished out of 5 open shows "3/5".
        List<_QUESTDATA_> _FpList = _GAMEDATA_<uint, _QUESTDATA_>.GetDataList().ToList().FindAll(r => r.cType == 16 && r.cOpen == 1);

        int Finish = 0, All =0;


        if (list != null)
        {
            Finish = list.FindAll(r => r.cStep == 2).Count;

            All = _FpList.Count;

            // With no open entries, or all of them finished, the end panel replaces the quest
            // panel.
            if (All == 0 || Finish == All)
            {
                m_QuestField.SetActive(false);
                m_QuestEndField.SetActive(true);
            }
            else
            {
                // Takes the first record at step 0 or 1, in m_QuestData.Values order. If none
                // qualifies, m_NowQuest keeps its earlier value and the rewards below come from
                // it.
                for (int i = 0;i < list.Count;i++)
                {
                    if (list[i].cStep == 0 || list[i].cStep == 1)
                    {
                        m_NowQuest = _GAMEDATA_<uint, _QUESTDATA_>.GetData(list[i].uQuestID);

                        // Shows the quest comment and the player's uFinCnt1 against the table's
                        // uFinCnt1, e.g. "( label : 2/10 )", where the label comes from string
                        // 5148.
                        m_QuestInfo.text = m_NowQuest.pComment + "\n" + "( " + _STRINGDATA_.GetString(5148) + " : " + list[i].uFinCnt1.ToString() + "/" + m_NowQuest.uFinCnt1.ToString() + " )";

                        m_Progress.text = Finish.ToString() + "/" + All.ToString();

                        // The reward button is highlighted at step 1. At step 0 it is also
                        // highlighted when cFinType1 is 8, 6 or 7 and the player's nPoints, nMoney
                        // or nLink (in that order) reaches uFinCnt1. Otherwise it is greyed and
                        // its tween stops.
                        if (list[i].cStep == 1)
                        {
                            m_GetRewardSprite.ChangeParentColor();
                            m_GetRewardTweenColor.enabled = true;
                        }
                        else if ((m_NowQuest.cFinType1 == 8 && GData.PlayerParams.m_SelfData.nPoints >= m_NowQuest.uFinCnt1) ||
                            (m_NowQuest.cFinType1 == 6 && GData.PlayerParams.m_SelfData.nMoney >= m_NowQuest.uFinCnt1) ||
                            (m_NowQuest.cFinType1 == 7 && GData.PlayerParams.m_SelfData.nLink >= m_NowQuest.uFinCnt1))
                        {
                            m_GetRewardSprite.ChangeParentColor();
                            m_GetRewardTweenColor.enabled = true;
                        }
                        else
                        {
                            m_GetRewardSprite.ChangeGray();
                            m_GetRewardTweenColor.enabled = false;
                        }
                        break;
                    }
                    
                }

                SetRewardData(m_NowQuest);
                m_QuestField.SetActive(true);
                m_QuestEndField.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills only the first two reward slots. An item id of 0 hides a slot, and any other id loads
    /// that item's icon into the matching m_RewardSprite. A null quest leaves the slots unchanged.
    /// </summary>
    public void SetRewardData(_QUESTDATA_ quest)
    {
        if (quest == null)
        {
            return;
        }
        for (int i = 0;i < 2;i++)
        {
            if (quest.uItems[i] == 0)
            {
                m_Rewards[i].SetActive(false);
                continue;
            }
            else
            {
                m_Rewards[i].SetActive(true);
                _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(quest.uItems[i]);
                m_RewardSprite[i].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath);
            }
        }
    }

    /// <summary>
    /// 獲得Quest 完成的數量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetQuestStepCompleteNum(SubsetType type )
    {
        // Counts player quest records at cStep 1 whose table cType matches the subset: DAILY 4 or
        // 5, ACTIVITY 6, QUEST_MAIN 1, QUEST_SUB 2. The result drives both the badges and the
        // tutorial guard.
        int count = 0;
        switch (type)
        {
            case SubsetType.DAILY:
                count = GData.PlayerParams.m_QuestData.Values.ToList().FindAll(r =>
                {
                    if (r.cStep != 1)
                    {
                        return false;
                    }
                    _QUESTDATA_ _data = _GAMEDATA_<uint, _QUESTDATA_>.GetData(r.uQuestID);
                    if (_data != null)
                    {
                        if (_data.cType == 5 || _data.cType == 4)
                        {
                            return true;
                        }
                    }
                    return false;
                }).Count;
                break;
            case SubsetType.ACTIVITY:
                count = GData.PlayerParams.m_QuestData.Values.ToList().FindAll(r =>
                {
                    if (r.cStep != 1)
                    {
                        return false;
                    }
                    _QUESTDATA_ _data = _GAMEDATA_<uint, _QUESTDATA_>.GetData(r.uQuestID);
                    if (_data != null && _data.cType == 6)
                    {
                        return true;
                    }
                    return false;
                }).Count;
                break;
            case SubsetType.QUEST_MAIN:
                count = GData.PlayerParams.m_QuestData.Values.ToList().FindAll(r =>
                {
                    if (r.cStep != 1)
                    {
                        return false;
                    }
                    _QUESTDATA_ _data = _GAMEDATA_<uint, _QUESTDATA_>.GetData(r.uQuestID);
                    if (_data != null && _data.cType == 1)
                    {
                        return true;
                    }
                    return false;
                }).Count;
                break;
            case SubsetType.QUEST_SUB:
                count = GData.PlayerParams.m_QuestData.Values.ToList().FindAll(r =>
                {
                    if (r.cStep != 1)
                    {
                        return false;
                    }
                    _QUESTDATA_ _data = _GAMEDATA_<uint, _QUESTDATA_>.GetData(r.uQuestID);
                    if (_data != null && _data.cType == 2)
                    {
                        return true;
                    }
                    return false;
                }).Count;
                break;
            case SubsetType.ACHIEVEMENT:
                // Counts achievement table entries the player does not have yet whose uCost the
                // player's nAchievement already reaches.
                count = _GAMEDATA_<uint, _ACHIEVEMENT_>.GetDataList().ToList().FindAll(r => !GData.PlayerParams.m_AchievementData.ContainsKey(r.id) && GData.PlayerParams.m_SelfData.nAchievement >= r.uCost).Count;
                break;
            case SubsetType.BKEVENT:
                // Back-event counting is left to PlayerParams; EVENTBOOK and QUEST_FB fall through
                // and return 0.
                count = GData.PlayerParams.GetCompleteBKEventCount();
                break;
        }

        return count;
    }

    /// <summary>
    /// Recomputes the count and pushes it to the badge for that subset; subsets without a case
    /// change nothing.
    /// </summary>
    public void UpdateCountObj(SubsetType type)
    {
        int count = GetQuestStepCompleteNum(type);
        switch (type)
        {
            case SubsetType.DAILY:
                CountObj.ShowCountObj(CountObj.CountType.QUEST_DAILY, count);
                break;
            case SubsetType.ACTIVITY:
                CountObj.ShowCountObj(CountObj.CountType.QUEST_ACTIVITY, count);
                break;
            case SubsetType.QUEST_MAIN:
                CountObj.ShowCountObj(CountObj.CountType.QUEST_MAIN, count);
                break;
            case SubsetType.QUEST_SUB:
                CountObj.ShowCountObj(CountObj.CountType.QUEST_SUB, count);
                break;
            case SubsetType.ACHIEVEMENT:
                CountObj.ShowCountObj(CountObj.CountType.QUEST_ACHIEVEMENT, count);
                break;
            case SubsetType.BKEVENT:
                CountObj.ShowCountObj(CountObj.CountType.QUEST_BK_EVENT, count);
                break;
        }

    }

    void ClickRewardItem(GameObject go)
    {
        // The slot's index in m_Rewards picks the matching uItems entry of the current guide
        // quest.
        ClickItem(m_NowQuest.uItems[System.Array.IndexOf(m_Rewards, go)]);
    }

    void ClickItem(uint itemID)
    {
        MainScreen.self.OpenItemTip(itemID);
    }

}
