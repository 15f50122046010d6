/*
 * Returns a tech-reset reply: a type byte, an M2C_AccResData object, an array of DB_PARTY and an
 * array of DB_TECH_DATA. After the optional ID and base fields, binary and text both use that
 * order. Each of the four member methods walks the fields in the same sequence, so adding or
 * moving a field means changing all four.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_TechReset : ProtocolBase
    {
		/// <summary>
		/// This is a single byte, packed first, ahead of the nested object and arrays.
		/// </summary>
		public byte cType;
		/// <summary>
		/// Starts non-null, along with both arrays at length 0, so DefaultToString works on a fresh
		/// instance.
		/// </summary>
		public M2C_AccResData accResData = new M2C_AccResData();
		public DB_PARTY[] parties = new DB_PARTY[0];
		public DB_TECH_DATA[] techdata = new DB_TECH_DATA[0];

        public M2C_TechReset()
        {
            this.ID = ProtocolID.M2C_TechReset;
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
			packer.Pack_byte(cType);
			packer.PackProtocolBase(accResData);
			packer.PackArray(parties);
			// Two arrays are packed back to back. The reader relies on the first array's own
			// framing to find where techdata begins.
			packer.PackArray(techdata);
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
			cType = Unpacker.Get_byte();
			accResData = Unpacker.GetProtocolBase<M2C_AccResData>();
			parties = Unpacker.GetArray_ProtocolBase<DB_PARTY>();
			// Each field is replaced with newly unpacked values, in the packed order.
			techdata = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
		}

		public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			str += cType.ToString("x") + ",";
			// The nested accResData text is wrapped in braces, so its commas stay grouped.
			str += "{" + accResData.ToString() + "}" + ",";
			str += ProtocolBase.ArrayToString(parties) + ",";
			str += ProtocolBase.ArrayToString(techdata) + ",";
			
			return str;
        }

		public override bool DefaultParse(ref string p)
		{
			// An empty string returns true and leaves all four fields unchanged.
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
			// The parse order matches DefaultToString: cType, accResData, parties, techdata. The
			// first failure stops the parse and leaves the rest unchanged.
			if (!ProtocolBase.ParseByte(ref p, ref cType))
				return false;
			if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out accResData))
				return false;
			if (!ProtocolBase.ParseArray<DB_PARTY>(ref p, out parties))
				return false;
			if (!ProtocolBase.ParseArray<DB_TECH_DATA>(ref p, out techdata))
				return false;
			return true;
		}
    }

} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
