/*
 * Handles turn-level behaviour of the battle window. Skill commands either run in the local
 * simulation or, in the immediate stage, go to the server. The final-wave berserk counter and the
 * remaining-round counter are recomputed from the round and rebirth counts. Hero position swaps
 * are queued in m_SwitchHeroActPos by AddSwitchHeroPos and turned into commands by
 * DoSwitchHeroPos, which then calls ResetUnitUI to rebuild the local map and move the portraits.
 * The remaining members animate bubbles, set Time.timeScale from the speed button, post
 * C2M_FBShare packets from the share and rating prompts, switch into a boss fight, and declare
 * nested classes holding per-mode battle setup data and skill records.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Battle;
using Oblefen.Tasks;
using Effect.Function;

public partial class BattleWnd : MonoBehaviour
{
    #region 受击信息的append
    /// <summary>
    /// 技能cmd执行
    /// </summary>
    /// <param name="t_cActTeam"></param>
    /// <param name="t_TeamPos"></param>
    public void CastSkill(byte t_cActTeam, CTeamPos t_TeamPos)
    {
        //释放技能
        TeamCmd Cmd = new TeamCmd(BattleCmd.HERO_SKILL_CAST, t_cActTeam, t_TeamPos);


        // In the immediate stage the command is not applied locally. It is only sent to the
        // server, and only for the local team while the round deadline is still ahead. In every
        // other case nothing is sent or executed here.
        if (m_StageType == STAGETYPE.IMMEDIATE_STAGE)
        {
            if (m_BattleAction.cActTeam == BattleCalc.TeamIndex(false))
            {
                // m_ImmediateRoundLimitTime is compared in the same tick units that
                // GetServerTimeTicks returns, so once the deadline is reached the click sends
                // nothing.
                if (m_ImmediateRoundLimitTime > GData.PlayerParams.GetServerTimeTicks())
                {
                    C2BTask aC2BTask = (C2BTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.C2BTask);
                    C2B_Immediate_Click_SKillUse cC2B_Immediate_Click_SKillUse = new C2B_Immediate_Click_SKillUse();
                    // The command is converted into its verify form before sending, and lThreadKey
                    // attaches the immediate session key held in the player params.
                    cC2B_Immediate_Click_SKillUse.teamCmds = CalculationsData.TurnTeamCmdToTeamCmdVerify(Cmd);
                    cC2B_Immediate_Click_SKillUse.lThreadKey = GData.PlayerParams.lImmediateKey;

                    aC2BTask.m_C2BNetworkTask.PostPacket(cC2B_Immediate_Click_SKillUse);
                }
            }
        }
        else
        {
            // All other stage types execute the skill at once in the local battle simulation.
            m_BattleAction.TeamAction(Cmd);
        }

    }
    #endregion

    #region UI进度的action

    public void BattleChangeTurn(bool bLeft)
    {
        // The berserk and remaining-round labels are refreshed only on the turn where bLeft is
        // false.
        if (!bLeft)
        {
            ShowBerserkRound();
        }


        // With the debug attribute option on, each unit that has a DebugBattleAttrib child is
        // refreshed from its hero on every turn change. Units without one are skipped.
        if (GData.g_Debug != null && GData.g_Debug.BattleUnitAttrib)
        {
            foreach (var aTeam in m_Teams)
            {
                foreach (var aUnit in aTeam.Value.m_Units.Values)
                {
                    DebugBattleAttrib aDebugBattleAttrib;
                    if ((aDebugBattleAttrib = aUnit.GetComponentInChildren<DebugBattleAttrib>()) != null)
                    {
                        aDebugBattleAttrib.UpdateData(aUnit.m_aHero);
                    }
                }
            }
        }
    }


    /// <summary>
    /// 显示狂暴回合
    /// </summary>
    public void ShowBerserkRound()
    {
        // The berserk counter is shown only on the last wave, meaning no wave data exists for the
        // next wave id. On any earlier wave the label is cleared.
        if (_GAMEDATA_<uint, _WAVEDATA_>.GetData(m_BattleAction.m_uWaveID + 1) == null)
        {

            #region 终极限时挑战
            if (m_StageType == STAGETYPE.IMMEDIATE_STAGE)
            {
                // Elapsed paired rounds are (round - rebirth round + 2) / 2 with integer division,
                // so two consecutive round numbers give the same value. Example: round 5, rebirth
                // 0 gives 7 / 2 = 3, and 20 - 3 + 1 = 18. Round 1 gives 20.
                int nBerserkRound = 20 - (m_BattleAction.m_nRound - m_BattleAction.m_nReBirthRound + 1 + 1) / 2 + 1;
                // A result of zero or less means the berserk point has been passed, so fixed text
                // replaces the countdown.
                if (nBerserkRound > 0)
                {
                    m_BerserkRound.text = string.Format(_STRINGDATA_.GetString(10172), nBerserkRound);
                }
                else
                {
                    m_BerserkRound.text = _STRINGDATA_.GetString(10173); 
                }
            }
            #endregion

            #region 击克战斗

            else if (m_StageType == STAGETYPE.HIT_WALL_STAGE)
            {
                 // Uses the same fixed limit of 20 and the same formula as the immediate stage.
                 int nBerserkRound = 20 - (m_BattleAction.m_nRound - m_BattleAction.m_nReBirthRound + 1 + 1) / 2 + 1;
                 if (nBerserkRound > 0)
                 {
                     m_BerserkRound.text = string.Format(_STRINGDATA_.GetString(10172), nBerserkRound);
                 }
                 else
                 {
                     m_BerserkRound.text = _STRINGDATA_.GetString(10173); 
                 }
            }

            #endregion

            else if (m_StageType == STAGETYPE.ADDENDUM_BOSS)
            {
                // Boss fights take their limit from the boss record for m_AddendumBossID. A
                // missing record or a limit of zero or less clears the label.
                _ADDENDUMBOSSDATA_ data = _GAMEDATA_<uint, _ADDENDUMBOSSDATA_>.GetData(m_AddendumBossID);
                if (data != null && data.nBerserkRound > 0)
                {
                    // Same counting as above, with the configured limit. Example: limit 10 at
                    // round 3, rebirth 0 gives (3 + 2) / 2 = 2, so 10 - 2 + 1 = 9.
                    int nBerserkRound = data.nBerserkRound - (m_BattleAction.m_nRound - m_BattleAction.m_nReBirthRound + 1 + 1) / 2 + 1;
                    if (nBerserkRound > 0)
                    {
                        m_BerserkRound.text = string.Format(_STRINGDATA_.GetString(5022), nBerserkRound);
                    }
                    else
                    {
                        m_BerserkRound.text = _STRINGDATA_.GetString(5023); 
                    }
                }
                else
                {
                    m_BerserkRound.text = string.Empty;
                }

            }
            else
            {
                // Ordinary stages read the limit from the current wave, whereas the outer test
                // looks at the next wave id.
                _WAVEDATA_ data = _GAMEDATA_<uint, _WAVEDATA_>.GetData(m_BattleAction.m_uWaveID);
                if (data != null && data.nBerserkRound > 0)
                {
                    int nBerserkRound = data.nBerserkRound - (m_BattleAction.m_nRound - m_BattleAction.m_nReBirthRound + 1 + 1) / 2 + 1;
                    if (nBerserkRound > 0)
                    {
                        m_BerserkRound.text = string.Format(_STRINGDATA_.GetString(5022), nBerserkRound); 
                    }
                    else
                    {
                        m_BerserkRound.text = _STRINGDATA_.GetString(5023); 
                    }
                }
                else
                {
                    m_BerserkRound.text = string.Empty;
                }
            }

        }
        else
        {
            m_BerserkRound.text = string.Empty;
        }

        // The remaining-round label is updated on every call, whatever the wave. Example: round 1,
        // rebirth 0 gives (102 - 3) / 2 = 49, or (40 - 3) / 2 = 18 in the immediate stage. The
        // text turns red at 10 or fewer.
        int nMaxRound = m_StageType == STAGETYPE.IMMEDIATE_STAGE ? 40 : 102;
        int nRemainRound = (nMaxRound - (m_BattleAction.m_nRound - m_BattleAction.m_nReBirthRound + 1 + 1)) / 2;
        m_TopInfoRound.text = nRemainRound.ToString();
        m_TopInfoRound.color = nRemainRound > 10 ? Color.black : Color.red;
    }

    /// <summary>
    /// Uses the same last-wave test as ShowBerserkRound, so boss music starts only when no next
    /// wave exists.
    /// </summary>
    private void ChangeBossBGM()
    {
        if (_GAMEDATA_<uint, _WAVEDATA_>.GetData(m_BattleAction.m_uWaveID + 1) == null)
        {
            PlayBossBGM();
        }

    }



    #endregion

    #region 小动作
    /// <summary>
    /// 把换站添加到列表中来，所以解决连续换站问题
    /// </summary>
    /// <param name="t_cActTeam"></param>
    /// <param name="t_FromTeamPos"></param>
    /// <param name="t_ActFromPos"></param>
    /// <param name="t_ActToPos"></param>
    public void AddSwitchHeroPos(byte t_cActTeam, CTeamPos t_FromTeamPos, CTeamPos t_ActFromPos, CTeamPos t_ActToPos)
    {
        // For each team, m_SwitchHeroActPos maps an acting position to the team position standing
        // there, the inverse of CTeam.m_HeroActPos. The map is built from the real layout only on
        // a team's first queued swap, so later swaps apply on top of earlier queued ones.
        if(!m_SwitchHeroActPos.ContainsKey(t_cActTeam))
        {
            CTeam aTeam = null;

            // An unknown team index returns before anything is queued.
            if (m_BattleAction.m_Teams.ContainsKey(t_cActTeam))
            {
                aTeam = m_BattleAction.m_Teams[t_cActTeam];
            }

            if (aTeam == null)
            {
                return;
            }

            m_SwitchHeroActPos.Add(t_cActTeam, new Dictionary<CTeamPos, CTeamPos>());

            // A repeated acting position means the layout cannot be inverted; the method stops and
            // removes the half-built map for that team.
            foreach (CTeamPos cTeamPos in Enum.GetValues(typeof(CTeamPos)))
            {
                // None is skipped because it names no slot.
                if(cTeamPos == CTeamPos.None)
                {
                    continue;
                }

                if(m_SwitchHeroActPos[t_cActTeam].ContainsKey(aTeam.m_HeroActPos[cTeamPos]))
                {
                    m_SwitchHeroActPos.Remove(t_cActTeam);
                    return;
                }

                m_SwitchHeroActPos[t_cActTeam].Add(aTeam.m_HeroActPos[cTeamPos], cTeamPos);
            }
        }

        //获得被替换实际站位的队伍位置，如果没有，则直接返回
        CTeamPos t_ExchangeTeamPos = CTeamPos.None;

        // The unit being displaced is found by scanning the portrait UIs for the one currently
        // shown at the target acting position. If no portrait is there, the swap is ignored.
        foreach (KeyValuePair<CTeamPos, BattleUnitUI> Pair in m_BattleUnitUIs)
        {
            if (Pair.Value.m_ActPos == t_ActToPos)
            {
                t_ExchangeTeamPos = Pair.Key;
                break;
            }
        }

        if (t_ExchangeTeamPos == CTeamPos.None)
        {
            return;
        }

        // The passed team position is discarded and looked up again from the portrait shown at the
        // source acting position. This way the portrait layout decides which unit moves.
        t_FromTeamPos = CTeamPos.None;

        foreach (KeyValuePair<CTeamPos, BattleUnitUI> Pair in m_BattleUnitUIs)
        {
            if (Pair.Value.m_ActPos == t_ActFromPos)
            {
                t_FromTeamPos = Pair.Key;
                break;
            }
        }

        if (t_FromTeamPos == CTeamPos.None)
        {
            return;
        }

        // Both looked-up positions must be keys of the team's map. Otherwise the request returns
        // with nothing changed.
        if (!m_SwitchHeroActPos[t_cActTeam].ContainsKey(t_FromTeamPos))
        {
            return;
        }

        if (!m_SwitchHeroActPos[t_cActTeam].ContainsKey(t_ExchangeTeamPos))
        {
            return;
        }

        //替换站位
        m_SwitchHeroActPos[t_cActTeam][t_ActToPos] = t_FromTeamPos;
        // Together with the line above, this exchanges the occupants of the two acting positions
        // in the queued map.
        m_SwitchHeroActPos[t_cActTeam][t_ActFromPos] = t_ExchangeTeamPos;

        //touxiang移动
        if (t_cActTeam == BattleCalc.TeamIndex(false))
        {
            // Only the local team's portraits slide, each over 0.3 seconds. Swaps for the other
            // team change the map with no visible movement.
            UnitUIMove(t_cActTeam, t_FromTeamPos, t_ActToPos, 0.3f);
            UnitUIMove(t_cActTeam, t_ExchangeTeamPos, t_ActFromPos, 0.3f);
        }

        // The flag makes the next DoSwitchHeroPos call process the queued maps.
        m_bSwitchPos = true;
    }

    private void DoSwitchHeroPos()
    {
        // Nothing happens unless a swap was queued since the last run.
        if(!m_bSwitchPos)
        {
            return;
        }

        // nCount sums the queued maps' values and nCount3 sums the real layouts' acting positions,
        // each cast to byte, skipping None, Sub_1 and Sub_2. Both are declared once, before the
        // loop over teams. Commands are sent only when the sums match. Example: queued values 1,
        // 2, 3 against real values 1, 2, 4 give 6 and 7, so no command is sent.
        int nCount = 0;
        int nCount3 = 0;

        foreach (KeyValuePair<byte, Dictionary<CTeamPos, CTeamPos>> Pair in m_SwitchHeroActPos)
        {
            CTeam aTeam = null;

            if (m_BattleAction.m_Teams.ContainsKey(Pair.Key))
            {
                aTeam = m_BattleAction.m_Teams[Pair.Key];
            }

            if (aTeam == null)
            {
                continue;
            }

            // 记录当前队伍
            foreach (KeyValuePair<CTeamPos, CTeamPos> aTempPair in aTeam.m_HeroActPos)
            {
                if (aTempPair.Key == CTeamPos.None)
                {
                    continue;
                }

                if (aTempPair.Key == CTeamPos.Sub_1 || aTempPair.Key == CTeamPos.Sub_2)
                {
                    continue;
                }

                nCount3 += (byte)aTempPair.Value;
            }

            foreach (KeyValuePair<CTeamPos, CTeamPos> aTempPair in Pair.Value)
            {
                if (aTempPair.Key == CTeamPos.None)
                {
                    continue;
                }

                if (aTempPair.Key == CTeamPos.Sub_1 || aTempPair.Key == CTeamPos.Sub_2)
                {
                    continue;
                }

                nCount += (byte)aTempPair.Value;
            }

            // 当前队伍和将要切换的队伍人数相同
            if (nCount == nCount3)
            {
                foreach (KeyValuePair<CTeamPos, CTeamPos> aTempPair in Pair.Value)
                {
                    if (aTempPair.Key == CTeamPos.None)
                    {
                        continue;
                    }

                    if (aTempPair.Key == CTeamPos.Sub_1 || aTempPair.Key == CTeamPos.Sub_2)
                    {
                        continue;
                    }


                    // An entry needs no command when the real layout already holds its value at
                    // its key.
                    if (aTeam.m_HeroActPos[aTempPair.Key] == aTempPair.Value)
                    {
                        continue;
                    }

                    // Each remaining entry becomes one HERO_SWITCH_POS command for the same team,
                    // which the battle simulation executes immediately.
                    TeamCmd t_TeamCmd = new TeamCmd(BattleCmd.HERO_SWITCH_POS, Pair.Key, aTempPair.Value, Pair.Key, aTempPair.Key);
                    m_BattleAction.TeamAction(t_TeamCmd);
                }
            }
        }

        // This runs whether or not any commands were sent. The local team's map is rewritten from
        // the real layout and its portraits are moved, and clearing the flag stops further
        // processing until another swap is queued.
        ResetUnitUI();
        m_bSwitchPos = false;
    }

    /// <summary>
    /// Rebuilds the local team's entry in the swap map from the real layout and moves the portraits
    /// back. Nothing is done when the map does not hold the local team.
    /// </summary>
    public void ResetUnitUI()
    {
        CTeam aTeam = null;

        if (m_BattleAction.m_Teams.ContainsKey(BattleCalc.TeamIndex(false)))
        {
            aTeam = m_BattleAction.m_Teams[BattleCalc.TeamIndex(false)];
        }

        if (aTeam == null)
        {
            return;
        }


        // A map without the local team means no swap has been queued for it since it was cleared,
        // so nothing needs restoring.
        if (!m_SwitchHeroActPos.ContainsKey(BattleCalc.TeamIndex(false)))
        {
            return;
        }

        // 在这里尝试将头像位置还原成原样
        foreach (CTeamPos cTeamPos in Enum.GetValues(typeof(CTeamPos)))
        {
            if (cTeamPos == CTeamPos.None)
            {
                continue;
            }

            // Every entry is rewritten from the real layout, Sub slots included. Only the portrait
            // move below skips the Sub slots.
            m_SwitchHeroActPos[BattleCalc.TeamIndex(false)][cTeamPos] = aTeam.m_HeroActPos[cTeamPos];

            if (cTeamPos == CTeamPos.Sub_1 || cTeamPos == CTeamPos.Sub_2)
            {
                continue;
            }
            
            UnitUIMove(BattleCalc.TeamIndex(false), aTeam.m_HeroActPos[cTeamPos], cTeamPos, 0.3f);
        }
    }

    #endregion

    /// <summary>
    /// Runs BubbleJump as a coroutine owned by this window, so the bubble's flight stops if this
    /// component's object is deactivated or destroyed.
    /// </summary>
    public void BubbleEffect(float fDelay, float fHitSec, CBubble bubble, CHero aHero)
    {
        StartCoroutine(BubbleJump(fDelay, fHitSec, bubble, aHero));
    }

    public IEnumerator BubbleJump(float fDelay, float fHitSec, CBubble bubble, CHero aHero)
    {
        // After the delay the hero may no longer be on the field, so the team and unit are looked
        // up only once it has passed.
        if (fDelay > 0)
        {
            yield return new WaitForSeconds(fDelay);
        }
        if (!m_Teams.ContainsKey(aHero.m_cTeam))
        {
            yield break;
        }


        BattleTeam aTeam = m_Teams[aHero.m_cTeam];

        if (!aTeam.m_Units.ContainsKey(aHero.TeamPos))
        {
            yield break;
        }

        BattleUnit aUnit = aTeam.m_Units[aHero.TeamPos];

        // The start point adds the local positions of the team root, the team and the unit,
        // subtracts the bubble root's local position, and adds a random offset in x and y so
        // bubbles from one unit do not overlap exactly.
        Vector3 vOriginPos = new Vector3(0 + Utility.GetRandomFloat() * 5, 0 + Utility.GetRandomFloat() * 5, 0) + 
            m_TeamObj.transform.localPosition + aTeam.transform.localPosition + aUnit.transform.localPosition - 
            m_BubbleObj.transform.localPosition;
        // Depth is zeroed here, and each bubble's own depth is added every frame from its create
        // value.
        vOriginPos = new Vector3(vOriginPos.x, vOriginPos.y, 0);
        GameObject aBubbleObj = GData.dataLoadManager.LoadObject("Bubble", "ResGUI/BattleWnd/");
        // The bubble is tracked in m_BubbleObjs until its flight ends, and it is parented under
        // the bubble root so its local position matches the computed start point.
        m_BubbleObjs.Add(aBubbleObj);
        aBubbleObj.transform.parent = m_BubbleObj.transform;
        aBubbleObj.transform.localPosition = vOriginPos;
        aBubbleObj.GetComponent<BubbleBtn>().SetData(this, bubble);
        NGUITools.SetActive(aBubbleObj, true);

        // Until the battle tutorial flag is set, every bubble sets m_bNewHandStop.
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE))
        {
            m_bNewHandStop = true;
        }
        Script_Functions.objSetMixerFadeOut(this, aBubbleObj.gameObject, 255, 200, 1.0f, 4.0f, false);
        if (aBubbleObj.GetComponent<BubbleBtn>().m_Effect != null)
        {
            Script_Functions.objSetMixerFadeOut(this, aBubbleObj.GetComponent<BubbleBtn>().m_Effect.gameObject, 255, 200, 0.0f, 4.5f, true);
        }

        float fStartTime = Time.time;

        // The height and width of the path are each BUBBLE_SHOW_DISTANCE scaled by a random factor
        // drawn with bounds 0.75 and 1.25, so each bubble follows a slightly different arc.
        float fShowDistanceH = BUBBLE_SHOW_DISTANCE * Utility.GetRandomFloat(0.75f, 1.25f);
        float fShowDistanceW = BUBBLE_SHOW_DISTANCE * Utility.GetRandomFloat(0.75f, 1.25f);

        //要素一：正弦y= A(wx+Q) + h曲线（其中A代表振幅大小，w代表周期，Q代表初相，h代表集体向x轴正/负方向移动h个单位）   
        //要素二：匀速直线曲线更改值
        while (fStartTime + 5f >= Time.time && null != aBubbleObj)
        {
            // Progress runs from 0 to 1 over five seconds of Time.time, which Time.timeScale
            // speeds up. At speed step 2 (scale 2.4) the flight lasts about 2.1 real seconds.
            float fDropDownPercetage = (Time.time - fStartTime) / 5f;

            // With the angle at 1.5π times progress, the bubble reaches fShowDistanceH above its
            // start at progress 1/3, returns to start height at 2/3 and ends fShowDistanceH below
            // it at 1. Meanwhile x grows linearly to fShowDistanceW.
            float fHeight = Mathf.Sin(2f * Mathf.PI * 3f / 4f * fDropDownPercetage) * fShowDistanceH;
            float fWidth = fDropDownPercetage * fShowDistanceW;
            // Taking create % 256 keeps the depth offset between 0 and -510, so bubbles with
            // different create values draw at different depths.
            float fOffsetZ = -(bubble.create % 256) * 2;

            aBubbleObj.transform.localPosition = vOriginPos + new Vector3(fWidth, fHeight, fOffsetZ);
            // The loop also ends early when the object is destroyed elsewhere, because a destroyed
            // Unity object compares equal to null.
            yield return new WaitForFixedUpdate();
        }
        // 气泡出来后，要么点击，要么消失掉
        Destroy(aBubbleObj);

        // Removing it keeps m_BubbleObjs limited to bubbles still in flight.
        m_BubbleObjs.Remove(aBubbleObj);
    }

    /// <summary>
    /// Advances the speed step by one and wraps around. Players above VIP level 3 who pass the
    /// listed region checks cycle through 0, 1 and 2, and everyone else cycles through 0 and 1.
    /// Example: at step 2 with the two-step cycle, (2 + 1) % 2 gives 1.
    /// </summary>
    private void OnClickSpeedUpBtn(GameObject go)
    {

        byte cTemp = 0;

        if (GData.PlayerParams.GetVIPLevel() > 3)
        {

            if
                (
                       GData.CheckCountry_CH()
                    || GData.CheckCountry_TI()
                    || GData.CheckCountry_JP()
                    || (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM))
                )
            {
                cTemp = (byte)((m_cSpeedUpNum + 1) % 3);
            }
            else
            {
                cTemp = (byte)((m_cSpeedUpNum + 1) % 2);
            }
        }

        else
        {
            cTemp = (byte)((m_cSpeedUpNum + 1) % 2);
        }

        SetSpeedUp(cTemp);
    }
    public void SetSpeedUp(byte cSpeed)
    {
        // Steps of 3 or more are ignored, leaving the current speed unchanged.
        if (cSpeed >= 3 || cSpeed < 0)
            return;
        // Below level 5 the step is forced to 0, unless GData.CheckCountry_JP() is true.
        if (GData.PlayerParams.m_SelfData.nLevel < 5 && !GData.CheckCountry_JP())
        {
            cSpeed = 0;
        }
        m_cSpeedUpNum = cSpeed;
        switch (cSpeed)
        {
            case 0:
                // Each step widens the bar sprite and shifts it left by a fixed amount.
                m_SpeedUpSP.FillWidth = 29;
                m_SpeedUpSP.transform.localPosition = new Vector3(36f, 0f, -1f);
                break;
            case 1:
                m_SpeedUpSP.FillWidth = 62;
                m_SpeedUpSP.transform.localPosition = new Vector3(18f, 0f, -1f);
                break;
            case 2:
                m_SpeedUpSP.FillWidth = 95;
                m_SpeedUpSP.transform.localPosition = new Vector3(3f, 0f, -1f);
                break;
        }
        // The scale is 1 + 0.7 × step, giving 1.0, 1.7 and 2.4. Time.timeScale is global, so every
        // scaled timer in the game runs at that rate until it is set again.
        Time.timeScale = 1.0f * (float)(((cSpeed) * 0.7) + 1.0);
    }

    /// <summary>
    /// Returns a scale vector for a unit size. SIZE_1 and SIZE_1_SUB get VAL_CRIT_FONT_SCALE on x
    /// and y, the listed two-slot sizes get 1.2, any other size gets one, and z is always 1.
    /// </summary>
    public static Vector3 GetUnitSizeVector3(CHero.UnitSize aUnitSize)
    {
        if (aUnitSize == CHero.UnitSize.SIZE_1 || aUnitSize == CHero.UnitSize.SIZE_1_SUB)
        {
            return new Vector3(VAL_CRIT_FONT_SCALE, VAL_CRIT_FONT_SCALE, 1f);
        }
        else if (aUnitSize == CHero.UnitSize.SIZE_2_SET1_TOP || aUnitSize == CHero.UnitSize.SIZE_2_SET1_BTM 
            || aUnitSize == CHero.UnitSize.SIZE_2_SET2_FRONT || aUnitSize == CHero.UnitSize.SIZE_2_SET2_BACK 
            || aUnitSize == CHero.UnitSize.SIZE_2_SUB)
        {
            return new Vector3(1.2f, 1.2f, 1f);
        }
        return Vector3.one;
    }


    #region 番外篇-坐地神炮-番外篇-追杀貂蝉-暴走邪神-巡航追击
    //判断是否是番外篇-坐地神炮. 番外篇-追杀貂蝉, 番外篇-暴走邪神, 番外篇-巡航追击
    public bool FBCheck()
    {
        // mapId / 100 serves as the area id throughout this region, so map 200205 belongs to area
        // 2002.
        UInt32 mapId = m_BattleAction.m_uMapID;
        UInt32[] maps = TELRELIN.GameData._MAPDATA_.GetAreaMaps(mapId / 100);
        bool bFirstWin = m_BattleReportWnd.m_ptl.bFirstWin;
        // Returns true and starts the rating prompt only when every condition holds: not TW, JP or
        // TI, a first win, a positive rate on the area's last map, string 170 present, the vote
        // button switch on, fewer than three recorded reviews, and one of the six listed areas.
        // Every other path returns false without side effects.
        if (GData.CheckCountry_TW())
        {
            return false;
        }
        if (GData.CheckCountry_JP()||GData.CheckCountry_TI())
        {
            // maps[maps.Length - 1] is the area's last map, and the length check keeps an empty
            // array from being indexed.
            if (bFirstWin && null != maps && maps.Length >= 1 && GData.PlayerParams.GetMapRate(maps[maps.Length - 1]) > 0 && _STRINGDATA_.GetString(170) != null && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.VOTE_BUTTON) && GData.PlayerParams.m_SelfData.nReviewTimes < 3)
            {
                if (mapId / 100 == 2002 || mapId / 100 == 2004 || mapId / 100 == 2006 || mapId / 100 == 2008 || mapId / 100 == 2010 || mapId / 100==2012)
                {
                    StartCoroutine(clickFiveStarBtn());
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }

    }
    /// <summary>
    /// Reports the outcome of a share: success sends cFBType 1 and failure sends 3. cShareType is 3
    /// for BOSS areas and 4 for EVENT or NORMAL areas.
    /// </summary>
    public void FBShareCallBack(bool result)
    {
        if (result)
        {
            // On success, an area of any other type still sends the packet, with cShareType left
            // as the new packet holds it. On failure, such areas send nothing.
            C2M_FBShare cShare = new C2M_FBShare();
            // This branch reaches the battle window through MainScreen.self, while the failure
            // branch uses this instance.
            if (_GAMEDATA_<uint, _AREADATA_>.GetData(MainScreen.self.m_BattleWnd.m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.BOSS)
            {
                cShare.cShareType = 3;
            }
            else if (_GAMEDATA_<uint, _AREADATA_>.GetData(MainScreen.self.m_BattleWnd.m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.EVENT || _GAMEDATA_<uint, _AREADATA_>.GetData(MainScreen.self.m_BattleWnd.m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.NORMAL)
            {
                cShare.cShareType = 4;
            }
            cShare.lValue = MainScreen.self.m_BattleWnd.m_BattleAction.m_uMapID;
            cShare.cFBType = 1;
            NetworkTask.PostPacket(cShare);
        }
        else
        {
            C2M_FBShare cShare = new C2M_FBShare();
            if (_GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.BOSS)
            {
                cShare.cShareType = 3;
            }
            else if (_GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.EVENT || _GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.NORMAL)
            {
                cShare.cShareType = 4;
            }
            else
            {
                return;
            }
            cShare.lValue = m_BattleAction.m_uMapID;
            cShare.cFBType = 3;
            NetworkTask.PostPacket(cShare);
        }

    }
    private void clickShareBtnYes()
    {
        string shareMsg = string.Empty;
        // Only BOSS and EVENT areas open the share dialog, each with its own title and a message
        // formatted with the area name. FBShareCallBack receives the result.
        if (_GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.BOSS)
        {

            shareMsg = string.Format(_STRINGDATA_.GetString(208), _GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).pName);
            FBImplement.m_self.FBShareMessage(_STRINGDATA_.GetString(207), shareMsg, FBShareCallBack);
        }
        else if (_GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.EVENT)
        {

            shareMsg = string.Format(_STRINGDATA_.GetString(209), _GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).pName);
            FBImplement.m_self.FBShareMessage(_STRINGDATA_.GetString(210), shareMsg, FBShareCallBack);
        }
        else
        {
            return;
        }
    }
    private void clickShareBtnNo()
    {
        // Declining a share sends cFBType 2, using the same share-type rule as the callback. Areas
        // of any other type send nothing.
        C2M_FBShare cShare = new C2M_FBShare();
        if (_GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.BOSS)
        {
            cShare.cShareType = 3;
        }
        else if (_GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.EVENT||_GAMEDATA_<uint, _AREADATA_>.GetData(m_BattleAction.m_uMapID / 100).type == _AREADATA_.Type.NORMAL)
        {
            cShare.cShareType = 4;
        }
        else
        {
            return;
        }
        cShare.lValue = m_BattleAction.m_uMapID;
        cShare.cFBType = 2;
        NetworkTask.PostPacket(cShare);
    
    }

    void OnDestroy()
    {
        // Sets the global unload flag whenever the battle window is destroyed.
        GData.g_NeedUnload = true;
   
    }
    private IEnumerator clickFiveStarBtn()
    {
            // Downloads a text file from the base address in WWWResLoader.WWW_FRONTSTART_URL and,
            // once it arrives, shows its text as the body of a yes/no alert. The z value -99.2 *
            // 1000 / 64 works out to -1550.
            WWW www = new WWW(WWWResLoader.WWW_FRONTSTART_URL + "review.txt");
            yield return www;
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, 0 - 99.2f * 1000 / 64), www.text, clickFiveStarBtnYes, clickFiveStarNo, string.Empty, string.Empty, false, false, false, false);
       }
    
    
    private void clickFiveStarBtnYes()
    {
        // Accepting opens the address in string 170, whose presence FBCheck already required, and
        // records the choice with cShareType 6 and cFBType 4.
        Application.OpenURL(_STRINGDATA_.GetString(170));
        C2M_FBShare cShare = new C2M_FBShare();
        cShare.cShareType = 6;
        cShare.lValue = m_BattleAction.m_uMapID;
        cShare.cFBType = 4;
        NetworkTask.PostPacket(cShare);
    }

    private void clickFiveStarNo()
    {
        // Declining sends the same share type 6 with cFBType 2.
        C2M_FBShare cShare = new C2M_FBShare();
        cShare.cShareType = 6;
        cShare.lValue = m_BattleAction.m_uMapID;
        cShare.cFBType = 2;
        NetworkTask.PostPacket(cShare);
    }

    #endregion

    public void GoAddendumBoss(UInt32 addBossID)
    {
        // Sets the stage type before the final ShowBerserkRound call, so on a last wave the label
        // uses the limit from the boss record for addBossID.
        m_BattleAction.m_Log = string.Empty;
        m_AddendumBossSwitch = true;
        m_BattleAction.bActive = false;
        m_AddendumBossID = addBossID;
        m_StageType = STAGETYPE.ADDENDUM_BOSS;
        // The stage's report waits hidden through the boss fight, whose result it then shows.
        m_BattleReportWnd.gameObject.SetActive(false);

        // 设置战斗节奏
        byte cSpeed = (byte)PlayerPrefs.GetInt("BattleSpeed", 0);
        // Restores the saved speed step. At VIP level 3 or below a saved step of 2 becomes 0
        // rather than 1, so a saved 2 at VIP 2 gives 0. SetSpeedUp can still force 0 below level
        // 5.
        this.SetSpeedUp(GData.PlayerParams.GetVIPLevel() > 3 ? cSpeed : (cSpeed >= 2 ? (byte)0 : cSpeed));

        // Overrides the on-screen position of the Main_1 slot for team index 1.
        m_Teams[1].m_vUnitPos[CTeamPos.Main_1] = new Vector3(-180, 55, 0);

        // 重新创建打BOSS用的数据
        foreach (CHeroVerify aHeroVerify in m_CHeroverifys)
        {
            // Hero data is rebuilt from the stored verify records first, so the HP and SP bars
            // refreshed next show the rebuilt values.
            m_BattleAction.ResetCHeroData(aHeroVerify);
        }

        // 还原
        IList<CHero> List = m_BattleAction.m_Teams[BattleCalc.TeamIndex(false)].m_Heros.Values;

        foreach (CHero Hero in List)
        {
            UpdateHPSP(Hero, true, true);
        }

        // 创建最好要走一下流程
        m_BattleAction.CreateAddendumBoss(addBossID);
        ShowBerserkRound();
    }
    #region 战斗数据结构体
    /// <summary>
    /// boss挑战战斗数据
    /// </summary>
    [System.Serializable]
    public class LoadBossFightBattlePic
    {
        /// <summary>
        /// 地图ID
        /// </summary>
        public uint uMapID;
        /// <summary>
        ///随机数种子 
        /// </summary>
        public int nSeed;
        /// <summary>
        ///超级战技 
        /// </summary>
        public uint[] uTechDataIDs;
        /// <summary>
        ///英雄数据 
        /// </summary>
        public CHero[] cPlayerHeros = new CHero[0];
        /// <summary>
        /// boss挑战信息
        /// </summary>
        public DB_BOSSFIGHT_DATA BossData = new DB_BOSSFIGHT_DATA();

    }

    /// <summary>
    /// 神之眼战斗数据
    /// </summary>
    [System.Serializable]
    public class LoadImmediateBattlePic
    {
        /// <summary>
        /// 地图ID
        /// </summary>
        public uint uMapID;

        /// <summary>
        /// 随机数种子
        /// </summary>
        public int nSeed;

        /// <summary>
        /// 超级战技数据
        /// </summary>
        public uint[] uTechDataIDs;

        /// <summary>
        /// 英雄数据
        /// </summary>
        public CHero[] cPlayerHeros = new CHero[0];

        /// <summary>
        /// Unlike cPlayerHeros, this field has no initializer and stays null until assigned.
        /// </summary>
        public CHero[] cEnemyHeros;

        public uint[] uEnemyTechDataIDs;

        public bool bFirst;

        public string pMyName;

        public string pEnemyName;

        public byte cRoomType;
    }

    /// <summary>
    /// 挑战者战斗数据
    /// </summary>
    [System.Serializable]
    public class LoadChallengeBattlePic
    {
        /// <summary>
        /// 战斗初始化时使用
        /// </summary>
        public int nSeed;

        /// <summary>
        /// 超级战技数据
        /// </summary>
        public uint[] uTechDataIDs;

        /// <summary>
        /// 英雄数据
        /// </summary>
        public CHero[] cPlayerHeros = new CHero[0];

        /// <summary>
        /// Starts as a new record rather than null.
        /// </summary>
        public DB_CHALLENGEMAP_DATA aChallengeMapData = new DB_CHALLENGEMAP_DATA();
    }


    /// <summary>
    /// 矿碰战斗数据
    /// </summary>
    [System.Serializable]
    public class LoadHitWallBattlePic
    {
        /// <summary>
        /// 地图ID
        /// </summary>
        public uint uMapID;

        /// <summary>
        /// 战斗初始化时使用
        /// </summary>
        public int nSeed;

        /// <summary>
        /// 超级战技数据
        /// </summary>
        public uint[] uTechDataIDs;

        /// <summary>
        /// 英雄数据
        /// </summary>
        public CHero[] cPlayerHeros = new CHero[0];

        /// <summary>
        /// 从服务端来的数据
        /// </summary>
        public DB_HITWALL_DATA aHitWallData = new DB_HITWALL_DATA();
    }

    /// <summary>
    /// 公会战战斗数据
    /// </summary>
    [System.Serializable]
    public class LoadGuildBattlePic
    {
        /// <summary>
        /// 地图ID
        /// </summary>
        public uint uMapID;

        /// <summary>
        ///掉落加成 
        /// </summary>
        public float fItemDropBonusRate;

        /// <summary>
        /// 随机数种子,即dbid
        /// </summary>
        public int nSeed;

        /// <summary>
        /// 英雄数据
        /// </summary>
        public CHero[] cPlayerHeros = new CHero[0];


        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        public byte[] bGetWaveDataItems = new byte[0];
    }

    /// <summary>
    /// 集星战战斗数据
    /// </summary>
    [System.Serializable]
    public class LoadPointCollectionBattlePic
    {
        /// <summary>
        /// 玩家英雄数据
        /// </summary>
        public CHero[] cPlayerHeros;

        /// <summary>
        /// 怪物英雄数据
        /// </summary>
        public CHero[] cDefenderHeros;

        /// <summary>
        /// 随机数种子,即dbid
        /// </summary>
        public int nSeed;
    }

    /// <summary>
    ///  战斗数据-PvE
    /// </summary>
    [Serializable]
    public class LoadPvEBattlePic
    {
        /// <summary>
        /// 玩家英雄数据
        /// </summary>
        public CHero[] cPlayerHeros;

        /// <summary>
        /// 怪物英雄数据
        /// </summary>
        public CHero[] cDefenderHeros;

        /// <summary>
        /// 随机数种子,即dbid
        /// </summary>
        public int nSeed;
    }

    /// <summary>
    /// 战斗数据-PVP
    /// </summary>
    [Serializable]
    public class LoadPvPBattlePic
    {
        /// <summary>
        /// 玩家英雄数据（进攻方左边）
        /// </summary>
        public CHero[] cPlayerHeros;

        /// <summary>
        /// 防御方英雄数据（防御方右边）
        /// </summary>
        public CHero[] cDefenderHeros;

        /// <summary>
        /// 特别事件
        /// </summary>
        public Dictionary<byte, List<uint>> dPvPEventBuff;

        /// <summary>
        /// 随机数种子,即dbid
        /// </summary>
        public int nSeed;
    }

    /// <summary>
    /// 豪华战斗数据，名字显示
    /// </summary>
    [Serializable]
    public class LoadCasinoBattlePic
    {

        /// <summary>
        /// 玩家英雄数据（进攻方左边）
        /// </summary>
        public CHero[] cPlayerHeros;

        /// <summary>
        /// 防御方英雄数据（防御方右边）
        /// </summary>
        public CHero[] cDefenderHeros;

        /// <summary>
        /// 特别事件
        /// </summary>
        public Dictionary<byte, List<uint>> dPvPEventBuff;

        /// <summary>
        /// 随机数种子,即dbid
        /// </summary>
        public int nSeed;

        /// <summary>
        /// 攻方名字
        /// </summary>
        public string pAtkName;

        /// <summary>
        /// 防方名字
        /// </summary>
        public string pDefName;
    }

    /// <summary>
    /// 挂机战斗数据
    /// </summary>
    [System.Serializable]
    public class LoadBattlePic
    {

        /// <summary>
        /// 地图ID
        /// </summary>
        public uint uMapID;

        /// <summary>
        /// 掉落加成
        /// </summary>
        public float fItemDropBonusRate;

        /// <summary>
        /// 超级战技数据
        /// </summary>
        public uint[] uTechDataIDs;

        /// <summary>
        /// 随机数种子,即dbid
        /// </summary>
        public int nSeed;

        /// <summary>
        /// 右方英雄数据
        /// </summary>
        public CHero[] RightHeros = new CHero[0];

        /// <summary>
        /// 当前波次掉落小怪数
        /// </summary>
        public byte[] bGetWaveDataItems = new byte[0];
    }
    #endregion

    #region 技能act类
    /// <summary>
    /// Holds one skill action step: the effect type, the animation name, the reflect flag, the
    /// delay and counter values, and the acting and target heroes.
    /// </summary>
    public class SkillActObj
    {
        /// <summary>
        /// 技能效果类型
        /// </summary>
        public byte cType;

        /// <summary>
        ///被攻击动作名称 
        /// </summary>
        public string pAct;

        /// <summary>
        /// 是否能反方向执行
        /// </summary>
        public bool bNoReflect;

        /// <summary>
        ///攻击延迟 
        /// </summary>
        public float fAtkDelay;

        /// <summary>
        /// 攻击计数器
        /// </summary>
        public float fAtkSec;

        /// <summary>
        /// 攻击英雄
        /// </summary>
        public CHero ActHero;

        /// <summary>
        ///目标英雄 
        /// </summary>
        public CHero TargetHero;

        /// <summary>
        /// Copies each argument into the matching field. No field is derived or validated, so nulls
        /// for either hero are stored as given.
        /// </summary>
        public SkillActObj(byte t_cType, string t_pAct, bool t_bNoReflect, float t_fAtkDelay, float t_fAtkSec, CHero t_ActHero, CHero t_TargetHero)
        {
            this.cType = t_cType;
            this.pAct = t_pAct;
            this.bNoReflect = t_bNoReflect;
            this.fAtkDelay = t_fAtkDelay;
            this.fAtkSec = t_fAtkSec;
            this.ActHero = t_ActHero;
            this.TargetHero = t_TargetHero;
        }
    }

    /// <summary>
    /// 受击类
    /// </summary>
    public class SkillHitObj
    {
        /// <summary>
        /// 目标类型
        /// </summary>
        public byte cHitType;

        /// <summary>
        /// 值类型
        /// </summary>
        public string pHit;

        /// <summary>
        ///是否能反方向执行 
        /// </summary>
        public bool bNoReflect;

        /// <summary>
        ///受击动作延迟 
        /// </summary>
        public float fHitDelay;

        /// <summary>
        ///受击动作计数器 
        /// </summary>
        public float fHitSec;

        /// <summary>
        ///目标英雄 
        /// </summary>
        public CHero TargetHero;

        /// <summary>
        /// Copies each argument into the matching field, with the same lack of validation as
        /// SkillActObj.
        /// </summary>
        public SkillHitObj(byte t_cHitType, string t_pHit, bool t_bNoReflect, float t_fHitDelay, float t_fHitSec, CHero t_TargetHero)
        {
            this.cHitType = t_cHitType;
            this.pHit = t_pHit;
            this.bNoReflect = t_bNoReflect;
            this.fHitDelay = t_fHitDelay;
            this.fHitSec = t_fHitSec;
            this.TargetHero = t_TargetHero;
        }
    }
    #endregion
}
