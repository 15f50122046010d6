/*
 * A reply message carries a result byte, a guild info object and the caller's own member object.
 * On the wire and in text the guild info comes first, then the result byte, then the member
 * object. The nested objects are packed and unpacked without their own IDs, and in text they are
 * wrapped in braces.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
  public class M2C_GetGuildData : ProtocolBase
  {
    public M2C_GetGuildData() { ID = ProtocolID.M2C_GetGuildData; }

    /// <summary>
    /// Although aResult is declared first, it is packed between the two nested objects. Wire order
    /// follows PackMembers.
    /// </summary>
    public byte aResult;
    public GuildInfo guildInfo = new GuildInfo();
    public MemberObj guildMyInfo = new MemberObj();

    public override void DefaultPack(bool packID)
    {
      BinaryPacker packer = new BinaryPacker();
      if (packID) packer.PackU32((UInt32)ID);
      PackMembers(ref packer);
      Data = packer.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
      base.PackMembers(ref packer);
      // Both nested objects use the false flag, matching the GetProtocolBase(false) reads in
      // UnpackMembers. The two flags must stay in step.
      packer.PackProtocolBase(guildInfo, false);
      packer.Pack_byte(aResult);
      packer.PackProtocolBase(guildMyInfo, false);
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
      // The read order mirrors PackMembers, and each read replaces the object created by the field
      // initialiser.
      guildInfo = Unpacker.GetProtocolBase<GuildInfo>(false);
      aResult = Unpacker.Get_byte();
      guildMyInfo = Unpacker.GetProtocolBase<MemberObj>(false);
    }

    public override string DefaultToString()
    {
      string sResult = base.DefaultToString();
      if (sResult != string.Empty) sResult = "{" + sResult + "}"+",";
      else sResult = "{}"+",";
      // Braces mark where each nested object starts and ends in the text form.
      sResult += "{" + guildInfo.ToString() + "}"+",";
      sResult += aResult.ToString("x")+",";
      sResult += "{" + guildMyInfo.ToString() + "}"+",";
      return sResult;
    }

    public override bool DefaultParse(ref string p)
    {
      // An empty input returns true and keeps the current field values.
      if (p == string.Empty) return true;
      if (p[0] == '{')
      {
        p = p.Substring(1);
        if (!base.DefaultParse(ref p)) return false;
        int s = p.IndexOf("},");
        if (s >= 0) p = p.Substring(s + 2);
      }
      // Parsing follows the print order. The first failure returns false, and a guild info parsed
      // before that point keeps its new value.
      if (!ParseProtocol<GuildInfo>(ref p, out guildInfo)) return false;
      if (!ParseByte(ref p, ref aResult)) return false;
      if (!ParseProtocol<MemberObj>(ref p, out guildMyInfo)) return false;
      return true;
    }

  }

}
