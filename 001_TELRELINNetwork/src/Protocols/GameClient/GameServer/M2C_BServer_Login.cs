/*
 * Carries a battle server address string and a 16-bit port. It packs the string first and the port
 * after the base fields, and renders the pair as text with the port in hex.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_BServer_Login : ProtocolBase
	{
		/// <summary>
		/// Defaults to an empty string so a new message can be packed and printed before an address
		/// is set.
		/// </summary>
		public string pbattleIP = string.Empty;
		public ushort wbattlePort;
		public M2C_BServer_Login()
		{
			this.ID = ProtocolID.M2C_BServer_Login;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(this.pbattleIP);
			packer.Pack_uint16(this.wbattlePort);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.pbattleIP = Unpacker.Get_string();
			this.wbattlePort = Unpacker.Get_uint16();
		}
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			else
			{
				text = "{},";
			}
			text = text + this.pbattleIP + ",";
			// The port prints as hex, so 8080 becomes "1f90,", while the address string is written
			// as-is.
			text = text + this.wbattlePort.ToString("x") + ",";
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pbattleIP))
			{
				return false;
			}
			// The port is parsed after the address; a failure here returns false with pbattleIP
			// already updated.
			if (!ProtocolBase.ParseUShort(ref p, ref this.wbattlePort))
			{
				return false;
			}
			return true;
		}
	}
}
