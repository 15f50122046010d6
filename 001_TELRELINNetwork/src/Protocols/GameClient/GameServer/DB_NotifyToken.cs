/*
 * Describes a push target: a platform code, a token string and a byte that selects single-target
 * or broadcast delivery. Binary and text conversion follow the same pack, unpack, ToString and
 * Parse pattern as the other protocol records, with the byte, string and byte kept in the same
 * order everywhere. A static helper maps the platform code to a store display name, and an
 * instance overload applies that helper to the record's own platform.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
  public class DB_NotifyToken : ProtocolBase
  {
    #region 平台
    //平台
    public const byte PLATFORM_EDITOR = 0;
    public const byte PLATFORM_ANDROID = 1;
    public const byte PLATFORM_IPHONE = 2;
    #endregion
    #region 类型
    /// <summary>
    /// Values stored in type: TYPE_SOLO is unicast and TYPE_ALL is broadcast.
    /// </summary>
    public const byte TYPE_SOLO = 0; //单播
    public const byte TYPE_ALL = 1; //广播

    #endregion
    public byte platform = 0;    //平台
    public string token = string.Empty;      //推送token 字符串
    public byte type = 0;        //推送的类型

    public DB_NotifyToken()
    {
      ID = ProtocolID.DB_NotifyToken;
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
      // Binary layout is one byte, then the token string, then one byte.
      packer.Pack_byte( platform );
      packer.Pack_string( token );
      packer.Pack_byte( type );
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
      platform = Unpacker.Get_byte();
      token = Unpacker.Get_string();
      type = Unpacker.Get_byte();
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

      // Bytes are written in hex, so platform 2 becomes "2". The token string is written verbatim.
      Temp = Temp + platform.ToString( "x" ) + ",";
      Temp = Temp + token + ",";
      Temp = Temp + type.ToString( "x" ) + ",";
      return Temp;
    }

    public override bool DefaultParse( ref string p )
    {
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
      if( !ProtocolBase.ParseByte( ref p, ref platform ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseString( ref p, ref token ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseByte( ref p, ref type ) )
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns "Google Play" for 1 and "App Store" for 2. Any other code, including PLATFORM_EDITOR
    /// (0), returns an empty string.
    /// </summary>
    public static string GetPlatformStr( byte cPlatform )
    {
      if( cPlatform == PLATFORM_ANDROID )
        return "Google Play";
      else if( cPlatform == PLATFORM_IPHONE )
        return "App Store";

      return string.Empty;
    }

    public string GetPlatformStr()
    {
      // Uses the record's own platform field.
      return GetPlatformStr( platform );
    }
  }
}
