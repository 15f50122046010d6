/*
 * Drives a window of fixed quests: quest 100050 in row 0 and quests 100051 to 100055 in rows 1 to
 * 5. Start fills the names and first reward icons, wires the get, invite and reward-preview
 * buttons, asks FBImplement.m_self for playing friends and then calls Refresh. Refresh encodes
 * whether each row can be claimed in its get button's object name, which GetReward later parses.
 * The static g_nFBFriends count is set by C2M_RefreshFBQuestStatusFunc and displayed by Refresh.
 */
using UnityEngine;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;

public class FBQuestWnd : GeneralWnd<FBQuestWnd>
{

    public UILabel[] m_QuestNames;
    public UISprite[] m_RewardIcons;
    public UISprite[] m_BtnIcons;

    public GameObject[] m_FinishIcons;
    public GameObject[] m_GetBtns;
    public GameObject m_FBInviteBtn;
    public GameObject[] m_RewardBtns;

    public UILabel m_FBFriends;

    /// <summary>
    /// Being static, the last positive friend count outlives any single window instance.
    /// </summary>
    static int g_nFBFriends = 0;
    /// <summary>
    /// Use this for initialization
    /// </summary>
	private void Start ()
    {
        _QUESTDATA_ qd;
        _ITEMDATA_ item;
        if ((qd = _GAMEDATA_<uint, _QUESTDATA_>.GetData((uint)100050)) != null)
        {
            m_QuestNames[0].text = qd.pName;
            if ((item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(qd.uItems[0])) != null)
            {
                m_RewardIcons[0].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath, null, null);
            }
        }
        // Rows beyond the label array are skipped. With 4 labels, only quests 100051 to 100053 are
        // shown, in rows 1 to 3.
        for (int i = 0; i < 5; i++)
        {
            if (m_QuestNames.Length <= i + 1)
                continue;
            if ((qd = _GAMEDATA_<uint, _QUESTDATA_>.GetData((uint)100051 + (uint)i)) != null)
            {
                m_QuestNames[i + 1].text = qd.pName;
                if ((item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(qd.uItems[0])) != null)
                {
                    m_RewardIcons[i + 1].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath, null, null);
                }
            }
        }

        for (int i = 0; i < m_GetBtns.Length; i++)
        {
            UIEventListener.Get(m_GetBtns[i].gameObject).onClick += GetReward;
            // Refresh later renames get buttons 0 to 5 where m_BtnIcons has a matching entry. The
            // index written here remains only on buttons it does not reach.
            m_GetBtns[i].gameObject.name = i.ToString();
        }

        UIEventListener.Get(m_FBInviteBtn.gameObject).onClick += FBInviteFriend;

        for (int i = 0; i < m_RewardBtns.Length; i++)
        {
            UIEventListener.Get(m_RewardBtns[i].gameObject).onClick += OnClickRewardObj;
            // Reward buttons keep these index names, which OnClickRewardObj parses to choose the
            // quest.
            m_RewardBtns[i].gameObject.name = i.ToString();
        }

        FBImplement.m_self.FBGetPlayingGameFriends();

        NGUITools.SetActive(m_Self.gameObject, true);
        Refresh();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
	private void Update ()
    {
	}
    public void C2M_RefreshFBQuestStatusFunc(bool invite, int nFBFriends)
    {
        // Only a positive count replaces the stored total. With 0 or a negative count the old
        // total stays, but the packet still carries the given value.
        if (nFBFriends > 0)
        {
            g_nFBFriends = nFBFriends;
        }
        C2M_RefreshFBQuestStatus req = new C2M_RefreshFBQuestStatus()
        {
            invite = invite,
            nFBFriends = nFBFriends
        };

        NetworkTask.PostPacket(req);
    }
    public void Refresh()
    {
        DB_QUEST_DATA qd;
        if (GData.PlayerParams.m_QuestData.TryGetValue(100050, out qd))
        {
            // Step 1 shows a purple button named with the row index so it can be claimed. Step 2
            // hides the button and shows the finish icon. Any other step, or no record at all,
            // shows a black button named CantGet.
            switch (qd.cStep)
            {
                case 1:
                    m_BtnIcons[0].LoadAndSetIconExbyAtlas("BtnPurpleSmall", "ui_common01");
                    m_BtnIcons[0].gameObject.SetActive(true);
                    m_FinishIcons[0].SetActive(false);
                    m_GetBtns[0].gameObject.name = "0";
                    break;
                case 2:
                    m_BtnIcons[0].gameObject.SetActive(false);
                    m_FinishIcons[0].SetActive(true);
                    m_GetBtns[0].gameObject.name = "CantGet";
                    break;
                default:
                    m_BtnIcons[0].LoadAndSetIconExbyAtlas("BtnBlack", "ui_common01");
                    m_BtnIcons[0].gameObject.SetActive(true);
                    m_FinishIcons[0].SetActive(false);
                    m_GetBtns[0].gameObject.name = "CantGet";
                    break;
            }
        }
        else
        {
            m_BtnIcons[0].LoadAndSetIconExbyAtlas("BtnBlack", "ui_common01");
            m_BtnIcons[0].gameObject.SetActive(true);
            m_FinishIcons[0].SetActive(false);
            m_GetBtns[0].gameObject.name = "CantGet";
        }
        // Row 0's button sprite is forced to 242 by 64 whichever branch ran.
        m_BtnIcons[0].transform.localScale = new Vector3(242f, 64f, 1f);

        for (int i = 0; i < 5; i++)
        {
            // Rows past the button icon array are skipped, matching the limit used in Start.
            if (m_BtnIcons.Length <= i + 1)
                continue;
            if (GData.PlayerParams.m_QuestData.TryGetValue(100051u + (uint)i, out qd))
            {
                switch (qd.cStep)
                {
                    case 1:
                        m_BtnIcons[i + 1].LoadAndSetIconExbyAtlas("BtnPurpleSmall", "ui_common01");
                        m_BtnIcons[i + 1].gameObject.SetActive(true);
                        m_FinishIcons[i + 1].SetActive(false);
                        m_GetBtns[i + 1].gameObject.name = (i + 1).ToString();
                        break;
                    case 2:
                        m_BtnIcons[i + 1].gameObject.SetActive(false);
                        m_FinishIcons[i + 1].SetActive(true);
                        m_GetBtns[i + 1].gameObject.name = "CantGet";
                        break;
                    default:
                        m_BtnIcons[i + 1].LoadAndSetIconExbyAtlas("BtnBlack", "ui_common01");
                        m_BtnIcons[i + 1].gameObject.SetActive(true);
                        m_FinishIcons[i + 1].SetActive(false);
                        m_GetBtns[i + 1].gameObject.name = "CantGet";
                        break;
                }
            }
            else
            {
                m_BtnIcons[i + 1].LoadAndSetIconExbyAtlas("BtnBlack", "ui_common01");
                m_BtnIcons[i + 1].gameObject.SetActive(true);
                m_FinishIcons[i + 1].SetActive(false);
                m_GetBtns[i + 1].gameObject.name = "CantGet";
            }
        }
        // String 5145 is used as the format pattern for the stored friend count.
        m_FBFriends.text = string.Format(_STRINGDATA_.GetString(5145u), g_nFBFriends);
    }

    void GetReward(GameObject obj)
    {
        int index = -1;
        // A button named CantGet fails the parse, so no packet is sent for rows that cannot be
        // claimed.
        if (int.TryParse(obj.name, out index))
        {
            C2M_FinishQuest req = new C2M_FinishQuest();
            // Rows 1 to 5 map to quest 100050 + index; for example, row 3 maps to 100053. Row 0,
            // and any other number, maps to 100050.
            if (index > 0 && index <= 5)
            {
                req.uQuestIDs = new uint[] { 100051u + (uint)index - 1 };
            }
            else
            {
                req.uQuestIDs = new uint[] { 100050u };
            }
            NetworkTask.PostPacket(req);
        }
    }
    void FBInviteFriend(GameObject obj)
    {
        FBImplement.m_self.FBInvite();
    }
    void OnClickRewardObj(GameObject go)
    {
        int index = -1;
        if (int.TryParse(go.name, out index))
        {
            _QUESTDATA_ qd;
            if (index > 0 && index <= 5)
            {
                qd = _GAMEDATA_<uint, _QUESTDATA_>.GetData(100051u + (uint)index - 1);
            }
            else
            {
                qd = _GAMEDATA_<uint, _QUESTDATA_>.GetData(100050u);
            }
            if (qd != null)
            {
                // Only the quest's first reward item is shown as a tip.
                MainScreen.self.OpenItemTip(qd.uItems[0]);
            }
        }
    }
}
