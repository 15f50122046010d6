/*
 * Carries a login_id, a member array and a one-byte result, and converts them to and from a binary
 * buffer and a comma-separated text form. DefaultPack and DefaultUnpack wrap PackMembers and
 * UnpackMembers, which handle the base members first and then login_id, cMemberObjs and result.
 * DefaultToString and DefaultParse walk the same fields in the same order.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 撤销副会长
	/// </summary>
	public class A2M_RecallReserveLeader : ProtocolBase 
	{
		public long login_id;
		public byte result;
		/// <summary>
		/// Starts as an empty array, so a fresh instance has an array rather than null to pack or
		/// print.
		/// </summary>
		public MemberObj[] cMemberObjs = new MemberObj[0];
		
		public A2M_RecallReserveLeader()
		{
			ID = ProtocolID.A2M_RecallReserveLeader;
		}
		
		/// <summary>
		/// When packID is true a 32-bit ID comes before the members. The reader must pass the same
		/// flag to DefaultUnpack, or every field is read four bytes off.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			// The wire order is login_id, array, result, which is not the order the fields are
			// declared in. UnpackMembers must read in exactly this sequence.
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.PackArray((TELRELIN.Network.ProtocolBase[])cMemberObjs);
			packer.Pack_byte(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Keeps the position where reading stopped after the local unpacker goes out of scope.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			cMemberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
			result = Unpacker.Get_byte();
		}
		
		public override string DefaultToString()
		{
			string pps = base.DefaultToString();
			if(pps != string.Empty) 	pps = "{" + pps + "},";
			else 						pps = "{},";
			
			// Each value is written as lowercase hex followed by a comma, so login_id 255 becomes
			// "ff,".
			pps += login_id.ToString("x") + ",";
			pps += (ArrayToString(cMemberObjs) + ",");
			pps += result.ToString("x") + ",";
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty input counts as success and leaves every field as it was.
			if(p == string.Empty)
				return true;
			
			// A leading brace marks base text. The brace is dropped, the base parses its part, and
			// p then moves past the first "},". Without a brace, the base part is not parsed.
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				
				int Pos = p.IndexOf("},");
				if(Pos >= 0)
					p = p.Substring(Pos+2);
			}
			// Parsing stops and returns false at the first field that fails. Fields parsed before
			// that point keep their new values.
			if(!ParseLong(ref p, ref login_id)) return false;
			if(!ParseArray<MemberObj>(ref p, out cMemberObjs)) return false;
			if(!ParseByte(ref p, ref result)) return false;
			return true;
		}
	}
}
