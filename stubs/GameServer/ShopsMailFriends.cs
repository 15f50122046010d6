// Stands in for the game's server: the replies of drawing, the shops, mail, the friends and the
// message board that the client's handlers take under another name than the request's, or that
// carry what the request named (the shop's product type, the mail page), the player's new hero, the
// player's mail or the board's messages.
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
		// The heroes a draw gives, in turn by the player's hero count: the ones the role window offers
		// and a recruit that the melting pot can take (no hero of ids 1001 to 1999 can be fed or sold).
		static readonly uint[] s_PoolHeroes = { 1003u, 2150u, 1001u, 1002u };
		// Draws made by each player (by login id).
		static readonly Dictionary<long, int> s_Draws = new Dictionary<long, int>();
		// The message board's messages by board type.
		static readonly Dictionary<long, List<DB_MSG_DATA>> s_Boards = new Dictionary<long, List<DB_MSG_DATA>>();
		static int s_NextMsgID = 1;
		// Each player's received mail (by login id), and the money a mail costs its sender, as the
		// client's mail window states it.
		static readonly Dictionary<long, List<DB_MAIL>> s_Mails = new Dictionary<long, List<DB_MAIL>>();
		static long s_NextMailID = 1;
		const int MailCost = 100;
		// Each player's friend entries (by login id): the other player's login id and its state
		// (DB_FRIEND_DATA.AID_UNACCEPT: asked, FAID_UNACCEPT: asked by the other, FRIEND).
		static readonly Dictionary<long, Dictionary<long, uint>> s_Friends = new Dictionary<long, Dictionary<long, uint>>();

		// The reply, or null when the request is not one of these.
		public static ProtocolBase Answer(ProtocolBase request, Player player, PlayerStore players)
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
					hero.uXID = s_PoolHeroes[player.Heroes.Count % s_PoolHeroes.Length];
					hero.nLevel = 1;
					hero.lAccID = player.LoginID;
					HeroesAndStages.DefaultGear(hero);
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
			case ProtocolID.C2M_SendMail:
				{
					C2M_SendMail req = (C2M_SendMail)request;
					M2C_SendMail reply = new M2C_SendMail();
					Player to = req.lFAid != 0 ? players.Find(req.lFAid) : players.FindByName(req.pRName);
					if (to == null)
						reply.cResult = (byte)M2C_SendMail.Result.F_RNAME;
					else if (player.Money < MailCost)
						reply.cResult = (byte)M2C_SendMail.Result.F_MONEY;
					else
					{
						reply.cResult = (byte)M2C_SendMail.Result.SUCCESS;
						player.Money -= MailCost;
						DB_MAIL mail = new DB_MAIL();
						mail.pTitle = req.pTitle ?? string.Empty;
						mail.pContent = req.pContent ?? string.Empty;
						mail.pSName = player.Name;
						mail.sSName = player.Name;
						mail.pRName = to.Name;
						mail.lSAid = player.LoginID;
						mail.lRAid = to.LoginID;
						mail.lCTime = DateTime.Now.Ticks;
						lock (s_Mails)
						{
							mail.lID = s_NextMailID++;
							Mails(to.LoginID).Add(mail);
						}
					}
					reply.aAccResData = HeroesAndStages.AccResData(player);
					return reply;
				}
			case ProtocolID.C2M_LoadMailList:
				{
					C2M_LoadMailList req = (C2M_LoadMailList)request;
					M2C_LoadMailList reply = new M2C_LoadMailList();
					reply.bUnReadOnly = req.bUnReadOnly;
					reply.nPage = Math.Max(1, req.nPage);
					List<DB_MAIL_TITLE> titles = new List<DB_MAIL_TITLE>();
					lock (s_Mails)
					{
						foreach (DB_MAIL mail in Mails(player.LoginID))
						{
							if (req.bUnReadOnly && mail.bIsRead)
								continue;
							DB_MAIL_TITLE title = new DB_MAIL_TITLE();
							title.pTitle = mail.pTitle;
							title.pSName = mail.pSName;
							title.pRName = mail.pRName;
							title.cType = mail.cType;
							title.lID = mail.lID;
							title.lSAid = mail.lSAid;
							title.lRAid = mail.lRAid;
							title.lCTime = mail.lCTime;
							title.bIsRead = mail.bIsRead;
							titles.Add(title);
						}
					}
					reply.nTotalCnt = titles.Count;
					// The client pages the list itself from the whole list it is given.
					reply.DBMailList = titles.ToArray();
					return reply;
				}
			case ProtocolID.C2M_LoadMailData:
				{
					M2C_LoadMailData reply = new M2C_LoadMailData();
					lock (s_Mails)
					{
						DB_MAIL mail = Mails(player.LoginID).Find(m => m.lID == ((C2M_LoadMailData)request).lID);
						if (mail != null)
							mail.bIsRead = true;
						reply.aMail = mail ?? new DB_MAIL();
					}
					return reply;
				}
			case ProtocolID.C2M_FindFriend:
				{
					// The players whose name holds the text, listed in the friend window.
					M2C_GetRandomFriend reply = new M2C_GetRandomFriend();
					string text = ((C2M_FindFriend)request).sInput ?? string.Empty;
					List<CLIENT_FRIEND_DATA> found = new List<CLIENT_FRIEND_DATA>();
					foreach (Player other in players.All())
					{
						if (other != player && other.Name.Length > 0 && other.Name.Contains(text))
							found.Add(FriendData(player, other, DB_FRIEND_DATA.RANDOM));
					}
					reply.RandomFriends = found.ToArray();
					return reply;
				}
			case ProtocolID.C2M_AddNewFriend:
				{
					// The client's invite id is the login id.
					long id = ((C2M_AddNewFriend)request).lInviteID;
					M2C_AddNewFriend reply = new M2C_AddNewFriend();
					Player other = players.Find(id);
					lock (s_Friends)
					{
						uint state;
						if (other == null || other == player)
							reply.cResult = (byte)M2C_AddNewFriend.RESULT.FIND_NO;
						else if (Friends(player.LoginID).TryGetValue(id, out state))
							reply.cResult = (byte)(state == DB_FRIEND_DATA.FRIEND ? M2C_AddNewFriend.RESULT.IS_FRIEND : M2C_AddNewFriend.RESULT.IS_READY);
						else
						{
							Friends(player.LoginID)[id] = DB_FRIEND_DATA.AID_UNACCEPT;
							Friends(id)[player.LoginID] = DB_FRIEND_DATA.FAID_UNACCEPT;
							reply.cResult = (byte)M2C_AddNewFriend.RESULT.OK;
						}
					}
					reply.FriendDatas = FriendDatas(player, players);
					return reply;
				}
			case ProtocolID.C2M_AgreeFriend:
				{
					long id = ((C2M_AgreeFriend)request).lInviteID;
					M2C_AgreeFriend reply = new M2C_AgreeFriend();
					lock (s_Friends)
					{
						uint state;
						if (!Friends(player.LoginID).TryGetValue(id, out state) || state == DB_FRIEND_DATA.AID_UNACCEPT)
							reply.cResult = (byte)M2C_AgreeFriend.RESULT.NO_INVITE;
						else if (state == DB_FRIEND_DATA.FRIEND)
							reply.cResult = (byte)M2C_AgreeFriend.RESULT.IS_READY;
						else
						{
							Friends(player.LoginID)[id] = DB_FRIEND_DATA.FRIEND;
							Friends(id)[player.LoginID] = DB_FRIEND_DATA.FRIEND;
							reply.cResult = (byte)M2C_AgreeFriend.RESULT.OK;
						}
					}
					reply.FriendData = FriendDatas(player, players);
					return reply;
				}
			case ProtocolID.C2M_AgreeAllFriend:
			case ProtocolID.C2M_NoAgreeAllFriend:
				{
					// Every request the player was sent is agreed to, or turned down.
					bool agree = request.ID == ProtocolID.C2M_AgreeAllFriend;
					lock (s_Friends)
					{
						Dictionary<long, uint> mine = Friends(player.LoginID);
						foreach (long id in new List<long>(mine.Keys))
						{
							if (mine[id] != DB_FRIEND_DATA.FAID_UNACCEPT)
								continue;
							if (agree)
							{
								mine[id] = DB_FRIEND_DATA.FRIEND;
								Friends(id)[player.LoginID] = DB_FRIEND_DATA.FRIEND;
							}
							else
							{
								mine.Remove(id);
								Friends(id).Remove(player.LoginID);
							}
						}
					}
					if (agree)
					{
						M2C_AgreeFriend reply = new M2C_AgreeFriend();
						reply.FriendData = FriendDatas(player, players);
						return reply;
					}
					M2C_NoAgreeFriend noReply = new M2C_NoAgreeFriend();
					noReply.FriendData = FriendDatas(player, players);
					return noReply;
				}
			case ProtocolID.C2M_PushAllFriend:
				return Replies.Create(typeof(M2C_PushFriend), player);
			}
			return null;
		}

		// What the server sends on its own after a reply: once the main screen is up (its first
		// request, which every player's main screen sends), the player's shop flags (its random shop
		// closed: no close time yet).
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			if (player == null || request.ID != ProtocolID.C2M_GetPvPAndPvEData)
				yield break;
			M2C_GetShopFlag flags = new M2C_GetShopFlag();
			flags.DbShopFlag = new DB_SHOP_FLAG();
			flags.DbShopFlag.lAccID = player.LoginID;
			yield return flags;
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

		static Dictionary<long, uint> Friends(long loginID)
		{
			Dictionary<long, uint> list;
			if (!s_Friends.TryGetValue(loginID, out list))
				s_Friends[loginID] = list = new Dictionary<long, uint>();
			return list;
		}

		// The player's friend list as the client takes it: each other player with its state, name,
		// level and first hero.
		static CLIENT_FRIEND_DATA[] FriendDatas(Player player, PlayerStore players)
		{
			List<CLIENT_FRIEND_DATA> list = new List<CLIENT_FRIEND_DATA>();
			lock (s_Friends)
			{
				foreach (KeyValuePair<long, uint> entry in Friends(player.LoginID))
				{
					Player other = players.Find(entry.Key);
					if (other != null)
						list.Add(FriendData(player, other, entry.Value));
				}
			}
			return list.ToArray();
		}

		static CLIENT_FRIEND_DATA FriendData(Player player, Player other, uint state)
		{
			CLIENT_FRIEND_DATA data = new CLIENT_FRIEND_DATA();
			data.dbFriendData.lAid = player.LoginID;
			data.dbFriendData.lFAid = other.LoginID;
			data.dbFriendData.uStatus = state;
			data.pFriendName = other.Name;
			data.pMsg = other.Message;
			data.nFriendLevel = other.Level;
			if (other.Heroes.Count > 0)
				data.friendDbHeroData = other.Heroes[0];
			return data;
		}

		static List<DB_MAIL> Mails(long loginID)
		{
			List<DB_MAIL> list;
			if (!s_Mails.TryGetValue(loginID, out list))
				s_Mails[loginID] = list = new List<DB_MAIL>();
			return list;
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
