// Stands in for the game's server: the trial tower's story B and its star rewards (as ChallengeWnd reads
// them), and the activities of acitivity.xml with their points and rewards (as ActivityMapWnd reads them),
// kept with each player's events (GuildsAndEvents' EventPlay).
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	static partial class GuildsAndEvents
	{
		// The reply, or null when the request is not one of these.
		public static ProtocolBase TowerAnswer(ProtocolBase request, Player player)
		{
			if (player == null)
				return null;
			lock (s_Guilds)
			{
				switch (request.ID)
				{
				case ProtocolID.C2M_BuyStoryB:
					{
						// Story B of the tower bought once at its special product's price in points.
						C2M_BuyStoryB req = (C2M_BuyStoryB)request;
						M2C_BuyStoryB reply = new M2C_BuyStoryB();
						DB_CHALLENGE_DATA tower = Tower(player, req.uSPMapID);
						int price = HeroesAndStages.SpecialPrice(STORY_B);
						if (tower.cBuyFlag != 0)
							reply.cResult = (byte)M2C_BuyStoryB.RESULT.ERROR;
						else if (player.FreePoints < price)
							reply.cResult = (byte)M2C_BuyStoryB.RESULT.NOPOINT;
						else
						{
							player.FreePoints -= price;
							tower.cBuyFlag = 1;
						}
						reply.cPointsData = HeroesAndStages.PointsData(player);
						reply.aChallengeData = tower;
						return reply;
					}
				case ProtocolID.C2M_GetChallengeAccItem:
					{
						// A reward of the player's own stars (the tower's type 6 range of special items).
						C2M_GetChallengeAccItem req = (C2M_GetChallengeAccItem)request;
						DB_CHALLENGE_DATA tower;
						byte result = TakeStarReward(player, req.uSpMapID, req.uItemID, false, out tower);
						return new M2C_GetChallengeAccItem { cResult = result, uItemID = req.uItemID, aChallengeData = tower, aAllItems = player.Items.ToArray() };
					}
				case ProtocolID.C2M_GetChallengeAllItem:
					{
						// A reward of every player's stars together (the type 9 range), taken once by each player.
						C2M_GetChallengeAllItem all = (C2M_GetChallengeAllItem)request;
						M2C_GetChallengeAllItem reply = new M2C_GetChallengeAllItem { uItemID = all.uItemID };
						reply.cResult = TakeStarReward(player, all.uSpMapID, all.uItemID, true, out reply.aChallengeData);
						reply.aAllItems = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_GetActivityData:
					{
						// An activity opened from its map point: every activity's switch, the player's points in it
						// and its rank among the players who have points (0 unranked); an unknown one is refused (1).
						C2M_GetActivityData req = (C2M_GetActivityData)request;
						M2C_GetActivityData reply = new M2C_GetActivityData { uActivityID = req.uActivityID, uMapID = req.uMapID, aActivityMapDatas = ActivitySwitches() };
						if (!reply.aActivityMapDatas.Any(a => a.act_id == req.uActivityID))
						{
							reply.iResult = 1;
							return reply;
						}
						reply.cMyAcrivityData = Activity(player, req.uActivityID);
						reply.nRank = Rank(Play(player), Score(C2M_GetRanking.RankingType.ACTIVITY_POINT, req.uActivityID));
						return reply;
					}
				case ProtocolID.C2M_GetActivityPointBox:
					{
						// The activity's box gives the points of its POINT_BONUS row (target1) once a day; 0 when taken.
						C2M_GetActivityPointBox req = (C2M_GetActivityPointBox)request;
						M2C_GetActivityPointBox reply = new M2C_GetActivityPointBox();
						reply.act_id = req.act_id;
						_ACTIVITYDATA_ box = ActivityRow(req.act_id, _ACTIVITYDATA_.Type.POINT_BONUS);
						EventPlay play = Play(player);
						DateTime taken;
						if (box == null || (play.ActivityBoxes.TryGetValue(req.act_id, out taken) && taken == DateTime.Today))
							return reply;
						play.ActivityBoxes[req.act_id] = DateTime.Today;
						DB_ACTIVITY_DATA mine = reply.cActivityData = Activity(player, req.act_id);
						reply.iGetPoint = box.iTargets[0];
						mine.points += reply.iGetPoint;
						mine.totalpoints += reply.iGetPoint;
						return reply;
					}
				case ProtocolID.C2M_GetActivityAccItem:
					{
						// A tier of the activity's INTEGRAL_BONUS row taken once its points are reached (bit of the
						// tier in the record's flag): the items of its special item, one each.
						C2M_GetActivityAccItem req = (C2M_GetActivityAccItem)request;
						M2C_GetActivityAccItem reply = new M2C_GetActivityAccItem { act_id = req.act_id };
						_ACTIVITYDATA_ tiers = ActivityRow(req.act_id, _ACTIVITYDATA_.Type.INTEGRAL_BONUS);
						_SPECIALITEMDATA_ reward = tiers == null || req.want_id < 0 || req.want_id >= tiers.iBonus.Length ? null : Box((uint)tiers.iBonus[req.want_id]);
						DB_ACTIVITY_DATA mine = Play(player).Activities.ContainsKey(req.act_id) ? Activity(player, req.act_id) : null;
						if (reward == null)
							reply.bResult = 2;
						else if (mine == null)
							reply.bResult = 3;
						else if ((mine.flag & (1L << req.want_id)) != 0)
							reply.bResult = 4;
						else if (mine.points < tiers.iTargets[req.want_id])
							reply.bResult = 1;
						else
						{
							mine.flag |= 1L << req.want_id;
							reply.itemID = GiveBox(player, (uint)tiers.iBonus[req.want_id]);
							reply.cActivityData = mine;
							reply.aAllItems = player.Items.ToArray();
						}
						return reply;
					}
				case ProtocolID.C2M_LoadSPArea:
					// The special areas open now.
					return new M2C_LoadSPArea { aSPMapDatas = SpecialAreas() };
				case ProtocolID.C2M_GetOneSPArea:
					{
						// One special area (QuestWnd.GetOneSPArea), or NOT_SP_MAP with a blank record for another.
						C2M_GetOneSPArea req = (C2M_GetOneSPArea)request;
						M2C_GetOneSPArea reply = new M2C_GetOneSPArea();
						reply.aSPMapData = SpecialAreas().FirstOrDefault(a => a.uID == req.areaID) ?? new DB_SPMAP_DATA();
						reply.result = (byte)(reply.aSPMapData.uID == 0 ? M2C_GetOneSPArea.RESULT.NOT_SP_MAP : M2C_GetOneSPArea.RESULT.IS_SP_MAP);
						return reply;
					}
				}
			}
			return null;
		}

		// The EVENT areas of area.xml (by area id, as MapWnd2.OnM2C_LoadSPArea finds them), open every day of the
		// week with no end.
		static DB_SPMAP_DATA[] SpecialAreas()
		{
			return _AREADATA_.GetDataList().Where(r => r.type == _AREADATA_.Type.EVENT)
				.Select(r => new DB_SPMAP_DATA { uID = r.id, uMapID = r.id, uFlag = 0x7F, lCloseTime = TimeSpan.TicksPerDay, pDesc = r.pComment }).ToArray();
		}

		// The activities of acitivity.xml, each open (cSwitch 1) with its pictures by its id, as the map's
		// CAMPAIGN point and ActivityMapWnd find them.
		static DB_ACTIVITYSWITCH_DATA[] ActivitySwitches()
		{
			return _ACTIVITYDATA_.GetDataList().Select(r => r.uActID).Distinct()
				.Select(id => new DB_ACTIVITYSWITCH_DATA { act_id = id, cSwitch = 1, pic_id = (int)id, big_pic_id = (int)id }).ToArray();
		}

		// Sent with the events' data (GuildsAndEvents.After): the activities that the map shows.
		static M2C_LoadActivityMap ActivityMap()
		{
			return new M2C_LoadActivityMap { aActivityMapDatas = ActivitySwitches() };
		}

		// The row of an activity of that type.
		static _ACTIVITYDATA_ ActivityRow(uint actID, _ACTIVITYDATA_.Type type)
		{
			return _ACTIVITYDATA_.GetDataList().FirstOrDefault(r => r.uActID == actID && r.eType == type);
		}

		// The player's record of an activity: its points, all it gathered and the tiers it took.
		static DB_ACTIVITY_DATA Activity(Player player, uint actID)
		{
			EventPlay play = Play(player);
			if (!play.Activities.ContainsKey(actID))
				play.Activities[actID] = new DB_ACTIVITY_DATA { acc_id = player.LoginID };
			return play.Activities[actID];
		}

		// A won activity stage's points, on its first win (HeroesAndStages): the map row's, raised by the recommended
		// heroes of the team and by the helper's hero (CalculationsData.GetActivityPoint), added to the player's
		// record of the activity; 0 for a stage of no activity.
		public static int StagePoints(Player player, _MAPDATA_ stage)
		{
			if (stage.nActivityNum == 0)
				return 0;
			List<uint> team = player.StageHeroes.Select(h => h.uXid).ToList();
			team.Remove(player.StageSupport);
			int points = CalculationsData.GetActivityPoint(stage.nActivityNum, team.ToArray(), player.StageSupport, stage.id);
			lock (s_Guilds)
			{
				DB_ACTIVITY_DATA mine = Activity(player, stage.nActivityNum);
				mine.points += points;
				mine.totalpoints += points;
			}
			GameServer.Log("map", player.Name + " gets " + points + " points of activity " + stage.nActivityNum + " for stage " + stage.id);
			return points;
		}

		// The bits of a tower map's nConditionFlag that ChallengeWnd reads: cleared (2^1), and the stars of its
		// three conditions (2^2, 2^4, 2^8).
		const int TOWER_CLEARED = 2;
		static readonly int[] s_TowerStars = { 4, 16, 256 };
		const uint STORY_B = 9604;	// the special product that story B is bought with

		// The player's record of a tower: its story B bought, its star rewards taken.
		static DB_CHALLENGE_DATA Tower(Player player, uint spMapID)
		{
			EventPlay play = Play(player);
			if (play.Tower == null || play.Tower.uSpMapID != spMapID)
				play.Tower = new DB_CHALLENGE_DATA { lAid = player.LoginID, uSpMapID = spMapID };
			return play.Tower;
		}

		// The stars of the tower's maps a player cleared.
		static int Stars(EventPlay play, uint spMapID)
		{
			return play.Challenges.Values.Where(c => c.uSpMapID == spMapID).Sum(c => s_TowerStars.Count(s => (c.nConditionFlag & s) != 0));
		}

		// Gives a star reward of the tower (challenge.xml's range of type 6 for the player's own stars, 9 for every
		// player's): a special item named by the stars it needs, whose claim is the bit of its place in the range;
		// one of each item it holds. The result code as both replies name it.
		static byte TakeStarReward(Player player, uint spMapID, uint itemID, bool everyone, out DB_CHALLENGE_DATA tower)
		{
			tower = Tower(player, spMapID);
			_CHALLENGEDATA_ range = _CHALLENGEDATA_.GetDataList().FirstOrDefault(r => r.uSPMapID == spMapID && r.cType == (everyone ? 9 : 6));
			_SPECIALITEMDATA_ reward = Box(itemID);
			if (range == null || reward == null || itemID < range.uOutpost[0] || itemID > range.uOutpost[1])
				return (byte)M2C_GetChallengeAccItem.RESULT.DATA_ERROR;
			uint bit = 1u << (int)(itemID - range.uOutpost[0]);
			int stars = everyone ? s_Events.Values.Sum(p => Stars(p, spMapID)) : Stars(Play(player), spMapID);
			if (((everyone ? tower.uAllStarGetflag : tower.uGetflag) & bit) != 0)
				return (byte)M2C_GetChallengeAccItem.RESULT.ISGET;
			if (stars < Reach(reward))
				return (byte)M2C_GetChallengeAccItem.RESULT.NOPOINT;
			if (everyone)
				tower.uAllStarGetflag |= bit;
			else
				tower.uGetflag |= bit;
			GiveBox(player, itemID);
			return (byte)M2C_GetChallengeAccItem.RESULT.SUCCESS;
		}

		// The won tower map's cleared bit and the stars of the conditions its battle met, replayed from the
		// commands the client sent as ChallengeWnd's battle played them (BattleWnd.OpenChallengeBattle).
		static int TowerFlags(CHALLENGE_CREATE_BATTLE fight, TeamCmdVerify[] commands)
		{
			if (fight == null)
				return TOWER_CLEARED;
			CHero[] heroes = Heroes(fight.cPlayerHeros, fight.uPlayerTechDataIDs);
			BattleCalc battle = new BattleCalc();
			int flags = TOWER_CLEARED;
			if (battle.StartChallengeBattle(fight.nSeed, fight.aChallengeMapData, heroes))
			{
				Replay(battle, commands);
				bool[] met = { BattleCalc.m_ChallengeCondition1, BattleCalc.m_ChallengeCondition2, BattleCalc.m_ChallengeCondition3 };
				for (int i = 0; i < met.Length; i++)
					flags |= met[i] ? s_TowerStars[i] : 0;
			}
			BattleCalc.ReSetSpecialSkill();
			return flags;
		}
	}
}
