/*
 * Carries an array of 64-bit hero IDs after the base members, with a RESULT_TYPE enum listing byte
 * result codes. Binary packing writes an optional 32-bit ID, then the base members, then the
 * array. Unpacking reads them back in that order and records where reading stopped. The text form
 * and its parser follow the same order, with the base section first.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetPointCollectionDef : ProtocolBase
    {
        public enum RESULT_TYPE : byte
        {
            SUCCESS = 0,
            /// <summary>
            /// Values count up from SUCCESS = 0, so DATA_ERROR is 1, TEAM_NO_FULL is 3 and NO_AP is
            /// 5.
            /// </summary>
            DATA_ERROR,
            ACTIVITY_CLOSE,
            TEAM_NO_FULL,
            DATA_LOADING,
            NO_AP
        }

        /// <summary>
        /// Starts as an empty array rather than null, so packing and DefaultToString can run before
        /// any IDs are set.
        /// </summary>
        public long[] lHeroIDs = new long[0];

        public C2M_GetPointCollectionDef()
        {
            ID = ProtocolID.C2M_GetPointCollectionDef;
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
            packer.PackArray(lHeroIDs);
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
            lHeroIDs = Unpacker.GetArray_int64();
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += ArrayToString(lHeroIDs) + ",";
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
            // ParseArray hands back a new array through out, replacing the previous lHeroIDs. A
            // failure here makes the whole parse return false.
            if (!ParseArray(ref p, out lHeroIDs))
                return false;
            return true;
        }
    }
}
