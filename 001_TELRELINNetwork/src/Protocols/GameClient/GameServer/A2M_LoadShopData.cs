/*
 * Carries an array of DB_SHOP_DATA records to the client, in a binary form and a text form that
 * mirror each other. DefaultPack and DefaultUnpack can frame the data with the 32-bit protocol ID.
 * PackMembers and UnpackMembers put the base members first and the array after them, so both sides
 * must keep that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_LoadShopData : ProtocolToClient
	{
		public A2M_LoadShopData()
		{
			this.ID = ProtocolID.A2M_LoadShopData;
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
			// PackArray sets how the array is laid out, and UnpackMembers reads it back with
			// GetArray_ProtocolBase for the same element type, so changing one needs the same
			// change in the other.
			packer.PackArray(this.ShopData);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.ShopData = Unpacker.GetArray_ProtocolBase<DB_SHOP_DATA>();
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
				text += "{},";
			}
			// ArrayToString writes the array text, and ParseArray in DefaultParse must be able to
			// read that format back.
			return text + ProtocolBase.ArrayToString(this.ShopData) + ",";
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
			// Whatever is left after the base block is read as the array, and ParseArray's success
			// decides the method's result.
			return ProtocolBase.ParseArray<DB_SHOP_DATA>(ref p, out this.ShopData);
		}

		public DB_SHOP_DATA[] ShopData;
	}
}
