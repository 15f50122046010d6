/*
 * Shows a resend window in front of its parent, and lets callers attach the handlers its resend
 * button runs.
 */
using System;
using UnityEngine;
using TELRELIN;

public class ReloadWnd : GeneralWnd<ReloadWnd>
{
    public GameObject m_ReSendBtn;

    //====////====// 창 생성 함수 //====////====//
    public static ReloadWnd Create(Transform Parent)
    {
        ReloadWnd.Create("ReloadWnd", "ResGUI/CommonWnd/", false);
        m_Self.transform.parent = Parent;
        m_Self.transform.localPosition = new Vector3(0, 0, -1000);
        NGUITools.SetActive(m_Self.gameObject, true);

        return m_Self;
    }
    //==========================//

    public void OpenResend(UIEventListener.VoidDelegate ResendFunc)
    {
        // Assignment replaces any earlier handler; the array overload below adds to the existing
        // handlers instead.
        UIEventListener.Get(m_ReSendBtn).onClick = ResendFunc;
    }

    public void OpenResend(UIEventListener.VoidDelegate[] ResendFunc)
    {
        foreach (UIEventListener.VoidDelegate func in ResendFunc)
        {
            UIEventListener.Get(m_ReSendBtn).onClick += func;
        }
    }

    public void CloseResend()
    {
        // Destroys the window at once instead of at the end of the frame.
        UnityEngine.Object.DestroyImmediate(m_Self.gameObject);
    }
}
