/*
 * Carries an array of DB_HERO_DATA records plus a bUpdateClient flag as one message, convertible
 * to a binary buffer and to a comma-separated text string. After the base class's members, the
 * array is always handled before the flag, in packing, unpacking, printing and parsing alike.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_UpdateHero : ProtocolToClient
    {
        /// <summary>
        /// Has no initializer, so it is null until assigned or filled from received data.
        /// </summary>
        public DB_HERO_DATA[] HeroDatas;

        /// <summary>
        /// Defaults to true, so a message built without touching this field sends true.
        /// UnpackMembers overwrites it with the received value.
        /// </summary>
        public bool bUpdateClient = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        public A2M_UpdateHero()
        {
            ID = ProtocolID.A2M_UpdateHero;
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
            packer.PackArray(HeroDatas);
            // Written after the hero array, so UnpackMembers must read the array before calling
            // Get_boolean.
            packer.Pack_boolean(bUpdateClient);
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
            HeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            bUpdateClient = Unpacker.Get_boolean();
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

            s = s + ProtocolBase.ArrayToString(HeroDatas) + ",";
            // The flag is printed as "1," for true and "0," for false, not as a word.
            s += bUpdateClient ? "1," : "0,";
            return s;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves HeroDatas and bUpdateClient unchanged.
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

            // At this point p should start at the array text, because any leading base block has
            // already been stripped off above.
            if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out HeroDatas))
            {
                return false;
            }
            if (!ProtocolBase.ParseBool(ref p, ref bUpdateClient))
            {
                return false;
            }
            return true;
        }
    }
}
