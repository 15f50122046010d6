/*
 * Represents a request with no fields of its own, so everything it packs, unpacks, prints or
 * parses comes from the base class plus the message ID. DefaultPack can write the ID as a 32-bit
 * value before the base members, and it stores the result in Data. DefaultUnpack reads that same
 * layout back. The text form is only the base text in braces followed by a comma.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Requests to HostServer that reload any setting(such as Monster and Item).
    /// </summary>
    public class A2M_ReloadSetting : ProtocolBase
    {
        public A2M_ReloadSetting()
        {
            this.ID = ProtocolID.A2M_ReloadSetting;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                // The ID goes first, so the reader must be given the matching unpackID flag to
                // know whether to expect it.
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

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
            // The class adds no members, so this is the position just past the base members.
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
                // An empty base text still yields "{},", so the output starts with a brace in both
                // branches.
                ans = "{}" + ",";
            }

            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input counts as success and changes nothing.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // Only the first "}," after the base parse is taken as the end of the base block;
                // if none is found, p is left as the base parse left it.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                {
                    p = p.Substring(endIndex + 2);
                }
            }


            // No fields follow, so any text still left in p is ignored and the result is true.
            return true;
        }
        #endregion
    }
}
