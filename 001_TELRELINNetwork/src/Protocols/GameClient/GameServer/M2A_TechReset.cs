/*
 * Carries a tech-reset result for one login_id and endpoint: an M2C_AccResData object and an array
 * of DB_PARTY. The packet order after the optional ID and base fields is login_id as int64,
 * EndPointID as uint64, accResData, then parties. DefaultToString and DefaultParse keep that same
 * order in text, so all four member methods change together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2A_TechReset : ProtocolBase
    {
		public long login_id;
		/// <summary>
		/// This field is unsigned, unlike login_id, so it uses the uint64 pack and unpack calls and
		/// ParseULong.
		/// </summary>
		public ulong EndPointID;
		/// <summary>
		/// The nested object and the array start non-null. So DefaultToString can call
		/// accResData.ToString() on a fresh instance.
		/// </summary>
		public M2C_AccResData accResData = new M2C_AccResData();
		public DB_PARTY[] parties = new DB_PARTY[0];
	
        public M2A_TechReset()
        {
            this.ID = ProtocolID.M2A_TechReset;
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
			// Written as uint64 right after the int64 login_id. Swapping the two would shift every
			// later field by nothing in size but would swap their meaning.
			packer.Pack_uint64(EndPointID);
			packer.PackProtocolBase(accResData);
			packer.PackArray(parties);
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
			EndPointID = Unpacker.Get_uint64();
			// Both references are replaced by newly unpacked values and do not refill the initial
			// objects.
			accResData = Unpacker.GetProtocolBase<M2C_AccResData>();
			parties = Unpacker.GetArray_ProtocolBase<DB_PARTY>();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			str += login_id.ToString("x") + ",";
			// A ulong prints as plain lowercase hex with no sign. For example,
			// 18446744073709551615 gives "ffffffffffffffff".
			str += EndPointID.ToString("x") + ",";
			// The nested object is wrapped in braces so its own comma-separated fields stay
			// grouped in the text.
			str += "{" + accResData.ToString() + "}" + ",";
			str += ProtocolBase.ArrayToString(parties) + ",";
			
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
			if (!ProtocolBase.ParseLong(ref p, ref login_id))
				return false;
			// ParseULong must match the unsigned hex written for EndPointID, and it comes before
			// the nested object.
			if (!ProtocolBase.ParseULong(ref p, ref EndPointID))
				return false;
			if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out accResData))
				return false;
			if (!ProtocolBase.ParseArray<DB_PARTY>(ref p, out parties))
				return false;
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
