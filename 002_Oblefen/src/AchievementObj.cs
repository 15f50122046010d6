/*
 * Builds one achievement row on the shared QuestObjBase prefab. Create loads and parents the
 * prefab, attaches this component, shows the achievement cost widget, wires the row button to the
 * given callback and then calls SetData. SetData fills the cost label and three reward slots, and
 * m_Items mirrors the slots with item data or null.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;


public class AchievementObj : MonoBehaviour
{
    public QuestObjBase m_Base;

    public ClickAchievement m_ClickAchievement = null;

    public TELRELIN.GameData._ACHIEVEMENT_ m_AchievementData = null;

    public _ITEMDATA_[] m_Items = new _ITEMDATA_[3];

    public static AchievementObj Create(Transform Parent,
        Vector3 Pos, 
        TELRELIN.GameData._ACHIEVEMENT_ AchievementData, 
        ClickAchievement ClickAchievement)
    {
        GameObject dropObj = GData.dataLoadManager.LoadObject("QuestObjBase", "ResGUI/QuestWnd/");
        AchievementObj classObj = dropObj.AddComponent<AchievementObj>();
        classObj.transform.parent = Parent;
        classObj.transform.localPosition = Pos;
        NGUITools.SetActive(classObj.gameObject, true);
        classObj.m_Base = classObj.GetComponent<QuestObjBase>();
        classObj.m_Base.m_Achievement.gameObject.SetActive(true);
        classObj.m_ClickAchievement = ClickAchievement;

        // onClick is assigned with =, so any handler already on the button is replaced and the row
        // reports only to this callback.
        UIEventListener.Get(classObj.m_Base.m_ClickQuestBtn).onClick = classObj.OnClickAchievement;

        classObj.SetData(AchievementData);

        classObj.m_Base.m_EndMark.SetActive(false);
        return classObj;
    }

    void SetData(_ACHIEVEMENT_  AchievementData)
    {
        m_AchievementData = AchievementData;

        // index is the next free slot of three. With nGetMoney = 500, money takes slot 0, and
        // items from uItems[0] and uItems[1] fill slots 1 and 2.
        int index = 0;

        m_Base.m_AchievementPoint.text = m_AchievementData.uCost.ToString();

        if (m_AchievementData.nGetMoney != 0)
        {
            m_Base.m_RewardItems[index].SetActive(true);
            m_Base.m_RewardItemPics[index].LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01");
            m_Base.m_RewardItemPics[index].transform.localScale = new Vector3(70.0f, 65.0f, m_Base.m_RewardItemPics[index].transform.localScale.z);
            m_Base.m_RewardItemNums[index].text = "X" + m_AchievementData.nGetMoney;
            m_Items[index] = null;
            index++;
        }

        int iItem = 0;  
        // Slot and item positions advance together. A slot whose item id finds no data is hidden
        // and left null in m_Items.
        while (index < 3)
        {
            _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_AchievementData.uItems[iItem]);
            if (item != null)
            {
                m_Base.m_RewardItems[index].SetActive(true);
                if(m_Base.m_RewardItems[index].transform.localPosition.x > 60)
                    m_Base.m_RewardItems[index].transform.localPosition = new Vector3(-75f, 0, 0);
                m_Base.m_RewardItemPics[index].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath);
                m_Base.m_RewardItemPics[index].transform.localPosition = new Vector3(m_Base.m_RewardItemPics[index].transform.localPosition.x, m_Base.m_RewardItemPics[index].transform.localPosition.y, -3);
                m_Base.m_RewardItemNums[index].text = "X1";
                m_Items[index] = item;
                // The title and object name take the last item found, so the item in the highest
                // filled slot names the row.
                m_Base.m_Title.text = item.pName;
                gameObject.name = item.id.ToString();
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


    void OnClickAchievement(GameObject Obj)
    {
        if (m_ClickAchievement != null)
            m_ClickAchievement(this);
    }

    public delegate void ClickAchievement(AchievementObj QuestObj);
}
