/*
 * Defines a request with no fields of its own and a reply holding a result byte and a
 * DB_HITWALL_DATA record. The request contributes nothing past the optional ID and base members,
 * in binary and in text. The reply writes cResult first and the record second, and UnpackMembers,
 * DefaultToString and DefaultParse all follow that order.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 重置技能
    /// </summary>
    public class C2M_HitWallReSetSkill : ProtocolBase
    {

        public C2M_HitWallReSetSkill()
        {
            ID = ProtocolID.C2M_HitWallReSetSkill;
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
            // Nothing beyond base members is packed, so the request's size depends only on the
            // base class and the ID flag.
            base.PackMembers(ref packer);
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
            // Output is the base part in braces plus a comma, or "{}," when the base text is
            // empty.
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
            // Returns true whether or not a base block was present; text after it is not examined.
            return true;
        }
    }

    public class M2C_HitWallResetSkill : ProtocolBase
    {

        /// <summary>
        /// RESULT is int-based while cResult is a Byte, so codes move between them by cast; the
        /// listed values 0 to 4 all fit.
        /// </summary>
        public enum RESULT
        { 
            SUCCESS = 0,//成功
            NOSKILLPOINT = 1,//没有可重置的技能
            NOUSESKILLPOINT = 2,//没有已经使用的技能不能
            ERROR = 3,//数据有误
            NOOPEN = 4,//没有开放
        }
        public Byte cResult;

        public DB_HITWALL_DATA aHitWalldata = new DB_HITWALL_DATA();
        public M2C_HitWallResetSkill()
        {
            ID = ProtocolID.M2C_HitWallResetSkill;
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
            // cResult precedes the record on the wire; UnpackMembers reads the byte first and then
            // replaces aHitWalldata with the unpacked record.
            packer.Pack_byte(cResult);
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
            // The record's own ToString is wrapped in braces; for cResult = 1 and empty base text
            // the string begins "{},1,{".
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
            // Parsing stops at the first failure, so if the byte fails aHitWalldata keeps its
            // previous value.
            if (!ParseByte(ref p, ref cResult))
                return false;
            if (!ParseProtocol<DB_HITWALL_DATA>(ref p, out aHitWalldata))
                return false;
            return true;
        }
    }
}
