/*
 * Defines four money rank table messages: a request holding a page number; a second request adding
 * a signed login id and an unsigned EndPointID; and two replies carrying an array of
 * DB_RANKING_MONEY rows plus the page and maximum page. Only one of the replies also carries
 * EndPointID, placed before the rows. Each class writes the base members first and then its own
 * fields, in one fixed order, both to a binary buffer and to a comma-separated text form with
 * numbers in hex. Each class reads them back in that same order. The classes share no state.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient
{
	namespace GameServer
	{
        /// <summary>
        /// Carries one page of money rank rows with the page number and the largest page. MoneyData
        /// has no initializer, so it stays null until it is assigned or unpacked.
        /// </summary>
        public class M2C_LoadMoneyRankTable : ProtocolBase
        {
            public DB_RANKING_MONEY[] MoneyData;
            public int nPage;
            public int nMaxPage;

            public M2C_LoadMoneyRankTable()
                : base()
			{
				ID = ProtocolID.M2C_LoadMoneyRankTable;
			}
			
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
				// The row array comes before the two page numbers. UnpackMembers and DefaultParse
				// read it back in that position.
				packer.PackArray(MoneyData);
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
				UnpackedIndex = up.Index;
			}
			
			public override void UnpackMembers(ref BinaryUnpacker Unpacker)
			{
				base.UnpackMembers(ref Unpacker);
				MoneyData = Unpacker.GetArray_ProtocolBase<DB_RANKING_MONEY>();
				nPage = Unpacker.Get_int32();
				nMaxPage = Unpacker.Get_int32();
			}

            public override string DefaultToString()
            {
                string sTag = base.DefaultToString();
				if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
				else sTag = "{},";
				
                sTag += ArrayToString(MoneyData) + ",";
				// For example, nPage 3 and nMaxPage 20 append "3,14," after the array text.
				sTag += nPage.ToString("x") + ",";
				sTag += nMaxPage.ToString("x") + ",";


                return sTag;
            }

            public override bool DefaultParse(ref string p)
            {
				if(p == string.Empty) return true;

				if (p[0] == '{') {
					p = p.Substring (1);		
					if (!base.DefaultParse (ref p)) 
						return false;
				
					int endindex = p.IndexOf ("},");
					if (endindex >= 0)
						p = p.Substring (endindex + 2);			
				}
				
				if (!ParseArray (ref p, out MoneyData))//배열 파스
					return false;
				if (!ParseInt (ref p, ref nPage))
					return false;
				if (!ParseInt (ref p, ref nMaxPage))
					return false;
				
				return true;
            }
        };

        /// <summary>
        /// Carries only the requested page number.
        /// </summary>
        public class C2M_LoadMoneyRankTable : ProtocolBase
		{
			public int nPage;
			
			public C2M_LoadMoneyRankTable () : base ()
			{
				ID = ProtocolID.C2M_LoadMoneyRankTable;
			}
			
			public override void DefaultPack (bool packID)
			{
				var pk = new BinaryPacker();
				
				if (packID) {
					pk.PackU32 ((UInt32)ID);	
				}
				
				PackMembers (ref pk);
				Data = pk.GetBuffer ();
			}	
			
			public override void PackMembers (ref BinaryPacker packer)
			{
				base.PackMembers (ref packer);
				packer.Pack_int32 (nPage);
			}
			
			public override void DefaultUnpack (byte[] UnpackData, bool unpackID)
			{
				var up = new BinaryUnpacker (UnpackData);
			
				if (unpackID) {
					ID = (ProtocolID)up.GetU32 ();	
				}
			
				UnpackMembers (ref up);
				UnpackedIndex = up.Index;
			}

			public override void UnpackMembers (ref BinaryUnpacker Unpacker)
			{
				base.UnpackMembers (ref Unpacker);
				nPage = Unpacker.Get_int32 ();
                    
			}
			
			public override string DefaultToString ()
			{
				string sTag = base.DefaultToString ();
				if (sTag != System.String.Empty)
					sTag = "{" + sTag + "},";
				else
					sTag = "{},";

				// The page is written in hex, so nPage 12 appends "c,".
				sTag += nPage.ToString ("x") + ",";

				
				return sTag;
			}
			
			public override bool DefaultParse (ref string p)
			{
				if(p == string.Empty) return true;
				
				if (p [0] == '{') {
					p = p.Substring (1);		
					if (!base.DefaultParse (ref p))
						return false;
				
					int endindex = p.IndexOf ("},");
					if (endindex >= 0)
						p = p.Substring (endindex + 2);			
				}

				if (!ParseInt (ref p, ref nPage))
					return false;
				
				return true;
			}
		}

		/// <summary>
		/// Carries the login id, an EndPointID and the requested page, in that order in both forms.
		/// </summary>
		public class M2A_LoadMoneyRankTable : ProtocolBase
		{
			public long login_id;
			public System.UInt64 EndPointID;
			public int nPage;

			public M2A_LoadMoneyRankTable()
				: base()
			{

				ID = ProtocolID.M2A_LoadMoneyRankTable;
			}

			public override void DefaultPack(bool packID)
			{
				var pk = new BinaryPacker();
				if (packID)
				{
					pk.PackU32((System.UInt32)ID);
				}
				PackMembers(ref pk);
				Data = pk.GetBuffer();
			}

			public override void PackMembers(ref BinaryPacker packer)
			{
				base.PackMembers(ref packer);
				// The order login_id, EndPointID, nPage must match UnpackMembers. Reading the
				// 64-bit fields in the opposite order would swap their values without any error.
				packer.Pack_int64(login_id);
				packer.Pack_uint64(EndPointID);
				packer.Pack_int32(nPage);
			}

			public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
			{
				var up = new BinaryUnpacker(UnpackData);

				if (unpackID)
				{
					ID = (ProtocolID)up.GetU32();
				}
				UnpackMembers(ref up);
				UnpackedIndex = up.Index;
			}

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
                base.UnpackMembers(ref Unpacker);
				login_id = Unpacker.Get_int64();
				EndPointID = Unpacker.Get_uint64();
				nPage = Unpacker.Get_int32();

            }

            public override string DefaultToString()
            {
				string sTag = base.DefaultToString();
				if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
				else sTag = "{},";
				
				// login_id is written as signed hex and EndPointID as unsigned hex. DefaultParse
				// reads them with ParseLong and ParseULong respectively, so the two types must
				// stay paired with their fields.
				sTag += login_id.ToString("x") + ",";
				sTag += EndPointID.ToString("x") + ",";
				sTag += nPage.ToString("x") + ",";
				
				
				return sTag;
            }

            public override bool DefaultParse(ref string p)
            {
				if(p == string.Empty) return true;

				if (p[0] == '{') {
					p = p.Substring(1);		
					if (!base.DefaultParse(ref p)) 
						return false;
				
					int endindex = p.IndexOf("},");
					if (endindex >= 0)
						p = p.Substring(endindex + 2);
				}
				

				if (!ParseLong(ref p, ref login_id))
					return false;
				if (!ParseULong(ref p, ref EndPointID))
					return false;
				if (!ParseInt(ref p, ref nPage))
					return false;
				
				return true;
            }
		};

		/// <summary>
		/// Carries EndPointID followed by the money rank rows and paging values. It is the
		/// M2C_LoadMoneyRankTable layout with EndPointID placed first.
		/// </summary>
		public class A2M_LoadMoneyRankTable : ProtocolToClient
		{
			public System.UInt64 EndPointID;
			public DB_RANKING_MONEY[] MoneyData;
			public int nPage;
			public int nMaxPage;

			public A2M_LoadMoneyRankTable()
				: base()
			{
				ID = ProtocolID.A2M_LoadMoneyRankTable;
			}

			public override void DefaultPack(bool packID)
			{
				var pk = new BinaryPacker();
				if (packID)
				{
					pk.PackU32((System.UInt32)ID);
				}
				PackMembers(ref pk);
				Data = pk.GetBuffer();
			}

			public override void PackMembers(ref BinaryPacker packer)
			{
				base.PackMembers(ref packer);
				// EndPointID is packed before the array. The byte layout therefore differs from
				// M2C_LoadMoneyRankTable even though the remaining fields match.
				packer.Pack_uint64(EndPointID);
				packer.PackArray(MoneyData);
				packer.Pack_int32(nPage);
				packer.Pack_int32(nMaxPage);
			}

			public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
			{
				var up = new BinaryUnpacker(UnpackData);

				if (unpackID)
				{
					ID = (ProtocolID)up.GetU32();
				}
				UnpackMembers(ref up);
				UnpackedIndex = up.Index;
			}

            public override void UnpackMembers(ref BinaryUnpacker Unpacker)
            {
                base.UnpackMembers(ref Unpacker);
				// Mirrors PackMembers exactly: EndPointID, rows, page, maximum page.
				EndPointID = Unpacker.Get_uint64();
				MoneyData = Unpacker.GetArray_ProtocolBase<DB_RANKING_MONEY>();
				nPage = Unpacker.Get_int32();
				nMaxPage = Unpacker.Get_int32();

            }
			
			public override string DefaultToString ()
			{
				string sTag = base.DefaultToString();
				if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
				else sTag = "{},";
				
				sTag += EndPointID.ToString("x") + ",";
				sTag += ArrayToString(MoneyData) + ",";
				sTag += nPage.ToString("x") + ",";
				sTag += nMaxPage.ToString("x") + ",";
				
				
				return sTag;
			}
			
			public override bool DefaultParse (ref string p)
			{
				if(p == string.Empty) return true;
				
				if (p[0] == '{') {
					p = p.Substring(1);		
					if (!base.DefaultParse(ref p)) 
						return false;
				
					int endindex = p.IndexOf("},");
					if (endindex >= 0)
						p = p.Substring(endindex + 2);			
				}
				

				if (!ParseULong(ref p, ref EndPointID))
					return false;
				// The element type is named explicitly here, and the parsed array replaces
				// MoneyData through the out argument.
				if (!ParseArray<DB_RANKING_MONEY> (ref p, out MoneyData))
					return false;
				if (!ParseInt (ref p, ref nPage))
					return false;
				if (!ParseInt (ref p, ref nMaxPage))
					return false;
				
				return true;
			}
		}
	}
}
