/*
 * Builds and holds the battle state of one hero or boss unit: stats, HP and SP, team side and
 * slot, equipment-buff skills, and three dictionaries of active, passive and enemy-granted passive
 * buffs. Each constructor fills identity and equipment fields from its source (database record,
 * party layout, packed network data, boss tables or a hero XML record), sets TeamPos and m_cTeam,
 * and then calls Init, which finishes the stats and resets HP and SP. Buffs enter through the
 * three Add methods, which also record escape and damage-offset rates, and leave through
 * AntiDeBuff, AntiSleep and RemovePassiveBuff. HaveBuffType, HaveSyncType and CalcBuffAttr draw
 * from the shared BattleCalc.aRandom, so how many times and in what order they are called shapes
 * the random sequence of the whole battle. GetCHeroData and ArrayTrans pack heroes back into
 * CHeroData, which the CHeroData constructor turns back into a hero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;

namespace TELRELIN.Battle
{
    public class CHero : ProtoHero
    {
        /// <summary>
        /// Layout class chosen by SetUnitSize from how many main slots a wave fills and which slot
        /// this hero holds. A new hero starts at NORMAL, the zero value, and keeps it whenever
        /// SetUnitSize makes no assignment.
        /// </summary>
        public enum UnitSize
        {
            NORMAL = 0,
            SIZE_1, //一人旗
            SIZE_2_SET1_TOP, //2人英雄領導團隊右邊
            SIZE_2_SET1_BTM, //2人英雄領導團隊左邊
            SIZE_2_SET2_FRONT, //2人團隊[1]領導英雄在上方
            SIZE_2_SET2_BACK,//2人團隊[2]領導英雄在下方
            SIZE_1_SUB, //副英雄(單)
            SIZE_2_SUB, //副英雄(雙)
        }

        /// <summary>
        /// Both SP caps are 10, so the side check at the end of Init yields the same nSPMax for
        /// either team.
        /// </summary>
        public const int MAX_SP = 10;
        public const int MAX_SP_ENEMY = 10;
        public const int BASE_ROUND_ACTCNT = 1;

        /// <summary>
        /// Database unique id. Only the two database-record constructors set it, and the party
        /// constructor matches it against the party's slot ids; every other constructor leaves it
        /// at 0.
        /// </summary>
        public long lUniqID;
        /// <summary>
        /// Init overwrites this on every call, so the initializer only matters before Init runs.
        /// </summary>
        public int nSPMax = MAX_SP;
        public bool bActing;
        public bool bSwitching;
        public bool bTargeting;
        public bool bSkillCutIn;           //技能cut in flag
        public int nActCnt;
        /// <summary>
        /// Slot the hero currently acts from. Init copies TeamPos into it, and bFront, bUp and the
        /// position code in GetDebugInfo read this field rather than TeamPos, so the two can differ
        /// once the hero acts from another slot.
        /// </summary>
        public CTeamPos m_ActPos;
        public byte m_cTeam; //for battle calc, 1(left) or 2(right)
        public int nHP;
        public int nSP;
        /// <summary>
        /// When non-zero, Init looks up a special-name record with this id and adds its flat HP,
        /// ATK and DEF bonuses; an id with no record adds nothing.
        /// </summary>
        public uint uSPNameXID; //special name xid

        public UnitSize m_UnitSize;

        //BOSS data
        public _BOSSSTATUSDATA_ m_BossData;
        /// <summary>
        /// Each boss constructor sets only its own record, so at most one of these three boss
        /// fields is filled for any hero; the rest keep their default value.
        /// </summary>
        public _BOSSFIGHTDATA_ m_BossFightData;
        public _ADDENDUMBOSSDATA_ m_AddendumBossData;
        

        //Buff
        public Dictionary<uint, CBuff> m_Buffs = new Dictionary<uint, CBuff>(); //xid,buff data
        /// <summary>
        /// Passive buffs keyed by xid. AddPassiveBuff refuses new ones once nHP is zero or below,
        /// and CalcBuffAttr applies each one only when its fprob roll passes.
        /// </summary>
        public Dictionary<uint, CBuff> m_PassBuffs = new Dictionary<uint, CBuff>(); //xid,buff data
        /// <summary>
        /// Passive buffs received from the other side. They can be added with no HP check, and the
        /// status properties and CalcBuffAttr read them, while HaveBuffType and HaveSyncType do
        /// not.
        /// </summary>
        public Dictionary<uint, CBuff> m_EnemyPassBuffs = new Dictionary<uint, CBuff>(); //xid,buff data
        /// <summary>
        /// Sum of all buff attributes, rebuilt from nothing by CalcBuffAttr; it reflects the buff
        /// dictionaries only as of the last such call.
        /// </summary>
        public CBuffAttr m_BuffAttr = new CBuffAttr();
        /// <summary>
        /// Key of the sleep buff that AntiSleep most recently removed. AntiSleep is the only code
        /// here that writes it, and nothing here clears it again.
        /// </summary>
        public uint m_HaveSleepBuff;

        //ALLIANCE
        public TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus m_TechBonus = new TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus();

        //BLESS
        public Dictionary<uint, float> m_EscRates = new Dictionary<uint, float>();
        /// <summary>
        /// Like m_EscRates, keyed by buff xid and filled by the three Add methods from the buff's
        /// BuffAttr, for DAMAGE_OFFSET buffs here and ESCAPE buffs there. The first rate stored for
        /// a xid is kept even if the same xid later arrives through another dictionary.
        /// </summary>
        public Dictionary<uint, float> m_OffsetRates = new Dictionary<uint, float>();

        //ATTACK MISS
        public bool bMiss;

        //EQUIP_BUFF
        public TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_BUFF_DATA m_WeaponBuffData;
        /// <summary>
        /// Both equipment buff records stay null unless the source data has a non-zero cBufftype;
        /// GetCHeroData puts empty records in place of null ones when packing.
        /// </summary>
        public TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_BUFF_DATA m_ArmorBuffData;

        /// <summary>
        /// Skill record picked from a fixed table by side and slot whenever the matching equipment
        /// buff exists. It stays null when the side is neither 1 nor 2 or the slot is not one of
        /// Main_1 to Main_4, Sub_1 or Sub_2.
        /// </summary>
        public _SKILLDATA_ m_WeaponBuffSkill;
        public _SKILLDATA_ m_ArmorBuffSkill;
       

        /// <summary>
        /// Builds a hero from a database record with the party slot given as an index: 0 to 3 map
        /// to Main_1 to Main_4, and any other value leaves TeamPos as it was. Init runs last
        /// because it copies TeamPos into m_ActPos and scales the stats copied here, so side, slot
        /// and tech bonus must all be in place first.
        /// </summary>
        public CHero(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA aDBHero, TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus aTechBonus, int partyData, byte t_cTeam)
        {
            lUniqID = aDBHero.lUniqID;
            uXID = aDBHero.uXID;
            XmlData = _GAMEDATA_<uint, _HERODATA_>.GetData(uXID);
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
            uSPNameXID = aDBHero.uSPNameXID;

            bAwakeSet = aDBHero.IsAwakeSet();
            bAwakeSDSet = aDBHero.IsAwakeSDSet();

            switch (partyData)
            {
                case 0:
                   TeamPos = CTeamPos.Main_1;
                    break;
                case 1:
                   TeamPos = CTeamPos.Main_2;
                    break;
                case 2:
                   TeamPos = CTeamPos.Main_3;
                    break;
                case 3:
                   TeamPos = CTeamPos.Main_4;
                    break;
                default:
                    break;
            }

            // The field keeps its own default instance when null is passed, which matters because
            // Init multiplies by m_TechBonus scale fields without checking for null.
            if (aTechBonus != null)
            {
                m_TechBonus = aTechBonus;
            }

            m_cTeam = t_cTeam;

            // The equipment skill id depends on side and slot. Side 1 uses ids 43 to 48 for weapon
            // and 49 to 54 for armor, side 2 uses 31 to 36 and 37 to 42, each run in the order
            // Main_1, Main_2, Main_3, Main_4, Sub_1, Sub_2. Example: a side 2 hero in Main_3 with
            // a weapon buff gets record 33.
            if (aDBHero.pWBuff.cBufftype != 0)
            {
                // Starts as null, so any side or slot outside the table leaves m_WeaponBuffSkill
                // null even though m_WeaponBuffData has already been stored.
                _SKILLDATA_ aResult = null;
                m_WeaponBuffData = aDBHero.pWBuff;
                if (m_cTeam == 1)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)43);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)44);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)45);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)46);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)47);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)48);
                            break;
                        default:
                            break;
                    }
                }
                else if (m_cTeam == 2)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)31);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)32);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)33);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)34);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)35);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)36);
                            break;
                        default:
                            break;
                    }
                }

                m_WeaponBuffSkill = aResult;
            }

            // Same scheme as the weapon block, with the armor ids; the armor buff data is stored
            // before the lookup and kept whatever the lookup finds.
            if (aDBHero.pABuff.cBufftype != 0)
            {
                m_ArmorBuffData = aDBHero.pABuff;
                _SKILLDATA_ aResult = null;
                if (m_cTeam == 1)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)49);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)50);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)51);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)52);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)53);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)54);
                            break;
                        default:
                            break;
                    }
                }
                else if (m_cTeam == 2)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)37);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)38);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)39);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)40);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)41);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)42);
                            break;
                        default:
                            break;
                    }
                }

                m_ArmorBuffSkill = aResult;
            }
            Init();
        }

        /// <summary>
        /// Variant taking a party record: the hero's lUniqID is compared with the six party slots
        /// in the order Main_1, Main_2, Main_3, Main_4, Sub_1, Sub_2, and the first match wins. A
        /// null party or no match gives CTeamPos.None, which no case of the equipment-skill
        /// switches below matches.
        /// </summary>
        public CHero(TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA aDBHero, TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus aTechBonus, TELRELIN.Network.Protocols.GameClient.GameServer.DB_PARTY partyData, byte t_cTeam)
        {
            lUniqID = aDBHero.lUniqID;
            uXID = aDBHero.uXID;
            XmlData = _GAMEDATA_<uint, _HERODATA_>.GetData(uXID);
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
            uSPNameXID = aDBHero.uSPNameXID;

            bAwakeSet = aDBHero.IsAwakeSet();
            bAwakeSDSet = aDBHero.IsAwakeSDSet();

            if (partyData == null)
            {
                TeamPos = CTeamPos.None;
            }
            else
            {
                if (aDBHero.lUniqID == partyData.lMain1)
                {
                    TeamPos = CTeamPos.Main_1;
                }
                else if (aDBHero.lUniqID == partyData.lMain2)
                {
                    TeamPos = CTeamPos.Main_2;
                }
                else if (aDBHero.lUniqID == partyData.lMain3)
                {
                    TeamPos = CTeamPos.Main_3;
                }
                else if (aDBHero.lUniqID == partyData.lMain4)
                {
                    TeamPos = CTeamPos.Main_4;
                }
                else if (aDBHero.lUniqID == partyData.lSub1)
                {
                    TeamPos = CTeamPos.Sub_1;
                }
                else if (aDBHero.lUniqID == partyData.lSub2)
                {
                    TeamPos = CTeamPos.Sub_2;
                }
                else
                {
                    TeamPos = CTeamPos.None;
                }
            }

            if (aTechBonus != null)
            {
                m_TechBonus = aTechBonus;
            }

            //使用者隊伍: 1左 2右
            m_cTeam = t_cTeam;

            // Same side-and-slot table as the index-based constructor and the CHeroData
            // constructor; a change to the ids has to be made in all three to keep the results
            // matching.
            if (aDBHero.pWBuff.cBufftype != 0)
            {
                _SKILLDATA_ aResult = null;
                m_WeaponBuffData = aDBHero.pWBuff;
                if (m_cTeam == 1)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)43);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)44);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)45);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)46);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)47);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)48);
                            break;
                        default:
                            break;
                    }
                }
                else if (m_cTeam == 2)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)31);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)32);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)33);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)34);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)35);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)36);
                            break;
                        default:
                            break;
                    }
                }

                m_WeaponBuffSkill = aResult;
            }

            // Armor lookup with the same table as the other constructors; CTeamPos.None from a
            // failed party match leaves m_ArmorBuffSkill null.
            if (aDBHero.pABuff.cBufftype != 0)
            {
                m_ArmorBuffData = aDBHero.pABuff;
                _SKILLDATA_ aResult = null;
                if (m_cTeam == 1)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)49);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)50);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)51);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)52);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)53);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)54);
                            break;
                        default:
                            break;
                    }
                }
                else if (m_cTeam == 2)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)37);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)38);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)39);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)40);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)41);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)42);
                            break;
                        default:
                            break;
                    }
                }

                m_ArmorBuffSkill = aResult;
            }
            Init();
        }

        /// <summary>
        /// Builds from explicit level and equipment values. No database id, awakening flags,
        /// special name or equipment buffs are set, so Init applies only the tech bonus on top of
        /// the base stats, and both equipment skills stay null.
        /// </summary>
        public CHero(uint uInputXmlID, int nInputLevel, uint uInputWeapon, uint uInputWReinHP, uint uInputWReinATK, uint uInputWReinDEF, uint uInputWReinCRIT, uint uInputArmor, uint uInputAReinHP, uint uInputAReinATK, uint uInputAReinDEF, uint uInputAReinCRIT, CTeamPos aTeamPos, TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus aTechBonus, byte t_cTeam)
        {
            uXID = uInputXmlID;
            XmlData = _GAMEDATA_<uint, _HERODATA_>.GetData(uXID);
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

            // The caller supplies the slot directly, with no party lookup.
            TeamPos = aTeamPos;

            if (aTechBonus != null)
            {
                m_TechBonus = aTechBonus;
            }

            m_cTeam = t_cTeam;

            Init();
        }

        //打包軍備data
        public CHero(TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData aCHeroData,byte t_cTeam)
        {
            // Rebuilds a hero from a CHeroData packet, the counterpart of GetCHeroData, and takes
            // the tech bonus as sent. Equipment skills are derived again from side and slot rather
            // than carried in the packet, so the same packet gives different skill records on side
            // 1 and side 2.
            uXID = aCHeroData.uXid;
            XmlData = _GAMEDATA_<uint, _HERODATA_>.GetData(uXID);
            nLevel = aCHeroData.nLevel;
            uWeapon = aCHeroData.uWeapon;
            uWReinHP = aCHeroData.uWReinHP;
            uWReinATK = aCHeroData.uWReinATK;
            uWReinDEF = aCHeroData.uWReinDEF;
            uWReinCRIT = aCHeroData.uWReinCRIT;
            uArmor = aCHeroData.uArmor;
            uAReinHP = aCHeroData.uAReinHP;
            uAReinATK = aCHeroData.uAReinATK;
            uAReinDEF = aCHeroData.uAReinDEF;
            uAReinCRIT = aCHeroData.uAReinCRIT;

            // Cast from a byte without a range check; a value that is not a named CTeamPos falls
            // to the default case of every switch below and leaves both equipment skills null.
            TeamPos = (CTeamPos)aCHeroData.cTeamPos;
            m_TechBonus = aCHeroData.aTechBonus;

            m_cTeam = t_cTeam;
            uSPNameXID = aCHeroData.uSPNameXID;

            bAwakeSet = aCHeroData.bAwakeSet;
            bAwakeSDSet = aCHeroData.bAwakeSDSet;

            if (aCHeroData.m_WeaponBuffData.cBufftype != 0)
            {
                m_WeaponBuffData = aCHeroData.m_WeaponBuffData;
                _SKILLDATA_ aResult = null;
                if (m_cTeam == 1)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)43);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)44);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)45);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)46);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)47);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)48);
                            break;
                        default:
                            break;
                    }
                }
                // A separate if rather than else-if, but m_cTeam cannot be both 1 and 2, so the
                // result matches the other constructors.
                if (m_cTeam == 2)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)31);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)32);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)33);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)34);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)35);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)36);
                            break;
                        default:
                            break;
                    }
                }

                m_WeaponBuffSkill = aResult;
            }

            if (aCHeroData.m_ArmorBuffData.cBufftype != 0)
            {
                m_ArmorBuffData = aCHeroData.m_ArmorBuffData;
                _SKILLDATA_ aResult = null;
                if (m_cTeam == 1)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)49);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)50);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)51);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)52);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)53);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)54);
                            break;
                        default:
                            break;
                    }
                }
                else if (m_cTeam == 2)
                {
                    switch (TeamPos)
                    {
                        case CTeamPos.Main_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)37);
                            break;
                        case CTeamPos.Main_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)38);
                            break;
                        case CTeamPos.Main_3:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)39);
                            break;
                        case CTeamPos.Main_4:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)40);
                            break;
                        case CTeamPos.Sub_1:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)41);
                            break;
                        case CTeamPos.Sub_2:
                            aResult = _GAMEDATA_<UInt32, _SKILLDATA_>.GetData((UInt32)42);
                            break;
                        default:
                            break;
                    }
                }

                m_ArmorBuffSkill = aResult;
            }

            Init();
        }

        /// <summary>
        /// Builds a plain hero from an XML id and level. Create runs before TeamPos is assigned,
        /// and nHpPlus is passed to Init, where it multiplies the starting HP.
        /// </summary>
        public CHero(uint uInputXmlID, int nInputLevel, CTeamPos aTeamPos, TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus aTechBonus, byte t_cTeam, int nHpPlus = 1)
        {
            uXID = uInputXmlID;
            XmlData = _GAMEDATA_<uint, _HERODATA_>.GetData(uXID);
            nLevel = nInputLevel;
            Create();

            TeamPos = aTeamPos;

            if (aTechBonus != null)
            {
                m_TechBonus = aTechBonus;
            }

            m_cTeam = t_cTeam;

            Init(nHpPlus);
        }

        public CHero(_BOSSSTATUSDATA_ data, CTeamPos aTeamPos, TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus aTechBonus, byte t_cTeam) //BOSS data
        {
            // uXID comes from the hero-group record found by the boss's picture id, while XmlData
            // is converted from the boss record itself, so the two come from different tables.
            uXID = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(data.uPicid).uHeroXID;
            XmlData = _HERODATA_.BossTurnToHero(data);
            nLevel = (int)data.uLevel;
            Create();
            TeamPos = aTeamPos;

            if (aTechBonus != null)
            {
                m_TechBonus = aTechBonus;
            }
            m_cTeam = t_cTeam;

            Init();

            // Assigned after Init, so they replace whatever AFSkill and PFSkill held before. Only
            // the first entry of each array is used, and each array needs at least one element or
            // indexing throws.
            AFSkill = new CSkill(data.uNormalSkills[0]);
            PFSkill = new CSkill(data.uStatusSkills[0]);
            m_BossData = data;
        }

        /// <summary>
        /// Level is fixed at 1 and BossHP goes into the XML conversion; a single cAwaken value sets
        /// both awakening flags, true for any non-zero value.
        /// </summary>
        public CHero(_BOSSFIGHTDATA_ data, CTeamPos aTeamPos, TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus aTechBonus, byte t_cTeam, int BossHP) // Boss data
        {
            uXID = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(data.uPicID).uHeroXID;
            XmlData = _HERODATA_.BossFightTurnToHero(data, BossHP);
            nLevel = 1;
            Create();
            TeamPos = aTeamPos;

            if (aTechBonus != null)
            {
                m_TechBonus = aTechBonus;
            }
            m_cTeam = t_cTeam;

            bAwakeSet = (data.cAwaken == 0) ? false : true;
            bAwakeSDSet = (data.cAwaken == 0) ? false : true;
            Init();

            // As with the status boss, the skills are set after Init and replace whatever values
            // were there.
            AFSkill = new CSkill(data.uAfskill);
            PFSkill = new CSkill(data.uArskill);
            m_BossFightData = data;
        }


        /// <summary>
        /// Stage-task boss variant in the same order: XML converted from the record, level from
        /// nLevel, awakening from cAwaken, then Init, then the two skills.
        /// </summary>
        public CHero(_ADDENDUMBOSSDATA_ data, CTeamPos aTeamPos, TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus aTechBonus, byte t_cTeam) //關卡任務BOSS data
        {
            uXID = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(data.uPicID).uHeroXID;
            XmlData = _HERODATA_.AddendumBossTurnToHero(data);
            nLevel = data.nLevel;
            Create();
            TeamPos = aTeamPos;

            if (aTechBonus != null)
            {
                m_TechBonus = aTechBonus;
            }
            m_cTeam = t_cTeam;
            bAwakeSet = (data.cAwaken == 0) ? false : true;
            bAwakeSDSet = (data.cAwaken == 0) ? false : true;
            Init();

            AFSkill = new CSkill(data.uAfskill);
            PFSkill = new CSkill(data.uArskill);
            m_AddendumBossData = data;
        }

        /// <summary>
        /// 傳入XmlData在戰鬥中使用
        /// </summary>
        public CHero(_HERODATA_ data, CTeamPos aTeamPos, TELRELIN.Network.Protocols.GameClient.GameServer.TechBonus aTechBonus, byte t_cTeam)
        {
            // Uses a ready-made XML record as both the id source and the data, with level fixed at
            // 1; no equipment, special name or awakening is set.
            uXID = data.id;
            XmlData = data;
            nLevel = 1;
            Create();

            TeamPos = aTeamPos;

            if (aTechBonus != null)
            {
                m_TechBonus = aTechBonus;
            }

            m_cTeam = t_cTeam;

            Init();
        }

        /// <summary>
        /// Finishes the stats after a constructor has filled the fields: base.Init, then TeamPos
        /// copied to m_ActPos, then HP, ATK and DEF scaled by the tech bonus, then the special-name
        /// flat bonuses, which come after the scaling and so are not scaled. Example: nHPMax 1000
        /// with fHeroHpScale 0.1 becomes about 1100, and a name bonus of 50 makes it 1150.
        /// </summary>
        public void Init(int nHpPlus = 1)
        {
            base.Init();

            m_ActPos = TeamPos;

            // 遊戲科技屬性加成
            nHPMax = Utility.ToInt(nHPMax * (1f + m_TechBonus.fHeroHpScale));
            nATK = Utility.ToInt(nATK * (1f + m_TechBonus.fHeroAtkScale));
            nDEF = Utility.ToInt(nDEF * (1f + m_TechBonus.fHeroDefScale));

            if (uSPNameXID != 0)
            {
                _SPECIALNAMEDATA_ aData = _GAMEDATA_<UInt32, _SPECIALNAMEDATA_>.GetData(uSPNameXID);

                if (aData != null)
                {
                    nHPMax += aData.iEffectHP;
                    nATK += aData.iEffectATK;
                    nDEF += aData.iEffectDEF;
                }
            }

            // An nHpPlus of 1 or above multiplies the starting HP; 0 or below falls back to plain
            // nHPMax. Example: nHPMax 1150 with nHpPlus 3 gives nHP 3450, so nHP can start above
            // nHPMax and fHpRate above 1.
            if (nHpPlus >= 1)
            {
                nHP = nHPMax * nHpPlus;
            }
            else
            {
                nHP = nHPMax;
            }

            // SP always starts at 0 after Init, whatever it held before.
            nSP = 0; // 0表示不可施放，1~Max-1為可施放，Max為可施放且為Max
            nSPMax = (m_cTeam == BattleCalc.TeamIndex(false)) ? MAX_SP : MAX_SP_ENEMY;
        }

        /// <summary>
        /// Packs into a new CHeroData on every read. lUniqID, HP, SP and buffs are not in the
        /// packet, and the equipment skills are rebuilt by the receiving constructor from side and
        /// slot. Null equipment records become new empty ones so the receiver can read cBufftype
        /// without a null check.
        /// </summary>
        public TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData GetCHeroData
        {
            get
            {
                return new TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData
                {
                    uXid = uXID,
                    nLevel = nLevel,
                    uWeapon = uWeapon,
                    uWReinHP = uWReinHP,
                    uWReinATK = uWReinATK,
                    uWReinDEF = uWReinDEF,
                    uWReinCRIT = uWReinCRIT,
                    uArmor = uArmor,
                    uAReinHP = uAReinHP,
                    uAReinATK = uAReinATK,
                    uAReinDEF = uAReinDEF,
                    uAReinCRIT = uAReinCRIT,
                    cTeamPos = (byte)TeamPos,
                    aTechBonus = m_TechBonus,
                    uSPNameXID = uSPNameXID,
                    m_WeaponBuffData = (m_WeaponBuffData == null) ? new TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_BUFF_DATA() : m_WeaponBuffData,
                    m_ArmorBuffData = (m_ArmorBuffData == null) ? new TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_BUFF_DATA() : m_ArmorBuffData,
                    bAwakeSet = bAwakeSet,
                    bAwakeSDSet = bAwakeSDSet
                };
            }
        }

        /// <summary>
        /// Packs a whole array, skipping null entries, so the result can be shorter than the input
        /// and positions need not line up; the input array itself must not be null, since foreach
        /// over null throws.
        /// </summary>
        public static TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData[] ArrayTrans(CHero[] Heros)
        {
            List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData> result = new List<TELRELIN.Network.Protocols.GameClient.GameServer.CHeroData>();
            foreach (CHero item in Heros)
            {
                if (item != null)
                    result.Add(item.GetCHeroData);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Removes from m_Buffs every entry that is null, has no BuffData, or has cDebuff above 0,
        /// and returns their keys. The keys are copied to an array first so entries can be removed
        /// inside the loop. Passive dictionaries are not touched. Example: buffs {5: debuff, 7: not
        /// a debuff} returns [5] and keeps 7.
        /// </summary>
        public uint[] AntiDeBuff()
        {
            uint[] aKeys = m_Buffs.Keys.ToArray();
            List<uint> result = new List<uint>();

            foreach (var key in aKeys)
            {
                var value = m_Buffs[key];
                if (value == null)
                {
                    result.Add(key);
                    m_Buffs.Remove(key);
                    continue;
                }

                if (value.BuffData == null)
                {
                    result.Add(key);
                    m_Buffs.Remove(key);
                    continue;
                }

                if (value.BuffData.cDebuff > 0)
                {
                    result.Add(key);
                    m_Buffs.Remove(key);
                    continue;
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// 移除睡眠
        /// </summary>
        public uint[] AntiSleep()
        {
            // Same pattern as AntiDeBuff, removing null entries, entries without BuffData and
            // SLEEP buffs from m_Buffs only. If several sleep buffs are removed, m_HaveSleepBuff
            // ends with the key visited last, which follows the dictionary's enumeration order.
            uint[] aKeys = m_Buffs.Keys.ToArray();
            List<uint> result = new List<uint>();

            foreach (var key in aKeys)
            {
                var value = m_Buffs[key];

                if (value == null)
                {
                    result.Add(key);
                    m_Buffs.Remove(key);
                    continue;
                }

                if (value.BuffData == null)
                {
                    result.Add(key);
                    m_Buffs.Remove(key);
                    continue;
                }

                if (value.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.SLEEP)
                {
                    result.Add(key);
                    m_Buffs.Remove(key);
                    m_HaveSleepBuff = key;
                    continue;
                }
            }

            return result.ToArray();
        }

        public bool HaveBuffType(_BUFFDATA_.BuffType type)
        {
            // Passive buffs are checked before active ones, and m_EnemyPassBuffs is not checked at
            // all. Every NEGATIVE_RESIST entry reached makes its own random draw, so calling this
            // consumes BattleCalc.aRandom even when the answer is false. Each entry's BuffData is
            // read without a null check.
            foreach (var aPassBuff in m_PassBuffs.Values)
            {
                // An exact type match returns at once without a draw. A NEGATIVE_RESIST entry can
                // return true for any asked type: with fBuffScale 0.4, asking for DIZZY returns
                // true on a draw of 0.2 even with no DIZZY buff, and on a draw of 0.7 the search
                // goes on.
                if (aPassBuff.BuffData.cBuffType == (byte)type)
                {
                    return true;
                }
                else
                {
                    if (aPassBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.NEGATIVE_RESIST)
                    {
                        if (aPassBuff.BuffData.fBuffScale >= Utility.GetRandomFloat(BattleCalc.aRandom, 0, 1))
                        {
                            return true;
                        }
                    }
                }
            }

            // Active buffs are searched only when no passive entry has returned true, so each
            // passive NEGATIVE_RESIST entry has already used a draw by then.
            foreach (var aBuff in m_Buffs.Values)
            {
                if (aBuff.BuffData.cBuffType == (byte)type)
                {
                    return true;
                }
                else
                {
                    if (aBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.NEGATIVE_RESIST)
                    {
                        if (aBuff.BuffData.fBuffScale >= Utility.GetRandomFloat(BattleCalc.aRandom, 0, 1))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only STATE_SYNC entries roll, each with its own draw against fBuffScale. The first success
        /// ends the search, so the number of draws used depends on the order of the entries.
        /// </summary>
        public bool HaveSyncType()
        {
            // Passives are searched first, then active buffs; m_EnemyPassBuffs is not searched,
            // and BuffData is read without a null check. Example: one passive with fBuffScale 0.3
            // returns true on a draw of 0.25, while a draw of 0.5 moves on to the next entry.
            foreach (var aPassBuff in m_PassBuffs.Values)
            {
                if (aPassBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.STATE_SYNC)
                {
                    if (aPassBuff.BuffData.fBuffScale >= Utility.GetRandomFloat(BattleCalc.aRandom, 0, 1))
                    {
                        return true;
                    }
                }
            }

            foreach (var aBuff in m_Buffs.Values)
            {
                if (aBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.STATE_SYNC)
                {
                    if (aBuff.BuffData.fBuffScale >= Utility.GetRandomFloat(BattleCalc.aRandom, 0, 1))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds an active buff unless it or its BuffData is null or its xid is already present. A
        /// duplicate xid is rejected and the entry already there is kept, which the caller learns
        /// from the false result.
        /// </summary>
        public bool AddBuff(CBuff aBuff)
        {
            if (aBuff == null)
                return false;
            if (aBuff.BuffData == null)
                return false;

            CBuff aResult = null;
            if (m_Buffs.TryGetValue(aBuff.uXid, out aResult))
            {
                return false;
            }
            else
            {
                m_Buffs.Add(aBuff.uXid, aBuff);
                // ESCAPE and DAMAGE_OFFSET buffs also store their rate under the same xid;
                // BuffAttr is read here without a check, so buffs of these two types need it set.
                if (aBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.ESCAPE)
                {
                    if (!m_EscRates.ContainsKey(aBuff.uXid))
                    {
                        m_EscRates.Add(aBuff.uXid, aBuff.BuffAttr.fEscapeRate);
                    }
                }

                // 增加躲避機率
                if (aBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.DAMAGE_OFFSET)
                {
                    if (!m_OffsetRates.ContainsKey(aBuff.uXid))
                    {
                        m_OffsetRates.Add(aBuff.uXid, aBuff.BuffAttr.fOffsetRate);
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Same rules as AddBuff for the passive dictionary, plus a refusal when nHP is zero or
        /// below, so a defeated hero gains no new passives.
        /// </summary>
        public bool AddPassiveBuff(CBuff aBuff)
        {
            if (nHP <= 0) //已死亡
            {
                return false;
            }
            if (aBuff == null)
                return false;
            if (aBuff.BuffData == null)
                return false;

            if (m_PassBuffs.ContainsKey(aBuff.uXid))
            {
                return false;
            }
            else
            {
                m_PassBuffs.Add(aBuff.uXid, aBuff);
                if (aBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.ESCAPE)
                {
                    if (!m_EscRates.ContainsKey(aBuff.uXid))
                    {
                        m_EscRates.Add(aBuff.uXid, aBuff.BuffAttr.fEscapeRate);
                    }
                }

                // 增加躲避機率
                if (aBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.DAMAGE_OFFSET)
                {
                    if (!m_OffsetRates.ContainsKey(aBuff.uXid))
                    {
                        m_OffsetRates.Add(aBuff.uXid, aBuff.BuffAttr.fOffsetRate);
                    }
                }
                
                return true;
            }
        }

        /// <summary>
        /// Same rules for buffs from the other side, but with no HP check, so these can still be
        /// added to a defeated hero.
        /// </summary>
        public bool AddEnemyPassiveBuff(CBuff aBuff)
        {
            if (aBuff == null)
                return false;
            if (aBuff.BuffData == null)
                return false;

            if (m_EnemyPassBuffs.ContainsKey(aBuff.uXid))
            {
                return false;
            }
            else
            {
                m_EnemyPassBuffs.Add(aBuff.uXid, aBuff);
                if (aBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.ESCAPE)
                {
                    if (!m_EscRates.ContainsKey(aBuff.uXid))
                    {
                        m_EscRates.Add(aBuff.uXid, aBuff.BuffAttr.fEscapeRate);
                    }
                }

                // 增加躲避機率
                if (aBuff.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.DAMAGE_OFFSET)
                {
                    if (!m_OffsetRates.ContainsKey(aBuff.uXid))
                    {
                        m_OffsetRates.Add(aBuff.uXid, aBuff.BuffAttr.fOffsetRate);
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Only m_PassBuffs changes; false means the xid was not present.
        /// </summary>
        public bool RemovePassiveBuff(uint xid)
        {
            if (m_PassBuffs.ContainsKey(xid))
            {
                m_PassBuffs.Remove(xid);
                return true;
            }
            return false;
        }

        //從波次資料中計算此英雄的占位大小
        public void SetUnitSize(_WAVEDATA_ waveData)
        {
            // Since && binds tighter than ||, this recalculates only when waveData is not null and
            // either nBerserkRound is above 0 or BattleCalc.bisHitWall is set; otherwise
            // m_UnitSize keeps its value, apart from the Addendum_1 rule at the end.
            if (waveData != null && waveData.nBerserkRound > 0 || (waveData != null && BattleCalc.bisHitWall) )
            {
                // Collects which of the four main hero slots the wave fills, numbered 1 to 4;
                // counts of 0, 3 or 4 assign nothing below.
                List<int> iKeys = new List<int>();
                if (waveData.uMainHero1 > 0) iKeys.Add(1);
                if (waveData.uMainHero2 > 0) iKeys.Add(2);
                if (waveData.uMainHero3 > 0) iKeys.Add(3);
                if (waveData.uMainHero4 > 0) iKeys.Add(4);

                if (iKeys.Count == 1)
                {
                    // With one filled slot, sub heroes and Addendum_1 get SIZE_1_SUB and every
                    // other slot, None included, gets SIZE_1.
                    if (TeamPos == CTeamPos.Sub_1 || TeamPos == CTeamPos.Sub_2 || TeamPos == CTeamPos.Addendum_1) //單人情況下副英雄和關卡任務英雄為單人旗
                    {
                        m_UnitSize = UnitSize.SIZE_1_SUB;
                    }
                    else //不是副英雄的都單人旗
                    {
                        m_UnitSize = UnitSize.SIZE_1;
                    }
                }
                else if (iKeys.Count == 2)
                {
                    // With two filled slots the size depends on this hero's slot and its partner.
                    // Example: for slots {1,2}, Main_1 gets SIZE_2_SET2_FRONT and Main_2
                    // SIZE_2_SET2_BACK; for slots {1,3}, Main_1 gets SIZE_2_SET1_TOP and Main_3
                    // SIZE_2_SET1_BTM. A pair with no branch here, such as {1,4}, leaves the value
                    // unchanged.
                    if (TeamPos == CTeamPos.Main_1)
                    {
                        if (iKeys.Contains(2))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SET2_FRONT; //領導在上
                        }
                        else if (iKeys.Contains(3))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SET1_TOP; //領導在右
                        }
                    }
                    else if (TeamPos == CTeamPos.Main_2)
                    {
                        if (iKeys.Contains(1))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SET2_BACK; //領導在下
                        }
                        else if (iKeys.Contains(4))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SET1_TOP; //領導在右
                        }
                    }
                    else if (TeamPos == CTeamPos.Main_3)
                    {
                        if (iKeys.Contains(1))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SET1_BTM; //領導在左
                        }
                        else if (iKeys.Contains(4))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SET2_FRONT; //領導在上
                        }
                    }
                    else if (TeamPos == CTeamPos.Main_4)
                    {
                        if (iKeys.Contains(2))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SET1_BTM; //領導在左
                        }
                        else if (iKeys.Contains(3))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SET2_BACK; //領導在下
                        }
                    }
                    else if (TeamPos == CTeamPos.Sub_1)
                    {
                        // A sub hero gets SIZE_2_SUB for the pairs {1,2}, {1,3}, {2,4} and {3,4};
                        // for {1,4} and {2,3} nothing is assigned. Sub_2 below uses the same
                        // pairs.
                        if (iKeys.Contains(1) && iKeys.Contains(2))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SUB;
                        }
                        else if (iKeys.Contains(1) && iKeys.Contains(3))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SUB;
                        }
                        else if (iKeys.Contains(2) && iKeys.Contains(4))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SUB;
                        }
                        else if (iKeys.Contains(3) && iKeys.Contains(4))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SUB;
                        }
                    }
                    else if (TeamPos == CTeamPos.Sub_2)
                    {
                        if (iKeys.Contains(1) && iKeys.Contains(2))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SUB;
                        }
                        else if (iKeys.Contains(1) && iKeys.Contains(3))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SUB;
                        }
                        else if (iKeys.Contains(2) && iKeys.Contains(4))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SUB;
                        }
                        else if (iKeys.Contains(3) && iKeys.Contains(4))
                        {
                            m_UnitSize = UnitSize.SIZE_2_SUB;
                        }
                    }
                }
            }
            // 關卡任務的英雄都是一人旗
            if (TeamPos == CTeamPos.Addendum_1)
            {
                // Runs even when the block above was skipped or waveData is null, so an Addendum_1
                // hero always ends as SIZE_1_SUB.
                m_UnitSize = UnitSize.SIZE_1_SUB;
            }
        }

        /// <summary>
        /// This test and bUp both go through m_ActPos, the slot the hero acts from, not the
        /// assigned TeamPos.
        /// </summary>
        public bool bFront
        {
            get
            {
                return TransData.IsFront(m_ActPos);
            }
        }

        public bool bUp
        {
            get
            {
                return TransData.IsUp(m_ActPos);
            }
        }

        /// <summary>
        /// Float division, so an nHPMax of 0 yields infinity or NaN rather than an exception.
        /// Example: 550 of 1100 gives 0.5, and starting HP raised by nHpPlus gives values above 1.
        /// </summary>
        public float fHpRate
        {
            get
            {
                return (float)nHP / (float)nHPMax;
            }
        }

        /// <summary>
        /// This and the five status flags after it scan active, passive and other-side passive
        /// buffs, skip null entries, and make no random draw, unlike HaveBuffType, so a
        /// NEGATIVE_RESIST buff has no effect on them.
        /// </summary>
        public bool bDizzy
        {
            get
            {
                foreach (var one in m_Buffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.DIZZY)
                            return true;
                    }
                }
                foreach (var one in m_PassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.DIZZY)
                            return true;
                    }
                }
                foreach (var one in m_EnemyPassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.DIZZY)
                            return true;
                    }
                }

                return false;
            }
        }

        public bool bStone
        {
            get
            {
                foreach (var one in m_Buffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.STONE)
                            return true;
                    }
                }
                foreach (var one in m_PassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.STONE)
                            return true;
                    }
                }
                foreach (var one in m_EnemyPassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.STONE)
                            return true;
                    }
                }

                return false;
            }
        }

        public bool bSilent
        {
            get
            {
                foreach (var one in m_Buffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.SILENT)
                            return true;
                    }
                }
                foreach (var one in m_PassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.SILENT)
                            return true;
                    }
                }
                foreach (var one in m_EnemyPassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.SILENT)
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Stays true while a SLEEP buff remains in any of the three dictionaries; AntiSleep
        /// removes sleep only from m_Buffs.
        /// </summary>
        public bool bSleep
        {
            get
            {
                foreach (var one in m_Buffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.SLEEP)
                            return true;
                    }
                }
                foreach (var one in m_PassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.SLEEP)
                            return true;
                    }
                }
                foreach (var one in m_EnemyPassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.SLEEP)
                            return true;
                    }
                }

                return false;
            }
        }

        public bool bResistDamage
        {
            get
            {
                foreach (var one in m_Buffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.RESIST_DAMAGE)
                            return true;
                    }
                }
                foreach (var one in m_PassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.RESIST_DAMAGE)
                            return true;
                    }
                }
                foreach (var one in m_EnemyPassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.RESIST_DAMAGE)
                            return true;
                    }
                }

                return false;
            }
        }

        public bool bHitMe
        {
            get
            {
                foreach (var one in m_Buffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.HIT_ME)
                            return true;
                    }
                }
                foreach (var one in m_PassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.HIT_ME)
                            return true;
                    }
                }
                foreach (var one in m_EnemyPassBuffs.Values)
                {
                    if (one != null && one.BuffData != null)
                    {
                        if (one.BuffData.cBuffType == (byte)_BUFFDATA_.BuffType.HIT_ME)
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Rebuilds m_BuffAttr: reset, then every active buff, then passive and other-side passive
        /// buffs that pass their fprob roll. A buff with fprob exactly 1 always applies and uses no
        /// draw; any other value draws once and is skipped when the draw exceeds fprob. Example:
        /// fprob 0.25 applies on a draw of 0.2 and is skipped on 0.6, so repeated calls can give
        /// different totals.
        /// </summary>
        public void CalcBuffAttr()
        {
            m_BuffAttr.Reset();

            foreach (var one in m_Buffs.Values)
            {
                if (one != null && one.BuffAttr != null)
                {
                    // The return value of AddBuffAttr is stored back each time, so m_BuffAttr may
                    // end up as a different object after this call; references taken to it
                    // beforehand may not see the new totals.
                    m_BuffAttr = CBuffAttr.AddBuffAttr(m_BuffAttr, one.BuffAttr);
                }
            }
            foreach (var one in m_PassBuffs.Values)
            {
                if (one != null && one.BuffAttr != null)
                {
                    if (one.fprob != 1)
                    {
                        float aRand = Utility.GetRandomFloat(BattleCalc.aRandom, 0, 1);

                        if (aRand > one.fprob)
                        {
                            continue;
                        }
                    }
                    m_BuffAttr = CBuffAttr.AddBuffAttr(m_BuffAttr, one.BuffAttr);
                }
            }
            foreach (var one in m_EnemyPassBuffs.Values)
            {
                if (one != null && one.BuffAttr != null)
                {
                    if(one.fprob != 1) 
                    {
                        float aRand = Utility.GetRandomFloat(BattleCalc.aRandom, 0, 1);

                        if (aRand > one.fprob)
                        {
                            continue;
                        }
                    }
                    m_BuffAttr = CBuffAttr.AddBuffAttr(m_BuffAttr, one.BuffAttr);
                }
            }
        }

        /// <summary>
        /// Builds a short label: L for side 1 and R for any other side, the numeric TeamPos, a
        /// position code taken from m_ActPos, and the hero's debug name. Because the number and the
        /// code come from different fields, a hero acting from another slot shows both, e.g. a side
        /// 2 hero whose TeamPos is Main_1 while m_ActPos is Main_3 prints R, then the Main_1
        /// number, then -DF: and the name.
        /// </summary>
        public string GetDebugInfo()
        {
            string aPosDesc;
            switch (m_ActPos)
            {
                case CTeamPos.Main_1:
                    aPosDesc = "TF";
                    break;
                case CTeamPos.Main_2:
                    aPosDesc = "TB";
                    break;
                case CTeamPos.Main_3:
                    aPosDesc = "DF";
                    break;
                case CTeamPos.Main_4:
                    aPosDesc = "DB";
                    break;
                case CTeamPos.Sub_1:
                    aPosDesc = "S1";
                    break;
                case CTeamPos.Sub_2:
                    aPosDesc = "S2";
                    break;
                default:
                    aPosDesc = "NA";
                    break;
            }
            return string.Format("{0}{1}-{2}:{3}", m_cTeam == 1 ? "L" : "R", (byte)TeamPos, aPosDesc, _HERODATA_.GetDebugName(uXID));
        }
    }
}
