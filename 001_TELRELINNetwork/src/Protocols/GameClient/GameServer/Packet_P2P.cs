/*
 * Defines the messages of a peach-tree feature as ProtocolBase subclasses, each able to write
 * itself to bytes, read itself back from bytes, and convert to and from a comma-separated text
 * form. Every class follows the same path: DefaultPack creates a BinaryPacker, optionally writes
 * the ProtocolID as a u32, then calls PackMembers, which lets the base write first and then
 * appends the class's own fields. DefaultUnpack mirrors this with a BinaryUnpacker and stores the
 * final read position in UnpackedIndex. DefaultToString and DefaultParse do the same for text: the
 * base part in braces, then each field in lowercase hex followed by a comma. The classes come in
 * groups by suffix; the A2M ones share a four-field state and the M2C ones carry a nested
 * PEACH_TREE_CLIENT_DATA. Within each class, PackMembers, UnpackMembers, DefaultToString and
 * DefaultParse must keep the same field order, and sender and receiver must use the same
 * packID/unpackID choice.
 */
using System.Net.Sockets;
using System.Net.NetworkInformation;

using System;
using TELRELIN.Network.Protocols;



namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //
    // 雷雨本服通信协议
    //

    //########################################  摘桃子系统相关协议  Start

    public class A2M_LoadPeachClientData : ProtocolBase
    {
        /// <summary>
        /// These four fields form this message's body after the base's part: a signed 64-bit value,
        /// an unsigned 32-bit time value and two flags. Every method below handles them in exactly
        /// this order, and the wire format depends on that order.
        /// </summary>
        public long lAccID;
        public uint uFertilizeTime;
        public bool bRobberEvent;
        public bool bBadGuyEvent;

        /// <summary>
        /// Setting ID here lets DefaultPack write the right identifier when packID is true. A
        /// DefaultUnpack with unpackID true overwrites it with whatever number the data holds.
        /// </summary>
        public A2M_LoadPeachClientData()
        {
            ID = ProtocolID.A2M_LoadPeachClientData;
        }
        /// <summary>
        /// A new packer is built on each call, so Data always reflects the current field values,
        /// and a second call replaces the first buffer. With packID false the buffer starts
        /// directly with member data. The reader must then pass unpackID false, or its first u32
        /// read will take member bytes as the ID.
        /// </summary>
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            // The field writing lives in PackMembers, apart from DefaultPack, so the same field
            // order can be used by any code that already holds a packer and does not want the
            // leading ID.
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The base writes first, and UnpackMembers also calls the base first. Moving either base
        /// call would misalign every field that follows.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccID);
            packer.Pack_uint32(uFertilizeTime);
            packer.Pack_boolean(bRobberEvent);
            packer.Pack_boolean(bBadGuyEvent);
        }

        /// <summary>
        /// Reading consumes the buffer from its start, so UnpackData must begin where DefaultPack's
        /// output began, with the ID only if unpackID matches the packID used when writing.
        /// </summary>
        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            // After the members are read, unpacker.Index is the position just past the last byte
            // consumed. It is kept in UnpackedIndex so the end of this message within UnpackData
            // is known.
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Each Get_ call must match the Pack_ call at the same position in type as well as order.
        /// For example, reading a uint32 where an int64 was written would shift every later field.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccID = Unpacker.Get_int64();
            uFertilizeTime = Unpacker.Get_uint32();
            bRobberEvent = Unpacker.Get_boolean();
            bBadGuyEvent = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Worked example: with an empty base string, lAccID 4660, uFertilizeTime 0, bRobberEvent
        /// true and bBadGuyEvent false, the result is "{},1234,0,1,0,".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            // The base text is always wrapped in braces, and an empty base still gives "{}". The
            // output therefore always starts with '{', which is what DefaultParse checks for.
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            // The "x" format gives lowercase hex with no prefix. A negative long prints as its
            // two's-complement digits, so -1 becomes "ffffffffffffffff".
            s = s + lAccID.ToString("x") + ",";
            s = s + uFertilizeTime.ToString("x") + ",";
            // Flags are written as "1" or "0" rather than True/False, each with its own trailing
            // comma like the other fields.
            s += (bRobberEvent) ? "1," : "0,";
            s += (bBadGuyEvent) ? "1," : "0,";
            return s;
        }

        /// <summary>
        /// Parsing consumes p from the front and leaves the unread rest in p through the ref. It
        /// returns false at the first field that fails, and fields assigned before that point keep
        /// their new values.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            // An empty string counts as success and changes no field, so the object keeps whatever
            // values it already had.
            if (p == string.Empty) { return true; }
            // The base part is parsed only when p starts with '{'. Text without that prefix is
            // read as fields straight from its first character.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                // The skip goes past the first "}," found. For example, if the base parse leaves p
                // as "},1234,0,1,0," then IndexOf returns 0 and p becomes "1234,0,1,0,". If no
                // "}," is found, p stays as the base parse left it.
                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            // Fields are read in the order DefaultToString wrote them. Each Parse call advances p
            // past its value, so swapping two lines would read one field's text into another.
            if (!ParseLong(ref p, ref lAccID)) { return false; }
            if (!ParseUInt(ref p, ref uFertilizeTime)) { return false; }
            if (!ParseBool(ref p, ref bRobberEvent)) { return false; }
            if (!ParseBool(ref p, ref bBadGuyEvent)) { return false; }
            return true;
        }
    };

    /// <summary>
    /// Carries a single nested PEACH_TREE_CLIENT_DATA and no account value. Its byte and text
    /// layouts are the base part followed by the nested object.
    /// </summary>
    public class M2C_LoadPeachClientData : ProtocolBase
    {
        /// <summary>
        /// The field starts with a new object so that packing or printing a fresh message works
        /// without a null check. UnpackMembers and DefaultParse assign a new value to it rather
        /// than filling the existing one.
        /// </summary>
        public PEACH_TREE_CLIENT_DATA PeachClientData = new PEACH_TREE_CLIENT_DATA();

        public M2C_LoadPeachClientData()
        {
            ID = ProtocolID.M2C_LoadPeachClientData;
        }
        /// <summary>
        /// Same packing path as the other classes. Only the member part differs, and it is one
        /// nested object.
        /// </summary>
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested object is written through PackProtocolBase. UnpackMembers reads it back
            // with GetProtocolBase<PEACH_TREE_CLIENT_DATA>, and the two must stay paired.
            packer.PackProtocolBase(PeachClientData);
        }

        /// <summary>
        /// With unpackID true, the first u32 of UnpackData becomes ID before the nested data is
        /// read.
        /// </summary>
        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The result of GetProtocolBase replaces the field as a whole.
            PeachClientData = Unpacker.GetProtocolBase<PEACH_TREE_CLIENT_DATA>();
        }

        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }

            // The nested text is wrapped in its own braces and built with ToString rather than
            // DefaultToString. A full message therefore reads "{base},{nested},".
            s = s + "{" + PeachClientData.ToString() + "}" + ",";
            return s;
        }

        /// <summary>
        /// Same prefix handling as the other DefaultParse methods, followed by a single nested
        /// read.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            // ParseProtocol fills PeachClientData through an out parameter, so the field is
            // assigned by this call. Its result decides whether the whole parse succeeds.
            if (!ParseProtocol<PEACH_TREE_CLIENT_DATA>(ref p, out PeachClientData)) { return false; }
            return true;
        }
    };

    /// <summary>
    /// Has no fields of its own. Its byte form is the optional ID followed by whatever the base
    /// writes.
    /// </summary>
    public class C2M_UpdatePeachClientData : ProtocolBase
    {
        public C2M_UpdatePeachClientData()
        {
            ID = ProtocolID.C2M_UpdatePeachClientData;
        }
        /// <summary>
        /// Even with nothing of its own to add, the class builds and stores a buffer, so Data is
        /// set after every call.
        /// </summary>
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        /// <summary>
        /// With unpackID true, reading the ID is the only step this class performs itself. The rest
        /// belongs to the base.
        /// </summary>
        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        /// <summary>
        /// With an empty base string the text is just "{},".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            return s;
        }

        /// <summary>
        /// The method returns true without checking that p has been fully consumed, so trailing
        /// text is left in p for the caller.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            return true;
        }
    };

    /// <summary>
    /// Body is one signed 64-bit value after the base's part, the same layout as
    /// M2A_PeachTreeGetWater.
    /// </summary>
    public class M2A_UpdatePeachClientData : ProtocolBase
    {
        public long lAccID;

        public M2A_UpdatePeachClientData()
        {
            ID = ProtocolID.M2A_UpdatePeachClientData;
        }
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Only lAccID follows the base. The reader must call Get_int64 at the same position.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccID);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// The read order matches PackMembers: base first, then lAccID.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccID = Unpacker.Get_int64();
        }

        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            // For example, lAccID 255 gives "ff,", so the full text with an empty base is
            // "{},ff,".
            s = s + lAccID.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// After the optional braced base part, exactly one long is read.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            if (!ParseLong(ref p, ref lAccID)) { return false; }
            return true;
        }
    };

    /// <summary>
    /// Uses the same four fields in the same order as A2M_LoadPeachClientData, so both produce the
    /// same member bytes and differ only in ID. Reordering fields in one class makes the layouts
    /// diverge.
    /// </summary>
    public class A2M_UpdatePeachClientData : ProtocolBase
    {
        public long lAccID;
        public uint uFertilizeTime;
        public bool bRobberEvent;
        public bool bBadGuyEvent;

        public A2M_UpdatePeachClientData()
        {
            ID = ProtocolID.A2M_UpdatePeachClientData;
        }
        /// <summary>
        /// Packing matches A2M_LoadPeachClientData step for step.
        /// </summary>
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Order is lAccID, uFertilizeTime, bRobberEvent, bBadGuyEvent. The Get_ calls in
        /// UnpackMembers follow it exactly.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccID);
            packer.Pack_uint32(uFertilizeTime);
            packer.Pack_boolean(bRobberEvent);
            packer.Pack_boolean(bBadGuyEvent);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Each read type matches the write at the same position: int64, uint32, then two booleans.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccID = Unpacker.Get_int64();
            uFertilizeTime = Unpacker.Get_uint32();
            bRobberEvent = Unpacker.Get_boolean();
            bBadGuyEvent = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Example: lAccID 16, uFertilizeTime 255 and both flags false, with an empty base, give
        /// "{},10,ff,0,0,".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s = s + lAccID.ToString("x") + ",";
            s = s + uFertilizeTime.ToString("x") + ",";
            s += (bRobberEvent) ? "1," : "0,";
            s += (bBadGuyEvent) ? "1," : "0,";
            return s;
        }

        /// <summary>
        /// Fields are parsed in the same sequence DefaultToString writes them.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            if (!ParseLong(ref p, ref lAccID)) { return false; }
            if (!ParseUInt(ref p, ref uFertilizeTime)) { return false; }
            if (!ParseBool(ref p, ref bRobberEvent)) { return false; }
            if (!ParseBool(ref p, ref bBadGuyEvent)) { return false; }
            return true;
        }
    };

    /// <summary>
    /// Same layout as M2C_LoadPeachClientData: the base part and then one nested
    /// PEACH_TREE_CLIENT_DATA.
    /// </summary>
    public class M2C_UpdatePeachClientData : ProtocolBase
    {
        /// <summary>
        /// Like the other nested fields, it starts with a new object and is replaced as a whole by
        /// UnpackMembers and DefaultParse.
        /// </summary>
        public PEACH_TREE_CLIENT_DATA PeachClientData = new PEACH_TREE_CLIENT_DATA();

        public M2C_UpdatePeachClientData()
        {
            ID = ProtocolID.M2C_UpdatePeachClientData;
        }
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The single nested write must stay matched by the single GetProtocolBase read below.
            packer.PackProtocolBase(PeachClientData);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            PeachClientData = Unpacker.GetProtocolBase<PEACH_TREE_CLIENT_DATA>();
        }

        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }

            // The nested object's text goes inside its own braces, after the braced base part.
            s = s + "{" + PeachClientData.ToString() + "}" + ",";
            return s;
        }

        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            // A failure in the nested parse fails the whole message.
            if (!ParseProtocol<PEACH_TREE_CLIENT_DATA>(ref p, out PeachClientData)) { return false; }
            return true;
        }
    };

    /// <summary>
    /// Has no fields of its own, but declares the RESULT codes. Its packed body is the optional ID
    /// plus the base's part.
    /// </summary>
    public class C2M_PeachTreeGetWater : ProtocolBase
    {
        /// <summary>
        /// RESULT has byte as its underlying type, so each code converts to a single byte without
        /// loss. SUCCESS is 3 and the failure codes are 0 to 2, so a success test must compare
        /// against SUCCESS rather than zero, because 0 is F_DATA_ERROR.
        /// </summary>
        public enum RESULT : byte
        {
            F_DATA_ERROR        = 0 ,    // 失败 数据错误
            F_WATER_UNHAVE      = 1 ,    // 失败 没有浇过水
            F_FLAG_ERROR        = 2 ,   // 失败 期待值与底层数据不符
            SUCCESS     = 3   , // 成功
        };
        public C2M_PeachTreeGetWater()
        {
            ID = ProtocolID.C2M_PeachTreeGetWater;
        }
        /// <summary>
        /// Packing follows the shared path. With nothing of its own to add, the member step only
        /// calls the base.
        /// </summary>
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        /// <summary>
        /// The unpack steps are the same as for the other field-less requests.
        /// </summary>
        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        /// <summary>
        /// With an empty base string the text is "{},".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            return s;
        }

        /// <summary>
        /// Trailing text after the optional braced prefix is left in p, and the method still
        /// returns true.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            return true;
        }
    };

    /// <summary>
    /// Body is a single signed 64-bit value after the base's part, the same layout as
    /// M2A_UpdatePeachClientData.
    /// </summary>
    public class M2A_PeachTreeGetWater : ProtocolBase
    {
        public long lAccID;

        public M2A_PeachTreeGetWater()
        {
            ID = ProtocolID.M2A_PeachTreeGetWater;
        }
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The int64 write must match the Get_int64 read in UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccID);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccID = Unpacker.Get_int64();
        }

        /// <summary>
        /// A negative lAccID prints as 16 hex digits, for example -2 as "fffffffffffffffe".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s = s + lAccID.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// One long is read after any braced base prefix.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            if (!ParseLong(ref p, ref lAccID)) { return false; }
            return true;
        }
    };

    /// <summary>
    /// Shares the four-field layout of the other A2M messages, except A2M_PeachTreeEvent. Only ID
    /// tells them apart on the wire.
    /// </summary>
    public class A2M_PeachTreeGetWater : ProtocolBase
    {
        public long lAccID;
        public uint uFertilizeTime;
        public bool bRobberEvent;
        public bool bBadGuyEvent;

        public A2M_PeachTreeGetWater()
        {
            ID = ProtocolID.A2M_PeachTreeGetWater;
        }
        /// <summary>
        /// Packing is identical in steps to the other four-field A2M messages.
        /// </summary>
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Same order as the other four-field messages: lAccID, uFertilizeTime, then the two flags.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccID);
            packer.Pack_uint32(uFertilizeTime);
            packer.Pack_boolean(bRobberEvent);
            packer.Pack_boolean(bBadGuyEvent);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads mirror the writes in PackMembers in both type and order.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccID = Unpacker.Get_int64();
            uFertilizeTime = Unpacker.Get_uint32();
            bRobberEvent = Unpacker.Get_boolean();
            bBadGuyEvent = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Example: lAccID 1, uFertilizeTime 3600 and bRobberEvent true, with an empty base, give
        /// "{},1,e10,1,0,".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s = s + lAccID.ToString("x") + ",";
            s = s + uFertilizeTime.ToString("x") + ",";
            s += (bRobberEvent) ? "1," : "0,";
            s += (bBadGuyEvent) ? "1," : "0,";
            return s;
        }

        /// <summary>
        /// Fields are parsed in the order they were printed, and each Parse call advances p.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            if (!ParseLong(ref p, ref lAccID)) { return false; }
            if (!ParseUInt(ref p, ref uFertilizeTime)) { return false; }
            if (!ParseBool(ref p, ref bRobberEvent)) { return false; }
            if (!ParseBool(ref p, ref bBadGuyEvent)) { return false; }
            return true;
        }
    };

    /// <summary>
    /// Carries a one-byte result code, followed by a nested PEACH_TREE_CLIENT_DATA.
    /// </summary>
    public class M2C_PeachTreeGetWater : ProtocolBase
    {
         /// <summary>
         /// A single byte, written and read before the nested data. Its position ahead of the
         /// nested object is part of the layout.
         /// </summary>
         public byte cResult;
        public PEACH_TREE_CLIENT_DATA PeachClientData = new PEACH_TREE_CLIENT_DATA();

        public M2C_PeachTreeGetWater()
        {
            ID = ProtocolID.M2C_PeachTreeGetWater;
        }
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// cResult comes before the nested object on the wire, and UnpackMembers reads them in the
        /// same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cResult);
            packer.PackProtocolBase(PeachClientData);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reading the byte first puts the unpacker at the start of the nested object for
        /// GetProtocolBase.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cResult = Unpacker.Get_byte();
            PeachClientData = Unpacker.GetProtocolBase<PEACH_TREE_CLIENT_DATA>();
        }

        /// <summary>
        /// Example: cResult 3 with an empty base gives "{},3,{...}," where the nested object's own
        /// text fills the braces.
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s = s + cResult.ToString("x") + ",";
            s = s + "{" + PeachClientData.ToString() + "}" + ",";
            return s;
        }

        /// <summary>
        /// The parse order matches the text order: the byte, then the braced nested object.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            // If the byte fails to parse, the method returns false before the nested object is
            // touched, so PeachClientData keeps its previous value.
            if (!ParseByte(ref p, ref cResult)) { return false; }
            if (!ParseProtocol<PEACH_TREE_CLIENT_DATA>(ref p, out PeachClientData)) { return false; }
            return true;
        }
    };

    /// <summary>
    /// Has no fields of its own. Its body is only the optional ID and the base's part.
    /// </summary>
    public class C2M_PeachTreeGetItem : ProtocolBase
    {

        public C2M_PeachTreeGetItem()
        {
            ID = ProtocolID.C2M_PeachTreeGetItem;
        }
        /// <summary>
        /// Same packing path as the other field-less requests.
        /// </summary>
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        /// <summary>
        /// With unpackID true, only the ID and the base's part are read.
        /// </summary>
        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        /// <summary>
        /// Gives "{}," when the base string is empty.
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            return s;
        }

        /// <summary>
        /// Returns true after the optional prefix, leaving any remaining text in p.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Three fields, but the wire order differs from the declaration order. The nested object comes
    /// first, then uItemID, then aResult.
    /// </summary>
    public class M2C_PeachTreeGetItem : ProtocolBase
    {
        /// <summary>
        /// Declared first but written second. Moving lines here does not change the wire format,
        /// which is set by PackMembers.
        /// </summary>
        public uint uItemID;
        public byte aResult;
        public PEACH_TREE_CLIENT_DATA PeachClientData = new PEACH_TREE_CLIENT_DATA();

        public M2C_PeachTreeGetItem()
        {
            ID = ProtocolID.M2C_PeachTreeGetItem;
        }
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Order is the nested object, the uint32 item value, then the byte. UnpackMembers,
        /// DefaultToString and DefaultParse all use this same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackProtocolBase(PeachClientData);
            packer.Pack_uint32(uItemID);
            packer.Pack_byte(aResult);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reading follows the packing order. If uItemID were read before the nested object, it
        /// would take bytes from the nested data.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            PeachClientData = Unpacker.GetProtocolBase<PEACH_TREE_CLIENT_DATA>();
            uItemID = Unpacker.Get_uint32();
            aResult = Unpacker.Get_byte();
        }

        /// <summary>
        /// Text order matches the wire order. For example, uItemID 4096 and aResult 0 give
        /// "{base},{nested},1000,0,".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }

            s = s + "{" + PeachClientData.ToString() + "}" + ",";
            s = s + uItemID.ToString("x") + ",";
            s = s + aResult.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// The nested object is parsed before the two scalar values, as the text was written.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            // A failed nested parse stops here, and the result is false with uItemID and aResult
            // unchanged.
            if (!ParseProtocol<PEACH_TREE_CLIENT_DATA>(ref p, out PeachClientData)) { return false; }
            if (!ParseUInt(ref p, ref uItemID)) { return false; }
            if (!ParseByte(ref p, ref aResult)) { return false; }
            return true;
        }
    }

    /// <summary>
    /// Carries one signed 32-bit event value after the base's part.
    /// </summary>
    public class C2M_PeachTreeEvent : ProtocolBase
    {
        public int nEventType;
        public C2M_PeachTreeEvent()
        {
            ID = ProtocolID.C2M_PeachTreeEvent;
        }
        /// <summary>
        /// Same packing path as the other classes, with one int32 member.
        /// </summary>
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// The Pack_int32 write pairs with Get_int32 in UnpackMembers.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(nEventType);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the base part first, then the single int32.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nEventType = Unpacker.Get_int32();
        }

        /// <summary>
        /// A negative nEventType prints as eight hex digits, for example -1 as "ffffffff".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s = s + nEventType.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// One int is read after any braced base prefix.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            if (!ParseInt(ref p, ref nEventType)) { return false; }
            return true;
        }
    };

    /// <summary>
    /// Body is the 64-bit account value followed by the 32-bit event value, in that order.
    /// </summary>
    public class M2A_PeachTreeEvent: ProtocolBase
    {
        public long lAccID;
        public int nEventType;

        public M2A_PeachTreeEvent()
        {
            ID = ProtocolID.M2A_PeachTreeEvent;
        }
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// lAccID is written before nEventType, and UnpackMembers reads them in the same order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccID);
            packer.Pack_int32(nEventType);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads mirror the writes: int64, then int32.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccID = Unpacker.Get_int64();
            nEventType = Unpacker.Get_int32();
        }

        /// <summary>
        /// Example: lAccID 10 and nEventType 2 with an empty base give "{},a,2,".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s = s + lAccID.ToString("x") + ",";
            s = s + nEventType.ToString("x") + ",";
            return s;
        }

        /// <summary>
        /// The long is parsed before the int, matching the printed order.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            if (!ParseLong(ref p, ref lAccID)) { return false; }
            if (!ParseInt(ref p, ref nEventType)) { return false; }
            return true;
        }
    }

    /// <summary>
    /// Extends the four-field A2M state with nEventType and cResult, placed between lAccID and
    /// uFertilizeTime. Its member layout therefore matches the other A2M messages only up to
    /// lAccID.
    /// </summary>
    public class A2M_PeachTreeEvent : ProtocolBase
    {
        /// <summary>
        /// Six fields, handled in declaration order by all four conversion methods.
        /// </summary>
        public long lAccID;
        public int nEventType;
        public byte cResult;
        public uint uFertilizeTime;
        public bool bRobberEvent;
        public bool bBadGuyEvent;

        public A2M_PeachTreeEvent()
        {
            ID = ProtocolID.A2M_PeachTreeEvent;
        }
        /// <summary>
        /// Same packing path as the other classes, with six members.
        /// </summary>
        public override void DefaultPack(System.Boolean packID)
        {
            BinaryPacker packer = new BinaryPacker();

            // Pack ID
            if (packID)
            {
                packer.PackU32((System.UInt32)this.ID);
            }
            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// Order is int64, int32, byte, uint32, then two booleans. Inserting a field anywhere
        /// shifts every field after it on the wire.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lAccID);
            packer.Pack_int32(nEventType);
            packer.Pack_byte(cResult);
            packer.Pack_uint32(uFertilizeTime);
            packer.Pack_boolean(bRobberEvent);
            packer.Pack_boolean(bBadGuyEvent);
        }

        public override void DefaultUnpack(System.Byte[] UnpackData, System.Boolean unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // Unpack ID
            if (unpackID)
            {
                this.ID = (ProtocolID)(System.UInt32)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);

            // Set unpacked data index
            this.UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Each read matches the write at the same position. The byte read for cResult must stay
        /// between the int32 and the uint32.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lAccID = Unpacker.Get_int64();
            nEventType = Unpacker.Get_int32();
            cResult = Unpacker.Get_byte();
            uFertilizeTime = Unpacker.Get_uint32();
            bRobberEvent = Unpacker.Get_boolean();
            bBadGuyEvent = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Example: lAccID 1, nEventType 2, cResult 3, uFertilizeTime 0, bRobberEvent false and
        /// bBadGuyEvent true, with an empty base, give "{},1,2,3,0,0,1,".
        /// </summary>
        public override System.String DefaultToString()
        {
            System.String s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s = s + lAccID.ToString("x") + ",";
            s = s + nEventType.ToString("x") + ",";
            s = s + cResult.ToString("x") + ",";
            s = s + uFertilizeTime.ToString("x") + ",";
            s += (bRobberEvent) ? "1," : "0,";
            s += (bBadGuyEvent) ? "1," : "0,";
            return s;
        }

        /// <summary>
        /// The six values are parsed in the printed order, and the first failure returns false with
        /// earlier fields already assigned.
        /// </summary>
        public override System.Boolean DefaultParse(ref System.String p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) { return false; }

                int EndToken = p.IndexOf("},");
                if (EndToken >= 0)
                {
                    p = p.Substring(EndToken + 2);
                }
            }
            // These six calls must stay in step with DefaultToString, because each one consumes
            // exactly the next comma-terminated value from p.
            if (!ParseLong(ref p, ref lAccID)) { return false; }
            if (!ParseInt(ref p, ref nEventType)) { return false; }
            if (!ParseByte(ref p, ref cResult)) { return false; }
            if (!ParseUInt(ref p, ref uFertilizeTime)) { return false; }
            if (!ParseBool(ref p, ref bRobberEvent)) { return false; }
            if (!ParseBool(ref p, ref bBadGuyEvent)) { return false; }
            return true;
        }
    }
    //########################################  摘桃子系统相关协议  over
}
