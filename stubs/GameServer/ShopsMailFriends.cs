// Stands in for the game's server: the replies of drawing, the shops, the friends and the message
// board that the client's handlers take under another name than the request's, or that carry what
// the request named (the shop's product type), the player's new hero or the board's messages.
using System;
using System.Collections.Generic;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class ShopsMailFriends
	{
		// The stand-in's one draw pool: a hero draw paid in money (currency 2), drawType 0 (a hero
		// pool that the client shows from the start), no banner picture; the client shows a hero
		// pool only while it has draws left, so each player has PoolLimit of each kind.
		const long PoolID = 1;
		const int PoolPrice = 100;
		const int PoolLimit = 100;
		// The heroes a draw gives: the ones the role window offers.
		static readonly uint[] s_PoolHeroes = { 1001u, 1002u, 1003u };
		static readonly Random s_Random = new Random();
		// Draws made by each player (by login id).
		static readonly Dictionary<long, int> s_Draws = new Dictionary<long, int>();
		// The message board's messages by board type.
		static readonly Dictionary<long, List<DB_MSG_DATA>> s_Boards = new Dictionary<long, List<DB_MSG_DATA>>();
		static int s_NextMsgID = 1;

		// The reply, or null when the request is not one of these.
		public static ProtocolBase Answer(ProtocolBase request, Player player)
		{
			if (player == null)
				return null;
			switch (request.ID)
			{
			case ProtocolID.C2M_GetDrawcardSchedule:
				{
					M2C_GetDrawcardSchedule reply = new M2C_GetDrawcardSchedule();
					reply.drawcardDatas = new DRAWCARD_DATA_EX[] { Pool(player) };
					return reply;
				}
			case ProtocolID.C2M_DrawCardNew:
				{
					M2C_DrawCard reply = new M2C_DrawCard();
					if (player.Money < PoolPrice)
					{
						reply.cResult = (byte)M2C_DrawCard.RESULT.NO_MONEY;
						return reply;
					}
					player.Money -= PoolPrice;
					DB_HERO_DATA hero = new DB_HERO_DATA();
					hero.lUniqID = DateTime.Now.Ticks;
					hero.uXID = s_PoolHeroes[s_Random.Next(s_PoolHeroes.Length)];
					hero.nLevel = 1;
					hero.lAccID = player.LoginID;
					player.Heroes.Add(hero);
					lock (s_Draws)
					{
						int draws;
						s_Draws.TryGetValue(player.LoginID, out draws);
						s_Draws[player.LoginID] = draws + 1;
					}
					reply.dbHeroData = new DB_HERO_DATA[] { hero };
					reply.cResult = (byte)M2C_DrawCard.RESULT.OK;
					reply.dbDrawcardLimit = Pool(player).dbDrawcardLimit;
					return reply;
				}
			case ProtocolID.C2M_GetShopProduct:
				{
					// The product lists stay empty: the stand-in sells nothing.
					M2C_GetShopProduct reply = (M2C_GetShopProduct)Replies.Create(typeof(M2C_GetShopProduct), player);
					reply.ProductType = ((C2M_GetShopProduct)request).ProductType;
					return reply;
				}
			case ProtocolID.C2M_GetMsgDatas:
				return Board(((C2M_GetMsgDatas)request).type, player);
			case ProtocolID.C2M_AddMsgData:
				{
					C2M_AddMsgData req = (C2M_AddMsgData)request;
					DB_MSG_DATA msg = new DB_MSG_DATA();
					msg.type = req.type;
					msg.content = req.content ?? string.Empty;
					msg.playerID = player.LoginID;
					msg.playerName = player.Name;
					msg.logTime = DateTime.Now.Ticks;
					lock (s_Boards)
					{
						msg.msgID = s_NextMsgID++;
						Messages(req.type).Add(msg);
					}
					return Board(req.type, player);
				}
			case ProtocolID.C2M_MsgLike:
				{
					C2M_MsgLike req = (C2M_MsgLike)request;
					lock (s_Boards)
					{
						DB_MSG_DATA msg = Messages(req.type).Find(m => m.msgID == req.msgID);
						if (msg != null)
							msg.likes++;
					}
					return Board(req.type, player);
				}
			case ProtocolID.C2M_FindFriend:
				return Replies.Create(typeof(M2C_GetRandomFriend), player);
			case ProtocolID.C2M_PushAllFriend:
				return Replies.Create(typeof(M2C_PushFriend), player);
			case ProtocolID.C2M_AgreeAllFriend:
				return Replies.Create(typeof(M2C_AgreeFriend), player);
			case ProtocolID.C2M_NoAgreeAllFriend:
				return Replies.Create(typeof(M2C_NoAgreeFriend), player);
			}
			return null;
		}

		static DRAWCARD_DATA_EX Pool(Player player)
		{
			DRAWCARD_DATA_EX pool = new DRAWCARD_DATA_EX();
			DB_DRAWCARDSCHEDULE_DATA schedule = pool.drawcardSchedule;
			schedule.id = PoolID;
			schedule.drawType = 0;
			schedule.lStartTime = DateTime.Now.Ticks - TimeSpan.TicksPerDay;
			schedule.lEndTime = DateTime.Now.Ticks + TimeSpan.TicksPerDay;
			schedule.title = string.Empty;
			schedule.tendrawText = string.Empty;
			schedule.bannerPicId = -1;
			schedule.titlePicId = -1;
			schedule.tendrawPicId = -1;
			schedule.currency = 2;
			schedule.onedrawPrice = PoolPrice;
			schedule.tendrawPrice = PoolPrice * 10;
			schedule.onedrawLimit = PoolLimit;
			schedule.tendrawLimit = PoolLimit;
			pool.dbDrawcardLimit.scheduleID = PoolID;
			lock (s_Draws)
			{
				int draws;
				s_Draws.TryGetValue(player.LoginID, out draws);
				pool.dbDrawcardLimit.onedrawTimes = draws;
			}
			return pool;
		}

		static List<DB_MSG_DATA> Messages(long type)
		{
			List<DB_MSG_DATA> list;
			if (!s_Boards.TryGetValue(type, out list))
				s_Boards[type] = list = new List<DB_MSG_DATA>();
			return list;
		}

		static M2C_UpdateMsgDatas Board(long type, Player player)
		{
			M2C_UpdateMsgDatas reply = (M2C_UpdateMsgDatas)Replies.Create(typeof(M2C_UpdateMsgDatas), player);
			lock (s_Boards)
				reply.msgDatas = Messages(type).ToArray();
			return reply;
		}
	}
}
