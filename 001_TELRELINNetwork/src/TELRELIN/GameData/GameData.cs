/*
 * Holds table-driven game records (asset versions, server connections, text, server settings,
 * help) and the hero and buff calculations built on them. Record fields are set by calls such as
 * GetInt("version") that run when an instance is constructed. _CONNECTION_.Load shows the required
 * order: set m_Table to a row, compute its key, construct the record, and clear m_Table at the
 * end. Lookups go through static GetData or the m_datas list, keyed by asset name or numeric id.
 * ProtoHero combines hero, group and equipment records into level- and equipment-adjusted stats
 * and skills. CBuff and CBuffAttr turn buff records into additive bonuses measured against a
 * hero's stats.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace TELRELIN.GameData
{
    //---------------------------------------------------------------
	public class _VERSION_ : _GAMEDATA_<string, _VERSION_>
	{
        /// <summary>
        /// Chooses which space column GetSpace reads; ANDROID is 1 and IOS follows as 2, and any
        /// other value makes GetSpace return 0.
        /// </summary>
        public enum VERS_TYPE
        {
            ANDROID = 1,
            IOS,
        }
        public int nVers = GetInt("version");
        //!!!important下载资源时是否需要预加载(1需要，其他不需要)
        public bool bPreload = (GetByte("preload") == 1 ? true : false);
        public bool bCanBeUnload = (GetByte("open") == 1 ? true : false);
        /// <summary>
        /// Inverted flag: only a not_patch value of exactly 1 gives false, while 0 or any other
        /// byte gives true.
        /// </summary>
        public bool bPatch = (GetByte("not_patch") == 1 ? false : true);
        public bool bFirstLoad = (GetByte("first_load") == 1 ? true : false);
        /// <summary>
        /// Per-platform space figures for one asset; GetSpace reads and sums these.
        /// </summary>
        public long lAndroidSpace = GetLong("android_space");
        public long lIosSpace = GetLong("ios_space");

        public static bool g_bPreloadToMemory = true;
        public static string g_Version = string.Empty;

        //---------------------------------------------------------------
        public static void Load(List<Hashtable> Data_list)
        {
            if (Data_list == null)
                return;

            // Each row is keyed by its asset name, and a row whose asset string comes back empty
            // is skipped.
            _VERSION_.Load(Data_list, delegate(out string key)
            {
                return ((key = GetString("asset")) != string.Empty);
            });
        }
        //---------------------------------------------------------------
        public static int GetVersion(string asset)
        {
            // Returns 0 when no record exists for the asset, so callers cannot tell a missing
            // asset from one stored with version 0.
            _VERSION_ VersData = GetData(asset);
            if (VersData != null) return VersData.nVers;
            return 0;
        }
        //---------------------------------------------------------------
        public static long GetSpace(string[] keys, VERS_TYPE type)
        {
            // A null or empty key array totals 0 without touching m_datas.
            if (keys == null || keys.Length == 0)
                return 0;

            long lSpace = 0;
            // Sums per asset. Example: keys {"a","b"} with android_space 100 and 250 give 350 for
            // ANDROID, and a key with no record adds 0.
            foreach (string key in keys)
            {
                lSpace += GetSpace(key, type);
            }

            return lSpace;
        }
        //---------------------------------------------------------------
        public static long GetSpace(string key, VERS_TYPE type)
        {
            // Starts at 0, so an unknown asset or a type other than ANDROID or IOS returns 0.
            long lSpace = 0;
            if (type == VERS_TYPE.ANDROID)
            {
                if (m_datas.ContainsKey(key))
                    lSpace = m_datas[key].lAndroidSpace;
            }
            else if (type == VERS_TYPE.IOS)
            {
                if (m_datas.ContainsKey(key))
                    lSpace = m_datas[key].lIosSpace;
            }

            return lSpace;
        }
     }
    //---------------------------------------------------------------
    public class _CONNECTION_ : _GAMEDATA_<_CONNECTION_>
    {
        public string pName = GetString("connection_name");
        /// <summary>
        /// Read-only alias of pAddress; both names give the same value.
        /// </summary>
        public string pIP { get { return pAddress; } }
        public string pAddress = GetString("connection_ip");
        public ushort wPort = GetUShort("connection_port");
        public string pState = GetString("state");

        public string pChannelID = GetString("channel_id");

		public static _CONNECTION_ GetNewsetConnection()
		{
			// m_datas is a SortedList ordered by ascending id, so scanning from Count-1 checks the
			// highest id first. Example: ids 3, 7 and 9 with "new" on 3 and 7 return record 7.
			for(int i = m_datas.Count - 1; i >= 0; i--)
			{
				if(m_datas.Values[i].pState == "new")
				{
					return m_datas.Values[i];
				}
			}

			// With no "new" record, the highest id is returned, and null only when the list is
			// empty.
			if(m_datas.Count > 0)
			{
				return m_datas.Values[m_datas.Count - 1];
			} 

			return null;
		}

        public static void Load(List<Hashtable> Data_list)
        {
            if (Data_list == null)
                return;

            // The key is the row's "id"; rows whose id comes back 0 are skipped.
            KeyFunc tFuncKey = delegate(out uint key)
            {
                return !((key = GetUInt("id", 0)) == 0);
            };

            // Drops the old records and builds a fresh list sized to the input, so each Load
            // replaces rather than merges.
            if (m_datas != null)
                m_datas.Clear();
            m_datas = new SortedList<uint, _CONNECTION_>(Data_list.Count);
            foreach (Hashtable _table in Data_list)
            {
                // m_Table must hold the row before the record is constructed, because the field
                // initializers run during that construction.
                m_Table = _table;
                uint Key;
                if (tFuncKey(out Key))
                {
                    m_Key = Key;
                    // SortedList.Add throws on a duplicate key, so the earlier entry is removed
                    // first. A later row with the same id therefore replaces the earlier one.
                    m_datas.Remove(Key);
                    m_datas.Add(Key, new _CONNECTION_());
                }
            }

            // Clears the row reference once every row has been turned into a record.
            m_Table = null;
        }
	}
    //---------------------------------------------------------------
    public class _RESERVEDDATA_ : _GAMEDATA_<_RESERVEDDATA_>
    {
        public string pString = GetString("text");

        /// <summary>
        /// Overload taking a numeric id rather than a column name; returns an empty string when no
        /// record has id k.
        /// </summary>
        public static string GetString(uint k)
        {
            _RESERVEDDATA_ pData = GetData(k);
            if (pData != null) return pData.pString;
            return string.Empty;
        }
    }
    //---------------------------------------------------------------
    public class _FILTERDATA_ : _GAMEDATA_<_FILTERDATA_>
    {
        public string pString = GetString("text");

        /// <summary>
        /// Same lookup as _RESERVEDDATA_.GetString, over the filter table; returns an empty string
        /// for an unknown id.
        /// </summary>
        public static string GetString(uint k)
        {
            _FILTERDATA_ pData = GetData(k);
            if (pData != null) return pData.pString;
            return string.Empty;
        }
    }
    //---------------------------------------------------------------
    public class _SETDATA_ : _GAMEDATA_<_SETDATA_>
    {
        /// <summary>
        /// Read-only alias of pAddress.
        /// </summary>
        public string pIP { get { return pAddress; } }

        public byte cServerType = GetByte("type");
        public string pAddress = GetString("ip");
        public string pDbHost = GetString("DbHost");
        public string pDbLogHost = GetString("DbLogHost");
        public string pDbUser = GetString("DbUser");
        public uint uDbPort = GetUInt("DbPort", 3306);
        public ushort wC2MPort = GetUShort("c2mPort");
        public ushort wC2APort = GetUShort("c2aPort");
        public ushort wM2APort = GetUShort("m2aPort");
        public ushort wC2BPort = GetUShort("c2bPort");
        public ushort wM2BPort = GetUShort("m2bPort");
        public byte cAccountID = GetByte("accountID");
        public byte cBattleID = GetByte("BattleID");
        public byte cSet = GetByte("set");
        public byte cSubset = GetByte("subset");

        /// <summary>
        /// Any nonzero byte counts as true here, unlike the _VERSION_ flags, which need exactly 1.
        /// </summary>
        public bool bSandbox = (GetByte("sandbox") != 0);
        public string pGCM_API_Key = GetString("gcm_api_key");
        public string pAPNS_P12 = GetString("apns_p12");
        public string pAPNS_Passwd = GetString("apns_passwd");

        public string pAccountUrl = GetString("accounturl");

        public string pbkDbHost = GetString("bkDbHost");
        public string pbkDbName = GetString("bkDbName");
        public string pDbPasswd = GetString("DbPasswd");
        public string pDbName = GetString("DbName");

        public string pCountry = GetString("country");
        /// <summary>
        /// True for any nonzero delete_player byte.
        /// </summary>
        public bool pDeletePlayer = (GetByte("delete_player") != 0);
    }
    //---------------------------------------------------------------
    public class _HELPDATA_ : _GAMEDATA_<_HELPDATA_>
    {
        public string pTitle = GetString("title");
        public string pContent = GetString("content");
    }
    //---------------------------------------------------------------
    public class CBuffAttr
    {
        /// <summary>
        /// Bonus totals that CalcAttr adds to with +=, so repeated calls accumulate until Reset.
        /// </summary>
        public int nHPAdd = 0;
        public int nATKAdd = 0;
        public int nDEFAdd = 0;
        public int nSPAdd = 0;
        public float fTREASUREAdd = 0;
        public float fCritProbAdd = 0;
        public float fAntiPoisonRate = 0;
        public float fDmgToHPRate = 0;
        public int fDmgToHPAdd = 0;
        public float fEscapeRate = 0;
        public float fOffsetRate = 0;
        public float fEscMax = 0;

        public CBuffAttr()
        {
            // Reset zeroes the counters on construction as well.
            Reset();
        }

        // BuffType 1:攻击力 2:防御力 3:生命值
        public void CalcAttr(ProtoHero ActHero, _BUFFDATA_ BuffData)
        {
            // A null hero or null buff record leaves every total unchanged.
            if (ActHero == null)
                return;

            if (BuffData == null)
                return;

            // cBuffType selects both the stat to scale and the field to add to. Example: type 1
            // with hero nATK 200, fBuffScale 0.5 and fBuffAdd 5 adds ToInt(105) to nATKAdd.
            switch (BuffData.cBuffType)
            {
                case 1: nATKAdd += Utility.ToInt(ActHero.nATK * BuffData.fBuffScale + BuffData.fBuffAdd); break;
                case 2: nDEFAdd += Utility.ToInt(ActHero.nDEF * BuffData.fBuffScale + BuffData.fBuffAdd); break;
                case 3: nHPAdd += Utility.ToInt(ActHero.nHPMax * BuffData.fBuffScale + BuffData.fBuffAdd); break;
                // Type 8 scales a fixed base of 10 instead of a hero stat: scale 0.5 and add 2
                // give ToInt(7).
                case 8: nSPAdd += Utility.ToInt(10 * BuffData.fBuffScale + BuffData.fBuffAdd); break;
                // Type 9 scales the hero's attack but stays a float with no rounding.
                case 9: fTREASUREAdd += ActHero.nATK * BuffData.fBuffScale + BuffData.fBuffAdd; break;
                case 17: fCritProbAdd += ActHero.fCRIT * BuffData.fBuffScale + BuffData.fBuffAdd; break;
                // Type 19 splits the record: fBuffScale goes to the rate and fBuffAdd, cast to
                // int, to the flat amount.
                case 19: fDmgToHPRate += BuffData.fBuffScale; fDmgToHPAdd += (int)BuffData.fBuffAdd; break;
                case 20: fEscapeRate += BuffData.fBuffScale; break;
                // Types 20 and 21 use only fBuffScale; any type not listed adds nothing.
                case 21: fOffsetRate += BuffData.fBuffScale; break;
            }
        }

        /// <summary>
        /// Needed before reusing an instance, since CalcAttr only adds to these fields.
        /// </summary>
        public void Reset()
        {
            nHPAdd = 0;
            nATKAdd = 0;
            nDEFAdd = 0;
            nSPAdd = 0;
            fTREASUREAdd = 0;
            fCritProbAdd = 0;
            fAntiPoisonRate = 0.0f;
            fDmgToHPRate = 0;
            fDmgToHPAdd = 0;
            fEscapeRate = 0;
            fOffsetRate = 0;
        }

        /// <summary>
        /// Builds a new object and leaves both inputs unchanged. Every listed bonus is summed
        /// except fOffsetRate.
        /// </summary>
        public static CBuffAttr AddBuffAttr(CBuffAttr aBuffAttr, CBuffAttr bBuffAttr)
        {
            CBuffAttr nBuffAttr = new CBuffAttr();
            nBuffAttr.nHPAdd = (aBuffAttr.nHPAdd + bBuffAttr.nHPAdd);
            nBuffAttr.nATKAdd = aBuffAttr.nATKAdd + bBuffAttr.nATKAdd;
            nBuffAttr.nDEFAdd = aBuffAttr.nDEFAdd + bBuffAttr.nDEFAdd;
            nBuffAttr.nSPAdd = aBuffAttr.nSPAdd + bBuffAttr.nSPAdd;
            nBuffAttr.fTREASUREAdd = aBuffAttr.fTREASUREAdd + bBuffAttr.fTREASUREAdd;
            nBuffAttr.fCritProbAdd = aBuffAttr.fCritProbAdd + bBuffAttr.fCritProbAdd;
            nBuffAttr.fAntiPoisonRate = aBuffAttr.fAntiPoisonRate + bBuffAttr.fAntiPoisonRate;
            nBuffAttr.fDmgToHPRate = aBuffAttr.fDmgToHPRate + bBuffAttr.fDmgToHPRate;
            nBuffAttr.fDmgToHPAdd = aBuffAttr.fDmgToHPAdd + bBuffAttr.fDmgToHPAdd;
            nBuffAttr.fEscapeRate = aBuffAttr.fEscapeRate + bBuffAttr.fEscapeRate;
            // fOffsetRate keeps the larger of the two instead of summing. Example: 0.2 and 0.3
            // give 0.3, not 0.5.
            if (aBuffAttr.fOffsetRate >= bBuffAttr.fOffsetRate)
            {
                nBuffAttr.fOffsetRate = aBuffAttr.fOffsetRate;
            }
            else
            {
                nBuffAttr.fOffsetRate = bBuffAttr.fOffsetRate;
            }
            
            return nBuffAttr;
        }
    }
    //------------------------------------------
    public class CBuff
    {
        public uint uXid;
        public _BUFFDATA_ BuffData;
        public int nDurTime;
        /// <summary>
        /// Defaults to 1; only the verify constructor sets another value.
        /// </summary>
        public float fprob = 1f;

        public CBuffAttr BuffAttr = new CBuffAttr();  

        /// <summary>
        /// buff
        /// </summary>
        /// <param name="t_uXid">BUFF ID</param>
        public CBuff(uint t_uXid, ProtoHero ActHero)
        {
            // Builds a buff from its record alone, with the hero's current stats as the base for
            // scaled bonuses.
            uXid = t_uXid;
            BuffData = GameData._BUFFDATA_.GetData(uXid);

            // When no record exists for the id, nDurTime stays 0 and BuffAttr stays all zero.
            if (BuffData != null)
            {
                nDurTime = BuffData.nBuffDur;

                BuffAttr.CalcAttr(ActHero, BuffData);
            }
        }

        /// <summary>
        /// buff
        /// </summary>
        public CBuff(TELRELIN.Network.Protocols.GameClient.GameServer.CBuffVerify verify, TELRELIN.Battle.CHero ActHero)
        {
            // Duration and probability come from the verify message rather than the buff record;
            // CalcAttr returns early if the record lookup gives null.
            uXid = verify.uXid;
            fprob = verify.fprob;
            nDurTime = verify.nDurTime;
            BuffData = GameData._BUFFDATA_.GetData(verify.uXid);
            BuffAttr.CalcAttr(ActHero, BuffData);
        }

        public CBuff(uint t_uXid, TELRELIN.Battle.CHero ActHero, bool EquipBuff, bool isWeapon)
        {
            uXid = t_uXid;
            BuffData = GameData._BUFFDATA_.GetData(uXid);
            if (BuffData != null)
            {
                // isWeapon picks the hero's weapon buff settings, otherwise the armor ones.
                if (isWeapon == true)
                {
                    nDurTime = ActHero.m_WeaponBuffData.nDuring;
                    // Duration and scale are written onto BuffData before CalcAttr, so the bonus
                    // uses the equipment values, not the table's.
                    BuffData.nBuffDur = ActHero.m_WeaponBuffData.nDuring;
                    if (ActHero.m_WeaponBuffData.cBufftype == 8) //武器技能8暂时用来作为连击
                    {
                        // For cBufftype 8 the equipment scale is divided by 10: fScale 5 becomes
                        // 0.5.
                        BuffData.fBuffScale = ActHero.m_WeaponBuffData.fScale/10;
                    }
                    else
                    {
                        BuffData.fBuffScale = ActHero.m_WeaponBuffData.fScale;
                    }       
                    BuffAttr.CalcAttr(ActHero, BuffData);
                }
                else
                {
                    nDurTime = ActHero.m_ArmorBuffData.nDuring;
                    BuffData.nBuffDur = ActHero.m_ArmorBuffData.nDuring;
                    if (ActHero.m_ArmorBuffData.cBufftype == 8) //护甲技能8暂时用来作为连击
                    {
                        BuffData.fBuffScale = ActHero.m_ArmorBuffData.fScale / 10;
                    }
                    else
                    {
                        BuffData.fBuffScale = ActHero.m_ArmorBuffData.fScale;
                    }
                    BuffAttr.CalcAttr(ActHero, BuffData);
                }
            }
        }
    }
    //------------------------------------------
    public class CSkill
    {
        public uint uXid;   // 如果为0 则 skill为无效skill
        public bool bCast;  // 技能是否搓招命中
        public _SKILLDATA_ SkillData;
        public _SKILLPICDATA_ SkillPicData;
        //---------------------------------------------------------------
		public CSkill(uint t_uXid)
		{
			// The record lookups happen at construction, via Init.
			uXid = t_uXid;
            Init();
		}
        //---------------------------------------------------------------
        public void Init()
        {
            // Can be called again after uXid changes. If no skill record exists, SkillData becomes
            // null and SkillPicData keeps its previous value.
            SkillData = _SKILLDATA_.GetData(uXid);
            if (SkillData != null)
            {
                SkillPicData = _SKILLPICDATA_.GetData(SkillData.uEffect);
            }
        }
    }
    //------------------------------------------
	public class ProtoHero
    {
        /// <summary>
        /// uXID is the hero record id; nLevel 0 makes Init skip every stat and skill calculation.
        /// </summary>
        public uint uXID = 0;
        public int nLevel = 0;
        public TELRELIN.GameData.CTeamPos TeamPos;

        // 战斗数!!!
        public int nHPMax;
        /// <summary>
        /// The WithLevel values are the level-scaled stats before equipment; Init computes them
        /// first and feeds them into the equipment formulas.
        /// </summary>
        public int nHPMaxWithLevel;
        public int nATK;
        public int nAtkWithLevel;
        public int nDEF;
        public int nDefWithLevel; 
        public float fCRIT;
        public float fCritWithLevel; 

        // 装备
        // !!!装备服务器端计算战力用
        public uint uWeapon = 0;  
        /// <summary>
        /// Per-stat values for weapon (uW...) and armor (uA...) that Init passes to
        /// GetHeroAttributeWithEquip with the matching level stat.
        /// </summary>
        public uint uWReinHP = 0;
        public uint uWReinATK = 0;
        public uint uWReinDEF = 0;
        public uint uWReinCRIT = 0;
        public uint uArmor = 0; 
        public uint uAReinHP = 0;
        public uint uAReinATK = 0;
        public uint uAReinDEF = 0;
        public uint uAReinCRIT = 0;

        public bool bAwakeSet = false;       //觉醒神圣套装效果
        public bool bAwakeSDSet = false;     //觉醒深渊套装效果

        // !!!XML数据类 计算一定要用xml值返回跟服务器相同的攻击力
        public _HERODATA_ XmlData;
        /// <summary>
        /// Group, equipment and skill references are filled in by Init.
        /// </summary>
        public _HEROGROUPDATA_ GroupData;
        public _EQUIPDATA_ WeaponData;
        public _EQUIPDATA_ ArmorData;
        public CSkill NSkill;//普通技能
        public CSkill AFSkill;//怒气技能
        public CSkill ARSkill;
        public CSkill PFSkill;
        public CSkill PRSkill;

        /// <summary>
        /// Leaves every stat zero and every reference null, because Init is not run.
        /// </summary>
        public ProtoHero() { }

        public ProtoHero(_BOSSSTATUSDATA_ aBossData)
        {
            // Builds a hero from a boss record: the boss id and level, a hero record converted
            // from the boss, the boss weapon and no armor.
            uXID = aBossData.id ;
            XmlData = _HERODATA_.BossTurnToHero(aBossData);
            nLevel = (int)aBossData.uLevel;

            uWeapon = aBossData.uWeapon;
            uWReinHP = 0;
            uWReinATK = 0;
            uWReinDEF = 0;
            uWReinCRIT = 0;

            uArmor = 0;
            uAReinHP = 0;
            uAReinATK = 0;
            uAReinDEF = 0;
            uAReinCRIT = 0;
            TeamPos = TELRELIN.GameData.CTeamPos.None;

            Init();

            // Runs after Init, so the boss's first normal skill replaces the AFSkill Init chose.
            // uNormalSkills needs at least one entry.
            AFSkill = new CSkill(aBossData.uNormalSkills[0]);
        }

        public ProtoHero(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA aDBHero)
        {
            uXID = aDBHero.uXID;
            XmlData = _HERODATA_.GetData(uXID);
            nLevel = aDBHero.nLevel;

            uWeapon = aDBHero.uWeapon;
            uWReinHP = aDBHero.uWReinHP;
            uWReinATK = aDBHero.uWReinATK;
            uWReinDEF = aDBHero.uWReinDEF;
            uWReinCRIT = aDBHero.uWReinCRIT;

            uArmor = aDBHero.uArmor;
            uAReinHP = aDBHero.uAReinHP;
            uAReinATK = aDBHero.uAReinATK;
            uAReinDEF = aDBHero.uAReinDEF;
            uAReinCRIT = aDBHero.uAReinCRIT;

            bAwakeSet = aDBHero.IsAwakeSet();
            bAwakeSDSet = aDBHero.IsAwakeSDSet();

            // Only bit 0 of uFlag is read; when set, the hero is placed at Main_1, otherwise at
            // None.
            if ((aDBHero.uFlag & 0x1) != 0)
            {
                TeamPos = TELRELIN.GameData.CTeamPos.Main_1;
            }
            else
            {
                TeamPos = TELRELIN.GameData.CTeamPos.None;
            }
            
            Init();
        }

        /// <summary>
        /// Takes every equipment value explicitly, then derives stats and skills through Init.
        /// </summary>
        public ProtoHero(uint uInputXmlID, int nInputLevel,  uint uInputWeapon, uint uInputWReinHP, uint uInputWReinATK, uint uInputWReinDEF, uint uInputWReinCRIT, uint uInputArmor, uint uInputAReinHP, uint uInputAReinATK, uint uInputAReinDEF, uint uInputAReinCRIT, TELRELIN.GameData.CTeamPos aTeamPos)
        {
            uXID = uInputXmlID;
            XmlData = _HERODATA_.GetData(uXID);
            nLevel = nInputLevel;

            uWeapon = uInputWeapon;
            uWReinHP = uInputWReinHP;
            uWReinATK = uInputWReinATK;
            uWReinDEF = uInputWReinDEF;
            uWReinCRIT = uInputWReinCRIT;

            uArmor = uInputArmor;
            uAReinHP = uInputAReinHP;
            uAReinATK = uInputAReinATK;
            uAReinDEF = uInputAReinDEF;
            uAReinCRIT = uInputAReinCRIT;

            TeamPos = aTeamPos;

            Init();
        }

        public ProtoHero(uint uInputXmlID, int nInputLevel, TELRELIN.GameData.CTeamPos aTeamPos)
        {
            uXID = uInputXmlID;
            XmlData = _HERODATA_.GetData(uXID);
            nLevel = nInputLevel;
            // Create must run before Init, so the record's default weapon and armor are used in
            // the stat formulas.
            Create();

            TeamPos = aTeamPos;

            Init();
        }

        /// <summary>
        /// Zeroes all equipment values, then takes uWeapon and uArmor from the hero record when one
        /// exists. The per-stat values stay 0.
        /// </summary>
        public void Create()
        {
            uWeapon = 0;
            uWReinHP = 0;
            uWReinATK = 0;
            uWReinDEF = 0;
            uWReinCRIT = 0;

            uArmor = 0;
            uAReinHP = 0;
            uAReinATK = 0;
            uAReinDEF = 0;
            uAReinCRIT = 0;

            if (XmlData != null)
            {
                uWeapon = XmlData.uWeapon;
                uArmor = XmlData.uArmor;
            }

        }

        /// <summary>
        /// 计算英雄的属性
        /// </summary>
        public void Init()
        {
            // With no hero record or a level of 0 or less, stats keep their old values and no
            // skills are built.
            if (XmlData != null && nLevel > 0)
            {
                GroupData = _HEROGROUPDATA_.GetData(XmlData.uPicid);

                // Missing equipment records are replaced by default-constructed ones, so the field
                // reads below never hit null.
                WeaponData = _EQUIPDATA_.GetData(uWeapon);
                if (WeaponData == null)
                {
                    WeaponData = new _EQUIPDATA_();
                }

                ArmorData = _EQUIPDATA_.GetData(uArmor);
                if (ArmorData == null)
                {
                    ArmorData = new _EQUIPDATA_();
                }
                //!!!important血量上限 = 基础血量上限 + [level-1] * 英雄强化值;取整向下取整
                nHPMaxWithLevel = Utility.ToInt(XmlData.nHP + (nLevel - 1) * XmlData.fHPRate);
                // Example: nHP 100, fHPRate 12.5 and level 5 give 100 + 4 × 12.5 = 150; a result
                // below 1 is raised to 1.
                if (nHPMaxWithLevel < 1)
                    //!!!important最低到1，不能是0
                    nHPMaxWithLevel = 1;

                //!!!important攻击力 = 基础攻击力 + [level-1] * 英雄强化值
                nAtkWithLevel = Utility.ToInt(XmlData.nATK + (nLevel - 1) * XmlData.fATKRate);


                //!!!important防御力 = 基础防御力 + [level-1] * 英雄强化值
                nDefWithLevel = Utility.ToInt(XmlData.nDEF + (nLevel - 1) * XmlData.fDEFRate);

                // Crit takes the record value with no per-level growth, unlike HP, attack and
                // defense.
                fCritWithLevel = XmlData.fCRIT;

                //!!!important生命=[[基础生命+（level-1)*英雄生命增长]*（1+英雄+武器+护甲生命增长百分比）+武器生命+护甲生命]*觉醒分支神圣套装效果1.0 或 深渊套装1.0然后向下取整
                nHPMax = CalculationsData.GetHeroAttributeWithEquip((int)GameData.AttributeType.HP, nHPMaxWithLevel, uWReinHP, uAReinHP, WeaponData.fHPRate, ArmorData.fHPRate, WeaponData.nHP, ArmorData.nHP, (bAwakeSet ? 1.0f : 1.0f), 0);

                //!!!important攻击=[[基础攻击+（level-1)*英雄攻击增长]*（1+英雄+武器+护甲攻击增长百分比）+武器攻击+护甲攻击]*觉醒分支神圣套装效果1.0 或 深渊套装1.0然后向下取整
				nATK = CalculationsData.GetHeroAttributeWithEquip((int)GameData.AttributeType.ATK, nAtkWithLevel, uWReinATK, uAReinATK, WeaponData.fATKRate, ArmorData.fATKRate, WeaponData.nATK, ArmorData.nATK, (bAwakeSet ? 1.0f : 1.0f), 0);

                //!!!important防御=[[基础防御+（level-1)*英雄防御增长]*（1+英雄+武器+护甲防御增长百分比）+武器防御+护甲防御]*觉醒分支神圣套装效果1.0 或 深渊套装1.0然后向下取整
                nDEF = CalculationsData.GetHeroAttributeWithEquip((int)GameData.AttributeType.DEF, nDefWithLevel, uWReinDEF, uAReinDEF, WeaponData.fDEFRate, ArmorData.fDEFRate, WeaponData.nDEF, ArmorData.nDEF, (bAwakeSet ? 1.0f : 1.0f), 0);

                //!!!important暴击=FLOOR((((基础暴击+(level-1)*英雄暴击增长)*暴击上限 + 暴击强化+武器暴击+护甲暴击) * (1 + 武器暴击增长百分比 + 护甲暴击增长百分比)) * 10000 + 0.5)/10000
                fCRIT = CalculationsData.GetHeroAttributeWithEquip(fCritWithLevel, uWReinCRIT, uAReinCRIT, WeaponData.fCRIT, ArmorData.fCRIT, (bAwakeSet ? 1.0f : 1.0f), 0);

                if (WeaponData != null)
                {
					// The normal skill comes from the weapon record, while the four skills below
					// come from the hero record.
					NSkill = new CSkill(WeaponData.uNSkill);
                }
                AFSkill = new CSkill(XmlData.uAFSkill);
                ARSkill = new CSkill(XmlData.uARSkill);
                PFSkill = new CSkill(XmlData.uPFSkill);
                PRSkill = new CSkill(XmlData.uPRSkill);
            }
        }

    }   
}
