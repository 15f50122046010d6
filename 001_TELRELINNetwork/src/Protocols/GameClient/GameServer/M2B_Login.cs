/*
 * Moves two one-byte values, an address string and a 16-bit port between binary and text forms.
 * Packing writes an optional 32-bit ID, the base members, cSet, cSubset, pIP and wPort in that
 * order. Unpacking reads the same order and parsing expects it, so all three methods must change
 * together when a field is added.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2B协议定义: M2B_Login，类型(按位或):
	/// </summary>
	public class M2B_Login: ProtocolBase
	{
		public byte cSet;
		public byte cSubset;
		/// <summary>
		/// Unlike the fields of the same kind in the neighbouring messages, pIP has no initializer
		/// and so starts as null.
		/// </summary>
		public string pIP;
		public ushort wPort;

		public M2B_Login()
		{
			ID = ProtocolID.M2B_Login;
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
			packer.Pack_byte(cSet);
			packer.Pack_byte(cSubset);
			packer.Pack_string(pIP);
			packer.Pack_uint16(wPort);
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
			cSet =	Unpacker.Get_byte();
			cSubset =	Unpacker.Get_byte();
			pIP =	Unpacker.Get_string();
			wPort =	Unpacker.Get_uint16();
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

			// With an empty base, cSet 1, cSubset 2, pIP "host" and wPort 80 give
			// "{},1,2,host,50,".
			str += cSet.ToString("x") + ",";
			str += cSubset.ToString("x") + ",";
			str += pIP + ",";
			str += wPort.ToString("x") + ",";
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
			
			// The bytes are parsed first, so a failure there returns false before pIP and wPort
			// are touched.
			if( !ParseByte(ref p, ref cSet) ) 
				return false;
			if( !ParseByte(ref p, ref cSubset) ) 
				return false;
			if( !ParseString(ref p, ref pIP) ) 
				return false;
			if( !ParseUShort(ref p, ref wPort) ) 
				return false;
				
			return true;
		}
	}

}
