/*
 * Wraps a single byte, result, as a ProtocolBase message whose constructor tags it with
 * ProtocolID.A2C_RegisterAccount. Packing writes the optional ID, then the base members, then the
 * byte, and unpacking reads them back in that same order. The text form adds the byte in lowercase
 * hex after the base's braced part.
 */
using System;
using  TELRELIN;
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	///<summary>
	///╦╜╗з╨Щ╟лЬВ╒╦╢╚
	///</summary>
 	public class A2C_RegisterAccount : ProtocolBase
	{
		//╫ец╪╨В
		public byte result;
		public A2C_RegisterAccount():base()
		{
			ID = ProtocolID.A2C_RegisterAccount;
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
			packer.Pack_byte(result);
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
			result = Unpacker.Get_byte();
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
			// Format "x" gives lowercase hex with no padding, so a result of 10 is written as "a,"
			// and a result of 0 as "0,".
			str += result.ToString("x") + ",";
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
			if (false == ParseByte (ref p, ref result)) return false;
			return true;
		}
	}
}
