/*
 * Holds one hero-group table row of picture paths, offsets, texts and voice keys, each read by
 * column name through inherited getters. While a row is built, its constructor also records the
 * row's SD picture id under every activity id it lists, in a static index shared by all rows. The
 * static Load clears that index and then hands the rows to the base loader, so the index always
 * matches the last table loaded. The instance methods pair the slash-separated hg_group and
 * hg_skill columns by position, and the static GetHeroActivity reads the index back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRELIN.GameData
{
    public class _HEROGROUPDATA_ : _GAMEDATA_<_HEROGROUPDATA_>
    {
        public enum Group : byte
        {
            NULL = 0,
            INDIA,
            JAPAN,
            CHINA,
            BEAST,
            OTHER,
        }

        public string pAwakePicID = GetString("awake_pic_id");
        public string pBallPath = GetString("ball_path", "ball_1");
        public uint uSDPicID = GetUInt("sd_pic_id");
        public string pPicPath = GetString("pic_path");
        public string pAwakePicPath = GetString("a_pic_path");
        public int nOffsetX = GetInt("offsetx");
        public int nOffsetY = GetInt("offsety");
        public int nCenterX = GetInt("centerx");
        public int nCenterY = GetInt("centery");
        public byte cGroup = GetByte("group");
        public uint uHeroNo = GetUInt("hero_no");
        public uint uHeroXID = GetUInt("hero_xid");
        public string pHG_Group = GetString("hg_group");
        public string pHG_Skill = GetString("hg_skill");
        public string pNormalDesc = GetString("n_desc");
        public string pAwakeDesc = GetString("a_desc");
        public string pDemonDesc = GetString("d_desc");
        public string pTalk1 = GetString("talk1");
        public string pTalk2 = GetString("talk2");
        public string pTalk3 = GetString("talk3");
        public string pGiftTalk1 = GetString("gifttalk1");
        public string pGiftTalk2 = GetString("gifttalk2");
        public string pCV = GetString("cv");
        public string pillustration = GetString("illustration");
        public string pVPack = GetString("vpack");
        public string pVList = GetString("vlist","Tg01");
        public string pVBPre = GetString("vbpre","edit01");
        public string pVLogin = GetString("vlogin", "Tg02");
        public string pVTalk1 = GetString("vtalk1", "push01");
        public string pVTalk2 = GetString("vtalk2", "push02");
        public string pVTalk3 = GetString("vtalk3", "push03");
        public string pVIdle = GetString("vidle", "drill01");
        public string pVAdv = GetString("vadv", "search01");
        public string pVLvup = GetString("vlvup", "level01");
        public string pVStrike = GetString("vstrike", "charge01");
        public string pVBOpen = GetString("vbopen", "Atk01");
        public string pVSkill = GetString("vskill", "Skill01");
        public string pVDead = GetString("vdead", "Damage01");
        public string pVBWin1 = GetString("vbwin1", "Swin01");
        public string pVBWin2 = GetString("vbwin2", "Nwin01");
        public string pVBWin3 = GetString("vbwin3", "Win01");
        public string pVBFail = GetString("vbfail", "Lose01");
        public string pVMofu = GetString("vmofu","Tg02");
        public string pVGift = GetString("vgift", "level01");


        public byte[] iRecommend = GetByteToArray("recommend");
        public uint uHeroQuestID = GetUInt("hero_quest");
        public int[] sTouchArea = GetIntArray("touch_area");
        public uint[] uLikeGift = GetUIntArray("like_gift");
        public uint[] uActivityID = GetUIntArray("activity_id");

        public _HEROGROUPDATA_()
        {
            // A zero sd_pic_id falls back to the row's own id, and this resolved value is what the
            // activity index below stores.
            if ( uSDPicID == 0 )
                uSDPicID = id;

            foreach ( uint aid in uActivityID )
            {
                // Rows sharing an activity id all append to one list; Load clears the index
                // first.
                if ( dicActivityHeroData.ContainsKey( aid ) )
                    dicActivityHeroData[aid].Add( uSDPicID );
                else
                    dicActivityHeroData.Add( aid, new List<uint>() { uSDPicID } );
            }
        }
        /// <summary>
        /// Activity id mapped to the SD picture ids of every row listing it, in construction order.
        /// Being static, it exists before any row constructor runs, even though it is declared
        /// after the constructor.
        /// </summary>
        static Dictionary<uint, List<uint>> dicActivityHeroData = new Dictionary<uint, List<uint>>();

        public static void Load( List<System.Collections.Hashtable> Data_list )
        {
            // A null list returns before the clear, so the index from an earlier load is kept.
            if ( Data_list == null ) return;
            // Cleared first, so a reload keeps no heroes of an earlier table.
            dicActivityHeroData.Clear();
            _GAMEDATA_<_HEROGROUPDATA_>.Load( Data_list, string.Empty );
        }
        /// <summary>
        /// Treats hg_group and hg_skill as parallel lists and returns the skill at the position
        /// where uTarget first appears in the group list. For example, with group "101/102", skill
        /// "5/7" and target 102, the match is at index 1 and the result is 7. It returns 0 for a
        /// zero target, empty columns, no match, or a matching position whose skill entry is empty
        /// or absent. A non-numeric entry makes uint.Parse throw.
        /// </summary>
        public uint GetHGSkill( uint uTarget )
        {
            if ( uTarget == 0 || pHG_Group == string.Empty || pHG_Skill == string.Empty )
                return 0;
            string[] temp = pHG_Group.Split( '/' );
            string[] temp2 = pHG_Skill.Split( '/' );

            for ( int i = 0; i < temp.Length; i++ )
            {
                string te = temp[i];
                // Empty group entries are skipped but still count as positions, so later entries
                // stay aligned with the skill list.
                if ( te == null || te == string.Empty )
                    continue;
                uint tempuint = uint.Parse( te );
                if ( tempuint == uTarget )
                {
                    // The break ends the search at the first match even when that match has no
                    // skill, so a later repeat of the same id is never tried.
                    if ( i < temp2.Length )
                    {
                        string te2 = temp2[i];
                        if ( te2 == null || te2 == string.Empty )
                            break;
                        return uint.Parse( te2 );
                    }
                    else
                        break;
                }
            }

            return 0;
        }
        /// <summary>
        /// Splits both columns into arrays of the same length, with the picture id and skill for
        /// each position. For example, group "101//103" and skill "5/6/7" give [101,0,103] and
        /// [5,0,7]. Empty or zero group entries leave zeros in both arrays. It returns false when
        /// either column is empty, when the entry counts differ, or when a nonzero group entry has
        /// an empty skill.
        /// </summary>
        public bool GetHGSkills( out uint[] uPicIDs, out uint[] uSkills )
        {
            // Both outputs start empty so that the early false returns still hand back non-null
            // arrays.
            uPicIDs = new uint[0];
            uSkills = new uint[0];

            if (pHG_Group == string.Empty || pHG_Skill == string.Empty)
                return false;
            string[] temp = pHG_Group.Split('/');
            string[] temp2 = pHG_Skill.Split('/');

            // On this false return the outputs are still the empty arrays. A later false return
            // leaves them allocated and only partly filled.
            if ( temp.Length != temp2.Length )
                return false;

            uPicIDs = new uint[temp.Length];
            uSkills = new uint[temp2.Length];

            for ( int i = 0; i < temp.Length; i++ )
            {
                string te = temp[i];
                if ( te == null || te == string.Empty )
                    continue;
                uint tempuint = uint.Parse( te );
                if ( tempuint > 0 )
                {
                    uPicIDs[i] = tempuint;
                    if ( i < temp2.Length )
                    {
                        string te2 = temp2[i];
                        if (te2 == null || te2 == string.Empty)
                            return false;
                        uSkills[i] = uint.Parse(te2);
                    }
                    else
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the index's own list, so callers that change it change the index, and null for
        /// an activity with no heroes.
        /// </summary>
        public static List<uint> GetHeroActivity( uint act_id )
        {
            if ( dicActivityHeroData.ContainsKey( act_id ) )
                return dicActivityHeroData[act_id];
            return null;
        }
    }
}
