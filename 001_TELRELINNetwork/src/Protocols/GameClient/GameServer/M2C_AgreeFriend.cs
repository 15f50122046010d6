/*
 * Defines the messages for accepting friend requests, either one at a time or all at once.
 * M2C_AgreeFriend carries a CLIENT_FRIEND_DATA array and a result byte typed by its RESULT enum.
 * M2A_AgreeFriend and M2A_AgreeAllFriend carry login_id with either a second 64-bit ID or an
 * unsigned EndPointID. A2M_AgreeFriend and A2M_AgreeAllFriend carry login_id, one or many IDs, and
 * a result byte read through M2C_AgreeFriend.RESULT. Every class packs its fields after the base
 * members in a fixed order, and DefaultToString and DefaultParse walk that same order in a
 * comma-separated text form.
 */
using System;
using System.Text;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
//M2C_AgreeFriend
	// 好友请求
	public class M2C_AgreeFriend : ProtocolBase
	{
		/// <summary>
		/// Codes go by position: OK 0, IS_READY 1, FRIEND 2, NO_INVITE 3, FRIEND_LIMIT 4,
		/// HE_FRIEND_LIMIT 5, DATA_ERROR 6. Both A2M agree messages read their byte through this
		/// enum, so reordering it changes three messages at once.
		/// </summary>
		public enum RESULT : byte
        {
            OK,         // 成功
            IS_READY,          //已经添加
			FRIEND,  //自己是对方的好友
			NO_INVITE,  //没有被邀请
			FRIEND_LIMIT,   //好友上限达到
			HE_FRIEND_LIMIT,   //对方好友上限达到
            DATA_ERROR,
        }

		/// <summary>
		/// Written before cResult in the binary form and listed first in the text form.
		/// </summary>
		public CLIENT_FRIEND_DATA[] FriendData; 	// 增加的好友列表
		public byte cResult; 	// 增加好友是否成功 见结果码： 成功， 已经是好友， 没有邀请， 对方已经是好友
		public M2C_AgreeFriend ()
		{
			this.ID = ProtocolID.M2C_AgreeFriend;
		}

		/// <summary>
		/// 按默认格式封包
		/// </summary>
		/// <param name="packID">是否包含协议号</param>
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)this.ID);
			}
			this.PackMembers (ref packer);
			this.Data = packer.GetBuffer ();
		}

		/// <summary>
		/// 封包具体协议成员，不包含协议号
		/// </summary>
		/// <param name="packer">二进制封包器</param>
		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			// The result byte must follow the array here and in UnpackMembers, or the receiver
			// reads list bytes as the result.
			packer.PackArray (this.FriendData);
			packer.Pack_byte(cResult);
		}

		/// <summary>
		/// 按默认方式解包
		/// </summary>
		/// <param name="UnpackData">二进制数据</param>
		/// <param name="unpackID">是否解析协议号</param>
		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				this.ID = (ProtocolID)unpacker.GetU32 ();
			}
			this.UnpackMembers (ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// 解包具体协议成员，不需要解析协议号
		/// </summary>
		/// <param name="Unpacker">二进制解包器</param>
		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			// Assigns a fresh array from the unpacker, replacing any earlier FriendData.
			this.FriendData = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA> ();
			cResult = Unpacker.Get_byte ();
		}

		/// <summary>
		/// 获得协议成员的字符串表示，用于log记录
		/// </summary>
		/// <returns>字符串</returns>
		public override string DefaultToString ()
		{
			StringBuilder strBuilder = new StringBuilder (base.DefaultToString ());
			if (strBuilder.Length != 0) {
				strBuilder.Insert (0, "{");
				strBuilder.Append ("},");
			} else {
				strBuilder.Append ("{},");
			}
			strBuilder.Append (ProtocolBase.ArrayToString (this.FriendData) + ",");
			// HE_FRIEND_LIMIT is logged as "5,". Values above 9 appear as hex letters, so a byte
			// of 10 shows as "a,".
			strBuilder.Append (cResult.ToString("x") + ",");
			return strBuilder.ToString ();
		}

		/// <summary>
		/// 用默认方法解析协议
		/// </summary>
		/// <param name="p">字符串</param>
		/// <returns>成功返回true, 失败返回false</returns>
		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int m = p.IndexOf ("},");
				if (m >= 0) {
					p = p.Substring (m + 2);
				}
			}
			// FriendData is passed as out, so this call reassigns it whether or not parsing
			// succeeds.
			if (!ProtocolBase.ParseArray<CLIENT_FRIEND_DATA> (ref p, out this.FriendData)) {
				return false;
			}
			if (!ProtocolBase.ParseByte (ref p, ref cResult)) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// There is no range check, so a byte above 6 casts to an unnamed RESULT.
		/// </summary>
		public RESULT GetAndSetResult
        {
            get { return (RESULT)cResult; }
            set { cResult = (byte)value; }
        }

	} // End of M2C_AgreeFriend

//M2A_AgreeFriend
	// 租卡通知逻辑服同意好友
	public class M2A_AgreeFriend : ProtocolBase
	{
		public long login_id; 	// 登录ID
		/// <summary>
		/// Follows login_id in both binary and text order; both are signed 64-bit values.
		/// </summary>
		public long lFAid; 	// 添加好友申请的长ID
		public M2A_AgreeFriend ()
		{
			this.ID = ProtocolID.M2A_AgreeFriend;
		}

		/// <summary>
		/// 按默认格式封包
		/// </summary>
		/// <param name="packID">是否包含协议号</param>
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)this.ID);
			}
			this.PackMembers (ref packer);
			this.Data = packer.GetBuffer ();
		}

		/// <summary>
		/// 封包具体协议成员，不包含协议号
		/// </summary>
		/// <param name="packer">二进制封包器</param>
		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			// login_id goes first and lFAid second; UnpackMembers, DefaultToString and
			// DefaultParse all rely on this order.
			packer.Pack_int64 (this.login_id);
			packer.Pack_int64 (this.lFAid);
		}

		/// <summary>
		/// 按默认方式解包
		/// </summary>
		/// <param name="UnpackData">二进制数据</param>
		/// <param name="unpackID">是否解析协议号</param>
		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				this.ID = (ProtocolID)unpacker.GetU32 ();
			}
			this.UnpackMembers (ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// 解包具体协议成员，不需要解析协议号
		/// </summary>
		/// <param name="Unpacker">二进制解包器</param>
		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			this.login_id = Unpacker.Get_int64 ();
			this.lFAid = Unpacker.Get_int64 ();
		}

		/// <summary>
		/// 获得协议成员的字符串表示，用于log记录
		/// </summary>
		/// <returns>字符串</returns>
		public override string DefaultToString ()
		{
			StringBuilder strBuilder = new StringBuilder (base.DefaultToString ());
			if (strBuilder.Length != 0) {
				strBuilder.Insert (0, "{");
				strBuilder.Append ("},");
			} else {
				strBuilder.Append ("{},");
			}
			strBuilder.Append (this.login_id.ToString ("x") + ",");
			strBuilder.Append (this.lFAid.ToString ("x") + ",");
			return strBuilder.ToString ();
		}

		/// <summary>
		/// 用默认方法解析协议
		/// </summary>
		/// <param name="p">字符串</param>
		/// <returns>成功返回true, 失败返回false</returns>
		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int m = p.IndexOf ("},");
				if (m >= 0) {
					p = p.Substring (m + 2);
				}
			}
			// Parsing fails as soon as either ID cannot be read, returning false with any earlier
			// field already set.
			if (!ProtocolBase.ParseLong (ref p, ref this.login_id)) {
				return false;
			}
			if (!ProtocolBase.ParseLong (ref p, ref this.lFAid)) {
				return false;
			}

			return true;
		}
	} 

//M2A_AgreeAllFriend
	// 租卡通知逻辑服同意好友
	public class M2A_AgreeAllFriend : ProtocolBase
	{
		public long login_id; 	// 登录ID
		/// <summary>
		/// Unlike login_id, this is unsigned: it is packed with Pack_uint64, read with Get_uint64
		/// and parsed with ParseULong, so those calls must stay matched to the ulong type.
		/// </summary>
		public ulong EndPointID; 	// 连接A服的会话ID
		public M2A_AgreeAllFriend ()
		{
			this.ID = ProtocolID.M2A_AgreeAllFriend;
		}

		/// <summary>
		/// 按默认格式封包
		/// </summary>
		/// <param name="packID">是否包含协议号</param>
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)this.ID);
			}
			this.PackMembers (ref packer);
			this.Data = packer.GetBuffer ();
		}

		/// <summary>
		/// 封包具体协议成员，不包含协议号
		/// </summary>
		/// <param name="packer">二进制封包器</param>
		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			packer.Pack_int64 (this.login_id);
			// EndPointID follows login_id, matching the read order in UnpackMembers.
			packer.Pack_uint64 (EndPointID);
		}

		/// <summary>
		/// 按默认方式解包
		/// </summary>
		/// <param name="UnpackData">二进制数据</param>
		/// <param name="unpackID">是否解析协议号</param>
		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				this.ID = (ProtocolID)unpacker.GetU32 ();
			}
			this.UnpackMembers (ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// 解包具体协议成员，不需要解析协议号
		/// </summary>
		/// <param name="Unpacker">二进制解包器</param>
		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			this.login_id = Unpacker.Get_int64 ();
			EndPointID = Unpacker.Get_uint64();
		}

		/// <summary>
		/// 获得协议成员的字符串表示，用于log记录
		/// </summary>
		/// <returns>字符串</returns>
		public override string DefaultToString ()
		{
			StringBuilder strBuilder = new StringBuilder (base.DefaultToString ());
			if (strBuilder.Length != 0) {
				strBuilder.Insert (0, "{");
				strBuilder.Append ("},");
			} else {
				strBuilder.Append ("{},");
			}
			strBuilder.Append (this.login_id.ToString ("x") + ",");
			// Logged in hex, so an EndPointID of 255 appears as "ff,".
			strBuilder.Append (EndPointID.ToString ("x") + ",");
			return strBuilder.ToString ();
		}

		/// <summary>
		/// 用默认方法解析协议
		/// </summary>
		/// <param name="p">字符串</param>
		/// <returns>成功返回true, 失败返回false</returns>
		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int m = p.IndexOf ("},");
				if (m >= 0) {
					p = p.Substring (m + 2);
				}
			}
			if (!ProtocolBase.ParseLong (ref p, ref this.login_id)) {
				return false;
			}
			// Uses the unsigned parser to match EndPointID's ulong type.
			if (!ProtocolBase.ParseULong (ref p, ref EndPointID)) {
				return false;
			}

			return true;
		}
	} 

//A2M_AgreeFriend
	// 租卡通知逻辑服同意好友]
	public class A2M_AgreeFriend : ProtocolBase
	{
		public long login_id; 	// 登录ID
		public long lUpdateID; 	// 应答消息的长ID
		/// <summary>
		/// Holds an M2C_AgreeFriend.RESULT code as a raw byte, packed after both IDs.
		/// </summary>
		public byte cResult; 	// 增加好友是否成功
		public A2M_AgreeFriend ()
		{
			this.ID = ProtocolID.A2M_AgreeFriend;
		}

		/// <summary>
		/// 按默认格式封包
		/// </summary>
		/// <param name="packID">是否包含协议号</param>
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)this.ID);
			}
			this.PackMembers (ref packer);
			this.Data = packer.GetBuffer ();
		}

		/// <summary>
		/// 封包具体协议成员，不包含协议号
		/// </summary>
		/// <param name="packer">二进制封包器</param>
		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			packer.Pack_int64 (this.login_id);
			// lUpdateID sits between login_id and the result byte in every form of this message.
			packer.Pack_int64 (this.lUpdateID);
			packer.Pack_byte (cResult);
		}

		/// <summary>
		/// 按默认方式解包
		/// </summary>
		/// <param name="UnpackData">二进制数据</param>
		/// <param name="unpackID">是否解析协议号</param>
		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				this.ID = (ProtocolID)unpacker.GetU32 ();
			}
			this.UnpackMembers (ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// 解包具体协议成员，不需要解析协议号
		/// </summary>
		/// <param name="Unpacker">二进制解包器</param>
		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			this.login_id = Unpacker.Get_int64 ();
			this.lUpdateID = Unpacker.Get_int64 ();
			cResult = Unpacker.Get_byte ();
		}

		/// <summary>
		/// 获得协议成员的字符串表示，用于log记录
		/// </summary>
		/// <returns>字符串</returns>
		public override string DefaultToString ()
		{
			StringBuilder strBuilder = new StringBuilder (base.DefaultToString ());
			if (strBuilder.Length != 0) {
				strBuilder.Insert (0, "{");
				strBuilder.Append ("},");
			} else {
				strBuilder.Append ("{},");
			}
			strBuilder.Append (this.login_id.ToString ("x") + ",");
			strBuilder.Append (this.lUpdateID.ToString ("x") + ",");
			// The result is logged last in hex, so FRIEND_LIMIT appears as "4,".
			strBuilder.Append (cResult.ToString("x") + ",");
			return strBuilder.ToString ();
		}

		/// <summary>
		/// 用默认方法解析协议
		/// </summary>
		/// <param name="p">字符串</param>
		/// <returns>成功返回true, 失败返回false</returns>
		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int m = p.IndexOf ("},");
				if (m >= 0) {
					p = p.Substring (m + 2);
				}
			}
			if (!ProtocolBase.ParseLong (ref p, ref this.login_id)) {
				return false;
			}
			if (!ProtocolBase.ParseLong (ref p, ref this.lUpdateID)) {
				return false;
			}
			// cResult is parsed last, and only after both IDs succeed.
			if (!ProtocolBase.ParseByte (ref p, ref cResult)) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Reads and writes cResult using M2C_AgreeFriend's codes, and the cast performs no range
		/// check.
		/// </summary>
		public M2C_AgreeFriend.RESULT GetAndSetResult
        {
            get { return (M2C_AgreeFriend.RESULT)cResult; }
            set { cResult = (byte)value; }
        }

	} // End of A2M_AgreeFriend

//A2M_AgreeAllFriend
	// 租卡通知逻辑服同意
	public class A2M_AgreeAllFriend : ProtocolBase
	{
		public long login_id; 	// 登录ID
		public ulong EndPointID; 	// 连接A服的会话ID
		public byte cResult; 	//成功或失败
		/// <summary>
		/// Starts as an empty array rather than null, so a message whose list is never set still
		/// has an array to pack and log.
		/// </summary>
		public long[] lUpdateID = new long[0];
		public A2M_AgreeAllFriend ()
		{
			this.ID = ProtocolID.A2M_AgreeAllFriend;
		}

		/// <summary>
		/// 按默认格式封包
		/// </summary>
		/// <param name="packID">是否包含协议号</param>
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			if (packID) {
				packer.PackU32 ((uint)this.ID);
			}
			this.PackMembers (ref packer);
			this.Data = packer.GetBuffer ();
		}

		/// <summary>
		/// 封包具体协议成员，不包含协议号
		/// </summary>
		/// <param name="packer">二进制封包器</param>
		public override void PackMembers (ref BinaryPacker packer)
		{
			base.PackMembers (ref packer);
			packer.Pack_int64 (this.login_id);
			packer.Pack_uint64 (EndPointID);
			// The array goes between EndPointID and cResult. UnpackMembers reads it with
			// GetArray_int64 at the same position.
			packer.PackArray(lUpdateID);
			packer.Pack_byte (cResult);
		}

		/// <summary>
		/// 按默认方式解包
		/// </summary>
		/// <param name="UnpackData">二进制数据</param>
		/// <param name="unpackID">是否解析协议号</param>
		public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker (UnpackData);
			if (unpackID) {
				this.ID = (ProtocolID)unpacker.GetU32 ();
			}
			this.UnpackMembers (ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// 解包具体协议成员，不需要解析协议号
		/// </summary>
		/// <param name="Unpacker">二进制解包器</param>
		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			this.login_id = Unpacker.Get_int64 ();
			EndPointID = Unpacker.Get_uint64();
			// Replaces the initial empty array with the unpacked one.
			lUpdateID = Unpacker.GetArray_int64();
			cResult = Unpacker.Get_byte ();
		}

		/// <summary>
		/// 获得协议成员的字符串表示，用于log记录
		/// </summary>
		/// <returns>字符串</returns>
		public override string DefaultToString ()
		{
			StringBuilder strBuilder = new StringBuilder (base.DefaultToString ());
			if (strBuilder.Length != 0) {
				strBuilder.Insert (0, "{");
				strBuilder.Append ("},");
			} else {
				strBuilder.Append ("{},");
			}
			strBuilder.Append (this.login_id.ToString ("x") + ",");
			strBuilder.Append (EndPointID.ToString ("x") + ",");
			// ArrayToString renders the whole ID array as one field, placed before the result
			// byte.
			strBuilder.Append (ProtocolBase.ArrayToString(lUpdateID) + ",");
			strBuilder.Append (cResult.ToString("x") + ",");
			return strBuilder.ToString ();
		}

		/// <summary>
		/// 用默认方法解析协议
		/// </summary>
		/// <param name="p">字符串</param>
		/// <returns>成功返回true, 失败返回false</returns>
		public override bool DefaultParse (ref string p)
		{
			if (p == string.Empty) {
				return true;
			}
			if (p [0] == '{') {
				p = p.Substring (1);
				if (!base.DefaultParse (ref p)) {
					return false;
				}
				int m = p.IndexOf ("},");
				if (m >= 0) {
					p = p.Substring (m + 2);
				}
			}
			if (!ProtocolBase.ParseLong (ref p, ref this.login_id)) {
				return false;
			}
			if (!ProtocolBase.ParseULong (ref p, ref EndPointID)) {
				return false;
			}
			// lUpdateID is an out argument, so ParseArray reassigns it even when the call returns
			// false. The result byte is parsed only after the array succeeds.
			if(!ProtocolBase.ParseArray(ref p, out lUpdateID))
                return false;
			if (!ProtocolBase.ParseByte (ref p, ref cResult)) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Shares M2C_AgreeFriend.RESULT with A2M_AgreeFriend, so a byte above 6 casts to an
		/// unnamed value.
		/// </summary>
		public M2C_AgreeFriend.RESULT GetAndSetResult
        {
            get { return (M2C_AgreeFriend.RESULT)cResult; }
            set { cResult = (byte)value; }
        }

	} // End of A2M_AgreeAllFriend
} // End of namespace
