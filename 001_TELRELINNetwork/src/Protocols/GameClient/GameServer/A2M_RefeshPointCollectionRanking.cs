/*
 * A message with no fields of its own. Packing, unpacking, printing and parsing only pass through
 * to the base class, plus the optional leading ProtocolID in binary form and the braced base part
 * in text. Only the ID set in the constructor distinguishes it.
 */
using System;
using FYMessage = TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class A2M_RefeshPointCollectionRanking :  ProtocolBase
	{
				
		public A2M_RefeshPointCollectionRanking()
		{
			this.ID = ProtocolID.A2M_RefeshPointCollectionRanking;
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
			// Even an empty base part prints as "{},", so the whole text form of this message is
			// just that braced part.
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
	// Any text after the braced part is left in p unread.
	return true;			
		}
	}
}
