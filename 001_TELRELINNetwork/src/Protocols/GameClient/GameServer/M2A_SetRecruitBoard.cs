/*
 * Carries a 64-bit login_id, a 64-bit gid and a string, sContents, as one ProtocolBase message.
 * The binary order is the base members, login_id, gid, then the string. UnpackMembers,
 * DefaultToString and DefaultParse all follow that same order.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///ги╨┬ Ы╙╝Ась╧н
	///</summary>
 	public class M2A_SetRecruitBoard : ProtocolBase
	{
		//Н§▒Ы
		public long login_id;
		//░³║х
		public long gid;
		//ьГ╗с
		public string sContents = string.Empty;
		public M2A_SetRecruitBoard():base()
		{
			ID = ProtocolID.M2A_SetRecruitBoard;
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
			packer.Pack_int64(login_id);
			// Both ids are written with Pack_int64 and read with Get_int64, so both sides must
			// treat them as signed 64-bit values.
			packer.Pack_int64(gid);
			packer.Pack_string(sContents);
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
			login_id = Unpacker.Get_int64();
			gid = Unpacker.Get_int64();
			sContents = Unpacker.Get_string();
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

			// Long values print as hex: 255 gives "ff,", and a negative id gives sixteen hex
			// digits of its two's-complement bits.
			str += login_id.ToString("x") + ",";

			str += gid.ToString("x") + ",";
			str += sContents + ",";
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
			if (false == ParseLong (ref p, ref login_id)) return false;
			if (false == ParseLong (ref p, ref gid)) return false;
			// sContents is parsed last, after the two longs, matching where DefaultToString put
			// it.
			if (false == ParseString (ref p, ref sContents)) return false;
			return true;
		}
	}
}
