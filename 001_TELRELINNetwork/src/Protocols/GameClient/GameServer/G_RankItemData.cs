using UnityEngine;
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/////////////////////////////////////////////////////////////////////
	///////////////////////请求好友票///////////////////////////////////
	//////////////////////////////////////////////////////////////////// 
	public class A2M_FriendTicket : ProtocolBase
	{
		public long login_id; // 登入ID
		public long lFAid; //送礼好友AID
		public byte cResult; //处理成功？
		public byte cCostType; //消耗类型
		public int addValue; //增加值

		//product构造函数
		public A2M_FriendTicket() 
		{
			ID = ProtocolID.A2M_FriendTicket;
		}


		/// <summary>
		/// Writes the 4-byte protocol ID first only when packID is true. The receiver must call
		/// DefaultUnpack with the same flag, or every later field is read 4 bytes off.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			// After the base fields the members add 22 bytes: 8 (login_id) + 8 (lFAid) + 1
			// (cResult) + 1 (cCostType) + 4 (addValue).
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			// The field order here is the wire layout. UnpackMembers reads in exactly this order,
			// so any reorder, insert or type change must be made on both sides at once.
			packer.Pack_int64(login_id); // 将登入ID放入包中
			packer.Pack_int64(lFAid); // 将送礼好友AID放入包中
			packer.Pack_byte(cResult); // 将处理成功？放入包中
			packer.Pack_byte(cCostType); // 将消耗类型放入包中
			packer.Pack_int32(addValue); // 将增加值放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			// Records how many bytes were consumed, so a caller can tell where this message ends
			// inside a larger buffer.
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			login_id = Unpacker.Get_int64(); // 将包中内容给登入ID赋值
			lFAid = Unpacker.Get_int64(); // 将包中内容给送礼好友AID赋值
			cResult = Unpacker.Get_byte(); // 将包中内容给处理成功？赋值
			cCostType = Unpacker.Get_byte(); // 将包中内容给消耗类型赋值
			addValue = Unpacker.Get_int32(); // 将包中内容给增加值赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//登入ID:long,送礼好友AID:long,处理成功？:byte,消耗类型:byte,增加值:int32,
			string pstr = base.DefaultToString();
			// The base part is always wrapped in braces so DefaultParse can skip it by searching
			// for "},". An empty base still produces "{},", which keeps the field positions fixed.
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			// Values are written in hexadecimal with no prefix. For example, 255 becomes "ff" and
			// -1 as a long becomes "ffffffffffffffff", so the parse helpers must read the same
			// form.
			pstr = pstr + login_id.ToString("x") + ",";
			pstr = pstr + lFAid.ToString("x") + ",";
			pstr = pstr + cResult.ToString("x") + ",";
			pstr = pstr + cCostType.ToString("x") + ",";
			pstr = pstr + addValue.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves every field unchanged.
			if( p == string.Empty ) return true;
                                       
			// The leading '{' is removed before the base parses its own part. The text is then cut
			// just past the first "}," so member parsing starts at login_id. If no "}," is found,
			// p is left where the base parse stopped.
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			// Fields are parsed in the same order DefaultToString writes them. The first failure
			// returns false, and fields already parsed keep their new values.
			if( ParseLong(ref p, ref login_id) == false) return false;
			if( ParseLong(ref p, ref lFAid) == false) return false;
			if( ParseByte(ref p, ref cResult) == false) return false;
			if( ParseByte(ref p, ref cCostType) == false) return false;
			if( ParseInt(ref p, ref addValue) == false) return false;

			return true;
		}

		/// <summary>
		/// Reinterprets the raw cResult byte as the M2C_FriendTicket result enum. A byte with no
		/// matching enum member still casts through as an unnamed value.
		/// </summary>
		public M2C_FriendTicket.RESULT GetAndSetResult
		{
			get { return (M2C_FriendTicket.RESULT)cResult ;}
			set { cResult = (byte) value; }
		}

	}

	/////////////////////////////////////////////////////////////////////
	/////////////////////publicFriend///////////////////////////////////
	//////////////////////////////////////////////////////////////////// 
	public class C2M_PushFriend : ProtocolBase
	{
		/// <summary>
		/// The only payload: the ID of the inviter, packed as 8 bytes after the base fields.
		/// </summary>
		public long lInviteID; // 邀请者名ID

		//product构造函数
		public C2M_PushFriend() 
		{
			ID = ProtocolID.C2M_PushFriend;
		}


		/// <summary>
		/// Same framing rule as the other messages: the optional 4-byte ID, then the base fields,
		/// then lInviteID.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			packer.Pack_int64(lInviteID); // 将邀请者名ID放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			lInviteID = Unpacker.Get_int64(); // 将包中内容给邀请者名ID赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//邀请者名ID:long,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + lInviteID.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseLong(ref p, ref lInviteID) == false) return false;

			return true;
		}

	}

	/////////////////////////////////////////////////////////////////////
	/////////////////////PublicAllFriend///////////////////////////////////
	//////////////////////////////////////////////////////////////////// 
	public class C2M_PushAllFriend : ProtocolBase
	{

		//product构造函数
		public C2M_PushAllFriend() 
		{
			// Carries no fields of its own. The packed form is only the optional ID plus whatever
			// the base writes.
			ID = ProtocolID.C2M_PushAllFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);


		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);


		}
		//ToString
		public override string DefaultToString()
		{
			// With no members, the text form is only the braced base part, "{...}," or "{},".
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}

			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			// Nothing follows the base block, so parsing ends once it is skipped.
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            

			return true;
		}
	}
	/////////////////////////////////////////////////////////////////////
	///////M2C_PublicFriend/////////////////
	//////////////////////////////////////////////////////////////////// 
	public class M2C_PushFriend : ProtocolBase
	{
		/// <summary>
		/// The array is written by PackArray and read back with
		/// GetArray_ProtocolBase&lt;CLIENT_FRIEND_DATA&gt;. Both sides must stay paired, and the
		/// element type must match.
		/// </summary>
		public CLIENT_FRIEND_DATA[] FriendData; // 好友数据
		public int nLinkBox; // 凑箱子次数
		public byte cResult; // 处理成功？
		/// <summary>
		/// Nested message packed with its ID flag false, so it is read back with
		/// GetProtocolBase&lt;M2C_AccResData&gt;(false). Changing either flag alone shifts every
		/// field after it.
		/// </summary>
		public M2C_AccResData aAccResData; // 账号资源信息
		public int nAPadd; // AP增加

		//product构造函数
		public M2C_PushFriend() 
		{
			ID = ProtocolID.M2C_PushFriend;
		}


		#region COMPILER_PSP
		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID ); 
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			// Order on the wire: friend array, nLinkBox (4 bytes), cResult (1), nested account
			// resource data, nAPadd (4). UnpackMembers must follow this order.
			packer.PackArray(FriendData); // 将好友数据放入包中
			packer.Pack_int32(nLinkBox); // 将凑箱子次数放入包中
			packer.Pack_byte(cResult); // 将处理成功？放入包中
			packer.PackProtocolBase(aAccResData, false); // 将账号资源信息放入包中
			packer.Pack_int32(nAPadd); // 将AP增加放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			FriendData = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>(); // 将包中内容给好友数据赋值
			nLinkBox = Unpacker.Get_int32(); // 将包中内容给凑箱子次数赋值
			cResult = Unpacker.Get_byte(); // 将包中内容给处理成功？赋值
			aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false); // 将包中内容给账号资源信息赋值
			nAPadd = Unpacker.Get_int32(); // 将包中内容给AP增加赋值

		}
		#endregion
		//ToString
		public override string DefaultToString()
		{
			//好友数据:CLIENT_FRIEND_DATA[],凑箱子次数:int32,处理成功？:byte,账号资源信息:M2C_AccResData,AP增加:int32,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + ProtocolBase.ArrayToString(FriendData) + ",";
			pstr = pstr + nLinkBox.ToString("x") + ",";
			pstr = pstr + cResult.ToString("x") + ",";
			// aAccResData must be non-null before calling DefaultToString, because ToString is
			// called on it directly. Its text is wrapped in braces so ParseProtocol can find its
			// end.
			pstr = pstr + "{" + aAccResData.ToString() + "}" + ",";
			pstr = pstr + nAPadd.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			// An array and a nested message are parsed in place here. Each helper must consume
			// exactly its own text, including the separator, or the next field reads the wrong
			// text.
			if( ParseArray(ref p ,out FriendData) == false)	return false;

			if( ParseInt(ref p, ref nLinkBox) == false) return false;
			if( ParseByte(ref p, ref cResult) == false) return false;

			if( ParseProtocol(ref p, out aAccResData) == false ) return false;
			if( ParseInt(ref p, ref nAPadd) == false) return false;

			return true;
		}

		//RESULT
		public enum RESULT : byte 
		{
			OK = 0,  //成功
			/// <summary>
			/// Success, but with no AP added; nAPadd is then expected to carry no gain.
			/// </summary>
			OK_NOAP = 1,  //不加AP
			PUSH = 2,  //已经邀请过了
			DATA_ERROR = 3,  //要添加的好友数据错误
		}	
		/// <summary>
		/// Casts the raw byte to this enum. Unknown values pass through unchecked.
		/// </summary>
		public M2C_PushFriend.RESULT GetAndSetResult
		{
			get { return (M2C_PushFriend.RESULT)cResult ;}
			set { cResult = (byte) value; }
		}

	}

	/////////////////////////////////////////////////////////////////////
	///////M2A_PushFriend/////////////////
	//////////////////////////////////////////////////////////////////// 
	public class M2A_PushFriend : ProtocolBase
	{
		/// <summary>
		/// Same layout as A2M_PushFriend: two 8-byte IDs, login_id first. Keep the two in step if
		/// either changes.
		/// </summary>
		public long login_id; // 账号ID
		public long lFAid; //邀请好友AID

		//product构造函数
		public M2A_PushFriend() 
		{
			ID = ProtocolID.M2A_PushFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			// login_id is written before lFAid. Swapping them would silently exchange the two IDs
			// on the receiving side.
			packer.Pack_int64(login_id); // 将账号ID放入包中
			packer.Pack_int64(lFAid); // 将邀请好友AID放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			login_id = Unpacker.Get_int64(); // 将包中内容给账号ID赋值
			lFAid = Unpacker.Get_int64(); // 将包中内容给邀请好友AID赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//账号ID:long,邀请好友AID:long,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + login_id.ToString("x") + ",";
			pstr = pstr + lFAid.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseLong(ref p, ref login_id) == false) return false;
			if( ParseLong(ref p, ref lFAid) == false) return false;

			return true;
		}

	}

	/////////////////////////////////////////////////////////////////////
	///////////////////////A2M_PushFriend///////////////////////////////////
	//////////////////////////////////////////////////////////////////// 
	public class A2M_PushFriend : ProtocolBase
	{
		/// <summary>
		/// Mirrors M2A_PushFriend field for field, login_id then lFAid.
		/// </summary>
		public long login_id; // 账号ID
		public long lFAid; //邀请好友AID

		//product构造函数
		public A2M_PushFriend() 
		{
			ID = ProtocolID.A2M_PushFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			packer.Pack_int64(login_id); // 将账号ID放入包中
			packer.Pack_int64(lFAid); // 将邀请好友AID放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			login_id = Unpacker.Get_int64(); // 将包中内容给账号ID赋值
			lFAid = Unpacker.Get_int64(); // 将包中内容给邀请好友AID赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//账号ID:long,邀请好友AID:long,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + login_id.ToString("x") + ",";
			pstr = pstr + lFAid.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseLong(ref p, ref login_id) == false) return false;
			if( ParseLong(ref p, ref lFAid) == false) return false;

			return true;
		}

	}

	/////////////////////////////////////////////////////////////////////
	/////A2M_PushAllFriend///////////////////////////////////
	//////////////////////////////////////////////////////////////////// 
	public class A2M_PushAllFriend : ProtocolBase
	{
		public long login_id; // 账号ID
		/// <summary>
		/// Friend IDs for the accept-all case. PackArray writes them and GetArray_int64 reads them
		/// back, so the element type must stay long.
		/// </summary>
		public long[] lFAids;

		//product构造函数
		public A2M_PushAllFriend() 
		{
			ID = ProtocolID.A2M_PushAllFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			packer.Pack_int64(login_id); // 将账号ID放入包中
			// The array follows login_id. Its length prefix and encoding are decided by PackArray
			// and must match GetArray_int64.
			packer.PackArray(lFAids); // 将邀请好友AID[]放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			login_id = Unpacker.Get_int64(); // 将包中内容给账号ID赋值
			lFAids = Unpacker.GetArray_int64(); // 将包中内容给邀请好友AID赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//账号ID:long,邀请好友AID[]:long[],
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + login_id.ToString("x") + ",";
			pstr = pstr + ProtocolBase.ArrayToString(lFAids) + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseLong(ref p, ref login_id) == false) return false;
			// ParseArray assigns lFAids through out, so the old array is replaced even when
			// parsing fails partway.
			if( ParseArray(ref p ,out lFAids) == false)	return false;

			return true;
		}

	}

	/////////////////////////////////////////////////////////////////////
	/////拒绝好友///////////////////////////////////
	//////////////////////////////////////////////////////////////////// 
	public class C2M_NoAgreeFriend : ProtocolBase
	{
		/// <summary>
		/// ID of the inviter whose invitation is rejected, packed as 8 bytes.
		/// </summary>
		public long lInviteID; //拒绝邀请者AFRIENDID

		//product构造函数
		public C2M_NoAgreeFriend() 
		{
			ID = ProtocolID.C2M_NoAgreeFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			packer.Pack_int64(lInviteID); // 将拒绝邀请者AFRIENDID放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			lInviteID = Unpacker.Get_int64(); // 将包中内容给拒绝邀请者AFRIENDID赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//拒绝邀请者AFRIENDID:long,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + lInviteID.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseLong(ref p, ref lInviteID) == false) return false;

			return true;
		}

	}

	/////////////////////////////////////////////////////////////////////
	/////拒绝全部好友///////////////////////////////////
	//////////////////////////////////////////////////////////////////// 
	public class C2M_NoAgreeAllFriend : ProtocolBase
	{

		//product构造函数
		public C2M_NoAgreeAllFriend() 
		{
			// Reject-all carries no payload; the server works it out from the sender.
			ID = ProtocolID.C2M_NoAgreeAllFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);


		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);


		}
		//ToString
		public override string DefaultToString()
		{
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}

			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            

			return true;
		}
	}
	/////////////////////////////////////////////////////////////////////
	/////////M2C_NoAgreeFriend/////////////
	//////////////////////////////////////////////////////////////////// 
	public class M2C_NoAgreeFriend : ProtocolBase
	{
		/// <summary>
		/// Friend records returned with the rejection result, packed before cResult.
		/// </summary>
		public CLIENT_FRIEND_DATA[] FriendData; // 拒绝好友数据
		public byte cResult; // 处理成功？

		//product构造函数
		public M2C_NoAgreeFriend() 
		{
			ID = ProtocolID.M2C_NoAgreeFriend;
		}

		//RESULT
		public enum RESULT : byte 
		{
			OK = 0,  //拒绝成功
			IS_READY = 1,  //已经是好友
			NO_INVITE = 2,  //没有收到该邀请
			DATA_ERROR = 3,  //要添加的好友数据错误
		}	
		/// <summary>
		/// Casts cResult to this enum with no range check.
		/// </summary>
		public M2C_NoAgreeFriend.RESULT GetAndSetResult
		{
			get { return (M2C_NoAgreeFriend.RESULT)cResult ;}
			set { cResult = (byte) value; }
		}
	
	
		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			// The array must come before cResult on the wire, matching UnpackMembers.
			packer.PackArray(FriendData); // 将拒绝好友数据放入包中
			packer.Pack_byte(cResult); // 将处理成功？放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			FriendData = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>(); // 将包中内容给拒绝好友数据赋值
			cResult = Unpacker.Get_byte(); // 将包中内容给处理成功？赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//拒绝好友数据:CLIENT_FRIEND_DATA[],处理成功？:byte,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + ProtocolBase.ArrayToString(FriendData) + ",";
			pstr = pstr + cResult.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseArray(ref p ,out FriendData) == false)	return false;

			if( ParseByte(ref p, ref cResult) == false) return false;

			return true;
		}

	}

	/////////////////////////////////////////////////////////////////////
	///////M2A_NoAgreeFriend/////////////////
	//////////////////////////////////////////////////////////////////// 
	public class M2A_NoAgreeFriend : ProtocolBase
	{
		/// <summary>
		/// Two 8-byte IDs in the order login_id, lFAid.
		/// </summary>
		public long login_id; // 账号ID
		public long lFAid; // 拒绝好友AID

		//product构造函数
		public M2A_NoAgreeFriend() 
		{
			ID = ProtocolID.M2A_NoAgreeFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			packer.Pack_int64(login_id); // 将账号ID放入包中
			packer.Pack_int64(lFAid); // 将拒绝好友AID放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			login_id = Unpacker.Get_int64(); // 将包中内容给账号ID赋值
			lFAid = Unpacker.Get_int64(); // 将包中内容给拒绝好友AID赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//账号ID:long,拒绝好友AID:long,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + login_id.ToString("x") + ",";
			pstr = pstr + lFAid.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseLong(ref p, ref login_id) == false) return false;
			if( ParseLong(ref p, ref lFAid) == false) return false;

			return true;
		}

	}

	/////////////////////////////////////////////////////////////////////////////
	/////////M2A_NoAgreeAllFriend/////////////
	///////////////////////////////////////////////////////////////////////////// 
	public class M2A_NoAgreeAllFriend : ProtocolBase
	{
		public long login_id; // 账号ID
		/// <summary>
		/// Written as an unsigned 64-bit value after login_id. It is read with Get_uint64 and
		/// parsed with ParseULong, so the signedness must stay the same on every path.
		/// </summary>
		public ulong EndPointID;

		//product构造函数
		public M2A_NoAgreeAllFriend() 
		{
			ID = ProtocolID.M2A_NoAgreeAllFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			packer.Pack_int64(login_id); // 将账号ID放入包中
			// Packed as uint64 in the second slot, making 16 bytes after the base fields.
			packer.Pack_uint64(EndPointID);

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			login_id = Unpacker.Get_int64(); // 将包中内容给账号ID赋值
			EndPointID = Unpacker.Get_uint64();

		}
		//ToString
		public override string DefaultToString()
		{
			//账号ID:long,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + login_id.ToString("x") + ",";
			// Printed as unsigned hex. The top bit set gives 16 digits and no sign.
			pstr = pstr + EndPointID.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseLong(ref p, ref login_id) == false) return false;
			if( ParseULong(ref p, ref EndPointID) == false) return false;

			return true;
		}

	}

	/////////////////////////////////////////////////////////////////////
	///////////////////////A2M_NoAgreeFriend///////////////////////////////////
	//////////////////////////////////////////////////////////////////// 
	public class A2M_NoAgreeFriend : ProtocolBase
	{
		public long login_id; // 账号ID
		public ulong EndPointID;
		/// <summary>
		/// Wire order for this message: login_id, EndPointID, lRemoveFaid, cResult, which is
		/// 8+8+8+1 = 25 bytes after the base fields.
		/// </summary>
		public long lRemoveFaid; // 删除好友AID
		public byte cResult; // 处理成功？

		//product构造函数
		public A2M_NoAgreeFriend() 
		{
			ID = ProtocolID.A2M_NoAgreeFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			packer.Pack_int64(login_id); // 将账号ID放入包中
			// EndPointID sits between login_id and lRemoveFaid. The unpack and parse paths keep
			// that same position.
			packer.Pack_uint64(EndPointID);
			packer.Pack_int64(lRemoveFaid); // 将删除好友AID放入包中
			packer.Pack_byte(cResult); // 将处理成功？放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			login_id = Unpacker.Get_int64(); // 将包中内容给账号ID赋值
			EndPointID = Unpacker.Get_uint64();
			lRemoveFaid = Unpacker.Get_int64(); // 将包中内容给删除好友AID赋值
			cResult = Unpacker.Get_byte(); // 将包中内容给处理成功？赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//账号ID:long,删除好友AID:long,处理成功？:byte,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + login_id.ToString("x") + ",";
			pstr = pstr + EndPointID.ToString("x") + ",";
			pstr = pstr + lRemoveFaid.ToString("x") + ",";
			pstr = pstr + cResult.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseLong(ref p, ref login_id) == false) return false;
			if( ParseULong(ref p, ref EndPointID) == false) return false;
			if( ParseLong(ref p, ref lRemoveFaid) == false) return false;
			if( ParseByte(ref p, ref cResult) == false) return false;

			return true;
		}

		/// <summary>
		/// Reuses the M2C_NoAgreeFriend result codes, so cResult here must hold one of those
		/// values.
		/// </summary>
		public M2C_NoAgreeFriend.RESULT GetAndSetResult
		{
			get { return (M2C_NoAgreeFriend.RESULT)cResult ;}
			set { cResult = (byte) value; }
		}

	}

	/////////////////////////////////////////////////////////////////////
	/////A2M_NoAgreeAllFriend///////////////////////////////////
	//////////////////////////////////////////////////////////////////// 
	public class A2M_NoAgreeAllFriend : ProtocolBase
	{
		public long login_id; // 账号ID
		public ulong EndPointID;
		public byte cResult; // 处理成功？
        /// <summary>
        /// Starts as an empty array rather than null, so a message that is packed or printed
        /// without setting it emits an empty list. Unpacking or parsing replaces the array.
        /// </summary>
        public long[] lRemoveFaid = new long[0];  // 删除好友AIDArray

		//product构造函数
		public A2M_NoAgreeAllFriend() 
		{
			ID = ProtocolID.A2M_NoAgreeAllFriend;
		}


		public override void DefaultPack(bool packID)
		{
			// First pack all member
			BinaryPacker packer = new BinaryPacker();
			if( packID ) packer.PackU32( (uint) ID );
			PackMembers(ref packer);
			
			// Save pack result to Data
			Data = packer.GetBuffer();
		}
		//packMember函数
		public override void PackMembers(ref BinaryPacker packer)
		{
			//parent's pack function MUST added to top of member's
			base.PackMembers(ref packer);

			packer.Pack_int64(login_id); // 将账号ID放入包中
			packer.Pack_uint64(EndPointID);
            // The array sits between EndPointID and cResult. The byte after the array is read only
            // correctly if GetArray_int64 consumes exactly what PackArray wrote.
            packer.PackArray(lRemoveFaid); // 将删除好友AIDArray放入包中
			packer.Pack_byte(cResult); // 将处理成功？放入包中

		}
		//unpack函数
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			// 取得解析类
			BinaryUnpacker unpack = new BinaryUnpacker(UnpackData);
			// 解包
			if( unpackID ) ID = (ProtocolID) unpack.GetU32();
			UnpackMembers(ref unpack);
			UnpackedIndex = unpack.Index;
		}
		//unpackmember函数
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			// parent's unpack function MUST called in advance 
			// so protocol version can be unpack in correct order
			base.UnpackMembers(ref Unpacker);

			login_id = Unpacker.Get_int64(); // 将包中内容给账号ID赋值
			EndPointID = Unpacker.Get_uint64();
            // Replaces the initial empty array with the decoded one. An empty list on the wire
            // still yields an array from GetArray_int64.
            lRemoveFaid = Unpacker.GetArray_int64(); // 将包中内容给删除好友AIDArray赋值
			cResult = Unpacker.Get_byte(); // 将包中内容给处理成功？赋值

		}
		//ToString
		public override string DefaultToString()
		{
			//账号ID:long,删除好友AIDArray:long[],处理成功？:byte,
			string pstr = base.DefaultToString();
			if (pstr != string.Empty)
			{
				pstr = "{" + pstr + "},";
			}
			else
			{
				pstr = "{},";
			}
			pstr = pstr + login_id.ToString("x") + ",";
			pstr = pstr + EndPointID.ToString("x") + ",";
            pstr = pstr + ProtocolBase.ArrayToString(lRemoveFaid) + ",";
			pstr = pstr + cResult.ToString("x") + ",";
			return pstr;
		}
		//FromString
		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) return true;
                                       
			if( p[0] == '{' )
			{
				p = p.Substring( 1 );
				if( base.DefaultParse(ref p) == false )	return false;
				int TailIndex = p.IndexOf( "}," );
				if(TailIndex>=0)
				p = p.Substring( TailIndex + 2 );
			}            
			if( ParseLong(ref p, ref login_id) == false) return false;
			if( ParseULong(ref p, ref EndPointID) == false) return false;
			// The array is parsed before cResult, matching its position in DefaultToString.
			if( ParseArray(ref p ,out lRemoveFaid) == false)	return false;
			if( ParseByte(ref p, ref cResult) == false) return false;

			return true;
		}

		/// <summary>
		/// Same enum as M2C_NoAgreeFriend. The single cResult byte reports the outcome for the
		/// whole batch.
		/// </summary>
		public M2C_NoAgreeFriend.RESULT GetAndSetResult
		{
			get { return (M2C_NoAgreeFriend.RESULT)cResult ;}
			set { cResult = (byte) value; }
		}

	}

}
