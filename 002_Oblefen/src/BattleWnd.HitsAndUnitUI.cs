/*
 * Plays battle visuals on a window that owns the teams, units and unit-UI panels. Skill hit
 * effects are loaded asynchronously, placed under the target unit or a shared layer according to a
 * hit type, and then stopped and destroyed. Damage and recovery numbers, hurt poses, deaths and
 * hero position swaps run as delayed coroutines that first find the unit through m_Teams by team
 * index and then by team position. Player drags between unit-UI panels become position-switch
 * commands: they are queued locally, or on immediate stages sent to the server as a verification
 * packet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Battle;
using Oblefen.Tasks;

public partial class BattleWnd : MonoBehaviour
{
    public void SkillHitting(byte cHitType, string pHit, float fHitSec, float fDelay, CHero TargetHero)
    {
        // An empty or null effect name plays nothing.
        if (string.IsNullOrEmpty(pHit)) return;
        // The effect setting defaults to 1 when the key is missing, so effects are skipped only
        // when the stored value is exactly 0.
        if (PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_EFFECT_VALUE.ToString(), 1.0f) == 0.0f) return;

        SkillHitObj aSkillObj = null;
        // A leading '*' is stripped from the resource name, and the constructor's flag is passed
        // as true instead of false.
        if (pHit[0] == '*')
        {
            aSkillObj = new SkillHitObj(cHitType, pHit.Substring(1), true, fDelay, fHitSec, TargetHero);
        }
        else
        {
            aSkillObj = new SkillHitObj(cHitType, pHit, false, fDelay, fHitSec, TargetHero);
        }

        DataLoadManager.AsyncLoadBackSp CallBack = new DataLoadManager.AsyncLoadBackSp(SkillHittingBack);
        // The loader later calls SkillHittingBack with the loaded object and with aSkillObj as its
        // state argument, which SkillHittingRun needs for its type, delays and target.
        GData.dataLoadManager.AsyncLoadObjectSp(aSkillObj, aSkillObj.pHit, SKILL_PIC, CallBack, false);
    }
    public void SkillHittingBack(GameObject res, object obj)
    {
		// A null result means nothing was loaded, so no coroutine is started.
		if (res == null) return;

        StartCoroutine(SkillHittingRun((SkillHitObj)obj, res));
    }
    public IEnumerator SkillHittingRun(SkillHitObj aSkillObj, GameObject res)
    {
        GameObject add_obj = null;
        GameObject scale_obj = null;
        BattleTeam TargetTeam = null;
        BattleUnit TargetUnit = null;
        // The target unit is resolved by the hero's team index and then its team position; if
        // either lookup fails, the loaded effect is destroyed and nothing plays.
        if (aSkillObj.TargetHero != null && m_Teams.ContainsKey(aSkillObj.TargetHero.m_cTeam))
        {
            TargetTeam = m_Teams[aSkillObj.TargetHero.m_cTeam];
            if (TargetTeam.m_Units.ContainsKey(aSkillObj.TargetHero.TeamPos))
            {
                TargetUnit = TargetTeam.m_Units[aSkillObj.TargetHero.TeamPos];
            }
        }
        if (TargetTeam == null || TargetUnit == null)
        {
            Destroy(res);
            yield break;
        }

        if (aSkillObj.fHitDelay > 0)
        {
            yield return new WaitForSeconds(aSkillObj.fHitDelay);
        }

        if (TargetTeam == null || TargetUnit == null)
        {
            Destroy(res);
            yield break;
        }

        Vector3 skvtP;
        Vector3 skvtR;
        Vector3 skvtS;
        // Hit types: 1 sits on the target unit 45 units down, 2 sits on the unit at its group's Y
        // offset, 3 is an area effect on the skill layer at the target team's spot, 4 is full
        // screen at the team layer origin with no mirroring. Any other value destroys the effect.
        if (aSkillObj.cHitType == 1)
        {
            add_obj = new GameObject("SkillNormalHit");
            m_SkillObjs.Add(add_obj);

            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            // The effect's local transform is saved before it is reparented, because Unity keeps
            // the world transform when a parent is assigned; the saved values are written back so
            // the prefab's own offsets hold inside the new parent.
            skvtP = res.transform.localPosition + new Vector3(0, 0, 0);
            skvtR = res.transform.localRotation.eulerAngles;
            skvtS = res.transform.localScale;
            ParticleScaler.AddParticleScaler(res);

            // A -1 X scale on the wrapper mirrors the effect for the left team while the effect
            // keeps its own scale.
            if (TargetTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1, 1);
            }
            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;

            NGUITools.SetActive(res, true);

            // The container is parented to the target unit so the hit follows the unit if it
            // moves.
            add_obj.transform.parent = TargetUnit.transform;
            add_obj.transform.localPosition = Vector3.zero + new Vector3(0, -45, 0);
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;
            if (aSkillObj.fHitSec > 0)
            {
                yield return new WaitForSeconds(aSkillObj.fHitSec);
            }
        }
        else if (aSkillObj.cHitType == 2)
        {
            add_obj = new GameObject("SkillNormalHit");
            m_SkillObjs.Add(add_obj);

            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            skvtP = res.transform.localPosition + new Vector3(0, 0, 0);
            skvtR = res.transform.localRotation.eulerAngles;
            skvtS = res.transform.localScale;
            ParticleScaler.AddParticleScaler(res);

            if (TargetTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1, 1);
            }
            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;

            NGUITools.SetActive(res, true);

            add_obj.transform.parent = TargetUnit.transform;
            // The Y offset comes from the hero's group data, so the hit lands at a height set for
            // each hero group instead of the fixed -45 of type 1.
            add_obj.transform.localPosition = new Vector3(0, (float)((ProtoHero)TargetUnit.m_aHero).GroupData.nOffsetY, 0);
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;
            if (aSkillObj.fHitSec > 0)
            {
                yield return new WaitForSeconds(aSkillObj.fHitSec);
            }
        }
        else if (aSkillObj.cHitType == 3)
        {
            add_obj = new GameObject("SkillArea");
            m_SkillObjs.Add(add_obj);

            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            skvtP = res.transform.localPosition + new Vector3(0, 0, 0);
            skvtR = res.transform.localRotation.eulerAngles;
            skvtS = res.transform.localScale;
            ParticleScaler.AddParticleScaler(res);

            if (TargetTeam.bLeft && !aSkillObj.bNoReflect)
            {
                scale_obj.transform.localScale = new Vector3(-1, 1, 1);
            }
            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;

            NGUITools.SetActive(res, true);

            add_obj.transform.parent = m_SkillObj.transform;
            // The target team's position is moved into skill-layer coordinates by adding the team
            // layer's offset and removing the skill layer's. For example, a team at (300,0,0), a
            // team layer at (0,-50,0) and a skill layer at (0,20,0) give (300,-70,0).
            add_obj.transform.localPosition = TargetTeam.transform.localPosition + m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;
            if (aSkillObj.fHitSec > 0)
            {
                yield return new WaitForSeconds(aSkillObj.fHitSec);
            }
        }
        else if (aSkillObj.cHitType == 4)
        {
            add_obj = new GameObject("SkillFullScreen");
            m_SkillObjs.Add(add_obj);

            scale_obj = new GameObject("skillact-scale");
            scale_obj.transform.parent = add_obj.transform;
            scale_obj.transform.localPosition = Vector3.zero;
            scale_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            scale_obj.transform.localScale = Vector3.one;

            skvtP = res.transform.localPosition + new Vector3(0, 0, 0);
            skvtR = res.transform.localRotation.eulerAngles;
            skvtS = res.transform.localScale;
            ParticleScaler.AddParticleScaler(res);

            res.transform.parent = scale_obj.transform;
            res.transform.localPosition = skvtP;
            res.transform.localRotation = Quaternion.Euler(skvtR);
            res.transform.localScale = skvtS;

            NGUITools.SetActive(res, true);

            add_obj.transform.parent = m_SkillObj.transform;
            // Without a team term, the full-screen effect sits at the team layer's origin as seen
            // from the skill layer.
            add_obj.transform.localPosition = m_TeamObj.transform.localPosition - m_SkillObj.transform.localPosition;
            add_obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            add_obj.transform.localScale = Vector3.one;
            if (aSkillObj.fHitSec > 0)
            {
                yield return new WaitForSeconds(aSkillObj.fHitSec);
            }
        }
        else
        {
            Destroy(res);
            yield break;
        }

        // Emission is stopped before the two-second wait so particles already emitted can finish
        // before the container, and with it the effect, is destroyed.
        ParticleScaler.SetParticleEmit(res, false);
        yield return new WaitForSeconds(2.0f);

        if (add_obj != null)
        {
            Destroy(add_obj);
            // m_SkillObjs holds only the containers that are still alive, so the entry is removed
            // once its object is destroyed.
            m_SkillObjs.Remove(add_obj);
        }
    }

    /// <summary>
    /// The number effect always starts. The hurt pose starts only for nonzero damage. Death is
    /// checked against nHP as it is at call time, while its effect still waits fDelay.
    /// </summary>
    public void ShowValText(float fDelay, float fHitSec, BattleCalc.ValTextType cType, int nVal, CHero aHero, bool bCrit)
    {
        StartCoroutine(ValTextEffect(fDelay, cType, nVal, aHero, bCrit));
        if (cType == BattleCalc.ValTextType.DMG && nVal != 0)
        {
            StartCoroutine(UnitHurt(fDelay, aHero));
        }

        if (aHero.nHP <= 0)
        {
            UnitDead(aHero, fDelay);
        }
    }
    public IEnumerator UnitHurt(float fDelay, CHero aHero)
    {
        // The unit is found before the delay; if it is missing, no pose change happens at all.
        if (!m_Teams.ContainsKey(aHero.m_cTeam)) yield break;
        BattleTeam aTeam = m_Teams[aHero.m_cTeam];
        if (!aTeam.m_Units.ContainsKey(aHero.TeamPos)) yield break;
        BattleUnit aUnit = aTeam.m_Units[aHero.TeamPos];

        if (fDelay > 0)
        {
            yield return new WaitForSeconds(fDelay);
        }

        // The hurt pose lasts half a second and then the unit goes back to its wait pose.
        aUnit.SetHurt();
        yield return new WaitForSeconds(0.5f);
        aUnit.SetWait();
    }
    public IEnumerator ValTextEffect(float fDelay, BattleCalc.ValTextType cType, int nVal, CHero aHero, bool bCrit)
    {
        if (fDelay > 0)
        {
            yield return new WaitForSeconds(fDelay);
        }

        // The bars are updated after the delay so they change together with the number. SP_RECOVER
        // updates only the second value (presumably SP), and every other type only the first.
        UpdateHPSP(aHero, (cType != BattleCalc.ValTextType.SP_RECOVER), (cType == BattleCalc.ValTextType.SP_RECOVER));
        
        // Zero values are not shown, except zero damage, which plays a particle instead of a
        // number.
        if (nVal == 0 && cType != BattleCalc.ValTextType.DMG) yield break;
        if (!m_Teams.ContainsKey(aHero.m_cTeam)) yield break;
        BattleTeam aTeam = m_Teams[aHero.m_cTeam];
        if (!aTeam.m_Units.ContainsKey(aHero.TeamPos)) yield break;
        BattleUnit aUnit = aTeam.m_Units[aHero.TeamPos];

        // The unit's position is added up through the team layer and the team, then taken into the
        // value layer's coordinates.
        Vector3 vOriginPos = new Vector3(0, 0, 0) + m_TeamObj.transform.localPosition + aTeam.transform.localPosition + aUnit.transform.localPosition - m_ValObj.transform.localPosition;
        GameObject aValObj = null;
        if (cType == BattleCalc.ValTextType.DMG && nVal == 0)
        {
            // cType is DMG in this branch, so the X offset is -10, flipped to +10 for the
            // TeamIndex(true) team. The particle is placed 130 units below the unit.
            vOriginPos = new Vector3(vOriginPos.x + (((cType == BattleCalc.ValTextType.SP_RECOVER) ? 20 : -10) * ((aHero.m_cTeam == BattleCalc.TeamIndex(true)) ? -1 : 1)), vOriginPos.y - 65 * 2, 0);
            // A particle effect loaded by a fixed resource id replaces the number label for zero
            // damage.
            aValObj = GData.dataLoadManager.LoadParticleObject("5618");
            m_ValObjs.Add(aValObj);
            aValObj.transform.parent = m_ValObj.transform;
            aValObj.transform.localPosition = vOriginPos;
            aValObj.transform.eulerAngles = Vector3.zero;            
            ParticleScaler.AddParticleScaler(aValObj);
            aValObj.gameObject.SetActive(true);

            float fStartTime = Time.time;
            // The particle stays for VAL_SHOW_DURTIME and is checked once per fixed update.
            while (fStartTime + VAL_SHOW_DURTIME >= Time.time)
            {
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            // The X offset is 20 for SP_RECOVER and -10 otherwise, negated for the TeamIndex(true)
            // team. For example, SP_RECOVER on that team gives -20. Y starts at the unit's
            // position.
            vOriginPos = new Vector3(vOriginPos.x + (((cType == BattleCalc.ValTextType.SP_RECOVER) ? 20 : -10) * ((aHero.m_cTeam == BattleCalc.TeamIndex(true)) ? -1 : 1)), vOriginPos.y, 0);
            aValObj = GData.dataLoadManager.LoadObject("ValueLabel", "ResGUI/BattleWnd/");
            m_ValObjs.Add(aValObj);
            aValObj.transform.parent = m_ValObj.transform;
            aValObj.transform.localPosition = vOriginPos;
            if (bCrit)
            {
               // A critical value enlarges the label in X and Y by VAL_CRIT_FONT_SCALE and leaves
               // Z alone.
               aValObj.transform.localScale = new Vector3(aValObj.transform.localScale.x * VAL_CRIT_FONT_SCALE, aValObj.transform.localScale.y * VAL_CRIT_FONT_SCALE, aValObj.transform.localScale.z);
            }
            NGUITools.SetActive(aValObj, true);
            aValObj.GetComponent<ValueLabel>().init(aValObj.transform, nVal, bCrit, cType);
            // A fade-out is started on the label and runs alongside the movement loop below.
            Effect.Function.Script_Functions.objSetMixerFadeOut(this, aValObj.gameObject, 255, 200, 1.0f, 1.0f, false);

            float fStartTime = Time.time;
            // Each label travels its own distance, scaled by a random factor drawn with the
            // arguments 0.75 and 1.25, so labels that appear together do not overlap exactly.
            float fShowDistance = VAL_SHOW_DISTANCE * TELRELIN.Utility.GetRandomFloat(0.75f, 1.25f);
            while (fStartTime + VAL_SHOW_DURTIME >= Time.time)
            {
                // The progress runs from 0 to about 1. Because the loop test uses >=, the last
                // frame can go slightly past 1.
                float fDropDownPercetage = (Time.time - fStartTime) / VAL_SHOW_DURTIME;
                // The constant is about 3π/2, so the height rises to +fShowDistance at progress
                // 1/3, returns to the start height at 2/3, and ends at -fShowDistance at 1, an arc
                // that falls below where it began.
                float fHeight = (Mathf.Sin(4.712389f * fDropDownPercetage) * fShowDistance);
                // The sideways drift grows linearly to fShowDistance and is negated for the
                // TeamIndex(true) team, so labels move away in opposite directions on the two
                // sides.
                float fWidth = (fDropDownPercetage * fShowDistance);
                if (aHero.m_cTeam == BattleCalc.TeamIndex(true))
                {
                    fWidth *= -1;
                }
                // Z moves from -1 to 0 over the animation.
                float fOffsetZ = fDropDownPercetage - 1.0f;
                aValObj.transform.localPosition = vOriginPos + new Vector3(fWidth, fHeight, fOffsetZ);
                yield return new WaitForFixedUpdate();
            }
        }
        // Both branches end here: the object is destroyed and dropped from m_ValObjs.
        Destroy(aValObj);
        m_ValObjs.Remove(aValObj);
    }
    public void UnitDead(CHero DeadHero, float fDelay)
    {
        if (!m_Teams.ContainsKey(DeadHero.m_cTeam)) return;
        BattleTeam aTeam = m_Teams[DeadHero.m_cTeam];
        if (!aTeam.m_Units.ContainsKey(DeadHero.TeamPos)) return;
        BattleUnit aUnit = aTeam.m_Units[DeadHero.TeamPos];

        // The death coroutine runs on the unit, not on the window, so it follows the unit's
        // lifetime and handles fDelay itself.
        aUnit.StartCoroutine(aUnit.DeathEffect(fDelay));
    }
    public void SwitchHeroPos(CHero ActHero, float fSwitch, float fDelay)
    {
        // bSwitching is set at once, before the coroutine's delay, so callers see the hero as
        // switching straight away. Each exit path of the coroutine clears it.
        ActHero.bSwitching = true;
        StartCoroutine(SwitchHeroPosEffect(ActHero, fSwitch, fDelay));
    }

    public IEnumerator SwitchHeroPosEffect(CHero ActHero, float fSwitch, float fDelay)
    {
        // The swap sound plays at once, before the delay.
        GData.soundManager.PlaySound("click_swap", "ResDATA/SOUND", true);

        if (fDelay > 0)
        {
            yield return new WaitForSeconds(fDelay);
        }
        if (!m_Teams.ContainsKey(ActHero.m_cTeam))
        {
            ActHero.bSwitching = false;
            yield break;
        }
        BattleTeam aTeam = m_Teams[ActHero.m_cTeam];
        if (!aTeam.m_Units.ContainsKey(ActHero.TeamPos))
        {
            ActHero.bSwitching = false;
            yield break;
        }
        BattleUnit aUnit = aTeam.m_Units[ActHero.TeamPos];
        // The hero's new act position must have a slot position in this team, or the move is
        // dropped.
        if (!aTeam.m_vUnitPos.ContainsKey(ActHero.m_ActPos))
        {
            ActHero.bSwitching = false;
            yield break;
        }

        aUnit.SetRun();
        aUnit.m_TweenPos.delay = 0;
        aUnit.m_TweenPos.duration = fSwitch;
        aUnit.m_TweenPos.from = aUnit.transform.localPosition;
        // The destination is the slot position minus the group's Y offset. For example, a slot at
        // (200,0,0) with nOffsetY 30 gives (200,-30,0).
        Vector3 vPos = aTeam.m_vUnitPos[ActHero.m_ActPos] + new Vector3(0, -(float)((ProtoHero)ActHero).GroupData.nOffsetY, 0);
        // Front heroes stand 180 units further along X: plus for the left team, minus for the
        // right.
        if (ActHero.bFront)
        {
            if (aTeam.bLeft)
            {
                vPos += new Vector3(180, 0, 0);
            }
            else
            {
                vPos -= new Vector3(180, 0, 0);
            }
        }
        // The sprite faces its direction of travel: -0.8 X scale when moving right and 0.8 when
        // moving left. With equal X the facing is unchanged.
        if (vPos.x > aUnit.transform.localPosition.x)
        {
            aUnit.m_ModifyObj.transform.localScale = new Vector3(-0.8f, 0.8f, 1.0f);
        }
        else if (vPos.x < aUnit.transform.localPosition.x)
        {
            aUnit.m_ModifyObj.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
        }
        aUnit.m_TweenPos.to = vPos;
        aUnit.m_TweenPos.method = UITweener.Method.EaseInOut;
        aUnit.m_TweenPos.style = UITweener.Style.Once;
        aUnit.m_TweenPos.Reset();
        aUnit.m_TweenPos.enabled =  true;
        aUnit.m_TweenPos.ignoreTimeScale =  false;
        aUnit.m_TweenPos.Play(true);
        // The wait is 0.2 s longer than the tween so the move ends before the pose is reset.
        yield return new WaitForSeconds(fSwitch + 0.2f);

        // Unity's null check is also true for a unit destroyed during the wait.
        if (aUnit != null)
        {
            // The resting facing is restored by side: -0.8 for the left team and 0.8 for the
            // right.
            if (aTeam.bLeft)
            {
                aUnit.m_ModifyObj.transform.localScale = new Vector3(-0.8f, 0.8f, 1.0f);
            }
            else
            {
                aUnit.m_ModifyObj.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            }
            aUnit.SetWait();
            // During a wave change the unit goes back to running instead of standing.
            if (m_WaveChangeing)
            {
                aUnit.SetRun();
            }
        }
        ActHero.bSwitching = false;
        // These window-wide flags are cleared after every completed switch, whichever hero made
        // it.
        m_ImmCheckSwitchPos = false;
        m_AddendumBossSwitch = false;
    }

    public void UnitUIMove(byte t_cTeam, TELRELIN.GameData.CTeamPos o_TeamPos, TELRELIN.GameData.CTeamPos t_ActPos, float fSwitch, float fDelay = 0f, CHero SetHero = null)
    {
        StartCoroutine(UnitUIMoveEffect(t_cTeam, o_TeamPos, t_ActPos, fSwitch, fDelay, SetHero));
    }
    public IEnumerator UnitUIMoveEffect(byte t_cTeam, TELRELIN.GameData.CTeamPos o_TeamPos, TELRELIN.GameData.CTeamPos t_ActPos, float fSwitch, float fDelay, CHero SetHero)
    {
        if (fDelay > 0)
        {
            yield return new WaitForSeconds(fDelay);
        }

        // Only the TeamIndex(false) team has unit-UI panels moved, and only into the four Main
        // slots.
        if (t_cTeam == BattleCalc.TeamIndex(false))
        {
            if (
                t_ActPos == TELRELIN.GameData.CTeamPos.Main_1  ||
                t_ActPos == TELRELIN.GameData.CTeamPos.Main_2  ||
                t_ActPos == TELRELIN.GameData.CTeamPos.Main_3  ||
                t_ActPos == TELRELIN.GameData.CTeamPos.Main_4
                )
            {
                BattleUnitUI aBattleUnitUI = InitUnitUI(o_TeamPos, t_ActPos, true);
				if (SetHero != null)
				{
                	// With a hero given, the panel takes that hero's data; without one, only its
                	// act position is updated.
                	aBattleUnitUI.SetData(SetHero, false);
				}
				else
				{
					aBattleUnitUI.m_ActPos = t_ActPos;
				}
                // A panel already at its slot position stops here, so neither the tween nor
                // SetFront runs.
                if (aBattleUnitUI.transform.localPosition == m_vUnitUIPos[t_ActPos]) yield break;

                aBattleUnitUI.m_TweenPos.delay = 0;
                aBattleUnitUI.m_TweenPos.duration = fSwitch;
                aBattleUnitUI.m_TweenPos.from = aBattleUnitUI.transform.localPosition;
                aBattleUnitUI.m_TweenPos.to = m_vUnitUIPos[t_ActPos];
                aBattleUnitUI.m_TweenPos.method = UITweener.Method.EaseInOut;
                aBattleUnitUI.m_TweenPos.style = UITweener.Style.Once;
                aBattleUnitUI.m_TweenPos.Reset();
                aBattleUnitUI.m_TweenPos.enabled =  true;
                aBattleUnitUI.m_TweenPos.Play(true);
                aBattleUnitUI.SetFront();
            }
        }
    }
    public void BattleUnitUISetDead(byte t_cTeam, TELRELIN.GameData.CTeamPos o_TeamPos, bool bFound, float fDelay)
    {
        // The panel is marked dead only for the TeamIndex(false) team and only when bFound is
        // false.
        if (t_cTeam == BattleCalc.TeamIndex(false))
        {
            if (!bFound)
            {
                StartCoroutine(UnitUIHeroDead(o_TeamPos, fDelay));
            }
        }
    }
    public IEnumerator UnitUIHeroDead(TELRELIN.GameData.CTeamPos aTeamPos, float fDelay)
    {
        if (fDelay > 0)
        {
            yield return new WaitForSeconds(fDelay);
        }
        if (m_BattleUnitUIs.ContainsKey(aTeamPos))
        {
            BattleUnitUI aBattleUnitUI = m_BattleUnitUIs[aTeamPos];
            if (aBattleUnitUI != null)
            {
                // The death voice plays only when the hero has group data; HeroDead runs in either
                // case.
                if(((ProtoHero)aBattleUnitUI.aHero).GroupData != null)
                    GData.soundManager.PlayVoice(((ProtoHero)aBattleUnitUI.aHero).GroupData.pVDead, ((ProtoHero)aBattleUnitUI.aHero).GroupData.pVPack, true);
                aBattleUnitUI.HeroDead();
            }
        }
    }
    public IEnumerator UnitUIDestroy(TELRELIN.GameData.CTeamPos aTeamPos, float fDelay)
    {
        if (fDelay > 0)
        {
            yield return new WaitForSeconds(fDelay);
        }
        if (m_BattleUnitUIs.ContainsKey(aTeamPos))
        {
            BattleUnitUI aBattleUnitUI = m_BattleUnitUIs[aTeamPos];
            if (aBattleUnitUI != null)
            {
                Destroy(aBattleUnitUI.gameObject);
                Destroy(aBattleUnitUI);
            }
            // The key is removed even when its panel was already null, so the map holds no dead
            // entries.
            m_BattleUnitUIs.Remove(aTeamPos);
        }
    }
    public void BattleUnitUIChangeHero(byte t_cTeam, TELRELIN.GameData.CTeamPos o_TeamPos, CHero SetHero)
    {
        // No team position or no new hero means the panel is left as it is.
        if (o_TeamPos == CTeamPos.None) return;
        if (SetHero == null) return;
        if (t_cTeam == BattleCalc.TeamIndex(false))
        {
            if (m_BattleUnitUIs.ContainsKey(o_TeamPos))
            {
                BattleUnitUI aBattleUnitUI = null;
                aBattleUnitUI = m_BattleUnitUIs[o_TeamPos];
                if (aBattleUnitUI == null) return;
                // The act position is saved before SetData and written back after, so the panel
                // stays in its slot whatever SetData does to it.
                CTeamPos OriActPos = aBattleUnitUI.m_ActPos;
                aBattleUnitUI.SetData(SetHero, true);
                aBattleUnitUI.m_TeamPos = SetHero.TeamPos;
                aBattleUnitUI.m_ActPos = OriActPos;
                m_BattleUnitUIs.Remove(o_TeamPos);
                // The panel is re-keyed under the new hero's team position. Dictionary.Add throws
                // if another panel already holds that key.
                m_BattleUnitUIs.Add(((ProtoHero)SetHero).TeamPos, aBattleUnitUI);
            }
        }
    }
    public void DropUnitUI(GameObject go, GameObject dragged)
    {
		BattleUnitUI aSourceUI = go.GetComponent<BattleUnitUI>();
        BattleUnitUI aTargetUI = dragged.GetComponent<BattleUnitUI>();

        // A drop counts only between two panels that are in different, non-None act positions.
        if (aSourceUI != null && aTargetUI != null && aTargetUI.m_ActPos != aSourceUI.m_ActPos && aTargetUI.m_ActPos != CTeamPos.None && aSourceUI.m_ActPos != CTeamPos.None)
        {            
            if (aSourceUI.aHero != null)
            {
                // Any dizzy, stoned or sleeping hero on either panel cancels the drop.
                if (aSourceUI.aHero.bDizzy) return;
                if (aSourceUI.aHero.bStone) return;
                if (aSourceUI.aHero.bSleep) return;
            }
            if (aTargetUI.aHero != null)
            {
                if (aTargetUI.aHero.bDizzy) return;
                if (aTargetUI.aHero.bStone) return;
                if (aTargetUI.aHero.bSleep) return;
            }

            if (aSourceUI.aHero != null)
            {
                // Outside immediate stages the switch is only queued locally through
                // AddSwitchHeroPos.
                if (m_StageType != BattleWnd.STAGETYPE.IMMEDIATE_STAGE)
                {
                    AddSwitchHeroPos(aSourceUI.aHero.m_cTeam, aSourceUI.aHero.TeamPos, aSourceUI.m_ActPos, aTargetUI.m_ActPos);
                }
                else
                {
                    // On immediate stages a switch is sent only during the TeamIndex(false) team's
                    // turn and before the round's server-time limit.
                    if (m_BattleAction.cActTeam == BattleCalc.TeamIndex(false) && m_ImmediateRoundLimitTime > GData.PlayerParams.GetServerTimeTicks())
                    {
                        // The drag is stored in these fields; they are not read anywhere here.
                        m_TempGoUnitUITeamPos = aSourceUI.aHero.TeamPos;
                        a_TempGoUnitUIActPos = aSourceUI.m_ActPos;
                        a_TempDraggedUnitUIActPos = aTargetUI.m_ActPos;

                        CTeamPos TargetTeamPos = CTeamPos.None;
                        CTeamPos SourceTeamPos = aSourceUI.aHero.TeamPos;
                        // The team-position key of the panel in the destination slot is found; if
                        // no panel is there, nothing is sent.
                        foreach(KeyValuePair<CTeamPos, BattleUnitUI> var in m_BattleUnitUIs)
                        {
                            if (var.Value.m_ActPos == aTargetUI.m_ActPos)
                            {
                                TargetTeamPos = var.Key;
                                break;
                            }
                        }
                        if (TargetTeamPos == CTeamPos.None) return;
                        SourceTeamPos = CTeamPos.None;
                        // The source key is taken from whichever panel is in the source slot, not
                        // from the hero's own TeamPos.
                        foreach(KeyValuePair<CTeamPos, BattleUnitUI> var in m_BattleUnitUIs)
                        {
                            if (var.Value.m_ActPos == aSourceUI.m_ActPos)
                            {
                                SourceTeamPos = var.Key;
                                break;
                            }
                        }
                        if (SourceTeamPos == CTeamPos.None) return;

                        // The command moves the hero at SourceTeamPos to the destination act
                        // position within its own team.
                        TeamCmd aCommand = new TeamCmd(BattleCmd.HERO_SWITCH_POS, aSourceUI.aHero.m_cTeam, SourceTeamPos, aSourceUI.aHero.m_cTeam, aTargetUI.m_ActPos);

                        C2BTask aC2BTask = (C2BTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.C2BTask);
                        TELRELIN.Network.Protocols.GameClient.GameServer.C2B_Immediate_Switch_Pos aCommandVerify = new TELRELIN.Network.Protocols.GameClient.GameServer.C2B_Immediate_Switch_Pos();
                        aCommandVerify.teamCmds = CalculationsData.TurnTeamCmdToTeamCmdVerify(aCommand);
                        // The packet carries the player's lImmediateKey along with the converted
                        // command.
                        aCommandVerify.lThreadKey = GData.PlayerParams.lImmediateKey;
                        aC2BTask.m_C2BNetworkTask.PostPacket(aCommandVerify);
                    }
                }
            }
            else if (aTargetUI.aHero != null)
            {
                // When the source panel has no hero, the roles swap: the target panel's hero moves
                // into the source slot.
                if (m_StageType != BattleWnd.STAGETYPE.IMMEDIATE_STAGE)
                {
                    AddSwitchHeroPos(aTargetUI.aHero.m_cTeam, aTargetUI.aHero.TeamPos, aTargetUI.m_ActPos, aSourceUI.m_ActPos);
                }
                else
                {
                    if (m_BattleAction.cActTeam == BattleCalc.TeamIndex(false) && m_ImmediateRoundLimitTime > GData.PlayerParams.GetServerTimeTicks())
                    {
                        m_TempGoUnitUITeamPos = aTargetUI.aHero.TeamPos;
                        a_TempGoUnitUIActPos = aTargetUI.m_ActPos;
                        a_TempDraggedUnitUIActPos = aSourceUI.m_ActPos;

                        // This mirrors the lookup above with the two panels exchanged.
                        CTeamPos TargetTeamPos = CTeamPos.None;
                        CTeamPos SourceTeamPos = aTargetUI.aHero.TeamPos;
                        foreach(KeyValuePair<CTeamPos, BattleUnitUI> var in m_BattleUnitUIs)
                        {
                            if (var.Value.m_ActPos == aSourceUI.m_ActPos)
                            {
                                TargetTeamPos = var.Key;
                                break;
                            }
                        }
                        if (TargetTeamPos == CTeamPos.None) return;
                        SourceTeamPos = CTeamPos.None;
                        foreach(KeyValuePair<CTeamPos, BattleUnitUI> var in m_BattleUnitUIs)
                        {
                            if (var.Value.m_ActPos == aTargetUI.m_ActPos)
                            {
                                SourceTeamPos = var.Key;
                                break;
                            }
                        }
                        if (SourceTeamPos == CTeamPos.None) return;

                        TeamCmd aCommand = new TeamCmd(BattleCmd.HERO_SWITCH_POS, aTargetUI.aHero.m_cTeam, SourceTeamPos, aTargetUI.aHero.m_cTeam, aSourceUI.m_ActPos);

                        C2BTask aC2BTask = (C2BTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.C2BTask);
                        TELRELIN.Network.Protocols.GameClient.GameServer.C2B_Immediate_Switch_Pos aCommandVerify = new TELRELIN.Network.Protocols.GameClient.GameServer.C2B_Immediate_Switch_Pos();
                        aCommandVerify.teamCmds = CalculationsData.TurnTeamCmdToTeamCmdVerify(aCommand);
                        aCommandVerify.lThreadKey = GData.PlayerParams.lImmediateKey;
                        aC2BTask.m_C2BNetworkTask.PostPacket(aCommandVerify);
                    }
                }
            }
        }
    }
}
