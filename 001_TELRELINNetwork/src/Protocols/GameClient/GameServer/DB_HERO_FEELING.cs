/*
 * Carries one record of eleven fixed-width numeric fields as a protocol message. PackMembers and
 * UnpackMembers write and read these fields after the base class's members, in one order that both
 * must keep. DefaultPack and DefaultUnpack wrap them, optionally with the protocol ID in front.
 * DefaultToString and DefaultParse give the same fields as comma-separated text, with the base
 * part in braces first.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// Db—好感
	public class DB_HERO_FEELING : ProtocolBase
	{
		public long lID;
		public long lAID;
		public uint uPic_XID;
		public int iFavorability;
		public int iNumericalA;
		public int iNumericalB;
		public int iNumericalC;
		public int iNumericalD;
		public int iNumericalE;
		public uint uTaskProgres;
		public int iClosingConditions;
		public DB_HERO_FEELING()
		{
			ID = ProtocolID.DB_HERO_FEELING ;
		}
		
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)ID);
			}
			// Members follow the optional ID, so a reader must pass the same flag as unpackID or
			// every field is read from the wrong place.
			PackMembers (ref packer);
			Data = packer.GetBuffer ();
		}

		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			packer.Pack_int64 (lID);
			packer.Pack_int64 (lAID);
			packer.Pack_uint32 (uPic_XID);
			packer.Pack_int32 (iFavorability);
			packer.Pack_int32 (iNumericalA);
			packer.Pack_int32 (iNumericalB);
			packer.Pack_int32 (iNumericalC);
			packer.Pack_int32 (iNumericalD);
			packer.Pack_int32 (iNumericalE);
			packer.Pack_uint32 (uTaskProgres);
			packer.Pack_int32 (iClosingConditions);
		}

		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				ID = (ProtocolID)unpacker.GetU32 ();
			}
			UnpackMembers (ref unpacker);
			// UnpackedIndex keeps the position the unpacker reached, which tells a caller where
			// this message ended inside UnpackData.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			// Read order must mirror PackMembers field for field; a new field goes at the same
			// place in both, and in the two text methods.
			lID = Unpacker.Get_int64 ();
			lAID = Unpacker.Get_int64 ();
			uPic_XID = Unpacker.Get_uint32 ();
			iFavorability = Unpacker.Get_int32 ();
			iNumericalA = Unpacker.Get_int32 ();
			iNumericalB = Unpacker.Get_int32 ();
			iNumericalC = Unpacker.Get_int32 ();
			iNumericalD = Unpacker.Get_int32 ();
			iNumericalE = Unpacker.Get_int32 ();
			uTaskProgres = Unpacker.Get_uint32 ();
			iClosingConditions = Unpacker.Get_int32 ();
		}

		public override string DefaultToString ()
		{
			string strData = base.DefaultToString ();
			if (strData != string.Empty) {
				strData = "{" + strData + "},";
			} else {
				strData = "{},";
			}
			// Numbers print as lowercase hex with no prefix, e.g. lID 255 gives "ff,", and a
			// negative int such as iFavorability -1 gives "ffffffff,".
			strData += lID.ToString ("x") + ",";
			strData += lAID.ToString ("x") + ",";
			strData += uPic_XID.ToString ("x") + ",";
			strData += iFavorability.ToString ("x") + ",";
			strData += iNumericalA.ToString ("x") + ",";
			strData += iNumericalB.ToString ("x") + ",";
			strData += iNumericalC.ToString ("x") + ",";
			strData += iNumericalD.ToString ("x") + ",";
			strData += iNumericalE.ToString ("x") + ",";
			strData += uTaskProgres.ToString ("x") + ",";
			strData += iClosingConditions.ToString ("x") + ",";
			return strData;
		}

		public override bool DefaultParse (ref string p)
		{
			// Empty text counts as success and leaves every field at its current value.
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				// Skips past the first "}," after the base part; if there is none, p stays as the
				// base parse left it.
				int index = p.IndexOf ("},");
				if (index >= 0) {
					p = p.Substring (index + 2);
				}
			}
			if (!ParseLong (ref p, ref lID)) {
				return false;
			}
			if (!ParseLong (ref p, ref lAID)) {
				return false;
			}
			if (!ParseUInt (ref p, ref uPic_XID)) {
				return false;
			}
			if (!ParseInt (ref p, ref iFavorability)) {
				return false;
			}
			if (!ParseInt (ref p, ref iNumericalA)) {
				return false;
			}
			if (!ParseInt (ref p, ref iNumericalB)) {
				return false;
			}
			if (!ParseInt (ref p, ref iNumericalC)) {
				return false;
			}
			if (!ParseInt (ref p, ref iNumericalD)) {
				return false;
			}
			if (!ParseInt (ref p, ref iNumericalE)) {
				return false;
			}
			if (!ParseUInt (ref p, ref uTaskProgres)) {
				return false;
			}
			if (!ParseInt (ref p, ref iClosingConditions)) {
				return false;
			}
			return true;
		}

	}
}
