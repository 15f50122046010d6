/*
 * Defines nine message classes. Their payloads are an event record; two string arrays; a token
 * array with a nested points record, a flag and two counters; a signature array; a product string;
 * that string with a trade number and a result flag; a signed 64-bit login id; a points record
 * alone; and a single byte. Every class follows one pattern. DefaultPack optionally writes a
 * 32-bit ID, then PackMembers writes the base members and then the class's own fields.
 * DefaultUnpack mirrors this and records where reading stopped. DefaultToString builds a
 * comma-separated text form that DefaultParse consumes from the front of a string passed by
 * reference. Both forms are read back purely by position, so each writing method must list fields
 * in exactly the order its reading counterpart expects.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient
{
	namespace GameServer
	{
		/// <summary>
		/// Wraps a single DB_EVENTBOOK_DATA record with no other fields of its own.
		/// </summary>
		public class M2A_SaveEvent : ProtocolBase
		{
			public DB_EVENTBOOK_DATA EventData;

            public M2A_SaveEvent()
                : base()
			{
				ID = ProtocolID.M2A_SaveEvent;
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
				// The nested record is packed with false as its second argument, and UnpackMembers
				// passes the same false to GetProtocolBase. Both sides must agree on that flag for
				// the bytes to line up.
				packer.PackProtocolBase (EventData, false);
			}
			
			public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
			{
				var up = new BinaryUnpacker (UnpackData);
				
				if (unpackID)
				{
					ID = (ProtocolID)up.GetU32 ();	
				}
				UnpackMembers (ref up);
				// UnpackedIndex ends up just past the nested record, because the record is the
				// last thing read.
				UnpackedIndex = up.Index;
			}
			
			public override void UnpackMembers(ref BinaryUnpacker Unpacker)
			{
				base.UnpackMembers(ref Unpacker);
				EventData = Unpacker.GetProtocolBase<DB_EVENTBOOK_DATA>(false);
			}

            public override string DefaultToString()
            {
				string sTag = base.DefaultToString();
				if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
				else sTag = "{},";
				
                // The nested record's own text goes inside a brace pair followed by a comma. The
                // whole record then sits in the string as one braced item after the base section.
                sTag += "{" + EventData.ToString() + "},";

				
				return sTag;
            }

            public override bool DefaultParse(ref string p)
            {
				// An empty string is treated as success and EventData is left as it was.
				if(p == string.Empty) return true;

				// If the text opens with the base section, the leading brace is removed and the
				// base parser reads its part. Then everything up to and including the first "},"
				// is dropped, so p starts at this class's first field. Text without a leading
				// brace is parsed from its first character as this class's fields.
				if (p[0] == '{') {
					p = p.Substring(1);		
					if (!base.DefaultParse(ref p)) 
						return false;
				
					int endindex = p.IndexOf ("},");
					if (endindex >= 0)
						p = p.Substring (endindex + 2);			
				}

				if (!ParseProtocol<DB_EVENTBOOK_DATA>(ref p, out EventData))
					return false;
				
				return true;
            }
        };
	}
}


namespace TELRELIN.Network.Protocols.GameClient
{
	namespace GameServer
	{
		/// <summary>
		/// Carries two string arrays. Both start as empty arrays rather than null, so a freshly
		/// built message already has a value for each field.
		/// </summary>
		public class M2A_InAppBilling : ProtocolToClient
		{
			public string[] pJson = new string[0];
			public string[] pSignature = new string[0];

		    public M2A_InAppBilling()
				: base()
			{
				ID = ProtocolID.M2A_InAppBilling;
			}

			public override void DefaultPack(bool packID)
			{
				var pk = new BinaryPacker();
				if (packID)
				{
					pk.PackU32((UInt32)ID);
				}
				PackMembers(ref pk);
				Data = pk.GetBuffer();
			}

			public override void PackMembers(ref BinaryPacker packer)
			{
				base.PackMembers(ref packer);
				// pJson is written before pSignature. UnpackMembers, DefaultToString and
				// DefaultParse all keep that order, so swapping one side would put each array into
				// the other's field.
				packer.PackArray(pJson);
				packer.PackArray(pSignature);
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
						// Reads the two arrays back in the same order PackMembers wrote them,
						// after the base members.
						pJson = Unpacker.GetArray_string();
						pSignature = Unpacker.GetArray_string();
			}

			public override string DefaultToString()
			{
				string sTag = base.DefaultToString();
				if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
				else sTag = "{},";
				
				// Each array's text comes from ArrayToString and is followed by a comma that
				// separates it from the next field.
				sTag += ArrayToString(pJson) + ",";
				sTag += ArrayToString(pSignature) + ",";

				return sTag;
			}

			public override bool DefaultParse(ref string p)
			{
				if(p == string.Empty) return true;

				if (p[0] == '{') {
					p = p.Substring(1);		
					if (!base.DefaultParse(ref p)) 
						return false;
				
					int endindex = p.IndexOf ("},");
					if (endindex >= 0)
						p = p.Substring (endindex + 2);			
				}

						// Each ParseArray call takes one array from the front of p and moves p
						// past it. Because the arrays are out arguments, they are always
						// reassigned when the call returns.
						if (!ParseArray(ref p, out pJson))
							return false;        
						if (!ParseArray(ref p, out pSignature))
							return false;
				
				
				return true;
			}
		} 

		/// <summary>
		/// Carries a token array, a nested points record, a success flag and two integer counters.
		/// pToken and pointsData start as empty instances rather than null.
		/// </summary>
		public class A2M_InAppBilling : ProtocolToClient
		{
			public string[] pToken = new string[0];
			public M2C_PointsData pointsData = new M2C_PointsData();
			public bool bSuccess;
			public int nAccPoints;
			public int nCurrentVIPPoints;

		    public A2M_InAppBilling()
				: base()
			{
				ID = ProtocolID.A2M_InAppBilling;
			}

			public override void DefaultPack(bool packID)
			{
				var pk = new BinaryPacker();
				if (packID)
				{
					pk.PackU32((UInt32)ID);
				}
				PackMembers(ref pk);
				Data = pk.GetBuffer();
			}

			public override void PackMembers(ref BinaryPacker packer)
			{
				base.PackMembers(ref packer);
				packer.PackArray(pToken);
				// The points record is packed with false as its second argument, matching the
				// false passed to GetProtocolBase when it is unpacked.
				packer.PackProtocolBase(pointsData, false);
				packer.Pack_boolean(bSuccess);
				packer.Pack_int32(nAccPoints);
				packer.Pack_int32(nCurrentVIPPoints);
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
						pToken = Unpacker.GetArray_string();
						pointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
						// The flag and counters are read after the nested record, in the same
						// order they were packed.
						bSuccess = Unpacker.Get_boolean();
						nAccPoints = Unpacker.Get_int32();
						nCurrentVIPPoints = Unpacker.Get_int32();
			}

			public override string DefaultToString()
			{
				string sTag = base.DefaultToString();
				if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
				else sTag = "{},";
				
				sTag += ArrayToString(pToken) + ",";
				sTag += "{" + pointsData.ToString() + "},";
				// The flag is written as "1" or "0" and the counters in hex. For example, bSuccess
				// true with nAccPoints 255 appends "1,ff,".
				sTag += ((bSuccess == true) ? "1":"0") + ",";
				sTag += nAccPoints.ToString("x") + ",";
				sTag += nCurrentVIPPoints.ToString("x") + ",";

				return sTag;
			}

			public override bool DefaultParse(ref string p)
			{
				if(p == string.Empty) return true;

				if (p[0] == '{') {
					p = p.Substring(1);		
					if (!base.DefaultParse(ref p)) 
						return false;
				
					int endindex = p.IndexOf ("},");
					if (endindex >= 0)
						p = p.Substring (endindex + 2);			
				}

						if (!ParseArray(ref p, out pToken))
							return false;        
						// pointsData is an out argument, so ParseProtocol always assigns it when
						// it returns. The instance created by the field initializer is replaced at
						// this point.
						if (!ParseProtocol<M2C_PointsData>(ref p, out pointsData))
							return false;        
						if (!ParseBool(ref p, ref bSuccess))
							return false;        
						if (!ParseInt(ref p, ref nAccPoints))
							return false;        
						if (!ParseInt(ref p, ref nCurrentVIPPoints))
							return false;
				
				
				return true;
			}
		}

	}
}

namespace TELRELIN.Network.Protocols.GameClient
{
	namespace GameServer
	{
		/// <summary>
		/// Carries only a signature string array, which starts empty rather than null.
		/// </summary>
		public class M2A_InAppPurchase : ProtocolToClient
		{
			public string[] pSignature = new string[0];

		    public M2A_InAppPurchase()
				: base()
			{
				ID = ProtocolID.M2A_InAppPurchase;
			}

			public override void DefaultPack(bool packID)
			{
				var pk = new BinaryPacker();
				if (packID)
				{
					pk.PackU32((UInt32)ID);
				}
				PackMembers(ref pk);
				Data = pk.GetBuffer();
			}

			public override void PackMembers(ref BinaryPacker packer)
			{
				base.PackMembers(ref packer);
				// The array follows the base members directly, with no count or flag of its own
				// written here.
				packer.PackArray(pSignature);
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
						pSignature = Unpacker.GetArray_string();
			}

			public override string DefaultToString()
			{
				string sTag = base.DefaultToString();
				if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
				else sTag = "{},";
				
				sTag += ArrayToString(pSignature) + ",";

				return sTag;
			}

			public override bool DefaultParse(ref string p)
			{
				if(p == string.Empty) return true;

				if (p[0] == '{') {
					p = p.Substring(1);		
					if (!base.DefaultParse(ref p)) 
						return false;
				
					int endindex = p.IndexOf ("},");
					if (endindex >= 0)
						p = p.Substring (endindex + 2);			
				}

						// After the optional base section, the whole remaining payload is one
						// array.
						if (!ParseArray(ref p, out pSignature))
							return false;
				
				
				return true;
			}
		}

		/// <summary>
		/// Carries a single product string, iabSku, which starts as the empty string.
		/// </summary>
		public class C2M_BSGameBilling : ProtocolBase
		{
			public string iabSku = string.Empty;

		    public C2M_BSGameBilling()
				: base()
			{
				ID = ProtocolID.C2M_BSGameBilling;
			}

			public override void DefaultPack(bool packID)
			{
				var pk = new BinaryPacker();
				if (packID)
				{
					pk.PackU32((UInt32)ID);
				}
				PackMembers(ref pk);
				Data = pk.GetBuffer();
			}

			public override void PackMembers(ref BinaryPacker packer)
			{
				base.PackMembers(ref packer);
				// The string is written right after the base members. UnpackMembers reads it back
				// with Get_string at the same position.
				packer.Pack_string (iabSku);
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
						iabSku = Unpacker.Get_string();
			}

			public override string DefaultToString()
			{
				string sTag = base.DefaultToString();
				if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
				else sTag = "{},";
				
				// The string is appended as-is, with no quoting or escaping. Its text sits
				// directly between the base section and the trailing comma.
				sTag += iabSku + ",";
				return sTag;
			}

			public override bool DefaultParse(ref string p)
			{
				if(p == string.Empty) return true;

				if (p[0] == '{') {
					p = p.Substring(1);		
					if (!base.DefaultParse(ref p)) 
						return false;
				
					int endindex = p.IndexOf ("},");
					if (endindex >= 0)
						p = p.Substring (endindex + 2);			
				}

						// ParseString reads the one string field from the current front of p.
						if (!ParseString(ref p, ref iabSku))
							return false;
				return true;
			}
		}

		/// <summary>
		/// Carries a product string, a trade number string and a result flag.
		/// </summary>
		public class M2C_BSGameBilling : ProtocolBase
		{
			public bool result;
			public string iabSku = string.Empty;
			public string out_trade_no = string.Empty;

		    public M2C_BSGameBilling()
				: base()
			{
				ID = ProtocolID.M2C_BSGameBilling;
			}

			public override void DefaultPack(bool packID)
			{
				var pk = new BinaryPacker();
				if (packID)
				{
					pk.PackU32((UInt32)ID);
				}
				PackMembers(ref pk);
				Data = pk.GetBuffer();
			}

			public override void PackMembers(ref BinaryPacker packer)
			{
				base.PackMembers(ref packer);
				// The packed order is iabSku, out_trade_no, result, not the declaration order,
				// which lists result first. UnpackMembers, DefaultToString and DefaultParse follow
				// the packed order, so that order is the one to keep.
				packer.Pack_string (iabSku);
				packer.Pack_string (out_trade_no);
				packer.Pack_boolean (result);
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
						iabSku = Unpacker.Get_string();
						out_trade_no = Unpacker.Get_string();
						result = Unpacker.Get_boolean();
			}

			public override string DefaultToString()
			{
				string sTag = base.DefaultToString();
				if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
				else sTag = "{},";
				
				sTag += iabSku + ",";
				sTag += out_trade_no + ",";
				// The result flag comes last as "1" or "0". For example, iabSku "a", out_trade_no
				// "b" and result false give "a,b,0," after the base section.
				sTag += ((result == true) ? "1":"0") + ",";

				return sTag;
			}

			public override bool DefaultParse(ref string p)
			{
				if(p == string.Empty) return true;

				if (p[0] == '{') {
					p = p.Substring(1);		
					if (!base.DefaultParse(ref p)) 
						return false;
				
					int endindex = p.IndexOf ("},");
					if (endindex >= 0)
						p = p.Substring (endindex + 2);			
				}

						if (!ParseString(ref p, ref iabSku))
							return false;        
						if (!ParseString(ref p, ref out_trade_no))
							return false;        
						// The flag is parsed last to match its position in the text.
						if (!ParseBool(ref p, ref result))
							return false;
				
				
				return true;
			}
		}

				/// <summary>
				/// Carries a single signed 64-bit login_id.
				/// </summary>
				public class C2M_BSGameCheckConnect : ProtocolBase
			{
				public long login_id;

				public C2M_BSGameCheckConnect()
					: base()
				{
					ID = ProtocolID.C2M_BSGameCheckConnect;
				}

				public override void DefaultPack(bool packID)
				{
					var pk = new BinaryPacker();
					if (packID)
					{
						pk.PackU32((UInt32)ID);
					}
					PackMembers(ref pk);
					Data = pk.GetBuffer();
				}

				public override void PackMembers(ref BinaryPacker packer)
				{
					base.PackMembers(ref packer);
					// Written as a 64-bit value and read back with Get_int64, so both sides use
					// the same width.
					packer.Pack_int64(login_id);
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
				}

				public override string DefaultToString()
				{
					string sTag = base.DefaultToString();
					if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
					else sTag = "{},";
					
					// The value is written in hex. 4096 becomes "1000,", and a negative value such
					// as -1 becomes "ffffffffffffffff," as its two's-complement bits.
					sTag += login_id.ToString("x") + ",";
					return sTag;
				}

				public override bool DefaultParse(ref string p)
				{
					if(p == string.Empty) return true;

					if (p[0] == '{') {
						p = p.Substring(1);		
						if (!base.DefaultParse(ref p)) 
							return false;
				
						int endindex = p.IndexOf ("},");
						if (endindex >= 0)
							p = p.Substring (endindex + 2);			
					}

							if (!ParseLong(ref p, ref login_id))
								return false;
					return true;
				}
			}

			/// <summary>
			/// Carries only a nested M2C_PointsData record, which starts as an empty instance.
			/// </summary>
			public class M2C_BSGameCheckConnect : ProtocolBase
			{
				public M2C_PointsData pointsData = new M2C_PointsData();

				public M2C_BSGameCheckConnect()
					: base()
				{
					ID = ProtocolID.M2C_BSGameCheckConnect;
				}

				public override void DefaultPack(bool packID)
				{
					var pk = new BinaryPacker();
					if (packID)
					{
						pk.PackU32((UInt32)ID);
					}
					PackMembers(ref pk);
					Data = pk.GetBuffer();
				}

				public override void PackMembers(ref BinaryPacker packer)
				{
					base.PackMembers(ref packer);
					// Packed with false as its second argument, matching the false given to
					// GetProtocolBase in UnpackMembers.
					packer.PackProtocolBase(pointsData, false);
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
							pointsData = Unpacker.GetProtocolBase<M2C_PointsData>(false);
				}

				public override string DefaultToString()
				{
					string sTag = base.DefaultToString();
					if(sTag != System.String.Empty) sTag = "{" + sTag + "},";
					else sTag = "{},";
					
					sTag += "{" + pointsData.ToString() + "},";
					return sTag;
				}

				public override bool DefaultParse(ref string p)
				{
					if(p == string.Empty) return true;

					if (p[0] == '{') {
						p = p.Substring(1);		
						if (!base.DefaultParse(ref p)) 
							return false;
				
						int endindex = p.IndexOf ("},");
						if (endindex >= 0)
							p = p.Substring (endindex + 2);			
					}

							// pointsData is an out argument, so it is always reassigned when
							// ParseProtocol returns.
							if (!ParseProtocol<M2C_PointsData>(ref p, out pointsData))
								return false;
					return true;
				}
			}

	}
}

namespace TELRELIN.Network.Protocols.GameClient {
	namespace GameServer {
		/// <summary>
		/// Carries one byte, cDrawCardType, that selects a card draw kind.
		/// </summary>
		public class C2M_GetDrawCardList : ProtocolBase {
			/// <summary>
			/// The named kinds are 1 to 4. cDrawCardType defaults to 0, which is none of them.
			/// Packing and parsing copy the byte without comparing it to these values.
			/// </summary>
			public enum DRAWCARDTYPE : byte {
				POINT = 1,
				MONEY = 2,
				LINK = 3,
				POINT2 = 4
			};

			public byte cDrawCardType;

            public C2M_GetDrawCardList()
                : base()
            {
                ID = ProtocolID.C2M_GetDrawCardList;
            }

            public override void DefaultPack(bool packID)
            {
                var pk = new BinaryPacker();
                if (packID)
                {
                    pk.PackU32((UInt32)ID);
                }
                PackMembers(ref pk);
                Data = pk.GetBuffer();
            }

            public override void PackMembers(ref BinaryPacker packer)
            {
                base.PackMembers(ref packer);
                // The byte follows the base members as a single byte on the wire.
                packer.Pack_byte(cDrawCardType);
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
                cDrawCardType = Unpacker.Get_byte();
            }

            public override string DefaultToString()
            {
                string sTag = base.DefaultToString();
                if (sTag != System.String.Empty) sTag = "{" + sTag + "},";
                else sTag = "{},";

                // Written in hex. MONEY (2) appends "2," and a value of 15 would append "f,".
                sTag += cDrawCardType.ToString("x") + ",";
                return sTag;
            }

            public override bool DefaultParse(ref string p)
            {
                if (p == string.Empty) return true;

                if (p[0] == '{')
                {
                    p = p.Substring(1);
                    if (!base.DefaultParse(ref p))
                        return false;

                    int endindex = p.IndexOf("},");
                    if (endindex >= 0)
                        p = p.Substring(endindex + 2);
                }

                if (!ParseByte(ref p, ref cDrawCardType))
                    return false;
                return true;
            }
		};
	} 
}
