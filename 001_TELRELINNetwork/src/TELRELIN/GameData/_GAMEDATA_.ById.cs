/*
 * Loads table rows keyed by each row's unsigned "id" column by handing the base loader a key
 * callback. It also turns a compact digit timestamp into DateTime ticks. Subclasses gain an id
 * field read from the current row.
 */
using System;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    public class _GAMEDATA_<V> : _GAMEDATA_<uint, V> where V : class, new()
    {
        /// <summary>
        /// Created on the first Load and reused by every later call.
        /// </summary>
        private static KeyFunc s_IdKeyFunc;

        public uint id = GetUInt("id");

        public _GAMEDATA_()
        {
        }

        public static void Load(List<Hashtable> Data_list, string table = "")
        {
            if (Data_list == null)
            {
                return;
            }
            if (s_IdKeyFunc == null)
            {
                s_IdKeyFunc = GetIdKey;
            }
            Load(Data_list, s_IdKeyFunc);
        }

        protected static void ConvertTimeString(ref long lConvertTo, string ConvertTarget)
        {
            // Slices fixed positions: four year digits, then two each for month, day, hour, minute
            // and second. A string under 14 characters throws here, and a slice with non-digits
            // throws when parsed.
            var array = new string[] { ConvertTarget.Substring(0, 4), ConvertTarget.Substring(4, 2), ConvertTarget.Substring(6, 2), ConvertTarget.Substring(8, 2), ConvertTarget.Substring(10, 2), ConvertTarget.Substring(12, 2) };
            if (array.Length != 6)
            {
                Console.WriteLine(" DateFormat " + ConvertTarget + " Error ");
                return;
            }
            lConvertTo = new DateTime(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]), int.Parse(array[3]), int.Parse(array[4]), int.Parse(array[5])).Ticks;
        }

        /// <summary>
        /// Hands the base loader the row's id as its key, and returns false when the id is 0.
        /// </summary>
        private static bool GetIdKey(out uint key)
        {
            return (key = GetUInt("id")) != 0;
        }
    }
}
