/*
 * Holds one table row whose fields are read by column name through inherited getters, plus a
 * nested byte enum listing four login kinds.
 */
using UnityEngine;

namespace TELRELIN.GameData
{
    public class _HALLODATA_ : _GAMEDATA_<_HALLODATA_>
    {
        public enum Type : byte
        {
            DIALY_LOGIN = 1,
            PERIOD_LOGIN,
            SPECIFY_LOGIN,
            UNLOGIN,
        }

        public byte cType = GetByte("type");
        public int uPreRank = GetInt("prerank");
        public int uMonth = GetInt("month");
        public int uDay = GetInt("day");
    }
}
