/*
 * Carries one 64-bit tarAID through binary packing and a text form. DefaultPack optionally writes
 * a 32-bit ID before PackMembers, which writes the base members and then tarAID. DefaultUnpack
 * mirrors this through UnpackMembers. DefaultToString emits the braced base text and tarAID in
 * hex, and DefaultParse reads that text back in the same order.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 设置副会长
	/// </summary>
	public class C2M_SetReserveLeader : ProtocolBase
	{
		public long tarAID;
				
		public C2M_SetReserveLeader()
		{
			ID = ProtocolID.C2M_SetReserveLeader;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// Whether the ID is written here decides whether DefaultUnpack must be called with
			// unpackID true.
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The only field this class adds to the base members. Reading must take it from the
			// same place.
			packer.Pack_int64(tarAID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Saves the index reached after reading tarAID.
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
			
			// tarAID 100 prints as "64,", so with an empty base the text is "{},64,".
			pps += tarAID.ToString("x") + ",";
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty input returns true with tarAID untouched.
			if(p == string.Empty)
				return true;
			
			// The brace-marked base part is parsed, and everything up to and including the first
			// "}," is then dropped from p.
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				
				int Pos = p.IndexOf("},");
				if(Pos >= 0)
					p = p.Substring(Pos+2);
			}
			// Returns false if tarAID does not parse.
			if(!ParseLong(ref p, ref tarAID)) return false;
			return true;
		}
	}
}
