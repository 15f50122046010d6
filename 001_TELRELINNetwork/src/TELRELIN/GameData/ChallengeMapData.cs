/*
 * Turns loaded table rows into typed records for challenge maps, their waves, added bosses,
 * equipment and drawable equipment buffs. Each class registers with the generic _GAMEDATA_ base by
 * a key taken from the row's id column. Map and wave ids carry their parent in the hundreds. The
 * map and wave Load methods rebuild static SortedLists that group ids by id / 100, so the area and
 * wave lookups return nothing until Load has run. Wave records drive in-battle bubble drops
 * through random rolls on per-wave weights. The buff class draws a row by weighted random choice
 * within a rank group, then rolls concrete duration, probability and scale values for it.
 */
using System.Collections.Generic;
using System.Linq;

namespace TELRELIN.GameData
{

/// <summary>
/// Challenge map row whose id encodes area and slot as area * 100 + slot, so 1203 is slot 3 of area
/// 12 (see Load and MapIndex).
/// </summary>
public class _CHALLENGEMAPDATA_ : _GAMEDATA_<_CHALLENGEMAPDATA_>
{
    /// <summary>
    /// Maps an area id (id / 100) to the open map ids in that area. Load rebuilds it, every
    /// instance shares it, and GetAreaMaps and ContainsArea read it.
    /// </summary>
    static SortedList<uint, MapData> MapList = new SortedList<uint, MapData>();
    public string pName = GetString("name");
    public byte cOpen = GetByte("open");
    public string pBattleBg = GetString("battle_bg");
    public string pBattleBgm = GetString("battle_bgm");
    public int nCostAP = GetInt("cost_ap");
    public string pComment = GetString("comment");

    public uint uSTTalk = GetUInt("sttalk");
    public uint uEDTalk = GetUInt("edtalk");

    public int nPlayerExp = GetInt("player_exp");
    public int nFirstMeltingPotExp = GetInt("first_meltingpot_exp");
    public int nMeltingPotExp = GetInt("meltingpot_exp");
    public int nFirstFreePoint = GetInt("first_point");
    public int nFirstMoney = GetInt("first_money");
    public int nMoney = GetInt("money");

    /// <summary>
    /// Three achievement slots, each read together with its own fin_num count column.
    /// </summary>
    public uint uAchievement1 = GetUInt("achievement1");
    public uint uAchievementNum1 = GetUInt("fin_num1", 1);
    public uint uAchievement2 = GetUInt("achievement2");
    public uint uAchievementNum2 = GetUInt("fin_num2", 1);
    public uint uAchievement3 = GetUInt("achievement3");
    public uint uAchievementNum3 = GetUInt("fin_num3", 1);

    public enum Achievement : byte
    {
        NormalCanGet = 1,//1.一般取得獎勵的條件
        HeroLimitDie = 2,//2. x名英雄中至少一名英雄不能死
        AppointHeroWin = 3,//3. x角色(不可替換角色)奪勝
        SkillNotUseForMyTeam = 4,//4. x角色(非我方角色)不使用技能x次
        SkillNotUseForEnemy = 5,//5. x角色(敵方角色)不使用技能x次
        UseSkillLimitTimes = 6,//6. 技能使用次數(ex:   法師或僧侶法術計數不超過X次)
        BubbleUseLimitTimes = 7,//7. 泡泡消除次數(ex:   泡泡消除計數不超過X次)
        UseHeroLimitNum = 8,//8. 使用英雄數量 
        EnemyAppointHeroNoDie = 9,//9. x角色(敵方角色)不死
        EnemyAppointHeroNoDieAndHPBiggerThan50 = 10,//10.x角色(敵方角色)不死且剩下大於50%
        EnemyAppointHeroNoDieAndHPBiggerThan75 = 11,//11.x角色(敵方角色)不死且剩下大於75%  
        LimitRoundKillAllEnemy = 12,//12.在x回合內殲滅所有敵人
        AppointHeroUnUse = 13,//13.x名角色不使用
        AppointTypeWin = 14,//14.x類角色(ex:速攻型)奪勝
        AppointTypeUnUse = 15,//15.x類角色(ex:速攻型)不使用
        AppointGroupWin = 16,//16.x類角色(ex:集團隊)奪勝
        AppointGroupUnUse = 17,//17.x類角色(ex:集團隊)不使用
    }

    public enum FlagType
    {
        isBOss = 1,
    }

    /// <summary>
    /// Computed from id on every read rather than stored.
    /// </summary>
    public uint uMapIndex
    {
        get { return MapIndex(this.id); }
    }

    public byte poison = GetByte("poison");
    public byte silent = GetByte("silent");
    public byte sleep = GetByte("sleep");
    public byte nosp = GetByte("nosp");

    public byte resistDizzy = GetByte("resist_dizzy");
    public byte resistSilent = GetByte("resist_silent");
    public byte resistSleep = GetByte("resist_sleep");
    public byte resistPoison = GetByte("resist_poison");

    /// <summary>
    /// Created empty for each instance rather than read from a column.
    /// </summary>
    public List<uint> cDropItem = new List<uint>();
    public uint recommendLevel = GetUInt("recommend_level");

    /// <summary>
    /// Clears MapList before handing rows to the base loader, so a reload does not append ids
    /// twice. A null list returns before the clear and leaves the previous grouping in place. The
    /// key delegate reads the id column and returns false when it is 0.
    /// </summary>
    public static void Load(List<System.Collections.Hashtable> Data_list)
    {
        if (Data_list == null) return;
        MapList.Clear();
        Load(Data_list, delegate(out uint key)
        {
            if (0 == (key = GetUInt("id"))) return false;
            return true;
        });

        // Only rows with open > 0 are grouped, so closed maps never appear in GetAreaMaps. Ids are
        // appended in the order GetDataList yields them.
        foreach (_CHALLENGEMAPDATA_ itr in GetDataList())
        {
            if (itr.cOpen > 0)
            {
                // Integer division drops the slot: 1203 / 100 = 12.
                uint uID = itr.id / 100;
                if (MapList.ContainsKey(uID))
                {
                    MapList[uID].SubList.Add(itr.id);
                }
                else
                {

                    // The first open map of an area creates that area's slot.
                    MapData map_slot = new MapData();
                    map_slot.uID = uID;
                    map_slot.SubList.Add(itr.id);
                    MapList.Add(map_slot.uID, map_slot);
                }
            }
        }

    }
    /// <summary>
    /// Returns a new array of the area's open map ids, or an empty array for an unknown area or
    /// before Load, so callers get no null.
    /// </summary>
    public static uint[] GetAreaMaps(uint uAreaID)
    {
        if (ContainsArea(uAreaID))
        {
            return MapList[uAreaID].SubList.ToArray();
        }

        return new uint[0];
    }
    /// <summary>
    /// Picks the battle music. A battle_bgm column other than the empty string wins. Otherwise the
    /// track follows the battle background name. Any other background, or a map id with no row,
    /// gets the same default track.
    /// </summary>
    public static string GetBGMName(uint uMapID)
    {
        _CHALLENGEMAPDATA_ challenge_data = GetData(uMapID);
        if (challenge_data != null)
        {
            if (challenge_data.pBattleBgm != string.Empty)
            {
                return challenge_data.pBattleBgm;
            }
            // Backgrounds 1 and 6 share one track and 3 and 5 share another. Every other name,
            // such as 2 or 4, uses the default.
            switch (challenge_data.pBattleBg)
            {
                case "battle_bg_1":
                case "battle_bg_6":
                    {
                        return "09_jp_battle_take01";
                    }
                case "battle_bg_3":
                case "battle_bg_5":
                    {
                        return "11_in_battle_take01";
                    }
                default:
                    {
                        return "07_ch_battle_take01";
                    }
            }
        }

        return "07_ch_battle_take01";
    }
    public static bool ContainsArea(uint uAreaID)
    {
        return MapList.ContainsKey(uAreaID);
    }
    /// <summary>
    /// 獲得指定地圖的在整個地圖編號中的編號
    /// </summary>
    /// <param name="uMapID">指定地圖編號</param>
    /// <returns>指定地圖的在整個地圖編號中的編號</returns>
    public static uint MapIndex(uint uMapID)
    {
        // Keeps the last two decimal digits, 1203 % 100 = 3, which is the counterpart of the id /
        // 100 area split in Load.
        return uMapID % 100;
    }
}
/// <summary>
/// Wave row of a challenge map, grouped under id / 100, so wave 120301 belongs to map 1203.
/// </summary>
public class _CHALLENGEWAVEDATA_ : _GAMEDATA_<_CHALLENGEWAVEDATA_>
{
    /// <summary>
    /// Maps a map id (id / 100) to all wave ids of that map. Unlike MapList, no open flag filters
    /// it.
    /// </summary>
    static SortedList<uint, MapData> WaveList = new SortedList<uint, MapData>();
    public int nHeroLv = GetInt("hero_lv");
    public float fItemProb = GetFloat("item_prob");
    public uint uItemID = GetUInt("item_id");
    public uint uMainHero1 = GetUInt("mhero_1");
    public uint uMainHero2 = GetUInt("mhero_2");
    public uint uMainHero3 = GetUInt("mhero_3");
    public uint uMainHero4 = GetUInt("mhero_4");
    public uint uSubHero1 = GetUInt("shero_1");
    public uint uSubHero2 = GetUInt("shero_2");
    public uint uAddBoss = GetUInt("add_boss");
    public int nMonsterHpBuff = GetInt("monster_hpbuff");
    public int nBerserkRound = GetInt("berserk_round", 0);
    /// <summary>
    /// nBubbleProb is a percent chance per drop roll. The ten weights after it feed DropBubbleType
    /// in the order R, G, B, Heal, Bomb, then the same five 2 variants.
    /// </summary>
    public int nBubbleProb = GetInt("bubble_prob", 15);
    public int nBubbleR = GetInt("R", 1);
    public int nBubbleR2 = GetInt("R2", 0);
    public int nBubbleG = GetInt("G", 1);
    public int nBubbleG2 = GetInt("G2", 0);
    public int nBubbleB = GetInt("B", 1);
    public int nBubbleB2 = GetInt("B2", 0);
    public int nBubbleHeal = GetInt("Bubble_Heal", 0);
    public int nBubbleHeal2 = GetInt("Bubble_Heal2", 0);
    public int nBubbleBomb = GetInt("Bubble_Bomb", 0);
    public int nBubbleBomb2 = GetInt("Bubble_Bomb2", 0);
    /// <summary>
    /// Converts the percent to a fraction and succeeds when the fraction is at least the float
    /// Utility draws between 0 and 1 from the caller's Random. With 15 the fraction is 0.15, so a
    /// roll of 0.10 drops a bubble and a roll of 0.40 does not.
    /// </summary>
    public bool DropBubble(System.Random seed)
    {
        float fPro = (float)this.nBubbleProb / 100f;
        if (fPro >= Utility.GetRandomFloat(seed, 0f, 1f)) { return true; }
        return false;
    }
    /// <summary>
    /// Passes the ten weights to Utility.CumulativeDistribution and maps the returned position back
    /// to a bubble type. The array order and the case numbers must stay aligned, and any result
    /// outside 0 to 9 gives NONE.
    /// </summary>
    public TELRELIN.Battle.CBubble.BubbleType DropBubbleType(System.Random seed)
    {
        switch (Utility.CumulativeDistribution(seed,
            new int[] { nBubbleR, nBubbleG,nBubbleB,nBubbleHeal,nBubbleBomb,
            nBubbleR2, nBubbleG2,nBubbleB2,nBubbleHeal2,nBubbleBomb2}))
        {
            case 0: return TELRELIN.Battle.CBubble.BubbleType.RED;
            case 1: return TELRELIN.Battle.CBubble.BubbleType.GREEN;
            case 2: return TELRELIN.Battle.CBubble.BubbleType.BLUE;
            case 3: return TELRELIN.Battle.CBubble.BubbleType.HEAL;
            case 4: return TELRELIN.Battle.CBubble.BubbleType.BOMB;
            case 5: return TELRELIN.Battle.CBubble.BubbleType.RED2;
            case 6: return TELRELIN.Battle.CBubble.BubbleType.GREEN2;
            case 7: return TELRELIN.Battle.CBubble.BubbleType.BLUE2;
            case 8: return TELRELIN.Battle.CBubble.BubbleType.HEAL2;
            case 9: return TELRELIN.Battle.CBubble.BubbleType.BOMB2;
            default: return TELRELIN.Battle.CBubble.BubbleType.NONE;
        }
    }
    /// <summary>
    /// nIsBoss and nAnimation hold raw column values that compare with the ISBoss and Animation
    /// enums below, where 0 is No and 1 is Yes.
    /// </summary>
    public int nIsBoss = GetInt("BossFight_Boss");
    public int nAnimation = GetInt("animation");
    public enum Animation : byte
    {
        No = 0,
        Yes = 1,
    }
    public enum ISBoss : byte
    {
        No = 0,
        Yes = 1,
    }
    /// <summary>
    /// Same pattern as the map Load: clear the list, load rows keyed by a non-zero id, then regroup
    /// every wave by id / 100. For example, 120301 and 120302 both land under map 1203.
    /// </summary>
    public static void Load(List<System.Collections.Hashtable> Data_list)
    {
        if (Data_list == null) return;
        WaveList.Clear();
        Load(Data_list, delegate(out uint key)
        {
            if (0 == (key = GetUInt("id"))) return false;
            return true;
        });

        foreach (_CHALLENGEWAVEDATA_ itr in GetDataList())
        {
            uint uMapID = itr.id / 100;
            if (WaveList.ContainsKey(uMapID))
            {
                WaveList[uMapID].SubList.Add(itr.id);
            }
            else
            {

                MapData wave_slot = new MapData();
                wave_slot.uID = uMapID;
                wave_slot.SubList.Add(itr.id);
                WaveList.Add(wave_slot.uID, wave_slot);
            }
        }

    }

    /// <summary>
    /// Returns a new array of the map's wave ids in load order, or an empty array when the map has
    /// none.
    /// </summary>
    public static uint[] GetMapWaves(uint uMapID)
    {
        if (ContainsMap(uMapID)) { return WaveList[uMapID].SubList.ToArray(); }
        return new uint[0];
    }
    public static bool ContainsMap(uint uMapID)
    {
        return WaveList.ContainsKey(uMapID);
    }
    /// <summary>
    /// Lowest and highest map id that has waves. Enumerable.Min and Max throw
    /// InvalidOperationException when WaveList is empty, for example before Load.
    /// </summary>
    public static uint uMinMapID()
    {
        return WaveList.Keys.Min();
    }
    public static uint uMaxMapID()
    {
        return WaveList.Keys.Max();
    }

}
/// <summary>
/// Stat record for an added boss, loaded by column name, with no logic of its own.
/// </summary>
public class _ADDENDUMBOSSDATA_ : _GAMEDATA_<_ADDENDUMBOSSDATA_>
{
    public enum Attribute : byte
    {
        R = 0,
        G,
        B,
    }
    public enum Awaken : byte
    {
        MAGIC = 1,
        NORMAL,
    }
    public uint uID = GetUInt("id");
    public int nLevel = GetInt("lv");
    public uint uPicID = GetUInt("pic_id");
    public string pName = GetString("name");
    public byte cAttrib = GetByte("attrib");
    public uint uAfskill = GetUInt("afskill");
    public uint uArskill = GetUInt("arskill");
    public int nHp = GetInt("hp");
    public int nAtk = GetInt("atk");
    public int nDef = GetInt("def");
    public float fCrit = GetFloat("crit");
    public uint uWeapon = GetUInt("weapon");
    public uint uArmor = GetUInt("armor");
    public byte cAwaken = GetByte("awaken");
    public string pOpenDialog = GetString("open_dialog");
    public uint uRewardID = GetUInt("reward_item");
    public int nBerserkRound = GetInt("berserk_round", 0);
}

public class _EQUIPDATA_ : _GAMEDATA_<_EQUIPDATA_>
{
    /// <summary>
    /// Per-stat pairs of a scale factor and a flat add, kept as compile-time constants.
    /// </summary>
    public const float HP_REIN_SCALE = 0.01f;
    public const float HP_REIN_ADD = 50.0f;
    public const float ATK_REIN_SCALE = 0.01f;
    public const float ATK_REIN_ADD = 5.0f;
    public const float DEF_REIN_SCALE = 0.01f;
    public const float DEF_REIN_ADD = 5.0f;
    public const float CRIT_REIN_SCALE = 0.01f;
    public const float CRIT_REIN_ADD = 0.01f;
    public const float REIN_SPVAL_ATTRIB_SCALE = 2;
    public enum Type : byte
    {
        WEAPON = 1,
        ARMOR,
    }

    public enum EffectType : byte
    {
        HP = 1,
        ATK = 2,
        DEF = 3,
        CRIT = 4,
    }

    public byte cType = GetByte("type");
    public string pPath = GetString("path", "item_icon");
    public string pIcon = GetString("icon");
    public string pName = GetString("name");
    public byte cRank = GetByte("rank");
    public byte cAttrib = GetByte("attrib");
    public int nMoneyPrice = GetInt("money_price");

    public uint uNSkill = GetUInt("nskill");

    public uint uHPCap = GetUInt("hp_cap");
    public uint uATKCap = GetUInt("atk_cap");
    public uint uDEFCap = GetUInt("def_cap");
    public uint uCRITCap = GetUInt("crit_cap");

    public string pComment = GetString("comment");
    public int nHP = GetInt("hp");
    public float fHPRate = GetFloat("hprate");
    public int nATK = GetInt("atk");
    public float fATKRate = GetFloat("atkrate");
    public int nDEF = GetInt("def");
    public float fDEFRate = GetFloat("defrate");
    public float fCRIT = GetFloat("crit");
    public uint uMagic_Equip = GetUInt("magic_equip");
    public uint uReverse_Equip = GetUInt("reverse_equip");
    /// <summary>
    /// Money to change an equipment item, 2000 per rank for ranks 1 to 7, so rank 3 costs 6000. A
    /// null record or any other rank costs 0.
    /// </summary>
    public static int GetChangeCostMoney(_EQUIPDATA_ equipData)
    {
        if (equipData == null) return 0;
        int nPrice = 0;
        switch (equipData.cRank)
        {
            case 1: nPrice = 2000; break;
            case 2: nPrice = 4000; break;
            case 3: nPrice = 6000; break;
            case 4: nPrice = 8000; break;
            case 5: nPrice = 10000; break;
            case 6: nPrice = 12000; break;
            case 7: nPrice = 14000; break;
        }
        return nPrice;
    }
}

public class _DRAWEQUIPBUFF_ : _GAMEDATA_<_DRAWEQUIPBUFF_>
{
    public enum ItemType : byte
    {
        WEAPON = 1,
        ARMOR
    }

    public enum BuffType : byte
    {
        ATK_ADD = 1,
        DEF_ADD = 2,
        HP_RECOVERY = 3,
        DIZZY = 4,
        STONE = 5,	//石化
        SILENT = 6,
        SLEEP = 7,   //傀儡化
        SP_RECOVERY = 8, //士気回复
        TREASURE_ADD = 9, //objectItem
        ANTI_DEBUFF = 10,
        RESIST_DIZZY = 11,
        RESIST_STONE = 12,
        RESIST_SILENT = 13,
        RESIST_SLEEP = 14,
        RESIST_DAMAGE = 15, 		//减伤
        HIT_ME = 16, //必被攻击
        CRIT_PROB_ADD = 17,	//暴率增加
        RESIST_POISON = 18,
        DAMAGE_TURN_HP = 19,
        ESCAPE = 20, //必锁定
    }

    public enum Group : byte
    {
        S = 1,
        A,
        B,
        C,
        D,
    }

    /// <summary>
    /// cGroup holds a Group value. Since S is 1 and D is 5, a smaller number is a better group, and
    /// the &lt;= filters below rely on that.
    /// </summary>
    public byte cBufftype = GetByte("bufftype");
    public byte cItemType = GetByte("type");
    public byte cGroup = GetByte("group");
    public int nProb = GetInt("get_prob");
    public uint uEffect = GetUInt("effect");
    public byte cDebuff = GetByte("debuff");
    public float fMinBuffProb = GetFloat("prob_min");
    public float fMaxBuffProb = GetFloat("prob_max");
    public float fMinBuffScale = GetFloat("buffscale_min");
    public float fMaxBuffScale = GetFloat("buffscale_max");
    public int fMinBuffDuring = GetInt("buffdur_min");
    public int fMaxBuffDuring = GetInt("buffdur_max");

    /// <summary>
    /// Total get_prob weight of rows that match both the item type and exactly this group. It is 0
    /// when no row matches or the table is empty.
    /// </summary>
    public static int GetOneGroupProb(byte itemType, byte group)
    {
        int probCount = 0;
        var _DRAWEQUIPBUFFs = GetDataList();
        if (_DRAWEQUIPBUFFs.Count != 0)
        {
            foreach (_DRAWEQUIPBUFF_ _DRAWEQUIPBUFF in _DRAWEQUIPBUFFs)
            {
                if (_DRAWEQUIPBUFF.cItemType == itemType && _DRAWEQUIPBUFF.cGroup == group)
                {
                    probCount += _DRAWEQUIPBUFF.nProb;
                }
            }
        }

        return probCount;
    }

    /// <summary>
    /// Like GetOneGroupProb, but counts every row whose group value is &lt;= group, meaning the
    /// given group and all better ones. Passing B (3) sums the S, A and B rows of that item type.
    /// </summary>
    public static int GetBetterGroupProb(byte itemType, byte group)
    {
        int probCount = 0;
        var _DRAWEQUIPBUFFs = GetDataList();    //根据确定的群组，选择符合条件的具体buff（如果群组是S，则tb_effect表里的Group为S和A的Buff有可能会被选中）
        if (_DRAWEQUIPBUFFs.Count != 0)
        {
            foreach (_DRAWEQUIPBUFF_ _DRAWEQUIPBUFF in _DRAWEQUIPBUFFs)
            {
                if (_DRAWEQUIPBUFF.cItemType == itemType && _DRAWEQUIPBUFF.cGroup <= group)
                {
                    probCount += _DRAWEQUIPBUFF.nProb;
                }
            }
        }

        return probCount;
    }

    /// <summary>
    /// Returns the rows that GetBetterGroupProb sums as a new list in GetDataList order.
    /// GetDrawBuffID draws from this list.
    /// </summary>
    public static List<_DRAWEQUIPBUFF_> GetBetterProbList(byte itemType, byte group)
    {
        List<_DRAWEQUIPBUFF_> _list = new List<_DRAWEQUIPBUFF_>();
        var _DRAWEQUIPBUFFs = GetDataList();    //根据确定的群组，选择符合条件的具体buff（如果群组是S，则tb_effect表里的Group为S和A的Buff有可能会被选中）
        foreach (_DRAWEQUIPBUFF_ _DRAWEQUIPBUFF in _DRAWEQUIPBUFFs)
        {
            if (_DRAWEQUIPBUFF.cItemType == itemType && _DRAWEQUIPBUFF.cGroup <= group)
            {
                _list.Add(_DRAWEQUIPBUFF);
            }
        }
        return _list;
    }

    /// <summary>
    /// 根据宝珠品级组产生Buff
    /// </summary>
    public static List<_DRAWEQUIPBUFF_> GetBetterProbListByBall(byte group)
    {
        // Same group filter with no item type test, so weapon and armor rows are both candidates.
        List<_DRAWEQUIPBUFF_> _list = new List<_DRAWEQUIPBUFF_>();
        var _DRAWEQUIPBUFFs = GetDataList();    //根据确定的群组，选择符合条件的具体buff（如果群组是S，则tb_effect表里的Group为S和A的Buff有可能会被选中）
        foreach (_DRAWEQUIPBUFF_ _DRAWEQUIPBUFF in _DRAWEQUIPBUFFs)
        {
            if (_DRAWEQUIPBUFF.cGroup <= group)
            {
                _list.Add(_DRAWEQUIPBUFF);
            }
        }
        return _list;
    }

    /// <summary>
    /// Weighted random pick among the ball's group and better groups, regardless of item type.
    /// Returns 0 for an empty candidate list.
    /// </summary>
    public static uint GetDrawBuffIDByBall(byte group)
    {
        List<_DRAWEQUIPBUFF_> _list = GetBetterProbListByBall(group);
        uint resultId = 0;
        int currentIndex = 0;
        int sum = 0;
        int randomIndex = 0;

        if (_list.Count == 0) return 0;

        foreach (_DRAWEQUIPBUFF_ _equipData in _list)
        {
            sum += _equipData.nProb;
        }
        // Same roll and running-total walk as GetDrawBuffID below.
        randomIndex = Utility.GetRandomInt(0, sum);

        for (int i = 0; i < _list.Count; i++)
        {
            _DRAWEQUIPBUFF_ _equipData = _list[i];
            if (_equipData != null)
            {
                currentIndex += _equipData.nProb;
                if (randomIndex <= currentIndex)
                {
                    resultId = _list[i].id;
                    break;
                }
            }
        }

        return resultId;
    }

    /// <summary>
    /// Draws one buff id of the item type from the given group or better, weighted by get_prob.
    /// Returns 0 when no row qualifies or when no running total reaches the roll.
    /// </summary>
    public static uint GetDrawBuffID(byte itemType, byte group)
    {
        List<_DRAWEQUIPBUFF_> _list = GetBetterProbList(itemType, group);
        uint resultId = 0;
        int currentIndex = 0;
        int sum = 0;
        int randomIndex = 0;

        if (_list.Count == 0) return 0;

        foreach (_DRAWEQUIPBUFF_ _equipData in _list)
        {
            sum += _equipData.nProb;
        }
        // The roll comes from Utility.GetRandomInt with 0 and the weight sum. No Random is passed
        // here, unlike the bubble rolls.
        randomIndex = Utility.GetRandomInt(0, sum);

        for (int i = 0; i < _list.Count; i++)
        {
            _DRAWEQUIPBUFF_ _equipData = _list[i];
            if (_equipData != null)
            {
                currentIndex += _equipData.nProb;
                // Walks a running total. With weights 10, 30 and 60 the totals are 10, 40 and 100,
                // so a roll of 25 first meets roll <= total at the second row and returns its id.
                if (randomIndex <= currentIndex)
                {
                    resultId = _list[i].id;
                    break;
                }
            }
        }

        return resultId;
    }

    /// <summary>
    /// Rolls concrete values for one buff row into a DB_EQUIP_BUFF_DATA, drawing duration,
    /// probability and scale each between the row's min and max. Returns null for an unknown id, or
    /// when all three rolls come out 0.
    /// </summary>
    public static TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_BUFF_DATA GetBuffAttribute(uint id)
    {
        var _DRAWEQUIPBUFF = GetData(id);
        var _attr = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_BUFF_DATA();
        if (_DRAWEQUIPBUFF == null) return null;
        _attr.cBufftype = _DRAWEQUIPBUFF.cBufftype;
        _attr.cGroup = _DRAWEQUIPBUFF.cGroup;
        _attr.cItemType = _DRAWEQUIPBUFF.cItemType;
        _attr.nDuring = Utility.GetRandomInt(_DRAWEQUIPBUFF.fMinBuffDuring, _DRAWEQUIPBUFF.fMaxBuffDuring);
        // The float roll is turned into text, parsed back as a double and rounded to 2 decimals,
        // so 0.4567 becomes 0.46.
        _attr.fProb = (float)System.Math.Round(double.Parse(Utility.GetRandomFloat(_DRAWEQUIPBUFF.fMinBuffProb, _DRAWEQUIPBUFF.fMaxBuffProb).ToString()), 2);
        // Buff types for which ScaleMustNoDecimal is true get a whole-number scale from
        // integer-cast bounds. Every other type gets a float.
        _attr.fScale = ScaleMustNoDecimal(_DRAWEQUIPBUFF.cBufftype) ?
            Utility.GetRandomInt((int)_DRAWEQUIPBUFF.fMinBuffScale, (int)_DRAWEQUIPBUFF.fMaxBuffScale) :
            Utility.GetRandomFloat(_DRAWEQUIPBUFF.fMinBuffScale, _DRAWEQUIPBUFF.fMaxBuffScale);
        // Truncates rather than rounds to 2 decimals: 1.2399 * 100 = 123.99, cast to 123, giving
        // 1.23.
        _attr.fScale = (int)(_attr.fScale * 100f) / 100f;

        // The result is dropped only when all three values are 0. Any single non-zero value keeps
        // it.
        if (_attr.nDuring == 0 && _attr.fProb == 0 && _attr.fScale == 0) return null;

        return _attr;
    }
    /// <summary>
    /// Only SP_RECOVERY needs an integer scale. Every other buff type returns false.
    /// </summary>
    public static bool ScaleMustNoDecimal(byte buffType)
    {
        switch (buffType)
        {
            case (byte)BuffType.SP_RECOVERY: return true;
        }
        return false;
    }
}

}
