/*
 * Converts a client request, an array of long IDs followed by a one-byte type, between the binary
 * wire form and comma-separated text. The pack, unpack, print and parse methods all use that same
 * field order after the base header. The nested enum lists byte codes 1 to 7.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //Client -> Game Server
    public class C2M_EatHero : ProtocolBase
    {
        public const byte cMaxHeroNum = 10;
        /// <summary>
        /// Has no initializer, so it is null until it is assigned, unpacked or parsed; set it
        /// before packing or printing.
        /// </summary>
        public Int64[] HeroUniqIDs;
        public byte cType;

        /// <summary>
        /// Values 1 and 2 name two ways to pay, while 3 to 7 are failure codes; all of them fit in
        /// the byte that cType carries.
        /// </summary>
        public enum COST_TYPE : byte
        {
            MONEY = 1,     // 使用游戏中金币来购买抽卡
            POINT = 2,
            F_NOT_ENOUGH_MONEY = 3,            // 玩家的游戏中银币不足
            F_NOT_ENOUGH_POINT = 4,            // 玩家点卡不足
            F_UNKNOWN_TYPE = 5,                // 未知agent类型
            F_NO_HERO = 6,              //该英雄不存在
            F_CANT_EAT_HERO = 7,                    //这种英雄不能被吃
        };

        public C2M_EatHero()
        {
            ID = ProtocolID.C2M_EatHero;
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
            packer.PackArray(HeroUniqIDs);
            packer.Pack_byte(cType);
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
            HeroUniqIDs = Unpacker.GetArray_int64();
            cType = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            // 包裹上行协议头
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";
            else result = "{},";

            result += ArrayToString(HeroUniqIDs) + ",";
            // A byte prints as bare hex, so cType 2 appears as "2," and 10 as "a,".
            result += cType.ToString("x").ToString() + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds at once and leaves HeroUniqIDs and cType unchanged.
            if (p == string.Empty) return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p)) return false;

                int temp = p.IndexOf("},");
                if (temp >= 0) p = p.Substring(temp + 2);
            }

            if (!ParseArray(ref p, out HeroUniqIDs)) return false;
            if (!ParseByte(ref p, ref cType)) return false;
            return true;
        }

    }
}
