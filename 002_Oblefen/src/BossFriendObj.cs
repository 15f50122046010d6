/*
 * Builds one friend row for the boss fight help list. Create loads the row prefab under a parent,
 * places it, lets drags on it scroll the enclosing NGUI panel, and stores the friend record.
 * SetData must be called afterwards to turn that record into text and icons. SetData derives how
 * long the friend has been offline from server-time ticks, shows that time in the largest whole
 * unit, and renames the GameObject after the day count. Hero stats come from a ProtoHero built on
 * the friend's hero record, and the icons come from the hero table and the hero-group table.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Text;

public class BossFriendObj : MonoBehaviour {

    public UILabel m_PlayerName;

    public UILabel m_PlayerRank;

    public UILabel m_Time;

    public UILabel m_HeroHP;

    public UILabel m_HeroAtk;

    public UILabel m_HeroDef;

    public UILabel m_HeroLv;

    public UISprite m_HeroBall;

    public UISprite m_Mask;

    public UISprite m_Rank;

    public CLIENT_FRIEND_DATA m_FriendData;

    public Vector3 m_Center;

    public GameObject m_Self;

    public static BossFriendObj Create(Transform Parent, Vector3 Pos, CLIENT_FRIEND_DATA cFriendData)
    {
        //创建自身
        BossFriendObj pScript = GData.dataLoadManager.LoadObject("BossFriendObj", "ResGUI/BossFightWnd/").GetComponent<BossFriendObj>();
        pScript.transform.parent = Parent;
        pScript.transform.localPosition = Pos;
        pScript.m_Center = Pos;
        // UIDragPanelContents forwards drags on m_Self to the NGUI draggable panel above it, so
        // the list scrolls when a drag starts on a row.
        pScript.m_Self.AddComponent<UIDragPanelContents>();
        pScript.m_FriendData = cFriendData;
        NGUITools.SetActive(pScript.gameObject, true);
        return pScript;
    }

    public void SetData()
    {
        m_PlayerName.text = m_FriendData.pFriendName;
        m_PlayerRank.text = string.Format(_STRINGDATA_.GetString(9360), m_FriendData.nFriendLevel);

        // Both values are read as DateTime ticks, so their difference is the offline span. If the
        // login time is later than server time, the span is negative.
        System.DateTime lastLoginTime = new System.DateTime(m_FriendData.lLastLoginTime);
        System.TimeSpan offlineSpan = new System.DateTime(GData.PlayerParams.GetServerTimeTicks()) - lastLoginTime;

        // Bit 0 of uFlag picks the name. When the bit is clear the name is the day count; when it
        // is set, 4000 days are added first. For example, 2.5 days becomes "0002.5000" without the
        // flag and "4002.5000" with it.
        if ((m_FriendData.dbFriendData.uFlag & 1) == 0)
        {
            gameObject.name = offlineSpan.TotalDays.ToString("0000.0000#");
        }
        else
        {
            gameObject.name = (offlineSpan.TotalDays + 4000).ToString("0000.0000#");
        }

        // Days, hours, minutes and seconds are tested in that order, and the first unit whose
        // Utility.ToInt value is above zero is shown with its own string. If none is positive,
        // including a negative span, string 5266 is shown with 0.
        if (TELRELIN.Utility.ToInt(offlineSpan.TotalDays) > 0)
        {
            m_Time.text = string.Format(_STRINGDATA_.GetString(5269), TELRELIN.Utility.ToInt(offlineSpan.TotalDays));
        }
        else if (TELRELIN.Utility.ToInt(offlineSpan.TotalHours) > 0)
        {
            m_Time.text = string.Format(_STRINGDATA_.GetString(5268), TELRELIN.Utility.ToInt(offlineSpan.TotalHours));
        }
        else if (TELRELIN.Utility.ToInt(offlineSpan.TotalMinutes) > 0)
        {
            m_Time.text = string.Format(_STRINGDATA_.GetString(5267), TELRELIN.Utility.ToInt(offlineSpan.TotalMinutes));
        }
        else if (TELRELIN.Utility.ToInt(offlineSpan.TotalSeconds) > 0)
        {
            m_Time.text = string.Format(_STRINGDATA_.GetString(5266), TELRELIN.Utility.ToInt(offlineSpan.TotalSeconds));
        }
        else
        {
            m_Time.text = string.Format(_STRINGDATA_.GetString(5266), 0);
        }

        // Stats are read from the ProtoHero. The attribute and rank come from the hero table entry
        // for uXID, and the ball frame path comes from the hero-group entry for that hero's
        // uPicid.
        ProtoHero pHero = new ProtoHero(m_FriendData.friendDbHeroData);
        _HERODATA_ pHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_FriendData.friendDbHeroData.uXID);
        _HEROGROUPDATA_ pGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(pHeroData.uPicid);

        string pCharaPic = GData.PlayerParams.GetGroupCharaPic(pHero.uXID, pHero.bAwakeSet);
        m_HeroBall.LoadAndSetIconExbyMercBall(pCharaPic, pGroupData.pBallPath, null, null);

        m_Mask.LoadAndSetIconExbyAtlas(TransData.AttribBallName(pHeroData.cAttrib), "ui_common01", true);

        m_HeroHP.text = string.Format(_STRINGDATA_.GetString(9357), pHero.nHPMax);
        m_HeroAtk.text = string.Format(_STRINGDATA_.GetString(9358), pHero.nATK);
        m_HeroDef.text = string.Format(_STRINGDATA_.GetString(9359), pHero.nDEF);
        m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179), m_FriendData.friendDbHeroData.nLevel);

        // The rank sprite name is resolved from the hero's rank together with the current country
        // string.
        m_Rank.spriteName = _HERODATA_.GetPicName(pHero.XmlData.cRank, GData.GetCountryString());
    }
}
