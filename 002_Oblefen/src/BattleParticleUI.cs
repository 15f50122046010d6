/*
 * Loads a hero from a numeric ID typed into an input field and fills one slot's sprites and labels
 * with its attribute ball, portrait, rank background, name and skill icon. SetHero builds two
 * CHero objects from the same hero data, one for each hidden position m_ActPos and m_ActPos2, on
 * the team chosen by bLeft. It then drives all of the UI from the first of them. DeleteHero clears
 * the slot and the input text, so SetHero returns false until a new ID is typed. GetSkill and
 * GetAttack read from aHero and need a successful SetHero since the last DeleteHero.
 */
using System;

using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Battle;

public class BattleParticleUI : MonoBehaviour
{
    /// <summary>
    /// Its label text is parsed as the hero ID, and DeleteHero empties it.
    /// </summary>
    public UIInput m_Input;

    public UISprite m_HeroObjCase;
    public UISprite m_HeroObjFace;
    public UISprite m_HeroBg;
    public UISprite m_SkillType;
    public UILabel m_SkillName;
    public UILabel m_NameText;

    // Hero Data
    [HideInInspector]
    public CTeamPos m_ActPos;
    /// <summary>
    /// m_ActPos above and this position are set from code, not the inspector. m_ActPos picks the
    /// front or rear skill for the display and for GetSkill, and m_ActPos2 only feeds aHero2.
    /// </summary>
    [HideInInspector]
    public CTeamPos m_ActPos2;
    /// <summary>
    /// Built by SetHero from m_ActPos and used for all of the display; DeleteHero sets it to null.
    /// </summary>
    public CHero aHero;
    public CHero aHero2;
    /// <summary>
    /// Passed through BattleCalc.TeamIndex to choose the team for both heroes.
    /// </summary>
    [HideInInspector]
    public bool bLeft;

    /// <summary>
    /// Returns false without touching the UI when the text is empty, parses to zero or has no hero
    /// data. Otherwise it rebuilds both heroes, refreshes every widget and returns true.
    /// </summary>
    public bool SetHero()
    {
        if (m_Input.label.text == string.Empty)
        {
            return false;
        }
        else
        {
            // Convert.ToUInt32 throws on text that is not a whole number or is outside the uint
            // range, so such text ends in an exception rather than a false return.
            UInt32 nHeroID = System.Convert.ToUInt32(m_Input.label.text);

            if (nHeroID == 0)
            {
                return false;
            }

            // now update self
            _HERODATA_ hData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(nHeroID);

            if (hData == null)
            {
                return false;
            }

            // Both heroes share hData and the team index and differ only in position.
            aHero = new CHero(hData, m_ActPos, null, BattleCalc.TeamIndex(bLeft));
            aHero2 = new CHero(hData, m_ActPos2, null, BattleCalc.TeamIndex(bLeft));

            // now update ui
            m_HeroObjCase.gameObject.SetActive(true);
            // The case sprite, which DeleteHero switches off, is turned back on here and given the
            // attribute ball for the hero's cAttrib.
            m_HeroObjCase.LoadAndSetIconExbyAtlas(TransData.AttribBallName(aHero.XmlData.cAttrib), "ui_common01", true);
            // The portrait path depends on uXID and the awake flag, so the same hero can show
            // different art.
            String pBallPath = GData.PlayerParams.GetGroupCharaPic(aHero.uXID, aHero.bAwakeSet);

            m_HeroObjFace.LoadAndSetIconExbyMercBall(pBallPath, aHero.GroupData.pBallPath);

            // strRankType is put in front of the name at the end. The bracketed values are NGUI
            // color tags, so only rank 10 heroes with rank type 1 or 2 get a colored name and a
            // special background.
            string strRankType = string.Empty;

            if (aHero.XmlData.cRank == 10)
            {
                switch (aHero.XmlData.cRankType)
                {
                    case 1:
                        strRankType = "[22DD23]";
                        m_HeroBg.LoadAndSetIconExbyAtlas("God_BG", "uiHeroBall", true);
                        break;
                    case 2:
                        strRankType = "[D875F9]";
                        m_HeroBg.LoadAndSetIconExbyAtlas("Devil_BG", "uiHeroBall", true);
                        break;
                    default:
                        strRankType = string.Empty;
                        m_HeroBg.LoadAndSetIconExbyAtlas("char_border_black", "ui01", true);
                        break;
                }
            }
            else
            {
                // Every other rank uses the same black border that DeleteHero restores.
                m_HeroBg.LoadAndSetIconExbyAtlas("char_border_black", "ui01", true);
            }

            // These defaults remain when no skill is read: an empty name, the MYSELF target and
            // the zero value of ActType.
            string pSkillName = string.Empty;
            _SKILLDATA_.Target nTargetType = _SKILLDATA_.Target.MYSELF;
            _SKILLDATA_.ActType nActType = default(_SKILLDATA_.ActType);

            // Main_2 skips the lookup, so its skill name stays empty and its icon comes from the
            // defaults. Other positions read the front skill (AFSkill) when TransData.IsFront says
            // so and the rear skill (ARSkill) otherwise.
            if (m_ActPos != CTeamPos.Main_2)
            {
                if (TransData.IsFront(m_ActPos))
                {
                    if (aHero != null && aHero.AFSkill != null && aHero.AFSkill.SkillData != null)
                    {
                        pSkillName = aHero.AFSkill.SkillData.pName;
                        nTargetType = (_SKILLDATA_.Target)aHero.AFSkill.SkillData.cTarget;
                        nActType = (_SKILLDATA_.ActType)aHero.AFSkill.SkillData.cActType;
                    }
                }
                else
                {
                    if (aHero != null && aHero.ARSkill != null && aHero.ARSkill.SkillData != null)
                    {
                        pSkillName = aHero.ARSkill.SkillData.pName;
                        nTargetType = (_SKILLDATA_.Target)aHero.ARSkill.SkillData.cTarget;
                        nActType = (_SKILLDATA_.ActType)aHero.ARSkill.SkillData.cActType;
                    }
                }
            }

            m_SkillName.text = pSkillName;

            // A hero with HP at or below zero shows no skill icon.
            if (aHero == null || aHero.nHP <= 0)
            {
                m_SkillType.gameObject.SetActive(false);
            }
            else
            {
                m_SkillType.gameObject.SetActive(true);
                // The icon depends on both act type and target. DMG uses attack icons for enemy
                // targets and buff icons for own targets, RECOVERY uses heal icons for own targets
                // and enemy-buff icons for enemy targets, and any other act type uses buff icons
                // for both. For example, a MY_ALL target shows all_heal under RECOVERY but
                // all_buff under DMG or any other type, and a target not listed hides the icon.
                switch (nActType)
                {
                    case _SKILLDATA_.ActType.DMG:

                        switch  (nTargetType)
                        {
                            case _SKILLDATA_.Target.ENEMY_ONE:
                                m_SkillType.LoadAndSetIconExbyAtlas("one_atk", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_ALL:
                                m_SkillType.LoadAndSetIconExbyAtlas("all_atk", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_SWEEP:
                                m_SkillType.LoadAndSetIconExbyAtlas("sweep_atk", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_THROUGH:
                                m_SkillType.LoadAndSetIconExbyAtlas("through_atk", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MYSELF:
                                m_SkillType.LoadAndSetIconExbyAtlas("my_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_ONE:
                                m_SkillType.LoadAndSetIconExbyAtlas("one_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_ALL:
                                m_SkillType.LoadAndSetIconExbyAtlas("all_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_SWEEP:
                                m_SkillType.LoadAndSetIconExbyAtlas("sweep_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_THROUGH:
                                m_SkillType.LoadAndSetIconExbyAtlas("through_buff", "ui_common01", true);
                                break;
                            default:
                                m_SkillType.gameObject.SetActive(false);
                                break;
                        }

                        break;
                    case _SKILLDATA_.ActType.RECOVERY:
                        switch (nTargetType)
                        {
                            case _SKILLDATA_.Target.MYSELF:
                                m_SkillType.LoadAndSetIconExbyAtlas("my_heal", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_ONE:
                                m_SkillType.LoadAndSetIconExbyAtlas("one_heal", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_ALL:
                                m_SkillType.LoadAndSetIconExbyAtlas("all_heal", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_SWEEP:
                                m_SkillType.LoadAndSetIconExbyAtlas("sweep_heal", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_THROUGH:
                                m_SkillType.LoadAndSetIconExbyAtlas("through_heal", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_ONE:
                                m_SkillType.LoadAndSetIconExbyAtlas("enemy_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_ALL:
                                m_SkillType.LoadAndSetIconExbyAtlas("all_enemy_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_SWEEP:
                                m_SkillType.LoadAndSetIconExbyAtlas("sweep_enemy_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_THROUGH:
                                m_SkillType.LoadAndSetIconExbyAtlas("through_enemy_buff", "ui_common01", true);
                                break;
                            default:
                                m_SkillType.gameObject.SetActive(false);
                                break;
                        }
                        break;
                    default:
                        switch (nTargetType)
                        {
                            case _SKILLDATA_.Target.MYSELF:
                                m_SkillType.LoadAndSetIconExbyAtlas("my_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_ONE:
                                m_SkillType.LoadAndSetIconExbyAtlas("one_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_ALL:
                                m_SkillType.LoadAndSetIconExbyAtlas("all_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_SWEEP:
                                m_SkillType.LoadAndSetIconExbyAtlas("sweep_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.MY_THROUGH:
                                m_SkillType.LoadAndSetIconExbyAtlas("through_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_ONE:
                                m_SkillType.LoadAndSetIconExbyAtlas("enemy_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_ALL:
                                m_SkillType.LoadAndSetIconExbyAtlas("all_enemy_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_SWEEP:
                                m_SkillType.LoadAndSetIconExbyAtlas("sweep_enemy_buff", "ui_common01", true);
                                break;
                            case _SKILLDATA_.Target.ENEMY_THROUGH:
                                m_SkillType.LoadAndSetIconExbyAtlas("through_enemy_buff", "ui_common01", true);
                                break;
                            default:
                                m_SkillType.gameObject.SetActive(false);
                                break;
                        }
                        break; ;
                }
                
            }

            

            // The rank prefix is empty unless set above, which leaves the plain name.
            m_NameText.text = strRankType + aHero.XmlData.pName;
        }

        return true;
    }

    /// <summary>
    /// Resets the slot to its empty look and always returns true. Emptying the input makes a later
    /// SetHero return false until a new ID is entered.
    /// </summary>
    public bool DeleteHero()
    {
        aHero = null;

        // The face sprite loses both its atlas and its sprite name, while the skill icon keeps its
        // atlas and only loses its sprite name.
        m_HeroObjFace.atlas = null;
        m_HeroObjFace.spriteName = string.Empty;

        m_SkillType.spriteName = string.Empty;

        // The case sprite is switched off here, and SetHero turns it back on.
        m_HeroObjCase.gameObject.SetActive(false);
        m_HeroBg.LoadAndSetIconExbyAtlas("char_border_black", "ui01", true);

        m_NameText.text = string.Empty;

        m_SkillName.text = string.Empty;

        m_Input.label.text = string.Empty;

        return true;
    }

    /// <summary>
    /// Needs a hero set by SetHero, since aHero is null after DeleteHero. Only Main_1 returns
    /// AFSkill; every other position returns ARSkill.
    /// </summary>
    public CSkill GetSkill()
    {
        if (m_ActPos == CTeamPos.Main_1)
            return aHero.AFSkill;

        return aHero.ARSkill;
    }

    /// <summary>
    /// Returns the hero's NSkill and likewise needs aHero to be set.
    /// </summary>
    public CSkill GetAttack()
    {
        return aHero.NSkill;
    }
}
