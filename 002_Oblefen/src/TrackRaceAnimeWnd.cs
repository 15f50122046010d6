/*
 * Plays a scripted race cutscene for one hero. setData places the hero, records scroll data while
 * scrolling is enabled, and arms a READY, ACTIVE, PLAY state machine that Update advances through
 * Move. Move starts two coroutines by name: GetActionScript for the hero's runs and jumps, and
 * ScrollBackground for shifting the window horizontally. Scrolling runs only while the hero's
 * local x is below fLimitPosition, and it stops for good once the window has moved across the
 * background's extra width. The success branch ends with fireworks and the failure branch with a
 * hit and a drop; both then play a voice line and invoke the completion callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class TrackRaceAnimeWnd : GeneralWnd<TrackRaceAnimeWnd>
{
    /// <summary>
    /// Progress of the cutscene: TYPE_WAIT until setData, then TYPE_READY and TYPE_ACTIVE inside
    /// setData, and TYPE_PLAY once Move has started the coroutines.
    /// </summary>
    enum ACTION_TYPE
    {
        TYPE_WAIT = 0,
        TYPE_READY,
        TYPE_ACTIVE,
        TYPE_STOP,
        TYPE_PLAY,
    };

    /// <summary>
    /// Acceleration in local units per second squared used by SetObjJump; it is negative so arcs
    /// bend downward.
    /// </summary>
    private const float fGravity = -4900f;
    /// <summary>
    /// Scrolling waits until the hero's local x falls below this value.
    /// </summary>
    private const float fLimitPosition = 260f;
    /// <summary>
    /// Per-step scroll amount applied by StartMove. ScrollBackground subtracts it from the window's
    /// x, so -6 moves the window 6 units to the right on each resume.
    /// </summary>
    private const float fDefaultMoveSpeedX = -6f;

    #region Parm
    /// <summary>
    /// Mirrors the last value passed to ObjShow.
    /// </summary>
    private bool m_bShow = false;           // 是否視窗打開
    private bool m_bControlTest = false;

    public int Wnd_Width = 720;
    /// <summary>
    /// Turned off by ScrollBackground when the window reaches the end of the background. While it
    /// is false, setData skips setScrollData, StartMove leaves the speed alone and ScrollBackground
    /// ends.
    /// </summary>
    private bool bBackgroundScroll = true;
    public UISprite m_Background = null;

    public MapHeroObj   m_CharUnit = null;

    public GameObject   m_HitFrame = null;

    public GameObject   m_EffectBase = null;

    private DB_HERO_DATA    m_DBHeroData = null;
    private ProtoHero       m_ProtoHeroData = null;
    /// <summary>
    /// The hero transform whose x gates scrolling; while it is null, ScrollBackground keeps looping
    /// without moving anything.
    /// </summary>
    private Transform       targetTransform = null;

    private bool    bSuccess = false;

    /// <summary>
    /// fSpeedX is the shift applied per step. fOriginBGX is the window's local x when scrolling was
    /// set up, and fOriginBGWidth is the background's FillWidth at that moment; together they limit
    /// how far the window may move.
    /// </summary>
    private float fSpeedX = 0f;
    private float fOriginBGX = 0f;
    private float fOriginBGWidth = 0f;

    private ACTION_TYPE eAction = ACTION_TYPE.TYPE_WAIT;

    /// <summary>
    /// Invoked once, at the end of either branch of GetActionScript; it is never called if setData
    /// stops on null hero data.
    /// </summary>
    private Action CallBackFunction = null;     // 完成後內容
    #endregion

    #region Function
    #region override

    private void Update()
    {
        Move();
    }

    #endregion

    private void CloseWnd()
    {
		TrackRaceAnimeWnd.DestroyWnd();
    }

    /// <summary>
    /// 初始化玩家資料
    /// </summary>
    /// <param name="dbHeroData"></param>
    public void setData(DB_HERO_DATA dbHeroData, bool Success, Action Callback = null)
    {
        // The window is shown first because Unity cannot start coroutines or run Update on an
        // inactive GameObject.
        ObjShow(true);
        CallBackFunction = Callback;
        bSuccess = Success;

        // On null hero data the method stops here with eAction unchanged, so neither coroutine
        // starts.
        if (setHeroData(dbHeroData) == false)
            return;

		// Scroll data is recorded before StartMove, so the zero speed set in setScrollData is then
		// replaced by the default speed.
		if( bBackgroundScroll == true )
        	setScrollData(m_CharUnit.gameObject.transform);

        eAction = ACTION_TYPE.TYPE_READY;
        StartMove();
    }

    /// <summary>
    /// 設定玩家資料
    /// </summary>
    /// <param name="dbHeroData"></param>
    /// <returns></returns>
    private bool setHeroData(DB_HERO_DATA dbHeroData)
    {
        if (dbHeroData != null)
        {
            m_DBHeroData = dbHeroData;
            m_ProtoHeroData = new ProtoHero(m_DBHeroData);
        }
        else
            return false;

        if (m_ProtoHeroData == null)
            return false;
        m_CharUnit.SetHero(m_DBHeroData, m_ProtoHeroData, false);

        // The hero starts amazed and sweating; GetActionScript hides the amazed marker but keeps
        // the sweat.
        m_CharUnit.ShowAmaze(true);
        m_CharUnit.ShowSweat(true);
        return true;
    }

    /// <summary>
    /// 是否開始移動
    /// </summary>
    private void StartMove()
    {
        // Only a window in TYPE_READY advances, and the default scroll speed is applied here,
        // after setScrollData has reset it to zero.
        if (eAction == ACTION_TYPE.TYPE_READY)
        {
            eAction = ACTION_TYPE.TYPE_ACTIVE;

			if( bBackgroundScroll == true )
            	SetMoveSpeed();
        }
    }

    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (m_bShow == true)
        {
            if (this.gameObject.activeSelf == false)
                this.gameObject.SetActive(true);
        }
        else
        {
            if (this.gameObject.activeSelf == true)
                this.gameObject.SetActive(false);
        }
    }

    #region public void Function()
    /// <summary>
    /// 移動
    /// </summary>
    private void Move()
    {
        if (eAction == ACTION_TYPE.TYPE_ACTIVE)
        {
            // Moving to TYPE_PLAY before starting the coroutines keeps later Update calls from
            // starting them again.
            eAction = ACTION_TYPE.TYPE_PLAY;

            if (m_bControlTest == false)
                StartCoroutine("GetActionScript");

            // The scroll coroutine starts even when m_bControlTest skips the action script, and
            // the two then run side by side.
            StartCoroutine("ScrollBackground");
        }
    }
    #endregion

    #region 遠征動畫腳本
    /// <summary>
    /// 遠征動畫腳本
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetActionScript()
    {
        yield return new WaitForSeconds(0.1f);

        m_CharUnit.ShowAmaze(false);
        m_CharUnit.ShowSweat(true);
        m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN);

        // Each move runs as its own coroutine, with a wait close to its duration (0.56 s walk then
        // 0.5 s, 0.6 s jump then 0.7 s), so the next move starts at or just before the end of the
        // previous one.
        StartCoroutine(SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.56f, new Vector3(295f, -120f, 0f)));
        yield return new WaitForSeconds(0.5f);

        // The same sound plays at the start of every jump in the script.
        StartCoroutine(SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.6f, new Vector3(-33f, -80f, 0f)));
        GData.soundManager.PlaySound("click_treasurebox02", "ResDATA/SOUND", true);
        yield return new WaitForSeconds(0.7f);

        StartCoroutine(SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.56f, new Vector3(-265f, -50f, 0f)));
        yield return new WaitForSeconds(0.6f);

        StartCoroutine(SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.6f, new Vector3(-565f, -60f, 0f)));
        GData.soundManager.PlaySound("click_treasurebox02", "ResDATA/SOUND", true);

        if (bSuccess)
        {
            yield return new WaitForSeconds(0.7f);

            // The success path keeps heading left, to a final walk that ends at x = -1635.
            StartCoroutine(SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.36f, new Vector3(-710f, -65f, 0f)));
            yield return new WaitForSeconds(0.4f);

            StartCoroutine(SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.6f, new Vector3(-1195f, -80f, 0f)));
            GData.soundManager.PlaySound("click_treasurebox02", "ResDATA/SOUND", true);
            yield return new WaitForSeconds(0.7f);

            StartCoroutine(SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.36f, new Vector3(-1635f, -80f, 0f)));
            yield return new WaitForSeconds(0.3f);

            // Fireworks run for 0.6 s, and the script waits the same length of time before the
            // voice and callback.
            StartCoroutine(SetFireWorks(m_EffectBase, 0.6f));
            yield return new WaitForSeconds(0.6f);

            PlayReportVoice(bSuccess);
            if (CallBackFunction != null)
                CallBackFunction();
        }
        else
        {
            yield return new WaitForSeconds(0.7f);

            StartCoroutine(SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.6f, new Vector3(-915f, -30f, 0f)));
            GData.soundManager.PlaySound("click_treasurebox02", "ResDATA/SOUND", true);
            yield return new WaitForSeconds(0.7f);

            // The hit frame is shown for 0.5 s while the hero plays the hurt action.
            m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_HURT);
            m_HitFrame.SetActive(true);
            GData.soundManager.PlaySound("click_normal", "ResDATA/SOUND", true);
            yield return new WaitForSeconds(0.5f);

            m_HitFrame.SetActive(false);
            // The drop targets a point 500 units straight below the hero. With T = 0.8 s, g·T²/2 =
            // -1568, so v0 = (-500 + 1568) / 0.8 = 1335; the hero first rises about 182 units,
            // then falls past its start to the target.
            Vector3 vDrop = m_CharUnit.gameObject.transform.localPosition;
            vDrop.y -= 500f;
            StartCoroutine(SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.8f, vDrop));
            // The 1 s wait outlasts the 0.8 s drop, so the hero has landed before the voice plays.
            yield return new WaitForSeconds(1f);

            PlayReportVoice(bSuccess);
            if (CallBackFunction != null)
                CallBackFunction();
        }
    }
    #endregion

    #region SetObjJump()
    /// <summary>
    /// 設定物件彈跳
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ObjectTransform"></param>
    /// <param name="fDisplayTime"></param>
    /// <param name="tPos"></param>
    /// <param name="Callback"></param>
    /// <param name="Parameter"></param>
    /// <returns></returns>
    private IEnumerator SetObjJump<T>(Transform ObjectTransform, float fDisplayTime, Vector3 tPos, Action<T> Callback = null, T Parameter = default(T))
    {
        // x moves linearly over fDisplayTime, while y follows start + v0·t + g·t²/2, with v0
        // chosen so y meets the target at the end time. For the first 0.6 s jump from (295, -120)
        // to (-33, -80), g·T²/2 = -882, so v0 = (40 + 882) / 0.6 ≈ 1536.7, and the hero rises
        // about 241 units at t ≈ 0.31 s before landing.
        float fStartJumpTime = 0f;
        Vector3 vPositionS = ObjectTransform.localPosition;
        tPos.z = vPositionS.z;
        Vector3 vPositionE = tPos;
        fStartJumpTime = Time.time;
        float fEndJumpTime = fStartJumpTime + fDisplayTime;     // endTime
        float fObjJumpSpeed = 0f;                               // 速度
        // With zero or negative duration the loop never runs and the transform snaps to the
        // target.
        if (fDisplayTime > 0)
            fObjJumpSpeed = (vPositionE.y - vPositionS.y - (fGravity * (Mathf.Pow(fDisplayTime, 2f) / 2))) / fDisplayTime;
        else
            fObjJumpSpeed = vPositionE.y - vPositionS.y;

        while (fEndJumpTime > Time.time)
        {
            float fPassTime = Time.time - fStartJumpTime;
            float fDelta = fPassTime / (fEndJumpTime - fStartJumpTime);
            float fTarX = ((vPositionE.x - vPositionS.x) * fDelta) + (vPositionS.x);
            float fTarY = (fObjJumpSpeed * fPassTime) + (fGravity * (Mathf.Pow(fPassTime, 2f) / 2)) + vPositionS.y;
            ObjectTransform.localPosition = new Vector3(fTarX, fTarY, ObjectTransform.localPosition.z);

            // Each fixed update recomputes the position from elapsed Time.time rather than by
            // stepping it.
            yield return new WaitForFixedUpdate();
        }

        // The last loop step usually falls short of the end time, so the target is set exactly
        // here before the callback runs.
        ObjectTransform.localPosition = vPositionE;
        if (Callback != null)
            Callback(Parameter);
    }
    #endregion

    #region SetObjWalk()
    /// <summary>
    /// 設定物件單純移動動畫
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ObjectTransform"></param>
    /// <param name="fDisplayTime"></param>
    /// <param name="tPos"></param>
    /// <param name="Callback"></param>
    /// <param name="Parameter"></param>
    private IEnumerator SetObjWalk<T>(Transform ObjectTransform, float fDisplayTime, Vector3 tPos, Action<T> Callback = null, T Parameter = default(T))
    {
        // Linear move in both axes. From (-33, -80) to (-265, -50) in 0.56 s, x changes by about
        // -414 units per second and y by about 54. The target's z is replaced with the current z,
        // and zero or negative duration snaps straight to the target.
        float fStartTime = 0f;
        Vector3 vPositionS = ObjectTransform.localPosition;
        tPos.z = vPositionS.z;
        Vector3 vPositionE = tPos;
        fStartTime = Time.time;
        float fEndTime = fStartTime + fDisplayTime;     // endTime
        float fObjSpeed = 0f;                          // 速度
        if (fDisplayTime > 0)
            fObjSpeed = (vPositionE.y - vPositionS.y) / fDisplayTime;
        else
            fObjSpeed = vPositionE.y - vPositionS.y;

        while (fEndTime > Time.time)
        {
            float fPassTime = Time.time - fStartTime;
            float fDelta = fPassTime / (fEndTime - fStartTime);
            float fTarX = ((vPositionE.x - vPositionS.x) * fDelta) + (vPositionS.x);
            float fTarY = (fObjSpeed * fPassTime) + vPositionS.y;
            ObjectTransform.localPosition = new Vector3(fTarX, fTarY, ObjectTransform.localPosition.z);

            yield return new WaitForFixedUpdate();
        }

        // The final snap puts the transform on the target even though the loop stops slightly
        // before the end time.
        ObjectTransform.localPosition = vPositionE;
        if (Callback != null)
            Callback(Parameter);
    }
    #endregion

    #region SetFireWorks()
    /// <summary>
    /// 設定單次煙火
    /// </summary>
    private IEnumerator SetFireWorks(GameObject tragetObj, float fPassTime = 0.6f)
    {
        // Spawns up to six fireworks under tragetObj within fPassTime seconds, checking once per
        // fixed update. The first two checks always spawn; later checks spawn only when a roll of
        // 0 to 99 exceeds 75, which is 24 of the 100 values. The loop also ends once nFire passes
        // 5.
        Vector3 fPos = Vector3.zero;

        string sFireName = string.Empty;

        int nFire = 0;
        float fStartTime = Time.time;
        float fEndTime = fStartTime + fPassTime;     // endTime
        while (fEndTime > Time.time && nFire <= 5)
        {
            if (UnityEngine.Random.Range(0, 100) > 75 || nFire < 2)
            {
                // Random.Range(0, 3) yields 0, 1 or 2, so each of the three particle names has an
                // equal chance.
                switch (UnityEngine.Random.Range(0, 3) % 3)
                {
                    case 0: sFireName = "3000";     break;
                    case 1: sFireName = "3000a";    break;
                    case 2: sFireName = "3000b";    break;
                    default: sFireName = "3000";    break;
                }

                nFire++;
                // The integer Random.Range excludes its upper bound: x falls in [-1080, -360) and
                // y in [-300, 0). The scale, 25 to 174 divided by 100, runs from 0.25 to 1.74 and
                // is applied to x and y only.
                fPos.x = UnityEngine.Random.Range(-1080, -360);
                fPos.y = UnityEngine.Random.Range(-300, 0);
                float fScale = UnityEngine.Random.Range(25, 175) / 100f;

                GameObject gFireworks = AddParticle(sFireName, tragetObj.gameObject.transform);
                gFireworks.gameObject.transform.localPosition = fPos;
                gFireworks.gameObject.transform.localScale = new Vector3(fScale, fScale, 1f);
                ParticleScaler.AddParticleScaler(gFireworks);

                // One firework sound plays for each spawned firework.
                GData.soundManager.PlaySound("battle_firework02", "ResDATA/SOUND", true);
            }

            yield return new WaitForFixedUpdate();
        }
    }
    #endregion

    #region CreateClone()
    /// <summary>
    /// 產生複製品
    /// </summary>
    /// <param name="Sample"></param>
    /// <param name="tParent"></param>
    /// <param name="vPosition"></param>
    private GameObject CreateClone(GameObject Sample, Transform tParent, Vector3 vPosition = default(Vector3))
    {
        // A zero vector, whether passed in or left as the default, makes the clone take the
        // parent's own localPosition, so an explicit zero position cannot be requested.
        // Instantiate places it at the world origin with the sample's local rotation before it is
        // reparented, positioned and activated.
        if (vPosition == default(Vector3))
            vPosition = tParent.gameObject.transform.localPosition;

        GameObject clone = Instantiate(Sample, Vector3.zero, Sample.gameObject.transform.localRotation) as GameObject;
        clone.gameObject.transform.parent = tParent;
        clone.gameObject.transform.localPosition = vPosition;
        clone.gameObject.SetActive(true);
        return clone;
    }
    
    /// <summary>
    /// 刪除複製品
    /// </summary>
    /// <param name="tObject"></param>
    private void DestroyClone(GameObject tObject)
    {
        // Null is ignored; Unity destroys a non-null object at the end of the current frame.
        if (tObject != null)
            Destroy(tObject);
    }
    #endregion

    #region AddParticle()
    /// <summary>
    /// 增加Particle
    /// </summary>
    /// <param name="ParticleName"></param>
    /// <returns></returns>
    private GameObject AddParticle(string ParticleName, Transform parent, Vector3 tPos = default(Vector3))
    {
        // Parents the loaded particle object under the given transform at tPos (zero by default),
        // enables its Animator if it has one, and activates it; if loading fails, null is
        // returned.
        GameObject tObject = GData.dataLoadManager.LoadParticleObject(ParticleName);
        if (tObject != null)
        {
            tObject.gameObject.transform.parent = parent;
            tObject.gameObject.transform.localPosition = tPos;
            Animator tAni = tObject.GetComponent<Animator>();
            if (tAni != null)
                tAni.enabled = true;
            tObject.gameObject.SetActive(true);
        }
        return tObject;
    }
    #endregion

    #region Move function
    /// <summary>
    /// The default is fDefaultMoveSpeedX, and AddMoveSpeed adjusts the same field, so any change
    /// takes effect on ScrollBackground's next step.
    /// </summary>
    private void SetMoveSpeed(float fChangeX = fDefaultMoveSpeedX)
    {
        fSpeedX = fChangeX;
    }
    private void AddMoveSpeed(float fChangeX)
    {
        fSpeedX += fChangeX;
    }
    #endregion

    #region ScrollBackground
    private void setScrollData(Transform tTrans)
    {
        // Speed starts at zero, so nothing scrolls until StartMove sets the default; the origin x
        // and the background width are captured on each setData call while scrolling is enabled.
        fSpeedX = 0f;
        targetTransform = tTrans;
        fOriginBGX = gameObject.transform.localPosition.x;
        fOriginBGWidth = m_Background.FillWidth;
    }

    /// <summary>
    /// Runs until bBackgroundScroll is false, resuming after each 0.01 s wait, which is at most
    /// once per frame, so the scroll rate depends on the frame rate.
    /// </summary>
    private IEnumerator ScrollBackground()
    {
        while (bBackgroundScroll == true)
        {
            if (targetTransform)
            {
				// Nothing scrolls while the hero is at or to the right of fLimitPosition; the
				// first walk targets x = 295, beyond the limit, so scrolling begins once the hero
				// runs back below 260.
				if( targetTransform.localPosition.x < fLimitPosition )
				{
	                // The window keeps moving while its offset from fOriginBGX is less than the
	                // background width minus Wnd_Width. With a FillWidth of 2000 and a width of
	                // 720 it may move 1280 units, about 214 steps of 6, before the flag is cleared
	                // and the loop ends.
	                if (fOriginBGWidth - Wnd_Width > gameObject.transform.localPosition.x - fOriginBGX)
	                    gameObject.transform.localPosition -= new Vector3(fSpeedX, 0f, 0f);
	                else
	                    bBackgroundScroll = false;
				}
            }

            yield return new WaitForSeconds(0.01f);
        }
    }
    #endregion

	/// <summary>
	/// Looks up the hero entry by the character's uXID, then the group entry by uPicid; no voice
	/// plays if the character has no hero data or the table has no entry.
	/// </summary>
	private void PlayReportVoice( bool bWin )
	{
		_HERODATA_ cHeroData = null;
		if( m_CharUnit.m_dbHeroData != null )
			cHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData( m_CharUnit.m_dbHeroData.uXID );
		
		if( cHeroData != null )
		{
			_HEROGROUPDATA_ cGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData( cHeroData.uPicid );
			
			string sVoiceName = string.Empty;
			if( bWin == true )
			{
				// A roll of 1, 2 or 3 selects one of the three win lines; any other value uses the
				// first.
				switch( Utility.GetRandomInt( 1, 3 ) )
				{
				case 1:		sVoiceName = cGroupData.pVBWin1;	break;
				case 2:		sVoiceName = cGroupData.pVBWin2;	break;
				case 3:		sVoiceName = cGroupData.pVBWin3;	break;
				default:	sVoiceName = cGroupData.pVBWin1;	break;
				}
			}
			else
				sVoiceName = cGroupData.pVBFail;
			
			// The voice name and its pack both come from the group entry.
			GData.soundManager.PlayVoice(sVoiceName, cGroupData.pVPack, true);
		}
	}
    #endregion
}
