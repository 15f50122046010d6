/*
 * Converts a message with one text field, msg, between a binary buffer and a comma-separated text
 * form. DefaultPack and DefaultUnpack share one layout: an optional 32-bit ID, then the base
 * members, then msg. The text form wraps the base text in braces and appends msg.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// B2C协议定义: B2C_BSGameLogin，类型(按位或):
	/// </summary>
	public class B2C_BSGameLogin: ProtocolBase
	{
		public string msg;

		public B2C_BSGameLogin()
		{
			ID = ProtocolID.B2C_BSGameLogin;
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
			packer.Pack_string(msg);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers( ref unpacker );
			// UnpackedIndex records the unpacker's position after the last field read, so a caller
			// can see how many bytes this message used.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			msg = Unpacker.Get_string();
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

			str += msg + ",";
			return str;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string returns true and leaves msg untouched.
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
			
			if( !ParseString(ref p, ref msg) ) 
				return false;
				
			return true;
		}
	}

}
