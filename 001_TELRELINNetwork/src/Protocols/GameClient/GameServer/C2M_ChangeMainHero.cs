/*
 * Client request carrying one 64-bit identifier, lUniqID, packed after the base members.
 * DefaultPack and DefaultUnpack must agree on whether the ID prefix is present. PackMembers and
 * UnpackMembers must keep the base-then-field order so the eight bytes line up. DefaultToString
 * and DefaultParse form a matching text round trip in the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 设置为队长
    /// </summary>
    public class C2M_ChangeMainHero : ProtocolBase
    {
        public long lUniqID;
        public C2M_ChangeMainHero() : base()
        {
            ID = ProtocolID.C2M_ChangeMainHero;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);

            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(lUniqID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            { ID = (ProtocolID)unpacker.GetU32(); }
            this.UnpackMembers(ref unpacker);
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lUniqID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            // Written as lowercase hex with no prefix. For example, an lUniqID of 255 with an
            // empty base text gives "{},ff,", and a negative value prints in its sixteen-digit
            // two's-complement form.
            Parent = Parent + lUniqID.ToString("x") + ",";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            // Runs after the base block has been skipped, so p now starts at the identifier text.
            if (ParseLong(ref p, ref lUniqID) == false) { return false; }
			return true;
        }        
    }
}
