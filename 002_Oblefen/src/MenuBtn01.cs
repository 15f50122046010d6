/*
 * Drives one menu button's badges: a status sprite for new or cleared content, a counter badge fed
 * from quest, friend or guild data, and an info line about server events for the button's area.
 * CheckServerSet fills m_ActiveInfo and m_BonusEDTime from the server set list. OpenStatusObj
 * appends the remaining time only when both are set, so CheckServerSet must run first for the
 * timer to show. OpenCounterObj recounts from player data on every call, and its parameterless
 * overload repeats the last counter type.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MenuBtn01 : MonoBehaviour
{
    /// <summary>
    /// Selects the source OpenCounterObj counts from. QUEST_ACHIEVEMENT and QUEST_EVENTBOOK have no
    /// branch there, so they show the badge object with no icon or number.
    /// </summary>
    public enum CounterType : byte
    {
        NONE = 0,

        QUEST_DAY_ACTIVITY,
        QUEST_MAIN,
        QUEST_SUB,
        QUEST_ACHIEVEMENT,
        QUEST_EVENTBOOK,
        QUEST_BKEVENT,
        QUEST_INVITE_REWARD,

        FRIEND_APPLY,
        GUILD_ASKER,
    }

    public enum StatusType : byte
    {
        NONE = 0,
        NEW,
        CLEAR,
    }

    public UIImageButton m_Btn;
    public UILabel m_Text;
    /// <summary>
    /// Area ID that CheckServerSet looks up in area data.
    /// </summary>
    public uint m_ParaUInt;

    public UIDragPanelContents m_DragContent;

    public GameObject m_StatusObj;
    public UISprite m_StatusSprite;

    public GameObject m_CounterObj;
    public UISprite m_CounterSprite;
    public UILabel m_CounterLabel;

    public UILabel m_ActiveInfo;
    public UILabel m_Timer;

    /// <summary>
    /// Set by CheckServerSet from an open server set's end time; while it is zero, OpenStatusObj
    /// appends no remaining time.
    /// </summary>
    public long m_BonusEDTime = 0;
    /// <summary>
    /// Written only by the CENTER branch of CheckServerSet, as the special map's end time plus its
    /// close time.
    /// </summary>
    public long m_StageEDTime = 0;

    public UISprite m_BackGround;

    public GameObject m_RecommendBtn;
    public UILabel m_RecommendText;

    public CounterType m_CounterType;

    public StatusType m_StatusType;

    public void OpenStatusObj(StatusType type)
    {
        m_StatusType = type;

        string cleartype;
        string newtype;
        // CheckCountry_CH and CheckCountry_JP clients use sprite names with _CN and _JP suffixes;
        // all other clients use the plain names.
        if (GData.CheckCountry_CH())
        {
            cleartype = "MapClear_CN";
            newtype = "MapNew_CN";
        }
        else if (GData.CheckCountry_JP())
        {
            cleartype = "MapClear_JP";
            newtype = "MapNew_JP";
        }
        else
        {
            cleartype = "MapClear";
            newtype = "MapNew";
        }

        if (type == StatusType.NONE)
        {
            // NONE clears the atlas but still activates the status object below, so the slot is
            // visible with no sprite.
            m_StatusSprite.atlas = null;
        }
        else if (type == StatusType.NEW)
        {
            m_StatusSprite.LoadAndSetIconExbyAtlas(newtype, "ui05");
        }
        else if (type == StatusType.CLEAR)
        {
            m_StatusSprite.LoadAndSetIconExbyAtlas(cleartype, "ui05");
        }

        m_StatusObj.gameObject.SetActive(true);

        // The remaining time is appended to the existing text, so the info line must already hold
        // text from CheckServerSet. The label is then moved and tilted 5 degrees.
        if (m_BonusEDTime != 0 && (m_ActiveInfo.text != string.Empty))
        {
            m_ActiveInfo.text += "  " + GData.PlayerParams.ShowRemain(m_BonusEDTime);

            // 위치 조정
            m_ActiveInfo.transform.localPosition = new Vector3(97, 74, -5);
            m_ActiveInfo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 5));
        }
    }
    public void OpenCounterObj()
    {
        OpenCounterObj(m_CounterType);
    }
    public void OpenCounterObj(CounterType type)
    {
        // The object is activated and cleared first, so a zero count in the quest branches leaves
        // it visible but blank. Only NONE, FRIEND_APPLY and GUILD_ASKER hide it.
        m_CounterObj.SetActive(true);

        m_CounterSprite.atlas = null;
        m_CounterLabel.text = string.Empty;
        m_CounterType = type;

        int Count = 0;
        switch (type)
        {
            case CounterType.NONE:
                {
                    m_CounterObj.SetActive(false);
                    break;
                }
            case CounterType.QUEST_DAY_ACTIVITY:
                // Counts quests in the complete step whose quest record has type 4, 5 or 6;
                // entries with no quest record are skipped.
                Count = GData.PlayerParams.m_QuestData.Values.ToList().FindAll(delegate(DB_QUEST_DATA r)
                {
                    if (r.cStep != DB_QUEST_DATA.STEP_COMPLETE) return false;

                    _QUESTDATA_ quest = _GAMEDATA_<uint, _QUESTDATA_>.GetData(r.uQuestID);
                    if (quest != null)
                    {
                        if (quest.cType == 6 ||
                            quest.cType == 5 ||
                            quest.cType == 4)
                        {
                            return true;
                        }
                    }
                    return false;
                }).Count;
                if (Count > 0)
                {
                    m_CounterSprite.LoadAndSetIconExbyAtlas("btn_unread","ui01");
                    
                    m_CounterLabel.text = Count.ToString();

                    // When a NewHandWnd exists and its group at m_uPlayIndexMax is 40, a touch box
                    // is added over this button, and only while the count is positive.
                    if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40)
                        NewHandWnd.AddTouchBox(transform, new Vector3(-315, 75, -1), new Vector3(630, 140, 1));
                }
                break;
            case CounterType.QUEST_MAIN:
                // Same count as above, limited to quest records of type 1.
                Count = GData.PlayerParams.m_QuestData.Values.ToList().FindAll(delegate(DB_QUEST_DATA r)
                {
                    if (r.cStep != DB_QUEST_DATA.STEP_COMPLETE) return false;

                    _QUESTDATA_ quest = _GAMEDATA_<uint, _QUESTDATA_>.GetData(r.uQuestID);
                    if (quest != null && quest.cType == 1) return true;
                    return false;
                }).Count;
                if (Count > 0)
                {
                    m_CounterSprite.LoadAndSetIconExbyAtlas("btn_unread", "ui01");
                    m_CounterLabel.text = Count.ToString();

                    if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40)
                        NewHandWnd.AddTouchBox(transform, new Vector3(-315, 75, -1), new Vector3(630, 140, 1));
                }
                break;
            case CounterType.QUEST_SUB:
                // Same count, limited to quest records of type 2.
                Count = GData.PlayerParams.m_QuestData.Values.ToList().FindAll(delegate(DB_QUEST_DATA r)
                {
                    if (r.cStep != DB_QUEST_DATA.STEP_COMPLETE) return false;

                    _QUESTDATA_ quest = _GAMEDATA_<uint, _QUESTDATA_>.GetData(r.uQuestID);
                    if (quest != null && quest.cType == 2) return true;
                    return false;
                }).Count;
                if (Count > 0)
                {
                    m_CounterSprite.LoadAndSetIconExbyAtlas("btn_unread", "ui01");
                    m_CounterLabel.text = Count.ToString();

                    if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40)
                        NewHandWnd.AddTouchBox(transform, new Vector3(-315, 75, -1), new Vector3(630, 140, 1));
                }
                break;
            case CounterType.QUEST_BKEVENT:
                // This count comes straight from the player parameters instead of the quest list.
                Count = GData.PlayerParams.GetCompleteBKEventCount();
                if (Count > 0)
                {
                    m_CounterSprite.LoadAndSetIconExbyAtlas("btn_unread", "ui01");
                    m_CounterLabel.text = Count.ToString();
                }
                break;
            case CounterType.QUEST_INVITE_REWARD:
                Count = GData.PlayerParams.m_QuestData.Values.ToList().FindAll(delegate(DB_QUEST_DATA r)
                {
                    // A quest counts when its ID is in the INVITE_REWARD quest list and it is in
                    // the complete step.
                    if (_QUESTDATA_.QuestTypeList[(byte)_QUESTDATA_.QuestType.INVITE_REWARD].Contains(r.uQuestID) && r.cStep == DB_QUEST_DATA.STEP_COMPLETE) return true;
                    return false;
                }).Count;
                if (Count > 0)
                {
                    m_CounterSprite.LoadAndSetIconExbyAtlas("btn_unread", "ui01");
                    m_CounterLabel.text = Count.ToString();
                }
                break;
            case CounterType.FRIEND_APPLY:
                int A_Count = 0;
                // Friends still in the unaccepted status are counted: two pending entries show
                // "2", and none hides the badge.
                foreach (CLIENT_FRIEND_DATA data in GData.PlayerParams.m_FriendDatas.Values)
                {
                    if (data.dbFriendData.uStatus == DB_FRIEND_DATA.FAID_UNACCEPT)
                    {
                        A_Count += 1;
                    }
                }
                if (A_Count > 0)
                {
                    m_CounterObj.SetActive(true);
                    m_CounterSprite.LoadAndSetIconExbyAtlas("btn_unread", "ui01");
                    m_CounterLabel.text = A_Count.ToString();
                }
                else
                {
                    m_CounterObj.SetActive(false);
                }
                break;
            case CounterType.GUILD_ASKER:
                {
                    // The guild count is read from a value kept on MainScreen instead of being
                    // counted here.
                    int guildApply = MainScreen.self.m_GuildApplyNum;
                    if (guildApply > 0)
                    {
                        m_CounterObj.SetActive(true);

                        m_CounterSprite.LoadAndSetIconExbyAtlas("btn_unread", "ui01");
                        m_CounterLabel.text = guildApply.ToString();
                    }
                    else
                    {
                        m_CounterObj.SetActive(false);
                    }
                }
                break;
        }
    }
    public void CheckServerSet()
    {
        _AREADATA_ area = _GAMEDATA_<uint, _AREADATA_>.GetData(m_ParaUInt);
        // Shop and center areas take the lookups below and return; every other area takes the
        // per-area loop after them.
        if (area.type == _AREADATA_.Type.SHOP || area.type == _AREADATA_.Type.CENTER)
        {
            if (area.type == _AREADATA_.Type.SHOP)
            {
                // Shop areas use the first open STAGE_MELTINGPOTEXP set, whatever area that set
                // belongs to.
                ServerSet info = MainScreen.self.m_ServerSet.ToList().Find(delegate(ServerSet data)
                {
                    return data.IsOpen(GData.PlayerParams.GetServerTimeTicks()) && data.uType == (byte)ServerSet.Type.STAGE_MELTINGPOTEXP;
                });

                if (info != null)
                {
                    m_ActiveInfo.text = _STRINGDATA_.GetString(_DBC_STID.MAINTAIN_EXP);

                    // A zero end time clears the timer label and leaves m_BonusEDTime as it was.
                    if (info.lED != 0)
                    {
                        m_BonusEDTime = info.lED;
                    }
                    else
                    {
                        m_Timer.text = String.Empty;
                    }
                }
                return;
            }
            else if (area.type == _AREADATA_.Type.CENTER)
            {
                // The center area's special map entry is found by matching its map ID with the
                // area ID.
                DB_SPMAP_DATA specialMap = GData.PlayerParams.m_SpecialMapData.Find(delegate(DB_SPMAP_DATA r)
                {
                    return r.uMapID == area.id;
                });

                m_StageEDTime = specialMap.lEndTime + specialMap.lCloseTime;

                // Center areas then use any open INVASION set, showing the same MAINTAIN_EXP text
                // as the shop branch.
                ServerSet info = MainScreen.self.m_ServerSet.ToList().Find(delegate(ServerSet data)
                {
                    return data.IsOpen(GData.PlayerParams.GetServerTimeTicks()) && data.uType == (byte)ServerSet.Type.INVASION;
                });

                if (info != null)
                {
                    m_ActiveInfo.text = _STRINGDATA_.GetString(_DBC_STID.MAINTAIN_EXP);

                    if (info.lED != 0)
                    {
                        m_BonusEDTime = info.lED;
                    }
                    else
                    {
                        m_Timer.text = String.Empty;
                    }
                }
                return;
            }
        }

        // An ordinary area shows the open set of its own area.
        foreach (ServerSet set in MainScreen.self.m_ServerSet)
        {
            // Only the first open set for this area is used; the break ends the loop after it.
            if (set.uArea == area.id && set.IsOpen(GData.PlayerParams.GetServerTimeTicks()))
            {
                switch (set.uType)
                {
                    case (byte)ServerSet.Type.STAGE_MELTINGPOTEXP:
                        m_ActiveInfo.text = _STRINGDATA_.GetString(_DBC_STID.MAINTAIN_EXP);
                        break;
                    case (byte)ServerSet.Type.STAGE_MONEY:
                        m_ActiveInfo.text = _STRINGDATA_.GetString(_DBC_STID.MAINTAIN_GOLD);
                        break;
                    case (byte)ServerSet.Type.CONCERT:
                        m_ActiveInfo.text = _STRINGDATA_.GetString(_DBC_STID.MAINTAIN_CONCERT);
                        break;
                    case (byte)ServerSet.Type.DAMAGE:
                        m_ActiveInfo.text = _STRINGDATA_.GetString(_DBC_STID.MAINTAIN_DAMAGE);
                        break;
                    // Other set types clear the info text, and the empty text keeps OpenStatusObj
                    // from appending a timer.
                    default:
                        m_ActiveInfo.text = string.Empty;
                        break;
                }

                if (set.lED != 0)
                {
                    m_BonusEDTime = set.lED;
                }
                else
                {
                    m_Timer.text = String.Empty;
                }

                break;
            }
        }
    }
}
