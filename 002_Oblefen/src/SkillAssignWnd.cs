/*
 * Runs a window that lists nine skills, shows the details of the selected one, and lets the player
 * upgrade a skill, reset all skills or buy skill points. Init rebuilds the grid of SkillObj
 * entries, stores the schedule and data, refreshes the point label and every entry's level from
 * the skill state string, then selects a skill. The upgrade, reset and buy actions only post
 * packets. Buying runs from BuySkillPoint through OpenBuySkillPointWnd and SetBuyData to BuyPoint
 * and BuyShopItem. These steps share m_HitWallSchedule, m_HitWallData, m_DBShopItem and m_nBuyNum.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class SkillAssignWnd : GeneralWnd<SkillAssignWnd>
{
    /// <summary>
    /// Init creates this many entries, keyed 1 through 9, which are the byte values of
    /// SkillObj.Skill.
    /// </summary>
    public const int KIND_OF_SKILL = 9;
    public UILabel m_SkillName;
    public UILabel m_SkillLevel;
    public UILabel m_Comment;
    public UILabel m_MySkillPoints;
    public UILabel m_SellNumLabel;
    public UILabel m_PriceSingle;
    public UILabel m_PriceTotle;

    public UISlider m_Slider;
    public UISprite m_SkillIcon;
    public UISprite m_BuyBtnBg;

    public GameObject m_ResetBtn;
    public GameObject m_UpgradeBtn;
    public GameObject m_BuySkillPointBtn;

    public GameObject m_BuySkillWnd;
    public GameObject m_Background_Clicker;
    public GameObject m_PlusBtn;
    public GameObject m_MinusBtn;
    public GameObject m_BuyBtn;

    /// <summary>
    /// Init rebuilds this list, keyed by skill id. UpdateSkillObjData and the selection code read
    /// it.
    /// </summary>
    public SortedList<byte, SkillObj> m_SkillObjList = new SortedList<byte, SkillObj>();
    /// <summary>
    /// Stays null until OpenBuySkillPointWnd stores a product. While it is null, the slider and
    /// plus/minus handlers return early and BuySkillPoint requests the product instead.
    /// </summary>
    public DB_SHOP_ITEM_DATA m_DBShopItem;
    public UIPanel m_DragObj;
    public UIGrid m_SkillGrid;
    public uint m_Index = 0;
    [HideInInspector]
    public SkillObj m_SelectedSkill;
    private string m_pSkillStatus = string.Empty;
    private int m_nMySkillPoints;
    private int m_nTotalSkillPoint;
    /// <summary>
    /// SetBuyData, OnSliderChange, PlusNum and MinusNum keep this count between 1 and
    /// m_Slider.numberOfSteps.
    /// </summary>
    private int m_nBuyNum;
    private DB_HITWALL_SCHEDULE m_HitWallSchedule = new DB_HITWALL_SCHEDULE();
    private DB_HITWALL_DATA m_HitWallData = new DB_HITWALL_DATA();
    void Start()
    {
        // Each button gets its handler here. The buy panel starts hidden and is shown only by
        // OpenBuySkillPointWnd.
        UIEventListener.Get(m_ResetBtn).onClick = ResetAllSkill;
        UIEventListener.Get(m_UpgradeBtn).onClick = UpgradeSkill;
        UIEventListener.Get(m_BuySkillPointBtn).onClick = BuySkillPoint;
        UIEventListener.Get(m_Background_Clicker).onClick = CloseBuySkillWnd;
        UIEventListener.Get(m_PlusBtn).onClick = PlusNum;
        UIEventListener.Get(m_MinusBtn).onClick = MinusNum;
        UIEventListener.Get(m_BuyBtn).onClick = BuyPoint;
        m_BuySkillWnd.SetActive(false);
    }

    public void BuyPoint(GameObject obj)
    {
        // The confirmation opens only for a positive count. It shows the unit price times the
        // count, and answering yes calls BuyShopItem.
        if (m_nBuyNum > 0)
        {
            string str = string.Format(_STRINGDATA_.GetString(10171),
                                           string.Format(_STRINGDATA_.GetString(2022), (m_DBShopItem.uShopProductPrice * m_nBuyNum)),
                                           string.Format(_STRINGDATA_.GetString(10170), m_nBuyNum));
            AlertYesNo.Create(GData.m_MainPanel.transform,
                              new Vector3(0.0f, 0.0f, -1500.0f),
                              str,
                              BuyShopItem, null);
        }
    }

    void BuyShopItem()
    {
        C2M_HitWallBuySkillPoint pPacket = new C2M_HitWallBuySkillPoint();
        // When the count is zero the field is not set, and the packet is posted with its default.
        if (m_nBuyNum != 0)
            pPacket.num = m_nBuyNum;

        NetworkTask.PostPacket(pPacket);
    }

    public void CloseBuySkillWnd(GameObject obj)
    {
        m_BuySkillWnd.SetActive(false);
        // Pops the back-key entry that OpenBuySkillPointWnd pushed.
        BackKeys.self.RemoveOneWnd();
    }

    /// <summary>
    /// Can be called again to rebuild the whole window. bType picks the skill selected at the start
    /// and must be a key from 1 to 9, or the SortedList indexer throws.
    /// </summary>
    public void Init(DB_HITWALL_DATA HitWallDBData, DB_HITWALL_SCHEDULE schedule, byte bType = 1)
    {
        if (m_SkillObjList.Count != 0)
            m_SkillObjList.Clear();

        if (m_SkillGrid.gameObject.transform.childCount != 0)
        {
            // Destroy is deferred to the end of the frame. DetachChildren removes the old entries
            // from the grid at once, so Reposition lays out only the new ones.
            for (int i = 0; i < m_SkillGrid.gameObject.transform.childCount; i++)
            {
                GameObject skillobj = m_SkillGrid.gameObject.transform.GetChild(i).gameObject;
                Destroy(skillobj);
            }
            m_SkillGrid.gameObject.transform.DetachChildren();
        }

        for (int i = 1; i <= KIND_OF_SKILL; i++)
        {
            SkillObj skillobj = SkillObj.Create(m_SkillGrid.transform, (byte)i, ChooseSkill);
            m_SkillObjList.Add((byte)i, skillobj);
        }

        m_SkillGrid.Reposition();
        m_HitWallSchedule = schedule;
        m_HitWallData = HitWallDBData;

        // UpdateData must run first, because it sets the m_pSkillStatus that UpdateSkillObjData
        // parses.
        UpdateData(m_HitWallData);
        UpdateSkillObjData();

        // When the current group of NewHandWnd is 53, the SKILL_DMG_UP entry is selected instead
        // of bType.
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 53)
            ChooseSkill(m_SkillObjList[(byte)SkillObj.Skill.SKILL_DMG_UP]);
        else
            ChooseSkill(m_SkillObjList[bType]);

        // The buyable count is limit minus 2 minus total, plus one for each flag equal to 1. For
        // example, limit 10, total 5 and both flags set give 10 - 2 - 5 + 2 = 5.
        // OpenBuySkillPointWnd and SetBuyData repeat this formula.
        int nCanBuynum = m_HitWallSchedule.iLimitPoint - 2 - m_HitWallData.iTotalPoint;
        if (m_HitWallData.bPlayOneFlag == 1)
            nCanBuynum++;

        if (m_HitWallData.bEnterFlag == 1)
            nCanBuynum++;

        if (nCanBuynum <= 0)
            m_BuyBtnBg.color = Color.gray;
    }

    public void UpdateData(DB_HITWALL_DATA data)
    {
        m_pSkillStatus = data.pSkillState;
        m_nMySkillPoints = data.iSkillPoint;
        m_nTotalSkillPoint = data.iTotalPoint;
        // The label shows the spendable points, then a slash, then the total.
        m_MySkillPoints.text = _STRINGDATA_.GetString(10146) + m_nMySkillPoints + "/" + m_nTotalSkillPoint;
    }

    public void UpdateSkillObjData()
    {
        SortedList<byte, int> skilllist = CalculationsData.GetSkillStatus(m_pSkillStatus);
        foreach (KeyValuePair<byte,SkillObj> pSkill in m_SkillObjList)
        {
            // Each key from 1 to 9 is looked up in the parsed result. A key the result lacks makes
            // the indexer throw.
            pSkill.Value.UpdateData(skilllist[pSkill.Key]);
        }
    }

    void ChooseSkill(SkillObj obj)
    {
        // The scroll panel position and clip are reset before the early return, so clicking the
        // selected skill again still resets the view.
        m_DragObj.transform.localPosition = new Vector3(0, 12, 0);
        m_DragObj.clipRange = new Vector4(0.0f, -12.0f, 400.0f, 120.0f);

        if (m_SelectedSkill == obj)
            return;

        // Removes the highlight from the previous entry so only one stays lit.
        if (m_SelectedSkill != null)
            m_SelectedSkill.CancelSelect();

        obj.ToSelect();
        m_SelectedSkill = obj;
        m_SkillIcon.LoadAndSetIconExbyAtlas(m_SelectedSkill.GetIconName(), m_SelectedSkill.GetPrefabName(),true);
        m_SkillLevel.text = m_SelectedSkill.m_nLevel.ToString();

        string comment = _STRINGDATA_.GetString(5304) + "\n" + m_SelectedSkill.m_Comment;      
        // The next-level section is added only when the entry has next-level text. SkillObj clears
        // that text at the top level of skills 4 to 6.
        if (m_SelectedSkill.m_NextLevelComment != string.Empty)
        {
            comment += "\n";
            comment += "\n" + _STRINGDATA_.GetString(5305);
            comment += "\n" + m_SelectedSkill.m_NextLevelComment;
        }
        m_Comment.text = comment;
        m_SkillName.text = m_SelectedSkill.m_SkillName;
    }

    void ResetAllSkill(GameObject go)
    {
        NetworkTask.PostPacket(new C2M_HitWallReSetSkill());
    }

    void UpgradeSkill(GameObject go)
    {
        // Sends the id of the selected skill. This relies on Init having selected one.
        NetworkTask.PostPacket(new C2M_HitWallUpgradeSkill() { bType = m_SelectedSkill.m_cSkill });
    }

    public void OpenBuySkillPointWnd(DB_SHOP_ITEM_DATA shop)
    {
        // When nothing can be bought, an alert is shown and the panel stays closed.
        int nCanBuynum = m_HitWallSchedule.iLimitPoint - 2 - m_HitWallData.iTotalPoint;
        if (m_HitWallData.bPlayOneFlag == 1)
            nCanBuynum++;

        if (m_HitWallData.bEnterFlag == 1)
            nCanBuynum++;

        if (nCanBuynum <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform,
                                   new Vector3(0.0f, 0.0f, -1500.0f),
                                   _STRINGDATA_.GetString(10168));
            return;
        }

        m_DBShopItem = shop;
        // The rotation is zeroed before the panel is shown, then SetBuyData fills it, and a
        // back-key entry is pushed that CloseBuySkillWnd later removes.
        m_BuySkillWnd.transform.eulerAngles = Vector3.zero;
        m_BuySkillWnd.SetActive(true);

        SetBuyData();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HIT_WALL_BUY_SKILLPOINT);
    }

    void BuySkillPoint(GameObject go)
    {
        // With no cached product, a request for product type 7 is sent. Otherwise the panel opens
        // with the cached product.
        if(m_DBShopItem == null)
            NetworkTask.PostPacket(new C2M_GetShopProduct() { ProductType = 7 });
        else
            OpenBuySkillPointWnd(m_DBShopItem);
    }

    public void SetBuyData()
    {
        m_Index = 1;
        m_Slider.sliderValue = 0;
        int nCanBuynum = m_HitWallSchedule.iLimitPoint - 2 - m_HitWallData.iTotalPoint;
        if (m_HitWallData.bPlayOneFlag == 1)
            nCanBuynum++;

        if (m_HitWallData.bEnterFlag == 1)
            nCanBuynum++;

        // The slider has one step for each buyable point. Slider value 0 maps to a count of 1,
        // which matches the reset that follows.
        m_Slider.numberOfSteps = nCanBuynum;

        m_PriceSingle.text = m_DBShopItem.uShopProductPrice.ToString();
        m_nBuyNum = 1;
        m_SellNumLabel.text = m_nBuyNum.ToString();
        m_PriceTotle.text = (m_DBShopItem.uShopProductPrice * m_nBuyNum).ToString();
    }

    public void OnSliderChange(object Step)
    {
        if (m_DBShopItem == null)
            return;

        float value = (float)Step;
        // Maps the slider value in the range 0 to 1 to a count. For example, 5 steps at 0.5 give
        // round(4 * 0.5) + 1 = 3.
        m_nBuyNum = Mathf.RoundToInt((m_Slider.numberOfSteps - 1) * value) + 1;
        m_SellNumLabel.text = m_nBuyNum.ToString();
        m_PriceTotle.text = (m_DBShopItem.uShopProductPrice * m_nBuyNum).ToString();
    }

    public void PlusNum(GameObject Obj)
    {
        if (m_DBShopItem == null)
            return;

        if (m_nBuyNum >= m_Slider.numberOfSteps)
            return;

        m_nBuyNum++;
        m_SellNumLabel.text = m_nBuyNum.ToString();
        // Moves the slider back so it agrees with the count. For example, a count of 4 of 5 steps
        // gives (4 - 1) / 4 = 0.75, and OnSliderChange maps that back to 4.
        m_Slider.sliderValue = ((float)m_nBuyNum - 1) / (m_Slider.numberOfSteps - 1);
    }

    public void MinusNum(GameObject Obj)
    {
        if (m_DBShopItem == null)
            return;

        // The lower bound is 1, the same as the smallest count the slider can produce.
        if (m_nBuyNum <= 1)
            return;

        m_nBuyNum--;
        m_SellNumLabel.text = m_nBuyNum.ToString();
        m_Slider.sliderValue = ((float)m_nBuyNum - 1) / (m_Slider.numberOfSteps - 1);
    }
}
