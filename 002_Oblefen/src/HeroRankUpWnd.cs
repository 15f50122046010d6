/*
 * Runs a hero rank-up panel: it shows one hero's current stats beside those of the hero it ranks
 * up into, the items the rank-up needs against what the player owns, and a button that sends the
 * rank-up request. SetRankUpHero fills the widgets from the hero's table data and records in
 * m_bItemPrepare whether every listed item is on hand. EnterRankUp checks the rank-up target, that
 * flag and a tutorial flag, then posts C2M_RankUp either at once or after a yes/no dialog.
 * AfterM2C_RankUp plays a timed coroutine animation and refills the panel with the hero it is
 * given, and m_bPlayAnim blocks new requests while that runs.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;

public class HeroRankUpWnd : GeneralWnd< HeroRankUpWnd >
{
    //-------------------------------------
    public UILabel m_RankUpHeroLv;
    /// <summary>
    /// Full-figure picture of the hero; its position is set in SetRankUpHeroStandIcon once the
    /// picture has loaded.
    /// </summary>
    public UISprite m_RankUpHeroStand;
    public UISprite m_HeroJob;
    public UIGrid m_NeedItemGrid;
    /// <summary>
    /// Per-slot arrays for the required items. SetRankUpHero indexes m_NeedItemBtn,
    /// m_NeedItemIconBg, m_LabelNeedNum and m_LabelOwnNum with the same index as m_NeedItemIcon, so
    /// they need at least as many entries as m_NeedItemIcon.
    /// </summary>
    public UIButton[] m_NeedItemBtn;
    public UISprite[] m_NeedItemIcon;
    public UISprite[] m_NeedItemIconBg;
    public UILabel[] m_LabelNeedNum;
    public UILabel[] m_LabelOwnNum;
    //-------------------------------------

    public GameObject m_AnimLightBall;
    /// <summary>
    /// Parent of the result texts shown during the rank-up animation; m_AnimText[0] slides in first
    /// and the rest pop in one at a time.
    /// </summary>
    public GameObject m_AnimTextParent;
    public GameObject[] m_AnimText;
    public UISprite[] m_AnimPic;
    public GameObject m_AnimBlack;
    //-------------------------------------

    public UILabel m_HeroName;
    /// <summary>
    /// Index 0 of each stat array shows the current hero and index 1 shows the rank-up result;
    /// SetUIOnTopRank hides index 1 when there is no next rank.
    /// </summary>
    public UILabel[] m_Hp;
    public UILabel[] m_Attack;
    public UILabel[] m_Defence;
    public UILabel[] m_Cost;
    public UISprite[] m_Rank;
    public UISprite[] m_InfoBG;
    public UISprite m_Arrow;
    public GameObject[] m_RankObj;
    public GameObject[] m_InfoObj;
    public UILabel[] m_InfoTitle;
    public UISprite[] m_LineDress;
    
    public UILabel m_LabelMoneyPrice;
    public UIImageButton m_MoneyRankUpBtn;

    //-------------------------------------
    public DB_HERO_DATA m_RankUpHeroDBData;
    private List<DB_HERO_DATA> m_HeroList;    
    //----------------------------
    public bool m_bItemPrepare = true;
    /// <summary>
    /// Materials listed here are destroyed in OnDisable.
    /// </summary>
    List<Material> m_MatToRemove = new List<Material>();
    //----------------------------
    
    void Start()
    {
        // Start runs once per component, so each handler is added exactly once.
        UIEventListener.Get(m_MoneyRankUpBtn.gameObject).onClick += EnterRankUp;
        
        foreach (UIButton onclick in m_NeedItemBtn)
        {
            UIEventListener.Get(onclick.gameObject).onClick += ClickItembyItemID;
        }

    }


    /// <summary>
    /// Set for the length of the rank-up animation; EnterRankUp, EnterRankUpYes and the coroutine
    /// itself return early while it is true, so requests cannot overlap an animation.
    /// </summary>
    public bool m_bPlayAnim = false;
    void OnDisable()
    {        
        // Null entries are skipped. The list is cleared afterwards so a later disable does not
        // call Destroy on the same materials again.
        foreach (Material material in m_MatToRemove)
        {
            if (material != null)
            {
                Destroy(material);
            }
        }
        m_MatToRemove.Clear();
    }
    //-------------------------------------------------

    public void Init(DB_HERO_DATA heroDBData)
    {
        // Clears the animation lock and hides the animation objects, so a panel that was hidden
        // mid-animation reopens in its idle state with the item grid showing.
        m_bPlayAnim = false;
        SetRankUpHero(heroDBData);
        m_NeedItemGrid.gameObject.SetActive(true);
        m_AnimTextParent.gameObject.SetActive(false);
        m_AnimLightBall.SetActive(false);
        m_AnimBlack.gameObject.SetActive(false);

        // The tutorial opens only when the first-rank-up flag check fails, no tutorial window is
        // already open and the country check returns false.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_HERO_RANK_UP) && NewHandWnd.m_Self == null && !GData.CheckCountry_CH())
        {
            NewHandWnd.ShowNewHand(12, null);
        }
    }

    /// <summary>
    /// Only the first hero in the list is used; a null or empty list returns and leaves the panel
    /// unchanged.
    /// </summary>
    void SetRankUpHero(List<DB_HERO_DATA> list)
    {
        if (list == null || list.Count == 0)
        {
            return;
        }
        
        SetRankUpHero(list[0]);
     }


    public void SetRankUpHero(DB_HERO_DATA heroDBData)
    {

        // A null hero blanks the panel and clears m_RankUpHeroDBData, so no hidden hero stays
        // the target of later requests.
        if (heroDBData == null)
        {
            m_RankUpHeroDBData = null;
            m_RankUpHeroStand.atlas = null;
            m_HeroJob.atlas = null;
            for (int i = 0; i < m_NeedItemIcon.Length; i++)
            {
                m_LabelOwnNum[i].text = string.Empty;
                m_LabelNeedNum[i].text = string.Empty;
                m_NeedItemIcon[i].atlas = null;
                // The background is reset here, and the button is disabled so a click on an empty
                // slot does nothing.
                m_NeedItemIconBg[i].spriteName = "bg_item_icon";
                m_NeedItemIconBg[i].LoadAndSetIconExbyAtlas("bg_item_icon","ui02");

                m_NeedItemBtn[i].enabled = false;
            }
            return;
        }
             
        m_RankUpHeroDBData = heroDBData;
        // Starts as true and is lowered by any slot whose owned count falls short; slots with no
        // item data leave it unchanged.
        m_bItemPrepare = true;

        ProtoHero protoHero = new ProtoHero(m_RankUpHeroDBData);
        // Format string 179 takes the hero's level as its only argument.
        m_RankUpHeroLv.text = string.Format(_STRINGDATA_.GetString(179), protoHero.nLevel);
        // Picks the job icon from the hero's attribute; any value other than 1, 2 or 3 leaves the
        // previous icon in place.
        switch (protoHero.XmlData.cAttrib)
        {
        case 1:
            m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R","ui_common01");
            break;
        case 2:
            m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G","ui_common01");
            break;
        case 3:
            m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B","ui_common01");
            break;
        }

        // The picture loads asynchronously; SetRankUpHeroStandIcon receives protoHero when it
        // finishes and positions the picture.
        m_RankUpHeroStand.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(protoHero.uXID, protoHero.bAwakeSet), SetRankUpHeroStandIcon, protoHero,false,false);
        
        // 升阶要求的道具表现
        for (int i = 0; i < m_NeedItemIcon.Length; i++)
        {
            // Item ID and needed count come from the hero's rank-up lists at the same index as the
            // UI slot.
            _ITEMDATA_ itemData = _GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(protoHero.XmlData.uRankUpItems[i]);

            // A slot whose item ID has no table entry is drawn as an empty grey slot with its
            // button off.
            if(itemData == null)
            {
                m_LabelOwnNum[i].text = string.Empty;
                m_LabelNeedNum[i].text = string.Empty;
                m_NeedItemIcon[i].atlas = null;
                m_NeedItemIconBg[i].LoadAndSetIconExbyAtlas("bg_item_icon","ui02");
                m_NeedItemIconBg[i].color = Color.gray;
                m_NeedItemBtn[i].enabled = false;
                continue;
            }

            m_NeedItemIcon[i].gameObject.SetActive(true);

            uint itemNum = GData.PlayerParams.GetItemNum(protoHero.XmlData.uRankUpItems[i]);
            m_LabelOwnNum[i].text = _STRINGDATA_.GetString(1137) + ":" + itemNum;
            m_LabelNeedNum[i].text = "X" + protoHero.XmlData.nRankUpItemNum[i];


            // Both branches enable the button so the item's drop window can open; only the label
            // colour and m_bItemPrepare differ. For example, owning 2 of 3 turns the label red and
            // sets m_bItemPrepare to false.
            if (itemNum >= protoHero.XmlData.nRankUpItemNum[i])
            {
                m_NeedItemIcon[i].LoadAndSetIconExbyItemIcon( itemData.pIcon,itemData.pPath);
                m_NeedItemIconBg[i].LoadAndSetIconExbyAtlas("bg_item_icon","ui02");

                m_NeedItemBtn[i].enabled = true;
                m_LabelOwnNum[i].color = new Color(0.65f, 0.57f, 0.19f);
            }
            else
            {
                m_NeedItemIcon[i].LoadAndSetIconExbyItemIcon( itemData.pIcon,itemData.pPath);
                m_NeedItemIconBg[i].LoadAndSetIconExbyAtlas("bg_item_icon","ui02");

                m_LabelOwnNum[i].color = Color.red;
                m_NeedItemBtn[i].enabled = true;
                m_bItemPrepare = false;
            }

            
        }


        // When the TEACH_HERO_RANK_UP check fails, the price shows 0 and EnterRankUp sends the
        // request without a confirmation dialog.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP))
        {
            m_LabelMoneyPrice.text = "0";
        }
        else
        {
            m_LabelMoneyPrice.text = _STRINGDATA_.GetString(101) + C2M_RankUp.COST_MONEY;
        }

        // Table entry for the hero this one ranks up into. Null means there is no next rank, so
        // every "next" value below repeats the current one and SetUIOnTopRank switches to the
        // single-column layout.
        _HERODATA_ data = _GAMEDATA_< uint, TELRELIN.GameData._HERODATA_>.GetData(protoHero.XmlData.uRankUp);
       
        m_HeroName.text = protoHero.XmlData.pName;
        // Stat at level = base + per-level rate × (level − 1), with the rate truncated to an int
        // first. Example: nHP 100, fHPRate 12.7, level 5 gives 100 + 12 × 4 = 148.
        m_Hp[0].text = (protoHero.XmlData.nHP + (int)(protoHero.XmlData.fHPRate) * (protoHero.nLevel - 1)).ToString();
        int maxHp = data == null? protoHero.XmlData.nHP + (int)(protoHero.XmlData.fHPRate) * (protoHero.nLevel-1) : data.nHP + (int)(data.fHPRate) * (protoHero.nLevel-1);
        m_Hp[1].text = maxHp.ToString();
        // The next-rank value is red when it is lower than the current one and green when it is
        // equal or higher.
        m_Hp[1].color = protoHero.XmlData.nHP + (int)(protoHero.XmlData.fHPRate) * (protoHero.nLevel - 1) > maxHp? Color.red : Color.green;

        m_Attack[0].text = (protoHero.XmlData.nATK + (int)(protoHero.XmlData.fATKRate) * (protoHero.nLevel - 1)).ToString();
        int maxAttack = data == null ? protoHero.XmlData.nATK + (int)(protoHero.XmlData.fATKRate) * (protoHero.nLevel-1) :data.nATK + (int)(data.fATKRate) * (protoHero.nLevel-1);
        m_Attack[1].text = maxAttack.ToString();
        m_Attack[1].color = protoHero.XmlData.nATK + (int)(protoHero.XmlData.fATKRate) * (protoHero.nLevel - 1) > maxAttack ? Color.red : Color.green;

        m_Defence[0].text = (protoHero.XmlData.nDEF + (int)(protoHero.XmlData.fDEFRate) * (protoHero.nLevel - 1)).ToString();
        int maxDefence = data == null ? protoHero.XmlData.nDEF + (int)(protoHero.XmlData.fDEFRate) * (protoHero.nLevel-1) : data.nDEF + (int)(data.fDEFRate) * (protoHero.nLevel-1);
        m_Defence[1].text = maxDefence.ToString();
        m_Defence[1].color = protoHero.XmlData.nDEF + (int)(protoHero.XmlData.fDEFRate) * (protoHero.nLevel - 1) > maxDefence ? Color.red : Color.green;

        
        // Cost is a flat table value and does not depend on level.
        m_Cost[0].text = ((int)(protoHero.XmlData.uCost)).ToString();
        int maxCost = data == null ? (int)(protoHero.XmlData.uCost) : (int)(data.uCost);
        m_Cost[1].text = maxCost.ToString();
        m_Cost[1].color = (int)(protoHero.XmlData.uCost) > maxCost? Color.red : Color.green;

        // The country check changes only the atlas of the current-rank icon; the next-rank icon
        // always comes from uHeroBall.
        if (GData.CheckCountry_TI())
        {
            m_Rank[0].LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(protoHero.XmlData.cRank,GData.GetCountryString()),"uiHeroBall");
            m_Rank[1].LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(data == null ? protoHero.XmlData.cRank : data.cRank, GData.GetCountryString()),"uiHeroBall");
        }
        else
        {
            m_Rank[0].LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(protoHero.XmlData.cRank,GData.GetCountryString()),"ui_common01");
            m_Rank[1].LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(data == null ? protoHero.XmlData.cRank : data.cRank, GData.GetCountryString()),"uiHeroBall");
        }

        if (data == null)
        {
            SetUIOnTopRank();
        }
    }

    void ChangeMat2(object obj)
    {
        // obj carries the slot index; Convert.ToInt32 accepts a boxed number or a numeric string.
        int index = System.Convert.ToInt32(obj);
        m_NeedItemIcon[index].ChangeGray();
      
    }

    void ChangeMat2_2(object obj)
    {
        int index = System.Convert.ToInt32(obj);
        m_NeedItemIconBg[index].ChangeGray();
        
    }
    void SetRankUpHeroStandIcon(object obj)
    {
        // obj is the ProtoHero passed to LoadAndSetIconExbyCharaPic; any other object is ignored.
        ProtoHero heroData = obj as ProtoHero;
        if (heroData != null)
        {
            // The offset is set while the pivot is TopLeft, and the pivot goes back to Center
            // after the face effect is attached.
            m_RankUpHeroStand.pivot = UIWidget.Pivot.TopLeft;
            // Example: with a group centre of (40, 300) the picture ends at (40, −225, 0).
            m_RankUpHeroStand.transform.localPosition = new Vector3(0, -525, 0)
                                                        + new Vector3(heroData.GroupData.nCenterX, heroData.GroupData.nCenterY, 0);

            HeroDetailWnd.SetFaceEffect(heroData.XmlData, m_RankUpHeroStand.transform.parent, new Vector3(0, -125, 0), true);
            m_RankUpHeroStand.pivot = UIWidget.Pivot.Center;
        }

        

    }

    void EnterRankUp(GameObject go)
    {
        if (m_RankUpHeroDBData == null)
        {
            return;
        }
        if (m_bPlayAnim)
        {
            return;
        }
        _HERODATA_ data = _GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(m_RankUpHeroDBData.uXID);
        // A hero with no rank-up target gets an alert whose callback runs PlayBack. This lookup
        // uses the table entry by uXID and does not check it for null.
        if (data.uRankUp == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform,new Vector3(0,0,-1500),_STRINGDATA_.GetString(1138),PlayBack);
            return;
        }
        else if (m_bItemPrepare == false)
        {
            AlertWnd.Create(GData.m_MainPanel.transform,new Vector3(0,0,-1500),_STRINGDATA_.GetString(1139));
            return;
        }

        // The confirmation dialog is only reached when the TEACH_HERO_RANK_UP check passes;
        // otherwise the request goes straight out.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP))
        {
            EnterRankUpYes();
        }
        else
        {
            string msg = string.Empty;
            // The dialog text changes depending on whether the player owns item 1003, using the
            // item's name and the owned count.
            string name = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1003).pName;
            DB_ITEM_DATA itemData = GData.PlayerParams.FindItem(1003);
            string strFishOilMsg = string.Empty;  //鱼油确认
            string strMsg = string.Empty; //消耗确认
            if (GData.CheckCountry_JP())
            {
                // The Japanese branch passes the currency string before the amount, so the same
                // format string 2001 gets its arguments in a different order.
                strMsg = string.Format(_STRINGDATA_.GetString(2001), _STRINGDATA_.GetString(101), C2M_RankUp.COST_MONEY, _STRINGDATA_.GetString(1109));
            }
            else
            {
                strMsg = string.Format(_STRINGDATA_.GetString(2001), C2M_RankUp.COST_MONEY, _STRINGDATA_.GetString(101), _STRINGDATA_.GetString(1109));
            }

            // Without item 1003 in the bag, or with a count of zero, the plain cost message is
            // used.
            if (itemData == null || itemData.uNum == 0)
            {
                msg = strMsg;
            }
            else
            {
                strFishOilMsg = string.Format(_STRINGDATA_.GetString(2003), _STRINGDATA_.GetString(1109), name, string.Empty) + "\n" + 
                    string.Format(_STRINGDATA_.GetString(5499), name, itemData.uNum.ToString()) + "\n" + _STRINGDATA_.GetString(4930);
                msg = strFishOilMsg;
            }

            // EnterRankUpYes runs only when the player accepts; declining does nothing.
            AlertYesNo.Create(this.transform, new Vector3(0,0, -1300),msg, EnterRankUpYes, null, string.Empty, string.Empty, false,false,false,false);
        }
        
    }
    void PlayBack()
    {
        BackKeys.self.PlayBack();
    }
    
    void EnterRankUpYes()
    {
        // These checks run again because the dialog can be answered after the panel was cleared or
        // an animation started.
        if (m_RankUpHeroDBData == null)
        {
            return;
        }
        if (m_bPlayAnim)
        {
            return;
        }
        
        C2M_RankUp packet = new C2M_RankUp();
        // The request names the hero only by its unique ID.
        packet.lRankUpHeroUID = m_RankUpHeroDBData.lUniqID;
        NetworkTask.PostPacket(packet);

    }
    void EnterBlessRankUpYes()
    {
        if (m_RankUpHeroDBData == null)
        {
            return;
        }
        if (m_bPlayAnim)
        {
            return;
        }
        
        C2M_BlessRankUp packet = new C2M_BlessRankUp();
        packet.lRankUpHeroUID = m_RankUpHeroDBData.lUniqID;
        // Unlike C2M_RankUp, this request also carries a money amount.
        packet.nCostMoney = 251;
        NetworkTask.PostPacket(packet);
    }

    public DB_HERO_DATA GetRankUpHeroData()
    {
        return m_RankUpHeroDBData;
    }

    public void AfterM2C_RankUp(DB_HERO_DATA RankUpHero)
    {
        // The animation runs as a coroutine on this component, so it stops if the object is
        // deactivated midway and m_bPlayAnim stays true until Init clears it.
        StartCoroutine(AfterM2C_RankUpCo(RankUpHero));
    }

    IEnumerator AfterM2C_RankUpCo(DB_HERO_DATA RankUpHero)
    {
        // A null hero or an animation already in progress ends the coroutine without changing the
        // panel.
        if (RankUpHero == null)
        {
            yield break;
        }
        if (m_bPlayAnim)
        {
            yield break;
        }
        m_bPlayAnim = true;

        m_AnimTextParent.gameObject.SetActive(false);
        m_AnimLightBall.SetActive(false);
        m_AnimBlack.gameObject.SetActive(true);

        float fStartTime = Time.time;
        float fPlayTime = 0.3f;
        // Each phase repeats the same pattern: the fraction of elapsed time over the phase length
        // drives a Lerp every frame until the phase time has passed. Here the black cover slides
        // in world space from x = 1024 to x = 0 over 0.3 s.
        while (fStartTime + fPlayTime > Time.time)
        {
            float fPercent = (Time.time - fStartTime) / fPlayTime;
            m_AnimBlack.transform.position = Vector3.Lerp(new Vector3(1024,0,-109),new Vector3(0,0,-109), fPercent);
            yield return new WaitForEndOfFrame();
        }

        //changecolor
        foreach (UISprite ico in m_NeedItemIconBg)
        {
            ico.spriteName = "bg_item_icon_p";
        }

        // The item buttons slide from their grid cells to one point over 0.2 s. Example: with
        // cellWidth 100, slot 2 moves from (200, 0, −3) toward (73, 0, −3).
        fStartTime = Time.time;
        fPlayTime = 0.2f;
        Vector3 v3Goal = new Vector3(73, 0,-3);
        while (fStartTime + fPlayTime > Time.time)
        {
            float fPercent = (Time.time - fStartTime) / fPlayTime;
            for (int i = 0; i < m_NeedItemBtn.Length; ++i)
            {
                m_NeedItemBtn[i].transform.localPosition = Vector3.Lerp(new Vector3(m_NeedItemGrid.cellWidth * i,0 ,-3), v3Goal, fPercent);
            }
            yield return new WaitForEndOfFrame();
        }

        // The light ball appears on the first item button at double scale and shrinks to half
        // scale over 0.2 s.
        m_AnimLightBall.transform.localScale = new Vector3(2, 2, 1);
        m_AnimLightBall.transform.position = m_NeedItemBtn[0].transform.position;
        m_AnimLightBall.SetActive(true);

        fStartTime = Time.time;
        fPlayTime = 0.2f;
        while (fStartTime + fPlayTime > Time.time)
        {
            float fPercent = (Time.time - fStartTime) / fPlayTime;
            m_AnimLightBall.transform.localScale = Vector3.Lerp(new Vector3(2, 2, 1), new Vector3(0.5f, 0.5f, 1), fPercent);
            yield return null;
        }
        m_AnimLightBall.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        m_AnimTextParent.gameObject.SetActive(true);
        foreach(GameObject go in m_AnimText)
        {
            go.SetActive(false);
        }
        m_AnimText[0].SetActive(true);
        // The text sits far off to the right until its tween starts after a 0.2 s delay, then
        // moves from (750, 132, 0) to (50, 132, 0) in 0.2 s.
        m_AnimText[0].transform.localPosition = new Vector3(7050, 132, 0);
        TweenPosition TP_AnimText0 = m_AnimText[0].gameObject.AddComponent<TweenPosition>();
        TP_AnimText0.to = new Vector3(50, 132, 0);
        TP_AnimText0.from = TP_AnimText0.to + new Vector3(700,	0,	0);
        TP_AnimText0.duration = 0.2f;
        TP_AnimText0.delay = 0.2f;
        GData.soundManager.PlaySound("purified_success", "ResDATA/SOUND");
        // The item grid is hidden here and shown again at the end, after the buttons have been
        // moved away from their cells.
        m_NeedItemGrid.gameObject.SetActive(false);

        fStartTime = Time.time;
        fPlayTime = 0.3f;

        v3Goal = new Vector3(-250, 80, -30);
        Vector3 v3Start = m_AnimLightBall.transform.position;
        while (fStartTime + fPlayTime > Time.time)
        {
            float fPercent = (Time.time - fStartTime) / fPlayTime;
            m_AnimLightBall.transform.localPosition = Vector3.Lerp(v3Start, v3Goal, fPercent);
            yield return new WaitForEndOfFrame();
        }

        m_AnimLightBall.transform.localScale = new Vector3(2, 2, 1);

        m_AnimLightBall.gameObject.SetActive(false);

        // The panel is refilled with the returned hero while the result texts play, so the stats
        // change behind them.
        SetRankUpHero(RankUpHero);
        yield return new WaitForSeconds(0.3f);


        // From index 1 on, each text is shown and gets new position, scale and alpha tweens: it
        // shrinks from ×10 to ×1 and fades from 0.5 to 1 in 0.2 s, with one text starting every
        // 0.5 s. Tweens are added again on every run.
        for (int i = 1; i < m_AnimText.Length; ++i)
        {
            m_AnimText[i].SetActive(true);
            TweenPosition TP_AnimText = m_AnimText[i].gameObject.AddComponent<TweenPosition>();
            TP_AnimText.duration = 0.2f;
            TweenScale TS_AnimText = m_AnimText[i].gameObject.AddComponent<TweenScale>();
            TS_AnimText.from = new Vector3(10, 10, 1);
            TS_AnimText.to = Vector3.one;
            TS_AnimText.duration = 0.2f;
            TweenAlpha TA_AnimText = m_AnimText[i].gameObject.AddComponent<TweenAlpha>();
            TA_AnimText.from = 0.5f;
            TA_AnimText.to = 1.0f;
            TA_AnimText.duration = 0.2f;

            // Text 1 comes in from the left, text 2 only along z, and text 3 from the right; any
            // further index keeps the tween's default positions.
            if (i == 1)
            {
                TP_AnimText.to = new Vector3(-5, 180, -1);
                TP_AnimText.from = TP_AnimText.to + new Vector3(-600, 0, -200);
            }
            else if (i == 2)
            {
                TP_AnimText.to = new Vector3(106, 178, -1);
                TP_AnimText.from = TP_AnimText.to + new Vector3(0, 0, -200);
            }
            else if (i == 3)
            {
                TP_AnimText.to = new Vector3(223, 174, -1);
                TP_AnimText.from = TP_AnimText.to + new Vector3(600, 0, -200);
            }

            yield return new WaitForSeconds(0.5f);
        }


        yield return new WaitForSeconds(0.5f);

        m_NeedItemGrid.gameObject.SetActive(true);
        // Reposition puts the buttons moved by the slide back into their grid cells.
        m_NeedItemGrid.Reposition();
        //changecolor
        foreach (UISprite ico in m_NeedItemIconBg)
        {
            ico.spriteName = "bg_item_icon";
        }

        m_AnimTextParent.gameObject.SetActive(false);
        m_AnimBlack.gameObject.SetActive(false);
        // Called a second time once the grid and item backgrounds are restored, so the slots show
        // the new hero's requirements in the normal layout before the lock is released.
        SetRankUpHero(RankUpHero);

        m_bPlayAnim = false;



    }


    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            GData.soundManager.PlayLvUpTake();
            

            // Showing the panel always clears it through Init(null); a hero must be set afterwards
            // through SetRankUpHero.
            Init(null);
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    void ClickItembyItemID(GameObject go)
    {
        UIButton btn = go.GetComponent<UIButton>();
        // Maps the clicked button back to its slot index, which is also the index into the hero's
        // rank-up item list. A button not in m_NeedItemBtn gives −1.
        ClickItem(System.Array.IndexOf<UIButton>(m_NeedItemBtn, btn));
    }
    void ClickItem(int index)
    {
        // Uses the hero currently stored in m_RankUpHeroDBData without checking it for null.
        ProtoHero protoHero = new ProtoHero(m_RankUpHeroDBData);
        MainScreen.self.OpenItemDropWnd(_GAMEDATA_<uint, _ITEMDATA_>.GetData(protoHero.XmlData.uRankUpItems[index]));
    }

    /// <summary>
    /// Places the face effect on the stand picture's parent again, at the same offset
    /// SetRankUpHeroStandIcon uses.
    /// </summary>
    public void ResetParticle()
    {
        ProtoHero protoHero = new ProtoHero(m_RankUpHeroDBData);
        HeroDetailWnd.SetFaceEffect(protoHero.XmlData, m_RankUpHeroStand.transform.parent, new Vector3(0, -125, 0), true);
    }

    /// <summary>
    /// Refreshes only the owned counts and their colours; icons, buttons and m_bItemPrepare keep
    /// the values from the last SetRankUpHero call, so EnterRankUp still gates on those.
    /// </summary>
    public void UpdateItemNum()
    {
        ProtoHero protoHero = new ProtoHero(m_RankUpHeroDBData);
        for (int i = 0; i < m_NeedItemIcon.Length; i++)
        {
            uint itemNum = GData.PlayerParams.GetItemNum(protoHero.XmlData.uRankUpItems[i]);
            m_LabelOwnNum[i].text = _STRINGDATA_.GetString(1137) + ":" + itemNum;
            if (itemNum >= protoHero.XmlData.nRankUpItemNum[i])
            {
                m_LabelOwnNum[i].color = new Color(0.65f, 0.57f, 0.19f);
            }
            else
            {
                m_LabelOwnNum[i].color = Color.red;
            }
        }
    }

    /// <summary>
    /// Switches to the single-column layout used when there is no next rank: the arrow and every
    /// index-1 widget are hidden, and the remaining column is widened and moved over.
    /// </summary>
    void SetUIOnTopRank()
    {
        m_Arrow.gameObject.SetActive(false);
        // Only x and y are replaced; z keeps its current value so the draw depth is unchanged.
        m_RankObj[0].transform.localPosition = new Vector3(22, -5, m_RankObj[0].transform.localPosition.z);
        m_RankObj[1].SetActive(false);

        foreach (UISprite line in m_LineDress)
        {
            line.LoadAndSetIconExbyAtlas("rank_up_info_dress", "ui11");
            // The decoration lines are stretched to 460 wide, with y and z scale kept.
            line.gameObject.transform.localScale = new Vector3(460, line.gameObject.transform.localScale.y, line.gameObject.transform.localScale.z);
        }
        foreach (UISprite bg in m_InfoBG)
        {
            bg.LoadAndSetIconExbyAtlas("rank_up_info_dress_bg", "ui11");
            bg.gameObject.transform.localScale = new Vector3(350, 57, bg.gameObject.transform.localScale.z);
        }
    
        foreach (UILabel title in m_InfoTitle)
        {
            title.gameObject.transform.localPosition = new Vector3(-120, -17, title.gameObject.transform.localPosition.z);
        }

        // Index 0 is the current-value column, which moves to x = 20; index 1 is the next-rank
        // column, which is turned off.
        for (int i = 0; i < 2; i++)
        {
            if (i == 0)
            {
                m_Hp[i].gameObject.transform.localPosition = new Vector3(20, -17, m_Hp[i].gameObject.transform.localPosition.z);
                m_Attack[i].gameObject.transform.localPosition = new Vector3(20, -17, m_Hp[i].gameObject.transform.localPosition.z);
                m_Defence[i].gameObject.transform.localPosition = new Vector3(20, -17, m_Hp[i].gameObject.transform.localPosition.z);
                m_Cost[i].gameObject.transform.localPosition = new Vector3(20, -17, m_Hp[i].gameObject.transform.localPosition.z);
            }
            else if ( i == 1)
            {
                m_Rank[i].gameObject.SetActive(false);
                m_Hp[i].gameObject.SetActive(false);
                m_Attack[i].gameObject.SetActive(false);
                m_Defence[i].gameObject.SetActive(false);
                m_Cost[i].gameObject.SetActive(false);
            }
        }

        foreach (GameObject go in m_InfoObj)
        {                       
            go.transform.localPosition = new Vector3(80, go.transform.localPosition.y, go.transform.localPosition.z);
        }
    }
}
