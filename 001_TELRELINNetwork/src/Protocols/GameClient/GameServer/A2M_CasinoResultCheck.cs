/*
 * Converts a message holding an array of DB_CASINO_REVIEW records and a one-byte cTimeType to and
 * from a binary buffer and a comma-separated text form. DefaultPack and DefaultUnpack wrap
 * PackMembers and UnpackMembers, which handle the base fields first and then Checkdatas and
 * cTimeType in that order. DefaultParse reads the text that DefaultToString writes, in the same
 * order. Its fields and layout match M2A_CasinoResultCheck.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_CasinoResultCheck : ProtocolBase
	{
		public A2M_CasinoResultCheck()
		{
			this.ID = ProtocolID.A2M_CasinoResultCheck;
		}

		/// <summary>
		/// Starts as an empty array rather than null, so a new instance can be packed or printed
		/// without setting it.
		/// </summary>
		public DB_CASINO_REVIEW[] Checkdatas = new DB_CASINO_REVIEW[0];
		public byte cTimeType;
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				// The ID is written as an unsigned 32-bit value only when packID is true. The
				// reader must pass a matching unpackID, or every later field is read from the
				// wrong offset.
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(this.Checkdatas);
			packer.Pack_byte(this.cTimeType);
		}


		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			// Keeps the read position after the last field.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.Checkdatas = Unpacker.GetArray_ProtocolBase<DB_CASINO_REVIEW>();
			this.cTimeType = Unpacker.Get_byte();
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
			text = text + ProtocolBase.ArrayToString(this.Checkdatas) + ",";
			// ToString("x") gives lowercase hex with no prefix, so a cTimeType of 12 prints as
			// "c,".
			text = text + this.cTimeType.ToString("x") + ",";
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
				// Drops everything up to and including the first "}," that closes the base part,
				// so a remainder of "},3," becomes "3,". If no "}," is found, p stays as the base
				// parse left it.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseArray<DB_CASINO_REVIEW>(ref p, out this.Checkdatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cTimeType))
			{
				return false;
			}
			return true;
		}
	}
}
