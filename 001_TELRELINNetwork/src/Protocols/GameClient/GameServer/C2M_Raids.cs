/*
 * Carries a map ID and a count as a request, in binary and text form. Both fields follow the base
 * members: mapID as an unsigned 32-bit value and count as a signed 32-bit value, read back in that
 * same order. The text form prints both in hexadecimal after the braced base text. DefaultParse
 * reads them in the same order and returns false at the first field that fails.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Requests to HostServer for raids a fairy at.
    /// </summary>
    public class C2M_Raids : ProtocolBase
    {
        public uint mapID;
        /// <summary>
        /// Signed, so a negative value packs as it is; in text, -1 prints as "ffffffff".
        /// </summary>
        public int count;

        public C2M_Raids()
        {
            this.ID = ProtocolID.C2M_Raids;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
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
            packer.Pack_uint32(this.mapID);
            // The order must match UnpackMembers: mapID first, then count.
            packer.Pack_int32(this.count);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);

            if (unpackID)
            {
                this.ID = (ProtocolID)(unpacker.GetU32());
            }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.mapID = Unpacker.Get_uint32();
            // Read in the same order the values were packed, so the two methods must change
            // together.
            this.count = Unpacker.Get_int32();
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
            ans += this.mapID.ToString("x") + ",";
            // Example: mapID 10 and count 3 with an empty base text give "{},a,3,".
            ans += this.count.ToString("x") + ",";
            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // Skips past the first "}," that closes the base block, leaving p at mapID.
                int endIndex = p.IndexOf("},");
                if (endIndex >= 0)
                {
                    p = p.Substring(endIndex + 2);
                }
            }

            // If mapID fails to parse, the method returns before count is read, so count keeps its
            // old value.
            if (!ProtocolBase.ParseUInt(ref p, ref this.mapID)) return false;
            if (!ProtocolBase.ParseInt(ref p, ref this.count)) return false;
            return true;
        }
        #endregion
    }
}
