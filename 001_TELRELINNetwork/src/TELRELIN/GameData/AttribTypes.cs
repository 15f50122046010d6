using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN
{
    /// <summary>
    /// A hero's attribute (the cAttrib column): 1 fire (R), 2 wood (G), 3 water (B).
    /// </summary>
    public enum EquipAttribType : byte
    {
        ATTR_TYPE_FIRE = 1,
        ATTR_TYPE_WOOD = 2,
        ATTR_TYPE_WATER = 3,
    }
}

namespace TELRELIN.GameData
{
    /// <summary>
    /// The stat that CalculationsData.GetHeroAttributeWithEquip raises: types 1 and 2 gain 5 a
    /// point, HP (3) gains 50.
    /// </summary>
    public enum AttributeType : byte
    {
        ATK = 1,
        DEF = 2,
        HP = 3,
    }

    /// <summary>
    /// A skill's acttype column under the names the skill tips use; the values are those of
    /// _SKILLDATA_.ActType (a buff-only skill shows its buff, poison, as its main line; a
    /// recovery shows the fixed figure atk * scale + add).
    /// </summary>
    public enum SkillActType : byte
    {
        SKILL_TYPE_POISON = _SKILLDATA_.ActType.BUFF,
        SKILL_TYPE_PHY = _SKILLDATA_.ActType.DMG,
        SKILL_TYPE_FIXEDATK = _SKILLDATA_.ActType.RECOVERY,
    }

    /// <summary>
    /// A buff's bufftype under the names the buff tips use; the values are those of
    /// _BUFFDATA_.BuffType. The buff table has no skill-grade, focus, strength, body or spirit
    /// type, so those take values above every buff type and match none.
    /// </summary>
    public enum SkillAttribType : byte
    {
        SKILL_ADD_ATK = _BUFFDATA_.BuffType.ATK_ADD,
        SKILL_ADD_DEF = _BUFFDATA_.BuffType.DEF_ADD,
        SKILL_ADD_HP = _BUFFDATA_.BuffType.HP_RECOVERY,
        SKILL_ADD_SKILLRATE = _BUFFDATA_.BuffType.SP_RECOVERY,
        SKILL_REDUCE_DMG = _BUFFDATA_.BuffType.RESIST_DAMAGE,
        SKILL_ADD_CRIT = _BUFFDATA_.BuffType.CRIT_PROB_ADD,
        SKILL_ADD_SKILLGRADE = 101,
        SKILL_ADD_CARE,
        SKILL_ADD_STRENGTH,
        SKILL_ADD_BODY,
        SKILL_ADD_SPIRIT,
    }

    /// <summary>
    /// Day bits of a weekly schedule flag, as DB_SPMAP_DATA defines them (Monday is bit 0).
    /// </summary>
    public enum Week : uint
    {
        FLAG_MONDAY = DB_SPMAP_DATA.MONDAY,
        FLAG_TUESDAY = DB_SPMAP_DATA.TUESDAY,
        FLAG_WEDNESDAY = DB_SPMAP_DATA.WEDNESDAY,
        FLAG_THURSDAY = DB_SPMAP_DATA.THURSDAY,
        FLAG_FRIDAY = DB_SPMAP_DATA.FRIDAY,
        FLAG_SATURDAY = DB_SPMAP_DATA.SATURDAY,
        FLAG_SUNDAY = DB_SPMAP_DATA.SUNDAY,
    }
}
