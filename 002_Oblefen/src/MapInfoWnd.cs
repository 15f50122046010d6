/*
 * Shows a pop-up of stage details, built on GeneralWnd, in four region panels: basic info,
 * recommended heroes, map status effects and drop items. SetData calls one setter per region, and
 * each setter returns whether its region stays active. SetData then moves the active regions, in
 * order, into the first saved slot positions. Init hides every drop slot, clears the status text
 * and records the regions' editor positions once. ObjShow calls Init, and SetMapBuff only appends
 * text, so Init must run before SetData. Clicking a drop button opens an item tip, or for cType 6
 * items, a hero tip filled from a temporary hero record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MapInfoWnd : GeneralWnd<MapInfoWnd>
{
    /// <summary>
    /// Caps how many drop slots are filled. Init and SetDropItem index m_DropItemBtn and
    /// m_DropItemIcon up to this count, so both arrays need at least six entries.
    /// </summary>
    public const int ITEMLIST_LENGTH = 6;

    //-----------------
    ////地圖區域(共4個不同區塊)
    //-----------------
    public GameObject[] m_Regions;

    //關卡名稱
    public UILabel m_StageName;

    //基本資訊
    //-----------------
    ////基本資訊
    //-----------------
    public UISprite[] m_HeroJob;
    public UILabel m_RecommendLevel;
    public UILabel m_CostAP;
    public UILabel m_Wave;

    //推薦角色
    //-----------------
    ////推薦角色
    //-----------------
    public GameObject[] m_HeroObj;
    public GameObject m_RecommendHeros;
    public UISprite[] m_RecommendHeroIcon;
    public UILabel m_RecommendGroupText;

    //關卡異常
    //-----------------
    ////關卡異常
    //-----------------
    public UILabel m_MapBuff;

    //所得道具
    //-----------------
    ////所得道具
    //-----------------
    public UIButton[] m_DropItemBtn;
    public UISprite[] m_DropItemIcon;
    public GameObject[] m_ItemObj;

    //重要東西
    private List<uint> m_ItemXIDList;
    /// <summary>
    /// Holds one position per region, so m_Regions can have at most four entries. SetData copies
    /// this array and never changes the stored values.
    /// </summary>
    private Vector3[] m_OriginalRegPos = new Vector3[4];
    private bool m_bRegPosSaved;
    /// <summary>
    /// Scales of the drop icons, recorded lazily on the first SetItemData call.
    /// </summary>
    private Vector3[] m_DropItemIconScale;

    public BoxCollider m_BlockBtn;

    private bool m_bShow;

    private void Start()
    {
        m_DropItemBtn.ToList().ForEach(x =>
        {
            UIEventListener.Get(x.gameObject).onClick += ClickDropItemBtn;
        });

        // Uses assignment rather than +=, so any earlier click handler on the block button is
        // replaced by the back-key playback.
        UIEventListener.Get(m_BlockBtn.gameObject).onClick = BackKeys.self.PlayBack;
    }

    public void Init()
    {
        // Hides all six slots so that SetItemData only shows again the slots that get a valid
        // item.
        for (int x = 0; x < MapInfoWnd.ITEMLIST_LENGTH; x++)
        {
            m_DropItemBtn[x].gameObject.SetActive(false);
            m_DropItemIcon[x].gameObject.SetActive(false);
        }

        if (!m_bRegPosSaved)
        {
            for (int i = 0; i < m_Regions.Length; i++)
            {
                // Reads the editor positions once, before SetData has moved any region.
                m_OriginalRegPos[i] = m_Regions[i].transform.localPosition;
            }
            m_bRegPosSaved = true;
        }
        // Needed because SetMapBuff appends to this text; without the reset, text would pile up
        // across calls.
        m_MapBuff.text = string.Empty;
    }

    /// <summary>
    /// Loads the window through the base Create using a name and resource folder, then places it
    /// under Parent at Pos.
    /// </summary>
    public static MapInfoWnd Create(Transform Parent,Vector3 Pos)
    {
        MapInfoWnd Aux = MapInfoWnd.Create("MapInfoWnd", "ResGUI/MapWnd/");

        Aux.transform.parent = Parent;
        Aux.transform.localPosition = Pos;

        return Aux;
    }

    public void ObjShow()
    {
        ObjShow(!m_bShow);
    }

    public void ObjShow(bool bState)
    {
        m_bShow = bState;
        gameObject.SetActive(m_bShow);
        // Runs on both show and hide, resetting the drop slots and the status text each time.
        Init();
    }

    public void SetData(List<uint> cItemXIDList, _AREADATA_ areaData, _MAPDATA_ map)
    {
        List<GameObject> regList = new List<GameObject>();
        // Works on a copy, so moving slot 2 for a hidden hero group never changes the saved
        // positions.
        Vector3[] regPos = (Vector3[])m_OriginalRegPos.Clone();
        m_StageName.text = map.pName;

        //--------------------
        ////區域1(基本資訊)
        //--------------------
        m_Regions[0].SetActive(SetBasicInfo(map));

        //--------------------
        ////區域2(推薦角色)
        //--------------------
        m_Regions[1].SetActive(SetRecommendHero(areaData));

        //--------------------
        ////區域3(關卡異常)
        //--------------------
        m_Regions[2].SetActive(SetMapBuff(map));

        //--------------------
        ////區域4(重要道具)
        //--------------------
        m_Regions[3].SetActive(SetDropItem(cItemXIDList));

        //--------------------
        ////若推薦角色關閉,將區域3(關卡異常)往上推
        //--------------------
        if (!m_RecommendHeros.gameObject.activeSelf)
        {
            // Only the third stacking slot moves, to y -105. Whichever region ends up third among
            // the active ones takes this position.
            regPos[2] = new Vector3(regPos[2].x, -105, regPos[2].z);
        }

        for (int i = 0; i < m_Regions.Length; i++)
        {
            if (m_Regions[i].activeSelf)
            {
                regList.Add(m_Regions[i]);
            }
        }

        // Packs active regions into the first slots. Example: if regions 0, 2 and 3 are active,
        // region 2 takes regPos[1] and region 3 takes regPos[2].
        for (int i = 0; i < regList.Count; i++)
        {
            regList[i].transform.localPosition = regPos[i];
        }
    }

    public bool SetDropItem(List<uint> cItemXIDList)
    {
        // Kept for ClickDropItemBtn, which maps a button's index to the ID at the same index.
        m_ItemXIDList = cItemXIDList;
        // Clamps to the slot count. For example, 9 IDs fill slots 0 to 5 and the other 3 are not
        // shown.
        int Aux = m_ItemXIDList.Count > MapInfoWnd.ITEMLIST_LENGTH ? MapInfoWnd.ITEMLIST_LENGTH : m_ItemXIDList.Count;
        for (int i = 0; i < Aux; ++i)
        if (m_ItemXIDList != null && m_ItemXIDList[i] > 0)
        {
            SetItemData(m_ItemXIDList[i], i);
        }
        // Region visibility depends only on slot 0. If the first ID is 0 or unknown, the result is
        // false whatever later slots hold.
        if (m_DropItemBtn[0].gameObject.activeSelf)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the group label from cRecommendGroup. It then resolves uRecommendHeros to an event-book
    /// entry whose uIDs are hero group IDs, and fills one icon per group in order. Returns false
    /// only when no icon was filled and the group label is empty.
    /// </summary>
    public bool SetRecommendHero(_AREADATA_ areaData)
    {
        int HeroCount = 0;

        if (areaData.cRecommendGroup > 0 && areaData.cRecommendGroup <= 5)
        {
            // cRecommendGroup values 1 to 5 map to consecutive string ids starting at 3507. For
            // example, 3 gives string 3509. Values outside that range clear the label text.
            m_RecommendGroupText.text = _STRINGDATA_.GetString(3507u + areaData.cRecommendGroup - 1u);
        }
        else
        {
            m_RecommendGroupText.text = string.Empty;
        }
        m_RecommendGroupText.gameObject.SetActive(m_RecommendGroupText.text != string.Empty);

        // Hidden up front, so it stays hidden whenever the event-book lookup fails or the entry
        // lists no IDs.
        m_RecommendHeros.SetActive(false);
        if (areaData.uRecommendHeros > 0)
        {
            _EVENTBOOKDATA_ eventbookData = _GAMEDATA_<uint, _EVENTBOOKDATA_>.GetData(areaData.uRecommendHeros);
            if (eventbookData != null)
            {
                if (eventbookData.uIDs.Count > 0)
                {
                    m_RecommendHeros.SetActive(true);
                    foreach (var item in eventbookData.uIDs)
                    {
                        _HEROGROUPDATA_ herdGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(item);
                        if (herdGroupData != null)
                        {
                            _HERODATA_ herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(herdGroupData.uHeroXID);
                            string icon = GData.PlayerParams.GetGroupCharaPic(herodata.id);
                            m_RecommendHeroIcon[HeroCount].LoadAndSetIconExbyMercBall(icon, herdGroupData.pBallPath);
                            m_RecommendHeroIcon[HeroCount].gameObject.transform.localScale = new Vector3(93.1f, 93.1f, 1);

                            HeroCount++;
                        }
                        else
                        {
                            // Stops at the first unknown group. Later IDs get no icon, and
                            // HeroCount counts only the icons filled before it.
                            break;
                        }
                    }
                }
                
            }
        }
        // Shows the filled slots and hides the slots after them.
        for (int i = 0; i < m_HeroObj.Length; i++)
        {
            m_HeroObj[i].SetActive(i < HeroCount);
        }

        if (!m_HeroObj[0].activeSelf && m_RecommendGroupText.text == string.Empty)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Appends one string for each status effect above zero, in the order poison, silent, sleep,
    /// nosp. Returns true when any string was added.
    /// </summary>
    public bool SetMapBuff(_MAPDATA_ map)
    {
        if (map.poison > 0)
        {
            m_MapBuff.text += _STRINGDATA_.GetString(2413); 
        }
        if (map.silent > 0)
        {
            m_MapBuff.text += _STRINGDATA_.GetString(2414);
        }
        if (map.sleep > 0)
        {
            m_MapBuff.text += _STRINGDATA_.GetString(2415);
        }
        if (map.nosp > 0)
        {
            m_MapBuff.text += _STRINGDATA_.GetString(2416);
        }

        if (m_MapBuff.text != string.Empty)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Fills the recommended level, AP cost and wave count labels. It then counts the hero
    /// attribute types found across this map's waves and shows one job icon per type present.
    /// Always returns true, so region 0 is always shown.
    /// </summary>
    public bool SetBasicInfo(_MAPDATA_ map)
    {
        int R, G, B;
        R = G = B = 0;
        // Selects waves whose id divided by 100 equals the map id. For example, map 1203 matches
        // waves 120301, 120302 and so on.
        List<_WAVEDATA_> nWaveData = _GAMEDATA_<uint, _WAVEDATA_>.GetDataList().ToList().FindAll(w => map.id == w.id / 100);
        m_RecommendLevel.text = _STRINGDATA_.GetString(8211) + " : " + _STRINGDATA_.GetString(9705) + " " +
                                (map.recommendLevel == 0 ? nWaveData.First().nHeroLv.ToString() : map.recommendLevel.ToString());
        m_CostAP.text = _STRINGDATA_.GetString(169) + " : " + map.nCostAP;
        m_Wave.text = _STRINGDATA_.GetString(181) + _WAVEDATA_.GetMapWaves(map.id).Length;

        foreach (_WAVEDATA_ item in nWaveData)
        {
            _HERODATA_[] herodata = new _HERODATA_[6];
            herodata[0] = item.uMainHero1 == 0 ? null : _GAMEDATA_<uint, _HERODATA_>.GetData(item.uMainHero1);
            herodata[1] = item.uMainHero2 == 0 ? null : _GAMEDATA_<uint, _HERODATA_>.GetData(item.uMainHero2);
            herodata[2] = item.uMainHero3 == 0 ? null : _GAMEDATA_<uint, _HERODATA_>.GetData(item.uMainHero3);
            herodata[3] = item.uMainHero4 == 0 ? null : _GAMEDATA_<uint, _HERODATA_>.GetData(item.uMainHero4);
            herodata[4] = item.uSubHero1 == 0 ? null : _GAMEDATA_<uint, _HERODATA_>.GetData(item.uSubHero1);
            herodata[5] = item.uSubHero1 == 0 ? null : _GAMEDATA_<uint, _HERODATA_>.GetData(item.uSubHero1);

            for (int i = 0; i < herodata.Length; i++)
            {
                if (herodata[i] == null) continue;

                // Only cAttrib values 1, 2 and 3 are counted, into R, G and B. Any other value
                // adds nothing.
                if (herodata[i].cAttrib == 1)
                {
                    R++;
                }
                else if (herodata[i].cAttrib == 2)
                {
                    G++;
                }
                else if (herodata[i].cAttrib == 3)
                {
                    B++;
                }
            }           
        }

        // Packs icons into the leading slots. For example, if only G and B are present, slot 0
        // shows G, slot 1 shows B, and the remaining slots are hidden by the loop below.
        int idx = 0;

        if (R > 0)
        {
            m_HeroJob[idx].LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
            m_HeroJob[idx].gameObject.transform.localScale = new Vector3(0.375f, 1.5f, 1f);
            idx++;
        }
        if (G > 0)
        {
            m_HeroJob[idx].LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
            m_HeroJob[idx].gameObject.transform.localScale = new Vector3(0.375f, 1.5f, 1f);
            idx++;
        }
        if (B > 0)
        {
            m_HeroJob[idx].LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
            m_HeroJob[idx].gameObject.transform.localScale = new Vector3(0.375f, 1.5f, 1f);
            idx++;
        }
        for (int i = 0; i < m_HeroJob.Length; i++)
        {
            m_HeroJob[i].gameObject.SetActive(i < idx);
        }
        return true;
    }

    /// <summary>
    /// Shows item ItemXID in slot nIndex. An unknown ID leaves the slot hidden, as Init left it.
    /// </summary>
    public void SetItemData(uint ItemXID, int nIndex)
    {
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ItemXID);
        // The scales are recorded before any cType 6 item shrinks a slot, so the 0.8 factor below
        // always applies to the editor scale and never compounds.
        if (m_DropItemIconScale == null)
        {
            m_DropItemIconScale = new Vector3[m_DropItemIcon.Length];
            for (int s = 0; s < m_DropItemIcon.Length; s++)
            {
                m_DropItemIconScale[s] = m_DropItemIcon[s].gameObject.transform.localScale;
            }
        }
        if (itemData != null)
        {
            m_DropItemBtn[nIndex].gameObject.SetActive(true);
            m_DropItemIcon[nIndex].gameObject.SetActive(true);
            if (itemData.cType == 6) //招喚符
            {
                // Follows a chain of lookups: nSPVal gives the special item, its first nItem gives
                // the hero, and the hero's uPicid gives the hero group that supplies the ball
                // path.
                _SPECIALITEMDATA_ spItemData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)itemData.nSPVal);
                _HERODATA_ herodata = _GAMEDATA_<uint, _HERODATA_>.GetData((uint)spItemData.nItem[0]);
                _HEROGROUPDATA_ group = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(herodata.uPicid);
                string icon = GData.PlayerParams.GetGroupCharaPic(herodata.id);
                m_DropItemIcon[nIndex].LoadAndSetIconExbyMercBall(icon, group.pBallPath);

                Vector3 SpriteScale = m_DropItemIconScale[nIndex];
                // Sets the slot's original scale times 0.8, so reusing the same slot gives the
                // same size.
                m_DropItemIcon[nIndex].gameObject.transform.localScale = new Vector3(SpriteScale.x * 0.8f, SpriteScale.y * 0.8f, SpriteScale.z);
            }
            else
            {
                m_DropItemIcon[nIndex].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath);
            }
        }
    }

    private void ClickDropItemBtn(GameObject go)
    {
        UIButton btn = go.GetComponent<UIButton>();

        // The clicked button's index in m_DropItemBtn selects the matching ID stored by
        // SetDropItem.
        ShowItemInfo(m_ItemXIDList[Array.IndexOf(m_DropItemBtn, btn)]);
    }

    /// <summary>
    /// Unknown items do nothing. For cType 6 items, opens a hero tip for the special item's first
    /// hero; any other item opens the standard item tip.
    /// </summary>
    private void ShowItemInfo(uint itemID)
    {
        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemID);
        if (itemData == null)
        {
            return;
        }
        if (itemData.cType == 6)
        {
            _SPECIALITEMDATA_ spItemData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)itemData.nSPVal);
            // z -1260 places the tip in front of the main screen.
            FriendDataTip.Create(MainScreen.self.transform, new Vector3(0, 0, -1260));
            FriendDataTip.m_Self.m_infotype = FriendDataTip.INFOTYPE.HERO;
            FriendDataTip.m_Self.SetData(CreateFakeHero((uint)spItemData.nItem[0]));
        }
        else
        {
            MainScreen.self.OpenItemTip(itemID);
        }
    }

    /// <summary>
    /// Builds a local hero record at level 1 with zero experience and zero reinforcement, taking
    /// its weapon and armor from the hero table. Returns null when the hero ID is unknown.
    /// </summary>
    private TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA CreateFakeHero(uint uHeroID)
    {
        _HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
        if (data == null)
        {
            return null;
        }
        DB_HERO_DATA DBHD = new DB_HERO_DATA();

        DBHD.lUniqID = TELRELIN.Utility.lUnique;
        DBHD.nLevel = 1;
        DBHD.lAccID = 0;
        DBHD.lExp = 0;
        DBHD.uFlag = 0;
        DBHD.uXID = uHeroID;
        DBHD.lDeleteTime = 0;
        DBHD.uGP = 0;

        DBHD.uWeapon = data.uWeapon;
        DBHD.uWReinHP = 0;
        DBHD.uWReinATK = 0;
        DBHD.uWReinDEF = 0;
        DBHD.uWReinCRIT = 0;

        DBHD.uArmor = data.uArmor;
        DBHD.uAReinHP = 0;
        DBHD.uAReinATK = 0;
        DBHD.uAReinDEF = 0;
        DBHD.uAReinCRIT = 0;

        return DBHD;
    }
}
