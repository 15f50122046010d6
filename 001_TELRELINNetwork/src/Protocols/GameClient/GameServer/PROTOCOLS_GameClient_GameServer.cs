/*
 * Defines network message classes that turn their fields into a binary buffer and back, and into a
 * comma-separated text form and back. Each constructor fixes the class's ProtocolID. Each pack,
 * unpack, to-string and parse method first hands off to the base class, then handles the class's
 * own fields in declaration order. Packing writes an optional 32-bit ID, then the members, and
 * stores the bytes in Data. Unpacking reads the ID only when asked, then the members, and records
 * the reader's final position in UnpackedIndex. All four routines of a class share one field
 * order, so a field added to one must be added to the other three at the same position.
 */
using System;
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// Carries a 64-bit login_id followed by a 32-bit nValue. It derives from ProtocolBase, unlike
	/// most classes here, which derive from ProtocolToClient.
	/// </summary>
	public class M2A_UsePointItem : ProtocolBase
	{
		public Int64 login_id;
		public Int32 nValue;
		/// <summary>
		/// Fixing ID here lets DefaultPack write the right tag without the caller setting it.
		/// DefaultUnpack with unpackID true overwrites it with whatever tag the buffer holds.
		/// </summary>
		public M2A_UsePointItem() { ID = ProtocolID.M2A_UsePointItem; }
		/// <summary>
		/// Builds a fresh packer on each call. When packID is true, the ID is written as an
		/// unsigned 32-bit value ahead of the members. PackMembers then appends the payload, and
		/// the finished bytes replace Data. A receiver must unpack with the same ID setting, or
		/// every member is read from the wrong offset.
		/// </summary>
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		/// <summary>
		/// Writes base-class members first, then login_id and nValue in that order. UnpackMembers
		/// reads them back in exactly this order, so the two methods must change together.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.Pack_int64(login_id);packer.Pack_int32(nValue); }
		/// <summary>
		/// Mirrors DefaultPack: it reads the optional leading ID, then the members. It then stores
		/// the unpacker's Index in UnpackedIndex, so the position reached after the last member
		/// stays available.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		/// <summary>
		/// Reads base members, then an Int64 into login_id and an Int32 into nValue, matching the
		/// order PackMembers wrote them.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);login_id = Unpacker.Get_int64();nValue = Unpacker.Get_int32(); }
		/// <summary>
		/// Wraps the base text in braces, or emits {} when it is empty, then appends each field in
		/// lowercase hex followed by a comma. For example, with an empty base, login_id 255 and
		/// nValue 16 give {},ff,10,. Negative values print as two's-complement hex, so nValue -1
		/// shows as ffffffff.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},"; retStr += login_id.ToString("x") + ",";retStr += nValue.ToString("x") + ",";return retStr; }
		/// <summary>
		/// Consumes text from p in the order DefaultToString writes it. An empty p returns true and
		/// leaves the fields untouched. A leading brace is stripped and the rest goes to the base
		/// parser. Then p is moved past the first }, still in it, so field parsing starts after the
		/// base section. The method returns false at the first field that fails, and fields before
		/// it are already assigned.
		/// </summary>
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseLong(ref p, ref login_id)) return false;if (!ParseInt(ref p, ref nValue)) return false;return true; }
	}
	/// <summary>
	/// Carries one nested M2C_PointsData record, packed after the base members.
	/// </summary>
	public class A2M_UsePointItem : ProtocolToClient
	{
		public M2C_PointsData aPointsData;
		public A2M_UsePointItem() { ID = ProtocolID.A2M_UsePointItem; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		/// <summary>
		/// The false passed to PackProtocolBase matches the false passed to GetProtocolBase in
		/// UnpackMembers. Both sides must agree on how the nested record is laid out.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.PackProtocolBase(aPointsData, false); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		/// <summary>
		/// Reads the nested record with the same flag used when packing and casts it back to
		/// M2C_PointsData.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);aPointsData = (M2C_PointsData)Unpacker.GetProtocolBase<M2C_PointsData>(false); }
		/// <summary>
		/// The nested record's own ToString output is wrapped in braces and followed by a comma, so
		/// aPointsData must be non-null here or the call throws.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += "{" + aPointsData.ToString() + "},";return retStr; }
		/// <summary>
		/// After the optional base section, ParseProtocol reads the nested record and assigns
		/// aPointsData through its out parameter. A false result from it makes the whole parse
		/// fail.
		/// </summary>
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseProtocol<M2C_PointsData>(ref p, out aPointsData)) return false;return true; }
	}
	/// <summary>
	/// Carries an array of DB_MAP_DATA records, packed with PackArray and read back with
	/// GetArray_ProtocolBase.
	/// </summary>
	public class A2M_LoadMapData : ProtocolToClient
	{
		public DB_MAP_DATA[] MapDatas;
		public A2M_LoadMapData() { ID = ProtocolID.A2M_LoadMapData; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		/// <summary>
		/// Packs the whole MapDatas array after the base members. How the array is laid out is left
		/// to PackArray, so UnpackMembers must use the matching array reader.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.PackArray(MapDatas); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		/// <summary>
		/// Rebuilds MapDatas as a new array of DB_MAP_DATA read from the buffer in the layout
		/// PackArray produced.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);MapDatas = Unpacker.GetArray_ProtocolBase<DB_MAP_DATA>(); }
		/// <summary>
		/// ArrayToString renders the array as one text unit followed by a comma, which ParseArray
		/// in DefaultParse consumes.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += ArrayToString(MapDatas) + ",";return retStr; }
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseArray<DB_MAP_DATA>(ref p, out MapDatas)) return false;return true; }
	}
	/// <summary>
	/// Same layout as A2M_LoadMapData under its own ID: base members followed by a DB_MAP_DATA
	/// array.
	/// </summary>
	public class M2A_SaveMapData : ProtocolToClient
	{
		public DB_MAP_DATA[] MapDatas;
		public M2A_SaveMapData() { ID = ProtocolID.M2A_SaveMapData; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		/// <summary>
		/// Packing and unpacking match A2M_LoadMapData byte for byte, so a buffer read as the wrong
		/// class would only show up through the ID.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.PackArray(MapDatas); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);MapDatas = Unpacker.GetArray_ProtocolBase<DB_MAP_DATA>(); }
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += ArrayToString(MapDatas) + ",";return retStr; }
		/// <summary>
		/// ParseArray fills MapDatas through its out parameter after the optional base section.
		/// </summary>
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseArray<DB_MAP_DATA>(ref p, out MapDatas)) return false;return true; }
	}
	/// <summary>
	/// Carries one nested CLIENT_FRIEND_DATA record. A2M_AddNewFriendToFriend has the same layout,
	/// so only the ID tells the two apart.
	/// </summary>
	public class A2M_ChangeDataToFriend : ProtocolToClient
	{
		public CLIENT_FRIEND_DATA FriendData;
		public A2M_ChangeDataToFriend() { ID = ProtocolID.A2M_ChangeDataToFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		/// <summary>
		/// Writes the friend record after the base members with the same false flag that
		/// UnpackMembers passes when reading it.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.PackProtocolBase(FriendData, false); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);FriendData = (CLIENT_FRIEND_DATA)Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false); }
		/// <summary>
		/// FriendData must be non-null before this runs, since its ToString is called directly.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += "{" + FriendData.ToString() + "},";return retStr; }
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseProtocol<CLIENT_FRIEND_DATA>(ref p, out FriendData)) return false;return true; }
	}
	/// <summary>
	/// Derives from ProtocolBase and carries one nested DB_ACHIEVEMENT_DATA record after the base
	/// members.
	/// </summary>
	public class M2A_SaveAchievement : ProtocolBase
	{
		public DB_ACHIEVEMENT_DATA Achievement;
		public M2A_SaveAchievement() { ID = ProtocolID.M2A_SaveAchievement; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.PackProtocolBase(Achievement, false); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		/// <summary>
		/// Reads the record with the same flag used when packing and casts it back to
		/// DB_ACHIEVEMENT_DATA.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);Achievement = (DB_ACHIEVEMENT_DATA)Unpacker.GetProtocolBase<DB_ACHIEVEMENT_DATA>(false); }
		/// <summary>
		/// Achievement must be non-null here, since its ToString is called directly.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += "{" + Achievement.ToString() + "},";return retStr; }
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseProtocol<DB_ACHIEVEMENT_DATA>(ref p, out Achievement)) return false;return true; }
	}
	/// <summary>
	/// Carries one nested M2C_AccResData record. A2M_PushFriendToFriend carries the same record
	/// preceded by an Int64.
	/// </summary>
	public class A2M_FriendTicketToFriend : ProtocolToClient
	{
		public M2C_AccResData aAccResData;
		public A2M_FriendTicketToFriend() { ID = ProtocolID.A2M_FriendTicketToFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.PackProtocolBase(aAccResData, false); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);aAccResData = (M2C_AccResData)Unpacker.GetProtocolBase<M2C_AccResData>(false); }
		/// <summary>
		/// The nested record's text is braced and followed by a comma, and aAccResData must be
		/// non-null for the ToString call.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += "{" + aAccResData.ToString() + "},";return retStr; }
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseProtocol<M2C_AccResData>(ref p, out aAccResData)) return false;return true; }
	}
	/// <summary>
	/// Carries an Int64 lUpdateFaid followed by a nested M2C_AccResData record.
	/// </summary>
	public class A2M_PushFriendToFriend : ProtocolToClient
	{
		public Int64 lUpdateFaid;
		public M2C_AccResData aAccResData;
		public A2M_PushFriendToFriend() { ID = ProtocolID.A2M_PushFriendToFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		/// <summary>
		/// lUpdateFaid is written before the nested record, so the receiver reads the 64-bit value
		/// first and the nested record starts right after it.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.Pack_int64(lUpdateFaid);packer.PackProtocolBase(aAccResData, false); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);lUpdateFaid = Unpacker.Get_int64();aAccResData = (M2C_AccResData)Unpacker.GetProtocolBase<M2C_AccResData>(false); }
		/// <summary>
		/// With an empty base, lUpdateFaid 4096 and nested text X, the result is {},1000,{X},.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += lUpdateFaid.ToString("x") + ",";retStr += "{" + aAccResData.ToString() + "},";return retStr; }
		/// <summary>
		/// Parses lUpdateFaid before the nested record, matching the text order. If the Int64
		/// fails, the method returns false before aAccResData is assigned.
		/// </summary>
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseLong(ref p, ref lUpdateFaid)) return false;if (!ParseProtocol<M2C_AccResData>(ref p, out aAccResData)) return false;return true; }
	}
	/// <summary>
	/// Holds one Int64 after the base members. A2M_CancelInviteFriendToFriend and
	/// A2M_DeleteFriendToFriend use the same field name and layout and differ only by ID.
	/// </summary>
	public class A2M_NoAgreeFriendFriendToFriend : ProtocolToClient
	{
		public Int64 lRemoveFaid;
		public A2M_NoAgreeFriendFriendToFriend() { ID = ProtocolID.A2M_NoAgreeFriendFriendToFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.Pack_int64(lRemoveFaid); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);lRemoveFaid = Unpacker.Get_int64(); }
		/// <summary>
		/// With an empty base, lRemoveFaid 10 gives {},a,.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += lRemoveFaid.ToString("x") + ",";return retStr; }
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseLong(ref p, ref lRemoveFaid)) return false;return true; }
	}
	/// <summary>
	/// Same shape as the remove messages, but its single Int64 is named lUpdateID.
	/// </summary>
	public class A2M_AgreeFriendFriendToFriend : ProtocolToClient
	{
		public Int64 lUpdateID;
		public A2M_AgreeFriendFriendToFriend() { ID = ProtocolID.A2M_AgreeFriendFriendToFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.Pack_int64(lUpdateID); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);lUpdateID = Unpacker.Get_int64(); }
		/// <summary>
		/// With an empty base, lUpdateID 4095 gives {},fff,.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += lUpdateID.ToString("x") + ",";return retStr; }
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseLong(ref p, ref lUpdateID)) return false;return true; }
	}
	/// <summary>
	/// Identical in layout to A2M_NoAgreeFriendFriendToFriend: one Int64 lRemoveFaid after the base
	/// members.
	/// </summary>
	public class A2M_CancelInviteFriendToFriend : ProtocolToClient
	{
		public Int64 lRemoveFaid;
		public A2M_CancelInviteFriendToFriend() { ID = ProtocolID.A2M_CancelInviteFriendToFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.Pack_int64(lRemoveFaid); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);lRemoveFaid = Unpacker.Get_int64(); }
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += lRemoveFaid.ToString("x") + ",";return retStr; }
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseLong(ref p, ref lRemoveFaid)) return false;return true; }
	}
	/// <summary>
	/// Also a single Int64 lRemoveFaid after the base members, distinguished from the other remove
	/// messages only by its ID.
	/// </summary>
	public class A2M_DeleteFriendToFriend : ProtocolToClient
	{
		public Int64 lRemoveFaid;
		public A2M_DeleteFriendToFriend() { ID = ProtocolID.A2M_DeleteFriendToFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.Pack_int64(lRemoveFaid); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);lRemoveFaid = Unpacker.Get_int64(); }
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += lRemoveFaid.ToString("x") + ",";return retStr; }
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseLong(ref p, ref lRemoveFaid)) return false;return true; }
	}
	/// <summary>
	/// Carries a string and then an Int64. The string comes first both in the buffer and in the
	/// text form.
	/// </summary>
	public class M2A_FindFriend : ProtocolBase
	{
		public string sInput;
		public Int64 login_id;
		public M2A_FindFriend() { ID = ProtocolID.M2A_FindFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		/// <summary>
		/// Pack_string is written before login_id, which is why UnpackMembers calls Get_string
		/// first.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.Pack_string(sInput);packer.Pack_int64(login_id); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		/// <summary>
		/// Reads sInput with Get_string and then login_id, in the order PackMembers wrote them.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);sInput = Unpacker.Get_string();login_id = Unpacker.Get_int64(); }
		/// <summary>
		/// sInput is appended as-is rather than in hex, followed by a comma. A null sInput adds
		/// nothing, since C# string concatenation treats null as empty.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += sInput + ",";retStr += login_id.ToString("x") + ",";return retStr; }
		/// <summary>
		/// ParseString fills sInput before ParseLong reads login_id, matching the text order above.
		/// </summary>
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseString(ref p, ref sInput)) return false;if (!ParseLong(ref p, ref login_id)) return false;return true; }
	}
	/// <summary>
	/// Carries a single Int64 targetID after the base members.
	/// </summary>
	public class A2M_FindFriend : ProtocolToClient
	{
		public Int64 targetID;
		public A2M_FindFriend() { ID = ProtocolID.A2M_FindFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.Pack_int64(targetID); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);targetID = Unpacker.Get_int64(); }
		/// <summary>
		/// With an empty base, targetID 0 gives {},0,.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += targetID.ToString("x") + ",";return retStr; }
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseLong(ref p, ref targetID)) return false;return true; }
	}
	/// <summary>
	/// Has no fields of its own. Packing writes only the optional ID and whatever the base class
	/// contributes, and parsing handles only the braced base section.
	/// </summary>
	public class C2M_AddNewFriendByBattle : ProtocolBase
	{
		public C2M_AddNewFriendByBattle() { ID = ProtocolID.C2M_AddNewFriendByBattle; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		/// <summary>
		/// Hands off entirely to the base, so the class still follows the shared pack and unpack
		/// sequence.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker); }
		/// <summary>
		/// With an empty base text this yields just {},.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";return retStr; }
		/// <summary>
		/// Returns true once the optional base section is handled. Any text left in p after that is
		/// not consumed.
		/// </summary>
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } return true; }
	}
	/// <summary>
	/// Carries one nested CLIENT_FRIEND_DATA record, with the same layout as
	/// A2M_ChangeDataToFriend.
	/// </summary>
	public class A2M_AddNewFriendToFriend : ProtocolToClient
	{
		public CLIENT_FRIEND_DATA FriendData;
		public A2M_AddNewFriendToFriend() { ID = ProtocolID.A2M_AddNewFriendToFriend; }
		public override void DefaultPack(bool packID) { BinaryPacker packer = new BinaryPacker();if (packID) packer.PackU32((UInt32)ID);PackMembers(ref packer);Data = packer.GetBuffer(); }
		/// <summary>
		/// The false flag here must match the one passed to GetProtocolBase in UnpackMembers.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer) { base.PackMembers(ref packer);packer.PackProtocolBase(FriendData, false); }
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) { BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);if (unpackID) ID = (ProtocolID)unpacker.GetU32();UnpackMembers(ref unpacker);UnpackedIndex = unpacker.Index; }
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) { base.UnpackMembers(ref Unpacker);FriendData = (CLIENT_FRIEND_DATA)Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false); }
		/// <summary>
		/// FriendData must be non-null before this runs, since its ToString is called directly.
		/// </summary>
		public override string DefaultToString() { string retStr = base.DefaultToString(); if (retStr != string.Empty) retStr = "{" + retStr + "},"; else retStr = "{},";retStr += "{" + FriendData.ToString() + "},";return retStr; }
		/// <summary>
		/// ParseProtocol assigns FriendData through its out parameter, and a false result makes the
		/// whole parse fail.
		/// </summary>
		public override bool DefaultParse(ref string p) { if (p == String.Empty) return true; if (p[0] == '{') { p = p.Substring(1); if (!base.DefaultParse(ref p))return false; int MPos = p.IndexOf("},");if (MPos >= 0) p = p.Substring(MPos + 2); } if (!ParseProtocol<CLIENT_FRIEND_DATA>(ref p, out FriendData)) return false;return true; }
	}
}
