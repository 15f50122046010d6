// Stands in for the game's server: the guild survival (PvE) that the map's SURVIVAL point opens. A
// run climbs 15 waves, each defended by another player's party; a won wave opens its chest (items
// and PvE points), the heroes keep the hp they have left (DB_HERO_DATA.iPvE_HP, -1 for full, 0 for
// fallen) from wave to wave, a guild member's main hero can be hired for the run, and a reset
// (a few a day) starts it again with every hero whole.
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class GuildSurvival
	{
		// The waves of a run, the resets a day, the PvE points a chest gives a wave. A rebirth (special
		// product 9201) and a change of defender (9203 to 9216) cost their special product's price.
		const int Waves = 15;
		const int DailyResets = 3;
		const int ChestBonus = 10;

		// A player's run: its data as the client holds it, the hired hero and the heroes of the fight
		// under way.
		public class Run
		{
			public PVE_DATA Data = new PVE_DATA();
			public DB_HERO_DATA Hired;
			public DB_HERO_DATA[] Fighting = new DB_HERO_DATA[0];
			// The other player whose party defends the wave (the defender changes move it on).
			public int DefenderTurn;
		}

		static readonly Random s_Random = new Random();

		public static ProtocolBase Answer(ProtocolBase request, Player player, PlayerStore players)
		{
			if (player == null)
				return null;
			switch (request.ID)
			{
			case ProtocolID.C2M_PvEData:
				{
					M2C_PvEData reply = new M2C_PvEData();
					reply.iResult = player.Level < 30 ? 2 : 0;
					reply.cMyPvEData = RunOf(player, players).Data;
					return reply;
				}
			case ProtocolID.C2M_PvEReset:
				{
					Run run = RunOf(player, players);
					M2C_PvEReset reply = new M2C_PvEReset();
					reply.iResult = run.Data.iResetCount > 0 ? 0 : 2;
					if (reply.iResult == 0)
					{
						int resets = run.Data.iResetCount - 1, points = run.Data.iPvEPoint;
						player.Survival = null;
						run = RunOf(player, players);
						run.Data.iResetCount = resets;
						run.Data.iPvEPoint = points;
						player.Heroes.ForEach(h => { h.iPvE_HP = -1; h.iPvE_SP = 0; });
					}
					reply.cMyPvEData = run.Data;
					reply.cHeroDats = player.Heroes.ToArray();
					return reply;
				}
			case ProtocolID.C2M_PvERebirth:
				{
					// The fallen heroes stand up whole for PvE points.
					Run run = RunOf(player, players);
					M2C_PvERebirth reply = new M2C_PvERebirth();
					reply.iResult = run.Data.iPvEPoint < HeroesAndStages.SpecialPrice(9201) ? 2 : 0;
					if (reply.iResult == 0)
					{
						run.Data.iPvEPoint -= HeroesAndStages.SpecialPrice(9201);
						player.Heroes.FindAll(h => h.iPvE_HP == 0).ForEach(h => h.iPvE_HP = -1);
					}
					reply.cMyPvEData = run.Data;
					reply.cHeroDats = player.Heroes.ToArray();
					return reply;
				}
			case ProtocolID.C2M_PvECreateBattle:
				return CreateBattle((C2M_PvECreateBattle)request, player, players);
			case ProtocolID.C2M_PvEVerifyBattle:
				{
					// A won wave falls, its chest waits; a lost fight leaves the heroes who fought it fallen.
					C2M_PvEVerifyBattle req = (C2M_PvEVerifyBattle)request;
					Run run = RunOf(player, players);
					M2C_PvEVerifyBattle reply = new M2C_PvEVerifyBattle();
					reply.bWin = req.bWin && run.Fighting.Length > 0;
					if (reply.bWin)
					{
						run.Data.iWave++;
						SetDefenders(run, player, players);
					}
					else
						Array.ForEach(run.Fighting, h => h.iPvE_HP = 0);
					run.Fighting = new DB_HERO_DATA[0];
					reply.cHeroDatas = player.Heroes.ToArray();
					GameServer.Log("map", "PvE " + player.Name + ": " + (reply.bWin ? "won" : "lost") + ", wave " + run.Data.iWave);
					return reply;
				}
			case ProtocolID.C2M_PvEChangeDef:
				{
					// Another player's party defends the wave, paid in money or points.
					Run run = RunOf(player, players);
					bool money = ((C2M_PvEChangeDef)request).bType == 0;
					M2C_PvEChangeDef reply = new M2C_PvEChangeDef();
					// Each pair of waves has its price in money (9203 on) and in points (9210 on), as PvEWnd shows it.
					int pair = Math.Min((run.Data.iWave - 1) / 2, 6);
					int price = HeroesAndStages.SpecialPrice((uint)((money ? 9203 : 9210) + pair));
					reply.iResult = run.Data.iWave > Waves ? 1 : money && player.Money < price ? 2 : !money && player.FreePoints < price ? 4 : 0;
					if (reply.iResult == 0)
					{
						if (money)
							player.Money -= price;
						else
							player.FreePoints -= price;
						run.DefenderTurn++;
						SetDefenders(run, player, players);
					}
					reply.cMyPvEData = run.Data;
					reply.aAccResData = HeroesAndStages.AccResData(player);
					return reply;
				}
			case ProtocolID.C2M_PvELoadGuildMember:
				{
					// The player's guild members (the player among them); none without a guild.
					M2C_PvELoadGuildMember reply = new M2C_PvELoadGuildMember();
					reply.cMemberObjs = GuildsAndEvents.GuildMembers(player, players);
					reply.iResult = RunOf(player, players).Hired != null ? 2 : 0;
					return reply;
				}
			case ProtocolID.C2M_PvEEmploymentFriend:
				{
					// A guild member's main hero joins the run for its commission in money (the hero table
					// gives its rank).
					C2M_PvEEmploymentFriend req = (C2M_PvEEmploymentFriend)request;
					Run run = RunOf(player, players);
					MemberObj member = Array.Find(GuildsAndEvents.GuildMembers(player, players), m => m.lAid == req.lInviteID && m.lAid != player.LoginID);
					_HERODATA_ hero = member != null ? _GAMEDATA_<uint, _HERODATA_>.GetData(member.mainHeroDBData.uXID) : null;
					int commission = hero != null ? hero.GetCommission(member.mainHeroDBData) : 0;
					M2C_PvEEmploymentFriend reply = new M2C_PvEEmploymentFriend();
					reply.iResult = hero == null || run.Hired != null || player.Money < commission ? 1 : 0;
					if (reply.iResult == 0)
					{
						// The hirer's money goes to the member, whose commission it is.
						player.Money -= commission;
						GuildsAndEvents.AddCommission(players.Find(member.lAid), commission);
						run.Hired = PvPAndRankings.Copy(member.mainHeroDBData);
						run.Hired.iPvE_HP = -1;
						run.Data.cFriendHeroData = run.Hired.ToString();
					}
					reply.cMyPvEData = run.Data;
					reply.aAccResData = HeroesAndStages.AccResData(player);
					return reply;
				}
			case ProtocolID.C2M_PvEGetChest:
				{
					// The chest of the wave just won: a potion, a rank stone every third wave, and PvE points.
					C2M_PvEGetChest req = (C2M_PvEGetChest)request;
					Run run = RunOf(player, players);
					M2C_PvEGetChest reply = new M2C_PvEGetChest();
					reply.iResult = req.iChest < run.Data.iChest ? 2 : req.iChest != run.Data.iChest || run.Data.iWave != req.iChest + 2 ? 3 : 0;
					if (reply.iResult == 0)
					{
						run.Data.iChest++;
						reply.aItemArray = (req.iChest + 1) % 3 == 0 ? new uint[] { 6001, 6002 } : new uint[] { 6001 };
						foreach (uint item in reply.aItemArray)
							HeroesAndStages.GiveItem(player, item, 1);
						reply.iBonus = ChestBonus * (req.iChest + 1);
						run.Data.iPvEPoint += reply.iBonus;
						reply.cUpdateItem = player.Items.ToArray();
					}
					reply.cMyPvEData = run.Data;
					return reply;
				}
			case ProtocolID.C2M_BuyPvEArticle:
				{
					// The PvE shop's goods, paid in PvE points.
					C2M_BuyPvEArticle req = (C2M_BuyPvEArticle)request;
					Run run = RunOf(player, players);
					M2C_BuyPvEArticle reply = new M2C_BuyPvEArticle();
					reply.iResult = ShopsMailFriends.BuyArticle(player, req.iArticleID, req.iCount, (byte)DB_SHOP_ITEM_DATA.Currency.PVEPOINTS, ref run.Data.iPvEPoint);
					reply.cMyPvEData = run.Data;
					return reply;
				}
			}
			return null;
		}

		// The fight against the wave's defenders with the heroes the client placed (its own living
		// ones, or the hired hero), as the client builds it (MainTask.M2C_PvECreateBattle).
		static M2C_PvECreateBattle CreateBattle(C2M_PvECreateBattle req, Player player, PlayerStore players)
		{
			Run run = RunOf(player, players);
			M2C_PvECreateBattle reply = new M2C_PvECreateBattle();
			long[] ids = { req.lHeroiIDFU, req.lHeroiIDBU, req.lHeroiIDFD, req.lHeroiIDBD };
			DB_HERO_DATA[] heroes = ids.Select(id => id == 0 ? new DB_HERO_DATA() : player.Heroes.Find(h => h.lUniqID == id) ?? (run.Hired != null && run.Hired.lUniqID == id ? run.Hired : null)).ToArray();
			if (run.Data.iWave > Waves)
				reply.iResult = 1;
			else if (Array.Exists(heroes, h => h == null || h.lUniqID != 0 && h.iPvE_HP == 0) || Array.TrueForAll(ids, id => id == 0))
				reply.iResult = 2;
			if (reply.iResult != 0)
				return reply;
			run.Fighting = Array.FindAll(heroes, h => h.lUniqID != 0);
			reply.pBattle.nSeed = s_Random.Next(1, int.MaxValue);
			reply.pBattle.cPlayerHeroFU = heroes[0];
			reply.pBattle.cPlayerHeroBU = heroes[1];
			reply.pBattle.cPlayerHeroFD = heroes[2];
			reply.pBattle.cPlayerHeroBD = heroes[3];
			reply.pBattle.cDefenderHeroFU = run.Data.cDefenderHeroFU;
			reply.pBattle.cDefenderHeroBU = run.Data.cDefenderHeroBU;
			reply.pBattle.cDefenderHeroFD = run.Data.cDefenderHeroFD;
			reply.pBattle.cDefenderHeroBD = run.Data.cDefenderHeroBD;
			return reply;
		}

		static Run RunOf(Player player, PlayerStore players)
		{
			if (player.Survival == null)
			{
				player.Survival = new Run();
				player.Survival.Data.laid = player.LoginID;
				player.Survival.Data.iWave = 1;
				player.Survival.Data.iResetCount = DailyResets;
				SetDefenders(player.Survival, player, players);
			}
			return player.Survival;
		}

		// The wave's defenders: the party of another player with heroes (the player's own when alone),
		// taken in turn, whole.
		static void SetDefenders(Run run, Player player, PlayerStore players)
		{
			List<Player> others = players.All().FindAll(p => p != player && p.Heroes.Count > 0);
			Player defender = others.Count > 0 ? others[(run.Data.iWave - 1 + run.DefenderTurn) % others.Count] : player;
			DB_HERO_DATA[] team = Party(defender);
			run.Data.sDefenderName = defender.Name;
			run.Data.cDefenderHeroFU = team[0];
			run.Data.cDefenderHeroBU = team[1];
			run.Data.cDefenderHeroFD = team[2];
			run.Data.cDefenderHeroBD = team[3];
		}

		// Copies of a player's party heroes at its four places (the main hero alone when the party is
		// empty), each whole, at their full health (iPvE_HP -1).
		static DB_HERO_DATA[] Party(Player player)
		{
			DB_HERO_DATA[] team = PvPAndRankings.PartyCopies(player);
			foreach (DB_HERO_DATA hero in team)
			{
				if (hero.lUniqID != 0)
					hero.iPvE_HP = -1;
			}
			return team;
		}
	}
}
