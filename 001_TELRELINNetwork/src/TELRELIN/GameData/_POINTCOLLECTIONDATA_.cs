/*
 * Loads point-collection rows and groups them by act_id in a static dictionary. Each constructed
 * row adds itself to its act_id's list once its field initializers have read the row. Load clears
 * the dictionary first and then hands the rows to the base loader. GetPointCollectionDataByType
 * looks up by act_id, not by the type column, and returns the shared list or null.
 */
using System;
using System.Collections.Generic;


namespace TELRELIN.GameData
{

	public class _POINTCOLLECTIONDATA_ : _GAMEDATA_<_POINTCOLLECTIONDATA_>
	{
		public enum Type : byte
		{
			RANKING_BONUS=1,
			INTEGRAL_BONUS =2,
		}

		public uint uActID = GetUInt("act_id");
		public string pName = GetString("name");
		
		
		public Type eType = (Type)GetByte ("type");
		public int[]		iTargets = GetintToArray("target",60);
		public int[]		iBonus = GetintToArray("bonus",60);

		public _POINTCOLLECTIONDATA_()
		{
			if (dicPointCollectionData.ContainsKey (uActID))
			{
				dicPointCollectionData [uActID].Add (this);
			} else {
				dicPointCollectionData.Add (uActID, new List<_POINTCOLLECTIONDATA_> () { this });
			}
		}

		static Dictionary<uint,List<_POINTCOLLECTIONDATA_>> dicPointCollectionData = new Dictionary<uint, List<_POINTCOLLECTIONDATA_>>();

		public static void Load(List<System.Collections.Hashtable> Data_list)
		{
			if (Data_list == null) return;
			// Cleared first, so a reload keeps no rows of an earlier table.
			dicPointCollectionData.Clear();
			_GAMEDATA_<_POINTCOLLECTIONDATA_>.Load(Data_list, string.Empty);
		}

		public static List<_POINTCOLLECTIONDATA_> GetPointCollectionDataByType(uint id)
		{
			if (dicPointCollectionData.ContainsKey (id))
			{
				return dicPointCollectionData [id];
			}
			return null;
		}
	}
}
