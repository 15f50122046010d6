/*
 * Plays one tutorial dialogue line with a portrait on the left or right side. Play passes the
 * picture ID to the speaking side's Speaker and dims the other side. SetComment fills in the name
 * and text once the portrait is in place. Init must run before Play because it creates both
 * Speakers. m_bLRIn is shared by both speakers and shifts portraits sideways once both sides have
 * spoken.
 */
using UnityEngine;

public class TalkPlayer : MonoBehaviour
{
	public UISprite m_LSpeakerPic;		// 左邊說話者
	public UISprite m_RSpeakerPic;		// 右邊說話者
	public UILabel m_SpeakerName;		// 說話者名稱
	public UILabel m_Comment;				// 說話內容
	public TweenPosition m_LTween;		// 左邊說話者動畫
	public TweenPosition m_RTween;		// 右邊說話者動畫
	public Speaker m_LSpeak;
	public Speaker m_RSpeak;
	public TELRELIN.GameData._NEWHAND_ m_NewHandData;
	public bool m_bIsPlaying;
	/// <summary>
	/// Set true when a line plays while the opposite side is already shown; only Init clears it.
	/// </summary>
	[HideInInspector]public bool m_bLRIn;
	
	public void Init ()
	{
		m_LTween.eventReceiver = gameObject;
		m_RTween.eventReceiver = gameObject;
		
		m_LSpeak = new Speaker(m_LSpeakerPic, m_LTween, this);
		m_RSpeak = new Speaker(m_RSpeakerPic, m_RTween, this);

        // The TI region uses a larger vertical line gap on the comment label.
        if ( GData.CheckCountry_TI() )
        {
            Vector2 _vGap = m_Comment.m_Gap;
            _vGap.y = 60f;
            m_Comment.m_Gap = _vGap;
        }
		
		m_bLRIn = false;
	}
	
	public void SetComment (UITweener Tween)
	{
		// 設定玩家名稱
		m_SpeakerName.text = (m_NewHandData.pSpeakerName == string.Empty ? GData.PlayerParams.m_SelfData.pName : m_NewHandData.pSpeakerName);
		
		// 設定說話內容
		m_Comment.text = m_NewHandData.pComment;
		
		// Cleared so later plays of the same tween, such as SetBlack's backward move, do not
		// rewrite the comment.
		Tween.onFinished = null;
		m_bIsPlaying = false;
	}
	
	public void Play (TELRELIN.GameData._NEWHAND_ NewHandData)
	{
		// Null and non-WORD entries are ignored and leave m_bIsPlaying unchanged.
		if(NewHandData == null)
			return;
		
		if(NewHandData.PlayType != TELRELIN.GameData._NEWHAND_.PLAY_TYPE.WORD)
			return;
        //auto active
        if( false == gameObject.activeInHierarchy )
        {
            gameObject.SetActive( true );
        }
		
		m_bIsPlaying = true;
		m_NewHandData = NewHandData;
		
		switch(NewHandData.SpeakerSide)
		{
			case TELRELIN.GameData._NEWHAND_.SPEAKER_SIDE.LEFT:
				// 如果右邊動了，左邊進場時右邊要配合移動
				if(m_RSpeak.m_bNowIn)
					m_bLRIn = true;
				
				m_LSpeak.Talk(NewHandData.pSpeakerPic);
				m_RSpeak.SetBlack();
				break;
			
			case TELRELIN.GameData._NEWHAND_.SPEAKER_SIDE.RIGHT:
				// 如果左邊動了，右邊進場時左邊要配合移動
				if(m_LSpeak.m_bNowIn)
					m_bLRIn = true;
				
				m_RSpeak.Talk(NewHandData.pSpeakerPic);
				m_LSpeak.SetBlack();
				break;
		}
	}
}

public class Speaker
{
	private TELRELIN.GameData._HEROGROUPDATA_ m_HeroGroupData;

	public TalkPlayer m_TalkPlayer;	
	public UISprite m_Player;
	public TweenPosition m_Tween;
	
	private float m_defaultPosx = 1000f;		// 我方圖預設X
	private float m_defaultPosy = 120f;			// 我方圖預設Y
	private float m_InPosx = 200f;				// 我方圖往Ｘ軸加的值
	private string m_NowPicID = string.Empty;	// 目前的圖
	public bool m_bNowIn;					// 目前的圖是否有動
	
	// 初始化
	public Speaker (UISprite UISprite, TweenPosition TweenPosition, TalkPlayer TalkPlayer)
	{
		m_Player = UISprite;
		m_Tween = TweenPosition;
		m_TalkPlayer = TalkPlayer;
		
		m_NowPicID = string.Empty;
		m_Player.transform.localPosition = new Vector3(m_defaultPosx, m_defaultPosy, -9);
		m_HeroGroupData = null;
		m_bNowIn = false;
	}

	public void IsPlayIn (bool bIn)
	{
		if(bIn)
			m_Tween.Reset();
		
		m_Tween.Play(bIn);
	}

	public void Talk (string pPicID)
	{
		// 若圖ID不是空值則找HeroGroupData
		if(pPicID != string.Empty)
			m_HeroGroupData = TELRELIN.GameData._HEROGROUPDATA_.GetData(uint.Parse(pPicID));
		
		// 若目前的圖是空的且HeroGroupData不是空的，則出現此角(角色XID第一次出現在口白)  {這是第一次進場。換之前的圖會有一次Ｘ軸進場位移do Tween}
		if(m_NowPicID == string.Empty && m_HeroGroupData != null)
		{
			// Target y is 120 - (1024 - nCenterY), so nCenterY 900 gives -4. With m_bLRIn, x is
			// 200 + nCenterX + 512, so nCenterX -300 gives 412; otherwise x is 0.
			m_Tween.from = new Vector3(m_defaultPosx, m_defaultPosy - (1024 - m_HeroGroupData.nCenterY), -9);
			
			if(m_TalkPlayer.m_bLRIn)
				m_Tween.to = new Vector3(m_InPosx + (m_HeroGroupData.nCenterX + 512), m_defaultPosy - (1024 - m_HeroGroupData.nCenterY), -9);
			else
				m_Tween.to = new Vector3(0, m_defaultPosy - (1024 - m_HeroGroupData.nCenterY), -9);
			
			m_Player.transform.localScale = new Vector3(0,0,1);
			// Once loaded, SetTween plays the entry tween, and the comment is set when that tween
			// finishes.
			m_Player.LoadAndSetIconExbyCharaPic("ResDATA/MERC/" + pPicID + "/", new WWWResLoader.LoadResBack(SetTween));
		}
		else
		{
			// 如果現在的圖跟輸入的圖一樣(角色XID前後口白重複時)
			if(m_NowPicID == pPicID)
			{
				m_Player.transform.localPosition = new Vector3(m_Player.transform.localPosition.x, m_Player.transform.localPosition.y, -9);
				// 直接出現在正確位置
				SetComment(null);
			}
			else
			{
				// 直接出現在Ｘ位移後的位置
				if(m_TalkPlayer.m_bLRIn)
					m_Player.transform.localPosition = new Vector3(m_InPosx + (m_HeroGroupData.nCenterX + 512), m_defaultPosy - (1024 - m_HeroGroupData.nCenterY), -9);
				else
					m_Player.transform.localPosition = new Vector3(0, m_defaultPosy - (1024 - m_HeroGroupData.nCenterY), -9);
				
				// A new portrait on an already-used side jumps straight to its final spot, and the
				// comment is set once the picture loads.
				m_Player.LoadAndSetIconExbyCharaPic("ResDATA/MERC/" + pPicID + "/", new WWWResLoader.LoadResBack(SetComment));
			}
		}

		m_NowPicID = pPicID;
		m_bNowIn = true;
	}
	
	private void SetTween (object obj)
	{
		m_Player.color = Color.white;
		m_Tween.onFinished = new UITweener.OnFinished(m_TalkPlayer.SetComment);
		IsPlayIn(true);
	}
	
	private void SetComment (object obj)
	{
		m_Player.color = Color.white;
		m_TalkPlayer.SetComment(m_Tween);
	}
	
	public void SetBlack ()
	{
		// 若現在圖不是空的且HeroGroupData也不是空的
		if(m_NowPicID == string.Empty || m_HeroGroupData == null)
			return;

		// The silent side is darkened to a quarter of full brightness and put at z -8, apart from
		// the -9 of the talking side.
		m_Player.color = new Color(0.25f, 0.25f, 0.25f);
		
		// 如果是因為對方動導致Ｘ軸變換，則進行do Tween
		if(m_TalkPlayer.m_bLRIn)
		{
			// A portrait still at x 0 is moved out to the shifted x by playing the tween backward,
			// from 'to' toward 'from'.
			if(m_Player.transform.localPosition.x == 0)
			{
				m_Tween.from = new Vector3(m_InPosx + (m_HeroGroupData.nCenterX + 512), m_defaultPosy - (1024 - m_HeroGroupData.nCenterY), -8);
				m_Tween.to = new Vector3(0, m_defaultPosy - (1024 - m_HeroGroupData.nCenterY), -8);
				IsPlayIn(false);
				return;
			}
		}
		
		// 直接轉色
		m_Player.transform.localPosition = new Vector3(m_Player.transform.localPosition.x, m_Player.transform.localPosition.y, -8);
	}
}
