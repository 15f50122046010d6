/*
 * Carries PvE state between client and server: an id, a friend hero string, the defender's name
 * and four defender hero records, then six counters for wave, chest, resets, points, rank base and
 * bonus. The binary pair (PackMembers and UnpackMembers) and the text pair (DefaultToString and
 * DefaultParse) each list the fields in one fixed order that the other side of the pair must
 * mirror. DefaultPack and DefaultUnpack wrap the binary pair, optionally putting the protocol ID
 * in front and recording where unpacking stopped.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class PVE_DATA : ProtocolBase
    {
        public PVE_DATA()
        {
            // Setting ID in the constructor lets DefaultPack write the right identifier without
            // further setup.
            ID = ProtocolID.PVE_DATA;
        }
        
        public long laid;
        /// <summary>
        /// cFriendHeroData is a plain string both on the wire and in text, not a nested record like
        /// the defender fields.
        /// </summary>
        public string cFriendHeroData = string.Empty;
        public string sDefenderName = string.Empty;
        /// <summary>
        /// The four defender records are separate fields, always written, read, printed and parsed
        /// in the order FU, FD, BU, BD.
        /// </summary>
        public DB_HERO_DATA cDefenderHeroFU = new DB_HERO_DATA();
        public DB_HERO_DATA cDefenderHeroFD = new DB_HERO_DATA();
        public DB_HERO_DATA cDefenderHeroBU = new DB_HERO_DATA();
        public DB_HERO_DATA cDefenderHeroBD = new DB_HERO_DATA();
        /// <summary>
        /// The six int fields travel last, in declaration order, as 32-bit values.
        /// </summary>
        public int iWave;
        public int iChest;
        public int iResetCount;
        public int iPvEPoint;
        public int iRankBase;
        public int iBonus;

        //重载基类的 DefaultPack 使用默认的协议包完成对数据对象的封包。
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            //封装协议正文体
            if (packID)
            {
                // Only with packID true does the 32-bit ID lead the buffer; DefaultUnpack must get
                // the matching unpackID flag, or every later field is read from the wrong offset.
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

            // Field order here is the wire format: laid first, then the two strings, the four
            // records and the six ints; UnpackMembers reads in exactly this sequence.
            packer.Pack_int64(laid);
            packer.Pack_string(cFriendHeroData);

            packer.Pack_string(sDefenderName);
            // The false flag passed here must match the false passed to GetProtocolBase when
            // reading, or the two streams fall out of step.
            packer.PackProtocolBase(cDefenderHeroFU, false);
            packer.PackProtocolBase(cDefenderHeroFD, false);
            packer.PackProtocolBase(cDefenderHeroBU, false);
            packer.PackProtocolBase(cDefenderHeroBD, false);
            packer.Pack_int32(iWave);
            packer.Pack_int32(iChest);
            packer.Pack_int32(iResetCount);
            packer.Pack_int32(iPvEPoint);
            packer.Pack_int32(iRankBase);
            packer.Pack_int32(iBonus);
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

            // UnpackedIndex records the unpacker's final position, so a caller can find any bytes
            // that follow this protocol in UnpackData.
            UnpackedIndex = p.Index;
        }

        //使用协议解包器反序列化协议成员。
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.laid = Unpacker.Get_int64();
            this.cFriendHeroData = Unpacker.Get_string();

            this.sDefenderName = Unpacker.Get_string();
            // Reads the four records in the same FU, FD, BU, BD order they were packed; swapping
            // two lines here would swap defenders without any error.
            this.cDefenderHeroFU = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            this.cDefenderHeroFD = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            this.cDefenderHeroBU = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            this.cDefenderHeroBD = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            this.iWave = Unpacker.Get_int32();
            this.iChest = Unpacker.Get_int32();
            this.iResetCount = Unpacker.Get_int32();
            this.iPvEPoint = Unpacker.Get_int32();
            this.iRankBase = Unpacker.Get_int32();
            this.iBonus = Unpacker.Get_int32();
        }

        //重载默认的ToString函数。将数据对象转为字符串。
        public override string DefaultToString()
        {
            //协议字符串添加协议官范围的组合字符串
            string result = base.DefaultToString();
            // Base text is wrapped as "{...},", and an empty base still gives "{}," so text made
            // here starts with the brace DefaultParse looks for.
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

            // Both strings are added unquoted; a null one contributes nothing before the comma.
            result += cFriendHeroData + ",";

            result += sDefenderName + ",";

            // Each nested record is wrapped in braces around its own ToString output.
            result += "{" + cDefenderHeroFU.ToString() + "},";
            result += "{" + cDefenderHeroFD.ToString() + "},";
            result += "{" + cDefenderHeroBU.ToString() + "},";
            result += "{" + cDefenderHeroBD.ToString() + "},";
            // Counters are lowercase hex: iWave 10 becomes "a," and iBonus 255 becomes "ff,".
            result += iWave.ToString("x") + ",";
            result += iChest.ToString("x") + ",";
            result += iResetCount.ToString("x") + ",";
            result += iPvEPoint.ToString("x") + ",";
            result += iRankBase.ToString("x") + ",";
            result += iBonus.ToString("x") + ",";
            return result;
        }

        //重载默认的解析方法。
        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true with all fields left as they were.
            if (p == string.Empty)
                return true;

            //先判断协议的数据域是否有组合类成员，如果有，则需要先解析父类成员。然后移除报文头以待接下来的协议成员解析。
            if (p[0] == '{')
            {
                // After dropping the brace and parsing the base, p is cut just past the first "},"
                // found; if there is none, p is left as the base returned it.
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


            // Parsing follows the same field order as DefaultToString; any helper returning false
            // stops the parse at once, leaving later fields untouched.
            if (ParseLong(ref p, ref this.laid) == false)
            {
                return false;
            }
            if (ParseString(ref p, ref this.cFriendHeroData) == false)
            {
                return false;
            }

            if (ParseString(ref p, ref this.sDefenderName) == false)
            {
                return false;
            }
            // ParseProtocol assigns each defender record through an out parameter rather than
            // filling the existing object.
            if (ParseProtocol(ref p, out this.cDefenderHeroFU) == false)
            {
                return false;
            }
            if (ParseProtocol(ref p, out this.cDefenderHeroFD) == false)
            {
                return false;
            }
            if (ParseProtocol(ref p, out this.cDefenderHeroBU) == false)
            {
                return false;
            }
            if (ParseProtocol(ref p, out this.cDefenderHeroBD) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iWave) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iChest) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iResetCount) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iPvEPoint) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iRankBase) == false)
            {
                return false;
            }
            if (ParseInt(ref p, ref this.iBonus) == false)
            {
                return false;
            }
            return true;
        }
    }
}
