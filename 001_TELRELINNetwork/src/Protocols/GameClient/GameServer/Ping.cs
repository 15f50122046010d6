/*
 * Defines the heartbeat message Ping, which has no fields of its own. Its Pack override sets Data
 * to a one-byte array and ignores packID and the base members, and its Unpack override reads
 * nothing. The DefaultPack, DefaultUnpack, DefaultToString and DefaultParse methods follow the
 * same pattern as the other messages and cover only the base part. Pack and Unpack here do not
 * call them.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// C<->G协议类
    /// 前缀描述：Ping
    /// 模块思路：连接我方服务器测试，心跳协议
    /// 
    /// 类名：Ping
    /// 功能：连接我方服务器测试，心跳协议
    /// 引用类：无
    /// </summary>
    public class Ping : ProtocolBase
    {
        public Ping() : base()
        {
            // ID
            ID = ProtocolID.Ping;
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

        }

        /// <summary>
        /// Pack and Unpack in this class do not call this method, so its ID and UnpackedIndex
        /// handling applies only when it is called directly.
        /// </summary>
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
                str = "{}" + ",";
            }

         

            // With an empty base text the result is "{},".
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

        

            return true;
        }
        
        public override void Pack(bool packID)
        {
            // new byte[1] holds a single zero byte. No protocol ID is written whatever packID
            // says, so a receiver cannot get the ID from this payload.
            Data = new byte[1];
        }
        
        /// <summary>
        /// Nothing is read, so ID, the base fields and UnpackedIndex keep their current values
        /// whatever UnpackData contains.
        /// </summary>
        public override void Unpack(byte[] UnpackData, bool unpackID)
        {
           
        }
        
    }
}
