/*
 * Defines a message with no fields of its own. Packing writes only the optional ID and the base
 * fields, and its text form is just the base fields in braces, or "{}," when the base prints
 * nothing.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_RefreshDailyGift : ProtocolBase
	{
		public C2M_RefreshDailyGift()
		{
			this.ID = ProtocolID.C2M_RefreshDailyGift;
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
			return text;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty text parses successfully and changes nothing.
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
				// Whatever follows the first "}," is left in p for the caller, since this class
				// reads no further fields.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			return true;
		}
	}
}
