/*
 * Carries a nested GuildInfo, a member array and a one-byte result through binary packing and a
 * text form. PackMembers writes the base members, then newGuildInfo, cMemberObjs and result, and
 * UnpackMembers reads them in that order. DefaultPack and DefaultUnpack add an optional 32-bit ID
 * in front. DefaultToString wraps the nested object's text in braces, and DefaultParse reads the
 * fields back in the same order.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 会长禅让
	/// </summary>
	public class M2C_ResetLeader : ProtocolBase
	{
		public byte result;
		/// <summary>
		/// Starts constructed, so packing or printing before any unpack has an object to use.
		/// </summary>
		public GuildInfo newGuildInfo = new GuildInfo();
		/// <summary>
		/// Starts empty rather than null.
		/// </summary>
		public MemberObj[] cMemberObjs = new MemberObj[0];
		
		public M2C_ResetLeader()
		{
			ID = ProtocolID.M2C_ResetLeader;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// The packID setting must match the unpackID later given to DefaultUnpack.
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The false flag must match the one given to GetProtocolBase<GuildInfo> in
			// UnpackMembers. A mismatch shifts every field after it.
			packer.PackProtocolBase(newGuildInfo, false);
			packer.PackArray((TELRELIN.Network.ProtocolBase[])cMemberObjs);
			packer.Pack_byte(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Saves the final unpacker index.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Overwrites the constructed GuildInfo with the one read from the buffer.
			newGuildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
			cMemberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
			result = Unpacker.Get_byte();
		}
		
		public override string DefaultToString()
		{
			string pps = base.DefaultToString();
			if(pps != string.Empty) 	pps = "{" + pps + "},";
			else 						pps = "{},";
			
			// Braces mark where the nested object's text starts and ends.
			pps += ("{" + newGuildInfo.ToString() + "},");
			pps += (ArrayToString(cMemberObjs) + ",");
			pps += result.ToString("x") + ",";
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty text returns true and keeps every field.
			if(p == string.Empty)
				return true;
			
			// A leading brace introduces base text. After the base parses, p is moved past the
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
			// Fields are read in written order. The method returns false at the first failure,
			// leaving earlier fields already replaced.
			if(!ParseProtocol<GuildInfo>(ref p, out newGuildInfo)) return false;
			if(!ParseArray<MemberObj>(ref p, out cMemberObjs)) return false;
			if(!ParseByte(ref p, ref result)) return false;
			return true;
		}
	}
}
