/*
 * A message with a result byte, a nested point-collection record, an array of item records and an
 * item ID, handled in that order on every binary and text path. The nested record is packed
 * without its own ID and printed inside braces. The other values print in hexadecimal or through
 * ArrayToString.
 */
using System;
using FYMessage = TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;


namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_GetPointCollectionRankReward :  ProtocolBase
	{
		/// <summary>
		/// A single byte, written first after the base members and printed in hexadecimal.
		/// </summary>
		public byte bResult;	
		
		public DB_POINT_COLLECTION_DATA cPointCollectionData = new DB_POINT_COLLECTION_DATA();	
		
		/// <summary>
		/// Starts empty rather than null, as the nested record above starts as a new instance.
		/// </summary>
		public DB_ITEM_DATA[] aAllItems = new DB_ITEM_DATA[0];
		
		public uint itemID;	
		
		
				
		public M2C_GetPointCollectionRankReward()
		{
			this.ID = ProtocolID.M2C_GetPointCollectionRankReward;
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
			packer.Pack_byte(this.bResult);	
			// Packed with false and read with GetProtocolBase(false), so the record carries no ID
			// of its own inside this buffer.
			packer.PackProtocolBase(this.cPointCollectionData, false);	
			packer.PackArray(this.aAllItems);
			// itemID is an unsigned 32-bit value written last, and UnpackMembers reads it last
			// with Get_uint32.
			packer.Pack_uint32(this.itemID);	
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
			this.bResult = Unpacker.Get_byte();	
			this.cPointCollectionData = Unpacker.GetProtocolBase<DB_POINT_COLLECTION_DATA>(false);	
			
			this.aAllItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			
			this.itemID = Unpacker.Get_uint32();	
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
			str = str + this.bResult.ToString("x") + "," ;
			str = str + "{" + this.cPointCollectionData.ToString() + "},";
			str = str + ProtocolBase.ArrayToString(this.aAllItems) + ",";
			// With bResult 0 and itemID 300, the scalar parts print as "0," and "12c,".
			str = str + this.itemID.ToString("x") + "," ;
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
			if (!ProtocolBase.ParseByte(ref p, ref this.bResult))
			{
				return false;
			}
			if (!ProtocolBase.ParseProtocol<DB_POINT_COLLECTION_DATA>(ref p, out this.cPointCollectionData))
			{
				return false;
			}
			if (!ProtocolBase.ParseArray<DB_ITEM_DATA>(ref p, out this.aAllItems))
			{
				return false;
			}
			// ParseUInt fills the unsigned itemID, the last item in the text.
			if (!ProtocolBase.ParseUInt(ref p, ref this.itemID))
			{
				return false;
			}
	return true;			
		}
	}
}
