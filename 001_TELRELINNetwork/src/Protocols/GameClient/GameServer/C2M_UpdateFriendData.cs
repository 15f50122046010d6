/*
 * Defines a request with no members of its own. Its binary form is the optional 32-bit ID followed
 * by the base members. Its text form is the base text in braces plus a trailing comma. DefaultPack
 * and DefaultUnpack use matching layouts, as do DefaultToString and DefaultParse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Sends to a Host Server in acquisition request of the data of a friend.
    /// </summary>
    public class C2M_UpdateFriendData : ProtocolBase
    {
        public C2M_UpdateFriendData()
        {
            // The ID set here is what a packed buffer starts with when packID is true.
            this.ID = ProtocolID.C2M_UpdateFriendData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // Data is replaced by the new buffer on each call.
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
            // Stores where reading ended, which here is right after the base members.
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
                // With empty base text the result is "{},", which DefaultParse turns back by
                // skipping the "},".
                ans = "{}" + ",";
            }

            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds and leaves the message as it was.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // If no "}," remains after the base parse, p is kept as the base parse left it.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                {
                    p = p.Substring(endIndex + 2);
                }
            }


            // Nothing follows the base block, so parsing ends here with success.
            return true;
        }
        #endregion
    }
}
