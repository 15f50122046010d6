/*
 * Tests for the network library. Every concrete ProtocolBase subclass is found by reflection,
 * filled with generated values, and sent through both the binary pack/unpack path and the text
 * ToString/Parse path. FirstDifference then compares the copy with the original field by field.
 * Other tests load small game-data tables from inline XML and play a short battle on them. The
 * remaining tests drive TcpEndPoint and Listener over loopback by calling Think in polling loops
 * with time limits. Tests that load tables or use the network first point Logger.Instance at the
 * test log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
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
    /// The network library: pack and unpack, text form, sending over loopback, the game-data
    /// tables and the battle calculation. The tables are static, so the tests that load them
    /// share the "GameData" collection and do not run beside each other.
    /// </summary>
    [Collection("GameData")]
    public class LibraryTests
    {
        /// <summary>
        /// Builds an entry-world reply with the given number of announcements, each holding
        /// textLength random lowercase letters. For example, (40, 3000) gives 120,000 letters of
        /// content.
        /// </summary>
        static A2C_EntryWorld MakeEntryWorld(int announces, int textLength)
        {
            var p = new A2C_EntryWorld();
            p.login_id = 0x123456789AL;
            p.pIP = "127.0.0.1";
            p.pAccount = "tester";
            p.wPort = 19100;
            p.pVerify = "v3rify";
            p.id = -42;
            // Fixed seed, so the same arguments always produce the same content and the same
            // packed bytes.
            var rnd = new Random(7);
            p.m_Announces = new DB_Announces_DATA[announces];
            for (int i = 0; i < announces; i++)
            {
                var a = new DB_Announces_DATA();
                a.uID = (uint)(i + 1);
                a.pTitle = "title" + i;
                // Random letters rather than repeated text, so compression cannot shrink the large
                // case far below its raw size.
                a.pContent = new string(Enumerable.Range(0, textLength).Select(k => (char)('a' + rnd.Next(26))).ToArray());
                a.wPicture = (ushort)(100 + i);
                a.lStartTime = 636000000000000000L + i;
                a.lEndTime = 637000000000000000L + i;
                a.pUrl = "http://127.0.0.1/" + i;
                a.uFlag = DB_Announces_DATA.TOP | DB_Announces_DATA.MONDAY;
                a.uMateriality = (uint)(i % 4);
                p.m_Announces[i] = a;
            }
            var m = new DB_MARQUEE_DATA();
            m.pContent = "marquee";
            m.cType = (byte)DB_MARQUEE_DATA.MARQUEE_TYPE.IMPORTANT;
            m.lCreateTime = 5;
            p.m_Marquees = new[] { m };
            return p;
        }

        /// <summary>
        /// Compares the header fields, then each announcement and each marquee by index. Array
        /// lengths are asserted first, so indexing into got stays in range.
        /// </summary>
        static void AssertSameEntryWorld(A2C_EntryWorld want, A2C_EntryWorld got)
        {
            Assert.Equal(want.ID, got.ID);
            Assert.Equal(want.login_id, got.login_id);
            Assert.Equal(want.pIP, got.pIP);
            Assert.Equal(want.pAccount, got.pAccount);
            Assert.Equal(want.wPort, got.wPort);
            Assert.Equal(want.pVerify, got.pVerify);
            Assert.Equal(want.id, got.id);
            Assert.Equal(want.m_Announces.Length, got.m_Announces.Length);
            for (int i = 0; i < want.m_Announces.Length; i++)
            {
                var a = want.m_Announces[i];
                var b = got.m_Announces[i];
                Assert.Equal(a.uID, b.uID);
                Assert.Equal(a.pTitle, b.pTitle);
                Assert.Equal(a.pContent, b.pContent);
                Assert.Equal(a.wPicture, b.wPicture);
                Assert.Equal(a.lStartTime, b.lStartTime);
                Assert.Equal(a.lEndTime, b.lEndTime);
                Assert.Equal(a.pUrl, b.pUrl);
                Assert.Equal(a.uFlag, b.uFlag);
                Assert.Equal(a.uMateriality, b.uMateriality);
            }
            Assert.Equal(want.m_Marquees.Length, got.m_Marquees.Length);
            for (int i = 0; i < want.m_Marquees.Length; i++)
            {
                Assert.Equal(want.m_Marquees[i].pContent, got.m_Marquees[i].pContent);
                Assert.Equal(want.m_Marquees[i].cType, got.m_Marquees[i].cType);
                Assert.Equal(want.m_Marquees[i].lCreateTime, got.m_Marquees[i].lCreateTime);
            }
        }

        // Every protocol class of the library, each field filled with a value of its type
        // (nested protocols and arrays of them included, two elements an array, three levels).
        static IEnumerable<ProtocolBase> EveryProtocolFilled()
        {
            // One counter shared by every sample call, so fields get differing values. Because the
            // result is enumerated lazily, it keeps counting across protocols.
            int n = 0;
            // Declared before assignment so that make can call sample and sample can call make.
            Func<Type, int, object> sample = null;
            Func<Type, int, ProtocolBase> make = (t, depth) =>
            {
                var p = (ProtocolBase)Activator.CreateInstance(t);
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object v = sample(f.FieldType, depth);
                    // A null sample means a field type the generator does not handle, and that
                    // field keeps its default.
                    if (v != null) f.SetValue(p, v);
                }
                return p;
            };
            sample = (t, depth) =>
            {
                n++;
                // Strings carry the counter, so two string fields never hold the same text.
                if (t == typeof(string)) return "s" + n;
                if (t == typeof(bool)) return n % 2 == 0;
                // Enums cycle through their declared values: the element at n modulo the value
                // count.
                if (t.IsEnum) return Enum.GetValues(t).GetValue(n % Enum.GetValues(t).Length);
                // Gives 1.5 to 100.5, which fits even a byte. Floating fields keep the half, and
                // integer fields round it: n = 7 gives 8.5, which becomes 8 for an int.
                if (t.IsPrimitive) return Convert.ChangeType(n % 100 + 1.5, t);
                if (t.IsArray)
                {
                    // Arrays get two elements until depth 3, then none. Depth rises by one per
                    // array level and per nested protocol, which bounds the recursion.
                    var a = Array.CreateInstance(t.GetElementType(), depth < 3 ? 2 : 0);
                    for (int i = 0; i < a.Length; i++) a.SetValue(sample(t.GetElementType(), depth + 1), i);
                    return a;
                }
                if (typeof(ProtocolBase).IsAssignableFrom(t)) return make(t, depth + 1);
                return null;
            };
            // Sorting by full name keeps the order, and so each field's counter value, the same on
            // every run.
            return typeof(ProtocolBase).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(ProtocolBase)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .OrderBy(t => t.FullName)
                .Select(t => make(t, 0));
        }

        // Names the first field (path) whose value differs, or null.
        static string FirstDifference(object a, object b, string path)
        {
            // Null matches only null. Any other mix reports the current path.
            if (a == null || b == null) return (a == null && b == null) ? null : path;
            if (a is Array)
            {
                var x = (Array)a; var y = (Array)b;
                // A length mismatch is reported before any element is compared.
                if (x.Length != y.Length) return path + ".Length";
                for (int i = 0; i < x.Length; i++)
                {
                    string d = FirstDifference(x.GetValue(i), y.GetValue(i), path + "[" + i + "]");
                    if (d != null) return d;
                }
                return null;
            }
            if (a is ProtocolBase)
            {
                // The protocol ID is compared before any fields.
                if (((ProtocolBase)a).ID != ((ProtocolBase)b).ID) return path + ".ID";
                // Data is skipped because it holds the packed bytes, not a field value, and
                // differs between a packed sender and a parsed receiver.
                foreach (var f in a.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.Name != "Data"))
                {
                    string d = FirstDifference(f.GetValue(a), f.GetValue(b), path + "." + f.Name);
                    if (d != null) return d;
                }
                return null;
            }
            // Leaves such as boxed numbers, enums and strings compare by value through Equals.
            return a.Equals(b) ? null : path;
        }

        [Fact]
        public void EveryProtocolWithNestedProtocolArraysSurvivesPackAndUnpack()
        {
            // Failures are gathered instead of asserted one by one, so a single run names every
            // failing protocol.
            var failed = new List<string>();
            int count = 0;
            foreach (var sent in EveryProtocolFilled())
            {
                count++;
                string d;
                try
                {
                    sent.DefaultPack(true);
                    var got = (ProtocolBase)Activator.CreateInstance(sent.GetType());
                    got.DefaultUnpack(sent.Data, true);
                    d = FirstDifference(sent, got, sent.GetType().Name);
                    // Unpacking must consume exactly the packed length. Fields matching while
                    // bytes are left over still counts as a failure.
                    if (d == null && got.UnpackedIndex != sent.Data.Length) d = sent.GetType().Name + ".UnpackedIndex";
                }
                catch (Exception e)
                {
                    // An exception becomes a failure entry naming the protocol and the exception
                    // type, and the loop goes on.
                    d = sent.GetType().Name + ": " + e.GetType().Name;
                }
                if (d != null) failed.Add(d);
            }
            // Guards against the reflection query finding few or no protocols and the test passing
            // with nothing checked.
            Assert.True(count > 500);
            Assert.Empty(failed);
        }

        [Fact]
        public void EveryProtocolsTextFormParsesBackToTheSameFields()
        {
            var failed = new List<string>();
            foreach (var sent in EveryProtocolFilled())
            {
                string d;
                try
                {
                    var got = (ProtocolBase)Activator.CreateInstance(sent.GetType());
                    // Parse returning false is itself a failure. Otherwise the parsed copy must
                    // match every field.
                    d = got.Parse(sent.DefaultToString()) ? FirstDifference(sent, got, sent.GetType().Name) : sent.GetType().Name + ": Parse";
                }
                catch (Exception e)
                {
                    d = sent.GetType().Name + ": " + e.GetType().Name;
                }
                if (d != null) failed.Add(d);
            }
            Assert.Empty(failed);
        }

        [Fact]
        public void TextWithCommasInAGiftOrThePlayersDataParsesBack()
        {
            // The strings hold commas, a percent sign, a JSON-like list and the literal characters
            // %2C. All must come back unchanged, so none can be confused with how the text form
            // marks field boundaries.
            var gift = new DB_GIFTBOX_DATA { pContent = "For you, 100% free", iCharm = 400, uItemIDs = "{\"6002\":1,\"6001\":2}" };
            var gotGift = new DB_GIFTBOX_DATA();
            Assert.True(gotGift.Parse(gift.ToString()));
            Assert.Null(FirstDifference(gift, gotGift, "gift"));
            var self = new M2C_SelfData { pName = "Aria, Jr.", pMessage = "Hi, all %2C", pAccount = "a,b", nCasinoCoin = 7 };
            var gotSelf = new M2C_SelfData();
            Assert.True(gotSelf.Parse(self.ToString()));
            Assert.Null(FirstDifference(self, gotSelf, "self"));
        }

        [Fact]
        public void EquipReplyWithOnlyItsResultSetPacksAndPrints()
        {
            // Only cResult is set. Every other field stays at its default, and the reply must
            // still pack and print.
            var sent = new M2C_EquipItem { cResult = (byte)M2C_EquipItem.Result.ITEM_ERROR };
            sent.Pack();
            var got = new M2C_EquipItem();
            got.Unpack(sent.Data);
            Assert.Equal(sent.cResult, got.cResult);
            // The printed form must parse back without error.
            Assert.True(new M2C_EquipItem().Parse(sent.ToString()));
        }

        [Fact]
        public void GameDataTableLoadsFromXmlWithDefinesAliasesFlagsAndHexValues()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            // DEFINE names STUN, ALIAS lets the kind attribute stand for bufftype, and the debuff
            // element names the harmful attribute. The row with id 0 checks what happens to a zero
            // key.
            string xml = "<buff_list>" +
                "<DEFINE STUN=\"4\"/>" +
                "<ALIAS bufftype=\"kind\"/>" +
                "<debuff __name__=\"harmful\" bit=\"1\"/>" +
                "<buff id=\"1\" name=\"Stun\" kind=\"STUN\" buffscale=\"0.5\" buffdur=\"0x10\" harmful=\"1\"/>" +
                "<buff id=\"0\" name=\"no key\" bufftype=\"1\"/>" +
                "<buff id=\"7\" name=\"Drain\" bufftype=\"3\" buffadd=\"-20\" buffdur=\"3\"/>" +
                "</buff_list>";

            _GAMEDATA_<_BUFFDATA_>.Load(_GAMEDATA_.LoadData(new XmlTextReader(new StringReader(xml))));

            // Only two rows are kept, because the id 0 row is dropped and GetData(0) returns null.
            Assert.Equal(2, _BUFFDATA_.GetMaxCount());
            Assert.Null(_BUFFDATA_.GetData(0));
            var stun = _BUFFDATA_.GetData(1);
            Assert.Equal("Stun", stun.pName);
            // kind="STUN" is read through the alias and resolved through the define, and must land
            // as the DIZZY buff type.
            Assert.Equal((byte)_BUFFDATA_.BuffType.DIZZY, stun.cBuffType);
            Assert.Equal(0.5f, stun.fBuffScale);
            // Hex input is accepted: 0x10 reads as 16.
            Assert.Equal(16, stun.nBuffDur);
            Assert.Equal(1, stun.cDebuff);
            var drain = _BUFFDATA_.GetData(7);
            Assert.Equal(-20f, drain.fBuffAdd);
            Assert.True(_BUFFDATA_.IsResist(7));
            Assert.False(_BUFFDATA_.IsHpRecovery(7));
        }

        /// <summary>
        /// Counts win and lose callbacks after the base handling has run.
        /// </summary>
        class RecordingBattle : BattleCalc
        {
            public int wins;
            public int losses;
            public override void BattleWin() { base.BattleWin(); wins++; }
            public override void BattleLose() { base.BattleLose(); losses++; }
        }

        [Fact]
        public void BattleNormalAttacksDealDefenceReducedDamageSwapTurnsAndEndInAWin()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            // Each hero's weapon 10 names equipment whose nskill is 100, which is the single skill
            // loaded last. Both sides therefore attack with that one skill.
            TestSupport.LoadTable("<l><herogroup id=\"1\" name=\"g\"/></l>", t => _GAMEDATA_<_HEROGROUPDATA_>.Load(t));
            TestSupport.LoadTable("<l><hero id=\"1\" pic_id=\"1\" name=\"Hero\" attrib=\"1\" hp=\"500\" atk=\"1000\" def=\"0\" crit=\"0\" weapon=\"10\"/>" +
                "<hero id=\"2\" pic_id=\"1\" name=\"Foe\" attrib=\"1\" hp=\"5000\" atk=\"100\" def=\"0\" crit=\"0\" weapon=\"10\"/></l>",
                t => _GAMEDATA_<_HERODATA_>.Load(t));
            TestSupport.LoadTable("<l><equip id=\"10\" name=\"blade\" nskill=\"100\"/></l>", t => _GAMEDATA_<_EQUIPDATA_>.Load(t));
            TestSupport.LoadTable("<l><skill id=\"100\" name=\"hit\" type=\"0\" target=\"2\" acttype=\"1\" atkscale=\"1\"/></l>", t => _GAMEDATA_<_SKILLDATA_>.Load(t));

            byte right = BattleCalc.TeamIndex(false);
            byte left = BattleCalc.TeamIndex(true);
            var hero = new CHero(_HERODATA_.GetData(1), CTeamPos.Main_1, null, right);
            var foe = new CHero(_HERODATA_.GetData(2), CTeamPos.Main_1, null, left);
            var battle = new RecordingBattle();
            // A return of 0 is what this test expects from starting the battle.
            Assert.Equal(0, battle.StartNewPvEBattle(1234, new[] { hero }, new[] { foe }));

            // DEF is floored at 4, so at level 1 the cut is (1 - sqrt(12) / 4) * 0.75 = 0.1005:
            // 1000 ATK deals 899, 100 ATK deals 89.
            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
            // 1000 × (1 − 0.1005) = 899.5, truncated to 899.
            Assert.Equal(5000 - 899, foe.nHP);
            // After the first attack both heroes are expected to hold 1 SP, not just the attacker.
            Assert.Equal(1, hero.nSP);
            Assert.Equal(1, foe.nSP);
            // The turn passes to the left team, so the right team's second attack straight after
            // is refused.
            Assert.Equal(left, battle.cActTeam);
            Assert.False(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));

            Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, left, CTeamPos.Main_1)));
            Assert.Equal(500 - 89, hero.nHP);
            Assert.Equal(right, battle.cActTeam);

            // Counts the hero's attacks. The foe needs 6 of them: 5 × 899 = 4495 is short of 5000,
            // and 6 × 899 = 5394 is not.
            int attacks = 1;
            // The cap of 20 stops an endless loop if the battle never ends.
            while (battle.wins == 0 && attacks < 20)
            {
                Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, right, CTeamPos.Main_1)));
                attacks++;
                // The foe attacks only while the battle goes on, so it lands 5 attacks in all.
                if (battle.wins == 0)
                {
                    Assert.True(battle.TeamAction(new TeamCmd(BattleCmd.HERO_ATK, left, CTeamPos.Main_1)));
                }
            }
            Assert.Equal(6, attacks);
            Assert.Equal(1, battle.wins);
            Assert.Equal(0, battle.losses);
            // HP stops at 0 instead of reaching 5000 − 5394 = −394.
            Assert.Equal(0, foe.nHP);
            // 500 − 445 = 55, so the hero survives and the result is a win, not a loss.
            Assert.Equal(500 - 5 * 89, hero.nHP);
        }

        /// <summary>
        /// Keeps each endpoint the listener creates, so the test can wait until a connection has
        /// been accepted.
        /// </summary>
        class TestListener : Listener
        {
            public readonly List<TcpEndPoint> accepted = new List<TcpEndPoint>();

            protected override TcpEndPoint CreateTcpEndPoint(TcpClient tcpClient, ulong id)
            {
                var endpoint = new TcpEndPoint(tcpClient, id);
                accepted.Add(endpoint);
                return endpoint;
            }
        }

        /// <summary>
        /// Advances both sides by calling Think until done holds, failing after 10 seconds. The
        /// short sleep keeps the loop from spinning.
        /// </summary>
        static void RunUntil(Func<bool> done, TcpEndPoint client, Listener listener)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
                client.Think();
                listener.Think();
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void TcpEndPointSendsProtocolsOverLoopbackToTheListener()
        {
            Logger.Instance.Initialize(new TestSupport.TestLog());
            ushort port = (ushort)TestSupport.FreePort();
            var listener = new TestListener();
            Assert.Equal(NetworkError.Success, listener.StartListen("127.0.0.1", port, string.Empty));
            var received = new List<byte[]>();
            // Each accepted endpoint gets a handler that copies only the first size bytes of the
            // received buffer. The list is locked here and wherever it is read.
            listener.Accepted += (s, e) => e.Endpoint.BinaryReceived += (s2, b) =>
            {
                lock (received) { received.Add(b.binary.Take(b.size).ToArray()); }
            };

            var client = new TcpEndPoint();
            var connected = new List<ConnectedResult>();
            client.Connected += (s, e) => connected.Add(e.result);
            try
            {
                Assert.Equal(NetworkError.Success, client.StartConnect("127.0.0.1", port, 5000));
                RunUntil(() => connected.Count > 0 && listener.accepted.Count > 0, client, listener);
                Assert.Equal(ConnectedResult.Success, connected[0]);

                // A small protocol, one whose compressed frame is larger than the 64 KB a frame's
                // length field holds below its high bits, and a small one again after it.
                var small = MakeEntryWorld(1, 10);
                var large = MakeEntryWorld(40, 3000);
                var last = MakeEntryWorld(2, 5);
                Assert.Equal(NetworkError.Success, client.SendProtocol(small));
                Assert.Equal(NetworkError.Success, client.SendProtocol(large));
                Assert.Equal(NetworkError.Success, client.SendProtocol(last));
                // Confirms the large protocol really compresses to more than 65536 bytes, so the
                // frame-size case is covered.
                Assert.True(Ionic.Zlib.ZlibStream.CompressBuffer(large.Data).Length > 65536);

                RunUntil(() => { lock (received) { return received.Count >= 3; } }, client, listener);

                // Payloads must arrive in send order and match each protocol's packed bytes
                // exactly.
                Assert.Equal(small.Data, received[0]);
                Assert.Equal(large.Data, received[1]);
                Assert.Equal(last.Data, received[2]);
                var got = new A2C_EntryWorld();
                // The large payload is also unpacked and compared field by field.
                got.Unpack(received[1]);
                AssertSameEntryWorld(large, got);
            }
            finally
            {
                // Disconnect is followed by one Think before the listener closes.
                client.Disconnect();
                client.Think();
                listener.Close();
            }
        }

        [Fact]
        public void ConnectThatIsNeverAnsweredEndsAtItsTimeout()
        {
            // A listener that never accepts, its one queue place taken: the next connect gets no answer.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start(0);
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            // This connection fills the listener's queue, so the next one goes unanswered.
            var first = new TcpClient();
            first.Connect(IPAddress.Loopback, port);
            var client = new TcpEndPoint();
            var connected = new List<ConnectedResult>();
            client.Connected += (s, e) => connected.Add(e.result);
            try
            {
                // Starting the connect succeeds at once, and the result arrives later through
                // Connected.
                Assert.Equal(NetworkError.Success, client.StartConnect("127.0.0.1", (ushort)port, 500));
                var watch = Stopwatch.StartNew();
                // Think returning false ends the loop, and the 5 second bound keeps it finite.
                while (client.Think() && watch.ElapsedMilliseconds < 5000)
                    Thread.Sleep(5);
                // Exactly one result, TimeOut, is reported.
                Assert.Equal(new[] { ConnectedResult.TimeOut }, connected);
                // Under 2 seconds shows that the 500 ms timeout ended the attempt, not the loop's
                // 5 second bound.
                Assert.True(watch.ElapsedMilliseconds < 2000);
            }
            finally
            {
                first.Close();
                server.Stop();
            }
        }

        [Fact]
        public void ConnectToAHostNameThatDoesNotResolveEndsAsAFailure()
        {
            var client = new TcpEndPoint();
            var connected = new List<ConnectedResult>();
            client.Connected += (s, e) => connected.Add(e.result);
            // The reserved .invalid domain never resolves. Starting still returns Success, and the
            // failure comes from the first Think, which returns false.
            Assert.Equal(NetworkError.Success, client.StartConnect("nonexistent.invalid", 80, 500));
            Assert.False(client.Think());
            Assert.Equal(new[] { ConnectedResult.Failure }, connected);
        }

        [Fact]
        public void ConnectToAnAddressWithNoReverseRecordSucceeds()
        {
            // 127.0.0.2 is loopback but has no host name in /etc/hosts.
            var server = new TcpListener(IPAddress.Parse("127.0.0.2"), 0);
            server.Start();
            int port = ((IPEndPoint)server.LocalEndpoint).Port;
            var client = new TcpEndPoint();
            var connected = new List<ConnectedResult>();
            client.Connected += (s, e) => connected.Add(e.result);
            try
            {
                Assert.Equal(NetworkError.Success, client.StartConnect("127.0.0.2", (ushort)port, 5000));
                var watch = Stopwatch.StartNew();
                // Stops at the first result, when Think returns false, or after 5 seconds.
                while (connected.Count == 0 && client.Think() && watch.ElapsedMilliseconds < 5000)
                    Thread.Sleep(5);
                // The connect must report Success even though the address has no host name.
                Assert.Equal(new[] { ConnectedResult.Success }, connected);
            }
            finally
            {
                client.Disconnect();
                client.Think();
                server.Stop();
            }
        }
    }
}
