/*
 * Holds one special-name row with a name, HP, ATK and DEF effect values and five condition
 * columns, read by column name. A static lookup turns a small numeric id into a fixed picture name
 * without using any row data.
 */
using UnityEngine;

namespace TELRELIN.GameData
{
    public class _SPECIALNAMEDATA_ : _GAMEDATA_<_SPECIALNAMEDATA_>
    {
        public string sName = GetString( "name" );
        public int iEffectHP = GetInt( "effect_hp" );
        public int iEffectATK = GetInt( "effect_atk" );
        public int iEffectDEF = GetInt( "effect_def" );
        public int iCondition_A = GetInt( "condition_a" );
        public int iCondition_B = GetInt( "condition_b" );
        public int iCondition_C = GetInt( "condition_c" );
        public int iCondition_D = GetInt( "condition_d" );
        public int iCondition_E = GetInt( "condition_e" );

        /// <summary>
        /// Ids 1 to 5 and 6 to 10 use the same five base names with the suffixes _1 and _2, so for
        /// example 2 gives "WhiteTiger_1" and 7 gives "WhiteTiger_2". Ids 11 to 13 give three other
        /// names, and every other id, 0 included, returns an empty string.
        /// </summary>
        public static string getPicName( uint uID )
            {

                switch ( uID )
                {
                        case 1:
                        return "Phenix_1";
                        case 2:
                        return "WhiteTiger_1";
                        case 3:
                        return "BlackTurtle_1";
                        case 4:
                        return "Dragon_1";
                        case 5:
                        return "NineTells_1";
                        case 6:
                        return "Phenix_2";
                        case 7:
                        return "WhiteTiger_2";
                        case 8:
                        return "BlackTurtle_2";
                        case 9:
                        return "Dragon_2";
                        case 10:
                        return "NineTells_2";
                        case 11:
                        return "Madel2S";
                        case 12:
                        return "Madel1S";
                        case 13:
                        return "Madel3S";
                        default:
                        return string.Empty;
                }
            }
    }
}
