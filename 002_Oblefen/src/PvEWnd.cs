/*
 * Drives a fifteen-wave PvE screen built with NGUI. It draws the wave path, the chests and the
 * current defenders from GData.PlayerParams.m_MyPvEBattleData. It lets the player claim a chest,
 * swap the defender for money or points, reset the run, and hire a guild member's hero. Each
 * action is checked locally, confirmed through AlertYesNo, and sent as a C2M packet with
 * NetworkTask.PostPacket; nothing here changes the battle data after posting, and the screen is
 * redrawn only when public methods such as SetPvEWnd or SetPvEWndByGuildChoose are called. The
 * screen's modes are the same eight GameObjects switched on and off in fixed sets. Guild members
 * are kept in m_MemberObjList, sorted by a mode saved in PlayerPrefs, and shown as PvEGuildObj
 * rows that are enabled only while they sit inside the clip area; LateUpdate rechecks this every
 * frame.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using Oblefen.Tasks;

/// <summary>
/// Singleton-style window; m_Self from GeneralWnd is used as the shared instance in OnBonus and
/// CreateCloudObj.
/// </summary>
public class PvEWnd : GeneralWnd<PvEWnd>
{
    // PVE相關
    public GameObject m_PvEBg;
    public GameObject m_WaveObject;
    public GameObject m_WaveDragPanel;
    /// <summary>
    /// One entry per wave. InitShow reads this array with the same index as m_WavePath and
    /// m_WaveChest, and also at index + 1, so all three need at least fifteen entries.
    /// </summary>
    public GameObject[] m_WaveObj = new GameObject[15];
    public GameObject m_OtherBtnIcon;
    public GameObject m_PvESelectHero;
    public GameObject m_PvEChooseGuildMember;
    public GameObject m_PvEDefenderArea;
    public GameObject m_PvEEditTeamArea;
    public GameObject m_RuleBtn;
    public GameObject m_BonusBtn;
    public GameObject m_EmploymentBtn;
    public GameObject m_ResetBtn;
    public GameObject m_PvEPointBlock;
    public UILabel m_PvEPointLabel;
    public UILabel m_ResetCountLabel;
    /// <summary>
    /// Path segment i turns white once wave i + 1 is behind the player (i &lt; iWave - 1) or, for
    /// plain chests, once chest i is claimed.
    /// </summary>
    public UISprite[] m_WavePath = new UISprite[15];
    /// <summary>
    /// The last entry (index 14) is the final chest; InitShow scales it wider than the others.
    /// </summary>
    public UISprite[] m_WaveChest = new UISprite[15];
    public GameObject m_GuildMemberListArea;
    public UIDraggablePanel m_GuildMemberReset;
    public UILabel m_LabelSortGuildemberType;
    public GameObject m_HeroListArea;
    public UIDraggablePanel m_HeroReset;
    public GameObject[] m_SortHeroBtnList = new GameObject[9];
    public GameObject m_SortHeroBtnListObj;
    public UISprite m_HeroSelectTitle;
    public UILabel m_LabelSortHeroType;
    public UILabel m_LabelHeroNum;
    /// <summary>
    /// The four defender slot arrays are indexed by the party number 0-3 that OnShowWave passes to
    /// SetDefenderTeamHerobj.
    /// </summary>
    public UISprite[] m_ShowDefenderHeroFace = new UISprite[4];
    public UILabel[] m_ShowDefenderLvLabel = new UILabel[4];
    public UISprite[] m_ShowDefenderRankSprite = new UISprite[4];
    public UISprite[] m_DefenderHeroHpBar = new UISprite[4];
    public UILabel[] m_DefenderHeroHp = new UILabel[4];
    public UILabel m_LabelDefName;
    public UILabel m_LabelWave;
    public GameObject m_GoBattleBtn;
    public GameObject m_NoGoBattleBtn;
    public GameObject m_ChangeDefByMoneyBtn;
    public GameObject m_ChangeDefByPointBtn;
    public UILabel m_ChangeDefByMoneyLabel;
    public UILabel m_ChangeDefByPointLabel;
    public UISprite m_MapPic;
    public UISprite m_MapPicBack;

    public GameObject m_HeroArea;
    public GameObject m_BattleStartBtn;
    public GameObject m_RebirthBtn;

    /// <summary>
    /// 0 means pay with money and 1 means pay with points. Set by OnChangeDefByMoney or
    /// OnChangeDefByPoint just before the confirm dialog, and sent by ConfirmToChangeDef.
    /// </summary>
    private byte m_ChooseChangeDefType = 0;

    /// <summary>
    /// Filled by GetChangeDefCost from the current wave. A value of 0 hides the matching button and
    /// makes its click handler return at once.
    /// </summary>
    private int m_ChangeDefMoney = 0;
    private int m_ChangeDefPoint = 0;

    /// <summary>
    /// Rows currently on screen. They are added in creation order, which is not member order (see
    /// OnShowMemberObj).
    /// </summary>
    private List<PvEGuildObj> m_PvEGuildObjList = new List<PvEGuildObj>();
    /// <summary>
    /// Hold the member picked in SelectMemberObj until the player confirms, when
    /// ConfirmToEmployment sends them.
    /// </summary>
    private long m_EmploymentAid;
    private long m_EmploymentGid;
    /// <summary>
    /// Members other than the player, set by SetGuildMemberObj and sorted in place by both sort
    /// methods.
    /// </summary>
    private List<MemberObj> m_MemberObjList = new List<MemberObj>();

    public PvEShopWnd m_PvEShopWnd;

    void Start()
    {
        // Init
        InitAllBtn();
        // The hero-list title sprite and the hero count label scale depend on the country check;
        // only the JP branch narrows the label to 28 wide.
        if (GData.CheckCountry_CH())
        {
            m_HeroSelectTitle.LoadAndSetIconExbyAtlas("herolist_ch", "uiWordForCH", true);
            m_LabelHeroNum.gameObject.transform.localScale = new Vector3(36, 36, 1);
        }
        else if (GData.CheckCountry_TI())
        {
            m_HeroSelectTitle.LoadAndSetIconExbyAtlas("herolist_ti", "uiWordForTI", true);
            m_LabelHeroNum.gameObject.transform.localScale = new Vector3(36, 36, 1);
        }
        else if(GData.CheckCountry_JP())
        {
            m_HeroSelectTitle.LoadAndSetIconExbyAtlas("herolist_JP", "uiWordForJP", true);
            m_LabelHeroNum.gameObject.transform.localScale = new Vector3(28, 36, 1);
        }
        else
        {
            m_HeroSelectTitle.LoadAndSetIconExbyAtlas("text_hero_list", "uiWordForTW", true);
            m_LabelHeroNum.gameObject.transform.localScale = new Vector3(36, 36, 1);
        }

        // The PvE point counter is visible only when the TI country check passes.
        m_PvEPointBlock.SetActive(GData.CheckCountry_TI());
        
        // Starts in the main wave-map layout, the same set that OpenPvEMainWnd applies.
        m_PvEBg.SetActive(true);
        m_WaveObject.SetActive(true);
        m_WaveDragPanel.SetActive(true);
        m_OtherBtnIcon.SetActive(true);
        m_PvESelectHero.SetActive(false);
        m_PvEChooseGuildMember.SetActive(false);
        m_PvEDefenderArea.SetActive(false);
        m_SortHeroBtnListObj.SetActive(false);
        m_PvEEditTeamArea.SetActive(false);

        // Clouds go under m_WaveObject, so they scroll with the wave map. SetPvEWnd then works out
        // the swap costs and draws everything.
        CreateCloudObj(15);
        SetPvEWnd();
    }

    /// <summary>
    /// Dragging the member list moves its clip range, so row visibility is recomputed every frame
    /// while that panel is visible.
    /// </summary>
    void LateUpdate()
    {
        if (m_GuildMemberReset.panel.CheckVisibility)
        {
            UpdateMemberWidges();
        }
    }

    /// <summary>
    /// Called once from Start. A second call would add another drag component and another click
    /// handler to every wave and chest.
    /// </summary>
    void InitAllBtn()
    {
        foreach (GameObject item in m_WaveObj)
        {
            // UIDragPanelContents passes drags on a wave icon to the draggable panel, so the map
            // scrolls even when a drag starts on an icon.
            item.AddComponent<UIDragPanelContents>();
            UIEventListener.Get(item).onClick += OnShowWave;
        }
        foreach (UISprite item in m_WaveChest)
        {
            item.gameObject.AddComponent<UIDragPanelContents>();
            UIEventListener.Get(item.gameObject).onClick += OnGetChest;
        }
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleShow;
        UIEventListener.Get(m_EmploymentBtn).onClick += OnEmploymentShow;
        UIEventListener.Get(m_LabelSortGuildemberType.gameObject).onClick += OnSortGuildMember;
        UIEventListener.Get(m_ResetBtn).onClick += OnReset;
        UIEventListener.Get(m_GoBattleBtn).onClick += OnGoBattle;
        UIEventListener.Get(m_NoGoBattleBtn).onClick += OnNoGoBattle;
        UIEventListener.Get(m_ChangeDefByMoneyBtn).onClick += OnChangeDefByMoney;
        UIEventListener.Get(m_ChangeDefByPointBtn).onClick += OnChangeDefByPoint;
        UIEventListener.Get(m_LabelSortHeroType.gameObject).onClick += OnShowSortArea;
        // The bonus button asks MainScreen for the shop data; the products are handed back to
        // OnBonus.
        UIEventListener.Get(m_BonusBtn).onClick += MainScreen.self.GetPVEShopData;
    }

    /// <summary>
    /// Redraws the wave map from the battle data. iChest is the number of chests claimed and iWave
    /// is the current wave, counted from 1.
    /// </summary>
    void InitShow()
    {
        // Shows the PvE guide group while its new-hand flag is not yet set.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.PVE_SYSTEM_GUIDE))
        {
            NewHandWnd.ShowNewHand((uint)_NEWHAND_.GROUP.PVE_SYSTEM_GUIDE, null);
        }

        // First pass: everything goes gray and closed. The second pass then lights up what has
        // been reached, so the order of the two loops matters.
        for (int i = 0; i < m_WaveChest.Count(); i++)
        {
            m_WavePath[i].color = Color.gray;
            // Swapping "Open" for "Close" in the sprite name undoes an earlier opened sprite
            // without loading from an atlas again.
            m_WaveChest[i].spriteName = m_WaveChest[i].spriteName.Replace("Open", "Close");
            if (i == 14)
            {
                m_WaveChest[i].transform.localScale = new Vector3(122, 76,1);
            }
            else
            {
                m_WaveChest[i].transform.localScale = new Vector3(78, 76, 1);
            }
            // Wave 0 is never grayed, so the first wave always shows as reachable.
            if (i != 0)
            {
                m_WaveObj[i].GetComponent<UISprite>().color = Color.gray;
            }
        }

        // Worked case iChest = 3, iWave = 4. Indexes 0-1 get yellow open chests, white paths and
        // white waves 1-2. Index 2 gets a green open chest and white wave 3. Paths 0-2 are white
        // because i < 3, and index 3 stays closed.
        for (int i = 0; i < m_WaveChest.Count(); i++)
        {
            // Chest colour depends on position: indexes 2, 5, 8, 11 and 14 have their own sprites,
            // and every other index uses the yellow chest.
            switch (i)
            {
                case 2:
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iChest)
                    {
                        m_WaveChest[i].LoadAndSetIconExbyAtlas("GreenChestOpen", "ui09", true);
                        m_WaveObj[i + 1].GetComponent<UISprite>().color = Color.white;
                    }
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iWave - 1)
                    {
                        m_WavePath[i].color = Color.white;
                    }
                    break;
                case 5:
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iChest)
                    {
                        m_WaveChest[i].LoadAndSetIconExbyAtlas("BlueChestOpen", "ui09", true);
                        m_WaveObj[i + 1].GetComponent<UISprite>().color = Color.white;
                    }
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iWave - 1)
                    {
                        m_WavePath[i].color = Color.white;
                    }
                    break;
                case 8:
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iChest)
                    {
                        m_WaveChest[i].LoadAndSetIconExbyAtlas("RedChestOpen", "ui09", true);
                        m_WaveObj[i + 1].GetComponent<UISprite>().color = Color.white;
                    }
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iWave - 1)
                    {
                        m_WavePath[i].color = Color.white;
                    }
                    break;
                case 11:
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iChest)
                    {
                        m_WaveChest[i].LoadAndSetIconExbyAtlas("PurpleChestOpen", "ui09", true);
                        m_WaveObj[i + 1].GetComponent<UISprite>().color = Color.white;
                    }
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iWave - 1)
                    {
                        m_WavePath[i].color = Color.white;
                    }
                    break;
                // The last chest has no wave after it, so it does not touch m_WaveObj[i + 1],
                // which would be out of range.
                case 14:
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iChest)
                    {
                        m_WaveChest[i].LoadAndSetIconExbyAtlas("FinalChestOpen", "ui09", true);
                    }
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iWave - 1)
                    {
                        m_WavePath[i].color = Color.white;
                    }

                    break;
                default:
                    // Unlike the coloured chests, a claimed yellow chest also whitens its path
                    // segment, even if the wave check below would not.
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iChest)
                    {
                        m_WaveChest[i].LoadAndSetIconExbyAtlas("YellowChestOpen", "ui09", true);
                        m_WavePath[i].color = Color.white;
                        m_WaveObj[i + 1].GetComponent<UISprite>().color = Color.white;
                    }
                    if (i < GData.PlayerParams.m_MyPvEBattleData.iWave - 1)
                    {
                        m_WavePath[i].color = Color.white;
                    }
                    break;
            }
        }
        m_PvEPointLabel.text = GData.PlayerParams.m_MyPvEBattleData.iPvEPoint.ToString(); 
        // The remaining reset count is appended to a localized prefix.
        m_ResetCountLabel.text = _STRINGDATA_.GetString(8208) + (GData.PlayerParams.m_MyPvEBattleData.iResetCount);

        // Step values for scrolling the map to the current wave: each wave moves the panel down by
        // 150 and moves its clip centre up by 150.
        float startPosY = -60;

        float changePosY = -150;

        float initClipRangeY = 20;

        float changeClipRangeY = 150;

        // Waves 1-3 use a fixed top view. Waves 4-13 step linearly; for iWave = 6 the panel y is
        // -60 + (-150 × 2) = -360 and the clip centre y is 20 + 150 × 2 = 320. Any other wave uses
        // a fixed bottom view.
        if (GData.PlayerParams.m_MyPvEBattleData.iWave == 1 || GData.PlayerParams.m_MyPvEBattleData.iWave == 2 || GData.PlayerParams.m_MyPvEBattleData.iWave == 3)
        {
            m_WaveObject.transform.localPosition = new Vector3(0, 30, -2);
            m_WaveObject.GetComponent<UIPanel>().clipRange = new Vector4(0, -70, 720, 950);
        }
        else if (GData.PlayerParams.m_MyPvEBattleData.iWave >= 4 && GData.PlayerParams.m_MyPvEBattleData.iWave <= 13)
        {
            m_WaveObject.transform.localPosition = new Vector3(0,startPosY + changePosY * (GData.PlayerParams.m_MyPvEBattleData.iWave - 4), -2);
            m_WaveObject.GetComponent<UIPanel>().clipRange = new Vector4(0, initClipRangeY + changeClipRangeY * (GData.PlayerParams.m_MyPvEBattleData.iWave - 4), 720, 950);
        }
        else
        {
            m_WaveObject.transform.localPosition = new Vector3(0, -1490, -2);
            m_WaveObject.GetComponent<UIPanel>().clipRange = new Vector4(0, 1450, 720, 950);
        }
    }

    #region 關卡區
    /// <summary>
    /// The wave number comes from the digits in the clicked object's name, so "Wave7" gives 7. A
    /// name with no digits gives an empty string, and Convert.ToInt32 throws on it.
    /// </summary>
    void OnShowWave(GameObject obj)
    {
        int iWave = Convert.ToInt32(Regex.Replace(obj.name, "[^0-9]", string.Empty));
        // Only the current wave can be opened, and only when the chest just before it has been
        // claimed. With iChest = 2 and iWave = 4, wave 4 is blocked until iChest changes.
        if (iWave != GData.PlayerParams.m_MyPvEBattleData.iWave 
            || iWave == GData.PlayerParams.m_MyPvEBattleData.iChest +2 )
        {
            if (iWave < GData.PlayerParams.m_MyPvEBattleData.iWave)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8323), null);
            }
            if (iWave == GData.PlayerParams.m_MyPvEBattleData.iChest + 2)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8324), null);
            }
            if (iWave > GData.PlayerParams.m_MyPvEBattleData.iWave)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8325), null);
            }

            return;
        }

        m_LabelDefName.text = GData.PlayerParams.m_MyPvEBattleData.sDefenderName;
        // Shows progress such as "( 4/15 )".
        m_LabelWave.text = "( " + GData.PlayerParams.m_MyPvEBattleData.iWave + "/15 )";

        // Old hero particles are destroyed before new ones are made, so clicking a wave again does
        // not pile them up.
        if (m_PvEHeroParticles.Count > 0)
        {
            foreach (GameObject particle in m_PvEHeroParticles)
            {
                DestroyImmediate(particle);
            }
            m_PvEHeroParticles.Clear();
        }

        // Slot order is front-up, front-down, back-up, back-down, mapped to party 0-3.
        SetDefenderTeamHerobj(0, GData.PlayerParams.m_MyPvEBattleData.cDefenderHeroFU);
        SetDefenderTeamHerobj(1, GData.PlayerParams.m_MyPvEBattleData.cDefenderHeroFD);
        SetDefenderTeamHerobj(2, GData.PlayerParams.m_MyPvEBattleData.cDefenderHeroBU);
        SetDefenderTeamHerobj(3, GData.PlayerParams.m_MyPvEBattleData.cDefenderHeroBD);

        // Same layout as ClosePvEEditWnd: the wave map with the defender area on top.
        m_PvEBg.SetActive(true);
        m_WaveObject.SetActive(true);
        m_WaveDragPanel.SetActive(true);
        m_OtherBtnIcon.SetActive(true);
        m_PvESelectHero.SetActive(false);
        m_PvEChooseGuildMember.SetActive(false);
        m_PvEDefenderArea.SetActive(true);
        m_PvEEditTeamArea.SetActive(false);
    }

    /// <summary>
    /// Particles created by SetDefenderTeamHerobj, kept so OnShowWave can destroy them before
    /// drawing again.
    /// </summary>
    List<GameObject> m_PvEHeroParticles = new List<GameObject>();
    /// <summary>
    /// Fills one defender slot. A null hero or lUniqID 0 means an empty slot. If the hero or
    /// hero-group game data is missing, the method returns and the slot keeps whatever it showed
    /// before.
    /// </summary>
    void SetDefenderTeamHerobj(int party, DB_HERO_DATA aDBHero)
    {
        DB_HERO_DATA aData = new DB_HERO_DATA();

        if (aDBHero == null || aDBHero.lUniqID == 0)
        {
            m_ShowDefenderHeroFace[party].gameObject.SetActive(false);
            m_ShowDefenderLvLabel[party].text = string.Empty;
            m_ShowDefenderRankSprite[party].spriteName = string.Empty;
            m_DefenderHeroHpBar[party].gameObject.SetActive(false);
            m_DefenderHeroHp[party].text = "0/0";
        }
        else
        {

            aData = aDBHero;

            _HERODATA_ ThisHeroGameData = _GAMEDATA_<uint, _HERODATA_>.GetData(aData.uXID);

            if (ThisHeroGameData == null)
            {
                return;
            }

            _HEROGROUPDATA_ ThisHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(ThisHeroGameData.uPicid);

            if (ThisHeroGroupData == null)
            {
                return;
            }

            ProtoHero aHero = new ProtoHero(aData);

            m_ShowDefenderHeroFace[party].gameObject.SetActive(true);
            // The face is moved down by the group's nOffsetY plus 68, so each hero picture lines
            // up in the slot.
            m_ShowDefenderHeroFace[party].transform.localPosition = new Vector3(0, -ThisHeroGroupData.nOffsetY - 68, -3);
            string aSDSmall = GData.PlayerParams.GetCharaSDPicID(aData.uXID, aData.IsAwakeSDSet()) + "w-00";
            string aSDPath = GData.PlayerParams.GetCharaPath(aData.uXID, aData.IsAwakeSDSet());
            m_ShowDefenderHeroFace[party].LoadAndSetIconExbyCharaSDPic(aSDSmall, aSDPath, false, true);
            // The hero particle is placed 20 units below the face, under the same parent, and
            // stored for cleanup.
            m_PvEHeroParticles.Add(MainScreen.self.SetHeroParticleObj(ThisHeroGameData, m_ShowDefenderHeroFace[party].transform.parent, m_ShowDefenderHeroFace[party].transform.localPosition - new Vector3(0, 20, 0)));
            m_ShowDefenderLvLabel[party].text = aData.nLevel.ToString();
            m_ShowDefenderRankSprite[party].spriteName = _HERODATA_.GetPicName(ThisHeroGameData.cRank, GData.GetCountryString());
            // iPvE_HP 0 means the defender is down: the bar is hidden and the text reads 0/max.
            if (aData.iPvE_HP == 0)
            {
                m_DefenderHeroHpBar[party].gameObject.SetActive(false);
                m_DefenderHeroHp[party].text = "0/" + aHero.nHPMax;
            }
            else if (aData.iPvE_HP == -1)
            {
                m_DefenderHeroHpBar[party].gameObject.SetActive(true);
                Vector3 barSizeMax = new Vector3(124, m_DefenderHeroHpBar[party].gameObject.transform.localScale.y, m_DefenderHeroHpBar[party].gameObject.transform.localScale.z);
                m_DefenderHeroHpBar[party].gameObject.transform.localScale = barSizeMax;
                m_DefenderHeroHp[party].text = aHero.nHPMax + "/" + aHero.nHPMax;
            }
            else
            {
                // Bar width is 124 × current HP / max HP; 500 of 2000 gives 31. Only the x scale
                // changes.
                m_DefenderHeroHpBar[party].gameObject.SetActive(true);
                Vector3 barSize = new Vector3(124 * aData.iPvE_HP / aHero.nHPMax, m_DefenderHeroHpBar[party].gameObject.transform.localScale.y, m_DefenderHeroHpBar[party].gameObject.transform.localScale.z);
                m_DefenderHeroHpBar[party].gameObject.transform.localScale = barSize;
                m_DefenderHeroHp[party].text = aData.iPvE_HP + "/" + aHero.nHPMax;
            }
        }
    }

    /// <summary>
    /// The chest number in the name is 1-based and is turned into a 0-based index, so a name ending
    /// in 3 gives chest 2.
    /// </summary>
    void OnGetChest(GameObject obj)
    {
        int iOpenChest = Convert.ToInt32(Regex.Replace(obj.name, "[^0-9]", string.Empty)) - 1;

        // A chest can be claimed only if it is the next unclaimed one (iChest) and the player is
        // on the wave just after it (iWave = index + 2). Chest 2 needs iChest = 2 and iWave = 4.
        if (iOpenChest != GData.PlayerParams.m_MyPvEBattleData.iChest || GData.PlayerParams.m_MyPvEBattleData.iWave != iOpenChest + 2)
        {
            // Earlier chests get the already-claimed message; every other refusal gets the second
            // message.
            if (iOpenChest < GData.PlayerParams.m_MyPvEBattleData.iChest)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8326), null);
            }
            else
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8327), null);
            }

            return;
        }

        // Claiming is refused while the item bag is full, before any packet is sent.
        if (GData.PlayerParams.IsItemFull())
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(4917), null);
            return;
        }

        C2M_PvEGetChest aC2M_PvEGetChest = new C2M_PvEGetChest();
        aC2M_PvEGetChest.iChest = iOpenChest;
        NetworkTask.PostPacket(aC2M_PvEGetChest);

    }

    void OnGoBattle(GameObject obj)
    {
        string battleBG = "4";
        // Background set "4" is fixed. Random.Range(0, 2) on ints returns 0 or 1, so one of two
        // variants is picked for the map and one for its back layer.
        m_MapPic.SetIconExbyBattleBg("battle_bg_" + battleBG + "_m_" + UnityEngine.Random.Range(0, 2) , "battle_bg_" + battleBG, true);
        // Trims 271 from the map picture's fill height after loading.
        m_MapPic.FillHeight -= 271;

        m_MapPicBack.SetIconExbyBattleBg("battle_bg_" + battleBG + "_t_" + UnityEngine.Random.Range(0, 2) , "battle_bg_" + battleBG, true);

        // Loads four saved hero IDs from PlayerPrefs keys PvEAct0-3, using "0" when a key is
        // missing or empty. The keys are read in the order 0, 2, 1, 3, so the second and third
        // entries are swapped. Text that is not a number makes Convert.ToInt64 throw.
        long[] iAct = {Convert.ToInt64(PlayerPrefs.GetString("PvEAct" + 0) == string.Empty ? "0" : PlayerPrefs.GetString("PvEAct" + 0)),
                    Convert.ToInt64(PlayerPrefs.GetString("PvEAct" + 2) == string.Empty ? "0" : PlayerPrefs.GetString("PvEAct" + 2)),
                    Convert.ToInt64(PlayerPrefs.GetString("PvEAct" + 1) == string.Empty ? "0" : PlayerPrefs.GetString("PvEAct" + 1)),
                    Convert.ToInt64(PlayerPrefs.GetString("PvEAct" + 3) == string.Empty ? "0" : PlayerPrefs.GetString("PvEAct" + 3)) };
        // Opens the party editor in PvE mode with those IDs.
        AlertPartyWnd.Create(transform, new Vector3(0f, 0f, -250f), iAct, AlertPartyWnd.EDIT_PARTY_TYPE.PVE_WND);

    }
    #endregion

    void OnNoGoBattle(GameObject obj)
    {
        //回到選擇畫面
        OpenPvEMainWnd();
    }

    #region 置換防守者區
    /// <summary>
    /// A cost of 0 means swapping by money is not offered at this wave. A shortfall shows an alert
    /// instead of the dialog.
    /// </summary>
    void OnChangeDefByMoney(GameObject obj)
    {
        if (m_ChangeDefMoney == 0)
        {
            return;
        }
        if (GData.PlayerParams.m_SelfData.nMoney < m_ChangeDefMoney)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(4317), null);
            return;
        }

        // The type has to be set before the dialog, because ConfirmToChangeDef reads it only after
        // the player says yes.
        m_ChooseChangeDefType = 0;
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(8338), m_ChangeDefMoney), ConfirmToChangeDef);

    }

    void OnChangeDefByPoint(GameObject obj)
    {
        if (m_ChangeDefPoint == 0)
        {
            return;
        }

        // Unlike the money path, a shortfall in points sends the player to the charge screen.
        if (GData.PlayerParams.GetPoints() < m_ChangeDefPoint)
        {
            MainTask.m_MainTask.GoToChargePoint();
            return;
        }

        m_ChooseChangeDefType = 1;
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(8339), m_ChangeDefPoint), ConfirmToChangeDef);
    }

    /// <summary>
    /// Pairs of waves share one price: money products 9203-9209 and point products 9210-9216. Wave
    /// 7 uses 9206 and 9213. Any other wave goes to the default case, which leaves both costs as
    /// they were (0 on the first call).
    /// </summary>
    void GetChangeDefCost()
    {
        switch (GData.PlayerParams.m_MyPvEBattleData.iWave)
        {
            case 1:
            case 2:
                m_ChangeDefMoney = (int)GData.PlayerParams.GetSpecialProduct(9203).uShopProductPrice;
                m_ChangeDefPoint = (int)GData.PlayerParams.GetSpecialProduct(9210).uShopProductPrice;
                break;

            case 3:
            case 4:
                m_ChangeDefMoney = (int)GData.PlayerParams.GetSpecialProduct(9204).uShopProductPrice;
                m_ChangeDefPoint = (int)GData.PlayerParams.GetSpecialProduct(9211).uShopProductPrice;
                break;

            case 5:
            case 6:
                m_ChangeDefMoney = (int)GData.PlayerParams.GetSpecialProduct(9205).uShopProductPrice;
                m_ChangeDefPoint = (int)GData.PlayerParams.GetSpecialProduct(9212).uShopProductPrice;
                break;

            case 7:
            case 8:
                m_ChangeDefMoney = (int)GData.PlayerParams.GetSpecialProduct(9206).uShopProductPrice;
                m_ChangeDefPoint = (int)GData.PlayerParams.GetSpecialProduct(9213).uShopProductPrice;
                break;
            case 9:
            case 10:
                m_ChangeDefMoney = (int)GData.PlayerParams.GetSpecialProduct(9207).uShopProductPrice;
                m_ChangeDefPoint = (int)GData.PlayerParams.GetSpecialProduct(9214).uShopProductPrice;
                break;
            case 11:
            case 12:
                m_ChangeDefMoney = (int)GData.PlayerParams.GetSpecialProduct(9208).uShopProductPrice;
                m_ChangeDefPoint = (int)GData.PlayerParams.GetSpecialProduct(9215).uShopProductPrice;
                break;
            case 13:
            case 14:
                m_ChangeDefMoney = (int)GData.PlayerParams.GetSpecialProduct(9209).uShopProductPrice;
                m_ChangeDefPoint = (int)GData.PlayerParams.GetSpecialProduct(9216).uShopProductPrice;
                break;
            default:
                break;
        }

        // Each button is shown only when its price is not zero, and its label is a localized
        // currency name followed by the price.
        if (m_ChangeDefMoney == 0)
        {
            m_ChangeDefByMoneyBtn.SetActive(false);
        }
        else
        {
            m_ChangeDefByMoneyBtn.SetActive(true);
            m_ChangeDefByMoneyLabel.text = TELRELIN.GameData._STRINGDATA_.GetString(101) + ":" + m_ChangeDefMoney;
        }

        if (m_ChangeDefPoint == 0)
        {
            m_ChangeDefByPointBtn.SetActive(false);
        }
        else
        {
            m_ChangeDefByPointBtn.SetActive(true);
            m_ChangeDefByPointLabel.text = TELRELIN.GameData._STRINGDATA_.GetString(184) + ":" + m_ChangeDefPoint;
        }
    }

    /// <summary>
    /// Posts the swap request with whichever payment type the last button set.
    /// </summary>
    void ConfirmToChangeDef()
    {
        C2M_PvEChangeDef aC2M_PvEChangeDef = new C2M_PvEChangeDef();
        aC2M_PvEChangeDef.bType = m_ChooseChangeDefType;
        NetworkTask.PostPacket(aC2M_PvEChangeDef);
    }
    #endregion

    #region 規則
    /// <summary>
    /// Reuses the guild money-tree rule popup with PvE title and body strings.
    /// </summary>
    void OnRuleShow(GameObject Obj)
    {
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0f, 0f, -1300f), _STRINGDATA_.GetString(8304), string.Empty, _STRINGDATA_.GetString(8305));
    }
    #endregion

    #region 僱傭
    /// <summary>
    /// Hiring is refused once cFriendHeroData holds any text; otherwise the guild member list is
    /// requested.
    /// </summary>
    void OnEmploymentShow(GameObject obj)
    {
        // The check compares with string.Empty, so a null value also counts as already hired.
        if (GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData != string.Empty)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8312), null);
            return;
        }

        C2M_PvELoadGuildMember aC2M_PvELoadGuildMember = new C2M_PvELoadGuildMember();
        NetworkTask.PostPacket(aC2M_PvELoadGuildMember);
    }
    #region 選擇分頁
    /// <summary>
    /// Rebuilds all member rows for the given order. The scroll panel is reset first, and any
    /// SpringPanel is removed so a running spring does not move it away from the reset position.
    /// </summary>
    void OnShowMemberObj(List<MemberObj> tarMemberObjs)
    {
        // 初始化滑動面板
        m_GuildMemberReset.panel.clipRange = new Vector4(0, -20f, 720, 750);
        m_GuildMemberReset.gameObject.transform.localPosition = new Vector3(0, 0, -50);

        SpringPanel sp = m_GuildMemberReset.gameObject.GetComponent<SpringPanel>();
        if (sp != null)
        {
            Destroy(sp);
        }

        // 如果原本已經有列表了，刪除重新刷新
        if (m_PvEGuildObjList.Count() != 0)
        {
            foreach (PvEGuildObj pvEGuildObj in m_PvEGuildObjList)
            {
                GameObject.DestroyObject(pvEGuildObj.gameObject);
            }
        }
        m_PvEGuildObjList.Clear();

        // 創建列表物件
        for (int i = 0; i < 6; i++)
        {
            PvEGuildObj pvEGuildObjTemplate = null;
            for (int j = 0; ; j++)
            {
                int index = j * 6 + i;
                // The inner loop has no condition of its own and ends only here, once the index
                // passes the last member.
                if (index >= tarMemberObjs.Count)
                {
                    break;
                }
                // The list is a single column with rows 150 units apart, placed by member index
                // whatever the creation order.
                Vector3 pos = new Vector3(0f, -150f * index, -5f);

                if (pvEGuildObjTemplate == null)
                {
                    PvEGuildObj pvEGuildObj = PvEGuildObj.Create(m_GuildMemberListArea.transform, pos, 
                        tarMemberObjs[index], SelectMemberObj);
                    m_PvEGuildObjList.Add(pvEGuildObj);
                    pvEGuildObjTemplate = pvEGuildObj;
                }
                else
                {
                    pvEGuildObjTemplate = PvEGuildObj.Clone(pvEGuildObjTemplate, pos, 
                        tarMemberObjs[index], SelectMemberObj);
                    m_PvEGuildObjList.Add(pvEGuildObjTemplate);
                }

                // 先關，等最後刷新才打開
                pvEGuildObjTemplate.enabled = false;
            }
        }

        // Every row starts disabled, and this pass enables only the ones inside the clip area.
        UpdateMemberWidges();
    }
    #region 選擇成員
    /// <summary>
    /// Missing hero game data is treated like lack of money and shows the same alert. The
    /// commission comes from the member's main hero.
    /// </summary>
    void SelectMemberObj(MemberObj aMemberObj)
    {
        _HERODATA_ thisHeroGD = _GAMEDATA_<UInt32, _HERODATA_>.GetData(aMemberObj.mainHeroDBData.uXID);

        // 僱傭金錢不足
        if (thisHeroGD == null || thisHeroGD.GetCommission(aMemberObj.mainHeroDBData) > GData.PlayerParams.m_SelfData.nMoney)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8314), null);
            return;
        }

        // The member's IDs are saved here because the confirm callback takes no arguments.
        m_EmploymentAid = aMemberObj.lAid;
        m_EmploymentGid = aMemberObj.lGid;

        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), 
            string.Format(_STRINGDATA_.GetString(8334), thisHeroGD.GetCommission(aMemberObj.mainHeroDBData)), ConfirmToEmployment);
    }
    void ConfirmToEmployment()
    {
        C2M_PvEEmploymentFriend aC2M_PvEEmploymentFriend = new C2M_PvEEmploymentFriend();
        aC2M_PvEEmploymentFriend.lInviteID = m_EmploymentAid;
        aC2M_PvEEmploymentFriend.lGuildID = m_EmploymentGid;
        NetworkTask.PostPacket(aC2M_PvEEmploymentFriend);
    }
    #endregion
    /// <summary>
    /// Enables only the rows inside the clip area. The area is the clip rectangle shifted by the
    /// list's local y and widened by 75 (half a row) above and below. With clip (0, -20, 720, 750)
    /// and list y 0, rows with y from -470 to 430 count as visible.
    /// </summary>
    void UpdateMemberWidges()
    {
        Vector4 range = m_GuildMemberReset.panel.clipRange;
        float clipRangeX1 = range.x - range.z / 2f; 
        float clipRangeX2 = range.x + range.z / 2f;
        float clipRangeY1 = range.y - range.w / 2f - m_GuildMemberListArea.transform.localPosition.y - 75f;
        float clipRangeY2 = range.y + range.w / 2f - m_GuildMemberListArea.transform.localPosition.y + 75f;

        foreach (PvEGuildObj guildobj in m_PvEGuildObjList)
        {
            bool wasVisible = guildobj.enabled;
            // A row is tested by its stored centre, not by its current transform.
            guildobj.enabled = guildobj.m_Center.x >= clipRangeX1 && guildobj.m_Center.x <= clipRangeX2
                                && guildobj.m_Center.y >= clipRangeY1 && guildobj.m_Center.y <= clipRangeY2;

            // 原本看不到，但有動作要打開的，刷新資訊
            if (!wasVisible && guildobj.enabled)
            {
                // 刷新資訊
                guildobj.SetData();
                guildobj.m_HeroBall.UpdateDataForFriend(guildobj.m_GuildMemberObj.mainHeroDBData);
            }

            // 打開的更新位置
            if (guildobj.enabled)
            {
                guildobj.transform.localPosition = guildobj.m_Center;
            }
        }

        // Refreshes the panel so widgets that were just enabled or moved are drawn.
        m_GuildMemberReset.panel.Refresh();
    }
    /// <summary>
    /// 重整成員清單
    /// </summary>
    public void SortGuildMember()
    {
        // This is the same list object, so sorting changes m_MemberObjList itself.
        List<MemberObj> members = m_MemberObjList;

        // Uses the saved mode without moving it on; modulo 8 keeps an out-of-range saved value
        // inside the eight modes.
        int type = PlayerPrefs.GetInt("SortPvEMember", 0) % 8;

        switch (type)
        {
            // 生命值由高至低排序
            case 0:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    // Negating CompareTo gives descending order. List.Sort is not stable, so
                    // members with equal values may swap places between sorts.
                    return -new ProtoHero(x.mainHeroDBData).nHPMax.CompareTo(new ProtoHero(y.mainHeroDBData).nHPMax);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1165);
                break;

            // 攻擊力由高至低
            case 1:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return -new ProtoHero(x.mainHeroDBData).nATK.CompareTo(new ProtoHero(y.mainHeroDBData).nATK);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1166);
                break;

            // 防禦力由高至低
            case 2:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return -new ProtoHero(x.mainHeroDBData).nDEF.CompareTo(new ProtoHero(y.mainHeroDBData).nDEF);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1167);
                break;

            // 等級由高至低
            case 3:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return -x.mainHeroDBData.nLevel.CompareTo(y.mainHeroDBData.nLevel);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1116);
                break;

            // 等級由低至高
            case 4:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return x.mainHeroDBData.nLevel.CompareTo(y.mainHeroDBData.nLevel);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1170);
                break;

            // 星星多的
            case 5:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    // Rank and attribute modes look up hero game data for both members on every
                    // comparison.
                    return -_GAMEDATA_<UInt32, _HERODATA_>.GetData(x.mainHeroDBData.uXID).cRank.CompareTo(_GAMEDATA_<UInt32, _HERODATA_>.GetData(y.mainHeroDBData.uXID).cRank);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1123);
                break;

            // 星星少的
            case 6:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return _GAMEDATA_<UInt32, _HERODATA_>.GetData(x.mainHeroDBData.uXID).cRank.CompareTo(_GAMEDATA_<UInt32, _HERODATA_>.GetData(y.mainHeroDBData.uXID).cRank);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1171);
                break;

            // 以屬性排序
            case 7:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return _GAMEDATA_<UInt32, _HERODATA_>.GetData(x.mainHeroDBData.uXID).cAttrib.CompareTo(_GAMEDATA_<UInt32, _HERODATA_>.GetData(y.mainHeroDBData.uXID).cAttrib);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1168);
                break;

            default:
                break;
        }

        // Rebuilds the rows in the new order.
        OnShowMemberObj(members);
    }

    /// <summary>
    /// Moves to the next mode, saves it, and sorts. A saved 7 wraps to 0, and the first click with
    /// no saved value gives mode 1.
    /// </summary>
    void OnSortGuildMember(GameObject obj)
    {
        List<MemberObj> members = m_MemberObjList;

        int type = (PlayerPrefs.GetInt("SortPvEMember", 0)+1) % 8;

        switch (type)
        {
            // 生命值由高至低
            case 0:

                // The cases repeat SortGuildMember; a change to one mode's comparison or label has
                // to be made in both places.
                members.Sort(delegate(MemberObj x, MemberObj y) 
                {
                    return -new ProtoHero(x.mainHeroDBData).nHPMax.CompareTo(new ProtoHero(y.mainHeroDBData).nHPMax);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1165);
                break;

            // 攻擊力由高至低
            case 1:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return -new ProtoHero(x.mainHeroDBData).nATK.CompareTo(new ProtoHero(y.mainHeroDBData).nATK);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1166);
                break;

            // 防禦力由高至低
            case 2:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return -new ProtoHero(x.mainHeroDBData).nDEF.CompareTo(new ProtoHero(y.mainHeroDBData).nDEF);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1167);
                break;

            // 等級由高至低
            case 3:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return -x.mainHeroDBData.nLevel.CompareTo(y.mainHeroDBData.nLevel);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1116);
                break;

            // 等級由低至高
            case 4:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return x.mainHeroDBData.nLevel.CompareTo(y.mainHeroDBData.nLevel);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1170);
                break;

            // 星星多的
            case 5:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return -_GAMEDATA_<UInt32, _HERODATA_>.GetData(x.mainHeroDBData.uXID).cRank.CompareTo(_GAMEDATA_<UInt32, _HERODATA_>.GetData(y.mainHeroDBData.uXID).cRank);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1123);
                break;

            // 星星少的
            case 6:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return _GAMEDATA_<UInt32, _HERODATA_>.GetData(x.mainHeroDBData.uXID).cRank.CompareTo(_GAMEDATA_<UInt32, _HERODATA_>.GetData(y.mainHeroDBData.uXID).cRank);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1171);
                break;

            // 以屬性排序
            case 7:

                members.Sort(delegate(MemberObj x, MemberObj y)
                {
                    return _GAMEDATA_<UInt32, _HERODATA_>.GetData(x.mainHeroDBData.uXID).cAttrib.CompareTo(_GAMEDATA_<UInt32, _HERODATA_>.GetData(y.mainHeroDBData.uXID).cAttrib);
                });
                m_LabelSortGuildemberType.text = _STRINGDATA_.GetString(1168);
                break;

            default:
                break;
        }

        // Saved after sorting, so SortGuildMember starts from this mode the next time the list
        // opens.
        PlayerPrefs.SetInt("SortPvEMember", type);

        OnShowMemberObj(members);
    }

    #endregion

    #region 置換
    void OnReset(GameObject obj)
    {
        // A count of zero or less shows an alert and posts nothing.
        if (GData.PlayerParams.m_MyPvEBattleData.iResetCount <= 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8311), null);
            return;
        }

        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8332), ConfirmToReset);
    }

    void ConfirmToReset()
    {
        C2M_PvEReset aC2M_PvEReset = new C2M_PvEReset();
        NetworkTask.PostPacket(aC2M_PvEReset);
    }
    #endregion
    #endregion

    #region 替換
    /// <summary>
    /// Only shows the hero sort buttons; nothing in this window hides them again.
    /// </summary>
    void OnShowSortArea(GameObject obj)
    {
        m_SortHeroBtnListObj.SetActive(true);
    }
    #endregion

    #region 福利
    /// <summary>
    /// 來自MainScreen的
    /// </summary>
    /// <param name="aProductDatas"></param>
    public void OnBonus(DB_SHOP_ITEM_DATA[] aProductDatas)
    {
        // Loads the PvE shop prefab and puts it under this window's shared instance, 100 units
        // closer to the camera so it covers the PvE screen.
        m_PvEShopWnd = GData.dataLoadManager.LoadObject("PvEShopWnd", "ResGUI/MapWnd/").GetComponent<PvEShopWnd>(); ;
        m_PvEShopWnd.transform.parent = PvEWnd.m_Self.transform;
        m_PvEShopWnd.transform.position = PvEWnd.m_Self.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(m_PvEShopWnd.gameObject, true);
        m_PvEShopWnd.ObjShow(true, aProductDatas);
        // Registers the shop as a back-key step above the PvE window, so the back key closes the
        // shop first.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.PVE_WND, BackKeys.BackBtnType.PVE_SHOP_WND);
    }
    #endregion

    /// <summary>
    /// Plays a sound, works out the swap costs for the current wave, then redraws the map.
    /// </summary>
    public void SetPvEWnd()
    {
        GData.soundManager.PlayCharaTake();

        GetChangeDefCost();
        InitShow();
    }

    /// <summary>
    /// Redraws the map without working out the costs again, closes the window opened for the guild
    /// choice through BackKeys, then shows a notice.
    /// </summary>
    public void SetPvEWndByGuildChoose()
    {
        InitShow();
        // 關閉暫時打開的視窗
        BackKeys.self.PlayBack(null);

        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(8335), null);
    }

    /// <summary>
    /// The player's own entry is removed by login_id. If no one else is left, the method returns
    /// and the current layout stays as it is.
    /// </summary>
    public void SetGuildMemberObj(MemberObj[] allMemberObjs)
    {
        List<MemberObj> allMember = new List<MemberObj>();
        // 自己不需要
        foreach (MemberObj aMemberObj in allMemberObjs)
        {
            if (aMemberObj.lAid != GData.PlayerParams.m_SelfData.login_id)
            {
                allMember.Add(aMemberObj);
            }
        }
        if (allMember == null || allMember.Count == 0)
        {
            return;
        }

        // Keeps the filtered list so the sort methods can reorder it later.
        m_MemberObjList = allMember;

        // 成員列表
        OnShowMemberObj(m_MemberObjList);

        // 啟動視窗

        m_PvEBg.SetActive(false);
        // Hides the wave map and shows only the member-choice area.
        m_WaveObject.SetActive(false);
        m_WaveDragPanel.SetActive(false);
        m_OtherBtnIcon.SetActive(false);
        m_PvESelectHero.SetActive(false);
        m_PvEChooseGuildMember.SetActive(true);
        m_PvEDefenderArea.SetActive(false);
        m_PvEEditTeamArea.SetActive(false);

        // 初始化排序
        SortGuildMember();
    }

    /// <summary>
    /// Main layout: the wave map and buttons, with no defender area.
    /// </summary>
    public void OpenPvEMainWnd()
    {
        m_PvEBg.SetActive(true);
        m_WaveObject.SetActive(true);
        m_WaveDragPanel.SetActive(true);
        m_OtherBtnIcon.SetActive(true);
        m_PvESelectHero.SetActive(false);
        m_PvEChooseGuildMember.SetActive(false);
        m_PvEDefenderArea.SetActive(false);
        m_PvEEditTeamArea.SetActive(false);
    }

    /// <summary>
    /// Same as the main layout, but the defender area stays shown; OnShowWave uses this layout as
    /// well.
    /// </summary>
    public void ClosePvEEditWnd()
    {
        m_PvEBg.SetActive(true);
        m_WaveObject.SetActive(true);
        m_WaveDragPanel.SetActive(true);
        m_OtherBtnIcon.SetActive(true);
        m_PvESelectHero.SetActive(false);
        m_PvEChooseGuildMember.SetActive(false);
        m_PvEDefenderArea.SetActive(true);
        m_PvEEditTeamArea.SetActive(false);
    }

    /// <summary>
    /// Creates num clouds under the wave map of the shared instance, starting at this window's
    /// local position; the other numbers are passed to CloudObj.Create unchanged.
    /// </summary>
    public void CreateCloudObj(int num = 1)
    {
        for (int i = 0; i < num; i++)
        {
            CloudObj.Create(m_Self.m_WaveObject.transform, gameObject.transform.localPosition, 1650, -400, -650, 650);
        }
    }
}
