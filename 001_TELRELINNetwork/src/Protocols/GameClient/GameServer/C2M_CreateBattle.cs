/*
 * A request for a battle on a map, carrying a party number, a list of party members, an invited
 * friend, a stamp and a cooperation flag. It also declares the result codes for such a request.
 * The paired pack/unpack and text write/parse methods each share one fixed field order.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_CreateBattle: ProtocolBase
    {
        /// <summary>
        /// Zero is success and each F_ value names a failure reason; no field of this class holds
        /// one.
        /// </summary>
        public enum ResultType
        {
            SUCCESS = 0,
			F_NO_PARTY = 1,
			F_NOT_ENOUGH_AP = 2,
			F_ACTIVITY_IS_OVER = 3,
			F_NO_MAP = 4,
			F_FRIEND_COOLDOWN = 5,
			F_NO_FRIEND = 6,
        }
		
		public UInt32 uMapID;
		public Byte cPartyNum;
		/// <summary>
		/// Starts as an empty array, not null.
		/// </summary>
		public Int64[] lPartyMembers = new Int64[0];
		public Int64 FriendInviteID;
        public Int64 stamp;
        public Boolean bCooperationHero;
        public C2M_CreateBattle() { ID = ProtocolID.C2M_CreateBattle; }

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
            packer.Pack_uint32((UInt32)uMapID);
            packer.Pack_byte((Byte)cPartyNum);
            packer.PackArray(lPartyMembers);
            packer.Pack_int64((Int64)FriendInviteID);
            packer.Pack_int64((Int64)stamp);
            // The boolean is the last field on the wire, so a field added after it needs its
            // matching read after Get_boolean in UnpackMembers.
            packer.Pack_boolean(bCooperationHero);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)pUnpacker.GetU32();
            UnpackMembers(ref pUnpacker);
            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uMapID = (UInt32)Unpacker.Get_uint32();
            cPartyNum = (Byte)Unpacker.Get_byte();
            lPartyMembers = Unpacker.GetArray_int64();
            FriendInviteID = (Int64)Unpacker.Get_int64();
            // stamp follows FriendInviteID and both are 64-bit, so swapping the two reads would
            // still unpack without error but would silently exchange the values.
            stamp = (Int64)Unpacker.Get_int64();
            bCooperationHero = Unpacker.Get_boolean();
        }

        public override String DefaultToString()
        {
            String robj = base.DefaultToString();
            if (robj != String.Empty) robj = "{" + robj + "},";
            else robj = "{},";
            robj += uMapID.ToString("x") + ",";
            robj += cPartyNum.ToString("x") + ",";
            robj += ArrayToString(lPartyMembers) + ",";
            robj += FriendInviteID.ToString("x") + ",";
            robj += stamp.ToString("x") + ",";
            // Booleans are written as "1," or "0," rather than as true or false.
            robj += bCooperationHero ? "1," : "0,";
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


            if (!ParseUInt(ref p, ref uMapID)) return false;
            if (!ParseByte(ref p, ref cPartyNum)) return false;
            if (!ParseArray(ref p, out lPartyMembers)) return false;
            if (!ParseLong(ref p, ref FriendInviteID)) return false;
            if (!ParseLong(ref p, ref stamp)) return false;
            // Reads back the "1" or "0" token that DefaultToString wrote.
            if (!ParseBool(ref p, ref bCooperationHero)) return false;

            return true;
        }
    }
}
