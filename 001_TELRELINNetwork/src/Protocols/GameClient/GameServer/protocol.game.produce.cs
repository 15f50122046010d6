/*
 * Defines M2A_ProduceContinueCode and A2M_ProduceContinueCode, two messages with no fields of
 * their own, both derived from ProtocolToClient. Their binary form is the optional 32-bit message
 * ID followed by whatever ProtocolToClient.PackMembers writes. Their text form is only the base
 * part wrapped in braces. The constructors set different IDs, and apart from that the code of the
 * two classes is identical.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_ProduceContinueCode : ProtocolToClient
    {

        public M2A_ProduceContinueCode()
        {
            // The ID set here is what DefaultPack writes when packID is true. DefaultUnpack with
            // unpackID true replaces it with the value read from the data.
            this.ID = ProtocolID.M2A_ProduceContinueCode;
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
            // Stores the reader position after the base members. Since this class adds no fields,
            // that position is the end of its data.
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

            return buffer;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            // Text without a leading '{' has no base section to skip, and the method returns true
            // without consuming anything.
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p))
                    return false;

                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }
            
            return true;
        }
    }

    public class A2M_ProduceContinueCode : ProtocolToClient
    {

        public A2M_ProduceContinueCode()
        {
            // Only this ID separates A2M_ProduceContinueCode from M2A_ProduceContinueCode, because
            // their member handling is the same.
            this.ID = ProtocolID.A2M_ProduceContinueCode;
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

            // The result is "{}," when the base prints nothing, or the base text wrapped as
            // "{...},".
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

                // If no "}," follows the base part, p is left exactly where the base parse
                // stopped.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                    p = p.Substring(endIndex + 2);
            }

            return true;
        }
    }
}
