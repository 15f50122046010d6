/*
 * Defines a message with no data of its own: its binary and text forms hold only the optional
 * protocol ID and whatever the base class packs or prints. The methods still follow the same pack,
 * unpack, print and parse steps as the other messages. A new member would need a matching line in
 * each of the four steps, in the same order.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_LoadSubSetList : ProtocolBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public C2M_LoadSubSetList()
        {
            ID = ProtocolID.C2M_LoadSubSetList;
        }

        /// <summary>
        /// 序列化协议类
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                // With packID false and no members, the buffer holds only what base.PackMembers
                // writes.
                packer.PackU32((UInt32)ID);
            }

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// 序列化协议类的数据成员
        /// </summary>
        /// <param name="packer">序列化容器</param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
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

            UnpackMembers(ref unpacker);

            // UnpackedIndex ends where base.UnpackMembers stopped, which is also past the ID when
            // unpackID is set.
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 反序列化协议类的数据成员
        /// </summary>
        /// <param name="Unpacker">反序列化容器</param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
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

            // With nothing added, an empty base text yields exactly "{},".
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                // Skips the closing "}," of the base block. If the base parse already consumed it
                // and no later "}," exists, p is left unchanged.
                int i = p.IndexOf("},");

                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }

            // Returns true even if text remains in p, because this message defines no fields to
            // check.
            return true;
        }
    }
}
