/*
 * Wraps a single array of DB_QUEST_DATA records as a message, packed and unpacked after the base
 * members and printed or parsed as one array field after the braced base part.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer{
/// (MapServer->Client)加载玩家任务数据
	public class M2C_LoadQuestData : ProtocolBase
	{
		/// <summary>
		/// Starts empty, so a freshly built message packs and prints an empty array instead of
		/// null.
		/// </summary>
		public DB_QUEST_DATA[] QuestDatas = new DB_QUEST_DATA[0];
		public M2C_LoadQuestData()
		{
			ID = ProtocolID.M2C_LoadQuestData ;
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
			packer.PackArray (QuestDatas);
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
			// Elements come back through the generic ProtocolBase array reader typed to
			// DB_QUEST_DATA, replacing the previous array.
			QuestDatas = Unpacker.GetArray_ProtocolBase <DB_QUEST_DATA>();
		}

		public override string DefaultToString ()
		{
			string strData = base.DefaultToString ();
			if (strData != string.Empty) {
				strData = "{" + strData + "},";
			} else {
				strData = "{},";
			}
			strData += ArrayToString (QuestDatas) + ",";
			return strData;
		}

		public override bool DefaultParse (ref string p)
		{
			// Empty text returns true and leaves QuestDatas unchanged.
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
			if (!ParseArray (ref p, out QuestDatas)) {
				return false;
			}
			return true;
		}

	}
}
