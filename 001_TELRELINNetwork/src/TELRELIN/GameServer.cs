/*
 * Declares a set of message classes, each holding a fixed list of public fields and converting
 * them both to a binary buffer and to a comma-separated text form. Every class follows the same
 * pattern. Its constructor stamps the inherited ID with its own ProtocolID value. DefaultPack
 * builds a BinaryPacker, optionally writes that ID as an unsigned 32-bit value, then calls
 * PackMembers and stores the bytes in the inherited Data field, and DefaultUnpack reverses this
 * with a BinaryUnpacker and records the final read position in UnpackedIndex. DefaultToString and
 * DefaultParse do the same for text, with the base class's part wrapped in braces ahead of the
 * class's own fields. Fields are read back purely by position, so the order in PackMembers must
 * match UnpackMembers, and the order in DefaultToString must match DefaultParse.
 */
using System;

namespace TELRELIN
{
    namespace Network
    {
        namespace Protocols
        {

            namespace GameClient
            {
                namespace GameServer
                {



                    //协议定义:A2C_EntryWorld
                    //_AgentServer连接GameServer请求登入游戏世界,通知到SocialServer
                    public class A2C_EntryWorld:ProtocolBase
                    {
                        /// <summary>
                        /// Carries a 64-bit identifier, three strings, a 16-bit port, another
                        /// 64-bit value and two arrays of nested records. The arrays are serialized
                        /// after all scalar fields, and each element is written and read through
                        /// its own class's members.
                        /// </summary>
                        public Int64 login_id;
                        /// <summary>
                        /// Strings and arrays start as empty values rather than null, so a newly
                        /// constructed instance carries empty text and zero-length arrays, not null
                        /// references, into packing and printing.
                        /// </summary>
                        public string pIP = string.Empty;
                        public string pAccount = string.Empty;
                        public UInt16 wPort;
                        public string pVerify = string.Empty;
                        public Int64 id;
                        /// <summary>
                        /// UnpackMembers and DefaultParse both replace this reference with the
                        /// array their helper returns, so a received message does not keep this
                        /// initial zero-length instance.
                        /// </summary>
                        public DB_Announces_DATA[] m_Announces = new DB_Announces_DATA[0];
                        public DB_MARQUEE_DATA[] m_Marquees = new DB_MARQUEE_DATA[0];

                        /// <summary>
                        /// Setting ID here gives DefaultPack the identifier to write. A received
                        /// message overwrites it only when DefaultUnpack is called with unpackID
                        /// true.
                        /// </summary>
                        public A2C_EntryWorld()
                        {
                            ID = ProtocolID.A2C_EntryWorld;
                        }

                        /// <summary>
                        /// packID decides whether the 32-bit ID precedes the members. The receiver
                        /// must pass the same choice as unpackID, otherwise every field after that
                        /// point is read shifted by the width of the ID.
                        /// </summary>
                        public override void DefaultPack(bool packID)
                        {
                            // A fresh packer on each call means DefaultPack rebuilds the bytes
                            // from the current field values instead of appending to an earlier
                            // buffer.
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            // Data is replaced, not extended, so packing twice after changing a
                            // field leaves only the latest state in Data.
                            Data = packer.GetBuffer();
                        }

                        /// <summary>
                        /// Writes the base class's members first and then this class's own fields,
                        /// with the two arrays last. UnpackMembers must read in exactly this
                        /// sequence.
                        /// </summary>
                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            // Calling base first keeps the inherited fields at the front of the
                            // payload, matching the base-first read in UnpackMembers.
                            base.PackMembers(ref packer);
                            packer.Pack_int64(login_id);
                            packer.Pack_string(pIP);
                            packer.Pack_string(pAccount);
                            packer.Pack_uint16(wPort);
                            packer.Pack_string(pVerify);
                            packer.Pack_int64(id);
                            // Arrays go after every scalar, each element packed by its own type.
                            // Swapping these two calls would swap which array the receiver fills,
                            // because GetArray_ProtocolBase reads them in this same order.
                            packer.PackArray(m_Announces);
                            packer.PackArray(m_Marquees);
                        }

                        /// <summary>
                        /// UnpackData must begin exactly where DefaultPack's output began. With
                        /// unpackID true the leading value is consumed into ID; with false the
                        /// constructor's ID stays and reading starts at the members.
                        /// </summary>
                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            // The unpacker's Index after the last field is kept in UnpackedIndex.
                            // When the buffer started at this message, that equals the number of
                            // bytes this message occupied.
                            UnpackedIndex = unpacker.Index;
                        }

                        /// <summary>
                        /// Reads in the order PackMembers writes: base members, login_id, pIP,
                        /// pAccount, wPort, pVerify, id, then both arrays. The generic argument on
                        /// each array call picks the element class and must match what was packed.
                        /// </summary>
                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            login_id = Unpacker.Get_int64();
                            pIP = Unpacker.Get_string();
                            pAccount = Unpacker.Get_string();
                            wPort = Unpacker.Get_uint16();
                            pVerify = Unpacker.Get_string();
                            id = Unpacker.Get_int64();
                            // The generic argument determines which class decodes each element. It
                            // must be the same element type that PackArray wrote for m_Announces,
                            // or every later byte is misread.
                            m_Announces = Unpacker.GetArray_ProtocolBase<DB_Announces_DATA>();
                            m_Marquees = Unpacker.GetArray_ProtocolBase<DB_MARQUEE_DATA>();
                        }

                        /// <summary>
                        /// With login_id 255, wPort 8080, id 42 and an empty base string, the text
                        /// starts "{},ff," then pIP, pAccount, "1f90,", pVerify, "2a,". It ends
                        /// with the two array texts, each followed by a comma.
                        /// </summary>
                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            // An empty base string still yields "{},", so the result always begins
                            // with '{'. That is the marker DefaultParse checks before handing text
                            // to the base parser.
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            // The "x" format gives lowercase hexadecimal with no prefix: 255
                            // becomes "ff", and an Int64 of -1 becomes sixteen f characters
                            // because the two's-complement bits are printed.
                            output += login_id.ToString("x") + ",";
                            output += pIP + ",";
                            output += pAccount + ",";
                            // A port of 8080 prints as "1f90"; ParseUShort reads this position
                            // back in DefaultParse.
                            output += wPort.ToString("x") + ",";
                            output += pVerify + ",";
                            output += id.ToString("x") + ",";
                            output += ProtocolBase.ArrayToString(m_Announces) + ",";
                            output += ProtocolBase.ArrayToString(m_Marquees) + ",";
                            return output;
                        }

                        /// <summary>
                        /// Takes fields from the front of p in DefaultToString's order. Each helper
                        /// receives p by reference, so p's remaining text after a true return is
                        /// what follows this message's last field.
                        /// </summary>
                        public override bool DefaultParse(ref string p)
                        {
                            // An empty string counts as success and leaves every field at its
                            // current value, so parsing "" does not reset a reused instance.
                            if(p == string.Empty)
                                return true;
                            // Only text opening with '{' is treated as carrying a base block.
                            // Without it, parsing starts directly at login_id and
                            // base.DefaultParse is not called.
                            if(p[0] == '{')
                            {
                                // Dropping the '{' lets base.DefaultParse start on its own first
                                // field.
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                // Skips past the first "}," that remains, discarding the closing
                                // brace and separator. For an empty base, p reads "},ff,..." after
                                // the strip; if the base parser leaves it unchanged, offset is 0
                                // and p becomes "ff,...". When no "}," exists, p stays where base
                                // parsing stopped.
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // Any helper returning false ends parsing with false at once. Fields
                            // parsed before it keep their new values, while later ones keep their
                            // old ones.
                            if(!ProtocolBase.ParseLong(ref p, ref login_id))
                                return false;
                            if(!ProtocolBase.ParseString(ref p, ref pIP))
                                return false;
                            if(!ProtocolBase.ParseString(ref p, ref pAccount))
                                return false;
                            // wPort is UInt16 in both binary and text forms, so the unsigned-short
                            // parser is used here rather than ParseInt.
                            if(!ProtocolBase.ParseUShort(ref p, ref wPort))
                                return false;
                            if(!ProtocolBase.ParseString(ref p, ref pVerify))
                                return false;
                            if(!ProtocolBase.ParseLong(ref p, ref id))
                                return false;
                            // Because the helper takes an out parameter, the language requires it
                            // to assign m_Announces before returning normally, so the initial
                            // empty array is replaced even when it reports false.
                            if(!ProtocolBase.ParseArray(ref p, out m_Announces))
                                return false;
                            if(!ProtocolBase.ParseArray(ref p, out m_Marquees))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:C2A_BSGameLogin
                    //G通知 A 登入BS系统
                    public class C2A_BSGameLogin:ProtocolBase
                    {
                        /// <summary>
                        /// Three 32-bit integers followed by three strings. The integers appear in
                        /// the text form as hex, so a game_id of 100 prints as "64".
                        /// </summary>
                        public int game_id;
                        public int merchant_id;
                        public int server_id;
                        /// <summary>
                        /// These three strings have no initializer and start as null, unlike
                        /// A2C_EntryWorld's string fields. Whatever is assigned before DefaultPack
                        /// or DefaultToString is what gets written.
                        /// </summary>
                        public string version;
                        public string access_token;
                        public string app_key;

                        public C2A_BSGameLogin()
                        {
                            // Each class stamps its own ProtocolID; the value written by
                            // DefaultPack comes from here unless ID is changed afterwards.
                            ID = ProtocolID.C2A_BSGameLogin;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        /// <summary>
                        /// Binary order after the base members is game_id, merchant_id, server_id,
                        /// version, access_token, app_key. UnpackMembers and DefaultParse both
                        /// follow this order.
                        /// </summary>
                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            packer.Pack_int32(game_id);
                            packer.Pack_int32(merchant_id);
                            packer.Pack_int32(server_id);
                            packer.Pack_string(version);
                            packer.Pack_string(access_token);
                            packer.Pack_string(app_key);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            // The unpacker reads from the start of UnpackData, so a caller holding
                            // a larger buffer must pass a slice that begins at this message.
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            // The three Get_int32 calls pair one-to-one with the Pack_int32 calls;
                            // changing one id's width would shift every string after it.
                            game_id = Unpacker.Get_int32();
                            merchant_id = Unpacker.Get_int32();
                            server_id = Unpacker.Get_int32();
                            version = Unpacker.Get_string();
                            access_token = Unpacker.Get_string();
                            app_key = Unpacker.Get_string();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            // A negative Int32 prints as eight hex digits, for example -2 becomes
                            // "fffffffe". DefaultParse hands this same position to ParseInt.
                            output += game_id.ToString("x") + ",";
                            output += merchant_id.ToString("x") + ",";
                            output += server_id.ToString("x") + ",";
                            // Strings are appended as they are, without quotes, between commas.
                            output += version + ",";
                            output += access_token + ",";
                            output += app_key + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                // A false from the base parser stops here before the "}," search,
                                // leaving this class's fields untouched.
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // ParseInt is used for all three ids, matching their Int32
                            // declarations and the hex text DefaultToString writes.
                            if(!ProtocolBase.ParseInt(ref p, ref game_id))
                                return false;
                            if(!ProtocolBase.ParseInt(ref p, ref merchant_id))
                                return false;
                            if(!ProtocolBase.ParseInt(ref p, ref server_id))
                                return false;
                            if(!ProtocolBase.ParseString(ref p, ref version))
                                return false;
                            if(!ProtocolBase.ParseString(ref p, ref access_token))
                                return false;
                            if(!ProtocolBase.ParseString(ref p, ref app_key))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:A2C_BSGameLogin
                    //A通知 G 登入BS结果
                    public class A2C_BSGameLogin:ProtocolBase
                    {
                        /// <summary>
                        /// Single string payload. With an empty base, the text form is "{},"
                        /// followed by msg and one more comma.
                        /// </summary>
                        public string msg;

                        public A2C_BSGameLogin()
                        {
                            ID = ProtocolID.A2C_BSGameLogin;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // The only field of this class, written after whatever the base
                            // members contribute.
                            packer.Pack_string(msg);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            // UnpackedIndex also counts the ID bytes when unpackID is true, since
                            // the unpacker started before them.
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            msg = Unpacker.Get_string();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            // The string is appended as it is, so the output for msg "ok" with an
                            // empty base is "{},ok,".
                            output += msg + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // After the base block this is the only way for parsing to fail.
                            if(!ProtocolBase.ParseString(ref p, ref msg))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:DB_FBShare_DATA
                    public class DB_FBShare_DATA:ProtocolBase
                    {
                        /// <summary>
                        /// Mixes 64-bit and single-byte fields in a fixed order: login_id,
                        /// cShareType, lValue, then three bytes. The packed widths differ per
                        /// field, so one swapped Pack or Get call shifts everything after it.
                        /// </summary>
                        public Int64 login_id;
                        public byte cShareType;
                        public Int64 lValue;
                        public byte cFBType;
                        public byte cShareLine;
                        public byte cShareTwitter;

                        public DB_FBShare_DATA()
                        {
                            ID = ProtocolID.DB_FBShare_DATA;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            // PackMembers is virtual, so a subclass overriding it still has its
                            // fields packed through this same DefaultPack path.
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            packer.Pack_int64(login_id);
                            // Pack_byte writes one byte, and the matching Get_byte in
                            // UnpackMembers reads one back; a wider writer here would misalign
                            // lValue on the receiving side.
                            packer.Pack_byte(cShareType);
                            packer.Pack_int64(lValue);
                            packer.Pack_byte(cFBType);
                            packer.Pack_byte(cShareLine);
                            packer.Pack_byte(cShareTwitter);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            // Order here must stay login_id, cShareType, lValue, cFBType,
                            // cShareLine, cShareTwitter, the same as in PackMembers.
                            login_id = Unpacker.Get_int64();
                            cShareType = Unpacker.Get_byte();
                            lValue = Unpacker.Get_int64();
                            cFBType = Unpacker.Get_byte();
                            cShareLine = Unpacker.Get_byte();
                            cShareTwitter = Unpacker.Get_byte();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            output += login_id.ToString("x") + ",";
                            // A byte prints as one or two hex digits: 5 gives "5", 200 gives "c8".
                            output += cShareType.ToString("x") + ",";
                            // lValue is a signed 64-bit value, so a negative amount prints as
                            // sixteen hex digits.
                            output += lValue.ToString("x") + ",";
                            output += cFBType.ToString("x") + ",";
                            output += cShareLine.ToString("x") + ",";
                            output += cShareTwitter.ToString("x") + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // Text fields are restored in the same order DefaultToString wrote
                            // them, each with the parser matching its declared type: long, byte,
                            // long, byte, byte, byte.
                            if(!ProtocolBase.ParseLong(ref p, ref login_id))
                                return false;
                            if(!ProtocolBase.ParseByte(ref p, ref cShareType))
                                return false;
                            if(!ProtocolBase.ParseLong(ref p, ref lValue))
                                return false;
                            if(!ProtocolBase.ParseByte(ref p, ref cFBType))
                                return false;
                            if(!ProtocolBase.ParseByte(ref p, ref cShareLine))
                                return false;
                            if(!ProtocolBase.ParseByte(ref p, ref cShareTwitter))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:DrawCardInfo
                    public class DrawCardInfo:ProtocolBase
                    {
                        /// <summary>
                        /// An unsigned 32-bit value and a signed 32-bit value. The two-argument
                        /// constructor fills both in one call.
                        /// </summary>
                        public UInt32 uHeroID;
                        public Int32 nSort;

                        public DrawCardInfo()
                        {
                            ID = ProtocolID.DrawCardInfo;
                        }


                        /// <summary>
                        /// This constructor sets ID through the parameterless one.
                        /// </summary>
                        public DrawCardInfo(UInt32 t_uHeroID, Int32 t_nSort) : this()
                        {
                            // These assignments run after this() has already set ID, so ID and
                            // both fields are set once construction finishes.
                            uHeroID = t_uHeroID;
                            nSort = t_nSort;
                        }


                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // uHeroID uses the unsigned writer and nSort the signed one. Each must
                            // pair with Get_uint32 and Get_int32 in the same order.
                            packer.Pack_uint32(uHeroID);
                            packer.Pack_int32(nSort);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            // The members are read straight after the optional ID, so UnpackData
                            // must hold this message's bytes from its first byte.
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            uHeroID = Unpacker.Get_uint32();
                            nSort = Unpacker.Get_int32();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            // A uHeroID of 4294967295 prints as "ffffffff", the same text an nSort
                            // of -1 gives. DefaultParse tells them apart only by calling ParseUInt
                            // for the first position and ParseInt for the second.
                            output += uHeroID.ToString("x") + ",";
                            output += nSort.ToString("x") + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // ParseUInt matches the UInt32 declaration of uHeroID; the second
                            // field uses ParseInt because nSort is signed.
                            if(!ProtocolBase.ParseUInt(ref p, ref uHeroID))
                                return false;
                            if(!ProtocolBase.ParseInt(ref p, ref nSort))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:C2M_FBShare
                    public class C2M_FBShare:ProtocolBase
                    {
                        /// <summary>
                        /// cShareType and cFBType are plain bytes. The nested enums below share
                        /// that byte width, but nothing in this class converts or checks between
                        /// them and the fields.
                        /// </summary>
                        public byte cShareType;
                        public Int64 lValue;
                        public byte cFBType;
                        /// <summary>
                        /// TYPE values run from 1 to 6 with no 0 member, so a default-initialized
                        /// cShareType of 0 matches no listed value.
                        /// </summary>
                        public enum TYPE : byte
                        {
                            RARE_HERO=1,
                            LEVELUP=2,
                            MAINCLEAR=3,
                            EVENTCLEAR=4,
                            INVITE_CODE=5,
                            FIVE_STAR=6,
                        };

                        /// <summary>
                        /// FBTYPE values run from 1 to 4. Like TYPE it has no zero member, so the
                        /// field's default 0 lies outside the listed set.
                        /// </summary>
                        public enum FBTYPE : byte
                        {
                            SUCCESS=1,
                            CANCEL=2,
                            ERROR=3,
                            URL_SUCCESS=4,
                        };


                        public C2M_FBShare()
                        {
                            ID = ProtocolID.C2M_FBShare;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // Packed as byte, int64, byte: the 64-bit value sits between the two
                            // single bytes, and UnpackMembers reads them back in that order.
                            packer.Pack_byte(cShareType);
                            packer.Pack_int64(lValue);
                            packer.Pack_byte(cFBType);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            cShareType = Unpacker.Get_byte();
                            lValue = Unpacker.Get_int64();
                            // Any byte value is accepted here; a received cFBType is stored as it
                            // is, whether or not it appears in FBTYPE.
                            cFBType = Unpacker.Get_byte();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            // With cShareType 6, lValue 1000 and cFBType 1 and an empty base, the
                            // text is "{},6,3e8,1,".
                            output += cShareType.ToString("x") + ",";
                            output += lValue.ToString("x") + ",";
                            output += cFBType.ToString("x") + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // The parse order byte, long, byte mirrors the binary layout, so the
                            // text and binary forms list fields identically.
                            if(!ProtocolBase.ParseByte(ref p, ref cShareType))
                                return false;
                            if(!ProtocolBase.ParseLong(ref p, ref lValue))
                                return false;
                            if(!ProtocolBase.ParseByte(ref p, ref cFBType))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:M2C_FBShare
                    public class M2C_FBShare:ProtocolBase
                    {
                        /// <summary>
                        /// One result byte. The RESULT enum beside it starts at 0, so, unlike the
                        /// share enums, a default-initialized cResult equals its first listed
                        /// member.
                        /// </summary>
                        public byte cResult;
                        public enum RESULT : byte
                        {
                            SUCCESS=0,
                            FAILED=1,
                            NULL=2,
                            URL_SUCCESS=3,
                        };


                        public M2C_FBShare()
                        {
                            ID = ProtocolID.M2C_FBShare;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // The whole payload after the base members is this single byte.
                            packer.Pack_byte(cResult);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            // The byte is stored without checking it against RESULT, so values
                            // above 3 pass through unchanged.
                            cResult = Unpacker.Get_byte();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            // Values 0 through 3 print as single digits "0" to "3".
                            output += cResult.ToString("x") + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // ParseByte restores the single result field; any failure there
                            // returns false with cResult left as the helper left it.
                            if(!ProtocolBase.ParseByte(ref p, ref cResult))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:C2M_BuyShopItem
                    public class C2M_BuyShopItem:ProtocolBase
                    {
                        /// <summary>
                        /// A currency byte, then three unsigned 32-bit values. The byte comes first
                        /// in both the binary and text forms.
                        /// </summary>
                        public byte cCurrency;
                        public UInt32 uShopID;
                        public UInt32 uCount;
                        public UInt32 uIndex;

                        public C2M_BuyShopItem()
                        {
                            ID = ProtocolID.C2M_BuyShopItem;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // The currency byte is written ahead of the three 32-bit values,
                            // matching the Get_byte call at the top of UnpackMembers.
                            packer.Pack_byte(cCurrency);
                            packer.Pack_uint32(uShopID);
                            packer.Pack_uint32(uCount);
                            packer.Pack_uint32(uIndex);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            cCurrency = Unpacker.Get_byte();
                            uShopID = Unpacker.Get_uint32();
                            uCount = Unpacker.Get_uint32();
                            // uIndex is read last, mirroring its position as the final Pack_uint32
                            // call.
                            uIndex = Unpacker.Get_uint32();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            // With cCurrency 1, uShopID 300, uCount 2, uIndex 0 and an empty base,
                            // the text is "{},1,12c,2,0,".
                            output += cCurrency.ToString("x") + ",";
                            output += uShopID.ToString("x") + ",";
                            output += uCount.ToString("x") + ",";
                            output += uIndex.ToString("x") + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // Parsers follow the declared types: ParseByte for the currency and
                            // ParseUInt for the three unsigned values.
                            if(!ProtocolBase.ParseByte(ref p, ref cCurrency))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uShopID))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uCount))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uIndex))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:M2C_BuyShopItem
                    public class M2C_BuyShopItem:ProtocolBase
                    {
                        /// <summary>
                        /// The nested Result enum lists fourteen values from 1 to 14 and none at 0.
                        /// cResult itself is a plain byte, and nothing here rejects a value outside
                        /// that range.
                        /// </summary>
                        public byte cResult;
                        public enum Result:byte {
                            SHOP_NOT_EXIST=1,
                            SHOP_NOT_OPEN=2,
                            SHOP_COUNT_INVAILD=3,
                            SHOP_NOT_ONSALE=4,
                            SHOP_OFF_SALE=5,
                            SHOP_LIMIT_FOREVER=6,
                            SHOP_LIMIT_DIARY=7,
                            AP_OVERFLOW=8,
                            ITEM_ERROR=9,
                            ITEM_NUM_LIMIT=10,
                            HERO_NUM_LIMIT=11,
                            POINT_NOT_ENOUGH=12,
                            MAKE_SHOP_ERROR=13,
                            MAKE_SHOP_SUCCESS=14,
                        };


                        public M2C_BuyShopItem()
                        {
                            ID = ProtocolID.M2C_BuyShopItem;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // Only the result byte follows the base members in the binary form.
                            packer.Pack_byte(cResult);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            cResult = Unpacker.Get_byte();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            // Result values print in hex, so 14 becomes "e" and 10 becomes "a".
                            output += cResult.ToString("x") + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // ParseByte reads back the single hex field written by
                            // DefaultToString.
                            if(!ProtocolBase.ParseByte(ref p, ref cResult))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:M2A_BuyShopItem
                    public class M2A_BuyShopItem:ProtocolBase
                    {
                        /// <summary>
                        /// Carries a 64-bit id, three unsigned 32-bit values and a trailing string.
                        /// pClientIP has no initializer and starts as null.
                        /// </summary>
                        public Int64 login_id;
                        public UInt32 uShopID;
                        public UInt32 uCount;
                        public UInt32 uCostPoint;
                        public string pClientIP;

                        public M2A_BuyShopItem()
                        {
                            ID = ProtocolID.M2A_BuyShopItem;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            packer.Pack_int64(login_id);
                            packer.Pack_uint32(uShopID);
                            packer.Pack_uint32(uCount);
                            packer.Pack_uint32(uCostPoint);
                            // The string comes after every number, here as well as in
                            // UnpackMembers and DefaultParse.
                            packer.Pack_string(pClientIP);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            login_id = Unpacker.Get_int64();
                            uShopID = Unpacker.Get_uint32();
                            uCount = Unpacker.Get_uint32();
                            uCostPoint = Unpacker.Get_uint32();
                            // Reading the string last mirrors PackMembers; moving it earlier on
                            // only one side would misread every number.
                            pClientIP = Unpacker.Get_string();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            output += login_id.ToString("x") + ",";
                            output += uShopID.ToString("x") + ",";
                            output += uCount.ToString("x") + ",";
                            // A uCostPoint of 1000 prints as "3e8".
                            output += uCostPoint.ToString("x") + ",";
                            output += pClientIP + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // Fields are parsed as long, three unsigned ints and a string, exactly
                            // the types and order used by DefaultToString.
                            if(!ProtocolBase.ParseLong(ref p, ref login_id))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uShopID))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uCount))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uCostPoint))
                                return false;
                            if(!ProtocolBase.ParseString(ref p, ref pClientIP))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:A2M_BuyShopItem
                    public class A2M_BuyShopItem:ProtocolBase
                    {
                        /// <summary>
                        /// Embeds a whole M2C_PointsData message between the unsigned counts and
                        /// two signed cost values. Its bytes are produced by that type's own member
                        /// packing.
                        /// </summary>
                        public Int64 login_id;
                        public UInt32 uShopID;
                        public UInt32 uCount;
                        /// <summary>
                        /// Precondition for DefaultToString: this must be non-null, because that
                        /// method calls aPointsData.ToString() directly. It starts as null and is
                        /// assigned by UnpackMembers, DefaultParse or the caller.
                        /// </summary>
                        public M2C_PointsData aPointsData;
                        public Int32 nCostPoint;
                        public Int32 nCostFreePoint;

                        public A2M_BuyShopItem()
                        {
                            ID = ProtocolID.A2M_BuyShopItem;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            packer.Pack_int64(login_id);
                            packer.Pack_uint32(uShopID);
                            packer.Pack_uint32(uCount);
                            // The false flag is passed the same way to GetProtocolBase in
                            // UnpackMembers. Keeping both sides identical keeps the nested
                            // message's bytes aligned with nCostPoint and nCostFreePoint after it.
                            packer.PackProtocolBase(aPointsData, false);
                            // The two signed costs follow the nested message, so any change to
                            // M2C_PointsData's packed size moves where these are read on the other
                            // side.
                            packer.Pack_int32(nCostPoint);
                            packer.Pack_int32(nCostFreePoint);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            login_id = Unpacker.Get_int64();
                            uShopID = Unpacker.Get_uint32();
                            uCount = Unpacker.Get_uint32();
                            // aPointsData is set to whatever M2C_PointsData GetProtocolBase
                            // returns from the stream at this position, replacing any instance
                            // held before.
                            aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
                            nCostPoint = Unpacker.Get_int32();
                            nCostFreePoint = Unpacker.Get_int32();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            output += login_id.ToString("x") + ",";
                            output += uShopID.ToString("x") + ",";
                            output += uCount.ToString("x") + ",";
                            // The nested message's text gets its own braces. With login_id 1,
                            // uShopID 2, uCount 3, nCostPoint 10, nCostFreePoint 0 and an empty
                            // base, the shape is "{},1,2,3,{...},a,0,".
                            output += "{" + aPointsData.ToString() + "}" + ",";
                            output += nCostPoint.ToString("x") + ",";
                            output += nCostFreePoint.ToString("x") + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            if(!ProtocolBase.ParseLong(ref p, ref login_id))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uShopID))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uCount))
                                return false;
                            // Being an out parameter, aPointsData is replaced by the helper's
                            // result even when it reports failure.
                            if(!ProtocolBase.ParseProtocol(ref p, out aPointsData))
                                return false;
                            // The two costs are parsed as signed ints after the nested message,
                            // matching their Int32 declarations.
                            if(!ProtocolBase.ParseInt(ref p, ref nCostPoint))
                                return false;
                            if(!ProtocolBase.ParseInt(ref p, ref nCostFreePoint))
                                return false;
                            return true;
                        }
                    };


                    //协议定义:A2M_GetDailyGift
                    //客户端领取每日登录礼物
                    public class A2M_GetDailyGift:ProtocolToClient
                    {
                        /// <summary>
                        /// Derives from ProtocolToClient rather than ProtocolBase, so each base
                        /// call in its members runs that class's logic first, and its output comes
                        /// before lUniqID in both the binary and text forms.
                        /// </summary>
                        public Int64 lUniqID;
                        public UInt32 uID;
                        public UInt32 uNumber;

                        public A2M_GetDailyGift()
                        {
                            // As elsewhere, the constructor is the only place ID is set before
                            // packing.
                            ID = ProtocolID.A2M_GetDailyGift;
                        }

                        public override void DefaultPack(bool packID)
                        {
                            BinaryPacker packer = new BinaryPacker();
                            if (packID)
                                packer.PackU32((UInt32)ID);
                            PackMembers(ref packer);
                            Data = packer.GetBuffer();
                        }

                        public override void PackMembers(ref BinaryPacker packer)
                        {
                            base.PackMembers(ref packer);
                            // Order after the base members is lUniqID, uID, uNumber; UnpackMembers
                            // reads the same three values in the same sequence.
                            packer.Pack_int64(lUniqID);
                            packer.Pack_uint32(uID);
                            packer.Pack_uint32(uNumber);
                        }

                        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                        {
                            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                            if (unpackID)
                                ID = (ProtocolID)unpacker.GetU32();
                            UnpackMembers(ref unpacker);
                            UnpackedIndex = unpacker.Index;
                        }

                        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                        {
                            base.UnpackMembers(ref Unpacker);
                            // The 64-bit value is read first; reading uID first would take its
                            // four bytes from the start of lUniqID.
                            lUniqID = Unpacker.Get_int64();
                            uID = Unpacker.Get_uint32();
                            uNumber = Unpacker.Get_uint32();
                        }

                        public override string DefaultToString()
                        {
                            string output = base.DefaultToString();
                            if (output != string.Empty)
                                output = "{" + output + "}" + ",";
                            else
                                output = "{}" + ",";
                            // An lUniqID of 65536 prints as "10000", with no prefix marking it as
                            // hex.
                            output += lUniqID.ToString("x") + ",";
                            output += uID.ToString("x") + ",";
                            output += uNumber.ToString("x") + ",";
                            return output;
                        }

                        public override bool DefaultParse(ref string p)
                        {
                            if(p == string.Empty)
                                return true;
                            if(p[0] == '{')
                            {
                                p = p.Substring(1);
                                if(!base.DefaultParse(ref p))
                                    return false;
                                int offset = p.IndexOf("},");
                                if(offset >= 0)
                                    p = p.Substring(offset+2);
                            }
                            // ParseLong for the 64-bit id, then ParseUInt twice for the unsigned
                            // values, in DefaultToString's order.
                            if(!ProtocolBase.ParseLong(ref p, ref lUniqID))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uID))
                                return false;
                            if(!ProtocolBase.ParseUInt(ref p, ref uNumber))
                                return false;
                            return true;
                        }
                    };


                };
            };
        };
    };
};
