/*
 * Defines message classes for friend lookups, quest completion, adventure start, save and remove,
 * and paged rank tables. Each class sets its protocol ID in its constructor and offers two
 * encodings. The binary form is built by DefaultPack and PackMembers and read back by
 * DefaultUnpack and UnpackMembers. The comma-separated text form is built by DefaultToString and
 * read back by DefaultParse. In both forms the base class's fields come first, then the class's
 * own fields in a fixed order that writer and reader must share; arrays and nested messages go
 * through the packer, the unpacker and the inherited parse helpers.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{ 
    
    /// <summary>
    /// Carries a login ID, an endpoint ID and a one-byte selector that GetAndSetOpenWhat views as
    /// C2M_GetRandomFriend.OPEN_WHAT; A2M_GetRandomFriend below carries the same three values plus
    /// a friend array.
    /// </summary>
    public class M2A_GetRandomFriend : ProtocolBase
    {
        public long login_id;
		public ulong EndPointID;
        /// <summary>
        /// Kept as a raw byte because that is the form written to the wire; use GetAndSetOpenWhat
        /// to read or write it as the enum.
        /// </summary>
        public byte cOpenWhat;
        /// <summary>
        /// The getter casts any stored byte to the enum, even one that names no member; the setter
        /// narrows the enum to a byte, so under C#'s default unchecked conversion a value above 255
        /// would keep only its low byte.
        /// </summary>
        public C2M_GetRandomFriend.OPEN_WHAT GetAndSetOpenWhat
        {
            get
            {
                return (C2M_GetRandomFriend.OPEN_WHAT)cOpenWhat;
            }
            set
            {
                cOpenWhat = (byte)value;
            }
        }

        /// <summary>
        /// Fixing ID here means DefaultPack writes the right protocol number without the caller
        /// setting it.
        /// </summary>
        public M2A_GetRandomFriend()
        {
            ID = ProtocolID.M2A_GetRandomFriend;
        }
        /// <summary>
        /// Builds Data from scratch: when packID is true the ID goes first as a 32-bit unsigned
        /// value, then PackMembers appends the fields. The reader must call DefaultUnpack with the
        /// same flag, or the ID bytes would be read as the first field, or the first field's bytes
        /// as the ID.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Writes the base-class fields, then login_id (8 bytes), EndPointID (8 bytes) and
        /// cOpenWhat (1 byte); UnpackMembers reads them in exactly this order, so a field added
        /// here must be added at the same position there.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.Pack_byte(cOpenWhat);
        }
        /// <summary>
        /// Wraps the buffer in a new unpacker, optionally reads the ID, reads the fields, then
        /// stores the unpacker's final position in UnpackedIndex, which marks where this message's
        /// bytes end inside a larger buffer.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
            cOpenWhat = Unpacker.Get_byte();
        }
        /// <summary>
        /// Produces the text form: the base text wrapped in braces, or "{}," when it is empty,
        /// followed by each field in hex with a trailing comma. With empty base text, login_id 255,
        /// EndPointID 16 and cOpenWhat 2 the result is "{},ff,10,2,".
        /// </summary>
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            ret += login_id.ToString("x") + ",";
			ret += EndPointID.ToString("x") + ",";
            ret += cOpenWhat.ToString("x") + ",";
            return ret;
        }
        /// <summary>
        /// Reads the text form back into the fields, advancing p as it goes so the caller sees what
        /// is left. An empty string returns true and leaves every field unchanged. Fields are
        /// parsed in the order DefaultToString wrote them, and the first failure returns false
        /// while the fields parsed before it keep their new values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;			
            // A leading brace marks the base block: it is stripped, the base parser reads from
            // there, and everything through the first "}," that follows is dropped.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int idx = p.IndexOf("},");
                // When no "}," remains, p stays where the base parser left it and the own fields
                // are parsed from there.
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseULong(ref p, ref EndPointID))
                return false;
            if (!ParseByte(ref p, ref cOpenWhat))
                return false;
            return true;	
        }        
    }
    /// <summary>
    /// Carries the same login ID, endpoint ID and selector byte as M2A_GetRandomFriend, plus an
    /// array of CLIENT_FRIEND_DATA placed between EndPointID and the selector.
    /// </summary>
    public class A2M_GetRandomFriend : ProtocolBase
    {
        public long login_id;
		public ulong EndPointID;
        /// <summary>
        /// Serialized through PackArray and read back as CLIENT_FRIEND_DATA elements, so both sides
        /// must agree on the element type.
        /// </summary>
        public CLIENT_FRIEND_DATA[] RandomFriends;
        public byte cOpenWhat;
        public C2M_GetRandomFriend.OPEN_WHAT GetAndSetOpenWhat
        {
            get
            {
                return (C2M_GetRandomFriend.OPEN_WHAT)cOpenWhat;
            }
            set
            {
                cOpenWhat = (byte)value;
            }
        }

        public A2M_GetRandomFriend()
        {
            ID = ProtocolID.A2M_GetRandomFriend;
        }
        /// <summary>
        /// Same framing as the other classes: optional 32-bit ID, then the fields, with the result
        /// stored in Data.
        /// </summary>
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
            packer.Pack_uint64(EndPointID);
            // The array sits between EndPointID and cOpenWhat, so the selector byte can only be
            // read after the unpacker has walked past every friend entry.
            packer.PackArray(RandomFriends);
            packer.Pack_byte(cOpenWhat);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
            // Reads the array back as CLIENT_FRIEND_DATA elements to match the PackArray call; a
            // different element type on one side would shift every field read after it.
            RandomFriends = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
            cOpenWhat = Unpacker.Get_byte();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            ret += login_id.ToString("x") + ",";
			ret += EndPointID.ToString("x") + ",";
            // ArrayToString renders the whole friend list as one comma-terminated item, and
            // ParseArray reads it back at the same position in DefaultParse.
            ret += ArrayToString(RandomFriends) + ",";
            ret += cOpenWhat.ToString("x") + ",";
            return ret;
        }
        /// <summary>
        /// Follows the same steps as M2A_GetRandomFriend.DefaultParse; the only change is the
        /// friend array between EndPointID and the selector, which ParseArray assigns through an
        /// out parameter.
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseULong(ref p, ref EndPointID))
                return false;
            if (!ParseArray(ref p, out RandomFriends))
                return false;
            if (!ParseByte(ref p, ref cOpenWhat))
                return false;
            return true;	
        }
    }

    /* 초대 가능 친구 조회 */
    public class M2A_GetInviteBattleFriend : ProtocolBase
    {
        public long login_id;
		public ulong EndPointID;
        /// <summary>
        /// Written and read as a signed 64-bit value after the endpoint ID;
        /// A2M_GetInviteBattleFriend also carries a stamp, as its last field.
        /// </summary>
        public long stamp;

        public M2A_GetInviteBattleFriend()
        {
            ID = ProtocolID.M2A_GetInviteBattleFriend;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Layout is base fields, login_id, EndPointID, then stamp, each 8 bytes; UnpackMembers and
        /// DefaultParse follow the same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.Pack_int64(stamp);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
            stamp = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            ret += login_id.ToString("x") + ",";
			ret += EndPointID.ToString("x") + ",";
            // stamp is printed in hex like the IDs; a negative value prints in two's-complement
            // form, so -1 becomes "ffffffffffffffff".
            ret += stamp.ToString("x") + ",";
            return ret;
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
			if (!ParseULong(ref p, ref EndPointID))
                return false;
            if (!ParseLong(ref p, ref stamp))
                return false;
            return true;	
        }
    }
    /// <summary>
    /// Derives from ProtocolToClient rather than ProtocolBase, so base.PackMembers and
    /// base.UnpackMembers handle whatever that class adds ahead of EndPointID; unlike the request
    /// it carries no login_id.
    /// </summary>
    public class A2M_GetInviteBattleFriend : ProtocolToClient
    {
		public ulong EndPointID;
        public CLIENT_FRIEND_DATA[] Friends;
        public long stamp;

        public A2M_GetInviteBattleFriend()
        {
            ID = ProtocolID.A2M_GetInviteBattleFriend;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Field order is EndPointID, the friend array, then stamp; UnpackMembers must keep the
        /// same order for stamp to be read from the right bytes.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.Pack_uint64(EndPointID);
            packer.PackArray(Friends);
            packer.Pack_int64(stamp);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        /// <summary>
        /// Friends is replaced by a newly read array on every unpack, and stamp can only be read
        /// after the whole array has been consumed.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			EndPointID = Unpacker.Get_uint64();
            Friends = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
            stamp = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
			// The text form begins directly with EndPointID after the base block because this
			// class has no login_id, which is why DefaultParse starts with ParseULong instead of
			// ParseLong.
			ret += EndPointID.ToString("x") + ",";
            ret += ArrayToString(Friends) + ",";
            ret += stamp.ToString("x") + ",";
            return ret;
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseULong(ref p, ref EndPointID))
                return false;
            if (!ParseArray(ref p, out Friends))
                return false;
            if (!ParseLong(ref p, ref stamp))
                return false;
            return true;	
        }
    }

    /* FinishQuest */
    public class M2A_FinishQuest : ProtocolBase
    {
        public long login_id;
		public ulong EndPointID;
        /// <summary>
        /// Sent as an unsigned 32-bit value between EndPointID and the reward string.
        /// </summary>
        public uint uAddPoint;
        /// <summary>
        /// Starts as an empty string so a newly built message packs and prints an empty reward
        /// string rather than null.
        /// </summary>
        public string pRewardString = string.Empty;

        public M2A_FinishQuest()
        {
            ID = ProtocolID.M2A_FinishQuest;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// The variable-length string is written last, after login_id, EndPointID and uAddPoint, so
        /// all fixed-width values come before it.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.Pack_uint32(uAddPoint);
            packer.Pack_string(pRewardString);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
            uAddPoint = Unpacker.Get_uint32();
            // Get_string reads back the string written by Pack_string; it must stay at the same
            // position as on the packing side.
            pRewardString = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            ret += login_id.ToString("x") + ",";
			ret += EndPointID.ToString("x") + ",";
            ret += uAddPoint.ToString("x") + ",";
            // Unlike the numeric fields, the reward string is appended as it is rather than in
            // hex.
            ret += pRewardString + ",";
            return ret;
        }
        /// <summary>
        /// Parses login_id, EndPointID, uAddPoint and pRewardString in that order, mirroring
        /// DefaultToString; the same empty-string and leading-brace rules apply as in the other
        /// classes.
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
			if (!ParseULong(ref p, ref EndPointID))
                return false;
            if (!ParseUInt(ref p, ref uAddPoint))
                return false;
            if (!ParseString(ref p, ref pRewardString))
                return false;
            return true;	
        }
    }
    /// <summary>
    /// Derives from ProtocolToClient and carries an endpoint ID, a reward string and a nested
    /// M2C_PointsData message, with no login_id.
    /// </summary>
    public class A2M_FinishQuest : ProtocolToClient
    {
		public ulong EndPointID;
        /// <summary>
        /// Defaults to an empty string for the same reason as in M2A_FinishQuest.
        /// </summary>
        public string pRewardString = string.Empty;
        /// <summary>
        /// A nested message, packed through PackProtocolBase and read back with
        /// GetProtocolBase&lt;M2C_PointsData&gt;.
        /// </summary>
        public M2C_PointsData aPointsData;

        public A2M_FinishQuest()
        {
            ID = ProtocolID.A2M_FinishQuest;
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
			packer.Pack_uint64(EndPointID);
            packer.Pack_string(pRewardString);
            // The nested message is written through its own packing after the string;
            // UnpackMembers reads it at the same position, so its packing and unpacking must
            // consume the same bytes.
            packer.PackProtocolBase(aPointsData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			EndPointID = Unpacker.Get_uint64();
            pRewardString = Unpacker.Get_string();
            // aPointsData is replaced by whatever GetProtocolBase returns on every unpack.
            aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
			ret += EndPointID.ToString("x") + ",";
            ret += pRewardString + ",";
            // The nested message's text is wrapped in its own braces and followed by a comma, so
            // the outer text still has one comma-terminated item per field.
            ret += "{" + aPointsData.ToString() + "},";
            return ret;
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
			if (!ParseULong(ref p, ref EndPointID))
                return false;
            if (!ParseString(ref p, ref pRewardString))
                return false;
            // ParseProtocol assigns aPointsData through out, so its previous value is always
            // replaced once this step is reached.
            if (!ParseProtocol(ref p, out aPointsData))
                return false;
            return true;	
        }
    }

    /// <summary>
    /// Carries login and endpoint IDs, a whole C2M_StartAdvanture message embedded as a field, and
    /// a signed 32-bit nDiscount after it.
    /// </summary>
    public class M2A_StartAdvanture : ProtocolBase
    {
        public long login_id;
		public ulong EndPointID;
        /// <summary>
        /// Because the nested message is embedded whole, this message's layout changes whenever
        /// C2M_StartAdvanture's own packing changes.
        /// </summary>
        public C2M_StartAdvanture StartAdvantureDatas;

        /// <summary>
        /// Packed as a signed 32-bit value after the nested message.
        /// </summary>
        public int nDiscount;

        public M2A_StartAdvanture()
        {
            ID = ProtocolID.M2A_StartAdvanture;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Layout is base fields, login_id, EndPointID, the nested StartAdvantureDatas, then
        /// nDiscount.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.PackProtocolBase(StartAdvantureDatas);
            packer.Pack_int32(nDiscount);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
            // nDiscount is read after the nested message, so the nested unpack must consume
            // exactly the bytes its pack wrote, or nDiscount is read from the wrong offset.
            StartAdvantureDatas = Unpacker.GetProtocolBase<C2M_StartAdvanture>();

            nDiscount = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            ret += login_id.ToString("x") + ",";
			ret += EndPointID.ToString("x") + ",";
            ret += "{" + StartAdvantureDatas.ToString() + "},";

            // A negative nDiscount prints in two's-complement hex, for example -1 becomes
            // "ffffffff".
            ret += nDiscount.ToString("x") + ",";

            return ret;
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
			if (!ParseULong(ref p, ref EndPointID))
                return false;
            // The nested message's text is read back here with ParseProtocol before nDiscount,
            // keeping the order DefaultToString used.
            if (!ParseProtocol(ref p, out StartAdvantureDatas))
                return false;

            if (!ParseInt(ref p, ref nDiscount))
                return false;

            return true;	
        }        
    }
    /// <summary>
    /// Derives from ProtocolToClient and carries an endpoint ID plus two nested messages: a
    /// C2M_StartAdvanture and an M2C_PointsData.
    /// </summary>
    public class A2M_StartAdvanture : ProtocolToClient
    {
		public ulong EndPointID;
        public C2M_StartAdvanture StartAdvantureDatas;
        public M2C_PointsData aPointsData;

        public A2M_StartAdvanture()
        {
            ID = ProtocolID.A2M_StartAdvanture;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// The two nested messages follow EndPointID back to back, StartAdvantureDatas first and
        /// aPointsData second, and UnpackMembers reads them in that order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
			packer.Pack_uint64(EndPointID);
            packer.PackProtocolBase(StartAdvantureDatas);
            packer.PackProtocolBase(aPointsData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        /// <summary>
        /// Each nested message is read with its own type argument; swapping the order here without
        /// swapping it in PackMembers would decode one message's bytes as the other type.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
			EndPointID = Unpacker.Get_uint64();
            StartAdvantureDatas = Unpacker.GetProtocolBase<C2M_StartAdvanture>();
            aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
			ret += EndPointID.ToString("x") + ",";
            // Each nested message's text is wrapped in braces and ends with a comma, matching the
            // pattern used for nested fields elsewhere in this document.
            ret += "{" + StartAdvantureDatas.ToString() + "},";
            ret += "{" + aPointsData.ToString() + "},";
            return ret;
        }
        /// <summary>
        /// Parses EndPointID, then the two nested messages in packing order; both are assigned
        /// through out parameters, so they are replaced once parsing reaches them.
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
			if (!ParseULong(ref p, ref EndPointID))
                return false;
            if (!ParseProtocol(ref p, out StartAdvantureDatas))
                return false;
            if (!ParseProtocol(ref p, out aPointsData))
                return false;
            return true;	
        }
    }

    /* 챕터정보 저장 및 삭제 요청*/
    public class M2A_SaveAdvanture : ProtocolBase
    {
        /// <summary>
        /// Written first after the base fields, followed by the DB type byte and the adventure
        /// array.
        /// </summary>
        public long login_id;
        /// <summary>
        /// Meant for values of the DBTYPE enum declared below, but kept as a plain byte; nothing
        /// here checks it, so any byte is packed, unpacked and parsed unchanged, and a new instance
        /// holds 0, which is not a member of DBTYPE.
        /// </summary>
        public byte cDBType;
        public DB_ADVANTURE_DATA[] AdvantureDatas;

        public M2A_SaveAdvanture()
        {
            ID = ProtocolID.M2A_SaveAdvanture;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// The byte underlying type lets a member be cast straight into cDBType:
        /// (byte)DBTYPE.UPDATE is 2.
        /// </summary>
        public enum DBTYPE : byte
        {
            INSERT = 1,
            UPDATE = 2,
        }
        /// <summary>
        /// Layout is base fields, login_id, cDBType, then the DB_ADVANTURE_DATA array.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_byte(cDBType);
            packer.PackArray(AdvantureDatas);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            cDBType = Unpacker.Get_byte();
            // The array is read back as DB_ADVANTURE_DATA elements to match PackArray; each
            // element's own unpacking decides how many bytes it takes.
            AdvantureDatas = Unpacker.GetArray_ProtocolBase<DB_ADVANTURE_DATA>();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            ret += login_id.ToString("x") + ",";
            ret += cDBType.ToString("x") + ",";
            ret += ArrayToString(AdvantureDatas) + ",";
            return ret;
        }
        /// <summary>
        /// Parses login_id, cDBType, then the array, mirroring DefaultToString; the array is
        /// assigned through out once parsing reaches it.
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseByte(ref p, ref cDBType))
                return false;
            if (!ParseArray(ref p, out AdvantureDatas))
                return false;
            return true;	
        }
    }
    /// <summary>
    /// Carries a login ID and a variable-length array of byte indexes.
    /// </summary>
    public class M2A_RemoveAdvanture : ProtocolBase
    {
        public long login_id;
        /// <summary>
        /// Starts as an empty array so a newly built message packs and prints zero indexes instead
        /// of a null array.
        /// </summary>
        public byte[] cIndexs = new byte[0];

        public M2A_RemoveAdvanture()
        {
            ID = ProtocolID.M2A_RemoveAdvanture;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Layout is base fields, login_id, then the byte array through the byte[] form of
        /// PackArray.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.PackArray(cIndexs);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            // GetArray_byte reads back the byte array written by PackArray, replacing the initial
            // empty array.
            cIndexs = Unpacker.GetArray_byte();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            ret += login_id.ToString("x") + ",";
            // ArrayToString renders the whole index array as one comma-terminated item, which the
            // byte[] form of ParseArray reads back in DefaultParse.
            ret += ArrayToString(cIndexs) + ",";
            return ret;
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseArray(ref p, out cIndexs))
                return false;
            return true;	
        }
    }

    /* 다음 페이지 로드 */
    public class M2C_LoadLevelRankTable : ProtocolBase
    {
        /// <summary>
        /// Written first after the base fields, before the two page numbers.
        /// </summary>
        public DB_HERO_RANK_DATA[] HeroDBData;
        /// <summary>
        /// Both page numbers are signed 32-bit values, nPage before nMaxPage, in binary and in text
        /// alike.
        /// </summary>
        public int nPage, nMaxPage;

        public M2C_LoadLevelRankTable()
        {
            ID = ProtocolID.M2C_LoadLevelRankTable;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// Layout is base fields, the DB_HERO_RANK_DATA array, nPage, then nMaxPage; UnpackMembers
        /// mirrors it.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(HeroDBData);
            packer.Pack_int32(nPage);
            packer.Pack_int32(nMaxPage);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            HeroDBData = Unpacker.GetArray_ProtocolBase<DB_HERO_RANK_DATA>();
            nPage = Unpacker.Get_int32();
            nMaxPage = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            ret += ArrayToString(HeroDBData) + ",";
            // Page numbers print in hex, so page 10 appears as "a" and page 16 as "10".
            ret += nPage.ToString("x") + ",";
            ret += nMaxPage.ToString("x") + ",";
            return ret;
        }
        /// <summary>
        /// Parses the array, then nPage, then nMaxPage; if nPage fails, nMaxPage keeps its previous
        /// value and the method returns false.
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseArray(ref p, out HeroDBData))
                return false;
            if (!ParseInt(ref p, ref nPage))
                return false;
            if (!ParseInt(ref p, ref nMaxPage))
                return false;
            return true;	
        }        
    }
    /// <summary>
    /// Carries a single page number; M2A_LoadLevelRankTable below carries the same page number with
    /// login and endpoint IDs in front.
    /// </summary>
    public class C2M_LoadLevelRankTable : ProtocolBase
    {
        public int nPage;

        public C2M_LoadLevelRankTable()
        {
            ID = ProtocolID.C2M_LoadLevelRankTable;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// The only own field is nPage, written as a signed 32-bit value after the base fields.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(nPage);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nPage = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            // With an empty base text and nPage 3 the result is "{},3,".
            ret += nPage.ToString("x") + ",";
            return ret;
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseInt(ref p, ref nPage))
                return false;
            return true;	
        }        
    }
    /// <summary>
    /// Carries login_id, EndPointID and nPage, in that order, after the base fields.
    /// </summary>
    public class M2A_LoadLevelRankTable : ProtocolBase
    {
        public long login_id;
		public ulong EndPointID;
        public int nPage;        

        public M2A_LoadLevelRankTable()
        {
            ID = ProtocolID.M2A_LoadLevelRankTable;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        /// <summary>
        /// nPage comes last, after the two 64-bit IDs, so it starts 16 bytes past the end of the
        /// base fields.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
			packer.Pack_uint64(EndPointID);
            packer.Pack_int32(nPage);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
			EndPointID = Unpacker.Get_uint64();
            nPage = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
                ret = "{" + ret + "},";
            else
                ret = "{},";
            ret += login_id.ToString("x") + ",";
			ret += EndPointID.ToString("x") + ",";
            ret += nPage.ToString("x") + ",";
            return ret;
        }
        /// <summary>
        /// Parses login_id, EndPointID and nPage in the order DefaultToString wrote them, with the
        /// same empty-string and leading-brace handling as the other classes.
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
                int idx = p.IndexOf("},");
                if (idx >= 0)
                    p = p.Substring(idx + 2);
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
			if (!ParseULong(ref p, ref EndPointID))
                return false;
            if (!ParseInt(ref p, ref nPage))
                return false;
            return true;	
        }        
    }
}
