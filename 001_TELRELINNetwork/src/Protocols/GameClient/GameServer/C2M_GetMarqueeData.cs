/*
 * A request message that carries only a 64-bit unique id after the base members, with binary pack
 * and unpack and a matching text form.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 获取走马灯数据
	*/
	public class C2M_GetMarqueeData : ProtocolBase
	{
		public long lUniqID;
		public C2M_GetMarqueeData()
		{
			ID = ProtocolID.C2M_GetMarqueeData;
		}
		
		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				// The ID prefix is optional. The receiver must call DefaultUnpack with the same
				// choice of unpackID; otherwise the four ID bytes would be read as member data.
				packer.PackU32((uint)ID);
			}
			
			PackMembers(ref packer);
			Data = packer.GetBuffer();
	
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			packer.Pack_int64(lUniqID);
		}
		
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			
			UnpackMembers(ref unpacker);
			
			// UnpackedIndex is the unpacker's position after the last field has been read.
			UnpackedIndex =  unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			
			lUniqID = Unpacker.Get_int64();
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
			
			// Hex formatting writes a value of 4096, for example, as "1000,".
			str += lUniqID.ToString("x") + ",";
			return str;
		}
	

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				// Empty input returns true without touching lUniqID.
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
			
			if(!ParseLong(ref p, ref lUniqID))
           	{
           		return false;
           	}

			return true;
		}


	}
}
