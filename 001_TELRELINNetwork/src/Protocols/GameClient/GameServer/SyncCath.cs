/*
 * Defines shop, billing-check, PvP-review and hero-explode messages, each a ProtocolBase subclass
 * that turns its public fields into bytes or a text line and back. DefaultPack creates a
 * BinaryPacker, can write the protocol ID first as a 32-bit value, then calls PackMembers, which
 * writes the base members and then each field in a fixed order. DefaultUnpack and UnpackMembers
 * read that same sequence back and record where reading stopped. DefaultToString and DefaultParse
 * form a matching text pair: the base part is wrapped in braces and every field is followed by a
 * comma. Nothing in either form names a field, so the writer and the reader of a message must list
 * its fields in the same order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Carries nine shop product lists and no selector byte. Each list starts as an empty array, so
	/// a message whose lists are never assigned holds nine empty lists.
	/// </summary>
	public class A2M_RefreshShop : ProtocolBase
	{
		/// <summary>
		/// The nine arrays below are packed, unpacked, printed and parsed in this declaration
		/// order. Inserting or reordering one shifts every later list in both the byte form and the
		/// text form.
		/// </summary>
		public DB_SHOP_ITEM_DATA[] pointProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] charmProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] pvpProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] randomProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] moneyProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] pveProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] specialProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] recyclingProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] casinoProducts = new DB_SHOP_ITEM_DATA[0];

		public A2M_RefreshShop()
		{
			ID = ProtocolID.A2M_RefreshShop;
		}

		/// <summary>
		/// When packID is true the ID is written first as four bytes, so the receiver must unpack
		/// with unpackID set the same way. Otherwise those four bytes would be read as the start of
		/// pointProducts. The finished buffer replaces Data.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members come before this class's own fields, which matches the base call at the
			// top of UnpackMembers.
			base.PackMembers(ref packer);
			packer.PackArray(pointProducts);
			packer.PackArray(charmProducts);
			packer.PackArray(pvpProducts);
			packer.PackArray(randomProducts);
			packer.PackArray(moneyProducts);
			packer.PackArray(pveProducts);
			packer.PackArray(specialProducts);
			packer.PackArray(recyclingProducts);
			packer.PackArray(casinoProducts);
		}

		/// <summary>
		/// Mirrors DefaultPack by reading the optional ID and then the members. It stores the
		/// unpacker's final Index in UnpackedIndex, which shows how far into UnpackData this
		/// message reached.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Each call replaces the whole array with one read from the stream, in the order
			// PackMembers wrote them.
			pointProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			charmProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			pvpProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			randomProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			moneyProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			pveProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			specialProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			recyclingProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			casinoProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
		}

		/// <summary>
		/// Produces the base text in braces, followed by the nine list strings, each ending in a
		/// comma.
		/// </summary>
		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			else
			{
				// Empty base text still becomes "{},", so the brace marker always leads the output
				// that DefaultParse later reads.
				text += "{},";
			}
			text = text + ProtocolBase.ArrayToString(pointProducts) + ",";
			text = text + ProtocolBase.ArrayToString(charmProducts) + ",";
			text = text + ProtocolBase.ArrayToString(pvpProducts) + ",";
			text = text + ProtocolBase.ArrayToString(randomProducts) + ",";
			text = text + ProtocolBase.ArrayToString(moneyProducts) + ",";
			text = text + ProtocolBase.ArrayToString(pveProducts) + ",";
			text = text + ProtocolBase.ArrayToString(specialProducts) + ",";
			text = text + ProtocolBase.ArrayToString(recyclingProducts) + ",";
			return text + ProtocolBase.ArrayToString(casinoProducts) + ",";
		}

		/// <summary>
		/// Consumes p from the front and leaves the unread rest in p. It returns false at the first
		/// list that fails to parse, by which point the earlier lists have already been
		/// overwritten.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field as it was.
			if (p == string.Empty)
			{
				return true;
			}
			// A leading brace marks the base part, which the base parser reads after the brace is
			// removed. Without a brace, the base part is skipped and the lists are read at once.
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				// The search starts where the base parser stopped, and everything up to and
				// including the first "}," found is dropped. For example, if the base parser
				// consumes nothing from "},...", the "}," is cut and the lists follow.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Lists are read in the same order DefaultToString wrote them.
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out pointProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out charmProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out pvpProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out randomProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out moneyProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out pveProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out specialProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out recyclingProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out casinoProducts))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Asks for one shop's products with a single ProductType byte. The reply type
	/// M2C_GetShopProduct carries a byte of the same name ahead of its nine lists.
	/// </summary>
	public class C2M_GetShopProduct : ProtocolBase
	{
		/// <summary>
		/// Stored as a raw byte rather than as PRODUCT_YPE, so packing and parsing pass any byte
		/// value through.
		/// </summary>
		public byte ProductType;
		/// <summary>
		/// The ProductType values the main screen's shop buttons request, as MainTask dispatches
		/// the replies: 1 point shop, 2 charm shop, 3 PvP shop, 4 random shop, 6 PvE shop, 9 casino.
		/// </summary>
		public enum PRODUCT_YPE : byte
		{
			REQUIRE_TYPE_COMMON = 1,
			REQUIRE_TYPE_HERO_SOUL = 2,
			REQUIRE_TYPE_PVP = 3,
			REQUIRE_TYPE_DIAMOND = 4,
			REQUIRE_TYPE_PVE = 6,
			REQUIRE_TYPE_DEALER_MEDAL = 9,
		}

		public C2M_GetShopProduct()
		{
			ID = ProtocolID.C2M_GetShopProduct;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// After the base members, this single byte is the whole body.
			packer.Pack_byte(ProductType);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ProductType = Unpacker.Get_byte();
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
			// Written in hex with no prefix: ProductType 9 gives "9," and 10 gives "a,".
			return text + ProductType.ToString("x") + ",";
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
			// The one own field follows the base part, matching DefaultToString.
			if (!ProtocolBase.ParseByte(ref p, ref ProductType))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Holds the same nine product lists as A2M_RefreshShop, with a ProductType byte in front.
	/// Because of that byte, the two byte layouts are not interchangeable even though the lists
	/// match.
	/// </summary>
	public class M2C_GetShopProduct : ProtocolBase
	{
		public byte ProductType;

		public DB_SHOP_ITEM_DATA[] pointProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] charmProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] pvpProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] randomProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] moneyProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] pveProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] specialProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] recyclingProducts = new DB_SHOP_ITEM_DATA[0];

		public DB_SHOP_ITEM_DATA[] casinoProducts = new DB_SHOP_ITEM_DATA[0];

		public M2C_GetShopProduct()
		{
			ID = ProtocolID.M2C_GetShopProduct;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// ProductType is written before the lists, so a reader must take one byte before the
			// first array.
			packer.Pack_byte(ProductType);
			packer.PackArray(pointProducts);
			packer.PackArray(charmProducts);
			packer.PackArray(pvpProducts);
			packer.PackArray(randomProducts);
			packer.PackArray(moneyProducts);
			packer.PackArray(pveProducts);
			packer.PackArray(specialProducts);
			packer.PackArray(recyclingProducts);
			packer.PackArray(casinoProducts);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Reading the byte first keeps the reader aligned with PackMembers; skipping it would
			// shift every list that follows.
			ProductType = Unpacker.Get_byte();
			pointProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			charmProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			pvpProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			randomProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			moneyProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			pveProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			specialProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			recyclingProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
			casinoProducts = Unpacker.GetArray_ProtocolBase<DB_SHOP_ITEM_DATA>();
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
			// Prints the byte in hex, then the nine lists, each ending in a comma.
			text = text + ProductType.ToString("x") + ",";
			text = text + ProtocolBase.ArrayToString(pointProducts) + ",";
			text = text + ProtocolBase.ArrayToString(charmProducts) + ",";
			text = text + ProtocolBase.ArrayToString(pvpProducts) + ",";
			text = text + ProtocolBase.ArrayToString(randomProducts) + ",";
			text = text + ProtocolBase.ArrayToString(moneyProducts) + ",";
			text = text + ProtocolBase.ArrayToString(pveProducts) + ",";
			text = text + ProtocolBase.ArrayToString(specialProducts) + ",";
			text = text + ProtocolBase.ArrayToString(recyclingProducts) + ",";
			return text + ProtocolBase.ArrayToString(casinoProducts) + ",";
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
			// The byte is parsed before the lists, matching the text layout written above.
			if (!ProtocolBase.ParseByte(ref p, ref ProductType))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out pointProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out charmProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out pvpProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out randomProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out moneyProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out pveProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out specialProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out recyclingProducts))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_SHOP_ITEM_DATA>(ref p, out casinoProducts))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// A request with no fields of its own: packing writes only the optional ID and the base
	/// members. Its text form is just the braced base part.
	/// </summary>
	public class C2M_JPBillingCheckConnect : ProtocolBase
	{
		public C2M_JPBillingCheckConnect()
		{
			ID = ProtocolID.C2M_JPBillingCheckConnect;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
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
			return text;
		}

		/// <summary>
		/// Returns true right after the base part, since there are no fields of its own to read.
		/// </summary>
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
			return true;
		}
	}
	/// <summary>
	/// A reply with the same empty body as the request. Only the ID set in the constructor tells
	/// the two apart.
	/// </summary>
	public class M2C_JPBillingCheckConnect : ProtocolBase
	{
		public M2C_JPBillingCheckConnect()
		{
			ID = ProtocolID.M2C_JPBillingCheckConnect;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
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
			return true;
		}
	}
	/// <summary>
	/// Selects a PvP review by a 32-bit index.
	/// </summary>
	public class C2M_SelectPvPReview : ProtocolBase
	{
		public int index;

		public C2M_SelectPvPReview()
		{
			ID = ProtocolID.C2M_SelectPvPReview;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The index is packed as a signed 32-bit value, and Get_int32 reads it back in
			// UnpackMembers.
			packer.Pack_int32(index);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			index = Unpacker.Get_int32();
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
			// Prints the hex text of the int. A negative value prints as its two's-complement
			// bits, so -1 gives "ffffffff,".
			return text + index.ToString("x") + ",";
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
			if (!ProtocolBase.ParseInt(ref p, ref index))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// A reply that holds a result flag and one review record.
	/// </summary>
	public class M2C_SelectPvPReview : ProtocolBase
	{
		public bool result;

		/// <summary>
		/// Starts as a new record so that DefaultToString can call ToString on it before anything
		/// is unpacked.
		/// </summary>
		public PVP_REVIEW_DATA cPvPReviewData = new PVP_REVIEW_DATA();

		public M2C_SelectPvPReview()
		{
			ID = ProtocolID.M2C_SelectPvPReview;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_boolean(result);
			// The nested record is packed without its own ID. UnpackMembers also passes false, so
			// the two sides must change together.
			packer.PackProtocolBase(cPvPReviewData, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			result = Unpacker.Get_boolean();
			cPvPReviewData = Unpacker.GetProtocolBase<PVP_REVIEW_DATA>(false);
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
			// The flag is written as "0," for false or "1," for true.
			text += ((!result) ? "0," : "1,");
			// The nested record's text is wrapped in braces and followed by a comma.
			return text + "{" + cPvPReviewData.ToString() + "},";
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
			if (!ProtocolBase.ParseBool(ref p, ref result))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<PVP_REVIEW_DATA>(ref p, out cPvPReviewData))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Asks to explode a hero, named by a 64-bit UID, with a currency byte sent alongside.
	/// </summary>
	public class C2M_Explode : ProtocolBase
	{
		/// <summary>
		/// Default numbering starting at zero makes MONEY 0 and POINT 1.
		/// </summary>
		public enum CurrecyType : byte
		{
			MONEY,
			POINT
		}

		/// <summary>
		/// In declaration order, Success is 0, F_NOT_ENOUGH_MONEY is 1, F_NOT_ENOUGH_POINT is 2,
		/// F_NO_HERO is 3 and F_CANT_EXPLODE is 4.
		/// </summary>
		public enum ExpoideType : byte
		{
			Success,
			F_NOT_ENOUGH_MONEY,
			F_NOT_ENOUGH_POINT,
			F_NO_HERO,
			F_CANT_EXPLODE
		}

		public long lExplodeHeroUID;

		public byte cCurrecyType;

		public C2M_Explode()
		{
			ID = ProtocolID.C2M_Explode;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The UID goes first as eight bytes, then the currency byte, giving nine bytes after
			// the base members.
			packer.Pack_int64(lExplodeHeroUID);
			packer.Pack_byte(cCurrecyType);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lExplodeHeroUID = Unpacker.Get_int64();
			cCurrecyType = Unpacker.Get_byte();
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
			// Both fields print in hex, so UID 255 with currency byte 1 gives "ff,1,".
			text = text + lExplodeHeroUID.ToString("x") + ",";
			return text + cCurrecyType.ToString("x") + ",";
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
			if (!ProtocolBase.ParseLong(ref p, ref lExplodeHeroUID))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref cCurrecyType))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// The explode reply: a type byte, the hero record, account resource and point data, an updated
	/// item list, a list of item IDs and a text comment.
	/// </summary>
	public class M2C_Explode : ProtocolBase
	{
		public byte cType;

		/// <summary>
		/// This field and the next two nested objects start non-null, so DefaultToString can print
		/// them on a fresh instance.
		/// </summary>
		public DB_HERO_DATA HeroDBdata = new DB_HERO_DATA();

		public M2C_AccResData accResData = new M2C_AccResData();

		public M2C_PointsData pointsData = new M2C_PointsData();

		public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];

		public uint[] GetItemIDs = new uint[0];

		public string pComment = string.Empty;

		public M2C_Explode()
		{
			ID = ProtocolID.M2C_Explode;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The order here fixes the byte layout: a byte, three nested records without IDs, an
			// item record list, a uint list and a string. UnpackMembers reads them back in the
			// same order.
			packer.Pack_byte(cType);
			packer.PackProtocolBase(HeroDBdata, false);
			packer.PackProtocolBase(accResData, false);
			packer.PackProtocolBase(pointsData, false);
			packer.PackArray(UpdateItem);
			packer.PackArray(GetItemIDs);
			packer.Pack_string(pComment);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cType = Unpacker.Get_byte();
			HeroDBdata = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
			accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
			pointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
			UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			// The IDs are read as plain unsigned 32-bit values, not records, matching how the
			// uint[] field was packed.
			GetItemIDs = Unpacker.GetArray_uint32();
			pComment = Unpacker.Get_string();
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
			text = text + cType.ToString("x") + ",";
			text = text + "{" + HeroDBdata.ToString() + "},";
			text = text + "{" + accResData.ToString() + "},";
			text = text + "{" + pointsData.ToString() + "},";
			text = text + ProtocolBase.ArrayToString(UpdateItem) + ",";
			text = text + ProtocolBase.ArrayToString(GetItemIDs) + ",";
			// The comment is printed as it stands, with no braces or escaping, followed by a
			// comma.
			return text + pComment + ",";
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
			if (!ProtocolBase.ParseByte(ref p, ref cType))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out HeroDBdata))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out accResData))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<M2C_PointsData>(ref p, out pointsData))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out UpdateItem))
			{
				return false;
			}
			// This non-generic call gets its element type from the uint[] out parameter.
			if (!ProtocolBase.ParseArray(ref p, out GetItemIDs))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref pComment))
			{
				return false;
			}
			return true;
		}
	}
	/// <summary>
	/// Carries a 64-bit login_id and a list of PvP review records.
	/// </summary>
	public class M2A_GetPvPReview : ProtocolBase
	{
		public long login_id;

		public PVP_REVIEW_DATA[] cPvPReviewDatas = new PVP_REVIEW_DATA[0];

		public M2A_GetPvPReview()
		{
			ID = ProtocolID.M2A_GetPvPReview;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)ID);
			}
			PackMembers(ref binaryPacker);
			Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// login_id goes first as eight bytes, then the review array.
			packer.Pack_int64(login_id);
			packer.PackArray(cPvPReviewDatas);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			UnpackMembers(ref binaryUnpacker);
			UnpackedIndex = binaryUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			cPvPReviewDatas = Unpacker.GetArray_ProtocolBase<PVP_REVIEW_DATA>();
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
			// login_id prints in hex, so 4096 gives "1000,".
			text = text + login_id.ToString("x") + ",";
			return text + ProtocolBase.ArrayToString(cPvPReviewDatas) + ",";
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
			// Same order as DefaultToString: the id first, then the list.
			if (!ProtocolBase.ParseLong(ref p, ref login_id))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<PVP_REVIEW_DATA>(ref p, out cPvPReviewDatas))
			{
				return false;
			}
			return true;
		}
	}
}
