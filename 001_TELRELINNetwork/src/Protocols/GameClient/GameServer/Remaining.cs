/*
 * Message classes for boss reports, boss-fight rewards, sale-point lists, challenge-boss data and
 * friend help, each deriving from ProtocolBase and converting itself between fields, a binary
 * buffer and a comma-separated text form. For binary, DefaultPack may write the protocol ID as an
 * unsigned 32-bit value, then PackMembers writes the base members followed by this class's fields,
 * and the buffer is stored in Data. DefaultUnpack mirrors that and records the reader's position
 * in UnpackedIndex. DefaultToString and DefaultParse do the same for text, wrapping the base text
 * in braces and writing numbers as lowercase hex. Within each class the pack, unpack, text and
 * parse orders must stay the same, and that order often differs from the order in which fields are
 * declared.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer {

	#region A2M_GetBossReport

	/// <summary>
	/// Carries a list of boss report records plus a login identifier; on the wire and in text the
	/// array comes first and login_ID second, the reverse of the declaration order.
	/// </summary>
	public class A2M_GetBossReport : ProtocolBase {
		public long login_ID;
		/// <summary>
		/// Starts as an empty array rather than null, so a freshly constructed message already has
		/// an array to pack or print.
		/// </summary>
		public DB_BOSSREPORT_DATA[] BossReport = new DB_BOSSREPORT_DATA[0];

		/// <summary>
		/// The ID set here is what DefaultPack writes when packID is true; every class in this file
		/// sets its own ID the same way in its constructor.
		/// </summary>
		public A2M_GetBossReport() {
			ID = ProtocolID.A2M_GetBossReport;
		}

		/// <summary>
		/// A new packer is built on each call, so packing again replaces Data instead of appending
		/// to it; the ID is written only when packID is true, and DefaultUnpack must be called with
		/// the matching unpackID flag or every later field is read from the wrong offset.
		/// </summary>
		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			// Base members go first and UnpackMembers reads them first too, so a new field must be
			// added at the same position in both methods.
			base.PackMembers(ref packer);
			packer.PackArray(BossReport);
			packer.Pack_int64(login_ID);
		}

		/// <summary>
		/// Mirrors DefaultPack: reads the optional ID, then the members in pack order.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			// Records the unpacker's position after the last field was read, so a caller can tell
			// how much of UnpackData this message used.
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			// The array is replaced by whatever GetArray_ProtocolBase returns, so an array
			// assigned before unpacking is discarded, not filled in place.
			BossReport = Unpacker.GetArray_ProtocolBase<DB_BOSSREPORT_DATA>();
			login_ID = Unpacker.Get_int64();
		}


		/// <summary>
		/// Produces comma-terminated fields: the base text in braces, then the array's text, then
		/// login_ID in lowercase hex. With empty base text and login_ID 255 the result starts with
		/// "{}," and ends with "ff,"; a login_ID of -1 prints as sixteen f digits, because
		/// long.ToString("x") shows the two's-complement bits.
		/// </summary>
		public override string DefaultToString() {
			string s = base.DefaultToString();
			// An empty base string still produces the "{}" group, so text produced here always
			// starts with a brace.
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			s = s + ArrayToString(BossReport) + ",";
			s = s + login_ID.ToString("x") + ",";
			return s;
		}

		/// <summary>
		/// Consumes fields from the front of p in the order DefaultToString wrote them and leaves
		/// the remainder in p, which lets a caller parse further text from the same string. Empty
		/// input returns true and leaves every field unchanged.
		/// </summary>
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			// Text that does not start with a brace skips the base step and is parsed as this
			// class's own fields only.
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				// Skips past the first "}," left after the base parse. For input "{},ff," where
				// the base consumes nothing, p becomes "},ff,", the marker is found at index 0 and
				// p becomes "ff,". If no marker is found, p stays as the base parse left it.
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			// BossReport is an out argument, so ParseArray reassigns it even when this returns
			// false.
			if(!ParseArray<DB_BOSSREPORT_DATA>(ref p, out BossReport)) {
				return false;
			}
			// Returning false at the first failing field leaves earlier fields already
			// overwritten; nothing is rolled back.
			if(!ParseLong(ref p, ref login_ID)) {
				return false;
			}
			return true;
		}
	}
	#endregion

	#region DB_BOSSREPORT_DATA
	/// <summary>
	/// One boss report record; it is the element type of A2M_GetBossReport's array as well as a
	/// message of its own. Its wire order is the two longs, the two strings, the three ints and
	/// then the byte, which is not the declaration order.
	/// </summary>
	public class DB_BOSSREPORT_DATA : ProtocolBase {
		public long lAID;
		public long lCreateTime;
		public int iBossLv;
		public int iBossID;
		public int iGetPoint;
		public byte bIsWin;
		/// <summary>
		/// Both strings start empty rather than null, so a new record can be packed and printed
		/// without setting them.
		/// </summary>
		public string pInjureData = string.Empty;
		public string pDiscoverPlayer = string.Empty;

		public DB_BOSSREPORT_DATA() {
			ID = ProtocolID.DB_BOSSREPORT_DATA;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		/// <summary>
		/// The strings sit between the 64-bit and 32-bit fields; UnpackMembers, DefaultToString and
		/// DefaultParse all use this same order, so moving a field means changing all four.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_int64(lAID);
			packer.Pack_int64(lCreateTime);
			packer.Pack_string(pInjureData);
			packer.Pack_string(pDiscoverPlayer);
			packer.Pack_int32(iBossLv);
			packer.Pack_int32(iBossID);
			packer.Pack_int32(iGetPoint);
			packer.Pack_byte(bIsWin);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			lAID = Unpacker.Get_int64();
			lCreateTime = Unpacker.Get_int64();
			pInjureData = Unpacker.Get_string();
			pDiscoverPlayer = Unpacker.Get_string();
			iBossLv = Unpacker.Get_int32();
			iBossID = Unpacker.Get_int32();
			iGetPoint = Unpacker.Get_int32();
			// bIsWin is a full byte; nothing here limits it to 0 or 1, so any value from 0 to 255
			// is carried through.
			bIsWin = Unpacker.Get_byte();
		}

		/// <summary>
		/// Strings are appended as they are, while numbers are hex: lAID 16, iBossLv 3 and bIsWin 1
		/// print as "10,", "3," and "1,".
		/// </summary>
		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			s = s + lAID.ToString("x") + ",";
			s = s + lCreateTime.ToString("x") + ",";
			s = s + pInjureData + ",";
			s = s + pDiscoverPlayer + ",";
			s = s + iBossLv.ToString("x") + ",";
			s = s + iBossID.ToString("x") + ",";
			s = s + iGetPoint.ToString("x") + ",";
			s = s + bIsWin.ToString("x") + ",";
			return s;
		}

		/// <summary>
		/// Reads the fields in the same order as PackMembers and DefaultToString: both longs, both
		/// strings, the three ints, then the byte.
		/// </summary>
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			if(!ParseLong(ref p, ref lAID)) {
				return false;
			}
			if(!ParseLong(ref p, ref lCreateTime)) {
				return false;
			}
			if(!ParseString(ref p, ref pInjureData)) {
				return false;
			}
			if(!ParseString(ref p, ref pDiscoverPlayer)) {
				return false;
			}
			// ToString("x") wrote these ints in hex, so an iBossLv of -1 reaches ParseInt as
			// ffffffff.
			if(!ParseInt(ref p, ref iBossLv)) {
				return false;
			}
			if(!ParseInt(ref p, ref iBossID)) {
				return false;
			}
			if(!ParseInt(ref p, ref iGetPoint)) {
				return false;
			}
			if(!ParseByte(ref p, ref bIsWin)) {
				return false;
			}
			return true;
		}
	}
	#endregion

	#region C2M_GetBossFightAccItem
	/// <summary>
	/// Request carrying a single unsigned item identifier, packed as one 32-bit value after the
	/// base members.
	/// </summary>
	public class C2M_GetBossFightAccItem : ProtocolBase {
		public uint ItemID;

		public C2M_GetBossFightAccItem() {
			ID = ProtocolID.C2M_GetBossFightAccItem;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_uint32(ItemID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			ItemID = Unpacker.Get_uint32();
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			// ItemID 255 gives "ff,", so with empty base text the whole string is "{},ff,".
			s = s + ItemID.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			if(!ParseUInt(ref p, ref ItemID)) {
				return false;
			}
			return true;
		}
	}
	#endregion

	#region M2C_GetBossFightAccItem
	/// <summary>
	/// Reply carrying a result byte, a nested boss-fight record, an item array and the item
	/// identifier, in that order on the wire and in text.
	/// </summary>
	public class M2C_GetBossFightAccItem : ProtocolBase {
		/// <summary>
		/// Members take the values 0 through 4 in declaration order, so SUCCESS is 0 and ISGET is
		/// 4; reordering them changes those numbers.
		/// </summary>
		public enum RESULT {
			SUCCESS,
			ACTIVITY_CLOSE,
			DATA_ERROR,
			NOPOINT,
			ISGET,
		}

		public byte cResult;
		public uint itemID;
		/// <summary>
		/// Starts as a new instance, but UnpackMembers and DefaultParse replace the reference
		/// instead of filling this object.
		/// </summary>
		public DB_BOSSFIGHT_DATA DBBossData = new DB_BOSSFIGHT_DATA();
		public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];

		public M2C_GetBossFightAccItem() {
			ID = ProtocolID.M2C_GetBossFightAccItem;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_byte(cResult);
			// The false flag here must match the false passed to GetProtocolBase in UnpackMembers;
			// keep the two equal, or the nested record and every field after it are read
			// differently from how they were written.
			packer.PackProtocolBase(DBBossData, false);
			packer.PackArray(aAllItems);
			packer.Pack_uint32(itemID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			cResult = Unpacker.Get_byte();
			DBBossData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
			aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			itemID = Unpacker.Get_uint32();
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			s = s + cResult.ToString("x") + ",";
			// The nested record is printed with its own ToString and wrapped in an extra pair of
			// braces; DefaultParse hands that part to ParseProtocol. Numbers around it stay hex,
			// so a cResult of 3 prints as "3,".
			s = s + "{" + DBBossData.ToString() + "}" + ",";
			s = s + ArrayToString(aAllItems) + ",";
			s = s + itemID.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			if(!ParseByte(ref p, ref cResult)) {
				return false;
			}
			// out replaces DBBossData with whatever ParseProtocol produces, even when it returns
			// false.
			if(!ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out DBBossData)) {
				return false;
			}
			if(!ParseArray<DB_ITEM_DATA>(ref p, out aAllItems)) {
				return false;
			}
			if(!ParseUInt(ref p, ref itemID)) {
				return false;
			}
			return true;
		}
	}
	#endregion

	#region C2M_GetBossFightRankReward
	/// <summary>
	/// Request with no fields of its own: its binary form is the optional ID plus the base members,
	/// and its text form is only the base brace group.
	/// </summary>
	public class C2M_GetBossFightRankReward : ProtocolBase {

		public C2M_GetBossFightRankReward() {
			ID = ProtocolID.C2M_GetBossFightRankReward;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			// With empty base text the whole output is "{},".
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			// Nothing beyond the base group is read, so any text after "}," stays in p for the
			// caller.
			return true;
		}
	}
	#endregion

	#region M2C_GetBossFightRankReward
	/// <summary>
	/// Reply with the same layout as M2C_GetBossFightAccItem: result byte, nested boss-fight
	/// record, item array, then an item identifier.
	/// </summary>
	public class M2C_GetBossFightRankReward : ProtocolBase {
		/// <summary>
		/// Unlike the other RESULT enums in this file, this one is backed by byte, so each member,
		/// 0 through 4, fits the type of bResult exactly.
		/// </summary>
		public enum RESULT_TYPE : byte {
			SUCCESS,
			NO_GET_TIME,
			DATA_ERROR,
			ISGET,
			NOGIFT,
		}

		public byte bResult;
		public uint personitemID;
		public DB_BOSSFIGHT_DATA aBossData = new DB_BOSSFIGHT_DATA();
		public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];

		public M2C_GetBossFightRankReward() {
			ID = ProtocolID.M2C_GetBossFightRankReward;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_byte(bResult);
			// Same rule as in M2C_GetBossFightAccItem: this false flag and the one passed to
			// GetProtocolBase below must stay equal.
			packer.PackProtocolBase(aBossData, false);
			packer.PackArray(aAllItems);
			packer.Pack_uint32(personitemID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			bResult = Unpacker.Get_byte();
			aBossData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
			aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			personitemID = Unpacker.Get_uint32();
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			// A bResult of 2 prints as "2," before the braced boss record and the item array.
			s = s + bResult.ToString("x") + ",";
			s = s + "{" + aBossData.ToString() + "}" + ",";
			s = s + ArrayToString(aAllItems) + ",";
			s = s + personitemID.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			if(!ParseByte(ref p, ref bResult)) {
				return false;
			}
			if(!ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out aBossData)) {
				return false;
			}
			if(!ParseArray<DB_ITEM_DATA>(ref p, out aAllItems)) {
				return false;
			}
			if(!ParseUInt(ref p, ref personitemID)) {
				return false;
			}
			return true;
		}
	}
	#endregion

	#region C2M_GetSalePointData
	/// <summary>
	/// Request with no fields of its own; like the rank-reward request, it carries only the ID and
	/// the base members.
	/// </summary>
	public class C2M_GetSalePointData : ProtocolBase {

		public C2M_GetSalePointData() {
			ID = ProtocolID.C2M_GetSalePointData;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			return true;
		}
	}
	#endregion

	#region M2C_GetSalePointData
	/// <summary>
	/// Reply whose only field is an array of sale point lists, packed after the base members and
	/// starting empty rather than null.
	/// </summary>
	public class M2C_GetSalePointData : ProtocolBase {
		public SALE_POINT_LIST[] aSalePointDatas = new SALE_POINT_LIST[0];

		public M2C_GetSalePointData() {
			ID = ProtocolID.M2C_GetSalePointData;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.PackArray(aSalePointDatas);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			aSalePointDatas = Unpacker.GetArray_ProtocolBase<SALE_POINT_LIST>();
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			s = s + ArrayToString(aSalePointDatas) + ",";
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			// ParseArray assigns aSalePointDatas through out, so a failed parse still replaces the
			// previous array.
			if(!ParseArray<SALE_POINT_LIST>(ref p, out aSalePointDatas)) {
				return false;
			}
			return true;
		}
	}
	#endregion

	#region C2M_GetChallengeBossData
	/// <summary>
	/// Request carrying one 64-bit identifier, lXID, packed as int64 after the base members.
	/// </summary>
	public class C2M_GetChallengeBossData : ProtocolBase {
		public long lXID;

		public C2M_GetChallengeBossData() {
			ID = ProtocolID.C2M_GetChallengeBossData;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_int64(lXID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			lXID = Unpacker.Get_int64();
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			// An lXID of 4096 prints as "1000," and -1 prints as sixteen f digits.
			s = s + lXID.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			if(!ParseLong(ref p, ref lXID)) {
				return false;
			}
			return true;
		}
	}
	#endregion

	#region M2C_GetChallengeBossData
	/// <summary>
	/// Reply whose wire order puts the nested boss-fight record before cResult, the reverse of the
	/// AccItem and RankReward replies where the result byte comes first; code reading raw buffers
	/// cannot assume one layout for all replies.
	/// </summary>
	public class M2C_GetChallengeBossData : ProtocolBase {
		/// <summary>
		/// Values run SUCCESS 0, DATAERROR 1, BOSSDIE 2 and BOSSCLOSE 3 in declaration order.
		/// </summary>
		public enum RESULT {
			SUCCESS,
			DATAERROR,
			BOSSDIE,
			BOSSCLOSE,
		}

		public byte cResult;
		public DB_BOSSFIGHT_DATA BossData = new DB_BOSSFIGHT_DATA();

		public M2C_GetChallengeBossData() {
			ID = ProtocolID.M2C_GetChallengeBossData;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			// The false flag here must stay equal to the one passed to GetProtocolBase in
			// UnpackMembers.
			packer.PackProtocolBase(BossData, false);
			packer.Pack_byte(cResult);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			BossData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
			cResult = Unpacker.Get_byte();
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			s = s + "{" + BossData.ToString() + "}" + ",";
			s = s + cResult.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			// The braced record comes first here, matching DefaultToString, so the result byte is
			// parsed only after ParseProtocol succeeds.
			if(!ParseProtocol<DB_BOSSFIGHT_DATA>(ref p, out BossData)) {
				return false;
			}
			if(!ParseByte(ref p, ref cResult)) {
				return false;
			}
			return true;
		}
	}
	#endregion
	#region C2M_BossFightForFriendHelp
	/// <summary>
	/// Request with no fields of its own; its text and binary forms hold only the base members.
	/// </summary>
	public class C2M_BossFightForFriendHelp : ProtocolBase {

		public C2M_BossFightForFriendHelp() {
			ID = ProtocolID.C2M_BossFightForFriendHelp;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			return true;
		}
	}
	#endregion

	#region M2A_BossFightForFriendHelp
	/// <summary>
	/// Carries only login_ID, packed as int64 after the base members; its text form is the base
	/// group followed by that ID in hex.
	/// </summary>
	public class M2A_BossFightForFriendHelp : ProtocolBase {
		public long login_ID;

		public M2A_BossFightForFriendHelp() {
			ID = ProtocolID.M2A_BossFightForFriendHelp;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.Pack_int64(login_ID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			login_ID = Unpacker.Get_int64();
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			s = s + login_ID.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			if(!ParseLong(ref p, ref login_ID)) {
				return false;
			}
			return true;
		}
	}
	#endregion
	#region A2M_BossFightForFriendHelp
	/// <summary>
	/// Carries a friend data array and login_ID; the array is packed and printed first, the reverse
	/// of the declaration order, as in A2M_GetBossReport.
	/// </summary>
	public class A2M_BossFightForFriendHelp : ProtocolBase {
		public long login_ID;
		public CLIENT_FRIEND_DATA[] FriendData = new CLIENT_FRIEND_DATA[0];

		public A2M_BossFightForFriendHelp() {
			ID = ProtocolID.A2M_BossFightForFriendHelp;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			// FriendData is written before login_ID; UnpackMembers and DefaultParse read them in
			// the same order.
			packer.PackArray(FriendData);
			packer.Pack_int64(login_ID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			FriendData = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
			login_ID = Unpacker.Get_int64();
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			s = s + ArrayToString(FriendData) + ",";
			s = s + login_ID.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			if(!ParseArray<CLIENT_FRIEND_DATA>(ref p, out FriendData)) {
				return false;
			}
			if(!ParseLong(ref p, ref login_ID)) {
				return false;
			}
			return true;
		}
	}
	#endregion

	#region M2C_BossFightForFriendHelp
	/// <summary>
	/// Reply that puts the friend array before cResult, both on the wire and in text.
	/// </summary>
	public class M2C_BossFightForFriendHelp : ProtocolBase {
		/// <summary>
		/// SUCCESS is 0, ISSUPPORT 1 and ERROR 2 in declaration order; the enum keeps the default
		/// int backing, while cResult is a byte.
		/// </summary>
		public enum RESULT {
			SUCCESS,
			ISSUPPORT,
			ERROR,
		}

		public byte cResult;
		public CLIENT_FRIEND_DATA[] FriendData = new CLIENT_FRIEND_DATA[0];

		public M2C_BossFightForFriendHelp() {
			ID = ProtocolID.M2C_BossFightForFriendHelp;
		}

		public override void DefaultPack(bool packID) {
			BinaryPacker Packer = new BinaryPacker();
			if(packID) {
				Packer.PackU32((uint)ID);
			}
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			// Writing the array before the result byte sets the read order below; swapping these
			// two calls without swapping the unpack and parse calls breaks the round trip.
			packer.PackArray(FriendData);
			packer.Pack_byte(cResult);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID) {
				ID = (ProtocolID)(Unpacker.GetU32());
			}
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			FriendData = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
			cResult = Unpacker.Get_byte();
		}

		public override string DefaultToString() {
			string s = base.DefaultToString();
			if(s != string.Empty) {
				s = "{" + s + "}" + ",";
			} else {
				s = "{}" + ",";
			}
			s = s + ArrayToString(FriendData) + ",";
			s = s + cResult.ToString("x") + ",";
			return s;
		}

		public override bool DefaultParse(ref string p) {
			if(p == string.Empty) {
				return true;
			}
			if(p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p)) {
					return false;
				}
				int endbracket = p.IndexOf("},");
				if(endbracket >= 0) {
					p = p.Substring(endbracket + 2);
				}
			}
			if(!ParseArray<CLIENT_FRIEND_DATA>(ref p, out FriendData)) {
				return false;
			}
			// cResult is read last because DefaultToString writes it after the array text; with
			// empty base text and a cResult of 1, the string ends in "1,".
			if(!ParseByte(ref p, ref cResult)) {
				return false;
			}
			return true;
		}
	}
	#endregion

}
