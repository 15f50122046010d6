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
	public class C2M_GetChallengeAllItem: ProtocolBase
	{
		public C2M_GetChallengeAllItem()
		{
			ID = ProtocolID.C2M_GetChallengeAllItem;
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
			packer.Pack_uint32(uItemID);
			packer.Pack_uint32(uSpMapID);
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
			uItemID=Unpacker.Get_uint32();
			uSpMapID=Unpacker.Get_uint32();

		}

		// Sniffer debuger
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}," ;
			else
				str = "{}," ;
			str += uItemID.ToString("x")+",";
			str += uSpMapID.ToString("x")+",";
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
			if ( ! ProtocolBase.ParseUInt(ref p, ref uItemID))
				return false;
			if ( ! ProtocolBase.ParseUInt(ref p, ref uSpMapID))
				return false;
		return true;
		}

		public uint uItemID;
		//关卡
		public uint uSpMapID;
	}
}
