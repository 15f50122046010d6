/*
 * Holds one guild message text sent from the client. It is packed after the base members as a
 * single string and written in text form as that string followed by a comma. The nested
 * RESULT_TYPE enum lists the outcomes of such a send; this class does not pack it.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SendGuildMsg : ProtocolBase
	{
		/// <summary>
		/// Values are numbered from zero in declaration order, so SUCCESS is 0 and F_CANT_WRITE is
		/// 6; inserting a member renumbers every member after it.
		/// </summary>
		public enum RESULT_TYPE 
		{
			SUCCESS,
			F_ILLEGAL_CHAR,		//包含非法字符
			F_NO_MSG,			//没有内容
			F_OVER_LENGTH,		//长度越界
			F_LOAD_NOT_FINISHED,	//设置者自身数据还未拿出来，无法添加留言
			F_NO_GUILD,		//您还未加入工会
			F_CANT_WRITE,		//没有权限发布工会留言，试用团员不能发布留言
		}
		/// <summary>
		/// Starts as an empty string, not null.
		/// </summary>
		public string pMsg = string.Empty;

		public C2M_SendGuildMsg()
		{
			ID = ProtocolID.C2M_SendGuildMsg;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if (packID)
			{
				packer.PackU32((uint)ID);
			}

			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pMsg);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker up = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)up.GetU32();
			}

			UnpackMembers(ref up);
			UnpackedIndex = up.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pMsg = Unpacker.Get_string();
		}

		public override string DefaultToString()
		{
			string retval = base.DefaultToString();

			if (retval != string.Empty)
			{
				retval = (("{" + retval) + "},");
			}
			else
			{
				retval = "{},";
			}
			// The message text is appended as it is, with only a trailing comma as separator.
			retval += (pMsg) + ",";
			return retval;
		}
		public override bool DefaultParse(ref string p)
		{

			if (p == string.Empty)
			{
				return true;
			}

			// begin element symbol
			if (p[0] == '{')
			{
				p = p.Substring(1);

				// base element
				if (!base.DefaultParse(ref p))
				{
					return false;
				}

				int i = p.IndexOf("},");

				if (i >= 0)
				{
					p = p.Substring(i + 2);
				}
			}

			if (!ProtocolBase.ParseString(ref p, ref pMsg))
			{
				return false;
			}

			return true;
		}
	}
}
