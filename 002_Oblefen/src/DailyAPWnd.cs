/*
 * Shows ten daily AP reward quests as buttons and lets the player claim those at step 1. ObjShow
 * sets the take labels once through Init and then redraws every button from player quest data in
 * UpdateData. A click checks the button's m_bTake and m_bGet flags: it either shows an alert or
 * tries to claim, and a claim is refused while current AP is at or above the limit. A successful
 * claim posts a finish request and greys out the button at once.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
public class DailyAPObj : MonoBehaviour
{
    public UISprite m_BtnB;
 
    public UISprite m_BtnLight;

    public UISprite m_Btn;

    public UILabel m_TakeLable;

    public UILabel m_ApLable;

    public bool m_bTake;

    void Awake()
    {
        // Starts with the alternate and highlight sprites hidden.
        m_BtnB.gameObject.SetActive(false);
        m_BtnLight.gameObject.SetActive(false);
    }
    
}

public class DailyAPWnd : GeneralWnd<DailyAPWnd>
{
    /// <summary>
    /// Quests are ids 100001 through 100010; button i maps to DAILY_AP_QUEST_START + i, and m_Items
    /// needs at least ten entries.
    /// </summary>
    const int DAILY_AP_QUEST_NUM = 10;
    const uint DAILY_AP_QUEST_START = 100001;

    bool m_bInit = false;
    bool m_bShow;

    public TakeBtnObj[] m_Items;

    // Use this for initialization
    void Start()
    {
        foreach (var item in m_Items)
        {
            UIEventListener.Get(item.gameObject).onClick += ClickItem;
        }
    }
    void Init()
    {
        if (m_bInit == false)
        {
            m_bInit = true;
            for (int i = 0; i < DAILY_AP_QUEST_NUM; ++i)
            {
                m_Items[i].m_TakeLable.text = _STRINGDATA_.GetString(7903);
            }
        }
    }
    public void UpdateData()
    {
        _QUESTDATA_ questData;
        DB_QUEST_DATA quest;
        // Quests missing from the table or from player data leave their button unchanged. Step 0
        // greys it out, step 1 makes it claimable, and step 2 marks it as claimed and greys it
        // out.
        for (int i = 0; i < DAILY_AP_QUEST_NUM; ++i)
        {
            questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(DAILY_AP_QUEST_START + (uint)i);
            if (questData != null && GData.PlayerParams.m_QuestData.TryGetValue(questData.id, out quest))
            {
                if (quest.cStep == 0)
                {
                    BtnShowBlack(i);
                }
                else if (quest.cStep == 1)
                {
                    m_Items[i].m_Lable.text = questData.pName.ToString();
                    m_Items[i].m_TakeLable.text = _STRINGDATA_.GetString(7903);
                    m_Items[i].m_Lable.gameObject.SetActive(true);
                    m_Items[i].m_Btn.gameObject.SetActive(true);
                    m_Items[i].m_BtnB.gameObject.SetActive(false);
                    m_Items[i].m_bGet = false;
                    m_Items[i].m_bTake = false;
                }
                else if (quest.cStep == 2)
                {
                    m_Items[i].m_TakeLable.text = _STRINGDATA_.GetString(7902);
                    m_Items[i].m_bGet = true;
                    BtnShowBlack(i);
                }
            }
            
        }
    }
    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (m_bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            Init();
            UpdateData();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }
    void ClickItem(GameObject obj)
    {
        TakeBtnObj item = obj.GetComponent<TakeBtnObj>();
        ClickItem(System.Array.IndexOf(m_Items, item));
    }
    void ClickItem(int i)
    {
        // m_bTake marks a greyed button and m_bGet a claimed one; only a button with m_bTake false
        // goes on to GetAP.
        if (m_Items[i].m_bTake == true && m_Items[i].m_bGet == false)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(7907));
        }
        else if (m_Items[i].m_bTake == true && m_Items[i].m_bGet == true)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(7902));
        }
        else
        {
            GetAP(i);
        }
    }
    void BtnShowBlack(int i)
    {
        m_Items[i].m_Lable.gameObject.SetActive(false);
        m_Items[i].m_Btn.gameObject.SetActive(false);
        m_Items[i].m_BtnB.gameObject.SetActive(true);
        m_Items[i].m_bTake = true;

    }
    void GetAP(int i)
    {
        uint id = DAILY_AP_QUEST_START + (uint)i;
        DB_QUEST_DATA quest;
        long serverTime = GData.PlayerParams.GetServerTimeTicks();
        int apMax = GData.PlayerParams.GetApLimit();
        // Current AP is worked out from server time; at or above the limit an alert is shown and
        // nothing is sent.
        if (GData.PlayerParams.GetAP(serverTime, apMax) >= apMax)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(1222));
            return;
        }
        if (GData.PlayerParams.m_QuestData.TryGetValue(id, out quest) && quest.cStep == 1)
        {
            NetworkTask.PostPacket(new C2M_FinishQuest() { uQuestIDs = new uint[] { DAILY_AP_QUEST_START + (uint)i } });
            // The button switches to the claimed state right after the request is posted, without
            // waiting for a reply.
            m_Items[i].m_TakeLable.text = _STRINGDATA_.GetString(7902);
            m_Items[i].m_bGet = true;
            BtnShowBlack(i);
        }
    }
}
