/*
 * Carries a login_id, a nested GuildInfo, a member array and a one-byte result, and moves them
 * between a binary buffer and a text form. PackMembers and UnpackMembers handle the base members,
 * then login_id, newGuildInfo, cMemberObjs and result, in that order. DefaultPack and
 * DefaultUnpack wrap them with an optional 32-bit ID. DefaultToString and DefaultParse keep the
 * same order in text, with the nested object placed inside braces.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 会长禅让
	/// </summary>
	public class A2M_ResetLeader : ProtocolBase 
	{
		public long login_id;
		public byte result;
		/// <summary>
		/// Starts as a constructed instance, so packing or printing a fresh message has an object
		/// to work on.
		/// </summary>
		public GuildInfo newGuildInfo = new GuildInfo();
		/// <summary>
		/// Starts as an empty array rather than null.
		/// </summary>
		public MemberObj[] cMemberObjs = new MemberObj[0];
		
		public A2M_ResetLeader()
		{
			ID = ProtocolID.A2M_ResetLeader;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// A true packID puts the 32-bit ID first. DefaultUnpack must be given the same flag to
			// stay aligned.
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			// The false flag here is matched by GetProtocolBase<GuildInfo>(false) in
			// UnpackMembers. Changing one without the other misaligns every field read after it.
			packer.PackProtocolBase(newGuildInfo, false);
			packer.PackArray((TELRELIN.Network.ProtocolBase[])cMemberObjs);
			packer.Pack_byte(result);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Stores how far the unpacker advanced through UnpackData.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			// Replaces the instance made at construction with the one read from the buffer.
			newGuildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
			cMemberObjs = Unpacker.GetArray_ProtocolBase<MemberObj>();
			result = Unpacker.Get_byte();
		}
		
		public override string DefaultToString()
		{
			string pps = base.DefaultToString();
			if(pps != string.Empty) 	pps = "{" + pps + "},";
			else 						pps = "{},";
			
			pps += login_id.ToString("x") + ",";
			// The nested object's text is wrapped in braces, so with an empty base and login_id 16
			// the text begins "{},10,{".
			pps += ("{" + newGuildInfo.ToString() + "},");
			pps += (ArrayToString(cMemberObjs) + ",");
			pps += result.ToString("x") + ",";
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// An empty string is accepted and changes no field.
			if(p == string.Empty)
				return true;
			
			// Base text, if any, sits between a leading brace and the first "}," found. Everything
			// up to and including that "}," is skipped once the base has parsed.
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				
				int Pos = p.IndexOf("},");
				if(Pos >= 0)
					p = p.Substring(Pos+2);
			}
			if(!ParseLong(ref p, ref login_id)) return false;
			// Fields are read in the order DefaultToString writes them. The method returns false
			// on the first failure, and earlier fields keep their parsed values.
			if(!ParseProtocol<GuildInfo>(ref p, out newGuildInfo)) return false;
			if(!ParseArray<MemberObj>(ref p, out cMemberObjs)) return false;
			if(!ParseByte(ref p, ref result)) return false;
			return true;
		}
	}
}
