/*
 * Sends a pAccount and a pPassword string as a ProtocolBase message tagged
 * ProtocolID.C2A_RegisterAccount. The binary form is the optional 32-bit ID, then the base
 * members, then the two strings. The text form is the base part in braces, or "{}," when that part
 * is empty, followed by each string and a comma.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///╢і╦╜╗з╨Щ╟лЬВ╒╦╢╚
	///</summary>
 	public class C2A_RegisterAccount : ProtocolBase
	{
		//╦╜╗з╨Щ
		public string pAccount =  string.Empty;
		//╠э╨Щ
		public string pPassword =  string.Empty;
		public C2A_RegisterAccount():base()
		{
			ID = ProtocolID.C2A_RegisterAccount;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((uint)ID);
			}
			PackMembers(ref packer);
			// Each call creates a new BinaryPacker, so Data holds only this call's output rather
			// than anything appended to an earlier buffer.
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_string(pAccount);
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
			str += pAccount + ",";
			str += pPassword + ",";
			return str;
		}
		
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty) { return true; }
			// A leading '{' marks a base part. It is stripped, the base parses what follows, and
			// the text is then cut just past the first "}," so only the two strings remain.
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
