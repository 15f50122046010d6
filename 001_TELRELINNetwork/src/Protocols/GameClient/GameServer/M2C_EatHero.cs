/*
 * Converts a server reply, made of three scalar fields, two nested records and an array of longs,
 * between binary and comma-separated text. Pack, unpack, print and parse all walk these fields in
 * declaration order after the base header. The two nested records therefore sit in the middle of
 * the stream and must be fully read before the array.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //Game Server -> Client
    public class M2C_EatHero : ProtocolBase
    {
        public Int64 login_id;
        public byte cResultType;
        public Int32 nExp;

        /// <summary>
        /// The two nested records have no initializer and are null until assigned or unpacked,
        /// while removeHeroUID starts as an empty array.
        /// </summary>
        public M2C_AccResData accResData;
        public M2C_PointsData pointsData;
        public Int64[] removeHeroUID = new Int64[0];

        public M2C_EatHero()
        {
            ID = ProtocolID.M2C_EatHero;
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
            packer.Pack_int64(login_id);
            packer.Pack_byte(cResultType);
            packer.Pack_int32(nExp);
			// Nested records are packed inline in the same stream, so their own field layout must
			// match what GetProtocolBase reads back on the other side.
			packer.PackProtocolBase(accResData);
			packer.PackProtocolBase(pointsData);
            packer.PackArray(removeHeroUID);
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
            login_id = Unpacker.Get_int64();
            cResultType = Unpacker.Get_byte();
            nExp = Unpacker.Get_int32();
            accResData = Unpacker.GetProtocolBase<M2C_AccResData>();
            pointsData = Unpacker.GetProtocolBase<M2C_PointsData>();
            removeHeroUID = Unpacker.GetArray_int64();
        }

        public override string DefaultToString()
        {
            // 包裹上行协议头
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";
            else result = "{},";

            result += login_id.ToString("x").ToString() + ",";
            result += cResultType.ToString("x").ToString() + ",";
            // nExp prints as hex, so nExp 100 appears as "64,"; a negative value prints its
            // two's-complement bits.
            result += nExp.ToString("x").ToString() + ",";
            result += "{" + accResData.ToString() + "},";
            result += "{" + pointsData.ToString() + "},";
            result += ArrayToString(removeHeroUID) + ",";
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

            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseByte(ref p, ref cResultType)) return false;
            if (!ParseInt(ref p, ref nExp)) return false;
            // Each nested record is assigned through out, replacing whatever the field held
            // before.
            if (!ParseProtocol<M2C_AccResData>(ref p, out accResData)) return false;
            if (!ParseProtocol<M2C_PointsData>(ref p, out pointsData)) return false;
            if (!ParseArray(ref p, out removeHeroUID)) return false;
            return true;
        }

    }
}
