/*
 * Converts a login id, an array of DB_CASINO_REVIEW records, an array of DB_CASINO_DATA records
 * and an int result between binary and text forms. The arrays go through PackArray and
 * GetArray_ProtocolBase in binary, and through ArrayToString and ParseArray in text. In both, the
 * review array comes before aTopEightDatas. M2C_GamblerGetReviewData carries the same two arrays
 * and result, without login_id.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_GamblerGetReviewData : ProtocolBase
	{
		public A2M_GamblerGetReviewData()
		{
			this.ID = ProtocolID.A2M_GamblerGetReviewData;
		}

		public long login_id;
		/// <summary>
		/// Both arrays start empty rather than null, so an instance with neither array set still
		/// packs and prints.
		/// </summary>
		public DB_CASINO_REVIEW[] ReviewDatas = new DB_CASINO_REVIEW[0];
		public DB_CASINO_DATA[] aTopEightDatas = new DB_CASINO_DATA[0];
		public int result;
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
			packer.Pack_int64(this.login_id);
			// The review array must be written and read before aTopEightDatas. Swapping the order
			// on one side only would make each array be read as the other element type.
			packer.PackArray(this.ReviewDatas);
			packer.PackArray(this.aTopEightDatas);
			packer.Pack_int32(this.result);
		}


		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			// Holds the position just past result.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.login_id = Unpacker.Get_int64();
			this.ReviewDatas = Unpacker.GetArray_ProtocolBase<DB_CASINO_REVIEW>();
			this.aTopEightDatas = Unpacker.GetArray_ProtocolBase<DB_CASINO_DATA>();
			this.result = Unpacker.Get_int32();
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
			// Each array is printed by ArrayToString and then gets a trailing comma, the same as
			// the scalar fields.
			text = text + ProtocolBase.ArrayToString(this.ReviewDatas) + ",";
			text = text + ProtocolBase.ArrayToString(this.aTopEightDatas) + ",";
			text = text + this.result.ToString("x") + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			// Only a leading brace marks a base part. Without one, parsing starts directly at
			// login_id.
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
			if (!ProtocolBase.ParseLong(ref p, ref this.login_id))
			{
				return false;
			}
			// The element type given to ParseArray must match the field's order in the text, so
			// review records are parsed before the DB_CASINO_DATA array.
			if (!ProtocolBase.ParseArray<DB_CASINO_REVIEW>(ref p, out this.ReviewDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_CASINO_DATA>(ref p, out this.aTopEightDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.result))
			{
				return false;
			}
			return true;
		}
	}
}
