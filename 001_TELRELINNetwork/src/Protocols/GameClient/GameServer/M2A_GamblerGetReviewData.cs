/*
 * Converts a 64-bit login_id and a one-byte cTimeType between binary and text forms, after the
 * base part. All four member methods use the order login_id, then cTimeType. Its layout is
 * identical to M2A_GamblerGetResult's, so only the ID set in the constructor distinguishes the two
 * on the wire.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_GamblerGetReviewData : ProtocolBase
	{
		public M2A_GamblerGetReviewData()
		{
			this.ID = ProtocolID.M2A_GamblerGetReviewData;
		}

		public long login_id;
		/// <summary>
		/// A single byte, so values range from 0 to 255.
		/// </summary>
		public byte cTimeType;
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				// An unsigned 32-bit ID prefix that appears only when packID is true.
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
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
			// Records how far the unpacker read.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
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
			text = text + this.login_id.ToString("x") + ",";
			text = text + this.cTimeType.ToString("x") + ",";
			// cTimeType prints in lowercase hex, so 11 becomes "b,".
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
				// Drops the base part through its closing "},". Without a leading brace this step
				// does not run.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			// A failure here returns false, after login_id has already been parsed.
			if (!ProtocolBase.ParseByte(ref p, ref this.cTimeType))
			{
				return false;
			}
			return true;
		}
	}
}
