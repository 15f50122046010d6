/*
 * Shows the detail popup for one inventory entry and runs the actions the player can take on it:
 * sell a chosen count, use one or many, or inject it into the melting pot. Create builds and
 * positions the singleton window and records whether drop sources may be shown.
 * SetData(DB_ITEM_DATA) then fills it from the player's stack and the static item table, keeps
 * either the item or the equipment panel, and lays out the buttons. The slider, the plus and minus
 * buttons and OnSliderChange all share m_nSellNum. Each action checks the player's state, often
 * asks for confirmation, and posts a request packet. SellOrUseItemUpdateData refreshes the window
 * or closes it once the stack is gone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Singleton popup built on GeneralWnd. Several methods reach back through
/// GeneralWnd&lt;ItemDataWnd&gt;.m_Self, so they assume this instance is that singleton.
/// </summary>
public class ItemDataWnd : GeneralWnd<ItemDataWnd>
{
    public UISlider m_Slider; //滑桿
    public UILabel m_SellNumLabel; //滑桿數
    public UILabel m_ItemName;  //道具名稱
    public UILabel m_Comment;  //道具介紹
    public UILabel m_PriceSingle; //道具單價
    public UILabel m_PriceTotle; //道具總價
    public UILabel m_EquipType; //裝備屬性
    public UILabel m_EquipRank;  //裝備Rank
    public UILabel m_AlluseNum; //全部使用數量
    public UISprite m_Icon;    //道具icon
    public UISprite m_HeroEquipType; //英雄裝備型態
    public DB_ITEM_DATA m_ItemDBData; //物品資料
    /// <summary>
    /// Static table row for the item, looked up by the stack's uXID in SetData. Most checks read
    /// type, price and flags from here rather than from the player's stack.
    /// </summary>
    public _ITEMDATA_ m_ItemData;
    public _EQUIPDATA_ m_EquipData; //裝備基礎資料
    public Transform[] m_HeroEquipStatusArea;
    public UIGrid[] m_HeroEquipStatusAreaGrid;
    public GameObject m_SellBtn; //販賣按鈕
    public UILabel m_SellBtnLabel; //販賣按鈕Label
    public UISprite m_SellBtnSprite; //販賣按鈕背景圖
    public GameObject m_UseBtn; //使用按鈕
    public UILabel m_UseBtnLabel; //使用按鈕Label
    public UISprite m_UseBtnSprite; //使用按鈕背景圖
    public GameObject m_PlusBtn; //+
    public GameObject m_MinusBtn; //-
    public GameObject m_BackgroundClick; //點背景關網頁

    public GameObject m_InjectionBtn; //熔鍊爐注入按鈕

    public GameObject m_EquipArea;
    public GameObject m_ItemArea;

    public GameObject m_AlluseBtn;
    public GameObject m_LP;
    public UILabel m_LPLabel;
    public GameObject m_Status;
    public UISprite m_StatusSprite;
    public UILabel m_StatusLabel;
    /// <summary>
    /// Copied from the stack's uXID when SetData runs.
    /// </summary>
    public uint m_ItemID;

    //道具掉落來源。
    public BoxCollider m_ItemDropBtn;

    //道具掉落來源說明小視窗。
    private static bool bItemDropTip = false;
	public TweenAlpha m_BackBlackAlpha;
	public UISprite m_BackBlack;

    void Start()
    {
		// Wires the button handlers once, when Unity starts the component. The use button gets its
		// handler later, in SetUseBtnType, because that handler depends on the item.
		UIEventListener.Get(m_SellBtn).onClick = IsSellItem;
        UIEventListener.Get(m_InjectionBtn).onClick = InjectionExp;
        UIEventListener.Get(m_PlusBtn).onClick = PlusNum;
        UIEventListener.Get(m_MinusBtn).onClick = MinusNum;
        UIEventListener.Get(m_BackgroundClick).onClick = CloseWnd;
        UIEventListener.Get(m_AlluseBtn).onClick = UseAllItem;
	}

    /// <summary>
    /// Loads the window through the GeneralWnd factory, then takes the resulting singleton, parents
    /// it under Parent at the local position Pos, and activates it. bShowDrop only takes effect
    /// when SetData later calls SetDropBtn.
    /// </summary>
    public static ItemDataWnd Create(Transform Parent, Vector3 Pos, bool bShowDrop = true)
    {
        Create("ItemDataWnd", "ResGUI/DataTipWnd/", false);
        ItemDataWnd kWnd = m_Self;
        kWnd.transform.parent = Parent;
        kWnd.transform.localPosition = Pos;
        NGUITools.SetActive(kWnd.gameObject, true);
        bItemDropTip = bShowDrop;
        return kWnd;
    }

    /// <summary>
    /// Turns an equipment buff row into a _BUFFDATA_ for the tooltip builder. target is set to an
    /// empty string first, so it is empty when the result is null and when cItemType is neither 1
    /// nor 2. In that last case cDebuff also keeps its default value.
    /// </summary>
    public _BUFFDATA_ ToPartBuffData(DB_EQUIP_BUFF_DATA data, out string target)
    {
        string ret = string.Empty;
        target = ret;
        if (null == data)
        {
            return null;
        }

        _BUFFDATA_ kValue = new _BUFFDATA_();
        kValue.cBuffType = data.cBufftype;
        // fScale goes into exactly one field. It becomes a flat addition when the buff type must
        // show no decimals, and a scale otherwise.
        if (_DRAWEQUIPBUFF_.ScaleMustNoDecimal(kValue.cBuffType))
            kValue.fBuffAdd = data.fScale;
        else
            kValue.fBuffScale = data.fScale;

        kValue.nBuffDur = data.nDuring;
        switch (data.cItemType)
        {
            case 2:
                {
                    kValue.cDebuff = 0;
                    target = _STRINGDATA_.GetString(4411);
                }
                break;
            case 1:
                {
                    kValue.cDebuff = 1;
                    target = _STRINGDATA_.GetString(4413);
                }
                break;
            default:
                break;
        }
        return kValue;
    }

    /// <summary>
    /// Full initialisation, meant to run once per window. It destroys whichever of the item or
    /// equipment panels is not needed, so later refreshes go through the parameterless SetData
    /// instead. The slider starts at full, with the whole stack selected for sale.
    /// </summary>
    public void SetData(DB_ITEM_DATA ItemDBData)
    {
        m_ItemID = ItemDBData.uXID;
        m_Slider.sliderValue = 1;
        // With uNum + 1 steps the slider can pick every count from 0 up to the stack size. For
        // example, uNum 5 gives 6 steps, for counts 0 through 5.
        m_Slider.numberOfSteps = (int)ItemDBData.uNum + 1;
        m_ItemDBData = ItemDBData;
        m_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ItemDBData.uXID);
        m_Icon.LoadAndSetIconExbyItemIcon(m_ItemData.pIcon, m_ItemData.pPath);
        m_ItemName.text = m_ItemData.pName;
        m_PriceSingle.text = m_ItemData.nMoneyPrice.ToString();
        m_nSellNum = (int)m_ItemDBData.uNum;
        m_SellNumLabel.text = m_nSellNum.ToString();
        m_PriceTotle.text = (m_ItemData.nMoneyPrice * m_nSellNum).ToString();

        if (m_ItemData.cType != 2) //道具
        {
            m_ItemArea.SetActive(true);
            // Destroyed right away so the equipment panel does not stay in the hierarchy. It also
            // stops the later GetComponentsInChildren call in PlayAnim from finding its colliders.
            DestroyImmediate(GeneralWnd<ItemDataWnd>.m_Self.m_EquipArea);
            if (m_ItemData.cType == 22)
            {
                string target = string.Empty;
                _BUFFDATA_ part = ToPartBuffData(m_ItemDBData.aBuffdata, out target);
                // Type 22 builds its description from the stack's own buff row and probability,
                // not from the static comment text.
                m_Comment.text = TransData.GetSkill_BuffTip(part, m_ItemDBData.aBuffdata.fProb, target, 0, 0, 0, string.Empty);//合成药剂类型 Buff特效道具叙述
                m_LP.SetActive(false);
                m_Status.SetActive(false);
            }
            else if (CheckGiftType(m_ItemData.cType))
            {
                m_Comment.text = _STRINGDATA_.GetString(1321);
                if (m_ItemData.iGoodPoint != 0)
                    m_LPLabel.text = string.Format(_STRINGDATA_.GetString(1322), m_ItemData.iGoodPoint / 10f);
                else
                    m_LP.SetActive(false);
                if (m_ItemData.iNumerical != 0)
                {
                    switch (m_ItemData.cType)
                    {
                        case 15:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("INT", "ui13");
                            break;
                        case 16:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("EDU", "ui13");
                            break;
                        case 17:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("STR", "ui13");
                            break;
                        case 18:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("DEX", "ui13");
                            break;
                        case 19:
                            m_StatusSprite.LoadAndSetIconExbyAtlas("APP", "ui13");
                            break;
                    }
                    const int value = 1;
                    // Shows a range of one either side of iNumerical. For example, iNumerical 5
                    // formats as 4 and 6.
                    m_StatusLabel.text = string.Format(_STRINGDATA_.GetString(1323), m_ItemData.iNumerical - value, m_ItemData.iNumerical + value);
                }
                else
                    m_Status.SetActive(false);
            }
            else
            {
                m_Comment.text = m_ItemData.pComment;
                m_LP.SetActive(false);
                m_Status.SetActive(false);
            }
        }
        else //裝備
        {
            m_EquipArea.SetActive(true);
            DestroyImmediate(GeneralWnd<ItemDataWnd>.m_Self.m_ItemArea);
            // For equipment, nSPVal holds the key into the equipment table.
            m_EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint)m_ItemData.nSPVal);
            switch (m_EquipData.cType)
            {
                case (byte)_ITEMDATA_.EquipType.WEAPON:
                    m_EquipType.text = _STRINGDATA_.GetString(1241);
                    break;
                case (byte)_ITEMDATA_.EquipType.ARMOR:
                    m_EquipType.text = _STRINGDATA_.GetString(1274);
                    break;
            }
            switch (m_EquipData.cAttrib)
            {
                case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
                    m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
                    break;
                case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
                    m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
                    break;
                case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
                    m_HeroEquipType.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
                    break;
            }
            m_EquipRank.text = m_EquipData.cRank.ToString();
            // Areas 0 to 3 get one status light per point of ATK, DEF, HP and CRIT capacity. Any
            // extra areas only have their grid repositioned.
            for (int i = 0; i < m_HeroEquipStatusArea.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        for (uint j = 0; j < m_EquipData.uATKCap; j++)
                            StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                        m_HeroEquipStatusAreaGrid[i].Reposition();
                        break;
                    case 1:
                        for (uint j = 0; j < m_EquipData.uDEFCap; j++)
                            StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                        m_HeroEquipStatusAreaGrid[i].Reposition();
                        break;
                    case 2:
                        for (uint j = 0; j < m_EquipData.uHPCap; j++)
                            StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                        m_HeroEquipStatusAreaGrid[i].Reposition();
                        break;
                    case 3:
                        for (uint j = 0; j < m_EquipData.uCRITCap; j++)
                            StatusLight.Create(m_HeroEquipStatusArea[i], 0, j, false);
                        m_HeroEquipStatusAreaGrid[i].Reposition();
                        break;
                }
                m_HeroEquipStatusAreaGrid[i].Reposition();
            }
        }
        // Drop button first, then use and sell button states, then the layout. The layout block
        // below decides button positions and which extra buttons are shown.
        SetDropBtn();
        SetUseBtnType();
        SetSellBtnType();

        // Bulk use is offered only for types 3, 4, 5 and 13, and only when uStackNum is 1, nSPVal
        // is nonzero and the player holds more than one. The later blocks can still hide it or
        // move the buttons.
        if (m_ItemData.cType == 3 || m_ItemData.cType == 5 || m_ItemData.cType == 4 || m_ItemData.cType == 13)
        {
            if (m_ItemData.uStackNum == 1 && m_ItemData.nSPVal != 0 && m_ItemDBData.uNum > 1)
            {
                m_SellBtn.transform.localPosition = new Vector3(260, 0, 0);
                m_UseBtn.transform.localPosition = new Vector3(-60,0, 0);

                if (m_ItemData.cType == 3)
                {
                    //查看該道具是否超過10個，如超過10個，則一次使用10個
                    if (m_ItemDBData.uNum < 10)
                    {
                        m_AlluseNum.text = string.Format(_STRINGDATA_.GetString(4937), m_ItemDBData.uNum);
                    }
                    else
                    {
                        m_AlluseNum.text = string.Format(_STRINGDATA_.GetString(4937), 10);
                    }
                }
                else
                {
                    m_AlluseNum.text = _STRINGDATA_.GetString(4941);
                }
                
                m_AlluseBtn.SetActive(true);
            }
            else
            {
                m_SellBtn.transform.localPosition = new Vector3(200, 0, 0);
                m_UseBtn.transform.localPosition = new Vector3(0,0, 0);
                m_AlluseBtn.SetActive(false);
            }
        }
        else
        {
            m_SellBtn.transform.localPosition = new Vector3(200, 0, 0);
            m_UseBtn.transform.localPosition = new Vector3(0, 0, 0);
            m_AlluseBtn.SetActive(false);
        }

        // The net effect of this block and the three below: sell sits at 260 and use at -60 when
        // the injection or bulk-use button is still active. Otherwise sell sits at 200 and use at
        // 0.
        if (m_ItemData.iInjectExp > 0)
        {
            m_SellBtn.transform.localPosition = new Vector3(260, 0, 0);
            m_UseBtn.transform.localPosition = new Vector3(-60, 0, 0);
            m_InjectionBtn.SetActive(true);
        }
        else
        {
            m_SellBtn.transform.localPosition = new Vector3(200, 0, 0);
            m_UseBtn.transform.localPosition = new Vector3(0, 0, 0);
            m_InjectionBtn.SetActive(false);
        }

        // The melting pot needs the FIVE_STAR_SYSTEM switch (flag 5) plus VIP level 2 in the TW region, or level 3
        // elsewhere.
        int iVipLV = GData.CheckCountry_TW() ? 2 : 3;
        if (!GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.FIVE_STAR_SYSTEM) || GData.PlayerParams.GetVIPLevel() < iVipLV)
        {
            m_SellBtn.transform.localPosition = new Vector3(200, 0, 0);
            m_UseBtn.transform.localPosition = new Vector3(0, 0, 0);
            m_InjectionBtn.SetActive(false);
        }

        // Runs after the injection gate, so the wide layout stays whenever either extra button is
        // still active at this point.
        if (m_InjectionBtn.activeSelf || m_AlluseBtn.activeSelf)
        {
            m_SellBtn.transform.localPosition = new Vector3(260, 0, 0);
            m_UseBtn.transform.localPosition = new Vector3(-60, 0, 0);
        }

        // Bulk use needs switch flag 5 and VIP 4. This hides it after the layout check above, and
        // snaps the buttons back to the narrow layout unless the injection button is still shown.
        if (!GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.FIVE_STAR_SYSTEM) || GData.PlayerParams.GetVIPLevel() < 4)
        {
            if (!m_InjectionBtn.activeSelf)
            {
                m_SellBtn.transform.localPosition = new Vector3(200, 0, 0);
                m_UseBtn.transform.localPosition = new Vector3(0, 0, 0);
            }
            m_AlluseBtn.SetActive(false);
        }

        // Fades the dark backdrop in and turns on every collider under the window.
        PlayAnim(true);
    }

    /// <summary>
    /// The drop-source button appears only when the item lists at least one drop map and the window
    /// was created with drop display allowed.
    /// </summary>
    void SetDropBtn()
    {
        if (m_ItemData.cDropMap.Count > 0 && bItemDropTip)
        {
            m_ItemDropBtn.gameObject.SetActive(true);
            UIEventListener.Get(m_Self.m_ItemDropBtn.gameObject).onClick = m_Self.ClickItemDropObj;
        }
        else
        {
            m_ItemDropBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Light refresh used after the stack count changes. It resets the slider and the count to the
    /// full stack and rewrites the bulk-use label. Panels and button visibility are left as they
    /// are.
    /// </summary>
    void SetData()
    {        
        m_Slider.sliderValue = 1;
        m_Slider.numberOfSteps = (int)m_ItemDBData.uNum + 1;
        m_nSellNum = (int)m_ItemDBData.uNum;
        m_SellNumLabel.text = m_nSellNum.ToString();
        m_PriceTotle.text = (m_ItemData.nMoneyPrice * m_nSellNum).ToString();

        if (m_ItemData.cType == 3)
        {
            //查看該道具是否超過10個，如超過10個，則一次使用10個
            if (m_ItemDBData.uNum < 10)
            {
               // Type 3 uses at most 10 at a time. For example, a stack of 14 shows 10 here and a
               // stack of 7 shows 7.
               m_AlluseNum.text = string.Format(_STRINGDATA_.GetString(4937), m_ItemDBData.uNum);
            }
            else
            {
                m_AlluseNum.text = string.Format(_STRINGDATA_.GetString(4937), 10);
            }
        }
        else
        {
            m_AlluseNum.text = _STRINGDATA_.GetString(4941);
        }
    }

    /// <summary>
    /// 道具使用按钮
    /// </summary>
    void SetUseBtnType()
    {
        m_UseBtnLabel.text = _STRINGDATA_.GetString(4909);

        if (m_ItemDBData != null && m_ItemData.bCanUse)
        {
            m_UseBtn.GetComponent<BoxCollider>().enabled = true;
            UIEventListener.Get(m_UseBtn).onClick = UseItem;
            m_UseBtnSprite.spriteName = "confirm_btn";
        }
        else if (m_ItemData.uStackNum > 1 && m_ItemData.uMergeID != 0)
        {
            m_UseBtn.GetComponent<BoxCollider>().enabled = true;
            UIEventListener.Get(m_UseBtn).onClick = ClickItemTipObj;
            m_UseBtnLabel.text = _STRINGDATA_.GetString(4940);
        }
        else
        {
            m_UseBtn.GetComponent<BoxCollider>().enabled = false;
            m_UseBtnSprite.spriteName = "cancel_btn";
        }
    }

    /// <summary>
    /// 道具出售按钮
    /// </summary>
    void SetSellBtnType()
    {
        if (m_ItemDBData != null && m_ItemDBData.uNum > 0)
        {
            m_SellBtn.GetComponent<BoxCollider>().enabled = true;
            m_SellBtnSprite.spriteName = "confirm_btn";
        }
        else
        {
            m_SellBtn.GetComponent<BoxCollider>().enabled = false;
            m_SellBtnSprite.spriteName = "cancel_btn";
        }
    }

    void ClickItemTipObj(GameObject Obj)
    {
        MainScreen.self.OpenItemTip(m_ItemData.uMergeID);
    }

    /// <summary>
    /// Opens the drop-source window under the same parent, 250 units lower in local z than this
    /// window. It then pushes the window pair onto the back-key stack, so back closes the drop
    /// window first.
    /// </summary>
    void ClickItemDropObj(GameObject Obj)
    {
        Vector3 kPos = Vector3.zero;
        kPos.z = gameObject.transform.localPosition.z - 250;
        ItemDropWnd kWnd = ItemDropWnd.Create(GeneralWnd<ItemDataWnd>.m_Self.transform.parent, kPos);
        kWnd.Init();
        kWnd.SetData(m_ItemData);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_DATA_WND, BackKeys.BackBtnType.ITEM_DROP_WND);
    }

    /// <summary>
    /// Slider callback. Step must be a boxed float, because the unboxing cast throws for any other
    /// type. The count is rounded from the fraction of the stack. For example, uNum 5 and step 0.6
    /// give 3, and the total price becomes 3 × nMoneyPrice.
    /// </summary>
    public void OnSliderChange(object Step)
    {
        if (m_ItemData == null) return;
        if (m_ItemDBData == null) return;
        float step = (float)Step;
        m_nSellNum = Mathf.RoundToInt(m_ItemDBData.uNum * step);
        m_SellNumLabel.text = m_nSellNum.ToString();
        m_PriceTotle.text = (m_ItemData.nMoneyPrice * m_nSellNum).ToString();
    }

    public void CloseWnd(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBackFunc();
    }

    #region Use & Sell Item
    /// <summary>
    /// Runs a chain of per-type checks. Any check that fails shows an alert or a prompt and
    /// returns. Types 24, 20 and 21 hand off to other flows and never post a use packet. Anything
    /// that passes every check either opens the key confirmation window, when uOpenKey is set, or
    /// sends a single use.
    /// </summary>
    public void UseItem(GameObject Obj)
    {
        if (m_ItemDBData == null) return;
        if (m_ItemDBData.uNum < 1) return;
        if (!m_ItemData.bCanUse) return;

        if (m_ItemData.cType == 3)
        {
            if (m_ItemData.id != 300016)
            {
                // When the inventory is full, a type 3 item (except id 300016) may still be opened
                // only if CheckItemFullCanUse allows it.
                if (GData.PlayerParams.IsItemFull())
                {
                    //檢查
                    _SPECIALITEMDATA_ sip = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)m_ItemData.nSPVal);
                    if (!CheckItemFullCanUse(sip))
                    {
                        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4917));
                        return;
                    }
                }
            }
            GData.soundManager.PlaySound("click_treasurebox01", "ResDATA/SOUND");
        }

        if (m_ItemData.cType == 6)
        {
            if (GData.PlayerParams.IsHeroFull())
            {
                // A full hero roster blocks the use. The prompt's second callback,
                // OpenMeltingPotWnd, lets the player go free up room instead.
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4918),
                                  null, OpenMeltingPotWnd, string.Empty, _STRINGDATA_.GetString(1268), false, false, false, false);
                return;
            }
            GData.soundManager.PlaySound("unit_sommon", "ResDATA/SOUND");
        }

        if (m_ItemData.cType == 7)
        {
            int apLimit = GData.PlayerParams.GetApLimit();
            int ap = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), apLimit);
            // The AP gain goes through directly only when it fits under the cap. For example, with
            // a cap of 100, AP 90 and nSPVal 30, the total of 120 brings up a confirmation whose
            // yes posts the use anyway. At 100 AP the use is refused.
            if (ap >= apLimit)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(1222));
                return;
            }
            else if (ap + m_ItemData.nSPVal > apLimit)
            {
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(4920), new object[0]),
                                  SendUseItem, null, string.Empty, string.Empty, false, false, false, false);
                return;
            }
        }

        if (m_ItemData.cType == 1)//礼包
        {
            _SPECIALITEMDATA_ gdata = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)m_ItemData.nSPVal);
            if (gdata == null) return;
            if (gdata.nSPVal <= 0) return;
            _ITEMDATA_ idata = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)gdata.nSPVal);
            if (idata == null) return;
            // Counts how many of each material id the package needs, skipping zero entries. For
            // example, nItem {7, 7, 9, 0} gives {7: 2, 9: 1}. The player must hold at least that
            // many of each.
            Dictionary<uint, uint> matrial = new Dictionary<uint, uint>();
            foreach (var itr in gdata.nItem)
            {
                if (itr == 0) continue;
                if (!matrial.ContainsKey((uint)itr))
                    matrial.Add((uint)itr, 0);
                ++matrial[(uint)itr];
            }
            if (matrial.Count == 0)
                return;

            foreach (var itr in matrial)
            {
                if (GData.PlayerParams.GetItemNum(itr.Key) < itr.Value)
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4921));
                    return;
                }
            }
        }
        if (m_ItemData.cType == 8)
        {
            DB_SHOP_ITEM_DATA sProduct = GData.PlayerParams.GetSpecialProduct((uint)m_ItemData.nSPVal);
            if (sProduct == null || sProduct.uShopItemID <= 0) return;
            // For special products 202 and 212, the use is refused once the current added limit
            // has reached the shop's product limit.
            if ((m_ItemData.nSPVal == 202 && GData.PlayerParams.GetItemAddHeroLimit() >= sProduct.uShopProductLimit) ||
                (m_ItemData.nSPVal == 212 && GData.PlayerParams.GetItemAddItemLimit() >= sProduct.uShopProductLimit))
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(3006));
                return;
            }
        }
        if (m_ItemData.cType == 24)
        {
            NetworkTask.PostPacket(new C2M_LoadEquipBuffData() { lItemUniqueID = m_ItemDBData.lUniqID }); //需要確認是否道具在伺服器上存在
            return;
        }
        if (m_ItemData.cType == 20)
        {
            MainScreen.self.OpenItemAppointWnd();
            GeneralWnd<ItemAppointWnd>.m_Self.UpdateItemData();
            return;
        }
        if (m_ItemData.cType == 21)
        {
            MainScreen.self.OpenHeroAppointWnd();
            GeneralWnd<HeroAppointWnd>.m_Self.GetHeroData();
            return;
        }
        // Items with uOpenKey need a key item. The confirmation window gets the player's key count
        // and unique id, or zeros when the player holds none.
        if (m_ItemData.uOpenKey != 0)
        {
            DB_ITEM_DATA PData = GData.PlayerParams.FindItem(m_ItemData.uOpenKey);
            _ITEMDATA_ PItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_ItemData.uOpenKey);
            if (PData != null)
            {
                ConfirmOpenWnd.Create(transform, new Vector3(0, 0, -300), PItem, PData.uNum, m_ItemData, PData.lUniqID, m_ItemDBData.lUniqID);
            }
            else
            {
                ConfirmOpenWnd.Create(transform, new Vector3(0, 0, -300), PItem, 0, m_ItemData, 0, m_ItemDBData.lUniqID);
            }
        }
        else
        {
            SendUseItem();
        }
    }

    /// <summary>
    /// Builds the bulk-use confirmation. Its yes runs SendAllItem. An extra line is added when
    /// IsItemFull reports true for m_nSellNum.
    /// </summary>
    public void UseAllItem(GameObject Obj)
    {
        string tmpContent;
        
        //查看該道具是否超過10個，如超過10個，則一次使用10個
        if (m_ItemData.cType == 3)
        {
            if (m_ItemDBData.uNum < 10)
            {
                tmpContent = string.Format(_STRINGDATA_.GetString(4938), m_ItemDBData.uNum);
            }
            else
            {
                tmpContent = string.Format(_STRINGDATA_.GetString(4938), 10);
            }
        }
        else
        {
            tmpContent = _STRINGDATA_.GetString(4942);
        }
        if (GData.PlayerParams.IsItemFull((uint)m_nSellNum))
        {
            tmpContent+="\n"+_STRINGDATA_.GetString(493);
        }

        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), tmpContent, SendAllItem, null, string.Empty, string.Empty, false, false, false, true);
    }

    /// <summary>
    /// Repeats every gate because it runs from a confirmation callback. That includes the VIP 4
    /// requirement, which is checked here as well as in the button layout. The count sent ignores
    /// the slider beyond requiring at least one. Type 3 sends min(uNum, 10), and the other allowed
    /// types send the whole stack.
    /// </summary>
    public void SendAllItem()
    {
        if (m_ItemData.cType != 3 && m_ItemData.cType != 5 && m_ItemData.cType != 4 && m_ItemData.cType != 13) return;
        if (m_ItemDBData == null) return;
        if (m_ItemDBData.uNum < 1) return;
        if (!m_ItemData.bCanUse) return;
        if (m_nSellNum < 1) return;
        if (GData.PlayerParams.GetVIPLevel() < 4) return;

        if (m_ItemData.cType == 3)
        {
            _SPECIALITEMDATA_ sip = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)m_ItemData.nSPVal);
            if (GData.PlayerParams.IsItemFull() && !CheckItemFullCanUse(sip))
            {
                //檢查
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4917));
                return;
            }
        }

        if (GeneralWnd<ItemMenu>.m_Self != null)
            GeneralWnd<ItemMenu>.m_Self.m_FocusY = GeneralWnd<ItemMenu>.m_Self.m_Grid.transform.parent.GetComponent<UIDraggablePanel>().panel.transform.localPosition.y;//備份位置
            
        uint m_SendNum;
       
        if (m_ItemData.cType == 3)
        {
            //查看該道具是否超過10個，如超過10個，則一次使用10個
            if (m_ItemDBData.uNum < 10)
            {
                m_SendNum = m_ItemDBData.uNum;
            }
            else
            {
                m_SendNum = 10;
            }
        }
        else
        {
            m_SendNum = m_ItemDBData.uNum;
        }

        NetworkTask.PostPacket(new C2M_UseItem() { lUniqID = m_ItemDBData.lUniqID, uUseNum = m_SendNum });
    }

    /// <summary>
    /// Always uses exactly one item, whatever the slider shows.
    /// </summary>
    public void SendUseItem()
    {
        if (GeneralWnd<ItemMenu>.m_Self != null)
            GeneralWnd<ItemMenu>.m_Self.m_FocusY = GeneralWnd<ItemMenu>.m_Self.m_Grid.transform.parent.GetComponent<UIDraggablePanel>().panel.transform.localPosition.y;//備份位置
        NetworkTask.PostPacket(new C2M_UseItem() { lUniqID = m_ItemDBData.lUniqID, uUseNum = 1 });
    }

    /// <summary>
    /// Injected experience is iInjectExp × count × (1 + workshop bonus), and the result shown is
    /// capped at the pot maximum. For example, 20 × 3 × 1.1 gives 66. With 950 of 1000 already in
    /// the pot, the result shows as 1000.
    /// </summary>
    private void InjectionExp(GameObject obj)
    {
        int injectExp =Convert.ToInt32(m_ItemData.iInjectExp * m_nSellNum * (1 + GData.PlayerParams.GetTechAdd((byte)_WORKSHOPDATA_.Type.MELTING_POT_MAX_UP)));
        int nowInjectExp = (GData.PlayerParams.m_SelfData.nMeltingPotExp + injectExp) > Convert.ToInt32(GData.PlayerParams.GetMaxMelitingPotExp()) ? Convert.ToInt32(GData.PlayerParams.GetMaxMelitingPotExp()) : (GData.PlayerParams.m_SelfData.nMeltingPotExp + injectExp);
        string content = string.Format(_STRINGDATA_.GetString(4933), new object[]{
                m_nSellNum, m_ItemData.pName, injectExp, GData.PlayerParams.m_SelfData.nMeltingPotExp, GData.PlayerParams.GetMaxMelitingPotExp(),nowInjectExp});
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), content, InjectionItem, null, string.Empty, string.Empty, false, false, false, true);
    }

    private void InjectionItem()
    {
        if (GeneralWnd<ItemMenu>.m_Self != null)
            GeneralWnd<ItemMenu>.m_Self.m_FocusY = GeneralWnd<ItemMenu>.m_Self.m_Grid.transform.parent.GetComponent<UIDraggablePanel>().panel.transform.localPosition.y;//備份位置
        // Posts the slider count, not the capped experience. The confirmation text only informs
        // the player.
        NetworkTask.PostPacket(new C2M_InjectionItem() { lItemUniqueID = m_ItemDBData.lUniqID, iInjectionNum = m_nSellNum });
    }
    /// <summary>
    /// Asks for confirmation only when the selected count is between 1 and the stack size. The
    /// price shown is count × unit price.
    /// </summary>
    public void IsSellItem(GameObject Obj)
    {
        if (m_nSellNum < 1) return;
        if (m_ItemDBData == null) return;
        if ((long)m_ItemDBData.uNum < m_nSellNum) return;

        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(4912), m_nSellNum, m_ItemData.pName, m_nSellNum * m_ItemData.nMoneyPrice),
                                      SellItem, null, string.Empty, string.Empty, false, false, false, false);
    }

    void SellItem()
    {
        if (GeneralWnd<ItemMenu>.m_Self != null)
            GeneralWnd<ItemMenu>.m_Self.m_FocusY = GeneralWnd<ItemMenu>.m_Self.m_Grid.transform.parent.GetComponent<UIDraggablePanel>().panel.transform.localPosition.y;//備份位置
        NetworkTask.PostPacket(new C2M_SellItem() { lItemUniqueID = m_ItemDBData.lUniqID, uSellNum = (uint)m_nSellNum });
    }

    /// <summary>
    /// Re-reads the stack by its unique id. If the stack is still held, the window refreshes with
    /// the new count. If it no longer exists, the window closes through the back-key stack.
    /// </summary>
    public void SellOrUseItemUpdateData()
    {
        if (GData.PlayerParams.m_ItemDatas.ContainsKey(m_ItemDBData.lUniqID))
        {
            m_ItemDBData = GData.PlayerParams.m_ItemDatas[m_ItemDBData.lUniqID];
            SetData();
        }
        else
        {
            MainScreen.self.m_BackKeys.PlayBackFunc();
        }
    }
    #endregion

    /// <summary>
    /// Moves the count up one, stopping at the stack size, and sets the slider to the matching
    /// fraction. For example, going from 3 to 4 out of 5 sets the slider to 0.8.
    /// </summary>
    public void PlusNum(GameObject Obj)
    {
        if (m_ItemData == null) return;
        if (m_ItemDBData == null) return;
        if (m_nSellNum >= m_ItemDBData.uNum) return;

        m_nSellNum++;
        m_Slider.sliderValue = (float)m_nSellNum / m_ItemDBData.uNum;

    }

    /// <summary>
    /// Can go down to 0. The sell path then refuses a count of 0.
    /// </summary>
    public void MinusNum(GameObject Obj)
    {
        if (m_ItemData == null) return;
        if (m_ItemDBData == null) return;
        if (m_nSellNum <= 0) return;

        m_nSellNum--;
        m_Slider.sliderValue = (float)m_nSellNum / m_ItemDBData.uNum;
    }

    /// <summary>
    /// Hides this popup, registers the back-key pair, destroys the item menu and opens the melting
    /// pot. This is the path taken from the hero-full prompt in UseItem.
    /// </summary>
    void OpenMeltingPotWnd()
    {
        gameObject.SetActive(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.ITEM_MENU, BackKeys.BackBtnType.HERO_MELTING_POT_WND);
        ItemMenu.DestroyWnd();
        MainScreen.self.OpenMeltingPotWnd(false, false, false);
    }

    /// <summary>
    /// Count selected by the slider or the plus and minus buttons. Sell, injection and the bulk-use
    /// gate all read it.
    /// </summary>
    private int m_nSellNum; //出售數量

    /// <summary>
    /// Returns true only when the package's non-zero entries, read up to the first zero, all name
    /// one item id, that item has uStackNum 1, and the player already holds at least one of it. For
    /// example, {7, 7, 0} passes only if item 7 has uStackNum 1 and is already owned. {7, 9} fails.
    /// </summary>
    public bool CheckItemFullCanUse(_SPECIALITEMDATA_ aSpecialItem)
    {
        var nValue = aSpecialItem.nItem[0];

        for (int i = 0; i < aSpecialItem.nItem.Length; ++i)
        {
            if (aSpecialItem.nItem[i] == 0)
            {
                break;
            }
            else if (nValue != aSpecialItem.nItem[i])
            {
                return false;
            }
        }

        _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)nValue);
        if (item.uStackNum == 1)
        {
            var nleftValue = GData.PlayerParams.GetItemNum((uint)nValue);
            if (nleftValue >= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
	/// <summary>
	/// Replaces any earlier backdrop tween with a fresh one. It sets every collider under the
	/// window, inactive ones included, to bForward. Forward fades from 0.5 to 1 alpha over 0.2
	/// seconds, and backward fades the other way.
	/// </summary>
	public void PlayAnim(bool bForward)
    {
        if (m_BackBlackAlpha != null) Destroy(m_BackBlackAlpha);
		m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();		
		
        BoxCollider[] listBoxCollider = GetComponentsInChildren<BoxCollider>(true);
		if(listBoxCollider != null)
		{
			foreach(BoxCollider compBoxCollider in listBoxCollider)
			{
				if(compBoxCollider != null)
				{
					compBoxCollider.enabled = bForward;
				}
			}			
		}

		if (bForward)
		{
			m_BackBlackAlpha.from = 0.5f;
            m_BackBlackAlpha.to = 1;
			m_BackBlackAlpha.duration = 0.2f;
		}
		else
		{		
			m_BackBlackAlpha.from = 1;
            m_BackBlackAlpha.to = 0.5f;
            m_BackBlackAlpha.duration = 0.2f;
		}
		m_BackBlackAlpha.Play(true);		 		
	}

    /// <summary>
    /// Types 15 to 19 are the same ones the status icon switch in SetData handles.
    /// </summary>
    public bool CheckGiftType(byte type)
    {
        return type == 15 || type == 16 || type == 17 || type == 18 || type == 19;
    }
}
