/*
 * Carries four arrays of DrawCardLog entries, labelled Link, Money, Point and Special, in one
 * message. Every serialising method handles them in that fixed sequence after the base members:
 * PackMembers with PackArray, UnpackMembers with GetArray_ProtocolBase, DefaultToString with
 * ArrayToString and DefaultParse with ParseArray. The arrays sit back to back with no labels, so
 * the sequence alone identifies them. M2C_GetDrawCardLogNew uses a different sequence, so the two
 * layouts are not interchangeable.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// M2C_GetDrawCardLog 
    /// </summary>
    public class M2C_GetDrawCardLog : ProtocolBase
    {
        /// <summary>
        /// All four arrays start empty rather than null, so a new message has an entry list for
        /// every slot even if nothing is filled in.
        /// </summary>
        public DrawCardLog[] drawCardLogsByLink = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsByMoney = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsByPoint = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial = new DrawCardLog[0];

        public M2C_GetDrawCardLog()
        {
            base.ID = Network.ProtocolID.M2C_GetDrawCardLog;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker bp = new BinaryPacker();
            if (packID)
            {
                bp.PackU32((uint)base.ID);
            }
            PackMembers(ref bp);
            base.Data = bp.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            // Link is first on the wire; moving it would make the reader assign each later array
            // to the wrong field.
            packer.PackArray(this.drawCardLogsByLink);

            packer.PackArray(this.drawCardLogsByMoney);

            packer.PackArray(this.drawCardLogsByPoint);

            packer.PackArray(this.drawCardLogsBySpecial);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                base.ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // UnpackedIndex ends up just past the fourth array, the Special entries.
            base.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Each call assigns a new array reference, which replaces the empty default.
            this.drawCardLogsByLink =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsByMoney =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsByPoint =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

        }

        public override string DefaultToString()
        {
            string desc = base.DefaultToString();

            if (desc != string.Empty)
            {
                desc = "{" + desc + "},";
            }
            else
            {
                desc = "{},";
            }

            // A comma follows each array's text, giving four comma-terminated sections after the
            // base block.
            desc += ArrayToString(this.drawCardLogsByLink) + ",";

            desc += ArrayToString(this.drawCardLogsByMoney) + ",";

            desc += ArrayToString(this.drawCardLogsByPoint) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial) + ",";


            return desc;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
            {
                // Empty text succeeds and keeps whatever arrays are already set.
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                int i = p.IndexOf("},");
                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }

            // Parsing stops at the first bad array. The arrays before it have already been
            // overwritten, and because of the out parameter the failing one has been assigned too.
            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsByLink))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsByMoney))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsByPoint))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial))
            {
                return false;
            }



            return true;
        }
    }
}
