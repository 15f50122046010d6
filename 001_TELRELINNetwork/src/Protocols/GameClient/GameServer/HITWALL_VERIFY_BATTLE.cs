/*
 * Defines a request carrying an array of TeamCmdVerify, a DB_HITWALL_DATA record and a win flag,
 * and a reply carrying a result byte, an int, a win flag, a 64-bit value and a DB_HITWALL_DATA
 * record. Each class packs the optional ID and base members before its own fields, and its unpack,
 * text and parse methods follow one fixed order. In the request, bWin is declared before the
 * record but packed after it. Booleans appear in text as "1" or "0", other numbers in hex.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 打墙战斗请求
    /// </summary>
    public class C2M_HitWallVerifyBattle : ProtocolBase
    {
        /// <summary>
        /// VerifyTeamCmds has no initializer, unlike the array fields in the other messages, so it
        /// is null until assigned, unpacked or parsed.
        /// </summary>
        public TeamCmdVerify[] VerifyTeamCmds;
        public bool bWin;
        public DB_HITWALL_DATA aHitWalldata = new DB_HITWALL_DATA();
        
        public C2M_HitWallVerifyBattle()
        {
            ID = ProtocolID.C2M_HitWallVerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The bool goes last; moving it ahead of the record on one side only would make the
            // other side read the wrong bytes for both the flag and the record.
            packer.PackArray(VerifyTeamCmds);
            packer.PackProtocolBase(aHitWalldata, false);
            packer.Pack_boolean(bWin);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            VerifyTeamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            aHitWalldata = Unpacker.GetProtocolBase<DB_HITWALL_DATA>(false);
            bWin = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string pstrProtocol = base.DefaultToString();
            if (pstrProtocol != string.Empty)
            {
                pstrProtocol = "{" + pstrProtocol + "}" + ",";
            }
            else
            {
                pstrProtocol = "{}" + ",";
            }
            pstrProtocol += ArrayToString(VerifyTeamCmds) + ",";
            pstrProtocol += "{" + aHitWalldata.ToString() + "}" + ",";
            // bWin true gives "1," and false gives "0,", in the position where ParseBool reads it.
            pstrProtocol += bWin ? "1" + "," : "0" + ",";
            return pstrProtocol;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0)
                    p = p.Substring(nIndex + 2);
            }
            // ParseArray assigns VerifyTeamCmds through out, so the field is overwritten even if a
            // later field then fails.
            if (!ParseArray<TeamCmdVerify>(ref p, out VerifyTeamCmds))
                return false;
            if (!ParseProtocol<DB_HITWALL_DATA>(ref p, out aHitWalldata))
                return false;
            if (!ParseBool(ref p, ref bWin))
                return false;
            return true;
        }
    }

    /// <summary>
    /// 打墙战斗返回
    /// </summary>
    public class M2C_HitWallVerifyBattle : ProtocolBase
    {

        /// <summary>
        /// RESULT is int-based while cResult is a Byte; values 0 to 2 fit and are cast between the
        /// two.
        /// </summary>
        public enum RESULT
        {
            SUCCESS=0,//成功
            DATAERROR = 1,//数据错误
            NOOPEN = 2,//没有开放或超时
        }

        public Byte cResult;
        public int iReward;//战斗荣耀
        public bool bWin;//是否胜利
        public Int64 myInjure;//我的伤害

        public DB_HITWALL_DATA aHitWalldata = new DB_HITWALL_DATA();
        public M2C_HitWallVerifyBattle()
        {
            ID = ProtocolID.M2C_HitWallVerifyBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The order is result byte, iReward, bWin, myInjure, then the record; UnpackMembers
            // reads them back in that order, so writing a field at a different width than it is
            // read would shift every field after it.
            packer.Pack_byte(cResult);
            packer.Pack_int32(iReward);
            packer.Pack_boolean(bWin);
            packer.Pack_int64(myInjure);
            packer.PackProtocolBase(aHitWalldata, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cResult = Unpacker.Get_byte();
            iReward = Unpacker.Get_int32();
            bWin = Unpacker.Get_boolean();
            myInjure = Unpacker.Get_int64();
            aHitWalldata = Unpacker.GetProtocolBase<DB_HITWALL_DATA>(false);
        }

        public override string DefaultToString()
        {
            string pstrProtocol = base.DefaultToString();
            if (pstrProtocol != string.Empty)
            {
                pstrProtocol = "{" + pstrProtocol + "}" + ",";
            }
            else
            {
                pstrProtocol = "{}" + ",";
            }
            pstrProtocol += cResult.ToString("x") + ",";
            // iReward in hex: 300 prints as "12c,".
            pstrProtocol += iReward.ToString("x") + ",";
            pstrProtocol += bWin ? "1" + "," : "0" + ",";
            // myInjure in hex: 1000000 gives "f4240,", and a negative value prints its 64-bit
            // two's complement, so -1 gives "ffffffffffffffff,".
            pstrProtocol += myInjure.ToString("x") + ",";
            pstrProtocol += "{" + aHitWalldata.ToString() + "}" + ",";
            return pstrProtocol;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0)
                    p = p.Substring(nIndex + 2);
            }
            // Each field is parsed in packing order, and the first one that fails ends parsing
            // with false, leaving the fields after it unchanged.
            if (!ParseByte(ref p, ref cResult))
                return false;
            if (!ParseInt(ref p, ref iReward))
                return false;
            if (!ParseBool(ref p, ref bWin))
                return false;
            if (!ParseLong(ref p, ref myInjure))
                return false;
            if (!ParseProtocol<DB_HITWALL_DATA>(ref p, out aHitWalldata))
                return false;
            return true;
        }
    }
}
