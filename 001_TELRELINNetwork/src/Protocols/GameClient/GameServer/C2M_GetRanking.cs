/*
 * Defines the ranking request chain and a hero level-up request and result. C2M_GetRanking sends a
 * ranking type and activity ID. M2A_GetRanking adds login_id. A2M_GetRanking and M2C_GetRanking
 * each return two RANKING_DATA arrays and two rank numbers. C2M_LevelUpHero sends a hero ID and a
 * byte type, and M2C_UpdataLevelUp returns the old experience and level, the nested hero and
 * resource data, and a result. Every class writes its base members first and then its own fields
 * in one fixed order, through the binary pair and the text pair. Several classes pack fields in a
 * different order than they declare them, and readers must follow the packing order.
 */
using System;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 获取排行榜
    /// </summary>
    /// 
    public class C2M_GetRanking : ProtocolBase
    {
        /// <summary>
        /// The values count up from PLAYER_RANK = 0, so HITWALL is 8, IMMEDIATE_FIGHT is 9 and NULL
        /// is 10. Inserting a member in the middle shifts every later value.
        /// </summary>
        public enum RankingType : byte
        {
            PLAYER_RANK = 0,        //玩家等级排行榜
            GUILD_INVESTMENT,       //军团投资排行榜
            PLAYER_PVP,             //玩家PVP排行榜
            ACTIVITY_POINT,         //PVE活动排行榜
            POINT_COLLECTION,       //三国点令收藏排行榜
            BOSS_FIGHT_GUILD,       //BOSS战军团排行榜
            BOSS_FIGHT_PLAYER,      //BOSS战个人排行榜
            BOSS_FIGHT,
            HITWALL,
            IMMEDIATE_FIGHT,        //即时战斗玩家榜
            NULL
        }

        /// <summary>
        /// A raw byte, not a RankingType, so an enum value has to be cast to byte before it is
        /// stored here.
        /// </summary>
        public byte eType;
        /// <summary>
        /// Packed as a 32-bit unsigned value straight after eType.
        /// </summary>
        public uint uActID;

        public C2M_GetRanking()
        {
            ID = ProtocolID.C2M_GetRanking;
        }

        /// <summary>
        /// Optionally writes the ID as a leading uint, then the members, and stores the bytes in
        /// Data. DefaultUnpack must be given the same flag.
        /// </summary>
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

            // Wire order is eType (one byte), then uActID (uint32). UnpackMembers reads them back
            // in that order.
            packer.Pack_byte(eType);

			packer.Pack_uint32(uActID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // Records where the reader stopped after uActID.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            eType = Unpacker.Get_byte();

			uActID = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";


            // The type goes out in hex. IMMEDIATE_FIGHT (9) gives "9,", and NULL (10) gives "a,".
            sResult += eType.ToString("x") + ",";


			sResult += uActID.ToString("x") + ",";
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                // Skips past the first "}," remaining after the base parse, which closes the base
                // block.
                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            // Byte first, then the uint, the same order as DefaultToString. A failure returns
            // false with earlier fields already set.
            if (!ParseByte(ref p, ref eType))
                return false;

			if (!ParseUInt(ref p, ref uActID))
				return false;

            return true;
        }
    }

    /// <summary>
    /// 获取排行榜（GameServer请求AccountServer)
    /// </summary>
    /// 
    public class M2A_GetRanking : ProtocolBase
    {
        public byte eType;
        public uint uActID;         //对应活动排行榜的ActID,为-1时表示全排行榜
        /// <summary>
        /// Packed last, after eType and uActID.
        /// </summary>
        public long login_id;

        public M2A_GetRanking()
        {
            ID = ProtocolID.M2A_GetRanking;
        }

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

            packer.Pack_byte(eType);
            // The first two fields keep the same order and widths as in C2M_GetRanking, with
            // login_id appended as an int64.
            packer.Pack_uint32(uActID);
            packer.Pack_int64(login_id);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // Stores the position after login_id.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            eType = Unpacker.Get_byte();
            uActID = Unpacker.Get_uint32();
            login_id = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";

            sResult += eType.ToString("x") + ",";
            // uActID is written in hex like the other numbers.
            sResult += uActID.ToString("x") + ",";
            sResult += login_id.ToString("x") + ",";
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            // Parses in the packing order: byte, uint, long.
            if (!ParseByte(ref p, ref eType))
                return false;
            if (!ParseUInt(ref p, ref uActID))
                return false;
            if (!ParseLong(ref p, ref login_id))
                return false;

            return true;
        }
    }

    /// <summary>
    /// 获取排行榜返回（AccountServer）
    /// </summary>
    /// 
    public class A2M_GetRanking : ProtocolBase
    {
        public byte eType;
        /// <summary>
        /// Both arrays start empty rather than null, so a freshly built message packs and prints
        /// two empty arrays.
        /// </summary>
        public RANKING_DATA[] cRankingDatas = new RANKING_DATA[0];
        public RANKING_DATA[] cRankingGuildData = new RANKING_DATA[0];
        public long login_id;
        /// <summary>
        /// iMyRank and iMyGuildRank are packed last as int32 values.
        /// </summary>
        public int iMyRank;
        public int iMyGuildRank;

        public A2M_GetRanking()
        {
            ID = ProtocolID.A2M_GetRanking;
        }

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

            packer.Pack_byte(eType);
            // login_id is packed second, before the arrays, even though it is declared after them.
            // UnpackMembers, DefaultToString and DefaultParse all follow this packed order, not
            // the declaration order.
            packer.Pack_int64(login_id);
            packer.PackArray(cRankingDatas);
            packer.PackArray(cRankingGuildData);
            packer.Pack_int32(iMyRank);
            packer.Pack_int32(iMyGuildRank);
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
            eType = Unpacker.Get_byte();
            login_id = Unpacker.Get_int64();
            // Each call builds a fresh RANKING_DATA array from the bytes, replacing the initial
            // empty arrays.
            cRankingDatas = Unpacker.GetArray_ProtocolBase<RANKING_DATA>();
            cRankingGuildData = Unpacker.GetArray_ProtocolBase<RANKING_DATA>();
            iMyRank = Unpacker.Get_int32();
            // Reading stops after the two int32 ranks, and UnpackedIndex records that position.
            iMyGuildRank = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";

            sResult += eType.ToString("x") + ",";
            sResult += login_id.ToString("x") + ",";
            // Each array is turned into text by ArrayToString and followed by a comma, in the same
            // slot DefaultParse expects it.
            sResult += ArrayToString(cRankingDatas) + ",";
            sResult += ArrayToString(cRankingGuildData) + ",";
            sResult += iMyRank.ToString("x") + ",";
            sResult += iMyGuildRank.ToString("x") + ",";
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            if (!ParseByte(ref p, ref eType))
                return false;
            // login_id is parsed right after eType, matching where DefaultToString wrote it.
            if (!ParseLong(ref p, ref login_id))
                return false;
            // The out parameter replaces the array with whatever ParseArray produced.
            if (!ParseArray(ref p, out cRankingDatas))
                return false;
            if (!ParseArray(ref p, out cRankingGuildData))
                return false;
            if (!ParseInt(ref p, ref iMyRank))
                return false;
            if (!ParseInt(ref p, ref iMyGuildRank))
                return false;

            return true;
        }
    }

    /// <summary>
    /// 获取排行榜返回
    /// </summary>
    /// 
    public class M2C_GetRanking : ProtocolBase
    {
        public byte eType;
        public RANKING_DATA[] cRankingDatas = new RANKING_DATA[0];
        public RANKING_DATA[] cRankingGuildData = new RANKING_DATA[0];
        /// <summary>
        /// Starts as an empty string, so a message whose text is never set packs an empty string.
        /// </summary>
        public string sChampionTalk = string.Empty;
        public int iMyRank;
        public int iMyGuildRank;

        public M2C_GetRanking()
        {
            ID = ProtocolID.M2C_GetRanking;
        }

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

            // Wire order is eType, the two arrays, sChampionTalk, then the two ranks. Unlike
            // A2M_GetRanking there is no login_id, and the string sits between the arrays and the
            // ranks, so the two byte layouts are not interchangeable.
            packer.Pack_byte(eType);
            packer.PackArray(cRankingDatas);
            packer.PackArray(cRankingGuildData);
            packer.Pack_string(sChampionTalk);
            packer.Pack_int32(iMyRank);
            packer.Pack_int32(iMyGuildRank);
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
            eType = Unpacker.Get_byte();
            cRankingDatas = Unpacker.GetArray_ProtocolBase<RANKING_DATA>();
            cRankingGuildData = Unpacker.GetArray_ProtocolBase<RANKING_DATA>();
            // Get_string is read between the second array and iMyRank, matching Pack_string's
            // position.
            sChampionTalk = Unpacker.Get_string();
            iMyRank = Unpacker.Get_int32();
            iMyGuildRank = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";

            sResult += eType.ToString("x") + ",";
            sResult += ArrayToString(cRankingDatas) + ",";
            sResult += ArrayToString(cRankingGuildData) + ",";
            // The string is appended as it is, not in hex, with a comma after it.
            sResult += sChampionTalk + ",";
            sResult += iMyRank.ToString("x") + ",";
            sResult += iMyGuildRank.ToString("x") + ",";
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            if (!ParseByte(ref p, ref eType))
                return false;
            if (!ParseArray(ref p, out cRankingDatas))
                return false;
            if (!ParseArray(ref p, out cRankingGuildData))
                return false;
            // ParseString reads the string field in the same position DefaultToString wrote it.
            if (!ParseString(ref p, ref sChampionTalk))
                return false;
            if (!ParseInt(ref p, ref iMyRank))
                return false;
            if (!ParseInt(ref p, ref iMyGuildRank))
                return false;

            // Returns true only after all six fields are read.
            return true;
        }
    }

    /// <summary>
    /// 请求升级英雄
    /// </summary>
    /// 
    public class C2M_LevelUpHero : ProtocolBase
    {
        /// <summary>
        /// NONE, LEVELUP and MAXLEVELUP are set explicitly to 0, 1 and 2. The F_ values continue
        /// from there: F_NO_HERO is 3, F_MAX_LEVEL 4, F_NO_EXP 5 and F_ERROR_TYPE 6.
        /// </summary>
        public enum HeroLeveUpType : byte
        {
            NONE = 0,       //未升级
            LEVELUP = 1,    //成功升级
            MAXLEVELUP = 2, //成功一键升级
            F_NO_HERO,      //没有找到相应的武将
            F_MAX_LEVEL,    //已经满级
            F_NO_EXP,       //没有足够的经验丹
            F_ERROR_TYPE,
        }

        public long lUniqID;
        /// <summary>
        /// A raw byte, so a HeroLeveUpType has to be cast to byte to be stored here.
        /// </summary>
        public byte type;

        public C2M_LevelUpHero()
        {
            ID = ProtocolID.C2M_LevelUpHero;
        }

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

            // Wire order is the 64-bit lUniqID, then the one-byte type. UnpackMembers reads them
            // in the same order and widths.
            packer.Pack_int64(lUniqID);
            packer.Pack_byte(type);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // Stores the position after the type byte.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lUniqID = Unpacker.Get_int64();
            type = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";

            // Both fields are written in hex. For example, lUniqID 4096 gives "1000,".
            sResult += lUniqID.ToString("x") + ",";
            sResult += type.ToString("x") + ",";
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            // The long is parsed before the byte, matching DefaultToString.
            if (!ParseLong(ref p, ref lUniqID))
                return false;
            if (!ParseByte(ref p, ref type))
                return false;

            return true;
        }
    }


    /// <summary>
    /// 升级英雄
    /// </summary>
    /// 
    public class M2C_UpdataLevelUp : ProtocolBase
    {
        public long lExpOld;        //升级之前经验
        public int nLevelOld;       //升级之前等级
        public byte cResultType;    //升级结果
        /// <summary>
        /// Has no initializer, so it stays null until assigned or filled by unpacking or parsing,
        /// unlike HeroData, which starts as a new object.
        /// </summary>
        public M2C_AccResData accResData;   //升级获得资源
        public bool bUpdateSuccess;         //操作成功标志
        public DB_HERO_DATA HeroData = new DB_HERO_DATA();  //升级后的武将数据

        public M2C_UpdataLevelUp()
        {
            ID = ProtocolID.M2C_UpdataLevelUp;
        }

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

            packer.Pack_int64(lExpOld);
            packer.Pack_int32(nLevelOld);
            // Packed order differs from declaration order: lExpOld, nLevelOld, HeroData,
            // cResultType, accResData, bUpdateSuccess. The nested messages are written with a
            // false flag, and GetProtocolBase must be called with the same flag.
            packer.PackProtocolBase(this.HeroData, false);
            packer.Pack_byte(cResultType);
            packer.PackProtocolBase(accResData, false);
            packer.Pack_boolean(bUpdateSuccess);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // Records the reader's position after bUpdateSuccess.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lExpOld = Unpacker.Get_int64();
            nLevelOld = Unpacker.Get_int32();
            // Builds a new DB_HERO_DATA from the bytes, replacing the one created by the field
            // initializer.
            HeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cResultType = Unpacker.Get_byte();
            // Creates the nested resource message in the same slot where PackMembers wrote it,
            // after cResultType.
            accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            bUpdateSuccess = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";

            sResult += lExpOld.ToString("x") + ",";
            sResult += nLevelOld.ToString("x") + ",";
            // Nested messages are printed with their own ToString inside braces followed by a
            // comma, the same block shape used for the base part.
            sResult += "{" + HeroData.ToString() + "},";
            sResult += cResultType.ToString("x") + ",";
            sResult += "{" + accResData.ToString() + "},";
            sResult += (bUpdateSuccess ? "1," : "0,");

            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            if (!ParseLong(ref p, ref lExpOld))
                return false;
            if (!ParseInt(ref p, ref nLevelOld))
                return false;
            // The out parameter replaces HeroData with the parsed object. It must come after
            // nLevelOld and before cResultType to match the text layout.
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out HeroData))
                return false;
            if (!ParseByte(ref p, ref cResultType))
                return false;
            // The type argument is inferred from accResData, so this parses an M2C_AccResData in
            // the slot after cResultType.
            if (!ParseProtocol(ref p, out accResData))
                return false;
            // Reads the 1 or 0 written for bUpdateSuccess. A failure here returns false, with the
            // earlier fields already replaced.
            if (!ParseBool(ref p, ref bUpdateSuccess))
                return false;

            return true;
        }
    }

}
