/*
 * Runs scripted tutorial groups on one shared window. ShowNewHand loads or reuses that window,
 * takes the step table for a group id from _NEWHAND_.Group, and plays the smallest key first. Each
 * Play call starts WaitNext. WaitNext runs a hook chosen by the current step's group and uOrder,
 * which can wait on battle waves, windows or animations, jump the index, or add touch boxes. It
 * then hands the step to one of four players by its play type and advances m_uPlayIndex. Once the
 * index passes the largest key, ModifyFlag records completion locally and on the server, m_EndDo
 * runs, and the window destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// Fields holding players, buttons and the step table are used without null checks, so the prefab
/// must assign every serialized reference. All tutorials share the single instance kept in m_Self.
/// </summary>
public class NewHandWnd : MonoBehaviour
{
    /// <summary>
    /// Callback with no arguments. It runs once after a group's last step has passed, after
    /// ModifyFlag and before the window is destroyed.
    /// </summary>
    public delegate void EndDo();

    /// <summary>
    /// The one shared instance. Nothing here clears it, but after DestroyImmediate Unity's
    /// overloaded == makes it compare equal to null, which lets ShowNewHand load a fresh window
    /// next time.
    /// </summary>
    public static NewHandWnd m_Self;

    /// <summary>
    /// Steps of the running group, keyed by step index. WaitNext indexes it by m_uPlayIndex without
    /// a check, so every index it reaches must be a key.
    /// </summary>
    public SortedList<uint, _NEWHAND_> m_Group;
    public TalkPlayer m_TalkPlayer;
    public PicPlayer m_PicPlayer;
    public ClickBoxPlayer m_ClickBoxPlayer;
    public OnlyForBattle m_OnlyForBattle;

    /// <summary>
    /// Key of the step WaitNext plays next. It goes up by one after each shown step, and group
    /// hooks can set it forward to skip steps.
    /// </summary>
    public uint m_uPlayIndex;
    /// <summary>
    /// Largest key in m_Group. Play ends the group once m_uPlayIndex goes past it, and ModifyFlag
    /// reads this entry's group.
    /// </summary>
    public uint m_uPlayIndexMax;

    public GameObject m_NextBtn;
    public GameObject m_ReSendBtn;

    /// <summary>
    /// Touch boxes added by AddTouchBox during a step, kept so OnDisable can destroy them later.
    /// </summary>
    private List<GameObject> m_TouchBoxList = new List<GameObject>();

    public EndDo m_EndDo;

    void Start()
    {
        // Start runs before the first frame update, after ShowNewHand has already played the first
        // step. The Next button is therefore bound by the time it can be pressed.
        UIEventListener.Get(m_NextBtn).onClick = PlaySelf;
    }

    /// <summary>
    /// Shows the resend button and routes its clicks to the supplied handler, replacing any earlier
    /// handler. Every step shown by WaitNext hides this button again.
    /// </summary>
    public void OpenResend(UIEventListener.VoidDelegate ResendFunc)
    {
        m_ReSendBtn.SetActive(true);
        UIEventListener.Get(m_ReSendBtn).onClick = ResendFunc;
    }

    public void CloseResend()
    {
        m_ReSendBtn.SetActive(false);
    }

    /// <summary>
    /// Starts group uGroupID on the shared window and plays its first step at once. Calling it
    /// while a group is running reuses the same instance and replaces its group, index and end
    /// callback, which is the case the re-check in Play handles.
    /// </summary>
    public static void ShowNewHand(uint uGroupID, EndDo EndDo = null)
    {
        if (m_Self == null)
        {
            // First use, or after the previous window was destroyed: load the prefab, put it under
            // the main screen and place it at world z -1500.
            m_Self = GData.dataLoadManager.LoadObject("NewHandWnd", "ResGUI/NewHandWnd/").GetComponent<NewHandWnd>();
            m_Self.transform.parent = MainScreen.self.transform;
            m_Self.transform.position = new Vector3(0f, 0f, -1500);
            NGUITools.SetActive(m_Self.gameObject, true);
        }

        MainScreen.self.m_NewHandWnd = m_Self;

        // Assigned before the group lookup, so even an unknown id replaces the stored callback.
        m_Self.m_EndDo = EndDo;

        // The talk player is reset on every call, including when an existing window is reused.
        m_Self.m_TalkPlayer.Init();

        // An unknown group id returns here without playing anything. The window stays open, and
        // m_Group and the index keep their previous values.
        if (_NEWHAND_.Group.ContainsKey(uGroupID))
        {
            m_Self.m_Group = _NEWHAND_.Group[uGroupID];
        }
        else
        {
            return;
        }

        // Playback starts at the smallest key and stops after the largest: for keys 1 to 12 the
        // group plays steps 1 through 12. An empty group would make Min throw
        // InvalidOperationException.
        m_Self.m_uPlayIndex = m_Self.m_Group.Min(r => r.Key);
        m_Self.m_uPlayIndexMax = m_Self.m_Group.Max(r => r.Key);

        // Plays the first step immediately. Later steps come from the Next button or the picture
        // player's callback.
        m_Self.Play();
    }

    /// <summary>
    /// Adapter for UIEventListener, which passes the clicked object. The object is ignored.
    /// </summary>
    public void PlaySelf(GameObject Obj)
    {
        Play();
    }

    /// <summary>
    /// Advances the tutorial by one step. It is reached from ShowNewHand, the Next button and the
    /// picture player's completion callback, so it can be called several times per step. CanNext
    /// drops calls while the talk or click-box player is still busy.
    /// </summary>
    public void Play()
    {
        if (m_uPlayIndex > m_uPlayIndexMax)
        {
            // Completion is recorded before m_EndDo runs, so the callback already sees the updated
            // flag bits in lFlag.
            ModifyFlag();

            // Snapshot of the group, compared after the callback to tell whether the callback
            // started a new group on this window.
            SortedList<uint, _NEWHAND_> tempGroup = m_Group;
            if (m_EndDo != null)
                m_EndDo();

            // This re-checks the group and the index because m_EndDo may call ShowNewHand again on
            // this same instance, which resets m_Group and the index; destroying here in that case
            // would kill the tutorial just started, even one whose only step is already shown.
            if (m_Group == tempGroup && m_uPlayIndex > m_uPlayIndexMax)
                DestroyImmediate(gameObject);

            return;
        }

        // One step per call. If a player is still busy the call does nothing and the index stays
        // put, so the next press tries again.
        if (CanNext())
            StartCoroutine(WaitNext());
    }

    /// <summary>
    /// Runs the pre-step hook for the current step, then shows the step at m_uPlayIndex and
    /// increments the index. Hooks may wait across frames with yield while hiding every player, or
    /// move m_uPlayIndex forward so a later step is shown instead.
    /// </summary>
    IEnumerator WaitNext()
    {
        // The group is read from the step entry itself. m_Group is indexed directly, so a missing
        // key here raises KeyNotFoundException.
        switch ((_NEWHAND_.GROUP)m_Group[m_uPlayIndex].uGroup)
        {
            case _NEWHAND_.GROUP.FIRST_LOGIN_IN:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    // Hides all tutorial UI and waits until the battle preload window is gone
                    // before showing this step.
                    case 5:
                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        while (MainScreen.self.m_BattlePreLoadWnd != null)
                        {
                            yield return null;
                        }

                        break;
                    case 13:
                        // Battle steps let time run (timeScale 1) and hide the tutorial UI. They
                        // poll each frame until the battle reaches the wanted wave and raises
                        // m_bNewHandStop, then freeze time with timeScale 0 so the step appears
                        // over a paused battle. yield return null resumes every frame even at
                        // timeScale 0.
                        Time.timeScale = 1f;

                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        // Only the last two digits of the wave id count. Wave 102 gives 102 % 100
                        // = 2 and passes this test; wave 103 gives 3 and does not.
                        while ((MainScreen.self.m_BattleWnd.m_BattleAction.m_uWaveID % 100) != 2 ||
                            !MainScreen.self.m_BattleWnd.m_bNewHandStop)
                        {
                            yield return null;
                        }

                        // Freezes the battle while the step is on screen. A later battle step, or
                        // ModifyFlag for FIRST_LOGIN_IN, sets time running again.
                        Time.timeScale = 0f;

                        break;
                    case 21:
                        Time.timeScale = 1f;
                        // Unlike step 13, this clears the stop flag first. The wait then needs the
                        // battle to raise it again, rather than passing on the flag left from the
                        // previous stop.
                        MainScreen.self.m_BattleWnd.m_bNewHandStop = false;
                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        while ((MainScreen.self.m_BattleWnd.m_BattleAction.m_uWaveID % 100) != 2 ||
                            !MainScreen.self.m_BattleWnd.m_bNewHandStop)
                        {
                            yield return null;
                        }

                        Time.timeScale = 0f;

                        break;
                    case 24:
                        Time.timeScale = 1f;

                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        // Same wait for wave 3 (for example wave id 203). As in step 13, the flag
                        // is not cleared first, so a flag already raised counts.
                        while ((MainScreen.self.m_BattleWnd.m_BattleAction.m_uWaveID % 100) != 3 ||
                            !MainScreen.self.m_BattleWnd.m_bNewHandStop)
                        {
                            yield return null;
                        }

                        Time.timeScale = 0f;

                        break;
                    case 27:
                        Time.timeScale = 1f;
                        MainScreen.self.m_BattleWnd.m_bNewHandStop = false;
                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        while ((MainScreen.self.m_BattleWnd.m_BattleAction.m_uWaveID % 100) != 3 ||
                            !MainScreen.self.m_BattleWnd.m_bNewHandStop)
                        {
                            yield return null;
                        }

                        Time.timeScale = 0f;

                        break;
                    case 30:
                        Time.timeScale = 1f;

                        MainScreen.self.m_BattleWnd.m_bNewHandStop = false;

                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        // Waits for wave 4 after clearing the stop flag.
                        while ((MainScreen.self.m_BattleWnd.m_BattleAction.m_uWaveID % 100) != 4 ||
                            !MainScreen.self.m_BattleWnd.m_bNewHandStop)
                        {
                            yield return null;
                        }

                        Time.timeScale = 0f;

                        break;
                    case 32:
                        // Lets the battle run for one second, then raises the stop flag and
                        // freezes time itself instead of waiting for a wave.
                        Time.timeScale = 1f;

                        MainScreen.self.m_BattleWnd.m_bNewHandStop = false;

                        // WaitForSeconds counts scaled time, which is why timeScale is set to 1
                        // above. At 0 this wait would never finish.
                        yield return new WaitForSeconds(1);

                        MainScreen.self.m_BattleWnd.m_bNewHandStop = true;

                        Time.timeScale = 0f;

                        break;
                    case 34:
                        Time.timeScale = 1f;
                        MainScreen.self.m_BattleWnd.m_bNewHandStop = false;
                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        while ((MainScreen.self.m_BattleWnd.m_BattleAction.m_uWaveID % 100) != 4 ||
                            !MainScreen.self.m_BattleWnd.m_bNewHandStop)
                        {
                            yield return null;
                        }

                        Time.timeScale = 0f;

                        break;
                    case 37:
                        Time.timeScale = 1f;

                        MainScreen.self.m_BattleWnd.m_bNewHandStop = false;
                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        // Last battle wait, for wave 5 (for example wave id 105).
                        while ((MainScreen.self.m_BattleWnd.m_BattleAction.m_uWaveID % 100) != 5 ||
                            !MainScreen.self.m_BattleWnd.m_bNewHandStop)
                        {
                            yield return null;
                        }

                        Time.timeScale = 0f;

                        break;
                    default:
                        break;
                }

                break;
            case _NEWHAND_.GROUP.TEACH_DRAW_CARD:
                // The draw-card wait has uOrder 17 for these three regions and 19 for the rest.
                // Every other order passes straight through.
                if (GData.CheckCountry_CH() ||
                    GData.CheckCountry_TI() ||
                    GData.CheckCountry_JP())
                {
                    switch (m_Group[m_uPlayIndex].uOrder)
                    {
                        case 17:
                            m_NextBtn.SetActive(false);
                            m_PicPlayer.gameObject.SetActive(false);
                            m_TalkPlayer.gameObject.SetActive(false);
                            m_ClickBoxPlayer.gameObject.SetActive(false);
                            m_OnlyForBattle.gameObject.SetActive(false);

                            // Waits while the draw window is open with its animation set and no
                            // new-hero window has appeared. The wait ends when any of these
                            // changes, including the draw window closing.
                            while (GeneralWnd<DrawCardWnd_New>.m_Self != null &&
                                GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardAnim != null &&
                                GeneralWnd<NewHeroWnd>.m_Self == null)
                            {
                                yield return null;
                            }

                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (m_Group[m_uPlayIndex].uOrder)
                    {
                        case 19:
                            m_NextBtn.SetActive(false);
                            m_PicPlayer.gameObject.SetActive(false);
                            m_TalkPlayer.gameObject.SetActive(false);
                            m_ClickBoxPlayer.gameObject.SetActive(false);
                            m_OnlyForBattle.gameObject.SetActive(false);

                            while (GeneralWnd<DrawCardWnd_New>.m_Self != null &&
                                GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardAnim != null &&
                                GeneralWnd<NewHeroWnd>.m_Self == null)
                            {
                                yield return null;
                            }

                            break;
                        default:
                            break;
                    }
                }

                break;
            case _NEWHAND_.GROUP.TEACH_HERO_RANK_UP:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 1:
                        // Picks the first owned hero out of 1003, 1001 and 1002, in that order.
                        var tempDBHeroData = GData.PlayerParams.FindHero(1003);
                        if (tempDBHeroData == null)
                        {
                            tempDBHeroData = GData.PlayerParams.FindHero(1001);
                            if (tempDBHeroData == null)
                            {
                                tempDBHeroData = GData.PlayerParams.FindHero(1002);
                            }
                        }

                        // With none of those heroes, the tutorial jumps to step key 11.
                        if (tempDBHeroData == null)
                        {
                            m_uPlayIndex = 11;
                        }
                        else
                        {
                            // If the present item is already owned, the index is left alone and
                            // the current step plays as usual. Otherwise the hero's rank-up items
                            // decide between steps 5 and 11.
                            var tempItemData = GData.PlayerParams.FindItem(_NEWHAND_.RankUpPresentItemID);
                            if (tempItemData == null)
                            {
                                _HERODATA_ tempHeroData = _HERODATA_.GetData(tempDBHeroData.uXID);
                                if (tempHeroData == null)
                                {
                                    m_uPlayIndex = 11;
                                }
                                else
                                {
                                    // Assumes step 5, then falls back to 11 if any required item
                                    // is short.
                                    m_uPlayIndex = 5;

                                    for (int i = 0; i < tempHeroData.uRankUpItems.Length; i++)
                                    {
                                        // Items with no item data are ignored rather than counted
                                        // as missing.
                                        if (_ITEMDATA_.GetData(tempHeroData.uRankUpItems[i]) == null)
                                        {
                                            continue;
                                        }

                                        DB_ITEM_DATA tempDBItemData = GData.PlayerParams.FindItem(tempHeroData.uRankUpItems[i]);

                                        // Example: required counts {3, 1} while owning 2 of the
                                        // first item gives 2 < 3. The index becomes 11 and the
                                        // loop stops.
                                        if (tempDBItemData == null ||
                                            tempDBItemData.uNum < tempHeroData.nRankUpItemNum[i])
                                        {
                                            m_uPlayIndex = 11;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        break;
                    case 5:
                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        // The two loops run in this order: first wait for the alert window to
                        // appear, then for it to close. With only the second loop, the step would
                        // pass before the alert ever opened.
                        while (GeneralWnd<AlertWnd>.m_Self == null)
                        {
                            yield return null;
                        }
                        while (GeneralWnd<AlertWnd>.m_Self != null)
                        {
                            yield return null;
                        }

                        break;
                    case 10:
                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        // waiting for rank up animation
                        while (GeneralWnd<HeroRankUpWnd>.m_Self != null &&
                            (GeneralWnd<HeroRankUpWnd>.m_Self.m_AnimTextParent.gameObject.activeInHierarchy ||
                            GeneralWnd<HeroRankUpWnd>.m_Self.m_bPlayAnim))
                        {
                            yield return null;
                        }

                        break;
                    default:
                        // Other steps of this group are shown one frame later.
                        yield return null;
                        break;
                }

                break;
            case _NEWHAND_.GROUP.FIRST_EQUIP:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 1:
                        // Same routing as the rank-up tutorial, keyed on the main hero. No main
                        // hero or no hero data jumps to 30, otherwise step 5, and owning the
                        // present item leaves the index unchanged.
                        var tempDBHeroData = GData.PlayerParams.FindMainHero();
                        if (tempDBHeroData == null)
                        {
                            m_uPlayIndex = 30;
                        }
                        else
                        {
                            var tempItemData = GData.PlayerParams.FindItem(_NEWHAND_.EquipUpgradePresentItemID);
                            if (tempItemData == null)
                            {
                                _HERODATA_ tempHeroData = _HERODATA_.GetData(tempDBHeroData.uXID);
                                if (tempHeroData == null)
                                {
                                    m_uPlayIndex = 30;
                                }
                                else
                                {
                                    m_uPlayIndex = 5;
                                }
                            }
                        }

                        break;
                    case 5:
                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        while (GeneralWnd<AlertWnd>.m_Self == null)
                        {
                            yield return null;
                        }
                        while (GeneralWnd<AlertWnd>.m_Self != null)
                        {
                            yield return null;
                        }

                        break;
                    default:
                        yield return null;
                        break;
                }

                break;
            case _NEWHAND_.GROUP.TEACH_BATTLE_LOSE:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 10:
                        m_NextBtn.SetActive(false);
                        m_PicPlayer.gameObject.SetActive(false);
                        m_TalkPlayer.gameObject.SetActive(false);
                        m_ClickBoxPlayer.gameObject.SetActive(false);
                        m_OnlyForBattle.gameObject.SetActive(false);

                        // Waits until the second section of the melting pot window is hidden.
                        while (MainScreen.self.m_MeltingPotWnd.m_Section[1].gameObject.activeSelf)
                        {
                            yield return null;
                        }

                        break;
                    default:
                        break;
                }

                break;
            case _NEWHAND_.GROUP.QUEST_SERIES:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 2:
                        // Opens the main window before this step is shown.
                        MainScreen.self.OpenMainWnd();
                        break;
                    default:
                        break;
                }

                break;
            case _NEWHAND_.GROUP.LEVELUP_SERIES:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 2:
                        // Opens the hero window before this step is shown, the same as for
                        // RANKUP_SERIES below.
                        MainScreen.self.OpenHeroWnd();
                        break;
                    default:
                        break;
                }

                break;
            case _NEWHAND_.GROUP.RANKUP_SERIES:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 2:
                        MainScreen.self.OpenHeroWnd();
                        break;
                    default:
                        break;
                }

                break;
            case _NEWHAND_.GROUP.GUILD_MISSION_SYSTEM_GUIDE:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 14:
                        // Shows the guild mission window's click boxes, skipping entries whose
                        // gameObject is null. ModifyFlag destroys them when this group ends.
                        foreach (var sprite in GeneralWnd<GuildMissionWnd>.m_Self.m_SnakeClickBoxes)
                        {
                            if (sprite.gameObject != null)
                            {
                                sprite.gameObject.SetActive(true);
                            }
                        }
                        break;
                    default:
                        break;
                }

                break;
            case _NEWHAND_.GROUP.PRINCESS_SYSTEM_GUIDE:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 14:
                        // Starts at 1, so the first goto button gets no touch box. Each box is
                        // offset (-90, 60, -100) and scaled (180, 150, 1) in its button's local
                        // space.
                        for (int i = 1; i < GeneralWnd<PrincessWnd>.m_Self.m_GotoBtns.Length; i++)
                        {
                            AddTouchBox(GeneralWnd<PrincessWnd>.m_Self.m_GotoBtns[i].transform,
                                new Vector3(-90f, 60f, -100f),
                                new Vector3(180f, 150f, 1f));
                        }
                        break;
                    case 15:
                        // The next step removes the touch boxes by calling OnDisable directly. The
                        // component itself stays enabled.
                        OnDisable();
                        break;
                    default:
                        break;
                }
                break;
            case _NEWHAND_.GROUP.HIT_WALL_MIDDLE:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 10:
                        // Adds one touch box per skill object, offset (-75, 75, -100) and scaled
                        // (150, 150, 1) in that object's local space.
                        foreach (var tempSkillObj in GeneralWnd<SkillAssignWnd>.m_Self.m_SkillObjList.Values.ToList())
                        {
                            AddTouchBox(tempSkillObj.transform, 
                                new Vector3(-75, 75, -100), 
                                new Vector3(150, 150, 1));
                        }
                        break;
                    case 11:
                        OnDisable();
                        break;
                    default:
                        break;
                }
                break;
            case _NEWHAND_.GROUP.OPEN_REVIEW:
                switch (m_Group[m_uPlayIndex].uOrder)
                {
                    case 7:
                        // With community sharing switched off, step 8 is shown instead of this
                        // one. If key 8 is missing, nothing is shown and the index does not move.
                        if (!GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.COMMUNITY_SHARE_BUTTON))
                        {
                            m_uPlayIndex = 8;
                        }
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }

        // The key check matters after a hook jumped. If the new index is not a key, nothing is
        // shown and the index is not incremented. The next Play then ends the group only if that
        // index is past the maximum; otherwise WaitNext looks up the missing key.
        if (m_Group.ContainsKey(m_uPlayIndex))
        {
            // Each play type shows one player and hides the others and the resend button. A play
            // type not listed here shows nothing, yet the index still advances.
            switch (m_Group[m_uPlayIndex].PlayType)
            {
                case _NEWHAND_.PLAY_TYPE.PIC:
                    m_NextBtn.SetActive(true);
                    m_OnlyForBattle.gameObject.SetActive(false);
                    m_ClickBoxPlayer.gameObject.SetActive(false);
                    m_TalkPlayer.gameObject.SetActive(false);
                    m_ReSendBtn.SetActive(false);
                    // The picture player gets Play as a callback, so it can advance the tutorial
                    // by itself. The Next button stays visible as well.
                    m_PicPlayer.Play(m_Group[m_uPlayIndex], Play);
                    break;
                case _NEWHAND_.PLAY_TYPE.WORD:
                    m_NextBtn.SetActive(true);
                    m_OnlyForBattle.gameObject.SetActive(false);
                    m_ClickBoxPlayer.gameObject.SetActive(false);
                    m_PicPlayer.gameObject.SetActive(false);
                    m_ReSendBtn.SetActive(false);
                    // No callback is passed for word and click steps. A Next press advances them,
                    // and CanNext refuses it while that player's m_bIsPlaying is set.
                    m_TalkPlayer.Play(m_Group[m_uPlayIndex]);
                    break;
                case _NEWHAND_.PLAY_TYPE.CLICK:
                    m_NextBtn.SetActive(true);
                    m_OnlyForBattle.gameObject.SetActive(false);
                    m_PicPlayer.gameObject.SetActive(false);
                    m_TalkPlayer.gameObject.SetActive(false);
                    m_ReSendBtn.SetActive(false);
                    m_ClickBoxPlayer.Play(m_Group[m_uPlayIndex]);
                    break;
                case _NEWHAND_.PLAY_TYPE.ONLY_FOR_BATTLE:
                    // Battle-only steps hide the Next button, and no callback is passed here.
                    m_NextBtn.SetActive(false);
                    m_PicPlayer.gameObject.SetActive(false);
                    m_TalkPlayer.gameObject.SetActive(false);
                    m_ClickBoxPlayer.gameObject.SetActive(false);
                    m_ReSendBtn.SetActive(false);
                    m_OnlyForBattle.Play(m_Group[m_uPlayIndex]);
                    break;
            }

            // After the increment the index points at the next key. Once it passes
            // m_uPlayIndexMax, the next Play ends the group. Example: with keys 1 to 3, showing
            // step 3 leaves the index at 4, and the next call finishes.
            m_uPlayIndex++;
        }
    }

    /// <summary>
    /// Marks the finished group. Most groups own one bit of the 64-bit flag; it is OR-ed into the
    /// local lFlag and sent as the add field of a C2M_ModifyFlag packet. Groups not listed return
    /// without sending anything.
    /// </summary>
    private void ModifyFlag()
    {
        var tempMsg = new C2M_ModifyFlag();

        // Uses the entry at m_uPlayIndexMax, so the last step's uGroup decides which bit is set.
        switch ((_NEWHAND_.GROUP)(m_Group[m_uPlayIndexMax].uGroup))
        {
            case _NEWHAND_.GROUP.CREATE_ROLE_SUCCESS:
                // Each add carries just one bit; for example 1L << 5 = 32. Local lFlag and the
                // packet always get the same bit in one case.
                tempMsg.add = 1L << 1;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 1;
                break;
            case _NEWHAND_.GROUP.FIRST_TEAM_EDIT:
                tempMsg.add = 1L << 2;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 2;
                break;
            case _NEWHAND_.GROUP.FIRST_LOGIN_IN:
                // This group has no bit. It only undoes the timeScale 0 left by its battle steps,
                // and the packet is still posted with add unset.
                Time.timeScale = 1f;
                break;
            case _NEWHAND_.GROUP.BATTLE:
                tempMsg.add = 1L << 3;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 3;
                break;
            case _NEWHAND_.GROUP.MAIN_SCREEN:
                tempMsg.add = 1L << 4;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 4;
                break;
            case _NEWHAND_.GROUP.FIRST_DRAW_CARD:
                tempMsg.add = 1L << 5;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 5;
                break;
            case _NEWHAND_.GROUP.SECOND_TEAM_EDIT:
                tempMsg.add = 1L << 6;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 6;
                break;
            case _NEWHAND_.GROUP.SECOND_MAP_WND:
                tempMsg.add = 1L << 7;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 7;
                break;
            case _NEWHAND_.GROUP.FIRST_ACYIVITY:
                tempMsg.add = 1L << 8;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 8;
                break;
            case _NEWHAND_.GROUP.FIRST_HERO_LV_UP:
                tempMsg.add = 1L << 9;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 9;
                break;
            case _NEWHAND_.GROUP.FIRST_HERO_RANK_UP:
                tempMsg.add = 1L << 10;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 10;
                break;
            case _NEWHAND_.GROUP.FIRST_EQUIP:
                tempMsg.add = 1L << 11;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 11;
                break;
            case _NEWHAND_.GROUP.FIRST_SELL_HERO:
                tempMsg.add = 1L << 12;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 12;
                break;
            case _NEWHAND_.GROUP.FIRST_EAT_HERO:
                tempMsg.add = 1L << 13;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 13;
                break;
            case _NEWHAND_.GROUP.FIRST_ADVANTURE:
                tempMsg.add = 1L << 14;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 14;
                break;
            case _NEWHAND_.GROUP.FIRST_WORKSHOP:
                tempMsg.add = 1L << 15;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 15;
                break;
            case _NEWHAND_.GROUP.FIRST_GUILD_WND:
                tempMsg.add = 1L << 16;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 16;
                break;
            case _NEWHAND_.GROUP.FIRST_MONEY_TREE:
                tempMsg.add = 1L << 17;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 17;
                break;
            case _NEWHAND_.GROUP.FIRST_QUEST:
                tempMsg.add = 1L << 18;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 18;
                break;
            case _NEWHAND_.GROUP.FIRST_ACHIEVEMENT:
                tempMsg.add = 1L << 19;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 19;
                break;
            case _NEWHAND_.GROUP.FIRST_EQUIP_UPGRADE:
                tempMsg.add = 1L << 20;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 20;
                break;
            case _NEWHAND_.GROUP.FIRST_EQUIP_CHANGE:
                tempMsg.add = 1L << 21;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 21;
                break;
            case _NEWHAND_.GROUP.FIRST_HERO_LV_UP_SUCCESS:
                tempMsg.add = 1L << 22;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 22;
                break;
            case _NEWHAND_.GROUP.FIRST_EAT_HERO_SUCCESS:
                tempMsg.add = 1L << 23;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 23;
                break;
            case _NEWHAND_.GROUP.FIRST_JOIN_GUILD_SUCCESS:
                tempMsg.add = 1L << 24;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 24;
                break;
            case _NEWHAND_.GROUP.FIRST_START_ADVANTURE:
                tempMsg.add = 1L << 25;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 25;
                break;
            case _NEWHAND_.GROUP.FIRST_FINISH_QUEST:
                tempMsg.add = 1L << 26;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 26;
                break;
            case _NEWHAND_.GROUP.LV_2:
                tempMsg.add = 1L << 27;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 27;
                break;
            case _NEWHAND_.GROUP.LV_5:
                tempMsg.add = 1L << 28;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 28;
                break;
            case _NEWHAND_.GROUP.LV_10:
                tempMsg.add = 1L << 29;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 29;
                break;
            case _NEWHAND_.GROUP.LV_20:
                tempMsg.add = 1L << 30;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 30;
                break;
            case _NEWHAND_.GROUP.LV_30:
                tempMsg.add = 1L << 31;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 31;
                break;
            case _NEWHAND_.GROUP.LV_40:
                // From here the shifts exceed 31 bits, which is why the literal is 1L. 1L << 32 =
                // 4294967296, while an int 1 << 32 would wrap back to 1.
                tempMsg.add = 1L << 32;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 32;
                break;
            case _NEWHAND_.GROUP.LV_50:
                tempMsg.add = 1L << 33;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 33;
                break;
            case _NEWHAND_.GROUP.TEACH_DRAW_CARD:
                tempMsg.add = 1L << 34;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 34;
                break;
            case _NEWHAND_.GROUP.FIRST_INVITE_CODE:
                {
                    tempMsg.add = 1L << 35;
                    GData.PlayerParams.m_SelfData.lFlag |= 1L << 35;

                    // Besides the bit, reports a tutorial completion event to AppsFlyer with the
                    // login id and the stored server index.
                    var tempDic = new Dictionary<string, string>();
                    tempDic.Add("af_tutorial_completion", "success");
                    tempDic.Add("playerID", GData.PlayerParams.m_SelfData.login_id.ToString());
                    tempDic.Add("world", PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX).ToString());
                    AppsFlyer.trackRichEvent("af_tutorial_completion", tempDic);
                    break;
                }
            case _NEWHAND_.GROUP.TEACH_HERO_RANK_UP:
                tempMsg.add = 1L << 36;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 36;
                break;
            case _NEWHAND_.GROUP.TEACH_BATTLE_LOSE:
                tempMsg.add = 1L << 37;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 37;
                break;
            case _NEWHAND_.GROUP.QUEST_SERIES:
                {
                    // Series groups count completions in PlayerPrefs, where GetInt gives 0 for a
                    // missing key, and set their bit only on the third. A stored 2 becomes 3 and
                    // bit 43 is set. Other completions post the packet with add unset; a fourth
                    // gives 4, so the bit is not sent again.
                    int tempTimes = PlayerPrefs.GetInt("ESTSNewHandQuestTimes");
                    PlayerPrefs.SetInt("ESTSNewHandQuestTimes", tempTimes + 1);

                    if (tempTimes + 1 == 3)
                    {
                        tempMsg.add = 1L << 43;
                        GData.PlayerParams.m_SelfData.lFlag |= 1L << 43;
                    }

                    break;
                }
            case _NEWHAND_.GROUP.LEVELUP_SERIES:
                {
                    int tempTimes = PlayerPrefs.GetInt("ESTSNewHandLevelUpTimes");
                    PlayerPrefs.SetInt("ESTSNewHandLevelUpTimes", tempTimes + 1);

                    if (tempTimes + 1 == 3)
                    {
                        tempMsg.add = 1L << 44;
                        GData.PlayerParams.m_SelfData.lFlag |= 1L << 44;
                    }
                }
                break;
            case _NEWHAND_.GROUP.RANKUP_SERIES:
                {
                    int tempTimes = PlayerPrefs.GetInt("ESTSNewHandRankUpTimes");
                    PlayerPrefs.SetInt("ESTSNewHandRankUpTimes", tempTimes + 1);

                    if (tempTimes + 1 == 3)
                    {
                        tempMsg.add = 1L << 45;
                        GData.PlayerParams.m_SelfData.lFlag |= 1L << 45;
                    }
                }
                break;
            case _NEWHAND_.GROUP.PVP_SYSTEM_GUIDE:
                // Bit values are not in case order here (38, 40, 41, 42, then 39 below). Check the
                // existing values before giving a new group a bit.
                tempMsg.add = 1L << 38;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 38;
                break;
            case _NEWHAND_.GROUP.PVE_SYSTEM_GUIDE:
                tempMsg.add = 1L << 40;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 40;
                break;
            case _NEWHAND_.GROUP.PRINCESS_SYSTEM_GUIDE:
                tempMsg.add = 1L << 41;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 41;
                break;
            case _NEWHAND_.GROUP.GUILD_MISSION_SYSTEM_GUIDE:
                tempMsg.add = 1L << 42;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 42;
                // Destroys the click boxes that step 14 of this group's hook in WaitNext switched
                // on.
                foreach (var sprite in GeneralWnd<GuildMissionWnd>.m_Self.m_SnakeClickBoxes)
                {
                    if (sprite.gameObject != null)
                    {
                        GameObject.DestroyImmediate(sprite.gameObject);
                    }
                }
                break;
            case _NEWHAND_.GROUP.EXPLODE_SYSTEM_GUIDE:
                tempMsg.add = 1L << 39;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 39;
                break;
            case _NEWHAND_.GROUP.GUILD_MISSION_CLEAR_GUIDE:
                // Only a local PlayerPrefs marker, with no flag bit, though the packet is still
                // posted.
                PlayerPrefs.SetInt("GuildMissionComplite", 1);
                break;
            case _NEWHAND_.GROUP.FIRST_ADD_FRIEND:
                tempMsg.add = 1L << 46;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 46;
                break;
            case _NEWHAND_.GROUP.BOSS_FIGHT_GUIDE:
                tempMsg.add = 1L << 47;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 47;
                break;
            case _NEWHAND_.GROUP.UNDERGROUND_PVP_GUIDE:
                tempMsg.add = 1L << 48;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 48;
                break;
            case _NEWHAND_.GROUP.HIT_WALL_FIRST:
                tempMsg.add = 1L << 49;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 49;
                break;
            case _NEWHAND_.GROUP.HIT_WALL_MIDDLE:
                tempMsg.add = 1L << 50;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 50;
                break;
            case _NEWHAND_.GROUP.HIT_WALL_FINAL:
                tempMsg.add = 1L << 51;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 51;
                break;
            case _NEWHAND_.GROUP.IMMEDIATE_FIRST:
                tempMsg.add = 1L << 52;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 52;
                break;
            case _NEWHAND_.GROUP.IMMEDIATE_MIDDLE:
                tempMsg.add = 1L << 53;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 53;
                break;
            case _NEWHAND_.GROUP.IMMEDIATE_FINAL:
                tempMsg.add = 1L << 54;
                GData.PlayerParams.m_SelfData.lFlag |= 1L << 54;
                break;
            default:
                // Unlisted groups send nothing.
                return;
        }

        NetworkTask.PostPacket(tempMsg);
    }

    /// <summary>
    /// True when neither the talk player nor the click-box player is playing. The picture and
    /// battle players are not checked.
    /// </summary>
    public bool CanNext()
    {
        return !m_TalkPlayer.m_bIsPlaying && !m_ClickBoxPlayer.m_bIsPlaying;
    }

    /// <summary>
    /// Static, yet it records the box on m_Self, so a window must already exist. The TouchBox
    /// prefab is parented to the target and placed by local position and scale, so it follows that
    /// object and is sized in its space.
    /// </summary>
    public static void AddTouchBox(Transform parent,
        Vector3 localPos, Vector3 localScale)
    {
        var tempGameObject = GData.dataLoadManager.LoadObject("TouchBox", "ResGUI/NewHandWnd");
        tempGameObject.transform.parent = parent;
        tempGameObject.transform.localPosition = localPos;
        tempGameObject.transform.localScale = localScale;
        tempGameObject.SetActive(true);
        m_Self.m_TouchBoxList.Add(tempGameObject);
    }

    /// <summary>
    /// Unity calls this when the component is disabled or destroyed, and steps also call it
    /// directly. In both cases every tracked touch box is destroyed.
    /// </summary>
    public void OnDisable()
    {
        foreach (var tempObj in m_TouchBoxList)
        {
            GameObject.DestroyImmediate(tempObj.gameObject);
        }

        // Clearing the list keeps later calls from destroying the same boxes again.
        m_TouchBoxList.Clear();
    }
}
