/*
 * Holds a result code, a point count, two nested records, a text field and three record arrays.
 * PackMembers and UnpackMembers go through these fields in the same order after the base members.
 * DefaultToString and DefaultParse do the same in text, and parsing stops at the first field that
 * fails. GetAndSetResult reads and writes cResult through the RESULT enum.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetAccChargeGift : ProtocolBase
	{
		/// <summary>
		/// The raw code behind GetAndSetResult, sent as one byte and written as hex in text.
		/// </summary>
		public byte cResult;

		public int nAccPoints;

		/// <summary>
		/// The constructor does not set this, so it and aPointsData stay null until assigned or
		/// unpacked; DefaultToString calls ToString on both and needs them set first.
		/// </summary>
		public M2C_AccResData accResData;

		public M2C_PointsData aPointsData;

		public string pRewardString;

		public DB_ITEM_DATA[] UpdateItem;

		public DB_ACC_CHARGE_DATA[] dbAccChargeDatas;

		public AccChargeGift[] accChargeGifts;

		public M2C_GetAccChargeGift()
		{
			// Starts empty, like the three arrays below, so only the two nested records need
			// setting before the message is printed.
			this.pRewardString = string.Empty;
			this.UpdateItem = new DB_ITEM_DATA[0];
			this.dbAccChargeDatas = new DB_ACC_CHARGE_DATA[0];
			this.accChargeGifts = new AccChargeGift[0];
			this.ID = ProtocolID.M2C_GetAccChargeGift;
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
			packer.Pack_byte(this.cResult);
			packer.Pack_int32(this.nAccPoints);
			// The nested records are packed without their own IDs, and UnpackMembers passes the
			// same false when reading them.
			packer.PackProtocolBase(this.accResData, false);
			packer.PackProtocolBase(this.aPointsData, false);
			packer.Pack_string(this.pRewardString);
			packer.PackArray(this.UpdateItem);
			packer.PackArray(this.dbAccChargeDatas);
			packer.PackArray(this.accChargeGifts);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// The read order must match PackMembers field for field; swapping any two lines shifts
			// every later read.
			this.cResult = Unpacker.Get_byte();
			this.nAccPoints = Unpacker.Get_int32();
			this.accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
			this.aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
			this.pRewardString = Unpacker.Get_string();
			this.UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			this.dbAccChargeDatas = Unpacker.GetArray_ProtocolBase<DB_ACC_CHARGE_DATA>();
			this.accChargeGifts = Unpacker.GetArray_ProtocolBase<AccChargeGift>();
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
			// Numbers are written in hex, so a cResult of 3 and an nAccPoints of 300 print as
			// "3,12c,".
			text = text + this.cResult.ToString("x") + ",";
			text = text + this.nAccPoints.ToString("x") + ",";
			text = text + "{" + this.accResData.ToString() + "},";
			text = text + "{" + this.aPointsData.ToString() + "},";
			text = text + this.pRewardString + ",";
			text = text + ProtocolBase.ArrayToString(this.UpdateItem) + ",";
			text = text + ProtocolBase.ArrayToString(this.dbAccChargeDatas) + ",";
			return text + ProtocolBase.ArrayToString(this.accChargeGifts) + ",";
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
			// Fields are parsed in the order DefaultToString wrote them. The first failure returns
			// false, and the fields after it keep their old values.
			if (!ProtocolBase.ParseByte(ref p, ref this.cResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.nAccPoints))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out this.accResData))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<M2C_PointsData>(ref p, out this.aPointsData))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.pRewardString))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out this.UpdateItem))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_ACC_CHARGE_DATA>(ref p, out this.dbAccChargeDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<AccChargeGift>(ref p, out this.accChargeGifts))
			{
				return false;
			}
			return true;
		}

		public M2C_GetAccChargeGift.RESULT GetAndSetResult
		{
			get
			{
				// Any byte converts without error, so values above 5 come out as RESULT values
				// with no name.
				return (M2C_GetAccChargeGift.RESULT)this.cResult;
			}
			set
			{
				this.cResult = (byte)value;
			}
		}

		/// <summary>
		/// Codes run from OK = 0 to UPDATE = 5 in the order declared, so a byte of 2 reads as
		/// HAS_FINISH.
		/// </summary>
		public enum RESULT : byte
		{
			OK,
			DATA_ERROR,
			HAS_FINISH,
			UNACCOMPLISH,
			DB_ERROR,
			UPDATE
		}
	}
}
