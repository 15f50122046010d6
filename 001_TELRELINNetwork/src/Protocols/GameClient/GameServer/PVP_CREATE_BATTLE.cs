/*
 * Describes how to start a PvP battle: tech id lists for both sides, both sides' hero arrays,
 * seven buff id arrays and a seed. PackMembers sends each array whole and UnpackMembers reads them
 * back in the same order; DefaultToString and DefaultParse follow that order in text, with each
 * array rendered as one item. DefaultPack and DefaultUnpack wrap the binary pair, adding the
 * protocol ID when asked.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class PVP_CREATE_BATTLE:ProtocolBase
    {
        public PVP_CREATE_BATTLE()
        {
            ID = ProtocolID.PVP_CREATE_BATTLE;
        }
        /// <summary>
        /// Declared first but packed, unpacked, printed and parsed last; the wire order comes from
        /// the methods, not from declaration order.
        /// </summary>
        public int nSeed;
        /// <summary>
        /// Each array starts empty rather than null so a fresh instance can be packed and printed.
        /// </summary>
        public uint[] uPlayerTechDataIDs = new uint[0];
        public uint[] uDefenderTechDataIDs = new uint[0];
        public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[0];
        public DB_HERO_DATA[] cDefenderHeros = new DB_HERO_DATA[0];
        public uint[] dRBuff = new uint[0];
        public uint[] dGBuff = new uint[0];
        public uint[] dBBuff = new uint[0];
        public uint[] dChinaBuff = new uint[0];
        public uint[] dIndiaBuff = new uint[0];
        public uint[] dJapanBuff = new uint[0];
        public uint[] dOtherBuff = new uint[0];

        //重载基类的 DefaultPack 使用默认的协议包完成对数据对象的封包。
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            //封装协议正文体
            if (packID)
            {
                // Only with packID true is the 32-bit ID put in front; DefaultUnpack must be
                // called with the matching flag.
                p.PackU32((UInt32)ID);
            }

            PackMembers(ref p);

            //设置数据对象的数据成员
            Data = p.GetBuffer();
        }

        //使用分包器序列化协议成员。
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // Order: base members, player tech ids, defender tech ids, player heroes, defender
            // heroes, the seven buff arrays, then nSeed; UnpackMembers must read in exactly this
            // order.
            packer.PackArray(this.uPlayerTechDataIDs);
            packer.PackArray(this.uDefenderTechDataIDs);
            packer.PackArray(this.cPlayerHeros);
            packer.PackArray(this.cDefenderHeros);
            packer.PackArray(this.dRBuff);
            packer.PackArray(this.dGBuff);
            packer.PackArray(this.dBBuff);
            packer.PackArray(this.dChinaBuff);
            packer.PackArray(this.dIndiaBuff);
            packer.PackArray(this.dJapanBuff);
            packer.PackArray(this.dOtherBuff);
            // The seed is the final 32-bit value, so reading it correctly depends on every array
            // before it being consumed in full.
            packer.Pack_int32(this.nSeed);
        }

        //重载基类的 DefaultUnpack 实现协议成员的默认解包算法。
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker p = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)p.GetU32();
            }

            UnpackMembers(ref p);

            // UnpackedIndex keeps where reading stopped within UnpackData.
            UnpackedIndex = p.Index;
        }

        //使用协议解包器反序列化协议成员。
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // uint arrays use GetArray_uint32 and hero arrays GetArray_ProtocolBase<DB_HERO_DATA>;
            // each getter must match the element type PackArray wrote at that position.
            this.uPlayerTechDataIDs = Unpacker.GetArray_uint32();
            this.uDefenderTechDataIDs = Unpacker.GetArray_uint32();
            this.cPlayerHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            this.cDefenderHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            this.dRBuff = Unpacker.GetArray_uint32();
            this.dGBuff = Unpacker.GetArray_uint32();
            this.dBBuff = Unpacker.GetArray_uint32();
            this.dChinaBuff = Unpacker.GetArray_uint32();
            this.dIndiaBuff = Unpacker.GetArray_uint32();
            this.dJapanBuff = Unpacker.GetArray_uint32();
            this.dOtherBuff = Unpacker.GetArray_uint32();
            this.nSeed = Unpacker.Get_int32();
        }

        //重载默认的ToString函数。将数据对象转为字符串。
        public override string DefaultToString()
        {
            //协议字符串添加协议官范围的组合字符串
            string result = base.DefaultToString();
            // An empty base still gives "{}," so text made here opens with the brace DefaultParse
            // expects.
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }

            //协议字符串添加协议自身的数据成员域内容。
            result += ArrayToString(this.uPlayerTechDataIDs) + ",";
            // Each array becomes one comma-terminated item through ArrayToString.
            result += ArrayToString(this.uDefenderTechDataIDs) + ",";
            result += ArrayToString(this.cPlayerHeros) + ",";
            result += ArrayToString(this.cDefenderHeros) + ",";
            result += ArrayToString(this.dRBuff) + ",";
            result += ArrayToString(this.dGBuff) + ",";
            result += ArrayToString(this.dBBuff) + ",";
            result += ArrayToString(this.dChinaBuff) + ",";
            result += ArrayToString(this.dIndiaBuff) + ",";
            result += ArrayToString(this.dJapanBuff) + ",";
            result += ArrayToString(this.dOtherBuff) + ",";
            // The seed is lowercase hex: 1000 becomes "3e8," and a negative seed such as -2
            // becomes "fffffffe,".
            result += nSeed.ToString("x") + ",";
            return result;
        }

        //重载默认的解析方法。
        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true and leaves all arrays and the seed unchanged.
            if (p == string.Empty)
                return true;

            //先判断协议的数据域是否有组合类成员，如果有，则需要先解析父类成员。然后移除报文头以待接下来的协议成员解析。
            if (p[0] == '{')
            {
                // After the brace the base is parsed, then p is cut just past the first "},"
                // found; with none, p stays as the base left it.
                p = p.Substring(1);

                //如果装载协议组合成员错误，则装载协议失败。
                if (base.DefaultParse(ref p) == false)
                {
                    return false;
                }

                //搜寻组合类型成员正文的结束位置
                int memberEndIndex = p.IndexOf("},");
                //Member右侧如果等于-1，则报文错误。
                if (memberEndIndex >= 0)
                {
                    //移除报文尾以待接下来的协议成员解析
                    p = p.Substring(memberEndIndex + 2);
                }
            }


            // The same ParseArray call serves both uint and DB_HERO_DATA fields through the out
            // parameter's type; the order matches DefaultToString and the first failure returns
            // false.
            if (ParseArray(ref p, out this.uPlayerTechDataIDs) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.uDefenderTechDataIDs) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.cPlayerHeros) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.cDefenderHeros) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.dRBuff) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.dGBuff) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.dBBuff) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.dChinaBuff) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.dIndiaBuff) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.dJapanBuff) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.dOtherBuff) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.nSeed) == false)
            {
                return false;
            }

            // Reaching here means all twelve fields parsed in order.
            return true;
        }
    }
}
