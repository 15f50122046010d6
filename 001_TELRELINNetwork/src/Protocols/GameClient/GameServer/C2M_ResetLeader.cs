/*
 * Carries one 64-bit tarAID in both binary and text form. PackMembers writes the base members and
 * then tarAID, and UnpackMembers reads them in the same order. DefaultPack and DefaultUnpack add
 * an optional 32-bit ID controlled by a flag that both sides must set alike. DefaultToString and
 * DefaultParse use a braced base section followed by tarAID and a comma.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 会长禅让
	/// </summary>
	public class C2M_ResetLeader : ProtocolBase
	{
		public long tarAID;
				
		public C2M_ResetLeader()
		{
			ID = ProtocolID.C2M_ResetLeader;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// A true packID writes the 32-bit ID first. The matching DefaultUnpack call needs
			// unpackID true to skip it correctly.
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// tarAID follows the base members. UnpackMembers relies on this position.
			packer.Pack_int64(tarAID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Stores the unpacker's index once all members are read.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			tarAID = Unpacker.Get_int64();
		}
		
		public override string DefaultToString()
		{
			string pps = base.DefaultToString();
			if(pps != string.Empty) 	pps = "{" + pps + "},";
			else 						pps = "{},";
			
			// Hex with a trailing comma: tarAID 26 gives "1a,".
			pps += tarAID.ToString("x") + ",";
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Nothing to parse, so the method reports success and changes nothing.
			if(p == string.Empty)
				return true;
			
			// The leading brace is removed, the base parses, and p then skips to just after the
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
			// Fails when tarAID cannot be parsed from what remains.
			if(!ParseLong(ref p, ref tarAID)) return false;
			return true;
		}
	}
}
