// Stands in for the game's server: the small in-memory player that the stand-in's replies come from.
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public class Player
	{
		public long LoginID;
		public string Account = string.Empty;
		public string Verify = string.Empty;
		public string Name = string.Empty;
		public string Message = string.Empty;
		public byte Sex;
		public int Level = 1;
		public long Exp;
		public int Money = 1000;
		public int FreePoints = 100;
		// The day's and the week's gifts given: how many this month and week, and when last.
		public byte DailyGiftCount;
		public byte WeeklyGiftCount;
		public long DailyGiftTime;
		// The achievement points the quests gave, spent on achievements, the achievements had and the casino's coins.
		public int Achievement;
		public List<DB_ACHIEVEMENT_DATA> Achievements = new List<DB_ACHIEVEMENT_DATA>();
		// The event book's sets whose reward was claimed.
		public List<DB_EVENTBOOK_DATA> EventBooks = new List<DB_EVENTBOOK_DATA>();
		public int CasinoCoin;
		// The melting pot's store of experience that hero level-ups draw on.
		public int MeltingPotExp = 10000;
		public int Charm;
		public int RecyclingPoint;
		// The link points the player has, those friends' gifts put in its link box, and its share
		// record (the shares rewarded; null before the first).
		public int Link;
		public int LinkBox;
		public DB_FBShare_DATA Share;
		// The princess's interactions used today, her feelings for the heroes and the techs researched.
		public int Interactive;
		public List<DB_HERO_FEELING> Feelings = new List<DB_HERO_FEELING>();
		public List<uint> Techs = new List<uint>();
		public long Flag;
		// The moment the stamina bar was empty; it counts up from there, so a new player starts full.
		public long LastAPTime = DateTime.Now.Ticks - TimeSpan.TicksPerDay;
		public long LoginTime;
		// The login that came after a week or more away (0 for none): the return event's start.
		public long ReturnTime;
		// The hero and gear type (1 weapon, 2 armour) of the last equipment buff draw, and the buff it
		// replaced while the player may still keep that one (C2M_ChangeEquipBuff).
		public DB_HERO_DATA BuffDrawnHero;
		public byte BuffDrawnType;
		public DB_EQUIP_BUFF_DATA BuffReplaced;
		public List<DB_HERO_DATA> Heroes = new List<DB_HERO_DATA>();
		public List<DB_ITEM_DATA> Items = new List<DB_ITEM_DATA>();
		// The three parties, by their number (cNum 0 to 2); the first is the one that the server's own
		// battles take (the arena's defence, the guild's and the survival's).
		public DB_PARTY[] Parties = { new DB_PARTY(), new DB_PARTY { cNum = 1 }, new DB_PARTY { cNum = 2 } };
		public DB_PARTY Party { get { return Parties[0]; } }
		// The login id of the other player whose hero helps in the stage battle made last (0 for none).
		public long StageHelper;
		// The heroes of the stage battle made last, that a skip of it plays out.
		public CHeroData[] StageHeroes;
		// The hero id of the helper's hero in that battle (0 for none).
		public uint StageSupport;
		// The adventures under way, each with its finish time, the event codes used and the return events claimed (AdventuresAndPrincess).
		public List<DB_ADVANTURE_DATA> Adventures = new List<DB_ADVANTURE_DATA>();
		public List<string> UsedCodes = new List<string>();
		public List<uint> ClaimedEvents = new List<uint>();
		// The immediate battle's points, and the fights fought and won there.
		public int ImmediatePoint, ImmediateFights, ImmediateWins;
		// When the immediate battle's daily rank gift can next be taken, and whether its quest gift and its
		// place reward were.
		public long ImmediateGiftTime;
		public bool ImmediateQuestGiftTaken, ImmediatePlaceTaken;
		// The guild survival's run, none until it is first opened.
		public GuildSurvival.Run Survival;
		// The account bound to the player once (C2M_AccountLock), its transfer code and when that expires, and its birthday (MenusAndCharges).
		public bool AccountLocked;
		public string ContinueCode;
		public long ContinueCodeDeadline;
		public long BirthdayTicks;

		public M2C_SelfData SelfData()
		{
			M2C_SelfData data = new M2C_SelfData();
			data.login_id = LoginID;
			data.nLevel = Level;
			data.lExp = Exp;
			data.pName = Name;
			data.cSex = Sex;
			data.lFlag = Flag;
			data.pMessage = Message;
			data.nMoney = Money;
			data.nFreePoints = FreePoints;
			data.nTotalFreePoints = FreePoints;
			data.cDailyGiftCount = DailyGiftCount;
			data.cWeeklyGiftCount = WeeklyGiftCount;
			data.lDailyGiftTime = DailyGiftTime;
			data.nMeltingPotExp = MeltingPotExp;
			data.nAchievement = Achievement;
			data.nCasinoCoin = CasinoCoin;
			data.nCharms = Charm;
			data.nRecyclingPoint = RecyclingPoint;
			data.nLink = Link;
			data.nLinkBox = LinkBox;
			data.iInteractive = Interactive;
			data.pAccount = Account;
			data.lBirthdayTicks = BirthdayTicks;
			data.lServerTimeTicks = DateTime.Now.Ticks;
			data.lLastAPTime = LastAPTime;
			return data;
		}

		public M2C_LoadMainWndData MainWndData()
		{
			M2C_LoadMainWndData data = new M2C_LoadMainWndData();
			data.HeroDats = Heroes.ToArray();
			data.ItemDatas = Items.ToArray();
			data.HeroFeelings = Feelings.ToArray();
			data.Party = Heroes.Count > 0 ? Parties : new DB_PARTY[0];
			data.uHeroPicIDs = ShopsMailFriends.HeroPics(this);
			data.FriendDatas = ShopsMailFriends.FriendDatas(this);
			data.FBShareDatas = Share == null ? new DB_FBShare_DATA[0] : new DB_FBShare_DATA[] { Share };
			data.AchievementDatas = Achievements.ToArray();
			data.EventBookDatas = EventBooks.ToArray();
			data.LogEquips = Equips().ConvertAll(id => new DB_LOG_EQUIP { lAID = LoginID, uXID = id }).ToArray();
			data.AdvantureDatas = AdventuresAndPrincess.Sent(this);
			data.MapDatas = new List<DB_MAP_DATA>(HeroesAndStages.Maps(this).Values).ToArray();
			return data;
		}

		// The equipment the player has (the equip table's ids): its heroes' gear and the equipment in its bag, which
		// the client keeps as its equipment log (the event book's equipment sets).
		public List<uint> Equips()
		{
			List<uint> ids = new List<uint>();
			foreach (DB_HERO_DATA hero in Heroes)
				ids.AddRange(new uint[] { hero.uWeapon, hero.uArmor });
			foreach (DB_ITEM_DATA item in Items)
			{
				_ITEMDATA_ row = _ITEMDATA_.GetData(item.uXID);
				if (row != null && row.cType == (byte)_ITEMDATA_.Type.EQUIP)
					ids.Add((uint)row.nSPVal);
			}
			return ids.FindAll(id => id != 0).Distinct().ToList();
		}

		// The role's first hero, its main hero; the party stays empty until the guide's first party
		// edit puts the main hero in it.
		public void CreateRole(string name, byte sex, uint heroXID, long heroUniqID)
		{
			Name = name;
			Sex = sex;
			DB_HERO_DATA hero = new DB_HERO_DATA();
			hero.lUniqID = heroUniqID;
			hero.uXID = heroXID;
			hero.nLevel = 1;
			hero.lAccID = LoginID;
			hero.uFlag = DB_HERO_DATA.FLAG_MAIN_HERO;
			hero.cParty = 1;
			HeroesAndStages.DefaultGear(hero);
			Heroes.Add(hero);
			foreach (DB_PARTY party in Parties)
				party.lAID = LoginID;
		}
	}

	public partial class PlayerStore
	{
		readonly Dictionary<long, Player> m_ByLoginID = new Dictionary<long, Player>();
		readonly Dictionary<string, Player> m_ByAccount = new Dictionary<string, Player>();
		long m_NextID = 10001;
		readonly Random m_Random = new Random();

		public long NextID()
		{
			lock (this)
				return m_NextID++;
		}

		// An empty account is a new one: it gets a name of its own, which the client keeps.
		public Player Login(string account)
		{
			lock (this)
			{
				Use();
				Player player;
				if (string.IsNullOrEmpty(account) || !m_ByAccount.TryGetValue(account, out player))
				{
					player = new Player();
					player.LoginID = m_NextID++;
					player.Account = string.IsNullOrEmpty(account) ? "guest" + player.LoginID : account;
					m_ByAccount[player.Account] = player;
					m_ByLoginID[player.LoginID] = player;
				}
				player.Verify = m_Random.Next(100000, 999999).ToString();
				if (player.LoginTime != 0 && DateTime.Now.Ticks - player.LoginTime >= TimeSpan.TicksPerDay * 7)
					player.ReturnTime = DateTime.Now.Ticks;
				player.LoginTime = DateTime.Now.Ticks;
				return player;
			}
		}

		public Player Find(long loginID)
		{
			lock (this)
			{
				Use();
				Player player;
				return m_ByLoginID.TryGetValue(loginID, out player) ? player : null;
			}
		}

		public List<Player> All()
		{
			lock (this)
				return new List<Player>(m_ByLoginID.Values);
		}

		public Player FindByName(string name)
		{
			lock (this)
			{
				foreach (Player player in m_ByLoginID.Values)
				{
					if (player.Name == name)
						return player;
				}
				return null;
			}
		}

		public bool NameTaken(string name, Player self)
		{
			lock (this)
			{
				foreach (Player player in m_ByLoginID.Values)
				{
					if (player != self && player.Name == name)
						return true;
				}
				return false;
			}
		}
	}
}
