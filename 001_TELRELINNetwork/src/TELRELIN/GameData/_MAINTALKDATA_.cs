/*
 * Holds one step of a scripted dialogue row: speaker, position, cut and screen effects,
 * background, music and text, read by column name and cast to the nested byte enums. Options and
 * follow-up step ids stay as raw '@'-separated strings and are split again on every property read.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    public class _MAINTALKDATA_ : _GAMEDATA_<_MAINTALKDATA_>
    {
        public enum Cut : byte
        {
            NORMAL = 0,
            CUT_IN_OUT,
            ORIGIN_SPOT_ALPHA,
        }

        public enum Effect : byte
        {
            NONE = 0,
            SHAKE_ONCE,
            HERO_PIC_SHAKE_LR_ONCE,
            HERO_PIC_SHAKE_UD_ONCE,
            FULL_WHITE_THEN_ALPHA_OUT,
            FULL_BLACK_THEN_ALPHA_OUT,
            FULL_WHITE_ALPHA_IN_AND_OUT,
            FULL_BLACK_ALPHA_IN_AND_OUT,
        }

        public enum ForceOut : byte
        {
            NO = 0,
            YES ,
            TOTAL,
        }

        public enum MapBGType : byte
        {
            NULL = 0,
            BLACK,
            SAKURA,
            OUT_DUSK,
            WATERFALL,
            RIFT_VALLEY,
            GROUND,
            SNOW_MOUNTAIN,
            CAVE_EVENING,
            ALTAR,
            CAVE_NOON,
            DESERT,
            SEASIDE,
            ROOM_IN,
        }

        public enum Pos : byte
        {
            LEFT = 1,
            RIGHT = 2,
        }

        public enum Type : byte
        {
            BACKGROUND = 0,
            PLAYER = 1,
            DIRECT = 2,
        }

        /// <summary>
        /// The byte casts do not check range, so a column value with no enum member is kept as a
        /// bare number.
        /// </summary>
        public Type cType = (Type)GetByte("type");
        public MapBGType cBGPic = (MapBGType)GetByte("bg_pic");
        public string pName = GetString("name");
        public uint uHeroID = GetUInt("hero_id");
        /// <summary>
        /// Only a value of exactly 1 counts as awake, and any other number is false.
        /// </summary>
        public bool bAwake = (GetInt("awake")==1?true:false);
        public Pos cPos = (Pos)GetByte("pos");
        public Cut cCutIn = (Cut)GetByte("cut_in");
        public Effect cEffect = (Effect)GetByte("effect");
        public string pBGM = GetString("bgm");
        public Cut cCutOut = (Cut)GetByte("cut_out");
        public ForceOut cForceOut = (ForceOut)GetByte("force_out");
        public string pTalk = GetString("talk");
        private string optionStr = GetString("option");
        private string NextStr = GetString("next");

        public string[] Option
        {
            get
            {
                if ( string.IsNullOrEmpty( optionStr ) )
                    return new string[0];
                return optionStr.Split( '@' );

            }
        }

        public uint[] uNext
        {
            get
            {
                if ( string.IsNullOrEmpty( NextStr ) )
                    return new uint[0];
                string[] temp = NextStr.Split( '@' );
                List<uint> ret = new List<uint>();
                foreach ( string tt in temp )
                {
                    uint tempret = 0;
                    if ( uint.TryParse( tt, out tempret ) )
                        ret.Add( tempret );
                    else
                        break;
                }
                return ret.ToArray();
            }
        }

    }
}
