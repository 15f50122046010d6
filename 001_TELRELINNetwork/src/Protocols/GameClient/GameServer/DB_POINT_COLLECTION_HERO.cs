/*
 * Holds an entry with an ID, a name, two 32-bit values and four nested DB_HERO_DATA records
 * suffixed _UF, _UB, _DF and _DB. The scalars are packed first and then the four records, each
 * with the false flag that UnpackMembers also passes when reading them back.
 * M2C_GetPointCollectionDef carries an array of these entries. DefaultToString wraps each nested
 * record in braces after the scalars. DefaultParse reads the same sequence and returns false at
 * the first field that fails.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_POINT_COLLECTION_HERO : ProtocolBase
    {
        public long lAID;
        /// <summary>
        /// Has no initializer, so it is null until set or unpacked. DefaultToString then writes an
        /// empty field, because C# string concatenation treats null as empty.
        /// </summary>
        public string sName;
        public int iRank;
        public int iStrength;
        /// <summary>
        /// The four records start as empty instances so that a fresh object can be packed.
        /// UnpackMembers and DefaultParse replace each one with a new object rather than filling
        /// the existing one.
        /// </summary>
        public DB_HERO_DATA cHeroData_UF = new DB_HERO_DATA();
        public DB_HERO_DATA cHeroData_UB = new DB_HERO_DATA();
        public DB_HERO_DATA cHeroData_DF = new DB_HERO_DATA();
        public DB_HERO_DATA cHeroData_DB = new DB_HERO_DATA();

        public DB_POINT_COLLECTION_HERO()
        {
            ID = ProtocolID.DB_POINT_COLLECTION_HERO;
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
            packer.Pack_int64(lAID);
            packer.Pack_string(sName);
            packer.Pack_int32(iRank);
            packer.Pack_int32(iStrength);
            // The four records go on the wire in UF, UB, DF, DB order, and UnpackMembers and
            // DefaultParse repeat that order. Swapping two lines on only one side would assign
            // records to the wrong fields without any error.
            packer.PackProtocolBase(cHeroData_UF, false);
            packer.PackProtocolBase(cHeroData_UB, false);
            packer.PackProtocolBase(cHeroData_DF, false);
            packer.PackProtocolBase(cHeroData_DB, false);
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
            lAID = Unpacker.Get_int64();
            sName = Unpacker.Get_string();
            iRank = Unpacker.Get_int32();
            iStrength = Unpacker.Get_int32();
            cHeroData_UF = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cHeroData_UB = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cHeroData_DF = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            cHeroData_DB = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += lAID.ToString("x") + ",";
            result += sName + ",";
            result += iRank.ToString("x") + ",";
            result += iStrength.ToString("x") + ",";
            result += "{" + cHeroData_UF.ToString() + "},";
            result += "{" + cHeroData_UB.ToString() + "},";
            result += "{" + cHeroData_DF.ToString() + "},";
            result += "{" + cHeroData_DB.ToString() + "},";
            return result;
        }

        override public bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                // A failure in the base section stops parsing before any field of this class is
                // touched.
                if (!base.DefaultParse(ref p))
                    return false;
                int protocolEndIndex = p.IndexOf("},");
                if (protocolEndIndex >= 0)
                    p = p.Substring(protocolEndIndex + 2);
            }
            if (!ParseLong(ref p, ref lAID))
                return false;
            if (!ParseString(ref p, ref sName))
                return false;
            if (!ParseInt(ref p, ref iRank))
                return false;
            if (!ParseInt(ref p, ref iStrength))
                return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cHeroData_UF))
                return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cHeroData_UB))
                return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cHeroData_DF))
                return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out cHeroData_DB))
                return false;
            return true;
        }
    }
}
