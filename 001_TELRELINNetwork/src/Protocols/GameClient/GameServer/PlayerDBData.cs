/*
 * A player record serialized like the other protocol messages: ProtocolBase members, then the
 * inherited AP timestamp lLastAPTime, then the fields listed in PackMembers. Binary unpacking and
 * the comma-separated hex text form keep that same order. Two enums define named single-bit flags,
 * one set for progress markers and one for VIP levels. A nested DB_NotifyToken message sits in the
 * middle of the record without its own ID. ToAccRes and ToPoint copy parts of the record into the
 * smaller M2C_AccResData and M2C_PointsData messages.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
/// <summary>
/// Inherits GetAP, AddAP and the countdown methods, which all work on lLastAPTime, so this record's
/// AP comes from that timestamp rather than a stored count.
/// </summary>
public class PlayerDBData : APData
{
	public PlayerDBData()
	{
		ID = ProtocolID.PlayerDBData;
	}

	/// <summary>
	/// Each member is one distinct bit, so several can be combined with bitwise OR in one long. The
	/// long base type is needed because values from LV_30 (0x80000000) upward do not fit in an int.
	/// Bit 0x1 has no member, and neither do bits 56 to 60.
	/// </summary>
	public enum NEW_HAND_FLAG : long
	{
		CREATE_ROLE_SUCCESS = 0x2,
		FIRST_TEAM_EDIT = 0x4,
		BATTLE = 0x8,
		MAIN_WND = 0x10,
		FIRST_DRAW_CARD = 0x20,
		SECOND_TEAM_EDIT = 0x40,
		SECOND_MAP_WND = 0x80,
		FIRST_ACYIVITY = 0x100,
		FIRST_HERO_LV_UP = 0x200,
		FIRST_HERO_RANK_UP = 0x400,
		FIRST_EQUIP = 0x800,
		FIRST_SELL_HERO = 0x1000,
		FIRST_EAT_HERO = 0x2000,
		FIRST_ADVANTURE = 0x4000,
		FIRST_WORKSHOP = 0x8000,
		FIRST_GUILD_WND = 0x10000,
		FIRST_MONEY_TREE = 0x20000,
		FIRST_QUEST = 0x40000,
		FIRST_ACHIEVEMENT = 0x80000,
		FIRST_EQUIP_UPGRADE = 0x100000,
		FIRST_EQUIP_CHANGE = 0x200000,
		FIRST_HERO_LV_UP_SUCCESS = 0x400000,
		FIRST_EAT_HERO_SUCCESS = 0x800000, 
		FIRST_JOIN_GUILD_SUCCESS = 0x1000000,
		FIRST_START_ADVANTURE = 0x2000000,
		FIRST_FINISH_QUEST = 0x4000000,
		LV_2 = 0x8000000,
		LV_5 = 0x10000000,
		LV_10 = 0x20000000,
		LV_20 = 0x40000000,
		LV_30 = 0x80000000,
		LV_40 = 0x100000000,
		LV_50 = 0x200000000,
		TEACH_DRAW_CARD = 0x400000000,
		FIRST_INVITE_CODE = 0x800000000,
		TEACH_HERO_RANK_UP = 0x1000000000,
		TEACH_BATTLE_LOSE = 0x2000000000,
		PVP_SYSTEM_GUIDE = 0x4000000000,
		EXPLODE_SYSTEM_GUIDE = 0x8000000000,
		PVE_SYSTEM_GUIDE = 0x10000000000,
		PRINCESS_SYSTEM_GUIDE = 0x20000000000,
		GUILD_MISSION_SYSTEM_GUIDE = 0x40000000000,
		NEW_HAND_QUEST = 0x80000000000,
		NEW_HAND_LEVEL_UP = 0x100000000000,
		NEW_HAND_RANK_UP = 0x200000000000,
		FIRST_ADD_FRIEND = 0x400000000000,
		BOSS_FIGHT_GUIDE = 0x800000000000,
		UNDERGROUND_PVP_GUIDE = 0x1000000000000,
		HIT_WALL_FIRST = 0x2000000000000,
		HIT_WALL_MIDDLE = 0x4000000000000,
		HIT_WALL_FINAL = 0x8000000000000,
		IMMEDIATE_FIRST = 0x10000000000000,
		IMMEDIATE_MIDDLE = 0x20000000000000,
		IMMEDIATE_FINAL = 0x40000000000000,
		/// <summary>
		/// These two sit on bits 61 and 62. Bit 63, the sign bit of a long, has no member.
		/// </summary>
		MERGE_RENAME = 0x2000000000000000,
		FIRST_CHARGE_BONUS = 0x4000000000000000,
		// The friend-battle tutorial's flag (InviteFriendBattleWnd); no bit above stands for it, so
		// it takes a free one.
		NH_FLAG_MAP_FAST_NEW_BATTLE_CLICK = 0x80000000000000,
	}

	/// <summary>
	/// One bit per VIP level, level n being 1 &lt;&lt; (n - 1). VIP_LEVEL_13 is 0x1000, so all
	/// thirteen fit in the low 13 bits.
	/// </summary>
	public enum VIP_FLAG : long
	{
		VIP_LEVEL_1 = 0x1,
		VIP_LEVEL_2 = 0x2,
		VIP_LEVEL_3 = 0x4,
		VIP_LEVEL_4 = 0x8,
		VIP_LEVEL_5 = 0x10,
		VIP_LEVEL_6 = 0x20,
		VIP_LEVEL_7 = 0x40,
		VIP_LEVEL_8 = 0x80,
		VIP_LEVEL_9 = 0x100,
		VIP_LEVEL_10 = 0x200,
		VIP_LEVEL_11 = 0x400,
		VIP_LEVEL_12 = 0x800,
		VIP_LEVEL_13 = 0x1000,
	}
	
	/// <summary>
	/// The ID is written only when packID is set, and the reader must make the same choice.
	/// </summary>
	public override void DefaultPack(bool packID)
	{
		BinaryPacker packer = new BinaryPacker();
		if (packID)
		{
			packer.PackU32((uint)ID);
		}
		PackMembers(ref packer);
		Data = packer.GetBuffer();
	}

	public override void PackMembers(ref BinaryPacker packer)
	{
		// base.PackMembers writes the ProtocolBase members and lLastAPTime before anything here.
		base.PackMembers(ref packer);
		// The wire order starts with pIPAddress, not login_id as declared. UnpackMembers,
		// DefaultToString and DefaultParse follow this order, so a new field must go at the same
		// position in all four.
		packer.Pack_string(pIPAddress);
		packer.Pack_int64(login_id);
		packer.Pack_string(pAccount);
		packer.Pack_int32(nPoints);
		packer.Pack_int32(nFreePoints);
		packer.Pack_int32(nPointsSpend);
		packer.Pack_int32(nFreePointsSpend);
		packer.Pack_int32(nTotalPoints);
		packer.Pack_int32(nTotalFreePoints);
		packer.Pack_int32(nMoney);
		packer.Pack_int32(nLink);
		packer.Pack_int32(nAchievement);
		packer.Pack_int32(nLevel);
		packer.Pack_int64(lExp);
		packer.Pack_string(pName);
		packer.Pack_byte(cSex);
		packer.Pack_int64(lFlag);
		packer.Pack_int64(lLoginTime);
		packer.Pack_int64(lLogoutTime);
		packer.Pack_int64(lSilentTime);
		packer.Pack_int64(lCreateTime);
		packer.Pack_int64(lBirthDay);
		packer.Pack_string(pMessage);
		packer.Pack_int32(nMeltingPotExp);
		packer.Pack_byte(cDailyGiftCount);
		packer.Pack_int64(lDailyGiftTime);
		packer.Pack_int32(nLinkBox);
		packer.Pack_int32(nTotalGetAP);
		// NotifyToken is embedded as a nested message without its ID (false). UnpackMembers must
		// read it with the same flag.
		packer.PackProtocolBase(NotifyToken, false);
		packer.Pack_string(pBattle);
		packer.Pack_byte(cWeeklyGiftCount);
		packer.Pack_int64(lWeeklyGiftTime);
		packer.Pack_int32(nAccPoints);
		packer.Pack_int32(nShoppingPoints);
		packer.Pack_int32(nLastVIPPoints);
		packer.Pack_int32(nCurrentVIPPoints);
		packer.Pack_int32(nCharms);
		packer.Pack_int64(lVIPFlag);
		packer.Pack_int32(nReviewTimes);
		packer.Pack_int32(iInteractive);
		packer.Pack_int32(iRecyclingPoint);
		packer.Pack_int32(iCasinoCoin);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
	{
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
		{
			ID = (ProtocolID)Unpacker.GetU32();
		}
		UnpackMembers(ref Unpacker);
		UnpackedIndex = Unpacker.Index;
	}

	/// <summary>
	/// Reads fields in exactly the PackMembers order after the base members. Reading one out of
	/// order misaligns every later field.
	/// </summary>
	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);
		pIPAddress = Unpacker.Get_string();
		login_id = Unpacker.Get_int64();
		pAccount = Unpacker.Get_string();
		nPoints = Unpacker.Get_int32();
		nFreePoints = Unpacker.Get_int32();
		nPointsSpend = Unpacker.Get_int32();
		nFreePointsSpend = Unpacker.Get_int32();
		nTotalPoints = Unpacker.Get_int32();
		nTotalFreePoints = Unpacker.Get_int32();
		nMoney = Unpacker.Get_int32();
		nLink = Unpacker.Get_int32();
		nAchievement = Unpacker.Get_int32();
		nLevel = Unpacker.Get_int32();
		lExp = Unpacker.Get_int64();
		pName = Unpacker.Get_string();
		cSex = Unpacker.Get_byte();
		lFlag = Unpacker.Get_int64();
		lLoginTime = Unpacker.Get_int64();
		lLogoutTime = Unpacker.Get_int64();
		lSilentTime = Unpacker.Get_int64();
		lCreateTime = Unpacker.Get_int64();
		lBirthDay = Unpacker.Get_int64();
		pMessage = Unpacker.Get_string();
		nMeltingPotExp = Unpacker.Get_int32();
		cDailyGiftCount = Unpacker.Get_byte();
		lDailyGiftTime = Unpacker.Get_int64();
		nLinkBox = Unpacker.Get_int32();
		nTotalGetAP = Unpacker.Get_int32();
		// Assigns the returned DB_NotifyToken, replacing the instance the field held before.
		NotifyToken = Unpacker.GetProtocolBase<DB_NotifyToken>(false);
		pBattle = Unpacker.Get_string();
		cWeeklyGiftCount = Unpacker.Get_byte();
		lWeeklyGiftTime = Unpacker.Get_int64();
		nAccPoints = Unpacker.Get_int32();
		nShoppingPoints = Unpacker.Get_int32();
		nLastVIPPoints = Unpacker.Get_int32();
		nCurrentVIPPoints = Unpacker.Get_int32();
		nCharms = Unpacker.Get_int32();
		lVIPFlag = Unpacker.Get_int64();
		nReviewTimes = Unpacker.Get_int32();
		iInteractive = Unpacker.Get_int32();
		iRecyclingPoint = Unpacker.Get_int32();
		iCasinoCoin = Unpacker.Get_int32();
	}

	/// <summary>
	/// Emits the APData text in braces, then each field followed by a comma. Numbers, bytes
	/// included, are in lowercase hex.
	/// </summary>
	public override string DefaultToString()
	{
		string strResult = base.DefaultToString();
		if (strResult != string.Empty)
		{
			strResult = "{"+strResult+"},";
		}
		else
		{
			strResult = "{},";
		}
		// The IP address, account, name, message and battle strings are written as they are, not
		// in hex.
		strResult += pIPAddress+",";
		strResult += login_id.ToString("x")+",";
		strResult += pAccount+",";
		strResult += nPoints.ToString("x")+",";
		strResult += nFreePoints.ToString("x")+",";
		strResult += nPointsSpend.ToString("x")+",";
		strResult += nFreePointsSpend.ToString("x")+",";
		strResult += nTotalPoints.ToString("x")+",";
		strResult += nTotalFreePoints.ToString("x")+",";
		strResult += nMoney.ToString("x")+",";
		strResult += nLink.ToString("x")+",";
		strResult += nAchievement.ToString("x")+",";
		strResult += nLevel.ToString("x")+",";
		strResult += lExp.ToString("x")+",";
		strResult += pName+",";
		strResult += cSex.ToString("x")+",";
		strResult += lFlag.ToString("x")+",";
		strResult += lLoginTime.ToString("x")+",";
		strResult += lLogoutTime.ToString("x")+",";
		strResult += lSilentTime.ToString("x")+",";
		strResult += lCreateTime.ToString("x")+",";
		strResult += lBirthDay.ToString("x")+",";
		strResult += pMessage+",";
		strResult += nMeltingPotExp.ToString("x")+",";
		strResult += cDailyGiftCount.ToString("x")+",";
		strResult += lDailyGiftTime.ToString("x")+",";
		strResult += nLinkBox.ToString("x")+",";
		strResult += nTotalGetAP.ToString("x")+",";
		// The nested token uses its own ToString inside braces, so it appears as one braced group
		// among this record's fields.
		strResult += "{"+NotifyToken.ToString()+"},";
		strResult += pBattle+",";
		strResult += cWeeklyGiftCount.ToString("x")+",";
		strResult += lWeeklyGiftTime.ToString("x")+",";
		strResult += nAccPoints.ToString("x")+",";
		strResult += nShoppingPoints.ToString("x")+",";
		strResult += nLastVIPPoints.ToString("x")+",";
		strResult += nCurrentVIPPoints.ToString("x")+",";
		strResult += nCharms.ToString("x")+",";
		strResult += lVIPFlag.ToString("x")+",";
		strResult += nReviewTimes.ToString("x")+",";
		strResult += iInteractive.ToString("x")+",";
		strResult += iRecyclingPoint.ToString("x")+",";
		strResult += iCasinoCoin.ToString("x")+",";
		return strResult;
	}

	public override bool DefaultParse(ref string p)
	{
		// An empty string succeeds and leaves every field as it was.
		if (p == string.Empty)
		{
			return true;
		}
		// Without a leading brace the APData fields, lLastAPTime included, are not parsed.
		if (p[0] == '{')
		{
			p = p.Substring(1);
			if (!base.DefaultParse(ref p))
			{
				return false;
			}
			int Index = p.IndexOf("},");
			if (Index >= 0)
			{
				p = p.Substring(Index+2);
			}
		}
		// Each step reads the next value from p. The parse stops at the first failure, and fields
		// assigned by earlier steps keep their new values.
		if (!ProtocolBase.ParseString(ref p, ref pIPAddress))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref login_id))
		{
			return false;
		}
		if (!ProtocolBase.ParseString(ref p, ref pAccount))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nPoints))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nFreePoints))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nPointsSpend))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nFreePointsSpend))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nTotalPoints))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nTotalFreePoints))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nMoney))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nLink))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nAchievement))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nLevel))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lExp))
		{
			return false;
		}
		if (!ProtocolBase.ParseString(ref p, ref pName))
		{
			return false;
		}
		if (!ProtocolBase.ParseByte(ref p, ref cSex))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lFlag))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lLoginTime))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lLogoutTime))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lSilentTime))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lCreateTime))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lBirthDay))
		{
			return false;
		}
		if (!ProtocolBase.ParseString(ref p, ref pMessage))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nMeltingPotExp))
		{
			return false;
		}
		if (!ProtocolBase.ParseByte(ref p, ref cDailyGiftCount))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lDailyGiftTime))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nLinkBox))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nTotalGetAP))
		{
			return false;
		}
		// NotifyToken is overwritten through the out parameter even when the call returns false,
		// since an out argument is always assigned.
		if (!ParseProtocol<DB_NotifyToken>(ref p, out NotifyToken))
		{
			return false;
		}
		if (!ProtocolBase.ParseString(ref p, ref pBattle))
		{
			return false;
		}
		if (!ProtocolBase.ParseByte(ref p, ref cWeeklyGiftCount))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lWeeklyGiftTime))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nAccPoints))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nShoppingPoints))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nLastVIPPoints))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nCurrentVIPPoints))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nCharms))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lVIPFlag))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nReviewTimes))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref iInteractive))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref iRecyclingPoint))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref iCasinoCoin))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Each read builds a new M2C_AccResData and copies the matching value fields, renaming where
	/// the names differ: nShoppingPoints to nShoppingPoint, nCharms to nCharm, iRecyclingPoint to
	/// nRecyclingPoint, iCasinoCoin to nCasinoCoin. lLastAPTime is copied too, so the AP methods
	/// give the same answer on the result. Later changes to the result do not flow back.
	/// </summary>
	public M2C_AccResData ToAccRes
	{
		get
		{
			M2C_AccResData data = new M2C_AccResData();
			data.nMoney = nMoney;
			data.nLink = nLink;
			data.nAchievement = nAchievement;
			data.nLevel = nLevel;
			data.nMeltingPotExp = nMeltingPotExp;
			data.lLastAPTime = lLastAPTime;
			data.nLinkBox = nLinkBox;
			data.nTotalGetAP = nTotalGetAP;
			data.nShoppingPoint = nShoppingPoints;
			data.lExp = lExp;
			data.nCharm = nCharms;
			data.nRecyclingPoint = iRecyclingPoint;
			data.nCasinoCoin = iCasinoCoin;
			return data;
		}
	}

	/// <summary>
	/// Builds a new M2C_PointsData from the six point counters, each copied under the same name.
	/// Nothing else from the record goes in.
	/// </summary>
	public M2C_PointsData ToPoint
	{
		get
		{
			M2C_PointsData data = new M2C_PointsData();
			data.nPoints = nPoints;
			data.nFreePoints = nFreePoints;
			data.nPointsSpend = nPointsSpend;
			data.nFreePointsSpend = nFreePointsSpend;
			data.nTotalPoints = nTotalPoints;
			data.nTotalFreePoints = nTotalFreePoints;
			return data;
		}
	}

	/// <summary>
	/// Declaration order differs from wire order, and only the order in the four serialization
	/// methods matters.
	/// </summary>
	public long login_id;
	public string pIPAddress = string.Empty;
	public string pAccount = string.Empty;
	public int nPoints;
	public int nFreePoints;
	public int nPointsSpend;
	public int nFreePointsSpend;
	public int nTotalPoints;
	public int nTotalFreePoints;
	public int nMoney;
	public int nLink;
	public int nAchievement;
	public int nLevel;
	public long lExp;
	public string pName = string.Empty;
	public byte cSex;
	public long lFlag;
	public long lLoginTime;
	public long lLogoutTime;
	public long lSilentTime;
	public long lCreateTime;	// 角色创建时间
	public long lBirthDay;
	public string pMessage = string.Empty;
	public int nMeltingPotExp;
	/// <summary>
	/// A byte, so the count runs from 0 to 255. In text it is written in hex and read with
	/// ParseByte.
	/// </summary>
	public byte cDailyGiftCount;
	public long lDailyGiftTime;
	public int nLinkBox;
	public int nTotalGetAP;
	public byte cWeeklyGiftCount;
	public long lWeeklyGiftTime;
	/// <summary>
	/// Neither ToAccRes nor ToPoint copies this value, so it travels only in this record.
	/// </summary>
	public int nAccPoints;

	public int nShoppingPoints;
	/// <summary>
	/// Starts as a fresh instance, so packing and DefaultToString have an object before any unpack
	/// or parse. Both of those replace it.
	/// </summary>
	public DB_NotifyToken NotifyToken = new DB_NotifyToken();

	public int nLastVIPPoints;
	public int nCurrentVIPPoints;

	public int nCharms;
	public string pBattle = string.Empty;
	public long lVIPFlag;	// 累充是否获得过该VIP奖励

	public int nReviewTimes;	// 当月评审次数
	public int iInteractive;	// 互动奖励
	public int iRecyclingPoint;
	public int iCasinoCoin;	// 赌场代币
}
}
