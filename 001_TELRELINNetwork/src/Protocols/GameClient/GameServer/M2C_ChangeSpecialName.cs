/*
 * Carries a full hero record followed by a result byte, with binary and text encodings in that
 * order. The hero record is packed and unpacked with the same false flag, and its text is nested
 * in braces so its own fields stay grouped.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_ChangeSpecialName : ProtocolBase
	{
		/// <summary>
		/// Starts as a new record rather than null, so packing and ToString can call into it before
		/// any data is set.
		/// </summary>
		public DB_HERO_DATA heroData = new DB_HERO_DATA();
		public byte result;
		public M2C_ChangeSpecialName()
		{
			ID = ProtocolID.M2C_ChangeSpecialName;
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
			packer.PackProtocolBase((ProtocolBase)heroData, false);
			packer.Pack_byte(result);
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
			heroData = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
			result = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			s += "{" + heroData.ToString() + "},";
			s += result.ToString("x") + ",";
			return s;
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
				int pClussPos = p.IndexOf("},");
				if (pClussPos >= 0)
					p = p.Substring(pClussPos+2);
			}
			// The hero record must parse before the result byte; a failure inside it stops parsing
			// with result untouched.
			if (!ParseProtocol<DB_HERO_DATA>(ref p, out heroData))
				return false;
			if (!ParseByte(ref p, ref result))
				return false;
			return true;
		}
	}
}
