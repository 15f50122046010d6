/*
 * Defines activity-related message and record classes. Each one serializes its public fields in a
 * fixed order to a binary buffer and to a comma-separated hex text form, and reads them back.
 * Every class follows the same path: the constructor stamps its ProtocolID, and DefaultPack
 * optionally writes that ID, then calls PackMembers, which chains to the base before writing its
 * own fields. DefaultUnpack mirrors this through UnpackMembers. DB_ACTIVITY_DATA and
 * DB_ACTIVITYSWITCH_DATA are embedded as nested records or arrays inside several reply classes, so
 * a layout change in either alters every message that carries them. Neither format carries field
 * names, so within each class the order in all four serializers must stay identical.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Record of two 64-bit values and two 32-bit counters. It is sent on its own and is also
    /// nested inside M2C_GetActivityData, M2C_GetActivityPointBox and M2C_GetActivityAccItem, where
    /// it is packed and unpacked with the ID flag set to false.
    /// </summary>
    public class DB_ACTIVITY_DATA : ProtocolBase
    {
        public long acc_id;
        public int points;
        public int totalpoints;
        /// <summary>
        /// Carried through all four serializers as an opaque 64-bit value; nothing in this class
        /// reads or tests its bits.
        /// </summary>
        public long flag;

        /// <summary>
        /// Setting ID here is what lets DefaultPack(true) prefix the right protocol number. A newly
        /// built instance has every numeric field at zero.
        /// </summary>
        public DB_ACTIVITY_DATA()
        {
            ID = ProtocolID.DB_ACTIVITY_DATA;
        }

        /// <summary>
        /// Builds a fresh packer on every call and replaces Data, so bytes from an earlier pack are
        /// dropped. With packID true the layout is the 32-bit ID, then the base members, then
        /// acc_id, points, totalpoints and flag. With false the ID is left out, which is the form
        /// used when this record sits inside another message.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            // The base members are written before this class's fields, so the ID (when present) is
            // followed first by whatever ProtocolBase contributes.
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        /// <summary>
        /// This order is the binary contract: UnpackMembers reads acc_id, points, totalpoints and
        /// flag in exactly this sequence. Swapping any two calls would shift every later value and
        /// misread the 64-bit and 32-bit widths.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Anything the base adds comes first on the wire, so a change to what ProtocolBase
            // packs moves every field below.
            base.PackMembers(ref packer);
            packer.Pack_int64(acc_id);
            packer.Pack_int32(points);
            packer.Pack_int32(totalpoints);
            packer.Pack_int64(flag);
        }
        /// <summary>
        /// Reads from the start of UnpackData. When unpackID is true, the first 32-bit value
        /// overwrites ID with whatever the sender wrote, and nothing here compares it with this
        /// class's own ID. Pass false for buffers produced by DefaultPack(false), or every field
        /// will be read four bytes off.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // Keeps the unpacker's final position after the local unpacker goes out of scope,
            // marking where the last field read ended inside UnpackData.
            UnpackedIndex = Unpacker.Index;
        }
        /// <summary>
        /// Overwrites all four fields from the unpacker's current position. The caller continues
        /// from wherever this method leaves the unpacker, which is how an embedding message reads
        /// the fields that follow this record.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.acc_id = Unpacker.Get_int64();
            this.points = Unpacker.Get_int32();
            this.totalpoints = Unpacker.Get_int32();
            this.flag = Unpacker.Get_int64();
        }


        /// <summary>
        /// Produces the base text in braces, then each field in lowercase hex, each followed by a
        /// comma. For example, with an empty base string, acc_id 255, points 10, totalpoints 16 and
        /// flag 0, the result is "{},ff,a,10,0,". Negative values print as two's complement, so
        /// points -1 becomes ffffffff.
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            // Both branches emit a brace pair, so the text always opens with '{' even when the
            // base contributes nothing. DefaultParse relies on that leading marker.
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += this.acc_id.ToString("x") + ",";
            s += this.points.ToString("x") + ",";
            s += this.totalpoints.ToString("x") + ",";
            s += this.flag.ToString("x") + ",";
            return s;
        }
        /// <summary>
        /// Reads text of the shape DefaultToString writes from the front of p, passing p by ref to
        /// each field parser in turn. It stops and returns false at the first step that fails.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves every field as it was.
            if (p == string.Empty)
                return true;

            // Input that does not start with '{' is treated as having no base block and goes
            // straight to the field parsers.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                // After the base parser runs, everything up to and including the first "}," is
                // skipped. Tracing "{},ff,a,10,0,": the brace is stripped, leaving "},ff,a,10,0,",
                // and the base parser runs on that. If p still begins with "}," the match is at
                // index 0, so p becomes "ff,a,10,0,". When no "}," is found, p stays wherever the
                // base parser left it.
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            // Fields are read in the order DefaultToString writes them, using the base class's
            // typed parse helpers; the wide fields go through ParseLong and the counters through
            // ParseInt.
            if (ParseLong(ref p, ref this.acc_id) == false)
                return false;
            if (ParseInt(ref p, ref this.points) == false)
                return false;
            if (ParseInt(ref p, ref this.totalpoints) == false)
                return false;
            if (ParseLong(ref p, ref this.flag) == false)
                return false;
            return true;
        }



    }
    /// <summary>
    /// 活动开关数据
    /// </summary>
    public class DB_ACTIVITYSWITCH_DATA : ProtocolBase
    {
        /// <summary>
        /// Element record carried in arrays by M2C_GetActivityData, M2C_LoadActivityMap and
        /// A2M_RefreshActivityData. The binary order is act_id, cSwitch, pic_id, big_pic_id,
        /// uHeroPicXID, then sHeroTalk.
        /// </summary>
        public uint act_id;                         //! 活动id
        public byte cSwitch;                        //! 活动开关, 0关闭, 1开启
        public int pic_id;                          //! 活动图标id, 为0时不显示活动入口
        public int big_pic_id;                      //! 大图id
        public uint uHeroPicXID;                    //! 英豪图片id
        /// <summary>
        /// Starts as an empty string rather than null, so a new instance has text to pack and
        /// print.
        /// </summary>
        public string sHeroTalk = string.Empty;     //! 话语

        public DB_ACTIVITYSWITCH_DATA()
        {
            ID = ProtocolID.DB_ACTIVITYSWITCH_DATA;
        }

        /// <summary>
        /// Same pack path as DB_ACTIVITY_DATA. Callers embedding this record in an array do not go
        /// through this method; the array helpers write each element.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        /// <summary>
        /// The string is the only variable-length member and is written last, after five
        /// fixed-width values.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(act_id);
            packer.Pack_byte(cSwitch);
            packer.Pack_int32(pic_id);
            packer.Pack_int32(big_pic_id);
            packer.Pack_uint32(uHeroPicXID);
            packer.Pack_string(sHeroTalk);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            // As in the other classes, UnpackMembers does the reading, and this method adds only
            // the optional ID and the saved end position.
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        /// <summary>
        /// Must read in the same order PackMembers writes. The byte cSwitch sits between two 32-bit
        /// fields, so reading it with a wider getter would misalign pic_id and everything after it.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.act_id = Unpacker.Get_uint32();
            this.cSwitch = Unpacker.Get_byte();
            this.pic_id = Unpacker.Get_int32();
            this.big_pic_id = Unpacker.Get_int32();
            this.uHeroPicXID = Unpacker.Get_uint32();
            this.sHeroTalk = Unpacker.Get_string();
        }


        /// <summary>
        /// Five numbers are written in lowercase hex, and the text is appended as it is. For
        /// example, with act_id 26, cSwitch 1, pic_id 0, big_pic_id 0, uHeroPicXID 3, text "hi" and
        /// an empty base, the result is "{},1a,1,0,0,3,hi,".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += this.act_id.ToString("x") + ",";
            s += this.cSwitch.ToString("x") + ",";
            s += this.pic_id.ToString("x") + ",";
            s += this.big_pic_id.ToString("x") + ",";
            s += this.uHeroPicXID.ToString("x") + ",";
            s += this.sHeroTalk + ",";
            return s;
        }
        /// <summary>
        /// Reads the six fields in write order: cSwitch through ParseByte, and the text through
        /// ParseString as the final element.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseUInt(ref p, ref this.act_id) == false)
                return false;
            if (ParseByte(ref p, ref this.cSwitch) == false)
                return false;
            if (ParseInt(ref p, ref this.pic_id) == false)
                return false;
            if (ParseInt(ref p, ref this.big_pic_id) == false)
                return false;
            if (ParseUInt(ref p, ref this.uHeroPicXID) == false)
                return false;
            if (ParseString(ref p, ref this.sHeroTalk) == false)
                return false;
            return true;
        }
    }

    /// <summary>
    /// 根据地图ID拿活动数据
    /// </summary>
    public class C2M_GetActivityData : ProtocolBase
    {
        public uint uActivityID;        //活动ID,0为公共活动数据
        public uint uMapID;             //地图ID

        /// <summary>
        /// The body is two unsigned 32-bit values after the base members: uActivityID, then uMapID.
        /// </summary>
        public C2M_GetActivityData()
        {
            ID = ProtocolID.C2M_GetActivityData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        /// <summary>
        /// A reader expecting the IDs the other way round would swap them silently, since both have
        /// the same width.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(uActivityID);
            packer.Pack_uint32(uMapID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.uActivityID = Unpacker.Get_uint32();
            this.uMapID = Unpacker.Get_uint32();
        }


        /// <summary>
        /// With an empty base, uActivityID 0 and uMapID 1001, the text is "{},0,3e9,".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += this.uActivityID.ToString("x") + ",";
            s += this.uMapID.ToString("x") + ",";
            return s;
        }
        /// <summary>
        /// Reads the two IDs in the same order they were printed. An input without the leading
        /// brace block starts directly with uActivityID.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseUInt(ref p, ref this.uActivityID) == false)
                return false;
            if (ParseUInt(ref p, ref this.uMapID) == false)
                return false;
            return true;
        }
    }
    /// <summary>
    /// Reply whose wire order differs from its declaration order: uActivityID, the nested
    /// DB_ACTIVITY_DATA, the DB_ACTIVITYSWITCH_DATA array, then uMapID, nRank and iResult. All four
    /// serializers follow that same sequence, so a new field has to be placed consistently in each.
    /// </summary>
    public class M2C_GetActivityData : ProtocolBase
    {

        public uint uActivityID;        //活动ID
        public uint uMapID;             //地图ID

        /// <summary>
        /// Pre-built so that packing a new reply has a record to write. UnpackMembers and
        /// DefaultParse assign a different object to this field rather than filling this one.
        /// </summary>
        public DB_ACTIVITY_DATA cMyAcrivityData = new DB_ACTIVITY_DATA();   //! 玩家的活动个人数据
        /// <summary>
        /// Empty rather than null by default, so a reply built without map data still has an array
        /// to pack and print.
        /// </summary>
        public DB_ACTIVITYSWITCH_DATA[] aActivityMapDatas = new DB_ACTIVITYSWITCH_DATA[0]; //预留,更换地图时小活动表现用,目前只有地图上方小图标用?
        public int nRank = 0;           // -1未上榜
        public int iResult = 0;         //== 0成功, != 0 其他情况

        public M2C_GetActivityData()
        {
            ID = ProtocolID.M2C_GetActivityData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(uActivityID);
            // The nested record is packed with the ID flag false, and UnpackMembers reads it with
            // GetProtocolBase(false). Both sides must use the same flag, or the reader will take
            // the record's first 32 bits as an ID.
            packer.PackProtocolBase(cMyAcrivityData, false);
            packer.PackArray(aActivityMapDatas);
            // uMapID comes after the variable-length array, so its position depends on how many
            // elements were packed before it.
            packer.Pack_uint32(uMapID);
            packer.Pack_int32(nRank);
            packer.Pack_int32(iResult);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.uActivityID = Unpacker.Get_uint32();
            // The field is reassigned to whatever the unpacker returns, so a reference taken to
            // the old cMyAcrivityData before unpacking does not see the new values.
            this.cMyAcrivityData = Unpacker.GetProtocolBase<DB_ACTIVITY_DATA>(false);
            this.aActivityMapDatas = Unpacker.GetArray_ProtocolBase<DB_ACTIVITYSWITCH_DATA>();
            this.uMapID = Unpacker.Get_uint32();
            this.nRank = Unpacker.Get_int32();
            this.iResult = Unpacker.Get_int32();
        }


        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += this.uActivityID.ToString("x") + ",";
            // The nested record is wrapped in an extra pair of braces around its own ToString
            // text, and the array goes through ArrayToString. ParseProtocol and ParseArray must
            // read those same shapes back at this position.
            s += "{" + this.cMyAcrivityData.ToString() + "}" + ",";
            s += ArrayToString(this.aActivityMapDatas) + ",";
            s += this.uMapID.ToString("x") + ",";
            // A rank of -1 prints as ffffffff, since hex formatting of a negative int shows two's
            // complement.
            s += this.nRank.ToString("x") + ",";
            s += this.iResult.ToString("x") + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseUInt(ref p, ref this.uActivityID) == false)
                return false;
            // ParseProtocol and ParseArray take out parameters, so these fields are reassigned by
            // the helpers rather than updated in place.
            if (ParseProtocol< DB_ACTIVITY_DATA >(ref p, out this.cMyAcrivityData) == false)
                return false;
            if (ParseArray< DB_ACTIVITYSWITCH_DATA >(ref p, out this.aActivityMapDatas) == false)
                return false;
            if (ParseUInt(ref p, ref this.uMapID) == false)
                return false;
            if (ParseInt(ref p, ref this.nRank) == false)
                return false;
            if (ParseInt(ref p, ref this.iResult) == false)
                return false;
            return true;
        }
    }

    /// <summary>
    /// 请求领取活动积分宝箱
    /// </summary>
    public class C2M_GetActivityPointBox : ProtocolBase
    {        
        public uint act_id; // 活动ID

        /// <summary>
        /// Single-field request: the base members followed by act_id.
        /// </summary>
        public C2M_GetActivityPointBox()
        {
            ID = ProtocolID.C2M_GetActivityPointBox;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(act_id);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.act_id = Unpacker.Get_uint32();
        }


        /// <summary>
        /// With an empty base and act_id 5, the text is "{},5,".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += this.act_id.ToString("x") + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseUInt(ref p, ref this.act_id) == false)
                return false;
            return true;
        }
    }
    /// <summary>
    /// Reply carrying act_id, the signed iGetPoint, and a full DB_ACTIVITY_DATA, written in that
    /// order. The nested record comes last and is packed without its own ID.
    /// </summary>
    public class M2C_GetActivityPointBox : ProtocolBase
    {
        public uint act_id; // 活动ID
        public int iGetPoint; // 获取积分

        public DB_ACTIVITY_DATA cActivityData = new DB_ACTIVITY_DATA();  //玩家的活动数据

        public M2C_GetActivityPointBox()
        {
            ID = ProtocolID.M2C_GetActivityPointBox;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(act_id);
            packer.Pack_int32(iGetPoint);
            // The false flag here must match GetProtocolBase(false) in UnpackMembers.
            packer.PackProtocolBase(cActivityData, false);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.act_id = Unpacker.Get_uint32();
            this.iGetPoint = Unpacker.Get_int32();
            // The nested record is read last, so the unpacker's end position, saved in
            // DefaultUnpack, reflects the end of the nested record's fields.
            this.cActivityData = Unpacker.GetProtocolBase<DB_ACTIVITY_DATA>(false);
        }


        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += this.act_id.ToString("x") + ",";
            // iGetPoint is signed, so a negative value prints as eight hex digits, for example -2
            // gives fffffffe.
            s += this.iGetPoint.ToString("x") + ",";
            s += "{" + this.cActivityData.ToString() + "}" + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseUInt(ref p, ref this.act_id) == false)
                return false;
            if (ParseInt(ref p, ref this.iGetPoint) == false)
                return false;
            // The nested record is parsed last and replaces cActivityData through the out
            // parameter.
            if (ParseProtocol< DB_ACTIVITY_DATA >(ref p, out this.cActivityData) == false)
                return false;
            return true;
        }
    }

    /// <summary>
    /// 兑换道具
    /// </summary>
    public class C2M_GetActivityAccItem : ProtocolBase
    {        
        public uint act_id; // 活动ID
        public int want_id; // 兑换道具ID

        /// <summary>
        /// The request body is act_id followed by the signed want_id, and both are read back in the
        /// same order.
        /// </summary>
        public C2M_GetActivityAccItem()
        {
            ID = ProtocolID.C2M_GetActivityAccItem;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(act_id);
            packer.Pack_int32(want_id);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.act_id = Unpacker.Get_uint32();
            this.want_id = Unpacker.Get_int32();
        }


        /// <summary>
        /// With an empty base, act_id 2 and want_id 300, the text is "{},2,12c,".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += this.act_id.ToString("x") + ",";
            s += this.want_id.ToString("x") + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseUInt(ref p, ref this.act_id) == false)
                return false;
            if (ParseInt(ref p, ref this.want_id) == false)
                return false;
            return true;
        }
    }
    /// <summary>
    /// Reply combining a result byte, the updated DB_ACTIVITY_DATA, a DB_ITEM_DATA array and
    /// itemID. On the wire the byte sits between act_id and the nested record.
    /// </summary>
    public class M2C_GetActivityAccItem : ProtocolBase
    {
        public uint act_id; // 活动ID
        public byte bResult; // 请求结果 = 0 成功获得道具, = 1 积分不足, = 2 其他错误

        public DB_ACTIVITY_DATA cActivityData = new DB_ACTIVITY_DATA();  //玩家的活动数据
        /// <summary>
        /// Empty by default, so a reply that sets only bResult still has an array to pack.
        /// </summary>
        public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0]; //兑换道具数组
        public uint itemID; // 该道具表ID

        public M2C_GetActivityAccItem()
        {
            ID = ProtocolID.M2C_GetActivityAccItem;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        /// <summary>
        /// Order is act_id, bResult, the nested record without ID, the item array, then itemID.
        /// itemID follows two variable-size parts, so its offset is only known after reading them.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(act_id);
            packer.Pack_byte(bResult);
            packer.PackProtocolBase(cActivityData, false);
            packer.PackArray(aAllItems);
            packer.Pack_uint32(itemID);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.act_id = Unpacker.Get_uint32();
            this.bResult = Unpacker.Get_byte();
            // Read with the false flag to mirror PackProtocolBase(cActivityData, false) in
            // PackMembers.
            this.cActivityData = Unpacker.GetProtocolBase<DB_ACTIVITY_DATA>(false);
            this.aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
            this.itemID = Unpacker.Get_uint32();
        }


        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += this.act_id.ToString("x") + ",";
            s += this.bResult.ToString("x") + ",";
            s += "{" + this.cActivityData.ToString() + "}" + ",";
            // The item array is printed through the same ArrayToString helper used for the switch
            // arrays in the other replies.
            s += ArrayToString(this.aAllItems) + ",";
            s += this.itemID.ToString("x") + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseUInt(ref p, ref this.act_id) == false)
                return false;
            if (ParseByte(ref p, ref this.bResult) == false)
                return false;
            if (ParseProtocol< DB_ACTIVITY_DATA >(ref p, out this.cActivityData) == false)
                return false;
            // The item array must be parsed before itemID, matching the print order. Parsing them
            // the other way would hand array text to ParseUInt.
            if (ParseArray< DB_ITEM_DATA >(ref p, out this.aAllItems) == false)
                return false;
            if (ParseUInt(ref p, ref this.itemID) == false)
                return false;
            return true;
        }
    }

    /// <summary>
    /// 请求刷新地图对应活动数据(进图时用),登录时全刷新一次
    /// </summary>
    public class C2M_LoadActivityMap : ProtocolBase
    {
        /// <summary>
        /// No fields of its own. The message is the optional ID plus whatever the base class packs,
        /// so DefaultPack(false) yields only the base members.
        /// </summary>
        public C2M_LoadActivityMap()
        {
            ID = ProtocolID.C2M_LoadActivityMap;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }


        /// <summary>
        /// With an empty base the text is just "{},".
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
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
        /// Only the leading base block is consumed. Any text after the first "}," is left in p for
        /// the caller.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            return true;
        }
    }
    public class M2C_LoadActivityMap : ProtocolBase
    {
        public DB_ACTIVITYSWITCH_DATA[] aActivityMapDatas = new DB_ACTIVITYSWITCH_DATA[0]; //此地图上的活动显示数据

        /// <summary>
        /// The body is one DB_ACTIVITYSWITCH_DATA array after the base members.
        /// </summary>
        public M2C_LoadActivityMap()
        {
            ID = ProtocolID.M2C_LoadActivityMap;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(aActivityMapDatas);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.aActivityMapDatas = Unpacker.GetArray_ProtocolBase<DB_ACTIVITYSWITCH_DATA>();
        }


        /// <summary>
        /// The output is the base block followed by the array text and a trailing comma.
        /// </summary>
        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += ArrayToString(this.aActivityMapDatas) + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseArray< DB_ACTIVITYSWITCH_DATA >(ref p, out this.aActivityMapDatas) == false)
                return false;
            return true;
        }
    }

    /// <summary>
    /// 请求刷新活动状态
    /// </summary>
    public class M2A_RefreshActivityData : ProtocolBase
    {
        /// <summary>
        /// Same empty-body shape as C2M_LoadActivityMap; only the ID set here differs from that
        /// class.
        /// </summary>
        public M2A_RefreshActivityData()
        {
            ID = ProtocolID.M2A_RefreshActivityData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }


        public override string DefaultToString()
        {
            string s = base.DefaultToString();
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
        /// Succeeds on empty input, and otherwise only strips the base block, since there are no
        /// fields to read.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            return true;
        }
    }
    public class A2M_RefreshActivityData : ProtocolBase
    {
        /// <summary>
        /// Packed, unpacked and printed with the same array helpers as aActivityMapDatas in
        /// M2C_LoadActivityMap, so the two bodies share one layout after their IDs.
        /// </summary>
        public DB_ACTIVITYSWITCH_DATA[] cActivityDatas = new DB_ACTIVITYSWITCH_DATA[0]; //活动数据表

        public A2M_RefreshActivityData()
        {
            ID = ProtocolID.A2M_RefreshActivityData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.PackArray(cActivityDatas);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.cActivityDatas = Unpacker.GetArray_ProtocolBase<DB_ACTIVITYSWITCH_DATA>();
        }


        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            s += ArrayToString(this.cActivityDatas) + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseArray< DB_ACTIVITYSWITCH_DATA >(ref p, out this.cActivityDatas) == false)
                return false;
            return true;
        }
    }

    /// <summary>
    /// Request with a 64-bit lHeroUID, a byte cEquipType and two primitive arrays, written in that
    /// order: lUpgradeItemUIDs of 64-bit values, then nUpgradeItemCounts of 32-bit values.
    /// </summary>
    public class C2M_SmithEquip2 : ProtocolBase
    {
        public long lHeroUID;

        public byte cEquipType;

        /// <summary>
        /// Starts empty. This class does not check that its length matches nUpgradeItemCounts,
        /// because the two arrays are packed and read independently.
        /// </summary>
        public long[] lUpgradeItemUIDs = new long[0];

        public int[] nUpgradeItemCounts = new int[0];


        public C2M_SmithEquip2()
        {
            ID = ProtocolID.C2M_SmithEquip2;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID == true)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.lHeroUID);
            packer.Pack_byte(this.cEquipType);
            // Both arrays go through PackArray with primitive element types, unlike the record
            // arrays elsewhere in this file.
            packer.PackArray(this.lUpgradeItemUIDs);
            packer.PackArray(this.nUpgradeItemCounts);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID == true)
            {
                ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.lHeroUID = Unpacker.Get_int64();
            this.cEquipType = Unpacker.Get_byte();
            // Uses the typed readers GetArray_int64 and GetArray_int32 rather than
            // GetArray_ProtocolBase, because these arrays hold plain numbers.
            this.lUpgradeItemUIDs = Unpacker.GetArray_int64();
            this.nUpgradeItemCounts = Unpacker.GetArray_int32();
        }

        public override string DefaultToString()
        {
            string s = base.DefaultToString();
            if (s != string.Empty)
            {
                s = "{" + s + "}" + ",";
            }
            else
            {
                s = "{}" + ",";
            }
            // With an empty base, lHeroUID 16 and cEquipType 2, the text starts "{},10,2," and is
            // followed by the ArrayToString output for each array, each with its own trailing
            // comma.
            s += this.lHeroUID.ToString("x") + ",";
            s += this.cEquipType.ToString("x") + ",";
            s += ArrayToString(this.lUpgradeItemUIDs) + ",";
            s += ArrayToString(this.nUpgradeItemCounts) + ",";
            return s;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (base.DefaultParse(ref p) == false)
                    return false;
                int end = p.IndexOf("},");
                if (end >= 0)
                    p = p.Substring(end + "},".Length);
            }
            if (ParseLong(ref p, ref this.lHeroUID) == false)
                return false;
            if (ParseByte(ref p, ref this.cEquipType) == false)
                return false;
            // No type argument is given, so the element type comes from the out field: long[] for
            // the first call and int[] for the second.
            if (ParseArray(ref p, out this.lUpgradeItemUIDs) == false)
                return false;
            if (ParseArray(ref p, out this.nUpgradeItemCounts) == false)
                return false;
            return true;
        }
    }
}
