using System;
using UnityEngine;

namespace TELRELIN.GameData
{
	/// <summary>
	/// One map point row; area rows point to it through correspond_mappoint.
	/// </summary>
	public class _MAPPOINTDATA_ : _GAMEDATA_<_MAPPOINTDATA_>
	{
		/// <summary>
		/// MAP Point Type
		/// </summary>
		public enum MAP_TYPE : byte
		{
			NULL=0,
			NEWHAND,//新手
			MAINSTAGE,//主線
			EVENTSTAGE,//事件
			VERSUS,//對戰
			SURVIVAL,//生存任務
			BOSS,	//BOSS戰模式
			CAMPAIGN,//特攻
			CASINO,//老虎機
			POINT_COLLECTION,
			HIT_WALL,//打牆
			IMMEDIATE,//快速戰
			CHALLENGE,//挑戰
			PEACH_TREE,//蟠桃樹
			GOTO_JP,//踏上大冒險
			GETOUT_JP,//脫離大冒險
		}
		public enum Chaputer : byte{
			NULL=0,
			CH1=1,
			CH2_F=2,
			CH2_B=3,
		}



		public string pMapPointName = GetString("name");
		public MAP_TYPE cMapType = (MAP_TYPE)GetByte("type");
		public Chaputer cChaputer = (Chaputer)GetByte("chaputer");
		public string pMapPointPicID = GetString("pic_id");
		public uint uPreMapID = GetUInt("premap");
		/// <summary>
		/// Build positions for this map point, read as an int array from the build_place column.
		/// </summary>
		public int[] aBuildPlace = GetIntArray("build_place");
		public int[] aFallBuildPlace = GetIntArray("fall_build_place");
		public string pMapPointDesc = GetString("descation");
	}
}
