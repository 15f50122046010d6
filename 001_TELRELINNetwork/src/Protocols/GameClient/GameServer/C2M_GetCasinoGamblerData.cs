/*
 * A request message with no fields of its own. Its binary form is an optional 32-bit ID plus
 * whatever the base class packs, and its text form is only the base's braced section.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
  public class C2M_GetCasinoGamblerData : ProtocolBase
  {
    public C2M_GetCasinoGamblerData() { ID = ProtocolID.C2M_GetCasinoGamblerData; }


    public override void DefaultPack(bool packID)
    {
      BinaryPacker packer = new BinaryPacker();
      // The ID is written only when packID is true. The receiver must pass the same value as
      // unpackID, or every later read starts four bytes off.
      if (packID) packer.PackU32((UInt32)ID);
      PackMembers(ref packer);
      Data = packer.GetBuffer();
    }

    public override void PackMembers(ref BinaryPacker packer)
    {
      base.PackMembers(ref packer);
    }

    public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
    {
      BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
      if (unpackID) ID = (ProtocolID)Unpacker.GetU32();
      UnpackMembers(ref Unpacker);
      // Records how far the unpacker got, so a caller can see how many bytes this message used.
      UnpackedIndex = Unpacker.Index;
    }

    public override void UnpackMembers(ref BinaryUnpacker Unpacker)
    {
      base.UnpackMembers(ref Unpacker);
    }

    public override string DefaultToString()
    {
      string sResult = base.DefaultToString();
      if (sResult != string.Empty) sResult = "{" + sResult + "}"+",";
      else sResult = "{}"+",";
      return sResult;
    }

    public override bool DefaultParse(ref string p)
    {
      // An empty string counts as success and leaves the object unchanged.
      if (p == string.Empty) return true;
      if (p[0] == '{')
      {
        p = p.Substring(1);
        if (!base.DefaultParse(ref p)) return false;
        // Jumps past the first "}," so that parsing resumes just after the brace block
        // DefaultToString writes.
        int s = p.IndexOf("},");
        if (s >= 0) p = p.Substring(s + 2);
      }
      return true;
    }

  }

}
