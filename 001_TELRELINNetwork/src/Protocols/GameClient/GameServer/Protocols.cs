/*
 * Defines the serializable records exchanged between game client and game server: a battle setup
 * request, a ranking entry, and rows for friends, items, shop goods, shop purchase flags, money
 * rankings and achievements. Each class derives from ProtocolBase and follows one pattern.
 * DefaultPack and DefaultUnpack wrap PackMembers and UnpackMembers with an optional leading
 * protocol ID. DefaultToString and DefaultParse turn the same fields into a comma-separated text
 * form and read them back. Within each class, the four member-walking methods must list fields in
 * the same order, starting with the base class, or the binary and text forms will not round-trip.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries everything needed to start a PvE battle: a random seed, the player's tech data IDs,
    /// and eight DB_HERO_DATA slots. Four slots belong to the player side and four to the defender
    /// side, using the suffixes BD, BU, FD and FU.
    /// </summary>
    public class PVE_CREATE_BATTLE : ProtocolBase
    {

        /// <summary>
        /// The ID set here is what DefaultPack writes as the 32-bit prefix when packID is true.
        /// </summary>
        public PVE_CREATE_BATTLE()
        {
            ID = ProtocolID.PVE_CREATE_BATTLE;
        }

        // 包数据定义
        public int nSeed;                //< 战斗随机种子
        /// <summary>
        /// Starts as an empty array rather than null, so a freshly built object already has
        /// something to pack and print.
        /// </summary>
        public uint[] uPlayerTechDataIDs = new uint[0]; // 玩家战斗科技Data
        /// <summary>
        /// Each hero slot is pre-allocated so that packing or printing a new object never meets an
        /// unset nested record; UnpackMembers and DefaultParse replace these instances rather than
        /// filling them.
        /// </summary>
        public DB_HERO_DATA cPlayerHeroBD = new DB_HERO_DATA();
        public DB_HERO_DATA cPlayerHeroBU = new DB_HERO_DATA();
        public DB_HERO_DATA cPlayerHeroFD = new DB_HERO_DATA();
        public DB_HERO_DATA cPlayerHeroFU = new DB_HERO_DATA();
        public DB_HERO_DATA cDefenderHeroBD = new DB_HERO_DATA();
        public DB_HERO_DATA cDefenderHeroBU = new DB_HERO_DATA();
        public DB_HERO_DATA cDefenderHeroFD = new DB_HERO_DATA();
        public DB_HERO_DATA cDefenderHeroFU = new DB_HERO_DATA();

        /// <summary>
        /// Builds a fresh packer on every call, so repeated calls do not accumulate bytes. The ID
        /// goes first only when packID is true, and the finished buffer replaces Data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            // Member packing is shared with PackProtocolBase, which lets this record be nested
            // inside other records without its own ID prefix.
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The wire order is base fields, tech IDs, the four player heroes, the four defender
        /// heroes, and then the seed. The seed is declared first but sent last, and UnpackMembers
        /// reads in exactly this order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(uPlayerTechDataIDs);
            // The false argument is matched by GetProtocolBase(false) in UnpackMembers, so both
            // sides agree on whether a nested record carries its own ID.
            packer.PackProtocolBase(cPlayerHeroBD, false);
            packer.PackProtocolBase(cPlayerHeroBU, false);
            packer.PackProtocolBase(cPlayerHeroFD, false);
            packer.PackProtocolBase(cPlayerHeroFU, false);
            packer.PackProtocolBase(cDefenderHeroBD, false);
            packer.PackProtocolBase(cDefenderHeroBU, false);
            packer.PackProtocolBase(cDefenderHeroFD, false);
            packer.PackProtocolBase(cDefenderHeroFU, false);
            // Written last; moving it would shift every later byte and break UnpackMembers on the
            // other end.
            packer.Pack_int32(nSeed);
        }

        /// <summary>
        /// unpackID must match the packID used when the bytes were produced; otherwise the first
        /// four bytes are misread as the ID or as member data.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Records how far the unpacker advanced through UnpackData after reading this record.
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Mirrors PackMembers step for step: base fields first, then each member in the same order
        /// and with the same width.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The array length comes from the stream, so the received array may differ in size
            // from the one that was sent by default.
            uPlayerTechDataIDs = Unpacker.GetArray_uint32();
            cPlayerHeroBD = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cPlayerHeroBU = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cPlayerHeroFD = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cPlayerHeroFU = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cDefenderHeroBD = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cDefenderHeroBU = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cDefenderHeroFD = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cDefenderHeroFU = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            // Read last to match its position in PackMembers.
            nSeed = Unpacker.Get_int32();
        }

        /// <summary>
        /// Produces the text form read by DefaultParse. The base part is wrapped as "{...}," or
        /// written as "{}," when the base returns an empty string. Each field then follows with a
        /// trailing comma, numbers in lowercase hex and nested records in braces. For example,
        /// nSeed 255 is written as "ff,".
        /// </summary>
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            // The braces mark where the base section ends, so DefaultParse can skip past it by
            // searching for "},".
            if (str != string.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            // The tech IDs come right after the base section, which is the same place they hold in
            // the binary layout.
            str += ArrayToString(uPlayerTechDataIDs) + ",";
            str += "{" + cPlayerHeroBD.ToString() + "},";
            str += "{" + cPlayerHeroBU.ToString() + "},";
            str += "{" + cPlayerHeroFD.ToString() + "},";
            str += "{" + cPlayerHeroFU.ToString() + "},";
            str += "{" + cDefenderHeroBD.ToString() + "},";
            str += "{" + cDefenderHeroBU.ToString() + "},";
            str += "{" + cDefenderHeroFD.ToString() + "},";
            str += "{" + cDefenderHeroFU.ToString() + "},";
            // The seed is written as hex, so a negative seed appears in its two's-complement hex
            // form.
            str += nSeed.ToString("x") + ",";

            return str;
        }

        /// <summary>
        /// Consumes text from the front of p and assigns fields in the same order that
        /// DefaultToString writes them. It returns false at the first field that fails to parse;
        /// fields parsed before that point keep their new values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // An empty input is treated as success and leaves every field at its current value.
            if (p == string.Empty) return true;
            // A leading '{' means a base section is present: the brace is stripped, the base
            // parses what it can, and then p jumps past the first "}," that closes the section.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int end = p.IndexOf("},");
                // If no "}," is found, p is left where the base parser stopped.
                if (end >= 0) p = p.Substring(end + 2);
            }
            // ParseArray and ParseProtocol assign through out parameters, so these fields are
            // replaced even when parsing fails part way.
            if (!ParseArray(ref p, out uPlayerTechDataIDs)) return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cPlayerHeroBD)) return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cPlayerHeroBU)) return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cPlayerHeroFD)) return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cPlayerHeroFU)) return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cDefenderHeroBD)) return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cDefenderHeroBU)) return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cDefenderHeroFD)) return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cDefenderHeroFU)) return false;
            // nSeed is parsed last, matching its last place in DefaultToString.
            if (!ParseInt(ref p, ref nSeed)) return false;
            return true;
        }
    }

    /// <summary>
    /// One entry of a ranking list. It holds numeric IDs and rank, four display strings, PvP team
    /// hero IDs, and two nested records for guild and player detail.
    /// </summary>
    public class RANKING_DATA : ProtocolBase
    {

        public RANKING_DATA()
        {
            ID = ProtocolID.RANKING_DATA;
        }

        // 包数据定义
        public long lRankerID;		//< 排名ID

        public long lPlayerID;      //< 玩家ID

        public uint uMainHeroID;      //< 主角Hero ID

        public int iRankingInt;      //< 排名

        /// <summary>
        /// String fields start empty rather than null, so a new entry can be packed and printed
        /// before any value is set.
        /// </summary>
        public string sNameString = string.Empty;         //< 军团或玩家名称

        public string sLevelString = string.Empty;            //< 玩家等级

        public string sConditionString = string.Empty;      //< 类型（TowerLayer等）

        public string sConditionValueString = string.Empty; // 条件值

        /// <summary>
        /// Like the other arrays in this file, it starts empty and is replaced with whatever length
        /// UnpackMembers or DefaultParse reads.
        /// </summary>
        public uint[] uPvPTeamHeroID = new uint[0]; // PVP排名的英雄

        public GuildInfo BossFightGuildData = new GuildInfo(); // Boss排名的军团信息

        public CLIENT_FRIEND_DATA PlayerData = new CLIENT_FRIEND_DATA();           // 详细玩家资料


        /// <summary>
        /// Same fresh-packer and optional-ID pattern as PVE_CREATE_BATTLE.DefaultPack.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The order is two 64-bit IDs, a 32-bit hero ID, a 32-bit rank, four strings, the hero ID
        /// array and then the two nested records. UnpackMembers and DefaultParse follow the same
        /// order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lRankerID);
            packer.Pack_int64(lPlayerID);
            packer.Pack_uint32(uMainHeroID);
            packer.Pack_int32(iRankingInt);
            packer.Pack_string(sNameString);
            packer.Pack_string(sLevelString);
            packer.Pack_string(sConditionString);
            packer.Pack_string(sConditionValueString);
            packer.PackArray(uPvPTeamHeroID);
            // Both nested records are packed without their own ID, so the receiving side must call
            // GetProtocolBase with false for each.
            packer.PackProtocolBase(BossFightGuildData, false);
            packer.PackProtocolBase(PlayerData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Field widths must match PackMembers exactly; for example, reading lRankerID as 32 bits
        /// would misalign every field after it.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lRankerID = Unpacker.Get_int64();
            lPlayerID = Unpacker.Get_int64();
            uMainHeroID = Unpacker.Get_uint32();
            iRankingInt = Unpacker.Get_int32();
            sNameString = Unpacker.Get_string();
            sLevelString = Unpacker.Get_string();
            sConditionString = Unpacker.Get_string();
            sConditionValueString = Unpacker.Get_string();
            uPvPTeamHeroID = Unpacker.GetArray_uint32();
            BossFightGuildData = Unpacker.GetProtocolBase<GuildInfo>(false);
            PlayerData = Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false);
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";
            else
                str = "{},";
            // The long and integer fields are written as lowercase hex; for example, a rank of 26
            // appears as "1a,".
            str += lRankerID.ToString("x") + ",";
            str += lPlayerID.ToString("x") + ",";
            str += uMainHeroID.ToString("x") + ",";
            str += iRankingInt.ToString("x") + ",";
            
			// Strings are written as is, without quoting, followed by the comma separator.
			str += sNameString + ",";
            str += sLevelString + ",";
            str += sConditionString + ",";
            str += sConditionValueString + ",";
            str += ArrayToString(uPvPTeamHeroID) + ",";

            str += "{" + BossFightGuildData.ToString() + "},";
            str += "{" + PlayerData.ToString() + "},";

            return str;
        }

        /// <summary>
        /// Follows the same base-section handling as the other DefaultParse methods, then reads the
        /// fields in DefaultToString order.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int end = p.IndexOf("},");
                if (end >= 0) p = p.Substring(end + 2);
            }
            if (!ParseLong(ref p, ref lRankerID)) return false;
            if (!ParseLong(ref p, ref lPlayerID)) return false;
            if (!ParseUInt(ref p, ref uMainHeroID)) return false;
            if (!ParseInt(ref p, ref iRankingInt)) return false;

			if (!ParseString(ref p, ref sNameString)) return false;
            if (!ParseString(ref p, ref sLevelString)) return false;
            if (!ParseString(ref p, ref sConditionString)) return false;
            if (!ParseString(ref p, ref sConditionValueString)) return false;
            if (!ParseArray(ref p, out uPvPTeamHeroID)) return false;

            // The nested records are read last, after the array, matching their position in both
            // text and binary form.
            if (!ParseProtocol<GuildInfo>(ref p, out BossFightGuildData)) return false;
            if (!ParseProtocol<CLIENT_FRIEND_DATA>(ref p, out PlayerData)) return false;
            return true;
        }
    }

    /// <summary>
    /// A friendship row: a row ID, two account IDs, a feel value, flag and status words, and
    /// helpers that derive counts from the feel value.
    /// </summary>
    public class DB_FRIEND_DATA : ProtocolBase
    {
        public DB_FRIEND_DATA()
        {
            ID = ProtocolID.DB_FRIEND_DATA;
        }
        public long id;
        public long lAid;
        public long lFAid;
        public int nFeel;
        public uint uFlag;
        public uint uStatus;

        /// <summary>
        /// The status values 1 to 5 form one set of constants; PUSH and BEPUSH below reuse the
        /// values 1 and 2 as a separate set.
        /// </summary>
        public const uint AID_UNACCEPT = 1; //< 主动请求未同意
        public const uint FAID_UNACCEPT = 2; //< 被动请求未同意
        public const uint FRIEND = 3;
        public const uint DIARY_RESET_DELETE = 4;
        public const uint RANDOM = 5;
        
        /// <summary>
        /// These share numeric values with AID_UNACCEPT and FAID_UNACCEPT, so the two sets can be
        /// told apart only by the field they are compared against.
        /// </summary>
        public const uint PUSH = 1;
        public const uint BEPUSH = 2;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The order is three 64-bit values, one signed 32-bit value and two unsigned 32-bit
        /// values; the other three member methods keep this order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(id);
            packer.Pack_int64(lAid);
            packer.Pack_int64(lFAid);
            packer.Pack_int32(nFeel);
            packer.Pack_uint32(uFlag);
            packer.Pack_uint32(uStatus);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            id = Unpacker.Get_int64();
            lAid = Unpacker.Get_int64();
            lFAid = Unpacker.Get_int64();
            nFeel = Unpacker.Get_int32();
            uFlag = Unpacker.Get_uint32();
            uStatus = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";
            else
                str = "{},";
            // Each value is written as lowercase hex followed by a comma; for example, a feel of
            // 20 prints as "14,".
            str += id.ToString("x") + ",";
            str += lAid.ToString("x") + ",";
            str += lFAid.ToString("x") + ",";
            str += nFeel.ToString("x") + ",";
            str += uFlag.ToString("x") + ",";
            str += uStatus.ToString("x") + ",";
            return str;
        }

        /// <summary>
        /// Reads back the six fields in the order DefaultToString wrote them, after the shared
        /// base-section skip.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int end = p.IndexOf("},");
                if (end >= 0) p = p.Substring(end + 2);
            }
            if (!ParseLong(ref p, ref id)) return false;
            if (!ParseLong(ref p, ref lAid)) return false;
            if (!ParseLong(ref p, ref lFAid)) return false;
            if (!ParseInt(ref p, ref nFeel)) return false;
            if (!ParseUInt(ref p, ref uFlag)) return false;
            if (!ParseUInt(ref p, ref uStatus)) return false;
            return true;
        }

        /// <summary>
        /// Static, so it works from any feel value rather than this row's field. Integer division
        /// truncates toward zero: a feel of 45 gives 10 + 2 = 12, a feel of 19 gives 10, and a feel
        /// of -30 gives 10 + (-1) = 9.
        /// </summary>
        public static int GetLinkNum(int nFeel)
        {
            // 10 + 好感度/20
            return 10 + (nFeel / 20);
        }

        /// <summary>
        /// Uses this row's nFeel, with the same truncating division. For example, a start value of
        /// 5 and a feel of 37 give 5 + 3 = 8.
        /// </summary>
        public int nGetFriendTicketLink(int nStartValue)
        {
            // 起始值 + 亲密度/10
            return nStartValue + (nFeel / 10);
        }
    }

    /// <summary>
    /// An item row: unique and account IDs, a count, an item type ID, a nested enhancement record
    /// and a delete time.
    /// </summary>
    public class DB_ITEM_DATA : ProtocolBase
    {
        public DB_ITEM_DATA()
        {
            ID = ProtocolID.DB_ITEM_DATA;
        }

        public long lUniqID;
        public long lAccID;
        public uint uNum;
        public uint uXID;
        /// <summary>
        /// Pre-allocated so a new item can be packed and printed; it is replaced with a new
        /// instance whenever the row is unpacked or parsed.
        /// </summary>
        public DB_EQUIP_BUFF_DATA aBuffdata = new DB_EQUIP_BUFF_DATA();	//< 强化数据
        public long lDeleteTime;


        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The nested enhancement record sits between uXID and lDeleteTime in the binary layout, so
        /// lDeleteTime can only be read after the whole nested record has been consumed.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lUniqID);
            packer.Pack_int64(lAccID);
            packer.Pack_uint32(uNum);
            packer.Pack_uint32(uXID);
            packer.PackProtocolBase(aBuffdata, false);
            // Written after the nested record; its offset therefore depends on the nested record's
            // packed size.
            packer.Pack_int64(lDeleteTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the nested record without an ID to match PackProtocolBase(aBuffdata, false).
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lUniqID = Unpacker.Get_int64();
            lAccID = Unpacker.Get_int64();
            uNum = Unpacker.Get_uint32();
            uXID = Unpacker.Get_uint32();
            aBuffdata = Unpacker.GetProtocolBase<DB_EQUIP_BUFF_DATA>(false);
            lDeleteTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";
            else
                str = "{},";
            str += lUniqID.ToString("x") + ",";
            str += lAccID.ToString("x") + ",";
            str += uNum.ToString("x") + ",";
            str += uXID.ToString("x") + ",";
            // The nested record is wrapped in braces in the text form, in the same position it
            // holds in the binary layout.
            str += "{" + aBuffdata.ToString() + "},";
            str += lDeleteTime.ToString("x") + ",";
            return str;
        }

        /// <summary>
        /// Parses the four scalar fields, then the braced nested record, then the delete time,
        /// stopping at the first failure.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int end = p.IndexOf("},");
                if (end >= 0) p = p.Substring(end + 2);
            }
            if (!ParseLong(ref p, ref lUniqID)) return false;
            if (!ParseLong(ref p, ref lAccID)) return false;
            if (!ParseUInt(ref p, ref uNum)) return false;
            if (!ParseUInt(ref p, ref uXID)) return false;
            if (!ParseProtocol<DB_EQUIP_BUFF_DATA>(ref p, out aBuffdata)) return false;
            if (!ParseLong(ref p, ref lDeleteTime)) return false;
            return true;
        }
    }

    /// <summary>
    /// A shop purchase row: account, goods ID, quantity, and a start and finish time.
    /// </summary>
    public class DB_SHOP_DATA : ProtocolBase
    {
        public DB_SHOP_DATA()
        {
            ID = ProtocolID.DB_SHOP_DATA;
        }

        public long lAccID;     //< 玩家ID
        public uint uShopID;     //< 商品ID
        public int nNum;        //< 商品数量
        public long lStartTime;      //< 开启时间
        public long lFinishTime;     //< 结束时间

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The order is a 64-bit account ID, a 32-bit goods ID, a 32-bit quantity and two 64-bit
        /// times. UnpackMembers, DefaultToString and DefaultParse all keep this order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccID);

            packer.Pack_uint32(uShopID);
            packer.Pack_int32(nNum);
            packer.Pack_int64(lStartTime);
            packer.Pack_int64(lFinishTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccID = Unpacker.Get_int64();
            uShopID = Unpacker.Get_uint32();
            nNum = Unpacker.Get_int32();
            lStartTime = Unpacker.Get_int64();
            lFinishTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";
            else
                str = "{},";
            // The times and IDs print as lowercase hex; for example, a quantity of 10 appears as
            // "a,".
            str += lAccID.ToString("x") + ",";

            str += uShopID.ToString("x") + ",";
            str += nNum.ToString("x") + ",";
            str += lStartTime.ToString("x") + ",";
            str += lFinishTime.ToString("x") + ",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int end = p.IndexOf("},");
                if (end >= 0) p = p.Substring(end + 2);
            }
            // Reads back the five fields in the same order as DefaultToString, returning false at
            // the first one that does not parse.
            if (!ParseLong(ref p, ref lAccID)) return false;

            if (!ParseUInt(ref p, ref uShopID)) return false;
            if (!ParseInt(ref p, ref nNum)) return false;
            if (!ParseLong(ref p, ref lStartTime)) return false;
            if (!ParseLong(ref p, ref lFinishTime)) return false;
            return true;
        }
    }

    /// <summary>
    /// Per-account shop state: up to five offered goods IDs, a purchase flag word, a close time,
    /// and blessing and lucky point counters. The SAVE_ITEM constants give one bit per goods slot.
    /// </summary>
    public class DB_SHOP_FLAG : ProtocolBase
    {
        public DB_SHOP_FLAG()
        {
            ID = ProtocolID.DB_SHOP_FLAG;
        }

        /// <summary>
        /// This constructor sets ID as the default constructor does. The item ID array is stored
        /// as given, not copied.
        /// </summary>
        public DB_SHOP_FLAG(long t_lAccID, uint[] t_ItemIDs, long t_GetFlag, int t_BlessingPoint, int t_LuckyPoint)
        {
            // lCloseTime is not taken as a parameter and keeps its default of 0.
            ID = ProtocolID.DB_SHOP_FLAG;
            lAccID = t_lAccID;
            uItemIDs = t_ItemIDs;
            lGetFlag = t_GetFlag;
            nBlessingPoint = t_BlessingPoint;
            nLuckyPoint = t_LuckyPoint;
        }
        public long lAccID;     //< 玩家ID
        public long lGetFlag;      //< 获取标志
        public long lCloseTime;     //< 清理时间
        public int nBlessingPoint;      //< 祝福值
        public int nLuckyPoint;        //< 幸运值
        /// <summary>
        /// The default holds five zeros, one per slot matching the five SAVE_ITEM bits. An unpacked
        /// or parsed array takes whatever length was sent.
        /// </summary>
        public uint[] uItemIDs = new uint[5];    //< 商品ID

        /// <summary>
        /// Slot n uses bit n-1: slot 1 is 0x1, slot 3 is 0x4 and slot 5 is 0x10.
        /// </summary>
        public const uint SAVE_ITEM_1_GET_BUY = 0x00000001;
        public const uint SAVE_ITEM_2_GET_BUY = 0x00000002;
        public const uint SAVE_ITEM_3_GET_BUY = 0x00000004;
        public const uint SAVE_ITEM_4_GET_BUY = 0x00000008;
        public const uint SAVE_ITEM_5_GET_BUY = 0x00000010;
        /// <summary>
        /// Equals the OR of the five slot bits: 0x1 | 0x2 | 0x4 | 0x8 | 0x10 = 0x1F.
        /// </summary>
        public const uint SAVE_ALL_ITEM_GET_BUY = 0x0000001F;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccID);
            // The item array is packed second, after the account ID and before the flag word;
            // UnpackMembers reads it in the same place.
            packer.PackArray(uItemIDs);
            packer.Pack_int64(lGetFlag);
            packer.Pack_int64(lCloseTime);
            packer.Pack_int32(nBlessingPoint);
            packer.Pack_int32(nLuckyPoint);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccID = Unpacker.Get_int64();
            // Replaces uItemIDs with a new array of the received length.
            uItemIDs = Unpacker.GetArray_uint32();
            lGetFlag = Unpacker.Get_int64();
            lCloseTime = Unpacker.Get_int64();
            nBlessingPoint = Unpacker.Get_int32();
            nLuckyPoint = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";
            else
                str = "{},";
            str += lAccID.ToString("x") + ",";
            // The array is printed in the second field position, the same place DefaultParse
            // expects it.
            str += ArrayToString(uItemIDs) + ",";
            str += lGetFlag.ToString("x") + ",";
            str += lCloseTime.ToString("x") + ",";
            str += nBlessingPoint.ToString("x") + ",";
            str += nLuckyPoint.ToString("x") + ",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int end = p.IndexOf("},");
                if (end >= 0) p = p.Substring(end + 2);
            }
            if (!ParseLong(ref p, ref lAccID)) return false;
            // Uses an out parameter, so uItemIDs is replaced by whatever ParseArray produces.
            if (!ParseArray(ref p, out uItemIDs)) return false;
            if (!ParseLong(ref p, ref lGetFlag)) return false;
            if (!ParseLong(ref p, ref lCloseTime)) return false;
            if (!ParseInt(ref p, ref nBlessingPoint)) return false;
            if (!ParseInt(ref p, ref nLuckyPoint)) return false;
            return true;
        }
    }

    ///////////////////////////////////////////////////////////////////////
    // Database related
    ///////////////////////////////////////////////////////////////////////

    public class DB_RANKING_MONEY : ProtocolBase
    {
        /// <summary>
        /// A money ranking row: account ID, name, money amount and the time the list was generated.
        /// </summary>
        public DB_RANKING_MONEY()
        {
            ID = ProtocolID.DB_RANKING_MONEY;
        }

        /// <summary>
        /// As with DB_SHOP_FLAG, this constructor sets ID as the default constructor does.
        /// </summary>
        public DB_RANKING_MONEY(long t_lAid, string t_pName, int t_nMoney, long t_lCreateTime)
        {
            // The remaining fields are assigned straight from the arguments; the name string is
            // stored as given.
            ID = ProtocolID.DB_RANKING_MONEY;
            lAid = t_lAid;
            pName = t_pName;
            nMoney = t_nMoney;
            lCreateTime = t_lCreateTime;
        }
        public long lAid;					//< 玩家ID
        public string pName = string.Empty;    //< 玩家名称
        public int nMoney;					//< 铜钱数
        public long lCreateTime;				//< 榜单生成时间

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The order is a 64-bit account ID, the name string, a 32-bit amount and a 64-bit creation
        /// time.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAid);
            packer.Pack_string(pName);
            packer.Pack_int32(nMoney);
            packer.Pack_int64(lCreateTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAid = Unpacker.Get_int64();
            pName = Unpacker.Get_string();
            nMoney = Unpacker.Get_int32();
            lCreateTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";
            else
                str = "{},";
            str += lAid.ToString("x") + ",";
            // The name is written without quoting between the account ID and the hex amount.
            str += pName + ",";
            str += nMoney.ToString("x") + ",";
            str += lCreateTime.ToString("x") + ",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int end = p.IndexOf("},");
                if (end >= 0) p = p.Substring(end + 2);
            }
            if (!ParseLong(ref p, ref lAid)) return false;
            // The name is parsed in second position, matching DefaultToString and PackMembers.
            if (!ParseString(ref p, ref pName)) return false;
            if (!ParseInt(ref p, ref nMoney)) return false;
            if (!ParseLong(ref p, ref lCreateTime)) return false;
            return true;
        }
    }

    /// <summary>
    /// An achievement row keyed by a 32-bit achievement ID and a 64-bit account ID, with a 64-bit
    /// finish value.
    /// </summary>
    public class DB_ACHIEVEMENT_DATA : ProtocolBase
    {
        public DB_ACHIEVEMENT_DATA()
        {
            ID = ProtocolID.DB_ACHIEVEMENT_DATA;
        }
        public uint XID;    //< 单种成就ID
        public long lAID;   //< 玩家ID
        public long lFinish;        //< 是否完成

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // XID is packed first as 32 bits, ahead of the two 64-bit fields; UnpackMembers reads
            // the same widths in the same order.
            packer.Pack_uint32(XID);
            packer.Pack_int64(lAID);
            packer.Pack_int64(lFinish);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            XID = Unpacker.Get_uint32();
            lAID = Unpacker.Get_int64();
            lFinish = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != string.Empty)
                str = "{" + str + "},";
            else
                str = "{},";
            // All three values print as lowercase hex with trailing commas, following the base
            // section.
            str += XID.ToString("x") + ",";
            str += lAID.ToString("x") + ",";
            str += lFinish.ToString("x") + ",";
            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int end = p.IndexOf("},");
                if (end >= 0) p = p.Substring(end + 2);
            }
            // Parses XID, then lAID, then lFinish, the order DefaultToString writes them.
            if (!ParseUInt(ref p, ref XID)) return false;
            if (!ParseLong(ref p, ref lAID)) return false;
            if (!ParseLong(ref p, ref lFinish)) return false;
            return true;
        }
    }
}
