/*
 * Encodes an acknowledgement flag and a one-byte server value in binary and in comma-separated
 * text. Packing writes an optional 32-bit ID, the base members, bAck, then cServer. Unpacking
 * reads the same sequence, and parsing expects it in the text.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// B2M协议定义: B2M_Login，类型(按位或):
	/// </summary>
	public class B2M_Login: ProtocolBase
	{
		public bool bAck = new bool();
		public byte cServer;

		public B2M_Login()
		{
			ID = ProtocolID.B2M_Login;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32((uint)ID);
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_boolean(bAck);
			packer.Pack_byte(cServer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			bAck =	Unpacker.Get_boolean();
			cServer =	Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if( str != string.Empty )
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}

			// The flag is written as "1" or "0" rather than true or false. For example, bAck true
			// and cServer 10 give "1,a," after the braced base text.
			str += (bAck ? "1," : "0,");
			str += cServer.ToString("x") + ",";
			return str;
		}

		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) 
				return true;
			
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if( !base.DefaultParse(ref p) ) 
					return false;
				int i = p.IndexOf("},");
				if( i >= 0 ) p = p.Substring(i+2);
			}
			
			// Parsing stops at the first field that fails and returns false, without restoring
			// fields read earlier.
			if( !ParseBool(ref p, ref bAck) ) 
				return false;
			if( !ParseByte(ref p, ref cServer) ) 
				return false;
				
			return true;
		}
	}

}
