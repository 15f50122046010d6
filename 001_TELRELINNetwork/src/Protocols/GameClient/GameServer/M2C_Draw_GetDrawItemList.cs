/*
 * Answers a draw-list request with a category byte, a DrawItemInfo array and an int array. It also
 * defines DrawItemInfo, a small message of an item ID and a sort value, which the array packs as
 * nested messages. Both classes follow the same scheme: an optional 32-bit ID, the base members,
 * then the fields in declaration order for binary, and a braced base part plus hex fields for
 * text. Nothing here ties the length of nProbs to uDrawItemList, so any pairing by index is left
 * to callers.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetDrawItemList : ProtocolBase
    {

        /// <summary>
        /// Holds the same kind of category byte as the list request and is packed first.
        /// </summary>
        public byte cDrawItemType = 0;
        public DrawItemInfo[] uDrawItemList = new DrawItemInfo[0];
        /// <summary>
        /// Packed after the item array as 32-bit signed values and read back with GetArray_int32.
        /// </summary>
        public int[] nProbs = new int[0];

        public M2C_GetDrawItemList() { ID = ProtocolID.M2C_GetDrawItemList; }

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
            packer.Pack_byte(cDrawItemType);
            // The element type picks the PackArray overload, DrawItemInfo entries here and plain
            // ints on the next line.
            packer.PackArray(uDrawItemList);
            packer.PackArray(nProbs);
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
            cDrawItemType = Unpacker.Get_byte();
            // Must stay between the byte and nProbs to mirror PackMembers.
            uDrawItemList = Unpacker.GetArray_ProtocolBase<DrawItemInfo>();
            nProbs = Unpacker.GetArray_int32();
        } // UnpackMembers()
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }

            defaultString += cDrawItemType.ToString("x") + ",";
            defaultString += ArrayToString(uDrawItemList) + ",";
            // Both arrays are printed by ArrayToString and parsed by ParseArray, in the same order
            // as the binary layout.
            defaultString += ArrayToString(nProbs) + ",";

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

            if (!ParseByte(ref p, ref cDrawItemType)) { return false; }
            if (!ParseArray(ref p, out uDrawItemList)) { return false; }
            if (!ParseArray(ref p, out nProbs)) { return false; }
            return true;
        }

    } // M2C_GetDrawItemList
    /// <summary>
    /// Holds one list entry; it derives from ProtocolBase so M2C_GetDrawItemList can pack and
    /// unpack it inside its array with the same member calls a top-level message uses.
    /// </summary>
    public class DrawItemInfo : ProtocolBase
    {
        public uint uItemID = 0;
        /// <summary>
        /// Signed and printed in hex, so -1 appears as 'ffffffff,' in DefaultToString.
        /// </summary>
        public int nSort = 0;
        public DrawItemInfo() { ID = ProtocolID.DrawItemInfo; }

        /// <summary>
        /// This overload sets ID to ProtocolID.DrawItemInfo through the default one.
        /// </summary>
        public DrawItemInfo(uint t_uItemID, int t_nSort) : this()
        {
            uItemID = t_uItemID;
            nSort = t_nSort;
        }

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

            packer.Pack_uint32(uItemID);
            // uItemID is written before nSort, and UnpackMembers reads them back in that order.
            packer.Pack_int32(nSort);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            // After an entry is unpacked here, UnpackedIndex marks where its data ended.
            UnpackedIndex = Unpacker.Index;
        } // DefaultUnpack()

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            uItemID = Unpacker.Get_uint32();
            nSort = Unpacker.Get_int32();
        } // UnpackMembers()
        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }

            defaultString += uItemID.ToString("x") + ",";
            // For item 0x64 and sort 2, the two fields print as '64,2,'.
            defaultString += nSort.ToString("x") + ",";

            return defaultString;
        }
        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds and leaves both fields unchanged.
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }
                int baseEnd = p.IndexOf("},");
                if (baseEnd >= 0) { p = p.Substring(baseEnd + 2); }
            }

            // Parses the ID before the sort value, matching the order DefaultToString wrote them.
            if (!ParseUInt(ref p, ref uItemID)) { return false; }
            if (!ParseInt(ref p, ref nSort)) { return false; }

            return true;
        }
    }


} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
