/*
 * Animates the title background. On Awake it picks a logo sprite and scale by country check, then
 * slides the logo in and sets m_bInit when the slide ends. On Start, two clouds begin an endless
 * drift-and-fade loop. Tween events come back to this object by method name. The cloud loop moves
 * between OnCloudFinished and OnCloudRestart by switching which tween carries the callback name.
 */
using UnityEngine;
using TELRELIN;

public class BG : MonoBehaviour
{
    public GameObject m_Logo;
    public GameObject m_LogoSize;
    public GameObject[] m_Cloud;
    public UISprite m_LogoSprite;
    /// <summary>
    /// 是否出现完毕
    /// </summary>
    [HideInInspector]
    public bool m_bInit = false;
    void Awake()
    {
        // The first matching country check wins. If none match, the logo is loaded from a login
        // resource path at full scale.
        if (GData.CheckCountry_CH())
        {
            m_LogoSprite.LoadAndSetIconExbyAtlas("logo_ch", "uiWordForCH", true);
            m_LogoSize.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (GData.CheckCountry_TI())
        {
            m_LogoSprite.LoadAndSetIconExbyAtlas("logo_ti", "uiWordForTI", true);
            m_LogoSize.transform.localScale = new Vector3(0.8f, 0.8f, 1);
        }
        else if (GData.CheckCountry_JP())
        {
            m_LogoSprite.LoadAndSetIconExbyAtlas("logo", "uiWordForJP", true);
            m_LogoSize.transform.localScale = new Vector3(0.8f, 0.8f, 1);          
        }
        else
        {
            m_LogoSprite.SetIconEx("jp_logo", "Login", "ResDATA/TITLE/Login", true, true);
            m_LogoSize.transform.localScale = new Vector3(1, 1, 1);
        }

        LogoAnim();
    }

    void Start()
    {
        CloudAnim();
    }

    /// <summary>
    /// logo播放动画效果
    /// </summary>
    private void LogoAnim()
    {
        TweenPosition pos = m_Logo.AddComponent<TweenPosition>();
        pos.duration = 0.5f;
        pos.to = pos.transform.localPosition;
        // The logo starts 640 units above its resting place (1280 × 0.5) and falls into it in half
        // a second.
        pos.from = pos.to + new Vector3(0, 1280, 0) * 0.5f;
        pos.eventReceiver = gameObject;
        pos.callWhenFinished = "OnLogoFinished";
    }

    private void OnLogoFinished()
    {
        m_bInit = true;
    }


    /// <summary>
    /// 飘云
    /// </summary>
    private void CloudAnim()
    {
        // Each cloud fades from alpha 0 to 0.4 over one second after a half-second delay. No
        // finish callback is set on this first fade.
        TweenAlpha alpha = m_Cloud[0].AddComponent<TweenAlpha>();
        alpha.delay = 0.5f;
        alpha.duration = 1;
        alpha.from = 0;
        alpha.to = 0.4f;
        alpha.eventReceiver = gameObject;

        TweenPosition pos = m_Cloud[0].AddComponent<TweenPosition>();
        // Cloud 0 drifts 603 units right over 30 s, and cloud 1 drifts the same distance left over
        // 36 s. The end of each drift starts that cloud's fade-out.
        pos.duration = 30f;
        pos.from = pos.transform.localPosition;
        pos.to = pos.from + new Vector3(603, 0, 0);
        pos.eventReceiver = gameObject;
        pos.callWhenFinished = "OnCloudFinishedUp";

        alpha = m_Cloud[1].AddComponent<TweenAlpha>();
        alpha.delay = 0.5f;
        alpha.duration = 1;
        alpha.from = 0;
        alpha.to = 0.4f;
        alpha.eventReceiver = gameObject;

        pos = m_Cloud[1].AddComponent<TweenPosition>();
        pos.duration = 36f;
        pos.from = pos.transform.localPosition;
        pos.to = pos.from + new Vector3(-603, 0, 0);
        pos.eventReceiver = gameObject;
        pos.callWhenFinished = "OnCloudFinishedDown";
    }

    /// <summary>
    /// Tween callbacks are named methods without arguments, so each cloud has its own wrapper: Up
    /// is cloud 0 and Down is cloud 1.
    /// </summary>
    private void OnCloudFinishedUp()
    {
        OnCloudFinished(0);
    }
    private void OnCloudFinishedDown()
    {
        OnCloudFinished(1);
    }

    /// <summary>
    /// Fades cloud i out by playing its alpha tween in reverse and sets the restart callback on
    /// that tween. The position tween's callback is cleared, so the finished drift does not report
    /// again while the cloud fades.
    /// </summary>
    private void OnCloudFinished(int i)
    {
        TweenAlpha temp_alpha = m_Cloud[i].GetComponent<TweenAlpha>();
        if (temp_alpha != null)
        {
            if (i == 0)
            {
                temp_alpha.callWhenFinished = "OnCloudRestartUp";
            }
            else
            {
                temp_alpha.callWhenFinished = "OnCloudRestartDown";
            }
            temp_alpha.Play(false);
        }

        TweenPosition temp_pos = m_Cloud[i].GetComponent<TweenPosition>();
        if (temp_pos != null)
        {
            temp_pos.callWhenFinished = string.Empty;
        }
    }

    private void OnCloudRestartUp()
    {
        OnCloudRestart(0);
    }

    private void OnCloudRestartDown()
    {
        OnCloudRestart(1);
    }

    /// <summary>
    /// Runs after the fade-out. The alpha callback is cleared so the fade-in does not trigger
    /// another restart, and the drift callback is restored. The position tween is reset before
    /// playing, so the cloud goes back to its start and drifts again.
    /// </summary>
    private void OnCloudRestart(int i)
    {
        TweenAlpha temp_alpha = m_Cloud[i].GetComponent<TweenAlpha>();
        if (temp_alpha != null)
        {
            temp_alpha.callWhenFinished = string.Empty;
            temp_alpha.Play(true);
        }

        TweenPosition temp_pos = m_Cloud[i].GetComponent<TweenPosition>();
        if (temp_pos != null)
        {                       
            if (i == 0)
            {
                temp_pos.callWhenFinished = "OnCloudFinishedUp";
            }
            else
            {
                temp_pos.callWhenFinished = "OnCloudFinishedDown";
            }
            temp_pos.Reset();
            temp_pos.Play(true);
        }
    }
}
