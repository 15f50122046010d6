/*
 * Shows one BKEventClient as a row on the QuestObjBase prefab, with the achievement widget hidden.
 * Create loads and parents the prefab and hands off to SetData. UpdateData also calls SetData,
 * with the stored callback, so a row can be refreshed in place. SetData sets the title, the end
 * mark and a state-prefixed object name from cState. It then fills three reward slots from up to
 * five candidate rewards in a fixed order.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
public class BKEventObj : MonoBehaviour
{
    public QuestObjBase m_Base;

    public ClickAchievement m_ClickAchievement = null;

    public BKEventClient m_BKEventData = null;

    public _ITEMDATA_[] m_Items = new _ITEMDATA_[3];

    public static BKEventObj Create(Transform Parent,
        Vector3 Pos,
        BKEventClient bkEvtData,
        ClickAchievement ClickAchievement)
    {
        GameObject dropObj = GData.dataLoadManager.LoadObject("QuestObjBase", "ResGUI/QuestWnd/");
        BKEventObj classObj = dropObj.AddComponent<BKEventObj>();
        classObj.transform.parent = Parent;
        classObj.transform.localPosition = Pos;
        NGUITools.SetActive(classObj.gameObject, true);

        classObj.SetData(bkEvtData, ClickAchievement);
        return classObj;
    }

    public void UpdateData(BKEventClient bkEvtData)
    {
        SetData(bkEvtData, m_ClickAchievement);
    }

    public void SetData(BKEventClient bkEvtData, ClickAchievement ClickAchievement)
    {
        // This runs on every SetData and UpdateData call, so the component lookup and click wiring
        // are redone each time. Assigning onClick with = keeps a single handler on the button.
        m_Base = GetComponent<QuestObjBase>();
        m_Base.m_Achievement.gameObject.SetActive(false);
        m_ClickAchievement = ClickAchievement;

        UIEventListener.Get(m_Base.m_ClickQuestBtn).onClick = OnClickAchievement;

        m_BKEventData = bkEvtData;
        m_Base.m_Title.text = m_BKEventData.pName;

        // A cState of 1 names the row by lExpiretime and hides the end mark. A cState of 2 names
        // it by uID and shows the mark. Any other value also shows the mark, under the 99_ prefix.
        if (m_BKEventData.cState == 1)
        {
            name = "00_" +m_BKEventData.lExpiretime;
            m_Base.m_EndMark.SetActive(false);
        }
        else if (m_BKEventData.cState == 2)
        {
            name = "01_" + m_BKEventData.uID;
            m_Base.m_EndMark.SetActive(true);
        }
        else
        {
            name = "99_" + m_BKEventData.uID;
            m_Base.m_EndMark.SetActive(true);
        }

        // index walks the candidates (0 free points, 1 hero, 2 item, 3 money, 4 link), while i
        // walks the three slots. A missing candidate bumps index and falls through to the next
        // candidate for the same slot. A shown candidate fills the slot and moves on to the next
        // slot. Example: with no free points and no hero, slot 0 gets the item, slot 1 gets money
        // and slot 2 gets the link if nLink > 0.
        int index = 0;
        for (int i = 0; i < 3; i++)
        {
            if (index == 0)
            {
                if (m_BKEventData.nFreePoints > 0)
                {
                    m_Base.m_RewardItems[i].SetActive(true);
                    m_Base.m_RewardItemPics[i].LoadAndSetIconExbyAtlas("PointIcon", "ui_common01");
                    m_Base.m_RewardItemPics[i].transform.localScale = new Vector3(75f, 80f, m_Base.m_RewardItemPics[i].transform.localScale.z);
                    m_Base.m_RewardItemNums[i].text = "X" + m_BKEventData.nFreePoints;
                    m_Items[i] = null;
                    index++;
                    continue;
                }
                index++;
            }
            if (index == 1)
            {
                _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData(m_BKEventData.uHeroXID);
                if (hero != null)
                {
                    m_Base.m_RewardItems[i].SetActive(true);
                    _HEROGROUPDATA_ gData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(hero.uPicid);
                    string tmpPath = GData.PlayerParams.GetGroupCharaPic(hero.id);
                    // ResizeHeroBall is passed as the callback with i as its argument, which it
                    // casts back to int to pick the slot to rescale.
                    m_Base.m_RewardItemPics[i].LoadAndSetIconExbyMercBall(tmpPath, gData.pBallPath, ResizeHeroBall, i);

                    m_Base.m_RewardItemNums[i].text = "X1";
                    // Hero slots store null in m_Items, like the currency slots; only the item
                    // candidate stores data.
                    m_Items[i] = null;
                    index++;
                    continue;
                }
                index++;
            }
            if (index == 2)
            {
                _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_BKEventData.uVitemID);
                if (item != null)
                {
                    m_Base.m_RewardItems[i].SetActive(true);
                    m_Base.m_RewardItemPics[i].LoadAndSetIconExbyItemIcon(item.pIcon, item.pPath);
                    m_Base.m_RewardItemPics[i].transform.localPosition = new Vector3(m_Base.m_RewardItemPics[i].transform.localPosition.x, m_Base.m_RewardItemPics[i].transform.localPosition.y, -3);
                    m_Base.m_RewardItemNums[i].text = "X1";
                    m_Items[i] = item;
                    index++;
                    continue;
                }
                index++;
            }
            if (index == 3)
            {
                if (m_BKEventData.nMoney > 0)
                {
                    m_Base.m_RewardItems[i].SetActive(true);
                    m_Base.m_RewardItemPics[i].LoadAndSetIconExbyAtlas("MoneyIcon", "ui_common01");
                    m_Base.m_RewardItemPics[i].transform.localScale = new Vector3(70.0f, 65.0f, m_Base.m_RewardItemPics[i].transform.localScale.z);
                    m_Base.m_RewardItemNums[i].text = "X" + m_BKEventData.nMoney;
                    m_Items[i] = null;
                    index++;
                    continue;
                }
                index++;
            }
            if (index == 4)
            {
                if (m_BKEventData.nLink > 0)
                {
                    m_Base.m_RewardItems[i].SetActive(true);
                    m_Base.m_RewardItemPics[i].LoadAndSetIconExbyAtlas("LinkIcon", "ui_common01");
                    m_Base.m_RewardItemPics[i].transform.localScale = new Vector3(70f, 70f, m_Base.m_RewardItemPics[i].transform.localScale.z);
                    m_Base.m_RewardItemNums[i].text = "X" + m_BKEventData.nLink;
                    m_Items[i] = null;
                    index++;
                    continue;
                }
                index++;
            }
            // Reached when the last remaining candidate fails for this slot, or when all five are
            // used up (index 5). The slot is then hidden and cleared.
            m_Base.m_RewardItems[i].SetActive(false);
            m_Items[i] = null;
        }
    }

    void ResizeHeroBall(object obj)
    {
        int index = (int)obj;
        // The slot number is checked against the picture array length before rescaling.
        if (index < m_Base.m_RewardItemPics.Length)
        {
            m_Base.m_RewardItemPics[index].transform.localScale = new Vector3(80f, 80f, 1f);
        }
    }

    void OnClickAchievement(GameObject Obj)
    {
        if (m_ClickAchievement != null)
            m_ClickAchievement(this);
    }

    public delegate void ClickAchievement(BKEventObj bkEventObj);
}
