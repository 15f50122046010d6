/*
 * Carries a single 64-bit login identifier as a message, with binary and text forms. PackMembers
 * writes the base class's members and then login_id, and UnpackMembers reads them back in that
 * order. The text methods print and parse the same sequence, with the base part in a leading brace
 * block.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_LoadSubSetList : ProtocolBase
    {
        /// <summary>
        /// Signed 64-bit, and written to text as lowercase hex; for example, 255 becomes "ff".
        /// </summary>
        public Int64 login_id;

        /// <summary>
        /// 构造函数
        /// </summary>
        public M2A_LoadSubSetList()
        {
            ID = ProtocolID.M2A_LoadSubSetList;
        }

        /// <summary>
        /// 序列化协议类
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }

            PackMembers(ref packer);

            // Data holds only this call's output, because a new packer is made for each
            // DefaultPack.
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// 序列化协议类的数据成员
        /// </summary>
        /// <param name="packer">序列化容器</param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
        }

        /// <summary>
        /// 反序列化协议类
        /// </summary>
        /// <param name="UnpackData">需要反序列化的数据包</param>
         public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            // With unpackID false, the first bytes of UnpackData must already be the base members,
            // not an ID.
            UnpackMembers(ref unpacker);

            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 反序列化协议类的数据成员
        /// </summary>
        /// <param name="Unpacker">反序列化容器</param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
        }

        /// <summary>
        /// 获取协议的字串格式
        /// </summary>
        /// <returns>协议的字串</returns>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "},";
            }
            else
            {
                s = "{},";
            }

            // With an empty base text and login_id 10, the result is "{},a,".
            s = s + login_id.ToString("x") + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            // Without a leading brace, p is taken to begin with the login_id text and
            // base.DefaultParse is not called.
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int i = p.IndexOf("},");

                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }

            // Fails only through ParseLong. Nothing checks whether text remains after the
            // identifier.
            if (!ProtocolBase.ParseLong(ref p, ref login_id))
            {
                return false;
            }
            return true;
        }
    }
}
