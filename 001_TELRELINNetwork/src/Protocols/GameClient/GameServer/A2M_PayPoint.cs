/*
 * Converts one message, whose fields include a nested M2C_PointsData, an array of longs and
 * several scalar values, to and from a binary buffer and a comma-separated text form. PackMembers
 * and UnpackMembers walk the fields in one fixed order after the base header. DefaultToString and
 * DefaultParse keep that same order, so a field that is added or moved must be changed in all four
 * methods together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //Game Server -> WebServer
    public class A2M_PayPoint : ProtocolBase
    {
        public int nType;
        public UInt64 endpoint_id;
        public Int64 login_id;
        public M2C_PointsData pointsData;
        /// <summary>
        /// Starts as an empty array rather than null, so a fresh message has a zero-length array to
        /// pack and print; unpacking or parsing replaces it.
        /// </summary>
        public Int64[] lVarArray = new Int64[0];
        public Int64 lVar1;
        public Int64 lVar2;
        public Int64 lVar3;
        public Int64 lVar4;

        public A2M_PayPoint()
        {
            ID = ProtocolID.A2M_PayPoint;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // The ID prefix is written only when packID is true. DefaultUnpack must be called with
            // the same flag, or every later field is read four bytes off.
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
            return;
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(nType);
            packer.Pack_uint64(endpoint_id);
            packer.Pack_int64(login_id);
            packer.PackProtocolBase(pointsData);
            packer.PackArray(lVarArray);
            packer.Pack_int64(lVar1);
            packer.Pack_int64(lVar2);
            packer.Pack_int64(lVar3);
            packer.Pack_int64(lVar4);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            // Keeps the reader position after the last field, which marks where this message ends
            // in the buffer.
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nType = Unpacker.Get_int32();
            endpoint_id = Unpacker.Get_uint64();
            login_id = Unpacker.Get_int64();
            pointsData = Unpacker.GetProtocolBase<M2C_PointsData>();
            lVarArray = Unpacker.GetArray_int64();
            lVar1 = Unpacker.Get_int64();
            lVar2 = Unpacker.Get_int64();
            lVar3 = Unpacker.Get_int64();
            lVar4 = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            // 包裹上行协议头
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";
            else result = "{},";

            // Numbers are written as lowercase hex with no prefix: nType 26 gives "1a," and a long
            // of -1 gives "ffffffffffffffff,".
            result += nType.ToString("x").ToString() + ",";
            result += endpoint_id.ToString("x").ToString() + ",";
            result += login_id.ToString("x").ToString() + ",";
            result += "{" + pointsData.ToString() + "},";
            result += ArrayToString(lVarArray) + ",";
            result += lVar1.ToString("x").ToString() + ",";
            result += lVar2.ToString("x").ToString() + ",";
            result += lVar3.ToString("x").ToString() + ",";
            result += lVar4.ToString("x").ToString() + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) return false;

                // Skips past the first "}," left after the base parse, which closes the header
                // group; if there is none, p is left unchanged.
                int temp = p.IndexOf("},");
                if (temp >= 0) p = p.Substring(temp + 2);
            }

            if (!ParseInt(ref p, ref nType)) return false;
            if (!ParseULong(ref p, ref endpoint_id)) return false;
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseProtocol<M2C_PointsData>(ref p, out pointsData)) return false;
            if (!ParseArray(ref p, out lVarArray)) return false;
            if (!ParseLong(ref p, ref lVar1)) return false;
            if (!ParseLong(ref p, ref lVar2)) return false;
            if (!ParseLong(ref p, ref lVar3)) return false;
            if (!ParseLong(ref p, ref lVar4)) return false;

            return true;
        }

    }
}
