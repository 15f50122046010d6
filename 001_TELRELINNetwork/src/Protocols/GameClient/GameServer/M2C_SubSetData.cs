/*
 * Carries one byte, cSubSet, and one 32-bit count, uNum, in binary or comma-separated text form,
 * in that order after the base fields. The two-argument constructor fills both fields after the
 * default one has set the ID.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SubSetData : ProtocolBase
    {
		public byte cSubSet;
		public uint uNum;
		
        public M2C_SubSetData()
        {
            this.ID = ProtocolID.M2C_SubSetData;
        }
		/// <summary>
		/// Chaining to this() runs the default constructor first, so ID is set before the fields
		/// are assigned.
		/// </summary>
		public M2C_SubSetData(byte t_cSubSet,
			uint t_uNum) : this()
        {
			this.cSubSet = t_cSubSet;
			this.uNum = t_uNum;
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
			packer.Pack_byte(cSubSet);
			// uNum is packed as 32 bits after the single byte, so the payload past the base fields
			// is 5 bytes.
			packer.Pack_uint32(uNum);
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
			cSubSet = Unpacker.Get_byte();
			// This must stay a uint32 read, matching Pack_uint32. A different width would shift
			// everything unpacked after it.
			uNum = Unpacker.Get_uint32();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			str += cSubSet.ToString("x") + ",";
			// Both values print as lowercase hex. For example, new M2C_SubSetData(3, 255) ends
			// with "3,ff,".
			str += uNum.ToString("x") + ",";
			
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
			if (!ProtocolBase.ParseByte(ref p, ref cSubSet))
				return false;
			// ParseUInt reads the hex that DefaultToString wrote for uNum, after cSubSet has been
			// consumed.
			if (!ProtocolBase.ParseUInt(ref p, ref uNum))
				return false;
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
