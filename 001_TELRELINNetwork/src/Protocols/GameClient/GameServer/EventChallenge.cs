/*
 * Defines the challenge-event messages and the two data records they carry. DB_CHALLENGE_DATA and
 * DB_CHALLENGEMAP_DATA are nested inside the M2C messages. C2M_GetChallengeMapData carries one map
 * ID. M2C_GetChallengeMapData carries a result byte, one challenge record, a list of map records
 * and a bool. C2M_BuyStoryB carries one map ID, and M2C_BuyStoryB carries a result byte, a points
 * record and a challenge record. Each class packs the base part and then its fields in a fixed
 * order, and DefaultUnpack, DefaultToString and DefaultParse follow the same order. A single
 * nested record is packed with PackProtocolBase and read with GetProtocolBase, both given false,
 * and in text it is wrapped in braces.
 */
using System;
using UnityEngine;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Challenge record nested in both M2C_GetChallengeMapData and M2C_BuyStoryB. It holds a 64-bit
    /// lAid, three unsigned 32-bit values and a byte.
    /// </summary>
    public class DB_CHALLENGE_DATA : ProtocolBase
    {
        public DB_CHALLENGE_DATA()
        { ID = ProtocolID.DB_CHALLENGE_DATA; }

        public long lAid;
        public UInt32 uSpMapID;
        /// <summary>
        /// uGetflag and uAllStarGetflag are packed, printed and parsed as whole unsigned 32-bit
        /// values. Nothing in this class reads their individual bits.
        /// </summary>
        public UInt32 uGetflag;
        public UInt32 uAllStarGetflag;
        public byte cBuyFlag;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // lAid goes first as 64 bits and is read back with Get_int64. Both ends must keep the
            // order lAid, uSpMapID, uGetflag, uAllStarGetflag, cBuyFlag.
            packer.Pack_int64(this.lAid);
            packer.Pack_uint32(this.uSpMapID);
            packer.Pack_uint32(this.uGetflag);
            packer.Pack_uint32(this.uAllStarGetflag);
            packer.Pack_byte(this.cBuyFlag);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lAid = Unpacker.Get_int64();
            this.uSpMapID = Unpacker.Get_uint32();
            this.uGetflag = Unpacker.Get_uint32();
            this.uAllStarGetflag = Unpacker.Get_uint32();
            this.cBuyFlag = Unpacker.Get_byte();
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            // In hex, lAid = 4096 prints as "1000,". A negative long prints as its 16-digit
            // two's-complement form, so -1 becomes "ffffffffffffffff,".
            s += this.lAid.ToString("x") + ",";
            s += this.uSpMapID.ToString("x") + ",";
            s += this.uGetflag.ToString("x") + ",";
            s += this.uAllStarGetflag.ToString("x") + ",";
            s += this.cBuyFlag.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                // The opening brace marks the base part. It is dropped before the base class
                // parses, and the text through the first "}," is then skipped.
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            // Reads follow the DefaultToString order. Stopping at the first failure leaves the
            // remaining fields as they were.
            if (!ParseLong(ref p, ref this.lAid)) return false;
            if (!ParseUInt(ref p, ref this.uSpMapID)) return false;
            if (!ParseUInt(ref p, ref this.uGetflag)) return false;
            if (!ParseUInt(ref p, ref this.uAllStarGetflag)) return false;
            if (!ParseByte(ref p, ref this.cBuyFlag)) return false;
            return true;
        }

    }

    /// <summary>
    /// Map record that appears in the aChallengeMaps list of M2C_GetChallengeMapData. It declares
    /// four single-bit flag constants alongside its fields.
    /// </summary>
    public class DB_CHALLENGEMAP_DATA : ProtocolBase
    {
        public DB_CHALLENGEMAP_DATA()
        { ID = ProtocolID.DB_CHALLENGEMAP_DATA; }

        /// <summary>
        /// The FLAG_ constants are distinct bits that can be combined. For example, FLAG_PASS |
        /// FLAG_QUEST2_FINISH = 0x05, and (0x05 &amp; FLAG_QUEST1_FINISH) == 0. The code here only
        /// declares them.
        /// </summary>
        public const uint FLAG_PASS = 0x01;
        public const uint FLAG_QUEST1_FINISH = 0x02;
        public const uint FLAG_QUEST2_FINISH = 0x04;
        public const uint FLAG_QUEST3_FINISH = 0x08;

        public long lAid;
        public UInt32 uSpMapID;
        public UInt32 uMapID;
        public UInt32 uTalkID;
        /// <summary>
        /// nConditionFlag is signed, so a value with bit 31 set prints as 8 hex digits. For
        /// example, -1 prints as "ffffffff,".
        /// </summary>
        public Int32 nConditionFlag;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The wire order is lAid, uSpMapID, uMapID, uTalkID, nConditionFlag. UnpackMembers
            // reads the same sequence, with the same widths.
            packer.Pack_int64(this.lAid);
            packer.Pack_uint32(this.uSpMapID);
            packer.Pack_uint32(this.uMapID);
            packer.Pack_uint32(this.uTalkID);
            packer.Pack_int32(this.nConditionFlag);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lAid = Unpacker.Get_int64();
            this.uSpMapID = Unpacker.Get_uint32();
            this.uMapID = Unpacker.Get_uint32();
            this.uTalkID = Unpacker.Get_uint32();
            this.nConditionFlag = Unpacker.Get_int32();
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            s += this.lAid.ToString("x") + ",";
            s += this.uSpMapID.ToString("x") + ",";
            s += this.uMapID.ToString("x") + ",";
            s += this.uTalkID.ToString("x") + ",";
            s += this.nConditionFlag.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if (!ParseLong(ref p, ref this.lAid)) return false;
            if (!ParseUInt(ref p, ref this.uSpMapID)) return false;
            if (!ParseUInt(ref p, ref this.uMapID)) return false;
            if (!ParseUInt(ref p, ref this.uTalkID)) return false;
            if (!ParseInt(ref p, ref this.nConditionFlag)) return false;
            return true;
        }

    }

    /// <summary>
    /// Carries only uMapID. With an empty base the text form is "{}," followed by the map ID in
    /// hex, so uMapID = 300 gives "{},12c,".
    /// </summary>
    public class C2M_GetChallengeMapData : ProtocolBase
    {
        public C2M_GetChallengeMapData()
        { ID = ProtocolID.C2M_GetChallengeMapData; }

        public UInt32 uMapID;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The message body after the base part is one unsigned 32-bit value.
            packer.Pack_uint32(this.uMapID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.uMapID = Unpacker.Get_uint32();
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            s += this.uMapID.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if (!ParseUInt(ref p, ref this.uMapID)) return false;
            return true;
        }

    }

    /// <summary>
    /// Message carrying a result byte, one DB_CHALLENGE_DATA record, a list of DB_CHALLENGEMAP_DATA
    /// records and the bFirstIn flag.
    /// </summary>
    public class M2C_GetChallengeMapData : ProtocolBase
    {
        public M2C_GetChallengeMapData()
        { ID = ProtocolID.M2C_GetChallengeMapData; }

        /// <summary>
        /// Only SUCCESS (0) and ERROR (1) are defined here. cResult stores them as a byte, so
        /// comparing needs a cast.
        /// </summary>
        public enum RESULT : int
        {
            SUCCESS = 0,
            ERROR = 1,
        };

        public byte cResult;
        /// <summary>
        /// aChallengeData has no initializer and is null until it is assigned or unpacked, while
        /// aChallengeMaps starts as an empty array. DefaultToString calls aChallengeData.ToString()
        /// directly, so aChallengeData needs a value before the message is printed.
        /// </summary>
        public DB_CHALLENGE_DATA aChallengeData;
        public DB_CHALLENGEMAP_DATA[] aChallengeMaps = new DB_CHALLENGEMAP_DATA[0];
        public bool bFirstIn;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(this.cResult);
            // The single record is packed with false and read back in UnpackMembers with
            // GetProtocolBase(false). Keep this flag the same on both sides.
            packer.PackProtocolBase(this.aChallengeData, false);
            packer.PackArray(this.aChallengeMaps);
            packer.Pack_boolean(this.bFirstIn);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cResult = Unpacker.Get_byte();
            // GetProtocolBase returns a record that replaces any earlier aChallengeData reference.
            // It is not merged into the existing object.
            this.aChallengeData = Unpacker.GetProtocolBase<DB_CHALLENGE_DATA>(false);
            this.aChallengeMaps = Unpacker.GetArray_ProtocolBase<DB_CHALLENGEMAP_DATA>();
            this.bFirstIn = Unpacker.Get_boolean();
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            s += this.cResult.ToString("x") + ",";
            // A nested record is written as "{" + its own ToString output + "},", which
            // ParseProtocol reads back. Arrays use ArrayToString instead.
            s += "{" + this.aChallengeData.ToString() + "},";
            s += ProtocolBase.ArrayToString(this.aChallengeMaps) + ",";
            s += this.bFirstIn ? "1," : "0,";
            return s;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if (!ParseByte(ref p, ref this.cResult)) return false;
            // ParseProtocol and ParseArray assign their targets through out parameters, so a parse
            // that fails partway has still replaced the records it reached.
            if (!ParseProtocol<DB_CHALLENGE_DATA>(ref p, out this.aChallengeData)) return false;
            if (!ProtocolBase.ParseArray<DB_CHALLENGEMAP_DATA>(ref p, out this.aChallengeMaps)) return false;
            if (!ParseBool(ref p, ref this.bFirstIn)) return false;
            return true;
        }

    }

    /// <summary>
    /// Carries one uSPMapID. Note the capital P, which differs from the uSpMapID field in the data
    /// records.
    /// </summary>
    public class C2M_BuyStoryB : ProtocolBase
    {
        public C2M_BuyStoryB()
        { ID = ProtocolID.C2M_BuyStoryB; }

        public UInt32 uSPMapID;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The body after the base part is one unsigned 32-bit value, read back with
            // Get_uint32.
            packer.Pack_uint32(this.uSPMapID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.uSPMapID = Unpacker.Get_uint32();
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            s += this.uSPMapID.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if (!ParseUInt(ref p, ref this.uSPMapID)) return false;
            return true;
        }

    }

    /// <summary>
    /// Message carrying a result byte, a M2C_PointsData record and a DB_CHALLENGE_DATA record.
    /// </summary>
    public class M2C_BuyStoryB : ProtocolBase
    {
        public M2C_BuyStoryB()
        { ID = ProtocolID.M2C_BuyStoryB; }

        /// <summary>
        /// NOPOINT (2) is the one result this message adds beyond SUCCESS and ERROR.
        /// </summary>
        public enum RESULT : int
        {
            SUCCESS = 0,
            ERROR = 1,
            NOPOINT = 2,
        };

        public byte cResult;
        /// <summary>
        /// cPointsData starts as a new M2C_PointsData but aChallengeData starts as null.
        /// UnpackMembers replaces both with what GetProtocolBase returns.
        /// </summary>
        public M2C_PointsData cPointsData = new M2C_PointsData();
        public DB_CHALLENGE_DATA aChallengeData;

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The order is result byte, points record, challenge record. Both records use the
            // false flag, matching UnpackMembers.
            packer.Pack_byte(this.cResult);
            packer.PackProtocolBase(this.cPointsData, false);
            packer.PackProtocolBase(this.aChallengeData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cResult = Unpacker.Get_byte();
            this.cPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
            this.aChallengeData = Unpacker.GetProtocolBase<DB_CHALLENGE_DATA>(false);
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            s += this.cResult.ToString("x") + ",";
            // Each nested record is printed inside its own braces. With an empty base and SUCCESS,
            // the text starts "{},0,{" followed by the points record's text.
            s += "{" + this.cPointsData.ToString() + "},";
            s += "{" + this.aChallengeData.ToString() + "},";
            return s;
        }

        public override bool DefaultParse(ref String p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int index = p.IndexOf("},");
                if (index >= 0)
                {
                    p = p.Substring(index + 2);
                }
            }
            if (!ParseByte(ref p, ref this.cResult)) return false;
            // The records are parsed in print order. A failure on the points record returns before
            // aChallengeData is touched.
            if (!ParseProtocol<M2C_PointsData>(ref p, out this.cPointsData)) return false;
            if (!ParseProtocol<DB_CHALLENGE_DATA>(ref p, out this.aChallengeData)) return false;
            return true;
        }

    }

}
