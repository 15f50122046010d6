/*
 * A message carrying a single byte, cType, whose listed values are the members of the nested
 * Colume enum. Binary packing writes the base members and then cType. The text form writes cType
 * in hexadecimal after the braced base part, and parsing reads it back in that order.
 */
using System;
using FYMessage = TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_DrawCard :  ProtocolBase
	{
		/// <summary>
		/// Holds a Colume value cast to byte. Colume's underlying type is byte, so every member
		/// fits.
		/// </summary>
		public byte cType;	
		
		
				/// <summary>
				/// Values run from 1 to 20 with no 0 member, so a newly created message, whose
				/// cType is 0, matches none of them. Single-draw and ten-draw variants sit in
				/// adjacent pairs, for example DRAW_MONEY = 1 and DRAW_MONEYx10 = 2.
				/// </summary>
				public enum Colume : byte 
		{
		// 钻石抽卡
			DRAW_MONEY           = 1,	
		// 钻石10连抽
			DRAW_MONEYx10        = 2,
		// 行会点抽卡
			DRAW_LINK            = 3,
		// 行会点10连抽
			DRAW_LINKx10         = 4, 
		// 竞技场点抽卡
			DRAW_POINT           = 5,
		// 竞技场点10连抽
			DRAW_POINTx10        = 6,
		// 竞技场点抽取带非竞技场点道具抽卡
			DRAW_POINTByItem     = 7,
		// 竞技场点10连抽取带非竞技场点道具抽卡
			DRAW_POINTx10ByItem  = 8,
		// 首次竞技场点抽卡
			DRAW_FIRST_POINT     = 9,
		// 试炼中给出的免费抽卡
			DRAW_FREE_POINT      = 10,
		// 钻石抽取需道具抽卡(非钻石10连抽)
			DRAW_MONEYByItem     = 11,
		// 钻石10连抽取带非钻石道具抽卡
			DRAW_MONEYx10ByItem  = 12,
		// 行会点抽取需道具抽卡(非行会点10连抽)
			DRAW_LINKByItem      = 13,
		// 行会点10连抽取带非行会点道具抽卡
			DRAW_LINKx10ByItem   = 14,
		// 世界点抽卡
			DRAW_POINT2          = 15,
		// 世界点10连抽
			DRAW_POINT2x10       = 16,
		// 世界点取带非世界点道具抽卡
			DRAW_POINT2ByItem    = 17,
		// 世界点10连抽取带非世界点道具抽卡
			DRAW_POINT2x10ByItem = 18,
		// 非免费竞技场点抽卡
			DRAW_NOTFREEPOINT    = 19,
		// 非免费竞技场点10连抽
			DRAW_NOTFREEPOINTx10 = 20,
		};		
				
				
				
		public C2M_DrawCard()
		{
			this.ID = ProtocolID.C2M_DrawCard;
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
			// cType is the only field after the base members, and UnpackMembers reads it in the
			// same place.
			packer.Pack_byte(this.cType);	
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
			this.cType = Unpacker.Get_byte();	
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
			// Output is in hexadecimal: DRAW_FREE_POINT (10) prints as "a," and
			// DRAW_NOTFREEPOINTx10 (20) as "14,".
			str = str + this.cType.ToString("x") + "," ;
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
			// cType is the only item after the braced part, so a failure here leaves nothing else
			// partly parsed.
			if (!ProtocolBase.ParseByte(ref p, ref this.cType))
			{
				return false;
			}
	return true;			
		}
	}
}
