/*
 * Shows or hides this window's GameObject and keeps m_bShow in step with the visibility it set, so
 * other code can read it.
 */
using UnityEngine;

public class LoadingWnd : MonoBehaviour
{
    public bool m_bShow = false;	// 是否視窗打開
	public UILabel m_label;
    public void ObjShow(bool bShow)
    {
        if (bShow == true)
        {
            this.gameObject.SetActive(true);
            m_bShow = true;
        }
        else
        {
            this.gameObject.SetActive(false);
            m_bShow = false;
        }
    }
}
