/*
 * Carries an event type, an item id, a one-byte result and a nested client data record, and
 * converts them to and from a binary buffer and a text form. All four directions use the same
 * order: nEventType, uItemID, cResult, then PeachClientData. The record is nested through
 * PackProtocolBase and GetProtocolBase with false.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 蜜桃树系统
	*/
	public class M2C_PeachTreeEvent : ProtocolBase
	{
		public int nEventType;
		public uint uItemID;
		public byte cResult;		//是否蜜桃大丰收 非大丰收0
		public PEACH_TREE_CLIENT_DATA PeachClientData = new PEACH_TREE_CLIENT_DATA();
		public M2C_PeachTreeEvent()
		{
			ID = ProtocolID.M2C_PeachTreeEvent;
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
			
			// The signed int32 and the unsigned uint32 are written by separate routines, and
			// UnpackMembers must use the matching Get_int32 and Get_uint32 in the same order.
			packer.Pack_int32(nEventType);
			packer.Pack_uint32(uItemID);
			packer.Pack_byte(cResult);
			packer.PackProtocolBase(PeachClientData, false);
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
			
			nEventType = Unpacker.Get_int32();
			uItemID = Unpacker.Get_uint32();
			cResult = Unpacker.Get_byte();
			PeachClientData = Unpacker.GetProtocolBase<PEACH_TREE_CLIENT_DATA>(false);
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
			
			// Hex formatting of a signed int shows its two's-complement bits, so a nEventType of
			// -1 becomes "ffffffff,".
			str += nEventType.ToString("x") + ",";
			str += uItemID.ToString("x") + ",";
			str += cResult.ToString("x") + ",";
			str += "{" + PeachClientData.ToString() + "},";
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
			
			// ParseInt and ParseUInt match the signed and unsigned fields written by
			// DefaultToString.
			if(!ParseInt(ref p, ref nEventType))
           	{
           		return false;
           	}
			if(!ParseUInt(ref p, ref uItemID))
           	{
           		return false;
           	}
			if(!ParseByte(ref p, ref cResult))
           	{
           		return false;
           	}
			// The nested record is parsed last, mirroring its position at the end of the text
			// form.
			if(!ParseProtocol(ref p,out PeachClientData))
           	{
           		return false;
           	}

			return true;
		}


	}
}
