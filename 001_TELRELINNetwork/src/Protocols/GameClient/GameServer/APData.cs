/*
 * Three game-server protocol messages that serialize their fields two ways: to a binary buffer and
 * to a comma-separated hex text form. Each override calls the base class first, so parent fields
 * come before the subclass's own. APData keeps one timestamp, lLastAPTime, from which action
 * points are derived rather than stored. The elapsed time since that stamp, split into fixed
 * intervals and capped, is the current AP, and adding AP moves the stamp back. M2C_AccResData
 * inherits that timestamp and appends account counters, while MergePlayer derives straight from
 * ProtocolBase. For each class the field order in PackMembers, UnpackMembers, DefaultToString and
 * DefaultParse must agree.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
public class APData : ProtocolBase
{
	public APData()
	{
		ID = ProtocolID.APData;
	}

	/// <summary>
	/// Writes the ID as a 32-bit unsigned value only when packID is set, then the members, and
	/// stores the result in Data. A receiver must unpack with the same unpackID choice, or every
	/// field is read four bytes off.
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
		// Base members go first. UnpackMembers reads in the same order, so a new field must be
		// added at the same position in both.
		base.PackMembers(ref packer);
		packer.Pack_int64(lLastAPTime);
	}

	public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
	{
		BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
		if (unpackID)
		{
			ID = (ProtocolID)Unpacker.GetU32();
		}
		UnpackMembers(ref Unpacker);
		// Records the unpacker's position after the last field it read.
		UnpackedIndex = Unpacker.Index;
	}

	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);
		lLastAPTime = Unpacker.Get_int64();
	}

	/// <summary>
	/// Produces the parent's text in braces, then each own field in lowercase hex with a trailing
	/// comma, and an empty parent text still yields "{}". Example: parent text X and lLastAPTime
	/// 255 give "{X},ff,".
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
		strResult += lLastAPTime.ToString("x")+",";
		return strResult;
	}

	public override bool DefaultParse(ref string p)
	{
		// An empty string counts as success and leaves every field unchanged.
		if (p == string.Empty)
		{
			return true;
		}
		// Without a leading brace the parent's fields are not parsed, and parsing starts at this
		// class's first field.
		if (p[0] == '{')
		{
			p = p.Substring(1);
			if (!base.DefaultParse(ref p))
			{
				return false;
			}
			// Skips to just past the first "}," and leaves p where the parent parse stopped if
			// there is none.
			int Index = p.IndexOf("},");
			if (Index >= 0)
			{
				p = p.Substring(Index+2);
			}
		}
		if (!ProtocolBase.ParseLong(ref p, ref lLastAPTime))
		{
			return false;
		}
		return true;
	}

	public long lLastAPTime;

	/// <summary>
	/// Counts whole intervals of nRemainMin minutes since lLastAPTime, capped at max, taking one
	/// minute as 600,000,000 time units (10,000,000 per second). nRemainMin is used as a divisor,
	/// and a timestamp later than now reads as 0. Example: with nRemainMin 5 and max 100, 12
	/// minutes elapsed give 12 / 5 = 2 AP, and 9 hours elapsed exceed 100 * 5 minutes and give 100.
	/// </summary>
	public int GetAP(long now, int max, int nRemainMin)
	{
		if (now < lLastAPTime)
		{
			return 0;
		}
		// max*60L widens to long before the other factors, so the cap is computed in long
		// arithmetic.
		if (now-lLastAPTime > max*60L*1000*1000*10*nRemainMin)
		{
			return max;
		}
		return (int)((now-lLastAPTime)/(60*1000*1000*10L)/nRemainMin);
	}

	/// <summary>
	/// Works like GetAP with the interval halved, so AP accrues twice as fast and the cap is
	/// reached in half the time. The division is done in float and truncated by the cast. Example:
	/// nRemainMin 6 and 7 minutes elapsed give 7 * 2 / 6 = 2.33, returned as 2.
	/// </summary>
	public int GetAPForVIP(long now, int max, int nRemainMin)
	{
		if (now < lLastAPTime)
		{
			return 0;
		}
		if (now-lLastAPTime > max*60L*1000*1000*10*nRemainMin/2L)
		{
			return max;
		}
		return (int)((now-lLastAPTime)*2f/600000000f/nRemainMin);
	}

	/// <summary>
	/// Adds AP by moving lLastAPTime back add intervals, after first normalizing it. A future
	/// timestamp (0 AP) is reset to now, and time beyond the cap is dropped so counting starts from
	/// exactly max. Example: nRemainMin 5, 12 minutes elapsed (2 AP), add 3: the stamp moves back
	/// 15 minutes, 27 minutes have elapsed and GetAP returns 5. AP pushed above max still reads as
	/// max through GetAP.
	/// </summary>
	public void AddAP(long now, int add, int max, int nRemainMin)
	{
		if (now < lLastAPTime)
		{
			lLastAPTime = now;
		}
		else if (now-lLastAPTime > max*60L*1000*1000*10*nRemainMin)
		{
			lLastAPTime = now-max*60L*1000*1000*10*nRemainMin;
		}
		lLastAPTime -= add*60L*1000*1000*10*nRemainMin;
	}

	/// <summary>
	/// Mirrors AddAP on the halved VIP interval. The same timestamp read through GetAP gives about
	/// half as many points, so it pairs with GetAPForVIP and GetAPRemainForVIP.
	/// </summary>
	public void AddAPForVIP(long now, int add, int max, int nRemainMin)
	{
		if (now < lLastAPTime)
		{
			lLastAPTime = now;
		}
		else if (now-lLastAPTime > max*60L*1000*1000*10*nRemainMin/2L)
		{
			lLastAPTime = now-max*60L*1000*1000*10*nRemainMin/2L;
		}
		lLastAPTime -= add*60L*1000*1000*10*nRemainMin/2L;
	}

	/// <summary>
	/// 游戏中显示的时间计数器
	/// </summary>
	public int GetAPRemain(long now, int max, int nRemainMin)
	{
		// Returns the seconds left until the next point, or 0 once the cap is passed. Example:
		// nRemainMin 5 (300 s), max 100, 420 s elapsed: (30000 - 420) % 300 = 180 seconds remain.
		if (now-lLastAPTime > max*60L*1000*1000*10*nRemainMin)
		{
			return 0;
		}
		// Whole elapsed seconds. The arithmetic below is int, so max * nRemainMin * 60 must fit in
		// an int.
		int Seconds = (int)((now-lLastAPTime)/(10L*1000*1000));

		// On an exact boundary the remainder is 0, and the counter shows a full interval instead.
		// Example: 600 s elapsed with 300 s intervals shows 300.
		if ((max*nRemainMin*60-Seconds)%(nRemainMin*60) == 0)
		{
			return nRemainMin*60;
		}
		else
		{
			return (max*nRemainMin*60-Seconds)%(nRemainMin*60);
		}
	}

	/// <summary>
	/// Gives the same countdown on the halved interval of nRemainMin * 30 seconds, and since 60 is
	/// even the halving is exact. Example: nRemainMin 5 (150 s), max 100, 200 s elapsed: (15000 -
	/// 200) % 150 = 100 seconds left.
	/// </summary>
	public int GetAPRemainForVIP(long now, int max, int nRemainMin)
	{
		if (now-lLastAPTime > max*60L*1000*1000*10*nRemainMin/2L)
		{
			return 0;
		}
		int Seconds = (int)((now-lLastAPTime)/(10L*1000*1000));

		if ((max*nRemainMin*60/2-Seconds)%(nRemainMin*60/2) == 0)
		{
			return nRemainMin*60/2;
		}
		else
		{
			return (max*nRemainMin*60/2-Seconds)%(nRemainMin*60/2);
		}
	}
}

/// <summary>
/// Extends APData, so its binary layout is the ProtocolBase members, then lLastAPTime, then the
/// twelve fields below in PackMembers order.
/// </summary>
public class M2C_AccResData : APData
{
	public M2C_AccResData()
	{
		ID = ProtocolID.M2C_AccResData;
	}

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
		base.PackMembers(ref packer);
		packer.Pack_int32(nLevel);
		packer.Pack_int32(nMoney);
		packer.Pack_int32(nLink);
		packer.Pack_int32(nAchievement);
		packer.Pack_int32(nMeltingPotExp);
		packer.Pack_int32(nLinkBox);
		packer.Pack_int32(nTotalGetAP);
		packer.Pack_int32(nShoppingPoint);
		// lExp is the only 64-bit value in this list, and packing, unpacking and parsing all treat
		// it as a long at this position.
		packer.Pack_int64(lExp);
		packer.Pack_int32(nCharm);
		packer.Pack_int32(nRecyclingPoint);
		packer.Pack_int32(nCasinoCoin);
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

	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);
		nLevel = Unpacker.Get_int32();
		nMoney = Unpacker.Get_int32();
		nLink = Unpacker.Get_int32();
		nAchievement = Unpacker.Get_int32();
		nMeltingPotExp = Unpacker.Get_int32();
		nLinkBox = Unpacker.Get_int32();
		nTotalGetAP = Unpacker.Get_int32();
		nShoppingPoint = Unpacker.Get_int32();
		lExp = Unpacker.Get_int64();
		nCharm = Unpacker.Get_int32();
		nRecyclingPoint = Unpacker.Get_int32();
		nCasinoCoin = Unpacker.Get_int32();
	}

	public override string DefaultToString()
	{
		// The parent text already holds its own braced base and the timestamp, giving a shape like
		// "{{...},ts,},level,...".
		string strResult = base.DefaultToString();
		if (strResult != string.Empty)
		{
			strResult = "{"+strResult+"},";
		}
		else
		{
			strResult = "{},";
		}
		strResult += nLevel.ToString("x")+",";
		strResult += nMoney.ToString("x")+",";
		strResult += nLink.ToString("x")+",";
		strResult += nAchievement.ToString("x")+",";
		strResult += nMeltingPotExp.ToString("x")+",";
		strResult += nLinkBox.ToString("x")+",";
		strResult += nTotalGetAP.ToString("x")+",";
		strResult += nShoppingPoint.ToString("x")+",";
		strResult += lExp.ToString("x")+",";
		strResult += nCharm.ToString("x")+",";
		strResult += nRecyclingPoint.ToString("x")+",";
		strResult += nCasinoCoin.ToString("x")+",";
		return strResult;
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
			int Index = p.IndexOf("},");
			if (Index >= 0)
			{
				p = p.Substring(Index+2);
			}
		}
		if (!ProtocolBase.ParseInt(ref p, ref nLevel))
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
		if (!ProtocolBase.ParseInt(ref p, ref nMeltingPotExp))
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
		if (!ProtocolBase.ParseInt(ref p, ref nShoppingPoint))
		{
			return false;
		}
		if (!ProtocolBase.ParseLong(ref p, ref lExp))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nCharm))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nRecyclingPoint))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nCasinoCoin))
		{
			return false;
		}
		return true;
	}

	/* 账号数据，包括钻石，等级，链接器，成就等 */
	public int nLevel;
	public int nMoney;
	public int nLink;
	public int nAchievement;
	public int nMeltingPotExp;
	public int nLinkBox;
	public int nTotalGetAP;
	public int nShoppingPoint;
	public long lExp;
	public int nCharm;
	public int nRecyclingPoint;
	public int nCasinoCoin;
}

/// <summary>
/// Carries a login id, level, name, hero id and lock flag. The wire order is set by PackMembers,
/// not by the field declarations.
/// </summary>
public class MergePlayer : ProtocolBase
{
	public MergePlayer()
	{
		ID = ProtocolID.MergePlayer;
	}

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
		base.PackMembers(ref packer);
		packer.Pack_int64(login_id);
		packer.Pack_int32(nLevel);
		// The name sits between the level and the hero id, and UnpackMembers reads it at the same
		// point.
		packer.Pack_string(sName);
		packer.Pack_uint32(uMainHeroXID);
		packer.Pack_boolean(bLock);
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

	public override void UnpackMembers(ref BinaryUnpacker Unpacker)
	{
		base.UnpackMembers(ref Unpacker);
		login_id = Unpacker.Get_int64();
		nLevel = Unpacker.Get_int32();
		sName = Unpacker.Get_string();
		uMainHeroXID = Unpacker.Get_uint32();
		bLock = Unpacker.Get_boolean();
	}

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
		strResult += login_id.ToString("x")+",";
		strResult += nLevel.ToString("x")+",";
		// The name is written as raw text, not hex, and is read back with ParseString.
		strResult += sName+",";
		strResult += uMainHeroXID.ToString("x")+",";
		// The boolean becomes "1" or "0" in the text form.
		if (bLock)
		{
			strResult += "1,";
		}
		else
		{
			strResult += "0,";
		}
		return strResult;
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
			int Index = p.IndexOf("},");
			if (Index >= 0)
			{
				p = p.Substring(Index+2);
			}
		}
		if (!ProtocolBase.ParseLong(ref p, ref login_id))
		{
			return false;
		}
		if (!ProtocolBase.ParseInt(ref p, ref nLevel))
		{
			return false;
		}
		if (!ProtocolBase.ParseString(ref p, ref sName))
		{
			return false;
		}
		if (!ProtocolBase.ParseUInt(ref p, ref uMainHeroXID))
		{
			return false;
		}
		if (!ProtocolBase.ParseBool(ref p, ref bLock))
		{
			return false;
		}
		return true;
	}

	public long login_id;
	public string sName = string.Empty;
	public int nLevel;
	public uint uMainHeroXID;
	public bool bLock;
}
}
