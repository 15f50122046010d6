/*
 * Runs the wave-to-wave presentation and the skill presentation of a battle screen. NextWaveText
 * slides a "current/max" wave banner in and out. NextWaveEffect scrolls the background strips and
 * the left team into place, and it holds bCanCtrlStart and m_WaveChangeing while it runs before
 * calling BattlePlay. BattleAddUnit, BattleTeamClear and UpdateHPSP keep the team units and the
 * TeamIndex(false) status panels in step. BattleSkillAct reads up to four act slots and four hit
 * slots from the skill's picture data, works out timings, and starts coroutines, with
 * WaitTargeting refreshing SP bars at hit time and clearing the targets' bTargeting flags
 * afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Battle;
using GameData = TELRELIN.GameData;

public partial class BattleWnd : MonoBehaviour 
{
    /// <summary>
    /// Coroutine lasting about three seconds. m_bNewHandStop is false while the banner slides in
    /// and becomes true once it starts sliding out.
    /// </summary>
    public IEnumerator NextWaveText()
    {
        m_bNewHandStop = false;
        // This placeholder stays on screen when there is no battle action to read the wave from.
        string pWaveText = "?/?";
        m_TopInfoWave.text = GameData._STRINGDATA_.GetString(181) + pWaveText;
        if (m_BattleAction != null)
        {
            int nMaxWave = 0;
            // The maximum wave count is the length of the map's wave list, taken from the
            // challenge table or the normal table to match the stage type.
            if (m_StageType == STAGETYPE.CHALLENGE_STAGE)
            {
                nMaxWave = GameData._CHALLENGEWAVEDATA_.GetMapWaves(m_BattleAction.m_uMapID).Length;
            }
            else
            {
                nMaxWave = GameData._WAVEDATA_.GetMapWaves(m_BattleAction.m_uMapID).Length;
            }
            string pMaxWave = "?";
            // An empty wave list leaves the maximum shown as "?" rather than "0".
            if(nMaxWave > 0){
                pMaxWave = nMaxWave.ToString();
            }
            // Only the last two digits of the wave id are shown. For example, m_uWaveID 1203 with
            // 5 waves gives "3 / 5" on the banner, and the top label gets the string-table prefix
            // followed by "3/5".
            pWaveText = (m_BattleAction.m_uWaveID % 100).ToString() + " / " + pMaxWave;
            m_TopInfoWave.text = GameData._STRINGDATA_.GetString(181) + (m_BattleAction.m_uWaveID % 100).ToString() + "/" + pMaxWave;
        }
        m_WaveText.text = pWaveText;

        // The banner starts one vWaveOffset away and eases to vWaveEffect over 1 second. Reset
        // followed by Play(true) restarts the tween from its from value even if it played before.
        m_WaveTweenPos.transform.localPosition = vWaveEffect + vWaveOffset;
        m_WaveTweenPos.gameObject.SetActive(true);
        m_WaveTweenPos.ignoreTimeScale = false;
        m_WaveTweenPos.delay = 0f;
        m_WaveTweenPos.duration = 1f;
        m_WaveTweenPos.from = vWaveEffect + vWaveOffset;
        m_WaveTweenPos.to = vWaveEffect;
        m_WaveTweenPos.method = UITweener.Method.EaseInOut;
        m_WaveTweenPos.style = UITweener.Style.Once;
        m_WaveTweenPos.enabled = true;
        m_WaveTweenPos.Reset();
        m_WaveTweenPos.Play(true);

        // One second of slide-in plus one second of hold.
        yield return new WaitForSeconds(2f);

        // The second leg moves on by the same offset in the same direction, so the banner leaves
        // on the far side instead of going back the way it came.
        m_bNewHandStop = true;
        m_WaveTweenPos.transform.localPosition = vWaveEffect;
        m_WaveTweenPos.ignoreTimeScale = false;
        m_WaveTweenPos.delay = 0f;
        m_WaveTweenPos.duration = 1f;
        m_WaveTweenPos.from = vWaveEffect;
        m_WaveTweenPos.to = vWaveEffect - vWaveOffset;
        m_WaveTweenPos.method = UITweener.Method.EaseInOut;
        m_WaveTweenPos.style = UITweener.Style.Once;
        m_WaveTweenPos.enabled = true;
        m_WaveTweenPos.Reset();
        m_WaveTweenPos.Play(true);

        // Waits for the 1-second slide-out to end before the tween is disabled and the banner
        // hidden.
        yield return new WaitForSeconds(1f);

        m_WaveTweenPos.enabled = false;
        m_WaveTweenPos.gameObject.SetActive(false);
    }

    /// <summary>
    /// Coroutine that scrolls the scenery by three strip widths over 3 seconds between waves. It
    /// ends by handing control back through BattlePlay.
    /// </summary>
    public IEnumerator NextWaveEffect()
    {
        // Control is blocked for the whole transition. bCanCtrlStart is set back to true on both
        // the early-exit path and the normal end.
        bCanCtrlStart = false;
        m_WaveChangeing = true;
        // The background name comes from the map row that matches the stage type. If there is no
        // battle action or no row, it stays empty and the sprite refresh below is skipped.
        string pBattleBg = string.Empty;
		if (m_BattleAction != null)
		{
            if (m_StageType != STAGETYPE.CHALLENGE_STAGE)
            {
                _MAPDATA_ aMap = GameData._GAMEDATA_<uint, _MAPDATA_>.GetData(m_BattleAction.m_uMapID);
                if (aMap != null)
                {
                    pBattleBg = aMap.pBattleBg;
                }
            }
            else
            {
                _CHALLENGEMAPDATA_ aMap = GameData._GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_BattleAction.m_uMapID);
                if (aMap != null)
                {
                    pBattleBg = aMap.pBattleBg;
                }
            }
		}

        if (pBattleBg != string.Empty)
        {
            // The middle strips alternate between "_m_0" and "_m_1". When strip 1 already shows
            // one of them, strips 2–4 continue the pattern from it so the visible strip is not
            // replaced. For example, strip 1 "_m_0" gives "_m_1", "_m_0", "_m_1". Any other sprite
            // resets all four strips.
            if (m_BGMiddle1.spriteName == pBattleBg + "_m_0")
            {
                m_BGMiddle2.SetIconExbyBattleBg(pBattleBg + "_m_1", pBattleBg, true);
                m_BGMiddle3.SetIconExbyBattleBg(pBattleBg + "_m_0", pBattleBg, true);
                m_BGMiddle4.SetIconExbyBattleBg(pBattleBg + "_m_1", pBattleBg, true);
            }
            else if (m_BGMiddle1.spriteName == pBattleBg + "_m_1")
            {
                m_BGMiddle2.SetIconExbyBattleBg(pBattleBg + "_m_0", pBattleBg, true);
                m_BGMiddle3.SetIconExbyBattleBg(pBattleBg + "_m_1", pBattleBg, true);
                m_BGMiddle4.SetIconExbyBattleBg(pBattleBg + "_m_0", pBattleBg, true);
            }
            else
            {
                m_BGMiddle1.SetIconExbyBattleBg(pBattleBg + "_m_0", pBattleBg, true);
                m_BGMiddle2.SetIconExbyBattleBg(pBattleBg + "_m_1", pBattleBg, true);
                m_BGMiddle3.SetIconExbyBattleBg(pBattleBg + "_m_0", pBattleBg, true);
                m_BGMiddle4.SetIconExbyBattleBg(pBattleBg + "_m_1", pBattleBg, true);
            }

            // Same rule for the two top strips: strip 2 takes the frame that strip 1 is not
            // showing.
            if (m_BGTop1.spriteName == pBattleBg + "_t_0")
            {
                m_BGTop2.SetIconExbyBattleBg(pBattleBg + "_t_1", pBattleBg, true);
            }
            else if (m_BGTop1.spriteName == pBattleBg + "_t_1")
            {
                m_BGTop2.SetIconExbyBattleBg(pBattleBg + "_t_0", pBattleBg, true);
            }
            else
            {
                m_BGTop1.SetIconExbyBattleBg(pBattleBg + "_t_0", pBattleBg, true);
                m_BGTop2.SetIconExbyBattleBg(pBattleBg + "_t_1", pBattleBg, true);
            }
        }

        // Strips are laid out at 0, 1, 2 and 3 offsets inside the parent, and the parent is reset
        // to its start. The parent then moves back three offsets, so strip 4 ends where strip 1
        // began. Strips 2 and 4 carry the same sprite, so the reset on the next call shows the
        // same picture.
        m_BGMiddle1.transform.localPosition = Vector3.zero;
        m_BGMiddle2.transform.localPosition = vWaveOffset;
        m_BGMiddle3.transform.localPosition = vWaveOffset * 2f;
        m_BGMiddle4.transform.localPosition = vWaveOffset * 3f;
        m_BGMiddleTWeenPos.transform.localPosition = vBgMiddePos;
        m_BGMiddle1.gameObject.SetActive(true);
        m_BGMiddle2.gameObject.SetActive(true);
        m_BGMiddle3.gameObject.SetActive(true);
        m_BGMiddle4.gameObject.SetActive(true);

        // The top parent travels only one offset in the same 3 seconds, so it scrolls at a third
        // of the middle strips' speed.
        m_BGTopTWeenPos.transform.localPosition = vBgTopPos;
        m_BGTop1.transform.localPosition = Vector3.zero;
        m_BGTop2.transform.localPosition = vWaveOffset;
        m_BGTop1.gameObject.SetActive(true);
        m_BGTop2.gameObject.SetActive(true);

        // Both teams must be present. If either is missing, nothing scrolls and control is
        // returned at once.
        byte cLeftTeam = BattleCalc.TeamIndex(true);
        byte cRightTeam = BattleCalc.TeamIndex(false);
        BattleTeam LeftTeam = null;
        if (m_Teams.ContainsKey(cLeftTeam))
        {
            LeftTeam = m_Teams[cLeftTeam];
        }
        BattleTeam RightTeam = null;
        if (m_Teams.ContainsKey(cRightTeam))
        {
            RightTeam = m_Teams[cRightTeam];
        }
        if (LeftTeam == null || RightTeam == null)
        {
            bCanCtrlStart = true;
            yield break;
        }

        // Units of the TeamIndex(false) team play their run state while the scenery moves behind
        // them.
        foreach (BattleUnit aUnit in RightTeam.m_Units.Values)
        {
            if (aUnit != null)
            {
                aUnit.SetRun();
            }
        }

        // Builds 50 keys of sin(π/2·t) with t = i/50, which gives an ease-out. For example, i = 25
        // gives t = 0.5 and a value of about 0.707. The last key is at t = 0.98. The tweens below
        // use the Linear method, so this curve alone shapes their easing.
        Keyframe[] sinFrame = new Keyframe[50];
        for(int i = 0; i < sinFrame.Length; i++)
        {
            float fIndex = (float)i / (float)sinFrame.Length;
            sinFrame[i] = new Keyframe(fIndex, Mathf.Sin((Mathf.PI / 2f) * fIndex));
        }

        m_BGMiddleTWeenPos.ignoreTimeScale = false;
        m_BGMiddleTWeenPos.delay = 0f;
        m_BGMiddleTWeenPos.duration = 3f;
        m_BGMiddleTWeenPos.from = vBgMiddePos;
        // Three offsets of travel, matching the three extra strips laid out ahead.
        m_BGMiddleTWeenPos.to = vBgMiddePos - vWaveOffset * 3f;
        m_BGMiddleTWeenPos.method = UITweener.Method.Linear;
        m_BGMiddleTWeenPos.style = UITweener.Style.Once;
        m_BGMiddleTWeenPos.enabled = true;
        m_BGMiddleTWeenPos.animationCurve = new AnimationCurve(sinFrame);
        m_BGMiddleTWeenPos.Reset();
        m_BGMiddleTWeenPos.Play(true);

        m_BGTopTWeenPos.ignoreTimeScale = false;
        m_BGTopTWeenPos.delay = 0f;
        m_BGTopTWeenPos.duration = 3f;
        m_BGTopTWeenPos.from = vBgTopPos;
        m_BGTopTWeenPos.to = vBgTopPos - vWaveOffset;
        m_BGTopTWeenPos.method = UITweener.Method.Linear;
        m_BGTopTWeenPos.style = UITweener.Style.Once;
        m_BGTopTWeenPos.enabled = true;
        m_BGTopTWeenPos.animationCurve = new AnimationCurve(sinFrame);
        m_BGTopTWeenPos.Reset();
        m_BGTopTWeenPos.Play(true);

        // The left team starts three offsets away and slides to L_TEAM_CENTER on the same curve
        // and duration as the middle strips, so it arrives together with the ground.
        LeftTeam.transform.localPosition = L_TEAM_CENTER + vWaveOffset * 3f;
        LeftTeam.m_TweenPos.ignoreTimeScale = false;
        LeftTeam.m_TweenPos.delay = 0f;
        LeftTeam.m_TweenPos.duration = 3f;
        LeftTeam.m_TweenPos.from = L_TEAM_CENTER + vWaveOffset * 3f;
        LeftTeam.m_TweenPos.to = L_TEAM_CENTER;
        LeftTeam.m_TweenPos.method = UITweener.Method.Linear;
        LeftTeam.m_TweenPos.style = UITweener.Style.Once;
        LeftTeam.m_TweenPos.enabled = true;
        LeftTeam.m_TweenPos.animationCurve = new AnimationCurve(sinFrame);
        LeftTeam.m_TweenPos.Reset();
        LeftTeam.m_TweenPos.Play(true);

        // Matches the 3-second tweens. All units on both teams then return to their wait state.
        yield return new WaitForSeconds(3f);

        foreach (BattleUnit aUnit in RightTeam.m_Units.Values)
        {
            if (aUnit != null)
            {
                aUnit.SetWait();
            }
        }

        foreach (BattleUnit aUnit in LeftTeam.m_Units.Values)
        {
            if (aUnit != null)
            {
                aUnit.SetWait();
            }
        }

        // Tweens are switched off and the end positions are set directly, so the layout does not
        // depend on where the last tween frame stopped.
        m_BGMiddleTWeenPos.enabled = false;
        m_BGMiddleTWeenPos.transform.localPosition = vBgMiddePos - vWaveOffset * 3f;
        LeftTeam.m_TweenPos.enabled = false;
        LeftTeam.transform.localPosition = L_TEAM_CENTER;
        // Rotates the strip references: the strip that scrolled off becomes strip 4, and the
        // visible strip becomes strip 1. The next call reads m_BGMiddle1's sprite to continue the
        // alternation. Object names are updated to match the new roles.
        UISprite TmpSp = null;
        TmpSp = m_BGMiddle1;
        m_BGMiddle1 = m_BGMiddle2;
        m_BGMiddle1.name = "BGMiddle1";
        m_BGMiddle2 = m_BGMiddle3;
        m_BGMiddle2.name = "BGMiddle2";
        m_BGMiddle3 = m_BGMiddle4;
        m_BGMiddle3.name = "BGMiddle3";
        m_BGMiddle4 = TmpSp;
        m_BGMiddle4.name = "BGMiddle4";

        m_BGTopTWeenPos.enabled = false;
        m_BGTopTWeenPos.transform.localPosition = vBgTopPos - vWaveOffset;
        // The two top strips swap the same way, so the visible one becomes m_BGTop1 for the next
        // call.
        TmpSp = m_BGTop1;
        m_BGTop1 = m_BGTop2;
        m_BGTop1.name = "BGTop1";
        m_BGTop2 = TmpSp;
        m_BGTop2.name = "BGTop2";

        // Control is re-enabled before BattlePlay resumes the fight. m_WaveChangeing is cleared
        // only after that call returns.
        bCanCtrlStart = true;

        BattlePlay(bCtrlStart);

        m_WaveChangeing = false;
    }

    /// <summary>
    /// Adds a hero's battle unit to its team. It returns quietly on a null hero, missing XmlData or
    /// GroupData, or a missing or null team.
    /// </summary>
    public void BattleAddUnit(CHero aHero)
    {
        if (aHero == null)
        {
            return;
        }
        if (aHero.XmlData == null)
        {
            return;
        }
        if (aHero.GroupData == null)
        {
            return;
        }

        if (!m_Teams.ContainsKey(aHero.m_cTeam))
        {
            return;
        }
        if (m_Teams[aHero.m_cTeam] == null)
        {
            return;
        }

        // AddUnit reports whether the unit was taken. A refusal only logs the hero's name.
        if(m_Teams[aHero.m_cTeam].AddUnit(aHero))
        {
            // Only TeamIndex(false) heroes in positions Main_1 to Main_4 get a status panel. It is
            // requested from InitUnitUI with true and placed at the m_vUnitUIPos entry for the
            // hero's act position.
            if (aHero.m_cTeam == BattleCalc.TeamIndex(false))
            {
                if (aHero.m_ActPos == CTeamPos.Main_1 || aHero.m_ActPos == CTeamPos.Main_2 || aHero.m_ActPos == CTeamPos.Main_3 || aHero.m_ActPos == CTeamPos.Main_4)
                {
                    BattleUnitUI aUnitUI = InitUnitUI(aHero.TeamPos, aHero.m_ActPos, true);
                    aUnitUI.transform.localPosition = m_vUnitUIPos[aHero.m_ActPos];
                    aUnitUI.SetData(aHero, false);
                }
            }
        }
        else
        {
            Debug.Log(aHero.XmlData.pName);
        }
    }

    /// <summary>
    /// Empties a team. For the enemy side, every status panel is destroyed and a fresh one is built
    /// for each position except None, Sub_1, Sub_2 and Addendum_1.
    /// </summary>
    public void BattleTeamClear(byte t_cTeam)
    {
        if (!m_Teams.ContainsKey(t_cTeam))
        {
            return;
        }
        if (m_Teams[t_cTeam] == null)
        {
            return;
        }

        // The team is emptied before its panels are rebuilt, so no panel refers to a removed unit.
        m_Teams[t_cTeam].Clear();

        if (t_cTeam == BattleCalc.TeamIndex(false))
        {
            foreach (BattleUnitUI aUnitUI in m_BattleUnitUIs.Values)
            {
                if (aUnitUI != null)
                {
                    Destroy(aUnitUI.gameObject);
                }
            }
            // The dictionary is emptied after the loop because it cannot be changed while it is
            // being enumerated.
            m_BattleUnitUIs.Clear();
            // Panels are created in enum order. Each one uses the position as both its team
            // position and its act position.
            foreach (CTeamPos eTeamPos in System.Enum.GetValues(typeof(CTeamPos)))
            {
                if (eTeamPos == CTeamPos.None)
                {
                    continue;
                }
                if (eTeamPos == CTeamPos.Sub_1)
                {
                    continue;
                }
                if (eTeamPos == CTeamPos.Sub_2)
                {
                    continue;
                }
                if (eTeamPos == CTeamPos.Addendum_1)
                {
                    continue;
                }

                InitUnitUI(eTeamPos, eTeamPos, true);
            }
        }
    }

    /// <summary>
    /// Tears down the spawned effects of a battle. m_BattleAction must be non-null here because its
    /// Clear is called directly before the reference is dropped at the end.
    /// </summary>
    public void Clear()
    {
        m_BattleAction.Clear();
        // Null entries are skipped, since an object may already have been destroyed elsewhere.
        // Each list is then emptied so nothing is destroyed a second time.
        foreach (GameObject aValObj in m_ValObjs)
        {
            if (aValObj != null)
            {
                Destroy(aValObj);
            }
        }
        m_ValObjs.Clear();
        foreach (GameObject aSkillObj in m_SkillObjs)
        {
            if (aSkillObj != null)
            {
                Destroy(aSkillObj);
            }
        }
        m_SkillObjs.Clear();
        foreach (GameObject aBubbleObj in m_BubbleObjs)
        {
            if (aBubbleObj != null)
            {
                Destroy(aBubbleObj);
            }
        }
        m_BubbleObjs.Clear();
        m_BattleAction = null;
    }

    /// <summary>
    /// Refreshes a hero's HP and/or SP on the battle unit and, for the TeamIndex(false) main
    /// positions, on the status panel as well. A null hero does nothing.
    /// </summary>
    public void UpdateHPSP(CHero ActHero, bool bHP, bool bSP)
    {
        BattleTeam aTeam = null;
        BattleUnit aUnit = null;
        if (ActHero != null)
        {
            if (m_Teams.ContainsKey(ActHero.m_cTeam))
            {
                aTeam = m_Teams[ActHero.m_cTeam];

                // A team found under the hero's key is used without a null check. The unit is
                // looked up by TeamPos.
                if (aTeam.m_Units.ContainsKey(ActHero.TeamPos))
                {
                    aUnit = aTeam.m_Units[ActHero.TeamPos];

                    if (bHP)
                    {
                        aUnit.SetHP();
                    }
                    // A unit's SP bar is updated only on a team whose bLeft is set. The panel
                    // below updates SP whatever the team.
                    if (bSP && aTeam.bLeft)
                    {
                        aUnit.SetSP();
                    }
                }
            }

            if (ActHero.m_cTeam == BattleCalc.TeamIndex(false))
            {
                if (ActHero.m_ActPos == CTeamPos.Main_1 || ActHero.m_ActPos == CTeamPos.Main_2 || ActHero.m_ActPos == CTeamPos.Main_3 || ActHero.m_ActPos == CTeamPos.Main_4)
                {
                    // InitUnitUI is called with false here, and a null result is handled by
                    // skipping the panel updates.
                    BattleUnitUI aUnitUI = InitUnitUI(ActHero.TeamPos, ActHero.m_ActPos, false);
                    if (aUnitUI != null)
                    {
                        if (bHP)
                        {
                            aUnitUI.SetHP();
                        }
                        if (bSP)
                        {
                            aUnitUI.SetSP();
                        }
                    }

                    // Queues the hero for auto-casting only when all of these hold: the BATTLE
                    // new-hand flag passes, the AUTO_SKILL setting stored in PlayerPrefs is above
                    // 0, SP is exactly at its maximum, the panel is not already casting, and the
                    // hero is not already queued. The Contains check keeps the list free of
                    // duplicates.
                    if (aUnitUI != null && aUnitUI.aHero != null && GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE) && PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.AUTO_SKILL.ToString(), 0f) > 0f && aUnitUI.aHero.nSP == aUnitUI.aHero.nSPMax && !aUnitUI.bCast && !m_AutoCastList.Contains(ActHero))
                    {
                        m_AutoCastList.Add(ActHero);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays one skill use. It marks the actor as acting and every non-null target as targeted,
    /// then schedules effects, sounds, movement and the bar refresh as separate coroutines.
    /// TargetHeros must be non-null, and it must be non-empty whenever a slot or the move path uses
    /// TargetHeros[0].
    /// </summary>
    public void BattleSkillAct(CSkill ActSkill, CHero ActHero, CHero[] TargetHeros)
    {
        ActHero.bActing = true;
        foreach (CHero aHero in TargetHeros)
        {
            if (aHero != null)
            {
                aHero.bTargeting = true;
            }
        }
        // fSkillPlayTime has a floor of 0.5 seconds and becomes the largest sec+delay over the
        // active act slots. The two sound times start at 0, which is treated as "not yet set".
        float fSkillPlayTime = 0.5f;
        float fSoundPlayTime = 0f;
        float fHitSoundTime = 0f;

        // Without picture data, SP bars are refreshed at once. WaitTargeting is given zero times,
        // so its body runs during StartCoroutine and clears bTargeting straight away.
        if (ActSkill.SkillPicData == null)
        {
            UpdateHPSP(ActHero, false, true);
            foreach (CHero aHero in TargetHeros)
            {
                if (aHero != null)
                {
                    UpdateHPSP(aHero, false, true);
                }
            }
            StartCoroutine(WaitForSkillActing(ActHero, fSkillPlayTime, false));
            StartCoroutine(WaitTargeting(0f, 0f, ActHero, TargetHeros, false, false));
            return;
        }

        // bMove comes from the picture data's cMove and adds 0.5 seconds to every effect delay.
        // bCast (skill type 1) shows the cut-in and adds VAL_CRIT_FONT_SCALE.
        bool bMove = ActSkill.SkillPicData.cMove > 0;
        bool bCast = ActSkill.SkillData.cType == 1;
        if (bCast)
        {
            ActHero.bSkillCutIn = true;
            StartCoroutine(SkillCutInShow(ActHero));
        }
        // An act slot is used only when its type is positive, its name is non-empty and its
        // seconds are positive. Example: sec 1.2, delay 0.3, bMove true, bCast false gives a play
        // time of 1.5, a sound time of 0.3 and an effect delay of 0.8. The sound time is recorded
        // before the shifts, and bCast and bMove are passed to SkillActSound separately.
        if (ActSkill.SkillPicData.cType1 > 0 && ActSkill.SkillPicData.pAct1 != string.Empty && ActSkill.SkillPicData.fAtkSec1 > 0f)
        {
            if(ActSkill.SkillPicData.fAtkSec1 + ActSkill.SkillPicData.fAtkDelay1 > fSkillPlayTime)
            {
                fSkillPlayTime = ActSkill.SkillPicData.fAtkSec1 + ActSkill.SkillPicData.fAtkDelay1;
            }
            float fSkillActDelay = ActSkill.SkillPicData.fAtkDelay1;
            if (fSoundPlayTime == 0f || fSoundPlayTime > fSkillActDelay)
            {
                fSoundPlayTime = fSkillActDelay;
            }
            if (bMove)
            {
                fSkillActDelay += 0.5f;
            }
            if (bCast)
            {
                fSkillActDelay += VAL_CRIT_FONT_SCALE;
            }
            // Act types 5 and 6 play on every target, including null entries. Other types play
            // only against TargetHeros[0].
            if (ActSkill.SkillPicData.cType1 == 5 || ActSkill.SkillPicData.cType1 == 6)
            {
                foreach (CHero aHero in TargetHeros)
                {
                    SkillActing(ActSkill.SkillPicData.cType1, ActSkill.SkillPicData.pAct1, ActSkill.SkillPicData.fAtkSec1, fSkillActDelay, ActHero, aHero);
                }
            }
            else
            {
                SkillActing(ActSkill.SkillPicData.cType1, ActSkill.SkillPicData.pAct1, ActSkill.SkillPicData.fAtkSec1, fSkillActDelay, ActHero, TargetHeros[0]);
            }
        }
        // Slots 2–4 follow exactly the rules of slot 1 and feed the same running play time and
        // sound time.
        if (ActSkill.SkillPicData.cType2 > 0 && ActSkill.SkillPicData.pAct2 != string.Empty && ActSkill.SkillPicData.fAtkSec2 > 0f)
        {
            if (ActSkill.SkillPicData.fAtkSec2 + ActSkill.SkillPicData.fAtkDelay2 > fSkillPlayTime)
            {
                fSkillPlayTime = ActSkill.SkillPicData.fAtkSec2 + ActSkill.SkillPicData.fAtkDelay2;
            }
            float fSkillActDelay = ActSkill.SkillPicData.fAtkDelay2;
            if (fSoundPlayTime == 0f || fSoundPlayTime > fSkillActDelay)
            {
                fSoundPlayTime = fSkillActDelay;
            }
            if (bMove)
            {
                fSkillActDelay += 0.5f;
            }
            if (bCast)
            {
                fSkillActDelay += VAL_CRIT_FONT_SCALE;
            }
            if (ActSkill.SkillPicData.cType2 == 5 || ActSkill.SkillPicData.cType2 == 6)
            {
                foreach (CHero aHero in TargetHeros)
                {
                    SkillActing(ActSkill.SkillPicData.cType2, ActSkill.SkillPicData.pAct2, ActSkill.SkillPicData.fAtkSec2, fSkillActDelay, ActHero, aHero);
                }
            }
            else
            {
                SkillActing(ActSkill.SkillPicData.cType2, ActSkill.SkillPicData.pAct2, ActSkill.SkillPicData.fAtkSec2, fSkillActDelay, ActHero, TargetHeros[0]);
            }
        }
        if (ActSkill.SkillPicData.cType3 > 0 && ActSkill.SkillPicData.pAct3 != string.Empty && ActSkill.SkillPicData.fAtkSec3 > 0f)
        {
            if (ActSkill.SkillPicData.fAtkSec3 + ActSkill.SkillPicData.fAtkDelay3 > fSkillPlayTime)
            {
                fSkillPlayTime = ActSkill.SkillPicData.fAtkSec3 + ActSkill.SkillPicData.fAtkDelay3;
            }
            float fSkillActDelay = ActSkill.SkillPicData.fAtkDelay3;
            if (fSoundPlayTime == 0f || fSoundPlayTime > fSkillActDelay)
            {
                fSoundPlayTime = fSkillActDelay;
            }
            if (bMove)
            {
                fSkillActDelay += 0.5f;
            }
            if (bCast)
            {
                fSkillActDelay += VAL_CRIT_FONT_SCALE;
            }
            if (ActSkill.SkillPicData.cType3 == 5 || ActSkill.SkillPicData.cType3 == 6)
            {
                foreach (CHero aHero in TargetHeros)
                {
                    SkillActing(ActSkill.SkillPicData.cType3, ActSkill.SkillPicData.pAct3, ActSkill.SkillPicData.fAtkSec3, fSkillActDelay, ActHero, aHero);
                }
            }
            else
            {
                SkillActing(ActSkill.SkillPicData.cType3, ActSkill.SkillPicData.pAct3, ActSkill.SkillPicData.fAtkSec3, fSkillActDelay, ActHero, TargetHeros[0]);
            }
        }
        if (ActSkill.SkillPicData.cType4 > 0 && ActSkill.SkillPicData.pAct4 != string.Empty && ActSkill.SkillPicData.fAtkSec4 > 0f)
        {
            if (ActSkill.SkillPicData.fAtkSec4 + ActSkill.SkillPicData.fAtkDelay4 > fSkillPlayTime)
            {
                fSkillPlayTime = ActSkill.SkillPicData.fAtkSec4 + ActSkill.SkillPicData.fAtkDelay4;
            }
            float fSkillActDelay = ActSkill.SkillPicData.fAtkDelay4;
            if (fSoundPlayTime == 0f || fSoundPlayTime > fSkillActDelay)
            {
                fSoundPlayTime = fSkillActDelay;
            }
            if (bMove)
            {
                fSkillActDelay += 0.5f;
            }
            if (bCast)
            {
                fSkillActDelay += VAL_CRIT_FONT_SCALE;
            }
            if (ActSkill.SkillPicData.cType4 == 5 || ActSkill.SkillPicData.cType4 == 6)
            {
                foreach (CHero aHero in TargetHeros)
                {
                    SkillActing(ActSkill.SkillPicData.cType4, ActSkill.SkillPicData.pAct4, ActSkill.SkillPicData.fAtkSec4, fSkillActDelay, ActHero, aHero);
                }
            }
            else
            {
                SkillActing(ActSkill.SkillPicData.cType4, ActSkill.SkillPicData.pAct4, ActSkill.SkillPicData.fAtkSec4, fSkillActDelay, ActHero, TargetHeros[0]);
            }
        }

        // fHitDelay becomes the largest hit delay and fTotalHitSec the largest hit duration, each
        // taken on its own, possibly from different slots. For example, slot 1 (delay 0.2, sec
        // 0.5) and slot 2 (delay 0.6, sec 0.3) give 0.6 and 0.5.
        float fHitDelay = 0f;
        float fTotalHitSec = 0f;
        if (ActSkill.SkillPicData.cHitType1 > 0 && ActSkill.SkillPicData.pHit1 != string.Empty && ActSkill.SkillPicData.fHitSec1 > 0f)
        {
            if (ActSkill.SkillPicData.fHitDelay1 > fHitDelay)
            {
                fHitDelay = ActSkill.SkillPicData.fHitDelay1;
            }
            if (ActSkill.SkillPicData.fHitSec1 > fTotalHitSec)
            {
                fTotalHitSec = ActSkill.SkillPicData.fHitSec1;
            }
            float fSkillHitDelay = ActSkill.SkillPicData.fHitDelay1;
            if (fHitSoundTime == 0f || fHitSoundTime > fSkillHitDelay)
            {
                fHitSoundTime = fSkillHitDelay;
            }
            if (bMove)
            {
                fSkillHitDelay += 0.5f;
            }
            if (bCast)
            {
                fSkillHitDelay += VAL_CRIT_FONT_SCALE;
            }
            // Hit types 1 and 2 hit every target. Other types hit only TargetHeros[0].
            if (ActSkill.SkillPicData.cHitType1 == 1 || ActSkill.SkillPicData.cHitType1 == 2)
            {
                foreach (CHero aHero in TargetHeros)
                {
                    SkillHitting(ActSkill.SkillPicData.cHitType1, ActSkill.SkillPicData.pHit1, ActSkill.SkillPicData.fHitSec1, fSkillHitDelay, aHero);
                }
            }
            else
            {
                SkillHitting(ActSkill.SkillPicData.cHitType1, ActSkill.SkillPicData.pHit1, ActSkill.SkillPicData.fHitSec1, fSkillHitDelay, TargetHeros[0]);
            }
        }
        // Hit slots 2–4 repeat slot 1's rules and update the same maxima and earliest hit-sound
        // time.
        if (ActSkill.SkillPicData.cHitType2 > 0 && ActSkill.SkillPicData.pHit2 != string.Empty && ActSkill.SkillPicData.fHitSec2 > 0f)
        {
            if (ActSkill.SkillPicData.fHitDelay2 > fHitDelay)
            {
                fHitDelay = ActSkill.SkillPicData.fHitDelay2;
            }
            if (ActSkill.SkillPicData.fHitSec2 > fTotalHitSec)
            {
                fTotalHitSec = ActSkill.SkillPicData.fHitSec2;
            }
            float fSkillHitDelay = ActSkill.SkillPicData.fHitDelay2;
            if (fHitSoundTime == 0f || fHitSoundTime > fSkillHitDelay)
            {
                fHitSoundTime = fSkillHitDelay;
            }
            if (bMove)
            {
                fSkillHitDelay += 0.5f;
            }
            if (bCast)
            {
                fSkillHitDelay += VAL_CRIT_FONT_SCALE;
            }
            if (ActSkill.SkillPicData.cHitType2 == 1 || ActSkill.SkillPicData.cHitType2 == 2)
            {
                foreach (CHero aHero in TargetHeros)
                {
                    SkillHitting(ActSkill.SkillPicData.cHitType2, ActSkill.SkillPicData.pHit2, ActSkill.SkillPicData.fHitSec2, fSkillHitDelay, aHero);
                }
            }
            else
            {
                SkillHitting(ActSkill.SkillPicData.cHitType2, ActSkill.SkillPicData.pHit2, ActSkill.SkillPicData.fHitSec2, fSkillHitDelay, TargetHeros[0]);
            }
        }
        if (ActSkill.SkillPicData.cHitType3 > 0 && ActSkill.SkillPicData.pHit3 != string.Empty && ActSkill.SkillPicData.fHitSec3 > 0f)
        {
            if (ActSkill.SkillPicData.fHitDelay3 > fHitDelay)
            {
                fHitDelay = ActSkill.SkillPicData.fHitDelay3;
            }
            if (ActSkill.SkillPicData.fHitSec3 > fTotalHitSec)
            {
                fTotalHitSec = ActSkill.SkillPicData.fHitSec3;
            }
            float fSkillHitDelay = ActSkill.SkillPicData.fHitDelay3;
            if (fHitSoundTime == 0f || fHitSoundTime > fSkillHitDelay)
            {
                fHitSoundTime = fSkillHitDelay;
            }
            if (bMove)
            {
                fSkillHitDelay += 0.5f;
            }
            if (bCast)
            {
                fSkillHitDelay += VAL_CRIT_FONT_SCALE;
            }
            if (ActSkill.SkillPicData.cHitType3 == 1 || ActSkill.SkillPicData.cHitType3 == 2)
            {
                foreach (CHero aHero in TargetHeros)
                {
                    SkillHitting(ActSkill.SkillPicData.cHitType3, ActSkill.SkillPicData.pHit3, ActSkill.SkillPicData.fHitSec3, fSkillHitDelay, aHero);
                }
            }
            else
            {
                SkillHitting(ActSkill.SkillPicData.cHitType3, ActSkill.SkillPicData.pHit3, ActSkill.SkillPicData.fHitSec3, fSkillHitDelay, TargetHeros[0]);
            }
        }
        if (ActSkill.SkillPicData.cHitType4 > 0 && ActSkill.SkillPicData.pHit4 != string.Empty && ActSkill.SkillPicData.fHitSec4 > 0f)
        {
            if (ActSkill.SkillPicData.fHitDelay4 > fHitDelay)
            {
                fHitDelay = ActSkill.SkillPicData.fHitDelay4;
            }
            if (ActSkill.SkillPicData.fHitSec4 > fTotalHitSec)
            {
                fTotalHitSec = ActSkill.SkillPicData.fHitSec4;
            }
            float fSkillHitDelay = ActSkill.SkillPicData.fHitDelay4;
            if (fHitSoundTime == 0f || fHitSoundTime > fSkillHitDelay)
            {
                fHitSoundTime = fSkillHitDelay;
            }
            if (bMove)
            {
                fSkillHitDelay += 0.5f;
            }
            if (bCast)
            {
                fSkillHitDelay += VAL_CRIT_FONT_SCALE;
            }
            if (ActSkill.SkillPicData.cHitType4 == 1 || ActSkill.SkillPicData.cHitType4 == 2)
            {
                foreach (CHero aHero in TargetHeros)
                {
                    SkillHitting(ActSkill.SkillPicData.cHitType4, ActSkill.SkillPicData.pHit4, ActSkill.SkillPicData.fHitSec4, fSkillHitDelay, aHero);
                }
            }
            else
            {
                SkillHitting(ActSkill.SkillPicData.cHitType4, ActSkill.SkillPicData.pHit4, ActSkill.SkillPicData.fHitSec4, fSkillHitDelay, TargetHeros[0]);
            }
        }

        // All of these coroutines run side by side. WaitTargeting receives the unshifted hit delay
        // and applies the move and cast shifts itself, so the bar refresh lines up with the
        // shifted hit effects.
        StartCoroutine(WaitTargeting(fHitDelay, fTotalHitSec, ActHero, TargetHeros, bCast, bMove));

        StartCoroutine(SkillActSound(bCast, bMove, fSoundPlayTime, ActSkill));

        // A moving skill hands the play time to SkillMoving together with the first target.
        // Otherwise WaitForSkillActing waits out the play time in place.
        if (bMove)
        {
            StartCoroutine(SkillMoving(ActHero, TargetHeros[0], fSkillPlayTime, bCast));
        }
        else
        {
            StartCoroutine(WaitForSkillActing(ActHero, fSkillPlayTime, bCast));
        }

        StartCoroutine(SkillHitSound(bCast, bMove, fHitSoundTime, ActSkill));
    }

    /// <summary>
    /// Waits for the hit moment, then refreshes SP only (HP is passed as false) for the actor and
    /// each target. After fHitSec it clears bTargeting. Zero times skip both waits.
    /// </summary>
    public IEnumerator WaitTargeting(float fHitDelay, float fHitSec, CHero ActHero, CHero[] TargetHeros, bool bCast, bool bMove)
    {
        // Applies the same 0.5-second move shift and VAL_CRIT_FONT_SCALE cast shift that
        // BattleSkillAct adds to each hit effect.
        float fDelay = fHitDelay;
        if (bMove)
        {
            fDelay += 0.5f;
        }
        if (bCast)
        {
            fDelay += VAL_CRIT_FONT_SCALE;
        }
        if (fDelay > 0f)
        {
            yield return new WaitForSeconds(fDelay);
        }
        UpdateHPSP(ActHero, false, true);
        foreach (CHero aHero in TargetHeros)
        {
            if (aHero != null)
            {
                UpdateHPSP(aHero, false, true);
            }
        }
        if (fHitSec > 0f)
        {
            yield return new WaitForSeconds(fHitSec);
        }
        // Null entries are skipped here as in BattleSkillAct, so a sparse target array is
        // tolerated.
        foreach (CHero aHero in TargetHeros)
        {
            if (aHero != null)
            {
                aHero.bTargeting = false;
            }
        }
    }
}
