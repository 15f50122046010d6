/*
 * Shows one hero in a pooled window: a portrait, five numeric stats and a favorability percentage,
 * plus a press-and-rub interaction on the portrait. Create fetches the shared instance m_Self,
 * shows it and calls SetInteractiveHero, which caches the hero record and fills the labels from
 * GData.PlayerParams.m_HeroFeelings. Pressing the touch button starts the MomoHeadAni coroutine,
 * which fills a bar while the pointer moves inside the hero group's touch rectangle; a full bar
 * leads to MomoHeadSuccess posting C2M_PrincessMaker. OpenDialogBoxForMoMoHead and
 * OpenDialogBoxForGift tint changed labels green and open a talk window, and CloseTalkWnd rebuilds
 * the labels. Most methods dereference m_InteractiveHeroDBData, so SetInteractiveHero must first
 * receive a non-null record.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// m_Self and the three-argument Create used in the static Create are not declared here, so they
/// come from the GeneralWnd&lt;InteractiveWnd&gt; base.
/// </summary>
public class InteractiveWnd : GeneralWnd<InteractiveWnd>
{
    public UISprite m_InteractiveHeroFace;
    public GameObject m_TouchHeadBtn;
    public GameObject m_GiveGiftBtn;
    public GameObject m_RuleBtn;
    public GameObject m_StoryReviewBtn;
    /// <summary>
    /// Start shows these titles only when GData.CheckCountry_CH() returns true.
    /// </summary>
    public UILabel[] m_LabelTitle;
    /// <summary>
    /// Needs at least six entries: indices 0 to 4 show iNumericalA to iNumericalE, and index 5
    /// shows the favorability percentage.
    /// </summary>
    public UILabel[] m_LabelStatus;
    public UILabel m_ProduceTime;
    /// <summary>
    /// Holds the last non-null record passed to SetInteractiveHero, which keeps the old one when
    /// given null.
    /// </summary>
    public DB_HERO_DATA m_InteractiveHeroDBData = null;
    //----------------------MOMO特效---------------------------
    public GameObject m_Momo;
    public GameObject m_Hand;
    public UISprite m_MomoBar;
    /// <summary>
    /// Its local y is set to the bar's fill rate times 170, so it rides from 0 up to 170 as the bar
    /// fills.
    /// </summary>
    public GameObject m_MomoBarPoint;
    public GameObject m_HandWorkBar;
    public UISprite m_TestSprite;
    /// <summary>
    /// When true, MomoHeadAni places and scales m_TestSprite to the touch rectangle so the area can
    /// be seen.
    /// </summary>
    public bool m_DebugMode = false;
    //---------------------------------------------------------
    [HideInInspector]
    public uint m_TempItemXID = 0;

    /// <summary>
    /// The hand's resting position, captured in SetInteractiveHero and restored on release or
    /// success.
    /// </summary>
    private Vector3 m_HandLoc;

	// Use this for initialization
	void Start ()
    {
        // onPress fires on both press and release, and MomoHeadOnPress branches on the state flag.
        UIEventListener.Get(m_TouchHeadBtn).onPress += MomoHeadOnPress;
        UIEventListener.Get(m_GiveGiftBtn).onClick += GiveGift;
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleShow;
        UIEventListener.Get(m_StoryReviewBtn).onClick += StoryReview;
        //a3.2运营屏蔽功能
        foreach (UILabel TempLabel in m_LabelTitle)
        {
            TempLabel.gameObject.SetActive(GData.CheckCountry_CH());
        }
	}

    //公共接口
    public static InteractiveWnd Create(Transform parentTrans, Vector3 localPos, TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA heroDBData)
    {
        // The base Create fills m_Self; the window is then activated, and ObjShow plays its sound
        // before the hero data is applied and the window is reparented.
        InteractiveWnd.Create("InteractiveWnd", "ResGUI/HeroWnd/", false);
        NGUITools.SetActive(m_Self.gameObject, true);
        m_Self.ObjShow(true);
        m_Self.SetInteractiveHero(heroDBData);
        m_Self.transform.parent = parentTrans;
        m_Self.transform.localPosition = localPos;

        return m_Self;
    }

    public void SetInteractiveHero(DB_HERO_DATA heroDBData)
    {
        // This overload always reloads the portrait.
        SetInteractiveHero(heroDBData, true);
    }

    public void SetInteractiveHero(DB_HERO_DATA heroDBData, bool reloadPic)
    {
        // A null argument reuses the stored record, so the labels can be refreshed without a new
        // record; if nothing was ever stored the method leaves the UI untouched.
        if (heroDBData != null)
        {
            m_InteractiveHeroDBData = heroDBData;
        }
        if (m_InteractiveHeroDBData == null)
            return;

		ProtoHero heroObj = new ProtoHero(m_InteractiveHeroDBData);

        if (reloadPic)
        {
            // heroObj is passed through as the callback argument so SetInteractiveHeroIcon can
            // read its group's centre offsets.
            m_InteractiveHeroFace.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(heroObj.uXID, heroObj.bAwakeSet), SetInteractiveHeroIcon, heroObj, false, false);
        }
        _HEROGROUPDATA_ heroGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroObj.XmlData.uPicid);
        // The touch area must hold exactly four numbers (x, y, width, height as MomoHeadAni reads
        // them); otherwise the rub effect and its bar are hidden.
        if (heroGroup.sTouchArea.Count() != 4)
        {
            m_Momo.SetActive(false);
            m_HandWorkBar.SetActive(false);
        }
        else
        {
            m_Momo.SetActive(true);
        }

        m_HandLoc = m_Hand.transform.localPosition;
        m_HandWorkBar.SetActive(false);

        //数据显示
        DB_HERO_FEELING feeling = new DB_HERO_FEELING();
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(heroObj.XmlData.uPicid))
        {
            feeling = GData.PlayerParams.m_HeroFeelings[heroObj.XmlData.uPicid];
        }
        // iFavorability is stored in tenths: 875 gives 87.5 and shows "87.5%", 5 shows "0.5%"
        // through the "#0.0" format, and exactly 1000 gives 100 and takes the colour tag.
        double dFavorabilityYoudu = ((double)feeling.iFavorability) / (double)10;
        // A stat of exactly 999 gets the NGUI colour tag [ff8080] prepended, so 999 shows as
        // "[ff8080]999" while 998 shows plainly.
        m_LabelStatus[0].text = feeling.iNumericalA == 999 ? "[ff8080]" + feeling.iNumericalA : feeling.iNumericalA.ToString();
        m_LabelStatus[1].text = feeling.iNumericalB == 999 ? "[ff8080]" + feeling.iNumericalB : feeling.iNumericalB.ToString();
        m_LabelStatus[2].text = feeling.iNumericalC == 999 ? "[ff8080]" + feeling.iNumericalC : feeling.iNumericalC.ToString();
        m_LabelStatus[3].text = feeling.iNumericalD == 999 ? "[ff8080]" + feeling.iNumericalD : feeling.iNumericalD.ToString();
        m_LabelStatus[4].text = feeling.iNumericalE == 999 ? "[ff8080]" + feeling.iNumericalE : feeling.iNumericalE.ToString();
        m_LabelStatus[5].text = dFavorabilityYoudu == 100 ? "[ff8080]" + dFavorabilityYoudu.ToString("#0.0") + "%" : dFavorabilityYoudu.ToString("#0.0") + "%";
        // Appends the count from GetInteractive(), the same value MomoHeadOnPress checks before
        // allowing a rub.
        m_ProduceTime.text = _STRINGDATA_.GetString((uint)Word.WORD_GUILD_GIVE_PRESENT) + GData.PlayerParams.GetInteractive();
    }

    private void SetInteractiveHeroIcon(object obj)
    {
        ProtoHero heroObj = obj as ProtoHero;
        if (heroObj != null)
        {
            m_InteractiveHeroFace.pivot = UIWidget.Pivot.TopLeft;
            // With a TopLeft pivot the sprite sits at (0, -525) shifted by the group centre; a
            // centre of (100, 50) puts it at (100, -475).
            m_InteractiveHeroFace.transform.localPosition = new Vector3(0, -525) + new Vector3(heroObj.GroupData.nCenterX, heroObj.GroupData.nCenterY);
        }
    }

    //购买好感度互动道具
    public void SetBuyInteractive()
    {
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)Item.ITEM_INTERACTIVE);
        // With no config for the interactive item, no prompt is shown.
        if (itemData == null)
            return;

        string TempStr = string.Format(_STRINGDATA_.GetString((uint)Word.WORD_GUILD_BUY_INTERACTIVE), itemData.pName);
        // Only the confirm button has a callback, ConfirmToBuyInteractive; declining does nothing.
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), TempStr, ConfirmToBuyInteractive, null);
    }

    void ConfirmToBuyInteractive()
    {
        //是否还有购买次数
        if (GData.PlayerParams.GetItemNum((uint)Item.ITEM_INTERACTIVE) <= 0)
        {
            // With none of ITEM_INTERACTIVE held, only an alert is shown and no packet is sent;
            // the request itself carries no item id or count.
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)Word.WORD_GUILD_BUY_NO_INTERACTIVE), null);
        }
        else
        {
			var packet = new C2M_BuyInteractiveTimes ();
			NetworkTask.PostPacket (packet);
        }
    }

    void GiveGift(GameObject go)
    {
        // Hands over the cached record without checking it for null.
        MainScreen.self.OpenGivePresentWnd(m_InteractiveHeroDBData);
    }

    void StoryReview(GameObject obj)
    {
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_InteractiveHeroDBData.uXID);
        _HEROGROUPDATA_ heroGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
        // A group with uHeroQuestID of 0 gets an alert instead of the review window.
        if (heroGroup.uHeroQuestID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString((uint)Word.WORD_GUILD_FEELING_STORY), null);
            return;
        }
        MainScreen.self.OpenFavorabilityStoryReviewWnd(m_InteractiveHeroDBData);
    }

    //MOMO特效------------------------------------
    public void OpenDialogBoxForMoMoHead(M2C_PrincessMaker resData)
    {
        // A fresh particle object is loaded on each call, parented beside the portrait at z 8 and
        // destroyed after 3 seconds.
        GameObject go = GData.dataLoadManager.LoadParticleObject("5504a");
        go.SetActive(true);
        go.transform.parent = m_InteractiveHeroFace.gameObject.transform.parent.transform;
        go.transform.localPosition = new Vector3(0, 0, 8);
        GameObject.Destroy(go, 3.0f);

        // Only fields that are non-zero in the response tint their label green, while the
        // favorability label is tinted whenever a response exists. Tags are prepended to the
        // current text, so repeated calls stack prefixes until CloseTalkWnd rebuilds the labels.
        if (resData != null)
        {
            if (resData.iNumericalA != 0)
            {
                m_LabelStatus[0].text = "[00ff00]" + m_LabelStatus[0].text;
            }
            if (resData.iNumericalB != 0)
            {
                m_LabelStatus[1].text = "[00ff00]" + m_LabelStatus[1].text;
            }
            if (resData.iNumericalC != 0)
            {
                m_LabelStatus[2].text = "[00ff00]" + m_LabelStatus[2].text;
            }
            if (resData.iNumericalD != 0)
            {
                m_LabelStatus[3].text = "[00ff00]" + m_LabelStatus[3].text;
            }
            if (resData.iNumericalE != 0)
            {
                m_LabelStatus[4].text = "[00ff00]" + m_LabelStatus[4].text;
            }
            m_LabelStatus[5].text = "[00ff00]" + m_LabelStatus[5].text;
        }
        // The talk window opens even when resData is null.
        MainScreen.self.OpenTalkWndByMoMoHead(m_InteractiveHeroDBData.uXID);
    }

    public void OpenDialogBoxForGift()
    {
        GameObject go = GData.dataLoadManager.LoadParticleObject("5504a");
        go.SetActive(true);
        go.transform.parent = m_InteractiveHeroFace.gameObject.transform.parent.transform;
        go.transform.localPosition = new Vector3(0, 0, 8);
        GameObject.Destroy(go, 3.0f);


        // The item's cType selects one of labels 0 to 4; other types tint only the favorability
        // label, and a missing item config tints nothing but still opens the talk window.
        _ITEMDATA_ temp = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_TempItemXID);
        if (temp != null)
        {
            switch (temp.cType)
            {
                case (byte)_ITEMDATA_.Type.HERO_GIFT_A:
                    m_LabelStatus[0].text = "[00ff00]" + m_LabelStatus[0].text;
                    break;
                case (byte)_ITEMDATA_.Type.HERO_GIFT_B:
                    m_LabelStatus[1].text = "[00ff00]" + m_LabelStatus[1].text;
                    break;
                case (byte)_ITEMDATA_.Type.HERO_GIFT_C:
                    m_LabelStatus[2].text = "[00ff00]" + m_LabelStatus[2].text;
                    break;
                case (byte)_ITEMDATA_.Type.HERO_GIFT_D:
                    m_LabelStatus[3].text = "[00ff00]" + m_LabelStatus[3].text;
                    break;
                case (byte)_ITEMDATA_.Type.HERO_GIFT_E:
                    m_LabelStatus[4].text = "[00ff00]" + m_LabelStatus[4].text;
                    break;
                default:
                    break;
            }
            m_LabelStatus[5].text = "[00ff00]" + m_LabelStatus[5].text;
        }
        MainScreen.self.OpenTalkWndByGift(m_InteractiveHeroDBData.uXID, m_TempItemXID);
    }

    public void CloseTalkWnd()
    {
        // Repeats the label fill from SetInteractiveHero, which also removes the green tags, but
        // it finds the pic id through _HERODATA_ instead of ProtoHero.
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_InteractiveHeroDBData.uXID);
        DB_HERO_FEELING feeling = new DB_HERO_FEELING();
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(heroData.uPicid))
        {
            feeling = GData.PlayerParams.m_HeroFeelings[heroData.uPicid];
        }
        double dFavorabilityYoudu = ((double)feeling.iFavorability) / (double)10;
        m_LabelStatus[0].text = feeling.iNumericalA == 999 ? "[ff8080]" + feeling.iNumericalA : feeling.iNumericalA.ToString();
        m_LabelStatus[1].text = feeling.iNumericalB == 999 ? "[ff8080]" + feeling.iNumericalB : feeling.iNumericalB.ToString();
        m_LabelStatus[2].text = feeling.iNumericalC == 999 ? "[ff8080]" + feeling.iNumericalC : feeling.iNumericalC.ToString();
        m_LabelStatus[3].text = feeling.iNumericalD == 999 ? "[ff8080]" + feeling.iNumericalD : feeling.iNumericalD.ToString();
        m_LabelStatus[4].text = feeling.iNumericalE == 999 ? "[ff8080]" + feeling.iNumericalE : feeling.iNumericalE.ToString();
        m_LabelStatus[5].text = dFavorabilityYoudu == 100 ? "[ff8080]" + dFavorabilityYoudu.ToString("#0.0") + "%" : dFavorabilityYoudu.ToString("#0.0") + "%";
    }

    //界面显示
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            // The sound plays on every show, even if the window was already active.
            GData.soundManager.PlayLvUpTake();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    //momo抚摸
    void MomoHeadOnPress(GameObject go, bool state)
    {
        if (state)
        {
            //购买
            if (GData.PlayerParams.GetInteractive() <= 0)
            {
                SetBuyInteractive();
            }
            else
            {
                if (m_Hand != null)
                {
                    m_Hand.gameObject.SetActive(true);
                }
                // Started by name so the string form of StopCoroutine on release or success can
                // stop it.
                StartCoroutine("MomoHeadAni");
            }
        }
        else
        {
            // Release restores the hand, stops the animation and hides the bar, whether or not the
            // coroutine was running.
            if (m_Hand != null)
                m_Hand.transform.localPosition = m_HandLoc;

            StopCoroutine("MomoHeadAni");
            m_HandWorkBar.gameObject.SetActive(false);
        }
    }

    IEnumerator MomoHeadAni()
    {
        // Maps screen pixels onto a 720x1280 layout centred at the origin: on a 1080x1920 screen
        // Xrate is 0.667, so mouse x 540 maps to 360 - 360 = 0 and mouse y 1920 maps to 1280 - 640
        // = 640.
        float Xrate = (float)720 / (float)Screen.width;
        float Yrate = (float)1280 / (float)Screen.height;

        float fNewPosX = 0;
        float fNewPosY = 0;
        float fOldPosX = 0;
        float fOldPosY = 0;

        // DateTime ticks are 100 ns, so Range is one second of accumulated rubbing time.
        long Range = 10000000;
        long lLastTime = 0;
        long lAllRange = 0;
        bool bFirst = true;

        //临时获取数据
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_InteractiveHeroDBData.uXID);
        _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
        int nPicX = heroGroupData.sTouchArea[0];
        int nPicY = heroGroupData.sTouchArea[1];
        int picW = heroGroupData.sTouchArea[2];
        int picH = heroGroupData.sTouchArea[3];
        if (m_DebugMode)
        {
            m_TestSprite.transform.localPosition = new Vector3(nPicX, nPicY, -100);
            m_TestSprite.transform.localScale = new Vector3(picW, picH, -1);
        }
        //临时结束
        float rightLine = nPicX + picW / 2;
	    float leftLine = nPicX - picW / 2;
	    float upLine = nPicY + picH / 2;
	    float downLine = nPicY - picH / 2;

        // Places the bar 12 units left of the rectangle and 88 below its centre.
        m_HandWorkBar.transform.localPosition = new Vector3(leftLine - 12, nPicY - 88, m_HandWorkBar.transform.localPosition.z);

        Vector3 pressPos = new Vector3(0f, 0f, 0f);

        while (true)
        {
            pressPos = Input.mousePosition;
            fNewPosX = pressPos.x * Xrate - 360;
            fNewPosY = pressPos.y * Yrate - 640;
            m_Hand.transform.localPosition = new Vector3(fNewPosX, fNewPosY, m_Hand.transform.localPosition.z);

            // Movement needs more than 1 unit of change on either axis since the last frame;
            // holding still inside the area counts as outside and drains the bar.
            bool bMove = Math.Abs(fNewPosX - fOldPosX) > 1 || Math.Abs(fNewPosY - fOldPosY) > 1;
            
            if (fNewPosX < rightLine && fNewPosX > leftLine && fNewPosY < upLine && fNewPosY > downLine && bMove)
            {
                // The rub sound starts only when the sound manager's PlayerList is empty.
                if (GData.soundManager.PlayerList.Count == 0)
                {
                    GData.soundManager.PlaySound("battle_buff08", "ResDATA/SOUND", true);
                }
                //第一次进入计算时机
                if (bFirst)
                {
                    lLastTime = System.DateTime.Now.Ticks;
                    m_HandWorkBar.SetActive(true);
                    bFirst = false;
                }
                //计算范围
                long lNewRange = System.DateTime.Now.Ticks - lLastTime;
                lAllRange += lNewRange;

                if (Range > lAllRange)
                {
                    // Half a second inside gives 5,000,000 ticks, a rate of 0.5, half fill and a
                    // point height of 85.
                    float rate = (float)lAllRange / Range;
                    m_MomoBar.fillAmount = rate;
                    m_MomoBarPoint.transform.localPosition = new Vector3(m_MomoBarPoint.transform.localPosition.x, rate * 170f, m_MomoBarPoint.transform.localPosition.z);
                }
                else
                {
                    MomoHeadSuccess();
                }
            }
            else
            {
                long lNewRange = System.DateTime.Now.Ticks - lLastTime;

                // Outside the area the total drains at 5% of elapsed time; 0.2 s (2,000,000 ticks)
                // removes 100,000. When 5% would exceed the total, only 5% of the remaining total
                // is removed, so lAllRange never goes negative. On the first pass, with lAllRange
                // at 0, nothing is removed.
                if (lNewRange * 0.05 > lAllRange)
                {
                    lNewRange = lAllRange;
                }

                lAllRange -= (long)(lNewRange * 0.05);
                float rate = (float)lAllRange / Range;
                m_MomoBar.fillAmount = rate;
                m_MomoBarPoint.transform.localPosition = new Vector3(m_MomoBarPoint.transform.localPosition.x, rate * 170f, m_MomoBarPoint.transform.localPosition.z);
                // Re-entering the area restarts timing through the bFirst branch.
                bFirst = true;
            }
            fOldPosX = fNewPosX;
            fOldPosY = fNewPosY;
            // Updated on every pass so each frame measures only its own elapsed time.
            lLastTime = System.DateTime.Now.Ticks;
            yield return null;
        }
    }

    void MomoHeadSuccess()
    {
        // Success resets the hand and bar the same way a release does, then sends the request only
        // if both the cached record and its hero config exist.
        GData.soundManager.PlaySound("battle_buff06", "ResDATA/SOUND", true);
        if (m_Hand != null)
            m_Hand.transform.localPosition = m_HandLoc;
        StopCoroutine("MomoHeadAni");
        m_HandWorkBar.gameObject.SetActive(false);

        if (m_InteractiveHeroDBData == null)
            return;

        _HERODATA_ theData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_InteractiveHeroDBData.uXID);
        if (theData == null)
            return;

        C2M_PrincessMaker request = new C2M_PrincessMaker();
        // The request carries the hero's pic id, the same key used for m_HeroFeelings, not its
        // uXID.
        request.uXID = theData.uPicid;
        request.bAction = (byte)C2M_PrincessMaker.TYPE.Head;
        NetworkTask.PostPacket(request);
    }

    void OnRuleShow(GameObject Obj)
    {
        // The rule popup is parented to this window rather than the main panel.
        GuildMoneyTreeRuleObj.Create(this.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString((uint)Word.WORD_GUILD_LIMIT1), string.Empty, _STRINGDATA_.GetString((uint)Word.WORD_GUILD_INTERACTIVE_RULE));
    }
}
