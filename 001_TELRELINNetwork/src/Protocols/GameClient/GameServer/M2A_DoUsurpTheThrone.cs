/*
 * Carries two 64-bit values, login_id and gid, in binary and text form. PackMembers writes the
 * base members, then login_id and gid. UnpackMembers reads them back in the same order, and
 * DefaultPack and DefaultUnpack wrap both with an optional 32-bit ID. DefaultToString and
 * DefaultParse use the same order, with each value in hex followed by a comma.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 会长篡位
	/// </summary>
	public class M2A_DoUsurpTheThrone : ProtocolBase
	{
		public long login_id;
		public long gid;
				
		public M2A_DoUsurpTheThrone()
		{
			ID = ProtocolID.M2A_DoUsurpTheThrone;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// packID decides whether the 32-bit ID precedes the members. DefaultUnpack must use
			// the same setting.
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// login_id must stay before gid. Swapping one side only would exchange their values on
			// the reader.
			packer.Pack_int64(login_id);
			packer.Pack_int64(gid);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Keeps the index reached after gid.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			gid = Unpacker.Get_int64();
		}
		
		public override string DefaultToString()
		{
			string pps = base.DefaultToString();
			if(pps != string.Empty) 	pps = "{" + pps + "},";
			else 						pps = "{},";
			
			// With an empty base, login_id 31 and gid 2 produce "{},1f,2,".
			pps += login_id.ToString("x") + ",";
			pps += gid.ToString("x") + ",";
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// An empty string is accepted as success and sets nothing.
			if(p == string.Empty)
				return true;
			
			// Base text only appears after a leading brace. Once the base parses, p moves past the
			// first "},".
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				
				int Pos = p.IndexOf("},");
				if(Pos >= 0)
					p = p.Substring(Pos+2);
			}
			// login_id is read before gid. The method returns false on the first failure, so
			// login_id may already be set when gid fails.
			if(!ParseLong(ref p, ref login_id)) return false;
			if(!ParseLong(ref p, ref gid)) return false;
			return true;
		}
	}
}
