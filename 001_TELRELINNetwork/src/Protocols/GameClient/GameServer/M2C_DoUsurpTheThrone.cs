/*
 * Carries a usurp-the-throne outcome without any login_id: the new GuildInfo, an array of
 * MemberObj and a one-byte result. After the optional ID and base fields, the binary and text
 * forms both use the order guild info, members, result. DefaultParse consumes text in that same
 * order, so a change to one method needs the same change in the other three.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_DoUsurpTheThrone : ProtocolBase
    {
		public byte result;
		public GuildInfo newGuildInfo = new GuildInfo();
		/// <summary>
		/// The array starts at length 0 and newGuildInfo is constructed, so DefaultToString does
		/// not meet null on a fresh instance.
		/// </summary>
		public MemberObj[] cMemberObjs = new MemberObj[0];

        public M2C_DoUsurpTheThrone()
        {
            this.ID = ProtocolID.M2C_DoUsurpTheThrone;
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
			packer.PackProtocolBase(newGuildInfo);
			packer.PackArray(cMemberObjs);
			// result is written after the array even though it is declared first. The readers
			// expect it last.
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
			// Braces group the nested GuildInfo text, so its inner commas are kept apart from this
			// message's fields.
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
				int close = p.IndexOf("},");
				if (close >= 0)
					p = p.Substring(close + 2);
			}
			// The parse order is guild info, members, then result. The first failing step returns
			// false and leaves the later fields unchanged.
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
