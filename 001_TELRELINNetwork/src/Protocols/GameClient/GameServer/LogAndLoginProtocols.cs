/*
 * Defines binary and text message classes for mall purchase logs, player action logs, system
 * messages, online counts, server time requests and replies, and login exchanges. Each class sets
 * its ProtocolID in the constructor and repeats one field list in four places. DefaultPack can
 * write the ID as a u32, then PackMembers appends the base members followed by this class's
 * fields. DefaultUnpack reads that layout back and stores the number of bytes it consumed in
 * UnpackedIndex. DefaultToString and DefaultParse give a comma-separated text form: the base part
 * is wrapped in braces and integers are lowercase hex. For a round trip, the field order must be
 * the same in all four methods.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Holds one mall purchase record. M2A_LOG_BUYITEM reuses this exact binary and text layout
    /// under a different ID.
    /// </summary>
    public class LOGCMD_MALL : ProtocolBase//购买mall物品
    {
        public byte cServer;
        public byte cType;
        public long login_id;
        public string pName;
        public uint uMallID;
        public int nPrice;			// 道具价格
        public uint uNum;
        public string pAttr;
        public string pCost;
        public int nCPoints;          // 减少的点数
        public int nCFreePoints;      // 减少了赠送点
        public int nRemainPoints;     // 剩余的点数
        public int nRemainFreePoints; // 剩余的赠送点
        public long lLogTime;
        /// <summary>
        /// This is the only string field here with an initializer, so pName, pAttr and pCost stay
        /// null until they are set, unpacked or parsed.
        /// </summary>
        public string pPlatform = string.Empty;

        public LOGCMD_MALL()
        {
            ID = ProtocolID.LOGCMD_MALL;
        }

        /// <summary>
        /// A new packer is made on each call, so Data is replaced rather than added to. If packID
        /// is false, the buffer starts straight with the members, and the reader must then call
        /// DefaultUnpack with unpackID false as well.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Base members are written first, then the fields in this fixed order. UnpackMembers,
        /// DefaultToString and DefaultParse use the same order, so reordering or inserting a field
        /// in one of them breaks the others.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cServer);
            packer.Pack_byte(cType);
            packer.Pack_int64(login_id);
            packer.Pack_string(pName);
            packer.Pack_uint32(uMallID);
            packer.Pack_int32(nPrice);
            packer.Pack_uint32(uNum);
            packer.Pack_string(pAttr);
            packer.Pack_string(pCost);
            packer.Pack_int32(nCPoints);
            packer.Pack_int32(nCFreePoints);
            packer.Pack_int32(nRemainPoints);
            packer.Pack_int32(nRemainFreePoints);
            packer.Pack_int64(lLogTime);
            packer.Pack_string(pPlatform);
        }

        /// <summary>
        /// The ID is read only when unpackID is true. UnpackedIndex then holds how far into
        /// UnpackData this message reached, so a caller can find any bytes that follow it.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads back exactly what PackMembers wrote, in the same order. Each Get call moves the
        /// unpacker forward, so one skipped or swapped call shifts every later field.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cServer = Unpacker.Get_byte();
            cType = Unpacker.Get_byte();
            login_id = Unpacker.Get_int64();
            pName = Unpacker.Get_string();
            uMallID = Unpacker.Get_uint32();
            nPrice = Unpacker.Get_int32();
            uNum = Unpacker.Get_uint32();
            pAttr = Unpacker.Get_string();
            pCost = Unpacker.Get_string();
            nCPoints = Unpacker.Get_int32();
            nCFreePoints = Unpacker.Get_int32();
            nRemainPoints = Unpacker.Get_int32();
            nRemainFreePoints = Unpacker.Get_int32();
            lLogTime = Unpacker.Get_int64();
            pPlatform = Unpacker.Get_string();
        }

        /// <summary>
        /// Builds text such as "{},a,1,ff,..." when the base part is empty and cServer is 10, cType
        /// is 1 and login_id is 255. Strings go in unescaped. Signed values use two's complement
        /// hex, so an nPrice of -1 prints as "ffffffff".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            // Braces are always written, even for an empty base part, so DefaultParse can rely on
            // the leading '{' to find the base section.
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p = p + cServer.ToString("x") + "," ;
            p = p + cType.ToString("x") + "," ;
            p = p + login_id.ToString("x") + "," ;
            p = p + pName + "," ;
            p = p + uMallID.ToString("x") + "," ;
            p = p + nPrice.ToString("x") + "," ;
            p = p + uNum.ToString("x") + "," ;
            p = p + pAttr + "," ;
            p = p + pCost + "," ;
            p = p + nCPoints.ToString("x") + "," ;
            p = p + nCFreePoints.ToString("x") + "," ;
            p = p + nRemainPoints.ToString("x") + "," ;
            p = p + nRemainFreePoints.ToString("x") + "," ;
            p = p + lLogTime.ToString("x") + "," ;
            p = p + pPlatform + "," ;
            return p;
        }

        /// <summary>
        /// Consumes fields from the front of p and leaves the rest in p. An empty string returns
        /// true and leaves every field unchanged. Each helper must succeed in turn; the first
        /// failure returns false and keeps the fields already parsed.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            // Without a leading '{', the base section is skipped and the fields are read from the
            // start of p.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // After the base has consumed its own part, this skips past the first "}," to
                // reach this class's first field.
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            if (!ParseByte(ref p, ref this.cServer)) return false;
            if (!ParseByte(ref p, ref this.cType)) return false;
            if (!ParseLong(ref p, ref this.login_id)) return false;
            if (!ParseString(ref p, ref this.pName)) return false;
            if (!ParseUInt(ref p, ref this.uMallID)) return false;
            if (!ParseInt(ref p, ref this.nPrice)) return false;
            if (!ParseUInt(ref p, ref this.uNum)) return false;
            if (!ParseString(ref p, ref this.pAttr)) return false;
            if (!ParseString(ref p, ref this.pCost)) return false;
            if (!ParseInt(ref p, ref this.nCPoints)) return false;
            if (!ParseInt(ref p, ref this.nCFreePoints)) return false;
            if (!ParseInt(ref p, ref this.nRemainPoints)) return false;
            if (!ParseInt(ref p, ref this.nRemainFreePoints)) return false;
            if (!ParseLong(ref p, ref this.lLogTime)) return false;
            if (!ParseString(ref p, ref this.pPlatform)) return false;
            return true;
        }
    }

    /// <summary>
    /// Same payload as LOGCMD_MALL. Only the ID set in the constructor differs.
    /// </summary>
    public class M2A_LOG_BUYITEM : LOGCMD_MALL
    {
        public M2A_LOG_BUYITEM()
        {
            ID = ProtocolID.M2A_LOG_BUYITEM;
        }

        /// <summary>
        /// this() runs first so the ID is this class's own, not ptl's. Every field is then copied.
        /// A null pPlatform becomes an empty string; the other strings are copied as they are,
        /// including null.
        /// </summary>
        public M2A_LOG_BUYITEM(LOGCMD_MALL ptl) : this()
        {
            cServer = ptl.cServer;
            cType = ptl.cType;
            login_id = ptl.login_id;
            pName = ptl.pName;
            uMallID = ptl.uMallID;
            nPrice = ptl.nPrice;
            uNum = ptl.uNum;
            pAttr = ptl.pAttr;
            pCost = ptl.pCost;
            nCPoints = ptl.nCPoints;
            nCFreePoints = ptl.nCFreePoints;
            nRemainPoints = ptl.nRemainPoints;
            nRemainFreePoints = ptl.nRemainFreePoints;
            lLogTime = ptl.lLogTime;
            pPlatform = (ptl.pPlatform != null? ptl.pPlatform: string.Empty);
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID) packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// base.PackMembers is LOGCMD_MALL's version, so the bytes after the ID are identical to
        /// the parent's.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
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
        }

        /// <summary>
        /// base.DefaultToString here returns the parent's full text, including its own "{...},"
        /// prefix and fields, so the result nests as "{{},a,1,...,},".
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            return p;
        }

        /// <summary>
        /// Undoes that nesting. The outer '{' is stripped, the parent's DefaultParse consumes its
        /// prefix and fields, and the closing "}," is skipped. Text not starting with '{' returns
        /// true without reading anything.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            return true;
        }
    }


    /// <summary>
    /// Holds one player action log entry: who acted, when, the action code, three numeric
    /// parameters and a text argument.
    /// </summary>
    public class LOGCMD_ACTION : ProtocolBase
    {
        public long login_id;
        public long lLogTime;
        public short cActionType;			// 感兴趣的动作
        public string pPlayerName;
        /// <summary>
        /// Only sets the starting length of lParam; it is not checked when packing or unpacking.
        /// </summary>
        public const byte MAX_DB_SIZE = 3;
        /// <summary>
        /// Unpacking or parsing replaces this with whatever array the reader returns, so its length
        /// need not stay three.
        /// </summary>
        public long[] lParam = new long[MAX_DB_SIZE]; // word角色数据
        public string pArg;                // 如果是物品则传物品编码，如果是技能等级则传技能编码等
        public byte cServer; 			// 标示是由哪个游戏服务器发过来的
        public string pPlatform = string.Empty;//平台（移动平台用）
        public string pIPAddress = string.Empty;//客户端IP

        public LOGCMD_ACTION()
        {
            ID = ProtocolID.LOGCMD_ACTION;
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
            packer.Pack_int64(lLogTime);
            // The action code is a short and goes on the wire as int16.
            packer.Pack_int16(cActionType);
            packer.Pack_string(pPlayerName);
            // The whole array sits between pPlayerName and pArg. UnpackMembers must call
            // GetArray_int64 at the same point.
            packer.PackArray(lParam);
            packer.Pack_string(pArg);
            packer.Pack_byte(cServer);
            packer.Pack_string(pPlatform);
            packer.Pack_string(pIPAddress);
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
            login_id = Unpacker.Get_int64();
            lLogTime = Unpacker.Get_int64();
            cActionType = Unpacker.Get_int16();
            pPlayerName = Unpacker.Get_string();
            // Assigns a new array object instead of filling the existing one.
            lParam = Unpacker.GetArray_int64();
            pArg = Unpacker.Get_string();
            cServer = Unpacker.Get_byte();
            pPlatform = Unpacker.Get_string();
            pIPAddress = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p = p + login_id.ToString("x") + ",";
            p = p + lLogTime.ToString("x") + ",";
            p = p + cActionType.ToString("x") + ",";
            p = p + pPlayerName + ",";
            // ArrayToString turns the array into a single text field, and ParseArray in
            // DefaultParse reads it back.
            p = p + ProtocolBase.ArrayToString(lParam) + ",";
            p = p + pArg + ",";
            p = p + cServer.ToString("x") + ",";
            p = p + pPlatform + ",";
            p = p + pIPAddress + ",";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            if (!ParseLong(ref p, ref this.login_id)) return false;
            if (!ParseLong(ref p, ref this.lLogTime)) return false;
            if (!ParseShort(ref p, ref this.cActionType)) return false;
            if (!ParseString(ref p, ref this.pPlayerName)) return false;
            // ParseArray takes an out parameter, so lParam is always reassigned, even when it
            // returns false.
            if (!ParseArray(ref p, out this.lParam)) return false;
            if (!ParseString(ref p, ref this.pArg)) return false;
            if (!ParseByte(ref p, ref this.cServer)) return false;
            if (!ParseString(ref p, ref this.pPlatform)) return false;
            if (!ParseString(ref p, ref this.pIPAddress)) return false;
            return true;
        }
    }

    /// <summary>
    /// Holds a system message log entry: time, sender server, message kind, text and origin server.
    /// </summary>
    public class LOGCMD_SYSMSG : ProtocolBase
    {
        public long lLogTime;
        public byte cServerSender;     // 服务器发送消息来源，也可能是0，特殊消息
        // 服务器消息类型
        public enum SYSTEMMSGTYPE
        {
            /// <summary>
            /// Values run from 0 to 5. cSystemMsgType is a byte, so an enum value is stored by
            /// casting, and a byte outside 0-5 still packs and unpacks unchanged.
            /// </summary>
            SYS_ALL = 0,	// 系统所有服务器
            SYS_BORADCAST,	// 游戏服务器的玩家广播
            SYS_AREA,       // 游戏服务器的玩家地区聊天
            SYS_ITEM,       // 游戏服务器的获得物品公告
            SYS_EXP,		// 玩家升级效果
            SYS_JOBEXP,     // 职业升级
        }
        public byte cSystemMsgType;
        public string pContent;
        public byte cServer; 			// 标示是由哪个游戏服务器发过来的

        public LOGCMD_SYSMSG()
        {
            ID = ProtocolID.LOGCMD_SYSMSG;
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
            packer.Pack_int64(lLogTime);
            packer.Pack_byte(cServerSender);
            // The sender byte is written before the type byte. Both are single bytes, so swapping
            // them in one method would silently swap their values rather than fail.
            packer.Pack_byte(cSystemMsgType);
            packer.Pack_string(pContent);
            packer.Pack_byte(cServer);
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
            lLogTime = Unpacker.Get_int64();
            cServerSender = Unpacker.Get_byte();
            cSystemMsgType = Unpacker.Get_byte();
            pContent = Unpacker.Get_string();
            cServer = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p = p + lLogTime.ToString("x") + ",";
            p = p + cServerSender.ToString("x") + ",";
            p = p + cSystemMsgType.ToString("x") + ",";
            // pContent is written raw, so any comma it contains becomes part of the text form as
            // is.
            p = p + pContent + ",";
            p = p + cServer.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            if (!ParseLong(ref p, ref this.lLogTime)) return false;
            if (!ParseByte(ref p, ref this.cServerSender)) return false;
            if (!ParseByte(ref p, ref this.cSystemMsgType)) return false;
            if (!ParseString(ref p, ref this.pContent)) return false;
            if (!ParseByte(ref p, ref this.cServer)) return false;
            return true;
        }
    }

    //Log在线统计
    public class ACCMD_LogOnline : ProtocolBase
    {
        /// <summary>
        /// Holds an online count record: time, server, subset and a count.
        /// </summary>
        public long lLogTime;
        public byte cServer;
        public byte cSubset;
        public uint uNum;

        public ACCMD_LogOnline()
        {
            ID = ProtocolID.ACCMD_LogOnline;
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
            packer.Pack_int64(lLogTime);
            packer.Pack_byte(cServer);
            packer.Pack_byte(cSubset);
            // The count is unsigned and written as uint32, so it ranges from 0 to 4294967295.
            packer.Pack_uint32(uNum);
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
            lLogTime = Unpacker.Get_int64();
            cServer = Unpacker.Get_byte();
            cSubset = Unpacker.Get_byte();
            uNum = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p = p + lLogTime.ToString("x") + ",";
            p = p + cServer.ToString("x") + ",";
            p = p + cSubset.ToString("x") + ",";
            // The count prints in hex, so 1000 appears as "3e8".
            p = p + uNum.ToString("x") + ",";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            if (!ParseLong(ref p, ref this.lLogTime)) return false;
            if (!ParseByte(ref p, ref this.cServer)) return false;
            if (!ParseByte(ref p, ref this.cSubset)) return false;
            if (!ParseUInt(ref p, ref this.uNum)) return false;
            return true;
        }
    }
}

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    //扩展协议
    ///请求服务器时间
    public class RequestServerTime : ProtocolBase
    {

        /// <summary>
        /// Has no fields of its own. Its binary form is the optional ID plus the base members, and
        /// its text form is only the brace-wrapped base part.
        /// </summary>
        public RequestServerTime()
        {
            ID = ProtocolID.RequestServerTime;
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
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            // Returns true even if p did not start with '{', because there are no fields left to
            // read.
            return true;
        }
    }

    /// 返回客户端当前服务器时间
    public class ResponseServerTime : ProtocolBase
    {
        /// <summary>
        /// The only field in the reply. It is sent as a single-precision float.
        /// </summary>
        public float time_scale;

        public ResponseServerTime()
        {
            ID = ProtocolID.ResponseServerTime;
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
            // Pack_single writes the float; Get_single in UnpackMembers reads it back.
            packer.Pack_single(time_scale);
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
            time_scale = Unpacker.Get_single();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            // Invariant culture means 1.5 prints as "1.5" under every locale. A comma decimal
            // separator would otherwise split the value at the field separator.
            p = p + time_scale.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," ;
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            // ParseFloat reads back the value that DefaultToString wrote with invariant culture.
            if (!ParseFloat(ref p, ref this.time_scale)) return false;
            return true;
        }

    }
}

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Login request. Its fields are declared in one order but packed in another.
    /// </summary>
    public class C2A_Login : ProtocolBase
    {
        /// <summary>
        /// Values are 0 to 3 in declaration order. None of the fields in this class are typed with
        /// it.
        /// </summary>
        public enum TYPE
        {
            FAIL = 0,
            FAIL_VERSION_CODE,
            MAINTENANCE,
            CANT_CREATE_ACCOUNT,
        }

        public byte cSubSet;            // 登录子集
        public long login_id;           // 接入登录验证id
        /// <summary>
        /// These strings are initialized, so a new instance holds empty strings rather than null in
        /// each string field.
        /// </summary>
        public string pAccount = string.Empty;                 // 登录账户
        public string pTime = string.Empty;                     // 登录时间戳
        public string pTicket = string.Empty;                   // 登录票据
        public bool bReconnect;         // 断开重连标记
        public uint uVersion;           // 客户端版本
        public string pVerify = string.Empty;            // 验证码
        public string pMobileAccount = string.Empty;     //移动平台账户

        public C2A_Login()
        {
            ID = ProtocolID.C2A_Login;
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
            // Wire order is pAccount, pTime, pTicket, cSubSet, login_id, pVerify, bReconnect,
            // uVersion, pMobileAccount. This differs from the declaration order, and
            // UnpackMembers, DefaultToString and DefaultParse all follow it.
            base.PackMembers(ref packer);
            packer.Pack_string(pAccount);
            packer.Pack_string(pTime);
            packer.Pack_string(pTicket);
            packer.Pack_byte(cSubSet);
            packer.Pack_int64(login_id);
            packer.Pack_string(pVerify);
            // The reconnect flag goes on the wire through Pack_boolean, and Get_boolean reads it
            // back.
            packer.Pack_boolean(bReconnect);
            packer.Pack_uint32(uVersion);
            packer.Pack_string(pMobileAccount);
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
            // The strings are read first because PackMembers wrote them first.
            pAccount = Unpacker.Get_string();
            pTime = Unpacker.Get_string();
            pTicket = Unpacker.Get_string();
            cSubSet = Unpacker.Get_byte();
            login_id = Unpacker.Get_int64();
            pVerify = Unpacker.Get_string();
            bReconnect = Unpacker.Get_boolean();
            uVersion = Unpacker.Get_uint32();
            pMobileAccount = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p = p + pAccount + "," ;
            p = p + pTime + "," ;
            p = p + pTicket + "," ;
            p = p + cSubSet.ToString("x") + "," ;
            p = p + login_id.ToString("x") + "," ;
            p += pVerify + ",";
            // The flag is written as "1," or "0," rather than in hex. ParseBool reads that form
            // back.
            p += bReconnect ? "1," : "0,";
            p = p + uVersion.ToString("x") + "," ;
            p = p + pMobileAccount + "," ;
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            if (!ParseString(ref p, ref this.pAccount)) return false;
            if (!ParseString(ref p, ref this.pTime)) return false;
            if (!ParseString(ref p, ref this.pTicket)) return false;
            if (!ParseByte(ref p, ref this.cSubSet)) return false;
            if (!ParseLong(ref p, ref this.login_id)) return false;
            if (!ParseString(ref p, ref this.pVerify)) return false;
            // The flag sits between pVerify and uVersion, matching the position used in
            // PackMembers.
            if (!ParseBool(ref p, ref this.bReconnect)) return false;
            if (!ParseUInt(ref p, ref this.uVersion)) return false;
            if (!ParseString(ref p, ref this.pMobileAccount)) return false;
            return true;
        }
    }

    //账号合并角色选择
    public class A2C_MergePlayerSelect : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array rather than null.
        /// </summary>
        public MergePlayer[] cMergePlayers = new MergePlayer[0];

        public A2C_MergePlayerSelect()
        {
            ID = ProtocolID.A2C_MergePlayerSelect;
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
            // Writes the whole MergePlayer array in one call; UnpackMembers reads it back as one
            // array.
            packer.PackArray(cMergePlayers);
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
            // GetArray_ProtocolBase<MergePlayer> rebuilds a typed array, replacing the initial
            // empty one.
            cMergePlayers = Unpacker.GetArray_ProtocolBase<MergePlayer>();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            // ArrayToString turns the array into a single text field before the trailing comma.
            p = p + ArrayToString(cMergePlayers) + "," ;
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            // ParseArray<MergePlayer> assigns cMergePlayers through out, so the field is
            // reassigned even when parsing fails.
            if (!ParseArray<MergePlayer>(ref p, out this.cMergePlayers)) return false;
            return true;
        }
    }

    //账号选择合并角色
    public class C2A_ChooseMergePlayer : ProtocolBase
    {
        /// <summary>
        /// Wire and text order is login_id, then pAccount, then pVerify. Both strings start empty,
        /// not null.
        /// </summary>
        public long login_id;           // 登录时唯一标识
        public string pAccount = string.Empty;                 // 登录账号
        public string pVerify = string.Empty;            // 验证码

        public C2A_ChooseMergePlayer()
        {
            ID = ProtocolID.C2A_ChooseMergePlayer;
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
            // Written in the same order that UnpackMembers reads back.
            packer.Pack_int64(login_id);
            packer.Pack_string(pAccount);
            packer.Pack_string(pVerify);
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
            login_id = Unpacker.Get_int64();
            pAccount = Unpacker.Get_string();
            pVerify = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            p = p + login_id.ToString("x") + "," ;
            p = p + pAccount + "," ;
            p = p + pVerify + "," ;
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            // The hex login_id is parsed before the two raw strings, matching DefaultToString.
            if (!ParseLong(ref p, ref this.login_id)) return false;
            if (!ParseString(ref p, ref this.pAccount)) return false;
            if (!ParseString(ref p, ref this.pVerify)) return false;
            return true;
        }
    }

    /// <summary>
    /// Login reply carrying an account number, a value named uAct and a list of server numbers.
    /// </summary>
    public class A2C_Login : ProtocolBase
    {

        public uint uAccountID;
        public uint uAct;                   ///激活码
        /// <summary>
        /// Has no initializer, so it is null until UnpackMembers or DefaultParse assigns it.
        /// </summary>
        public uint[] uEntryServers;        ///入口游戏服务器

        public A2C_Login()
        {
            ID = ProtocolID.A2C_Login;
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
            packer.Pack_uint32(uAccountID);
            packer.Pack_uint32(uAct);
            // The array comes after both u32 fields. GetArray_uint32 reads it back at the same
            // point.
            packer.PackArray(uEntryServers);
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
            uAccountID = Unpacker.Get_uint32();
            uAct = Unpacker.Get_uint32();
            // Replaces uEntryServers with a new array from the reader.
            uEntryServers = Unpacker.GetArray_uint32();
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != string.Empty) p = "{" + p + "},";
            else p = "{},";
            // Both u32 values print in hex, so an account number of 4096 appears as "1000".
            p = p + uAccountID.ToString("x") + "," ;
            p = p + uAct.ToString("x") + "," ;
            // ArrayToString turns the server list into a single text field, and ParseArray reads
            // it back.
            p = p + ArrayToString(uEntryServers) + "," ;
            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int n = p.IndexOf("},");
                if (n >= 0) p = p.Substring(n + 2);
            }
            if (!ParseUInt(ref p, ref this.uAccountID)) return false;
            if (!ParseUInt(ref p, ref this.uAct)) return false;
            // ParseArray assigns uEntryServers through out, so the field is reassigned whether or
            // not it succeeds.
            if (!ParseArray(ref p, out this.uEntryServers)) return false;
            return true;
        }
    };

}
