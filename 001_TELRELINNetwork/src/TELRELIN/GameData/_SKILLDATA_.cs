/*
 * Holds skill rows and answers two questions from their byte columns. IsHpRecovery asks whether a
 * skill heals, either directly or through one of its two buffs, which _BUFFDATA_ checks. IsByEnemy
 * asks whether it targets the enemy side.
 */
using System;

namespace TELRELIN.GameData
{

	public class _SKILLDATA_ : _GAMEDATA_<_SKILLDATA_>
	{
		public enum ActType : byte
		{
			BUFF = 0,
			DMG,
			RECOVERY,
		}
		public enum Target : byte
		{
			MYSELF = 0,
			MY_ONE,
			ENEMY_ONE,
			MY_ALL,
			ENEMY_ALL,
			MY_SWEEP,
			ENEMY_SWEEP,
			MY_THROUGH,
			ENEMY_THROUGH,
			ENEMY_RANDOM1,
			ENEMY_RANDOM2,
			ENEMY_RANDOM3,
			ENEMY_RANDOM2_BY_LOCATION,
		}
		public enum Type : byte
		{
			NORMAL = 0,
			ACTIVE,
			PASSIVE,
		}
		public string pName = GetString("name");
		public static uint
		 BerserkID = 9999999
		, BubbleHeal = 9999995
		, BubbleHeal2 = 9999996
		, BubbleBomb = 9999997
		, BubbleBomb2 = 9999998
		, RecommendBuff = 9999994
		, RecommendDebuff = 9999993
		, BossFightBuffLv1= 9999990
		, BossFightBuffLv2= 9999991
		, BossFightBuffLv3= 9999992
		, ImmediateRoomBuff = 9999989
		, HitWallSPID = 61
		, HitWallSPID2 = 62
		;

		public string pIcon = GetString("icon");
		public uint uEffect = GetUInt("effect");
		public byte cType = GetByte("type");
		public byte cTarget = GetByte("target");
		public byte cActType = GetByte("acttype");
		public float fAtkScale = GetFloat("atkscale");
		public float fAtkAdd = GetFloat("atkadd");

		public uint uBuff1 = GetUInt("buff1");
		public float fBProb1 = GetFloat("bprob1");

		public uint uBuff2 = GetUInt("buff2");
		public float fBProb2 = GetFloat("bprob2");

		/// <summary>
		/// Acttype 2 always heals. Acttype 0 heals only when buff1 or buff2 is a positive
		/// HP_RECOVERY buff, and acttype 1 never does.
		/// </summary>
		public bool IsHpRecovery()
		{
			if (cActType == 2)// recovery
				return true;
			if (cActType == 0)// buff
			{
				if (_BUFFDATA_.IsHpRecovery(uBuff1) || _BUFFDATA_.IsHpRecovery(uBuff2))
					return true;
			}
			return false;
		}
		/// <summary>
		/// These are exactly the ENEMY_ values of Target: 2, 4, 6, 8 and 9 to 12.
		/// </summary>
		public bool IsByEnemy()
		{
			if (cTarget == 2
			|| cTarget == 4
			|| cTarget == 6
			|| cTarget == 8
			|| cTarget == 9
			|| cTarget == 10
			|| cTarget == 11
			|| cTarget == 12
			)
				return true;
			return false;
		}
	}
}
