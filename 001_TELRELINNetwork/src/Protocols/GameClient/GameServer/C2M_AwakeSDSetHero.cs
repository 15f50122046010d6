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
	/// 请求武将入阵
	/// </summary>
	public class C2M_AwakeSDSetHero : ProtocolBase
	{
		public C2M_AwakeSDSetHero()
		{
			ID = ProtocolID.C2M_AwakeSDSetHero;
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
			packer.Pack_int64( lUniqID );
			packer.Pack_boolean( bAwakeSDSet );

		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers(ref Unpacker);
			lUniqID = Unpacker.Get_int64( );
			bAwakeSDSet = Unpacker.Get_boolean( );

		}
		// Sniffer debuger
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}," ;
			else
				str = "{}," ;
			str += lUniqID.ToString("x") + ",";
			str += (bAwakeSDSet ? "1" : "0")+",";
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
			if ( ! ProtocolBase.ParseLong(ref p, ref lUniqID))
				return false;
			if ( ! ProtocolBase.ParseBool(ref p, ref bAwakeSDSet))
				return false;
			return true;
		}

		//除奸武将UID
		public Int64 lUniqID;
		//设置或者取消设置
		public Boolean bAwakeSDSet;
	}
}
