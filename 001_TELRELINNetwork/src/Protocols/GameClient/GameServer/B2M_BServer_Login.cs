/*
 * Moves a battle server address, its port and a login identifier between a binary buffer and a
 * text form. In both directions the fields follow the base members in the same order: pbattleIP as
 * a string, wbattlePort as an unsigned 16-bit value and loginID as a 64-bit value. Packing may
 * also put a 32-bit ID first.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// B2M协议定义: B2M_BServer_Login，类型(按位或):
	/// </summary>
	public class B2M_BServer_Login: ProtocolBase
	{
		/// <summary>
		/// pbattleIP starts empty rather than null, and the two numbers below start at zero, so a
		/// new instance has a value in every field.
		/// </summary>
		public string pbattleIP = string.Empty;
		public ushort wbattlePort = new ushort();
		public long loginID = new long();		

		public B2M_BServer_Login()
		{
			ID = ProtocolID.B2M_BServer_Login;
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
			packer.Pack_string(pbattleIP);
			packer.Pack_uint16(wbattlePort);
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
			pbattleIP =	Unpacker.Get_string();
			wbattlePort =	Unpacker.Get_uint16();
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

			str += pbattleIP + ",";
			// The port is printed in hex, so port 8080 appears as "1f90".
			str += wbattlePort.ToString("x") + ",";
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
			
			// Fields are parsed in the order DefaultToString writes them. The first one that fails
			// stops parsing and returns false.
			if( !ParseString(ref p, ref pbattleIP) ) 
				return false;
			if( !ParseUShort(ref p, ref wbattlePort) ) 
				return false;
			if( !ParseLong(ref p, ref loginID) ) 
				return false;
				
			return true;
		}
	}

}
