/*
 * A signal-only message: it carries no fields of its own, so its meaning lies in its ID. Packing
 * writes the optional ID and the base fields. Parsing only consumes the wrapped base part.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_NameIsRepeat : ProtocolBase
    {
        public M2C_NameIsRepeat()
        {
            this.ID = ProtocolID.M2C_NameIsRepeat;
        }
		
        public override void DefaultPack(bool packID = true)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((UInt32)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

		public override void PackMembers(ref  BinaryPacker packer)
		{
			// Nothing is added past the base fields.
			base.PackMembers(ref packer);
		}

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            UnpackedIndex = Unpacker.Index;
        }

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			// Nothing is read past the base fields.
			base.UnpackMembers(ref Unpacker);
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			
            // The result is just "{}," when the base returns an empty string, or "{base},"
            // otherwise.
            return str;
        }

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int close = p.IndexOf("},");
				if (close >= 0)
					p = p.Substring(close + 2);
			}
			// Returns true once the base part is consumed. Any remaining text after "}," is left
			// unread.
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
