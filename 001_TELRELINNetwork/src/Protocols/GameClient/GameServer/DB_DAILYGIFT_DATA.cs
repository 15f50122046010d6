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
	/// 礼包数据
	/// </summary>
	public class DB_DAILYGIFT_DATA:ProtocolBase
	{
		public DB_DAILYGIFT_DATA( )
		{
			ID = ProtocolID.DB_DAILYGIFT_DATA;
		}
		public override void DefaultPack( bool packID )
		{
			BinaryPacker p = new BinaryPacker();
			if (packID)
				p.PackU32((UInt32)ID);
			PackMembers(ref p);
			Data = p.GetBuffer();
		}
		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			packer.Pack_int64( lAID );
			packer.Pack_int64( lDailyGiftTime );
			packer.Pack_int32( iDailyGiftCount );
			packer.Pack_int64( lWeekGiftTime );
			packer.Pack_int32( iWeekGiftCount );
			packer.Pack_int64( lSpecialDailyGiftTime );
			packer.Pack_int32( iSpecialDailyGiftCount );
			packer.Pack_int64( lNewHandDailyGiftTime );
			packer.Pack_int32( iNewHandDailyGiftCount );
			packer.Pack_int32( iTodayShowDailyGift );

		}
		public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			lAID = Unpacker.Get_int64( );
			lDailyGiftTime = Unpacker.Get_int64( );
			iDailyGiftCount = Unpacker.Get_int32( );
			lWeekGiftTime = Unpacker.Get_int64( );
			iWeekGiftCount = Unpacker.Get_int32( );
			lSpecialDailyGiftTime = Unpacker.Get_int64( );
			iSpecialDailyGiftCount = Unpacker.Get_int32( );
			lNewHandDailyGiftTime = Unpacker.Get_int64( );
			iNewHandDailyGiftCount = Unpacker.Get_int32( );
			iTodayShowDailyGift = Unpacker.Get_int32( );

		}
		// Sniffer debuger
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}," ;
			else
				str = "{}," ;
			str += lAID.ToString("x")+",";
			str += lDailyGiftTime.ToString("x")+",";
			str += iDailyGiftCount.ToString("x")+",";
			str += lWeekGiftTime.ToString("x")+",";
			str += iWeekGiftCount.ToString("x")+",";
			str += lSpecialDailyGiftTime.ToString("x")+",";
			str += iSpecialDailyGiftCount.ToString("x")+",";
			str += lNewHandDailyGiftTime.ToString("x")+",";
			str += iNewHandDailyGiftCount.ToString("x")+",";
			str += iTodayShowDailyGift.ToString("x")+",";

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
			if ( ! ProtocolBase.ParseLong(ref p, ref lAID))
				return false;
			if ( ! ProtocolBase.ParseLong(ref p, ref lDailyGiftTime))
				return false;
			if ( ! ProtocolBase.ParseInt(ref p, ref iDailyGiftCount))
				return false;
			if ( ! ProtocolBase.ParseLong(ref p, ref lWeekGiftTime))
				return false;
			if ( ! ProtocolBase.ParseInt(ref p, ref iWeekGiftCount))
				return false;
			if ( ! ProtocolBase.ParseLong(ref p, ref lSpecialDailyGiftTime))
				return false;
			if ( ! ProtocolBase.ParseInt(ref p, ref iSpecialDailyGiftCount))
				return false;
			if ( ! ProtocolBase.ParseLong(ref p, ref lNewHandDailyGiftTime))
				return false;
			if ( ! ProtocolBase.ParseInt(ref p, ref iNewHandDailyGiftCount))
				return false;
			if ( ! ProtocolBase.ParseInt(ref p, ref iTodayShowDailyGift))
				return false;
			return true;
		}

		/// 角色ID
		public Int64 lAID;
		/// 今天每日礼包的时间
		public Int64 lDailyGiftTime;
		/// 今天每日礼包的数量
		public Int32 iDailyGiftCount;
		/// 本周周礼包的时间
		public Int64 lWeekGiftTime;
		/// 本周周礼包的数量
		public Int32 iWeekGiftCount;
		/// 今天特惠礼包的时间
		public Int64 lSpecialDailyGiftTime;
		/// 今天特惠礼包的数量
		public Int32 iSpecialDailyGiftCount;
		/// 今天新手礼包的时间
		public Int64 lNewHandDailyGiftTime;
		/// 今天新手礼包的数量
		public Int32 iNewHandDailyGiftCount;
		/// 今天显示的每日礼包
		public int iTodayShowDailyGift;

	}
}
