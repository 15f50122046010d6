/*
 * Carries a single 64-bit login id as a casino history request. DefaultPack optionally writes the
 * 32-bit protocol ID, then the base members and login_id. DefaultUnpack reads in the same order
 * and stores the end offset in UnpackedIndex. The text form is the braced base part followed by
 * login_id in hexadecimal and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// M<->A协议类
    /// 前缀描述：M2A
    /// 模块思路：竞技场取得历史记录
    /// 
    /// 类名：M2A_CasinoGetHistory
    /// 功能：竞技场取得历史记录
    /// 引用类：无
    /// </summary>
    public class M2A_CasinoGetHistory : ProtocolBase
    {
        /// <summary>
        /// The only field, packed as eight bytes after the base members.
        /// </summary>
        public long login_id;  //userid
        
        public M2A_CasinoGetHistory() : base()
        {
            // ID
            ID = ProtocolID.M2A_CasinoGetHistory;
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
            // Base members come first, matching the base call at the top of UnpackMembers.
            base.PackMembers(ref packer);

            // 序列化

            packer.Pack_int64( login_id );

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

            // login_id 4096 gives "1000,", and with an empty base the whole text is "{},1000,".
            str += login_id.ToString("x") + ",";
         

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

            // Only login_id is parsed; anything left in p after it is not checked.
            if(ParseLong(ref p, ref login_id) == false)
                return false;
        

            return true;
        }

    }
}
