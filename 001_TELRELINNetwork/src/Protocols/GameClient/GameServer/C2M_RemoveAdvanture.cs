/*
 * Client request naming one slot with a single byte, cIndex, written after the base members. The
 * binary and text forms both put the base block first and the byte second. If a field is added,
 * PackMembers and UnpackMembers must change together, and so must DefaultToString and
 * DefaultParse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 取消冒险
    /// </summary>
    public class C2M_RemoveAdvanture : ProtocolBase
    {
        /// <summary>
        /// 删除的格子
        /// </summary>
        public byte cIndex;
        public C2M_RemoveAdvanture() : base()
        {
            ID = ProtocolID.C2M_RemoveAdvanture;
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
            // The slot is exactly one byte on the wire, so its index is limited to 0 through 255.
            packer.Pack_byte(cIndex);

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
            cIndex = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            // A slot of 10 prints as "a", giving "{},a," when the base text is empty.
            Parent = Parent + cIndex.ToString("x") + ",";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            // A leading brace marks the base block. After the base parse, the text is cut just
            // past the first "}," so the next parse sees the slot value.
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            if (ParseByte(ref p, ref cIndex) == false) { return false; }
			return true;
        }        
    }
}
