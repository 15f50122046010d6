/*
 * Defines the messages for removing a friend. The client request carries one 64-bit ID. The reply
 * carries a CLIENT_FRIEND_DATA array and a result byte typed by its RESULT enum. The M2A message
 * carries login_id and a second 64-bit ID. Each class sets its ProtocolID in the constructor and
 * writes or reads its fields after the base class's members, in one fixed order shared by the
 * binary and text forms. DefaultPack and DefaultUnpack must agree on whether the leading protocol
 * ID is present.
 */
using System;
using System.Text;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
//C2M_DeleteFriend
	// 客户端删除好友
	public class C2M_DeleteFriend : ProtocolBase
	{
		/// <summary>
		/// This is the only field of its own; it sits right after the base members in both the
		/// binary and text forms.
		/// </summary>
		public long lInviteID; 	// 删除好友的长id
		public C2M_DeleteFriend ()
		{
			this.ID = ProtocolID.C2M_DeleteFriend;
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
			// The packer is created fresh on each call, so repeated calls replace Data rather than
			// add to it.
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
			// Without a leading brace the base class gets no chance to parse, and the text is read
			// directly as lInviteID.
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
	} // End of C2M_DeleteFriend

//M2C_DeleteFriend
	// 删除好友的回应
	public class M2C_DeleteFriend : ProtocolBase
	{
		/// <summary>
		/// Codes go by position: OK 0, IS_READY 1, NOFRIEND 2, WAIT_CONFIRM 3, DATA_ERROR 4. This
		/// set differs from the cancel-invite and agree replies, so the same byte value means
		/// different things in each message.
		/// </summary>
		public enum RESULT : byte
        {
            OK,         // 成功
            IS_READY,          // 删除失败 对方不在线
			NOFRIEND,		// 对方不是好友
			WAIT_CONFIRM,	// 好友请求等待对方确认
            DATA_ERROR,
        }

		public CLIENT_FRIEND_DATA[] FriendData; 	// 删除的好友列表
		public byte cResult; 	// 删除好友是否成功， 见结果码： 成功， 对方不在线， 对方不是好友，好友请求等待对方确认
		public M2C_DeleteFriend ()
		{
			this.ID = ProtocolID.M2C_DeleteFriend;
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
			// The array is written before the result byte, and UnpackMembers reads in the same
			// order.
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
			this.UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// 解包具体协议成员，不需要解析协议号
		/// </summary>
		/// <param name="Unpacker">二进制解包器</param>
		public override void UnpackMembers (ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers (ref Unpacker);
			// Assigns a new array from the unpacker, replacing any earlier FriendData.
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
			// ArrayToString renders the friend list as a single field, followed by the result in
			// hex. For example, WAIT_CONFIRM logs as "3,".
			strBuilder.Append (ProtocolBase.ArrayToString (this.FriendData) + ",");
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
			// FriendData is an out argument, so it is overwritten here even when the parse fails.
			if (!ProtocolBase.ParseArray<CLIENT_FRIEND_DATA> (ref p, out this.FriendData)) {
				return false;
			}
			if (!ProtocolBase.ParseByte (ref p, ref cResult)) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// A plain cast in both directions. Setting NOFRIEND stores byte 2, and a stray byte such
		/// as 9 reads back as an unnamed RESULT.
		/// </summary>
		public RESULT GetAndSetResult
        {
            get { return (RESULT)cResult; }
            set { cResult = (byte)value; }
        }

	} // End of M2C_DeleteFriend

//M2A_DeleteFriend
	// 逻辑服通知A服删除好友
	public class M2A_DeleteFriend : ProtocolBase
	{
		/// <summary>
		/// Paired with lFAid; both are signed 64-bit values packed back to back after the base
		/// members.
		/// </summary>
		public long login_id; 	// 登录ID
		public long lFAid; 	// 删除好友的长ID
		public M2A_DeleteFriend ()
		{
			this.ID = ProtocolID.M2A_DeleteFriend;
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
			// The login_id-then-lFAid order is shared by UnpackMembers, DefaultToString and
			// DefaultParse.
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
			// Parsed in the same order they were logged. A failure on login_id returns before
			// lFAid is touched.
			if (!ProtocolBase.ParseLong (ref p, ref this.login_id)) {
				return false;
			}
			if (!ProtocolBase.ParseLong (ref p, ref this.lFAid)) {
				return false;
			}

			return true;
		}
	} // End of M2A_DeleteFriend
} // End of namespace
