/*
 * Requests a position switch by sending one TeamCmdVerify and a 64-bit lThreadKey. In both the
 * binary and text forms the command comes first and the key second, the same order as the
 * skill-use request. The command is nested without its own ID.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2B_Immediate_Switch_Pos : ProtocolBase
    {
        public long lThreadKey = 0;
        /// <summary>
        /// Built at construction, so a new message can be packed without first assigning a command.
        /// </summary>
        public TeamCmdVerify teamCmds = new TeamCmdVerify();
        public C2B_Immediate_Switch_Pos() : base() { ID = ProtocolID.C2B_Immediate_Switch_Pos; }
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
            // Passing false here and to GetProtocolBase keeps the nested ID out of the buffer on
            // both sides; changing only one side would shift the position where lThreadKey is
            // read.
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
            // Reads the nested command before the key because PackMembers wrote it first.
            teamCmds = Unpacker.GetProtocolBase<TeamCmdVerify>(false);
            lThreadKey = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }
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
            // ParseProtocol replaces teamCmds through an out parameter before lThreadKey is
            // parsed, so a failure at the key still leaves the new command in place.
            if (!ParseProtocol(ref p, out teamCmds)) { return false; }
            if (!ParseLong(ref p, ref lThreadKey)) { return false; }
            return true;
        }
    } // C2B_Immediate_Switch_Pos
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
