using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// One entry of the friend list (FriendWnd) and of the friend picker (FriendSelectWnd). Create
/// loads the prefab; Clone adds another entry to the same object and shares its widgets, so only
/// the enabled entry of a chain fills and places them. A click hands the friend to the callback
/// when one is given, and otherwise opens the friend's data tip.
/// </summary>
public class FriendObj : MonoBehaviour
{
    public delegate void SelectFriend(CLIENT_FRIEND_DATA friendData);

    public UILabel m_FriendName;
    public UILabel m_FriendLevel;
    public UILabel m_LoginTime;
    public GameObject m_Btn;
    public HeroBall m_HeroBall;

    public CLIENT_FRIEND_DATA m_FriendData;
    public Vector3 m_Center;
    public SelectFriend m_SelectFriend;

    public static FriendObj Create(Transform Parent, Vector3 Pos, CLIENT_FRIEND_DATA FriendData, SelectFriend Func = null)
    {
        FriendObj self = GData.dataLoadManager.LoadObject("FriendObj", "ResGUI/FriendWnd/").GetComponent<FriendObj>();
        self.transform.parent = Parent;
        self.transform.localPosition = Pos;
        self.m_HeroBall = HeroBall.CreateByFriendObj(self.transform, new Vector3(-261.5f, 0.5f, -3), FriendData.friendDbHeroData, HeroBall.FilterResult.NONE);
        self.m_HeroBall.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive(self.gameObject, true);
        self.m_Center = Pos;
        self.m_FriendData = FriendData;
        self.m_SelectFriend = Func;
        return self;
    }

    public static FriendObj Clone(FriendObj src, Vector3 Pos, CLIENT_FRIEND_DATA FriendData, SelectFriend Func = null)
    {
        FriendObj self = src.gameObject.AddComponent<FriendObj>();
        self.m_FriendName = src.m_FriendName;
        self.m_FriendLevel = src.m_FriendLevel;
        self.m_LoginTime = src.m_LoginTime;
        self.m_Btn = src.m_Btn;
        self.m_HeroBall = src.m_HeroBall;
        self.m_Center = Pos;
        self.m_FriendData = FriendData;
        self.m_SelectFriend = Func;
        return self;
    }

    public void SetData()
    {
        if (m_FriendData == null)
        {
            return;
        }
        m_FriendName.text = m_FriendData.pFriendName;
        m_FriendLevel.text = _STRINGDATA_.GetString(172) + m_FriendData.nFriendLevel.ToString();

        System.TimeSpan offlineSpan = new System.DateTime(GData.PlayerParams.GetServerTimeTicks()) - new System.DateTime(m_FriendData.lLastLoginTime);
        if (TELRELIN.Utility.ToInt(offlineSpan.TotalDays) > 0)
        {
            m_LoginTime.text = string.Format(_STRINGDATA_.GetString(5269), TELRELIN.Utility.ToInt(offlineSpan.TotalDays));
        }
        else if (TELRELIN.Utility.ToInt(offlineSpan.TotalHours) > 0)
        {
            m_LoginTime.text = string.Format(_STRINGDATA_.GetString(5268), TELRELIN.Utility.ToInt(offlineSpan.TotalHours));
        }
        else if (TELRELIN.Utility.ToInt(offlineSpan.TotalMinutes) > 0)
        {
            m_LoginTime.text = string.Format(_STRINGDATA_.GetString(5267), TELRELIN.Utility.ToInt(offlineSpan.TotalMinutes));
        }
        else
        {
            m_LoginTime.text = string.Format(_STRINGDATA_.GetString(5266), System.Math.Max(0, TELRELIN.Utility.ToInt(offlineSpan.TotalSeconds)));
        }

        // The button is shared by the entries of one chain, so it is rebound to the entry shown.
        UIEventListener.Get(m_Btn).onClick = ClickFriend;
    }

    private void ClickFriend(GameObject Obj)
    {
        if (m_SelectFriend != null)
        {
            m_SelectFriend(m_FriendData);
            return;
        }
        FriendDataTip.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1260f));
        FriendDataTip.m_Self.m_infotype = FriendDataTip.INFOTYPE.PLAYER;
        FriendDataTip.m_Self.SetData(m_FriendData);
    }
}
