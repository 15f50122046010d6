/*
 * Defines three messages whose names tie them to setting a guild bulletin board.
 * M2A_SetBulletinBoard holds a login id, a guild id and the board text; A2M_SetBulletinBoard holds
 * a login id, a result byte and a whole GuildInfo; M2C_SetBulletinBoard holds only the result byte
 * and GuildInfo. Each class packs and unpacks its fields after the base class's members in one
 * fixed order. Its text form lists the same fields in that order, with the base part in braces
 * first and nested messages in their own braces.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// (MapServer->LoginServer)设置公会公告栏
	public class M2A_SetBulletinBoard : ProtocolBase
	{
		public long login_id;
		public long gid;
		/// <summary>
		/// Starts as an empty string, so a freshly built message packs empty text rather than null.
		/// </summary>
		public string sContents = string.Empty ;
		public M2A_SetBulletinBoard()
		{
			ID = ProtocolID.M2A_SetBulletinBoard ;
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
			packer.Pack_int64 (gid);
			// The variable-length text goes last, after the two fixed-width ids; UnpackMembers
			// reads it back at the same point.
			packer.Pack_string (sContents);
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
			gid = Unpacker.Get_int64 ();
			sContents = Unpacker.Get_string ();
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
			strData += gid.ToString ("x") + ",";
			strData += sContents + ",";
			return strData;
		}

		/// <summary>
		/// Empty input returns true and keeps all three fields; otherwise the optional braced base
		/// part is consumed before the ids and the text.
		/// </summary>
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
			if (!ParseLong (ref p, ref gid)) {
				return false;
			}
			if (!ParseString (ref p, ref sContents)) {
				return false;
			}
			return true;
		}

	}

	public class A2M_SetBulletinBoard : ProtocolBase
	{
		public long login_id;
		public byte aResult;
		/// <summary>
		/// Starts as a new GuildInfo, so packing and DefaultToString have an object even before one
		/// is assigned; UnpackMembers and DefaultParse replace the reference with what they return.
		/// </summary>
		public GuildInfo myGuildInfo = new GuildInfo();
		public A2M_SetBulletinBoard()
		{
			ID = ProtocolID.A2M_SetBulletinBoard ;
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
			packer.Pack_byte (aResult);
			// The nested GuildInfo is packed with false, and UnpackMembers reads it with false
			// too; the two flags must agree for the following bytes to line up.
			packer.PackProtocolBase (myGuildInfo, false);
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
			aResult = Unpacker.Get_byte ();
			myGuildInfo = Unpacker.GetProtocolBase <GuildInfo>(false);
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
			strData += aResult.ToString ("x") + ",";
			// The nested message's text is wrapped in its own braces, keeping its fields grouped
			// apart from the outer ones.
			strData += "{" + myGuildInfo.ToString() + "},";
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
			if (!ParseByte (ref p, ref aResult)) {
				return false;
			}
			// After this call myGuildInfo holds whatever ParseProtocol assigned through out,
			// whether it returned true or false.
			if (!ParseProtocol <GuildInfo>(ref p, out myGuildInfo)) {
				return false;
			}
			return true;
		}

	}

	/// <summary>
	/// Same payload as A2M_SetBulletinBoard without login_id: the result byte first, then the
	/// nested GuildInfo.
	/// </summary>
	public class M2C_SetBulletinBoard : ProtocolBase
	{
		public byte aResult;
		public GuildInfo myGuildInfo = new GuildInfo();
		public M2C_SetBulletinBoard()
		{
			ID = ProtocolID.M2C_SetBulletinBoard ;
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
			packer.Pack_byte (aResult);
			packer.PackProtocolBase (myGuildInfo, false);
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
			aResult = Unpacker.Get_byte ();
			// Reads GuildInfo with the same false flag that PackMembers passes to
			// PackProtocolBase.
			myGuildInfo = Unpacker.GetProtocolBase <GuildInfo>(false);
		}

		public override string DefaultToString ()
		{
			string strData = base.DefaultToString ();
			if (strData != string.Empty) {
				strData = "{" + strData + "},";
			} else {
				strData = "{},";
			}
			strData += aResult.ToString ("x") + ",";
			strData += "{" + myGuildInfo.ToString() + "},";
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
			// With no login_id here, the result byte is the first field after the optional base
			// part.
			if (!ParseByte (ref p, ref aResult)) {
				return false;
			}
			if (!ParseProtocol <GuildInfo>(ref p, out myGuildInfo)) {
				return false;
			}
			return true;
		}

	}
}
