// This file is generate from GameServer.xml
// If you want to modify the file, please modify the xml file
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    #region PVP
    /// <summary>
    /// Carries a player's PvP battle data and PvE data as two nested protocol objects. Both travel
    /// on the wire, in the text form and in parsing in the same order: PvP first, then PvE.
    /// </summary>
    public class M2C_GetPvPAndPvEData : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty object, so a fresh message can be packed or printed before anything
        /// is assigned.
        /// </summary>
        public PVP_BATTLE_DATA playerPvPData = new PVP_BATTLE_DATA();
        public PVE_DATA myPvEData = new PVE_DATA();

        public M2C_GetPvPAndPvEData()
        {
            ID = ProtocolID.M2C_GetPvPAndPvEData;
        }

        /// <summary>
        /// Builds the byte form into Data in one pass: an optional 32-bit message ID, then every
        /// member through PackMembers. A new packer is made on each call, so calling this again
        /// replaces Data and adds nothing to it.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
// The ID prefix is written only when packID is true. The receiver must pass the same value as
// unpackID to DefaultUnpack, or every later field is read 4 bytes off.
if(packID)			packer.PackU32((uint)ID);
            // PackMembers is split out from DefaultPack so that an enclosing message can write
            // this object into its own packer without a second ID or buffer.
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Base-class fields go first, then this class's fields. UnpackMembers must read them back
        /// in exactly this sequence, because the byte stream has no field names.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
packer.PackProtocolBase(playerPvPData, false);
packer.PackProtocolBase(myPvEData, false);
        }

        /// <summary>
        /// Mirrors DefaultPack: it reads the optional ID, then the members, from a new unpacker
        /// over UnpackData.
        /// </summary>
        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			// Stores how far the unpacker got after the last member. A caller can use it to tell
			// where this message's bytes end inside a larger buffer.
			UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// The read order here must match PackMembers field for field. Swapping two lines makes
        /// every later field read from the wrong offset.
        /// </summary>
        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
playerPvPData = Unpacker.GetProtocolBase<PVP_BATTLE_DATA>(false);
myPvEData = Unpacker.GetProtocolBase<PVE_DATA>(false);
        }

        /// <summary>
        /// Builds a comma-separated text form. The base class's text comes first, wrapped in
        /// braces, and is written as "{}," when it is empty. Nested objects are wrapped in their
        /// own braces.
        /// </summary>
        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
Data = Data + "{" + playerPvPData.ToString() + "},";
Data = Data + "{" + myPvEData.ToString() + "},";
			return Data;
		}

        /// <summary>
        /// Reads the text made by DefaultToString back into the fields and consumes p as it goes.
        /// It returns false as soon as any step fails, and fields parsed before that keep their new
        /// values.
        /// </summary>
        public override bool DefaultParse(ref string p )
        {
			// An empty input counts as success and leaves every field as it was.
			if( p == string.Empty )
				return true;
			// A leading brace marks the base-class section. After removing it, the base parses
			// what it needs.
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				// Skips past the first "}," that is left, which closes the base section. For
				// example, "{},..." becomes "},..." after the brace is removed. If the base
				// consumes nothing, "}," is found at index 0 and p moves to the first member.
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
// Each nested object is parsed in the same order DefaultToString wrote it, and each one is
// assigned through an out parameter.
if(!ParseProtocol<PVP_BATTLE_DATA>(ref p, out playerPvPData))
 return false;
if(!ParseProtocol<PVE_DATA>(ref p, out myPvEData))
 return false;
			return true;
}
    }
    #endregion
    #region DB
    //请求使用物品
    public class C2M_UseItem : ProtocolBase
    {
        /// <summary>
        /// A 64-bit unique ID of the item to use. Next come the count to use and a second 64-bit
        /// unique ID, packed in this order.
        /// </summary>
        public Int64 lUniqID;
        public UInt32 uUseNum;
        public Int64 keyUniqID;

        public C2M_UseItem()
        {
            ID = ProtocolID.C2M_UseItem;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Each field is written at a fixed width: 8 bytes, then 4, then 8. That gives a body of 20
        /// bytes after whatever the base writes.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
packer.Pack_int64(lUniqID);
packer.Pack_uint32(uUseNum);
packer.Pack_int64(keyUniqID);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        /// <summary>
        /// Reads the same three fixed-width fields back in the order they were packed.
        /// </summary>
        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
lUniqID = Unpacker.Get_int64();
uUseNum = Unpacker.Get_uint32();
keyUniqID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
// Numbers are written in hexadecimal, so a use count of 26 appears as "1a". A negative 64-bit ID
// such as -1 appears as sixteen f characters.
Data = Data + lUniqID.ToString("x") + ",";
Data = Data + uUseNum.ToString("x") + ",";
Data = Data + keyUniqID.ToString("x") + ",";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
// The order of the three parse calls must follow the order DefaultToString wrote the fields.
if(!ParseLong(ref p, ref lUniqID))
 return false;
if(!ParseUInt(ref p, ref uUseNum))
 return false;
if(!ParseLong(ref p, ref keyUniqID))
 return false;
			return true;
}
    }

    //请求使用物品回应
    public class M2C_UseItem : ProtocolBase
    {
	/// <summary>
	/// The values are what the server sends back in cResult. Each one fits in a byte, and it is
	/// read through GetAndSetResult.
	/// </summary>
	public enum RESULT : byte
{OK = 0        //成功
,DATA_ERROR = 1     //数据错误
,CAN_NOT_USE = 2     //不能使用
,ITEM_FULL = 3     //物品数量满了
,HERO_FULL = 4     //英雄数量满了
,UN_OPEN = 5     //未开启
,USE_LIMIT = 6     //使用限制
,DAY_LIMIT = 7     //每日限制
,FULL_AP = 8     //AP已满
,NO_POINT = 9     //无属性点
,};

        /// <summary>
        /// It is declared first but packed after the three arrays and the nested resource data. The
        /// declaration order of the fields does not set the wire order.
        /// </summary>
        public byte cResult;
        /// <summary>
        /// The arrays start empty rather than null, so packing and printing a reply that never had
        /// items assigned still has an array to write.
        /// </summary>
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];
        public M2C_AccResData aAccResData = new M2C_AccResData();
        public DB_HERO_DATA[] UpdateHeroDatas = new DB_HERO_DATA[0];
        public DB_SHOP_DATA[] UpdateShopDatas = new DB_SHOP_DATA[0];
        public string pComment = string.Empty;

        public M2C_UseItem()
        {
            ID = ProtocolID.M2C_UseItem;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Wire order: updated items, resource data, updated heroes, updated shop entries, result
        /// byte, then comment string. UnpackMembers, DefaultToString and DefaultParse all follow
        /// this same sequence.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
packer.PackArray(UpdateItem);
packer.PackProtocolBase(aAccResData, false);
packer.PackArray(UpdateHeroDatas);
packer.PackArray(UpdateShopDatas);
packer.Pack_byte(cResult);
packer.Pack_string(pComment);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
UpdateHeroDatas = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
UpdateShopDatas = Unpacker.GetArray_ProtocolBase<DB_SHOP_DATA>();
// The result byte is read only after the variable-length arrays and the nested object. Its
// position therefore depends on how long those were.
cResult = Unpacker.Get_byte();
pComment = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
Data = Data + ProtocolBase.ArrayToString(UpdateItem) + ",";
Data = Data + "{" + aAccResData.ToString() + "},";
Data = Data + ProtocolBase.ArrayToString(UpdateHeroDatas) + ",";
Data = Data + ProtocolBase.ArrayToString(UpdateShopDatas) + ",";
// The result code also prints in hex. For example, HERO_FULL (4) shows as "4", and a code of 10
// would show as "a".
Data = Data + cResult.ToString("x") + ",";
// The comment string is added as it stands, with no escaping, and is followed by the field
// separator.
Data = Data + pComment + ",";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
if(!ParseArray<DB_ITEM_DATA>(ref p, out UpdateItem))
 return false;
if(!ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
 return false;
if(!ParseArray<DB_HERO_DATA>(ref p, out UpdateHeroDatas))
 return false;
if(!ParseArray<DB_SHOP_DATA>(ref p, out UpdateShopDatas))
 return false;
// The parse order matches the text order: arrays, resource data, result, and the comment last.
if(!ParseByte(ref p, ref cResult))
 return false;
if(!ParseString(ref p, ref pComment))
 return false;
			return true;
}
		/// <summary>
		/// Converts cResult to and from the RESULT enum. A C# enum cast does not check its range,
		/// so a byte such as 12 comes back as (RESULT)12 and not as a named member.
		/// </summary>
		public RESULT GetAndSetResult
		{
			get { return (RESULT)cResult; }
			set { cResult = (byte)value; }
		}
    }

    //出售物品
    public class C2M_SellItem : ProtocolBase
    {
        /// <summary>
        /// The 64-bit unique ID of the item to sell, followed by a 32-bit quantity.
        /// </summary>
        public Int64 lItemUniqueID;
        public uint uSellNum;

        public C2M_SellItem()
        {
            ID = ProtocolID.C2M_SellItem;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
packer.Pack_int64(lItemUniqueID);
// Two fixed-width fields, 8 and 4 bytes, are written after the base data.
packer.Pack_uint32(uSellNum);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
lItemUniqueID = Unpacker.Get_int64();
uSellNum = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
// The ID prints in hex and so does the quantity. Selling 255 units appears as "ff".
Data = Data + lItemUniqueID.ToString("x") + ",";
Data = Data + uSellNum.ToString("x") + ",";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
if(!ParseLong(ref p, ref lItemUniqueID))
 return false;
if(!ParseUInt(ref p, ref uSellNum))
 return false;
			return true;
}
    }

    //出售物品回应
    public class M2C_SellItem : ProtocolBase
    {
	/// <summary>
	/// Only two outcomes are defined for a sale reply.
	/// </summary>
	public enum RESULT : byte
{OK = 0        //成功
,DATA_ERROR = 1     //数据错误
,};

        public byte cResult;
        public M2C_AccResData aAccResData = new M2C_AccResData();
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];

        public M2C_SellItem()
        {
            ID = ProtocolID.M2C_SellItem;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
// Wire order is resource data, then updated items, then the result byte. This differs from
// M2C_UseItem, where the items come before the resource data.
packer.PackProtocolBase(aAccResData, false);
packer.PackArray(UpdateItem);
packer.Pack_byte(cResult);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
cResult = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
Data = Data + "{" + aAccResData.ToString() + "},";
Data = Data + ProtocolBase.ArrayToString(UpdateItem) + ",";
Data = Data + cResult.ToString("x") + ",";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
if(!ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
 return false;
if(!ParseArray<DB_ITEM_DATA>(ref p, out UpdateItem))
 return false;
if(!ParseByte(ref p, ref cResult))
 return false;
			return true;
}
		/// <summary>
		/// A cast wrapper over cResult. Out-of-range bytes pass through unchanged as unnamed enum
		/// values.
		/// </summary>
		public RESULT GetAndSetResult
		{
			get { return (RESULT)cResult; }
			set { cResult = (byte)value; }
		}
    }

    //请求完成成就
    public class C2M_FinishAchievement : ProtocolBase
    {
        /// <summary>
        /// A single 32-bit value is this request's whole body, written after the base data.
        /// </summary>
        public uint XID;

        public C2M_FinishAchievement()
        {
            ID = ProtocolID.C2M_FinishAchievement;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
packer.Pack_uint32(XID);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
XID = Unpacker.Get_uint32();
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
// The value prints in hex, so 300 appears as "12c".
Data = Data + XID.ToString("x") + ",";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
if(!ParseUInt(ref p, ref XID))
 return false;
			return true;
}
    }

    //完成成就回应
    public class M2C_FinishAchievement : ProtocolBase
    {
	public enum RESULT : byte
{OK = 0        //成功
,DATA_ERROR = 1     //数据错误
,HAS_FINISH = 2     //已完成
,NO_ACHIEVEMENT_POINT = 3     //无成就点数
,ITEM_LIMIT = 4     //物品限制
,};

        /// <summary>
        /// Neither nested object has an initializer, unlike the item array. They stay null until
        /// they are assigned or filled by UnpackMembers or DefaultParse.
        /// </summary>
        public DB_ACHIEVEMENT_DATA AchievementData;
        public M2C_AccResData accResData;
        public byte cResult;
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];

        public M2C_FinishAchievement()
        {
            ID = ProtocolID.M2C_FinishAchievement;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
// Wire order is the achievement data, the resource data, the updated items and then the result
// byte. UnpackMembers reads them in this same order.
packer.PackProtocolBase(AchievementData, false);
packer.PackProtocolBase(accResData, false);
packer.PackArray(UpdateItem);
packer.Pack_byte(cResult);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
AchievementData = Unpacker.GetProtocolBase<DB_ACHIEVEMENT_DATA>(false);
accResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
cResult = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
// Each nested object's text is wrapped in braces so DefaultParse can find where it ends.
Data = Data + "{" + AchievementData.ToString() + "},";
Data = Data + "{" + accResData.ToString() + "},";
Data = Data + ProtocolBase.ArrayToString(UpdateItem) + ",";
Data = Data + cResult.ToString("x") + ",";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
if(!ParseProtocol<DB_ACHIEVEMENT_DATA>(ref p, out AchievementData))
 return false;
if(!ParseProtocol<M2C_AccResData>(ref p, out accResData))
 return false;
if(!ParseArray<DB_ITEM_DATA>(ref p, out UpdateItem))
 return false;
if(!ParseByte(ref p, ref cResult))
 return false;
			return true;
}
		/// <summary>
		/// Converts cResult to and from RESULT. For example, setting HAS_FINISH stores the byte 2.
		/// </summary>
		public RESULT GetAndSetResult
		{
			get { return (RESULT)cResult; }
			set { cResult = (byte)value; }
		}
    }

    //请求领取链接宝箱剩余金币
    public class C2M_GetLinkBox : ProtocolBase
    {

        /// <summary>
        /// The request has no fields of its own. Only the optional ID and whatever the base class
        /// writes go on the wire.
        /// </summary>
        public C2M_GetLinkBox()
        {
            ID = ProtocolID.C2M_GetLinkBox;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Only base-class data is packed, so the body is exactly what ProtocolBase.PackMembers
        /// produces.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
        }

        /// <summary>
        /// With no members of its own, the text is just the base section, which is "{}," when the
        /// base text is empty.
        /// </summary>
        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
			return Data;
		}

        /// <summary>
        /// After the base section is skipped, there is nothing left to parse, so any remaining text
        /// is ignored and the call succeeds.
        /// </summary>
        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
			return true;
}
    }

    //领取链接宝箱剩余金币回应
    public class M2C_GetLinkBox : ProtocolBase
    {
        /// <summary>
        /// A signed 32-bit total, packed ahead of the nested resource data. The resource data has
        /// no initializer and stays null until it is assigned or unpacked.
        /// </summary>
        public int nTotalGet;
        public M2C_AccResData aAccResData;

        public M2C_GetLinkBox()
        {
            ID = ProtocolID.M2C_GetLinkBox;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
// The total comes first on the wire, then the resource data. UnpackMembers reads them in this same
// order.
packer.Pack_int32(nTotalGet);
packer.PackProtocolBase(aAccResData, false);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
nTotalGet = Unpacker.Get_int32();
aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
// A signed int prints as hex in two's complement, so -1 appears as "ffffffff" and 100 as "64".
Data = Data + nTotalGet.ToString("x") + ",";
Data = Data + "{" + aAccResData.ToString() + "},";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
// The total is parsed before the nested resource data, matching the text order.
if(!ParseInt(ref p, ref nTotalGet))
 return false;
if(!ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
 return false;
			return true;
}
    }

    //请求赠送/收回友情点
    public class C2M_FriendTicket : ProtocolBase
    {
        public byte cCostType; //0 普通赠送， 1 收回友情点 2 加赠
        public Int64 lInviteID;

        public C2M_FriendTicket()
        {
            ID = ProtocolID.C2M_FriendTicket;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
// A one-byte cost type followed by an 8-byte ID, which makes a 9-byte body after the base data.
packer.Pack_byte(cCostType);
packer.Pack_int64(lInviteID);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
cCostType = Unpacker.Get_byte();
lInviteID = Unpacker.Get_int64();
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
Data = Data + cCostType.ToString("x") + ",";
Data = Data + lInviteID.ToString("x") + ",";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
// The byte is parsed first, then the 64-bit ID, matching the order DefaultToString wrote them.
if(!ParseByte(ref p, ref cCostType))
 return false;
if(!ParseLong(ref p, ref lInviteID))
 return false;
			return true;
}
    }

    //请求赠送/收回友情点回应
    public class M2C_FriendTicket : ProtocolBase
    {
	/// <summary>
	/// The result codes for a friend-ticket reply. The meaning of DATA_ERROR's value, 4, here
	/// differs from the other replies in this file, where it is 1.
	/// </summary>
	public enum RESULT : byte
{OK = 0        //成功
,NO_TICKET = 1     //没有友情点
,NO_BIG_TICKET = 2     //没有赠币
,NOT_FRIEND = 3     //不是好友
,DATA_ERROR = 4     //数据错误
,NO_FOUND = 5     //未找到
,};

        /// <summary>
        /// The friend array has no initializer, unlike UpdateItem. It stays null until it is
        /// assigned or unpacked.
        /// </summary>
        public CLIENT_FRIEND_DATA[] FriendData;
        public M2C_AccResData aAccResData;
        public byte cResult;
        public DB_ITEM_DATA[] UpdateItem = new DB_ITEM_DATA[0];

        public M2C_FriendTicket()
        {
            ID = ProtocolID.M2C_FriendTicket;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
// Wire order: friend entries, resource data, updated items, result byte.
packer.PackArray(FriendData);
packer.PackProtocolBase(aAccResData, false);
packer.PackArray(UpdateItem);
packer.Pack_byte(cResult);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
FriendData = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
UpdateItem = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
cResult = Unpacker.Get_byte();
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
// Each array is written by ProtocolBase.ArrayToString and followed by a separator, in the same
// order as on the wire.
Data = Data + ProtocolBase.ArrayToString(FriendData) + ",";
Data = Data + "{" + aAccResData.ToString() + "},";
Data = Data + ProtocolBase.ArrayToString(UpdateItem) + ",";
Data = Data + cResult.ToString("x") + ",";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
if(!ParseArray<CLIENT_FRIEND_DATA>(ref p, out FriendData))
 return false;
if(!ParseProtocol<M2C_AccResData>(ref p, out aAccResData))
 return false;
if(!ParseArray<DB_ITEM_DATA>(ref p, out UpdateItem))
 return false;
if(!ParseByte(ref p, ref cResult))
 return false;
			return true;
}
		/// <summary>
		/// Converts cResult to and from RESULT. For example, a stored byte of 3 reads back as
		/// NOT_FRIEND.
		/// </summary>
		public RESULT GetAndSetResult
		{
			get { return (RESULT)cResult; }
			set { cResult = (byte)value; }
		}
    }

    //赠送/收回友情点通知给架设
    public class M2A_FriendTicket : ProtocolBase
    {
        /// <summary>
        /// Two 64-bit IDs, the cost type byte and a signed 32-bit amount, packed in that order
        /// after the base data.
        /// </summary>
        public Int64 login_id;
        public Int64 lFAid;
        public byte cCostType; //0 普通赠送， 1 收回友情点 2 加赠
        public int addValue;

        public M2A_FriendTicket()
        {
            ID = ProtocolID.M2A_FriendTicket;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker	packer	= new BinaryPacker();
if(packID)			packer.PackU32((uint)ID);
            PackMembers( ref packer );
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
			base.PackMembers( ref packer );
// Fixed widths of 8, 8, 1 and 4 bytes give a 21-byte body after the base data.
packer.Pack_int64(login_id);
packer.Pack_int64(lFAid);
packer.Pack_byte(cCostType);
packer.Pack_int32(addValue);
        }

        public override void DefaultUnpack( byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker	unpacker	= new BinaryUnpacker( UnpackData );
if(unpackID)			ID =           (ProtocolID)unpacker.GetU32();
            UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers( ref BinaryUnpacker Unpacker)
        {
			base.UnpackMembers( ref Unpacker );
// The reads mirror PackMembers exactly. Changing the width of any field here without changing it
// there shifts every later field.
login_id = Unpacker.Get_int64();
lFAid = Unpacker.Get_int64();
cCostType = Unpacker.Get_byte();
addValue = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
			string Data = base.DefaultToString();
if( Data != string.Empty )
Data = "{" + Data + "},";
else
Data = "{},"			;
Data = Data + login_id.ToString("x") + ",";
Data = Data + lFAid.ToString("x") + ",";
Data = Data + cCostType.ToString("x") + ",";
// A negative addValue prints as 8-digit two's-complement hex, so -5 appears as "fffffffb".
Data = Data + addValue.ToString("x") + ",";
			return Data;
		}

        public override bool DefaultParse(ref string p )
        {
			if( p == string.Empty )
				return true;
			if( p[0] == '{' )
			{
				p = p.Substring(1);
				if( !base.DefaultParse( ref p ) )
					return false;
				int nSuper = p.IndexOf("},");
				if( nSuper >= 0 )
					p = p.Substring(nSuper + 2);
			}
// The fields are parsed in the order they were printed: both IDs, then the cost type, then the
// amount. The first failure stops the parse.
if(!ParseLong(ref p, ref login_id))
 return false;
if(!ParseLong(ref p, ref lFAid))
 return false;
if(!ParseByte(ref p, ref cCostType))
 return false;
if(!ParseInt(ref p, ref addValue))
 return false;
			return true;
}
    }
    #endregion
}
