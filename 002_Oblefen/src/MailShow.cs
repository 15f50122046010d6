/*
 * Slides a mail panel between an on-screen and an off-screen position using one TweenPosition on
 * m_Main. MailShowHide starts a slide, optionally with a callback, and TweenBack ends it.
 * TweenBack releases the busy flag, deactivates the object after a hide and calls the callback
 * with the final state.
 */
using UnityEngine;

public class MailShow : MonoBehaviour 
{
    /// <summary>
    /// Slide length in seconds, used only when Awake builds the tweener itself.
    /// </summary>
    public const float SHOW_HIDE_TIME = 0.3f;
    public TweenPosition m_TweenP;
	
    public GameObject m_Main = null;
    public bool m_bShow = false;
	
	public delegate void MailShowBack(bool bShow);
    /// <summary>
    /// Set while a slide runs, and any further MailShowHide call is ignored until TweenBack clears
    /// it.
    /// </summary>
    bool m_bShowHide = false;
    MailShowBack m_MailShowBack = null;

    public static Vector3 vShow = new Vector3(0f, 0f, -100f);
    /// <summary>
    /// A hidden panel sits 1024 units to the right of the shown position, at the same depth.
    /// </summary>
    public static Vector3 vHide = new Vector3(1024f, 0f, -100f);
	
    void Awake()
    {
        if (m_TweenP == null)
        {
            m_TweenP = m_Main.AddComponent<TweenPosition>();
            m_TweenP.enabled = false;
            m_TweenP.eventReceiver = gameObject;
            // The tweener calls TweenBack on this object by name when it finishes, so renaming
            // that method stops slides from completing.
            m_TweenP.callWhenFinished = "TweenBack";
            m_TweenP.duration = SHOW_HIDE_TIME;
            m_TweenP.method = UITweener.Method.EaseInOut;
            m_TweenP.delay = 0;
            m_TweenP.style = UITweener.Style.Once;
        }
    }
	
    public void MailShowHide(bool bShow, MailShowBack t_MailShowBack)
    {
        if (m_bShowHide)
            return;
        m_bShowHide = true;

        m_TweenP.enabled = false;

        m_bShow = bShow;
		m_MailShowBack = t_MailShowBack;
		
        m_TweenP.from = m_Main.transform.localPosition;
        if (bShow)
        {
            // The object is activated before the tween starts so that it is visible while it
            // slides in.
            gameObject.SetActive(true);
            m_TweenP.to = vShow;
        }
        else
        {
            m_TweenP.to = vHide;
        }
		
        // When the panel already sits at its target, the slide is skipped and TweenBack runs at
        // once, so the busy flag is still released and the callback still fires.
        if (m_TweenP.from == m_TweenP.to)
        {
            TweenBack();
        }
        else
        {
            m_TweenP.Reset();
            m_TweenP.enabled = true;
            m_TweenP.Play(true);
        }
    }
	
	/// <summary>
	/// Works like the other overload but does not touch any stored callback.
	/// </summary>
	public void MailShowHide(bool bShow)
    {
        if (m_bShowHide)
            return;
        m_bShowHide = true;

        m_TweenP.enabled = false;

        m_bShow = bShow;
		
        m_TweenP.from = m_Main.transform.localPosition;
        if (bShow)
        {
            gameObject.SetActive(true);
            m_TweenP.to = vShow;
        }
        else
        {
            m_TweenP.to = vHide;
        }
		
        if (m_TweenP.from == m_TweenP.to)
        {
            TweenBack();
        }
        else
        {
            m_TweenP.Reset();
            m_TweenP.enabled = true;
            m_TweenP.Play(true);
        }
    }

    void TweenBack()
    {
        m_bShowHide = false;
        if (!m_bShow)
        {
            gameObject.SetActive(false);
        }
        if (m_MailShowBack != null)
        {
            MailShowBack t_Back = m_MailShowBack;
            // The callback is cleared before its one call so it never fires for a later slide,
            // while a callback it stores for a new slide is kept.
            m_MailShowBack = null;
            t_Back(m_bShow);
        }
    }
}
