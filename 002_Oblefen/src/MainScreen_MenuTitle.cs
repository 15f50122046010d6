/*
 * Wires the top menu bar's buttons to handlers that open the hero-change, stamina and
 * point-purchase windows or post requests to the server, and picks region-specific sprites at
 * start. Every click handler returns without action while the new-hand window is open. Several
 * handlers play one back-key step through BackKeys.self.PlayBack when a competing window is open,
 * before opening their own. The point-purchase window opens only when the player's system switch
 * flag allows it; otherwise an alert is shown.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class MainScreen_MenuTitle : MonoBehaviour 
{
	public GameObject m_LeaderFaceBtn;
	public GameObject m_BuyAPBtn;
	public GameObject m_BuyPointBtn;
	public GameObject m_ShowMoneyMessageBtn;
    public GameObject m_GetFriendPointBtn;
    public UISprite m_TitleSprite;
    public UISprite m_ExpSprite;
    void Start()
    {
		UIEventListener.Get(m_LeaderFaceBtn).onClick = GoChangeMainHeroWnd;
        UIEventListener.Get(m_BuyAPBtn).onClick = GoBuyAPWnd;
        UIEventListener.Get(m_BuyPointBtn).onClick = GoBuyPointWnd;
        UIEventListener.Get(m_ShowMoneyMessageBtn).onClick = ShowMoneyMessage;
        UIEventListener.Get(m_GetFriendPointBtn).onClick = GetFriendPoint;

        // Both branches load the same title sprite; only the experience and stamina icon uses a
        // different sprite and atlas when the CH country check passes.
        if (GData.CheckCountry_CH())
        {
            m_TitleSprite.LoadAndSetIconExbyAtlas("MainWndFrame", "ui19");
            m_ExpSprite.LoadAndSetIconExbyAtlas("exp_and_ap_icon_cn", "uiWordForCH");
        }
        else
        {
            m_TitleSprite.LoadAndSetIconExbyAtlas("MainWndFrame", "ui19");
            m_ExpSprite.LoadAndSetIconExbyAtlas("exp_and_ap_icon", "ui01");
        }
        
    }
    private void GoChangeMainHeroWnd(GameObject obj)
	{
		// Returns while the new-hand or hero-change window is open, so the hero window is never
		// opened twice; an open MainWnd is destroyed first.
		if(MainScreen.self.m_NewHandWnd != null 
            || MainScreen.self.m_ChangeMainHeroWnd != null)
			return;
		if(GeneralWnd<MainWnd>.m_Self!=null)GeneralWnd<MainWnd>.DestroyWnd();
		MainScreen.self.OpenChangeMainHeroWnd();
	}	
    private void GoBuyAPWnd(GameObject obj)
	{
        //體力購買按鈕: 加豆開啟時不開啟體力購買
        if (MainScreen.self.m_RecoverApWnd != null
            && !MainScreen.self.m_RecoverApWnd.bClose)
        {
            return;
        }
		if(MainScreen.self.m_NewHandWnd != null)
			return;
        // When the point-purchase or guild money tree rule window is open, one back-key step is
        // played before the stamina window opens.
        if (GeneralWnd<BuyPointWnd>.m_Self!=null || GeneralWnd<GuildMoneyTreeRuleObj>.m_Self!=null)
            BackKeys.self.PlayBack(null);
		MainScreen.self.OpenRecoverApWnd(transform.parent.gameObject,new Vector3(0,0,-1500f), BackKeys.BackBtnType.NULL);
	}
    /// <summary>
    /// Public parameterless entry so other code can run the same flow as the button click.
    /// </summary>
    public void GoBuyPointWnd()
    {
        GoBuyPointWnd(null);
    }
    private void GoBuyPointWnd(GameObject obj)
    {
		//已經開啟時不再開啟
		if(GeneralWnd<BuyPointWnd>.m_Self!=null)
			return;
		if(MainScreen.self.m_NewHandWnd != null)
			return;
		if(GeneralWnd<MenuInfo>.m_Self!=null)
			return;
		// The recover-stamina and daily gift windows each trigger one back-key step, so two steps
		// are played when both are open.
		if(MainScreen.self.m_RecoverApWnd != null)
            BackKeys.self.PlayBack(null);
		if(MainScreen.self.m_DailyGiftWnd != null)
            BackKeys.self.PlayBack(null);

        if (GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.BUY_POINT_SYSTEM))
        {
            MainScreen.self.CreateAndOpenBuyPointWnd();
            // After creation the window is registered with m_BackKeys as BUY_POINT_WND.
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BUY_POINT_WND);
        } else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(1219));
        }
    }
    private void ShowMoneyMessage(GameObject obj)
    {
		if(MainScreen.self.m_NewHandWnd != null)
			return;
        C2M_GetGuildCommission _packet = new C2M_GetGuildCommission();
        NetworkTask.PostPacket(_packet);
    }
    private void GetFriendPoint(GameObject obj)
    {
		if(MainScreen.self.m_NewHandWnd != null)
			return;
		// With a zero count only an alert is shown and no confirmation is offered.
		if(GData.PlayerParams.m_SelfData.nLinkBox==0){
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), _STRINGDATA_.GetString(5248) );
			return;
		}
		// The count is shown over a fixed 500, e.g. 37 appears as "37/500"; confirming calls
		// GetLinkBox, while the null callback means cancelling does nothing.
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300f),
			string.Format(_STRINGDATA_.GetString(5236), GData.PlayerParams.m_SelfData.nLinkBox+"/"+500 ),
			GetLinkBox, null, _STRINGDATA_.GetString(5237), _STRINGDATA_.GetString(5238),false,false);
    }
	private void GetLinkBox(){		
		C2M_GetLinkBox _packet = new C2M_GetLinkBox();
		NetworkTask.PostPacket(_packet);
	}
}
