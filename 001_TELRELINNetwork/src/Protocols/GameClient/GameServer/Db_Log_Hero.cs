/*
 * Converts a log record of three longs and one 32-bit unsigned value between binary and
 * comma-separated hex text, with the same field order in all four conversion methods. Its layout
 * is that of DB_LOG_EQUIP with an extra leading long. The two records are therefore not
 * interchangeable on the wire, even though their later fields match.
 */
using System;

using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //Game Server -> WebServer
    public class DB_LOG_HERO : ProtocolBase
    {
        public long lID;
        public long lAID;
        public uint uXID;
        public long lLogTime;

        public DB_LOG_HERO()
        {
            ID = ProtocolID.DB_LOG_HERO;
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
            // lID comes first, ahead of lAID, and UnpackMembers reads it first, so the two longs
            // can't be swapped without changing both sides.
            packer.Pack_int64(lID);
            packer.Pack_int64(lAID);
            packer.Pack_uint32(uXID);
            packer.Pack_int64(lLogTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            // UnpackedIndex is the reader position after lLogTime, where any data following this
            // record would start.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lID = Unpacker.Get_int64();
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

            // With an empty base header, lID 255 and lAID 1 start the text as "{},ff,1,".
            result += lID.ToString("x").ToString() + ",";
            result += lAID.ToString("x").ToString() + ",";
            result += uXID.ToString("x").ToString() + ",";
            result += lLogTime.ToString("x").ToString() + ",";

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds without touching any field.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) return false;

                int temp = p.IndexOf("},");
                if (temp >= 0) p = p.Substring(temp + 2);
            }

            if (!ParseLong(ref p, ref lID)) return false;
            if (!ParseLong(ref p, ref lAID)) return false;
            if (!ParseUInt(ref p, ref uXID)) return false;
            if (!ParseLong(ref p, ref lLogTime)) return false;
            return true;
        }

    }
}
