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
	public class ChallengeStarData : ProtocolBase
	{
		public ChallengeStarData()
		{
			ID = ProtocolID.ChallengeStarData;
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
			packer.Pack_uint32(uSpMapID);
			packer.Pack_uint32(uMapID);
			packer.Pack_int32(iTotalCount);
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
			uSpMapID = Unpacker.Get_uint32();
			uMapID = Unpacker.Get_uint32();
			iTotalCount = Unpacker.Get_int32();
		}
		// Sniffer debuger
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "},";
			else
				str = "{},";
			str += uSpMapID.ToString("x") + ",";
			str += uMapID.ToString("x") + ",";
			str += iTotalCount.ToString("x") + ",";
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
					p = p.Substring(tmp+2);
			}
			if ( ! ProtocolBase.ParseUInt(ref p, ref uSpMapID))
				return false;
			if ( ! ProtocolBase.ParseUInt(ref p, ref uMapID))
				return false;
			if ( ! ProtocolBase.ParseInt(ref p, ref iTotalCount))
				return false;
			return true;
		}

		//精英副本ID
		public uint uSpMapID;
		//关卡ID
		public uint uMapID;
		public int  iTotalCount;
	}
}
