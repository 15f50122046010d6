/*
 * Carries a login identifier, a share-type byte, a 64-bit value and another type byte as one
 * message. PackMembers, UnpackMembers, DefaultToString and DefaultParse all handle these four
 * after the base class's members and in the same order, so the binary and text layouts line up
 * field for field. Numbers are written to text in lowercase hex.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_FBShare : ProtocolBase
    {
        /// <summary>
        /// Signed 64-bit, packed with Pack_int64 and read back with Get_int64.
        /// </summary>
        public Int64 login_id;

        public byte cShareType;

        /// <summary>
        /// Sits between the two byte fields in every form, so reordering it means changing all four
        /// conversion methods.
        /// </summary>
        public Int64 lvalue;

        public byte cFBType;

        /// <summary>
        /// 构造函数
        /// </summary>
        public M2A_FBShare()
        {
            ID = ProtocolID.M2A_FBShare;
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

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// 序列化协议类的数据成员
        /// </summary>
        /// <param name="packer">序列化容器</param>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The order is login_id, cShareType, lvalue, cFBType. Changing it breaks decoding
            // unless UnpackMembers and the text methods change the same way.
            packer.Pack_int64(login_id);
            packer.Pack_byte(cShareType);
            packer.Pack_int64(lvalue);
            packer.Pack_byte(cFBType);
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
            login_id = Unpacker.Get_int64();
            cShareType = Unpacker.Get_byte();
            lvalue = Unpacker.Get_int64();
            cFBType = Unpacker.Get_byte();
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

            // A negative long prints as its 64-bit two's-complement hex, so -1 becomes
            // "ffffffffffffffff" and 4096 becomes "1000".
            s = s + login_id.ToString("x") + ",";
            s = s + cShareType.ToString("x") + ",";
            s = s + lvalue.ToString("x") + ",";
            // Example: login_id 26, cShareType 1, lvalue 0 and cFBType 2 with an empty base give
            // "{},1a,1,0,2,".
            s = s + cFBType.ToString("x") + ",";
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

            // Each parse helper takes p by reference and consumes text from its front. The first
            // failure returns false, leaving fields not yet reached unchanged.
            if (!ProtocolBase.ParseLong(ref p, ref login_id))
            {
                return false;
            }
            if (!ProtocolBase.ParseByte(ref p, ref cShareType))
            {
                return false;
            }
            if (!ProtocolBase.ParseLong(ref p, ref lvalue))
            {
                return false;
            }
            if (!ProtocolBase.ParseByte(ref p, ref cFBType))
            {
                return false;
            }
            return true;
        }
    }
}
