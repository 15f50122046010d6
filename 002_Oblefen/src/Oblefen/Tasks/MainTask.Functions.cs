/*
 * Handles server-to-client replies for friends, items, shops, adventures, link rewards, billing
 * and the main hero, as methods of the partial MainTask class. Each handler builds the typed
 * reply, fills it with Unpack from protocol.Data, and writes the account, item, hero, shop or
 * friend data it carries into the static PlayerParams store before branching on the result code.
 * Open windows are found by checking GeneralWnd<T>.m_Self or fields of MainScreen.self for null,
 * and only those windows are touched. Messages go out through SendNote with string-table IDs. In
 * each handler that has them, the store writes and ReFreshUIData come before the window calls, and
 * a few paths post a follow-up C2M_GetRanking request.
 */
namespace Oblefen.Tasks
{
    using UnityEngine;
    using TELRELIN.Network;
    using TELRELIN.NetworkTasks;
    using static GData;
    using TELRELIN.GameData;

    using TELRELIN.Network.Protocols.GameClient.GameServer;

    public partial class MainTask : TELRELIN.Tasks.Base.Task
    {
        /// <summary>
        /// 刪除好友
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_DeleteFriendFunc(ProtocolBase protocol)
        {
            // Unpack fills the reply from the packet bytes, and the friend list is loaded from it
            // before the result is examined, so LoadFriendData runs for every result, failures
            // included.
            var response = new M2C_DeleteFriend();
            response.Unpack(protocol.Data);

            //save data
            PlayerParams.LoadFriendData(response.FriendData);
            // The switch has no default branch, so a result value not listed here produces no
            // note.
            switch (response.GetAndSetResult)
            {
                // 成功
                case M2C_DeleteFriend.RESULT.OK:
                // WAIT_CONFIRM shares the OK path. At most one window is handled: the friend
                // window takes priority, and the ranking board is used only when the friend window
                // is absent. With neither open, no note is shown at all.
                case M2C_DeleteFriend.RESULT.WAIT_CONFIRM:
                    if (MainScreen.self.m_FriendWnd != null)
                    {
                        GeneralWnd<FriendDataTip>.DestroyWnd(); // 刪好友並送朋友點的時候，點按鈕後，顯示的訊息要砍掉
                        MainScreen.self.m_FriendWnd.UpdateFriendList();
                        SendNote(5222, null);   //解除好友關係
                    }
                    else if (GeneralWnd<RankingBoardWnd>.m_Self != null)
                    {
                        GeneralWnd<FriendDataTip>.DestroyWnd(); // 刪好友並送朋友點的時候，點按鈕後，顯示的訊息要砍掉
                        // PlayBack steps back one screen through the back-key handler before the
                        // note is raised. Then C2M_GetRanking is posted with the board's nowType,
                        // so the board's current ranking type is fetched again.
                        BackKeys.self.PlayBack();
                        SendNote(5222, null);   //解除好友關係
                        // nowType is narrowed to a byte for eType, so ranking type values must fit
                        // in 0 to 255 or they wrap.
                        NetworkTask.PostPacket(new C2M_GetRanking()
                        {
                            eType = (byte)GeneralWnd<RankingBoardWnd>.m_Self.nowType,
                        });
                    }
                    break;
                // 沒有朋友
                case M2C_DeleteFriend.RESULT.NOFRIEND:
                    SendNote(5216, null);   //no friend
                    break;
                // 已解除朋友關係
                case M2C_DeleteFriend.RESULT.IS_READY:
                    SendNote(5222, null);   // 解除好友關係
                    break;
                // 對方要求解除好友關係
                case M2C_DeleteFriend.RESULT.DATA_ERROR:
                    SendNote(5223, null);   //對方要求解除好友關係
                    break;
            }
        }


        #region m2c 領取宣傳連結獎勵的rec
        /// <summary>
        /// 取得連結獎勵
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetLinkBox(ProtocolBase protocol)
        {
            // No result code is read; the account resources and HUD are updated and the success
            // note is shown for every reply.
            M2C_GetLinkBox response = new M2C_GetLinkBox();
            response.Unpack(protocol.Data);

            PlayerParams.SetAccResData(response.aAccResData);            
            ReFreshUIData();
            // String 5224 is used as a format pattern with nTotalGet as {0}; for an nTotalGet of 3
            // the text gets "3" at that placeholder.
            SendNote(string.Format(_STRINGDATA_.GetString(5224), response.nTotalGet.ToString()), null);   // success, 獎勵請至郵箱領取。
        }
        #endregion

        #region m2c 立即完成歷練
        /// <summary>
        /// 立即歷練接收
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_AdvantureAddSpeed(ProtocolBase protocol)
        {
            // There is no result check here. Resources, the adventure record and points are stored
            // and the HUD is refreshed, and only then is the adventure window patched if it is
            // open.
            M2C_AdvantureAddSpeed response = new M2C_AdvantureAddSpeed();
            response.Unpack(protocol.Data);

            //save data
            PlayerParams.SetAccResData(response.accResData);
            PlayerParams.UpdateAdvanture(response.UpdateData);
            PlayerParams.SetPointsData(response.pointsData);
            ReFreshUIData();
            if (MainScreen.self.m_AdvantureWnd != null)
            {
                // cAdvantureIndex picks the slot in AdvantureList directly, so it must lie within
                // the list's range. The slot's DB record is replaced with the reply's record
                // before SetData, so SetData works from the new record.
                MainScreen.self.m_AdvantureWnd.AdvantureList[response.UpdateData.cAdvantureIndex].m_AdvantureDBData = response.UpdateData;
                MainScreen.self.m_AdvantureWnd.AdvantureList[response.UpdateData.cAdvantureIndex].SetData();
            }
        }
        #endregion

        /// <summary>
        /// 變更主角的m2c
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_ChangeMainHeroFunc(ProtocolBase protocol)
        {
            // Hero data is stored before the switch, so it is updated whatever result comes back.
            M2C_ChangeMainHero response = new M2C_ChangeMainHero();
            response.Unpack(protocol.Data);

            PlayerParams.UpdateHeroData(response.HeroDatas);
            switch (response.GetAndSetResult)
            {
                // 成功
                case M2C_ChangeMainHero.RESULT.OK:
                    // The change-hero window is refreshed only when it is open, but the main hero
                    // picture coroutine is started for every OK reply.
                    if (MainScreen.self.m_ChangeMainHeroWnd != null)
                    {
                        MainScreen.self.m_ChangeMainHeroWnd.UpdateDate();   // 宴會調出角色 換主使者
                    }
                    // The coroutine is started on MainScreen.self, so it runs on that object's
                    // frames and may finish after this handler returns.
                    MainScreen.self.StartCoroutine(MainScreen.self.SetMainHeroPic());   // 換主使者
                    break;
                // 找不到主角
                case M2C_ChangeMainHero.RESULT.NO_HERO:
                    SendNote(5216);
                    break;
                // 無法變更為相同的主角
                case M2C_ChangeMainHero.RESULT.NO_OLD_MAIN:
                    // NO_OLD_MAIN and DATA_ERROR both map to note 1409, so the player sees the
                    // same text for either result.
                    SendNote(1409);
                    break;
                // 活動不給選角
                case M2C_ChangeMainHero.RESULT.DATA_ERROR:
                    SendNote(1409);
                    break;
            }
        }
        /// <summary>
        /// 日幣消費
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_JPBillingCheckConnect(ProtocolBase protocol)
        {
            // No result field is read. If the buy-point window is still open it moves on to
            // GoAskToBuy; otherwise the reply has no visible effect.
            M2C_JPBillingCheckConnect response = new M2C_JPBillingCheckConnect();
            response.Unpack(protocol.Data);
            // 只有成功，不可能回失败
            if (GeneralWnd<BuyPointWnd>.m_Self != null)
            {
                GeneralWnd<BuyPointWnd>.m_Self.GoAskToBuy();  //問 buyitemwnd
            }
        }

        #region m2c 使用/解鎖道具
        /// <summary>
        /// 使用/解鎖道具
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_UseItemFunc(ProtocolBase protocol)
        {
            // Unlike most handlers here, nothing is stored unless the result is OK. Failure
            // results only raise a note, or call GoToChargePoint for NO_POINT.
            M2C_UseItem response = new M2C_UseItem();
            response.Unpack(protocol.Data);

            switch (response.GetAndSetResult)
            {
                case M2C_UseItem.RESULT.OK:
                    PlayerParams.SetAccResData(response.aAccResData);
                    // isNewItem records whether the server's item count differs from the local
                    // count, and it is taken before LoadItemData runs. For example, 12 items in
                    // the reply against 11 held gives true, which CreateItemObjs receives below.
                    bool isNewItem = false;
                    if (response.UpdateItem.Length != PlayerParams.m_ItemDatas.Count)
                    {
                        isNewItem = true;
                    }
                    PlayerParams.LoadItemData(response.UpdateItem);
                    PlayerParams.m_ReloadItem = true;

                    PlayerParams.UpdateHeroData(response.UpdateHeroDatas);
                    PlayerParams.LoadShopData(response.UpdateShopDatas);

                    // ReFreshUIData runs after all four store calls, so the HUD call follows every
                    // write from this reply.
                    ReFreshUIData();
                    // The window chain is if/else-if, so only the first open window in this order
                    // gets refreshed for a reply: item menu, charm, casino, buy, random, PvP and
                    // PvE shops, friend-battle invite, hero window, daily gift.
                    if (GeneralWnd<ItemMenu>.m_Self != null)
                    {
                        GeneralWnd<ItemMenu>.m_Self.UpdateItemNum();
                        // The add-slot button hides once the purchased count reaches the product
                        // limit; with a limit of 5, a count of 5 or more hides it.
                        if (PlayerParams.GetShopItemNum(GeneralWnd<ItemMenu>.m_Self.m_ShopItem.uShopProductID) >= GeneralWnd<ItemMenu>.m_Self.m_ShopItem.uShopProductLimit)
                        {
                            GeneralWnd<ItemMenu>.m_Self.m_AddItemSlotBtn.gameObject.SetActive(false);
                        }
                        if (GeneralWnd<ItemDataWnd>.m_Self != null)
                        {
                            // Item objects are rebuilt and drawn heroes are displayed only when
                            // the item detail window is open as well as the menu.
                            GeneralWnd<ItemMenu>.m_Self.CreateItemObjs(isNewItem);
                            GeneralWnd<ItemDataWnd>.m_Self.SellOrUseItemUpdateData();
                            if (response.UpdateHeroDatas.Length != 0)
                            {
                                // M2C_DrawCard is called only when the reply carries heroes; each
                                // shop branch below follows the same rule, so an empty array skips
                                // the draw display.
                                GeneralWnd<ItemMenu>.m_Self.M2C_DrawCard(response.UpdateHeroDatas);
                            }
                        }
                    }
                    else if (GeneralWnd<CharmShopWnd>.m_Self != null)
                    {
                        if (response.UpdateHeroDatas.Length != 0)
                        {
                            GeneralWnd<CharmShopWnd>.m_Self.M2C_DrawCard(response.UpdateHeroDatas);
                        }
                        // The charm shop rebuilds its item shop only while its first item object
                        // is active itself (activeSelf, which ignores the parents' state).
                        if (GeneralWnd<CharmShopWnd>.m_Self.m_CharmItemObject[0].activeSelf)
                        {
                            GeneralWnd<CharmShopWnd>.m_Self.InitItemShop();
                        }
                    }
                    else if (GeneralWnd<CasinoShopWnd>.m_Self != null)
                    {
                        if (response.UpdateHeroDatas.Length != 0)
                        {
                            GeneralWnd<CasinoShopWnd>.m_Self.M2C_DrawCard(response.UpdateHeroDatas);
                        }
                        // The casino, buy, PvP and PvE shops rebuild their product objects after
                        // any draw display; the random shop branch does not.
                        GeneralWnd<CasinoShopWnd>.m_Self.CreateShopObj();
                    }
                    else if (GeneralWnd<BuyShopWnd>.m_Self != null)
                    {
                        if (response.UpdateHeroDatas.Length != 0)
                        {
                            GeneralWnd<BuyShopWnd>.m_Self.M2C_DrawCard(response.UpdateHeroDatas);
                        }
                        GeneralWnd<BuyShopWnd>.m_Self.CreateShopObj();
                    }
                    else if (GeneralWnd<RandomShopWnd>.m_Self != null)
                    {
                        if (response.UpdateHeroDatas.Length != 0)
                        {
                            GeneralWnd<RandomShopWnd>.m_Self.M2C_DrawCard(response.UpdateHeroDatas);
                        }
                    }
                    else if (GeneralWnd<PvPShopWnd>.m_Self != null)
                    {
                        if (response.UpdateHeroDatas.Length != 0)
                        {
                            GeneralWnd<PvPShopWnd>.m_Self.M2C_DrawCard(response.UpdateHeroDatas);
                        }
                        GeneralWnd<PvPShopWnd>.m_Self.CreateShopObj();
                    }
                    else if (GeneralWnd<PvEShopWnd>.m_Self != null)
                    {
                        if (response.UpdateHeroDatas.Length != 0)
                        {
                            GeneralWnd<PvEShopWnd>.m_Self.M2C_DrawCard(response.UpdateHeroDatas);
                        }
                        GeneralWnd<PvEShopWnd>.m_Self.CreateShopObj();
                    }
                    else if (GeneralWnd<InviteFriendBattleWnd>.m_Self != null)
                    {
                        // In the friend-battle invite window, this reply only steps back one
                        // screen.
                        BackKeys.self.PlayBack();
                    }
                    else if (MainScreen.self.m_HeroWnd != null)
                    {
                        if (MainScreen.self.m_HeroWnd.m_HeroSelectWnd2 != null)
                        {
                            MainScreen.self.m_HeroWnd.m_HeroSelectWnd2.UpdateHeroNum();
                        }
                        // This is the same limit check as in the item menu, applied here to the
                        // hero add-slot button.
                        if (PlayerParams.GetShopItemNum(MainScreen.self.m_HeroWnd.m_ShopItem.uShopProductID) >= MainScreen.self.m_HeroWnd.m_ShopItem.uShopProductLimit)
                        {
                            MainScreen.self.m_HeroWnd.m_AddHeroSlotBtn.gameObject.SetActive(false);
                        }
                    }
                    else if (MainScreen.self.m_DailyGiftWnd != null)
                    {
                        // The daily gift window is refreshed only when it is active in the
                        // hierarchy, not merely when it exists.
                        if (MainScreen.self.m_DailyGiftWnd.gameObject.activeInHierarchy)
                        {
                            MainScreen.self.m_DailyGiftWnd.UpdateDailyGift();
                            MainScreen.self.m_DailyGiftWnd.AfterBuySignTicket();
                        }
                    }
                    // The steps from here run after whichever window branch was taken, or when
                    // none was.
                    MainScreen.self.m_bUpdateQuestData = true;
                    // An open number-selection window is closed by stepping back one screen.
                    if (GeneralWnd<SelectNumWnd>.m_Self != null)
                    {
                        BackKeys.self.PlayBack();
                    }
                    // When no heroes came back and the server sent a comment other than the empty
                    // string, every buy-item window is refreshed and the comment itself becomes
                    // the note text.
                    if (response.UpdateHeroDatas.Length == 0 && response.pComment != string.Empty)
                    {
                        RefreshAllBuyItemWnd();
                        SendNote(response.pComment);
                    }
                    break;
                case M2C_UseItem.RESULT.DATA_ERROR: // 錯誤
                    SendNote(5323);
                    break;
                case M2C_UseItem.RESULT.USE_LIMIT: // 道具物品數目不足
                    SendNote(4916);
                    break;
                case M2C_UseItem.RESULT.UN_OPEN:       // "物品被鎖定無法使用"
                    SendNote(4917);
                    break;
                case M2C_UseItem.RESULT.CAN_NOT_USE:
                    SendNote(4918);
                    break;
                case M2C_UseItem.RESULT.DAY_LIMIT:     // 無法解鎖更多英雄(已達上限)
                    SendNote(1219);
                    break;
                case M2C_UseItem.RESULT.FULL_AP:     // 無法解鎖更多道具欄(已達上限)
                    SendNote(1220);
                    break;
                case M2C_UseItem.RESULT.ITEM_FULL:   // 道具欄位滿了
                    SendNote(1221);
                    break;
                case M2C_UseItem.RESULT.HERO_FULL:   // 冒險者欄位滿了
                    SendNote(1222);
                    break;
                case M2C_UseItem.RESULT.NO_POINT:     // 沒錢錢
                    // Lack of points raises no note; GoToChargePoint is called instead.
                    GoToChargePoint();
                    break;
            }
        }
        #endregion

        #region m2c 購買商店道具
        /// <summary>
        /// 購買商店道具
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_BuyShopItem(ProtocolBase protocol)
        {
            M2C_BuyShopItem response = new M2C_BuyShopItem();
            response.Unpack(protocol.Data);

            // A pending resend in the reload window is closed as soon as this reply arrives,
            // before any window refresh.
            if (GeneralWnd<ReloadWnd>.m_Self != null)
            {
                GeneralWnd<ReloadWnd>.m_Self.CloseResend();
            }
            // This window's open check requires m_HeroSelectWnd2 to be set, as the use-item reply
            // also checks it for null first.
            if (MainScreen.self.m_HeroWnd != null && MainScreen.self.m_HeroWnd.m_HeroSelectWnd2 != null && MainScreen.self.m_HeroWnd.m_HeroSelectWnd2.gameObject.activeInHierarchy)
            {
                MainScreen.self.m_HeroWnd.m_HeroSelectWnd2.UpdateHeroNum();
                if (PlayerParams.GetShopItemNum(MainScreen.self.m_HeroWnd.m_ShopItem.uShopProductID) >= MainScreen.self.m_HeroWnd.m_ShopItem.uShopProductLimit)
                {
                    MainScreen.self.m_HeroWnd.m_AddHeroSlotBtn.gameObject.SetActive(false);
                }
            }
            // Unlike the use-item reply, these checks are independent ifs, so every open window
            // among hero select, item menu, melting pot and daily gift is refreshed.
            if (GeneralWnd<ItemMenu>.m_Self != null)
            {
                GeneralWnd<ItemMenu>.m_Self.UpdateItemNum();
                if (PlayerParams.GetShopItemNum(GeneralWnd<ItemMenu>.m_Self.m_ShopItem.uShopProductID) >= GeneralWnd<ItemMenu>.m_Self.m_ShopItem.uShopProductLimit)
                {
                    GeneralWnd<ItemMenu>.m_Self.m_AddItemSlotBtn.gameObject.SetActive(false);
                }
            }
           
            if (GeneralWnd<ItemMeltingPotWnd>.m_Self != null)
            {
                GeneralWnd<ItemMeltingPotWnd>.m_Self.UpdateRecyclingPoint();
            }
            if (MainScreen.self.m_DailyGiftWnd != null && MainScreen.self.m_DailyGiftWnd.gameObject.activeInHierarchy)
            {
                MainScreen.self.m_DailyGiftWnd.UpdateDailyGift();
                MainScreen.self.m_DailyGiftWnd.AfterBuySignTicket();
            }
        }
        #endregion

        #region m2c 注入道具
        /// <summary>
        /// 注入道具
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_InjectionItemFunc(ProtocolBase protocol)
        {
            // Account data and items are stored and the HUD refreshed before the result is read,
            // so they update on both results.
            M2C_InjectionItem response = new M2C_InjectionItem();
            response.Unpack(protocol.Data);

            PlayerParams.SetAccResData(response.aAccResData);
            // This is the same pre-load count comparison as in the use-item reply, and it must
            // come before LoadItemData for the same reason.
            bool isNewItem = false;
            if (response.UpdateItem.Length != PlayerParams.m_ItemDatas.Count)
            {
                isNewItem = true;
            }
            PlayerParams.LoadItemData(response.UpdateItem);
            ReFreshUIData();
            // The raw byte cResult is switched on. 0 takes the refresh path with note 4934, 1
            // raises note 5216, and any other value shows nothing.
            switch (response.cResult)
            {
                case 0:
                    // Item objects are rebuilt only when both the item menu and its detail window
                    // are open.
                    if (GeneralWnd<ItemMenu>.m_Self != null && GeneralWnd<ItemDataWnd>.m_Self != null)
                    {
                        GeneralWnd<ItemMenu>.m_Self.CreateItemObjs(isNewItem);
                        GeneralWnd<ItemDataWnd>.m_Self.SellOrUseItemUpdateData();
                    }
                    // With the hero window and rank-up window open, the rank-up hero is reapplied
                    // from its own stored record. The detail window is refreshed here too if it is
                    // open, so it can be refreshed twice in one reply.
                    if (MainScreen.self.m_HeroWnd != null && GeneralWnd<HeroRankUpWnd>.m_Self != null)
                    {
                        GeneralWnd<HeroRankUpWnd>.m_Self.SetRankUpHero(GeneralWnd<HeroRankUpWnd>.m_Self.m_RankUpHeroDBData);
                        if (GeneralWnd<ItemDataWnd>.m_Self != null)
                        {
                            GeneralWnd<ItemDataWnd>.m_Self.SellOrUseItemUpdateData();
                        }
                    }
                    SendNote(4934);
                    break;
                case 1:
                    SendNote(5216);   //no friend
                    break;
            }
        }
        #endregion

        #region m2c 出售道具
        /// <summary>
        /// 出售道具
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_SellItemFunc(ProtocolBase protocol)
        {
            // The store, compare, load and HUD order matches the injection reply, but here the
            // result is read as an enum.
            M2C_SellItem response = new M2C_SellItem();
            response.Unpack(protocol.Data);

            PlayerParams.SetAccResData(response.aAccResData);
            bool isNewItem = false;
            if (response.UpdateItem.Length != PlayerParams.m_ItemDatas.Count)
            {
                isNewItem = true;
            }
            PlayerParams.LoadItemData(response.UpdateItem);
            ReFreshUIData();
            switch (response.GetAndSetResult)
            {
                case M2C_SellItem.RESULT.OK:
                    if (GeneralWnd<ItemMenu>.m_Self != null && GeneralWnd<ItemDataWnd>.m_Self != null)
                    {
                        GeneralWnd<ItemMenu>.m_Self.CreateItemObjs(isNewItem);
                        GeneralWnd<ItemDataWnd>.m_Self.SellOrUseItemUpdateData();
                    }
                    if (MainScreen.self.m_HeroWnd != null && GeneralWnd<HeroRankUpWnd>.m_Self != null)
                    {
                        GeneralWnd<HeroRankUpWnd>.m_Self.SetRankUpHero(GeneralWnd<HeroRankUpWnd>.m_Self.m_RankUpHeroDBData);
                        if (GeneralWnd<ItemDataWnd>.m_Self != null)
                        {
                            GeneralWnd<ItemDataWnd>.m_Self.SellOrUseItemUpdateData();
                        }
                    }
                    SendNote(4913);
                    break;
                case M2C_SellItem.RESULT.DATA_ERROR:
                    SendNote(5216);   //no item
                    break;
            }
        }
        #endregion

        #region m2c 送朋友點
        /// <summary>
        /// 送朋友点
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_FriendTicketFunc(ProtocolBase protocol)
        {
            M2C_FriendTicket response = new M2C_FriendTicket();
            response.Unpack(protocol.Data);

            // nLink is read before and after the store calls so the note can report the change.
            // For 120 before and 150 after, 30 is formatted into string 5253; if none of the
            // stores changes nLink, the note shows 0.
            int beforeLink = PlayerParams.m_SelfData.nLink;
            //save data
            PlayerParams.LoadFriendData(response.FriendData);
            PlayerParams.SetAccResData(response.aAccResData);
            PlayerParams.LoadItemData(response.UpdateItem);
            PlayerParams.m_ReloadItem = true;
            int afterLink = PlayerParams.m_SelfData.nLink;

            ReFreshUIData();
            switch (response.GetAndSetResult)
            {
                // 成功
                case M2C_FriendTicket.RESULT.OK:
                    if (MainScreen.self.m_FriendWnd != null)
                    {
                        MainScreen.self.m_FriendWnd.UpdateFriendList();
                    }
                    SendNote(string.Format(_STRINGDATA_.GetString(5253), afterLink - beforeLink)); //透過解除好友關係獲得 xx P    
                    break;
                // Err_NoFriend
                case M2C_FriendTicket.RESULT.NOT_FRIEND:
                    SendNote(5216); //no friend
                    break;
                // Err_NoItem1
                case M2C_FriendTicket.RESULT.NO_TICKET:
                    // The names of items 2001 and 2002 are looked up in the item table and
                    // appended after string 5252.
                    SendNote(_STRINGDATA_.GetString(5252) + _GAMEDATA_<uint, _ITEMDATA_>.GetData(2001).pName);    //你現在持有的{0}已達上限 
                    break;
                // Err_NoItem2
                case M2C_FriendTicket.RESULT.NO_BIG_TICKET:
                    SendNote(_STRINGDATA_.GetString(5252) + _GAMEDATA_<uint, _ITEMDATA_>.GetData(2002).pName); //你現在持有的{0}已達上限
                    break;
                // Err_Exceed
                case M2C_FriendTicket.RESULT.DATA_ERROR:
                    SendNote(5246);
                    break;
                // Err_FreetimeLimit
                case M2C_FriendTicket.RESULT.NO_FOUND:
                    SendNote(5254);    //本日已無法再進行交換P。
                    break;
            }
        }
        #endregion

        #region m2c 加好友
        /// <summary>
        /// 加好友
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_PushFriendFunc(ProtocolBase protocol)
        {
            // Friend and account data are stored and the HUD is refreshed before the result
            // switch.
            M2C_PushFriend response = new M2C_PushFriend();
            response.Unpack(protocol.Data);

            //save data
            PlayerParams.LoadFriendData(response.FriendData);
            PlayerParams.SetAccResData(response.aAccResData);
            ReFreshUIData();
            switch (response.GetAndSetResult)
            {
                // 成功
                case M2C_PushFriend.RESULT.OK:
                    if (MainScreen.self.m_FriendWnd != null)
                    {
                        MainScreen.self.m_FriendWnd.UpdateFriendList();
                    }
                    // The OK note formats nAPadd into 5130, while OK_NOAP shows the same note with
                    // 0. Both refresh the friend list if it is open and set the quest update flag.
                    SendNote(5130, new object[] { response.nAPadd });    // {0} 成為了好友
                    MainScreen.self.m_bUpdateQuestData = true;
                    break;
                // no friend
                case M2C_PushFriend.RESULT.DATA_ERROR:
                    SendNote(5216);   //no friend
                    break;
                // 已成為朋友
                case M2C_PushFriend.RESULT.PUSH:
                    SendNote(5205);   //已成為朋友
                    break;
                // 好有申請中
                case M2C_PushFriend.RESULT.OK_NOAP:   
                    if (MainScreen.self.m_FriendWnd != null)
                    {
                        MainScreen.self.m_FriendWnd.UpdateFriendList();
                    }
                    SendNote(5130, new object[] { 0 });    // {0} 成為了好友
                    MainScreen.self.m_bUpdateQuestData = true;
                    break;
            }
        }
        #endregion

        #region m2c 輸入ID加朋友
        /// <summary>
        /// 輸入ID加朋友
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_AddNewFriendFunc(ProtocolBase protocol)
        {
            M2C_AddNewFriend response = new M2C_AddNewFriend();
            response.Unpack(protocol.Data);

            // Only the friend list is stored here; no HUD refresh runs in this handler.
            PlayerParams.LoadFriendData(response.FriendDatas);
            switch (response.GetAndSetResult)
            {
                case M2C_AddNewFriend.RESULT.OK:
                // IS_READY shares the success path with OK.
                case M2C_AddNewFriend.RESULT.IS_READY:
                    if (MainScreen.self.m_FriendWnd != null)
                    {
                        GeneralWnd<FriendDataTip>.DestroyWnd(); // 加好友的時候，被封鎖時，包括加好友成功，點按鈕後，顯示的訊息要砍掉
                        MainScreen.self.m_FriendWnd.UpdateFriendList();
                        MainScreen.self.m_FriendWnd.SetInputStatus(5243);   //成功發送好友申請
                    }
                    else if (GeneralWnd<RankingBoardWnd>.m_Self != null)
                    {
                        GeneralWnd<FriendDataTip>.DestroyWnd(); // 加好友的時候，被封鎖時，包括加好友成功，點按鈕後，顯示的訊息要砍掉
                        BackKeys.self.PlayBack();
                        // As in the delete reply, the ranking board steps back and then requests
                        // its current ranking type again.
                        NetworkTask.PostPacket(new C2M_GetRanking()
                        {
                            eType = (byte)GeneralWnd<RankingBoardWnd>.m_Self.nowType,
                        });
                        SendNote(5243);//成功發送好友申請
                    }
                    else if(PlayerParams.CheckNewHandFlag( PlayerDBData.NEW_HAND_FLAG.FIRST_ADD_FRIEND ))
                    {
                        if (MainScreen.self.m_BattleWnd != null)
                        {
                            if (MainScreen.self.m_BattleWnd.m_BattleReportWnd != null)
                            {
                                // Inside a battle report, its ExecutePhase is passed as SendNote's
                                // second argument; elsewhere the one-argument form is used.
                                SendNote(5243, MainScreen.self.m_BattleWnd.m_BattleReportWnd.ExecutePhase);
                            }
                            else
                            {
                                SendNote(5243);   // 成功發送好友申請
                            }
                        }
                        else
                        {
                            SendNote(5243);   // 成功發送好友申請
                        }
                    }
                    break;
                // Each failure result follows one pattern. The friend window shows the text in its
                // input status; otherwise a note is raised, carrying the battle report's
                // ExecutePhase when that report is open.
                case M2C_AddNewFriend.RESULT.FRIEND_LIMIT:
                    if (MainScreen.self.m_FriendWnd != null)
                    {
                        MainScreen.self.m_FriendWnd.SetInputStatus(5245);   //對方拒絕好友申請
                    }
                    else if (MainScreen.self.m_BattleWnd != null)
                    {
                        if (MainScreen.self.m_BattleWnd.m_BattleReportWnd != null)
                        {
                            SendNote(5245, MainScreen.self.m_BattleWnd.m_BattleReportWnd.ExecutePhase);
                        }
                        else
                        {
                            SendNote(5245);   // 對方拒絕好友申請
                        }
                    }
                    else
                    {
                        SendNote(5245);   // 對方拒絕好友申請
                    }
                    break;
                case M2C_AddNewFriend.RESULT.INVITE_LIMLT:
                    if (MainScreen.self.m_FriendWnd != null)
                    {
                        MainScreen.self.m_FriendWnd.SetInputStatus(4312);   // 對方已封鎖此功能
                    }
                    else if (MainScreen.self.m_BattleWnd != null)
                    {
                        if (MainScreen.self.m_BattleWnd.m_BattleReportWnd != null)
                        {
                            SendNote(4312, MainScreen.self.m_BattleWnd.m_BattleReportWnd.ExecutePhase);
                        }
                        else
                        {
                            SendNote(4312);   // 對方已封鎖此功能
                        }
                    }
                    else
                    {
                        SendNote(4312);   // 對方已封鎖此功能
                    }
                    break;
                case M2C_AddNewFriend.RESULT.IS_FRIEND:
                    if (MainScreen.self.m_FriendWnd != null)
                    {
                        MainScreen.self.m_FriendWnd.SetInputStatus(5246);   //已是好友關係
                    }
                    else if (MainScreen.self.m_BattleWnd != null)
                    {
                        if (MainScreen.self.m_BattleWnd.m_BattleReportWnd != null)
                        {
                            SendNote(5246, MainScreen.self.m_BattleWnd.m_BattleReportWnd.ExecutePhase);
                        }
                        else
                        {
                            SendNote(5246);   // 已是好友關係
                        }
                    }
                    else
                    {
                        SendNote(5246);   // 已是好友關係
                    }
                    break;
                case M2C_AddNewFriend.RESULT.FIND_NO:
                    if (MainScreen.self.m_FriendWnd != null)
                    {
                        MainScreen.self.m_FriendWnd.SetInputStatus(5217);   //找不到有此ID的人
                    }
                    else if (MainScreen.self.m_BattleWnd != null)
                    {
                        if (MainScreen.self.m_BattleWnd.m_BattleReportWnd != null)
                        {
                            SendNote(5217, MainScreen.self.m_BattleWnd.m_BattleReportWnd.ExecutePhase);
                        }
                        else
                        {
                            SendNote(5217);   // 找不到有此ID的人
                        }
                    }
                    else
                    {
                        SendNote(5217);   // 找不到有此ID的人
                    }
                    break;
            }
        }
        #endregion

        #region m2c 刷新好友列表用
        /// <summary>
        /// /c隨機取得好友
        /// </summary>
        /// <param name="protocol"></param>
        public void M2C_GetRandomFriend(ProtocolBase protocol)
        {
            M2C_GetRandomFriend response = new M2C_GetRandomFriend();
            response.Unpack(protocol.Data);

            // The cache is cleared and the next-update time is set before new entries are added,
            // so a reply with no friends leaves the cache empty.
            PlayerParams.m_RandomFriendDatas.Clear();
            // The literal exceeds int range, so it is a long. It is added to the server tick count
            // to give lNextUpdateRandomFriendTime.
            PlayerParams.lNextUpdateRandomFriendTime = PlayerParams.GetServerTimeTicks() + 6000000000;  // 10分鐘
            foreach (var _data in response.RandomFriends)
            {
                // Entries are keyed by the invite ID converted from lFAid, not by lFAid itself.
                long id = SVR_DEFINE.LoginID2InviteID(_data.dbFriendData.lFAid);
                PlayerParams.m_RandomFriendDatas.Add(id, _data);
            }
            switch (response.GetAndSetOpenWhat)
            {
                case C2M_GetRandomFriend.OPEN_WHAT.INVITE_BATTLE_FRIEND_WND:
                    break;
                case C2M_GetRandomFriend.OPEN_WHAT.FRIEND_WND:
                    // Only FRIEND_WND touches the friend window; INVITE_BATTLE_FRIEND_WND just refreshes the cached
                    // data silently.
                    MainScreen.self.m_FriendWnd.UpdateRandomFriendData(false);
                    break;
            }
        }
        #endregion

    }
}
