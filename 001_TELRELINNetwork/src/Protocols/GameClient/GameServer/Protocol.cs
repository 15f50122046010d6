/*
 * Defines message classes that each carry a fixed set of fields and convert them to and from a
 * binary buffer and a comma-separated text form. Each class follows the same pattern. The
 * constructor stamps its ProtocolID. DefaultPack optionally writes that ID as an unsigned 32-bit
 * value and then calls PackMembers, which writes the base class's fields before this class's own.
 * DefaultUnpack and UnpackMembers read the same sequence back and record how far the reader got.
 * DefaultToString and DefaultParse are the text pair: the base part is wrapped in braces, each
 * field is followed by a comma, and parsing consumes the string from the front in the same order.
 */
using UnityEngine;

using System;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	///		获取温馨提示列表
	/// </summary>
	public class M2A_GetInviteeForRange: ProtocolToClient
	{
		/// <summary> 获取列表位置开始 </summary> 
		public DB_InviteReward[] InviteeRewardData;	 
 

		/// <summary>
		/// The constructor fixes which message this object is, and gives the array a starting value
		/// so the object is usable before anything is unpacked into it.
		/// </summary>
		public M2A_GetInviteeForRange() 
		{ 
			// This is the value DefaultPack writes as the leading U32 when packID is true;
			// DefaultUnpack overwrites it from the buffer when unpackID is true.
			this.ID = ProtocolID.M2A_GetInviteeForRange;
			// A zero-length array rather than null, so a freshly built message already holds an
			// array with no entries.
			InviteeRewardData = new DB_InviteReward[0];
			 
		} 
	
		/// <summary>
		/// Builds the wire form and stores it in Data. With packID true the buffer is the ID
		/// followed by the members; with false it holds only the members.
		/// </summary>
		public override void DefaultPack(bool packID) 
		{ 
			// A new packer is made on each call, so calling DefaultPack again replaces Data
			// instead of appending to it.
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			// Members go after the optional ID. The reader must be given the same choice through
			// unpackID, because nothing in the bytes says whether an ID is present, and a mismatch
			// shifts every later field.
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			// Base fields come first. UnpackMembers calls its base at the same point, which keeps
			// the byte order identical on both sides.
			base.PackMembers(ref packer);
				// The array is written as one unit by PackArray and read back as one unit by
				// GetArray_ProtocolBase, so the element type DB_InviteReward must match on both
				// sides.
				packer.PackArray( InviteeRewardData);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			// Reading starts at the beginning of UnpackData.
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				// Replaces the ID set by the constructor with the one found in the buffer, so
				// after unpacking ID reflects the data rather than the class.
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			// Records where reading stopped, which tells the caller how many bytes of UnpackData
			// this message used; any bytes after that point are not read.
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				// Replaces the constructor's empty array with a new one built from the buffer.
				InviteeRewardData = unpacker.GetArray_ProtocolBase<DB_InviteReward>();
 
		} 
	
		/// <summary>
		/// Produces the base part in braces plus a comma, then one entry per field with a trailing
		/// comma. An empty base gives the prefix "{},", so this message prints as "{}," followed by
		/// the ArrayToString text and a final comma.
		/// </summary>
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测array InviteeRewardData
				mystr += ArrayToString( InviteeRewardData ) + ",";
			return mystr;
		} 
	
		/// <summary>
		/// Reads fields from the front of p and leaves p pointing past what was consumed. Returns
		/// false at the first field that fails; fields parsed before the failure keep their new
		/// values.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			// The do/while(false) lets each failed step break straight to the shared return false
   			// at the bottom.
   			do
   			{ 
				// An empty string counts as success and leaves every field unchanged, so parsing
				// "" returns true without assigning anything.
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					// Drops the opening brace that DefaultToString puts before the base text.
					p = p.Substring(1);
				
					// The base parser consumes its own fields from p; if it fails, the whole parse
					// fails.
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					// Skips to just past the first "}," found, so "},1a," becomes "1a,". If none
					// is found, p stays where the base parser left it and field parsing starts
					// from there.
					if (index >= 0) p = p.Substring(index + 2);
				}
				// 检测array InviteeRewardData
				  if (!ParseArray<DB_InviteReward>(ref p, out InviteeRewardData)) break; 
  
				// Reached only when every field has parsed.
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	///		玩家输入温馨提示码 Login Client ==> M_Server
	/// </summary>
	public class M2A_EnterInviteRewardCode: ProtocolToClient
	{
		/// <summary> 温馨提示码 </summary> 
		public Int64 lCode;	 
 

		/// <summary>
		/// lCode has no initializer, so it is 0 until it is set or unpacked.
		/// </summary>
		public M2A_EnterInviteRewardCode() 
		{ 
			this.ID = ProtocolID.M2A_EnterInviteRewardCode;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				// The code travels as a signed 64-bit integer and is read back with Get_int64 at
				// the same position in UnpackMembers.
				packer.Pack_int64(lCode);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				lCode = unpacker.Get_int64();
 
		} 
	
		/// <summary>
		/// lCode prints in lowercase hexadecimal, so 255 becomes "ff". A negative value prints in
		/// two's-complement form, so -1 becomes sixteen f characters.
		/// </summary>
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测整数lCode
				mystr += lCode.ToString("x") + ","; 
 
			return mystr;
		} 
	
		/// <summary>
		/// ParseLong reads lCode back from the text DefaultToString wrote, so the two methods must
		/// keep the same field order and number format.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}


 
				// 检测整数lCode
					if (!ParseLong(ref p, ref lCode)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	///		获得温馨提示奖励 M_Server ==> DB_Server
	/// </summary>
	public class A2M_EnterInviteRewardCode: ProtocolToClient
	{
		/// <summary> 获得温馨提示个数 </summary> 
		public Int32 nNumOfEnterIC;
		/// <summary>已经发送的温馨提示个数</summary> 
		public Int32 nNumOfEnteredIC;
		/// <summary>温馨提示码奖励结果,0成功，1 已经发放所有奖励，还有人没有领取 2 所有人都领取完奖励了 3 错误码</summary> 
		public byte cResult;
		/// <summary> 温馨提示码获得的奖励 </summary> 
		public DB_InviteReward[] InviteRewardData;	 
 

		/// <summary>
		/// Both counts and cResult start at 0, and the reward array starts empty rather than null.
		/// </summary>
		public A2M_EnterInviteRewardCode() 
		{ 
			this.ID = ProtocolID.A2M_EnterInviteRewardCode;
			InviteRewardData = new DB_InviteReward[0];
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				// The three scalars are written before the array. UnpackMembers reads them in the
				// same order, so swapping any two lines on only one side would scramble the
				// values.
				packer.Pack_int32(nNumOfEnterIC);
				packer.Pack_int32(nNumOfEnteredIC);
				// cResult is a single byte, so only values 0 through 255 can be carried.
				packer.Pack_byte(cResult);
				packer.PackArray( InviteRewardData);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				nNumOfEnterIC = unpacker.Get_int32();
				nNumOfEnteredIC = unpacker.Get_int32();
				cResult = unpacker.Get_byte();
				// The array is read last, after the three scalars, matching where PackMembers
				// placed it.
				InviteRewardData = unpacker.GetArray_ProtocolBase<DB_InviteReward>();
 
		} 
	
		/// <summary>
		/// For example, nNumOfEnterIC 10, nNumOfEnteredIC 3 and cResult 0 print as "a,3,0," after
		/// the base prefix, followed by the array text and a comma.
		/// </summary>
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测整数nNumOfEnterIC
				mystr += nNumOfEnterIC.ToString("x") + ","; 
			// 检测整数nNumOfEnteredIC
				mystr += nNumOfEnteredIC.ToString("x") + ","; 
			// 检测整数cResult
				mystr += cResult.ToString("x") + ","; 
			// 检测array InviteRewardData
				mystr += ArrayToString( InviteRewardData ) + ",";
			return mystr;
		} 
	
		/// <summary>
		/// Parses in the same order DefaultToString prints: two ints, the result byte, then the
		/// reward array.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}


 
				// 检测整数nNumOfEnterIC
					if (!ParseInt(ref p, ref nNumOfEnterIC)) break; 
 
				// 检测整数nNumOfEnteredIC
					if (!ParseInt(ref p, ref nNumOfEnteredIC)) break; 
 
				// 检测整数cResult
					if (!ParseByte(ref p, ref cResult)) break; 
 
				// 检测array InviteRewardData
				  if (!ParseArray<DB_InviteReward>(ref p, out InviteRewardData)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	///		玩家输入温馨提示码 Login Server ==> Client
	/// </summary>
	public class M2C_EnterInviteRewardCode: ProtocolToClient
	{
		/// <summary> 获得温馨提示个数 </summary> 
		public Int32 nNumOfEnterIC;
		/// <summary>已经发送的温馨提示个数</summary> 
		public Int32 nNumOfEnteredIC;
		/// <summary>温馨提示码奖励结果,0成功，1 已经发放所有奖励，还有人没有领取 2 所有人都领取完奖励了 3 错误码</summary> 
		public byte cResult;
		/// <summary> 更新的任务数据 </summary> 
		public DB_QUEST_DATA[] QuestData;	 
 

		/// <summary>
		/// Unlike the reward-carrying constructors above, this one leaves QuestData null until it
		/// is set or unpacked.
		/// </summary>
		public M2C_EnterInviteRewardCode() 
		{ 
			this.ID = ProtocolID.M2C_EnterInviteRewardCode;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				packer.Pack_int32(nNumOfEnterIC);
				packer.Pack_int32(nNumOfEnteredIC);
				packer.Pack_byte(cResult);
				// The payload array holds DB_QUEST_DATA rather than the reward type used in
				// A2M_EnterInviteRewardCode, while the three scalars before it are laid out the
				// same way in both classes.
				packer.PackArray( QuestData);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				nNumOfEnterIC = unpacker.Get_int32();
				nNumOfEnteredIC = unpacker.Get_int32();
				cResult = unpacker.Get_byte();
				// QuestData is replaced wholesale by the array read from the buffer.
				QuestData = unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
 
		} 
	
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测整数nNumOfEnterIC
				mystr += nNumOfEnterIC.ToString("x") + ","; 
			// 检测整数nNumOfEnteredIC
				mystr += nNumOfEnteredIC.ToString("x") + ","; 
			// 检测整数cResult
				mystr += cResult.ToString("x") + ","; 
			// 检测array QuestData
				mystr += ArrayToString( QuestData ) + ",";
			return mystr;
		} 
	
		/// <summary>
		/// Same field order as the A2M_EnterInviteRewardCode parser; the only difference is the
		/// element type handed to ParseArray.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}


 
				// 检测整数nNumOfEnterIC
					if (!ParseInt(ref p, ref nNumOfEnterIC)) break; 
 
				// 检测整数nNumOfEnteredIC
					if (!ParseInt(ref p, ref nNumOfEnteredIC)) break; 
 
				// 检测整数cResult
					if (!ParseByte(ref p, ref cResult)) break; 
 
				// 检测array QuestData
				  if (!ParseArray<DB_QUEST_DATA>(ref p, out QuestData)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	///		Free
	/// </summary>
	public class M2C_ReloadItemData: ProtocolBase
	{
		/// <summary> Free </summary> 
		public DB_ITEM_DATA[] ItemData;	 
 

		/// <summary>
		/// ItemData has no initializer, so it stays null until it is assigned or unpacked.
		/// </summary>
		public M2C_ReloadItemData() 
		{ 
			this.ID = ProtocolID.M2C_ReloadItemData;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				// The whole payload after the base fields is one array of DB_ITEM_DATA.
				packer.PackArray( ItemData);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				ItemData = unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
 
		} 
	
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测array ItemData
				mystr += ArrayToString( ItemData ) + ",";
			return mystr;
		} 
	
		/// <summary>
		/// Only one field follows the base part, so success here means the item array parsed.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}
				// 检测array ItemData
				  if (!ParseArray<DB_ITEM_DATA>(ref p, out ItemData)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	/// Carries a signed login_id and an unsigned EndPointID; the binary and text methods all handle
	/// them in that order.
	/// </summary>
	public class M2A_LoadItemData: ProtocolBase
	{
		/// <summary> 玩家LOGIN id </summary> 
		public Int64 login_id;
		/// <summary> EndpointID </summary> 
		public UInt64 EndPointID;	 
 

		public M2A_LoadItemData() 
		{ 
			this.ID = ProtocolID.M2A_LoadItemData;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				packer.Pack_int64(login_id);
				// EndPointID uses the unsigned 64-bit pack and read calls, matching its UInt64
				// field type.
				packer.Pack_uint64(EndPointID);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				login_id = unpacker.Get_int64();
				EndPointID = unpacker.Get_uint64();
 
		} 
	
		/// <summary>
		/// Both values print as lowercase hex; an EndPointID of 4096 appears as "1000,".
		/// </summary>
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测整数login_id
				mystr += login_id.ToString("x") + ","; 
			// 检测整数EndPointID
				mystr += EndPointID.ToString("x") + ","; 
 
			return mystr;
		} 
	
		/// <summary>
		/// ParseLong and ParseULong are chosen to match the signed and unsigned field types.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}


 
				// 检测整数login_id
					if (!ParseLong(ref p, ref login_id)) break; 
 
				// 检测整数EndPointID
					if (!ParseULong(ref p, ref EndPointID)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	/// Pairs an item array with an EndPointID. Unlike M2A_LoadItemData, the array comes first and
	/// the ID follows it, in both the binary and the text forms.
	/// </summary>
	public class A2M_LoadItemData: ProtocolToClient
	{
		/// <summary> Free </summary> 
		public DB_ITEM_DATA[] ItemData;
		/// <summary> Free </summary> 
		public UInt64 EndPointID;	 
 

		public A2M_LoadItemData() 
		{ 
			this.ID = ProtocolID.A2M_LoadItemData;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				packer.PackArray( ItemData);
				// EndPointID is written after the whole array, so it is found on read only once
				// the array has been fully consumed.
				packer.Pack_uint64(EndPointID);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				ItemData = unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
				EndPointID = unpacker.Get_uint64();
 
		} 
	
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测array ItemData
				mystr += ArrayToString( ItemData ) + ",";
			// 检测整数EndPointID
				mystr += EndPointID.ToString("x") + ","; 
 
			return mystr;
		} 
	
		/// <summary>
		/// The array must parse before ParseULong sees the EndPointID text, mirroring the print
		/// order.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}
				// 检测array ItemData
				  if (!ParseArray<DB_ITEM_DATA>(ref p, out ItemData)) break; 
 
				// 检测整数EndPointID
					if (!ParseULong(ref p, ref EndPointID)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	/// Holds five scalar fields of mixed width, handled in one fixed sequence by pack, unpack,
	/// print and parse: lid, lAid, uMapID, cRate, lResetTime.
	/// </summary>
	public class DB_MAP_DATA: ProtocolBase
	{
		/// <summary> 流水 </summary> 
		public Int64 lid;
		/// <summary> 账号ID </summary> 
		public Int64 lAid;
		/// <summary> 无相玩法_地图ID </summary> 
		public uint uMapID;
		/// <summary> 无相玩法_人换妖概率 </summary> 
		public byte cRate;
		/// <summary> 无相玩法_上次重置时间 </summary> 
		public Int64 lResetTime;	 
 

		public DB_MAP_DATA() 
		{ 
			this.ID = ProtocolID.DB_MAP_DATA;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				packer.Pack_int64(lid);
				packer.Pack_int64(lAid);
				packer.Pack_uint32(uMapID);
				// cRate is one byte, so its range is 0 to 255.
				packer.Pack_byte(cRate);
				packer.Pack_int64(lResetTime);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				lid = unpacker.Get_int64();
				lAid = unpacker.Get_int64();
				uMapID = unpacker.Get_uint32();
				cRate = unpacker.Get_byte();
				lResetTime = unpacker.Get_int64();
 
		} 
	
		/// <summary>
		/// Example: lid 1, lAid 2, uMapID 300, cRate 50 and lResetTime 0 print as "1,2,12c,32,0,"
		/// after the base prefix.
		/// </summary>
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测整数lid
				mystr += lid.ToString("x") + ","; 
			// 检测整数lAid
				mystr += lAid.ToString("x") + ","; 
			// 检测整数uMapID
				mystr += uMapID.ToString("x") + ","; 
			// 检测整数cRate
				mystr += cRate.ToString("x") + ","; 
			// 检测整数lResetTime
				mystr += lResetTime.ToString("x") + ","; 
 
			return mystr;
		} 
	
		/// <summary>
		/// Each parse call matches its field's type (long, uint, byte), and they run in the same
		/// order that DefaultToString writes.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}


 
				// 检测整数lid
					if (!ParseLong(ref p, ref lid)) break; 
 
				// 检测整数lAid
					if (!ParseLong(ref p, ref lAid)) break; 
 
				// 检测整数uMapID
					if (!ParseUInt(ref p, ref uMapID)) break; 
 
				// 检测整数cRate
					if (!ParseByte(ref p, ref cRate)) break; 
 
				// 检测整数lResetTime
					if (!ParseLong(ref p, ref lResetTime)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	///		Free
	/// </summary>
	public class A2M_LoadTechData: ProtocolToClient
	{
		/// <summary> Login ID </summary> 
		public Int64[] lMenberIDs;
		/// <summary> Free </summary> 
		public DB_TECH_DATA[] TechData;	 
 

		/// <summary>
		/// Both arrays start empty rather than null.
		/// </summary>
		public A2M_LoadTechData() 
		{ 
			this.ID = ProtocolID.A2M_LoadTechData;
			lMenberIDs = new Int64[0];
			TechData = new DB_TECH_DATA[0];
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				// lMenberIDs is a plain Int64 array read back with GetArray_int64, while TechData
				// holds protocol objects read with GetArray_ProtocolBase; the two reads cannot be
				// swapped.
				packer.PackArray( lMenberIDs);
				packer.PackArray( TechData);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				lMenberIDs = unpacker.GetArray_int64();
				TechData = unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
 
		} 
	
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测array lMenberIDs
				mystr += ArrayToString( lMenberIDs ) + ",";
			// 检测array TechData
				mystr += ArrayToString( TechData ) + ",";
			return mystr;
		} 
	
		/// <summary>
		/// The non-generic ParseArray overload handles the Int64 array and the generic one handles
		/// TechData, in that order.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}
				// 检测array lMenberIDs
				  if (!ParseArray(ref p, out lMenberIDs)) break; 
 
				// 检测array TechData
				  if (!ParseArray<DB_TECH_DATA>(ref p, out TechData)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	///		客户端更新玩家登录时间
	/// </summary>
	public class M2C_UpdateLoginTime: ProtocolBase
	{
		/// <summary> 账号ID </summary> 
		public Int64 lAccID;
		/// <summary> 账号登录时间 </summary> 
		public Int64 lLoginTime;
		/// <summary> 账号ID </summary> 
		public uint uID;
		/// <summary> 账号子流水 </summary> 
		public byte cSubSet;	 
 

		public M2C_UpdateLoginTime() 
		{ 
			this.ID = ProtocolID.M2C_UpdateLoginTime;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			// Two Int64 values, then a UInt32 and a byte, in this order on both the pack and
			// unpack sides.
			base.PackMembers(ref packer);
				packer.Pack_int64(lAccID);
				packer.Pack_int64(lLoginTime);
				packer.Pack_uint32(uID);
				packer.Pack_byte(cSubSet);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				lAccID = unpacker.Get_int64();
				lLoginTime = unpacker.Get_int64();
				uID = unpacker.Get_uint32();
				cSubSet = unpacker.Get_byte();
 
		} 
	
		/// <summary>
		/// lAccID 16 with lLoginTime 0, uID 1 and cSubSet 2 prints as "10,0,1,2," after the base
		/// prefix.
		/// </summary>
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测整数lAccID
				mystr += lAccID.ToString("x") + ","; 
			// 检测整数lLoginTime
				mystr += lLoginTime.ToString("x") + ","; 
			// 检测整数uID
				mystr += uID.ToString("x") + ","; 
			// 检测整数cSubSet
				mystr += cSubSet.ToString("x") + ","; 
 
			return mystr;
		} 
	
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}


 
				// 检测整数lAccID
					if (!ParseLong(ref p, ref lAccID)) break; 
 
				// 检测整数lLoginTime
					if (!ParseLong(ref p, ref lLoginTime)) break; 
 
				// 检测整数uID
					if (!ParseUInt(ref p, ref uID)) break; 
 
				// 检测整数cSubSet
					if (!ParseByte(ref p, ref cSubSet)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	///		温馨通知 -- 频道聊天消息，全世界广播
	/// </summary>
	public class M2A_RadioChat: ProtocolBase
	{
		/// <summary> 玩家的昵称 </summary> 
		public string  pSname;
		/// <summary> 聊天内容 超过60个字 会从第60个字之后，截取掉 </summary> 
		public string  pContent;	 
 

		/// <summary>
		/// Neither string has an initializer, so both stay null until they are set or unpacked.
		/// </summary>
		public M2A_RadioChat() 
		{ 
			this.ID = ProtocolID.M2A_RadioChat;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				// The name is written before the content and read back in that order, so the first
				// string must be fully consumed before the second begins.
				packer.Pack_string( pSname );
				packer.Pack_string( pContent );
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				pSname = unpacker.Get_string();
				pContent = unpacker.Get_string();
 
		} 
	
		/// <summary>
		/// Strings are appended exactly as stored, with no hex conversion or braces, each followed
		/// by a comma; a null string adds nothing before its comma.
		/// </summary>
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测非空string
				mystr += pSname + ",";
			// 检测非空string
				mystr += pContent + ",";
			return mystr;
		} 
	
		/// <summary>
		/// ParseString reads each string field in turn from the front of p.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}
				// 检测非空string pSname
					if (!ParseString(ref p, ref pSname)) break; 
 
				// 检测非空string pContent
					if (!ParseString(ref p, ref pContent)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};
		/// <summary>
	///		修改签名请求
	/// </summary>
	public class C2M_ChangeMessage: ProtocolBase
	{
		/// <summary> 新签名 </summary> 
		public string  pMessage = string.Empty;	 
 

		/// <summary>
		/// pMessage is initialized to an empty string, so it is non-null from construction until
		/// UnpackMembers or DefaultParse assigns it.
		/// </summary>
		public C2M_ChangeMessage() 
		{ 
			this.ID = ProtocolID.C2M_ChangeMessage;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				packer.Pack_string( pMessage );
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				pMessage = unpacker.Get_string();
 
		} 
	
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测非空string
				mystr += pMessage + ",";
			return mystr;
		} 
	
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}
				// 检测非空string pMessage
					if (!ParseString(ref p, ref pMessage)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	///		修改签名请求
	/// </summary>
	public class M2A_ChangeMessage: ProtocolBase
	{
		/// <summary> 玩家LOGIN id </summary> 
		public Int64 login_id;
		/// <summary> 新签名 </summary> 
		public string  pMessage = string.Empty;	 
 

		public M2A_ChangeMessage() 
		{ 
			this.ID = ProtocolID.M2A_ChangeMessage;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				// login_id precedes pMessage on the wire and in the text form, whereas
				// C2M_ChangeMessage carries only the message.
				packer.Pack_int64(login_id);
				packer.Pack_string( pMessage );
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				login_id = unpacker.Get_int64();
				pMessage = unpacker.Get_string();
 
		} 
	
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测整数login_id
				mystr += login_id.ToString("x") + ","; 
			// 检测非空string
				mystr += pMessage + ",";
			return mystr;
		} 
	
		/// <summary>
		/// Parses login_id as hex-formatted long text first, then the string, matching
		/// DefaultToString.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}


 
				// 检测整数login_id
					if (!ParseLong(ref p, ref login_id)) break; 
 
				// 检测非空string pMessage
					if (!ParseString(ref p, ref pMessage)) break; 
  
				return true;
			}while(false);
 
			return false;
		}  
 
	};

	/// <summary>
	///		修改签名成功返回
	/// </summary>
	public class M2C_ChangeMessage: ProtocolBase
	{
		/// <summary> 玩家新数据 </summary> 
		public M2C_SelfData  SelfData = new M2C_SelfData();	 
 

		/// <summary>
		/// SelfData is created by its field initializer, so a new message already holds a nested
		/// M2C_SelfData instance.
		/// </summary>
		public M2C_ChangeMessage() 
		{ 
			this.ID = ProtocolID.M2C_ChangeMessage;
			 
		} 
	
		public override void DefaultPack(bool packID) 
		{ 
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((UInt32)ID);
				}
			PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		} 
	
		public override void PackMembers(ref BinaryPacker packer) 
		{ 
			base.PackMembers(ref packer);
				// SelfData is packed as a nested protocol with the flag false. GetProtocolBase in
				// UnpackMembers is given false as well, and the two flags must match for the
				// nested bytes to line up.
				packer.PackProtocolBase( SelfData ,false);
 
		} 
	
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID) 
		{ 
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
				}
			UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		} 
	
		public override void UnpackMembers(ref BinaryUnpacker unpacker) 
		{ 
			base.UnpackMembers(ref unpacker);
				// Replaces the initializer's instance with the one read from the buffer.
				SelfData = unpacker.GetProtocolBase<M2C_SelfData>(false);
 
		} 
	
		/// <summary>
		/// The nested object's own ToString output is wrapped in braces and followed by a comma,
		/// the same shape used for the base part.
		/// </summary>
		public override string DefaultToString() 
		{ 
			string mystr = base.DefaultToString();
			//非空说明上层协议体填充了一些字符串
			if (mystr != string.Empty )
				mystr = "{" + mystr + "},";
			else	//否则上层协议体就是一个{}
			mystr = "{},";
			// 检测ProtocolBase SelfData
				mystr += "{" + SelfData.ToString() + "},";
 
			return mystr;
		} 
	
		/// <summary>
		/// ParseProtocol reads the nested SelfData from p and assigns it through out, replacing the
		/// initializer's instance.
		/// </summary>
		public override bool DefaultParse(ref string p) 
		{ 
			
   			do
   			{ 
				if ( p == string.Empty )
					return true;
				
				// 检测protocol的基类是否解析成功
				if (p[0] == '{')
				{
					p = p.Substring(1);
				
					if (!base.DefaultParse(ref p))
		 			break;

					// 跳过'},'
					int index = p.IndexOf("},");
					if (index >= 0) p = p.Substring(index + 2);
				}
				// 检测ProtocolBase SelfData
				  if (!ParseProtocol<M2C_SelfData>(ref p,out SelfData)) break; 
				// Reached only when SelfData has parsed.
				return true;
			}while(false);
 
			return false;
		}  
 
	};


}
