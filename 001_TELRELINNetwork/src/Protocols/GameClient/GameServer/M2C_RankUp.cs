/*
 * Carries a hero record, a type byte, a nested M2C_AccResData record and an array of item records,
 * in that order. The two nested records are written inside this message's own stream and are
 * wrapped in braces in the text form. Unpacking and parsing replace the nested objects and the
 * array instead of filling in the existing ones. The order of the four fields must match in
 * packing, unpacking, ToString and Parse.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
  //返回数据
  public class M2C_RankUp : ProtocolBase
  {
    public DB_HERO_DATA HeroDBdata = new DB_HERO_DATA();//角色基础数据
    public byte cType;                     //0 LevelUp   1 RankUp
    /// <summary>
    /// Starts as an instance, so it can be packed before it is assigned. Unpacking replaces it.
    /// </summary>
    public M2C_AccResData accResData = new M2C_AccResData();
    /// <summary>
    /// Has no initializer, so it is null until it is assigned, unpacked or parsed.
    /// </summary>
    public DB_ITEM_DATA[] itemData;

    public M2C_RankUp()
    {
      ID = ProtocolID.M2C_RankUp;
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
      // Binary layout after the base fields is the nested hero record, one byte, the nested
      // resource record and then the item array.
      packer.PackProtocolBase( HeroDBdata );
      packer.Pack_byte( cType );
      packer.PackProtocolBase( accResData );
      packer.PackArray( itemData );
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
      // Each nested record is read as a new object, replacing the defaults created by the field
      // initializers.
      HeroDBdata = Unpacker.GetProtocolBase<DB_HERO_DATA>();
      cType = Unpacker.Get_byte();
      accResData = Unpacker.GetProtocolBase<M2C_AccResData>();
      itemData = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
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

      // The nested records are wrapped in braces so their own comma-separated fields stay grouped;
      // the byte is written in hex.
      Temp = Temp + "{" + HeroDBdata.ToString() +"},";
      Temp = Temp + cType.ToString( "x" ) + ",";
      Temp = Temp + "{" + accResData.ToString() + "},";
      // The item array is written last, through ArrayToString.
      Temp = Temp + ProtocolBase.ArrayToString( itemData ) + ",";

      return Temp;
    }

    public override bool DefaultParse( ref string p )
    {
      // An empty input returns true, and all four fields keep their current values.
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
      if( !ProtocolBase.ParseProtocol<DB_HERO_DATA>( ref p,
        out HeroDBdata ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseByte( ref p, ref cType ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseProtocol<M2C_AccResData>( ref p,
        out accResData ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseArray<DB_ITEM_DATA>( ref p,
        out itemData ) )
      {
        return false;
      }
      return true;
    }
  }
}
