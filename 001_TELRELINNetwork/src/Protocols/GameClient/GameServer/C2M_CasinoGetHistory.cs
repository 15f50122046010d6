/*
 * Describes a casino history request that adds no fields of its own, so both its binary and text
 * forms hold only what ProtocolBase contributes. DefaultPack writes the optional 32-bit protocol
 * ID and then the base members; DefaultUnpack reads the same and stores the read position in
 * UnpackedIndex. DefaultToString returns the base text in braces followed by a comma, and
 * DefaultParse only removes that part.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// C<->M协议类
    /// 前缀描述：C2M
    /// 模块思路：竞技场取得历史记录
    /// 
    /// 类名：C2M_CasinoGetHistory
    /// 功能：竞技场取得历史记录
    /// 引用类：无
    /// </summary>
    public class C2M_CasinoGetHistory : ProtocolBase
    {
        public C2M_CasinoGetHistory() : base()
        {
            // ID
            ID = ProtocolID.C2M_CasinoGetHistory;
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
            // Nothing follows the base members. Adding a field means adding it here and at the
            // same position in UnpackMembers, DefaultToString and DefaultParse.
            base.PackMembers(ref packer);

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
                // With an empty base text the whole result is "{},".
                str = "{}" + ",";
            }

         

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

                // Skips past the first "}," after the base parse; if there is none, p stays where
                // the base parser left it.
                int indexFind = p.IndexOf("},");
                if(indexFind >= 0)
                {
                    p = p.Substring(indexFind + 2);
                }
            }

        

            // Reached whenever the base part parsed, because there are no fields of its own to
            // read.
            return true;
        }

    }
}
