/*
 * Sends a single TeamCmdVerify together with a 64-bit lThreadKey as one message. The nested
 * command is packed inline without its own ID and read back the same way, and the key follows it.
 * The text form wraps the command's ToString output in braces and then adds the key in hex.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2B_Immediate_Click_SKillUse : ProtocolBase
    {
        public long lThreadKey = 0;
        /// <summary>
        /// Holds one command object rather than an array like the server replies, and it is created
        /// up front so a new message has a command to pack and print.
        /// </summary>
        public TeamCmdVerify teamCmds = new TeamCmdVerify();


        public C2B_Immediate_Click_SKillUse() : base() { ID = ProtocolID.C2B_Immediate_Click_SKillUse; }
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
            // The false flag leaves the nested message's ID out of the buffer; GetProtocolBase in
            // UnpackMembers passes false too, so both sides keep the same layout.
            packer.PackProtocolBase(teamCmds, false);
            packer.Pack_int64(lThreadKey);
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
            teamCmds = Unpacker.GetProtocolBase<TeamCmdVerify>(false);
            lThreadKey = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }
            // For an empty base and a key of 0x10, the method produces '{},{<command text>},10,'.
            defaultString += "{" + teamCmds.ToString() + "},";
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
            if (!ParseProtocol(ref p, out teamCmds)) { return false; }
            if (!ParseLong(ref p, ref lThreadKey)) { return false; }
            return true;
        }
    } // C2B_Immediate_Click_SKillUse
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
