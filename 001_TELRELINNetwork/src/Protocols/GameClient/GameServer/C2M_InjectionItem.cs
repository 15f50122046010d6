/*
 * A request naming one item by a 64-bit unique id together with an injection count, and a reply
 * with a result byte, account resource changes and updated items. Each class packs its base
 * members and then its fields, unpacks them in the same order, and uses a matching comma-separated
 * text form. In the reply the result byte comes last on the wire and in the text, after the nested
 * object and the array, even though it is declared first.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	#region TELRELIN.Network.Protocols.GameClient.GameServer.C2M_InjectionItem
	// 客户端注入物品
	public class C2M_InjectionItem : ProtocolBase
	{
		public long			lItemUniqueID;
		public int			iInjectionNum;

		public C2M_InjectionItem()
		{
			ID = ProtocolID.C2M_InjectionItem;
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
			// The order is the 64-bit id followed by the 32-bit count, matching UnpackMembers and
			// DefaultParse.
			packer.Pack_int64(lItemUniqueID);
			packer.Pack_int32(iInjectionNum);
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
			lItemUniqueID = Unpacker.Get_int64();
			iInjectionNum = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			// Example: an empty base, id 4096 and count 3 give "{},1000,3,".
			text			+= lItemUniqueID.ToString("x") + ",";
			text			+= iInjectionNum.ToString("x") + ",";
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

			if(!ParseLong(ref p, ref lItemUniqueID))
				return false;
			if(!ParseInt(ref p, ref iInjectionNum))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.C2M_InjectionItem

	#region TELRELIN.Network.Protocols.GameClient.GameServer.M2C_InjectionItem
	// 物品注入
	public class M2C_InjectionItem : ProtocolBase
	{
		/// <summary>
		/// Declared first but packed, unpacked, printed and parsed last; the wire order is set by
		/// the method bodies, not by the order of the declarations.
		/// </summary>
		public byte						 		cResult;	// EN_Result
		public M2C_AccResData					aAccResData	= new M2C_AccResData();		//账户自己更改的数据
		public DB_ITEM_DATA[]					UpdateItem	= new DB_ITEM_DATA[0];		//道具更新
		
		public M2C_InjectionItem()
		{
			ID = ProtocolID.M2C_InjectionItem;
		}

		public  override void DefaultPack(bool packID)
		{
			BinaryPacker File 	= new BinaryPacker();
			if(packID)
				File.PackU32((uint)ID);
			PackMembers(ref File);
			Data = File.GetBuffer();
		}

		/// <summary>
		/// The order is nested account data, item array, then the result byte. Every reader of this
		/// message must follow this order, not the declaration order.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The false flag here must match GetProtocolBase(false) in UnpackMembers.
			packer.PackProtocolBase(aAccResData, false);
			packer.PackArray(UpdateItem);
			packer.Pack_byte(cResult);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker File	= new BinaryUnpacker(UnpackData);
			if(unpackID)
				ID 	= (ProtocolID)File.GetU32();

			UnpackMembers(ref File);
			UnpackedIndex		= File.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aAccResData			= Unpacker.GetProtocolBase<M2C_AccResData>(false);
			UpdateItem			= Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
			// Read last to mirror PackMembers, so a reader cannot know the result until the nested
			// data and the array are consumed.
			cResult				= Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			text			+= "{" + aAccResData.ToString() + "},";
			text			+= ArrayToString(UpdateItem) + ",";
			text			+= cResult.ToString("x") + ",";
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

			// Parsing follows the same order as DefaultToString, with cResult last; ParseProtocol
			// and ParseArray replace their fields through out.
			if(!ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
				return false;
			if(!ParseArray<DB_ITEM_DATA>(ref p, out UpdateItem))
				return false;
			if(!ParseByte(ref p, ref cResult))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.M2C_InjectionItem
}
