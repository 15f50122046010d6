/*
 * Carries a result byte, an equip-type byte, a 32-bit unsigned value named uBouns, nested
 * M2C_AccResData and DB_HERO_DATA records, an array of unsigned values and an array of
 * DB_ITEM_DATA entries. Fields are packed after the base members in declaration order, and
 * UnpackMembers reads them back in the same order. DefaultToString and DefaultParse use that order
 * too. The Result enum gives names to the byte codes that cResult holds.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_SmithEquip2 : ProtocolBase
    {
        public enum Result : byte
        {
            /// <summary>
            /// Numbering starts at 1, so HERO_ERROR is 2, SUCCESS is 5 and NO_MONEY_CAN_PAY is 6.
            /// The value 0, which is the default of cResult, matches no member.
            /// </summary>
            ITEM_ERROR = 0x1,
            HERO_ERROR,
            NOW_EQUIP_ERROR,
            NO_EMPTY_SLOT,
            SUCCESS,
            NO_MONEY_CAN_PAY,
        }

        /// <summary>
        /// Held as a plain byte, so comparing it with Result needs a cast. For example,
        /// (Result)cResult == Result.SUCCESS holds when the byte is 5.
        /// </summary>
        public byte cResult;
        public byte cEquipType;
        public uint uBouns;
        public M2C_AccResData accResData = new M2C_AccResData();
        public DB_HERO_DATA dbHeroData = new DB_HERO_DATA();
        public uint[] uUpgradeStatus = new uint[0];
        public DB_ITEM_DATA[] dbItemDatas = new DB_ITEM_DATA[0];

        public M2C_SmithEquip2()
        {
            ID = ProtocolID.M2C_SmithEquip2;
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
            packer.Pack_byte(cResult);
            packer.Pack_byte(cEquipType);
            // Packed as unsigned 32-bit with Pack_uint32 and read with Get_uint32. DefaultParse
            // uses ParseUInt to match.
            packer.Pack_uint32(uBouns);
            packer.PackProtocolBase(accResData, false);
            packer.PackProtocolBase(dbHeroData, false);
            // Both arrays start empty rather than null. The uint array and the protocol-object
            // array are read back with different calls, GetArray_uint32 and GetArray_ProtocolBase.
            packer.PackArray(uUpgradeStatus);
            packer.PackArray(dbItemDatas);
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
            cResult = Unpacker.Get_byte();
            cEquipType = Unpacker.Get_byte();
            uBouns = Unpacker.Get_uint32();
            accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
            dbHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            uUpgradeStatus = Unpacker.GetArray_uint32();
            dbItemDatas = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        }

        override public string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            // Both bytes print as hex without padding, so cResult 5 and cEquipType 12 give "5,c,".
            result += cResult.ToString("x") + ",";
            result += cEquipType.ToString("x") + ",";
            result += uBouns.ToString("x") + ",";
            result += "{" + accResData.ToString() + "},";
            result += "{" + dbHeroData.ToString() + "},";
            result += ArrayToString(uUpgradeStatus) + ",";
            result += ArrayToString(dbItemDatas) + ",";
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
            if (!ParseByte(ref p, ref cResult))
                return false;
            if (!ParseByte(ref p, ref cEquipType))
                return false;
            if (!ParseUInt(ref p, ref uBouns))
                return false;
            if (!ParseProtocol<M2C_AccResData>(ref p, out accResData))
                return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out dbHeroData))
                return false;
            if (!ParseArray(ref p, out uUpgradeStatus))
                return false;
            if (!ParseArray<DB_ITEM_DATA>(ref p, out dbItemDatas))
                return false;
            return true;
        }
    }
}
