/*
 * Holds one side's heroes keyed by team position, plus a position map used to find the hero in a
 * given acting position. Clear empties both collections and refills the map so that each position
 * points to itself; the constructor calls Clear. Init sets each hero's action count to one and
 * picks skills for heroes with boss data from their remaining HP. Read-only properties scan the
 * heroes to report whether anyone can act, whether every action count is exactly 1, and the
 * largest treasure bonus. RemovePassiveSkillBuff strips a passive skill's buffs from the heroes
 * that skill targets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using Random = UnityEngine.Random;

namespace TELRELIN.Battle
{
    public class CTeam
    {
        public bool bLeft;
        public bool bAutoCast;
        /// <summary>
        /// Sorted by CTeamPos key, so every foreach over Values visits heroes in position order;
        /// each scan here skips null values.
        /// </summary>
        public SortedList<CTeamPos, CHero> m_Heros = new SortedList<CTeamPos, CHero>();
        /// <summary>
        /// Maps an acting position to the m_Heros key of the hero that fills it; GetHeroByActPos
        /// follows this mapping.
        /// </summary>
        public Dictionary<CTeamPos, CTeamPos> m_HeroActPos = new Dictionary<CTeamPos, CTeamPos>();

        public CTeam(bool t_bLeft)
        {
            bLeft = t_bLeft;
            // Clear also fills m_HeroActPos, so GetHeroByActPos can resolve positions as soon as
            // the team is constructed.
            Clear();
        }

        /// <summary>
        /// charact action.
        /// </summary>
        public bool bActCnt
        {
            get
            {
                // Returns true as soon as one hero is alive (nHP above 0), has an action left, is
                // not dizzy, stoned or asleep, and has an acting position other than None, Sub_1
                // or Sub_2. An empty team gives false.
                foreach (CHero hero in m_Heros.Values)
                {
                    if (hero == null)
                        continue;
                    if (hero.nHP <= 0)
                        continue;
                    if (hero.nActCnt <= 0)
                        continue;
                    if (hero.bDizzy)
                        continue;
                    if (hero.bStone)
                        continue;
                    if (hero.bSleep)
                        continue;
                    if (hero.m_ActPos == CTeamPos.None)
                        continue;
                    if (hero.m_ActPos == CTeamPos.Sub_1)
                        continue;
                    if (hero.m_ActPos == CTeamPos.Sub_2)
                        continue;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// no action.
        /// </summary>
        public bool bNoAct
        {
            get
            {
                // Null heroes are ignored, so an empty or all-null team gives true. Any hero whose
                // nActCnt is not exactly 1, such as 0 or 2, makes the result false.
                foreach (CHero hero in m_Heros.Values)
                {
                    if (hero == null)
                        continue;
                    if (hero.nActCnt != 1)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Init.
        /// </summary>
        public void Init()
        {
            foreach (CHero hero in m_Heros.Values)
            {
                if (hero == null)
                    continue;
                
                // Sets every hero to one action, so bNoAct reads true right after Init.
                hero.nActCnt = 1;

                if (hero.m_BossData != null)
                {
                    // myPer is HP as a percent, and myInt is the lost share after truncation.
                    // Example: 350 of 1000 HP gives myPer 35 and myInt 65, so the normal skill
                    // index is 65/10 = 6 and the status skill index is 65/20 = 3. At full HP both
                    // indices are 0.
                    float myPer = (float)hero.nHP / (float)hero.nHPMax * 100f;
                    int myInt = 100 - (int)myPer;
                    // The indices 10 and 5 occur only when myInt is 100, at 0 HP; they are pulled
                    // back to 9 and 4, so the two skill arrays are read at most at those slots.
                    hero.AFSkill = new CSkill(hero.m_BossData.uNormalSkills[myInt / 10 == 10? 9 : myInt / 10]);
                    hero.PFSkill = new CSkill(hero.m_BossData.uStatusSkills[myInt / 20 == 5 ? 4 : myInt / 20]);
                }
            }
        }

        /// <summary>
        /// Clear.
        /// </summary>
        public void Clear()
        {
            m_Heros.Clear();
            m_HeroActPos.Clear();

            // Every enum value except None is mapped to itself, so until the map is reassigned, an
            // acting position names the same m_Heros key.
            foreach (CTeamPos pos in Enum.GetValues(typeof(CTeamPos)))
            {
                if (pos == CTeamPos.None)
                    continue;

                m_HeroActPos.Add(pos, pos);
            }
        }

        /// <summary> 
        /// team max treasure add
        /// </summary>
        public float fTeamMaxTREASUREAdd
        {
            get
            {
                // Starting from 0 means negative bonuses never win and an empty team yields 0;
                // otherwise the result is the largest fTREASUREAdd among the heroes.
                float fret = 0f;

                foreach (CHero hero in m_Heros.Values)
                {
                    if (hero == null)
                        continue;

                    if(hero.m_BuffAttr.fTREASUREAdd > fret)
                        fret = hero.m_BuffAttr.fTREASUREAdd;
                }
                
                return fret;
            }
        }

        /// <summary>
        /// remove passive skill buff.
        /// </summary>
        public void RemovePassiveSkillBuff(CSkill aSkill, CHero ActHero)
        {
            // Only a skill whose data has cType 2 is handled; a missing skill, missing skill data
            // or any other cType returns without changes.
            if (aSkill == null)
                return;
            if (aSkill.SkillData == null)
                return;
            if (aSkill.SkillData.cType != 2)
                return;

            CBuff Buff1 = null;
            // A CBuff is built from each of the skill's buff ids to get its uXid. If an id has no
            // BuffData, removal is skipped for that buff.
            Buff1 = new CBuff(aSkill.SkillData.uBuff1, ActHero);
            if (Buff1.BuffData != null)
            {
                // cTarget picks who loses the buff: 3 means every hero; 0 or 1 the acting hero
                // only; 7 heroes whose bUp equals the acting hero's; 5 heroes whose bFront equals
                // it. Any other value removes nothing.
                if (aSkill.SkillData.cTarget == 3)
                {
                    foreach (CHero targetHero in m_Heros.Values)
                    {
                        // CalcBuffAttr reruns only for heroes where RemovePassiveBuff reports a
                        // removal, so heroes without the buff are not recalculated.
                        if(targetHero != null && targetHero.RemovePassiveBuff(Buff1.uXid))
                            targetHero.CalcBuffAttr();
                    }
                }
                else if (aSkill.SkillData.cTarget == 0 || aSkill.SkillData.cTarget == 1)
                {
                    // For targets 0 and 1, only ActHero is changed, whether or not it is stored in
                    // m_Heros.
                    if(ActHero.RemovePassiveBuff(Buff1.uXid))
                        ActHero.CalcBuffAttr();
                }
                else if (aSkill.SkillData.cTarget == 7)
                {
                    foreach (CHero targetHero in m_Heros.Values)
                    {
                        if (targetHero != null)
                        {
                            bool btarget = false;
                            // The two tests amount to equal bUp values: an acting hero with bUp
                            // true matches only heroes with bUp true, including itself when it is
                            // in m_Heros.
                            if (ActHero.bUp == true && targetHero.bUp == true)
                                btarget = true;
                            else if (ActHero.bUp == false && targetHero.bUp == false)
                                btarget = true;

                            if(btarget)
                            {
                                if (targetHero.RemovePassiveBuff(Buff1.uXid))
                                    targetHero.CalcBuffAttr();
                            }
                        }
                    }
                }
                else if (aSkill.SkillData.cTarget == 5)
                {
                    foreach (CHero targetHero in m_Heros.Values)
                    {
                        if (targetHero != null)
                        {
                            bool btarget = false;
                            // Same matching as target 7 but on bFront: only heroes whose bFront
                            // equals the acting hero's lose the buff.
                            if (ActHero.bFront == true && targetHero.bFront == true)
                                btarget = true;
                            else if (ActHero.bFront == false && targetHero.bFront == false)
                                btarget = true;

                            if (btarget)
                            {
                                if (targetHero.RemovePassiveBuff(Buff1.uXid))
                                    targetHero.CalcBuffAttr();
                            }
                        }
                    }
                }
            }
            // Buff1 is reused for the second buff id. The block below repeats the target rules for
            // uBuff2, so any change to targeting has to be made in both blocks.
            Buff1 = new CBuff(aSkill.SkillData.uBuff2, ActHero);
            if (Buff1.BuffData != null)
            {
                if (aSkill.SkillData.cTarget == 3)
                {
                    foreach (CHero targetHero in m_Heros.Values)
                    {
                        if (targetHero != null && targetHero.RemovePassiveBuff(Buff1.uXid))
                            targetHero.CalcBuffAttr();
                    }
                }
                else if (aSkill.SkillData.cTarget == 0 || aSkill.SkillData.cTarget == 1)
                {
                    if (ActHero.RemovePassiveBuff(Buff1.uXid))
                        ActHero.CalcBuffAttr();
                }
                else if (aSkill.SkillData.cTarget == 7)
                {
                    foreach (CHero targetHero in m_Heros.Values)
                    {
                        if (targetHero != null)
                        {
                            bool btarget = false;
                            if (ActHero.bUp == true && targetHero.bUp == true)
                                btarget = true;
                            else if (ActHero.bUp == false && targetHero.bUp == false)
                                btarget = true;

                            if (btarget)
                            {
                                if (targetHero.RemovePassiveBuff(Buff1.uXid))
                                    targetHero.CalcBuffAttr();
                            }
                        }
                    }
                }
                else if (aSkill.SkillData.cTarget == 5)
                {
                    foreach (CHero targetHero in m_Heros.Values)
                    {
                        if (targetHero != null)
                        {
                            bool btarget = false;
                            if (ActHero.bFront == true && targetHero.bFront == true)
                                btarget = true;
                            else if (ActHero.bFront == false && targetHero.bFront == false)
                                btarget = true;

                            if (btarget)
                            {
                                if (targetHero.RemovePassiveBuff(Buff1.uXid))
                                    targetHero.CalcBuffAttr();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get Hero by act pos.
        /// </summary>
        public CHero GetHeroByActPos(CTeamPos actPos)
        {
            // Two lookups: the acting position maps to an m_Heros key, and that key maps to the
            // hero. A position missing from either collection gives null.
            if (m_HeroActPos.ContainsKey(actPos) && m_Heros.ContainsKey(m_HeroActPos[actPos]))
                return m_Heros[m_HeroActPos[actPos]];
            return null;
        }
    }
}
