/*
 * Defines a notification with no members of its own. The constructor sets its ID. DefaultPack
 * writes the optional ID and the base members into Data, and DefaultUnpack reads them back and
 * records where it stopped. DefaultToString gives the braced base text and a comma, and
 * DefaultParse reverses that.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Notification of shop closing.
    /// </summary>
    public class ResponseBankClose : ProtocolBase
    {
        public ResponseBankClose()
        {
            // This ID starts the packed buffer when packID is true.
            this.ID = ProtocolID.ResponseBankClose;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // Data is replaced by the buffer from this call.
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // Adds nothing after the base members; any new field needs a matching read in
            // UnpackMembers.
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
            // Points just past the base members.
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
            // Empty text is accepted without changing the message.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // The first "}," after the base parse marks the end of the base block.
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
