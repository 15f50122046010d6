/*
 * Runs the guild chat window, which shows message rows in a scrolling list with date headers
 * between days. Opening it clears all earlier rows and asks the server for the newest messages,
 * using an oldest-id of 0. ResetAfterSendMsg and AfterGetOldMsg take message batches: CreateNewMsg
 * spawns a row for each one and keeps m_TalkerObj sorted by msg_id, then SortMessageObjs rebuilds
 * every date header and repositions all rows. Dragging past the top of the panel fires GetOldMsg,
 * which pages backwards from the smallest msg_id seen so far. m_DragMenuBtns tracks every spawned
 * row so Init can destroy them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

// 公会聊天介面
public class GuildMessageWnd : GeneralWnd<GuildMessageWnd>
{
    public UIInput m_InputStr;                                          // 輸入框物件
    public GameObject m_InputBtn;                                       // 輸入訊息按鈕
    public UIButton m_BackBtn;                                          // 離開按鈕
    public GuildMessageDateObj m_ProtoDateObj;                          // 日期的原型
    public UISprite m_BackPic;

    public UIDraggablePanel m_DragPanel;                                // 可拉拉扯的拉拉布
    public GameObject m_DragList;                                       // 可拉拉扯的拉拉布Content
    public List<Transform> m_DragMenuBtns = new List<Transform>();      // 選單裡面的可拉拉扯的按鈕
    private List<GuildMsgObj> m_MsgObj = new List<GuildMsgObj>();       // 訊息物件
    private List<GuildMessageTalkerObj> m_TalkerObj = new List<GuildMessageTalkerObj>();
    private List<GuildMessageDateObj> m_MsgDateObj = new List<GuildMessageDateObj>();

    private float m_fLastHeight;                                        // 記錄排列完datebtn跟msgobj的最終位置
    private long m_TheOldestMsgID;                                      // 記錄最久訊息(其實就是最低msg_id)
    private bool m_bMoreMsg;                                            // 是否還有更多訊息能更新

    void Start()
    {
        UIEventListener.Get(m_InputBtn.gameObject).onClick += this.SetInputStr;
        UIEventListener.Get(m_BackBtn.gameObject).onClick += this.CloseAndBack;

        // Registers GetOldMsg by name as the drag event on this object, fired only from the
        // positive-Y end of the panel, so older messages load when the user drags past the top.
        m_DragPanel.mDragEventTarget = this.gameObject;
        m_DragPanel.mCallingDragEventRange = new Vector2(0.0f, 1.0f);
        m_DragPanel.mDragEvent = "GetOldMsg";
        m_DragPanel.m_bCallingFromNegativeY = false;
        m_DragPanel.m_bCallingFromPositiveY = true;
        // The back-button sprite depends on the country check: JP is tested first, then TI, and
        // anything else gets the default sprite.
        if (GData.CheckCountry_JP())
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_JP", "ui_common01", true);
        }
        else if (GData.CheckCountry_TI())
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_TI", "ui_common01", true);
        }
        else
        {
            m_BackPic.LoadAndSetIconExbyAtlas("back_btn_n", "ui_common01", true);
        }
    }

    void Init()
    {
        // long.MaxValue is a sentinel, so the first msg_id received always becomes the oldest;
        // GetOldMsg turns the sentinel back into 0.
        m_TheOldestMsgID = long.MaxValue;
        m_ProtoDateObj.gameObject.SetActive(false);
        // Destroys both message rows and date rows, since the list holds both kinds; the null
        // check skips entries that are already gone.
        foreach (Transform trans in m_DragMenuBtns)
        {
            if (trans != null)
            {
                Destroy(trans.gameObject);
            }
        }
        m_DragMenuBtns.Clear();
        m_MsgObj.Clear();
        m_TalkerObj.Clear();
        m_MsgDateObj.Clear();
    }

    void SetInputStr(GameObject go)
    {
        // Checks run in order: empty text is dropped silently, SQL filter words show string 52,
        // and filter or reserved words show string 5605. Only text that passes every check is
        // posted. The input box is not cleared here; ResetAfterSendMsg clears it.
        if (string.IsNullOrEmpty(m_InputStr.text))
        {
            return;
        }
        if (TELRELIN.Utility.IsSQLFilterWord(m_InputStr.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(52));
            return;// 輸入非法字串
        }
        if (_GAMEDATA_.IsFilterWord(m_InputStr.text) || _GAMEDATA_.IsReservedWord(m_InputStr.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(5605));
            return;// 輸入過濾字串
        }
        C2M_SendGuildMsg task = new C2M_SendGuildMsg();
        task.pMsg = m_InputStr.text;
        NetworkTask.PostPacket(task);
        GData.soundManager.PlayClickNext();
    }

    void GetOldMsg(Vector2 v2)
    {
        // m_bMoreMsg stays false until AfterGetOldMsg sets it, so drags before the first reply
        // send nothing.
        if (m_bMoreMsg)
        {
            C2M_GetOldGuildMsg task = new C2M_GetOldGuildMsg();
            task.lOldestMsgID = m_TheOldestMsgID != long.MaxValue ? m_TheOldestMsgID : 0;// 找到最久遠訊息
            NetworkTask.PostPacket(task);
        }
    }
    void CloseAndBack(GameObject go)
    {
        if (GeneralWnd<GuildWnd_Ver2>.m_Self != null)
        {
            // Clears the new-message label on the guild window, if that window exists.
            GeneralWnd<GuildWnd_Ver2>.m_Self.m_GuildNewMsgLabel.text = string.Empty;
        }
        ObjShow(false);
    }
    public void ResetAfterSendMsg(GuildMsgObj[] guildMsgObjs)
    {
        if (guildMsgObjs == null)
            return;

        m_InputStr.defaultText = string.Empty;
        m_InputStr.text = string.Empty;

        CreateNewMsg(guildMsgObjs);
        SortMessageObjs();
    }
    public void AfterGetOldMsg(GuildMsgObj[] guildMsgObjs, bool bMoreMsg)
    {
        if (guildMsgObjs == null)
            return;

        // Set before layout, because SortMessageObjs passes it to every date header.
        m_bMoreMsg = bMoreMsg;
        CreateNewMsg(guildMsgObjs);
        SortMessageObjs();
    }

    void CreateNewMsg(GuildMsgObj[] guildMsgObjs)
    {
        if (guildMsgObjs == null)
            return;

        // 創立一個個訊息物件
        foreach (GuildMsgObj obj in guildMsgObjs)
        {
            // Other players' messages use the L prefab and the player's own messages use the R
            // prefab, chosen by comparing lAid with the login id. Each row is named after its
            // msg_id.
            GuildMessageTalkerObj talker = GData.dataLoadManager.LoadObject(obj.lAid != GData.PlayerParams.m_SelfData.login_id ? "GuildMessageTalkerObjL" : "GuildMessageTalkerObjR", "ResGUI/GuildWnd/").GetComponent<GuildMessageTalkerObj>();
            NGUITools.SetActive(talker.gameObject, true);
            talker.transform.parent = m_DragList.transform;
            talker.UpdateData(obj);
            talker.m_DragPanelContent.draggablePanel = this.m_DragPanel;
            talker.name = obj.msg_id.ToString();
            m_DragMenuBtns.Add(talker.transform);
            m_MsgObj.Add(obj);
            m_TalkerObj.Add(talker);

            // Keeps the smallest msg_id across all batches for the next GetOldMsg request.
            if (m_TheOldestMsgID > obj.msg_id)
            {
                m_TheOldestMsgID = obj.msg_id;// 找到最久遠訊息
            }
        }
        // New rows are appended and then sorted by ascending msg_id, so an older batch that
        // arrives later still ends up in order; m_MsgObj itself is not sorted.
        m_TalkerObj.Sort((x, y) => { return x.GetMsgObj().msg_id.CompareTo(y.GetMsgObj().msg_id); });
    }
    void SortMessageObjs()
    {
        // Y grows upward from -520. Rows are placed from the highest msg_id down, each raised by
        // its own height, so the newest row sits lowest.
        m_fLastHeight = -520;// 第一個可以造訊息的座標
        // Year 1 marks that no message has been placed yet.
        DateTime nowTime = new DateTime(1, 1, 1, 0, 0, 0);

        // Date rows are rebuilt from scratch on each pass; talker rows are kept and only
        // repositioned.
        m_DragMenuBtns.RemoveAll(r => { return r.GetComponent<GuildMessageDateObj>() != null; });//清除時間物件
        foreach (GuildMessageDateObj obj in m_MsgDateObj)
        {
            if (obj != null)
            {
                Destroy(obj.gameObject);
            }
        }
        m_MsgDateObj.Clear();

        //訊息依照id大的放在下面排列
        for (int i = m_TalkerObj.Count - 1; i >= 0; --i)
        {
            GuildMessageTalkerObj tmp_obj = m_TalkerObj[i];
            if (tmp_obj == null)
            {
                continue;
            }
            // lTime is read as DateTime ticks.
            DateTime tmpTime = new DateTime(tmp_obj.GetMsgObj().lTime);

            // Only the Day component is compared. Example: with ids 5 and 4 on day 3 and id 3 on
            // day 2, rows 5 and 4 are placed first. Reaching row 3 inserts a header for day 3
            // above row 4, and then row 3 goes above that header.
            if (nowTime.Year == 1) { nowTime = tmpTime; }//第一個訊息發布的時間
            else if (nowTime.Day != tmpTime.Day)
            {
                //顯示時間
                GuildMessageDateObj tmp_dateObj = GameObject.Instantiate(m_ProtoDateObj.gameObject).GetComponent<GuildMessageDateObj>();
                tmp_dateObj.gameObject.SetActive(true);
                tmp_dateObj.transform.parent = m_DragList.transform;
                tmp_dateObj.UpdateData(nowTime, false, m_bMoreMsg);

                m_fLastHeight = m_fLastHeight + tmp_dateObj.m_MsgBC.size.y;
                tmp_dateObj.transform.localPosition = new Vector3(0, m_fLastHeight, -10);
                m_DragMenuBtns.Add(tmp_dateObj.transform);
                m_MsgDateObj.Add(tmp_dateObj);
                nowTime = tmpTime;
            }
            m_fLastHeight = m_fLastHeight + tmp_obj.m_MsgBC.size.y;
            // Own messages sit at x=300 and others at x=-300.
            tmp_obj.transform.localPosition = new Vector3(tmp_obj.IsPlayerSelf() ? 300 : -300, m_fLastHeight, -10);
        }
        // The last header labels the oldest group and is placed topmost; it is the only header
        // created with true.
        GuildMessageDateObj dateObj = GameObject.Instantiate(m_ProtoDateObj.gameObject).GetComponent<GuildMessageDateObj>();
        dateObj.gameObject.SetActive(true);
        dateObj.transform.parent = m_DragList.transform;
        dateObj.UpdateData(nowTime, true, m_bMoreMsg);

        m_fLastHeight = m_fLastHeight + dateObj.m_MsgBC.size.y;
        dateObj.transform.localPosition = new Vector3(0, m_fLastHeight, -10);
        m_DragMenuBtns.Add(dateObj.transform);
        m_MsgDateObj.Add(dateObj);

        if (m_MsgObj.Count() != 0)
        {
            // Saves the newest lTime in PlayerPrefs as a read marker, and the unread count is
            // zeroed in every case.
            PlayerPrefs.SetString("GuildIsReadTime", m_MsgObj.Max(r => r.lTime).ToString());
        }
        MainScreen.self.m_NoReadGuildMsgCount = 0;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            // Init wipes all rows, so each open reloads from the newest messages, requested with
            // id 0. Hiding only deactivates the window and leaves the rows in place.
            Init();
            C2M_GetOldGuildMsg task = new C2M_GetOldGuildMsg();
            task.lOldestMsgID = 0;
            NetworkTask.PostPacket(task);
        }
        else
        {
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
