/*
 * Lets the player configure one adventure slot: choose a map group and a hero, preview the hero
 * sprite and rewards, then write the choice back to the slot. Init copies any group and hero
 * already on m_Target. It then draws the hero, or a black placeholder when there is none, and
 * builds one stage button per map group. Clicking a stage calls SetMap, and picking a hero through
 * HeroSelectWnd_Ver2 calls SetHero; each refreshes rewards through BothSetData only once both a
 * group and a hero are known. OK pushes hero, adventure and group into m_Target, while Cancel
 * destroys the window without touching the slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AdvantureSetWnd : GeneralWnd<AdvantureSetWnd>
{
    public UIGrid m_MapObjGrid;

    public UISprite m_StagePic;
    public UISprite[] m_RewardPics;

    public UILabel m_Title;
    public UILabel m_Time;
    public UILabel m_Descation;
    public GameObject[] m_Rewards;

    public GameObject m_Arrows;

    public GameObject m_HeroSelect;

    public GameObject m_OKBtn;
    public GameObject m_CancelBtn;

    /// <summary>
    /// Adventure row for the chosen group at the hero's level; rebuilt by BothSetData and handed to
    /// m_Target on OK.
    /// </summary>
    public _ADVANTRUE_ m_AdvantureData;

    public DB_HERO_DATA m_HeroDBData;
    public MapHeroObj m_MapHeroObj;
    /// <summary>
    /// Item data for the reward slots that resolved to an item, in slot order; ClickItem reads it
    /// by the clicked sprite's index in m_RewardPics.
    /// </summary>
    public List<_ITEMDATA_> m_RewardDatas = new List<_ITEMDATA_>();
    /// <summary>
    /// The slot being edited; it must be assigned before Init, which reads its group, adventure and
    /// hero.
    /// </summary>
    public AdvantureObj m_Target;

    public HeroSelectWnd_Ver2 m_HeroSelectWnd;
    /// <summary>
    /// Selected map group; 0 counts as no group chosen and keeps BothSetData from running.
    /// </summary>
    public int m_nGroupID;
    void Start()
    {
        UIEventListener.Get(m_HeroSelect).onClick = OpenSelectHeroWnd;
        UIEventListener.Get(m_OKBtn).onClick = SetAllData;
        UIEventListener.Get(m_CancelBtn).onClick = CancelWnd;

        foreach (var item in m_RewardPics)
        {
            // Added with += rather than assigned, so any onClick handler already on the reward
            // sprite stays attached.
            UIEventListener.Get(item.gameObject).onClick += ClickItem;
        }
    }

    void SetAllData(GameObject Obj)
    {
        // The slot is only written here, so all choices made in this window stay local until OK is
        // pressed.
        this.m_Target.SetData(this.m_HeroDBData, this.m_AdvantureData, this.m_nGroupID);
        MainScreen.self.m_BackKeys.PlayBack(null);
    }


    void CancelWnd(GameObject Obj)
    {
        // Destroys the window before the back step, discarding any hero or group picked since
        // Init.
        AdvantureSetWnd.DestroyWnd();
        MainScreen.self.m_BackKeys.PlayBack(null);
    }

    void OpenSelectHeroWnd(GameObject Obj)
    {

        m_HeroSelectWnd = HeroSelectWnd_Ver2.Create(this.transform, new Vector3(0.0f, 0.0f, -100.0f), HeroSelectWnd_Ver2.WndSize.ROWS_4, 1, HeroSelectWnd_Ver2.FilterType.ADVANTURE, this.SetHero);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_SORT_NEW);
    }

    public void SetHero(List<DB_HERO_DATA> HeroDBDatas)
    {
        if (HeroDBDatas.Count > 0)
        {
            // Only the first returned hero is used, and an empty list changes nothing. The hero is
            // stored before the table lookups, so an early return below keeps the new hero without
            // redrawing its sprite.
            m_HeroDBData = HeroDBDatas[0];
            _HERODATA_ tempHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(this.m_HeroDBData.uXID);
            if (tempHeroData == null)
            {
                return;
            }
            _HEROGROUPDATA_ tempHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(tempHeroData.uPicid);
            if (tempHeroGroupData == null)
            {
                return;
            }

            // The preview object is loaded once and reused, and later calls only swap its sprite.
            // Its animation stays hidden until ModifyHeroWaitObj runs after the sprite loads.
            if (m_MapHeroObj == null)
            {
                m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
                m_MapHeroObj.transform.parent = this.m_HeroSelect.transform;
                m_MapHeroObj.transform.localPosition = Vector3.zero;
                m_MapHeroObj.transform.eulerAngles = Vector3.zero;
                m_MapHeroObj.transform.localScale = Vector3.one;
                m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
            }

            // Static frame id is the SD picture id plus "w-00"; ModifyHeroWaitObj later sets the
            // animation prefix to the same id plus "w-".
            string pictureID = GData.PlayerParams.GetCharaSDPicID(this.m_HeroDBData.uXID, this.m_HeroDBData.IsAwakeSDSet()) + "w-00";
            string CharaPath = GData.PlayerParams.GetCharaPath(this.m_HeroDBData.uXID, this.m_HeroDBData.IsAwakeSDSet());
            this.m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(pictureID, CharaPath, new WWWResLoader.LoadResBack(ModifyHeroWaitObj), this.m_MapHeroObj.gameObject, true, true);


            // Rewards depend on both the group and the hero's level, so they refresh only when a
            // group is already chosen.
            if (m_nGroupID != 0)
            {
                BothSetData();
            }

            //sound
            _HEROGROUPDATA_ tempHeroPicData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(tempHeroData.uPicid);
            GData.soundManager.PlayVoice(tempHeroPicData.pVAdv, tempHeroPicData.pVPack, true);

        }
        else
        {
            return;
        }
   
    }

    public void Init()
    {

        foreach (GameObject item in m_Rewards)
        {
            item.SetActive(false);
        }

        // Group data is taken before the hero, so m_nGroupID is already set when the hero block
        // calls BothSetData.
        if (m_Target.m_AdvantureData != null && m_Target.m_nGroupID != 0)
        {
            m_AdvantureData = m_Target.m_AdvantureData;
            m_nGroupID = m_Target.m_nGroupID;
            SetMap();
        }

        if (m_Target.m_HeroDBData != null)
        {

            m_HeroDBData = m_Target.m_HeroDBData;
            _HERODATA_ tempHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(this.m_HeroDBData.uXID);
            _HEROGROUPDATA_ tempHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(tempHeroData.uPicid);
            if (m_MapHeroObj == null)
            {
                m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
                m_MapHeroObj.transform.parent = this.m_HeroSelect.transform;
                m_MapHeroObj.transform.localPosition = Vector3.zero;
                m_MapHeroObj.transform.eulerAngles = Vector3.zero;
                m_MapHeroObj.transform.localScale = Vector3.one;
                m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
            }
            string pictureID = GData.PlayerParams.GetCharaSDPicID(this.m_HeroDBData.uXID, this.m_HeroDBData.IsAwakeSDSet()) + "w-00";
            string CharaPath = GData.PlayerParams.GetCharaPath(this.m_HeroDBData.uXID, this.m_HeroDBData.IsAwakeSDSet());
            this.m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(pictureID, CharaPath, new WWWResLoader.LoadResBack(ModifyHeroWaitObj), this.m_MapHeroObj.gameObject, true, true);
            if (m_nGroupID != 0)
            {
                BothSetData();
            }
        }
        else
        {
            // With no hero assigned, a fixed hero group's sprite is shown tinted black with its
            // animation off. No load callback is passed, so ModifyHeroWaitObj never turns it
            // white.
            _HEROGROUPDATA_ tempHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(31013u);
            if (m_MapHeroObj == null)
            {
                m_MapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
                m_MapHeroObj.transform.parent = this.m_HeroSelect.transform;
                m_MapHeroObj.transform.localPosition = Vector3.zero;
                m_MapHeroObj.transform.eulerAngles = Vector3.zero;
                m_MapHeroObj.transform.localScale = Vector3.one;
                m_MapHeroObj.m_UIAni.gameObject.SetActive(false);
            }
            string pictureID = tempHeroGroupData.uSDPicID + "w-00";

            m_MapHeroObj.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(pictureID, tempHeroGroupData.pPicPath, null, null, true, true);
            // Same vertical placement as ModifyHeroWaitObj: y = -nOffsetY - 88, so nOffsetY 12
            // puts the sprite at -100.
            m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x, -tempHeroGroupData.nOffsetY - 88, 0.0f);
            m_MapHeroObj.m_UIAni.enabled = false;
            NGUITools.SetActive(m_MapHeroObj.gameObject, true);
            m_MapHeroObj.m_UIAni.targetSprite.color = Color.black;
        }

        CreateMapObj();
    }

    void SetTitleNameAndMap(_ADVANTRUE_[] advantureDatas)
    {
        m_Title.text = advantureDatas[0].pName;
        m_StagePic.LoadAndSetIconExbyAtlas("Advanture_" + advantureDatas[0].nMapType, "ui11", true);
        // Only the hour field carries nCostTime, so it must lie in 0–23 or the DateTime
        // constructor throws; a value of 8 is shown as "08:00:00".
        DateTime dateTime = new DateTime(1, 1, 1, advantureDatas[0].nCostTime, 0, 0);
        m_Time.text = GetTimeShow(dateTime);
    }

    void BothSetData()
    {
        // The single row for the hero's level feeds the description, and the level-filtered list
        // supplies one reward per slot, with slot i taking entry i.
        this.m_AdvantureData = _ADVANTRUE_.GetAdvantureData(this.m_nGroupID, this.m_HeroDBData.nLevel);
        List<_ADVANTRUE_> advantureDatas = _ADVANTRUE_.GetAdvantureDatas(this.m_nGroupID, this.m_HeroDBData.nLevel);

        // If no row matches the level, the previous description and rewards stay on screen.
        if (this.m_AdvantureData != null)
        {
            // All slots are cleared and hidden first, so a slot whose item is missing stays hidden
            // instead of showing the previous reward.
            m_RewardDatas.Clear();
            foreach (GameObject item in m_Rewards)
            {
                item.SetActive(false);
            }
            m_Descation.text = _STRINGDATA_.GetString(4303) + this.m_AdvantureData.pExp;

            for (int i = 0; i < m_RewardPics.Length; i++)
            {
                _ITEMDATA_ tempItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(advantureDatas[i].uItemID);
                if (tempItem != null)
                {
                    m_Rewards[i].SetActive(true);
                    m_RewardPics[i].LoadAndSetIconExbyItemIcon(tempItem.pIcon, tempItem.pPath, null, null);
                    m_RewardDatas.Add(tempItem);
                }
            }
        }


    }

    public void SetMap(SelectStageObj Obj)
    {
        // Clicking the current group again returns at once, so the header and rewards are not
        // rebuilt.
        if (this.m_nGroupID == Obj.nGroupID)
        {
            return;
        }

        // The header uses only the group's first row.
        _ADVANTRUE_[] advantureDatas = _ADVANTRUE_.AdvantureGroupList[Obj.nGroupID].ToArray();
        this.m_nGroupID = Obj.nGroupID;

        SetTitleNameAndMap(advantureDatas);

        // Without a hero the rewards stay hidden, since they depend on the hero's level.
        if (m_HeroDBData != null)
        {
            BothSetData();
        }
    }

    public void SetMap()
    {

        // Used from Init. Unlike SetMap(SelectStageObj), it has no same-group check and never
        // refreshes rewards.
        _ADVANTRUE_[] advantureDatas = _ADVANTRUE_.AdvantureGroupList[m_nGroupID].ToArray();

        SetTitleNameAndMap(advantureDatas);
    }

    void ClickMapObj(GameObject Obj)
    {
        SetMap(Obj.GetComponent<SelectStageObj>());
    }

    void CreateMapObj()
    {
        foreach (var item in GetMapGroup())
        {
            new AdvantureStageObj(this.m_MapObjGrid.gameObject, item.Key, item.Value, this.ClickMapObj);
        }

        this.m_MapObjGrid.Reposition();

        // Arrows appear only when there are more than four groups: five groups show them, four do
        // not.
        m_Arrows.SetActive(GetMapGroup().Count > 4);
    }

    /// <summary>
    /// Maps each group id to its first adventure row. SortedList keeps the ids ascending, so stage
    /// buttons are created in group order.
    /// </summary>
    static public SortedList<int, _ADVANTRUE_> GetMapGroup()
    {
        SortedList<int, _ADVANTRUE_> sortedList = new SortedList<int, _ADVANTRUE_>();
        foreach (var item in _ADVANTRUE_.AdvantureGroupList)
        {
            sortedList.Add(item.Key, item.Value[0]);
        }

        return sortedList;
    }

    string GetTimeShow(DateTime Time)
    {
        // Formats the three DateTime fields as two-digit, colon-separated Hour:Minute:Second; hour
        // 8 gives "08:00:00".
        string minute = Time.Hour < 10 ? "0" + Time.Hour : Time.Hour.ToString();
        string sec = Time.Minute < 10 ? "0" + Time.Minute : Time.Minute.ToString();
        string hour = Time.Second < 10 ? "0" + Time.Second : Time.Second.ToString();

        return string.Format("{0}:{1}:{2}", minute, sec, hour);
    }

    void ModifyHeroWaitObj(object obj)
    {
        // Load callback for the hero sprite: it switches the static frame to a looping 8 fps
        // animation tinted white, replacing the black placeholder.
        _HERODATA_ tempHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
        if (tempHeroData == null)
        {
            return;
        }
        _HEROGROUPDATA_ tempHeroPicData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(tempHeroData.uPicid);
        if (tempHeroPicData == null)
        {
            return;
        }

        if (tempHeroPicData != null)
        {
            this.m_MapHeroObj.m_UIAni.targetSprite.color = Color.white;
            string pictureID = GData.PlayerParams.GetCharaSDPicID(this.m_HeroDBData.uXID, this.m_HeroDBData.IsAwakeSDSet()) + "w-";
            this.m_MapHeroObj.m_UIAni.namePrefix = pictureID;
            this.m_MapHeroObj.m_UIAni.framesPerSecond = 8;
            // Moves the sprite down by the group's nOffsetY plus 88, so nOffsetY 20 gives y =
            // -108.
            this.m_MapHeroObj.m_UIAni.transform.localPosition = new Vector3(this.m_MapHeroObj.m_UIAni.targetSprite.transform.localPosition.x, -tempHeroPicData.nOffsetY - 88, 0.0f);
            this.m_MapHeroObj.m_UIAni.loop = true;
            this.m_MapHeroObj.m_UIAni.enabled = true;
            NGUITools.SetActive(this.m_MapHeroObj.gameObject, true);
        }
    }

    void ClickItem(GameObject go)
    {
        UISprite item = go.GetComponent<UISprite>();
        // Finds the clicked sprite's position in m_RewardPics and opens the tip for the item at
        // that position in m_RewardDatas.
        MainScreen.self.OpenItemTip(m_RewardDatas[Array.IndexOf(m_RewardPics, item)]);
    }
}
