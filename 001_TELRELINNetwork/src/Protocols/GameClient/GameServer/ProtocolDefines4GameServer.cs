/*
 * Defines message types that each set their ProtocolID in the constructor and turn their public
 * fields into, and back from, both a binary buffer and a comma-separated text form. DefaultPack
 * can write the ID first, then calls PackMembers (base fields, then the class's own) and stores
 * the result in Data; DefaultUnpack mirrors it through UnpackMembers and records in UnpackedIndex
 * how far it read. DefaultToString puts the base text in braces and appends each field followed by
 * a comma, while DefaultParse consumes that text from the front of a ref string in the same order.
 * Neither form names its fields, so PackMembers, UnpackMembers, DefaultToString and DefaultParse
 * must list fields in one agreed order.
 */
using System;
using TELRELIN.Network.Protocols;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries a byte count and a 64-bit time value. Its text form with an empty base section and
    /// count 3, time 255 is "{},3,ff,", because both fields are written in lowercase hex.
    /// </summary>
    public class M2C_GetDailyGift : ProtocolBase
    {
        /// <summary>
        /// The ID set here is what DefaultPack writes when packID is true, so each class must
        /// assign its own ProtocolID before packing.
        /// </summary>
        public M2C_GetDailyGift() { ID = ProtocolID.M2C_GetDailyGift; }
        /// <summary>
        /// Builds a new buffer each call and replaces Data, so packing twice after changing a field
        /// gives the new bytes, not an appended copy.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            // When packID is false only the member bytes are produced, which is the form used when
            // a message is nested inside another; the reader must then also be called with
            // unpackID false or it will read the first member bytes as an ID.
            if(packID)
                p.PackU32((uint)ID);
            // The packer is passed by ref so the bytes written by base and derived PackMembers
            // land in the one buffer that GetBuffer reads next.
            PackMembers(ref p);
            // GetBuffer runs only after every member is written; calling it earlier would leave
            // trailing fields out of Data.
            Data = p.GetBuffer();
        }
        /// <summary>
        /// The base fields are written before this class's fields, and UnpackMembers reads them in
        /// the same order; swapping the two calls on one side only would shift every later field.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The count goes out as one byte, so values are limited to 0..255 on the wire and must
            // be read back with Get_byte.
            packer.Pack_byte(cDailyGiftCount);
            packer.Pack_int64(lDailyGiftTime);
        }
        /// <summary>
        /// Reads from the start of UnpackData; when unpackID is true the first U32 replaces the ID
        /// set by the constructor, so a buffer for another message type overwrites it without a
        /// check here.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            // UnpackedIndex keeps the reader position after the last field, which lets a caller
            // see how many bytes this message used when more data follows in the same array.
            UnpackedIndex = up.Index;
        }
        /// <summary>
        /// Field reads must stay in exactly the order PackMembers writes them: base first, then the
        /// byte count, then the 64-bit time.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cDailyGiftCount = Unpacker.Get_byte();
            lDailyGiftTime = Unpacker.Get_int64();
        }
        /// <summary>
        /// The base text is always emitted inside braces, even when empty as "{}", so DefaultParse
        /// can rely on a leading '{' marking the base section.
        /// </summary>
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            // string.Empty is compared by value, so an empty base result takes the else branch and
            // yields "{},".
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            // ToString("x") writes lowercase hex without prefix: count 26 becomes "1a,", and a
            // negative long time such as -1 becomes "ffffffffffffffff,".
            res += cDailyGiftCount.ToString("x") + ",";
            res += lDailyGiftTime.ToString("x") + ",";
            return res;
        }
        /// <summary>
        /// Consumes fields from the front of p and leaves the rest in p, so a caller can parse
        /// several values from one string in sequence. Returns false as soon as any field fails,
        /// with p left partly consumed.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // An empty string is accepted and returns true without touching any field, so the
            // fields keep whatever values they already had.
            if(p == string.Empty)
                return true;
            // The base section is optional: text that starts directly with a field value skips it
            // and goes straight to this class's fields.
            if(p[0] == '{')
            {
                p = p.Substring(1);
                // The opening brace is removed first so the base parser sees its own fields;
                // base.DefaultParse advances p past what it reads.
                if(!base.DefaultParse(ref p))
                    return false;
                // Drops everything up to and including the first "}," after the base fields. For
                // "{},3,ff," the base reads nothing, pos is 0, and p becomes "3,ff,".
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            // The parse helpers take the field by ref, so each success writes straight into the
            // member and moves p past that value.
            if(!ProtocolBase.ParseByte(ref p, ref cDailyGiftCount))
                return false;
            if(!ProtocolBase.ParseLong(ref p, ref lDailyGiftTime))
                return false;
            return true;
        }
        /// <summary>
        /// Sent on the wire as one byte, so it must fit 0..255.
        /// </summary>
        public byte cDailyGiftCount;
        /// <summary>
        /// Packed as a signed 64-bit value with Pack_int64 and printed in hex by DefaultToString.
        /// </summary>
        public long lDailyGiftTime;
    }

    /// <summary>
    /// Has no fields of its own, so its packed and text forms hold only what ProtocolToClient
    /// contributes plus the optional ID. It is the one message here not derived directly from
    /// ProtocolBase.
    /// </summary>
    public class A2M_ResetMonth : ProtocolToClient
    {
        public A2M_ResetMonth() { ID = ProtocolID.A2M_ResetMonth; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        /// <summary>
        /// Only the base members are written; with packID false and no base fields the buffer can
        /// be empty, and DefaultUnpack then reads nothing.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        /// <summary>
        /// With an empty base this always returns "{},", and DefaultParse accepts that by stripping
        /// through the first "},".
        /// </summary>
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            return res;
        }
        /// <summary>
        /// There are no own fields to read, so success depends only on base.DefaultParse when a
        /// base section is present.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                p = p.Substring(1);
                if(!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            return true;
        }
    }

    /// <summary>
    /// Carries a list of 64-bit identifiers; the array length travels with the data so the receiver
    /// rebuilds an array of the same size.
    /// </summary>
    public class C2M_FireHero : ProtocolBase
    {
        public C2M_FireHero() { ID = ProtocolID.C2M_FireHero; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // PackArray writes the whole array, and the reader uses GetArray_int64 to match; using
            // another element type on one side would misread every value after this point.
            packer.PackArray(lUniqID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // The array read here replaces the field outright, so the empty initial array is lost
            // once data is unpacked.
            lUniqID = Unpacker.GetArray_int64();
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            // ArrayToString renders the whole list as one item, and one comma follows it so the
            // next field, if any, stays separated.
            res += ProtocolBase.ArrayToString(lUniqID) + ",";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            // ParseArray assigns through out, so on success the old array is replaced by a new one
            // built from the text.
            if(!ProtocolBase.ParseArray(ref p, out lUniqID))
                return false;
            return true;
        }
        /// <summary>
        /// Starts as a zero-length array so packing or printing a fresh message has an array to
        /// work with before any field is set.
        /// </summary>
        public long[] lUniqID = new long[0];
    }

    /// <summary>
    /// Wraps one nested M2C_AccResData record and sends it as part of this message's body.
    /// </summary>
    public class M2C_FireHero : ProtocolBase
    {
        public M2C_FireHero() { ID = ProtocolID.M2C_FireHero; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested record is packed with false, and UnpackMembers reads it with the same
            // false flag; both sides must agree or the nested layout no longer matches.
            packer.PackProtocolBase(aAccResData, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // GetProtocolBase creates and fills a new M2C_AccResData, so the field points to a
            // fresh object after each unpack.
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            // The nested record's text is placed inside its own braces so its commas do not mix
            // with this message's field list. aAccResData is dereferenced here, so it must be set,
            // for example by UnpackMembers or DefaultParse, before DefaultToString is called.
            res += "{" + aAccResData.ToString() + "},";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            if(!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
                return false;
            return true;
        }
        /// <summary>
        /// No initializer: the field is null until it is assigned directly or filled by
        /// UnpackMembers or DefaultParse.
        /// </summary>
        public M2C_AccResData aAccResData;
    }

    /// <summary>
    /// Names one item by a single 64-bit identifier, packed with Pack_int64 and read back with
    /// Get_int64.
    /// </summary>
    public class C2M_DeleteItem : ProtocolBase
    {
        public C2M_DeleteItem() { ID = ProtocolID.C2M_DeleteItem; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lUniqID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lUniqID = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            // Printed in hex like the other integers, so identifier 4096 shows as "1000,".
            res += lUniqID.ToString("x") + ",";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            if(!ProtocolBase.ParseLong(ref p, ref lUniqID))
                return false;
            return true;
        }
        public long lUniqID;
    }

    /// <summary>
    /// Carries two 64-bit values, add then del, and that order holds in all four conversion
    /// methods.
    /// </summary>
    public class C2M_ModifyFlag : ProtocolBase
    {
        public C2M_ModifyFlag() { ID = ProtocolID.C2M_ModifyFlag; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // add is written before del; because both have the same type a swap on one side would
            // go undetected and silently exchange the two values.
            packer.Pack_int64(add);
            packer.Pack_int64(del);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            add = Unpacker.Get_int64();
            del = Unpacker.Get_int64();
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            res += add.ToString("x") + ",";
            // With add 1 and del 2 and an empty base the text is "{},1,2,"; with add 16 it becomes
            // "{},10,2," because of hex output.
            res += del.ToString("x") + ",";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            if(!ProtocolBase.ParseLong(ref p, ref add))
                return false;
            if(!ProtocolBase.ParseLong(ref p, ref del))
                return false;
            return true;
        }
        public long add;
        public long del;
    }

    /// <summary>
    /// Returns one nested M2C_SelfData record, packed and printed the same way M2C_FireHero handles
    /// its nested record.
    /// </summary>
    public class M2C_ModifyFlag : ProtocolBase
    {
        public M2C_ModifyFlag() { ID = ProtocolID.M2C_ModifyFlag; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Packed with the flag false to match GetProtocolBase<M2C_SelfData>(false) in
            // UnpackMembers.
            packer.PackProtocolBase(selfData, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            selfData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            // selfData has no initializer and is dereferenced here, so it must be assigned before
            // DefaultToString runs.
            res += "{" + selfData.ToString() + "},";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            if(!ProtocolBase.ParseProtocol<M2C_SelfData>(ref p, out selfData))
                return false;
            return true;
        }
        public M2C_SelfData selfData;
    }

    /// <summary>
    /// Sends no fields of its own; only the ID and any base fields make up the message. The nested
    /// Colume enum is a byte-sized list of cost columns.
    /// </summary>
    public class C2M_DrawCost : ProtocolBase
    {
        /// <summary>
        /// Values count up from COUNT = 0, so POINT_DRAW is 1, LINK_DRAW 2 and MONEY_DRAW 3; the
        /// cast to byte limits any added entry to 255.
        /// </summary>
        public enum Colume : byte
        {
            COUNT = 0,                        //抽卡次数
            POINT_DRAW,                       //积分抽卡
            LINK_DRAW,                        //联系抽卡
            MONEY_DRAW,                       //金钱抽卡    
            /// <summary>
            /// NUM is 4, the number of entries before it, so it can size an array indexed by these
            /// columns.
            /// </summary>
            NUM,                              //最大值   
        }
        public C2M_DrawCost() { ID = ProtocolID.C2M_DrawCost; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            return true;
        }
    }

    /// <summary>
    /// Carries an array of 64-bit identifiers handled the same way as the identifier list in
    /// C2M_FireHero.
    /// </summary>
    public class M2C_DeleteHero : ProtocolBase
    {
        public M2C_DeleteHero() { ID = ProtocolID.M2C_DeleteHero; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // PackArray and GetArray_int64 must stay paired; the field keeps its name as written
            // so both sides refer to the same member.
            packer.PackArray(HerolUniqIDs);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            HerolUniqIDs = Unpacker.GetArray_int64();
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            res += ProtocolBase.ArrayToString(HerolUniqIDs) + ",";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            if(!ProtocolBase.ParseArray(ref p, out HerolUniqIDs))
                return false;
            return true;
        }
        /// <summary>
        /// Unlike the other arrays here it has no initializer and stays null until assigned,
        /// unpacked or parsed.
        /// </summary>
        public long[] HerolUniqIDs;
    }

    /// <summary>
    /// Holds a draw result: the hero records, a result code, log entries, picture IDs, a limit
    /// record, a gift flag and a gifted item ID, in that order on the wire and in text.
    /// </summary>
    public class M2C_DrawCard : ProtocolBase
    {
        /// <summary>
        /// Byte values from OK = 0 upward: DATA_ERROR 1, NO_POINT 2, NO_LINK 3, NO_MONEY 4,
        /// HERO_LIMIT 5, DATA_REFRESH 6, DRAW_LIMIT 7.
        /// </summary>
        public enum RESULT : byte
        {
            OK,
            DATA_ERROR,
            NO_POINT,
            NO_LINK,
            NO_MONEY,
            HERO_LIMIT,
            DATA_REFRESH,//数据已经刷新，请重新调用GetData协议
            DRAW_LIMIT,
        }
        public M2C_DrawCard() { ID = ProtocolID.M2C_DrawCard; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        /// <summary>
        /// Seven fields follow the base ones, and UnpackMembers reads the same seven in the same
        /// order; adding a field means adding it at the same position in all four conversion
        /// methods.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Arrays of nested records are written whole; the reader rebuilds them with
            // GetArray_ProtocolBase of the same element type.
            packer.PackArray(dbHeroData);
            packer.Pack_byte(cResult);
            packer.PackArray(LogHeros);
            packer.PackArray(uHeroPicIDs);
            // The limit record is packed without its ID (flag false), and the reader uses false
            // too, so only its member bytes sit between uHeroPicIDs and IsGiveGift.
            packer.PackProtocolBase(dbDrawcardLimit,false);
            // The flag is written with Pack_boolean and read with Get_boolean; in text it becomes
            // "1" or "0" instead of hex.
            packer.Pack_boolean(IsGiveGift);
            packer.Pack_uint32(GiveItemID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        /// <summary>
        /// Each Get call moves the reader forward, so one wrong type here shifts every later read,
        /// and UnpackedIndex ends up wrong too.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            dbHeroData = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            cResult = Unpacker.Get_byte();
            LogHeros = Unpacker.GetArray_ProtocolBase<DB_LOG_HERO>();
            uHeroPicIDs = Unpacker.GetArray_uint32();
            dbDrawcardLimit = Unpacker.GetProtocolBase<DB_DRAWCARDLIMIT_DATA>(false);
            IsGiveGift = Unpacker.Get_boolean();
            GiveItemID = Unpacker.Get_uint32();
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            // Each array is printed as one item followed by a comma, so the text keeps the same
            // seven-item order that DefaultParse expects.
            res += ProtocolBase.ArrayToString(dbHeroData) + ",";
            res += cResult.ToString("x") + ",";
            res += ProtocolBase.ArrayToString(LogHeros) + ",";
            res += ProtocolBase.ArrayToString(uHeroPicIDs) + ",";
            res += "{" + dbDrawcardLimit.ToString() + "},";
            // Prints the flag as "1," or "0,", which differs from the hex output used for the
            // numeric fields around it.
            res += IsGiveGift ? "1," : "0,";
            res += GiveItemID.ToString("x") + ",";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            // The generic ParseArray<DB_HERO_DATA> builds nested records from text, while the
            // non-generic ParseArray later reads plain uint values.
            if(!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out dbHeroData))
                return false;
            if(!ProtocolBase.ParseByte(ref p, ref cResult))
                return false;
            if(!ProtocolBase.ParseArray<DB_LOG_HERO>(ref p, out LogHeros))
                return false;
            if(!ProtocolBase.ParseArray(ref p, out uHeroPicIDs))
                return false;
            if(!ProtocolBase.ParseProtocol<DB_DRAWCARDLIMIT_DATA>(ref p, out dbDrawcardLimit))
                return false;
            // Any failure from here on returns false with the earlier fields already replaced and
            // p partly consumed, so a caller should not reuse the object's state after a failed
            // parse.
            if (!ProtocolBase.ParseBool(ref p, ref IsGiveGift))
                return false;
            if (!ProtocolBase.ParseUInt(ref p, ref GiveItemID))
                return false;
            return true;
        }
        public DB_HERO_DATA[] dbHeroData = new DB_HERO_DATA[0];
        /// <summary>
        /// Shows the byte cResult as a RESULT value; both directions are plain casts with no range
        /// check. A cResult of 6 reads as DATA_REFRESH, and a value such as 9 still casts to an
        /// unnamed RESULT with no error.
        /// </summary>
        public RESULT GetAndSetResult
        {
            get { return (RESULT)cResult; }
            set { cResult = (byte)value; }
        }
        public byte cResult;
        public DB_LOG_HERO[] LogHeros = new DB_LOG_HERO[0];
        public uint[] uHeroPicIDs = new uint[0];
        /// <summary>
        /// Made at construction so a new message has a limit record to pack and print; unpacking
        /// and parsing replace it with a new object.
        /// </summary>
        public DB_DRAWCARDLIMIT_DATA dbDrawcardLimit = new DB_DRAWCARDLIMIT_DATA();
        public bool IsGiveGift;//赠送宠物
        public uint GiveItemID;//赠送材料ID
    }

    /// <summary>
    /// Sends the log hero records and hero picture IDs alone, in the same order and with the same
    /// types as the matching fields in M2C_DrawCard.
    /// </summary>
    public class M2C_UpdateLogHeros : ProtocolBase
    {
        public M2C_UpdateLogHeros() { ID = ProtocolID.M2C_UpdateLogHeros; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The two arrays are written in this order and read in this order by UnpackMembers;
            // ParseArray in the text form follows the same order.
            packer.PackArray(LogHeros);
            packer.PackArray(uHeroPicIDs);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            LogHeros = Unpacker.GetArray_ProtocolBase<DB_LOG_HERO>();
            uHeroPicIDs = Unpacker.GetArray_uint32();
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            res += ProtocolBase.ArrayToString(LogHeros) + ",";
            res += ProtocolBase.ArrayToString(uHeroPicIDs) + ",";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            if(!ProtocolBase.ParseArray<DB_LOG_HERO>(ref p, out LogHeros))
                return false;
            if(!ProtocolBase.ParseArray(ref p, out uHeroPicIDs))
                return false;
            return true;
        }
        public DB_LOG_HERO[] LogHeros = new DB_LOG_HERO[0];
        public uint[] uHeroPicIDs = new uint[0];
    }

    /// <summary>
    /// Sends one technology ID as a 32-bit unsigned value; the nested TYPE enum lists a success
    /// code and failure codes.
    /// </summary>
    public class C2M_TechResearch : ProtocolBase
    {
        /// <summary>
        /// An int-based enum counting up from SUCCESS = 0, so F_SHOP_TYPE is 8. Its values do not
        /// line up with the guild TYPE enum below, where for example F_TECH_NOT_OPENED is 3 instead
        /// of 1, so codes must not be cast between the two.
        /// </summary>
        public enum TYPE
        {
            SUCCESS = 0,
            F_TECH_NOT_OPENED,
            F_TECH_NOT_FOUND,
            F_PRETECH_NOT_REACHED,
            F_PREMAP_NOT_REACHED,
            F_TECHPOINT_NOT_ENOUGH,
            F_MONEY_NOT_ENOUGH,
            F_POINT_NOT_ENOUGH,
            F_SHOP_TYPE,
        }
        public C2M_TechResearch() { ID = ProtocolID.C2M_TechResearch; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Written with Pack_uint32 and read with Get_uint32, so IDs up to 4294967295 pass
            // unchanged.
            packer.Pack_uint32(uTechID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uTechID = Unpacker.Get_uint32();
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            res += uTechID.ToString("x") + ",";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            if(!ProtocolBase.ParseUInt(ref p, ref uTechID))
                return false;
            return true;
        }
        public uint uTechID;
    }

    /// <summary>
    /// Returns one nested tech record followed by a single byte code.
    /// </summary>
    public class M2C_TechResearch : ProtocolBase
    {
        public M2C_TechResearch() { ID = ProtocolID.M2C_TechResearch; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The nested record comes first and the byte after it; UnpackMembers reads them in
            // this order with the same false flag.
            packer.PackProtocolBase(TechData, false);
            packer.Pack_byte(cType);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Replaces TechData with a new DB_TECH_DATA, which DefaultToString then dereferences;
            // the field starts null, so it must be set before printing.
            TechData = Unpacker.GetProtocolBase<DB_TECH_DATA>(false);
            cType = Unpacker.Get_byte();
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            // The nested record text sits in its own braces ahead of the hex byte, such as
            // "{...},2," for a code of 2.
            res += "{" + TechData.ToString() + "},";
            res += cType.ToString("x") + ",";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            if(!ProtocolBase.ParseProtocol<DB_TECH_DATA>(ref p, out TechData))
                return false;
            if(!ProtocolBase.ParseByte(ref p, ref cType))
                return false;
            return true;
        }
        public DB_TECH_DATA TechData;
        public byte cType;
    }

    /// <summary>
    /// Sends a technology ID and a signed item count; its TYPE enum holds its own success and
    /// failure codes.
    /// </summary>
    public class C2M_GuildTechResearch : ProtocolBase
    {
        /// <summary>
        /// Counts up from SUCCESS = 0 to F_SHOP_TYPE = 9, with F_LOAD_NOT_FINISHED and F_NO_GUILD
        /// pushing the shared names two places later than in C2M_TechResearch.TYPE.
        /// </summary>
        public enum TYPE
        {
            SUCCESS = 0,
            F_LOAD_NOT_FINISHED,
            F_NO_GUILD,
            F_TECH_NOT_OPENED,
            F_TECH_NOT_FOUND,
            F_PRETECH_NOT_REACHED,
            F_PREMAP_NOT_REACHED,
            F_ITEM_NUM_ILLEGAL,
            F_ITEM_FULL,
            F_SHOP_TYPE,
        }
        public C2M_GuildTechResearch() { ID = ProtocolID.C2M_GuildTechResearch; }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker p = new BinaryPacker();
            if(packID)
                p.PackU32((uint)ID);
            PackMembers(ref p);
            Data = p.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(uTechID);
            // The count is a signed 32-bit value, so it is written with Pack_int32 and read with
            // Get_int32, unlike the unsigned uTechID before it.
            packer.Pack_int32(nItemCount);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker up = new BinaryUnpacker(UnpackData);
            if(unpackID)
                ID = (ProtocolID)up.GetU32();
            UnpackMembers(ref up);
            UnpackedIndex = up.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uTechID = Unpacker.Get_uint32();
            nItemCount = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if(res != string.Empty)
                res = "{" + res + "},";
            else res = "{},";
            res += uTechID.ToString("x") + ",";
            // Hex output of a negative int uses its two's complement form, so a count of -1 prints
            // as "ffffffff," while 10 prints as "a,".
            res += nItemCount.ToString("x") + ",";
            return res;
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
                int pos = p.IndexOf("},");
                if(pos >= 0)
                    p = p.Substring(pos + 2);
            }
            if(!ProtocolBase.ParseUInt(ref p, ref uTechID))
                return false;
            // ParseInt fills the signed field, in the same position DefaultToString writes it:
            // after uTechID.
            if(!ProtocolBase.ParseInt(ref p, ref nItemCount))
                return false;
            return true;
        }
        public uint uTechID;
        public int nItemCount;
    }
}
