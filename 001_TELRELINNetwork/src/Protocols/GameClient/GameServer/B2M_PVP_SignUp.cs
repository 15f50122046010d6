/*
 * Handles a sign-up message that adds no fields of its own. Its binary form is an optional 32-bit
 * ID followed by the base members, and its text form is the base text in braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// B2M协议定义: B2M_PVP_SignUp，类型(按位或):
	/// </summary>
	public class B2M_PVP_SignUp: ProtocolBase
	{
		public B2M_PVP_SignUp()
		{
			ID = ProtocolID.B2M_PVP_SignUp;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32((uint)ID);
			}
			PackMembers( ref packer );
			// The packed bytes are kept in Data rather than returned.
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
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

			
			return str;
		}

		public override bool DefaultParse(ref string p)
		{
			// Empty input counts as success. Otherwise a leading brace hands the inner text to the
			// base parser, and then the text up to the first "}," is skipped.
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
			
				
			return true;
		}
	}

}
