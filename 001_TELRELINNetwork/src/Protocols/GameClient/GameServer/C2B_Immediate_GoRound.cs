/*
 * Defines a message with no fields of its own. Packing writes the optional 32-bit ID and whatever
 * the base members write, and unpacking reads them back. The text form is only the braced base
 * part, so the packID and unpackID flags decide whether the buffer holds anything beyond the base
 * data.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2B_Immediate_GoRound : ProtocolBase
    {
        public C2B_Immediate_GoRound() : base() { ID = ProtocolID.C2B_Immediate_GoRound; }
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
        }
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }
            // With an empty base string the result is '{},', not an empty string.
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
                // Nothing follows the base part, so any text after the first '},' stays in p for
                // the caller.
                if (baseEnd >= 0) { p = p.Substring(baseEnd + 2); }
            }

            return true;
        }
    } // C2B_Immediate_GoRound
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
