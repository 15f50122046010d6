/*
 * Carries a result code, two nested records (DB_HITWALL_DATA and M2C_PointsData) and a skill count
 * between binary and text forms. The wire order is cResult, aHitWalldata, pointData, then
 * skillnum. Every method follows that order, even though skillnum is declared second.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	/// <summary>
	/// M2C协议定义: M2C_HitWallBuySkillPoint，类型(按位或):
	///   RESULT: SUCCESS=0,NOPOINT=1,NOBUY=2,ERROR=3,NOOPEN=4,
	/// </summary>
	public class M2C_HitWallBuySkillPoint: ProtocolBase
	{
		/// <summary>
		/// RESULT is int-based while cResult is a byte, so converting a code in either direction
		/// needs an explicit cast.
		/// </summary>
		public enum RESULT { SUCCESS = 0, NOPOINT = 1, NOBUY = 2, ERROR = 3, NOOPEN = 4, };
		public byte cResult;
		public int skillnum;
		public DB_HITWALL_DATA aHitWalldata = new DB_HITWALL_DATA();
		public M2C_PointsData pointData = new M2C_PointsData();		

		public M2C_HitWallBuySkillPoint()
		{
			ID = ProtocolID.M2C_HitWallBuySkillPoint;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if( packID )
			{
				packer.PackU32((uint)ID);
			}
			PackMembers( ref packer );
			Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_byte(cResult);
			// Both nested records are packed with false as the flag, and UnpackMembers passes the
			// same false to GetProtocolBase. The two sides must match.
			packer.PackProtocolBase(aHitWalldata, false);
			packer.PackProtocolBase(pointData, false);
			// skillnum goes last, after both nested records. Moving it here without moving the
			// matching read in UnpackMembers would misalign every field after cResult.
			packer.Pack_int32(skillnum);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if( unpackID )
			{
				ID = (ProtocolID)unpacker.GetU32();
			}
			UnpackMembers( ref unpacker );
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cResult =	Unpacker.Get_byte();
			aHitWalldata =	Unpacker.GetProtocolBase<DB_HITWALL_DATA>(false);
			pointData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
			skillnum =	Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string str = base.DefaultToString();
			if( str != string.Empty )
			{
				str = "{" + str + "},";
			}
			else
			{
				str = "{},";
			}

			str += cResult.ToString("x") + ",";
			str += "{" + aHitWalldata.ToString() + "}" + ",";
			str += "{" + pointData.ToString() + "}" + ",";
			str += skillnum.ToString("x") + ",";
			return str;
		}

		public override bool DefaultParse(ref string p)
		{
			if( p == string.Empty ) 
				return true;
			
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if( !base.DefaultParse(ref p) ) 
					return false;
				int i = p.IndexOf("},");
				if( i >= 0 ) p = p.Substring(i+2);
			}
			
			if( !ParseByte(ref p, ref cResult) ) 
				return false;
			// Each nested record is passed as out, so ParseProtocol reassigns the field whenever
			// it returns, including on failure.
			if( !ParseProtocol(ref p, out aHitWalldata) ) 
				return false;
			if( !ParseProtocol(ref p, out pointData) ) 
				return false;
			if( !ParseInt(ref p, ref skillnum) ) 
				return false;
				
			return true;
		}
	}

}
