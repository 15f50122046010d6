/*
 * Answers a position switch with a one-byte result and an array of TeamCmdVerify entries. Here
 * cResult is written before the array, the reverse of the round-end message. The unpack, print and
 * parse methods all keep this byte-then-array order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2C_Immediate_Switch_Pos : ProtocolBase
    {
        public enum RESULT
        {
            SUCCESS = 0,
            ERROR = 1,
        }

        /// <summary>
        /// Compared against RESULT, where 0 is SUCCESS and 1 is ERROR; the default is SUCCESS.
        /// </summary>
        public byte cResult = 0;
        public TeamCmdVerify[] teamCmds = new TeamCmdVerify[0];
        public B2C_Immediate_Switch_Pos() : base() { ID = ProtocolID.B2C_Immediate_Switch_Pos; }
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
            // The array goes last, so UnpackMembers must read the byte before calling
            // GetArray_ProtocolBase.
            packer.PackArray(teamCmds);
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
            teamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
        }
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }
            // With an empty base string and cResult 1, the text so far is '{},1,', and the array
            // text and its trailing comma follow.
            defaultString += cResult.ToString("x") + ",";
            defaultString += ArrayToString(teamCmds) + ",";
            return defaultString;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true without touching cResult or teamCmds.
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                int baseEnd = p.IndexOf("},");
                if (baseEnd >= 0) { p = p.Substring(baseEnd + 2); }
            }
            if (!ParseByte(ref p, ref cResult)) { return false; }
            // Runs only after the byte has parsed, so a bad byte leaves teamCmds as it was; once
            // this line runs, the out argument replaces the array.
            if (!ParseArray(ref p, out teamCmds)) { return false; }
            return true;
        }
    } // B2C_Immediate_Switch_Pos
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
