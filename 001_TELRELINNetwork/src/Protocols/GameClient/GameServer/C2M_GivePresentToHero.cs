/*
 * Holds two 32-bit unsigned ids, uPicXID and lGiftXID, and a signed count, iGiftNum, as one
 * ProtocolBase message. The three are packed and unpacked as 32-bit values in the same order. The
 * text form lists them in lowercase hex after the braced base part.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///Гл╝Э░д╝Э╝╡
	///</summary>
 	public class C2M_GivePresentToHero : ProtocolBase
	{
		//╩Йнн
		public uint uPicXID;
		//═У╩╛╝Э╝ёxid
		public uint lGiftXID;
		//╟щиТук
		public int iGiftNum=1;
		/// <summary>
		/// iGiftNum starts at 1 from its initializer, so a new message carries a count of 1 unless
		/// it is set.
		/// </summary>
		public C2M_GivePresentToHero():base()
		{
			ID = ProtocolID.C2M_GivePresentToHero;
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
			packer.Pack_uint32(uPicXID);
			packer.Pack_uint32(lGiftXID);
			packer.Pack_int32(iGiftNum);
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
			uPicXID = Unpacker.Get_uint32();
			lGiftXID = Unpacker.Get_uint32();
			iGiftNum = Unpacker.Get_int32();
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

			str += uPicXID.ToString("x") + ",";

			str += lGiftXID.ToString("x") + ",";

			// A count of 16 prints as "10,". A count of -1 prints as "ffffffff," because "x" on an
			// int shows the two's-complement bits.
			str += iGiftNum.ToString("x") + ",";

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
			if (false == ParseUInt (ref p, ref uPicXID)) return false;
			if (false == ParseUInt (ref p, ref lGiftXID)) return false;
			// Each field is read in the order DefaultToString wrote it. The first failing parse
			// returns false and leaves the later fields unchanged.
			if (false == ParseInt (ref p, ref iGiftNum)) return false;
			return true;
		}
	}
}
