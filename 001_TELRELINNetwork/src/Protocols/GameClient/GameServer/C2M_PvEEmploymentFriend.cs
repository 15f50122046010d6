/*
 * Defines the four messages of the friend-hiring exchange. The request holds an invite ID and a
 * guild ID. A second message puts login_id in front of those same two IDs. A third carries
 * login_id, the invite ID and a DB_HERO_DATA hero record. The reply holds the player's PVE_DATA,
 * an M2C_AccResData block and a result code. Every class packs through the same wrapper, an
 * optional 32-bit ID followed by the base members and then its own fields, and mirrors that order
 * in its hex text form.
 */
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{       
   /// <summary>
    /// 雇佣好友
    /// </summary>
    public class C2M_PvEEmploymentFriend : ProtocolBase
    {
        /// <summary>
        /// Both IDs are 64-bit and are packed in declaration order, invite first.
        /// </summary>
        public long lInviteID;
        public long lGuildID;
        public C2M_PvEEmploymentFriend()
        {
          // The constructor only fixes ID for this message type, so DefaultPack stamps the right
          // one.
          ID = ProtocolID.C2M_PvEEmploymentFriend;
        }
        
        public override void DefaultPack(bool packID)
        {   
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            // Data is replaced with the new buffer on each call, so a later change to a field does
            // not appear in Data until DefaultPack runs again.
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lInviteID);
            packer.Pack_int64(lGuildID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Records how far the reader advanced. When unpackID is false, no ID is read and the
            // fields are read from the start of UnpackData.
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lInviteID = Unpacker.Get_int64();
            lGuildID = Unpacker.Get_int64();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p += lInviteID.ToString("x") + ",";
            p += lGuildID.ToString("x") + ",";
            return p;
        }
        
        /// <summary>
        /// p is passed by ref and shortened as each value is read, so on success it holds whatever
        /// text follows this message's fields.
        /// </summary>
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
            if (!ProtocolBase.ParseLong(ref p, ref lInviteID))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lGuildID))
                return false;
            return true;
        }
    }

    /// <summary>
    /// 雇佣好友
    /// </summary>
    public class M2A_PvEEmploymentFriend : ProtocolBase
    {
        /// <summary>
        /// login_id is packed ahead of the same two 64-bit IDs that C2M_PvEEmploymentFriend
        /// carries.
        /// </summary>
        public long login_id;
        public long lInviteID;
        public long lGuildID;
        public M2A_PvEEmploymentFriend()
        {
          ID = ProtocolID.M2A_PvEEmploymentFriend;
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
            packer.Pack_int64(lInviteID);
            packer.Pack_int64(lGuildID);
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
            lInviteID = Unpacker.Get_int64();
            lGuildID = Unpacker.Get_int64();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            // Example: login_id = 26, lInviteID = 255 and lGuildID = 0 append "1a,ff,0," after the
            // base section.
            p += login_id.ToString("x") + ",";
            p += lInviteID.ToString("x") + ",";
            p += lGuildID.ToString("x") + ",";
            return p;
        }
        
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                // The base class parses its section from the text just after the opening brace. If
                // that fails, the whole parse fails before any field of this class is read.
                if (!base.DefaultParse(ref p))
                    return false;
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            if (!ProtocolBase.ParseLong(ref p, ref login_id))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lInviteID))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lGuildID))
                return false;
            return true;
        }
    }

    /// <summary>
    /// 雇佣好友
    /// </summary>
    public class A2M_PvEEmploymentFriend : ProtocolBase
    {
        public long login_id;
        public long lInviteID;
        /// <summary>
        /// Initialized so an instance can be packed before a hero is assigned. UnpackMembers
        /// replaces it with the record read from the buffer.
        /// </summary>
        public DB_HERO_DATA cFriendHero = new DB_HERO_DATA();
        public A2M_PvEEmploymentFriend()
        {
          ID = ProtocolID.A2M_PvEEmploymentFriend;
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
            packer.Pack_int64(lInviteID);
            // The hero record is the last member, after the two 64-bit IDs, so every reader of
            // this message must take the IDs first.
            packer.PackProtocolBase(cFriendHero);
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
            lInviteID = Unpacker.Get_int64();
            cFriendHero = Unpacker.GetProtocolBase<DB_HERO_DATA>();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p += login_id.ToString("x") + ",";
            p += lInviteID.ToString("x") + ",";
            // The hero record's own text is framed as "{...}," like the base section.
            p += "{" + cFriendHero.ToString() +"},";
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
            if (!ProtocolBase.ParseLong(ref p, ref login_id))
                return false;
            if (!ProtocolBase.ParseLong(ref p, ref lInviteID))
                return false;
            // ParseProtocol writes cFriendHero through an out parameter, so the instance made by
            // the initializer is replaced whenever this line runs.
            if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out cFriendHero))
                return false;
            return true;
        }
    }


    /// <summary>
    /// 向客户端发送雇佣好友响应协议
    /// </summary>
    public class M2C_PvEEmploymentFriend : ProtocolBase
    {
        public int iResult;
        /// <summary>
        /// Both nested blocks start as empty instances, so a reply that only sets iResult can still
        /// be packed and printed.
        /// </summary>
        public PVE_DATA cMyPvEData = new PVE_DATA();
        public M2C_AccResData aAccResData = new M2C_AccResData();
        public M2C_PvEEmploymentFriend()
        {
          ID = ProtocolID.M2C_PvEEmploymentFriend;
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
            // The two nested blocks go out before iResult, so a reader must consume both blocks
            // fully before it reaches the result code.
            packer.PackProtocolBase(cMyPvEData);
            packer.PackProtocolBase(aAccResData);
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
            // Each GetProtocolBase call advances the same unpacker, so the iResult read after them
            // starts exactly where the second block ends.
            cMyPvEData = Unpacker.GetProtocolBase<PVE_DATA>();
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>();
            iResult = Unpacker.Get_int32();
        }
        
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p += "{" + cMyPvEData.ToString() +"},";
            p += "{" + aAccResData.ToString() +"},";
            // iResult is printed last in hex, so a result of 16 shows as "10,".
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
                int i = p.IndexOf("},");
                if (i >= 0)
                    p = p.Substring(i + 2);  
            }
            // Fields are parsed in the order DefaultToString writes them. Reordering only one side
            // would hand the wrong text to each parser.
            if (!ProtocolBase.ParseProtocol<PVE_DATA>(ref p, out cMyPvEData))
                return false;
            if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
                return false;
            if (!ProtocolBase.ParseInt(ref p, ref iResult))
                return false;
            return true;
        }
    }
}
