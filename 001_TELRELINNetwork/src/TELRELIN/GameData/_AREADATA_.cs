/*
 * Reads area rows and parses the '@'-separated coordinate strings that area data uses. The
 * constructor runs for each constructed row after its field initializers have filled it. It forces
 * id 1001 to NEWHAND and adds rows with a nonzero activity_num to a static per-activity list. The
 * GetAreaData overloads filter every loaded row in m_datas by type, by the open flag and, in one
 * overload, by map point.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TELRELIN.GameData
{
	/// <summary>
	///  位置資料(讀取用)
	/// </summary>
	public class AreaPosition
	{
		public int position_x;
		public int position_y;
	};

	/// <summary>
	///  大地圖資料(讀取用)---未來作為地圖卷動位置的基準使用
	/// </summary>
    public class BigMapData
    {
        /// <summary>
        /// Filled by GetBigMapData; any part that fails to parse stays 0.
        /// </summary>
        public float Scale;
        public int position_x;
        public int position_y;
    };
    
    /// <summary>
    /// 區域資料
    /// </summary>
    public class _AREADATA_ : _GAMEDATA_<_AREADATA_>
    {
        /// <summary>
        /// 區域標題
        /// </summary>
        public enum Type : byte
		{
			NORMAL		 = 1,	//一般
			EVENT		 = 2,	//固定
			BOSS		 = 3,	//Boss
			NEWHAND		 = 4,	//新手關卡
			ACTIVITY	 = 5,	//活動
			// Area types the windows (MainScreen, MenuBtn01, ItemDropWnd) name that no type above
			// stands for; they take free numbers, so they match only once a table row carries them.
			PVP			 = 6,
			SHOP		 = 7,
			CENTER		 = 8,
			ADVANCE		 = 9,
		}

        public string pName = GetString("name");		
        public byte cOpen = GetByte("open");		
        public Type type = (Type)GetByte ("type");		
        public uint uPreMap = GetUInt ("premap");				
        public uint uMapPoint = GetUInt ("correspond_mappoint");			
        public string pPic = GetString ("pic");
        /// <summary>
        /// 推薦隊伍組數
        /// </summary>
        public byte		cRecommendGroup = GetByte("recommend_group");
        /// <summary>
        /// 推薦隊伍名稱ID(多筆值)
        /// </summary>
        public uint		uRecommendHeros = GetUInt("recommend_heros");

        public uint 	nActivityNum  = GetUInt("activity_num");

        /// <summary>
        /// 位置(未來讀取大地圖卷動位置使用)
        /// </summary>
		public string	pLocation = GetString("map_location");
        /// <summary>
        /// 位置(區域出現在範圍內資訊)
        /// </summary>
		public string	pPosition = GetString("mappoint_position");

		public string   pComment = GetString("comment");

		static Dictionary<uint,List<_AREADATA_>> dicActivityAreaData = new Dictionary<uint, List<_AREADATA_>>();

		public _AREADATA_()
		{
			// Id 1001 is NEWHAND whatever its type column holds.
			if (id == 1001)
			{
				type = Type.NEWHAND;
			}
             
			// An activity_num of 0 means the area belongs to no activity and is not indexed.
			if (nActivityNum != 0) 
			{
				if (dicActivityAreaData.ContainsKey (nActivityNum)) 
				{
					var activityArea = dicActivityAreaData [nActivityNum];
					// Counts listed areas that share this id, so a second row with the same id is
					// not added and the first instance stays in the list.
					int areaCount = 0;
					foreach (var data in activityArea) 
					{
						if (data.id == this.id) 
						{
							areaCount++;
						}
					} 
					if (areaCount == 0) 
					{
						dicActivityAreaData [nActivityNum].Add (this);
					}
				} 
				else 
				{
					dicActivityAreaData.Add (nActivityNum, new List<_AREADATA_> () { this });
				}
			} 
		}

		public static List<_AREADATA_> GetAreaData(Type areaType, bool bIncludeNotOpen)
		{
			List<_AREADATA_> listData = m_datas.Values.ToList();
            // With bIncludeNotOpen true, rows whose open value is 0 are dropped; with false, the
            // open flag is ignored and every row of the type is returned.
            return listData.FindAll(r => r.type == areaType && ((bIncludeNotOpen && r.cOpen != 0) || !bIncludeNotOpen));
		}

		public static List<_AREADATA_> GetAreaData(Type areaType, bool bIncludeNotOpen,uint MapPoint)
		{
			List<_AREADATA_> listData = m_datas.Values.ToList();
			// Same open-flag rule as above, and uMapPoint must also equal MapPoint exactly.
			return listData.FindAll(r => r.type == areaType && r.uMapPoint==MapPoint && ((bIncludeNotOpen && r.cOpen != 0) || !bIncludeNotOpen));
		}

		public static List<_AREADATA_> GetActivityAreaData(uint id)
		{
			if (dicActivityAreaData.ContainsKey (id)) 
			{
				return dicActivityAreaData [id];
			}
			return null;
		}

		/// <summary>
		/// Expects "x,y@x,y", so "10,20@30,40" gives (10,20) and (30,40). Empty pieces and pieces
		/// with fewer than two fields are skipped, and extra fields are ignored. A non-numeric
		/// field makes Convert.ToInt32 throw.
		/// </summary>
		public static List<AreaPosition> GetPosition(string data)
		{
			List<AreaPosition> position = new List<AreaPosition>();

			if (!string.IsNullOrEmpty (data)) {
				string[] PositionIndex = data.Split ('@');
				foreach (string index in PositionIndex) {
					if (string.IsNullOrEmpty (index))
						continue;
					
					string[] dataIndex = index.Split (',');
					if (dataIndex.Length < 2)
						continue;
					
					AreaPosition ap = new AreaPosition ();
					ap.position_x = Convert.ToInt32 (dataIndex [0]);
					ap.position_y = Convert.ToInt32 (dataIndex [1]);
					position.Add (ap);
				}
			} 

			return position;
		}

        /// <summary>
        /// Expects "scale@x,y", so "1.5@100,200" gives Scale 1.5, x 100 and y 200. With fewer than
        /// two '@' parts or fewer than two coordinates it returns a fresh all-zero object, which
        /// drops a scale already parsed. An unparsable number leaves only that field at 0.
        /// </summary>
        public static BigMapData GetBigMapData(string data)
        {
            BigMapData bp = new BigMapData();

            if (!string.IsNullOrEmpty(data))
            {
				string[] PositionIndex = data.Split('@');

                float Scale = 0.0f;
				if (PositionIndex.Length < 2) {
					return new BigMapData ();
				}
                if (float.TryParse(PositionIndex[0], out Scale))
                {
                    bp.Scale = Scale;
                }
                
				string[] dataIndex = PositionIndex[1].Split(',');
				if (dataIndex.Length < 2) {
					return new BigMapData ();
				}

                int position_x = 0;
                int position_y = 0;

				if (int.TryParse(dataIndex[0], out position_x) )
                {
                    bp.position_x = position_x;
                }
				if (int.TryParse(dataIndex[1], out position_y))
                {
                    bp.position_y = position_y;
                }
            }
            
            return bp;
        }
    }
}
