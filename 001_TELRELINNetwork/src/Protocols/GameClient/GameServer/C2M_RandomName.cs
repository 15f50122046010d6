/*
 * Carries a login_id and a one-byte sex value through binary packing and comma-separated text.
 * Both directions use the same field order: base fields, then the 64-bit login_id, then cSex. Any
 * change to one method's order must be repeated in the other three.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_RandomName : ProtocolBase
    {
		public long login_id;
		public byte cSex;
        public C2M_RandomName()
        {
            this.ID = ProtocolID.C2M_RandomName;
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
			base.PackMembers(ref packer);
			// login_id is packed as a signed 64-bit value. UnpackMembers reads it back with
			// Get_int64, and the two must stay the same width.
			packer.Pack_int64(login_id);
			packer.Pack_byte(cSex);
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
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			cSex = Unpacker.Get_byte();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			str += login_id.ToString("x") + ",";
			// Both numbers print as lowercase hex. For example, login_id 4096 and cSex 1 give
			// "1000,1," after the base part.
			str += cSex.ToString("x") + ",";
			
            return str;
        }

		public override bool DefaultParse(ref string p)
		{
			// An empty string returns true without touching login_id or cSex.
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
			// ParseLong must read the hex form that DefaultToString wrote for login_id.
			if (!ProtocolBase.ParseLong(ref p, ref login_id))
				return false;
			if (!ProtocolBase.ParseByte(ref p, ref cSex))
				return false;
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
