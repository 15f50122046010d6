/*
 * Converts the server's answer to an equip request between its binary wire form and
 * comma-separated text. The answer holds three nested records followed by an equip type byte and a
 * result byte. Each of the four conversion methods handles the fields in that same order after the
 * base header. The nested Result enum lists byte codes 1 to 8.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    ///  M2C_EquipItem.cs
    ///  回应装备道具功能协议
    /// </summary>
    //GameServer -> Client
    public class M2C_EquipItem : ProtocolBase
    {
        /// <summary>
        /// All three nested messages are packed inline and start empty, so a reply packs and
        /// prints before they are set or unpacked.
        /// </summary>
        public M2C_AccResData accResData = new M2C_AccResData();                // 账户资源信息
        public M2C_PointsData pointsData = new M2C_PointsData();                // 扣费
        public DB_HERO_DATA aHeroDBData = new DB_HERO_DATA();                   // 英雄的相关信息
        public byte cEquipType;                                                 // 装备类型
        public byte cResult;                                                    // 返回操作结果

        /// <summary>
        /// Only the values up to SUCCESS are numbered explicitly, so NO_MONEY_CAN_PAY is 6,
        /// NO_POINT_CAN_PAY_TO_KEEP_BUFF is 7 and SHOP_NOT_FOUND is 8. Inserting a member before
        /// them shifts those codes.
        /// </summary>
        public enum Result : byte
        {
            ITEM_ERROR = 1,                         // 装备道具类型不支持
            HERO_ERROR = 2,                         // 英雄类型及DB信息不匹配
            ITEM_ATTRIB = 3,                        // 装备道具属性不对，比如一个武器被放在第三个装备栏
            ITEM_RANK = 4,                          // 英雄等级不够，无法装备道具
            SUCCESS = 5,            // 成功
            NO_MONEY_CAN_PAY,       // 没钱
            NO_POINT_CAN_PAY_TO_KEEP_BUFF,	// 钻石不够Buff
            SHOP_NOT_FOUND,     // 未找到商店道具
        };

        public M2C_EquipItem()
        {
            ID = ProtocolID.M2C_EquipItem;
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
            // The three records go out before the two bytes, so the receiver must unpack them in
            // the same order to reach cEquipType and cResult.
            packer.PackProtocolBase(accResData);
            packer.PackProtocolBase(pointsData);
            packer.PackProtocolBase(aHeroDBData);
            packer.Pack_byte(cEquipType);
            packer.Pack_byte(cResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            // unpackID must match the packID used by the sender, or the first nested record is
            // read from the ID bytes.
            if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Unpacking replaces the starting instances with whatever GetProtocolBase returns, so
            // references taken to the old objects no longer point at this message's fields.
            accResData = Unpacker.GetProtocolBase<M2C_AccResData>();
            pointsData = Unpacker.GetProtocolBase<M2C_PointsData>();
            aHeroDBData = Unpacker.GetProtocolBase<DB_HERO_DATA>();
            cEquipType = Unpacker.Get_byte();
            cResult = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            // 包裹上行协议头
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";
            else result = "{},";

            result += "{" + accResData.ToString() + "},";
            result += "{" + pointsData.ToString() + "},";
            result += "{" + aHeroDBData.ToString() + "},";

            result += cEquipType.ToString("x").ToString() + ",";
            result += cResult.ToString("x").ToString() + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds and keeps the nested records created by the field initializers
            // in place.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) return false;

                int temp = p.IndexOf("},");
                if (temp >= 0) p = p.Substring(temp + 2);
            }

            // The nested records are parsed first, in print order, which leaves the two bytes
            // last; a failure in any record returns false before cEquipType is read.
            if (!ParseProtocol<M2C_AccResData>(ref p, out accResData)) return false;
            if (!ParseProtocol<M2C_PointsData>(ref p, out pointsData)) return false;
            if (!ParseProtocol<DB_HERO_DATA>(ref p, out aHeroDBData)) return false;
            if (!ParseByte(ref p, ref cEquipType)) return false;
            if (!ParseByte(ref p, ref cResult)) return false;

            return true;
        }
    }
}
