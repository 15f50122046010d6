/*
 * Carries a reply to a guild recruit request: a one-byte cReplyType, then lAskerAID, login_id and
 * gid as 64-bit values. All four are packed, unpacked, printed and parsed in that order after the
 * base class's fields. Because neither the binary nor the text form names its fields, the three
 * 64-bit values are told apart only by position, and any change to the order must be made in all
 * four methods.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_ReplyGuildRecruit : ProtocolBase
    {

        /// <summary>
        /// cReplyType and lAskerAID come first and in the same order as the two fields of
        /// C2M_ReplyGuildRecruit.
        /// </summary>
        public byte cReplyType;
        public Int64 lAskerAID;

        /// <summary>
        /// login_id and gid follow the reply fields in every form of this message.
        /// </summary>
        public Int64 login_id;
        public Int64 gid;

        public M2A_ReplyGuildRecruit()
        {
            this.ID = ProtocolID.M2A_ReplyGuildRecruit;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Four fields with no tags; UnpackMembers reads cReplyType, lAskerAID, login_id and
            // gid in this order, so a reorder on one side would swap ids.
            packer.Pack_byte(this.cReplyType);
            packer.Pack_int64(this.lAskerAID);
            packer.Pack_int64(this.login_id);
            packer.Pack_int64(this.gid);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records the position after gid, the last field read.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cReplyType = Unpacker.Get_byte();
            this.lAskerAID = Unpacker.Get_int64();
            this.login_id = Unpacker.Get_int64();
            this.gid = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "}" + ",";
            }
            else
            {
                ret = "{}" + ",";
            }
            // cReplyType 1, lAskerAID 2, login_id 3 and gid 20 give "{},1,2,3,14," after an empty
            // base part, since every number is written in hex.
            ret += this.cReplyType.ToString("x") + ",";
            ret += this.lAskerAID.ToString("x") + ",";
            ret += this.login_id.ToString("x") + ",";
            ret += this.gid.ToString("x") + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves all four fields as they were.
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int intAux;
                intAux = p.IndexOf("},");
                if (intAux >= 0)
                {
                    p = p.Substring(intAux + 2);
                }
            }
            // The parsers read the four fields in the order DefaultToString wrote them, and stop
            // at the first one that fails.
            if (!ParseByte(ref p, ref this.cReplyType))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.lAskerAID))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.login_id))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.gid))
            {
                return false;
            }
            return true;
        }

    }
    
}
