/*
 * Shows the post-battle report window. A static factory loads the prefab, places it, sets the mode
 * fields (boss fight, hit wall, casino, reward, rank or a server result packet) and calls an
 * Execute overload. That overload fills the widgets through Init and starts a win or lose
 * coroutine, which reveals the widgets with NGUI tweens and moves m_PhaseValue forward when it
 * finishes. Clicks and the four navigation buttons all go through ExecutePhase, a small state
 * machine that can cut the running animation short, run a share check, offer a friend request, and
 * finally call the battle window's AfterBattleFinish and open the chosen screen. m_Rank drives
 * most branches: negative means a detailed result read from m_ptl, and zero or positive means a
 * summary.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The Create methods below are the shown way to build one. They assign the mode fields before
/// Execute calls Init, because Init reads those fields.
/// </summary>
public class BattleReportWnd : GeneralWnd<BattleReportWnd>
{
  /// <summary>
  /// Fills m_Sin90Frame with 50 keys of sin(π/2·t) for t = i/50, an ease-out shape used later for
  /// the treasure-box slide. For example, i = 25 gives t = 0.5 and a value of about 0.707, and the
  /// last key is t = 0.98 with a value of about 0.9995.
  /// </summary>
  private void Awake()
  {
    for (int i = 0; i < this.m_Sin90Frame.Length; i++)
    {
      float time = (float)i / (float)this.m_Sin90Frame.Length;
      this.m_Sin90Frame[i] = new Keyframe(time, Mathf.Sin(1.57079637f * time));
    }
  }

  /// <summary>
  /// Unity calls Start once the object is enabled and before its first update, which is after the
  /// factory method has already run Execute. So the hiding of m_PvPRankUp here lands after Init,
  /// and the win coroutine or BreakBaseAnim shows it again later.
  /// </summary>
  private void Start()
  {
    // LoseBtn must hold at least four entries. Index 0 opens the quest list, 1 the workshop, 2
    // heroes and 3 the melting pot, so the prefab's array order decides which button goes where.
    UIEventListener.Get(this.LoseBtn[0]).onClick += new UIEventListener.VoidDelegate(this.CallingQuestWnd);
    UIEventListener.Get(this.LoseBtn[1]).onClick += new UIEventListener.VoidDelegate(this.CallingWorkShopWnd);
    UIEventListener.Get(this.LoseBtn[2]).onClick += new UIEventListener.VoidDelegate(this.CallingHeroWnd);
    UIEventListener.Get(this.LoseBtn[3]).onClick += new UIEventListener.VoidDelegate(this.CallingMeltingPotWnd);
    UIEventListener.Get(this.m_HelpBtn).onClick += new UIEventListener.VoidDelegate(this.OnHelpBtn);
    UIEventListener.Get(this.m_FriendHelpBtn).onClick += new UIEventListener.VoidDelegate(this.OnFriendHelpBtn);
    this.m_PvPRankUp.gameObject.SetActive(false);
  }

  /// <summary>
  /// Summary result with a reward count. ExecuteByPointCollection sets m_Rank to 0, so no reward
  /// boxes or per-battle gains are shown, and a non-zero iReward puts string 9028 with that value
  /// on the rank line.
  /// </summary>
  public static BattleReportWnd CreateByPointCollection(Transform parentTrans, Vector3 localPos, bool bWinOrLose, int iReward)
  {
    BattleReportWnd battleReportWnd = GData.dataLoadManager.LoadObject("BattleReportWnd", "ResGUI/BattleWnd/").GetComponent<BattleReportWnd>();
    battleReportWnd.transform.parent = parentTrans;
    battleReportWnd.transform.localPosition = localPos;
    NGUITools.SetActive(battleReportWnd.gameObject, true);
    battleReportWnd.ExecuteByPointCollection(bWinOrLose, iReward);
    return battleReportWnd;
  }

  /// <summary>
  /// Boss HP, damage, boss data and isBossFight are assigned before ExecuteByPointCollection,
  /// because Init reads isBossFight and m_DBBossData.iAID to place the title. BossObj starts
  /// hidden, and ShowBossobj reveals it at the end of either animation.
  /// </summary>
  public static BattleReportWnd CreateByBossFight(Transform parentTrans, Vector3 localPos, bool bWinOrLose, int iReward, int bosshp, int injure, DB_BOSSFIGHT_DATA bossdata)
  {
    BattleReportWnd battleReportWnd = GData.dataLoadManager.LoadObject("BattleReportWnd", "ResGUI/BattleWnd/").GetComponent<BattleReportWnd>();
    battleReportWnd.transform.parent = parentTrans;
    battleReportWnd.transform.localPosition = localPos;
    battleReportWnd.BossHP = bosshp;
    battleReportWnd.BossInjure = injure;
    NGUITools.SetActive(battleReportWnd.gameObject, true);
    battleReportWnd.BossObj.SetActive(false);
    battleReportWnd.m_DBBossData = bossdata;
    battleReportWnd.isBossFight = true;
    battleReportWnd.ExecuteByPointCollection(bWinOrLose, iReward);
    return battleReportWnd;
  }

  /// <summary>
  /// Marks the window as a hit-wall result, writes the damage into its label up front and hides
  /// BossObj. With m_IsHitWall set, the win animation shows m_HitWallObj in place of the title,
  /// stats and reward boxes.
  /// </summary>
  public static BattleReportWnd CreateByHitWall(Transform parentTrans, Vector3 localPos, bool bWinOrLose, int iReward, long injure)
  {
    BattleReportWnd battleReportWnd = GData.dataLoadManager.LoadObject("BattleReportWnd", "ResGUI/BattleWnd/").GetComponent<BattleReportWnd>();
    battleReportWnd.transform.parent = parentTrans;
    battleReportWnd.transform.localPosition = localPos;
    battleReportWnd.HitInjure = injure;
    NGUITools.SetActive(battleReportWnd.gameObject, true);
    battleReportWnd.BossObj.SetActive(false);
    battleReportWnd.m_IsHitWall = true;
    battleReportWnd.m_HitWallInjureLabel.text = injure.ToString();
    battleReportWnd.ExecuteByPointCollection(bWinOrLose, iReward);
    return battleReportWnd;
  }

  /// <summary>
  /// Result without a server packet. iRank above zero shows the rank-up line and zero shows a plain
  /// summary. A negative value asks for the detailed view, which reads m_ptl without a null check
  /// and therefore needs it set.
  /// </summary>
  public static BattleReportWnd Create(Transform parentTrans, Vector3 localPos, bool bWinOrLose, int iRank, bool bIsPvE = false, bool bIsCasino = false)
  {
    BattleReportWnd battleReportWnd = GData.dataLoadManager.LoadObject("BattleReportWnd", "ResGUI/BattleWnd/").GetComponent<BattleReportWnd>();
    battleReportWnd.transform.parent = parentTrans;
    battleReportWnd.transform.localPosition = localPos;
    NGUITools.SetActive(battleReportWnd.gameObject, true);
    battleReportWnd.Execute(bWinOrLose, iRank, bIsPvE, bIsCasino);
    return battleReportWnd;
  }

  /// <summary>
  /// Detailed result from the battle verification packet. Execute leaves m_Rank as it is, so the
  /// detailed view depends on m_Rank being negative, which its field initializer makes -1.
  /// </summary>
  public static BattleReportWnd Create(Transform parentTrans, Vector3 localPos, M2C_VerifyBattle ptl)
  {
    BattleReportWnd battleReportWnd = GData.dataLoadManager.LoadObject("BattleReportWnd", "ResGUI/BattleWnd/").GetComponent<BattleReportWnd>();
    battleReportWnd.transform.parent = parentTrans;
    battleReportWnd.transform.localPosition = localPos;
    NGUITools.SetActive(battleReportWnd.gameObject, true);
    battleReportWnd.Execute(ptl);
    return battleReportWnd;
  }

  /// <summary>
  /// Result for the addendum boss packet. Execute clears m_Rank and m_Reward, and the win animation
  /// shows the first GetReward item in m_AddendBossObj.
  /// </summary>
  public static BattleReportWnd Create(Transform parentTrans, Vector3 localPos, M2C_AddendumBossVerifyBattle ptl)
  {
    BattleReportWnd battleReportWnd = GData.dataLoadManager.LoadObject("BattleReportWnd", "ResGUI/BattleWnd/").GetComponent<BattleReportWnd>();
    battleReportWnd.transform.parent = parentTrans;
    battleReportWnd.transform.localPosition = localPos;
    NGUITools.SetActive(battleReportWnd.gameObject, true);
    battleReportWnd.Execute(ptl);
    return battleReportWnd;
  }

  /// <summary>
  /// Rank 0 selects the summary layout. m_Reward is kept so Init can put it on the rank-up label.
  /// </summary>
  public void ExecuteByPointCollection(bool bWinOrLose, int iReward)
  {
    this.m_WinOrLose = bWinOrLose;
    this.m_Rank = 0;
    this.m_Reward = iReward;
    this.Init();
    base.StartCoroutine(this.m_WinOrLose ? "PlayWinAnim" : "PlayLoseAnim");
  }

  /// <summary>
  /// With bIsCasino the win animation plays even for a loss. Init has already chosen the win or
  /// lose title sprites from bWinOrLose, so only the sequence, sound and particles follow the win
  /// path.
  /// </summary>
  public void Execute(bool bWinOrLose, int iRank, bool bIsPvE, bool bIsCasino)
  {
    this.m_WinOrLose = bWinOrLose;
    this.m_Rank = iRank;
    this.m_IsCasino = bIsCasino;
    this.Init();
    if (!bIsCasino)
    {
      base.StartCoroutine(this.m_WinOrLose ? "PlayWinAnim" : "PlayLoseAnim");
    }
    else
    {
      base.StartCoroutine("PlayWinAnim");
    }
  }

  /// <summary>
  /// A null packet returns before Init and before any animation, so the window stays created with
  /// its widgets in the prefab state. The packet's FriendData is what the ADD_FRIEND step later
  /// offers to add.
  /// </summary>
  public void Execute(M2C_VerifyBattle ptl)
  {
    if (ptl == null)
    {
      return;
    }
    this.m_ptl = ptl;
    this.m_FriendData = this.m_ptl.FriendData;
    this.m_WinOrLose = this.m_ptl.bWin;
    this.Init();
    base.StartCoroutine(this.m_WinOrLose ? "PlayWinAnim" : "PlayLoseAnim");
  }

  /// <summary>
  /// m_Reward and m_Rank are cleared so Init uses the plain summary layout, whatever values the
  /// serialized public fields held.
  /// </summary>
  public void Execute(M2C_AddendumBossVerifyBattle ptl)
  {
    if (ptl == null)
    {
      return;
    }
    this.m_Reward = 0;
    this.m_Rank = 0;
    this.m_pt2 = ptl;
    this.m_WinOrLose = this.m_pt2.bWin;
    this.Init();
    base.StartCoroutine(this.m_WinOrLose ? "PlayWinAnim" : "PlayLoseAnim");
  }

  /// <summary>
  /// NGUI sends OnClick to the window's own collider, and clicks within one second of the last
  /// accepted one are ignored. Init moves m_fLastHitTime back one second. With the field at 0, a
  /// first click at Time.time 0.5 would be blocked (0.5 &lt;= 0 + 1); after Init it passes (0.5
  /// &gt; -1 + 1).
  /// </summary>
  private void OnClick()
  {
    if (Time.time <= this.m_fLastHitTime + 1f)
    {
      return;
    }
    this.m_fLastHitTime = Time.time;
    this.ExecutePhase();
  }

  /// <summary>
  /// The navigation buttons record a destination and advance the phase like a click, but without
  /// the one-second guard. A press during PHASE_BASE only skips the animation; the stored
  /// m_CallingWnd is used once PHASE_END is reached.
  /// </summary>
  private void CallingHeroWnd(object obj)
  {
    this.m_CallingWnd = BattleReportWnd.CALLING_WND.HERO_WND;
    this.ExecutePhase();
  }

  private void CallingMeltingPotWnd(object obj)
  {
    this.m_CallingWnd = BattleReportWnd.CALLING_WND.MELTING_POT_WND;
    this.ExecutePhase();
  }

  private void CallingQuestWnd(object obj)
  {
    this.m_CallingWnd = BattleReportWnd.CALLING_WND.QUEST_WND;
    this.ExecutePhase();
  }

  private void CallingWorkShopWnd(object obj)
  {
    this.m_CallingWnd = BattleReportWnd.CALLING_WND.WORK_SHOP_WND;
    this.ExecutePhase();
  }

  /// <summary>
  /// Each call moves one step: BASE skips the intro and goes to FB_SHARE, FB_SHARE goes to
  /// ADD_FRIEND, ADD_FRIEND goes to END, and END navigates. A step with nothing to show calls
  /// ExecutePhase again at once, so one click can run several steps. The coroutines also set the
  /// phase when they finish: a win ends at ADD_FRIEND on a normal stage or at END otherwise, and a
  /// loss ends at END.
  /// </summary>
  public void ExecutePhase()
  {
    switch (this.m_PhaseValue)
    {
      case BattleReportWnd.PHASE_TYPE.PHASE_BASE:
        {
          // BreakBaseAnim jumps every widget to its final state. The phase then goes to FB_SHARE
          // rather than to the step the coroutine would have set.
          this.BreakBaseAnim();
          this.m_PhaseValue = BattleReportWnd.PHASE_TYPE.PHASE_FB_SHARE;
          break;
        }
      case BattleReportWnd.PHASE_TYPE.PHASE_ADD_FRIEND:
        {
          // The phase is set to END before any recursive call, so the nested ExecutePhase
          // navigates instead of re-entering this case.
          this.m_PhaseValue = BattleReportWnd.PHASE_TYPE.PHASE_END;
          long inviteId = 0L;
          // No friend data, or an lFAid of 0, means there is nobody to offer, so the code falls
          // straight through to END.
          if (this.m_FriendData != null && this.m_FriendData.dbFriendData.lFAid != 0L)
          {
            inviteId = SVR_DEFINE.LoginID2InviteID(this.m_FriendData.dbFriendData.lFAid);
          }
          else
          {
            this.ExecutePhase();
            return;
          }
          // The player's friend map is keyed by invite ID, so an existing entry skips the offer.
          if (GData.PlayerParams.m_FriendDatas.ContainsKey(inviteId))
          {
            this.ExecutePhase();
            return;
          }
          // Counts friends whose uStatus is 3 and skips the offer once that count reaches 20 plus
          // the tech bonus. With a bonus of 5, the offer stops at 25 such friends.
          if (GData.PlayerParams.m_FriendDatas.Values.Count((CLIENT_FRIEND_DATA r) => r.dbFriendData.uStatus == 3U) >= (long)(ulong)(20U + GData.PlayerParams.GetTechFriendLimitAdd()))
          {
            this.ExecutePhase();
            return;
          }
          // Yes posts the request through AddNewFriend and leaves the phase at END, so the
          // player's next click navigates. No calls ExecutePhase and navigates at once. The prompt
          // is string 5012 formatted with the friend's name.
          AlertYesNo alertYesNo = AlertYesNo.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(5012U), this.m_FriendData.pFriendName), new AlertYesNo.OnCallBack(this.AddNewFriend), new AlertYesNo.OnCallBack(this.ExecutePhase), string.Empty, string.Empty, false, false, false, false);
          // The friend card is parented to the dialog and stripped down to its background, rank
          // and the parts not switched off here.
          InviteFriendObj inviteFriendObj = InviteFriendObj.Create(alertYesNo.transform, new Vector3(0f, 170f, 0f), this.m_FriendData, null, false, null);
          inviteFriendObj.m_Background.LoadAndSetIconExbyAtlas("memberframe_blue", "ui05", true);
          inviteFriendObj.m_InviteBtn.gameObject.SetActive(false);
          inviteFriendObj.m_Type.SetActive(false);
          inviteFriendObj.m_Contrbution.SetActive(false);
          inviteFriendObj.m_Fp.SetActive(false);
          inviteFriendObj.m_Rank.SetActive(true);
          break;
        }
      case BattleReportWnd.PHASE_TYPE.PHASE_FB_SHARE:
        {
          this.m_PhaseValue = BattleReportWnd.PHASE_TYPE.PHASE_ADD_FRIEND;
          // The share check runs only for a normal stage where neither the CH nor the TI country
          // check is true. Otherwise the step falls straight through to ADD_FRIEND.
          if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || MainScreen.self.m_BattleWnd.m_StageType != BattleWnd.STAGETYPE.NORMAL_STAGE)
          {
            this.ExecutePhase();
          }
          else
          {
            // When FBCheck returns true the method stops here, so the next click moves on to
            // ADD_FRIEND.
            if (MainScreen.self.m_BattleWnd.FBCheck())
            {
              return;
            }
            this.ExecutePhase();
          }
          break;
        }
      case BattleReportWnd.PHASE_TYPE.PHASE_END:
        {
          // The destination stays NONE unless a navigation button was pressed, and NONE only
          // finishes the battle. AfterBattleFinish gets false for main, quest and hero, and true
          // for workshop, melting pot and NONE.
          switch (this.m_CallingWnd)
          {
            case BattleReportWnd.CALLING_WND.MAIN_WND:
              {
                if (MainScreen.self.m_BattleWnd != null)
                {
                  MainScreen.self.m_BattleWnd.AfterBattleFinish(false);
                }
                MainScreen.self.OpenMainWnd(null);
                break;
              }
            case BattleReportWnd.CALLING_WND.QUEST_WND:
              {
                if (MainScreen.self.m_BattleWnd != null)
                {
                  MainScreen.self.m_BattleWnd.AfterBattleFinish(false);
                }
                MainScreen.self.OpenQuestListWnd();
                break;
              }
            case BattleReportWnd.CALLING_WND.HERO_WND:
              {
                if (MainScreen.self.m_BattleWnd != null)
                {
                  MainScreen.self.m_BattleWnd.AfterBattleFinish(false);
                }
                MainScreen.self.OpenHeroWnd(null);
                break;
              }
            case BattleReportWnd.CALLING_WND.WORK_SHOP_WND:
              {
                if (MainScreen.self.m_BattleWnd != null)
                {
                  MainScreen.self.m_BattleWnd.AfterBattleFinish(true);
                }
                MainScreen.self.OpenWorkShopWnd(null);
                break;
              }
            case BattleReportWnd.CALLING_WND.MELTING_POT_WND:
              {
                if (MainScreen.self.m_BattleWnd != null)
                {
                  MainScreen.self.m_BattleWnd.AfterBattleFinish(true);
                }
                MainScreen.self.OpenMeltingPotWnd(true, true, false);
                break;
              }
            case BattleReportWnd.CALLING_WND.NONE:
            default:
              {
                if (MainScreen.self.m_BattleWnd != null)
                {
                  MainScreen.self.m_BattleWnd.AfterBattleFinish(true);
                }
                break;
              }
          }
          break;
        }
    }
  }

  /// <summary>
  /// Sends the friend request for m_FriendData. It is reached only from the ADD_FRIEND dialog,
  /// after m_FriendData and its lFAid have been checked, and it does not change the phase.
  /// </summary>
  private void AddNewFriend()
  {
    NetworkTask.PostPacket(new C2M_AddNewFriend
    {
      lInviteID = SVR_DEFINE.LoginID2InviteID(this.m_FriendData.dbFriendData.lFAid)
    });
  }

  /// <summary>
  /// When bISFriendHelp is already 1, the player gets alert 9351 and nothing is sent. Otherwise a
  /// C2M_BossFightForFriendHelp packet with no fields set is posted.
  /// </summary>
  private void OnFriendHelpBtn(GameObject obj)
  {
    if (GData.PlayerParams.m_DBBossFightData.bISFriendHelp == 1)
    {
      AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9351U), null, false);
      return;
    }
    NetworkTask.PostPacket(new C2M_BossFightForFriendHelp());
  }

  /// <summary>
  /// Checks run in order. No guild (lguildID 0) shows alert 9356; an appeal not yet made (bISAppeal
  /// 0) posts the help packet with this window's boss data; any other appeal state shows alert
  /// 9323.
  /// </summary>
  private void OnHelpBtn(GameObject obj)
  {
    if (GData.PlayerParams.m_DBBossFightData.lguildID == 0)
    {
      AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9356U), null, false);
      return;
    }
    if (GData.PlayerParams.m_DBBossFightData.bISAppeal == 0)
    {
      NetworkTask.PostPacket(new C2M_BossFightForHelp
      {
        BossData = this.m_DBBossData
      });
      return;
    }
    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9323U), null, false);
  }

  /// <summary>
  /// Resets per-run state, picks the title sprites, fills the reward slots and labels, places the
  /// title by rank, reward and boss mode, then hides every part the coroutines reveal. m_bHeroPic
  /// goes false here, and only SetHeroIcon sets it true, so both animations wait for the hero
  /// portrait to load.
  /// </summary>
  private void Init()
  {
    this.m_bHeroPic = false;
    this.m_PhaseValue = BattleReportWnd.PHASE_TYPE.PHASE_BASE;
    this.m_fLastHitTime -= 1f;
    // Title sprites come from a country-specific atlas. For TI the second sprite is hidden and the
    // first is shifted right so it stands alone.
    if (this.m_WinOrLose)
    {
      if (GData.CheckCountry_CH())
      {
        this.m_SpriteText01.LoadAndSetIconExbyAtlas("win_text01_ch", "uiWordForCH", true);
        this.m_SpriteText02.spriteName = "text_win02";
      }
      else if (GData.CheckCountry_TI())
      {
        this.m_SpriteText01.LoadAndSetIconExbyAtlas("win_text01_ti", "uiWordForTI", true);
        this.m_SpriteText01.gameObject.transform.localPosition = new Vector3(83f, 0f, 0f);
        this.m_SpriteText02.gameObject.SetActive(false);
      }
      else
      {
        this.m_SpriteText01.LoadAndSetIconExbyAtlas("text_win01", "ui05", true);
        this.m_SpriteText02.spriteName = "text_win02";
      }
    }
    else if (GData.CheckCountry_CH())
    {
      this.m_SpriteText01.LoadAndSetIconExbyAtlas("lose_ch", "uiWordForCH", true);
      this.m_SpriteText02.spriteName = "text_lose02";
    }
    else if (GData.CheckCountry_TI())
    {
      this.m_SpriteText01.LoadAndSetIconExbyAtlas("lose_ti", "uiWordForTI", true);
      this.m_SpriteText02.gameObject.SetActive(false);
    }
    else
    {
      this.m_SpriteText01.LoadAndSetIconExbyAtlas("text_lose01", "ui05", true);
      this.m_SpriteText02.spriteName = "text_lose02";
    }
    int itemIndex = 0;
    int heroIndex = 0;
    // Reward slots fill only in detailed mode. Each slot takes the next packet item, else the next
    // hero, else the next addendum reward, else it is hidden. With two items, one hero and eight
    // slots, slots 0–1 get items, slot 2 gets the hero and slots 3–7 are hidden. An item ID
    // missing from the item table does not advance itemIndex, so later slots keep falling through
    // to the hero branch.
    if (this.m_Rank < 0)
    {
      for (int i = 0; i < this.m_TreasureBoxContainer.Length; i++)
      {
        if (this.m_Rank >= 0)
        {
          break;
        }
        _ITEMDATA_ itemData = null;
        _HERODATA_ heroData = null;
        if (this.m_ptl != null && itemIndex < this.m_ptl.AddRewardItems.Length && (itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(this.m_ptl.AddRewardItems[itemIndex].uXID)) != null)
        {
          itemIndex++;
          this.m_TreasureBoxContainer[i].SetActive(true);
          this.m_RewardItemIcon[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath, null, null);
        }
        else if (this.m_ptl != null && heroIndex < this.m_ptl.AddHeros.Length && (heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(this.m_ptl.AddHeros[heroIndex].uXID)) != null)
        {
          string groupCharaPic = GData.PlayerParams.GetGroupCharaPic(this.m_ptl.AddHeros[heroIndex].uXID, this.m_ptl.AddHeros[heroIndex].IsAwakeSet());
          heroIndex++;
          this.m_TreasureBoxContainer[i].SetActive(true);
          _HEROGROUPDATA_ data = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
          // The slot index is passed as callback data, so SetRewardHeroIcon can rescale that slot
          // once the picture loads.
          this.m_RewardItemIcon[i].LoadAndSetIconExbyMercBall(groupCharaPic, data.pBallPath, new WWWResLoader.LoadResBack(SetRewardHeroIcon), i);
        }
        else if (this.m_pt2 != null && itemIndex < this.m_pt2.GetReward.Length && (itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(this.m_pt2.GetReward[itemIndex].uXID)) != null)
        {
          itemIndex++;
          this.m_TreasureBoxContainer[i].SetActive(true);
          this.m_RewardItemIcon[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath, null, null);
        }
        else
        {
          this.m_TreasureBoxContainer[i].SetActive(false);
        }
      }
    }
    else
    {
      for (int j = 0; j < this.m_TreasureBoxContainer.Length; j++)
      {
        this.m_TreasureBoxContainer[j].SetActive(false);
      }
    }
    // In detailed mode the labels show this battle's gains; otherwise they show the player's
    // current totals. The bars start empty and are filled at the end of the win animation or by
    // BreakBaseAnim.
    if (this.m_ptl != null)
    {
      this.m_PlayerExp.text = ((this.m_Rank < 0) ? this.m_ptl.nAddPlayerExp.ToString() : GData.PlayerParams.m_SelfData.lExp.ToString());
      this.m_PlayerMoney.text = ((this.m_Rank < 0) ? this.m_ptl.nAddMoney.ToString() : GData.PlayerParams.m_SelfData.nMoney.ToString());
      this.m_PlayerLink.text = ((this.m_Rank < 0) ? this.m_ptl.nAddLink.ToString() : GData.PlayerParams.m_SelfData.nLink.ToString());
      this.m_PlayerExpBar.fillAmount = 0f;
      this.m_PlayerMeltingExpBar.fillAmount = 0f;
      this.m_MeltingPotExp.text = ((this.m_Rank < 0) ? this.m_ptl.nAddMeltingPotExp.ToString() : GData.PlayerParams.m_SelfData.nMeltingPotExp.ToString());
    }
    // The hero stand and the fan start 1024 units above and below their resting place, so the
    // coroutines can slide them to the origin.
    this.m_FanParent.transform.localPosition = this.FAN_PARENT_START_POS;
    this.m_HeroStandParent.transform.localPosition = this.HERO_STAND_PARENT_START_POS;
    ProtoHero p = new ProtoHero(GData.PlayerParams.GetMainHero());
    // Loading is asynchronous. SetHeroIcon receives p back and releases the wait in the animation
    // coroutines.
    this.m_HeroStand.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(p.uXID, p.bAwakeSet), new WWWResLoader.LoadResBack(this.SetHeroIcon), p, false, false);
    this.m_ReportName.text = ((p.XmlData != null) ? p.XmlData.pName : string.Empty);
    this.m_RepotTalk.text = ((p.XmlData != null) ? _REPORTTALK_.GetReportTalk(p.XmlData.uPicid, this.m_WinOrLose) : string.Empty);
    // Title height depends on the mode: rank-up and reward use y = -55, a plain summary y = -105
    // and the detailed view y = 136, which leaves room below for the stats. TI places its single
    // sprite at x = 12; the others place a pair at x = -82 and 106.
    if (this.m_Rank > 0)
    {
      if (GData.CheckCountry_TI())
      {
        this.m_SpriteText01Parent.transform.localPosition = new Vector3(12f, -55f, -190f);
        this.m_PvPRankUp.text = string.Format(_STRINGDATA_.GetString(8227U), this.m_Rank.ToString());
      }
      else
      {
        this.m_SpriteText01Parent.transform.localPosition = new Vector3(-82f, -55f, -190f);
        this.m_SpriteText02Parent.transform.localPosition = new Vector3(106f, -55f, -190f);
        this.m_PvPRankUp.text = string.Format(_STRINGDATA_.GetString(8227U), this.m_Rank.ToString());
      }
    }
    else if (this.m_Rank == 0)
    {
      if (GData.CheckCountry_TI())
      {
        this.m_SpriteText01Parent.transform.localPosition = new Vector3(12f, -105f, -190f);
      }
      else
      {
        this.m_SpriteText01Parent.transform.localPosition = new Vector3(-82f, -105f, -190f);
        this.m_SpriteText02Parent.transform.localPosition = new Vector3(106f, -105f, -190f);
      }
    }
    else if (GData.CheckCountry_TI())
    {
      this.m_SpriteText01Parent.transform.localPosition = new Vector3(12f, 136f, -190f);
    }
    else
    {
      this.m_SpriteText01Parent.transform.localPosition = new Vector3(-82f, 136f, -190f);
      this.m_SpriteText02Parent.transform.localPosition = new Vector3(106f, 136f, -190f);
    }
    // Runs after the rank placement, so a non-zero reward replaces the rank text and position.
    if (this.m_Reward != 0)
    {
      if (GData.CheckCountry_TI())
      {
        this.m_SpriteText01Parent.transform.localPosition = new Vector3(12f, -55f, -190f);
        this.m_PvPRankUp.text = string.Format(_STRINGDATA_.GetString(9028U), this.m_Reward.ToString());
      }
      else
      {
        this.m_SpriteText01Parent.transform.localPosition = new Vector3(-82f, -55f, -190f);
        this.m_SpriteText02Parent.transform.localPosition = new Vector3(106f, -55f, -190f);
        this.m_PvPRankUp.text = string.Format(_STRINGDATA_.GetString(9028U), this.m_Reward.ToString());
      }
    }
    // In a boss fight, a win, or a loss on a boss whose iAID differs from the player's boss
    // record, puts the title at y = 25 and moves the HP, damage and stick widgets. A loss on the
    // player's own boss puts the title at y = 140; for that case ShowBossobj also shows the help
    // buttons.
    if (this.isBossFight)
    {
      if (this.m_WinOrLose)
      {
        this.m_SpriteText01Parent.transform.localPosition = new Vector3(-82f, 25f, -190f);
        this.m_SpriteText02Parent.transform.localPosition = new Vector3(106f, 25f, -190f);
        this.m_BossHP.transform.localPosition = new Vector3(-35f, -45f, -10f);
        this.m_Injure.transform.localPosition = new Vector3(-15f, 0f, -10f);
        this.m_StickBg.transform.localPosition = new Vector3(180f, -25f, 0f);
      }
      else
      {
        if (this.m_DBBossData.iAID == GData.PlayerParams.m_DBBossFightData.iAID)
        {
          this.m_SpriteText01Parent.transform.localPosition = new Vector3(-82f, 140f, -190f);
          this.m_SpriteText02Parent.transform.localPosition = new Vector3(106f, 140f, -190f);
        }
        else
        {
          this.m_SpriteText01Parent.transform.localPosition = new Vector3(-82f, 25f, -190f);
          this.m_SpriteText02Parent.transform.localPosition = new Vector3(106f, 25f, -190f);
          this.m_BossHP.transform.localPosition = new Vector3(-35f, -45f, -10f);
          this.m_Injure.transform.localPosition = new Vector3(-15f, 0f, -10f);
          this.m_StickBg.transform.localPosition = new Vector3(180f, -25f, 0f);
        }
      }
    }
    // Everything below is switched on step by step by PlayWinAnim or PlayLoseAnim, or all at once
    // by BreakBaseAnim.
    this.m_DetailedInfo_WIN.SetActive(false);
    this.m_DetailedInfo_LOSE.SetActive(false);
    this.m_DialogSection.SetActive(false);
    this.m_TotalTreasureBox.SetActive(false);
    this.m_MeltingPotWarning.gameObject.SetActive(false);
    this.m_SpriteText01Parent.SetActive(false);
    this.m_SpriteText02Parent.SetActive(false);
    this.m_PlayerExpBarParent.SetActive(false);
    this.m_PlayerMeltingExpBarParent.SetActive(false);
    this.m_AddendBossObj.SetActive(false);
    this.m_HitWallObj.SetActive(false);
  }

  /// <summary>
  /// The callback data is the slot index passed from Init, and indexes past the icon array are
  /// ignored. Hero pictures are sized to 80 by 80 once loaded.
  /// </summary>
  private void SetRewardHeroIcon(object obj)
  {
    int index = (int)obj;
    if (index >= this.m_RewardItemIcon.Length)
    {
      return;
    }
    this.m_RewardItemIcon[index].transform.localScale = new Vector3(80f, 80f, 1f);
  }

  /// <summary>
  /// The portrait is pinned top-left and offset by its hero group's centre; a centre of (100, 50)
  /// places it at (115, -231, -5). m_bHeroPic becomes true even without XmlData, so the coroutines
  /// never wait on a hero that has no data.
  /// </summary>
  private void SetHeroIcon(object obj)
  {
    ProtoHero protoHero = obj as ProtoHero;
    if (protoHero != null && protoHero.XmlData != null)
    {
      this.m_HeroStand.pivot = UIWidget.Pivot.TopLeft;
      this.m_HeroStand.transform.localPosition = new Vector3(15f, -281f, -5f) + new Vector3((float)protoHero.GroupData.nCenterX, (float)protoHero.GroupData.nCenterY, 0f);
    }
    this.m_bHeroPic = true;
  }

  /// <summary>
  /// Greys the guild and friend help button backgrounds once each request has been used.
  /// ShowBossobj applies the same greying inline.
  /// </summary>
  public void SetBtnBg()
  {
    if (GData.PlayerParams.m_DBBossFightData.bISAppeal == 1)
    {
      this.m_GuildBtnBg.color = Color.gray;
    }
    if (GData.PlayerParams.m_DBBossFightData.bISFriendHelp == 1)
    {
      this.m_FriendBtnBg.color = Color.gray;
    }
  }

  /// <summary>
  /// The help, return and friend-help buttons appear only after a loss on the player's own boss,
  /// and the guild button is also greyed when there is no guild. BossObj is hidden again when both
  /// HP and damage are 0.
  /// </summary>
  public void ShowBossobj(bool WinOrLose)
  {
    this.m_HelpBtn.SetActive(false);
    this.m_ReturnBtn.SetActive(false);
    this.m_FriendHelpBtn.SetActive(false);
    if (this.m_DBBossData.iAID == GData.PlayerParams.m_DBBossFightData.iAID && !WinOrLose)
    {
      this.m_HelpBtn.SetActive(true);
      this.m_ReturnBtn.SetActive(true);
      this.m_FriendHelpBtn.SetActive(true);
      if (GData.PlayerParams.m_DBBossFightData.bISAppeal == 1 || GData.PlayerParams.m_DBBossFightData.lguildID == 0)
      {
        this.m_GuildBtnBg.color = Color.gray;
      }
      if (GData.PlayerParams.m_DBBossFightData.bISFriendHelp == 1)
      {
        this.m_FriendBtnBg.color = Color.gray;
      }
    }
    this.m_BossHP.text = string.Format(_STRINGDATA_.GetString(9338U), this.BossHP);
    this.m_Injure.text = string.Format(_STRINGDATA_.GetString(9339U), this.BossInjure);
    this.BossObj.SetActive(true);
    if (this.BossHP == 0 && this.BossInjure == 0)
    {
      this.BossObj.SetActive(false);
    }
  }

  /// <summary>
  /// NGUI calls this when each treasure-box container finishes sliding in, through callWhenFinished
  /// set in PlayWinAnim. It does nothing outside detailed mode or without m_ptl. The box number
  /// comes from the container's name: "TBContainer3" gives 3, which opens slot 2, and names that
  /// fail to parse or fall outside 1–8 open nothing.
  /// </summary>
  private void OpenTreasureBoxAnim(UITweener tweener)
  {
    if (this.m_Rank >= 0)
    {
      return;
    }
    int boxNum = -1;
    if (this.m_ptl != null)
    {
      // This runs once per finished container, so the extra-item alert check repeats for each box.
      _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(this.m_ptl.uExtraItem);
      if (itemData != null)
      {
        string message = string.Format(_STRINGDATA_.GetString(5010U), itemData.pName);
        AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1550f), message, null, false);
      }
      if (int.TryParse(tweener.gameObject.name.Replace("TBContainer", string.Empty), out boxNum) && boxNum >= 1 && boxNum <= 8)
      {
        base.StartCoroutine("OpenTreasureBoxAnimCo", boxNum);
      }
    }
  }

  /// <summary>
  /// Timeline: dim the background to half over 1 s, wait for the hero portrait, slide the hero and
  /// fan in over 0.3 s and play the fan clip to its end. Then come sound, voice and particles, then
  /// the title and stats, the reward boxes, and finally the exp bars and level-up tip. Every tween
  /// is added as a new component, which is how BreakBaseAnim finds and destroys them.
  /// </summary>
  private IEnumerator PlayWinAnim()
  {
    TweenAlpha black_TA = this.m_Black.gameObject.AddComponent<TweenAlpha>();
    black_TA.duration = 1f;
    black_TA.from = 0f;
    black_TA.to = 0.5f;
    yield return new WaitForSeconds(1f);
    while (!this.m_bHeroPic)
    {
      yield return new WaitForEndOfFrame();
    }
    // An addendum-only result has no m_ptl, so the rank is forced to 0 before any code below reads
    // m_ptl for detailed values.
    if (this.m_ptl == null && this.m_pt2 != null)
    {
      this.m_Rank = 0;
    }
    TweenPosition heroStand_TP = this.m_HeroStandParent.AddComponent<TweenPosition>();
    heroStand_TP.duration = 0.3f;
    heroStand_TP.from = this.HERO_STAND_PARENT_START_POS;
    heroStand_TP.to = new Vector3(0f, 0f, 0f);
    TweenPosition fanParent_TP = this.m_FanParent.gameObject.AddComponent<TweenPosition>();
    fanParent_TP.duration = 0.3f;
    fanParent_TP.from = this.FAN_PARENT_START_POS;
    fanParent_TP.to = new Vector3(0f, 0f, 0f);
    yield return new WaitForSeconds(0.3f);
    this.m_Fan.Play();
    this.m_Fan.wrapMode = WrapMode.Once;
    // WrapMode.Once plus a wait of the clip's length lets the fan finish before the rest starts.
    yield return new WaitForSeconds(this.m_Fan.clip.length);
    GData.soundManager.PlaySound("battle_win", "ResDATA/SOUND", true);
    _HERODATA_ mainHero = _GAMEDATA_<uint, _HERODATA_>.GetData(GData.PlayerParams.GetMainHero().uXID);
    if (mainHero != null)
    {
      this.m_bPlayVoice = true;
      this.PlayReportVoice(true);
    }
    GameObject particle01 = GData.dataLoadManager.LoadParticleObject("1");
    if (particle01 != null)
    {
      particle01.transform.parent = this.m_Effect.transform;
      particle01.transform.localPosition = Vector3.zero;
      particle01.transform.eulerAngles = Vector3.zero;
      particle01.transform.localScale = Vector3.one;
    }
    GameObject particle02 = GData.dataLoadManager.LoadParticleObject("2");
    if (particle02 != null)
    {
      particle02.transform.parent = this.m_Effect.transform;
      particle02.transform.localPosition = Vector3.zero;
      particle02.transform.eulerAngles = Vector3.zero;
      particle02.transform.localScale = Vector3.one;
    }
    NGUITools.SetActive(this.m_Effect, true);
    if (this.m_Rank < 0)
    {
      this.m_DetailedInfo_WIN.SetActive(true);
    }
    this.m_DialogSection.SetActive(true);
    // A hit-wall result skips the title, stats, boxes and bars, and only fades in m_HitWallObj.
    if (!this.m_IsHitWall)
    {
      this.m_SpriteText01Parent.SetActive(true);
      TweenScale text01Parent_TS = this.m_SpriteText01Parent.AddComponent<TweenScale>();
      text01Parent_TS.duration = 0.3f;
      // TI has only one title sprite. It ends at scale 1.5 instead of 1, and the second sprite
      // below is skipped.
      if (GData.CheckCountry_TI())
      {
        text01Parent_TS.from = new Vector3(10f, 10f, 10f);
        text01Parent_TS.to = new Vector3(1.5f, 1.5f, 1f);
      }
      else
      {
        text01Parent_TS.from = new Vector3(10f, 10f, 10f);
        text01Parent_TS.to = new Vector3(1f, 1f, 1f);
      }
      TweenAlpha text01_TA = this.m_SpriteText01.gameObject.AddComponent<TweenAlpha>();
      text01_TA.duration = 0.3f;
      text01_TA.from = 0f;
      text01_TA.to = 1f;
      TweenPosition text01_TP = this.m_SpriteText01.gameObject.AddComponent<TweenPosition>();
      text01_TP.duration = 0.3f;
      text01_TP.from = new Vector3(-360f, 0f, 0f);
      text01_TP.to = new Vector3(0f, 0f, 0f);
      // Each stat label drops 40 units while fading in over 0.2 s; the rank line drops 30.
      float fPlayTimte02 = 0.2f;
      TweenPosition playerExp_TP = this.m_PlayerExp.gameObject.AddComponent<TweenPosition>();
      playerExp_TP.duration = fPlayTimte02;
      playerExp_TP.from = new Vector3(-120f, -90f, -200f);
      playerExp_TP.to = new Vector3(-120f, -130f, -200f);
      TweenAlpha playerExp_TA = this.m_PlayerExp.gameObject.AddComponent<TweenAlpha>();
      playerExp_TA.duration = fPlayTimte02;
      playerExp_TA.from = 0f;
      playerExp_TA.to = 1f;
      TweenPosition playerMoney_TP = this.m_PlayerMoney.gameObject.AddComponent<TweenPosition>();
      playerMoney_TP.duration = fPlayTimte02;
      playerMoney_TP.from = new Vector3(-240f, -30f, -200f);
      playerMoney_TP.to = new Vector3(-240f, -70f, -200f);
      TweenAlpha playerMoney_TA = this.m_PlayerMoney.gameObject.AddComponent<TweenAlpha>();
      playerMoney_TA.duration = fPlayTimte02;
      playerMoney_TA.from = 0f;
      playerMoney_TA.to = 1f;
      TweenPosition playerLink_TP = this.m_PlayerLink.gameObject.AddComponent<TweenPosition>();
      playerLink_TP.duration = fPlayTimte02;
      playerLink_TP.from = new Vector3(85f, -30f, -200f);
      playerLink_TP.to = new Vector3(85f, -70f, -200f);
      TweenAlpha playerLink_TA = this.m_PlayerLink.gameObject.AddComponent<TweenAlpha>();
      playerLink_TA.duration = fPlayTimte02;
      playerLink_TA.from = 0f;
      playerLink_TA.to = 1f;
      TweenPosition meltingPot_TP = this.m_MeltingPotExp.gameObject.AddComponent<TweenPosition>();
      meltingPot_TP.duration = fPlayTimte02;
      meltingPot_TP.from = new Vector3(-120f, -140f, -200f);
      meltingPot_TP.to = new Vector3(-120f, -180f, -200f);
      TweenAlpha meltingPot_TA = this.m_MeltingPotExp.gameObject.AddComponent<TweenAlpha>();
      meltingPot_TA.duration = fPlayTimte02;
      meltingPot_TA.from = 0f;
      meltingPot_TA.to = 1f;
      TweenPosition pvpRankUpPot_TP = this.m_PvPRankUp.gameObject.AddComponent<TweenPosition>();
      pvpRankUpPot_TP.duration = fPlayTimte02;
      pvpRankUpPot_TP.from = new Vector3(0f, -170f, -200f);
      pvpRankUpPot_TP.to = new Vector3(0f, -200f, -200f);
      TweenAlpha pvpRankUpPot_TA = this.m_PvPRankUp.gameObject.AddComponent<TweenAlpha>();
      pvpRankUpPot_TA.duration = fPlayTimte02;
      pvpRankUpPot_TA.from = 0f;
      pvpRankUpPot_TA.to = 1f;
      yield return new WaitForSeconds(0.3f);
      if (!GData.CheckCountry_TI())
      {
        this.m_SpriteText02Parent.SetActive(true);
        TweenScale text02Parent_TS = this.m_SpriteText02Parent.AddComponent<TweenScale>();
        text02Parent_TS.duration = 0.3f;
        text02Parent_TS.from = new Vector3(10f, 10f, 10f);
        text02Parent_TS.to = new Vector3(1f, 1f, 1f);
        TweenAlpha text02_TA = this.m_SpriteText02.gameObject.AddComponent<TweenAlpha>();
        text02_TA.duration = 0.3f;
        text02_TA.from = 0f;
        text02_TA.to = 1f;
        TweenPosition text02_TP = this.m_SpriteText02.gameObject.AddComponent<TweenPosition>();
        text02_TP.duration = 0.3f;
        text02_TP.from = new Vector3(360f, 0f, 0f);
        text02_TP.to = new Vector3(0f, 0f, 0f);
      }
      yield return new WaitForSeconds(0.3f);
      // Only containers left active by Init are animated. Each one waits 0.05 s times its index,
      // slides from x = 720 to (0, -32) along the sine curve from Awake, and then calls
      // OpenTreasureBoxAnim. m_SmokeAnim and m_RewardItemIcon are indexed with the same i, so they
      // must be at least as long as the containers.
      int nTreasureCount = 0;
      this.m_TotalTreasureBox.SetActive(true);
      for (int i = 0; i < this.m_TreasureBoxContainer.Length; i++)
      {
        if (this.m_TreasureBoxContainer[i].gameObject.activeSelf)
        {
          nTreasureCount++;
          this.m_TreasureBoxContainer[i].transform.localPosition = new Vector3(720f, 0f, 0f);
          TweenPosition tbContainer_TP = this.m_TreasureBoxContainer[i].AddComponent<TweenPosition>();
          tbContainer_TP.duration = 0.3f;
          tbContainer_TP.delay = 0.05f * (float)i;
          tbContainer_TP.animationCurve = new AnimationCurve(this.m_Sin90Frame);
          tbContainer_TP.from = new Vector3(720f, 0f, 0f);
          tbContainer_TP.to = new Vector3(0f, -32f, 0f);
          tbContainer_TP.eventReceiver = base.gameObject;
          tbContainer_TP.callWhenFinished = "OpenTreasureBoxAnim";
          this.m_SmokeAnim[i].gameObject.SetActive(false);
          this.m_RewardItemIcon[i].gameObject.SetActive(false);
        }
      }
      // The wait grows by 0.1 s per active box; three boxes give 0.6 s.
      yield return new WaitForSeconds(0.3f + (float)nTreasureCount * 0.1f);
      this.m_PvPRankUp.gameObject.SetActive(true);
      // lOldExp is the total before this battle, nOldLv its level, lExp2 that level's exp span,
      // lExp3 the progress into it before the battle and lExp1 the gain. Example: new total 1300,
      // gain 200, so old total 1100. If FindLevel gives 5, GetExp(5) = 1000 and GetExp(6) = 1500,
      // then lExp3 = 100, lExp2 = 500 and the fill is (100 + 200) / 500 = 0.6. In summary mode the
      // current total and level are used and the gain is 0.
      long lOldExp = (this.m_Rank >= 0) ? GData.PlayerParams.m_SelfData.lExp : (this.m_ptl.AccResData.lExp - this.m_ptl.nAddPlayerExp);
      int nOldLv = (this.m_Rank >= 0) ? GData.PlayerParams.m_SelfData.nLevel : _EXPDATA_.g_PlayerExp.FindLevel(lOldExp);
      long lExp1 = (this.m_Rank < 0) ? this.m_ptl.nAddPlayerExp : 0L;
      long lExp2 = _EXPDATA_.g_PlayerExp.GetExp(nOldLv + 1) - _EXPDATA_.g_PlayerExp.GetExp(nOldLv);
      long lExp3 = (this.m_Rank >= 0) ? (GData.PlayerParams.m_SelfData.lExp - _EXPDATA_.g_PlayerExp.GetExp(nOldLv)) : (this.m_ptl.AccResData.lExp - this.m_ptl.nAddPlayerExp - _EXPDATA_.g_PlayerExp.GetExp(nOldLv));
      this.m_PlayerExpBarParent.SetActive(true);
      TweenPosition playerExpBarParent_TP = this.m_PlayerExpBarParent.gameObject.AddComponent<TweenPosition>();
      playerExpBarParent_TP.duration = 0.3f;
      playerExpBarParent_TP.from = new Vector3(720f, -130f, -150f);
      playerExpBarParent_TP.to = new Vector3(170f, -130f, -150f);
      this.m_PlayerMeltingExpBarParent.SetActive(true);
      TweenPosition playerMeltingExpBarParent_TP = this.m_PlayerMeltingExpBarParent.gameObject.AddComponent<TweenPosition>();
      playerMeltingExpBarParent_TP.duration = 0.3f;
      playerMeltingExpBarParent_TP.from = new Vector3(720f, -180f, -150f);
      playerMeltingExpBarParent_TP.to = new Vector3(170f, -180f, -150f);
      if (this.m_DetailedInfo_WIN.activeSelf)
      {
        this.m_PlayerExpBar.fillAmount = (float)(lExp3 + lExp1) / (float)lExp2;
        // The melting-pot bar is capped at 1 once the pot exp exceeds the maximum.
        this.m_PlayerMeltingExpBar.fillAmount = ((this.m_ptl.AccResData.nMeltingPotExp > (long)((ulong)GData.PlayerParams.GetMaxMelitingPotExp())) ? 1f : ((float)this.m_ptl.AccResData.nMeltingPotExp / (float)((long)((ulong)GData.PlayerParams.GetMaxMelitingPotExp()))));
      }
      // A full melting pot gets a blinking warning, with the alpha ping-ponging between -0.5 and 1
      // every 0.8 s.
      if (this.m_Rank < 0 && this.m_ptl.AccResData.nMeltingPotExp >= (long)((ulong)GData.PlayerParams.GetMaxMelitingPotExp()))
      {
        this.m_MeltingPotWarning.gameObject.SetActive(true);
        TweenAlpha warning_TA = this.m_MeltingPotWarning.gameObject.AddComponent<TweenAlpha>();
        warning_TA.duration = 0.8f;
        warning_TA.from = -0.5f;
        warning_TA.to = 1f;
        warning_TA.style = UITweener.Style.PingPong;
      }
      if (this.isBossFight)
      {
        this.ShowBossobj(true);
      }
      int nItemIndex = 0;
      _ITEMDATA_ itemData = null;
      // Only the first addendum reward is shown, in its own widget.
      if (this.m_pt2 != null && this.m_pt2.GetReward.Length > 0 && (itemData = (_GAMEDATA_<uint, _ITEMDATA_>.GetData(this.m_pt2.GetReward[nItemIndex].uXID))) != null)
      {
        this.m_AddendBossObj.SetActive(true);
        this.m_AddendbossReward.LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath, null, null);
      }
      yield return new WaitForSeconds(0.5f);
      // The level-up tip opens only when the stored player level is above the pre-battle level. It
      // is kept in m_LvUpTip so that BreakBaseAnim does not open a second one.
      if (GData.PlayerParams.m_SelfData.nLevel > nOldLv)
      {
        LvUpTip.n_OldLevel = nOldLv;
        this.m_LvUpTip = LvUpTip.Create(new LvUpTip.CloseDo(MainScreen.self.CheckLvUpNewHand));
      }
    }
    else
    {
      this.m_HitWallObj.SetActive(true);
      TweenAlpha hitWall_TA = this.m_HitWallObj.gameObject.AddComponent<TweenAlpha>();
      hitWall_TA.duration = 0.4f;
      hitWall_TA.from = 0f;
      hitWall_TA.to = 1f;
    }
    // The share step is not reached after a full win animation. The next click goes to the friend
    // offer on a normal stage, or straight to navigation otherwise.
    this.m_PhaseValue = ((MainScreen.self.m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.NORMAL_STAGE) ? BattleReportWnd.PHASE_TYPE.PHASE_ADD_FRIEND : BattleReportWnd.PHASE_TYPE.PHASE_END);
    yield break;
  }

  /// <summary>
  /// Shorter version of the win timeline: half-second dimming, the hero and fan slide, fail sound
  /// and voice, then the title, stats and boss info fade in. It shows no particles, reward boxes,
  /// exp bars or rank line, and it does not check m_IsHitWall.
  /// </summary>
  private IEnumerator PlayLoseAnim()
  {
    TweenAlpha black_TA = this.m_Black.gameObject.AddComponent<TweenAlpha>();
    black_TA.duration = 0.5f;
    black_TA.from = 0f;
    black_TA.to = 0.5f;
    yield return new WaitForSeconds(0.5f);
    while (!this.m_bHeroPic)
    {
      yield return new WaitForEndOfFrame();
    }
    TweenPosition heroStand_TP = this.m_HeroStandParent.AddComponent<TweenPosition>();
    heroStand_TP.duration = 0.3f;
    heroStand_TP.from = this.HERO_STAND_PARENT_START_POS;
    heroStand_TP.to = new Vector3(0f, 0f, 0f);
    TweenPosition fanParent_TP = this.m_FanParent.gameObject.AddComponent<TweenPosition>();
    fanParent_TP.duration = 0.3f;
    fanParent_TP.from = this.FAN_PARENT_START_POS;
    fanParent_TP.to = new Vector3(0f, 0f, 0f);
    yield return new WaitForSeconds(0.3f);
    this.m_Fan.Play();
    this.m_Fan.wrapMode = WrapMode.Once;
    yield return new WaitForSeconds(this.m_Fan.clip.length);
    GData.soundManager.PlaySound("battle_fail", "ResDATA/SOUND", true);
    _HERODATA_ mainHero = _GAMEDATA_<uint, _HERODATA_>.GetData(GData.PlayerParams.GetMainHero().uXID);
    if (mainHero != null)
    {
      this.m_bPlayVoice = true;
      this.PlayReportVoice(false);
    }
    if (this.m_Rank < 0)
    {
      this.m_DetailedInfo_LOSE.SetActive(true);
    }
    this.m_DialogSection.SetActive(true);
    this.m_SpriteText01Parent.SetActive(true);
    TweenAlpha text01_TA = this.m_SpriteText01.gameObject.AddComponent<TweenAlpha>();
    text01_TA.duration = 0.5f;
    text01_TA.from = 0f;
    text01_TA.to = 1f;
    float fPlayTimte02 = 0.2f;
    TweenPosition playerExp_TP = this.m_PlayerExp.gameObject.AddComponent<TweenPosition>();
    playerExp_TP.duration = fPlayTimte02;
    // The exp and money labels use a different layout from the win path and drop 40 units into
    // place.
    playerExp_TP.from = new Vector3(-120f, 2f, -200f);
    playerExp_TP.to = new Vector3(-120f, -38f, -200f);
    TweenAlpha playerExp_TA = this.m_PlayerExp.gameObject.AddComponent<TweenAlpha>();
    playerExp_TA.duration = fPlayTimte02;
    playerExp_TA.from = 0f;
    playerExp_TA.to = 1f;
    TweenPosition playerMoney_TP = this.m_PlayerMoney.gameObject.AddComponent<TweenPosition>();
    playerMoney_TP.duration = fPlayTimte02;
    playerMoney_TP.from = new Vector3(-120f, 52f, -200f);
    playerMoney_TP.to = new Vector3(-120f, 12f, -200f);
    TweenAlpha playerMoney_TA = this.m_PlayerMoney.gameObject.AddComponent<TweenAlpha>();
    playerMoney_TA.duration = fPlayTimte02;
    playerMoney_TA.from = 0f;
    playerMoney_TA.to = 1f;
    TweenPosition playerLink_TP = this.m_PlayerLink.gameObject.AddComponent<TweenPosition>();
    playerLink_TP.duration = fPlayTimte02;
    playerLink_TP.from = new Vector3(85f, -30f, -200f);
    playerLink_TP.to = new Vector3(85f, -70f, -200f);
    TweenAlpha playerLink_TA = this.m_PlayerLink.gameObject.AddComponent<TweenAlpha>();
    playerLink_TA.duration = fPlayTimte02;
    playerLink_TA.from = 0f;
    playerLink_TA.to = 1f;
    TweenPosition meltingPot_TP = this.m_MeltingPotExp.gameObject.AddComponent<TweenPosition>();
    meltingPot_TP.duration = fPlayTimte02;
    meltingPot_TP.from = new Vector3(-120f, -140f, -200f);
    meltingPot_TP.to = new Vector3(-120f, -180f, -200f);
    TweenAlpha meltingPot_TA = this.m_MeltingPotExp.gameObject.AddComponent<TweenAlpha>();
    meltingPot_TA.duration = fPlayTimte02;
    meltingPot_TA.from = 0f;
    meltingPot_TA.to = 1f;
    yield return new WaitForSeconds(0.5f);
    this.m_SpriteText02Parent.SetActive(true);
    TweenAlpha text02_TA = this.m_SpriteText02.gameObject.AddComponent<TweenAlpha>();
    text02_TA.duration = 0.5f;
    text02_TA.from = 0f;
    text02_TA.to = 1f;
    if (this.isBossFight)
    {
      this.ShowBossobj(false);
    }
    yield return new WaitForSeconds(0.5f);
    // A finished loss leads straight to navigation on the next click.
    this.m_PhaseValue = BattleReportWnd.PHASE_TYPE.PHASE_END;
    yield break;
  }

  /// <summary>
  /// Opens one box, with nNum counting from 1. It waits 0.3 s plus 0.1 s per earlier box (box 3
  /// waits 0.5 s) and plays the sound. It then shows the smoke and the reward icon, fades the box
  /// out in 0.1 s and the icon in over 0.3 s, and finally hides the smoke.
  /// </summary>
  private IEnumerator OpenTreasureBoxAnimCo(int nNum)
  {
    yield return new WaitForSeconds(0.3f + (float)(nNum - 1) * 0.1f);
    GData.soundManager.PlaySound("click_treasurebox02", "ResDATA/SOUND", true);
    this.m_SmokeAnim[nNum - 1].gameObject.SetActive(true);
    this.m_RewardItemIcon[nNum - 1].gameObject.SetActive(true);
    this.m_SmokeAnim[nNum - 1].loop = false;
    TweenAlpha treasureBox_TA = this.m_TreasureBox[nNum - 1].gameObject.AddComponent<TweenAlpha>();
    treasureBox_TA.duration = 0.1f;
    treasureBox_TA.from = 1f;
    treasureBox_TA.to = 0f;
    TweenAlpha rewardItemIcon_TA = this.m_RewardItemIcon[nNum - 1].gameObject.AddComponent<TweenAlpha>();
    rewardItemIcon_TA.duration = 0.3f;
    rewardItemIcon_TA.from = 0f;
    rewardItemIcon_TA.to = 1f;
    yield return new WaitForSeconds(0.3f);
    this.m_SmokeAnim[nNum - 1].gameObject.SetActive(false);
    yield break;
  }

  /// <summary>
  /// Skips the intro in three steps. It stops every coroutine on this window, including pending box
  /// openings, then destroys every tween in the hierarchy, inactive ones too. Only then does it
  /// write each widget's end state directly; the tweens must go first, because a live tween would
  /// keep overwriting the values set below.
  /// </summary>
  private void BreakBaseAnim()
  {
    base.StopAllCoroutines();
    TweenAlpha[] alphaTweens = base.GetComponentsInChildren<TweenAlpha>(true);
    TweenScale[] scaleTweens = base.GetComponentsInChildren<TweenScale>(true);
    TweenPosition[] positionTweens = base.GetComponentsInChildren<TweenPosition>(true);
    foreach (TweenAlpha alphaTween in alphaTweens)
    {
      UnityEngine.Object.DestroyImmediate(alphaTween);
    }
    foreach (TweenScale scaleTween in scaleTweens)
    {
      UnityEngine.Object.DestroyImmediate(scaleTween);
    }
    foreach (TweenPosition positionTween in positionTweens)
    {
      UnityEngine.Object.DestroyImmediate(positionTween);
    }
    // Without m_ptl the detailed view cannot be built, so the rank falls back to summary mode
    // before any m_ptl read below.
    if (this.m_ptl == null)
    {
      this.m_Rank = 0;
    }
    if (this.m_WinOrLose)
    {
      // m_bPlayVoice prevents the voice from playing twice when the coroutine already reached it.
      if (!this.m_bPlayVoice)
      {
        this.m_bPlayVoice = true;
        this.PlayReportVoice(true);
      }
      if (this.m_Rank < 0)
      {
        this.m_DetailedInfo_WIN.SetActive(true);
      }
    }
    else
    {
      if (!this.m_bPlayVoice)
      {
        this.m_bPlayVoice = true;
        this.PlayReportVoice(false);
      }
      if (this.m_Rank < 0)
      {
        this.m_DetailedInfo_LOSE.SetActive(true);
      }
    }
    if (this.isBossFight)
    {
      this.ShowBossobj(this.m_WinOrLose);
    }
    this.m_DialogSection.SetActive(true);
    this.m_TotalTreasureBox.SetActive(true);
    // A hit-wall result shows its panel instead of the title sprites, but the stats and bars below
    // are still switched on.
    if (!this.m_IsHitWall)
    {
      this.m_SpriteText01Parent.SetActive(true);
      this.m_SpriteText02Parent.SetActive(true);
    }
    else
    {
      this.m_HitWallObj.SetActive(true);
    }
    this.m_PlayerExpBarParent.SetActive(true);
    this.m_PlayerMeltingExpBarParent.SetActive(true);
    this.m_Black.alpha = 0.5f;
    this.m_HeroStandParent.transform.localPosition = Vector3.zero;
    this.m_FanParent.transform.localPosition = Vector3.zero;
    this.m_Fan.Play("Take 001");
    this.m_Fan["Take 001"].normalizedTime = 1f;
    this.m_SpriteText01Parent.transform.localScale = new Vector3(1f, 1f, 1f);
    this.m_SpriteText01.alpha = 1f;
    this.m_SpriteText01.transform.localPosition = Vector3.zero;
    this.m_SpriteText02Parent.transform.localScale = new Vector3(1f, 1f, 1f);
    this.m_SpriteText02.alpha = 1f;
    this.m_SpriteText02.transform.localPosition = Vector3.zero;
    this.m_PlayerExp.transform.localPosition = new Vector3(-120f, -130f, -200f);
    this.m_PlayerExp.alpha = 1f;
    this.m_PlayerMoney.transform.localPosition = new Vector3(-240f, -70f, -200f);
    this.m_PlayerMoney.alpha = 1f;
    this.m_PlayerLink.transform.localPosition = new Vector3(85f, -70f, -200f);
    this.m_PlayerLink.alpha = 1f;
    this.m_MeltingPotExp.transform.localPosition = new Vector3(-120f, -180f, -200f);
    this.m_MeltingPotExp.alpha = 1f;
    // All slots are set to their opened state. Inactive containers stay hidden, because only their
    // position and children are touched.
    for (int i = 0; i < this.m_TreasureBoxContainer.Length; i++)
    {
      this.m_TreasureBoxContainer[i].transform.localPosition = Vector3.zero;
      this.m_TreasureBox[i].gameObject.SetActive(false);
      this.m_SmokeAnim[i].gameObject.SetActive(false);
      this.m_RewardItemIcon[i].gameObject.SetActive(true);
      this.m_RewardItemIcon[i].alpha = 1f;
    }
    this.m_PlayerExpBarParent.transform.localPosition = new Vector3(170f, -128f, -150f);
    this.m_PlayerMeltingExpBarParent.transform.localPosition = new Vector3(170f, -178f, -150f);
    // Same computation as in PlayWinAnim, repeated because the coroutine may have been stopped
    // before it got there.
    long lOldExp = (this.m_Rank >= 0) ? GData.PlayerParams.m_SelfData.lExp : (this.m_ptl.AccResData.lExp - this.m_ptl.nAddPlayerExp);
    int nOldLv = (this.m_Rank >= 0) ? GData.PlayerParams.m_SelfData.nLevel : _EXPDATA_.g_PlayerExp.FindLevel(lOldExp);
    long lExp1 = (this.m_Rank < 0) ? this.m_ptl.nAddPlayerExp : 0L;
    long lExp2 = _EXPDATA_.g_PlayerExp.GetExp(nOldLv + 1) - _EXPDATA_.g_PlayerExp.GetExp(nOldLv);
    long lExp3 = (this.m_Rank >= 0) ? (GData.PlayerParams.m_SelfData.lExp - _EXPDATA_.g_PlayerExp.GetExp(nOldLv)) : (this.m_ptl.AccResData.lExp - this.m_ptl.nAddPlayerExp - _EXPDATA_.g_PlayerExp.GetExp(nOldLv));
    if (this.m_DetailedInfo_WIN.activeSelf)
    {
      this.m_PlayerExpBar.fillAmount = (float)(lExp3 + lExp1) / (float)lExp2;
      this.m_PlayerMeltingExpBar.fillAmount = ((this.m_ptl.AccResData.nMeltingPotExp > (long)((ulong)GData.PlayerParams.GetMaxMelitingPotExp())) ? 1f : ((float)this.m_ptl.AccResData.nMeltingPotExp / (float)((long)((ulong)GData.PlayerParams.GetMaxMelitingPotExp()))));
    }
    if (this.m_Rank < 0 && this.m_ptl.AccResData.nMeltingPotExp >= (long)((ulong)GData.PlayerParams.GetMaxMelitingPotExp()))
    {
      this.m_MeltingPotWarning.gameObject.SetActive(true);
      // Any earlier warning tween was destroyed above, so a fresh ping-pong tween is added.
      TweenAlpha tweenAlpha = this.m_MeltingPotWarning.gameObject.AddComponent<TweenAlpha>();
      tweenAlpha.duration = 0.8f;
      tweenAlpha.from = -0.5f;
      tweenAlpha.to = 1f;
      tweenAlpha.style = UITweener.Style.PingPong;
    }
    // Particles load only if none are attached yet, and only particle "2".
    if (this.m_WinOrLose && this.m_Effect.transform.childCount <= 0)
    {
      GameObject particle = GData.dataLoadManager.LoadParticleObject("2");
      if (particle != null)
      {
        particle.transform.parent = this.m_Effect.transform;
        particle.transform.localPosition = Vector3.zero;
        particle.transform.eulerAngles = Vector3.zero;
        particle.transform.localScale = Vector3.one;
      }
      NGUITools.SetActive(this.m_Effect, true);
    }
    // m_LvUpTip prevents a second tip when PlayWinAnim already opened one.
    if (this.m_LvUpTip == null && GData.PlayerParams.m_SelfData.nLevel > nOldLv)
    {
      LvUpTip.n_OldLevel = nOldLv;
      this.m_LvUpTip = LvUpTip.Create(new LvUpTip.CloseDo(MainScreen.self.CheckLvUpNewHand));
    }
    // In detailed mode the extra-item alert is shown here, because the container tweens that check
    // for it were destroyed above.
    if (this.m_Rank < 0)
    {
      _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(this.m_ptl.uExtraItem);
      if (itemData != null)
      {
        string message = string.Format(_STRINGDATA_.GetString(5010U), itemData.pName);
        AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1550f), message, null, false);
      }
    }
    this.m_PvPRankUp.transform.localPosition = new Vector3(0f, -200f, -200f);
    this.m_PvPRankUp.alpha = 1f;
    // The rank line stays hidden in detailed mode.
    if (this.m_Rank >= 0)
    {
      this.m_PvPRankUp.gameObject.SetActive(true);
    }
  }

  /// <summary>
  /// A win picks one of three group voice clips from Utility.GetRandomInt(1, 3), and any other
  /// result uses the first clip. A loss always uses pVBFail. Nothing plays when the main hero has
  /// no table entry.
  /// </summary>
  private void PlayReportVoice(bool bWin)
  {
    _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(GData.PlayerParams.GetMainHero().uXID);
    if (heroData != null)
    {
      _HEROGROUPDATA_ groupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
      this.m_bPlayVoice = true;
      string voiceFileName = string.Empty;
      if (bWin)
      {
        switch (Utility.GetRandomInt(1, 3))
        {
          case 1:
            voiceFileName = groupData.pVBWin1;
            break;
          case 2:
            voiceFileName = groupData.pVBWin2;
            break;
          case 3:
            voiceFileName = groupData.pVBWin3;
            break;
          default:
            voiceFileName = groupData.pVBWin1;
            break;
        }
      }
      else
      {
        voiceFileName = groupData.pVBFail;
      }
      GData.soundManager.PlayVoice(voiceFileName, groupData.pVPack, true);
    }
  }

  /// <summary>
  /// Its clip length times both sequences, and BreakBaseAnim jumps the clip named "Take 001" to its
  /// end.
  /// </summary>
  public Animation m_Fan;

  public GameObject m_FanParent;

  public GameObject m_DetailedInfo_WIN;

  public GameObject m_DetailedInfo_LOSE;

  public GameObject m_DialogSection;

  public UISprite m_Black;

  public UILabel m_ReportName;

  public UILabel m_RepotTalk;

  public UILabel m_PlayerExp;

  public UISprite m_PlayerExpBar;

  public UISprite m_PlayerMeltingExpBar;

  public UILabel m_PlayerMoney;

  public UILabel m_MeltingPotExp;

  public UILabel m_MeltingPotWarning;

  public UILabel m_PvPRankUp;

  public UILabel m_PlayerLink;

  public UISprite m_HeroStand;

  public GameObject m_HeroStandParent;

  /// <summary>
  /// Containers must be named TBContainer1 to TBContainer8, because OpenTreasureBoxAnim parses that
  /// name. Index i here matches m_TreasureBox, m_SmokeAnim and m_RewardItemIcon.
  /// </summary>
  public GameObject[] m_TreasureBoxContainer;

  public GameObject m_TotalTreasureBox;

  public UISprite[] m_TreasureBox;

  public UISpriteAnimation[] m_SmokeAnim;

  public UISprite[] m_RewardItemIcon;

  public UISprite m_SpriteText01;

  public UISprite m_SpriteText02;

  public GameObject m_SpriteText01Parent;

  public GameObject m_SpriteText02Parent;

  public GameObject m_PlayerExpBarParent;

  public GameObject m_PlayerMeltingExpBarParent;

  /// <summary>
  /// Non-null once a level-up tip has been opened; BreakBaseAnim checks it.
  /// </summary>
  public LvUpTip m_LvUpTip;

  public GameObject m_Effect;

  public GameObject[] LoseBtn;

  /// <summary>
  /// Gate for the animation coroutines: false from Init until the portrait callback runs.
  /// </summary>
  private bool m_bHeroPic;

  /// <summary>
  /// True once the report voice has started, so BreakBaseAnim does not play it again.
  /// </summary>
  private bool m_bPlayVoice;

  /// <summary>
  /// 50 keys built in Awake for the treasure-box slide curve.
  /// </summary>
  private Keyframe[] m_Sin90Frame = new Keyframe[50];

  /// <summary>
  /// Off-screen start above the window; the fan below starts the same distance underneath.
  /// </summary>
  private Vector3 HERO_STAND_PARENT_START_POS = new Vector3(0f, 1024f, 0f);

  private Vector3 FAN_PARENT_START_POS = new Vector3(0f, -1024f, 0f);

  /// <summary>
  /// Layout and data mode: negative is the detailed view from m_ptl, 0 a plain summary, and
  /// positive a rank number shown with string 8227.
  /// </summary>
  public int m_Rank = -1;

  /// <summary>
  /// Result packet for the detailed view; its FriendData feeds the friend offer.
  /// </summary>
  [HideInInspector]
  public M2C_VerifyBattle m_ptl;

  /// <summary>
  /// Addendum boss result; only bWin and GetReward are read from it.
  /// </summary>
  public M2C_AddendumBossVerifyBattle m_pt2;

  private CLIENT_FRIEND_DATA m_FriendData;

  /// <summary>
  /// Time of the last accepted click, used by the one-second guard in OnClick.
  /// </summary>
  private float m_fLastHitTime;

  private bool m_WinOrLose;

  /// <summary>
  /// When non-zero, shown with string 9028 in place of the rank text.
  /// </summary>
  public int m_Reward;

  [HideInInspector]
  public int BossHP;

  [HideInInspector]
  public int BossInjure;

  /// <summary>
  /// The boss being reported. Its iAID is compared with the player's own boss-fight record to
  /// choose the layout and whether the help buttons appear.
  /// </summary>
  public DB_BOSSFIGHT_DATA m_DBBossData = new DB_BOSSFIGHT_DATA();

  [HideInInspector]
  public bool isBossFight;

  public long HitInjure;

  public GameObject m_FriendHelpBtn;

  public UISprite m_GuildBtnBg;

  public UISprite m_FriendBtnBg;

  public GameObject m_StickBg;

  public GameObject m_HelpBtn;

  public GameObject m_ReturnBtn;

  public GameObject BossObj;

  public UILabel m_BossHP;

  public UILabel m_Injure;

  public UISprite m_HelpBtnBg;

  public GameObject m_HitWallObj;

  public UILabel m_HitWallInjureLabel;

  /// <summary>
  /// Switches the win animation and BreakBaseAnim to the hit-wall panel.
  /// </summary>
  public bool m_IsHitWall;

  /// <summary>
  /// Recorded by Execute; the choice to force the win animation is made there.
  /// </summary>
  public bool m_IsCasino;

  public GameObject m_AddendBossObj;

  public UISprite m_AddendbossReward;

  /// <summary>
  /// Destination for PHASE_END; stays NONE unless a navigation button was pressed.
  /// </summary>
  private BattleReportWnd.CALLING_WND m_CallingWnd;

  /// <summary>
  /// Current step of ExecutePhase; Init resets it to PHASE_BASE.
  /// </summary>
  private BattleReportWnd.PHASE_TYPE m_PhaseValue = BattleReportWnd.PHASE_TYPE.PHASE_BASE;

  /// <summary>
  /// Screens the report can hand over to; NONE only finishes the battle.
  /// </summary>
  private enum CALLING_WND : byte
  {
    NONE,
    MAIN_WND,
    HERO_WND,
    WORK_SHOP_WND,
    QUEST_WND,
    MELTING_POT_WND
  }

  /// <summary>
  /// Steps of ExecutePhase, numbered from 1 so that BASE is 1.
  /// </summary>
  private enum PHASE_TYPE : byte
  {
    PHASE_BASE = 1,
    PHASE_FINAL,
    PHASE_ADD_FRIEND,
    PHASE_END,
    PHASE_FB_SHARE
  }
}
