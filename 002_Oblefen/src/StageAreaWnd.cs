/*
 * Runs one area's stage map. It draws a point for each map in the area and chains of small points
 * between neighbouring points, and it walks a hero sprite from point to point. It also shows the
 * selected map's details and drop items, and starts the talk, drop-list, raid and battle actions.
 * Create builds the panel, and the caller must then call SetData, which fills m_PointObjs and
 * places the hero. Every handler reads the current map through m_PointObjs[m_NowHeroIndex]. While
 * SDHeroMove runs, m_IsMove makes the four left-side button handlers and the point-click callback
 * return early. SDHeroMove ends by calling SetStatusArea, so the details follow the hero's
 * position.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

#region 關卡左側
/// <summary>
/// Each entry of m_PointObjs sits at the same index as its map in m_MapIDs, and
/// m_StageSmallPointAreaObjs[i] holds the chain from point i to point i+1.
/// </summary>
public class StageAreaWnd : MonoBehaviour {
    /// <summary>
    /// Number of drop slots that SetStatusArea hides and SetDropItemData fills, so m_DropItemBtn
    /// and m_DropItemIcon need at least six elements each.
    /// </summary>
    public const int ITEMLIST_LENGTH = 6;

    [HideInInspector]
    public Transform m_PointParent;

    [HideInInspector]
    public Transform[] m_SmallPointParents = new Transform[15];

    StageSmallPointAreaObj[] m_StageSmallPointAreaObjs = new StageSmallPointAreaObj[15];
    /// <summary>
    /// Rebuilt by every SetData call, one StagePointObj per map of the area, in the order
    /// _MAPDATA_.GetAreaMaps returns.
    /// </summary>
    List<StagePointObj> m_PointObjs = new List<StagePointObj>();

    public TweenPosition m_HeroTweenP;

    StagePointObj m_TargetObj;
    MapHeroObj m_aMapHeroObj;
    uint[] m_MapIDs = new uint[0];
    _AREADATA_ m_AreaData;

    /// <summary>
    /// Index into m_PointObjs of the point where the hero stands; it selects the map for talk,
    /// raids, battle and the status area.
    /// </summary>
    int m_NowHeroIndex = 0;
    
    #region Menu //左側按鈕
    // Wave 戰鬥劇情
    public GameObject m_BattleTalkBtn;

    // Wave 關卡情報
    public GameObject m_DropInfoBtn;

    // 關卡情報 timeChallange
    public GameObject m_RaidBtn;

    // 進入戰鬥
    public GameObject m_GoBattleBtn;

    #endregion
 
    #region Status //詳細資訊
    // 標題
    public UILabel m_ChapterTitle;

    // 地名
    public UILabel m_ChapterName;

    // 德文:Der eingeladene Platz 建議等級
    public UILabel m_PickLevel;

    // 德文:Wieviel brauchen sie 	消耗AP
    public UILabel m_SpendAP;

    // 德文:Wieviel Wellen 波數
    public UILabel m_WaveNum;

    public UIButton[] m_DropItemBtn;
    public UISprite[] m_DropItemIcon;

    public GameObject[] m_ItemObj; //掉落物

    public UIDragScrollView m_DropListScrollView;

    private List<uint> m_ItemXIDList;
    #endregion

    /// <summary>
    /// 狀態
    /// </summary>
	public UISprite[] m_BuffIcon;
	public GameObject m_CheckStatus;
	public GameObject m_LimitTip;

    /// <summary>
    /// Set only for the length of an SDHeroMove walk.
    /// </summary>
    bool m_IsMove = false;

	bool m_FirstWin = false;

    /// <summary>
    /// Raid count picked in OnSendRaids and read later by SendRaidsTen when the player picks the
    /// larger option in the dialog.
    /// </summary>
    uint m_RaidsNum = 10;

    /// <summary>
    /// Original icon scales, captured on the first SetItemData call so that the 80 percent shrink
    /// for type 6 items never compounds when a slot is reused.
    /// </summary>
    Vector3[] m_DropItemIconScale;

    #region GameFunction
    /// <summary>
    /// Handlers are added with +=, so each button gets one subscription per Start.
    /// </summary>
    void Start() {
        UIEventListener.Get(m_BattleTalkBtn).onClick += PlayBattleTalk;
        UIEventListener.Get(m_DropInfoBtn).onClick += OpenItemDropListWnd;
        UIEventListener.Get(m_RaidBtn).onClick += OnSendRaids;
        UIEventListener.Get(m_GoBattleBtn).onClick += OpenInviteFriendWnd;

        foreach (UIButton btn in m_DropItemBtn) {
            UIEventListener.Get(btn.gameObject).onClick += ClickDropItemBtn;
        }
    }

    /// <summary>
    /// Loads and shows the prefab under parent and copies the parent's layer onto it; the areaID
    /// argument is not used here, so the caller still has to call SetData.
    /// </summary>
    public static StageAreaWnd Create(Transform parent, Vector3 pos, uint AreaID,bool firstWin) {
        StageAreaWnd obj = GData.dataLoadManager.LoadObject("StageAreaWnd", "ResGUI/MapWnd").GetComponent<StageAreaWnd>();
        DataLoadManager.InitTransform(parent, obj.transform);
        obj.transform.localPosition = pos;
        NGUITools.SetLayer(obj.gameObject, parent.gameObject.layer);
        obj.gameObject.SetActive(true);
		obj.m_FirstWin = firstWin;
        return obj;
        
    }

    #endregion

    /// <summary>
    /// 播放
    /// </summary>
    #region PlayTalk
    private void PlayBattleTalk(GameObject Obj) {
        // A map with a start talk plays that talk and chains CheckEDTalk after it; a map without
        // one plays its end talk directly. For example, uSTTalk 3 and uEDTalk 4 play talk 3, with
        // CheckEDTalk passed on to start talk 4.
        if (m_IsMove) return;
        _MAPDATA_ mapData = m_PointObjs[m_NowHeroIndex].m_MapData;

        if (mapData.uSTTalk > 0) {
            PlayTalk(mapData.uSTTalk);
        } else if (mapData.uEDTalk > 0) {
            PlayTalk(mapData.uEDTalk, true);
        }

    }

    /// <summary>
    /// Public so it can be handed to TalkWnd.MainTalkPlay as the callback after a start talk; it
    /// reads the map at m_NowHeroIndex when it is called.
    /// </summary>
    public void CheckEDTalk() {
        _MAPDATA_ mapData = m_PointObjs[m_NowHeroIndex].m_MapData;
        if (mapData.uEDTalk > 0) {
            PlayTalk(mapData.uEDTalk, true);
        }
    }


    /// <summary>
    /// Loads a new TalkWnd on each call and stores it in MainScreen.self.m_TalkWnd. An end talk
    /// gets a null callback, so the chain stops after it. A talkID of 0 does nothing.
    /// </summary>
    private void PlayTalk(uint talkID, bool edtalk = false) {
        if (talkID != 0) {
            MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
            MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
            MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;
            NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
            MainScreen.self.m_TalkWnd.ObjShow(true);
            if (edtalk == true)
                MainScreen.self.m_TalkWnd.MainTalkPlay(talkID, null);
            else
                MainScreen.self.m_TalkWnd.MainTalkPlay(talkID, CheckEDTalk);
        }
    }
    #endregion

    /// <summary>
    /// 打開掉落物列表介面
    /// </summary>
    private void OpenItemDropListWnd(GameObject Obj) {
        // The drop-list window opens 250 units lower in z than this panel. It also registers a
        // back-key entry that maps the info window back to the map window.
        if (m_IsMove) return;
        if (Obj != null) {
            _MAPDATA_ mapData = m_PointObjs[m_NowHeroIndex].m_MapData;
            if (mapData != null && mapData.cDropItem != null) {
                Vector3 pos = gameObject.transform.localPosition;
                pos.z -= 250;
                MapInfoWnd.Create(transform, pos);
				GeneralWnd<MapInfoWnd>.m_Self.ObjShow(true);
                GeneralWnd<MapInfoWnd>.m_Self.SetData(mapData.cDropItem, m_AreaData,mapData);
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_INFO_WND, BackKeys.BackBtnType.MAP_WND);
            }
        }
    }
    
    /// <summary>
    /// Raids need item 252 in stock. The count is the item stock capped at 10, then capped again by
    /// how many runs the current AP pays for. For example, with 25 items, 34 AP and a cost of 8,
    /// the count goes 25 to 10 to 34/8 = 4. A cost of -1 aborts silently. Too little AP offers
    /// RecoverAp instead.
    /// </summary>
    private void OnSendRaids(GameObject Obj) {
        if (m_IsMove) return;

        string pItemName = _ITEMDATA_.GetData(252).pName;
        DB_ITEM_DATA Item = GData.PlayerParams.FindItem(252);
        if (Item == null ||Item.uNum == 0) //如果沒有道具
        {
            MainScreen.SendNote(5040, new object[] { pItemName }); //通知跳窗
            return;
        }

        uint u_SendNum = Item.uNum > 10 ? 10 : Item.uNum;

        _MAPDATA_ mapData = m_PointObjs[m_NowHeroIndex].m_MapData;
        if (mapData == null) return;

        int nGetAP = GData.PlayerParams.GetCostAp(mapData.id);
        if (nGetAP == -1) return;
        int nAP = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit());
        if (nGetAP > nAP) //如果AP不夠
        {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(5001), RecoverAp/*callback*/);
            return;
        }

        // Integer division floors, so leftover AP below one run's cost is ignored.
        if(u_SendNum > ((uint)(nAP / nGetAP))) //如果要打的次數超過拿得到的次數
        {
            u_SendNum = ((uint)(nAP / nGetAP));
        }

        // Stored because the dialog callbacks take no arguments, and SendRaidsTen needs the
        // computed count.
        m_RaidsNum = u_SendNum;

        // A count above one shows two choices, one run or u_SendNum runs; a count of exactly one
        // shows only the single-run button.
        if (u_SendNum != 1)
        {
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300),string.Format(_STRINGDATA_.GetString(5041),pItemName,Item.uNum),SendRaidsOne,SendRaidsTen, 
                              string.Format(_STRINGDATA_.GetString(5039) ,1), string.Format(_STRINGDATA_.GetString(5039),u_SendNum),false,false, true, false);
        }
        else
        {
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(5041), pItemName, Item.uNum), SendRaidsOne, null,
                              string.Format(_STRINGDATA_.GetString(5039), 1), "",false, false, true, false);
        }

    }

    /// <summary>
    /// Callback from the AP alert; the recover window opens under this panel's parent.
    /// </summary>
    private void RecoverAp() {
        MainScreen.self.OpenRecoverApWnd(transform.parent.gameObject, new Vector3(0, 0, -1500), BackKeys.BackBtnType.NULL);
    }

    /// <summary>
    /// Reads the map at click time from m_NowHeroIndex and posts only when CanClickBtn(1) passes
    /// and the map id is nonzero.
    /// </summary>
    private void SendRaidsOne() {
        if (GData.PlayerParams.CanClickBtn(1) && m_PointObjs[m_NowHeroIndex].m_MapData.id != 0) {
            NetworkTask.PostPacket(new C2M_Raids() { mapID = m_PointObjs[m_NowHeroIndex].m_MapData.id, count = 1 });
        }
    }

    /// <summary>
    /// Same checks as SendRaidsOne, but the count comes from m_RaidsNum as set by the last
    /// OnSendRaids call.
    /// </summary>
    private void SendRaidsTen() {
        if (GData.PlayerParams.CanClickBtn(1) && m_PointObjs[m_NowHeroIndex].m_MapData.id != 0) {
            NetworkTask.PostPacket(new C2M_Raids() { mapID = m_PointObjs[m_NowHeroIndex].m_MapData.id, count = (int)m_RaidsNum });
        }
    }
    
    /// <summary>
    /// 讀 邀請隊友介面
    /// </summary>
    /// <param name="obj"></param>
    private void OpenInviteFriendWnd(GameObject obj) {
        // Applies the same AP checks as OnSendRaids, but this alert sits at z -1500. Only when the
        // AP covers the cost does the invite window open for the current map id.
        if (m_IsMove) return;
        _MAPDATA_ mapData = m_PointObjs[m_NowHeroIndex].m_MapData;
        int nAP = GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit());
        int nGetAP = GData.PlayerParams.GetCostAp(mapData.id);
        if (  nGetAP == -1) return;
        if (nGetAP > nAP) //如果AP不夠
        {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5001), RecoverAp/*callback*/);
            return;
        }

        MainScreen.self.OpenInviteFriendBattleWnd(mapData.id, false);
    }

    #region ClickItemBtn //點按鈕
	/// <summary>
	/// Turns the clicked button into its slot index with Array.IndexOf, then reads the item id at
	/// that same index in m_ItemXIDList. SetDropItemData fills slot i from list index i, so the two
	/// stay aligned.
	/// </summary>
	void ClickDropItemBtn(GameObject go) {
		UIButton btn = go.GetComponent<UIButton>();
		ShowItemInfo(m_ItemXIDList[Array.IndexOf<UIButton>(m_DropItemBtn, btn)]);
	}
	/// <summary>
	/// Unknown item ids do nothing. Type 6 items open a hero preview built from the first entry of
	/// the special item's nItem; other items open the normal item tip.
	/// </summary>
	void ShowItemInfo(uint itemID) {
		_ITEMDATA_ itemdata = _ITEMDATA_.GetData(itemID);
		if(itemdata == null) {return;}
		if(itemdata.cType == 6) {
			_SPECIALITEMDATA_ specitem = _SPECIALITEMDATA_.GetData((uint)itemdata.nSPVal);
			FriendDataTip.Create(MainScreen.self.transform, new Vector3(0, 0, -1260));
			GeneralWnd<FriendDataTip>.m_Self.m_infotype = FriendDataTip.INFOTYPE.HERO;
			GeneralWnd<FriendDataTip>.m_Self.SetData(CreateFakeHero((uint)specitem.nItem[0]));
		} else {
			MainScreen.self.OpenItemTip(itemID);
		}
	}
	/// <summary>
	/// Builds a display-only level-1 hero with zero experience and zero reinforcements, and with
	/// the weapon and armor from the hero table. It returns null when the hero id has no table
	/// entry.
	/// </summary>
	DB_HERO_DATA CreateFakeHero(uint uHeroID) {
		DB_HERO_DATA hero = new DB_HERO_DATA();
		_HERODATA_ herodata = _HERODATA_.GetData(uHeroID);
		if(herodata == null) {return null;}
        hero.lUniqID = Utility.lUnique;
		hero.nLevel = 1;
		hero.lAccID = 0;
		hero.lExp = 0;
		hero.uFlag = 0;
		hero.uXID = uHeroID;
		hero.lDeleteTime = 0;
		hero.uGP = 0;
		hero.uWeapon = herodata.uWeapon;
		hero.uWReinHP = 0;
		hero.uWReinATK = 0;
		hero.uWReinDEF = 0;
		hero.uWReinCRIT = 0;
		hero.uArmor = herodata.uArmor;
		hero.uAReinHP = 0;
		hero.uAReinATK = 0;
		hero.uAReinDEF = 0;
		hero.uAReinCRIT = 0;
		return hero;
	}

    #endregion

    /// <summary>
    /// Rebuilds the whole panel for areaID. It first clears the old points and chains, then creates
    /// new ones and places the hero. Either it fills the status area, or, right after a first win,
    /// it starts the reveal animation that leads into SDHeroMove.
    /// </summary>
    public void SetData(uint areaID) {

        // The old points are destroyed before the new area is looked up, so an unknown area or
        // mismatched data leaves the panel empty.
        foreach (StagePointObj obj in m_PointObjs) {
            DestroyObject(obj.gameObject);
        }
        m_PointObjs.Clear();

        foreach (Transform smallParent in m_SmallPointParents) {
            if (smallParent == null) continue;
            for (int j = 0; j < smallParent.childCount; j++) {
                Destroy(smallParent.GetChild(j).gameObject);
            }
        }

        _AREADATA_ Areadata;
        Areadata = _AREADATA_.GetData(areaID);
        if (Areadata == null) return;
        m_AreaData = Areadata;

        List<AreaPosition> position_list = _AREADATA_.GetPosition(m_AreaData.pPosition); //關卡座標
        uint[] maps = _MAPDATA_.GetAreaMaps(areaID); //毎個area中有幾個map

        // Each map needs exactly one table position, paired by index; any mismatch stops the
        // build.
        if (position_list.Count <= 0 || maps.Length <= 0 || position_list.Count != maps.Length) return;

        m_MapIDs = maps;
      
        uint nowMapid = 0;

        // Records the last map with rate 1 before the first map with rate 0. Rates [1,1,0,1] give
        // the second map's id. Values other than 0 and 1 neither record nor stop the loop.
        for (int i = 0; i < m_MapIDs.Length; i++) {
            byte tmpMaprate = GData.PlayerParams.GetMapRate(m_MapIDs[i]);

            if (tmpMaprate == 1) {
                nowMapid = m_MapIDs[i];
            }
            else if (tmpMaprate == 0) {
                break;
            }
        }
 

        for (int i = 0; i < m_MapIDs.Length; i++) {
         
            //設定關卡--普通戰鬥按鈕
            StagePointObj obj = StagePointObj.Create(m_PointParent, new Vector3(position_list[i].position_x, position_list[i].position_y, 0), StageObjClickCallBack,
                m_MapIDs[i], areaID, (i == m_MapIDs.Length - 1 )? true : false,( i == 0 ) ? true : false, m_MapIDs[i] <= (nowMapid + 1));
            m_PointObjs.Add(obj);

        }

        // Each chain connects point i to point i+1 and is shown as finished when map i has a
        // nonzero rate.
        for (int i = 0; i < m_PointObjs.Count -1; i++) {


            //設定連接關卡小星星
            if (m_SmallPointParents[i].childCount != 0) {
                for (int j = 0; j < m_SmallPointParents[i].childCount; j++) {
                    GameObject SmallPointobj = m_SmallPointParents[i].GetChild(j).gameObject;
                    Destroy(SmallPointobj);
                }
            }

            m_StageSmallPointAreaObjs[i] = StageSmallPointAreaObj.Create(m_SmallPointParents[i]);
            Vector3 nodestart = m_PointObjs[i].transform.localPosition;
            Vector3 nodeend = m_PointObjs[i + 1].transform.localPosition;
            m_StageSmallPointAreaObjs[i].transform.localPosition = nodestart;
            byte tmpmaprate = GData.PlayerParams.GetMapRate(m_PointObjs[i].m_MapData.id);
            bool bfinish = tmpmaprate == 0  ? false : true;
            m_StageSmallPointAreaObjs[i].SetData(nodestart, nodeend , bfinish);
        }

        //主角--播放動作
        DB_HERO_DATA herodata = GData.PlayerParams.GetMainHero();
        // The hero sprite is created once at half scale and reused across later SetData calls.
        if (m_aMapHeroObj == null) {
            m_aMapHeroObj = GData.dataLoadManager.LoadObject("MapHeroObj", "ResGUI/MapWnd/").GetComponent<MapHeroObj>();
            m_aMapHeroObj.transform.parent = base.transform;
            m_aMapHeroObj.transform.eulerAngles = Vector3.zero;
            m_aMapHeroObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            NGUITools.SetActive(m_aMapHeroObj.gameObject, true);
            
            m_aMapHeroObj.SetPvPHero(herodata, false);
        }

        //判斷玩家目前的關卡進度
        int startNumber = 0;
        // Finds the point after the cleared prefix, clamped to the last index. Rates [1,1,0,0]
        // give 2, and all four cleared gives 3. Unlike the first loop, any rate other than 1 stops
        // the scan.
        for (int i = 0; i < m_PointObjs.Count; i++) {
            byte tmpmaprate = GData.PlayerParams.GetMapRate(m_PointObjs[i].m_MapData.id);
            if (tmpmaprate == 1) {
                startNumber = i + 1 < m_PointObjs.Count ? i + 1 : i ;
            }
            else {
                break;
            }

        }
//--------------------------------
        if (!MapWnd2.m_FirstWin)
        {
            // Outside the first-win flow, an open MapWnd2 puts the hero back at the last played
            // map when that map is in this area.
            if (GeneralWnd<MapWnd2>.m_Self != null) {
                StagePointObj tarObj = m_PointObjs.Find(x => x != null && x.m_MapData.id == MapWnd2.m_LastMapID);
                if (tarObj != null)
                    startNumber = m_PointObjs.IndexOf(tarObj);
            }
        }
        else
        {
            // After a first win, the hero stands on the map just played. The next point's icon
            // changes, its chain is hidden, and the point's particle plays; EndShowParticle then
            // reveals the chain and walks on. The early return skips SetStatusArea, which
            // SDHeroMove calls when it finishes.
            if (MapWnd2.m_AfterBattle)
            {
                StagePointObj tarObj = m_PointObjs.Find(x => x != null && x.m_MapData.id == MapWnd2.m_LastMapID);
                if (tarObj != null)
                    startNumber = m_PointObjs.IndexOf(tarObj);

                // When the played map is the area's last point, this branch only logs and then
                // returns without placing the hero or filling the status area.
                if (startNumber + 1 == m_PointObjs.Count)
                {
                    Debug.Log("FirstFinishAllArea");
                }
                else
                {
                    int finishMap = startNumber + 1;
                    m_NowHeroIndex = startNumber;
                    m_aMapHeroObj.transform.localPosition = new Vector3(m_PointObjs[startNumber].transform.localPosition.x, m_PointObjs[startNumber].transform.localPosition.y + 68, -10);

                    if (finishMap != m_PointObjs.Count - 1)
                    {
                        m_PointObjs[finishMap].m_MainPic.spriteName = "StagePoint_D";
                    }
                    else {
                        m_PointObjs[finishMap].m_MainPic.color = Color.grey;
                    }
                    m_StageSmallPointAreaObjs[startNumber].gameObject.SetActive(false);
                    foreach (StageSmallPointObj SmallObj in m_StageSmallPointAreaObjs[startNumber].m_PointList)
                    {
                        SmallObj.gameObject.SetActive(false);
                    }
                    m_PointObjs[finishMap].StartParticle(EndShowParticle);
                }
                // Cleared so that a later SetData does not replay the reveal.
                MapWnd2.m_AfterBattle = false;
                return;
            }
        }
//--------------------------------
        m_NowHeroIndex = startNumber;
     
        // The hero sits 68 units above its point, at z -10.
        m_aMapHeroObj.transform.localPosition = new Vector3(m_PointObjs[startNumber].transform.localPosition.x, m_PointObjs[startNumber].transform.localPosition.y + 68, -10);

        SetStatusArea();
    }


    /// <summary>
    /// Completion callback given to StartParticle; it starts the coroutine by its string name.
    /// </summary>
    void EndShowParticle()
    {
        StartCoroutine("EndPartical");
    }

    /// <summary>
    /// Re-enables the chain at m_NowHeroIndex and fades each small point in over 0.2 s, one after
    /// another. Five small points take about one second. It then walks the hero one point forward.
    /// </summary>
    IEnumerator EndPartical() {
        m_StageSmallPointAreaObjs[m_NowHeroIndex].gameObject.SetActive(true);
        foreach (StageSmallPointObj SmallObj in m_StageSmallPointAreaObjs[m_NowHeroIndex].m_PointList)
        {
            SmallObj.gameObject.SetActive(true);
            TweenAlpha SmallpointA = SmallObj.gameObject.AddComponent<TweenAlpha>();
            SmallpointA.duration = 0.2f;
            SmallpointA.from = 0.0f;
            SmallpointA.to = 1.0f;
            yield return new WaitForSeconds(0.2f);

        }

        StartCoroutine(SDHeroMove(m_NowHeroIndex + 1));
        yield break;
    }


    #region StatusArea //詳細資料
    /// <summary>
    /// Fills the labels, buttons, buff icons and drop slots for the map at m_NowHeroIndex.
    /// </summary>
    private void SetStatusArea() {
        _MAPDATA_ mapData = m_PointObjs[m_NowHeroIndex].m_MapData;
   
        // A name starting with "[" loses its first eight characters for the title.
        m_ChapterTitle.text = m_AreaData.pName.Substring(0, 1) == "[" ? m_AreaData.pName.Remove(0, 8) : m_AreaData.pName;

        m_ChapterName.text = mapData.pName;

        int nGetAP = GData.PlayerParams.GetCostAp(mapData.id);
        // A cost of -1 returns here, so the wave count, level, buttons, buffs and drops keep the
        // previous map's values.
        if (nGetAP == -1) return;
        m_SpendAP.text = nGetAP.ToString();

        m_WaveNum.text = _WAVEDATA_.GetMapWaves(mapData.id).Length.ToString();
        // The first wave's id is map id times 100 plus 1, so map 1203 looks up wave 120301.
        // Without that wave, the level label keeps its old text.
        _WAVEDATA_ WaveData = _WAVEDATA_.GetData(mapData.id * 100 + 1);
        if (WaveData != null) {
            if (mapData.recommendLevel != 0)
            {
                m_PickLevel.text = mapData.recommendLevel.ToString();
            }
            else
            {
                m_PickLevel.text = WaveData.nHeroLv.ToString();
            }
            
        }

        // The raid and talk buttons only show for maps whose rate is nonzero.
        m_RaidBtn.SetActive(GData.PlayerParams.GetMapRate(mapData.id) == 0 ? false : true);

        m_BattleTalkBtn.SetActive(GData.PlayerParams.GetMapRate(mapData.id) == 0?false : true);

        // All icons are cleared, then filled from index 0 in the order below. A resist flag takes
        // the place of the plain sleep or silent icon, so at most five icons are set.
        int count = 0;
        foreach (UISprite sp in m_BuffIcon)
        {
            sp.atlas = null;
            sp.spriteName = string.Empty;
        }

        if (mapData.nosp > 0) { m_BuffIcon[count++].LoadAndSetIconExbyAtlas("nosp", "ui05", true); }
        if (mapData.resistDizzy > 0) { m_BuffIcon[count++].LoadAndSetIconExbyAtlas("Anti_Spin", "ui05", true); }
        if (mapData.resistSleep > 0) { m_BuffIcon[count++].LoadAndSetIconExbyAtlas("Anti_Sleep", "ui05", true); }
        else if (mapData.sleep > 0) { m_BuffIcon[count++].LoadAndSetIconExbyAtlas("sleep", "ui05", true); }
        if (mapData.resistSilent > 0) { m_BuffIcon[count++].LoadAndSetIconExbyAtlas("Anti_Silent", "ui05", true); }
        else if (mapData.silent > 0) { m_BuffIcon[count++].LoadAndSetIconExbyAtlas("silent", "ui05", true); }
        if (mapData.poison > 0) { m_BuffIcon[count++].LoadAndSetIconExbyAtlas("poison", "ui05", true); }

        if (count == 0)
        {
            m_CheckStatus.SetActive(false);
        }
        else
        {
            m_CheckStatus.SetActive(true);
            // The tip background is 16 + 50 units wide per icon, so three icons give 166.
            m_LimitTip.transform.localScale = new Vector3(16 + 50 * count, m_LimitTip.transform.localScale.y, m_LimitTip.transform.localScale.z);
        }

        // Hiding every slot first stops drops left over from the previous map from staying
        // visible.
        for (int i = 0; i < ITEMLIST_LENGTH; ++i) {
            m_DropItemBtn[i].gameObject.SetActive(false);
            m_DropItemIcon[i].gameObject.SetActive(false);
        }
        SetDropItemData(mapData.cDropItem);
    }

    /// <summary>
    /// Keeps the list itself for ClickDropItemBtn and fills at most ITEMLIST_LENGTH slots. A null
    /// list fills none, and an id of 0 leaves its slot hidden while later ids keep their own index.
    /// </summary>
    public void SetDropItemData(List<uint> cItemXIDList) {
        
        m_ItemXIDList = cItemXIDList;

        int nLoopTimes = m_ItemXIDList == null ? 0 : ((m_ItemXIDList.Count > ITEMLIST_LENGTH)? ITEMLIST_LENGTH : m_ItemXIDList.Count);
        for (int i = 0;i < nLoopTimes;i++) {
            if(m_ItemXIDList != null && m_ItemXIDList[i] > 0)
                SetItemData(m_ItemXIDList[i], i); 
        }
    }
  
    /// <summary>
    /// Shows slot nIndex only when the item id is in the item table; otherwise the slot stays
    /// hidden.
    /// </summary>
    public void SetItemData(uint ItemXID,int nIndex) {
        _ITEMDATA_ itemdata = _ITEMDATA_.GetData(ItemXID);
        if (itemdata != null) {
            m_DropItemBtn[nIndex].gameObject.SetActive(true);
            m_DropItemIcon[nIndex].gameObject.SetActive(true);
            if (m_DropItemIconScale == null) {
                m_DropItemIconScale = new Vector3[m_DropItemIcon.Length];
                for (int i = 0; i < m_DropItemIcon.Length; i++)
                    m_DropItemIconScale[i] = m_DropItemIcon[i].gameObject.transform.localScale;
            }
			// Type 6 items show a hero ball icon for the first hero in the special item, at 80 percent
			// of the slot's original scale, so a reused slot keeps its size.
			if(itemdata.cType == 6) {
				_SPECIALITEMDATA_ specitem = _SPECIALITEMDATA_.GetData((uint)itemdata.nSPVal);
				_HERODATA_ herodata = _HERODATA_.GetData((uint)specitem.nItem[0]);
				_HEROGROUPDATA_ herogroup = _HEROGROUPDATA_.GetData(herodata.uPicid);
                string id = GData.PlayerParams.GetGroupCharaPic(herodata.id);
				m_DropItemIcon[nIndex].LoadAndSetIconExbyMercBall(id,herogroup.pBallPath, null, null);
				Vector3 size = m_DropItemIconScale[nIndex];
				m_DropItemIcon[nIndex].gameObject.transform.localScale = new Vector3(size.x * 0.8f,size.y * 0.8f,size.z);
			} else {
            m_DropItemIcon[nIndex].gameObject.transform.localScale = m_DropItemIconScale[nIndex];
            m_DropItemIcon[nIndex].LoadAndSetIconExbyItemIcon(itemdata.pIcon, itemdata.pPath, null, null);
			}
        }
    }

    #endregion

    #region ClickObj 改變英雄位置
    /// <summary>
    /// Clicking the point the hero already stands on, or clicking during a walk, does nothing; any
    /// other point starts a walk to it.
    /// </summary>
    void StageObjClickCallBack(StagePointObj obj) {
        int mapIndex = m_PointObjs.FindIndex(x => x != null && x == obj);

        if (m_IsMove) { return; }

        if (m_NowHeroIndex != mapIndex) {
            StartCoroutine(SDHeroMove(mapIndex));
        }
        
    }

#endregion

    /// <summary>
    /// Walks the hero point by point to MapPointIndex along the small-point chains at 1200 units
    /// per second. Each leg lasts distance / speed, so 600 units take 0.5 s. The sprite uses the
    /// "r-" frames while walking and the "w-" frames at the end. Each chain needs at least one
    /// small point.
    /// </summary>
    IEnumerator SDHeroMove(int MapPointIndex) {
        float speed = 1200f;
        float durationtime = 0.16f;
        m_IsMove = true;
        m_HeroTweenP = m_aMapHeroObj.gameObject.GetComponent<TweenPosition>();
        if (m_HeroTweenP == null) {
            m_HeroTweenP = m_aMapHeroObj.gameObject.AddComponent<TweenPosition>();
        }
        m_HeroTweenP.duration = durationtime;

        //改變人物圖
        string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aMapHeroObj.m_Hero.uXID,m_aMapHeroObj.m_Hero.bAwakeSDSet) + "r-";
;
        m_aMapHeroObj.m_UIAni.namePrefix = SDPicID;
        m_aMapHeroObj.m_UIAni.Reset();

        // A backward walk runs each chain i-1 from its last small point down to its first, then
        // steps onto point i-1.
        if (m_NowHeroIndex > MapPointIndex) {

            for (int i = m_NowHeroIndex; i > MapPointIndex; i--) {

                StageSmallPointAreaObj TarObj = m_StageSmallPointAreaObjs[i - 1];

                int SmallCount = TarObj.m_PointList.Count;

                m_HeroTweenP.from = m_HeroTweenP.transform.position;
                m_HeroTweenP.to = TarObj.m_PointList[SmallCount - 1].transform.localPosition + TarObj.transform.localPosition + new Vector3(0, -(m_aMapHeroObj.m_Hero.GroupData.nOffsetY * m_aMapHeroObj.transform.localScale.y));
                durationtime = Vector3.Distance(m_HeroTweenP.from, m_HeroTweenP.to) / speed;

                m_HeroTweenP.duration = durationtime;

                // The facing is set once per leg, at its first tween: moving right rotates 180
                // degrees around Y, otherwise the rotation is reset.
                if (m_HeroTweenP.from.x < m_HeroTweenP.to.x)
                {
                    m_HeroTweenP.transform.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
                }
                else
                {
                    m_HeroTweenP.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }

                m_HeroTweenP.Reset();
                m_HeroTweenP.Play(true);
                yield return new WaitForSeconds(durationtime);
                for (int j = SmallCount - 1; j >= 0; j--) {
                    if ((j - 1) >= 0) {
                        m_HeroTweenP.from = m_HeroTweenP.transform.position;
                        m_HeroTweenP.to = TarObj.m_PointList[j - 1].transform.localPosition + TarObj.transform.localPosition + new Vector3(0, -(m_aMapHeroObj.m_Hero.GroupData.nOffsetY * m_aMapHeroObj.transform.localScale.y));
                        durationtime = Vector3.Distance(m_HeroTweenP.from, m_HeroTweenP.to) / speed;

                        m_HeroTweenP.duration = durationtime;

                        m_HeroTweenP.Reset();
                        m_HeroTweenP.Play(true);
                        yield return new WaitForSeconds(durationtime);
                    }
                }

                m_HeroTweenP.from = m_HeroTweenP.transform.position;
                m_HeroTweenP.to = m_PointObjs[i - 1].transform.position + new Vector3(0, -(m_aMapHeroObj.m_Hero.GroupData.nOffsetY * m_aMapHeroObj.transform.localScale.y));
                m_HeroTweenP.to.z = -10;
                durationtime = Vector3.Distance(m_HeroTweenP.from, m_HeroTweenP.to) / speed;

                m_HeroTweenP.duration = durationtime;
                m_HeroTweenP.Reset();
                m_HeroTweenP.Play(true);
                yield return new WaitForSeconds(durationtime);
                m_NowHeroIndex = i;
            }
        } else {
            // A forward walk runs chain i from its first small point, then steps onto point i+1.
            for (int i = m_NowHeroIndex; i < MapPointIndex; i++) {

                StageSmallPointAreaObj TarObj = m_StageSmallPointAreaObjs[i];

                int SmallCount = TarObj.m_PointList.Count;

                m_HeroTweenP.from = m_HeroTweenP.transform.position;
                m_HeroTweenP.to = TarObj.m_PointList[0].transform.localPosition + TarObj.transform.localPosition + new Vector3(0, -(m_aMapHeroObj.m_Hero.GroupData.nOffsetY * m_aMapHeroObj.transform.localScale.y));
                durationtime = Vector3.Distance(m_HeroTweenP.from, m_HeroTweenP.to) / speed;

                m_HeroTweenP.duration = durationtime;

                if (m_HeroTweenP.from.x < m_HeroTweenP.to.x)
                {
                    m_HeroTweenP.transform.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
                }
                else
                {
                    m_HeroTweenP.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
                m_HeroTweenP.Reset();
                m_HeroTweenP.Play(true);
                yield return new WaitForSeconds(durationtime);
                for (int j = 0; j < TarObj.m_PointList.Count - 1; j++) {
                    // The condition skips the chain's last small point. With four points, the hero
                    // visits 0, 1 and 2, then goes straight to the next stage point.
                    if ((j + 1) < TarObj.m_PointList.Count - 1) {
                        m_HeroTweenP.from = m_HeroTweenP.transform.position;
                        m_HeroTweenP.to = TarObj.m_PointList[j + 1].transform.localPosition + TarObj.transform.localPosition + new Vector3(0, -(m_aMapHeroObj.m_Hero.GroupData.nOffsetY * m_aMapHeroObj.transform.localScale.y));
                        durationtime = Vector3.Distance(m_HeroTweenP.from, m_HeroTweenP.to) / speed;

                        m_HeroTweenP.duration = durationtime;

                        m_HeroTweenP.Reset();
                        m_HeroTweenP.Play(true);
                        yield return new WaitForSeconds(durationtime);

                    }
                }
                m_HeroTweenP.from = m_HeroTweenP.transform.position;
                m_HeroTweenP.to = m_PointObjs[i + 1].transform.position + new Vector3(0, -(m_aMapHeroObj.m_Hero.GroupData.nOffsetY * m_aMapHeroObj.transform.localScale.y));
                m_HeroTweenP.to.z = -10;
                durationtime = Vector3.Distance(m_HeroTweenP.from, m_HeroTweenP.to) / speed;

                m_HeroTweenP.duration = durationtime;

                m_HeroTweenP.Reset();
                m_HeroTweenP.Play(true);
                yield return new WaitForSeconds(durationtime);
                m_NowHeroIndex = i;
            }
        }


        // The target index is stored after the walk, before SetStatusArea reads it and the
        // movement lock is released.
        m_NowHeroIndex = MapPointIndex;
        
        SDPicID = GData.PlayerParams.GetCharaSDPicID(m_aMapHeroObj.m_Hero.uXID,m_aMapHeroObj.m_Hero.bAwakeSDSet) + "w-";
        m_aMapHeroObj.m_UIAni.namePrefix = SDPicID;
        m_aMapHeroObj.m_UIAni.Reset();

        m_IsMove = false;
        SetStatusArea();
        yield break;
    }
}
#endregion
