/*
 * Carries a reply to a guild recruit request: a one-byte cReplyType and the 64-bit lAskerAID. The
 * nested REPLY_TYPE and RESULT_TYPE enums list reply codes and result codes, but the message
 * itself stores cReplyType as a raw byte. Binary and text forms both hold cReplyType before
 * lAskerAID after the base fields, and each reader depends on that order.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_ReplyGuildRecruit : ProtocolBase
    {
        /// <summary>
        /// int-based, so a REPLY_TYPE value must be cast to byte to go into cReplyType; both values
        /// fit.
        /// </summary>
        public enum REPLY_TYPE
        {
            DISAGREE = 0,
            AGREE  = 1,
        }

        /// <summary>
        /// Byte-based result codes: 0 and 1 have SUCCESS_ names and 2 through 8 have F_ names, and
        /// each fits a one-byte result field after a cast.
        /// </summary>
        public enum RESULT_TYPE : byte
        {
            SUCCESS_AGREE       = 0,
            SUCCESS_DISAGREE    = 1,
            F_LOAD_NOT_FINISHED = 2,
            F_NOT_LEADER        = 3,
            F_NO_GUILD          = 4,
            F_NO_RECRUIT        = 5,
            F_HAD_GUILD         = 6,
            F_MEMBER_NUMBER_FULL= 7,
            F_CAN_NOT_AGREE     = 8,
        }

        /// <summary>
        /// Kept as a byte rather than REPLY_TYPE, so a value outside the enum still packs and
        /// unpacks.
        /// </summary>
        public byte cReplyType;
        public Int64 lAskerAID;

        public C2M_ReplyGuildRecruit()
        {
            this.ID = ProtocolID.C2M_ReplyGuildRecruit;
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
            // The byte goes before the 64-bit id; UnpackMembers reads them in the same order, and
            // reversing one side alone would misread both.
            packer.Pack_byte(this.cReplyType);
            packer.Pack_int64(this.lAskerAID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records where lAskerAID ended, the last field of this message.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cReplyType = Unpacker.Get_byte();
            this.lAskerAID = Unpacker.Get_int64();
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
            ret += this.cReplyType.ToString("x") + ",";
            // cReplyType 1 and lAskerAID 4096 give "{},1,1000," after an empty base part, since
            // both are written in hex.
            ret += this.lAskerAID.ToString("x") + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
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
            // The parsers run in the order DefaultToString wrote the fields: reply type first,
            // then the asker id.
            if (!ParseByte(ref p, ref this.cReplyType))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.lAskerAID))
            {
                return false;
            }
            return true;
        }

    }
    
}
