/*
 * Carries a result code, a comment string, a nested M2C_SelfData record and an array of
 * DB_ITEM_DATA entries. Packing writes an optional 32-bit ID, the base members, then these four in
 * order. The nested record is packed with a false flag, and GetProtocolBase receives the same flag
 * when reading. Unpacking uses the matching generic getters in the same order. The text form puts
 * the record in braces and renders the array through ArrayToString.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2C协议定义: M2C_GetPreviousDailyGift，类型(按位或):
	///   RESULT: SUCCESS=0,TICKET_NOT_ENOUGH=1,TIMES_OUT_OF_RANGE=2,BOOK_OUT_OF_DATE=3,ITEM_ERROR=4,
	/// </summary>
	public class M2C_GetPreviousDailyGift: ProtocolBase
	{
		/// <summary>
		/// The enum is byte-based like cResult, so a RESULT value converts to the field without
		/// loss.
		/// </summary>
		public enum RESULT : byte { SUCCESS = 0, TICKET_NOT_ENOUGH = 1, TIMES_OUT_OF_RANGE = 2, BOOK_OUT_OF_DATE = 3, ITEM_ERROR = 4, };
		public byte cResult;
		public string pComment = string.Empty;
		public M2C_SelfData selfData = new M2C_SelfData();
		/// <summary>
		/// Starts as an empty array. Unpacking and parsing replace it with an array of whatever
		/// length arrives.
		/// </summary>
		public DB_ITEM_DATA[] allItem = new DB_ITEM_DATA[0];		

		public M2C_GetPreviousDailyGift()
		{
			ID = ProtocolID.M2C_GetPreviousDailyGift;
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
			packer.Pack_string(pComment);
			packer.PackProtocolBase(selfData, false);
			packer.PackArray(allItem);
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
			pComment =	Unpacker.Get_string();
			selfData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
			allItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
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

			str += cResult.ToString("x") + ",";
			str += pComment + ",";
			// The nested record's ToString output is wrapped in its own braces inside this
			// message's text, ahead of the item array.
			str += "{" + selfData.ToString() + "}" + ",";
			str += ProtocolBase.ArrayToString(allItem) + ",";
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
			if( !ParseString(ref p, ref pComment) ) 
				return false;
			// selfData and allItem are passed as out, so each is reassigned by its parse call
			// whenever that call returns.
			if( !ParseProtocol(ref p, out selfData) ) 
				return false;
			if( !ParseArray(ref p, out allItem) ) 
				return false;
				
			return true;
		}
	}

}
