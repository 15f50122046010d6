using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
	// From the main screen of a started client (the shared StartedClient: the game
	// server stand-in in this process, the title's login pressed): each job's buttons are pressed
	// and the reply's handler is seen to reach PlayerParams and the window.
	[Collection("GData")]
	public class JobsHeroesBattleTests : IClassFixture<StartedClient>, IDisposable
	{
		readonly StartedClient m_Client;
		// The heroes a test adds, taken away after it.
		readonly List<long> m_NewHeroes = new List<long>();

		public JobsHeroesBattleTests(StartedClient client)
		{
			m_Client = client;
			// Every guide done, so that no guide step stands between a button and its window.
			GameServerStandIn.Player player = ServerPlayer();
			foreach (long flag in Enum.GetValues(typeof(PlayerDBData.NEW_HAND_FLAG)))
				player.Flag |= flag;
			NetworkTask.PostPacket(new C2M_ModifyFlag());
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.lFlag == player.Flag, 10), "guide done");
			m_Client.OpenMainWnd();
		}

		public void Dispose()
		{
			foreach (long id in m_NewHeroes)
			{
				ServerPlayer().Heroes.RemoveAll(h => h.lUniqID == id);
				GData.PlayerParams.m_HeroDatas.Remove(id);
			}
		}

		GameServerStandIn.Player ServerPlayer()
		{
			return m_Client.Server.Players.Find(GData.PlayerParams.m_SelfData.login_id);
		}

		static GameObject Child(Transform parent)
		{
			return parent.childCount > 0 ? parent.GetChild(0).gameObject : null;
		}

		// The hero button lists the heroes; a hero's menu opens its level-up window, whose OK
		// sends the level-up; the reply raises the hero in PlayerParams and in the window.
		[Fact]
		public void HeroListMenuAndLevelUp()
		{
			// A hero of level 1 (the battle tests raise the others, past a level-up), and one of
			// rank 10 (Corin) that the sort by rank puts before the others, all of rank 1.
			long id = NewHero(1002).lUniqID;
			NewHero(1103);
			DB_HERO_DATA hero = ServerPlayer().Heroes.Find(h => h.lUniqID == id);
			int level = hero.nLevel;
			m_Client.Press(MainScreen.self.m_MenuBtn[2].gameObject);
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_HeroWnd != null && MainScreen.self.m_HeroWnd.m_HeroSelectWnd2.m_HeroBallObjList.Count == GData.PlayerParams.m_HeroDatas.Count, 10), "hero list");

			// Sorted by rank, highest first, as its sort panel chooses; the title names the sort.
			HeroSelectWnd_Ver2 list = MainScreen.self.m_HeroWnd.m_HeroSelectWnd2;
			m_Client.PressWhenSet(list.m_SortHeroBtn);
			m_Client.PressWhenSet(list.m_SortBtn[(int)HeroSelectWnd_Ver2.SortType.RANK]);
			m_Client.PressWhenSet(list.m_UpOrDownBtn[(int)HeroSelectWnd_Ver2.SortUpDownType.DOWN]);
			m_Client.PressWhenSet(list.m_SureBtn);
			Assert.True(m_Client.RunUntil(() => !list.m_SortListObj.activeSelf, 10), "sort panel closed");
			Assert.Equal("Heroes (by rank, descending)", list.m_TitleLabel.text);
			int[] ranks = list.m_HeroBallObjList.Select(b => (int)_GAMEDATA_<uint, _HERODATA_>.GetData(b.m_HeroDBData.uXID).cRank).ToArray();
			Assert.Equal(ranks.OrderByDescending(r => r), ranks);

			// The view button's status view reads the hero's HP as its stats sum it (base and gear, the
			// base once); its later views lead back to the balls.
			m_Client.PressWhenSet(list.m_changeBtn);
			HeroWndDetailObj row = list.GetComponentsInChildren<HeroWndDetailObj>().First(d => d.m_HeroDBData.lUniqID == id);
			Assert.Equal(new ProtoHero(GData.PlayerParams.m_HeroDatas[id]).nHPMax.ToString(), row.m_HeroHP.text);
			Assert.Equal("HP", row.m_HeroHPTitle.text);
			// The skill views fill the tile with the hero's front and rear skills: the rear active one's
			// damage, then, a frame later, the rear passive one's target.
			m_Client.PressWhenSet(list.m_changeBtn);
			Assert.Equal("150%", list.GetComponentsInChildren<HeroWndSkillObj>().First(d => d.m_HeroDBData.lUniqID == id).m_BackEffectNum.text);
			m_Client.PressWhenSet(list.m_changeBtn);
			Assert.True(m_Client.RunUntil(() => list.GetComponentsInChildren<HeroWndSkillObj>().First(d => d.m_HeroDBData.lUniqID == id).m_BackSkillTarget.text == "self", 10), "passive skills");
			while (list.m_HeroBallObjList.Count == 0)
				m_Client.Press(list.m_changeBtn);

			m_Client.PressWhenSet(MainScreen.self.m_HeroWnd.m_HeroSelectWnd2.m_HeroBallObjList.First(b => b.m_HeroDBData.lUniqID == id).m_HeroClickObj.gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<HeroMenuWnd>.m_Self != null, 10), "hero menu");
			m_Client.PressWhenSet(GeneralWnd<HeroMenuWnd>.m_Self.m_Btns[0].gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<HeroLevelUpWnd>.m_Self != null, 10), "level-up window");

			// One level (the window keeps the mode last chosen).
			m_Client.PressWhenSet(GeneralWnd<HeroLevelUpWnd>.m_Self.m_LevelUpTypeBtn);
			m_Client.PressWhenSet(GeneralWnd<HeroLevelUpWnd>.m_Self.m_AlertWnd.m_OK);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas[hero.lUniqID].nLevel == level + 1, 10), "hero raised");
			Assert.Equal(level + 1, hero.nLevel);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<HeroLevelUpWnd>.m_Self.m_Level_L.text == (level + 1).ToString(), 10), "window shows the new level");
			m_Client.OpenMainWnd();
		}

		// The back button pressed while a hero's menu slides away to its level-up window closes the
		// menu; the back key then takes the hero list back to the main screen.
		[Fact]
		public void BackWhileTheHeroMenuSlidesLeavesTheBackKey()
		{
			long id = GData.PlayerParams.GetMainHero().lUniqID;
			m_Client.Press(MainScreen.self.m_MenuBtn[2].gameObject);
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_HeroWnd != null && MainScreen.self.m_HeroWnd.m_HeroSelectWnd2.m_HeroBallObjList.Count > 0, 10), "hero list");
			m_Client.PressWhenSet(MainScreen.self.m_HeroWnd.m_HeroSelectWnd2.m_HeroBallObjList.First(b => b.m_HeroDBData.lUniqID == id).m_HeroClickObj.gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<HeroMenuWnd>.m_Self != null, 10), "hero menu");
			m_Client.PressWhenSet(GeneralWnd<HeroMenuWnd>.m_Self.m_Btns[0].gameObject);
			m_Client.Press(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<HeroMenuWnd>.m_Self == null, 10), "hero menu closed");
			// The slide's time gone by.
			m_Client.RunUntil(() => false, 0.5);
			Input.keyDown = KeyCode.Escape;
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_HeroWnd == null, 10), "back key");
			m_Client.OpenMainWnd();
		}

		// With a guide up, the hero list puts the main hero first, ranked up by the guide to
		// rank 10 (Corin 1103) as it is, with that rank's effects on its ball.
		[Fact]
		public void GuidedHeroListLeadsWithTheRankedUpMainHero()
		{
			DB_HERO_DATA main = GData.PlayerParams.GetMainHero();
			uint xid = main.uXID;
			main.uXID = 1103;
			try
			{
				NewHandWnd.ShowNewHand(45);
				m_Client.Press(MainScreen.self.m_MenuBtn[2].gameObject);
				Assert.True(m_Client.RunUntil(() => MainScreen.self.m_HeroWnd != null && MainScreen.self.m_HeroWnd.m_HeroSelectWnd2.m_HeroBallObjList.Count > 0, 10), "hero list");
				HeroBall_Ver2 first = MainScreen.self.m_HeroWnd.m_HeroSelectWnd2.m_HeroBallObjList[0];
				Assert.Equal(main.lUniqID, first.m_HeroDBData.lUniqID);
				Assert.True(first.m_EffectObj[14].activeSelf, "rank 10 effect");
			}
			finally
			{
				main.uXID = xid;
				UnityEngine.Object.DestroyImmediate(NewHandWnd.m_Self.gameObject);
				m_Client.OpenMainWnd();
			}
		}

		// A new hero of the player's (StartedClient.NewHero), taken away after the test.
		DB_HERO_DATA NewHero(uint xid)
		{
			DB_HERO_DATA hero = m_Client.NewHero(xid);
			m_NewHeroes.Add(hero.lUniqID);
			return hero;
		}

		// Items put in the server's bag and reloaded by the client.
		void GiveItem(uint xid)
		{
			GameServerStandIn.HeroesAndStages.GiveItem(ServerPlayer(), xid, 1);
			NetworkTask.PostPacket(new C2M_ReloadItemData());
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(xid) == ServerPlayer().Items.Where(i => i.uXID == xid).Sum(i => i.uNum), 10), "item reloaded");
		}

		void PressYes()
		{
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AlertYesNo>.m_Self != null, 10), "confirmation");
			m_Client.PressWhenSet(GeneralWnd<AlertYesNo>.m_Self.m_OK);
		}

		// The level-up window's top mode spends the melting pot up to the level its rank allows
		// (25 at rank 1, the exp table's hero column), and the rank-up window's button, confirmed,
		// takes the Rank Stone and the price and makes the hero its table's rank-up hero.
		[Fact]
		public void MaxLevelUpReachesTheRankCapAndRankUpTakesTheStone()
		{
			GameServerStandIn.Player player = ServerPlayer();
			DB_HERO_DATA hero = NewHero(1001);
			int pot = player.MeltingPotExp;
			MainScreen.self.OpenHeroLevelUpWnd(hero);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<HeroLevelUpWnd>.m_Self != null && GeneralWnd<HeroLevelUpWnd>.m_Self.gameObject.activeInHierarchy, 10), "level-up window");
			m_Client.PressWhenSet(GeneralWnd<HeroLevelUpWnd>.m_Self.m_MaxLevelUpTypeBtn);
			m_Client.PressWhenSet(GeneralWnd<HeroLevelUpWnd>.m_Self.m_AlertWnd.m_OK);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas[hero.lUniqID].nLevel == 25, 10), "raised to the cap");
			Assert.Equal(pot - _EXPDATA_.g_HeroExp.GetExp(25), GData.PlayerParams.m_SelfData.nMeltingPotExp);
			Assert.Equal(25, player.Heroes.Find(h => h.lUniqID == hero.lUniqID).nLevel);
			// At the cap, the hero menu's detail shows the exp as MAX, its bar full.
			MainScreen.self.OpenHeroMenuWnd(GData.PlayerParams.m_HeroDatas[hero.lUniqID]);
			m_Client.PressWhenSet(GeneralWnd<HeroMenuWnd>.m_Self.m_Btns[4].gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<HeroDetailWnd>.m_Self != null && GeneralWnd<HeroDetailWnd>.m_Self.m_ExpNum.text != string.Empty, 10), "detail window");
			Assert.Equal("MAX", GeneralWnd<HeroDetailWnd>.m_Self.m_ExpNum.text);
			Assert.Equal(1f, GeneralWnd<HeroDetailWnd>.m_Self.m_ExpBar.fillAmount);
			GeneralWnd<HeroDetailWnd>.DestroyWnd();

			GiveItem(6002);
			player.Money = C2M_RankUp.COST_MONEY;
			MainScreen.self.OpenHeroRankUpWnd(GData.PlayerParams.m_HeroDatas[hero.lUniqID]);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<HeroRankUpWnd>.m_Self != null && GeneralWnd<HeroRankUpWnd>.m_Self.gameObject.activeInHierarchy, 10), "rank-up window");
			m_Client.PressWhenSet(GeneralWnd<HeroRankUpWnd>.m_Self.m_MoneyRankUpBtn.gameObject);
			PressYes();
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas[hero.lUniqID].uXID == 1101, 10), "ranked up");
			Assert.Equal(0u, GData.PlayerParams.GetItemNum(6002));
			Assert.Equal(0, player.Money);
			m_Client.OpenMainWnd();
		}

		// A rank 10 hero's awakening window refuses while its items are short and sends nothing;
		// with the Rank Stone, confirmed, it takes the stone and makes the hero its table's awakened form.
		[Fact]
		public void AwakeningTakesTheStoneAndMakesTheAwakenedHero()
		{
			DB_HERO_DATA hero = NewHero(1103);
			ServerPlayer().Items.RemoveAll(i => i.uXID == 6002);
			NetworkTask.PostPacket(new C2M_ReloadItemData());
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6002) == 0, 10), "no stone left by an earlier test");
			MainScreen.self.OpenHeroRankUpAwakeningWnd(hero);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<HeroRankUpAwakeningWnd>.m_Self != null && GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.gameObject.activeInHierarchy, 10), "awakening window");
			m_Client.PressWhenSet(GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.m_AwakeningAccept);
			Assert.True(GeneralWnd<AlertWnd>.m_Self != null && GeneralWnd<AlertWnd>.m_Self.m_Text.text == _STRINGDATA_.GetString(1509), "items short");
			Assert.True(GeneralWnd<AlertYesNo>.m_Self == null, "no confirmation while the stone is short");

			GiveItem(6002);
			ServerPlayer().Money = GData.PlayerParams.m_SelfData.nMoney = GameServerStandIn.HeroesAndStages.SpecialPrice(9012);
			MainScreen.self.OpenHeroRankUpAwakeningWnd(GData.PlayerParams.m_HeroDatas[hero.lUniqID]);
			m_Client.Press(GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.m_AwakeningAccept);
			PressYes();
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas[hero.lUniqID].uXID == 1104, 10), "awakened");
			Assert.Equal(0u, GData.PlayerParams.GetItemNum(6002));
			Assert.Equal(0, ServerPlayer().Money);
			Assert.True(m_Client.RunUntil(() => HeroAwakeAnimWnd.m_Self == null && MainScreen.self.gameObject.activeSelf, 15), "animation played to its end");
			m_Client.OpenMainWnd();
		}

		// The change window lists the bag's gear of the hero's colour; the chosen piece goes on
		// the hero (the window shows it worn) and the piece it replaces comes back into the bag.
		[Fact]
		public void GearChangePutsTheItemOnAndTheOldPieceInTheBag()
		{
			DB_HERO_DATA hero = NewHero(1001);
			GiveItem(301);
			MainScreen.self.OpenEquipChangeWnd(hero, (byte)EquipWnd_Ver2.EquipType.WEAPON);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<EquipChangeWnd_Ver2>.m_Self != null && GeneralWnd<EquipChangeWnd_Ver2>.m_Self.gameObject.activeInHierarchy && GeneralWnd<EquipChangeWnd_Ver2>.m_Self.m_EquipAreaGrid.GetComponentsInChildren<ItemObj>().Length == 1, 10), "the bag's blade");
			m_Client.PressWhenSet(GeneralWnd<EquipChangeWnd_Ver2>.m_Self.m_EquipAreaGrid.GetComponentsInChildren<ItemObj>()[0].m_Bg.gameObject);
			m_Client.PressWhenSet(GeneralWnd<EquipChangeWnd_Ver2>.m_Self.m_MoneyBtn.gameObject);
			PressYes();
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas[hero.lUniqID].uWeapon == 2011 && GData.PlayerParams.GetItemNum(305) > 0, 10), "blade on, old sword in the bag");
			Assert.Equal(0u, GData.PlayerParams.GetItemNum(301));
			Assert.Equal(_EQUIPDATA_.GetData(2011).pName, GeneralWnd<EquipChangeWnd_Ver2>.m_Self.m_HeroEquipName.text);
			m_Client.OpenMainWnd();
		}

		// The upgrade window's stones, chosen in the item select window (one stone pressed five
		// more times spends six, whose summed odds make one point sure), cost what SmithEquip says: short
		// of money the server refuses and keeps them; paid, it takes them and raises the gear.
		[Fact]
		public void UpgradeSpendsTheStonesAndMoneyAndRaisesTheGear()
		{
			GameServerStandIn.Player player = ServerPlayer();
			DB_HERO_DATA hero = NewHero(1001);
			// Other reinforcing stones in the bag (an explosion's rewards) go, so that the six given are the only choice.
			player.Items.RemoveAll(i => _ITEMDATA_.GetData(i.uXID) != null && _ITEMDATA_.GetData(i.uXID).cType >= 9 && _ITEMDATA_.GetData(i.uXID).cType <= 11);
			for (int i = 0; i < 6; i++)
				GiveItem(6101);
			player.Money = 100;
			MainScreen.self.OpenEquipUpgradeWnd(hero, (byte)EquipWnd_Ver2.EquipType.WEAPON);
			EquipUpgradeWnd2 wnd = GeneralWnd<EquipUpgradeWnd2>.m_Self;
			m_Client.PressWhenSet(wnd.m_SelectBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<ItemSelectWnd>.m_Self != null && GeneralWnd<ItemSelectWnd>.m_Self.m_Grid.GetComponentsInChildren<ItemObj>().Length == 1, 10), "the stones to choose");
			m_Client.PressWhenSet(GeneralWnd<ItemSelectWnd>.m_Self.m_Grid.GetComponentsInChildren<ItemObj>()[0].m_Bg.gameObject);
			m_Client.PressWhenSet(GeneralWnd<ItemSelectWnd>.m_Self.m_BtnConfirm);
			for (int i = 0; i < 5; i++)
				m_Client.Press(wnd.m_ItemGrid.GetComponentsInChildren<ItemObj>()[0].m_Bg.gameObject);
			int cost = Convert.ToInt32(2500 * 6 * Math.Pow(2f / 6f, 0.25));
			Assert.Equal(string.Format(_STRINGDATA_.GetString(8621), cost), wnd.m_CostMoney.text);
			m_Client.Press(wnd.m_UpgradeBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AlertWnd>.m_Self != null && GeneralWnd<AlertWnd>.m_Self.m_Text.text == _STRINGDATA_.GetString(1214), 10), "refused for money");
			Assert.Equal(6u, GData.PlayerParams.GetItemNum(6101));

			GeneralWnd<AlertWnd>.DestroyWnd();
			player.Money = cost;
			m_Client.Press(wnd.m_UpgradeBtn);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6101) == 0, 10), "stones spent");
			DB_HERO_DATA upgraded = GData.PlayerParams.m_HeroDatas[hero.lUniqID];
			Assert.True(upgraded.uWReinATK + upgraded.uWReinDEF + upgraded.uWReinHP + upgraded.uWReinCRIT >= 1, "a point won");
			Assert.Equal(0, GData.PlayerParams.m_SelfData.nMoney);
			m_Client.OpenMainWnd();
		}

		// The explode window shows the hero's rewards from the server; exploded for money, the
		// hero leaves the list and its certain items and its gear come into the bag.
		[Fact]
		public void ExplosionTakesTheHeroAndGivesItsRewards()
		{
			GameServerStandIn.Player player = ServerPlayer();
			DB_HERO_DATA hero = NewHero(2150);
			player.Money = GameServerStandIn.HeroesAndStages.SpecialPrice(9007);
			uint peaches = GData.PlayerParams.GetItemNum(701);
			uint swords = GData.PlayerParams.GetItemNum(305);
			MainScreen.self.OpenHeroExplodeWnd(hero);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<ExplodeWnd>.m_Self.m_OddsGetItemIcon[0].gameObject.activeSelf, 10), "the rewards shown");
			m_Client.PressWhenSet(GeneralWnd<ExplodeWnd>.m_Self.m_MoneyExplodeBtn.gameObject);
			PressYes();
			Assert.True(m_Client.RunUntil(() => !GData.PlayerParams.m_HeroDatas.ContainsKey(hero.lUniqID), 10), "hero gone");
			Assert.Equal(peaches + 1, GData.PlayerParams.GetItemNum(701));
			Assert.Equal(swords + 1, GData.PlayerParams.GetItemNum(305));
			Assert.Equal(0, GData.PlayerParams.m_SelfData.nMoney);
			// The explosion's animation ends with the note of what it gave.
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AlertWnd>.m_Self != null && GeneralWnd<AlertWnd>.m_Self.m_Text.text.Contains(_ITEMDATA_.GetData(305).pName), 10), "rewards' note");
			m_Client.OpenMainWnd();
		}

		// The explode window's certain items open their tip; the gift's tip (the Peach) shows its
		// good points and its stat range, also after the tip of an item that is no gift (the Potion).
		[Fact]
		public void ExplodeRewardsTipShowsTheGiftsPointsAfterAnotherItem()
		{
			DB_HERO_DATA hero = NewHero(2150);
			MainScreen.self.OpenHeroExplodeWnd(hero);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<ExplodeWnd>.m_Self.m_CertainlyGetItemIcon[1].spriteName == _ITEMDATA_.GetData(701).pIcon, 10), "the rewards shown");
			m_Client.PressWhenSet(GeneralWnd<ExplodeWnd>.m_Self.m_CertainlyGetItemBtn[0].gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<ItemTipWnd>.m_Self != null && GeneralWnd<ItemTipWnd>.m_Self.m_ItemName.text == _ITEMDATA_.GetData(6001).pName, 10), "the potion's tip");
			Assert.False(GeneralWnd<ItemTipWnd>.m_Self.m_LP.activeSelf || GeneralWnd<ItemTipWnd>.m_Self.m_Status.activeSelf);
			m_Client.Press(GeneralWnd<ExplodeWnd>.m_Self.m_CertainlyGetItemBtn[1].gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<ItemTipWnd>.m_Self.m_ItemName.text == _ITEMDATA_.GetData(701).pName, 10), "the peach's tip");
			Assert.True(GeneralWnd<ItemTipWnd>.m_Self.m_LP.activeSelf, "good points shown");
			Assert.True(GeneralWnd<ItemTipWnd>.m_Self.m_Status.activeSelf, "stat range shown");
			Assert.Equal(string.Format(_STRINGDATA_.GetString(_DBC_STID.COMMENT_4163), 4, 6), GeneralWnd<ItemTipWnd>.m_Self.m_StatusLabel.text);
			GeneralWnd<ItemTipWnd>.DestroyWnd();
			m_Client.OpenMainWnd();
		}

		// The item window sells the whole stack for the item's money price each.
		[Fact]
		public void SellingPaysTheItemsPrice()
		{
			GameServerStandIn.Player player = ServerPlayer();
			player.Items.RemoveAll(i => i.uXID == 6001);
			GameServerStandIn.HeroesAndStages.GiveItem(player, 6001, 1);
			GiveItem(6001);
			player.Money = 0;
			ItemDataWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -150f)).SetData(GData.PlayerParams.FindItem(6001));
			uint potions = GData.PlayerParams.GetItemNum(6001);
			m_Client.PressWhenSet(GeneralWnd<ItemDataWnd>.m_Self.m_SellBtn);
			PressYes();
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6001) == 0, 10), "potions sold");
			Assert.Equal((int)potions * _ITEMDATA_.GetData(6001).nMoneyPrice, GData.PlayerParams.m_SelfData.nMoney);
			GeneralWnd<ItemDataWnd>.DestroyWnd();
			m_Client.OpenMainWnd();
		}

		// A VIP 3 player of CH (the melting pot's level, below bulk use's VIP 4) is offered the injection
		// of an item with injection exp beside Sell and Use, in the wide layout that leaves it room.
		[Fact]
		public void InjectionBelowVip4KeepsTheWideLayout()
		{
			GameMainObject.Country country = GData.gameMainObject.m_Country;
			int points = GData.PlayerParams.m_SelfData.nTotalPoints;
			int exp = _ITEMDATA_.GetData(2005).iInjectExp;
			GData.gameMainObject.m_Country = GameMainObject.Country.CH;
			GData.PlayerParams.m_SelfData.nTotalPoints = (int)_EXPDATA_.g_VIPNeedPoint.GetExp(3);
			_ITEMDATA_.GetData(2005).iInjectExp = 10;
			try
			{
				GiveItem(2005);
				ItemDataWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -150f)).SetData(GData.PlayerParams.FindItem(2005));
				Assert.True(GeneralWnd<ItemDataWnd>.m_Self.m_InjectionBtn.activeSelf, "injection offered");
				Assert.Equal(new Vector3(260, 0, 0), GeneralWnd<ItemDataWnd>.m_Self.m_SellBtn.transform.localPosition);
				Assert.Equal(new Vector3(-60, 0, 0), GeneralWnd<ItemDataWnd>.m_Self.m_UseBtn.transform.localPosition);
			}
			finally
			{
				_ITEMDATA_.GetData(2005).iInjectExp = exp;
				GData.PlayerParams.m_SelfData.nTotalPoints = points;
				GData.gameMainObject.m_Country = country;
				GeneralWnd<ItemDataWnd>.DestroyWnd();
				m_Client.OpenMainWnd();
			}
		}

		// A choice box (type 20) opens its window of the box's items; the one chosen and
		// received comes into the bag for the box.
		[Fact]
		public void ChoiceBoxGivesTheChosenItem()
		{
			GiveItem(7001);
			uint stones = GData.PlayerParams.GetItemNum(6002);
			ItemDataWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -150f)).SetData(GData.PlayerParams.FindItem(7001));
			m_Client.PressWhenSet(GeneralWnd<ItemDataWnd>.m_Self.m_UseBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<ItemAppointWnd>.m_Self != null && GeneralWnd<ItemAppointWnd>.m_Self.m_ItemObjList.Count == 3, 10), "the box's items");
			// Its rows are made again as the bag's reload comes in.
			m_Client.Press(m_Client.WaitUntilSet(() => GeneralWnd<ItemAppointWnd>.m_Self.m_ItemObjList.Find(o => o.m_ItemID == 6002).m_Bg.gameObject));
			m_Client.PressWhenSet(GeneralWnd<ItemAppointWnd>.m_Self.m_ReceiveButton);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6002) == stones + 1, 10), "the stone chosen");
			Assert.Equal(0u, GData.PlayerParams.GetItemNum(7001));
			GeneralWnd<ItemAppointWnd>.DestroyWnd();
			GeneralWnd<ItemDataWnd>.DestroyWnd();
			m_Client.OpenMainWnd();
		}

		// The equipment window's buff draw (group 5, in recycling points) puts a buff on the weapon;
		// a second draw over it, answered "keep old", puts the first back; extracted for special product
		// 9722's price, it comes into the bag as a skill ball and leaves the weapon bare.
		[Fact]
		public void EquipBuffIsDrawnKeptAndExtractedIntoASkillBall()
		{
			DB_HERO_DATA hero = NewHero(1001);
			ServerPlayer().RecyclingPoint = GData.PlayerParams.m_SelfData.nRecyclingPoint = 100 + GameServerStandIn.HeroesAndStages.SpecialPrice(9722);
			MainScreen.self.OpenEquipWnd(hero);
			m_Client.PressWhenSet(GeneralWnd<EquipWnd_Ver2>.m_Self.m_DrawBuffBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<DrawEquipBuffWnd>.m_Self != null && GeneralWnd<DrawEquipBuffWnd>.m_Self.gameObject.activeInHierarchy, 10), "draw window");
			DB_EQUIP_BUFF_DATA first = null;
			for (int draw = 0; draw < 2; draw++)
			{
				DB_EQUIP_BUFF_DATA before = GData.PlayerParams.m_HeroDatas[hero.lUniqID].pWBuff;
				m_Client.PressWhenSet(GeneralWnd<DrawEquipBuffWnd>.m_Self.m_DrawBtns[4]);
				PressYes();
				Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas[hero.lUniqID].pWBuff != before && !GeneralWnd<DrawEquipBuffWnd>.m_Self.m_bAnim, 15), "buff drawn");
				first = first ?? GData.PlayerParams.m_HeroDatas[hero.lUniqID].pWBuff;
			}
			// The second asks whether to keep the old buff.
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AlertYesNo>.m_Self != null, 10), "keep the old buff?");
			m_Client.PressWhenSet(GeneralWnd<AlertYesNo>.m_Self.m_Cancel);
			// The server has taken the answer once it holds no replaced buff: a second draw of the same kind and odds as
			// the first would otherwise pass the wait before the answer is sent.
			Assert.True(m_Client.RunUntil(() => ServerPlayer().BuffReplaced == null && GData.PlayerParams.m_HeroDatas[hero.lUniqID].pWBuff.fProb == first.fProb && GData.PlayerParams.m_HeroDatas[hero.lUniqID].pWBuff.cBufftype == first.cBufftype, 10), "old buff kept");
			Assert.Equal(first.fScale, ServerPlayer().Heroes.Find(h => h.lUniqID == hero.lUniqID).pWBuff.fScale);

			uint ball = TransData.GetSkillBallID(first);
			uint balls = GData.PlayerParams.GetItemNum(ball);
			GameObject.DestroyImmediate(GeneralWnd<DrawEquipBuffWnd>.m_Self.gameObject);
			GeneralWnd<EquipWnd_Ver2>.m_Self.gameObject.SetActive(true);
			m_Client.Press(GeneralWnd<EquipWnd_Ver2>.m_Self.m_ExtractBtn);
			PressYes();
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(ball) == balls + 1, 10), "skill ball in the bag");
			Assert.Equal(0, GData.PlayerParams.m_HeroDatas[hero.lUniqID].pWBuff.cBufftype);
			Assert.Equal(0, GData.PlayerParams.m_SelfData.nRecyclingPoint);
			m_Client.OpenMainWnd();
		}

		// The workshop's reset, paid in points without a reset scroll, undoes every research.
		[Fact]
		public void WorkshopResetUndoesTheResearch()
		{
			GameServerStandIn.Player player = ServerPlayer();
			player.Money = 1000;
			player.Level = Math.Max(player.Level, 3);
			NetworkTask.PostPacket(new C2M_TechResearch() { uTechID = 901 });
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_TechDatas.ContainsKey(901) && GData.PlayerParams.m_SelfData.nLevel >= 3, 10), "a research");
			int points = player.FreePoints;
			MainScreen.self.OpenWorkShopWnd();
			Assert.True(m_Client.RunUntil(() => GeneralWnd<WorkShopWnd>.m_Self != null && GeneralWnd<WorkShopWnd>.m_Self.gameObject.activeInHierarchy, 10), "workshop");
			m_Client.PressWhenSet(GeneralWnd<WorkShopWnd>.m_Self.m_ResetTectPointsBtn);
			PressYes();
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_TechDatas.Count == 0, 10), "research undone");
			Assert.Empty(player.Techs);
			Assert.Equal(points - GameServerStandIn.HeroesAndStages.SpecialPrice(9004), player.FreePoints);
			m_Client.OpenMainWnd();
		}

		// The princess: a lesson (training) plays its scene to the result and raises her
		// feeling for the hero; with the day's interactions used up the window offers to buy more instead.
		[Fact]
		public void PrincessLessonPlaysItsSceneAndRaisesTheFeeling()
		{
			GameServerStandIn.Player player = ServerPlayer();
			DB_HERO_DATA hero = GData.PlayerParams.GetMainHero();
			uint pic = _HERODATA_.GetData(hero.uXID).uPicid;
			DB_HERO_FEELING before;
			int favorability = GData.PlayerParams.m_HeroFeelings.TryGetValue(pic, out before) ? before.iFavorability : 0;
			MainScreen.self.OpenPrincessWnd(hero);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<PrincessWnd>.m_Self != null && GeneralWnd<PrincessWnd>.m_Self.gameObject.activeInHierarchy, 10), "princess");
			m_Client.PressWhenSet(GeneralWnd<PrincessWnd>.m_Self.m_GotoBtns[3]);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<LikeAbilityWnd>.m_Self != null && GeneralWnd<LikeAbilityWnd>.m_Self.m_ResultBase[0].activeSelf, 10), "training scene played to its result");
			Assert.Equal(favorability + 10, GData.PlayerParams.m_HeroFeelings[pic].iFavorability);
			Assert.Equal(player.Interactive, GData.PlayerParams.m_SelfData.iInteractive);

			GeneralWnd<LikeAbilityWnd>.DestroyWnd();
			player.Interactive = 10;
			m_Client.Press(GeneralWnd<PrincessWnd>.m_Self.m_GotoBtns[6]);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AlertYesNo>.m_Self != null, 10), "buy more interactions");
			Assert.True(GeneralWnd<LikeAbilityWnd>.m_Self == null, "no lesson");
			GeneralWnd<AlertYesNo>.DestroyWnd();
			player.Interactive = 0;
			GeneralWnd<PrincessWnd>.DestroyWnd();
			m_Client.OpenMainWnd();
		}

		// The princess's head: a press held on it while the pointer moves over the hero's touch
		// area (herogroup.xml) for a second strokes it, which spends an interaction and raises her favour.
		[Fact]
		public void PrincessHeadStrokedRaisesTheFavour()
		{
			DB_HERO_DATA hero = GData.PlayerParams.GetMainHero();
			uint pic = _HERODATA_.GetData(hero.uXID).uPicid;
			DB_HERO_FEELING feeling;
			int favorability = GData.PlayerParams.m_HeroFeelings.TryGetValue(pic, out feeling) ? feeling.iFavorability : 0;
			InteractiveWnd wnd = InteractiveWnd.Create(GData.m_MainPanel.transform, Vector3.zero, hero);
			Assert.True(m_Client.RunUntil(() => UIEventListener.Get(wnd.m_TouchHeadBtn).onPress != null, 10), "head's listener");
			UIEventListener.Get(wnd.m_TouchHeadBtn).onPress(wnd.m_TouchHeadBtn, true);
			// To and fro each frame over the middle of the touch area "0 300 240 200" (from the screen's centre).
			Assert.True(m_Client.RunUntil(delegate
			{
				Input.mousePosition = new Vector3(Input.mousePosition.x == 350f ? 370f : 350f, 940f, 0f);
				return GData.PlayerParams.m_HeroFeelings.TryGetValue(pic, out feeling) && feeling.iFavorability == favorability + 10;
			}, 10), "stroked");
			Assert.Equal(ServerPlayer().Interactive, GData.PlayerParams.m_SelfData.iInteractive);
			UIEventListener.Get(wnd.m_TouchHeadBtn).onPress(wnd.m_TouchHeadBtn, false);
			Input.mousePosition = Vector3.zero;
			ServerPlayer().Interactive = 0;
			GeneralWnd<InteractiveWnd>.DestroyWnd();
			m_Client.OpenMainWnd();
		}

		// Items changed on the server are reloaded (C2M_ReloadItemData) before the item menu opens,
		// and the menu lays out its items with a guide up whose last line shows (the workshop's, group 17).
		[Fact]
		public void ItemMenuOpensWithTheServersItems()
		{
			DB_ITEM_DATA potion = new DB_ITEM_DATA();
			potion.lUniqID = m_Client.Server.Players.NextID();
			potion.lAccID = GData.PlayerParams.m_SelfData.login_id;
			potion.uXID = 6001;
			potion.uNum = 3;
			ServerPlayer().Items.Add(potion);
			GiveItem(6002);
			GData.PlayerParams.m_ReloadItem = true;
			NewHandWnd.ShowNewHand(17);
			try
			{
				Assert.True(m_Client.RunUntil(() => NewHandWnd.m_Self.CanNext() && UIEventListener.Get(NewHandWnd.m_Self.m_NextBtn).onClick != null, 10), "guide's first line");
				m_Client.Press(NewHandWnd.m_Self.m_NextBtn);
				Assert.True(m_Client.RunUntil(() => NewHandWnd.m_Self.m_uPlayIndex > NewHandWnd.m_Self.m_uPlayIndexMax, 10), "guide's last line");
				MainScreen.self.OpenItemMenuWnd();

				Assert.True(m_Client.RunUntil(() => GeneralWnd<ItemMenu>.m_Self != null, 10), "item menu");
				Assert.Equal(3u, GData.PlayerParams.m_ItemDatas[potion.lUniqID].uNum);
				m_Client.PressWhenSet(GeneralWnd<ItemMenu>.m_Self.m_SortObj[0]);
				Assert.True(m_Client.RunUntil(() => GeneralWnd<ItemMenu>.m_Self.GetComponentsInChildren<ItemObj_v2>().Count(i => i.enabled) > 1, 10), "items laid out");
			}
			finally
			{
				UnityEngine.Object.DestroyImmediate(NewHandWnd.m_Self.gameObject);
				m_Client.OpenMainWnd();
			}
		}

		// The combine window's recipe (two potions into a rank stone, consume type 1, which its
		// cost label shows as money) takes the potions and the money and gives the stone.
		[Fact]
		public void CombineTakesTheRecipesMaterialsAndMoney()
		{
			GameServerStandIn.Player player = ServerPlayer();
			GiveItem(6001);
			GiveItem(6001);
			player.Money = 100;
			uint potions = GData.PlayerParams.GetItemNum(6001);
			uint stones = GData.PlayerParams.GetItemNum(6002);
			MainScreen.self.CreateAndOpenCombineWnd(null);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<CombineWnd>.m_Self != null && GeneralWnd<CombineWnd>.m_Self.gameObject.activeInHierarchy, 10), "combine window");
			m_Client.PressWhenSet(GeneralWnd<CombineWnd>.m_Self.m_ItemBtns[0]);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<CombineWnd>.m_Self.GetComponentsInChildren<CombineItemViewObj>().Length == 1, 10), "the recipe");
			m_Client.PressWhenSet(GeneralWnd<CombineWnd>.m_Self.GetComponentsInChildren<CombineItemViewObj>()[0].m_Bg.gameObject);
			m_Client.PressWhenSet(GeneralWnd<CombineWnd>.m_Self.m_CombineOne);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6002) == stones + 1, 10), "a rank stone");
			Assert.Equal(potions - 2, GData.PlayerParams.GetItemNum(6001));
			Assert.Equal(0, player.Money);
			m_Client.OpenMainWnd();
		}

		// The hero window's team button opens the party editor; a second hero is put in, the
		// two trade places (one dropped on the other), one is taken out; leaving the editor saves the
		// party on the server, and the editor opened again shows it; a second party is kept beside it.
		[Fact]
		public void PartyEditorPutsSwapsAndTakesOutHeroes()
		{
			GameServerStandIn.Player player = ServerPlayer();
			long mainID = player.Heroes[0].lUniqID;
			DB_HERO_DATA second = new DB_HERO_DATA();
			second.lUniqID = m_Client.Server.Players.NextID();
			second.uXID = 1001;
			second.nLevel = 1;
			player.Heroes.Add(second);
			NetworkTask.PostPacket(new C2M_LoadMainWndData());
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas.ContainsKey(second.lUniqID), 10), "second hero");

			PartyHeroObj[] places = OpenPartyEditor();
			Assert.Equal(mainID, places[0].GetHeroUID());
			PickForPlace(places[1], second.lUniqID);
			Assert.Equal(second.lUniqID, places[1].GetHeroUID());
			UIEventListener.Get(places[1].m_EventBtn).onDrop(places[1].m_EventBtn, places[0].m_EventBtn);
			Assert.True(m_Client.RunUntil(() => places[0].GetHeroUID() == second.lUniqID && places[1].GetHeroUID() == mainID, 10), "traded places");
			PickForPlace(places[1], mainID);
			Assert.Equal(0, places[1].GetHeroUID());

			m_Client.Press(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
			// The save's reply reloads the client's parties.
			DB_PARTY saved = null;
			Assert.True(m_Client.RunUntil(() => GeneralWnd<PartyWnd>.m_Self == null && NetworkTask.m_Connecting == null && (saved = GData.PlayerParams.m_Party[0]).lMain1 == second.lUniqID, 10), "party saved");
			Assert.DoesNotContain(mainID, new[] { saved.lMain2, saved.lMain3, saved.lMain4, saved.lSub1, saved.lSub2 });

			places = OpenPartyEditor();
			Assert.Equal(second.lUniqID, places[0].GetHeroUID());
			Assert.Equal(0, places[1].GetHeroUID());
			// Party 2 takes the main hero; each save's reply reloads the client's three parties, and both stay as saved.
			FlipParty(GeneralWnd<PartyWnd>.m_Self.m_ChangeSelectPartyBtnRight, "Party 2");
			PickForPlace(GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_PartyHeroObjs[0], mainID);
			FlipParty(GeneralWnd<PartyWnd>.m_Self.m_ChangeSelectPartyBtnLeft, "Party 1");
			Assert.Equal(second.lUniqID, GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_PartyHeroObjs[0].GetHeroUID());
			GeneralWnd<PartyWnd>.DestroyWnd();
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_Party[1].lMain1 == mainID && GData.PlayerParams.m_Party[0].lMain1 == second.lUniqID, 10), "both parties kept");
			m_Client.OpenMainWnd();
		}

		// The editor closed by the back key while its page still turns saves the party it
		// showed, and leaves the next party as it was.
		[Fact]
		public void PartyClosedWhileItsPageTurnsKeepsTheNextParty()
		{
			DB_HERO_DATA hero = NewHero(1001);
			PartyHeroObj[] places = OpenPartyEditor();
			int shown = PartyWnd.m_cParty, after = (shown + 1) % GData.PlayerParams.m_Party.Count;
			long[] next = Members(GData.PlayerParams.m_Party[after]);
			int place = Array.FindLastIndex(places, p => p.GetHeroUID() == 0);
			PickForPlace(places[place], hero.lUniqID);
			// The back key, pressed once the page's save is answered, while the next page comes in.
			string title = GeneralWnd<PartyWnd>.m_Self.m_SelectPartyTitle.text;
			m_Client.Press(GeneralWnd<PartyWnd>.m_Self.m_ChangeSelectPartyBtnRight);
			Assert.True(m_Client.RunUntil(() => Members(GData.PlayerParams.m_Party[shown]).Contains(hero.lUniqID), 10), "party saved");
			Assert.Equal(title, GeneralWnd<PartyWnd>.m_Self.m_SelectPartyTitle.text);
			m_Client.Press(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<PartyWnd>.m_Self == null, 10), "editor closed");
			// Frames for a while, in which a save of the next party would have been answered.
			m_Client.RunUntil(() => !Members(GData.PlayerParams.m_Party[after]).SequenceEqual(next), 2);
			Assert.Equal(next, Members(GData.PlayerParams.m_Party[after]));

			// The editor, which opens on the party last turned to, back on the one shown, and the hero
			// taken out again, so that no party keeps it after the test.
			OpenPartyEditor();
			FlipParty(GeneralWnd<PartyWnd>.m_Self.m_ChangeSelectPartyBtnLeft, title);
			PickForPlace(GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_PartyHeroObjs[place], hero.lUniqID);
			m_Client.Press(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<PartyWnd>.m_Self == null && NetworkTask.m_Connecting == null && !Members(GData.PlayerParams.m_Party[shown]).Contains(hero.lUniqID), 10), "hero taken out");
			m_Client.OpenMainWnd();
		}

		static long[] Members(DB_PARTY party)
		{
			return new[] { party.lMain1, party.lMain2, party.lMain3, party.lMain4, party.lSub1, party.lSub2 };
		}

		// The party guide (group 8) shows at the editor's opening until it has ended once; it
		// ends with the hero list open, and nothing is thrown.
		[Fact]
		public void PartyGuideShowsOnceAndEndsOverTheHeroList()
		{
			GData.PlayerParams.m_SelfData.lFlag &= ~(long)PlayerDBData.NEW_HAND_FLAG.SECOND_TEAM_EDIT;
			PartyHeroObj[] places = OpenPartyEditor();
			Assert.True(NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group.Values[0].uGroup == 8, "group 8");
			m_Client.Touch(places[1].m_EventBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_HeroSelectWnd != null, 10), "hero list");
			TextWriter output = Console.Out;
			StringWriter seen = new StringWriter();
			Console.SetOut(seen);
			try
			{
				NextGuideStep();
				NextGuideStep();
			}
			finally
			{
				Console.SetOut(output);
			}
			Assert.DoesNotContain("Exception", seen.ToString());
			Assert.True(NewHandWnd.m_Self == null, "group 8 ended");

			GeneralWnd<PartyWnd>.DestroyWnd();
			OpenPartyEditor();
			Assert.True(NewHandWnd.m_Self == null, "group 8 shown once");
			GeneralWnd<PartyWnd>.DestroyWnd();
			m_Client.OpenMainWnd();
		}

		// The guide's next button, pressed once the step shown has played (NewHandWnd.CanNext), and
		// frames until the guide has gone on to its next step or ended.
		void NextGuideStep()
		{
			Assert.True(m_Client.RunUntil(() => NewHandWnd.m_Self.CanNext(), 10), "guide step played");
			uint step = NewHandWnd.m_Self.m_uPlayIndex;
			m_Client.PressWhenSet(NewHandWnd.m_Self.m_NextBtn);
			Assert.True(m_Client.RunUntil(() => NewHandWnd.m_Self == null || NewHandWnd.m_Self.m_uPlayIndex != step, 10), "next guide step");
		}

		PartyHeroObj[] OpenPartyEditor()
		{
			MainScreen.self.OpenHeroWnd();
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_HeroWnd != null && MainScreen.self.m_HeroWnd.gameObject.activeInHierarchy, 10), "hero window");
			m_Client.PressWhenSet(MainScreen.self.m_HeroWnd.m_EditTeamBtn.gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<PartyWnd>.m_Self != null && GeneralWnd<PartyWnd>.m_Self.m_PartyObj != null, 10), "party editor");
			return GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_PartyHeroObjs;
		}

		// The editor's arrow pressed, until the other party's page has come in under its title.
		void FlipParty(GameObject arrow, string title)
		{
			m_Client.Press(arrow);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<PartyWnd>.m_Self.m_SelectPartyTitle.text == title, 10), title);
		}

		// A place of the party editor's picked in its hero list.
		void PickForPlace(PartyHeroObj place, long heroID)
		{
			m_Client.PickForPlace(GeneralWnd<PartyWnd>.m_Self.m_PartyObj, place, heroID);
		}

		// The guide's hand-on: a group whose end starts a group of one step leaves that step on the
		// screen, and the step's own end records its flag and closes the guide.
		[Fact]
		public void GuideGroupEndStartsAOneStepGroup()
		{
			GData.PlayerParams.m_SelfData.lFlag &= ~(long)PlayerDBData.NEW_HAND_FLAG.CREATE_ROLE_SUCCESS;
			NewHandWnd.ShowNewHand(24, () => NewHandWnd.ShowNewHand(2));
			NextGuideStep();
			NextGuideStep();
			Assert.True(m_Client.RunUntil(() => NewHandWnd.m_Self != null && NewHandWnd.m_Self.CanNext(), 10), "the one-step group is shown");
			Assert.Equal(2u, NewHandWnd.m_Self.m_Group.Values[0].uGroup);
			Assert.Equal(NewHandWnd.m_Self.m_Group.Values[0].pComment, NewHandWnd.m_Self.m_TalkPlayer.m_Comment.text);
			m_Client.Press(NewHandWnd.m_Self.m_NextBtn);
			Assert.True(NewHandWnd.m_Self == null);
			Assert.True(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.CREATE_ROLE_SUCCESS));
		}

		// In the quest guide (group 40) a category opens only when it has a reward waiting; an
		// achievement the player's points buy is one, and the achievement button bears its counter.
		[Fact]
		public void QuestGuideOpensTheAchievementsThePointsBuy()
		{
			int points = GData.PlayerParams.m_SelfData.nAchievement;
			GData.PlayerParams.m_SelfData.nAchievement = 1;
			try
			{
				MainScreen.self.OpenQuestListWnd();
				Assert.True(m_Client.RunUntil(() => CountObj.g_CountObjList.ContainsKey(CountObj.CountType.QUEST_ACHIEVEMENT), 10), "achievement counter");
				NewHandWnd.ShowNewHand(40);
				m_Client.PressWhenSet(MainScreen.self.m_QuestWndList.m_QuestBtns[4]);
				Assert.True(m_Client.RunUntil(() => MainScreen.self.m_QuestWndList.m_QuestWnd != null && MainScreen.self.m_QuestWndList.m_QuestWnd.m_WndType == QuestWnd.WndType.ACHIEVEMENT, 10), "achievements");
			}
			finally
			{
				GData.PlayerParams.m_SelfData.nAchievement = points;
				if (NewHandWnd.m_Self != null)
					UnityEngine.Object.DestroyImmediate(NewHandWnd.m_Self.gameObject);
				m_Client.OpenMainWnd();
			}
		}

		// Map, area, stage, support hero, party and battle; the battle calculation runs the
		// stage to a win, the verified result opens the report with the map row's rewards (its
		// first-win money), the stage's stamina is spent and the main screen shows what was won, the
		// stage is marked cleared, and the report's end closes the battle back onto the map's stage
		// list. The stage's support hero (its map row's cooperation_hero, the helpers' first) stands in
		// the battle beside the party at cooperation_herolv and attacks from its place.
		[Fact]
		public void StageBattleIsWonReportedAndLeadsBackToTheMap()
		{
			// Heroes strong enough for the stage (the server builds the battle's team from them), not so strong
			// that the stage's one foe falls before the support hero's turn.
			ServerPlayer().Heroes.ForEach(h => h.nLevel = 5);
			m_Client.Press(MainScreen.self.m_MenuBtn[1].gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<MapWnd2>.m_Self != null && Child(GeneralWnd<MapWnd2>.m_Self.m_MapPointArea.transform).GetComponent<MapPointObj>() != null, 10), "map points");
			m_Client.WaitForTheClickThrottle();
			MapPointObj point = GeneralWnd<MapWnd2>.m_Self.m_MapPointArea.GetComponentsInChildren<MapPointObj>().First();
			m_Client.Touch(point.gameObject);
			Assert.True(m_Client.RunUntil(() => Child(GeneralWnd<MapWnd2>.m_Self.m_MapAreaGrid.transform) != null, 10), "areas");
			m_Client.WaitForTheClickThrottle();
			m_Client.Touch(Child(GeneralWnd<MapWnd2>.m_Self.m_MapAreaGrid.transform));
			Assert.True(m_Client.RunUntil(() => Child(GeneralWnd<MapWnd2>.m_Self.m_MapGrid.transform) != null, 10), "stages");
			m_Client.WaitForTheClickThrottle();
			MapObj stage = Child(GeneralWnd<MapWnd2>.m_Self.m_MapGrid.transform).GetComponent<MapObj>();
			uint mapID = stage.m_uMapID;
			m_Client.Touch(stage.gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<InviteFriendBattleWnd>.m_Self != null && GeneralWnd<InviteFriendBattleWnd>.m_Self.GetComponentsInChildren<InviteFriendObj>().Length > 0, 10), "support heroes");
			m_Client.Press(GeneralWnd<InviteFriendBattleWnd>.m_Self.GetComponentsInChildren<InviteFriendObj>()[0].m_InviteBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<PartyWnd>.m_Self != null && GeneralWnd<PartyWnd>.m_Self.m_PartyObj != null, 10), "party");
			TELRELIN.GameData._MAPDATA_ row = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPDATA_>.GetData(mapID);
			Func<int> ap = () => GData.PlayerParams.GetAP(GData.PlayerParams.GetServerTimeTicks(), GData.PlayerParams.GetApLimit());
			int apBefore = ap(), moneyBefore = GData.PlayerParams.m_SelfData.nMoney;
			long expBefore = GData.PlayerParams.m_SelfData.lExp;
			m_Client.Press(GeneralWnd<PartyWnd>.m_Self.m_GoBattleBtn);
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.bCanCtrlStart, 20), "battle");
			Assert.Equal(apBefore - row.nCostAP, ap());
			BattleWnd battle = MainScreen.self.m_BattleWnd;
			BattleUnitUI support = battle.m_BattleUnitUIs.Values.FirstOrDefault(u => u.m_NameText.text == _GAMEDATA_<uint, _HERODATA_>.GetData(row.uCooperationHero).pName);
			Assert.NotNull(support);
			Assert.Equal("Lv." + row.uCooperationHeroLv, support.m_Level.text);
			m_Client.Press(battle.m_StartBtn);
			Assert.True(m_Client.RunUntil(() => battle.m_BattleAction.m_TeamCmd.Any(c => c.BCmd == TELRELIN.Battle.BattleCmd.HERO_ATK && c.cActTeam == TELRELIN.Battle.BattleCalc.TeamIndex(false) && c.ActTeamPos == support.m_TeamPos), 60), "the support hero attacks");

			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd.m_BattleReportWnd != null, 90), "report");
			Assert.True(MainScreen.self.m_BattleWnd.m_BattleReportWnd.m_ptl.bWin);
			Assert.Equal(mapID, MainScreen.self.m_BattleWnd.m_MapID);
			Assert.True(MainScreen.self.m_BattleWnd.m_FirstWin);
			Assert.Equal(row.nPlayerExp, MainScreen.self.m_BattleWnd.m_BattleReportWnd.m_ptl.nAddPlayerExp);
			Assert.Equal(expBefore + row.nPlayerExp, GData.PlayerParams.m_SelfData.lExp);
			Assert.Equal(moneyBefore + row.nFirstMoney, GData.PlayerParams.m_SelfData.nMoney);
			Assert.Equal(GData.PlayerParams.m_SelfData.nMoney.ToString(), MainScreen.self.m_Money.text);
			Assert.Equal(1, GData.PlayerParams.GetMapRate(mapID));

			Assert.True(m_Client.RunUntil(() =>
			{
				if (battle.m_BattleReportWnd != null)
					battle.m_BattleReportWnd.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				return MainScreen.self.m_BattleWnd == null && GeneralWnd<MapWnd2>.m_Self != null && MapWnd2.m_NowPage == 3;
			}, 30), "back on the map's stages");
			m_Client.OpenMainWnd();
		}

		// A stage's talk line with the white fade before a line of another background: the next
		// line's background is put in while the white covers the screen.
		[Fact]
		public void WhiteFadeSwapsInTheNextLinesBackground()
		{
			_MAINTALKDATA_ line = _GAMEDATA_<uint, _MAINTALKDATA_>.GetData(1), next = _GAMEDATA_<uint, _MAINTALKDATA_>.GetData(2);
			System.Reflection.FieldInfo nextIDs = typeof(_MAINTALKDATA_).GetField("NextStr", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			line.cEffect = _MAINTALKDATA_.Effect.FULL_WHITE_ALPHA_IN_AND_OUT;
			nextIDs.SetValue(line, "2");
			next.cBGPic = _MAINTALKDATA_.MapBGType.SAKURA;
			try
			{
				MainScreen.self.OpenTalkWnd(GData.PlayerParams.GetMainHero().uXID);
				TalkWnd talk = MainScreen.self.m_TalkWnd;
				talk.MainTalkPlay(1, null);
				Assert.True(m_Client.RunUntil(() => talk.m_BG.spriteName == "01", 5), "next line's background under the white");
				talk.Close();
			}
			finally
			{
				line.cEffect = _MAINTALKDATA_.Effect.NONE;
				nextIDs.SetValue(line, string.Empty);
				next.cBGPic = _MAINTALKDATA_.MapBGType.BLACK;
				m_Client.OpenMainWnd();
			}
		}

		// A stage's battle as the party window asks for it (C2M_CreateBattle), at its start.
		BattleWnd OpenBattle(uint mapID)
		{
			NetworkTask.PostPacket(new C2M_CreateBattle { uMapID = mapID });
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.bCanCtrlStart, 20), "battle");
			return MainScreen.self.m_BattleWnd;
		}

		// Ends the battle at its report as the player does, the report tapped away.
		void CloseBattle(BattleWnd battle)
		{
			Assert.True(m_Client.TapTheReportUntil(battle, () => MainScreen.self.m_BattleWnd == null, 90), "battle closed");
			m_Client.OpenMainWnd();
		}

		// A lost stage (a level 1 party against Old Forest 2's level 30 waves): the defeat's prompt names
		// the Revive Stone held, its OK takes the stone on the server and the party fights on from the
		// command count sent (BattleWnd.RebirthAct); the next defeat is revived for points, and the one
		// after it, the points spent, offers no revive and ends the battle with its report.
		[Fact]
		public void LostStageIsRevivedWithAReviveStone()
		{
			GameServerStandIn.Player player = ServerPlayer();
			player.Heroes.ForEach(h => h.nLevel = 1);
			player.Items.RemoveAll(i => i.uXID == 1014);
			GiveItem(1014);
			int points = player.FreePoints;
			BattleWnd battle = OpenBattle(302);
			m_Client.Press(battle.m_StartBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AlertYesNo>.m_Self != null, 90), "revive prompt");
			Assert.Contains("Revive Stone", GeneralWnd<AlertYesNo>.m_Self.m_Text.text);
			int commands = battle.m_BattleAction.m_TeamCmd.Count;
			m_Client.PressWhenSet(GeneralWnd<AlertYesNo>.m_Self.m_OK);
			Assert.True(m_Client.RunUntil(() => battle.m_BattleAction.m_ReBirth.ContainsKey(commands), 10), "revived");
			Assert.False(battle.m_bLose);
			Assert.Null(player.Items.Find(i => i.uXID == 1014));
			Assert.Null(GData.PlayerParams.FindItem(1014));
			Assert.Equal(points, player.FreePoints);
			// Lost again with no stone: the revive's price in points, all the player has, is taken, and the
			// points sent after it reach the top bar, so that the next defeat offers no revive.
			player.FreePoints = GData.PlayerParams.m_SelfData.nFreePoints = GameServerStandIn.HeroesAndStages.SpecialPrice(9005);
			m_Client.Press(battle.m_StartBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AlertYesNo>.m_Self != null, 90), "revive offered for points");
			m_Client.PressWhenSet(GeneralWnd<AlertYesNo>.m_Self.m_OK);
			Assert.True(m_Client.RunUntil(() => player.FreePoints == 0 && MainScreen.self.m_Point.text == "0" && GeneralWnd<AlertYesNo>.m_Self == null, 10), "points shown");
			m_Client.Press(battle.m_StartBtn);
			bool offered = false;
			Assert.True(m_Client.RunUntil(() => (offered |= GeneralWnd<AlertYesNo>.m_Self != null) || battle.m_BattleReportWnd != null, 90), "lost");
			Assert.False(offered, "a revive offered with the points spent");
			player.FreePoints = GData.PlayerParams.m_SelfData.nFreePoints = points;
			CloseBattle(battle);
		}

		// A cleared stage skipped: the server plays its battle out and the verification's report shows the win.
		[Fact]
		public void SkippedStageEndsWithItsReport()
		{
			ServerPlayer().Heroes.ForEach(h => h.nLevel = 30);
			BattleWnd battle = OpenBattle(201);
			m_Client.Press(battle.m_StartBtn);
			Assert.True(m_Client.RunUntil(() => battle.m_BattleReportWnd != null, 90), "first win");
			CloseBattle(battle);
			battle = OpenBattle(201);
			m_Client.Press(battle.m_SkipBtn);
			Assert.True(m_Client.RunUntil(() => battle.m_BattleReportWnd != null, 20), "report of the skip");
			Assert.True(battle.m_BattleReportWnd.m_ptl.bWin);
			Assert.Equal(201u, battle.m_MapID);
			CloseBattle(battle);
		}

		// Wanderer's Camp 2's wandering boss, taken on over the stage's report: the report is hidden
		// through the boss fight, then shows the boss's reward, and its end closes the battle.
		[Fact]
		public void AddendumBossIsFoughtUnderTheStagesReportThatShowsItsReward()
		{
			ServerPlayer().Heroes.ForEach(h => h.nLevel = 30);
			BattleWnd battle = OpenBattle(802);
			m_Client.Press(battle.m_StartBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AddendumBossWnd>.m_Self != null, 90), "boss offered");
			BattleReportWnd report = battle.m_BattleReportWnd;
			m_Client.Press(GeneralWnd<AddendumBossWnd>.m_Self.m_ChallengeBtn);
			Assert.False(report.gameObject.activeInHierarchy, "the stage's report over the boss fight");
			Assert.True(m_Client.RunUntil(() => report.m_AddendBossObj.activeInHierarchy, 90), "the boss's reward on the stage's report");
			CloseBattle(battle);
		}

		// The main screen's buy AP: with no stamina and no drink held, the AP recovery window's second
		// drink is named in its prompt, bought with points at its special product's price, and its
		// stamina (item 102's sp_val, 50) fills the bar on the main screen; bought again at full stamina, nothing is taken.
		[Fact]
		public void RecoverApWindowBuysADrinkThatRefillsStamina()
		{
			GameServerStandIn.Player player = ServerPlayer();
			player.Items.RemoveAll(i => i.uXID == 102);
			player.LastAPTime = GData.PlayerParams.m_SelfData.lLastAPTime = DateTime.Now.Ticks;
			int points = player.FreePoints;
			m_Client.Press(MainScreen.self.m_MenuTitle.m_BuyAPBtn);
			Assert.True(m_Client.RunUntil(() => RecoverApWnd.m_Self != null, 10), "AP recovery window");
			m_Client.Press(RecoverApWnd.m_Self.m_BuyBtns[1]);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AlertYesNo>.m_Self != null, 10), "prompt");
			Assert.Contains("Stamina Drink 50", GeneralWnd<AlertYesNo>.m_Self.m_Text.text);
			m_Client.PressWhenSet(GeneralWnd<AlertYesNo>.m_Self.m_OK);
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_AP.text.StartsWith("20[-]"), 10), "stamina refilled");
			Assert.Equal(points - 50, player.FreePoints);
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_Point.text == player.FreePoints.ToString(), 10), "points spent");
			// At full stamina the next one is refused (AP_OVERFLOW): nothing taken.
			m_Client.Press(RecoverApWnd.m_Self.m_BuyBtns[1]);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<AlertYesNo>.m_Self != null, 10), "prompt at full stamina");
			m_Client.PressWhenSet(GeneralWnd<AlertYesNo>.m_Self.m_OK);
			Assert.True(m_Client.Answered(), "refused");
			Assert.Equal(points - 50, player.FreePoints);
			BackKeys.self.PlayBack(null);
			player.LastAPTime = GData.PlayerParams.m_SelfData.lLastAPTime = DateTime.Now.Ticks - TimeSpan.TicksPerDay;
		}
	

		class ImmediateBattle : TELRELIN.Battle.BattleCalc
		{
			public bool? RightWon;
			public override void BattleWin() { RightWon = true; }
			public override void BattleLose() { RightWon = false; }
		}

		// The immediate battle's end, as each side's calculation reaches it: the side whose team is
		// down loses, whichever team struck last (the player who moves second sees the other side
		// move first, as the left team).
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ImmediateBattleIsLostByTheSideWhoseTeamIsDown(bool rightStrong)
		{
			byte right = TELRELIN.Battle.BattleCalc.TeamIndex(false), left = TELRELIN.Battle.BattleCalc.TeamIndex(true);
			ImmediateBattle battle = new ImmediateBattle();
			Assert.Equal(0, battle.StartImmediateBattle(7,
				new[] { new TELRELIN.Battle.CHero(1001, rightStrong ? 80 : 1, CTeamPos.Main_1, null, right) },
				new[] { new TELRELIN.Battle.CHero(1001, rightStrong ? 1 : 80, CTeamPos.Main_1, null, left) }, !rightStrong));
			for (int i = 0; i < 200 && battle.RightWon == null; i++)
				battle.TeamAction(new TELRELIN.Battle.TeamCmd(TELRELIN.Battle.BattleCmd.HERO_ATK, battle.cActTeam, battle.SearchToAct(battle.cActTeam)));
			Assert.Equal(rightStrong, battle.RightWon);
		}
	}
}
