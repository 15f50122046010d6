/*
 * Carries a casino history reply as an array of DB_CASINO_HISTORY records followed by an int
 * result code. DefaultPack optionally writes the 32-bit protocol ID, then the base members, the
 * array and the result. DefaultUnpack mirrors this and records the end position in UnpackedIndex.
 * The text form writes the array and then the result in hexadecimal, after the braced base part.
 * The nested Result enum gives names to the result codes.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// M<->C协议类
    /// 前缀描述：M2C
    /// 模块思路：竞技场取得历史记录
    /// 
    /// 类名：M2C_CasinoGetHistory
    /// 功能：竞技场取得历史记录
    /// 引用类：
    ///     DB_CASINO_HISTORY           竞技场历史记录数据库结构体
    /// </summary>
    public class M2C_CasinoGetHistory : ProtocolBase
    {
        // 与客户端通信的结果
        public enum Result
        {
            /// <summary>
            /// No values are given explicitly, so SUCCESS is 0, ERROR_DATA 1 and NO_DATA 2.
            /// </summary>
            SUCCESS,    // 成功.
            ERROR_DATA, // 错误的数据(login_id不合法)
            NO_DATA,    // 没有数据.
        }

        /// <summary>
        /// Declared as int rather than Result, so it is packed as a 32-bit value and needs a cast
        /// to compare with Result members.
        /// </summary>
        public int result;
        public DB_CASINO_HISTORY[] aHistoryDatas = new DB_CASINO_HISTORY[0];

        public M2C_CasinoGetHistory() : base()
        {
            // ID
            ID = ProtocolID.M2C_CasinoGetHistory;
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

            packer.PackArray(aHistoryDatas);
            packer.Pack_int32( result );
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

            aHistoryDatas = Unpacker.GetArray_ProtocolBase<DB_CASINO_HISTORY>();
            result = Unpacker.Get_int32(); 
  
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

            str += ArrayToString(aHistoryDatas) + ",";
            // A result of 2 is written as "2,".
            str += result.ToString("x") + ",";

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

            //解析数组
            if(ParseArray(ref p, out aHistoryDatas) == false)
                return false;
            
            // The result is parsed after the array text; if ParseArray fails, result keeps its
            // previous value.
            if(ParseInt(ref p, ref result) == false)
                return false;

            return true;
        }

    }
}
