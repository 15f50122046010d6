/*
 * Connects the battle rules in BattleCalc to the battle window. Each override forwards its event
 * to m_BattleWnd so the window can show it, and some run the base logic first. The constructor
 * makes sure the two team entries exist before any units are added. BattleAddUnit sizes units of
 * the TeamIndex(true) team from the current wave's data. BattleWin and BattleLose also dump m_Log
 * when debug logging is on.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.Battle;
using TELRELIN.GameData;

public class BattleAction : BattleCalc
{

    /// <summary>
    /// This is the window that receives every forwarded call. It is set once in the constructor and
    /// used by every override without a null check.
    /// </summary>
    public BattleWnd m_BattleWnd;

    public BattleAction(BattleWnd t_BattleWnd)
    {
        m_BattleWnd = t_BattleWnd;

        // 初始化队伍
        if (!m_Teams.ContainsKey(TeamIndex(true)))
        {
            m_Teams.Add(TeamIndex(true), new CTeam(true));
        }
        if (!m_Teams.ContainsKey(TeamIndex(false)))
        {
            m_Teams.Add(TeamIndex(false), new CTeam(false));
        }
    }
	
    public override void BattleTeamClear(byte t_cTeam)
    {
        m_BattleWnd.BattleTeamClear(t_cTeam);
    }

    public override void BattleAddUnit(CHero aHero)
    {
		// Only units on the TeamIndex(true) team are sized, using wave m_uWaveID. In challenge
		// battles the wave is read from the challenge table and converted to wave data by
		// TurnWaveData.
		if(battleType != BattleType.CHALLENGE)
		{
			if ( aHero.m_cTeam == TeamIndex(true) )
				aHero.SetUnitSize( _GAMEDATA_<uint, _WAVEDATA_>.GetData(m_uWaveID) );			
		}
		else
		{
			if ( aHero.m_cTeam == TeamIndex(true) )
				aHero.SetUnitSize( _WAVEDATA_.TurnWaveData(_GAMEDATA_<uint, _CHALLENGEWAVEDATA_>.GetData(m_uWaveID)) );
		}
		m_BattleWnd.BattleAddUnit(aHero);
    }

    public override void BattleSkillAct(CSkill ActSkill, CHero ActHero, CHero[] TargetHeros)
    {
        m_BattleWnd.BattleSkillAct(ActSkill, ActHero, TargetHeros);
    }

    public override void SwitchHeroPos(CHero ActHero, float fSwitch, float fDelay)
    {
        m_BattleWnd.SwitchHeroPos(ActHero, fSwitch, fDelay);
    }

    public override void UnitUIMove(byte t_cTeam, CTeamPos o_TeamPos, CTeamPos t_ActPos, float fSwitch, float fDelay, CHero SetHero)
    {
        m_BattleWnd.UnitUIMove(t_cTeam, o_TeamPos, t_ActPos, fSwitch, fDelay, SetHero);
    }

    public override void BattleUnitUISetDead(byte t_cTeam, CTeamPos o_TeamPos, bool bFound, float fDelay)
    {
        m_BattleWnd.BattleUnitUISetDead(t_cTeam, o_TeamPos, bFound, fDelay);
    }

    public override void UnitUIChangeHero(byte t_cTeam, CTeamPos o_TeamPos, CHero SetHero)
    {
        m_BattleWnd.BattleUnitUIChangeHero(t_cTeam, o_TeamPos, SetHero);
    }

    public override void ShowValText(float fDelay, float fHitSec, ValTextType cType, int nVal, CHero aHero, bool bCrit, CHero actHero)
    {
        // The base runs first, then the window gets the same values except actHero.
        base.ShowValText(fDelay, fHitSec, cType, nVal, aHero, bCrit, actHero);

        m_BattleWnd.ShowValText(fDelay, fHitSec, cType, nVal, aHero, bCrit);
    }

    public override void BuffEffect(CHero ActHero, uint uBuffID, bool bShow, bool bPassive, float fDelay)
    {
        base.BuffEffect(ActHero, uBuffID, bShow, bPassive, fDelay);

        m_BattleWnd.BuffEffect(ActHero, uBuffID, bShow, bPassive, fDelay);
    }

    public override void BattlePlay(bool bStart)
    {
        m_BattleWnd.BattlePlay(bStart);
    }

    public override void BattleWin()
    {
        base.BattleWin();
        m_BattleWnd.BattleWin();
        // The log is traced only after both the base and the window have handled the win.
        if (m_BattleDebugLog)
        {
            DBG.Trace(m_Log, true);
        }
    }

    public override void BattleLose()
    {
        base.BattleLose();
        m_BattleWnd.BattleLose();
        if (m_BattleDebugLog)
        {
            // Same ordering as BattleWin: base, window, then the optional log trace.
            DBG.Trace(m_Log, true);
        }
    }

    public override void BattleNextWave()
    {
        // The base advances the wave before the window is told, so the window sees the new state.
        base.BattleNextWave();
        m_BattleWnd.BattleNextWave();
    }

    public override void BattleChangeTurn( bool bLeft )
    {
        m_BattleWnd.BattleChangeTurn( bLeft );
    }

    public override void BattleReBirth()
    {
        // After the base handles the rebirth, every unit UI is reset to match.
        base.BattleReBirth();

        m_BattleWnd.ResetUnitUI();
    }

    public override void UpdateSP(CTeamPos aTeamPos, CTeamPos aActPos)
    {
        // InitUnitUI is called with false to find the UI for this position. A null result means
        // there is no UI, and the SP update is skipped.
        BattleUnitUI aUI = m_BattleWnd.InitUnitUI(aTeamPos, aActPos, false);
        if (aUI != null)
        {
            aUI.SetSP();
        }
    }

    public override void UpdateSPByBubble(CTeamPos aTeamPos, CTeamPos aActPos, int point)
    {
        BattleUnitUI aUI = m_BattleWnd.InitUnitUI(aTeamPos, aActPos, false);
        // The UI must also hold a hero before its SP is refreshed and the gain effect for point is
        // played.
        if (aUI != null && aUI.aHero != null)
        {
            aUI.SetSP();
            aUI.AddSPEffect(point);
        }
    }

    public override void BubbleEffect(float fDelay, float fHitSec, CBubble bubble, CHero hero)
    {
        base.BubbleEffect(fDelay, fHitSec, bubble, hero);

        m_BattleWnd.BubbleEffect(fDelay, fHitSec, bubble, hero);
    }
}
