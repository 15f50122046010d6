/*
 * Fades one shared black overlay from opaque to clear over a given time. The overlay is placed
 * under a caller's transform and loaded from its prefab on first use.
 */
using UnityEngine;

public class FadeBlack : GeneralWnd<FadeBlack> 
{
	public TweenAlpha m_TA;

	void Start() 
	{
		m_Self.m_TA.eventReceiver = m_Self.gameObject;
		m_Self.m_TA.callWhenFinished = "Disable";
		m_Self.m_TA.from = 1.0f;
		m_Self.m_TA.to = 0.0f;
		m_Self.m_TA.ignoreTimeScale = false;
	}

	public static void FadeIn(float sec, Transform obj, Vector3 pos)
	{
		if(m_Self == null)
		{
			Create("FadeBlack", "ResGUI/CommonWnd/", false);
		}

		m_Self.transform.parent = obj;
		m_Self.transform.localPosition = pos;

		m_Self.m_TA.duration = sec;
		// Reset rewinds the tween, so a repeated call restarts the fade from full black.
		m_Self.m_TA.Reset();
		m_Self.m_TA.Play(true);
		NGUITools.SetActive(m_Self.gameObject, true);
	}

	void Disable()
	{
	}
}
