/*
 * A message with no fields of its own. Its binary form is the optional 32-bit ID followed by
 * whatever the base members write, and its text form is only the braced base part. With an empty
 * base, DefaultToString returns "{},".
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 会长篡位
	/// </summary>
	public class C2M_DoUsurpTheThrone : ProtocolBase
	{
				
		public C2M_DoUsurpTheThrone()
		{
			ID = ProtocolID.C2M_DoUsurpTheThrone;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// With packID true, the ID is the only thing this class adds ahead of the base
			// members.
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			// Nothing follows the base members. Any field added here needs a matching read, in the
			// same position, in UnpackMembers.
			base.PackMembers(ref packer);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Records where the unpacker stopped after the base members.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}
		
		public override string DefaultToString()
		{
			string pps = base.DefaultToString();
			if(pps != string.Empty) 	pps = "{" + pps + "},";
			else 						pps = "{},";
			
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty text succeeds without touching anything.
			if(p == string.Empty)
				return true;
			
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				
				// Text after the first "}," is skipped and not checked, since this class has no
				// fields to read from it.
				int Pos = p.IndexOf("},");
				if(Pos >= 0)
					p = p.Substring(Pos+2);
			}
			return true;
		}
	}
}
