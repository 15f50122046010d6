/*
 * Represents one event book set card in the selection list. SetData counts how many of the set's
 * hero pictures or equipment the player has logged and shows that count. It marks the card
 * claimable when every item is logged, or claimed when the player already holds a record for the
 * set. Clicks on the card background go to m_ClickObj, and clicks on the tip button pass the
 * reward item's data to m_ShowItemTip. CreateEmpty builds a grayed placeholder card with no
 * callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EventBookObj : MonoBehaviour {

    public TELRELIN.GameData._EVENTBOOKDATA_ m_EventBookData;

    public UILabel m_Title;
    public UILabel m_AccomplishNum;
    public UISprite m_ItemPic;
    public UISprite m_AccomplishMark;
    public UISprite m_Bg;
    public GameObject m_100PrecentShow;
    public GameObject m_GetNoShow;
    public GameObject m_ShowItemTipBtn;

    /// <summary>
    /// Set by SetData once the player holds a record for this set's id.
    /// </summary>
    public bool bGetReward = false;
    /// <summary>
    /// Set by SetData when every ID in the set is logged and the reward has not been claimed.
    /// </summary>
    public bool bCanGet = false;

    public AdvantureObj.ShowItem m_ShowItemTip;

    public delegate void ClickObj(EventBookObj EventBookObj);
    public ClickObj m_ClickObj;

    public enum ACCOMPLISH_TYPE
    {
        NULL,
        HasGet,
    }

    void ShowItemTip(GameObject Obj)
    {
        if (m_ShowItemTip != null)
            m_ShowItemTip(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(m_EventBookData.uItem));
    }

    public static EventBookObj Create(Transform Parent, Vector3 Pos, TELRELIN.GameData._EVENTBOOKDATA_ EventBookData, 
        ClickObj ClickObj, AdvantureObj.ShowItem ShowItemTip)
    {
        EventBookObj EventBookObj = GData.dataLoadManager.LoadObject("EventBookObj", "ResGUI/EventBookWnd/").GetComponent<EventBookObj>();
        EventBookObj.transform.parent = Parent;
        EventBookObj.transform.localPosition = Pos;
        NGUITools.SetActive(EventBookObj.gameObject, true);
        
        EventBookObj.m_ClickObj = ClickObj;
        EventBookObj.m_ShowItemTip = ShowItemTip;
        UIEventListener.Get(EventBookObj.m_ShowItemTipBtn.gameObject).onClick = EventBookObj.ShowItemTip;
        UIEventListener.Get(EventBookObj.m_Bg.gameObject).onClick = EventBookObj.OnClickObj;
        EventBookObj.SetData(EventBookData);
        return EventBookObj;
    }

    void OnClickObj(GameObject Obj)
    {
        if (m_ClickObj != null)
            m_ClickObj(this);
    }

    public static EventBookObj CreateEmpty(Transform Parent, Vector3 Pos)
    {
        // Placeholder cards load a separate prefab, are named "Empty", get no click handlers, and
        // have every child sprite grayed.
        EventBookObj EventBookObj = GData.dataLoadManager.LoadObject("EventBookObjEmpty", "ResGUI/EventBookWnd/").GetComponent<EventBookObj>();
        EventBookObj.transform.parent = Parent;
        EventBookObj.transform.localPosition = Pos;
        EventBookObj.gameObject.name = "Empty";
        NGUITools.SetActive(EventBookObj.gameObject, true);
        var TempSprite = EventBookObj.GetComponentsInChildren<UISprite>();
        foreach (UISprite Sprite in TempSprite)
        {
            Sprite.ChangeGray();
        }
        return EventBookObj;
    }

    public void SetData(TELRELIN.GameData._EVENTBOOKDATA_ EventBookData)
    {
        // The marks are hidden first because the window calls SetData again after a reward is
        // claimed.
        m_100PrecentShow.SetActive(false);
        m_AccomplishMark.gameObject.SetActive(false);
        m_EventBookData = EventBookData;
        m_Title.text = m_EventBookData.pTitle;
        TELRELIN.GameData._ITEMDATA_ ItemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(EventBookData.uItem);
        if (ItemData != null)
        {
            m_ItemPic.LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
        }

        // Duplicate IDs in uIDs count separately toward both totals.
        int nHeadNum = EventBookData.uIDs.Count;
        int nBodyNum = 0;
        if (GData.PlayerParams.m_EventBookDatas.ContainsKey(m_EventBookData.id))
        {
            bGetReward = true;
            nBodyNum = nHeadNum;
            m_AccomplishMark.gameObject.SetActive(true);
            m_GetNoShow.SetActive(false);
            // The "has got" sprite comes from a country-specific atlas, and the TW atlas is the
            // default.
            if (GData.CheckCountry_JP())
            {
                    m_AccomplishMark.LoadAndSetIconExbyAtlas("Hasget_JP", "uiWordForJP");
            }
            else if (GData.CheckCountry_TI())
            {
                m_AccomplishMark.LoadAndSetIconExbyAtlas("Hasget_TI", "uiWordForTI");
            }
            else
            {
                m_AccomplishMark.LoadAndSetIconExbyAtlas("Hasget", "uiWordForTW");
            }
        }
        else
        {
            // Other set types leave HaveIDs empty, so the card reads 0/n.
            List<uint> HaveIDs = new List<uint>();
            if (EventBookData.cSetType == TELRELIN.GameData._EVENTBOOKDATA_.SET_TYPE.HERO)
            {
                HaveIDs = GData.PlayerParams.m_LogHeroPicID;
            }
            else if(EventBookData.cSetType == TELRELIN.GameData._EVENTBOOKDATA_.SET_TYPE.EQUIP)
            {
                HaveIDs = GData.PlayerParams.m_LogEquips.Keys.ToList();
            }
            
            foreach (uint uID in EventBookData.uIDs)
            {
                if (HaveIDs.Contains(uID))
                {
                    nBodyNum++;
                }
            }

            // For example, 5 IDs with 3 logged shows 3/5 and the card stays unclaimable; with all
            // 5 logged it turns claimable. An empty uIDs list gives 0/0, which counts as complete.
            if (nBodyNum == nHeadNum)
            {
                bCanGet = true;
                m_100PrecentShow.SetActive(true);
            }
        }
        m_AccomplishNum.text = nBodyNum + "/" + nHeadNum;
    }
}
