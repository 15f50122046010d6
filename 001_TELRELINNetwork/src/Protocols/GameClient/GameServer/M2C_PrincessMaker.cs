/*
 * Carries a hero feeling record, an M2C_SelfData record, a love point value, five numbers A to E,
 * an action byte and a result byte. The order on the wire and in text differs from declaration
 * order. A new field must be added at the same position in PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_PrincessMaker : ProtocolBase
	{
		/// <summary>
		/// Starts as a new record, like mySelfData, so the message can be packed or printed right
		/// after construction.
		/// </summary>
		public DB_HERO_FEELING cHerofeeling = new DB_HERO_FEELING();
		public int iLovePoint;
		public int iNumericalA;
		public int iNumericalB;
		public int iNumericalC;
		public int iNumericalD;
		public int iNumericalE;
		public byte bAction;
		public M2C_SelfData mySelfData = new M2C_SelfData();
		public byte result;
		public M2C_PrincessMaker()
		{
			ID = ProtocolID.M2C_PrincessMaker;
		}
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
				packer.PackU32((uint)ID);
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.PackProtocolBase((ProtocolBase)cHerofeeling, false);
			// mySelfData goes second here, ahead of the numeric fields, even though it is declared
			// after bAction; UnpackMembers, DefaultToString and DefaultParse all keep it at the
			// same place.
			packer.PackProtocolBase((ProtocolBase)mySelfData, false);
			packer.Pack_int32(iLovePoint);
			packer.Pack_int32(iNumericalA);
			packer.Pack_int32(iNumericalB);
			packer.Pack_int32(iNumericalC);
			packer.Pack_int32(iNumericalD);
			packer.Pack_int32(iNumericalE);
			packer.Pack_byte(bAction);
			packer.Pack_byte(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
				ID = (ProtocolID)unpacker.GetU32();
			UnpackMembers(ref unpacker);
			UnpackedIndex = unpacker.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cHerofeeling = Unpacker.GetProtocolBase<DB_HERO_FEELING>(false);
			mySelfData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
			iLovePoint = Unpacker.Get_int32();
			iNumericalA = Unpacker.Get_int32();
			iNumericalB = Unpacker.Get_int32();
			iNumericalC = Unpacker.Get_int32();
			iNumericalD = Unpacker.Get_int32();
			iNumericalE = Unpacker.Get_int32();
			bAction = Unpacker.Get_byte();
			result = Unpacker.Get_byte();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			s += "{" + cHerofeeling.ToString() + "},";
			s += "{" + mySelfData.ToString() + "},";
			// Six ints follow in hex, so an iLovePoint of 250 and an iNumericalA of -2 print as
			// "fa,fffffffe,".
			s += iLovePoint.ToString("x") + ",";
			s += iNumericalA.ToString("x") + ",";
			s += iNumericalB.ToString("x") + ",";
			s += iNumericalC.ToString("x") + ",";
			s += iNumericalD.ToString("x") + ",";
			s += iNumericalE.ToString("x") + ",";
			// The two bytes come last, action then result, so a bAction of 3 and a result of 0 end
			// the text with "3,0,".
			s += bAction.ToString("x") + ",";
			s += result.ToString("x") + ",";
			return s;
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
				int pClussPos = p.IndexOf("},");
				if (pClussPos >= 0)
					p = p.Substring(pClussPos+2);
			}
			// Parsing stops at the first failing field and leaves the ones before it overwritten,
			// so a partial text can change some fields and keep the rest.
			if (!ParseProtocol<DB_HERO_FEELING>(ref p, out cHerofeeling))
				return false;
			if (!ParseProtocol<M2C_SelfData>(ref p, out mySelfData))
				return false;
			if (!ParseInt(ref p, ref iLovePoint))
				return false;
			if (!ParseInt(ref p, ref iNumericalA))
				return false;
			if (!ParseInt(ref p, ref iNumericalB))
				return false;
			if (!ParseInt(ref p, ref iNumericalC))
				return false;
			if (!ParseInt(ref p, ref iNumericalD))
				return false;
			if (!ParseInt(ref p, ref iNumericalE))
				return false;
			if (!ParseByte(ref p, ref bAction))
				return false;
			if (!ParseByte(ref p, ref result))
				return false;
			return true;
		}
	}
}
