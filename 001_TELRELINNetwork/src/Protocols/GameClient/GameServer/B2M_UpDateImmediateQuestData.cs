/*
 * Wraps one DB_IMMEDIATE_FIGHT_DATA record as a nested protocol object so it can travel as a
 * single message. Packing writes the optional ID, then the base members, then the nested record
 * through PackProtocolBase. Unpacking mirrors that and replaces aImmediateData with the new object
 * that GetProtocolBase returns. The text form puts the base part and the nested record's ToString
 * output each inside braces, and DefaultParse reads them back in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class B2M_UpDateImmediateQuestData : ProtocolBase
    {
        /// <summary>
        /// Starts as a default record, so packing before it is filled sends that record's initial
        /// values.
        /// </summary>
        public DB_IMMEDIATE_FIGHT_DATA aImmediateData = new DB_IMMEDIATE_FIGHT_DATA();

        public B2M_UpDateImmediateQuestData()
        {
            ID = ProtocolID.B2M_UpDateImmediateQuestData;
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
            packer.PackProtocolBase(aImmediateData);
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
            aImmediateData = Unpacker.GetProtocolBase<DB_IMMEDIATE_FIGHT_DATA>();
        }

        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
                result = "{" + result + "},";
            else
                result = "{},";
            // The nested text gets its own braces and a trailing comma, giving for example
            // "{},{...}," when the base part is empty; ParseProtocol in DefaultParse reads from
            // this same position.
            result += "{" + aImmediateData.ToString() + "},";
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
            // The out parameter replaces aImmediateData whenever ParseProtocol returns, even when
            // it returns false.
            if (!ParseProtocol(ref p, out aImmediateData))
                return false;

            return true;
        }


    }
}
