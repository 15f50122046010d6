/*
 * Wraps an array of per-server wait-time entries in one message, packs it to a binary buffer and
 * parses it back, and provides a matching text form. The array is the only field after the base
 * members, so both the binary and the text layout are the base part followed by the array.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 服务器等待时间设置
	*/
	public class A2M_WaitTimeSet : ProtocolBase
	{
		/// <summary>
		/// Empty by default, so a message sent without assigning entries carries zero of them.
		/// </summary>
		public Server_WaitTime[] ServerWaitTime = new Server_WaitTime[0];
		public A2M_WaitTimeSet()
		{
			ID = ProtocolID.A2M_WaitTimeSet;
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
			
			packer.PackArray(ServerWaitTime);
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
			
			ServerWaitTime = Unpacker.GetArray_ProtocolBase<Server_WaitTime>();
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
			
			str += ProtocolBase.ArrayToString(ServerWaitTime) + ",";
			return str;
		}
	

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				// An empty string counts as a successful parse and leaves ServerWaitTime
				// unchanged.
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
					// Skips past the first "}," so that the array parse starts after the closing
					// brace of the base section.
					p = p.Substring(index + 2);
				}
			}
			if(!ParseArray<Server_WaitTime>(ref p, out ServerWaitTime))
           	{
           		return false;
           	}

			return true;
		}


	}
}
