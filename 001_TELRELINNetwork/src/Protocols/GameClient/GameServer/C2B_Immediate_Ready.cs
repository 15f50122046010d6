/*
 * Sends a readiness message that carries one 64-bit lThreadKey after the base members. The key is
 * packed as int64 and read back with Get_int64 in the same slot. The text form prints the key in
 * lowercase hex after the braced base part.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2B_Immediate_Ready : ProtocolBase
    {
        /// <summary>
        /// Stays 0 unless it is set before packing or filled by UnpackMembers or DefaultParse.
        /// </summary>
        public long lThreadKey = 0;
        public C2B_Immediate_Ready() : base() { ID = ProtocolID.C2B_Immediate_Ready; }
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
            packer.Pack_int64(lThreadKey);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            // Records the reader's index after the key, which is past the base members and past
            // the 32-bit ID when that was read.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lThreadKey = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }
            defaultString += lThreadKey.ToString("x") + ",";
            return defaultString;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                int baseEnd = p.IndexOf("},");
                if (baseEnd >= 0) { p = p.Substring(baseEnd + 2); }
            }
            // The key is the only field after the base part, so the method's result is ParseLong's
            // result.
            if (!ParseLong(ref p, ref lThreadKey)) { return false; }
            return true;
        }
    } // C2B_Immediate_Ready
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
