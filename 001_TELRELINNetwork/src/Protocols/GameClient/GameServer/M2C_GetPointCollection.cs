/*
 * Carries a nested DB_POINT_COLLECTION_DATA, a nested RANKING_DATA, three 32-bit values, a talk
 * string, a 64-bit time and a one-byte result. The wire order differs from the declaration order:
 * both nested records are packed first, then iActID, iBannerPic, the string, iMyRank, lEndTime and
 * bResult. UnpackMembers, DefaultToString and DefaultParse all follow that same wire order. A
 * change to any one of the four methods has to be repeated in the other three.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPointCollection : ProtocolBase
    {
        /// <summary>
        /// Declared first but packed third, after both nested records. Declaration order here has
        /// no effect on the binary or text layout.
        /// </summary>
        public int iActID;
        public int iBannerPic;
        public DB_POINT_COLLECTION_DATA cPointCollectionData = new DB_POINT_COLLECTION_DATA();
        public RANKING_DATA cChampionData = new RANKING_DATA();
        /// <summary>
        /// Starts empty rather than null, so it can be packed and printed without being set.
        /// </summary>
        public string cChampionTalk = string.Empty;
        public int iMyRank;
        public long lEndTime;
        /// <summary>
        /// Stored as a raw byte rather than an enum. DefaultToString prints it in hex, so a value
        /// of 10 appears as "a,".
        /// </summary>
        public byte bResult;

        public M2C_GetPointCollection()
        {
            ID = ProtocolID.M2C_GetPointCollection;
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
            packer.PackProtocolBase(cPointCollectionData, false);
            packer.PackProtocolBase(cChampionData, false);
            packer.Pack_int32(iActID);
            packer.Pack_int32(iBannerPic);
            packer.Pack_string(cChampionTalk);
            packer.Pack_int32(iMyRank);
            packer.Pack_int64(lEndTime);
            packer.Pack_byte(bResult);
        }

        override public void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Records where the unpacker stopped, which is just after bResult, the last field
            // read.
            UnpackedIndex = unpacker.Index;
        }

        override public void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cPointCollectionData = Unpacker.GetProtocolBase<DB_POINT_COLLECTION_DATA>(false);
            cChampionData = Unpacker.GetProtocolBase<RANKING_DATA>(false);
            iActID = Unpacker.Get_int32();
            iBannerPic = Unpacker.Get_int32();
            cChampionTalk = Unpacker.Get_string();
            iMyRank = Unpacker.Get_int32();
            lEndTime = Unpacker.Get_int64();
            bResult = Unpacker.Get_byte();
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += "{" + cPointCollectionData.ToString() + "},";
            result += "{" + cChampionData.ToString() + "},";
            result += iActID.ToString("x") + ",";
            result += iBannerPic.ToString("x") + ",";
            result += cChampionTalk + ",";
            result += iMyRank.ToString("x") + ",";
            result += lEndTime.ToString("x") + ",";
            result += bResult.ToString("x") + ",";
            return result;
        }

        override public bool DefaultParse(ref string p)
        {
            // Empty input counts as success and leaves all eight fields as they were, including
            // both nested records.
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
            if (!ParseProtocol<DB_POINT_COLLECTION_DATA>(ref p, out cPointCollectionData))
                return false;
            if (!ParseProtocol<RANKING_DATA>(ref p, out cChampionData))
                return false;
            if (!ParseInt(ref p, ref iActID))
                return false;
            if (!ParseInt(ref p, ref iBannerPic))
                return false;
            if (!ParseString(ref p, ref cChampionTalk))
                return false;
            if (!ParseInt(ref p, ref iMyRank))
                return false;
            if (!ParseLong(ref p, ref lEndTime))
                return false;
            if (!ParseByte(ref p, ref bResult))
                return false;
            return true;
        }
    }
}
