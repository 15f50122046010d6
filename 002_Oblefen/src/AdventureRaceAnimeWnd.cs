/*
 * Plays a short race cutscene in which the player's hero runs, then either wins and opens a
 * treasure box that sprays coins, or fails and is ambushed by four NPC heroes. setData fills the
 * units and arms the window, Update calls Move, which starts the scripted timeline GetActionScript
 * and the ScrollBackground coroutine together. Motion is done by SetObjWalk (straight line) and
 * SetObjJump (parabola), both keyed to Time.time and stepped once per fixed update. The timeline
 * ends by playing a voice line and invoking the stored callback. eAction gates the start so the
 * coroutines launch only once per setData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.GameData.Dummy;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AdventureRaceAnimeWnd : GeneralWnd<AdventureRaceAnimeWnd>
{
	/// <summary>
	/// Downward acceleration used only by SetObjJump, in local-position units per second squared.
	/// </summary>
	const float fGravity = -4900f;	
	/// <summary>
	/// The background scrolls only while the followed transform's local x stays below this.
	/// </summary>
	const float fLimitPosition = 260;

    /// <summary>
    /// Visible width; background width minus this is the furthest the window may scroll.
    /// </summary>
    public int Wnd_Width = 720;

    private bool bBackgroundScroll = true;
	private const float fDefaultMoveSpeedX = -8f;

    private bool m_bControlTest;
	private bool bSuccess;
	
	private enum ACTION_TYPE
	{
		TYPE_WAIT = 0,
		TYPE_READY,
		TYPE_ACTIVE,
		TYPE_STOP,
		TYPE_PLAY
	};
	/// <summary>
	/// Advances WAIT to READY in setData, READY to ACTIVE in StartMove, ACTIVE to PLAY in Move;
	/// each step checks the previous state, so a repeat call does nothing.
	/// </summary>
	private ACTION_TYPE eAction;
	
	public UISprite		m_Background;
	public MapHeroObj	m_CharUnit;
	public MapHeroObj[]	m_NpcUnit;
	public UISprite		m_Box;
	public GameObject[]	m_BoxAni;
	public GameObject   m_Koban;
	public GameObject   m_Ambienceeffect;
	public GameObject	m_NpcBase;

	private DB_HERO_DATA m_DBHeroData;
	private ProtoHero m_ProtoHeroData;
	
    public void setData(DB_HERO_DATA dbHeroData, bool Success, Action Callback = null)
	{
		// Activating first matters because Unity will not start coroutines on an inactive
		// GameObject.
		ObjShow(true);

		CallBackFunction = Callback;
		bSuccess = Success;
		// On a null hero the window stays shown but eAction never reaches ACTIVE, so no animation
		// runs and the callback is never called.
		if(setHeroData(dbHeroData)==false)
			return;
		{
			// Each NPC slot gets a fixed fake hero; every index from 4 on gets the same one.
			for(int i =0; i < m_NpcUnit.Length; i++)
			{
				DB_HERO_DATA db_herod;
				if(i == 0)
				{
					db_herod = FakeData.CreateFakeHero(300004);
				}
				else if(i == 1)
				{
					db_herod = FakeData.CreateFakeHero(300003);
				}
				else if(i == 2)
				{
					db_herod = FakeData.CreateFakeHero(101005);
				}
				else if(i == 3)
				{
					db_herod = FakeData.CreateFakeHero(300005);
				}
				else
				{
					db_herod = FakeData.CreateFakeHero(2002);
				}
				
				var protoheroinfo = new ProtoHero( db_herod );
				m_NpcUnit[i].SetHero(db_herod, protoheroinfo,false);
			}
		}
        if (bBackgroundScroll)
        {
            // This resets fSpeedX to zero, so it must run before StartMove sets the real speed.
            setScrollData(m_CharUnit.gameObject.transform);
        }
        
		eAction = ACTION_TYPE.TYPE_READY;
		StartMove();
	}
	/// <summary>
	/// Builds the ProtoHero from the given record and dresses the player unit with it; returns
	/// false only when no usable data is available.
	/// </summary>
	bool setHeroData(DB_HERO_DATA dbHeroData)
	{
		if(dbHeroData != null)
		{
			m_DBHeroData = dbHeroData;
			m_ProtoHeroData = new ProtoHero(m_DBHeroData);
		}
		else
			return false;
		
		if(m_ProtoHeroData == null)
			return false;
		
		m_CharUnit.SetHero(m_DBHeroData, m_ProtoHeroData, false);
		m_CharUnit.ShowAmaze(true);
		m_CharUnit.ShowSweat(true);
		return true;
	}
	
	void StartMove()
	{
		// Only acts right after setData, giving the background a speed of -8 per scroll tick.
		if(eAction == ACTION_TYPE.TYPE_READY)
		{
			eAction = ACTION_TYPE.TYPE_ACTIVE;
            if (bBackgroundScroll)
            {
                SetMoveSpeed(fDefaultMoveSpeedX);
            }
		}
	}
	
	public void ObjShow(bool bShow)
	{
		if(bShow)
		{
			if(gameObject.activeSelf == false)
				gameObject.SetActive(true);
		}
		else
		{
			if(gameObject.activeSelf == true)
				gameObject.SetActive(false);
		}
	}
	
	void Move()
	{
		// Called every frame from Update, but the state change to PLAY makes it fire once; with
		// m_bControlTest set only the background scroll runs.
		if(eAction == ACTION_TYPE.TYPE_ACTIVE)
		{
			eAction = ACTION_TYPE.TYPE_PLAY;
			if(m_bControlTest == false)
				StartCoroutine( GetActionScript() );
			StartCoroutine( ScrollBackground() );
		}
	}
	
	/// <summary>
	/// Success timeline reaches the callback about 5.1 s after start (0.1+1.9+0.6+0.1+0.6+0.6+1.2),
	/// the fail timeline about 5.4 s (0.1+2.5+0.1+0.1+0.2+0.2+0.2+1+1).
	/// </summary>
	IEnumerator GetActionScript() 
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 2.4f, new Vector3(-750, -60, 0f)));
		m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN);
		m_CharUnit.ShowAmaze(false);
		m_CharUnit.ShowSweat(true);
		if (bSuccess)
		{
			yield return new WaitForSeconds(1.9f);
			for(int i=0; i<m_NpcUnit.Length; i++)
			{
				m_NpcUnit[i].gameObject.SetActive(false);
			}
			// The NPCs are hidden first, then their parent jumps away over 1.2 s.
			StartCoroutine(SetObjJump<GameObject>(m_NpcBase.transform, 1.2f, new Vector3(-860, 0, 0f)));
			yield return new WaitForSeconds(0.6f);

			m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_WAIT);
			yield return new WaitForSeconds(0.1f);
			m_CharUnit.ShowSweat(false);
			m_CharUnit.ShowAmaze(true);
			yield return new WaitForSeconds(0.6f);
			//열릴때 머리위로 코인 떨어지는 이펙트
			GData.soundManager.PlaySound("battle_buff06", "ResDATA/SOUND");
			m_Box.gameObject.SetActive(false);
			for(int i =0; i < m_BoxAni.Length; i++)
			{
				m_BoxAni[i].SetActive(true);
			}
			GameObject gParticle = AddParticle("1111b", m_Box.gameObject.transform.parent, new Vector3(0f,0f,0f));
			StartCoroutine(SetObjWalk<GameObject>(gParticle.gameObject.transform, 0.4f, gParticle.gameObject.transform.localPosition));
			yield return new WaitForSeconds(0.6f);
			// Started and never stopped here; coins keep spawning for as long as the coroutine
			// lives.
			StartCoroutine(CreateKoban());
			yield return new WaitForSeconds(1.2f);
			PlayReportVoice(bSuccess);
			if(CallBackFunction != null)
				CallBackFunction();

		}
		else
		{
			yield return new WaitForSeconds(2.5f);
			
			m_Box.gameObject.SetActive(false);
			// The ambience layer is moved before the impact particles are parented to it, so their
			// local positions are relative to the new spot.
			m_Ambienceeffect.gameObject.transform.localPosition = new Vector3(-720f, 0f, 0f);

			GameObject gParticle = AddParticle("5409r", m_Ambienceeffect.gameObject.transform, new Vector3(0f,0f,0f));
			gParticle.gameObject.transform.localPosition = new Vector3(240f, -165f, -10f);
			GData.soundManager.PlaySound("dead40", "ResDATA/SOUND");

			Vector3 vPOs = m_CharUnit.gameObject.transform.localPosition;
			vPOs.x = -915f;
			
			StartCoroutine(SetObjJump<GameObject>(m_CharUnit.gameObject.transform, 0.3f, vPOs));
			
			m_CharUnit.ShowAmaze(true);
			m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_WAIT);
			
			yield return new WaitForSeconds(0.1f);
			m_CharUnit.ShowSweat(false);
			m_CharUnit.ShowAmaze(true);
			
			yield return new WaitForSeconds(0.1f);
			m_NpcUnit[0].gameObject.transform.localScale = new Vector3(1f,1f,1f);

			// A zero duration skips the movement loop, so each NPC snaps straight to its ambush
			// position.
			StartCoroutine(SetObjWalk<GameObject>(m_NpcUnit[0].gameObject.transform, 0f, new Vector3(1200f,65f,0)));
			
			gParticle = AddParticle("5409r", m_Ambienceeffect.gameObject.transform, new Vector3(0f,0f,0f));
			gParticle.gameObject.transform.localPosition = new Vector3(-145f, -165f, -10f);
			GData.soundManager.PlaySound("dead40", "ResDATA/SOUND");
			
			yield return new WaitForSeconds(0.2f);
			
			StartCoroutine(SetObjWalk<GameObject>(m_NpcUnit[1].gameObject.transform, 0f, new Vector3(690f,65f,0)));
			
			gParticle = AddParticle("5409r", m_Ambienceeffect.gameObject.transform, new Vector3(0f,0f,0f));
			gParticle.gameObject.transform.localPosition = new Vector3(150f, -105f, -10f);
			GData.soundManager.PlaySound("dead40", "ResDATA/SOUND");
			
			yield return new WaitForSeconds(0.2f);
			m_NpcUnit[2].gameObject.transform.localScale = new Vector3(1f,1f,1f);
			StartCoroutine(SetObjWalk<GameObject>(m_NpcUnit[2].gameObject.transform, 0f, new Vector3(1085f,130f,0)));
			
			gParticle = AddParticle("5409r", m_Ambienceeffect.gameObject.transform, new Vector3(0f,0f,0f));
			gParticle.gameObject.transform.localPosition = new Vector3(-65f, -105f, -10f);
			GData.soundManager.PlaySound("dead40", "ResDATA/SOUND");
			
			yield return new WaitForSeconds(0.2f);

			StartCoroutine(SetObjWalk<GameObject>(m_NpcUnit[3].gameObject.transform, 0f, new Vector3(800f,130f,0)));
			
			yield return new WaitForSeconds(1f);

			for(int i=0; i<m_NpcUnit.Length; i++)
			{
				m_NpcUnit[i].SetAction(MapHeroObj.HERO_Action.TYPE_ATTACK);
				GData.soundManager.PlaySound("battle_slash02", "ResDATA/SOUND");
				// Looping is turned off and the animation reset so the attack plays once from its
				// first frame.
				m_NpcUnit[i].m_UIAni.loop = false;
				m_NpcUnit[i].m_UIAni.Reset();
			}
			m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_HURT);
			m_CharUnit.ShowAmaze(false);
			m_CharUnit.ShowSweat(true);
			
			yield return new WaitForSeconds(1f);
			
			PlayReportVoice(bSuccess);
			if(CallBackFunction != null)
				CallBackFunction();
		}
	}
	/// <summary>
	/// Moves x linearly and y along a ballistic arc that lands exactly on tPos when the time runs
	/// out; z is kept from the start, and the callback fires after the final snap.
	/// </summary>
	IEnumerator SetObjJump<T>(Transform ObjectTransform, float fDisplayTime, Vector3 tPos, Action<T> Callback = null, T Parameter = default(T))
	{
		float fStartJumpTime = 0f;
		
		Vector3 vPositionS = ObjectTransform.localPosition;
		tPos.z = vPositionS.z;
		Vector3 vPositionE = tPos;
		
		float fStartTime = Time.time;
		fStartJumpTime = fStartTime;
		float fEndJumpTime = fStartJumpTime + fDisplayTime;
		
		float fObjJumpSpeed;
		
		if(fDisplayTime > 0f)
			fObjJumpSpeed = ((vPositionE.y - vPositionS.y) - (fGravity * Mathf.Pow(fDisplayTime,2))/2f)/fDisplayTime;
		else
			fObjJumpSpeed = (vPositionE.y - vPositionS.y);
		// With a duration of zero or less the loop body never runs and the object snaps to the
		// end.
		while(fEndJumpTime > Time.time)
		{
			float fPassTime = Time.time - fStartJumpTime;
			float fDelta = fPassTime/(fEndJumpTime-fStartJumpTime);
			float fTarX = (vPositionE.x - vPositionS.x)*fDelta + vPositionS.x;
			float fTarY = fObjJumpSpeed * fPassTime + (fGravity * Mathf.Pow(fPassTime,2))/2f + vPositionS.y;
			
			ObjectTransform.localPosition = new Vector3(
				fTarX
				, fTarY
				, ObjectTransform.localPosition.z);
			
			yield return new WaitForFixedUpdate();
		}
		
		ObjectTransform.localPosition = vPositionE;
		if(Callback != null)
			Callback(Parameter);
	}
	/// <summary>
	/// Like SetObjJump without gravity: both axes move at constant speed, so the path is a straight
	/// line from start to tPos.
	/// </summary>
	IEnumerator SetObjWalk<T>(Transform ObjectTransform, float fDisplayTime, Vector3 tPos, Action<T> Callback = null, T Parameter = default(T))
	{
		float fStartTime = 0f;
		
		Vector3 vPositionS = ObjectTransform.localPosition;
		tPos.z = vPositionS.z;
		Vector3 vPositionE = tPos;
		
		fStartTime = Time.time;
		float fEndTime = fStartTime + fDisplayTime;
		
		float fObjSpeed;
		
		if(fDisplayTime > 0f)
			fObjSpeed = ((vPositionE.y - vPositionS.y))/fDisplayTime;
		else
			fObjSpeed = (vPositionE.y - vPositionS.y);
		while(fEndTime > Time.time)
		{
			float fPassTime = Time.time - fStartTime;
			float fDelta = fPassTime/(fEndTime-fStartTime);
			
			float fTarX = (vPositionE.x - vPositionS.x)*fDelta + vPositionS.x;
			float fTarY = fObjSpeed * fPassTime + vPositionS.y;
			ObjectTransform.localPosition = new Vector3(
				fTarX
				, fTarY
				, ObjectTransform.localPosition.z);
			
			yield return new WaitForFixedUpdate();
		}
		
		ObjectTransform.localPosition = vPositionE;
		if(Callback != null)
			Callback(Parameter);
	}

	/// <summary>
	/// A zero vector stands for no position, so the clone then takes the parent's own local
	/// position; an explicit origin cannot be requested.
	/// </summary>
	GameObject CreateClone(GameObject Sample, Transform tParent, Vector3 vPosition = new Vector3())
	{
		if(vPosition == new Vector3())
		{
			vPosition = tParent.gameObject.transform.localPosition;
		}
		
		// Instantiated at the world origin with the sample's rotation, then reparented and placed
		// in local space.
		GameObject tObject = Instantiate(Sample, new Vector3(), Sample.gameObject.transform.localRotation) as GameObject;
		tObject.gameObject.transform.parent = tParent;
		tObject.gameObject.transform.localPosition = vPosition;
		tObject.gameObject.SetActive(true);
		
		return tObject;
	}
	void DestroyClone(GameObject tObject)
	{
		if(tObject != null)
			GameObject.Destroy(tObject);
	}

	/// <summary>
	/// Returns null when the loader gives no object; otherwise the object is parented, placed, its
	/// Animator enabled if present, and activated.
	/// </summary>
	GameObject AddParticle(string ParticleName, Transform parent, Vector3 tPos = new Vector3())
	{
		GameObject ParticlePrefab = GData.dataLoadManager.LoadParticleObject(ParticleName);
		
		if(ParticlePrefab != null)
		{
			ParticlePrefab.gameObject.transform.parent = parent;
			ParticlePrefab.gameObject.transform.localPosition = tPos;
			
			Animator tAnimator = ParticlePrefab.GetComponent<Animator>();
			if(tAnimator != null)
			{
				tAnimator.enabled = true;
			}
			
			ParticlePrefab.SetActive(true);
		}	
		return ParticlePrefab;
	}
	
	void Update()
	{
		Move();
	}
	
	void CloseWnd()
	{
		DestroyWnd();
	}

	
	#region ScrollBG
	float fSpeedX;

	Transform targetTransform = null;
	
	float fOriginBGX;
	float fOriginBGWidth;
	private void SetMoveSpeed(float fChangeX = fDefaultMoveSpeedX)
	{
		fSpeedX = fChangeX;
	}
	private void AddMoveSpeed(float fChangeX)
	{
		fSpeedX += fChangeX;
	}
	
	/// <summary>
	/// Stores the followed transform and the window's starting x and background width as the
	/// baseline for ScrollBackground.
	/// </summary>
	void setScrollData(Transform tTrans)
	{
		fSpeedX = 0f;
		targetTransform = tTrans;
		fOriginBGX = gameObject.transform.localPosition.x;
		fOriginBGWidth = m_Background.FillWidth;
	}
	
	/// <summary>
	/// Every 0.01 s moves the window by -fSpeedX; with -8 that is 8 units right. With a FillWidth
	/// of 1440 the offset limit is 720, reached after 90 ticks, after which scrolling stops for
	/// good.
	/// </summary>
	IEnumerator ScrollBackground()
	{
		while(bBackgroundScroll)
		{
			if(targetTransform)
			{
				if(targetTransform.localPosition.x < fLimitPosition)
				{
					if(fOriginBGWidth - Wnd_Width > gameObject.transform.localPosition.x - fOriginBGX)
						gameObject.transform.localPosition -= new Vector3(fSpeedX, 0f, 0f);
					else
						bBackgroundScroll = false;
				}
			}
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	#endregion
	
	/// <summary>
	/// Set by setData and invoked at the end of either timeline branch.
	/// </summary>
	private Action CallBackFunction;
	IEnumerator CreateKoban()
	{
		while(true)
		{
			GameObject CloneKoban = CreateClone(m_Koban, m_Ambienceeffect.transform, new Vector3(515f, 15f, -15f));
			// Int Random.Range excludes the maximum, so durations run from 8/50 = 0.16 s to 29/50
			// = 0.58 s; DestroyClone removes each coin when its jump lands.
			StartCoroutine(SetObjJump(CloneKoban.gameObject.transform,UnityEngine.Random.Range(8,30)/50f
			                    ,new Vector3(UnityEngine.Random.Range(320,720), UnityEngine.Random.Range(-360,360), CloneKoban.gameObject.transform.localPosition.z)
			                    ,DestroyClone,CloneKoban));
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Looks up the hero record by the unit's uXID, then its group data by uPicid, and plays one of
	/// three win voices or the fail voice from that group's voice pack.
	/// </summary>
	private void PlayReportVoice(bool bWin)
	{
		//메인 캐릭터 음성
		_HERODATA_ tHerodata = null;
		if(m_CharUnit.m_dbHeroData != null)
			tHerodata = _GAMEDATA_<uint, _HERODATA_>.GetData( m_CharUnit.m_dbHeroData.uXID );
		if(tHerodata != null)
		{
			_HEROGROUPDATA_ tHerogroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(tHerodata.uPicid);
			string sWinVoice = string.Empty;
			if(bWin)
			{
				// Any result outside 1 to 3 falls back to the first win voice.
				switch(TELRELIN.Utility.GetRandomInt(1,3))
				{
				case 1:
					sWinVoice = tHerogroupData.pVBWin1;
					break;
				case 2:
					sWinVoice = tHerogroupData.pVBWin2;
					break;
				case 3:
					sWinVoice = tHerogroupData.pVBWin3;
					break;
				default:
					sWinVoice = tHerogroupData.pVBWin1;
					break;
				}
			}
			else
			{
				sWinVoice = tHerogroupData.pVBFail;
			}
			GData.soundManager.PlayVoice(sWinVoice , tHerogroupData.pVPack);
		}
	}

}
