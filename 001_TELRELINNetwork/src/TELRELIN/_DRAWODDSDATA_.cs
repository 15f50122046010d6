/*
 * Keeps per-hero draw weights for thirteen team slots and four draw kinds, and turns them into the
 * weighted lists used to pick heroes. Load sorts rows by sort and then heroid, and keys each row
 * with a nonzero heroid from 1. It then rebuilds four static DrawProb arrays, so that each team
 * slot and draw kind lists every hero with a positive weight there. GetDrawCardHeroID rolls on one
 * of those lists and returns a hero id. The pickup, list and rank getters read the same arrays,
 * take a 1-based team number, and need Load to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TELRELIN
{
	namespace GameData
	{
		public class _DRAWODDSDATA_ : _GAMEDATA_<_DRAWODDSDATA_>
		{
			/// <summary>
			/// Values double as array indexes, so they must stay contiguous from 0.
			/// </summary>
			public enum TEAM : byte { TEAM_1 = 0, TEAM_2, TEAM_3, TEAM_4, TEAM_5, TEAM_6, TEAM_7, TEAM_8, TEAM_9, TEAM_10, TEAM_11, TEAM_12, TEAM_13};
			/// <summary>
			/// These values match the type argument passed to DrawProb in Load and the bDrawType
			/// cases below.
			/// </summary>
			public enum DRAWTYPE : byte
			{
				ONE_DRAW = 0,
				TEN_DRAW,
				TENTH_DRAW,
				PICKUP
			};
			/// <summary>
			/// Load skips rows whose heroid is 0.
			/// </summary>
			public uint uHeroID    = GetUInt("heroid");
			public int[] nOneDrawProbs   = GetintToArray("onedraw", System.Enum.GetValues(typeof(TEAM)).Length);
			public int[] nTenDrawProbs   = GetintToArray("tendraw", System.Enum.GetValues(typeof(TEAM)).Length);
			public int[] nTenthDrawProbs = GetintToArray("tenthdraw", System.Enum.GetValues(typeof(TEAM)).Length);
			public int[] nPickups = GetintToArray ("pickup", System.Enum.GetValues (typeof(TEAM)).Length);
			public int nSort = GetInt("sort");
			
			/// <summary>
			/// Each array is sized by the TEAM count. Every slot is null until Load runs.
			/// </summary>
			public static List<DrawProb>[] OneDrawProbs   = new List<DrawProb>[System.Enum.GetValues(typeof(TEAM)).Length];
			public static List<DrawProb>[] TenDrawProbs   = new List<DrawProb>[System.Enum.GetValues(typeof(TEAM)).Length];
			public static List<DrawProb>[] TenthDrawProbs = new List<DrawProb>[System.Enum.GetValues(typeof(TEAM)).Length];
			public static List<DrawProb>[] Pickups = new List<DrawProb> [System.Enum.GetValues (typeof(TEAM)).Length];
			/// <summary>
			/// Takes a 1-based team number. Returns 0 for an empty list or a zero weight total. It
			/// also returns 0 for a bDrawType outside 0..2, which keeps the empty list created
			/// here.
			/// </summary>
			public static uint GetDrawCardHeroID(byte bDrawType, byte bOddsTeam)
			{
				bOddsTeam --;
				uint index = 0;
				List<DrawProb> ProbList = new List<DrawProb>();
				switch (bDrawType)
				{
				case 0://DRAWTYPE.ONE_DRAW
					ProbList = OneDrawProbs[bOddsTeam];
					break;
				case 1://DRAWTYPE.TEN_DRAW
					ProbList = TenDrawProbs[bOddsTeam];
					break;
				case 2://DRAWTYPE.TENTH_DRAW
					ProbList = TenthDrawProbs[bOddsTeam];
					break;
				}
				if (ProbList == null || ProbList.Count == 0)
				{
					return index;
				}
				int nTotal = 0;
				foreach(DrawProb theData in ProbList)
				{
					if (theData != null)
					{
						nTotal += theData.nProb;
					}
				}
				if (nTotal == 0)
				{
					return index;
				}
				
				// The value lies in [0, nTotal): Utility.GetRandomInt includes its upper bound.
				int prob = Utility.GetRandomInt(0, nTotal - 1);
				
				int probIndex = 0;
				for( int i = 0; i < ProbList.Count; i ++)
				{
					DrawProb theData = ProbList[i];
					if (theData == null)
					{
						continue;
					}
					
					probIndex += theData.nProb;
					
					// Uses >=, so with weights 3 and 5 rolls 0..2 pick the first entry and 3..7
					// the second: each entry gets exactly as many chances as its weight.
					if (prob >= probIndex)
					{
						continue;
					}
					
					index = (uint)i;
					
					break;
				}
				// index starts at 0, so the first entry is the default result.
				return ProbList[(int)index].uHeroID;
			}
			/// <summary>
			/// Returns the team's pickup hero ids, highest weight first, or null when there are
			/// none. The stored list itself is sorted, so later readers see the new order. Entries
			/// with equal weights may swap places, because List.Sort is not stable.
			/// </summary>
			public static List<uint> GetDrawCardPickUp(byte bOddsTeam){
				bOddsTeam --;
				List<DrawProb> ProbList = Pickups[bOddsTeam];
				if (ProbList == null || ProbList.Count == 0) {
					return null;
				}
				ProbList.Sort ((x, y) => -(x.nProb.CompareTo (y.nProb)));
				List<uint> tmp = new List<uint> ();
				foreach(DrawProb theData in ProbList){
					tmp.Add (theData.uHeroID);
				}
				return tmp.ToList ();
			}
			/// <summary>
			/// Hands back the stored one-draw list rather than a copy, so a caller's edits reach
			/// later draws. Returns null when the list is empty.
			/// </summary>
			public static List<DrawProb> GetDrawCardHeroList(byte bOddsTeam)
			{
				bOddsTeam --;
				List<DrawProb> ProbList = OneDrawProbs[bOddsTeam];
				if (ProbList == null || ProbList.Count == 0)
				{
					return null;
				}
				return ProbList;
			}
			/// <summary>
			/// Sums one-draw weights by hero rank into ten buckets, with bucket r-1 for rank r.
			/// Every hero must exist in _HERODATA_ with cRank in 1..10. Example: rank-3 heroes
			/// weighted 40 and 10 plus a rank-5 hero weighted 50 give 50 in element 2 and 50 in
			/// element 4.
			/// </summary>
			public static List<int> GetDrawCardRankOdds(byte bOddsTeam)
			{
				bOddsTeam --;
				List<DrawProb> ProbList = OneDrawProbs[bOddsTeam];
				if (ProbList == null || ProbList.Count == 0)
				{
					return null;
				}
				int[] tmp = new int[10];
				foreach(DrawProb theData in ProbList)
				{
					if (theData != null)
					{
						_HERODATA_ oneHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(theData.uHeroID);
						tmp[oneHeroData.cRank - 1] += theData.nProb;
					}
				}
				return tmp.ToList();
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
				// Sorting before keys are assigned keeps keys and list order stable. Ties on sort
				// fall back to heroid.
				Data_list.Sort ((x, y) => 
				{
					int compareResult = GetInt (x, "sort").CompareTo (GetInt (y, "sort"));
					if (compareResult == 0)
					{
						compareResult = GetUInt (x, "heroid").CompareTo (GetUInt (y, "heroid"));
					}
					return compareResult;
				});
				
				// Keys count only stored rows, so rows with heroid 0 leave no gaps.
				uint nKey = 1;
				m_datas = new SortedList<uint, _DRAWODDSDATA_>();
				for (int num=0; num<Data_list.Count; ++num)
				{
					// The row must be in m_Table before the constructor runs, because the field
					// initializers read through the same one-argument getters used for uID.
					m_Table = Data_list[num];
					uint uID = GetUInt("heroid");
					if (uID > 0)
					{
						m_Key = nKey;
						
						m_datas.Add(nKey, new _DRAWODDSDATA_());
						
						nKey++;
					}
				}
				
				// Cleared so that later getter calls no longer see the last row.
				m_Table = null;
				byte[] probColIndexs =  (byte[])System.Enum.GetValues (typeof(_DRAWODDSDATA_.TEAM));
				// Each slot gets four fresh lists, which drops the entries from an earlier Load.
				for (byte i = 0 ; i < probColIndexs.Length; i ++)
				{
					OneDrawProbs[i] = new List<DrawProb>();
					TenDrawProbs[i] = new List<DrawProb>();
					TenthDrawProbs[i] = new List<DrawProb>();
					Pickups [i] = new List<DrawProb> ();
				}
				foreach (_DRAWODDSDATA_ oneData in m_datas.Values)
				{
					foreach (byte index in probColIndexs)
					{
						// Only positive weights are added, so the weighted rolls never meet zero
						// or negative entries.
						if (oneData.nOneDrawProbs[index] > 0)
						{
							OneDrawProbs[index].Add(new DrawProb(index, oneData, (byte)0));
						}
						if (oneData.nTenDrawProbs[index] > 0)
						{
							TenDrawProbs[index].Add(new DrawProb(index, oneData, (byte)1));
						}
						if (oneData.nTenthDrawProbs[index] > 0)
						{
							TenthDrawProbs[index].Add(new DrawProb(index, oneData, (byte)2));
						}
						if (oneData.nPickups[index] > 0)
						{
							Pickups[index].Add (new DrawProb(index, oneData, (byte)3));
						}
					}
				}
			}
		}
	}
}
