/*
 * Defines four messages that carry the counts for the main-menu buttons. C2M_GetCountByBtnMenuWnd
 * sends only lIsReadTime. M2A_GetCountByBtnMenuWnd sends lIsReadTime together with login_id and
 * lGID. A2M_GetCountByBtnMenuWnd returns login_id plus two guild counts. M2C_GetCountByBtnMenuWnd
 * returns mail, gift and the same two guild counts. Every class keeps one fixed field order across
 * its four paths: PackMembers, UnpackMembers, DefaultToString and DefaultParse. The base members
 * always come first, so adding a field means inserting it at the same place in all four methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 请求主界面按钮数据
    /// </summary>
    public class C2M_GetCountByBtnMenuWnd : ProtocolBase
    {
        /// <summary>
        /// Starts at 0. It is packed as a 64-bit value and shown in hex in the text form.
        /// </summary>
        public long lIsReadTime = 0;

        public C2M_GetCountByBtnMenuWnd()
        {
            ID = ProtocolID.C2M_GetCountByBtnMenuWnd;
        }

        /// <summary>
        /// Optionally writes the ID as a leading uint, then the members, and stores the bytes in
        /// Data. DefaultUnpack must be called with the same packID value for the offsets to line
        /// up.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The only field after the base members. UnpackMembers reads exactly one int64 in this
            // slot, with Get_int64.
            packer.Pack_int64(lIsReadTime);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // Keeps the reader's final position, so callers can see how far into UnpackData this
            // message reached.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lIsReadTime = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";

            // Written as lowercase hex with a trailing comma. For example, 1700 becomes "6a4,".
            sResult += lIsReadTime.ToString("x") + ",";
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                // Parses the base members from inside the brace block, and stops at once if that
                // part fails.
                if (!base.DefaultParse(ref p)) return false;

                // Skips past the first "}," left after the base parse, which closes the base
                // block. If it is absent, parsing continues from the current position.
                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            // If this read fails, DefaultParse returns false, but any base members parsed before
            // it keep their new values.
            if (!ParseLong(ref p, ref lIsReadTime))
                return false;

            return true;
        }
    }

    /// <summary>
    /// 请求主界面按钮数据
    /// </summary>
    public class M2A_GetCountByBtnMenuWnd : ProtocolBase
    {
        /// <summary>
        /// default(long) is 0, the same starting value as the two fields below.
        /// </summary>
        public long login_id = default(long);
        public long lIsReadTime = 0;
        public long lGID = 0;

        public M2A_GetCountByBtnMenuWnd()
        {
            ID = ProtocolID.M2A_GetCountByBtnMenuWnd;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Wire order is login_id, lIsReadTime, lGID. UnpackMembers and DefaultParse read them
            // in this same order.
            packer.Pack_int64(login_id);
            packer.Pack_int64(lIsReadTime);
            packer.Pack_int64(lGID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // Records where reading stopped after the three int64 fields.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            login_id = Unpacker.Get_int64();
            lIsReadTime = Unpacker.Get_int64();
            lGID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";
            
            // Each long is written in hex with a comma after it. For example, login_id 255 gives
            // "ff,".
            sResult += login_id.ToString("x") + ",";
            sResult += lIsReadTime.ToString("x") + ",";
            sResult += lGID.ToString("x") + ",";
            
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            // The three reads follow the DefaultToString order. The first failure stops parsing,
            // and any fields already read keep their new values.
            if (!ParseLong(ref p, ref login_id))
                return false;
            
            if (!ParseLong(ref p, ref lIsReadTime))
                return false;
            
            if (!ParseLong(ref p, ref lGID))
                return false;
            return true;
        }
    }

    /// <summary>
    /// 请求主界面按钮数据
    /// </summary>
    public class A2M_GetCountByBtnMenuWnd : ProtocolBase
    {
        public long login_id = default(long);
        /// <summary>
        /// The two counts are 32-bit, unlike the 64-bit login_id before them.
        /// </summary>
        public int nGuildApplyCount = 0;
        public int nGuildMagCount = 0;

        public A2M_GetCountByBtnMenuWnd()
        {
            ID = ProtocolID.A2M_GetCountByBtnMenuWnd;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            // Mixed widths: one int64 followed by two int32. UnpackMembers must use Get_int32 for
            // these two, or every later byte is misread.
            packer.Pack_int32(nGuildApplyCount);
            packer.Pack_int32(nGuildMagCount);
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
            // The widths match PackMembers exactly: Get_int64 for login_id, then Get_int32 twice.
            nGuildApplyCount = Unpacker.Get_int32();
            nGuildMagCount = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";
            
            sResult += login_id.ToString("x") + ",";
            // Ints also go out as hex. A count of 12 is written "c,", and a negative value shows
            // its two's-complement form, so -1 becomes "ffffffff,".
            sResult += nGuildApplyCount.ToString("x") + ",";
            sResult += nGuildMagCount.ToString("x") + ",";
            
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            if (!ParseLong(ref p, ref login_id))
                return false;
            
            // ParseInt is used here, matching the int fields. ParseLong is used only for login_id.
            if (!ParseInt(ref p, ref nGuildApplyCount))
                return false;
            
            if (!ParseInt(ref p, ref nGuildMagCount))
                return false;
            return true;
        }
    }

    /// <summary>
    /// 请求主界面按钮数据
    /// </summary>
    public class M2C_GetCountByBtnMenuWnd : ProtocolBase
    {
        /// <summary>
        /// Four 32-bit counts, each starting at 0. nGuildApplyCount and nGuildMagCount have the
        /// same names and types as in A2M_GetCountByBtnMenuWnd.
        /// </summary>
        public int nNewMailCount = default(int);
        public int nNewGiftCount = default(int);
        public int nGuildApplyCount = default(int);
        public int nGuildMagCount = default(int);

        public M2C_GetCountByBtnMenuWnd()
        {
            ID = ProtocolID.M2C_GetCountByBtnMenuWnd;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Wire order is mail, gift, guild apply, guild count. All four are int32, so the
            // reader must use Get_int32 four times in this order.
            packer.Pack_int32(nNewMailCount);
            packer.Pack_int32(nNewGiftCount);
            packer.Pack_int32(nGuildApplyCount);
            packer.Pack_int32(nGuildMagCount);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (ProtocolID)unpacker.GetU32();

            UnpackMembers(ref unpacker);
            // Stores the position after the fourth count.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nNewMailCount = Unpacker.Get_int32();
            nNewGiftCount = Unpacker.Get_int32();
            nGuildApplyCount = Unpacker.Get_int32();
            nGuildMagCount = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string sResult = base.DefaultToString();
            if (sResult != string.Empty)
                sResult = "{" + sResult + "},";
            else
                sResult = "{},";
            
            // Four hex values, each followed by a comma. Counts of 3, 0, 10, 1 give "3,0,a,1,".
            sResult += nNewMailCount.ToString("x") + ",";
            sResult += nNewGiftCount.ToString("x") + ",";
            sResult += nGuildApplyCount.ToString("x") + ",";
            sResult += nGuildMagCount.ToString("x") + ",";
            
            return sResult;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{') { // base
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;

                int closeIdx = p.IndexOf("},");
                if (closeIdx >= 0)
                    p = p.Substring(closeIdx + 2);
            }

            // The four ParseInt calls run in the DefaultToString order, and returning false at any
            // step leaves the earlier counts already updated.
            if (!ParseInt(ref p, ref nNewMailCount))
                return false;
            
            if (!ParseInt(ref p, ref nNewGiftCount))
                return false;
            
            if (!ParseInt(ref p, ref nGuildApplyCount))
                return false;
            
            if (!ParseInt(ref p, ref nGuildMagCount))
                return false;
            return true;
        }
    }
}
