/*
 * Carries a 64-bit unique id and an on/off flag, and converts them to and from a binary buffer and
 * a text form. Packing writes the id before the flag, and unpacking reads them in the same order.
 * The text form follows that order too, with the id in hex.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 设置魔镜英雄的觉醒上场阵
	*/
	public class C2M_AwakeSetHero : ProtocolBase
	{
		public long lUniqID;
		public bool bAwakeSet;
		public C2M_AwakeSetHero()
		{
			ID = ProtocolID.C2M_AwakeSetHero;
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
			
			packer.Pack_int64(lUniqID);
			packer.Pack_boolean(bAwakeSet);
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
			
			lUniqID = Unpacker.Get_int64();
			bAwakeSet = Unpacker.Get_boolean();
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
			
			str += lUniqID.ToString("x") + ",";
			// The flag is written as "1," or "0," rather than as True or False, so each boolean
			// takes a single digit in the text.
			if (bAwakeSet) str += "1,"; else str += "0,";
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
				// Once the base text is consumed, this skips through the first "}," which ends the
				// wrapped base section.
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
			if(!ParseBool(ref p, ref bAwakeSet))
           	{
           		return false;
           	}

			return true;
		}


	}
}
