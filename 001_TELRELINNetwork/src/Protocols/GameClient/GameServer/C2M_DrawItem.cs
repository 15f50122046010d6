/*
 * Sends a draw request made of a one-byte draw type and a ten-draw flag. The nested Colume enum
 * lists the type codes 1 to 20. Packing, unpacking, printing and parsing all handle cType before
 * bTenDraw.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_DrawItem : ProtocolBase
    {
        /// <summary>
        /// Most codes pair a single draw with its x10 form on the next number, such as 5 and 6; 9
        /// and 10 are two separate point draws with no x10 partner.
        /// </summary>
        public enum Colume : byte
        {
            DRAW_MONEY = 1,
            DRAW_MONEYx10 = 2,
            DRAW_LINK = 3,
            DRAW_LINKx10 = 4,
            DRAW_POINT = 5,
            DRAW_POINTx10 = 6,
            DRAW_POINTByItem = 7,
            DRAW_POINTx10ByItem = 8,
            DRAW_FIRST_POINT = 9,
            DRAW_FREE_POINT = 10,
            DRAW_MONEYByItem = 11,	// 게임머니 추첨권
            DRAW_MONEYx10ByItem = 12,
            DRAW_LINKByItem = 13,	// 캐쉬 추첨권
            DRAW_LINKx10ByItem = 14,
            DRAW_POINT2 = 15,
            DRAW_POINT2x10 = 16,
            DRAW_POINT2ByItem = 17,
            DRAW_POINT2x10ByItem = 18,
            DRAW_NOTFREEPOINT = 19,
            DRAW_NOTFREEPOINTx10 = 20,
        }
        /// <summary>
        /// Holds a Colume value as a raw byte; the default 0 matches no Colume member.
        /// </summary>
        public byte cType = 0;
        /// <summary>
        /// Sent as its own field after cType, and nothing here checks it against the x10 codes.
        /// </summary>
        public bool bTenDraw = false;

        public C2M_DrawItem() { ID = ProtocolID.C2M_DrawItem; }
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
            packer.Pack_byte(cType);
            packer.Pack_boolean(bTenDraw);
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
            cType = Unpacker.Get_byte();
            bTenDraw = Unpacker.Get_boolean();
        } // UnpackMembers()

        public override string DefaultToString()
        {
            string defaultString = base.DefaultToString();
            if (defaultString != string.Empty) { defaultString = "{" + defaultString + "},"; }
            else { defaultString = "{},"; }

            defaultString += cType.ToString("x") + ",";
            // Booleans print as '1,' or '0,', so cType 6 with bTenDraw true gives '6,1,' after the
            // base part.
            defaultString += bTenDraw ? "1," : "0,";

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

            if (!ParseByte(ref p, ref cType)) { return false; }
            // Reads the flag after the type, in the order DefaultToString wrote them.
            if (!ParseBool(ref p, ref bTenDraw)) { return false; }
            return true;
        }
    } // C2M_DrawItem
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
