/*
 * Carries a player's PvP battle state: id, rank and points, a count byte, an array of hero
 * records, two cooldown times, main hero id, name and level strings, history rank, a buy value, a
 * uint flag and a reward. PackMembers and UnpackMembers define the binary layout and must keep the
 * same order, as must DefaultToString and DefaultParse for the comma-separated hex text form.
 * DefaultPack and DefaultUnpack wrap the binary pair, and Clone builds a new instance from the
 * fields declared here.
 */
using System;
using System.Linq;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class PVP_BATTLE_DATA : ProtocolBase
    {
        public PVP_BATTLE_DATA()
        {
            ID = ProtocolID.PVP_BATTLE_DATA;
        }
        
        public long laid;
        public int iRank;
        public int iPvPPoint;
        /// <summary>
        /// A single byte on the wire, so its range is 0 to 255; in text 200 is written as "c8".
        /// </summary>
        public byte bPvPCount;
        /// <summary>
        /// Starts as an empty array rather than null, so Clone's ToArray call and the array helpers
        /// have an array to work on in a fresh instance.
        /// </summary>
        public DB_HERO_DATA[] cHeroDatas = new DB_HERO_DATA[0];
        public long lChangeTeamCDTime;
        public long lPvPCDTime;
        public uint uMainHeroID;
        public string sNameString = string.Empty;
        public string sLevelString = string.Empty;
        public int iHistoryRank;
        public int iCanBuy;
        /// <summary>
        /// Packed as an unsigned 32-bit value and printed in hex like the other numeric fields.
        /// </summary>
        public uint bFackFlag;
        public int iPvPReward;

        //重载基类的 DefaultPack 使用默认的协议包完成对数据对象的封包。
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            //封装协议正文体
            if (packID)
            {
                // Only with packID true is the 32-bit ID put first; the reader must call
                // DefaultUnpack with the same flag.
                p.PackU32((UInt32)ID);
            }

            PackMembers(ref p);

            //设置数据对象的数据成员
            Data = p.GetBuffer();
        }

        //使用分包器序列化协议成员。
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Layout: base members, then laid, iRank, iPvPPoint, bPvPCount, the hero array and the
            // rest in declaration order; UnpackMembers mirrors this exactly, so a change here
            // needs the same change there.
            base.PackMembers(ref packer);

            packer.Pack_int64(laid);
            packer.Pack_int32(iRank);
            packer.Pack_int32(iPvPPoint);
            packer.Pack_byte(bPvPCount);
            // The hero array is written with PackArray and read back with
            // GetArray_ProtocolBase<DB_HERO_DATA>; the two calls must stay paired at the same
            // position.
            packer.PackArray(cHeroDatas);
            packer.Pack_int64(lChangeTeamCDTime);
            packer.Pack_int64(lPvPCDTime);
            packer.Pack_uint32(uMainHeroID);
            packer.Pack_string(sNameString);
            packer.Pack_string(sLevelString);
            packer.Pack_int32(iHistoryRank);
            packer.Pack_int32(iCanBuy);
            packer.Pack_uint32(bFackFlag);
            packer.Pack_int32(iPvPReward);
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

            // UnpackedIndex keeps the unpacker's final position within UnpackData.
            UnpackedIndex = p.Index;
        }

        //使用协议解包器反序列化协议成员。
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.laid = Unpacker.Get_int64();
            this.iRank = Unpacker.Get_int32();
            this.iPvPPoint = Unpacker.Get_int32();
            this.bPvPCount = Unpacker.Get_byte();
            // Replaces cHeroDatas with the array the unpacker returns instead of filling the old
            // one.
            this.cHeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            this.lChangeTeamCDTime = Unpacker.Get_int64();
            this.lPvPCDTime = Unpacker.Get_int64();
            this.uMainHeroID = Unpacker.Get_uint32();
            this.sNameString = Unpacker.Get_string();
            this.sLevelString = Unpacker.Get_string();
            this.iHistoryRank = Unpacker.Get_int32();
            this.iCanBuy = Unpacker.Get_int32();
            this.bFackFlag = Unpacker.Get_uint32();
            this.iPvPReward = Unpacker.Get_int32();
        }

        //重载默认的ToString函数。将数据对象转为字符串。
        public override string DefaultToString()
        {
            //协议字符串添加协议官范围的组合字符串
            string result = base.DefaultToString();
            // An empty base still produces "{}," so DefaultParse sees a leading brace in text made
            // here.
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }

            //协议字符串添加协议自身的数据成员域内容。
             result += laid.ToString("x") + ",";
            result += iRank.ToString("x") + ",";
            result += iPvPPoint.ToString("x") + ",";
            result += bPvPCount.ToString("x") + ",";
            // The whole hero array is rendered by ArrayToString as one comma-terminated item and
            // read back by ParseArray.
            result += ArrayToString(cHeroDatas) + ",";
            result += lChangeTeamCDTime.ToString("x") + ",";
            result += lPvPCDTime.ToString("x") + ",";
            // Unsigned and 64-bit values are hex too: uMainHeroID 4096 becomes "1000,".
            result += uMainHeroID.ToString("x") + ",";

            result += sNameString + ",";

            result += sLevelString + ",";

            result += iHistoryRank.ToString("x") + ",";
            result += iCanBuy.ToString("x") + ",";
            result += bFackFlag.ToString("x") + ",";
            result += iPvPReward.ToString("x") + ",";
            return result;
        }

        //重载默认的解析方法。
        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success and changes nothing.
            if (p == string.Empty)
                return true;

            //先判断协议的数据域是否有组合类成员，如果有，则需要先解析父类成员。然后移除报文头以待接下来的协议成员解析。
            if (p[0] == '{')
            {
                // The base is parsed after the brace, then p is cut just past the first "},"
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


            // Fields are consumed in DefaultToString order; the first false result ends the parse
            // and later fields keep their old values.
            if (ParseLong(ref p, ref this.laid) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iRank) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iPvPPoint) == false)
            {
                return false;
            }
            // ParseByte reads back the one-byte count that DefaultToString wrote in hex.
            if (ParseByte(ref p, ref this.bPvPCount) == false)
            {
                return false;
            }
            if (ParseArray(ref p, out this.cHeroDatas) == false)
            {
                return false;
            }
            if (ParseLong(ref p, ref this.lChangeTeamCDTime) == false)
            {
                return false;
            }
            if (ParseLong(ref p, ref this.lPvPCDTime) == false)
            {
                return false;
            }
            if (ParseUInt(ref p, ref this.uMainHeroID) == false)
            {
                return false;
            }
            if (ParseString(ref p, ref this.sNameString) == false)
            {
                return false;
            }

            if (ParseString(ref p, ref this.sLevelString) == false)
            {
                return false;
            }

            if (ParseInt(ref p, ref this.iHistoryRank) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iCanBuy) == false)
            {
                return false;
            }
            if (ParseUInt(ref p, ref this.bFackFlag) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iPvPReward) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies each field declared in this class into a new instance whose ID comes from its
        /// constructor. ToArray gives the clone its own array, so replacing or reordering slots
        /// there leaves this object's array as it was; string ToString returns the same immutable
        /// instance.
        /// </summary>
        public PVP_BATTLE_DATA Clone()
        {
            return new PVP_BATTLE_DATA
            {
                laid = this.laid,
                iRank = this.iRank,
                iPvPPoint = this.iPvPPoint,
                bPvPCount = this.bPvPCount,
                cHeroDatas = this.cHeroDatas.ToArray(),
                lChangeTeamCDTime = this.lChangeTeamCDTime,
                lPvPCDTime = this.lPvPCDTime,
                uMainHeroID = this.uMainHeroID,
                sNameString = this.sNameString.ToString(),
                sLevelString = this.sLevelString.ToString(),
                iHistoryRank = this.iHistoryRank,
                iCanBuy = this.iCanBuy,
                bFackFlag = this.bFackFlag,
                iPvPReward = this.iPvPReward,
            };
        }
    }
}
