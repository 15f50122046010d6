/*
 * Forwards a single DB_MSG_DATA record as one nested object. PackMembers writes the base members
 * and then the record through PackProtocolBase. UnpackMembers replaces dbMsgData with the object
 * GetProtocolBase returns, so a reference held from before unpacking does not see the new values.
 * The text form nests the record's ToString output in braces after the base block.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2B_AddMsgData : ProtocolBase
    {
        /// <summary>
        /// Starts as a default record whose numbers are zero, strings empty and save false, so
        /// packing before filling it sends those defaults.
        /// </summary>
        public DB_MSG_DATA dbMsgData = new DB_MSG_DATA();

        public M2B_AddMsgData()
        {
            ID = ProtocolID.M2B_AddMsgData;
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
            packer.PackProtocolBase(dbMsgData);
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
            dbMsgData = Unpacker.GetProtocolBase<DB_MSG_DATA>();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            result += "{" + dbMsgData.ToString() + "},";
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
            // ParseProtocol assigns a new dbMsgData through its out parameter, so the old
            // reference is replaced even when parsing then returns false.
            if (!ParseProtocol(ref p, out dbMsgData))
                return false;
            return true;
        }
    }
}
