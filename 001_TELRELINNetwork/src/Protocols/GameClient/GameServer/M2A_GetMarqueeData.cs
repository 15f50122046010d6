/*
 * Holds two 64-bit values, login_id and lUniqID, and converts them to and from a binary buffer and
 * a brace-and-comma text form. Both are written and read in that order in every direction.
 * Swapping two lines in one method without changing its counterpart would exchange the two values
 * on the other side.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 获取走马灯数据
	*/
	public class M2A_GetMarqueeData : ProtocolBase
	{
		public long login_id;
		public long lUniqID;
		public M2A_GetMarqueeData()
		{
			ID = ProtocolID.M2A_GetMarqueeData;
		}
		
		public override void DefaultPack( bool packID )
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)ID);
			}
			
			PackMembers(ref packer);
			// Data is replaced with a fresh buffer on every call.
			Data = packer.GetBuffer();
	
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			packer.Pack_int64(login_id);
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
			
			UnpackedIndex =  unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			
			login_id = Unpacker.Get_int64();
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
			
			// Both ids are written in hex; a login_id of 16 and an lUniqID of 255 give "10,ff,"
			// after the base section.
			str += login_id.ToString("x") + ",";
			str += lUniqID.ToString("x") + ",";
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
			
			// Fields are parsed in the order DefaultToString wrote them, and a failure on either
			// one returns false at once.
			if(!ParseLong(ref p, ref login_id))
           	{
           		return false;
           	}
			if(!ParseLong(ref p, ref lUniqID))
           	{
           		return false;
           	}

			return true;
		}


	}
}
