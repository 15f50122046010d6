/*
 * Returns the outcome of a draw: a RESULT code, the item records and item IDs obtained, a
 * draw-limit record and an optional gift item. The six fields are packed, unpacked, printed and
 * parsed in one fixed order: dbItemData, getItemList, cResult, dbDrawcardLimit, IsGiveGift,
 * GiveItemID. GetAndSetResult lets callers work with the enum while the buffer keeps a plain byte.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DrawItem : ProtocolBase
    {
        public enum RESULT : byte
        {
            OK = 0x00,
            DATA_ERROR = 0x01,
            NO_POINT = 0x02,
            NO_LINK = 0x03,
            NO_MONEY = 0x04,
            ITEM_LIMIT = 0x05,
            DATA_REFRESH = 0x06,
            DRAW_LIMIT = 0x07
        }
        public byte cResult = 0;
        /// <summary>
        /// Both lists start empty, not null, so an error reply can be sent without assigning them.
        /// </summary>
        public DB_ITEM_DATA[] dbItemData = new DB_ITEM_DATA[0];
        public uint[] getItemList = new uint[0];
        /// <summary>
        /// Packed without its nested ID; UnpackMembers passes false as well, so both sides agree on
        /// the layout.
        /// </summary>
        public DB_DRAWCARDLIMIT_DATA dbDrawcardLimit = new DB_DRAWCARDLIMIT_DATA();
        /// <summary>
        /// Read and written right after the limit record, and GiveItemID follows it whether or not
        /// a gift is given.
        /// </summary>
        public bool IsGiveGift = false;
        public uint GiveItemID = 0;

        /// <summary>
        /// Casts in both directions with no range check, so a cResult of 9 reads back as the
        /// undefined value (RESULT)9.
        /// </summary>
        public RESULT GetAndSetResult { get { return (RESULT)cResult; } set { cResult = (byte)value; } }
        public M2C_DrawItem() { ID = ProtocolID.M2C_DrawItem; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(dbItemData);
            packer.PackArray(getItemList);
            packer.Pack_byte(cResult);
            packer.PackProtocolBase(dbDrawcardLimit, false);
            packer.Pack_boolean(IsGiveGift);
            packer.Pack_uint32(GiveItemID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        } // DefaultUnpack()

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            dbItemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            getItemList = Unpacker.GetArray_uint32();
            // cResult sits between the two arrays and the limit record in the buffer, so moving it
            // in PackMembers alone would misread every later field.
            cResult = Unpacker.Get_byte();
            dbDrawcardLimit = Unpacker.GetProtocolBase<DB_DRAWCARDLIMIT_DATA>(false);
            IsGiveGift = Unpacker.Get_boolean();
            GiveItemID = Unpacker.Get_uint32();
        } // UnpackMembers()

        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }

            defaultString += ArrayToString(dbItemData) + ",";
            defaultString += ArrayToString(getItemList) + ",";
            defaultString += cResult.ToString("x") + ",";
            // For an OK result with a gift of item 0x2a, the tail reads '0,{<limit text>},1,2a,'.
            defaultString += "{" + dbDrawcardLimit.ToString() + "},";
            defaultString += IsGiveGift ? "1," : "0,";
            defaultString += GiveItemID.ToString("x") + ",";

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

            if (!ParseArray(ref p, out dbItemData)) { return false; }
            if (!ParseArray(ref p, out getItemList)) { return false; }
            if (!ParseByte(ref p, ref cResult)) { return false; }
            // Parsed in the same slot as in DefaultToString; dbDrawcardLimit is replaced through
            // an out parameter at this step.
            if (!ParseProtocol(ref p, out dbDrawcardLimit)) { return false; }
            if (!ParseBool(ref p, ref IsGiveGift)) { return false; }
            if (!ParseUInt(ref p, ref GiveItemID)) { return false; }
            return true;
        }

    } // M2C_DrawItem
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
