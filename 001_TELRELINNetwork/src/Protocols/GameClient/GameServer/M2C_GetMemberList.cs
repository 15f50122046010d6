/*
 * Carries a member-list answer: a one-byte aResult followed by an array of MemberObj entries.
 * PackMembers and UnpackMembers handle the base fields, then the result, then the array;
 * DefaultToString prints the same fields in hex with ArrayToString for the members, and
 * DefaultParse reads them back in that order. An optional protocol ID prefix is added by
 * DefaultPack and read by DefaultUnpack when their flags say so.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetMemberList : ProtocolBase
    {
        public byte aResult;

        /// <summary>
        /// Empty rather than null, so a reply with no members still packs and prints an array.
        /// </summary>
        public MemberObj[] memberObjs = new MemberObj[0];

        public M2C_GetMemberList()
        {
            this.ID = ProtocolID.M2C_GetMemberList;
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
            // The array is written last and read last by GetArray_ProtocolBase; a new field must
            // go in the same place on both sides.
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
            // Records the position after the member array, where this message's bytes end.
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
            // aResult 5 prints as "5", so with an empty base part the text begins "{},5," and the
            // members follow.
            ret += this.aResult.ToString("x") + ",";
            ret += ProtocolBase.ArrayToString(this.memberObjs) + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted and leaves both fields unchanged.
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
            // ParseArray sets memberObjs through its out argument before it returns, whatever the
            // outcome.
            if (!ParseArray<MemberObj>(ref p, out this.memberObjs))
            {
                return false;
            }
            return true;
        }

    }
    
}
