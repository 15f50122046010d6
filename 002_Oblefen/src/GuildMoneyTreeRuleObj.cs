/*
 * Shows a title, subtitle and body text in a popup. Create loads the shared window, places it,
 * fills the three labels, fades it in and pushes it onto the back-key stack. The confirm button
 * and the background both call the back-key PlayBack. PlayAnim(false) fades the popup out and
 * deactivates it once the tween ends.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;

public class GuildMoneyTreeRuleObj : GeneralWnd<GuildMoneyTreeRuleObj>
{
    public GameObject m_ConfirmBtn;
    public GameObject m_Background;
    public TweenAlpha m_BackBlackAlpha;
    public UISprite m_BackBlack;

    public UILabel m_Title;
    public UILabel m_MuliTitle;
    public UILabel m_Content;

    void Start()
    {
        UIEventListener.Get(m_ConfirmBtn).onClick += OnClickConfirmBtn;
        UIEventListener.Get(m_Background).onClick += OnClickConfirmBtn;
    }

    /// <summary>
    /// Closes through the back-key stack rather than directly, so the stack's record stays in step
    /// with what is shown.
    /// </summary>
    void OnClickConfirmBtn(GameObject go)
    {
        MainScreen.self.m_BackKeys.PlayBack();
    }

    public void PlayAnim(bool bForward)
    {
        if (m_BackBlackAlpha != null)
        {
            // Each call destroys the old tween and adds a new one, so a close started during an
            // opening fade begins from a fresh tween.
            Destroy(m_BackBlackAlpha);
        }

        m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();

        BoxCollider[] _boxs = GetComponentsInChildren<BoxCollider>(true);
        if (_boxs != null)
        {
            foreach (BoxCollider item in _boxs)
            {
                if (item != null)
                {
                    // Colliders follow the direction, so a closing popup ignores clicks while it
                    // fades.
                    item.enabled = bForward;
                }
            }
        }

        if (bForward)
        {
            m_BackBlackAlpha.from = 0.5f;
            m_BackBlackAlpha.to = 1.0f;
            m_BackBlackAlpha.duration = 0.2f;
        }
        else
        {
            m_BackBlackAlpha.from = 1.0f;
            m_BackBlackAlpha.to = 0.5f;
            m_BackBlackAlpha.duration = 0.2f;
        }

        m_BackBlackAlpha.Play(true);

        if (!bForward)
        {
            // Waits the same 0.2 s as the tween before deactivating.
            StartCoroutine("WaitForCloseWnd");
        }
    }

    IEnumerator WaitForCloseWnd()
    {
        yield return new WaitForSeconds(0.2f);
        CloseWnd();
    }

    void CloseWnd()
    {
        this.gameObject.SetActive(false);
    }

    public static GuildMoneyTreeRuleObj Create(Transform Parent
                                        , Vector3 Pos
                                        , string pTitle = ""
                                        , string pSecondTitle = ""
                                        , string pContent = "")
    {
        // Later lines use m_Self as the loaded instance.
        Create("RuleObj", "ResGUI/CommonWnd/", false);
        m_Self.transform.parent = Parent;
        m_Self.transform.localPosition = Pos;
        m_Self.gameObject.SetActive(true);
        m_Self.m_Title.text = pTitle;
        m_Self.m_MuliTitle.text = pSecondTitle;
        m_Self.m_Content.text = pContent;
        
        m_Self.PlayAnim(true);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.RULE_OBJ);

        return m_Self;
    }
}
