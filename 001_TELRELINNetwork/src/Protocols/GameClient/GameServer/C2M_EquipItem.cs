/*
 * Converts a client equip request between its binary wire form and comma-separated text. The
 * request holds two nested records (a hero and the item being replaced), followed by a cost, an
 * equip type byte and a flag. Each of the four conversion methods handles the fields in that order
 * after the base header, so the order is part of the format shared with the receiver.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    ///  C2M_EquipItem.cs
    ///  装备道具功能协议
    /// </summary>
    //Client -> Game Server
    public class C2M_EquipItem : ProtocolBase
    {
        public DB_HERO_DATA aHeroDBData;                                        // 英雄的相关信息
        public DB_ITEM_DATA aChangeEquipItemData;                               // 要被替换的英雄装备道具信息
        public int nCostMoney;                                                  // 装备需要的费用
        public byte cEquipType;                                                 // 装备类型
        public bool bKeepBuff;                                                  // 是否保持Buff

        /// <summary>
        /// Only the first value is set explicitly, so ARMOR is 2; cEquipType carries these values
        /// as a raw byte.
        /// </summary>
        public enum EQUIPTYPE : byte
        {
            WEAPON = 1,         // 武器
            ARMOR,              // 防具
        };

        public C2M_EquipItem()
        {
            ID = ProtocolID.C2M_EquipItem;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
            return;
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Both nested records have no initializer and start null, so assign them before
            // packing or printing.
            packer.PackProtocolBase(aHeroDBData);
            packer.PackProtocolBase(aChangeEquipItemData);
            packer.Pack_int32(nCostMoney);
            packer.Pack_byte(cEquipType);
            packer.Pack_boolean(bKeepBuff);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            aHeroDBData = Unpacker.GetProtocolBase<DB_HERO_DATA>();
            aChangeEquipItemData = Unpacker.GetProtocolBase<DB_ITEM_DATA>();
            nCostMoney = Unpacker.Get_int32();
            cEquipType = Unpacker.Get_byte();
            bKeepBuff = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            // 包裹上行协议头
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";
            else result = "{},";

            result += "{" + aHeroDBData.ToString() + "},";
            result += "{" + aChangeEquipItemData.ToString() + "},";
            result += nCostMoney.ToString("x").ToString() + ",";
            result += cEquipType.ToString("x").ToString() + ",";
            // The flag is printed as "1," or "0," instead of bool's own "True" or "False" text.
            result += (bKeepBuff ? "1," : "0,");

            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;

            // A leading brace marks the wrapped base header written by DefaultToString. Input
            // without it is read as the fields alone, starting with the hero record.
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) return false;

                int temp = p.IndexOf("},");
                if (temp >= 0) p = p.Substring(temp + 2);
            }

            // Each nested record is parsed as its own type and assigned through out, so a failure
            // here returns before the scalar fields are touched.
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out aHeroDBData)) return false;
            if (!ParseProtocol<DB_ITEM_DATA>(ref p, out aChangeEquipItemData)) return false;
            if (!ParseInt(ref p, ref nCostMoney)) return false;
            if (!ParseByte(ref p, ref cEquipType)) return false;
            if (!ParseBool(ref p, ref bKeepBuff)) return false;

            return true;
        }
    }
}
