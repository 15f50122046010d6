/*
 * Models a request that adds no members to its base. The constructor fixes the ID. Packing can
 * prefix that ID as a 32-bit value before the base members, and it stores the bytes in Data.
 * Unpacking reads the same layout and notes where it stopped. The text form and its parser handle
 * only the braced base text followed by a comma.
 */
using System;
using System.Collections.Generic;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Requests to AuthenticationServer for acquiring the information of MapServer List(Login Server).
    /// </summary>
    public class E2E_GetMapSvrList : ProtocolBase
    {
        public E2E_GetMapSvrList()
        {
            // Fixing the ID in the constructor lets DefaultPack write it without further setup.
            this.ID = ProtocolID.E2E_GetMapSvrList;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // The buffer is kept in Data and replaces any earlier result.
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
                // Only read when unpackID is true; the flag must match the packID used when
                // packing.
                this.ID = (ProtocolID)(unpacker.GetU32());
            }
            this.UnpackMembers(ref unpacker);
            // Marks the end of what was consumed, just past the base members.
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
                // Used when the base produces no text, so the output is "{},".
                ans = "{}" + ",";
            }

            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string is not an error; nothing is changed.
            if (p == string.Empty) return true;
            if (p[0] == '{')
            {
                p = p.Substring(1);
                if (!base.DefaultParse(ref p)) return false;
                // The first "}," after the base parse is taken as the end of the base block.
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
