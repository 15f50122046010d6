/*
 * Represents a notification with no payload of its own. The constructor sets the ID. DefaultPack
 * writes the optional ID and the base members into Data, and DefaultUnpack reads them back in the
 * same order. DefaultToString and DefaultParse round-trip a text form that holds only the braced
 * base text and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Notifies that the battle starts when participant encounters monster on stage which is under combination.
    /// </summary>
    public class PushEncountBattle : ProtocolBase
    {
        public PushEncountBattle()
        {
            // Sets the value DefaultPack writes first when packID is true.
            this.ID = ProtocolID.PushEncountBattle;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // Packed as an unsigned 32-bit value and read back with GetU32, then cast back to
                // ProtocolID.
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // Each call replaces Data.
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
                this.ID = (ProtocolID)(unpacker.GetU32());
            }
            this.UnpackMembers(ref unpacker);
            // Records the reader's position after the base members.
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
                ans = "{}" + ",";
            }

            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Returns true for empty input, leaving the message unchanged.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // The base block is taken to end at the first "}," after the base parse.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                {
                    p = p.Substring(endIndex + 2);
                }
            }


            // No fields follow, so remaining text is not examined.
            return true;
        }
        #endregion
    }
}
