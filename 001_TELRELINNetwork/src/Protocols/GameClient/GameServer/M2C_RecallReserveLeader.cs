/*
 * Carries a member array and a one-byte result, in binary and text form. PackMembers writes the
 * base members, then cMemberObjs, then result, and UnpackMembers reads them in that order.
 * DefaultPack and DefaultUnpack wrap them with an optional 32-bit ID. DefaultToString and
 * DefaultParse use the same order in text, ending each field with a comma.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 撤销副会长
	/// </summary>
	public class M2C_RecallReserveLeader : ProtocolBase
	{
		public byte result;
		/// <summary>
		/// Begins as an empty array, so a new instance has something to pack and print instead of
		/// null.
		/// </summary>
		public MemberObj[] cMemberObjs = new MemberObj[0];
		
		public M2C_RecallReserveLeader()
		{
			ID = ProtocolID.M2C_RecallReserveLeader;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// DefaultUnpack must use the same flag as packID here, or reading starts four bytes
			// off.
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The array is written before result, though result is declared first. UnpackMembers
			// follows this written order.
			packer.PackArray((TELRELIN.Network.ProtocolBase[])cMemberObjs);
			packer.Pack_byte(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Records where the unpacker stopped after result.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cMemberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
			result = Unpacker.Get_byte();
		}
		
		public override string DefaultToString()
		{
			string pps = base.DefaultToString();
			if(pps != string.Empty) 	pps = "{" + pps + "},";
			else 						pps = "{},";
			
			pps += (ArrayToString(cMemberObjs) + ",");
			// result prints in hex, so 12 becomes "c,".
			pps += result.ToString("x") + ",";
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty input succeeds and leaves the array and result as they were.
			if(p == string.Empty)
				return true;
			
			// The base part follows a leading brace. After it parses, p skips past the first "},".
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				
				int Pos = p.IndexOf("},");
				if(Pos >= 0)
					p = p.Substring(Pos+2);
			}
			// Returns false at the first failure. If result fails, cMemberObjs has already been
			// replaced.
			if(!ParseArray<MemberObj>(ref p, out cMemberObjs)) return false;
			if(!ParseByte(ref p, ref result)) return false;
			return true;
		}
	}
}
