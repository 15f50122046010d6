/*
 * Holds a record of eight scalar fields: 64-bit and 32-bit integers, a string that starts as
 * "0-0", and a 64-bit value named uGetFlag. PackMembers writes them after the base members in
 * declaration order, and UnpackMembers reads them in that same order. Adding or moving a field
 * therefore has to be done in both places, and in DefaultToString and DefaultParse as well.
 * M2C_GetPointCollection embeds this record and packs it with its flag set to false.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_POINT_COLLECTION_DATA : ProtocolBase
    {
        public long lAID;
        public long lAP;
        public int iPoint;
        public long lGetPointTime;
        public int iWinCount;
        /// <summary>
        /// Used until a pack or parse overwrites it. DefaultToString writes it without hex
        /// conversion, so a new record prints "0-0," at this position.
        /// </summary>
        public string sRecord = "0-0";
        public int iPlace;
        /// <summary>
        /// Despite the u prefix this is a signed long, packed with Pack_int64. A negative value
        /// prints in hex as 16 digits; for example, -1 gives "ffffffffffffffff".
        /// </summary>
        public long uGetFlag;

        public DB_POINT_COLLECTION_DATA()
        {
            ID = ProtocolID.DB_POINT_COLLECTION_DATA;
        }

        override public void DefaultPack(bool packID)
        {
            var binaryPacker = new BinaryPacker();
            if (packID)
                binaryPacker.PackU32((uint)ID);
            PackMembers(ref binaryPacker);
            // Data receives the finished buffer here. PackMembers alone does not set it, because
            // it only writes into the packer the caller supplies.
            Data = binaryPacker.GetBuffer();
        }

        override public void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAID);
            packer.Pack_int64(lAP);
            packer.Pack_int32(iPoint);
            packer.Pack_int64(lGetPointTime);
            packer.Pack_int32(iWinCount);
            packer.Pack_string(sRecord);
            packer.Pack_int32(iPlace);
            packer.Pack_int64(uGetFlag);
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
            lAP = Unpacker.Get_int64();
            iPoint = Unpacker.Get_int32();
            lGetPointTime = Unpacker.Get_int64();
            iWinCount = Unpacker.Get_int32();
            sRecord = Unpacker.Get_string();
            iPlace = Unpacker.Get_int32();
            uGetFlag = Unpacker.Get_int64();
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += lAID.ToString("x") + ",";
            result += lAP.ToString("x") + ",";
            result += iPoint.ToString("x") + ",";
            result += lGetPointTime.ToString("x") + ",";
            result += iWinCount.ToString("x") + ",";
            result += sRecord + ",";
            result += iPlace.ToString("x") + ",";
            // Every field ends with a comma, including the last one, so the text of a new record
            // ends with "0-0,0,0,".
            result += uGetFlag.ToString("x") + ",";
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
            if (!ParseLong(ref p, ref lAID))
                return false;
            if (!ParseLong(ref p, ref lAP))
                return false;
            if (!ParseInt(ref p, ref iPoint))
                return false;
            if (!ParseLong(ref p, ref lGetPointTime))
                return false;
            if (!ParseInt(ref p, ref iWinCount))
                return false;
            if (!ParseString(ref p, ref sRecord))
                return false;
            if (!ParseInt(ref p, ref iPlace))
                return false;
            if (!ParseLong(ref p, ref uGetFlag))
                return false;
            return true;
        }
    }
}
