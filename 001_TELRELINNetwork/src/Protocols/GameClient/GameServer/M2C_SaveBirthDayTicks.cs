/*
 * Server reply with no fields of its own. Packing, unpacking, printing and parsing all defer to
 * ProtocolBase and add only the optional ID prefix and the brace framing. Apart from the ID and
 * the base members, it carries nothing.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 保存生日返回
    /// </summary>
    public class M2C_SaveBirthDayTicks : ProtocolBase
    {
        public M2C_SaveBirthDayTicks() : base()
        {
            ID = ProtocolID.M2C_SaveBirthDayTicks;
        }
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            // DefaultUnpack on the receiving side must get the same flag. Otherwise the reader
            // would take the ID as base data, or the base data as the ID.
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
            this.UnpackedIndex = unpacker.Index;
        }
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }

        public override string DefaultToString()
        {
            string Parent = base.DefaultToString();
            if (Parent != string.Empty)
                Parent = "{" + Parent + "}," ;
            else
                Parent = "{},";
            return Parent;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) { return true; }
            // After the base block, the rest of p is left unread because there are no fields of
            // its own to parse.
            if (p[0] == '{') { p = p.Substring(1); if (base.DefaultParse(ref p) == false) { return false; } int nextIndex = p.IndexOf("},"); if (nextIndex >= 0) { p = p.Substring(nextIndex + 2); } }
			return true;
        }
    }
}
