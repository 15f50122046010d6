/*
 * Carries an array of DB_HERO_DATA records as one message with binary and text forms. The base
 * class's members come first and the hero array second in PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse alike. Unlike A2M_UpdateHero, this message has no update flag
 * after the array.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UpdateHero : ProtocolBase
    {
        /// <summary>
        /// 更新的英雄信息
        /// </summary>
        public DB_HERO_DATA[] HeroDatas;

        /// <summary>
        /// 构造函数
        /// </summary>
        public M2C_UpdateHero()
        {
            ID = ProtocolID.M2C_UpdateHero;
        }

        /// <summary>
        /// 序列化协议类
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
            {
                // Skip this ID write with packID false only when the receiver also unpacks with
                // unpackID false.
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
            // Nothing follows the array, so the packed buffer ends with PackArray's output.
            packer.PackArray(HeroDatas);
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

            // UnpackedIndex is taken after the array is read, so it marks the end of this message
            // in UnpackData.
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

            // The base block comes first, so with an empty base the text is "{}," plus the array
            // text plus ",".
            s = s + ProtocolBase.ArrayToString(HeroDatas) + ",";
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
                // Locates the end of the base block; for p equal to "},X,", i is 0 and p becomes
                // "X,".
                int i = p.IndexOf("},");

                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }

            // Parsing fails only if ParseArray does, and no check is made for leftover text.
            if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out HeroDatas))
            {
                return false;
            }
            return true;
        }
    }
}
