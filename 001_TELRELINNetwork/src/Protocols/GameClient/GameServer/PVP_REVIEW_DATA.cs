/*
 * Carries one PvP battle review entry: challenger and defender ids, a ranking, a result flag, a
 * battle string, a time, main hero id, name and level strings, and a uint flag. PackMembers and
 * UnpackMembers fix the binary order, and DefaultToString and DefaultParse fix the comma-separated
 * text order, each pair mirroring itself. CloneData copies the declared fields into a new
 * instance.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class PVP_REVIEW_DATA : ProtocolBase
    {
        public PVP_REVIEW_DATA()
        {
            ID = ProtocolID.PVP_REVIEW_DATA;
        }
        
        public long lChallenger;
        public long lDefender;
        public int iRankingInt;
        /// <summary>
        /// Sent as a boolean in binary and as "1" or "0" in text.
        /// </summary>
        public bool bResult;
        /// <summary>
        /// Unlike the other strings it has no initializer, so it is null until set, unpacked or
        /// parsed.
        /// </summary>
        public string pBattle;
        public long lTime;
        public uint uMainHeroID;
        public string sNameString = string.Empty;
        public string sLevelString = string.Empty;
        public uint bFackFlag;

        //重载基类的 DefaultPack 使用默认的协议包完成对数据对象的封包。
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            //封装协议正文体
            if (packID)
            {
                // The ID leads the buffer only when packID is true; DefaultUnpack needs the
                // matching flag to stay aligned.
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

            // Order: base members, both ids, ranking, result, battle string, time, main hero id,
            // name, level, flag; UnpackMembers reads in exactly this order.
            packer.Pack_int64(lChallenger);
            packer.Pack_int64(lDefender);
            packer.Pack_int32(iRankingInt);
            packer.Pack_boolean(bResult);
            packer.Pack_string(pBattle);
            packer.Pack_int64(lTime);
            packer.Pack_uint32(uMainHeroID);
            packer.Pack_string(sNameString);
            packer.Pack_string(sLevelString);
            packer.Pack_uint32(bFackFlag);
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

            this.lChallenger = Unpacker.Get_int64();
            this.lDefender = Unpacker.Get_int64();
            this.iRankingInt = Unpacker.Get_int32();
            this.bResult = Unpacker.Get_boolean();
            this.pBattle = Unpacker.Get_string();
            this.lTime = Unpacker.Get_int64();
            this.uMainHeroID = Unpacker.Get_uint32();
            this.sNameString = Unpacker.Get_string();
            this.sLevelString = Unpacker.Get_string();
            this.bFackFlag = Unpacker.Get_uint32();
        }

        //重载默认的ToString函数。将数据对象转为字符串。
        public override string DefaultToString()
        {
            //协议字符串添加协议官范围的组合字符串
            string result = base.DefaultToString();
            // An empty base still yields "{}," so text made here begins with the brace
            // DefaultParse looks for.
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }

            //协议字符串添加协议自身的数据成员域内容。
            result += lChallenger.ToString("x") + ",";
            // Ids and ints are lowercase hex: a defender id of 255 becomes "ff,".
            result += lDefender.ToString("x") + ",";
            result += iRankingInt.ToString("x") + ",";
            // The result is written as "1," or "0," rather than in hex, and ParseBool reads it
            // back.
            if (bResult)
{
    result += "1,";
}
else
{
    result += "0,";
}
            // A null pBattle adds nothing, so its item is just ","; strings are not quoted.
            result += pBattle + ",";

            result += lTime.ToString("x") + ",";
            result += uMainHeroID.ToString("x") + ",";

            result += sNameString + ",";

            result += sLevelString + ",";

            result += bFackFlag.ToString("x") + ",";
            return result;
        }

        //重载默认的解析方法。
        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true with no field changed.
            if (p == string.Empty)
                return true;

            //先判断协议的数据域是否有组合类成员，如果有，则需要先解析父类成员。然后移除报文头以待接下来的协议成员解析。
            if (p[0] == '{')
            {
                // After the brace the base is parsed, then p is cut past the first "}," found;
                // with none, p stays as the base left it.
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


            // Fields are consumed in DefaultToString order; the first failing helper returns false
            // and later fields keep their prior values.
            if (ParseLong(ref p, ref this.lChallenger) == false)
            {
                return false;
            }
            if (ParseLong(ref p, ref this.lDefender) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iRankingInt) == false)
            {
                return false;
            }
            if (ParseBool(ref p, ref this.bResult) == false)
            {
                return false;
            }
            if (ParseString(ref p, ref this.pBattle) == false)
            {
                return false;
            }

            if (ParseLong(ref p, ref this.lTime) == false)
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

            if (ParseUInt(ref p, ref this.bFackFlag) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a new instance with every field declared here; its ID comes from the constructor.
        /// The strings are shared references, and since .NET strings are immutable, a change to one
        /// object's field does not show in the other.
        /// </summary>
        public PVP_REVIEW_DATA CloneData()
        {
            return new PVP_REVIEW_DATA
            {
                lChallenger = this.lChallenger,
                lDefender = this.lDefender,
                iRankingInt = this.iRankingInt,
                bResult = this.bResult,
                pBattle = this.pBattle,
                lTime = this.lTime,
                uMainHeroID = this.uMainHeroID,
                sNameString = this.sNameString,
                sLevelString = this.sLevelString,
                bFackFlag = this.bFackFlag,
            };
        }
    }
}
