/*
 * Carries a signed 32-bit count, iTimes, and an unsigned 32-bit value, uDailyGiftSPID, between
 * binary and text forms. Packing writes an optional ID, the base members, iTimes, then
 * uDailyGiftSPID. Unpacking and parsing follow the same order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// C2M协议定义: C2M_GetPreviousDailyGift，类型(按位或):
	/// </summary>
	public class C2M_GetPreviousDailyGift: ProtocolBase
	{
		public int iTimes;
		public uint uDailyGiftSPID;		

		public C2M_GetPreviousDailyGift()
		{
			ID = ProtocolID.C2M_GetPreviousDailyGift;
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
			// iTimes is signed and uDailyGiftSPID is unsigned. The unpack side reads them with the
			// matching Get_int32 and Get_uint32.
			packer.Pack_int32(iTimes);
			packer.Pack_uint32(uDailyGiftSPID);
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
			iTimes =	Unpacker.Get_int32();
			uDailyGiftSPID =	Unpacker.Get_uint32();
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

			// ToString("x") on a negative int gives its two's-complement hex, so an iTimes of -1
			// prints as "ffffffff".
			str += iTimes.ToString("x") + ",";
			str += uDailyGiftSPID.ToString("x") + ",";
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
			
			// Each field must parse in turn. A failure on iTimes returns false before
			// uDailyGiftSPID is read.
			if( !ParseInt(ref p, ref iTimes) ) 
				return false;
			if( !ParseUInt(ref p, ref uDailyGiftSPID) ) 
				return false;
				
			return true;
		}
	}

}
