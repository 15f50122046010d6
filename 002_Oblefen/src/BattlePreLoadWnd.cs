/*
 * Shows the loading screen before a battle. Four door sprites slide shut, a character picture
 * pulses with a glow, and the caller's callback runs behind the closed doors. The doors reopen and
 * the window destroys itself only after at least 2 s and a PreLoadFinish call. There are three
 * factories: one for the leader hero, one for a map with optional boss data, and one for a
 * challenge map. The picture comes from the map's last wave or the leader hero. PlayLoadAnim loads
 * it with PlayLoadAnimEx as the callback, which may load an SD picture through PlayLoadAnimEx2,
 * and both paths start LoadingAnim. In immediate mode the window sends a ready packet instead of
 * opening, and waits for ImmediateReady.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;
using System.Linq;

public class BattlePreLoadWnd : MonoBehaviour {

    /// <summary>
    /// Length in seconds of each door slide. After closing, LoadingAnim waits this time plus 0.1 s.
    /// </summary>
    public const float OPEN_CLOSE_DOOR_TIME = 0.2f;

    public UISprite m_DoorFrontL;
    public UISprite m_DoorFrontR;
    public UISprite m_DoorBackL;
    public UISprite m_DoorBackR;
    public TweenPosition m_TP_DoorFrontL;
    public TweenPosition m_TP_DoorFrontR;
    public TweenPosition m_TP_DoorBackL;
    public TweenPosition m_TP_DoorBackR;

    public UISprite m_BossPic;
    public UISprite m_BossLightPic;
    public TweenPosition m_TP_BossPic;

    public UILabel m_LabelLoading;

    /// <summary>
    /// Create replaces this with its bossData argument. The boss branches read iBossID and iBOssLV
    /// from it.
    /// </summary>
    public DB_BOSSFIGHT_DATA m_BossFightData = new DB_BOSSFIGHT_DATA();
    public DB_CHALLENGEMAP_DATA m_ChallengeMap = new DB_CHALLENGEMAP_DATA();
    /// <summary>
    /// Makes the wave lookups use the challenge wave tables. Only CreateByChallenge sets it.
    /// </summary>
    private bool m_ChallngeBattle = false;
    /// <summary>
    /// Called once from LoadingAnim, with m_obj1, after the doors have closed.
    /// </summary>
    private WWWResLoader.LoadResBack m_callback1;
    private object m_obj1;
    private uint m_uMapID;

    public static BattlePreLoadWnd Create(Transform parentTrans, Vector3 localPos, WWWResLoader.LoadResBack callback1, object obj1, bool isImmediate = false)
    {
        GameObject obj = GData.dataLoadManager.LoadObject("BattlePreLoadWnd", "ResGUI/BattleWnd/");
        BattlePreLoadWnd goods = (BattlePreLoadWnd)obj.GetComponent<BattlePreLoadWnd>();
        goods.transform.parent = parentTrans;
        goods.transform.localPosition = localPos;
        goods.gameObject.SetActive(true);

        if (isImmediate)
        {
            // With this flag, the doors stay shut after loading and a ready packet is sent instead
            // of opening them.
            goods.m_IsImmediate = true;
        }

        // 初始化
        goods.Init(callback1, obj1);

        // 某个助战卡
        var pHero = GData.PlayerParams.m_HeroDatas.Values.ToList().Find(r => r.lUniqID == MainScreen.self.m_lLeaderUniqID);
        if (pHero != null)
        {
            goods.PlayLoadAnim(pHero.uXID);
        }

        return goods;
    }

    public static BattlePreLoadWnd Create(Transform parentTrans, Vector3 localPos, uint uMapID, WWWResLoader.LoadResBack callback1, object obj1, DB_BOSSFIGHT_DATA bossData = null)
    {
        GameObject obj = GData.dataLoadManager.LoadObject("BattlePreLoadWnd", "ResGUI/BattleWnd/");
        BattlePreLoadWnd goods = (BattlePreLoadWnd)obj.GetComponent<BattlePreLoadWnd>();
        goods.transform.parent = parentTrans;
        goods.transform.localPosition = localPos;
        // The passed bossData replaces the default instance, even when it is null.
        goods.m_BossFightData = bossData;
        goods.gameObject.SetActive(true);

        // 初始化
        goods.Init(uMapID, callback1, obj1);
        goods.PlayLoadAnim();
        
        return goods;
    }

    public static BattlePreLoadWnd CreateByChallenge(Transform parentTrans, Vector3 localPos, WWWResLoader.LoadResBack callback1, object obj1, DB_CHALLENGEMAP_DATA aChallengeMap)
    {
        GameObject obj = GData.dataLoadManager.LoadObject("BattlePreLoadWnd", "ResGUI/BattleWnd/");
        BattlePreLoadWnd goods = (BattlePreLoadWnd)obj.GetComponent<BattlePreLoadWnd>();
        goods.transform.parent = parentTrans;
        goods.transform.localPosition = localPos;
        goods.m_ChallngeBattle = true;
        goods.m_ChallengeMap = aChallengeMap;
        goods.gameObject.SetActive(true);

        // 初始化
        goods.Init(goods.m_ChallengeMap.uMapID, callback1, obj1);
        goods.PlayLoadAnim();
        return goods;
    }

    public void Init(uint uMapID, WWWResLoader.LoadResBack callback1, object obj1)
    {
		m_uMapID = uMapID;
        m_callback1 = callback1;
        m_obj1 = obj1;
    }
    
    /// <summary>
    /// 用于非关卡
    /// </summary>
    public void Init(WWWResLoader.LoadResBack callback1, object obj1)
    {
        m_callback1 = callback1;
        m_obj1 = obj1;
    }

    /// <summary>
    /// 开启PreLoad动画
    /// </summary>
    public void PlayLoadAnim()
    {
		// Without any waves or wave data for the map, this returns early and starts no picture
		// load, so LoadingAnim is not started from here.
		uint[] uWaveIDs = new uint[0];
        if (!m_ChallngeBattle)
        {
			uWaveIDs = _WAVEDATA_.GetMapWaves(m_uMapID);
        }
        else
        {
			uWaveIDs = _CHALLENGEWAVEDATA_.GetMapWaves(m_uMapID);
        }

        if (uWaveIDs == null || uWaveIDs.Length == 0)
        {
            return;
        }
        
        _WAVEDATA_ aWaveData = null;
        if (!m_ChallngeBattle)
        {
            // The last wave of the map decides which character is shown.
            aWaveData = _GAMEDATA_<uint,_WAVEDATA_>.GetData(uWaveIDs[uWaveIDs.Length - 1]);
        }
        else
        {
            aWaveData = _WAVEDATA_.TurnWaveData(_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(uWaveIDs[uWaveIDs.Length - 1]));
        }
        
        if (aWaveData == null)
        {
            return;
        }
        
        // PlayLoadAnimEx reads this scale. While it is still 0, it loads the SD picture instead of
        // placing the full picture directly.
        m_BossPic.transform.localScale = new Vector3(0, 0, 1);

        // A challenge battle has no boss fight data and fights its boss wave's heroes.
        if (aWaveData.nIsBoss == 0 || m_ChallngeBattle)// 不是Boss
        {
            _HERODATA_ aHeroData = null;
            // Tries the four main heroes in order and uses the first one found in the hero data.
            // If none is found, no picture is loaded.
            uint[] uHeroIDs = { aWaveData.uMainHero1, aWaveData.uMainHero2, aWaveData.uMainHero3, aWaveData.uMainHero4 };
            foreach (var uID in uHeroIDs)
            {
                if ((aHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(uID)) != null)
                {
                    m_BossPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(uID, false), PlayLoadAnimEx, aHeroData, false, false);
                    break;
                }
            }
        }
        else
        {
            _HERODATA_ aHeroData = null;
            _BOSSFIGHTDATA_ aBossData;
            // The boss picture is chosen by boss ID and level. Null hero data is passed on to the
            // callback.
            aBossData = CalculationsData.GetBossDataByIDLV(this.m_BossFightData.iBossID, this.m_BossFightData.iBOssLV);
            m_BossPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(aBossData),
                                                 PlayLoadAnimEx, aHeroData, false, false);
        }        
    }
    
    /// <summary>
    /// 开启PreLoad动画
    /// </summary>
    public void PlayLoadAnim(uint uHeroId)
    {
        m_BossPic.transform.localScale = new Vector3(0, 0, 1);
        
        _HERODATA_ aHeroData = null;
        if ((aHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroId)) != null)
        {
            m_BossPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(uHeroId, false), 
                                                 PlayLoadAnimEx, aHeroData, false, false);
        }
    }

    /// <summary>
    /// This is the callback after the character picture loads. It looks up the last wave again to
    /// pick the picture data. With no wave data (the leader path), obj is taken as the hero data.
    /// </summary>
    private void PlayLoadAnimEx(object obj)
    {
        _HEROGROUPDATA_ aHeroGroupData = null;
        _HERODATA_ aHeroData = null;		
		uint[] uWaveIDs = new uint[0];
        if (!m_ChallngeBattle)
        {
			uWaveIDs = _WAVEDATA_.GetMapWaves(m_uMapID);
        }
        else
        {
			uWaveIDs = _CHALLENGEWAVEDATA_.GetMapWaves(m_uMapID);
        }
        _WAVEDATA_ aWaveData = null;
        if (uWaveIDs != null && uWaveIDs.Length != 0)
        {
            if (!m_ChallngeBattle)
            {
                aWaveData = _GAMEDATA_<uint, _WAVEDATA_>.GetData(uWaveIDs[uWaveIDs.Length - 1]);
            }
            else
            {
                aWaveData = _WAVEDATA_.TurnWaveData(_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(uWaveIDs[uWaveIDs.Length - 1]));
            }
        }

		var sdPicID = string.Empty;
		var tmPath = string.Empty;
		
        if (aWaveData == null || uWaveIDs == null)
        {
            aHeroData = obj as _HERODATA_;
            if (obj == null)
            {
                return;
            }
            aHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(aHeroData.uPicid);
			// The SD picture ID is the character's SD ID with the "w-00" suffix.
			sdPicID = GData.PlayerParams.GetCharaSDPicID(aHeroData.id, false) + "w-00";
			tmPath = GData.PlayerParams.GetCharaPath(aHeroData.id, false);
        }
        else if ( aWaveData != null && uWaveIDs != null )
        {
            if (aWaveData.nIsBoss == 1 && !m_ChallngeBattle) // Boss
            {
				_BOSSFIGHTDATA_ aBossData = CalculationsData.GetBossDataByIDLV(m_BossFightData.iBossID, m_BossFightData.iBOssLV);					
                aHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(aBossData.uPicID);
				sdPicID = GData.PlayerParams.GetCharaSDPicID(aBossData) + "w-00";
				tmPath = GData.PlayerParams.GetCharaPath(aBossData);
            }
            else
            {
                aHeroData = obj as _HERODATA_;
                if (obj == null)
                {
                    return;
                }
                aHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(aHeroData.uPicid);
				sdPicID = GData.PlayerParams.GetCharaSDPicID(aHeroData.id, false) + "w-00";
				tmPath = GData.PlayerParams.GetCharaPath(aHeroData.id, false);
            }
        }
		// Resets the tween object's scale. PlayLoadAnimEx2 may enlarge it to 2.5 afterwards.
		m_TP_BossPic.transform.localScale = Vector3.one;
		
        if (aHeroGroupData != null)
        {
            // With a nonzero picture scale, the full picture is pinned at its top-left. For
            // example, nCenterX=100 and nCenterY=50 give (100, -430, 0).
            if (m_BossPic.transform.localScale.x != 0)
            {
                m_BossPic.pivot = UIWidget.Pivot.TopLeft;
                m_BossPic.transform.localPosition = new Vector3(0f, -480f, 0f) + new Vector3(aHeroGroupData.nCenterX, aHeroGroupData.nCenterY, 0f);
                StartCoroutine("LoadingAnim");
            }
            else
            {
				// Otherwise the SD picture is loaded and the flow continues in PlayLoadAnimEx2.
				// Nothing happens if aHeroGroupData is null.
				m_BossPic.LoadAndSetIconExbyCharaSDPic(sdPicID, tmPath, PlayLoadAnimEx2, aHeroData, false, true);
            }
        }
    }

    /// <summary>
    /// The SD picture is centred and enlarged 2.5 times through the tween object's scale.
    /// </summary>
    private void PlayLoadAnimEx2(System.Object obj)
    {
        m_BossPic.pivot = UIWidget.Pivot.Center;
        m_BossPic.transform.localPosition = new Vector3(0f, -25f, 0f);
        m_TP_BossPic.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        StartCoroutine("LoadingAnim");
    }

    /// <summary>
    /// Runs the loading sequence: doors close, the picture pulses while loading runs, then the
    /// doors open and the window is destroyed, or a ready packet is sent in immediate mode.
    /// </summary>
    private IEnumerator LoadingAnim()
    {
        m_BossLightPic.transform.localScale = new Vector3(0, 0, 1);
        m_BossPic.transform.localScale = new Vector3(0, 0, 1);

        // Each tween is reset, then given from ±360 to 0 and played forward, so the two door pairs
        // slide shut from the sides.
        m_TP_DoorFrontL.Reset();
        m_TP_DoorFrontR.Reset();
        m_TP_DoorBackL.Reset();
        m_TP_DoorBackR.Reset();
        m_TP_DoorFrontL.from = new Vector3(-360, 0, 0);
        m_TP_DoorFrontR.from = new Vector3(360, 0, 0);
        m_TP_DoorBackL.from = new Vector3(-360, 0, 0);
        m_TP_DoorBackR.from = new Vector3(360, 0, 0);
        m_TP_DoorFrontL.to = new Vector3(0, 0, 0);
        m_TP_DoorFrontR.to = new Vector3(0, 0, 0);
        m_TP_DoorBackL.to = new Vector3(0, 0, 0);
        m_TP_DoorBackR.to = new Vector3(0, 0, 0);
        m_TP_DoorFrontL.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorFrontR.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorBackL.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorBackR.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorFrontL.Play(true);
        m_TP_DoorFrontR.Play(true);
        m_TP_DoorBackL.Play(true);
        m_TP_DoorBackR.Play(true);
        // Waits 0.3 s so the doors are fully closed before the picture appears.
        yield return new WaitForSeconds(OPEN_CLOSE_DOOR_TIME + 0.1f);

        // The glow sprite appears at 1024 scale, and the picture takes its pixel size.
        m_BossLightPic.transform.localScale = new Vector3(1024, 1024, 1);
        m_BossPic.MakePixelPerfect();
        m_LabelLoading.gameObject.SetActive(true);

        // m_TP_BossPic gets zero endpoints and zero duration and is reset. It is not played here.
        m_TP_BossPic.from = new Vector3(0, 0, 0);
        m_TP_BossPic.to = new Vector3(0, 0, 0);
        m_TP_BossPic.duration = 0;
        m_TP_BossPic.Reset();

        // The caller's loading starts only now, behind the closed doors.
        if (m_callback1 != null)
        {
            m_callback1(m_obj1);
        }

        float fStartTime = Time.time;
        float fPlayTime = 2;
        float fCycle = 0.75f;
        // Exits only when 2 s have passed and PreLoadFinish has been called. If loading ends at
        // 0.5 s, the pulse still runs to 2 s. Without a PreLoadFinish call it never exits.
        while (fStartTime + fPlayTime > Time.time || !m_bPreLoad)
        {
            // t goes from 0 to 1 every 0.75 s, and sin(πt) rises then falls. At t=0.5 the picture
            // alpha peaks at 0.6 and the glow at 1.0. At t=0 they are 0.2 and 0.4.
            float t = ((Time.time - fStartTime) % fCycle) / fCycle;
            m_BossPic.alpha = 0.2f + (Mathf.Sin(Mathf.PI * t) * 0.4f); ;
            m_BossLightPic.alpha = 0.4f + (Mathf.Sin(Mathf.PI * t) * 0.6f); ;
            yield return null;
        }

        // Posts C2B_Immediate_Ready with the player's immediate key and stops. The doors stay shut
        // until ImmediateReady runs ImmediateOpen.
        if (m_IsImmediate)
        {
            var c2btask = ((C2BTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.C2BTask));
            C2B_Immediate_Ready send = new C2B_Immediate_Ready();
            send.lThreadKey = GData.PlayerParams.lImmediateKey;
            c2btask.m_C2BNetworkTask.PostPacket(send);

            yield break;
        }
        
        // The label, picture and glow are hidden before the doors slide back out to ±360.
        m_LabelLoading.gameObject.SetActive(false);
        m_BossPic.gameObject.SetActive(false);
        m_BossLightPic.gameObject.SetActive(false);
        m_BossPic.gameObject.SetActive(false);

        m_TP_DoorFrontL.from = new Vector3(0, 0, 0);
        m_TP_DoorFrontR.from = new Vector3(0, 0, 0);
        m_TP_DoorBackL.from = new Vector3(0, 0, 0);
        m_TP_DoorBackR.from = new Vector3(0, 0, 0);
        m_TP_DoorFrontL.to = new Vector3(-360, 0, 0);
        m_TP_DoorFrontR.to = new Vector3(360, 0, 0);
        m_TP_DoorBackL.to = new Vector3(-360, 0, 0);
        m_TP_DoorBackR.to = new Vector3(360, 0, 0);
        m_TP_DoorFrontL.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorFrontR.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorBackL.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorBackR.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorFrontL.Reset();
        m_TP_DoorFrontR.Reset();
        m_TP_DoorBackL.Reset();
        m_TP_DoorBackR.Reset();
        m_TP_DoorFrontL.Play(true);
        m_TP_DoorFrontR.Play(true);
        m_TP_DoorBackL.Play(true);
        m_TP_DoorBackR.Play(true);
        yield return new WaitForSeconds(OPEN_CLOSE_DOOR_TIME);

        // Starts the battle automatically when the BATTLE new-hand flag check passes and the
        // auto-fight setting is above 0.
        if (GData.PlayerParams.CheckNewHandFlag(TELRELIN.Network.Protocols.GameClient.GameServer.PlayerDBData.NEW_HAND_FLAG.BATTLE) && PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.AUTO_FIGHT.ToString(), 0.0f) > 0.0f)
        {
            MainScreen.self.m_BattleWnd.ClickOnStart(null);
        }

        // The doors have finished opening when the window is removed.
        DestroyWnd();
    }

    /// <summary>
    /// This flag is one-way. Once set by PreLoadFinish, it lets the LoadingAnim loop end after its
    /// 2 s minimum.
    /// </summary>
    bool m_bPreLoad = false;
	public void PreLoadFinish()
	{
        m_bPreLoad = true;
	}

	/// <summary>
	/// Set only by the leader-hero Create overload when isImmediate is true.
	/// </summary>
	bool m_IsImmediate = false;
	/// <summary>
	/// Opens the doors of a window waiting in immediate mode, by starting ImmediateOpen.
	/// </summary>
	public void ImmediateReady()
    {
        StartCoroutine("ImmediateOpen");
    }

    /// <summary>
    /// Repeats the door-opening tail of LoadingAnim, including the auto-start check, but hides only
    /// the picture before opening.
    /// </summary>
    private IEnumerator ImmediateOpen()
    {
        m_BossPic.gameObject.SetActive(false);

        m_TP_DoorFrontL.from = new Vector3(0, 0, 0);
        m_TP_DoorFrontR.from = new Vector3(0, 0, 0);
        m_TP_DoorBackL.from = new Vector3(0, 0, 0);
        m_TP_DoorBackR.from = new Vector3(0, 0, 0);
        m_TP_DoorFrontL.to = new Vector3(-360, 0, 0);
        m_TP_DoorFrontR.to = new Vector3(360, 0, 0);
        m_TP_DoorBackL.to = new Vector3(-360, 0, 0);
        m_TP_DoorBackR.to = new Vector3(360, 0, 0);
        m_TP_DoorFrontL.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorFrontR.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorBackL.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorBackR.duration = OPEN_CLOSE_DOOR_TIME;
        m_TP_DoorFrontL.Reset();
        m_TP_DoorFrontR.Reset();
        m_TP_DoorBackL.Reset();
        m_TP_DoorBackR.Reset();
        m_TP_DoorFrontL.Play(true);
        m_TP_DoorFrontR.Play(true);
        m_TP_DoorBackL.Play(true);
        m_TP_DoorBackR.Play(true);
        yield return new WaitForSeconds(OPEN_CLOSE_DOOR_TIME);

        if (GData.PlayerParams.CheckNewHandFlag(TELRELIN.Network.Protocols.GameClient.GameServer.PlayerDBData.NEW_HAND_FLAG.BATTLE) && PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.AUTO_FIGHT.ToString(), 0.0f) > 0.0f)
        {
            MainScreen.self.m_BattleWnd.ClickOnStart(null);
        }

        DestroyWnd();
    }

    /// <summary>
    /// Destroys the whole window object. Unity stops the coroutines running on it at the same time.
    /// </summary>
    public void DestroyWnd()
    {
        Destroy(this.gameObject);
    }
}
