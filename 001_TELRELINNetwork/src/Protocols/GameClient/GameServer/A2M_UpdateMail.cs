/*
 * Carries a single int, MailCount, after the base members. The binary form packs it as a 32-bit
 * int. The text form writes it in lowercase hex followed by a comma, and ParseInt reads it back.
 */
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_UpdateMail: ProtocolToClient
	{
		public int			MailCount;
		

		#region init
		public A2M_UpdateMail()
		{
			ID = ProtocolID.A2M_UpdateMail;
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
			// The only field, written after whatever the base class packs.
			packer.Pack_int32(MailCount);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID){
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// Keeps the reader's end position, which a caller can use to find any bytes after this
			// message.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			MailCount = Unpacker.Get_int32();
			
		}
		#endregion

		#region parse string
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty) str = "{" + str + "},";
			else str = "{},";
			
			// Hex, e.g. MailCount 255 is written as "ff,".
			str += MailCount.ToString("x") + ",";
			
			return str;
		}
		public override bool DefaultParse(ref string p)
		{
			// Empty text is treated as success and MailCount keeps its value.
			if (p == string.Empty) return true;


			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				// Skips up to and past the first "}" followed by a comma that ends the base
				// clause.
				int indexClauseEnd = p.IndexOf("},");
				if (indexClauseEnd >= 0)
					p = p.Substring(indexClauseEnd + 2);
			}
			
			// Reads the hex value that DefaultToString produced.
			if ( !ParseInt(ref p, ref MailCount)) return false;
			
			return true;
		}
		#endregion
		
		
	}
}
