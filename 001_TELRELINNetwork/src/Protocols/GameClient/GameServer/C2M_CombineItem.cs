/*
 * A request to combine items, with an item id, hero id and amount, and a reply that carries a
 * result code, account resource changes and updated items. Both classes pack their base members
 * followed by their own fields, and unpack them back in the same order. They also round-trip
 * through a comma-separated hex text form. The reply stores its result as a raw byte that takes
 * values of the CombineType enum defined in the request class.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	#region TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CombineItem
	public class C2M_CombineItem : ProtocolBase
	{
		/// <summary>
		/// Only these underlying byte values travel on the wire, in M2C_CombineItem.cType; the enum
		/// itself is never packed.
		/// </summary>
		public enum		CombineType : byte
		{
			SUCCESS					= 0,	// 成功
			FAILURE					= 1,	// 失败
			F_NOT_ENOUGH_MONEY		= 2,	// 钱不够
			F_NOT_ENOUGH_LINK		= 3,	// 灵力不够
			F_NOT_ENOUGH_ITEMS		= 4,	// 物品不够
			F_NO_HERO				= 5,	// 没有英雄
			F_CANT_COMBINE			= 6,	// 不能合成
		};

		public uint		 		ItemID;				// 道具
		public uint		 		HeroID;				// 角色
		public int		 		Num;				// 数量

		public C2M_CombineItem()
		{
			ID = ProtocolID.C2M_CombineItem;
		}

		public  override void DefaultPack(bool packID)
		{
			BinaryPacker File	= new BinaryPacker();
			if(packID)
				File.PackU32((uint)ID);
			PackMembers(ref File);
			Data = File.GetBuffer();
		}

		/// <summary>
		/// The order is ItemID, HeroID, Num, and UnpackMembers must read in the same order. Num is
		/// signed while both ids are unsigned, and each side uses the matching Pack_ and Get_ call.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(ItemID);
			packer.Pack_uint32(HeroID);
			packer.Pack_int32(Num);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker File	= new BinaryUnpacker(UnpackData);
			if(unpackID)
				ID = (ProtocolID)File.GetU32();

			UnpackMembers(ref File);
			UnpackedIndex = File.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			ItemID = Unpacker.Get_uint32();
			HeroID = Unpacker.Get_uint32();
			Num = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			text			+= ItemID.ToString("x") + ",";
			text			+= HeroID.ToString("x") + ",";
			// Num uses ToString("x") on an int, so a negative count prints as eight hex digits,
			// e.g. -1 becomes "ffffffff".
			text			+= Num.ToString("x") + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;

			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				var index = p.IndexOf("},");
				if (index >= 0)
					p = p.Substring(index + 2);
			}
			
			// Uses ParseUInt for the ids and ParseInt for Num, matching the field types and the
			// order DefaultToString writes them.
			if(!ParseUInt(ref p, ref ItemID))
				return false;
			if(!ParseUInt(ref p, ref HeroID))
				return false;
			if(!ParseInt(ref p, ref Num))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CombineItem
	
	#region TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CombineItem
	// 道具通知
	public class M2C_CombineItem : ProtocolBase
	{
		public byte					 			cType;			// C2M_CombineItem::CombineType
		/// <summary>
		/// Created up front so a new reply can be packed or printed without setting it.
		/// </summary>
		public M2C_AccResData					accResData		= new M2C_AccResData();		//账户自己更改的数据
		public DB_ITEM_DATA[]					itemData		= new DB_ITEM_DATA[0];		//道具更新
		
		public M2C_CombineItem()
		{
			ID = ProtocolID.M2C_CombineItem;
		}

		public  override void DefaultPack(bool packID)
		{
			BinaryPacker File	= new BinaryPacker();
			if(packID)
				File.PackU32((uint)ID);
			PackMembers(ref File);
			Data = File.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(cType);
			// Nested with the false flag, and GetProtocolBase is called with the same false flag
			// on unpack; the two must agree for the nested data to line up.
			packer.PackProtocolBase(accResData, false);
			packer.PackArray(itemData);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker File	= new BinaryUnpacker(UnpackData);
			if(unpackID)
				ID = (ProtocolID)File.GetU32();

			UnpackMembers(ref File);
			UnpackedIndex		= File.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cType				= Unpacker.Get_byte();
			accResData			= Unpacker.GetProtocolBase<M2C_AccResData>(false);
			itemData			= Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}

		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			text			+= cType.ToString("x") + ",";
			// The nested object is written through its ToString inside its own braces, and
			// ParseProtocol reads it back in the same position.
			text			+= "{" + accResData.ToString() + "},";
			text			+= ArrayToString(itemData) + ",";
			return text;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;

			if(p[0] == '{')
			{
				p			= p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				var index	= p.IndexOf("},");
				if(index >= 0)
					p		= p.Substring(index + 2);
			}

			if(!ParseByte(ref p, ref cType))
				return false;
			// ParseProtocol and ParseArray assign through out, so they replace accResData and
			// itemData with new instances.
			if(!ParseProtocol<M2C_AccResData>(ref p, out accResData))
				return false;
			if(!ParseArray<DB_ITEM_DATA>(ref p, out itemData))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CombineItem
}
