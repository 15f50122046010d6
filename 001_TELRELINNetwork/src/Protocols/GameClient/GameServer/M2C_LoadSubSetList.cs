/*
 * Wraps an array of M2C_SubSetData records as a message derived directly from ProtocolBase. Binary
 * conversion runs from DefaultPack into PackMembers and from DefaultUnpack into UnpackMembers,
 * while text conversion runs through DefaultToString and DefaultParse. Each path puts the base
 * class's part before the array.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_LoadSubSetList : ProtocolBase
    {
        /// <summary>
        /// Null until set, because it has no initializer. UnpackMembers and DefaultParse both
        /// overwrite it.
        /// </summary>
        public M2C_SubSetData[] SubSetDatas;

        /// <summary>
        /// 构造函数
        /// </summary>
        public M2C_LoadSubSetList()
        {
            ID = ProtocolID.M2C_LoadSubSetList;
        }

        /// <summary>
        /// 序列化协议类
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                // This is an optional 32-bit ID prefix, so DefaultUnpack must be called with
                // unpackID matching packID.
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
            // The only member written after the base class's members; its layout is whatever
            // PackArray produces for M2C_SubSetData elements.
            packer.PackArray(SubSetDatas);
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

            // Stored so callers can see where this message ended inside UnpackData.
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 反序列化协议类的数据成员
        /// </summary>
        /// <param name="Unpacker">反序列化容器</param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            SubSetDatas = Unpacker.GetArray_ProtocolBase<M2C_SubSetData>();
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

            // With an empty base, the output is "{}," followed by the ArrayToString text and a
            // comma.
            s = s + ProtocolBase.ArrayToString(SubSetDatas) + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input returns true at once, leaving SubSetDatas untouched.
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
                int i = p.IndexOf("},");

                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }

            // ParseArray reads from the current front of p and assigns SubSetDatas through its out
            // parameter.
            if (!ProtocolBase.ParseArray<M2C_SubSetData>(ref p, out SubSetDatas))
            {
                return false;
            }
            return true;
        }
    }
}
