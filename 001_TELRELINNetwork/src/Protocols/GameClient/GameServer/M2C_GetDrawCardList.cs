/*
 * Carries a draw-card type byte, an array of DrawCardInfo records and an array of ints named
 * nProbs as one message. PackMembers, UnpackMembers, DefaultToString and DefaultParse each handle
 * the base class's members first, then these three fields in the same order, so the binary and
 * text layouts match.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetDrawCardList : ProtocolBase
    {
        /// <summary>
        /// Sent as one byte and printed as lowercase hex, so 12 appears as "c".
        /// </summary>
        public byte cDrawCardType;

        /// <summary>
        /// Starts as an empty array, as does nProbs. Nothing in this class ties the two lengths
        /// together.
        /// </summary>
        public DrawCardInfo[] uDrawCardList = new DrawCardInfo[0];

        public int[] nProbs = new int[0];

        /// <summary>
        /// 构造函数
        /// </summary>
        public M2C_GetDrawCardList()
        {
            ID = ProtocolID.M2C_GetDrawCardList;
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
            packer.Pack_byte(cDrawCardType);
            packer.PackArray(uDrawCardList);
            // The order is type byte, record array, int array, and UnpackMembers reads them back
            // in exactly this order.
            packer.PackArray(nProbs);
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
            cDrawCardType = Unpacker.Get_byte();
            uDrawCardList = Unpacker.GetArray_ProtocolBase<DrawCardInfo>();
            // The int array comes back through GetArray_int32, while the records use
            // GetArray_ProtocolBase.
            nProbs = Unpacker.GetArray_int32();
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

            // With an empty base and a cDrawCardType of 12, the string so far is "{},c,", followed
            // by the two array texts, each ending in a comma.
            s = s + cDrawCardType.ToString("x") + ",";
            s = s + ProtocolBase.ArrayToString(uDrawCardList) + ",";
            s = s + ProtocolBase.ArrayToString(nProbs) + ",";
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

            // By now p has been cut past the base block, if there was one, and must begin with the
            // type-byte text.
            if (!ProtocolBase.ParseByte(ref p, ref cDrawCardType))
            {
                return false;
            }
            if (!ProtocolBase.ParseArray<DrawCardInfo>(ref p, out uDrawCardList))
            {
                return false;
            }
            // This call names no type argument; the int[] out argument decides which version runs.
            if (!ProtocolBase.ParseArray(ref p, out nProbs))
            {
                return false;
            }
            return true;
        }
    }
}
