/*
 * Carries a 64-bit login_id, a rank, a nested RANKING_DATA and a talk string, and converts them to
 * and from a binary form and a text form. DefaultPack can write the protocol ID as a 32-bit prefix
 * and then calls PackMembers. DefaultUnpack does the reverse through UnpackMembers.
 * DefaultToString writes a braced base section followed by each field with a trailing comma, and
 * DefaultParse reads that text back in the same order. Neither form carries field names, so pack
 * and unpack must list fields in the same order, and so must ToString and parse.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_GetPointCollection : ProtocolBase
    {
        public long login_id;
        public int iMyRank;
        /// <summary>
        /// Starts as an empty instance so packing and DefaultToString can run before data is
        /// assigned. UnpackMembers and DefaultParse replace it with a new object rather than
        /// filling this one.
        /// </summary>
        public RANKING_DATA cChampionData = new RANKING_DATA();
        public string cChampionTalk = string.Empty;

        public A2M_GetPointCollection()
        {
            ID = ProtocolID.A2M_GetPointCollection;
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
            packer.Pack_int32(iMyRank);
            // Packed with the flag false, and UnpackMembers reads it with the same false, so both
            // sides agree on the nested layout.
            packer.PackProtocolBase(cChampionData, false);
            packer.Pack_string(cChampionTalk);
        }

        override public void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Keeps the unpacker's position after cChampionTalk, the last field read.
            UnpackedIndex = unpacker.Index;
        }

        override public void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            iMyRank = Unpacker.Get_int32();
            cChampionData = Unpacker.GetProtocolBase<RANKING_DATA>(false);
            cChampionTalk = Unpacker.Get_string();
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            // Numbers are written as lowercase hex with no prefix; for example, an iMyRank of 26
            // becomes "1a,".
            result += login_id.ToString("x") + ",";
            result += iMyRank.ToString("x") + ",";
            result += "{" + cChampionData.ToString() + "},";
            result += cChampionTalk + ",";
            return result;
        }

        override public bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field as it was.
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                // After base parsing, skips past the first "}," so that p starts at login_id. If
                // none is found, p stays where base parsing left it.
                int protocolEndIndex = p.IndexOf("},");
                if (protocolEndIndex >= 0)
                    p = p.Substring(protocolEndIndex + 2);
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseInt(ref p, ref iMyRank))
                return false;
            if (!ParseProtocol<RANKING_DATA>(ref p, out cChampionData))
                return false;
            if (!ParseString(ref p, ref cChampionTalk))
                return false;
            return true;
        }
    }
}
