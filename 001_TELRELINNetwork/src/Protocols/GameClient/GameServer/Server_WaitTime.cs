/*
 * One entry of a wait-time list, holding a 32-bit iID and a 64-bit lTime that are packed in that
 * order; A2M_WaitTimeSet uses it as an array element. It has its own protocol ID and the same
 * pack, unpack, to-string and parse methods as the other messages.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 服务器等待时间
	*/
	public class Server_WaitTime : ProtocolBase
	{
		public int iID;
		public long lTime;
		public Server_WaitTime()
		{
			// This ID is what DefaultPack writes as the prefix when packID is true.
			ID = ProtocolID.Server_WaitTime;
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
			
			packer.Pack_int32(iID);
			// lTime follows iID, and UnpackMembers reads Get_int32 then Get_int64 to match.
			packer.Pack_int64(lTime);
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
			
			iID = Unpacker.Get_int32();
			lTime = Unpacker.Get_int64();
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
			
			str += iID.ToString("x") + ",";
			// Both values are written in hex, so an iID of 10 and an lTime of 60 give "a,3c,".
			str += lTime.ToString("x") + ",";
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
			
			// Parsing reads iID before lTime, the order in which DefaultToString writes them.
			if(!ParseInt(ref p, ref iID))
           	{
           		return false;
           	}
			if(!ParseLong(ref p, ref lTime))
           	{
           		return false;
           	}

			return true;
		}


	}
}
