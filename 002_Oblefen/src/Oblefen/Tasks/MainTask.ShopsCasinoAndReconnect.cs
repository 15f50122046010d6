/*
 * Handles server replies for shop lists, PvP and PvE point purchases, drop-rate checks and the
 * casino betting flow. Each reply is handed to whichever window singleton is open at the time, and
 * shared player state in GData.PlayerParams is updated along the way. Nonzero result codes mostly
 * end in an alert note built from string-table IDs. Reconnect posts a connect request to the
 * network task and installs D_ConnectingMapIDLE as the late-update handler. Once connected, that
 * handler sends a map login and swaps itself out; M2C_MapLogin then loads the returned player data
 * or falls back to the disconnect action.
 */
using System;
using System.Linq;
using UnityEngine;

using TELRELIN.Tasks.Base;
using TELRELIN.GameData;
using Network = TELRELIN.Network.Protocols;

using TELRELIN.NetworkTasks;

namespace Oblefen.Tasks
{
    /// <summary>
    /// 任務模式進入
    /// </summary>
	public partial class MainTask : TELRELIN.Tasks.Base.Task
	{
        /// <summary>
        /// M->C 通知讀取
        /// </summary>
        /// <param name="recvparam"></param>
        public void M2C_GetShopProductFunc(Network.GameClient.GameServer.M2C_GetShopProduct recvparam)
        {
            // The product type decides which product array in the reply is read and which window
            // receives it. A value that matches no case falls to default and the reply is dropped.
            switch (recvparam.ProductType)
            {
                case 1:
                    // Type 1 is checked in priority order: the equip buff draw window, then the
                    // melting pot window (only while its alert flag is set), then shop street, and
                    // finally the main screen's buy shop window. Only the first match receives the
                    // data.
                    if (DrawEquipBuffWnd.m_Self != null)
                    {
                        // Keeps only the point products whose product-type byte equals
                        // RecyclingProduct. The window then recomputes its needed points from this
                        // filtered array.
                        DrawEquipBuffWnd.m_Self.m_PointShopDatas = recvparam.pointProducts.ToList().FindAll(r => r.cShopProductType == (byte)TELRELIN.GameData.ShopProductType.RecyclingProduct).ToArray();
                        DrawEquipBuffWnd.m_Self.AfterGetNeedPoints();
                    }
                    //熔鍊爐增加  购买点数
                    else if (ItemMeltingPotWnd.m_Self != null && ItemMeltingPotWnd.m_Self.m_IsAlerting)
                    {
                        foreach (var dbShopItem in recvparam.pointProducts)
                        {
                            // Takes the first point product with ID 221. If none matches,
                            // m_DBShopItem keeps whatever it held before, and CreateAlertYesNo
                            // still runs.
                            if (dbShopItem.uShopProductID == 221)
                            {
                                ItemMeltingPotWnd.m_Self.m_DBShopItem = dbShopItem;
                                break;
                            }
                        }
                        ItemMeltingPotWnd.m_Self.CreateAlertYesNo();
                    }
                    else
                    {
                        if (ShopStreetWnd.m_Self != null)
                        {
                            ShopStreetWnd.m_Self.OpenBuyShopWnd(recvparam.pointProducts);
                        }
                        else
                        {
                            MainScreen.self.CreateBuyShopWnd(recvparam.pointProducts);
                        }
                    }
                    break;

                // Charm products are shown only through shop street. If that window is closed, the
                // reply is ignored.
                case 2:
                    //商店街魅力商店的打开
                    if (ShopStreetWnd.m_Self != null)
                    {
                        ShopStreetWnd.m_Self.OpenCharmShopWnd(recvparam.charmProducts);
                    }
                    break;

                // PvP products go to shop street if it is open, otherwise to the PvP window's
                // bonus view. If neither is open, nothing happens.
                case 3:
                    //商店街PVP商店的打开
                    if (ShopStreetWnd.m_Self != null)
                    {
                        ShopStreetWnd.m_Self.OpenPVPShopWnd(recvparam.pvpProducts);
                    }
                    else if(PvPWnd.m_Self != null)
                    {
                        PvPWnd.m_Self.OnGetBonus(recvparam.pvpProducts);
                    }
                    break;

                // Unlike charm and PvP, random products always reach a window: shop street if
                // open, otherwise the main screen opens its own random shop.
                case 4:
                    //商店街随机商店的打开
                    if (ShopStreetWnd.m_Self != null)
                    {
                        ShopStreetWnd.m_Self.OpenRandomShopWnd(recvparam.randomProducts);
                    }
                    else
                    {
                        MainScreen.self.OpenRandomShopWnd(recvparam.randomProducts);
                    }
                    break;

                // PvE products mirror the PvP routing: shop street first, then the PvE window's
                // bonus view.
                case 6:
                    //商店街PVE商店的打开
                    if (ShopStreetWnd.m_Self != null)
                    {
                        ShopStreetWnd.m_Self.OpenPVEShopWnd(recvparam.pveProducts);
                    }
                    else if (PvEWnd.m_Self != null)
                    {
                        PvEWnd.m_Self.OnBonus(recvparam.pveProducts);
                    }
                    break;
                case (byte)ShopProductType.SpecialProduct:
                    // With the skill assign window open, the first special product with ID 9603
                    // opens the skill-point purchase dialog. Other IDs are skipped.
                    if (SkillAssignWnd.m_Self != null)
                    {
                        foreach (var productData in recvparam.specialProducts)
                        {
                            if (productData.uShopProductID == 9603)
                            {
                                SkillAssignWnd.m_Self.OpenBuySkillPointWnd(productData);
                                break;
                            }
                        }
                    }
                    // The full special-product list is stored on the player whether or not the
                    // skill window was open.
                    GData.PlayerParams.m_MySpecialProductData = recvparam.specialProducts.ToList();
                    break;
                case (byte)ShopProductType.RecyclingProduct:
                    // The draw window needs the hero data and equip type held by the equip window.
                    // Without that window open, the recycling list is discarded.
                    if (EquipWnd_Ver2.m_Self != null)
                    {
                        MainScreen.self.OpenDrawEquipBuffWnd(
                            recvparam.recyclingProducts, EquipWnd_Ver2.m_HeroDBData, EquipWnd_Ver2.m_Self.EquipWndObj2.cEquipType);
                    }
                    break;
                // Casino products go to shop street first, otherwise to the casino window's coin
                // shop.
                case (byte)ShopProductType.CasinoProduct:
                    //商店街赌场商店的打开
                    if (ShopStreetWnd.m_Self != null)
                    {
                        ShopStreetWnd.m_Self.OpenCasinoShopWnd(recvparam.casinoProducts);
                    }
                    else if (CasinoWnd.m_Self != null)
                    {
                        CasinoWnd.m_Self.OpenCoinShop(recvparam.casinoProducts);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// On result 0 the new PvP battle data is stored and the point label is rewritten in
        /// whichever PvP windows are open. Any other result shows note 5323. Both branches then
        /// call PlayBack(null) on the back keys.
        /// </summary>
        public void M2C_BuyPvPArticleFunc(Network.GameClient.GameServer.M2C_BuyPvPArticle recvparam)
        {
            if (recvparam.result == 0)
            {
                GData.PlayerParams.m_MyPvPBattleData = recvparam.playerPvPData;
                if (PvPWnd.m_Self != null)
                {
                    PvPWnd.m_Self.m_PvPBonusPointLabel.text = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint.ToString();
                }
                if (PvPShopWnd.m_Self != null)
                {
                    PvPShopWnd.m_Self.m_PvPPoint.text = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint.ToString();
                }
                MainScreen.self.m_BackKeys.PlayBack(null);
            }
            else
            {
                SendNote(5323);
                MainScreen.self.m_BackKeys.PlayBack(null);
            }
        }

        /// <summary>
        /// Same flow as the PvP purchase, except the point labels are read straight from the reply
        /// rather than from the stored copy.
        /// </summary>
        public void M2C_BuyPvEArticleFunc(Network.GameClient.GameServer.M2C_BuyPvEArticle recvparam)
        {
            if (recvparam.iResult == 0)
            {
                GData.PlayerParams.m_MyPvEBattleData = recvparam.cMyPvEData;
                if (PvEWnd.m_Self != null)
                {
                    PvEWnd.m_Self.m_PvEPointLabel.text = recvparam.cMyPvEData.iPvEPoint.ToString();
                }
                if (PvEShopWnd.m_Self != null)
                {
                    PvEShopWnd.m_Self.m_PvEPoint.text = recvparam.cMyPvEData.iPvEPoint.ToString();
                }
                MainScreen.self.m_BackKeys.PlayBack(null);
            }
            else
            {
                SendNote(5323);
                MainScreen.self.m_BackKeys.PlayBack(null);
            }
        }

        /// <summary>
        /// On success the shop flags are stored and a yes/no alert is shown; choosing yes calls
        /// GetRandomShopData. A nonzero result is ignored without a note.
        /// </summary>
        public void M2C_CheckDropRateFunc(Network.GameClient.GameServer.M2C_CheckDropRate recvparam)
        {
            if (recvparam.cResult == 0)
            {
                GData.PlayerParams.m_DBShopFlag = recvparam.aDBShopFlag;

                string Msg = string.Format(_STRINGDATA_.GetString(3703), _STRINGDATA_.GetString(3701));
                AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1450), Msg,
                    MainScreen.self.GetRandomShopData, null);
            }
        }

        /// <summary>
        /// M->C 通知讀取
        /// </summary>
        /// <param name="recvparam"></param>
        public void M2C_GetShopFlagFunc(Network.GameClient.GameServer.M2C_GetShopFlag recvparam)
        {
            // Replaces the stored shop flags outright with the server's copy.
            GData.PlayerParams.m_DBShopFlag = recvparam.DbShopFlag;
        }

        /// <summary>
        /// Result 0 opens the casino window with the whole reply, and result 1 shows note 8902.
        /// Other codes are silently ignored.
        /// </summary>
        public void M2C_GetCasinoGamblerDataFunc(Network.GameClient.GameServer.M2C_GetCasinoGamblerData recvparam)
        {
            if (recvparam.cResult == (byte)0)
            {
                MainScreen.self.OpenCasinoWnd(recvparam);
            }
            //未报名
            else if (recvparam.cResult == (byte)1)
            {
                SendNote(8902);
            }
        }

        public void M2C_CasinoGetHistoryFunc(Network.GameClient.GameServer.M2C_CasinoGetHistory recvparam)
        {
            switch (recvparam.result)
            {
                case 0:
                    if (CasinoWnd.m_Self != null)
                    {
                        // History is passed on only if the casino window is still open; otherwise
                        // it is dropped.
                        CasinoWnd.m_Self.SetHistoryDatas(recvparam.aHistoryDatas.ToList());
                    }
                    break;
                //操作失败
                case 1:
                    SendNote(8707);
                    break;
                //报名人数不足
                case 2:
                    SendNote(10392);
                    break;                
                default:
                    break;
            }
        }

        /// <summary>
        /// On success the top back-key window is closed first, then the casino view is refreshed
        /// and note 10354 is shown. Failures format string 10355 with a reason string.
        /// </summary>
        public void M2C_SignCasinoKnockoutFunc(Network.GameClient.GameServer.M2C_SignCasinoKnockout recvparam)
        {
            switch (recvparam.result)
            {
                case 0:
                    BackKeys.self.PlayBack(null);
                    if (CasinoWnd.m_Self != null)
                    {
                        // The reply overwrites the gambler data for the currently selected stage,
                        // so m_nSelectStage must index into m_GamblerDatas.
                        CasinoWnd.m_Self.m_GamblerDatas[CasinoWnd.m_Self.m_nSelectStage] = recvparam.playerGamblerData;
                        CasinoWnd.m_Self.UpdateData();
                    }

                    SendNote(10354);
                    break;
                //演武堂货币不足
                case 1:
                    SendNote(string.Format(_STRINGDATA_.GetString(10355), _STRINGDATA_.GetString(10351)));
                    break;
                //操作失败
                case 2:
                    SendNote(string.Format(_STRINGDATA_.GetString(10355), _STRINGDATA_.GetString(8707)));
                    break;
                default:
                    break;
            }
        }

        public void M2C_GetBetFighterDataFunc(Network.GameClient.GameServer.M2C_GetBetFighterData recvparam)
        {
            switch (recvparam.result)
            {
                case 0:
                    // The whole reply is kept as a backup on the player even when the casino
                    // window is closed, so it can be used later.
                    GData.PlayerParams.m_CasinoBackupData = recvparam;
                    if (CasinoWnd.m_Self != null)
                    {
                        CasinoWnd.m_Self.OpenCompetitionEvent(recvparam);
                    }
                    break;
                //无所报名数据
                case 1:
                    SendNote(10351);
                    break;
                //操作失败
                case 2:
                    SendNote(8707);
                    break;                
                default:
                    break;
            }
        }

        /// <summary>
        /// A successful bet closes the top back-key window and the ticket window, stores the
        /// gambler data for the selected stage, refreshes the bet state in the casino and top-eight
        /// review windows, and shows note 10349.
        /// </summary>
        public void M2C_GamblerBetEntrantFunc(Network.GameClient.GameServer.M2C_GamblerBetEntrant recvparam)
        {
            switch (recvparam.result)
            {
                case 0:
                    BackKeys.self.PlayBack(null);

                    //门票购买界面的关闭
                    if (BetTargetWnd.m_Self != null)
                    {
                        BetTargetWnd.DestroyWnd();
                    }

                    if (CasinoWnd.m_Self != null)
                    {
                        CasinoWnd.m_Self.m_GamblerDatas[CasinoWnd.m_Self.m_nSelectStage] = recvparam.playerGamblerData;
                        CasinoWnd.m_Self.UpdateBetState();
                    }
                    if (TopEightReviewWnd.m_Self != null)
                    {
                        TopEightReviewWnd.m_Self.UpdateBetBtn();
                    }
                    SendNote(10349);
                    break;
                case 1:
                    SendNote(string.Format(_STRINGDATA_.GetString(10350), _STRINGDATA_.GetString(10351)));
                    break;
                case 2:
                    SendNote(string.Format(_STRINGDATA_.GetString(10350), _STRINGDATA_.GetString(8707)));
                    break;
                default:
                    break;
            }
            // Account resources are applied and the UI refreshed after the switch. This runs for
            // every result code, including failures.
            GData.PlayerParams.SetAccResData(recvparam.accResData);
            ReFreshUIData();
        }

        /// <summary>
        /// 很夯赛事  预判戰况判
        /// </summary>
        /// <param name="recvparam"></param>
        public void M2C_GamblerGetReviewDataFunc(Network.GameClient.GameServer.M2C_GamblerGetReviewData recvparam)
        {
            switch (recvparam.result)
            {
                case 0:
                    if (CasinoWnd.m_Self != null)
                    {
                        // Opens the in-progress competition view with the full reply. If the
                        // casino window has closed, the data is dropped.
                        CasinoWnd.m_Self.OpenCombetitionEventForGAMING(recvparam);
                    }
                    break;
                case 1:
                    SendNote(10351);
                    break;
                case 2:
                    SendNote(8707);
                    break;
                default:
                    break;
            }
        }

        public void M2C_GamblerGetResultFunc(Network.GameClient.GameServer.M2C_GamblerGetResult recvparam)
        {
            switch (recvparam.result)
            {
                case 0:
                    if (CasinoWnd.m_Self != null)
                    {
                        // The result area is opened only while the casino window exists. Codes 1
                        // and 2 reuse the same notes as the other casino replies.
                        CasinoWnd.m_Self.OpenResultArea(recvparam);
                    }
                    break;
                case 1:
                    SendNote(10351);
                    break;
                case 2:
                    SendNote(8707);
                    break;
                default:
                    break;
            }
        }

        public void M2C_GamblerGetRewardFunc(Network.GameClient.GameServer.M2C_GamblerGetReward recvparam)
        {
            switch (recvparam.result)
            {
                case 0:
                    // Resources are applied only on success here, unlike the bet reply, which
                    // applies them for every code.
                    GData.PlayerParams.SetAccResData(recvparam.aAccResData);
                    ReFreshUIData();
                    if (CasinoWnd.m_Self != null)
                    {
                        CasinoWnd.m_Self.m_GamblerDatas[CasinoWnd.m_Self.m_nSelectStage] = recvparam.playerGamblerData;
                        CasinoWnd.m_Self.UpdateData();
                        
                        // Adds a back-key entry for the casino window so the back button returns
                        // to it after the reward.
                        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.CASINO_WND);
                    }
                    
                    // String 10358 is formatted with the reward value from the reply.
                    SendNote(string.Format(_STRINGDATA_.GetString(10358), recvparam.reward));
                    break;
                case 1:
                    SendNote(string.Format(_STRINGDATA_.GetString(10359), _STRINGDATA_.GetString(10351)));
                    break;
                case 2:
                    SendNote(string.Format(_STRINGDATA_.GetString(10359), _STRINGDATA_.GetString(8707)));
                    break;
                default:
                    break;
            }
        }

        #region ShowMainScreen
        /// <summary>
        /// Loads and attaches the main screen prefab only when none exists yet. If the main panel
        /// or the prefab is missing, MainScreen.self stays null and a later call tries again.
        /// </summary>
        public void ShowMainScreen()
        {
            if (MainScreen.self == null)
            {
                GameObject g_MainScreen = GData.dataLoadManager.LoadObject("MainScreen", "ResGUI/MainScreen/");
                if (GData.m_MainPanel != null && g_MainScreen != null)
                {
                    // Parenting under the main panel and zeroing the local position places the
                    // screen at the panel's origin before it is activated.
                    g_MainScreen.transform.parent = GData.m_MainPanel.transform;
                    g_MainScreen.transform.localPosition = Vector3.zero;

                    MainScreen.self = g_MainScreen.GetComponent<MainScreen>();
                    NGUITools.SetActive(g_MainScreen, true);
                }
            }
        }
        #endregion

        #region SendNote
        /// <summary>
        /// The three SendNote overloads chain from string ID, to ID plus format arguments, to plain
        /// text. Only the text form creates the AlertWnd.
        /// </summary>
        public void SendNote(uint uStringID, AlertWnd.OnCallBack callBack = null)
        {
            SendNote(uStringID, new object[0], callBack);
        }

        public void SendNote(uint uStringID, object[] objs, AlertWnd.OnCallBack callBack = null)
        {
            // An unknown string ID returns without showing any alert.
            _STRINGDATA_ stringData = TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData(uStringID);

            if (stringData == null)
            {
                return;
            }

            string sString = string.Empty;

            // When there are no arguments, the raw string is used as-is, so braces in it are never
            // parsed as format placeholders.
            if (objs == null || objs.Length <= 0)
            {
                sString = stringData.pString;
            }
            else
            {
                sString = string.Format(stringData.pString, objs);
            }

            SendNote(sString, callBack);
           
        }

        public void SendNote(string pMsg, AlertWnd.OnCallBack callBack = null)
        {
            // Every note is placed on the main panel at z -1500.
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), pMsg, callBack, false);
        }

        #endregion

        #region extension
        /// <summary>
        /// Does nothing while the main screen is absent. The quest window's achievement points are
        /// refreshed only when both nested windows exist.
        /// </summary>
        public void ReFreshUIData()
        {
            if (MainScreen.self != null)
            {
                MainScreen.self.RefreshPlayerInfo();
                if (MainScreen.self.m_QuestWndList != null && MainScreen.self.m_QuestWndList.m_QuestWnd != null)
                {
                    MainScreen.self.m_QuestWndList.m_QuestWnd.SetAchievementPoint();
                }
                GData.PlayerParams.CheckItemFullTip();
            }
        }

        #region Connecting
        public void Reconnect()
        {
            // Shows the connecting indicator, then posts message 20001 to the network task with
            // the title task's IP and port and a timeout of 10.
            NetworkTask.ShowConnectingObject(5f);
            GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(
                TitleTask.m_pIP, TitleTask.m_wPort, 10));

            // From here the late-update loop polls the connection through D_ConnectingMapIDLE
            // until it connects or fails.
            m_lateUpdateHandler = D_ConnectingMapIDLE;
        }

        //連線地圖
        private void D_ConnectingMapIDLE()
        {
            NetworkTask task = (NetworkTask)GData.GetTask(TaskType.NetworkTask);

            // IDLE and Connecting leave the handler in place, so the status is checked again on
            // the next late update.
            switch (task.ConnectStatus)
            {
                case ConnectStatus.IDLE:
                    break;
                case ConnectStatus.Connecting:
                    {
                        break;
                    }
                case ConnectStatus.Connected:
                    {
                        // Once connected, the indicator is removed and a map login is sent with
                        // the stored login ID, verify value and notify token. The handler is then
                        // swapped so the login is sent only once.
                        NetworkTask.DestroyConnectingObject();
                        // Hide Connect UI
                        Network.GameClient.GameServer.C2M_MapLogin protocol = new Network.GameClient.GameServer.C2M_MapLogin();
                        	
		                protocol.login_id = TitleTask.m_lLoginID;
		                protocol.pVerify = TitleTask.m_pVerify;
                        protocol.notify_token = GData.g_NotifyToken;
		                GData.PostMessage(TaskType.NetworkTask, 1, protocol);
                        m_lateUpdateHandler = D_ConnectIDLEUpDate;

                        bConnected = true;

                        break;
                    }
                // Failure and disconnect are handled the same way. The LJ channel gets a
                // one-button alert that calls DisConnectAct. Other channels show the title window,
                // replace any earlier disconnect dialog so only one exists, and offer a choice of
                // the website or DisConnectAct.
                case ConnectStatus.FailedConnect:
                case ConnectStatus.DisConnected:
                    {
                        // 登入過渡地圖得斷線提示，需要要求使用者重新登入。
                        if (GData.GetChannels() == GameMainObject.Channels.LJ)
                        {
                            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), 
                                _STRINGDATA_.GetString(25),new AlertWnd.OnCallBack(DisConnectAct));
                        }
                        else
                        {
                            if (TitleTask.m_TitleWnd != null)
                            {
                                TitleTask.m_TitleTask.ShowTitleWnd(1);
                            }
                            if (TitleTask.m_DisConnect != null)
                            {
                                UnityEngine.Object.DestroyObject(TitleTask.m_DisConnect.gameObject);
                            }

                            TitleTask.m_DisConnect = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550),
                                _STRINGDATA_.GetString(25), new AlertYesNo.OnCallBack(TitleTask.GotoWebSite),
                                new AlertYesNo.OnCallBack(DisConnectAct),_STRINGDATA_.GetString(5538),_STRINGDATA_.GetString(12));
                        }
                        // Clearing the handler stops the polling. Reconnect must be called again
                        // to retry.
                        m_lateUpdateHandler = null;

                        break;
                    }
                default:
                    break;
            }
        }

        private void DisConnectAct()
        {
            UnityEngine.Debug.Log("Get in DisConnectAct");
            // Logs and then defers to the title task's disconnect handling.
            TitleTask.DisConnectAct();
        }

        public void M2C_MapLogin(Network.GameClient.GameServer.M2C_MapLogin protocol)
        {
            // On success the reply's announcements, self data, daily and weekly first-login flags,
            // unlogged-in day count, charge gifts and system switch are loaded in turn. The
            // announce window is re-initialised only outside JP.
            if (protocol.is_succeeded)
            {
                UnityEngine.Debug.Log("ConnectAct");
                GData.PlayerParams.LoadAnnounce(protocol.pAnnounce);
                if (MainScreen.self.m_AnnounceWnd != null && GData.CheckCountry_JP() == false)
                {
                    MainScreen.self.m_AnnounceWnd.Init();
                }

                GData.PlayerParams.LoadSelfData(protocol.SelfData);
                MainWnd.m_bShowDailyGiftWnd = protocol.is_daily_first;
                MainWnd.m_bShowWeeklyGiftWnd = protocol.is_weekly_first;
                MainWnd.m_nUnloginDay = protocol.UnloginDay;
                AccChargeWnd.LoadAccChargeGift(protocol.accChargeGifts);
                ShoppingChargeWnd.LoadAccShoppingCharge(protocol.accShoppingChargeGifts);

                GData.PlayerParams.m_lSystemSwitch = protocol.lSystemSwitch;
            }
            else
            {
                UnityEngine.Debug.Log("DisConnectAct");
                // A rejected map login is treated like a lost connection.
                DisConnectAct();
            }

        }
        #endregion

        #endregion private functions

        private void OpenMeltingPotWnd()
        {
            MainScreen self = MainScreen.self;

            // Hides the mail window and records a mail-to-melting-pot back-key step, so the back
            // button returns to mail, before opening the melting pot.
            self.m_MailWnd.gameObject.SetActive(false);
            self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIL_WND, BackKeys.BackBtnType.HERO_MELTING_POT_WND);

            MainScreen.self.OpenMeltingPotWnd(false, false, false);
   
        }

        /// <summary>
        /// Refreshes only the open windows. The random shop re-requests its data, while the charm
        /// and casino labels are rewritten from the stored self data.
        /// </summary>
        public void RefreshAllBuyItemWnd()
        {
            if (RandomShopWnd.m_Self != null)
            {
                MainScreen.self.GetRandomShopData(null);
            }
            if (CharmShopWnd.m_Self != null)
            {
                CharmShopWnd.m_Self.m_CharmNumber.text = GData.PlayerParams.m_SelfData.nCharms.ToString();
            }
            if (CasinoShopWnd.m_Self != null)
            {
                CasinoShopWnd.m_Self.m_CasinoCoin.text = GData.PlayerParams.m_SelfData.nCasinoCoin.ToString();
            }
            if (CasinoWnd.m_Self != null)
            {
                CasinoWnd.m_Self.m_CasinoCoin.text = GData.PlayerParams.m_SelfData.nCasinoCoin.ToString();
            }
        }


        public void GoToChargePoint()
        {
            // Joins two strings with a newline. Choosing yes opens the buy-point window from the
            // menu title.
            string Msg = _STRINGDATA_.GetString(4313) + "\n" + _STRINGDATA_.GetString(4331);
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), Msg,
                MainScreen.self.m_MenuTitle.GoBuyPointWnd, null, _STRINGDATA_.GetString(75), _STRINGDATA_.GetString(76));
        }
	}
}
