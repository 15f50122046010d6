/*
 * Defines a message that carries a list of DB_MARQUEE_DATA entries in a binary form and a text
 * form. DefaultPack can write the ID as a 32-bit unsigned value first, then PackMembers writes the
 * base class's members followed by the array. DefaultUnpack reads these back in the same order and
 * stores the reader position in UnpackedIndex. DefaultToString and DefaultParse do the same for
 * text: the base part is wrapped as "{...},", then the array follows.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.Structure;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{

    public class A2M_MARQUEE_DATA : ProtocolToClient
    {
        /// <summary>
        /// Starts as an empty array rather than null, so an instance that was never filled still
        /// has a zero-length list to pack or print.
        /// </summary>
        public TELRELIN.Network.Protocols.GameClient.GameServer.DB_MARQUEE_DATA[] marquees = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_MARQUEE_DATA[0];
        public A2M_MARQUEE_DATA()
        {
            this.ID = ProtocolID.A2M_MARQUEE_DATA;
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
            packer.PackArray(this.marquees);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                this.ID = (ProtocolID)Unpacker.GetU32();

            UnpackMembers(ref Unpacker);
            // Keeps the unpacker's position after the array, which marks where this message's data
            // ended.
            this.UnpackedIndex = Unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.marquees = Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DB_MARQUEE_DATA>();
        }
        
        public override string DefaultToString()
        {
            string buffer = base.DefaultToString();
            if (buffer != string.Empty)
                buffer = "{" + buffer + "},";
            else
                buffer = "{},";

            buffer = buffer + ArrayToString(this.marquees) + ",";
            return buffer;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves marquees untouched.
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                // Skips past the first "}," after the base fields. If there is none, p stays where
                // the base parse left it and the array is read from there.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            if (!ParseArray<TELRELIN.Network.Protocols.GameClient.GameServer.DB_MARQUEE_DATA>(ref p, out this.marquees)) return false;
            return true;
        }
    }

}
