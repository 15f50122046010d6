/*
 * Defines a request to lock or unlock one hero by its unique ID, and a reply carrying hero data
 * with a result code. Both pack an optional 32-bit ID, the base members, then their own fields in
 * a fixed order that unpacking mirrors, and both offer a comma-separated text form.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    using System;
    using TELRELIN.Network.Protocols;
    using TELRELIN;

	public class C2M_LockHero : ProtocolBase
	{
		public long lUniqID;
		public bool bLock;

		public C2M_LockHero()
		{
			ID = ProtocolID.C2M_LockHero;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker pPacker = new BinaryPacker();

			if (packID)
			{
				pPacker.PackU32((uint)ID);
			}

			PackMembers(ref pPacker);

			Data = pPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			packer.Pack_int64(lUniqID);
			// The flag follows the 64-bit ID, and UnpackMembers reads them back in the same order.
			packer.Pack_boolean(bLock);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)pUnpacker.GetU32();
			}

			UnpackMembers(ref pUnpacker);

			UnpackedIndex = pUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			lUniqID = Unpacker.Get_int64();
			bLock = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret != string.Empty)
				ret = "{" + ret + "}," ;
			else
				ret = "{},";
				
			ret += lUniqID.ToString("x") + ",";
			// The flag prints as "1," or "0," rather than as True or False. For example, lUniqID
			// 255 when locked gives "{},ff,1," with an empty base.
			ret += (bLock) ? ("1,"):("0,");

			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
					return false;
				int ss = p.IndexOf("},");
				if (ss >= 0)
					p = p.Substring(ss + 2);
			}
			if (!ParseLong(ref p, ref lUniqID)) return false;
			if (!ParseBool(ref p, ref bLock)) return false;

			return true;
		}
	}

	public class M2C_LockHeroResult : ProtocolBase
	{
		public DB_HERO_DATA[] HeroDatas;
		public byte cResult;
		/// <summary>
		/// Named values for cResult. GetAndSetResult converts between byte and enum with plain
		/// casts, so a byte outside 0 to 2 comes back as an unnamed RESULT value.
		/// </summary>
		public enum RESULT : byte
		{
			OK		  = 0,
			DATA_ERROR			= 1,    //数据错误
            NO_HERO             = 2     //没有该英雄
		}
		public M2C_LockHeroResult.RESULT GetAndSetResult
		{
			get { return (M2C_LockHeroResult.RESULT)(cResult); }
			set { cResult = (byte)(value); }
		}
		public M2C_LockHeroResult()
		{
			ID = ProtocolID.M2C_LockHeroResult;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker pPacker = new BinaryPacker();

			if (packID)
			{
				pPacker.PackU32((uint)ID);
			}

			PackMembers(ref pPacker);

			Data = pPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);

			// The hero array is written before the result byte. UnpackMembers rebuilds it with
			// GetArray_ProtocolBase before reading the result.
			packer.PackArray(HeroDatas);
			packer.Pack_byte(cResult);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)pUnpacker.GetU32();
			}
			UnpackMembers(ref pUnpacker);

			UnpackedIndex = pUnpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);

			HeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			cResult = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string ret = base.DefaultToString();
			if (ret != string.Empty)
				ret = "{" + ret + "},";
			else
				ret = "{},";

			ret += ArrayToString(HeroDatas) + ",";
			ret += cResult.ToString("x") + ",";

			return ret;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p)) return false;
				int ss = p.IndexOf("},");
				if (ss >= 0) p = p.Substring(ss + 2);
			}
			// ParseArray assigns HeroDatas through an out parameter, so the array is replaced
			// whenever parsing reaches this step.
			if (!ParseArray(ref p, out HeroDatas)) return false;
			if (!ParseByte(ref p, ref cResult)) return false;

			return true;
		}
	}
}
