/*
 * A casino entry record holds the owning ID, the stage, four nested hero records, the bet figures,
 * several flag words, the reward amounts, the display name and level, the totals and a list of
 * review records. Its two sets of constants are single-bit masks meant for OR-ing together. The
 * binary form and the hex-based text form both list the fields in one fixed order. PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse must agree field for field. The second
 * constructor chains to the parameterless one, so the protocol ID is always set.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer {
  public class DB_CASINO_DATA : ProtocolBase
  {
    public DB_CASINO_DATA() { ID = ProtocolID.DB_CASINO_DATA; }

    /// <summary>
    /// These four byte masks are bits 0 through 3, so they can be combined: BET_WIN | LUCKY gives
    /// 5, and (value &amp; LUCKY) != 0 tests for one bit.
    /// </summary>
    public const byte BET_WIN = 1;//胜利
    public const byte CHAMPION = 2;
    public const byte LUCKY = 4;//获得幸运奖
    public const byte REWARDED = 8;//已领取

    /// <summary>
    /// These seven int masks run from bit 0 to bit 6. Setting all of them gives 127, and IN_8 |
    /// IN_4 gives 24.
    /// </summary>
    public const int IN_64 = 1;
    public const int IN_32 = 2;
    public const int IN_16 = 4;
    public const int IN_8 = 8;
    public const int IN_4 = 16;
    public const int IN_2 = 32;
    public const int WINNER = 64;

    public long lAid;
    public byte cStageType;//所属届
    public DB_HERO_DATA cHeroData_UF = new DB_HERO_DATA();//主将
    public DB_HERO_DATA cHeroData_UB = new DB_HERO_DATA();//副将
    public DB_HERO_DATA cHeroData_DF = new DB_HERO_DATA();//主将
    public DB_HERO_DATA cHeroData_DB = new DB_HERO_DATA();//副将
    public long lBetid;//下注ID
    public int nBetPrice;//下注价
    public byte cFlag;//比赛数
    public int cBattleFlag;//进行中，WIN LOSE
    public int cBestBattleFlag;//取得的最佳战绩
    public int nBetReward;//下注可以获得奖金数
    public int nChampionReward;//获得冠军奖金数
    public int nLuckyReward;//获得幸运奖数
    public UInt32 uMainHeroID;//主将ID
    public string sNameString = string.Empty;//角色名
    public string sLevelString = string.Empty;//等级
    public int nTotalBetPrice;
    public int nTeamPower;
    public DB_CASINO_REVIEW[] aSortReview = new DB_CASINO_REVIEW[0];

    /// <summary>
    /// This constructor sets ID through the parameterless one. The other fields keep their
    /// initialisers.
    /// </summary>
    public DB_CASINO_DATA(long t_login_id, byte t_cStageType, UInt32 t_uMainHeroID, string t_sNameString, string t_sLevelString) : this()
    {
      // Only these five fields are taken from the arguments. The hero records and the review array
      // keep their non-null initialisers.
      this.lAid = t_login_id;
      this.cStageType = t_cStageType;
      this.uMainHeroID = t_uMainHeroID;
      this.sNameString = t_sNameString;
      this.sLevelString = t_sLevelString;
    }

    public override void DefaultPack(bool packID)
    {
      BinaryPacker packer = new BinaryPacker();
      // The optional 32-bit ID comes first. Whether it is present must agree with the unpackID
      // passed on the receiving side.
      if (packID) packer.PackU32((UInt32)ID);
      PackMembers(ref packer);
      Data = packer.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
      base.PackMembers(ref packer);
      packer.Pack_int64(lAid);
      packer.Pack_byte(cStageType);
      // Each hero is packed with the flag false. UnpackMembers reads it with
      // GetProtocolBase(false), and the two flags must stay equal or the reader drifts.
      packer.PackProtocolBase(cHeroData_UF, false);
      packer.PackProtocolBase(cHeroData_UB, false);
      packer.PackProtocolBase(cHeroData_DF, false);
      packer.PackProtocolBase(cHeroData_DB, false);
      packer.Pack_int64(lBetid);
      packer.Pack_int32(nBetPrice);
      packer.Pack_byte(cFlag);
      // The two flag words are packed as 32-bit ints, so they have room for the seven IN_ masks.
      // cFlag is packed as a single byte.
      packer.Pack_int32(cBattleFlag);
      packer.Pack_int32(cBestBattleFlag);
      packer.Pack_int32(nBetReward);
      packer.Pack_int32(nChampionReward);
      packer.Pack_int32(nLuckyReward);
      packer.Pack_uint32(uMainHeroID);
      packer.Pack_string(sNameString);
      packer.Pack_string(sLevelString);
      packer.Pack_int32(nTotalBetPrice);
      packer.Pack_int32(nTeamPower);
      // The review list is the last member packed. Its nested records must each unpack cleanly for
      // anything after this message to line up.
      packer.PackArray(aSortReview);
    }

    public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
    {
      BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
      if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
      UnpackMembers(ref Unpacker);
      UnpackedIndex = Unpacker.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
      base.UnpackMembers(ref Unpacker);
      lAid = Unpacker.Get_int64();
      cStageType = Unpacker.Get_byte();
      // Each read replaces the hero object created by the field initialiser with a freshly
      // unpacked one.
      cHeroData_UF = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
      cHeroData_UB = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
      cHeroData_DF = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
      cHeroData_DB = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
      lBetid = Unpacker.Get_int64();
      nBetPrice = Unpacker.Get_int32();
      cFlag = Unpacker.Get_byte();
      cBattleFlag = Unpacker.Get_int32();
      cBestBattleFlag = Unpacker.Get_int32();
      nBetReward = Unpacker.Get_int32();
      nChampionReward = Unpacker.Get_int32();
      nLuckyReward = Unpacker.Get_int32();
      uMainHeroID = Unpacker.Get_uint32();
      sNameString = Unpacker.Get_string();
      sLevelString = Unpacker.Get_string();
      nTotalBetPrice = Unpacker.Get_int32();
      nTeamPower = Unpacker.Get_int32();
      // The final read. After it, Unpacker.Index sits just past this record, and DefaultUnpack
      // stores that position in UnpackedIndex.
      aSortReview = Unpacker.GetArray_ProtocolBase<DB_CASINO_REVIEW>();
    }

    public override string DefaultToString()
    {
      string sResult = base.DefaultToString();
      // The base section is always wrapped, and an empty one is written as "{},". This keeps the
      // text layout fixed for DefaultParse.
      if (sResult != string.Empty) sResult = "{" + sResult + "}"+",";
      else sResult = "{}"+",";
      sResult += lAid.ToString("x")+",";
      sResult += cStageType.ToString("x")+",";
      // Nested heroes are wrapped in their own braces so that ParseProtocol can find where each
      // one ends.
      sResult += "{" + cHeroData_UF.ToString() + "}"+",";
      sResult += "{" + cHeroData_UB.ToString() + "}"+",";
      sResult += "{" + cHeroData_DF.ToString() + "}"+",";
      sResult += "{" + cHeroData_DB.ToString() + "}"+",";
      // Numbers are written in lowercase hex, so a bet ID of 26 appears as "1a". ParseLong and the
      // other number parsers read these fields back in this order.
      sResult += lBetid.ToString("x")+",";
      sResult += nBetPrice.ToString("x")+",";
      sResult += cFlag.ToString("x")+",";
      sResult += cBattleFlag.ToString("x")+",";
      sResult += cBestBattleFlag.ToString("x")+",";
      sResult += nBetReward.ToString("x")+",";
      sResult += nChampionReward.ToString("x")+",";
      sResult += nLuckyReward.ToString("x")+",";
      sResult += uMainHeroID.ToString("x")+",";
      // Names and levels are written as they are, not in hex.
      sResult += sNameString+",";
      sResult += sLevelString+",";
      sResult += nTotalBetPrice.ToString("x")+",";
      sResult += nTeamPower.ToString("x")+",";
      sResult += ArrayToString(aSortReview)+",";
      return sResult;
    }

    public override bool DefaultParse(ref string p)
    {
      // An empty input succeeds and changes nothing.
      if (p == string.Empty) return true;
      if (p[0] == '{')
      {
        p = p.Substring(1);
        if (!base.DefaultParse(ref p)) return false;
        int s = p.IndexOf("},");
        if (s >= 0) p = p.Substring(s + 2);
      }
      // Field parsing follows the print order exactly. On the first failure it returns false, and
      // fields already parsed keep their new values.
      if (!ParseLong(ref p, ref lAid)) return false;
      if (!ParseByte(ref p, ref cStageType)) return false;
      if (!ParseProtocol<DB_HERO_DATA>(ref p, out cHeroData_UF)) return false;
      if (!ParseProtocol<DB_HERO_DATA>(ref p, out cHeroData_UB)) return false;
      if (!ParseProtocol<DB_HERO_DATA>(ref p, out cHeroData_DF)) return false;
      if (!ParseProtocol<DB_HERO_DATA>(ref p, out cHeroData_DB)) return false;
      if (!ParseLong(ref p, ref lBetid)) return false;
      if (!ParseInt(ref p, ref nBetPrice)) return false;
      if (!ParseByte(ref p, ref cFlag)) return false;
      if (!ParseInt(ref p, ref cBattleFlag)) return false;
      if (!ParseInt(ref p, ref cBestBattleFlag)) return false;
      if (!ParseInt(ref p, ref nBetReward)) return false;
      if (!ParseInt(ref p, ref nChampionReward)) return false;
      if (!ParseInt(ref p, ref nLuckyReward)) return false;
      if (!ParseUInt(ref p, ref uMainHeroID)) return false;
      if (!ParseString(ref p, ref sNameString)) return false;
      if (!ParseString(ref p, ref sLevelString)) return false;
      if (!ParseInt(ref p, ref nTotalBetPrice)) return false;
      if (!ParseInt(ref p, ref nTeamPower)) return false;
      if (!ParseArray<DB_CASINO_REVIEW>(ref p, out aSortReview)) return false;
      return true;
    }

  }

}
