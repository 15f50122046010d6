/*
 * Runs the hero interaction screen: it shows the hero's favorability percentage, the remaining
 * interaction count, a map-mode toggle and an animated sprite of the hero. ObjShow(true) plays
 * background music and calls Init, which refreshes the labels and reapplies SetPrincess with the
 * stored hero. Each goto button's position in m_GotoBtns decides what it does. Index 0 runs
 * favorability checks and opens PrincessQuestWnd. The other indexes post C2M_PrincessMaker with an
 * action code, or offer to buy interactions when none remain. SetPrincess creates MapHeroObj once
 * and loads its sprite with ModifyHeroWaitObj as the callback, and that callback configures and
 * activates the animation.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class PrincessWnd : GeneralWnd<PrincessWnd>
{
    public UISprite m_ModeButtonPic;
    public UILabel m_ProduceTime;
    public UILabel m_ModeDisplay;
    public UILabel m_LikePoint;
    public UILabel m_LikePointTitle;
    /// <summary>
    /// Index 0 opens the quest window, and indexes 1 to 6 map to interaction actions in GotoWhere.
    /// </summary>
    public GameObject[] m_GotoBtns;
    public GameObject m_Location_Point;
    //交互
    public GameObject m_InterActiveBtn;
    public GameObject m_SelectModeBtn;
    public GameObject m_HelpBtn;
    public GameObject m_CanProduce;
    public Transform m_HeroPicTransform;//主角图片
    MapHeroObj m_MapHeroObj;                //主角
    DB_HERO_DATA m_PrincessDBData = null;   // 主角数据

    /// <summary>
    /// Map-mode flag; it starts on and is flipped by ChangeMode.
    /// </summary>
    bool bDisplay = true;
    void Start()
    {
        UIEventListener.Get(m_InterActiveBtn).onClick += GetInterActive;
        UIEventListener.Get(m_SelectModeBtn).onClick += ChangeMode;
        // Assigned with = rather than +=, so it replaces any handler already on the help button.
        UIEventListener.Get(m_HelpBtn).onClick = StartHelp;
        foreach (var item in m_GotoBtns)
        {
            UIEventListener.Get(item).onClick += GotoWhere;
        }
        // The favorability title is visible only when GData.CheckCountry_CH() returns true.
        m_LikePointTitle.gameObject.SetActive(GData.CheckCountry_CH());
    }
    public void Init()
    {
        m_Location_Point.SetActive(bDisplay);
        m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(188U) : _STRINGDATA_.GetString(189U);
        m_ProduceTime.text = _STRINGDATA_.GetString(8208U) + GData.PlayerParams.GetInteractive();
 
        if (m_PrincessDBData!=null)
        {
            SetPrincess(m_PrincessDBData);
        }
        // The produce indicator shows only while GetInteractive() is above 0.
        m_CanProduce.SetActive(GData.PlayerParams.GetInteractive() > 0);

    }
    /// <summary>
    /// 设置这个主角
    /// </summary>
    public void SetPrincess(DB_HERO_DATA heroDBData)
    {
        if (heroDBData == null)
        {
            if (m_MapHeroObj!=null)
            {
                DestroyImmediate(m_MapHeroObj.gameObject);
            }
            return;
        }
        m_PrincessDBData = heroDBData;
        ProtoHero dataHero = new ProtoHero(m_PrincessDBData);
        // Without a feeling entry, a default record is used, so favorability shows as 0.0%.
        DB_HERO_FEELING pf = new DB_HERO_FEELING();
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(dataHero.XmlData.uPicid))
        {
            pf = GData.PlayerParams.m_HeroFeelings[dataHero.XmlData.uPicid];
        }
        // Favorability is stored in tenths of a percent. Example: 755 gives "75.5%", and exactly
        // 1000 gives 100, which is prefixed with "[ff8080]".
        double likeParams = pf.iFavorability / 10.0;
        m_LikePoint.text = likeParams == 100 ? "[ff8080]" + likeParams.ToString("#0.0") + "%" : likeParams.ToString("#0.0") + "%";

        if (m_MapHeroObj == null)
        {
            m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
            m_MapHeroObj.transform.parent = m_HeroPicTransform;
            m_MapHeroObj.transform.localPosition = Vector3.zero;
            m_MapHeroObj.transform.eulerAngles = Vector3.zero;
            m_MapHeroObj.transform.localScale = Vector3.one;
            m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
                
        }
        // The sprite name is the SD pic ID plus "w-00". ModifyHeroWaitObj later sets the same ID
        // plus "w-" as the animation prefix.
        string name = GData.PlayerParams.GetCharaSDPicID(dataHero.uXID, dataHero.bAwakeSDSet) + "w-00";
        string path = GData.PlayerParams.GetCharaPath(dataHero.uXID, dataHero.bAwakeSDSet);
  
        m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(name, path, ModifyHeroWaitObj, m_MapHeroObj.gameObject,true);
    }
    /// <summary>
    /// 进入交互
    /// </summary>
    void GetInterActive(GameObject go)
    {
        // Any existing InteractiveWnd is destroyed first, this window is hidden, and the new
        // window is registered on the back-key chain after PRINCESS_WND.
        if (GeneralWnd<InteractiveWnd>.m_Self != null)
        {
            GeneralWnd<InteractiveWnd>.DestroyWnd();
        }
        this.ObjShow(false);
        InteractiveWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -200f), m_PrincessDBData);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PRINCESS_WND, BackKeys.BackBtnType.INTERACTIVE_WND);
        
    }
    /// <summary>
    /// 切换模式
    /// </summary>
    //地图模式
    //0	关
    //1	开	
    void ChangeMode(GameObject go)
    {
        // Toggles the location marker, the button icon ("on"/"off" in atlas "ui13") and the mode
        // text together.
        bDisplay = !bDisplay;
        m_Location_Point.SetActive(bDisplay);
        m_ModeButtonPic.LoadAndSetIconExbyAtlas(bDisplay ? "on" : "off", "ui13", true);
        m_ModeDisplay.text = bDisplay ? _STRINGDATA_.GetString(3811U) : _STRINGDATA_.GetString(3810U);
    }
    void StartHelp(GameObject obj)
    {
        NewHandWnd.ShowNewHand(104U);
    }

    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            // Init runs on every show, so the labels and the hero sprite refresh each time the
            // window opens.
            GData.soundManager.PlayBgm("03_shop_take01", "ResDATA/BGM", false);
            Init();
        }
        else
        {
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
    void GotoWhere(GameObject go)
    {
        if (m_PrincessDBData==null)
        {
            return;
        }
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_PrincessDBData.uXID);
        _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
        // For index 0 the checks run in order: a base quest ID of 0, then a missing feeling entry,
        // then a missing quest for base ID plus uTaskProgres, then too little favorability. Each
        // failure shows an alert and returns. Example: the quest needs 500 and the feeling holds
        // 420, so the alert shows 50.
        int index = Array.IndexOf(m_GotoBtns, go);
        _QUESTDATA_ questData;
        if (index == 0)
        {
            if (heroGroupData.uHeroQuestID == 0)
            {

                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(3839U), null, false);
                return;
            }
            if (!GData.PlayerParams.m_HeroFeelings.ContainsKey(heroData.uPicid))
            {
                questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(heroGroupData.uHeroQuestID);
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(3829U), questData.iFavorability / 10), null, false);
                return;
            }
            DB_HERO_FEELING pf = GData.PlayerParams.m_HeroFeelings[heroData.uPicid];
            questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(heroGroupData.uHeroQuestID + pf.uTaskProgres);
            if (questData == null)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(3841U), null, false);
                return;
            }
            if (questData.iFavorability > pf.iFavorability)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(3829U), questData.iFavorability / 10), null, false);
                return;
            }
            if (GeneralWnd<PrincessQuestWnd>.m_Self != null)
            {
                GeneralWnd<PrincessQuestWnd>.DestroyWnd();
            }
            PrincessQuestWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, -34f, -200f), m_PrincessDBData);
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PRINCESS_WND, BackKeys.BackBtnType.PRINCESS_QUEST_WND);

        }
        else
        {
            // Any action button with no interactions left opens the purchase prompt instead of
            // sending the action.
            if (GData.PlayerParams.GetInteractive() <= 0)
            {
                SetBuyInteractive();
                return;
            }

            C2M_PrincessMaker data = new C2M_PrincessMaker();
            // Button index to action code: 1→1, 2→2, 3→4, 4→5, 5→3, 6→6. Any other index leaves
            // bAction at its default. uXID is set to the hero's uPicid.
            switch (index)
            {
                case 1: data.bAction = 1; break;
                case 2: data.bAction = 2; break;
                case 3: data.bAction = 4; break;
                case 4: data.bAction = 5; break;
                case 5: data.bAction = 3; break;
                case 6: data.bAction = 6; break;
                default:
                    break;
            }
            data.uXID = heroData.uPicid;
            NetworkTask.PostPacket(data);
        }
    }

    /// <summary>
    /// 交互次数不足
    /// </summary>
    public void SetBuyInteractive()
    {

        // The prompt names item 1015U. If that item has no data, nothing is shown.
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(1015U);
        if (itemData == null)
        {
            return;
        }
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(3813U), itemData.pName), ConfirmToBuyInteractive, null);

    }
    void ConfirmToBuyInteractive()
    {
        // The purchase packet is sent only when the player owns at least one item 1015U; otherwise
        // an alert is shown.
        if (GData.PlayerParams.GetItemNum(1015U) <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(3828U), null, false);
        }
        else
        {
            NetworkTask.PostPacket(new C2M_BuyInteractiveTimes());
        }
    }
    public void setLikeAblilty(M2C_PrincessMaker mPMData, int[] iFeeling)
    {

        
        // The LikeAbilityWnd is parented to this window's parent and receives the server reply,
        // the current hero and the feeling array; it then joins the back-key chain.
        LikeAbilityWnd.Create("LikeAbilityWnd", "ResGUI/LikeAbilityWnd/");
        LikeAbilityWnd.m_Self.transform.parent = PrincessWnd.m_Self.transform.parent;
        LikeAbilityWnd.m_Self.setData(mPMData, m_PrincessDBData, iFeeling);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PRINCESS_WND, BackKeys.BackBtnType.PRINCESS_ANI_WND);

    }
    //动画加载完毕
    void ModifyHeroWaitObj(object obj)
    {
        // Runs after the sprite load. It names the wait animation frames by the "w-" prefix at 8
        // frames per second, looping. It sets y to -nOffsetY - 88 while keeping the sprite's x.
        // Example: nOffsetY 20 gives y = -108.
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_PrincessDBData.uXID);
        if (heroData == null)
        {
            return;
        }
        _HEROGROUPDATA_ heroDBData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
        if (heroDBData == null)
        {
            return;
        }
        if (heroDBData != null)
        {
            string waitPicName = GData.PlayerParams.GetCharaSDPicID(m_PrincessDBData.uXID, m_PrincessDBData.IsAwakeSDSet()) + "w-";
            m_MapHeroObj.m_UIAni.namePrefix = waitPicName;
            m_MapHeroObj.m_UIAni.framesPerSecond = 8;
            m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x, -heroDBData.nOffsetY - 88, 0);
            m_MapHeroObj.m_UIAni.loop = true;
            NGUITools.SetActive(m_MapHeroObj.gameObject, true);
        }
    }
}
