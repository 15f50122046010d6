/*
 * A request that names a box item and the hero chosen from it, and a reply with a result code and
 * updated hero and item arrays. The reply's cType byte takes the values of the AppointItemBoxType
 * enum declared inside the request class. Both classes pack their base members first and then
 * their own fields, unpack in the same order, and round-trip through a comma-separated hex text
 * form whose order matches the packed order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	#region TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UseAppointHeroBox
	// 客户端使用物品
	public class C2M_UseAppointHeroBox : ProtocolBase
	{
		/// <summary>
		/// Only these byte values travel, as the raw cType in M2C_UseAppointHeroBox; the enum
		/// shares its name with one in C2M_UseAppointItemBox but is a separate nested type.
		/// </summary>
		public enum		AppointItemBoxType : byte
		{
			SUCCESS			= 0,		// 成功
			F_NOT_ITEMS		= 1,		// 宝箱不够数量
			F_HERO_FULL		= 2,		// 英雄格子满了
		};
		public uint		 		AppointHeroBoxID;	// 宝箱道具
		public uint		 		ChoiceHeroID;		// 选定英雄

		public C2M_UseAppointHeroBox()
		{
			ID = ProtocolID.C2M_UseAppointHeroBox;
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
		/// The box id is written before the chosen hero id, and UnpackMembers and DefaultParse
		/// follow the same order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(AppointHeroBoxID);
			packer.Pack_uint32(ChoiceHeroID);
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
			AppointHeroBoxID = Unpacker.Get_uint32();
			ChoiceHeroID = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			// Both ids are unsigned and printed as hex, e.g. box 10 and hero 255 give "a,ff,"
			// after the base block.
			text			+= AppointHeroBoxID.ToString("x") + ",";
			text			+= ChoiceHeroID.ToString("x") + ",";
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
				var index	= p.IndexOf("},");
				if(index >= 0)
					p		= p.Substring(index + 2);
			}
			
			
			if(!ParseUInt(ref p, ref AppointHeroBoxID))
				return false;
			if(!ParseUInt(ref p, ref ChoiceHeroID))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UseAppointHeroBox
	
	#region TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UseAppointHeroBox
	// 道具通知
	public class M2C_UseAppointHeroBox : ProtocolBase
	{
		public byte					 			cType;										//C2M_UseAppointHeroBox::AppointItemBoxType
		/// <summary>
		/// Both arrays start empty rather than null, so a new reply can be packed or printed
		/// straight away.
		/// </summary>
		public DB_HERO_DATA[]					heroData = new DB_HERO_DATA[0];				//英雄更新
		public DB_ITEM_DATA[]					itemData = new DB_ITEM_DATA[0];				//道具更新
		
		public M2C_UseAppointHeroBox()
		{
			ID = ProtocolID.M2C_UseAppointHeroBox;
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
		/// The order is cType, hero array, item array; the two arrays are separate, so swapping
		/// them on one side alone would misread both.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(cType);
			packer.PackArray(heroData);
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
			heroData			= Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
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
			// Each array goes through ArrayToString and gets a trailing comma, and ParseArray
			// reads them back in the same order.
			text			+= ArrayToString(heroData) + ",";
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
			// A failed hero parse returns false before itemData is touched, leaving it with its
			// previous value.
			if(!ParseArray<DB_HERO_DATA>(ref p, out heroData))
				return false;
			if(!ParseArray<DB_ITEM_DATA>(ref p, out itemData))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UseAppointHeroBox
}
