/*
 * Defines a request that carries nothing beyond its base members and ID. DefaultPack can prefix
 * the ID before the base members and stores the bytes in Data. DefaultUnpack reads that layout and
 * keeps the final position. The text form is just the braced base text with a comma, which
 * DefaultParse accepts back.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Requests the preparation of battle sequence.
    /// </summary>
    public class RequestBattleReady : ProtocolBase
    {
        public RequestBattleReady()
        {
            // Fixes the ID that DefaultPack writes first when asked.
            this.ID = ProtocolID.RequestBattleReady;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)(this.ID));
            }

            this.PackMembers(ref packer);

            // Data is overwritten with the newly packed bytes.
            this.Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // The payload is the base members alone; new fields would go after this call and be
            // read back in UnpackMembers in the same order.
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
            // Marks the position right after the base members.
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
                // Produces "{}," when the base has no text.
                ans = "{}" + ",";
            }

            return ans;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds and leaves everything as it was.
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


            // Any text after the base block is ignored.
            return true;
        }
        #endregion
    }
}
