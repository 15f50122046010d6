/*
 * Static helpers that turn raw game values into results the client uses: team-position tests,
 * elemental damage multipliers, fixed-length ID arrays parsed from delimited strings, daily reset
 * and month-change checks, new hero records, weekday-flag checks, and localized skill and buff
 * tooltip text. The tooltip path runs from GetSkillTip, GetSkillTip_Damage, GetSkillTip_Buff or
 * GetPvPEventBuffTip into GetSkill_BuffTip, which uses CheckProb to turn a percentage into a
 * wording band and reads templates from _STRINGDATA_. The class keeps no fields; it reads the
 * _GAMEDATA_ tables and BattleCalc.nResistAddHarmLV. The _BUFFDATA_ overload of GetSkill_BuffTip
 * can lower fBuffScale on the object it is given, so callers hand it the object returned by
 * _BUFFDATA_.CopyData.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Ionic.Zlib;
using UnityEngine;

using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

using TELRELIN.Battle;

namespace TELRELIN.GameData
{
    /// <summary>
    /// 各种数据转化
    /// </summary>
    public static class TransData
    {
        /// <summary>
        /// Only Main_1 and Main_3 return true; every other position, including the other Main
        /// slots, returns false.
        /// </summary>
        public static bool IsFront(CTeamPos aActPos)
        {
            if (aActPos == CTeamPos.Main_1)
                return true;
            if (aActPos == CTeamPos.Main_3)
                return true;
            return false;
        }

        /// <summary>
        /// Compares the position's raw byte value, so values 0, 1 and 2 count as up and any value
        /// above 2 does not; for example (byte)3 gives false.
        /// </summary>
        public static bool IsUp(CTeamPos aActPos)
        {
            if ((byte)aActPos <= 2)
                return true;
            return false;
        }

        /// <summary>
        /// Fire, wood and water map to the three AttribBall names; any other attribute byte returns
        /// an empty string, which callers must handle.
        /// </summary>
        public static string AttribBallName(byte t_cAttrib)
        {
            string strName = string.Empty;

            if (t_cAttrib == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE)
            {
                strName = "AttribBallR";
            }
            else if (t_cAttrib == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD)
            {
                strName = "AttribBallG";
            }
            else if (t_cAttrib == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER)
            {
                strName = "AttribBallB";
            }
          

            return strName;
        }

        /// <summary>
        /// 英雄属性伤害加成百分比
        /// </summary>
        /// <param name="cAtkAttr">攻方属性</param>
        /// <param name="cDefAttr">防方属性</param>
        /// <returns></returns>
        public static float AttrDmgScale(byte cAtkAttr, byte cDefAttr)
        {
            // The three attributes form a cycle: fire beats wood, wood beats water, water beats
            // fire at 1.25, and the reverse matchup gives 0.75. The same attribute, or any
            // attacker or defender outside the three, gives 1.0. For example, a wood attacker
            // against a fire defender gets 0.75.
            if (cAtkAttr == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE)//火
            {
                if (cDefAttr == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD)
                    return 1.25f;
                else if (cDefAttr == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER)
                    return 0.75f;
                else
                    return 1.0f;
            }
            else if (cAtkAttr == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD)//木
            {
                if (cDefAttr == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER)
                    return 1.25f;
                else if (cDefAttr == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE)
                    return 0.75f;
                else
                    return 1.0f;
            }
            else if (cAtkAttr == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER)//水
            {
                if (cDefAttr == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE)
                    return 1.25f;
                else if (cDefAttr == (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD)
                    return 0.75f;
                else
                    return 1.0f;
            }
            else
                return 1.0f;
        }

        /// <summary>
        /// Always returns exactly `length` uint values. Fields past `length` are ignored, missing
        /// fields are padded with 0, and empty fields between separators become 0; for example,
        /// "5,,7" with length 4 and ',' gives [5,0,7,0]. uint.Parse throws on non-numeric or
        /// negative text.
        /// </summary>
        public static uint[] StringTransID(string pString, byte length, char splitop)
        {
            // Null or empty input is rebuilt as `length` zeros joined by splitop, such as "0,0,0"
            // for length 3, so the parse below yields all zeros.
            if (pString == null || pString == string.Empty)
            {
                pString = string.Empty;
                for (int i = 0; i < length; i++)
                {
                    if (i > 0)
                        pString += splitop;
                    pString += "0";
                }
            }

            string[] cString = pString.Split(splitop);
            uint[] data = new uint[length];
            int j = 0;
            for (int i = 0; i < cString.Length && i < length; i++)
            {
                if (cString[i] != null && cString[i] != string.Empty)
                    data[i] = uint.Parse(cString[i]);
                else
                    data[i] = 0;
                // j ends one past the last field written, so the next loop zeroes only the slots
                // that received no field.
                j = i + 1;
            }
            for (int i = j; i < length; i++)
            {
                data[i] = 0;
            }
            return data;
        }

        /// <summary>
        /// Uses the same split, pad and truncate rules as StringTransID but parses with long.Parse,
        /// so values beyond uint range fit and a leading minus sign is accepted.
        /// </summary>
        public static long[] StringTransUniqID(string pString, byte length, char splitop)
        {
            if (pString == null || pString == string.Empty)
            {
                pString = string.Empty;
                for (int i = 0; i < length; i++)
                {
                    if (i > 0)
                        pString += splitop;
                    pString += "0";
                }
            }

            string[] cString = pString.Split(splitop);
            long[] data = new long[length];
            int j = 0;
            for (int i = 0; i < cString.Length && i < length; i++)
            {
                if (cString[i] != null && cString[i] != string.Empty)
                    data[i] = long.Parse(cString[i]);
                else
                    data[i] = 0;
                j = i + 1;
            }
            for (int i = j; i < length; i++)
            {
                data[i] = 0;
            }
            return data;
        }
        /// <summary>
        /// 获取默认的日常的重置时间,根据地区判断
        /// </summary>
        /// <param name="country"></param>
        /// <returns></returns>
        public static long GetDefaultDiaryResetTime(string country)
        {
            //数据
            int dt = 0;
            //今天0点00分00秒
            long Today9 = DateTime.Today.Ticks + dt * TimeSpan.TicksPerHour;
            // dt is 0, so the reset moment is local midnight; Today9 is today's midnight in ticks.
            long ResetTimeTarget = 0;
            // At any tick after today's midnight the target becomes tomorrow's midnight; only at
            // exactly midnight does it stay at today's.
            if (DateTime.Now.Ticks > Today9)
            {
                //跨天,明天0点00分00秒
                ResetTimeTarget = DateTime.Today.Ticks + dt * TimeSpan.TicksPerHour + TimeSpan.TicksPerDay;
            }
            else
            {
                //未跨天,今天0点00分00秒
                ResetTimeTarget = Today9;
            }
            // Stepping back one day gives the most recent reset. For example, at 15:00 the target
            // is tomorrow 00:00, so the result is today 00:00 in DateTime.Ticks.
            long timeToday = ResetTimeTarget - TimeSpan.TicksPerDay;
            return timeToday;
        }
        /// <summary>
        /// 获取是否跨月
        /// </summary>
        /// <param name="country">地区</param>
        /// <returns></returns>
        public static bool GetMonthReset(string country)
        {
            // Compares the current local time with the most recent reset time from
            // GetDefaultDiaryResetTime.
            DateTime curtime = DateTime.Now;

            // Past today's midnight, this is today's midnight, which shares year and month with
            // now, so the result is false. Year or month can differ only when the reset time falls
            // on the previous day.
            long fortime = GetDefaultDiaryResetTime(country);
            DateTime dt = new DateTime(fortime);
            // A different year returns true regardless of month; within the same year, only a
            // month difference returns true.
            if (curtime.Year == dt.Year)
            {
                if (curtime.Month != dt.Month)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 截取两位小数
        /// </summary>
        /// <param name="fNum"></param>
        /// <returns></returns>
        public static float FloatTwo(float fNum)
        {
            // Truncates rather than rounds. The int cast drops the fraction toward zero, integer
            // division by 10 drops the third decimal, and division by 100f restores scale. For
            // example, 3.14159 → 3141 → 314 → 3.14, and -1.239 → -1239 → -123 → -1.23.
            return (int)(fNum * 1000) / 10 / (float)(100);
        }

        //创建英雄数据
        public static DB_HERO_DATA CreateHero(long login_id, uint uHeroID, byte cMapChannal)
        {
            // An unknown uHeroID has no config entry and returns null, so callers must check
            // before use.
            _HERODATA_ pDes = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
            if (pDes == null)
                return null;

            DB_HERO_DATA pData = new DB_HERO_DATA();
            // The channel is added into the last decimal digit of the ID; for example, lUnique
            // 1234 and channel 3 give 12343. The digit stays separate only while cMapChannal is
            // below 10.
            pData.lUniqID = Utility.lUnique * 10 + cMapChannal;
            // A new hero starts at level 1 with no experience, flags, GP or delete time.
            pData.nLevel = 1;
            pData.lAccID = login_id;
            pData.lExp = 0;
            pData.uFlag = 0;
            pData.uXID = uHeroID;
            pData.lDeleteTime = 0;
            pData.uGP = 0;

            // Weapon and armor IDs come from the hero config, and every reinforcement counter
            // starts at zero.
            pData.uWeapon = pDes.uWeapon;
            pData.uWReinHP = 0;
            pData.uWReinATK = 0;
            pData.uWReinDEF = 0;
            pData.uWReinCRIT = 0;

            pData.uArmor = pDes.uArmor;
            pData.uAReinHP = 0;
            pData.uAReinATK = 0;
            pData.uAReinDEF = 0;
            pData.uAReinCRIT = 0;


            return pData;
        }

        public static bool CheckWeek(uint flag)
        {
            // DayOfWeek runs from Sunday = 0 to Saturday = 6 in local time. The switch tests only
            // the Week bit for today, so a flag of 0 gives false.
            int iweekNow = (int)DateTime.Now.DayOfWeek;
            bool binXID = false;

            switch (iweekNow)
            {
                case (int)DayOfWeek.Monday:
                    // For example, on a Monday a flag containing FLAG_MONDAY returns true, even if
                    // other day bits are also set.
                    if ((flag & (uint)Week.FLAG_MONDAY) != 0)
                        binXID = true;
                    break;
                case (int)DayOfWeek.Tuesday:
                    if ((flag & (uint)Week.FLAG_TUESDAY) != 0)
                        binXID = true;
                    break;
                case (int)DayOfWeek.Wednesday:
                    if ((flag & (uint)Week.FLAG_WEDNESDAY) != 0)
                        binXID = true;
                    break;
                case (int)DayOfWeek.Thursday:
                    if ((flag & (uint)Week.FLAG_THURSDAY) != 0)
                        binXID = true;
                    break;
                case (int)DayOfWeek.Friday:
                    if ((flag & (uint)Week.FLAG_FRIDAY) != 0)
                        binXID = true;
                    break;
                case (int)DayOfWeek.Saturday:
                    if ((flag & (uint)Week.FLAG_SATURDAY) != 0)
                        binXID = true;
                    break;
                case (int)DayOfWeek.Sunday:
                    if ((flag & (uint)Week.FLAG_SUNDAY) != 0)
                        binXID = true;
                    break;
            }
            return binXID;
        }

        /// <summary>
        /// Builds a multi-line tip. The first line depends on the action type; later lines describe
        /// buff1 and buff2. Any type other than physical, fixed damage or poison returns an empty
        /// string with no buff lines. nAtk, nDef and nHP feed the computed numbers shown in
        /// parentheses.
        /// </summary>
        public static string GetSkillTip(CSkill CSkillData, int nAtk, int nDef, int nHP, string pCountry)
        {
            if (CSkillData == null || CSkillData.SkillData == null)
            {
                return string.Empty;
            }

            string strskillTip = string.Empty;

            if (CSkillData.SkillData.cActType == (byte)SkillActType.SKILL_TYPE_PHY) //物理
            {
                // The target wording is string 4411 plus cTarget, so the target value selects
                // consecutive string table entries.
                string strTarget = _STRINGDATA_.GetString((uint)(4411 + CSkillData.SkillData.cTarget));
                // Math.Abs hides the sign, so a scale of -1.5 displays as "150%".
                string pAtkscale = Utility.ToInt(Math.Abs(CSkillData.SkillData.fAtkScale) * 100) + "%";
                string pAtkadd = CSkillData.SkillData.fAtkAdd != 0 ? "(" + string.Format(_STRINGDATA_.GetString(4565), CSkillData.SkillData.fAtkAdd) + ")" : string.Empty;
                strskillTip += string.Format(_STRINGDATA_.GetString(4561), strTarget, pAtkscale, pAtkadd);
            }
            else if (CSkillData.SkillData.cActType == (byte)SkillActType.SKILL_TYPE_FIXEDATK) //固定伤害
            {
                string strTarget = _STRINGDATA_.GetString((uint)(4411 + CSkillData.SkillData.cTarget));
                string pAtkadd = CSkillData.SkillData.fAtkAdd != 0 ? "(" + string.Format(_STRINGDATA_.GetString(4566), CSkillData.SkillData.fAtkAdd) + ")" : string.Empty;
                // The displayed total is nAtk × fAtkScale + fAtkAdd; for example, 200 × 0.5 + 30
                // shows "130".
                String pTotal = (Utility.ToInt(nAtk * CSkillData.SkillData.fAtkScale + CSkillData.SkillData.fAtkAdd)).ToString();
                strskillTip += string.Format(_STRINGDATA_.GetString(4562), strTarget, pTotal, pAtkadd);
            }
            else if (CSkillData.SkillData.cActType == (byte)SkillActType.SKILL_TYPE_POISON) //中毒
            {
                string strTarget = _STRINGDATA_.GetString((uint)(4411 + CSkillData.SkillData.cTarget));
                // For poison, buff1 with fBProb1 and the target name forms the first line itself.
                strskillTip += GetSkill_BuffTip(_BUFFDATA_.CopyData(CSkillData.SkillData.uBuff1), CSkillData.SkillData.fBProb1, strTarget, nAtk, nDef, nHP, pCountry);
            }
            else
            {
                return string.Empty;
            }

            // Both buffs are looked up in the table, and a missing ID leaves null, which the loop
            // skips.
            _BUFFDATA_[] data = new _BUFFDATA_[2];
            data[0] = _GAMEDATA_<uint, _BUFFDATA_>.GetData(CSkillData.SkillData.uBuff1);
            data[1] = _GAMEDATA_<uint, _BUFFDATA_>.GetData(CSkillData.SkillData.uBuff2);

            for (int i = 0; i < data.Length; i++)
            {
                // Poison already rendered buff1 as its header, so index 0 is skipped to avoid
                // printing it twice.
                if (i == 0 && CSkillData.SkillData.cActType == (byte)SkillActType.SKILL_TYPE_POISON)
                    continue;
                if (data[i] == null)
                    continue;
                // Buff lines carry no target. Buff1 uses fBProb1; buff2 is prefixed with string
                // 4568 and uses fBProb2. Each is rendered from the object returned by
                // _BUFFDATA_.CopyData.
                if (i == 0)
                    strskillTip += "\n" + GetSkill_BuffTip(_BUFFDATA_.CopyData(data[i].id), CSkillData.SkillData.fBProb1, string.Empty, nAtk, nDef, nHP, pCountry);
                else
                    strskillTip += "\n" + _STRINGDATA_.GetString(4568) + GetSkill_BuffTip(_BUFFDATA_.CopyData(data[i].id), CSkillData.SkillData.fBProb2, string.Empty, nAtk, nDef, nHP, pCountry);
            }
            return strskillTip;
        }

        /// <summary>
        /// Same header logic as GetSkillTip but without buff lines. For poison, template 4563
        /// receives an empty second argument instead of buff text. nDef, nHP and pCountry do not
        /// affect the result.
        /// </summary>
        public static string GetSkillTip_Damage(CSkill CSkillData, int nAtk, int nDef, int nHP, string pCountry)
        {
            if (CSkillData == null || CSkillData.SkillData == null)
            {
                return string.Empty;
            }

            string strskillTip = string.Empty;

            if (CSkillData.SkillData.cActType == (byte)SkillActType.SKILL_TYPE_PHY) //物理
            {
                string strTarget = _STRINGDATA_.GetString((uint)(4411 + CSkillData.SkillData.cTarget));
                string pAtkscale = Utility.ToInt(Math.Abs(CSkillData.SkillData.fAtkScale) * 100) + "%";
                string pAtkadd = CSkillData.SkillData.fAtkAdd != 0 ? "(" + string.Format(_STRINGDATA_.GetString(4565), CSkillData.SkillData.fAtkAdd) + ")" : string.Empty;
                strskillTip += string.Format(_STRINGDATA_.GetString(4561), strTarget, pAtkscale, pAtkadd);
            }
            else if (CSkillData.SkillData.cActType == (byte)SkillActType.SKILL_TYPE_FIXEDATK) //固定伤害
            {
                string strTarget = _STRINGDATA_.GetString((uint)(4411 + CSkillData.SkillData.cTarget));
                string pAtkadd = CSkillData.SkillData.fAtkAdd != 0 ? "(" + string.Format(_STRINGDATA_.GetString(4566), CSkillData.SkillData.fAtkAdd) + ")" : string.Empty;
                String pTotal = (Utility.ToInt(nAtk * CSkillData.SkillData.fAtkScale + CSkillData.SkillData.fAtkAdd)).ToString();
                strskillTip += string.Format(_STRINGDATA_.GetString(4562), strTarget, pTotal, pAtkadd);
            }
            else if (CSkillData.SkillData.cActType == (byte)SkillActType.SKILL_TYPE_POISON) //中毒
            {
                string strTarget = _STRINGDATA_.GetString((uint)(4411 + CSkillData.SkillData.cTarget));
                strskillTip += string.Format(_STRINGDATA_.GetString(4563), strTarget, string.Empty);
            }
            else
            {
                return string.Empty;
            }

            return strskillTip;
        }

        /// <summary>
        /// Renders a single buff line. bBuff2 selects uBuff2 with fBProb2; otherwise uBuff1 with
        /// fBProb1 is used. A missing buff returns an empty string.
        /// </summary>
        public static string GetSkillTip_Buff(CSkill CSkillData, int nAtk, int nDef, int nHP, string pCountry, bool bBuff2 = false)
        {
            if (CSkillData == null || CSkillData.SkillData == null)
            {
                return string.Empty;
            }

            string strskillTip = string.Empty;

            _BUFFDATA_ data = _GAMEDATA_<uint, _BUFFDATA_>.GetData(bBuff2 ? CSkillData.SkillData.uBuff2 : CSkillData.SkillData.uBuff1);
            if (data == null)
            {
                return string.Empty;
            }
            float prob = bBuff2 ? CSkillData.SkillData.fBProb2 : CSkillData.SkillData.fBProb1;
            strskillTip += GetSkill_BuffTip(_BUFFDATA_.CopyData(data.id), prob, string.Empty, nAtk, nDef, nHP, pCountry);


            return strskillTip;
        }

        public static string GetPvPEventBuffTip(uint uBuffXID, string tar, string pCountry)
        {
            // Buff ID 0 yields no tip without a lookup.
            if (uBuffXID == 0)
                return string.Empty;

            string strTip = string.Empty;
            // A probability of 1.0 becomes 100 in CheckProb, which gives no probability wording.
            // Zero stats mean any ATK/DEF/HP value in parentheses equals only the flat add; for
            // example, fBuffAdd 50 shows "(50)".
            strTip += GetSkill_BuffTip(_BUFFDATA_.CopyData(uBuffXID), 1.0f, tar, 0, 0, 0, pCountry);
            return strTip;
        }

        // 根据queryData拿发射球的编号
        public static uint GetSkillBallID(EQUIP_BUFF_SPEC_DATA specData)
        {
            // A null spec returns 0.
            if (specData == null)
                return 0;

            // For the eight stat-style buff types, the sign of the first number in pScaleSpec
            // picks base 2100 or 2200; every other type uses 2100.
            if (specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_HP                   //气血最大值
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_ATK                 //攻击力
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_DEF                 //防御力
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_SKILLRATE            //技能发动
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_SKILLGRADE           //技能等级
                || specData.cBuffType == (byte)SkillAttribType.SKILL_REDUCE_DMG               //减伤
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_CRIT                 //暴击
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_CARE                 //专注
                )
            {
                string[] sValues;
                // Only the part before '~' is read. For example, "-10~-20" on type t returns 2200
                // + t, while "0~5" returns 2100 + t because zero counts as non-negative.
                // Convert.ToInt32 throws on text such as "5.5".
                sValues = specData.pScaleSpec.Split('~');
                if (Convert.ToInt32(sValues[0]) >= 0)
                    return (uint)(2100 + specData.cBuffType);
                else
                    return (uint)(2200 + specData.cBuffType);
            }
            else
                return (uint)(2100 + specData.cBuffType);
        }

        public static string GetSkill_BuffTip(EQUIP_BUFF_SPEC_DATA specData, string target, string pCountry)
        {
            if (specData == null)
                return string.Empty;

            string strskillTip = string.Empty;

            if (specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_HP                   //气血最大值
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_ATK                 //攻击力
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_DEF                 //防御力
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_SKILLRATE            //技能发动
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_SKILLGRADE           //技能等级
                || specData.cBuffType == (byte)SkillAttribType.SKILL_REDUCE_DMG               //减伤
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_CRIT                 //暴击
                || specData.cBuffType == (byte)SkillAttribType.SKILL_ADD_CARE                 //专注
                )
            {
                string[] strBuff = new string[2];
                // Buff type value 8 is shown without a percent sign; the others append "%" after
                // the whole spec, so "10~20" becomes "10~20%".
                string stradd = specData.cBuffType != 8 ? specData.pScaleSpec + "%" : specData.pScaleSpec;

                strBuff[1] = stradd;
                string[] sValues;
                sValues = specData.pScaleSpec.Split('~');

                // Here zero takes the 20200 template base, unlike GetSkillBallID, where zero stays
                // on the 2100 base.
                if (Convert.ToInt32(sValues[0]) > 0)
                    strBuff[0] = string.Format(_STRINGDATA_.GetString((uint)(20000 + specData.cBuffType)), strBuff[1]);
                else
                    strBuff[0] = string.Format(_STRINGDATA_.GetString((uint)(20200 + specData.cBuffType)), strBuff[1]);

                // pProbSpec goes through the string overload of CheckProb, so unparsable text
                // produces "Error" in the tip.
                string m_strProb = CheckProb(specData.pProbSpec);

                // An empty target uses template 4564. Otherwise template 4563 joins target and
                // probability: for "JP" or "JPT" the probability wording comes first, and for any
                // other country the target comes first.
                if (target == string.Empty)
                    strskillTip += string.Format(_STRINGDATA_.GetString(4564), m_strProb, strBuff[0]);
                else if (pCountry == "JP" || pCountry == "JPT")
                    strskillTip += string.Format(_STRINGDATA_.GetString(4563), m_strProb + target, strBuff[0]);
                else
                    strskillTip += string.Format(_STRINGDATA_.GetString(4563), target + m_strProb, strBuff[0]);
            }
            else
            {
                // Non-stat buff types show only their type name from string 20000 plus type, with
                // no values.
                string skillbufftype = _STRINGDATA_.GetString((uint)(20000 + specData.cBuffType));
                string m_strProb = CheckProb(specData.pProbSpec);
                if (target == string.Empty)
                    strskillTip += string.Format(_STRINGDATA_.GetString(4564), m_strProb, skillbufftype);
                else if (pCountry == "JP" || pCountry == "JPT")
                    strskillTip += string.Format(_STRINGDATA_.GetString(4563), m_strProb + target, skillbufftype);
                else
                    strskillTip += string.Format(_STRINGDATA_.GetString(4563), target + m_strProb, skillbufftype);
            }

            return strskillTip;
        }

        /// <summary>
        /// Stat-style buffs here include the eight types above plus strength, body and spirit.
        /// Values come from fBuffScale and fBuffAdd rather than a text spec.
        /// </summary>
        public static string GetSkill_BuffTip(_BUFFDATA_ buffData, float BuffProb, string target, int nAtk, int nDef, int nHP,string pCountry)
        {
            if (buffData == null)
                return string.Empty;

            string sRet = string.Empty;
            // The null case has already returned, so this branch always runs.
            if (buffData != null)
            {
                int iValue = 0;
                if (buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_HP                   //气血最大值
                || buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_ATK                 //攻击力
                || buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_DEF                 //防御力
                || buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_SKILLRATE            //技能发动
                || buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_SKILLGRADE           //技能等级
                || buffData.cBuffType == (byte)SkillAttribType.SKILL_REDUCE_DMG               //减伤
                || buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_CRIT                 //暴击
                || buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_CARE                 //专注
                    //增加力量，体力，智力
                || buffData.cBuffType == (byte) SkillAttribType.SKILL_ADD_STRENGTH 
                || buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_BODY 
                || buffData.cBuffType == (byte) SkillAttribType.SKILL_ADD_SPIRIT)
                {
                    string[] strBuff = new string[2];
                    // For an HP buff that _BUFFDATA_.IsResist accepts, a nonzero nResistAddHarmLV
                    // lowers the scale by 0.04 per level for levels 1 to 5; other levels leave it
                    // unchanged. For example, level 3 turns 0.30 into about 0.18. The change is
                    // written into buffData, so rendering the same object twice lowers it twice.
                    if (BattleCalc.nResistAddHarmLV != 0 && (buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_HP) && _BUFFDATA_.IsResist(buffData.id))
                    {
                        switch (BattleCalc.nResistAddHarmLV - 1)
                        {
                            case 0:
                                buffData.fBuffScale -= 0.04f; 
                                break;
                            case 1:
                                buffData.fBuffScale -= 0.08f;
                                break;
                            case 2:
                                buffData.fBuffScale -= 0.12f;
                                break;
                            case 3:
                                buffData.fBuffScale -= 0.16f;
                                break;
                            case 4:
                                buffData.fBuffScale -= 0.2f;
                                break;
                        }
                    }
                    // Zero parts become empty strings, and Math.Abs drops the sign; the sign
                    // instead selects the template further down.
                    string strScale = buffData.fBuffScale != 0 ? Math.Abs(buffData.fBuffScale) * 100 + "%" : string.Empty;
                    string strAdd = buffData.fBuffAdd != 0 ? Math.Abs(buffData.fBuffAdd).ToString() : string.Empty;
                    if (buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_ATK)
                    {
                        // For example, nAtk 1000, scale 0.1 and add 50 give "10%+50(150)"; the "+"
                        // appears only when both parts are nonzero.
                        iValue = (int)(nAtk * Math.Abs(buffData.fBuffScale) + Math.Abs(buffData.fBuffAdd));
                        strBuff[1] = buffData.fBuffScale != 0 && buffData.fBuffAdd != 0 ? strScale + "+" + strAdd : strScale + strAdd;
                        strBuff[1] += "(" + (int)iValue + ")";
                    }
                    else if (buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_DEF)
                    {
                        iValue = (int)(nDef * Math.Abs(buffData.fBuffScale) + Math.Abs(buffData.fBuffAdd));
                        strBuff[1] = buffData.fBuffScale != 0 && buffData.fBuffAdd != 0 ? strScale + "+" + strAdd : strScale + strAdd;
                        strBuff[1] += "(" + (int)iValue + ")";
                    }
                    else if (buffData.cBuffType == (byte)SkillAttribType.SKILL_ADD_HP)
                    {
                        iValue = (int)(nHP * Math.Abs(buffData.fBuffScale) + Math.Abs(buffData.fBuffAdd));
                        strBuff[1] = buffData.fBuffScale != 0 && buffData.fBuffAdd != 0 ? strScale + "+" + strAdd : strScale + strAdd;
                        strBuff[1] += "(" + (int)iValue + ")";
                    }
                    else
                        strBuff[1] = buffData.fBuffScale != 0 && buffData.fBuffAdd != 0 ? strScale + "+" + strAdd : strScale + strAdd;
                    // The 20000 base is used only when neither scale nor add is negative; any
                    // negative part switches to 20200.
                    if (buffData.fBuffScale >= 0 && buffData.fBuffAdd >= 0)
                        strBuff[0] = string.Format(_STRINGDATA_.GetString((uint)(20000 + buffData.cBuffType)), strBuff[1]);
                    else
                        strBuff[0] = string.Format(_STRINGDATA_.GetString((uint)(20200 + buffData.cBuffType)), strBuff[1]);

                    // BuffProb is a fraction; multiplying by 100 and truncating gives a percent,
                    // so 0.555 becomes 55.
                    string m_strProb = CheckProb((int)(BuffProb * 100));
                    if (target == string.Empty)
                        sRet += string.Format(_STRINGDATA_.GetString(4564), m_strProb, strBuff[0]);
                    else if (pCountry == "JP" || pCountry == "JPT")
                        sRet += string.Format(_STRINGDATA_.GetString(4563), m_strProb + target, strBuff[0]);
                    else
                        sRet += string.Format(_STRINGDATA_.GetString(4563), target + m_strProb, strBuff[0]);
                }
                else
                {
                    // Non-stat buffs show only the type name, placed with the same target and
                    // country ordering as above.
                    string buffType = _STRINGDATA_.GetString((uint)(20000 + buffData.cBuffType));
                    string bufProb = CheckProb((int)(BuffProb * 100));
                    if (target == string.Empty)
                        sRet += string.Format(_STRINGDATA_.GetString(4564), bufProb, buffType);
                    else if (pCountry == "JP" || pCountry == "JPT")
                        sRet += string.Format(_STRINGDATA_.GetString(4563), bufProb + target, buffType);
                    else
                        sRet += string.Format(_STRINGDATA_.GetString(4563), target + bufProb, buffType);
                }
            }

            return sRet;
        }

        /// <summary>
        /// Parsed values up to 30, 31 to 60 and 61 to 99 map to strings 4636, 4637 and 4638.
        /// Negative values fall in the first band, 100 or more returns an empty string, and
        /// unparsable text returns the literal "Error".
        /// </summary>
        public static string CheckProb(string target)
        {
            int probability;
            if (int.TryParse(target, out probability))
            {
                if (probability <= 30)
                    return _STRINGDATA_.GetString(4636);
                else if (probability > 30 && probability <= 60)
                    return _STRINGDATA_.GetString(4637);
                else if (probability > 60 && probability <= 99)
                    return _STRINGDATA_.GetString(4638);
                else
                    return string.Empty;
            }
            else
                return "Error";
        }

        /// <summary>
        /// Uses the same three bands as the string overload, for callers that already hold an
        /// integer percent.
        /// </summary>
        public static string CheckProb(int prob)
        {
            if (prob <= 30)
                return _STRINGDATA_.GetString(4636);
            else if (prob > 30 && prob <= 60)
                return _STRINGDATA_.GetString(4637);
            else if (prob > 60 && prob <= 99)
                return _STRINGDATA_.GetString(4638);
            else
                return string.Empty;
        }

        // 根据queryData拿发射球的编号
        public static uint GetSkillBallID(DB_EQUIP_BUFF_DATA buffData)
        {
            // Uses the stored fScale directly. A null record returns 0, and a scale of exactly 0
            // takes base 2100, so only a negative scale on the eight stat types moves to 2200.
            if (buffData == null)
                return 0;
            if (buffData.cBufftype == (byte)SkillAttribType.SKILL_ADD_HP                   //气血最大值
                || buffData.cBufftype == (byte)SkillAttribType.SKILL_ADD_ATK                 //攻击力
                || buffData.cBufftype == (byte)SkillAttribType.SKILL_ADD_DEF                 //防御力
                || buffData.cBufftype == (byte)SkillAttribType.SKILL_ADD_SKILLRATE            //技能发动
                || buffData.cBufftype == (byte)SkillAttribType.SKILL_ADD_SKILLGRADE           //技能等级
                || buffData.cBufftype == (byte)SkillAttribType.SKILL_REDUCE_DMG               //减伤
                || buffData.cBufftype == (byte)SkillAttribType.SKILL_ADD_CRIT                 //暴击
                || buffData.cBufftype == (byte)SkillAttribType.SKILL_ADD_CARE                 //专注
                )
            {
                if (buffData.fScale >= 0f)
                    return (uint)(2100 + buffData.cBufftype);
                else
                    return (uint)(2200 + buffData.cBufftype);
            }
            else
                return (uint)(2100 + buffData.cBufftype);
        }
    }
}
