/*
 * Carries an array of DB_NOTIFY_DATA entries after the base members. In binary it goes through
 * PackArray and GetArray_ProtocolBase. In text it goes through ArrayToString and ParseArray.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2A_Notify: ProtocolBase
	{
		/// <summary>
		/// Starts as an empty array, not null, so a new instance can be packed or printed without
		/// setting it first.
		/// </summary>
		public DB_NOTIFY_DATA[] 	Notifys = new DB_NOTIFY_DATA[0];
		

		#region init
		public M2A_Notify()
		{
			ID = ProtocolID.M2A_Notify;
		}
		#endregion
		#region pack/unpack
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID){
				packer.PackU32((uint)this.ID);
			}
			PackMembers(ref packer);

			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Each element is packed through its own members, so the element layout is set by
			// DB_NOTIFY_DATA.
			packer.PackArray(Notifys);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Replaces the initial empty array with whatever the bytes hold.
			Notifys = Unpacker.GetArray_ProtocolBase<DB_NOTIFY_DATA>();
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			// The whole array becomes one text item followed by a comma.
			str += ArrayToString(Notifys) + ",";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty input succeeds and Notifys keeps its value.
			if (p == string.Empty) return true;


			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int indexClauseEnd = p.IndexOf("},");
				if (indexClauseEnd >= 0)
					p = p.Substring(indexClauseEnd + 2);
			}
			
			// Reads back the array text that ArrayToString produced.
			if ( !ParseArray<DB_NOTIFY_DATA>(ref p, out Notifys)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
