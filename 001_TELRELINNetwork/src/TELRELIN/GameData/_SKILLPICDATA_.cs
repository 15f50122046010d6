/*
 * Maps one skill-picture row onto fields through the base getters: a move flag, four attack steps
 * and four hit steps. Each attack step has a type, an action, a delay and seconds, and each hit
 * step has the same shape. An attack sound and a hit sound complete the row. No logic lives here,
 * so a new column needs a new field with its column key.
 */
using System;

namespace TELRELIN.GameData
{

	public class _SKILLPICDATA_ : _GAMEDATA_<_SKILLPICDATA_>
	{
		// Character
		public enum HitType : byte
		{
			/// <summary>
			/// Numbering starts at 1, so a 0 byte names no member.
			/// </summary>
			NORMAL_HIT = 1,	// 原地傷害
			NORMAL_FOOT_HIT, // 腳步傷害
			AREA_HIT, // 範圍傷害
			FULLSCREEN_HIT // 全畫面傷害
		}

		// Effect
		public enum Type : byte
		{
			/// <summary>
			/// This enum also starts at 1; a 0 type matches no member.
			/// </summary>
			NORMAL = 1,
			NORMAL_FOOT,
			AREA,
			FULLSCREEN,
			NORMAL_PROJECT, // 原地攻擊範圍-飛行道具
			NORMAL_FOOT_PROJECT, // 腳步攻擊範圍-飛行道具
			AREA_PROJECT,// 攻擊範圍-飛行道具
		}

		public string pName = GetString("name");
		public byte cMove = GetByte("move");

		/// <summary>
		/// Slots are tied to column suffixes _1 to _4, so renaming a suffix moves data into another
		/// step.
		/// </summary>
		public byte cType1 = GetByte("type_1");
		public string pAct1 = GetString("act_1");
		public float fAtkDelay1 = GetFloat("atkdelay_1");
		public float fAtkSec1 = GetFloat("atksec_1");

		public byte cType2 = GetByte("type_2");
		public string pAct2 = GetString("act_2");
		public float fAtkDelay2 = GetFloat("atkdelay_2");
		public float fAtkSec2 = GetFloat("atksec_2");

		public byte cType3 = GetByte("type_3");
		public string pAct3 = GetString("act_3");
		public float fAtkDelay3 = GetFloat("atkdelay_3");
		public float fAtkSec3 = GetFloat("atksec_3");

		public byte cType4 = GetByte("type_4");
		public string pAct4 = GetString("act_4");
		public float fAtkDelay4 = GetFloat("atkdelay_4");
		public float fAtkSec4 = GetFloat("atksec_4");

		public string pAtkSound = GetString("atksound");

		/// <summary>
		/// Hit slots follow the same suffix order as the attack slots above.
		/// </summary>
		public byte cHitType1 = GetByte("hittype_1");
		public string pHit1 = GetString("hit_1");
		public float fHitDelay1 = GetFloat("hitdelay_1");
		public float fHitSec1 = GetFloat("hitsec_1");

		public byte cHitType2 = GetByte("hittype_2");
		public string pHit2 = GetString("hit_2");
		public float fHitDelay2 = GetFloat("hitdelay_2");
		public float fHitSec2 = GetFloat("hitsec_2");

		public byte cHitType3 = GetByte("hittype_3");
		public string pHit3 = GetString("hit_3");
		public float fHitDelay3 = GetFloat("hitdelay_3");
		public float fHitSec3 = GetFloat("hitsec_3");

		public byte cHitType4 = GetByte("hittype_4");
		public string pHit4 = GetString("hit_4");
		public float fHitDelay4 = GetFloat("hitdelay_4");
		public float fHitSec4 = GetFloat("hitsec_4");

		public string pHitSound = GetString("hitsound");
	}
}
