/*
 * Defines PvP message classes for three exchanges: setting a team, buying battle count and
 * fetching battle data. Each exchange has four classes whose name prefixes mark one hop of a
 * request and its reply. Each class sets its ID in its constructor and overrides the same hooks
 * from ProtocolBase: DefaultPack writes an optional 32-bit ID and then PackMembers into Data, and
 * DefaultUnpack reads them back and records the stopping point in UnpackedIndex. DefaultToString
 * and DefaultParse do the same for a comma-separated text form. Base members always come first in
 * both forms, and each class reads its own fields in the order it writes them, which is not always
 * the order they are declared in.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SetPvPTeam : ProtocolBase {//创建或者更改一个PVP数据
		/// <summary>
		/// Starts as a fresh object rather than null, so DefaultToString, which calls
		/// playerPvPData.ToString(), does not throw on a message that was never filled in.
		/// </summary>
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public C2M_SetPvPTeam() {
			// This ID is what DefaultPack writes as the header when packID is true.
			ID = ProtocolID.C2M_SetPvPTeam;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			// The ID header is optional, so a buffer packed with packID false must be unpacked
			// with unpackID false, or the start of the body will be read as the ID.
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			// Data only holds the finished buffer; nothing is sent from this method.
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			// Base members go first, and UnpackMembers also reads them first, so the two orders
			// must stay in step whenever a field is added.
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerPvPData);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			// ID is overwritten from the buffer only when unpackID is true; otherwise the value
			// set by the constructor stays.
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			// UnpackedIndex records where reading stopped, so a caller can tell how many bytes of
			// UnpackData this message used.
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			// Mirrors PackMembers: one PVP_BATTLE_DATA is read right after the base members.
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			// Wraps the base text in braces, or writes "{}," when the base has nothing, so the
			// text always opens with a base block; for base text "x" the result begins "{x},".
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			// Each field ends with a comma, so the full text is the base block followed by one
			// braced PVP_BATTLE_DATA block.
			txt += "{" + playerPvPData.ToString() +"},";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			// An empty string counts as success and leaves every field at its current value.
			if(p == string.Empty)return true;
			// Only text that opens with '{' has a base block to strip; otherwise the parse goes
			// straight to this class's own fields.
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				// Skips to just past the first "}," left after the base parse; if the base leaves
				// p as "},{...}," then idx is 0 and the cut removes those two characters.
				if(idx >= 0)p = p.Substring(idx+2);
			}
			// A failed field stops the method with false, and fields parsed before it keep their
			// new values.
			if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))return false;
			return true;
		}
	}
	/// <summary>
	/// Same binary and text layout as C2M_SetPvPTeam, differing only in the ID its constructor
	/// sets, so a body packed without its ID by either class unpacks in the other.
	/// </summary>
	public class M2A_SetPvPTeam : ProtocolBase {//创建或者更改一个PVP数据
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public M2A_SetPvPTeam() {
			ID = ProtocolID.M2A_SetPvPTeam;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerPvPData);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			txt += "{" + playerPvPData.ToString() +"},";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))return false;
			return true;
		}
	}
	/// <summary>
	/// Adds a list of defender entries and an int result after the team data.
	/// </summary>
	public class A2M_SetPvPTeam : ProtocolBase {//创建或者更改一个PVP数据
		public int result;
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		/// <summary>
		/// An empty array rather than null, so PackArray and ArrayToString receive an array even
		/// when nothing was set.
		/// </summary>
		public PVP_BATTLE_DATA[] defenderPvPDatas = new PVP_BATTLE_DATA[0];
		public A2M_SetPvPTeam() {
			ID = ProtocolID.A2M_SetPvPTeam;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerPvPData);
			packer.PackArray(defenderPvPDatas);
			// result is declared first but written last, after the array; UnpackMembers and
			// DefaultParse use the same order, so moving it means changing all three methods.
			packer.Pack_int32(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
			// Reads the defender array right after the player data, matching PackArray in
			// PackMembers.
			defenderPvPDatas = Unpacker.GetArray_ProtocolBase<PVP_BATTLE_DATA>();
			result = Unpacker.Get_int32();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			txt += "{" + playerPvPData.ToString() +"},";
			txt += ArrayToString(defenderPvPDatas) + ",";
			// result is printed in lowercase hex, so a result of 255 appears as "ff," and -1 as
			// "ffffffff,".
			txt += result.ToString("x") + ",";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))return false;
			if(!ParseArray<PVP_BATTLE_DATA>(ref p, out defenderPvPDatas))return false;
			// Reads the last field; to get the same result back after a round trip, it has to
			// accept the hex text that DefaultToString wrote.
			if(!ParseInt(ref p, ref result))return false;
			return true;
		}
	}
	/// <summary>
	/// Matches A2M_SetPvPTeam field for field, in both binary and text order; only the ID differs.
	/// </summary>
	public class M2C_SetPvPTeam : ProtocolBase {//创建或者更改一个PVP数据
		public int result;
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public PVP_BATTLE_DATA[] defenderPvPDatas = new PVP_BATTLE_DATA[0];
		public M2C_SetPvPTeam() {
			ID = ProtocolID.M2C_SetPvPTeam;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerPvPData);
			packer.PackArray(defenderPvPDatas);
			packer.Pack_int32(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
			defenderPvPDatas = Unpacker.GetArray_ProtocolBase<PVP_BATTLE_DATA>();
			result = Unpacker.Get_int32();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			txt += "{" + playerPvPData.ToString() +"},";
			txt += ArrayToString(defenderPvPDatas) + ",";
			txt += result.ToString("x") + ",";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))return false;
			if(!ParseArray<PVP_BATTLE_DATA>(ref p, out defenderPvPDatas))return false;
			if(!ParseInt(ref p, ref result))return false;
			return true;
		}
	}

	/// <summary>
	/// Has no fields of its own, so its body is just the base members and its text is just the base
	/// block.
	/// </summary>
	public class C2M_BuyPvPBattleCount : ProtocolBase {
		public C2M_BuyPvPBattleCount() {
			ID = ProtocolID.C2M_BuyPvPBattleCount;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			// Nothing follows the base members.
			base.PackMembers(ref packer);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			// The text is only the braced base block, for example "{}," when the base writes
			// nothing.
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			// Nothing is left to read after the base block, so any remaining text is ignored and
			// the parse still succeeds.
			return true;
		}
	}

	/// <summary>
	/// Adds one 64-bit login_id after the base members.
	/// </summary>
	public class M2A_BuyPvPBattleCount : ProtocolBase {
		public long login_id;
		public M2A_BuyPvPBattleCount() {
			ID = ProtocolID.M2A_BuyPvPBattleCount;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			// Written as a signed 64-bit value, so UnpackMembers has to read it back with
			// Get_int64.
			packer.Pack_int64(login_id);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			// Printed in hex like the int fields, so a login_id of 4096 appears as "1000,".
			txt += login_id.ToString("x") + ",";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			if(!ParseLong(ref p, ref login_id))return false;
			return true;
		}
	}
	/// <summary>
	/// Returns the player data, a points block and a result code, written in that order after the
	/// base members.
	/// </summary>
	public class A2M_BuyPvPBattleCount : ProtocolBase {
		public int result;
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		/// <summary>
		/// A second nested ProtocolBase, packed and printed the same way as playerPvPData.
		/// </summary>
		public M2C_PointsData ptsData = new M2C_PointsData();
		public A2M_BuyPvPBattleCount() {
			ID = ProtocolID.A2M_BuyPvPBattleCount;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerPvPData);
			packer.PackProtocolBase(ptsData);
			// result closes the buffer here too, after both nested objects.
			packer.Pack_int32(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
			ptsData = Unpacker.GetProtocolBase<M2C_PointsData>();
			result = Unpacker.Get_int32();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			txt += "{" + playerPvPData.ToString() +"},";
			// Each nested object gets its own braced block, so the text is the base block, the
			// player block, the points block and then the hex result.
			txt += "{" + ptsData.ToString() +"},";
			txt += result.ToString("x") + ",";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))return false;
			if(!ParseProtocol<M2C_PointsData>(ref p, out ptsData))return false;
			if(!ParseInt(ref p, ref result))return false;
			return true;
		}
	}
	/// <summary>
	/// Has the same shape as A2M_BuyPvPBattleCount, except that the second nested object is an
	/// M2C_AccResData instead of points data.
	/// </summary>
	public class M2C_BuyPvPBattleCount : ProtocolBase {
		public int result;
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public M2C_AccResData aAccResData = new M2C_AccResData();
		public M2C_BuyPvPBattleCount() {
			ID = ProtocolID.M2C_BuyPvPBattleCount;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerPvPData);
			packer.PackProtocolBase(aAccResData);
			packer.Pack_int32(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
			// Read in the second slot, matching where PackMembers writes aAccResData.
			aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>();
			result = Unpacker.Get_int32();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			txt += "{" + playerPvPData.ToString() +"},";
			txt += "{" + aAccResData.ToString() +"},";
			txt += result.ToString("x") + ",";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))return false;
			if(!ParseProtocol<M2C_AccResData>(ref p, out aAccResData))return false;
			if(!ParseInt(ref p, ref result))return false;
			return true;
		}
	}


	//*****************************00020点击PVP按钮，首先进行下同步
	public class C2M_GetPvPBattleData : ProtocolBase {
		/// <summary>
		/// Carries the current PVP_BATTLE_DATA; the layout matches C2M_SetPvPTeam under a different
		/// ID.
		/// </summary>
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public C2M_GetPvPBattleData() {
			ID = ProtocolID.C2M_GetPvPBattleData;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerPvPData);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			txt += "{" + playerPvPData.ToString() +"},";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))return false;
			return true;
		}
	}
	/// <summary>
	/// One PVP_BATTLE_DATA after the base members, the same layout as C2M_GetPvPBattleData.
	/// </summary>
	public class M2A_GetPvPBattleData : ProtocolBase {
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public M2A_GetPvPBattleData() {
			ID = ProtocolID.M2A_GetPvPBattleData;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerPvPData);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			txt += "{" + playerPvPData.ToString() +"},";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))return false;
			return true;
		}
	}

	/// <summary>
	/// After the player data and defender list, carries seven uint arrays and a 64-bit time value
	/// before the result.
	/// </summary>
	public class A2M_GetPvPBattleData : ProtocolBase {
		/// <summary>
		/// Declared first but packed after all seven arrays and just before result.
		/// </summary>
		public long lChangeBuffTime;
		public int result;
		public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
		public PVP_BATTLE_DATA[] defenderPvPDatas = new PVP_BATTLE_DATA[0];
		/// <summary>
		/// All seven arrays start empty, so packing or printing an unfilled reply still has arrays
		/// to pass along; each one is read back as a uint32 array.
		/// </summary>
		public uint[] dRBuff = new uint[0];
		public uint[] dGBuff = new uint[0];
		public uint[] dBBuff = new uint[0];
		public uint[] dChinaBuff = new uint[0];
		public uint[] dIndiaBuff = new uint[0];
		public uint[] dJapanBuff = new uint[0];
		public uint[] dOtherBuff = new uint[0];
		public A2M_GetPvPBattleData() {
			ID = ProtocolID.A2M_GetPvPBattleData;
		}
		public override void DefaultPack(bool packID) {
			BinaryPacker packer = new BinaryPacker();
			if (packID)packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer) {
			base.PackMembers(ref packer);
			packer.PackProtocolBase(playerPvPData);
			packer.PackArray(defenderPvPDatas);
			packer.PackArray(dRBuff);
			packer.PackArray(dGBuff);
			packer.PackArray(dBBuff);
			packer.PackArray(dChinaBuff);
			packer.PackArray(dIndiaBuff);
			packer.PackArray(dJapanBuff);
			packer.PackArray(dOtherBuff);
			// The tail order is lChangeBuffTime, then result; swapping them here but not in
			// UnpackMembers would read the 64-bit time from the wrong bytes.
			packer.Pack_int64(lChangeBuffTime);
			packer.Pack_int32(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) {
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)ID = (ProtocolID)Unpacker.GetU32();
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker) {
			base.UnpackMembers(ref Unpacker);
			playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>();
			defenderPvPDatas = Unpacker.GetArray_ProtocolBase<PVP_BATTLE_DATA>();
			// The seven arrays are read in the order they are packed; they carry no names in the
			// buffer, so only their position tells them apart.
			dRBuff = Unpacker.GetArray_uint32();
			dGBuff = Unpacker.GetArray_uint32();
			dBBuff = Unpacker.GetArray_uint32();
			dChinaBuff = Unpacker.GetArray_uint32();
			dIndiaBuff = Unpacker.GetArray_uint32();
			dJapanBuff = Unpacker.GetArray_uint32();
			dOtherBuff = Unpacker.GetArray_uint32();
			lChangeBuffTime = Unpacker.Get_int64();
			result = Unpacker.Get_int32();
		}
		public override string DefaultToString() {
			string txt = base.DefaultToString();
			if (txt != string.Empty)txt = "{" + txt + "},"; else txt = "{},";
			txt += "{" + playerPvPData.ToString() +"},";
			txt += ArrayToString(defenderPvPDatas) + ",";
			txt += ArrayToString(dRBuff) + ",";
			txt += ArrayToString(dGBuff) + ",";
			txt += ArrayToString(dBBuff) + ",";
			txt += ArrayToString(dChinaBuff) + ",";
			txt += ArrayToString(dIndiaBuff) + ",";
			txt += ArrayToString(dJapanBuff) + ",";
			txt += ArrayToString(dOtherBuff) + ",";
			// Both tail values are printed in hex, so a time of 255 becomes "ff,".
			txt += lChangeBuffTime.ToString("x") + ",";
			txt += result.ToString("x") + ",";
			return txt;
		}
		public override bool DefaultParse(ref string p) {
			if(p == string.Empty)return true;
			if (p[0] == '{') {
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))return false;
				int idx = p.IndexOf("},");
				if(idx >= 0)p = p.Substring(idx+2);
			}
			if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))return false;
			if(!ParseArray<PVP_BATTLE_DATA>(ref p, out defenderPvPDatas))return false;
			// Called without a type argument; the uint[] type of the out parameter decides what is
			// parsed, while the defender list above names PVP_BATTLE_DATA explicitly.
			if(!ParseArray(ref p, out dRBuff))return false;
			if(!ParseArray(ref p, out dGBuff))return false;
			if(!ParseArray(ref p, out dBBuff))return false;
			if(!ParseArray(ref p, out dChinaBuff))return false;
			if(!ParseArray(ref p, out dIndiaBuff))return false;
			if(!ParseArray(ref p, out dJapanBuff))return false;
			if(!ParseArray(ref p, out dOtherBuff))return false;
			// These last two reads must keep the order in which DefaultToString writes
			// lChangeBuffTime and result.
			if(!ParseLong(ref p, ref lChangeBuffTime))return false;
			if(!ParseInt(ref p, ref result))return false;
			return true;
		}
	}
}
