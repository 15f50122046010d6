/*
 * Declares three draw-card log messages. C2M_GetDrawCardLog has no fields of its own,
 * M2A_GetDrawCardLog carries one 64-bit login ID, and A2M_GetDrawCardLog carries four DrawCardLog
 * arrays. Each class follows one pattern: DefaultPack can write the 32-bit ID, then PackMembers
 * writes the base members before the class's own fields. DefaultUnpack reads in exactly that order
 * and saves the reader position in UnpackedIndex. DefaultToString and DefaultParse mirror this in
 * text, writing the base as "{...}," and then each field followed by a comma, and parsing the
 * fields back in that same order.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.Structure;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Has no fields of its own, so its packed form is only the optional ID plus whatever the base
    /// class writes.
    /// </summary>
    public class C2M_GetDrawCardLog : ProtocolBase
    {
        public C2M_GetDrawCardLog()
        {
            this.ID = ProtocolID.C2M_GetDrawCardLog;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

        }

        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";

            // With no fields, the text form is just the wrapped base part, for example "{}," when
            // the base prints nothing.
            return buffer;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success, and nothing is consumed.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                // The first "}," after the base fields ends the base section. Nothing follows it
                // for this class, so the method returns true right after.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            return true;
        }
    }

    public class M2A_GetDrawCardLog : ProtocolBase
    {
        /// <summary>
        /// Packed as a signed 64-bit value right after the base members, and printed in
        /// hexadecimal.
        /// </summary>
        public long lLoginID;
        public M2A_GetDrawCardLog()
        {
            this.ID = ProtocolID.M2A_GetDrawCardLog;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_int64(this.lLoginID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            this.lLoginID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";

            // ToString("x") writes lowercase hex with no prefix: 255 becomes "ff", so a base that
            // prints nothing gives "{},ff,". Negative IDs print in their two's-complement form, so
            // −1 becomes "ffffffffffffffff".
            buffer = buffer + this.lLoginID.ToString("x") + ",";
            return buffer;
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

                // Take "{},ff," with a base parse that leaves p at "},ff,": endIndex is 0, p
                // becomes "ff,", and ParseLong below starts at the ID.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            // A failure here returns false at once, so the caller sees the whole parse as failed.
            if (!ParseLong(ref p, ref this.lLoginID)) return false;
            return true;
        }
    }

    public class A2M_GetDrawCardLog : ProtocolToClient
    {
        /// <summary>
        /// All four arrays start empty, not null. Their declared order (Link, Money, Point,
        /// Special) is the wire and text order in every method below, so reordering them in one
        /// method alone would make the others read the wrong list.
        /// </summary>
        public TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[] drawCardLogsByLink = new TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[0];
        public TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[] drawCardLogsByMoney = new TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[0];
        public TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[] drawCardLogsByPoint = new TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[0];
        public TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[] drawCardLogsBySpecial = new TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[0];
        public A2M_GetDrawCardLog()
        {
            this.ID = ProtocolID.A2M_GetDrawCardLog;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();

            if (packID)
                packer.PackU32((uint)ID);

            PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Each array is written whole before the next. UnpackMembers must read them back in
            // this same sequence, and it does so with one GetArray_ProtocolBase call per array.
            packer.PackArray(this.drawCardLogsByLink);
            packer.PackArray(this.drawCardLogsByMoney);
            packer.PackArray(this.drawCardLogsByPoint);
            packer.PackArray(this.drawCardLogsBySpecial);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);
            // Records where reading stopped after the fourth array.
            this.UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.drawCardLogsByLink = Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();
            this.drawCardLogsByMoney = Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();
            this.drawCardLogsByPoint = Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();
            this.drawCardLogsBySpecial = Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();
        }
        
        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";

            // Each array's text is followed by a comma, so the four lists sit one after another in
            // the order ParseArray reads them back.
            buffer = buffer + ArrayToString(this.drawCardLogsByLink) + ",";
            buffer = buffer + ArrayToString(this.drawCardLogsByMoney) + ",";
            buffer = buffer + ArrayToString(this.drawCardLogsByPoint) + ",";
            buffer = buffer + ArrayToString(this.drawCardLogsBySpecial) + ",";
            return buffer;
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

                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            // The first array that fails to parse stops the method with false. Arrays after it are
            // not touched and keep whatever they held before.
            if (!ParseArray<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>(ref p, out this.drawCardLogsByLink)) return false;
            if (!ParseArray<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>(ref p, out this.drawCardLogsByMoney)) return false;
            if (!ParseArray<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>(ref p, out this.drawCardLogsByPoint)) return false;
            if (!ParseArray<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>(ref p, out this.drawCardLogsBySpecial)) return false;
            return true;
        }
    }

}
