/*
 * Defines the network messages for listing and claiming gift boxes and for draw-card schedules,
 * gift tiers and log requests, each derived from ProtocolBase and tagged with its own ProtocolID
 * in the constructor. All classes share one binary path: DefaultPack builds a fresh BinaryPacker,
 * writes the ID as an unsigned 32-bit value when asked, and then calls PackMembers, which writes
 * the base members and then the class's own fields in a fixed order. DefaultUnpack and
 * UnpackMembers read back in exactly that order. A parallel text form also exists: DefaultToString
 * writes the base text in braces, followed by each field in hex with a trailing comma, and
 * DefaultParse consumes the same layout from a ref string. Composite messages nest other classes
 * here, such as schedule records inside the schedule refresh and gift tiers inside gift records.
 */
using System;
using Ionic.Zlib;
using System.Security.Cryptography;
using Newtonsoft.Json;
using TELRELIN;
using TELRELIN.Network.Protocols;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Request that carries a page number and a first-request flag; nPage always precedes bFirst in
	/// both the binary and the text forms.
	/// </summary>
	public class C2M_LoadGiftBoxList : ProtocolBase
	{
		public C2M_LoadGiftBoxList()
		{
			// Setting the ID here is what lets DefaultPack(true) write the correct tag without the
			// caller assigning it.
			this.ID = ProtocolID.C2M_LoadGiftBoxList;
		}

		/// <summary>
		/// A new packer is created on every call, so Data is replaced rather than appended to. The
		/// receiver must pass the same flag to DefaultUnpack as packID was here, or every following
		/// field is read four bytes out of place.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			// PackMembers is virtual, so a subclass override is used here and the base members are
			// written first through the base call.
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members are written first, so this class's fields always follow whatever
			// ProtocolBase puts on the wire.
			base.PackMembers(ref packer);
			packer.Pack_int32(this.nPage);
			packer.Pack_boolean(this.bFirst);
		}

		/// <summary>
		/// Mirrors DefaultPack: it reads the optional leading ID, then the members in packing
		/// order.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker binaryUnpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)binaryUnpacker.GetU32();
			}
			this.UnpackMembers(ref binaryUnpacker);
			// Stores the reader position reached after the last member, which shows how far into
			// UnpackData this message extended.
			this.UnpackedIndex = binaryUnpacker.Index;
		}

		/// <summary>
		/// The read order must match PackMembers field for field, because the stream carries no
		/// field names.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.nPage = Unpacker.Get_int32();
			this.bFirst = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			// An empty base text still yields "{},", so a parser that sees '{' can always find the
			// closing "},". For example, nPage 26 and bFirst true with an empty base give
			// "{},1a,1,".
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			text = text + this.nPage.ToString("x") + ",";
			// The bool is written as the digit 0 or 1 rather than as true or false.
			return text + ((!this.bFirst) ? "0," : "1,");
		}

		/// <summary>
		/// Consumes fields from the front of p in the order DefaultToString writes them, and leaves
		/// any remaining text in p for the caller.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			// Empty input counts as success and leaves every field at its current value.
			if (p == string.Empty)
			{
				return true;
			}
			// The base block is optional. Only a leading '{' causes the base fields to be parsed.
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				// Skips past the first "}," after the base parse. If none is found, p stays where
				// the base parser left it.
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// Each helper removes what it reads from p. On the first failure the method returns
			// false, and fields parsed before that point keep their new values.
			if (!ProtocolBase.ParseInt(ref p, ref this.nPage))
			{
				return false;
			}
			if (!ProtocolBase.ParseBool(ref p, ref this.bFirst))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Page index sent with the request, written as a signed 32-bit value.
		/// </summary>
		public int nPage;

		/// <summary>
		/// Flag written as a single boolean after nPage.
		/// </summary>
		public bool bFirst;
	}

	/// <summary>
	/// Response to the gift box list request: a total count followed by one page of DB_GIFTBOX_DATA
	/// records.
	/// </summary>
	public class M2C_LoadGiftBoxList : ProtocolBase
	{
		public M2C_LoadGiftBoxList()
		{
			this.ID = ProtocolID.M2C_LoadGiftBoxList;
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
			packer.Pack_int32(this.iTotalCount);
			// PackArray writes the array in the packer's own array layout, and
			// GetArray_ProtocolBase reads that layout back in UnpackMembers.
			packer.PackArray(this.cGiftBoxDatas);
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
			this.iTotalCount = Unpacker.Get_int32();
			// The array read here replaces the field, so the default empty array is discarded
			// whenever a message is unpacked.
			this.cGiftBoxDatas = Unpacker.GetArray_ProtocolBase<DB_GIFTBOX_DATA>();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			text = text + this.iTotalCount.ToString("x") + ",";
			// The array text comes from ArrayToString and is parsed back by ParseArray in
			// DefaultParse.
			return text + ProtocolBase.ArrayToString(this.cGiftBoxDatas) + ",";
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
			if (!ProtocolBase.ParseInt(ref p, ref this.iTotalCount))
			{
				return false;
			}
			// ParseArray assigns through out, so the field is overwritten even when parsing fails
			// partway.
			if (!ProtocolBase.ParseArray<DB_GIFTBOX_DATA>(ref p, out this.cGiftBoxDatas))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Packed independently of the array, so its value need not equal cGiftBoxDatas.Length.
		/// </summary>
		public int iTotalCount;

		/// <summary>
		/// A newly built message starts with an empty array rather than null.
		/// </summary>
		public DB_GIFTBOX_DATA[] cGiftBoxDatas = new DB_GIFTBOX_DATA[0];
	}

	/// <summary>
	/// Request that names one gift box by its 64-bit lID together with a page number.
	/// </summary>
	public class C2M_GetGiftBox : ProtocolBase
	{
		public C2M_GetGiftBox()
		{
			this.ID = ProtocolID.C2M_GetGiftBox;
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
			packer.Pack_int32(this.nPage);
			// lID is written as a signed 64-bit value after the 32-bit nPage.
			packer.Pack_int64(this.lID);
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
			this.nPage = Unpacker.Get_int32();
			this.lID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			text = text + this.nPage.ToString("x") + ",";
			// Long values are also written in hex. For example, lID 255 is written as "ff,".
			return text + this.lID.ToString("x") + ",";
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
			if (!ProtocolBase.ParseInt(ref p, ref this.nPage))
			{
				return false;
			}
			// ParseLong reads the 64-bit field back from the same hex text.
			if (!ProtocolBase.ParseLong(ref p, ref this.lID))
			{
				return false;
			}
			return true;
		}

		public int nPage;

		public long lID;
	}

	/// <summary>
	/// Response to a gift box claim, carrying updated items, account resources, heroes, points, the
	/// refreshed gift box list and a result byte. The wire order is set by PackMembers, not by the
	/// order in which the fields are declared.
	/// </summary>
	public class M2C_GetGiftBox : ProtocolBase
	{
		public M2C_GetGiftBox()
		{
			this.ID = ProtocolID.M2C_GetGiftBox;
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
			packer.PackArray(this.aUpdateItem);
			// Nested messages are packed with false, so no inner ID is written. GetProtocolBase is
			// called with false in UnpackMembers to match.
			packer.PackProtocolBase(this.aAccResData, false);
			packer.PackArray(this.aUpdateHeroDatas);
			packer.PackProtocolBase(this.aPointsData, false);
			packer.PackArray(this.cGiftBoxDatas);
			// bResult is written last even though it is declared first among the fields.
			packer.Pack_byte(this.bResult);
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
			this.aUpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			this.aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
			this.aUpdateHeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			this.aPointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
			this.cGiftBoxDatas = Unpacker.GetArray_ProtocolBase<DB_GIFTBOX_DATA>();
			this.bResult = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			text = text + ProtocolBase.ArrayToString(this.aUpdateItem) + ",";
			// A nested message's text is wrapped in its own braces through ToString, unlike the
			// arrays, which use ArrayToString.
			text = text + "{" + this.aAccResData.ToString() + "},";
			text = text + ProtocolBase.ArrayToString(this.aUpdateHeroDatas) + ",";
			text = text + "{" + this.aPointsData.ToString() + "},";
			text = text + ProtocolBase.ArrayToString(this.cGiftBoxDatas) + ",";
			return text + this.bResult.ToString("x") + ",";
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
			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out this.aUpdateItem))
			{
				return false;
			}
			// ParseProtocol replaces the nested instance through out, matching the brace-wrapped
			// form written by DefaultToString.
			if (!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out this.aAccResData))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out this.aUpdateHeroDatas))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<M2C_PointsData>(ref p, out this.aPointsData))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_GIFTBOX_DATA>(ref p, out this.cGiftBoxDatas))
			{
				return false;
			}
			// The result byte is read last, in the same position it has in the binary form.
			if (!ProtocolBase.ParseByte(ref p, ref this.bResult))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Single-byte result code that sits after all the data blocks on the wire.
		/// </summary>
		public byte bResult;

		public DB_ITEM_DATA[] aUpdateItem = new DB_ITEM_DATA[0];

		/// <summary>
		/// Nested messages start as fresh instances, so DefaultToString and PackMembers have an
		/// object to work on in a new message.
		/// </summary>
		public M2C_AccResData aAccResData = new M2C_AccResData();

		public DB_HERO_DATA[] aUpdateHeroDatas = new DB_HERO_DATA[0];

		public M2C_PointsData aPointsData = new M2C_PointsData();

		public DB_GIFTBOX_DATA[] cGiftBoxDatas = new DB_GIFTBOX_DATA[0];
	}

	/// <summary>
	/// Schedule record for one card-draw event with sixteen fields of its own. It is packed as
	/// 64-bit values, bytes, 32-bit values and two strings, and IsOpen decides from it whether the
	/// event is available now.
	/// </summary>
	public class DB_DRAWCARDSCHEDULE_DATA : ProtocolBase
	{
		public DB_DRAWCARDSCHEDULE_DATA()
		{
			this.ID = ProtocolID.DB_DRAWCARDSCHEDULE_DATA;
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
			// id is 64-bit here, while DB_DRAWCARDGIFT_DATA declares its id as a 32-bit int.
			packer.Pack_int64(this.id);
			packer.Pack_byte(this.drawType);
			packer.Pack_int64(this.lStartTime);
			packer.Pack_int64(this.lEndTime);
			// Strings use Pack_string, and Get_string reads them back at the same position.
			packer.Pack_string(this.title);
			packer.Pack_int32(this.titlePicId);
			packer.Pack_int32(this.bannerPicId);
			packer.Pack_byte(this.currency);
			packer.Pack_int32(this.onedrawPrice);
			packer.Pack_int32(this.tendrawPrice);
			packer.Pack_int32(this.onedrawLimit);
			packer.Pack_int32(this.tendrawLimit);
			packer.Pack_string(this.tendrawText);
			packer.Pack_int32(this.tendrawPicId);
			packer.Pack_byte(this.oddsTeam);
			packer.Pack_int32(this.important);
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

		/// <summary>
		/// Sixteen reads in the same order as PackMembers. Inserting or moving a field means
		/// changing both methods together.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.id = Unpacker.Get_int64();
			this.drawType = Unpacker.Get_byte();
			this.lStartTime = Unpacker.Get_int64();
			this.lEndTime = Unpacker.Get_int64();
			this.title = Unpacker.Get_string();
			this.titlePicId = Unpacker.Get_int32();
			this.bannerPicId = Unpacker.Get_int32();
			this.currency = Unpacker.Get_byte();
			this.onedrawPrice = Unpacker.Get_int32();
			this.tendrawPrice = Unpacker.Get_int32();
			this.onedrawLimit = Unpacker.Get_int32();
			this.tendrawLimit = Unpacker.Get_int32();
			this.tendrawText = Unpacker.Get_string();
			this.tendrawPicId = Unpacker.Get_int32();
			this.oddsTeam = Unpacker.Get_byte();
			this.important = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			text = text + this.id.ToString("x") + ",";
			text = text + this.drawType.ToString("x") + ",";
			text = text + this.lStartTime.ToString("x") + ",";
			text = text + this.lEndTime.ToString("x") + ",";
			// Strings are appended as they are, not in hex, and ParseString reads them back in
			// DefaultParse.
			text = text + this.title + ",";
			text = text + this.titlePicId.ToString("x") + ",";
			text = text + this.bannerPicId.ToString("x") + ",";
			text = text + this.currency.ToString("x") + ",";
			text = text + this.onedrawPrice.ToString("x") + ",";
			text = text + this.tendrawPrice.ToString("x") + ",";
			text = text + this.onedrawLimit.ToString("x") + ",";
			text = text + this.tendrawLimit.ToString("x") + ",";
			text = text + this.tendrawText + ",";
			text = text + this.tendrawPicId.ToString("x") + ",";
			text = text + this.oddsTeam.ToString("x") + ",";
			return text + this.important.ToString("x") + ",";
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
			if (!ProtocolBase.ParseLong(ref p, ref this.id))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.drawType))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lStartTime))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lEndTime))
			{
				return false;
			}
			// ParseString is the only helper here that reads unencoded text, so the string fields
			// rely on its handling of the comma that follows.
			if (!ProtocolBase.ParseString(ref p, ref this.title))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.titlePicId))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.bannerPicId))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.currency))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.onedrawPrice))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.tendrawPrice))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.onedrawLimit))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.tendrawLimit))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref this.tendrawText))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.tendrawPicId))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.oddsTeam))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.important))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true for draw types 0, 1 and 2 whatever the times. Any other type is open only
		/// while the current local time in ticks lies in the half-open range from lStartTime up to,
		/// but not including, lEndTime.
		/// </summary>
		public bool IsOpen()
		{
			// DateTime.Now is read twice, once for each bound. For example, with lStartTime 100
			// and lEndTime 200, a reading of 150 counts as open, but 200 does not, because the end
			// is exclusive.
			return this.drawType == 0 || this.drawType == 1 || this.drawType == 2 || (DateTime.Now.Ticks >= this.lStartTime && DateTime.Now.Ticks < this.lEndTime);
		}

		public long id;

		public byte drawType;

		/// <summary>
		/// Compared with DateTime.Now.Ticks in IsOpen, so it is read as a tick count of local time.
		/// </summary>
		public long lStartTime;

		/// <summary>
		/// Exclusive end of the open window, on the same tick scale as lStartTime.
		/// </summary>
		public long lEndTime;

		/// <summary>
		/// String fields start empty, so a new record never carries null text.
		/// </summary>
		public string title = string.Empty;

		public int titlePicId;

		public int bannerPicId;

		public byte currency;

		public int onedrawPrice;

		public int tendrawPrice;

		public int onedrawLimit;

		public int tendrawLimit;

		public string tendrawText = string.Empty;

		public int tendrawPicId;

		public byte oddsTeam;

		public int important;
	}

	/// <summary>
	/// Gift record for a draw type and time window, holding a list of DB_DRAWCARDGIFTTIMES_DATA
	/// tiers. Its id is a 32-bit int.
	/// </summary>
	public class DB_DRAWCARDGIFT_DATA : ProtocolBase
	{
		public DB_DRAWCARDGIFT_DATA()
		{
			this.ID = ProtocolID.DB_DRAWCARDGIFT_DATA;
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
			packer.Pack_int32(this.id);
			packer.Pack_byte(this.drawType);
			packer.Pack_int64(this.lStartTime);
			packer.Pack_int64(this.lEndTime);
			// The tier array is written after the two time values and read back with
			// GetArray_ProtocolBase in the same position.
			packer.PackArray(this.giftDatas);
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
			this.id = Unpacker.Get_int32();
			this.drawType = Unpacker.Get_byte();
			this.lStartTime = Unpacker.Get_int64();
			this.lEndTime = Unpacker.Get_int64();
			this.giftDatas = Unpacker.GetArray_ProtocolBase<DB_DRAWCARDGIFTTIMES_DATA>();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			text = text + this.id.ToString("x") + ",";
			text = text + this.drawType.ToString("x") + ",";
			text = text + this.lStartTime.ToString("x") + ",";
			text = text + this.lEndTime.ToString("x") + ",";
			return text + ProtocolBase.ArrayToString(this.giftDatas) + ",";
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
			// ParseInt is used here because id is an int in this class, unlike the long id in
			// DB_DRAWCARDSCHEDULE_DATA.
			if (!ProtocolBase.ParseInt(ref p, ref this.id))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.drawType))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lStartTime))
			{
				return false;
			}
			if (!ProtocolBase.ParseLong(ref p, ref this.lEndTime))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_DRAWCARDGIFTTIMES_DATA>(ref p, out this.giftDatas))
			{
				return false;
			}
			return true;
		}

		public int id;

		public byte drawType;

		public long lStartTime;

		public long lEndTime;

		/// <summary>
		/// Starts as an empty array, so a record with no tiers still packs and prints.
		/// </summary>
		public DB_DRAWCARDGIFTTIMES_DATA[] giftDatas = new DB_DRAWCARDGIFTTIMES_DATA[0];
	}

	/// <summary>
	/// Pairs a times value with a giftID. It is nested inside DB_DRAWCARDGIFT_DATA and can also be
	/// built directly from its two values.
	/// </summary>
	public class DB_DRAWCARDGIFTTIMES_DATA : ProtocolBase
	{
		public DB_DRAWCARDGIFTTIMES_DATA()
		{
			this.ID = ProtocolID.DB_DRAWCARDGIFTTIMES_DATA;
		}

		/// <summary>
		/// This constructor sets ID to ProtocolID.DB_DRAWCARDGIFTTIMES_DATA through the default one.
		/// </summary>
		public DB_DRAWCARDGIFTTIMES_DATA(int t_times, uint t_giftID) : this()
		{
			this.times = t_times;
			this.giftID = t_giftID;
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
			packer.Pack_int32(this.times);
			// giftID is unsigned and is packed with Pack_uint32, so values above int.MaxValue
			// round-trip unchanged.
			packer.Pack_uint32(this.giftID);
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
			this.times = Unpacker.Get_int32();
			this.giftID = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			text = text + this.times.ToString("x") + ",";
			// The unsigned value is printed in hex like the other numbers, and ParseUInt reads it
			// back in DefaultParse.
			return text + this.giftID.ToString("x") + ",";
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
			if (!ProtocolBase.ParseInt(ref p, ref this.times))
			{
				return false;
			}
			if (!ProtocolBase.ParseUInt(ref p, ref this.giftID))
			{
				return false;
			}
			return true;
		}

		public int times;

		public uint giftID;
	}

	/// <summary>
	/// Carries a full array of schedule records. Only the array itself appears after the base
	/// members.
	/// </summary>
	public class A2M_RefreshDrawcardSchedule : ProtocolBase
	{
		public A2M_RefreshDrawcardSchedule()
		{
			this.ID = ProtocolID.A2M_RefreshDrawcardSchedule;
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
			// Each element is packed by PackArray in the nested form that
			// GetArray_ProtocolBase<DB_DRAWCARDSCHEDULE_DATA> expects.
			packer.PackArray(this.drawcardSchedules);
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
			this.drawcardSchedules = Unpacker.GetArray_ProtocolBase<DB_DRAWCARDSCHEDULE_DATA>();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			return text + ProtocolBase.ArrayToString(this.drawcardSchedules) + ",";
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
			if (!ProtocolBase.ParseArray<DB_DRAWCARDSCHEDULE_DATA>(ref p, out this.drawcardSchedules))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Replaced as a whole on unpack or parse. It is never merged into an existing array.
		/// </summary>
		public DB_DRAWCARDSCHEDULE_DATA[] drawcardSchedules = new DB_DRAWCARDSCHEDULE_DATA[0];
	}

	/// <summary>
	/// Carries a full array of DB_DRAWCARDGIFT_DATA records, each with its own nested tier array.
	/// </summary>
	public class A2M_RefreshDrawcardGift : ProtocolBase
	{
		public A2M_RefreshDrawcardGift()
		{
			this.ID = ProtocolID.A2M_RefreshDrawcardGift;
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
			// The nesting goes two levels deep: gift records, and inside each of them tier
			// records, all written through PackArray.
			packer.PackArray(this.drawcardGifts);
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
			this.drawcardGifts = Unpacker.GetArray_ProtocolBase<DB_DRAWCARDGIFT_DATA>();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			return text + ProtocolBase.ArrayToString(this.drawcardGifts) + ",";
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
			if (!ProtocolBase.ParseArray<DB_DRAWCARDGIFT_DATA>(ref p, out this.drawcardGifts))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A new message holds an empty array of gift records.
		/// </summary>
		public DB_DRAWCARDGIFT_DATA[] drawcardGifts = new DB_DRAWCARDGIFT_DATA[0];
	}

	/// <summary>
	/// Request with no fields of its own. Its binary form is only the optional ID and the base
	/// members.
	/// </summary>
	public class C2M_GetDrawcardSchedule : ProtocolBase
	{
		public C2M_GetDrawcardSchedule()
		{
			this.ID = ProtocolID.C2M_GetDrawcardSchedule;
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
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			// With no own fields, the text form is just the base block in braces.
			return (text == string.Empty) ? "{}," : ("{" + text + "},");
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
			// After the base block, nothing more is consumed, so any text that follows stays in p.
			return true;
		}
	}

	/// <summary>
	/// Response listing draw-card entries as DRAWCARD_DATA_EX records.
	/// </summary>
	public class M2C_GetDrawcardSchedule : ProtocolBase
	{
		public M2C_GetDrawcardSchedule()
		{
			this.ID = ProtocolID.M2C_GetDrawcardSchedule;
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
			packer.PackArray(this.drawcardDatas);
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
			// Reads the DRAWCARD_DATA_EX array written by PackMembers, replacing the default empty
			// array.
			this.drawcardDatas = Unpacker.GetArray_ProtocolBase<DRAWCARD_DATA_EX>();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			return text + ProtocolBase.ArrayToString(this.drawcardDatas) + ",";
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
			if (!ProtocolBase.ParseArray<DRAWCARD_DATA_EX>(ref p, out this.drawcardDatas))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Empty by default, so a response with no entries still serializes.
		/// </summary>
		public DRAWCARD_DATA_EX[] drawcardDatas = new DRAWCARD_DATA_EX[0];
	}

	/// <summary>
	/// Message carrying a single 64-bit lLoginID after the base members.
	/// </summary>
	public class M2A_GetDrawCardLogNew : ProtocolBase
	{
		public M2A_GetDrawCardLogNew()
		{
			this.ID = ProtocolID.M2A_GetDrawCardLogNew;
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
			packer.Pack_int64(this.lLoginID);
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
			this.lLoginID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			text = ((text == string.Empty) ? "{}," : ("{" + text + "},"));
			// The login ID is printed in hex. For example, 4096 is written as "1000,".
			return text + this.lLoginID.ToString("x") + ",";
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
			if (!ProtocolBase.ParseLong(ref p, ref this.lLoginID))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The only field of its own, written and read as a signed 64-bit value.
		/// </summary>
		public long lLoginID;
	}
}
