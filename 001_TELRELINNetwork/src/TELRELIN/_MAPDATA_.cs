/*
 * Holds one row of map configuration per map and, once loaded, a static index that groups open
 * maps by area. Callers use that index to list an area's maps, find an area's last map and get the
 * lowest and highest open area. Map ids encode area and position as id / 100 and id % 100. Load
 * must run before any of the static queries, because it rebuilds the index from the loaded table.
 * The guild-map helpers share one base id and an 8-day rotation, laying out 24 consecutive ids per
 * day block and three ids per monster head.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace TELRELIN
{
    namespace GameData
    {
	    public class _MAPDATA_:_GAMEDATA_<_MAPDATA_>
	    {
			public string pName		= GetString("name");
			/// <summary>
			/// Only maps with a nonzero open value enter the area index built by Load, so a closed
			/// map still loads as data but never shows up in GetAreaMaps, bLastMapID or the area
			/// range.
			/// </summary>
			public byte cOpen		= GetByte("open");
			public string pIcon		= GetString("icon");
			public string pBattleBg	= GetString("battle_bg");
			public string pBattleBgm= GetString("battle_bgm");
			public int nCostAP		= GetInt("cost_ap");
			public string pComment	= GetString("comment");
            public int nPlayerExp   = GetInt("player_exp");
			//熔炉
			public int nFirstMeltingPotExp=GetInt("first_meltingpot_exp");
			public int nMeltingPotExp=GetInt("meltingpot_exp");
			public int nFirstFreePoint		= GetInt("first_point");
			public int nFirstMoney		= GetInt("first_money");
			public int nMoney			= GetInt("money");
			public uint uSTTalk			= GetUInt("sttalk");
			public uint uEDTalk			= GetUInt("edtalk");
			public uint uGiftItem1		= GetUInt("gift_item1");
			public uint uGiftItem2		= GetUInt("gift_item2");
			public uint uGiftItem3		= GetUInt("gift_item3");
			public uint nActivityNum		= GetUInt("activity_num");	// 活動編號
			public int nActivityPoint	= GetInt("activity_point");   //活動用第一次獲得的樂天卷數量
			//怪物狀態
			public byte poison			= GetByte("poison");
			public byte silent			= GetByte("silent");
			public byte sleep			= GetByte("sleep");
			public byte nosp			= GetByte("nosp");
            public byte cBoss           = GetByte("mapflag"); // 活动雅罗战斗用
			// 限制选项
			public byte limitOption = GetByte("limit_option");
			//抗性
			public byte resistDizzy		= GetByte("resist_dizzy");
			public byte resistSilent	= GetByte("resist_silent");
			public byte resistSleep		= GetByte("resist_sleep");
			public byte resistPoison	= GetByte("resist_poison");
            /// <summary>
            /// Starts empty, while every other field is read from its column at construction;
            /// _WAVEDATA_.Fill_MAPDATA_ adds each distinct wave item id of this map here, so it
            /// stays empty until that runs.
            /// </summary>
            public List<uint> cDropItem = new List<uint>();
			public uint recommendLevel	= GetUInt("recommend_level");
			public string pAddendumBoss	= GetString("addendum_boss");
			public uint uCooperationHero= GetUInt("cooperation_hero"); //帶入 協力者卡片
			public int uCooperationHeroLv= GetInt("cooperation_herolv"); //帶入假的協力者卡片LV

            public enum 	FlagType
            {	
				isBOss		 = 1,
            }
			#region 當前有開啟系列資料
            /// <summary>
            /// Static and shared by every caller, cleared and refilled on each Load; the SortedList
            /// keeps area keys in ascending order.
            /// </summary>
            private static SortedList<uint, MapData> MapList = new SortedList<uint, MapData>();			//Key : Area ID ,Element : 該Area 包含的Map ID
			#endregion

            #region interface
            /// <summary>
            /// A null list is ignored and the previous index is kept; otherwise the index is
            /// cleared, the table is loaded with GetKey, and each open map is filed under area id /
            /// 100. For example, open maps 10201 and 10203 give area 102 the list {10201, 10203},
            /// in the table's enumeration order.
            /// </summary>
            public static void Load(List<Hashtable> Data_list)
            {
                if (null == Data_list) return;
                MapList.Clear();
                _GAMEDATA_<uint, _MAPDATA_>.Load(Data_list, GetKey);
                MapData pAreaData;
                foreach (_MAPDATA_ pMapData in _GAMEDATA_<uint, _MAPDATA_>.GetDataList())
                {
                    if (pMapData.cOpen > 0)
                        if (MapList.ContainsKey(pMapData.id / 100))	//已存在區域
                            MapList[pMapData.id / 100].SubList.Add(pMapData.id);
                        else
                        {
                            pAreaData = new MapData();
                            pAreaData.uID = pMapData.id / 100;
                            pAreaData.SubList.Add(pMapData.id);
                            MapList.Add(pAreaData.uID, pAreaData);
                        }
                }
            }
            // 區域內的地圖編號
            public static uint[] GetAreaMaps(uint uAreaID)
            {
                if (ContainsArea(uAreaID))
                    return MapList[uAreaID].SubList.ToArray();
                return new uint[0];
            }
            /// <summary>
            /// True when uMapID is the highest open id in its area; with open maps 10201 and 10203,
            /// 10203 is last and 10201 is not. A map whose area has no open maps yields false.
            /// </summary>
            public static bool bLastMapID(uint uMapID)
            {
                uint[] cMapIDArray = _MAPDATA_.GetAreaMaps(uMapID / 100);
                if (cMapIDArray == null || cMapIDArray.Length == 0)
                    return false;
                return cMapIDArray.Max() == uMapID;
            }
            /// <summary>
            /// An explicit battle BGM wins; otherwise the background name picks one of three
            /// tracks, and an unlisted background or an unknown map id falls back to the same
            /// default track.
            /// </summary>
            public static string GetBGMName(uint uMapID)
            {
                _MAPDATA_ m = GetData(uMapID);
				if(m != null)
				{
					if(m.pBattleBgm != string.Empty)
						return m.pBattleBgm;
					switch(m.pBattleBg)
					{
						case "battle_bg_1":
						case "battle_bg_6":
							return "09_jp_battle_take01";
						case "battle_bg_3":
						case "battle_bg_5":
							return "11_in_battle_take01";
						default:
						case "battle_bg_2":
						case "battle_bg_4":
							return "07_ch_battle_take01";
					}
				}
                return "07_ch_battle_take01";
            }

            // 當前已開啟的Areaid
            public static bool ContainsArea(uint uAreaID)
            {
                return MapList.ContainsKey(uAreaID);
            }
            // 當前開啟最小的Areaid
			public static uint uMinAreaID()
            {
                return MapList.Keys.Min();
            }
            // 當前開啟最大的Areaid
			public static uint uMaxAreaID()
            {
                return MapList.Keys.Max();
            }
            // 地圖序號
            public static uint MapIndex(uint uMapID)
            {
                return uMapID % 100;
            }
            public uint uMapIndex
            {
                get { return MapIndex(id); }
            }
            
            // 要挑戰公會副本依系統日期+時間+頭像編號
            public static uint GetGuildMapID(long lTimeTick, int iHeadIndex)
            {
                System.TimeSpan dDeadLine = new System.TimeSpan(lTimeTick) - new System.TimeSpan(3, 0, 0);
                int nChallengeType = (int)dDeadLine.TotalDays;
                int nResult = nChallengeType % m_BaseGuildMapDay;
                uint resultMapId = m_BaseGuildMapID + (uint)(nResult * 24) + (uint)(iHeadIndex * 3);
                return resultMapId;
            }
            // 驗證公會副本地圖id的合法性
            public bool CheckGuildMapID(int dTotalDays)
            {
                int nChallengeType = dTotalDays % m_BaseGuildMapDay;
                uint uResultStart = m_BaseGuildMapID + (uint)(nChallengeType * 24);
                return id >= uResultStart && id < uResultStart + 24;
            }
            //取得挑戰的怪物頭像
            public int GetGuildMapHead()
            {
                System.Int32 resultIndex = System.Convert.ToInt32(id - m_BaseGuildMapID);
                return (resultIndex % 24) / 3;
            }
            //依 MapID 取得怪物序號 與該過關的獎勵
            public long GetGuildReward()
            {
                int resentIndex = System.Convert.ToInt32((id - m_BaseGuildMapID) / 24);
                return GUILD_MISSION_REWARDS[resentIndex];
            }

            #endregion
            /// <summary>
            /// Supplies the shared loader's key from the id column and reports failure when that
            /// column reads 0.
            /// </summary>
            static bool GetKey(out uint key)
            {
                if ((key = GetUInt("id")) == 0)
                    return false;
                return true;
            }
			/// <summary>
			/// Eight entries, one per day block of GetGuildMapID, whose block index is bounded by
			/// m_BaseGuildMapDay, which is also 8.
			/// </summary>
			private static long[] GUILD_MISSION_REWARDS = {300093,300094,300095,300096,300097,300098,300099,300100}; 
			// 基礎的公會副本 ID
			private static uint m_BaseGuildMapID = 3001001;
			private static int m_BaseGuildMapDay = 8;
	    }
    }
}
