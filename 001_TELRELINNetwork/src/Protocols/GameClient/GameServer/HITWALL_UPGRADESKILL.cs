/*
 * Defines a request holding one byte, bType, and a reply holding a result byte, a second byte also
 * named bType and a DB_HITWALL_DATA record. Each class packs the optional ID, then base members,
 * then its own fields, and unpacks in exactly that order. Text conversion follows the same order,
 * writing numbers in hex and wrapping the base part and the record in braces. Both classes parse
 * with the same pattern, so a malformed byte stops parsing before anything after it is read.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 升级技能
    /// </summary>
    public class C2M_HitWallUpgradeSkill : ProtocolBase
    {
        /// <summary>
        /// bType is packed as one byte, so only values 0 to 255 travel, and nothing in this class
        /// checks which value is set.
        /// </summary>
        public byte bType; //1 力量 2 体质  3 智力
        public C2M_HitWallUpgradeSkill()
        {
            ID = ProtocolID.C2M_HitWallUpgradeSkill;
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
            packer.Pack_byte(bType);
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
            bType=Unpacker.Get_byte();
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
            // bType = 3 prints as "3,"; values from 10 up use hex letters, so 10 gives "a,".
            pstrProtocol += bType.ToString("x") + ",";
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
            // An empty p already returned true above and left bType unchanged; here a failed byte
            // parse returns false.
            if (!ParseByte(ref p, ref bType))
                return false;
            return true;
        }
    }

    public class M2C_HitWallUpgradeSkill : ProtocolBase
    {
        /// <summary>
        /// RESULT is int-based but cResult is a Byte; all listed codes fit, and a cast is needed in
        /// either direction.
        /// </summary>
        public enum RESULT
        { 
            SUCCESS = 0,//成功
            NOSKILLPOINT = 1,//没有技能点
            LEVELFULL = 2,//等级已经满了
            ERROR = 3,//系统错误
            NOOPEN = 4,//没有开放
        }

        public Byte cResult;
        public byte bType;//1 力量 2 体质  3 智力

        public DB_HITWALL_DATA aHitWalldata = new DB_HITWALL_DATA();
        public M2C_HitWallUpgradeSkill()
        {
            ID = ProtocolID.M2C_HitWallUpgradeSkill;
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
            packer.Pack_byte(cResult);
            // cResult goes first, bType second, then the record; swapping the two byte writes
            // without swapping the reads would silently exchange their values, since both are
            // single bytes.
            packer.Pack_byte(bType);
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
            bType = Unpacker.Get_byte();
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
            pstrProtocol += bType.ToString("x") + ",";
            // The record comes after the two hex bytes, e.g. "{},0,2,{...}," for result 0 and type
            // 2 with empty base text.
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
            if (!ParseByte(ref p, ref cResult))
                return false;
            // The two bytes are parsed in packing order, so the first number after the base block
            // is taken as cResult and the second as bType.
            if (!ParseByte(ref p, ref bType))
                return false;
            if (!ParseProtocol<DB_HITWALL_DATA>(ref p, out aHitWalldata))
                return false;
            return true;
        }
    }
}
