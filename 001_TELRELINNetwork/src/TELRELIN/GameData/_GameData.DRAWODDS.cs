/*
 * Holds the special-draw odds table, where each row carries parallel hero id, weight, last time
 * and pickup columns for five teams. Load turns every row into up to five SpDrawProb entries, one
 * for each team whose hero id is non-zero, and collects them per team in SpDrawProbs. The static
 * getters take a 1-based team number, turn it into an index, and then roll over, sort or read that
 * team's list. Load must run first.
 */
using System;
using System.IO.Compression;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    //============================================================
    // 抽卡機率分配
    //============================================================
    public class _SPDRAWODDSDATA_ : _GAMEDATA_<_SPDRAWODDSDATA_>
    {
        public enum SPTEAM : byte
        {
            SPTEAM_1,
            SPTEAM_2,
            SPTEAM_3,
            SPTEAM_4,
            SPTEAM_5
        };

        /// <summary>
        /// One list per SPTEAM, indexed 0..4; the getters reach it with the team number minus one.
        /// </summary>
        public static List<SpDrawProb>[] SpDrawProbs = new List<SpDrawProb>[Enum.GetValues(typeof(SPTEAM)).Length];

        public uint[] nHeroIDs = GetUIntToArray("hero_id", Enum.GetValues(typeof(SPTEAM)).Length);

        public int[] nDrawProbs = GetintToArray("odds", Enum.GetValues(typeof(SPTEAM)).Length);

        public int[] nLastTimes = GetintToArray("last_time", Enum.GetValues(typeof(SPTEAM)).Length);

        public int[] nPickups = GetintToArray("pickup", Enum.GetValues(typeof(SPTEAM)).Length);

        /// <summary>
        /// Weighted roll over the team's weights that returns the chosen entry's hero id. It
        /// returns 0 when the list is empty or the weights sum to 0. Example: with weights 10 and
        /// 30 and a roll of 25, the sum passes 10 and reaches 40, so the second hero wins.
        /// </summary>
        public static uint GetDrawCardHeroID(byte bOddsTeam)
        {
            // Team numbers are 1-based: team 1 reads SpDrawProbs[0].
            bOddsTeam--;
            uint cid = 0;
            List<SpDrawProb> ProbList = new List<SpDrawProb>();
            ProbList = _SPDRAWODDSDATA_.SpDrawProbs[bOddsTeam];

            if (ProbList == null || ProbList.Count == 0)
            {
                return cid;
            }

            int nTotalCount = 0;
            foreach (var P in ProbList)
            {
                if (P == null)
                {
                    continue;
                }

                nTotalCount += P.nProb;
            }

            if (nTotalCount == 0)
            {
                return cid;
            }

            int nRandom = Utility.GetRandomInt(0, nTotalCount - 1);
            int nReadIndex = 0;
            for (int i = 0; i < ProbList.Count; i++)
            {
                SpDrawProb pDraw = ProbList[i];
                if (pDraw == null)
                {
                    continue;
                }
                nReadIndex += pDraw.nProb;
                if (nRandom < nReadIndex)
                {
                    cid = (uint)i;
                    break;
                }
            }

            return ProbList[(int)cid].uHeroID;
        }

        /// <summary>
        /// Sorts the shared team list in place by pickup value, highest first, so later getters see
        /// it in that order. Returns the hero ids whose pickup is non-zero, or null for an empty
        /// list.
        /// </summary>
        public static System.Collections.Generic.List<uint> GetDrawCardPickUp(byte bOddsTeam)
        {
            bOddsTeam--;
            List<SpDrawProb> ProbList = _SPDRAWODDSDATA_.SpDrawProbs[bOddsTeam];

            if (ProbList == null || ProbList.Count == 0)
            {
                return null;
            }
            ProbList.Sort(delegate(SpDrawProb x, SpDrawProb y)
            {
                return -x.nPickUp.CompareTo(y.nPickUp);
            });

            List<uint> Result = new List<uint>();
            foreach (SpDrawProb prob in ProbList)
            {
                if (prob.nPickUp == 0)
                    continue;
                Result.Add(prob.uHeroID);
            }
            return Result.ToList();
        }

        /// <summary>
        /// Returns the shared list itself, so the caller's changes alter the loaded table.
        /// </summary>
        public static System.Collections.Generic.List<SpDrawProb> GetDrawCardHeroList(byte bOddsTeam)
        {
            bOddsTeam--;
            List<SpDrawProb> ProbList = _SPDRAWODDSDATA_.SpDrawProbs[bOddsTeam];

            if (ProbList == null || ProbList.Count == 0)
            {
                return null;    
            }

            return ProbList;
        }

        /// <summary>
        /// Sums the team's weights by hero rank into ten buckets, with rank r at index r - 1. Two
        /// rank-3 heroes with weights 50 and 20 give 70 at index 2. Ranks must lie in 1..10, and
        /// every hero id must resolve in the hero table.
        /// </summary>
        public static System.Collections.Generic.List<int> GetDrawCardRankOdds(byte bOddsTeam)
        {
            bOddsTeam--;
            List<SpDrawProb> ProbList = _SPDRAWODDSDATA_.SpDrawProbs[bOddsTeam];

            if (ProbList == null || ProbList.Count == 0)
            {
                return null;
            }

            int[] nRank = new int[10];

            foreach (SpDrawProb Prob in ProbList)
            {
                if (Prob == null)
                    continue;

                _HERODATA_ HeroData = _GAMEDATA_<_HERODATA_>.GetData(Prob.uHeroID);
                nRank[HeroData.cRank - 1] += Prob.nProb;
            }
            return nRank.ToList();
        }

        public static void Load(List<System.Collections.Hashtable> Data_list)
        {
            if (Data_list == null)
            {
                return;
            }

            if (m_datas != null)
            {
                m_datas.Clear();
            }

            uint key = 1;
            m_datas = new SortedList<uint, _SPDRAWODDSDATA_>();
            for (int i = 0; i < Data_list.Count; ++i)
            {
                m_Table = Data_list[i];
                m_Key = key;
                m_datas.Add(key, new _SPDRAWODDSDATA_());
                key++;
            }
            m_Table = null;
            byte[] values = (byte[])Enum.GetValues(typeof(SPTEAM));
            for (byte r = 0; r < values.Length; ++r)
            {
                SpDrawProbs[r] = new List<SpDrawProb>();
            }

            // 1-based row position counted over all rows, so an entry's nIndex names its source
            // row even when another team skips that row.
            int tIndex = 1;
            foreach (_SPDRAWODDSDATA_ drawdata in m_datas.Values)
            {
                foreach (byte r in values)
                {
                    if (drawdata.nHeroIDs[r] <= 0)
                        continue;
                    SpDrawProbs[r].Add(new SpDrawProb(r, drawdata, tIndex));
                }
                tIndex++;
            }
        }
    }
    /// <summary>
    /// One team's slice of an odds row: hero, weight, last time and pickup, plus the 1-based row
    /// position given by Load.
    /// </summary>
    public class SpDrawProb
    {
        public uint uHeroID = 0;
        public int nProb = 0;
        public int nBaseLastTime = 0;
        public int nPickUp = 0;
        public int nIndex = 0;

        public SpDrawProb(byte i, _SPDRAWODDSDATA_ aDraw, int tIndex)
        {
            uHeroID = aDraw.nHeroIDs[i];
            nProb = aDraw.nDrawProbs[i];
            nBaseLastTime = aDraw.nLastTimes[i];
            nPickUp = aDraw.nPickups[i];
            nIndex = tIndex;
        }
    }
}
