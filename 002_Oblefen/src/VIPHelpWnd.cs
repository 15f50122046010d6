/*
 * Pages through VIP level descriptions. Init reads the highest level and starts on the player's
 * current level. UpdatePage fills the title, content and neighbouring-page hints for the current
 * page, and the previous and next buttons step the page with wrap-around. Clicking the window
 * itself or the confirm button runs the closing animation, after which the window destroys itself.
 * Init must run before UpdatePage.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;

public class VIPHelpWnd : GeneralWnd<VIPHelpWnd>
{
    //大視窗
    public GameObject m_Front = null;
    private TweenPosition m_FrontTP = null;
    public UISprite m_BackBlack2 = null;
    private TweenAlpha m_BackBlackTA2 = null;
    //按鈕
    public GameObject m_ConfirmBtn = null;//OK按鈕
    public GameObject m_PrevBtn = null;
    public GameObject m_NextBtn = null;
    //提示文字
    public UILabel m_PrevHint = null;
    public UILabel m_NextHint = null;
    public UILabel m_NextVIPHint = null;
    //內容
    public UILabel m_VIPTitle = null;
    public UILabel m_VIPContent = null;

    private int m_VIPLvMax;
    /// <summary>
    /// Current page, kept between 1 and m_VIPLvMax by the button handlers.
    /// </summary>
    private int m_VIPPage = 1;

	void Start ()
    {
        // A click anywhere on the window closes it, just like the confirm button.
        UIEventListener.Get(this.gameObject).onClick += this.OnClickConfirmBtn;
        UIEventListener.Get(m_ConfirmBtn).onClick += this.OnClickConfirmBtn;
        UIEventListener.Get(m_PrevBtn).onClick += this.OnClickPrevBtn;
        UIEventListener.Get(m_NextBtn).onClick += this.OnClickNextBtn;
	}
    void OnClickConfirmBtn(GameObject go)
    {
        PlayAnim(false);
    }
    public void PlayAnim(bool bForward)
    {
        if (m_FrontTP == null)
        {
            m_FrontTP = m_Front.AddComponent<TweenPosition>();
        }
        if (m_BackBlackTA2 == null)
        {
            m_BackBlackTA2 = m_BackBlack2.gameObject.AddComponent<TweenAlpha>();
        }
        if (bForward)
        {
            // Opening slides in from the left; closing slides out to the right.
            m_FrontTP.from = new Vector3(-720, 0, 0);
            m_FrontTP.to = new Vector3(0, 0, 0);
            m_FrontTP.duration = 0.3f;
            m_FrontTP.eventReceiver = null;
           
            m_BackBlackTA2.from = 0.5f;
            m_BackBlackTA2.to = 1.0f;
            m_BackBlackTA2.duration = 0.2f;
        }
        else
        {
            m_FrontTP.from = new Vector3(0, 0, 0);
            m_FrontTP.to = new Vector3(720, 0, 0);
            m_FrontTP.duration = 0.3f;

            m_BackBlackTA2.from = 1.0f;
            m_BackBlackTA2.to = 0.5f;
            m_BackBlackTA2.duration = 0.2f;


            StartCoroutine("WaitForCloseWnd");
        }

        m_FrontTP.Reset();
        // Both tweens are reset before playing, so each call restarts from its from value.
        m_BackBlackTA2.Reset();
        m_FrontTP.Play(true);
        m_BackBlackTA2.Play(true);
    }
    IEnumerator WaitForCloseWnd()
    {
        yield return new WaitForSeconds(0.2f);
        CloseWnd();
    }
    void CloseWnd()
    {
        GeneralWnd<VIPHelpWnd>.DestroyWnd();
    }
    public void Init()
    {
        m_VIPLvMax = _EXPDATA_.g_VIPNeedPoint.GetMaxLevel();
        m_VIPPage = GData.PlayerParams.GetVIPLevel();
        // At the top level the hint only names the level; below it, the hint shows the points
        // still needed and the next level.
        m_NextVIPHint.text = (m_VIPPage == m_VIPLvMax) ? (string.Format(_STRINGDATA_.GetString(3015), GData.PlayerParams.GetVIPLevel())) : (string.Format(_STRINGDATA_.GetString(3014), GData.PlayerParams.GetNeedNextVIPLevelPoint(), GData.PlayerParams.GetVIPLevel() + 1));
    }
    public void UpdatePage()
    {
        // Hints name the neighbouring pages with wrap-around; with 10 levels, page 1 points back
        // to 10 and page 10 points forward to 1.
        m_PrevHint.text = (m_VIPPage == 1) ? (string.Format(_STRINGDATA_.GetString(3013), m_VIPLvMax)) : (string.Format(_STRINGDATA_.GetString(3013), m_VIPPage - 1));
        m_NextHint.text = (m_VIPPage == m_VIPLvMax) ? (string.Format(_STRINGDATA_.GetString(3013), 1)) : (string.Format(_STRINGDATA_.GetString(3013), m_VIPPage + 1));
        m_VIPTitle.text = string.Format(_STRINGDATA_.GetString(3016), m_VIPPage);
        // Each page's text id is 3017 plus the page minus one, so page 1 uses 3017 and page 4 uses
        // 3020.
        m_VIPContent.text = _STRINGDATA_.GetString((uint)(3017 + m_VIPPage - 1));
    }
    void OnClickPrevBtn(GameObject go)
    {
        // Stepping below 1 wraps to the highest level, and OnClickNextBtn wraps past the highest
        // back to 1.
        m_VIPPage--;
        if (m_VIPPage < 1)
        {
            m_VIPPage = m_VIPLvMax;
        }
        UpdatePage();
    }
    void OnClickNextBtn(GameObject go)
    {
        m_VIPPage++;
        if (m_VIPPage > m_VIPLvMax)
        {
            m_VIPPage = 1;
        }
        UpdatePage();
    }
}
