/*
 * Defines message classes built on ProtocolBase, each with a binary form and a comma-separated
 * text form of the same fields. Each constructor sets the class's ProtocolID. DefaultPack creates
 * a fresh BinaryPacker, can write that ID first as a 32-bit value, has PackMembers write the base
 * members and then the class's own fields, and stores the bytes in Data. DefaultUnpack does the
 * reverse with a BinaryUnpacker and saves its final read position in UnpackedIndex.
 * DefaultToString and DefaultParse do the same for text: the base text sits inside braces, then
 * each field follows with a comma. In every class, PackMembers must use the same field order as
 * UnpackMembers, and DefaultToString the same as DefaultParse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// After the base members, this message carries one string, pMessage.
    /// </summary>
    public class C2M_UpdateMessage : ProtocolBase
    {
        /// <summary>
        /// The text form writes it exactly as stored, so a null value shows up as nothing between
        /// two commas.
        /// </summary>
        public string pMessage;

        public C2M_UpdateMessage()
        {
            // Setting ID here means DefaultPack(true) writes the correct tag without the caller
            // setting ID.
            ID = ProtocolID.C2M_UpdateMessage;
        }

        /// <summary>
        /// With packID false, the 32-bit ID is left out and Data holds only member bytes. The
        /// reader must then pass unpackID false, or it will read the first member bytes as an ID.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // Each call gets a new packer, so calling twice gives the same bytes instead of adding
            // to an earlier buffer.
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            // The virtual PackMembers writes the base members before pMessage, so the buffer
            // matches the order UnpackMembers reads in.
            PackMembers(ref packer);

            // Data is overwritten with this call's bytes, and any earlier packed form is dropped.
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base members must come first because UnpackMembers calls the base reader before it
            // reads pMessage.
            base.PackMembers(ref packer);
            packer.Pack_string(pMessage);
        }

        /// <summary>
        /// unpackID must match the packID used to build the buffer.
        /// </summary>
        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            // The cast checks nothing, so a value with no ProtocolID name is still stored in ID.
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // This stores the unpacker's position after the last member read, which shows how far
            // into UnpackData this message reached.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // This replaces pMessage with the next string in the buffer, in the same place
            // PackMembers wrote it.
            pMessage = Unpacker.Get_string();
        }

        /// <summary>
        /// Example: if the base text is empty and pMessage is "hi", the result is "{},hi,".
        /// </summary>
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            // Non-empty base text is wrapped so DefaultParse can find it: base text "abc" becomes
            // "{abc},".
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }


            ret += pMessage + ",";
            return ret;
        }

        /// <summary>
        /// p is passed by ref and used up from the front, so whatever follows this message's fields
        /// is left in p.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success and leaves every field unchanged.
            if (p == string.Empty)
                return true;

            // Base text is parsed only when the input starts with a brace; otherwise fields are
            // read from the first character.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                // After the base parse, everything up to and including the first "}," is dropped.
                // If no "}," is found, p stays as the base parse left it.
                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            // On failure this returns false straight away; fields that were already parsed keep
            // their new values.
            if (!ParseString(ref p, ref pMessage)) return false;
            return true;
        }
    }

    /// <summary>
    /// Has no fields of its own, so its packed form is just the optional ID plus the base members,
    /// and its text form is just the brace-wrapped base part.
    /// </summary>
    public class C2M_LoadAnnounces : ProtocolBase
    {
        public C2M_LoadAnnounces()
        {
            ID = ProtocolID.C2M_LoadAnnounces;
        }

        /// <summary>
        /// Even with no own fields, the packer is still fed through PackMembers so the base members
        /// get written.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // The base members are the only content of this message.
            base.PackMembers(ref packer);
        }

        /// <summary>
        /// With unpackID true, ID takes whatever the buffer holds, even if it differs from
        /// C2M_LoadAnnounces.
        /// </summary>
        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        /// <summary>
        /// Always returns "{" plus the base text plus "},", or "{}," when the base text is empty.
        /// </summary>
        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds with nothing to set.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                // Everything after the first "}," is left in p for whatever parses next.
                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }
            return true;
        }
    }

    /// <summary>
    /// Carries one array of DB_Announces_DATA after the base members.
    /// </summary>
    public class M2C_LoadAnnounces : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array, not null, so a freshly built message has no entries to pack or
        /// print.
        /// </summary>
        public DB_Announces_DATA[] aAnnounces = new DB_Announces_DATA[0];

        public M2C_LoadAnnounces()
        {
            ID = ProtocolID.M2C_LoadAnnounces;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // This writes the whole array after the base members. UnpackMembers reads it back with
            // GetArray_ProtocolBase using the same element type.
            packer.PackArray(aAnnounces);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The field is replaced with the newly read array, not merged with the old entries.
            aAnnounces = Unpacker.GetArray_ProtocolBase<DB_Announces_DATA>();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            // ArrayToString's output ends with a comma like any single field, so ParseArray must
            // stop reading at that comma.
            ret += ArrayToString(aAnnounces) + ",";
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

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            // ParseArray takes aAnnounces as out, so the field is always assigned by this call,
            // even when it returns false.
            if (!ParseArray(ref p, out aAnnounces)) return false;
            return true;
        }
    }

    /// <summary>
    /// Has no fields of its own. Its bytes and text contain only the optional ID and the base
    /// members.
    /// </summary>
    public class C2M_LoadSPArea : ProtocolBase
    {
        public C2M_LoadSPArea()
        {
            ID = ProtocolID.C2M_LoadSPArea;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Passing packID true puts ProtocolID.C2M_LoadSPArea, set by the constructor, first in
            // Data.
            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // This records the position after the base members, which is the end of this message.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            // Whatever the base text holds is the whole text form here.
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            // If there is no opening brace, nothing is consumed, and the method still returns
            // true.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            return true;
        }
    }

    /// <summary>
    /// Carries one array of DB_SPMAP_DATA after the base members.
    /// </summary>
    public class M2C_LoadSPArea : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array, not null, so a new message holds no entries until it is
        /// unpacked or parsed.
        /// </summary>
        public DB_SPMAP_DATA[] aSPMapDatas = new DB_SPMAP_DATA[0];

        public M2C_LoadSPArea()
        {
            ID = ProtocolID.M2C_LoadSPArea;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // This must match the GetArray_ProtocolBase<DB_SPMAP_DATA> call in UnpackMembers, or
            // the elements will be read as the wrong type.
            packer.PackArray(aSPMapDatas);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // This swaps in a new array read from the buffer; an array held elsewhere from before
            // is left untouched.
            aSPMapDatas = Unpacker.GetArray_ProtocolBase<DB_SPMAP_DATA>();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            // Example: with empty base text, the result is "{}," followed by the array text and a
            // comma.
            ret += ArrayToString(aSPMapDatas) + ",";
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

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            // As an out argument, aSPMapDatas is overwritten by ParseArray even if parsing fails.
            if (!ParseArray(ref p, out aSPMapDatas)) return false;
            return true;
        }
    }

    /// <summary>
    /// Has no fields of its own. In this class's pack and text methods it differs from
    /// PRT_Disconnect only by the ID the constructor sets.
    /// </summary>
    public class CMD_Disconnect : ProtocolBase
    {
        public CMD_Disconnect()
        {
            ID = ProtocolID.CMD_Disconnect;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // The ID is the only thing in the binary form that tells this message apart from
            // PRT_Disconnect, so packing with packID false gives the same bytes for both.
            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            // This method writes no ID, so with the same base text, both disconnect classes
            // produce the same text.
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input is accepted as a valid message.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            return true;
        }
    }

    /// <summary>
    /// Has no fields of its own; its content is the base members plus the ID set to
    /// ProtocolID.PRT_Disconnect.
    /// </summary>
    public class PRT_Disconnect : ProtocolBase
    {
        public PRT_Disconnect()
        {
            ID = ProtocolID.PRT_Disconnect;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Without the tag, a reader cannot tell this buffer apart from a CMD_Disconnect buffer
            // with the same base members.
            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // This records where the base members ended, which is where this message ends.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            // Yields "{}," when the base text is empty.
            return ret;
        }

        public override bool DefaultParse(ref string p)
        {
            // Returns true with nothing consumed when the input is empty.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            return true;
        }
    }

    /// <summary>
    /// Carries login_id, pVerify and EndPointID, in that order on the wire and in text.
    /// </summary>
    public class M2A_PlayerAuth : ProtocolBase
    {
        /// <summary>
        /// This is a signed 64-bit value. The text form prints it as lowercase hex of its
        /// two's-complement bits, so -1 appears as "ffffffffffffffff".
        /// </summary>
        public Int64 login_id;
        public string pVerify;
        /// <summary>
        /// This is an unsigned 64-bit value, packed with Pack_uint64 and parsed with ParseULong,
        /// unlike the signed login_id.
        /// </summary>
        public UInt64 EndPointID;

        public M2A_PlayerAuth()
        {
            ID = ProtocolID.M2A_PlayerAuth;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The order login_id, pVerify, EndPointID must match UnpackMembers exactly, because the
        /// reader has no field markers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_string(pVerify);
            packer.Pack_uint64(EndPointID);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // This records the position after EndPointID, the last field read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            pVerify = Unpacker.Get_string();
            // EndPointID is read last, just as PackMembers wrote it last.
            EndPointID = Unpacker.Get_uint64();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            // Example: login_id 255 gives "ff,", and EndPointID 4096 gives "1000,".
            ret += login_id.ToString("x") + ",";
            ret += pVerify + ",";
            ret += EndPointID.ToString("x") + ",";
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

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            // The parse order login_id, pVerify, EndPointID mirrors DefaultToString. If
            // ParseString fails, login_id has already changed.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseString(ref p, ref pVerify)) return false;
            if (!ParseULong(ref p, ref EndPointID)) return false;
            return true;
        }
    }

    /// <summary>
    /// Carries nine fields of its own: two arrays, an int, a flag, the same login_id, pVerify and
    /// EndPointID as M2A_PlayerAuth, a nested PlayerDBData and a final Int64.
    /// </summary>
    public class A2M_PlayerAuth : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array so packing and text output do not meet a null array before the
        /// field is filled.
        /// </summary>
        public DB_Announces_DATA[] pAnnounce = new DB_Announces_DATA[0];
        public Int32 MailCount;
        public Boolean is_succeeded;
        public Int64 login_id;
        public string pVerify;
        public UInt64 EndPointID;
        /// <summary>
        /// Has no starting value, so it is null until it is assigned, unpacked or parsed.
        /// DefaultToString calls its ToString, so it must be non-null there, or a
        /// NullReferenceException is thrown.
        /// </summary>
        public PlayerDBData playerDBData;
        /// <summary>
        /// Starts as an empty array, just like pAnnounce.
        /// </summary>
        public AccChargeGift[] accChargeGifts = new AccChargeGift[0];
        public Int64 lSystemSwitch;

        public A2M_PlayerAuth()
        {
            ID = ProtocolID.A2M_PlayerAuth;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The nine fields are written in declaration order, and UnpackMembers reads them in that
        /// same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(pAnnounce);
            packer.Pack_int32(MailCount);
            packer.Pack_boolean(is_succeeded);
            packer.Pack_int64(login_id);
            packer.Pack_string(pVerify);
            packer.Pack_uint64(EndPointID);
            // The nested object is packed with the flag false. UnpackMembers passes false to
            // GetProtocolBase as well, and the two must stay in step.
            packer.PackProtocolBase(playerDBData, false);
            packer.PackArray(accChargeGifts);
            packer.Pack_int64(lSystemSwitch);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // This records the position after lSystemSwitch, the last field read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pAnnounce = Unpacker.GetArray_ProtocolBase<DB_Announces_DATA>();
            MailCount = Unpacker.Get_int32();
            is_succeeded = Unpacker.Get_boolean();
            login_id = Unpacker.Get_int64();
            pVerify = Unpacker.Get_string();
            EndPointID = Unpacker.Get_uint64();
            // This creates the nested PlayerDBData from the bytes at this position, with the same
            // false flag used when packing.
            playerDBData = Unpacker.GetProtocolBase<PlayerDBData>(false);
            accChargeGifts = Unpacker.GetArray_ProtocolBase<AccChargeGift>();
            // lSystemSwitch is the last field on the wire, so UnpackedIndex ends up just past it.
            lSystemSwitch = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            ret += ArrayToString(pAnnounce) + ",";
            ret += MailCount.ToString("x") + ",";
            // The boolean is written as "1," or "0," instead of True or False.
            ret += (is_succeeded == true ? "1," : "0,");
            ret += login_id.ToString("x") + ",";
            ret += pVerify + ",";
            ret += EndPointID.ToString("x") + ",";
            // The nested object is wrapped in braces from its own ToString. This throws if
            // playerDBData is null.
            ret += "{" + playerDBData.ToString() + "},";
            ret += ArrayToString(accChargeGifts) + ",";
            // Example: lSystemSwitch 3 gives "3," and lSystemSwitch 26 gives "1a,".
            ret += lSystemSwitch.ToString("x") + ",";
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

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            // The parse order matches DefaultToString field for field. Each step consumes its part
            // of p before the next one starts.
            if (!ParseArray(ref p, out pAnnounce)) return false;
            if (!ParseInt(ref p, ref MailCount)) return false;
            if (!ParseBool(ref p, ref is_succeeded)) return false;
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseString(ref p, ref pVerify)) return false;
            if (!ParseULong(ref p, ref EndPointID)) return false;
            // ParseProtocol assigns playerDBData through out, so its old object is replaced even
            // when this step fails.
            if (!ParseProtocol(ref p, out playerDBData)) return false;
            if (!ParseArray(ref p, out accChargeGifts)) return false;
            // If every step succeeds, p holds only the text after lSystemSwitch's comma.
            if (!ParseLong(ref p, ref lSystemSwitch)) return false;
            return true;
        }
    }

    /// <summary>
    /// Carries login_id and pVerify. Its member bytes match the start of M2A_PlayerAuth's members,
    /// without EndPointID.
    /// </summary>
    public class A2M_PlayerAuthEx : ProtocolBase
    {
        public Int64 login_id;
        public string pVerify;

        public A2M_PlayerAuthEx()
        {
            ID = ProtocolID.A2M_PlayerAuthEx;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            // pVerify comes after login_id, and UnpackMembers reads it in the same place.
            packer.Pack_string(pVerify);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // This records the position just past pVerify.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            pVerify = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            // Example: with empty base text, login_id 16 and pVerify "v", the result is
            // "{},10,v,".
            ret += login_id.ToString("x") + ",";
            ret += pVerify + ",";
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

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            // A failure in ParseString still leaves the login_id that was just parsed.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseString(ref p, ref pVerify)) return false;
            return true;
        }
    }

    /// <summary>
    /// Carries two single-byte values, a string and a 16-bit port number, in that order.
    /// </summary>
    public class LOGCMD_SVRLOGIN : ProtocolBase
    {
        public Byte cSvrID;
        public Byte cSvrType;
        public string pIP;
        /// <summary>
        /// This is an unsigned 16-bit value, so the port must be between 0 and 65535.
        /// </summary>
        public UInt16 wPort;

        public LOGCMD_SVRLOGIN()
        {
            ID = ProtocolID.LOGCMD_SVRLOGIN;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cSvrID);
            packer.Pack_byte(cSvrType);
            packer.Pack_string(pIP);
            // wPort is written last as a 16-bit value, and UnpackMembers reads it with Get_uint16.
            packer.Pack_uint16(wPort);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cSvrID = Unpacker.Get_byte();
            cSvrType = Unpacker.Get_byte();
            pIP = Unpacker.Get_string();
            // The port is read last, matching PackMembers.
            wPort = Unpacker.Get_uint16();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            // Example: with empty base text, cSvrID 10, cSvrType 2, pIP "host" and wPort 8080, the
            // result is "{},a,2,host,1f90,".
            ret += cSvrID.ToString("x") + ",";
            ret += cSvrType.ToString("x") + ",";
            ret += pIP + ",";
            ret += wPort.ToString("x") + ",";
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

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            // ParseByte and ParseUShort match the Byte and UInt16 field types. The text gives each
            // one a hex value, as DefaultToString wrote it.
            if (!ParseByte(ref p, ref cSvrID)) return false;
            if (!ParseByte(ref p, ref cSvrType)) return false;
            if (!ParseString(ref p, ref pIP)) return false;
            // If this last step fails, cSvrID, cSvrType and pIP already hold their parsed values.
            if (!ParseUShort(ref p, ref wPort)) return false;
            return true;
        }
    }

    /// <summary>
    /// Carries one boolean, bAck, after the base members.
    /// </summary>
    public class LOGPRT_SVRLOGIN : ProtocolBase
    {
        public Boolean bAck;

        public LOGPRT_SVRLOGIN()
        {
            ID = ProtocolID.LOGPRT_SVRLOGIN;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The flag is written with Pack_boolean and read back with Get_boolean at the same
            // position.
            packer.Pack_boolean(bAck);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // This records the position just after bAck.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            bAck = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            // Example: with empty base text and bAck true, the result is "{},1,".
            ret += (bAck == true ? "1," : "0,");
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

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            // ParseBool reads back the 1 or 0 written by DefaultToString.
            if (!ParseBool(ref p, ref bAck)) return false;
            return true;
        }
    }

    /// <summary>
    /// Carries nine fields of its own: two bytes, then four Int64 values mixed with three strings.
    /// </summary>
    public class LOGCMD_CHAT : ProtocolBase
    {
        public Byte cServer;
        public Byte cType;
        public Int64 lSid;
        public string pSname;
        public Int64 lRid;
        public string pRname;
        public Int64 lGid;
        public Int64 lFid;
        public string pContent;

        public LOGCMD_CHAT()
        {
            ID = ProtocolID.LOGCMD_CHAT;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID) packer.PackU32((uint)ID);

            PackMembers(ref packer);

            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The order cServer, cType, lSid, pSname, lRid, pRname, lGid, lFid, pContent is the wire
        /// layout, and UnpackMembers must follow it exactly.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cServer);
            packer.Pack_byte(cType);
            packer.Pack_int64(lSid);
            packer.Pack_string(pSname);
            packer.Pack_int64(lRid);
            packer.Pack_string(pRname);
            packer.Pack_int64(lGid);
            packer.Pack_int64(lFid);
            packer.Pack_string(pContent);
        }

        public override void DefaultUnpack(Byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // This records the position after pContent, the last field read.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The read order repeats PackMembers field for field, so adding a field means changing
            // both methods at the same spot.
            cServer = Unpacker.Get_byte();
            cType = Unpacker.Get_byte();
            lSid = Unpacker.Get_int64();
            pSname = Unpacker.Get_string();
            lRid = Unpacker.Get_int64();
            pRname = Unpacker.Get_string();
            lGid = Unpacker.Get_int64();
            lFid = Unpacker.Get_int64();
            pContent = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string ret = base.DefaultToString();
            if (ret != string.Empty)
            {
                ret = "{" + ret + "},";
            }
            else
            {
                ret = "{},";
            }

            // The byte and Int64 fields are printed as lowercase hex, and the three strings are
            // printed as stored.
            ret += cServer.ToString("x") + ",";
            ret += cType.ToString("x") + ",";
            ret += lSid.ToString("x") + ",";
            ret += pSname + ",";
            ret += lRid.ToString("x") + ",";
            ret += pRname + ",";
            ret += lGid.ToString("x") + ",";
            ret += lFid.ToString("x") + ",";
            // pContent comes last and still ends with a comma, so the text always ends with ",".
            ret += pContent + ",";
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

                int c = p.IndexOf("},");
                if (c >= 0)
                    p = p.Substring(c + 2);
            }

            // Each Parse call consumes one comma-ended field from p, in the order DefaultToString
            // wrote them.
            if (!ParseByte(ref p, ref cServer)) return false;
            if (!ParseByte(ref p, ref cType)) return false;
            if (!ParseLong(ref p, ref lSid)) return false;
            if (!ParseString(ref p, ref pSname)) return false;
            if (!ParseLong(ref p, ref lRid)) return false;
            if (!ParseString(ref p, ref pRname)) return false;
            if (!ParseLong(ref p, ref lGid)) return false;
            if (!ParseLong(ref p, ref lFid)) return false;
            // Only when pContent parses does the method return true, after which p holds whatever
            // followed this message.
            if (!ParseString(ref p, ref pContent)) return false;
            return true;
        }
    }
}
