/*
 * Holds a paid point balance and a free point balance, together with spent and lifetime-earned
 * counters for each. All six are serialized as int32 values in a fixed order, in both binary and
 * hex-text form. CostPoint deducts a cost from paid points first, moves any shortfall onto free
 * points and adds what was taken to the spent counters. The lifetime totals are never changed by
 * this class.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
  //返回store数值
  public class M2C_PointsData : ProtocolBase
  {
    public int nPoints = 0;     //点数
    public int nFreePoints = 0; //免费点数
    public int nPointsSpend = 0; //累计付费使用点数
    public int nFreePointsSpend = 0; //免费使用点
    public int nTotalPoints = 0; //累计获得付费点数
    public int nTotalFreePoints = 0; //累计获得免费点数

    public M2C_PointsData()
    {
      ID = ProtocolID.M2C_PointsData;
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
      // Six int32 values, 24 bytes after the base fields, in the same order that UnpackMembers and
      // DefaultParse use.
      packer.Pack_int32( nPoints );
      packer.Pack_int32( nFreePoints );
      packer.Pack_int32( nPointsSpend );
      packer.Pack_int32( nFreePointsSpend );
      packer.Pack_int32( nTotalPoints );
      packer.Pack_int32( nTotalFreePoints );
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
      nPoints = Unpacker.Get_int32();
      nFreePoints = Unpacker.Get_int32();
      nPointsSpend = Unpacker.Get_int32();
      nFreePointsSpend = Unpacker.Get_int32();
      nTotalPoints = Unpacker.Get_int32();
      nTotalFreePoints = Unpacker.Get_int32();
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

      // The values are written in hex; for example, 255 points becomes "ff".
      Temp = Temp + nPoints.ToString( "x" ) + ",";
      Temp = Temp + nFreePoints.ToString( "x" ) + ",";
      Temp = Temp + nPointsSpend.ToString( "x" ) + ",";
      Temp = Temp + nFreePointsSpend.ToString( "x" ) + ",";
      Temp = Temp + nTotalPoints.ToString( "x" ) + ",";
      Temp = Temp + nTotalFreePoints.ToString( "x" ) + ",";
      return Temp;
    }

    public override bool DefaultParse( ref string p )
    {
      // An empty input is accepted, and every balance keeps its current value.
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
      if( !ProtocolBase.ParseInt( ref p, ref nPoints ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseInt( ref p, ref nFreePoints ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseInt( ref p, ref nPointsSpend ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseInt( ref p, ref nFreePointsSpend ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseInt( ref p, ref nTotalPoints ) )
      {
        return false;
      }
      if( !ProtocolBase.ParseInt( ref p, ref nTotalFreePoints ) )
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns false if the combined balance cannot cover the cost. Otherwise it deducts the cost,
    /// reports the paid and free split through the out parameters and adds that split to the spent
    /// counters.
    /// </summary>
    public bool CostPoint( int nNeedCostPoint, out int nCostPoints, out int nCostFreePoints )
    {
      nCostPoints = 0;
      nCostFreePoints = 0;
      // Both outs are already zero, so a refusal changes no balances and reports nothing spent.
      if( (nPoints + nFreePoints) < nNeedCostPoint )
      {
        return false;
      }

      // Paid points are used first only while the paid balance is positive.
      if( nPoints > 0 )
      {
        nPoints -= nNeedCostPoint;
        nCostPoints = nNeedCostPoint;
        // The shortfall moves to free points. For example, 3 paid, 10 free and a cost of 5 leave
        // nPoints at -2, so nCostPoints is 5-2=3 and nCostFreePoints is 2; paid becomes 0 and free
        // becomes 8.
        if( nPoints < 0 )
        {
          nCostPoints += nPoints;
          nCostFreePoints = -nPoints;
          nPoints = 0;
          nFreePoints -= nCostFreePoints;
        }
      }
      else
      {
        // With no positive paid balance, the whole cost is taken from free points.
        nCostFreePoints = nNeedCostPoint;
        nFreePoints -= nCostFreePoints;
      }
      // Only the spent counters are updated. nTotalPoints and nTotalFreePoints are left unchanged.
      nPointsSpend += nCostPoints;
      nFreePointsSpend += nCostFreePoints;

      return true;
    }

    public bool CostPoint( int nNeedCostPoint )
    {
      int nTmp1, nTmp2;
      // Same deduction as the full overload, with the paid and free split discarded.
      return CostPoint( nNeedCostPoint, out nTmp1, out nTmp2 );
    }
  }
}
