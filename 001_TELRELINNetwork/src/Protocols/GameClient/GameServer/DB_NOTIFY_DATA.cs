/*
 * Holds one notification: a 64-bit notify id, a nested DB_NotifyToken and a message string,
 * convertible to binary and to text. The token is written inside this message's own stream through
 * PackProtocolBase and read back with GetProtocolBase, so its bytes sit between the id and the
 * message. In the text form the token's ToString output is wrapped in braces. ParseProtocol is
 * expected to consume that group before the message is read.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
  public class DB_NOTIFY_DATA : ProtocolBase
  {
    public long NotifyID = 0; //可通知id
    /// <summary>
    /// Starts as a real instance so a fresh message can be packed or stringified. Unpacking and
    /// parsing replace this object rather than filling it in.
    /// </summary>
    public DB_NotifyToken Notify = new DB_NotifyToken();         // token
    public string Message = string.Empty;   // 消息内容

    public DB_NOTIFY_DATA()
    {
      ID = ProtocolID.DB_NOTIFY_DATA;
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
      packer.Pack_int64( NotifyID );
      // The nested token is written in the middle of the layout, so UnpackMembers must read it
      // between the id and the message string.
      packer.PackProtocolBase( Notify );
      packer.Pack_string( Message );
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
      NotifyID = Unpacker.Get_int64();
      Notify = Unpacker.GetProtocolBase<DB_NotifyToken>();
      Message = Unpacker.Get_string();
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

      Temp = Temp + NotifyID.ToString( "x" ) + ",";
      // The braces delimit the nested token's own text, including its trailing commas, from this
      // message's fields.
      Temp = Temp + "{" + Notify.ToString() +"},";
      // The message is written verbatim, not in hex like the numeric fields.
      Temp = Temp + Message + ",";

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
      if( !ProtocolBase.ParseLong( ref p, ref NotifyID ) )
      {
        return false;
      }
      // Notify is an out argument, so the helper assigns the field itself whether or not it
      // succeeds.
      if( !ProtocolBase.ParseProtocol<DB_NotifyToken>( ref p, out Notify ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseString( ref p, ref Message ) )
      {
        return false;
      }

      return true;
    }
  }
}
