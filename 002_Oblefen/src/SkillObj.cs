/*
 * Each instance is one entry in the skill grid of SkillAssignWnd. Create loads the prefab, parents
 * it, chooses an icon from the skill id and sets up the name, the description id and the click
 * callback. UpdateData turns a level into attribute values for that skill and hands them to
 * SetComment. SetComment formats the current and next-level text, which the window reads when the
 * entry is selected. ToSelect and CancelSelect switch the highlight sprite on and off.
 */
using UnityEngine;
using TELRELIN.GameData;

using System.Text;

public class SkillObj : GeneralWnd<SkillObj>
{
    /// <summary>
    /// The values 1 to 9 are the skill ids used in the switches below and as the keys of the
    /// window's list.
    /// </summary>
    public enum Skill : byte{
        ATK_ADD = 1,
        SKILL_DMG_UP,
        POISON_DMG_UP,
        R_BUBBLE_RATE,
        G_BUBBLE_RATE,
        B_BUBBLE_RATE,
        START_SP,
        TEAM_RECOVER_1_SP,
        TEAM_RECOVER_2_SP
    }
    public delegate void ClickSkill(SkillObj skillObj);
    /// <summary>
    /// Skill id from 1 to 9. UpdateData and SetComment branch on it.
    /// </summary>
    public byte m_cSkill;
    public int m_nLevel;
    /// <summary>
    /// SetComment fills this text and the next-level text below. The window's ChooseSkill displays
    /// both.
    /// </summary>
    public string m_Comment = string.Empty;
    public string m_Attribute = "0";
    public string m_NextLevelComment = string.Empty;
    public string m_SkillName = string.Empty;
    public UISprite m_Icon = new UISprite();
    public UISprite m_Light;
    public UILabel m_Level;
    public ClickSkill m_ClickSkill;

    /// <summary>
    /// Set by Create to 10100 plus the skill id. Skills 4 to 6 ignore it and use fixed ids in
    /// SetComment.
    /// </summary>
    private uint m_SkillDespStringID;
    private string m_IconName = string.Empty;
    /// <summary>
    /// Passed as the atlas argument when the icon is loaded. The window reads it through
    /// GetPrefabName to load the same icon.
    /// </summary>
    private string m_PrefabName = "ui04";

    /// <summary>
    /// The callback is stored and invoked on click. The window passes ChooseSkill.
    /// </summary>
    public static SkillObj Create(Transform parent, byte skill, ClickSkill callback)
    {
        // The prefab is loaded and then reparented. localPosition is set after parenting, so its
        // value is an offset relative to the parent.
        GameObject pGameObject = GData.dataLoadManager.LoadObject("SkillObj", "ResGUI/HitWallWnd/");
        SkillObj pSkill = pGameObject.GetComponent<SkillObj>();
        if (parent != null)
            pSkill.transform.parent = parent;
        pSkill.gameObject.transform.localPosition = new Vector3(0,0,-200);
        // An id outside 1 to 9 matches no case. m_IconName then stays empty and the icon load
        // below is skipped.
        switch (skill)
        {
            case 1:
                pSkill.m_IconName = "HitWallSkillAtkAdd";
                break;
            case 2:
                pSkill.m_IconName = "HitWallSkillSkillDmgUp";
                break;
            case 3:
                pSkill.m_IconName = "HitWallSkillPoisonDmgUp";
                break;
            case 4:
                pSkill.m_IconName = "HitWallSkillRBubbleRate";
                break;
            case 5:
                pSkill.m_IconName = "HitWallSkillGBubbleRate";
                break;
            case 6:
                pSkill.m_IconName = "HitWallSkillBBubbleRate";
                break;
            case 7:
                pSkill.m_IconName = "HitWallSkillStartSP";
                break;
            case 8:
                pSkill.m_IconName = "HitWallSkillTeamRecover1SP";
                break;
            case 9:
                pSkill.m_IconName = "HitWallSkillTeamRecover2SP";
                break;
        }

        // For skill 3 the description id is 10103 and the name is looked up with id 10123.
        pSkill.m_SkillDespStringID = 10100u + skill;
        pSkill.m_SkillName = _STRINGDATA_.GetString(10120u + skill);
        pSkill.m_cSkill = skill;
        pSkill.m_ClickSkill = callback;
        // Clicks on the entry's own object go to OnClickSkill, which forwards them to
        // m_ClickSkill.
        UIEventListener.Get(pSkill.gameObject).onClick = pSkill.OnClickSkill;
        if (pSkill.m_IconName != string.Empty)
        {
            pSkill.m_Icon.LoadAndSetIconExbyAtlas(pSkill.m_IconName, pSkill.m_PrefabName, true);
        }

        NGUITools.SetActive(pSkill.gameObject, true);
        // Every new entry starts unlit. Only the window's ToSelect call lights one.
        pSkill.m_Light.gameObject.SetActive(false);

        return pSkill;
    }

    public string GetIconName()
    {
        return m_IconName;
    }

    public string GetPrefabName()
    {
        return m_PrefabName;
    }

    /// <summary>
    /// Called by the window for each entry after it parses the skill state string. The level is
    /// stored, scaled per skill into an integer or float value for this level and the next, and the
    /// level label is refreshed before SetComment builds the text.
    /// </summary>
    public void UpdateData(int level)
    {
        int nAttr = 0;
        int nNextAttr = 0;
        float fAttr = 0f;
        float fNextAttr = 0f;
        int nNextLevel = level + 1;
        m_nLevel = level;
        switch (m_cSkill)
        {
            // Skill 1 scales by 200. Level 2 gives 400, and 600 for level 3.
            case 1:
                {
                    nAttr = level * 200;
                    nNextAttr = nNextLevel * 200;
                    m_Attribute = nAttr.ToString();
                }
                break;
            case 2:
                {
                    // Skills 2, 3, 8 and 9 use a float factor, which SetComment shows as a
                    // percentage. Skill 2 at level 3 gives about 1.2 now and 1.6 next, displayed
                    // as 120% and 160%.
                    fAttr = level * 0.4f;
                    fNextAttr = nNextLevel * 0.4f;
                    m_Attribute = fAttr.ToString();
                }
                break;
            case 3:
                {
                    fAttr = level * 0.04f;
                    fNextAttr = nNextLevel * 0.04f;
                    m_Attribute = fAttr.ToString();
                }
                break;
            case 4:
                {
                    // Skills 4 to 6 keep the plain level. SetComment uses it as an index into a
                    // fixed text table.
                    nAttr = level;
                    nNextAttr = nNextLevel;
                    m_Attribute = fAttr.ToString();
                }
                break;
            case 5:
                {
                    nAttr = level;
                    nNextAttr = nNextLevel;
                    m_Attribute = fAttr.ToString();
                }
                break;
            case 6:
                {
                    nAttr = level;
                    nNextAttr = nNextLevel;
                    m_Attribute = fAttr.ToString();
                }
                break;
            case 7:
                {
                    // Skill 7 uses the level itself as its value.
                    nAttr = level * 1;
                    nNextAttr = nNextLevel * 1;
                    m_Attribute = nAttr.ToString();
                }
                break;
            case 8:
                {
                    fAttr = level * 0.1f;
                    fNextAttr = nNextLevel * 0.1f;
                    m_Attribute = fAttr.ToString();
                }
                break;
            case 9:
                {
                    fAttr = level * 0.05f;
                    fNextAttr = nNextLevel * 0.05f;
                    m_Attribute = fAttr.ToString();
                }
                break;
        }

        m_Level.text = _STRINGDATA_.GetString(10142) + m_nLevel;
        SetComment(m_SkillDespStringID, nAttr, fAttr, nNextAttr, fNextAttr);
    }

    /// <summary>
    /// Has three branches. Skills 1 and 7 put an integer into their own description string. Skills
    /// 4 to 6 pick fixed strings by level. All other skills put the float value times 100, followed
    /// by a percent sign, into their own string.
    /// </summary>
    public void SetComment(uint stringID, int nAttr = 0, float fAttr = 0.0f, int nNextAttr = 0, float fNextfAttr = 0)
    {
        switch (m_cSkill)
        {
            // The next-level text in this branch is never empty, so the window always shows a
            // next-level section for these skills.
            case 1:
            case 7:
            {
                m_Comment = string.Format(_STRINGDATA_.GetString(stringID), nAttr);
                m_NextLevelComment = string.Format(_STRINGDATA_.GetString(stringID), nNextAttr);
            }
            break;
            case 4:
            {
                int value = nAttr;
                // Only levels 0 to 5 are handled. Any other level leaves both texts as they were.
                // From level 2 to level 3 the format changes to a string with two arguments, and
                // level 4 switches to a third string.
                switch (value)
                {
                    case 0:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10130), 0);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10130), 40);
                    }
                    break;
                    case 1:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10130), 40);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10130), 80);
                    }
                    break;
                    case 2:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10130), 80);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10136), 80, 20);
                    }
                    break;
                    case 3:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10136), 80, 20);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10136), 40, 60);
                    }
                    break;
                    case 4:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10136), 40, 60);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10131), 100);
                    }
                    break;
                    case 5:
                    {
                        // Level 5 is the top, so the next-level text is cleared here, which lets
                        // ChooseSkill's empty check hide the next-level section.
                        m_Comment = string.Format(_STRINGDATA_.GetString(10131), 100);
                        m_NextLevelComment = string.Empty;
                    }
                    break;
                }
            }
            break;
            case 5:
            {
                int value = nAttr;
                switch (value)
                {
                    case 0:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10132), 0);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10132), 40);
                    }
                    break;
                    case 1:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10132), 40);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10132), 80);
                    }
                    break;
                    case 2:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10132), 80);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10137), 80, 20);
                    }
                    break;
                    case 3:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10137), 80, 20);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10137), 40, 60);
                    }
                    break;
                    case 4:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10137), 40, 60);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10133), 100);
                    }
                    break;
                    case 5:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10133), 100);
                        m_NextLevelComment = string.Empty;
                    }
                    break;
                }
            }
            break;
            case 6:
            {
                int value = nAttr;
                switch (value)
                {
                    case 0:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10134), 0);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10134), 40);
                    }
                    break;
                    case 1:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10134), 40);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10134), 80);
                    }
                    break;
                    case 2:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10134), 80);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10138), 80, 20);
                    }
                    break;
                    case 3:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10138), 80, 20);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10138), 40, 60);
                    }
                    break;
                    case 4:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10138), 40, 60);
                        m_NextLevelComment = string.Format(_STRINGDATA_.GetString(10135), 100);
                    }
                    break;
                    case 5:
                    {
                        m_Comment = string.Format(_STRINGDATA_.GetString(10135), 100);
                        m_NextLevelComment = string.Empty;
                    }
                    break;
                }
            }
            break;
            default:
            {
                m_Comment = string.Format(_STRINGDATA_.GetString(stringID), (fAttr * 100f).ToString() + "%");
                m_NextLevelComment = string.Format(_STRINGDATA_.GetString(stringID), (fNextfAttr * 100f).ToString() + "%");
            }
            break;
        }
    }

    public void OnClickSkill(GameObject go)
    {
        // Does nothing when no callback was given to Create.
        if (m_ClickSkill != null)
            m_ClickSkill(this);
    }

    public void ToSelect()
    {
        // Only the window calls this and CancelSelect, when the selection moves, so at most one
        // entry is lit.
        m_Light.gameObject.SetActive(true);
    }

    public void CancelSelect()
    {
        m_Light.gameObject.SetActive(false);
    }
}
