using System.Collections.Generic;


namespace TELRELIN.GameData
{
	/// <summary>
	/// 玩家的地圖關卡列表    Ex.一區的2-1   對應列表中的 一區-1
	/// </summary>

	public class MapData
	{
		/// <summary>
		/// SubList holds the ids of the stages listed under the map entry uID.
		/// </summary>
		public uint uID;
		public System.Collections.Generic.List<uint> SubList = new List<uint>();
	}
}
