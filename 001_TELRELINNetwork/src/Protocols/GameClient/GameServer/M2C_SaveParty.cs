/*
 * Converts a reply holding an array of DB_PARTY records and one byte to and from binary and
 * comma-separated text, using the same field order in both forms. The elements are themselves
 * protocol objects. On write the array goes through the ProtocolBase array helpers, and on read it
 * is rebuilt with GetArray_ProtocolBase<DB_PARTY>, which names the element type.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_SaveParty : ProtocolBase
	{
		public M2C_SaveParty()
		{
			this.ID = ProtocolID.M2C_SaveParty;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Array covariance lets the DB_PARTY array be passed as ProtocolBase[]. The element
			// type has to be named again when reading, as UnpackMembers does.
			packer.PackArray((ProtocolBase[])this.LogParty);
			packer.Pack_byte(this.cType);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.LogParty = Unpacker.GetArray_ProtocolBase<DB_PARTY>();
			this.cType = Unpacker.Get_byte();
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
			text = text + ProtocolBase.ArrayToString((ProtocolBase[])this.LogParty) + ",";
			return text + this.cType.ToString("x") + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// Text from DefaultToString starts with a "{...}," block for the base fields. This
			// strips the brace, lets the base parse, then jumps past the first "}," before reading
			// LogParty.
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
			if (!ProtocolBase.ParseArray<DB_PARTY>(ref p, out this.LogParty))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cType))
			{
				return false;
			}
			return true;
		}

		public DB_PARTY[] LogParty;

		public byte cType;
	}
}
