/*
 * Defines two client-to-server friend messages built on ProtocolBase. One carries a single 64-bit
 * invite ID and the other adds no fields of its own. Each constructor stamps its ProtocolID,
 * DefaultPack writes an optional 32-bit ID followed by the members into Data, and DefaultUnpack
 * reads them back in the same order. DefaultToString and DefaultParse use a comma-separated text
 * form in which the base class's fields sit in a leading brace block.
 */
using System;
using System.Text;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
//C2M_AgreeFriend
	// 客户端遵从拉取好友
	public class C2M_AgreeFriend : ProtocolBase
	{
		/// <summary>
		/// This is the only field of its own; it is written right after the base members and logged
		/// in hex.
		/// </summary>
		public long lInviteID; 	// 邀请好友的长id
		public C2M_AgreeFriend()
		{
			// The ID is set here so DefaultPack can emit it without the caller assigning it.
			// DefaultUnpack overwrites it only when unpackID is true.
			this.ID = ProtocolID.C2M_AgreeFriend;
		}

		/// <summary>
		/// 按默认格式封包
		/// </summary>
		/// <param name="packID">是否包含协议号</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// The receiver must pass the same flag to DefaultUnpack, or every later field is read
			// out of alignment.
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		/// <summary>
		/// 封包具体协议成员，不包含协议号
		/// </summary>
		/// <param name="packer">二进制封包器</param>
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Base members go first. UnpackMembers reads in this same order, so the two methods
			// must change together.
			base.PackMembers(ref packer);
			packer.Pack_int64(lInviteID);
		}

		/// <summary>
		/// 按默认方式解包
		/// </summary>
		/// <param name="UnpackData">二进制数据</param>
		/// <param name="unpackID">是否解析协议号</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			// Records where reading stopped, so a caller can tell how much of UnpackData this
			// message consumed.
			this.UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// 解包具体协议成员，不需要解析协议号
		/// </summary>
		/// <param name="Unpacker">二进制解包器</param>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.lInviteID = Unpacker.Get_int64();
		}

		/// <summary>
		/// 获得协议成员的字符串表示，用于log记录
		/// </summary>
		/// <returns>字符串</returns>
		public override string DefaultToString()
		{
			StringBuilder strBuilder = new StringBuilder(base.DefaultToString());
			// A non-empty base text is wrapped in braces, and an empty one still yields "{},", so
			// the output always opens with a block. For example, an empty base and an lInviteID of
			// 255 give "{},ff,".
			if (strBuilder.Length != 0)
			{
				strBuilder.Insert(0, "{");
				strBuilder.Append("},");
			}
			else
			{
				strBuilder.Append("{},");
			}
			strBuilder.Append(lInviteID.ToString("x") + ",");
			return strBuilder.ToString();
		}

		/// <summary>
		/// 用默认方法解析协议
		/// </summary>
		/// <param name="p">字符串</param>
		/// <returns>成功返回true, 失败返回false</returns>
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves lInviteID unchanged.
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				// Skips past the first "}," so parsing resumes at this class's own fields. If no
				// "}," is found, p stays where the base parse left it.
				int m = p.IndexOf("},");
				if (m >= 0)
				{
					p = p.Substring(m + 2);
				}
			}
			if (!ProtocolBase.ParseLong(ref p, ref lInviteID))
			{
				return false;
			}

			return true;
		}
	} // End of C2M_AgreeFriend

//C2M_AgreeAllFriend
	// 好友请求
	public class C2M_AgreeAllFriend : ProtocolBase
	{
		public C2M_AgreeAllFriend()
		{
			this.ID = ProtocolID.C2M_AgreeAllFriend;
		}

		/// <summary>
		/// 按默认格式封包
		/// </summary>
		/// <param name="packID">是否包含协议号</param>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		/// <summary>
		/// 封包具体协议成员，不包含协议号
		/// </summary>
		/// <param name="packer">二进制封包器</param>
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Only base members are packed, so the body holds nothing after the base fields.
			base.PackMembers(ref packer);
		}

		/// <summary>
		/// 按默认方式解包
		/// </summary>
		/// <param name="UnpackData">二进制数据</param>
		/// <param name="unpackID">是否解析协议号</param>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		/// <summary>
		/// 解包具体协议成员，不需要解析协议号
		/// </summary>
		/// <param name="Unpacker">二进制解包器</param>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		/// <summary>
		/// 获得协议成员的字符串表示，用于log记录
		/// </summary>
		/// <returns>字符串</returns>
		public override string DefaultToString()
		{
			StringBuilder strBuilder = new StringBuilder(base.DefaultToString());
			if (strBuilder.Length != 0)
			{
				strBuilder.Insert(0, "{");
				strBuilder.Append("},");
			}
			else
			{
				strBuilder.Append("{},");
			}
			return strBuilder.ToString();
		}

		/// <summary>
		/// 用默认方法解析协议
		/// </summary>
		/// <param name="p">字符串</param>
		/// <returns>成功返回true, 失败返回false</returns>
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int m = p.IndexOf("},");
				if (m >= 0)
				{
					p = p.Substring(m + 2);
				}
			}
			// Text without a leading brace is accepted as it stands, because there are no fields
			// of its own left to read.
			return true;
		}
	} // End of C2M_AgreeAllFriend

} // End of namespace
