/*
 * Shows the combine panel for the item and hero already chosen in the CombineWnd singleton. It
 * reads the shared state held there: the item, chosen hero, moon-rabbit hero, limit flag and the
 * one/ten flags. It then fills labels, sprites and a grid of material tiles from game data tables,
 * and sends button clicks back to CombineWnd. Start wires the click handlers once and loads the
 * moon-rabbit sprite. UpdateHero and UpdateItemData are the public refresh calls and need
 * CombineWnd's IDs set first. A tile click opens the AfterChoiceItemData popup, and the combine
 * buttons call CombineYes with 1 or 10 after checking the limit and hero conditions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.GameData;
using Newtonsoft.Json;

/// <summary>
/// Singleton window that other code reaches through GeneralWnd&lt;AfterChoice&gt;.m_Self, as
/// AfterChoiceItemData does to hide m_ItemData.
/// </summary>
public class AfterChoice : GeneralWnd<AfterChoice>
{
    
    public UISprite m_PicChoiceHero;
    public UISpriteAnimation m_AniChoiceHero;
    public CombineItemObj m_Target;
    public GameObject m_ChoiceHeroObj;
    public GameObject m_CloadChoiceHero;
    
    public UISprite m_PicMoonRabbit;
    public UISprite m_Btn1;
    public UISprite m_Btn10;
    public UISpriteAnimation m_AniMoonRabbit;
    public GameObject m_HeroMoonRabbit;
    public UISprite m_Icon;
    public GameObject m_ItemObj;
    public UILabel[] m_LabelStatus;
    public UILabel m_ItemComment;
    public UILabel m_Dialog;
    public UIGrid m_Grid;
    public GameObject m_CharInfo;
    public GameObject m_BtnInfo;
    public GameObject m_BtnChoice;
    /// <summary>
    /// Mirrors whether m_CharInfo is shown; only OnInforShow flips it.
    /// </summary>
    bool m_ShowHeroInfo = false;
    public UILabel m_CombineOdds;
    public GameObject m_RuleBtn;
    public GameObject m_ItemData;
    public UILabel m_CostTotal;
    public UILabel m_CostTotal10;
    public UILabel m_LimitHeroName;
    public UILabel m_AppointHeroName;
    public GameObject m_CombineOne;
    public GameObject m_CombineTen;
    public GameObject m_BtnArea;
    /// <summary>
    /// Combine table row for CombineWnd's m_ChoiceItemID, stored by UpdateItemData and read through
    /// the rest of that method.
    /// </summary>
    _COMBINEDATA_ m_CombineItemData;
    /// <summary>
    /// Selects which dialog string UpdateItemData shows; AFTERCHOICE also requires a chosen hero
    /// before the panel is filled further.
    /// </summary>
    public enum ChoiceType
    {
        CHOICEHERO = 0,     //选择角色
        AFTERCHOICE,        //合成选择
    };
    public ChoiceType m_ChoiceType = ChoiceType.CHOICEHERO;

    /// <summary>
    /// IDs of the non-zero materials placed in the grid, emptied by ClearItemObjList at the start
    /// of each UpdateItemData.
    /// </summary>
    public List<uint> m_ItemObjList = new List<uint>();                         //有几个素材

    public UISprite m_BallPic;


    // 合成目标素材
    public List<CombineItemObj> m_CombineItemObjList = new List<CombineItemObj>();
    /// <summary>
    /// If no item is chosen, an alert is shown and no handler is attached, so every button on this
    /// panel stays inert.
    /// </summary>
    void Start()
    {

        if (GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0,0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8707), null);
            return;
        }

        m_CharInfo.SetActive(false);
        // Looks up the hero group row for the moon-rabbit ID, then the hero row through its
        // uHeroXID; a null result from either lookup stops setup before any handler is wired.
        var mercdata = TELRELIN.GameData._GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(GeneralWnd<CombineWnd>.m_Self.m_MoonRabbitID);
        var xdata = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(mercdata.uHeroXID);
        if (mercdata == null || xdata == null)
            return;

        // The group ID is stored as the object name so SetPicActive2 can parse it back with
        // Convert.ToUInt32 and find the group row.
        m_PicMoonRabbit.gameObject.name = GeneralWnd<CombineWnd>.m_Self.m_MoonRabbitID.ToString();
        string sdid = GData.PlayerParams.GetCharaSDPicID(mercdata.uHeroXID);
        string spath = GData.PlayerParams.GetCharaPath(mercdata.uHeroXID);
        // Loads the first frame, the SD pic ID plus "w-00", from a folder under ResDATA/MERC_PIC;
        // SetPicActive2 runs as the load callback and receives this sprite.
        m_PicMoonRabbit.LoadAndSetIconEx(sdid + "w-00",spath,"ResDATA/MERC_PIC/"+spath+"/", new WWWResLoader.LoadResBack(SetPicActive2),m_PicMoonRabbit,true);
        m_AniMoonRabbit.enabled = true;
        
        m_HeroMoonRabbit.SetActive(true);
        m_ItemData.SetActive(false);

        // Handlers are added with +=; Unity calls Start once per component, so each is attached
        // once.
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleShow;

        UIEventListener.Get(m_BtnChoice.gameObject).onClick += BackToChoiceHero;
        UIEventListener.Get(m_CombineOne.gameObject).onClick += CombineOne;
        UIEventListener.Get(m_CombineTen.gameObject).onClick += CombineTen;
        UIEventListener.Get(m_BtnInfo.gameObject).onClick += OnInforShow;
        UIEventListener.Get(m_CloadChoiceHero.gameObject).onClick += ChangeView;

        UIEventListener.Get(m_ItemObj.gameObject).onClick += BackToChoiceItem;
    }

    /// <summary>
    /// Re-enables both combine flags before switching CombineWnd to the item view. It then
    /// registers the same back-key pair that ChangeView uses.
    /// </summary>
    private void BackToChoiceItem(GameObject obj)
    {

        GeneralWnd<CombineWnd>.m_Self.m_CanDoTen = true;
        GeneralWnd<CombineWnd>.m_Self.m_CanDoOne = true;
        GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.ITEMVIEW);
        var s = MainScreen.self.m_BackKeys;
        s.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINEHEROVIEW);

    }

    /// <summary>
    /// Tapping the hero cloud switches CombineWnd to the hero view and registers a back-key pair so
    /// the back button can return to this panel.
    /// </summary>
    private void ChangeView(GameObject obj)
    {
        GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.HEROVIEW);

        var s = MainScreen.self.m_BackKeys;
        s.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINEHEROVIEW);

    }

    /// <summary>
    /// Decision table when m_CanDoOne is true: with a limit item, CombineYes(1) runs only if
    /// IsLogHeroPicID accepts m_ChoiceHeroID, otherwise alert 8617; without a limit item, it
    /// combines directly. When the flag is false, alert 8648 is shown, except for a limit item
    /// whose hero check fails, which gets 8617. Example: limit item, flag true, check false gives
    /// alert 8617 and no combine.
    /// </summary>
    void CombineOne(GameObject obj)
    {
        if (GeneralWnd<CombineWnd>.m_Self.m_CanDoOne)
        {
            //组合扭蛋有基本条件
            if (GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
            {
                if (GData.PlayerParams.IsLogHeroPicID(GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID))
                {
                    GeneralWnd<CombineWnd>.m_Self.CombineYes(1);
                }
                else
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8617));
                }
            }
            else
            {
                GeneralWnd<CombineWnd>.m_Self.CombineYes(1);
            }
        }
        else
        {

            if (GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
            {
                //有角色没点素材
                if (GData.PlayerParams.IsLogHeroPicID(GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID))
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8648));
                }
                else
                {
                    //没角色没点素材
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8617));
                }
            }
            else
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8648));
            }
        }
    }

    /// <summary>
    /// Same decision table as CombineOne, but it reads m_CanDoTen and passes 10 to CombineYes.
    /// </summary>
    void CombineTen(GameObject obj)
    {

        if (GeneralWnd<CombineWnd>.m_Self.m_CanDoTen)
        {
            //组合扭蛋有基本条件
            if (GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
            {
                if (GData.PlayerParams.IsLogHeroPicID(GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID))
                {
                    GeneralWnd<CombineWnd>.m_Self.CombineYes(10);
                }
                else
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8617));
                }
            }
            else
            {
                GeneralWnd<CombineWnd>.m_Self.CombineYes(10);
            }
        }
        else
        {
            if (GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
            {
                //有角色没点素材
                if (GData.PlayerParams.IsLogHeroPicID(GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID))
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8648));
                }
                else
                {
                    //没角色没点素材
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8617));
                }
            }
            else
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8648));
            }
        }
    }

    void OnRuleShow(GameObject obj)
    {
        GeneralWnd<CombineWnd>.m_Self.OpenRuleWnd();
    }

    /// <summary>
    /// Drops the selected tile and the material ID list; the tile objects themselves are destroyed
    /// in UpdateItemData.
    /// </summary>
    void ClearItemObjList()
    {
        m_Target = null;
        m_ItemObjList.Clear();
    }

    /// <summary>
    /// Load callback for the chosen-hero sprite. It parses the group ID from the object name and
    /// sets the animation prefix to uSDPicID plus "w-", so the frames follow the "w-00" frame just
    /// loaded. It then runs the animation at 8 fps in a loop at x 90. It differs from SetPicActive2
    /// only in that x position.
    /// </summary>
    void SetPicActive(object obj){
        UISprite p = obj as UISprite;
        UISpriteAnimation ani = p.gameObject.GetComponent<UISpriteAnimation>();
        if (obj == null)
        {
            return;
        }
        TELRELIN.GameData._HEROGROUPDATA_ mercdata = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(p.gameObject.name));
        ani.namePrefix = mercdata.uSDPicID + "w-";
        ani.framesPerSecond = 8;
        ani.transform.localPosition = new Vector3(90, -394, 0);
        ani.loop = true;
        NGUITools.SetActive(ani.gameObject,true);
    }

    /// <summary>
    /// Load callback for the moon-rabbit sprite, placed at x 554 instead of 90.
    /// </summary>
    void SetPicActive2(object obj)
    {
        UISprite p = obj as UISprite;
        UISpriteAnimation ani = p.gameObject.GetComponent<UISpriteAnimation>();
        if (obj == null)
        {
            return;
        }
        TELRELIN.GameData._HEROGROUPDATA_ mercdata = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(p.gameObject.name));
        ani.namePrefix = mercdata.uSDPicID + "w-";
        ani.framesPerSecond = 8;
        ani.transform.localPosition = new Vector3(554, -394, 0);
        ani.loop = true;
        NGUITools.SetActive(ani.gameObject,true);
    }


    /// <summary>
    /// Hides the info panel and CombineWnd's m_CombineAfterChoice object, then switches to the hero
    /// view. Only the back-key target depends on m_LimitItem: COMBINELIMITHEROVIEW when it is set,
    /// COMBINECHOICEHERO when it is not.
    /// </summary>
    void BackToChoiceHero(GameObject obj)
    {
        //返回选择角色页面

        m_CharInfo.SetActive(false);
        GeneralWnd<CombineWnd>.m_Self.m_CombineAfterChoice.SetActive(false);
        if (GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
        {
            GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.HEROVIEW);

            var s = MainScreen.self.m_BackKeys;
            s.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINELIMITHEROVIEW);
        }
        if (!GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
        {
            GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.HEROVIEW);

            var s = MainScreen.self.m_BackKeys;
            s.AddWnd(BackKeys.BackBtnType.COMBINEAFTERCHOICE, BackKeys.BackBtnType.COMBINECHOICEHERO);
        }
    }

    /// <summary>
    /// Toggles the hero info panel and keeps m_ShowHeroInfo in step with it.
    /// </summary>
    void OnInforShow(GameObject obj)
    {
        if (!m_ShowHeroInfo)
        {
            m_CharInfo.SetActive(true);
            m_ShowHeroInfo = true;
        }
        else
        {
            m_CharInfo.SetActive(false);
            m_ShowHeroInfo = false;
        }
    }

    /// <summary>
    /// Refreshes the chosen-hero side: it loads the hero's sprite with SetPicActive as the callback
    /// and fills six status labels from the player's hero feeling records. m_LabelStatus therefore
    /// needs at least six entries. A hero ID of 0 shows an alert and changes nothing.
    /// </summary>
    public void UpdateHero()
    {

        if (GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0,0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8707), null);
            return;
        }

        var mercdata = TELRELIN.GameData._GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID);
        var xdata = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(mercdata.uHeroXID);
        if (mercdata == null || xdata == null)
            return;

        // Same name-as-ID scheme as in Start, read back by SetPicActive.
        m_PicChoiceHero.gameObject.name = GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID.ToString();
        string sdid =  GData.PlayerParams.GetCharaSDPicID(mercdata.uHeroXID);
        string spath = GData.PlayerParams.GetCharaPath(mercdata.uHeroXID);
        m_PicChoiceHero.LoadAndSetIconEx(sdid + "w-00",spath,"ResDATA/MERC_PIC/"+spath+"/", new WWWResLoader.LoadResBack(SetPicActive),m_PicChoiceHero,true);
        m_AniChoiceHero.enabled = true;
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID))
        {
            DB_HERO_FEELING data = GData.PlayerParams.m_HeroFeelings[GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID];
            // Favorability is stored in tenths; for example 875 becomes 87.5 and shows "87.5%".
            // The "#0.0" format keeps one decimal and a leading digit, so 5 shows "0.5%".
            double Favorability = data.iFavorability / 10.0;
            m_LabelStatus[0].text = data.iNumericalA.ToString();
            m_LabelStatus[1].text = data.iNumericalB.ToString();
            m_LabelStatus[2].text = data.iNumericalC.ToString();
            m_LabelStatus[3].text = data.iNumericalD.ToString();
            m_LabelStatus[4].text = data.iNumericalE.ToString();
            m_LabelStatus[5].text = Favorability.ToString("#0.0") + "%";

        }
        else
        {
            // Heroes with no feeling record show zeros in the same formats.
            m_LabelStatus[0].text = "0";
            m_LabelStatus[1].text = "0";
            m_LabelStatus[2].text = "0";
            m_LabelStatus[3].text = "0";
            m_LabelStatus[4].text = "0";
            m_LabelStatus[5].text = "0.0%";
        }

    }

    /// <summary>
    /// Callback given to each tile: it remembers the tile, shows the detail object, and passes the
    /// tile's item row to the AfterChoiceItemData singleton.
    /// </summary>
    void ClickItem(CombineItemObj obj)
    {
        m_Target = obj;  
        m_ItemData.SetActive(true);
        GeneralWnd<AfterChoiceItemData>.m_Self.SetData(m_Target.m_ItemData);
    
    }

    /// <summary>
    /// Rebuilds the item side in order: it clears the labels and old tiles, loads the combine row
    /// and its product icon, sets the dialog, and picks the hero stat named by uAppointNumerical.
    /// It then builds the comment text, computes the odds and costs, recreates the tiles and dims
    /// the buttons. An early return leaves the labels empty and the old tiles gone.
    /// </summary>
    public void UpdateItemData()
    {
        m_CombineOdds.text = string.Empty;
        m_LimitHeroName.text = string.Empty;
        m_AppointHeroName.text = string.Empty;
        m_Dialog.text = string.Empty;
        int iNumerical = 0;
        ClearItemObjList();
        // Unity's Destroy is deferred to the end of the frame, so indexing children in the loop
        // stays valid. DetachChildren then removes them from the grid at once, so Reposition later
        // lays out only the new tiles.
        if (m_Grid.transform.childCount != 0)
        {
            for (int i = 0; i < m_Grid.transform.childCount; i++)
            {
                GameObject gameObject = m_Grid.transform.GetChild(i).gameObject;
                UnityEngine.Object.Destroy(gameObject);
            }
            m_Grid.gameObject.transform.DetachChildren();
            m_CombineItemObjList.Clear();
        }

        if (GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8707), null);
            return;
        }
        var itemdata = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._COMBINEDATA_>.GetData(GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID);
        m_CombineItemData = itemdata;
        // Item row for the combine product, used for the icon and for the comment text below.
        var cing = TELRELIN.GameData._GAMEDATA_<uint, _ITEMDATA_>.GetData(m_CombineItemData.uCombineItemID);

        m_Icon.LoadAndSetIconExbyItemIcon(cing.pIcon, cing.pPath);
        switch (m_ChoiceType)
        {
            case ChoiceType.CHOICEHERO:
                m_Dialog.text = TELRELIN.GameData._STRINGDATA_.GetString(8619);
                break;
            case ChoiceType.AFTERCHOICE:
                m_Dialog.text = TELRELIN.GameData._STRINGDATA_.GetString(8630);
                if (GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID == 0)
                {
                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8707), null);
                    return;
                }

                break;
        }

        //检索是否选择了某角色，赋予其经验度
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID))
        {
            DB_HERO_FEELING data = GData.PlayerParams.m_HeroFeelings[GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID];
            if (m_CombineItemData.uAppointNumerical != 0)
            {
                switch (m_CombineItemData.uAppointNumerical)
                {
                    case 1:
                        iNumerical = data.iNumericalA;
                        break;
                    case 2:
                        iNumerical = data.iNumericalB;
                        break;
                    case 3:
                        iNumerical = data.iNumericalC;
                        break;
                    case 4:
                        iNumerical = data.iNumericalD;
                        break;
                    case 5:
                        iNumerical = data.iNumericalE;
                        break;
                    case 6:
                        iNumerical = data.iFavorability;
                        break;
                }
            }
        }

        //检索合成道具的额外条件
        switch (m_CombineItemData.uAppointNumerical)
        {
            case 1:
                m_tempstring = TELRELIN.GameData._STRINGDATA_.GetString(3843);
                break;
            case 2:
                m_tempstring = TELRELIN.GameData._STRINGDATA_.GetString(3844);
                break;
            case 3:
                m_tempstring = TELRELIN.GameData._STRINGDATA_.GetString(3845);
                break;
            case 4:
                m_tempstring = TELRELIN.GameData._STRINGDATA_.GetString(3846);
                break;
            case 5:
                m_tempstring = TELRELIN.GameData._STRINGDATA_.GetString(3847);
                break;
            case 6:
                m_tempstring = TELRELIN.GameData._STRINGDATA_.GetString(3848);
                break;

        }

        //有角色指定的道具		
        if (GeneralWnd<CombineWnd>.m_Self.m_LimitItem == true)
        {
            var heroGroupDB = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(m_CombineItemData.uLimitCharID);
            var heroDB = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroGroupDB.uHeroXID);
            m_ItemComment.text = TELRELIN.GameData._STRINGDATA_.GetString(8636) + heroDB.pName + "\n" + cing.pComment + "\n" + string.Format(TELRELIN.GameData._STRINGDATA_.GetString(8635), m_tempstring);
        }

        // Otherwise, each appointed hero's name is appended with a trailing "、", then the same
        // comment and condition lines. Example: two IDs give "<8637>A、B、", then a newline and the
        // rest.
        if (GeneralWnd<CombineWnd>.m_Self.m_LimitItem == false && m_CombineItemData.uAppointCharID != null)
        {
            m_ItemComment.text = TELRELIN.GameData._STRINGDATA_.GetString(8637);
            foreach (uint id in m_CombineItemData.uAppointCharID)
            {
                var heroGroupDB = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(id);
                var heroDB = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroGroupDB.uHeroXID);
                m_ItemComment.text = m_ItemComment.text + heroDB.pName + "、";
            }
            m_ItemComment.text = m_ItemComment.text + "\n" + cing.pComment + "\n" + string.Format(TELRELIN.GameData._STRINGDATA_.GetString(8635), m_tempstring);
        }

        //计算成功概率
        uint data2 = (uint)TELRELIN.GameData.CalculationsData.GetCombineOdds(m_CombineItemData, GeneralWnd<CombineWnd>.m_Self.m_LimitItem, GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID, iNumerical);
        m_CombineOdds.text = data2.ToString() + "%";
        // Alpha is odds/100 plus 0.4 below 50% and plus 0.1 from 50% up. Examples: 30 gives 0.7,
        // 80 gives 0.9.
        m_BallPic.alpha = (float)(data2 / 100f) < 0.5f ? (float)(data2 / 100f) + 0.4f : (float)(data2 / 100f) + 0.1f;

        // A consume type of 0 alerts and returns before costs and tiles are built. Type 1 uses
        // string 8621, and any other type uses 8622. The ten-times label shows nConsumeTatal × 10,
        // so 300 shows as 3000.
        if (m_CombineItemData.uConsumeType == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(8707), null);
            return;
        }
        else if (m_CombineItemData.uConsumeType == 1)
        {
            //消耗绫金币
            m_CostTotal.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(8621), m_CombineItemData.nConsumeTatal);
            m_CostTotal10.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(8621), m_CombineItemData.nConsumeTatal * 10);
        }
        else
        {
            //消耗友情点
            m_CostTotal.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(8622), m_CombineItemData.nConsumeTatal);
            m_CostTotal10.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(8622), m_CombineItemData.nConsumeTatal * 10);
        }
        //合成道具
        foreach (CombineItemObj item in m_CombineItemObjList)
        {
            DestroyImmediate(item.gameObject);
        }
        m_CombineItemObjList.Clear();
        int ii = 0;
        // ii is the shared index into uItemID and nNums. Zero IDs are skipped but still advance
        // ii, so the counts stay aligned: {5,0,7} with {2,0,1} gives tiles (5,2) and (7,1).
        foreach (uint i in m_CombineItemData.uItemID)
        {
            if (m_CombineItemData.uItemID[ii] != 0)
            {
                m_CombineItemObjList.Add(CombineItemObj.Create(m_Grid.transform, new Vector3(-232, 108, -1), i, m_CombineItemData.nNums[ii], new CombineItemObj.ClickItem(ClickItem)));
                m_ItemObjList.Add(i);
            }

            ii++;
        }
        m_Grid.sorted = true;
        m_Grid.Reposition();

        // A button is dimmed to gray (0.3, 0.3, 0.3) when no item is chosen or its flag is false.
        // For a limit item, it is also dimmed when uLimitCharID is non-zero and no hero is chosen.
        if (GeneralWnd<CombineWnd>.m_Self.m_LimitItem)
        {
            m_Btn1.color = (GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID == 0
                || (m_CombineItemData.uLimitCharID != 0 && GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID != m_CombineItemData.uLimitCharID && GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID == 0
                || GeneralWnd<CombineWnd>.m_Self.m_CanDoOne == false))
                ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.white;
            
            m_Btn10.color = (GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID == 0
                || (m_CombineItemData.uLimitCharID != 0 && GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID != m_CombineItemData.uLimitCharID && GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID == 0
                || GeneralWnd<CombineWnd>.m_Self.m_CanDoTen == false))
                ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.white;
        }
        else
        {
            
            m_Btn1.color = (GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID == 0
                || GeneralWnd<CombineWnd>.m_Self.m_CanDoOne == false ) ?
                Color.Lerp(Color.white, Color.black, 0.7f) : Color.white;
            m_Btn10.color = (GeneralWnd<CombineWnd>.m_Self.m_ChoiceItemID == 0
                || GeneralWnd<CombineWnd>.m_Self.m_CanDoTen == false ) ? Color.Lerp(Color.white, Color.black, 0.7f) : Color.white;
        }
    }

    /// <summary>
    /// Stat-name text chosen in UpdateItemData for the 8635 format; it is public and keeps its last
    /// value between calls.
    /// </summary>
    public string m_tempstring;
}
