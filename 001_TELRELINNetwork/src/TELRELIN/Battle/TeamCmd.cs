/*
 * Holds one battle command: the BattleCmd, the acting team and position, the target team and
 * position, and which hit of a multi-hit sequence it is (bubbleIndex). The constructors differ
 * only in how much of that they are given; anything not passed is set to team 0, CTeamPos.None or
 * hit 0. GetDebugInfo turns the record into a short text label.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;

namespace TELRELIN.Battle
{
public class TeamCmd
{
	//アクションした側
	public BattleCmd BCmd;

	//誰が(cTeamIndex,ActTeamPos)
	public Byte cActTeam;
	public CTeamPos ActTeamPos;

	//誰に(TargetTeam,TargetTeamPos)
	public Byte cTargetTeam;
	public CTeamPos TargetTeamPos;

	//何連撃目か.
	public int bubbleIndex;
	/// <summary>
	/// Only the command is known here, so both actor and target are left as team 0 with no
	/// position.
	/// </summary>
	public TeamCmd(BattleCmd t_BCmd)
	{
		this.BCmd 				= t_BCmd;
		this.cActTeam 			= 0;
		this.ActTeamPos 		= CTeamPos.None;
		this.cTargetTeam 		= 0;
		this.TargetTeamPos		= CTeamPos.None;
		this.bubbleIndex		= 0;
	}

	public TeamCmd(BattleCmd t_BCmd, Byte t_cActTeam, CTeamPos t_ActTeamPos)
	{
		this.BCmd 				= t_BCmd;
		this.cActTeam 			= t_cActTeam;
		this.ActTeamPos 		= t_ActTeamPos;
		this.cTargetTeam 		= 0;
		this.TargetTeamPos		= CTeamPos.None;
		this.bubbleIndex		= 0;
	}

	public TeamCmd(BattleCmd t_BCmd, Byte t_cActTeam, CTeamPos t_ActTeamPos, Byte t_cTargetTeam, CTeamPos t_TargetTeamPos)
	{
		this.BCmd 				= t_BCmd;
		this.cActTeam 			= t_cActTeam;
		this.ActTeamPos 		= t_ActTeamPos;
		this.cTargetTeam 		= t_cTargetTeam;
		this.TargetTeamPos		= t_TargetTeamPos;
		this.bubbleIndex		= 0;
	}

	public TeamCmd(BattleCmd t_BCmd, Byte t_cActTeam, CTeamPos t_ActTeamPos, Byte t_cTargetTeam, CTeamPos t_TargetTeamPos, int t_bubbleIndex)
	{
		this.BCmd 				= t_BCmd;
		this.cActTeam 			= t_cActTeam;
		this.ActTeamPos 		= t_ActTeamPos;
		this.cTargetTeam 		= t_cTargetTeam;
		this.TargetTeamPos		= t_TargetTeamPos;
		this.bubbleIndex		= t_bubbleIndex;
	}

	/// <summary>
	/// The acting team is taken from BattleCalc.TeamIndex(false), the same value GetDebugInfo
	/// prints as "R-". No acting position or target is set.
	/// </summary>
	public TeamCmd(BattleCmd t_BCmd, int t_bubbleIndex)
	{
		this.BCmd 				= t_BCmd;
		this.cActTeam 			= TELRELIN.Battle.BattleCalc.TeamIndex(false);
		this.ActTeamPos 		= CTeamPos.None;
		this.cTargetTeam 		= 0;
		this.TargetTeamPos		= CTeamPos.None;
		this.bubbleIndex		= t_bubbleIndex;
	}

	public string GetDebugInfo()
	{
		// A team byte that matches neither TeamIndex(false) nor TeamIndex(true) gets no prefix.
		// Any position other than Main_1 to Main_4 prints as empty text.
		string left = (this.cActTeam ==TELRELIN.Battle.BattleCalc.TeamIndex(false)) ? "R-" : ((this.cActTeam ==TELRELIN.Battle.BattleCalc.TeamIndex(true)) ? "L-" : "");
		string main;
		switch(this.ActTeamPos){
		case CTeamPos.Main_1:main="TF";break;
		case CTeamPos.Main_2:main="TB";break;
		case CTeamPos.Main_3:main="DF";break;
		case CTeamPos.Main_4:main="DB";break;
		default:main="";break;
		}

		string rleft =(this.cTargetTeam ==TELRELIN.Battle.BattleCalc.TeamIndex(false)) ? "R-" : ((this.cTargetTeam ==TELRELIN.Battle.BattleCalc.TeamIndex(true)) ? "L-" : "");
		string rmain;
		switch(this.TargetTeamPos){
		case CTeamPos.Main_1:rmain="TF";break;
		case CTeamPos.Main_2:rmain="TB";break;
		case CTeamPos.Main_3:rmain="DF";break;
		case CTeamPos.Main_4:rmain="DB";break;
		default:rmain="";break;
		}

		// The hit number is printed right after the colon, and 0 prints as nothing. Example: actor
		// on TeamIndex(false) at Main_1, target on TeamIndex(true) at Main_3, bubbleIndex 2 gives
		// "<BCmd>:2 R-TF L-DF".
		return string.Format("{0}:{5} {1}{2} {3}{4}", this.BCmd.ToString(), left, main, rleft, rmain, bubbleIndex==0?"":bubbleIndex.ToString());
	}
}
}
