/*
 * A request that names a box item and the item chosen from it, and a reply with a result code and
 * updated items. The reply's cType byte holds values of the AppointItemBoxType enum nested in the
 * request class. Each class packs its base members and then its own fields, unpacks them in the
 * same order, and uses a matching comma-separated hex text form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	#region TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UseAppointItemBox
	// 客户端使用物品
	public class C2M_UseAppointItemBox : ProtocolBase
	{
		/// <summary>
		/// This enum is separate from the one of the same name in C2M_UseAppointHeroBox; code 2
		/// here refers to item slots, not hero slots.
		/// </summary>
		public enum		AppointItemBoxType : byte
		{
			SUCCESS			= 0,		// 成功
			F_NOT_ITEMS		= 1,		// 宝箱不够数量
			F_ITEM_FULL		= 2,		// 物品格子满了
		};
		public uint		 		AppointItemBoxID;	// 宝箱道具
		public uint		 		ChoiceItemID;		// 选定道具

		public C2M_UseAppointItemBox()
		{
			ID = ProtocolID.C2M_UseAppointItemBox;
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
		/// The box id is written before the chosen item id, and the unpack and parse paths read
		/// them in the same order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(AppointItemBoxID);
			packer.Pack_uint32(ChoiceItemID);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker File	= new BinaryUnpacker(UnpackData);
			if(unpackID)
				ID = (ProtocolID)File.GetU32();

			UnpackMembers(ref File);
			UnpackedIndex = File.Index;
		}

		/// <summary>
		/// Both ids are read as unsigned 32-bit values, matching the Pack_uint32 calls.
		/// </summary>
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			AppointItemBoxID = Unpacker.Get_uint32();
			ChoiceItemID = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			text			+= AppointItemBoxID.ToString("x") + ",";
			text			+= ChoiceItemID.ToString("x") + ",";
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
			
			
			// Reads the two ids in the order DefaultToString writes them; a failure on the second
			// leaves the first already updated.
			if(!ParseUInt(ref p, ref AppointItemBoxID))
				return false;
			if(!ParseUInt(ref p, ref ChoiceItemID))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UseAppointItemBox
	
	#region TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UseAppointItemBox
	// 道具通知
	public class M2C_UseAppointItemBox : ProtocolBase
	{
		public byte					 			cType;										//C2M_UseAppointItemBox::AppointItemBoxType
		/// <summary>
		/// Starts as an empty array, so a new reply packs and prints without extra setup.
		/// </summary>
		public DB_ITEM_DATA[]					itemData = new DB_ITEM_DATA[0];				//道具更新
		
		public M2C_UseAppointItemBox()
		{
			ID = ProtocolID.M2C_UseAppointItemBox;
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
		/// The result byte comes before the item array, in the same order UnpackMembers and
		/// DefaultParse expect.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(cType);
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
			// The array text comes from ArrayToString, plus the trailing comma that every field
			// here carries.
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
			if(!ParseArray<DB_ITEM_DATA>(ref p, out itemData))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UseAppointItemBox
}
