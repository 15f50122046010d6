/*
 * Carries an id value, an array of hero IDs and a flag between binary and text forms. After an
 * optional 32-bit ID and the base members, packing writes aid, the lHeroID array, then
 * bIsFakeData. Unpacking reads them in that order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// C2B协议定义: C2B_PVP_SignUp，类型(按位或):
	/// </summary>
	public class C2B_PVP_SignUp: ProtocolBase
	{
		public long aid;
		/// <summary>
		/// Starts with four zeroed entries, but unpacking and parsing replace the whole array, so a
		/// received message may hold an array of any length.
		/// </summary>
		public long[] lHeroID = new long[4];
		public bool bIsFakeData = new bool();		

		public C2B_PVP_SignUp()
		{
			ID = ProtocolID.C2B_PVP_SignUp;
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
			packer.Pack_int64(aid);
			packer.PackArray(lHeroID);
			packer.Pack_boolean(bIsFakeData);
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
			aid =	Unpacker.Get_int64();
			lHeroID =	Unpacker.GetArray_int64();
			bIsFakeData =	Unpacker.Get_boolean();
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

			str += aid.ToString("x") + ",";
			// The array is rendered by ProtocolBase.ArrayToString and followed by a comma like any
			// other field.
			str += ProtocolBase.ArrayToString(lHeroID) + ",";
			str += (bIsFakeData ? "1," : "0,");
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
			
			if( !ParseLong(ref p, ref aid) ) 
				return false;
			// Because lHeroID is passed as out, ParseArray assigns it a new value whenever it
			// returns, including when it returns false.
			if( !ParseArray(ref p, out lHeroID) ) 
				return false;
			if( !ParseBool(ref p, ref bIsFakeData) ) 
				return false;
				
			return true;
		}
	}

}
