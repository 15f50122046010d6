/*
 * Defines one hero row, whose fields are each set by a static base-class getter given a column
 * name, plus static rules that turn player heroes into costs, prices, charm, melting experience
 * and level caps. Player heroes arrive as DB_HERO_DATA and are resolved to their row by uXID
 * through GetData. Rank is the key most rules switch on: charm, melting experience and melting
 * cost each use a fixed table for ranks 1 to 10, and ranks outside it add nothing. Three
 * converters build a hero from boss rows by creating a fresh instance and overwriting its fields,
 * so the constructor's price clamp runs first and the converters then set the price to 0.
 */
using System;
using System.Text;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using XmlCombineType = TELRELIN.GameData._COMBINEDATA_.Type;



namespace TELRELIN.GameData
{
    /// <summary>
    /// Most static helpers here skip the hero or return 0 or false when GetData finds no row for an
    /// ID.
    /// </summary>
    public class _HERODATA_ : _GAMEDATA_<_HERODATA_>
    {
        #region Constants
        /// <summary>
        /// 每段强化阶段的最大等级
        /// </summary>
        public const uint MAX_LV_PER_RANK = 5;
        /// <summary>
        /// 初始化段强化阶段的最大等级
        /// </summary>
        public const uint MAX_LV_BASE_RANK = 20;
        /// <summary>
        /// 成长段使用金钱投入进阶时增加的进阶成功率
        /// </summary>
        public const int RANK_UP_PROB_PER_RANK_MONEY = 100;
        /// <summary>
        /// 成长段使用点卷投入进阶时增加的进阶成功率
        /// </summary>
        public const int RANK_UP_PROB_PER_RANK_POINT = 100;
        /// <summary>
        /// 起始段使用金钱投入时增加的进阶成功率
        /// </summary>
        public const int RANK_UP_PROB_BASE_RANK_MONEY = 50;
        /// <summary>
        /// 起始段使用点卷投入时增加的进阶成功率
        /// </summary>
        public const int RANK_UP_PROB_BASE_RANK_POINT = 100;



        /// <summary>
        /// 觉醒可以继续突破的等级
        /// </summary>
        public const int HERO_LIMIT_UP_RANK = 58;
        /// <summary>
        /// 人物每阶段上限
        /// </summary>
        public const int HERO_LIMIT_UP = 10;



        /// <summary>
        /// 都城特供突破卡ID的
        /// </summary>
        public static uint[] SP_RANKUP_HERO = { 1, 101, 201, 301, 401, 501,601 };

        //1级神、2级仙、3级皇帝、4级宰相、5级元帅、6级大元帅、7级武将
        public enum Rank : byte { GOD = 1, IMMORTAL, EMPEROR, PRIMEMINISTER, COMMANDER, GENERAL, SOLDIER }

        /// <summary>
        /// These numbers are what cRankType stores. The boss converters map an awaken value of 1 to
        /// MAGIC_AWAKENING (2) and 2 to NORMAL_AWAKENING (1), the reverse of their numeric order.
        /// </summary>
        public enum RankType : byte
        {
            NORMAL = 0,                 //普通
            NORMAL_AWAKENING = 1,       //自己觉醒
            MAGIC_AWAKENING = 2,        //拥有对方的力量觉醒的

        }
        #endregion

        /// <summary>
        /// Unlike the other fields it has no column initializer, so it holds null until something
        /// assigns it.
        /// </summary>
        public string pComment;

        /// <summary>
        /// 图片ID
        /// </summary>
        public UInt32 uPicid = GetUInt("pic_id");
        /// <summary>
        /// 名字
        /// </summary>
        public string pName = GetString("name");
        /// <summary>
        /// 魔神阶级 (1~7)
        /// </summary>
        public byte cRank = GetByte("rank");
        /// <summary>
        /// 阶级种类（0：领域，1：极限觉醒，2：无限觉醒　）
        /// </summary>
        public byte cRankType = GetByte("rank_type");
        /// <summary>
        /// 魔神水晶
        /// </summary>
        public UInt32 uCost = GetUInt("cost");
        /// <summary>
        /// 镍币价格
        /// </summary>
        private int nMoneyPrice = GetInt("money_price");
        /// <summary>
        /// 魔神属性
        /// </summary>
        public byte cAttrib = GetByte("attrib");
        /// <summary>
        /// 英雄转职属性 千分比
        /// </summary>
        public byte cRadio = GetByte("radio");
        /// <summary>
        /// 一般技能ID
        /// </summary>
        public UInt32 uAFSkill = GetUInt("afskill");
        /// <summary>
        /// 一般技能觉醒ID
        /// </summary>
        public UInt32 uARSkill = GetUInt("arskill");
        /// <summary>
        /// 绝招技能ID
        /// </summary>
        public UInt32 uPFSkill = GetUInt("pfskill");
        /// <summary>
        /// 绝招技能觉醒ID
        /// </summary>
        public UInt32 uPRSkill = GetUInt("prskill");
        /// <summary>
        /// 基础HP
        /// </summary>
        public Int32 nHP = GetInt("hp");
        /// <summary>
        /// 基础HPRate
        /// </summary>
        public float fHPRate = GetFloat("hprate");
        /// <summary>
        /// 基础攻击力
        /// </summary>
        public Int32 nATK = GetInt("atk");
        /// <summary>
        /// 基础攻击力Rate
        /// </summary>
        public float fATKRate = GetFloat("atkrate");
        /// <summary>
        /// 基础防御力
        /// </summary>
        public Int32 nDEF = GetInt("def");
        /// <summary>
        /// 基础防御力Rate
        /// </summary>
        public float fDEFRate = GetFloat("defrate");
        /// <summary>
        /// 基础会心
        /// </summary>
        public float fCRIT = GetFloat("crit");
        /// <summary>
        /// 进阶道具ID =>消耗点卷
        /// </summary>
        public UInt32 uRankUp = GetUInt("rankup");
        /// <summary>
        /// 进阶道具
        /// </summary>
        public UInt32[] uRankUpItems = GetUIntToArray("rankup_item", 5);
        /// <summary>
        /// 进阶道具数量
        /// </summary>
        public int[] nRankUpItemNum = GetintToArray("rankup_item_num", 5);
        /// <summary>
        /// 每段 觉醒 进阶道具ID =>消耗点卷
        /// </summary>
        public UInt32 uRankUp2 = GetUInt("rankup2");
        /// <summary>
        /// 每段觉醒 道具
        /// </summary>
        public UInt32[] uRankUp2Items = GetUIntToArray("rankup2_item", 3);
        /// <summary>
        /// 每段 觉醒 进阶道具数量
        /// </summary>
        public int[] uRankUp2ItemNum = GetintToArray("rankup2_item_num", 3);
        /// <summary>
        /// 无限觉醒 进阶道具ID =>消耗点卷
        /// </summary>
        public UInt32 uRankUp3 = GetUInt("rankup3");
        /// <summary>
        /// 无限觉醒道具
        /// </summary>
        public UInt32[] uRankUp3Items = GetUIntToArray("rankup3_item", 3);
        /// <summary>
        /// 无限觉醒进阶道具数量
        /// </summary>
        public int[] uRankUp3ItemNum = GetintToArray("rankup3_item_num", 3);

        /// <summary>
        /// 升阶熔炼出售值
        /// </summary>
        public UInt32 uExp = GetUInt("exp");
        /// <summary>
        /// 武器装备
        /// </summary>
        public UInt32 uWeapon = GetUInt("weapon");
        /// <summary>
        /// 防具装备
        /// </summary>
        public UInt32 uArmor = GetUInt("armor");

        /// <summary>
        /// Field initializers have already run, so the price read from the row is set. A price of
        /// zero or below is raised to 1; for example, a row whose money_price is -5 or 0 sells for
        /// 1.
        /// </summary>
        public _HERODATA_()
        {
            if (nMoneyPrice <= 0)
            {
                nMoneyPrice = 1;
            }

        }

        /// <summary>
        /// 计算不同阶往上升所必需的经验值
        /// </summary>
        /// <param name="t_cRank"></param>
        /// <returns></returns>
        public static uint RankExp(byte t_cRank)
        {
            // Computes 2 to the power of the rank, times 150, in floating point, then truncates.
            // Rank 0 gives 150, rank 1 gives 300 and rank 3 gives 1200.
            return (uint)(Math.Pow(2, t_cRank) * 150.0f);
        }

        /// <summary>
        /// 计算同阶突破成功率
        /// </summary>
        /// <param name="t_cMainRank">主</param>
        /// <param name="t_cSubRank">被吃的</param>
        /// <returns>成功率（0～100）</returns>
        public static int RankUpProb(byte t_cMainRank, byte t_cSubRank, bool bPoint = false)
        {
            // Eating a lower-ranked hero never succeeds: a main rank above the sub rank returns 0
            // at once.
            if (t_cMainRank > t_cSubRank)
            {
                return 0;
            }
            int nProb = 0;
            if (!bPoint)
            {
                // The whole expression is integer arithmetic before the float cast, so fractions
                // are lost. For example, main 2 and sub 4 give (2*100+50)/2 = 125, later capped to
                // 100, and equal ranks 3 and 3 give 50/3 = 16. A main rank of 0 divides by zero
                // and throws.
                nProb = Utility.ToInt((float)(((t_cSubRank - t_cMainRank) * RANK_UP_PROB_PER_RANK_MONEY + RANK_UP_PROB_BASE_RANK_MONEY) / t_cMainRank));
            }
            else
            {
                // Point investment uses a base of 100 instead of 50. For example, equal ranks 2
                // and 2 give 100/2 = 50, and main 1 with sub 2 gives 200/1 = 200 before the cap.
                nProb = Utility.ToInt((float)(((t_cSubRank - t_cMainRank) * RANK_UP_PROB_PER_RANK_POINT + RANK_UP_PROB_BASE_RANK_POINT) / t_cMainRank));
            }

            // Only an upper cap is needed, because the numerator is positive whenever the main
            // rank is not above the sub rank.
            if (nProb > 100)
            { 
                nProb = 100;
            }
            return nProb;
        }

        /// <summary>
        /// Returns the price after the constructor's clamp, so a table row yields at least 1, while
        /// heroes built by the converters yield 0.
        /// </summary>
        public int SellPrice()
        {
            return nMoneyPrice;
        }

        /// <summary>
        /// 获得队伍魔神水晶消耗
        /// </summary>
        /// <param name="totalHeros"></param>
        /// <returns></returns>
        public static uint GetTotalCost(DB_HERO_DATA[] totalHeros)
        {
            // A null array costs nothing. Each element is wrapped in a ProtoHero to read its team
            // position and its table row.
            if (totalHeros == null)
            {
                return 0;
            }
            uint temp = 0;
            foreach (DB_HERO_DATA item in totalHeros)
            {
                ProtoHero temphero = new ProtoHero(item);
                // Only heroes placed in a team position count, and the cost comes from the row
                // reached through ProtoHero's XmlData.
                if (temphero.TeamPos != CTeamPos.None)
                {
                    temp += temphero.XmlData.uCost;
                }
            }
            return temp;
        }

        public int GetCommission(DB_HERO_DATA aHeros)
        {
            if (aHeros == null)
            {
                return 0;
            }
            int temp = 0;
            // Level times 2500 plus the row's rank times 10000. For example, level 12 at rank 3
            // gives 30000 + 30000 = 60000.
            temp = aHeros.nLevel * 2500 + _HERODATA_.GetData(aHeros.uXID).cRank * 10000;
            return temp;
        }
        #region 返回的是本地字符串标识，该类已经走多次重构
        public static string GetRankString(byte cInputRank)
        {
            // Ranks 0 to 10 select string entries offset from 136, so rank 0 gives entry 136 and
            // rank 10 gives entry 146. Any rank above 10 gives an empty string.
            return cInputRank <= _HERODATA_.HERO_LIMIT_UP ? _STRINGDATA_.GetString(136u + cInputRank) : string.Empty;
        }

        /// <summary>
        /// 根据职业得到职业名称
        /// </summary>
        /// <param name="cAttrib"></param>
        /// <returns></returns>
        public static string GetJobString(byte cAttrib)
        {
            // Attribute values 1 to 3 select an icon name. A value of 0 or anything above 3 gives
            // an empty string.
            switch (cAttrib)
            {
                case 1:
                    return "jobicon_R";
                case 2:
                    return "jobicon_G";
                case 3:
                    return "jobicon_B";
                default:
                    return string.Empty;

            }
        }
        #endregion
        /// <summary>
        /// 计算最大等级
        /// </summary>
        /// <param name="cInputRank"></param>
        /// <param name="cHeroType"></param>
        /// <returns></returns>
        public int GetLvMax(byte cInputRank, byte cHeroType, int nPlayerRank = 0)
        {
            int nLevel = 0;
            // The method reads only its arguments, not any field of this row. The base cap is 20
            // plus 5 per rank, so rank 4 gives 40.
            nLevel += cInputRank * 5 + 20;

            // A player rank of 58 or more raises the cap by a further 10, whatever the hero rank.
            if (nPlayerRank >= _HERODATA_.HERO_LIMIT_UP_RANK)
            {
                nLevel += _HERODATA_.HERO_LIMIT_UP;
            }

            // Only at hero rank exactly 10, either awakened type adds another 10. For example,
            // rank 10, awakened, with player rank 60 gives 70 + 10 + 10 = 90.
            if (cInputRank == _HERODATA_.HERO_LIMIT_UP)
            {
                if (cHeroType == (byte)_HERODATA_.RankType.NORMAL_AWAKENING
                    || cHeroType == (byte)_HERODATA_.RankType.MAGIC_AWAKENING)
                {
                    nLevel += _HERODATA_.HERO_LIMIT_UP;
                }
            }

            return nLevel;
        }

        /// <summary>
        /// 根据传入魔神数组总价格
        /// </summary>
        /// <param name="totalHero"></param>
        /// <returns></returns>
        public static int GetTotalMoney(DB_HERO_DATA[] totalHero)
        {
            // Sums the clamped price of each hero's row. A hero whose uXID has no row adds
            // nothing, and a null or empty array gives 0.
            if (totalHero == null || totalHero.Length == 0)
            {
                return 0;
            }
            int nTotalMoney = 0;
            for (int h = 0; h < totalHero.Length; ++h)
            {
                _HERODATA_ pXmlData = GetData(totalHero[h].uXID);
                if (pXmlData == null)
                {
                    continue;
                }
                nTotalMoney += pXmlData.nMoneyPrice;
            }
            return nTotalMoney;
        }
        /// <summary>
        /// 根据传入的总武将计算魅力
        /// </summary>
        /// <param name="totalHero"></param>
        /// <returns></returns>
        public static int GetTotalCharm(DB_HERO_DATA[] totalHero)
        {
            if (totalHero == null || totalHero.Length == 0)
            {
                return 0;
            }
            int nTotalCharm = 0;
            for (int h = 0; h < totalHero.Length; ++h)
            {
                _HERODATA_ pXmlData = GetData(totalHero[h].uXID);
                if (pXmlData == null)
                {
                    continue;
                }

                // Charm per rank 1 to 10 is 0, 0, 3, 7, 16, 35, 80, 125, 165, 200, and any other
                // rank adds 0. For example, ranks 3 and 7 give 83. GetCharm holds the same table,
                // so both must change together.
                switch (pXmlData.cRank)
                {
                    case 1:
                        nTotalCharm += 0;
                        break;
                    case 2:
                        nTotalCharm += 0;
                        break;
                    case 3:
                        nTotalCharm += 3;
                        break;
                    case 4:
                        nTotalCharm += 7;
                        break;
                    case 5:
                        nTotalCharm += 16;
                        break;
                    case 6:
                        nTotalCharm += 35;
                        break;
                    case 7:
                        nTotalCharm += 80;
                        break;
                    case 8:
                        nTotalCharm += 125;
                        break;
                    case 9:
                        nTotalCharm += 165;
                        break;
                    case 10:
                        nTotalCharm += 200;
                        break;
                }

            }
            return nTotalCharm;
        }
        /// <summary>
        /// 根据传入的单个武将计算魅力
        /// </summary>
        /// <param name="dBheroData"></param>
        /// <returns></returns>
        public static int GetCharm(DB_HERO_DATA dBheroData)
        {
            if (dBheroData == null)
            {
                return 0;
            }
            _HERODATA_ pXmlData = GetData(dBheroData.uXID);
            if (pXmlData == null)
            {
                return 0;
            }

            int nTotalCharm = 0;
            // Uses the same per-rank table as GetTotalCharm for a single hero. A null hero or a
            // missing row gives 0.
            switch (pXmlData.cRank)
            {
                case 1:
                    nTotalCharm = 0;
                    break;
                case 2:
                    nTotalCharm = 0;
                    break;
                case 3:
                    nTotalCharm = 3;
                    break;
                case 4:
                    nTotalCharm = 7;
                    break;
                case 5:
                    nTotalCharm = 16;
                    break;
                case 6:
                    nTotalCharm = 35;
                    break;
                case 7:
                    nTotalCharm = 80;
                    break;
                case 8:
                    nTotalCharm = 125;
                    break;
                case 9:
                    nTotalCharm = 165;
                    break;
                case 10:
                    nTotalCharm = 200;
                    break;
            }
            return nTotalCharm;
        }

        /// <summary>
        /// 根据传入魔神数组返回熔炼清空
        /// </summary>
        /// <param name="totalHero"></param>
        /// <param name="type">熔炼消费类型（0：镍币，1：点卷）;</param>
        /// <returns></returns>
        public static int GetMeltingExp(DB_HERO_DATA[] totalHero, C2M_EatHero.COST_TYPE type)
        {
            if (totalHero == null || totalHero.Length == 0)
            {
                return 0;
            }
            // Slots 0, 1 and 2 count heroes whose row attribute is 1, 2 or 3; other attribute
            // values are not counted and earn no bonus.
            int[] nAttrCount = new int[3] { 0, 0, 0 };
            double dMeltingExpGot = 0.0d;
            for (int h = 0; h < totalHero.Length; ++h)
            {
                _HERODATA_ pXmlData = GetData(totalHero[h].uXID);
                if (pXmlData == null)
                {
                    continue;
                }
                float fTmpExpGot = 0f;
                // Base melting experience per rank 1 to 10. A rank outside that range contributes
                // 0 here but still adds its lExp share and its uExp.
                switch (pXmlData.cRank)
                {
                    case 1:
                        fTmpExpGot += 250;
                        break;
                    case 2:
                        fTmpExpGot += 600;
                        break;
                    case 3:
                        fTmpExpGot += 1550;
                        break;
                    case 4:
                        fTmpExpGot += 2800;
                        break;
                    case 5:
                        fTmpExpGot += 3500;
                        break;
                    case 6:
                        fTmpExpGot += 5500;
                        break;
                    case 7:
                        fTmpExpGot += 9000;
                        break;
                    case 8:
                        fTmpExpGot += 11500;
                        break;
                    case 9:
                        fTmpExpGot += 14500;
                        break;
                    case 10:
                        fTmpExpGot += 19000;
                        break;
                }
                // Each hero adds its rank base, 70% of its accumulated lExp and its row's uExp.
                // For example, rank 3 with lExp 1000 and uExp 200 gives 1550 + 700 + 200 = 2450.
                dMeltingExpGot += (fTmpExpGot + Convert.ToDouble(totalHero[h].lExp) * 0.7 + pXmlData.uExp);
                if (pXmlData.cAttrib == 1)
                {
                    nAttrCount[0] += 1;
                }
                else if (pXmlData.cAttrib == 2)
                {
                    nAttrCount[1] += 1;
                }
                else if (pXmlData.cAttrib == 3)
                {
                    nAttrCount[2] += 1;
                }
            }
            double dAttrRate = 0.0d;
            // Each attribute is judged on its own: ten or more heroes of it adds 0.5 and five to
            // nine adds 0.2. The bonuses stack, so three attributes with ten heroes each give 1.5.
            if (nAttrCount[0] >= _HERODATA_.HERO_LIMIT_UP)
            {
                dAttrRate += 0.5;
            }
            else if (nAttrCount[0] >= 5)
            {
                dAttrRate += 0.2;
            }
            if (nAttrCount[1] >= _HERODATA_.HERO_LIMIT_UP)
            {
                dAttrRate += 0.5;
            }
            else if (nAttrCount[1] >= 5)
            {
                dAttrRate += 0.2;
            }
            if (nAttrCount[2] >= _HERODATA_.HERO_LIMIT_UP)
            {
                dAttrRate += 0.5;
            }
            else if (nAttrCount[2] >= 5)
            {
                dAttrRate += 0.2;
            }
            // Money multiplies the sum by (1 + bonus), and points multiply by a further 1.2; any
            // other cost type gives 0. For example, a sum of 10000 with bonus 0.2 gives 12000 for
            // money and 14400 for points. Convert.ToInt32 rounds to the nearest integer, with
            // halves going to the even value.
            if (type == C2M_EatHero.COST_TYPE.MONEY)
            {
                return Convert.ToInt32(dMeltingExpGot * (1 + dAttrRate));
            }
            else if (type == C2M_EatHero.COST_TYPE.POINT)
            {
                return Convert.ToInt32(dMeltingExpGot * (1 + dAttrRate) * 1.2);
            }
            return 0;
        }

        /// <summary>
        /// 根据传入魔神数组计算出熔炼消耗镍币
        /// </summary>
        /// <param name="totalHero"></param>
        /// <returns></returns>
        public static int GetMeltingCostMoney(DB_HERO_DATA[] totalHero)
        {
            if (totalHero == null || totalHero.Length == 0)
            {
                return 0;
            }
            float fMeltingCostMoney = 0f;
            foreach (DB_HERO_DATA item in totalHero)
            {
                _HERODATA_ pXmlData = GetData(item.uXID);
                if (pXmlData == null)
                {
                    continue;
                }
                // The per-rank cost is one tenth of the melting experience table; for example,
                // rank 3 costs 155 against 1550 experience.
                switch (pXmlData.cRank)
                {
                    case 1:
                        fMeltingCostMoney += 25;
                        break;
                    case 2:
                        fMeltingCostMoney += 60;
                        break;
                    case 3:
                        fMeltingCostMoney += 155;
                        break;
                    case 4:
                        fMeltingCostMoney += 280;
                        break;
                    case 5:
                        fMeltingCostMoney += 350;
                        break;
                    case 6:
                        fMeltingCostMoney += 550;
                        break;
                    case 7:
                        fMeltingCostMoney += 900;
                        break;
                    case 8:
                        fMeltingCostMoney += 1150;
                        break;
                    case 9:
                        fMeltingCostMoney += 1450;
                        break;
                    case 10:
                        fMeltingCostMoney += 1900;
                        break;
                }
            }
            // The sum is scaled by (2/n) to the power 0.25, where n is the array length, including
            // heroes with no row. Two rank-3 heroes stay at 310, one hero is scaled by about 1.19,
            // and sixteen heroes by about 0.59.
            return Convert.ToInt32(fMeltingCostMoney * Math.Pow((2f / totalHero.Length), 0.25));
        }

        /// <summary>
        /// 判断该武将可否被开除
        /// </summary>
        /// <param name="uXmlID"></param>
        /// <returns></returns>
        public static bool CanDelete(uint uXmlID)
        {
            // IDs strictly between 1000 and 2000 cannot be removed, while 1000 and 2000 themselves
            // can. Only the ID is checked; no row lookup takes place.
            if (uXmlID < 2000 && uXmlID > 1000)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断该武将能否加入队伍
        /// </summary>
        /// <param name="uXmlID"></param>
        /// <returns></returns>
        public static bool CanInTeam(uint uXmlID)
        {
            _HERODATA_ pxmldata = GetData(uXmlID);
            if (pxmldata == null)
            {
                return false;
            }

            // A row with picture 110024 or 100022 is kept out of teams, and an unknown ID is
            // refused as well.
            if (pxmldata.uPicid == 110024 || pxmldata.uPicid == 100022)
            {
                return false;
            }
            return true;
        }

        public static bool CanSell(uint uXmlID)
        {
            _HERODATA_ pxmldata = GetData(uXmlID);
            if (pxmldata == null)
            {
                return false;
            }

            // Only picture 110024 blocks selling; picture 100022, which blocks teams, does not
            // block selling.
            if (pxmldata.uPicid == 110024)
            {
                return false;
            }
            return true;
        }

        public static bool CanEat(uint uXmlID)
        {
            _HERODATA_ pxmldata = GetData(uXmlID);
            if (pxmldata == null)
            {
                return false;
            }

            // Only picture 100022 blocks eating; picture 110024 can still be eaten.
            if (pxmldata.uPicid == 100022)
            {
                return false;
            }
            return true;
        }

        public static string GetPicName(byte cRank, string pCountry)
        {
            // The comparison is ordinal and case-sensitive. CH, CHT and CHL get a "_ch" suffix
            // only for ranks 2, 3, 6 and 8, so rank 6 with CHT gives rank6_ch but rank 5 with CHT
            // falls through to rank5.
            if (pCountry == "CH" || pCountry == "CHT" || pCountry == "CHL")
            {
                if (cRank == 2 || cRank == 3 || cRank == 6 || cRank == 8)
                {
                    return "rank" + cRank + "_ch";
                }
            }
            // TI and TIT get "_ti" for every rank; any other code, including null, gives the plain
            // name.
            if (pCountry == "TI" || pCountry == "TIT")
            {
                return "rank" + cRank + "_ti";
            }
            return "rank" + cRank;
        }
        #region 转换转数
        public static _HERODATA_ BossTurnToHero(_BOSSSTATUSDATA_ aData)
        {
            // Every field of the result is assigned explicitly below, so the hero does not depend
            // on what the field initializers yield for this instance.
            _HERODATA_ bossToHero = new _HERODATA_();
            bossToHero.uPicid = aData.uPicid;
            bossToHero.pName = aData.pName;
            // Converted bosses always take rank 10, the top of the charm and melting tables, and
            // GetLvMax then applies its rank-10 awakening bonus to them.
            bossToHero.cRank = HERO_LIMIT_UP;
            bossToHero.cRankType = 0;
            bossToHero.uCost = 0;
            bossToHero.nMoneyPrice = 0;
            bossToHero.cAttrib = aData.cAttrib;
            bossToHero.cRadio = 0;
            // Only the first normal skill and the first status skill carry over; the remaining
            // slots of those arrays are dropped.
            bossToHero.uAFSkill = aData.uNormalSkills[0];
            bossToHero.uARSkill = 0;
            bossToHero.uPFSkill = aData.uStatusSkills[0];
            bossToHero.uPRSkill = 0;
            bossToHero.nHP = aData.nHP;
            bossToHero.fHPRate = 0;
            bossToHero.nATK = aData.nATK;
            bossToHero.fATKRate = 0;
            bossToHero.nDEF = aData.nDEF;
            bossToHero.fDEFRate = 0;
            bossToHero.fCRIT = aData.fCRIT;
            bossToHero.uRankUp = 0;
            // The item arrays are fresh and all zero. The awakening arrays get 5 slots here,
            // whereas table rows read 3.
            bossToHero.uRankUpItems = new uint[5];
            bossToHero.nRankUpItemNum = new int[5];
            bossToHero.uRankUp2 = 0;
            bossToHero.uRankUp2Items = new uint[5];
            bossToHero.uRankUp2ItemNum = new int[5];
            bossToHero.uRankUp3 = 0;
            bossToHero.uRankUp3Items = new uint[5];
            bossToHero.uRankUp3ItemNum = new int[5];
            bossToHero.uExp = 0;
            bossToHero.uWeapon = aData.uWeapon;
            // Armor is set to 0 because this boss row has no armor column, unlike the other two
            // converters.
            bossToHero.uArmor = 0;
            return bossToHero;
        }

        public static _HERODATA_ BossFightTurnToHero(_BOSSFIGHTDATA_ aData, int BossHP)
        {
            _HERODATA_ bossToHero = new _HERODATA_();
            bossToHero.uPicid = aData.uPicID;
            bossToHero.pName = aData.pName;
            bossToHero.cRank = HERO_LIMIT_UP;
            // Awaken value 1 becomes MAGIC_AWAKENING and 2 becomes NORMAL_AWAKENING; any other
            // value becomes NORMAL, which gets no rank-10 bonus in GetLvMax.
            switch (aData.cAwaken)
	        {		 
		        case 1:
                    bossToHero.cRankType = (byte)RankType.MAGIC_AWAKENING;
                    break;
              case 2:
                    bossToHero.cRankType = (byte)RankType.NORMAL_AWAKENING;
                    break;
                default:
                    bossToHero.cRankType = (byte)RankType.NORMAL;
                    break;
	        }
            bossToHero.uCost = 0;
            bossToHero.nMoneyPrice = 0;
            bossToHero.cAttrib = aData.cAttrib;
            bossToHero.cRadio = 0;
            bossToHero.uAFSkill = aData.uAfskill;
            bossToHero.uARSkill = 0;
            bossToHero.uPFSkill = aData.uArskill;
            bossToHero.uPRSkill = 0;
            // HP comes from the BossHP argument, not from the row's own hp column.
            bossToHero.nHP = BossHP;
            bossToHero.fHPRate = 0;
            bossToHero.nATK = aData.nAtk;
            bossToHero.fATKRate = 0;
            bossToHero.nDEF = aData.nDef;
            bossToHero.fDEFRate = 0;
            bossToHero.fCRIT = aData.fCrit;
            bossToHero.uRankUp = 0;
            bossToHero.uRankUpItems = new uint[5];
            bossToHero.nRankUpItemNum = new int[5];
            bossToHero.uRankUp2 = 0;
            bossToHero.uRankUp2Items = new uint[5];
            bossToHero.uRankUp2ItemNum = new int[5];
            bossToHero.uRankUp3 = 0;
            bossToHero.uRankUp3Items = new uint[5];
            bossToHero.uRankUp3ItemNum = new int[5];
            bossToHero.uExp = 0;
            bossToHero.uWeapon = aData.uWeapon;
            bossToHero.uArmor = aData.uArmor;
            return bossToHero;
        }
        /// <summary>
        /// 扩展BOSS战
        /// </summary>
        /// <param name="aData"></param>
        /// <returns></returns>
        public static _HERODATA_ AddendumBossTurnToHero(_ADDENDUMBOSSDATA_ aData)
        {
            // Follows BossFightTurnToHero field for field, except that HP comes from the row's own
            // nHp.
            _HERODATA_ bossToHero = new _HERODATA_();
            bossToHero.uPicid = aData.uPicID;
            bossToHero.pName = aData.pName;
            bossToHero.cRank = HERO_LIMIT_UP;
            switch (aData.cAwaken)
            {
                case 1:
                    bossToHero.cRankType = (byte)RankType.MAGIC_AWAKENING;
                    break;
                case 2:
                    bossToHero.cRankType = (byte)RankType.NORMAL_AWAKENING;
                    break;
                default:
                    bossToHero.cRankType = (byte)RankType.NORMAL;
                    break;
            }
            bossToHero.uCost = 0;
            bossToHero.nMoneyPrice = 0;
            bossToHero.cAttrib = aData.cAttrib;
            bossToHero.cRadio = 0;
            bossToHero.uAFSkill = aData.uAfskill;
            bossToHero.uARSkill = 0;
            bossToHero.uPFSkill = aData.uArskill;
            bossToHero.uPRSkill = 0;
            bossToHero.nHP = aData.nHp;
            bossToHero.fHPRate = 0;
            bossToHero.nATK = aData.nAtk;
            bossToHero.fATKRate = 0;
            bossToHero.nDEF = aData.nDef;
            bossToHero.fDEFRate = 0;
            bossToHero.fCRIT = aData.fCrit;
            bossToHero.uRankUp = 0;
            bossToHero.uRankUpItems = new uint[5];
            bossToHero.nRankUpItemNum = new int[5];
            bossToHero.uRankUp2 = 0;
            bossToHero.uRankUp2Items = new uint[5];
            bossToHero.uRankUp2ItemNum = new int[5];
            bossToHero.uRankUp3 = 0;
            bossToHero.uRankUp3Items = new uint[5];
            bossToHero.uRankUp3ItemNum = new int[5];
            bossToHero.uExp = 0;
            bossToHero.uWeapon = aData.uWeapon;
            bossToHero.uArmor = aData.uArmor;
            return bossToHero;
        
        }
        #endregion


        /// <summary>
        /// 调试用得到统一模式名称[加主称号]
        /// </summary>
        /// <param name="XID"></param>
        /// <returns></returns>
        public static string GetDebugName(uint XID)
        {
            _HERODATA_ xmlheroData = GetData(XID);
            if (xmlheroData == null)
            {
                // An ID with no row prints as ERROR!!(id), so a debug log never fails on a missing
                // hero.
                return string.Format("ERROR!!({0})", XID);
            }
            // Prints an awakening letter and the rank in brackets, then the name and ID. For
            // example, a magic-awakened rank-10 hero named X with ID 5 prints [D10]X(5); a
            // normally awakened hero uses L, and an unawakened hero has no letter.
            return string.Format("[{3}{2}]{0}({1})", xmlheroData.pName, XID, xmlheroData.cRank, xmlheroData.cRankType == (byte)RankType.MAGIC_AWAKENING ? "D" : xmlheroData.cRankType == (byte)RankType.NORMAL_AWAKENING ? "L" : string.Empty);
        }

    }
}
