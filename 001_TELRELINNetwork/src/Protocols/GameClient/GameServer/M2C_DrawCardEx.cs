/*
 * Carries two arrays as one message: DB_LOG_HERO records, and 32-bit unsigned IDs in uHeroPicIDs.
 * Both are handled after the base class's members, with LogHeros first, in packing, unpacking,
 * printing and parsing, so the arrays never trade places between forms.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DrawCardEx : ProtocolBase
    {
        /// <summary>
        /// Both arrays start empty rather than null, and UnpackMembers or DefaultParse replaces
        /// them wholesale.
        /// </summary>
        public DB_LOG_HERO[] LogHeros = new DB_LOG_HERO[0];

        public UInt32[] uHeroPicIDs = new UInt32[0];

        /// <summary>
        /// 构造函数
        /// </summary>
        public M2C_DrawCardEx()
        {
            ID = ProtocolID.M2C_DrawCardEx;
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
            packer.PackArray(LogHeros);
            // The record array is packed before the ID array, and UnpackMembers reads them in the
            // same order.
            packer.PackArray(uHeroPicIDs);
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
            LogHeros = Unpacker.GetArray_ProtocolBase<DB_LOG_HERO>();
            // Uses the plain uint32 reader rather than GetArray_ProtocolBase, because these
            // elements are numbers, not records.
            uHeroPicIDs = Unpacker.GetArray_uint32();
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

            s = s + ProtocolBase.ArrayToString(LogHeros) + ",";
            // Each array's text from ArrayToString is followed by one comma. With an empty base,
            // the string reads "{}," and then the two array texts, each ending in ",".
            s = s + ProtocolBase.ArrayToString(uHeroPicIDs) + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            // When p lacks a leading brace, the base parse is skipped and p must begin with the
            // LogHeros text.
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

            if (!ProtocolBase.ParseArray<DB_LOG_HERO>(ref p, out LogHeros))
            {
                return false;
            }
            // No type argument is written here; the call resolves from the uint[] out argument.
            if (!ProtocolBase.ParseArray(ref p, out uHeroPicIDs))
            {
                return false;
            }
            return true;
        }
    }
}
