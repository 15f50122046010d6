/*
 * Builds one story entry row whose click behaviour depends on m_Type. A type-0 entry plays its
 * talk. Types 1, 2 and 4 ask for confirmation before jumping to the quest list, a map or an
 * activity map, and type 3 only shows the unlock condition. Create resolves the map id and
 * precondition text from map data, or from quest data when bType is set. It then wires the click
 * handler and calls SetData, which loads the hero ball icon and greys out any entry with a
 * non-zero m_Type.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;


public class LittleTitleObj : MonoBehaviour {

    public UILabel m_Title;

    public UISprite m_TitleBg;

    public UISprite m_HeroFace;

    public GameObject m_ShowTipBtn;

    /// <summary>
    /// 对话文本ID
    /// </summary>
    public uint m_TalkId;

    /// <summary>
    /// 英雄图片ID
    /// </summary>
    public uint m_PicId;


    /// <summary>
    /// 地图ID
    /// </summary>
    public uint m_MapId;


    /// <summary>
    /// 故事还没有开启 0 是已经开启 1主线 2 远征 3是解锁 4活动
    /// </summary>
    public uint m_Type;

    /// <summary>
    /// 前提条件描叙
    /// </summary>
    public string m_PreConditionString;

	public static LittleTitleObj Create(Transform parent,Vector3 pos,uint talkId,uint picid,uint mapid,uint type,string title,bool bType = false)
	{
        LittleTitleObj item = GData.dataLoadManager.LoadObject("LittleTitleObj", "ResGUI/VientianeBookWnd/").GetComponent<LittleTitleObj>();
		item.transform.parent = parent;
		item.transform.localPosition = pos;
        // The name is the numeric sum of the two ids, e.g. mapid 1002 with type 3 gives "1005".
        item.gameObject.name = (mapid + type).ToString();
		item.m_TalkId = talkId;
		item.m_PicId = picid;
		// When bType is false, mapid is a map id. When it is true, mapid is a quest id, and the
		// stored map id becomes that quest's uFinTar1.
		if (bType == false)
		{
			item.m_MapId = mapid;
			item.m_PreConditionString = string.Format(_STRINGDATA_.GetString(5821), _GAMEDATA_<uint,_MAPDATA_>.GetData(mapid).pName);
		}
		else
		{
			item.m_MapId = TELRELIN.GameData._GAMEDATA_<uint,_QUESTDATA_>.GetData(mapid).uFinTar1;
			item.m_PreConditionString = string.Format(_STRINGDATA_.GetString(5816), _GAMEDATA_<uint,_QUESTDATA_>.GetData(mapid).pName);
		}
		item.m_Type = type;
        item.m_Title.text = title;

        UIEventListener.Get(item.m_ShowTipBtn).onClick = item.HeroStoryTalk;

        item.gameObject.AddComponent<UIDragPanelContents>();

        NGUITools.SetActive(item.gameObject, true);

        item.SetData();
        return item;
    }

    public void HeroStoryTalk(GameObject obj)
    {
        //对话没有完成过
        if (m_Type == 0)
        {
            // The talk window is created on first use and kept on MainScreen, so later clicks
            // reuse it.
            if (MainScreen.self.m_TalkWnd == null)
            {
                MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
                MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
                MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;
                NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
            }
            MainScreen.self.m_TalkWnd.ObjShow(true);
            MainScreen.self.m_TalkWnd.MainTalkPlay(m_TalkId, null, false, false);
           
        }
        else if (m_Type == 1)
        {
            // GoQuestWnd is passed as the confirmation callback, and GoMapWnd and GoActivityMapWnd
            // are used the same way for types 2 and 4.
            AlertYesNo.Create(GeneralWnd<VientianeBookWnd>.m_Self.transform,new Vector3(0,0,-1200),_STRINGDATA_.GetString(5814),GoQuestWnd);    
        }
        else if (m_Type == 2)
        {
            AlertYesNo.Create(GeneralWnd<VientianeBookWnd>.m_Self.transform,new Vector3(0,0,-1200),_STRINGDATA_.GetString(5815),GoMapWnd);   
        }
        else if (m_Type == 3)
        {
            // Type 3 shows only the precondition text and offers no navigation; any m_Type above 4
            // does nothing.
            AlertWnd.Create(GeneralWnd<VientianeBookWnd>.m_Self.transform, new Vector3(0, 0, -1200), m_PreConditionString);
        }
        else if (m_Type == 4)
        {
            AlertYesNo.Create(GeneralWnd<VientianeBookWnd>.m_Self.transform, new Vector3(0, 0, -1200), _STRINGDATA_.GetString(5815), GoActivityMapWnd);
        }
        else
            return;
    }

    public void SetData()
    {
        // herodata is used without a null check, so m_PicId must be a valid hero-group id.
        _HEROGROUPDATA_ herodata = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(m_PicId);
        m_HeroFace.LoadAndSetIconExbyMercBall(m_PicId.ToString(), herodata.pBallPath);
        if (m_Type != 0)
        {
            m_HeroFace.color = Color.gray;
            m_TitleBg.color = Color.gray;
        }
               
        
    }

    private void GoQuestWnd()
    {
        MainScreen.self.OpenQuestListWnd();
        // The quest list window is registered on the back-key stack before the main quest list is
        // opened inside it.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.QUEST_LIST_WND);
        MainScreen.self.m_QuestWndList.OpenMainQuestList(m_ShowTipBtn);
    }

    /// <summary>
    /// For quest-based entries, m_MapId holds the quest's uFinTar1, so that is the map it jumps to.
    /// </summary>
    private void GoMapWnd()
    {
        //立即移动到对应的区域
        MainScreen.self.OpenMapWnd_ShortCut(m_MapId, false, null, 0);
	}

    /// <summary>
    /// 打开活动地图
    /// </summary>
    private void GoActivityMapWnd()
    {
        // Acts only when CanClickBtn(1) allows. It posts a C2M_LoadSPArea packet with no fields
        // set, then records this entry's map id on the book window.
        if (GData.PlayerParams.CanClickBtn(1))
        {
            C2M_LoadSPArea loadscenariownd = new C2M_LoadSPArea();

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(loadscenariownd);
            GeneralWnd<VientianeBookWnd>.m_Self.SetActiveMapID(m_MapId);

        }

    }

}
