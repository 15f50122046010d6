/*
 * Declares the nested enums of BattleWnd: the stage kinds and a private set of battle calculation
 * modes.
 */
using UnityEngine;

using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Battle;
using TELRELIN.GameData;

public partial class BattleWnd : MonoBehaviour
{
    /// <summary>
    /// Stored as a byte with explicit values, so each number stays tied to its stage kind even if
    /// members are reordered.
    /// </summary>
    public enum STAGETYPE : byte
    {
        NORMAL_STAGE = 0,    // 普通关卡
        PVP_STAGE = 1,    // PVP
        PVE_STAGE = 2,    // PVE
        GUILD_MISSION_STAGE = 3,    // 工会副本
        POINT_COLLECT_STAGE = 4,    // 点数争夺关卡
        BOSS_FIGHT_STAGE = 5,    // BOSS战关卡
        HIT_WALL_STAGE = 6,    // 打墙关卡
        CASINO_STAGE = 7,    // 扫荡‘赌场’关卡
        IMMEDIATE_STAGE = 8,    // 一骑当千关卡
        ADDENDUM_BOSS = 9,    // BOSS追加关卡
        CHALLENGE_STAGE = 10    // 挑战关卡
    }

    private enum BATTLE_CALC_TYPE
    {
        NORMAL_WIN = 0,
        NORMAL_LOSE = 1,
        AUTO = 2,
        NULL = 3
    }
}
