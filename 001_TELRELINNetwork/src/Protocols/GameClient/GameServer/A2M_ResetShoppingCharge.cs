/*
 * Carries a list of shopping-charge records. Both the binary and the text forms hold the base
 * members first and the array after them, and only the binary form can carry the ID. Packing and
 * unpacking must keep this order.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_ResetShoppingCharge : ProtocolBase
	{
		public ShoppingCharge[] shoppingCharges;

		public A2M_ResetShoppingCharge()
		{
			// Zero-length rather than null, so a fresh message carries an empty list.
			this.shoppingCharges = new ShoppingCharge[0];
			this.ID = ProtocolID.A2M_ResetShoppingCharge;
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
			packer.PackArray(this.shoppingCharges);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.shoppingCharges = Unpacker.GetArray_ProtocolBase<ShoppingCharge>();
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
			return text + ProtocolBase.ArrayToString(this.shoppingCharges) + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				// Returns true and leaves shoppingCharges untouched when no text is left.
				return true;
			}
			// Only text that starts with a brace has a base part; any other text goes straight to
			// the array parser.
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
			return ProtocolBase.ParseArray<ShoppingCharge>(ref p, out this.shoppingCharges);
		}
	}
}
