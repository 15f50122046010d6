/*
 * Message with no fields of its own. Packing, unpacking, printing and parsing all defer to
 * ProtocolBase and add only the framing. DefaultPack can put the ID in front as a 32-bit value
 * before the members. DefaultUnpack must be given the same flag so that the reader starts at the
 * right byte.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 合服后通知场景当前幸运关卡信息
    /// </summary>
    public class A2M_UpdateSpMap : ProtocolBase
    {

        public A2M_UpdateSpMap()
            : base()
        {
            ID = ProtocolID.A2M_UpdateSpMap;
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
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            { ID = (ProtocolID)unpacker.GetU32(); }
            this.UnpackMembers(ref unpacker);
            // Records the reader position after the last member, so the caller can tell where this
            // message ended in the buffer.
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            // When the base text is empty the result is just "{},", and DefaultParse strips that
            // again when it sees the leading brace.
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
			return true;
        }        
    }
}
