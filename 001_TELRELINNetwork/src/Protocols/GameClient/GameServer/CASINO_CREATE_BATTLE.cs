/*
 * The battle setup message carries both sides' tech ID lists, both hero lists, seven unsigned buff
 * lists and an integer seed. PackMembers and UnpackMembers walk the fields in the same fixed
 * order, and DefaultToString and DefaultParse use that order as well. All four must change
 * together whenever a field is added, removed or moved. Every array starts out empty rather than
 * null, so a freshly built instance can be packed or printed at once.
 */
using System;
namespace TELRELIN.Network.Protocols.GameClient.GameServer {
  public class CASINO_CREATE_BATTLE : ProtocolBase
  {
    public CASINO_CREATE_BATTLE() { ID = ProtocolID.CASINO_CREATE_BATTLE; }

    /// <summary>
    /// The seed is declared first but is written and read last. Wire order follows PackMembers, not
    /// the order of declaration.
    /// </summary>
    public int nSeed;
    public UInt32[] uPlayerTechDataIDs = new UInt32[0];
    public UInt32[] uDefenderTechDataIDs = new UInt32[0];
    public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[0];
    public DB_HERO_DATA[] cDefenderHeros = new DB_HERO_DATA[0];
    public UInt32[] dRBuff = new UInt32[0];
    public UInt32[] dGBuff = new UInt32[0];
    public UInt32[] dBBuff = new UInt32[0];
    public UInt32[] dChinaBuff = new UInt32[0];
    public UInt32[] dIndiaBuff = new UInt32[0];
    public UInt32[] dJapanBuff = new UInt32[0];
    public UInt32[] dOtherBuff = new UInt32[0];

    public override void DefaultPack(bool packID)
    {
      BinaryPacker packer = new BinaryPacker();
      // The 32-bit ID comes first, and only when packID is set. That flag has to match unpackID on
      // the receiving side.
      if (packID) packer.PackU32((UInt32)ID);
      PackMembers(ref packer);
      Data = packer.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
      base.PackMembers(ref packer);
      packer.PackArray(uPlayerTechDataIDs);
      packer.PackArray(uDefenderTechDataIDs);
      // The hero arrays hold nested protocol objects, and they are read back with
      // GetArray_ProtocolBase<DB_HERO_DATA> in this same position.
      packer.PackArray(cPlayerHeros);
      packer.PackArray(cDefenderHeros);
      packer.PackArray(dRBuff);
      packer.PackArray(dGBuff);
      packer.PackArray(dBBuff);
      packer.PackArray(dChinaBuff);
      packer.PackArray(dIndiaBuff);
      packer.PackArray(dJapanBuff);
      packer.PackArray(dOtherBuff);
      // The seed is the final four bytes of the member section. Reading stops after it, and
      // UnpackedIndex then points just past it.
      packer.Pack_int32(nSeed);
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
      // The reads mirror PackMembers one for one. Swapping any two array reads would put data into
      // the wrong field without any error.
      uPlayerTechDataIDs = Unpacker.GetArray_uint32();
      uDefenderTechDataIDs = Unpacker.GetArray_uint32();
      cPlayerHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
      cDefenderHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
      dRBuff = Unpacker.GetArray_uint32();
      dGBuff = Unpacker.GetArray_uint32();
      dBBuff = Unpacker.GetArray_uint32();
      dChinaBuff = Unpacker.GetArray_uint32();
      dIndiaBuff = Unpacker.GetArray_uint32();
      dJapanBuff = Unpacker.GetArray_uint32();
      dOtherBuff = Unpacker.GetArray_uint32();
      nSeed = Unpacker.Get_int32();
    }

    public override string DefaultToString()
    {
      string sResult = base.DefaultToString();
      // Even an empty base section is written as "{},", so the output always opens with a brace
      // block that DefaultParse can skip.
      if (sResult != string.Empty) sResult = "{" + sResult + "}"+",";
      else sResult = "{}"+",";
      sResult += ArrayToString(uPlayerTechDataIDs)+",";
      sResult += ArrayToString(uDefenderTechDataIDs)+",";
      sResult += ArrayToString(cPlayerHeros)+",";
      sResult += ArrayToString(cDefenderHeros)+",";
      sResult += ArrayToString(dRBuff)+",";
      sResult += ArrayToString(dGBuff)+",";
      sResult += ArrayToString(dBBuff)+",";
      sResult += ArrayToString(dChinaBuff)+",";
      sResult += ArrayToString(dIndiaBuff)+",";
      sResult += ArrayToString(dJapanBuff)+",";
      sResult += ArrayToString(dOtherBuff)+",";
      // The seed is printed in lowercase hex with no prefix, so a seed of 255 appears as "ff".
      sResult += nSeed.ToString("x")+",";
      return sResult;
    }

    public override bool DefaultParse(ref string p)
    {
      // An empty input returns true and every field keeps its current value.
      if (p == string.Empty) return true;
      if (p[0] == '{')
      {
        p = p.Substring(1);
        if (!base.DefaultParse(ref p)) return false;
        // Skips to just after the first "}," that closes the base block. Any input that does not
        // start with '{' goes straight to the fields.
        int s = p.IndexOf("},");
        if (s >= 0) p = p.Substring(s + 2);
      }
      // Fields are parsed in print order, and the first failure returns false. Fields parsed
      // before that point keep their new values.
      if (!ParseArray(ref p, out uPlayerTechDataIDs)) return false;
      if (!ParseArray(ref p, out uDefenderTechDataIDs)) return false;
      if (!ParseArray<DB_HERO_DATA>(ref p, out cPlayerHeros)) return false;
      if (!ParseArray<DB_HERO_DATA>(ref p, out cDefenderHeros)) return false;
      if (!ParseArray(ref p, out dRBuff)) return false;
      if (!ParseArray(ref p, out dGBuff)) return false;
      if (!ParseArray(ref p, out dBBuff)) return false;
      if (!ParseArray(ref p, out dChinaBuff)) return false;
      if (!ParseArray(ref p, out dIndiaBuff)) return false;
      if (!ParseArray(ref p, out dJapanBuff)) return false;
      if (!ParseArray(ref p, out dOtherBuff)) return false;
      if (!ParseInt(ref p, ref nSeed)) return false;
      return true;
    }

  }

}
