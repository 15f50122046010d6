/*
 * Bundles a large set of player records into one message. It holds fifteen arrays (hero, event
 * progress, equipment and hero logs, affinity, tech, map, item, shop, adventure, party, quest,
 * achievement, picture ids and friends), an unfinished-battle type byte with its data string,
 * three more record arrays and a single shop-flag record. PackMembers, UnpackMembers,
 * DefaultToString and DefaultParse all walk these 21 fields in the same fixed order. The binary
 * and text forms carry no field names, so a field can only be added safely if it goes in the same
 * position in all four methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
  //返回数据
  public class M2C_LoadMainWndData : ProtocolBase
  {
    /// <summary>
    /// Each array starts empty rather than null, so a freshly built instance can be packed or
    /// stringified without setting every field first.
    /// </summary>
    public DB_HERO_DATA[] HeroDats = new DB_HERO_DATA[0];//角色基础数据
    public DB_EVENTBOOK_DATA[] EventBookDatas = new DB_EVENTBOOK_DATA[0];//事件本进度
    public DB_LOG_EQUIP[] LogEquips = new DB_LOG_EQUIP[0]; //累计得到多少装备
    public DB_LOG_HERO[] LogHeros = new DB_LOG_HERO[0];     // 累计发现多少侍女
    public DB_HERO_FEELING[] HeroFeelings = new DB_HERO_FEELING[0];  //侍女好感度
    public DB_TECH_DATA[] TechDatas = new DB_TECH_DATA[0];  // 科技数据  
    public DB_MAP_DATA[] MapDatas = new DB_MAP_DATA[0];     //地图数据

    public DB_ITEM_DATA[] ItemDatas = new DB_ITEM_DATA[0];  //物品数据
    public DB_SHOP_DATA[] ShopDatas = new DB_SHOP_DATA[0];  //商品数据
    public DB_ADVANTURE_DATA[] AdvantureDatas = new DB_ADVANTURE_DATA[0];  //冒险数据
    public DB_PARTY[] Party = new DB_PARTY[0];        //队伍数据
    public DB_QUEST_DATA[] QuestDatas = new DB_QUEST_DATA[0];     //QUEST 数据
    public DB_ACHIEVEMENT_DATA[] AchievementDatas = new DB_ACHIEVEMENT_DATA[0];   //成就数据
    /// <summary>
    /// This is the only array of plain values. It is unpacked with GetArray_uint32 and parsed with
    /// the non-generic ParseArray overload.
    /// </summary>
    public uint[] uHeroPicIDs = new uint[0];                      //可用头像数据
    public CLIENT_FRIEND_DATA[] FriendDatas = new CLIENT_FRIEND_DATA[0];          //好友列表

    /// <summary>
    /// This byte and the string after it are written between the friend list and the charge arrays,
    /// not at the end.
    /// </summary>
    public byte bNotFinishedBattleType = 0;       //未完成战斗
    public string sNotFinishedBattle = string.Empty; //未完成战斗的战斗数据
    public DB_ACC_CHARGE_DATA[] AccChargeDatas = new DB_ACC_CHARGE_DATA[0];  // 累积充值数据
    public DB_SHOPPING_CHARGE_DATA[] ShoppingChargeDatas = new DB_SHOPPING_CHARGE_DATA[0]; // 购符数据

    public DB_FBShare_DATA[] FBShareDatas = new DB_FBShare_DATA[0]; // FB分享
    
    /// <summary>
    /// A single nested record rather than an array; it is the last field in every form.
    /// </summary>
    public DB_SHOP_FLAG ShopFlag = new DB_SHOP_FLAG();
    public M2C_LoadMainWndData()
    {
      ID = ProtocolID.M2C_LoadMainWndData;
    }
    public override void DefaultPack( bool packID )
    {
      BinaryPacker pk = new BinaryPacker();

      if( packID )
      {
        // Without this ID the buffer starts directly with the base-class fields, and the receiver
        // must unpack with unpackID false.
        pk.PackU32( (uint)ID );
      }
      PackMembers( ref pk );
      Data = pk.GetBuffer();
    }
    public override void PackMembers( ref BinaryPacker packer )
    {
      // Writes 21 members after the base fields: fifteen arrays, a byte, a string, three arrays
      // and one nested record.
      base.PackMembers( ref packer );
      packer.PackArray( HeroDats );
      packer.PackArray( EventBookDatas );
      packer.PackArray( LogEquips );
      packer.PackArray( LogHeros );
      packer.PackArray( HeroFeelings );
      packer.PackArray( TechDatas );
      packer.PackArray( MapDatas );
      packer.PackArray( ItemDatas );
      packer.PackArray( ShopDatas );
      packer.PackArray( AdvantureDatas );
      packer.PackArray( Party );
      packer.PackArray( QuestDatas );
      packer.PackArray( AchievementDatas );
      // Only this plain uint array sits between the record arrays, so a reader must switch to
      // GetArray_uint32 at exactly this point.
      packer.PackArray( uHeroPicIDs );
      packer.PackArray( FriendDatas );
      // The byte and string are written between the friend array and the charge arrays, so they
      // are not the final members.
      packer.Pack_byte( bNotFinishedBattleType );
      packer.Pack_string( sNotFinishedBattle );
      packer.PackArray( AccChargeDatas );
      packer.PackArray( ShoppingChargeDatas );
      packer.PackArray( FBShareDatas );
      // The shop flag is packed as a single nested record, not an array, and is always the last
      // member written.
      packer.PackProtocolBase( ShopFlag );
    }

    public override void DefaultUnpack( byte[] UnpackData, bool unpackID )
    {      
      BinaryUnpacker BinayData = new BinaryUnpacker( UnpackData );
      if( unpackID )
      {
        ID = (ProtocolID)BinayData.GetU32();
      }
      UnpackMembers( ref BinayData );
      // Stores the unpacker's position after ShopFlag, which is where this message's bytes end.
      UnpackedIndex = BinayData.Index;
    }

    public override void UnpackMembers( ref BinaryUnpacker Unpacker )
    {
      base.UnpackMembers( ref Unpacker );
      // Each call assigns a newly read array, replacing the empty default or whatever the field
      // held before.
      HeroDats = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
      EventBookDatas = Unpacker.GetArray_ProtocolBase<DB_EVENTBOOK_DATA>();
      LogEquips = Unpacker.GetArray_ProtocolBase<DB_LOG_EQUIP>();
      LogHeros = Unpacker.GetArray_ProtocolBase<DB_LOG_HERO>();
      HeroFeelings = Unpacker.GetArray_ProtocolBase<DB_HERO_FEELING>();
      TechDatas = Unpacker.GetArray_ProtocolBase<DB_TECH_DATA>();
      MapDatas = Unpacker.GetArray_ProtocolBase<DB_MAP_DATA>();
      ItemDatas = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
      ShopDatas = Unpacker.GetArray_ProtocolBase<DB_SHOP_DATA>();
      AdvantureDatas = Unpacker.GetArray_ProtocolBase<DB_ADVANTURE_DATA>();
      Party = Unpacker.GetArray_ProtocolBase<DB_PARTY>();
      QuestDatas = Unpacker.GetArray_ProtocolBase<DB_QUEST_DATA>();
      AchievementDatas = Unpacker.GetArray_ProtocolBase<DB_ACHIEVEMENT_DATA>();
      // Reads the plain uint array at the same position PackMembers wrote it.
      uHeroPicIDs = Unpacker.GetArray_uint32();
      FriendDatas = Unpacker.GetArray_ProtocolBase<CLIENT_FRIEND_DATA>();
      // The byte and string are read between the friend array and the charge arrays, in the same
      // order PackMembers wrote them.
      bNotFinishedBattleType = Unpacker.Get_byte();
      sNotFinishedBattle = Unpacker.Get_string();
      AccChargeDatas = Unpacker.GetArray_ProtocolBase<DB_ACC_CHARGE_DATA>();
      ShoppingChargeDatas = Unpacker.GetArray_ProtocolBase<DB_SHOPPING_CHARGE_DATA>();
      FBShareDatas = Unpacker.GetArray_ProtocolBase<DB_FBShare_DATA>();
      // The shop flag is read last, as a single nested record, matching the last write in
      // PackMembers.
      ShopFlag = Unpacker.GetProtocolBase<DB_SHOP_FLAG>();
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

      // Each array is turned into text by ArrayToString and followed by a comma, in the same order
      // DefaultParse reads them back.
      Temp = Temp + ProtocolBase.ArrayToString( HeroDats ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( EventBookDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( LogEquips ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( LogHeros ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( HeroFeelings ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( TechDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( MapDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( ItemDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( ShopDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( AdvantureDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( Party ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( QuestDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( AchievementDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( uHeroPicIDs ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( FriendDatas ) + ",";
      // The byte is written in hex, and the battle data string is appended verbatim.
      Temp = Temp + bNotFinishedBattleType.ToString( "x" ) + ",";
      Temp = Temp + sNotFinishedBattle + ",";
      Temp = Temp + ProtocolBase.ArrayToString( AccChargeDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( ShoppingChargeDatas ) + ",";
      Temp = Temp + ProtocolBase.ArrayToString( FBShareDatas ) + ",";
      // The single shop-flag record is wrapped in braces, the same way nested records are written
      // elsewhere.
      Temp = Temp + "{" + ShopFlag.ToString() +"},";
      return Temp;
    }

    public override bool DefaultParse( ref string p )
    {
      // An empty input returns true and leaves all 21 fields untouched.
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
      if( !ProtocolBase.ParseArray<DB_HERO_DATA>( ref p,
        out HeroDats ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_EVENTBOOK_DATA>( ref p,
        out EventBookDatas ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_LOG_EQUIP>( ref p,
        out LogEquips ) )
      {
        return false;
      }


      if( !ProtocolBase.ParseArray<DB_LOG_HERO>( ref p,
        out LogHeros ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_HERO_FEELING>( ref p,
        out HeroFeelings ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_TECH_DATA>( ref p,
        out TechDatas ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_MAP_DATA>( ref p,
        out MapDatas ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_ITEM_DATA>( ref p,
        out ItemDatas ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_SHOP_DATA>( ref p,
        out ShopDatas ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_ADVANTURE_DATA>( ref p,
        out AdvantureDatas ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_PARTY>( ref p,
        out Party ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_QUEST_DATA>( ref p,
        out QuestDatas ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_ACHIEVEMENT_DATA>( ref p,
        out AchievementDatas ) )
      {
        return false;
      }

      // The element type is inferred from the uint[] field, so this call resolves to the
      // plain-value overload.
      if( !ProtocolBase.ParseArray( ref p,
        out uHeroPicIDs ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<CLIENT_FRIEND_DATA>( ref p,
        out FriendDatas ) )
      {
        return false;
      }

      // The byte and string are read here, after the friend array, matching their position in
      // DefaultToString.
      if( !ProtocolBase.ParseByte( ref p, ref bNotFinishedBattleType ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseString( ref p, ref sNotFinishedBattle ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_ACC_CHARGE_DATA>( ref p,
        out AccChargeDatas ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_SHOPPING_CHARGE_DATA>( ref p,
        out ShoppingChargeDatas ) )
      {
        return false;
      }

      if( !ProtocolBase.ParseArray<DB_FBShare_DATA>( ref p,
        out FBShareDatas ) )
      {
        return false;
      }

      // The last field. The method returns true only after all 21 fields have parsed.
      if(!ProtocolBase.ParseProtocol<DB_SHOP_FLAG>( ref p,
        out ShopFlag ))
      {
        return false;
      }

      return true;
    }
  }
}
