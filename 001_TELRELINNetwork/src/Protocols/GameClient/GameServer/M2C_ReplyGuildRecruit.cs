/*
 * Carries the outcome of a reply to a guild recruit request: a one-byte aResult and an array of
 * MemberObj entries. PackMembers and UnpackMembers write and read the base fields, then the
 * result, then the array. DefaultToString gives a hex, comma-separated text form with the members
 * rendered by ArrayToString, and DefaultParse reads the result and array back in that order.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_ReplyGuildRecruit : ProtocolBase
    {
        public byte aResult;

        /// <summary>
        /// Empty rather than null, so a reply with no member list still packs and prints an array.
        /// </summary>
        public MemberObj[] memberObjs = new MemberObj[0];

        public M2C_ReplyGuildRecruit()
        {
            this.ID = ProtocolID.M2C_ReplyGuildRecruit;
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
            packer.Pack_byte(this.aResult);
            // The array follows the result byte and is read back last by GetArray_ProtocolBase;
            // the two sides must keep this order.
            packer.PackArray(this.memberObjs);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                this.ID = (ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Records where the member array ended, the end of this message.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.aResult = Unpacker.Get_byte();
            this.memberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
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
            // aResult 8 prints as "8", so with an empty base part the text begins "{},8," and the
            // members follow.
            ret += this.aResult.ToString("x") + ",";
            ret += ProtocolBase.ArrayToString(this.memberObjs) + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and changes nothing.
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
            if (!ParseByte(ref p, ref this.aResult))
            {
                return false;
            }
            // The out argument makes ParseArray assign memberObjs before returning, whether it
            // reports success or failure.
            if (!ParseArray<MemberObj>(ref p, out this.memberObjs))
            {
                return false;
            }
            return true;
        }

    }
    
}
