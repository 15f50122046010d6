/*
 * A message with no members beyond the base class. It packs and unpacks only the optional ID and
 * the base fields. As text it is the base text in braces, or "{}," when that text is empty.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <remarks>
	/// 领队通知中心定时刷新排行榜
	/// </remarks>
	public class B2M_RefeshImmediateRanking : ProtocolBase
	{

		public B2M_RefeshImmediateRanking()
		{
			ID = ProtocolID.B2M_RefeshImmediateRanking;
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
			if (p == string.Empty)
				return true;
			// Only a leading brace starts a base section. Without one, nothing is consumed and the
			// method returns true.
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int nEnd = p.IndexOf("},");
				// Skips past the first "}," after the base text, two characters beyond its start,
				// so the next parse begins after the closing brace and comma.
				if (nEnd >= 0)
					p = p.Substring(nEnd+2);
			}
			return true;
		}

	}

}
