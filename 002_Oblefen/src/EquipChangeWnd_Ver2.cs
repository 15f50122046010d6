/*
 * Runs a Unity/NGUI window that lets the player swap a hero's weapon or armor for another owned
 * equipment item of the same attribute and slot type. It compares the stats of the two items and
 * then posts an equip request to the server. Init records the hero and slot, builds the candidate
 * list and draws the current equipment's stats and reinforcement lights. Tapping a candidate runs
 * BeSelect, which validates it and redraws the change side with compare arrows, lights and cost.
 * The hero's reinforcement counts carry over to the candidate clamped to its caps, and clamped
 * stats show in red. The cost button leads through an optional keep-buff prompt and a confirmation
 * dialog before ToSendRequest builds the packet from fields set by the earlier steps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;

using item = TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA;
using hero = TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA;
using EquipData = TELRELIN.GameData._EQUIPDATA_;
using ItemData = TELRELIN.GameData._ITEMDATA_;
using HeroData = TELRELIN.GameData._HERODATA_;
using STRINGDATA = TELRELIN.GameData._STRINGDATA_;

/// <summary>
/// Several inspector arrays are indexed 0..3 in the order attack, defence, health, critical (status
/// areas, grids, basic labels, compare arrows), so their lengths must agree.
/// </summary>
public class EquipChangeWnd_Ver2 : GeneralWnd<EquipChangeWnd_Ver2>
{
    /// <summary>
    /// Passed as a byte to ClearChangeEquip. ALL also hides the compare arrows, blanks the stat
    /// labels and clears the current-equipment side. CHANGE clears only the change side's name,
    /// cost and lights.
    /// </summary>
    public enum ClearType : byte
    {
        ALL = 0,
        CHANGE = 1,
    };

    /// <summary>
    /// Each value is a string-table id: AfertSelectItem casts it to uint and passes it to
    /// STRINGDATA.GetString for the alert text of the check that failed.
    /// </summary>
    public enum SelectErrorType : uint
    {
        ERROR_EQUIP_DATA = 1248,
        ERROR_HERO_DATA = 1249,
        DIFFERENT_ATTRIB = 1250,
        DIFFERENT_EQUIP_TYPE = 1251,
        EQUIP_LOW_RANK = 1252,
        SAME_EQUIP = 1253,
    };

    #region UI Component

    /// <summary>
    /// Shows string 101 followed by m_nMoneyPrice. ClearChangeEquip and UpdateChangeEquipData
    /// rewrite it.
    /// </summary>
    public UILabel m_ChangeEquipSpend;

    /// <summary>
    /// Starts as an empty record so the null checks pass before Init. Init and
    /// SetCandidateEquipData replace it with the hero being edited.
    /// </summary>
    public hero m_HeroDBData = new hero();
    public UILabel m_HeroEquipName;
    /// <summary>
    /// Parents for the current equipment's reinforcement lights, indexed attack, defence, health,
    /// critical. The grid entry with the same index lays them out.
    /// </summary>
    public Transform[] m_HeroEquipStatusArea;
    public UIGrid[] m_HeroEquipStatusAreaGrid;

    public UILabel m_ChangeEquipName;
    public Transform[] m_ChangeEquipStatusArea;
    public UIGrid[] m_ChangeEquipStatusAreaGrid;

    /// <summary>
    /// One arrow per stat. The arrows stay hidden until a candidate is accepted, then each shows an
    /// up, tie or down sprite.
    /// </summary>
    public UISprite[] m_CompareArrows; // 비교 화살표.
    public UIImageButton m_MoneyBtn;
    public GameObject m_ChangeEquipBtn;

    /// <summary>
    /// Stat text for the current equipment (m_NowEquipBasic) and the candidate
    /// (m_ChangeEquipBasic), coloured with NGUI [RRGGBB] codes.
    /// </summary>
    public UILabel[] m_NowEquipBasic;
    public UILabel[] m_ChangeEquipBasic;
    /// <summary>
    /// DB record of the accepted candidate. BeSelect sets it and ToSendRequest sends it as the
    /// source item.
    /// </summary>
    public item m_ChangeEquipItemData = new item();

    public UIGrid m_EquipAreaGrid;
    /// <summary>
    /// Two arrows that Update pulses with phases 0.5 rad apart.
    /// </summary>
    public UISprite[] m_LightArrows;
    /// <summary>
    /// Shown only when there are more than eight candidates.
    /// </summary>
    public GameObject[] m_ScrollArrows;

    public GameObject m_RuleBtn;

    #endregion

    /// <summary>
    /// Equipment table rows. Init resolves the current one and BeSelect the candidate.
    /// m_ChangeEquipData stays null until a candidate passes validation, and the change-side
    /// methods return early while it is null.
    /// </summary>
    public EquipData m_HeroEquipData;
    public EquipData m_ChangeEquipData;
    /// <summary>
    /// Previous selection, deselected when BeSelect accepts a new item.
    /// </summary>
    public ItemObj m_ItemSelected; // 현재 선택된 장비.

    /// <summary>
    /// ItemObj instances this window created under m_EquipAreaGrid. SetCandidateEquipData destroys
    /// and rebuilds them on every call.
    /// </summary>
    List<ItemObj> m_CandidateEquips = new List<ItemObj>();

    /// <summary>
    /// Slot being edited. It is compared against each equipment row's cType and sent in the packet.
    /// Only Init sets it.
    /// </summary>
    byte cEquipType;

    /// <summary>
    /// Confirmation dialog opened by CheckChangeEquip. OnClickMoneyBtn and CheckChangeEquip destroy
    /// it before opening another.
    /// </summary>
    AlertYesNo m_AlertYesNoWnd;

    /// <summary>
    /// Swap cost from EquipData.GetChangeCostMoney for the candidate, or 0 when no candidate is
    /// chosen.
    /// </summary>
    int m_nMoneyPrice = 0;
    /// <summary>
    /// True only while WantToKeepBuff's call to ToSendRequest runs.
    /// </summary>
    bool m_bKeepBuff = false;

    /// <summary>
    /// Pulse period in seconds. m_fLastStartTime marks the start of the current period.
    /// </summary>
    float m_fCycleTime = 2f;
    float m_fLastStartTime = 0f;

    /// <summary>
    /// Hooks up the cost and rule buttons once. Each handler reads whatever window state is current
    /// when it is clicked.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_MoneyBtn.gameObject).onClick += this.OnClickMoneyBtn;
        UIEventListener.Get(m_RuleBtn).onClick += this.OnClickRuleBtn;
        m_ChangeEquipName.text = string.Empty;
    }


    void Update()
    {
        // Restarts the period once it has elapsed, so the elapsed time stays within
        // 0..m_fCycleTime.
        if (m_fLastStartTime + m_fCycleTime <= Time.time)
        {
            m_fLastStartTime = Time.time;
        }

        // The phase runs from 0 to 2π over one cycle, and Alpha1 leads Alpha2 by 0.5 rad. For
        // example, 0.5 s into a 2 s cycle the phase is π/2, so Alpha2 = sin(π/2) = 1 and Alpha1 =
        // sin(0.5 + π/2) ≈ 0.88.
        float Alpha1 = Mathf.Sin(0.5f + (Time.time - m_fLastStartTime) / m_fCycleTime * 2 * Mathf.PI);
        float Alpha2 = Mathf.Sin(0.0f + (Time.time - m_fLastStartTime) / m_fCycleTime * 2 * Mathf.PI);

        // Values below 0.7, including the whole negative half of the sine, are floored at 0.7. The
        // arrows therefore never drop below 70% opacity and rest there for part of each cycle.
        if (Alpha1 < 0.7f)
        {
            Alpha1 = 0.7f;
        }
        if (Alpha2 < 0.7f)
        {
            Alpha2 = 0.7f;
        }

        m_LightArrows[0].alpha = Alpha2;
        m_LightArrows[1].alpha = Alpha1;
    }


    /// <summary>
    /// 장비창 초기화 처리.
    /// </summary>
    /// <param name="heroDBData"></param>
    /// <param name="equipType"></param>
    public void Init(hero heroDBData, byte equipType)
    {
        // A null hero hides the window instead of initialising it. Otherwise a hidden window is
        // reactivated first.
        if (heroDBData == null)
        {
            gameObject.SetActive(false);
            return;
        }
        else if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        m_HeroDBData = heroDBData;
        cEquipType = equipType;

        // The candidate list is rebuilt before anything else, because an empty list ends Init
        // early.
        SetCandidateEquipData(m_HeroDBData, cEquipType);

        // With no matching equipment, Init shows an alert whose close action is
        // BackKeys.self.PlayBackFunc and skips the rest of the set-up.
        if (m_CandidateEquips.Count <= 0)
        {
            // "캐릭터에 맞는 장비가 존재하지 않습니다." 출력 후 반환.
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500), STRINGDATA.GetString(1267), BackKeys.self.PlayBackFunc);
            return;
        }

        if (equipType == (byte)EquipWnd_Ver2.EquipType.WEAPON)
        {
            // The current equipment row is looked up from the hero's uWeapon or uArmor id,
            // depending on the slot.
            m_HeroEquipData = _GAMEDATA_<uint, EquipData>.GetData(heroDBData.uWeapon);
        }
        else if (equipType == (byte)EquipWnd_Ver2.EquipType.ARMOR)
        {
            m_HeroEquipData = _GAMEDATA_<uint, EquipData>.GetData(heroDBData.uArmor);
        }
        // Clearing the candidate makes EquipAttrCalcAndShow (change side) and OnClickMoneyBtn
        // return early until BeSelect accepts an item.
        m_ChangeEquipData = null;

        uint atk = 0;
        uint def = 0;
        uint hp = 0;
        uint crit = 0;

        // The hero's reinforcement counts for this slot. The current equipment's lights use them
        // unclamped.
        GetEquipStat(equipType, out atk, out def, out hp, out crit);

        EquipAttrCalcAndShow(equipType, true);

        m_HeroEquipName.text = m_HeroEquipData.pName;
        // Creates one StatusLight per cap slot, each given the slot index and the reinforcement
        // count. For example, uATKCap 5 and atk 3 create five lights for k = 0..4, each passed 3.
        // Only indices 0..3 are drawn.
        for (int i = 0; i < m_HeroEquipStatusArea.Length; i++)
        {
            switch (i)
            {
                case 0:
                    for (uint k = 0; k < m_HeroEquipData.uATKCap; k++)
                    {
                        StatusLight.CreateForChangeEquipWnd(m_HeroEquipStatusArea[i], atk, k);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case 1:
                    for (uint k = 0; k < m_HeroEquipData.uDEFCap; k++)
                    {
                        StatusLight.CreateForChangeEquipWnd(m_HeroEquipStatusArea[i], def, k);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case 2:
                    for (uint k = 0; k < m_HeroEquipData.uHPCap; k++)
                    {
                        StatusLight.CreateForChangeEquipWnd(m_HeroEquipStatusArea[i], hp, k);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
                case 3:
                    for (uint k = 0; k < m_HeroEquipData.uCRITCap; k++)
                    {
                        StatusLight.CreateForChangeEquipWnd(m_HeroEquipStatusArea[i], crit, k);
                    }
                    m_HeroEquipStatusAreaGrid[i].Reposition();
                    break;
            }
        }
        // Shows new-hand guide 23 while the FIRST_EQUIP_CHANGE flag is not yet set.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EQUIP_CHANGE))
        {
            NewHandWnd.ShowNewHand(23, null);
        }
    }

    /// <summary>
    /// 후보 장비 집합 생성.
    /// </summary>
    /// <param name="heroDBData"></param>
    /// <param name="equipType"></param>
    public void SetCandidateEquipData(hero heroDBData, byte equipType)
    {
        // Stores the hero here as well, so this method can be called on its own to refresh the
        // list.
        m_HeroDBData = heroDBData;

        // DestroyImmediate removes the old entries now rather than at the end of the frame, so the
        // Reposition below lays out only the new items.
        foreach (var element in m_CandidateEquips)
        {
            DestroyImmediate(element.gameObject);
        }
        m_CandidateEquips.Clear();

        // Without a hero table row the list stays empty, which Init reports as no matching
        // equipment.
        HeroData heroData = _GAMEDATA_<uint, HeroData>.GetData(heroDBData.uXID);

        if (heroData == null)
            return;

        // An owned item qualifies only if its item row exists and is of type EQUIP, its nSPVal
        // resolves to an equipment row, and that row's attribute and type match the hero's
        // attribute and the requested slot.
        foreach (var itemData in GData.PlayerParams.m_ItemDatas.Values)
        {
            ItemData ItemDataRecord = _GAMEDATA_<uint, ItemData>.GetData(itemData.uXID);
            if (ItemDataRecord == null)
                continue;

            if (ItemDataRecord.cType != (byte)ItemData.Type.EQUIP)
                continue;

            EquipData equipData = _GAMEDATA_<uint, EquipData>.GetData((uint)ItemDataRecord.nSPVal);
            if (equipData == null)
                continue;

            if (heroData.cAttrib == equipData.cAttrib && equipType == equipData.cType)
            {
                // BeSelect is the click callback for every candidate.
                ItemObj newItemObj = ItemObj.Create(m_EquipAreaGrid.transform, new Vector3(0, 0, -5), itemData, BeSelect);

                // UIDragPanelContents lets a drag that starts on an item scroll the enclosing NGUI
                // panel. It is added only when the object lacks it.
                if (newItemObj.gameObject.GetComponent<UIDragPanelContents>() == null)
                {
                    newItemObj.gameObject.AddComponent<UIDragPanelContents>();
                }

                m_CandidateEquips.Add(newItemObj);
            }
        }

        m_EquipAreaGrid.Reposition();

        // More than eight entries need scrolling, so both arrows are shown. Eight or fewer hides
        // them.
        if (m_CandidateEquips.Count > 8)
        {
            m_ScrollArrows[0].SetActive(true);
            m_ScrollArrows[1].SetActive(true);
        }
        else
        {
            m_ScrollArrows[0].SetActive(false);
            m_ScrollArrows[1].SetActive(false);
        }
    }

    /// <summary>
    /// 장비 선택시 콜백 함수.
    /// </summary>
    /// <param name="itemObj"></param>
    public void BeSelect(ItemObj itemObj)
    {
        if (itemObj == null)
        {
            return;
        }
        // Only the clicked item's DB record is validated. A rejection shows an alert and leaves
        // the previous selection and display untouched.
        if (AfertSelectItem(new item[] {itemObj.m_ItemDBData}))
        {
            m_ChangeEquipItemData = itemObj.m_ItemDBData;
            // m_ChangeEquipData must be set before EquipAttrCalcAndShow runs, because that method
            // returns at once when it is null.
            m_ChangeEquipData = _GAMEDATA_<uint, EquipData>.GetData((uint)itemObj.m_ItemData.nSPVal);
            EquipAttrCalcAndShow(m_ChangeEquipData.cType, false);
            m_ChangeEquipName.text = m_ChangeEquipData.pName;
            // Moves the highlight from the old ItemObj to the new one.
            if (m_ItemSelected != null)
                m_ItemSelected.CancelSelect();
            m_ItemSelected = itemObj;
            itemObj.Select();
        }
    }

    /// <summary>
    /// Writes one side's stat labels. On the change side it then sets the compare arrows and,
    /// through UpdateChangeEquipData, the lights, name and cost. It does nothing without the hero
    /// record and that side's equipment row.
    /// </summary>
    public void EquipAttrCalcAndShow(byte equipType, bool isNowSide)
    {
        if (m_HeroDBData == null)
        {
            return;
        }
        if (isNowSide == true)
        {
            if (m_HeroEquipData == null)
                return;
        }
        else
        {
            if (m_ChangeEquipData == null)
                return;
        }

        uint tempAtk = 0; uint tempDef = 0; uint tempHp = 0; uint tempCrit = 0;

        // Raw reinforcement counts for the slot. Only the change side clamps them, below.
        GetEquipStat(equipType, out tempAtk, out tempDef, out tempHp, out tempCrit);

        // The hero at its level with no team position. GetStatusPoint computes equipment bonuses
        // from this base.
        ProtoHero ProNude = new ProtoHero(m_HeroDBData.uXID, m_HeroDBData.nLevel, (byte)CTeamPos.None);

        // Each label shows the equipment's base stat, followed by a green +bonus when the slot has
        // reinforcement. A zero base shows only the bonus. For example, nATK 120, tempAtk 3 and a
        // bonus of 45 give "120[00FF00]+45".
        if (isNowSide)  //현재 착용 장비 // Show Now Equipment //
        {
            if (m_HeroEquipData.nATK == 0)
            {
                m_NowEquipBasic[0].text = "0";

                if (tempAtk != 0)
                {
                    m_NowEquipBasic[0].text = "[00FF00]" + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.ATTACK, isNowSide);
                }
            }
            else
            {
                m_NowEquipBasic[0].text = this.m_HeroEquipData.nATK.ToString();

                if (tempAtk != 0)
                {
                    m_NowEquipBasic[0].text += "[00FF00]+" + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.ATTACK, isNowSide);
                }
            }

            if (m_HeroEquipData.nDEF == 0)
            {
                m_NowEquipBasic[1].text = "0";

                if (tempDef != 0)
                {
                    m_NowEquipBasic[1].text = "[00FF00]" + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.DEFENCE, isNowSide);
                }
            }
            else
            {
                m_NowEquipBasic[1].text = this.m_HeroEquipData.nDEF.ToString();

                if (tempDef != 0)
                {
                    m_NowEquipBasic[1].text += "[00FF00]+" + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.DEFENCE, isNowSide);
                }
            }

            if (m_HeroEquipData.nHP == 0)
            {
                m_NowEquipBasic[2].text = "0";

                if (tempHp != 0)
                {
                    m_NowEquipBasic[2].text = "[00FF00]" + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.HEALTH, isNowSide);
                }
            }
            else
            {
                m_NowEquipBasic[2].text = this.m_HeroEquipData.nHP.ToString();

                if (tempHp != 0)
                {
                    m_NowEquipBasic[2].text += "[00FF00]+" + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.HEALTH, isNowSide);
                }
            }

            // Critical is stored as a fraction and shown as a percentage, so fCRIT 0.05 shows as
            // 5. The % sign comes after the bonus when there is one, otherwise straight after the
            // base.
            if (m_HeroEquipData.fCRIT == 0)
            {
                m_NowEquipBasic[3].text = "0%";

                if (tempCrit != 0)
                {
                    m_NowEquipBasic[3].text = "[00FF00]" + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.CRITICAL, isNowSide) + "%";
                }
            }
            else
            {
                m_NowEquipBasic[3].text = (m_HeroEquipData.fCRIT * 100).ToString();

                if (tempCrit != 0)
                {
                    m_NowEquipBasic[3].text += "[00FF00]+" + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.CRITICAL, isNowSide) + "%";
                }
                else
                {
                    m_NowEquipBasic[3].text += "%";
                }
            }
        }
        else  //Change착용 장비 // Show Change Equipment //
        {
            // Reinforcement carried to the candidate is capped by its caps. For example, tempAtk 7
            // with uATKCap 5 gives atkTemp 5; since 7 > 5 the bonus is coloured red to mark lost
            // levels, and it is green otherwise.
            uint atkTemp = tempAtk > m_ChangeEquipData.uATKCap ? m_ChangeEquipData.uATKCap : tempAtk;
            uint defTemp = tempDef > m_ChangeEquipData.uDEFCap ? m_ChangeEquipData.uDEFCap : tempDef;
            uint hpTemp = tempHp > m_ChangeEquipData.uHPCap ? m_ChangeEquipData.uHPCap : tempHp;
            uint critTemp = tempCrit > m_ChangeEquipData.uCRITCap ? m_ChangeEquipData.uCRITCap : tempCrit;

            if (m_ChangeEquipData.nATK == 0)
            {
                m_ChangeEquipBasic[0].text = "0";

                if (atkTemp != 0)
                {
                    m_ChangeEquipBasic[0].text = ((tempAtk > atkTemp) ? "[FF0000]" : "[00FF00]") + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.ATTACK, isNowSide);
                }
            }
            else
            {
                m_ChangeEquipBasic[0].text = this.m_ChangeEquipData.nATK.ToString();

                if (atkTemp != 0)
                {
                    m_ChangeEquipBasic[0].text += ((tempAtk > atkTemp) ? "[FF0000]" : "[00FF00]") + "+" + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.ATTACK, isNowSide);
                }
            }

            if (m_ChangeEquipData.nDEF == 0)
            {
                m_ChangeEquipBasic[1].text = "0";

                if (tempDef != 0)
                {
                    m_ChangeEquipBasic[1].text = ((tempDef > defTemp) ? "[FF0000]" : "[00FF00]") + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.DEFENCE, isNowSide);
                }
            }
            else
            {
                m_ChangeEquipBasic[1].text = this.m_ChangeEquipData.nDEF.ToString();

                if (tempDef != 0)
                {
                    m_ChangeEquipBasic[1].text += ((tempDef > defTemp) ? "[FF0000]" : "[00FF00]") + "+" + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.DEFENCE, isNowSide);
                }
            }

            if (m_ChangeEquipData.nHP == 0)
            {
                m_ChangeEquipBasic[2].text = "0";

                if (tempHp != 0)
                {
                    m_ChangeEquipBasic[2].text = ((tempHp > hpTemp) ? "[FF0000]" : "[00FF00]") + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.HEALTH, isNowSide);
                }
            }
            else
            {
                m_ChangeEquipBasic[2].text = this.m_ChangeEquipData.nHP.ToString();

                if (tempHp != 0)
                {
                    m_ChangeEquipBasic[2].text += ((tempHp > hpTemp) ? "[FF0000]" : "[00FF00]") + "+" + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.HEALTH, isNowSide);
                }
            }

            if (m_ChangeEquipData.fCRIT == 0)
            {
                m_ChangeEquipBasic[3].text = "0%";

                if (tempCrit != 0)
                {
                    m_ChangeEquipBasic[3].text = ((tempCrit > critTemp) ? "[FF0000]" : "[00FF00]") + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.CRITICAL, isNowSide) + "%";
                }
            }
            else
            {
                m_ChangeEquipBasic[3].text = (m_ChangeEquipData.fCRIT * 100).ToString();
                if (tempCrit != 0)
                {
                    m_ChangeEquipBasic[3].text += (tempCrit > critTemp ? "[FF0000]" : "[00FF00]") + "+" + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.CRITICAL, isNowSide) + "%";
                }
                else
                {
                    m_ChangeEquipBasic[3].text += "%";
                }
            }
        }

        // Arrows are updated only on the change side, where both items' rows are available.
        if (isNowSide == false)
        {
            for (byte i = 0; i < m_CompareArrows.Length; i++)
            {
                m_CompareArrows[i].gameObject.SetActive(true);
                // Compares totals of base plus bonus: the current item with unclamped
                // reinforcement, the candidate with clamped reinforcement.
                float nowValue = 1f, newValue = 1f;

                switch (i)
                {
                    case 0:
                        nowValue = m_HeroEquipData.nATK + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.ATTACK, true);
                        newValue = m_ChangeEquipData.nATK + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.ATTACK, false);
                        break;
                    case 1:
                        nowValue = m_HeroEquipData.nDEF + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.DEFENCE, true);
                        newValue = m_ChangeEquipData.nDEF + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.DEFENCE, false);
                        break;
                    case 2:
                        nowValue = m_HeroEquipData.nHP + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.HEALTH, true);
                        newValue = m_ChangeEquipData.nHP + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.HEALTH, false);
                        break;
                    case 3:
                        nowValue = m_HeroEquipData.fCRIT + GetStatusPoint(ProNude, this.m_HeroEquipData, EquipWndObj_Ver2.StatusType.CRITICAL, true);
                        newValue = m_ChangeEquipData.fCRIT + GetStatusPoint(ProNude, this.m_ChangeEquipData, EquipWndObj_Ver2.StatusType.CRITICAL, false);
                        break;
                }

                // A strictly greater total shows UpArrow, an equal total shows Tie and anything
                // lower shows DownArrow, all from atlas ui04.
                if (newValue > nowValue)
                {
                    //up
                    m_CompareArrows[i].LoadAndSetIconExbyAtlas("UpArrow", "ui04");
                }
                else if (newValue == nowValue)
                {
                    //same
                    m_CompareArrows[i].LoadAndSetIconExbyAtlas("Tie", "ui04");
                }
                else
                {
                    //down
                    m_CompareArrows[i].LoadAndSetIconExbyAtlas("DownArrow", "ui04");
                }
            }

            // Redraws the candidate's lights with the raw counts and refreshes its name and cost.
            UpdateChangeEquipData(m_ChangeEquipData, tempAtk, tempDef, tempHp, tempCrit);
        }
    }

    /// <summary>
    /// 현재 강화 상태 얻어오기.
    /// </summary>
    /// <param name="equipType"></param>
    /// <param name="atk"></param>
    /// <param name="def"></param>
    /// <param name="hp"></param>
    /// <param name="crit"></param>
    /// <param name="isNowSide"></param>
    public void GetEquipStat(byte equipType, out uint atk, out uint def, out uint hp, out uint crit, bool isNowSide = true)
    {
        // Without a hero record all four counts are 0.
        if (m_HeroDBData == null)
        {
            atk = 0;
            def = 0;
            hp = 0;
            crit = 0;

            return;
        }

        // WEAPON selects the hero's weapon reinforcement fields, and every other equipType value
        // selects the armor fields.
        atk = equipType == (byte)EquipData.Type.WEAPON ? m_HeroDBData.uWReinATK : m_HeroDBData.uAReinATK;
        def = equipType == (byte)EquipData.Type.WEAPON ? m_HeroDBData.uWReinDEF : m_HeroDBData.uAReinDEF;
        hp = equipType == (byte)EquipData.Type.WEAPON ? m_HeroDBData.uWReinHP : m_HeroDBData.uAReinHP;
        crit = equipType == (byte)EquipData.Type.WEAPON ? m_HeroDBData.uWReinCRIT : m_HeroDBData.uAReinCRIT;
    }

    /// <summary>
    /// 장비 변경 표시 UI 초기화.
    /// </summary>
    public void ClearChangeEquip(byte clearType)
    {
        // The cost is recomputed from the current candidate, or 0 if there is none. The name is
        // blanked here, and UpdateChangeEquipData sets it again right after.
        m_nMoneyPrice = m_ChangeEquipData != null ? EquipData.GetChangeCostMoney(m_ChangeEquipData) : 0;
        m_ChangeEquipSpend.text = STRINGDATA.GetString(101) + m_nMoneyPrice;
        m_ChangeEquipName.text = string.Empty;

        // The loop bound is m_ChangeEquipStatusArea.Length, but m_CompareArrows,
        // m_ChangeEquipBasic and m_ChangeEquipStatusAreaGrid are indexed with the same i, so each
        // needs at least as many entries.
        for (int i = 0; i < m_ChangeEquipStatusArea.Length; i++)
        {
            if (clearType == (byte)ClearType.ALL)
            {
                m_CompareArrows[i].gameObject.SetActive(false);
                m_ChangeEquipBasic[i].text = string.Empty;
            }
            switch (i)
            {
                case 0:
                    // Destroy takes effect only at the end of the frame, so childCount stays fixed
                    // during the loop. DetachChildren then empties the transform at once, so a
                    // Reposition in the same frame sees no stale lights.
                    for (int j = 0; j < m_ChangeEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                    {
                        Destroy(m_ChangeEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_ChangeEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                    break;
                case 1:
                    for (int j = 0; j < m_ChangeEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                    {
                        Destroy(m_ChangeEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_ChangeEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                    break;
                case 2:
                    for (int j = 0; j < m_ChangeEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                    {
                        Destroy(m_ChangeEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_ChangeEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                    break;
                case 3:
                    for (int j = 0; j < m_ChangeEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                    {
                        Destroy(m_ChangeEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                    }
                    m_ChangeEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                    break;
            }
        }
        // ALL also clears the current equipment's name and lights in the same way.
        if (clearType == (byte)ClearType.ALL)
        {
            m_HeroEquipName.text = string.Empty;
            for (int i = 0; i < m_HeroEquipStatusAreaGrid.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        for (int j = 0; j < m_HeroEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                        {
                            Destroy(m_HeroEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                        }
                        m_HeroEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                        break;
                    case 1:
                        for (int j = 0; j < m_HeroEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                        {
                            Destroy(m_HeroEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                        }
                        m_HeroEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                        break;
                    case 2:
                        for (int j = 0; j < m_HeroEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                        {
                            Destroy(m_HeroEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                        }
                        m_HeroEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                        break;
                    case 3:
                        for (int j = 0; j < m_HeroEquipStatusAreaGrid[i].gameObject.transform.childCount; j++)
                        {
                            Destroy(m_HeroEquipStatusAreaGrid[i].gameObject.transform.GetChild(j).gameObject);
                        }
                        m_HeroEquipStatusAreaGrid[i].gameObject.transform.DetachChildren();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Opens a rule popup under this window, built from strings 9933 and 9907.
    /// </summary>
    public void OnClickRuleBtn(GameObject go)
    {
        GuildMoneyTreeRuleObj.Create(this.transform, new Vector3(0, 0, -1300), STRINGDATA.GetString(9933), string.Empty, STRINGDATA.GetString(9907));
    }

    void OnClickMoneyBtn(object obj)
    {
        // Needs a hero and an accepted candidate, so nothing happens before BeSelect accepts one.
        if (m_HeroDBData == null || m_ChangeEquipData == null)
        {
            return;
        }
        if (m_AlertYesNoWnd != null)
        {
            Destroy(m_AlertYesNoWnd.gameObject);
        }

        // The held count of item 254 and shop product 9721 decide the text of the keep-buff
        // prompt.
        int nSBCount = (int)GData.PlayerParams.GetItemNum(254);
        ItemData itemData = _GAMEDATA_<uint, ItemData>.GetData(254);
        DB_SHOP_ITEM_DATA shopItemDB = GData.PlayerParams.GetSpecialProduct(9721);

        // The prompt appears only when the candidate's slot has a buff record with a nonzero
        // cBufftype. Otherwise the flow goes straight to the confirmation.
        if ((m_ChangeEquipData.cType == (byte)EquipData.Type.WEAPON && m_HeroDBData.pWBuff != null)
         || (m_ChangeEquipData.cType == (byte)EquipData.Type.ARMOR && m_HeroDBData.pABuff != null))        //상점/강화 보너스가 있을 경우.
        {
            if ((m_ChangeEquipData.cType == (byte)EquipData.Type.WEAPON && m_HeroDBData.pWBuff.cBufftype != 0) //강화 보너스
             || (m_ChangeEquipData.cType == (byte)EquipData.Type.ARMOR && m_HeroDBData.pABuff.cBufftype != 0))  //강화 보너스
            {
                string text = string.Empty;
                // If the player holds item 254, the text names it and the count held; otherwise it
                // quotes shopItemDB.uShopProductPrice. In both cases the first callback sends with
                // the buff kept and the second falls through to CheckChangeEquip.
                if (nSBCount > 0)
                {
                    text = string.Format(STRINGDATA.GetString(9943), 1, itemData.pName) + "\n" +
                        string.Format(STRINGDATA.GetString(9944), itemData.pName, GData.PlayerParams.GetItemNum(254));
                    AlertYesNo.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1450f), text, WantToKeepBuff, CheckChangeEquip, STRINGDATA.GetString(9945), STRINGDATA.GetString(9946), false);
                }
                else
                {
                    text = string.Format(STRINGDATA.GetString(9942), shopItemDB.uShopProductPrice);
                    AlertYesNo.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1450f), text, WantToKeepBuff, CheckChangeEquip, STRINGDATA.GetString(9945), STRINGDATA.GetString(9946), false);
                }
            }
            else
            {
                CheckChangeEquip();
            }
        }
        else
        {
            CheckChangeEquip();
        }
    }

    /// <summary>
    /// Uses the same null guard as OnClickMoneyBtn, because it is also reached as a dialog
    /// callback.
    /// </summary>
    void CheckChangeEquip()
    {
        if (m_HeroDBData == null || m_ChangeEquipData == null)
        {
            return;
        }
        if (m_AlertYesNoWnd != null)
        {
            Destroy(m_AlertYesNoWnd.gameObject);
        }

        // Japanese text takes the currency label before the price, so format arguments 0 and 1
        // swap when CheckCountry_JP is true.
        string Template = !GData.CheckCountry_JP() ?
            string.Format(STRINGDATA.GetString(1254), m_nMoneyPrice, STRINGDATA.GetString(101), m_HeroEquipData.pName, m_ChangeEquipData.pName)
            :
            string.Format(STRINGDATA.GetString(1254), STRINGDATA.GetString(101), m_nMoneyPrice, m_HeroEquipData.pName, m_ChangeEquipData.pName);

        Template = Template + "\n\n" + STRINGDATA.GetString(9941);

        // Confirming calls ToSendRequest with m_bKeepBuff false. The dialog is stored so a later
        // click can destroy it.
        m_AlertYesNoWnd = AlertYesNo.Create(this.transform, new Vector3(0, 0, -1300), Template, ToSendRequest, null, string.Empty, string.Empty, false);
    }

    /// <summary>
    /// The flag is read while ToSendRequest builds the packet, then reset so a later send through
    /// the confirmation does not keep the buff.
    /// </summary>
    void WantToKeepBuff()
    {
        m_bKeepBuff = true;
        ToSendRequest();
        m_bKeepBuff = false;
    }

    void ToSendRequest()
    {
        // All fields come from window state: the hero from Init, the item from BeSelect, the price
        // from the last cost update, the slot from Init and the buff flag from WantToKeepBuff.
        NetworkTask.PostPacket(new C2M_EquipItem()
        {
            aHeroDBData = m_HeroDBData,                 //destination hero(장비를 장착하려고 하는 캐릭터)
            aChangeEquipItemData = m_ChangeEquipItemData,   //source item(장비 관련 아이템 데이터).
            nCostMoney = m_nMoneyPrice,                //장비 변경 비용.
            cEquipType = cEquipType,
            bKeepBuff = m_bKeepBuff,
        });
    }

    /// <summary>
    /// 사용자 장비 선택 이후 대상 캐릭터의 장비 설치 가능 여부 판츨.
    /// </summary>
    /// <param name="itemObjs"></param>
    /// <returns></returns>
    bool AfertSelectItem(item[] itemObjs)
    {
        // Only the first array element is checked. Checks run in this order, and the first failure
        // shows its alert and returns false: missing DB record; item row missing, not EQUIP or
        // nSPVal ≤ 0; equipment row missing; hero row missing or attribute 0; attribute mismatch;
        // slot mismatch; same equipment.
        item itemData_ = itemObjs[0];
        if (itemData_ == null)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500), STRINGDATA.GetString((uint)SelectErrorType.ERROR_EQUIP_DATA), null);
            return false;
        }

        ItemData itemIDs = _GAMEDATA_<uint, ItemData>.GetData(itemData_.uXID);
        if (itemIDs == null || itemIDs.cType != (byte)ItemData.Type.EQUIP || itemIDs.nSPVal <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500), STRINGDATA.GetString((uint)SelectErrorType.ERROR_EQUIP_DATA), null);
            return false;
        }

        EquipData equipData = _GAMEDATA_<uint, EquipData>.GetData((uint)itemIDs.nSPVal);
        if (equipData == null)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500), STRINGDATA.GetString((uint)SelectErrorType.ERROR_EQUIP_DATA), null);
            return false;
        }

        HeroData heroData = _GAMEDATA_<uint, HeroData>.GetData(this.m_HeroDBData.uXID);
        if (heroData == null || heroData.cAttrib == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500), STRINGDATA.GetString((uint)SelectErrorType.ERROR_HERO_DATA), null);
            return false;
        }

        if (heroData.cAttrib != equipData.cAttrib)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500), STRINGDATA.GetString((uint)SelectErrorType.DIFFERENT_ATTRIB), null);
            return false;
        }

        if (this.cEquipType != equipData.cType)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500), STRINGDATA.GetString((uint)SelectErrorType.DIFFERENT_EQUIP_TYPE), null);
            return false;
        }

        // The same-equipment check is skipped when CheckCountry_CH is true.
        if (!GData.CheckCountry_CH() && ((_GAMEDATA_<EquipData>)equipData).id == ((_GAMEDATA_<EquipData>)this.m_HeroEquipData).id)      //EquipData.id를 사용할 경우 GAMEDATA의 인터페이스에 의해서 감싸는듯.
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500), STRINGDATA.GetString((uint)SelectErrorType.SAME_EQUIP), null);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true when the item's equipment row matches the hero's attribute and cEquipType, and
    /// false when the item or equipment row is missing.
    /// </summary>
    bool FilterItem(item itemObj)
    {
        ItemData itemData_ = _GAMEDATA_<uint, ItemData>.GetData(itemObj.uXID);
        if (itemData_ == null)
        {
            return false;
        }

        EquipData equipData = _GAMEDATA_<uint, EquipData>.GetData((uint)itemData_.nSPVal);
        if (equipData == null)
        {
            return false;
        }

        HeroData heroData = _GAMEDATA_<uint, HeroData>.GetData(this.m_HeroDBData.uXID);
        if (equipData.cAttrib == heroData.cAttrib && equipData.cType == this.cEquipType)
        {
            return true;
        }

        return false;
    }

    void UpdateChangeEquipData(EquipData equipData, uint atk, uint def, uint hp, uint crit)
    {
        // ClearType CHANGE keeps the labels and arrows that EquipAttrCalcAndShow has just written;
        // ALL would blank them.
        this.ClearChangeEquip(1);

        // The price is recomputed here too, so m_nMoneyPrice always matches the candidate on
        // screen when ToSendRequest runs.
        this.m_nMoneyPrice = equipData != null ? EquipData.GetChangeCostMoney(equipData) : 0;
        this.m_ChangeEquipSpend.text = STRINGDATA.GetString(101) + this.m_nMoneyPrice;
        this.m_ChangeEquipName.text = equipData.pName;
        // Creates lights per candidate cap, each given the raw count. For example, uDEFCap 3 and
        // def 5 create three lights for k = 0..2, each passed 5.
        for (int i = 0; i < this.m_ChangeEquipStatusArea.Length; i++)
        {
            switch(i)
            {
                case 0:
                    for (uint k = 0; k < equipData.uATKCap; k++)
                    {
                        StatusLight.CreateForChangeEquipWnd(this.m_ChangeEquipStatusArea[i], atk, k);
                    }
                    break;
                case 1:
                    for (uint k = 0; k < equipData.uDEFCap; k++)
                    {
                        StatusLight.CreateForChangeEquipWnd(this.m_ChangeEquipStatusArea[i], def, k);
                    }
                    break;
                case 2:
                    for (uint k = 0; k < equipData.uHPCap; k++)
                    {
                        StatusLight.CreateForChangeEquipWnd(this.m_ChangeEquipStatusArea[i], hp, k);
                    }
                    break;
                case 3:
                    for (uint k = 0; k < equipData.uCRITCap; k++)
                    {
                        StatusLight.CreateForChangeEquipWnd(this.m_ChangeEquipStatusArea[i], crit, k);
                    }
                    break;
            }
            this.m_ChangeEquipStatusAreaGrid[i].Reposition();
        }
    }

    /// <summary>
    /// Calls SetActive only when the requested state differs from the current one.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if(bShow)
        {
            if (this.gameObject.activeSelf == false)
            {
                this.gameObject.SetActive(true);
            }
        }
        else
        {
            if (this.gameObject.activeSelf == true)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the bonus for one stat. Both weapon and armor counts are gathered. On the change
    /// side each count is capped by the candidate's cap for that stat. On the current side the
    /// conditional never reads m_ChangeEquipData, so the current side works while no candidate is
    /// chosen.
    /// </summary>
    private float GetStatusPoint(ProtoHero PHeroNude, EquipData Equipdata, EquipWndObj_Ver2.StatusType Type, bool isNowSide)
    {

        uint uWReinATK = isNowSide ? this.m_HeroDBData.uWReinATK : ((this.m_HeroDBData.uWReinATK > this.m_ChangeEquipData.uATKCap) ? this.m_ChangeEquipData.uATKCap : this.m_HeroDBData.uWReinATK);
        uint uWReinDEF = isNowSide ? this.m_HeroDBData.uWReinDEF : ((this.m_HeroDBData.uWReinDEF > this.m_ChangeEquipData.uDEFCap) ? this.m_ChangeEquipData.uDEFCap : this.m_HeroDBData.uWReinDEF);
        uint uWReinHP = isNowSide ? this.m_HeroDBData.uWReinHP : ((this.m_HeroDBData.uWReinHP > this.m_ChangeEquipData.uHPCap) ? this.m_ChangeEquipData.uHPCap : this.m_HeroDBData.uWReinHP);
        uint uWReinCRIT = isNowSide ? this.m_HeroDBData.uWReinCRIT : ((this.m_HeroDBData.uWReinCRIT > this.m_ChangeEquipData.uCRITCap) ? this.m_ChangeEquipData.uCRITCap : this.m_HeroDBData.uWReinCRIT);

        uint uAReinATK = isNowSide ? this.m_HeroDBData.uAReinATK : ((this.m_HeroDBData.uAReinATK > this.m_ChangeEquipData.uATKCap) ? this.m_ChangeEquipData.uATKCap : this.m_HeroDBData.uAReinATK);
        uint uAReinDEF = isNowSide ? this.m_HeroDBData.uAReinDEF : ((this.m_HeroDBData.uAReinDEF > this.m_ChangeEquipData.uDEFCap) ? this.m_ChangeEquipData.uDEFCap : this.m_HeroDBData.uAReinDEF);
        uint uAReinHP = isNowSide ? this.m_HeroDBData.uAReinHP : ((this.m_HeroDBData.uAReinHP > this.m_ChangeEquipData.uHPCap) ? this.m_ChangeEquipData.uHPCap : this.m_HeroDBData.uAReinHP);
        uint uAReinCRIT = isNowSide ? this.m_HeroDBData.uAReinCRIT : ((this.m_HeroDBData.uAReinCRIT > this.m_ChangeEquipData.uCRITCap) ? this.m_ChangeEquipData.uCRITCap : this.m_HeroDBData.uAReinCRIT);
        // Attack, defence and health pass the stat type, the hero's level-based value, the weapon
        // and armor counts and the equipment rate twice. Critical uses the overload without a stat
        // type and is multiplied by 100 to give a percentage.
        switch (Type)
        {
            case EquipWndObj_Ver2.StatusType.ATTACK:
                return CalculationsData.GetHeroAttributeWithEquip(
                    (byte)AttributeType.ATK,
                    PHeroNude.nAtkWithLevel,
                    uWReinATK, uAReinATK,
                    Equipdata.fATKRate, Equipdata.fATKRate, 0, 0, 0, Equipdata.cType);
                ;
            case EquipWndObj_Ver2.StatusType.DEFENCE:
                return CalculationsData.GetHeroAttributeWithEquip(
                   (byte)AttributeType.DEF,
                    PHeroNude.nDefWithLevel,
                    uWReinDEF, uAReinDEF,
                    Equipdata.fDEFRate, Equipdata.fDEFRate, 0, 0, 0, Equipdata.cType);
                ;
            case EquipWndObj_Ver2.StatusType.HEALTH:
                return CalculationsData.GetHeroAttributeWithEquip(
                   (byte)AttributeType.HP,
                    PHeroNude.nHPMaxWithLevel,
                    uWReinHP, uAReinHP,
                    Equipdata.fHPRate, Equipdata.fHPRate, 0, 0, 0, Equipdata.cType);
                ;

            case EquipWndObj_Ver2.StatusType.CRITICAL:
                return CalculationsData.GetHeroAttributeWithEquip(
                    PHeroNude.fCritWithLevel,
                    uWReinCRIT, uAReinCRIT, 0, 0, 0, this.m_HeroEquipData.cType) * 100;
                ;
            default:
                return 0;

        }
    }
}
