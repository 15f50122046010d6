/*
 * Loads draw-table rows and turns them into per-column weighted lists, then picks an entry from
 * such a list with a weighted random roll. Load sorts the raw hashtable rows by sort and then by
 * itemid. It stores each row that has a nonzero itemid under consecutive keys starting at 1. It
 * then rebuilds the static DrawItemProb array, so that slot c lists, in sorted order, every row
 * with a positive weight in column c. CumulativeDistribution takes one of those lists and returns
 * the position of the chosen entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN
{
	namespace GameData
	{
		/// <summary>
		/// A flat weighted entry holding one item's weight for a single column or team slot, plus
		/// its sort value, so that lists built from either draw table can be handled the same way.
		/// </summary>
		public class DrawItemProb
		{
			/// <summary>
			/// i must be a Colume value, since it indexes nRowProbs.
			/// </summary>
			public DrawItemProb(byte i, _DRAWITEMDATA_ aDraw) 
			{
				this.uItemID = aDraw.uItemID;
				this.nProb   = aDraw.nRowProbs[i];
				this.bArmy2  = aDraw.bArmy2;
				this.nSort   = aDraw.nSort;
			}
			/// <summary>
			/// type picks which of the row's four per-team arrays supplies the weight at slot i. A
			/// type outside 0..3 leaves nProb at 0, and bArmy2 is false for every entry built this
			/// way.
			/// </summary>
			public DrawItemProb(byte i, _DRAWITEMODDSDATA_ aDrawodds, byte type) 
			{
				this.uItemID = aDrawodds.uItemID;
				switch (type)
				{
				case 0://DRAWTYPE.ONE_DRAW
					this.nProb   = aDrawodds.nOneDrawProbs[i];
					break;
				case 1://DRAWTYPE.TEN_DRAW
					this.nProb   = aDrawodds.nTenDrawProbs[i];
					break;
				case 2://DRAWTYPE.TENTH_DRAW
					this.nProb   = aDrawodds.nTenthDrawProbs[i];
					break;
				case 3://DRAWTYPE.PICKUP
					this.nProb = aDrawodds.nPickups[i];
					break;
				}
				this.bArmy2  = false;
				this.nSort   = aDrawodds.nSort;
			}

			public uint uItemID;
			public int  nProb;
			public bool bArmy2;
			public int  nSort;
		}
		
		public class _DRAWITEMDATA_ : _GAMEDATA_<_DRAWITEMDATA_>
		{
			public enum Colume : byte
			{
				DRAW_MONEY = 0,
				DRAW_MONEYx10,
				DRAW_LINK,
				DRAW_LINKx10,
				DRAW_POINT,
				DRAW_POINTx10,
				DRAW_POINT_FIRST,
				DRAW_POINT_10th,
				DRAW_POINT_CH_DRAW4,
				DRAW_POINT_CH_DRAW6,
				DRAW_POINT_CH_DRAW10,
				DRAW_POINT_CH_DRAW100,
				DRAW_POINT_CH_DRAW200,
				DRAW_POINT2,
				DRAW_POINT2x10,
				DRAW_POINT2_10th,
			};
			public enum Pickup : byte
			{
				POINT = 1,
				LINK,
				MONEY,
				SPECIAL,
			}
			
			public uint uItemID = GetUInt("itemid");
			/// <summary>
			/// One weight per Colume value. Colume values are used as array indexes, so they must
			/// stay contiguous from 0.
			/// </summary>
			public int[] nRowProbs = GetintToArray("prob", System.Enum.GetValues(typeof(Colume)).Length);
			public bool bArmy2 = GetByte("army2") > 0;
			public int nSort = GetInt("sort");
			public byte uPickup = GetByte ("pickup");
			
			/// <summary>
			/// Slot c holds the entries with a positive weight in column c. Every slot is null
			/// until Load runs.
			/// </summary>
			public static List<DrawItemProb>[] DrawItemProb = new List<DrawItemProb>[System.Enum.GetValues(typeof(Colume)).Length];
			/// <summary>
			/// Returns a list position, not an item id, or -1 for a null or empty list or a zero
			/// weight total. Example: weights 5, 10 and 5 give a total of 20. A roll of 12 passes
			/// the first entry (cumulative 5) and stops at the second (cumulative 15), so the
			/// method returns 1.
			/// </summary>
			public static int CumulativeDistribution(List<DrawItemProb> ProbList)
			{
				int index = -1;
				if (ProbList == null || ProbList.Count == 0)
				{
					return index;
				}
				
				int nTotal = 0;
				foreach(DrawItemProb theData in ProbList)
				{
					// Null entries add nothing to the total and are skipped in the pick loop, so
					// they are never chosen.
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
					
					// >=: weights 2 and 2 give rolls 0..1 to the first entry and 2..3 to
					// the second, so the split is even.
					if (prob >= probIndex)
					{
						continue;
					}
					
					index = (int)i;
					
					break;
				}
				
				return index;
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
				// Sorting before keys are assigned fixes their order. Equal sort values fall back
				// to itemid, so the same data always gives the same keys and the same list order.
				Data_list.Sort ((x, y) => 
				                {
					int compareResult = GetInt (x, "sort").CompareTo (GetInt (y, "sort"));
					if (compareResult == 0) 
					{
						compareResult = GetUInt (x, "itemid").CompareTo (GetUInt (y, "itemid"));
					}
					return compareResult;
				});
				
				// Keys count only stored rows, so skipped rows with itemid 0 leave no gaps.
				uint nKey = 1;
				m_datas = new SortedList<uint, _DRAWITEMDATA_>();
				for (int num=0; num<Data_list.Count; ++num)
				{
					// The row goes into m_Table before construction because the field initializers
					// read through the same one-argument getters used for uID just below.
					m_Table = Data_list[num];
					uint uID = GetUInt("itemid");
					if (uID > 0)
					{
						m_Key = nKey;
						
						m_datas.Add(nKey, new _DRAWITEMDATA_());
						
						nKey++;
					}
				}
				
				// Cleared so that later getter calls no longer see the last row.
				m_Table = null;
				byte[] probColIndexs =  (byte[])System.Enum.GetValues (typeof(_DRAWITEMDATA_.Colume));
				// Every slot gets a fresh list, which drops the entries from an earlier Load.
				for (byte i = 0 ; i < probColIndexs.Length; i ++)
				{
					DrawItemProb[i] = new List<DrawItemProb>();
				}
				foreach (_DRAWITEMDATA_ oneData in m_datas.Values)
				{
					foreach (byte index in probColIndexs)
					{
						if (oneData.nRowProbs[index] > 0)
						{
							DrawItemProb[index].Add(new DrawItemProb(index, oneData));
						}
					}
				}
				
			}
		}
	}
}
