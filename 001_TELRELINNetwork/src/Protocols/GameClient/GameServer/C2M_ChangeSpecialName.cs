/*
 * Sends a hero id and a uSPNameXID value as one request, with the hero id written first as a
 * 64-bit value and uSPNameXID after it as an unsigned 32-bit value. The text form lists both in
 * hex, and DefaultParse reads them back in the same order.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_ChangeSpecialName : ProtocolBase
	{
		public long lHeroID;
		public uint uSPNameXID;
		public C2M_ChangeSpecialName()
		{
			ID = ProtocolID.C2M_ChangeSpecialName;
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
			packer.Pack_int64(lHeroID);
			packer.Pack_uint32(uSPNameXID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lHeroID = Unpacker.Get_int64();
			uSPNameXID = Unpacker.Get_uint32();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			s += lHeroID.ToString("x") + ",";
			s += uSPNameXID.ToString("x") + ",";
			return s;
		}
		/// <summary>
		/// An empty string counts as success and leaves both fields as they were.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			// A leading brace marks the base members' block: it is stripped and handed to the base
			// parser, then everything up to and including the first "}," is skipped; if no "},"
			// remains, p is left where the base parser stopped.
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int pClussPos = p.IndexOf("},");
				if (pClussPos >= 0)
					p = p.Substring(pClussPos+2);
			}
			if (!ParseLong(ref p, ref lHeroID))
				return false;
			if (!ParseUInt(ref p, ref uSPNameXID))
				return false;
			return true;
		}
	}
}
