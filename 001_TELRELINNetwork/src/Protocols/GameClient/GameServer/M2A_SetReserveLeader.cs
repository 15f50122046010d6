/*
 * Carries login_id, gid and tarAID as 64-bit values in a binary buffer and a text form.
 * PackMembers writes the base members and then these three in order, and UnpackMembers reads them
 * back the same way. DefaultPack and DefaultUnpack put an optional 32-bit ID in front.
 * DefaultToString and DefaultParse follow the same order, writing and reading each value followed
 * by a comma.
 */
using UnityEngine;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// 设置副会长
	/// </summary>
	public class M2A_SetReserveLeader : ProtocolBase
	{
		public long login_id;
		public long gid;
		public long tarAID;
				
		public M2A_SetReserveLeader()
		{
			ID = ProtocolID.M2A_SetReserveLeader;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// Whether the ID is written must match the unpackID later passed to DefaultUnpack.
			if(packID)	packer.PackU32((uint)ID);
			
			PackMembers(ref packer);
			
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Written in the same sequence UnpackMembers reads: login_id, gid, tarAID.
			packer.Pack_int64(login_id);
			packer.Pack_int64(gid);
			packer.Pack_int64(tarAID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)	ID = (ProtocolID)Unpacker.GetU32();
			
			UnpackMembers(ref Unpacker);
			
			// Keeps the index reached after the last value.
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			login_id = Unpacker.Get_int64();
			gid = Unpacker.Get_int64();
			tarAID = Unpacker.Get_int64();
		}
		
		public override string DefaultToString()
		{
			string pps = base.DefaultToString();
			if(pps != string.Empty) 	pps = "{" + pps + "},";
			else 						pps = "{},";
			
			// login_id 10, gid 11 and tarAID 12 print as "a,b,c," after the braced base text.
			pps += login_id.ToString("x") + ",";
			pps += gid.ToString("x") + ",";
			pps += tarAID.ToString("x") + ",";
			return pps;
		}
		
		public override bool DefaultParse(ref string p)
		{
			// Empty text returns true and leaves the fields unchanged.
			if(p == string.Empty)
				return true;
			
			// The brace-marked base part is handled first, and then everything through the first
			// "}," is dropped.
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				
				int Pos = p.IndexOf("},");
				if(Pos >= 0)
					p = p.Substring(Pos+2);
			}
			// Parsing halts with false at the first bad field. Values parsed earlier remain set.
			if(!ParseLong(ref p, ref login_id)) return false;
			if(!ParseLong(ref p, ref gid)) return false;
			if(!ParseLong(ref p, ref tarAID)) return false;
			return true;
		}
	}
}
