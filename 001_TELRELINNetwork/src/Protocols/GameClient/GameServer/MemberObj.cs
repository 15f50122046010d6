/*
 * Describes one guild member: account and guild numbers, name, a type byte, join and login times,
 * level, main hero data, a money tree count, a message and several counters. The constructors
 * build an empty member, a member from basic values, or a copy of another member. The pack,
 * unpack, print and parse methods all follow one fixed field order, which must stay the same in
 * all four. Empty returns a fresh default member on each read.
 */
using System;

using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class MemberObj : ProtocolBase
	{
		public long			lAid				= 0;
		public long			lGid				= 0;
		public string		pName				= string.Empty;
		public byte			cType				= 0;
		public long			lJoinTime			= 0;
		public long			lLoginTime			= 0;
		public int			nLevel				= 0;
		/// <summary>
		/// Starts as a new record, so packing or printing a default member does not meet a null
		/// hero.
		/// </summary>
		public DB_HERO_DATA mainHeroDBData       = new DB_HERO_DATA();
		public byte     	cMoneyTreeCount		= 0;
        public string pMsg = string.Empty;
		public int			nContribution				= 0;
		public int			nTotalPoint				= 0;
		public int			iCommission				= 0;
		public int iGuildBattleCount = 0;

		#region constants
		/// <summary>
		/// Builds a new object on every get, so callers may change the result without affecting
		/// other users of Empty.
		/// </summary>
		public static MemberObj Empty
		{
			get
			{
				return new MemberObj { pName = string.Empty, mainHeroDBData = new DB_HERO_DATA()};
			}
		}
		#endregion

		public MemberObj()
		{
			ID = ProtocolID.MemberObj;
		}
		/// <summary>
		/// Fields not taken as arguments keep their defaults, and a null name becomes an empty
		/// string.
		/// </summary>
		public MemberObj(long aid, long gid, string t_name, byte t_type, long join_time, long login_time)
		{
			ID = ProtocolID.MemberObj;
			lAid = aid;
			lGid = gid;
			pName = (t_name != null) ? t_name : string.Empty;
			cType = t_type;
			lJoinTime = join_time;
			lLoginTime = login_time;
			cMoneyTreeCount = 0;
		}
		public MemberObj(MemberObj obj)
		{
			ID = ProtocolID.MemberObj;
			// A null source yields a member with only ID set and every other field at its default.
			if (obj == null)
			{
				return;
			}

			lAid			= obj.lAid;						
			lGid			= obj.lGid;						
			pName			= obj.pName;					
			cType			= obj.cType;					
			lJoinTime		= obj.lJoinTime;				
			lLoginTime		= obj.lLoginTime;				
			nLevel			= obj.nLevel;					
			// The hero record is assigned, not cloned, so both members refer to the same hero
			// object; a null one is replaced by a new record.
			mainHeroDBData	= (obj.mainHeroDBData != null) ? obj.mainHeroDBData : new DB_HERO_DATA();
			cMoneyTreeCount = obj.cMoneyTreeCount;
			pMsg			= obj.pMsg;
			nContribution	= obj.nContribution;
			nTotalPoint		= obj.nTotalPoint;
			iCommission		= obj.iCommission;
            iGuildBattleCount = obj.iGuildBattleCount;
		}


		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();

			if (packID)
			{
				packer.PackU32((uint)ID);
			}

			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Wire order after the base members is lAid, lGid, pName, cType, the two times,
			// nLevel, the hero record, cMoneyTreeCount, pMsg, then the four 32-bit counters;
			// UnpackMembers reads the same sequence.
			packer.Pack_int64(lAid);
			packer.Pack_int64(lGid);
			packer.Pack_string(pName);
			packer.Pack_byte(cType);
			packer.Pack_int64(lJoinTime);
			packer.Pack_int64(lLoginTime);
			packer.Pack_int32(nLevel);
			packer.PackProtocolBase(mainHeroDBData);
			packer.Pack_byte(cMoneyTreeCount);
            packer.Pack_string(pMsg);
			packer.Pack_int32(nContribution);
			packer.Pack_int32(nTotalPoint);
			packer.Pack_int32(iCommission);
			packer.Pack_int32(iGuildBattleCount);
		}
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker up = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)up.GetU32();
			}

			UnpackMembers(ref up);
			// Position after iGuildBattleCount, the last field.
			UnpackedIndex = up.Index;
		}
		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			lAid			= Unpacker.Get_int64();
			lGid			= Unpacker.Get_int64();		
			pName			= Unpacker.Get_string();
			cType			= Unpacker.Get_byte();	
			lJoinTime		= Unpacker.Get_int64();	
			lLoginTime		= Unpacker.Get_int64();	
			nLevel			= Unpacker.Get_int32();	
			// The nested hero record is read in the middle of the list, so every field after it
			// depends on the record consuming exactly its own bytes.
			mainHeroDBData	= Unpacker.GetProtocolBase <DB_HERO_DATA>();
			cMoneyTreeCount = Unpacker.Get_byte();
            pMsg	        = Unpacker.Get_string();
			nContribution	= Unpacker.Get_int32();
			nTotalPoint		= Unpacker.Get_int32();
			iCommission		= Unpacker.Get_int32();
			iGuildBattleCount = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string retval = base.DefaultToString();

			if (retval != string.Empty)
			{
				retval = (("{" + retval) + "},");
			}
			else
			{
				retval = "{},";
			}
			// Numbers print in lowercase hex, so an nLevel of 30 appears as "1e".
			retval += (lAid.ToString("x")) + ",";
			retval += (lGid.ToString("x")) + ",";
			retval += (pName) + ",";
			retval += (cType.ToString("x")) + ",";
			retval += (lJoinTime.ToString("x")) + ",";
			retval += (lLoginTime.ToString("x")) + ",";
			retval += (nLevel.ToString("x")) + ",";
			// The hero record is wrapped in its own "{...}," block, the form that ParseProtocol
			// reads back below.
			retval += (("{" + mainHeroDBData.ToString()) + "},");
			retval += (cMoneyTreeCount.ToString("x")) + ",";
            retval += (pMsg) + ",";
			retval += (nContribution.ToString("x")) + ",";
			retval += (nTotalPoint.ToString("x")) + ",";
			retval += (iCommission.ToString("x")) + ",";
			retval += (iGuildBattleCount.ToString("x")) + ",";
			return retval;
		}
		public override bool DefaultParse(ref string p)
		{

			if (p == string.Empty)
			{
				return true;
			}

			// begin element symbol
			if (p[0] == '{')
			{
				p = p.Substring(1);

				// base element
				if (!base.DefaultParse(ref p))
				{
					return false;
				}

				int i = p.IndexOf("},");

				if (i >= 0)
				{
					p = p.Substring(i + 2);
				}
			}
			// Fields are read in the order DefaultToString wrote them; the first failure returns
			// false, and the fields before it have already been replaced.
			if (!ProtocolBase.ParseLong(ref p, ref lAid))
			{
				return false;
			}

			if (!ProtocolBase.ParseLong(ref p, ref lGid))
			{
				return false;
			}
			if (!ProtocolBase.ParseString(ref p, ref pName))
			{
				return false;
			}

			if (!ProtocolBase.ParseByte(ref p, ref cType))
			{
				return false;
			}

			if (!ProtocolBase.ParseLong(ref p, ref lJoinTime))
			{
				return false;
			}

			if (!ProtocolBase.ParseLong(ref p, ref lLoginTime))
			{
				return false;
			}

			if (!ProtocolBase.ParseInt(ref p, ref nLevel))
			{
				return false;
			}
			// ParseProtocol assigns mainHeroDBData through out, replacing the default record.
			if (!ProtocolBase.ParseProtocol<DB_HERO_DATA>(ref p, out mainHeroDBData))
			{
				return false;
			}
			if (!ProtocolBase.ParseByte(ref p, ref cMoneyTreeCount))
			{
				return false;
			}
            if (!ProtocolBase.ParseString(ref p, ref pMsg))
            {
                return false;
            }

			if (!ProtocolBase.ParseInt(ref p, ref nContribution))
			{
				return false;
			}

			if (!ProtocolBase.ParseInt(ref p, ref nTotalPoint))
			{
				return false;
			}

			if (!ProtocolBase.ParseInt(ref p, ref iCommission))
			{
				return false;
			}

			if (!ProtocolBase.ParseInt(ref p, ref iGuildBattleCount))
			{
				return false;
			}

			return true;
		}
	}
}
