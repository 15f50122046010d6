/*
 * Defines message and record types that turn their public fields into a binary buffer and back,
 * and into comma-separated text and back. Every class derives from ProtocolBase, sets its
 * ProtocolID in its constructor, and overrides the same hooks. Packing runs DefaultPack →
 * PackMembers, which lets the base write first and then writes this class's fields in a fixed
 * order. DefaultUnpack → UnpackMembers reads them back in that same order, so the two lists must
 * change together. Text works the same way: DefaultToString writes the base part in braces plus
 * one comma-ended token per field, and DefaultParse consumes p in that order.
 */
using System;



namespace TELRELIN.Network.Protocols
{
    namespace GameClient
    {
        namespace GameServer
        {
            /// <summary>
            /// Record of two 32-bit integers, drawType then times, kept in that order on the wire
            /// and in text; M2C_DrawCardTimesData carries an array of these.
            /// </summary>
            public class DB_DRAWCARDTIMES_DATA : ProtocolBase
            {
                public Int32 drawType;

                public Int32 times;

                /// <summary>
                /// Stamps the ProtocolID so DefaultPack has an identifier to write when packID is
                /// true; DefaultUnpack with unpackID set overwrites it with whatever value the
                /// buffer holds.
                /// </summary>
                public DB_DRAWCARDTIMES_DATA()
                {
                    this.ID = ProtocolID.DB_DRAWCARDTIMES_DATA;
                }

                /// <summary>
                /// Builds Data from a new packer on every call, so Data holds only the latest
                /// packing; the ID, when requested, goes first as an unsigned 32-bit value ahead of
                /// all members.
                /// </summary>
                public override void DefaultPack(bool packID)
                {
                    BinaryPacker packer = new BinaryPacker();
                    // When packID is false the buffer starts directly with the members, so the
                    // matching DefaultUnpack call must pass unpackID false, or it will read the
                    // first member bytes as an ID.
                    if (packID)
                    {
                        packer.PackU32((uint)ID);
                    }
                    PackMembers(ref packer);
                    // The buffer is stored in the Data field inherited from ProtocolBase; nothing
                    // is returned to the caller.
                    Data = packer.GetBuffer();
                }

                /// <summary>
                /// The base call comes first so any members ProtocolBase writes come before
                /// drawType and times; UnpackMembers reads in this exact order, and moving a line
                /// without its twin there shifts every later field.
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    packer.Pack_int32(drawType);
                    packer.Pack_int32(times);
                }


                /// <summary>
                /// Reads a buffer laid out by DefaultPack; unpackID must match the packID used when
                /// that buffer was written.
                /// </summary>
                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        // The raw number is cast to ProtocolID without a check that it names a
                        // defined member, and it replaces the ID the constructor set.
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    // Saves the unpacker's position after the last field into UnpackedIndex; any
                    // bytes past that point are not read here.
                    UnpackedIndex = unpacker.Index;
                }

                /// <summary>
                /// Reads drawType then times after the base members, mirroring PackMembers; the
                /// unpacker is passed by ref so position changes made here carry back to the
                /// caller.
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    drawType = Unpacker.Get_int32();
                    times = Unpacker.Get_int32();
                }

                /// <summary>
                /// Builds the text form: base text in braces, or {} when the base writes nothing,
                /// then each field as lowercase hex, each token ending in a comma. For example,
                /// drawType 26 and times 3 with an empty base give {},1a,3, and a negative value
                /// such as -1 prints as ffffffff.
                /// </summary>
                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";
                    str += drawType.ToString("x") + ",";
                    str += times.ToString("x") + ",";
                    return str;
                }

                /// <summary>
                /// Consumes the text made by DefaultToString from the front of p and leaves the
                /// rest in p; returns false as soon as one field fails to parse.
                /// </summary>
                public override bool DefaultParse(ref string p)
                {
                    // An empty string counts as success and leaves every field at its current
                    // value.
                    if (p == string.Empty)
                    {
                        return true;
                    }

                    // The base section is parsed only when p opens with a brace; otherwise parsing
                    // starts straight at drawType.
                    if (p[0] == '{')
                    {
                        p = p.Substring(1);
                        if (!base.DefaultParse(ref p))
                        {
                            return false;
                        }

                        // After the base parser has taken its tokens, everything up to and
                        // including the first "}," is skipped, which drops the end of the base
                        // section; if no such pair remains, p is left as the base parser left it.
                        int index = p.IndexOf("},");
                        if (index >= 0)
                        {
                            p = p.Substring(index + 2);
                        }
                    }

                    // p is passed by ref so the parse helpers can advance it between fields; the
                    // order of these calls must match the order of the tokens written by
                    // DefaultToString.
                    if (!ParseInt(ref p, ref drawType))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref times))
                    {
                        return false;
                    }

                    return true;
                }

            }

            /// <summary>
            /// Message holding a list of DB_DRAWCARDTIMES_DATA records, written and read as one
            /// array through the packer's and unpacker's array helpers.
            /// </summary>
            public class M2C_DrawCardTimesData : ProtocolBase
            {
                /// <summary>
                /// Starts as a zero-length array rather than null, so PackArray and ArrayToString
                /// receive an array on a freshly built message; unpacking and parsing replace the
                /// reference instead of filling it.
                /// </summary>
                public DB_DRAWCARDTIMES_DATA[] DrawCardTimes = new DB_DRAWCARDTIMES_DATA[0];

                public M2C_DrawCardTimesData()
                {
                    this.ID = ProtocolID.M2C_DrawCardTimesData;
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
                    // GetArray_ProtocolBase<DB_DRAWCARDTIMES_DATA> in UnpackMembers is the reading
                    // counterpart, so the element type named there must stay the same as this
                    // array's.
                    packer.PackArray(DrawCardTimes);
                }


                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    UnpackedIndex = unpacker.Index;
                }

                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    // A new array from the unpacker replaces the previous reference, so earlier
                    // contents are dropped rather than merged.
                    DrawCardTimes = Unpacker.GetArray_ProtocolBase<DB_DRAWCARDTIMES_DATA>();
                }

                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";
                    // The whole array becomes one token through ArrayToString, followed by a
                    // comma; ParseArray in DefaultParse reads that token back.
                    str += ArrayToString(DrawCardTimes) + ",";
                    return str;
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

                        int index = p.IndexOf("},");
                        if (index >= 0)
                        {
                            p = p.Substring(index + 2);
                        }
                    }


                    // ParseArray takes an out parameter, so DrawCardTimes is reassigned by the
                    // call even when it returns false.
                    if (!ParseArray<DB_DRAWCARDTIMES_DATA>(ref p, out DrawCardTimes))
                    {
                        return false;
                    }

                    return true;
                }

            }

            /// <summary>
            /// Record of eight numeric fields whose wire and text order follow the declaration
            /// order, mixing 64-bit, 32-bit signed and one unsigned 32-bit value.
            /// </summary>
            public class PEACHTREE_DATA : ProtocolBase
            {
                public Int64 laid;

                public Int32 nWaterCount = 0; // 浇水的次数

                public Int64 lWaterTime = 0; // 浇水时间

                public UInt32 uflag; // 桃树的类型为金=1,银=2，木=3,水=4,火=5,土=6,初级=7,中级=8,高级=9,至宝=10

                public Int32 nGetItemCount; // 可领取的桃餐次数

                public Int32 nTotalWaterCount; // 当前阶段总共需要的水个数

                public Int32 nNeedWater; // 需要培养水分个数

                public Int64 lReFreshTime; // 桃树升级时间，可以被刷新到其下一阶段时间

                public PEACHTREE_DATA()
                {
                    this.ID = ProtocolID.PEACHTREE_DATA;
                }

                /// <summary>
                /// This constructor sets ID through the default constructor.
                /// </summary>
                public PEACHTREE_DATA(Int64 t_Aid, Int32 t_WaterCount, Int64 t_WaterTime, UInt32 t_Flag, Int32 t_GetItemCount, Int32 t_TotalWaterCount, Int32 t_NeedWater, Int64 t_ReFreshTime) : this()
                {
                    // Arguments are copied as given with no range checks, so for example a uflag
                    // outside the listed kinds is stored and sent unchanged.
                    laid = t_Aid;
                    nWaterCount = t_WaterCount;
                    lWaterTime = t_WaterTime;
                    uflag = t_Flag;
                    nGetItemCount = t_GetItemCount;
                    nTotalWaterCount = t_TotalWaterCount;
                    nNeedWater = t_NeedWater;
                    lReFreshTime = t_ReFreshTime;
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

                /// <summary>
                /// 64-bit and 32-bit values alternate here, and each must be read back by a Get
                /// call of the same width in UnpackMembers; changing one field's width on only one
                /// side would misalign every field after it.
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    packer.Pack_int64(laid);
                    packer.Pack_int32(nWaterCount);
                    packer.Pack_int64(lWaterTime);
                    // uflag is the only unsigned field, written with Pack_uint32 and matched by
                    // Get_uint32 and ParseUInt.
                    packer.Pack_uint32(uflag);
                    packer.Pack_int32(nGetItemCount);
                    packer.Pack_int32(nTotalWaterCount);
                    packer.Pack_int32(nNeedWater);
                    packer.Pack_int64(lReFreshTime);
                }


                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    UnpackedIndex = unpacker.Index;
                }

                /// <summary>
                /// Reads the eight fields back with the same widths and signedness used in
                /// PackMembers, in the same order.
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    laid = Unpacker.Get_int64();
                    nWaterCount = Unpacker.Get_int32();
                    lWaterTime = Unpacker.Get_int64();
                    uflag = Unpacker.Get_uint32();
                    nGetItemCount = Unpacker.Get_int32();
                    nTotalWaterCount = Unpacker.Get_int32();
                    nNeedWater = Unpacker.Get_int32();
                    lReFreshTime = Unpacker.Get_int64();
                }

                /// <summary>
                /// Every value, including the 64-bit times and the unsigned uflag, prints as hex;
                /// for example uflag 10 appears as a and a zero nWaterCount as 0.
                /// </summary>
                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";
                    str += laid.ToString("x") + ",";
                    str += nWaterCount.ToString("x") + ",";
                    str += lWaterTime.ToString("x") + ",";
                    str += uflag.ToString("x") + ",";
                    str += nGetItemCount.ToString("x") + ",";
                    str += nTotalWaterCount.ToString("x") + ",";
                    str += nNeedWater.ToString("x") + ",";
                    str += lReFreshTime.ToString("x") + ",";
                    return str;
                }

                /// <summary>
                /// The parse helper matches each field's type: ParseLong for the three Int64
                /// fields, ParseUInt for uflag and ParseInt for the four Int32 fields, called in
                /// the order DefaultToString writes them.
                /// </summary>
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

                        int index = p.IndexOf("},");
                        if (index >= 0)
                        {
                            p = p.Substring(index + 2);
                        }
                    }

                    if (!ParseLong(ref p, ref laid))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref nWaterCount))
                    {
                        return false;
                    }
                    if (!ParseLong(ref p, ref lWaterTime))
                    {
                        return false;
                    }
                    if (!ParseUInt(ref p, ref uflag))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref nGetItemCount))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref nTotalWaterCount))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref nNeedWater))
                    {
                        return false;
                    }
                    if (!ParseLong(ref p, ref lReFreshTime))
                    {
                        return false;
                    }

                    return true;
                }
            }

            /// <summary>
            /// Request carrying a single unsigned area identifier and no other fields after the
            /// base members.
            /// </summary>
            public class C2M_GetOneSPArea : ProtocolBase
            {
                public uint areaID;

                public C2M_GetOneSPArea()
                {
                    this.ID = ProtocolID.C2M_GetOneSPArea;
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
                    // areaID is the only value written after the base members.
                    packer.Pack_uint32(areaID);
                }


                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    UnpackedIndex = unpacker.Index;
                }

                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    areaID = Unpacker.Get_uint32();
                }

                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";
                    str += areaID.ToString("x") + ",";
                    return str;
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

                        int index = p.IndexOf("},");
                        if (index >= 0) p = p.Substring(index + 2);
                    }

                    // A false result from ParseUInt goes straight back to the caller; on success
                    // nothing else is checked, so any text after the areaID token stays in p.
                    if (!ParseUInt(ref p, ref areaID)) return false;

                    return true;
                }

            }

            /// <summary>
            /// Reply to the area request: a one-byte result code followed by a nested DB_SPMAP_DATA
            /// record.
            /// </summary>
            public class M2C_GetOneSPArea : ProtocolBase
            {
                /// <summary>
                /// Byte-backed so each member fits the result field; GetAndSetResult converts
                /// between this enum and the stored byte.
                /// </summary>
                public enum RESULT : byte
                {
                    IS_SP_MAP = 0x00,
                    NOT_SP_MAP = 0x01,
                }
                /// <summary>
                /// The result is kept as a raw byte so it packs with Pack_byte; values other than 0
                /// and 1 are stored and sent as they are.
                /// </summary>
                public Byte result;

                /// <summary>
                /// Not null on a freshly built message, so it can be packed or printed before any
                /// data arrives; UnpackMembers and DefaultParse replace it with a new instance.
                /// </summary>
                public DB_SPMAP_DATA aSPMapData = new DB_SPMAP_DATA();

                public M2C_GetOneSPArea()
                {
                    this.ID = ProtocolID.M2C_GetOneSPArea;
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
                    // result comes before the nested record on the wire, and UnpackMembers reads
                    // them in that same order.
                    packer.Pack_byte(result);
                    // The nested record is written with the flag false, and GetProtocolBase in
                    // UnpackMembers gets the same false; the two must agree for the reader to land
                    // on the right bytes.
                    packer.PackProtocolBase(aSPMapData, false);
                }


                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    UnpackedIndex = unpacker.Index;
                }

                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    result = Unpacker.Get_byte();
                    aSPMapData = Unpacker.GetProtocolBase<DB_SPMAP_DATA>(false);
                }

                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";
                    str += result.ToString("x") + ",";
                    // The nested record's ToString is wrapped in braces after the hex result;
                    // result 1 with nested text X gives 1,{X}, after the base part.
                    str += "{" + aSPMapData.ToString() + "}" + ",";

                    return str;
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

                        int index = p.IndexOf("},");
                        if (index >= 0)
                        {
                            p = p.Substring(index + 2);
                        }
                    }

                    if (!ParseByte(ref p, ref result)) return false;
                    // ParseProtocol returns the nested record through an out parameter, so
                    // aSPMapData is reassigned even when this step fails.
                    if (!ParseProtocol<DB_SPMAP_DATA>(ref p, out aSPMapData)) return false;
                    return true;
                }


                /// <summary>
                /// Gives a typed view of the one result byte: the getter casts it to RESULT and the
                /// setter stores the enum's byte value, so setting NOT_SP_MAP stores 1 and both
                /// views share the same field.
                /// </summary>
                public RESULT GetAndSetResult
                {
                    get { return (RESULT)result; }
                    set { this.result = (byte)value; }
                }
                
            }

            /// <summary>
            /// Schedule record of three int ids, three 64-bit times, two flag bytes, three strings,
            /// four float odds and a survival time. The wire and text order is not the declaration
            /// order: the four floats come before the three strings.
            /// </summary>
            public class DB_BOSSFIGHTSCHEDULE_DATA : ProtocolBase
            {
                public Int32 iID;

                public Int32 iBossID;

                public Int32 iPicID;

                public Int64 lStartTime;

                public Int64 lCleartime;

                public Int64 lEndTime;

                public Byte bIsClear;

                public Byte bIsBackup;

                /// <summary>
                /// The strings start empty so Pack_string gets empty text rather than null on a
                /// freshly built record.
                /// </summary>
                public String spHeroID = string.Empty;
                //全民天神Hero1_LV1
                public String spHeroID_Lv2 = string.Empty;
                //全民天神Hero2_LV2
                public String spHeroID_Lv3 = string.Empty;
                //全民天神Hero3_LV3

                public float fOdds;

                /// <summary>
                /// The float odds are packed with Pack_single and printed in decimal, not in hex
                /// like the integer fields.
                /// </summary>
                public float f13to20Odds;

                public float f21to30Odds;

                public float f31upOdds;

                public int iBossSurvivalTime;

                public DB_BOSSFIGHTSCHEDULE_DATA()
                {
                    this.ID = ProtocolID.DB_BOSSFIGHTSCHEDULE_DATA;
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
                    // Integers and times go first, then the two flag bytes, the four floats, the
                    // three strings and last iBossSurvivalTime; UnpackMembers, DefaultToString and
                    // DefaultParse all follow this sequence.
                    base.PackMembers(ref packer);
                    packer.Pack_int32(iID);
                    packer.Pack_int32(iBossID);
                    packer.Pack_int32(iPicID);
                    packer.Pack_int64(lStartTime);
                    packer.Pack_int64(lCleartime);
                    packer.Pack_int64(lEndTime);
                    packer.Pack_byte(bIsClear);
                    packer.Pack_byte(bIsBackup);
                    //全民天神
                    packer.Pack_single(fOdds);
                    packer.Pack_single(f13to20Odds);
                    packer.Pack_single(f21to30Odds);
                    packer.Pack_single(f31upOdds);
                    // The strings are written after the floats although they are declared before
                    // them; reordering here alone would make UnpackMembers read string bytes as
                    // floats.
                    packer.Pack_string(spHeroID);
                    packer.Pack_string(spHeroID_Lv2);
                    packer.Pack_string(spHeroID_Lv3);
                    packer.Pack_int32(iBossSurvivalTime);
                }


                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    UnpackedIndex = unpacker.Index;
                }

                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    iID = Unpacker.Get_int32();
                    iBossID = Unpacker.Get_int32();
                    iPicID = Unpacker.Get_int32();
                    lStartTime = Unpacker.Get_int64();
                    lCleartime = Unpacker.Get_int64();
                    lEndTime = Unpacker.Get_int64();
                    bIsClear = Unpacker.Get_byte();
                    bIsBackup = Unpacker.Get_byte();
                    //全民天神
                    fOdds = Unpacker.Get_single();
                    f13to20Odds = Unpacker.Get_single();
                    f21to30Odds = Unpacker.Get_single();
                    f31upOdds = Unpacker.Get_single();
                    spHeroID = Unpacker.Get_string();
                    spHeroID_Lv2 = Unpacker.Get_string();
                    spHeroID_Lv3 = Unpacker.Get_string();
                    iBossSurvivalTime = Unpacker.Get_int32();
                }

                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";
                    str += iID.ToString("x") + ",";
                    str += iBossID.ToString("x") + ",";
                    str += iPicID.ToString("x") + ",";
                    str += lStartTime.ToString("x") + ",";
                    str += lCleartime.ToString("x") + ",";
                    str += lEndTime.ToString("x") + ",";
                    //全民天神
                    str += bIsClear.ToString("x") + ",";
                    str += bIsBackup.ToString("x") + ",";
                    // InvariantCulture keeps '.' as the decimal separator whatever the machine's
                    // locale, so 0.25 prints as 0.25 and never as 0,25.
                    str += fOdds.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                    str += f13to20Odds.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                    str += f21to30Odds.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                    str += f31upOdds.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
                    // Strings go in as raw text between commas, without quotes or escaping.
                    str += spHeroID + ",";
                    str += spHeroID_Lv2 + ",";
                    str += spHeroID_Lv3 + ",";
                    str += iBossSurvivalTime.ToString("x") + ",";
                    return str;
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

                        int index = p.IndexOf("},");
                        if (index >= 0)
                        {
                            p = p.Substring(index + 2);
                        }
                    }

                    if (!ParseInt(ref p, ref iID))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref iBossID))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref iPicID))
                    {
                        return false;
                    }
                    if (!ParseLong(ref p, ref lStartTime))
                    {
                        return false;
                    }
                    if (!ParseLong(ref p, ref lCleartime))
                    {
                        return false;
                    }
                    if (!ParseLong(ref p, ref lEndTime))
                    {
                        return false;
                    }
                    if (!ParseByte(ref p, ref bIsClear))
                    {
                        return false;
                    }
                    if (!ParseByte(ref p, ref bIsBackup))
                    {
                        return false;
                    }
                    //全民天神
                    if (!ParseFloat(ref p, ref fOdds))
                    {
                        return false;
                    }
                    if (!ParseFloat(ref p, ref f13to20Odds))
                    {
                        return false;
                    }
                    if (!ParseFloat(ref p, ref f21to30Odds))
                    {
                        return false;
                    }
                    if (!ParseFloat(ref p, ref f31upOdds))
                    {
                        return false;
                    }
                    // The ParseString calls follow the float parses, in the order DefaultToString
                    // writes the values.
                    if (!ParseString(ref p, ref spHeroID))
                    {
                        return false;
                    }
                    if (!ParseString(ref p, ref spHeroID_Lv2))
                    {
                        return false;
                    }
                    if (!ParseString(ref p, ref spHeroID_Lv3))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref iBossSurvivalTime))
                    {
                        return false;
                    }

                    return true;
                }

                /// <summary>
                /// Tests a half-open window that runs from lStartTime up to but not including
                /// lCleartime, and lEndTime plays no part. With start 100 and clear 200, ticks 100
                /// and 199 are open and 200 is not; if lCleartime is not above lStartTime, no value
                /// is open.
                /// </summary>
                public bool IsOpen(long ticks)
                {
                    return ticks >= lStartTime && ticks < lCleartime;
                }
            }

            /// <summary>
            /// Per-player boss fight record whose seventeen fields are packed, unpacked, printed
            /// and parsed in declaration order, mixing 64-bit, 32-bit, byte and string values.
            /// </summary>
            public class DB_BOSSFIGHT_DATA : ProtocolBase
            {
                public Int64 iAID;

                public Int64 lguildID;

                public Int64 lApTime;

                public string pPlayerName = string.Empty;

                public Int32 iBossID;

                /// <summary>
                /// Starts at 1, so a freshly built record packs and prints level 1 until it is set
                /// or unpacked.
                /// </summary>
                public Int32 iBOssLV = 1;

                public Int32 iBossHP;

                public Byte bISFinish;

                public Byte bISOpen;

                public Int64 lBossSurvivalTime;

                public Byte bISAppeal;

                public Byte bISFriendHelp;

                public Int32 iPoint;

                /// <summary>
                /// Starts empty like pPlayerName, so Pack_string receives empty text rather than
                /// null on a fresh record.
                /// </summary>
                public String pSupport = string.Empty;
                /// <summary>
                /// Packed with Pack_int64, read with Get_int64 and parsed with ParseLong, so it is
                /// a signed 64-bit value in all three paths.
                /// </summary>
                public Int64 uGet_flag;

                public Int32 iGetRankflag;
                public Int32 iGetGuildRankflag;     //帮派排名reward

                public DB_BOSSFIGHT_DATA()
                {
                    this.ID = ProtocolID.DB_BOSSFIGHT_DATA;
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
                    packer.Pack_int64(iAID);
                    packer.Pack_int64(lguildID);
                    packer.Pack_int64(lApTime);
                    // pPlayerName and pSupport are the only strings; each must be read back with
                    // Get_string at the same position in UnpackMembers.
                    packer.Pack_string(pPlayerName);
                    packer.Pack_int32(iBossID);
                    packer.Pack_int32(iBOssLV);
                    packer.Pack_int32(iBossHP);
                    packer.Pack_byte(bISFinish);
                    packer.Pack_byte(bISOpen);
                    packer.Pack_int64(lBossSurvivalTime);
                    packer.Pack_byte(bISAppeal);
                    packer.Pack_byte(bISFriendHelp);
                    packer.Pack_int32(iPoint);
                    packer.Pack_string(pSupport);
                    packer.Pack_int64(uGet_flag);
                    packer.Pack_int32(iGetRankflag);
                    packer.Pack_int32(iGetGuildRankflag);
                }


                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    UnpackedIndex = unpacker.Index;
                }

                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    iAID = Unpacker.Get_int64();
                    lguildID = Unpacker.Get_int64();
                    lApTime = Unpacker.Get_int64();
                    pPlayerName = Unpacker.Get_string();
                    iBossID = Unpacker.Get_int32();
                    iBOssLV = Unpacker.Get_int32();
                    iBossHP = Unpacker.Get_int32();
                    bISFinish = Unpacker.Get_byte();
                    bISOpen = Unpacker.Get_byte();
                    lBossSurvivalTime = Unpacker.Get_int64();
                    bISAppeal = Unpacker.Get_byte();
                    bISFriendHelp = Unpacker.Get_byte();
                    iPoint = Unpacker.Get_int32();
                    pSupport = Unpacker.Get_string();
                    uGet_flag = Unpacker.Get_int64();
                    iGetRankflag = Unpacker.Get_int32();
                    iGetGuildRankflag = Unpacker.Get_int32();
                }

                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";
                    str += iAID.ToString("x") + ",";
                    str += lguildID.ToString("x") + ",";
                    str += lApTime.ToString("x") + ",";
                    // The player name and support text are written unquoted, like the strings in
                    // DB_BOSSFIGHTSCHEDULE_DATA.
                    str += pPlayerName + ",";
                    str += iBossID.ToString("x") + ",";
                    str += iBOssLV.ToString("x") + ",";
                    str += iBossHP.ToString("x") + ",";
                    str += bISFinish.ToString("x") + ",";
                    str += bISOpen.ToString("x") + ",";
                    str += lBossSurvivalTime.ToString("x") + ",";
                    str += bISAppeal.ToString("x") + ",";
                    str += bISFriendHelp.ToString("x") + ",";
                    str += iPoint.ToString("x") + ",";
                    str += pSupport + ",";
                    str += uGet_flag.ToString("x") + ",";
                    str += iGetRankflag.ToString("x") + ",";
                    str += iGetGuildRankflag.ToString("x") + ",";
                    return str;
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

                        int index = p.IndexOf("},");
                        if (index >= 0)
                        {
                            p = p.Substring(index + 2);
                        }
                    }

                    // The helpers match field types in declaration order: ParseLong for the five
                    // Int64 fields, ParseString for the two strings, ParseByte for the four flag
                    // bytes and ParseInt for the six Int32 fields.
                    if (!ParseLong(ref p, ref iAID))
                    {
                        return false;
                    }
                    if (!ParseLong(ref p, ref lguildID))
                    {
                        return false;
                    }
                    if (!ParseLong(ref p, ref lApTime))
                    {
                        return false;
                    }
                    if (!ParseString(ref p, ref pPlayerName))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref iBossID))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref iBOssLV))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref iBossHP))
                    {
                        return false;
                    }
                    if (!ParseByte(ref p, ref bISFinish))
                    {
                        return false;
                    }
                    if (!ParseByte(ref p, ref bISOpen))
                    {
                        return false;
                    }
                    if (!ParseLong(ref p, ref lBossSurvivalTime))
                    {
                        return false;
                    }
                    if (!ParseByte(ref p, ref bISAppeal))
                    {
                        return false;
                    }
                    if (!ParseByte(ref p, ref bISFriendHelp))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref iPoint))
                    {
                        return false;
                    }
                    if (!ParseString(ref p, ref pSupport))
                    {
                        return false;
                    }
                    if (!ParseLong(ref p, ref uGet_flag))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref iGetRankflag))
                    {
                        return false;
                    }
                    if (!ParseInt(ref p, ref iGetGuildRankflag))
                    {
                        return false;
                    }
                    return true;
                }
            }

            /// <summary>
            /// Request carrying one unsigned map identifier.
            /// </summary>
            public class C2M_CheckBossOpen : ProtocolBase
            {
                public UInt32 uMapID;

                public C2M_CheckBossOpen()
                {
                    this.ID = ProtocolID.C2M_CheckBossOpen;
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
                    // uMapID is the only value written after the base members.
                    packer.Pack_uint32(uMapID);
                }


                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    UnpackedIndex = unpacker.Index;
                }

                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    uMapID = Unpacker.Get_uint32();
                }

                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";
                    str += uMapID.ToString("x") + ",";
                    return str;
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

                        int index = p.IndexOf("},");
                        if (index >= 0)
                        {
                            p = p.Substring(index + 2);
                        }
                    }

                    if (!ParseUInt(ref p, ref uMapID))
                    {
                        return false;
                    }

                    return true;
                }
            }

            /// <summary>
            /// Reply to the boss check: the nested DB_BOSSFIGHT_DATA comes first on the wire and
            /// then a one-byte result, the reverse of M2C_GetOneSPArea's order.
            /// </summary>
            public class M2C_CheckBossOpen : ProtocolBase
            {
                /// <summary>
                /// Int-backed, while cResult is a byte and no property converts between them, so
                /// code comparing with OPEN, CLOSE or ERROR (0, 1, 2) has to cast.
                /// </summary>
                public enum RESULT : int
                {
                    OPEN = 0,
                    CLOSE,
                    ERROR,
                }
                /// <summary>
                /// Not null on a fresh message, so packing or printing before any data arrives
                /// writes a default record whose iBOssLV is 1.
                /// </summary>
                public DB_BOSSFIGHT_DATA bossdata = new DB_BOSSFIGHT_DATA();

                public Byte cResult;



                public M2C_CheckBossOpen()
                {
                    this.ID = ProtocolID.M2C_CheckBossOpen;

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
                    // The nested record is written with the flag false and read with
                    // GetProtocolBase(false); those flags must stay equal, and the record must
                    // stay before cResult in both methods.
                    packer.PackProtocolBase(bossdata, false);
                    packer.Pack_byte(cResult);

                }


                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    UnpackedIndex = unpacker.Index;
                }

                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    // The unpacker returns a new DB_BOSSFIGHT_DATA that replaces the existing one,
                    // and the result byte is read only after it.
                    bossdata = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
                    cResult = Unpacker.Get_byte();

                }

                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";
                    // The nested record's text is wrapped in braces and comes before the hex
                    // result byte, matching the pack order.
                    str += "{" + bossdata.ToString() + "}" + ",";
                    str += cResult.ToString("x") + ",";

                    return str;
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

                        int index = p.IndexOf("},");
                        if (index >= 0)
                        {
                            p = p.Substring(index + 2);
                        }
                    }

                    // ParseProtocol reassigns bossdata through its out parameter before cResult is
                    // read, in the same order DefaultToString writes them.
                    if (!ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out bossdata)) return false;
                    if (!ParseByte(ref p, ref cResult)) return false;
                    return true;
                }
            }

            /// <summary>
            /// Message with no fields of its own: its payload is only what ProtocolBase writes,
            /// plus the ID when packID is true.
            /// </summary>
            public class M2A_RefreshBossFightSet : ProtocolBase
            {
                public M2A_RefreshBossFightSet()
                {
                    this.ID = ProtocolID.M2A_RefreshBossFightSet;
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
                    // Nothing is added after the base members, so the buffer holds the optional ID
                    // and the base part alone.
                    base.PackMembers(ref packer);

                }


                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)unpacker.GetU32();
                    }
                    UnpackMembers(ref unpacker);

                    UnpackedIndex = unpacker.Index;
                }

                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    // Only the base members are read, so UnpackedIndex ends where the base data
                    // ends.
                    base.UnpackMembers(ref Unpacker);

                }

                public override string DefaultToString()
                {
                    string str = base.DefaultToString();
                    if (str != String.Empty) str = "{" + str + "}" + ",";
                    else str = "{}" + ",";

                    // With an empty base this returns just {}, and otherwise the base text in
                    // braces followed by a comma.
                    return str;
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

                        int index = p.IndexOf("},");
                        if (index >= 0)
                        {
                            p = p.Substring(index + 2);
                        }
                    }

                    // Only the optional base section is consumed; any text after it stays in p for
                    // the caller.
                    return true;
                }
            }

        }
    }
}
