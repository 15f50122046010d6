/*
 * Carries a result code and a 64-bit time value between binary and text forms. Packing writes an
 * optional 32-bit ID, the base members, the byte cResult, then lTime. Unpacking reads them back in
 * that same order, so the two methods must change together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// B2C协议定义: B2C_PVP_SignUp，类型(按位或):
	///   RESULT: SUCCESS=0,ERROR=1,NOHERO=2,ALREADYSIGNUP=3,NOCHOICEHERO=4,
	/// </summary>
	public class B2C_PVP_SignUp: ProtocolBase
	{
		/// <summary>
		/// RESULT lists the codes stored in cResult. The enum is int-based while the field is a
		/// byte, so a code must stay within 0 to 255 to fit.
		/// </summary>
		public enum RESULT { SUCCESS = 0, ERROR = 1, NOHERO = 2, ALREADYSIGNUP = 3, NOCHOICEHERO = 4, };
		public byte cResult;
		public long lTime;		

		public B2C_PVP_SignUp()
		{
			ID = ProtocolID.B2C_PVP_SignUp;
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
			packer.Pack_byte(cResult);
			packer.Pack_int64(lTime);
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
			cResult =	Unpacker.Get_byte();
			lTime =	Unpacker.Get_int64();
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

			// Numbers are written in lowercase hex: with an empty base, cResult 3 and lTime 255
			// give "{},3,ff,".
			str += cResult.ToString("x") + ",";
			str += lTime.ToString("x") + ",";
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
			
			if( !ParseByte(ref p, ref cResult) ) 
				return false;
			if( !ParseLong(ref p, ref lTime) ) 
				return false;
				
			return true;
		}
	}

}
