/*
 * A request with no fields of its own. Packing writes only the optional protocol ID plus whatever
 * the base members write, and the text form is just the braced base part.
 */
using System;
using System.Xml.Serialization;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadServerSet: ProtocolBase
    {
        /// <summary>
        /// The ID is the only thing that sets this request apart from other messages without fields
        /// of their own.
        /// </summary>
        public C2M_LoadServerSet() { ID = ProtocolID.C2M_LoadServerSet; }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker pPacker = new BinaryPacker();
            if (packID) pPacker.PackU32((UInt32)ID);
            PackMembers(ref pPacker);
            Data = pPacker.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Nothing follows the base members, so the packed body is whatever the base writes.
            base.PackMembers(ref packer);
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
        }

        public override String DefaultToString()
        {
            String robj = base.DefaultToString();
            if (robj != String.Empty) robj = "{" + robj + "},";
            else robj = "{},";
            // With an empty base string, the whole text form is "{},".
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


            // Returns true even if characters remain after the base part, because there are no
            // further fields to read.
            return true;
        }
    }
}
