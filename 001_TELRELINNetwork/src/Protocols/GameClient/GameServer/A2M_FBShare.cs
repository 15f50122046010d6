/*
 * Describes a message holding a points record, a one-byte result code and an array of
 * DB_FBShare_DATA records, with binary and text conversions. Packing writes the base class's
 * members, then aPointsData, cResult and aDBShareDatas in that order, and UnpackMembers and
 * DefaultParse read them back in the same order. The nested RESULT enum lists byte values that fit
 * cResult.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_FBShare : ProtocolToClient
    {
        public byte cResult;

        public M2C_PointsData aPointsData = new M2C_PointsData();

        /// <summary>
        /// Starts as an empty array rather than null, and is replaced by whatever array
        /// UnpackMembers or DefaultParse produces.
        /// </summary>
        public DB_FBShare_DATA[] aDBShareDatas = new DB_FBShare_DATA[0];

        /// <summary>
        /// 构造函数
        /// </summary>
        public A2M_FBShare()
        {
            ID = ProtocolID.A2M_FBShare;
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
            // The order on the wire differs from the declaration order: the points record comes
            // before cResult. UnpackMembers must mirror this exact sequence.
            packer.PackProtocolBase(aPointsData, false);
            packer.Pack_byte(cResult);
            packer.PackArray(aDBShareDatas);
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
            aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
            cResult = Unpacker.Get_byte();
            aDBShareDatas = Unpacker.GetArray_ProtocolBase<DB_FBShare_DATA>();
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

            s = s + "{" + aPointsData.ToString() + "},";
            // cResult is written in lowercase hex, so a value of 3 prints as "3" and 10 prints as
            // "a".
            s = s + cResult.ToString("x") + ",";
            s = s + ProtocolBase.ArrayToString(aDBShareDatas) + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }

            // Text that does not open with a brace is taken to have no base block, and parsing
            // starts directly at the points record.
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

            if (!ProtocolBase.ParseProtocol<M2C_PointsData>(ref p, out aPointsData))
            {
                return false;
            }
            // Each Parse call consumes text from p. A failure at any step returns false after
            // earlier fields such as aPointsData have already been reassigned.
            if (!ProtocolBase.ParseByte(ref p, ref cResult))
            {
                return false;
            }
            if (!ProtocolBase.ParseArray<DB_FBShare_DATA>(ref p, out aDBShareDatas))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The underlying type is byte, so each value casts directly to and from cResult. The
        /// values run from 0 to 3.
        /// </summary>
        public enum RESULT : byte
        {
            SUCCESS = 0, FAILED = 1, NULL = 2, URL_SUCCESS = 3
        }
    }
}
