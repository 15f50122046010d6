using System;
using XmlCombineType = TELRELIN.GameData._COMBINEDATA_.Type;



namespace TELRELIN.GameData
{
    /// <summary>
    /// 合成公式
    /// </summary>
    public class _COMBINEDATA_ : _GAMEDATA_<_COMBINEDATA_>
    {
        /// <summary>
        /// 限定人物ID（就按目前需要武器，装备的人物进行加成！）
        /// </summary>
        public enum AppointNumerical : byte
        {
            /// <summary>
            /// Values 1 to 3 line up with the hero attributes 1 to 3 used in _HERODATA_.
            /// </summary>
            SPIRIT = 1,//魔神属性为红色武将
            WISDOM = 2,//魔神属性为绿色武将
            PHYSICAL_POWER = 3,//魔术属性为蓝色武将
            HANDY = 4,//拥有人偶魔神（弥勒）
            CHARM = 5,//魔神魅力之和（200）
            GOOD_OPINION_FEEL = 6,//提升与所有魔神的好感度(超过最高好感的部分转化为团长经验）
        };
        /// <summary>
        /// 合成中消耗类型
        /// </summary>
        public enum ConsumeType : byte
        {
            JADE = 1,//水晶
            TRAMMELS = 2//镍币
        }

        public enum Type : byte
        {
            CONSUME_ITEM = 1,		//消耗材料
            R_EQUIPMENT,			//R装备
            G_EQUIPMENT,			//G装备
            B_EQUIPMENT,			//B装备
            TREASURE_BOX,		    //宝物箱
            ITEM,				    //消耗道具
            UPGRADE_ITEM,		    //强化道具
            SPECIAL_ITEM,		    //专用道具
            ANOTHER
        }

        /// <summary>
        /// One crafting recipe. uItemID[i] is paired with nNums[i].
        /// </summary>
        public UInt32 uId = GetUInt("id");
        /// <summary>
        /// 合成得道具ResID
        /// </summary>
        public UInt32 uCombineItemID = GetUInt("combine_item_id");

        /// <summary>
        /// 合成道具的类型
        /// </summary>
        public byte cType = GetByte("type");
        /// <summary>
        /// 合成的概率(万分比 没写为100%)
        /// </summary>
        public float fOdds = GetFloat("combine_odds");

        /// <summary>
        /// 限定人物ID 没写为所有人物都可以组合该项道具
        /// </summary>
        public UInt32 uLimitCharID = GetUInt("limit_persona");

        /// <summary>
        /// 限定人物数值
        /// </summary>
        public UInt32 uAppointNumerical = GetUInt("appoint_numerical");

        /// <summary>
        /// 限定人物最多5个  魔装不是魔神
        /// </summary>
        public UInt32[] uAppointCharID = GetUIntArray("appoint_persona_id");

        /// <summary>
        /// 合成费用总和
        /// </summary>
        public int nConsumeTatal = GetInt("consume_total");

        /// <summary>
        /// 合成消耗材料对应道具ANOTHER情况下不为空
        /// </summary>
        public UInt32[] uItemID = GetUIntToArray("item", 10);

        /// <summary>
        /// 消耗道具数量最多10种   ANOTHER情况下不为空
        /// </summary>
        public Int32[] nNums = GetintToArray("num", 10);

        /// <summary>
        /// 消耗类型
        /// </summary>
        public UInt32 uConsumeType = GetUInt("consume_type");
    }
}
