/*
 * Carries one page of a hero rank table as a message. PackMembers and UnpackMembers write and read
 * the base class's members and then EndPointID, HeroDBData, nPage and nMaxPage as binary.
 * DefaultToString and DefaultParse do the same for a comma-separated text form. Fields are
 * recovered purely by position, so a new field must go at the same place in all four methods.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient { namespace GameServer {
	/*
       nPage int32 요청하려는 등수 페이지
2. 목록항목 A2M_LoadLevelRankTable
      EndPointID uint64 해당 패킷을 전달하려는 클라이언트에 대한 인증. 
                      Migration-Server에서 채우세요. 
       HeroDBData DB_HERO_RANK_DATA[] 순위표 정보
       nPage int32 1등부터 nPage*10등 까지의 순위표 정보
       nMaxPage int32 서버에서 취급하는 순위표의 최대 페이지 수
*/
	public class A2M_LoadLevelRankTable : ProtocolToClient
	{	
		// 해당 패킷을 전달하려는 클라이언트에 대한 인증. M2C패킷에서 유니크
		public UInt64 EndPointID;
		public DB_HERO_RANK_DATA[] HeroDBData;
		public int nPage;
		public int nMaxPage;
		
		public A2M_LoadLevelRankTable (): base () {
			ID = ProtocolID.A2M_LoadLevelRankTable;
		}
				
		/// <summary>
		/// When packID is true, a 32-bit message ID comes before the members. The buffer must then
		/// be read with DefaultUnpack(data, true), or every later field would be read from the
		/// wrong offset.
		/// </summary>
		public override void DefaultPack(bool packID)
		{
			var pk = new BinaryPacker ();
			if(packID) 
			{
				pk.PackU32((UInt32)ID);	
			}
			PackMembers(ref pk);
			Data = pk.GetBuffer ();
		}	
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_uint64(EndPointID);
			packer.PackArray(HeroDBData);
			packer.Pack_int32(nPage);
			packer.Pack_int32(nMaxPage);
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var up = new BinaryUnpacker (UnpackData);
			
			if (unpackID)
			{
				ID = (ProtocolID)up.GetU32 ();	
			}
			UnpackMembers (ref up);
			// Keeps the unpacker's position after the last field, which marks where this message
			// ends inside UnpackData.
			UnpackedIndex = up.Index;
		}
		
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			EndPointID = Unpacker.Get_uint64();
			HeroDBData = Unpacker.GetArray_ProtocolBase<DB_HERO_RANK_DATA>();
			nPage = Unpacker.Get_int32();
			nMaxPage = Unpacker.Get_int32();
		}
		
		public override string DefaultToString ()
		{
			string sTag = base.DefaultToString();
			// The base text is wrapped in braces so DefaultParse can skip it by looking for the
			// first "},". An empty base still gives "{},", so the layout stays the same. Numbers
			// are written in hex: nPage 10 appends "a,".
			if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
			else sTag = "{},";
			
			sTag += EndPointID.ToString("x") + ",";
			sTag += ArrayToString(HeroDBData) + ",";
			sTag += nPage.ToString("x") + ",";
			sTag += nMaxPage.ToString("x") + ",";
			
			return sTag;
		}
		
		public override bool DefaultParse (ref string p)
		{
			// Empty input counts as success and leaves every field with its current value.
			if(p == string.Empty) return true;
			
			if (p[0] == '{')
			{
				p = p.Substring(1);		
				if(!base.DefaultParse(ref p)) return false;
				
				int endindex = p.IndexOf("},");
				if (endindex >= 0)
					p = p.Substring(endindex + 2);
			}

			if (!ParseULong (ref p, ref EndPointID))
				return false;
			if (!ParseArray<DB_HERO_RANK_DATA> (ref p, out HeroDBData))
				return false;
			if (!ParseInt (ref p, ref nPage))
				return false;
			if (!ParseInt (ref p, ref nMaxPage))
				return false;
			
			return true;
		}
	}
} }
