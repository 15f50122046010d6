/*
 * Holds a login id, an updated guild record and a one-byte result, and converts them to and from a
 * binary buffer and a text form. The binary order is login_id, newGuildInfo, then result, which
 * differs from the order the fields are declared in. PackMembers and UnpackMembers must keep that
 * order matched. The guild record is nested through PackProtocolBase and GetProtocolBase with
 * false, and in the text form it is wrapped in its own braces.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 自动加入公会开关设置
	*/
	public class A2M_SetAutoJoinSwitch : ProtocolBase
	{
		public long login_id;
		public byte result;		//-1 auth库异常， 1 权限错误
		public GuildInfo newGuildInfo = new GuildInfo();
		public A2M_SetAutoJoinSwitch()
		{
			ID = ProtocolID.A2M_SetAutoJoinSwitch;
		}
		
		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			
			PackMembers(ref packer);
			// Data holds the finished buffer; when packID is true, the buffer begins with the
			// protocol ID as a 32-bit unsigned value.
			Data = packer.GetBuffer();
	
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			packer.Pack_int64(login_id);
			packer.PackProtocolBase(newGuildInfo, false);
			packer.Pack_byte(result);
		}
		
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			
			UnpackMembers(ref unpacker);
			
			// UnpackedIndex records how far the unpacker advanced, which is where this message's
			// bytes ended in UnpackData.
			UnpackedIndex =  unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			
			login_id = Unpacker.Get_int64();
			newGuildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
			result = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
			{
				str = '{' + str + "},";
			}
			else
			{
				str = "{},";
			}
			
			str += login_id.ToString("x") + ",";
			str += "{" + newGuildInfo.ToString() + "},";
			str += result.ToString("x") + ",";
			return str;
		}
	

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			//外面有一层括号
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int index = p.IndexOf("},");
				if (index >= 0)
				{
					p = p.Substring(index + 2);
				}
			}
			
			if(!ParseLong(ref p, ref login_id))
           	{
           		return false;
           	}
			if(!ParseProtocol(ref p,out newGuildInfo))
           	{
           		return false;
           	}
			if(!ParseByte(ref p, ref result))
           	{
           		return false;
           	}

			return true;
		}


	}
}
