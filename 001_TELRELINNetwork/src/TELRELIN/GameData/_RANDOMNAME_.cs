/*
 * Each constructed name row reads its three name columns and appends itself to the shared static
 * list g_TotalName. The list grows with every instance and is never cleared in this class.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TELRELIN.GameData {
    public class _RANDOMNAME_ : _GAMEDATA_<_RANDOMNAME_> {

        public static List<_RANDOMNAME_> g_TotalName = new List<_RANDOMNAME_>();

        public string pFirstName = GetString("first_name");

        public string pManName = GetString("man_name");

        public string pWomanName = GetString("woman_name");

        public _RANDOMNAME_() 
        {
            g_TotalName.Add(this);      
        }





    }
}
