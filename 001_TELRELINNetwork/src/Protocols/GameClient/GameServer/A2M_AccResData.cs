/*
 * Carries one M2C_AccResData value as a message and converts it both ways between a binary buffer
 * and a brace-and-comma text string. DefaultPack and DefaultUnpack wrap PackMembers and
 * UnpackMembers, which handle the base class's members first and the nested value second, so both
 * sides walk the same order. DefaultToString and DefaultParse do the same for text, with the base
 * class's text enclosed in one leading brace block.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_AccResData : ProtocolToClient
    {
        /// <summary>
        /// Has no initializer, so it is null until assigned or filled by UnpackMembers or
        /// DefaultParse.
        /// </summary>
        public M2C_AccResData aAccResData;

        /// <summary>
        /// 构造函数
        /// </summary>
        public A2M_AccResData()
        {
            ID = ProtocolID.A2M_AccResData;
        }

        /// <summary>
        /// 序列化协议类
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                // The ID is written first as a 32-bit value only when packID is set. The receiver
                // must pass the same flag to DefaultUnpack, or the ID bytes would be read as
                // member data.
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
            packer.PackProtocolBase(aAccResData, false);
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

            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 反序列化协议类的数据成员
        /// </summary>
        /// <param name="Unpacker">反序列化容器</param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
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
                // Example: if the base text is "a", the result starts "{a},". An empty base still
                // gives "{},", so the text the parser sees opens with a brace block.
                s = "{" + s + "},";
            }
            else
            {
                s = "{},";
            }

            s = s + "{" + aAccResData.ToString() + "},";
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
                int i = p.IndexOf("},");

                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }

            if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
            {
                return false;
            }
            return true;
        }
    }
}
