/*
 * Carries a login_id, a member array and a one-byte result, and converts them between a binary
 * buffer and text. DefaultPack prefixes an optional 32-bit ID and calls PackMembers. DefaultUnpack
 * reads that ID under the same flag and calls UnpackMembers. Both handle the base members first,
 * then login_id, cMemberObjs and result. DefaultToString and DefaultParse use the same field
 * order.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 设置副会长
	/// </summary>
	public class A2M_SetReserveLeader : ProtocolBase 
	{
		public long login_id;
		public byte result;
		/// <summary>
		/// Starts empty rather than null, so a new instance can be packed straight away.
		/// </summary>
		public MemberObj[] cMemberObjs = new MemberObj[0];
		
		public A2M_SetReserveLeader()
		{
			ID = ProtocolID.A2M_SetReserveLeader;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// The packID flag here must match the unpackID flag used when reading. Otherwise the
			// four ID bytes are taken as data, or data is taken as the ID.
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The array goes before result even though result is declared first. UnpackMembers
			// reads in this written order.
			packer.Pack_int64(login_id);
			packer.PackArray((TELRELIN.Network.ProtocolBase[])cMemberObjs);
			packer.Pack_byte(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Saves the unpacker's final position.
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
			
			// Hex output: result 10 prints as "a,".
			pps += login_id.ToString("x") + ",";
			pps += (ArrayToString(cMemberObjs) + ",");
			pps += result.ToString("x") + ",";
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty text is treated as nothing to parse and returns true.
			if(p == string.Empty)
				return true;
			
			// Only text starting with a brace carries base fields. After the base parses, p jumps
			// past the first "}," to reach login_id.
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				
				int Pos = p.IndexOf("},");
				if(Pos >= 0)
					p = p.Substring(Pos+2);
			}
			// Returns false at the first field that fails. Fields read before it stay updated.
			if(!ParseLong(ref p, ref login_id)) return false;
			if(!ParseArray<MemberObj>(ref p, out cMemberObjs)) return false;
			if(!ParseByte(ref p, ref result)) return false;
			return true;
		}
	}
}
