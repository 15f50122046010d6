using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;

/// <summary>
/// Bottom bar of the main screen; only its input blocker is driven from code here.
/// </summary>
public class MainScreen_MenuBottoms : MonoBehaviour 
{
    public UISprite m_Black;
    public TweenAlpha m_TA_Black;
    // 畫面阻擋
    public BoxCollider m_Block;

    /// <summary>
    /// bImmediate and bBlack are accepted but never read; the blocker is toggled at once either
    /// way.
    /// </summary>
    public void SetBlock(bool bOpen, bool bImmediate = false, bool bBlack = false)
    {
        if (bOpen)
        {
            m_Block.gameObject.SetActive(true);
            m_Block.enabled = true;
        }
        else
        {
            m_Block.enabled = false;
            m_Block.gameObject.SetActive(false);
        }
    }

}
