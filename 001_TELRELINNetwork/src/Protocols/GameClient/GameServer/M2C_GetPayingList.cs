/*
 * Holds a login id, a name string, an array of sku strings and an int array, packed after the base
 * members in that order and listed in the same order in the comma-separated text form, with the
 * base part in braces first.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// (MapServer->Client)返回玩家付费列表
	public class M2C_GetPayingList : ProtocolBase
	{
		public long LoginID;
		public string pName = string.Empty;
		/// <summary>
		/// Both arrays start empty, not null; nothing in this class ties their lengths to each
		/// other.
		/// </summary>
		public string[] pSkus = new string[0];
		public int[] nPayCoins = new int[0];
		public M2C_GetPayingList()
		{
			ID = ProtocolID.M2C_GetPayingList ;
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
			packer.Pack_int64 (LoginID);
			packer.Pack_string (pName);
			packer.PackArray (pSkus);
			packer.PackArray (nPayCoins);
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
			LoginID = Unpacker.Get_int64 ();
			pName = Unpacker.Get_string ();
			// Each array is read whole before the next field, so nPayCoins starts where pSkus
			// ended.
			pSkus = Unpacker.GetArray_string ();
			nPayCoins = Unpacker.GetArray_int32 ();
		}

		public override string DefaultToString ()
		{
			string strData = base.DefaultToString ();
			if (strData != string.Empty) {
				strData = "{" + strData + "},";
			} else {
				strData = "{},";
			}
			strData += LoginID.ToString ("x") + ",";
			// pName is written as it stands between commas, while LoginID before it prints as hex.
			strData += pName + ",";
			strData += ArrayToString (pSkus) + ",";
			strData += ArrayToString (nPayCoins) + ",";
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
			if (!ParseLong (ref p, ref LoginID)) {
				return false;
			}
			if (!ParseString (ref p, ref pName)) {
				return false;
			}
			if (!ParseArray (ref p, out pSkus)) {
				return false;
			}
			// Both arrays are assigned through out, replacing the previous arrays even when
			// parsing stops early.
			if (!ParseArray (ref p, out nPayCoins)) {
				return false;
			}
			return true;
		}

	}
}
