/*
 * Drives one card-pool entry inside a draw window. SetData takes a DRAWCARD_DATA_EX and uses it to
 * lay out prices, remaining-count text, button visibility and positions, currency sprites and the
 * banner. Start wires the single-draw, ten-draw and probability buttons. A draw click goes through
 * OnDraw, which checks capacity, draw limits, free-draw cases and balance, then either shows an
 * alert or a confirmation whose Yes reaches SendDraw. SendDraw posts a hero or item draw packet
 * depending on CalculationsData.WhatToDraw of the schedule's drawType. Every handler, including
 * the per-frame countdown in Update, reads whatever SetData last stored in m_DrawcardDataEx.
 */
using System.Collections;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using System;
using System.Collections.Generic;

/// <summary>
/// Unity component for a single pool. It uses Start, Update and StartCoroutine, and the public
/// fields below are expected to be assigned on the prefab or in the scene before Start runs.
/// </summary>
public class DrawCardObj : GeneralWnd<DrawCardObj>
{
    public GameObject m_DrawCardBtn = null;
    public GameObject m_DrawCardTenBtn = null;
    public GameObject m_ShowHeroMenuBtn = null;
    /// <summary>
    /// Countdown container; SetData shows it only for point pools (drawType 0) when CheckCountry_CH
    /// or CheckCountry_TI is true, and hides it otherwise.
    /// </summary>
    public GameObject m_GetFreeTimeObj = null;
    /// <summary>
    /// Hidden unconditionally in Start; nothing else here touches it.
    /// </summary>
    public GameObject m_DrawCardTiltle = null;

    public UITexture m_AnnTexture = null;
    public UILabel m_DrawCardTimes = null;
    public UILabel m_GetFreeTimeCounter = null;
    /// <summary>
    /// Update also rewrites this label every frame for point pools under CH/TI, and OnDraw reads
    /// its text back as the cost shown in the confirmation.
    /// </summary>
    public UILabel m_DrawPrice = null;                      //一抽价格
    public UILabel m_Draw10Price = null;                    //十抽价格
    /// <summary>
    /// Empty for a negative (unlimited) limit, otherwise "remaining = limit - used" formatted with
    /// string 1307; left untouched when the button is hidden.
    /// </summary>
    public UILabel m_DrawLimit = null;                      //一抽次数
    public UILabel m_Draw10Limit = null;                    //十抽次数

    /// <summary>
    /// Both buy-point labels are shown only for EMONEY pools and hidden for POINT, CURRENCY and
    /// LINK; gift currencies leave them as they were.
    /// </summary>
    public GameObject m_BuyPointLabel = null;
    public GameObject m_BuyPoint10Label = null;
    public UILabel m_TitleType = null;

    /// <summary>
    /// Button sprites are swapped per currency in SetData, choosing yellow, green or blue variants
    /// from atlas ui10.
    /// </summary>
    public UISprite m_BtnType = null;
    public UISprite m_BtnTenType = null;

    public UISprite m_BuyTypeIcon1 = null;
    public UISprite m_BuyTypeIcon2 = null;





    /// <summary>
    /// The only shared state; SetData replaces the whole reference, so handlers that fire before
    /// SetData read this default instance.
    /// </summary>
    public DRAWCARD_DATA_EX m_DrawcardDataEx = new DRAWCARD_DATA_EX();





    private C2M_DrawCard.Colume m_cType;              //抽取类型
    private string m_PicURL;
    /// <summary>
    /// Written only by GetPointDrawTimesText, from the player's nPointDrawTimes, before the
    /// progress text is built.
    /// </summary>
    private int nDrawCardTimes;


    /// <summary>
    /// Listeners are added with +=, so each Start call adds another handler to the same button.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_DrawCardBtn.gameObject).onClick += ClickDraw;
        UIEventListener.Get(m_DrawCardTenBtn.gameObject).onClick += ClickTenDraw;
        UIEventListener.Get(m_ShowHeroMenuBtn.gameObject).onClick += ShowProbMenu;

        // Uses the default data at this point; SetData rebuilds the same label once real pool data
        // arrives.
        UpdatenPointDrawTimes();

        m_DrawCardTiltle.SetActive(false);
        // Under JP, SetData writes an empty title, so the times label is placed 50 units above the
        // title position to take its place.
        if (GData.CheckCountry_JP())
        {
            m_DrawCardTimes.gameObject.transform.localPosition = m_TitleType.gameObject.transform.localPosition
                + new Vector3(0, 50, 0);
        }
    }

    /// <summary>
    /// Public so callers can refresh the label after the player's draw counts change, without a
    /// full SetData.
    /// </summary>
    public void UpdatenPointDrawTimes()
    {
        m_DrawCardTimes.text = GetPointDrawTimesText();
    }

    /// <summary>
    /// Joins up to three parts with newlines: point-draw progress (only for drawType 0 under CH or
    /// TI), the schedule's tendrawText, and the gift progress line from UpdateDrawGiftTimes. A
    /// newline is added only when something already precedes it.
    /// </summary>
    string GetPointDrawTimesText()
    {
        string szDrawCardTimes = string.Empty;
        if (IsPointDraw())
        {
            if (GData.CheckCountry_CH())
            {
                nDrawCardTimes = GData.PlayerParams.m_CHVIPBounsData.nPointDrawTimes;
                // For the first four point draws, GetDrawCardNeedTimes gives the target count and
                // the text shows how many draws remain until it, together with the rank name for
                // that target.
                int drawCount = GData.PlayerParams.GetDrawCardNeedTimes(nDrawCardTimes);
                if (nDrawCardTimes < 4)
                {
                    szDrawCardTimes += string.Format(_STRINGDATA_.GetString(1280), drawCount - nDrawCardTimes, _STRINGDATA_.GetString((uint)GData.PlayerParams.GetDrawCardRank(drawCount)));
                }
                else
                {
                    // After the fourth draw the counter runs in cycles of 10. For n = 4 the result
                    // is (0 % 10 == 0) → 10, for n = 7 it is 10 - 3 = 7, for n = 13 it is 10 - 9 =
                    // 1, and for n = 14 it is back to 10 once a cycle completes.
                    drawCount = ((nDrawCardTimes - 4) % 10) == 0 ? 10 : (10 - (nDrawCardTimes - 4) % 10);
                    szDrawCardTimes += string.Format(_STRINGDATA_.GetString(1281), drawCount, _STRINGDATA_.GetString(142));
                }
            }
        
            if(GData.CheckCountry_TI())
            {
                nDrawCardTimes = GData.PlayerParams.m_CHVIPBounsData.nPointDrawTimes;
                int drawCount = GData.PlayerParams.GetDrawCardNeedTimes(nDrawCardTimes);
                if (nDrawCardTimes < 4)
                {
                    szDrawCardTimes += string.Format(_STRINGDATA_.GetString(1280), drawCount - nDrawCardTimes, _STRINGDATA_.GetString((uint)GData.PlayerParams.GetDrawCardRank(drawCount)));
                }
                else
                {
                    drawCount = ((nDrawCardTimes - 4) % 10) == 0 ? 10 : (10 - (nDrawCardTimes - 4) % 10);
                    // TI adds a 50-draw cycle on top: draws 40–49 of each cycle after the fourth
                    // pick string 141 and the rest pick 140. For example, n = 44 gives 40 % 50 =
                    // 40 → 141, and n = 54 gives 0 → 140.
                    szDrawCardTimes += string.Format(_STRINGDATA_.GetString(1281), drawCount, (nDrawCardTimes-4)%50>=40 ? _STRINGDATA_.GetString(141) : _STRINGDATA_.GetString(140));
                }
            }
        }
        if (!string.IsNullOrEmpty(szDrawCardTimes))
            szDrawCardTimes += "\n";

        szDrawCardTimes += m_DrawcardDataEx.drawcardSchedule.tendrawText;

        if (!string.IsNullOrEmpty(szDrawCardTimes))
            szDrawCardTimes += "\n";

        szDrawCardTimes += UpdateDrawGiftTimes();

        return szDrawCardTimes;
    }

    /// <summary>
    /// Runs every frame, but only for point pools under CH or TI. It compares server ticks with the
    /// stored free-draw time and shows either zero plus the free label, or the time left plus the
    /// normal price.
    /// </summary>
    void Update()
    {
        if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
        {
            if (IsPointDraw())
            {
                if (GData.PlayerParams.GetServerTimeTicks() > GData.PlayerParams.m_CHVIPBounsData.lFreeGetTime)
                {
                    m_GetFreeTimeCounter.text = "00:00:00";
                    m_DrawPrice.text = _STRINGDATA_.GetString(1279);
                }
                else
                {
                    // The tick difference is wrapped in a DateTime, so it is read as 100 ns ticks.
                    // A difference of 900,000,000 ticks (90 s) formats as 00:01:30.
                    m_GetFreeTimeCounter.text = (new DateTime(GData.PlayerParams.m_CHVIPBounsData.lFreeGetTime - GData.PlayerParams.GetServerTimeTicks()).ToString("HH:mm:ss"));
                    m_DrawPrice.text = m_DrawcardDataEx.drawcardSchedule.onedrawPrice.ToString();
                }
            }
        }
    }

    /// <summary>
    /// drawType 0 marks the point pool, which is the one that has the free-draw countdown and the
    /// first-draw free offer.
    /// </summary>
    bool IsPointDraw()
    {
        return m_DrawcardDataEx.drawcardSchedule.drawType == 0;
    }

    /// <summary>
    /// Stores the data and sets the texts first, then decides button layout. If the pool is
    /// exhausted it asks DrawCardWnd_New to refresh and returns early, which skips the currency
    /// sprites, the object name and the banner.
    /// </summary>
    public void SetData(DRAWCARD_DATA_EX data)
    {
        m_DrawcardDataEx = data;

        m_DrawPrice.text = m_DrawcardDataEx.drawcardSchedule.onedrawPrice.ToString();
        m_Draw10Price.text = m_DrawcardDataEx.drawcardSchedule.tendrawPrice.ToString();

        // This rebuilds the times label from the new data; the gift line is appended inside it.
        UpdatenPointDrawTimes();

        UpdateDrawGiftTimes();

        if (IsPointDraw())
        {
            m_GetFreeTimeObj.SetActive(GData.CheckCountry_CH() || GData.CheckCountry_TI());
            
            // Until the first-draw flag is set, the single price shows string 1279 in every
            // country. After that, only CH/TI with an already passed free time shows it.
            if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD))
            {
                //没有十字型新手教程首次显示免费
                m_DrawPrice.text = _STRINGDATA_.GetString(1279);

            }
            else if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
            {
                if (GData.PlayerParams.m_CHVIPBounsData.lFreeGetTime < GData.PlayerParams.GetServerTimeTicks())
                {
                    m_DrawPrice.text = _STRINGDATA_.GetString(1279);
                }
            }
        }
        else
        {
            m_GetFreeTimeObj.SetActive(false);
        }



        // The title is empty under JP, which matches the label repositioning in Start.
        m_TitleType.text = GData.CheckCountry_JP() ? string.Empty : m_DrawcardDataEx.drawcardSchedule.title;


        // Both buttons are reset to side-by-side positions (x = ±157) before the branches below
        // may centre one at x = 0. Without this, reused objects would keep a centred position from
        // earlier data.
        m_DrawCardBtn.transform.localPosition = new Vector3(-157, -216, -1);
        m_DrawCardTenBtn.transform.localPosition = new Vector3(157, -216, -1);


        // Kinds 1 and 2 are governed by the schedule's per-type limits. Every other kind, 3
        // included, is governed by the remaining counts in dbSpDrawcardData.
        if (CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 1 ||
                CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 2)
        {
            // The pool counts as exhausted when each limit is either 0 (type disabled) or positive
            // and already reached. For example, onedrawLimit 0 with tendrawLimit 5 and
            // tendrawTimes 5 is exhausted, but a tendrawLimit of -1 is never reached.
            if ((m_DrawcardDataEx.drawcardSchedule.onedrawLimit == 0 || (m_DrawcardDataEx.drawcardSchedule.onedrawLimit > 0 && m_DrawcardDataEx.drawcardSchedule.onedrawLimit <= m_DrawcardDataEx.dbDrawcardLimit.onedrawTimes))
                && (m_DrawcardDataEx.drawcardSchedule.tendrawLimit == 0 || (m_DrawcardDataEx.drawcardSchedule.tendrawLimit > 0 && m_DrawcardDataEx.drawcardSchedule.tendrawLimit <= m_DrawcardDataEx.dbDrawcardLimit.tendrawTimes)))
            {
                //卡池不可抽
                GeneralWnd<DrawCardWnd_New>.m_Self.RefreshData();
                return;
            }
            else
            {
                // The limit has three cases: negative means unlimited with no count text; zero
                // hides the button and centres the other; positive shows the remaining count, e.g.
                // limit 3 with 1 used shows 2, and hides the button once used reaches the limit.
                if (m_DrawcardDataEx.drawcardSchedule.onedrawLimit < 0)
                {
                    m_DrawCardBtn.SetActive(true);
                    m_DrawLimit.text = string.Empty;
                }
                else if (m_DrawcardDataEx.drawcardSchedule.onedrawLimit == 0)
                {
                    m_DrawCardBtn.SetActive(false);
                    m_DrawCardTenBtn.transform.localPosition = new Vector3(0, -216, -1);
                }
                else
                {
                    m_DrawCardBtn.SetActive(true);
                    if (m_DrawcardDataEx.dbDrawcardLimit.onedrawTimes >= m_DrawcardDataEx.drawcardSchedule.onedrawLimit)
                    {
                        m_DrawCardBtn.SetActive(false);
                        m_DrawCardTenBtn.transform.localPosition = new Vector3(0, -216, -1);
                    }
                    else
                        m_DrawLimit.text = string.Format(_STRINGDATA_.GetString(1307), (m_DrawcardDataEx.drawcardSchedule.onedrawLimit - m_DrawcardDataEx.dbDrawcardLimit.onedrawTimes).ToString());
                }


                // This mirrors the single-draw rules. Because the exhausted case already returned,
                // at most one of the two buttons ends up hidden here.
                if (m_DrawcardDataEx.drawcardSchedule.tendrawLimit < 0)
                {
                    m_DrawCardTenBtn.SetActive(true);
                    m_Draw10Limit.text = string.Empty;
                }
                else if (m_DrawcardDataEx.drawcardSchedule.tendrawLimit == 0)
                {
                    m_DrawCardTenBtn.SetActive(false);
                    m_DrawCardBtn.transform.localPosition = new Vector3(0, -216, -1);
                }
                else
                {
                    m_DrawCardTenBtn.SetActive(true);
                    if (m_DrawcardDataEx.dbDrawcardLimit.tendrawTimes >= m_DrawcardDataEx.drawcardSchedule.tendrawLimit)
                    {
                        m_DrawCardTenBtn.SetActive(false);
                        m_DrawCardBtn.transform.localPosition = new Vector3(0, -216, -1);
                    }
                    else
                        m_Draw10Limit.text = string.Format(_STRINGDATA_.GetString(1307), (m_DrawcardDataEx.drawcardSchedule.tendrawLimit - m_DrawcardDataEx.dbDrawcardLimit.tendrawTimes).ToString());
                }
            }
        }
        else
        {
            // Remaining draws are the sum of the base counts minus the sum of the used counts. For
            // example, base 30 and used 25 leave 5, so the single button shows centred and the ten
            // button hides.
            int nTotalTimes = 0;
            foreach (var status in m_DrawcardDataEx.dbSpDrawcardData.nDrawTimes)
            {
                nTotalTimes += status.nLastTimes;
            }

            int nBaseTotalTimes = 0;
            foreach (var status in m_DrawcardDataEx.dbSpDrawcardData.nBaseLastTimes)
            {
                nBaseTotalTimes += status.nLastTimes;
            }

            int nRestTimes = nBaseTotalTimes - nTotalTimes;

            // At exactly 0 both buttons end up hidden, because 0 also fails the ten-draw test
            // below.
            if (nRestTimes == 0)
            {
                m_DrawCardBtn.SetActive(false);
                m_DrawCardTenBtn.transform.localPosition = new Vector3(0, -216, -1);
            }
            else
            {
                m_DrawCardBtn.SetActive(true);
            }

            // Ten draws need at least 10 left; with fewer, the single button is moved to the
            // centre.
            if (nRestTimes < 10)
            {
                m_DrawCardTenBtn.SetActive(false);
                m_DrawCardBtn.transform.localPosition = new Vector3(0, -216, -1);
            }
            else
            {
                m_DrawCardTenBtn.SetActive(true);
            }
        }


        // The currency byte chooses the sprites for both buttons and both price icons.
        // GIFT_MONEY1–3 and unlisted values leave the sprites from any earlier SetData in place.
        switch (m_DrawcardDataEx.drawcardSchedule.currency)
        {
            case (byte)SVR_DEFINE.CURRENCY_TYPE.POINT:
                {
                    m_BuyPointLabel.SetActive(false);
                    m_BuyPoint10Label.SetActive(false);

                    m_BtnType.LoadAndSetIconExbyAtlas("CallYellowBtn1", "ui10");
                    m_BtnTenType.LoadAndSetIconExbyAtlas("CallYellowBtn2", "ui10");

                    m_BuyTypeIcon1.LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");
                    m_BuyTypeIcon2.LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");
                }
                break;
            case (byte)SVR_DEFINE.CURRENCY_TYPE.CURRENCY:
                {
                    m_BuyPointLabel.SetActive(false);
                    m_BuyPoint10Label.SetActive(false);

                    m_BtnType.LoadAndSetIconExbyAtlas("CallGreenBtn1", "ui10");
                    m_BtnTenType.LoadAndSetIconExbyAtlas("CallGreenBtn2", "ui10");

                    m_BuyTypeIcon1.LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01");
                    m_BuyTypeIcon2.LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01");
                }
                break;
            case (byte)SVR_DEFINE.CURRENCY_TYPE.LINK:
                {
                    m_BuyPointLabel.SetActive(false);
                    m_BuyPoint10Label.SetActive(false);

                    m_BtnType.LoadAndSetIconExbyAtlas("CallBlueBtn1", "ui10");
                    m_BtnTenType.LoadAndSetIconExbyAtlas("CallBlueBtn2", "ui10");

                    m_BuyTypeIcon1.LoadAndSetIconExbyAtlas("LinkIcon", "ui_common01");
                    m_BuyTypeIcon2.LoadAndSetIconExbyAtlas("LinkIcon", "ui_common01");
                }
                break;
            case (byte)SVR_DEFINE.CURRENCY_TYPE.EMONEY:
                {
                    m_BuyPointLabel.SetActive(true);
                    m_BuyPoint10Label.SetActive(true);

                    m_BtnType.LoadAndSetIconExbyAtlas("CallYellowBtn1", "ui10");
                    m_BtnTenType.LoadAndSetIconExbyAtlas("CallYellowBtn2", "ui10");

                    m_BuyTypeIcon1.LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");
                    m_BuyTypeIcon2.LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");
                }
                break;
            case (byte)SVR_DEFINE.CURRENCY_TYPE.GIFT_MONEY1:
            case (byte)SVR_DEFINE.CURRENCY_TYPE.GIFT_MONEY2:
            case (byte)SVR_DEFINE.CURRENCY_TYPE.GIFT_MONEY3:
                break;
        }

        //抽取名字修改
        this.gameObject.name = ((SVR_DEFINE.DRAWCARD_TYPE)m_DrawcardDataEx.drawcardSchedule.drawType).ToString();

        // The coroutine is started by its name string, so renaming GetPic makes this call find
        // nothing. A negative bannerPicId leaves the current texture unchanged.
        if(m_DrawcardDataEx.drawcardSchedule.bannerPicId >= 0)
            StartCoroutine("GetPic");
    }

    /// <summary>
    /// Returns one line of gift progress, or an empty string. The gift must have lStartTime before
    /// lEndTime and server time must have reached lStartTime.
    /// </summary>
    string UpdateDrawGiftTimes()
    {
        int nCurCount = 0;
        string szDrawGiftTimes = string.Empty;
        if(m_DrawcardDataEx.drawcardGift.lStartTime < m_DrawcardDataEx.drawcardGift.lEndTime &&
            GData.PlayerParams.GetServerTimeTicks() >= m_DrawcardDataEx.drawcardGift.lStartTime)
        {
            // Looks up the player's count for this gift id. The last matching entry wins, and with
            // no match the count stays 0.
            for (int i = 0; i < GData.PlayerParams.m_DrawCardGiftTimes.Count; i++)
            {
                if (m_DrawcardDataEx.drawcardGift.id == GData.PlayerParams.m_DrawCardGiftTimes[i].drawType)
                {
                    nCurCount = GData.PlayerParams.m_DrawCardGiftTimes[i].times;
                }
            }

            // CalculationsData decides how many draws remain for the current count; zero or less
            // produces no text.
            int leftTimes = CalculationsData.GetDrawCardGiftNeedTime(m_DrawcardDataEx.drawcardGift, nCurCount);
            if (leftTimes > 0)
            {
                szDrawGiftTimes = string.Format(_STRINGDATA_.GetString(1316), leftTimes);
            }
            else
            {
                szDrawGiftTimes = string.Empty;
            }
        }
        else
        {
            szDrawGiftTimes = string.Empty;
        }

        return szDrawGiftTimes;
    }

    /// <summary>
    /// If DrawCardWnd_New.g_PicReady is false, it waits for one end-of-frame and then continues in
    /// any case.
    /// </summary>
    IEnumerator GetPic()
    {
        if (!DrawCardWnd_New.g_PicReady)
        {
            yield return new WaitForEndOfFrame();
        }
        // Players who have not done their first draw see the fixed m_BannerJP texture. Everyone
        // else gets the texture cached under the pool's bannerPicId, and the current texture stays
        // if that id is missing.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD))
        {
            m_AnnTexture.mainTexture = m_BannerJP;
        }
        else
        {
            Texture2D tex;
            if (DrawCardWnd_New.g_PicURLDic.TryGetValue(m_DrawcardDataEx.drawcardSchedule.bannerPicId, out tex))
            {
                m_AnnTexture.mainTexture = tex;
            }
        }
    }

    public Texture2D m_BannerTW = null;
    /// <summary>
    /// The fixed banner that GetPic assigns before the first-draw flag is set.
    /// </summary>
    public Texture2D m_BannerJP = null;
    public Texture2D m_BannerCH = null;
    public Texture2D m_BannerTI = null;

    void ClickDraw(GameObject Obj)
    {
        OnDraw(false);
    }

    void ClickTenDraw(GameObject Obj)
    {
        OnDraw(true);
    }

    /// <summary>
    /// Finds the player's held substitute item for a currency. Kinds 1 and 3 share one id set and
    /// kind 2 uses another, with different ids for single and ten draws. Any other kind or currency
    /// returns null.
    /// </summary>
    public DB_ITEM_DATA GetReplaceCurrencyDBItem(byte currency,bool tenDraw)
    {
        DB_ITEM_DATA db_Item = null;

        int drawType = CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType);
        if (drawType == 1 ||
                drawType == 3)
        {
            switch(currency)
            {
                case (byte)SVR_DEFINE.CURRENCY_TYPE.POINT:
                    db_Item = GData.PlayerParams.FindItem((uint)(tenDraw ? 1002 : 1001));
                    break;
                case (byte)SVR_DEFINE.CURRENCY_TYPE.CURRENCY:
                    db_Item = GData.PlayerParams.FindItem((uint)(tenDraw ? 1007 : 1004));
                    break;
                case (byte)SVR_DEFINE.CURRENCY_TYPE.LINK:
                    db_Item = GData.PlayerParams.FindItem((uint)(tenDraw ? 1008 : 1005));
                    break;
            }
        } 
        else if (drawType == 2)
        {
            switch(currency)
            {
                case (byte)SVR_DEFINE.CURRENCY_TYPE.POINT:
                    db_Item = GData.PlayerParams.FindItem((uint)(tenDraw ? 1022 : 1021));
                    break;
                case (byte)SVR_DEFINE.CURRENCY_TYPE.CURRENCY:
                    db_Item = GData.PlayerParams.FindItem((uint)(tenDraw ? 1024 : 1023));
                    break;
                case (byte)SVR_DEFINE.CURRENCY_TYPE.LINK:
                    db_Item = GData.PlayerParams.FindItem((uint)(tenDraw ? 1026 : 1025));
                    break;
            }
        }

        return db_Item;
    }

    /// <summary>
    /// Uses the same id mapping as GetReplaceCurrencyDBItem but reads the static item table; OnDraw
    /// uses it only for the item's display name.
    /// </summary>
    public _ITEMDATA_ GetReplaceCurrencyItem(byte currency, bool tenDraw)
    {
        _ITEMDATA_ dataItem = null;

        int drawType = CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType);
        if (drawType == 1 ||
                drawType == 3)
        {
            switch(currency)
            {
                case (byte)SVR_DEFINE.CURRENCY_TYPE.POINT:
                    dataItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)(tenDraw ? 1002 : 1001));
                    break;
                case (byte)SVR_DEFINE.CURRENCY_TYPE.CURRENCY:
                    dataItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)(tenDraw ? 1007 : 1004));
                    break;
                case (byte)SVR_DEFINE.CURRENCY_TYPE.LINK:
                    dataItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)(tenDraw ? 1008 : 1005));
                    break;
            }
        } 
        else if (drawType == 2)
        {
            switch(currency)
            {
                case (byte)SVR_DEFINE.CURRENCY_TYPE.POINT:
                    dataItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)(tenDraw ? 1022 : 1021));
                    break;
                case (byte)SVR_DEFINE.CURRENCY_TYPE.CURRENCY:
                    dataItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)(tenDraw ? 1024 : 1023));
                    break;
                case (byte)SVR_DEFINE.CURRENCY_TYPE.LINK:
                    dataItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)(tenDraw ? 1026 : 1025));
                    break;
            }
        }

        return dataItem;
    }

    /// <summary>
    /// Checks run in a fixed order: capacity, draw limit, free draw, balance, confirmation. Each
    /// failure shows a popup and returns. Only the free-draw paths send immediately; every other
    /// draw waits for the confirmation's Yes.
    /// </summary>
    void OnDraw(bool bTenDraw)
    {
        GData.soundManager.PlaySound("unit_recruited", "ResDATA/SOUND", true);
        DB_ITEM_DATA dbCurItem = GetReplaceCurrencyDBItem(m_DrawcardDataEx.drawcardSchedule.currency, bTenDraw);


        // Falls back to an empty name when no table entry exists for this currency and kind.
        string szItemName = GetReplaceCurrencyItem(m_DrawcardDataEx.drawcardSchedule.currency, bTenDraw) == null ? string.Empty : GetReplaceCurrencyItem(m_DrawcardDataEx.drawcardSchedule.currency, bTenDraw).pName;
        uint useItemNum = 0;    //道具使用次数
        uint itemName = 0;      //道具名称

        //判断英雄/道具满
        if (GData.CheckCountry_CH())
        {
            // CH checks hero capacity for every pool kind and offers both the store and the
            // melting pot. Other countries block on hero capacity only for kinds 1 and 3, and on
            // item capacity only for kind 2.
            if (GData.PlayerParams.IsHeroFull_CH(bTenDraw ? 10u : 1u))
            {
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4918)
                    , OpenStoreWnd, GotoMeltingPotWnd, string.Empty, _STRINGDATA_.GetString(1268));
                return;
            }
        }
        else
        {
            if (GData.PlayerParams.IsHeroFull(bTenDraw ? 10u : 1u))
            {
                if (CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 1 ||
                    CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 3)
                {
                    AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4918)
                        , null, GotoMeltingPotWnd, string.Empty, _STRINGDATA_.GetString(1268));
                    return;
                }
            }

            if (GData.PlayerParams.IsItemFull(bTenDraw ? 10u : 1u) && CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 2)
            {
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(4917), null, GotoItemMenu, string.Empty, _STRINGDATA_.GetString(1317));
                return;
            }

        }


        //判断抽取次数上限
        if (!bTenDraw)
        {
            // Only positive limits are enforced; SetData normally hides the button already, so
            // this repeats the check at click time.
            if (m_DrawcardDataEx.drawcardSchedule.onedrawLimit > 0 && m_DrawcardDataEx.dbDrawcardLimit.onedrawTimes >= m_DrawcardDataEx.drawcardSchedule.onedrawLimit)
            {
                //次数不足弹窗提示"次数不足"
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(1306));
                return;
            }
        }
        else
        {
            if (m_DrawcardDataEx.drawcardSchedule.tendrawLimit > 0 && m_DrawcardDataEx.dbDrawcardLimit.tendrawTimes >= m_DrawcardDataEx.drawcardSchedule.tendrawLimit)
            {
                //次数不足弹窗提示"次数不足"
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(1306));
                return;
            }
        }

        //首次十字型抽卡免费
        if (IsPointDraw() && !bTenDraw)
        {
            // A single draw on the point pool before the first-draw flag is set is sent at once,
            // with no balance check or confirmation. Under JP it also reports an analytics event
            // with the login id and the stored server index.
            if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD))
            {
                SendDraw(false);


                if (GData.CheckCountry_JP())
                {
                    AppsFlyer.setCustomerUserID(GData.PlayerParams.m_SelfData.login_id + "");
                    Dictionary<string,string> eventValue = new Dictionary<string, string>();
                    eventValue.Add("drawFirstCard", "success");
                    eventValue.Add("playerID", GData.PlayerParams.m_SelfData.login_id + "");
                    eventValue.Add("world", PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX) + "");
                    AppsFlyer.trackRichEvent("af_drawfirstcard",eventValue);
                }
                return;
            }
            else if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
            {
                // The same comparison as Update: once lFreeGetTime has passed, the single point
                // draw is sent for free without confirmation.
                if (GData.PlayerParams.m_CHVIPBounsData.lFreeGetTime < GData.PlayerParams.GetServerTimeTicks())
                {
                    SendDraw(false);
                    return;
                }
            }
        }


        //判断抽取价格是否充足
        string szCost = bTenDraw ? m_Draw10Price.text : m_DrawPrice.text;
        // Holding any substitute item (useItemNum > 0) bypasses the currency shortfall. itemName
        // stores a string id that is later passed to GetString as the currency name. EMONEY does
        // not consider items, and gift or unknown currencies return silently without any popup.
        switch (m_DrawcardDataEx.drawcardSchedule.currency)
        {
            case (byte)SVR_DEFINE.CURRENCY_TYPE.POINT:
                {
                    itemName = 102;
                    // A missing item counts as 0, which leaves the currency balance as the only
                    // way to pay.
                    useItemNum = (uint)(dbCurItem == null ? 0 : dbCurItem.uNum);
                    if (GData.PlayerParams.GetPoints() < (bTenDraw ? m_DrawcardDataEx.drawcardSchedule.tendrawPrice : m_DrawcardDataEx.drawcardSchedule.onedrawPrice)
                            && useItemNum == 0)
                    {
                        string szMsgContent = _STRINGDATA_.GetString(4313) + "\n" + _STRINGDATA_.GetString(4331);
                        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), szMsgContent
                            , MainScreen.self.m_MenuTitle.GoBuyPointWnd, null, _STRINGDATA_.GetString(75), _STRINGDATA_.GetString(76));
                        return;
                    }
                }
                break;
            case (byte)SVR_DEFINE.CURRENCY_TYPE.CURRENCY:
                {
                    itemName = 101;
                    useItemNum = (uint)(dbCurItem == null ? 0 : dbCurItem.uNum);
                    if (GData.PlayerParams.m_SelfData.nMoney < (bTenDraw ? m_DrawcardDataEx.drawcardSchedule.tendrawPrice : m_DrawcardDataEx.drawcardSchedule.onedrawPrice)
                            && useItemNum == 0)
                    {
                        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500),
                            _STRINGDATA_.GetString(4317));
                        return;
                    }
                }
                break;
            case (byte)SVR_DEFINE.CURRENCY_TYPE.LINK:
                {
                    itemName = 103;
                    useItemNum = (uint)(dbCurItem == null ? 0 : dbCurItem.uNum);
                    if (GData.PlayerParams.m_SelfData.nLink < (bTenDraw ? m_DrawcardDataEx.drawcardSchedule.tendrawPrice : m_DrawcardDataEx.drawcardSchedule.onedrawPrice)
                            && useItemNum == 0)
                    {
                        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(1215));
                        return;
                    }
                }
                break;
            case (byte)SVR_DEFINE.CURRENCY_TYPE.EMONEY:
                {
                    if (GData.PlayerParams.m_SelfData.nPoints < (bTenDraw ? m_DrawcardDataEx.drawcardSchedule.tendrawPrice : m_DrawcardDataEx.drawcardSchedule.onedrawPrice))
                    {
                        string szMsgContent = _STRINGDATA_.GetString(1310);
                        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), szMsgContent
                            , MainScreen.self.m_MenuTitle.GoBuyPointWnd, null, _STRINGDATA_.GetString(75), _STRINGDATA_.GetString(76));
                        return;
                    }
                    else
                        itemName = 1311;
                }
                break;
            case (byte)SVR_DEFINE.CURRENCY_TYPE.GIFT_MONEY1:
            case (byte)SVR_DEFINE.CURRENCY_TYPE.GIFT_MONEY2:
            case (byte)SVR_DEFINE.CURRENCY_TYPE.GIFT_MONEY3:
            default:
                return;
        }
        //弹窗提醒是否消耗货币抽取

        bool isItemAvailable = true;
        string content = string.Empty;
        string diyWords = string.Empty;

        // Under CH, for raw currency values 0 or 1 the message depends only on the substitute
        // item. Without one, isItemAvailable turns false and only a plain alert is shown, so no
        // draw is sent.
        if (GData.CheckCountry_CH() &&
           (m_DrawcardDataEx.drawcardSchedule.currency == 0 ||
            m_DrawcardDataEx.drawcardSchedule.currency == 1))
        {
            if (useItemNum > 0)
            {
                content = string.Format(_STRINGDATA_.GetString(2021), useItemNum.ToString(), szItemName);
            }
            else
            {
                content = string.Format(_STRINGDATA_.GetString(2020), szItemName);
                isItemAvailable = false;
            }
        }
        else
        {
            string type = string.Empty;
            // type picks the wording for hero pools (kinds 1 and 3) or item pools (kind 2). Any
            // other kind leaves it empty.
            if (CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 1 ||
                    CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 3)
                type = _STRINGDATA_.GetString(2002);
            else if (CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 2)
                type = _STRINGDATA_.GetString(2026);

            string normalContent = string.Empty;

            // String 2001 takes its arguments in a different order under JP, with the currency
            // name first and then the cost.
            if (GData.CheckCountry_JP())
            {
                normalContent =
                    string.Format(_STRINGDATA_.GetString(2001), _STRINGDATA_.GetString(itemName), szCost, type);
            }
            else
            {
                normalContent =
                   string.Format(_STRINGDATA_.GetString(2001), szCost, _STRINGDATA_.GetString(itemName), type);
            }

            // When a substitute item is held, the confirmation names that item and the number held
            // instead of the currency cost.
            if (useItemNum > 0)
            {
                content = string.Format(_STRINGDATA_.GetString(2003), type, szItemName, diyWords) + "\n" +
                          string.Format(_STRINGDATA_.GetString(5499), szItemName, useItemNum.ToString()) + "\n" +
                          _STRINGDATA_.GetString(4930);
            }
            else
            {
                content = normalContent;
            }

        }

        // The confirmation is parented to this object and its Yes callback runs OneDraw or
        // TenDraw. The CH no-item alert is parented to the main panel instead.
        if (isItemAvailable)
        {
            if (bTenDraw)
            {
                AlertYesNo.Create(this.transform, new Vector3(0, 0, -1300), content,
                    TenDraw, null);
            }
            else
            {
                AlertYesNo.Create(this.transform, new Vector3(0, 0, -1300), content,
                    OneDraw, null);
            }
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300),
                content);
        }

        
    }

    /// <summary>
    /// Sends the schedule's raw drawType as cType. Kinds 1 and 3 post C2M_DrawCardNew, kind 2 posts
    /// C2M_DrawItem, and any other kind sends nothing.
    /// </summary>
    void SendDraw(bool bTenDraw)
    {
        int drawType = CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType);
        if (drawType == 1 ||
            drawType == 3)
        {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_DrawCardNew
            {
                cType = m_DrawcardDataEx.drawcardSchedule.drawType,
                bTenDraw = bTenDraw
            });
        }
        else if (drawType == 2)
        {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_DrawItem
            {
                cType = m_DrawcardDataEx.drawcardSchedule.drawType,
                bTenDraw = bTenDraw
            });
        }
    }

    void OneDraw()
    {
        SendDraw(false);
    }

    void TenDraw()
    {
        SendDraw(true);
    }

    /// <summary>
    /// Does nothing if the shop window already exists; otherwise it requests shop data and records
    /// the back-key step from the main window to the shop.
    /// </summary>
    void OpenStoreWnd()
    {
        if (GeneralWnd<BuyShopWnd>.m_Self == null)
        {
            MainScreen.self.GetPointShopData();
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.BUY_SHOP_WND);
        }
    }

    /// <summary>
    /// Hides the draw window and records the back-key step from it to the melting pot. It then
    /// creates the melting pot window, or re-shows the existing one with its summon button hidden.
    /// </summary>
    void GotoMeltingPotWnd()
    {
        if (GeneralWnd<DrawCardWnd_New>.m_Self != null)
            GeneralWnd<DrawCardWnd_New>.m_Self.gameObject.SetActive(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DRAW_CARD_WND, BackKeys.BackBtnType.HERO_MELTING_POT_WND);

        if (MainScreen.self.m_MeltingPotWnd == null)
        {
            MainScreen.self.OpenMeltingPotWnd(false, false, false);
        }
        else
        {
            MainScreen.self.m_MeltingPotWnd.ObjShow(true,false);
            MainScreen.self.m_MeltingPotWnd.m_SummonBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as GotoMeltingPotWnd, but targets the item menu, which is created on first use and
    /// re-shown afterwards.
    /// </summary>
    void GotoItemMenu()
    {
        if (GeneralWnd<DrawCardWnd_New>.m_Self != null)
            GeneralWnd<DrawCardWnd_New>.m_Self.gameObject.SetActive(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.DRAW_CARD_WND, BackKeys.BackBtnType.ITEM_MENU);

        if (GeneralWnd<ItemMenu>.m_Self == null)
        {
            MainScreen.self.OpenItemMenuWnd();
        }
        else
        {
            GeneralWnd<ItemMenu>.m_Self.ObjShow(true);
        }
    }


    /// <summary>
    /// Returns early when CanClickBtn refuses the click. Kinds 1 and 3 open the hero list: kind 1
    /// passes the probabilities, while kind 3 passes the special draw data and the draw log. Kind 2
    /// opens the item list with its probabilities.
    /// </summary>
    void ShowProbMenu(GameObject Obj)
    {
        if (!GData.PlayerParams.CanClickBtn()) return;
        if (CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 1)
        {
            GeneralWnd<DrawCardWnd_New>.m_Self.CreateDrawHeroMenuWnd(m_DrawcardDataEx.drawcardSchedule.currency);
            GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd.CreateHeroBallNew(m_DrawcardDataEx.getHeroList, m_DrawcardDataEx.drawcardSchedule.currency, m_DrawcardDataEx.nProbs);
        }
        else if (CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 2)
        {
            GeneralWnd<DrawCardWnd_New>.m_Self.CreateDrawItemMenuWnd(m_DrawcardDataEx.drawcardSchedule.currency);
            GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawItemMenuWnd.CreateItemObj(m_DrawcardDataEx.getItemList, m_DrawcardDataEx.drawcardSchedule.currency, m_DrawcardDataEx.nProbs);
        }
        else if (CalculationsData.WhatToDraw(m_DrawcardDataEx.drawcardSchedule.drawType) == 3)
        {
            GeneralWnd<DrawCardWnd_New>.m_Self.CreateDrawHeroMenuWnd(m_DrawcardDataEx.drawcardSchedule.currency);
            GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd.CreateHeroBallNew(m_DrawcardDataEx.getHeroList, m_DrawcardDataEx.drawcardSchedule.currency, m_DrawcardDataEx.dbSpDrawcardData, m_DrawcardDataEx.drawcardLog);
        }
    }
}
