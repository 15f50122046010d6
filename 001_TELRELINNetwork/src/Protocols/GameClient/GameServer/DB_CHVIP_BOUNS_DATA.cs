/*
 * Carries one login's VIP bonus counters and timestamps, and converts them to and from a binary
 * form and a comma-separated text form. DefaultPack creates a BinaryPacker, optionally writes the
 * message ID, and lets PackMembers append the base-class fields followed by this class's six
 * fields; the finished buffer goes into Data. DefaultUnpack reads the same layout back through
 * UnpackMembers. DefaultToString and DefaultParse do the same for text. The field order therefore
 * has to be identical in all four methods, or values land in the wrong fields.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
  //VIP特权数据
  public class DB_CHVIP_BOUNS_DATA : ProtocolBase
  {
    public long login_id;
    public int nRevivalTimes;                  //使用次数
    public int nMoneyTreeTimes;                //摇钱树次数(为负时表示免费次数)
    public long lResetTime;                    //重设时机
    public int nPointDrawTimes;                //点数转盘次数(为负时表示免费次数)
    public long lFreeGetTime;                  //免费获取时间
    /// <summary>
    /// This constructor sets the message ID.
    /// </summary>
    public DB_CHVIP_BOUNS_DATA()
    {
      ID = ProtocolID.DB_CHVIP_BOUNS_DATA;
    }
    /// <summary>
    /// This constructor sets ID through the default constructor, so DefaultPack with packID true
    /// writes DB_CHVIP_BOUNS_DATA.
    /// </summary>
    public DB_CHVIP_BOUNS_DATA( long t_login_id, int t_RevivalTimes, int t_MoneyTreeTimes,
      long t_ResetTime, int t_PointDrawTimes, long t_FreeGetTime ) : this()
    {
      login_id = t_login_id;
      nRevivalTimes = t_RevivalTimes;
      nMoneyTreeTimes = t_MoneyTreeTimes;
      lResetTime = t_ResetTime;
      nPointDrawTimes = t_PointDrawTimes;
      lFreeGetTime = t_FreeGetTime;
    }

    public override void DefaultPack( bool packID )
    {
      BinaryPacker pk = new BinaryPacker();

      if( packID )
      {
        // The ID is written as an unsigned 32-bit value ahead of every member, so DefaultUnpack
        // must be called with the same flag; otherwise every field after it is read four bytes
        // off.
        pk.PackU32( (uint)ID );
      }
      PackMembers( ref pk );
      Data = pk.GetBuffer();
    }

    public override void PackMembers( ref BinaryPacker packer )
    {
      base.PackMembers( ref packer );
      // Layout after the base fields is int64, int32, int32, int64, int32, int64, which is 36
      // bytes in total; UnpackMembers reads the same widths in the same order.
      packer.Pack_int64( login_id );
      packer.Pack_int32( nRevivalTimes );
      packer.Pack_int32( nMoneyTreeTimes );
      packer.Pack_int64( lResetTime );
      packer.Pack_int32( nPointDrawTimes );
      packer.Pack_int64( lFreeGetTime );
    }

    public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
    {
      BinaryUnpacker BinayData = new BinaryUnpacker( UnpackData );
      if( unpackID )
      {
        ID = (ProtocolID)BinayData.GetU32();
      }
      UnpackMembers( ref BinayData );
      // Records the unpacker's position after the last field, so a caller can tell where this
      // message ends inside the buffer.
      UnpackedIndex = BinayData.Index;
    }

    public override void UnpackMembers( ref BinaryUnpacker Unpacker )
    {
      base.UnpackMembers( ref Unpacker );
      login_id = Unpacker.Get_int64();
      nRevivalTimes = Unpacker.Get_int32();
      nMoneyTreeTimes = Unpacker.Get_int32();
      lResetTime = Unpacker.Get_int64();
      nPointDrawTimes = Unpacker.Get_int32();
      lFreeGetTime = Unpacker.Get_int64();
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

      // Values are written as lowercase hex with no prefix and each is followed by a comma; a
      // negative int such as -2 becomes "fffffffe".
      Temp = Temp + login_id.ToString( "x" ) + ",";
      Temp = Temp + nRevivalTimes.ToString( "x" ) + ",";
      Temp = Temp + nMoneyTreeTimes.ToString( "x" ) + ",";
      Temp = Temp + lResetTime.ToString( "x" ) + ",";
      Temp = Temp + nPointDrawTimes.ToString( "x" ) + ",";
      Temp = Temp + lFreeGetTime.ToString( "x" ) + ",";
      return Temp;
    }

    public override bool DefaultParse( ref string p )
    {
      // An empty string counts as success and leaves every field as it was.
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
      if( !ProtocolBase.ParseLong( ref p, ref login_id ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseInt( ref p, ref nRevivalTimes ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseInt( ref p, ref nMoneyTreeTimes ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseLong( ref p, ref lResetTime ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseInt( ref p, ref nPointDrawTimes ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseLong( ref p, ref lFreeGetTime ) )
      {
        return false;
      }
      return true;
    }
  }
}
