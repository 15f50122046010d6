/*
 * Lets the player re-roll the random buff on one hero's weapon or armor and shows the result. Init
 * or UpdateData loads the hero, the chosen equipment slot and the current buff text. A draw button
 * picks a group from 1 to 5, and CheckEnoughCurrency pays with recycling points when the player
 * has enough, otherwise with points priced by a second shop list that may first be requested from
 * the server. After confirmation, ToDrawBuff posts the draw packet. playAnim and then
 * CreateAlertForConfirm play the effect and offer to keep the new buff or revert it. m_bAnim
 * blocks every button except the draw buttons' price check while the effect runs, and
 * m_GroupSelected and m_Way carry the choice across the asynchronous steps.
 */
using System.Text;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class DrawEquipBuffWnd : GeneralWnd<DrawEquipBuffWnd>
{
    /// <summary>
    /// Static, so every instance shares the hero last passed to UpdateData; GetBuffDesp and the
    /// result coroutine read its stats and unique ID.
    /// </summary>
    public static DB_HERO_DATA m_HeroDBData = null;
    

    /// <summary>
    /// Display text for the chosen draw group, built in CheckEnoughCurrency and reused by
    /// AfterGetNeedPoints when the point price arrives later.
    /// </summary>
    string m_ChoosedFire = string.Empty;
    /// <summary>
    /// Button labels for the confirmation dialogs; UpdateData sets both to empty strings while the
    /// slot has no buff (buff type 0).
    /// </summary>
    string m_Ok          = string.Empty;
    string m_Cancel      = string.Empty;

    /// <summary>
    /// Text of the buff before a draw; the keep-or-revert dialog shows it beside m_NewBuff.
    /// </summary>
    public string m_CurrentBuff = string.Empty;
    public string m_NewBuff     = string.Empty;

    /// <summary>
    /// Read only by ComponentCatching: true lets it add a missing TweenAlpha, false only fetches an
    /// existing one.
    /// </summary>
    public bool m_CanSetAttrByCode = true;

    public GameObject   m_RuleBtn;
    public GameObject   m_InjectBtn;
    /// <summary>
    /// Expected to hold five buttons, wired in Start to groups 1 through 5 in order.
    /// </summary>
    public GameObject[] m_DrawBtns;
    public GameObject   m_BtnArea;
    public GameObject   m_MeltingPot;
    public GameObject   m_EquipArea;
    public GameObject   m_AccessItemMeltingPot;
    
    public UILabel[]    m_DrawPriceLabel;
    public UILabel      m_MyRcyPointsLabel;

    public UILabel      m_EquipComment;
    public UILabel      m_EquipName;
    public UILabel      m_EquipRank;
    public UILabel      m_EquipDesc;

    public UISprite     m_EquipIcon;
    public UISprite     m_AnimBlack;
    public UISprite     m_EquipType;

    public ParticleSystem               m_Anim;

    /// <summary>
    /// Indexed by group minus one, so it needs at least five entries; Init reads all five prices.
    /// </summary>
    public DB_SHOP_ITEM_DATA[]   m_RecyclingShopDatas;
    /// <summary>
    /// Stays null until filled outside this code; GetNeedPoints treats null as "not loaded yet" and
    /// asks the server.
    /// </summary>
    public DB_SHOP_ITEM_DATA[]   m_PointShopDatas;
    _EQUIPDATA_         m_EquipData;

    int                 m_MyRcyPoints = 0;
    /// <summary>
    /// True from playAnim until the result dialog is created; the click handlers return early while
    /// it is set.
    /// </summary>
    public bool             m_bAnim = false;
    public bool             m_Conform;
    /// <summary>
    /// Compared against EquipType values 1 and 2; any other value makes UpdateData keep the earlier
    /// slot data and IsEquipBuffEmpty return false.
    /// </summary>
    public byte cEquipType = (byte)EquipType.ARMOR;
    /// <summary>
    /// Draw group 1 to 5 from the last click; 0 until then, which would index -1 if the price
    /// lookups ran first.
    /// </summary>
    byte m_GroupSelected = 0;

    /// <summary>
    /// Payment route sent in the draw packet, chosen in CheckEnoughCurrency from the player's
    /// recycling points.
    /// </summary>
    C2M_DrawEquipBuff.WayToDraw m_Way = C2M_DrawEquipBuff.WayToDraw.RECYCLING_POINT;

    public enum EquipType : byte
    {
        WEAPON = 1,
        ARMOR
    }
    public enum Page : byte
    {
        WEAPON = 1,
        ARMOR
    }

    // Use this for initialization
    void Start ()
    {
        // Button order maps to groups: S is 1, A is 2, B is 3, C is 4 and D is 5.
        UIEventListener.Get(m_DrawBtns[0]).onClick += new UIEventListener.VoidDelegate(OnClickSBtn);
        UIEventListener.Get(m_DrawBtns[1]).onClick += new UIEventListener.VoidDelegate(OnClickABtn);
        UIEventListener.Get(m_DrawBtns[2]).onClick += new UIEventListener.VoidDelegate(OnClickBBtn);
        UIEventListener.Get(m_DrawBtns[3]).onClick += new UIEventListener.VoidDelegate(OnClickCBtn);
        UIEventListener.Get(m_DrawBtns[4]).onClick += new UIEventListener.VoidDelegate(OnClickDBtn);
        UIEventListener.Get(m_RuleBtn).onClick += new UIEventListener.VoidDelegate(OnClickRuleBtn);
        UIEventListener.Get(m_InjectBtn).onClick += new UIEventListener.VoidDelegate(OnClickInjectBtn);
        UIEventListener.Get(m_AccessItemMeltingPot).onClick += new UIEventListener.VoidDelegate(OnClickAccessItemMeltingPot);

        // The draw effect stays hidden until playAnim activates it.
        m_Anim.gameObject.SetActive(false);
    }
	
    public void Init(DB_HERO_DATA heroDBData, byte equipType)
    {
        // A null hero leaves the window exactly as it was.
        if (heroDBData == null)
        {
            return;
        }

        // Set before UpdateData, which picks the weapon or armor slot from this value.
        cEquipType = equipType;

        UpdateData(heroDBData);

        // Each label shows one group's recycling-point price from m_RecyclingShopDatas, indices 0
        // to 4.
        m_DrawPriceLabel[0].text = _STRINGDATA_.GetString(9913) + ":" + m_RecyclingShopDatas[0].uShopProductPrice.ToString();
        m_DrawPriceLabel[1].text = _STRINGDATA_.GetString(9913) + ":" + m_RecyclingShopDatas[1].uShopProductPrice.ToString();
        m_DrawPriceLabel[2].text = _STRINGDATA_.GetString(9913) + ":" + m_RecyclingShopDatas[2].uShopProductPrice.ToString();
        m_DrawPriceLabel[3].text = _STRINGDATA_.GetString(9913) + ":" + m_RecyclingShopDatas[3].uShopProductPrice.ToString();
        m_DrawPriceLabel[4].text = _STRINGDATA_.GetString(9913) + ":" + m_RecyclingShopDatas[4].uShopProductPrice.ToString();

        UpdateMyRecyclingPoints();

        // With no equipment record the prices and points still update, but name, icon and
        // attribute keep their old values.
        if (m_EquipData == null)
        {
            return;
        }

        m_EquipName.text = m_EquipData.pName;
        m_EquipRank.text = m_EquipData.cRank.ToString();
        // The description string id depends on whether the equipment type is weapon (9914) or
        // anything else (9915).
        m_EquipDesc.text = _STRINGDATA_.GetString(m_EquipData.cType == (int)EquipType.WEAPON ? 9914u : 9915u);

        m_EquipIcon.LoadAndSetIconExbyItemIcon(m_EquipData.pIcon, m_EquipData.pPath, null, null);

        // Attributes 1, 2 and 3 pick the R, G or B job icon; any other value leaves the previous
        // icon in place.
        switch (m_EquipData.cAttrib)
        {
            case 1:
                m_EquipType.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true);
                break;

            case 2:
                m_EquipType.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true);
                break;

            case 3:
                m_EquipType.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true);
                break;
        }

        GData.soundManager.PlaySound("battle_flame03", "ResDATA/SOUND", true);
    }

    public void UpdateMyRecyclingPoints()
    {
        // Reads the live value from player data; CheckEnoughCurrency compares against player data
        // directly, not against this cached copy.
        m_MyRcyPoints = GData.PlayerParams.m_SelfData.nRecyclingPoint;
        m_MyRcyPointsLabel.text = m_MyRcyPoints.ToString();
    }

    /// <summary>
    /// Turns a stored equipment buff into tooltip text, scaled by the ATK, DEF and HPMax of a
    /// ProtoHero built from m_HeroDBData, so m_HeroDBData must be set first.
    /// </summary>
    public string GetBuffDesp(DB_EQUIP_BUFF_DATA stringEquipBuff)
    {
        // Buff type 0 means the slot has no buff, so a fixed string-table text is returned and no
        // ProtoHero is built.
        if (stringEquipBuff.cBufftype == 0)
        {
            return _STRINGDATA_.GetString(4576);
        }

        string target               = string.Empty;
        ProtoHero  HeroForCalcBuff     = new ProtoHero(m_HeroDBData);

        DB_EQUIP_BUFF_DATA stringEquipForCalcBuff   = new DB_EQUIP_BUFF_DATA();
        stringEquipForCalcBuff      = stringEquipBuff;

        _BUFFDATA_ partBuff         = ToPartBuffData(stringEquipForCalcBuff, out target);

        string buffInfo   = TransData.GetSkill_BuffTip(partBuff,
                                                                    stringEquipForCalcBuff.fProb,
                                                                    target,
                                                                    HeroForCalcBuff.nATK,
                                                                    HeroForCalcBuff.nDEF,
                                                                    HeroForCalcBuff.nHPMax,
                                                                    string.Empty
                                                                    );

        return buffInfo;
    }

    /// <summary>
    /// Converts an equipment buff record into the skill-buff shape that TransData.GetSkill_BuffTip
    /// expects, and returns through target the label for who the buff affects.
    /// </summary>
    public _BUFFDATA_ ToPartBuffData(DB_EQUIP_BUFF_DATA data, out string target)
    {
        target              = string.Empty;
        _BUFFDATA_ partBuff    = new _BUFFDATA_();

        partBuff.cBuffType  = data.cBufftype;
        // For buff types that _DRAWEQUIPBUFF_ says must not use decimals, fScale is stored as an
        // additive amount; for all others it is stored as a scale factor.
        if (_DRAWEQUIPBUFF_.ScaleMustNoDecimal(partBuff.cBuffType))
        {
            partBuff.fBuffAdd = data.fScale;
        }
        else
        {
            partBuff.fBuffScale = data.fScale;
        }
        
        partBuff.nBuffDur   = data.nDuring;

        // Item type 2 becomes a non-debuff and 1 a debuff, each with its own target label; other
        // values leave target empty and cDebuff at its default.
        switch (data.cItemType)
        {
            case 2:
                partBuff.cDebuff  = 0;
                target            = _STRINGDATA_.GetString(4411);
                break;

            case 1:
                partBuff.cDebuff  = 1;
                target            = _STRINGDATA_.GetString(4413);
                break;
        }

        return partBuff;
    }

    public void UpdateData(DB_HERO_DATA heroDBData)
    {
        // Must come before GetBuffDesp below, which builds its stats from this static field.
        m_HeroDBData = heroDBData;

        if (cEquipType == (int)EquipType.WEAPON)
        {
            m_EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_HeroDBData.uWeapon);
            m_CurrentBuff = GetBuffDesp(m_HeroDBData.pWBuff);
        }
        if (cEquipType == (int)EquipType.ARMOR)
        {
            m_EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_HeroDBData.uArmor);
            m_CurrentBuff = GetBuffDesp(m_HeroDBData.pABuff);
        }
        
        m_EquipComment.text = m_CurrentBuff;
        // IsEquipBuffEmpty reads the slot just loaded, so these labels match the new hero.
        m_Ok = IsEquipBuffEmpty() ? string.Empty : _STRINGDATA_.GetString(9938u);
        m_Cancel = IsEquipBuffEmpty() ? string.Empty : _STRINGDATA_.GetString(9939u);

        // When the inject-skill window is open, a back step is played through the back-key stack.
        if (InjectSkillWnd.m_Self != null)
        {
            MainScreen.self.m_BackKeys.PlayBack(null);
        }
    }

    /// <summary>
    /// Showing does nothing here; hiding deactivates the window only if it is active.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
        }
        else
        {
            if (gameObject.activeSelf == true)
            {
                gameObject.SetActive(false);
            }
        }

    }

    #region 点击事件

    public void OnClickRuleBtn(GameObject go)
    {
        if (m_bAnim)
            return;

        // The rule popup is placed at z -1300, and draw alerts use -1450.
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(9934), string.Empty, _STRINGDATA_.GetString(9921));
    }

    public void OnClickInjectBtn(GameObject go)
    {
        if (m_bAnim)
            return;

        // Passes the current hero and slot; UpdateData later plays a back step if that window is
        // still open.
        MainScreen.self.OpenInjectSkillWnd(m_HeroDBData, cEquipType);
    }

    public void OnClickAccessItemMeltingPot(GameObject go)
    {
        if (m_bAnim)
            return;

        // Hides this window and records it on the back-key stack under the melting-pot window
        // before opening that window.
        GeneralWnd<DrawEquipBuffWnd>.m_Self.gameObject.SetActive(false);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DRAW_EQUIP_BUFF_WND, BackKeys.BackBtnType.ITEM_MELTING_POT_WND);
        MainScreen.self.OpenItemMeltingPotWnd(false);
    }

    public void OnClickSBtn(GameObject go)
    {
        CheckEnoughCurrency(1);
    }

    public void OnClickABtn(GameObject go)
    {
        CheckEnoughCurrency(2);
    }

    public void OnClickBBtn(GameObject go)
    {
        CheckEnoughCurrency(3);
    }

    public void OnClickCBtn(GameObject go)
    {
        CheckEnoughCurrency(4);
    }

    public void OnClickDBtn(GameObject go)
    {
        CheckEnoughCurrency(5);
    }

    /// <summary>
    /// Shared by all five draw buttons: stores the group, builds the confirmation text and picks
    /// the payment route.
    /// </summary>
    public void CheckEnoughCurrency(byte group)
    {
        if (m_bAnim)
            return;

        m_GroupSelected = group;

        // Group to index example: group 3 reads m_RecyclingShopDatas[2].
        uint needPoint = m_RecyclingShopDatas[m_GroupSelected - 1].uShopProductPrice;

        string alertText = string.Empty;

        switch (group)
        {
            // Groups 1 and 2 append the name of an item (1028 or 1027) that ToDrawBuff later
            // requires the player to own.
            case 1:
                m_ChoosedFire = _STRINGDATA_.GetString(9908) + " + " + _GAMEDATA_<uint, _ITEMDATA_>.GetData(1028).pName;
                break;
            case 2:
                m_ChoosedFire = _STRINGDATA_.GetString(9909) + " + " + _GAMEDATA_<uint, _ITEMDATA_>.GetData(1027).pName;
                break;
            case 3:
                m_ChoosedFire = _STRINGDATA_.GetString(9910);
                break;
            case 4:
                m_ChoosedFire = _STRINGDATA_.GetString(9911);
                break;
            case 5:
                m_ChoosedFire = _STRINGDATA_.GetString(9912);
                break;
        }
        // The price is wrapped in NGUI colour markup so it shows highlighted inside the formatted
        // string.
        string numstring = string.Format("[FFFF77]{0}[-]", needPoint);
        alertText = string.Format(_STRINGDATA_.GetString(9922), m_ChoosedFire, numstring) + "\n\n"
                        + _STRINGDATA_.GetString(9923) + "\n\n"
                        + _STRINGDATA_.GetString(9924);
        

        // Example: with 80 recycling points and a price of 100, the draw switches to POINT payment
        // and the dialog waits for the point price.
        if (GData.PlayerParams.m_SelfData.nRecyclingPoint < needPoint)
        {
            m_Way = C2M_DrawEquipBuff.WayToDraw.POINT;
            GetNeedPoints();
        }
        else
        {
            m_Way = C2M_DrawEquipBuff.WayToDraw.RECYCLING_POINT;
            AlertYesNo.Create(GeneralWnd<DrawEquipBuffWnd>.m_Self.transform, new Vector3(0, 0, -1450), alertText, ToDrawBuff, null, m_Ok, m_Cancel, false, false, false, false);

        }
   }

    /// <summary>
    /// Uses cached point prices if they exist; otherwise it only posts a shop-product request of
    /// type 1 and shows nothing until AfterGetNeedPoints is called.
    /// </summary>
    void GetNeedPoints()
    {
        if (m_PointShopDatas == null)
        {
            C2M_GetShopProduct c2MGetShopProduct = new C2M_GetShopProduct{ProductType = 1};

            NetworkTask.PostPacket(c2MGetShopProduct);
        }
        else
        {
            AfterGetNeedPoints();
        }
        
    }

    public void AfterGetNeedPoints()
    {
        // Returns without a dialog if the point prices still have not arrived.
        if (m_PointShopDatas == null)
        {
            return;
        }
        // Uses the same group-minus-one index as the recycling price lookup.
        uint needPoint = m_PointShopDatas[m_GroupSelected - 1].uShopProductPrice;

        string alertText = string.Empty;

        // Unlike the recycling path, the price goes into the format string as a plain number with
        // no colour markup.
        alertText = string.Format(_STRINGDATA_.GetString(9925), m_ChoosedFire, needPoint) + "\n\n"
                        + _STRINGDATA_.GetString(9923) + "\n\n"
                        + _STRINGDATA_.GetString(9924);
        
        AlertYesNo.Create(GeneralWnd<DrawEquipBuffWnd>.m_Self.transform, new Vector3(0, 0, -1450), alertText, ToDrawBuff, null, m_Ok, m_Cancel, false, false, false, false);
    }

    /// <summary>
    /// Confirm callback of both draw dialogs; it checks required items and then sends the draw
    /// request.
    /// </summary>
    void ToDrawBuff()
    {
        // Group 1 needs at least one item 1028 in the inventory; if there is none, an alert names
        // the item and no packet is sent.
        if (m_GroupSelected == 1)
        {
            DB_ITEM_DATA dbItemData = GData.PlayerParams.FindItem(1028);

            if (dbItemData == null || dbItemData.uNum == 0)
            {
                _ITEMDATA_ alertItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1028);

                AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1450), alertItemData.pName + _STRINGDATA_.GetString(8648), null, false);
                return;
            }
        }
    
        // Group 2 applies the same check to item 1027; groups 3 to 5 have no item requirement.
        if (m_GroupSelected == 2)
        {
            DB_ITEM_DATA dbItemData = GData.PlayerParams.FindItem(1027);

            if (dbItemData == null || dbItemData.uNum == 0)
            {
                _ITEMDATA_ alertItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1027);

                AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1450), alertItemData.pName + _STRINGDATA_.GetString(8648), null, false);
                return;
            }
        }

        // The packet carries the group, the slot, the payment route chosen earlier and the hero's
        // unique ID; the result arrives asynchronously.
        C2M_DrawEquipBuff ToDrawEquipBuff = new C2M_DrawEquipBuff
        {
            cGroup = m_GroupSelected,
            cType = cEquipType,
            cWayToDraw = (byte)m_Way,
            lUniqueID = m_HeroDBData.lUniqID
        };

        NetworkTask.PostPacket(ToDrawEquipBuff);
    }

    #endregion 点击事件

    /// <summary>
    /// Starts the draw effect: the bottom menu is blocked, clicks are gated by m_bAnim, the dark
    /// overlay fades in, and the state is pushed on the back-key stack.
    /// </summary>
    public void playAnim()
    {
        MainScreen.self.m_MenuBottoms.SetBlock(true, false);

        m_bAnim = true;
        m_Anim.gameObject.SetActive(true);
        m_AnimBlack.gameObject.SetActive(true);
        // The particle effect plays once, so its duration and time can be used in
        // WaitAnimEndCoroutine to estimate when it ends.
        m_Anim.loop = false;

        m_AnimBlack.GetComponent<TweenAlpha>().Reset();
        m_AnimBlack.GetComponent<TweenAlpha>().Play(true);

        m_Anim.Play();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DRAW_EQUIP_BUFF_WND, BackKeys.BackBtnType.DRAW_EQUIP_BUFF_ANIM);
        
        StartCoroutine(PlayDrawBuff());
    }

    /// <summary>
    /// Plays three sounds at 0, 2 and 3 seconds, then plays a back step after about 3.9 seconds in
    /// total.
    /// </summary>
    public IEnumerator PlayDrawBuff()
    {
        GData.soundManager.PlaySound("battle_flame03", "ResDATA/SOUND", true);
        yield return new WaitForSeconds(2f);
        GData.soundManager.PlaySound("battle_buff02", "ResDATA/SOUND", true);
        yield return new WaitForSeconds(1f);
        GData.soundManager.PlaySound("battle_light02", "ResDATA/SOUND", true);
        yield return new WaitForSeconds(0.9f);

        MainScreen.self.m_BackKeys.PlayBack(null);
    }

    public void CreateAlertForConfirm(bool confirm)
    {
        StartCoroutine(WaitAnimEndCoroutine(confirm));
    }

    /// <summary>
    /// Shows the result of a draw: confirm true offers keep or revert, and false only reports the
    /// new buff.
    /// </summary>
    public IEnumerator WaitAnimEndCoroutine(bool confirm, float time = 1)
    {
        // The bottom menu is unblocked at once, before any waiting.
        MainScreen.self.m_MenuBottoms.SetBlock(false, false);

        // The default time of 1 waits for the rest of the effect minus one second, for example
        // duration 5 and time 2 gives 2 seconds; any other time is used as given, and passing
        // exactly 1 also counts as the default.
        yield return new WaitForSeconds((time == 1)? m_Anim.duration - m_Anim.time - 1 : time);

        string alertText = string.Empty;
    
        m_AnimBlack.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        string target = string.Empty;
        // Re-reads the hero from player data by unique ID, so the new buff reflects the server's
        // answer rather than the cached m_HeroDBData.
        DB_HERO_DATA newDBHero = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);

        ProtoHero ToUpdateBuffDataHero = new ProtoHero(newDBHero);
        DB_EQUIP_BUFF_DATA DBEquipBuff = new DB_EQUIP_BUFF_DATA();
        
        if (cEquipType == (int)EquipType.WEAPON)
        {
            DBEquipBuff = newDBHero.pWBuff;
        }
        if (cEquipType == (int)EquipType.ARMOR)
        {
            DBEquipBuff = newDBHero.pABuff;
        }

        _BUFFDATA_ buff = ToPartBuffData(DBEquipBuff, out target);
        m_NewBuff = TransData.GetSkill_BuffTip(buff, DBEquipBuff.fProb, target, ToUpdateBuffDataHero.nATK, ToUpdateBuffDataHero.nDEF, ToUpdateBuffDataHero.nHPMax, string.Empty);

        // Without confirmation only the new buff is shown, and dismissing the alert refreshes the
        // window through EnterUpdateData.
        if (!confirm)
        {
            alertText = _STRINGDATA_.GetString(9919) + _STRINGDATA_.GetString(9920) + "\n" + m_NewBuff;
            AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1450), alertText, EnterUpdateData, false);
            m_bAnim = false;
            yield break;
        }

        // Shows the old buff from the last UpdateData and the new one, both highlighted; yes keeps
        // the new buff by refreshing and no calls RevertEquipBuff.
        alertText = _STRINGDATA_.GetString(9918) + _STRINGDATA_.GetString(9920) + "\n[FFFF77]"  
                                + m_CurrentBuff + "[-]\n"
                                + _STRINGDATA_.GetString(9919) + _STRINGDATA_.GetString(9920) + "\n[FFFF77]"
                                + m_NewBuff + "[-]\n\n"
                                + _STRINGDATA_.GetString(9940);
        AlertYesNo.Create(MainScreen.self.transform, new Vector3(0, 0, -1450), alertText, EnterUpdateData, RevertEquipBuff, m_Ok, m_Cancel, false, false, false, false);
        // Clicks are re-enabled once the dialog exists, not when it is answered.
        m_bAnim = false;
    }

    public void RevertEquipBuff()
    {
        // The revert packet is sent with no fields set here.
        C2M_ChangeEquipBuff ToRevertEquipBuff = new C2M_ChangeEquipBuff();
        NetworkTask.PostPacket(ToRevertEquipBuff);
    }

    public void EnterUpdateData()
    {
        // Refreshes from the latest hero record, which also updates m_CurrentBuff for the next
        // draw.
        UpdateData(GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID));
    }
    
    /// <summary>
    /// Only waits 0.6 seconds and has no other effect.
    /// </summary>
    public IEnumerator AppearAnim()
    {
        yield return new WaitForSeconds(0.6f);
    }

    /// <summary>
    /// True only when the selected slot's buff type is 0; an equip type other than 1 or 2 gives
    /// false.
    /// </summary>
    public bool IsEquipBuffEmpty()
    {
        if (cEquipType == (int)EquipType.WEAPON)
        {
            if (m_HeroDBData.pWBuff.cBufftype == 0)
            {
                return true;
            }
            return false;
        }
        if (cEquipType == (int)EquipType.ARMOR)
        {
            if (m_HeroDBData.pABuff.cBufftype == 0)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Puts a TweenAlpha from obj into tweenPos; when m_CanSetAttrByCode is false it never adds
    /// one, so tweenPos keeps its incoming value if none exists.
    /// </summary>
    public void ComponentCatching(ref GameObject obj, ref TweenAlpha tweenPos)
    {
        if (!m_CanSetAttrByCode)
        {
            if (obj.GetComponent<TweenAlpha>() != null)
            {
                tweenPos = obj.GetComponent<TweenAlpha>();
            }
            else
            {
                Debug.Log(obj.name + " 's component ''TweenRotation'' is not found!");
            }
        }
        else if (obj.GetComponent<TweenAlpha>() == null)
        {
            // When code may set attributes, a missing TweenAlpha is added so the caller always
            // gets one back.
            tweenPos = obj.AddComponent<TweenAlpha>();
        }
        else
        {
            tweenPos = obj.GetComponent<TweenAlpha>();
        }
    }
 }
