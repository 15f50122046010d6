/*
 * Drives a clickable hero portrait ball in the NGUI hero lists. The static factories load a prefab
 * and parent and place it, and most of them then call UpdateData. UpdateData wraps the hero record
 * in a ProtoHero, fills the face, level, rank and attribute sprites, then calls SetFaceEffect to
 * pick rank effects. Input comes through UIEventListener hooks set in Start: a press starts a
 * coroutine that opens HeroDetailWnd after 0.3 seconds held without dragging, while an earlier
 * release fires m_ClickEvt. The press and drag flags are shared by these handlers and the
 * coroutine, and OnDisable stops the coroutine.
 */
using TELRELIN;
using TELRELIN.GameData;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections;

//英雄头像
public class HeroBall : MonoBehaviour
{
    /// <summary>
    /// Only NONE is defined; the value is stored in m_State by the factories and UpdateData.
    /// </summary>
    public enum FilterResult
    {
        //这个类型如果变更的话，filter的逻辑也要做出相应调整

        NONE =0,                // normal ball
    }


    //务必保证Controls里所有widget名字和变量名一致
    //////////////////////////////////////////////////////变量
    public UIImageButton m_HeroBallBtn;     /// 按钮
    public UISprite m_Rank;     /// 稀有度
    public UISprite m_Rank2;        //稀有度星星
    public UISprite m_Face;      /// 头像    
    /// <summary>
    /// Background sprite that SetFaceEffect resets to the unlit base name.
    /// </summary>
    public UISprite m_Background1;
	/// <summary>
	/// Shows the attribute ball sprite taken from TransData.AttribBallName.
	/// </summary>
	public UISprite m_Mask;
    public UILabel m_HeroLv;
    public UILabel m_StateLabel;

    /// <summary>
    /// Server record of the hero; its uXID keys the static table lookup in m_HeroData and its
    /// lUniqID keys ReUpdateData.
    /// </summary>
    public DB_HERO_DATA m_HeroDBData;

    /// <summary>
    /// Cache behind m_HeroData; GetBallBaseName and SetFaceEffect read this field directly, so they
    /// see null until something loads or assigns it.
    /// </summary>
    protected _HERODATA_ m_heroData;

    public _HERODATA_    m_HeroData
    {
        get
        {
            // Loads the static hero entry by uXID on first read and caches it, so later reads skip
            // the lookup until the setter replaces it.
            return m_heroData ?? (m_heroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(m_HeroDBData.uXID));
        }
        set
        {
            m_heroData = value;
        }
    }

    protected FilterResult m_state;

    public FilterResult m_State
    {
        get { return m_state; }
        set { m_state = value; }
    }

    //////////////////////////////////////////////////////各种按钮回调事件
    public UIEventListener.VoidDelegate m_ClickEvt;
    /// <summary>
    /// Written only by ChangeSelectType in this class.
    /// </summary>
    public bool m_bSelect;

    /// <summary>
    /// Set by a drag and cleared on each new press; while it is true a release does not fire
    /// m_ClickEvt.
    /// </summary>
    private bool m_bDragState = false;
    /// <summary>
    /// Mirrors whether the button is held; the press coroutine loops while it is true, and a drag
    /// clears it to end the loop.
    /// </summary>
    private bool m_bPressState = false;

    /// <summary>
    /// Rank effect objects indexed by SetFaceEffect; indices 0 to 16 are used, so the prefab must
    /// assign at least 17 entries.
    /// </summary>
    public GameObject[] m_EffectObj;
    //////////////////////////////////////////////////////逻辑
    void Start()
    {
        // The hooks go on the button's object, so touches on the ball button reach OnPressEvt and
        // OnDragEvt.
        UIEventListener.Get(m_HeroBallBtn.gameObject).onPress += OnPressEvt;
        UIEventListener.Get(m_HeroBallBtn.gameObject).onDrag += OnDragEvt;
    }

    /// <summary>
    /// Builds the background sprite name from the cached rank type: type 1 adds N, type 2 adds M,
    /// others add nothing, and the lit variant appends _p. For example type 2 lit gives
    /// ball_baseM_p, and no cached data unlit gives ball_base.
    /// </summary>
    private string GetBallBaseName(bool bLight)
    {
        string name = "ball_base";
        if (m_heroData != null)
        {
            switch (m_heroData.cRankType)
            {
                case 1:
                     name += "N";
                    break;
                case 2: 
                     name += "M";
                    break;
            }
        }
        if (bLight)
             name += "_p";

        return name;
    }

    //这个函数主要是处理长按时间过长的情况
    void OnDragEvt(GameObject go, Vector2 v2)
    {
        // Clearing the press flag ends the coroutine loop on its next frame, and the drag flag
        // then blocks the click.
        m_bPressState = false;
        m_bDragState = true;

    }

    void OnDisable()
    {
        // Stops a pending press coroutine so a disabled ball cannot later open the detail window
        // or fire its click.
        StopAllCoroutines();
    }

    void OnPressEvt(GameObject go, bool state)
    {
        m_bPressState = state;
        if (state == true)
        {
            m_bDragState = false;
            // Only one press coroutine runs at a time; a new press restarts the timer.
            StopAllCoroutines();
            StartCoroutine("OnPressEvtCo");
        }
    }

    /// <summary>
    /// Decides between long press and click. Held for 0.3 seconds it opens the detail window and
    /// ends without a click; released earlier it falls through to the click unless a drag happened.
    /// While the new-hand window exists the loop is skipped, so a press goes straight to the click
    /// check.
    /// </summary>
    IEnumerator OnPressEvtCo()
    {
        float fStartTime = Time.time;

        if ( NewHandWnd.m_Self==null)
        {
            while (m_bPressState)
            {
                if (UICamera.currentTouch != null)
                {
                    if (UICamera.currentTouch.dragStarted == true)       //相当于这次按键检测为拖拽，这种属于屏幕滑动列表，所以不应该检测长按
                    {
                        yield break;
                    }
                }
                // Example: pressed at 10.0 and still held at 10.3 opens the detail window;
                // released at 10.2 exits the loop and reaches the click check.
                if (Time.time - fStartTime >= 0.3f)
                {
                    // Closes any detail window already open so only one is shown.
                    if (GeneralWnd<HeroDetailWnd>.m_Self != null)
                         GeneralWnd<HeroDetailWnd>.DestroyWnd();

                    if (m_HeroDBData != null)
                    {
                        //若是自己的数据的话，从列表中重新刷一次，确保不会被新手引导做手脚
                        if (m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
                        {
                            // If the lookup finds nothing, the record already held is kept.
                            var data = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
                            if (data != null)
                            {
                                m_HeroDBData = data;
                            }
                        }

                            // The window is parented to MainScreen's parent, not to this ball.
                            HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350f), m_HeroDBData, true, true, false);
                            //当打开后侧英雄可能闪现，回调复位
                            m_HeroBallBtn.target.spriteName = m_HeroBallBtn.normalSprite;
                            m_HeroBallBtn.target.MakePixelPerfect();
                    }

                    
                    // Ending here skips the click check below, so a long press never also counts
                    // as a click.
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        // Reached after a release, or at once while the new-hand window exists.
        if (m_bDragState == false)
        {
            if (m_ClickEvt != null)
                m_ClickEvt(m_HeroBallBtn.gameObject);
        }

        yield break;
    }

    //newhand
    public void NewHandUseClickPos1HeroBall()
    {
        // Fires the click directly without the press coroutine, with the same drag check.
        if (m_bDragState == false)
        {
            if (m_ClickEvt != null)
                m_ClickEvt(m_HeroBallBtn.gameObject);
        }
    }

	//不能刷新是副将，只刷新是否绿背景
    public static HeroBall Create(Transform parentTrans, Vector3 localPos, long lHeroUniqID, bool bRankEffect, FilterResult state = FilterResult.NONE)
    {
        // This overload always loads the plain HeroBall prefab and runs UpdateData before
        // parenting; an unknown ID leaves the prefab's default visuals.
        var rtn = (GData.dataLoadManager.LoadObject("HeroBall", "ResGUI/HeroWnd/")).GetComponent<HeroBall>();
        NGUITools.SetActive(rtn.gameObject, true);
        rtn.UpdateData(lHeroUniqID, state, true);
        rtn.transform.parent = parentTrans;
        rtn.transform.localPosition = localPos;
        return rtn;
    }
    public static HeroBall Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, bool bRankEffect, FilterResult state = FilterResult.NONE)
    {
        // bRankEffect selects the HeroBall_Effect prefab instead of HeroBall.
        var rtn = (bRankEffect ? GData.dataLoadManager.LoadObject("HeroBall_Effect", "ResGUI/HeroWnd/") : GData.dataLoadManager.LoadObject("HeroBall", "ResGUI/HeroWnd/")).GetComponent<HeroBall>();
        rtn.transform.parent = parentTrans;
        rtn.transform.localPosition = localPos;
        rtn.UpdateData(heroDBData, bRankEffect, state);
		return rtn;
    }
	
	//因为好友列表应该要根据是否完成还退出显示黑背景投子，所以更新投子时，这个参数应该也要每次刷新
    public static HeroBall CreateByFriendObj(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, FilterResult state)
    {
        // Only stores the record and state; nothing is drawn until an update method such as
        // UpdateDataForFriend is called.
        var rtn = (GData.dataLoadManager.LoadObject("HeroBall", "ResGUI/HeroWnd/")).GetComponent<HeroBall>();
        rtn.transform.parent = parentTrans;
        rtn.transform.localPosition = localPos;
		
		rtn.m_HeroDBData = heroDBData;
        rtn.m_State = state;
		return rtn;
    }
    /// <summary>
    /// 为战斗好友服务的更新方法
    /// </summary>
    /// <param name="heroDBData"></param>
    public void UpdateDataForFriend(DB_HERO_DATA heroDBData)
    {
        // Same drawing as UpdateData, but the mask sprite name is assigned directly rather than
        // loaded from an atlas, and m_State is left unchanged.
        this.m_HeroDBData = heroDBData;
        ProtoHero heroData = new ProtoHero(this.m_HeroDBData);
        if (heroData == null)
            return;
        // Replacing the cache here keeps SetFaceEffect and GetBallBaseName in step with the new
        // hero.
        m_HeroData = heroData.XmlData;

        {
            string szIcon = GData.PlayerParams.GetGroupCharaPic(heroData.uXID, heroData.bAwakeSet);
            m_Face.LoadAndSetIconExbyMercBall(szIcon, heroData.GroupData.pBallPath, null, null);

            // The level label is a string-table format filled with the hero level.
            m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179u), heroData.nLevel);
            //稀有度显示皇冠
            m_Rank.spriteName = _HERODATA_.GetPicName(heroData.XmlData.cRank, GData.GetCountryString());
            // For example rank 5 gives stars_s5; MakePixelPerfect then resizes the widget to that
            // sprite.
            m_Rank2.spriteName = "stars_s" + heroData.XmlData.cRank;
            m_Rank2.MakePixelPerfect();

			m_Mask.spriteName = TransData.AttribBallName(heroData.XmlData.cAttrib);
			SetFaceEffect();
        }
    }

    public void ReUpdateData()
    {
        if (this.m_HeroDBData == null)
            return;

        // Looks the hero up again by unique ID so changes in the player's list are shown; the
        // state is reset to NONE.
        this.UpdateData(m_HeroDBData.lUniqID, FilterResult.NONE, false);
    }


    public void UpdateData(long lHeroUID, FilterResult state = FilterResult.NONE, bool bRankEffect = false)
    {
        DB_HERO_DATA heroDBData;
        // An ID missing from the player's hero list returns without changes, keeping whatever the
        // ball showed before.
        if (!GData.PlayerParams.m_HeroDatas.TryGetValue(lHeroUID, out heroDBData))
            return;

        UpdateData(heroDBData, bRankEffect, state);
    }

    //增加FilterResult是主角或者副角
    public void UpdateData(DB_HERO_DATA heroDBData, bool bRankEffect, FilterResult state)
    {
        // A null record returns before any field changes.
        if (heroDBData == null)
            return;

        this.m_HeroDBData = heroDBData;
        ProtoHero heroData = new ProtoHero(this.m_HeroDBData);
        if (heroData == null)
            return;
        m_HeroData = heroData.XmlData;

        {
            string szIcon = GData.PlayerParams.GetGroupCharaPic(heroData.uXID, heroData.bAwakeSet);
            m_Face.LoadAndSetIconExbyMercBall(szIcon, heroData.GroupData.pBallPath, null, null);

            m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179u), heroData.nLevel);
            //稀有度显示皇冠
            m_Rank.spriteName = _HERODATA_.GetPicName(heroData.XmlData.cRank, GData.GetCountryString());
            m_Rank2.spriteName = "stars_s" + heroData.XmlData.cRank;
            m_Rank2.MakePixelPerfect();

            // Loads the attribute ball sprite from the ui_common01 atlas.
            m_Mask.LoadAndSetIconExbyAtlas(TransData.AttribBallName(heroData.XmlData.cAttrib), "ui_common01", true);
            SetFaceEffect();
        }

        // State is set last, after all visuals.
        this.m_State = state;
    }

    /// <summary>
    /// Swaps which base sprite is lit: selected shows the lit sprite normally and the unlit one
    /// when pressed, unselected the reverse. Returns the argument unchanged.
    /// </summary>
    public bool ChangeSelectType(bool bSelect)
    {
        m_bSelect = bSelect;
        if (m_bSelect)
        {
            m_HeroBallBtn.normalSprite = GetBallBaseName(true);
            m_HeroBallBtn.hoverSprite = GetBallBaseName(true);
            m_HeroBallBtn.pressedSprite = GetBallBaseName(false);
            m_HeroBallBtn.target.spriteName = GetBallBaseName(true);

        }
        else
        {
            m_HeroBallBtn.normalSprite = GetBallBaseName(false);
            m_HeroBallBtn.hoverSprite = GetBallBaseName(false);
            m_HeroBallBtn.pressedSprite = GetBallBaseName(true);
            m_HeroBallBtn.target.spriteName = GetBallBaseName(false);
        }
        // Resizes the widget to the native size of the new sprite.
        m_HeroBallBtn.target.MakePixelPerfect();
        return bSelect;
    }
	
	public void SetFaceEffect(){
		// All effects are turned off first so a reused ball does not keep the effects of a
		// previous hero.
		foreach (var obj in m_EffectObj){
			obj.SetActive(false);
		}
		var heroData = m_heroData;
		//相邻英雄投子显示默认会变亮，非相邻英雄投子不变亮
		if(m_Background1.spriteName != GetBallBaseName(false)){
			m_HeroBallBtn.normalSprite = GetBallBaseName(false);
			m_HeroBallBtn.hoverSprite = GetBallBaseName(false);
			m_HeroBallBtn.pressedSprite = GetBallBaseName(true);
			m_Background1.spriteName = GetBallBaseName(false);
			m_Background1.MakePixelPerfect();
		}
        // Ranks 1 and 2 and any value outside 1 to 10 show no effect; ranks 5 to 9 light two or
        // three objects. Example: rank 6 turns on indices 10 and 1.
        switch (heroData.cRank)
        {
		case 1:
		case 2:
			break;
		case 3:
            m_EffectObj[7].SetActive(true);
			break;
		case 4:
            m_EffectObj[8].SetActive(true);
			break;
		case 5:
            m_EffectObj[9].SetActive(true);
			m_EffectObj[6].SetActive(true);
			break;
		case 6:
            m_EffectObj[10].SetActive(true);
			m_EffectObj[1].SetActive(true);
			break;
		case 7:
            m_EffectObj[11].SetActive(true);
            m_EffectObj[2].SetActive(true);
			break;
		case 8:
			m_EffectObj[4].SetActive(true);
			m_EffectObj[12].SetActive(true);
			break;
		case 9:
            m_EffectObj[0].SetActive(true);
            m_EffectObj[3].SetActive(true);
            m_EffectObj[13].SetActive(true);
			break;
		case 10:
			// At rank 10 types 0 to 2 each add index 14 plus their own objects; any other type
			// shows nothing.
			switch (heroData.cRankType)
            {
		            case 0:
                        m_EffectObj[14].SetActive(true);
                        m_EffectObj[2].SetActive(true);
                        m_EffectObj[5].SetActive(true);
			            break;
					case 1:
                        m_EffectObj[14].SetActive(true);
						m_EffectObj[15].SetActive(true);
						break;
					case 2:
                        m_EffectObj[14].SetActive(true);
                        m_EffectObj[16].SetActive(true);
						break;
            }
			break;
        }
	}
}
