/*
 * Holds a list of 32-bit message IDs and converts it to and from bytes and text. The binary codecs
 * write the base members and then the int array. UnpackMembers reads the array back with
 * GetArray_int32, so the element type must stay 32-bit on both sides. M2C_UpdateMsgDatas carries
 * one of these as its likeList field, nesting its ToString output in braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_LIKELIST_DATA : ProtocolBase
    {
        /// <summary>
        /// Each element is packed as a 32-bit integer, the same width as DB_MSG_DATA.msgID. The
        /// array starts empty, so a new list packs zero entries.
        /// </summary>
        public int[] msgIDs = new int[0];
        
        public DB_LIKELIST_DATA()
        {
            ID = ProtocolID.DB_LIKELIST_DATA;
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
            packer.PackArray(msgIDs);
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
            msgIDs = Unpacker.GetArray_int32();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            // ArrayToString renders the whole list as one value followed by a comma, and
            // ParseArray consumes it back in DefaultParse.
            result += ArrayToString(msgIDs) + ",";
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
            // The out parameter replaces msgIDs whenever ParseArray returns, so a false result can
            // still leave the list changed.
            if (!ParseArray(ref p, out msgIDs))
                return false;
            return true;
        }
    }
}
