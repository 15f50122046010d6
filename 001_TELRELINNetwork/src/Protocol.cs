/*
 * Defines the Ping and Pong messages, whose bodies add no fields of their own. Every member step
 * hands off to the base class, so DefaultPack produces an optional 32-bit ID followed by whatever
 * the base writes. DefaultPack and DefaultUnpack each create a fresh BinaryPacker or
 * BinaryUnpacker, handle the ID, then call the member methods. DefaultToString and DefaultParse
 * write and consume a text form whose only content is the brace-wrapped base section. Pack and
 * Unpack are overridden separately and skip all of this: Pack stores a one-byte buffer and Unpack
 * reads nothing.
 */
using System;
using Ionic.Zlib;
using TELRELIN.Network;

namespace TELRELIN.Network
{
    public class Ping : ProtocolBase
    {
        public Ping() { ID = ProtocolID.Ping; }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            // The ID goes in before any member, so a reader must pass unpackID true to consume the
            // same four-byte prefix.
            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            // Data is only assigned once every member has been written, so it never holds a
            // half-packed buffer.
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            // With unpackID false the reader starts the base members at the first byte of
            // UnpackData, so the ID must already have been stripped by the caller.
            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            // Stores the reader position after the last member, which tells a caller how far into
            // UnpackData this message reached.
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            // An empty base text still becomes "{},", so the output always opens with a brace
            // section that DefaultParse can skip.
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success and leaves every field as it was.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // After the base parses its part, everything through the first "}," is dropped; if
                // none is found, p stays where the base left it.
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            return true;
        }

        ////////////////////////////////////////////////////////////////
        // 渴흙： 職潼
        //
        public override void Pack(bool packID)
        {
            // Pack ignores packID and the DefaultPack layout entirely; Data becomes a single zero
            // byte.
            Data = new byte[1];
        }

        /// <summary>
        /// Nothing is read, so ID keeps the value set in the constructor.
        /// </summary>
        public override void Unpack(byte[] UnpackData, bool unpackID)
        {
        }
    }

    // 속清濫노
    public class Pong : ProtocolBase
    {
        /// <summary>
        /// Pong's methods match Ping's line for line: through DefaultPack the two differ only in
        /// this ID, and through Pack both produce the same single byte.
        /// </summary>
        public Pong() { ID = ProtocolID.Pong; }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker Packer = new BinaryPacker();

            if (packID) Packer.PackU32((uint)ID);     // 찍
            PackMembers(ref Packer);
            Data = Packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID) ID = (ProtocolID)unpacker.GetU32();     // 찍
            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string txt = base.DefaultToString();
            if (txt != string.Empty) txt = "{" + txt + "},"; else txt = "{},";

            return txt;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int nIndex = p.IndexOf("},");
                if (nIndex >= 0) p = p.Substring(nIndex + 2);
            }
            return true;
        }

        ////////////////////////////////////////////////////////////////
        // 渴흙： 職潼
        //
        public override void Pack(bool packID)
        {
            Data = new byte[1];
        }

        public override void Unpack(byte[] UnpackData, bool unpackID)
        {
        }
    }
}
