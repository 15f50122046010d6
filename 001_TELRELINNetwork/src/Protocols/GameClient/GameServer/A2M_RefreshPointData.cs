/*
 * Carries one signed 64-bit login_id as a message, in both a binary buffer and a comma-separated
 * text form. Packing writes an optional 32-bit message ID, then the base members, then login_id.
 * Unpacking reads the same layout in the same order, so the two methods must be changed together.
 * The text form puts the base text in braces and then login_id in hexadecimal, and DefaultParse
 * walks the same fields in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Admin requests Host server for refreshing the several data which related point data(such as ranking point and ranking data).
    /// </summary>
    public class A2M_RefreshPointData : ProtocolBase
    {
        public long login_id;   // login id which identifies a player.

        public A2M_RefreshPointData()
        {
            // Fixing the ID here lets DefaultPack write it, and lets a receiver set it again from
            // the data when unpackID is true.
            this.ID = ProtocolID.A2M_RefreshPointData;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // With packID false the buffer holds only the members, so the reader must also pass
            // unpackID false, or it will take the first 32 bits as the ID.
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Must stay after base.PackMembers and match the Get_int64 call in UnpackMembers.
            packer.Pack_int64(this.login_id);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)(unpacker.GetU32());
            }
            this.UnpackMembers(ref unpacker);
            // Records the reader's position after login_id, the last member read.
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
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
            // Hexadecimal: login_id 255 with an empty base text gives "{},ff,".
            ans += this.login_id.ToString("x") + ",";
            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string counts as success and leaves login_id unchanged.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // Drops everything up to and including the first "}," left after the base parse,
                // which closes the base block; if base parsing leaves "},ff,", p becomes "ff,".
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                {
                    p = p.Substring(endIndex + 2);
                }
            }

            if (!ProtocolBase.ParseLong(ref p, ref this.login_id)) return false;
            return true;
        }
        #endregion
    }
}
