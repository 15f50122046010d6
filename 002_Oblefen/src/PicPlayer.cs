/*
 * Plays one tutorial picture as a chain of alpha tweens. Play runs a short backward tween, SetPic
 * loads the picture named by pComment, PlayAlphaTrue tweens forward, and PlayOver ends playback.
 * Each step starts when the tween calls the method named in callWhenFinished, so the steps run in
 * that order.
 */
using UnityEngine;
using System.Collections;

public class PicPlayer : MonoBehaviour
{
	public UISprite m_Pic;				// 插畫
	public TweenAlpha m_Tween;			// 淡出、淡入
	public bool m_bIsPlaying;			// 是否正在播放
	public TELRELIN.GameData._NEWHAND_ m_NewHand;
	private PicPlayer.EndDo m_EndDo;
	
	void Start ()
	{
		// The tween calls its callWhenFinished method by name on this object, which is how SetPic
		// and PlayOver are reached.
		m_Tween.eventReceiver = gameObject;
	}
	
	public void Play (TELRELIN.GameData._NEWHAND_ NewHandData, EndDo endDo = null)
	{
        //auto active
        if(false == gameObject.activeInHierarchy )
        {
            gameObject.SetActive( true );
        }

		// Stops a pending NextStep, so an earlier EndDo is not fired after a new picture has
		// started.
		StopAllCoroutines();

		m_bIsPlaying = true;
		m_NewHand = NewHandData;
		
		m_Tween.callWhenFinished = "SetPic";
		m_Tween.duration = 0.1f;
		m_Tween.Play(false);
		
		m_EndDo = endDo;
	}
	
	// 設置圖片
	public void SetPic ()
	{
		if(GData.CheckCountry_TW())
		{
			m_Pic.LoadAndSetIconEx(m_NewHand.pComment, "uiWordForTW", "ResDATA/ATLAS/", new WWWResLoader.LoadResBack(PlayAlphaTrue));
		}
		else if(GData.CheckCountry_CH())
		{
			m_Pic.LoadAndSetIconEx(m_NewHand.pComment, "uiWordForCH", "ResDATA/ATLAS/", new WWWResLoader.LoadResBack(PlayAlphaTrue));
		}
        else if (GData.CheckCountry_JP())
        {
            m_Pic.LoadAndSetIconEx(m_NewHand.pComment, "uiWordForJP", "ResDATA/ATLAS/", new WWWResLoader.LoadResBack(PlayAlphaTrue));
        }
        else if (GData.CheckCountry_TI() )
        {
            m_Pic.LoadAndSetIconEx( m_NewHand.pComment, "uiWordForTI", "ResDATA/ATLAS/", new WWWResLoader.LoadResBack(PlayAlphaTrue));
        }
	}
	
	// 淡入
	public void PlayAlphaTrue (object obj)
	{
		m_Tween.callWhenFinished = "PlayOver";
		m_Tween.duration = 1.0f;
		m_Tween.Play(true);
	}
	
	// 圖片播放結束
	public void PlayOver ()
	{
		// NextStep runs only when Play was given a callback; without one the picture stays shown.
		m_bIsPlaying = false;
		
		// 如果有換下個口白，則等待一下
		if(m_EndDo != null)
			StartCoroutine(NextStep());
	}
	
	IEnumerator NextStep ()
	{
		yield return new WaitForSeconds(1.5f);
		
		m_Tween.callWhenFinished = null;
		m_Tween.duration = 1.0f;
		m_Tween.Play(false);
		
		// Waits 0.9 s against the 1.0 s fade set above, then hands control to the callback.
		yield return new WaitForSeconds(0.9f);
	
		if(m_EndDo != null)
			m_EndDo();
	}

	public delegate void EndDo();
}
