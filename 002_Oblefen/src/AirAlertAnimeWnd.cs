/*
 * Plays a scripted cutscene in which the player's hero makes a series of hops along hard-coded
 * positions toward an NPC. The hero then either gets past the NPC, with a barrier flash, a final
 * leap and fireworks, or is knocked into water and sinks. setData loads both heroes and advances
 * the state from WAIT through READY to ACTIVE. Update calls Move every frame, and on ACTIVE Move
 * switches to PLAY once and starts GetActionScript. That coroutine runs the timed steps, starting
 * SetObjJump or SetObjWalk coroutines that tween local positions. It finishes with a hero voice
 * line and the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Dummy = TELRELIN.GameData.Dummy;

public class AirAlertAnimeWnd : GeneralWnd<AirAlertAnimeWnd>
{
    public int Wnd_Width = 720;

    /// <summary>
    /// Downward acceleration in local position units per second squared, used for every jump arc;
    /// being negative, arcs rise first and then fall.
    /// </summary>
    const float fGravity = -9800.0f;
    /// <summary>
    /// When true, Move still enters PLAY but never starts the script, so the window stays on its
    /// opening pose.
    /// </summary>
    bool m_bControlTest = false;
    /// <summary>
    /// Over one setData call the state advances WAIT, READY, ACTIVE, then PLAY; PLAY keeps Move
    /// from starting the script a second time.
    /// </summary>
    private enum ACTION_TYPE : int
    {
        TYPE_WAIT   = 0,
        TYPE_READY  = 1,
        TYPE_ACTIVE = 2,
        TYPE_STOP   = 3,
        TYPE_PLAY   = 4
    };

    /// <summary>
    /// Chooses the final branch of GetActionScript and whether PlayReportVoice uses a win or a fail
    /// line.
    /// </summary>
    bool bSuccess = false;

    ACTION_TYPE eAction = ACTION_TYPE.TYPE_WAIT;

    #region Controls.
    public UISprite                 m_Background        = null;

    public MapHeroObj               m_CharUnit          = null;
    public MapHeroObj               m_NpcUnit           = null;

    public GameObject               m_Waterwave         = null;
    public GameObject               m_Waterwavein       = null;
    public GameObject               m_Barrier           = null;
    public GameObject               m_EffectBase        = null;

    #endregion

    #region Data.
    DB_HERO_DATA                    m_DBHeroData;
    ProtoHero                       m_ProtoHeroData;
    /// <summary>
    /// Invoked once at the very end of either branch of GetActionScript; it may stay null.
    /// </summary>
    private Action                  CallBackFunction    = null;

    #endregion

    void Update()
    {
        Move();
    }

    private void CloseWnd()
    {
        DestroyWnd();
    }

    /// <summary>
    /// Activates the object first, since a coroutine cannot be started on an inactive GameObject.
    /// If dbHeroData is null, the method returns with the state unchanged, so nothing plays. The
    /// NPC is always built from the same fixed fake hero record.
    /// </summary>
    public void setData(DB_HERO_DATA dbHeroData, bool Success, Action Callback = null)
    {
        ObjShow(true);
        CallBackFunction = Callback;
        bSuccess = Success;

        if (!setHeroData(dbHeroData))
            return;

        DB_HERO_DATA dbHero = Dummy.FakeData.CreateFakeHero(510013);
        ProtoHero hero = new ProtoHero(dbHero);
        m_NpcUnit.SetHero(dbHero, hero, false);

        // StartMove promotes READY straight to ACTIVE, so the script starts on the next Update.
        eAction = ACTION_TYPE.TYPE_READY;
        StartMove();
    }

    /// <summary>
    /// Returns false on null input without touching previously stored hero fields. On success it
    /// dresses the player unit and turns on its amaze and sweat markers, which GetActionScript
    /// hides after 0.1 s.
    /// </summary>
    private bool setHeroData(DB_HERO_DATA dbHeroData)
    {
        if ( null != dbHeroData )
        {
            m_DBHeroData = dbHeroData;
            m_ProtoHeroData = new ProtoHero( m_DBHeroData );
        }
        else
        {
            return false;
        }

        if (null == m_ProtoHeroData)
            return false;

        m_CharUnit.SetHero(m_DBHeroData, m_ProtoHeroData, false);
        m_CharUnit.ShowAmaze(true);
        m_CharUnit.ShowSweat(true);

        return true;
    }

    private void StartMove()
    {
        if (eAction == ACTION_TYPE.TYPE_READY)
        {
            eAction = ACTION_TYPE.TYPE_ACTIVE;
        }
    }

    /// <summary>
    /// Calls SetActive only when the active state actually differs from the requested one.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Setting PLAY before StartCoroutine keeps Update, which runs every frame, from launching more
    /// than one script per setData.
    /// </summary>
    void Move()
    {
        if (eAction == ACTION_TYPE.TYPE_ACTIVE)
        {
            eAction = ACTION_TYPE.TYPE_PLAY;

            if (!m_bControlTest)
            {
                StartCoroutine(GetActionScript());
            }
        }
    }

    /// <summary>
    /// Each hop's jump coroutine runs alongside this one, and every wait after a hop is at least as
    /// long as the jump. For example, the first jump takes 0.30 s and is followed by a 0.6 s wait,
    /// so hops never overlap.
    /// </summary>
    IEnumerator GetActionScript()
    {
        yield return new WaitForSeconds(0.1f);

        m_CharUnit.ShowAmaze(false);
        m_CharUnit.ShowSweat(false);

        yield return new WaitForSeconds(0.1f);

        #region 1.

        // Each hop switches to the run animation; the ResetUnitWait callback puts the unit back
        // into wait when SetObjJump lands it.
        m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
        StartCoroutine(SetObjJump(m_CharUnit.gameObject.transform, 0.30f, new Vector3(-420.0f, 135.0f, 0.0f), ResetUnitWait, m_CharUnit));
        yield return new WaitForSeconds(0.6f);

        #endregion

        #region 2.

        m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
        StartCoroutine(SetObjJump(m_CharUnit.gameObject.transform, 0.20f, new Vector3(-220.0f, 170.0f, 0.0f), ResetUnitWait, m_CharUnit));
        yield return new WaitForSeconds(0.4f);

        #endregion

        #region 3.

        m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
        StartCoroutine(SetObjJump(m_CharUnit.gameObject.transform, 0.20f, new Vector3(-120.0f, 70.0f, 0.0f), ResetUnitWait, m_CharUnit));
        yield return new WaitForSeconds(1.0f);

        #endregion

        #region 4.

        m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
        // This fourth hop takes 0.30 s, which both branches cover with their opening 0.4 s wait.
        StartCoroutine(SetObjJump(m_CharUnit.gameObject.transform, 0.30f, new Vector3(75.0f, 45.0f, 0.0f), ResetUnitWait, m_CharUnit));

        #endregion

        #region 5(Success). 5(Failed).
        if (bSuccess == true)
        {
            yield return new WaitForSeconds(0.4f);

            m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
            StartCoroutine(SetObjJump(m_CharUnit.gameObject.transform, 0.20f, new Vector3(200.0f, 145.0f, 0.0f), ResetUnitWait, m_CharUnit));
            m_NpcUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
            // The NPC's 0.36 s jump runs at the same time as the hero's 0.20 s jump.
            StartCoroutine(SetObjJump(m_NpcUnit.gameObject.transform, 0.36f, new Vector3(227.0f, -84.0f, 0.0f), ResetUnitWait, m_NpcUnit));
            yield return new WaitForSeconds(0.2f);

            // The barrier stays visible for 0.3 s (0.1 + 0.2), during which the hero starts its
            // next jump.
            m_Barrier.SetActive(true);
            GData.soundManager.PlaySound("battle_flash05", "ResDATA/SOUND", true);
            yield return new WaitForSeconds(0.1f);

            m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
            StartCoroutine(SetObjJump(m_CharUnit.gameObject.transform, 0.30f, new Vector3(331.0f, -117.0f, 0.0f), ResetUnitWait, m_CharUnit));
            yield return new WaitForSeconds(0.2f);

            m_Barrier.SetActive(false);
            yield return new WaitForSeconds(0.2f);

            m_NpcUnit.SetAction(MapHeroObj.HERO_Action.TYPE_WAIT, string.Empty);
            yield return new WaitForSeconds(0.3f);

            m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
            StartCoroutine(SetObjJump(m_CharUnit.gameObject.transform, 0.30f, new Vector3(642.0f, -398.0f, 0.0f), ResetUnitWait, m_CharUnit));
            yield return new WaitForSeconds(0.4f);

            // The script waits the same 0.6 s that SetFireWorks runs, so the voice and callback
            // come after the last possible firework spawn.
            StartCoroutine(SetFireWorks(m_EffectBase, 0.6f));
            yield return new WaitForSeconds(0.6f);

            PlayReportVoice(bSuccess);
            if (CallBackFunction != null)
                CallBackFunction();
        }
        else
        {
            yield return new WaitForSeconds(0.4f);

            m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
            StartCoroutine(SetObjJump(m_CharUnit.gameObject.transform, 0.24f, new Vector3(200.0f, 145.0f, 0.0f), ResetUnitWait, m_CharUnit));
            m_NpcUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
            StartCoroutine(SetObjJump(m_NpcUnit.gameObject.transform, 0.24f, new Vector3(350.0f, 150.0f, 0.0f), ResetUnitWait, m_NpcUnit));
            yield return new WaitForSeconds(0.14f);

            // The particle is placed just right of the hero's landing point, at (210, 145) against
            // (200, 145), and at z 10.
            GameObject gParticle = AddParticle("5110a", m_CharUnit.gameObject.transform.parent);
            gParticle.gameObject.transform.localPosition = new Vector3(210.0f, 145.0f, 10.0f);
            // Walking to its own current position leaves the particle in place; the walk acts only
            // as a 0.36 s timer, after which DestroyClone removes it.
            StartCoroutine(SetObjWalk(gParticle.gameObject.transform, 0.36f, gParticle.gameObject.transform.localPosition, DestroyClone, gParticle));
            yield return new WaitForSeconds(0.12f);

            m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_HURT, string.Empty);
            GData.soundManager.PlaySound("battle_bump01", "ResDATA/SOUND", true);

            yield return new WaitForSeconds(0.24f);

            // The landing point is shifted by this hero's group offsets; for example, nOffsetX 10
            // and nOffsetY -5 give (71, -114, 0).
            Vector3 OffsetPos   = new Vector3(61.0f, -109.0f, 0.0f);
            OffsetPos.x += m_CharUnit.m_Hero.GroupData.nOffsetX;
            OffsetPos.y += m_CharUnit.m_Hero.GroupData.nOffsetY;
            m_NpcUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN, "02");
            StartCoroutine(SetObjJump(m_NpcUnit.gameObject.transform, 0.14f, new Vector3(227.0f, -84.0f, 0.0f), ResetUnitWait, m_NpcUnit));
            // T is given explicitly because a null callback and parameter leave nothing to infer
            // it from. Without a callback, the hero keeps its hurt action through the fall.
            StartCoroutine(SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.14f, OffsetPos, null, null));
            yield return new WaitForSeconds(0.14f);

            // Drowning runs for 200 s, far longer than the rest of the script, so the bobbing
            // continues until it times out or this window is deactivated or destroyed.
            StartCoroutine(Drowning(200.0f));
            GData.soundManager.PlaySound("battle_water01", "ResDATA/SOUND", true);
            yield return new WaitForSeconds(0.02f);

            m_Waterwave.SetActive(false);
            m_Waterwavein.SetActive(true);
            m_CharUnit.ShowShadow(false);
            // Uses the same nOffsetY as the landing point; for example, an offset of -5 gives 277
            // + (-5) = 272.
            m_CharUnit.m_UIAni.targetSprite.FillHeight = 277 + m_CharUnit.m_Hero.GroupData.nOffsetY;

            m_Waterwave.SetActive(true);
            yield return new WaitForSeconds(0.04f);

            m_NpcUnit.SetAction(MapHeroObj.HERO_Action.TYPE_WAIT, string.Empty);
            yield return new WaitForSeconds(0.3f);

            m_Waterwavein.SetActive(false);
            yield return new WaitForSeconds(0.4f);
            // The hero unit is left inactive; nothing in this script turns it back on.
            m_CharUnit.gameObject.SetActive(false);

            m_Waterwave.SetActive(false);
            m_Waterwavein.SetActive(true);
            yield return new WaitForSeconds(0.4f);

            m_Waterwave.SetActive(false);
            m_Waterwavein.SetActive(false);
            yield return new WaitForSeconds(0.4f);

            PlayReportVoice(bSuccess);
            if (CallBackFunction != null)
                CallBackFunction();
        }
        #endregion
    }

    /// <summary>
    /// (int)(Time.time * 50) % 36 ranges over 0–35, and integer division by 6 maps it to 0–5, a
    /// step cycle that repeats every 0.72 s. For example, Time.time = 1.0 gives 50 % 36 = 14, and
    /// 14 / 6 = 2, so y is -2. Each step also resets x and z to zero.
    /// </summary>
    IEnumerator Drowning(float fDisplayTime)
    {
        float fStartTime = Time.time;
        float fEndTime = fStartTime + fDisplayTime;

        while (fEndTime > Time.time)
        {
            Vector3 vTempVector = Vector3.zero;
            vTempVector.y -= (int)(Time.time * 50.0f) % 36 / 6;

            m_CharUnit.m_UIAni.gameObject.transform.localPosition = vTempVector;
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// X moves linearly, while Y follows a ballistic arc whose starting speed v0 = (dy - g·t²/2) /
    /// t makes it reach the target Y exactly at fDisplayTime. For example, with dy = 0 and t = 0.3,
    /// g·t²/2 = -441, so v0 = 1470; the arc peaks at 0.15 s, about 110 units up. The target's z is
    /// replaced by the start z.
    /// </summary>
    IEnumerator SetObjJump<T>(Transform ObjectTransform, float fDisplayTime, Vector3 tPos, Action<T> Callback = null, T Parameter = default(T))
    {
        float fStartJumpTime = 0.0f;
        Vector3 vPositionS = ObjectTransform.localPosition;
        tPos.z = vPositionS.z;
        Vector3 vPositionE = tPos;

        fStartJumpTime = Time.time;
        float fEndJumpTime = fStartJumpTime + fDisplayTime;
        float fObjJumpSpeed = 0.0f;

        if (fDisplayTime > 0.0f)
        {
            fObjJumpSpeed = ((vPositionE.y - vPositionS.y) - (fGravity * Mathf.Pow(fDisplayTime, 2))/2) / fDisplayTime;
        }
        else
        {
            fObjJumpSpeed = vPositionE.y - vPositionS.y;
        }

        // With a zero or negative duration this loop never runs, and the object snaps straight to
        // the target.
        while (fEndJumpTime > Time.time)
        {
            float fPassTime = Time.time - fStartJumpTime;
            float fDelta = fPassTime / (fEndJumpTime - fStartJumpTime);
            float fTarX = ((vPositionE.x - vPositionS.x) * fDelta) + vPositionS.x;
            float fTarY = (fObjJumpSpeed * fPassTime) + ((fGravity * Mathf.Pow(fPassTime, 2))/2 ) + vPositionS.y;

            ObjectTransform.localPosition = new Vector3(fTarX, fTarY, ObjectTransform.localPosition.z);
            yield return new WaitForFixedUpdate();
        }

        // The last frame usually stops short of the end time, so the position is snapped to the
        // exact target before the callback fires.
        ObjectTransform.localPosition = vPositionE;

        if (Callback != null)
        {
            Callback(Parameter);
        }

        yield break;
    }

    /// <summary>
    /// Like SetObjJump but without gravity: Y speed is dy / t, so both axes move linearly and meet
    /// the target together.
    /// </summary>
    IEnumerator SetObjWalk<T>(Transform ObjectTransform, float fDisplayTime, Vector3 tPos, Action<T> Callback = null, T Parameter = default(T))
    {
        float fStartTime = 0.0f;
        Vector3 vPositionS = ObjectTransform.localPosition;
        tPos.z = vPositionS.z;
        Vector3 vPositionE = tPos;

        fStartTime = Time.time;
        float fEndTime = fStartTime + fDisplayTime;
        float fObjSpeed = 0.0f;

        if (fDisplayTime > 0.0f)
        {
            fObjSpeed = (vPositionE.y - vPositionS.y) / fDisplayTime;
        }
        else
        {
            fObjSpeed = vPositionE.y - vPositionS.y;
        }

        while (fEndTime > Time.time)
        {
            float fPassTime = Time.time - fStartTime;
            float fDelta = fPassTime / (fEndTime - fStartTime);
            float fTarX = ((vPositionE.x - vPositionS.x) * fDelta) + vPositionS.x;
            float fTarY = fObjSpeed * fPassTime + vPositionS.y;

            ObjectTransform.localPosition = new Vector3(fTarX, fTarY, ObjectTransform.localPosition.z);
            yield return new WaitForFixedUpdate();
        }

        ObjectTransform.localPosition = vPositionE;

        if (Callback != null)
        {
            Callback(Parameter);
        }

        yield break;
    }

    /// <summary>
    /// The null check covers particles that AddParticle failed to load.
    /// </summary>
    private void DestroyClone(GameObject tObject)
    {
        if (tObject != null)
        {
            UnityEngine.Object.Destroy(tObject);
        }
    }

    /// <summary>
    /// Returns null when LoadParticleObject returns null. Otherwise the clone is parented, placed
    /// at tPos (zero by default), has any Animator enabled, and is activated.
    /// </summary>
    private GameObject AddParticle(string ParticleName, Transform parent, Vector3 tPos = new Vector3())
    {
        GameObject Clone = null;

        Clone = GData.dataLoadManager.LoadParticleObject(ParticleName);
        if (Clone != null)
        {
            Clone.gameObject.transform.parent = parent;
            Clone.gameObject.transform.localPosition = tPos;

            Animator anim = Clone.GetComponent<Animator>();
            if (anim != null)
            {
                anim.enabled = true;
            }

            Clone.gameObject.SetActive(true);
        }

        return Clone;
    }

    private void ResetUnitWait(MapHeroObj gUnit)
    {
        gUnit.SetAction(MapHeroObj.HERO_Action.TYPE_WAIT, string.Empty);
    }

    IEnumerator SetFireWorks(GameObject tragetObj, float fPassTime = 0.6f)
    {
        Vector3 fPos = Vector3.zero;
        string sFireName = string.Empty;
        int nFire = 0;
        float fStartTime = Time.time;
        float fEndTime = fStartTime + fPassTime;

        // The count test allows at most six spawns (nFire 0 through 5), and the time test stops
        // spawning after fPassTime seconds.
        while(fEndTime > Time.time && nFire <= 5)
        {
            // The first two passes always spawn a firework. Later passes spawn with a 24% chance,
            // because Range(0, 100) yields 0–99 and only 76–99 pass.
            if (UnityEngine.Random.Range(0, 100) > 75 || nFire < 2)
            {
                switch(UnityEngine.Random.Range(0, 3) % 3)
                {
                    case 0: sFireName = "3000"; break;
                    case 1: sFireName = "3000a"; break;
                    case 2: sFireName = "3000b"; break;
                    default: sFireName = "3000"; break;
                }

                nFire++;
                // Integer Range excludes its upper bound, so x falls in -360..359 and y in
                // -300..-1.
                fPos.x = UnityEngine.Random.Range(-360, 360);
                fPos.y = UnityEngine.Random.Range(-300, 0);
                // Gives a uniform scale from 0.25 to 1.74.
                float fScale = UnityEngine.Random.Range(25, 175) / 100.0f;

                GameObject gFireworks = AddParticle(sFireName, tragetObj.gameObject.transform);
                gFireworks.gameObject.transform.localPosition = fPos;
                gFireworks.gameObject.transform.localScale = new Vector3(fScale, fScale, 1.0f);
                ParticleScaler.AddParticleScaler(gFireworks);

                GData.soundManager.PlaySound("battle_firework02", "ResDATA/SOUND", true);
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Looks up the hero's table row by uXID, then its group row by uPicid. Nothing plays if the
    /// unit has no DB data or no hero row. A win picks one of three win lines at random; a loss
    /// always uses the fail line.
    /// </summary>
    void PlayReportVoice(bool bWin)
    {
        _HERODATA_ tHeroData = null;
        if (m_CharUnit.m_dbHeroData != null)
        {
            tHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_CharUnit.m_dbHeroData.uXID);
        }

        if (tHeroData != null)
        {
            _HEROGROUPDATA_ tHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(tHeroData.uPicid);
            string sVoicePath = string.Empty;

            if (bWin)
            {
                switch (TELRELIN.Utility.GetRandomInt(1, 3))
                {
                    case 1: sVoicePath = tHeroGroupData.pVBWin1; break;
                    case 2: sVoicePath = tHeroGroupData.pVBWin2; break;
                    case 3: sVoicePath = tHeroGroupData.pVBWin3; break;
                    default: sVoicePath = tHeroGroupData.pVBWin1; break;
                }
            }
            else
            {
                sVoicePath = tHeroGroupData.pVBFail;
            }

            GData.soundManager.PlayVoice(sVoicePath, tHeroGroupData.pVPack, true);
        }
    }
}
