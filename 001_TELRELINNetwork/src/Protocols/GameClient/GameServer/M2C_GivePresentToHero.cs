/*
 * Returns a nested DB_HERO_FEELING, an array of DB_ITEM_DATA, two 32-bit ints (iLovePoint and
 * iNumerical) and a one-byte result as one ProtocolBase message. All five are packed after the
 * base members in declaration order. UnpackMembers, DefaultToString and DefaultParse keep that
 * same order, so the result byte is the last thing read.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///Ф╙╝Э░д╝Э╝╡
	///</summary>
 	public class M2C_GivePresentToHero : ProtocolBase
	{
		//Ф╙╝Э▒╗╝Э╝╡╘н╒╙╝ю
		public DB_HERO_FEELING cHerofeeling = new DB_HERO_FEELING ();
		//╟і╝Э╝╪уИ порftiq
		public DB_ITEM_DATA[] cItemData = new DB_ITEM_DATA[0];
		//╓╞ё█╒С╩ё═╓╦ЯО╗╬╗
		public int iLovePoint;
		//╓╞ё█╒С╩ё▒р╞И
		public int iNumerical;
		//Ы╙╝Э░╓
		public byte result;
		public M2C_GivePresentToHero():base()
		{
			ID = ProtocolID.M2C_GivePresentToHero;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The DB_HERO_FEELING record is packed with the flag false and unpacked with
			// GetProtocolBase(false); the flags on the two sides must match.
			packer.PackProtocolBase(cHerofeeling,false);
			packer.PackArray(cItemData);
			packer.Pack_int32(iLovePoint);
			packer.Pack_int32(iNumerical);
			packer.Pack_byte(result);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Each Get call advances the unpacker, so the nested record and the array must be read
			// before the two ints and the byte.
			cHerofeeling = Unpacker.GetProtocolBase<DB_HERO_FEELING>(false);
			cItemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			iLovePoint = Unpacker.Get_int32();
			iNumerical = Unpacker.Get_int32();
            result = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if(str != string.Empty)
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}
			str += "{" + cHerofeeling.ToString() + "},";
			str += ArrayToString(cItemData) + ",";

			// An iLovePoint of 100 is written as "64," because "x" gives lowercase hex.
			str += iLovePoint.ToString("x") + ",";

			str += iNumerical.ToString("x") + ",";

            str += result.ToString("x") + ",";

			return str;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) { return true; }
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (false == base.DefaultParse(ref p)) return false;
				int nIndex = p.IndexOf("},");
				if (nIndex >= 0) p = p.Substring(nIndex + 2);
			}
			if (false == ParseProtocol<DB_HERO_FEELING>(ref p, out cHerofeeling)) return false;
			if (false == ParseArray<DB_ITEM_DATA>(ref p, out cItemData)) return false;
			if (false == ParseInt (ref p, ref iLovePoint)) return false;
			if (false == ParseInt (ref p, ref iNumerical)) return false;
            // If this fails, the method returns false with the earlier fields already set from the
            // text.
            if (false == ParseByte(ref p, ref result)) return false;
			return true;
		}
	}
}
