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
	/// <summary>
	/// 每日优惠日程表数据
	/// </summary>
	public class DB_DAILYGIFT_SCHEDULE : ProtocolBase
	{
		public DB_DAILYGIFT_SCHEDULE()
		{
			ID = ProtocolID.DB_DAILYGIFT_SCHEDULE;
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
			packer.Pack_int32(iID);
			packer.Pack_int32(iType);
			packer.Pack_uint32(uBannerID);
			packer.Pack_uint32(uHeroPicID);
			packer.Pack_uint32(uSpecialItemID);
			packer.Pack_int64(lStartTime);
			packer.Pack_int64(lEndTime);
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
			iID = Unpacker.Get_int32();
			iType = Unpacker.Get_int32();
			uBannerID = Unpacker.Get_uint32();
			uHeroPicID = Unpacker.Get_uint32();
			uSpecialItemID = Unpacker.Get_uint32();
			lStartTime = Unpacker.Get_int64();
			lEndTime = Unpacker.Get_int64();
		}
		// Sniffer debuger
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "},";
			else
				str = "{},";
			str += iID.ToString("x") + ",";
			str += iType.ToString("x") + ",";
			str += uBannerID.ToString("x") + ",";
			str += uHeroPicID.ToString("x") + ",";
			str += uSpecialItemID.ToString("x") + ",";
			str += lStartTime.ToString("x") + ",";
			str += lEndTime.ToString("x") + ",";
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
				if (!base.DefaultParse(ref p))
					return false;
				int tmp = p.IndexOf("},");
				if (tmp >= 0)
					p = p.Substring(tmp + 2);
			}
			if (!ProtocolBase.ParseInt(ref p, ref iID))
				return false;
			if (!ProtocolBase.ParseInt(ref p, ref iType))
				return false;
			if (!ProtocolBase.ParseUInt(ref p, ref uBannerID))
				return false;
			if (!ProtocolBase.ParseUInt(ref p, ref uHeroPicID))
				return false;
			if (!ProtocolBase.ParseUInt(ref p, ref uSpecialItemID))
				return false;
			if (!ProtocolBase.ParseLong(ref p, ref lStartTime))
				return false;
			if (!ProtocolBase.ParseLong(ref p, ref lEndTime))
				return false;
			return true;
		}

		/// 编号
		public Int32 iID;
		/// 类型
		public Int32 iType;
		/// 条幅地址
		public UInt32 uBannerID;
		/// 图片地址
		public UInt32 uHeroPicID;
		/// 特殊物品
		public UInt32 uSpecialItemID;
		/// 活动开始时间
		public Int64 lStartTime;
		/// 活动结束时间
		public Int64 lEndTime;

	}
}
