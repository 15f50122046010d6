/*
 * Holds a request with no payload beyond the base members and the optional ID. The constructor
 * fixes the ID. DefaultPack builds a buffer with the ID, when asked, followed by the base members,
 * and DefaultUnpack reads the same layout from a byte array. DefaultToString and DefaultParse give
 * a matching text form made only of the braced base text.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Sends to HostServer in acquisition request of a login reward.
    /// </summary>
    public class C2M_GetLoginReward : ProtocolBase
    {
        public C2M_GetLoginReward()
        {
            // Sets the ID that DefaultPack writes; DefaultUnpack overwrites it from the data when
            // unpackID is true.
            this.ID = ProtocolID.C2M_GetLoginReward;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // Data takes the whole packed buffer, and each call to DefaultPack replaces it.
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Nothing is added after the base members, so the payload is exactly the base layout.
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
            // Records the reader's position once the base members are read.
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
            // Empty text is accepted as a valid, unchanged message.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // Everything up to and including the first "}," is dropped as the end of the base
                // block.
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
