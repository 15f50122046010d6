/*
 * Defines the messages for loading guild member lists. They are an empty request, a message
 * carrying only login_id, a message carrying login_id, an array of MemberObj and a result code,
 * and a reply with the MemberObj array and result code. All four wrap their fields in the same
 * optional-ID binary layout and the same braced, comma-separated hex text. The two classes that
 * carry members pack and print the array through ProtocolBase helpers, casting MemberObj[] to
 * ProtocolBase[].
 */
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{       
    /// <summary>
    /// 向行会加载成员信息
    /// </summary>
    public class C2M_PvELoadGuildMember : ProtocolBase
    {
        public C2M_PvELoadGuildMember()
        {
          ID = ProtocolID.C2M_PvELoadGuildMember;
        }
        
        public override void DefaultPack(bool packID)
        {   
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            // With no fields of its own, the packed request is just the optional ID plus the base
            // members.
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);     
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            
            // The text form is only the base group, which is "{}," when the base writes nothing.
            return p;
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
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            return true;
        }
    }

    /// <summary>
    /// 向行会加载成员信息
    /// </summary>
    public class M2A_PvELoadGuildMember : ProtocolBase
    {
        public long login_id;
        /// <summary>
        /// The constructor only sets ID. login_id starts at zero until it is assigned or unpacked.
        /// </summary>
        public M2A_PvELoadGuildMember()
        {
          ID = ProtocolID.M2A_PvELoadGuildMember;
        }
        
        public override void DefaultPack(bool packID)
        {   
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // login_id is the only field of this message, packed as a 64-bit value after the base
            // members.
            packer.Pack_int64(login_id);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p += login_id.ToString("x") + ",";
            return p;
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
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            // login_id is the only value parsed after the base section.
            if (!ProtocolBase.ParseLong(ref p, ref login_id))
                return false;
            return true;
        }
    }
    
    /// <summary>
    /// 向行会加载成员信息
    /// </summary>
    public class A2M_PvELoadGuildMember : ProtocolBase
    {
        public long login_id;
        /// <summary>
        /// Starts as an empty array, not null, so a fresh instance packs and prints an empty member
        /// list.
        /// </summary>
        public MemberObj[] cMemberObjs = new MemberObj[0];
        
        public int iResult;
        public A2M_PvELoadGuildMember()
        {
          ID = ProtocolID.A2M_PvELoadGuildMember;
        }
        
        public override void DefaultPack(bool packID)
        {   
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            // The cast uses array covariance, so the packer receives the same array, not a copy,
            // typed as ProtocolBase[].
            packer.PackArray((ProtocolBase[])cMemberObjs);
            packer.Pack_int32(iResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            // GetArray_ProtocolBase's result replaces the field's array entirely, so any earlier
            // reference to the old array does not see the new members.
            this.cMemberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
            // iResult comes after the array, so it can only be read once the array and all of its
            // elements have been consumed.
            iResult = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p += login_id.ToString("x") + ",";
            // ArrayToString renders the whole member array, and one comma separates it from
            // iResult.
            p +=  ProtocolBase.ArrayToString((ProtocolBase[])cMemberObjs) + ",";
            p += iResult.ToString("x") + ",";
            return p;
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
                // Skipping to just past the first "}," drops the rest of the base group, which
                // DefaultToString always closes with that pair.
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            if (!ProtocolBase.ParseLong(ref p, ref login_id))
                return false;
            // ParseArray assigns cMemberObjs through an out parameter, so the array is already
            // replaced even if iResult then fails to parse.
            if(!ProtocolBase.ParseArray<MemberObj>(ref p, out cMemberObjs))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iResult))
                return false;
            return true;
        }
    }


    /// <summary>
    /// 向客户端发送行会成员协议
    /// </summary>
    public class M2C_PvELoadGuildMember : ProtocolBase
    {
        /// <summary>
        /// Same member array and result as A2M_PvELoadGuildMember, but without login_id.
        /// </summary>
        public MemberObj[] cMemberObjs = new MemberObj[0];
        public int iResult;
        public M2C_PvELoadGuildMember()
        {
          ID = ProtocolID.M2C_PvELoadGuildMember;
        }
        
        public override void DefaultPack(bool packID)
        {   
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The array-then-result order matches the fields that follow login_id in
            // A2M_PvELoadGuildMember.
            packer.PackArray((ProtocolBase[])cMemberObjs);
            packer.Pack_int32(iResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // UnpackedIndex is set only after the array and iResult are read, so it marks the end
            // of the whole message.
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The array read here replaces the default empty one.
            this.cMemberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
            iResult = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p +=  ProtocolBase.ArrayToString((ProtocolBase[])cMemberObjs) + ",";
            // Example: iResult = 0 prints as "0," and iResult = -1 as "ffffffff,".
            p += iResult.ToString("x") + ",";
            return p;
        }
        
        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true and leaves both the member array and iResult as they
            // were.
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            // Parsing starts directly with the array, since this reply has no login_id in front of
            // it.
            if(!ProtocolBase.ParseArray<MemberObj>(ref p, out cMemberObjs))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iResult))
                return false;
            return true;
        }
    }
}
