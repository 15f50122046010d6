/*
 * Carries one friend entry between game client and server: the friend's DB record and hero record,
 * name, message, last-login time, level and total points. DefaultPack and DefaultUnpack handle the
 * binary form, where PackMembers and UnpackMembers must write and read the same fields in the same
 * order, after the base class's members. DefaultToString and DefaultParse are the matching text
 * pair: base members in braces, then each field followed by a comma, with numbers in lowercase
 * hex.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class CLIENT_FRIEND_DATA : ProtocolBase
    {
        public CLIENT_FRIEND_DATA()
        {
            // Setting ID here means a new instance already carries the right identifier when
            // DefaultPack writes it.
            ID = ProtocolID.CLIENT_FRIEND_DATA;
        }
        
        /// <summary>
        /// Bits of dbFriendData.uFlag beside DB_FRIEND_DATA.PUSH (1) and BEPUSH (2): a special
        /// friend, listed after the others in the friend window.
        /// </summary>
        public enum CLIENT_FRIEND_DATA_FLAG : uint
        {
            SPECIAL = 4,
        }

        /// <summary>
        /// Both nested records start as new objects so an untouched instance can still be packed or
        /// printed; unpacking and parsing reassign these fields.
        /// </summary>
        public DB_FRIEND_DATA dbFriendData = new DB_FRIEND_DATA();
        public DB_HERO_DATA friendDbHeroData = new DB_HERO_DATA();
        public string pFriendName = string.Empty;
        public string pMsg = string.Empty;
        public long lLastLoginTime;
        public int nFriendLevel;
        public int nFriendTotalPoint;

        //重载基类的 DefaultPack 使用默认的协议包完成对数据对象的封包。
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            //封装协议正文体
            if (packID)
            {
                // The ID is written first as an unsigned 32-bit value only when packID is true, so
                // the reader must call DefaultUnpack with the same flag value to stay aligned.
                p.PackU32((UInt32)ID);
            }

            PackMembers(ref p);

            //设置数据对象的数据成员
            Data = p.GetBuffer();
        }

        //使用分包器序列化协议成员。
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base members come before this class's fields, and UnpackMembers reads in exactly
            // this order; adding or moving a field means the same change there and in the text
            // pair.
            base.PackMembers(ref packer);

            packer.PackProtocolBase(dbFriendData, false);
            packer.PackProtocolBase(friendDbHeroData, false);

            packer.Pack_string(pFriendName);
            packer.Pack_string(pMsg);

            packer.Pack_int64(lLastLoginTime);
            packer.Pack_int32(nFriendLevel);
            packer.Pack_int32(nFriendTotalPoint);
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

            // UnpackedIndex keeps how far the unpacker read, marking where this protocol's bytes
            // end within UnpackData.
            UnpackedIndex = p.Index;
        }

        //使用协议解包器反序列化协议成员。
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            dbFriendData = Unpacker.GetProtocolBase<DB_FRIEND_DATA>(false);
            friendDbHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);

            pFriendName = Unpacker.Get_string();
            pMsg = Unpacker.Get_string();
            lLastLoginTime = Unpacker.Get_int64();
            nFriendLevel = Unpacker.Get_int32();
            nFriendTotalPoint = Unpacker.Get_int32();
        }

        //重载默认的ToString函数。将数据对象转为字符串。
        public override string DefaultToString()
        {
            //协议字符串添加协议官范围的组合字符串
            string result = base.DefaultToString();
            // An empty base still yields "{},", so text produced here opens with the brace
            // DefaultParse checks for.
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }

            //协议字符串添加协议自身的数据成员域内容。
            result += "{" + dbFriendData.ToString() + "},";
            result += "{" + friendDbHeroData.ToString() + "},";
            // Strings go in unquoted and unescaped; a null string adds nothing before its comma.
            result += pFriendName + ",";

            result += pMsg + ",";

            // Numbers use lowercase hex: nFriendLevel 26 becomes "1a," and -1 becomes "ffffffff,".
            result += lLastLoginTime.ToString("x") + ",";
            result += nFriendLevel.ToString("x") + ",";
            result += nFriendTotalPoint.ToString("x") + ",";
            return result;
        }

        //重载默认的解析方法。
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field unchanged.
            if (p == string.Empty)
                return true;

            //先判断协议的数据域是否有组合类成员，如果有，则需要先解析父类成员。然后移除报文头以待接下来的协议成员解析。
            if (p[0] == '{')
            {
                // Trace: for "{},1a,..." the brace is dropped and the base parses the rest; if
                // "},1a,..." remains, IndexOf finds "}," at 0 and p becomes "1a,...". If no "},"
                // is found, p stays as the base left it.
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


            // Each helper consumes one field from the front of p in the order DefaultToString
            // wrote them; the first failure returns false and later fields keep their old values.
            if (ParseProtocol(ref p, out this.dbFriendData) == false)
            {
                return false;
            }
            if (ParseProtocol(ref p, out this.friendDbHeroData) == false)
            {
                return false;
            }
            if (ParseString(ref p, ref this.pFriendName) == false)
            {
                return false;
            }

            if (ParseString(ref p, ref this.pMsg) == false)
            {
                return false;
            }
            if (ParseLong(ref p, ref this.lLastLoginTime) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.nFriendLevel) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.nFriendTotalPoint) == false)
            {
                return false;
            }

            return true;
        }
    }
}
