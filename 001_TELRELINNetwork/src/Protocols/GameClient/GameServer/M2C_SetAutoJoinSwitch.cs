/*
 * Returns an updated guild record and a one-byte result to the client, packing and unpacking them
 * both in binary and as text. The guild record comes before result in every direction, even though
 * result is declared first, so the four methods must be changed together.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 自动加入公会开关设置
	*/
	public class M2C_SetAutoJoinSwitch : ProtocolBase
	{
		public byte result;   //0 成功， -1 auth库异常， 1 权限错误
		/// <summary>
		/// Starts as a new GuildInfo, so DefaultToString can call its ToString on a freshly
		/// constructed message.
		/// </summary>
		public GuildInfo newGuildInfo = new GuildInfo();
		public M2C_SetAutoJoinSwitch()
		{
			ID = ProtocolID.M2C_SetAutoJoinSwitch;
		}
		
		public override void DefaultPack( bool packID )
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
			
			UnpackedIndex =  unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			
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
			
			str += "{" + newGuildInfo.ToString() + "},";
			// result is written in hex, so 1 gives "1," and 255 gives "ff,".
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
					// Skips to just after the first "}," which closes the wrapped base section.
					p = p.Substring(index + 2);
				}
			}
			
			if(!ParseProtocol(ref p,out newGuildInfo))
           	{
           		return false;
           	}
			// A false from either step returns at once.
			if(!ParseByte(ref p, ref result))
           	{
           		return false;
           	}

			return true;
		}


	}
}
