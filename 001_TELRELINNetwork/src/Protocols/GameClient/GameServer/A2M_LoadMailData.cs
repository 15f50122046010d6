/*
 * Carries one DB_MAIL record after the base members. In binary the record is packed and read with
 * the ID flag false, so it has no ID header of its own. In text the record's ToString output is
 * wrapped in braces and read back with ParseProtocol.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_LoadMailData: ProtocolToClient
	{
		public DB_MAIL			aMail;
		

		#region init
		public A2M_LoadMailData()
		{
			ID = ProtocolID.A2M_LoadMailData;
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
			// The false flag must match the GetProtocolBase call in UnpackMembers or the reader
			// drifts by four bytes.
			packer.PackProtocolBase(aMail, false);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Records how far into UnpackData this message reached.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aMail = Unpacker.GetProtocolBase<DB_MAIL>(false);
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			// Wrapping the nested text in braces keeps its commas apart from this message's own
			// fields.
			str += "{" + aMail.ToString() + "},";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// An empty string is accepted and aMail keeps its old value.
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
			
			// Reads back the brace clause that DefaultToString wrote for aMail.
			if ( !ParseProtocol<DB_MAIL>(ref p, out aMail)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
