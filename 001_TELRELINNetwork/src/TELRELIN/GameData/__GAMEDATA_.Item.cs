/*
 * Describes one item-table row. Field initializers read each column, and the constructor then
 * derives bCanUse from the item type. The instance methods price and rate smithing and melting by
 * the item's rank. They use fixed tables for ranks 1 to 7 and give 0 for any other rank. The
 * upgrade methods apply only to the three smith types.
 */
using System;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    //============================================================
    // 物品资料表
    //============================================================
    public class _ITEMDATA_ : _GAMEDATA_<_ITEMDATA_>
    {
        /// <summary>
        /// True for ALCHEMY, ITEM_BOX, MONEY, LINK, MERC_BOX, AP, SHOP, POINT, APPOINT_ITEM_BOX,
        /// APPOINT_HERO_BOX, RANDOM_SKILLBALL_BOX and APPOINT_SKILLBALL_BOX.
        /// </summary>
        public bool bCanUse;

        public string pPath = GetString("path", "item_icon");

        public string pIcon = GetString("icon");

        public string pName = GetString("name");

        public byte cRank = GetByte("rank");

        public byte cType = GetByte("type");

        public int nMoneyPrice = GetInt("money_price");

        public uint uStackNum = GetUInt("stack_num");

        public uint uMergeID = GetUInt("merge_id");

        public int nSPVal = GetInt("sp_val");

        public int iGoodPoint = GetInt("good_point");

        public int iNumerical = GetInt("numerical");

        public int nOpenMoney = GetInt("open_money");

        public int nOpenPoint = GetInt("open_point");

        public string pComment = GetString("comment");

        public int iInjectExp = GetInt("inject_exp");

        public uint uOpenKey = GetUInt("open_key");

        public int nRecyclingPoint = GetInt("recycling_point");

        /// <summary>
        /// Values match the raw type byte held in cType.
        /// </summary>
        public enum Type : byte
        {
            ITEM = 0,
            ALCHEMY = 1,
            EQUIP = 2,
            ITEM_BOX = 3,
            MONEY = 4,
            LINK = 5,
            MERC_BOX = 6,
            AP = 7,
            SHOP = 8,
            SMITH_R = 9,
            SMITH_G = 10,
            SMITH_B = 11,
            FRIEND_FEEL = 12,
            POINT = 13,
            RANKUP = 14,
            HERO_GIFT_A = 15,
            HERO_GIFT_B = 16,
            HERO_GIFT_C = 17,
            HERO_GIFT_D = 18,
            HERO_GIFT_E = 19,
            APPOINT_ITEM_BOX = 20,
            APPOINT_HERO_BOX = 21,
            SKILLBALL = 22,
            RANDOM_SKILLBALL_BOX = 23,
            APPOINT_SKILLBALL_BOX = 24,
        }

        public enum EquipType : byte
        {
            WEAPON = 1,
            ARMOR,
        }

        public _ITEMDATA_()
        {
            // Field initializers run before the constructor body, so cType already holds this
            // row's type here.
            bCanUse = (cType == 1 || cType == 3 || cType == 4 || cType == 5 || cType == 6 || cType == 7 || cType == 8 || cType == 20 || cType == 21 || cType == 13 || cType == 23 || cType == 24);
        }

        /// <summary>
        /// Starts empty for every item; nothing in this class fills it.
        /// </summary>
        public List<uint> cDropMap = new List<uint>();

        /// <summary>
        /// Returns a flat money amount, not a rate. A rank-3 SMITH item yields 15500, while a rank
        /// of 0 or above 7 yields 0. Any non-smith type also yields 0.
        /// </summary>
        public float GetUpgradeCostMoneyRate()
        {
            if (cType != (byte)_ITEMDATA_.Type.SMITH_R && cType != (byte)_ITEMDATA_.Type.SMITH_G && cType != (byte)_ITEMDATA_.Type.SMITH_B)
                return 0.0f;

            float fCost = 0.0f;

            switch (cRank)
            {
                case 1:
                    fCost += 2500;
                    break;
                case 2:
                    fCost += 6000;
                    break;
                case 3:
                    fCost += 15500;
                    break;
                case 4:
                    fCost += 28000;
                    break;
                case 5:
                    fCost += 35000;
                    break;
                case 6:
                    fCost += 55000;
                    break;
                case 7:
                    fCost += 90000;
                    break;
                default:
                    break;
            }

            return fCost;
        }

        /// <summary>
        /// Base odds are 0.1 plus 0.1 per rank, divided by the square root of fUpgradeHarder + 1.
        /// They are doubled when attrib is 1 for SMITH_R, 2 for SMITH_G or 3 for SMITH_B. Example:
        /// rank 2 with harder 3 gives 0.3 / 2 = 0.15, or 0.3 on a match. Non-smith types return 0.
        /// </summary>
        public float GetUpgradeOdds(byte attrib, float fUpgradeHarder)
        {
            bool bHarder = false;

            switch (cType)
            {
                case (byte)_ITEMDATA_.Type.SMITH_R:
                    if (attrib == 1)
                        bHarder = true;

                    break;
                case (byte)_ITEMDATA_.Type.SMITH_G:
                    if (attrib == 2)
                        bHarder = true;

                    break;
                case (byte)_ITEMDATA_.Type.SMITH_B:
                    if (attrib == 3)
                        bHarder = true;

                    break;
                default:
                    return 0.0f;
            }

            float fOdds = 0.0f;

            switch (cRank)
            {
                case 1:
                    // An fUpgradeHarder of 0 leaves the rank's base value unchanged; values below
                    // -1 make the root NaN.
                    fOdds += 0.2f / (float)Math.Sqrt(fUpgradeHarder + 1.0f);
                    break;
                case 2:
                    fOdds += 0.3f / (float)Math.Sqrt(fUpgradeHarder + 1.0f);
                    break;
                case 3:
                    fOdds += 0.4f / (float)Math.Sqrt(fUpgradeHarder + 1.0f);
                    break;
                case 4:
                    fOdds += 0.5f / (float)Math.Sqrt(fUpgradeHarder + 1.0f);
                    break;
                case 5:
                    fOdds += 0.6f / (float)Math.Sqrt(fUpgradeHarder + 1.0f);
                    break;
                case 6:
                    fOdds += 0.7f / (float)Math.Sqrt(fUpgradeHarder + 1.0f);
                    break;
                case 7:
                    fOdds += 0.8f / (float)Math.Sqrt(fUpgradeHarder + 1.0f);
                    break;
                default:
                    break;
            }

            if (bHarder)
                fOdds *= 2.0f;

            return fOdds;
        }
        /// <summary>
        /// Charges 1000 per rank level per unit, so rank 4 with num 3 costs 4000 * 3 = 12000. Ranks
        /// outside 1..7 cost 0. C# arithmetic is unchecked by default, so a product past
        /// int.MaxValue wraps.
        /// </summary>
        public int GetItemMeltingCostMoney(int num) {

            if (num == 0)
                return 0;

            int nCost = 0;
            switch (cRank)
            {
                case 1:
                    nCost += 1000;
                    break;
                case 2:
                    nCost += 2000;
                    break;
                case 3:
                    nCost += 3000;
                    break;
                case 4:
                    nCost += 4000;
                    break;
                case 5:
                    nCost += 5000;
                    break;
                case 6:
                    nCost += 6000;
                    break;
                case 7:
                    nCost += 7000;
                    break;
                default:
                    break;
            }

            return nCost * num;
        }
    }
}
