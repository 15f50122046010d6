/*
 * Runs one purchasable point item in the shop list. UpdateData fills its labels and sale badge
 * from an _IAB_ record, and a click leads through optional checks to BuyPoint, which hands that
 * record back to the owning BuyPointWnd. Start picks the currency text and button sprites by
 * region and wires the click. Only the JP branch routes clicks through EnterAgeCheck; the other
 * branches go straight to CheckFirstCharge. The age check either uses the stored birthday ticks or
 * asks for a year and month, saves them locally and on the server, and then continues the flow.
 */
using UnityEngine;
using Oblefen;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;
using System;

public class BuyPointBtn : MonoBehaviour
{
    /// <summary>
    /// Set by BuyPointWnd.CreateBuyBtn after instantiation; BuyPoint forwards the chosen item to
    /// it.
    /// </summary>
    public BuyPointWnd m_BuyPointWnd = null;
    public UIDragPanelContents m_DragPanelContent = null;

    public GameObject m_Ad = null;
    public UILabel m_LabelTitle = null;
    public UILabel m_LabelTradeUnit = null;
    public UILabel m_LabelTradeNum = null;
    public UILabel m_LabelTradeComment = null;
    public UILabel m_LabelSalesComment = null;

    public UISprite m_SalesPic = null;

    public UIImageButton m_BuyPic = null;
    //商品Data
    public _IAB_ m_IabData = null;

    void Start()
    {
        // Each region branch sets the currency label and loads the word sprite from its own atlas.
        // It uses one sprite for both normal and hover, with a separate pressed sprite. The click
        // handler is added once, in Start.
        if (GData.CheckCountry_CH())
        {
            m_LabelTradeUnit.text = "RMB";
            m_BuyPic.target.LoadAndSetIconExbyAtlas("buy_ch", "uiWordForCH", true);
            m_BuyPic.normalSprite = "buy_ch";
            m_BuyPic.hoverSprite = "buy_ch";
            m_BuyPic.pressedSprite = "Buying_ch";

            UIEventListener.Get(this.gameObject).onClick += this.OnClickBtn;
        }
        else if (GData.CheckCountry_TI())
        {
            m_LabelTradeUnit.text = "$";
            m_BuyPic.target.LoadAndSetIconExbyAtlas("buy_ti", "uiWordForTI", true);
            m_BuyPic.normalSprite = "buy_ti";
            m_BuyPic.hoverSprite = "buy_ti";
            m_BuyPic.pressedSprite = "Buying_ti";

            UIEventListener.Get(this.gameObject).onClick += this.OnClickBtn;
        }
        else if (GData.CheckCountry_JP())
        {
            m_LabelTradeUnit.text = "¥";
            m_BuyPic.target.LoadAndSetIconExbyAtlas("buy_JP", "uiWordForJP", true);
            m_BuyPic.normalSprite = "buy_JP";
            m_BuyPic.hoverSprite = "buy_JP";
            m_BuyPic.pressedSprite = "Buying_JP";

            // Only this branch puts the age gate in front of the first-charge check.
            UIEventListener.Get(this.gameObject).onClick += this.EnterAgeCheck;
        }
        else
        {
            m_LabelTradeUnit.text = "NT";
            m_BuyPic.target.LoadAndSetIconExbyAtlas("buybtn", "ui06", true);
            m_BuyPic.normalSprite = "buybtn";
            m_BuyPic.hoverSprite = "buybtn";
            m_BuyPic.pressedSprite = "buybtn_shine";

            UIEventListener.Get(this.gameObject).onClick += this.OnClickBtn;
        }
    }
    void EnterAgeCheck(GameObject obj)
    {
        // The span of server time minus birthday is wrapped as a DateTime, whose Year counts from
        // 1. So 19 full years and two months read as Year 20 and pass the 20-to-100 test, while 18
        // years and eleven months read as 19 and lead to the warning.
        DateTime now = new DateTime(GData.PlayerParams.GetServerTimeTicks() - GData.PlayerParams.m_SelfData.lBirthdayTicks);

        // Zero ticks means no birthday has been saved yet, so the player is asked for a year and
        // month, and CheckAndSaveAge continues the flow.
        if (GData.PlayerParams.m_SelfData.lBirthdayTicks == 0)
        {
            InputWnd.Create_AgeCheck(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1400f), CheckAndSaveAge, null, 4);
        }
        else if (now.Year >= 20 && now.Year <= 100)
        {
            CheckFirstCharge();
        }
        else if (now.Year < 20 || now.Year > 100)
        {
            // Outside the range, a yes/no alert naming this item lets the player go on to
            // CheckFirstCharge or ends in CantBuyPoint.
            AlertYesNo.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1400f), string.Format(_STRINGDATA_.GetString(2010), m_LabelTitle.text), CheckFirstCharge, CantBuyPoint, _STRINGDATA_.GetString(75), _STRINGDATA_.GetString(76), false, false, false, false);
        }
    }
    void OnClickBtn(System.Object obj)
    {
        CheckFirstCharge();
    }
    void CheckFirstCharge()
    {
        // A player with zero total points outside JP gets a confirmation first. Its text depends
        // on the item's first-charge flag, and only the yes button continues to BuyPoint.
        if (GData.PlayerParams.m_SelfData.nTotalPoints == 0 && !GData.CheckCountry_JP())
        {
            string str = m_IabData.nFirstAccCharge == 1 ? _STRINGDATA_.GetString(7707) : _STRINGDATA_.GetString(7708);
            AlertYesNo.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1400f), str, BuyPoint, null, String.Empty, String.Empty, false, false, false, false);
        }
        else
        {
            BuyPoint();
        }
    }
    void BuyPoint()
    {
        m_BuyPointWnd.OnBuyPoint(m_IabData);
    }
    
    /// <summary>
    /// Callback of the age input, where str[0] is the year and str[1] the month. Empty,
    /// non-numeric, out-of-range or future input shows the same alert and returns before anything
    /// is stored.
    /// </summary>
    void CheckAndSaveAge(string[] str)
    {
        int year = 0;
        int month = 0;
        if (str[0] == String.Empty || str[1] == String.Empty)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(2012), null, false);
            return;
        }

        if (!int.TryParse(str[0], out year) || !int.TryParse(str[1], out month) || month > 12 || month < 1 || year < 1)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(2012), null, false);
            return;
        }

        // The birthday is taken as the first day of the given month; for example, 2001 and 7
        // become 1 July 2001.
        DateTime birth = new DateTime(year, month, 1);

        if (GData.PlayerParams.GetServerTimeTicks() < birth.Ticks)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(2012), null, false);
            return;
        }

        // Age is read the same way as in EnterAgeCheck, with Year counting from 1; a value above
        // 100 is rejected like bad input.
        DateTime now = new DateTime(GData.PlayerParams.GetServerTimeTicks() - birth.Ticks);

        if (now.Year > 100)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(2012), null, false);
            return;
        }

        if (now.Year >= 20 && now.Year <= 100)
        {
            CheckFirstCharge();
            //买点
        }
        else if(now.Year < 20 || now.Year > 100)
        {
            AlertYesNo.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(2010), m_LabelTitle.text), CheckFirstCharge, CantBuyPoint, _STRINGDATA_.GetString(75), _STRINGDATA_.GetString(76), false, false, false, false);
            //不买点
        }

        // Reached after either branch, so the birthday is stored locally and sent to the server.
        // Later clicks then take the stored-ticks path in EnterAgeCheck.
        GData.PlayerParams.m_SelfData.lBirthdayTicks = birth.Ticks;
        NetworkTask.PostPacket(new C2M_SaveBirthDayTicks { lBirthDayTicks = GData.PlayerParams.m_SelfData.lBirthdayTicks });

    }
    /// <summary>
    /// Null input leaves the button showing its previous item.
    /// </summary>
    public void UpdateData(_IAB_ iabData)
    {
        if (iabData == null) return;

        m_IabData = iabData;

        // Builds the bonus title for a first-charge item. With nPoint 100, TI gets green "100 +
        // 100" followed by a string; elsewhere it is a string, a colon and 200. The next line
        // shows it only while the player's total points are zero.
        var _point = GData.CheckCountry_TI() ? "[00FF00]" + m_IabData.nPoint + " + " + m_IabData.nPoint + _STRINGDATA_.GetString(102): "[00FF00]" + _STRINGDATA_.GetString(102) + ":" + m_IabData.nPoint * 2;
        m_LabelTitle.text = m_IabData.nFirstAccCharge == 1 && GData.PlayerParams.m_SelfData.nTotalPoints == 0 ? _point : m_IabData.pName;
        // TI shows the item's remark text in place of the numeric price.
        m_LabelTradeNum.text = GData.CheckCountry_TI() ? m_IabData.pRemark : m_IabData.nPrice.ToString();

        if (m_Ad != null)
        {
            if (m_IabData.nFirstAccCharge == 1 && GData.PlayerParams.m_SelfData.nTotalPoints == 0)
            {
                m_Ad.SetActive(true);
            }
            else
            {
                m_Ad.SetActive(false);
            }
        }

        if (m_LabelTradeComment != null)
        {
            // The free-point clause is appended only when nFreePoint is nonzero.
            m_LabelTradeComment.text = m_IabData.nFreePoint != 0 ? string.Format(_STRINGDATA_.GetString(1294), m_IabData.nPoint) + string.Format(_STRINGDATA_.GetString(1295), m_IabData.nFreePoint) : string.Format(_STRINGDATA_.GetString(1294), m_IabData.nPoint);
        }
        // A nonzero sale mode picks the EveryDay badge and comment for EVERYDAY, and the OnlyOne
        // badge and comment for any other mode. Mode zero shows a plain decoration.
        if (iabData.saleMode != 0)
        {
            m_SalesPic.LoadAndSetIconExbyAtlas(iabData.saleMode == _IAB_.SALE_MODE.EVERYDAY ? "EveryDay" : "OnlyOne", "ui06", true);
            m_LabelSalesComment.text = (iabData.saleMode == _IAB_.SALE_MODE.EVERYDAY) ? _STRINGDATA_.GetString(1298) : _STRINGDATA_.GetString(1297);
        }
        else
        {
             m_SalesPic.LoadAndSetIconExbyAtlas("buypointwnd_deco1", "ui06", true);
        }


    }
    //購買結果
    public void UpdateBtnPurchaseState(bool bPaymentClear)
    {
        //bPaymentClear為false代表還沒購買成功 bPaymentClear為true代表已經購買成功
        if (!GData.CheckCountry_JP())
        {
            // JP keeps its title. Elsewhere a pending payment swaps the title for a fixed string,
            // and a clear payment restores pName rather than the first-charge bonus title.
            m_LabelTitle.text = bPaymentClear ? m_IabData.pName : _STRINGDATA_.GetString(7102);
        }
    }
    public void CantBuyPoint()
    {
        // Final alert when the player declines the age warning; no purchase is made.
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(2011), m_LabelTitle.text), null, false);
    }
}
