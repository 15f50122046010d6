/*
 * Defines a message that carries one signed integer, num, and converts it both to a binary buffer
 * and to a comma-separated text form. DefaultPack and DefaultUnpack drive PackMembers and
 * UnpackMembers, which write and read the base fields first and num after them, so both sides must
 * keep that order. DefaultToString and DefaultParse do the same for text, with the base part
 * wrapped in braces.
 */
using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 打墙购买技能点
    /// </summary>
    public class C2M_HitWallBuySkillPoint : ProtocolBase
    {
        public int num;
        public C2M_HitWallBuySkillPoint()
        {
            ID = ProtocolID.C2M_HitWallBuySkillPoint;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            // Data holds the finished buffer; when packID is true it starts with the ID, so the
            // receiver must call DefaultUnpack with unpackID set the same way or every field will
            // be read from the wrong position.
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(num);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex records where reading stopped, which tells the caller how much of
            // UnpackData this message used.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            num = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string pstrProtocol = base.DefaultToString();
            if (pstrProtocol != string.Empty)
            {
                pstrProtocol = "{" + pstrProtocol + "}" + ",";
            }
            else
            {
                pstrProtocol = "{}" + ",";
            }
            // num is written in hex, so 26 gives "1a," and -1 gives "ffffffff,"; with an empty
            // base string the whole result is "{},1a,".
            pstrProtocol += num.ToString("x") + ",";
            return pstrProtocol;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves num untouched.
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                // Skipping to just past the first "}," drops the base block's closing brace and
                // comma, so ParseInt starts on num's text.
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0)
                    p = p.Substring(nIndex + 2);
            }
            if (!ParseInt(ref p, ref num))
                return false;
            return true;
        }
    }
}
