/*
 * A request holding a seed, a map ID and a party number, convertible to a binary buffer and to
 * comma-separated hex text and back. Both the binary and the text forms put nSeed before uMapID,
 * unlike the create-battle messages. The two orders must stay aligned whenever a field is added.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_AutoBattle: ProtocolBase
    {        
		public Int32 nSeed;
		public UInt32 uMapID;
		public Byte cPartyNum;
        /// <summary>
        /// The constructor fixes the protocol ID that DefaultPack writes when its flag is true.
        /// </summary>
        public C2M_AutoBattle() { ID = ProtocolID.C2M_AutoBattle; }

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
            // The order here is nSeed, uMapID, cPartyNum; UnpackMembers reads the same three
            // fields in the same order.
            packer.Pack_int32((Int32)nSeed);
            packer.Pack_uint32((UInt32)uMapID);
            packer.Pack_byte((Byte)cPartyNum);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)pUnpacker.GetU32();
            UnpackMembers(ref pUnpacker);
            // Keeps the unpacker's position after the three fields.
            UnpackedIndex = pUnpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nSeed = (Int32)Unpacker.Get_int32();
            uMapID = (UInt32)Unpacker.Get_uint32();
            cPartyNum = (Byte)Unpacker.Get_byte();
        }

        public override String DefaultToString()
        {
            String robj = base.DefaultToString();
            if (robj != String.Empty) robj = "{" + robj + "},";
            else robj = "{},";
            robj += nSeed.ToString("x") + ",";
            robj += uMapID.ToString("x") + ",";
            // A byte is written as hex without padding, so party 10 becomes "a," and 0 becomes
            // "0,".
            robj += cPartyNum.ToString("x") + ",";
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


            // Parsing stops at the first failure, and fields parsed before it keep their new
            // values.
            if (!ParseInt(ref p, ref nSeed)) return false;
            if (!ParseUInt(ref p, ref uMapID)) return false;
            if (!ParseByte(ref p, ref cPartyNum)) return false;

            return true;
        }
    }
}
