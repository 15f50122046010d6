/*
 * Carries a member-list request for one login: a one-byte aMemberType followed by the 64-bit
 * login_id. The binary form from PackMembers and the text form from DefaultToString both put these
 * fields after the base class's fields in that order, and UnpackMembers and DefaultParse read them
 * back by position. An optional protocol ID prefix is written by DefaultPack and read by
 * DefaultUnpack only when their flags agree.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_GetMemberList : ProtocolBase
    {

        /// <summary>
        /// A raw byte; nothing in this class limits it to particular values.
        /// </summary>
        public byte aMemberType;
        public Int64 login_id;

        public M2A_GetMemberList()
        {
            this.ID = ProtocolID.M2A_GetMemberList;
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
            // The type byte is written before the id, and UnpackMembers reads them in that order.
            packer.Pack_byte(this.aMemberType);
            packer.Pack_int64(this.login_id);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Stores the position after login_id, so a caller can see how much of UnpackData was
            // used.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.aMemberType = Unpacker.Get_byte();
            this.login_id = Unpacker.Get_int64();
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
            // aMemberType 0 and login_id 31 give "{},0,1f," after an empty base part, since both
            // are hex.
            ret += this.aMemberType.ToString("x") + ",";
            ret += this.login_id.ToString("x") + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and leaves both fields unchanged.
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
            // Parsing mirrors DefaultToString: the type byte first, then the id.
            if (!ParseByte(ref p, ref this.aMemberType))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.login_id))
            {
                return false;
            }
            return true;
        }

    }
    
}
