/*
 * Models a request with an empty body. Its binary form is the optional 32-bit ID followed by the
 * base members, built by DefaultPack into Data and read back by DefaultUnpack. The text form is
 * the base text in braces and a comma. DefaultParse strips the brace, lets the base parse, then
 * skips past the closing "},".
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Requests for Player data(such as member list currently forming,inventory etc.)、map data etc.
    /// </summary>
    public class RequestFieldInformationProtocol : ProtocolBase
    {
        public RequestFieldInformationProtocol()
        {
            // The fixed ID is what a buffer starts with when packed with packID true.
            this.ID = ProtocolID.RequestFieldInformationProtocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // Each call replaces Data with the new buffer.
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                // Only read when unpackID is true, which must match how the bytes were packed.
                this.ID = (ProtocolID)(unpacker.GetU32());
            }
            this.UnpackMembers(ref unpacker);
            // No members follow the base ones, so this is the end of the base layout.
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        #region ToString,Parse

        public override string DefaultToString()
        {
            string ans = base.DefaultToString();

            if (ans != string.Empty)
            {
                ans = "{" + ans + "}" + ",";
            }
            else
            {
                // Used when the base gives no text, producing "{},".
                ans = "{}" + ",";
            }

            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success with no changes.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // Everything up to and including the first "}," after the base parse is dropped.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                {
                    p = p.Substring(endIndex + 2);
                }
            }


            return true;
        }
        #endregion
    }
}
