/*
 * Defines a message with no fields of its own, so everything it sends is whatever ProtocolToClient
 * packs. It converts to and from bytes, optionally led by a 32-bit protocol ID, and to and from a
 * brace-and-comma text form.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_DeleteMail: ProtocolToClient
	{
		

		#region init
		public A2M_DeleteMail()
		{
			ID = ProtocolID.A2M_DeleteMail;
		}
		#endregion
		#region pack/unpack
		/// <summary>
		/// Data gets the whole buffer, so the ID prefix is in it only when packID is true.
		/// </summary>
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
			
		}
		
		/// <summary>
		/// unpackID must match the packID used when packing, or the first four bytes are read as
		/// the wrong thing.
		/// </summary>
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
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			// An empty base text still yields "{},", so the text always starts with a brace
			// clause.
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and changes nothing.
			if (p == string.Empty) return true;


			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				// Jumps past the first "}," left after the base parse; if there is none, p stays
				// where the base left it.
				int indexClauseEnd = p.IndexOf("},");
				if (indexClauseEnd >= 0)
					p = p.Substring(indexClauseEnd + 2);
			}
			
			
			return true;
		}
		#endregion
		
		
	}
}
