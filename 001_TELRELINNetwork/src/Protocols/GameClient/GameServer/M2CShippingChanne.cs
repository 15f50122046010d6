/*
 * Defines message types that each carry some mix of plain numbers, nested records
 * (DB_CHVIP_BOUNS_DATA, DB_SHOP_FLAG, GuildInfo) and record arrays (DB_TECH_DATA,
 * DB_TECH_GUILD_DATA, DB_ITEM_DATA). DefaultPack builds Data from PackMembers, optionally preceded
 * by the protocol ID. DefaultUnpack reads such a buffer back through UnpackMembers and stores the
 * end position in UnpackedIndex. DefaultToString writes text with the base part in braces, numbers
 * in hex, booleans as 1 or 0 and nested records in braces, and DefaultParse reads that text back.
 * In every class the base members come first, and all four member methods must list the own fields
 * in one shared order.
 */
using System;
using TELRELIN.Network.Protocols.GameClient;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_GetCHVIPBounsData : ProtocolBase
    {
        public M2C_GetCHVIPBounsData()
   		{
   			// The ID assigned here is what DefaultPack writes as the leading tag when packID is
   			// true.
   			ID = ProtocolID.M2C_GetCHVIPBounsData;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			
   			// The receiver's unpackID must match this flag. Otherwise the tag is taken for member
   			// data, or member data for the tag.
   			if (packID)
   			{
   				Packer.PackU32((System.UInt32)ID);
   			}
   			
   			PackMembers(ref Packer);
   			
   			// A new packer is made on each call, so Data holds only this call's bytes.
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// The false argument here must match the false given to GetProtocolBase in
   			// UnpackMembers, or the nested record's bytes are read at the wrong offsets.
   			packer.PackProtocolBase(CHVIPBounsData, false);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
   			UnpackMembers(ref Unpacker);
   			
   			// Records where reading ended, so the caller can tell how many bytes of UnpackData
   			// were used.
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			// The field takes whatever record GetProtocolBase returns from the current buffer
   			// position.
   			CHVIPBounsData = Unpacker.GetProtocolBase<DB_CHVIP_BOUNS_DATA>(false);
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			// CHVIPBounsData has no initializer, so it is null until it is assigned, unpacked or
   			// parsed. Calling DefaultToString before then throws NullReferenceException.
   			str += "{" + CHVIPBounsData.ToString() + "}" + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			// Empty text counts as success and leaves CHVIPBounsData as it was.
   			if (p == System.String.Empty)
   				return true;
   			
   			// Text from DefaultToString starts with the braced base part. The opening brace is
   			// removed, the base parses its share, and everything through the first "}," is
   			// skipped. Text without '{' goes straight to the field.
   			if (p[0] == '{')
   			{

				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
			
   			// Because the field is passed as out, ParseProtocol must assign it, so its earlier
   			// value is replaced even when false is returned.
   			if (!ParseProtocol<DB_CHVIP_BOUNS_DATA>(ref p, out CHVIPBounsData))
				return false;
   			return true;
   		}

	    public DB_CHVIP_BOUNS_DATA CHVIPBounsData;
	}

    public class M2C_GetShopFlag : ProtocolBase
    {
        public M2C_GetShopFlag()
   		{
   			ID = ProtocolID.M2C_GetShopFlag;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			
   			if (packID)
   			{
   				Packer.PackU32((System.UInt32)ID);
   			}
   			
   			PackMembers(ref Packer);
   			
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// The flag passed with DbShopFlag must match the one used by GetProtocolBase in
   			// UnpackMembers, so the nested record's bytes line up.
   			packer.PackProtocolBase(DbShopFlag, false);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
   			UnpackMembers(ref Unpacker);
   			
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			// DbShopFlag is replaced by the record read here. Nothing else follows it in this
   			// message.
   			DbShopFlag = Unpacker.GetProtocolBase<DB_SHOP_FLAG>(false);
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			// DbShopFlag starts as null, like CHVIPBounsData. It must be set before this line
   			// runs, or the ToString call throws.
   			str += "{" + DbShopFlag.ToString() + "}" + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			// The base part is parsed and skipped the same way as in the other messages, so p
   			// reaches the nested record.
   			if (p[0] == '{')
   			{

				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
			
   			// The out argument means DbShopFlag is overwritten by whatever ParseProtocol assigns,
   			// even when parsing fails.
   			if (!ParseProtocol<DB_SHOP_FLAG>(ref p, out DbShopFlag))
				return false;
   			return true;
   		}

	    public DB_SHOP_FLAG DbShopFlag;
	}

    public class A2M_GetCHVIPBounsData : ProtocolBase
    {
        public A2M_GetCHVIPBounsData()
   		{
   			ID = ProtocolID.A2M_GetCHVIPBounsData;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			
   			if (packID)
   			{
   				Packer.PackU32((System.UInt32)ID);
   			}
   			
   			PackMembers(ref Packer);
   			
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// The own members match M2C_GetCHVIPBounsData exactly: one DB_CHVIP_BOUNS_DATA record
   			// with the same flag. The two messages differ only in the ID.
   			packer.PackProtocolBase(CHVIPBounsData, false);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
   			UnpackMembers(ref Unpacker);
   			
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			CHVIPBounsData = Unpacker.GetProtocolBase<DB_CHVIP_BOUNS_DATA>(false);
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			// The same null precondition holds here: CHVIPBounsData has no initializer and must be
   			// set before the text form is built.
   			str += "{" + CHVIPBounsData.ToString() + "}" + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			if (p[0] == '{')
   			{

				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
			
   			// On success p has moved past the nested record. On failure the field still holds
   			// whatever ParseProtocol assigned.
   			if (!ParseProtocol<DB_CHVIP_BOUNS_DATA>(ref p, out CHVIPBounsData))
				return false;
   			return true;
   		}

	    public DB_CHVIP_BOUNS_DATA CHVIPBounsData;
	}

    public class A2M_GetTechData : ProtocolBase
    {
        public A2M_GetTechData()
   		{
   			ID = ProtocolID.A2M_GetTechData;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			
   			if (packID)
   			{
   				Packer.PackU32((System.UInt32)ID);
   			}
   			
   			PackMembers(ref Packer);
   			
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// login_id comes before the array. A reader that expects only the array, as in
   			// M2C_GetTechData, would read these bytes as array content.
   			packer.Pack_int64(login_id);
   			packer.PackArray(allTechDBData);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
   			UnpackMembers(ref Unpacker);
   			
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			login_id = Unpacker.Get_int64();
   			// The array is rebuilt from the buffer and replaces the empty or earlier one.
   			allTechDBData = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			str += login_id.ToString("x") + ",";
   			// The array's text comes from ProtocolBase.ArrayToString, followed by one comma like
   			// every other field.
   			str += ProtocolBase.ArrayToString(allTechDBData) + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			if (p[0] == '{')
   			{

				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
			
   			// login_id is parsed first because DefaultToString writes it before the array.
   			if (!ParseLong(ref p, ref login_id))
			{
				return false;
			}
			// ParseArray assigns allTechDBData through out, so the field changes even when false
			// is returned.
			if (!ParseArray<DB_TECH_DATA>(ref p, out allTechDBData))
				return false;
   			return true;
   		}

		public long login_id; 
	    /// <summary>
	    /// Starts as an empty array rather than null, so a new instance can be packed or printed
	    /// without setting it.
	    /// </summary>
	    public DB_TECH_DATA[] allTechDBData = new DB_TECH_DATA[0];
	}

    public class M2C_GetTechData : ProtocolBase
    {
        public M2C_GetTechData()
   		{
   			ID = ProtocolID.M2C_GetTechData;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			
   			if (packID)
   			{
   				Packer.PackU32((System.UInt32)ID);
   			}
   			
   			PackMembers(ref Packer);
   			
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// Only the DB_TECH_DATA array follows the base members. There is no login_id here, so
   			// this layout differs from A2M_GetTechData.
   			packer.PackArray(allTechDBData);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
   			UnpackMembers(ref Unpacker);
   			
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			// The whole array is replaced by what is read from the buffer.
   			allTechDBData = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			str += ProtocolBase.ArrayToString(allTechDBData) + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			if (p[0] == '{')
   			{

				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
			
   			// The base part has been skipped above, so the array text is all that is left to read.
   			if (!ParseArray<DB_TECH_DATA>(ref p, out allTechDBData))
				return false;
   			return true;
   		}

	    /// <summary>
	    /// Empty by default, so packing a new instance writes an empty array rather than failing on
	    /// null.
	    /// </summary>
	    public DB_TECH_DATA[] allTechDBData = new DB_TECH_DATA[0];
	}

    public class A2M_GuildTechResearch : ProtocolBase
    {
        public A2M_GuildTechResearch()
   		{
   			ID = ProtocolID.A2M_GuildTechResearch;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			
   			if (packID)
   			{
   				Packer.PackU32((System.UInt32)ID);
   			}
   			
   			PackMembers(ref Packer);
   			
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// The wire order is login_id, uTechID, result, nItemCount, nOldItemCount,
   			// bGuildLevelUp, two arrays, then GuildInfo. UnpackMembers and DefaultParse follow
   			// this exact order.
   			packer.Pack_int64(login_id);
   			packer.Pack_uint32(uTechID);
   			packer.Pack_byte(result);
   			packer.Pack_int32(nItemCount);
   			packer.Pack_int32(nOldItemCount);
   			packer.Pack_boolean(bGuildLevelUp);
   			packer.PackArray(allTechDBData);
   			packer.PackArray(allGTechDBData);
   			// The nested GuildInfo is written last with the false flag that GetProtocolBase uses
   			// in UnpackMembers.
   			packer.PackProtocolBase(myGuildInfo, false);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
   			UnpackMembers(ref Unpacker);
   			
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			login_id = Unpacker.Get_int64();
   			uTechID = Unpacker.Get_uint32();
   			result = Unpacker.Get_byte();
   			nItemCount = Unpacker.Get_int32();
   			nOldItemCount = Unpacker.Get_int32();
   			bGuildLevelUp = Unpacker.Get_boolean();
   			allTechDBData = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
   			allGTechDBData = Unpacker.GetArray_ProtocolBase<DB_TECH_GUILD_DATA>();
   			// Reading the nested record last matches its place in PackMembers. Moving it would
   			// shift every field after it.
   			myGuildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			str += login_id.ToString("x") + ",";
   			str += uTechID.ToString("x") + ",";
   			str += result.ToString("x") + ",";
   			str += nItemCount.ToString("x") + ",";
   			str += nOldItemCount.ToString("x") + ",";
   			// The boolean is written as 1 or 0 with no hex formatting; for example, true gives
   			// "1,". ParseBool reads it back.
   			str += (bGuildLevelUp ? 1 : 0) + ",";
   			str += ProtocolBase.ArrayToString(allTechDBData) + ",";
   			str += ProtocolBase.ArrayToString(allGTechDBData) + ",";
   			// myGuildInfo has an initializer, so this works on a new instance unless the field was
   			// set to null.
   			str += "{" + myGuildInfo.ToString() + "}" + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			if (p[0] == '{')
   			{

				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
			
   			// Each scalar is parsed in the order it was printed, and the first failure returns
   			// false.
   			if (!ParseLong(ref p, ref login_id))
			{
				return false;
			}
			
   			if (!ParseUInt(ref p, ref uTechID))
			{
				return false;
			}
			
   			if (!ParseByte(ref p, ref result))
			{
				return false;
			}
			
   			if (!ParseInt(ref p, ref nItemCount))
			{
				return false;
			}
			
   			if (!ParseInt(ref p, ref nOldItemCount))
			{
				return false;
			}
			
   			if (!ParseBool(ref p, ref bGuildLevelUp))
			{
				return false;
			}
			
   			// The two arrays must be parsed in the same order they were written: DB_TECH_DATA
   			// first, then DB_TECH_GUILD_DATA.
   			if (!ParseArray<DB_TECH_DATA>(ref p, out allTechDBData))
				return false;
			
   			if (!ParseArray<DB_TECH_GUILD_DATA>(ref p, out allGTechDBData))
				return false;
			
   			// GuildInfo is parsed last, matching its position in DefaultToString.
   			if (!ParseProtocol<GuildInfo>(ref p, out myGuildInfo))
				return false;
   			return true;
   		}

		public long login_id;
		public uint uTechID;
		public byte result;
		public int nItemCount;
		public int nOldItemCount;
		public bool bGuildLevelUp;
	    public DB_TECH_DATA[] allTechDBData = new DB_TECH_DATA[0];
	    public DB_TECH_GUILD_DATA[] allGTechDBData = new DB_TECH_GUILD_DATA[0];
	    /// <summary>
	    /// Made up front, like the two arrays, so packing and printing a new instance need no
	    /// setup.
	    /// </summary>
	    public GuildInfo myGuildInfo = new GuildInfo();
	}

    public class M2C_GuildTechResearch : ProtocolBase
    {
        public M2C_GuildTechResearch()
   		{
   			ID = ProtocolID.M2C_GuildTechResearch;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			
   			if (packID)
   			{
   				Packer.PackU32((System.UInt32)ID);
   			}
   			
   			PackMembers(ref Packer);
   			
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// result leads, then both arrays, then GuildInfo, and the DB_ITEM_DATA array comes
   			// last. This differs from A2M_GuildTechResearch, which has no item array and puts the
   			// scalars first.
   			packer.Pack_byte(result);
   			packer.PackArray(allTechDBData);
   			packer.PackArray(allGTechDBData);
   			packer.PackProtocolBase(myGuildInfo, false);
   			// allItems is the final field, so UnpackMembers and DefaultParse both read it after
   			// GuildInfo.
   			packer.PackArray(allItems);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
   			UnpackMembers(ref Unpacker);
   			
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			result = Unpacker.Get_byte();
   			allTechDBData = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
   			allGTechDBData = Unpacker.GetArray_ProtocolBase<DB_TECH_GUILD_DATA>();
   			// The nested record sits between the arrays here. The false flag must agree with the
   			// one in PackMembers.
   			myGuildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
   			allItems = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			str += result.ToString("x") + ",";
   			str += ProtocolBase.ArrayToString(allTechDBData) + ",";
   			str += ProtocolBase.ArrayToString(allGTechDBData) + ",";
   			str += "{" + myGuildInfo.ToString() + "}" + ",";
   			// The item array's text follows the braced GuildInfo text, ending the string with a
   			// comma.
   			str += ProtocolBase.ArrayToString(allItems) + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			if (p[0] == '{')
   			{

				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
			
   			// result is a single byte written in hex, for example 10 as "a,", so parsing starts
   			// with it.
   			if (!ParseByte(ref p, ref result))
			{
				return false;
			}
			
   			if (!ParseArray<DB_TECH_DATA>(ref p, out allTechDBData))
				return false;
			
   			if (!ParseArray<DB_TECH_GUILD_DATA>(ref p, out allGTechDBData))
				return false;
			
   			if (!ParseProtocol<GuildInfo>(ref p, out myGuildInfo))
				return false;
			
   			// A failure here leaves allItems holding whatever ParseArray assigned, while earlier
   			// fields keep their parsed values.
   			if (!ParseArray<DB_ITEM_DATA>(ref p, out allItems))
				return false;
   			return true;
   		}

		public byte result;
	    public DB_TECH_DATA[] allTechDBData = new DB_TECH_DATA[0];
	    public DB_TECH_GUILD_DATA[] allGTechDBData = new DB_TECH_GUILD_DATA[0];
	    public GuildInfo myGuildInfo = new GuildInfo();
	    /// <summary>
	    /// All three arrays and GuildInfo are created on construction, so a new instance can be
	    /// packed or printed as is.
	    /// </summary>
	    public DB_ITEM_DATA[] allItems = new DB_ITEM_DATA[0];
	}

    public class C2M_GetGuildTechDBData : ProtocolBase
    {
    	/// <summary>
    	/// These two values are 0 and 1. The message itself carries only the byte result.
    	/// </summary>
    	public enum TYPE
    	{
	        NONE                        = 0x0000,
	        SUCCESS_OpenGuildWorkShopWnd = 0x0001,
    	}
    	
        public C2M_GetGuildTechDBData()
   		{
   			ID = ProtocolID.C2M_GetGuildTechDBData;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			if (packID)
   			{
   				Packer.PackU32( (System.UInt32)ID );
   			}						
   			PackMembers(ref Packer);
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// The single result byte is this message's only own content.
   			packer.Pack_byte(result);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
   			UnpackMembers(ref Unpacker);
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			result = Unpacker.Get_byte();
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			// result is written as hex, for example 1 as "1," and 255 as "ff,".
   			str += result.ToString("x") + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			if (p[0] == '{')
   			{
				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
   			// After the base part is skipped, only the result byte is left to parse.
   			if (!ParseByte(ref p, ref result))
			{
				return false;
			}
   			return true;
   		}

		public byte result;
	}

    public class M2A_GetGuildTechDBData : ProtocolToClient
    {
        public M2A_GetGuildTechDBData()
   		{
   			ID = ProtocolID.M2A_GetGuildTechDBData;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			if (packID)
   			{
   				Packer.PackU32( (System.UInt32)ID );
   			}						
   			PackMembers(ref Packer);
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			// The base here is ProtocolToClient, so whatever its PackMembers writes comes before
   			// result.
   			base.PackMembers(ref packer);
   			packer.Pack_byte(result);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
   			UnpackMembers(ref Unpacker);
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			// UnpackMembers must also call the ProtocolToClient base first, or result would be
   			// read from that base's bytes.
   			result = Unpacker.Get_byte();
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			str += result.ToString("x") + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			if (p[0] == '{')
   			{
				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
   			// The base part, if present, was parsed by ProtocolToClient's DefaultParse before this
   			// field.
   			if (!ParseByte(ref p, ref result))
			{
				return false;
			}
   			return true;
   		}

		public byte result;
	}

    public class A2M_GetGuildTechDBData : ProtocolToClient
    {
        public A2M_GetGuildTechDBData()
   		{
   			ID = ProtocolID.A2M_GetGuildTechDBData;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			if (packID)
   			{
   				Packer.PackU32( (System.UInt32)ID );
   			}						
   			PackMembers(ref Packer);
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// The array comes before result here. UnpackMembers and DefaultParse read in that same
   			// order.
   			packer.PackArray(GTechDBData);
   			packer.Pack_byte(result);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
   			UnpackMembers(ref Unpacker);
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			// The array is replaced with the one read from the buffer, then the result byte
   			// follows.
   			GTechDBData = Unpacker.GetArray_ProtocolBase<DB_TECH_GUILD_DATA>();
   			result = Unpacker.Get_byte();
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			str += ProtocolBase.ArrayToString(GTechDBData) + ",";
   			str += result.ToString("x") + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			if (p[0] == '{')
   			{
				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
   			// The array text precedes result, matching DefaultToString. Swapping these two calls
   			// would break parsing.
   			if (!ParseArray<DB_TECH_GUILD_DATA>(ref p, out GTechDBData))
				return false;
   			if (!ParseByte(ref p, ref result))
			{
				return false;
			}
   			return true;
   		}

	    public DB_TECH_GUILD_DATA[] GTechDBData = new DB_TECH_GUILD_DATA[0];
		public byte result;
	}

    public class M2C_GetGuildTechDBData : ProtocolBase
    {
        public M2C_GetGuildTechDBData()
   		{
   			ID = ProtocolID.M2C_GetGuildTechDBData;
   		}
   		
   		public override void DefaultPack(bool packID)
   		{
   			BinaryPacker Packer = new BinaryPacker();
   			
   			if (packID)
   			{
   				Packer.PackU32((System.UInt32)ID);
   			}
   			
   			PackMembers(ref Packer);
   			
   			Data = Packer.GetBuffer();
   		}
   		
   		public override void PackMembers(ref BinaryPacker packer)
   		{
   			base.PackMembers(ref packer);
   			// The own fields and their order match A2M_GetGuildTechDBData, but the base here is
   			// ProtocolBase instead of ProtocolToClient.
   			packer.PackArray(GTechDBData);
   			packer.Pack_byte(result);
   		}
   		
   		public override void DefaultUnpack(System.Byte[] UnpackData, bool unpackID)
   		{
   			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
   			
   			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			
   			UnpackMembers(ref Unpacker);
   			
   			UnpackedIndex = Unpacker.Index;
   		}
   		
   		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
   		{
   			base.UnpackMembers(ref Unpacker);
   			GTechDBData = Unpacker.GetArray_ProtocolBase<DB_TECH_GUILD_DATA>();
   			// result is read after the array, mirroring PackMembers.
   			result = Unpacker.Get_byte();
   		}
   		
   		public override System.String DefaultToString()
   		{
   			System.String str = base.DefaultToString();
   			if (str != System.String.Empty) str = "{" + str + "}" + ",";
   			else str = "{}" + ",";
   			str += ProtocolBase.ArrayToString(GTechDBData) + ",";
   			str += result.ToString("x") + ",";
   			return str;
   		}
   		
   		public override bool DefaultParse(ref System.String p)
   		{
   			if (p == System.String.Empty)
   				return true;
   			
   			if (p[0] == '{')
   			{

				p = p.Substring(1);
   				if (!base.DefaultParse(ref p))
   					return false;
   				
   				System.Int32 index = p.IndexOf("},");
   				if (index >= 0)
   				{
					p = p.Substring(index + 2);
				}
			}
			
   			// The array is parsed first and result second, the order DefaultToString writes them.
   			if (!ParseArray<DB_TECH_GUILD_DATA>(ref p, out GTechDBData))
				return false;
   			
   			if (!ParseByte(ref p, ref result))
			{
				return false;
			}
			
   			return true;
   		}

	    /// <summary>
	    /// Empty by default, so a new instance packs and prints an empty array.
	    /// </summary>
	    public DB_TECH_GUILD_DATA[] GTechDBData = new DB_TECH_GUILD_DATA[0];
		public byte result;
	}
}
