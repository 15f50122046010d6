/*
 * Client request carrying one byte, cIndexs, after the base members, and no other state. The field
 * is a single byte both on the wire and in text, unlike the byte array of the same name in the
 * finish reply. Packing, unpacking, printing and parsing all handle the base members first and
 * this byte second.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 使用点数完成冒险
    /// </summary>
    public class C2M_UsePointFinishAdvanture : ProtocolBase
    {
        /// <summary>
        /// Range is 0 to 255. It is packed with Pack_byte and printed in hex, so 15 appears as "f".
        /// </summary>
        public byte cIndexs;
        public C2M_UsePointFinishAdvanture() : base()
        {
            ID = ProtocolID.C2M_UsePointFinishAdvanture;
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
            packer.Pack_byte(cIndexs);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            { ID = (ProtocolID)unpacker.GetU32(); }
            this.UnpackMembers(ref unpacker);
            // Stores the reader position so the caller can find where this message's bytes end.
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cIndexs = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            Parent = Parent + cIndexs.ToString("x") + ",";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
            // If the byte cannot be read, the whole parse fails. Changes already made by the base
            // parse are not undone.
            if (ParseByte(ref p, ref cIndexs) == false) { return false; }
			return true;
        }        
    }
}
