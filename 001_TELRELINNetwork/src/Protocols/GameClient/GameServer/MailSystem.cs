
/*
 * Defines the mail messages passed between client and server, and the two mail records they carry.
 * Each is a ProtocolBase subclass that turns its fields into bytes and back, and into
 * comma-separated text and back. Every class follows the same pattern: DefaultPack optionally
 * writes the 32-bit ID and then calls PackMembers, and DefaultUnpack optionally reads that ID,
 * calls UnpackMembers and records how far it read. DefaultToString and DefaultParse play the same
 * roles for text. The C2M_ and M2C_ classes pair up by region (list, single mail, gift, send), and
 * DB_MAIL_TITLE and DB_MAIL are the nested records, each buildable from a DB_MAIL_DATA.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region [DB_MAIL_TITLE]
    /// <summary>
    /// Header view of a mail with no content or reward fields, used as the element type of
    /// M2C_LoadMailList's array. Its wire and text layouts run lID, cType, lSAid, lRAid, pTitle,
    /// pSName, pRName, lCTime, then the three flags.
    /// </summary>
    public class DB_MAIL_TITLE : ProtocolBase
    {
        public string pTitle = string.Empty;        // 标题
        public string pSName = string.Empty;        // 发送者名称
        public string pRName = string.Empty;        // 接收者名称
        public byte cType;                          // 邮件种类
        public long lID;                            // 邮件ID
        public long lSAid;                          // 发送者账号ID
        public long lRAid;                          // 接收者账号ID
        public long lCTime;                         // 创建时间
        public bool bIsRead;                        // 是否已读
        public bool bSDel;                          // 发送者是否已删除
        public bool bRDel;                          // 接收者是否已删除

        /// <summary>
        /// ID must be stamped here because DefaultPack writes (uint)ID as the leading tag when
        /// packID is true; the copy constructor chains to this so it gets the same tag.
        /// </summary>
        public DB_MAIL_TITLE()
        {
            ID = ProtocolID.DB_MAIL_TITLE;
        }

        /// <summary>
        /// This constructor sets ID through the default constructor. pRName is not copied and
        /// stays empty.
        /// </summary>
        public DB_MAIL_TITLE(DB_MAIL_DATA aMailData) : this()
        {
            lID = aMailData.lID;
            cType = aMailData.cType;
            lRAid = aMailData.lRAid;
            lSAid = aMailData.lSAid;
            pTitle = aMailData.pTitle;
            lCTime = aMailData.lCTime;
            bIsRead = aMailData.bIsRead;
            bSDel = aMailData.bSDel;
            bRDel = aMailData.bRDel;
            // The record's sSName feeds pSName, the only sender-name field the header has;
            // DB_MAIL's copy constructor puts the same value into both of its name fields.
            pSName = aMailData.sSName;
        }

        /// <summary>
        /// Builds a new buffer on every call and replaces Data. With packID true the body is
        /// preceded by the ID from PackU32, so the reader must call DefaultUnpack with unpackID
        /// true on these bytes, or every field would be read from the wrong offset.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The order of writes is the wire format. UnpackMembers reads the same fields in the same
        /// order and with the same types, so a field added or moved here must be moved there as
        /// well, and in DefaultToString and DefaultParse. base.PackMembers runs first so base
        /// fields lead the body.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lID);
            packer.Pack_byte(cType);

            packer.Pack_int64(lSAid);
            packer.Pack_int64(lRAid);
            packer.Pack_string(pTitle);
            packer.Pack_string(pSName);
            packer.Pack_string(pRName);
            packer.Pack_int64(lCTime);

            packer.Pack_boolean(bIsRead);
            packer.Pack_boolean(bSDel);
            packer.Pack_boolean(bRDel);
        }

        /// <summary>
        /// UnpackedIndex takes the unpacker's position after the last field, which tells the caller
        /// how many bytes of UnpackData this message used, ID included when unpackID is true.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Every field is reassigned in PackMembers' order, so reusing an object for a second
        /// unpack keeps nothing from the first message.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            lID = Unpacker.Get_int64();
            cType = Unpacker.Get_byte();

            lSAid = Unpacker.Get_int64();
            lRAid = Unpacker.Get_int64();
            pTitle = Unpacker.Get_string();
            pSName = Unpacker.Get_string();
            pRName = Unpacker.Get_string();
            lCTime = Unpacker.Get_int64();

            bIsRead = Unpacker.Get_boolean();
            bSDel = Unpacker.Get_boolean();
            bRDel = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Text form: the base text wrapped as '{...},', or '{},' when the base is empty, then
        /// every field followed by a comma. Integers are lowercase hex with no prefix: lID 255
        /// gives 'ff,', cType 10 gives 'a,', and a long of -1 gives 'ffffffffffffffff,'. Booleans
        /// become '1,' or '0,', and strings are written as they are.
        /// </summary>
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
            {
                res = "{" + res + "},";
            }
            else
            {
                res = "{},";
            }

            res = res + lID.ToString("x") + ",";
            res = res + cType.ToString("x") + ",";

            res = res + lSAid.ToString("x") + ",";
            res = res + lRAid.ToString("x") + ",";
            res = res + pTitle + ",";
            res = res + pSName + ",";
            res = res + pRName + ",";
            res = res + lCTime.ToString("x") + ",";

            res += bIsRead ? "1," : "0,";
            res += bSDel ? "1," : "0,";
            res += bRDel ? "1," : "0,";

            return res;
        }

        /// <summary>
        /// Reads DefaultToString's text back, consuming p from the front through ref so the caller
        /// can go on parsing after this object. An empty p returns true and leaves every field as
        /// it was. Parsing stops at the first helper that returns false, and the fields parsed
        /// before it keep their new values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                // Drops the '{', lets the base parse its part, then cuts p just past the first
                // '},' remaining. For text '{},ff,...' this goes to '},ff,...' and, when the base
                // leaves p as it is, to 'ff,...', where ParseLong reads lID = 255.
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            // Also reached directly when p does not start with '{'; then no base part is parsed
            // and p must begin with lID.
            if (!ParseLong(ref p, ref lID)) return false;
            if (!ParseByte(ref p, ref cType)) return false;

            if (!ParseLong(ref p, ref lSAid)) return false;
            if (!ParseLong(ref p, ref lRAid)) return false;
            if (!ParseString(ref p, ref pTitle)) return false;
            if (!ParseString(ref p, ref pSName)) return false;
            if (!ParseString(ref p, ref pRName)) return false;
            if (!ParseLong(ref p, ref lCTime)) return false;

            if (!ParseBool(ref p, ref bIsRead)) return false;
            if (!ParseBool(ref p, ref bSDel)) return false;
            if (!ParseBool(ref p, ref bRDel)) return false;

            return true;
        }
    }
    #endregion

    #region [DB_MAIL_DATA]
    /// <summary>
    /// Full mail record: the header fields plus pContent, two sender-name fields, iFreepoints,
    /// iMoney, iItemID, iHeroID, iHeroLv, iPvPPoint, iPvEPoint and the bIsGet flag. It travels
    /// alone in M2C_LoadMailData and inside M2C_GetMailGift.
    /// </summary>
    public class DB_MAIL : ProtocolBase
    {
        public string pTitle = string.Empty;        //标题
        public string pContent = string.Empty;      //内容
        public string sSName = string.Empty;        //发送者名称
        /// <summary>
        /// Starts at 1 rather than 0. The copy constructor, UnpackMembers and a DefaultParse that
        /// reaches this field all replace it.
        /// </summary>
        public long iHeroLv = 1;                    //英雄等级
        /// <summary>
        /// A second sender-name field, packed and printed separately from sSName and later in the
        /// layout.
        /// </summary>
        public string pSName = string.Empty;        // 发送者名称
        public string pRName = string.Empty;        // 接收者名称
        public byte cType;                          //邮件种类
        public long lID;                            //邮件ID
        public long lSAid;                          //发送者账号ID
        public long lRAid;                          //接收者账号ID
        public long lCTime;                         //创建时间
        public bool bIsRead;                        //是否已读
        public bool bSDel;                          //发送者是否已删除
        public bool bRDel;                          //接收者是否已删除
        public long iFreepoints;                    //Freepoints
        public long iMoney;                         //金钱
        public long iItemID;                        //道具ID
        public long iHeroID;                        //英雄ID
        public int iPvPPoint;                       //PvP点数
        public int iPvEPoint;                       //PvE点数
        public bool bIsGet;                         //是否领取

        public DB_MAIL()
        {
            ID = ProtocolID.DB_MAIL;
        }

        /// <summary>
        /// Like DB_MAIL_TITLE's copy constructor, this one sets ID and does not fill pRName.
        /// </summary>
        public DB_MAIL(DB_MAIL_DATA aMailData) : this()
        {
            lID = aMailData.lID;
            cType = aMailData.cType;
            lRAid = aMailData.lRAid;
            lSAid = aMailData.lSAid;
            pTitle = aMailData.pTitle;
            pContent = aMailData.pContent;
            lCTime = aMailData.lCTime;
            bIsRead = aMailData.bIsRead;
            bSDel = aMailData.bSDel;
            bRDel = aMailData.bRDel;
            sSName = aMailData.sSName;
            // Reward values are copied as they stand, and iHeroLv replaces the initial 1 with the
            // record's value.
            iFreepoints = aMailData.iFreepoints;
            iMoney = aMailData.iMoney;
            iItemID = aMailData.iItemID;
            iHeroID = aMailData.iHeroID;
            iHeroLv = aMailData.iHeroLv;
            iPvPPoint = aMailData.iPvPPoint;
            iPvEPoint = aMailData.iPvEPoint;
            bIsGet = aMailData.bIsGet;
            pSName = aMailData.sSName;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The layout differs from DB_MAIL_TITLE's. pContent takes the place the title gives to
        /// pSName and pRName, the three flags follow lCTime, and both names come after the reward
        /// fields, so bytes written by one class cannot be read by the other. iPvPPoint and
        /// iPvEPoint are the only 32-bit integers; the other numbers are int64, apart from cType.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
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
            packer.Pack_int32(iPvPPoint);
            packer.Pack_int32(iPvEPoint);
            packer.Pack_string(pSName);
            packer.Pack_string(pRName);
            packer.Pack_boolean(bIsGet);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Must mirror PackMembers field for field. iPvPPoint and iPvEPoint are read with
        /// Get_int32, and reading either as int64 would shift pSName, pRName and bIsGet.
        /// </summary>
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
            iPvPPoint = Unpacker.Get_int32();
            iPvEPoint = Unpacker.Get_int32();
            pSName = Unpacker.Get_string();
            pRName = Unpacker.Get_string();

            bIsGet = Unpacker.Get_boolean();
        }

        /// <summary>
        /// Same text rules as the title class, in wire order. The two point fields are int, so -1
        /// prints as 'ffffffff,', eight digits rather than a long's sixteen.
        /// </summary>
        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
            {
                res = "{" + res + "},";
            }
            else
            {
                res = "{},";
            }

            res = res + lID.ToString("x") + ",";
            res = res + cType.ToString("x") + ",";

            res = res + lSAid.ToString("x") + ",";
            res = res + lRAid.ToString("x") + ",";
            res = res + pTitle + ",";
            res = res + pContent + ",";
            res = res + lCTime.ToString("x") + ",";

            res += bIsRead ? "1," : "0,";
            res += bSDel ? "1," : "0,";
            res += bRDel ? "1," : "0,";

            res = res + sSName + ",";

            res = res + iFreepoints.ToString("x") + ",";
            res = res + iMoney.ToString("x") + ",";
            res = res + iItemID.ToString("x") + ",";
            res = res + iHeroID.ToString("x") + ",";
            res = res + iHeroLv.ToString("x") + ",";
            res = res + iPvPPoint.ToString("x") + ",";
            res = res + iPvEPoint.ToString("x") + ",";
            res = res + pSName + ",";
            res = res + pRName + ",";
            res += bIsGet ? "1," : "0,";

            return res;
        }

        /// <summary>
        /// Field order and parser choice match DefaultToString one for one: ParseInt for the two
        /// int point fields, ParseLong for the longs and ParseByte for cType.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            if (!ParseLong(ref p, ref lID)) return false;
            if (!ParseByte(ref p, ref cType)) return false;

            if (!ParseLong(ref p, ref lSAid)) return false;
            if (!ParseLong(ref p, ref lRAid)) return false;
            if (!ParseString(ref p, ref pTitle)) return false;
            if (!ParseString(ref p, ref pContent)) return false;
            if (!ParseLong(ref p, ref lCTime)) return false;

            if (!ParseBool(ref p, ref bIsRead)) return false;
            if (!ParseBool(ref p, ref bSDel)) return false;
            if (!ParseBool(ref p, ref bRDel)) return false;
            if (!ParseString(ref p, ref sSName)) return false;

            if (!ParseLong(ref p, ref iFreepoints)) return false;
            if (!ParseLong(ref p, ref iMoney)) return false;
            if (!ParseLong(ref p, ref iItemID)) return false;
            if (!ParseLong(ref p, ref iHeroID)) return false;
            if (!ParseLong(ref p, ref iHeroLv)) return false;    //英雄等级
            if (!ParseInt(ref p, ref iPvPPoint)) return false;
            if (!ParseInt(ref p, ref iPvEPoint)) return false;
            if (!ParseString(ref p, ref pSName)) return false;
            if (!ParseString(ref p, ref pRName)) return false;
            if (!ParseBool(ref p, ref bIsGet)) return false;

            return true;
        }
    }
    #endregion

    #region [LoadMailList]
    /// <summary>
    /// Request with a bool filter and an int32 page number; its body is those two values after the
    /// base fields.
    /// </summary>
    public class C2M_LoadMailList : ProtocolBase
    {
        public bool bUnReadOnly;                                    // 只显示未读
        public int nPage;                                           // 请求的页码

        public C2M_LoadMailList()
        {
            ID = ProtocolID.C2M_LoadMailList;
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
            packer.Pack_boolean(bUnReadOnly);
            packer.Pack_int32(nPage);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Read in the order PackMembers wrote them: the bool first, then nPage.
            bUnReadOnly = Unpacker.Get_boolean();
            nPage = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
            {
                res = "{" + res + "},";
            }
            else
            {
                res = "{},";
            }

            // With bUnReadOnly true and nPage 26 the body text is '1,1a,'.
            res += bUnReadOnly ? "1," : "0,";
            res = res + nPage.ToString("x") + ",";
            return res;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            if (!ParseBool(ref p, ref bUnReadOnly)) return false;
            if (!ParseInt(ref p, ref nPage)) return false;

            return true;
        }
    }

    /// <summary>
    /// Reply that repeats the request's bUnReadOnly and nPage, adds nTotalCnt, and carries an array
    /// of DB_MAIL_TITLE headers.
    /// </summary>
    public class M2C_LoadMailList : ProtocolBase
    {
        public bool bUnReadOnly;                                    // 只显示未读
        public int nPage;                                           // 请求的页码
        public int nTotalCnt;                                       // 符合条件的邮件总数

        /// <summary>
        /// Has no initializer, so it stays null on a new reply until it is assigned, unpacked or
        /// parsed.
        /// </summary>
        public DB_MAIL_TITLE[] DBMailList;

        public M2C_LoadMailList()
        {
            ID = ProtocolID.M2C_LoadMailList;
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

            packer.Pack_boolean(bUnReadOnly);
            packer.Pack_int32(nPage);
            packer.Pack_int32(nTotalCnt);

            // The array goes after the three scalars and is read back at the same position as
            // DB_MAIL_TITLE items. nTotalCnt is packed on its own, and nothing here ties it to the
            // array's length.
            packer.PackArray(DBMailList);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            bUnReadOnly = Unpacker.Get_boolean();
            nPage = Unpacker.Get_int32();
            nTotalCnt = Unpacker.Get_int32();

            // Creates a new array of DB_MAIL_TITLE from the bytes and replaces any array held
            // before.
            DBMailList = Unpacker.GetArray_ProtocolBase<DB_MAIL_TITLE>();
        }

        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
            {
                res = "{" + res + "},";
            }
            else
            {
                res = "{},";
            }

            res += bUnReadOnly ? "1," : "0,";
            res = res + nPage.ToString("x") + ",";
            res = res + nTotalCnt.ToString("x") + ",";

            // The array's text comes from ArrayToString and is read back by
            // ParseArray<DB_MAIL_TITLE> at the same place, after nTotalCnt.
            res = res + ArrayToString(DBMailList) + ",";
            return res;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            if (!ParseBool(ref p, ref bUnReadOnly)) return false;
            if (!ParseInt(ref p, ref nPage)) return false;
            if (!ParseInt(ref p, ref nTotalCnt)) return false;

            // DBMailList is an out argument, so the call assigns it even when it returns false.
            if (!ParseArray<DB_MAIL_TITLE>(ref p, out DBMailList)) return false;

            return true;
        }
    }
    #endregion
    #region [LoadMailData]
    /// <summary>
    /// Request whose body is one int64, lID.
    /// </summary>
    public class C2M_LoadMailData : ProtocolBase
    {
        public long lID;

        public C2M_LoadMailData()
        {
            ID = ProtocolID.C2M_LoadMailData;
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
            packer.Pack_int64(lID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
            {
                res = "{" + res + "},";
            }
            else
            {
                res = "{},";
            }

            // lID 4096 prints as '1000,'.
            res = res + lID.ToString("x") + ",";
            return res;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            if (!ParseLong(ref p, ref lID)) return false;

            return true;
        }
    }

    /// <summary>
    /// Reply carrying one nested DB_MAIL record.
    /// </summary>
    public class M2C_LoadMailData : ProtocolBase
    {
        public DB_MAIL aMail;

        public M2C_LoadMailData()
        {
            ID = ProtocolID.M2C_LoadMailData;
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
            // The nested record goes in with false as the second argument. UnpackMembers passes
            // the same false to GetProtocolBase<DB_MAIL>, and both sides must agree so the
            // record's bytes line up.
            packer.PackProtocolBase(aMail, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            aMail = Unpacker.GetProtocolBase<DB_MAIL>(false);
        }

        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
            {
                res = "{" + res + "},";
            }
            else
            {
                res = "{},";
            }

            // The nested record's text is wrapped in braces and followed by a comma. DefaultParse
            // reads it back with ParseProtocol<DB_MAIL>.
            res = res + "{" + aMail.ToString() + "},";
            return res;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            // aMail is an out argument, so it is reassigned even when parsing fails.
            if (!ParseProtocol<DB_MAIL>(ref p, out aMail)) return false;

            return true;
        }
    }
    #endregion
    #region [GetMailGift]
    /// <summary>
    /// Request whose body is one int64, lID. It also defines the RESULT codes.
    /// </summary>
    public class C2M_GetMailGift : ProtocolToClient
    {
        /// <summary>
        /// Byte-backed and numbered in declaration order: SUCCESS is 0, DATA_ERROR 1, and so on up
        /// to NULL at 8, nine values in all.
        /// </summary>
        public enum RESULT : byte
        {
            SUCCESS,
            DATA_ERROR,
            CAN_NOT_USE,
            ITEM_FULL,
            HERO_FULL,
            NO_PVE,         //尚未通关PVE
            IS_GET,         //已经领取了
            PVP_NOT_FOUND,      //PVP数据没有找到
            NULL,
        }

        public long lID;

        public C2M_GetMailGift()
        {
            ID = ProtocolID.C2M_GetMailGift;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(lID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
                res = "{" + res + "},";
            else
                res = "{},";

            // Unlike the other requests this uses +=, but the output is the same: lID 4096 gives
            // '1000,'.
            res += lID.ToString("x") + ",";
            return res;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            if (!ParseLong(ref p, ref lID)) return false;

            return true;
        }
    }

    /// <summary>
    /// Reply made of two arrays (DB_ITEM_DATA and DB_HERO_DATA), three nested objects
    /// (M2C_AccResData, M2C_PointsData, DB_MAIL) and a one-byte eResult.
    /// </summary>
    public class M2C_GetMailGift : ProtocolToClient
    {
        /// <summary>
        /// Every reference field starts as an empty array or a new object, so a fresh reply can be
        /// packed or printed at once. DefaultToString calls ToString directly on the three nested
        /// objects.
        /// </summary>
        public DB_ITEM_DATA[] aUpdateItem = new DB_ITEM_DATA[0];
        public M2C_AccResData aAccResData = new M2C_AccResData();
        public DB_HERO_DATA[] aUpdateHeroDatas = new DB_HERO_DATA[0];
        public M2C_PointsData aPointsData = new M2C_PointsData();
        public DB_MAIL aDBMail = new DB_MAIL();
        /// <summary>
        /// Held as a plain byte and written last, after every nested object.
        /// </summary>
        public byte eResult;

        public M2C_GetMailGift()
        {
            ID = ProtocolID.M2C_GetMailGift;
        }

        public override void DefaultPack(bool packID)
        {
            var packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// The order is items, account data, heroes, points, mail and then the result byte;
        /// UnpackMembers, DefaultToString and DefaultParse keep the same order. Each nested object
        /// is packed with false, matching the GetProtocolBase(false) calls that read it.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.PackArray(aUpdateItem);

            packer.PackProtocolBase(aAccResData, false);

            packer.PackArray(aUpdateHeroDatas);

            packer.PackProtocolBase(aPointsData, false);

            packer.PackProtocolBase(aDBMail, false);

            packer.Pack_byte(eResult);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            var unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            aUpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();

            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);

            aUpdateHeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();

            aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);

            aDBMail = Unpacker.GetProtocolBase<DB_MAIL>(false);

            eResult = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
                res = "{" + res + "},";
            else
                res = "{},";
            // Arrays come from ArrayToString as they are, while each nested object is wrapped as
            // '{...},', the form the ParseArray and ParseProtocol calls expect at the same
            // positions.
            res = res + ArrayToString(aUpdateItem) + ",";
            res = res + "{" + aAccResData.ToString() + "},";
            res = res + ArrayToString(aUpdateHeroDatas) + ",";
            res = res + "{" + aPointsData.ToString() + "},";
            res = res + "{" + aDBMail.ToString() + "},";
            res = res + eResult.ToString("x") + ",";
            return res;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            // Every ParseArray and ParseProtocol call assigns its field through out even when it
            // fails, so a failed parse can replace the initial empty arrays and objects.
            if (!ParseArray<DB_ITEM_DATA>(ref p, out aUpdateItem)) return false;

            if (!ParseProtocol<M2C_AccResData>(ref p, out aAccResData)) return false;

            if (!ParseArray<DB_HERO_DATA>(ref p, out aUpdateHeroDatas)) return false;

            if (!ParseProtocol<M2C_PointsData>(ref p, out aPointsData)) return false;

            if (!ParseProtocol<DB_MAIL>(ref p, out aDBMail)) return false;

            if (!ParseByte(ref p, ref eResult)) return false;

            return true;
        }
    }
    #endregion
    #region [SendMail]
    /// <summary>
    /// Request body: three strings (pRName, pTitle, pContent) followed by the int64 lFAid.
    /// </summary>
    public class C2M_SendMail : ProtocolBase
    {
        public string pRName = string.Empty;
        public string pTitle = string.Empty;
        public string pContent = string.Empty;

        public long lFAid;//发送者AID

        public C2M_SendMail()
        {
            ID = ProtocolID.C2M_SendMail;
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
            // String order must match UnpackMembers exactly, because the three string fields
            // cannot be told apart by type if they get out of order.
            base.PackMembers(ref packer);

            packer.Pack_string(pRName);
            packer.Pack_string(pTitle);
            packer.Pack_string(pContent);
            packer.Pack_int64(lFAid);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            pRName = Unpacker.Get_string();
            pTitle = Unpacker.Get_string();
            pContent = Unpacker.Get_string();
            lFAid = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
            {
                res = "{" + res + "},";
            }
            else
            {
                res = "{},";
            }

            // Strings are written as they are, then lFAid in hex: an lFAid of 300 gives '12c,'.
            res = res + pRName + ",";
            res = res + pTitle + ",";
            res = res + pContent + ",";
            res = res + lFAid.ToString("x") + ",";
            return res;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            // Parsed in the order DefaultToString prints them, with lFAid last.
            if (!ParseString(ref p, ref pRName)) return false;
            if (!ParseString(ref p, ref pTitle)) return false;
            if (!ParseString(ref p, ref pContent)) return false;
            if (!ParseLong(ref p, ref lFAid)) return false;

            return true;
        }
    }

    /// <summary>
    /// Reply body: the cResult byte followed by a nested M2C_AccResData.
    /// </summary>
    public class M2C_SendMail : ProtocolToClient
    {
        public M2C_AccResData aAccResData = new M2C_AccResData();
        // 发送结果
        public enum Result : byte
        {
            FAIL,           // 扣除金钱失败
            SUCCESS,        // 发送成功
            F_RNAME,        // 接收者名字错误
            F_TITLE,        // 标题超长
            F_CONTENT,      // 内容超长
            F_MONEY,        // 金钱不足
        };

        public byte cResult;    // 发送邮件的返回值，参看Result

        public M2C_SendMail()
        {
            ID = ProtocolID.M2C_SendMail;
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

            // cResult comes before the nested account data on the wire and in text; UnpackMembers
            // and DefaultParse read them in that order.
            packer.Pack_byte(cResult);
            packer.PackProtocolBase(aAccResData, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            cResult = Unpacker.Get_byte();
            aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
        }

        public override string DefaultToString()
        {
            string res = base.DefaultToString();
            if (res != string.Empty)
            {
                res = "{" + res + "},";
            }
            else
            {
                res = "{},";
            }

            // cResult 5 (F_MONEY) prints as '5,', followed by the account data wrapped as
            // '{...},'.
            res = res + cResult.ToString("x") + ",";
            res = res + "{" + aAccResData.ToString() + "},";
            return res;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            else if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int posBrace = p.IndexOf("},");
                if (posBrace >= 0)
                    p = p.Substring((posBrace + 2));
            }

            if (!ParseByte(ref p, ref cResult)) return false;
            // aAccResData is an out argument, so it is reassigned even when parsing fails.
            if (!ParseProtocol<M2C_AccResData>(ref p, out aAccResData)) return false;

            return true;
        }
    }
    #endregion
}
