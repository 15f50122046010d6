/*
 * Provides binary and text serialization for a group of protocol messages and nested records:
 * challenge lists, battle creation and verification, item claims, and peach-tree state. Every
 * class derives from ProtocolBase and follows the same pattern. The constructor stamps a
 * ProtocolID. DefaultPack builds a BinaryPacker, can put that ID in front, has PackMembers append
 * the base fields and then the class's own fields, and stores the bytes in Data. DefaultUnpack
 * reads them back with a BinaryUnpacker and saves the reader position, while DefaultToString and
 * DefaultParse handle a matching comma-separated text form with the base section in braces first.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// M2C_LoadChallengeData
    /// </summary>
    public class M2C_LoadChallengeData : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array rather than null; UnpackMembers and DefaultParse replace it
        /// with a new array of whatever length they read.
        /// </summary>
        public DB_CHALLENGE_DATA[] aChallenges = new DB_CHALLENGE_DATA[0];

        /// <summary>
        /// The only setup is the ProtocolID. It is what DefaultPack writes as the leading 32-bit
        /// value when packID is true.
        /// </summary>
        public M2C_LoadChallengeData()
            : base()
        {
            ID = ProtocolID.M2C_LoadChallengeData;
        }

        /// <summary>
        /// With packID true the buffer is the 32-bit ID followed by the members; with false it is
        /// the members alone. The reader must pass the same flag as unpackID to DefaultUnpack, or
        /// it reads the ID bytes as member data.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            // The finished bytes go to Data; this is the method's only output.
            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base fields go first on the wire and UnpackMembers reads them first too; the two
            // methods must list fields in the same order.
            base.PackMembers(ref packer);
            packer.PackArray(aChallenges);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                // Overwrites ID with the value read, so the caller must know ahead of time that
                // the bytes hold this message type.
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            // UnpackedIndex is the reader's index after the last member. With unpackID true that
            // is the 4 ID bytes plus the member bytes, counted from the start of UnpackData.
            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads back the array that PackArray wrote in PackMembers, building DB_CHALLENGE_DATA
            // elements.
            aChallenges = Unpacker.GetArray_ProtocolBase<DB_CHALLENGE_DATA>();
        }


        /// <summary>
        /// The text form is the base section in braces, or "{}," when the base prints nothing,
        /// followed by each field and a comma. DefaultParse reads the same layout in the same
        /// order.
        /// </summary>
        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }

            output += ProtocolBase.ArrayToString(aChallenges) + ",";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field at its current value.
            if (p == string.Empty)
            {
                return true;
            }

            // Only a leading brace marks a base section. Without one, base parsing is skipped and
            // the fields are read from the first character.
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                // After the base parser runs, the text is cut just past the first "}," found,
                // which in DefaultToString output closes the base section. If p is "},5," at this
                // point, IndexOf returns 0 and p becomes "5,".
                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // If any field parser returns false, the whole call returns false; fields parsed
            // before that keep their new values.
            if (!ProtocolBase.ParseArray<DB_CHALLENGE_DATA>(ref p, out aChallenges))
                return false;
            return true;
        }
    }


    /// <summary>
    /// C2M_ChallengeCreateBattle
    /// </summary>
    public class C2M_ChallengeCreateBattle : ProtocolBase
    {
        /// <summary>
        /// Defaults to four zero IDs, but UnpackMembers and DefaultParse install whatever length
        /// they read, so the count of four is not enforced.
        /// </summary>
        public uint[] lHeroXIDs = new uint[4];
        /// <summary>
        /// A nested record packed after lHeroXIDs through PackProtocolBase with false, and read
        /// back by GetProtocolBase with the same flag.
        /// </summary>
        public DB_CHALLENGEMAP_DATA aChallengeMap = new DB_CHALLENGEMAP_DATA();

        public C2M_ChallengeCreateBattle()
            : base()
        {
            ID = ProtocolID.C2M_ChallengeCreateBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The wire order is the hero ID array, then the map record; DefaultToString and
            // DefaultParse use that order too.
            packer.PackArray(lHeroXIDs);
            packer.PackProtocolBase(aChallengeMap, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lHeroXIDs = Unpacker.GetArray_uint32();

            // Replaces aChallengeMap with the object GetProtocolBase returns, using the same false
            // flag as PackProtocolBase in PackMembers.
            aChallengeMap = Unpacker.GetProtocolBase<DB_CHALLENGEMAP_DATA>(false);
        }


        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }

            output += ProtocolBase.ArrayToString(lHeroXIDs) + ",";

            // Nested records print through their own ToString inside braces and are read back by
            // ParseProtocol in DefaultParse.
            output += "{" + aChallengeMap.ToString() + "},";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // No type argument is needed here; C# infers uint from the type of lHeroXIDs.
            if (!ProtocolBase.ParseArray(ref p, out lHeroXIDs))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_CHALLENGEMAP_DATA>(ref p, out aChallengeMap))
                return false;

            return true;
        }
    }


    /// <summary>
    /// M2C_ChallengeCreateBattle
    /// </summary>
    public class M2C_ChallengeCreateBattle : ProtocolBase
    {
        /// <summary>
        /// These codes travel in the byte field cResult, not as the enum type, so the values 0 to 7
        /// fit without loss.
        /// </summary>
        public enum RESULT
        {
            SUCCESS = (0),
            HEROERROR = (1),
            MAPERROR = (2), //地图错误
            NOFINISHBEFOREMAP = (3),    // 前置关卡未完成
            NOOPEN = (4),   //活动未开放
            NODATA = (5), //服务器无数据
            NOBUY = (6), //没有购买
            ERROR = (7),
        };

        public byte cResult;        //0 表示成功
        /// <summary>
        /// Starts as an empty CHALLENGE_CREATE_BATTLE; UnpackMembers and DefaultParse replace it
        /// with the object they read.
        /// </summary>
        public CHALLENGE_CREATE_BATTLE pBattle = new CHALLENGE_CREATE_BATTLE();

        public M2C_ChallengeCreateBattle()
            : base()
        {
            ID = ProtocolID.M2C_ChallengeCreateBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The battle record comes before cResult on the wire even though cResult is declared
            // first. Swapping these calls changes the byte layout that UnpackMembers expects.
            packer.PackProtocolBase(pBattle, false);
            packer.Pack_byte(cResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pBattle = Unpacker.GetProtocolBase<CHALLENGE_CREATE_BATTLE>(false);
            // Read last to match PackMembers, after the whole nested battle record has been
            // consumed.
            cResult = Unpacker.Get_byte();
        }


        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }

            output += "{" + pBattle.ToString() + "},";

            // cResult prints in hex, so code 7 appears as "7," and a value of 10 would appear as
            // "a,".
            output += cResult.ToString("x") + ",";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            if (!ProtocolBase.ParseProtocol<CHALLENGE_CREATE_BATTLE>(ref p, out pBattle))
                return false;
            if (!ProtocolBase.ParseByte(ref p, ref cResult))
                return false;

            return true;
        }
    }


    /// <summary>
    /// CHALLENGE_CREATE_BATTLE
    /// </summary>
    public class CHALLENGE_CREATE_BATTLE : ProtocolBase
    {
        //战斗的种子
        public int nSeed;
        public DB_CHALLENGEMAP_DATA aChallengeMapData = new DB_CHALLENGEMAP_DATA();
        public M2C_AccResData aAccResData = new M2C_AccResData();
        public uint[] uPlayerTechDataIDs = new uint[0];
        public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[0];

        /// <summary>
        /// This record travels inside M2C_ChallengeCreateBattle.pBattle but still stamps its own
        /// ProtocolID, which DefaultPack writes when it is packed on its own with packID true.
        /// </summary>
        public CHALLENGE_CREATE_BATTLE()
            : base()
        {
            ID = ProtocolID.CHALLENGE_CREATE_BATTLE;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(aChallengeMapData, false);
            packer.PackProtocolBase(aAccResData, false);
            packer.PackArray(uPlayerTechDataIDs);
            packer.PackArray(cPlayerHeros);
            // nSeed is written last, after both arrays, although it is declared first;
            // UnpackMembers reads it last as well.
            packer.Pack_int32(nSeed);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The read order is map record, account data, tech IDs, heroes, then seed. A change
            // here must be matched in PackMembers, DefaultToString and DefaultParse.
            aChallengeMapData = Unpacker.GetProtocolBase<DB_CHALLENGEMAP_DATA>(false);
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            uPlayerTechDataIDs = Unpacker.GetArray_uint32();
            cPlayerHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            nSeed = Unpacker.Get_int32();
        }


        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }

            output += "{" + aChallengeMapData.ToString() + "},";
            output += "{" + aAccResData.ToString() + "},";
            output += ProtocolBase.ArrayToString(uPlayerTechDataIDs) + ",";
            output += ProtocolBase.ArrayToString(cPlayerHeros) + ",";
            // Hex formatting of a negative int gives two's complement, so a seed of -1 prints as
            // "ffffffff," and 255 as "ff,".
            output += nSeed.ToString("x")+ ",";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // Parse order matches DefaultToString: two braced records, two arrays, then the seed.
            if (!ProtocolBase.ParseProtocol<DB_CHALLENGEMAP_DATA>(ref p, out aChallengeMapData))
                return false;
            if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
                return false;
            if (!ProtocolBase.ParseArray(ref p, out uPlayerTechDataIDs))
                return false;
            if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out cPlayerHeros))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref nSeed))
                return false;

            return true;
        }
    }

    /// <summary>
    /// C2M_ChallengeVerifyBattle
    /// </summary>
    public class C2M_ChallengeVerifyBattle : ProtocolBase
    {
        /// <summary>
        /// Has no initializer, so unlike the other arrays in this file it is null until assigned,
        /// unpacked or parsed.
        /// </summary>
        public TeamCmdVerify[] VerifyTeamCmds;
        public bool bWin = false;
        /// <summary>
        /// Packed between the command array and bWin, even though bWin is declared before it.
        /// </summary>
        public DB_CHALLENGEMAP_DATA aChallengeMapdata = new DB_CHALLENGEMAP_DATA();

        public C2M_ChallengeVerifyBattle()
            : base()
        {
            ID = ProtocolID.C2M_ChallengeVerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(VerifyTeamCmds);
            packer.PackProtocolBase(aChallengeMapdata, false);
            // bWin goes last on the wire, one boolean after the nested map record.
            packer.Pack_boolean(bWin);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces VerifyTeamCmds with the array read here, whatever value it held before.
            VerifyTeamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            aChallengeMapdata = Unpacker.GetProtocolBase<DB_CHALLENGEMAP_DATA>(false);
            bWin = Unpacker.Get_boolean();
        }


        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }

            output += ProtocolBase.ArrayToString(VerifyTeamCmds) + ",";
            output += "{" + aChallengeMapdata.ToString() + "},";

            // Booleans print as "1," or "0," rather than True/False; DefaultParse reads them with
            // ParseBool.
            output += bWin ? "1," : "0,";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            if (!ProtocolBase.ParseArray<TeamCmdVerify>(ref p, out VerifyTeamCmds))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_CHALLENGEMAP_DATA>(ref p, out aChallengeMapdata))
                return false;

            // bWin is the last field in the text form, as it is in the byte layout.
            if (!ProtocolBase.ParseBool(ref p, ref bWin))
                return false;

            return true;
        }
    }


    /// <summary>
    /// M2C_ChallengeVerifyBattle
    /// </summary>
    public class M2C_ChallengeVerifyBattle : ProtocolBase
    {
        /// <summary>
        /// This reply has only three result codes, carried as a byte in cResult.
        /// </summary>
        public enum RESULT
        {
            SUCCESS = (0),
            DATAERROR = (1),
            NOOPEN = (2), //活动未开放
        };

        public byte cResult;        //0 表示成功
        public bool bWin;           // 战斗结果 
        public bool bFirstWin;      // 是否是第一次胜利

        public M2C_ChallengeVerifyBattle()
            : base()
        {
            ID = ProtocolID.M2C_ChallengeVerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Three members in declaration order: the result byte, then the two flags.
            packer.Pack_byte(cResult);
            packer.Pack_boolean(bWin);
            packer.Pack_boolean(bFirstWin);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cResult = Unpacker.Get_byte();
            bWin = Unpacker.Get_boolean();
            bFirstWin = Unpacker.Get_boolean();
        }


        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }

            // For example, cResult 2 with bWin true and bFirstWin false prints "2,1,0," after the
            // base section.
            output += cResult.ToString("x") + ",";

            output += bWin ? "1," : "0,";
            output += bFirstWin ? "1," : "0,";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // The order byte, bool, bool must match both DefaultToString and PackMembers.
            if (!ProtocolBase.ParseByte(ref p, ref cResult))
                return false;
            if (!ProtocolBase.ParseBool(ref p, ref bWin))
                return false;
            if (!ProtocolBase.ParseBool(ref p, ref bFirstWin))
                return false;
            return true;
        }
    }


    /// <summary>
    ///	C2M_GetChallengeAccItem 
    /// </summary>
    public class C2M_GetChallengeAccItem : ProtocolBase
    {
        /// <summary>
        /// Both IDs are unsigned 32-bit values, packed with the item ID first and the map ID
        /// second.
        /// </summary>
        public uint uItemID;
        public uint uSpMapID;

        public C2M_GetChallengeAccItem()
            : base()
        {
            ID = ProtocolID.C2M_GetChallengeAccItem;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // The order here, uItemID then uSpMapID, is the order UnpackMembers reads and
            // DefaultToString prints.
            packer.Pack_uint32(uItemID);
            packer.Pack_uint32(uSpMapID);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uItemID = Unpacker.Get_uint32();
            uSpMapID = Unpacker.Get_uint32();
        }


        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }
            // IDs print in hex, so a uItemID of 300 becomes "12c,".
            output += uItemID.ToString("x") + ",";
            output += uSpMapID.ToString("x") + ",";
            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // If parsing uItemID fails, uSpMapID is not attempted and keeps its previous value.
            if (!ProtocolBase.ParseUInt(ref p, ref uItemID))
                return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uSpMapID))
                return false;

            return true;
        }
    }


    /// <summary>
    /// M2C_GetChallengeAccItem
    /// </summary>
    public class M2C_GetChallengeAccItem : ProtocolBase
    {
        /// <summary>
        /// Only SUCCESS has an explicit value; the rest count up from it, so ACTIVITY_CLOSE is 1,
        /// DATA_ERROR 2, NOPOINT 3 and ISGET 4.
        /// </summary>
        public enum RESULT
        {
            SUCCESS = (0),
            ACTIVITY_CLOSE,
            DATA_ERROR,
            NOPOINT,          //积分不足
            ISGET,          //已经领取
        }

        public byte cResult;        //0 表示成功
        public uint uItemID;
        /// <summary>
        /// Starts as an empty record; UnpackMembers and DefaultParse replace it with the object
        /// they read.
        /// </summary>
        public DB_CHALLENGE_DATA aChallengeData = new DB_CHALLENGE_DATA();
        /// <summary>
        /// Starts empty and receives whatever item list was packed or parsed.
        /// </summary>
        public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];


        public M2C_GetChallengeAccItem()
            : base()
        {
            ID = ProtocolID.M2C_GetChallengeAccItem;
        }


        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The wire order is result byte, challenge record, item array, then uItemID, which
            // goes last although it is declared second.
            packer.Pack_byte(cResult);
            packer.PackProtocolBase(aChallengeData, false);
            packer.PackArray(aAllItems);
            packer.Pack_uint32(uItemID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cResult = Unpacker.Get_byte();
            // Uses the same false flag as PackProtocolBase in PackMembers, so both sides agree on
            // the nested layout.
            aChallengeData = Unpacker.GetProtocolBase<DB_CHALLENGE_DATA>(false);
            aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            uItemID = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }
            // The text form follows the same order as the bytes, with the challenge record in
            // braces and the items printed through ArrayToString.
            output += cResult.ToString("x") + ",";
            output += "{" + aChallengeData.ToString() + "},";
            output += ProtocolBase.ArrayToString(aAllItems) + ",";
            output += uItemID.ToString("x") + ",";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // Parsing stops at the first field that fails, so a bad item list leaves uItemID
            // unchanged.
            if (!ProtocolBase.ParseByte(ref p, ref cResult))
                return false;
            if (!ProtocolBase.ParseProtocol<DB_CHALLENGE_DATA>(ref p, out aChallengeData))
                return false;
            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out aAllItems))
                return false;
            if (!ProtocolBase.ParseUInt(ref p, ref uItemID))
                return false;
            return true;
        }
    }


    /// <summary>
    /// 桃树
    /// </summary>
    public class PEACH_TREE_DATA : ProtocolBase
    {
        public int nScheduleID;     //活动ID
        public uint uFertilizeTime;  //施肥时间
        public uint uRobberLastTime; //窃贼持续时间
        public uint uBadGuyLastTime; //坏人持续时间

        /// <summary>
        /// Sets only ID; all four numeric fields start at 0 until assigned, unpacked or parsed.
        /// </summary>
        public PEACH_TREE_DATA()
            : base()
        {
            ID = ProtocolID.PEACH_TREE_DATA;
        }

        /// <summary>
        /// This overload sets the four fields; ID is assigned through the parameterless
        /// constructor.
        /// </summary>
        public PEACH_TREE_DATA(int t_ScheduleID, uint t_FertilizeTime, uint t_RobberLastTime, uint t_BadGuyLastTime)
            : this()
        {
            nScheduleID = t_ScheduleID;
            uFertilizeTime = t_FertilizeTime;
            uRobberLastTime = t_RobberLastTime;
            uBadGuyLastTime = t_BadGuyLastTime;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // nScheduleID is packed as signed and the three times as unsigned 32-bit values, in
            // declaration order.
            packer.Pack_int32(nScheduleID);
            packer.Pack_uint32(uFertilizeTime);
            packer.Pack_uint32(uRobberLastTime);
            packer.Pack_uint32(uBadGuyLastTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the four 32-bit values in the order PackMembers wrote them; a signed and
            // unsigned mismatch here would reinterpret the bits.
            nScheduleID = Unpacker.Get_int32();
            uFertilizeTime = Unpacker.Get_uint32();
            uRobberLastTime = Unpacker.Get_uint32();
            uBadGuyLastTime = Unpacker.Get_uint32();
        }


        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }

            // With nScheduleID 26 and times 255, 0 and 16, the fields print as "1a,ff,0,10," after
            // the base section.
            output += nScheduleID.ToString("x") + ",";
            output += uFertilizeTime.ToString("x") + ",";
            output += uRobberLastTime.ToString("x") + ",";
            output += uBadGuyLastTime.ToString("x") + ",";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // Each failed field returns false at once, leaving the later fields untouched.
            if (!ProtocolBase.ParseInt(ref p, ref nScheduleID))
            { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uFertilizeTime))
            { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uRobberLastTime))
            { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uBadGuyLastTime))
            { return false; }

            return true;
        }
    }

    /// <summary>
    /// 桃树
    /// </summary>
    public class PEACH_TREE_CLIENT_DATA : ProtocolBase
    {
        /// <summary>
        /// Packed first as a signed 64-bit value, ahead of the five unsigned 32-bit counters.
        /// </summary>
        public long laid;
        public uint uHarvestTime;   //最后一次收获时间
        public uint uMaturity;      //当前成熟度
        public uint uWeaponStock;   //当前农药库存
        public uint uSprinklerStock; //当前水车库存
        public uint uFertilizeTime; //施肥时间
        public bool bRobberEvent;   //窃贼是否已经经过
        public bool bBadGuyEvent;   //坏人是否已经经过

        /// <summary>
        /// Sets only ID, so every counter starts at 0 and both flags start false.
        /// </summary>
        public PEACH_TREE_CLIENT_DATA()
            : base()
        {
            ID = ProtocolID.PEACH_TREE_CLIENT_DATA;
        }

        /// <summary>
        /// This overload leaves uFertilizeTime at 0 and both event flags at false, and assigns ID
        /// through the parameterless constructor.
        /// </summary>
        public PEACH_TREE_CLIENT_DATA(long t_aid, uint t_HarvestTime, uint t_Maturity, uint t_WeaponStock, uint t_SprinklerStock)
            : this()
        {
            laid = t_aid;
            uHarvestTime = t_HarvestTime;
            uMaturity = t_Maturity;
            uWeaponStock = t_WeaponStock;
            uSprinklerStock = t_SprinklerStock;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The layout is one 64-bit value, five unsigned 32-bit values, then two booleans, all
            // in declaration order.
            packer.Pack_int64(laid);
            packer.Pack_uint32(uHarvestTime);
            packer.Pack_uint32(uMaturity);
            packer.Pack_uint32(uWeaponStock);
            packer.Pack_uint32(uSprinklerStock);
            packer.Pack_uint32(uFertilizeTime);
            packer.Pack_boolean(bRobberEvent);
            packer.Pack_boolean(bBadGuyEvent);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads in exactly the order of PackMembers; inserting a field in one method but not
            // the other shifts every field after it.
            laid = Unpacker.Get_int64();
            uHarvestTime = Unpacker.Get_uint32();
            uMaturity = Unpacker.Get_uint32();
            uWeaponStock = Unpacker.Get_uint32();
            uSprinklerStock = Unpacker.Get_uint32();
            uFertilizeTime = Unpacker.Get_uint32();
            bRobberEvent = Unpacker.Get_boolean();
            bBadGuyEvent = Unpacker.Get_boolean();
        }


        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }

            // laid prints in hex like the other numbers; a negative value prints as 16 hex digits
            // in two's complement.
            output += laid.ToString("x") + ",";
            output += uHarvestTime.ToString("x") + ",";
            output += uMaturity.ToString("x") + ",";
            output += uWeaponStock.ToString("x") + ",";
            output += uSprinklerStock.ToString("x") + ",";

            output += uFertilizeTime.ToString("x") + ",";
            // The two event flags print as "1," or "0,", in the same order they are packed.
            output += bRobberEvent ? "1," : "0,";
            output += bBadGuyEvent ? "1," : "0,";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // The parse order must stay laid, the five counters, then the two flags, to match
            // DefaultToString.
            if (!ProtocolBase.ParseLong(ref p, ref laid))
            { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uHarvestTime))
            { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uMaturity))
            { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uWeaponStock))
            { return false; }

            if (!ProtocolBase.ParseUInt(ref p, ref uSprinklerStock))
            { return false; }
            if (!ProtocolBase.ParseUInt(ref p, ref uFertilizeTime))
            { return false; }
            if (!ProtocolBase.ParseBool(ref p, ref bRobberEvent))
            { return false; }
            if (!ProtocolBase.ParseBool(ref p, ref bBadGuyEvent))
            { return false; }
            return true;
        }
    }

    /// <summary>
    /// M2A_LoadPeachClientData
    /// </summary>
    public class M2A_LoadPeachClientData : ProtocolBase
    {
        /// <summary>
        /// The message's only field, a signed 64-bit value.
        /// </summary>
        public long lAccID;

        public M2A_LoadPeachClientData()
            : base()
        {
            ID = ProtocolID.M2A_LoadPeachClientData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if (packID)
            {
                p.PackU32((uint)ID);
            }

            PackMembers(ref p);

            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // After the base fields, the only member is this one 64-bit value.
            packer.Pack_int64(lAccID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }

            UnpackMembers(ref u);

            UnpackedIndex = (u.Index);
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Read with Get_int64 to match Pack_int64 in PackMembers.
            lAccID = Unpacker.Get_int64();
        }


        public override string DefaultToString()
        {
            string output = base.DefaultToString();
            if (output != string.Empty)
            {
                output = "{" + output + "},";
            }
            else
            {
                output = "{},";
            }
            // For example, an lAccID of 4096 prints as "1000,".
            output += lAccID.ToString("x") + ",";

            return output;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                    return false;

                int pos = p.IndexOf("},");

                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // The message's single field is parsed with ParseLong, matching its 64-bit type.
            if (!ProtocolBase.ParseLong(ref p, ref lAccID))
                return false;

            return true;
        }
    }

}
