/*
 * Plays scrolling announcements from a static queue shared across instances. AddMarquee appends
 * entries, sorts them, flags a restart when nothing is playing or a cType 1 entry has moved ahead
 * of the current one, and reactivates an inactive window. On that flag Update loads the head entry
 * and plans three phases: a one-second slide in, a two-second pause, then a slide out timed by the
 * label width. When the slide out ends the entry is removed and the next one starts; an empty
 * queue fades the background over half a second and CloseWnd then deactivates the window.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

public class MarqueeWnd : GeneralWnd<MarqueeWnd>
{
	public UILabel m_LabelMarquee;
    public UISprite m_MarqueeBG;

	/// <summary>
	/// Static, so queued entries and the playing entry remain available to AddMarquee even when no
	/// window instance exists.
	/// </summary>
	private static List<DB_MARQUEE_DATA> m_MarqueeData = new List<DB_MARQUEE_DATA>();
    private static DB_MARQUEE_DATA m_nowMarquee = null;
    private static bool m_bChangeMarquee = false;
    private float m_fStartTime = 0f;
    private float m_fPlayTime = 0f;

    private float m_fStartPauseTime = 0f;
    private float m_fPauseTime = 0f;

    private float m_fStartTimeRevert = 0f;
    private float m_fPlayTimeRevert = 0f;
    private float m_fPlayLength1 = 0f;
    private float m_fPlayLength2 = 0f;

	void Update()
	{
        if (m_MarqueeData.Count == 0)
        {
            // The fade tween is added only when none exists, so it is not restarted every frame
            // while it runs.
            if (m_MarqueeBG.gameObject.GetComponent<TweenAlpha>() != null)
                return;
            TweenAlpha _tmpTW = m_MarqueeBG.gameObject.AddComponent<TweenAlpha>();
            _tmpTW.from = 1.0f;
            _tmpTW.to = 0f;
            _tmpTW.delay = 0f;
            _tmpTW.duration = 0.5f;
            _tmpTW.eventReceiver = this.gameObject;
            _tmpTW.callWhenFinished = "CloseWnd";
            _tmpTW.Play(true);
            return;
        }
        else
        {
            //新的跑馬燈
            if (m_bChangeMarquee)
            {
                // A new entry cancels a running fade-out and restores full alpha, so an entry
                // added mid-fade is still shown.
                TweenAlpha _tw = m_MarqueeBG.gameObject.GetComponent<TweenAlpha>();
                if (_tw != null)
                {
                    m_MarqueeBG.alpha = 1.0f;
                    DestroyImmediate(_tw);
                }

                m_nowMarquee = m_MarqueeData[0];
                m_LabelMarquee.text = m_nowMarquee.pContent;
                // Phase one moves the label 720 units, from x = 360 to x = -360.
                m_fPlayLength1 = 720f;//360個全畫面
                // Label width in parent units, used as the slide-out distance.
                m_fPlayLength2 = m_LabelMarquee.relativeSize.x * m_LabelMarquee.transform.localScale.x;

                m_fStartTime = Time.time;
                m_fPlayTime = 1.0f;
                m_fStartPauseTime = m_fStartTime + m_fPlayTime;
                m_fPauseTime = 2f;
                m_fStartTimeRevert =  m_fStartPauseTime + m_fPauseTime;
                // Slide-out time is the unscaled width times 0.1, e.g. width 400 gives 40 s;
                // starting at t = 10, the slide in ends at 11, the pause at 13 and the slide out
                // at 53.
                m_fPlayTimeRevert = m_fPlayLength2 / m_LabelMarquee.transform.localScale.x * 0.1f;
                // Records the creation time of the entry now playing in PlayerPrefs under
                // "MarqueePlayNow".
                PlayerPrefs.SetString("MarqueePlayNow", m_nowMarquee.lCreateTime.ToString());

                m_bChangeMarquee = false;
            }
            if (m_fStartTime + m_fPlayTime > Time.time)
            {
                float _fpercenr = (Time.time - m_fStartTime) / m_fPlayTime;
                float _fMove = m_fPlayLength1 * _fpercenr;
                // Linear slide: halfway through, x = 360 - 360 × 0.5... rather 360 - 720 × 0.5 =
                // 0.
                m_LabelMarquee.transform.localPosition = new Vector3(360f - _fMove, m_LabelMarquee.transform.localPosition.y, m_LabelMarquee.transform.localPosition.z);
            }
            else if (m_fStartPauseTime + m_fPauseTime > Time.time)
            {
            }
            else if (m_fStartTimeRevert + m_fPlayTimeRevert > Time.time)
            {
                float _fpercenr = (Time.time - m_fStartTimeRevert) / m_fPlayTimeRevert;
                // The extra 50 units carry the label past -360 by its full width plus a margin.
                float _fMove = (m_fPlayLength2 + 50f) * _fpercenr;
                m_LabelMarquee.transform.localPosition = new Vector3(-360f - _fMove, m_LabelMarquee.transform.localPosition.y, m_LabelMarquee.transform.localPosition.z);
            }
            else
            {
                // Removal is by reference, and setting the flag loads the new head on the next
                // frame.
                m_MarqueeData.Remove(m_nowMarquee);
                m_nowMarquee = null;
                m_bChangeMarquee = true;
            }
        }
	}

    public void OpenWnd()
    {
        // The window is active only while entries are queued.
        this.gameObject.SetActive(m_MarqueeData.Count > 0);
    }

    private void CloseWnd()
    {
        TweenAlpha _tw = m_MarqueeBG.gameObject.GetComponent<TweenAlpha>();
        if (_tw != null)
        {
            Destroy(_tw);
        }
        // Alpha is reset so the next opening starts fully visible.
        m_MarqueeBG.alpha = 1.0f;
        
        this.gameObject.SetActive(false);
    }

	public static void AddMarquee(DB_MARQUEE_DATA[] newData)
	{
		if(newData==null || newData.Length==0)
			return;
		
        m_MarqueeData.AddRange(newData.ToList());
		// Ascending by cType, with ties broken by ascending lCreateTime.
		m_MarqueeData.Sort( (x, y) => {
            if (x.cType != y.cType)
                return x.cType.CompareTo(y.cType);
            return x.lCreateTime.CompareTo(y.lCreateTime);
		});
        // While an entry plays, only a new head with cType 1 interrupts it; other additions wait
        // their turn.
        if (m_nowMarquee != null)
        {
            //沒在播放第一個且第一個的是優先
            if (m_MarqueeData[0] != m_nowMarquee && m_MarqueeData[0].cType == 1)
            {
                m_bChangeMarquee = true;
            }
        }
        else if (m_nowMarquee == null)
        {
            m_bChangeMarquee = true;
        }

        // An existing but inactive window is reopened so the new entries start playing.
        if (m_Self != null && !m_Self.gameObject.activeSelf)
            m_Self.OpenWnd();
	}
}
