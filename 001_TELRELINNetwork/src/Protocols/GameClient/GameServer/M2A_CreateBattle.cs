/*
 * A message carrying a login ID, a map, a party number, a friend ID and a stamp, packed to binary
 * and written as comma-separated hex text in the same fixed order. Compared with C2M_CreateBattle,
 * it adds login_id in front and has FriendAid in place of FriendInviteID. It has no member list
 * and no cooperation flag.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_CreateBattle: ProtocolBase
    {
		/// <summary>
		/// A signed 64-bit value written in hex, so a negative value shows as sixteen hex digits.
		/// </summary>
		public Int64 login_id;
		public UInt32 uMapID;
		public Byte cPartyNum;
		public Int64 FriendAid;
        public Int64 stamp;
        public M2A_CreateBattle() { ID = ProtocolID.M2A_CreateBattle; }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();
            if (packID) pPacker.PackU32((UInt32)ID);
            PackMembers(ref pPacker);
            Data = pPacker.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // login_id leads the wire layout, and UnpackMembers must read it first.
            packer.Pack_int64((Int64)login_id);
            packer.Pack_uint32((UInt32)uMapID);
            packer.Pack_byte((Byte)cPartyNum);
            // login_id, FriendAid and stamp share one 64-bit type, so misordering them would still
            // unpack without error.
            packer.Pack_int64((Int64)FriendAid);
            packer.Pack_int64((Int64)stamp);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)pUnpacker.GetU32();
            UnpackMembers(ref pUnpacker);
            // Index after stamp, the final field.
            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = (Int64)Unpacker.Get_int64();
            uMapID = (UInt32)Unpacker.Get_uint32();
            cPartyNum = (Byte)Unpacker.Get_byte();
            FriendAid = (Int64)Unpacker.Get_int64();
            stamp = (Int64)Unpacker.Get_int64();
        }

        public override String DefaultToString()
        {
            String robj = base.DefaultToString();
            if (robj != String.Empty) robj = "{" + robj + "},";
            else robj = "{},";
            robj += login_id.ToString("x") + ",";
            robj += uMapID.ToString("x") + ",";
            robj += cPartyNum.ToString("x") + ",";
            robj += FriendAid.ToString("x") + ",";
            robj += stamp.ToString("x") + ",";
            return robj;
        }

        public override Boolean DefaultParse(ref String p)
        {
            if (p == String.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int idx = p.IndexOf("},");
                if (idx >= 0) p = p.Substring(idx + 2);
            }


            // Uses ParseLong for the 64-bit values and ParseUInt and ParseByte for the map and
            // party, matching the writes in DefaultToString.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseUInt(ref p, ref uMapID)) return false;
            if (!ParseByte(ref p, ref cPartyNum)) return false;
            if (!ParseLong(ref p, ref FriendAid)) return false;
            if (!ParseLong(ref p, ref stamp)) return false;

            return true;
        }
    }
}
