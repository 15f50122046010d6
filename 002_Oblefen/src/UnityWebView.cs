/*
 * Shows a native web view over the game with a close button and a don't-open-again toggle.
 * ActivateWebView loads the URL, appending player query parameters except under the JP check, and
 * sets the margins. CloseWnd hides and blanks the view, records the current time in PlayerPrefs
 * when the toggle is on, and destroys the window.
 */
using UnityEngine;
using System;

public class UnityWebView : GeneralWnd<UnityWebView>
{
    public GameObject m_CloseBtn;
    public GameObject m_DontOpenBtn;
    public GameObject m_DontOpenObj;    
    public GameObject m_DontOpenSprite;        
    bool m_OpenAgain      = false;

    void Start() 
    {
        UIEventListener.Get(m_CloseBtn).onClick    = CloseWnd;  
        UIEventListener.Get(m_DontOpenBtn).onClick = DontOpenAgain;           
        m_DontOpenSprite.SetActive(false);
    }

    public void ActivateWebView(string url, bool mode = false)
    {                
        WebMediator.Install(); 
        // Accounts starting with "fb_" send an empty username; the role name is URL-escaped.
        string option = string.Format("?username={0}&role_id={1}&role_name={2}&server_id={3}&social_id={4}", GData.PlayerParams.m_SelfData.pAccount.StartsWith("fb_")?  string.Empty : GData.PlayerParams.m_SecretAccount, GData.PlayerParams.m_SelfData.login_id, WWW.EscapeURL(GData.PlayerParams.m_SelfData.pName), Oblefen.Tasks.TitleTask.m_uSid, GData.PlayerParams.m_SelfData.pAccount);
                
        // The margins centre a 720:1280 column. On a 1080×1920 screen the column width is 1080,
        // the y offset 153, and the x offset (1080−1080)/2 + 60 = 60.
        int iXScaleOfSmaller                            = Convert.ToInt32(Screen.height * 720.0f / 1280.0f);
        int iYOffSetAsShowDontOpenButton                = Convert.ToInt32(Screen.height / 1280.0f * 102.0f); 
        int iXScaleOffSetAsShowDontOpenButton           = Convert.ToInt32((Screen.width - iXScaleOfSmaller) / 2 + Screen.height / 1280.0f * 40.0f);        
        WebMediator.LoadUrl((GData.CheckCountry_JP()) ? url : url + option);        
        WebMediator.SetMargin(iXScaleOffSetAsShowDontOpenButton, iYOffSetAsShowDontOpenButton, iXScaleOffSetAsShowDontOpenButton, iYOffSetAsShowDontOpenButton);
        WebMediator.Show();
        m_DontOpenObj.SetActive(mode);
    }

    public void CloseWnd(GameObject obj)
    {        
        if (m_OpenAgain)
        {
            // Stored only while the toggle is on, under the UnityWebViewTime key.
            PlayerPrefs.SetString("UnityWebViewTime", DateTime.Now.ToString());
            PlayerPrefs.Save();
        }        
        WebMediator.Hide();
        // Loading a blank page replaces the previous content before the window goes away.
        WebMediator.LoadUrl("about:blank");
        gameObject.SetActive(false);

        if (MainScreen.self != null)
            MainScreen.self.m_Webview = false;

        GeneralWnd<UnityWebView>.DestroyWnd();

    }

    void DontOpenAgain(GameObject obj)
    {
        // Each press flips the flag, and the tick sprite mirrors it.
        m_OpenAgain = !m_OpenAgain;
        m_DontOpenSprite.SetActive(m_OpenAgain);
    }
}
