/*
 * Builds and drives one quest row in the invite reward list. Create loads the InviteObjBase prefab
 * and attaches this component. SetData then fills the title, progress and up to three reward slots
 * from the quest's static data, and ChangeName renames the object by quest step. The reward button
 * accepts clicks only at STEP_COMPLETE, and a click posts a finish request for this one quest.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;

public class InviteObj : MonoBehaviour
{
    public InviteObjBase m_Base;
    public DB_QUEST_DATA m_QuestDBData;
    public TELRELIN.GameData._QUESTDATA_ m_QuestData;
    public TELRELIN.GameData._ITEMDATA_[] m_Items = new TELRELIN.GameData._ITEMDATA_[3];

    void Start()
    {
        // Assigns rather than adds, replacing any earlier click handler. When the row is built
        // through Create, SetData has already set m_Base before Start runs.
        UIEventListener.Get(m_Base.m_GetRewardBtn).onClick = GetReward;
    }

    void GetReward(GameObject Obj)
    {
        C2M_FinishQuest C2MPacket = new C2M_FinishQuest();
        C2MPacket.uQuestIDs = new uint[] { m_QuestDBData.uQuestID };
        NetworkTask.PostPacket(C2MPacket);
    }

    public static InviteObj Create(Transform Parent, Vector3 Pos, DB_QUEST_DATA QuestDBData)
    {
        // The prefab must carry an InviteObjBase, which SetData fetches into m_Base.
        InviteObj Temp = GData.dataLoadManager.LoadObject("InviteObjBase", "ResGUI/EventWnd/").AddComponent<InviteObj>();
        Temp.transform.parent = Parent;
        Temp.transform.localPosition = Pos;
        NGUITools.SetActive(Temp.gameObject, true);
        Temp.SetData(QuestDBData);
        Temp.ChangeName();
        return Temp;
    }

    public void ChangeName()
    {
        // Only claimable rows show the end mark and let the reward button take clicks.
        m_Base.m_EndMark.SetActive(m_QuestDBData.cStep == DB_QUEST_DATA.STEP_COMPLETE);
        m_Base.m_GetRewardBtn.GetComponent<Collider>().enabled = m_QuestDBData.cStep == DB_QUEST_DATA.STEP_COMPLETE;
        // The prefixes order rows by name: 00 claimable, 01 accepted, 02 finished. Any other step
        // keeps the current name.
        switch (m_QuestDBData.cStep)
        {

            case DB_QUEST_DATA.STEP_ACCEPT:
                name = "01-ACCEPT" + m_QuestDBData.uQuestID;
                break;

            case DB_QUEST_DATA.STEP_COMPLETE:
                name = "00-CanComplete" + m_QuestDBData.uQuestID;
                break;

            case DB_QUEST_DATA.STEP_FINISH:
                name = "02-Finish" + m_QuestDBData.uQuestID;
                break;
        }
    }

    public void SetData(DB_QUEST_DATA QuestDBData)
    {
        m_Base = GetComponent<InviteObjBase>();

        m_QuestDBData = QuestDBData;

        m_QuestData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._QUESTDATA_>.GetData(m_QuestDBData.uQuestID);

        // invalidReward is the next free slot. Fixed rewards fill slots in the order Exp, Point,
        // Achievement, Money, Link, and items take whatever is left. The first three need no bound
        // check because they can reach only slot 2. For example, Exp plus Money gives slot 0 Exp,
        // slot 1 Money and slot 2 the first item.
        int invalidReward = 0;
        m_Base.m_Title.text = m_QuestData.pName;
        m_Base.m_Tip.text = m_QuestData.pComment;
        // Shows progress as done/required, red while short: 2/5 is red and 5/5 is white.
        m_Base.m_Counter.text = m_QuestDBData.uFinCnt1 + "/" + m_QuestData.uFinCnt1;

        if (m_QuestDBData.uFinCnt1 < m_QuestData.uFinCnt1)
        {
            m_Base.m_Counter.color = Color.red;
        }
        else
        {
            m_Base.m_Counter.color = Color.white;
        }

        //Exp----------------- 奖励
        if (m_QuestData.uExp > 0)
        {
            //第1个
            m_Base.m_RewardItems[invalidReward].SetActive(true);
            m_Base.m_RewardItemPics[invalidReward].LoadAndSetIconExbyAtlas("ExpIcon2", "ui_common01");

            m_Base.m_RewardItemNums[invalidReward].text = "X" + m_QuestData.uExp;
            // Slots holding a fixed reward store null in m_Items.
            m_Items[invalidReward] = null;
            invalidReward++;
        }

        //Point --------------- 奖励
        if (m_QuestData.uPoint > 0)
        {
            //第2个
            m_Base.m_RewardItems[invalidReward].SetActive(true);
            m_Base.m_RewardItemPics[invalidReward].LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");

            // Each fixed reward icon gets its own scale.
            m_Base.m_RewardItemPics[invalidReward].transform.localScale = new Vector3(75, 80, m_Base.m_RewardItemPics[invalidReward].transform.localScale.z);
            m_Base.m_RewardItemNums[invalidReward].text = "X" + m_QuestData.uPoint;
            m_Items[invalidReward] = null;
            invalidReward++;
        }

        //Achievement --------------- 奖励
        if (m_QuestData.uAchievement > 0)
        {
            //第3个
            m_Base.m_RewardItems[invalidReward].SetActive(true);
            m_Base.m_RewardItemPics[invalidReward].LoadAndSetIconExbyAtlas("AchievementIcon", "ui_common01");

            m_Base.m_RewardItemPics[invalidReward].transform.localScale = new Vector3(80, 80, m_Base.m_RewardItemPics[invalidReward].transform.localScale.z);
            m_Base.m_RewardItemNums[invalidReward].text = "X" + m_QuestData.uAchievement;
            m_Items[invalidReward] = null;
            invalidReward++;
        }

        //Coin ------------------------------------- 奖励
        if (m_QuestData.uMoney > 0 && invalidReward < 3)
        {
            //第4个
            m_Base.m_RewardItems[invalidReward].SetActive(true);
            m_Base.m_RewardItemPics[invalidReward].LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01");

            m_Base.m_RewardItemPics[invalidReward].transform.localScale = new Vector3(70, 65, m_Base.m_RewardItemPics[invalidReward].transform.localScale.z);
            m_Base.m_RewardItemNums[invalidReward].text = "X" + m_QuestData.uMoney;
            m_Items[invalidReward] = null;
            invalidReward++;
        }

        //VIP -------------------------------------- 奖励
        if (m_QuestData.uLink > 0 && invalidReward < 3)
        {
            //第5个
            m_Base.m_RewardItems[invalidReward].SetActive(true);
            m_Base.m_RewardItemPics[invalidReward].LoadAndSetIconExbyAtlas("LinkIcon", "ui_common01");

            m_Base.m_RewardItemPics[invalidReward].transform.localScale = new Vector3(70, 70, m_Base.m_RewardItemPics[invalidReward].transform.localScale.z);
            m_Base.m_RewardItemNums[invalidReward].text = "X" + m_QuestData.uLink;
            m_Items[invalidReward] = null;
            invalidReward++;
        }

        // Index walks uItems from 0 independently of the slot. A missing item hides its slot but
        // still uses it up, so later items do not move forward.
        for (int Index = 0; invalidReward < 3; Index++, invalidReward++)
        {
            TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(m_QuestData.uItems[Index]);
            if (ItemData != null)
            {
                m_Base.m_RewardItems[invalidReward].SetActive(true);
                m_Base.m_RewardItemPics[invalidReward].LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
                // Item icons are moved to z -3.
                m_Base.m_RewardItemPics[invalidReward].transform.localPosition = new Vector3(
                    m_Base.m_RewardItemPics[invalidReward].transform.localPosition.x,
                    m_Base.m_RewardItemPics[invalidReward].transform.localPosition.y, -3);

                // Item rewards always show a count of 1.
                m_Base.m_RewardItemNums[invalidReward].text = "X" + 1;
                m_Items[invalidReward] = ItemData;
            }
            else
            {
                m_Base.m_RewardItems[invalidReward].SetActive(false);
                m_Items[invalidReward] = null;
            }
        }
    }
}
