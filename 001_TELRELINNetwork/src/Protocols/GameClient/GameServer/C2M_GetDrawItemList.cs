/*
 * Asks for the draw item list of one category, given by a single byte from the nested DRAWITEMTYPE
 * enum. The byte follows the base members in both the binary and text forms. M2C_GetDrawItemList
 * carries the same kind of byte back alongside the list.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_GetDrawItemList : ProtocolBase
    {
        public enum DRAWITEMTYPE : byte
        {
            POINT = 1,
            MONEY = 2,
            LINK = 3,
            POINT2 = 4,
        }
        /// <summary>
        /// Valid categories are 1 to 4 (POINT, MONEY, LINK, POINT2); the default 0 is not one of
        /// them, and nothing here rejects it.
        /// </summary>
        public byte cDrawItemType = 0;

        public C2M_GetDrawItemList() { ID = ProtocolID.C2M_GetDrawItemList; }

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
        } // UnpackMembers()

        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }
            // Hex formatting only changes values above 9, so the four categories print as '1,' to
            // '4,'.
            defaultString += cDrawItemType.ToString("x") + ",";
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
                // Skips past the braced base part so that ParseByte starts at the category.
                if (baseEnd >= 0) { p = p.Substring(baseEnd + 2); }
            }

            if (!ParseByte(ref p, ref cDrawItemType)) { return false; }
            return true;
        }
    }
}
