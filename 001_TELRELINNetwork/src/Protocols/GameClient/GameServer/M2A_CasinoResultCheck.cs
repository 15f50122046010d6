/*
 * Converts a message made of an array of DB_CASINO_REVIEW records and a one-byte cTimeType to and
 * from binary and text. UnpackMembers and DefaultParse read the fields in the same order that
 * PackMembers and DefaultToString write them: base part, Checkdatas, then cTimeType. Its fields
 * and layout match A2M_CasinoResultCheck.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_CasinoResultCheck : ProtocolBase
	{
		public M2A_CasinoResultCheck()
		{
			this.ID = ProtocolID.M2A_CasinoResultCheck;
		}

		/// <summary>
		/// Empty array rather than null, so packing a new instance writes an array with no
		/// elements.
		/// </summary>
		public DB_CASINO_REVIEW[] Checkdatas = new DB_CASINO_REVIEW[0];
		public byte cTimeType;
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				// When packID is true, the ID goes first as a U32. DefaultUnpack expects it only
				// when unpackID is true.
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackArray(this.Checkdatas);
			// A single byte, so cTimeType cannot carry values above 255.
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
			// The unpacker's position after cTimeType.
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
			// Prints cTimeType in lowercase hex, so 10 becomes "a,".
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
				// Moves p past the first "}," so that "},0,2," becomes "0,2,". This happens only
				// when the input opened with a brace.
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
