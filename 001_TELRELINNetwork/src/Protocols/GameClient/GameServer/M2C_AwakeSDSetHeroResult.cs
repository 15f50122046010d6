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
	public class M2C_AwakeSDSetHeroResult : ProtocolBase
	{
		public enum RESULT : byte
		{
			OK = 0,		//完全成功
			DATA_ERROR= 1 ,//数据错误
			NO_HERO = 2,// 没有该武将
		}
		public M2C_AwakeSDSetHeroResult()
		{
			ID = ProtocolID.M2C_AwakeSDSetHeroResult;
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
			packer.PackArray((ProtocolBase[])HeroDatas);
			packer.Pack_byte((Byte)cResult);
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
			HeroDatas=Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			cResult = Unpacker.Get_byte();
		}

		// Sniffer debuger
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if (str != string.Empty)
				str = "{" + str + "}," ;
			else
				str = "{}," ;
			str += ProtocolBase.ArrayToString(HeroDatas) +",";
			str += ((Byte)cResult).ToString("x")+",";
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
			if ( ! ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out HeroDatas))
				return false;			if ( ! ProtocolBase.ParseByte(ref p, ref cResult))
				return false;
			return true;
		}

		public RESULT GetAndSetResult
		{
			get { return (RESULT)cResult; }
			set { cResult = (byte)value; }
		}

		public DB_HERO_DATA[] HeroDatas;
		public Byte cResult;
	}
}
