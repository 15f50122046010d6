/*
 * Carries one DB_ITEM_DATA record after the base members. Binary nesting leaves out the record's
 * ID, and the read side uses the same false flag. The text form braces the record's ToString
 * output and parses it back with ParseProtocol.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_UpdateItem: ProtocolToClient
	{
		/// <summary>
		/// The single payload; its own PackMembers sets the bytes that follow the base members.
		/// </summary>
		public DB_ITEM_DATA			aItem;
		

		#region init
		public A2M_UpdateItem()
		{
			ID = ProtocolID.A2M_UpdateItem;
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
			// Must mirror the GetProtocolBase call below, ID flag included, or the byte layouts
			// disagree.
			packer.PackProtocolBase(aItem, false);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// The reader's final Index is kept so callers know how many bytes were used.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aItem = Unpacker.GetProtocolBase<DB_ITEM_DATA>(false);
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			// The record text goes inside its own braces so its commas don't split this message's
			// fields.
			str += "{" + aItem.ToString() + "},";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string succeeds without touching aItem.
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
			
			// Reads the braced record clause in the same place DefaultToString put it.
			if ( !ParseProtocol<DB_ITEM_DATA>(ref p, out aItem)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
