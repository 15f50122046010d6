/*
 * Carries one 64-bit value, lControlLimitTime, as a message that can be written to a binary buffer
 * and read back, or printed to a comma-separated text form and parsed again. DefaultPack builds a
 * fresh packer, writes the message ID as a 32-bit value only when asked, then appends the base
 * members and the long. DefaultUnpack must be given the same ID flag so it reads the bytes back in
 * the same order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2C_Immediate_GoRound : ProtocolBase
    {
        public long lControlLimitTime = 0;
        public B2C_Immediate_GoRound() : base() { ID = ProtocolID.B2C_Immediate_GoRound; }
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
            packer.Pack_int64(lControlLimitTime);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            // UnpackedIndex keeps the reader's position after the last field, so a caller can tell
            // how far this message reached in the buffer.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lControlLimitTime = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }

            // Written as lowercase hex with no prefix, so 31 becomes '1f,' and -1 becomes sixteen
            // f digits followed by a comma.
            defaultString += lControlLimitTime.ToString("x") + ",";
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

            if (!ParseLong(ref p, ref lControlLimitTime)) { return false; }
            return true;
        }
    } // B2C_Immediate_GoRound
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
