/*
 * Shows the outcome of one action the server reported. It picks background music and an animation
 * window for the action code, then reveals a result panel when that animation finishes. setData is
 * the entry point: it stores the hero and the server message, opens the matching animation window
 * under m_AppendBase with SetResult as its finishing callback, and fills the five value labels.
 * SetResult later reads the stored message to mark raised values and wires the collider click, so
 * setData must run before the animation can call back.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class LikeAbilityWnd : GeneralWnd<LikeAbilityWnd>
{
	/// <summary>
	/// m_AbilityUp and m_AbilityValue are indexed 0 to 4, in step with the five values; setValue
	/// and SetResult both assume each array has at least five entries.
	/// </summary>
	public UISprite[]	m_AbilityUp;
	public UILabel[]	m_AbilityValue;
	public UISprite[]	m_ResultFont;
	/// <summary>
	/// Both result arrays are switched on only in SetResult, after the animation's callback, so the
	/// result stays hidden while the animation plays.
	/// </summary>
	public GameObject[]	m_ResultFontBase;
	public GameObject[] m_ResultBase;
	/// <summary>
	/// Each animation window is parented here and placed at its local origin.
	/// </summary>
	public GameObject	m_AppendBase;
	public BoxCollider	m_BoxCollider;
	//기수련
	private TrackRaceAnimeWnd           m_TrackRaceAnimeWnd;
	//여행
	private AdventureRaceAnimeWnd       m_AdventureRaceAnimeWnd;
	//급습
	private AirAlertAnimeWnd            m_AirAlertAnimeWnd;
	//수행
	private AvoidanceAnimeWnd           m_AvoidanceAnimeWnd;
	////기도
	private PrayerAnimeWnd              m_PrayerAnimeWnd;
	////명상
	private MeditationAnimeWnd          m_MeditationAnimeWnd;
	
	/// <summary>
	/// Kept from setData so the open methods can pass the hero on and SetResult can later read the
	/// gains.
	/// </summary>
	private DB_HERO_DATA                    m_DbHeroData = null;
	private M2C_PrincessMaker               m_M2CPMData = null;


	/// <summary>
	/// Passed to the animation window, and decides whether the success or fail font sprites load.
	/// </summary>
	private bool bSuccess = false;
	/// <summary>
	/// Start resets this to NONE; setData assigns it only for a recognised action code, and any
	/// value other than NONE lets a window open.
	/// </summary>
	private C2M_PrincessMaker.TYPE eType = C2M_PrincessMaker.TYPE.NONE;

	private void Start()
	{
		eType = C2M_PrincessMaker.TYPE.NONE;
	}

	/// <summary>
	/// Tears down all six animation window singletons through their static DestroyWnd calls.
	/// </summary>
	private void CloseWnd()
	{
		GeneralWnd<TrackRaceAnimeWnd>.DestroyWnd();
		GeneralWnd<AdventureRaceAnimeWnd>.DestroyWnd();
		GeneralWnd<AirAlertAnimeWnd>.DestroyWnd();
		GeneralWnd<AvoidanceAnimeWnd>.DestroyWnd();
		GeneralWnd<PrayerAnimeWnd>.DestroyWnd();
		GeneralWnd<MeditationAnimeWnd>.DestroyWnd();
	}

	/// <summary>
	/// SetActive is called only when the requested state differs from the current one.
	/// </summary>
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
	/// iFeeling holds the values shown before the animation; setValue reads its first five entries
	/// by index, so a shorter array throws.
	/// </summary>
	public void setData( M2C_PrincessMaker cData, DB_HERO_DATA dbHero, int[]  iFeeling )
	{
		m_DbHeroData = dbHero;
		m_M2CPMData  = cData;
		
		// Any non-zero result counts as success: 0 gives fail, while 1 or 2 give success.
		bSuccess = ( cData.result == 0 ? false : true );
		
		// The action byte is cast straight to the enum; a code that matches no case plays no music
		// and leaves eType unchanged.
		switch( (C2M_PrincessMaker.TYPE)cData.bAction )
		{
		case C2M_PrincessMaker.TYPE.MEDITATION: 
			eType = C2M_PrincessMaker.TYPE.MEDITATION; 
			GData.soundManager.PlayBgm("13_scenario_take03", "ResDATA/BGM" );
			break;
		case C2M_PrincessMaker.TYPE.STORM: 
			eType = C2M_PrincessMaker.TYPE.STORM; 			
			GData.soundManager.PlayBgm("09_jp_battle_take01", "ResDATA/BGM" );
			break;
		case C2M_PrincessMaker.TYPE.RACE: 
			eType = C2M_PrincessMaker.TYPE.RACE; 
			GData.soundManager.PlayBgm("09_jp_battle_take01", "ResDATA/BGM" );
			break;
		case C2M_PrincessMaker.TYPE.ADVENTURE: 
			eType = C2M_PrincessMaker.TYPE.ADVENTURE; 
			GData.soundManager.PlayBgm("11_in_battle_take01", "ResDATA/BGM" );
			break;
		case C2M_PrincessMaker.TYPE.TRAINING:
			eType = C2M_PrincessMaker.TYPE.TRAINING; 
			GData.soundManager.PlayBgm("08_ch_bossbattle_take01", "ResDATA/BGM" );
			break;
		case C2M_PrincessMaker.TYPE.PRAYER: 
			eType = C2M_PrincessMaker.TYPE.PRAYER; 
			GData.soundManager.PlayBgm("02_summon_take01", "ResDATA/BGM" );
			break;
		default: break;
		}
		
		// OpenWnd loads the result fonts and creates the animation, then the window is activated
		// and the starting values are written; SetResult arrives later through the animation's
		// callback.
		if( eType != C2M_PrincessMaker.TYPE.NONE )
		{
			OpenWnd( eType );
			ObjShow( true );
			setValue(iFeeling);
		}
	}

	private void OpenWnd( C2M_PrincessMaker.TYPE eType )
	{
		// The result fonts load now, but their parents stay inactive until SetResult runs.
		setResult(bSuccess);
		switch( eType )
		{
		case C2M_PrincessMaker.TYPE.RACE:		openTrackRaceWnd(); 		break;	//기수련
		case C2M_PrincessMaker.TYPE.ADVENTURE:	openAdventureWnd();			break;	//여행
		case C2M_PrincessMaker.TYPE.STORM:		openAirAlertWnd();			break;	//급습
		case C2M_PrincessMaker.TYPE.TRAINING:	openAvoidanceWnd(); 		break;	//수행
		case C2M_PrincessMaker.TYPE.PRAYER:		openPrayerWnd();			break;	//기도
		case C2M_PrincessMaker.TYPE.MEDITATION:	openMeditationWnd();		break;	//명상
		default:break;
		}
	}

	private void openTrackRaceWnd()
	{
		// Each open method follows the same four steps: create the singleton from
		// ResGUI/LikeAbilityWnd/, parent it under m_AppendBase, zero its local position, then hand
		// it the hero, the success flag and SetResult. Only this Create call passes the extra
		// false argument.
		GeneralWnd<TrackRaceAnimeWnd>.Create( "TrackRaceAnimeWnd", "ResGUI/LikeAbilityWnd/" , false );
		GeneralWnd<TrackRaceAnimeWnd>.m_Self.transform.parent = m_AppendBase.transform;
		GeneralWnd<TrackRaceAnimeWnd>.m_Self.gameObject.transform.localPosition = Vector3.zero;
		GeneralWnd<TrackRaceAnimeWnd>.m_Self.setData( m_DbHeroData , bSuccess , SetResult );
	}
	
	private void openAdventureWnd()
	{
		GeneralWnd<AdventureRaceAnimeWnd>.Create( "AdventureRaceAnimeWnd" , "ResGUI/LikeAbilityWnd/" );
		GeneralWnd<AdventureRaceAnimeWnd>.m_Self.transform.parent = m_AppendBase.transform;
		GeneralWnd<AdventureRaceAnimeWnd>.m_Self.gameObject.transform.localPosition = Vector3.zero;
		GeneralWnd<AdventureRaceAnimeWnd>.m_Self.setData( m_DbHeroData , bSuccess , SetResult );
	}
	
	private void openAirAlertWnd()
	{
		GeneralWnd<AirAlertAnimeWnd>.Create( "AirAlertAnimeWnd" , "ResGUI/LikeAbilityWnd/" );
		GeneralWnd<AirAlertAnimeWnd>.m_Self.transform.parent = m_AppendBase.transform;
		GeneralWnd<AirAlertAnimeWnd>.m_Self.gameObject.transform.localPosition = Vector3.zero;
		GeneralWnd<AirAlertAnimeWnd>.m_Self.setData( m_DbHeroData , bSuccess , SetResult );
	}
	
	private void openAvoidanceWnd()
	{
		GeneralWnd<AvoidanceAnimeWnd>.Create( "AvoidanceAnimeWnd" , "ResGUI/LikeAbilityWnd/" );
		GeneralWnd<AvoidanceAnimeWnd>.m_Self.transform.parent = m_AppendBase.transform;
		GeneralWnd<AvoidanceAnimeWnd>.m_Self.gameObject.transform.localPosition = Vector3.zero;
		GeneralWnd<AvoidanceAnimeWnd>.m_Self.setData( m_DbHeroData , bSuccess , SetResult );
	}
	
	private void openPrayerWnd()
	{
		GeneralWnd<PrayerAnimeWnd>.Create( "PrayerAnimeWnd" , "ResGUI/LikeAbilityWnd/" );
		GeneralWnd<PrayerAnimeWnd>.m_Self.transform.parent = m_AppendBase.transform;
		GeneralWnd<PrayerAnimeWnd>.m_Self.gameObject.transform.localPosition = Vector3.zero;
		GeneralWnd<PrayerAnimeWnd>.m_Self.setData( m_DbHeroData , bSuccess , SetResult );
	}
	
	private void openMeditationWnd()
	{
		GeneralWnd<MeditationAnimeWnd>.Create( "MeditationAnimeWnd" , "ResGUI/LikeAbilityWnd/" );
		GeneralWnd<MeditationAnimeWnd>.m_Self.transform.parent = m_AppendBase.transform;
		GeneralWnd<MeditationAnimeWnd>.m_Self.gameObject.transform.localPosition = Vector3.zero;
		GeneralWnd<MeditationAnimeWnd>.m_Self.setData( m_DbHeroData , bSuccess , SetResult );
	}

	private void setResult(bool Success)
	{
		bSuccess = Success;
		// Sprite names are the prefix plus the index; with three fonts, success loads
		// fontsuccess_0, fontsuccess_1 and fontsuccess_2 from atlas ui14.
		string Res = (bSuccess ? "fontsuccess_" : "fontfail_" );
		for (int I = 0; I < m_ResultFont.Length; I++)
		{
			m_ResultFont[I].LoadAndSetIconExbyAtlas(Res + I, "ui14", true);
		}
	}
	private void setValue(int[] iFeeling)
	{
		// Starting values. For any value that rose, SetResult later overwrites these labels.
		m_AbilityValue[0].text = iFeeling[0].ToString();
		m_AbilityValue[1].text = iFeeling[1].ToString();
		m_AbilityValue[2].text = iFeeling[2].ToString();
		m_AbilityValue[3].text = iFeeling[3].ToString();
		m_AbilityValue[4].text = iFeeling[4].ToString();
	}

	//연출이 끝난 후에 결과를 보여줌.
	private void SetResult()
	{
		// Runs as the animation window's callback, for example at the end of MeditationAnimeWnd's
		// script.
		for (int I = 0; I < m_ResultBase.Length; I++)
		{
			m_ResultBase[I].SetActive(true);
		}
		for (int I = 0; I < m_ResultFontBase.Length; I++)
		{
			m_ResultFontBase[I].SetActive(true);
		}

		// 96/256 = 0.375 and 64/256 = 0.25, so the colour is (0.375, 1, 0.25), a green tint that
		// marks raised values.
		Color color = new Color(96.0f / 256.0f, 1.0f, 64.0f / 256.0f);

		// A positive gain turns on that slot's up marker and replaces the setValue label with the
		// cHerofeeling value in green. A zero or negative gain leaves the earlier label and colour
		// as they were. Gains A through E map to indices 0 through 4.
		if (m_M2CPMData.iNumericalA > 0)
		{
			m_AbilityUp[0].gameObject.SetActive(true);
			m_AbilityValue[0].text = m_M2CPMData.cHerofeeling.iNumericalA.ToString();
			m_AbilityValue[0].color = color;
		}
		if (m_M2CPMData.iNumericalB > 0)
		{
			m_AbilityUp[1].gameObject.SetActive(true);
			m_AbilityValue[1].text = m_M2CPMData.cHerofeeling.iNumericalB.ToString();
			m_AbilityValue[1].color = color;
		}
		if (m_M2CPMData.iNumericalC > 0)
		{
			m_AbilityUp[2].gameObject.SetActive(true);
			m_AbilityValue[2].text = m_M2CPMData.cHerofeeling.iNumericalC.ToString();
			m_AbilityValue[2].color = color;
		}
		if (m_M2CPMData.iNumericalD > 0)
		{
			m_AbilityUp[3].gameObject.SetActive(true);
			m_AbilityValue[3].text = m_M2CPMData.cHerofeeling.iNumericalD.ToString();
			m_AbilityValue[3].color = color;
		}
		if (m_M2CPMData.iNumericalE > 0)
		{
			m_AbilityUp[4].gameObject.SetActive(true);
			m_AbilityValue[4].text = m_M2CPMData.cHerofeeling.iNumericalE.ToString();
			m_AbilityValue[4].color = color;
		}
		
		// The click handler is attached only here, so m_BoxCollider does nothing until the
		// animation has called back.
		UIEventListener.Get(m_BoxCollider.gameObject).onClick = BackKeys.self.PlayBack;
	}
}
