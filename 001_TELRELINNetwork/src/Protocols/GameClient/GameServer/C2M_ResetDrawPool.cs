/*
 * Carries one byte, cType, as a request to reset a draw count. Its binary form is the optional
 * 32-bit protocol ID, then the base members, then that byte. DefaultUnpack reads in the same order
 * and stores the end position in UnpackedIndex. In the text form, cType is written in hexadecimal
 * after the braced base part.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// C<->M协议类
    /// 前缀描述：C2M
    /// 模块思路：重置卡池次数
    /// 
    /// 类名：C2M_ResetDrawPool
    /// 功能：重置卡池次数
    /// 引用类：无
    /// </summary>
    public class C2M_ResetDrawPool : ProtocolBase
    {
        /// <summary>
        /// One byte, so it holds values from 0 to 255 only.
        /// </summary>
        public byte cType;//玩家抽哪个武将次数归0
       
        public C2M_ResetDrawPool() : base()
        {
            // ID
            ID = ProtocolID.C2M_ResetDrawPool;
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
            // Base members are packed first and cType last, matching UnpackMembers. The byte has
            // no tag or length in front of it.
            base.PackMembers(ref packer);

            // 序列化

            packer.Pack_byte( cType );
            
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

            cType = Unpacker.Get_byte(); 
  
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

            // cType 10 is written as "a," and 255 as "ff,".
            str += cType.ToString("x") + ",";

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

            // cType is the only field parsed, and the method returns true without looking at any
            // text left after it.
            if(ParseByte(ref p, ref cType) == false)
                return false;
           
            return true;
        }

    }
}
