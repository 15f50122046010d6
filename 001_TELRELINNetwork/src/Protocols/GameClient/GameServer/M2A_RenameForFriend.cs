/*
 * Carries a login id and a new name string, packed after the base members in that order, with a
 * matching text form. Unlike the numeric field, the name is copied into the text form as it
 * stands, not in hex.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_RenameForFriend : ProtocolBase
	{
		public long login_id;
		/// <summary>
		/// Starts as an empty string so packing has a value to write when no name was set.
		/// </summary>
		public string new_name = string.Empty;
		public M2A_RenameForFriend()
		{
			ID = ProtocolID.M2A_RenameForFriend;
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
			packer.Pack_int64(login_id);
			packer.Pack_string(new_name);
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
			login_id = Unpacker.Get_int64();
			new_name = Unpacker.Get_string();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			s += login_id.ToString("x") + ",";
			s += new_name + ",";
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
			if (!ParseLong(ref p, ref login_id))
				return false;
			// ParseString runs only after the login id has parsed, and starts from the text the id
			// parser left in p.
			if (!ParseString(ref p, ref new_name))
				return false;
			return true;
		}
	}
}
