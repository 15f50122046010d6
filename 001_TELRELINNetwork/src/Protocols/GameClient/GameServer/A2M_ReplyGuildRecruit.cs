/*
 * Carries the outcome of a reply to a guild recruit request: login_id, lAskerID and lGuildID as
 * 64-bit ids, a one-byte aResult, and a MemberObj array. The binary form and the text form both
 * hold these fields in that order after the base class's own fields. PackMembers and UnpackMembers
 * must stay in step, as must DefaultToString and DefaultParse, because neither form carries field
 * names and each reader relies only on position.
 */
using System;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_ReplyGuildRecruit : ProtocolBase
    {
        public Int64 login_id;
        public Int64 lAskerID;
        public Int64 lGuildID;
        public byte aResult;

        /// <summary>
        /// Empty rather than null, so a reply built without members still packs and prints an
        /// array.
        /// </summary>
        public MemberObj[] memberObjs = new MemberObj[0];

        public A2M_ReplyGuildRecruit()
        {
            this.ID = ProtocolID.A2M_ReplyGuildRecruit;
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
            // The three ids are written back to back with no tags; UnpackMembers reads them in the
            // same order, so moving one on a single side would swap asker and guild ids silently.
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            packer.Pack_int64(this.lAskerID);
            packer.Pack_int64(this.lGuildID);
            packer.Pack_byte(this.aResult);
            // The array goes last, after aResult, and GetArray_ProtocolBase reads it from the same
            // spot.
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
            // Marks the position after the member array, the end of this message's bytes.
            UnpackedIndex = unpacker.Index;
        }
        
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            this.lAskerID = Unpacker.Get_int64();
            this.lGuildID = Unpacker.Get_int64();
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
            // With an empty base part, login_id 1, lAskerID 2, lGuildID 10 and aResult 0, the text
            // reads "{},1,2,a,0," and the member array follows.
            ret += this.login_id.ToString("x") + ",";
            ret += this.lAskerID.ToString("x") + ",";
            ret += this.lGuildID.ToString("x") + ",";
            ret += this.aResult.ToString("x") + ",";
            ret += ProtocolBase.ArrayToString(this.memberObjs) + ",";
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted as success and leaves all fields unchanged.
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
            // The three ParseLong calls must follow login_id, lAskerID, lGuildID order, since the
            // text gives them only by position.
            if (!ParseLong(ref p, ref this.login_id))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.lAskerID))
            {
                return false;
            }
            if (!ParseLong(ref p, ref this.lGuildID))
            {
                return false;
            }
            if (!ParseByte(ref p, ref this.aResult))
            {
                return false;
            }
            // The out argument makes ParseArray set memberObjs before it returns, whatever it
            // reports.
            if (!ParseArray<MemberObj>(ref p, out this.memberObjs))
            {
                return false;
            }
            return true;
        }

    }
    
}
