/*
 * Carries a single name string, which can be converted to and from binary and comma-separated text
 * in the same way as the other protocol records.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
  public class M2C_RandomName : ProtocolBase
  {
    /// <summary>
    /// Has no initializer, so it is null until it is assigned, unpacked or parsed.
    /// </summary>
    public string pName;
    public M2C_RandomName()
    {
      ID = ProtocolID.M2C_RandomName;
    }
    public override void DefaultPack( bool packID )
    {
      BinaryPacker pk = new BinaryPacker();

      if( packID )
      {
        pk.PackU32( (uint)ID );
      }
      PackMembers( ref pk );
      Data = pk.GetBuffer();
    }
    public override void PackMembers( ref BinaryPacker packer )
    {
      base.PackMembers( ref packer );
      // The name is the only member written after the base-class fields.
      packer.Pack_string( pName );
    }

    public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
    {      
      BinaryUnpacker BinayData = new BinaryUnpacker( UnpackData );
      if( unpackID )
      {
        ID = (ProtocolID)BinayData.GetU32();
      }
      UnpackMembers( ref BinayData );
      UnpackedIndex = BinayData.Index;
    }

    public override void UnpackMembers( ref BinaryUnpacker Unpacker )
    {
      base.UnpackMembers( ref Unpacker );
      // Reads the single name string back, in the same position PackMembers wrote it.
      pName = Unpacker.Get_string();
    }

    public override string DefaultToString()
    {
      string Temp = base.DefaultToString();
      if( Temp != string.Empty )
      {
        Temp = "{" + Temp + "},";
      }
      else
      {
        Temp = "{},";
      }

      // The name is appended verbatim, followed by a comma.
      Temp = Temp + pName + ",";
      return Temp;
    }

    public override bool DefaultParse( ref string p )
    {
      // An empty input counts as success and leaves pName unchanged.
      if( p == string.Empty )
        return true; //应该Parse任何信息

      //捕获自身信息
      if( p[0] == '{' )
      {
        p = p.Substring( 1 );
        if( !base.DefaultParse( ref p ) )
          return false;
        //找到下一个起始位置
        int temp = p.IndexOf( "}," );
        if( temp >= 0 )
        {
          p = p.Substring( temp + 2 );
        }
      }

      //捕获自身单项信息
      if( !ProtocolBase.ParseString( ref p, ref pName ) )
      {
        return false;
      }
      return true;
    }
  }
}
