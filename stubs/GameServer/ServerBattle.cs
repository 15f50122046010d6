// Stands in for the game's server where it plays a battle out itself (stages skipped, PvP fights, the
// immediate battle's rooms): the library's battle calculation, with the teams as the client builds them.
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	// A battle of the library's calculation played out by the server: Won is true once the right team has
	// won, false once it has lost.
	internal class ServerBattle : BattleCalc
	{
		public bool? Won;
		public override void BattleWin() { base.BattleWin(); Won = true; }
		public override void BattleLose() { base.BattleLose(); Won = false; }

		// The acting team's hero attacks on each pass, at most passes times, while the battle goes on (and, where
		// a team is given, while that team acts); a battle still on past round lastRound ends as lost.
		public void Attack(int passes, byte? team = null, int lastRound = int.MaxValue)
		{
			for (int step = 0; bActive && (team == null || cActTeam == team) && step < passes; step++)
			{
				TeamAction(new TeamCmd(BattleCmd.HERO_ATK, cActTeam, SearchToAct(cActTeam)));
				if (bActive && m_nRound > lastRound)
					WaveEnd(true);
			}
		}

		// A fighting team as the client builds it (BattleWnd's openers): each hero as the battle's message carries
		// it (CHeroData, at its place), none where there is none, on the right side or the left.
		public static CHero[] Team(IEnumerable<CHeroData> heroes, bool left)
		{
			return heroes.Where(h => h != null).Select(h => new CHero(h, TeamIndex(left))).ToArray();
		}

		// A hero given whole, as a battle's message carries it: at the place given (0 to 3: Main_1 to Main_4) with the
		// techs' bonus, its side left to the team; none for an empty place (no unique id) unless it is kept.
		public static CHeroData Carried(DB_HERO_DATA hero, uint[] techs, int place, bool keepEmpty = false)
		{
			return hero.lUniqID != 0 || keepEmpty ? new CHero(hero, _WORKSHOPDATA_.GetTechBonus(techs), place, 0).GetCHeroData : null;
		}
	}
}
