// Stands in for the game's server: a battle quit from its menu, whether the raid boss is open, the
// server's stage bonuses and its info banners, the Facebook quests' count, the blessed rank-up, the
// account's lock and transfer code, the birthday saved for the age check, and the charge gifts,
// refused while the player has charged nothing (the store stand-in confirms no purchase).
using System;
using System.Collections.Generic;
using System.Text;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static partial class GuildsAndEvents
	{
		static readonly Random s_CodeRandom = new Random();
		// The characters of a transfer code (MenuInfo.CloseAndSendMail shows its 16 in four groups of four) and the days it holds.
		const string CODE_CHARACTERS = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
		const int CODE_LENGTH = 16, CODE_DAYS = 7;

		// The reply, or null when the request is not one of these (a quit battle has none: the client closes it itself).
		public static ProtocolBase MenusAndCharges(ProtocolBase request, Player player, PlayerStore players, List<DB_Announces_DATA> announces)
		{
			if (player == null)
				return null;
			lock (s_Guilds)
			{
				switch (request.ID)
				{
				case ProtocolID.C2M_QuitBattle:
					{
						// The battle ends as lost (BattleMenu.QuitBattle's bType names the event's): a stage's stamina stays
						// spent and nothing is won; an event's fight is verified as a loss that dealt no blow, which the
						// window the client opens next (CloseBattle) shows.
						byte type = ((C2M_QuitBattle)request).bType;
						EventPlay play = Play(player);
						if (type == 2)
							play.BossBattle = null;
						if (type == 3)
							play.WallBattle = null;
						ProtocolBase lost = type == 1 ? new C2M_PointCollectionVerifyBattle() : type == 2 ? new C2M_BossVerifyBattle { DBbossData = play.Boss ?? new DB_BOSSFIGHT_DATA() }
							: type == 3 ? (ProtocolBase)new C2M_HitWallVerifyBattle() : null;
						if (lost != null)
							Answer(lost, player, players);
						GameServer.Log("map", player.Name + " quit its battle (type " + type + "): lost");
						return null;
					}
				case ProtocolID.C2M_CheckBossOpen:
					{
						// The player's raid boss is open while it lives, within its survival time, on a map the tables know.
						C2M_CheckBossOpen req = (C2M_CheckBossOpen)request;
						DB_BOSSFIGHT_DATA boss = Play(player).Boss;
						M2C_CheckBossOpen reply = new M2C_CheckBossOpen();
						if (_MAPDATA_.GetData(req.uMapID) == null)
							reply.cResult = (byte)M2C_CheckBossOpen.RESULT.ERROR;
						else if (boss == null || boss.bISFinish != 0 || boss.iBossHP <= 0 || DateTime.Now.Ticks >= boss.lBossSurvivalTime)
							reply.cResult = (byte)M2C_CheckBossOpen.RESULT.CLOSE;
						else
							reply.bossdata = boss;
						return reply;
					}
				case ProtocolID.C2M_LoadServerSet:
					// The stand-in's stages take their tables' money, items and stamina (HeroesAndStages) with no
					// server-wide bonus, so no set is open.
					return new M2C_LoadServerSet { serversets = new ServerSet[0] };
				case ProtocolID.C2M_GetVariousInfo:
					{
						// A banner for each of the server's announcements, in their order, its picture named by the announcement's id.
						List<VariousInfo> infos = new List<VariousInfo>();
						lock (announces)
							foreach (DB_Announces_DATA announce in announces)
								infos.Add(new VariousInfo { nOrder = infos.Count + 1, pUrl = announce.pUrl, nPicID = (int)announce.uID });
						return new M2C_GetVariousInfo { variousInfos = infos.ToArray() };
					}
				case ProtocolID.C2M_RefreshFBQuestStatus:
					{
						// The Facebook friends who play and an invitation sent count for the Facebook quests (FBQuestWnd).
						C2M_RefreshFBQuestStatus req = (C2M_RefreshFBQuestStatus)request;
						if (req.nFBFriends > 0)
							Progress(player, (byte)_QUESTDATA_.FinType.FB_FRIENDS, 0, req.nFBFriends);
						if (req.invite)
							Progress(player, (byte)_QUESTDATA_.FinType.FB_INVITE, 0, 1);
						return new M2C_RefreshFBQuestStatus();
					}
				case ProtocolID.C2M_BlessRankUp:
					return BlessRankUp((C2M_BlessRankUp)request, player);
				case ProtocolID.C2M_AccountLock:
					{
						// The account named becomes this player's (MenuInfo.GaltevikLogin), once, and not one another player has.
						C2M_AccountLock req = (C2M_AccountLock)request;
						M2C_AccountLock reply = new M2C_AccountLock { cLockType = req.cLockType, pNewAccount = string.Empty };
						if (string.IsNullOrEmpty(req.pLockID) || req.lLoginID != player.LoginID || players.All().Exists(p => p != player && p.Account == req.pLockID))
							reply.cResult = (byte)C2M_AccountLock.TYPE.F_FAILED;
						else if (player.AccountLocked)
							reply.cResult = (byte)C2M_AccountLock.TYPE.F_REPEAT_1;
						else
						{
							player.Account = reply.pNewAccount = req.pLockID;
							player.AccountLocked = true;
						}
						return reply;
					}
				case ProtocolID.C2M_ProduceContinueCode:
					{
						// The player's transfer code, a new one once the last has expired.
						if (player.ContinueCode == null || DateTime.Now.Ticks >= player.ContinueCodeDeadline)
						{
							StringBuilder code = new StringBuilder();
							while (code.Length < CODE_LENGTH)
								code.Append(CODE_CHARACTERS[s_CodeRandom.Next(CODE_CHARACTERS.Length)]);
							player.ContinueCode = code.ToString();
							player.ContinueCodeDeadline = DateTime.Now.AddDays(CODE_DAYS).Ticks;
						}
						return new M2C_ProduceContinueCode { pPassword = player.ContinueCode, lDeadLine = player.ContinueCodeDeadline };
					}
				case ProtocolID.C2M_SaveBirthDayTicks:
					// Kept for the age check of the next purchase (BuyPointBtn), so that it is asked once.
					player.BirthdayTicks = ((C2M_SaveBirthDayTicks)request).lBirthDayTicks;
					return new M2C_SaveBirthDayTicks();
				case ProtocolID.C2M_GetFirstChargeBonus:
					{
						// The bonus of a first charge, not earned: no charge is ever on record (the store stand-in
						// confirms no purchase, so SelfData's nTotalPoints stays 0).
						bool taken = (player.Flag & (long)PlayerDBData.NEW_HAND_FLAG.FIRST_CHARGE_BONUS) != 0;
						return new M2C_GetFirstChargeBonus { cResult = (byte)(taken ? C2M_GetFirstChargeBonus.RESULT_TYPE.F_ALREADY_RECEIVED : C2M_GetFirstChargeBonus.RESULT_TYPE.F_NO_CHARGE_RECORD) };
					}
				case ProtocolID.C2M_GetAccChargeGift:
					{
						// A gift of the points charged in all, not earned: none is charged (the store stand-in confirms no
						// purchase, so SelfData's nAccPoints stays 0); the player's resources and its gifts taken (none) stand.
						M2C_GetAccChargeGift reply = new M2C_GetAccChargeGift { nAccPoints = player.SelfData().nAccPoints, accResData = HeroesAndStages.AccResData(player), aPointsData = HeroesAndStages.PointsData(player),
							pRewardString = string.Empty, UpdateItem = new DB_ITEM_DATA[0], dbAccChargeDatas = new DB_ACC_CHARGE_DATA[0], accChargeGifts = new AccChargeGift[0] };
						reply.GetAndSetResult = M2C_GetAccChargeGift.RESULT.UNACCOMPLISH;
						return reply;
					}
				}
			}
			return null;
		}

		// A rank-up at the price the client's prompt names (HeroRankUpWnd.EnterBlessRankUpYes) with the items the hero's row asks.
		static M2C_BlessRankUp BlessRankUp(C2M_BlessRankUp req, Player player)
		{
			M2C_BlessRankUp reply = new M2C_BlessRankUp { itemData = new DB_ITEM_DATA() };
			DB_HERO_DATA hero;
			List<DB_ITEM_DATA> taken;
			reply.cType = HeroesAndItems.RankUp(player, req.lRankUpHeroUID, req.nCostMoney, out hero, out taken);
			if (taken != null && taken.Count > 0)
				reply.itemData = taken[0];
			reply.HeroDBdata = hero ?? new DB_HERO_DATA();
			reply.accResData = HeroesAndStages.AccResData(player);
			return reply;
		}
	}
}
