using System;


namespace TELRELIN.GameData
{
    /// <summary>
    /// One boss fight row. BossFightTurnToHero turns it into a fightable hero.
    /// </summary>
    public class _BOSSFIGHTDATA_ : _GAMEDATA_<_BOSSFIGHTDATA_>
    {
        /// <summary>
        /// These values start at 0, but the attrib column is documented and used as 1 to 3, so do
        /// not cast cAttrib to this enum.
        /// </summary>
        public enum Attribute : byte{
            R = 0,
            G = 1,
            B = 2
        }

        /// <summary>
        /// Values 1 and 2 are the ones BossFightTurnToHero maps. A 0 or any other value means not
        /// awakened.
        /// </summary>
        public enum Awaken : byte
        { 
                   MAGIC=1,
                   NORMAL=2
        }
        /// <summary>
        /// 魔神ID
        /// </summary>
        public UInt32 uID = GetUInt("id");
        /// <summary>
        /// boss 等级
        /// </summary>
        public int pLvRange = GetInt("lv_range");
        /// <summary>
        /// 图片ID
        /// </summary>
         public UInt32 uPicID = GetUInt("pic_id");
        /// <summary>
        /// 魔神名称
        /// </summary>
         public string pName = GetString("name");
        /// <summary>
        /// 魔神属性 1:R级,2:G级,3:B级
        /// </summary>
         public byte cAttrib = GetByte("attrib");
        /// <summary>
        /// 第一个一般技能
        /// </summary>
         public UInt32 uAfskill = GetUInt("afskill");
        /// <summary>
        /// 第一个觉醒技能
        /// </summary>
         public UInt32 uArskill = GetUInt("arskill");
        /// <summary>
        /// 血量
        /// </summary>
         public Int32 nHp = GetInt("hp");
        /// <summary>
        /// 攻击力
        /// </summary>
         public Int32 nAtk = GetInt("atk");
        /// <summary>
        /// 防御力
        /// </summary>
         public Int32 nDef = GetInt("def");
        /// <summary>
        /// 暴击（万分比）
        /// </summary>
         public float fCrit = GetFloat("crit");
        /// <summary>
        /// 武器ID
        /// </summary>
         public UInt32 uWeapon = GetUInt("weapon");
        /// <summary>
        /// 防具ID
        /// </summary>
         public UInt32 uArmor = GetUInt("armor");
        /// <summary>
        /// 关联地图ID
        /// </summary>
         public UInt32 uMapID = GetUInt("map_id");
        /// <summary>
        /// 觉醒(1：魔法觉醒,2：极限觉醒)
        /// </summary>
         public byte cAwaken = GetByte("awaken");

    }
}
