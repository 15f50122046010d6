/*
 * Shows the player's invite ID and a grid of invite-reward quest rows, and sends entered invite
 * codes and Facebook share outcomes to the server. ObjShow(true) runs Init, which fills the ID
 * label once, and then UpdateList, which rebuilds the rows from the player's quest data. A code
 * typed into the InputWnd reaches AfterEnterInviteCode, which filters and parses it before
 * posting. Share outcomes post a C2M_FBShare that carries the invite ID derived from the login ID.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using System.Linq;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;

public class InviteRewardWnd : GeneralWnd<InviteRewardWnd>
{
    public UILabel m_MyInviteID;
    public UIGrid m_Grid;
    private bool m_bInit = false;
    public UIButton m_PutInviteCodeBtn;
    public UIButton m_FBShareBtn;
    private TweenPosition m_ItemTipTween;

    public GameObject m_InputWnd;

    public Dictionary<uint, InviteObj> m_InviteObjList = new Dictionary<uint, InviteObj>();

    void Start()
    {
        UIEventListener.Get(m_PutInviteCodeBtn.gameObject).onClick = FinishAllQuest;
        UIEventListener.Get(m_FBShareBtn.gameObject).onClick = clickShareBtn;
        // The share button is visible only when GData.CheckCountry_TW() returns true.
        m_FBShareBtn.gameObject.SetActive(GData.CheckCountry_TW());
    }

    void Init()
    {
        if (!m_bInit)
        {
            m_MyInviteID.text = (SVR_DEFINE.LoginID2InviteID(GData.PlayerParams.m_SelfData.login_id)).ToString();
            m_bInit = true;
        }
    }

    void FinishAllQuest(GameObject Obj)
    {
        // The text the player enters comes back through AfterEnterInviteCode.
        m_InputWnd = InputWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5131), _STRINGDATA_.GetString(5132), _STRINGDATA_.GetString(5133), AfterEnterInviteCode).gameObject;
    }

    void AfterEnterInviteCode(string pStr)
    {
        long code = 0;
        // Text caught by the SQL word filter shows an alert and posts nothing.
        if (Utility.IsSQLFilterWord(pStr))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(52));
            return;
        }

        // Non-numeric text, or a number beyond the long range, is dropped with no message.
        if (!long.TryParse(pStr, out code))
            return;

        C2M_EnterInviteRewardCode p = new C2M_EnterInviteRewardCode();
        p.lCode = code;
        NetworkTask.PostPacket(p);
    }

    public void UpdateList()
    {
        // Every row is destroyed first, so each call recreates all rows from the current quest
        // data.
        ClearList();

        // Quests at cStep 2 get no row: any row for them is removed here, and the loop below skips
        // them.
        var DeList = (GData.PlayerParams.m_QuestData.Values.ToList().FindAll(r => r.cStep == 2));
        foreach (var item in DeList)
        {
            if (m_InviteObjList.ContainsKey(item.uQuestID))
            {
                DestroyImmediate(m_InviteObjList[item.uQuestID].gameObject);
                m_InviteObjList.Remove(item.uQuestID);
            }
        }

        foreach (DB_QUEST_DATA i in GData.PlayerParams.m_QuestData.Values)
        {
            // Only quest IDs listed under the INVITE_REWARD quest type become rows.
            if (!_QUESTDATA_.QuestTypeList[(byte)_QUESTDATA_.QuestType.INVITE_REWARD].Contains(i.uQuestID))
            {
                continue;
            }

            if (i.cStep == 2)
                continue;

            if (m_InviteObjList.ContainsKey(i.uQuestID))
            {
                m_InviteObjList[i.uQuestID].m_QuestDBData = i;
                m_InviteObjList[i.uQuestID].ChangeName();
            }
            else
                m_InviteObjList.Add(i.uQuestID, InviteObj.Create(m_Grid.transform, new Vector3(0, 0, -5), i));

            // A row stays hidden unless its static quest data exists and has type INVITE_REWARD.
            m_InviteObjList[i.uQuestID].gameObject.SetActive(bShowQuestObj(m_InviteObjList[i.uQuestID].m_QuestData));
        }
        m_Grid.Reposition();
        // Assumes the grid's parent carries a UIDraggablePanel; ResetPosition scrolls it back once
        // the rows are laid out.
        m_Grid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    void ClearList()
    {
        foreach (InviteObj i in m_InviteObjList.Values)
            DestroyImmediate(i.gameObject);

        m_InviteObjList.Clear();
    }

    public bool bShowQuestObj(_QUESTDATA_ QuestData)
    {
        if (QuestData != null)
        {
            return QuestData.cType == (byte)_QUESTDATA_.QuestType.INVITE_REWARD;
        }
        return false;
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            GData.soundManager.PlayLvUpTake();
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            Init();
            UpdateList();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    void clickShareBtn(GameObject Obj)
    {
        
    }    

    /// <summary>
    /// Call back of Facebook share.
    /// </summary>
    public void FBShareCallBack(bool result)
    {
        // Both branches send share type 5 with the invite ID. Success sends cFBType 1 and failure
        // sends 3, while clickShareBtnNo sends 2.
        if (result)
        {
            NetworkTask.PostPacket(new C2M_FBShare() { cShareType = 5, lValue = SVR_DEFINE.LoginID2InviteID(GData.PlayerParams.m_SelfData.login_id), cFBType = 1 });
        }
        else
        {
            NetworkTask.PostPacket(new C2M_FBShare() { cShareType = 5, lValue = SVR_DEFINE.LoginID2InviteID(GData.PlayerParams.m_SelfData.login_id), cFBType = 3 });
        }
    }

    /// <summary>
    /// Builds the same packet as a successful share but returns it without posting it.
    /// </summary>
    public static C2M_FBShare GetSendFBShare()
    {
        return new C2M_FBShare() { cShareType = 5, lValue = SVR_DEFINE.LoginID2InviteID(GData.PlayerParams.m_SelfData.login_id), cFBType = 1 };
    }

    private void OnTimeout(bool bState, object param)
    {
    }

    void clickShareBtnYes()
    {
        // Formats string 212 with the label text, which only Init fills.
        string fbMessage = string.Format(_STRINGDATA_.GetString(212), m_MyInviteID.text);
        FBImplement.m_self.FBShareMessage(_STRINGDATA_.GetString(211), fbMessage, FBShareCallBack);
    }

    void clickShareBtnNo()
    {
        NetworkTask.PostPacket(new C2M_FBShare() { cShareType = 5, lValue = SVR_DEFINE.LoginID2InviteID(GData.PlayerParams.m_SelfData.login_id), cFBType = 2 });
    } 
}
