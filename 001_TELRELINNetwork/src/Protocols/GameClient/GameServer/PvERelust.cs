/*
 * Defines the message classes for PvE requests, notices and replies, each built on ProtocolBase
 * and tagged with the ProtocolID its constructor sets. Every class writes to bytes the same way:
 * the base writes its members first, then the class appends its own fields in a fixed order, and
 * it reads them back in that same order. DefaultPack and DefaultUnpack wrap this with an optional
 * leading 32-bit ID. DefaultToString produces a text form, the base text in braces followed by
 * each field and a comma, and DefaultParse reads it back. In each class the binary order and the
 * text order must stay in step.
 */
using System;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    // 请求PVE数据
    public class C2M_PvEData : ProtocolBase
    {
        /// <summary>
        /// Fixes ID to this message's type. DefaultUnpack with unpackID true later overwrites it
        /// with whatever 32-bit value leads the buffer, and never checks it against this one.
        /// </summary>
        public C2M_PvEData()
        {
            ID = ProtocolID.C2M_PvEData;
        }

        public override void DefaultPack(bool packID)
        {
            // Each call starts a new packer, so DefaultPack replaces Data rather than appending to
            // it.
            BinaryPacker packer = new BinaryPacker();
            // With packID true the ID goes first as an unsigned 32-bit value. The reading side
            // must pass the same flag to DefaultUnpack, or every later field is read from the
            // wrong offset.
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// This class adds no fields, so its binary body is exactly what the base writes.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();
            UnpackMembers(ref unpacker);
            // Stores the unpacker's position after the last field read. That is how much of
            // UnpackData this message used, including the ID when unpackID was true.
            UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            // Wraps the base text in braces and ends it with a comma. An empty base text still
            // gives "{},", so the parser always finds a brace section at the front.
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            return str;
        }
        /// <summary>
        /// An empty string succeeds at once and leaves every field as it was. A leading '{' marks
        /// the base section: the base parses it, then everything up to and including the first "},"
        /// is cut, so p starts at this class's own fields. Without a leading brace the base section
        /// is skipped and fields are read from the start.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                // Example: for "{},..." the brace is stripped, leaving "},...". If the base
                // consumes nothing, pos is 0 and Substring(2) leaves "...".
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            return true;
        }
    }

    // 上线防守阵容变化通知逻辑服
    public class M2A_PvEData : ProtocolBase
    {
        /// <summary>
        /// The only field this message adds: a 64-bit value written and read right after the base
        /// members.
        /// </summary>
        public Int64 login_id = 0;

        public M2A_PvEData()
        {
            ID = ProtocolID.M2A_PvEData;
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
            // After the base comes one 64-bit login_id, which UnpackMembers reads back with
            // Get_int64.
            packer.Pack_int64(login_id);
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
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            // Written in lowercase hex, so a login_id of 255 shows as "ff,". With empty base text
            // the whole message reads "{},ff,".
            str += login_id.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            // Reads the next comma-terminated value into login_id. A failure ends the parse with
            // false.
            if (!ParseLong(ref p, ref login_id))
                return false;

            return true;
        }
    }

    // 上线防守阵容变化通知逻辑服
    public class A2M_PvEData : ProtocolBase
    {
        public Int64 login_id = 0;        // 被防守的玩家
        public int iRankBase = 0;         // 玩家排名情况

        // 斗士
        public string defenderName = string.Empty;            // 玩家的名字
        /// <summary>
        /// Starts as an empty array rather than null, so a fresh instance still has an array to
        /// pack and print.
        /// </summary>
        public DB_HERO_DATA[] cDefenderHeros = new DB_HERO_DATA[0];           // 玩家的英雄信息

        public A2M_PvEData()
        {
            ID = ProtocolID.A2M_PvEData;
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
        /// Order is login_id, iRankBase, defenderName, then the hero array. UnpackMembers reads
        /// these four in the same order, and the text form follows it too.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_int32( iRankBase );

            // 斗士
            packer.Pack_string( defenderName );
            packer.PackArray( cDefenderHeros );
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
            iRankBase = Unpacker.Get_int32();

            // 斗士
            defenderName = Unpacker.Get_string();
            // Replaces the array reference with whatever the unpacker returns; the array held
            // before is not filled in.
            cDefenderHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            str += login_id.ToString("x") + ",";
            // Also printed in hex, so a rank of 26 is written as "1a,".
            str += iRankBase.ToString("x") + ",";

            // 斗士
            str += defenderName + ",";
            str += ArrayToString(cDefenderHeros) + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseInt(ref p, ref iRankBase))
                return false;

            // 斗士
            if (!ParseString(ref p, ref defenderName))
                return false;
            // ParseArray assigns through out, so cDefenderHeros is replaced whenever the call
            // returns, including when it returns false.
            if (!ParseArray(ref p, out cDefenderHeros))
                return false;

            return true;
        }
    }

    // 逻辑服通知PVE上线
    public class M2C_PvEData : ProtocolBase
    {
        /// <summary>
        /// A nested PVE_DATA that starts as a fresh instance. In both the binary and the text form
        /// it comes before iResult.
        /// </summary>
        public PVE_DATA cMyPvEData = new PVE_DATA();
        public int iResult = 0;          // 挑战结果
                   
        public M2C_PvEData()
        {
            ID = ProtocolID.M2C_PvEData;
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
            // The nested structure is written with PackProtocolBase(..., false) and read with
            // GetProtocolBase<PVE_DATA>(false). The two calls must keep the same flag.
            packer.PackProtocolBase(cMyPvEData, false);
            packer.Pack_int32(iResult);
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

            // Assigns the object the unpacker returns, replacing the instance created at
            // construction.
            cMyPvEData = Unpacker.GetProtocolBase<PVE_DATA>(false);
            iResult = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            // The nested text is PVE_DATA's own ToString wrapped in braces, then a comma;
            // ParseProtocol reads it back from that position.
            str += "{" + cMyPvEData.ToString() + "},";
            str += iResult.ToString("x") + ",";
            
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }
            // ParseProtocol fills cMyPvEData through out before iResult is tried. If it fails,
            // iResult keeps its earlier value.
            if (!ParseProtocol(ref p, out cMyPvEData))
                return false;

            if (!ParseInt(ref p, ref iResult))
                return false;

            return true;
        }
    }


    // 客户端请求刷新
    public class C2M_PvEReset : ProtocolBase
    {
        /// <summary>
        /// This request has no fields of its own, so both its binary body and its text form come
        /// from the base alone. With empty base text it prints as "{},".
        /// </summary>
        public C2M_PvEReset()
        {
            ID = ProtocolID.C2M_PvEReset;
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
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            return str;
        }
        /// <summary>
        /// Only the base section is consumed. Text after the "}," that closes it is left in p
        /// unread.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }

            return true;
        }
    }

    // 客户端请求刷新
    public class M2A_PvEReset : ProtocolBase
    {
        /// <summary>
        /// Same layout as M2A_PvEData, the base followed by one 64-bit login_id. Only the ID set in
        /// the constructor tells the two apart on the wire.
        /// </summary>
        public Int64 login_id = 0;        // 被防守的玩家

        public M2A_PvEReset()
        {
            ID = ProtocolID.M2A_PvEReset;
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

            // Must stay the only field written after the base, to match the single Get_int64 in
            // UnpackMembers.
            packer.Pack_int64(login_id);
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
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            // Hex again, so a login_id of 4096 appears as "1000,".
            str += login_id.ToString("x") + ",";
            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }
            // Parses right after the base section with no separate brace check, because a 64-bit
            // value is a bare comma-terminated field.
            if (!ParseLong(ref p, ref login_id))
                return false;
            return true;
        }
    }

    // 客户端请求刷新
    public class A2M_PvEReset : ProtocolBase
    {
        // 斗士
        public Int64 login_id = 0;        // 被防守的玩家
        /// <summary>
        /// A 32-bit value written right after login_id, before the name.
        /// </summary>
        public int iRankBase = 0;         // 玩家排名情况

        // 防守信息
        public string defenderName = string.Empty;        // 被防守的玩家的名字
        public DB_HERO_DATA[] cDefenderHeros = new DB_HERO_DATA[0];       // 被防守的玩家的英雄信息

        /// <summary>
        /// Same four fields in the same order as A2M_PvEData, in both binary and text form. The two
        /// classes differ only in the ID set here.
        /// </summary>
        public A2M_PvEReset()
        {
            ID = ProtocolID.A2M_PvEReset;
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
        /// Order is login_id, iRankBase, defenderName, cDefenderHeros. UnpackMembers and
        /// DefaultParse walk the same sequence, so adding a field means appending it at the same
        /// point in all four methods.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64( login_id );
            packer.Pack_int32( iRankBase );

            packer.Pack_string( defenderName );
            packer.PackArray( cDefenderHeros );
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
            iRankBase = Unpacker.Get_int32(); 

            defenderName = Unpacker.Get_string();
            // The hero array is the last item in the buffer, so UnpackedIndex ends right after it.
            cDefenderHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
        }
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            str += login_id.ToString("x") + ",";
            str += iRankBase.ToString("x") + ",";

            str += defenderName + ",";
            // ArrayToString supplies the array's own text, and the comma after it separates it
            // from whatever a subclass or caller adds.
            str += ArrayToString( cDefenderHeros ) + ",";

            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }
            if (!ParseLong(ref p, ref login_id))
                return false;
            if (!ParseInt(ref p, ref iRankBase))
                return false;

            if (!ParseString(ref p, ref defenderName ))
                return false;
            // Because ParseArray uses out, the hero array is reassigned even when parsing fails at
            // this last step.
            if (!ParseArray(ref p, out cDefenderHeros))
                return false;

            return true;
        }
    }

    // 客户端请求刷新
    public class M2C_PvEReset : ProtocolBase
    {
        /// <summary>
        /// Declared first but written last. The wire and text order is cMyPvEData, cHeroDats,
        /// iResult, so the declaration order does not set the layout.
        /// </summary>
        public int iResult = 0;
        public PVE_DATA cMyPvEData = new PVE_DATA();
        public DB_HERO_DATA[] cHeroDats = new DB_HERO_DATA[0]; 

        public M2C_PvEReset()
        {
            ID = ProtocolID.M2C_PvEReset;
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
        /// Layout after the base: the nested PVE_DATA (flag false), the hero array, then the 32-bit
        /// result.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.PackProtocolBase(cMyPvEData, false);
            packer.PackArray(cHeroDats);
            packer.Pack_int32(iResult);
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

            cMyPvEData = Unpacker.GetProtocolBase<PVE_DATA>(false);
            cHeroDats = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
            // Read last to match PackMembers. Moving it up to follow the declaration order on one
            // side only would misread the whole message.
            iResult = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string str = base.DefaultToString();
            if (str != String.Empty)
                str = "{" + str + "},";
            else
                str = "{},";

            str += "{" + cMyPvEData.ToString() + "},";
            // The hero array text sits between the braced nested structure and the hex result. For
            // example, with result 1 the text ends with ",1,".
            str += ArrayToString(cHeroDats) + ",";
            str += iResult.ToString("x") + ",";

            return str;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == String.Empty)
                return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;
                int pos = p.IndexOf("},");
                if (pos >= 0)
                {
                    p = p.Substring(pos + 2);
                }
            }
            if (!ParseProtocol(ref p, out cMyPvEData))
                return false;

            // Runs only after the nested structure parsed. Its out assignment replaces cHeroDats
            // before iResult is read.
            if (!ParseArray(ref p, out cHeroDats))
                return false;

            if (!ParseInt(ref p, ref iResult))
                return false;
            return true;
        }
    }
}
