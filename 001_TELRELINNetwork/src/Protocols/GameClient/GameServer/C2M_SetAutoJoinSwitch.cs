/*
 * A message with no fields of its own, so its binary and text forms contain only the base members,
 * plus the protocol ID when packID or unpackID is set. The pack, unpack, to-string and parse
 * methods each just call the base and frame the result.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 自动加入公会开关设置
	*/
	public class C2M_SetAutoJoinSwitch : ProtocolBase
	{
		public C2M_SetAutoJoinSwitch()
		{
			ID = ProtocolID.C2M_SetAutoJoinSwitch;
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
			
			// When the base string is empty, the result is "{},", so this message's text is never
			// empty.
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
			
			// Text that does not start with '{' is accepted as it is, since there are no fields
			// left to parse.
			return true;
		}


	}
}
