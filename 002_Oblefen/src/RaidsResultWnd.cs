/*
 * Shows the outcome of a raid. SetData fills the map line and the reward lines from an M2C_Raids
 * message, builds item and hero icons, and stores the player's level from before the raid.
 * PlayAnim slides the panel in or out while two backdrop sprites fade. Pressing confirm plays the
 * outgoing animation, which starts a coroutine that destroys the window after 0.2 s. After
 * destroying the window, CloseWnd compares the current level with the stored one and opens the
 * level-up tip if the level rose. SetData stacks the item and hero sections downward by lowering a
 * running Y offset that starts at the reward title.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class RaidsResultWnd : GeneralWnd<RaidsResultWnd>
{
    public GameObject   m_ConfirmBtn;

    public UILabel      m_MapContent;

    public UILabel      m_RewardTitle;
    public UILabel      m_RewardContent;
    
    public GameObject   m_ShowItems;
    public GameObject   m_ShowHeros;

    public UIGrid       m_ItemObjs;
    public UIGrid       m_HeroObjs;

    public GameObject   m_Front;
    TweenPosition       m_FrontTP;
    public UISprite     m_BackBlack;
    TweenAlpha          m_BackBlackTA;
    public UISprite     m_BackBlack2;
    TweenAlpha          m_BackBlackTA2;

    /// <summary>
    /// Player level before the raid, as set by SetData. If SetData never runs it stays 1, and then
    /// CloseWnd shows the tip for any level above 1.
    /// </summary>
    int                 m_nOldLv = 1;

    void Start()
    {
        UIEventListener.Get(m_ConfirmBtn).onClick += OnClickConfirmBtn;
    }

    void OnClickConfirmBtn(GameObject go)
    {
        PlayAnim(false);
    }

    public void PlayAnim(bool bForward)
    {
        // Each tween component is added the first time and reused after that, so repeated calls do
        // not pile extra tweens onto the same objects.
        if (m_FrontTP == null)
        {
            m_FrontTP = m_Front.AddComponent<TweenPosition>();
        }
        if (m_BackBlackTA == null)
        {
            m_BackBlackTA = m_BackBlack.gameObject.AddComponent<TweenAlpha>();
        }
        if (m_BackBlackTA2 == null)
        {
            m_BackBlackTA2 = m_BackBlack2.gameObject.AddComponent<TweenAlpha>();
        }

        if (bForward)
        {
            // Forward: the panel slides in from 720 units to the left over 0.3 s. Over 0.2 s the
            // first backdrop fades from 0 to 0.5 and the second from 0.5 to 1.
            m_FrontTP.from = new Vector3(-720, 0, 0);
            m_FrontTP.to = new Vector3(0, 0, 0);
            m_FrontTP.duration = 0.3f;
            // Clears the receiver so that finishing the slide-in sends no callback.
            m_FrontTP.eventReceiver = null;

            m_BackBlackTA.from = 0f;
            m_BackBlackTA.to = 0.5f;
            m_BackBlackTA.duration = 0.2f;

            m_BackBlackTA2.from = 0.5f;
            m_BackBlackTA2.to = 1f;
            m_BackBlackTA2.duration = 0.2f;
        }
        else
        {
            // Backward reverses the fades and slides the panel out to the right. The coroutine
            // destroys the window after 0.2 s, while this 0.3 s slide is still running.
            m_FrontTP.from = new Vector3(0, 0, 0);
            m_FrontTP.to = new Vector3(720, 0, 0);
            m_FrontTP.duration = 0.3f;

            m_BackBlackTA.from = 0.5f;
            m_BackBlackTA.to = 0f;
            m_BackBlackTA.duration = 0.2f;

            m_BackBlackTA2.from = 1f;
            m_BackBlackTA2.to = 0.5f;
            m_BackBlackTA2.duration = 0.2f;

            // The coroutine is started by its name, so this string has to match the method name
            // exactly.
            StartCoroutine("WaitForCloseWnd");
        }

        // Rewinds all three tweens so each run begins at its new from value, not where the last
        // run stopped.
        m_FrontTP.Reset();
        m_BackBlackTA.Reset();
        m_BackBlackTA2.Reset();

        m_FrontTP.Play(true);
        m_BackBlackTA.Play(true);
        m_BackBlackTA2.Play(true);
    }

    IEnumerator WaitForCloseWnd()
    {
        yield return new WaitForSeconds(0.2f);

        CloseWnd();
    }

    void CloseWnd()
    {
        DestroyWnd();

        if (GData.PlayerParams.m_SelfData.nLevel > m_nOldLv)
        {
            LvUpTip.n_OldLevel = m_nOldLv;
            LvUpTip.Create(MainScreen.self.CheckLvUpNewHand);
        }
    }

    public void SetData(M2C_Raids protocol)
    {
        // The account total already includes this raid's experience, so subtracting the gain gives
        // the total from before the raid. For example, 1500 total with 300 gained gives 1200, and
        // the experience table turns that into the old level.
        long nOldTotalExp = protocol.accResData.lExp - protocol.nAddPlayerExp;
        m_nOldLv = _EXPDATA_.g_PlayerExp.FindLevel(nOldTotalExp);

        _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(protocol.uMapID);
        // If the map ID is unknown, the line still appears, with an empty map name.
        if (mapData != null)
        {
            m_MapContent.text = string.Format(_STRINGDATA_.GetString(5035), mapData.pName, protocol.raidsCount);
        }
        else
        {
            m_MapContent.text = string.Format(_STRINGDATA_.GetString(5035), string.Empty, protocol.raidsCount);
        }

        // Titles and values go into two parallel multi-line labels, one line per non-zero reward.
        // nRewardCount counts those lines for the layout below.
        m_RewardTitle.text = string.Empty;
        m_RewardContent.text = string.Empty;
        int nRewardCount = 0;
        if (protocol.nAddPlayerExp > 0)
        {
            m_RewardTitle.text += _STRINGDATA_.GetString(5005) + "\n";
            m_RewardContent.text += protocol.nAddPlayerExp + "\n";
            ++nRewardCount;
        }
        if (protocol.nAddMeltingPotExp > 0)
        {
            m_RewardTitle.text += _STRINGDATA_.GetString(5006) + "\n";
            m_RewardContent.text += protocol.nAddMeltingPotExp + "\n";
            ++nRewardCount;
        }
        if (protocol.nAddMoney > 0)
        {
            m_RewardTitle.text += _STRINGDATA_.GetString(101) + "\n";
            m_RewardContent.text += protocol.nAddMoney + "\n";
            ++nRewardCount;
        }
        float fChildPos_Y = m_RewardTitle.transform.localPosition.y;
        // The next section starts below the reward lines: 24 units per line plus 92. With three
        // rewards it sits 164 units under the title.
        fChildPos_Y -= (nRewardCount * 24 + 92);

        if (protocol.addRewardItemIDs.Length > 0)
        {
            m_ShowItems.SetActive(true);
            m_ShowItems.transform.localPosition = new Vector3(m_ShowItems.transform.localPosition.x, fChildPos_Y, m_ShowItems.transform.localPosition.z);
            for (int i = 0; i < protocol.addRewardItemIDs.Length; ++i)
            {
                // Item counts are read at the same index, so addRewardItemNums must be at least as
                // long as addRewardItemIDs.
                GiftObj obj = GiftObj.Create(m_ItemObjs.transform, Vector3.zero, true, protocol.addRewardItemIDs[i], protocol.addRewardItemNums[i]);
                obj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }
            m_ItemObjs.Reposition();

            // Items are laid out five per row: (n-1)/5+1 rows of 90 units each, plus 36. Seven
            // items make 2 rows, which moves the hero section down 216.
            fChildPos_Y -= (TELRELIN.Utility.ToInt((protocol.addRewardItemIDs.Length - 1) / 5 + 1) * 90 + 36);
        }
        else 
        {
            m_ShowItems.SetActive(false);
        }

        if (protocol.addHeros.Length > 0)
        {
            m_ShowHeros.SetActive(true);
            m_ShowHeros.transform.localPosition = new Vector3(m_ShowHeros.transform.localPosition.x, fChildPos_Y, m_ShowHeros.transform.localPosition.z);
            for (int i = 0; i < protocol.addHeros.Length; ++i)
            {
                GiftObj.Create(m_HeroObjs.transform, Vector3.zero, false, protocol.addHeros[i].uXID, 0);
            }
            m_HeroObjs.Reposition();
        }
        else
        {
            m_ShowHeros.SetActive(false);
        }

        // These windows are updated only if they are open, so their item counts reflect the raid
        // rewards.
        if (GeneralWnd<HeroRankUpWnd>.m_Self != null)
        {
            GeneralWnd<HeroRankUpWnd>.m_Self.UpdateItemNum();
        }
        if (GeneralWnd<PrincessQuestWnd>.m_Self != null)
        {
            GeneralWnd<PrincessQuestWnd>.m_Self.UpdateItemNum();
        }
    }
}
