/*
 * Defines an error message carrying a single result byte whose codes come from BATTLE_ERROR_TYPE.
 * It packs an optional 32-bit ID, the base members and the byte, and prints and parses the byte as
 * hex text.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    using System;
    using TELRELIN.Network.Protocols;
    using TELRELIN;
    public class M2C_BattleError : ProtocolBase
    {
      /// <summary>
      /// The codes are int-based while cResult is a byte, so 0 to 2 fit but need an explicit cast
      /// when assigned.
      /// </summary>
      public enum BATTLE_ERROR_TYPE : int
      {
        SUCCESS = 0,
        F_BATTLE_ALREADY_FINISHED = 1,
        F_DATA_ERROR = 2
      }
      
      public byte cResult;

      public M2C_BattleError()
      {
        ID = ProtocolID.M2C_BattleError;
      }
      
      public override void DefaultPack(bool packID)
      {
        BinaryPacker pPacker = new BinaryPacker();
        
        if(packID) {
          pPacker.PackU32((uint)ID);
        }

        PackMembers(ref pPacker);
        
        Data = pPacker.GetBuffer();
      }
      
      public override void PackMembers(ref BinaryPacker packer)
      {
        base.PackMembers(ref packer);
        
        // The result byte is the only own field, written right after the base members.
        packer.Pack_byte(cResult);
      }

      public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
      {
        BinaryUnpacker pUnpacker = new BinaryUnpacker(UnpackData);

        if (unpackID) {
          ID = (ProtocolID)pUnpacker.GetU32();
        }

        UnpackMembers(ref pUnpacker);
        
        UnpackedIndex = pUnpacker.Index;
      }

      public override void UnpackMembers(ref BinaryUnpacker Unpacker)
      {
        base.UnpackMembers(ref Unpacker);
        
        cResult = Unpacker.Get_byte();
      }

      public override string DefaultToString()
      {
        string ret = base.DefaultToString();
        if (ret != string.Empty)
          ret = "{" + ret + "},";
        else
          ret = "{},";

        // F_DATA_ERROR prints as "2,". Codes above 9 would print as hex letters.
        ret += cResult.ToString("x") + ",";

        return ret;
      }

      public override bool DefaultParse(ref string p)
      {
        if (p == string.Empty) return true;

        if(p[0] == '{') {
          p = p.Substring(1);
          if (!base.DefaultParse(ref p)) return false;
          int ss = p.IndexOf("},");
          if (ss >= 0) p = p.Substring(ss + 2);
        }
        if(!ParseByte(ref p, ref cResult)) return false;

        return true;
      }
    }  
}
