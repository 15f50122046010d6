/*
 * Shows a popup about either another player or a single hero: level, portrait, rank and job icons,
 * HP/attack/defence/crit with equipment, title and buff bonuses, and in hero mode a stacked list
 * of skill descriptions. Create builds the single window instance, then one of the SetData
 * overloads fills it; the CLIENT_FRIEND_DATA and DB_HERO_DATA overloads and the CHero overload all
 * end in SetData(ProtoHero), which does the drawing. The fields m_FriendData, m_DBHeroData,
 * m_CHero, the buff values and m_infotype are shared between these calls and the button handlers.
 * The buttons send friend, ticket and mail requests to the server as packets, and
 * CloseFriendDataTip clears the friend data and destroys the window.
 */
using UnityEngine;
using TELRELIN.GameData;
using System;
using System.Linq;
using System.Text;
using TELRELIN.Battle;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Kept as a single instance through the GeneralWnd base: Create and DestroyWnd act on the static
/// m_Self rather than on a new object each time.
/// </summary>
public class FriendDataTip : GeneralWnd<FriendDataTip>
{
    public UILabel m_Title;
    public UILabel m_HeroLv;
    public UILabel m_HeroName;
    public UILabel m_HeroCost;
    public UILabel m_HeroCostText;
    public UILabel m_Hp;
    public UILabel m_Atk;
    public UILabel m_Def;
    public UILabel m_Ctrl;
    /// <summary>
    /// SetData(ProtoHero) indexes entries 0 to 5 in HERO mode, so at least six SkillDesc entries
    /// must be assigned.
    /// </summary>
    public SkillDesc[] m_SkillDescs;
    public UILabel m_PlayerMsg;
    public UILabel m_PlayerLv;
    public UILabel m_SubTitle;
    public UILabel m_Btn1Labal;
    public UILabel m_Btn2Labal;
    public UISprite m_CommentBg;
    public UISprite m_HeroRank;
    public UISprite m_HeroJob;
    public UISprite m_HeroPic;
    public UIDraggablePanel m_CommentDrag;

    /// <summary>
    /// Set only by SetData(CLIENT_FRIEND_DATA) and cleared on close; when it is non-null the PLAYER
    /// layout is used, and every friend button handler reads dbFriendData from it.
    /// </summary>
    public CLIENT_FRIEND_DATA m_FriendData = null; // 好友資料 Storage

    public GameObject m_DeleteFriendBtn;
    public GameObject m_CloseBtn;
    public GameObject m_SendFriendTicket;
    /// <summary>
    /// Hidden together by NoShowBtn.
    /// </summary>
    public GameObject[] m_NoBtnUse;

    public GameObject m_SkillCommentArea;
    public GameObject m_PlayerMsgArea;
    public GameObject m_HeroDataArea;

    public GameObject m_DetailBtn;
    public GameObject m_SendMailBtn;

    //UI ---------------------------------------------------------------------------------
    private DB_HERO_DATA m_DBHeroData = null; // 玩家 HeroDBData
    /// <summary>
    /// When m_DBHeroData is non-null it is the source for title, equipment and reinforcement
    /// values; otherwise those values come from m_CHero.
    /// </summary>
    private CHero m_CHero = null; // 玩家 Hero

    public TweenAlpha m_BackBlackAlpha;
    public UISprite m_BackBlack;

    public MailWrite m_MailWrite = null;

    /// <summary>
    /// Default to zero and are filled only by the CHero overload; they are added to the attack,
    /// defence and crit bonuses.
    /// </summary>
    private int m_BuffAtk = 0;
    private int m_BuffDef = 0;
    private float m_BuffCrit = 0f;

    //--------------------------------------------------------------
    public enum INFOTYPE : byte
    {
        PLAYER,
        HERO
    }

    /// <summary>
    /// SetData only ever moves this from PLAYER to HERO, when no friend data is present.
    /// </summary>
    public INFOTYPE m_infotype = INFOTYPE.PLAYER;


    #region -- 初始設定 -
    /// <summary>
    /// The mail button is shown only while the window is in PLAYER mode.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_CloseBtn).onClick = CloseFriendDataTip;
        UIEventListener.Get(m_DetailBtn).onClick = OnClickToHeroDetail;
        UIEventListener.Get(m_SendMailBtn).onClick = OnClickToSendMail;
        m_SendMailBtn.SetActive(m_infotype == INFOTYPE.PLAYER);
    }

    /// <summary>
    /// 建立 FriendDataTip
    /// </summary>
    /// <param name="parentTrans"></param>
    /// <param name="localPos"></param>
    /// <returns></returns>
    public static FriendDataTip Create(Transform parentTrans, Vector3 localPos)
    {
        // Loads the prefab by name and folder through the base class, then reparents m_Self under
        // parentTrans at localPos and activates it.
        FriendDataTip.Create("FriendDataTip", "ResGUI/DataTipWnd/", false);
        FriendDataTip.m_Self.transform.parent = parentTrans;
        FriendDataTip.m_Self.transform.localPosition = localPos;
        FriendDataTip.m_Self.gameObject.SetActive(true);

        return m_Self;
    }

    /// <summary>
    /// 設定 玩家 HeroDBData
    /// </summary>
    /// <param name="HeroDBData"></param>
    public void SetData(DB_HERO_DATA HeroDBData)
    {
        // Stored before delegating so the ProtoHero overload reads equipment, reinforcement and
        // title from this record.
        m_DBHeroData = HeroDBData;

        SetData(new ProtoHero(HeroDBData));
    }

    /// <summary>
    /// 設定 玩家 CHero
    /// </summary>
    /// <param name="PHero"></param>
    public void SetData(CHero PHero)
    {
        // Keeps the hero object so the ProtoHero overload can read its equipment and weapon/armor
        // skills when no DB record is stored.
        m_CHero = PHero;
        // Buff bonuses are captured here because the ProtoHero overload only sees them through
        // these fields.
        m_BuffAtk = PHero.m_BuffAttr.nATKAdd;
        m_BuffDef = PHero.m_BuffAttr.nDEFAdd;
        m_BuffCrit = PHero.m_BuffAttr.fCritProbAdd;

        // Hands the same hero on as a ProtoHero for drawing.
        SetData((ProtoHero)PHero);
    }

    /// <summary>
    /// 設定 玩家 ProtoHero
    /// </summary>
    /// <param name="PHero"></param>
    public void SetData(ProtoHero PHero)
    {
        //--- UI----
        m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179), PHero.nLevel);

        // 更新Icon
        string szPicName = GData.PlayerParams.GetCharaSDPicID(PHero.uXID, PHero.bAwakeSDSet) + "w-00";

        // The portrait name is the SD picture id plus a fixed suffix; SetHeroIcon runs with PHero
        // once the picture loads, to scale and place it.
        string dir = GData.PlayerParams.GetCharaPath(PHero.uXID, PHero.bAwakeSDSet);

        // change picture
        m_HeroPic.LoadAndSetIconExbyCharaSDPic(szPicName, dir, SetHeroIcon, PHero, false);

        // The rank sprite name depends on the country string, and the atlas it is loaded from
        // depends on CheckCountry_TI.
        string ss = TELRELIN.GameData._HERODATA_.GetPicName(PHero.XmlData.cRank, GData.GetCountryString());
        if (GData.CheckCountry_TI())
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(ss, "uiHeroBall", true);
        }
        else
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(ss, "ui_common01", true);
        }

        // Only attribute values 1, 2 and 3 set a job icon; any other value leaves the sprite as it
        // was.
        switch (PHero.XmlData.cAttrib)
        {
            case 1: m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true); break;
            case 2: m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true); break;
            case 3: m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true); break;
        }

        // 先取得稱號的數值
        int hpTech = 0, defTech = 0, atkTech = 0;

        // 取得裝備提升後的數值
        ProtoHero hero = new ProtoHero(PHero.uXID, PHero.nLevel, default(CTeamPos));

        // 稱號忽略 PROUD戰技 卓越指揮的實績
        _SPECIALNAMEDATA_ specialnameData = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(m_DBHeroData != null ? m_DBHeroData.uSPNameXID : m_CHero.uSPNameXID);
        // Title bonuses come from the title record; with no record each bonus is 0. The local hero
        // above is built from id and level only, so it gives the unequipped base stats.
        hpTech = specialnameData == null || specialnameData.iEffectHP == 0 ? 0 : specialnameData.iEffectHP;
        atkTech = specialnameData == null || specialnameData.iEffectATK == 0 ? 0 : specialnameData.iEffectATK;
        defTech = specialnameData == null || specialnameData.iEffectDEF == 0 ? 0 : specialnameData.iEffectDEF;

        // 武器與防具
        _EQUIPDATA_ WeaponData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_DBHeroData != null ? m_DBHeroData.uWeapon : m_CHero.uWeapon);
        // Weapon and armor records are looked up by the item ids from whichever source, DB record
        // or CHero, is in use.
        _EQUIPDATA_ ArmorData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_DBHeroData != null ? m_DBHeroData.uArmor : m_CHero.uArmor);

        // 強化等級
        uint WReinHP = m_DBHeroData != null ? m_DBHeroData.uWReinHP : m_CHero.uWReinHP;
        // Weapon reinforcement levels per stat, read from the same source as the equipment.
        uint WReinATK = m_DBHeroData != null ? m_DBHeroData.uWReinATK : m_CHero.uWReinATK;
        uint WReinDEF = m_DBHeroData != null ? m_DBHeroData.uWReinDEF : m_CHero.uWReinDEF;
        uint WReinCRIT = m_DBHeroData != null ? m_DBHeroData.uWReinCRIT : m_CHero.uWReinCRIT;

        // Armor reinforcement levels per stat.
        uint AReinHP = m_DBHeroData != null ? m_DBHeroData.uAReinHP : m_CHero.uAReinHP;
        uint AReinATK = m_DBHeroData != null ? m_DBHeroData.uAReinATK : m_CHero.uAReinATK;
        uint AReinDEF = m_DBHeroData != null ? m_DBHeroData.uAReinDEF : m_CHero.uAReinDEF;
        uint AReinCRIT = m_DBHeroData != null ? m_DBHeroData.uAReinCRIT : m_CHero.uAReinCRIT;

        // The result is a bonus, not a total. The leading 3, 1 and 2 match the HEALTH, ATTACK and
        // DEFENCE cases in GetStatusPoint. HP gets the title bonus but no buff; attack and defence
        // get both.
        int nHPMaxWithEquip = hpTech + CalculationsData.GetHeroAttributeWithEquip(
            3, hero.nHPMaxWithLevel,
            WReinHP, AReinHP,
            WeaponData.fHPRate, ArmorData.fHPRate,
            WeaponData.nHP, ArmorData.nHP,
            0);

        int nAtkWithEquip = atkTech + m_BuffAtk + CalculationsData.GetHeroAttributeWithEquip(
            1, hero.nAtkWithLevel,
            WReinATK, AReinATK,
            WeaponData.fATKRate, ArmorData.fATKRate,
            WeaponData.nATK, ArmorData.nATK,
            0);

        int nDefWithEquip = defTech + m_BuffDef + CalculationsData.GetHeroAttributeWithEquip(
            2, hero.nDefWithLevel,
            WReinDEF, AReinDEF,
            WeaponData.fDEFRate, ArmorData.fDEFRate,
            WeaponData.nDEF, ArmorData.nDEF,
            0);

        // The crit bonus is a fraction, with the buff crit added to the equipment result.
        float critWithEquip = m_BuffCrit + CalculationsData.GetHeroAttributeWithEquip(
            hero.fCritWithLevel, WReinCRIT, AReinCRIT, WeaponData.fCRIT, ArmorData.fCRIT);


        // Each string stays empty when its bonus is zero, and the display code below uses that
        // emptiness to choose the plain stat.
        string sEffectWithHP = string.Empty;
        string sEffectWithATK = string.Empty;
        string sEffectWithDEF = string.Empty;
        string sEffectWithCRIT = string.Empty;

        // add color
        sEffectWithHP = nHPMaxWithEquip == 0 ? string.Empty : ("[00FF2F]+" + nHPMaxWithEquip);
        // Attack and defence can go negative: a value of -30 becomes "[FF0000]-30", an NGUI red
        // colour tag, and 45 becomes "[00FF2F]+45" in green.
        if (nAtkWithEquip < 0)
            sEffectWithATK = "[FF0000]-" + Math.Abs(nAtkWithEquip);
        else if (nAtkWithEquip == 0)
            sEffectWithATK = string.Empty;
        else if (nAtkWithEquip > 0)
            sEffectWithATK = "[00FF2F]+" + nAtkWithEquip;
        if (nDefWithEquip < 0)
            sEffectWithDEF = "[FF0000]-" + Math.Abs(nDefWithEquip);
        else if (nDefWithEquip == 0)
            sEffectWithDEF = string.Empty;
        else if (nDefWithEquip > 0)
            sEffectWithDEF = "[00FF2F]+" + nDefWithEquip;

        // The fraction is turned into a percent rounded to one decimal: 0.052 gives
        // "[00FF2F]+5.2%".
        sEffectWithCRIT = critWithEquip == 0f ? string.Empty : ("[00FF2F]+" + System.Math.Round((critWithEquip * 100), 1) + "%");

        // With no bonus the label shows PHero's own level stat; otherwise it shows the base from
        // the local hero followed by the coloured bonus. For example, a base of 1200 and a bonus
        // of 150 read "1200[00FF2F]+150".
        m_Hp.text = sEffectWithHP == string.Empty ? PHero.nHPMaxWithLevel.ToString() : (hero.nHPMaxWithLevel + sEffectWithHP);
        m_Atk.text = sEffectWithATK == string.Empty ? PHero.nAtkWithLevel.ToString() : (hero.nAtkWithLevel + sEffectWithATK);
        m_Def.text = sEffectWithDEF == string.Empty ? PHero.nDefWithLevel.ToString() : (hero.nDefWithLevel + sEffectWithDEF);
        // Crit is shown as a percent; the plain value is multiplied by 100 without rounding.
        m_Ctrl.text = sEffectWithCRIT == string.Empty ? (PHero.fCritWithLevel * 100).ToString() + "%" : ((hero.fCritWithLevel * 100) + sEffectWithCRIT);

        // checked r U Heros ??
        if (m_infotype == INFOTYPE.PLAYER && m_FriendData != null)
        {
            // In player mode the skill area is hidden and the name and cost labels are reused for
            // the friend's name and level.
            m_Title.text = _STRINGDATA_.GetString(5211);
            m_SkillCommentArea.SetActive(false);
            m_PlayerMsg.text = m_FriendData.pMsg;

            m_HeroName.text = m_FriendData.pFriendName;
            m_HeroCostText.text = _STRINGDATA_.GetString(9807);
            m_HeroCost.text = m_FriendData.nFriendLevel.ToString();
        }
        else
        {
            // Without friend data the window switches to hero mode for this call and every later
            // one.
            m_infotype = INFOTYPE.HERO;
            m_HeroName.text = PHero.XmlData.pName;
        }

        // HERO
        if (m_infotype == INFOTYPE.HERO)
        {
            // Hero mode hides the player message area and shows the hero's cost.
            m_Title.text = _STRINGDATA_.GetString(1142);
            m_PlayerMsgArea.SetActive(false);
            m_HeroCostText.text = _STRINGDATA_.GetString(178);
            m_HeroCost.text = PHero.XmlData.uCost.ToString();
            //setup size.

            float height = 0f;
            // Vertical gap between stacked skill entries.
            float space = 30f;
   
            #region -- 技能 -
          //技能 一般
            m_SkillDescs[0].SetSkillDesc( m_DBHeroData , PHero , SkillDesc.SKILLTYPE.ACTIVE_FRONT );
            // Each entry is filled first, then its m_MaxPosY is read to place the next one at its
            // y plus m_MaxPosY minus the gap. With y = -100 and m_MaxPosY = -60, the next entry
            // goes to -190. Filling must come before this read.
            height = m_SkillDescs[0].gameObject.transform.localPosition.y + m_SkillDescs[0].m_MaxPosY - space;
            m_SkillDescs[1].gameObject.transform.localPosition = new Vector3(m_SkillDescs[1].gameObject.transform.localPosition.x,
                                                                                height,
                                                                                m_SkillDescs[1].gameObject.transform.localPosition.z);

            m_SkillDescs[1].SetSkillDesc( m_DBHeroData , PHero , SkillDesc.SKILLTYPE.ACTIVE_BACK );
            height = m_SkillDescs[1].gameObject.transform.localPosition.y + m_SkillDescs[1].m_MaxPosY - space;
            m_SkillDescs[2].gameObject.transform.localPosition = new Vector3(m_SkillDescs[2].gameObject.transform.localPosition.x,
                                                                                height,
                                                                                m_SkillDescs[2].gameObject.transform.localPosition.z);

        //技能 一般進化
            m_SkillDescs[2].SetSkillDesc( m_DBHeroData , PHero , SkillDesc.SKILLTYPE.PASSIVE_FRONT );
            height = m_SkillDescs[2].gameObject.transform.localPosition.y + m_SkillDescs[2].m_MaxPosY - space;
            m_SkillDescs[3].gameObject.transform.localPosition = new Vector3(m_SkillDescs[3].gameObject.transform.localPosition.x,
                                                                                height,
                                                                                m_SkillDescs[3].gameObject.transform.localPosition.z);

            m_SkillDescs[3].SetSkillDesc( m_DBHeroData , PHero , SkillDesc.SKILLTYPE.PASSIVE_BACK );
            height = m_SkillDescs[3].gameObject.transform.localPosition.y + m_SkillDescs[3].m_MaxPosY - space;
            m_SkillDescs[4].gameObject.transform.localPosition = new Vector3(m_SkillDescs[4].gameObject.transform.localPosition.x,
                                                                                height,
                                                                                m_SkillDescs[4].gameObject.transform.localPosition.z);

            // Weapon and armor skills use the DB overload when a DB record is stored, otherwise
            // the CHero overload. If neither is set the slot is not filled but is still used to
            // place the next one.
            if (m_DBHeroData != null)
                m_SkillDescs[4].SetSkillDesc(m_DBHeroData, PHero, SkillDesc.SKILLTYPE.WEAPON_SKILL);
            else if (m_CHero != null)
                m_SkillDescs[4].SetSkillDesc(m_CHero, SkillDesc.SKILLTYPE.WEAPON_SKILL);

            // Places the armor-skill entry below the weapon-skill entry.
            height = m_SkillDescs[4].gameObject.transform.localPosition.y + m_SkillDescs[4].m_MaxPosY - space;
            m_SkillDescs[5].gameObject.transform.localPosition = new Vector3(m_SkillDescs[5].gameObject.transform.localPosition.x,
                                                                                height,
                                                                                m_SkillDescs[5].gameObject.transform.localPosition.z);

            if (m_DBHeroData != null)
                m_SkillDescs[5].SetSkillDesc(m_DBHeroData, PHero, SkillDesc.SKILLTYPE.ARMOR_SKILL);
            else if (m_CHero != null)
                m_SkillDescs[5].SetSkillDesc(m_CHero, SkillDesc.SKILLTYPE.ARMOR_SKILL);
            #endregion
        }

        // A back-key entry is pushed only when the friend window exists, so closing knows which
        // entry to pop.
        if (MainScreen.self.m_FriendWnd != null)
        {
            BackKeys.self.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.FRIEND_DATA_TIP_BY_FRIEND_WND);
        }

        // Activated here as well, so SetData also works on a window that was hidden.
        this.gameObject.SetActive(true);
        GData.soundManager.PlaySound("tip_information", "ResDATA/SOUND", true);

        // Resets the scroll position only when the drag panel is active in the hierarchy.
        if (m_CommentDrag != null && m_CommentDrag.gameObject.activeInHierarchy)
        {
            m_CommentDrag.ResetPosition();
        }

        // Starts the forward fade and enables the window's colliders.
        PlayAnim(true);
    }

    /// <summary>
    /// 設定 玩家 Friend Data Protocol
    /// </summary>
    /// <param name="FriendData"></param>
    public void SetData(CLIENT_FRIEND_DATA FriendData)
    {
        // Stored before drawing because SetData(ProtoHero) checks this field to choose the player
        // layout.
        m_FriendData = FriendData;

        // 初始化角色資訊
        SetData(FriendData.friendDbHeroData);

        // The two buttons change with friendship status: a friend gets ticket and delete, a
        // received invite gets reject and accept, a sent invite gets cancel only, and anyone else
        // gets add only. Each branch assigns onClick with "=", replacing the handler from any
        // earlier call.
        if (m_FriendData.dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND) // 好友
        {
            m_SendFriendTicket.SetActive(true);
            UIEventListener.Get(m_SendFriendTicket).onClick = IsSendFriendTicket; // 贈送體力圖示
            m_Btn1Labal.text = _STRINGDATA_.GetString(5250);

            m_DeleteFriendBtn.SetActive(true);
            UIEventListener.Get(m_DeleteFriendBtn).onClick = IsDeleteFriend; // 刪除好友
            m_Btn2Labal.text = _STRINGDATA_.GetString(5214);
        }
        else if (m_FriendData.dbFriendData.uStatus == DB_FRIEND_DATA.FAID_UNACCEPT) // 收到的邀請
        {
            m_SendFriendTicket.SetActive(true);
            UIEventListener.Get(m_SendFriendTicket).onClick = NoAgreeInvite; // 拒絕邀請
            m_Btn1Labal.text = _STRINGDATA_.GetString(5208);

            m_DeleteFriendBtn.SetActive(true);
            UIEventListener.Get(m_DeleteFriendBtn).onClick = AgreeInvite; // 同意邀請
            m_Btn2Labal.text = _STRINGDATA_.GetString(5207);
            // The accept label's colour is set here only.
            m_Btn2Labal.color = Color.black;
        }
        else if (m_FriendData.dbFriendData.uStatus == DB_FRIEND_DATA.AID_UNACCEPT) // 送出的邀請
        {
            // The second button is hidden because a sent invite only needs cancel.
            UIEventListener.Get(m_SendFriendTicket).onClick = CancelInvite; // 取消邀請
            m_Btn1Labal.text = _STRINGDATA_.GetString(5209);

            m_SendFriendTicket.SetActive(true);
            m_DeleteFriendBtn.SetActive(false);
        }
        else // 其他類型
        {
            // The handler itself rejects the request again if the status says the players are
            // already linked.
            UIEventListener.Get(m_SendFriendTicket).onClick = AddFriend; // 加入好友
            m_Btn1Labal.text = _STRINGDATA_.GetString(5206);

            m_SendFriendTicket.SetActive(true);
            m_DeleteFriendBtn.SetActive(false);
        }
    }

    ///<summary>
    ///	隱藏顯示功能按鈕
    ///</summary>
    public void NoShowBtn()
    {
        // Hides every object listed in m_NoBtnUse.
        foreach (GameObject DeleteObj in m_NoBtnUse)
        {
            DeleteObj.SetActive(false);
        }
    }

    /// <summary>
    /// Callback for the portrait load; it acts only when the passed object is a ProtoHero.
    /// </summary>
    private void SetHeroIcon(object obj)
    {
        ProtoHero _ProtoHero = obj as ProtoHero;

        if (_ProtoHero != null)
        {
            // Multiplies the current scale by 0.8 instead of setting it, so scale 1 becomes 0.8
            // and a second call would give 0.64.
            m_HeroPic.transform.localScale = new Vector3(m_HeroPic.transform.localScale.x * .8f, m_HeroPic.transform.localScale.y * .8f, 1f);

            // The group's vertical offset is flipped and scaled by the same 0.8: nOffsetY = 20
            // gives y = 42 - 16 = 26.
            m_HeroPic.transform.localPosition = new Vector3(-140f,
                                42f + (-(float)_ProtoHero.GroupData.nOffsetY) * .8f,
                                -4f);
        }
    }
    #endregion

    /// <summary>
    /// 將 装备推送的 DB_EQUIP_BUFF_DATA 資訊 轉換成 BUFF資料
    /// <para> 傳回 _BUFFDATA_ BUFF的資料 如果為 Null則表示資料是空的沒有BUFF</para>
    /// <para> out string target 為 角色敵人BUFF</para>
    /// </summary>
    /// <param name="data"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public _BUFFDATA_ ToPartBuffData(DB_EQUIP_BUFF_DATA data, out string target)
    {
        // target is empty unless the item type sets it, and a null input returns null.
        target = string.Empty;
        if (data == null)
            return null;

        _BUFFDATA_ buffData = new _BUFFDATA_();
        buffData.cBuffType = data.cBufftype;

        // ScaleMustNoDecimal decides whether fScale is used as a flat add or as a scale factor;
        // only one of the two fields is set.
        if (_DRAWEQUIPBUFF_.ScaleMustNoDecimal(buffData.cBuffType))
        {
            buffData.fBuffAdd = data.fScale;
        }
        else
        {
            buffData.fBuffScale = data.fScale;
        }

        buffData.nBuffDur = data.nDuring;

        // set target
        switch (data.cItemType)
        {
            // Item type 2 is marked not-debuff and type 1 debuff, each with its own target text.
            // Any other type leaves cDebuff at its default and target empty.
            case 2:
                buffData.cDebuff = 0;
                target = _STRINGDATA_.GetString(4411);
                break;
            case 1:
                buffData.cDebuff = 1;
                target = _STRINGDATA_.GetString(4413);
                break;
            default:
                break;

        }
        return buffData;
    }

    /// <summary>
    /// Fades the backdrop and turns the window's input on or off; passing false blocks clicks while
    /// fading out.
    /// </summary>
    public void PlayAnim(bool bForward)
    {
        // Any previous tween is destroyed first so two tweens never fight over the backdrop alpha.
        if (m_BackBlackAlpha != null)
            Destroy(m_BackBlackAlpha);

        m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();
        // The true argument also includes inactive children, so hidden buttons are switched too.
        BoxCollider[] allBoxes = GetComponentsInChildren<BoxCollider>(true);
        if (allBoxes != null)
        {
            foreach (BoxCollider box in allBoxes)
            {
                if (box != null)
                    box.enabled = bForward;
            }
        }

        // Forward fades the backdrop from 0.5 to 1 and backward from 1 to 0.5, each over 0.2
        // seconds.
        if (bForward)
        {
            m_BackBlackAlpha.from = 0.5f;
            m_BackBlackAlpha.to = 1f;
            m_BackBlackAlpha.duration = .2f;
        }
        else
        {
            m_BackBlackAlpha.from = 1f;
            m_BackBlackAlpha.to = 0.5f;
            m_BackBlackAlpha.duration = .2f;
        }

        m_BackBlackAlpha.Play(true);
    }

    /// <summary>
    /// Works out one equipment piece's bonus for one stat: the same reinforcement and rate fill
    /// both the weapon and armor slots, flat values are zero, and the equipment type is passed
    /// last. Unlisted types give 0.
    /// </summary>
    private int GetStatusPoint(ProtoHero PHeroNude, _EQUIPDATA_ Equipdata, EquipWndObj_Ver2.StatusType Type, uint rein)
    {
        switch (Type)
        {
            case EquipWndObj_Ver2.StatusType.ATTACK:
                return CalculationsData.GetHeroAttributeWithEquip(1, PHeroNude.nAtkWithLevel, rein, rein, Equipdata.fATKRate, Equipdata.fATKRate, 0, 0, 0, (int)Equipdata.cType);
            case EquipWndObj_Ver2.StatusType.DEFENCE:
                return CalculationsData.GetHeroAttributeWithEquip(2, PHeroNude.nDefWithLevel, rein, rein, Equipdata.fDEFRate, Equipdata.fDEFRate, 0, 0, 0, (int)Equipdata.cType);
            case EquipWndObj_Ver2.StatusType.HEALTH:
                return CalculationsData.GetHeroAttributeWithEquip(3, PHeroNude.nHPMaxWithLevel, rein, rein, Equipdata.fHPRate, Equipdata.fHPRate, 0, 0, 0, (int)Equipdata.cType);
            default:
                return 0;
        }
    }

    #region -- 邀請回應 -
    /// <summary>
    /// 刪除好友功能
    /// </summary>
    /// <param name="Obj"></param>
    void IsDeleteFriend(GameObject Obj)
    {
        // Acts only for a current friend, and asks for confirmation before DeleteFriend runs.
        if (m_FriendData == null || m_FriendData.dbFriendData.uStatus != DB_FRIEND_DATA.FRIEND) return;

        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300)
            , _STRINGDATA_.GetString(5249)
            , DeleteFriend, null
            , string.Empty, string.Empty, false, false, false);
    }

    void DeleteFriend()
    {
        C2M_DeleteFriend _C2M_DeleteFriend = new C2M_DeleteFriend();
        // The server is addressed by an invite id derived from the friend's login id; the other
        // friend packets use the same conversion.
        _C2M_DeleteFriend.lInviteID = SVR_DEFINE.LoginID2InviteID(m_FriendData.dbFriendData.lFAid);
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(_C2M_DeleteFriend);
    }

    /// <summary>
    /// 關閉
    /// </summary>
    /// <param name="Obj"></param>
    public void CloseFriendDataTip(GameObject Obj)
    {
        // Pops the back-key stack only when its top entry belongs to this tip, so another window's
        // entry is not removed.
        if (BackKeys.self.GetChildType() == BackKeys.BackBtnType.FRIEND_DATA_TIP_BY_FRIEND_WND ||
            BackKeys.self.GetChildType() == BackKeys.BackBtnType.FRIEND_DATA_TIP_BY_INVITE_FRIEND_BATTLE_WND)
        {
            BackKeys.self.RemoveOneWnd();
        }

        // Cleared before destruction so no handler reads stale friend data.
        m_FriendData = null;
        this.gameObject.SetActive(false);
        FriendDataTip.DestroyWnd();
    }

    /// <summary>
    /// 贈送體力圖示
    /// </summary>
    /// <param name="Obj"></param>
    public void IsSendFriendTicket(GameObject Obj)
    {
        // Missing items count as 0 in the message below.
        DB_ITEM_DATA[] itemData = new DB_ITEM_DATA[2]{
            GData.PlayerParams.FindItem(2002),
            GData.PlayerParams.FindItem(2001)
        };


       string[] itemName = new string [2]{ _GAMEDATA_<uint,_ITEMDATA_>.GetData(2002).pName,
                                            _GAMEDATA_<uint,_ITEMDATA_>.GetData(2001).pName};

        string msg = string.Format(_STRINGDATA_.GetString(5251),
                                       itemName[0],
                                       itemData[0] == null ? 0 : itemData[0].uNum,
                                       itemName[1],
                                       itemData[1] == null ? 0 : itemData[1].uNum);


        // Yes sends through BigFriendTicket and the other button through NormalFriendTicket, and
        // the buttons are labelled with the two item names.
        AlertYesNo.Create( GData.m_MainPanel.transform , new Vector3( 0 , 0 , -1300 ) , msg , BigFriendTicket , NormalFriendTicket , itemName[ 0 ] , itemName[ 1 ] , false , false , true, false );
    }

    void BigFriendTicket()
    {
        // With none of the item left, it warns with the item name and sends nothing.
        if (GData.PlayerParams.GetItemNum(2002) == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(5252) + _GAMEDATA_<uint, _ITEMDATA_>.GetData(2002).pName , null);
            return;
        }

        C2M_FriendTicket PacketDetail = new C2M_FriendTicket();
        // Cost type 1 is paired with item 2002 here, and 0 with item 2001 in NormalFriendTicket.
        PacketDetail.cCostType = 1;
        PacketDetail.lInviteID = SVR_DEFINE.LoginID2InviteID(m_FriendData.dbFriendData.lFAid);

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(PacketDetail);
    }

    void NormalFriendTicket()
    {
        if (GData.PlayerParams.GetItemNum(2001) == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(5252) + _GAMEDATA_<uint, _ITEMDATA_>.GetData(2001).pName , null);
            return;
        }

        C2M_FriendTicket PacketDetail = new C2M_FriendTicket();
        // Same as BigFriendTicket but with the other item and cost type 0.
        PacketDetail.cCostType = 0;
        PacketDetail.lInviteID = SVR_DEFINE.LoginID2InviteID(m_FriendData.dbFriendData.lFAid);

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(PacketDetail);
    }

    void OnClickToHeroDetail(GameObject go)
    {
        // Any open detail window is destroyed first so only one exists.
        if (GeneralWnd<HeroDetailWnd>.m_Self != null)
            GeneralWnd<HeroDetailWnd>.DestroyWnd();
        // The detail window is fed from the stored DB record.
        HeroDetailWnd _Wnd = HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), m_DBHeroData, true, true, false);
    }

    void OnClickToSendMail(GameObject go)
    {
        // The mail composer is loaded once and kept as a child of this window, placed at the
        // hidden position until it is shown.
        if (m_MailWrite == null)
        {
            m_MailWrite = GData.dataLoadManager.LoadObject("MailWrite", "ResGUI/MailWnd/").GetComponent<MailWrite>();
            m_MailWrite.transform.parent = this.transform;
            m_MailWrite.transform.localPosition = new Vector3(0, 0, -100f);
            m_MailWrite.m_Main.transform.localPosition = MailShow.vHide;
            NGUITools.SetActive(m_MailWrite.gameObject, true);
            m_MailWrite.gameObject.SetActive(false);
        }
        // Registers the composer with the back-key stack so the back key closes it.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ);

        m_MailWrite.m_Warning.SetActive(false);
        m_MailWrite.MailShowHide(true);
        // Prefills the receiver and the target login id from the friend data.
        m_MailWrite.m_Receiver.text = m_FriendData.pFriendName;
        m_MailWrite.m_TarLoginID = m_FriendData.dbFriendData.lFAid;
    }

    // 寄信後的結果
    public void SendMailResult(M2C_SendMail protocol)
    {
        // Each result code shows its own message; only success also steps the back-key stack back,
        // closing the composer.
        switch (protocol.cResult)
        {
            case 0: AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5601), null); break; // - 寄送失敗
            case 1: AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5602), null); // - 寄送成功
                    BackKeys.self.PlayBack(null); break;
            case 2: AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5603), null); break; // - 目標玩家等級不足
            case 3: AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5604), null); break; // - 不能寄送給自己
            case 4: AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5605), null); break; // - 目標玩家信件已滿
            case 5: AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(1214), null); break; // - 玩家不存在
            default: AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5601), null); break; // - 寄送失敗
        }
    }

    // 拒絕好友邀請
    void NoAgreeInvite(GameObject Obj)
    {
        // Sends the reject request for this invite.
        C2M_NoAgreeFriend _C2M_NoAgreeFriend = new C2M_NoAgreeFriend();
        _C2M_NoAgreeFriend.lInviteID = SVR_DEFINE.LoginID2InviteID(m_FriendData.dbFriendData.lFAid);
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(_C2M_NoAgreeFriend);
    }

    // 同意好友邀請
    void AgreeInvite(GameObject Obj)
    {
        //-- 好友上限檢查
        if (GData.PlayerParams.m_FriendDatas.Values.Count(r => r.dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND) >= (20u + GData.PlayerParams.GetTechFriendLimitAdd()))
        {
            // Friends are counted by FRIEND status and compared with 20 plus the tech bonus: with
            // a bonus of 5, 25 friends already block accepting.
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5218), null);
            return;
        }

        // Sends the accept request for this invite.
        C2M_AgreeFriend _C2M_AgreeFriend = new C2M_AgreeFriend();
        _C2M_AgreeFriend.lInviteID = SVR_DEFINE.LoginID2InviteID(m_FriendData.dbFriendData.lFAid);
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(_C2M_AgreeFriend);
    }

    // 取消好友邀請
    void CancelInvite(GameObject Obj)
    {
        // Sends the cancel request for the invite this player sent.
        C2M_CancelInviteFriend _C2M_CanCelInvite = new C2M_CancelInviteFriend();
        _C2M_CanCelInvite.lInviteID = SVR_DEFINE.LoginID2InviteID(m_FriendData.dbFriendData.lFAid);
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(_C2M_CanCelInvite);
    }

    // 加入好友
    void AddFriend(GameObject Obj)
    {
        // Requires friend data, and then refuses when an invite is pending either way or the
        // players are already friends.
        if (m_FriendData == null)
            return;
        if (m_FriendData.dbFriendData.uStatus == DB_FRIEND_DATA.FAID_UNACCEPT || //本來是對方邀請我 加好友也做不動
        m_FriendData.dbFriendData.uStatus == DB_FRIEND_DATA.AID_UNACCEPT || //本來是我邀請對方 加好友也做不動
        m_FriendData.dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND) // 如果已經是好友則加入好友無效
            return;

        //-- 好友上限檢查
        if (GData.PlayerParams.m_FriendDatas.Values.Count(r => r.dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND) >= (20u + GData.PlayerParams.GetTechFriendLimitAdd()))
        {
            // Uses the same friend limit as AgreeInvite.
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5218), null);
            return;
        }

        // Sends the friend request using the converted invite id.
        C2M_AddNewFriend _C2M_AddNewFriend = new C2M_AddNewFriend();
        _C2M_AddNewFriend.lInviteID = SVR_DEFINE.LoginID2InviteID(m_FriendData.dbFriendData.lFAid);
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(_C2M_AddNewFriend);
    }
    #endregion
}
