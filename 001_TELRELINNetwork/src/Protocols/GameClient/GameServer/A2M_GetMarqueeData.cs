/*
 * Carries a login id and an array of marquee records in one message, which can be turned into a
 * binary buffer or a brace-and-comma text form and read back from either. DefaultPack and
 * DefaultUnpack each create their own packer or unpacker and pass the field work to PackMembers
 * and UnpackMembers. Those two methods must write and read login_id and then the array in the same
 * order. DefaultToString and DefaultParse mirror each other in the same way for the text form.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 获取走马灯数据
	*/
	public class A2M_GetMarqueeData : ProtocolBase
	{
		public long login_id;
		/// <summary>
		/// Starts as an empty array, so a newly built message packs zero marquee entries.
		/// </summary>
		public DB_MARQUEE_DATA[] MaeqeeDatas = new DB_MARQUEE_DATA[0];
		public A2M_GetMarqueeData()
		{
			ID = ProtocolID.A2M_GetMarqueeData;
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
			
			// login_id is written before the array, and UnpackMembers reads them back in this same
			// order.
			packer.Pack_int64(login_id);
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
			
			login_id = Unpacker.Get_int64();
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
			
			// Hex formatting turns a login_id of 255 into "ff,", and DefaultParse reads the fields
			// back in the order they are written here.
			str += login_id.ToString("x") + ",";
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
			
			if(!ParseLong(ref p, ref login_id))
           	{
           		return false;
           	}
			if(!ParseArray<DB_MARQUEE_DATA>(ref p, out MaeqeeDatas))
           	{
           		return false;
           	}

			return true;
		}


	}
}
