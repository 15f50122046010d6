/*
 * Converts a message of scalar values, one string, an array of longs and four spare longs between
 * its binary wire form and comma-separated text. Each of pack, unpack, print and parse handles the
 * fields in one fixed order after the base header. The string is the only field written to text as
 * is rather than as hex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //Game Server -> WebServer
    public class M2A_PayPoint : ProtocolBase
    {
        public int nType;
        public Int64 login_id;
        public string pClientIP;
        public UInt32 uShopDataID;
        public int nCount;
        /// <summary>
        /// Begins as a zero-length array instead of null, so a message built without setting it
        /// still packs and prints an empty array.
        /// </summary>
        public Int64[] lVarArray = new Int64[0];
        public Int64 lVar1;
        public Int64 lVar2;
        public Int64 lVar3;
        public Int64 lVar4;

        public M2A_PayPoint()
        {
            ID = ProtocolID.M2A_PayPoint;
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
            packer.Pack_int32(nType);
            packer.Pack_int64(login_id);
            // The string sits between login_id and uShopDataID, so Pack_string and Get_string must
            // agree on how its end is marked for the later fields to line up.
            packer.Pack_string(pClientIP);
            packer.Pack_uint32(uShopDataID);
            packer.Pack_int32(nCount);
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
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nType = Unpacker.Get_int32();
            login_id = Unpacker.Get_int64();
            pClientIP = Unpacker.Get_string();
            uShopDataID = Unpacker.Get_uint32();
            nCount = Unpacker.Get_int32();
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

            result += nType.ToString("x").ToString() + ",";
            result += login_id.ToString("x").ToString() + ",";
            result += pClientIP + ",";
            result += uShopDataID.ToString("x").ToString() + ",";
            result += nCount.ToString("x").ToString() + ",";
            result += ArrayToString(lVarArray) + ",";
            result += lVar1.ToString("x").ToString() + ",";
            result += lVar2.ToString("x").ToString() + ",";
            result += lVar3.ToString("x").ToString() + ",";
            result += lVar4.ToString("x").ToString() + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input is accepted and leaves every field, including the array, as it was.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) return false;

                int temp = p.IndexOf("},");
                if (temp >= 0) p = p.Substring(temp + 2);
            }

            if (!ParseInt(ref p, ref nType)) return false;
            if (!ParseLong(ref p, ref login_id)) return false;
            // ParseString reads the string at the same position DefaultToString wrote it, between
            // login_id and uShopDataID.
            if (!ParseString(ref p, ref pClientIP)) return false;
            if (!ParseUInt(ref p, ref uShopDataID)) return false;
            if (!ParseInt(ref p, ref nCount)) return false;
            if (!ParseArray(ref p, out lVarArray)) return false;
            if (!ParseLong(ref p, ref lVar1)) return false;
            if (!ParseLong(ref p, ref lVar2)) return false;
            if (!ParseLong(ref p, ref lVar3)) return false;
            if (!ParseLong(ref p, ref lVar4)) return false;

            return true;
        }

    }
}
