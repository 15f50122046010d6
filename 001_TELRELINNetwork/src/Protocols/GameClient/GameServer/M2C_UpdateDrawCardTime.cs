/*
 * A message with no fields of its own. Its binary form is just the base members, preceded by the
 * ProtocolID when requested, and its text form is just the braced base part.
 */
using System;
using FYMessage = TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_UpdateDrawCardTime :  ProtocolBase
	{
				
		/// <summary>
		/// The ID assigned here is what tells this message apart from other messages that also have
		/// no fields.
		/// </summary>
		public M2C_UpdateDrawCardTime()
		{
			this.ID = ProtocolID.M2C_UpdateDrawCardTime;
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
	// Text after the braced part is left in p.
	return true;			
		}
	}
}
