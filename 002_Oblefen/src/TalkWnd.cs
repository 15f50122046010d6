/*
 * Shows a dialogue box with character portraits, a name and a line of text, in two modes. The
 * single-line mode (Play, PlayMoMoHead, PlayGift) looks up one hero, shows one line with a voice
 * clip and closes on the next tap. The scripted mode (MainTalkPlay with an ID) walks a chain of
 * _MAINTALKDATA_ records: each step animates the previous speaker out and swaps background and
 * music, then the coroutines WaitForCutOut, WaitForCutIn and ShowEffect run in turn to bring the
 * new speaker in, write the line and play a screen effect. They share m_TalkData as the current
 * record and each quits if it no longer matches, while m_bShowing blocks taps until ShowEffect
 * ends. Close restores the music and hands control to any open battle, party or quest window, and
 * destroys this object only when neither a battle nor a party window exists.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using TELRELIN.GameData;

public class TalkWnd : MonoBehaviour {

	/// <summary>
	/// Mode set by the public entry points; Next and Close branch on it, and none is the idle value
	/// that Close restores.
	/// </summary>
	public enum TalkType : byte {
		none = 0,
		mainscreen,
		maintalk,
	}

	public enum PreSpeaker : byte {
		Player = 0,
		Left,
		Right,
	}

	public delegate void OnCallBack();//TalkWnd結束時候執行函式

	//人物要改變位置記得改這
	public static Vector2 LEFT_HERO = new Vector2(-200, 0);
	public static Vector2 RIGHT_HERO = new Vector2(200, 0);

	public const float CUT_TIME = 0.5f;//人物切出時間
	/// <summary>
	/// Z depth given to the speaking side's container in WaitForCutOut while the other side gets
	/// REAR_Z; REAR_Z is also the z of each portrait placed by SetHeroPic, and ShowEffect reuses
	/// its value as a -10 vertical offset in the window shake.
	/// </summary>
	public const float FRONT_Z = -15f;
	public const float REAR_Z = -10f;

	private int m_defaultspeed = 30;					//每字顯示時間
	private float m_defaultPosx;
	/// <summary>
	/// Base height for portrait placement; SetHeroPic subtracts from it the distance between the
	/// hero's nCenterY and 1024.
	/// </summary>
	private float m_defaultPosy = 120f;
	private float m_InPosx = 200f;

	public UILabel m_Name1;
	public UILabel m_DialogText;

	public UISprite m_Bg;
	public UISprite m_Black;

	public GameObject m_BgPack;
	public GameObject m_TouchBC;
	public GameObject m_SkipBtn;

	/// <summary>
	/// ID of the record the current session began with; Close zeroes it together with m_uNowID_N.
	/// </summary>
	private uint m_uStartID_N;
	/// <summary>
	/// ID of the record being shown; CheckNextOrOption advances it to the first uNext entry, and
	/// Next ignores taps in scripted mode while it is 0.
	/// </summary>
	private uint m_uNowID_N;

	//角色本身
	public GameObject m_Left;
	public GameObject m_LeftHero;
	/// <summary>
	/// Hero ID, as text, of the portrait loaded on the left, so WaitForCutOut reloads the picture
	/// only when the speaker changes; it is cleared when a record hides the left side.
	/// </summary>
	protected string m_LeftHeroGID = string.Empty;
	private Vector3 m_Target1 = Vector3.zero;
	private _HEROGROUPDATA_ m_HeroGData1 = null;
	public UISprite m_HeroPic1;
	public TweenPosition m_LeftHeroTweenP;
	public TweenAlpha m_LeftHeroPicTweenA;

	public GameObject m_Right;
	public GameObject m_RightHero;
	protected string m_RightHeroGID = string.Empty;
	private Vector3 m_Target2 = Vector3.zero;
	private _HEROGROUPDATA_ m_HeroGData2 = null;
	public UISprite m_HeroPic2;
	public TweenPosition m_RightHeroTweenP;
	public TweenAlpha m_RightHeroPicTweenA;

	//遮罩DATA
	public UISprite m_Effect;
	public TweenAlpha m_EffectTweenA;

	//TWEEN DATA
	public TweenPosition m_WndTweenPos;
	/// <summary>
	/// Background sprite that SetBG and the full-screen fade effects load pictures into; the
	/// single-line modes hide it.
	/// </summary>
	public UISprite m_BG;

	//角色顏色
	private Color HeroGrey = new Color(0.643f,0.643f,0.643f,1f);	//角色反灰

	/// <summary>
	/// Record on screen. MainTalkPlay reads it as the previous line before replacing it, and each
	/// coroutine compares it with the record it was started for, so stale work stops.
	/// </summary>
	private _MAINTALKDATA_ m_TalkData;
	public OnCallBack OnFinishBack;

	/// <summary>
	/// When set, Close runs the gift check on MainScreen.
	/// </summary>
	private bool m_bCheckFlag;
	/// <summary>
	/// Chooses which MainTask handler the reward alert in Close calls when dismissed.
	/// </summary>
	private bool m_bLvUp;

	/// <summary>
	/// True from the moment a scripted line starts until ShowEffect finishes; CheckNextOrOption
	/// ignores taps while it is set, so a line cannot be skipped mid-animation.
	/// </summary>
	protected bool m_bShowing = false;
	private string m_RewardTip;
	/// <summary>
	/// Track that was playing when the scripted talk opened, kept so Close can switch back; the
	/// single-line entry points do not set it, and PlayBgm skips a null or empty name.
	/// </summary>
	private string m_DefaultBGM;
	private TalkType m_TalkType = TalkType.none;
	private PreSpeaker m_PreSpeaker = PreSpeaker.Player;
	private uint m_PreSpeakerHeroID = 0;

	/// <summary>
	/// Wires the full-screen tap catcher to Next and the skip button to SkipSence.
	/// </summary>
	void Start () {
		UIEventListener.Get (m_TouchBC).onClick += Next;
		UIEventListener.Get (m_SkipBtn).onClick += SkipSence;

		// Under the country check the dialogue label's vertical line gap is widened to 60.
		if (GData.CheckCountry_TI ())
		{
			Vector2 _vec = m_DialogText.m_Gap;
			_vec.y = 60;
			m_DialogText.m_Gap = _vec;
		}
	}

	/// <summary>
	/// Entry for a one-line hero remark: stores the hero ID as start and current ID, selects
	/// single-line mode so the next tap closes, and hides the skip button before filling the box.
	/// </summary>
	public void Play(uint uID) {
		m_uNowID_N = m_uStartID_N = uID;
		m_TalkType = TalkType.mainscreen;

		gameObject.SetActive (true);
		m_SkipBtn.SetActive (false);

		Play ();
	}

	/// <summary>
	/// Builds the hero from m_uStartID_N and closes at once if it has no XML or group data. The
	/// portrait, background and black layers are hidden so only name and text show. If no
	/// _REPORTTALK_ exists for the picture ID, the name is set but the text keeps its previous
	/// content and no voice plays.
	/// </summary>
	private void Play()
	{
        ProtoHero _HPT1 = new ProtoHero(m_uStartID_N, 1, CTeamPos.None);
		if (_HPT1.XmlData == null || _HPT1.GroupData == null) {
			Close();
			return;
		}

		m_BgPack.SetActive (false);
		m_HeroPic1.gameObject.SetActive (false);
		m_HeroPic2.gameObject.SetActive (false);
		m_Black.gameObject.SetActive (false);
		m_BG.gameObject.SetActive (false);

		m_Name1.text = _HPT1.XmlData.pName;
		_REPORTTALK_ _RRT = _GAMEDATA_<uint,_REPORTTALK_>.GetData(_HPT1.XmlData.uPicid);
		if (_RRT == null) {
			return;
		}
		// One random index picks both the text from pText and the voice clip, keeping them paired:
		// index 0 plays "push01", index 4 plays "push05".
		int _iSelect = _REPORTTALK_.GetReportTalkRandomIndex(_HPT1.XmlData.uPicid);
		GData.soundManager.PlayVoice ("push"+ string.Format("{0:00}",_iSelect+1), _HPT1.GroupData.pVPack, true);
		m_DialogText.text = _RRT.pText [_iSelect];
	}

	/// <summary>
	/// Same setup as Play, but the line comes from the hero group's three talk fields.
	/// </summary>
	public void PlayMoMoHead(uint uID) {
		m_uNowID_N = m_uStartID_N = uID;
		m_TalkType = TalkType.mainscreen;

		gameObject.SetActive (true);
		m_SkipBtn.SetActive (false);

		PlayMoMoHead ();
	}

	private void PlayMoMoHead()
	{
        ProtoHero _HPT1 = new ProtoHero(m_uStartID_N, 1, CTeamPos.None);
		if (_HPT1.XmlData == null || _HPT1.GroupData == null) {
			Close();
			return;
		}
		
		m_BgPack.SetActive (false);
		m_HeroPic1.gameObject.SetActive (false);
		m_HeroPic2.gameObject.SetActive (false);
		m_Black.gameObject.SetActive (false);
		m_BG.gameObject.SetActive (false);
		
		m_Name1.text = _HPT1.XmlData.pName;
		_HEROGROUPDATA_ _HGD = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(_HPT1.XmlData.uPicid);
		if (_HGD == null) {
			return;
		}
		System.Random _rand = new System.Random();
		int _r = 0;
		// Next(1,4) returns 1, 2 or 3, mapped to pTalk1, pTalk2 and pTalk3.
		_r = _rand.Next(1,4);
		if(_r == 1)
		{
			m_DialogText.text = _HGD.pTalk1;
		}
		else if(_r ==2)
		{
			m_DialogText.text = _HGD.pTalk2;
		}
		else
		{
			m_DialogText.text = _HGD.pTalk3;
		}
		// An empty chosen field falls back to pTalk1, e.g. a roll of 3 for a hero whose pTalk3 is
		// empty.
		if(m_DialogText.text == string.Empty)
		{
			m_DialogText.text = _HGD.pTalk1;
		}
		// The voice is the group's fixed pVMofu clip, whichever line was chosen.
		GData.soundManager.PlayVoice (_HPT1.GroupData.pVMofu, _HPT1.GroupData.pVPack, true);
	}

	/// <summary>
	/// Gift reaction entry; unlike Play it leaves the skip button's state as it was.
	/// </summary>
	public void PlayGift(uint uID,uint uItemXID) {
		m_uNowID_N = m_uStartID_N = uID;
		m_TalkType = TalkType.mainscreen;

		gameObject.SetActive (true);

		PlayGift (uItemXID);
	}

	private void PlayGift(uint uItemXID)
	{
        ProtoHero _HPT1 = new ProtoHero(m_uStartID_N, 1, CTeamPos.None);
		if (_HPT1.XmlData == null || _HPT1.GroupData == null) {
			Close();
			return;
		}
		
		m_BgPack.SetActive (false);
		m_HeroPic1.gameObject.SetActive (false);
		m_HeroPic2.gameObject.SetActive (false);
		m_Black.gameObject.SetActive (false);
		m_BG.gameObject.SetActive (false);
		
		m_Name1.text = _HPT1.XmlData.pName;
        _HEROGROUPDATA_ _HGD = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(_HPT1.XmlData.uPicid);
		if (_HGD == null) {
			return;
		}

		// An item listed in uLikeGift gets pGiftTalk2 and any other item gets pGiftTalk1, which is
		// also the fallback when pGiftTalk2 is empty.
		bool _bLike = _HGD.uLikeGift.ToList<uint>().Contains(uItemXID);
		if (_bLike)
		{
			m_DialogText.text = _HGD.pGiftTalk2;
		}
		else
		{
			m_DialogText.text = _HGD.pGiftTalk1;
		}

		if(m_DialogText.text == string.Empty)
		{
			m_DialogText.text = _HGD.pGiftTalk1;
		}
		GData.soundManager.PlayVoice (_HPT1.GroupData.pVGift, _HPT1.GroupData.pVPack, true);
	}

	/// <summary>
	/// Starts a scripted chain at uID. callback runs from Close, checkflag and bLvUp pick extra
	/// work there, and pTip is appended to the reward alert text.
	/// </summary>
	public void MainTalkPlay(uint uID, OnCallBack callback = null, bool checkflag = false, bool bLvUp = false, string pTip = "")
	{
		m_TalkType = TalkType.maintalk;
		m_uStartID_N = uID;
		m_uNowID_N = uID;

		// Black fade over this window at z -100 while the first line is prepared.
		FadeBlack.FadeIn (0.3f, transform, new Vector3 (0, 0, -100));

		gameObject.SetActive (true);
        m_BgPack.SetActive(true);
        m_HeroPic1.gameObject.SetActive(true);
        m_HeroPic2.gameObject.SetActive(true);
        m_Black.gameObject.SetActive(true);
		// Group data is cleared but m_LeftHeroGID and m_RightHeroGID are kept, so a portrait
		// already loaded for the same hero is not reloaded.
		m_HeroGData1 = null;
		m_HeroGData2 = null;

		// Stops any window-shake or flash tween still running and leaves the effect overlay active
		// but fully transparent, ready for ShowEffect.
		m_WndTweenPos.enabled = false;
		m_EffectTweenA.enabled = false;
		m_Effect.alpha = 0f;
		m_Effect.gameObject.SetActive (true);

		m_bCheckFlag = checkflag;
		m_bLvUp = bLvUp;
		m_RewardTip = pTip;
		// Captures the track playing now so Close can restore it.
		m_DefaultBGM = GData.soundManager.BgmPlayer.sldata.name;

		OnFinishBack = callback;

		MainTalkPlay ();
	}

	/// <summary>
	/// Plays record m_uNowID_N, closing if it does not exist. The portrait cut-out and the
	/// background check both read m_TalkData before it is replaced, so they act on the previous
	/// line's settings; moving the assignment earlier would make them compare the record with
	/// itself.
	/// </summary>
	public void MainTalkPlay()
	{
        _MAINTALKDATA_ _BaseDialog = _GAMEDATA_<uint, _MAINTALKDATA_>.GetData(m_uNowID_N);
		if(_BaseDialog == null)
		{
			Close();
			return;
		}

		m_bShowing = true;

		bool _bLeftCutOut = false ;
		
		// Only the previous record's cForceOut decides whether a side leaves; with m_TalkData
		// null, as on a first line, this block is skipped.
		if(m_TalkData != null && m_TalkData.cForceOut > 0)
		{
			//人物淡出動畫
			if((m_TalkData.cPos == _MAINTALKDATA_.Pos.LEFT && m_TalkData.cForceOut == _MAINTALKDATA_.ForceOut.YES) || m_TalkData.cForceOut == _MAINTALKDATA_.ForceOut.TOTAL)
			{
				Vector3 vScreentPosition = new Vector3(LEFT_HERO.x, LEFT_HERO.y, FRONT_Z);

				// CUT_IN_OUT slides the left portrait 1024 units left, from x -200 to -1224, over
				// CUT_TIME and hides it afterwards.
				if (m_TalkData.cCutOut == _MAINTALKDATA_.Cut.CUT_IN_OUT) 
				{
					m_LeftHeroPicTweenA.enabled = false;
					m_HeroPic1.alpha = 1f;
					m_LeftHero.transform.localPosition = vScreentPosition;

					m_LeftHeroTweenP.from = vScreentPosition;
					m_LeftHeroTweenP.to = vScreentPosition - new Vector3(1024f, 0, 0);
					m_LeftHeroTweenP.duration = CUT_TIME;
					m_LeftHeroTweenP.Reset ();
					m_LeftHeroTweenP.Play (true);

					_bLeftCutOut = true;
					StartCoroutine(WaitAndHide(m_LeftHero, CUT_TIME));
				} 
				else if (m_TalkData.cCutOut == _MAINTALKDATA_.Cut.ORIGIN_SPOT_ALPHA) 
				{
					// ORIGIN_SPOT_ALPHA fades the picture out in place and hides the object after
					// CUT_TIME.
					m_LeftHeroTweenP.enabled = false;
					m_LeftHero.transform.localPosition = vScreentPosition;

					m_LeftHeroPicTweenA.from = 1f;
					m_LeftHeroPicTweenA.to = 0f;
					m_LeftHeroPicTweenA.duration = CUT_TIME; 
					m_LeftHeroPicTweenA.Reset ();
					m_LeftHeroPicTweenA.Play (true);

					_bLeftCutOut = true;
					StartCoroutine(WaitAndHide(m_LeftHero, CUT_TIME));
				}
				else
				{
					// Any other cut type hides the left portrait immediately, with no animation.
					m_LeftHeroTweenP.enabled = false;
					m_LeftHero.transform.localPosition = vScreentPosition;

					m_LeftHeroPicTweenA.enabled = false;
					m_HeroPic1.alpha = 0f;
					m_LeftHero.SetActive(false);
				}
			}
			// The right side is cleared when cPos is RIGHT with ForceOut.YES, or when ForceOut is
			// TOTAL. This means ForceOut.TOTAL clears both portraits.
			if((m_TalkData.cPos == _MAINTALKDATA_.Pos.RIGHT && m_TalkData.cForceOut == _MAINTALKDATA_.ForceOut.YES) || m_TalkData.cForceOut == _MAINTALKDATA_.ForceOut.TOTAL)
			{
				// Mirror of the left side, sliding right from x 200 to 1224; it sets the same
				// flag, so a right-side cut-out also delays the next speaker by CUT_TIME.
				Vector3 vScreentPosition = new Vector3(RIGHT_HERO.x, RIGHT_HERO.y, 0);

				if (m_TalkData.cCutOut == _MAINTALKDATA_.Cut.CUT_IN_OUT) 
				{
					m_RightHeroPicTweenA.enabled = false;
					m_HeroPic2.alpha = 1f;
					m_RightHero.transform.localPosition = vScreentPosition;

					m_RightHeroTweenP.from = vScreentPosition;
					m_RightHeroTweenP.to = vScreentPosition + new Vector3(1024f, 0, 0);
					m_RightHeroTweenP.duration = CUT_TIME;
					m_RightHeroTweenP.Reset ();
					m_RightHeroTweenP.Play (true);
					_bLeftCutOut = true;
					
					// Drops any finish handler on the right position tween so the slide-out
					// triggers nothing when it ends.
					m_RightHeroTweenP.onFinished = null;
					StartCoroutine(WaitAndHide(m_RightHero, CUT_TIME));
				} 
				else if (m_TalkData.cCutOut == _MAINTALKDATA_.Cut.ORIGIN_SPOT_ALPHA) 
				{
					m_RightHeroTweenP.enabled = false;
					m_RightHero.transform.localPosition = vScreentPosition;
					
					m_RightHeroPicTweenA.from = 1f;
					m_RightHeroPicTweenA.to = 0f;
					m_RightHeroPicTweenA.duration = CUT_TIME; 
					m_RightHeroPicTweenA.Reset ();
					m_RightHeroPicTweenA.Play (true);
					_bLeftCutOut = true;
					StartCoroutine(WaitAndHide(m_RightHero, CUT_TIME));
				}
				else
				{
					m_RightHeroTweenP.enabled = false;
					m_RightHero.transform.localPosition = vScreentPosition;
					
					m_RightHeroPicTweenA.enabled = false;
					m_HeroPic2.alpha = 0f;
					m_RightHero.SetActive(false);
				}
			}
		}

		
		// The background reloads only on a first line or when cBGPic differs from the previous
		// record; SetBG also skips the NULL type, keeping the current picture.
		if(m_TalkData != null)
		{
			if(_BaseDialog == null || m_TalkData.cBGPic != _BaseDialog.cBGPic)
			{
				SetBG(_BaseDialog);
			}
		}
		else
		{
			SetBG(_BaseDialog);
		}

		// From here the new record is current, and coroutines left from the previous line stop at
		// their match check.
		m_TalkData = _BaseDialog;

		//播放BGM
		PlayBgm(m_TalkData.pBGM);

		//DIALOG
		if (_bLeftCutOut) {
			// When a portrait animates out, the new speaker's setup waits CUT_TIME so the two
			// animations do not overlap.
			StartCoroutine(WaitForCutOut(_BaseDialog, CUT_TIME));
		} else {
			StartCoroutine(WaitForCutOut(_BaseDialog, 0f));
		}
	}

	/// <summary>
	/// Tap handler: single-line and idle modes close, while scripted mode reloads the record for
	/// m_uNowID_N and lets CheckNextOrOption decide.
	/// </summary>
	public void Next(GameObject go)
	{
		switch(m_TalkType)
		{
		case TalkType.mainscreen: 
		{
			Close();
			break;
		}
		case TalkType.maintalk:
		{
			if(m_uNowID_N != 0)
			{
				m_TalkData = _GAMEDATA_<uint, _MAINTALKDATA_>.GetData(m_uNowID_N);
				CheckNextOrOption ();
			}
			break;
		}
		default:
		{
			Close();
			break;
		}
		}
	}

	public void SkipSence(GameObject go)
	{
		// Asks for confirmation with string 2307; answering yes calls Close, ending the whole
		// chain.
		AlertYesNo.Create (MainScreen.self.transform,new Vector3 (0,0,-1510),_STRINGDATA_.GetString (2307), Close);
	}

	/// <summary>
	/// Ends either mode. StopAllCoroutines cancels pending hides, cut-ins and effects before the
	/// state is reset, so no queued step writes into the window afterwards.
	/// </summary>
	public void Close()
	{
		// Single-line mode skips the full-screen fade.
		if (m_TalkType != TalkType.mainscreen) {
			FadeBlack.FadeIn (0.3f, MainScreen.self.transform, new Vector3 (0, 0, -450));
		}

		StopAllCoroutines ();

		if (m_bCheckFlag) {
			MainScreen.self.BeforeBattleCheckGiftItem();
		}

		m_TalkType = TalkType.none;
		m_uNowID_N = 0;
		m_uStartID_N = 0;

		m_Target1 = Vector3.zero;
		m_Target2 = Vector3.zero;

		// Restores the track captured at start; a null or empty name leaves the current music
		// playing.
		PlayBgm (m_DefaultBGM);

		if(GeneralWnd<InteractiveWnd>.m_Self != null)
		{
			GeneralWnd<InteractiveWnd>.m_Self.CloseTalkWnd();
		}

		// When a quest window list exists, a reward alert shows string 5110 plus m_RewardTip, and
		// m_bLvUp picks its dismiss handler.
		if (MainScreen.self.m_QuestWndList != null) {
			if (!m_bLvUp) {
				AlertWnd.Create (GData.m_MainPanel.transform, new Vector3 (0, 0, -1500), _STRINGDATA_.GetString (5110) + m_RewardTip, Oblefen.Tasks.MainTask.m_MainTask.IsQuestNewHand);
			} else {
				AlertWnd.Create (GData.m_MainPanel.transform, new Vector3 (0, 0, -1500), _STRINGDATA_.GetString (5110) + m_RewardTip, Oblefen.Tasks.MainTask.m_MainTask.LvUpShow);
			}
		}
		// The caller's callback runs after the alert is created and before battle or party windows
		// are handled.
		if (OnFinishBack != null) {
			OnFinishBack();
		}

		// With a battle window open, a negative rank outside PVE stages closes the battle and
		// rechecks the map status; otherwise the battle closes with its last argument true and the
		// method returns, skipping CheckStatus. In both cases, as with PartyWnd, this object is
		// not destroyed here.
		if (MainScreen.self.m_BattleWnd != null) {
			if(MainScreen.self.m_BattleWnd.m_Rank < 0 && MainScreen.self.m_BattleWnd.m_StageType != BattleWnd.STAGETYPE.PVE_STAGE){
				MainScreen.self.m_BattleWnd.CloseBattle (MainScreen.self.m_BattleWnd.m_ForCheckBossOpen, MainScreen.self.m_BattleWnd.m_FirstWin, false);
			}else{
				MainScreen.self.m_BattleWnd.CloseBattle (false, MainScreen.self.m_BattleWnd.m_FirstWin, true);
              
                return;
			}
            
            MainScreen.self.m_BattleWnd.CheckStatus(MainScreen.self.m_BattleWnd.m_MapID);
		}else if(GeneralWnd<PartyWnd>.m_Self != null){
			GeneralWnd<PartyWnd>.m_Self.GoToBattle();
		}else{
			// Reached only when neither a battle nor a party window exists.
			DestroyImmediate (gameObject);
		}
	}

	/// <summary>
	/// Toggles visibility without touching dialogue state; showing also resets the previous-speaker
	/// tracking to the player.
	/// </summary>
	public void ObjShow(bool bShow)
	{
		if (bShow) {
			if(!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			m_PreSpeaker = PreSpeaker.Player;
            m_PreSpeakerHeroID = 0;
		} else {
			if(gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Decides what a tap does in scripted mode. A missing record closes, and a line still
	/// animating ignores the tap. With no options and at least one next ID the chain moves to
	/// uNext[0]; with options and next IDs nothing happens; with no next IDs it closes.
	/// </summary>
	private void CheckNextOrOption() {
		if (m_TalkData == null) {
			Close();
			return;
		}

		if (m_bShowing) {
			return;
		}

		uint[] _uNext = m_TalkData.uNext;

		if (m_TalkData.Option.Length == 0 && _uNext.Length >0) {

			m_uNowID_N = _uNext[0];
			MainTalkPlay ();

		} else if (m_TalkData.Option.Length > 0 && _uNext.Length > 0) {

		} else {
			Close();
		}
	}

	/// <summary>
	/// Applies the record's background unless the record is null or its type is NULL.
	/// </summary>
	private void SetBG(_MAINTALKDATA_ dialog)
	{
		if(dialog == null)
		{
			return;
		}

		if(dialog.cBGPic != _MAINTALKDATA_.MapBGType.NULL)
		{
			SetTalkBG(dialog.cBGPic, m_BG);
		}
	}

	/// <summary>
	/// Loads the named track from ResDATA/BGM; a null or empty name keeps the current music.
	/// </summary>
	public void PlayBgm(string pBgm)
	{
		if (!string.IsNullOrEmpty (pBgm)) {
			GData.soundManager.PlayBgm (pBgm, "ResDATA/BGM");
		}
	}

	/// <summary>
	/// Loads the portrait by picture name, pins its pivot to the left edge and places it from the
	/// hero's centre data: x is nCenterX and y is 120 - (1024 - nCenterY), so nCenterY 900 gives y
	/// -4. The sprite is hidden while it is loaded and moved. groupData must not be null, since its
	/// fields are read directly.
	/// </summary>
	private void SetHeroPic(UISprite heroPic, string heroGroupID, _HEROGROUPDATA_ groupData, bool bLeft = false)
	{
		heroPic.gameObject.SetActive(false);
		heroPic.LoadAndSetIconExbyCharaPic(heroGroupID,null,null, false, false);
		heroPic.pivot = UIWidget.Pivot.Left;

		float posX = groupData.nCenterX;

		heroPic.transform.localPosition = new Vector3(posX, m_defaultPosy - (1024 - groupData.nCenterY), REAR_Z);
		heroPic.gameObject.SetActive(true);
	}

	/// <summary>
	/// Full colour marks the speaking portrait and SetHeroUnTalk greys the other; both ignore a
	/// null sprite.
	/// </summary>
	private void SetHeroTalk(UISprite Body)
	{
		if(Body != null){
			Body.color = Color.white;
		}
	}
	
	private void SetHeroUnTalk(UISprite Body)
	{
		if(Body != null){
			Body.color = HeroGrey;
		}
	}

	/// <summary>
	/// Hides the object after the delay; Close's StopAllCoroutines cancels it if it has not yet
	/// run.
	/// </summary>
	IEnumerator WaitAndHide(GameObject go, float delay)
	{
		yield return new WaitForSeconds(delay); 
		go.SetActive (false);
	}

	/// <summary>
	/// Second stage of a line: after the cut-out delay it exits if a newer line has taken over,
	/// sets up the speaker's portrait and entrance, then starts WaitForCutIn.
	/// </summary>
	IEnumerator WaitForCutOut(_MAINTALKDATA_ talk, float fDelay)
	{
		if (fDelay > 0) {
			yield return new WaitForSeconds (fDelay);
		}

		if (m_TalkData == null || m_TalkData != talk) {
			yield break;
		}

		bool bCutAni = false;

		if(m_TalkData.cPos == _MAINTALKDATA_.Pos.LEFT)
		{
			switch (m_TalkData.cType) {
			case _MAINTALKDATA_.Type.PLAYER :
			case _MAINTALKDATA_.Type.DIRECT :
			{
				// For PLAYER and DIRECT lines with a hero ID, the portrait reloads only when the
				// hero differs from the cached one, then is lit and shown, and the opposite
				// portrait is greyed if valid and active. A zero hero ID greys both portraits.
				// Other types hide this side and clear its cached ID so the next appearance
				// reloads.
				if (talk.uHeroID != 0) {
					if (m_LeftHeroGID != talk.uHeroID.ToString ()) {
						m_HeroGData1 = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData (talk.uHeroID);
						m_LeftHeroGID = talk.uHeroID.ToString();
						string HeroPic = GData.PlayerParams.GetTalkCharaPic(talk.uHeroID, talk.bAwake);
						SetHeroPic(m_HeroPic1, HeroPic, m_HeroGData1, true);
					}
					
					SetHeroTalk(m_HeroPic1);
					m_LeftHero.SetActive(true);

					if(m_HeroPic2.isValid && m_HeroPic2.isActiveAndEnabled )
						SetHeroUnTalk(m_HeroPic2);
				}
				else
				{
					SetHeroUnTalk(m_HeroPic2);
					SetHeroUnTalk(m_HeroPic1);
				}
				break;
			}
			default:
				m_LeftHero.SetActive(false);
				m_LeftHeroGID = string.Empty;
				break;
			}

			Vector3 vTarget = new Vector3(LEFT_HERO.x, LEFT_HERO.y, 0);
			
			// CUT_IN_OUT starts the portrait 1024 units off the left, at x -1224, and slides it to
			// -200 over CUT_TIME; ORIGIN_SPOT_ALPHA fades it in at -200; any other type snaps it
			// there fully opaque.
			if (m_TalkData.cCutIn == _MAINTALKDATA_.Cut.CUT_IN_OUT) 
			{
				m_LeftHeroPicTweenA.enabled = false;
				m_HeroPic1.alpha = 1f;
				m_LeftHero.transform.localPosition  = vTarget - new Vector3(1024, 0, 0);
				
				m_LeftHeroTweenP.from = vTarget - new Vector3(1024, 0, 0);
				m_LeftHeroTweenP.to = vTarget;
				m_LeftHeroTweenP.duration = CUT_TIME;
				m_LeftHeroTweenP.Reset ();
				m_LeftHeroTweenP.Play (true);
				bCutAni = true;
			} 
			else if (m_TalkData.cCutIn == _MAINTALKDATA_.Cut.ORIGIN_SPOT_ALPHA) {
				m_LeftHeroTweenP.enabled = false;
				m_LeftHero.transform.localPosition  = vTarget;
				
				m_LeftHeroPicTweenA.from = 0;
				m_LeftHeroPicTweenA.to = 1f;
				m_LeftHeroPicTweenA.duration = CUT_TIME; 
				m_LeftHeroPicTweenA.Reset ();
				m_LeftHeroPicTweenA.Play (true);
				bCutAni = true;
			}
			else
			{
				m_LeftHeroTweenP.enabled = false;
				m_LeftHero.transform.localPosition  = vTarget;
				m_LeftHeroPicTweenA.enabled = false;
				m_HeroPic1.alpha = 1f;
			}

			// The speaking side's container moves to FRONT_Z and the other to REAR_Z, so the two
			// swap depth whenever the speaker changes side.
			m_Left.transform.localPosition = new Vector3 (m_Left.transform.localPosition.x, m_Left.transform.localPosition.y, FRONT_Z);
			m_Right.transform.localPosition = new Vector3 (m_Right.transform.localPosition.x, m_Right.transform.localPosition.y, REAR_Z);
		}

		else if (m_TalkData.cPos == _MAINTALKDATA_.Pos.RIGHT) 
		{
			// Right side mirrors the left: portrait cached in m_RightHeroGID, entrance from x 1224
			// to 200.
			switch (m_TalkData.cType) {
			case _MAINTALKDATA_.Type.PLAYER :
			case _MAINTALKDATA_.Type.DIRECT :
			{
				if (talk.uHeroID != 0) {   
					if ( !m_RightHeroGID.Equals(talk.uHeroID.ToString()) ) {
						m_HeroGData2 = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData (talk.uHeroID);
						m_RightHeroGID = talk.uHeroID.ToString();
						string HeroPic = GData.PlayerParams.GetTalkCharaPic(talk.uHeroID, talk.bAwake);
						SetHeroPic(m_HeroPic2, HeroPic, m_HeroGData2, false);
					}
					
					SetHeroTalk(m_HeroPic2);
					m_RightHero.SetActive(true);

					if(m_HeroPic1.isValid && m_HeroPic1.isActiveAndEnabled )
						SetHeroUnTalk(m_HeroPic1);
				}
				else
				{
					SetHeroUnTalk(m_HeroPic2);
					SetHeroUnTalk(m_HeroPic1);
				}
				break;
			}
			default:
				m_RightHero.SetActive(false);
				m_RightHeroGID = string.Empty;
				break;
			}

			Vector3 vTarget = new Vector3(RIGHT_HERO.x, RIGHT_HERO.y, 0);
			
			if (m_TalkData.cCutIn == _MAINTALKDATA_.Cut.CUT_IN_OUT) 
			{
				m_RightHeroPicTweenA.enabled = false;
				m_HeroPic2.alpha = 1f;
				m_RightHero.transform.localPosition  = vTarget + new Vector3(1024, 0, 0);
				
				m_RightHeroTweenP.from = vTarget + new Vector3(1024, 0, 0);
				m_RightHeroTweenP.to = vTarget;
				m_RightHeroTweenP.duration = CUT_TIME;
				m_RightHeroTweenP.Reset ();
				m_RightHeroTweenP.Play (true);
				bCutAni = true;
			} 
			else if (m_TalkData.cCutIn == _MAINTALKDATA_.Cut.ORIGIN_SPOT_ALPHA) {
				m_RightHeroTweenP.enabled = false;
				m_RightHero.transform.localPosition  = vTarget;
				
				m_RightHeroPicTweenA.from = 0f;
				m_RightHeroPicTweenA.to = 1f;
				m_RightHeroPicTweenA.duration = CUT_TIME; 
				m_RightHeroPicTweenA.Reset ();
				m_RightHeroPicTweenA.Play (true);
				bCutAni = true;
			}
			else
			{
				m_RightHeroTweenP.enabled = false;
				m_RightHero.transform.localPosition  = vTarget;
				m_RightHeroPicTweenA.enabled = false;
				m_HeroPic2.alpha = 1f;
			}

			m_Left.transform.localPosition = new Vector3 (m_Left.transform.localPosition.x, m_Left.transform.localPosition.y, REAR_Z);
			m_Right.transform.localPosition = new Vector3 (m_Right.transform.localPosition.x, m_Right.transform.localPosition.y, FRONT_Z);
		}
		else
		{
			// A record on neither side greys both portraits and moves nothing.
			SetHeroUnTalk(m_HeroPic2);
			SetHeroUnTalk(m_HeroPic1);
		}

		// The 0.5 s wait equals CUT_TIME, so the text appears once the entrance animation ends.
		if (bCutAni) {
			StartCoroutine(WaitForCutIn(talk, 0.5f));
		} else {
			StartCoroutine(WaitForCutIn(talk, 0f));
		}
	}

	/// <summary>
	/// Third stage: sets name and text, then starts ShowEffect. PLAYER shows the player's own name,
	/// or "Player" without player data; DIRECT shows the record's pName; other types show no name.
	/// Records on neither side change neither label.
	/// </summary>
	IEnumerator WaitForCutIn(_MAINTALKDATA_ aDialog, float fDelay)
	{
		if (fDelay > 0) {
			yield return new WaitForSeconds (fDelay);
		}
		if (m_TalkData == null || m_TalkData != aDialog) {
			yield break;
		}
		
		if(m_TalkData.cPos == _MAINTALKDATA_.Pos.LEFT)
		{
			switch (m_TalkData.cType) {
			case _MAINTALKDATA_.Type.PLAYER :
			{
				if (GData.PlayerParams != null) {
					m_Name1.text = GData.PlayerParams.m_SelfData.pName;
				}else{
					m_Name1.text = "Player";
				}
				break;
			}
			case _MAINTALKDATA_.Type.DIRECT :
			{
				m_Name1.text = m_TalkData.pName;
				break;
			}
			default:
				m_Name1.text = string.Empty;
				break;
			}
			
			// A "{0}" in the line is filled with the player's name, e.g. "Hello {0}" becomes
			// "Hello Player" without player data.
			if(m_TalkData.pTalk.IndexOf ("{0}") >= 0) {
				string pPlayerName = "Player";
				if (GData.PlayerParams != null) {
					pPlayerName = GData.PlayerParams. m_SelfData.pName;
				}
				m_DialogText.text = string.Format (m_TalkData.pTalk, pPlayerName);
			} else {
				m_DialogText.text = m_TalkData.pTalk;
			}
		}
		
		else if(m_TalkData.cPos == _MAINTALKDATA_.Pos.RIGHT)
		{
			switch (m_TalkData.cType) {
			case _MAINTALKDATA_.Type.PLAYER :
			{
				if (GData.PlayerParams != null) {
					m_Name1.text = GData.PlayerParams.m_SelfData.pName;
				}else{
					m_Name1.text = "Player";
				}
				break;
			}
			case _MAINTALKDATA_.Type.DIRECT :
			{
				m_Name1.text = m_TalkData.pName;
				break;
			}
			default:
				m_Name1.text = string.Empty;
				break;
			}
			
			if(m_TalkData.pTalk.IndexOf ("{0}") >= 0) {
				string pPlayerName = "Player";
				if (GData.PlayerParams != null) {
					pPlayerName = GData.PlayerParams. m_SelfData.pName;
				}
				m_DialogText.text = string.Format (m_TalkData.pTalk, pPlayerName);
			} else {
				m_DialogText.text = m_TalkData.pTalk;
			}
		}

		//人物效果
		StartCoroutine(ShowEffect(aDialog));
	}

	/// <summary>
	/// Last stage: plays the record's effect, then clears m_bShowing so taps can advance. Effects
	/// that wait push that moment back; a record with no matching effect clears it at once.
	/// </summary>
	IEnumerator ShowEffect(_MAINTALKDATA_ dialog)
	{
		if (m_TalkData == null || m_TalkData != dialog) {
			yield break;
		}

		switch(m_TalkData.cEffect)
		{
		//畫面震動
		case _MAINTALKDATA_.Effect.SHAKE_ONCE:
		{
			// Shake: the window moves to y 10 in 1/16 s, to y -10 in 1/8 s and back to 0 in 1/16
			// s, 0.25 s in all; m_bShowing clears as the last leg starts.
			m_WndTweenPos.from = m_WndTweenPos.transform.localPosition;
			m_WndTweenPos.to = new Vector3(0f, 10f, 0);
			m_WndTweenPos.duration = 1 / 16f;
			m_WndTweenPos.method = UITweener.Method.Linear;
			m_WndTweenPos.style = UITweener.Style.Once;
			m_WndTweenPos.Reset ();
			m_WndTweenPos.Play (true);
			yield return new WaitForSeconds (1 / 16f);
			
			m_WndTweenPos.from = m_WndTweenPos.transform.localPosition;
			m_WndTweenPos.to = new Vector3(0f, REAR_Z, 0);
			
			m_WndTweenPos.duration = 1 / 8f;
			m_WndTweenPos.method = UITweener.Method.Linear;
			m_WndTweenPos.style = UITweener.Style.Once;
			m_WndTweenPos.Reset ();
			m_WndTweenPos.Play (true);
			yield return new WaitForSeconds (1 / 8f);
			
			m_WndTweenPos.from = m_WndTweenPos.transform.localPosition;
			m_WndTweenPos.to = Vector3.zero;
			
			m_WndTweenPos.duration = 1 / 16f;
			m_WndTweenPos.method = UITweener.Method.Linear;
			m_WndTweenPos.style = UITweener.Style.Once;
			m_WndTweenPos.Reset ();
			m_WndTweenPos.Play (true);
			break;
		}
		//移動震動
		case _MAINTALKDATA_.Effect.HERO_PIC_SHAKE_LR_ONCE:
		{
			// Left-right shake of the speaking portrait: 10 units one way, across to 10 the other
			// way, back to rest, with the same 1/16, 1/8, 1/16 s timing; the left portrait moves
			// left first, the right one right first.
			if (m_TalkData.cPos == _MAINTALKDATA_.Pos.LEFT)
			{
				m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
				m_LeftHeroTweenP.to = new Vector3(LEFT_HERO.x - 10f, LEFT_HERO.y, 0);
				m_LeftHeroTweenP.duration = 1 / 16f;
				m_LeftHeroTweenP.Reset ();
				m_LeftHeroTweenP.Play (true);
				yield return new WaitForSeconds (1 / 16f);
				
				m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
				m_LeftHeroTweenP.to = new Vector3(LEFT_HERO.x  + 10f, LEFT_HERO.y, 0);
				m_LeftHeroTweenP.duration = 1 / 8f;
				m_LeftHeroTweenP.Reset ();
				m_LeftHeroTweenP.Play (true);
				yield return new WaitForSeconds (1 / 8f);
				
				m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
				m_LeftHeroTweenP.to = new Vector3(LEFT_HERO.x, LEFT_HERO.y, 0);
				m_LeftHeroTweenP.duration = 1 / 16f;
				m_LeftHeroTweenP.Reset ();
				m_LeftHeroTweenP.Play (true);
			}
			else if (m_TalkData.cPos == _MAINTALKDATA_.Pos.RIGHT)
			{
				m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
				m_RightHeroTweenP.to = new Vector3(RIGHT_HERO.x + 10f, RIGHT_HERO.y, 0);
				m_RightHeroTweenP.duration = 1 / 16f;
				m_RightHeroTweenP.Reset ();
				m_RightHeroTweenP.Play (true);
				yield return new WaitForSeconds (1 / 16f);
				
				m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
				m_RightHeroTweenP.to = new Vector3(RIGHT_HERO.x  - 10f, RIGHT_HERO.y, 0);
				m_RightHeroTweenP.duration = 1 / 8f;
				m_RightHeroTweenP.Reset ();
				m_RightHeroTweenP.Play (true);
				yield return new WaitForSeconds (1 / 8f);
				
				m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
				m_RightHeroTweenP.to = new Vector3(RIGHT_HERO.x, RIGHT_HERO.y, 0);
				m_RightHeroTweenP.duration = 1 / 16f;
				m_RightHeroTweenP.Reset ();
				m_RightHeroTweenP.Play (true);
			}
			break;
		}
		//移動震動
		case _MAINTALKDATA_.Effect.HERO_PIC_SHAKE_UD_ONCE:
		{
			// Up-down version: up 10, down to 10 below rest, then back.
			if (m_TalkData.cPos == _MAINTALKDATA_.Pos.LEFT)
			{
				m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
				m_LeftHeroTweenP.to = new Vector3(LEFT_HERO.x, LEFT_HERO.y + 10f, 0);
				m_LeftHeroTweenP.duration = 1 / 16f;
				m_LeftHeroTweenP.Reset ();
				m_LeftHeroTweenP.Play (true);
				yield return new WaitForSeconds (1 / 16f);
				
				m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
				m_LeftHeroTweenP.to = new Vector3(LEFT_HERO.x, LEFT_HERO.y - 10f, 0);
				m_LeftHeroTweenP.duration = 1 / 8f;
				m_LeftHeroTweenP.Reset ();
				m_LeftHeroTweenP.Play (true);
				yield return new WaitForSeconds (1 / 8f);
				
				m_LeftHeroTweenP.from = m_LeftHero.transform.localPosition;
				m_LeftHeroTweenP.to = new Vector3(LEFT_HERO.x, LEFT_HERO.y, 0);
				m_LeftHeroTweenP.duration = 1 / 16f;
				m_LeftHeroTweenP.Reset ();
				m_LeftHeroTweenP.Play (true);
			}
			else if (m_TalkData.cPos == _MAINTALKDATA_.Pos.RIGHT)
			{
				m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
				m_RightHeroTweenP.to = new Vector3(RIGHT_HERO.x, RIGHT_HERO.y + 10f, 0);
				m_RightHeroTweenP.duration = 1 / 16f;
				m_RightHeroTweenP.Reset ();
				m_RightHeroTweenP.Play (true);
				yield return new WaitForSeconds (1 / 16f);
				
				m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
				m_RightHeroTweenP.to = new Vector3(RIGHT_HERO.x, RIGHT_HERO.y - 10f, 0);
				m_RightHeroTweenP.duration = 1 / 8f;
				m_RightHeroTweenP.Reset ();
				m_RightHeroTweenP.Play (true);
				yield return new WaitForSeconds (1 / 8f);
				
				m_RightHeroTweenP.from = m_RightHero.transform.localPosition;
				m_RightHeroTweenP.to = new Vector3(RIGHT_HERO.x, RIGHT_HERO.y, 0);
				m_RightHeroTweenP.duration = 1 / 16f;
				m_RightHeroTweenP.Reset ();
				m_RightHeroTweenP.Play (true);
			}
			break;
		}
		//畫面白閃1/4s
		case _MAINTALKDATA_.Effect.FULL_WHITE_THEN_ALPHA_OUT:
		{
			// Flash: the overlay starts opaque white and fades out over 0.25 s without being
			// awaited.
			m_Effect.color = Color.white;
			m_EffectTweenA.from = 1f;
			m_EffectTweenA.to = 0f;
			m_EffectTweenA.duration = 0.25f;
			m_EffectTweenA.Reset ();
			m_EffectTweenA.Play (true);
			break;
		}
		//畫面黑閃1/4s
		case _MAINTALKDATA_.Effect.FULL_BLACK_THEN_ALPHA_OUT:
		{
			m_Effect.color = Color.black;
			m_EffectTweenA.from = 1f;
			m_EffectTweenA.to = 0f;
			m_EffectTweenA.duration = 0.25f;
			m_EffectTweenA.Reset ();
			m_EffectTweenA.Play (true);
			break;
		}
		//白色漸入1s
		case _MAINTALKDATA_.Effect.FULL_WHITE_ALPHA_IN_AND_OUT:
		{
			// Fades to white over 1 s; while covered, the background switches to the next record's
			// picture if it differs and is not NULL, then after 0.5 s more the overlay fades out
			// over 1 s. Taps stay blocked for 1.5 s, and the final fade is still running when the
			// next line can start.
			m_Effect.color = Color.white;
			m_EffectTweenA.from = 0f;
			m_EffectTweenA.to = 1f;
			m_EffectTweenA.duration = 1f;
			m_EffectTweenA.Reset ();
			m_EffectTweenA.Play (true);
			yield return new WaitForSeconds(1f);

			//背景換圖
			if(m_TalkData.uNext.Length > 0 && m_TalkData.uNext[0] > 0)
			{
                _MAINTALKDATA_ NextDialog = _GAMEDATA_<uint, _MAINTALKDATA_>.GetData(m_TalkData.uNext[0]);
				if(NextDialog != null && NextDialog.cBGPic != m_TalkData.cBGPic && NextDialog.cBGPic != _MAINTALKDATA_.MapBGType.NULL)
				{
					SetTalkBG(NextDialog.cBGPic, m_BG);
				}
			}

			yield return new WaitForSeconds(0.5f);
			m_EffectTweenA.from = 1f;
			m_EffectTweenA.to = 0f;
			m_EffectTweenA.duration = 1f;
			m_EffectTweenA.Reset ();
			m_EffectTweenA.Play (true);
			break;
		}
		//黑色漸入1s
		case _MAINTALKDATA_.Effect.FULL_BLACK_ALPHA_IN_AND_OUT:
		{
			// Same sequence as the white version, in black.
			m_Effect.color = Color.black;
			m_EffectTweenA.from = 0f;
			m_EffectTweenA.to = 1f;
			m_EffectTweenA.duration = 1f;
			m_EffectTweenA.Reset ();
			m_EffectTweenA.Play (true);
			yield return new WaitForSeconds(1f);

			//背景換圖
			if(m_TalkData.uNext.Length > 0 && m_TalkData.uNext[0] > 0)
			{
                _MAINTALKDATA_ NextDialog = _GAMEDATA_<uint, _MAINTALKDATA_>.GetData(m_TalkData.uNext[0]);
				if(NextDialog != null && NextDialog.cBGPic != m_TalkData.cBGPic && NextDialog.cBGPic != _MAINTALKDATA_.MapBGType.NULL)
				{
					SetTalkBG(NextDialog.cBGPic, m_BG);
				}
			}
			
			yield return new WaitForSeconds(0.5f);
			m_EffectTweenA.from = 1f;
			m_EffectTweenA.to = 0f;
			m_EffectTweenA.duration = 1f;
			m_EffectTweenA.Reset ();
			m_EffectTweenA.Play (true);
			break;
		}
		}

		m_bShowing = false;
	}

	/// <summary>
	/// Maps a background type to a numbered sprite in one of two atlases under ResDATA/TALK_BG/;
	/// NULL and unlisted types leave the sprite as is, and BLACK clears its atlas and sprite name.
	/// </summary>
	private void SetTalkBG(_MAINTALKDATA_.MapBGType mapType, UISprite background)
	{
		switch (mapType) { 
		case _MAINTALKDATA_.MapBGType.NULL:
			return;
		case _MAINTALKDATA_.MapBGType.BLACK:
			background.atlas = null;
			background.spriteName = string.Empty;
			break;
		case _MAINTALKDATA_.MapBGType.SAKURA:
			background.SetIconEx("01", "talk_bg_01", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.OUT_DUSK:
			background.SetIconEx("02", "talk_bg_01", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.WATERFALL:
			background.SetIconEx("03", "talk_bg_01", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.RIFT_VALLEY:
			background.SetIconEx("05", "talk_bg_01", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.GROUND:
			background.SetIconEx("06", "talk_bg_01", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.SNOW_MOUNTAIN:
			background.SetIconEx("07", "talk_bg_01", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.CAVE_EVENING:
			background.SetIconEx("08", "talk_bg_02", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.ALTAR:
			background.SetIconEx("09", "talk_bg_02", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.CAVE_NOON:
			background.SetIconEx("10", "talk_bg_02", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.DESERT:
			background.SetIconEx("11", "talk_bg_02", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.SEASIDE:
			background.SetIconEx("12", "talk_bg_02", "ResDATA/TALK_BG/",false);
			break;
		case _MAINTALKDATA_.MapBGType.ROOM_IN:
			background.SetIconEx("13", "talk_bg_02", "ResDATA/TALK_BG/",false);
			break;
		}
	}
}
