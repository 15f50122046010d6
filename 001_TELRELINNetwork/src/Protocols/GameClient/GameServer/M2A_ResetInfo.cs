/*
 * Represents a request with an empty body: the constructor fixes the ID, and every other method
 * defers to the base class for members. DefaultPack writes the optional ID and the base members
 * into Data. DefaultUnpack reads them back and records where it stopped. DefaultToString gives the
 * braced base text and a comma, and DefaultParse accepts that form back.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Requested to HostServer when ServerAdmin is launched.<br />
    /// ServerAdminを立ち上げたときにHostServerにリクエストします。
    /// </summary>
    public class M2A_ResetInfo : ProtocolBase
    {
        public M2A_ResetInfo()
        {
            // Pins the ID so packed output and comparisons after unpacking use this value.
            this.ID = ProtocolID.M2A_ResetInfo;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // Each call overwrites Data with the freshly packed bytes.
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // The body is exactly the base members; any added field must be packed here and read
            // in UnpackMembers in the same order.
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
            // With no extra members, this is the position just after the base members.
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
                // Gives "{}," when the base has nothing to print.
                ans = "{}" + ",";
            }

            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input is accepted as a message that is left unchanged.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                {
                    p = p.Substring(endIndex + 2);
                }
            }


            // Any text left after the base block is ignored.
            return true;
        }
        #endregion
    }
}
