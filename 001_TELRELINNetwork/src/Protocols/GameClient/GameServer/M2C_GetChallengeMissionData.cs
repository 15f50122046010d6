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
	public class M2C_GetChallengeMissionData : ProtocolBase
	{
		public enum RESULT
		{
			SUCCESS,
			ERROR,	//错误
		}
		public M2C_GetChallengeMissionData()
		{
			ID = ProtocolID.M2C_GetChallengeMissionData;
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
			packer.PackArray((ProtocolBase[])aChallengeMapResults);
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
			cResult = Unpacker.Get_byte();
			aChallengeMapResults = Unpacker.GetArray_ProtocolBase<ChallengeStarData>();

		}

		// Sniffer debuger
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "},";
			else
				str = "{},";
			str += cResult.ToString("x") + ",";
			str += ProtocolBase.ArrayToString(aChallengeMapResults) + ",";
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
			if (!ProtocolBase.ParseByte(ref p, ref cResult))
				return false;
			if (!ProtocolBase.ParseArray<ChallengeStarData>(ref p, out aChallengeMapResults))
				return false;
		return true;
		}

		public byte                    cResult;
		public ChallengeStarData[]     aChallengeMapResults = new ChallengeStarData[0];

	};
}
