/*
 * Builds one row of the battle invite list from a prefab, for either a friend's hero or a
 * map-supplied cooperation hero. Create parents the row, wires its invite button to the given
 * callback, and adds a HeroBall for the hero. Friend rows are then filled by SetData and
 * SetBackground. Cooperation rows are filled by SetCooperationData, which makes a placeholder
 * CLIENT_FRIEND_DATA so click handlers can read the hero from m_FriendData either way.
 */
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using TELRELIN.GameData;

public class InviteFriendObj : MonoBehaviour
{
    public UILabel m_HeroAttrib_HP;
    public UILabel m_HeroAttrib_ATK;
    public UILabel m_HeroAttrib_DEF;
    public UILabel m_HeroAttrib_RANK;
    public UILabel m_FriendName;
    //好友随行数据
    public CLIENT_FRIEND_DATA m_FriendData;
    public HeroBall m_HeroBall;
    public UILabel m_FriendOrNot;
    public UILabel m_FP;
    public GameObject m_InviteBtn;
    public GameObject m_Type;
    public GameObject m_Contrbution;//贡献值
    public GameObject m_Fp;  //与我的羁绊
    public GameObject m_Rank; //等级
    /// <summary>
    /// Called with this row when its invite button is clicked; a null callback makes the click do
    /// nothing.
    /// </summary>
    public OnClickFriendObj m_OnClickFriendObj;
    public UISprite m_Background;
    
    public bool m_IsCooperationHero = false;
    /// <summary>
    /// Set only for cooperation rows; it replaces the friend's hero in the HeroBall and in the
    /// placeholder friend data.
    /// </summary>
    public DB_HERO_DATA m_CooperationHero;

    public delegate void OnClickFriendObj(InviteFriendObj InviteFriendObj);
    public static InviteFriendObj Create(Transform Parent, Vector3 Pos, CLIENT_FRIEND_DATA FriendData, OnClickFriendObj Func,
        bool isCooperationHero = false, DB_HERO_DATA cooperationHero = null)
    {
        string asset = "InviteFriendObj";
        string path = "ResGUI/BattleWnd/";
        GameObject gameObj = GData.dataLoadManager.LoadObject(asset, path);
        InviteFriendObj script = gameObj.GetComponent<InviteFriendObj>();

        script.transform.parent = Parent;
        script.transform.localPosition = Pos;
        NGUITools.SetActive(script.gameObject, true);
        script.m_IsCooperationHero = isCooperationHero;
        script.m_CooperationHero = cooperationHero;
        script.m_OnClickFriendObj = Func;
        // The rank object is hidden for both kinds of row.
        script.m_Rank.SetActive(false);
        UIEventListener.Get(script.m_InviteBtn).onClick = script.ClickFriendObj;

        // The friend path runs only when the row is not flagged as cooperation and has no
        // cooperation hero. In every other case cooperationHero is used and FriendData is ignored.
        if (!script.m_IsCooperationHero && script.m_CooperationHero == null)
        {
            script.m_HeroBall = HeroBall.Create(script.transform, new Vector3(-261.5f, 0.5f, -4), FriendData.friendDbHeroData, false);
            script.m_HeroBall.gameObject.AddComponent<UIDragPanelContents>();
            script.m_HeroBall.gameObject.SetActive(true);
            script.SetData(FriendData);
            script.SetBackground(FriendData);
        }
        else
        {
            script.m_HeroBall = HeroBall.Create(script.transform, new Vector3(-261.5f, 0.5f, -4), cooperationHero, false);
            script.m_HeroBall.gameObject.AddComponent<UIDragPanelContents>();
            script.m_HeroBall.gameObject.SetActive(true);
            script.SetCooperationData();
        }
        return script;
    }

    /// <summary>
    /// 设置协同战报的数值
    /// </summary>
    public void SetCooperationData()
    {
        // Fills the placeholder fields that the list reads: friendDbHeroData goes to the
        // boss-fight callback and the party invite. The name comes from a fixed string, and the
        // level comes from the hero.
        CLIENT_FRIEND_DATA FriendData = new CLIENT_FRIEND_DATA();
        FriendData.dbFriendData = new DB_FRIEND_DATA();
        FriendData.friendDbHeroData = m_CooperationHero;
        FriendData.pFriendName = _STRINGDATA_.GetString(10701);
        FriendData.lLastLoginTime = 0;
        FriendData.nFriendLevel = m_CooperationHero.nLevel;
        FriendData.nFriendTotalPoint = 0;
        m_FriendData = FriendData;
        m_Background.LoadAndSetIconExbyAtlas("BattleFriendFrameR", "ui04", true);
        // The cooperation frame is turned 180 degrees about Z. Its position is not changed by the
        // window's row striping, which only touches friend rows.
        m_Background.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));

        ProtoHero protoHero = new ProtoHero(m_CooperationHero);
        _SPECIALNAMEDATA_ specialName = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(m_CooperationHero.uSPNameXID);
        // Each special-name bonus is 0 when the hero has no special-name entry, so the shown stats
        // are the base stats.
        int specialHp = specialName == null ? 0 : specialName.iEffectHP;
        int specialDef = specialName == null ? 0 : specialName.iEffectDEF;
        int specialAtk = specialName == null ? 0 : specialName.iEffectATK;
        m_HeroAttrib_HP.text = (protoHero.nHPMax + specialHp).ToString();
        m_HeroAttrib_ATK.text = (protoHero.nATK + specialAtk).ToString();
        m_HeroAttrib_DEF.text = (protoHero.nDEF + specialDef).ToString();
        m_FriendOrNot.text = _STRINGDATA_.GetString(10702);
        m_FriendName.text = protoHero.XmlData.pName;
        m_FP.text = 0.ToString();
        // The window's sort never renames this row. As a string, "1" compares before the keys it
        // gives friend rows, which begin with "429", so this row stays at the top of the grid.
        name = "1";
    }

    public void SetData(CLIENT_FRIEND_DATA FriendData)
    {
        if (FriendData == null)
        {
            return;
        }
        m_FriendData = FriendData;

        // A friend with status 4 is hidden, and its labels are not updated. The data is still
        // stored, so SetBackground can read it.
        if (m_FriendData.dbFriendData.uStatus == 4)
        {
            gameObject.SetActive(false);
            return;
        }
        m_FriendName.text = m_FriendData.pFriendName;
        ProtoHero protoHero = new ProtoHero(m_FriendData.friendDbHeroData);

        _SPECIALNAMEDATA_ specialName = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(m_FriendData.friendDbHeroData.uSPNameXID);
        int specialHp = specialName == null ? 0 : specialName.iEffectHP;
        int specialDef = specialName == null ? 0 : specialName.iEffectDEF;
        int specialAtk = specialName == null ? 0 : specialName.iEffectATK;
        m_HeroAttrib_HP.text = (protoHero.nHPMax + specialHp).ToString();
        m_HeroAttrib_ATK.text = (protoHero.nATK + specialAtk).ToString();
        m_HeroAttrib_DEF.text = (protoHero.nDEF + specialDef).ToString();
        // The rank label is a fixed prefix string followed by the friend's own level, not the
        // hero's level.
        m_HeroAttrib_RANK.text = _STRINGDATA_.GetString(172) + m_FriendData.nFriendLevel.ToString();

        // Status 3 picks a different relation label. Both branches show the same bond number,
        // computed from nFeel.
        if (m_FriendData.dbFriendData.uStatus == 3)
        {
            m_FriendOrNot.text = _STRINGDATA_.GetString(5226);
            m_FP.text = DB_FRIEND_DATA.GetLinkNum(FriendData.dbFriendData.nFeel).ToString();
        }
        else
        {
            m_FriendOrNot.text = _STRINGDATA_.GetString(5227);
            m_FP.text = DB_FRIEND_DATA.GetLinkNum(FriendData.dbFriendData.nFeel).ToString();
        }
    }

    public void SetBackground(CLIENT_FRIEND_DATA FriendData)
    {
        // This reads m_FriendData, not the parameter, so SetData must run first; Create calls them
        // in that order.
        if (m_FriendData.dbFriendData.uStatus == 3)
        {
            m_Background.LoadAndSetIconExbyAtlas("BattleFriendFrameG", "ui04", true);
        }
        else
        {
            m_Background.LoadAndSetIconExbyAtlas("BattleFriendFrameB", "ui04", true);
        }
    }

    private void ClickFriendObj(GameObject Obj)
    {
        if (m_OnClickFriendObj != null)
        {
            m_OnClickFriendObj(this);
        }
    }
}
