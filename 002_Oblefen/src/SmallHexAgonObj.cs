/*
 * Drives one hexagon menu button. SetData fixes its TYPE and fills in the icon, title and scale,
 * and Start registers a click listener. On a click, OpenWnd dispatches by TYPE to a MainScreen
 * window, another window, MenuInfo, an alert, or an external URL built from string-table
 * templates. OpenCounterObj shows a count badge for pending friend requests and for unspent
 * workshop tech points. The level-3 workshop gate is shared: below it, SetData grays the button
 * and OpenCounterObj shows no badge. MenuInfo creates these buttons and calls SetData and
 * OpenCounterObj right after each one is instantiated.
 */
using System;
using UnityEngine;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using GameData = TELRELIN.GameData;

public class SmallHexAgonObj :  MonoBehaviour
{
    public enum TYPE
    {
        VIENTIANEBOOK,
        ILLUSTRATIONS,
        SIGNINBOOK,
        WORKSHOP,
        FRIEND,
        SETTING,
        MACHINECHANGE,
        USERULE,
        WEBINFO,
        OPENWEB,
        FBTIE,
        FBFANSCLUB,
        VOTE,
        EVENTBOOK,
        NONE,
    }
    public UILabel m_Title;
    public UISprite m_Icon;
    public UISprite m_BgIcon;
    public TYPE m_Type;
    public TYPE m_CounterType = TYPE.NONE;

  

    /// <summary>
    /// OpenWnd reads m_Type when the click happens, so it does not matter whether SetData runs
    /// before or after Start.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(gameObject).onClick += OpenWnd;
    }

    /// <summary>
    /// Each TYPE sets a sprite name, an atlas and a string-table ID for the title, and several also
    /// force a 90x90 icon scale. A TYPE without a case, such as NONE, keeps the prefab's icon and
    /// title.
    /// </summary>
    public void SetData(TYPE type)
    {
        m_Type = type;
       switch (m_Type)
        {
            case TYPE.VIENTIANEBOOK:
                m_Icon.LoadAndSetIconExbyAtlas("eventbook", "ui_btnmenu");
                m_Icon.transform.localScale = new Vector3(90, 90, 1);
                m_Title.text = GameData._STRINGDATA_.GetString(5802);
                break;
            case TYPE.ILLUSTRATIONS:
                m_Icon.LoadAndSetIconExbyAtlas("Book", "ui16");
                m_Title.text = GameData._STRINGDATA_.GetString(5801);
                break;
            case TYPE.SIGNINBOOK:
                m_Icon.LoadAndSetIconExbyAtlas("SignBook", "ui16");
                m_Title.text = GameData._STRINGDATA_.GetString(1004);
                break;
            case TYPE.WORKSHOP:
                m_Icon.LoadAndSetIconExbyAtlas("workshop", "ui_btnmenu");
                m_Icon.transform.localScale = new Vector3(90, 90, 1);

                // Below level 3 the workshop icon and its background are tinted gray. The same
                // level test suppresses the workshop badge in OpenCounterObj.
                if(GData.PlayerParams.m_SelfData.nLevel < 3)
                {
                    m_Icon.color = Color.gray;
                    m_BgIcon.color = Color.gray;
                }
                m_Title.text = GameData._STRINGDATA_.GetString(1104);
                break;
            case TYPE.FRIEND:
                m_Icon.LoadAndSetIconExbyAtlas("interact", "ui_btnmenu");
                m_Icon.transform.localScale = new Vector3(90, 90, 1);
                m_Title.text = GameData._STRINGDATA_.GetString(5230);
                break;
            case TYPE.SETTING:
                m_Icon.LoadAndSetIconExbyAtlas("system_setting", "ui_btnmenu");
                m_Icon.transform.localScale = new Vector3(90, 90, 1);
                m_Title.text = GameData._STRINGDATA_.GetString(4202);
                break;
            case TYPE.MACHINECHANGE:
                m_Icon.LoadAndSetIconExbyAtlas("MachineChange", "ui16");
                m_Title.text = GameData._STRINGDATA_.GetString(7406);
                break;
            case TYPE.USERULE:
                m_Icon.LoadAndSetIconExbyAtlas("EachRule", "ui16");
                m_Title.text = GameData._STRINGDATA_.GetString(5545);
                break;
            case TYPE.WEBINFO:
                m_Icon.LoadAndSetIconExbyAtlas("WebInfo", "ui16");
                m_Title.text = GameData._STRINGDATA_.GetString(5544);
                break;
            case TYPE.OPENWEB:
                m_Icon.LoadAndSetIconExbyAtlas("WebInfo", "ui16");
                m_Title.text = GameData._STRINGDATA_.GetString(5538);
                break;
            case TYPE.FBTIE:
                m_Icon.LoadAndSetIconExbyAtlas("fb_logo", "ui_common01");
                m_Title.text = GameData._STRINGDATA_.GetString(5512);
                break;
            case TYPE.FBFANSCLUB:
                m_Icon.LoadAndSetIconExbyAtlas("fb_FansClub", "ui16");
                m_Icon.transform.localScale = new Vector3(90, 90, 1);
                m_Title.text = GameData._STRINGDATA_.GetString(5539);
                break;
            case TYPE.VOTE:
                    m_Icon.LoadAndSetIconExbyAtlas("event_btn", "ui16");
                    m_Title.text = GameData._STRINGDATA_.GetString(391);
                // Shifts the vote title by -1 on z and leaves x and y as the prefab set them.
                m_Title.gameObject.transform.localPosition = m_Title.gameObject.transform.localPosition - new Vector3(0, 0, 1);
                break;
            case TYPE.EVENTBOOK:
                m_Icon.LoadAndSetIconExbyAtlas("EventBook", "ui16");
                m_Title.text = GameData._STRINGDATA_.GetString(5115);
                break;
        }
        // Set after the switch so it applies to every TYPE, including those without a case.
        m_Title.thinToFit = true;
    }

    /// <summary>
    /// Dispatches on m_Type; a TYPE without a case does nothing.
    /// </summary>
    void OpenWnd(GameObject obj)
    {
        switch (m_Type)
        {
            // VIENTIANEBOOK and ILLUSTRATIONS open the same book window in two modes. The first
            // hides the hero data panel, the second opens the hero list, and both hide the story
            // and hero tab buttons.
            case TYPE.VIENTIANEBOOK:
                MainScreen.self.OpenVientianeBookWnd();//打开万象图鉴界面
                VientianeBookWnd.m_Self.m_HeroDataWnd.SetActive(false);
                VientianeBookWnd.m_Self.m_StoryDataBtn.SetActive(false);
                VientianeBookWnd.m_Self.m_HeroDataBtn.SetActive(false);
                break;
            case TYPE.ILLUSTRATIONS:
                MainScreen.self.OpenVientianeBookWnd();//打开万象图鉴界面
                VientianeBookWnd.m_Self.OpenHeroDataWnd(); //默认打开人物列表
                VientianeBookWnd.m_Self.m_StoryDataBtn.SetActive(false);
                VientianeBookWnd.m_Self.m_HeroDataBtn.SetActive(false);
                break;
            case TYPE.SIGNINBOOK:
                MainScreen.self.OpenDailyGiftWnd();
                // After the daily gift window opens, it is registered with MainScreen's back-key
                // list.
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.DAILY_GIFT_WND);
                break;
            case TYPE.WORKSHOP:
                //打开工房界面
                MainScreen.self.OpenWorkShopWnd();
                break;
            case TYPE.FRIEND:
                MainScreen.self.OpenFindFriendWnd(FriendWnd.WndType.FRIEND_MENU);
                break;
            case TYPE.SETTING:
                MainScreen.self.OpenSystemSettingWnd();
                break;
            case TYPE.MACHINECHANGE:
                // Calls through MenuInfo.m_Self, so the menu window must exist when this button is
                // clicked.
                MenuInfo.m_Self.OpenMachineChange();
                break;
            case TYPE.USERULE:
                // Builds the terms window under the main panel at z -1300. Its m_Url is set to
                // agreement.txt under the front-start URL before Init is called.
                BuyPointLawWnd.Create("BuyPointLawWnd", "ResGUI/BuyPointWnd/", false);
                BuyPointLawWnd.m_Self.transform.parent = GData.m_MainPanel.transform;
                BuyPointLawWnd.m_Self.transform.localPosition = new Vector3(0, 0, -1300);
                BuyPointLawWnd.m_Self.gameObject.SetActive(true);
                BuyPointLawWnd.m_Self.m_Url = WWWResLoader.WWW_FRONTSTART_URL + "agreement.txt";
                BuyPointLawWnd.m_Self.Init();
                break;
            case TYPE.WEBINFO:
                {
                    // The server name comes from the connection table, keyed by the server index
                    // saved in PlayerPrefs. Only the user name is URL-escaped; the other values
                    // are inserted as they are.
                    string serverName = GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData((uint)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX)).pName;
                    string userId = GData.PlayerParams.m_SelfData.login_id.ToString();
                    string userName = GData.PlayerParams.m_SelfData.pName;
                    string appVersion = Native.GetVersionName();
                    string osInfo = SystemInfo.operatingSystem.ToString();
                    string deviceModel = string.Empty;
                    deviceModel = SystemInfo.deviceModel.ToString();
                    string infoUrl = string.Empty;
                    // JP uses template 35 and JPT uses template 36. Both take the server name,
                    // user ID, user name, app version, OS and device model, in that order.
                    if (GData.GetCountry() == GameMainObject.Country.JP)
                    {
                        infoUrl = string.Format(GameData._STRINGDATA_.GetString(35), serverName, userId, WWW.EscapeURL(userName), appVersion, osInfo, deviceModel);
                    }
                    else if (GData.GetCountry() == GameMainObject.Country.JPT)
                    {
                        infoUrl = string.Format(GameData._STRINGDATA_.GetString(36), serverName, userId, WWW.EscapeURL(userName), appVersion, osInfo, deviceModel);
                    }
                    // Every space is stripped from the finished URL, including those inside the OS
                    // and device strings; for example, an OS string "Android OS 9" ends up as
                    // "AndroidOS9".
                    string infoUrl_02 = infoUrl.Replace(" ", string.Empty);
                    Application.OpenURL(infoUrl_02);
                }
                break;
            case TYPE.FBFANSCLUB:
                {
                    Application.OpenURL(GameData._STRINGDATA_.GetString(33));
                }
                break;
            // China picks a link string by distribution channel, falling back to string 32 for an
            // unlisted channel. TI uses string 335, and every other country uses string 32.
            case TYPE.OPENWEB:
                string openWeb = string.Empty;
                if (GData.CheckCountry_CH())
                {
                    if (GData.GetChannels() == GameMainObject.Channels.UC)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(321);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.BAIDU)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(322);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.CH178)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(325);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.CH766)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(330);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.PTBUS)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(332);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.CH360)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(323);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.MI)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(324);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.SINA)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(326);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.SHAREJOY)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(320);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.LJ)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(328);
                    }
                    else if (GData.GetChannels() == GameMainObject.Channels.WDJ)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(334);
                    }
                    else if(GData.GetChannels() == GameMainObject.Channels.UO)
                    {
                        openWeb = GameData._STRINGDATA_.GetString(338);
                    }
                    else
                    {
                        openWeb = GameData._STRINGDATA_.GetString(32);
                    }
                }
                else if (GData.CheckCountry_TI())
                {
                    openWeb = GameData._STRINGDATA_.GetString(335);
                }
                else
                {
                    openWeb = GameData._STRINGDATA_.GetString(32);
                }
                Application.OpenURL(openWeb);
                break;
            case TYPE.FBTIE:
                // The alert's confirm callback is ConfirmFacebookBinding, which starts account
                // binding through FBImplement.
                AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1550), GameData._STRINGDATA_.GetString(5529),ConfirmFacebookBinding);
                break;
            case TYPE.VOTE:
                {
                    string serverName = GameData._GAMEDATA_<uint, GameData._CONNECTION_>.GetData((uint)PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX)).pName;
                    string userId = GData.PlayerParams.m_SelfData.login_id.ToString();
                    string openUrl = string.Empty;
                    // Only JP outside the BILI channel uses template 392, and every other case
                    // uses 393. Both take the URL-escaped server name and the login ID.
                    if (GData.GetCountry() == GameMainObject.Country.JP && !GData.CheckChannels_BILI())
                    {
                        openUrl = string.Format(GameData._STRINGDATA_.GetString(392), WWW.EscapeURL(serverName), userId);
                    }
                    else
                    {
                        openUrl = string.Format(GameData._STRINGDATA_.GetString(393), WWW.EscapeURL(serverName), userId);
                    }
                    Application.OpenURL(openUrl);
                }
                break;
            case TYPE.EVENTBOOK:
                MainScreen.self.OpenEventBookWnd();
                break;
        }
    }

    public void ConfirmFacebookBinding()
    {
        FBImplement.m_self.FBBundleAccount();
    }

    /// <summary>
    /// Counts are read from player data once per call. Only FRIEND and WORKSHOP can show a badge;
    /// every other type shows nothing.
    /// </summary>
    public void OpenCounterObj(TYPE type)
    {
        switch (type)
        {
            case TYPE.NONE:
                break;
            case TYPE.FRIEND:
                int friendApplyCount = 0;
                // Counts friend entries whose status is FAID_UNACCEPT and shows the badge only
                // when at least one exists.
                foreach (var friendData in GData.PlayerParams.m_FriendDatas.Values)
                {
                    if (friendData.dbFriendData.uStatus == DB_FRIEND_DATA.FAID_UNACCEPT)
                        friendApplyCount++;
                }
                if (friendApplyCount > 0)
                    CountObj.ShowCountObj(CountObj.CountType.MENU_INFO_FRIEND, friendApplyCount);
                break;
            case TYPE.WORKSHOP:
                // The difference is taken in uint and then cast to int, so spending more points
                // than were earned reads as negative and shows no badge. For example, 5 earned and
                // 2 used gives 3, while 5 earned and 7 used wraps to 4294967294, which casts to
                // -2.
                uint num =  (GData.PlayerParams.GetTechPoint() - GData.PlayerParams.GetUsedTechPoint());
                if ((int)num > 0 && GData.PlayerParams.m_SelfData.nLevel >= 3)
                    CountObj.ShowCountObj(CountObj.CountType.MENU_INFO_WORKSHOP, (int)num);
                break;

        }
    }
}
