/*
 * Carries a casino history reply in binary and text form: a login id, an array of
 * DB_CASINO_HISTORY records and an int result. DefaultPack builds a BinaryPacker, may write a
 * 32-bit protocol ID first, calls PackMembers and stores the bytes in Data. DefaultUnpack reads in
 * the same order and records in UnpackedIndex how far it read. Each member method calls the base
 * first, so base fields always come before these. DefaultToString and DefaultParse are the text
 * pair: the base part in braces, then each value followed by a comma, in the binary order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// A<->M协议类
    /// 前缀描述：A2M
    /// 模块思路：竞技场取得历史记录
    /// 
    /// 类名：A2M_CasinoGetHistory
    /// 功能：竞技场取得历史记录
    /// 引用类：
    ///     DB_CASINO_HISTORY           竞技场历史记录数据库结构体
    /// </summary>
    public class A2M_CasinoGetHistory : ProtocolBase
    {
        public long login_id;  //userid
        /// <summary>
        /// Starts as an empty array rather than null, so packing a fresh instance writes an empty
        /// array.
        /// </summary>
        public DB_CASINO_HISTORY[] aHistoryDatas = new DB_CASINO_HISTORY[0];
        public int result; 
        
        public A2M_CasinoGetHistory() : base()
        {
            // ID
            ID = ProtocolID.A2M_CasinoGetHistory;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // The sender's packID must match the receiver's unpackID, or every later field is read
            // four bytes off.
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

            packer.Pack_int64( login_id );
            // The order login_id, history array, result must match UnpackMembers exactly, because
            // the binary form carries no field names.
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

            login_id = Unpacker.Get_int64(); 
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

            // Numbers are written in hexadecimal, so a login_id of 255 gives "ff,".
            str += login_id.ToString("x") + ",";
            str += ArrayToString(aHistoryDatas) + ",";
            str += result.ToString("x") + ",";

            return str;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted and leaves every field unchanged.
            if(p == string.Empty)
                return true;

            // 成员结构体解析
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(base.DefaultParse(ref p) == false)
                    return false;

                // After the base parser runs, everything up to and including the first "}," is
                // dropped. With the "{}," prefix that an empty base produces, p is "}," plus the
                // rest at this point, so the match is at index 0 and two characters are skipped.
                int indexFind = p.IndexOf("},");
                if(indexFind >= 0)
                {
                    p = p.Substring(indexFind + 2);
                }
            }

            if(ParseLong(ref p, ref login_id) == false)
                return false;

            //解析数组
            if(ParseArray(ref p, out aHistoryDatas) == false)
                return false;
            
            if(ParseInt(ref p, ref result) == false)
                return false;

            return true;
        }

    }
}
