/*
 * Converts a 64-bit login_id and a one-byte cTimeType between a binary buffer and comma-separated
 * text. The fields follow the base part in the same order in all four directions.
 * M2A_GamblerGetReviewData has the identical layout, so the two are told apart only by their ID.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_GamblerGetResult : ProtocolBase
	{
		public M2A_GamblerGetResult()
		{
			this.ID = ProtocolID.M2A_GamblerGetResult;
		}

		/// <summary>
		/// Packed as a full 64-bit value in both forms.
		/// </summary>
		public long login_id;
		public byte cTimeType;
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				// The ID prefix is written only when packID is true. The reader must skip it or
				// read it consistently.
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.login_id);
			// One byte after the eight-byte login_id.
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
			// The offset after cTimeType.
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
			// Both fields are printed in lowercase hex, so login_id 4096 and cTimeType 1 give
			// "1000,1,".
			text = text + this.login_id.ToString("x") + ",";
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
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// login_id is parsed before cTimeType, matching the printed order.
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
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
