/*
 * Carries an array of DB_POINT_COLLECTION_HERO entries and a one-byte result. The array is packed
 * before the byte even though the byte is declared first. UnpackMembers, DefaultToString and
 * DefaultParse keep that array-then-byte order. Binary packing can prefix the 32-bit protocol ID,
 * and the text output is a braced base section followed by the two fields.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetPointCollectionDef : ProtocolBase
    {
        public byte bResult;
        /// <summary>
        /// Starts as an empty array so that packing and printing work before any heroes are added.
        /// Unpacking replaces it with the array returned by GetArray_ProtocolBase.
        /// </summary>
        public DB_POINT_COLLECTION_HERO[] cDefHeros = new DB_POINT_COLLECTION_HERO[0];

        public M2C_GetPointCollectionDef()
        {
            ID = ProtocolID.M2C_GetPointCollectionDef;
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
            packer.PackArray(cDefHeros);
            packer.Pack_byte(bResult);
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
            cDefHeros = Unpacker.GetArray_ProtocolBase<DB_POINT_COLLECTION_HERO>();
            bResult = Unpacker.Get_byte();
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += ArrayToString(cDefHeros) + ",";
            result += bResult.ToString("x") + ",";
            return result;
        }

        override public bool DefaultParse(ref string p)
        {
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
            // Parses elements of type DB_POINT_COLLECTION_HERO. The result byte is read only after
            // the array succeeds.
            if (!ParseArray<DB_POINT_COLLECTION_HERO>(ref p, out cDefHeros))
                return false;
            if (!ParseByte(ref p, ref bResult))
                return false;
            return true;
        }
    }
}
