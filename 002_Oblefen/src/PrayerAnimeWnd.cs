/*
 * Plays a scripted prayer cutscene. setData places the player's hero, builds an NPC whose fake
 * hero id depends on the success flag, and arms a small state machine. Update calls Move every
 * frame, and Move starts the GetActionScript coroutine once, on the step from TYPE_ACTIVE to
 * TYPE_PLAY. The script moves the hero with SetObjWalk and SetObjJump and fades the background,
 * then branches into a heart and particle success sequence or a heartbreak failure sequence. Both
 * branches end by playing a random hero voice line through PlayReportVoice and then invoking the
 * stored completion callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.GameData.Dummy;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PrayerAnimeWnd : GeneralWnd<PrayerAnimeWnd>
{
    /// <summary>
    /// Progress of the cutscene: TYPE_WAIT until setData, then TYPE_READY and TYPE_ACTIVE inside
    /// setData, and TYPE_PLAY once Move has started the script.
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
    /// Vertical acceleration in local position units per second squared, used by SetObjJump; it is
    /// negative so jump arcs bend downward.
    /// </summary>
    private const float fGravity = -4900f;

    #region Parm
    /// <summary>
    /// When true, Move still advances to TYPE_PLAY but does not start GetActionScript, so the
    /// characters stay where setData left them.
    /// </summary>
    private bool m_bControlTest = false;

    public int Wnd_Width = 720;
    public UISprite m_Background = null;

    public MapHeroObj   m_CharUnit = null;
    public MapHeroObj   m_NpcUnit = null;

    public GameObject[] m_StoneFrame = null;

    public GameObject   m_TalkFrame = null;
    public UILabel      m_TalkLabel = null;

    public UISpriteAnimation    m_HeartAni = null;
    public UISpriteAnimation    m_HeartLight = null;
    public GameObject           m_HeartFrame = null;
    public GameObject           m_LightFrame = null;

    private DB_HERO_DATA    m_DBHeroData = null;
    private ProtoHero       m_ProtoHeroData = null;

    /// <summary>
    /// Set by setData; it selects the NPC's fake hero, the branch taken in GetActionScript and the
    /// win or fail voice in PlayReportVoice.
    /// </summary>
    private bool    bSuccess = false;

    private ACTION_TYPE eAction = ACTION_TYPE.TYPE_WAIT;

    /// <summary>
    /// Invoked once, at the end of either branch of GetActionScript; if setData returns early on
    /// null hero data, the script never runs and this is never called.
    /// </summary>
    private Action CallBackFunction = null;     // 完成後內容
    #endregion

    #region Function
    #region override

    /// <summary>
    /// Polling here turns the TYPE_ACTIVE state left by setData into a running script on the next
    /// frame.
    /// </summary>
    private void Update()
    {
        Move();
    }

    #endregion

    private void CloseWnd()
    {
		PrayerAnimeWnd.DestroyWnd();
    }

    /// <summary>
    /// 初始化玩家資料
    /// </summary>
    /// <param name="dbHeroData"></param>
    public void setData(DB_HERO_DATA dbHeroData, bool Success, Action Callback = null)
    {
        // The window is shown first because Unity cannot start coroutines or run Update on an
        // inactive GameObject, and Move depends on both.
        ObjShow(true);
        CallBackFunction = Callback;

        bSuccess = Success;

        // On null hero data the method stops here with eAction unchanged, so no animation plays
        // and the callback is never invoked.
        if (setHeroData(dbHeroData) == false)
            return;

        // The NPC gets fake hero data with one fixed id for success and another for failure, plus
        // its own ProtoHero built from that data.
        DB_HERO_DATA cHeroData;
        if (bSuccess == true)
            cHeroData = FakeData.CreateFakeHero(201038);                // 喜
        else
            cHeroData = FakeData.CreateFakeHero(301023);                // 怒
        ProtoHero cHeroProto = new ProtoHero(cHeroData);
        m_NpcUnit.SetHero(cHeroData, cHeroProto, false);

        // Setting TYPE_READY and then calling StartMove moves straight on to TYPE_ACTIVE; Move
        // picks this up on the next Update.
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
        // Stores the data and builds a ProtoHero from it; null input returns false before
        // m_CharUnit is touched.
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

        // The hero starts with the amazed and sweating markers shown; GetActionScript hides both
        // when the run begins.
        m_CharUnit.ShowAmaze(true);
        m_CharUnit.ShowSweat(true);
        return true;
    }

    /// <summary>
    /// 是否開始移動
    /// </summary>
    private void StartMove()
    {
        // Only a window in TYPE_READY advances, so calling this again while the script is running
        // has no effect.
        if (eAction == ACTION_TYPE.TYPE_READY)
        {
            eAction = ACTION_TYPE.TYPE_ACTIVE;
        }
    }

    /// <summary>
    /// activeSelf is changed only when it differs from the requested state, so repeated calls do
    /// nothing.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow == true)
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
        // Switching to TYPE_PLAY before the coroutine starts keeps later Update calls from
        // launching a second copy of the script.
        if (eAction == ACTION_TYPE.TYPE_ACTIVE)
        {
            eAction = ACTION_TYPE.TYPE_PLAY;

            if (m_bControlTest == false)
                StartCoroutine(GetActionScript());
           
        }
    }

    /// <summary>
    /// 祈禱動畫腳本
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetActionScript()
    {
        yield return new WaitForSeconds(0.1f);
        
        m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN);
        m_CharUnit.ShowAmaze(false);
        m_CharUnit.ShowSweat(false);

        // Each walk or jump runs as its own coroutine. The wait after it (0.6 s for a 0.5 s walk)
        // is longer than the move, so the next move on the same transform starts from the end
        // position the previous one set.
        StartCoroutine(SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.5f, new Vector3(-601f, -131f, 0f)));
        yield return new WaitForSeconds(0.6f);

        StartCoroutine(SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 0.5f, new Vector3(-298f, -97f, 0f)));
        yield return new WaitForSeconds(0.6f);

        // Jumps last only 0.3 s but keep the 0.6 s wait, so the hero pauses briefly after each
        // landing.
        StartCoroutine(SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.3f, new Vector3(-134f, -62f, 0f)));
        yield return new WaitForSeconds(0.6f);

        StartCoroutine(SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.3f, new Vector3(14f, -13f, 0f)));
        yield return new WaitForSeconds(0.6f);

        m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_WAIT);
        
        // Adds a new TweenColor that fades the background from opaque white to half alpha over 2
        // seconds; the script waits only 0.5 s, so the fade continues while the later steps run.
        TweenColor tColor = m_Background.gameObject.AddComponent<TweenColor>();
        tColor.from = Color.white;
        Color vColor = Color.white;
        vColor.a = 0.5f;
        tColor.to = vColor;
        tColor.duration = 2f;
        tColor.Play(true);
        yield return new WaitForSeconds(0.5f);

        m_CharUnit.ShowAmaze(true);
        m_LightFrame.gameObject.SetActive(true);

        // The NPC's walk lasts 1.4 s but the script waits only 1 s, so the following steps overlap
        // the end of its approach.
        StartCoroutine(SetObjWalk<GameObject>(m_NpcUnit.gameObject.transform, 1.4f, new Vector3(305, 31f, 0f)));
        yield return new WaitForSeconds(1f);

        m_CharUnit.ShowAmaze(false);

        if (bSuccess == true)
        {
            yield return new WaitForSeconds(0.3f);

            // Turns on every stone frame in the array; an empty array shows none.
            for (int i = 0; i < m_StoneFrame.Length; i++ )
                m_StoneFrame[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);

            m_HeartAni.gameObject.SetActive(true);
            // The heart frame slides to (103, 91) over 1 second while the script continues after
            // 0.3 s.
            StartCoroutine(SetObjWalk<GameObject>(m_HeartFrame.gameObject.transform, 1f, new Vector3(103f, 91f, 0f)));

            yield return new WaitForSeconds(0.3f);

            // AddParticle returns null when loading fails, in which case the particle step is
            // skipped.
            GameObject gParticle = AddParticle("6009", m_HeartFrame.gameObject.transform);
            if (gParticle != null)
                StartCoroutine(SetObjWalk<GameObject>(gParticle.gameObject.transform, 0.4f, gParticle.gameObject.transform.localPosition));

            // 播放心型效果音
            GData.soundManager.PlaySound("battle_buff03", "ResDATA/SOUND", true);

            // Deactivating and then reactivating the heart object runs its disable and enable
            // cycle again before the light is shown.
            m_HeartAni.gameObject.SetActive(false);
            m_HeartAni.gameObject.SetActive(true);
            m_HeartLight.gameObject.SetActive(true);

            m_NpcUnit.SetAction(MapHeroObj.HERO_Action.TYPE_CAST);

            yield return new WaitForSeconds(0.8f);

            // The voice call comes first, and the callback runs right after it without waiting for
            // the voice to finish.
            PlayReportVoice(bSuccess);
            if (CallBackFunction != null)
                CallBackFunction();
        }
        else
        {
            yield return new WaitForSeconds(0.3f);

            m_HeartAni.gameObject.SetActive(true);
            StartCoroutine(SetObjWalk<GameObject>(m_HeartFrame.gameObject.transform, 1f, new Vector3(103f, 91f, 0f)));

            yield return new WaitForSeconds(0.8f);

            // Switching the sprite prefix to the heartbreak frames at 8 frames per second, with
            // looping off, makes the heart play the break sequence once.
            m_HeartAni.namePrefix = "heartbreak_";
            m_HeartAni.framesPerSecond = 8;
            m_HeartAni.loop = false;

            // 播放心碎效果音
            GData.soundManager.PlaySound("battle_shot01", "ResDATA/SOUND", true);

            yield return new WaitForSeconds(0.3f);

            m_NpcUnit.SetAction(MapHeroObj.HERO_Action.TYPE_CAST);

            yield return new WaitForSeconds(0.1f);

            // The NPC starts its cast 0.1 s before the hero switches to the hurt action.
            m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_HURT);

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
        // Moves the transform along a parabola. x goes linearly from start to target over
        // fDisplayTime, while y follows y0 + v0·t + g·t²/2, with v0 solved so y reaches the target
        // at t = fDisplayTime. For the 0.3 s jump from (-298, -97) to (-134, -62), g·T²/2 =
        // -220.5, so v0 = (35 + 220.5) / 0.3 ≈ 851.7, and the hero peaks about 74 units above the
        // start at t ≈ 0.17 s.
        float fStartJumpTime = 0f;
        Vector3 vPositionS = ObjectTransform.localPosition;
        // The target's z is replaced with the current z, so only x and y change.
        tPos.z = vPositionS.z;
        Vector3 vPositionE = tPos;
        fStartJumpTime = Time.time;
        float fEndJumpTime = fStartJumpTime + fDisplayTime;     // endTime
        float fObjJumpSpeed = 0f;                               // 速度
        // With zero or negative duration the loop below never runs and the object snaps straight
        // to the target.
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

            // Positions are recomputed after each fixed update from elapsed Time.time, so the arc
            // keeps to its schedule however many steps occur.
            yield return new WaitForFixedUpdate();
        }

        // The loop exits at the first step past the end time, usually just short of the target, so
        // this assignment lands exactly on it before the optional callback receives Parameter.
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
        // Straight-line move in which both axes advance linearly with elapsed time, y at a
        // constant speed equal to the y distance divided by the duration. For the walk from (-601,
        // -131) to (-298, -97) in 0.5 s, x advances 606 units per second and y 68. Zero or
        // negative duration snaps to the target, and the final snap and callback work as in
        // SetObjJump.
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

        ObjectTransform.localPosition = vPositionE;
        if (Callback != null)
            Callback(Parameter);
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
        // enables its Animator if it has one, and activates it.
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

    /// <summary>
    /// Looks up the hero table entry by the character's uXID, then the group entry by that hero's
    /// uPicid; if the character has no hero data or the table has no entry, no voice plays.
    /// </summary>
    private void PlayReportVoice(bool bWin)
    {
        _HERODATA_ cHeroData = null;
        if (m_CharUnit.m_dbHeroData != null)
            cHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_CharUnit.m_dbHeroData.uXID);

        if (cHeroData != null)
        {
            _HEROGROUPDATA_ cGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(cHeroData.uPicid);

            string sVoiceName = string.Empty;
            if (bWin == true)
            {
                // A roll of 1, 2 or 3 picks one of the three win lines; any other value falls back
                // to the first.
                switch (Utility.GetRandomInt(1, 3))
                {
                    case 1: sVoiceName = cGroupData.pVBWin1;    break;
                    case 2: sVoiceName = cGroupData.pVBWin2;    break;
                    case 3: sVoiceName = cGroupData.pVBWin3;    break;
                    default: sVoiceName = cGroupData.pVBWin1;   break;
                }
            }
            else
                sVoiceName = cGroupData.pVBFail;

            // Both the voice name and the pack it is loaded from come from the group entry.
            GData.soundManager.PlayVoice(sVoiceName, cGroupData.pVPack, true);
        }
    }
    #endregion
}
