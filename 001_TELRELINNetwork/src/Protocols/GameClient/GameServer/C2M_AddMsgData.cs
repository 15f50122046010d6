/*
 * Carries a new message: a 64-bit type value and its text content. PackMembers writes the base
 * members, then type, then content, and UnpackMembers reads them back in that order. DefaultPack
 * and DefaultUnpack add or skip a leading 32-bit protocol ID depending on their flag.
 * DefaultToString and DefaultParse produce and read a comma-separated text form in the same order,
 * with type in hex and content written as it stands.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_AddMsgData : ProtocolBase
    {
        /// <summary>
        /// 留言类型
        /// </summary>
        public Int64 type = 0;
        /// <summary>
        /// 留言内容
        /// </summary>
        public string content = string.Empty;

        public C2M_AddMsgData()
        {
            ID = ProtocolID.C2M_AddMsgData;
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
            // The string follows the 64-bit type; Get_string in UnpackMembers has to run after
            // Get_int64 for the bytes to line up.
            packer.Pack_string(content);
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
            content = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += type.ToString("x") + ",";
            // The text goes in verbatim, so type 3 with content "hi" and an empty base part
            // produces "{},3,hi,".
            result += content + ",";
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
            if (!ParseLong(ref p, ref type))
                return false;
            // Runs only after type parsed, so content is read from the text left behind it.
            if (!ParseString(ref p, ref content))
                return false;
            return true;
        }
    }
}
