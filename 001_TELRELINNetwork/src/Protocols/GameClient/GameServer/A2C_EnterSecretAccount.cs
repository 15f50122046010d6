/*
 * Carries one string, pRealAccount, as a message derived from ProtocolBase. DefaultPack and
 * DefaultUnpack convert it to and from binary in Data, with an optional leading 32-bit ID.
 * DefaultToString and DefaultParse give a comma-separated text form. In every form, the base
 * class's members come before the string.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///╢і╦╜╗з╨Щ╟лЬВ╒╦╢╚
	///</summary>
 	public class A2C_EnterSecretAccount : ProtocolBase
	{
		//е╩╩х╦╚╗з╨Щ
		public string pRealAccount =  string.Empty;
		public A2C_EnterSecretAccount():base()
		{
			ID = ProtocolID.A2C_EnterSecretAccount;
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
			packer.Pack_string(pRealAccount);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers(ref unpacker);
			// UnpackedIndex keeps the unpacker's read position after the last field, so a caller
			// can tell how much of UnpackData this message took.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			pRealAccount = Unpacker.Get_string();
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
			str += pRealAccount + ",";
			return str;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as success and leaves pRealAccount as it was.
			if (p == string.Empty) { return true; }
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (false == base.DefaultParse(ref p)) return false;
				int nIndex = p.IndexOf("},");
				if (nIndex >= 0) p = p.Substring(nIndex + 2);
			}
			if (false == ParseString (ref p, ref pRealAccount)) return false;
			return true;
		}
	}
}
