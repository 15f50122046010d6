/*
 * Carries an array of DB_PARTY records as a message, convertible to a binary buffer and back, and
 * to a comma-separated string and back. Each direction handles the base class's members first and
 * the array second. The pack and unpack sides must use matching ID flags.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_SaveParty : ProtocolBase
    {
        /// <summary>
        /// Not initialized, so it is null on a new instance until assigned or filled by
        /// UnpackMembers or DefaultParse.
        /// </summary>
        public DB_PARTY[] DBParty;

        /// <summary>
        /// 构造函数
        /// </summary>
        public M2A_SaveParty()
        {
            ID = ProtocolID.M2A_SaveParty;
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
            // The array's encoding is left to PackArray. GetArray_ProtocolBase<DB_PARTY> in
            // UnpackMembers is its counterpart.
            packer.PackArray(DBParty);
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

            // Set after every member has been read, so it marks the end of this message inside
            // UnpackData.
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// 反序列化协议类的数据成员
        /// </summary>
        /// <param name="Unpacker">反序列化容器</param>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            DBParty = Unpacker.GetArray_ProtocolBase<DB_PARTY>();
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

            // ArrayToString supplies the array's text and one comma follows it. With an empty
            // base, the result is "{}," then the array text, then ",".
            s = s + ProtocolBase.ArrayToString(DBParty) + ",";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success and leaves DBParty as it was.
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

            // The out parameter forces DBParty to be reassigned by ParseArray on return, whether
            // the parse succeeds or not.
            if (!ProtocolBase.ParseArray<DB_PARTY>(ref p, out DBParty))
            {
                return false;
            }
            return true;
        }
    }
}
