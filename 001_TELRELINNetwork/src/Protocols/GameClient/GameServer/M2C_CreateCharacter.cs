/*
 * Defines a request that carries no data of its own. DefaultPack can prefix the 32-bit ID before
 * the base members and stores the bytes in Data. DefaultUnpack reads that layout back and stores
 * the final read position. DefaultToString writes the braced base text and a comma, and
 * DefaultParse reverses it by skipping the base block.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Requests to GameClient for create a character.
    /// </summary>
    public class M2C_CreateCharacter : ProtocolBase
    {
        public M2C_CreateCharacter()
        {
            // The fixed ID lets a receiver reading with unpackID true match the data to this
            // message.
            this.ID = ProtocolID.M2C_CreateCharacter;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // Data is replaced on each call to DefaultPack.
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // No members follow the base ones, so any change must be mirrored in UnpackMembers.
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
            // Points just past the base members, as no fields follow.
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
            // An empty string succeeds and changes nothing.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // Finds the first "}," left after the base parse, which ends the base block.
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
