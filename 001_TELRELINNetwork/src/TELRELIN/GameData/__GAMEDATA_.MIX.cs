/*
 * Defines three table rows read through the generic loader: a special item with 60 item and
 * probability slots, a collection entry with four hero ids, and burst data with several rows per
 * hero. Burst rows are keyed so that one hero's rows share a block of 256 keys. Range reads that
 * block back, and GetThisLevelData searches it for the row covering a level.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
	//============================================================
	// 寶具加成變數表
	//============================================================
	public class _SPECIALITEMDATA_ : _GAMEDATA_<_SPECIALITEMDATA_>
	{
        public string pPath = GetString("path", "item_icon");

        public string pIcon = GetString("icon");

        public string pName = GetString("name");

        public int nSPVal = GetInt("sp_val");

        public string pComment = GetString("comment");

        public int[] nItem = GetintToArray("item", 60);

        public int[] nProbs = GetintToArray("prob", 60); 

		public _SPECIALITEMDATA_()
		{

		}
	}

	//============================================================
	// 五燈集滿系統資料表
	//============================================================
	public class _FAKEPOINTCOLLECTIONDATA_ : _GAMEDATA_<_FAKEPOINTCOLLECTIONDATA_>
	{
        public uint[] uHeroIDs = GetUIntToArray("heroid", 4);

        public string pName = GetString("name");

		public int iHeroLv = GetInt("herolv");

		public int iHeroStrength = GetInt("herostrength");

		public _FAKEPOINTCOLLECTIONDATA_()
		{

		}
	}

    //============================================================
    // 累積爆發力
    //============================================================
    public class _EXPLODEDATA_ : _GAMEDATA_<_EXPLODEDATA_>
    {
        public uint uHeroID = GetUInt("hero_id");

        public string pAccordLevel = GetString("accord_level");

        public uint[] uCertainlyGet = GetUIntToArray("certainly_get", 3);

        public int nEffectValue = GetInt("effect_value");

        public uint[] uItem = GetUIntToArray("item", 10);

        public uint[] uOdds = GetUIntToArray("odds", 10);

        /// <summary>
        /// Last key handed out, kept across rows so that consecutive rows of one hero get
        /// consecutive keys.
        /// </summary>
        private static uint m_qLastKey = 0;

        protected static KeyFunc m_KeyFunc;

        private static KeyFunc s_HeroKeyFunc;

        public _EXPLODEDATA_()
        {

        }

        /// <summary>
        /// Installs the hero key callback before any Load runs, so Load gets a non-null m_KeyFunc.
        /// </summary>
        static _EXPLODEDATA_()
        {
            if (s_HeroKeyFunc == null)
            {
                s_HeroKeyFunc = GetHeroKey;
            }
            m_KeyFunc = s_HeroKeyFunc;
        }

        /// <summary>
        /// Hides the inherited id-keyed Load so rows are keyed by hero instead.
        /// </summary>
        public new static void Load(List<Hashtable> Data_list)
        {
            if (Data_list == null)
            {
                return;
            }
            Load(Data_list, m_KeyFunc);
        }

        /// <summary>
        /// One hero's block of keys; hero 7 reads keys 1792..2047.
        /// </summary>
        public static List<_EXPLODEDATA_> Range(uint id)
        {
            return RangeData(id * 256, id * 256 + 255);
        }

        /// <summary>
        /// accord_level holds an inclusive "min~max" pair, so "10~20" matches levels 10 through 20.
        /// Returns the first matching row, or null if none matches. A value without '~' or with
        /// non-numeric parts throws.
        /// </summary>
        public static _EXPLODEDATA_ GetThisLevelData(uint id, int level)
        {
            var list = Range(id);
            foreach (var data in list)
            {
                string[] lvlRange = data.pAccordLevel.Split('~');
                int leastLevel = Convert.ToInt32(lvlRange[0]);
                int maxLevel = Convert.ToInt32(lvlRange[1]);
                if (level >= leastLevel && level <= maxLevel)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// The first row of a hero gets hero_id*256, and each row directly after it adds one. Three
        /// successive rows of hero 7 get 1792, 1793 and 1794. A hero id of 0 returns false.
        /// </summary>
        private static bool GetHeroKey(out uint key)
        {
            key = GetUInt("hero_id") * 256;
            if (key == 0)
            {
                return false;
            }
            if (m_qLastKey / 256 == key / 256)
            {
                key = m_qLastKey += 1;
                return true;
            }
            m_qLastKey = key;
            return true;
        }
    }

}
