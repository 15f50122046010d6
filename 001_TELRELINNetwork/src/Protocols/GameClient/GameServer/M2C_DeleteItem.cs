/*
 * Carries a list of 64-bit item IDs after the base members. The list is packed as one array and
 * printed through ArrayToString, so a single message can name several items.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_DeleteItem : ProtocolBase
	{
		/// <summary>
		/// Has no initializer, so it is null on a new instance until it is assigned, unpacked or
		/// parsed.
		/// </summary>
		public long[] ItemlUniqIDs;

		public M2C_DeleteItem()
		{
			ID = ProtocolID.M2C_DeleteItem;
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
			packer.PackArray(ItemlUniqIDs);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker up = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)up.GetU32();
			}

			UnpackMembers(ref up);
			UnpackedIndex = up.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Read back as 64-bit elements to match the long[] passed to PackArray.
			ItemlUniqIDs = Unpacker.GetArray_int64();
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
			// The array text is followed by a comma, like every other field.
			retval += (ProtocolBase.ArrayToString(ItemlUniqIDs)) + ",";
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

			// ParseArray assigns through out, so ItemlUniqIDs is overwritten even when this call
			// returns false.
			if (!ProtocolBase.ParseArray(ref p, out ItemlUniqIDs))
			{
				return false;
			}
			return true;
		}
	}
}
