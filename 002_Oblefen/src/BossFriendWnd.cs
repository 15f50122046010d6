/*
 * Shows up to ten friends who can be asked for boss fight help, and sends the shown friends to the
 * server. Init stores the full friend array and calls SetData. SetData clears the grid, chooses
 * friends by lFAid, orders them by last login with the newest first, and spawns a BossFriendObj
 * row for each one. The same friends are kept in m_FriendTempList, which the help button posts as
 * C2M_BossFightSendFriendHelp. The refresh button reruns SetData, which draws a new random pick
 * when there are more than ten friends. Both buttons only show alert 9351 once bISFriendHelp is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Text;

public class BossFriendWnd : GeneralWnd<BossFriendWnd> {

    public UIGrid m_FriendGrid;

    public GameObject m_HelpBtn;

    public GameObject m_Refreshbtn;

    /// <summary>
    /// Starts as an empty array, so SetData before Init shows no rows.
    /// </summary>
    CLIENT_FRIEND_DATA[] m_FriendDatas = new CLIENT_FRIEND_DATA[0];

    /// <summary>
    /// Keyed by lFAid, so a friend who appears twice in the input gets one row. The key order is
    /// replaced later by the login-time sort.
    /// </summary>
    SortedList<long, CLIENT_FRIEND_DATA> m_FriendList = new SortedList<long, CLIENT_FRIEND_DATA>();

    /// <summary>
    /// Holds exactly the friends on screen, in display order, and is the payload that
    /// OnSendFriendHelp posts.
    /// </summary>
    List<CLIENT_FRIEND_DATA> m_FriendTempList = new List<CLIENT_FRIEND_DATA>();

    void Start()
    {
        UIEventListener.Get(m_HelpBtn).onClick += OnSendFriendHelp;
        UIEventListener.Get(m_Refreshbtn).onClick += OnRefreshList;
    }

    void OnSendFriendHelp(GameObject obj)
    {
        if (GData.PlayerParams.m_DBBossFightData.bISFriendHelp == 1)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9351), null, false);
            return;
        }

        // If SetData has not run yet, the list is empty and an empty array is posted.
        NetworkTask.PostPacket(new C2M_BossFightSendFriendHelp() { FriendData = m_FriendTempList.ToArray() });
    }

    void OnRefreshList(GameObject obj)
    {
        if (GData.PlayerParams.m_DBBossFightData.bISFriendHelp == 1)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9351), null, false);
            return;
        }

        SetData();
    }

    public void Init(CLIENT_FRIEND_DATA[] friendDatas)
    {
        m_FriendDatas = friendDatas;
        SetData();
    }

    public void SetData()
    {
        // Destroy only takes effect at the end of the frame. DetachChildren unparents the old rows
        // at once; without it, childCount would still count them and Reposition would lay them out
        // together with the new rows.
        if (m_FriendGrid.transform.childCount != 0)
        {
            for (int i = 0; i < m_FriendGrid.transform.childCount; i++)
            {
                GameObject selfObj = m_FriendGrid.transform.GetChild(i).gameObject;

                Destroy(selfObj);
            }
            m_FriendGrid.gameObject.transform.DetachChildren();
        }

        m_FriendList.Clear();
        m_FriendTempList.Clear();

        // With more than ten friends, ten distinct ones are drawn at random; the loop stops once
        // ten different lFAid keys are found, or every distinct account if there are fewer than ten.
        if (m_FriendDatas.Length > 10)
        {
            int pickCount = 0;
            int pickTarget = Mathf.Min(10, m_FriendDatas.Select(tar => tar.dbFriendData.lFAid).Distinct().Count());
            while (pickCount < pickTarget)
            {
                int index = Utility.GetRandomInt(0, m_FriendDatas.Length - 1);
                if (!m_FriendList.ContainsKey(m_FriendDatas[index].dbFriendData.lFAid))
                {
                    m_FriendList.Add(m_FriendDatas[index].dbFriendData.lFAid, m_FriendDatas[index]);
                    pickCount++;
                }
            }
        }
        else
        {
            // With ten or fewer entries, every distinct lFAid is kept, and the first occurrence of
            // a duplicate wins.
            for (int i = 0; i < m_FriendDatas.Length; i++)
            {
                if (!m_FriendList.ContainsKey(m_FriendDatas[i].dbFriendData.lFAid))
                {
                    m_FriendList.Add(m_FriendDatas[i].dbFriendData.lFAid, m_FriendDatas[i]);
                }
            }
        }

        // OrderByDescending is a stable sort, so friends with equal lLastLoginTime keep their
        // ascending lFAid order from the SortedList.
        List<CLIENT_FRIEND_DATA> pSortList = m_FriendList.Values.ToList().OrderByDescending(tar => tar.lLastLoginTime).ToList();

        for (int i = 0; i < pSortList.Count; i++)
        {
            BossFriendObj m_FriendObj = BossFriendObj.Create(m_FriendGrid.transform, Vector3.zero, pSortList[i]);
            m_FriendObj.SetData();
            m_FriendTempList.Add(pSortList[i]);
        }
        //Grid控件重新定位
        m_FriendGrid.Reposition();
    }
}
