/*
 * Defines the binary and text formats for checking an addendum boss battle.
 * C2M_AddendumBossVerifyBattle carries team command records, a boss ID, one CHeroVerify per hero
 * (each with three CBuffVerify lists) and a win flag. M2C_AddendumBossVerifyBattle carries a
 * result byte, the win flag and DB_ITEM_DATA rewards. Every class works the same way: DefaultPack
 * makes a new packer, optionally writes the protocol ID, then calls PackMembers and stores the
 * bytes in Data. DefaultUnpack optionally reads the ID, calls UnpackMembers and records
 * UnpackedIndex. DefaultToString and DefaultParse write and read a comma-separated text form. All
 * four paths handle the base part first and then the fields in one fixed order, so that order
 * defines both formats.
 */
using System;
using UnityEngine;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Per-hero record that is packed inside the aHeroVerifys list of C2M_AddendumBossVerifyBattle.
    /// Its fields go on the wire in the order PackMembers lists them: lUniqID, uXID, TeamPos,
    /// m_ActPos, nHP, nSP, then the three buff lists.
    /// </summary>
    public class CHeroVerify : ProtocolBase
    {
        public CHeroVerify()
        { ID = ProtocolID.CHeroVerify; }

        public long lUniqID;
        public UInt32 uXID;
        public byte TeamPos;
        public byte m_ActPos;
        public Int32 nHP;
        public Int32 nSP;
        /// <summary>
        /// The three buff lists start as zero-length arrays, not null. UnpackMembers and
        /// DefaultParse replace them with the arrays that the unpacker or ParseArray returns.
        /// </summary>
        public CBuffVerify[] m_Buffs = new CBuffVerify[0];
        public CBuffVerify[] m_PassBuffs = new CBuffVerify[0];
        public CBuffVerify[] m_EnemyPassBuffs = new CBuffVerify[0];

        public override void DefaultPack(bool packID)
        {
            // A new packer on each call means Data holds only this message. When packID is true,
            // the ID (cast to UInt32) comes first, which is what DefaultUnpack expects when its
            // unpackID is true.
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
            // Base-class members go first. Values are read back by position, so this order must
            // match UnpackMembers exactly.
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lUniqID);
            packer.Pack_uint32(this.uXID);
            packer.Pack_byte(this.TeamPos);
            packer.Pack_byte(this.m_ActPos);
            packer.Pack_int32(this.nHP);
            packer.Pack_int32(this.nSP);
            packer.PackArray(this.m_Buffs);
            packer.PackArray(this.m_PassBuffs);
            packer.PackArray(this.m_EnemyPassBuffs);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // UnpackedIndex records where the unpacker stopped, which tells the caller how far
            // into UnpackData this message reached.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Each read mirrors a write in PackMembers. Reordering one side without the other
            // shifts every later field.
            base.UnpackMembers(ref Unpacker);
            this.lUniqID = Unpacker.Get_int64();
            this.uXID = Unpacker.Get_uint32();
            this.TeamPos = Unpacker.Get_byte();
            this.m_ActPos = Unpacker.Get_byte();
            this.nHP = Unpacker.Get_int32();
            this.nSP = Unpacker.Get_int32();
            this.m_Buffs = Unpacker.GetArray_ProtocolBase<CBuffVerify>();
            this.m_PassBuffs = Unpacker.GetArray_ProtocolBase<CBuffVerify>();
            this.m_EnemyPassBuffs = Unpacker.GetArray_ProtocolBase<CBuffVerify>();
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            // The base part is wrapped in braces even when it is empty, so the text always opens
            // with '{'. DefaultParse relies on that brace to find the base part and skip it.
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            // Integers are written as lowercase hex with a trailing comma. For example, nHP = 255
            // becomes "ff," and TeamPos = 10 becomes "a,".
            s += this.lUniqID.ToString("x") + ",";
            s += this.uXID.ToString("x") + ",";
            s += this.TeamPos.ToString("x") + ",";
            s += this.m_ActPos.ToString("x") + ",";
            s += this.nHP.ToString("x") + ",";
            s += this.nSP.ToString("x") + ",";
            s += ProtocolBase.ArrayToString(this.m_Buffs) + ",";
            s += ProtocolBase.ArrayToString(this.m_PassBuffs) + ",";
            s += ProtocolBase.ArrayToString(this.m_EnemyPassBuffs) + ",";
            return s;
        }

        public override bool DefaultParse(ref String p)
        {
            // An empty string counts as success and leaves every field unchanged.
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                // After dropping the '{', the base class parses its own part. Then everything up
                // to and including the first "}," is cut off. If no "}," remains, p is left
                // wherever the base parse stopped.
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
            // p is passed by ref through each helper, in the same order DefaultToString wrote the
            // fields. The first false return ends parsing, and the fields after it keep their old
            // values.
            if (!ParseLong(ref p, ref this.lUniqID)) return false;
            if (!ParseUInt(ref p, ref this.uXID)) return false;
            if (!ParseByte(ref p, ref this.TeamPos)) return false;
            if (!ParseByte(ref p, ref this.m_ActPos)) return false;
            if (!ParseInt(ref p, ref this.nHP)) return false;
            if (!ParseInt(ref p, ref this.nSP)) return false;
            // Because the arrays are out parameters, ParseArray has assigned each list it reached,
            // even if it then returned false.
            if (!ProtocolBase.ParseArray<CBuffVerify>(ref p, out this.m_Buffs)) return false;
            if (!ProtocolBase.ParseArray<CBuffVerify>(ref p, out this.m_PassBuffs)) return false;
            if (!ProtocolBase.ParseArray<CBuffVerify>(ref p, out this.m_EnemyPassBuffs)) return false;
            return true;
        }

    }

    /// <summary>
    /// Buff entry used in all three CHeroVerify lists. Besides its two integers it carries a float,
    /// which is packed with Pack_single and read with Get_single.
    /// </summary>
    public class CBuffVerify : ProtocolBase
    {
        public CBuffVerify()
        { ID = ProtocolID.CBuffVerify; }

        public UInt32 uXid;
        public Int32 nDurTime;
        /// <summary>
        /// fprob defaults to 1 rather than 0, so a buff built without setting it packs and prints a
        /// value of 1.
        /// </summary>
        public float fprob = 1f;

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
            packer.Pack_uint32(this.uXid);
            packer.Pack_int32(this.nDurTime);
            packer.Pack_single(this.fprob);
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
            this.uXid = Unpacker.Get_uint32();
            this.nDurTime = Unpacker.Get_int32();
            this.fprob = Unpacker.Get_single();
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            // With an empty base, uXid = 255, nDurTime = 10 and fprob = 0.5, this builds
            // "{},ff,a,0.5,".
            s += this.uXid.ToString("x") + ",";
            s += this.nDurTime.ToString("x") + ",";
            // Unlike the integer fields, the float is written in decimal using the invariant
            // culture's format, which ParseFloat has to accept.
            s += this.fprob.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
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
            // Fields are read in the order DefaultToString wrote them. fprob comes last, in its
            // decimal form rather than hex.
            if (!ParseUInt(ref p, ref this.uXid)) return false;
            if (!ParseInt(ref p, ref this.nDurTime)) return false;
            if (!ParseFloat(ref p, ref this.fprob)) return false;
            return true;
        }

    }

    /// <summary>
    /// Request message carrying a whole battle for checking: team command records, the boss ID,
    /// per-hero states and whether the battle was won.
    /// </summary>
    public class C2M_AddendumBossVerifyBattle : ProtocolBase
    {
        public C2M_AddendumBossVerifyBattle()
        { ID = ProtocolID.C2M_AddendumBossVerifyBattle; }


        /// <summary>
        /// VerifyTeamCmds and aHeroVerifys have no initializer, unlike the other arrays in this
        /// file. They stay null until the caller assigns them or UnpackMembers fills them.
        /// </summary>
        public TeamCmdVerify[] VerifyTeamCmds;
        public UInt32 uAddBossID;
        public CHeroVerify[] aHeroVerifys;
        public bool bWin;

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
            // Arrays and scalars are interleaved: commands, boss ID, heroes, win flag.
            // UnpackMembers, DefaultToString and DefaultParse all follow this same order.
            packer.PackArray(this.VerifyTeamCmds);
            packer.Pack_uint32(this.uAddBossID);
            packer.PackArray(this.aHeroVerifys);
            packer.Pack_boolean(this.bWin);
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
            // GetArray_ProtocolBase is given the element type, so the two arrays are rebuilt as
            // TeamCmdVerify and CHeroVerify records respectively.
            this.VerifyTeamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            this.uAddBossID = Unpacker.Get_uint32();
            this.aHeroVerifys = Unpacker.GetArray_ProtocolBase<CHeroVerify>();
            this.bWin = Unpacker.Get_boolean();
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            s += ProtocolBase.ArrayToString(this.VerifyTeamCmds) + ",";
            s += this.uAddBossID.ToString("x") + ",";
            s += ProtocolBase.ArrayToString(this.aHeroVerifys) + ",";
            // The bool prints as "1," or "0,", not as True or False, so it keeps the same
            // digit-and-comma shape as the other fields.
            s += this.bWin ? "1," : "0,";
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
            if (!ProtocolBase.ParseArray<TeamCmdVerify>(ref p, out this.VerifyTeamCmds)) return false;
            if (!ParseUInt(ref p, ref this.uAddBossID)) return false;
            if (!ProtocolBase.ParseArray<CHeroVerify>(ref p, out this.aHeroVerifys)) return false;
            if (!ParseBool(ref p, ref this.bWin)) return false;
            return true;
        }

    }

    /// <summary>
    /// Counterpart of C2M_AddendumBossVerifyBattle. It carries a result byte, the win flag and the
    /// list of DB_ITEM_DATA rewards.
    /// </summary>
    public class M2C_AddendumBossVerifyBattle : ProtocolBase
    {
        public M2C_AddendumBossVerifyBattle()
        { ID = ProtocolID.M2C_AddendumBossVerifyBattle; }

        /// <summary>
        /// RESULT is int-based but cResult is a byte, so comparing them needs a cast, for example
        /// cResult == (byte)RESULT.DATAERROR to test for 1.
        /// </summary>
        public enum RESULT : int
        {
            SUCCESS = 0,
            DATAERROR = 1,
        };

        public byte cResult; 
        public bool bWin;
        /// <summary>
        /// GetReward starts as an empty array, so a message with no rewards holds a zero-length
        /// list rather than null.
        /// </summary>
        public DB_ITEM_DATA[] GetReward = new DB_ITEM_DATA[0];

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
            // cResult, bWin and GetReward keep this order in all four paths: pack, unpack, print
            // and parse.
            packer.Pack_byte(this.cResult);
            packer.Pack_boolean(this.bWin);
            packer.PackArray(this.GetReward);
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
            this.bWin = Unpacker.Get_boolean();
            this.GetReward = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        }

        public override String DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty) s = "{" + s + "},"; else s = "{},";
            s += this.cResult.ToString("x") + ",";
            // The win flag takes the same "1,"/"0," text form as in the request, so a message with
            // an empty base, cResult 0 and a win begins "{},0,1,".
            s += this.bWin ? "1," : "0,";
            s += ProtocolBase.ArrayToString(this.GetReward) + ",";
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
            if (!ParseBool(ref p, ref this.bWin)) return false;
            if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out this.GetReward)) return false;
            return true;
        }

    }

}
