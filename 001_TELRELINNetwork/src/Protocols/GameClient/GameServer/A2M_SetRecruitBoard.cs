/*
 * Bundles a login_id, a one-byte aResult and a nested GuildInfo into one ProtocolBase message.
 * Packing writes the optional 32-bit ID, the base members, then the 64-bit login_id, the byte and
 * the GuildInfo, in that order. UnpackMembers, DefaultToString and DefaultParse follow the same
 * order, which is what keeps the fields lined up.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///ги╨┬ Ы╙╝Ась╧н
	///</summary>
 	public class A2M_SetRecruitBoard : ProtocolBase
	{
		//Н§▒Ы
		public long login_id;
		//ы▀║ь╫Г
		public byte aResult;
		//Monster▓нии┼ф│ож╟ёспят╡Ь╨п┤Й╘н╒╙╝ю
		public GuildInfo myGuildInfo = new GuildInfo ();
		public A2M_SetRecruitBoard():base()
		{
			ID = ProtocolID.A2M_SetRecruitBoard;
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
			packer.Pack_byte(aResult);
			// The nested GuildInfo is packed with the flag false, and UnpackMembers passes the
			// same false to GetProtocolBase. The two sides must agree for the bytes to read back.
			packer.PackProtocolBase(myGuildInfo,false);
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
			aResult = Unpacker.Get_byte();
			myGuildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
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

			// A negative login_id prints as its two's-complement hex, so -1 becomes
			// "ffffffffffffffff,".
			str += login_id.ToString("x") + ",";

			str += aResult.ToString("x") + ",";
			// The nested message's text is wrapped in braces, matching the braced form the base
			// part uses at the start.
			str += "{" + myGuildInfo.ToString() + "},";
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
			if (false == ParseByte (ref p, ref aResult)) return false;
			if (false == ParseProtocol<GuildInfo>(ref p, out myGuildInfo)) return false;
			return true;
		}
	}
}
