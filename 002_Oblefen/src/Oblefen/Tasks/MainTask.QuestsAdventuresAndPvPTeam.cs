/*
 * Handles server replies for battle invites, achievement and quest completion, quest updates,
 * adventures, daily gifts, in-app billing and PvP teams. Each handler builds a message object,
 * unpacks protocol.Data into it, writes the results into the shared GData.PlayerParams state, and
 * then refreshes only the windows that are open, found through their static m_Self or
 * MainScreen.self references. Player data is always written before ReFreshUIData or a window
 * refresh runs, so the refreshed views read the new values. Failure results are shown with
 * SendNote and a string id, or by sending the player to GoToChargePoint. After a quest reward
 * alert closes, a callback chain runs: LvUpShow opens LvUpTip, then IsQuestNewHandEndDoLvUpNewHand
 * runs, then CheckLvUpNewHand shows at most one level guide.
 */
namespace Oblefen.Tasks
{
    using TELRELIN;
    using TELRELIN.GameData;
    using TELRELIN.Network;
    using TELRELIN.Network.Protocols.GameClient.GameServer;
    using TELRELIN.Tasks;
    using TELRELIN.Tasks.Base;
    using Oblefen;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public partial class MainTask : Task
    {
        /// <summary>
        /// Rebuilds the static friend list of InviteFriendBattleWnd from the server's list, keyed
        /// by the invite ID derived from each friend's lFAid. It then updates the invite window if
        /// one exists and closes the guide and reload windows.
        /// </summary>
        public void M2C_GetInviteBattleFriend(ProtocolBase protocol)
        {
            M2C_GetInviteBattleFriend friend = new M2C_GetInviteBattleFriend();
            friend.Unpack(protocol.Data);
            // The list is cleared first, so friends the server no longer sends do not stay in the
            // static dictionary between calls.
            InviteFriendBattleWnd.g_FriendDatas.Clear();
            foreach (CLIENT_FRIEND_DATA friendData in friend.Friends)
            {
                long key = SVR_DEFINE.LoginID2InviteID(friendData.dbFriendData.lFAid);
                // Add would throw on a repeated key, so when two friends map to the same invite ID
                // the first one is kept and the later ones are dropped.
                if (!InviteFriendBattleWnd.g_FriendDatas.ContainsKey(key))
                {
                    InviteFriendBattleWnd.g_FriendDatas.Add(key, friendData);
                }
            }
            if (GeneralWnd<InviteFriendBattleWnd>.m_Self != null)
            {
                GeneralWnd<InviteFriendBattleWnd>.m_Self.ObjShow(true);
                // The stamp is stored only when the window exists, so with no window the previous
                // g_stamp value stays.
                InviteFriendBattleWnd.g_stamp = friend.stamp;
                // Hides the party alert's hero selection view only when a boss fight window, a
                // party alert and its hero select window all exist; each link in that chain is
                // null-checked because any of them may be absent.
                if ((GeneralWnd<BossFightWnd>.m_Self != null) && (GeneralWnd<AlertPartyWnd>.m_Self != null) && (GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.m_HeroSelectWnd != null))
                {
                    GeneralWnd<AlertPartyWnd>.m_Self.m_PartyObj.m_HeroSelectWnd.gameObject.SetActive(false);
                }
            }
            // These two closes run whether or not the invite window was shown, and only after the
            // friend list has been filled.
            if (NewHandWnd.m_Self != null)
            {
                NewHandWnd.m_Self.CloseResend();
            }
            if (GeneralWnd<ReloadWnd>.m_Self != null)
            {
                GeneralWnd<ReloadWnd>.m_Self.CloseResend();
            }
        }

        /// <summary>
        /// Results not listed in the switch fall through and do nothing.
        /// </summary>
        public void M2C_FinishAchievementFunc(ProtocolBase protocol)
        {
            M2C_FinishAchievement achievement = new M2C_FinishAchievement();
            achievement.Unpack(protocol.Data);
            switch (achievement.GetAndSetResult)
            {
                case M2C_FinishAchievement.RESULT.OK:
                    // Resources are applied before ReFreshUIData. The achievement and item updates
                    // follow the refresh, and m_ReloadItem is set after the items are loaded.
                    GData.PlayerParams.SetAccResData(achievement.accResData);
                    this.ReFreshUIData();
                    GData.PlayerParams.UpdateAchievement(achievement.AchievementData);
                    GData.PlayerParams.LoadItemData(achievement.UpdateItem);
                    GData.PlayerParams.m_ReloadItem = true;
                    // The reward note is shown only when both the quest window list and its quest
                    // window exist, so with no quest window the reward is applied with no message.
                    if ((MainScreen.self.m_QuestWndList != null) && (MainScreen.self.m_QuestWndList.m_QuestWnd != null))
                    {
                        MainScreen.self.m_QuestWndList.m_QuestWnd.CloseQuestTip(null);
                        MainScreen.self.m_QuestWndList.m_QuestWnd.RemoveAchievementObj(achievement.AchievementData.XID);
                        // The note is string 0x13f6 followed by the reward text from the
                        // achievement table row for this XID.
                        SendNote(_STRINGDATA_.GetString(0x13f6) + _GAMEDATA_<uint, _ACHIEVEMENT_>.GetData(achievement.AchievementData.XID).GetRewardString(), null);
                    }
                    return;

                case M2C_FinishAchievement.RESULT.DATA_ERROR:
                    // DATA_ERROR uses the same string id as the quest and adventure handlers in
                    // this class.
                    SendNote(0x10d8, null);
                    return;

                case M2C_FinishAchievement.RESULT.NO_ACHIEVEMENT_POINT:
                    SendNote(0x12c7, null);
                    return;

                case M2C_FinishAchievement.RESULT.HAS_FINISH:
                    SendNote(0x12c6, null);
                    return;

                case M2C_FinishAchievement.RESULT.ITEM_LIMIT:
                    SendNote(0xbc1, null);
                    return;
            }
        }

        /// <summary>
        /// Applies a finished quest, then picks how the reward is shown. It is a talk scene when
        /// the tracked quest has an ending talk. Otherwise it is an alert whose callback depends on
        /// whether the player levelled up. Other results show notes or reload quest data.
        /// </summary>
        public void M2C_FinishQuestFunc(ProtocolBase protocol)
        {
            M2C_FinishQuest quest = new M2C_FinishQuest();
            quest.Unpack(protocol.Data);
            switch (quest.GetAndSetResult)
            {
                case M2C_FinishQuest.RESULT.OK:
                {
                    // The old level must be saved before SetAccResDataAndReturnIsLvUp changes the
                    // level. Swapping these lines would store the new level.
                    LvUpTip.n_OldLevel = GData.PlayerParams.m_SelfData.nLevel;
                    // isLvUp decides the alert callback: LvUpShow when the level rose,
                    // IsQuestNewHand otherwise. It is also passed on to the talk window.
                    bool isLvUp = GData.PlayerParams.SetAccResDataAndReturnIsLvUp(quest.accResData);
                    GData.PlayerParams.SetPointsData(quest.aPointsData);
                    GData.PlayerParams.LoadItemData(quest.UpdateItem);
                    GData.PlayerParams.m_ReloadItem = true;
                    GData.PlayerParams.LoadQuestData(quest.UpdateQuestData);
                    this.ReFreshUIData();
                    // Each optional window is refreshed only when it exists, so a closed window
                    // costs nothing and is not created here.
                    if (GeneralWnd<InviteRewardWnd>.m_Self != null)
                    {
                        GeneralWnd<InviteRewardWnd>.m_Self.UpdateList();
                    }
                    if (GeneralWnd<ActivityWnd>.m_Self != null)
                    {
                        GeneralWnd<ActivityWnd>.m_Self.UpdateData();
                    }
                    if (GeneralWnd<FBQuestWnd>.m_Self != null)
                    {
                        GeneralWnd<FBQuestWnd>.m_Self.Refresh();
                    }
                    // Quest list present and quest window present: talk or alert, then close the
                    // tip and reload the list. Quest list present but no quest window: an alert is
                    // shown only when the list is active and no QuestWnd exists, otherwise there
                    // is no reward message at all. No quest list: alert only.
                    if (MainScreen.self.m_QuestWndList != null)
                    {
                        if (MainScreen.self.m_QuestWndList.m_QuestWnd != null)
                        {
                            if (MainScreen.self.m_QuestWndList.m_QuestWnd.m_QuestTarget != null)
                            {
                                // The ending-talk id comes from the quest table row of the quest
                                // the window currently targets, not from the finished quest in the
                                // packet.
                                _QUESTDATA_ questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(MainScreen.self.m_QuestWndList.m_QuestWnd.m_QuestTarget.m_QuestDBData.uQuestID);
                                if (questData.uEDTalk != 0)
                                {
                                    // The talk window is loaded from the ResGUI/TalkWnd prefab on
                                    // first need. It is parented under MainScreen at
                                    // m_TalkWndLocPos and then reused on later calls.
                                    if (MainScreen.self.m_TalkWnd == null)
                                    {
                                        MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
                                        MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
                                        MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;
                                        NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
                                    }
                                    MainScreen.self.m_TalkWnd.ObjShow(true);
                                    // With an ending talk, no alert is created here. The level-up
                                    // flag and the reward string go to MainTalkPlay instead.
                                    MainScreen.self.m_TalkWnd.MainTalkPlay(questData.uEDTalk, null, false, isLvUp, quest.pRewardString);
                                }
                                else if (!isLvUp)
                                {
                                    // Every reward alert in this method uses the same text: string
                                    // 0x13f6 plus quest.pRewardString. It sits on the main panel
                                    // at z = -1500. Only the callback differs.
                                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(0x13f6) + quest.pRewardString, new AlertWnd.OnCallBack(this.IsQuestNewHand), false);
                                }
                                else
                                {
                                    AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(0x13f6) + quest.pRewardString, new AlertWnd.OnCallBack(this.LvUpShow), false);
                                }
                            }
                            else if (!isLvUp)
                            {
                                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(0x13f6) + quest.pRewardString, new AlertWnd.OnCallBack(this.IsQuestNewHand), false);
                            }
                            else
                            {
                                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(0x13f6) + quest.pRewardString, new AlertWnd.OnCallBack(this.LvUpShow), false);
                            }
                            // Runs after each of the three branches above, so the tip is closed
                            // and the list reloaded whether a talk or an alert was shown.
                            MainScreen.self.m_QuestWndList.m_QuestWnd.CloseQuestTip(null);
                            MainScreen.self.m_QuestWndList.m_QuestWnd.UpdateQuestList();
                        }
                        else if (MainScreen.self.m_QuestWndList.gameObject.activeInHierarchy && (GeneralWnd<QuestWnd>.m_Self == null))
                        {
                            // The guide quest is set before the alert, and this happens in both
                            // level-up cases.
                            MainScreen.self.m_QuestWndList.SetGuideQuest();
                            if (isLvUp)
                            {
                                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(0x13f6) + quest.pRewardString, new AlertWnd.OnCallBack(this.LvUpShow), false);
                            }
                            else
                            {
                                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(0x13f6) + quest.pRewardString, new AlertWnd.OnCallBack(this.IsQuestNewHand), false);
                            }
                        }
                    }
                    else if (!isLvUp)
                    {
                        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(0x13f6) + quest.pRewardString, new AlertWnd.OnCallBack(this.IsQuestNewHand), false);
                    }
                    else
                    {
                        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(0x13f6) + quest.pRewardString, new AlertWnd.OnCallBack(this.LvUpShow), false);
                    }
                    return;
                }
                case M2C_FinishQuest.RESULT.DATA_ERROR:
                    SendNote(0x10d8, null);
                    return;

                case M2C_FinishQuest.RESULT.UNACCOMPLISH:
                    SendNote(0x12c7, null);
                    return;

                case M2C_FinishQuest.RESULT.HAS_FINISH:
                    SendNote(0x12c6, null);
                    return;

                case M2C_FinishQuest.RESULT.ITEM_LIMIT:
                    SendNote(0xbc1, null);
                    return;

                // UPDATE reloads quest and background-event data, then opens the quest list. It
                // also registers the list with the back keys under the main window.
                case M2C_FinishQuest.RESULT.UPDATE:
                    GData.PlayerParams.LoadQuestData(quest.UpdateQuestData);
                    GData.PlayerParams.LoadBKEvent(quest.BKEventData);
                    MainScreen.self.OpenQuestListWnd();
                    MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.QUEST_LIST_WND);
                    return;

                // Same data reload as UPDATE, but no window is opened.
                case M2C_FinishQuest.RESULT.UPDATE_DATA_ONLY:
                    GData.PlayerParams.LoadQuestData(quest.UpdateQuestData);
                    GData.PlayerParams.LoadBKEvent(quest.BKEventData);
                    return;

                default:
                    return;
            }
        }

        /// <summary>
        /// Quest data is always reloaded. Background events are reloaded only when update_type is
        /// 1.
        /// </summary>
        public void M2C_UpdateQuestFunc(ProtocolBase protocol)
        {
            M2C_UpdateQuest quest = new M2C_UpdateQuest();
            quest.Unpack(protocol.Data);
            GData.PlayerParams.LoadQuestData(quest.UpdateQuestData);
            if (quest.update_type == 1)
            {
                GData.PlayerParams.LoadBKEvent(quest.BKEventData);
            }
            // m_bUpdateQuestData is a one-shot flag: it is cleared before UpdateEventWnd, so the
            // event window is refreshed once for each time the flag is set.
            if (MainScreen.self.m_bUpdateQuestData)
            {
                MainScreen.self.m_bUpdateQuestData = false;
                MainScreen.self.UpdateEventWnd();
            }
            // With QuestWnd open, only the quest tip is updated while a raid result window is
            // showing. Otherwise ToGetReward runs.
            if (GeneralWnd<QuestWnd>.m_Self != null)
            {
                if (GeneralWnd<RaidsResultWnd>.m_Self != null)
                {
                    GeneralWnd<QuestWnd>.m_Self.UpdateQuestTip();
                }
                else
                {
                    GeneralWnd<QuestWnd>.m_Self.ToGetReward();
                }
            }
        }

        /// <summary>
        /// Alert callback for rewards without a level-up. It shows guide 0x1c only while the
        /// FIRST_FINISH_QUEST flag is unset.
        /// </summary>
        public void IsQuestNewHand()
        {
            if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_FINISH_QUEST))
            {
                NewHandWnd.ShowNewHand(0x1c, null);
            }
        }

        /// <summary>
        /// Level-up path: if the first-quest guide is still pending, it is shown with
        /// CheckLvUpNewHand as its end callback, so the two guides run in sequence. If the guide is
        /// done, the level check runs at once.
        /// </summary>
        private void IsQuestNewHandEndDoLvUpNewHand()
        {
            if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_FINISH_QUEST))
            {
                NewHandWnd.ShowNewHand(0x1c, new NewHandWnd.EndDo(this.CheckLvUpNewHand));
            }
            else
            {
                this.CheckLvUpNewHand();
            }
        }

        /// <summary>
        /// Checks the thresholds in ascending order and shows only the first guide whose flag is
        /// unset and whose level is reached. Example: at level 12 with LV_2 and LV_5 set but LV_10
        /// unset, guide 0x1f shows. If LV_2 were also unset, 0x1d would show instead and LV_10
        /// would wait for a later call. Above level 50 with all flags set, nothing shows.
        /// </summary>
        public void CheckLvUpNewHand()
        {
            int nLevel = GData.PlayerParams.m_SelfData.nLevel;
            if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_2) && (nLevel >= 2))
            {
                NewHandWnd.ShowNewHand(0x1d, null);
            }
            else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_5) && (nLevel >= 5))
            {
                NewHandWnd.ShowNewHand(30, null);
            }
            else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_10) && (nLevel >= 10))
            {
                NewHandWnd.ShowNewHand(0x1f, null);
            }
            else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_20) && (nLevel >= 20))
            {
                NewHandWnd.ShowNewHand(0x20, null);
            }
            else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_30) && (nLevel >= 30))
            {
                NewHandWnd.ShowNewHand(0x21, null);
            }
            else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_40) && (nLevel >= 40))
            {
                NewHandWnd.ShowNewHand(0x22, null);
            }
            else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.LV_50) && (nLevel >= 50))
            {
                NewHandWnd.ShowNewHand(0x23, null);
            }
        }

        /// <summary>
        /// Opens the level-up tip and hands it IsQuestNewHandEndDoLvUpNewHand as its close
        /// callback, which continues the guide chain.
        /// </summary>
        public void LvUpShow()
        {
            LvUpTip.Create(new LvUpTip.CloseDo(this.IsQuestNewHandEndDoLvUpNewHand));
        }

        /// <summary>
        /// On OK, applies the returned hero and removes the adventure stored under cIndex. If the
        /// adventure window exists, it also empties that slot and recounts the adventures.
        /// </summary>
        public void M2C_RemoveAdvantureFunc(ProtocolBase protocol)
        {
            M2C_RemoveAdvanture advanture = new M2C_RemoveAdvanture();
            advanture.Unpack(protocol.Data);
            switch (advanture.GetAndSetResult)
            {
                case M2C_RemoveAdvanture.RESULT.OK:
                {
                    // The single returned hero is wrapped in a one-element array to match
                    // UpdateHeroData.
                    GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { advanture.HeroDBData });
                    GData.PlayerParams.m_AdvantureDatas.Remove(advanture.cIndex);
                    if (MainScreen.self.m_AdvantureWnd != null)
                    {
                        // The slot is found by indexing AdvantureList with cIndex, so the server
                        // index has to be a valid position in that list.
                        MainScreen.self.m_AdvantureWnd.AdvantureList[advanture.cIndex].m_AdvantureDBData = null;
                        MainScreen.self.m_AdvantureWnd.AdvantureList[advanture.cIndex].SetData();
                        MainScreen.self.m_AdvantureWnd.UpdateAdvantureNum();
                    }
                    return;
                }
                case M2C_RemoveAdvanture.RESULT.HERO_ERROR:
                    SendNote(0x10e1, null);
                    return;

                case M2C_RemoveAdvanture.RESULT.NO_ADVANTURE:
                    SendNote(0x10da, null);
                    return;
            }
        }

        /// <summary>
        /// On OK, applies heroes, resources, points and items, frees every finished slot, then
        /// builds one summary note. NOPOINT sends the player to charge points instead of showing a
        /// note.
        /// </summary>
        public void M2C_FinishAdvantureFunc(ProtocolBase protocol)
        {
            M2C_FinishAdvanture advanture = new M2C_FinishAdvanture();
            advanture.Unpack(protocol.Data);
            switch (advanture.GetAndSetResult)
            {
                case M2C_FinishAdvanture.RESULT.OK:
                    GData.PlayerParams.UpdateHeroData(advanture.HeroDatas);
                    GData.PlayerParams.SetAccResData(advanture.accResData);
                    GData.PlayerParams.SetPointsData(advanture.pointsData);
                    GData.PlayerParams.LoadItemData(advanture.UpdateItem);
                    GData.PlayerParams.m_ReloadItem = true;
                    this.ReFreshUIData();
                    // For each finished slot the stored adventure is removed. The slot's hero is
                    // then reloaded from m_HeroDatas by its current lUniqID, so the slot shows the
                    // hero data UpdateHeroData just wrote. This lookup needs the slot to already
                    // hold a hero.
                    foreach (byte index in advanture.cIndexs)
                    {
                        GData.PlayerParams.m_AdvantureDatas.Remove(index);
                        if (MainScreen.self.m_AdvantureWnd != null)
                        {
                            MainScreen.self.m_AdvantureWnd.AdvantureList[index].m_AdvantureDBData = null;
                            MainScreen.self.m_AdvantureWnd.AdvantureList[index].m_HeroDBData = GData.PlayerParams.m_HeroDatas[MainScreen.self.m_AdvantureWnd.AdvantureList[index].m_HeroDBData.lUniqID];
                            MainScreen.self.m_AdvantureWnd.AdvantureList[index].SetData();
                        }
                    }
                    string message = string.Empty;
                    string itemNames = string.Empty;
                    // Item names are joined with a space after each, so two items A and B give "A
                    // B ".
                    foreach (uint itemId in advanture.ItemIDs)
                    {
                        _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemId);
                        itemNames = itemNames + itemData.pName + " ";
                    }
                    // One slot: header plus experience line, with an item line added when items
                    // were given. Several slots: header plus item line only, with no experience
                    // line. Several slots and no items: the message stays empty and no note is
                    // sent.
                    if (advanture.cIndexs.Length == 1)
                    {
                        if (advanture.ItemIDs.Length > 0)
                        {
                            message = _STRINGDATA_.GetString(0x10d4) + string.Format(_STRINGDATA_.GetString(0x10d5), advanture.pExp) + "\n" + string.Format(_STRINGDATA_.GetString(0x10d6), itemNames);
                        }
                        else
                        {
                            message = _STRINGDATA_.GetString(0x10d4) + string.Format(_STRINGDATA_.GetString(0x10d5), advanture.pExp);
                        }
                    }
                    else if (advanture.ItemIDs.Length > 0)
                    {
                        message = _STRINGDATA_.GetString(0x10d4) + string.Format(_STRINGDATA_.GetString(0x10d6), itemNames);
                    }
                    if (message != string.Empty)
                    {
                        SendNote(message, null);
                    }
                    // The adventure count is refreshed once, after all slots are processed.
                    if (MainScreen.self.m_AdvantureWnd != null)
                    {
                        MainScreen.self.m_AdvantureWnd.UpdateAdvantureNum();
                    }
                    return;

                case M2C_FinishAdvanture.RESULT.DATA_ERROR:
                    SendNote(0x10d8, null);
                    return;

                case M2C_FinishAdvanture.RESULT.UNFINISH:
                    SendNote(0x10d7, null);
                    return;

                case M2C_FinishAdvanture.RESULT.NOPOINT:
                    this.GoToChargePoint();
                    return;
            }
        }

        /// <summary>
        /// Stores the daily gift data and sets the static flag that MainWnd reads to show its daily
        /// gift window.
        /// </summary>
        public void M2C_GetDailyGift(ProtocolBase protocol)
        {
            M2C_GetDailyGift packet = new M2C_GetDailyGift();
            packet.Unpack(protocol.Data);
            GData.PlayerParams.UpdateDailyGift(packet);
            MainWnd.m_bShowDailyGiftWnd = true;
        }

        /// <summary>
        /// Runs only on success. It confirms the tokens natively, applies points and account
        /// points, and refreshes the player info. It then removes each confirmed token from the
        /// pending purchase list and the uncashed dictionary, and stores the remaining entries
        /// back.
        /// </summary>
        public void M2C_InAppBilling(ProtocolBase protocol)
        {
            M2C_InAppBilling packet = new M2C_InAppBilling();
            packet.Unpack(protocol.Data);
            if (packet.bSuccess)
            {
                Native.AskToConfirm(packet.pToken);
                GData.PlayerParams.SetPointsData(packet.pointsData);
                GData.PlayerParams.m_SelfData.nAccPoints = packet.nAccPoints;
                MainScreen.self.RefreshPlayerInfo();
                Dictionary< string, BuyPointWnd.BuyPointData> dictionary = GData.PlayerParams.m_UnCashData;
                foreach (string purchaseToken in packet.pToken)
                {
                    // The token is copied to a local for the FindIndex lambda to capture.
                    string token = purchaseToken;
                    // FindIndex returns -1 when no purchase matches, and the range check then
                    // skips RemoveAt. Only the first matching entry is removed for each token.
                    int index = BuyPointWnd.m_Iabs.FindIndex((BuyPointWnd.InAppBilling iab) => iab.pToken == token);
                    if ((index >= 0) && (index < BuyPointWnd.m_Iabs.Count))
                    {
                        BuyPointWnd.m_Iabs.RemoveAt(index);
                    }
                    BuyPointWnd.BuyPointData data;
                    // An entry stored with a null value is not removed, because the test requires
                    // a non-null value.
                    if (dictionary.TryGetValue(token, out data) && (data != null))
                    {
                        dictionary.Remove(token);
                    }
                }
                // The dictionary's remaining values, after the removals above, are passed to
                // UpdateUnCashData as a list.
                GData.PlayerParams.UpdateUnCashData(dictionary.Values.ToList<BuyPointWnd.BuyPointData>());
                // The per-account key is "CheckToUpdatePoint" plus the login id. It is set to
                // "false" and saved at once.
                PlayerPrefs.SetString("CheckToUpdatePoint" + GData.PlayerParams.m_SelfData.login_id.ToString(), "false");
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Groups the seven buff arrays into a dictionary with keys 0 to 6, in the order listed. It
        /// stores the player's PvP data and counts empty hero slots, where a null hero or lUniqID 0
        /// counts as empty. It then either shows defenders or opens the team editor.
        /// </summary>
        public void M2C_GetPvPBattleData(ProtocolBase protocol)
        {
            M2C_GetPvPBattleData data = new M2C_GetPvPBattleData();
            data.Unpack(protocol.Data);
            Dictionary< byte, List<uint>> buffs = new Dictionary<byte, List<uint>>();
            buffs.Add(0, data.dRBuff.ToList<uint>());
            buffs.Add(1, data.dGBuff.ToList<uint>());
            buffs.Add(2, data.dBBuff.ToList<uint>());
            buffs.Add(3, data.dChinaBuff.ToList<uint>());
            buffs.Add(4, data.dIndiaBuff.ToList<uint>());
            buffs.Add(5, data.dJapanBuff.ToList<uint>());
            buffs.Add(6, data.dOtherBuff.ToList<uint>());
            GData.PlayerParams.m_MyPvPBattleData = data.playerPvPData;
            int emptyCount = 0;
            foreach (DB_HERO_DATA heroData in GData.PlayerParams.m_MyPvPBattleData.cHeroDatas)
            {
                if ((heroData == null) || (heroData.lUniqID == 0L))
                {
                    emptyCount++;
                }
            }
            // Defenders are shown only when result is 0, the empty count is not 4, and the hero
            // array is not empty. Example: four slots all empty gives 4, so the editor opens
            // instead.
            if (((data.result == 0) && (emptyCount != 4)) && (GData.PlayerParams.m_MyPvPBattleData.cHeroDatas.Length > 0))
            {
                GData.PlayerParams.m_PvPBattleDefenders = data.defenderPvPDatas;
                if (GeneralWnd<PvPWnd>.m_Self != null)
                {
                    GeneralWnd<PvPWnd>.m_Self.SetDefenders(data.playerPvPData, buffs, data.lChangeBuffTime);
                    // While the guide group at m_uPlayIndexMax is 0x2b, the editor is opened right
                    // after the defenders are set.
                    if ((NewHandWnd.m_Self != null) && (NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 0x2bL))
                    {
                        GeneralWnd<PvPWnd>.m_Self.GoPvPEditWnd(true);
                    }
                }
            }
            else if (GeneralWnd<PvPWnd>.m_Self != null)
            {
                GeneralWnd<PvPWnd>.m_Self.GoPvPEditWnd(true);
            }
            // Runs on both branches, whenever the PvP window exists.
            if (GeneralWnd<PvPWnd>.m_Self != null)
            {
                GeneralWnd<PvPWnd>.m_Self.GetRewardNotice();
            }
        }

        /// <summary>
        /// On result 0, stores the new defenders. If the PvP window is open, it counts empty slots
        /// in the PvP data already held in GData, since this handler does not assign
        /// m_MyPvPBattleData. Other results do nothing.
        /// </summary>
        public void M2C_SetPvPTeam(ProtocolBase protocol)
        {
            M2C_SetPvPTeam team = new M2C_SetPvPTeam();
            team.Unpack(protocol.Data);
            if (team.result == 0)
            {
                GData.PlayerParams.m_PvPBattleDefenders = team.defenderPvPDatas;
                if (GeneralWnd<PvPWnd>.m_Self != null)
                {
                    int emptyCount = 0;
                    foreach (DB_HERO_DATA heroData in GData.PlayerParams.m_MyPvPBattleData.cHeroDatas)
                    {
                        if ((heroData == null) || (heroData.lUniqID == 0L))
                        {
                            emptyCount++;
                        }
                    }
                    // With exactly 4 empty slots, it shows note 0x2021 and opens the map instead
                    // of showing defenders.
                    if (emptyCount == 4)
                    {
                        SendNote(0x2021, null);
                        MainScreen.self.OpenMapWnd(null);
                    }
                    else
                    {
                        // No buff dictionary and a change time of 0 are passed here, unlike the
                        // full battle data handler.
                        GeneralWnd<PvPWnd>.m_Self.SetDefenders(team.playerPvPData, null, 0L);
                    }
                }
            }
        }

        /// <summary>
        /// Result 0 applies the new PvP data and resources, refreshes the UI and the PvP window,
        /// and shows a confirmation note. Results 1 to 3 show notes, 4 sends the player to charge
        /// points, and any other value does nothing.
        /// </summary>
        public void M2C_BuyPvPBattleCount(ProtocolBase protocol)
        {
            M2C_BuyPvPBattleCount count = new M2C_BuyPvPBattleCount();
            count.Unpack(protocol.Data);
            switch (count.result)
            {
                case 0:
                    GData.PlayerParams.m_MyPvPBattleData = count.playerPvPData;
                    GData.PlayerParams.SetAccResData(count.aAccResData);
                    this.ReFreshUIData();
                    if (GeneralWnd<PvPWnd>.m_Self != null)
                    {
                        GeneralWnd<PvPWnd>.m_Self.BuyBattleCount();
                    }
                    SendNote(0x202a, null);
                    return;

                case 1:
                    SendNote(0x202b, null);
                    return;

                case 2:
                    SendNote(0x202c, null);
                    return;

                case 3:
                    SendNote(0x202d, null);
                    return;

                case 4:
                    this.GoToChargePoint();
                    return;
            }
        }
    }
}
