/*
 * Plays the visual and audio side of a hero's skill in the battle window, as coroutines and load
 * callbacks on the partial BattleWnd. SkillCutInShow slides a cut-in banner across the window,
 * while SkillMoving and WaitForSkillActing drive the acting unit's animation states and clear
 * ActHero.bActing when they end. SkillActSound and SkillHitSound delay a skill's sounds so they
 * line up with those animations. SkillActing starts an async load of an effect prefab, and its
 * callback SkillActingBack starts SkillActingRun, which places the effect by type and destroys it
 * later. Every coroutine finds the on-screen BattleUnit through m_Teams keyed by m_cTeam and then
 * m_Units keyed by TeamPos, and stops early when either lookup fails. Effect roots in flight are
 * kept in m_SkillObjs until their own cleanup removes them.
 */
using TELRELIN.Battle;
using TELRELIN.GameData;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleWnd : MonoBehaviour
{
    /// <summary>
    /// Coroutine of about 1.5 seconds. It plays the cut-in sound and the hero's skill voice, then
    /// builds a fresh SkillCutIn instance and slides the hero and skill images in from opposite
    /// sides. It then fades the instance out, destroys it, and finally clears ActHero.bSkillCutIn.
    /// </summary>
    public IEnumerator SkillCutInShow(CHero ActHero)
    {
        GData.soundManager.PlaySound("battle_cutin", "ResDATA/SOUND", true);
        GData.soundManager.PlayVoice(ActHero.GroupData.pVSkill, ActHero.GroupData.pVPack, true);

        // A new instance is loaded on every call, so two overlapping cut-ins each get their own
        // object.
        SkillCutIn aSkillCutIn = GData.dataLoadManager.LoadObject("SkillCutIn", "ResGUI/BattleWnd/").GetComponent<SkillCutIn>();
        aSkillCutIn.Init();
        // The instance is parented to the window before it is positioned, so the localPosition
        // values below are relative to BattleWnd.
        aSkillCutIn.transform.parent = this.transform;

        Vector3 vHeroFrom;
        Vector3 vHeroTo;
        Vector3 vSkillFrom;
        Vector3 vSkillTo;

        // For the team that BattleCalc.TeamIndex(true) returns, the hero image travels from x -720
        // to 0 and the skill image from 720 to 180. The other team uses the mirror image of these
        // paths. The two images keep different z values of -5 and -10.
        if (ActHero.m_cTeam == BattleCalc.TeamIndex(true))
        {
            vHeroFrom = new Vector3(-720.0f, 0.0f, -5.0f);
            vHeroTo = new Vector3(0.0f, 0.0f, -5.0f);
            vSkillFrom = new Vector3(720.0f, 0.0f, -10.0f);
            vSkillTo = new Vector3(180.0f, 0.0f, -10.0f);
        }
        else
        {
            vHeroFrom = new Vector3(720.0f, 0.0f, -5.0f);
            vHeroTo = new Vector3(0.0f, 0.0f, -5.0f);
            vSkillFrom = new Vector3(-720.0f, 0.0f, -10.0f);
            vSkillTo = new Vector3(-180.0f, 0.0f, -10.0f);
        }

        aSkillCutIn.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
        aSkillCutIn.transform.eulerAngles = Vector3.zero;
        aSkillCutIn.transform.localScale = Vector3.one;

        // The object is activated before SetData and the tweens, so they run on an active object.
        NGUITools.SetActive(aSkillCutIn.gameObject, true);
        aSkillCutIn.SetData(ActHero);
        aSkillCutIn.HeroTween(vHeroFrom, vHeroTo);
        aSkillCutIn.SkillTween(vSkillFrom, vSkillTo);
        // One second lets the slide-in tweens play. After that, particle emission stops, so
        // existing particles die out during the 0.5-second alpha fade that follows.
        yield return new WaitForSeconds(1.0f);

        ParticleScaler.SetParticleEmit(aSkillCutIn.m_Effect, false);
        aSkillCutIn.AlphaTween();
        yield return new WaitForSeconds(0.5f);

        if (aSkillCutIn.gameObject != null)
        {
            Destroy(aSkillCutIn.gameObject);
        }

        if (aSkillCutIn != null)
        {
            Destroy(aSkillCutIn);
        }

        // This flag is cleared only after the cut-in object is gone, so code waiting on it resumes
        // after the fade has finished.
        ActHero.bSkillCutIn = false;
    }

    /// <summary>
    /// Coroutine for a skill that moves the actor. The unit runs to the target, plays its attack or
    /// cast state for fMaxSkillActSec, then runs back with a hop and faces forward again. Each exit
    /// path, including the early ones, sets ActHero.bActing to false.
    /// </summary>
    public IEnumerator SkillMoving(CHero ActHero, CHero TargetHero, float fMaxSkillActSec, bool bCast)
    {
        // Casting adds a lead-in of VAL_CRIT_FONT_SCALE seconds. SkillActSound and SkillHitSound
        // add the same wait when bCast is set, so they stay in step with this coroutine.
        if (bCast)
        {
            yield return new WaitForSeconds(VAL_CRIT_FONT_SCALE);
        }

        BattleTeam ActTeam = null;
        BattleUnit ActUnit = null;
        if (ActHero != null && m_Teams.ContainsKey(ActHero.m_cTeam))
        {
            ActTeam = m_Teams[ActHero.m_cTeam];
            if (ActTeam.m_Units.ContainsKey(ActHero.TeamPos))
            {
                ActUnit = ActTeam.m_Units[ActHero.TeamPos];
            }
        }
        if (ActTeam == null || ActUnit == null)
        {
            ActHero.bActing = false;
            yield break;
        }

        BattleTeam TargetTeam = null;
        BattleUnit TargetUnit = null;
        if (TargetHero != null && m_Teams.ContainsKey(TargetHero.m_cTeam))
        {
            TargetTeam = m_Teams[TargetHero.m_cTeam];
            if (TargetTeam.m_Units.ContainsKey(TargetHero.TeamPos))
            {
                TargetUnit = TargetTeam.m_Units[TargetHero.TeamPos];
            }
        }
        // Without a resolvable target unit there is nowhere to run to, so the actor is released
        // without moving.
        if (TargetTeam == null || TargetUnit == null)
        {
            ActHero.bActing = false;
            yield break;
        }

        ActUnit.SetRun();

        // Both heroes' GroupData.nOffsetX values shift the stop point back toward the actor's own
        // side. For example, an actor on the left team with offset 40 and a target on the right
        // team with offset 30 gives -40 - 30 = -70. An actor on the right team with a target on
        // the left team gives +70.
        int nOffsetX = 0;
        if (ActTeam.bLeft)
        {
            nOffsetX -= ActHero.GroupData.nOffsetX;
        }
        else
        {
            nOffsetX += ActHero.GroupData.nOffsetX;
        }
        if (TargetTeam.bLeft)
        {
            nOffsetX += TargetHero.GroupData.nOffsetX;
        }
        else
        {
            nOffsetX -= TargetHero.GroupData.nOffsetX;
        }

        ActUnit.m_TweenPos.delay = 0.0f;
        ActUnit.m_TweenPos.duration = 0.5f;
        ActUnit.m_TweenPos.from = ActUnit.transform.localPosition;
        // The target is expressed in the actor team's local space: the target unit position, plus
        // the target team position, minus the actor team position. Subtracting (0, -targetY, 0)
        // adds targetY, so the final y is target y + target nOffsetY - actor nOffsetY. With unit y
        // values of 0, a target offset of 20 and an actor offset of 10, the final y is 10.
        ActUnit.m_TweenPos.to = TargetUnit.transform.localPosition
                              - new Vector3(0.0f, -TargetHero.GroupData.nOffsetY, 0.0f)
                              + TargetTeam.transform.localPosition
                              - ActTeam.transform.localPosition
                              + new Vector3(nOffsetX, -ActHero.GroupData.nOffsetY, 0.0f);
        ActUnit.m_TweenPos.method = UITweener.Method.EaseInOut;
        ActUnit.m_TweenPos.style = UITweener.Style.Once;

        // Reset followed by Play(true) restarts the tween from its from value. This matters
        // because the same m_TweenPos component is reused for the return run.
        ActUnit.m_TweenPos.Reset();
        ActUnit.m_TweenPos.enabled = true;
        ActUnit.m_TweenPos.Play(true);

        // The start point is saved here because m_TweenPos.from is overwritten before the return
        // run.
        Vector3 fromPos = ActUnit.m_TweenPos.from;
        // This wait matches the 0.5-second run duration, so the unit arrives before it attacks.
        yield return new WaitForSeconds(0.5f);

        // A cast holds SetCast for the full fMaxSkillActSec. An attack plays SetAtk for 0.5
        // seconds and spends any remaining time in SetWait. For example, 1.2 seconds gives 0.5 of
        // attack and 0.7 of wait, while 0.3 seconds still spends the full 0.5 on the attack.
        if (bCast)
        {
            ActUnit.SetCast();
            yield return new WaitForSeconds(fMaxSkillActSec);
        }
        else
        {
            ActUnit.SetAtk();
            yield return new WaitForSeconds(0.5f);

            if (fMaxSkillActSec > 0.5f)
            {
                ActUnit.SetWait();
                yield return new WaitForSeconds(fMaxSkillActSec - 0.5f);
            }
        }

        // The unit can be destroyed during the long waits above, so it is checked again before the
        // return trip.
        if (ActUnit == null || ActUnit.transform == null)
        {
            ActHero.bActing = false;
            yield break;
        }

        ActUnit.SetRun();

        ActUnit.m_TweenPos.delay = 0.0f;
        ActUnit.m_TweenPos.duration = 0.5f;
        ActUnit.m_TweenPos.from = ActUnit.transform.localPosition;
        ActUnit.m_TweenPos.to = fromPos;
        ActUnit.m_TweenPos.method = UITweener.Method.EaseInOut;
        ActUnit.m_TweenPos.style = UITweener.Style.Once;

        ActUnit.m_TweenPos.Reset();
        ActUnit.m_TweenPos.enabled = true;
        ActUnit.m_TweenPos.Play(true);

        Vector3 vModifyObjFrom = ActUnit.m_ModifyObj.transform.localPosition;
        // The hop height is a random value between 100 and 150 from TELRELIN.Utility.GetRandomInt.
        // It is chosen once per return trip.
        int fMaxHeight = TELRELIN.Utility.GetRandomInt(100, 150);
        float fStartTime = Time.time;
        // This loop runs for about 0.5 seconds, matching the return tween. The value t goes from 0
        // to 1, so sin(t*PI) rises to fMaxHeight at 0.25 seconds and falls back to 0. With a
        // height of 120 and t = 0.25, the lift is about 84.9.
        while ((fStartTime + 0.5f) > Time.time)
        {
            float t = (Time.time - fStartTime) / 0.5f;
            float fHeight = Mathf.Sin(t * Mathf.PI) * fMaxHeight;

            // The hop reads the unit on every step, so a unit destroyed mid-hop ends the coroutine
            // instead of moving a missing object.
            if (ActUnit == null)
            {
                ActHero.bActing = false;
                yield break;
            }

            if (ActUnit.m_ModifyObj == null)
            {
                ActUnit.SetWait();
                ActHero.bActing = false;
                yield break;
            }

            ActUnit.m_ModifyObj.transform.localPosition = vModifyObjFrom + new Vector3(0.0f, fHeight, 0.0f);
            // The step rate follows fixed updates, but the height comes from Time.time, so the arc
            // keeps the same shape however many steps run.
            yield return new WaitForFixedUpdate();
        }
        // The last step usually leaves a small leftover height, so the body is snapped back to its
        // exact base position.
        ActUnit.m_ModifyObj.transform.localPosition = vModifyObjFrom;

        ActUnit.SetWait();
        // The facing is reset after the move. Left-team units get x scale -0.8, which mirrors
        // them, and right-team units get 0.8.
        if (ActTeam.bLeft)
        {
            ActUnit.m_ModifyObj.transform.localScale = new Vector3(-0.8f, 0.8f, 1f);
        }
        else
        {
            ActUnit.m_ModifyObj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }

        ActHero.bActing = false;
        yield break;
    }

    /// <summary>
    /// In-place version of SkillMoving. It has the same optional cast lead-in and the same unit
    /// lookup, then holds the cast or attack state for fMaxSkillActSec before returning to SetWait
    /// and clearing ActHero.bActing.
    /// </summary>
    public IEnumerator WaitForSkillActing(CHero ActHero, float fMaxSkillActSec, bool bCast)
    {
        if (bCast)
        {
            yield return new WaitForSeconds(VAL_CRIT_FONT_SCALE);
        }

        BattleTeam ActTeam = null;
        BattleUnit ActUnit = null;

        if (ActHero != null && m_Teams.ContainsKey(ActHero.m_cTeam))
        {
            ActTeam = m_Teams[ActHero.m_cTeam];
            if (ActTeam.m_Units.ContainsKey(ActHero.TeamPos))
            {
                ActUnit = ActTeam.m_Units[ActHero.TeamPos];
            }
        }

        if (ActTeam == null || ActUnit == null)
        {
            ActHero.bActing = false;
            yield break;
        }

        if (bCast)
        {
            ActUnit.SetCast();
        }
        else
        {
            ActUnit.SetAtk();
        }

        // Unlike SkillMoving, the attack state is held for the whole fMaxSkillActSec and is not
        // split into attack and wait.
        yield return new WaitForSeconds(fMaxSkillActSec);

        ActUnit.SetWait();
        ActHero.bActing = false;
        yield break;
    }

    /// <summary>
    /// Plays the skill's pAtkSound after a delay, and does nothing when there is no skill, no
    /// SkillPicData or an empty sound name. The delay is the optional cast lead-in, then
    /// fMinActDealy plus 0.5 seconds when bMove matches SkillMoving's run-in. For example, with
    /// bMove set and 0.2 the wait is 0.7 seconds, while -0.6 with bMove gives -0.1, so the sound
    /// plays without waiting.
    /// </summary>
    public IEnumerator SkillActSound(bool bCast, bool bMove, float fMinActDealy, CSkill ActSkill)
    {
        if (ActSkill == null)
        {
            yield break;
        }

        if (ActSkill.SkillPicData == null)
        {
            yield break;
        }

        if (string.IsNullOrEmpty(ActSkill.SkillPicData.pAtkSound))
        {
            yield break;
        }

        if (bCast)
        {
            yield return new WaitForSeconds(VAL_CRIT_FONT_SCALE);
        }

        if (bMove)
        {
            fMinActDealy += 0.5f;
        }

        if (fMinActDealy > 0.0f)
        {
            yield return new WaitForSeconds(fMinActDealy);
        }

        GData.soundManager.PlaySound(ActSkill.SkillPicData.pAtkSound, "ResDATA/SOUND", true);
    }

    /// <summary>
    /// Counterpart of SkillActSound for pHitSound. It uses the same checks and the same delay rule,
    /// with fMinHitDealy as its own delay.
    /// </summary>
    public IEnumerator SkillHitSound(bool bCast, bool bMove, float fMinHitDealy, CSkill ActSkill)
    {
        if (ActSkill == null)
        {
            yield break;
        }

        if (ActSkill.SkillPicData == null)
        {
            yield break;
        }

        if (string.IsNullOrEmpty(ActSkill.SkillPicData.pHitSound))
        {
            yield break;
        }

        if (bCast)
        {
            yield return new WaitForSeconds(VAL_CRIT_FONT_SCALE);
        }

        if (bMove)
        {
            fMinHitDealy += 0.5f;
        }

        if (fMinHitDealy > 0.0f)
        {
            yield return new WaitForSeconds(fMinHitDealy);
        }

        GData.soundManager.PlaySound(ActSkill.SkillPicData.pHitSound, "ResDATA/SOUND", true);
    }

    /// <summary>
    /// Entry point for a skill effect. An empty pAct, or a saved battle-effect setting of 0, shows
    /// nothing. Otherwise the effect is loaded asynchronously and its placement continues in
    /// SkillActingBack.
    /// </summary>
    public void SkillActing
    (
        byte cType,
        string pAct,
        float fAtkSec,
        float fAtkDelay,
        CHero ActHero,
        CHero TargetHero
    )
    {
        if (string.IsNullOrEmpty(pAct))
        {
            return;
        }

        // The setting defaults to 1, so a player who never changed it still sees effects.
        if (PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_EFFECT_VALUE.ToString(), 1) == 0)
        {
            return;
        }

        SkillActObj aSkillObj;
        // A leading '*' is stripped from the resource name and passes true as the constructor's
        // third argument. Any other name is passed unchanged with false.
        if (pAct[0] == '*')
        {
            aSkillObj = new SkillActObj(cType, pAct.Substring(1), true, fAtkDelay, fAtkSec, ActHero, TargetHero);
        }
        else
        {
            aSkillObj = new SkillActObj(cType, pAct, false, fAtkDelay, fAtkSec, ActHero, TargetHero);
        }

        // aSkillObj travels through the loader as the context object and comes back as obj in
        // SkillActingBack. That is how the hero and timing data reach SkillActingRun.
        DataLoadManager.AsyncLoadBackSp aBack = new DataLoadManager.AsyncLoadBackSp(SkillActingBack);
        GData.dataLoadManager.AsyncLoadObjectSp(aSkillObj, aSkillObj.pAct, SKILL_PIC, aBack, false);
    }

    /// <summary>
    /// Load callback. A null res means nothing was loaded, so no coroutine starts. The cast of obj
    /// relies on SkillActing having passed a SkillActObj.
    /// </summary>
    public void SkillActingBack(GameObject res, object obj)
    {
        if (res == null)
        {
            return;
        }

        StartCoroutine(SkillActingRun((SkillActObj)obj, res));
    }

    /// <summary>
    /// Waits fAtkDelay, then wraps res in a hierarchy of add_obj, then scale_obj, then res, and
    /// places add_obj according to cType. It waits fAtkSec, stops particle emission, and after two
    /// more seconds destroys add_obj together with res.
    /// </summary>
    public IEnumerator SkillActingRun(SkillActObj aSkillObj, GameObject res)
    {
        GameObject add_obj = null;
        GameObject scale_obj = null;

        BattleTeam ActTeam = null;
        BattleUnit ActUnit = null;

        if (aSkillObj.ActHero != null && m_Teams.ContainsKey(aSkillObj.ActHero.m_cTeam))
        {
            ActTeam = m_Teams[aSkillObj.ActHero.m_cTeam];
            if (ActTeam.m_Units.ContainsKey(aSkillObj.ActHero.TeamPos))
            {
                ActUnit = ActTeam.m_Units[aSkillObj.ActHero.TeamPos];
            }
        }
        // The loaded instance is destroyed on this early exit so it is not left orphaned in the
        // scene.
        if (ActTeam == null || ActUnit == null)
        {
            Destroy(res);
            yield break;
        }

        // The target lookup is not checked here, because only types 5, 6 and 7 need a target and
        // each of them checks it itself.
        BattleTeam TargetTeam = null;
        BattleUnit TargetUnit = null;
        if (aSkillObj.TargetHero != null && m_Teams.ContainsKey(aSkillObj.TargetHero.m_cTeam))
        {
            TargetTeam = m_Teams[aSkillObj.TargetHero.m_cTeam];
            if (TargetTeam.m_Units.ContainsKey(aSkillObj.TargetHero.TeamPos))
            {
                TargetUnit = TargetTeam.m_Units[aSkillObj.TargetHero.TeamPos];
            }
        }

        if (aSkillObj.fAtkDelay > 0.0f)
        {
            yield return new WaitForSeconds(aSkillObj.fAtkDelay);
        }

        if (ActTeam == null || ActUnit == null)
        {
            Destroy(res);
            yield break;
        }

        // Type 1 is parented to the acting unit at its origin, so the effect follows the unit if
        // it moves.
        if (aSkillObj.cType == 1)
        {
            // 正常執行
            add_obj = new GameObject("SkillNormal");
            m_SkillObjs.Add(add_obj);
            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            // The prefab's own local transform is captured before reparenting and reapplied
            // afterwards, so its authored offset, rotation and scale become relative to scale_obj.
            Vector3 skvtP = res.transform.localPosition + new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 skvtR = res.transform.localRotation.eulerAngles;
            Vector3 skvtS = res.transform.localScale;

            ParticleScaler.AddParticleScaler(res);
            // Mirroring for the left team is applied to scale_obj, not to res, so res keeps its
            // authored scale. The bNoReflect flag turns this mirroring off.
            if (ActTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1f, 1);
            }

            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;
            NGUITools.SetActive(res, true);

            add_obj.transform.parent = ActUnit.transform;
            add_obj.transform.localPosition = Vector3.zero;
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;

            // When fAtkSec is zero or less there is no hold, and the effect goes straight to the
            // fade-out.
            if (aSkillObj.fAtkSec > 0.0f)
            {
                yield return new WaitForSeconds(aSkillObj.fAtkSec);
            }
        }
        else if (aSkillObj.cType == 2)
        {
            // 身體發光
            add_obj = new GameObject("SkillNormal");
            m_SkillObjs.Add(add_obj);
            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            Vector3 skvtP = res.transform.localPosition + new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 skvtR = res.transform.localRotation.eulerAngles;
            Vector3 skvtS = res.transform.localScale;

            ParticleScaler.AddParticleScaler(res);
            if (ActTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1f, 1);
            }

            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;
            NGUITools.SetActive(res, true);

            add_obj.transform.parent = ActUnit.transform;
            // Type 2 is set up like type 1 but raised by the hero's nOffsetY.
            add_obj.transform.localPosition = new Vector3(0, ActUnit.m_aHero.GroupData.nOffsetY, 0.0f);
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;

            if (aSkillObj.fAtkSec > 0.0f)
            {
                yield return new WaitForSeconds(aSkillObj.fAtkSec);
            }
        }
        else if (aSkillObj.cType == 3)
        {
            // 範圍施法
            add_obj = new GameObject("SkillArea");
            m_SkillObjs.Add(add_obj);
            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            Vector3 skvtP = res.transform.localPosition + new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 skvtR = res.transform.localRotation.eulerAngles;
            Vector3 skvtS = res.transform.localScale;

            ParticleScaler.AddParticleScaler(res);
            if (ActTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1f, 1);
            }

            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;
            NGUITools.SetActive(res, true);

            // Type 3 is placed under m_SkillObj at the acting team's position. The sum treats
            // positions as plain offsets, so it holds while m_TeamObj and m_SkillObj share a
            // parent with no rotation or scale.
            add_obj.transform.parent = m_SkillObj.transform;
            add_obj.transform.localPosition = ActTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;

            if (aSkillObj.fAtkSec > 0.0f)
            {
                yield return new WaitForSeconds(aSkillObj.fAtkSec);
            }
        }
        else if (aSkillObj.cType == 4)
        {
            // 全屏施法
            add_obj = new GameObject("SkillFullScreen");
            m_SkillObjs.Add(add_obj);
            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            Vector3 skvtP = res.transform.localPosition + new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 skvtR = res.transform.localRotation.eulerAngles;
            Vector3 skvtS = res.transform.localScale;

            ParticleScaler.AddParticleScaler(res);
            if (ActTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1f, 1);
            }

            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;
            NGUITools.SetActive(res, true);

            add_obj.transform.parent = m_SkillObj.transform;
            // Type 4 is centred on m_TeamObj's origin, independent of any team.
            add_obj.transform.localPosition = m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;

            if (aSkillObj.fAtkSec > 0.0f)
            {
                yield return new WaitForSeconds(aSkillObj.fAtkSec);
            }
        }
        else if (aSkillObj.cType == 5)
        {
            // The projectile types 5, 6 and 7 need a target. Without one the loaded effect is
            // discarded.
            if (TargetTeam == null || TargetUnit == null)
            {
                Destroy(res);
                yield break;
            }

            // 遠程發射
            add_obj = new GameObject("SkillNormalProject");
            m_SkillObjs.Add(add_obj);
            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            Vector3 skvtP = res.transform.localPosition + new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 skvtR = res.transform.localRotation.eulerAngles;
            Vector3 skvtS = res.transform.localScale;

            ParticleScaler.AddParticleScaler(res);
            if (ActTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1f, 1);
            }

            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;
            NGUITools.SetActive(res, true);

            // The source and target are converted into m_SkillObj space with the same offset
            // arithmetic as type 3. For example, a unit at (-100,0), a team at (-200,0), m_TeamObj
            // at (0,-50) and m_SkillObj at (0,10) give (-300,-60,0).
            Vector3 vSource = ActUnit.transform.localPosition + ActTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
            Vector3 vTarget = TargetUnit.transform.localPosition + TargetTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;

            // The tween component is added first. Its from value is then read after add_obj has
            // been placed at vSource.
            TweenPosition aTween = add_obj.AddComponent<TweenPosition>();
            add_obj.transform.parent = m_SkillObj.transform;
            add_obj.transform.localPosition = vSource;
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;

            aTween.from = add_obj.transform.localPosition;
            aTween.to = vTarget;
            // The flight takes fAtkSec, so the projectile arrives as the wait below ends.
            aTween.duration = aSkillObj.fAtkSec;
            aTween.Reset();
            aTween.Play(true);

            if (aSkillObj.fAtkSec > 0.0f)
            {
                yield return new WaitForSeconds(aSkillObj.fAtkSec);
            }
        }
        else if (aSkillObj.cType == 6)
        {
            // 遠程發射 指定位置
            if (TargetTeam == null || TargetUnit == null)
            {
                Destroy(res);
                yield break;
            }

            add_obj = new GameObject("SkillNormalProject");
            m_SkillObjs.Add(add_obj);
            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            Vector3 skvtP = res.transform.localPosition + new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 skvtR = res.transform.localRotation.eulerAngles;
            Vector3 skvtS = res.transform.localScale;

            ParticleScaler.AddParticleScaler(res);
            if (ActTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1f, 1);
            }

            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;
            NGUITools.SetActive(res, true);

            Vector3 vSource = ActUnit.transform.localPosition + ActTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
            // Type 6 aims at the target unit raised by its nOffsetY.
            Vector3 vTarget = new Vector3(0, TargetUnit.m_aHero.GroupData.nOffsetY, 0) + TargetUnit.transform.localPosition + TargetTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;

            TweenPosition aTween = add_obj.AddComponent<TweenPosition>();
            add_obj.transform.parent = m_SkillObj.transform;
            add_obj.transform.localPosition = vSource;
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;

            aTween.from = add_obj.transform.localPosition;
            aTween.to = vTarget;
            aTween.duration = aSkillObj.fAtkSec;
            aTween.Reset();
            aTween.Play(true);

            if (aSkillObj.fAtkSec > 0.0f)
            {
                yield return new WaitForSeconds(aSkillObj.fAtkSec);
            }
        }
        else if (aSkillObj.cType == 7)
        {
            if (TargetTeam == null || TargetUnit == null)
            {
                Destroy(res);
                yield break;
            }

            add_obj = new GameObject("SkillNormalProject");
            m_SkillObjs.Add(add_obj);
            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            Vector3 skvtP = res.transform.localPosition + new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 skvtR = res.transform.localRotation.eulerAngles;
            Vector3 skvtS = res.transform.localScale;

            ParticleScaler.AddParticleScaler(res);
            if (ActTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1f, 1);
            }

            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;
            NGUITools.SetActive(res, true);

            Vector3 vSource = ActUnit.transform.localPosition + ActTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
            // Type 7 aims at the target team's origin rather than at the unit.
            Vector3 vTarget = TargetTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
            TweenPosition aTween = add_obj.AddComponent<TweenPosition>();
            add_obj.transform.parent = m_SkillObj.transform;
            add_obj.transform.localPosition = vSource;
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;

            aTween.from = add_obj.transform.localPosition;
            aTween.to = vTarget;
            aTween.duration = aSkillObj.fAtkSec;
            aTween.Reset();
            aTween.Play(true);

            if (aSkillObj.fAtkSec > 0.0f)
            {
                yield return new WaitForSeconds(aSkillObj.fAtkSec);
            }
        }
        else
        {
            // An unknown cType discards the loaded effect and shows nothing.
            Destroy(res);
            yield break;
        }

        // Emission stops first so live particles can fade over the next two seconds. Then add_obj,
        // which now owns res, is destroyed and removed from m_SkillObjs.
        ParticleScaler.SetParticleEmit(res, false);
        yield return new WaitForSeconds(2f);

        if (add_obj != null)
        {
            Destroy(add_obj);
            m_SkillObjs.Remove(add_obj);
        }
    }
}
