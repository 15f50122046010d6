/*
 * Four message classes for the guild-battle challenge count: a request, a forwarded request that
 * adds an account id and a gid, a result with a count, and a result that also carries updated
 * items. Each class works the same way. The constructor sets ID. DefaultPack optionally writes
 * that ID as a u32 and then calls PackMembers, which writes the base members first and then this
 * class's fields in a fixed order. DefaultUnpack and UnpackMembers read them back in that same
 * order. DefaultToString and DefaultParse do the same round trip with a comma-separated text form
 * whose fields must also stay in matching order.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	#region TELRELIN.Network.Protocols.GameClient.GameServer.C2M_AddGuildBattleCount
	// 客户端增加自己工会战挑战次数

	public class C2M_AddGuildBattleCount : ProtocolBase
	{

		/// <summary>
		/// Setting ID here is what DefaultPack writes when packID is true, so a freshly built
		/// message already carries its own protocol code.
		/// </summary>
		public C2M_AddGuildBattleCount()
		{
			ID = ProtocolID.C2M_AddGuildBattleCount;
		}
		/// <summary>
		/// Builds a new packer on each call and replaces Data with its buffer; with packID false
		/// the buffer holds only the members, so the reader must then call DefaultUnpack with
		/// unpackID false.
		/// </summary>
		public  override void DefaultPack(bool packID)
		{
			BinaryPacker File	= new BinaryPacker();
			if(packID)
				File.PackU32((uint)ID);
			PackMembers(ref File);
			Data = File.GetBuffer();
		}

		/// <summary>
		/// This request adds no fields of its own, so its packed form is just whatever the base
		/// class writes.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		/// <summary>
		/// Mirrors DefaultPack: the ID is read only when unpackID is true, and the flag must match
		/// the one used when packing or every later field is read from the wrong offset.
		/// </summary>
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker File	= new BinaryUnpacker(UnpackData);
			if(unpackID)
				ID = (ProtocolID)File.GetU32();

			UnpackMembers(ref File);
			// Records how far the unpacker advanced, so a caller can tell where this message ends
			// inside a larger buffer.
			UnpackedIndex = File.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		
		}

		/// <summary>
		/// The base text is always wrapped as "{...}," and an empty base gives "{},"; with no own
		/// fields, that is the whole output here.
		/// </summary>
		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
		
			return text;
		}

		/// <summary>
		/// An empty string counts as success and leaves every field as it was.
		/// </summary>
		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;

			// The brace block is optional: without a leading '{' the base parse is skipped and
			// fields are read from the start of p.
			if(p[0] == '{')
			{
				p = p.Substring(1);
				if(!base.DefaultParse(ref p))
					return false;
				// Skips past the first "}," after the base parse; if none is found, p stays where
				// the base parse left it.
				var index	= p.IndexOf("},");
				if(index >= 0)
					p		= p.Substring(index + 2);
			}
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.C2M_AddGuildBattleCount
	
		
	#region TELRELIN.Network.Protocols.GameClient.GameServer.M2A_AddGuildBattleCount
	// 增加自己工会战挑战次数

	public class M2A_AddGuildBattleCount : ProtocolBase
	{
		public long 			login_id;				// 玩家账号id
		public long				gid;					// gid

		public M2A_AddGuildBattleCount()
		{
			ID = ProtocolID.M2A_AddGuildBattleCount;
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
		/// The wire order is login_id then gid, and UnpackMembers reads in the same order;
		/// reordering one side alone shifts every value.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_int64(gid);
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
			login_id = Unpacker.Get_int64();
			gid = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			// Fields are written as lowercase hex, e.g. an empty base with login_id 255 and gid 16
			// gives "{},ff,10,"; a negative long becomes its two's-complement hex.
			text			+= login_id.ToString("x") + ",";
			text			+= gid.ToString("x") + ",";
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

			// Fields are read back in the order DefaultToString writes them, and the first failure
			// returns false with earlier fields already overwritten.
			if(!ParseLong(ref p,ref login_id))
				return false;
			if(!ParseLong(ref p,ref gid))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.M2A_AddGuildBattleCount

	#region TELRELIN.Network.Protocols.GameClient.GameServer.A2M_AddGuildBattleCount
	// 工会战挑战次数

	public class A2M_AddGuildBattleCount : ProtocolBase
	{
		public long								login_id;					//玩家账号id
		public byte								aResult;	
		
		public int								iCount;
		

		public A2M_AddGuildBattleCount()
		{
			ID = ProtocolID.A2M_AddGuildBattleCount;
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
		/// Writes login_id, aResult, iCount in this order, matching UnpackMembers, DefaultToString
		/// and DefaultParse.
		/// </summary>
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(login_id);
			packer.Pack_byte(aResult);
			packer.Pack_int32(iCount);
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
			login_id			= Unpacker.Get_int64();
			aResult				= Unpacker.Get_byte();
			iCount = Unpacker.Get_int32();
		}


		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			text			+= login_id.ToString("x") + ",";
			text			+= aResult.ToString("x") + ",";
			text			+= iCount.ToString("x") + ",";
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

			if(!ParseLong(ref p, ref login_id))
				return false;
			if(!ParseByte(ref p, ref aResult))
				return false;
			if(!ParseInt(ref p, ref iCount))
				return false;
			return true;
		}
	};
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.A2M_AddGuildBattleCount
	
	#region TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AddGuildBattleCount
	// 工会战挑战次数

	public class M2C_AddGuildBattleCount : ProtocolBase
	{
		public byte								aResult;	
		
		public int								iCount;
		/// <summary>
		/// Starts as an empty array rather than null, so a new instance can be packed or printed
		/// without setting it.
		/// </summary>
		public DB_ITEM_DATA[]					newItemDatas	= new DB_ITEM_DATA[0];				//道具更新

		public M2C_AddGuildBattleCount()
		{
			ID = ProtocolID.M2C_AddGuildBattleCount;
		}

		public  override void DefaultPack(bool packID)
		{
			BinaryPacker File 	= new BinaryPacker();
			if(packID)
				File.PackU32((uint)ID);
			PackMembers(ref File);
			Data = File.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(aResult);
			packer.Pack_int32(iCount);
			// The item array follows the two scalars; UnpackMembers reads it last with
			// GetArray_ProtocolBase, and the array reference is replaced rather than filled in.
			packer.PackArray(newItemDatas);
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
			aResult				= Unpacker.Get_byte();
			iCount = Unpacker.Get_int32();
			newItemDatas			= Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
		}


		public override string DefaultToString()
		{
			string text		= base.DefaultToString();
			if(text != string.Empty)
				text		= "{" + text + "},";
			else
				text		= "{},";
			text			+= aResult.ToString("x") + ",";
			text			+= iCount.ToString("x") + ",";
			// The array goes through ArrayToString and a trailing comma is added here, so
			// ParseArray must consume the same form.
			text			+= ArrayToString(newItemDatas) + ",";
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

			if(!ParseByte(ref p, ref aResult))
				return false;
			if(!ParseInt(ref p, ref iCount))
				return false;
			// ParseArray assigns newItemDatas through out, so the old array is replaced even if
			// later parsing fails.
			if(!ParseArray<DB_ITEM_DATA>(ref p, out newItemDatas))
				return false;
			return true;
		}
	};
	
	#endregion TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AddGuildBattleCount
}
