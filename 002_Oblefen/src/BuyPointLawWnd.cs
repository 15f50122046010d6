/*
 * Shows a scrolling text downloaded from m_Url. Init starts Gettext, which wraps the text to the
 * label width and gives each wrapped line its own TextWrapper, placed 32 units below the line
 * before it. While the panel is visible, LateUpdate calls UpdateWrappers, which enables and fills
 * only the lines inside the clip area. PlayAnim slides the window in or out, and closing destroys
 * it after a short delay. m_Url must be set before Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyPointLawWnd : GeneralWnd<BuyPointLawWnd>
{
    public GameObject m_CancelBtn = null;
    public UIPanel m_Panel = null;
    public GameObject m_Front = null;
    private TweenPosition m_FrontTP = null;
    public UISprite m_BackBlack = null;
    private TweenAlpha m_BackBlackTA = null;

    /// <summary>
    /// Holds every line's wrapper in creation order, which is column by column rather than top to
    /// bottom.
    /// </summary>
    List<TextWrapper> m_Wrappers = new List<TextWrapper>();

    /// <summary>
    /// Template wrapper, hidden once the download finishes. Its label's font, width and gap drive
    /// the wrapping.
    /// </summary>
    public TextWrapper m_CachedWrapper;

    public string m_Url;

	void Start ()
    {
        UIEventListener.Get(m_CancelBtn).onClick += this.OnClickConfirmBtn;
	}
    protected void LateUpdate()
    {
        if (m_Panel.CheckVisibility)
            UpdateWrappers();
    }

    protected void UpdateWrappers()
    {
        // Visible band of the clip range plus 32 extra units on top. For example, a clip centre of
        // 0 and height 400 keeps lines with y from -200 to 232.
        float minY = m_Panel.clipRange.y - m_Panel.clipRange.w * 0.5f;
        float maxY = m_Panel.clipRange.y + m_Panel.clipRange.w * 0.5f + 32;

        foreach (var wrapper in m_Wrappers)
        {
            wrapper.enabled = (wrapper.m_LocalPosition.y >= minY && wrapper.m_LocalPosition.y <= maxY);
            // Text and position are written only for enabled wrappers, so off-screen lines are not
            // refreshed each frame.
            if (wrapper.enabled)
            {
                wrapper.m_Text.text = wrapper.m_Line;
                wrapper.transform.localPosition = wrapper.m_LocalPosition;
            }
        }
    }
    public void Init()
    {
        StartCoroutine("Gettext");
    }
    void OnClickConfirmBtn(GameObject go)
    {
        PlayAnim(false);
    }
    public void PlayAnim(bool bForward)
    {
        if (m_FrontTP == null)
        {
            // Tweens are added on first use and reused by later calls.
            m_FrontTP = m_Front.AddComponent<TweenPosition>();
        }

        if (m_BackBlackTA == null)
        {
            m_BackBlackTA = m_BackBlack.gameObject.AddComponent<TweenAlpha>();
        }

        if (bForward)
        {
            m_FrontTP.from = new Vector3(720, 0, 0);
            m_FrontTP.to = new Vector3(0, 0, 0);
            m_FrontTP.duration = 0.3f;
            m_FrontTP.eventReceiver = null;

            m_BackBlackTA.from = 0f;
            m_BackBlackTA.to = 0.5f;
            m_BackBlackTA.duration = 0.2f;
        }
        else
        {
            m_FrontTP.from = new Vector3(0, 0, 0);
            m_FrontTP.to = new Vector3(720, 0, 0);
            m_FrontTP.duration = 0.3f;

            m_BackBlackTA.from = 0.5f;
            m_BackBlackTA.to = 0f;
            m_BackBlackTA.duration = 0.2f;

            // Closing destroys the window 0.2 seconds after the slide-out starts.
            StartCoroutine("WaitForCloseWnd");
        }

        m_FrontTP.Reset();
        m_FrontTP.Play(true);
    }
    IEnumerator WaitForCloseWnd()
    {
        yield return new WaitForSeconds(0.2f);
        CloseWnd();
    }
    void CloseWnd()
    {
        GeneralWnd<BuyPointLawWnd>.DestroyWnd();
    }
    IEnumerator Gettext()
    {
        var www = new WWW(m_Url);
        yield return www;
        m_CachedWrapper.gameObject.SetActive(false);
        // Width is divided by the label's x scale so that wrapping is done in the font's unscaled
        // units.
        var lines = m_CachedWrapper.m_Text.font.WrapText(www.text, m_CachedWrapper.m_Text.lineWidth / m_CachedWrapper.m_Text.cachedTransform.localScale.x, 0, true, UIFont.SymbolStyle.None, m_CachedWrapper.m_Text.m_Gap).Split('\n');
        for (var column = 0; column < 26; column++)
        {
            TextWrapper wrapper = null;
            for (var row = 0; row * 26 + column < lines.Length; row++)
            {
                var index = row * 26 + column;
                if (index == lines.Length - 1)
                {
                    wrapper = null;
                }
                if (wrapper == null)
                {
                    wrapper = Instantiate(m_CachedWrapper);
                    wrapper.gameObject.SetActive(true);
                    wrapper.transform.parent = m_CachedWrapper.transform.parent;
                }
                else
                {
                    wrapper = wrapper.Clone();
                }
                wrapper.m_Line = lines[index];
                wrapper.m_LocalPosition = m_CachedWrapper.transform.localPosition + new Vector3(0, index * -32, 0);
                m_Wrappers.Add(wrapper);
                if (index == 0)
                {
                    wrapper = null;
                }
            }
        }
        // The full text also goes into the hidden template before the first visibility pass.
        m_CachedWrapper.m_Text.text = www.text;
        UpdateWrappers();
    }
}
