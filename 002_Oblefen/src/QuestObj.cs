/*
 * Shows one player quest as a row on the QuestObjBase prefab, with the achievement widget hidden.
 * Create loads and parents the prefab and wires the click button to the given callback. It then
 * calls SetData before ChangeName, because ChangeName reads the DB record that SetData stores.
 * SetData looks up the quest definition and fills three reward slots, currency-style rewards first
 * and items from uItems after them. ChangeName sets the end mark and a step-prefixed object name.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;


public class QuestObj : MonoBehaviour
{
    public QuestObjBase m_Base;

    public DB_QUEST_DATA m_QuestDBData = null;

    public _QUESTDATA_ m_QuestData = null;

    public ClickQuest m_ClickQuest = null;

    public _ITEMDATA_[] m_Items = new _ITEMDATA_[3];

    void OnClickQuest(GameObject Obj)
    {
        if (m_ClickQuest != null)
            m_ClickQuest(this);
    }

    public static QuestObj Create(Transform Parent,
        Vector3 Pos,
        DB_QUEST_DATA QuestDBData,
        ClickQuest ClickQuest)
    {
        GameObject dropObj = GData.dataLoadManager.LoadObject("QuestObjBase", "ResGUI/QuestWnd/");
        QuestObj classObj = dropObj.AddComponent<QuestObj>();
        classObj.transform.parent = Parent;
        classObj.transform.localPosition = Pos;
        NGUITools.SetActive(classObj.gameObject, true);
        classObj.m_Base = classObj.GetComponent<QuestObjBase>();
        classObj.m_Base.m_Achievement.gameObject.SetActive(false);
        classObj.m_ClickQuest = ClickQuest;

        // Assigning with = replaces any earlier handler on the button.
        UIEventListener.Get(classObj.m_Base.m_ClickQuestBtn).onClick = classObj.OnClickQuest;

        classObj.SetData(QuestDBData);
        classObj.ChangeName();
        return classObj;
    }

    public void ChangeName()
    {
        // Step 1 shows the end mark and takes the 00 prefix, step 0 takes 01 and step 2 takes 02.
        // For example, quest 100 at step 1 becomes 00-CanComplete100. Any other step leaves the
        // mark and name unchanged.
        switch (m_QuestDBData.cStep)
        {
            case 0:
                m_Base.m_EndMark.SetActive(false);
                this.gameObject.name = "01-ACCEPT" + m_QuestDBData.uQuestID;
                break;
            case 1:
                m_Base.m_EndMark.SetActive(true);
                this.gameObject.name = "00-CanComplete" + m_QuestDBData.uQuestID;
                break;
            case 2:
                m_Base.m_EndMark.SetActive(false);
                this.gameObject.name = "02-Finish" + m_QuestDBData.uQuestID;
                break;
        }
    }

    public void SetData(DB_QUEST_DATA QuestDBData)
    {
        m_QuestDBData = QuestDBData;
        // The definition is found from the record's uQuestID, and its name and rewards fill the
        // row.
        m_QuestData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(m_QuestDBData.uQuestID);

        // index is the next free slot. Exp, point, achievement, money and link each take a slot,
        // in that order, when non-zero. For example, uExp 50 and uMoney 10 fill slots 0 and 1,
        // leaving slot 2 for uItems[0].
        int index = 0;

        m_Base.m_Title.text = m_QuestData.pName;

        if (m_QuestData.uExp != 0)
        {
            m_Base.m_RewardItems[index].SetActive(true);
            m_Base.m_RewardItemPics[index].LoadAndSetIconExbyAtlas("ExpIcon2", "ui_common01");
            m_Base.m_RewardItemNums[index].text = "X" + m_QuestData.uExp;
            m_Items[index] = null;
            index++;
        }
        if (m_QuestData.uPoint != 0)
        {
            m_Base.m_RewardItems[index].SetActive(true);
            m_Base.m_RewardItemPics[index].LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");
            // Point, achievement, money and link pictures get fixed per-sprite scales, while the
            // exp picture keeps its current scale.
            m_Base.m_RewardItemPics[index].transform.localScale = new Vector3(75f, 80f, m_Base.m_RewardItemPics[index].transform.localScale.z);
            m_Base.m_RewardItemNums[index].text = "X" + m_QuestData.uPoint;
            m_Items[index] = null;
            index++;
        }
        if (m_QuestData.uAchievement != 0)
        {
            m_Base.m_RewardItems[index].SetActive(true);
            m_Base.m_RewardItemPics[index].LoadAndSetIconExbyAtlas("AchievementIcon", "ui_common01");
            m_Base.m_RewardItemPics[index].transform.localScale = new Vector3(80f, 80f, m_Base.m_RewardItemPics[index].transform.localScale.z);
            m_Base.m_RewardItemNums[index].text = "X" + m_QuestData.uAchievement;
            m_Items[index] = null;
            index++;
        }

        if (m_QuestData.uMoney != 0)
        {
            m_Base.m_RewardItems[index].SetActive(true);
            m_Base.m_RewardItemPics[index].LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01");
            m_Base.m_RewardItemPics[index].transform.localScale = new Vector3(70.0f, 65.0f, m_Base.m_RewardItemPics[index].transform.localScale.z);
            m_Base.m_RewardItemNums[index].text = "X" + m_QuestData.uMoney;
            m_Items[index] = null;
            index++;
        }
        if (m_QuestData.uLink != 0)
        {
            m_Base.m_RewardItems[index].SetActive(true);
            m_Base.m_RewardItemPics[index].LoadAndSetIconExbyAtlas("LinkIcon", "ui_common01");
            m_Base.m_RewardItemPics[index].transform.localScale = new Vector3(70f, 70f, m_Base.m_RewardItemPics[index].transform.localScale.z);
            m_Base.m_RewardItemNums[index].text = "X" + m_QuestData.uLink;
            m_Items[index] = null;
            index++;
        }


        int iItem = 0;
        // The remaining slots take items from uItems starting at position 0. An id with no item
        // data hides its slot and clears m_Items there.
        while (index < 3)
        {
            _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_QuestData.uItems[iItem]);
            if (item != null)
            {
                m_Base.m_RewardItems[index].SetActive(true);
                m_Base.m_RewardItemPics[index].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath);
                // Item pictures move to z -3 and keep their x and y.
                m_Base.m_RewardItemPics[index].transform.localPosition = new Vector3(m_Base.m_RewardItemPics[index].transform.localPosition.x, m_Base.m_RewardItemPics[index].transform.localPosition.y, -3);
                m_Base.m_RewardItemNums[index].text = "X1";
                m_Items[index] = item;
            }
            else
            {
                m_Base.m_RewardItems[index].SetActive(false);
                m_Items[index] = null;
            }

            index++;
            iItem++;
        }
    }


    public delegate void ClickQuest(QuestObj QuestObj);
}
