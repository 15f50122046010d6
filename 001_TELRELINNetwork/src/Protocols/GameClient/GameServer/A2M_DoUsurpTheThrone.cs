/*
 * Carries a usurp-the-throne outcome for one login_id: the new GuildInfo, an array of MemberObj
 * and a one-byte result. It converts these fields to and from a binary packet and a
 * comma-separated text line. DefaultPack and DefaultUnpack handle the optional 32-bit ID and hand
 * the fields to PackMembers and UnpackMembers. DefaultToString and DefaultParse do the same job
 * for text. Each of these pairs has to read the fields in exactly the order they were written.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class A2M_DoUsurpTheThrone : ProtocolBase
    {
		public long login_id;
		public byte result;
		/// <summary>
		/// The nested object and the array start non-null, the array with length 0. So
		/// newGuildInfo.ToString() in DefaultToString does not meet null on a fresh instance.
		/// </summary>
		public GuildInfo newGuildInfo = new GuildInfo();
		public MemberObj[] cMemberObjs = new MemberObj[0];
	
        public A2M_DoUsurpTheThrone()
        {
            this.ID = ProtocolID.A2M_DoUsurpTheThrone;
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
			packer.PackProtocolBase(newGuildInfo);
			packer.PackArray(cMemberObjs);
			// result is declared second but written last, after the array. UnpackMembers,
			// DefaultToString and DefaultParse also put it last. Reordering any one of them alone
			// breaks the match.
			packer.Pack_byte(result);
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
			newGuildInfo = Unpacker.GetProtocolBase<GuildInfo>();
			cMemberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
			result = Unpacker.Get_byte();
		}
		
        public override string DefaultToString()
        {
            string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}" + ",";
			else
				str = "{}" + ",";
			// ToString("x") writes lowercase hex. A login_id of 255 gives "ff", and -1 gives
			// "ffffffffffffffff" as two's complement.
			str += login_id.ToString("x") + ",";
			str += "{" + newGuildInfo.ToString() + "}" + ",";
			str += ProtocolBase.ArrayToString(cMemberObjs) + ",";
			str += result.ToString("x") + ",";
			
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
				// This skips past the first "}," left after the base fields, which closes the
				// brace DefaultToString opened. If no "}," remains, p stays where the base parse
				// stopped.
				int close = p.IndexOf("},");
				if (close >= 0)
					p = p.Substring(close + 2);
			}
			if (!ProtocolBase.ParseLong(ref p, ref login_id))
				return false;
			if (!ProtocolBase.ParseProtocol<GuildInfo>(ref p, out newGuildInfo))
				return false;
			if (!ProtocolBase.ParseArray<MemberObj>(ref p, out cMemberObjs))
				return false;
			if (!ProtocolBase.ParseByte(ref p, ref result))
				return false;
			return true;
		}
    }
} // namespace TELRELIN.Network.Protocols.GameClient.GameServer
