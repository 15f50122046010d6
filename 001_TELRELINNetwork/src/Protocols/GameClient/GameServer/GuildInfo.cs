/*
 * Describes a guild: ID, name, leader ID and name, level, a flag word, a member count and limit,
 * five booleans, two board texts, a mission schedule array, a boss fight point value, a mission
 * completion time and three more booleans. All of it is written to and read from a binary buffer
 * in one fixed sequence, and printed and parsed as comma-separated text in that same sequence.
 * Adding or moving a field therefore means changing PackMembers, UnpackMembers, DefaultToString
 * and DefaultParse together.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class GuildInfo:ProtocolBase
	{
		/// <summary>
		/// Single-bit value 0x00000001, the lowest bit of a 32-bit word such as flag.
		/// </summary>
		public const uint FLAG_MERGE_RENAME = 0x00000001;

		public long       lGid=0;
		public string pName = string.Empty;
		public long       lLeader=0;
		public string pLeaderName = string.Empty;
		public byte       cLevel=0;
		public uint       flag=0;
		public int        nNum=0;
		public int        nMaxNum=0;
		public bool        bMember=false;
		public bool        bAsker=false;
		public bool        bGuild=false;
		public bool        bLeader=false;
		public bool        bReserveLeader=false;
		public string sRecruitBoard = string.Empty;
		public string sBulletinBoard = string.Empty;
		/// <summary>
		/// Starts empty rather than null; it is packed with PackArray and read back with
		/// GetArray_int32.
		/// </summary>
		public int[] iMissionSchedule = new int[0];
		public int iBossFightPoint=0;
		public long lMissionCompleteTime=0;
		public bool        bMissionComplete=false;
		public bool        bActivity=false;
		public bool        bAutoJoin=false;

		public GuildInfo()
		{
			ID =  ProtocolID.GuildInfo;

		}




		#region Serialization & Deserialization

		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID == true)
			{
				// The ID prefix is written only when packID is true, and the reader must pass the
				// same choice as unpackID.
				packer.PackU32( (UInt32)(ID) );
			}
			PackMembers( ref packer );

			Data = packer.GetBuffer();
		}

		public override void PackMembers( ref BinaryPacker packer )
		{
			base.PackMembers( ref packer );
			// Wire order is ID, name, leader ID, leader name, level, flag, two counts, five
			// booleans, two boards, schedule array, boss point, time and three booleans, and
			// UnpackMembers must read exactly this sequence.
			packer.Pack_int64(lGid);
			packer.Pack_string(pName);
			packer.Pack_int64(lLeader);
			packer.Pack_string(pLeaderName);
			packer.Pack_byte(cLevel);
			packer.Pack_uint32(flag);
			packer.Pack_int32(nNum);
			packer.Pack_int32(nMaxNum);
			packer.Pack_boolean(bMember);
			packer.Pack_boolean(bAsker);
			packer.Pack_boolean(bGuild);
			packer.Pack_boolean(bLeader);
			packer.Pack_boolean(bReserveLeader);
			packer.Pack_string(sRecruitBoard);
			packer.Pack_string(sBulletinBoard);
			packer.PackArray(iMissionSchedule);
			packer.Pack_int32(iBossFightPoint);
			packer.Pack_int64(lMissionCompleteTime);
			packer.Pack_boolean(bMissionComplete);
			packer.Pack_boolean(bActivity);
			packer.Pack_boolean(bAutoJoin);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID == true)
			{
				ID = (ProtocolID)unpacker.GetU32( );
			}
			UnpackMembers( ref unpacker );

			// UnpackedIndex receives the unpacker's Index after the last boolean is read.
			UnpackedIndex = unpacker.Index;
		}

		public override void UnpackMembers( ref BinaryUnpacker Unpacker )
		{
			base.UnpackMembers( ref Unpacker );
			lGid =  Unpacker.Get_int64();
			pName =  Unpacker.Get_string();
			lLeader =  Unpacker.Get_int64();
			pLeaderName =  Unpacker.Get_string();
			cLevel =  Unpacker.Get_byte();
			flag =  Unpacker.Get_uint32();
			nNum =  Unpacker.Get_int32();
			nMaxNum =  Unpacker.Get_int32();
			bMember =  Unpacker.Get_boolean();
			bAsker =  Unpacker.Get_boolean();
			bGuild =  Unpacker.Get_boolean();
			bLeader =  Unpacker.Get_boolean();
			bReserveLeader =  Unpacker.Get_boolean();
			sRecruitBoard =  Unpacker.Get_string();
			sBulletinBoard =  Unpacker.Get_string();
			iMissionSchedule =  Unpacker.GetArray_int32();
			iBossFightPoint =  Unpacker.Get_int32();
			lMissionCompleteTime =  Unpacker.Get_int64();
			bMissionComplete =  Unpacker.Get_boolean();
			bActivity =  Unpacker.Get_boolean();
			bAutoJoin =  Unpacker.Get_boolean();
		}

		#endregion



		#region ToString & Parse

		public override string DefaultToString()
		{
			string s = base.DefaultToString();

            if (s != string.Empty)
            {
                s = "{" + s + "},";
            }
            else
            {
                s = "{},";
            }

			// Integers become lowercase hex with no prefix, so nNum 10 prints as "a" and a
			// negative long such as lMissionCompleteTime -1 prints as "ffffffffffffffff", its
			// two's-complement form.
			s += lGid.ToString("x") + ",";
			s += pName + ",";
			s += lLeader.ToString("x") + ",";
			s += pLeaderName + ",";
			s += cLevel.ToString("x") + ",";
			s += flag.ToString("x") + ",";
			s += nNum.ToString("x") + ",";
			s += nMaxNum.ToString("x") + ",";
			// Booleans print as 1 or 0 with their separator included.
			s += (bMember ? "1,":"0,");
			s += (bAsker ? "1,":"0,");
			s += (bGuild ? "1,":"0,");
			s += (bLeader ? "1,":"0,");
			s += (bReserveLeader ? "1,":"0,");
			s += sRecruitBoard + ",";
			s += sBulletinBoard + ",";
			// The schedule array goes through ArrayToString and is read back by ParseArray at the
			// same position.
			s += ArrayToString(iMissionSchedule) + ",";
			s += iBossFightPoint.ToString("x") + ",";
			s += lMissionCompleteTime.ToString("x") + ",";
			s += (bMissionComplete ? "1,":"0,");
			s += (bActivity ? "1,":"0,");
			s += (bAutoJoin ? "1,":"0,");
			return s;
		}

		public override bool DefaultParse( ref string p )
		{
            // Empty text counts as success and leaves every field as it was.
            if (p == string.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                p = p.Substring(1);
                // Base members come first inside the braces, and a failure there stops parsing
                // before any guild field is read.
                if (false == base.DefaultParse(ref  p))
                {
                    return false;
                }

                // Parsing resumes after the first "}," found, which closes the base part.
                int index0 = p.IndexOf("},");
                if (index0 >= 0)
                {
                    p = p.Substring(index0 + 2);
                }
            }
			// Each field is parsed in print order; the first failure returns false and the later
			// fields are not read.
			if( ! ParseLong( ref p, ref lGid ) )
			{
				return false;
			}
			if( ! ParseString( ref p, ref pName ) )
			{
				return false;
			}
			if( ! ParseLong( ref p, ref lLeader ) )
			{
				return false;
			}
			if( ! ParseString( ref p, ref pLeaderName ) )
			{
				return false;
			}
			if( ! ParseByte( ref p, ref cLevel ) )
			{
				return false;
			}
			if( ! ParseUInt( ref p, ref flag ) )
			{
				return false;
			}
			if( ! ParseInt( ref p, ref nNum ) )
			{
				return false;
			}
			if( ! ParseInt( ref p, ref nMaxNum ) )
			{
				return false;
			}
			if( ! ParseBool( ref p, ref bMember ) )
			{
				return false;
			}
			if( ! ParseBool( ref p, ref bAsker ) )
			{
				return false;
			}
			if( ! ParseBool( ref p, ref bGuild ) )
			{
				return false;
			}
			if( ! ParseBool( ref p, ref bLeader ) )
			{
				return false;
			}
			if( ! ParseBool( ref p, ref bReserveLeader ) )
			{
				return false;
			}
			if( ! ParseString( ref p, ref sRecruitBoard ) )
			{
				return false;
			}
			if( ! ParseString( ref p, ref sBulletinBoard ) )
			{
				return false;
			}
			// As an out argument, iMissionSchedule is reassigned here even if parsing fails.
			if (!ParseArray(ref p, out iMissionSchedule))
			{
				return false;
			}
			if( ! ParseInt( ref p, ref iBossFightPoint ) )
			{
				return false;
			}
			if( ! ParseLong( ref p, ref lMissionCompleteTime ) )
			{
				return false;
			}
			if( ! ParseBool( ref p, ref bMissionComplete ) )
			{
				return false;
			}
			if( ! ParseBool( ref p, ref bActivity ) )
			{
				return false;
			}
			if( ! ParseBool( ref p, ref bAutoJoin ) )
			{
				return false;
			}

			return true;
		}

		#endregion

	};


}
