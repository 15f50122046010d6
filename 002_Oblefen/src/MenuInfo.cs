/*
 * Builds and runs the in-game menu window. Start wires the information, intelligence and help
 * buttons, then creates one SmallHexAgonObj button per menu entry under m_Grid, choosing the
 * entries by country, channel and server switch flags. The other methods are callbacks reached
 * from those buttons or from alerts. The machine-change flow asks the server for a continue code
 * and can mail it, and the Facebook binding flow turns an account string into an account-lock
 * request. Closing an alert hands every transform in m_MenuBtns back to MainScreen.ShowMenu, so
 * the list has to match the created buttons.
 */
using System;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using System.Linq;
using GameData = TELRELIN.GameData;

/// <summary>
/// 菜单 页面
/// </summary>
public class MenuInfo : GeneralWnd<MenuInfo>
{
    public GameObject m_InformObj;
    public GameObject m_IntelligenceObj;
    public GameObject m_HelpObj;
    public GameObject m_ReturnBtn;
    public UIGrid m_Grid;

    /// <summary>
    /// 菜单 按钮列表
    /// </summary>
    public List<SmallHexAgonObj> m_MenuBtns = new List<SmallHexAgonObj>();
    /// <summary>
    /// CloseAndSendMail reads pPassword and lDeadLine from this object, so both must be filled in
    /// before that method runs.
    /// </summary>
    public M2C_ProduceContinueCode m_ContinueCode = new M2C_ProduceContinueCode();

    void Start()
    {
        UIEventListener.Get(m_InformObj.gameObject).onClick += OpenBannerWnd;
        // The intelligence button is wired only in Japan with the GM-list switch flag. Outside
        // Japan it is hidden below, and the inform and help buttons are moved to fill the row.
        if (GData.CheckCountry_JP() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.FLAG_GM_LIST))
        {
            m_IntelligenceObj.SetActive(true);
            UIEventListener.Get(m_IntelligenceObj.gameObject).onClick += OpenIntelligenceObj;
        }

        UIEventListener.Get(m_HelpObj.gameObject).onClick += OpenHelpWnd;

        // Entries are added to m_Grid in this order: six common entries, then EVENTBOOK outside
        // Japan, then the country-specific extras.
        List<SmallHexAgonObj.TYPE> types = new List<SmallHexAgonObj.TYPE>();
        if (!GData.CheckCountry_JP())
        {
            m_IntelligenceObj.SetActive(false);
            m_InformObj.transform.localPosition = new Vector3(-195, 170, 0);
            m_HelpObj.transform.localPosition = new Vector3(12, 170, 0);
        }
        types.Add(SmallHexAgonObj.TYPE.VIENTIANEBOOK);
        types.Add(SmallHexAgonObj.TYPE.ILLUSTRATIONS);
        types.Add(SmallHexAgonObj.TYPE.SIGNINBOOK);
        types.Add(SmallHexAgonObj.TYPE.WORKSHOP);
        types.Add(SmallHexAgonObj.TYPE.FRIEND);
        types.Add(SmallHexAgonObj.TYPE.SETTING);
        if (!GData.CheckCountry_JP())
        {
            types.Add(SmallHexAgonObj.TYPE.EVENTBOOK);
        }

        if (GData.CheckCountry_JP())
        {
            types.Add(SmallHexAgonObj.TYPE.MACHINECHANGE);
            types.Add(SmallHexAgonObj.TYPE.USERULE);
            types.Add(SmallHexAgonObj.TYPE.WEBINFO);
            if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.VOTE_BUTTON))
            {
                types.Add(SmallHexAgonObj.TYPE.VOTE);
            }
        }
        else if (GData.CheckCountry_CH())
        {
            if (GData.GetChannels() != GameMainObject.Channels.LJ)
                types.Add(SmallHexAgonObj.TYPE.OPENWEB);
        }
        else if (GData.CheckCountry_TI() || GData.CheckCountry_TW())
        {
            types.Add(SmallHexAgonObj.TYPE.OPENWEB);
            types.Add(SmallHexAgonObj.TYPE.FBTIE);
            if (GData.CheckCountry_TW())
            {
                types.Add(SmallHexAgonObj.TYPE.FBFANSCLUB);
            }
        }

        // Each entry is a new instance of the SmallHexAgonObj prefab, placed under the grid at the
        // origin and recorded in m_MenuBtns. SetData gives it its TYPE, and OpenCounterObj then
        // adds a count badge for FRIEND and WORKSHOP when one applies.
        foreach (SmallHexAgonObj.TYPE type in types)
        {
            SmallHexAgonObj btn = GData.dataLoadManager.LoadObject("SmallHexAgonObj", "RESGUI/MainWnd/").GetComponent<SmallHexAgonObj>();
            btn.transform.parent = m_Grid.transform;
            btn.transform.localPosition = Vector3.zero;
            btn.gameObject.SetActive(true);
            btn.SetData(type);
            m_MenuBtns.Add(btn);

            btn.OpenCounterObj(type);
        }
    }

    /// <summary>
    /// In the Japan branch the page opens in an embedded web view created under this window at z
    /// -500, and JPT selects the test page. Other countries open MainScreen's announcement window
    /// instead.
    /// </summary>
    void OpenBannerWnd(GameObject obj) //打开公告Web
    {
        if (GData.CheckCountry_JP())
        {
            GeneralWnd<UnityWebView>.Create("WebViewObj", "ResGUI/CommonWnd/", false);
            GeneralWnd<UnityWebView>.m_Self.transform.parent = this.transform;
            GeneralWnd<UnityWebView>.m_Self.transform.localPosition = new Vector3(0, 0, -500);
            NGUITools.SetActive(GeneralWnd<UnityWebView>.m_Self.gameObject, true);
            GeneralWnd<UnityWebView>.m_Self.ActivateWebView(GData.GetCountry() == GameMainObject.Country.JPT ? "https://test.game.example/information?from=ingame&username=example" : "https://www.game.example/information?from=ingame&username=example");
        }
        else
        {
            MainScreen.self.OpenAnnounceWnd(true);
        }
    }
    /// <summary>
    /// Pressing Yes on the confirmation alert requests a continue code from the server; pressing No
    /// restores the menu through CloseAlertWndForSendNote.
    /// </summary>
    public void OpenMachineChange() //打开机种变更
    {
        AlertYesNo.Create(MainScreen.self.transform, new Vector3(0, 0, -1550), GameData._STRINGDATA_.GetString(7417), SendContinueCodePwd, CloseAlertWndForSendNote, "", "", false, false, false, false);
    }
    void OpenHelpWnd(GameObject obj) //打开帮助Wnd
    {
        // The current MainScreen window is closed before help opens.
        MainScreen.self.CloseWnd();
        MainScreen.self.OpenHelpWnd();
    }
    void OpenIntelligenceObj(GameObject obj)
    {
        MainScreen.self.OpenVariousInfoWnd();
    }
    void SendContinueCodePwd()
    {
        C2M_ProduceContinueCode cmd = new C2M_ProduceContinueCode();
        // The request carries the connection ID saved under the server-index PlayerPrefs key.
        cmd.nConnectionid = PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX);
        NetworkTask.PostPacket(cmd);
    }
    public void CloseAlertWndForSendNote()
    {
        CloseAlertWnd(string.Empty);
    }
    /// <summary>
    /// Matches the GameObject parameter of UIEventListener click handlers. Both public close
    /// methods end in the private overload, which ignores its string.
    /// </summary>
    public void CloseAlertWnd(GameObject obj)
    {
        CloseAlertWnd(string.Empty);
    }
    void CloseAlertWnd(string pStr)
    {
        // One zero vector is passed per menu button, so both arrays always have the same length.
        MainScreen.self.ShowMenu(gameObject, m_MenuBtns.ConvertAll((p) => p.transform).ToArray(), Enumerable.Repeat(new Vector3(0, 0, 0), m_MenuBtns.Count).ToArray());
    }
    public void CloseAndSendMail()
    {
        // The password is split into four groups of four, so ABCDEFGHIJKLMNOP becomes
        // ABCD-EFGH-IJKL-MNOP. It needs at least 16 characters, or Substring throws.
        string gameCode = string.Format("{0}-{1}-{2}-{3}",
    m_ContinueCode.pPassword.Substring(0, 4), m_ContinueCode.pPassword.Substring(4, 4),
    m_ContinueCode.pPassword.Substring(8, 4), m_ContinueCode.pPassword.Substring(12, 4));
        // Template 7418 is filled with the invite ID derived from the login ID, the grouped code,
        // the current server time and the code's deadline. Both times are read as DateTime ticks.
        string mailText = string.Format(GameData._STRINGDATA_.GetString(7418),
     SVR_DEFINE.LoginID2InviteID(GData.PlayerParams.m_SelfData.login_id),
     gameCode, new DateTime(GData.PlayerParams.GetServerTimeTicks()).ToString("yyyy/MM/dd HH:mm:ss"),
     new DateTime(m_ContinueCode.lDeadLine).ToString("yyyy/MM/dd HH:mm:ss"));
        // Template 7419 takes two URL-escaped parts: string 7421, and the body followed by string
        // 7425. After the URL is opened, the menu is shown again.
        string mailStr = string.Format(GameData._STRINGDATA_.GetString(7419), WWW.EscapeURL(GameData._STRINGDATA_.GetString(7421)),
    WWW.EscapeURL(mailText + GameData._STRINGDATA_.GetString(7425)));
        Application.OpenURL(mailStr);
        CloseAlertWndForSendNote();
    }
    #region FaceBook绑定
    public void ConfirmFacebookBindingCallback(string account)
    {
        // TW and TWT pass the account to the native call along with this object's name, the method
        // name GaltevikLogin, and an endpoint that differs between them. TI and TIT call
        // GaltevikLogin directly, and any other country does nothing.
        switch (GData.GetCountry())
        {
            case GameMainObject.Country.TW:
                {
                    TELRELIN.Native.GamInfiInstantLogin(name, "GaltevikLogin", "Facebook", account, "https://sdk.partner.example/sns/new_bind_uuid.php");
                }
                break;
            case GameMainObject.Country.TWT:
                {
                    TELRELIN.Native.GamInfiInstantLogin(name, "GaltevikLogin", "Facebook", account, "https://203.0.113.41/sns/new_bind_uuid.php");
                }
                break;
            case GameMainObject.Country.TI:
            case GameMainObject.Country.TIT:
                {
                    GaltevikLogin(account);
                }
                break;
        }
    }
    public void GaltevikLogin(string pAccount)
    {
        // An empty account string, or any of the placeholders "null", "FB_null" and "fb_", shows
        // an alert and sends nothing.
        if (pAccount == string.Empty || pAccount == "null" || pAccount == "FB_null" || pAccount == "fb_")
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), ("Login account failed"),null, false);
            return;
        }

        // Sends lock type 1 with pAccount and the current login ID. The post runs as a coroutine
        // on the game main object, and the repost window is given the same command.
        C2M_AccountLock cmd = new C2M_AccountLock();
        cmd.cLockType = 1;
        cmd.pLockID = pAccount;
        cmd.lLoginID = GData.PlayerParams.m_SelfData.login_id;
        GData.gameMainObject.StartCoroutine(NetworkTask.ConnectingPostPacket(cmd));
        MainScreen.self.OpenRePostPacketWnd(cmd);
    }
    #endregion
}
