// Stands in for the game's server: drawing from the draw pools, the shops' goods and purchases, the
// mail with its attachments, the gift box, the daily and weekly gifts, the friends, the invite codes
// and the message board, from the player state it keeps (money, points, charms, items, heroes) and
// the setting pack's tables; and what it sends a player on its own for what another player did.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class ShopsMailFriends
	{
		// A draw pool: the kind of draw that the client tells by drawType (CalculationsData.WhatToDraw:
		// 0 to 12 draw heroes, 13 to 17 items, 18 to 22 a special pool's box of heroes), its prices in its
		// currency (SVR_DEFINE.CURRENCY_TYPE: 1 gems, 2 money) and what it gives.
		class Pool
		{
			public long ID;
			public byte DrawType;
			public int OnePrice;
			public int TenPrice;
			// Its title: the string of what it gives.
			public uint Title;
			public uint[] Heroes;
			public uint[] Items;
			// A special pool's box: how many of each of its heroes it holds.
			public int[] Counts;
			public byte Currency = 2;
		}

		// The hero pool (drawType 0, the one the client shows from the start) gives the heroes the role
		// window offers and a recruit that the melting pot can take (no hero of ids 1001 to 1999 can be
		// fed or sold); the item pool gives items of the item table. Draws are not limited (-1). The
		// special pool (first, so that the window opens on it) is a box of fourteen heroes, priced in gems
		// so that a new player's can empty it; each player draws from a box of its own (its counts are
		// sent by account), and the log of who drew which hero is one for all.
		static readonly Pool[] s_Pools =
		{
			new Pool { ID = 3, DrawType = 18, OnePrice = 3, TenPrice = 25, Currency = 1, Title = 118, Heroes = new uint[] { 1001, 1002, 1101, 1102 }, Counts = new int[] { 4, 4, 3, 3 } },
			new Pool { ID = 1, DrawType = 0, OnePrice = 100, TenPrice = 500, Title = 118, Heroes = new uint[] { 1003, 2150, 1001, 1002 } },
			new Pool { ID = 2, DrawType = 13, OnePrice = 50, TenPrice = 250, Title = 1317, Items = new uint[] { 6001, 6002, 1014 } },
		};
		// What each player has drawn from the special pool's box, by hero; the last draws from it, newest first.
		static Dictionary<Player, Dictionary<uint, int>> s_BoxDrawn { get { return PlayerStore.Kept("ShopsMailFriends.BoxDrawn", () => new Dictionary<Player, Dictionary<uint, int>>()); } }
		static List<DrawCardLog> s_BoxLog { get { return PlayerStore.Kept("ShopsMailFriends.BoxLog", () => new List<DrawCardLog>()); } }
		const int BoxLogLength = 10;
		static ref long s_NextUniqID { get { return ref PlayerStore.Kept("ShopsMailFriends.NextUniqID", () => new Held<long> { Value = DateTime.Now.Ticks }).Value; } }

		// A shop's goods: the point shop's (product type 1) priced in points, the charm shop's (2) in
		// charms; a charm shop hero (cShopProductType 2) is a special item that holds the hero.
		static readonly DB_SHOP_ITEM_DATA[] s_Goods =
		{
			Goods(501, 1, 1, 6001, "Potion", 10),
			Goods(502, 1, 1, 6002, "Rank Stone", 30),
			Goods(503, 1, 1, 1014, "Revive Stone", 500),
			Goods(504, 1, 1, FriendGift, "Link Gift", 10),
			Goods(505, 1, 1, BigFriendGift, "Big Link Gift", 40),
			Goods(506, 1, 1, 1019, "Mission Ticket", 30),
			Goods(511, 2, 2, 601, "Belis", 300),
			Goods(512, 2, 1, 6001, "Potion", 20),
			Goods(9013, 7, 1, SignTicket, "Sign Ticket", 50),
			// The PvP shop's (3) in PvP points, the random shop's (4), the PvE shop's (6) in PvE points, the
			// casino's (9) in casino coins, items of the item table; the equipment buff draw's five groups (8)
			// in recycling points, each giving its group's draw.
			Goods(521, 3, 1, 6001, "Potion", 5), Goods(522, 3, 1, 6002, "Rank Stone", 20),
			Goods(551, 4, 1, 6002, "Rank Stone", 20), Goods(552, 4, 1, 1003, "Fish Oil", 60),
			Goods(531, 6, 1, 6001, "Potion", 5), Goods(532, 6, 1, 1014, "Revive Stone", 30),
			Goods(541, 9, 1, 301, "Flame Blade", 200), Goods(542, 9, 1, 303, "Flame Mail", 200),
			Goods(561, 8, 8, 1, "Buff Draw 1", 10), Goods(562, 8, 8, 2, "Buff Draw 2", 20), Goods(563, 8, 8, 3, "Buff Draw 3", 30),
			Goods(564, 8, 8, 4, "Buff Draw 4", 40), Goods(565, 8, 8, 5, "Buff Draw 5", 50),
			// The same draws in the point shop (its list leaves type 8 out; the draw window reads their prices).
			Goods(566, 1, 8, 1, "Buff Draw 1", 10), Goods(567, 1, 8, 2, "Buff Draw 2", 20), Goods(568, 1, 8, 3, "Buff Draw 3", 30),
			Goods(569, 1, 8, 4, "Buff Draw 4", 40), Goods(570, 1, 8, 5, "Buff Draw 5", 50),
		};
		// The daily gift's sign ticket (a special product bought with points) signs in for a missed day.
		const uint SignTicket = 253;
		// The gift table of the month: specialitem 80000011 for January to 80000022.
		static uint DailyGiftTable { get { return (uint)(80000011 + DateTime.Today.Month - 1); } }
		// What each player bought (by product id), for the shops' limits.
		static Dictionary<Player, Dictionary<uint, int>> s_Bought { get { return PlayerStore.Kept("ShopsMailFriends.Bought", () => new Dictionary<Player, Dictionary<uint, int>>()); } }

		// The message board's messages by board type.
		static Dictionary<long, List<DB_MSG_DATA>> s_Boards { get { return PlayerStore.Kept("ShopsMailFriends.Boards", () => new Dictionary<long, List<DB_MSG_DATA>>()); } }
		static ref int s_NextMsgID { get { return ref PlayerStore.Kept("ShopsMailFriends.NextMsgID", () => new Held<int> { Value = 1 }).Value; } }
		// The messages each player liked (by msgID): a like counts once, and the board's likeList shows them liked.
		static Dictionary<Player, HashSet<int>> s_Liked { get { return PlayerStore.Kept("ShopsMailFriends.Liked", () => new Dictionary<Player, HashSet<int>>()); } }
		// Each player's received mail, and the money a mail costs its sender, as the
		// client's mail window states it. A new player finds two mails from the game (cType 1) with
		// money, points and an item attached.
		static Dictionary<Player, List<DB_MAIL>> s_Mails { get { return PlayerStore.Kept("ShopsMailFriends.Mails", () => new Dictionary<Player, List<DB_MAIL>>()); } }
		static ref long s_NextMailID { get { return ref PlayerStore.Kept("ShopsMailFriends.NextMailID", () => new Held<long> { Value = 1 }).Value; } }
		const int MailCost = 100;
		// Each player's gift box; a new player finds two gifts in it. The window shows ten a page.
		const int GiftBoxPage = 10;
		static Dictionary<Player, List<DB_GIFTBOX_DATA>> s_GiftBoxes { get { return PlayerStore.Kept("ShopsMailFriends.GiftBoxes", () => new Dictionary<Player, List<DB_GIFTBOX_DATA>>()); } }
		// Each player's friend entries: the other player and its state (DB_FRIEND_DATA.AID_UNACCEPT:
		// asked, FAID_UNACCEPT: asked by the other, FRIEND).
		static Dictionary<Player, Dictionary<Player, uint>> s_Friends { get { return PlayerStore.Kept("ShopsMailFriends.Friends", () => new Dictionary<Player, Dictionary<Player, uint>>()); } }
		// The friend gifts that a friend ticket spends (normal and big), and the points a share gives.
		const uint FriendGift = 2001;
		const uint BigFriendGift = 2002;
		const int ShareGiftPoints = 10;
		// The quests' finish type that entering another player's invite code counts for
		// (_QUESTDATA_.FinType.INVITEE_TIMES, the invite quest's), and who entered whose code.
		const byte InviteeTimes = 17;
		static Dictionary<Player, Player> s_Invited { get { return PlayerStore.Kept("ShopsMailFriends.Invited", () => new Dictionary<Player, Player>()); } }
		// What the server sends a player on its own, for what another player did.
		static Dictionary<Player, List<ProtocolBase>> s_Pushes { get { return PlayerStore.Kept("ShopsMailFriends.Pushes", () => new Dictionary<Player, List<ProtocolBase>>()); } }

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
					reply.drawcardDatas = Array.ConvertAll(s_Pools, pool => PoolData(pool, player));
					return reply;
				}
			case ProtocolID.C2M_DrawCardNew:
			case ProtocolID.C2M_DrawItem:
				{
					bool items = request.ID == ProtocolID.C2M_DrawItem;
					byte type = items ? ((C2M_DrawItem)request).cType : ((C2M_DrawCardNew)request).cType;
					bool ten = items ? ((C2M_DrawItem)request).bTenDraw : ((C2M_DrawCardNew)request).bTenDraw;
					Pool pool = Array.Find(s_Pools, p => p.DrawType == type && (p.Items != null) == items);
					int price = pool == null ? 0 : ten ? pool.TenPrice : pool.OnePrice;
					// The first single draw of the hero pool is free, as the client sends it until the
					// server marks the free draw taken (FIRST_DRAW_CARD, sent with the player's data).
					if (!ten && type == 0 && (player.Flag & (long)PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD) == 0)
					{
						price = 0;
						player.Flag |= (long)PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD;
					}
					// A refusal is answered as the client reads one for either kind (M2C_DrawCard's result); a
					// special pool's box gives no more than what is left of it.
					bool gems = pool != null && pool.Currency == 1;
					bool emptied = pool != null && pool.Counts != null && BoxLeft(pool, player) < (ten ? 10 : 1);
					if (pool == null || emptied || (gems ? player.FreePoints : player.Money) < price)
					{
						M2C_DrawCard refused = new M2C_DrawCard();
						refused.cResult = (byte)(pool == null ? M2C_DrawCard.RESULT.DATA_ERROR : emptied ? M2C_DrawCard.RESULT.DRAW_LIMIT
							: gems ? M2C_DrawCard.RESULT.NO_POINT : M2C_DrawCard.RESULT.NO_MONEY);
						return refused;
					}
					if (gems)
						player.FreePoints -= price;
					else
						player.Money -= price;
					// What is drawn goes in turn through the pool: heroes by the player's hero count.
					DB_DRAWCARDLIMIT_DATA limit = new DB_DRAWCARDLIMIT_DATA();
					limit.scheduleID = pool.ID;
					if (items)
					{
						M2C_DrawItem itemReply = new M2C_DrawItem();
						itemReply.getItemList = new uint[ten ? 10 : 1];
						for (int i = 0; i < itemReply.getItemList.Length; i++)
							GiveItem(player, itemReply.getItemList[i] = pool.Items[i % pool.Items.Length], 1);
						itemReply.dbItemData = player.Items.ToArray();
						itemReply.dbDrawcardLimit = limit;
						return itemReply;
					}
					M2C_DrawCard reply = new M2C_DrawCard();
					reply.dbHeroData = new DB_HERO_DATA[ten ? 10 : 1];
					for (int i = 0; i < reply.dbHeroData.Length; i++)
						reply.dbHeroData[i] = GiveHero(player, pool.Counts != null ? FromBox(pool, player) : pool.Heroes[player.Heroes.Count % pool.Heroes.Length]);
					reply.uHeroPicIDs = HeroPics(player);
					reply.cResult = (byte)M2C_DrawCard.RESULT.OK;
					reply.dbDrawcardLimit = limit;
					return reply;
				}
			// The random shop's drop after a battle (asked again from the reload window): the player's random
			// shop stays closed, as its flags sent with the main screen say, so nothing drops.
			case ProtocolID.C2M_CheckDropRate:
				return new M2C_CheckDropRate { cResult = (byte)M2C_CheckDropRate.RESULT.FALL, aDBShopFlag = ShopFlag(player) };
			// The reset of a special pool: the player's box full again; the log stays.
			case ProtocolID.C2M_ResetDrawPool:
				{
					Pool pool = BoxPool(((C2M_ResetDrawPool)request).cType);
					if (pool == null)
						return new M2C_ResetDrawPool();
					BoxDrawn(player).Clear();
					return new M2C_ResetDrawPool { dbSpDrawcardData = BoxData(pool, player) };
				}
			case ProtocolID.C2M_GetShopProduct:
				{
					M2C_GetShopProduct reply = (M2C_GetShopProduct)Replies.Create(typeof(M2C_GetShopProduct), player);
					reply.ProductType = ((C2M_GetShopProduct)request).ProductType;
					// The shops' lists, each of the goods priced in its currency (the product type's number).
					DB_SHOP_ITEM_DATA[] goods = Array.FindAll(s_Goods, g => g.cShopProductCurrency == reply.ProductType);
					// Each article's text is the comment of what it gives: an item's, a charm shop hero's special item's.
					foreach (DB_SHOP_ITEM_DATA article in Array.FindAll(goods, g => g.cShopProductType == 1 || g.cShopProductType == 2))
						article.pShopProductContent = article.cShopProductType == 1 ? _ITEMDATA_.GetData(article.uShopItemID).pComment : GuildsAndEvents.Box(article.uShopItemID).pComment;
					if (reply.ProductType == 1)
						reply.pointProducts = goods;
					else if (reply.ProductType == 2)
						reply.charmProducts = goods;
					else if (reply.ProductType == 3)
						reply.pvpProducts = goods;
					else if (reply.ProductType == 4)
						reply.randomProducts = goods;
					else if (reply.ProductType == 6)
						reply.pveProducts = goods;
					else if (reply.ProductType == 8)
						reply.recyclingProducts = goods;
					else if (reply.ProductType == 9)
						reply.casinoProducts = goods;
					if (reply.ProductType == 7)	// the special products, as sent with the main window's data
						reply.specialProducts = HeroesAndStages.SpecialProducts(player);
					return reply;
				}
			case ProtocolID.C2M_BuyShopItem:
				return Buy((C2M_BuyShopItem)request, player);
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
					// The writer's face: its leader hero's picture (the hero group that the row shows).
					_HERODATA_ leader = _HERODATA_.GetData(GuildsAndEvents.MainHero(player).uXID);
					msg.pic = leader != null ? leader.uPicid : 0;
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
						if (msg != null && Liked(player).Add(msg.msgID))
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
							Mails(to).Add(mail);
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
						foreach (DB_MAIL mail in Mails(player))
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
						DB_MAIL mail = Mails(player).Find(m => m.lID == ((C2M_LoadMailData)request).lID);
						if (mail != null)
							mail.bIsRead = true;
						reply.aMail = mail ?? new DB_MAIL();
					}
					return reply;
				}
			case ProtocolID.C2M_GetMailGift:
				{
					// The attachment is given once: 1 answers a mail that is gone or already taken.
					M2C_GetMailGift reply = new M2C_GetMailGift();
					DB_MAIL mail;
					lock (s_Mails)
					{
						mail = Mails(player).Find(m => m.lID == ((C2M_GetMailGift)request).lID && m.cType == 1 && !m.bIsGet);
						if (mail != null)
							mail.bIsGet = true;
					}
					reply.eResult = (byte)(mail == null ? 1 : 0);
					if (mail != null)
					{
						player.Money += (int)mail.iMoney;
						player.FreePoints += (int)mail.iFreepoints;
						if (mail.iItemID != 0)
							GiveItem(player, (uint)mail.iItemID, 1);
						reply.aDBMail = mail;
					}
					reply.aUpdateItem = player.Items.ToArray();
					reply.aAccResData = HeroesAndStages.AccResData(player);
					reply.aPointsData = HeroesAndStages.PointsData(player);
					return reply;
				}
			case ProtocolID.C2M_DeleteMail:
				{
					// The mails asked go, but for those whose gift is not taken yet (canNotDelete).
					long[] ids = ((C2M_DeleteMail)request).lMaiIDs ?? new long[0];
					M2C_DeleteMail reply = new M2C_DeleteMail();
					lock (s_Mails)
					{
						reply.canNotDelete = Mails(player).Exists(m => Array.IndexOf(ids, m.lID) >= 0 && m.cType == 1 && !m.bIsGet);
						Mails(player).RemoveAll(m => Array.IndexOf(ids, m.lID) >= 0 && !(m.cType == 1 && !m.bIsGet));
					}
					return reply;
				}
			case ProtocolID.C2M_GetCountByBtnMenuWnd:
				{
					// The main window's badges: unread mails, gifts, and the guild's askers and new messages.
					M2C_GetCountByBtnMenuWnd reply = new M2C_GetCountByBtnMenuWnd();
					lock (s_Mails)
						reply.nNewMailCount = Mails(player).FindAll(m => !m.bIsRead).Count;
					lock (s_GiftBoxes)
						reply.nNewGiftCount = GiftBox(player).Count;
					GuildsAndEvents.Badges(player, ((C2M_GetCountByBtnMenuWnd)request).lIsReadTime, reply);
					return reply;
				}
			case ProtocolID.C2M_LoadGiftBoxList:
				{
					// The page asked for (GiftBoxPage gifts a page, from 1) and the number of gifts.
					M2C_LoadGiftBoxList reply = new M2C_LoadGiftBoxList();
					lock (s_GiftBoxes)
					{
						reply.iTotalCount = GiftBox(player).Count;
						reply.cGiftBoxDatas = GiftPage(player, ((C2M_LoadGiftBoxList)request).nPage).ToArray();
					}
					return reply;
				}
			case ProtocolID.C2M_GetGiftBox:
				{
					// One gift by its id, or (id 0) every gift of the page shown; 1 answers a gift that is gone.
					C2M_GetGiftBox req = (C2M_GetGiftBox)request;
					M2C_GetGiftBox reply = new M2C_GetGiftBox();
					List<DB_GIFTBOX_DATA> taken;
					lock (s_GiftBoxes)
					{
						taken = req.lID == 0 ? GiftPage(player, req.nPage) : GiftBox(player).FindAll(g => g.lID == req.lID);
						GiftBox(player).RemoveAll(g => taken.Contains(g));
						reply.cGiftBoxDatas = GiftPage(player, req.nPage).ToArray();
					}
					reply.bResult = (byte)(taken.Count == 0 ? 1 : 0);
					foreach (DB_GIFTBOX_DATA gift in taken)
					{
						player.Money += gift.iMoney;
						player.FreePoints += gift.iFreepoints;
						player.Charm += gift.iCharm;
						player.Link += gift.iLink;
						// The items as the client reads them: {"item id":count,...}.
						foreach (Match item in Regex.Matches(gift.uItemIDs, "\"(\\d+)\":(\\d+)"))
							GiveItem(player, uint.Parse(item.Groups[1].Value), uint.Parse(item.Groups[2].Value));
					}
					reply.aUpdateItem = player.Items.ToArray();
					reply.aAccResData = HeroesAndStages.AccResData(player);
					reply.aPointsData = HeroesAndStages.PointsData(player);
					return reply;
				}
			case ProtocolID.C2M_RefreshDailyGift:
				{
					M2C_RefreshDailyGift reply = new M2C_RefreshDailyGift();
					DailyGifts(player);
					reply.selfData = player.SelfData();
					return reply;
				}
			case ProtocolID.C2M_GetPreviousDailyGift:
				{
					// Signs in for days of this month that were missed, a sign ticket a day: each day's
					// gift is given, and told.
					C2M_GetPreviousDailyGift req = (C2M_GetPreviousDailyGift)request;
					M2C_GetPreviousDailyGift reply = new M2C_GetPreviousDailyGift();
					if (req.uDailyGiftSPID != DailyGiftTable)
						reply.cResult = (byte)M2C_GetPreviousDailyGift.RESULT.BOOK_OUT_OF_DATE;
					else if (req.iTimes <= 0 || player.DailyGiftCount + req.iTimes > DateTime.Today.Day)
						reply.cResult = (byte)M2C_GetPreviousDailyGift.RESULT.TIMES_OUT_OF_RANGE;
					else if (HeroesAndItems.TakeItems(player, new uint[] { SignTicket }, new int[] { req.iTimes }) == null)
						reply.cResult = (byte)M2C_GetPreviousDailyGift.RESULT.TICKET_NOT_ENOUGH;
					else
					{
						for (int i = 0; i < req.iTimes; i++)
						{
							uint item = BoxItem(DailyGiftTable, ++player.DailyGiftCount);
							GiveItem(player, item, 1);
							reply.pComment += (i > 0 ? "\n" : string.Empty) + _ITEMDATA_.GetData(item).pName + " x1";
						}
					}
					reply.selfData = player.SelfData();
					reply.allItem = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_EnterInviteRewardCode:
				{
					// An invite code is another player's login id, and a player enters one code only:
					// 3 answers a code that is no player's, the player's own or a second one. A code
					// taken counts for the invite quest; the reply carries the player's quests, which
					// the client takes in place of those it has.
					Player inviter = players.Find(((C2M_EnterInviteRewardCode)request).lCode);
					M2C_EnterInviteRewardCode reply = new M2C_EnterInviteRewardCode();
					lock (s_Invited)
					{
						if (inviter == null || inviter == player || s_Invited.ContainsKey(player))
							reply.cResult = 3;
						else
						{
							s_Invited[player] = inviter;
							GuildsAndEvents.Progress(player, InviteeTimes, 0, 1);
						}
						reply.nNumOfEnterIC = s_Invited.ContainsKey(player) ? 1 : 0;
						reply.QuestData = GuildsAndEvents.QuestDatas(player);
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
					Player other = players.Find(((C2M_AddNewFriend)request).lInviteID);
					M2C_AddNewFriend reply = new M2C_AddNewFriend();
					lock (s_Friends)
					{
						uint state;
						if (other == null || other == player)
							reply.cResult = (byte)M2C_AddNewFriend.RESULT.FIND_NO;
						else if (Friends(player).TryGetValue(other, out state))
							reply.cResult = (byte)(state == DB_FRIEND_DATA.FRIEND ? M2C_AddNewFriend.RESULT.IS_FRIEND : M2C_AddNewFriend.RESULT.IS_READY);
						else
						{
							Friends(player)[other] = DB_FRIEND_DATA.AID_UNACCEPT;
							Friends(other)[player] = DB_FRIEND_DATA.FAID_UNACCEPT;
							reply.cResult = (byte)M2C_AddNewFriend.RESULT.OK;
							PushFriends(other);
						}
					}
					reply.FriendDatas = FriendDatas(player);
					return reply;
				}
			case ProtocolID.C2M_AgreeFriend:
				{
					Player other = players.Find(((C2M_AgreeFriend)request).lInviteID);
					M2C_AgreeFriend reply = new M2C_AgreeFriend();
					lock (s_Friends)
					{
						uint state;
						if (other == null || !Friends(player).TryGetValue(other, out state) || state == DB_FRIEND_DATA.AID_UNACCEPT)
							reply.cResult = (byte)M2C_AgreeFriend.RESULT.NO_INVITE;
						else if (state == DB_FRIEND_DATA.FRIEND)
							reply.cResult = (byte)M2C_AgreeFriend.RESULT.IS_READY;
						else
						{
							Friends(player)[other] = DB_FRIEND_DATA.FRIEND;
							Friends(other)[player] = DB_FRIEND_DATA.FRIEND;
							reply.cResult = (byte)M2C_AgreeFriend.RESULT.OK;
							PushFriends(other);
						}
					}
					reply.FriendData = FriendDatas(player);
					return reply;
				}
			case ProtocolID.C2M_DeleteFriend:
			case ProtocolID.C2M_NoAgreeFriend:
			case ProtocolID.C2M_CancelInviteFriend:
				{
					// A friend removed, a request turned down or taken back: gone from both lists.
					long id = request.ID == ProtocolID.C2M_DeleteFriend ? ((C2M_DeleteFriend)request).lInviteID
						: request.ID == ProtocolID.C2M_NoAgreeFriend ? ((C2M_NoAgreeFriend)request).lInviteID : ((C2M_CancelInviteFriend)request).lInviteID;
					Player other = players.Find(id);
					bool removed;
					lock (s_Friends)
					{
						removed = other != null && Friends(player).Remove(other);
						if (removed)
						{
							Friends(other).Remove(player);
							PushFriends(other);
						}
					}
					if (request.ID == ProtocolID.C2M_DeleteFriend)
						return new M2C_DeleteFriend { FriendData = FriendDatas(player), cResult = (byte)(removed ? M2C_DeleteFriend.RESULT.OK : M2C_DeleteFriend.RESULT.NOFRIEND) };
					if (request.ID == ProtocolID.C2M_NoAgreeFriend)
						return new M2C_NoAgreeFriend { FriendData = FriendDatas(player), cResult = (byte)(removed ? M2C_NoAgreeFriend.RESULT.OK : M2C_NoAgreeFriend.RESULT.NO_INVITE) };
					return new M2C_CancelInviteFriend { FriendData = FriendDatas(player), cResult = (byte)(removed ? M2C_CancelInviteFriend.RESULT.OK : M2C_CancelInviteFriend.RESULT.NO_INVITE) };
				}
			case ProtocolID.C2M_AgreeAllFriend:
			case ProtocolID.C2M_NoAgreeAllFriend:
				{
					// Every request the player was sent is agreed to, or turned down.
					bool agree = request.ID == ProtocolID.C2M_AgreeAllFriend;
					lock (s_Friends)
					{
						Dictionary<Player, uint> mine = Friends(player);
						foreach (Player other in new List<Player>(mine.Keys))
						{
							if (mine[other] != DB_FRIEND_DATA.FAID_UNACCEPT)
								continue;
							if (agree)
							{
								mine[other] = DB_FRIEND_DATA.FRIEND;
								Friends(other)[player] = DB_FRIEND_DATA.FRIEND;
							}
							else
							{
								mine.Remove(other);
								Friends(other).Remove(player);
							}
							PushFriends(other);
						}
					}
					if (agree)
					{
						M2C_AgreeFriend reply = new M2C_AgreeFriend();
						reply.FriendData = FriendDatas(player);
						return reply;
					}
					M2C_NoAgreeFriend noReply = new M2C_NoAgreeFriend();
					noReply.FriendData = FriendDatas(player);
					return noReply;
				}
			case ProtocolID.C2M_PushAllFriend:
				return Replies.Create(typeof(M2C_PushFriend), player);
			case ProtocolID.C2M_FriendTicket:
				return FriendTicket((C2M_FriendTicket)request, player, players);
			case ProtocolID.C2M_GetRandomFriend:
				{
					// The search's candidates: other players with a role that are not on the player's list.
					M2C_GetRandomFriend reply = new M2C_GetRandomFriend();
					reply.login_id = player.LoginID;
					reply.cOpenWhat = ((C2M_GetRandomFriend)request).cOpenWhat;
					reply.RandomFriends = Strangers(player, players).ToArray();
					return reply;
				}
			case ProtocolID.C2M_GetInviteBattleFriend:
				{
					// The helpers offered before a stage: the player's friends, then other players.
					M2C_GetInviteBattleFriend reply = new M2C_GetInviteBattleFriend();
					List<CLIENT_FRIEND_DATA> helpers = new List<CLIENT_FRIEND_DATA>(Array.FindAll(FriendDatas(player), f => f.dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND));
					helpers.AddRange(Strangers(player, players));
					reply.Friends = helpers.FindAll(f => f.friendDbHeroData.lUniqID != 0).ToArray();
					reply.stamp = DateTime.Now.Ticks;
					return reply;
				}
			case ProtocolID.C2M_GetLinkBox:
				{
					// The link points that friends' gifts put in the link box go to the gift box.
					M2C_GetLinkBox reply = new M2C_GetLinkBox();
					reply.nTotalGet = player.LinkBox;
					if (player.LinkBox > 0)
						AddGift(player, new DB_GIFTBOX_DATA { uPicID = FriendGift, pContent = "Link box", iLink = player.LinkBox });
					player.LinkBox = 0;
					reply.aAccResData = HeroesAndStages.AccResData(player);
					return reply;
				}
			case ProtocolID.C2M_GetLineShareGift:
			case ProtocolID.C2M_GetTwitterShareGift:
				{
					// A share's reward goes to the gift box once for each way of sharing; the player's
					// share record says which were rewarded (3: taken before).
					bool line = request.ID == ProtocolID.C2M_GetLineShareGift;
					if (player.Share == null)
						player.Share = new DB_FBShare_DATA { login_id = player.LoginID, cShareType = (byte)C2M_FBShare.TYPE.INVITE_CODE, cFBType = (byte)C2M_FBShare.FBTYPE.SUCCESS };
					byte result = (line ? player.Share.cShareLine : player.Share.cShareTwitter) == 1 ? (byte)M2C_GetLineShareGift.RESULT.ISGET : (byte)M2C_GetLineShareGift.RESULT.SUCCESS;
					if (result == (byte)M2C_GetLineShareGift.RESULT.SUCCESS)
					{
						if (line)
							player.Share.cShareLine = 1;
						else
							player.Share.cShareTwitter = 1;
						AddGift(player, new DB_GIFTBOX_DATA { uPicID = FriendGift, pContent = line ? "LINE share" : "Twitter share", iFreepoints = ShareGiftPoints });
					}
					DB_FBShare_DATA[] shares = { player.Share };
					if (line)
						return new M2C_GetLineShareGift { cResult = result, fbShareData = shares };
					return new M2C_GetTwitterShareGift { cResult = result, fbShareData = shares };
				}
			}
			return null;
		}

		// A friend gift (the item a friend ticket spends: cCostType 0 the normal one, 1 the big one)
		// gives the sender and the friend's link box the item's link points (its numerical value); the
		// friend is told its link box.
		static ProtocolBase FriendTicket(C2M_FriendTicket request, Player player, PlayerStore players)
		{
			M2C_FriendTicket reply = new M2C_FriendTicket();
			Player other = players.Find(request.lInviteID);
			uint state = 0;
			uint xid = request.cCostType == 1 ? BigFriendGift : FriendGift;
			lock (s_Friends)
			{
				if (other == null || !Friends(player).TryGetValue(other, out state) || state != DB_FRIEND_DATA.FRIEND)
					reply.cResult = (byte)M2C_FriendTicket.RESULT.NOT_FRIEND;
				else if (request.cCostType > 1)
					reply.cResult = (byte)M2C_FriendTicket.RESULT.DATA_ERROR;
				else if (HeroesAndItems.TakeItems(player, new uint[] { xid }, new int[] { 1 }) == null)
					reply.cResult = (byte)(xid == BigFriendGift ? M2C_FriendTicket.RESULT.NO_BIG_TICKET : M2C_FriendTicket.RESULT.NO_TICKET);
				else
				{
					int link = _ITEMDATA_.GetData(xid).iNumerical;
					player.Link += link;
					other.LinkBox += link;
					Push(other, HeroesAndStages.AccResData(other));
				}
			}
			reply.FriendData = FriendDatas(player);
			reply.aAccResData = HeroesAndStages.AccResData(player);
			reply.UpdateItem = player.Items.ToArray();
			return reply;
		}

		// A stage won with another player's hero as its helper gives the player the link points that the
		// helper's row offered (DB_FRIEND_DATA.GetLinkNum; no feel is kept between players here) and the
		// helper's link box as many, of which the helper is told.
		public static int HelperLink(Player player, Player helper)
		{
			int link = DB_FRIEND_DATA.GetLinkNum(0);
			player.Link += link;
			helper.LinkBox += link;
			Push(helper, HeroesAndStages.AccResData(helper));
			return link;
		}

		// The stage's helper as the report offers it for a friend request (RANDOM, as Strangers lists it),
		// or a blank one when it is already on the player's list.
		public static CLIENT_FRIEND_DATA HelperFriend(Player player, Player helper)
		{
			lock (s_Friends)
				return Friends(player).ContainsKey(helper) ? new CLIENT_FRIEND_DATA() : FriendData(player, helper, DB_FRIEND_DATA.RANDOM);
		}

		// Other players with a role that are not on the player's friend list, as the client lists
		// candidates (RANDOM), at most ten.
		static List<CLIENT_FRIEND_DATA> Strangers(Player player, PlayerStore players)
		{
			List<CLIENT_FRIEND_DATA> found = new List<CLIENT_FRIEND_DATA>();
			lock (s_Friends)
			{
				foreach (Player other in players.All())
				{
					if (other != player && other.Name.Length > 0 && !Friends(player).ContainsKey(other) && found.Count < 10)
						found.Add(FriendData(player, other, DB_FRIEND_DATA.RANDOM));
				}
			}
			return found;
		}

		// Puts a gift in the player's gift box, under an id of its own (its picture is an item's).
		static void AddGift(Player player, DB_GIFTBOX_DATA gift)
		{
			lock (s_GiftBoxes)
			{
				List<DB_GIFTBOX_DATA> box = GiftBox(player);
				foreach (DB_GIFTBOX_DATA had in box)
					gift.lID = Math.Max(gift.lID, had.lID);
				gift.lID++;
				gift.lAID = player.LoginID;
				gift.lCTime = DateTime.Now.Ticks;
				box.Add(gift);
			}
		}

		// What the server sends on its own after a reply: once the main screen is up (its first
		// request, which every player's main screen sends), the player's shop flags (its random shop
		// closed: no close time yet); after a draw or a purchase, the player's money and points, and
		// after a draw from a special pool its box; after the main window's data, the friend list.
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			if (player == null)
				yield break;
			if (request.ID == ProtocolID.C2M_DrawCardNew || request.ID == ProtocolID.C2M_DrawItem || request.ID == ProtocolID.C2M_BuyShopItem || request.ID == ProtocolID.C2M_BuyPvPBattleCount || request.ID == ProtocolID.C2M_PvEChangeDef)
			{
				yield return HeroesAndStages.AccResData(player);
				yield return HeroesAndStages.PointsData(player);
			}
			Pool box = request.ID == ProtocolID.C2M_DrawCardNew ? BoxPool(((C2M_DrawCardNew)request).cType) : null;
			if (box != null)
				yield return new M2C_ReloadSpDrawData { dbSpDrawcardData = BoxData(box, player) };
			// The client keeps no friend list of the main window's data: its list is sent after it.
			if (request.ID == ProtocolID.C2M_LoadMainWndData)
				yield return new M2C_GetFriendDatas { friendDatas = FriendDatas(player) };
			if (request.ID != ProtocolID.C2M_GetPvPAndPvEData)
				yield break;
			yield return new M2C_GetShopFlag { DbShopFlag = ShopFlag(player) };
		}

		// The player's shop flags: its random shop closed (no close time yet).
		static DB_SHOP_FLAG ShopFlag(Player player)
		{
			return new DB_SHOP_FLAG { lAccID = player.LoginID };
		}

		// What the server sends before its reply: after a draw, the player's flags (the free draw
		// taken), which the draw window reads when the reply redraws its pools.
		public static IEnumerable<ProtocolBase> Before(ProtocolBase request, Player player)
		{
			if (player != null && request.ID == ProtocolID.C2M_DrawCardNew)
				yield return player.SelfData();
		}

		// What is waiting to be sent to the player on its own (taken once).
		public static List<ProtocolBase> TakePushes(Player player)
		{
			List<ProtocolBase> pushes;
			lock (s_Pushes)
			{
				if (player == null || !s_Pushes.TryGetValue(player, out pushes))
					return new List<ProtocolBase>();
				s_Pushes.Remove(player);
			}
			return pushes;
		}

		// The map login: at the player's first login of a day, the day's gift and the week's next gift
		// are given, and the client is told so that it shows them.
		public static void LoginGifts(Player player, M2C_MapLogin reply)
		{
			reply.is_daily_first = reply.is_weekly_first = DailyGifts(player);
			reply.SelfData = player.SelfData();
		}

		// Gives the day's gift (the month's gift table) and the week's next one (specialitem 80000004, one a day from Monday) unless today's were
		// given; true when they are given now.
		static bool DailyGifts(Player player)
		{
			DateTime today = DateTime.Today, last = new DateTime(player.DailyGiftTime).Date;
			if (last == today)
				return false;
			player.DailyGiftCount = (byte)(last.Year == today.Year && last.Month == today.Month ? player.DailyGiftCount + 1 : 1);
			player.WeeklyGiftCount = (byte)(last >= today.AddDays(-(((int)today.DayOfWeek + 6) % 7)) ? Math.Min(7, player.WeeklyGiftCount + 1) : 1);
			player.DailyGiftTime = DateTime.Now.Ticks;
			GiveItem(player, BoxItem(DailyGiftTable, player.DailyGiftCount), 1);
			GiveItem(player, BoxItem(80000004, player.WeeklyGiftCount), 1);
			return true;
		}

		// A purchase of the shops' goods (other products are answered elsewhere, or as any request): the
		// goods' price times the count is charged in its currency, and the goods are given (an item, or
		// the hero a special item holds); the client takes what changed as an item use's reply
		// (M2C_UseItem), with a note.
		static ProtocolBase Buy(C2M_BuyShopItem request, Player player)
		{
			M2C_BuyShopItem reply = new M2C_BuyShopItem();
			DB_SHOP_ITEM_DATA goods = Array.Find(s_Goods, g => g.uShopProductID == request.uShopID);
			if (goods == null)
				return null;
			int cost = (int)(goods.uShopProductPrice * Math.Max(1u, request.uCount));
			bool points = goods.cShopProductCurrency != (byte)DB_SHOP_ITEM_DATA.Currency.CHARMS;
			if ((points ? player.FreePoints : player.Charm) < cost)
			{
				reply.cResult = (byte)M2C_BuyShopItem.Result.POINT_NOT_ENOUGH;
				return reply;
			}
			if (points)
				player.FreePoints -= cost;
			else
				player.Charm -= cost;
			M2C_UseItem use = new M2C_UseItem();
			if (goods.cShopProductType == 2)
				use.UpdateHeroDatas = new DB_HERO_DATA[] { GiveHero(player, BoxItem(goods.uShopItemID, 1)) };
			else
			{
				GiveItem(player, goods.uShopItemID, Math.Max(1u, request.uCount));
				use.pComment = goods.pShopProductName + " x" + Math.Max(1u, request.uCount);
			}
			List<DB_SHOP_DATA> bought = new List<DB_SHOP_DATA>();
			lock (s_Bought)
			{
				Dictionary<uint, int> mine;
				if (!s_Bought.TryGetValue(player, out mine))
					s_Bought[player] = mine = new Dictionary<uint, int>();
				int count;
				mine.TryGetValue(goods.uShopProductID, out count);
				mine[goods.uShopProductID] = count + (int)Math.Max(1u, request.uCount);
				foreach (KeyValuePair<uint, int> entry in mine)
					bought.Add(new DB_SHOP_DATA { lAccID = player.LoginID, uShopID = entry.Key, nNum = entry.Value });
			}
			use.UpdateShopDatas = bought.ToArray();
			use.UpdateItem = player.Items.ToArray();
			use.aAccResData = HeroesAndStages.AccResData(player);
			Push(player, use);
			return reply;
		}

		// The goods of that id sold in that currency (the PvP and PvE shops' articles), or null.
		public static DB_SHOP_ITEM_DATA Article(uint id, byte currency)
		{
			return Array.Find(s_Goods, g => g.uShopProductID == id && g.cShopProductCurrency == currency);
		}

		// Buys count of the article of that id sold in that currency (the PvP and PvE shops'), paid
		// from the balance kept in that currency; the result code the shops send: 0 bought, 1 no such
		// article, a count under one or the balance short of the price.
		public static int BuyArticle(Player player, int id, int count, byte currency, ref int balance)
		{
			DB_SHOP_ITEM_DATA goods = Article((uint)id, currency);
			int cost = goods != null ? (int)goods.uShopProductPrice * Math.Max(1, count) : 0;
			if (goods == null || count < 1 || balance < cost)
				return 1;
			balance -= cost;
			HeroesAndStages.GiveItem(player, goods.uShopItemID, count);
			return 0;
		}

		// The first of the shops' goods that matches (the buff draws' prices).
		public static DB_SHOP_ITEM_DATA FindGoods(Predicate<DB_SHOP_ITEM_DATA> match)
		{
			return Array.Find(s_Goods, match);
		}

		public static DB_SHOP_ITEM_DATA Goods(uint id, byte currency, byte type, uint item, string name, uint price)
		{
			DB_SHOP_ITEM_DATA goods = new DB_SHOP_ITEM_DATA();
			goods.uShopProductID = id;
			goods.cShopProductCurrency = currency;
			goods.cShopProductType = type;
			goods.uShopItemID = item;
			goods.pShopProductName = name;
			goods.pShopProductContent = string.Empty;
			goods.uShopProductPrice = goods.uShopProductOriginalPrice = price;
			goods.uShopProductLimit = 999;
			goods.lShopProductRemovedTime = DateTime.Now.AddDays(30).Ticks;
			return goods;
		}

		// Adds count of an item to the player's items: onto the stack of that item it has, or new.
		public static void GiveItem(Player player, uint xid, uint count)
		{
			if (xid != 0)
				HeroesAndStages.GiveItem(player, xid, (int)count);
		}

		public static DB_HERO_DATA GiveHero(Player player, uint xid)
		{
			DB_HERO_DATA hero = new DB_HERO_DATA();
			hero.lUniqID = Interlocked.Increment(ref s_NextUniqID);
			hero.uXID = xid;
			hero.nLevel = 1;
			hero.lAccID = player.LoginID;
			HeroesAndStages.DefaultGear(hero);
			player.Heroes.Add(hero);
			return hero;
		}

		// The picture ids of the player's heroes (the hero table's pic_id), which the client keeps as
		// the pictures it has seen.
		public static uint[] HeroPics(Player player)
		{
			List<uint> pics = new List<uint>();
			foreach (DB_HERO_DATA hero in player.Heroes)
			{
				_HERODATA_ data = _HERODATA_.GetData(hero.uXID);
				uint pic = data != null ? data.uPicid : 0;
				if (!pics.Contains(pic))
					pics.Add(pic);
			}
			return pics.ToArray();
		}

		// The item a box of specialitem.xml holds in its place k (its item k; 0 when there is no such box).
		static uint BoxItem(uint id, int k)
		{
			TELRELIN.GameData._SPECIALITEMDATA_ box = GuildsAndEvents.Box(id);
			return box == null ? 0 : (uint)box.nItem[k - 1];
		}

		// What the player has drawn from the special pool's box, by hero.
		static Dictionary<uint, int> BoxDrawn(Player player)
		{
			lock (s_BoxDrawn)
			{
				Dictionary<uint, int> drawn;
				if (!s_BoxDrawn.TryGetValue(player, out drawn))
					s_BoxDrawn[player] = drawn = new Dictionary<uint, int>();
				return drawn;
			}
		}

		// How many heroes the player has taken from its box.
		static int BoxTaken(Player player)
		{
			int taken = 0;
			foreach (int count in BoxDrawn(player).Values)
				taken += count;
			return taken;
		}

		// How many heroes are left in the player's box.
		static int BoxLeft(Pool pool, Player player)
		{
			int left = -BoxTaken(player);
			foreach (int count in pool.Counts)
				left += count;
			return left;
		}

		// Takes a hero from what is left of the player's box, in turn through its heroes, counts it and logs it.
		static uint FromBox(Pool pool, Player player)
		{
			Dictionary<uint, int> drawn = BoxDrawn(player);
			int taken = BoxTaken(player);
			for (int k = 0; ; k++)
			{
				int i = (taken + k) % pool.Heroes.Length, had;
				drawn.TryGetValue(pool.Heroes[i], out had);
				if (had == pool.Counts[i])
					continue;
				drawn[pool.Heroes[i]] = had + 1;
				lock (s_BoxLog)
				{
					s_BoxLog.Insert(0, new DrawCardLog { playerName = player.Name, xid = pool.Heroes[i], type = pool.DrawType });
					if (s_BoxLog.Count > BoxLogLength)
						s_BoxLog.RemoveAt(BoxLogLength);
				}
				return pool.Heroes[i];
			}
		}

		// The special pool of that draw type, whose heroes are drawn from a box (null for any other pool).
		static Pool BoxPool(byte drawType)
		{
			return Array.Find(s_Pools, p => p.DrawType == drawType && p.Counts != null);
		}

		// The player's box as the client reads it: each hero's count (nBaseLastTimes, with its place
		// in the menu) and how many of it are drawn (nDrawTimes).
		static DB_SPDRAW_CARD_DATA BoxData(Pool pool, Player player)
		{
			Dictionary<uint, int> drawn = BoxDrawn(player);
			DB_SPDRAW_CARD_DATA data = new DB_SPDRAW_CARD_DATA { lAccID = player.LoginID, scheduleID = pool.ID };
			data.nBaseLastTimes = new HeroStatus[pool.Heroes.Length];
			data.nDrawTimes = new HeroStatus[pool.Heroes.Length];
			for (int i = 0; i < pool.Heroes.Length; i++)
			{
				int had;
				drawn.TryGetValue(pool.Heroes[i], out had);
				data.nBaseLastTimes[i] = new HeroStatus { uHeroID = pool.Heroes[i], nLastTimes = pool.Counts[i], nIndex = i + 1 };
				data.nDrawTimes[i] = new HeroStatus { uHeroID = pool.Heroes[i], nLastTimes = had, nIndex = i + 1 };
			}
			return data;
		}

		static DRAWCARD_DATA_EX PoolData(Pool pool, Player player)
		{
			DRAWCARD_DATA_EX data = new DRAWCARD_DATA_EX();
			DB_DRAWCARDSCHEDULE_DATA schedule = data.drawcardSchedule;
			schedule.id = pool.ID;
			schedule.drawType = pool.DrawType;
			schedule.lStartTime = DateTime.Now.Ticks - TimeSpan.TicksPerDay;
			schedule.lEndTime = DateTime.Now.Ticks + TimeSpan.TicksPerDay;
			schedule.title = _STRINGDATA_.GetString(pool.Title);
			schedule.tendrawText = string.Empty;
			schedule.bannerPicId = -1;
			schedule.titlePicId = -1;
			schedule.tendrawPicId = -1;
			schedule.currency = pool.Currency;
			schedule.onedrawPrice = pool.OnePrice;
			schedule.tendrawPrice = pool.TenPrice;
			schedule.onedrawLimit = -1;
			schedule.tendrawLimit = -1;
			data.dbDrawcardLimit.scheduleID = pool.ID;
			if (pool.Counts != null)
			{
				data.dbSpDrawcardData = BoxData(pool, player);
				lock (s_BoxLog)
					data.drawcardLog = s_BoxLog.ToArray();
			}
			uint[] gives = pool.Items ?? pool.Heroes;
			data.nProbs = Array.ConvertAll(gives, xid => 100 / gives.Length);
			if (pool.Items != null)
				data.getItemList = Array.ConvertAll(gives, xid => new DrawItemInfo { uItemID = xid });
			else
				data.getHeroList = Array.ConvertAll(gives, xid => new DrawCardInfo { uHeroID = xid });
			return data;
		}

		static void Push(Player player, ProtocolBase message)
		{
			lock (s_Pushes)
			{
				List<ProtocolBase> pushes;
				if (!s_Pushes.TryGetValue(player, out pushes))
					s_Pushes[player] = pushes = new List<ProtocolBase>();
				pushes.Add(message);
			}
		}

		// The other player's friend list has changed: it is sent to that player.
		static void PushFriends(Player other)
		{
			Push(other, new M2C_GetFriendDatas { friendDatas = FriendDatas(other) });
		}

		static Dictionary<Player, uint> Friends(Player player)
		{
			Dictionary<Player, uint> list;
			if (!s_Friends.TryGetValue(player, out list))
				s_Friends[player] = list = new Dictionary<Player, uint>();
			return list;
		}

		// The player's friend list as the client takes it: each other player with its state, name,
		// level and leader.
		public static CLIENT_FRIEND_DATA[] FriendDatas(Player player)
		{
			List<CLIENT_FRIEND_DATA> list = new List<CLIENT_FRIEND_DATA>();
			lock (s_Friends)
			{
				foreach (KeyValuePair<Player, uint> entry in Friends(player))
					list.Add(FriendData(player, entry.Key, entry.Value));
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
			data.lLastLoginTime = other.LoginTime;
			data.friendDbHeroData = GuildsAndEvents.MainHero(other);
			return data;
		}

		static List<DB_MAIL> Mails(Player player)
		{
			List<DB_MAIL> list;
			if (!s_Mails.TryGetValue(player, out list))
			{
				s_Mails[player] = list = new List<DB_MAIL>();
				list.Add(new DB_MAIL { lID = s_NextMailID++, cType = 1, lRAid = player.LoginID, lCTime = DateTime.Now.Ticks, pTitle = "Welcome", pContent = "Some money to start with.", iMoney = 500 });
				list.Add(new DB_MAIL { lID = s_NextMailID++, cType = 1, lRAid = player.LoginID, lCTime = DateTime.Now.Ticks, pTitle = "A gift", pContent = "A potion and some points.", iItemID = 6001, iFreepoints = 50 });
			}
			return list;
		}

		static List<DB_GIFTBOX_DATA> GiftBox(Player player)
		{
			List<DB_GIFTBOX_DATA> list;
			if (!s_GiftBoxes.TryGetValue(player, out list))
			{
				s_GiftBoxes[player] = list = new List<DB_GIFTBOX_DATA>();
				list.Add(new DB_GIFTBOX_DATA { lID = 1, lAID = player.LoginID, lCTime = DateTime.Now.Ticks, uPicID = 6001, pContent = "Login bonus", iMoney = 300 });
				list.Add(new DB_GIFTBOX_DATA { lID = 2, lAID = player.LoginID, lCTime = DateTime.Now.Ticks, uPicID = 6002, pContent = "Charm gift", iCharm = 400, uItemIDs = "{\"6002\":1}" });
			}
			return list;
		}

		// The gifts of one page of the box (from 1), as GiftBoxWnd shows them.
		static List<DB_GIFTBOX_DATA> GiftPage(Player player, int page)
		{
			List<DB_GIFTBOX_DATA> box = GiftBox(player);
			int skip = Math.Min(box.Count, Math.Max(0, page - 1) * GiftBoxPage);
			return box.GetRange(skip, Math.Min(GiftBoxPage, box.Count - skip));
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
			{
				reply.msgDatas = Messages(type).ToArray();
				reply.likeList.msgIDs = Liked(player).ToArray();
			}
			return reply;
		}

		static HashSet<int> Liked(Player player)
		{
			HashSet<int> liked;
			if (!s_Liked.TryGetValue(player, out liked))
				s_Liked[player] = liked = new HashSet<int>();
			return liked;
		}
	}
}
