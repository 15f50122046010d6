/*
 * A request with no fields of its own. The binary form holds only the optional ID plus what the
 * base class writes. The text form is the base text in braces, or "{}," when the base gives
 * nothing.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	///  请求领队最近7天内登陆过的好友
	/// </remarks>
	public class B2M_Immediate_GetFriend : ProtocolBase
	{

		public B2M_Immediate_GetFriend()
		{
			ID = ProtocolID.B2M_Immediate_GetFriend;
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
			// An empty string counts as success, so parsing nothing leaves the message unchanged.
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				// If no "}," follows the base text, the rest of the string is kept as it is, minus
				// the leading brace.
				int nEnd = p.IndexOf("},");
				if (nEnd >= 0)
					p = p.Substring(nEnd+2);
			}
			return true;
		}

	}

}
