/*
 * Defines a request with no fields of its own. DefaultPack can write the 32-bit ID, then the base
 * members, into Data. DefaultUnpack reads that layout from a byte array and records where reading
 * stopped. The text form is the base text in braces and a comma, and DefaultParse accepts it by
 * skipping the base block.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Requests to GameClient that reload patch.
    /// </summary>
    public class M2C_ReloadPatch : ProtocolBase
    {
        public M2C_ReloadPatch()
        {
            // This ID is written first by DefaultPack when packID is true.
            this.ID = ProtocolID.M2C_ReloadPatch;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // Any earlier Data is replaced by this buffer.
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // No members are added, so the body is the base layout alone.
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)(unpacker.GetU32());
            }
            this.UnpackMembers(ref unpacker);
            // With no extra fields, this is the end of the base members.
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
                // Gives "{}," when the base has no text.
                ans = "{}" + ",";
            }

            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input is treated as success without changes.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // The base block ends at the first "}," left after the base parse.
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
