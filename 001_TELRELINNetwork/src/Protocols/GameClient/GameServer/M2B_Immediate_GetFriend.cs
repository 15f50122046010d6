/*
 * A request with no members of its own. The binary form holds only the optional ID and the base
 * fields. The text form is the base text in braces, or "{}," when that text is empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	///  请求领队最近7天内登陆过的好友
	/// </remarks>
	public class M2B_Immediate_GetFriend : ProtocolBase
	{

		public M2B_Immediate_GetFriend()
		{
			ID = ProtocolID.M2B_Immediate_GetFriend;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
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
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = '{' + str + "},";
			else
				str = "{},";
			return str;
		}

		public override bool DefaultParse(ref string p)
		{
			// Parsing an empty string succeeds and leaves every field untouched.
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int nEnd = p.IndexOf("},");
				// Jumps two characters past the start of the first "}," so the closing brace and
				// comma are both dropped.
				if (nEnd >= 0)
					p = p.Substring(nEnd+2);
			}
			return true;
		}

	}

}
