/*
 * Defines the messages of the guild battle map creation exchange and the battle payload the last
 * one carries. C2M_GuildCreateBattle holds a map id and hero ids; M2A_GuildCreateBattle adds a
 * login id and a guild id; A2M_GuildCreateBattle holds the login id, map, hero ids, a battle count
 * and a result. M2C_GuildCreateBattle nests a whole GUILD_CREATE_BATTLE next to a result. Each
 * class writes its fields after the base members in an order that can differ from declaration
 * order, and its unpack and text methods follow that packed order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
	/// <summary>
	/// Battle payload: nested account resource data, a map id, tech ids, hero records, a seed, a
	/// byte array and a float, all serialized in pack order rather than the order declared below.
	/// </summary>
	public class GUILD_CREATE_BATTLE : ProtocolBase
	{
		public uint uMapID;
		public int nSeed;
		public M2C_AccResData aAccResData = new M2C_AccResData();
		/// <summary>
		/// All three arrays start empty rather than null, so a freshly built payload packs and
		/// prints zero-length arrays.
		/// </summary>
		public uint[] uPlayerTechDataIDs = new uint[0];
		public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[0];
		public byte[] cGetWaveDataItems = new byte[0];
		/// <summary>
		/// Starts at 1.0f, not zero, until it is assigned or unpacked.
		/// </summary>
		public float fDropRateBonus = 1.0f ;
		public GUILD_CREATE_BATTLE()
		{
			ID = ProtocolID.GUILD_CREATE_BATTLE ;
		}
		
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)ID);
			}
			PackMembers (ref packer);
			Data = packer.GetBuffer ();
		}

		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			// Pack order is aAccResData, uMapID, the two arrays, nSeed, the byte array, then the
			// float; UnpackMembers, DefaultToString and DefaultParse all keep this order instead
			// of the field declarations.
			packer.PackProtocolBase (aAccResData, false);
			packer.Pack_uint32 (uMapID);
			packer.PackArray (uPlayerTechDataIDs);
			packer.PackArray (cPlayerHeros);
			packer.Pack_int32 (nSeed);
			packer.PackArray (cGetWaveDataItems);
			packer.Pack_single (fDropRateBonus);
		}

		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				ID = (ProtocolID)unpacker.GetU32 ();
			}
			UnpackMembers (ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			aAccResData = Unpacker.GetProtocolBase <M2C_AccResData>(false);
			uMapID = Unpacker.Get_uint32 ();
			uPlayerTechDataIDs = Unpacker.GetArray_uint32 ();
			// Hero records come back through the generic ProtocolBase array reader typed to
			// DB_HERO_DATA, unlike the tech ids, which use the uint32 array reader.
			cPlayerHeros = Unpacker.GetArray_ProtocolBase <DB_HERO_DATA>();
			nSeed = Unpacker.Get_int32 ();
			cGetWaveDataItems = Unpacker.GetArray_byte ();
			fDropRateBonus = Unpacker.Get_single ();
		}

		public override string DefaultToString ()
		{
			string strData = base.DefaultToString ();
			if (strData != string.Empty) {
				strData = "{" + strData + "},";
			} else {
				strData = "{},";
			}
			strData += "{" + aAccResData.ToString() + "},";
			strData += uMapID.ToString ("x") + ",";
			strData += ArrayToString (uPlayerTechDataIDs) + ",";
			strData += ArrayToString (cPlayerHeros) + ",";
			strData += nSeed.ToString ("x") + ",";
			strData += ArrayToString (cGetWaveDataItems) + ",";
			// InvariantCulture keeps the decimal separator a '.' under any machine locale, e.g.
			// 1.5 prints as "1.5" rather than "1,5", whose comma would look like a field separator
			// in this text.
			strData += fDropRateBonus.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
			return strData;
		}

		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int index = p.IndexOf ("},");
				if (index >= 0) {
					p = p.Substring (index + 2);
				}
			}
			// The nested resource data is parsed first because it is packed first; any false
			// result stops parsing and leaves later fields as they were.
			if (!ParseProtocol <M2C_AccResData>(ref p, out aAccResData)) {
				return false;
			}
			if (!ParseUInt (ref p, ref uMapID)) {
				return false;
			}
			if (!ParseArray (ref p, out uPlayerTechDataIDs)) {
				return false;
			}
			if (!ParseArray (ref p, out cPlayerHeros)) {
				return false;
			}
			if (!ParseInt (ref p, ref nSeed)) {
				return false;
			}
			if (!ParseArray (ref p, out cGetWaveDataItems)) {
				return false;
			}
			if (!ParseFloat (ref p, ref fDropRateBonus)) {
				return false;
			}
			return true;
		}

	}

	/// (Client->MapServer)请求创建公会战地图
	public class C2M_GuildCreateBattle : ProtocolBase
	{
		public uint uMapID;
		/// <summary>
		/// The four-element default only shapes a freshly built message; UnpackMembers and
		/// DefaultParse replace it with an array of whatever length arrived.
		/// </summary>
		public long[] lHeroIDs = new long[4];
		public C2M_GuildCreateBattle()
		{
			ID = ProtocolID.C2M_GuildCreateBattle ;
		}
		
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)ID);
			}
			PackMembers (ref packer);
			Data = packer.GetBuffer ();
		}

		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			packer.Pack_uint32 (uMapID);
			// The array's length comes from the array itself, so nothing in this method limits it
			// to four ids.
			packer.PackArray (lHeroIDs);
		}

		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				ID = (ProtocolID)unpacker.GetU32 ();
			}
			UnpackMembers (ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			uMapID = Unpacker.Get_uint32 ();
			lHeroIDs = Unpacker.GetArray_int64 ();
		}

		public override string DefaultToString ()
		{
			string strData = base.DefaultToString ();
			if (strData != string.Empty) {
				strData = "{" + strData + "},";
			} else {
				strData = "{},";
			}
			strData += uMapID.ToString ("x") + ",";
			strData += ArrayToString (lHeroIDs) + ",";
			return strData;
		}

		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int index = p.IndexOf ("},");
				if (index >= 0) {
					p = p.Substring (index + 2);
				}
			}
			if (!ParseUInt (ref p, ref uMapID)) {
				return false;
			}
			if (!ParseArray (ref p, out lHeroIDs)) {
				return false;
			}
			return true;
		}

	}

	/// (MapGameServer->LoginServer)请求创建公会战地图
	public class M2A_GuildCreateBattle : ProtocolBase
	{
		public long login_id;
		public long lGID;
		public uint uMapID;
		public long[] lHeroIDs = new long[4];
		public M2A_GuildCreateBattle()
		{
			ID = ProtocolID.M2A_GuildCreateBattle ;
		}
		
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)ID);
			}
			PackMembers (ref packer);
			Data = packer.GetBuffer ();
		}

		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			// login_id and lGID come first, followed by the same map id and hero ids that
			// C2M_GuildCreateBattle carries.
			packer.Pack_int64 (login_id);
			packer.Pack_int64 (lGID);
			packer.Pack_uint32 (uMapID);
			packer.PackArray (lHeroIDs);
		}

		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				ID = (ProtocolID)unpacker.GetU32 ();
			}
			UnpackMembers (ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			login_id = Unpacker.Get_int64 ();
			lGID = Unpacker.Get_int64 ();
			uMapID = Unpacker.Get_uint32 ();
			// Reads the four fields in the order PackMembers wrote them; the hero array replaces
			// the four-element default with the received length.
			lHeroIDs = Unpacker.GetArray_int64 ();
		}

		public override string DefaultToString ()
		{
			string strData = base.DefaultToString ();
			if (strData != string.Empty) {
				strData = "{" + strData + "},";
			} else {
				strData = "{},";
			}
			strData += login_id.ToString ("x") + ",";
			strData += lGID.ToString ("x") + ",";
			strData += uMapID.ToString ("x") + ",";
			strData += ArrayToString (lHeroIDs) + ",";
			return strData;
		}

		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int index = p.IndexOf ("},");
				if (index >= 0) {
					p = p.Substring (index + 2);
				}
			}
			if (!ParseLong (ref p, ref login_id)) {
				return false;
			}
			if (!ParseLong (ref p, ref lGID)) {
				return false;
			}
			if (!ParseUInt (ref p, ref uMapID)) {
				return false;
			}
			// Like the other classes, a failed parse returns false with earlier fields already
			// overwritten and later ones untouched.
			if (!ParseArray (ref p, out lHeroIDs)) {
				return false;
			}
			return true;
		}

	}

	/// (LoginServer->MapGameServer)请求创建公会战地图
	public class A2M_GuildCreateBattle : ProtocolBase
	{
		public long login_id;
		public uint uMapID;
		public int iBattleCount;
		public int iResult;
		public long[] lHeroIDs = new long[4];
		public A2M_GuildCreateBattle()
		{
			ID = ProtocolID.A2M_GuildCreateBattle ;
		}
		
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)ID);
			}
			PackMembers (ref packer);
			Data = packer.GetBuffer ();
		}

		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			packer.Pack_int64 (login_id);
			packer.Pack_uint32 (uMapID);
			// Hero ids are packed before iBattleCount and iResult, unlike the declaration order;
			// unpacking and both text methods follow the packed order.
			packer.PackArray (lHeroIDs);
			packer.Pack_int32 (iBattleCount);
			packer.Pack_int32 (iResult);
		}

		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				ID = (ProtocolID)unpacker.GetU32 ();
			}
			UnpackMembers (ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			login_id = Unpacker.Get_int64 ();
			uMapID = Unpacker.Get_uint32 ();
			lHeroIDs = Unpacker.GetArray_int64 ();
			iBattleCount = Unpacker.Get_int32 ();
			// iResult is the last value read, so UnpackedIndex ends just after it.
			iResult = Unpacker.Get_int32 ();
		}

		public override string DefaultToString ()
		{
			string strData = base.DefaultToString ();
			if (strData != string.Empty) {
				strData = "{" + strData + "},";
			} else {
				strData = "{},";
			}
			strData += login_id.ToString ("x") + ",";
			strData += uMapID.ToString ("x") + ",";
			strData += ArrayToString (lHeroIDs) + ",";
			strData += iBattleCount.ToString ("x") + ",";
			strData += iResult.ToString ("x") + ",";
			return strData;
		}

		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int index = p.IndexOf ("},");
				if (index >= 0) {
					p = p.Substring (index + 2);
				}
			}
			if (!ParseLong (ref p, ref login_id)) {
				return false;
			}
			if (!ParseUInt (ref p, ref uMapID)) {
				return false;
			}
			if (!ParseArray (ref p, out lHeroIDs)) {
				return false;
			}
			if (!ParseInt (ref p, ref iBattleCount)) {
				return false;
			}
			if (!ParseInt (ref p, ref iResult)) {
				return false;
			}
			return true;
		}

	}

	/// (MapGameServer->Client)返回创建公会战地图结果
	public class M2C_GuildCreateBattle : ProtocolBase
	{
		public int iResult;
		public GUILD_CREATE_BATTLE pBattle = new GUILD_CREATE_BATTLE();
		public M2C_GuildCreateBattle()
		{
			ID = ProtocolID.M2C_GuildCreateBattle ;
		}
		
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)ID);
			}
			PackMembers (ref packer);
			Data = packer.GetBuffer ();
		}

		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			// The nested battle payload goes before iResult even though iResult is declared first;
			// changing the order on one side only would misread both fields.
			packer.PackProtocolBase (pBattle, false);
			packer.Pack_int32 (iResult);
		}

		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				ID = (ProtocolID)unpacker.GetU32 ();
			}
			UnpackMembers (ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			// Reads the payload with false, the same flag PackMembers passes to PackProtocolBase.
			pBattle = Unpacker.GetProtocolBase <GUILD_CREATE_BATTLE>(false);
			iResult = Unpacker.Get_int32 ();
		}

		public override string DefaultToString ()
		{
			string strData = base.DefaultToString ();
			if (strData != string.Empty) {
				strData = "{" + strData + "},";
			} else {
				strData = "{},";
			}
			// The nested payload's text is wrapped in an extra pair of braces ahead of iResult.
			strData += "{" + pBattle.ToString() + "},";
			strData += iResult.ToString ("x") + ",";
			return strData;
		}

		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int index = p.IndexOf ("},");
				if (index >= 0) {
					p = p.Substring (index + 2);
				}
			}
			// The payload is parsed before iResult to match the packed and printed order.
			if (!ParseProtocol <GUILD_CREATE_BATTLE>(ref p, out pBattle)) {
				return false;
			}
			if (!ParseInt (ref p, ref iResult)) {
				return false;
			}
			return true;
		}

	}
}
