/*
 * Carries a one-byte aResult and a nested GuildInfo as one ProtocolBase message. Its layout
 * matches A2M_SetRecruitBoard without the leading login_id: after the base members come the byte
 * and then the GuildInfo, packed with the flag false.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///ги╨┬ Ы╙╝Ась╧н
	///</summary>
 	public class M2C_SetRecruitBoard : ProtocolBase
	{
		//ы▀║ь╫Г
		public byte aResult;
		//Monster▓нии┼ф│ож╟ёспят╡Ь╨п┤Й╘н╒╙╝ю
		public GuildInfo myGuildInfo = new GuildInfo ();
		public M2C_SetRecruitBoard():base()
		{
			ID = ProtocolID.M2C_SetRecruitBoard;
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
			packer.Pack_byte(aResult);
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
			aResult = Unpacker.Get_byte();
			// GuildInfo is read after aResult, mirroring PackMembers. The instance GetProtocolBase
			// returns replaces the field's earlier one.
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
			str += aResult.ToString("x") + ",";
			// The GuildInfo text goes in braces after the hex aResult; for example, an aResult of
			// 3 gives "3,{...},".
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
			if (false == ParseByte (ref p, ref aResult)) return false;
			if (false == ParseProtocol<GuildInfo>(ref p, out myGuildInfo)) return false;
			return true;
		}
	}
}
