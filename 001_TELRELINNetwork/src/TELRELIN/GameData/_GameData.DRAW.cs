/*
 * Builds the card-draw tables. Rows are ordered by their sort column and then by hero id, and are
 * numbered from 1 in that order. Each row's weights are then spread into one list per draw kind in
 * DrawCardProb. CumulativeDistribution picks an index from such a list with a weighted roll. Load
 * rebuilds every list, so it must run before they are read.
 */
using System;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    //============================================================
    // 抽卡
    //============================================================
    public class _DRAWCARDDATA_ : _GAMEDATA_<_DRAWCARDDATA_>
    {
        public static List<DrawProb>[] DrawCardProb = new List<DrawProb>[Enum.GetValues(typeof(Colume)).Length];

        public uint uHeroID = GetUInt("heroid");

        /// <summary>
        /// One weight per draw kind, indexed by Colume value; Load files the row under each kind
        /// whose weight is positive.
        /// </summary>
        public int[] nRowProbs = GetintToArray("prob", Enum.GetValues(typeof(Colume)).Length);

        public bool bArmy2 = GetByte("army2") > 0 ? true : false;

        public int nSort = GetInt("sort");

        public byte uPickup = GetByte("pickup");

        public enum Colume : byte
        {
            DRAW_MONEY = 0,
            DRAW_MONEYx10 = 1,
            DRAW_LINK = 2,
            DRAW_LINKx10 = 3,
            DRAW_POINT = 4,
            DRAW_POINTx10 = 5,
            DRAW_POINT_FIRST = 6,
            DRAW_POINT_10th = 7,
            DRAW_POINT_CH_DRAW4 = 8,
            DRAW_POINT_CH_DRAW6 = 9,
            DRAW_POINT_CH_DRAW10 = 10,
            DRAW_POINT_CH_DRAW100 = 11,
            DRAW_POINT_CH_DRAW200 = 12,
            DRAW_POINT2 = 13,
            DRAW_POINT2x10 = 14,
            DRAW_POINT2_10th = 15,
        };

        public enum Pickup : byte
        {
            POINT = 1,
            LINK,
            MONEY,
            SPECIAL
        };

        /// <summary>
        /// Returns an index into ProbList, not a hero id. It returns -1 for a null or empty list or
        /// a zero total weight. Null entries are skipped but still take up their index.
        /// </summary>
        public static int CumulativeDistribution(List<DrawProb> ProbList)
        {
            int nIndex = -1;

            if (ProbList == null || ProbList.Count == 0)
            {
                return nIndex;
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
                return nIndex;
            }

            // The roll lies in [0, nTotalCount), so each entry wins exactly as many rolls as its
            // weight.
            int nRandom = Utility.GetRandomInt(0, nTotalCount - 1);
            // Running sum of weights: with weights 3, 5, 2 and a roll of 4, the sum passes 3, then
            // reaches 8, and 4 < 8 picks index 1.
            int nReadIndex = 0;
            for (int i = 0; i < ProbList.Count; i++)
            {
                DrawProb pDraw = ProbList[i];

                if (pDraw == null)
                {
                    continue;
                }

                nReadIndex += pDraw.nProb;

                if (nRandom < nReadIndex)
                {
                    nIndex = i;
                    return nIndex;
                }
            }

            return nIndex;
        }

        public static void Load(List<Hashtable> Data_list)
        {
            if (Data_list == null)
            {
                return;
            }

            if (m_datas != null)
            {
                m_datas.Clear();
            }

            // Sorts the caller's list in place. Example: (sort 2, hero 5), (sort 1, hero 9), (sort
            // 1, hero 3) become (1, 3), (1, 9), (2, 5) and get keys 1, 2, 3.
            Data_list.Sort(delegate(Hashtable x, Hashtable y)
            {
                int res = GetInt(x, "sort").CompareTo(GetInt(y, "sort"));
                if (res == 0)
                {
                    res = GetUInt(x, "heroid").CompareTo(GetUInt(y, "heroid"));
                }
                return res;
            });

            uint key = 1;
            m_datas = new SortedList<uint, _DRAWCARDDATA_>();
            for (int i = 0; i < Data_list.Count; ++i)
            {
                // The static getters read m_Table, so the new instance's field initializers
                // capture this row; m_Key is set first for the same reason.
                m_Table = Data_list[i];
                uint uHeroid = GetUInt("heroid");
                // Rows with hero id 0 are dropped without using up a key, so the keys stay
                // contiguous.
                if (uHeroid <= 0)
                    continue;

                m_Key = key;
                m_datas.Add(key, new _DRAWCARDDATA_());
                key++;
            }
            m_Table = null;

            // The CLR lets an array of a byte-based enum be cast to byte[]. Its values 0..15 serve
            // as indices into both nRowProbs and DrawCardProb.
            byte[] values = (byte[])Enum.GetValues(typeof(Colume));
            for (byte r = 0; r < values.Length; ++r)
            {
                DrawCardProb[r] = new List<DrawProb>();
            }

            foreach (_DRAWCARDDATA_ drawdata in m_datas.Values)
            {
                foreach (byte r in values)
                {
                    if (drawdata.nRowProbs[r] <= 0)
                        continue;
                    DrawCardProb[r].Add(new DrawProb(r, drawdata));
                }
            }
        }
    }
}
