/*
 * Runs a swipeable carousel of event pages. Init builds m_dic from server switches and the
 * country, mapping slot numbers to pages, and lays three title objects out as left, centre and
 * right. Dragging the content area goes to OnDrag, which slides and rescales the titles, relabels
 * them each time a whole slot is crossed, and opens the page nearest the centre. Releasing runs
 * BackToPoint, which snaps the titles back and commits the choice. Each child page is a singleton
 * window parented under this one and is built or torn down by ChangeChildWnd. m_nSelect,
 * m_nChildWndSelect and m_nSelectTemp are shared by all these paths, and together they decide when
 * open pages are destroyed.
 */
using TELRELIN.GameData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network;
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN;

public class EventWnd : GeneralWnd<EventWnd> 
{
    /// <summary>
    /// Order matters: ResetTitlePic casts these values to EVENT_TITLE_PIC_VALUE by ordinal, and
    /// GetTitleFromIndex and GetEventStatus switch on their integer values, so those lists must
    /// stay parallel to this one.
    /// </summary>
    public enum EVENT_TYPE
    {
        ACTIVITY_WND,
        INVITE_REWARD_WND,
        TAKE_VITEM_WND,
        WEEKLY_GIFT_WND,
        ACC_CHARGE_WND,
        FIRST_CHARGE_BONES_WND,
        DAILY_AP_WND,
        VIP_CHARGE_WND,        
        SHOPPING_CHARGE_WND,
        NUM
    }

    /// <summary>
    /// The key is the carousel slot and always runs 0..Count-1 with no gaps, because Init numbers
    /// entries with one running counter. Every wrap-around index computed against m_dic.Count
    /// relies on this.
    /// </summary>
    private Dictionary<int, EVENT_TYPE> m_dic = new Dictionary<int, EVENT_TYPE>();

    public GameObject m_DrawCardArea;
    public UIPanel m_DrawCardPanel;
    public GameObject m_DrawCardAllContents;

    public UISprite[] m_EventTitlePics;
    public UISprite[] m_New;
    public GameObject[] m_EventTitleObjs;
    public UILabel[] m_EventTitles;
    public UICheckbox[] m_CheckBoxs;
    public UIGrid m_CheckBoxArea;
    public GameObject m_ChildWnd;
    /// <summary>
    /// Width of one carousel slot; drag distance is measured in multiples of it.
    /// </summary>
    private const float TITLE_INTEVAL = 360f;

    private bool m_bInit;
    private int m_nSelect;      //以什么为中心的图片
    /// <summary>
    /// Previous selection. ChangeChildWnd compares it with m_nSelect and m_nChildWndSelect and
    /// destroys all child pages when any of them differ.
    /// </summary>
    private int m_nSelectTemp;
    /// <summary>
    /// Slot whose pictures sit in the centre during a drag. It is truncated, so it changes only
    /// after a full slot is crossed.
    /// </summary>
    private int m_nSelectInMoving;
    private int m_nChildWndSelect;//以什么为中心的子页面
    /// <summary>
    /// Horizontal drag since the last press, already multiplied by 1.5; it is reset to 0 on press.
    /// </summary>
    private float m_fTotalMoveX;

    /// <summary>
    /// Rest layout for the three title objects: index 0 left, 1 centre, 2 right. The centre sits at
    /// z -5, in front of the sides.
    /// </summary>
    private Vector3[] m_EventTitlePos = new Vector3[] 
    { 
        new Vector3(-TITLE_INTEVAL, 0, 0),
        new Vector3(0, 0, -5),
        new Vector3(TITLE_INTEVAL, 0, 0)
    };
    /// <summary>
    /// Scales matching m_EventTitlePos, so the side titles shrink to 0.6.
    /// </summary>
    private Vector3[] m_StoneScale = new Vector3[] 
    {
        new Vector3(0.6f, 0.6f, 1), 
        new Vector3(1, 1, 1), 
        new Vector3(0.6f, 0.6f, 1) 
    };
	/// <summary>
	/// Drag and press are hooked on the whole content area before Init, so input anywhere inside it
	/// moves the carousel.
	/// </summary>
	void Start () 
    {
        UIEventListener.Get(m_DrawCardAllContents).onDrag += DragContent;
        UIEventListener.Get(m_DrawCardAllContents).onPress += PressContent;
        Init();
	}

    private void Init()
    {
        // Only the switch-dependent slot list is built once. The layout reset below runs on every
        // Init, including each ObjShow(true).
        if (!m_bInit) 
        {
            m_DrawCardAllContents.transform.localPosition = Vector3.zero;
            // Clips the carousel panel to a 720 by 280 area centred 50 units below the panel
            // origin.
            m_DrawCardPanel.GetComponent<UIPanel>().clipRange = new Vector4(0, -50, 720, 280);
            m_bInit = true;

            int eventNum = 0;
            // ACTIVITY_WND always takes slot 0 and WEEKLY_GIFT_WND is always present. Every other
            // page is added only when its check passes, and VIP_CHARGE_WND is never added.
            m_dic.Add(eventNum++, EVENT_TYPE.ACTIVITY_WND);

            if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.INVITE_CODE_SYSTEM))
            {
                m_dic.Add(eventNum++, EVENT_TYPE.INVITE_REWARD_WND);
            }

            if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.TAKE_VITEM_SYSTEM))
            {
                m_dic.Add(eventNum++, EVENT_TYPE.TAKE_VITEM_WND);
            }

            m_dic.Add(eventNum++, EVENT_TYPE.WEEKLY_GIFT_WND);

            if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.ACC_CHARGE_SYSTEM))
            {
                m_dic.Add(eventNum++, EVENT_TYPE.ACC_CHARGE_WND);
            }

            if (!GData.CheckCountry_JP())
                m_dic.Add(eventNum++, EVENT_TYPE.FIRST_CHARGE_BONES_WND);

            if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.DAILY_AP_SYSTEM))
            {
                m_dic.Add(eventNum++, EVENT_TYPE.DAILY_AP_WND);
            }

            if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.SHOPPING_CHARGE_SYSTEM))
            {
                m_dic.Add(eventNum++, EVENT_TYPE.SHOPPING_CHARGE_WND);
            }
        }
        m_nSelect = 0;
        // m_nSelectTemp differs from m_nSelect here, so the ChangeChildWnd call below always
        // destroys open child pages and rebuilds the one for slot 0.
        m_nSelectTemp = 1;
        ResetTitlePic(m_nSelect);
        ChangeChildWnd(m_nSelect);
        // With m_nSelect 0, title object i goes to rest slot i. Positions and scales are read by i
        // from three-entry tables, so no more than three title objects can be used.
        for (int i = 0, index = m_nSelect; i < m_EventTitleObjs.Length; i++, index++)
        {
            index = (index + m_EventTitleObjs.Length) % m_EventTitleObjs.Length;
            m_EventTitleObjs[index].transform.localPosition = m_EventTitlePos[i];
            m_EventTitleObjs[index].transform.localScale = m_StoneScale[i];
            m_EventTitlePics[index].MakePixelPerfect();            
        }

        // Shows one checkbox per m_dic entry and hides the rest.
        for (int i = 0; i < m_CheckBoxs.Length; i++)
        {
            if ( i < m_dic.Count )
                m_CheckBoxs[i].gameObject.SetActive(true);
            else
                m_CheckBoxs[i].gameObject.SetActive(false);
        }
        // Multiplication binds tighter than the shift, so the grid moves by -15 per entry beyond
        // the first; for example, 5 entries give (-30*4)>>1 = -60.
        m_CheckBoxArea.gameObject.transform.localPosition = new Vector3(-30 * (m_dic.Count - 1) >> 1, m_CheckBoxArea.gameObject.transform.localPosition.y, m_CheckBoxArea.gameObject.transform.localPosition.z);
        m_CheckBoxArea.Reposition();
    }

    /// <summary>
    /// Destroys every child page type, whether or not it is currently open.
    /// </summary>
    private void CloseAllChildWnds()
    {
        ActivityWnd.DestroyWnd();
        FirstChargeBonusWnd.DestroyWnd();
        TakeVItemWnd.DestroyWnd();
        WeeklyGiftWnd.DestroyWnd();
        InviteRewardWnd.DestroyWnd();
        AccChargeWnd.DestroyWnd();
        DailyAPWnd.DestroyWnd();
        ShoppingChargeWnd.DestroyWnd();
    }

    //创建子页面
    private void ChangeChildWnd(int nSelect_t)
    {
        // Children are torn down when the committed, dragged and previous indices disagree; when
        // all three match, the open child is kept. The check reads these fields, not nSelect_t.
        if (m_nSelect != m_nChildWndSelect || m_nChildWndSelect != m_nSelectTemp || m_nSelect != m_nSelectTemp)
        {
            CloseAllChildWnds();
        }


        //根据UI序列不同而触发不同UI
        switch (m_dic[nSelect_t])
        {
            // m_dic[nSelect_t] throws for a slot outside 0..Count-1. Each case creates its page
            // only if the singleton is absent; if the page already exists, the method returns
            // early and leaves the checkbox alone.
            case EVENT_TYPE.ACTIVITY_WND:
                if ( ActivityWnd.m_Self == null )
                {
                    ActivityWnd.Create("ActivityWnd", "ResGUI/EventWnd/", false);
                    ActivityWnd.m_Self.transform.parent = transform;
                    ActivityWnd.m_Self.transform.localPosition = new Vector3(0, 0, -10);
                    ActivityWnd.m_Self.ObjShow(true);
                }
                else
                    return;
                break;
            case EVENT_TYPE.INVITE_REWARD_WND:
                if ( InviteRewardWnd.m_Self == null )
                {
                    InviteRewardWnd.Create("InviteRewardWnd","ResGUI/EventWnd/", false);
                    InviteRewardWnd.m_Self.transform.parent = transform;
                    InviteRewardWnd.m_Self.transform.localPosition = new Vector3(0, 0, -10);
                    InviteRewardWnd.m_Self.ObjShow(true);
                }
                else
                    return;
                break;
            case EVENT_TYPE.WEEKLY_GIFT_WND:
                if ( WeeklyGiftWnd.m_Self == null )
                {
                    WeeklyGiftWnd.Create("WeeklyGiftWnd", "ResGUI/EventWnd/", false);
                    WeeklyGiftWnd.m_Self.transform.parent = transform;
                    // The weekly gift page sits 180 units lower than the others. All pages are
                    // placed at z -10, in front of the titles.
                    WeeklyGiftWnd.m_Self.transform.localPosition = new Vector3(0, -180, -10);
                    WeeklyGiftWnd.m_Self.ObjShow(true);
                }
                else
                    return;
                break;
            case EVENT_TYPE.TAKE_VITEM_WND:
                if ( TakeVItemWnd.m_Self == null )
                {
                    TakeVItemWnd.Create("TakeVItemWnd","ResGUI/EventWnd/", false);
                    TakeVItemWnd.m_Self.transform.parent = transform;
                    TakeVItemWnd.m_Self.transform.localPosition = new Vector3(0, 0, -10);
                    TakeVItemWnd.m_Self.ObjShow(true);
                }
                else
                    return;
                break;
            case EVENT_TYPE.ACC_CHARGE_WND:
                if (AccChargeWnd.m_Self == null)
                {
                    AccChargeWnd.Create("AccChargeWnd", "ResGUI/EventWnd/", false);
                    AccChargeWnd.m_Self.transform.parent = transform;
                    AccChargeWnd.m_Self.transform.localPosition = new Vector3(0, 0, -10);
                    AccChargeWnd.m_Self.ObjShow(true);
                }
                else
                    return;
                break;
            case EVENT_TYPE.FIRST_CHARGE_BONES_WND:
                if (FirstChargeBonusWnd.m_Self == null)
                {
                    FirstChargeBonusWnd.Create("FirstChargeBonusWnd","ResGUI/EventWnd/", false);
                    FirstChargeBonusWnd.m_Self.transform.parent = transform;
                    FirstChargeBonusWnd.m_Self.transform.localPosition = new Vector3(0, 0, -10);
                    FirstChargeBonusWnd.m_Self.ObjShow(true);
                }
                else
                    return;
                break;
            case EVENT_TYPE.DAILY_AP_WND:
                if (DailyAPWnd.m_Self == null)
                {
                    DailyAPWnd.Create("DailyApWnd","ResGUI/EventWnd/", false);
                    DailyAPWnd.m_Self.transform.parent = transform;
                    DailyAPWnd.m_Self.transform.localPosition = new Vector3(0, 0, -10);
                    DailyAPWnd.m_Self.ObjShow(true);
                }
                else
                    return;
                break;
            case EVENT_TYPE.SHOPPING_CHARGE_WND:
                if ( ShoppingChargeWnd.m_Self == null )
                {
                    ShoppingChargeWnd.Create("ShoppingChargeWnd","ResGUI/EventWnd/", false);
                    ShoppingChargeWnd.m_Self.transform.parent = transform;
                    ShoppingChargeWnd.m_Self.transform.localPosition = new Vector3(0, 0, -10);
                    ShoppingChargeWnd.m_Self.ObjShow(true);
                }
                else
                    return;
                break;
            // VIP_CHARGE_WND has no case and ends here.
            default:
                return;
        }
        // Reached only when a page was just created.
        m_CheckBoxs[nSelect_t].isChecked = true;
    }

    private void DragContent(GameObject go, Vector2 delta)
    {
        OnDrag(delta);
    }

    private void OnDrag(Vector2 delta)
    {
        // While the tutorial window is open on the weekly gift page, drags are ignored and the
        // carousel is pinned to that page.
        if ( NewHandWnd.m_Self != null && m_dic[m_nChildWndSelect] == EVENT_TYPE.WEEKLY_GIFT_WND )
        {
            NewHandWeeklyGift();
            return;
        }
        m_fTotalMoveX += delta.x * 1.5f;
        // Fraction of the current slot crossed, from 0 up to below 1; for example, a total of 630
        // gives 270/360 = 0.75.
        float nDistance = Mathf.Abs(m_fTotalMoveX % TITLE_INTEVAL / TITLE_INTEVAL);
        // Signed number of slots crossed, wrapped below Count: 630 gives 1.75 and -630 gives
        // -1.75. Taking the absolute value before % keeps the index sums below non-negative.
        float fDistance = Mathf.Abs(m_fTotalMoveX) / TITLE_INTEVAL % m_dic.Count * (m_fTotalMoveX >= 0 ? 1 : -1);
        // Truncates: with m_nSelect 0 and 5 entries, 1.75 gives (0-1+5)%5 = 4, and -1.75 gives 1.
        // A rightward drag moves toward lower slots.
        int nSelectInMoving = (m_nSelect - (int)fDistance + m_dic.Count) % m_dic.Count;
        // Rounds, so the same 1.75 gives (0-2+5)%5 = 3. The page therefore switches at the
        // half-slot point, before the pictures change.
        int nChildWndSelect = (m_nSelect - Mathf.RoundToInt(fDistance) + m_dic.Count) % m_dic.Count;
        // Each title slides by the drag remainder, which keeps the drag's sign in C#. Its height,
        // depth and scale blend toward the slot it is heading into: the next slot on a rightward
        // drag, the previous one on a leftward drag. After a whole slot the offset drops to 0, and
        // ResetTitlePic relabels the titles instead.
        for (int i = 0; i < m_EventTitleObjs.Length; i++)
        {
            if (m_fTotalMoveX >= 0)
            {
                int nCurentIndex = (i + 1 + m_EventTitleObjs.Length) % m_EventTitleObjs.Length;
                m_EventTitleObjs[i].transform.localPosition = m_EventTitlePos[i] +
                    new Vector3(m_fTotalMoveX % TITLE_INTEVAL,
                    (m_EventTitlePos[nCurentIndex].y - m_EventTitlePos[i].y) * nDistance,
                    (m_EventTitlePos[nCurentIndex].z - m_EventTitlePos[i].z) * nDistance);
                m_EventTitleObjs[i].transform.localScale =
                    Vector3.Lerp(m_StoneScale[i], m_StoneScale[nCurentIndex], nDistance);
            }
            else
            {
                int nCurentIndex = (i - 1 + m_EventTitleObjs.Length) % m_EventTitleObjs.Length;
                m_EventTitleObjs[i].transform.localPosition = m_EventTitlePos[i] +
                    new Vector3(m_fTotalMoveX % TITLE_INTEVAL,
                    (m_EventTitlePos[nCurentIndex].y - m_EventTitlePos[i].y) * nDistance,
                    (m_EventTitlePos[nCurentIndex].z - m_EventTitlePos[i].z) * nDistance);
                m_EventTitleObjs[i].transform.localScale =
                    Vector3.Lerp(m_StoneScale[i], m_StoneScale[nCurentIndex], nDistance);
            }
        }
        if (m_nChildWndSelect != nChildWndSelect)
        {
            // Storing the old child index makes ChangeChildWnd see a mismatch, so it destroys the
            // previous page before building the new one.
            m_nSelectTemp = m_nChildWndSelect;
            m_nChildWndSelect = nChildWndSelect;
            ChangeChildWnd(m_nChildWndSelect); //选中的图片 而不是子窗口
        }
        if (m_nSelectInMoving != nSelectInMoving)
        {
            m_nSelectInMoving = nSelectInMoving;
            ResetTitlePic(m_nSelectInMoving);
        }
    }

    private void PressContent(GameObject go, bool state)
    {
        if (state)
        {
            // A press starts a new drag from the committed selection.
            m_fTotalMoveX = 0;
            m_nSelectInMoving = m_nSelect;
            m_nChildWndSelect = m_nSelect;
        }
        else
        {
            // The rounded slot becomes the new selection and m_nSelectTemp keeps the old one.
            // Landing on a different slot makes ChangeChildWnd destroy and rebuild the children;
            // landing on the starting slot keeps the open page.
            m_nSelectTemp = m_nSelect; 
            m_nSelect = m_nChildWndSelect;
            // The coroutine is started by name, so the method must stay named BackToPoint.
            StartCoroutine("BackToPoint");
        }
    }

    private void ResetTitlePic(int nCenter)
    {
        // Neighbours wrap around: with 5 entries and centre 0, left is 4 and right is 1. With 2
        // entries, both sides show the same page.
        int nLeft = (nCenter - 1 + m_dic.Count) % m_dic.Count;
        int nRight = (nCenter + 1 + m_dic.Count) % m_dic.Count;
        // The sprite name is the EVENT_TITLE_PIC_VALUE member with the same ordinal as the page's
        // EVENT_TYPE.
        EVENT_TITLE_PIC_VALUE tempPic = (EVENT_TITLE_PIC_VALUE)m_dic[nLeft];
        m_EventTitlePics[0].spriteName = tempPic.ToString();
        m_EventTitles[0].text = GetTitleFromIndex((int)m_dic[nLeft]);
        tempPic = (EVENT_TITLE_PIC_VALUE)m_dic[nCenter];
        m_EventTitlePics[1].spriteName = tempPic.ToString();
        m_EventTitles[1].text = GetTitleFromIndex((int)m_dic[nCenter]);
        tempPic = (EVENT_TITLE_PIC_VALUE)m_dic[nRight];
        m_EventTitlePics[2].spriteName = tempPic.ToString();
        m_EventTitles[2].text = GetTitleFromIndex((int)m_dic[nRight]);
        // Badges are recomputed around m_nChildWndSelect, not nCenter.
        EventStatusText();
    }
    /// <summary>
    /// Member names double as sprite names and must stay in EVENT_TYPE order.
    /// </summary>
    public enum EVENT_TITLE_PIC_VALUE
    {
        Event_ActPoint,            //活动
        Event_InviteFriend,        //邀请有奖
        Event_GetVItem,            //领取点券
        Event_WeekSignUp,          //周末签到               
        Event_GrowCash,            //累积充值
        Event_FirstCash,           //首冲
        Event_APTake,              //AP领取
        Event_VIPCharge,           //VIP充值
        Event_ShoppingCharge,      //充值奖励
    }
    /// <summary>
    /// Takes an EVENT_TYPE ordinal and returns its title from the string table; any other value
    /// yields an empty string.
    /// </summary>
    private string GetTitleFromIndex(int index)
    {
        switch (index)
        {
            case (int)EVENT_TYPE.ACTIVITY_WND:
                return _STRINGDATA_.GetString(7644);//活动
            case (int)EVENT_TYPE.INVITE_REWARD_WND:
                return _STRINGDATA_.GetString(5131);//邀请有奖
            case (int)EVENT_TYPE.TAKE_VITEM_WND:
                return _STRINGDATA_.GetString(7209);//领取点券
            case (int)EVENT_TYPE.WEEKLY_GIFT_WND:
                return _STRINGDATA_.GetString(7609);//周末签到
            case (int)EVENT_TYPE.ACC_CHARGE_WND:
                return _STRINGDATA_.GetString(7624);//累积充值
            case (int)EVENT_TYPE.FIRST_CHARGE_BONES_WND:
                return _STRINGDATA_.GetString(7706);//首充
            case (int)EVENT_TYPE.DAILY_AP_WND:
                return _STRINGDATA_.GetString(7901);//AP领取
            case (int)EVENT_TYPE.VIP_CHARGE_WND:
                return _STRINGDATA_.GetString(7921);//VIP充值
            case (int)EVENT_TYPE.SHOPPING_CHARGE_WND:
                return _STRINGDATA_.GetString(7627);//充值奖励
        }

        return string.Empty;
    }
    /// <summary>
    /// All the work happens before the first yield, so it finishes inside the StartCoroutine call.
    /// The titles snap to their rest slots, then the page and pictures for m_nSelect are refreshed.
    /// </summary>
    private IEnumerator BackToPoint()
    {
        for (int i = 0; i < m_EventTitleObjs.Length; i++)
        {
            m_EventTitleObjs[i].transform.localPosition = m_EventTitlePos[i];
            m_EventTitleObjs[i].transform.localScale = m_StoneScale[i];
        }
        ChangeChildWnd(m_nSelect);  //选中的图片 而不是子窗口
        ResetTitlePic (m_nSelect);

        yield break;
    }

    public void CloseAlertWndForSendNote()
    {
        CloseAlertWnd(string.Empty);
    }
    public void CloseAlertWnd(GameObject obj)
    {
        CloseAlertWnd(string.Empty);
    }
    private void CloseAlertWnd(string pStr)
    {
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            // Showing also retitles the main screen and plays a sound, before Init resets the
            // carousel to slot 0.
            MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
            GData.soundManager.PlayLvUpTake();
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            Init();
        }
        else
        {
            // Hiding only deactivates this object. Child pages parented to it go inactive with it
            // but are not destroyed.
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void NewHandWeeklyGift()
    {
        // The carousel slot holding WEEKLY_GIFT_WND depends on which switches are on, so it is
        // looked up in m_dic.
        foreach (KeyValuePair<int, EVENT_TYPE> pair in m_dic)
        {
            // Init always adds WEEKLY_GIFT_WND, so a slot is always found.
            if (pair.Value == EVENT_TYPE.WEEKLY_GIFT_WND)
                m_nSelect = pair.Key;
        }
        // When that slot differs from m_nChildWndSelect, ChangeChildWnd tears down the open page
        // before building the weekly gift page.
        ChangeChildWnd(m_nSelect);  //选中的图片 而不是子窗口
        ResetTitlePic(m_nSelect);
    }

    #region 活动状态
    /// <summary>
    /// Toggles the badges for the left, centre and right pages around m_nChildWndSelect, using the
    /// same wrap as ResetTitlePic. FirstChargeBonusWnd also calls this.
    /// </summary>
    public void EventStatusText()
    {
        int nLeft = (m_nChildWndSelect - 1 + m_dic.Count) % m_dic.Count;
        int nRight = (m_nChildWndSelect + 1 + m_dic.Count) % m_dic.Count;       

        m_New[0].gameObject.SetActive(GetEventStatus((int)m_dic[nLeft]));
        m_New[1].gameObject.SetActive(GetEventStatus((int)m_dic[m_nChildWndSelect]));
        m_New[2].gameObject.SetActive(GetEventStatus((int)m_dic[nRight]));
    }
    //0 活动, 1 邀请奖励, 2 点券领取, 3 周末签到, 4 累计充值, 5 首充奖励, 6 AP领取, 7 VIP充值, 8 充值奖励(购物商城限定充值活动)
    public bool GetEventStatus(int nEvent)
    {
        // Takes an EVENT_TYPE ordinal. Only 4 (ACC_CHARGE_WND), 5 (FIRST_CHARGE_BONES_WND) and 8
        // (SHOPPING_CHARGE_WND) can return true; all other values return false.
        switch (nEvent)
        {
            case 0:
                break;
            case 1:
                break;
            case 3:
                break;
            case 2:
                break;
            case 4:
                if (AccChargeWnd.CanGetPrize())
                {
                    return true;
                }
                break;
            case 5:
                // True when the lFlag bit that FirstChargeBonusWnd.ResetBonus tests is clear and
                // nAccPoints is positive.
                if ((GData.PlayerParams.m_SelfData.lFlag & 0x4000000000000000L) == 0 && GData.PlayerParams.m_SelfData.nAccPoints > 0)
                {
                    return true;
                }
                break;
            case 6:
                break;
            case 8:
                if (ShoppingChargeWnd.CanGetPrize())
                    return true;
                break;
        }
        return false;
    }
    #endregion
}
