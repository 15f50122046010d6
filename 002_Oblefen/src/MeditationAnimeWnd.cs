/*
 * Plays a scripted meditation animation for one hero and then calls back. setData loads the hero
 * onto m_CharUnit, rolls one of three result pictures and moves a state field from ready to
 * active. The next Update sees that state, switches it to play and starts GetActionScript. That
 * coroutine runs the timed sequence of clouds, walking, thought bubbles and a result picture,
 * while BobbleFlow spawns rising bubbles in parallel. It ends with a voice line and the callback.
 * SetObjWalk and SetObjJump move objects over time, and CreateClone, DestroyClone and AddParticle
 * manage the spawned objects.
 */
using System.Collections;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class MeditationAnimeWnd : GeneralWnd<MeditationAnimeWnd>
{
    /// <summary>
    /// Downward acceleration, in local units per second squared, used by SetObjJump's arc.
    /// </summary>
    private const float fGravity = -4900;


	public UISprite			m_Background = null;
	public UISprite			m_Foreground = null;
	public MapHeroObj		m_CharUnit = null;
	public GameObject[]		m_CloudFrame;

    public GameObject		m_BobbleBase = null;
	public GameObject[]		m_ThinkingFrame;
	public GameObject[]		m_BobbleFrame;
    public UISprite			m_TalkSprite = null;
    public UILabel			m_TalkLabel = null;

	private DB_HERO_DATA m_DBHeroData = null;
	private ProtoHero m_ProtoHeroData = null;

    public int Wnd_Width = 720;

	/// <summary>
	/// When true, Move still switches the state to PLAY but never starts the script.
	/// </summary>
	private bool m_bControlTest = false;
    private System.Action CallBackFunction = null;
	private bool	bSuccess = false;
    /// <summary>
    /// Moves from WAIT to READY in setData, to ACTIVE in StartMove, then to PLAY in Move. So each
    /// setData that loads a hero starts the script once.
    /// </summary>
    private ACTION_TYPE eAction = ACTION_TYPE.TYPE_WAIT;
    private enum ACTION_TYPE
    {
        TYPE_WAIT = 0,
        TYPE_READY,
        TYPE_ACTIVE,
        TYPE_STOP,
        TYPE_PLAY
    };
	/// <summary>
	/// Holds 1 to 3. It picks which cloud frame stays visible and which thinking_obj_ sprite is
	/// shown.
	/// </summary>
	int nAnimePic = 0;
    private void Update()
    {
        Move();
    }

    private void CloseWnd()
    {
		DestroyWnd();
    }


	/// <summary>
	/// Callback defaults to null; GetActionScript skips it when none is given.
	/// </summary>
	public void setData( DB_HERO_DATA dbHeroData , bool Success , System.Action Callback = null)
	{
		ObjShow(true);
        CallBackFunction = Callback;
        bSuccess = Success;
        // Without a hero this returns before eAction changes, so nothing plays, although the
        // window is already shown and the callback is stored.
        if (!setHeroData(dbHeroData))		return;
        // Integer Random.Range excludes its upper bound, so this gives 1, 2 or 3.
        nAnimePic = UnityEngine.Random.Range(1, 4);
		eAction = ACTION_TYPE.TYPE_READY;
		StartMove();
	}

    private bool setHeroData( DB_HERO_DATA dbHeroData )
    {
        if(dbHeroData != null)
        {
            m_DBHeroData = dbHeroData;
            m_ProtoHeroData = new ProtoHero( m_DBHeroData );
        } else {
            return false;
        }
        
        if( m_ProtoHeroData == null )   return false;

        // The amaze and sweat markers stay on until the script hides them 0.1 s in.
        m_CharUnit.SetHero( m_DBHeroData , m_ProtoHeroData );
		m_CharUnit.ShowAmaze(true);
		m_CharUnit.ShowSweat(true);
		return true;
    }

	private void StartMove()
    {
        if ( eAction == ACTION_TYPE.TYPE_READY )        eAction = ACTION_TYPE.TYPE_ACTIVE;
    }

    public void ObjShow( bool bShow )
    {
        if( bShow )
        {
            if( !gameObject.activeSelf )
            {
                gameObject.SetActive( bShow );
            }
        }
        else
        {
            if( gameObject.activeSelf )
            {
                gameObject.SetActive( bShow );
            }
        }
    }

    /// <summary>
    /// Called every frame. The ACTIVE check lets it act only once per start, because it sets the
    /// state to PLAY before starting the coroutine.
    /// </summary>
    private void Move()
    {
        if (eAction != ACTION_TYPE.TYPE_ACTIVE)
            return;
        
		eAction = ACTION_TYPE.TYPE_PLAY;
        
		if (!m_bControlTest)
        {
            StartCoroutine( GetActionScript() );
        }
    }


	IEnumerator GetActionScript()
	{
		// BobbleFlow loops forever; it stops only when Unity halts this component's coroutines,
		// for example when the window is deactivated or destroyed.
		StartCoroutine(BobbleFlow());

		//말풍선이 뜨기 전
		yield return new WaitForSeconds(0.1f);
		m_CharUnit.ShowAmaze(false);
		m_CharUnit.ShowSweat(false);
		//배경 흘러들어오기
		for (int I = 1; I <= m_CloudFrame.Length; I++)
		{
			m_CloudFrame[I - 1].gameObject.SetActive(true);
		}

        
		m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_RUN);
		// Walks the hero to local (-11, 10) over 1.1 s; the 1.2 s wait lets it arrive before the
		// switch to the wait pose.
		StartCoroutine(SetObjWalk<GameObject>(m_CharUnit.gameObject.transform, 1.1f, new Vector3(-11, 10, 0)));
		yield return new WaitForSeconds(1.2f);
		m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_WAIT);
		yield return new WaitForSeconds(0.4f);

		//생각 풍선 등장
		m_ThinkingFrame[0].SetActive(true);
		yield return new WaitForSeconds(0.8f);
		m_ThinkingFrame[1].SetActive(true);
		yield return new WaitForSeconds(0.8f);
		m_ThinkingFrame[2].SetActive(true);
		yield return new WaitForSeconds(1.2f);
		//빛판떼기
		m_TalkLabel.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		m_TalkLabel.gameObject.SetActive(false);
		GData.soundManager.PlaySound("click_treasurebox01", "ResDATA/SOUND", true);
		yield return new WaitForSeconds(0.8f);
		//명상결과
		m_TalkSprite.gameObject.SetActive(true);

		// Of the clouds switched on earlier, only the one at index nAnimePic - 1 stays on. This
		// uses the roll from before the failure remap below.
		for (int I = 1; I <= m_CloudFrame.Length; I++)
		{
			if (I != nAnimePic)
				m_CloudFrame[I - 1].gameObject.SetActive(false);
		}
		// Failure remaps the picture. A roll of 1 or 2 becomes 3. A roll of 3 becomes 5, then 6 or
		// 4, and %3+1 turns those into 1 or 2. Random.Range(-1, 2) returns -1, 0 or 1, so 1
		// follows with chance 1/3 and 2 with chance 2/3.
		if (!bSuccess)
		{
			if (nAnimePic == 1)		nAnimePic = 3;	//침
			else if (nAnimePic == 2)		nAnimePic = 3;	//침
			else
			{
				nAnimePic = nAnimePic + 2;
				if (UnityEngine.Random.Range(-1, 2) > 0) nAnimePic++;
				else nAnimePic--;
				nAnimePic = nAnimePic % 3 + 1;
			}
		}
	
		// MakePixelPerfect resizes the sprite to the new image's native size.
		m_TalkSprite.spriteName = "thinking_obj_" + nAnimePic;
		m_TalkSprite.MakePixelPerfect();
		// 말풍성의 결과연출
		yield return new WaitForSeconds(0.6f);
		if (bSuccess)
		{
			// AddParticle returns null when loading fails, in which case the particle step is skipped.
			GameObject gParticle = AddParticle( "6009" , m_ThinkingFrame[2].gameObject.transform.parent , new Vector3( 0 , -250.0f , 0 ) );
			if (gParticle != null)
				StartCoroutine(SetObjWalk<GameObject>(gParticle.gameObject.transform, 0.4f, gParticle.gameObject.transform.localPosition));
			GData.soundManager.PlaySound("battle_buff03", "ResDATA/SOUND", true);
		}
		else
		{
			m_CharUnit.SetAction(MapHeroObj.HERO_Action.TYPE_HURT);
			GData.soundManager.PlaySound("battle_flash04", "ResDATA/SOUND", true);
		}
		yield return new WaitForSeconds(1.0f);

		//말풍선 결과연출 끝나고 UI 나오기 시작
		if (bSuccess)
		{
			// Both outcomes play the report voice and then invoke the callback. For LikeAbilityWnd
			// that callback is SetResult, which reveals its result panel.
			PlayReportVoice(bSuccess);
			if (CallBackFunction != null) CallBackFunction();
		}
		else
		{
			PlayReportVoice(bSuccess);
			if (CallBackFunction != null) CallBackFunction();
		}
	}

	/// <summary>
	/// Moves x linearly to the target while y follows a gravity arc that lands exactly on the
	/// target's y at fDisplayTime. The start z is kept, and Callback receives Parameter at the end.
	/// </summary>
	IEnumerator SetObjJump<T>(	Transform ObjectTransform , float fDisplayTime , Vector3 tPos ,  System.Action<T> Callback = null , T Parameter = default (T))
	{
		float fStartJumpTime = 0.0f;

		Vector3 vPositionS = ObjectTransform.localPosition;
		tPos.z = vPositionS.z;
		Vector3 vPositionE = tPos;

		fStartJumpTime = Time.time;
		float fEndJumpTime = fStartJumpTime + fDisplayTime;
		float fObjJumpSpeed;
		if ( fDisplayTime > 0 )
		{
			// The start speed solves y0 + v*t + g*t²/2 = y1. With no rise and t = 1, v = 2450, so
			// at t = 0.5 the height is 1225 - 612.5 = 612.5 above the start.
			fObjJumpSpeed = ( vPositionE.y - vPositionS.y - fGravity * Mathf.Pow( fDisplayTime , 2.0f ) / 2.0f ) / fDisplayTime;
		}
		else
		{
			fObjJumpSpeed = ( vPositionE.y - vPositionS.y );
		}

		// With a zero or negative duration the end time is not in the future, so the loop is
		// skipped and the object snaps to the target.
		while( fEndJumpTime > Time.time )
		{
			float fPassTime = Time.time - fStartJumpTime;
			float fDelta = fPassTime / ( fEndJumpTime - fStartJumpTime );
			float fTarX = ( vPositionE.x - vPositionS.x ) * fDelta + vPositionS.x;
			float fTarY = fObjJumpSpeed * fPassTime + ( fGravity ) * Mathf.Pow( fPassTime , 2.0f ) / 2.0f + vPositionS.y;

			ObjectTransform.localPosition = new Vector3( fTarX , fTarY , ObjectTransform.localPosition.z );

			// It yields once per fixed step but positions by elapsed Time.time, so the path
			// depends on time and not on the number of steps.
			yield return new WaitForFixedUpdate();
		}

		// Snaps to the exact target, because the last loop step stops short of it.
		ObjectTransform.localPosition = vPositionE;

		if ( Callback != null )
		{
			Callback( Parameter );
		}
	}

	/// <summary>
	/// Linear version of SetObjJump: x and y both move at constant speed from the start to tPos
	/// over fDisplayTime, with the start z kept. BobbleFlow passes each bubble as Parameter so
	/// DestroyClone removes it on arrival.
	/// </summary>
	IEnumerator SetObjWalk<T>(	Transform ObjectTransform , float fDisplayTime , Vector3 tPos , System.Action<T> Callback = null , T Parameter = default (T))
	{
		float fStartTime = 0.0f;

		Vector3 vPositionS = ObjectTransform.localPosition;
		tPos.z = vPositionS.z;
		Vector3 vPositionE = tPos;

		fStartTime = Time.time;
		float fEndTime = fStartTime + fDisplayTime;
		float fObjSpeed;
		if ( fDisplayTime > 0 )
		{
			fObjSpeed = ( vPositionE.y - vPositionS.y ) / fDisplayTime;
		}
		else
		{
			fObjSpeed = ( vPositionE.y - vPositionS.y );
		}

		while( fEndTime > Time.time )
		{
			float fPassTime = Time.time - fStartTime;
			float fDelta = fPassTime / ( fEndTime - fStartTime );
			float fTarX = ( vPositionE.x - vPositionS.x ) * fDelta + vPositionS.x;
			float fTarY = fObjSpeed * fPassTime + vPositionS.y;
			ObjectTransform.localPosition = new Vector3( fTarX , fTarY , ObjectTransform.localPosition.z );

			yield return new WaitForFixedUpdate();
		}

		ObjectTransform.localPosition = vPositionE;

		if ( Callback != null )
		{
			Callback( Parameter );
		}
	}

    GameObject CreateClone(GameObject Sample, Transform tParent , Vector3 vPosition = new Vector3())
    {
        // A zero vector is treated as not given and replaced by the parent's own local position,
        // so a clone can't be placed at local zero through this argument.
        if (vPosition == new Vector3()) vPosition = tParent.gameObject.transform.localPosition;
        // The clone is created at the world origin with the sample's rotation, then reparented,
        // moved to vPosition and activated.
        GameObject gAdd = Instantiate(Sample, Vector3.zero, Sample.gameObject.transform.localRotation) as GameObject;
        gAdd.gameObject.transform.parent = tParent;
        gAdd.gameObject.transform.localPosition = vPosition;
        gAdd.gameObject.SetActive(true);
        return gAdd;
    }
    void DestroyClone(GameObject tObject)
    {
        if (tObject != null) GameObject.Destroy(tObject);
    }

	GameObject AddParticle( string ParticleName , Transform parent , Vector3 tPos = new Vector3() )
	{
		// When loading fails, null is returned and none of the setup below runs.
		GameObject gAdd = GData.dataLoadManager.LoadParticleObject( ParticleName );
		if ( gAdd != null ) 
		{
			gAdd.gameObject.transform.parent = parent;
			gAdd.gameObject.transform.localPosition = tPos;

			// The Animator is enabled when one is present.
			Animator anim = gAdd.GetComponent<Animator>();
			if ( anim != null )
			{
				anim.enabled = true;
			}

			gAdd.gameObject.SetActive(true);
		} 
		return gAdd;
	}
	IEnumerator BobbleFlow()
	{
		while (true)
		{
			// Both bubbles of one round share this scale: a random integer from the given bounds
			// divided by 100.
			float nScale = UnityEngine.Random.Range(150, 50) / 100.0f;
			Vector3 vScale = new Vector3(nScale , nScale , 1);
			// Random x and y within the given bounds in the bubble base's local space; z is fixed
			// at -15.
			Vector3 vPosition = new Vector3((float)UnityEngine.Random.Range(360, -360), (float)UnityEngine.Random.Range(143, -257), -15);
			GameObject gBobble = CreateClone(m_BobbleFrame[0], m_BobbleBase.gameObject.transform, vPosition);
			gBobble.gameObject.transform.localScale = vScale;
			Vector3 tPos = gBobble.gameObject.transform.localPosition;
			tPos.y += UnityEngine.Random.Range(50, 200);
			// The bubble rises 50 to 199 units over 2 to 5 whole seconds (integer ranges), then
			// DestroyClone removes it.
			StartCoroutine(SetObjWalk(gBobble.gameObject.transform, UnityEngine.Random.Range(2, 6), tPos, DestroyClone,gBobble));

			vPosition = new Vector3((float)UnityEngine.Random.Range(360, -360), (float)UnityEngine.Random.Range(143, -257), -15);
			GameObject gBobble2 = CreateClone(m_BobbleFrame[1], m_BobbleBase.gameObject.transform, vPosition);
			gBobble2.gameObject.transform.localScale = vScale;
			Vector3 tPos2 = gBobble2.gameObject.transform.localPosition;
			tPos2.y += UnityEngine.Random.Range(50, 200);
			StartCoroutine(SetObjWalk(gBobble2.gameObject.transform, UnityEngine.Random.Range(2, 6), tPos2, DestroyClone,gBobble2));
			// Two new bubbles appear every 0.8 s.
			yield return new WaitForSeconds(0.8f);
		}
	}


	/// <summary>
	/// Looks up the hero record by uXID and its group by uPicid; with no hero data on m_CharUnit or
	/// no matching record, no voice plays.
	/// </summary>
	private void PlayReportVoice(bool bWin)
	{
		_HERODATA_ pProto = null;
		if (m_CharUnit.m_dbHeroData != null)
		{
			pProto = _GAMEDATA_<uint ,_HERODATA_>.GetData(m_CharUnit.m_dbHeroData.uXID);
		}
		if (pProto != null)
		{
			_HEROGROUPDATA_ pGroup = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(pProto.uPicid);
			string VoiceName = string.Empty;
			if (bWin)
			{
				// Picks one of three win lines; the default case falls back to the first for any
				// other value the helper returns.
				switch (Utility.GetRandomInt(1, 3))
				{
					case 1: VoiceName = pGroup.pVBWin1; break;
					case 2: VoiceName = pGroup.pVBWin2; break;
					case 3: VoiceName = pGroup.pVBWin3; break;
					default: VoiceName = pGroup.pVBWin1; break;
				}
			}
			else
			{
				VoiceName = pGroup.pVBFail;
			}

			// The chosen line plays from the group's pVPack.
			GData.soundManager.PlayVoice(VoiceName, pGroup.pVPack, true);
		}
	}
}
