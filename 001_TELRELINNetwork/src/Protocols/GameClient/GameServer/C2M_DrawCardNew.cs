/*
 * A message carrying a byte cType and a bool bTenDraw, packed, printed and parsed in that order
 * after the base members. Unlike C2M_DrawCard, whose enum has separate x10 values, ten-draw here
 * is a flag of its own.
 */
using System;
using FYMessage = TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class C2M_DrawCardNew :  ProtocolBase
	{
		public byte cType;	
		
		public bool bTenDraw;	
		
		
				
		public C2M_DrawCardNew()
		{
			this.ID = ProtocolID.C2M_DrawCardNew;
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
			packer.Pack_byte(this.cType);	
			// bTenDraw follows cType. Swapping these two here without doing the same in
			// UnpackMembers would misread both.
			packer.Pack_boolean(this.bTenDraw);	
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
			this.bTenDraw = Unpacker.Get_boolean();	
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
			str = str + this.cType.ToString("x") + "," ;
			// The flag prints as "1," or "0,", so cType 3 with bTenDraw true gives "3,1," after
			// the braced part.
			str += this.bTenDraw ? "1,":"0,";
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
			if (!ProtocolBase.ParseByte(ref p, ref this.cType))
			{
				return false;
			}
			// Fails if the flag text is missing or bad, and cType stays already updated.
			if (!ProtocolBase.ParseBool(ref p, ref this.bTenDraw))
			{
				return false;
			}
	return true;			
		}
	}
}
