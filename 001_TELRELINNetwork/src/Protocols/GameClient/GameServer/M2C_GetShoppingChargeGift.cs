/*
 * Holds a result code, a point count, two nested records, a text field, an item array and two
 * shopping-charge arrays, in the same layout as the accumulated-charge gift reply. All four
 * serialization methods keep one field order after the base members, with the optional ID coming
 * first only in binary. GetAndSetResult gives typed access to cResult through RESULT.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetShoppingChargeGift : ProtocolBase
	{
		/// <summary>
		/// Backs GetAndSetResult; sent as one byte and printed in hex.
		/// </summary>
		public byte cResult;

		public int nAccPoints;

		/// <summary>
		/// Left null by the constructor, as is aPointsData; both must be set or unpacked before
		/// DefaultToString, which calls ToString on each.
		/// </summary>
		public M2C_AccResData accResData;

		public M2C_PointsData aPointsData;

		public string pRewardString;

		public DB_ITEM_DATA[] UpdateItem;

		public DB_SHOPPING_CHARGE_DATA[] dbShoppingChargeDatas;

		public ShoppingCharge[] shoppingChargeGifts;

		public M2C_GetShoppingChargeGift()
		{
			// The string and the three arrays start empty rather than null, so a fresh message
			// carries empty values for them.
			this.pRewardString = string.Empty;
			this.UpdateItem = new DB_ITEM_DATA[0];
			this.dbShoppingChargeDatas = new DB_SHOPPING_CHARGE_DATA[0];
			this.shoppingChargeGifts = new ShoppingCharge[0];
			this.ID = ProtocolID.M2C_GetShoppingChargeGift;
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
			// Both nested records go on the wire without their own IDs, and UnpackMembers reads
			// them with the same false flag.
			packer.PackProtocolBase(this.accResData, false);
			packer.PackProtocolBase(this.aPointsData, false);
			packer.Pack_string(this.pRewardString);
			packer.PackArray(this.UpdateItem);
			packer.PackArray(this.dbShoppingChargeDatas);
			packer.PackArray(this.shoppingChargeGifts);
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
			// Reads must follow PackMembers exactly; one field out of order misreads every field
			// after it.
			this.cResult = Unpacker.Get_byte();
			this.nAccPoints = Unpacker.Get_int32();
			this.accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
			this.aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
			this.pRewardString = Unpacker.Get_string();
			this.UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			this.dbShoppingChargeDatas = Unpacker.GetArray_ProtocolBase<DB_SHOPPING_CHARGE_DATA>();
			this.shoppingChargeGifts = Unpacker.GetArray_ProtocolBase<ShoppingCharge>();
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
			text = text + this.cResult.ToString("x") + ",";
			// In hex, 300 points print as "12c,", and a cResult of 5 prints as "5,".
			text = text + this.nAccPoints.ToString("x") + ",";
			text = text + "{" + this.accResData.ToString() + "},";
			text = text + "{" + this.aPointsData.ToString() + "},";
			// The string is appended as it is, between the nested records and the arrays.
			text = text + this.pRewardString + ",";
			text = text + ProtocolBase.ArrayToString(this.UpdateItem) + ",";
			text = text + ProtocolBase.ArrayToString(this.dbShoppingChargeDatas) + ",";
			return text + ProtocolBase.ArrayToString(this.shoppingChargeGifts) + ",";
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
			// Each step parses the next comma-separated field in written order. The first false
			// return stops parsing and leaves the later fields unchanged.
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
			if (!ProtocolBase.ParseArray<DB_SHOPPING_CHARGE_DATA>(ref p, out this.dbShoppingChargeDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<ShoppingCharge>(ref p, out this.shoppingChargeGifts))
			{
				return false;
			}
			return true;
		}

		public M2C_GetShoppingChargeGift.RESULT GetAndSetResult
		{
			get
			{
				// Any byte casts to RESULT without a check; for example, 4 reads as DB_ERROR and 9
				// as an unnamed value.
				return (M2C_GetShoppingChargeGift.RESULT)this.cResult;
			}
			set
			{
				this.cResult = (byte)value;
			}
		}

		/// <summary>
		/// Values follow the declared order from OK = 0 to UPDATE = 5, matching cResult byte for
		/// byte.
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
