/*
 * Defines two request messages for reading stored messages. The first holds only a 64-bit type
 * value; the second adds an account id after the type. Both follow one pattern: DefaultPack
 * optionally writes the 32-bit protocol ID and calls PackMembers, and DefaultUnpack optionally
 * reads it and calls UnpackMembers. The text pair DefaultToString/DefaultParse produces and reads
 * a comma-separated form. In each class the base members come first and the class's own fields
 * follow in declaration order, and the readers depend on that order matching the writers.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Holds only a type value: the packed form is the optional ID, the base members and one 64-bit
    /// integer.
    /// </summary>
    public class C2M_GetMsgDatas : ProtocolBase
    {
        /// <summary>
        /// 留言类型
        /// </summary>
        public Int64 type = 0;

        public C2M_GetMsgDatas()
        {
            ID = ProtocolID.C2M_GetMsgDatas;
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
            packer.Pack_int64(type);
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

            type = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            // With type 16 and an empty base string, the result is "{},10,".
            result += type.ToString("x") + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves type unchanged.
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
            if (!ParseLong(ref p, ref type))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Like C2M_GetMsgDatas, but carries the account id as a second 64-bit field, written and read
    /// after type.
    /// </summary>
    public class M2B_GetMsgDatas : ProtocolBase
    {
        /// <summary>
        /// 留言类型
        /// </summary>
        public Int64 type = 0;
        /// <summary>
        /// 玩家账号
        /// </summary>
        public Int64 aid = 0;

        public M2B_GetMsgDatas()
        {
            ID = ProtocolID.M2B_GetMsgDatas;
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
            packer.Pack_int64(type);
            // aid must follow type here and in UnpackMembers. Both are 64-bit, so swapping only
            // one side would silently exchange the two values instead of failing.
            packer.Pack_int64(aid);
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

            type = Unpacker.Get_int64();
            aid = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += type.ToString("x") + ",";
            // For type 1 and aid 255 this appends "1,ff,".
            result += aid.ToString("x") + ",";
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
                // Whatever the base parser leaves, the text up to and including the first "}," is
                // then skipped, so the class's own fields start right after the closing base
                // block. If no "}," is found, p stays as the base parser left it.
                int index = p.IndexOf("},");
                if (index >= 0)
                    p = p.Substring(index + 2);
            }
            if (!ParseLong(ref p, ref type))
                return false;
            // Returns false at the first field that fails, with type possibly already updated.
            if (!ParseLong(ref p, ref aid))
                return false;
            return true;
        }
    }
}
