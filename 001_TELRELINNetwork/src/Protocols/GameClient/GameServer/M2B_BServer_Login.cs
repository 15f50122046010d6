/*
 * Carries one 64-bit login identifier between binary and text forms, after an optional 32-bit ID
 * and the base members. Packing, unpacking, printing and parsing all treat loginID as the only
 * field after the base.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2B协议定义: M2B_BServer_Login，类型(按位或):
	/// </summary>
	public class M2B_BServer_Login: ProtocolBase
	{
		public long loginID = new long();		

		public M2B_BServer_Login()
		{
			ID = ProtocolID.M2B_BServer_Login;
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
			packer.Pack_int64(loginID);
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
			loginID =	Unpacker.Get_int64();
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

			// Printed in lowercase hex: a loginID of 4096 gives "1000,", and a negative value
			// prints as its 16-digit two's-complement form.
			str += loginID.ToString("x") + ",";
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
			
			// Returns false if loginID cannot be parsed from what remains after the base text.
			if( !ParseLong(ref p, ref loginID) ) 
				return false;
				
			return true;
		}
	}

}
