/*
 * Sends an array of marquee records to the client as the only field after the base members. Binary
 * pack and unpack go through PackArray and GetArray_ProtocolBase. The matching text form is built
 * by ArrayToString and read back by ParseArray.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 获取走马灯数据
	*/
	public class M2C_GetMarqueeData : ProtocolBase
	{
		/// <summary>
		/// Defaults to an empty array, so a reply that is never filled packs zero entries.
		/// </summary>
		public DB_MARQUEE_DATA[] MaeqeeDatas = new DB_MARQUEE_DATA[0];
		public M2C_GetMarqueeData()
		{
			ID = ProtocolID.M2C_GetMarqueeData;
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
			
			packer.PackArray(MaeqeeDatas);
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
			
			// The array is replaced by a new one read from the buffer, not merged into the
			// existing entries.
			MaeqeeDatas = Unpacker.GetArray_ProtocolBase<DB_MARQUEE_DATA>();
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
			
			str += ProtocolBase.ArrayToString(MaeqeeDatas) + ",";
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
			// ParseArray assigns MaeqeeDatas through an out parameter, so the previous array is
			// replaced even when it returns false.
			if(!ParseArray<DB_MARQUEE_DATA>(ref p, out MaeqeeDatas))
           	{
           		return false;
           	}

			return true;
		}


	}
}
