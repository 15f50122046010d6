/*
 * Shows the detail popup for one workshop tech entry and lets the player request its next research
 * level. A caller fills it through UpdateData(data, bUnlearn), which stores the entry and an
 * unlearned flag, resets the scroll panel and builds the effect text from game tables and player
 * state. The parameterless UpdateData later re-reads the player's highest level of the same tech
 * and rebuilds. The confirm button posts a research packet built from the stored entry and flag.
 * The cancel button and the background both slide the popup off screen and deactivate it
 * afterwards.
 */
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Linq;
using UnityEngine;
using GameData = TELRELIN.GameData;

public class WorkShopMenu : MonoBehaviour
{
    public UISprite m_WorkPic;
    public UILabel m_TechNowLevel;
    public UILabel m_TechName;
    public UILabel m_CostPoint;
    public UILabel m_EffectMsg;
    public UIPanel m_DragPanel;
    public GameObject m_LevelUpBtn;
    public GameObject m_CancelBtn;
    public GameObject m_Bg;

    /// <summary>
    /// Set together with m_WorkShopData in UpdateData; true means the player holds no level of this
    /// tech and m_WorkShopData is its level-1 entry.
    /// </summary>
    private bool m_bUnlearn;
    /// <summary>
    /// Currently displayed table entry. It stays null until the first UpdateData with a non-null
    /// entry, and the confirm and refresh handlers return early while it is null.
    /// </summary>
    private GameData._WORKSHOPDATA_ m_WorkShopData;

    private void Start()
    {
        UIEventListener.Get(m_LevelUpBtn).onClick += new UIEventListener.VoidDelegate(OnClickConfirm);
        UIEventListener.Get(m_CancelBtn).onClick += new UIEventListener.VoidDelegate(OnClickCancel);
        UIEventListener.Get(m_Bg).onClick += new UIEventListener.VoidDelegate(OnClickCancel);
    }

    public void OnClickCancel(GameObject go)
    {
        // The back-key stack is popped only when its top is this popup, which
        // WorkShopWnd.OpenWorkShopMenu pushes; otherwise the stack is left as it is.
        if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.WORKSHOP_MENU_WND)
        {
            MainScreen.self.m_BackKeys.RemoveOneWnd();
        }
        // Slides this popup by -700 on x; deactivation waits for the AfterOnClickCancel callback
        // so the object stays active while it moves.
        MainScreen.self.ShowMenu(this.gameObject, new Transform[] { this.transform }, Enumerable.Repeat<Vector3>(new Vector3(-700, 0, 0), 1).ToArray<Vector3>(), false, false, new MainScreen.CallBack(this.AfterOnClickCancel), null);
    }

    private void AfterOnClickCancel(object[] objs)
    {
        gameObject.SetActive(false);
    }

    private void OnClickConfirm(GameObject go)
    {
        if (null == m_WorkShopData)
        {
            return;
        }

        // Entry IDs are the tech number times 100 plus the level. Unlearned: tech 12 requests
        // 1201, its first level. Learned: entry 1203 requests 1204, the next level.
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_TechResearch()
        {
            uTechID = m_bUnlearn ? (m_WorkShopData.uTech * 100 + 1) : (m_WorkShopData.id + 1)
        });
    }

    public void UpdateData()
    {
        if (null == m_WorkShopData)
        {
            return;
        }

        // Rebuilds from the player's current highest level, so after a research reply the popup
        // moves on to the new level. If that ID has no table entry, the ID is rounded down to the
        // level-1 entry of the same hundred and shown in unlearned mode, e.g. 1200 becomes 1201.
        uint maxLevelTechID = GData.PlayerParams.GetMaxLevelTechID(m_WorkShopData.uTech);
        GameData._WORKSHOPDATA_ workShopData = GameData._GAMEDATA_<uint, GameData._WORKSHOPDATA_>.GetData(maxLevelTechID);
        if (null != workShopData)
        {
            UpdateData(workShopData, false);
        }
        else
        {
            UpdateData(GameData._GAMEDATA_<uint, GameData._WORKSHOPDATA_>.GetData(maxLevelTechID / 100 * 100 + 1), true);
        }
    }

    public void UpdateData(GameData._WORKSHOPDATA_ workShopData, bool bUnlearn)
    {
        if (null == workShopData)
        {
            return;
        }
        
        //先删除线段上的弹跳组件，再设线段位置，防止数值被运动时的计算覆盖
        SpringPanel dragSpring = m_DragPanel.GetComponent<SpringPanel>();
        if (null != dragSpring)
        {
            Destroy(dragSpring);
        }

        // Puts the scroll panel back at its start offset and clip area, so each new entry opens
        // scrolled to the top.
        m_DragPanel.transform.localPosition = new Vector3(0f, 0f, -30f);
        m_DragPanel.clipRange = new Vector4(0, -124f, 366f, 234f);
        m_WorkShopData = workShopData;
        m_bUnlearn = bUnlearn;
        // The next level's entry under the same tech*100+level numbering; null at the top level.
        GameData._WORKSHOPDATA_ nextData = GameData._GAMEDATA_<uint, GameData._WORKSHOPDATA_>.GetData(m_WorkShopData.id + 1);
        // A next level that is not open counts as none: in the learned view the research button is
        // hidden and only the current effect is shown.
        if (null != nextData && !nextData.bOpen)
        {
            nextData = null;
        }
        // Research stays possible for an unlearned tech, whose own level 1 is the target, or when
        // an open next level exists.
        m_LevelUpBtn.gameObject.SetActive(bUnlearn || null != nextData);

        GameData._WORKSHOPDATA_ preWorkShopData = null;
        GameData._WORKSHOPDATA_ preWorkShopData2 = null;
        GameData._MAPDATA_ mapData = null;
        // Base value passed into the entry's comment format; its start depends on cType and is 0
        // for unlisted types. For 4 and 11 to 13 it is the player's limit minus the tech bonus,
        // and the learned view adds the bonus back. Example: hero limit 50 with bonus 10 starts at
        // 40, shows 50 as current and 50 plus the next fEffect as next; the unlearned view shows
        // 40 plus this entry's fEffect.
        float tech = 0.0f;
        switch (workShopData.cType)
        {
            case 4:
                tech = tech + (float)(GData.PlayerParams.GetApLimit() - GData.PlayerParams.GetTechAPMaxAdd());
                break;
            case 6:
                // The region check picks 100000 or 20000; the reset warning in WorkShopWnd
                // compares melting-pot experience with the same pair.
                tech = tech + (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP() ? 100000f : 20000f);
                break;
            case 7:
                tech = tech + 1f;
                break;
            case 8:
                tech = tech + 20f;
                break;
            case 11:
                tech = tech + (float)(GData.PlayerParams.GetHeroLimit() - GData.PlayerParams.GetTechAdd(11));
                break;
            case 12:
                tech = tech + (float)(GData.PlayerParams.GetItemLimit() - GData.PlayerParams.GetTechAdd(12));
                break;
            case 13:
                tech = tech + (float)(GData.PlayerParams.GetCostLimit() - GData.PlayerParams.GetTechAdd(13));
                break;
            default:
                break;
        }

        // Effect gained by going one level up, or 0 at the top level.
        float lvOffsetTech = null != nextData ? nextData.fEffect : 0.0f;
        m_TechName.text = m_WorkShopData.pName;
        m_WorkPic.spriteName = "work_" + m_WorkShopData.pPic + "_on";
        string pContent = string.Empty;
        // Learned view: current level, the next level's point cost, a colored icon, current and
        // next effect, and the requirements of the next level, since that is what research would
        // unlock.
        if (!bUnlearn)
        {
            if (null != nextData)
            {
                preWorkShopData = GameData._GAMEDATA_<uint, GameData._WORKSHOPDATA_>.GetData(nextData.uPreWork);
                preWorkShopData2 = GameData._GAMEDATA_<uint, GameData._WORKSHOPDATA_>.GetData(nextData.uPreWork2);
                mapData = GameData._GAMEDATA_<uint, GameData._MAPDATA_>.GetData(nextData.uPreMap);
            }

            tech += GData.PlayerParams.GetTechAdd(m_WorkShopData.cType);

            m_TechNowLevel.text = m_WorkShopData.uLv.ToString();
            // Shows a cost of "0" when no open next level exists.
            m_CostPoint.text = null != nextData ? nextData.uNeedTechPoint.ToString() : "0";
            m_WorkPic.ChangeParentColor();
            string pTempContent = pContent;

            // Values under 1 are shown times 100, so 0.153 rounds to 0.15 and appears as 15, while
            // 3.456 appears as 3.46. String 5304 heads the current value and 5305 the next one.
            pContent = pTempContent + GameData._STRINGDATA_.GetString((UInt32)5304) + "\n" +
                string.Format(m_WorkShopData.pComment, tech < 1.0 ? Math.Round(tech, 2) * 100.0 : Math.Round(tech, 2)) + "\n\n";

            if (null != nextData)
            {
                pTempContent = pContent;

                // The next value adds lvOffsetTech, e.g. 0.2 plus 0.05 appears as 25 under the
                // same times-100 rule.
                pContent = pTempContent + GameData._STRINGDATA_.GetString((UInt32)5305) + "\n" +
                string.Format(m_WorkShopData.pComment, tech < 1.0 ? Math.Round(tech + lvOffsetTech, 2) * 100.0 : Math.Round(tech + lvOffsetTech, 2)) + "\n\n";
            }

            // Heading 5306 precedes the requirement lines and is added only when at least one
            // requirement entry was found.
            if (null != mapData || null != preWorkShopData || null != preWorkShopData2)
            {
                pContent += GameData._STRINGDATA_.GetString(5306) + "\n";
            }

            if (null != mapData)
            {
                // Area ID is the map ID divided by 100. With an area the label reads area name,
                // hyphen, map name; without one only the map name.
                var areaData = GameData._GAMEDATA_<uint, GameData._AREADATA_>.GetData(mapData.id / 100);
                if (null != areaData)
                {
                    // A map rate of 0 wraps the line in NGUI's [FF0000]...[-] color markup, so it
                    // shows in red.
                    if (GData.PlayerParams.GetMapRate(mapData.id) == 0)
                    {
                        pContent += "[FF0000]" + string.Format(GameData._STRINGDATA_.GetString(5307), new object[] { areaData.pName + "-" + mapData.pName }) + "\n\n[-]";
                    }
                    else
                    {
                        pContent += string.Format(GameData._STRINGDATA_.GetString(5307), new object[] { areaData.pName + "-" + mapData.pName }) + "\n\n";
                    }
                }
                else
                {
                    if(GData.PlayerParams.GetMapRate(mapData.id) == 0)
                    {
                        pContent += "[FF0000]" + string.Format(GameData._STRINGDATA_.GetString(5307), new object[] { mapData.pName }) + "\n\n[-]";
                    }
                    else
                    {
                        pContent += string.Format(GameData._STRINGDATA_.GetString(5307), new object[] { mapData.pName }) + "\n\n";
                    }                    
                }
            }

            if (null != preWorkShopData)
            {
                // Prerequisite text is the entry name, "LV." and its level; it turns red when
                // IsTechResearch reports that entry as not researched.
                if (!GData.PlayerParams.IsTechResearch(preWorkShopData.id))
                {
                    pContent += "[FF0000]" + string.Format(GameData._STRINGDATA_.GetString(5308), preWorkShopData.pName + "LV." + preWorkShopData.uLv) + "\n\n[-]";
                }
                else
                {
                    pContent += string.Format(GameData._STRINGDATA_.GetString(5308), preWorkShopData.pName + "LV." + preWorkShopData.uLv) + "\n\n";
                }
            }

            if (null != preWorkShopData2)
            {
                if (!GData.PlayerParams.IsTechResearch(preWorkShopData2.id))
                {
                    pContent += "[FF0000]" + string.Format(GameData._STRINGDATA_.GetString(5308), preWorkShopData2.pName + "LV." + preWorkShopData2.uLv) + "\n\n[-]";
                }
                else
                {
                    pContent += string.Format(GameData._STRINGDATA_.GetString(5308), preWorkShopData2.pName + "LV." + preWorkShopData2.uLv) + "\n\n";
                }
            }
        }
        else
        {
            // Unlearned view: requirements come from this level-1 entry itself, the level reads 0,
            // the cost is this entry's own and the icon is grayed.
            preWorkShopData = GameData._GAMEDATA_<uint, GameData._WORKSHOPDATA_>.GetData(m_WorkShopData.uPreWork);
            preWorkShopData2 = GameData._GAMEDATA_<uint, GameData._WORKSHOPDATA_>.GetData(m_WorkShopData.uPreWork2);
            mapData = GameData._GAMEDATA_<uint, GameData._MAPDATA_>.GetData(m_WorkShopData.uPreMap);

            m_TechNowLevel.text = "0";
            m_CostPoint.text = m_WorkShopData.uNeedTechPoint.ToString();
            m_WorkPic.ChangeGray();
            string pTempContent = pContent;

            // Only the value after learning is shown: tech plus this entry's fEffect. GetTechAdd
            // is not added in this branch.
            pContent = pTempContent + GameData._STRINGDATA_.GetString((UInt32)5305) + "\n" +
                string.Format(m_WorkShopData.pComment, tech < 1.0 ? Math.Round(tech + m_WorkShopData.fEffect, 2) * 100.0 : Math.Round(tech + m_WorkShopData.fEffect, 2)) + "\n\n";

            if (null != mapData || null != preWorkShopData)
            {
                pContent += GameData._STRINGDATA_.GetString(5306) + "\n";
            }

            if (null != mapData)
            {
                var areaData = GameData._GAMEDATA_<uint, GameData._AREADATA_>.GetData(mapData.id / 100);
                if (null != areaData)
                {
                    if (GData.PlayerParams.GetMapRate(mapData.id) == 0)
                    {
                        pContent += "[FF0000]" + string.Format(GameData._STRINGDATA_.GetString(5307), new object[] { areaData.pName + "-" + mapData.pName }) + "\n\n[-]";
                    }
                    else
                    {
                        pContent += string.Format(GameData._STRINGDATA_.GetString(5307), new object[] { areaData.pName + "-" + mapData.pName }) + "\n\n";
                    }
                }
                else
                {
                    if (GData.PlayerParams.GetMapRate(mapData.id) == 0)
                    {
                        pContent += "[FF0000]" + string.Format(GameData._STRINGDATA_.GetString(5307), new object[] { mapData.pName }) + "\n\n[-]";
                    }
                    else
                    {
                        pContent += string.Format(GameData._STRINGDATA_.GetString(5307), new object[] { mapData.pName }) + "\n\n";
                    }
                }
            }

            if (null != preWorkShopData)
            {
                if (!GData.PlayerParams.IsTechResearch(preWorkShopData.id))
                {
                    pContent += "[FF0000]" + string.Format(GameData._STRINGDATA_.GetString(5308), preWorkShopData.pName + "LV." + preWorkShopData.uLv) + "\n\n[-]";
                }
                else
                {
                    pContent += string.Format(GameData._STRINGDATA_.GetString(5308), preWorkShopData.pName + "LV." + preWorkShopData.uLv) + "\n\n";
                }
            }

            if (null != preWorkShopData2)
            {
                if (!GData.PlayerParams.IsTechResearch(preWorkShopData2.id))
                {
                    pContent += "[FF0000]" + string.Format(GameData._STRINGDATA_.GetString(5308), preWorkShopData2.pName + "LV." + preWorkShopData2.uLv) + "\n\n[-]";
                }
                else
                {
                    pContent += string.Format(GameData._STRINGDATA_.GetString(5308), preWorkShopData2.pName + "LV." + preWorkShopData2.uLv) + "\n\n";
                }
            }
        }

        // Both branches always append one value section, so the label never receives an empty
        // text.
        m_EffectMsg.text = pContent;
    }
}
