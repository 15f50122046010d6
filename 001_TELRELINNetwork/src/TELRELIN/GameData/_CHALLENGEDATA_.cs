/*
 * Holds challenge rows and keeps a static index from SP map ID to every constructed row with that
 * ID, filled by the constructor as instances are created. Load empties the index and then passes
 * the rows on to the base Load, so the index reflects only instances made after that call. The
 * static queries only read the index: one returns a map's whole list, one returns the first open
 * row of the picture type on one map, and one returns every such row across all maps.
 */
using System;
using System.Collections.Generic;



namespace TELRELIN.GameData
{
    public class _CHALLENGEDATA_ : _GAMEDATA_<_CHALLENGEDATA_>
    {
        #region 类型枚举 1:开启,2:关闭
        /// <summary>
        /// 开关枚举 1:开启,2:关闭
        /// </summary>
        public enum Open : byte
        {
            /// <summary>开启</summary>
            OPEN = 1,

            /// <summary>不开启</summary>
            CLOSE = 2

        };
        /// <summary>
        /// 类型枚举
        /// </summary>
        public enum Type : byte
        {
            /// <summary>魔神图鉴ID</summary>
            HEROPIC = 1,
            ///<summary>挑战任务A须知</summary>
            CHALLENGE_STORYA = 2,
            ///<summary>挑战任务B须知</summary>
            CHALLENGE_STORYB = 3,
            ///<summary>挑战魔神</summary>
            CHALLENGEHERO = 4,
            ///<summary>挑战魔神遭遇地图</summary>
            CANUSEHEROMAP = 5,
            ///<summary>每个奖励ID</summary>
            REWARDID = 6,
            ///<summary>通过挑战任务后剧情A</summary>
            CHALLENGE_TALKA = 7,
            ///<summary>通过挑战任务后剧情B</summary>
            CHALLENGE_TALKB = 8,
            ///<summary>挑战任务全部完成后奖励</summary>
            ALLREWARDID = 9,
            ///<summary>挑战任务限时关闭</summary>
            CLOSE_TIME=10,
            ///<summary>挑战任务开始与结束动画</summary>
            OPENING_ENDING=11

        };
        #endregion

        /// <summary>按SPMapID分组的挑战数据</summary>
        private static Dictionary<uint, List<_CHALLENGEDATA_>> dicChallengeData = new Dictionary<uint, List<_CHALLENGEDATA_>>();

        /// <summary>
        /// A null list returns before clearing, so the previous index survives untouched.
        /// </summary>
        public static void Load(List<System.Collections.Hashtable> Data_list)
        {
            if (Data_list == null) return;
            // Cleared first, so a reload keeps no rows of an earlier table.
            dicChallengeData.Clear();
            _GAMEDATA_<_CHALLENGEDATA_>.Load(Data_list, string.Empty);
        }

        public uint uID = GetUInt("id");
        public uint uSPMapID = GetUInt("sp_mapid");
        public byte cOpen = GetByte("open");
        public string pTitle = GetString("title");
        public byte cType = GetByte("type");
        public uint[] uOutpost = GetUIntToArray("outpost", 25);


        /// <summary>
        /// Field initializers have already set uSPMapID before this body runs. Every instance is
        /// appended to the static index, including ones created outside the loader; only Load
        /// clears the index.
        /// </summary>
        public _CHALLENGEDATA_()
        {
            //如果该字典中存在SP_MAPID，则添加进去
            if (dicChallengeData.ContainsKey(uSPMapID))
            {
                // Rows sharing a map ID stay in construction order, and that order decides which
                // row the first-match lookup further down returns.
                dicChallengeData[uSPMapID].Add(this);
            }
            else//如果不存在则新建列表添加进字典
            {
                dicChallengeData.Add(uSPMapID,
                    new List<_CHALLENGEDATA_>() { this }
                    );
            }
        }

        /// <summary>
        /// 多任务中用于与SPMapID比较的计数器
        /// </summary>
        /// <returns></returns>
        public static int GetChallengeCount()
        {

            // Counts distinct SP map IDs, not rows: five rows spread over two maps give 2.
            return dicChallengeData.Count;
        }

        /// <summary>
        /// 用于在魔神数据集中调SPMapID后在子成员里赋值
        /// </summary>
        public static List<_CHALLENGEDATA_> GetChallengeDataByType(uint id)
        {
            if (dicChallengeData.ContainsKey(id))
            {
                // Hands back the index's own list, not a copy, so a caller that adds or removes
                // items changes the index itself.
                return dicChallengeData[id];
            }
            // An unknown ID gives null rather than an empty list.
            return null;
        }
        /// <summary>
        /// 获取挑战活动数据（数据集中为类型为1的SPMapID，并且其开关为开）
        /// </summary>
        /// <returns></returns>
        public static _CHALLENGEDATA_ GetChallengeMapDataByType(uint id)
        {
            if (dicChallengeData.ContainsKey(id))
            {
                foreach (_CHALLENGEDATA_ i in dicChallengeData[id])
                {
                    // Both the open flag and the HEROPIC type must match. The earliest such row
                    // for the map wins and any later one is ignored.
                    if (i.cOpen == (byte)_CHALLENGEDATA_.Open.OPEN && i.cType == (byte)_CHALLENGEDATA_.Type.HEROPIC)
                    {
                        return i;
                    }
                }
            }
            // Null covers both a missing map ID and a map that has no open picture row.
            return null;
        }
        /// <summary>
        /// 获取挑战活动数据（魔神ID默认为sysmessage1）
        /// </summary>
        /// <returns></returns>
        public static List<_CHALLENGEDATA_> GetChallengeDataForHeroPicID()
        {
            // An empty index gives null, while a filled index with no match gives an empty list,
            // so callers must handle both results.
            if (dicChallengeData.Count > 0)
            {
                List<_CHALLENGEDATA_> tmpData = new List<_CHALLENGEDATA_>();
                // Dictionary enumeration order is not defined, so the order of maps in the result
                // should not be relied on.
                foreach (KeyValuePair<uint, List<_CHALLENGEDATA_>> item in dicChallengeData)
                {
                    foreach (_CHALLENGEDATA_ xmlIter in item.Value)
                    {
                        if (xmlIter.cOpen == (byte)_CHALLENGEDATA_.Open.OPEN && xmlIter.cType == (byte)_CHALLENGEDATA_.Type.HEROPIC)
                        {
                            tmpData.Add(xmlIter);
                        }
                    }
                }
                return tmpData;
            }
            return null;
        }
    }
}
