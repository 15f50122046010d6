/*
 * Carries login_id and gid as two 64-bit values. They are packed to and from binary in that order,
 * and written to and parsed from a text form in the same order. Each direction builds its own
 * packer or unpacker, so no position state is shared between messages.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 自动加入公会开关设置
	*/
	public class M2A_SetAutoJoinSwitch : ProtocolBase
	{
		public long login_id;
		public long gid;
		public M2A_SetAutoJoinSwitch()
		{
			ID = ProtocolID.M2A_SetAutoJoinSwitch;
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
			
			packer.Pack_int64(login_id);
			// gid follows login_id, and UnpackMembers reads them back in this order.
			packer.Pack_int64(gid);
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
			
			login_id = Unpacker.Get_int64();
			gid = Unpacker.Get_int64();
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
				// Even when the base contributes nothing, the text still opens with "{}," so that
				// DefaultParse can always strip a leading brace section the same way.
				str = "{},";
			}
			
			str += login_id.ToString("x") + ",";
			str += gid.ToString("x") + ",";
			return str;
		}
	

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				// Empty text counts as success, and both ids keep the values they had.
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
			if(!ParseLong(ref p, ref gid))
           	{
           		return false;
           	}

			return true;
		}


	}
}
