/*
 * Carries thirteen DrawCardLog arrays in one message: Point, Money, Link and then Special1 through
 * Special10. Packing, unpacking, printing and parsing each walk the arrays in exactly that order
 * after the base members, so an array is known only by its position, from first (Point) to
 * thirteenth (Special10). The order differs from M2C_GetDrawCardLog, which starts with Link and
 * has a single Special array, so neither layout can be read with the other's code. A new array
 * must be added at the same position in all four methods.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// M2C_GetDrawCardLogNew 
    /// </summary>
    public class M2C_GetDrawCardLogNew : ProtocolBase
    {
        /// <summary>
        /// Declared and serialised first here, whereas in M2C_GetDrawCardLog the Point array comes
        /// third.
        /// </summary>
        public DrawCardLog[] drawCardLogsByPoint = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsByMoney = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsByLink = new DrawCardLog[0];
        /// <summary>
        /// Special1 to Special10 hold the fourth through thirteenth arrays. Each starts as an
        /// empty, non-null array like the others.
        /// </summary>
        public DrawCardLog[] drawCardLogsBySpecial1 = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial2 = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial3 = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial4 = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial5 = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial6 = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial7 = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial8 = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial9 = new DrawCardLog[0];
        public DrawCardLog[] drawCardLogsBySpecial10 = new DrawCardLog[0];

        /// <summary>
        /// The constructor only fixes the protocol ID; every array keeps its empty default until
        /// assigned.
        /// </summary>
        public M2C_GetDrawCardLogNew()
        {
            base.ID = Network.ProtocolID.M2C_GetDrawCardLogNew;
        }

        public override void DefaultPack(bool packID)
        {
            // Each call makes a fresh packer, so repeated DefaultPack calls each build a buffer
            // from the start and replace base.Data.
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
            // The base members go first so that UnpackMembers, which calls the base first, reads
            // them from the same offset.
            base.PackMembers(ref packer);

            packer.PackArray(this.drawCardLogsByPoint);

            packer.PackArray(this.drawCardLogsByMoney);

            packer.PackArray(this.drawCardLogsByLink);

            // Special1 directly follows Link; nothing on the wire marks where the named arrays end
            // and the numbered ones begin.
            packer.PackArray(this.drawCardLogsBySpecial1);

            packer.PackArray(this.drawCardLogsBySpecial2);

            packer.PackArray(this.drawCardLogsBySpecial3);

            packer.PackArray(this.drawCardLogsBySpecial4);

            packer.PackArray(this.drawCardLogsBySpecial5);

            packer.PackArray(this.drawCardLogsBySpecial6);

            packer.PackArray(this.drawCardLogsBySpecial7);

            packer.PackArray(this.drawCardLogsBySpecial8);

            packer.PackArray(this.drawCardLogsBySpecial9);

            packer.PackArray(this.drawCardLogsBySpecial10);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // UnpackData must hold the bytes in the order PackMembers wrote them, with the leading
            // ID present only if the sender packed it.
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                base.ID = (TELRELIN.Network.ProtocolID)unpacker.GetU32();
            }
            UnpackMembers(ref unpacker);
            // Once all thirteen arrays are read, UnpackedIndex holds the offset just past
            // Special10.
            base.UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            // Each GetArray_ProtocolBase call continues from where the previous one stopped, so
            // the reads must stay in the pack order.
            this.drawCardLogsByPoint =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsByMoney =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsByLink =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial1 =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial2 =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial3 =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial4 =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial5 =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial6 =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial7 =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial8 =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial9 =
                Unpacker.GetArray_ProtocolBase<TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog>();

            this.drawCardLogsBySpecial10 =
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
                // An empty base description still yields "{},", so the text always opens with a
                // braced block.
                desc = "{},";
            }

            // The thirteen arrays follow as comma-terminated sections, in the same order as the
            // binary layout.
            desc += ArrayToString(this.drawCardLogsByPoint) + ",";

            desc += ArrayToString(this.drawCardLogsByMoney) + ",";

            desc += ArrayToString(this.drawCardLogsByLink) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial1) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial2) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial3) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial4) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial5) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial6) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial7) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial8) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial9) + ",";

            desc += ArrayToString(this.drawCardLogsBySpecial10) + ",";

            return desc;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty text returns true at once and leaves all thirteen arrays as they were.
            if (p == string.Empty)
            {
                return true;
            }
            // Only text that opens with '{' has a base block; otherwise parsing starts directly at
            // the Point array.
            if (p[0] == '{')
            {
                p = p.Substring(1);

                if (!base.DefaultParse(ref p))
                {
                    return false;
                }
                // IndexOf finds the first "}," after the base text, and parsing resumes two
                // characters later. If there is none, p stays where the base parser left it.
                int i = p.IndexOf("},");
                if (i >= 0)
                {
                    p = p.Substring(i + 2);
                }
            }

            // Each ParseArray call assigns its out field before returning. A failure at Special3,
            // for example, leaves Point through Special3 already replaced and Special4 onward
            // untouched.
            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsByPoint))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsByMoney))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsByLink))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial1))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial2))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial3))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial4))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial5))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial6))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial7))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial8))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial9))
            {
                return false;
            }

            if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawCardLogsBySpecial10))
            {
                return false;
            }



            // Reaching here means all thirteen arrays parsed; any text still left in p is not
            // checked.
            return true;
        }
    }
}
