/*
 * Pairs a login_id with an array of DB_TECH_DATA and converts it to and from binary and text. A
 * packet holds the optional 32-bit ID, then the base fields, the 64-bit login_id and the array.
 * The text form lists the same fields in the same order, each followed by a comma, and
 * DefaultParse consumes them back in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_TechReset : ProtocolBase
    {
		public long login_id;
		/// <summary>
		/// This starts as a zero-length array, not null. UnpackMembers and DefaultParse replace the
		/// reference rather than filling this array.
		/// </summary>
		public DB_TECH_DATA[] techdata = new DB_TECH_DATA[0];
	
        public A2M_TechReset()
        {
            this.ID = ProtocolID.A2M_TechReset;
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
			packer.Pack_int64(login_id);
			packer.PackArray(techdata);
		}

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID = true)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			// When unpackID is false, the ID set by the constructor is kept. When it is true, the
			// leading 32 bits of the buffer overwrite it, so the flag must match the one used in
			// DefaultPack.
			if (unpackID)
                ID = (ProtocolID)Unpacker.GetU32();
            UnpackMembers(ref Unpacker);
            // Stores the unpacker position reached after the last field.
            UnpackedIndex = Unpacker.Index;
        }

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			techdata = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			str += login_id.ToString("x") + ",";
			str += ProtocolBase.ArrayToString(techdata) + ",";
			
            return str;
        }

		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves login_id and techdata unchanged.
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
			if (!ProtocolBase.ParseLong(ref p, ref login_id))
				return false;
			if (!ProtocolBase.ParseArray<DB_TECH_DATA>(ref p, out techdata))
				return false;
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
