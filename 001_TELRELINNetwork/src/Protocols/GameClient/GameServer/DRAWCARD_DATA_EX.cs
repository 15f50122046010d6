/*
 * Bundles four nested records and four arrays. The records are the schedule, gift, limit and
 * special draw data. The arrays are draw logs, hero results, item results and an int array of drop
 * probabilities. Each nested record is packed and unpacked without its own ProtocolID, since its
 * type is fixed by its position here. In text form each nested record is wrapped in braces and
 * each array is written through ArrayToString, in the same order parsing expects.
 */
using System;
using FYMessage = TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DRAWCARD_DATA_EX :  ProtocolBase
	{
		/// <summary>
		/// Nested records start as new instances, so a fresh object can be packed or printed before
		/// anything is unpacked into it.
		/// </summary>
		public DB_DRAWCARDSCHEDULE_DATA drawcardSchedule = new DB_DRAWCARDSCHEDULE_DATA();	
		
		public DB_DRAWCARDGIFT_DATA drawcardGift = new DB_DRAWCARDGIFT_DATA();	
		
		public DB_DRAWCARDLIMIT_DATA dbDrawcardLimit = new DB_DRAWCARDLIMIT_DATA();	
		
		public DB_SPDRAW_CARD_DATA dbSpDrawcardData = new DB_SPDRAW_CARD_DATA();	
		
		//抽卡记录
		public DrawCardLog[] drawcardLog = new DrawCardLog[0];
		//直接获得取得武将列表信息
		public DrawCardInfo[] getHeroList = new DrawCardInfo[0];
		//直接获得取得物品列表信息
		public DrawItemInfo[] getItemList = new DrawItemInfo[0];
		//存储掉落概率
		public int[] nProbs = new int[0];



				
		public DRAWCARD_DATA_EX()
		{
			this.ID = ProtocolID.DRAWCARD_DATA_EX;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)(this.ID));	// 保存协议ID
			}	
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The false flag leaves out each nested record's ID. GetProtocolBase is called with
			// false as well, so both sides agree on the layout.
			packer.PackProtocolBase(this.drawcardSchedule, false);	
			packer.PackProtocolBase(this.drawcardGift, false);	
			packer.PackProtocolBase(this.dbDrawcardLimit, false);	
			packer.PackProtocolBase(this.dbSpDrawcardData, false);	
			packer.PackArray(this.drawcardLog);
			packer.PackArray(this.getHeroList);
			packer.PackArray(this.getItemList);
			// nProbs is a plain int array. It is written through the same PackArray call but read
			// back with GetArray_int32 instead of the ProtocolBase array reader.
			packer.PackArray(this.nProbs);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Nested records are read in the order they were written: schedule, gift, limit,
			// special data.
			this.drawcardSchedule = Unpacker.GetProtocolBase<DB_DRAWCARDSCHEDULE_DATA>(false);	
			this.drawcardGift = Unpacker.GetProtocolBase<DB_DRAWCARDGIFT_DATA>(false);	
			
			this.dbDrawcardLimit = Unpacker.GetProtocolBase<DB_DRAWCARDLIMIT_DATA>(false);	
			
			this.dbSpDrawcardData = Unpacker.GetProtocolBase<DB_SPDRAW_CARD_DATA>(false);	
			
			this.drawcardLog = Unpacker.GetArray_ProtocolBase<DrawCardLog>();
			
			this.getHeroList = Unpacker.GetArray_ProtocolBase<DrawCardInfo>();
			
			this.getItemList = Unpacker.GetArray_ProtocolBase<DrawItemInfo>();
			
			// The probability array is read last, matching its place at the end of PackMembers.
			this.nProbs = Unpacker.GetArray_int32();
			
		}
		
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
		if (str != string.Empty)
		{
			str = "{" + str + "}," ;
		}
		else
		{
			str = "{}," ;
		}
			// Each nested record is printed as its own ToString wrapped in braces and followed by
			// a comma.
			str = str + "{" + this.drawcardSchedule.ToString() + "},";
			str = str + "{" + this.drawcardGift.ToString() + "},";
			str = str + "{" + this.dbDrawcardLimit.ToString() + "},";
			str = str + "{" + this.dbSpDrawcardData.ToString() + "},";
			str = str + ProtocolBase.ArrayToString(this.drawcardLog) + ",";
			str = str + ProtocolBase.ArrayToString(this.getHeroList) + ",";
			str = str + ProtocolBase.ArrayToString(this.getItemList) + ",";
			str = str + ProtocolBase.ArrayToString(this.nProbs) + ",";
				return str;
		}
		
		public override bool DefaultParse(ref string p)
		{
		if (p == string.Empty)
		{
			return true;
		}
		if (p[0] == '{')
		{
			p = p.Substring(1);
			if (!base.DefaultParse(ref p))
			{
				return false;
			}
			int semicolonPos = p.IndexOf("},");
			if (semicolonPos >= 0)
			{
				p = p.Substring(semicolonPos + 2);
			}
		}						
			// Nested records are replaced through out, in the same order as in DefaultToString. A
			// failure in any one of them stops parsing, and later fields are left untouched.
			if (!ProtocolBase.ParseProtocol<DB_DRAWCARDSCHEDULE_DATA>(ref p, out this.drawcardSchedule))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<DB_DRAWCARDGIFT_DATA>(ref p, out this.drawcardGift))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseProtocol<DB_DRAWCARDLIMIT_DATA>(ref p, out this.dbDrawcardLimit))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseProtocol<DB_SPDRAW_CARD_DATA>(ref p, out this.dbSpDrawcardData))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardLog>(ref p, out this.drawcardLog))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawCardInfo>(ref p, out this.getHeroList))
			{
				return false;
			}
			
			if (!ProtocolBase.ParseArray<DrawItemInfo>(ref p, out this.getItemList))
			{
				return false;
			}
			
			// The int array uses the ParseArray form without a type argument, just as the binary
			// side uses GetArray_int32 for it.
			if (!ProtocolBase.ParseArray(ref p, out this.nProbs))
			{
				return false;
			}
			
	return true;			
		}
	}
}
