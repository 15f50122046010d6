/*
 * Carries two strings, pAccount and pPassword, as a ProtocolBase message. Both are packed with
 * Pack_string after the base members and read back with Get_string in the same order.
 * DefaultToString writes them as plain text, each followed by a comma, and DefaultParse reads them
 * back one after the other.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///╢і╦╜╗з╨Щ╟лЬВ╒╦╢╚
	///</summary>
 	public class C2A_EnterSecretAccount : ProtocolBase
	{
		//╦╜╗з╨Щ
		public string pAccount =  string.Empty;
		//╠э╨Щ
		public string pPassword =  string.Empty;
		public C2A_EnterSecretAccount():base()
		{
			ID = ProtocolID.C2A_EnterSecretAccount;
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
			packer.Pack_string(pAccount);
			// pAccount is written before pPassword and UnpackMembers reads them in that order, so
			// changing the order on only one side swaps the two values.
			packer.Pack_string(pPassword);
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
			pAccount = Unpacker.Get_string();
			pPassword = Unpacker.Get_string();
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
			// Each string is added as it stands, with no quoting or escaping applied here.
			str += pAccount + ",";
			str += pPassword + ",";
			return str;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty text returns true and leaves both strings as they were.
			if (p == string.Empty) { return true; }
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (false == base.DefaultParse(ref p)) return false;
				int nIndex = p.IndexOf("},");
				if (nIndex >= 0) p = p.Substring(nIndex + 2);
			}
			if (false == ParseString (ref p, ref pAccount)) return false;
			if (false == ParseString (ref p, ref pPassword)) return false;
			return true;
		}
	}
}
