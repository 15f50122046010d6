/*
 * Carries one shop record. It is packed as a nested protocol object after the base members and
 * printed as its own "{...}," block after the base block. The unpack and parse paths read the
 * record back the same way, so this is the only payload field to keep in step.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_ShopStatus : ProtocolBase
	{
		/// <summary>
		/// Has no initializer, so it is null until assigned, unpacked or parsed.
		/// </summary>
		public DB_SHOP_DATA dbShopData; //shop data

		public M2C_ShopStatus()
		{
			ID = ProtocolID.M2C_ShopStatus;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if (packID)
			{
				packer.PackU32((uint)ID);
			}

			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase(dbShopData);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker up = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)up.GetU32();
			}

			UnpackMembers(ref up);
			// Records the unpacker's position after the nested shop record.
			UnpackedIndex = up.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			dbShopData = Unpacker.GetProtocolBase<DB_SHOP_DATA>();
		}

		public override string DefaultToString()
		{
			string retval = base.DefaultToString();

			if (retval != string.Empty)
			{
				retval = (("{" + retval) + "},");
			}
			else
			{
				retval = "{},";
			}
			// The record's own text sits inside braces, which keeps it apart from the base block.
			retval += (("{" + dbShopData.ToString()) + "},");
			return retval;
		}
		public override bool DefaultParse(ref string p)
		{

			if (p == string.Empty)
			{
				return true;
			}

			// begin element symbol
			if (p[0] == '{')
			{
				p = p.Substring(1);

				// base element
				if (!base.DefaultParse(ref p))
				{
					return false;
				}

				int i = p.IndexOf("},");

				if (i >= 0)
				{
					p = p.Substring(i + 2);
				}
			}

			// ParseProtocol hands the record back through out, replacing dbShopData.
			if (!ProtocolBase.ParseProtocol<DB_SHOP_DATA>(ref p, out dbShopData))
			{
				return false;
			}

			return true;
		}
	}
}
