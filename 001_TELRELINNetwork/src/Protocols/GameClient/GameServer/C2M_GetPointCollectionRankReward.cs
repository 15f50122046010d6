/*
 * A message with no fields of its own. Its binary and text forms hold only the base part and, when
 * asked, the ProtocolID. It also declares RESULT_TYPE, a set of byte result codes from 0 to 4.
 */
using System;
using FYMessage = TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_GetPointCollectionRankReward :  ProtocolBase
	{
				/// <summary>
				/// These are byte-sized codes. 0 is the only success value, and 1 to 4 are distinct
				/// refusal reasons.
				/// </summary>
				public enum RESULT_TYPE : byte
		{
			SUCCESS              = 0, //领取成功
			NO_GET_TIME          = 1, //还没到发放时间
			DATA_ERROR           = 2, //数据获取错误
			ISGET                = 3, //已经发放
			NOGIFT               = 4, //不满足领奖条件
		}
				
				
		public C2M_GetPointCollectionRankReward()
		{
			this.ID = ProtocolID.C2M_GetPointCollectionRankReward;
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
				// The text form is only "{base}," or "{},", so DefaultParse has no fields to read
				// after it.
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
	return true;			
		}
	}
}
