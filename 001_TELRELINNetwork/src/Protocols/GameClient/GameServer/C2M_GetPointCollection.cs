/*
 * Defines a message with no fields of its own beyond ProtocolBase, plus a RESULT_TYPE enum of byte
 * codes. Packing writes an optional 32-bit ID and then only the base members. Unpacking reads the
 * same, and the text form is just the braced base section.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetPointCollection : ProtocolBase
    {
        public enum RESULT_TYPE : byte
        {
            SUCCESS = 0,
            /// <summary>
            /// Implicitly numbered after SUCCESS = 0, so CLOSE_TIME is 1 and CLEAR_TIME is 2.
            /// </summary>
            CLOSE_TIME,
            CLEAR_TIME
        }

        public C2M_GetPointCollection()
        {
            ID = ProtocolID.C2M_GetPointCollection;
        }

        override public void DefaultPack(bool packID)
        {
            var binaryPacker = new BinaryPacker();
            if (packID)
                binaryPacker.PackU32((uint)ID);
            PackMembers(ref binaryPacker);
            Data = binaryPacker.GetBuffer();
        }

        override public void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        override public void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        override public void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            // When the base string is empty, the output is exactly "{},".
            return result;
        }

        override public bool DefaultParse(ref string p)
        {
            // Input that does not start with '{' is accepted without change, since no fields of
            // this class follow the base section.
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int protocolEndIndex = p.IndexOf("},");
                if (protocolEndIndex >= 0)
                    p = p.Substring(protocolEndIndex + 2);
            }
            return true;
        }
    }
}
