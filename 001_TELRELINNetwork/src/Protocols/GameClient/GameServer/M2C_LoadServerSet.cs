/*
 * A message holding an array of ServerSet records. Binary packing writes the array after the base
 * members. Text writes it with ArrayToString followed by a comma, and DefaultParse reads it back
 * with ParseArray<ServerSet>.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadServerSet: ProtocolBase
    {        
		/// <summary>
		/// Empty, not null, until it is set or unpacked.
		/// </summary>
		public ServerSet[] serversets = new ServerSet[0];
        public M2C_LoadServerSet() { ID = ProtocolID.M2C_LoadServerSet; }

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
            // The array is this class's only field, so the packed body is the base members
            // followed by this array.
            packer.PackArray(serversets);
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
            // Whatever GetArray_ProtocolBase returns replaces the initial empty array.
            serversets = Unpacker.GetArray_ProtocolBase<ServerSet>();
        }

        public override String DefaultToString()
        {
            String robj = base.DefaultToString();
            if (robj != String.Empty) robj = "{" + robj + "},";
            else robj = "{},";
            robj += ArrayToString(serversets) + ",";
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


            // This is the only field to parse. Because it is an out parameter, serversets is
            // replaced even when false is returned.
            if (!ParseArray<ServerSet>(ref p, out serversets)) return false;

            return true;
        }
    }
}
