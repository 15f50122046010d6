/*
 * Defines the boss-fight and peach-tree messages as ProtocolBase subclasses, each with a binary
 * encoding and a parallel text encoding. DefaultPack creates a BinaryPacker, writes the ProtocolID
 * as a 32-bit prefix when asked, lets PackMembers append the base fields and then the subclass
 * fields, and stores the bytes in Data. DefaultUnpack reverses this with a BinaryUnpacker and
 * records in UnpackedIndex how far it read. DefaultToString and DefaultParse write and read the
 * same fields as comma-separated text, with nested records in braces. Neither format carries field
 * names, so within a class the field order in PackMembers, UnpackMembers, DefaultToString and
 * DefaultParse must stay identical. Nested records are packed and unpacked with the same false
 * flag on both sides.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	using System;
	using TELRELIN.Network;


	/// <summary>
	/// Carries one boss-fight schedule record after the base fields.
	/// </summary>
	public class A2M_RefreshBossFightSet : ProtocolBase
	{
		/// <summary>
		/// Initialised so that packing or printing works before any unpack. UnpackMembers and
		/// DefaultParse replace this instance rather than filling it in.
		/// </summary>
		public DB_BOSSFIGHTSCHEDULE_DATA		aBossFightData	= new DB_BOSSFIGHTSCHEDULE_DATA();


		public A2M_RefreshBossFightSet()
		{
			// Each constructor sets the ProtocolID that DefaultPack writes as the prefix when
			// packID is true.
			ID = ProtocolID.A2M_RefreshBossFightSet;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			// The ID prefix is optional. DefaultUnpack must be called with unpackID equal to the
			// packID used here; otherwise the 32-bit ID is read as a field, or the first field is
			// read as the ID.
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}

			// The base fields are written before this class's fields, so the same order holds in
			// the buffer and in UnpackMembers.
			this.PackMembers(ref packer);

			// Data holds only what this call packed, because every call starts from a fresh
			// packer.
			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// The base fields come first, and the base unpack reads them first as well; swapping
			// these two lines would shift every later field.
			base.PackMembers(ref packer);
			packer.PackProtocolBase( aBossFightData , false );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			// The unpacker starts at the beginning of UnpackData, so the buffer must begin either
			// with the ID or with the base fields.
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			// Records where reading stopped, so a caller can find where this message's bytes end
			// inside a larger buffer.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			aBossFightData = Unpacker.GetProtocolBase<DB_BOSSFIGHTSCHEDULE_DATA>( false );
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			// A non-empty base string is wrapped as "{base},", and an empty one still gives "{},".
			// The text therefore always opens with a brace group that DefaultParse can strip.
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			// The nested record is wrapped in braces so that ParseProtocol in DefaultParse reads
			// it back as one group.
			strRet += "{" + aBossFightData.ToString() + "},";;
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			// An empty string counts as a successful parse and leaves every field at its current
			// value.
			if (p == string.Empty)
				return true;

			// The base group is optional on input. Text that does not start with '{' goes straight
			// to the subclass fields.
			if (p[0] == '{')
			{
				p = p.Substring(1);

				// A base parse failure aborts the whole parse before any subclass field is
				// touched.
				if (!base.DefaultParse(ref p))
					return false;

				// Whatever the base parse leaves, the cursor moves past the first "}," found. For
				// example, if p is "},{…}," here, then p0 is 0 and p becomes "{…},". If no "},"
				// exists, p is left unchanged.
				int p0 = p.IndexOf("},");
				if (p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}

			// The field is an out argument, so it is replaced by whatever ParseProtocol assigns,
			// even when the parse fails and false is returned.
			if ( !ProtocolBase.ParseProtocol<DB_BOSSFIGHTSCHEDULE_DATA>( ref p, out  this.aBossFightData ) ) return false;
			return true;
		}
	}

	//客户端发请求服务器BOSSFIGHT资料
	public class C2M_GetBossFightData : ProtocolBase
	{
		/// <summary>
		/// A request with no fields of its own. Its packed form is the optional ID followed by
		/// whatever base.PackMembers writes.
		/// </summary>
		public C2M_GetBossFightData()
		{
			ID = ProtocolID.C2M_GetBossFightData;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}

			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			// With no subclass fields, the text form is only the base group, for example "{},".
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if (p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}
			// Nothing follows the base group, so any text after the first "}," stays in p for the
			// caller.
			return true;
		}
	}

	//服务器返回bossfight资料
	public class M2C_GetBossFightData : ProtocolBase
	{
		/// <summary>
		/// These codes travel in the byte field cResult, so they must stay within 0 to 255 and are
		/// compared after a cast.
		/// </summary>
		public enum RESULT
		{
			SUCCESS		= 0,
			ERROR		= 1,
			NODATA		= 2,
			CLEAR_TIME	= 3,
			CLOSE		= 4,
		}

		/// <summary>
		/// iMyRank, iGuildRank and iActID are plain 32-bit ints on the wire, written in hex in text
		/// form.
		/// </summary>
		public int				iMyRank				= 0;
		public int				iGuildRank			= 0;
		public int				iActID				= 0;
		public long				lEndTime			= 0;	// 結束時間		
		/// <summary>
		/// Defaults to 0, which matches RESULT.SUCCESS when the field is left unset.
		/// </summary>
		public byte				cResult				= 0;

		public DB_BOSSFIGHT_DATA	aBossFightData	= new DB_BOSSFIGHT_DATA();
		/// <summary>
		/// The arrays default to zero-length rather than null. The packing and text methods then
		/// have an array to walk before the first unpack, which replaces them.
		/// </summary>
		public DB_BOSSFIGHT_DATA[]	aGuildSupportData	= new DB_BOSSFIGHT_DATA[0];
		public DB_BOSSFIGHTSCHEDULE_DATA	aBossScheduleData	= new DB_BOSSFIGHTSCHEDULE_DATA();
		public DB_BOSSFIGHT_DATA[]	FriendBossData		= new DB_BOSSFIGHT_DATA[0];

		/// <summary>
		/// The champion ranking record is packed between iGuildRank and iActID, not where it is
		/// declared.
		/// </summary>
		public RANKING_DATA cChampionData					= new RANKING_DATA();
		/// <summary>
		/// Written raw into the text form, with no braces or quoting, and read back by ParseString.
		/// </summary>
		public string		cChampionTalk					= string.Empty;

		public M2C_GetBossFightData()
		{
			ID = ProtocolID.M2C_GetBossFightData;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}

			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			// The wire order differs from the declaration order. The four records and arrays come
			// first, then the two ranks, the champion record, the act ID, the talk text, the end
			// time, and last the result byte. Moving any line shifts every field after it.
			packer.PackProtocolBase( aBossFightData , false );
			packer.PackArray( aGuildSupportData );
			packer.PackProtocolBase( aBossScheduleData , false );
			packer.PackArray( FriendBossData );
			packer.Pack_int32( iMyRank );
			packer.Pack_int32( iGuildRank );
			packer.PackProtocolBase( cChampionData , false);
			packer.Pack_int32( iActID );
			packer.Pack_string( cChampionTalk );
			packer.Pack_int64( lEndTime );
			packer.Pack_byte( cResult);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Must mirror PackMembers line for line, since each Get call consumes the bytes of the
			// next packed field.
			aBossFightData		= Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>( false );
			aGuildSupportData	= Unpacker.GetArray_ProtocolBase<DB_BOSSFIGHT_DATA>();
			aBossScheduleData	= Unpacker.GetProtocolBase<DB_BOSSFIGHTSCHEDULE_DATA>( false );
			FriendBossData = Unpacker.GetArray_ProtocolBase<DB_BOSSFIGHT_DATA>();
			iMyRank		= Unpacker.Get_int32();
			iGuildRank	= Unpacker.Get_int32();
			cChampionData = Unpacker.GetProtocolBase<RANKING_DATA>( false );
			iActID		= Unpacker.Get_int32();
			cChampionTalk = Unpacker.Get_string();
			lEndTime	= Unpacker.Get_int64();
			// The result byte is read last, so a reader must decode all the data fields before it
			// can see the result code.
			cResult		= Unpacker.Get_byte();

		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			// Nested records are wrapped in braces, while arrays use ArrayToString's own format.
			// These match ParseProtocol and ParseArray in DefaultParse.
			strRet += "{" + aBossFightData.ToString() + "},";
			strRet += ArrayToString( aGuildSupportData) + ",";
			strRet += "{" + aBossScheduleData.ToString() + "},";
			strRet += ArrayToString( FriendBossData) + ",";
			// Hex formatting: iMyRank 26 gives "1a,", and -1 gives "ffffffff,".
			strRet += iMyRank.ToString("x") + ",";
			strRet += iGuildRank.ToString("x") + ",";
			strRet += "{" + cChampionData.ToString() + "},";
			strRet += iActID.ToString("x") + ",";
			strRet += cChampionTalk + ",";
			strRet += lEndTime.ToString("x") + ",";
			// A result of CLOSE (4) is written as "4,".
			strRet += cResult.ToString("x") + ",";

			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if (p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}
			// Fields are parsed in the DefaultToString order. The first failure returns false, so
			// earlier fields are already overwritten while later ones keep their previous values.
			if ( !ProtocolBase.ParseProtocol<DB_BOSSFIGHT_DATA>( ref p, out  this.aBossFightData ) ) return false;
			if (!ProtocolBase.ParseArray<DB_BOSSFIGHT_DATA>(ref p, out this.aGuildSupportData)) return false;
			if ( !ProtocolBase.ParseProtocol<DB_BOSSFIGHTSCHEDULE_DATA>( ref p, out  this.aBossScheduleData ) ) return false;
			if ( !ProtocolBase.ParseArray<DB_BOSSFIGHT_DATA>( ref p, out  this.FriendBossData ) ) return false;
			if ( !ProtocolBase.ParseInt( ref p, ref  this.iMyRank ) ) return false;
			if ( !ProtocolBase.ParseInt( ref p, ref  this.iGuildRank ) ) return false;

			if ( !ProtocolBase.ParseProtocol<RANKING_DATA>( ref p, out  this.cChampionData ) ) return false;
			if ( !ProtocolBase.ParseInt( ref p, ref  this.iActID ) ) return false;
			if ( !ProtocolBase.ParseString( ref p, ref  this.cChampionTalk ) ) return false;
			if ( !ProtocolBase.ParseLong( ref p, ref  this.lEndTime ) ) return false;
			if ( !ProtocolBase.ParseByte( ref p, ref  this.cResult ) ) return false;

			return true;
		}
	}

	/// <summary>
	/// Bundles the setup data for a boss battle. It is sent on its own and also nested as pBattle
	/// inside M2C_BossCreateBattle, where it is packed with the false flag.
	/// </summary>
	public class BOSS_CREATE_BATTLE :ProtocolBase
	{
		/// <summary>
		/// Has no initializer, so it is 0 until it is assigned or unpacked.
		/// </summary>
		public uint uMapID;
		/// <summary>
		/// Declared after uMapID, but the binary, text and parse methods all place this record
		/// before uMapID.
		/// </summary>
		public M2C_AccResData aAccResData = new M2C_AccResData();
		public uint[] uPlayerTechDataIDs = new uint[0];
		public DB_HERO_DATA[] cPlayerHeros = new DB_HERO_DATA[0];
		public string pSPHeroID = string.Empty;
		public int nSeed = 0;
		public DB_BOSSFIGHT_DATA BossData = new DB_BOSSFIGHT_DATA();

		public BOSS_CREATE_BATTLE()
		{
			this.ID = ProtocolID.BOSS_CREATE_BATTLE;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((uint)this.ID);
			}
			
			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers(ref packer);
			// The order here is account data, map, tech IDs, heroes, the SP hero string, the seed,
			// and then the boss record. UnpackMembers, DefaultToString and DefaultParse follow the
			// same sequence.
			packer.PackProtocolBase(aAccResData, false);
			packer.Pack_uint32(uMapID);
			packer.PackArray(uPlayerTechDataIDs);
			packer.PackArray(cPlayerHeros);
			packer.Pack_string(pSPHeroID);
			packer.Pack_int32(nSeed);
			packer.PackProtocolBase( BossData , false );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers(ref Unpacker);
			aAccResData = Unpacker.GetProtocolBase<M2C_AccResData>(false);
			uMapID = Unpacker.Get_uint32();
			// The array is replaced by one of whatever length the data holds, so the zero-length
			// default only matters before the first unpack.
			uPlayerTechDataIDs = Unpacker.GetArray_uint32();
			cPlayerHeros = Unpacker.GetArray_ProtocolBase<DB_HERO_DATA>();
			pSPHeroID = Unpacker.Get_string();
			nSeed = Unpacker.Get_int32();
			BossData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>( false );
		}
	
		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			strRet += "{" + aAccResData.ToString() + "},";
			strRet += uMapID.ToString("x") + ",";
			// Arrays are written by ArrayToString without an extra brace wrapper, while records
			// get "{…},".
			strRet += ProtocolBase.ArrayToString(uPlayerTechDataIDs) + ",";
			strRet += ProtocolBase.ArrayToString(cPlayerHeros) + ",";
			// The string is inserted as-is, followed by a comma.
			strRet += pSPHeroID + ",";
			strRet += nSeed.ToString("x") + ",";
			strRet += "{" + BossData.ToString() + "},";
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;

			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if(p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}

			// The columns are aligned only visually. Each step must succeed before the next one
			// runs, and the first false ends the parse.
			if(!ProtocolBase.ParseProtocol<M2C_AccResData>(ref p, out aAccResData))							return false;
			if(!ProtocolBase.ParseUInt(ref p, ref uMapID))													return false;
			if(!ProtocolBase.ParseArray(ref p, out uPlayerTechDataIDs))										return false;
			if(!ProtocolBase.ParseArray<DB_HERO_DATA>(ref p, out cPlayerHeros))								return false;
			if(!ProtocolBase.ParseString(ref p, ref pSPHeroID))												return false;
			if(!ProtocolBase.ParseInt(ref p, ref nSeed))														return false;
			if ( !ProtocolBase.ParseProtocol<DB_BOSSFIGHT_DATA>( ref p, out  this.BossData ) ) return false;
			return true;
		}
	}
	//客户端發起戰鬥
	public class C2M_BossCreateBattle : ProtocolBase
	{
		/// <summary>
		/// Sent first in this message and read first by UnpackMembers.
		/// </summary>
		public uint uMapID;
		/// <summary>
		/// Starts as four zeros, so an instance whose IDs are never set still packs four elements.
		/// UnpackMembers replaces it with the array found in the data, whatever its length.
		/// </summary>
		public long[] lHeroIDs = new long[4];
		public CLIENT_FRIEND_DATA aFriendData = new CLIENT_FRIEND_DATA();
		/// <summary>
		/// The field has the same name as its type. C# reads DB_BOSSFIGHT_DATA as the type in type
		/// positions, such as the generic argument in UnpackMembers, and as this field in
		/// DB_BOSSFIGHT_DATA.ToString(). Renaming either one changes how those lines resolve.
		/// </summary>
		public DB_BOSSFIGHT_DATA	DB_BOSSFIGHT_DATA	= new DB_BOSSFIGHT_DATA();
		/// <summary>
		/// Sent last, after the boss record.
		/// </summary>
		public DB_BOSSFIGHTSCHEDULE_DATA DB_BOSSSCHEDULE = new DB_BOSSFIGHTSCHEDULE_DATA();

		public C2M_BossCreateBattle()
		{
			this.ID = ProtocolID.C2M_BossCreateBattle;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((uint)this.ID);
			}
			
			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers(ref packer);
			packer.Pack_uint32(uMapID);
			// The friend data and both boss records follow the hero array, so the receiver must
			// read the array length from the data before it can reach them.
			packer.PackArray(lHeroIDs);
			packer.PackProtocolBase(aFriendData, false);
			packer.PackProtocolBase( DB_BOSSFIGHT_DATA , false );
			packer.PackProtocolBase( DB_BOSSSCHEDULE, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}
			
			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers(ref Unpacker);
			uMapID	= Unpacker.Get_uint32();
			// Replaces the four-element default with the array read from the data.
			lHeroIDs = Unpacker.GetArray_int64();
			aFriendData = Unpacker.GetProtocolBase<CLIENT_FRIEND_DATA>(false);
			DB_BOSSFIGHT_DATA		= Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>(false);
			DB_BOSSSCHEDULE = Unpacker.GetProtocolBase<DB_BOSSFIGHTSCHEDULE_DATA>(false);
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			strRet += uMapID.ToString("x") + ",";
			// The hero IDs are long values, and the array goes through ArrayToString like the
			// other arrays.
			strRet += ProtocolBase.ArrayToString( lHeroIDs ) + ",";
			strRet += "{" + aFriendData.ToString() + "},";
			strRet += "{" + DB_BOSSFIGHT_DATA.ToString() + "},";
			strRet += "{" + DB_BOSSSCHEDULE.ToString() + "},";
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;

			if(p[0] == '{')
			{
				p = p.Substring(1);
				
				if(!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if(p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}
			if ( !ProtocolBase.ParseUInt( ref p, ref  this.uMapID ) ) return false;
			// The out array is replaced even on failure, so lHeroIDs may lose its four-element
			// default here.
			if( !ProtocolBase.ParseArray( ref p, out this.lHeroIDs ) ) return false;
			if ( !ProtocolBase.ParseProtocol<CLIENT_FRIEND_DATA>( ref p, out  this.aFriendData ) ) return false;
			if ( !ProtocolBase.ParseProtocol<DB_BOSSFIGHT_DATA>( ref p, out  this.DB_BOSSFIGHT_DATA ) ) return false;
			if ( !ProtocolBase.ParseProtocol<DB_BOSSFIGHTSCHEDULE_DATA>( ref p, out  this.DB_BOSSSCHEDULE ) ) return false;
			return true;
		}
	}
	//發送戰鬥資訊給客戶端
	public class M2C_BossCreateBattle : ProtocolBase
	{
		/// <summary>
		/// These codes are carried in the byte cResult, and every value here fits in one byte.
		/// </summary>
		public enum RESULT
		{
			SUCCESS		= 0,	//成功
			HEROERROR	= 1,	//HERO錯誤
			MAPERROR	= 2,	//地圖錯誤
			NOOPEN		= 3,	//沒開放
			NOAP		= 4,	//AP不足
			BOSSDIE		= 5,	//破關破見面
			BOSSCLOSE	= 6,	//賽程錯誤
		}

		/// <summary>
		/// Defaults to 0, so a new reply reads as SUCCESS unless it is set.
		/// </summary>
		public byte cResult;
		/// <summary>
		/// Always present on the wire, even when cResult reports an error, because PackMembers
		/// writes it without any condition.
		/// </summary>
		public BOSS_CREATE_BATTLE pBattle = new BOSS_CREATE_BATTLE();
		
		public M2C_BossCreateBattle()
		{
			ID = ProtocolID.M2C_BossCreateBattle;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if(packID)
			{
				packer.PackU32((uint)this.ID);
			}

			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The battle record precedes the result byte, so the reader decodes the full record
			// before it learns the outcome.
			packer.PackProtocolBase(pBattle, false);
			packer.Pack_byte(cResult);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Replaces pBattle with the record read at the current position, which must be packed
			// with the same false flag.
			this.pBattle = Unpacker.GetProtocolBase<BOSS_CREATE_BATTLE>(false);
			cResult = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			strRet += "{" + pBattle.ToString() + "},";
			// The result byte is written in hex, so BOSSCLOSE (6) gives "6,".
			strRet += cResult.ToString("x") + ",";
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if(p == string.Empty)
				return true;

			if(p[0] == '{')
			{
				p = p.Substring(1);

				if(!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if(p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}
			// The battle record is parsed first, as one brace group, before the result byte.
			if ( !ProtocolBase.ParseProtocol<BOSS_CREATE_BATTLE>( ref p, out  this.pBattle ) ) return false;
			if ( !ProtocolBase.ParseByte( ref p, ref  this.cResult ) ) return false;
			return true;
		}

	}

	//戰鬥結果
	public class C2M_BossVerifyBattle : ProtocolBase
	{
		/// <summary>
		/// Has no initializer, so it stays null until it is assigned or unpacked.
		/// </summary>
		public TeamCmdVerify[]	VerifyTeamCmds;
		public bool				bWin = false;
		public DB_BOSSFIGHT_DATA DBbossData = new DB_BOSSFIGHT_DATA();
		public C2M_BossVerifyBattle()
		{
			ID = ProtocolID.C2M_BossVerifyBattle;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}

			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The order is commands, boss record, then the win flag. UnpackMembers,
			// DefaultToString and DefaultParse use the same sequence.
			packer.PackArray(VerifyTeamCmds);
			packer.PackProtocolBase( DBbossData , false );
			packer.Pack_boolean( bWin );
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			// Assigns the command array read from the data, so a decoded message always has this
			// field set from its bytes.
			VerifyTeamCmds = Unpacker.GetArray_ProtocolBase<TeamCmdVerify>();
			DBbossData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>( false );
			bWin = Unpacker.Get_boolean();
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			strRet += ArrayToString(VerifyTeamCmds) + ",";
			strRet += "{" + DBbossData.ToString() + "},";
			// The flag is written as "1," or "0," rather than in hex, and ParseBool reads that
			// field back.
			strRet += (bWin ? "1," : "0,") ;
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if (p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}
			if ( !ProtocolBase.ParseArray<TeamCmdVerify>( ref p, out  this.VerifyTeamCmds ) ) return false;
			if ( !ProtocolBase.ParseProtocol<DB_BOSSFIGHT_DATA>( ref p, out  this.DBbossData ) ) return false;
			// The win flag is the last field, so any text after it stays in p.
			if ( !ProtocolBase.ParseBool( ref p, ref  this.bWin ) ) return false;
			return true;
		}
	}

	//戰鬥結果之戰鬥資料
	public class M2C_BossVerifyBattle : ProtocolBase
	{
		/// <summary>
		/// Carried in the byte cResult, whose default of 0 means SUCCESS.
		/// </summary>
		public enum RESULT
		{
			SUCCESS		= 0,
			DATAERROR	= 1,
			NOOPEN		= 2,
			BOSSISCLEAR	= 3,
		}
		public byte					cResult			= 0;
		/// <summary>
		/// The result, reward, win flag, injury and boss HP are packed in declaration order,
		/// followed by the boss record.
		/// </summary>
		public int					iReward			= 0;	
		public bool					bWin			= false;
		public int					myInjure		= 0;
		public int					BossHP			= 0;

		/// <summary>
		/// Placed last in every encoding, after the five scalar fields.
		/// </summary>
		public DB_BOSSFIGHT_DATA cBossFightData	= new DB_BOSSFIGHT_DATA();
		public M2C_BossVerifyBattle()
		{
			ID = ProtocolID.M2C_BossVerifyBattle;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}

			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The result code comes first here, unlike the other replies in this file, which send
			// it last. Readers must not assume one position for it.
			packer.Pack_byte(cResult);
			packer.Pack_int32(iReward);
			packer.Pack_boolean( bWin );
			packer.Pack_int32( myInjure );
			packer.Pack_int32( BossHP );
			packer.PackProtocolBase( cBossFightData , false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cResult = Unpacker.Get_byte();
			iReward = Unpacker.Get_int32();
			bWin	= Unpacker.Get_boolean();
			myInjure= Unpacker.Get_int32();
			// BossHP is a 32-bit int and is read immediately before the nested boss record.
			BossHP = Unpacker.Get_int32();
			cBossFightData = Unpacker.GetProtocolBase<DB_BOSSFIGHT_DATA>( false );
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			// Scalars are written in hex; for example, iReward 100 gives "64,".
			strRet += cResult.ToString("x") + ",";
			strRet += iReward.ToString("x") + ",";
			// The flag uses the same "1,"/"0," form as the request's flag.
			strRet += (bWin ? "1," : "0," );
			strRet += myInjure.ToString("x") + ",";
			strRet += BossHP.ToString("x") + ",";
			strRet += "{" + cBossFightData.ToString() + "},";
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if (p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}

			// A failure here leaves every later field unchanged, while cResult may already be
			// overwritten.
			if ( !ProtocolBase.ParseByte( ref p, ref  this.cResult ) ) return false;
			if ( !ProtocolBase.ParseInt( ref p, ref  this.iReward ) ) return false;
			if ( !ProtocolBase.ParseBool( ref p, ref  this.bWin ) ) return false;
			if ( !ProtocolBase.ParseInt( ref p, ref  this.myInjure ) ) return false;
			if ( !ProtocolBase.ParseInt( ref p, ref  this.BossHP ) ) return false;
			if ( !ProtocolBase.ParseProtocol<DB_BOSSFIGHT_DATA>( ref p, out  this.cBossFightData ) ) return false;
			return true;
		}
	}

	/// <summary>
	/// A message with no fields of its own, sent as the ID and base fields only.
	/// </summary>
	public class M2C_PeachData : ProtocolBase
	{
		public M2C_PeachData()
		{
			ID = ProtocolID.M2C_PeachData;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}

			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Only the base fields are packed, so the subclass adds nothing to Data.
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			// UnpackedIndex points just past the base fields, or just past the ID when the base
			// writes nothing.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			// The text is only the base group, so it is "{}," whenever the base string is empty.
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if (p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}

			// Succeeds whether or not the base group was present, since there is nothing else to
			// read.
			return true;
		}
	}

	/// <summary>
	/// Another request that carries only its ID and the base fields.
	/// </summary>
	public class C2M_PeachTreeWater : ProtocolBase
	{
		public C2M_PeachTreeWater()
		{
			ID = ProtocolID.C2M_PeachTreeWater;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}

			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Packs no fields beyond the base, so the ID is the only thing telling this message
			// apart from the other empty ones.
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			// Reads only the base fields. Any bytes after them are left unread, and UnpackedIndex
			// shows where reading stopped.
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if (p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}
			// Returns true after the optional base group, leaving any further text in p.
			return true;
		}
	}

	/// <summary>
	/// A reply that carries only its ID and the base fields, like the other peach messages.
	/// </summary>
	public class M2C_PeachTreeWater : ProtocolBase
	{
		public M2C_PeachTreeWater()
		{
			ID = ProtocolID.M2C_PeachTreeWater;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}

			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Nothing is appended after the base fields.
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			// Set after the base fields are read, so callers can locate any trailing bytes.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			// The text form holds only the base group.
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if (p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}
			// With no subclass fields, parsing ends after the optional base group.
			return true;
		}
	}


	//客戶端傳送桃花木樹換顏色
	public class C2M_UpdatePeachTree : ProtocolBase
	{
		/// <summary>
		/// A request with only the base fields. The ID set here is the only thing that separates it
		/// from the other empty messages.
		/// </summary>
		public C2M_UpdatePeachTree()
		{
			ID = ProtocolID.C2M_UpdatePeachTree;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((uint)this.ID);
			}

			this.PackMembers(ref packer);

			this.Data = packer.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			// Only the base fields go into the buffer.
			base.PackMembers(ref packer);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)unpacker.GetU32();
			}

			this.UnpackMembers(ref unpacker);
			// UnpackedIndex marks the end of the base fields and of the ID when one was read.
			this.UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
		}

		public override string DefaultToString()
		{
			string strRet = base.DefaultToString();
			if (strRet != string.Empty)
			{
				strRet = "{" + strRet + "},";
			}
			else
			{
				strRet = "{},";
			}
			// Returns "{}," when the base string is empty, and "{base}," otherwise.
			return strRet;
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				p = p.Substring(1);

				if (!base.DefaultParse(ref p))
					return false;

				int p0 = p.IndexOf("},");
				if (p0 >= 0)
				{
					p = p.Substring(p0 + 2);
				}
			}
			// The parse succeeds as soon as the optional base group has been handled.
			return true;
		}
	}
}
