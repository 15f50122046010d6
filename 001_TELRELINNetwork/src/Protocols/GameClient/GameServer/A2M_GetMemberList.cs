/*
 * Carries a member-list answer for one login: login_id, a one-byte aResult and an array of
 * MemberObj entries. Binary packing writes the base fields, then login_id, aResult and the array,
 * and UnpackMembers reads them back in that same order. DefaultToString writes a hex,
 * comma-separated text form that DefaultParse reads back field by field without field names, so
 * the order is the only thing tying text to fields.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_GetMemberList : ProtocolBase
    {
        public Int64 login_id;
        public byte aResult;

        /// <summary>
        /// Empty rather than null, so packing or printing a message that never received members
        /// still has an array to pass along.
        /// </summary>
        public MemberObj[] memberObjs = new MemberObj[0];

        public A2M_GetMemberList()
        {
            this.ID = ProtocolID.A2M_GetMemberList;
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
            packer.Pack_int64(this.login_id);
            packer.Pack_byte(this.aResult);
            // The array is written last and read last by GetArray_ProtocolBase; a new field must
            // take the same position on both sides or the array and field bytes overlap.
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
            // Stores how far the unpacker got, so a caller holding a larger buffer can find where
            // this message ended.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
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
            ret += this.login_id.ToString("x") + ",";
            ret += this.aResult.ToString("x") + ",";
            // With an empty base part, login_id 16 and aResult 0, the text begins "{},10,0," and
            // ArrayToString adds the members after it.
            ret += ProtocolBase.ArrayToString(this.memberObjs) + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field as it was.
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
            if (!ParseLong(ref p, ref this.login_id))
            {
                return false;
            }
            if (!ParseByte(ref p, ref this.aResult))
            {
                return false;
            }
            // memberObjs is an out argument, so ParseArray assigns it before returning, whether it
            // reports success or failure.
            if (!ParseArray<MemberObj>(ref p, out this.memberObjs))
            {
                return false;
            }
            return true;
        }

    }
    
}
