using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TELRELIN.Battle;
using TELRELIN.Debug.Loggers;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace Oblefen.Tests
{
    /// <summary>
    /// Rules of the network library that LibraryTests' round trips do not reach: the unpacker's
    /// error path on short data, the game-data loaders' branches and lookups, and the battle's
    /// skill casting and healing. The tables are static, so this joins the "GameData" collection.
    /// </summary>
    [Collection("GameData")]
    public class LibraryRuleTests
    {
        // ---------------------------------------------------------------- unpacker

        static byte[] PackedLogin()
        {
            var p = new C2A_Login();
            p.pAccount = "account";
            p.pTime = "t";
            p.pTicket = "ticket";
            p.cSubSet = 3;
            p.login_id = 77;
            p.pVerify = "verify-text";
            p.bReconnect = true;
            p.uVersion = 9;
            p.pMobileAccount = "mobile";
            p.DefaultPack(true);
            return p.Data;
        }

        [Fact]
        public void UnpackingCutDataThrowsInsteadOfReturningPartFields()
        {
            byte[] data = PackedLogin();

            // Cut inside pVerify's text: its length prefix asks for more than is left.
            int cut = 4 + (2 + 7) + (2 + 1) + (2 + 6) + 1 + 8 + 2 + 3;
            Assert.Throws<IndexOutOfRangeException>(() => new C2A_Login().DefaultUnpack(data.Take(cut).ToArray(), true));
            // Cut inside uVersion, a fixed-size field read by BitConverter.
            int inVersion = 4 + (2 + 7) + (2 + 1) + (2 + 6) + 1 + 8 + (2 + 11) + 1 + 2;
            Assert.ThrowsAny<ArgumentException>(() => new C2A_Login().DefaultUnpack(data.Take(inVersion).ToArray(), true));
            // The whole buffer still unpacks.
            var whole = new C2A_Login();
            whole.DefaultUnpack(data, true);
            Assert.Equal("verify-text", whole.pVerify);
            Assert.Equal(data.Length, whole.UnpackedIndex);

            // An array count beyond the bytes left fails before the elements are read, and leaves
            // the cursor after the count.
            var u = new BinaryUnpacker(new byte[] { 0xFF, 0xFF, 1, 0, 0, 0 });
            Assert.Throws<IndexOutOfRangeException>(() => u.GetArray_int());
            Assert.Equal(2, u.Index);
            // A count that fits reads its elements.
            var ok = new BinaryUnpacker(new byte[] { 1, 0, 5, 0, 0, 0 });
            Assert.Equal(new[] { 5 }, ok.GetArray_int());
            Assert.Equal(6, ok.Index);
        }

        [Fact]
        public void StaminaUnderACapOf60CountsOnlyTheIntervalsThatPassed()
        {
            // The CH and JP cap is 60 AP, one every 5 minutes (PlayerParams.GetApLimit and GetAP);
            // ten minutes ago the bar was empty.
            long now = 636000000000000000L;
            var ap = new APData { lLastAPTime = now - 10 * 600000000L };
            Assert.Equal(2, ap.GetAP(now, 60, 5));
            Assert.Equal(4, ap.GetAPForVIP(now, 60, 5));
        }

        // ---------------------------------------------------------------- game data

        [Fact]
        public void IdTableKeepsTheFirstOfDuplicateIdsSkipsIdZeroAndRangesAreInclusive()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            TestSupport.LoadTable("<l><r id=\"3\" text=\"c\"/><r id=\"1\" text=\"a\"/><r id=\"3\" text=\"dup\"/>" +
                "<r id=\"5\" text=\"e\"/><r id=\"0\" text=\"z\"/></l>", t => _GAMEDATA_<_RESERVEDDATA_>.Load(t));

            Assert.Equal(3, _RESERVEDDATA_.GetMaxCount());
            Assert.Equal("c", _RESERVEDDATA_.GetString(3));
            Assert.Equal(string.Empty, _RESERVEDDATA_.GetString(2));
            Assert.Equal(1u, _RESERVEDDATA_.GetMinKey());
            Assert.Equal(5u, _RESERVEDDATA_.GetMaxKey());
            Assert.Equal(new[] { "c", "e" }, _RESERVEDDATA_.RangeData(2, 5).Select(r => r.pString));
            Assert.Equal(new[] { 1u, 3u }, _RESERVEDDATA_.Range(0, 4).Select(kv => kv.Key));
            Assert.Empty(_RESERVEDDATA_.RangeData(4, 4));
            Assert.Empty(_RESERVEDDATA_.RangeData(6, 9));
            Assert.Equal("e", _RESERVEDDATA_.GetByIndex(2).pString);
            Assert.Null(_RESERVEDDATA_.GetByIndex(3));

            // A reload replaces the table; a null list leaves it as it is.
            TestSupport.LoadTable("<l><r id=\"2\" text=\"b\"/></l>", t => _GAMEDATA_<_RESERVEDDATA_>.Load(t));
            _GAMEDATA_<_RESERVEDDATA_>.Load(null);
            Assert.Equal(1, _RESERVEDDATA_.GetMaxCount());
            Assert.Null(_RESERVEDDATA_.GetData(3));
        }

        [Fact]
        public void ReservedWordScanStopsAtTheFirstGapAndNameCheckRejectsSpaces()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            TestSupport.LoadTable("<l><r id=\"1\" text=\"foo\"/><r id=\"2\" text=\"bar\"/><r id=\"4\" text=\"baz\"/></l>",
                t => _GAMEDATA_<_RESERVEDDATA_>.Load(t));

            Assert.True(_GAMEDATA_.IsReservedWord("xbarx"));
            Assert.True(_GAMEDATA_.IsReservedWord("foo"));
            Assert.False(_GAMEDATA_.IsReservedWord("Foo"));
            Assert.False(_GAMEDATA_.IsReservedWord("baz"));

            Assert.True(_GAMEDATA_.IsSpecialWord_Name("a b"));
            Assert.True(_GAMEDATA_.IsSpecialWord_Name("a\u3000b"));
            Assert.False(_GAMEDATA_.IsSpecialWord("a b"));
            Assert.True(_GAMEDATA_.IsSpecialWord("a{b"));
            Assert.True(_GAMEDATA_.IsSpecialWord_Name(""));
            Assert.True(_GAMEDATA_.IsSpecialWord(""));
            Assert.False(_GAMEDATA_.IsSpecialWord_Name("name1"));
            Assert.True(_GAMEDATA_.IsStringLengthOver("\u3042\u3042", 5));
            Assert.False(_GAMEDATA_.IsStringLengthOver("\u3042\u3042", 6));
        }

        [Fact]
        public void AdventureLookupPicksTheFirstLevelTierAtOrAboveTheLevelCappedAtTheGroupsTop()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            TestSupport.LoadTable("<l>" +
                "<a id=\"91001\" group=\"9101\" lv=\"10\" name=\"low\"/>" +
                "<a id=\"91002\" group=\"9101\" lv=\"20\" name=\"mid-a\"/>" +
                "<a id=\"91003\" group=\"9101\" lv=\"20\" name=\"mid-b\"/>" +
                "<a id=\"91004\" group=\"9101\" lv=\"30\" name=\"top\"/>" +
                "<a id=\"91005\" group=\"9102\" lv=\"5\" name=\"other\"/>" +
                "</l>", t => _GAMEDATA_<_ADVANTRUE_>.Load(t));

            Assert.Equal("low", _ADVANTRUE_.GetAdvantureData(9101, 1).pName);
            Assert.Equal("low", _ADVANTRUE_.GetAdvantureData(9101, 10).pName);
            Assert.Equal("mid-a", _ADVANTRUE_.GetAdvantureData(9101, 11).pName);
            Assert.Equal("top", _ADVANTRUE_.GetAdvantureData(9101, 99).pName);
            Assert.Equal(new[] { "mid-a", "mid-b" }, _ADVANTRUE_.GetAdvantureDatas(9101, 15).Select(a => a.pName));
            Assert.Equal(new[] { "top" }, _ADVANTRUE_.GetAdvantureDatas(9101, 31).Select(a => a.pName));
            Assert.Null(_ADVANTRUE_.GetAdvantureData(9199, 1));
            Assert.Null(_ADVANTRUE_.GetAdvantureDatas(9199, 1));
            RemoveAdventureGroups(9101, 9102);
        }

        // The groups that a test's rows made stay in AdvantureGroupList, which no load clears; the
        // started client's adventure window would list them beside the shipped ones.
        static void RemoveAdventureGroups(params int[] groups)
        {
            foreach (int group in groups)
                _ADVANTRUE_.AdvantureGroupList.Remove(group);
        }

        [Fact]
        public void ReportTalkGivesTheFailTextOnALossAndPicksOnlyFilledLinesOnAWin()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            TestSupport.LoadTable("<l><t id=\"1\" name=\"one\" text3=\"well fought\" failtext=\"next time\"/>" +
                "<t id=\"2\" name=\"none\" failtext=\"lost\"/></l>", t => _GAMEDATA_<_REPORTTALK_>.Load(t));

            for (int i = 0; i < 5; i++)
            {
                Assert.Equal("well fought", _REPORTTALK_.GetReportTalk(1, true));
                Assert.Equal(2, _REPORTTALK_.GetReportTalkRandomIndex(1));
            }
            Assert.Equal("next time", _REPORTTALK_.GetReportTalk(1, false));
            Assert.Equal(string.Empty, _REPORTTALK_.GetReportTalk(2, true));
            Assert.Equal(-1, _REPORTTALK_.GetReportTalkRandomIndex(2));
            Assert.Equal(string.Empty, _REPORTTALK_.GetReportTalk(3, false));
        }

        [Fact]
        public void AnIntColumnThatIsNoNumberGivesTheDefaultAndFlagsTheLoadToExit()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            bool before = _GAMEDATA_.m_bNeedToExit;
            try
            {
                _GAMEDATA_.m_bNeedToExit = false;
                TestSupport.LoadTable("<l><a id=\"91101\" group=\"9111\" lv=\"0x1F\" cost_num=\"12\"/></l>", t => _GAMEDATA_<_ADVANTRUE_>.Load(t));
                Assert.False(_GAMEDATA_.m_bNeedToExit);
                Assert.Equal(31, _ADVANTRUE_.GetData(91101).nLv);
                Assert.Equal(12, _ADVANTRUE_.GetData(91101).nCostNum);

                TestSupport.LoadTable("<l><a id=\"91102\" group=\"9112\" lv=\"ten\" cost_num=\"0xZZ\"/></l>", t => _GAMEDATA_<_ADVANTRUE_>.Load(t));
                Assert.True(_GAMEDATA_.m_bNeedToExit);
                Assert.Equal(0, _ADVANTRUE_.GetData(91102).nLv);
                Assert.Equal(0, _ADVANTRUE_.GetData(91102).nCostNum);
            }
            finally
            {
                _GAMEDATA_.m_bNeedToExit = before;
                RemoveAdventureGroups(9111, 9112);
            }
        }

        [Fact]
        public void ReloadedEventTablesListOnlyTheNewRowsOfAnActivity()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            for (int load = 1; load <= 2; load++)
            {
                string rows = "<l><r id=\"1\" act_id=\"9301\" type=\"1\" target1=\"" + load + "\" activity_id=\"9301\" sd_pic_id=\"" + load +
                    "\" sp_mapid=\"9301\" title=\"" + load + "\"/></l>";
                string[] tables = { "point_collection", "acitivity", "herogroup", "challenge" };
                _GAMEDATA_.LoadDataFromXML(name => tables.Contains(name) ? new XmlTextReader(new StringReader(rows)) : null);
            }
            Assert.Equal(new[] { 2 }, _POINTCOLLECTIONDATA_.GetPointCollectionDataByType(9301).Select(r => r.iTargets[0]));
            Assert.Equal(new[] { 2 }, _ACTIVITYDATA_.GetActivityDataByType(9301).Select(r => r.iTargets[0]));
            Assert.Equal(new[] { 2u }, _HEROGROUPDATA_.GetHeroActivity(9301));
            Assert.Equal(new[] { "2" }, _CHALLENGEDATA_.GetChallengeDataByType(9301).Select(r => r.pTitle));
        }

        [Fact]
        public void ActivityStagePointsWithNoRecommendedHeroRowAreTheMapsOwn()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            TestSupport.LoadTable("<l><r id=\"1\" act_id=\"9302\" type=\"3\" bonus1=\"150\"/></l>", t => _ACTIVITYDATA_.Load(t));
            TestSupport.LoadTable("<l><m id=\"930201\" open=\"1\" activity_point=\"10\"/></l>", t => _MAPDATA_.Load(t));
            Assert.Equal(10, CalculationsData.GetActivityPoint(9302, new uint[] { 1 }, 0, 930201));
        }

        [Fact]
        public void RankUpOddsUseTheRatesOfThePaymentChosen()
        {
            // Money: 50 at the same rank and 100 a rank up; points: 100 both.
            Assert.Equal(16, _HERODATA_.RankUpProb(3, 3));
            Assert.Equal(75, _HERODATA_.RankUpProb(2, 3));
            Assert.Equal(33, _HERODATA_.RankUpProb(3, 3, true));
            Assert.Equal(100, _HERODATA_.RankUpProb(2, 3, true));
        }

        // ---------------------------------------------------------------- battle

        class QuietBattle : BattleCalc
        {
            public int losses;
            public override void BattleLose() { base.BattleLose(); losses++; }
        }

        // One hero a side, both at Main_1 (a front slot, so AFSkill is the active skill). Skill 100
        // is the weapon's normal hit; 200 an active hit at twice the ATK; 300 a normal self-heal; 400 a normal hit
        // that always puts buff 50 on its target;        // the berserk passive (no buffs) is read after a rebirth.
        static void LoadBattleTables(uint heroNormalSkill)
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            TestSupport.LoadTable("<l><herogroup id=\"1\" name=\"g\"/></l>", t => _GAMEDATA_<_HEROGROUPDATA_>.Load(t));
            TestSupport.LoadTable("<l><hero id=\"1\" pic_id=\"1\" name=\"Hero\" attrib=\"1\" hp=\"500\" atk=\"1000\" def=\"0\" crit=\"0\" weapon=\"10\" afskill=\"200\"/>" +
                "<hero id=\"2\" pic_id=\"1\" name=\"Foe\" attrib=\"1\" hp=\"5000\" atk=\"100\" def=\"0\" crit=\"0\" weapon=\"11\"/></l>",
                t => _GAMEDATA_<_HERODATA_>.Load(t));
            TestSupport.LoadTable("<l><equip id=\"10\" name=\"hero's\" nskill=\"" + heroNormalSkill + "\"/><equip id=\"11\" name=\"foe's\" nskill=\"100\"/></l>",
                t => _GAMEDATA_<_EQUIPDATA_>.Load(t));
            TestSupport.LoadTable("<l><skill id=\"100\" name=\"hit\" type=\"0\" target=\"2\" acttype=\"1\" atkscale=\"1\"/>" +
                "<skill id=\"200\" name=\"strike\" type=\"1\" target=\"2\" acttype=\"1\" atkscale=\"2\"/>" +
                "<skill id=\"300\" name=\"mend\" type=\"0\" target=\"0\" acttype=\"2\" atkscale=\"0.01\"/>" +
                "<skill id=\"400\" name=\"daze\" type=\"0\" target=\"2\" acttype=\"1\" atkscale=\"1\" buff1=\"50\" bprob1=\"1\"/>" +
                "<skill id=\"" + _SKILLDATA_.BerserkID + "\" name=\"berserk\" type=\"2\" target=\"0\"/></l>",
                t => _GAMEDATA_<_SKILLDATA_>.Load(t));
        }

        [Theory]
        [InlineData(_BUFFDATA_.BuffType.DIZZY, 899)]
        [InlineData(_BUFFDATA_.BuffType.STONE, 1)]
        public void StunnedOrStonedTeamLosesItsTurnAndAStonedHeroTakesOneDamage(_BUFFDATA_.BuffType type, int secondHit)
        {
            LoadBattleTables(400);
            TestSupport.LoadTable("<l><buff id=\"50\" name=\"hold\" bufftype=\"" + (int)type + "\" buffdur=\"2\" debuff=\"1\"/></l>", t => _GAMEDATA_<_BUFFDATA_>.Load(t));
            CHero hero, foe;
            var battle = StartBattle(out hero, out foe);
            byte right = BattleCalc.TeamIndex(false);
            byte left = BattleCalc.TeamIndex(true);

            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            Assert.Equal(5000 - 899, foe.nHP);
            Assert.Equal(left, battle.cActTeam);
            Assert.Equal(type == _BUFFDATA_.BuffType.DIZZY, foe.bDizzy);
            Assert.Equal(type == _BUFFDATA_.BuffType.STONE, foe.bStone);

            // The held foe's command is refused and the turn goes straight back, a round on.
            int round = battle.m_nRound;
            Assert.False(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, left, CTeamPos.Main_1)));
            Assert.Equal(right, battle.cActTeam);
            Assert.Equal(round + 1, battle.m_nRound);
            Assert.Equal(500, hero.nHP);

            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            Assert.Equal(5000 - 899 - secondHit, foe.nHP);
        }

        [Fact]
        public void DamageResistingHeroTakesOneDamageAndGainsNoSp()
        {
            LoadBattleTables(400);
            TestSupport.LoadTable("<l><buff id=\"50\" name=\"ward\" bufftype=\"15\" buffdur=\"2\"/></l>", t => _GAMEDATA_<_BUFFDATA_>.Load(t));
            CHero hero, foe;
            var battle = StartBattle(out hero, out foe);
            byte right = BattleCalc.TeamIndex(false);
            byte left = BattleCalc.TeamIndex(true);

            // The ward lands after the first hit, which still deals full damage and gives SP.
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            Assert.Equal(5000 - 899, foe.nHP);
            Assert.Equal(1, foe.nSP);
            Assert.True(foe.bResistDamage);

            // Warded, the foe's own normal attack earns it no SP, and the hero's next hit deals 1.
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, left, CTeamPos.Main_1)));
            Assert.Equal(500 - 89, hero.nHP);
            Assert.Equal(1, foe.nSP);
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            Assert.Equal(5000 - 899 - 1, foe.nHP);
            Assert.Equal(1, foe.nSP);
        }

        // The skill tester (the debug window that GameMainObject opens in place of the title) plays
        // skills by these rules: a daze lands on a foe with an attack buff and a second daze is
        // blocked; a hit on a foe of no defence deals its full damage, as the hitter's life steal shows.
        [Fact]
        public void SkillTesterDazesOnceAndHitsAFoeOfNoDefenceInFull()
        {
            LoadBattleTables(100);
            TestSupport.LoadTable("<l><buff id=\"50\" name=\"hold\" bufftype=\"4\" buffdur=\"2\" debuff=\"1\"/><buff id=\"51\" name=\"stun\" bufftype=\"4\" buffdur=\"2\" debuff=\"1\"/>" +
                "<buff id=\"52\" name=\"rage\" bufftype=\"1\" buffdur=\"2\"/><buff id=\"53\" name=\"leech\" bufftype=\"19\" buffscale=\"1\" buffdur=\"2\"/></l>", t => _GAMEDATA_<_BUFFDATA_>.Load(t));
            CHero hero = new CHero(_HERODATA_.GetData(1), CTeamPos.Main_1, null, BattleCalc.TeamIndex(false));
            CHero foe = new CHero(_HERODATA_.GetData(2), CTeamPos.Main_1, null, BattleCalc.TeamIndex(true));
            BattleParticleTester tester = new UnityEngine.GameObject("BattleParticleTester").AddComponent<BattleParticleTester>();
            tester.SkillBuff(52, 1, hero, foe, 0);
            tester.SkillBuff(50, 1, hero, foe, 0);
            tester.SkillBuff(51, 1, hero, foe, 0);
            Assert.True(foe.m_Buffs.ContainsKey(50), "daze");
            Assert.False(foe.m_Buffs.ContainsKey(51), "second daze");

            tester.SkillBuff(53, 1, hero, hero, 0);
            hero.nHP = 1;
            Assert.True(tester.SkillDmg(hero.NSkill, hero, foe, 0, 0));
            Assert.Equal(hero.nHPMax, hero.nHP);
        }

        // The skill tester with only the first slot of its left team filled: that hero's friendly
        // sweep skill passes the empty slots by and buffs both heroes of its row; a friendly through
        // skill passes them by too.
        [Theory]
        [InlineData(5)]
        [InlineData(7)]
        public void SkillTesterSweepsItsOwnRowPastAnEmptySlot(int target)
        {
            LoadBattleTables(100);
            TestSupport.LoadTable("<l><buff id=\"52\" name=\"rage\" bufftype=\"1\" buffdur=\"2\"/></l>", t => _GAMEDATA_<_BUFFDATA_>.Load(t));
            TestSupport.LoadTable("<l><skill id=\"100\" name=\"hit\" type=\"0\" target=\"2\" acttype=\"1\" atkscale=\"1\"/>" +
                "<skill id=\"200\" name=\"rally\" type=\"1\" target=\"" + target + "\" acttype=\"0\" buff1=\"52\" bprob1=\"1\"/></l>", t => _GAMEDATA_<_SKILLDATA_>.Load(t));
            BattleParticleTester tester = new UnityEngine.GameObject("BattleParticleTester").AddComponent<BattleParticleTester>();
            tester.m_TeamObj = new UnityEngine.GameObject("TeamObj");
            tester.m_ParticleUI = Enumerable.Range(0, 4).Select(i => new UnityEngine.GameObject("Slot" + i).AddComponent<BattleParticleUI>()).ToArray();
            tester.m_SkillBtns = Enumerable.Range(0, 4).Select(i => new UnityEngine.GameObject("Skill" + i)).ToArray();
            tester.m_AtkBtns = new UnityEngine.GameObject[0];
            tester.m_InputAndDeleteBtns = new UnityEngine.GameObject[0];
            UnityEngine.PlayerLoopStandIn.RunFrame(0.02f);
            BattleParticleUI slot = tester.m_ParticleUI[0];
            slot.aHero = new CHero(_HERODATA_.GetData(1), slot.m_ActPos, null, BattleCalc.TeamIndex(slot.bLeft));
            slot.aHero2 = new CHero(_HERODATA_.GetData(1), slot.m_ActPos2, null, BattleCalc.TeamIndex(slot.bLeft));

            UIEventListener.Get(tester.m_SkillBtns[0]).onClick(tester.m_SkillBtns[0]);
            Assert.Equal(new[] { true, target == 5 }, new[] { slot.aHero.m_Buffs.ContainsKey(52), slot.aHero2.m_Buffs.ContainsKey(52) });
        }

        [Fact]
        public void AnEscapeBuffLandsOnAFoeWhosePassiveGivesTheSameBuff()
        {
            LoadBattleTables(400);
            TestSupport.LoadTable("<l><buff id=\"50\" name=\"dodge\" bufftype=\"20\" buffdur=\"2\"/></l>", t => _GAMEDATA_<_BUFFDATA_>.Load(t));
            CHero hero, foe;
            var battle = StartBattle(out hero, out foe);
            Assert.True(foe.AddPassiveBuff(new CBuff(50, foe)));

            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, BattleCalc.TeamIndex(false), CTeamPos.Main_1)));
            Assert.Equal(5000 - 899, foe.nHP);
            Assert.True(foe.m_Buffs.ContainsKey(50));
            Assert.Equal(BattleCalc.TeamIndex(true), battle.cActTeam);
        }

        [Fact]
        public void SwitchingPositionsSwapsTheTwoHeroesSlotsAndTheQueuedCastFollowsTheRow()
        {
            LoadBattleTables(100);
            byte right = BattleCalc.TeamIndex(false);
            byte left = BattleCalc.TeamIndex(true);
            var a = new CHero(_HERODATA_.GetData(1), CTeamPos.Main_1, null, right);
            var b = new CHero(_HERODATA_.GetData(1), CTeamPos.Main_2, null, right);
            var foe = new CHero(_HERODATA_.GetData(2), CTeamPos.Main_1, null, left);
            var battle = new QuietBattle();
            Assert.Equal(0, battle.StartNewPvEBattle(5, new[] { a, b }, new[] { foe }));
            CTeam team = battle.m_Teams[right];

            a.nSP = a.nSPMax;
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_SKILL_CAST, right, CTeamPos.Main_1)));
            Assert.True(a.AFSkill.bCast);

            // To a reserve slot, to its own slot or onto the other team: refused.
            Assert.False(battle.TeamAction(new TeamCmd(BattleCmd.HERO_SWITCH_POS, right, CTeamPos.Main_1, right, CTeamPos.Sub_1)));
            Assert.False(battle.TeamAction(new TeamCmd(BattleCmd.HERO_SWITCH_POS, right, CTeamPos.Main_1, right, CTeamPos.Main_1)));
            Assert.False(battle.TeamAction(new TeamCmd(BattleCmd.HERO_SWITCH_POS, right, CTeamPos.Main_1, left, CTeamPos.Main_2)));

            // Onto b's slot: the two trade places, the slot map follows, the queued cast moves to
            // the rear skill, and the turn is not used.
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_SWITCH_POS, right, CTeamPos.Main_1, right, CTeamPos.Main_2)));
            Assert.Equal(CTeamPos.Main_2, a.m_ActPos);
            Assert.Equal(CTeamPos.Main_1, b.m_ActPos);
            Assert.Equal(CTeamPos.Main_1, team.m_HeroActPos[CTeamPos.Main_2]);
            Assert.Equal(CTeamPos.Main_2, team.m_HeroActPos[CTeamPos.Main_1]);
            Assert.Same(b, team.GetHeroByActPos(CTeamPos.Main_1));
            Assert.False(a.bFront);
            Assert.False(a.AFSkill.bCast);
            Assert.True(a.ARSkill.bCast);
            Assert.Equal(right, battle.cActTeam);

            // Onto an empty front slot: a moves alone and the cast returns to the front skill.
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_SWITCH_POS, right, CTeamPos.Main_1, right, CTeamPos.Main_3)));
            Assert.Equal(CTeamPos.Main_3, a.m_ActPos);
            Assert.Equal(CTeamPos.Main_1, b.m_ActPos);
            Assert.True(a.AFSkill.bCast);
            Assert.False(a.ARSkill.bCast);
        }

        static BattleCalc StartBattle(out CHero hero, out CHero foe)
        {
            hero = new CHero(_HERODATA_.GetData(1), CTeamPos.Main_1, null, BattleCalc.TeamIndex(false));
            foe = new CHero(_HERODATA_.GetData(2), CTeamPos.Main_1, null, BattleCalc.TeamIndex(true));
            var battle = new QuietBattle();
            Assert.Equal(0, battle.StartNewPvEBattle(99, new[] { hero }, new[] { foe }));
            return battle;
        }

        [Fact]
        public void RunningOutOfRoundsLosesBeforeTheNextAttackAndRebirthOnlyAtTheGrantedCommandRestoresTheTeam()
        {
            LoadBattleTables(100);
            CHero hero, foe;
            var battle = (QuietBattle)StartBattle(out hero, out foe);
            byte right = BattleCalc.TeamIndex(false);
            byte left = BattleCalc.TeamIndex(true);
            hero.nHP = 300;

            // Round 101 is the last below the limit of 0x66: the hero's attack still lands and
            // the turn change makes it 102.
            battle.m_nRound = 0x65;
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            Assert.Equal(5000 - 899, foe.nHP);
            Assert.Equal(0x66, battle.m_nRound);
            Assert.Equal(0, battle.losses);

            // The foe's command finds the limit reached: the right side loses and the attack is
            // not made; nothing more is accepted.
            Assert.False(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, left, CTeamPos.Main_1)));
            Assert.Equal(1, battle.losses);
            Assert.Equal(300, hero.nHP);
            Assert.False(battle.bActive);
            Assert.False(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, left, CTeamPos.Main_1)));

            // A rebirth not granted at this point of the command log is refused.
            Assert.False(battle.TeamAction(new TeamCmd(BattleCmd.REBIRTH)));
            battle.m_ReBirth[battle.m_TeamCmd.Count + 1] = true;
            Assert.False(battle.TeamAction(new TeamCmd(BattleCmd.REBIRTH)));

            // Granted: the right team comes back at full HP, acts first again from round 1, and
            // the foe's SP is emptied.
            Assert.Equal(1, foe.nSP);
            battle.m_ReBirth[battle.m_TeamCmd.Count] = true;
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.REBIRTH)));
            Assert.True(battle.bActive);
            Assert.Equal(right, battle.cActTeam);
            Assert.Equal(1, battle.m_nRound);
            Assert.Equal(0, foe.nSP);
            CHero reborn = battle.m_Teams[right].m_Heros[CTeamPos.Main_1];
            Assert.NotSame(hero, reborn);
            Assert.Equal(500, reborn.nHP);
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            Assert.Equal(5000 - 2 * 899, foe.nHP);
        }

        [Fact]
        public void ActiveSkillQueuesOnlyAtFullSpFiresOnTheNextAttackAndSpendsAllSp()
        {
            LoadBattleTables(100);
            CHero hero, foe;
            var battle = StartBattle(out hero, out foe);
            byte right = BattleCalc.TeamIndex(false);
            var cast = new TeamCmd(BattleCmd.HERO_SKILL_CAST, right, CTeamPos.Main_1);

            // No SP: the cast is refused.
            Assert.False(battle.TeamAction(cast));
            Assert.False(hero.AFSkill.bCast);

            // Full SP: queuing and un-queuing toggle without spending SP or the turn.
            hero.nSP = hero.nSPMax;
            Assert.True(battle.TeamAction(cast));
            Assert.True(hero.AFSkill.bCast);
            Assert.True(battle.TeamAction(cast));
            Assert.False(hero.AFSkill.bCast);
            Assert.True(battle.TeamAction(cast));
            Assert.Equal(10, hero.nSP);
            Assert.Equal(right, battle.cActTeam);
            Assert.Equal(5000, foe.nHP);

            // The attack fires the queued skill at twice the normal hit (1000 * 2 * 0.8995),
            // empties the caster's SP and clears the queue; the target gains 1 SP.
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            Assert.Equal(5000 - 1799, foe.nHP);
            Assert.Equal(0, hero.nSP);
            Assert.Equal(1, foe.nSP);
            Assert.False(hero.AFSkill.bCast);
            Assert.Equal(BattleCalc.TeamIndex(true), battle.cActTeam);
        }

        [Fact]
        public void HealingSkillRestoresAtkScaledHpCappedAtMaxHp()
        {
            LoadBattleTables(300);
            CHero hero, foe;
            var battle = StartBattle(out hero, out foe);
            byte right = BattleCalc.TeamIndex(false);
            byte left = BattleCalc.TeamIndex(true);

            // 1000 ATK * 0.01 heals 10.
            hero.nHP = 400;
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            Assert.Equal(410, hero.nHP);
            Assert.Equal(1, hero.nSP);
            Assert.Equal(5000, foe.nHP);

            // The foe hits back for 89; then a heal that would pass the maximum stops at it.
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, left, CTeamPos.Main_1)));
            Assert.Equal(410 - 89, hero.nHP);
            hero.nHP = 495;
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            Assert.Equal(500, hero.nHP);
        }
    }
}
