/*
 * Reports the end of a round with a one-byte result and an array of TeamCmdVerify entries. Unlike
 * the switch-position reply, this message writes the array before cResult. Unpacking, printing and
 * parsing all follow that array-then-byte order, and changing the order in only one of them breaks
 * the matching side.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2C_Immediate_RoundTimeEnd : ProtocolBase
    {
        public enum RESULT
        {
            SUCCESS = 0,
            ERROR = 1,

        }
        public byte cResult = 0;
        /// <summary>
        /// Starts as an empty array, not null, so a newly built message carries zero commands.
        /// </summary>
        public TeamCmdVerify[] teamCmds = new TeamCmdVerify[0];
        public B2C_Immediate_RoundTimeEnd() : base() { ID = ProtocolID.B2C_Immediate_RoundTimeEnd; }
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
            packer.PackArray(teamCmds);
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
            // Must come before the cResult read, mirroring PackMembers, because the array was
            // written first.
            teamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
            cResult = Unpacker.Get_byte();
        }
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }

            defaultString += ArrayToString(teamCmds) + ",";
            // The result byte follows the array text, giving '{},<array text>,1,' for an error
            // result with an empty base part.
            defaultString += cResult.ToString("x") + ",";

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

            // ParseArray assigns teamCmds through an out parameter, so the old array is replaced
            // even if parsing then fails at the byte.
            if (!ParseArray(ref p, out teamCmds)) { return false; }
            if (!ParseByte(ref p, ref cResult)) { return false; }

            return true;
        }
    } // B2C_Immediate_RoundTimeEnd
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
