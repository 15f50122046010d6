/*
 * Holds one stored record: an id, a type byte, a love point value and five numbers A to E, with
 * binary and text encodings that list them in declared order. The type byte sits between 32-bit
 * ints, so a reader that treats the layout as all ints would misalign from the third field on.
 * M2C_PrincessMaker carries its own love point and A to E fields and does not nest this record.
 */
using System;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_PRINCESS_MAKER_DATA : ProtocolBase
	{
		public int iID;
		public byte bType;
		public int iLovePoint;
		public int iNumericalA;
		public int iNumericalB;
		public int iNumericalC;
		public int iNumericalD;
		public int iNumericalE;
		public DB_PRINCESS_MAKER_DATA()
		{
			ID = ProtocolID.DB_PRINCESS_MAKER_DATA;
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
			packer.Pack_int32(iID);
			// bType is a single byte on the wire; widening it moves every later field, so the
			// packer and the unpacker must change together.
			packer.Pack_byte(bType);
			packer.Pack_int32(iLovePoint);
			packer.Pack_int32(iNumericalA);
			packer.Pack_int32(iNumericalB);
			packer.Pack_int32(iNumericalC);
			packer.Pack_int32(iNumericalD);
			packer.Pack_int32(iNumericalE);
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
			iID = Unpacker.Get_int32();
			bType = Unpacker.Get_byte();
			iLovePoint = Unpacker.Get_int32();
			iNumericalA = Unpacker.Get_int32();
			iNumericalB = Unpacker.Get_int32();
			iNumericalC = Unpacker.Get_int32();
			iNumericalD = Unpacker.Get_int32();
			iNumericalE = Unpacker.Get_int32();
		}
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if (s != string.Empty)
				s = "{" + s + "},";
			else
				s = "{},";
			s += iID.ToString("x") + ",";
			s += bType.ToString("x") + ",";
			// Ints are written in hex as two's complement, so an iLovePoint of -1 appears as
			// "ffffffff," and 100 as "64,".
			s += iLovePoint.ToString("x") + ",";
			s += iNumericalA.ToString("x") + ",";
			s += iNumericalB.ToString("x") + ",";
			s += iNumericalC.ToString("x") + ",";
			s += iNumericalD.ToString("x") + ",";
			s += iNumericalE.ToString("x") + ",";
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
			// Fields are parsed in the order DefaultToString wrote them; a failure partway leaves
			// the earlier fields already overwritten.
			if (!ParseInt(ref p, ref iID))
				return false;
			if (!ParseByte(ref p, ref bType))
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
			return true;
		}
	}
}
