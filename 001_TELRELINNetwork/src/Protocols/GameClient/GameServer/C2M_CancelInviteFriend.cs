/*
 * Defines the messages for turning down a pending friend invite. The client request carries an
 * invite ID, and the reply carries a friend list plus a one-byte result. A further M2A/A2M pair
 * carries login_id and another 64-bit ID, and the A2M message adds a result byte. All four follow
 * one scheme: the constructor sets the ProtocolID, PackMembers and UnpackMembers handle the fields
 * in a fixed order after the base members, and DefaultToString and DefaultParse use a matching
 * comma-separated text form. Both result-carrying messages read their byte through
 * M2C_CancelInviteFriend.RESULT, so that enum's order defines the codes for both.
 */
using System;
using System.Text;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
//C2M_CancelInviteFriend
	// 拒绝好友请求
	public class C2M_CancelInviteFriend : ProtocolBase
	{
		/// <summary>
		/// This is the only field of its own; the binary and text forms both place it right after
		/// the base members.
		/// </summary>
		public long lInviteID; 	// 邀请好友的长id
		public C2M_CancelInviteFriend ()
		{
			this.ID = ProtocolID.C2M_CancelInviteFriend;
		}

		/// <summary>
		/// 按默认格式封包
		/// </summary>
		/// <param name="packID">是否包含协议号</param>
		public override void DefaultPack (bool packID)
		{
			BinaryPacker packer = new BinaryPacker ();
			// With packID false, Data holds only the member bytes, and the receiver must already
			// know the message type.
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
			packer.Pack_int64 (lInviteID);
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
			this.lInviteID = Unpacker.Get_int64 ();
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
			// Logged in lowercase hex without a prefix, so 4096 becomes "1000,".
			strBuilder.Append (lInviteID.ToString ("x") + ",");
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
			// Only text that opens with a brace carries a base block. Otherwise the base fields
			// are left unparsed and reading starts at lInviteID.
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
			if (!ProtocolBase.ParseLong (ref p, ref lInviteID)) {
				return false;
			}

			return true;
		}
	} // End of C2M_CancelInviteFriend

//M2C_CancelInviteFriend
	// 拒绝好友邀请的回应
	public class M2C_CancelInviteFriend : ProtocolBase
	{
		/// <summary>
		/// Values are numbered from zero in declaration order: OK 0, IS_READY 1, FRIEND 2,
		/// NO_INVITE 3, DATA_ERROR 4. They travel as the raw byte cResult, so inserting or
		/// reordering entries changes the meaning of every code already in use.
		/// </summary>
		public enum RESULT : byte
        {
            OK,         // 成功
            IS_READY,          // 删除失败 已经是好友， 不是自己的好友
			FRIEND,	//自己是对方的好友
			NO_INVITE,	// 删除邀请失败 没找到好友
            DATA_ERROR,
        }

		/// <summary>
		/// Packed before cResult, and also listed first in the text form.
		/// </summary>
		public CLIENT_FRIEND_DATA[] FriendData; 	// 被拒绝邀请的好友
		public byte cResult; 	// 拒绝好友邀请是否成功 见结果码： 成功， 已经是好友， 不是好友， 删除邀请失败
		public M2C_CancelInviteFriend ()
		{
			this.ID = ProtocolID.M2C_CancelInviteFriend;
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
			// The array goes first, then the result byte. UnpackMembers reads in this order, so
			// any change must be made in both.
			packer.PackArray (this.FriendData);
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
			// Set to the unpacker's position after cResult, the last field read.
			this.UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// 解包具体协议成员，不需要解析协议号
		/// </summary>
		/// <param name="Unpacker">二进制解包器</param>
		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			// Base members are consumed first, so the friend array starts where the base class
			// stopped.
			base.UnpackMembers (ref Unpacker);
			// Replaces FriendData with whatever GetArray_ProtocolBase returns, discarding any
			// array set earlier.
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
			// The result is logged in hex, so NO_INVITE shows as "3,".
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
			// FriendData is an out argument, so this call reassigns it even when parsing fails.
			// Fields parsed before a failure also keep their new values.
			if (!ProtocolBase.ParseArray<CLIENT_FRIEND_DATA> (ref p, out this.FriendData)) {
				return false;
			}
			if (!ProtocolBase.ParseByte (ref p, ref cResult)) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Casts without a range check, so a byte outside 0 to 4 yields an unnamed RESULT value
		/// rather than an error.
		/// </summary>
		public RESULT GetAndSetResult
        {
            get { return (RESULT)cResult; }
            set { cResult = (byte)value; }
        }

	} // End of M2C_CancelInviteFriend

//M2A_CancelInviteFriend
	// 拒绝好友回应
	public class M2A_CancelInviteFriend : ProtocolBase
	{
		/// <summary>
		/// The first of two signed 64-bit fields, login_id then lFAid, that follow the base
		/// members.
		/// </summary>
		public long login_id; 	// 登录ID
		public long lFAid; 	// to dbs, 拒绝好友
		public M2A_CancelInviteFriend ()
		{
			this.ID = ProtocolID.M2A_CancelInviteFriend;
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
			// login_id must stay ahead of lFAid here, in UnpackMembers and in DefaultParse,
			// because both the binary and text forms are positional.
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
			// Both IDs are logged in hex; for example, a login_id of 10 and an lFAid of 255 give
			// "a,ff,".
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
			// A failure here returns at once and leaves lFAid untouched.
			if (!ProtocolBase.ParseLong (ref p, ref this.login_id)) {
				return false;
			}
			if (!ProtocolBase.ParseLong (ref p, ref this.lFAid)) {
				return false;
			}

			return true;
		}
	} // End of M2A_CancelInviteFriend

//A2M_CancelInviteFriend
	// 拒绝好友邀请回应
	public class A2M_CancelInviteFriend : ProtocolBase
	{
		public long login_id; 	// 登录ID
		public long lRemoveFaid; 	// 删除好友
		/// <summary>
		/// Holds an M2C_CancelInviteFriend.RESULT code as a raw byte, packed after the two IDs.
		/// </summary>
		public byte cResult; 	// 拒绝好友有没有成功
		public A2M_CancelInviteFriend ()
		{
			this.ID = ProtocolID.A2M_CancelInviteFriend;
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
			packer.Pack_int64 (this.lRemoveFaid);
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
			this.lRemoveFaid = Unpacker.Get_int64 ();
			// Read last, matching PackMembers, so the result byte follows both IDs in the stream.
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
			strBuilder.Append (this.lRemoveFaid.ToString ("x") + ",");
			// The result byte is appended last, after both IDs, in hex.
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
			if (!ProtocolBase.ParseLong (ref p, ref this.lRemoveFaid)) {
				return false;
			}
			// cResult is parsed only after both IDs succeed.
			if (!ProtocolBase.ParseByte (ref p, ref cResult)) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Interprets cResult using M2C_CancelInviteFriend's codes, so a change to that enum
		/// changes this message's meaning too.
		/// </summary>
		public M2C_CancelInviteFriend.RESULT GetAndSetResult
        {
            get { return (M2C_CancelInviteFriend.RESULT)cResult; }
            set { cResult = (byte)value; }
        }

	} // End of A2M_CancelInviteFriend
} // End of namespace
