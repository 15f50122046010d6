/*
 * A request carrying a single byte, bType, which is packed after the base members and written in
 * text as one hex token.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_QuitBattle: ProtocolBase
    {        
		/// <summary>
		/// A byte-sized code whose values are not limited here; any value from 0 to 255
		/// round-trips.
		/// </summary>
		public Byte bType;
        public C2M_QuitBattle() { ID = ProtocolID.C2M_QuitBattle; }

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
            // This is the only field of its own, placed after the base members in both pack and
            // unpack.
            packer.Pack_byte((Byte)bType);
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
            bType = (Byte)Unpacker.Get_byte();
        }

        public override String DefaultToString()
        {
            String robj = base.DefaultToString();
            if (robj != String.Empty) robj = "{" + robj + "},";
            else robj = "{},";
            // Written without padding: bType 15 gives "f,".
            robj += bType.ToString("x") + ",";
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


            // A missing or malformed token makes the whole parse return false.
            if (!ParseByte(ref p, ref bType)) return false;

            return true;
        }
    }
}
