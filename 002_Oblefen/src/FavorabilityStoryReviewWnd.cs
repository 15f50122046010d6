/*
 * Shows a hero's affection story review. Start picks region-specific title sprites, SetData
 * rebuilds a grid of story entries from the hero's quest chain, and ClickObj replays a chosen
 * entry's ending talk in the shared talk window. SetData starts an asynchronous load of the hero's
 * SD sprite and passes SetPicActive as the callback. That callback reads the hero group id back
 * from the sprite's GameObject name to set up the looping animation. m_StoryObjList holds the
 * created entries between calls, so calling SetData again for another hero first destroys the
 * previous entries.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// 好感度故事回顧視窗
/// </summary>
public class FavorabilityStoryReviewWnd : GeneralWnd<FavorabilityStoryReviewWnd>
{
    /// <summary>
    /// 英雄物件
    /// </summary>
    public GameObject m_HeroObj;
    /// <summary>
    /// 英雄圖
    /// </summary>
    public UISprite m_HeroPic;
    /// <summary>
    /// 英雄動畫
    /// </summary>
    public UISpriteAnimation m_HeroAni;
    /// <summary>
    /// 回顧故事物件Grid
    /// </summary>
    public UIGrid m_StoryReviewGrid;
    /// <summary>
    /// 目標
    /// </summary>
    public StoryObj m_Target;
    /// <summary>
    /// 資料庫英雄物件
    /// </summary>
    private DB_HERO_DATA m_HeroDBData;
    /// <summary>
    /// 回顧故事物件的List
    /// </summary>
    List<StoryObj> m_StoryObjList = new List<StoryObj>();

    /// <summary>
    /// 故事回顧標題
    /// </summary>
    public UISprite m_VientianeBookPic;

    /// <summary>
    /// 劇情回顧標題
    /// </summary>
    public UISprite m_DramaReviewPic;

    /// <summary>
    /// Region checks run in the order CH, JP, TI; any other region falls back to the TW atlas and
    /// sprite names.
    /// </summary>
    void Start()
    {
        //故事回顧標題

        if (GData.CheckCountry_CH() == true)
        {
            m_VientianeBookPic.LoadAndSetIconExbyAtlas("StoryDataTitle_ch", "uiWordForCH", true);
            m_DramaReviewPic.LoadAndSetIconExbyAtlas("StoryDataReplayTitle_ch", "uiWordForCH", true);
        }
        else if (GData.CheckCountry_JP() == true)
        {
            m_VientianeBookPic.LoadAndSetIconExbyAtlas("StoryDataTitle_JP", "uiWordForJP", true);
            m_DramaReviewPic.LoadAndSetIconExbyAtlas("drama_riview_JP", "uiWordForJP", true);
        }
        else if (GData.CheckCountry_TI() == true)
        {
            //判定泰文版
            m_VientianeBookPic.LoadAndSetIconExbyAtlas("StoryDataTitle_ti", "uiWordForTI", true);
            m_DramaReviewPic.LoadAndSetIconExbyAtlas("StoryDataReplayTitle_TI", "uiWordForTI", true);
        }
        else
        {
            //判定台版
            m_VientianeBookPic.LoadAndSetIconExbyAtlas("StoryDataTitle", "uiWordForTW", true);
            m_DramaReviewPic.LoadAndSetIconExbyAtlas("StoryDataReplayTitle", "uiWordForTW", true);
        }
    }
    
    /// <summary>
    /// 設置英雄資料
    /// </summary>
    /// <param name="cHeroDBData">資料庫英雄物件</param>
    public void SetData(DB_HERO_DATA cHeroDBData)
    {
        m_HeroDBData = cHeroDBData;
        _HERODATA_ cHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(m_HeroDBData.uXID);
        // The group lookup needs the hero record; if either record is missing, the method returns
        // before touching the existing list or any UI.
        _HEROGROUPDATA_ cHeroGroupData = cHeroData == null ? null : _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(cHeroData.uPicid);
        // Display number for each created entry; it counts only entries actually created, so it
        // stays contiguous when quests are skipped.
        int iNum = 1;

        if (cHeroData == null || cHeroGroupData == null)
            return;

        //如果List有值則把裡面的物件都刪掉
        if (m_StoryObjList.Count != 0)
        {
            //刪除舊的物件
            foreach (var storyObj in m_StoryObjList)
                DestroyObject(storyObj.gameObject);
            //清空Grid
            m_StoryReviewGrid.gameObject.transform.DetachChildren();
            // DetachChildren is needed because Unity destroys objects at the end of the frame, so
            // the old entries would otherwise still be grid children when Reposition runs below.
            m_StoryObjList.Clear();
        }

        // SetPicActive parses this name back with Convert.ToUInt32 to find the group data, so the
        // name must stay the numeric pic id.
        m_HeroPic.name = cHeroData.uPicid.ToString();
        // The first frame name is the SD pic id (the awake variant if the hero has the awake SD
        // set) plus "w-00"; SetPicActive later animates frames prefixed with the group's uSDPicID
        // plus "w-".
        var picName = GData.PlayerParams.GetCharaSDPicID(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet()) + "w-00";
        string picPath = GData.PlayerParams.GetCharaPath(m_HeroDBData.uXID, m_HeroDBData.IsAwakeSDSet());
        m_HeroPic.LoadAndSetIconExbyCharaSDPic(picName, picPath, SetPicActive, m_HeroPic, true, true);
        m_HeroAni.enabled = true;
        m_HeroObj.SetActive(true);

        // An empty feeling record is used when the player has none for this pic id, so entries are
        // still created.
        var heroFeeling = new DB_HERO_FEELING();
        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(cHeroData.uPicid))
            heroFeeling = GData.PlayerParams.m_HeroFeelings[cHeroData.uPicid];
        // Scans ten consecutive quest ids from uHeroQuestID; with uHeroQuestID 500 it reads 500 to
        // 509 and passes i + 1, that is 1 to 10, as the quest's place in the chain.
        for (uint i = 0; i < 10; i++)
        {
            _QUESTDATA_ questTask = _GAMEDATA_<uint, _QUESTDATA_>.GetData(cHeroGroupData.uHeroQuestID + i);
            // Quests whose uEDTalk is 0 have no ending talk to replay and get no entry.
            if (questTask.uEDTalk != 0 && heroFeeling != null)
            {
                StoryObj storyObj = StoryObj.Create(m_StoryReviewGrid.transform, Vector3.zero, ClickObj, iNum, questTask, (int)i + 1, heroFeeling);
                iNum++;
                m_StoryObjList.Add(storyObj);
            }
        }
        m_StoryReviewGrid.sorted = true;
        m_StoryReviewGrid.Reposition();
    }

    private void SetPicActive(System.Object obj)
    {
        // obj is the UISprite handed to LoadAndSetIconExbyCharaSDPic in SetData, whose GameObject
        // name holds the pic id.
        UISprite roleUISprite = obj as UISprite;
        UISpriteAnimation roleSpriteAnimations = roleUISprite.gameObject.GetComponent<UISpriteAnimation>();
        if (obj == null)
        {
            return;
        }

        _HEROGROUPDATA_ _cheroData = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(Convert.ToUInt32(roleUISprite.gameObject.name));

        // Frames named with the group's uSDPicID followed by "w-" are cycled at 8 frames per
        // second and looped.
        roleSpriteAnimations.namePrefix = _cheroData.uSDPicID + "w" + "-";
        roleSpriteAnimations.framesPerSecond = 8;
        roleSpriteAnimations.transform.localPosition = new Vector3(-190, 250, -2);
        roleSpriteAnimations.loop = true;

        NGUITools.SetActive(roleSpriteAnimations.gameObject, true);
    }

    /// <summary>
    /// 點擊某故事物件時，觸發此函式
    /// </summary>
    /// <param name="Obj">故事物件</param>
    private void ClickObj(StoryObj Obj)
    {
        // The clicked entry is kept in m_Target, and its quest's uEDTalk is what gets played.
        m_Target = Obj;
        if (m_Target.m_QuestTask != null)
        {
            // The talk window is created on first use and stored on MainScreen, so later clicks
            // reuse the same instance.
            if (MainScreen.self.m_TalkWnd == null)
            {
                // The new window is parented to MainScreen at m_TalkWndLocPos and activated before
                // its first use.
                MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
                MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
                MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;
                NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
            }
            
            MainScreen.self.m_TalkWnd.ObjShow(true);
            MainScreen.self.m_TalkWnd.MainTalkPlay(m_Target.m_QuestTask.uEDTalk, null, false,false,string.Empty);
        }
    }
}
