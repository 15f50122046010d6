/*
 * Defines DB_SPDRAW_CARD_DATA, which holds an account id, a schedule id and two arrays of
 * HeroStatus, and HeroStatus itself, which holds a hero id and two int values. Both classes use
 * the same protocol pattern: DefaultPack optionally writes the 32-bit protocol ID and then the
 * members, and DefaultUnpack reads them back and records UnpackedIndex. The outer class packs its
 * arrays with PackArray and reads them with GetArray_ProtocolBase<HeroStatus>, so each element
 * goes through HeroStatus's own member methods. The text form nests each HeroStatus inside the
 * outer array text through ArrayToString and ParseArray.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// B<->B协议类
    /// 前缀描述：DB
    /// 模块思路：特殊卡池数据库结构体
    /// 
    /// 类名：DB_SPDRAW_CARD_DATA
    /// 功能：特殊卡池数据库结构体
    /// 引用类：
    ///     HeroStatus                  英雄状态
    /// </summary>
    public class DB_SPDRAW_CARD_DATA : ProtocolBase
    {
        public long         lAccID; //Account ID
        public long         scheduleID; //排程ID
        /// <summary>
        /// Both arrays start empty, so an instance packs two empty lists until they are filled.
        /// </summary>
        public HeroStatus[] nDrawTimes = new HeroStatus[0];                 //玩家武将抽取次数
        public HeroStatus[] nBaseLastTimes = new HeroStatus[0];             //玩家武将基准次数

        public DB_SPDRAW_CARD_DATA() : base()
        {
            // ID
            ID = ProtocolID.DB_SPDRAW_CARD_DATA;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
            {
                // 协议ID
                p.PackU32((uint)ID);
            }

            // 成员结构体序列化
            PackMembers(ref p);

            // 赋值数据
            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // 序列化

            packer.Pack_int64( lAccID );
            // The two 64-bit ids come first, giving a 16-byte fixed part after the base members;
            // the variable-length arrays follow.
            packer.Pack_int64( scheduleID );


            // 装包变长数组(结构体子类型序列化)
            packer.PackArray(nDrawTimes);
            // nDrawTimes is written before nBaseLastTimes. UnpackMembers reads them in the same
            // order, so swapping them on one side alone would exchange their contents.
            packer.PackArray(nBaseLastTimes);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // 拆包
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
 
            // 反解ID
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }
   
            // 成员结构体反序列化,传递UnpackedIndex
            UnpackMembers(ref u);

            // 记录反序列化偏移
            UnpackedIndex = u.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // 执行拆包操作

            lAccID = Unpacker.Get_int64(); 
            scheduleID = Unpacker.Get_int64(); 

            // 拆包数组
            nDrawTimes = Unpacker.GetArray_ProtocolBase<HeroStatus>();
            // Replaces the array with a new one built from the bytes, so references to the old
            // array held elsewhere are not updated.
            nBaseLastTimes = Unpacker.GetArray_ProtocolBase<HeroStatus>();
  
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != string.Empty)
            {
                str = '{' + str + "},";
            }
            else
            {
                str = "{}" + ",";
            }

            str += lAccID.ToString("x") + ",";
            str += scheduleID.ToString("x") + ",";
         
            // Each array is followed by a comma like the scalar fields, so the two array texts
            // stay in order.
            str += ArrayToString(nDrawTimes) + ",";
            str += ArrayToString(nBaseLastTimes) + ",";

            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;

            // 成员结构体解析
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false)
                    return false;

                int indexFind = p.IndexOf("},");
                if(indexFind >= 0)
                {
                    p = p.Substring(indexFind + 2);
                }
            }

            if(ParseLong(ref p, ref lAccID) == false)
                return false;
            if(ParseLong(ref p, ref scheduleID) == false)
                return false;

            //解析数组
            if(ParseArray(ref p, out nDrawTimes) == false)
                return false;
            // Fields before a failing array keep the values already parsed, and nBaseLastTimes
            // keeps its old value if nDrawTimes fails.
            if(ParseArray(ref p, out nBaseLastTimes) == false)
                return false;

            return true;
        }

    }

    /// <summary>
    /// B<->B协议类
    /// 前缀描述：无
    /// 模块思路：英雄状态
    /// 
    /// 类名：HeroStatus
    /// 功能：英雄状态
    /// 引用类：无
    /// </summary>
    public class HeroStatus : ProtocolBase
    {
        /// <summary>
        /// Each HeroStatus body is 4 + 4 + 4 = 12 bytes after its base members: uHeroID,
        /// nLastTimes, nIndex.
        /// </summary>
        public uint uHeroID;
        public int  nLastTimes;
        public int  nIndex;

        public HeroStatus() : base()
        {
            // ID
            ID = ProtocolID.HeroStatus;
        }

        /// <summary>
        /// Fills the three values, and ID through the parameterless constructor.
        /// </summary>
        public HeroStatus(uint t_heroID, int t_lastTimes, int t_Index) : this()
        {
            // Runs after this() has set ID, so an instance built this way packs with the right
            // protocol ID.
            uHeroID = t_heroID;
            nLastTimes = t_lastTimes;
            nIndex = t_Index;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
            {
                // 协议ID
                p.PackU32((uint)ID);
            }

            // 成员结构体序列化
            PackMembers(ref p);

            // 赋值数据
            Data = p.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // 序列化

            packer.Pack_uint32( uHeroID );
            packer.Pack_int32( nLastTimes );
            // This order must match UnpackMembers and DefaultParse; reading nIndex before
            // nLastTimes would swap the two values.
            packer.Pack_int32( nIndex );
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // 拆包
            BinaryUnpacker u = new BinaryUnpacker(UnpackData);
 
            // 反解ID
            if (unpackID)
            {
                ID = (ProtocolID)u.GetU32();
            }
   
            // 成员结构体反序列化,传递UnpackedIndex
            UnpackMembers(ref u);

            // 记录反序列化偏移
            UnpackedIndex = u.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // 执行拆包操作

            uHeroID = Unpacker.Get_uint32(); 
            nLastTimes = Unpacker.Get_int32(); 
            nIndex = Unpacker.Get_int32(); 
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if(str != string.Empty)
            {
                str = '{' + str + "},";
            }
            else
            {
                str = "{}" + ",";
            }

            str += uHeroID.ToString("x") + ",";
            str += nLastTimes.ToString("x") + ",";
            // An int goes through ToString("x") as its two's complement, so HeroStatus(5, -1, 0)
            // gives "5,ffffffff,0,".
            str += nIndex.ToString("x") + ",";

            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;

            // 成员结构体解析
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false)
                    return false;

                int indexFind = p.IndexOf("},");
                if(indexFind >= 0)
                {
                    p = p.Substring(indexFind + 2);
                }
            }

            if(ParseUInt(ref p, ref uHeroID) == false)
                return false;
            if(ParseInt(ref p, ref nLastTimes) == false)
                return false;
            // Three values are parsed in the packed order, and text after nIndex is left in p.
            if(ParseInt(ref p, ref nIndex) == false)
                return false;

            return true;
        }

    }
}
