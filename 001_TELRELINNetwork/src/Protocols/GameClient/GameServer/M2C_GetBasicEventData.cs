/*
 * Bundles the boss fight data, the boss schedule, the point-collection schedule, the hit-wall
 * schedule and the immediate schedule into one server-to-client message; each schedule has a
 * one-byte result. The binary layout interleaves them. First come the boss fight record, the boss
 * schedule and its result byte, and then each remaining schedule followed directly by its own
 * result byte. PackMembers, UnpackMembers, DefaultToString and DefaultParse all use this
 * interleaved order, which differs from the order the fields are declared in, so any change must
 * be made in all four. Nested records are written through PackProtocolBase with false and are
 * wrapped in braces in the text form.
 */
using TELRELIN.Network;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/** 
	* @brief 获取boss和点前争夺战，撞击魔法阵的等活动数据和状态
	*/
	public class M2C_GetBasicEventData : ProtocolBase
	{
		/// <summary>
		/// Implicit numbering makes SUCCESS 0 and NOOPEN 1; the result fields are plain bytes, and
		/// nothing in this class converts between them and these values.
		/// </summary>
		public enum RESULT
		{
			SUCCESS,			//成功
			NOOPEN,				//无此活动
		}
		public byte cBossResult;
		public byte cPointCollectionResult;
		public byte cHitWallResult;
		public byte cImmdiateResult;
		/// <summary>
		/// Each nested record starts as a new instance, so packing a freshly constructed message
		/// writes default records.
		/// </summary>
		public DB_BOSSFIGHT_DATA aBossFightData = new DB_BOSSFIGHT_DATA();
		public DB_BOSSFIGHTSCHEDULE_DATA aBossSchdule = new DB_BOSSFIGHTSCHEDULE_DATA();
		public PointCollectionSet aPointCollectionSchdule = new PointCollectionSet();
		public DB_HITWALL_SCHEDULE aHitWallSchdule = new DB_HITWALL_SCHEDULE();
		public DB_IMMEDIATE_SCHEDULE_DATA aImmdiateSchdule = new DB_IMMEDIATE_SCHEDULE_DATA();
		public M2C_GetBasicEventData()
		{
			ID = ProtocolID.M2C_GetBasicEventData;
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
			
			// aBossFightData has no result byte of its own; cBossResult comes after aBossSchdule.
			packer.PackProtocolBase(aBossFightData, false);
			packer.PackProtocolBase(aBossSchdule, false);
			packer.Pack_byte(cBossResult);
			packer.PackProtocolBase(aPointCollectionSchdule, false);
			packer.Pack_byte(cPointCollectionResult);
			packer.PackProtocolBase(aHitWallSchdule, false);
			packer.Pack_byte(cHitWallResult);
			packer.PackProtocolBase(aImmdiateSchdule, false);
			packer.Pack_byte(cImmdiateResult);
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
			
			aBossFightData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
			aBossSchdule = Unpacker.GetProtocolBase<DB_BOSSFIGHTSCHEDULE_DATA>(false);
			cBossResult = Unpacker.Get_byte();
			aPointCollectionSchdule = Unpacker.GetProtocolBase<PointCollectionSet>(false);
			cPointCollectionResult = Unpacker.Get_byte();
			aHitWallSchdule = Unpacker.GetProtocolBase<DB_HITWALL_SCHEDULE>(false);
			cHitWallResult = Unpacker.Get_byte();
			aImmdiateSchdule = Unpacker.GetProtocolBase<DB_IMMEDIATE_SCHEDULE_DATA>(false);
			// cImmdiateResult is the last value read, so UnpackedIndex points just past it.
			cImmdiateResult = Unpacker.Get_byte();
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
			
			str += "{" + aBossFightData.ToString() + "},";
			str += "{" + aBossSchdule.ToString() + "},";
			// Result bytes are written in hex, so 1 becomes "1,", and nested records appear as
			// "{...},".
			str += cBossResult.ToString("x") + ",";
			str += "{" + aPointCollectionSchdule.ToString() + "},";
			str += cPointCollectionResult.ToString("x") + ",";
			str += "{" + aHitWallSchdule.ToString() + "},";
			str += cHitWallResult.ToString("x") + ",";
			str += "{" + aImmdiateSchdule.ToString() + "},";
			str += cImmdiateResult.ToString("x") + ",";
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
			
			// Each step stops at the first failure and returns false; the fields after the failing
			// one are not touched by this call.
			if(!ParseProtocol(ref p,out aBossFightData))
           	{
           		return false;
           	}
			if(!ParseProtocol(ref p,out aBossSchdule))
           	{
           		return false;
           	}
			if(!ParseByte(ref p, ref cBossResult))
           	{
           		return false;
           	}
			if(!ParseProtocol(ref p,out aPointCollectionSchdule))
           	{
           		return false;
           	}
			if(!ParseByte(ref p, ref cPointCollectionResult))
           	{
           		return false;
           	}
			if(!ParseProtocol(ref p,out aHitWallSchdule))
           	{
           		return false;
           	}
			if(!ParseByte(ref p, ref cHitWallResult))
           	{
           		return false;
           	}
			if(!ParseProtocol(ref p,out aImmdiateSchdule))
           	{
           		return false;
           	}
			if(!ParseByte(ref p, ref cImmdiateResult))
           	{
           		return false;
           	}

			return true;
		}


	}
}
