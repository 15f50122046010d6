/*
 * Holds a role name and a one-byte sex value and moves them through binary packing and
 * comma-separated text. The pack order is the base fields, pName as a string, then cSex.
 * UnpackMembers and DefaultParse read in that same order.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_CreateRole : ProtocolBase
    {
		/// <summary>
		/// There is no initializer, so pName is null until it is assigned or unpacked.
		/// </summary>
		public string pName;
		public byte cSex;
        public C2M_CreateRole()
        {
            this.ID = ProtocolID.C2M_CreateRole;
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
			packer.Pack_string(pName);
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
			pName = Unpacker.Get_string();
			cSex = Unpacker.Get_byte();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			// The name is appended as is, not hex-formatted. A null pName concatenates as empty,
			// so this step adds just ",".
			str += pName + ",";
			// cSex prints as lowercase hex: 1 gives "1" and 10 gives "a".
			str += cSex.ToString("x") + ",";
			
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
			// Each Parse call advances p. The first failure returns false, and the fields after it
			// keep their old values.
			if (!ProtocolBase.ParseString(ref p, ref pName))
				return false;
			if (!ProtocolBase.ParseByte(ref p, ref cSex))
				return false;
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
