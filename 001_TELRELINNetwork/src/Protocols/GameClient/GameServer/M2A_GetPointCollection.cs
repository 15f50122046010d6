/*
 * Carries a 64-bit login_id and two boolean flags, packed after the base members in that order.
 * DefaultPack can prefix the 32-bit protocol ID, and DefaultUnpack reads it back before the
 * members when asked to. The text form writes login_id in hex and each flag as 1 or 0.
 * DefaultParse reads the three values back in the same order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_GetPointCollection : ProtocolBase
    {
        public long login_id;
        public bool bGetChampion;
        public bool bGetMyRank;

        public M2A_GetPointCollection()
        {
            ID = ProtocolID.M2A_GetPointCollection;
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
            packer.Pack_int64(login_id);
            // Each flag uses Pack_boolean here and Get_boolean in UnpackMembers, so both calls
            // must stay in the same position on each side.
            packer.Pack_boolean(bGetChampion);
            packer.Pack_boolean(bGetMyRank);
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
            login_id = Unpacker.Get_int64();
            bGetChampion = Unpacker.Get_boolean();
            bGetMyRank = Unpacker.Get_boolean();
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += login_id.ToString("x") + ",";
            // Flags are written as "1," or "0,". For example, login_id 255 with bGetChampion true
            // and bGetMyRank false prints its fields as "ff,1,0,".
            result += bGetChampion ? "1," : "0,";
            result += bGetMyRank ? "1," : "0,";
            return result;
        }

        override public bool DefaultParse(ref string p)
        {
            // Empty input is accepted and leaves login_id and both flags unchanged.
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
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseBool(ref p, ref bGetChampion))
                return false;
            if (!ParseBool(ref p, ref bGetMyRank))
                return false;
            return true;
        }
    }
}
