/*
 * Converts a request holding an array of 64-bit hero IDs and two byte fields to and from two
 * forms: a binary buffer and comma-separated text. PackMembers writes the base fields, then the
 * array, cType and cPartyNum, and UnpackMembers reads them back in that same order.
 * DefaultToString and DefaultParse keep the same order in text. The nested COST_TYPE enum is
 * byte-backed and numbered from SUCCESS = 0 to F_NOT_ENOUGH_COST = 3.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_SaveParty : ProtocolBase
	{
		public C2M_SaveParty()
		{
			this.ID = ProtocolID.C2M_SaveParty;
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Fields carry no tags, so they are matched by position. Swapping two writes here
			// without swapping the reads in UnpackMembers would shift every later value.
			packer.PackArray(this.HeroUniqIDs);
			packer.Pack_byte(this.cType);
			packer.Pack_byte(this.cPartyNum);
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.HeroUniqIDs = Unpacker.GetArray_int64();
			this.cType = Unpacker.Get_byte();
			this.cPartyNum = Unpacker.Get_byte();
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			// Stores where the reader stopped after cPartyNum. With the ID, the array and both
			// bytes consumed, this marks the end of the message inside UnpackData.
			this.UnpackedIndex = unpacker.Index;
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			else
			{
				text += "{},";
			}
			text = text + ProtocolBase.ArrayToString(this.HeroUniqIDs) + ",";
			// Bytes print as lowercase hex without padding. For example, cType 10 becomes "a," and
			// cPartyNum 3 becomes "3,".
			text = text + this.cType.ToString("x") + ",";
			return text + this.cPartyNum.ToString("x") + ",";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			if (!ProtocolBase.ParseArray(ref p, out this.HeroUniqIDs))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cType))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref this.cPartyNum))
			{
				return false;
			}
			return true;
		}

		public long[] HeroUniqIDs;

		public byte cType;

		public byte cPartyNum;

		public enum COST_TYPE : byte
		{
			SUCCESS,
			F_DATA,
			F_OUTNUMBER,
			F_NOT_ENOUGH_COST
		}
	}
}
