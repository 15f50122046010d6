using UnityEngine;
using OBLEFEN.Defines;

namespace OBLEFEN.Defines
{
    //-------------------------------------------------------------------
    // skill path
    public enum SCRIPT_TYPE
    {
        /// <summary>
        /// Values run 0 to 5 in declaration order, so inserting a member renumbers every later
        /// phase.
        /// </summary>
        CHARGE = 0,         /// 吟唱动作
        CAST,               /// 吟唱释放
        HIT,                /// 伤害
        EFFECT,             /// 效果
        LENGTH,             /// 长度
        DESTROY,            /// 结束
    };

    // 特效的表现
    public enum EFFECTBEHAVIOUR
    {
        /// <summary>
        /// Each member is a distinct single bit, so several behaviours combine into one mask with
        /// OR; a new member needs the next free bit, 0x8000.
        /// </summary>
        SP_BEHAVIOUR_MOVE = 0x0001,           ///> 移动
        SP_BEHAVIOUR_ROTATION = 0x0002,       ///> 旋转
        SP_BEHAVIOUR_FACETO = 0x0004,         ///> 起始方向
        SP_BEHAVIOUR_OBJECT = 0x0008,         ///> 加载
        SP_BEHAVIOUR_POS = 0x0010,            ///> 起始地点
        SP_BEHAVIOUR_DIR = 0x0020,            ///> 朝向(并非起始方向)
        SP_BEHAVIOUR_COLLIDESHADOW = 0x0040,  ///> 是否判定碰撞阴影
        SP_BEHAVIOUR_COLLIDETAG = 0x0080,     ///> 是否判定碰撞标记
        SP_BEHAVIOUR_DESTROYSELF = 0x0100,    ///> 销毁自己
        SP_BEHAVIOUR_WITHSELF = 0x0200,       ///> 绝对攻击方
        SP_BEHAVIOUR_WITHTARGET = 0x0400,     ///> 绝对目标
        SP_BEHAVIOUR_SCALEBYCAMERA = 0x0800,  ///> 缩放(离相机)
        SP_BEHAVIOUR_LOOKINGAT = 0x1000,      ///> 行进方向
        SP_BEHAVIOUR_GRAVITY = 0x2000,        ///> 重力抛物
        SP_BEHAVIOUR_SHM = 0x4000,            ///> 简谐运动
    };

    // 特效子类效果
    public enum CHILDACTIONS
    {
        /// <summary>
        /// Single-bit values that can be OR-ed together; the next free bit is 0x20.
        /// </summary>
        SP_CHILD_MOVE = 0x1,                ///> 移动
        SP_CHILD_DESTROY = 0x2,             ///> 销毁
        SP_CHILD_ACTION = 0x4,              ///> 动作
        SP_CHILD_ROTATE = 0x8,              ///> 旋转
        SP_CHILD_SCALE = 0x10,              ///> 放缩
    };

    // 特效状态效果
    public enum EFFECTATTRIBUTES
    {
        SP_ATTRIB_INVISIBLE = 0x1,					///> 隐藏
        SP_ATTRIB_MIRROR = 0x2,						///> 镜像
        SP_ATTRIB_FREEZE = 0x4,						///> 冻结
        SP_ATTRIB_INIDLEABLE = 0x8,					///> 待机有效
    };
}
