using UnityEngine;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

#if UNITY_ANDROID
#endif
#if UNITY_IPHONE
#endif

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetChallengeAllItem : ProtocolBase
	{
		public enum  RESULT
		{
			SUCCESS,    //0成功
			ACTIVITY_CLOSE,//活动关闭了
			DATA_ERROR,  //接口数据错误
			NOPOINT	,    //积分不足
			ISGET,    //已经兑换过了
		}
		public M2C_GetChallengeAllItem()
		{
			ID = ProtocolID.M2C_GetChallengeAllItem;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker p = new BinaryPacker();
			if (packID)
				p.PackU32((UInt32)ID);
			PackMembers(ref p);
			Data = p.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(cResult);
			packer.PackProtocolBase((ProtocolBase)aChallengeData, false);
			packer.PackArray((ProtocolBase[])aAllItems);
			packer.Pack_uint32(uItemID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cResult=Unpacker.Get_byte();
			aChallengeData=Unpacker.GetProtocolBase<DB_CHALLENGE_DATA>(false);
			aAllItems=Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			uItemID  = Unpacker.Get_uint32();
		}

		// Sniffer debuger
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}," ;
			else
				str = "{}," ;
			str += cResult.ToString("x")+",";
			str += "{" + aChallengeData.ToString() + "},";
			str += ProtocolBase.ArrayToString(aAllItems)+",";
			str += uItemID.ToString("x")+ ",";
			return str;
			}
		// Sniffer parser
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if ( ! base.DefaultParse(ref p))
					return false;
				int tmp = p.IndexOf("},");
				if (tmp >= 0)
					p = p.Substring(tmp+2);
			}
			if ( ! ProtocolBase.ParseByte(ref p, ref cResult))
				return false;
			if ( ! ProtocolBase.ParseProtocol<DB_CHALLENGE_DATA>(ref p, out aChallengeData))
				return false;
			if ( ! ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out aAllItems))
				return false;
			if ( ! ProtocolBase.ParseUInt(ref p, ref uItemID))
				return false;
			return true;

		}
        
		public byte                 cResult;
		public DB_CHALLENGE_DATA 	aChallengeData = new DB_CHALLENGE_DATA();
		public DB_ITEM_DATA[]       aAllItems = new DB_ITEM_DATA[0];
		public uint                 uItemID;
    };
}
