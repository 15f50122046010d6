/*
 * A per-hero record: identity, level and experience, a bit-flag word, a weapon and an armor with
 * four reinforcement values each, a party byte, PvE values, and two nested equipment buff records.
 * The four serialisation methods go through the same 24 fields in the same order, so a change to
 * one needs the same change in all four. The helper methods test uFlag against the FLAG_ constants
 * to tell whether a hero is main, locked, on an adventure or on a PvP team. CanFire and CanBeAte
 * combine these tests into yes-or-no answers.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class DB_HERO_DATA : ProtocolBase
	{
		/// <summary>
		/// Starts at -1, not 0, until it is unpacked or parsed; in hex text that prints as
		/// "ffffffff".
		/// </summary>
		public int iPvE_HP	= -1;

		/// <summary>
		/// Created here so that PackMembers and DefaultToString have an object to work on for a
		/// fresh instance; UnpackMembers and DefaultParse replace it.
		/// </summary>
		public DB_EQUIP_BUFF_DATA pWBuff	= new DB_EQUIP_BUFF_DATA();

		public DB_EQUIP_BUFF_DATA pABuff	= new DB_EQUIP_BUFF_DATA();

		/// <summary>
		/// R_TYPE follows NULL = 0 and so gets 1 implicitly; ALL = 7 is R_TYPE | G_TYPE | B_TYPE.
		/// </summary>
		public enum ATTRIB_FLAG : long
		{
			NULL = 0L,

			R_TYPE,

			G_TYPE = 2L,

			B_TYPE = 4L,

			ALL = 7L
		}

		/// <summary>
		/// Each group is one bit (1, 2, 4, 8, 16), and ALL = 31 sets all five.
		/// </summary>
		public enum GROUP_FLAG : long
		{
			NULL = 0L,

			CHINA_TYPE,

			JAPAN_TYPE = 2L,

			INDIA_TYPE = 4L,

			BEAST_TYPE = 8L,

			OTHER_TYPE = 16L,

			ALL = 31L
		}

		public DB_HERO_DATA()
		{
			this.ID = ProtocolID.DB_HERO_DATA;
		}

		public override void DefaultPack(bool packID)
		{
			BinaryPacker binaryPacker = new BinaryPacker();
			if (packID)
			{
				binaryPacker.PackU32((uint)this.ID);
			}
			this.PackMembers(ref binaryPacker);
			this.Data = binaryPacker.GetBuffer();
		}

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			packer.Pack_int64(this.lUniqID);
			packer.Pack_uint32(this.uXID);
			packer.Pack_int32(this.nLevel);
			packer.Pack_int64(this.lAccID);
			packer.Pack_int64(this.lExp);
			packer.Pack_uint32(this.uFlag);
			packer.Pack_int64(this.lDeleteTime);
			packer.Pack_uint32(this.uGP);
			packer.Pack_uint32(this.uWeapon);
			packer.Pack_uint32(this.uWReinHP);
			packer.Pack_uint32(this.uWReinATK);
			packer.Pack_uint32(this.uWReinDEF);
			packer.Pack_uint32(this.uWReinCRIT);
			packer.Pack_uint32(this.uArmor);
			packer.Pack_uint32(this.uAReinHP);
			packer.Pack_uint32(this.uAReinATK);
			packer.Pack_uint32(this.uAReinDEF);
			packer.Pack_uint32(this.uAReinCRIT);
			packer.Pack_byte(this.cParty);
			packer.Pack_int32(this.iPvE_HP);
			packer.Pack_int32(this.iPvE_SP);
			packer.Pack_uint32(this.uSPNameXID);
			// The nested buffs are packed with false, so no ID is written for them; UnpackMembers
			// passes false to GetProtocolBase to match.
			packer.PackProtocolBase(this.pWBuff, false);
			packer.PackProtocolBase(this.pABuff, false);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
			if (unpackID)
			{
				this.ID = (ProtocolID)Unpacker.GetU32();
			}
			this.UnpackMembers(ref Unpacker);
			this.UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			this.lUniqID = Unpacker.Get_int64();
			this.uXID = Unpacker.Get_uint32();
			this.nLevel = Unpacker.Get_int32();
			this.lAccID = Unpacker.Get_int64();
			this.lExp = Unpacker.Get_int64();
			this.uFlag = Unpacker.Get_uint32();
			this.lDeleteTime = Unpacker.Get_int64();
			this.uGP = Unpacker.Get_uint32();
			this.uWeapon = Unpacker.Get_uint32();
			this.uWReinHP = Unpacker.Get_uint32();
			this.uWReinATK = Unpacker.Get_uint32();
			this.uWReinDEF = Unpacker.Get_uint32();
			this.uWReinCRIT = Unpacker.Get_uint32();
			this.uArmor = Unpacker.Get_uint32();
			this.uAReinHP = Unpacker.Get_uint32();
			this.uAReinATK = Unpacker.Get_uint32();
			this.uAReinDEF = Unpacker.Get_uint32();
			this.uAReinCRIT = Unpacker.Get_uint32();
			this.cParty = Unpacker.Get_byte();
			this.iPvE_HP = Unpacker.Get_int32();
			this.iPvE_SP = Unpacker.Get_int32();
			this.uSPNameXID = Unpacker.Get_uint32();
			this.pWBuff = Unpacker.GetProtocolBase<DB_EQUIP_BUFF_DATA>(false);
			this.pABuff = Unpacker.GetProtocolBase<DB_EQUIP_BUFF_DATA>(false);
		}

		public override string DefaultToString()
		{
			string text = base.DefaultToString();
			if (text != string.Empty)
			{
				text = "{" + text + "},";
			}
			else
			{
				text += "{},";
			}
			text = text + this.lUniqID.ToString("x") + ",";
			text = text + this.uXID.ToString("x") + ",";
			text = text + this.nLevel.ToString("x") + ",";
			text = text + this.lAccID.ToString("x") + ",";
			text = text + this.lExp.ToString("x") + ",";
			text = text + this.uFlag.ToString("x") + ",";
			text = text + this.lDeleteTime.ToString("x") + ",";
			text = text + this.uGP.ToString("x") + ",";
			text = text + this.uWeapon.ToString("x") + ",";
			text = text + this.uWReinHP.ToString("x") + ",";
			text = text + this.uWReinATK.ToString("x") + ",";
			text = text + this.uWReinDEF.ToString("x") + ",";
			text = text + this.uWReinCRIT.ToString("x") + ",";
			text = text + this.uArmor.ToString("x") + ",";
			text = text + this.uAReinHP.ToString("x") + ",";
			text = text + this.uAReinATK.ToString("x") + ",";
			text = text + this.uAReinDEF.ToString("x") + ",";
			text = text + this.uAReinCRIT.ToString("x") + ",";
			text = text + this.cParty.ToString("x") + ",";
			text = text + this.iPvE_HP.ToString("x") + ",";
			text = text + this.iPvE_SP.ToString("x") + ",";
			text = text + this.uSPNameXID.ToString("x") + ",";
			// Each nested buff is printed inside its own braces through ToString, and
			// ParseProtocol in DefaultParse reads it back.
			text = text + "{" + this.pWBuff.ToString() + "},";
			return text + "{" + this.pABuff.ToString() + "},";
		}

		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				p = p.Substring(1);
				if (!base.DefaultParse(ref p))
				{
					return false;
				}
				int num = p.IndexOf("},");
				if (num >= 0)
				{
					p = p.Substring(num + 2);
				}
			}
			// A single short-circuit chain over all 24 fields: the first failure returns false,
			// fields before it are already overwritten and later ones are left unchanged.
			return ProtocolBase.ParseLong(ref p, ref this.lUniqID) && ProtocolBase.ParseUInt(ref p, ref this.uXID) && ProtocolBase.ParseInt(ref p, ref this.nLevel) && ProtocolBase.ParseLong(ref p, ref this.lAccID) && ProtocolBase.ParseLong(ref p, ref this.lExp) && ProtocolBase.ParseUInt(ref p, ref this.uFlag) && ProtocolBase.ParseLong(ref p, ref this.lDeleteTime) && ProtocolBase.ParseUInt(ref p, ref this.uGP) && ProtocolBase.ParseUInt(ref p, ref this.uWeapon) && ProtocolBase.ParseUInt(ref p, ref this.uWReinHP) && ProtocolBase.ParseUInt(ref p, ref this.uWReinATK) && ProtocolBase.ParseUInt(ref p, ref this.uWReinDEF) && ProtocolBase.ParseUInt(ref p, ref this.uWReinCRIT) && ProtocolBase.ParseUInt(ref p, ref this.uArmor) && ProtocolBase.ParseUInt(ref p, ref this.uAReinHP) && ProtocolBase.ParseUInt(ref p, ref this.uAReinATK) && ProtocolBase.ParseUInt(ref p, ref this.uAReinDEF) && ProtocolBase.ParseUInt(ref p, ref this.uAReinCRIT) && ProtocolBase.ParseByte(ref p, ref this.cParty) && ProtocolBase.ParseInt(ref p, ref this.iPvE_HP) && ProtocolBase.ParseInt(ref p, ref this.iPvE_SP) && ProtocolBase.ParseUInt(ref p, ref this.uSPNameXID) && ProtocolBase.ParseProtocol<DB_EQUIP_BUFF_DATA>(ref p, out this.pWBuff) && ProtocolBase.ParseProtocol<DB_EQUIP_BUFF_DATA>(ref p, out this.pABuff);
		}

		/// <summary>
		/// True when any bit of Flag is also set in lSwitch. With lSwitch 5 (R and B), R_TYPE gives
		/// true and G_TYPE gives 5 &amp; 2 = 0, false. ALL is true if any of the three bits is set,
		/// and NULL is always false.
		/// </summary>
		public static bool CheckAttribFlag(DB_HERO_DATA.ATTRIB_FLAG Flag, long lSwitch)
		{
			return (lSwitch & (long)Flag) != 0L;
		}

		/// <summary>
		/// The same test for group bits; for example lSwitch 9 matches only CHINA_TYPE (1) and
		/// BEAST_TYPE (8), plus ALL.
		/// </summary>
		public static bool CheckGroupFlag(DB_HERO_DATA.GROUP_FLAG Flag, long lSwitch)
		{
			return (lSwitch & (long)Flag) != 0L;
		}

		public static DB_HERO_DATA[] EmptyArray
		{
			get
			{
				// Builds a new zero-length array on every access, so callers never share one
				// instance.
				DB_HERO_DATA[] result = new DB_HERO_DATA[0];
				return result;
			}
		}

		/// <summary>
		/// A hero can be consumed only if heroUID is nonzero, the party list is not null, the hero
		/// sits in no party slot, and uFlag has none of the adventure (64), main (1) or lock (16)
		/// bits. For example uFlag 0x28 passes the flag test and 0x11 fails it. Unlike CanFire,
		/// this method does not check the PvP bits.
		/// </summary>
		public static bool CanBeAte(long heroUID, uint uFlag, DB_PARTY[] partys)
		{
			if (partys == null || heroUID == 0L)
			{
				return false;
			}
			foreach (DB_PARTY db_PARTY in partys)
			{
				// A match in any of the four main or two sub slots of any party rejects the hero
				// at once.
				if (db_PARTY.lMain1 == heroUID || db_PARTY.lMain2 == heroUID || db_PARTY.lMain3 == heroUID || db_PARTY.lMain4 == heroUID || db_PARTY.lSub1 == heroUID || db_PARTY.lSub2 == heroUID)
				{
					return false;
				}
			}
			return (uFlag & 64u) == 0u && (uFlag & 1u) == 0u && (uFlag & 16u) == 0u;
		}

		public bool IsAdvanture()
		{
			return (this.uFlag & 64u) != 0u;
		}

		public bool IsMainHero()
		{
			return (this.uFlag & 1u) != 0u;
		}

		public bool IsLock()
		{
			return (this.uFlag & 16u) != 0u;
		}

		public bool IsAwakeSet()
		{
			return (this.uFlag & 32u) != 0u;
		}

		public bool IsAwakeSDSet()
		{
			return (this.uFlag & 8u) != 0u;
		}

		/// <summary>
		/// The four PvP defender bits combine into the mask 1920 (0x780); uFlag 0x100 matches it
		/// and 0x40 does not.
		/// </summary>
		public bool IsPvPTeam()
		{
			uint num = 128u;
			num |= 256u;
			num |= 512u;
			num |= 1024u;
			return (this.uFlag & num) != 0u;
		}

		public bool CanFire()
		{
			// True only when none of the adventure, main, lock or PvP defender bits is set; for
			// example uFlag 8 or 32 returns true.
			return !this.IsAdvanture() && !this.IsMainHero() && !this.IsLock() && !this.IsPvPTeam();
		}

		/// <summary>
		/// Bit values for uFlag; no constant here uses 2 or 4.
		/// </summary>
		public const uint FLAG_MAIN_HERO = 1u;

		public const uint FLAG_AWAKE_SD_SET = 8u;

		public const uint FLAG_LOCK = 16u;

		public const uint FLAG_AWAKE_SET = 32u;

		public const uint FLAG_ADVANTURE = 64u;

		public const uint FLAG_PVP_DEFENDER_1 = 128u;

		public const uint FLAG_PVP_DEFENDER_2 = 256u;

		public const uint FLAG_PVP_DEFENDER_3 = 512u;

		public const uint FLAG_PVP_DEFENDER_4 = 1024u;

		public long lUniqID;

		public uint uXID;

		public int nLevel;

		public long lAccID;

		public long lExp;

		/// <summary>
		/// This bit word is tested by the Is* methods, CanFire and CanBeAte.
		/// </summary>
		public uint uFlag;

		public long lDeleteTime;

		public uint uGP;

		public uint uWeapon;

		public uint uWReinHP;

		public uint uWReinATK;

		public uint uWReinDEF;

		public uint uWReinCRIT;

		public uint uArmor;

		public uint uAReinHP;

		public uint uAReinATK;

		public uint uAReinDEF;

		public uint uAReinCRIT;

		public byte cParty;

		public int iPvE_SP;

		public uint uSPNameXID;
	}
}
