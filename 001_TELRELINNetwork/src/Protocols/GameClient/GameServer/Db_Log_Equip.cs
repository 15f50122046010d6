/*
 * Converts a three-field log record, two longs around a 32-bit unsigned value, between binary and
 * comma-separated hex text. Pack and unpack walk the fields in declaration order after the base
 * header, and print and parse use the same order. Any field change must therefore be made in all
 * four methods.
 */
using System;

using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //Game Server -> WebServer
    public class DB_LOG_EQUIP : ProtocolBase
    {
        public long lAID;
        public uint uXID;
        public long lLogTime;

        public DB_LOG_EQUIP()
        {
            ID = ProtocolID.DB_LOG_EQUIP;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
            return;
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAID);
            // uXID takes four bytes on the wire against eight for each long, so the unpacking side
            // must read it with the matching Get_uint32.
            packer.Pack_uint32(uXID);
            packer.Pack_int64(lLogTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAID = Unpacker.Get_int64();
            uXID = Unpacker.Get_uint32();
            lLogTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            // 包裹上行协议头
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";
            else result = "{},";

            result += lAID.ToString("x").ToString() + ",";
            result += uXID.ToString("x").ToString() + ",";
            // lLogTime is printed as raw hex of the stored number with no date formatting; for
            // example, 1000 becomes "3e8,".
            result += lLogTime.ToString("x").ToString() + ",";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) return false;

                int temp = p.IndexOf("},");
                if (temp >= 0) p = p.Substring(temp + 2);
            }

            if (!ParseLong(ref p, ref lAID)) return false;
            // ParseUInt matches uXID's unsigned 32-bit type.
            if (!ParseUInt(ref p, ref uXID)) return false;
            if (!ParseLong(ref p, ref lLogTime)) return false;
            return true;
        }

    }
}
