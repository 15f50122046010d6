/*
 * Describes one boss row. Each field is set by a static base-class getter given a column name, so
 * values are fixed as each instance is built. The three skill columns are read into arrays of
 * fixed length 10, 5 and 20 for normal, status and special skills.
 */
using System;

namespace TELRELIN.GameData
{
    /// <summary>
    /// Boss魔神战Boss数据表
    /// </summary>
    public class _BOSSSTATUSDATA_ : _GAMEDATA_<_BOSSSTATUSDATA_>
    {
        public UInt32 uPicid = GetUInt("pic_id");
        public string pName = GetString("name");
        public byte cAttrib = GetByte("attrib");
        public UInt32 uPointScale = GetUInt("point_scale");
        public UInt32 uLevel = GetUInt("level");
        public Int32 nHP = GetInt("hp");
        public Int32 nATK = GetInt("atk");
        public Int32 nDEF = GetInt("def");
        public float fCRIT = GetFloat("crit");
        public string pComment = GetString("comment");

        public UInt32 uWeapon = GetUInt("weapon");
        public UInt32[] uNormalSkills = GetUIntToArray("normal_skill", 10);
        public UInt32[] uStatusSkills = GetUIntToArray("status_skill", 5);
        public UInt32[] uSpecialSkills = GetUIntToArray("special_skill", 20);

        public _BOSSSTATUSDATA_() { }
    }
}
