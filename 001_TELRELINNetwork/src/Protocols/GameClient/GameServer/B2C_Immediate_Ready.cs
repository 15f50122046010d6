/*
 * Wraps a one-byte result code, compared with the nested RESULT values 0 and 1, in a message that
 * packs to bytes and prints to text. Packing writes the optional 32-bit ID, then the base members,
 * then cResult, and unpacking reads them in that same order. The text form puts the base part in
 * braces before the hex byte.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2C_Immediate_Ready : ProtocolBase
    {
        public enum RESULT
        {
            SUCCESS = 0,
            ERROR = 1,
        }

        /// <summary>
        /// Holds a RESULT value cast to byte; the default 0 equals SUCCESS, so a reply nobody set
        /// reads as success.
        /// </summary>
        public byte cResult = 0;
        public B2C_Immediate_Ready() : base() { ID = ProtocolID.B2C_Immediate_Ready; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cResult);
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
            cResult = Unpacker.Get_byte();
        }
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }
            defaultString += cResult.ToString("x") + ",";
            return defaultString;
        }
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as a successful parse and leaves cResult as it was.
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                // Skips past the first '},' left in p, so for '},a,' the index is 0 and ParseByte
                // then sees 'a,'.
                int baseEnd = p.IndexOf("},");
                if (baseEnd >= 0) { p = p.Substring(baseEnd + 2); }
            }
            if (!ParseByte(ref p, ref cResult)) { return false; }
            return true;
        }
    } // B2C_Immediate_Ready
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
