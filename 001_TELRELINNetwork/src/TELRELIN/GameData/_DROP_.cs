/*
 * Loads up to twenty drop entries from numbered game-data columns. Each entry is an item, a
 * quantity and a probability, held in three parallel arrays indexed alike.
 */
using System.Xml.Serialization;

namespace TELRELIN.GameData {
    public class _DROP_ : _GAMEDATA_<_DROP_> {
        public const byte MAX_DROP_NUMS = 20;
        public const float BASE_DROP_VALUE = 1000;//数值数量，配置表中千分制等于标准产出。
        /// <summary>
        /// 最大物品。
        /// </summary>
        public uint[] uDropItem = new uint[MAX_DROP_NUMS];
        /// <summary>
        /// 最大产出数量。
        /// </summary>
        public uint[] uDropItemNum = new uint[MAX_DROP_NUMS];
        public uint[] uDropItemProb = new uint[MAX_DROP_NUMS];


        public _DROP_() {
            for (int i = 0; i < MAX_DROP_NUMS; ++i) {
                // {0:00} zero-pads the slot number, so i = 0 reads drop_item01 and i = 19 reads
                // drop_item20.
                uDropItem[i] = GetUInt(string.Format("drop_item{0:00}", i + 1));
                uDropItemNum[i] = GetUInt(string.Format("drop_num{0:00}", i + 1));
                uDropItemProb[i] = GetUInt(string.Format("drop_prob{0:00}", i + 1));
            }
        }
    }
}
