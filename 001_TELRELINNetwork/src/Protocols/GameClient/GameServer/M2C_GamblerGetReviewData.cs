/*
 * Converts an array of DB_CASINO_REVIEW records, an array of DB_CASINO_DATA records and an int
 * result between binary and text forms, and defines a Result enumeration. It carries the same
 * arrays and result as A2M_GamblerGetReviewData, without login_id. Field declaration order does
 * not set the wire order. PackMembers writes both arrays before result, and UnpackMembers,
 * DefaultToString and DefaultParse follow that same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GamblerGetReviewData : ProtocolBase
	{
		public M2C_GamblerGetReviewData()
		{
			this.ID = ProtocolID.M2C_GamblerGetReviewData;
		}

		/// <summary>
		/// Declared first but written last. Reordering these declarations does not change the
		/// buffer.
		/// </summary>
		public int result;
		/// <summary>
		/// Both arrays start empty rather than null, so an instance with neither set still packs
		/// and prints.
		/// </summary>
		public DB_CASINO_REVIEW[] ReviewDatas = new DB_CASINO_REVIEW[0];
        public DB_CASINO_DATA[] aTopEightDatas = new DB_CASINO_DATA[0];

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
			// The review array is written first, then the DB_CASINO_DATA array, then result. The
			// reader depends on this sequence.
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
			// The offset after result.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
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
			text = text + ProtocolBase.ArrayToString(this.ReviewDatas) + ",";
            // The second array is printed by ArrayToString and followed by a comma, before result
            // in hex.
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
			// A brace at the start introduces the base part. Without one, parsing goes straight to
			// ReviewDatas.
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
			if (!ProtocolBase.ParseArray<DB_CASINO_REVIEW>(ref p, out this.ReviewDatas))
			{
				return false;
			}
            // Fails if the DB_CASINO_DATA array cannot be parsed from what is left after the
            // review array.
            if(!ProtocolBase.ParseArray<DB_CASINO_DATA>(ref p, out this.aTopEightDatas))
            {
                return false;
            }
            if (!ProtocolBase.ParseInt(ref p, ref this.result))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Default numbering makes SUCCESS 0, ERROR_TIME 1 and ERROR_DATA 2.
		/// </summary>
		public enum Result
		{
			SUCCESS,
			ERROR_TIME,
			ERROR_DATA
		}
	}
}
