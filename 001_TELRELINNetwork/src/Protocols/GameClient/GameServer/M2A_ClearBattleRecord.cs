/*
 * Defines a message with no fields of its own that derives from ProtocolToClient, so its base
 * members and base text come from that class. DefaultPack can write the ID and then the base
 * members into Data. DefaultUnpack reads them back in the same order. The text form is the braced
 * base text and a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_ClearBattleRecord : ProtocolToClient
    {
        public M2A_ClearBattleRecord()
        {
            // Sets the ID that a packed buffer starts with when packID is true.
            ID = ProtocolID.M2A_ClearBattleRecord;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID is written before the members, so it must be read first on the other
                // side.
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Adds nothing after the ProtocolToClient members.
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
            // Empty text counts as success with no change.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // Drops text up to and including the first "}," that ends the base block.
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
