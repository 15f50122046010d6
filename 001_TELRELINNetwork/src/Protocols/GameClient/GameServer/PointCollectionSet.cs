/*
 * Holds two 32-bit values, three 64-bit values named as times and two one-byte flags, and converts
 * them to and from binary and text. PackMembers writes them after the base members in declaration
 * order, and UnpackMembers, DefaultToString and DefaultParse repeat that order. DefaultPack can
 * prefix the 32-bit protocol ID. DefaultUnpack reads that ID only when unpackID is true, so both
 * ends must agree on the flag.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class PointCollectionSet : ProtocolBase
    {
        public int iID;
        public int iBannerPic;
        public long lStartTime;
        public long lClearTime;
        public long lEndTime;
        /// <summary>
        /// Both flags are bytes rather than bools, so they print as hex digits. For the values 0
        /// and 1 this matches the "0,"/"1," form used for bool fields.
        /// </summary>
        public byte bIsClear;
        public byte bIsBackup;

        public PointCollectionSet()
        {
            ID = ProtocolID.PointCollectionSet;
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
            packer.Pack_int32(iID);
            packer.Pack_int32(iBannerPic);
            packer.Pack_int64(lStartTime);
            packer.Pack_int64(lClearTime);
            packer.Pack_int64(lEndTime);
            packer.Pack_byte(bIsClear);
            packer.Pack_byte(bIsBackup);
        }

        override public void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            // When unpackID is false, ID keeps the value set by the constructor and reading starts
            // at the first base member.
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        override public void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            iID = Unpacker.Get_int32();
            iBannerPic = Unpacker.Get_int32();
            lStartTime = Unpacker.Get_int64();
            lClearTime = Unpacker.Get_int64();
            lEndTime = Unpacker.Get_int64();
            bIsClear = Unpacker.Get_byte();
            bIsBackup = Unpacker.Get_byte();
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += iID.ToString("x") + ",";
            result += iBannerPic.ToString("x") + ",";
            // Times are written as hex of the raw long with no date formatting; for example, 4096
            // becomes "1000,".
            result += lStartTime.ToString("x") + ",";
            result += lClearTime.ToString("x") + ",";
            result += lEndTime.ToString("x") + ",";
            result += bIsClear.ToString("x") + ",";
            result += bIsBackup.ToString("x") + ",";
            return result;
        }

        override public bool DefaultParse(ref string p)
        {
            // Empty input is a successful parse that leaves all seven fields unchanged.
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
            if (!ParseInt(ref p, ref iID))
                return false;
            if (!ParseInt(ref p, ref iBannerPic))
                return false;
            if (!ParseLong(ref p, ref lStartTime))
                return false;
            if (!ParseLong(ref p, ref lClearTime))
                return false;
            if (!ParseLong(ref p, ref lEndTime))
                return false;
            if (!ParseByte(ref p, ref bIsClear))
                return false;
            if (!ParseByte(ref p, ref bIsBackup))
                return false;
            return true;
        }
    }
}
