/*
 * Defines message classes that can each turn themselves into a byte buffer and back, and into a
 * comma-separated text line and back. Every class sets its ID in its constructor. DefaultPack
 * optionally writes that ID as an unsigned 32-bit value, then calls PackMembers, which lets the
 * base class write its members first and then writes its own fields in a fixed order;
 * DefaultUnpack and UnpackMembers read the same fields in the same order. DefaultToString and
 * DefaultParse are the matching text pair: they wrap the base class's text in braces and write
 * numbers in hexadecimal. Neither format records field names, so a field added to one method of a
 * pair must be added at the same position in the other.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries login_id, an enable flag and a list of tech records. After whatever the base class
    /// writes, the fields go on the wire as login_id, bEnable, allTechData.
    /// </summary>
    public class A2M_EnablePlayMoneyTree : ProtocolBase
    {
        public long login_id;
        public bool bEnable;
        /// <summary>
        /// Starts as an empty array rather than null, so PackMembers and ArrayToString can run on a
        /// fresh instance. UnpackMembers and DefaultParse assign a new array to this field instead
        /// of filling the existing one.
        /// </summary>
        public DB_TECH_DATA[] allTechData = new DB_TECH_DATA[0];
        public A2M_EnablePlayMoneyTree()
        {
            ID = ProtocolID.A2M_EnablePlayMoneyTree;
        }
        /// <summary>
        /// Builds Data from scratch on each call. With packID true the buffer begins with ID as an
        /// unsigned 32-bit value; otherwise it holds only the members. The reader must pass the
        /// same flag to DefaultUnpack, or the first member bytes are read as the ID, or the ID is
        /// read as the first member.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }
            PackMembers(ref packer);
            // Overwrites Data, so the result of any earlier packing of this instance is replaced.
            Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            // The base class writes first, so its members always come before login_id in the
            // buffer. UnpackMembers reads them in that same order.
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_boolean(bEnable);
            packer.PackArray(allTechData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                // Runs only when the buffer was packed with packID true. The enum cast accepts any
                // 32-bit value, so an unknown number still becomes a ProtocolID value.
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            // Stores the unpacker's final Index, so a caller can tell how far into UnpackData this
            // message reached.
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            bEnable = Unpacker.Get_boolean();
            allTechData = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
        }
        public override string DefaultToString()
        {
            // The base class's text is wrapped in braces, or written as '{},' when it is empty.
            // The message text therefore always opens with a braced section.
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            // Written in hexadecimal with no prefix. A login_id of 255 becomes 'ff,', and -1
            // becomes 'ffffffffffffffff,' because formatting a long with x writes its two's
            // complement bits.
            result = result + login_id.ToString("x") + ",";
            // Booleans are written as 1 or 0, each followed by a comma.
            result += bEnable ? "1," : "0,";
            result = result + ArrayToString(allTechData) + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field unchanged, so parsing ''
            // keeps the constructor defaults.
            if (p == string.Empty)
            {
                return true;
            }
            // Without a leading brace, no base section is parsed and the fields are read from the
            // start of p.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                // After the base parser runs, everything up to and including the first '},' is
                // dropped. Example: for text '{},ff,1,...' the opening brace is removed; if the
                // base parser leaves '},ff,1,...', then n is 0 and p becomes 'ff,1,...'. If no
                // '},' is found, p stays as the base parser left it.
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            // Each parser consumes its field from the front of p. The first failure returns false
            // at once: earlier fields keep what their parsers assigned, and later fields are not
            // touched.
            if (!ParseLong(ref p, ref login_id))
            {
                return false;
            }
            if (!ParseBool(ref p, ref bEnable))
            {
                return false;
            }
            if (!ParseArray(ref p, out allTechData))
            {
                return false;
            }
            return true;
        }
    };
    /// <summary>
    /// Has the same payload as A2M_EnablePlayMoneyTree but without login_id. The two layouts are
    /// not interchangeable: reading one as the other misaligns every field after the base members.
    /// </summary>
    public class M2C_EnablePlayMoneyTree : ProtocolBase
    {
        public bool bEnable;
        /// <summary>
        /// Empty by default for the same reason as in A2M_EnablePlayMoneyTree: packing or printing
        /// a fresh instance needs an array, not null.
        /// </summary>
        public DB_TECH_DATA[] allTechData = new DB_TECH_DATA[0];
        public M2C_EnablePlayMoneyTree()
        {
            ID = ProtocolID.M2C_EnablePlayMoneyTree;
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
            // bEnable comes directly after the base members here, because this message has no
            // login_id.
            packer.Pack_boolean(bEnable);
            packer.PackArray(allTechData);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            bEnable = Unpacker.Get_boolean();
            allTechData = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            // For bEnable true the text is the braced base section, then '1,', then the
            // ArrayToString text of allTechData and a final comma.
            result += bEnable ? "1," : "0,";
            result = result + ArrayToString(allTechData) + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            // Uses the same empty-input rule as the other messages: '' parses successfully and
            // changes nothing.
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            // Reads the fields in the order DefaultToString wrote them: bEnable first, then
            // allTechData.
            if (!ParseBool(ref p, ref bEnable))
            {
                return false;
            }
            if (!ParseArray(ref p, out allTechData))
            {
                return false;
            }
            return true;
        }
    };
    /// <summary>
    /// Carries an endpoint number, login_id, a name and a one-byte cSex. A2M_RandomName has these
    /// four fields in the same order and adds cResult at the end.
    /// </summary>
    public class M2A_RandomName : ProtocolBase
    {
        public System.UInt64 EndPointID;
        public long login_id;
        public string pName;
        public System.Byte cSex;
        public M2A_RandomName()
        {
            ID = ProtocolID.M2A_RandomName;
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
            packer.Pack_uint64(EndPointID);
            packer.Pack_int64(login_id);
            // The string sits between fixed-width fields, so where cSex starts depends on how much
            // space the packed name takes. The string must therefore be read back with Get_string
            // at the same position.
            packer.Pack_string(pName);
            packer.Pack_byte(cSex);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // EndPointID is read with Get_uint64, not Get_int64, matching Pack_uint64 on the
            // writing side.
            EndPointID = Unpacker.Get_uint64();
            login_id = Unpacker.Get_int64();
            pName = Unpacker.Get_string();
            cSex = Unpacker.Get_byte();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            // EndPointID is unsigned, so its hex text never carries a sign; the value 4096 becomes
            // '1000,'.
            result = result + EndPointID.ToString("x") + ",";
            result = result + login_id.ToString("x") + ",";
            // pName is written as it is, not in hexadecimal like the numbers around it.
            result = result + pName + ",";
            result = result + cSex.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            // Fields are parsed back in the order they were written: EndPointID with ParseULong to
            // match its unsigned type, then login_id, pName and cSex.
            if (!ParseULong(ref p, ref EndPointID))
            {
                return false;
            }
            if (!ParseLong(ref p, ref login_id))
            {
                return false;
            }
            if (!ParseString(ref p, ref pName))
            {
                return false;
            }
            if (!ParseByte(ref p, ref cSex))
            {
                return false;
            }
            return true;
        }
    };
    /// <summary>
    /// Bundles a player record and a hero record with login_id and EndPointID. Although login_id is
    /// declared first, the player record comes first on the wire, in text and in parsing.
    /// </summary>
    public class M2A_CreateRole : ProtocolBase
    {
        public long login_id;
        public System.UInt64 EndPointID;
        /// <summary>
        /// Starts as an empty record, so packing or printing a fresh instance does not run into
        /// null. UnpackMembers and DefaultParse assign new objects to this field.
        /// </summary>
        public PlayerDBData playerdbdata = new PlayerDBData();
        public DB_HERO_DATA dbHeroData = new DB_HERO_DATA();
        public M2A_CreateRole()
        {
            ID = ProtocolID.M2A_CreateRole;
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
            // Nested records are written with false and read back in UnpackMembers with
            // GetProtocolBase(false). The two flags must match, or the writer and reader disagree
            // on how the nested record is laid out.
            packer.PackProtocolBase(playerdbdata, false);
            packer.Pack_int64(login_id);
            packer.Pack_uint64(EndPointID);
            packer.PackProtocolBase(dbHeroData, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The existing playerdbdata is not passed in, so this line replaces the reference. Any
            // code still holding the old object keeps its old values.
            playerdbdata = Unpacker.GetProtocolBase<PlayerDBData>(false);
            login_id = Unpacker.Get_int64();
            EndPointID = Unpacker.Get_uint64();
            dbHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            // Each nested record goes into braces using its own ToString, and DefaultParse reads
            // it back with ParseProtocol at the same position.
            result = result + "{" + playerdbdata.ToString() + "},";
            result = result + login_id.ToString("x") + ",";
            result = result + EndPointID.ToString("x") + ",";
            result = result + "{" + dbHeroData.ToString() + "},";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            // ParseProtocol takes an out parameter, so playerdbdata is reassigned even when this
            // call returns false and parsing stops.
            if (!ParseProtocol(ref p, out playerdbdata))
            {
                return false;
            }
            if (!ParseLong(ref p, ref login_id))
            {
                return false;
            }
            // EndPointID comes after login_id in this message, which is the reverse of
            // M2A_RandomName and A2M_RandomName.
            if (!ParseULong(ref p, ref EndPointID))
            {
                return false;
            }
            if (!ParseProtocol(ref p, out dbHeroData))
            {
                return false;
            }
            return true;
        }
    };
    /// <summary>
    /// Derives from ProtocolToClient rather than ProtocolBase. The base calls in every method run
    /// that class's versions, so its members come ahead of EndPointID in both the buffer and the
    /// text.
    /// </summary>
    public class A2M_CreateRole : ProtocolToClient
    {
        public System.UInt64 EndPointID;
        /// <summary>
        /// A single byte written and printed as a hex number, so its values 0 to 255 appear as '0'
        /// to 'ff'.
        /// </summary>
        public System.Byte cResult;
        public DB_HERO_DATA dbHeroData = new DB_HERO_DATA();
        public A2M_CreateRole()
        {
            ID = ProtocolID.A2M_CreateRole;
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
            packer.Pack_uint64(EndPointID);
            packer.Pack_byte(cResult);
            // The hero record is the last field, so the nested record's layout decides where this
            // message ends and what UnpackedIndex reports.
            packer.PackProtocolBase(dbHeroData, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            EndPointID = Unpacker.Get_uint64();
            cResult = Unpacker.Get_byte();
            // Assigns the record returned by GetProtocolBase, replacing the default empty
            // DB_HERO_DATA created with the instance.
            dbHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            result = result + EndPointID.ToString("x") + ",";
            result = result + cResult.ToString("x") + ",";
            // The nested hero text is wrapped in braces plus a comma, matching what ParseProtocol
            // reads in DefaultParse.
            result = result + "{" + dbHeroData.ToString() + "},";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                // The braced section is handed to ProtocolToClient's parser, and the '},' skip
                // below then drops whatever that parser left up to the closing marker.
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            if (!ParseULong(ref p, ref EndPointID))
            {
                return false;
            }
            if (!ParseByte(ref p, ref cResult))
            {
                return false;
            }
            // The hero record is parsed last, matching both its wire position and its text
            // position.
            if (!ParseProtocol(ref p, out dbHeroData))
            {
                return false;
            }
            return true;
        }
    };
    /// <summary>
    /// Nests two complete messages after a one-byte cResult. Each nested message's base members and
    /// fields are packed inline into this buffer rather than sent on their own.
    /// </summary>
    public class M2C_CreateRole : ProtocolBase
    {
        public System.Byte cResult;
        /// <summary>
        /// UpdateData and SelfData start as fresh objects, so DefaultToString can call their
        /// ToString on a new instance without a null check.
        /// </summary>
        public M2C_LoadMainWndData UpdateData = new M2C_LoadMainWndData();
        public M2C_SelfData SelfData = new M2C_SelfData();
        public M2C_CreateRole()
        {
            ID = ProtocolID.M2C_CreateRole;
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
            packer.Pack_byte(cResult);
            // UpdateData is written before SelfData, and UnpackMembers, DefaultToString and
            // DefaultParse all keep that order.
            packer.PackProtocolBase(UpdateData, false);
            packer.PackProtocolBase(SelfData, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cResult = Unpacker.Get_byte();
            // Each nested message is read with false, matching the false used when packing. Their
            // IDs are never read here, so the types given to GetProtocolBase decide how the bytes
            // are interpreted.
            UpdateData = Unpacker.GetProtocolBase<M2C_LoadMainWndData>(false);
            SelfData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            result = result + cResult.ToString("x") + ",";
            // Each nested message contributes a braced section, so the text holds three braced
            // sections in a row: the base part, UpdateData and SelfData.
            result = result + "{" + UpdateData.ToString() + "},";
            result = result + "{" + SelfData.ToString() + "},";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            if (!ParseByte(ref p, ref cResult))
            {
                return false;
            }
            // The out parameters mean UpdateData, and later SelfData, are reassigned by their
            // parse calls even when a call fails.
            if (!ParseProtocol(ref p, out UpdateData))
            {
                return false;
            }
            if (!ParseProtocol(ref p, out SelfData))
            {
                return false;
            }
            return true;
        }
    };
    public class A2M_OpenHeroWnd : ProtocolBase
    {
        public System.UInt64 EndPointID;
        /// <summary>
        /// Written as a signed 64-bit value and shown in hex in text, so 255 appears as 'ff,'.
        /// </summary>
        public long lCreateTime;
        /// <summary>
        /// Like the other messages, dbHeroData starts as an empty record, so a fresh instance can
        /// be packed or turned into text before a caller assigns it.
        /// </summary>
        public DB_HERO_DATA dbHeroData = new DB_HERO_DATA();
        public A2M_OpenHeroWnd()
        {
            ID = ProtocolID.A2M_OpenHeroWnd;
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
            packer.Pack_uint64(EndPointID);
            // lCreateTime sits between EndPointID and the hero record, and the other three methods
            // use the same position.
            packer.Pack_int64(lCreateTime);
            packer.PackProtocolBase(dbHeroData, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            EndPointID = Unpacker.Get_uint64();
            lCreateTime = Unpacker.Get_int64();
            // Replaces dbHeroData with the record read from the buffer, in the same way as the
            // other messages that carry DB_HERO_DATA.
            dbHeroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            result = result + EndPointID.ToString("x") + ",";
            result = result + lCreateTime.ToString("x") + ",";
            result = result + "{" + dbHeroData.ToString() + "},";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            if (!ParseULong(ref p, ref EndPointID))
            {
                return false;
            }
            // Parsed with ParseLong because lCreateTime is signed, unlike EndPointID just before
            // it.
            if (!ParseLong(ref p, ref lCreateTime))
            {
                return false;
            }
            if (!ParseProtocol(ref p, out dbHeroData))
            {
                return false;
            }
            return true;
        }
    };
    /// <summary>
    /// The smallest message here: after the base members it carries only EndPointID. Packed with
    /// packID true, it is the 32-bit ID, then the base members, then this one value.
    /// </summary>
    public class A2M_NameIsRepeat : ProtocolBase
    {
        public System.UInt64 EndPointID;
        public A2M_NameIsRepeat()
        {
            ID = ProtocolID.A2M_NameIsRepeat;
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
            packer.Pack_uint64(EndPointID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            EndPointID = Unpacker.Get_uint64();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            // For EndPointID 0 the text is the base section followed by '0,'.
            result = result + EndPointID.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            // A single field, so parsing succeeds or fails on EndPointID alone once the base
            // section is skipped.
            if (!ParseULong(ref p, ref EndPointID))
            {
                return false;
            }
            return true;
        }
    };
    /// <summary>
    /// Has the same first four fields as M2A_RandomName, in the same order, followed by cResult.
    /// </summary>
    public class A2M_RandomName : ProtocolBase
    {
        public System.UInt64 EndPointID;
        public long login_id;
        public string pName;
        public System.Byte cSex;
        public System.Byte cResult;
        public A2M_RandomName()
        {
            ID = ProtocolID.A2M_RandomName;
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
            packer.Pack_uint64(EndPointID);
            packer.Pack_int64(login_id);
            packer.Pack_string(pName);
            packer.Pack_byte(cSex);
            // cResult is the last field written, so it is also the last one read, printed and
            // parsed.
            packer.Pack_byte(cResult);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            EndPointID = Unpacker.Get_uint64();
            login_id = Unpacker.Get_int64();
            pName = Unpacker.Get_string();
            cSex = Unpacker.Get_byte();
            cResult = Unpacker.Get_byte();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            result = result + EndPointID.ToString("x") + ",";
            result = result + login_id.ToString("x") + ",";
            result = result + pName + ",";
            result = result + cSex.ToString("x") + ",";
            // cResult prints as bare hex, so a value of 10 appears as 'a,'.
            result = result + cResult.ToString("x") + ",";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            if (!ParseULong(ref p, ref EndPointID))
            {
                return false;
            }
            if (!ParseLong(ref p, ref login_id))
            {
                return false;
            }
            if (!ParseString(ref p, ref pName))
            {
                return false;
            }
            if (!ParseByte(ref p, ref cSex))
            {
                return false;
            }
            // A failure here leaves the four earlier fields already assigned by their parsers.
            if (!ParseByte(ref p, ref cResult))
            {
                return false;
            }
            return true;
        }
    };
    /// <summary>
    /// Holds one mail record. The order used on the wire and in text differs from the order the
    /// fields are declared: after lRAid come pTitle and pContent, then lCTime, the three flags,
    /// sSName, the 64-bit values ending with iHeroLv, the two 32-bit values and bIsGet.
    /// </summary>
    public class DB_MAIL_DATA : ProtocolBase
    {
        public long lID;
        public System.Byte cType;
        public long lSAid;
        public long lRAid;
        public long lCTime;
        public bool bIsRead;
        public bool bSDel;
        public bool bRDel;
        public long iFreepoints;
        public long iMoney;
        public long iItemID;
        public long iHeroID;
        public System.Int32 iPvPPoint;
        public System.Int32 iPvEPoint;
        public bool bIsGet;
        /// <summary>
        /// The three strings start empty rather than null, so a fresh record has text, not null, in
        /// each string field.
        /// </summary>
        public string pTitle = string.Empty;
        public string pContent = string.Empty;
        public string sSName = string.Empty;
        /// <summary>
        /// iHeroLv starts at 1, while every other numeric field starts at 0. A record built by the
        /// parameterless constructor or by CreateNewSystemMail therefore carries 1 here until it is
        /// set.
        /// </summary>
        public long iHeroLv = 1L;
        public DB_MAIL_DATA()
        {
            ID = ProtocolID.DB_MAIL_DATA;
        }
        /// <summary>
        /// Copies every field from a DB_MAIL record and sets ID as the parameterless constructor
        /// does.
        /// </summary>
        public DB_MAIL_DATA(DB_MAIL aMail)
        {
            ID = ProtocolID.DB_MAIL_DATA;
            // Strings are copied as references. .NET strings are immutable, so later changes to
            // aMail replace its strings rather than alter these.
            lID = aMail.lID;
            cType = aMail.cType;
            lRAid = aMail.lRAid;
            lSAid = aMail.lSAid;
            pTitle = aMail.pTitle;
            pContent = aMail.pContent;
            lCTime = aMail.lCTime;
            bIsRead = aMail.bIsRead;
            bSDel = aMail.bSDel;
            bRDel = aMail.bRDel;
            sSName = aMail.sSName;
            iFreepoints = aMail.iFreepoints;
            iMoney = aMail.iMoney;
            iItemID = aMail.iItemID;
            iHeroID = aMail.iHeroID;
            iHeroLv = aMail.iHeroLv;
            iPvPPoint = aMail.iPvPPoint;
            iPvEPoint = aMail.iPvEPoint;
            bIsGet = aMail.bIsGet;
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
            // This list is the wire order, and UnpackMembers must follow it exactly.
            packer.Pack_int64(lID);
            packer.Pack_byte(cType);
            packer.Pack_int64(lSAid);
            packer.Pack_int64(lRAid);
            packer.Pack_string(pTitle);
            packer.Pack_string(pContent);
            packer.Pack_int64(lCTime);
            packer.Pack_boolean(bIsRead);
            packer.Pack_boolean(bSDel);
            packer.Pack_boolean(bRDel);
            packer.Pack_string(sSName);
            packer.Pack_int64(iFreepoints);
            packer.Pack_int64(iMoney);
            packer.Pack_int64(iItemID);
            packer.Pack_int64(iHeroID);
            packer.Pack_int64(iHeroLv);
            // iPvPPoint and iPvEPoint are the only 32-bit integers here; apart from cType, every
            // other number is 64-bit. Changing a field's width shifts the position of every field
            // after it.
            packer.Pack_int32(iPvPPoint);
            packer.Pack_int32(iPvEPoint);
            packer.Pack_boolean(bIsGet);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lID = Unpacker.Get_int64();
            cType = Unpacker.Get_byte();
            lSAid = Unpacker.Get_int64();
            lRAid = Unpacker.Get_int64();
            pTitle = Unpacker.Get_string();
            pContent = Unpacker.Get_string();
            lCTime = Unpacker.Get_int64();
            bIsRead = Unpacker.Get_boolean();
            bSDel = Unpacker.Get_boolean();
            bRDel = Unpacker.Get_boolean();
            sSName = Unpacker.Get_string();
            iFreepoints = Unpacker.Get_int64();
            iMoney = Unpacker.Get_int64();
            iItemID = Unpacker.Get_int64();
            iHeroID = Unpacker.Get_int64();
            iHeroLv = Unpacker.Get_int64();
            // Get_int32 must stay paired with Pack_int32 for these two fields. A different width
            // would misread them and every field after them.
            iPvPPoint = Unpacker.Get_int32();
            iPvEPoint = Unpacker.Get_int32();
            bIsGet = Unpacker.Get_boolean();
        }
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty)
            {
                result = "{" + result + "},";
            }
            else
            {
                result = "{},";
            }
            result = result + lID.ToString("x") + ",";
            result = result + cType.ToString("x") + ",";
            result = result + lSAid.ToString("x") + ",";
            result = result + lRAid.ToString("x") + ",";
            result = result + pTitle + ",";
            result = result + pContent + ",";
            result = result + lCTime.ToString("x") + ",";
            // Each of the three flags becomes a 1 or 0 followed by a comma, in the same order as
            // in the wire format.
            result += bIsRead ? "1," : "0,";
            result += bSDel ? "1," : "0,";
            result += bRDel ? "1," : "0,";
            result = result + sSName + ",";
            result = result + iFreepoints.ToString("x") + ",";
            result = result + iMoney.ToString("x") + ",";
            result = result + iItemID.ToString("x") + ",";
            result = result + iHeroID.ToString("x") + ",";
            result = result + iHeroLv.ToString("x") + ",";
            // These are 32-bit values, so -1 prints as 'ffffffff', while -1 in a long field prints
            // as sixteen f characters.
            result = result + iPvPPoint.ToString("x") + ",";
            result = result + iPvEPoint.ToString("x") + ",";
            result += bIsGet ? "1," : "0,";
            return result;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int n = p.IndexOf("},");
                if (n >= 0)
                {
                    p = p.Substring(n + 2);
                }
            }
            // Every text field is parsed in the order DefaultToString wrote it. The parser type
            // follows each field's type: ParseLong for the 64-bit values, ParseByte for cType,
            // ParseInt for the two 32-bit values and ParseBool for the flags.
            if (!ParseLong(ref p, ref lID))
            {
                return false;
            }
            if (!ParseByte(ref p, ref cType))
            {
                return false;
            }
            if (!ParseLong(ref p, ref lSAid))
            {
                return false;
            }
            if (!ParseLong(ref p, ref lRAid))
            {
                return false;
            }
            if (!ParseString(ref p, ref pTitle))
            {
                return false;
            }
            if (!ParseString(ref p, ref pContent))
            {
                return false;
            }
            if (!ParseLong(ref p, ref lCTime))
            {
                return false;
            }
            if (!ParseBool(ref p, ref bIsRead))
            {
                return false;
            }
            if (!ParseBool(ref p, ref bSDel))
            {
                return false;
            }
            if (!ParseBool(ref p, ref bRDel))
            {
                return false;
            }
            if (!ParseString(ref p, ref sSName))
            {
                return false;
            }
            if (!ParseLong(ref p, ref iFreepoints))
            {
                return false;
            }
            if (!ParseLong(ref p, ref iMoney))
            {
                return false;
            }
            if (!ParseLong(ref p, ref iItemID))
            {
                return false;
            }
            if (!ParseLong(ref p, ref iHeroID))
            {
                return false;
            }
            // iHeroLv is parsed in its wire position, between iHeroID and iPvPPoint, not in its
            // declaration position.
            if (!ParseLong(ref p, ref iHeroLv))
            {
                return false;
            }
            if (!ParseInt(ref p, ref iPvPPoint))
            {
                return false;
            }
            if (!ParseInt(ref p, ref iPvEPoint))
            {
                return false;
            }
            if (!ParseBool(ref p, ref bIsGet))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds a record with cType 1, lSAid 0 and the current local time as lCTime. Every field
        /// it does not set keeps the parameterless-constructor default: false flags, zero amounts
        /// and iHeroLv 1. The caller supplies lID, so this factory does not choose or check ids.
        /// </summary>
        public static DB_MAIL_DATA CreateNewSystemMail(long lID, long lRAid, string pTitle, string pComtent, string pSName, long lItemID)
        {
            DB_MAIL_DATA mail = new DB_MAIL_DATA();
            mail.cType = 1;
            mail.lID = lID;
            mail.lSAid = 0;
            mail.lRAid = lRAid;
            // Stores DateTime.Now.Ticks, a count of 100-nanosecond intervals in local time, so the
            // same instant gives different values on machines set to different time zones.
            mail.lCTime = System.DateTime.Now.Ticks;
            mail.pTitle = pTitle;
            mail.pContent = pComtent;
            mail.sSName = pSName;
            // The lItemID argument fills iItemID, while iHeroID, iMoney and iFreepoints stay 0.
            mail.iItemID = lItemID;
            return mail;
        }
    };
}
