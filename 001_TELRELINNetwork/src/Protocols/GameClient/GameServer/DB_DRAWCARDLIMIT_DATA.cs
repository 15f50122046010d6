/*
 * A record of three numbers, scheduleID and the one-draw and ten-draw counts, packed, printed and
 * parsed in that fixed order after the base members. DRAWCARD_DATA_EX embeds one of these without
 * its ID.
 */
using System;
using FYMessage = TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_DRAWCARDLIMIT_DATA :  ProtocolBase
	{
		/// <summary>
		/// A 64-bit value, written with Pack_int64 and read with Get_int64. The two counts below
		/// are 32-bit.
		/// </summary>
		public long scheduleID;	
		
		public int onedrawTimes;	
		
		public int tendrawTimes;	
		
		
				
		public DB_DRAWCARDLIMIT_DATA()
		{
			this.ID = ProtocolID.DB_DRAWCARDLIMIT_DATA;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)(this.ID));	// 保存协议ID
			}	
			this.PackMembers(ref packer);
			this.Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The order scheduleID, onedrawTimes, tendrawTimes must match UnpackMembers and
			// DefaultParse.
			packer.Pack_int64(this.scheduleID);	
			packer.Pack_int32(this.onedrawTimes);	
			packer.Pack_int32(this.tendrawTimes);	
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.scheduleID = Unpacker.Get_int64();	
			this.onedrawTimes = Unpacker.Get_int32();	
			this.tendrawTimes = Unpacker.Get_int32();	
		}
		
		public override string DefaultToString()
		{
			string str = base.DefaultToString();
		if (str != string.Empty)
		{
			str = "{" + str + "}," ;
		}
		else
		{
			str = "{}," ;
		}
			// Each value is printed in hexadecimal, so scheduleID 4096, onedrawTimes 3 and
			// tendrawTimes 12 give "1000,3,c," after the braced part.
			str = str + this.scheduleID.ToString("x") + "," ;
			str = str + this.onedrawTimes.ToString("x") + "," ;
			str = str + this.tendrawTimes.ToString("x") + "," ;
				return str;
		}
		
		public override bool DefaultParse(ref string p)
		{
		if (p == string.Empty)
		{
			return true;
		}
		if (p[0] == '{')
		{
			p = p.Substring(1);
			if (!base.DefaultParse(ref p))
			{
				return false;
			}
			int semicolonPos = p.IndexOf("},");
			if (semicolonPos >= 0)
			{
				p = p.Substring(semicolonPos + 2);
			}
		}						
			// Returns false at the first missing or bad value. Values parsed before it stay set.
			if (!ProtocolBase.ParseLong(ref p, ref this.scheduleID))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.onedrawTimes))
			{
				return false;
			}
			if (!ProtocolBase.ParseInt(ref p, ref this.tendrawTimes))
			{
				return false;
			}
	return true;			
		}
	}
}
