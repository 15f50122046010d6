/*
 * A record of one match result holds the stage, the game time and round, both side IDs, the
 * outcome byte, a battle string, a timestamp, and each side's main hero ID and name, plus one more
 * unsigned ID. The binary and text forms list these fields in the same order. PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse must be edited together. This class does not
 * declare a second constructor, so the parameterless one is where ID gets set.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer {
  public class DB_CASINO_REVIEW : ProtocolBase
  {
    public DB_CASINO_REVIEW() { ID = ProtocolID.DB_CASINO_REVIEW; }

    public byte cStageType;//所属届

    public int cGameTime;//所属届
    public byte cGameRound;//比赛进程
    public long lAttack;//攻击方ID
    public long lDefence;//防守方ID
    public byte cResult;//胜负
    /// <summary>
    /// Unlike the name strings, this field has no initialiser, so it is null until it is assigned
    /// or unpacked.
    /// </summary>
    public string pBattle;//战斗ID
    public long lTime;//比赛时间
    public UInt32 uAMainHeroID;
    public string sANameString = string.Empty;//角色名

    public UInt32 uDMainHeroID;
    public string sDNameString = string.Empty;//角色名
    public UInt32 nFackDataID;
    public override void DefaultPack(bool packID)
    {
      BinaryPacker packer = new BinaryPacker();
      // The 32-bit ID comes first when packID is true. The unpacking side must pass the matching
      // unpackID.
      if (packID) packer.PackU32((UInt32)ID);
      PackMembers(ref packer);
      Data = packer.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
      base.PackMembers(ref packer);
      // Widths here set the wire layout: one byte for the stage, four bytes for game time, one
      // byte for the round, and eight bytes for each side ID.
      packer.Pack_byte(cStageType);
      packer.Pack_int32(cGameTime);
      packer.Pack_byte(cGameRound);
      packer.Pack_int64(lAttack);
      packer.Pack_int64(lDefence);
      packer.Pack_byte(cResult);
      // The battle string sits between the result byte and the timestamp, and both sides read it
      // in that position.
      packer.Pack_string(pBattle);
      packer.Pack_int64(lTime);
      packer.Pack_uint32(uAMainHeroID);
      packer.Pack_string(sANameString);
      packer.Pack_uint32(uDMainHeroID);
      packer.Pack_string(sDNameString);
      // The last packed field. UnpackMembers reads it last as well, so any new field must be added
      // after it on both sides.
      packer.Pack_uint32(nFackDataID); 
    }

    public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
    {
      BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
      if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
      UnpackMembers(ref Unpacker);
      // Stores how many bytes were consumed, including the ID when unpackID is true.
      UnpackedIndex = Unpacker.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
      base.UnpackMembers(ref Unpacker);
      // Each read must match PackMembers in type and in position.
      cStageType = Unpacker.Get_byte();
      cGameTime = Unpacker.Get_int32();
      cGameRound = Unpacker.Get_byte();
      lAttack = Unpacker.Get_int64();
      lDefence = Unpacker.Get_int64();
      cResult = Unpacker.Get_byte();
      pBattle = Unpacker.Get_string();
      lTime = Unpacker.Get_int64();
      uAMainHeroID = Unpacker.Get_uint32();
      sANameString = Unpacker.Get_string();
      uDMainHeroID = Unpacker.Get_uint32();
      sDNameString = Unpacker.Get_string();
      nFackDataID = Unpacker.Get_uint32();
    }

    public override string DefaultToString()
    {
      string sResult = base.DefaultToString();
      // An empty base section still produces "{},", so the text always opens with a brace block.
      if (sResult != string.Empty) sResult = "{" + sResult + "}"+",";
      else sResult = "{}"+",";
      sResult += cStageType.ToString("x")+",";
      sResult += cGameTime.ToString("x")+",";
      sResult += cGameRound.ToString("x")+",";
      sResult += lAttack.ToString("x")+",";
      sResult += lDefence.ToString("x")+",";
      sResult += cResult.ToString("x")+",";
      // In C#, concatenating a null string adds nothing, so a null battle string prints as an
      // empty field before the comma.
      sResult += pBattle+",";
      sResult += lTime.ToString("x")+",";
      sResult += uAMainHeroID.ToString("x")+",";
      sResult += sANameString+",";
      sResult += uDMainHeroID.ToString("x")+",";
      sResult += sDNameString+",";
      // Numbers go out in lowercase hex: a value of 10 becomes "a".
      sResult += nFackDataID.ToString("x") + ",";
      return sResult;
    }

    public override bool DefaultParse(ref string p)
    {
      // An empty input returns true and leaves every field unchanged.
      if (p == string.Empty) return true;
      if (p[0] == '{')
      {
        p = p.Substring(1);
        if (!base.DefaultParse(ref p)) return false;
        int s = p.IndexOf("},");
        if (s >= 0) p = p.Substring(s + 2);
      }
      // Each parser consumes one comma-separated field in print order. A failure returns false at
      // once, and the fields already read keep their new values.
      if (!ParseByte(ref p, ref cStageType)) return false;
      if (!ParseInt(ref p, ref cGameTime)) return false;
      if (!ParseByte(ref p, ref cGameRound)) return false;
      if (!ParseLong(ref p, ref lAttack)) return false;
      if (!ParseLong(ref p, ref lDefence)) return false;
      if (!ParseByte(ref p, ref cResult)) return false;
      if (!ParseString(ref p, ref pBattle)) return false;
      if (!ParseLong(ref p, ref lTime)) return false;
      if (!ParseUInt(ref p, ref uAMainHeroID)) return false;
      if (!ParseString(ref p, ref sANameString)) return false;
      if (!ParseUInt(ref p, ref uDMainHeroID)) return false;
      if (!ParseString(ref p, ref sDNameString)) return false;
      if (!ParseUInt(ref p, ref nFackDataID)) return false;
      return true;
    }

  }

}
