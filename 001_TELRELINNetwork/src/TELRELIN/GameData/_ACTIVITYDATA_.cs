/*
 * Loads activity rows and groups them by act_id in a static dictionary. Each constructed row adds
 * itself to its act_id's list in the constructor, after the field initializers have read act_id.
 * Load therefore clears the dictionary before the base loader builds the rows.
 * GetActivityDataByType looks up by act_id, not by the type column, and returns the shared list,
 * or null for an unknown id.
 */
using System;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
	public class _ACTIVITYDATA_ : _GAMEDATA_<_ACTIVITYDATA_>
	{
		public enum Type : byte
		{
			RANKING_BONUS=1,
			INTEGRAL_BONUS =2,
			POINT_BONUS = 3,
			RECOMMEND_HERO=4,
		}

		public uint uActID = GetUInt("act_id");
		public string pName = GetString("name");
		
		public Type eType = (Type)GetByte ("type");
		public int[]		iTargets = GetintToArray("target",60);
		public int[]		iBonus = GetintToArray("bonus",60);

		public _ACTIVITYDATA_()
		{
			if (dicActivityData.ContainsKey (uActID))
			{
				dicActivityData [uActID].Add (this);
			} else {
				dicActivityData.Add (uActID, new List<_ACTIVITYDATA_> () { this });
			}
		}

		static Dictionary<uint,List<_ACTIVITYDATA_>> dicActivityData = new Dictionary<uint, List<_ACTIVITYDATA_>>();

		public static void Load(List<System.Collections.Hashtable> Data_list)
		{
			if (Data_list == null) return;
			// Cleared first, so a reload keeps no rows of an earlier table.
			dicActivityData.Clear();
			_GAMEDATA_<_ACTIVITYDATA_>.Load(Data_list, string.Empty);
		}

		public static List<_ACTIVITYDATA_> GetActivityDataByType(uint id)
		{
			if (dicActivityData.ContainsKey (id))
			{
				return dicActivityData [id];
			}
			return null;
		}
	}
}
