/*
 * Holds buff table rows, plus static helpers that classify a buff id and parse comma-separated
 * buff strings. In those strings, field 0 is the type, 1 the debuff flag, 2 the probability, 3 the
 * scale, 4 the duration and 5 the group. GetBuff, GetProb and GetGroup each read some of these
 * fields through Spliting. IsHpRecovery and IsResist split HP_RECOVERY buffs by the sign of their
 * scale and add.
 */
using System;

namespace TELRELIN.GameData
{
	public class _BUFFDATA_ : _GAMEDATA_<_BUFFDATA_>
	{
		public enum BuffType : byte
		{
			ATK_ADD = 1,
			DEF_ADD = 2,
			HP_RECOVERY = 3,
			DIZZY = 4,
			STONE = 5,
			SILENT = 6,
			SLEEP = 7,
			SP_RECOVERY = 8,
			TREASURE_ADD = 9,
			ANTI_DEBUFF = 10,
			RESIST_DIZZY = 11,
			RESIST_STONE = 12,
			RESIST_SILENT = 13,
			RESIST_SLEEP = 14,
			RESIST_DAMAGE = 15,
			HIT_ME = 16,
			CRIT_PROB_ADD = 17,
			RESIST_POISON = 18,
			DAMAGE_TURN_HP = 19,
			ESCAPE = 20,
			DAMAGE_OFFSET = 21,
			NEGATIVE_RESIST = 22,
			STATE_SYNC = 23,
			// Buff types SkillDesc and PartyWnd name that no type above stands for; free numbers, so
			// they match only once a buff row carries them.
			DOWN = 24,
			COST_TO_RECO_SOUL = 25,
		}
		public static uint
				MapPoison = 99993
			, MapSilent = 99992
			, MapSleep = 99991
			, MapResistDizzy = 99990
			, MapResistSilent = 99989
			, MapResistSleep = 99988
			, MapResistPoison = 99979
			;

		/// <summary>
		/// An unknown id gives false; a positive scale or add marks healing.
		/// </summary>
		public static bool IsHpRecovery(uint id)
		{
			_BUFFDATA_ sd = _GAMEDATA_<_BUFFDATA_>.GetData(id);
			if (sd == null)
				return false;

			if (sd.cBuffType == (byte)BuffType.HP_RECOVERY)
			{
				if (sd.fBuffScale > 0
					|| sd.fBuffAdd > 0)
					return true;
			}
			return false;
		}

		public string pName = GetString("name");
		public string pIcon = GetString("icon");
		public string pEffect = GetString("effect");
		public byte cFoot = GetByte("foot");
		public byte cDebuff = GetByte("debuff");
		public byte cBuffType = GetByte("bufftype");
		public float fBuffScale = GetFloat("buffscale");
		public float fBuffAdd = GetFloat("buffadd");
		public int nBuffDur = GetInt("buffdur");

		/// <summary>
		/// "3,1,0.5,0.2,2,1" gives type 3 (HP_RECOVERY), debuff 1, scale 0.2 and duration 2. Only
		/// the empty string returns early, and a string with fewer than five fields throws on the
		/// index.
		/// </summary>
		public static _BUFFDATA_ GetBuff(string pBuff)
		{
			_BUFFDATA_ bd = new _BUFFDATA_();
			if (pBuff == string.Empty)
				return bd;
			string[] Elements = Spliting(pBuff);
			byte.TryParse(Elements[0], out bd.cBuffType);
			float.TryParse(Elements[3], out bd.fBuffScale);
			int.TryParse(Elements[4], out bd.nBuffDur);
			byte.TryParse(Elements[1], out bd.cDebuff);

			return bd;
		}
		/// <summary>
		/// On the empty string, Spliting returns nulls, so TryParse fails and the result stays 0.
		/// </summary>
		public static float GetProb(string pBuff)
		{
			float Prob = 0.0f;
			if (pBuff == null)
				return Prob;
			string[] Elements = Spliting(pBuff);
			float.TryParse(Elements[2], out Prob);

			return Prob;
		}
		/// <summary>
		/// Reads field 5, so a non-empty string needs all six fields.
		/// </summary>
		public static byte GetGroup(string pBuff)
		{
			byte Group = 0;
			if (pBuff == null)
				return Group;
			string[] Elements = Spliting(pBuff);
			byte.TryParse(Elements[5], out Group);

			return Group;
		}
		/// <summary>
		/// The empty string yields six nulls, so indexes 0 to 5 stay in range; otherwise the length
		/// equals the field count.
		/// </summary>
		public static string[] Spliting(string str)
		{
			string[] ret = new string[6];
			if (str == string.Empty)
				return ret;
			ret = str.Split(',');
			return ret;
		}
		/// <summary>
		/// This is the negative counterpart of IsHpRecovery; a buff whose scale and add are both 0
		/// passes neither check.
		/// </summary>
		public static bool IsResist(uint buff)
		{
			_BUFFDATA_ bdata = GetData(buff);
			if (bdata == null)
				return false;
			if (bdata.cBuffType == (byte)_BUFFDATA_.BuffType.HP_RECOVERY)
			{
				if (bdata.fBuffScale < 0 ||
				bdata.fBuffAdd < 0)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Unknown ids return the new instance uncopied; edits to the result leave the loaded row
		/// as it is.
		/// </summary>
		public static _BUFFDATA_ CopyData(uint buffID)
		{
			_BUFFDATA_ Bdata = GetData(buffID);
			_BUFFDATA_ RetData = new _BUFFDATA_();
			if (Bdata != null)
			{
				RetData.id = Bdata.id;
				RetData.pName = Bdata.pName;
				RetData.pIcon = Bdata.pIcon;
				RetData.pEffect = Bdata.pEffect;
				RetData.cFoot = Bdata.cFoot;
				RetData.cDebuff = Bdata.cDebuff;
				RetData.cBuffType = Bdata.cBuffType;
				RetData.fBuffScale = Bdata.fBuffScale;
				RetData.fBuffAdd = Bdata.fBuffAdd;
				RetData.nBuffDur = Bdata.nBuffDur;
			}
			return RetData;
		}
		/// <summary>
		/// Id 5, HP_RECOVERY, scale 0.2, add 10, duration 3 and debuff 1 gives
		/// "(5-N)HP_RECOVERY:20%+10 3Turn".
		/// </summary>
		public static string GetDebugName(uint XID)
		{
			_BUFFDATA_ data = GetData(XID);
			if (data == null)
				return string.Format("ERROR!!({0})", XID);
			return string.Format("({0}{5}){1}:{2}{3} {4}Turn",
				XID,
				((_BUFFDATA_.BuffType)data.cBuffType).ToString(),
				data.fBuffScale == 0 ? string.Empty : string.Format("{0}%", data.fBuffScale * 100),
				data.fBuffAdd == 0 ? string.Empty : (data.fBuffAdd > 0 ? "+" : string.Empty) + data.fBuffAdd,
				data.nBuffDur,
				data.cDebuff == 1 ? "-N" : string.Empty);
		}
	}
}
