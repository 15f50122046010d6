/*
 * Keeps per-item draw weights for thirteen team slots and four draw kinds, and turns them into
 * weighted lists that drive item draws. Load sorts rows by sort and then itemid, and keys each row
 * with a nonzero itemid from 1. It then rebuilds four static arrays, so that for each team slot
 * and draw kind the list holds a DrawItemProb for every row with a positive weight there.
 * GetDrawItemID rolls on one of those lists and returns an item id, while the other getters read
 * the one-draw and pickup lists. Every getter takes a 1-based team number and reads lists that
 * only Load fills, so Load must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TELRELIN
{
	namespace GameData
	{
		public class _DRAWITEMODDSDATA_ : _GAMEDATA_<_DRAWITEMODDSDATA_>
		{
			/// <summary>
			/// Team values are used as array indexes, so they must stay contiguous from 0 for each
			/// value to match its slot.
			/// </summary>
			public enum TEAM : byte { TEAM_1 = 0, TEAM_2, TEAM_3, TEAM_4, TEAM_5, TEAM_6, TEAM_7, TEAM_8, TEAM_9, TEAM_10, TEAM_11, TEAM_12, TEAM_13};
			/// <summary>
			/// The numeric values match the type argument of the DrawItemProb constructor and the
			/// bDrawType cases in GetDrawItemID.
			/// </summary>
			public enum DRAWTYPE : byte
			{
				ONE_DRAW = 0,
				TEN_DRAW,
				TENTH_DRAW,
				PICKUP
			};
			public uint uItemID    = GetUInt("itemid");
			/// <summary>
			/// Each of these arrays holds one weight per TEAM slot for its draw kind.
			/// </summary>
			public int[] nOneDrawProbs   = GetintToArray("onedraw", System.Enum.GetValues(typeof(TEAM)).Length);
			public int[] nTenDrawProbs   = GetintToArray("tendraw", System.Enum.GetValues(typeof(TEAM)).Length);
			public int[] nTenthDrawProbs = GetintToArray("tenthdraw", System.Enum.GetValues(typeof(TEAM)).Length);
			public int[] nPickups = GetintToArray ("pickup", System.Enum.GetValues (typeof(TEAM)).Length);
			public int nSort = GetInt("sort");
			
			/// <summary>
			/// Indexed by 0-based team slot. Each slot stays null until Load runs.
			/// </summary>
			public static List<DrawItemProb>[] OneDrawProbs    = new List<DrawItemProb>[System.Enum.GetValues(typeof(TEAM)).Length];
			public static List<DrawItemProb>[] TenDrawProbs   = new List<DrawItemProb>[System.Enum.GetValues(typeof(TEAM)).Length];
			public static List<DrawItemProb>[] TenthDrawProbs = new List<DrawItemProb>[System.Enum.GetValues(typeof(TEAM)).Length];
			public static List<DrawItemProb>[] Pickups = new List<DrawItemProb> [System.Enum.GetValues (typeof(TEAM)).Length];
			/// <summary>
			/// bOddsTeam is 1-based and is shifted down to a slot index. Returns 0 when the list is
			/// empty or its weights sum to 0. A bDrawType outside 0..2 keeps the empty list created
			/// here, so it also returns 0.
			/// </summary>
			public static uint GetDrawItemID(byte bDrawType, byte bOddsTeam)
			{
				bOddsTeam --;
				uint index = 0;
				List<DrawItemProb> ProbList = new List<DrawItemProb>();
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
				foreach(DrawItemProb theData in ProbList)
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
				
				int prob = Utility.GetRandomInt(0, nTotal - 1);
				
				int probIndex = 0;
				for( int i = 0; i < ProbList.Count; i ++)
				{
					DrawItemProb theData = ProbList[i];
					if (theData == null)
					{
						continue;
					}
					
					probIndex += theData.nProb;
					
					// Each entry covers exactly as many rolls as its weight.
					if (prob >= probIndex)
					{
						continue;
					}
					
					// Example: weights 4 and 6 give rolls 0..9. A roll of 4 reaches cumulative 4
					// at the first entry and moves on, then stops at the second entry with
					// cumulative 10.
					index = (uint)i;
					
					break;
				}
				// index starts at 0, so the first entry is the default result.
				return ProbList[(int)index].uItemID;
			}
			/// <summary>
			/// Returns the item ids of the team's pickup entries, highest weight first, or null
			/// when there are none. The sort runs on the stored list itself, so it reorders Pickups
			/// for every later reader. List.Sort is not stable, so entries with equal weights may
			/// swap places between calls.
			/// </summary>
			public static List<uint> GetDrawCardPickUp(byte bOddsTeam){
				bOddsTeam --;
				List<DrawItemProb> ProbList = Pickups[bOddsTeam];
				if (ProbList == null || ProbList.Count == 0) {
					return null;
				}
				ProbList.Sort ((x, y) => -(x.nProb.CompareTo (y.nProb)));
				List<uint> tmp = new List<uint> ();
				foreach(DrawItemProb theData in ProbList){
					tmp.Add (theData.uItemID);
				}
				return tmp.ToList ();
			}
			/// <summary>
			/// Returns the stored one-draw list itself rather than a copy, so a caller that changes
			/// it changes later draws. Returns null when the list is empty.
			/// </summary>
			public static List<DrawItemProb> GetDrawItemList(byte bOddsTeam)
			{
				bOddsTeam --;
				List<DrawItemProb> ProbList = OneDrawProbs[bOddsTeam];
				if (ProbList == null || ProbList.Count == 0)
				{
					return null;
				}
				return ProbList;
			}
			/// <summary>
			/// Sums one-draw weights by item rank into seven buckets, with bucket r-1 for rank r.
			/// Every item must exist in _ITEMDATA_ with cRank in 1..7. Example: two rank-2 items
			/// with weights 30 and 20 put 50 in element 1.
			/// </summary>
			public static List<int> GetDrawItemRankOdds(byte bOddsTeam)
			{
				bOddsTeam --;
				List<DrawItemProb> ProbList = OneDrawProbs[bOddsTeam];
				if (ProbList == null || ProbList.Count == 0)
				{
					return null;
				}
				int[] tmp = new int[7];
				foreach(DrawItemProb theData in ProbList)
				{
					if (theData != null)
					{
						_ITEMDATA_ oneHeroData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(theData.uItemID);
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
				Data_list.Sort ((x, y) => 
				{
					int compareResult = GetInt (x, "sort").CompareTo (GetInt (y, "sort"));
					if (compareResult == 0)
					{
						compareResult = GetUInt (x, "itemid").CompareTo (GetUInt (y, "itemid"));
					}
					return compareResult;
				});
				
				uint nKey = 1;
				m_datas = new SortedList<uint, _DRAWITEMODDSDATA_>();
				for (int num=0; num<Data_list.Count; ++num)
				{
					m_Table = Data_list[num];
					uint uID = GetUInt("itemid");
					if (uID > 0)
					{
						m_Key = nKey;
						
						m_datas.Add(nKey, new _DRAWITEMODDSDATA_());
						
						nKey++;
					}
				}
				
				m_Table = null;
				// Walking every TEAM value gives each slot a fresh set of four lists, which drops
				// the entries from an earlier Load.
				byte[] probColIndexs =  (byte[])System.Enum.GetValues (typeof(_DRAWITEMODDSDATA_.TEAM));
				for (byte i = 0 ; i < probColIndexs.Length; i ++)
				{
					OneDrawProbs[i] = new List<DrawItemProb>();
					TenDrawProbs[i] = new List<DrawItemProb>();
					TenthDrawProbs[i] = new List<DrawItemProb>();
					Pickups [i] = new List<DrawItemProb> ();
				}
				foreach (_DRAWITEMODDSDATA_ oneData in m_datas.Values)
				{
					// A row lands in a slot's list only when that weight is positive, so the draw
					// rolls never meet zero or negative weights.
					foreach (byte index in probColIndexs)
					{
						if (oneData.nOneDrawProbs[index] > 0)
						{
							OneDrawProbs[index].Add(new DrawItemProb(index, oneData, (byte)0));
						}
						if (oneData.nTenDrawProbs[index] > 0)
						{
							TenDrawProbs[index].Add(new DrawItemProb(index, oneData, (byte)1));
						}
						if (oneData.nTenthDrawProbs[index] > 0)
						{
							TenthDrawProbs[index].Add(new DrawItemProb(index, oneData, (byte)2));
						}
						if (oneData.nPickups[index] > 0)
						{
							Pickups[index].Add (new DrawItemProb(index, oneData, (byte)3));
						}
					}
				}
			}
		}
	}
}
