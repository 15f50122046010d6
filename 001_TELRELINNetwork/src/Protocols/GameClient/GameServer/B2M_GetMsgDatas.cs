/*
 * Carries an account id together with a batch of stored message records, through two pairs of
 * codecs: binary pack/unpack and text ToString/Parse. DefaultPack can write the protocol ID as a
 * 32-bit value first and then calls PackMembers. DefaultUnpack reads that ID only when unpackID is
 * true, so the packing side and the unpacking side must pass the same flag. In every codec the
 * base class members come first, then aid, then msgDatas. The readers must keep that order, or
 * every later field shifts.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2M_GetMsgDatas : ProtocolBase
    {
        /// <summary>
        /// 玩家账号
        /// </summary>
        public Int64 aid = 0;
        /// <summary>
        /// 留言内容
        /// </summary>
        public DB_MSG_DATA[] msgDatas = new DB_MSG_DATA[0];

        public B2M_GetMsgDatas()
        {
            ID = ProtocolID.B2M_GetMsgDatas;
        }

        public override void DefaultPack(bool packID = true)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(aid);
            // The array follows aid on the wire; UnpackMembers reads aid before the array for the
            // same reason.
            packer.PackArray(msgDatas);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)           //若存储格式为ID + DATA，则调用UnpackMembers反解数据;
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;         //维护反解的有效长度
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            aid = Unpacker.Get_int64();
            msgDatas = Unpacker.GetArray_ProtocolBase<DB_MSG_DATA>();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";

            result += aid.ToString("x") + ",";
            result += ArrayToString(msgDatas) + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }
            // An empty string returns true at once and leaves aid and msgDatas unchanged;
            // otherwise the first parser that returns false ends the method.
            if (!ParseLong(ref p, ref aid))
                return false;
            if (!ParseArray(ref p, out msgDatas))
                return false;
            return true;
        }
    }
}
