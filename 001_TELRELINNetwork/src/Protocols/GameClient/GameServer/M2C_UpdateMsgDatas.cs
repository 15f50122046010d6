/*
 * Sends a batch of stored message records together with one like list. The binary form is the
 * optional 32-bit ID, the base members, the DB_MSG_DATA array, then the nested DB_LIKELIST_DATA.
 * The text form follows the same order, with the array rendered by ArrayToString and the like list
 * wrapped in braces. Unpacking replaces both fields with newly built objects rather than filling
 * the existing ones.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_UpdateMsgDatas : ProtocolBase
    {

        public DB_MSG_DATA[] msgDatas = new DB_MSG_DATA[0];
        /// <summary>
        /// Starts as an empty list, so a message packed without setting it still carries a nested
        /// like list with zero IDs.
        /// </summary>
        public DB_LIKELIST_DATA likeList = new DB_LIKELIST_DATA();

        public M2C_UpdateMsgDatas()
        {
            ID = ProtocolID.M2C_UpdateMsgDatas;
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

            // The array comes before the nested like list. UnpackMembers and DefaultParse read
            // them in this order, so the three must change together.
            packer.PackArray(msgDatas);
            packer.PackProtocolBase(likeList);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)           //若存储格式为ID + DATA，则调用UnpackMembers反解数据;
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;         //maintain unpacked data length
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            msgDatas = Unpacker.GetArray_ProtocolBase<DB_MSG_DATA>();
            likeList = Unpacker.GetProtocolBase<DB_LIKELIST_DATA>();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += ArrayToString(msgDatas) + ",";
            // The nested list's text sits in its own braces, for example "{},...,{...}," when the
            // base part is empty.
            result += "{" + likeList.ToString() + "},";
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
            // msgDatas is replaced even when ParseArray returns false; likeList is then left as it
            // was, because the method returns before ParseProtocol runs.
            if (!ParseArray(ref p, out msgDatas))
                return false;
            if (!ParseProtocol(ref p, out likeList))
                return false;
            return true;
        }
    }
}
