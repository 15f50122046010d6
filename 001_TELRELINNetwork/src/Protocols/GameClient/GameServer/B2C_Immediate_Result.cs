/*
 * Sends one byte holding an outcome code from the nested RESULT enum (WIN, LOSE, DISCONNECTION,
 * DISCONNECTIONWIN) as a binary buffer or as a brace-and-comma text form. All four serializers
 * handle the base members first and cResult second. Each pair, pack with unpack and print with
 * parse, must keep that order for a round trip to work.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2C_Immediate_Result : ProtocolBase
    {
        public enum RESULT
        {
            WIN = 0,
            LOSE = 1,
            DISCONNECTION = 2,
            DISCONNECTIONWIN = 3,
        }
        /// <summary>
        /// Defaults to 0, which is WIN; values above 3 fit in the byte but match no RESULT member.
        /// </summary>
        public byte cResult = 0;
        public B2C_Immediate_Result() : base() { ID = ProtocolID.B2C_Immediate_Result; }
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
            // The ID is read only when unpackID is true, so the flag has to match the packID used
            // when the bytes were built, or every later field is read from the wrong offset.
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
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                int baseEnd = p.IndexOf("},");
                if (baseEnd >= 0) { p = p.Substring(baseEnd + 2); }
            }
            if (!ParseByte(ref p, ref cResult)) { return false; }
            return true;
        }
    } // B2C_Immediate_Result
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
