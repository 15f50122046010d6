/*
 * Drives one battle slot widget that shows a CHero's portrait, border, name, level, HP and SP
 * bars, row label and skill icon, and turns touch input on the slot into cast and swap requests on
 * the owning BattleWnd. Init must run once first: it stores the window and slot positions,
 * registers the NGUI press, drag and drop handlers and zeroes both bars. SetData binds a hero and
 * refreshes the view through SetHP, SetSP and SetFront, while HeroDead clears it again. Every
 * frame Update calls CheckCast, which copies the active skill's cast flag into the particle
 * effects through SetCast. Pressing and AddSPEffect both call StopAllCoroutines, so each one
 * cancels the drag animation, the long-press watch and the other's fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Battle;

public class BattleUnitUI : MonoBehaviour
{
	/// <summary>
	/// HP ratio at or below which the bar uses the red fill sprite; 25/100 gives 0.25, which is not
	/// above it, so it shows red, while 26/100 shows the other sprite.
	/// </summary>
	public const float RED_HP_AMOUNT = 0.25f;
	
	public UISprite m_HeroObjCase;
	public UISprite m_HeroObjFace;
	public UISprite m_HeroBg;
	public UILabel  m_HPText;
	public UILabel 	m_NameText;
	public UIFilledSprite m_HPBarFill;
	public UIFilledSprite m_SPBarFill;
	public UISprite m_SPBarFillL;
	public UILabel  m_SPText;
	public UILabel  m_SPTextAdd;
	public GameObject m_CastObj;
	public GameObject m_CanCastObj;
	public GameObject m_CastHint;
	public GameObject m_HeroObjFaceL;
	public UILabel	m_Front;
	public UILabel  m_Level;
	public UILabel	m_SkillName;
	public UISprite m_SkillType;
	public UILabel	m_SkillTypeS;
	
	/// <summary>
	/// Four debug stat labels built lazily by UpdateBuffStatus, in the order ATK, DEF, HP and SP
	/// bonus.
	/// </summary>
	UILabel[]  m_BuffS = null;
	/// <summary>
	/// Per-buff debug labels; UpdateBuffStatus destroys and rebuilds them on every call.
	/// </summary>
	List<UILabel> m_BuffList = new List<UILabel>();
	
	/// <summary>
	/// Guards Init, so a second call cannot add a second TweenPosition or register the event
	/// handlers twice.
	/// </summary>
	public bool				bInit = false;
	public BattleWnd		m_BattleWnd = null;
	/// <summary>
	/// Key into m_BattleWnd.m_vUnitUIPos for the slot's resting position; SetFront also uses it to
	/// choose the row text and skill.
	/// </summary>
	public CTeamPos			m_ActPos;
	public CTeamPos			m_TeamPos = CTeamPos.None;
	
	public GameObject self;
	public CHero aHero = null;
	public TweenPosition m_TweenPos = null;
	/// <summary>
	/// Mirror of the active skill's cast flag, kept by CheckCast and SetCast; CastSkill also
	/// accepts it as a reason to fire.
	/// </summary>
	public bool bCast = false;
	public UISprite m_HPSprite;
	public UISprite m_SPSprite;
	/// <summary>
	/// The press and drag flags are shared by OnPressEvt, OnDragEvt and OnPressEvtCo to tell a tap
	/// from a drag or a long press.
	/// </summary>
	private bool    m_bDragState;
	private bool    m_bPressState;
	/// <summary>
	/// Last local position written by OnDragAni; DropUnitUI puts the dragged unit here before
	/// handing off to BattleWnd.
	/// </summary>
	public Vector3 ObjPos;
	
	void Update()
	{
		CheckCast();
	}
	
	public void Init(BattleWnd t_BattleWnd, CTeamPos t_TeamPos, CTeamPos t_ActPos)
	{
		if(bInit == true)
		{
			return;
		}
		bInit = true;
		m_BattleWnd = t_BattleWnd;
		m_TeamPos = t_TeamPos;
		m_ActPos = t_ActPos;
		self = this.gameObject;
			// The TweenPosition is added disabled, so it moves nothing until something enables it.
			m_TweenPos = self.AddComponent<TweenPosition>();
			m_TweenPos.enabled = false;;
		SetCast(false);
		
        UIEventListener.Get(self).onDrop += DropUnitUI;
        UIEventListener.Get(self).onPress += OnPressEvt;
        UIEventListener.Get(self).onDrag += OnDragEvt;
		
		m_SPBarFillL.gameObject.SetActive(false);
		m_SPTextAdd.gameObject.SetActive(false);
		// Starts with the full-SP overlay, the +SP text and the portrait particles all off.
		SetChildParticleEmmiter(m_HeroObjFaceL, false);
		
		// With both fills at zero, the first SetHP or SetSP that has a nonzero ratio sees a change
		// and picks the bar sprite and SP effects.
		m_SPBarFill.fillAmount = 0.0f;
		m_HPBarFill.fillAmount = 0.0f;
		// When CheckCast_CH is true the _cn HP and SP word sprites come from the uiWordForCH
		// atlas; otherwise the plain ones come from ui04.
		if(GData.CheckCountry_CH())
		{
			m_HPSprite.LoadAndSetIconExbyAtlas("BattleHP_cn", "uiWordForCH");
			m_SPSprite.LoadAndSetIconExbyAtlas("BattleSP_cn", "uiWordForCH");
		}else{
			m_HPSprite.LoadAndSetIconExbyAtlas("BattleHP", "ui04");
			m_SPSprite.LoadAndSetIconExbyAtlas("BattleSP", "ui04");
		}
	}
	#region Drag & Cast
	/// <summary>
	/// Registered as the onDrop handler on this slot, so go is this slot and dragged is the unit
	/// being dropped onto it.
	/// </summary>
	public void DropUnitUI(GameObject go, GameObject dragged)
	{
		// Drops are ignored while a NewHandWnd exists whose current group is 4 and whose play
		// index is 33.
		if (NewHandWnd.m_Self != null && 
			NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 4 &&
			NewHandWnd.m_Self.m_uPlayIndex == 33)
		{
			return;
		}

		if(dragged.GetComponent<BattleUnitUI>().aHero == null)
		{
			return;
		}
		CHero heroA = dragged.GetComponent<BattleUnitUI>().aHero;
		// A sleeping, stoned or dizzy hero on either side blocks the swap; an empty target slot
		// with no hero is allowed.
		if(heroA.bSleep == true || heroA.bStone == true || heroA.bDizzy == true)
		{
			return;
		}
		if(go.GetComponent<BattleUnitUI>().aHero != null)
		{
			CHero heroB = go.GetComponent<BattleUnitUI>().aHero;
			if(heroB.bSleep == true || heroB.bStone == true || heroB.bDizzy == true)
			{
				return;
			}
		}
		if(m_BattleWnd != null)
		{
			// The dragged unit is put at its last drag position before BattleWnd.DropUnitUI
			// performs the swap, and this slot's collider centre is set back to zero.
			dragged.transform.localPosition = dragged.GetComponent<BattleUnitUI>().ObjPos;
			m_BattleWnd.DropUnitUI(go, dragged);
			gameObject.GetComponent<BoxCollider>().center=Vector3.zero;
		}
	}
	
	public void OnDragEvt(GameObject go, Vector2 v2)
	{
		// The same NewHandWnd state that blocks drops also blocks dragging.
		if (NewHandWnd.m_Self != null && 
			NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 4 &&
			NewHandWnd.m_Self.m_uPlayIndex == 33)
		{
			return;
		}
		
		if(aHero == null || aHero.bSleep == true || aHero.bStone == true || aHero.bDizzy == true)
		{
			return;
		}
		// Clearing the press flag ends the long-press loop in OnPressEvtCo, and the drag flag
		// stops that coroutine from casting.
		m_bPressState = false;
		m_bDragState = true;
		// The collider is shifted 51 along z during a drag; release and drop set it back to zero.
		gameObject.GetComponent<BoxCollider>().center=new Vector3(0,0,51);
		// Started by name so that OnPressEvt can stop it with StopCoroutine("OnDragAni").
		StartCoroutine("OnDragAni");
	}
	
	private void OnPressEvt(GameObject go,bool state)
	{
		// On press down the drag flag is cleared and every coroutine stops, including a running SP
		// fade, before the long-press watch starts.
		m_bPressState = state;
		if(state)
		{
			m_bDragState = false;
			StopAllCoroutines();
			StartCoroutine("OnPressEvtCo");
		}
		else
		{
			// On release the collider is reset, the drag animation stops and the unit snaps back
			// to its slot position for m_ActPos.
			gameObject.GetComponent<BoxCollider>().center=Vector3.zero;
			StopCoroutine("OnDragAni");
			gameObject.transform.localPosition = m_BattleWnd.m_vUnitUIPos[m_ActPos];
		}
	}
	
	/// <summary>
	/// Follows the pointer every frame until stopped, mapping screen pixels into a 720x1280 space
	/// centred on the origin.
	/// </summary>
	IEnumerator  OnDragAni()
	{
		float Xrate = 720/(float)Screen.width;
		float Yrate = 1280/(float)Screen.height;
		
		//Target Pos
		float fNewPosX = 0;
		float fNewPosY = 0;
		
		//Temp Pressed Pos
		Vector3 pressPos = new Vector3(0,0,0);
		while(true)
		{
			// On a 1080x1920 screen a pointer at (540, 300) gives x = 540*0.667-360 = 0 and y =
			// 300*0.667-640 = -440, which is inside both clamps and is kept.
			pressPos = Input.mousePosition;
			fNewPosX = pressPos.x*Xrate - 360;
			fNewPosY = pressPos.y*Yrate - 640;
			
			// Y is held between -540 and -350 and x between -180 and 180, so the unit stays inside
			// that band of the screen.
			if(fNewPosY > -350)
			{
				fNewPosY = -350;
			}else if(fNewPosY < -540)
			{
				fNewPosY = -540;
			}
			
			if(fNewPosX > 180)
			{
				fNewPosX = 180;
			}else if(fNewPosX < -180)
			{
				fNewPosX = -180;
			}
			// Sets the world position at z -121, then records the resulting local position in
			// ObjPos.
			gameObject.transform.position = new Vector3(fNewPosX, fNewPosY,-121);
			ObjPos = gameObject.transform.localPosition;
			yield return null;
		}
	}
	
	/// <summary>
	/// Without a NewHandWnd it waits while the slot is held: a drag that starts ends it with no
	/// action, and holding for 0.3 s of real time opens the hero info tip instead of casting.
	/// </summary>
	IEnumerator OnPressEvtCo()
	{
 		float fStartTime = Time.realtimeSinceStartup;
		
		if(NewHandWnd.m_Self == null)
		{
			while(m_bPressState)
			{
				if(UICamera.currentTouch!=null && UICamera.currentTouch.dragStarted)
				{
					yield break;
				}
				if(Time.realtimeSinceStartup - fStartTime >= 0.3f)
				{
					// Any open FriendDataTip is destroyed first, so only one tip exists at a time.
					if(GeneralWnd<FriendDataTip>.m_Self != null)
					{
						DestroyImmediate(GeneralWnd<FriendDataTip>.m_Self.gameObject);
					}
					if(aHero != null)
					{
						FriendDataTip.Create(MainScreen.self.transform, new Vector3(0, 0, -1260));
						GeneralWnd<FriendDataTip>.m_Self.m_infotype = FriendDataTip.INFOTYPE.HERO;
						GeneralWnd<FriendDataTip>.m_Self.SetData(aHero);
					}
					yield break;
				}
				yield return new WaitForEndOfFrame();	
			}
		}
		// Reached when the press is released before 0.3 s, or at once on press while a NewHandWnd
		// exists, because OnPressEvt has just cleared the drag flag.
		if(!m_bDragState)
		{
			CastSkill(null);
		}
		yield break;
	}
	
	public void CastSkill(GameObject go)
	{
		if(m_BattleWnd != null && aHero != null)
		{
			// A cast is requested when the cast flag is set or the SP bar is exactly full, meaning
			// the last SetSP saw nSP equal to nSPMax.
			if(bCast == true || m_SPBarFill.fillAmount == 1)
			{
				m_BattleWnd.CastSkill(aHero.m_cTeam, aHero.TeamPos);
			}
		}
	}
	#endregion
	//传进来的解析过的武将数据 t_aHero 
	public void SetData(CHero t_aHero, bool bDeadChange = false)
	{
		aHero = t_aHero;
		if(aHero!=null)
		{
			// With bDeadChange set, the slot keeps its own m_ActPos instead of taking the hero's,
			// so SetFront below reports this slot's row.
			if(bDeadChange == false)
			{
				m_ActPos = aHero.m_ActPos;
			}
			//武将头像图片路径 
			string LoadPath = GData.PlayerParams.GetGroupCharaPic(aHero.uXID, aHero.bAwakeSet);
			m_HeroObjFace.LoadAndSetIconExbyMercBall(LoadPath, aHero.GroupData.pBallPath);
			
			SetHP();
			m_Level.text = _STRINGDATA_.GetString(177)+""+aHero.nLevel;
			string str_Color = "";
			// Only rank 10 heroes with rank type 1 or 2 get a coloured name tag and a special
			// background; all others get the black border and no colour.
			if(aHero.XmlData.cRank == 10)
			{
				str_Color = aHero.XmlData.cRankType == 1 ? "[22DD23]" : aHero.XmlData.cRankType == 2 ? "[D875F9]" : "";
				switch(aHero.XmlData.cRankType)
				{
					case 1:
					m_HeroBg.LoadAndSetIconExbyAtlas("God_BG", "uiHeroBall");
					break;
					case 2:
					m_HeroBg.LoadAndSetIconExbyAtlas("Devil_BG", "uiHeroBall");
					break;
					default:
					m_HeroBg.LoadAndSetIconExbyAtlas("char_border_black", "ui01");
					break;
				}
			}else
			{
				m_HeroBg.LoadAndSetIconExbyAtlas("char_border_black", "ui01");
			}
			m_NameText.text = str_Color+""+aHero.XmlData.pName;
			m_HeroObjCase.LoadAndSetIconExbyAtlas(TELRELIN.GameData.TransData.AttribBallName(aHero.XmlData.cAttrib), "ui_common01");
			// SetFront runs last because it reads the m_ActPos set above.
			SetSP();
			SetFront();
		}
	}
	
	public void HeroDead()
	{
		aHero = null;
		m_HeroObjFace.atlas = null;
		m_HeroObjFace.spriteName = string.Empty;
		m_SkillType.spriteName = string.Empty;
		m_HeroObjCase.gameObject.SetActive(false);
		m_HeroBg.LoadAndSetIconExbyAtlas("char_border_black", "ui01");
		m_Level.text = string.Empty;
		m_NameText.text = string.Empty;
		// Clearing the skill name makes the next SetFront that finds a skill name see a change and
		// rebuild the icon.
		m_SkillName.text = string.Empty;
		m_Front.text = string.Empty;
		// With aHero null, SetHP and SetSP show 0 and "0/0", and SetSP turns the SP effects off if
		// the bar was not already empty.
		SetHP();
		SetSP();
	}
	
	public void SetHP()
	{
		float f_percent = 0;
		string str = "0/0";
		if(aHero != null)
		{
			f_percent = (float)aHero.nHP/(float)aHero.nHPMax;
			str = aHero.nHP.ToString()+"/"+aHero.nHPMax.ToString();
		}
		// The sprite is only reloaded when the fill changes and the wanted sprite differs; for
		// example 20/100 gives 0.2, which picks BattleHPFillR, and 30/100 picks BattleHPFillY.
		if(m_HPBarFill.fillAmount != f_percent)
		{
			if(f_percent > RED_HP_AMOUNT)
			{
				if(m_HPBarFill.spriteName != "BattleHPFillY")
				{
					m_HPBarFill.LoadAndSetIconExbyAtlas("BattleHPFillY", "ui04");
				}
			}else
			{
				if(m_HPBarFill.spriteName != "BattleHPFillR")
				{
					m_HPBarFill.LoadAndSetIconExbyAtlas("BattleHPFillR", "ui04");
				}
			}
			m_HPBarFill.fillAmount = f_percent;
		}
		
		if(m_HPText.text != str)
		{
			m_HPText.text = str;
		}	
	}
	
	public void SetSP()
	{
		float f_percent = 0;
		string str = "0/0";
		if(aHero != null)
		{
			f_percent = (float)aHero.nSP/(float)aHero.nSPMax;
			str = aHero.nSP.ToString()+"/"+aHero.nSPMax.ToString();
		}
		if(m_SPBarFill.fillAmount != f_percent)
		{
			// At a full ratio the overlay shows and the ready particles start; below it the
			// overlay hides and all three effects stop, including the cast effect.
			if(f_percent >= 1)
			{
				m_SPBarFillL.gameObject.SetActive(true);
				SetChildParticleEmmiter(m_CanCastObj, true);
				SetChildParticleEmmiter(m_HeroObjFaceL, true);
			}else
			{
				m_SPBarFillL.gameObject.SetActive(false);
				SetChildParticleEmmiter(m_CastObj, false);
				SetChildParticleEmmiter(m_CanCastObj, false);
				SetChildParticleEmmiter(m_HeroObjFaceL, false);
			}
			// Effects are only switched when the fill value changes, so repeated calls at the same
			// SP do not touch the particles.
			m_SPBarFill.fillAmount = f_percent;
		}
		
		if(m_SPText.text != str)
		{
			m_SPText.text = str;
		}
	}
	
	
	
	/// <summary>
	/// Polled every frame from Update; an empty slot drops any lingering cast state.
	/// </summary>
	public void CheckCast()
	{
		if(aHero == null)
		{
		    	if(bCast == true)
		    	{
				SetCast(false);
			}
			return;
		}
		// Uses aHero.bFront to choose the front skill AFSkill or the rear skill ARSkill, not this
		// slot's m_ActPos.
		if(aHero.bFront == true)
		{
		    	if(aHero.AFSkill != null)
		    	{
				// SetCast keeps bCast false while SP is below max, so this mismatch repeats every
				// frame for as long as the skill's flag stays true.
				if(aHero.AFSkill.bCast != bCast)
				{
			    		SetCast(aHero.AFSkill.bCast);
			    	}
			}
		}else
		{
		    	if(aHero.ARSkill != null)	
		    	{
				if(aHero.ARSkill.bCast != bCast)
				{
					SetCast(aHero.ARSkill.bCast);
				}
			}
		}
	}
	
	public void SetCast(bool t_bCast)
	{
		// The cast flag can only be set while SP is exactly at max; the cast effect and the ready
		// effects are then mutually exclusive, and the hint shows only while casting.
		if(aHero != null && aHero.nSP == aHero.nSPMax)
		{
			bCast = t_bCast;
			SetChildParticleEmmiter(m_CastObj, bCast);
			SetChildParticleEmmiter(m_CanCastObj, !bCast);
			SetChildParticleEmmiter(m_HeroObjFaceL, !bCast);
			m_CastHint.SetActive(bCast);
		}else
		{
		    	bCast = false;
			SetChildParticleEmmiter(m_CastObj,false);
			SetChildParticleEmmiter(m_CanCastObj,false);
			SetChildParticleEmmiter(m_HeroObjFaceL, false);
			m_CastHint.SetActive(false);
		}
	}
	
	/// <summary>
	/// Picks the row label (string 182 for a front position, 183 for a rear one) and that row's
	/// skill; with no position, or no hero or skill, both texts are empty and the target defaults
	/// to MYSELF.
	/// </summary>
	public void SetFront()
	{
		string str = string.Empty;
		string skillname = string.Empty;
		TELRELIN.GameData._SKILLDATA_.Target t_cTarget = TELRELIN.GameData._SKILLDATA_.Target.MYSELF;
		TELRELIN.GameData._SKILLDATA_.ActType t_cActType = default(TELRELIN.GameData._SKILLDATA_.ActType);
		if(m_ActPos != CTeamPos.None)
		{
			if(TELRELIN.GameData.TransData.IsFront(m_ActPos) == true)
			{
				str = _STRINGDATA_.GetString(182);
				if(aHero!=null)
				{
					if(aHero.AFSkill!=null)
					{
						if(aHero.AFSkill.SkillData != null)
						{
							skillname = aHero.AFSkill.SkillData.pName;
							t_cTarget = (TELRELIN.GameData._SKILLDATA_.Target)aHero.AFSkill.SkillData.cTarget;
							t_cActType = (TELRELIN.GameData._SKILLDATA_.ActType)aHero.AFSkill.SkillData.cActType;
						}
					}
				}
			}else
			{
				str = _STRINGDATA_.GetString(183);
			    	if(aHero!=null)
				{
					if(aHero.ARSkill != null)
					{
					    	if(aHero.ARSkill.SkillData != null)
						{
							skillname = aHero.ARSkill.SkillData.pName;
							t_cTarget = (TELRELIN.GameData._SKILLDATA_.Target)aHero.ARSkill.SkillData.cTarget;
							t_cActType = (TELRELIN.GameData._SKILLDATA_.ActType)aHero.ARSkill.SkillData.cActType;
						}
					}
				}
			}
		}
		if(m_Front.text != str)
		{
			m_Front.text = str;
		}
		// The icon is only rebuilt when the skill name text changes, so a new skill with the same
		// name keeps its old icon.
		if(m_SkillName.text != skillname)
		{
			m_SkillName.text = skillname;
			if(aHero==null || aHero.nHP <= 0)
			{
				m_SkillType.gameObject.SetActive(false);
			}else
			{
				m_SkillType.gameObject.SetActive(true);
				// Damage skills use the attack icons for enemy targets and buff icons for own
				// targets; recovery skills use the heal icons for own targets and the enemy_buff
				// icons for enemy targets; every other act type uses buff icons; any unmatched
				// target hides the icon.
				switch(t_cActType)
				{
					case TELRELIN.GameData._SKILLDATA_.ActType.DMG:
						switch(t_cTarget)
						{
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_ONE:
								m_SkillType.LoadAndSetIconExbyAtlas("one_atk", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_ALL:
								m_SkillType.LoadAndSetIconExbyAtlas("all_atk", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_SWEEP:
								m_SkillType.LoadAndSetIconExbyAtlas("sweep_atk", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_THROUGH:
								m_SkillType.LoadAndSetIconExbyAtlas("through_atk", "ui_common01");
							break;
							//friend
							case TELRELIN.GameData._SKILLDATA_.Target.MYSELF:
								m_SkillType.LoadAndSetIconExbyAtlas("my_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_ONE:
								m_SkillType.LoadAndSetIconExbyAtlas("one_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_ALL:
								m_SkillType.LoadAndSetIconExbyAtlas("all_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_SWEEP:
								m_SkillType.LoadAndSetIconExbyAtlas("sweep_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_THROUGH:
								m_SkillType.LoadAndSetIconExbyAtlas("through_buff", "ui_common01");
							break;
							default:
								m_SkillType.gameObject.SetActive(false);
							break;
						}
					break;
					case TELRELIN.GameData._SKILLDATA_.ActType.RECOVERY:
						switch(t_cTarget)
						{
							case TELRELIN.GameData._SKILLDATA_.Target.MYSELF:
								m_SkillType.LoadAndSetIconExbyAtlas("my_heal", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_ONE:
								m_SkillType.LoadAndSetIconExbyAtlas("one_heal", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_ALL:
								m_SkillType.LoadAndSetIconExbyAtlas("all_heal", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_SWEEP:
								m_SkillType.LoadAndSetIconExbyAtlas("sweep_heal", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_THROUGH:
								m_SkillType.LoadAndSetIconExbyAtlas("through_heal", "ui_common01");
							break;
							//enemy
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_ONE:
								m_SkillType.LoadAndSetIconExbyAtlas("enemy_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_ALL:
								m_SkillType.LoadAndSetIconExbyAtlas("all_enemy_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_SWEEP:
								m_SkillType.LoadAndSetIconExbyAtlas("sweep_enemy_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_THROUGH:
								m_SkillType.LoadAndSetIconExbyAtlas("through_enemy_buff", "ui_common01");
							break;
							default:
								m_SkillType.gameObject.SetActive(false);
							break;
						}
					break;
					default:
						switch(t_cTarget)
						{
							//friend
							case TELRELIN.GameData._SKILLDATA_.Target.MYSELF:
								m_SkillType.LoadAndSetIconExbyAtlas("my_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_ONE:
								m_SkillType.LoadAndSetIconExbyAtlas("one_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_ALL:
								m_SkillType.LoadAndSetIconExbyAtlas("all_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_SWEEP:
								m_SkillType.LoadAndSetIconExbyAtlas("sweep_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.MY_THROUGH:
								m_SkillType.LoadAndSetIconExbyAtlas("through_buff", "ui_common01");
							break;
							//enemy
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_ONE:
								m_SkillType.LoadAndSetIconExbyAtlas("enemy_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_ALL:
								m_SkillType.LoadAndSetIconExbyAtlas("all_enemy_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_SWEEP:
								m_SkillType.LoadAndSetIconExbyAtlas("sweep_enemy_buff", "ui_common01");
							break;
							case TELRELIN.GameData._SKILLDATA_.Target.ENEMY_THROUGH:
								m_SkillType.LoadAndSetIconExbyAtlas("through_enemy_buff", "ui_common01");
							break;
							default:
								m_SkillType.gameObject.SetActive(false);
							break;
						}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Only the direct children of obj have emission toggled; obj itself and deeper descendants are
	/// not touched.
	/// </summary>
	public static void SetChildParticleEmmiter(GameObject obj, bool bAct)
	{
		foreach(Transform child in obj.transform)
		{
			if(child.GetComponent<ParticleEmitter>() != null)
			{
				child.GetComponent<ParticleEmitter>().emit = bAct;
			}
		}
	}
	
	/// <summary>
	/// Shows "+point" and restarts the fade; StopAllCoroutines also ends any running drag animation
	/// or long-press watch.
	/// </summary>
	public void AddSPEffect(int point)
	{
		m_SPTextAdd.text = "+"+point;
		StopAllCoroutines();
		StartCoroutine(AddSPEffect());
	}
	
	IEnumerator AddSPEffect()
	{
		// The label's TweenPosition is reset and played on every run, so each gain replays the
		// motion from the start.
		TweenPosition TP_Obj = m_SPTextAdd.GetComponent<TweenPosition>();
		TP_Obj.Reset();
		TP_Obj.Play(true);
		
		// Fades in over three frames (0, 0.4, 0.7, 1), holds for one second, fades out over five
		// frames and then hides the label.
		m_SPTextAdd.alpha = 0;
		m_SPTextAdd.gameObject.SetActive(true);
		yield return null;
		m_SPTextAdd.alpha = 0.4f;
		yield return null;
		m_SPTextAdd.alpha = 0.7f;
		yield return null;
		m_SPTextAdd.alpha = 1.0f;
		yield return new WaitForSeconds(1.0f);
		m_SPTextAdd.alpha = 0.8f;
		yield return null;
		m_SPTextAdd.alpha = 0.6f;
		yield return null;
		m_SPTextAdd.alpha = 0.4f;
		yield return null;
		m_SPTextAdd.alpha = 0.2f;
		yield return null;
		m_SPTextAdd.alpha = 0.0f;
		m_SPTextAdd.gameObject.SetActive(false);
		yield break;
	}
	
	public void UpdateBuffStatus()
	{
		// Runs only while the debug flag BattleUnitAttrib is on; the previous per-buff labels are
		// destroyed on each call.
		if(GData.g_Debug!=null && GData.g_Debug.BattleUnitAttrib)
		{
			foreach(UILabel t_Label in m_BuffList)
			{
				DestroyImmediate(t_Label.gameObject);
			}
			m_BuffList.Clear();
			if(m_BuffS==null || m_BuffS.Length == 0)
			{
				// The four stat labels are built once, in a horizontal grid with 32-unit cells,
				// coloured red, green, yellow and cyan for the ATK, DEF, HP and SP bonuses.
				m_BuffS = new UILabel[4];
				UIGrid t_attrGrid = GData.dataLoadManager.LoadObject("DebugGrid", "ResGUI/DebugWnd/").GetComponent<UIGrid>();
				t_attrGrid.transform.parent = this.transform;
				t_attrGrid.transform.localPosition = new Vector3(-160, 45, -30);
				t_attrGrid.arrangement = UIGrid.Arrangement.Horizontal;
				t_attrGrid.cellWidth = 32;
				m_BuffS[0] = GData.dataLoadManager.LoadObject("DebugLabel", "ResGUI/DebugWnd/").GetComponent<UILabel>();
				m_BuffS[0].transform.parent = t_attrGrid.transform;
				m_BuffS[0].transform.localPosition = Vector3.zero;
				m_BuffS[0].transform.localScale = new Vector3(24, 24, 1);
				m_BuffS[0].color = Color.red;
				
				m_BuffS[1] = GData.dataLoadManager.LoadObject("DebugLabel", "ResGUI/DebugWnd/").GetComponent<UILabel>();
				m_BuffS[1].transform.parent = t_attrGrid.transform;
				m_BuffS[1].transform.localPosition = Vector3.zero;
				m_BuffS[1].transform.localScale = new Vector3(24, 24, 1);
				m_BuffS[1].color = Color.green;
				
				m_BuffS[2] = GData.dataLoadManager.LoadObject("DebugLabel", "ResGUI/DebugWnd/").GetComponent<UILabel>();
				m_BuffS[2].transform.parent = t_attrGrid.transform;
				m_BuffS[2].transform.localPosition = Vector3.zero;
				m_BuffS[2].transform.localScale = new Vector3(24, 24, 1);
				m_BuffS[2].color = Color.yellow;
				
				m_BuffS[3] = GData.dataLoadManager.LoadObject("DebugLabel", "ResGUI/DebugWnd/").GetComponent<UILabel>();
				m_BuffS[3].transform.parent = t_attrGrid.transform;
				m_BuffS[3].transform.localPosition = Vector3.zero;
				m_BuffS[3].transform.localScale = new Vector3(24, 24, 1);
				m_BuffS[3].color = Color.cyan;

				t_attrGrid.Reposition();
				NGUITools.SetActive(t_attrGrid.gameObject, true);
			}
			if(aHero==null || aHero.nHP <= 0)
			{
				m_BuffS[0].text = string.Empty;
				m_BuffS[1].text = string.Empty;
				m_BuffS[2].text = string.Empty;
				m_BuffS[3].text = string.Empty;
			}else
			{
				// Buff ids stack downwards from y 21 in steps of 24 (21, -3, -27, …): keys from
				// m_Buffs come first in yellow, and keys from m_PassBuffs continue the same column
				// in cyan.
				float fTmpTmpPosY = 21.0f;
				foreach(uint skillId in aHero.m_Buffs.Keys)
				{
					UILabel nLabel  = GData.dataLoadManager.LoadObject("DebugLabel", "ResGUI/DebugWnd/").GetComponent<UILabel>();
					nLabel.transform.parent = this.transform;
					nLabel.transform.localPosition = new Vector3(-160, fTmpTmpPosY, -30);
					nLabel.transform.localScale = new Vector3(24, 24, 1);
					nLabel.color = new Color(1,1,0);
					nLabel.text = skillId.ToString();
					nLabel.gameObject.SetActive(true);
					m_BuffList.Add(nLabel);
					fTmpTmpPosY-=24;
				}
				foreach(uint skillId in aHero.m_PassBuffs.Keys)
				{
					UILabel nLabel  = GData.dataLoadManager.LoadObject("DebugLabel", "ResGUI/DebugWnd/").GetComponent<UILabel>();
					nLabel.transform.parent = this.transform;
					nLabel.transform.localPosition = new Vector3(-160, fTmpTmpPosY, -30);
					nLabel.transform.localScale = new Vector3(24, 24, 1);
					nLabel.color = new Color(0,1,1);
					nLabel.text = skillId.ToString();
					nLabel.gameObject.SetActive(true);
					m_BuffList.Add(nLabel);
					fTmpTmpPosY-=24;
				}
				// A zero bonus shows as blank rather than "0".
				if(aHero.m_BuffAttr.nATKAdd == 0)
				{
					m_BuffS[0].text = string.Empty;	
				}else
				{
					m_BuffS[0].text = aHero.m_BuffAttr.nATKAdd.ToString();	
				}
				
				if(aHero.m_BuffAttr.nDEFAdd == 0)
				{
					m_BuffS[1].text = string.Empty;	
				}else
				{
					m_BuffS[1].text = aHero.m_BuffAttr.nDEFAdd.ToString();	
				}
				
				if(aHero.m_BuffAttr.nHPAdd == 0)
				{
					m_BuffS[2].text = string.Empty;	
				}else
				{
					m_BuffS[2].text = aHero.m_BuffAttr.nHPAdd.ToString();	
				}
				
				if(aHero.m_BuffAttr.nSPAdd == 0)
				{
					m_BuffS[3].text = string.Empty;	
				}else
				{
					m_BuffS[3].text = aHero.m_BuffAttr.nSPAdd.ToString();	
				}
			}
		}
	}
}
