/*
 * Drives a card-draw screen whose draw kinds are shown as stones arranged on an ellipse, one
 * selected stone in front. ObjShow(true) activates the object and calls Init, which builds
 * m_ShowDrawCard (display slot to stone index) and places the stones. Start reads that map to wire
 * each shown stone's buttons. A horizontal swipe rotates the selection in SelectDrawCardType. A
 * draw button goes through OnDraw, which builds a confirmation text and may call SendDraw to post
 * C2M_DrawCard. M2C_DrawCard plays the result animation, and its close callback calls
 * ObjShow(true) again. OnEnable requests the draw log, and UpdateDrawCardLog stores the reply and
 * rebuilds the log grid for the selected kind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

// 抽卡的界面的主框
public class DrawCardWnd : MonoBehaviour
{
	public GameObject m_DrawCardArea;
	public DrawCardAnim m_DrawCardAnim;
	public UIPanel m_DrawCardPanel;
	public GameObject m_DrawCardAllContents;
	public GameObject m_MeltingPotBtn;
	public GameObject m_AnnounceBtn;
	public GameObject m_CounterObj;
	public GameObject m_CounterObj2;

	public GameObject[] m_DrawCardObjs;
	public UICheckbox[] m_DrawCardObjLights;
	public GameObject[] m_DrawCardStones;
	public UISprite[] m_MagicCircle;

	public UIButton[] m_DrawBtn;
	public UIButton[] m_DrawX10Btn;
	public UIButton[] m_DrawListBtn;

	public UISprite[] m_DrawCardStone;
	public UISprite m_PointDrawCardList;
	public UISprite m_DrawCardTitle;
	public UISprite m_PickUp;

	public UILabel m_MoneyDrawPrice;
	public UILabel m_MoneyDraw10Price;
	public UILabel m_LinkDrawPrice;			// 钻石抽卡消耗显示
	public UILabel m_LinkDraw10Price;		// 钻石抽卡10连发消耗显示
	public UILabel m_PointDrawPrice;		// 紫色抽卡消耗显示
	public UILabel m_PointDraw10Price;		// 紫色抽卡10连发消耗显示
	public UILabel m_Point2DrawPrice;       // 金色抽卡消耗显示	
	public UILabel m_Point2Draw10Price;		// 金色抽卡10连发消耗显示
	public UILabel m_GetFreeTimeCounter;
	public UILabel m_DrawCardTimes;
	public DrawHeroMenuWnd m_DrawHeroMenuWnd;

	public GameObject m_DrawCardPointx1Sprite;          // 紫色盖章单次推荐图片
	public GameObject m_DrawCardPointx10Sprite;         // 紫色盖章十次推荐图片
	public GameObject m_DrawCardPoint2x1Sprite;         // 金色盖章单次推荐图片
	public GameObject m_DrawCardPoint2x10Sprite;        // 金色盖章十次推荐图片

	public GameObject m_PointDrawPriceTitle;			//紫色单次抽卡 
	public GameObject m_PointDraw10PriceTitle;			//紫色10连抽
	public GameObject m_Point2DrawPriceTitle;			//金色单次抽卡
	public GameObject m_Point2Draw10PriceTitle;			//金色10连抽

	public UISprite m_TenPintDrawCard;					//日本10连
	public UISprite m_TenPint2DrawCard;                 //日本10连2

	public UITexture m_Point2DrawBackground;            //金色抽卡背景Picture

	public GameObject m_DrawBackground;					//抽卡背景

	public TweenScale m_DrawCardLogWnd;
	public UIGrid m_DrawCardLogGrid;

	/// <summary>
	/// Maps display slot (0 to Count-1, in rotation order) to stone index into m_DrawCardObjs,
	/// m_DrawBtn and the other per-stone arrays. Init rebuilds it on every show, and Start reads
	/// it, so Init must have run first.
	/// </summary>
	private Dictionary<int, int> m_ShowDrawCard;

	/// <summary>
	/// Free-draw time in server ticks for the CH and TI builds; Update counts down to it, and
	/// UpdateVipGetFreeTime refreshes it.
	/// </summary>
	private long lGetFreeTime;
	private int nDrawCardTimes;

	// 计算出所有圆上的点
	private Vector3[] m_StonePos;
	/// <summary>
	/// Position and scale for each place on the ellipse, filled by SetAngleEdge; place 0 is the
	/// front, lowest and largest one, where the selected stone sits.
	/// </summary>
	private Vector3[] m_StoneScale;

	/// <summary>
	/// Horizontal and vertical radii; the negative y puts place 0 below the centre, so places
	/// farther round the ellipse rise toward the back.
	/// </summary>
	Vector2 m_CircleEdge = new Vector2( 420, -75 );
	Vector3 m_CircleCenter = new Vector3( 0, 75, 0 );
	Vector3 m_CircleScaleCenter = new Vector3( 0.7f, 0.7f, 1.0f );
	Vector3 m_CircleScaleChange = new Vector3( 0.3f, 0.3f, 0.0f );
	/// <summary>
	/// Selected display slot, -1 until the first Init. Init keeps any earlier value, so the
	/// selection survives reopening the window.
	/// </summary>
	private int m_nSelect = -1;
	/// <summary>
	/// Draw kind chosen in OnDraw and kept for SendDraw, which may run later from a dialog
	/// callback.
	/// </summary>
	TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume m_cType;
	private bool m_bShow = false;
	private GameObject m_PressedObj;
	private Vector3 m_PressedObjPos;
	/// <summary>
	/// Indexed by place on the ellipse: the front place gets the first name, and the other three
	/// share the second. The array has four entries, so Init handles at most four slots.
	/// </summary>
	private string[] m_pMagicCircleName = { "magic_circle_p", "magic_circl", "magic_circl", "magic_circl" };

	TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetDrawCardLog m_DrawCardLog;
	private List<GameObject> m_DrawCardLogObjs = new List<GameObject>();

	/// <summary>
	/// Runs once, after the Init that ObjShow triggers, so the button handlers are added a single
	/// time while Init reruns on every show.
	/// </summary>
	void Start()
	{
		// Hide every stone first; only stones that appear as values in m_ShowDrawCard are switched
		// back on below.
		for (int i = 0; i < m_DrawCardObjs.Length; i++)
		{
			m_DrawCardObjs[i].SetActive( false );
		}

		for (int i = 0; i < m_ShowDrawCard.Count; i++)
		{
			int nIndex = 0;
			// The key is the slot and the value is the stone index, so buttons are wired by stone
			// and keep their draw kind whatever the rotation order.
			if (m_ShowDrawCard.TryGetValue(i, out nIndex))
			{
				m_DrawCardObjs[nIndex].SetActive( true );

				UIEventListener.Get( m_DrawBtn[nIndex].gameObject ).onClick += ClickDraw;
				UIEventListener.Get( m_DrawX10Btn[nIndex].gameObject ).onClick += ClickDrawX10;
				UIEventListener.Get( m_DrawListBtn[nIndex].gameObject ).onClick += ShowHeroMenu;
			}
		}

		UIEventListener.Get( m_DrawCardAllContents ).onDrag += DragContent;
		UIEventListener.Get( m_DrawCardAllContents ).onPress += PressContent;
		UIEventListener.Get( m_MeltingPotBtn.gameObject ).onClick += OpenMeltingPotWnd;
		UIEventListener.Get( m_AnnounceBtn.gameObject ).onClick += GotoAnnounceWnd;
		// CH, TI and the other builds differ in which free-draw counter, price labels and
		// recommendation sprites show; the CH and TI branches also take the free-draw time.
		if ( GData.CheckCountry_CH() )
		{
			lGetFreeTime = GData.PlayerParams.m_CHVIPBounsData.lFreeGetTime;
			m_CounterObj.SetActive( true );
			m_CounterObj2.SetActive( false );
			m_PointDrawPrice.gameObject.SetActive( false );
			m_PointDraw10Price.gameObject.SetActive( false );
			m_PointDrawPriceTitle.SetActive(false);
			m_PointDraw10PriceTitle.SetActive(false);
			m_Point2DrawPriceTitle.SetActive(false);
			m_Point2Draw10PriceTitle.SetActive(false);
			m_DrawCardPointx1Sprite.SetActive(true);
			m_DrawCardPointx10Sprite.SetActive(true);
			m_DrawCardPoint2x1Sprite.SetActive(true);
			m_DrawCardPoint2x10Sprite.SetActive(true);
			m_Point2DrawPrice.gameObject.SetActive( false );
			m_Point2Draw10Price.gameObject.SetActive( false );
		}
		else if ( GData.CheckCountry_TI() )
		{
			lGetFreeTime = GData.PlayerParams.m_CHVIPBounsData.lFreeGetTime;
			m_CounterObj.SetActive( true );
			m_CounterObj2.SetActive( false );
			m_DrawCardPointx1Sprite.SetActive(false);
			m_DrawCardPointx10Sprite.SetActive(false);
			m_DrawCardPoint2x1Sprite.SetActive(false);
			m_DrawCardPoint2x10Sprite.SetActive(false);
			m_Point2DrawPrice.gameObject.SetActive( false );
			m_Point2Draw10Price.gameObject.SetActive( false );
		}
		else
		{
			m_CounterObj.SetActive( false );
			m_CounterObj2.SetActive( false );
			m_DrawCardPointx1Sprite.SetActive(false);
			m_DrawCardPointx10Sprite.SetActive(false);
			m_DrawCardPoint2x1Sprite.SetActive(false);
			m_DrawCardPoint2x10Sprite.SetActive(false);
		}
		// JP shows the announce button and hides every light; the other builds light only the
		// first Count entries, one per shown slot.
		if ( GData.CheckCountry_JP() )
		{
			m_AnnounceBtn.SetActive( true );
			foreach ( UICheckbox allcheckbox in m_DrawCardObjLights )
			{
				allcheckbox.gameObject.SetActive(false);
			}
		}
		else
		{
			m_AnnounceBtn.SetActive( false );
			for (int i = 0; i < m_DrawCardObjLights.Length; i++)
			{
				if ( i < m_ShowDrawCard.Count)
				{
					m_DrawCardObjLights[i].gameObject.SetActive(true);
				}
				else
				{
					m_DrawCardObjLights[i].gameObject.SetActive(false);
				}
			}	
		}
	}

	void Update()
	{
		// Once the server time passes the free-draw time, the counter shows zero and the single
		// point price label is replaced with string 1279, overriding what UpdateDrawCost wrote.
		if ( GData.CheckCountry_CH() || GData.CheckCountry_TI() )
		{
			if ( GData.PlayerParams.GetServerTimeTicks() > lGetFreeTime )
			{
				m_GetFreeTimeCounter.text = "00:00:00";
				m_PointDrawPrice.text = TELRELIN.GameData._STRINGDATA_.GetString( 1279 );
			}
			else
			{
				// The remaining span is wrapped in a DateTime built from ticks so it can be
				// formatted as HH:mm:ss.
				m_GetFreeTimeCounter.text = new System.DateTime( lGetFreeTime - GData.PlayerParams.GetServerTimeTicks() ).ToString( "HH:mm:ss" );
			}
		}
	}

	void OnEnable()
	{
		// The log panel stays hidden until a draw-log reply arrives and ShowDrawCardLog finds
		// entries for the selected kind.
		m_DrawCardLogWnd.gameObject.SetActive( false );
		NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetDrawCardLog());
	}

	/// <summary>
	/// Rebuilds the slot map, ellipse layout, localized sprites, prices and colliders on every
	/// show. The map always starts with slot 0 to stone 0, so Count is at least 1. Example for the
	/// buy-point branch: the map is {0:0, 1:2, 2:1, 3:3}, and slot 3 is selected by default.
	/// </summary>
	private void Init()
	{
		int k = 0;
		m_ShowDrawCard = new Dictionary<int, int>();
		m_ShowDrawCard.Add(k,0);
		k++;
		m_Point2DrawBackground.gameObject.SetActive(false);
		// While the TEACH_DRAW_CARD flag is unset, three stones in natural order are shown, and
		// slot 1 is the default selection.
		if ( !GData.PlayerParams.CheckNewHandFlag( PlayerDBData.NEW_HAND_FLAG.TEACH_DRAW_CARD ) )
		{
			m_ShowDrawCard.Add(k,1);
			k++;
			m_ShowDrawCard.Add(k, 2);
			k++;
			if (m_nSelect == -1){
				m_nSelect = 1;
			}
		}
		else if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.BUY_POINT_SYSTEM)) 
		{
            m_Point2DrawBackground.gameObject.SetActive(true);
			m_ShowDrawCard.Add(k,2);
			k++;
			m_ShowDrawCard.Add(k,1);
			k++;
			m_ShowDrawCard.Add(k,3);
			k++;
			if (m_nSelect == -1){
				m_nSelect = 3;
			}
			// Reuses k as an out value. Since slot 3 was just added, this always succeeds, and the
			// background image loads only when slot 3 is selected.
			if (m_ShowDrawCard.TryGetValue(3,out k))
			{
				if (m_nSelect == 3)
				{
					StartCoroutine( "LoadBackground" );
				}
			}
			// The shared background is hidden while the slot-3 kind, which has its own downloaded
			// background, is in front.
			m_DrawBackground.gameObject.SetActive(m_nSelect != 3);
		}
		else
		{
			m_ShowDrawCard.Add(k,1);
			k++;
			m_ShowDrawCard.Add(k,2);
			k++;
			if (m_nSelect == -1){
				m_nSelect = 1;
			}
		}
		// Must follow the map build, because the ellipse places are divided by
		// m_ShowDrawCard.Count.
		SetAngleEdge();
		if ( GData.CheckCountry_CH() )
		{
			m_DrawCardStone[0].LoadAndSetIconExbyAtlas( "linkdrawcard_ch", "uiWordForCH", true );
			m_DrawCardStone[1].LoadAndSetIconExbyAtlas( "pointdrawcard_ch", "uiWordForCH", true );
			m_DrawCardStone[2].LoadAndSetIconExbyAtlas( "moneydrawcard_ch", "uiWordForCH", true );
			m_DrawCardStone[3].LoadAndSetIconExbyAtlas( "point2_draw_card", "ui02", true );
			m_PointDrawCardList.LoadAndSetIconExbyAtlas("pointcardlist_ch", "uiWordForCH", true);
			m_DrawCardTitle.LoadAndSetIconExbyAtlas( "Sommon_ch", "uiWordForCH", true );
			m_TenPintDrawCard.gameObject.SetActive(false);
			m_TenPint2DrawCard.gameObject.SetActive(false);
			nDrawCardTimes = GData.PlayerParams.m_CHVIPBounsData.nPointDrawTimes;
			int nDrawCardNeedFiveTimes = GData.PlayerParams.GetDrawCardNeedTimes( nDrawCardTimes );
			// Under four point draws, the next threshold and its rank string come from
			// GetDrawCardNeedTimes and GetDrawCardRank.
			if ( nDrawCardTimes < 4 )
			{
				m_DrawCardTimes.text = System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 1280 ), ( nDrawCardNeedFiveTimes - nDrawCardTimes ), TELRELIN.GameData._STRINGDATA_.GetString( (uint)GData.PlayerParams.GetDrawCardRank( nDrawCardNeedFiveTimes ) ) );
			}
			else
			{
				// After four draws, this counts the draws left in each block of ten. Example: 7
				// draws gives (7-4)%10=3, so 10-3=7 remain; 14 draws gives 10%10=0, so 10 is
				// shown.
				nDrawCardNeedFiveTimes = ( ( nDrawCardTimes - 4 ) % 10 == 0 ) ? 10 : ( 10 - ( nDrawCardTimes - 4 ) % 10 );
				m_DrawCardTimes.text = System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 1281 ), nDrawCardNeedFiveTimes, TELRELIN.GameData._STRINGDATA_.GetString( 141 ) );
			}
		}
		else if ( GData.CheckCountry_TI() )
		{
			m_DrawCardStone[0].LoadAndSetIconExbyAtlas( "linkdrawcard_ti", "uiWordForTI", true );
			m_DrawCardStone[1].LoadAndSetIconExbyAtlas( "pointdrawcard_ti", "uiWordForTI", true );
			m_DrawCardStone[2].LoadAndSetIconExbyAtlas( "moneydrawcard_ti", "uiWordForTI", true );
			m_DrawCardStone[3].LoadAndSetIconExbyAtlas( "point2_draw_card", "ui02", true );
			m_PointDrawCardList.LoadAndSetIconExbyAtlas( "point_draw_list", "ui02", true );
			m_DrawCardTitle.LoadAndSetIconExbyAtlas( "Sommon_TI", "uiWordForTI", true );
			m_TenPintDrawCard.gameObject.SetActive(false);
			m_TenPint2DrawCard.gameObject.SetActive(false);
			nDrawCardTimes = GData.PlayerParams.m_CHVIPBounsData.nPointDrawTimes;
			int nDrawCardNeedFiveTimes = GData.PlayerParams.GetDrawCardNeedTimes( nDrawCardTimes );
			if ( nDrawCardTimes < 4 )
			{
				m_DrawCardTimes.text = System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 1280 ), ( nDrawCardNeedFiveTimes - nDrawCardTimes ), TELRELIN.GameData._STRINGDATA_.GetString( (uint)GData.PlayerParams.GetDrawCardRank( nDrawCardNeedFiveTimes ) ) );
			}
			else
			{
				nDrawCardNeedFiveTimes = ( ( nDrawCardTimes - 4 ) % 10 == 0 ) ? 10 : ( 10 - ( nDrawCardTimes - 4 ) % 10 );
				// TI also picks between strings 142 and 140 by position in a 50-draw cycle.
				// Example: 44 draws gives (44-4)%50=40, so 142; 30 draws gives 26, so 140.
				m_DrawCardTimes.text = System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 1281 ), nDrawCardNeedFiveTimes,
                    ( ( ( nDrawCardTimes - 4 ) % 50 >= 40 ) ? TELRELIN.GameData._STRINGDATA_.GetString( 142 ) : TELRELIN.GameData._STRINGDATA_.GetString( 140 ) ) );
			}
		}
		else if ( GData.CheckCountry_JP() )
		{
			m_DrawCardStone[0].LoadAndSetIconExbyAtlas( "linkdrawcard_JP", "uiWordForJP", true );
			m_DrawCardStone[1].LoadAndSetIconExbyAtlas( "pointdrawcard_JP", "uiWordForJP", true );
			m_DrawCardStone[2].LoadAndSetIconExbyAtlas( "moneydrawcard_JP", "uiWordForJP", true );
			m_DrawCardStone[3].LoadAndSetIconExbyAtlas( "point2_draw_card", "ui02", true );
			m_PointDrawCardList.LoadAndSetIconExbyAtlas( "point_draw_list", "ui02", true );
			m_DrawCardTitle.LoadAndSetIconExbyAtlas( "Sommon_JP", "uiWordForJP", true );
			m_TenPintDrawCard.LoadAndSetIconExbyAtlas("DrawCard_Word_JP", "uiWordForJP", true);
			m_TenPint2DrawCard.LoadAndSetIconExbyAtlas("DrawCard_Word_JP", "uiWordForJP", true);
			m_DrawCardTimes.gameObject.SetActive(false);
		}
		else
		{
			m_DrawCardStone[0].LoadAndSetIconExbyAtlas( "link_draw_card", "ui02", true );
			m_DrawCardStone[1].LoadAndSetIconExbyAtlas( "point_draw_card", "ui02", true );
			m_DrawCardStone[2].LoadAndSetIconExbyAtlas( "money_draw_card", "ui02", true);
			m_DrawCardStone[3].LoadAndSetIconExbyAtlas( "point2_draw_card", "ui02", true );
			m_PointDrawCardList.LoadAndSetIconExbyAtlas( "point_draw_list", "ui02", true );
			m_DrawCardTitle.LoadAndSetIconExbyAtlas( "drawcardwnd_title", "ui02", true );
			m_TenPintDrawCard.LoadAndSetIconExbyAtlas("DrawCard_Word", "ui03", true);
			m_TenPint2DrawCard.LoadAndSetIconExbyAtlas("DrawCard_Word", "ui03", true);
			m_DrawCardTimes.gameObject.SetActive( false );
		}
		m_DrawCardAllContents.transform.localPosition = Vector3.zero;
		int i = 0;
		// Starting from the selected slot puts it at place 0. Example: Count 3 and selection 1
		// give slot 1 at place 0, slot 2 at place 1 and slot 0 at place 2.
		int nCur = m_nSelect;
		m_DrawCardPanel.GetComponent<UIPanel>().clipRange = new Vector4( 0, -50, 720, 640 );
		for ( ; i < m_ShowDrawCard.Count; i++ )
		{
			// Wraps nCur back into 0 to Count-1 when it runs past the last slot.
			nCur = ( nCur + m_ShowDrawCard.Count ) % m_ShowDrawCard.Count;
			{
				if (m_ShowDrawCard.TryGetValue(nCur,out k))
				{
					m_DrawCardObjs[k].transform.localPosition = m_StonePos[i];
					m_DrawCardObjs[k].transform.localScale = m_StoneScale[i];
					m_MagicCircle[k].spriteName = m_pMagicCircleName[i];
					m_MagicCircle[k].MakePixelPerfect();
				}
			}
			nCur++;
		}
		m_DrawCardObjLights[m_nSelect].isChecked = true;
		if (m_ShowDrawCard.TryGetValue(m_nSelect,out k))
		{
			PlayStoneAnim( k, true );
		}
		UpdateDrawCost();
		// 所有按扭碰撞都关闭
		BoxCollider[] pBoxCollider = m_DrawCardPanel.GetComponentsInChildren<BoxCollider>();
		foreach ( BoxCollider pb in pBoxCollider )
		{
			pb.enabled = false;
		}
		m_DrawCardAllContents.collider.enabled = true;
		//只留下选中的按钮
		if (m_ShowDrawCard.TryGetValue(m_nSelect,out k))
		{
			m_DrawBtn[k].collider.enabled = true;
			m_DrawX10Btn[k].collider.enabled = true;
			m_DrawListBtn[k].collider.enabled = true;
		}
	}

	/// <summary>
	/// Adapter from the UIEventListener drag signature to OnDrag.
	/// </summary>
	private void DragContent( GameObject go, Vector2 delta )
	{
		OnDrag( delta );
	}

	void OnDrag( Vector2 delta )
	{
		// Only the x component is applied, so dragging slides the whole ring sideways.
		m_DrawCardAllContents.transform.localPosition += new Vector3( delta.x, 0, 0 );
		// Restarting BackToPoint on each drag step means the spring-back only finishes after the
		// drag stops. The string form is needed to stop a coroutine started by name.
		StopCoroutine( "BackToPoint" );
		StartCoroutine( "BackToPoint" );
	}

	/// <summary>
	/// Creates the hero list window only once; later calls keep the existing one.
	/// </summary>
	public void CreateDrawHeroMenuWnd( byte type )
	{
		if ( m_DrawHeroMenuWnd == null )
		{
			m_DrawHeroMenuWnd = DrawHeroMenuWnd.CreateNew( this.transform, new Vector3( 0.0f, 0.0f, -1000.0f ), type );
		}
	}

	/// <summary>
	/// Press records the starting position, and release decides between rotating and snapping back.
	/// </summary>
	void PressContent( GameObject go, bool state )
	{
		if ( state )
		{
			m_PressedObj = go;
			m_PressedObjPos = go.transform.localPosition;
		}
		else
		{
			StopCoroutine( "BackToPoint" );
			Vector3 v = go.transform.localPosition - m_PressedObjPos;
			if ( Mathf.Abs( v.x ) >= 100.0f )
			{
				// A release at least 100 units away rotates by one slot: a drag right selects the
				// previous slot, and a drag left selects the next. Adding Count before the modulo
				// keeps the result positive. Example: Count 3, selection 0, drag right gives
				// (-1+3)%3=2.
				int nTarget = ( ( ( v.x > 0 ) ? ( m_nSelect - 1 ) : ( m_nSelect + 1 ) ) + m_ShowDrawCard.Count ) % m_ShowDrawCard.Count;
				StartCoroutine( SelectDrawCardType( nTarget ) );
			}
			else
			{
				StartCoroutine( "BackToPoint" );
			}
		}
	}
	/// <summary>
	/// Rotates the ring to nTargetType over 0.5 s. Colliders are off during the move, so no second
	/// swipe or click starts midway; at the end, only the new front stone's buttons and the drag
	/// area are re-enabled.
	/// </summary>
	IEnumerator SelectDrawCardType( int nTargetType )
	{
		GData.soundManager.PlaySound( "click_change", "ResDATA/SOUND", true );
		// 所有按扭碰撞都关闭
		BoxCollider[] allBC = m_DrawCardPanel.GetComponentsInChildren<BoxCollider>();

		foreach ( BoxCollider bc in allBC )
		{
			bc.enabled = false;
		}

		// 用魔法阵来屏蔽显示出錯的石头...
		for ( int j = 0; j < m_MagicCircle.Length; j++ )
		{
			m_MagicCircle[j].spriteName = "magic_circle";
			m_MagicCircle[j].MakePixelPerfect();
			m_DrawCardStones[j].transform.localPosition = new Vector3( 0, -50, 0 );
		}

		PlayStoneAnim( m_nSelect, true );
		Vector3 nowPos = m_PressedObj.transform.localPosition;
		float time = Time.time;
		int nIndex;
		while ( Time.time - time < 0.5f )
		{
			float t = ( Time.time - time ) / 0.5f;
			// Raising t to the 0.3 power makes the motion fast at the start and slow at the end.
			// Example: at a quarter of the time, t is about 0.66.
			t = Mathf.Pow( t, 0.3f );
			for ( int i = 0, cur = nTargetType; i < m_ShowDrawCard.Count; i++ )
			{
				cur = ( cur + m_ShowDrawCard.Count ) % m_ShowDrawCard.Count;
				if (m_ShowDrawCard.TryGetValue(cur,out nIndex))
				{
					// nLerpIndex is the place this stone occupies before the turn. The stone at
					// slot target+i sat at place (target+i-select) mod Count. Example: Count 3,
					// select 0, target 1, i=0 moves slot 1's stone from place 1 to place 0.
					int nLerpIndex = ( i - m_nSelect + nTargetType + m_ShowDrawCard.Count ) % m_ShowDrawCard.Count;
					m_DrawCardObjs[nIndex].transform.localPosition = Vector3.Lerp( m_StonePos[nLerpIndex], m_StonePos[i], t );
					m_DrawCardObjs[nIndex].transform.localScale = Vector3.Lerp( m_StoneScale[nLerpIndex], m_StoneScale[i], t );
				}
				cur++;
			}
			// The dragged content is eased back to where the press began while the stones move.
			m_PressedObj.transform.localPosition = Vector3.Lerp( nowPos, m_PressedObjPos, t );
			yield return null;
		}
		// Snaps every stone exactly to its new place and resets lights and circle sprites, because
		// the eased loop stops before t reaches 1.
		for ( int i = 0, cur = nTargetType; i < m_ShowDrawCard.Count; i++ )
		{
			cur = ( cur + m_ShowDrawCard.Count ) % m_ShowDrawCard.Count;
			if (m_ShowDrawCard.TryGetValue(cur, out nIndex))
			{
				m_DrawCardObjs[nIndex].transform.localPosition = m_StonePos[i];
				m_DrawCardObjLights[nIndex].isChecked = false;
				m_DrawCardObjs[nIndex].transform.localScale = m_StoneScale[i];
				m_MagicCircle[nIndex].spriteName = m_pMagicCircleName[i];
				m_MagicCircle[nIndex].MakePixelPerfect();
			}
			cur++;
		}
		// The new selection is committed only after the stones are placed, so the loops above can
		// still read the old one.
		m_nSelect = nTargetType;
		m_DrawCardObjLights[m_nSelect].isChecked = true;
		if (m_ShowDrawCard.TryGetValue(m_nSelect,out nIndex))
		{
			m_DrawBackground.gameObject.SetActive(m_nSelect != 3);
			m_DrawBtn[nIndex].collider.enabled = true;
			m_DrawX10Btn[nIndex].collider.enabled = true;
			m_DrawListBtn[nIndex].collider.enabled = true;
			PlayStoneAnim( nIndex, true );
		}
		m_DrawCardAllContents.collider.enabled = true;

		// Refreshes the log grid for the newly selected kind.
		ShowDrawCardLog();
	}

	private void PlayStoneAnim( int nSelectStone, bool bForward )
	{
		// The tween is added lazily on first use: the stone rises from y -50 to 0 in 0.2 s. Reset
		// followed by Play replays it from the start each time.
		TweenPosition tp = m_DrawCardStones[nSelectStone].GetComponent<TweenPosition>();
		if ( tp == null )
		{
			tp = m_DrawCardStones[nSelectStone].AddComponent<TweenPosition>();
			tp.from = new Vector3( 0, -50, 0 );
			tp.to = new Vector3( 0, 0, 0 );
			tp.duration = 0.2f;
		}
		tp.Reset();
		tp.Play( bForward );
	}

	/// <summary>
	/// Slides the content back from its current x to 0 linearly over 0.5 s, then sets it exactly to
	/// zero, because the last loop step stops short of t = 1.
	/// </summary>
	IEnumerator BackToPoint()
	{
		Vector3 vStartPoint = m_DrawCardAllContents.transform.localPosition;
		Vector3 vMovement = new Vector3( -vStartPoint.x, 0, 0 );
		float fStartTime = Time.time;
		float fPlayTime = 0.5f;
		while ( fStartTime + fPlayTime > Time.time )
		{
			float t = ( Time.time - fStartTime ) / fPlayTime;
			m_DrawCardAllContents.transform.localPosition = vStartPoint + vMovement * t;
			yield return new WaitForEndOfFrame();
		}
		m_DrawCardAllContents.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Maps the front stone's index, not the slot number, to the single draw kind: 0 link, 1 point,
	/// 2 money, 3 point2. CanClickBtn(1) returning false ends the call.
	/// </summary>
	private void ClickDraw(GameObject go)
	{
		if (!GData.PlayerParams.CanClickBtn(1))
		{
			return;
		}
		int nIndex;
		if (m_ShowDrawCard.TryGetValue(m_nSelect, out nIndex))
		{
			switch (nIndex)
			{
			case 0:
				OnDraw(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_LINK);
				break;
			case 1:
				OnDraw(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT);
				break;
			case 2:
				OnDraw(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_MONEY);
				break;
			case 3:
				OnDraw(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT2);
				break;
			}
		}
	}

	/// <summary>
	/// Same stone-to-kind mapping as ClickDraw, but for the ten-draw kinds.
	/// </summary>
	private void ClickDrawX10(GameObject go)
	{
		if (!GData.PlayerParams.CanClickBtn(1))
		{
			return;
		}
		int nIndex;
		if (m_ShowDrawCard.TryGetValue(m_nSelect, out nIndex))
		{
			switch (nIndex)
			{
			case 0:
				OnDraw(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_LINKx10);
				break;
			case 1:
				OnDraw(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINTx10);
				break;
			case 2:
				OnDraw(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_MONEYx10);
				break;
			case 3:
				OnDraw(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT2x10);
				break;
			}
		}
	}

	/// <summary>
	/// The list request is sent only once the FIRST_DRAW_CARD flag is set. Its type codes (link 3,
	/// point 1, money 2, point2 4) differ from the stone indexes.
	/// </summary>
	void ShowHeroMenu( GameObject Obj )
	{
		if ( !GData.PlayerParams.CanClickBtn( 1 ) )
		{
			return;
		}
		if ( GData.PlayerParams.CheckNewHandFlag( TELRELIN.Network.Protocols.GameClient.GameServer.PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD ) )
		{
			TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetDrawCardList protocol = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetDrawCardList();
			int nIndex;
			if (m_ShowDrawCard.TryGetValue(m_nSelect, out nIndex))
			{
				switch (nIndex)
				{
				case 0://Link
					protocol.cDrawCardType = 3;
					break;
				case 1:
					protocol.cDrawCardType = 1;
					break;
				case 2:
					protocol.cDrawCardType = 2;
					break;
				case 3:
					protocol.cDrawCardType = 4;
					break;
				}
				NetworkTask.PostPacket(protocol);
			}
		}
	}
    
	/// <summary>
	/// Builds the confirmation for a draw kind and decides whether SendDraw runs now, after a Yes,
	/// or not at all. nCost is how many of the kind's item the player holds, 0 when none is found.
	/// The point2 kinds reuse the point kinds' items and talk string.
	/// </summary>
	void OnDraw(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume cType)
	{
		GData.soundManager.PlaySound( "unit_recruited", "ResDATA/SOUND", true );
		m_cType = cType;
		TELRELIN.Network.Protocols.GameClient.GameServer.DB_ITEM_DATA itemPoint = null;
		string strMessage = string.Empty, strItemName = string.Empty;
		uint nCost = 0, nTalk = 0;

		switch ( cType )
		{
		case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT:
			// The price text comes from the labels that UpdateDrawCost and Update filled, so these
			// must be current before a click.
			strMessage = m_PointDrawPrice.text;
			nTalk = 102;
			strItemName = TELRELIN.GameData._ITEMDATA_.GetData( 1001 ).pName;
			itemPoint = GData.PlayerParams.FindItem( 1001 );
			nCost = (uint)( ( itemPoint == null ) ? 0 : itemPoint.uNum );
			break;
		case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINTx10:
			strMessage = m_PointDraw10Price.text;
			nTalk = 102;
			strItemName = TELRELIN.GameData._ITEMDATA_.GetData( 1002 ).pName;
			itemPoint = GData.PlayerParams.FindItem( 1002 );
			nCost = (uint)( ( itemPoint == null ) ? 0 : itemPoint.uNum );
			break;
		case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_MONEY:
			strMessage = m_MoneyDrawPrice.text;
			nTalk = 101;
			strItemName = TELRELIN.GameData._ITEMDATA_.GetData( 1004 ).pName;
			itemPoint = GData.PlayerParams.FindItem( 1004 );
			nCost = (uint)( ( itemPoint == null ) ? 0 : itemPoint.uNum );
			break;
		case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_MONEYx10:
			strMessage = m_MoneyDraw10Price.text;
			nTalk = 101;
			strItemName = TELRELIN.GameData._ITEMDATA_.GetData( 1007 ).pName;
			itemPoint = GData.PlayerParams.FindItem( 1007 );
			nCost = (uint)( ( itemPoint == null ) ? 0 : itemPoint.uNum );
			break;
		case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_LINK:
			strMessage = m_LinkDrawPrice.text;
			nTalk = 103;
			strItemName = TELRELIN.GameData._ITEMDATA_.GetData( 1005 ).pName;
			itemPoint = GData.PlayerParams.FindItem( 1005 );
			nCost = (uint)( ( itemPoint == null ) ? 0 : itemPoint.uNum );
			break;
		case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_LINKx10:
			strMessage = m_LinkDraw10Price.text;
			nTalk = 103;
			strItemName = TELRELIN.GameData._ITEMDATA_.GetData( 1008 ).pName;
			itemPoint = GData.PlayerParams.FindItem( 1008 );
			nCost = (uint)( ( itemPoint == null ) ? 0 : itemPoint.uNum );
			break;
		case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT2:
			strMessage = m_Point2DrawPrice.text;
			nTalk = 102;
			strItemName = TELRELIN.GameData._ITEMDATA_.GetData( 1001 ).pName;
			itemPoint = GData.PlayerParams.FindItem( 1001 );
			nCost = (uint)( ( itemPoint == null ) ? 0 : itemPoint.uNum );
			break;
		case TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT2x10:
			strMessage = m_Point2Draw10Price.text;
			nTalk = 102;
			strItemName = TELRELIN.GameData._ITEMDATA_.GetData( 1002 ).pName;
			itemPoint = GData.PlayerParams.FindItem( 1002 );
			nCost = (uint)( ( itemPoint == null ) ? 0 : itemPoint.uNum );
			break;
		default:
			{
				return;
			}
		}

		bool bYes = true;
		string strInfo = string.Empty;
		string strNormal = string.Empty;

		// In CH, a point draw with none of the item sets bYes to false; the no-item case is then
		// handled below without a Yes/No dialog.
		if ( GData.CheckCountry_CH() && ( cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT || cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINTx10 ) )
		{
			if ( nCost > 0 )
			{
				strInfo = System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 2021 ), nCost.ToString(), strItemName );
			}
			else
			{
				strInfo = System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 2020 ), strItemName );
				bYes = false;
			}
		}
		else
		{
			// JP swaps the first two format arguments of string 2001 relative to the other builds.
			if ( GData.CheckCountry_JP() )
			{
				strNormal = System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 2001 ), TELRELIN.GameData._STRINGDATA_.GetString( nTalk ), strMessage, TELRELIN.GameData._STRINGDATA_.GetString( 2002 ) );
			}
			else
			{
				strNormal = System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 2001 ), strMessage, TELRELIN.GameData._STRINGDATA_.GetString( nTalk ), TELRELIN.GameData._STRINGDATA_.GetString( 2002 ) );
			}
			// When the player holds the item, the item-use message (2003, 5499, 4930 joined by
			// newlines) replaces the normal price prompt.
			strInfo = ( nCost > 0 ) ? System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 2003 ), TELRELIN.GameData._STRINGDATA_.GetString( 2002 ), strItemName, string.Empty ) + "\n" + System.String.Format( TELRELIN.GameData._STRINGDATA_.GetString( 5499 ), strItemName, nCost.ToString() ) + "\n" + TELRELIN.GameData._STRINGDATA_.GetString( 4930 ) : strNormal;
		}

		// Before FIRST_DRAW_CARD is set, only a single point draw goes through, and it is sent
		// without a confirmation dialog.
		if ( GData.PlayerParams.CheckNewHandFlag( PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD ) )
		{
			if ( bYes )
			{
				AlertYesNo.Create( this.transform, new Vector3( 0.0f, 0.0f, -1300.0f ), strInfo, SendDraw );
			}
			else
			{
				// A CH single point draw without the item is still sent directly once the
				// free-draw time has passed; otherwise only an alert is shown.
				if ( GData.PlayerParams.m_CHVIPBounsData.lFreeGetTime < GData.PlayerParams.GetServerTimeTicks() && cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT )
				{
					SendDraw();
				}
				else
				{
					AlertWnd.Create( GData.m_MainPanel.transform, new Vector3( 0.0f, 0.0f, -1300.0f ), strInfo );
				}
			}
		}
		else
		{
			if ( cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT )
			{
				SendDraw();
				if ( GData.CheckCountry_JP() )
				{
					AppsFlyer.setCustomerUserID(GData.PlayerParams.m_SelfData.login_id.ToString());
					Dictionary<string, string> dic = new Dictionary<string, string>();
					dic.Add("drawFirstCard", "success");
					dic.Add("playerID", GData.PlayerParams.m_SelfData.login_id.ToString());
					dic.Add( "world", PlayerPrefs.GetInt( TELRELIN.Network.Protocols.GameClient.GameServer.SVR_DEFINE.PPKEYS_SERVER_INDEX ).ToString() );
					AppsFlyer.trackRichEvent ("af_drawfirstcard", dic);
				}
			}
		}
	}

	/// <summary>
	/// Removes any earlier result animation before creating a new one. A back-key entry is added
	/// only for multi-hero results, and the bottom menu is blocked while TEACH_DRAW_CARD is unset.
	/// CloseDrawCardAnim undoes the block and hidden back keys.
	/// </summary>
	public void M2C_DrawCard( TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA[] heroDBData )
	{
		if ( m_DrawCardAnim != null )
		{
			GameObject.Destroy( m_DrawCardAnim.gameObject );
		}
		if ( heroDBData.Length > 1 )
		{
			MainScreen.self.m_BackKeys.AddWnd( BackKeys.BackBtnType.DRAW_CARD_WND, BackKeys.BackBtnType.DRAW_CARD_ANIM );
		}
		MainScreen.self.m_MenuBottoms.SetBlock( !GData.PlayerParams.CheckNewHandFlag( PlayerDBData.NEW_HAND_FLAG.TEACH_DRAW_CARD ), false );
		MainScreen.self.m_BackKeys.gameObject.SetActive( false );
		m_DrawCardAnim = DrawCardAnim.Create( this.transform, new Vector3( 0.0f, 0.0f, -400.0f ), heroDBData, CloseDrawCardAnim );
	}

	public void CloseDrawCardAnim()
	{
		MainScreen.self.m_MenuBottoms.SetBlock( false, false );
		MainScreen.self.m_BackKeys.gameObject.SetActive( true );
		// Reopening runs Init again, so the layout, prices and tutorial state are refreshed after
		// a draw.
		ObjShow( true );
	}

	public void UpdateDrawCost()
	{
		// The single point price label shows string 1279 before the first draw, or in CH once free
		// time has passed; otherwise it shows the product 9001 price.
		if (!GData.PlayerParams.CheckNewHandFlag( PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD ))
		{
			m_PointDrawPrice.text = TELRELIN.GameData._STRINGDATA_.GetString( 1279 );
		}
		else
		{
			if ( GData.CheckCountry_CH() && GData.PlayerParams.m_CHVIPBounsData.lFreeGetTime < GData.PlayerParams.GetServerTimeTicks() )
			{
				m_PointDrawPrice.text = TELRELIN.GameData._STRINGDATA_.GetString( 1279 );
			}
			else
			{
                // Shows tutorial step 7 only while TEACH_DRAW_CARD is unset and no tutorial window
                // exists, so repeated calls do not stack windows.
                if ( !GData.PlayerParams.CheckNewHandFlag( PlayerDBData.NEW_HAND_FLAG.TEACH_DRAW_CARD ) &&
                    NewHandWnd.m_Self == null )
                {
                    NewHandWnd.ShowNewHand(7, null);
                }

				m_PointDrawPrice.text = GData.PlayerParams.GetSpecialProduct( 9001 ).uShopProductPrice.ToString();
			}
		}
		m_PointDraw10Price.text = GData.PlayerParams.GetSpecialProduct( 9002 ).uShopProductPrice.ToString();
		// The link and money prices are fixed here; JP and the other builds differ only in the
		// ten-draw prices: 5000 vs 4500, and 10000 vs 9000.
		m_LinkDrawPrice.text = GData.CheckCountry_JP() ? 500.ToString() : 500.ToString();
		m_LinkDraw10Price.text = GData.CheckCountry_JP() ? 5000.ToString() : 4500.ToString();
		m_MoneyDrawPrice.text = GData.CheckCountry_JP() ? 1000.ToString() : 1000.ToString();
		m_MoneyDraw10Price.text = GData.CheckCountry_JP() ? 10000.ToString() : 9000.ToString();
		m_Point2DrawPrice.text = GData.PlayerParams.GetSpecialProduct( 9010 ).uShopProductPrice.ToString();
		m_Point2Draw10Price.text = GData.PlayerParams.GetSpecialProduct( 9011 ).uShopProductPrice.ToString();
	}

	void SendDraw()
	{
		// Ten-hero kinds, including the ByItem variants, reserve 10 slots in the capacity check;
		// every other kind reserves 1.
		int nHeroNum = ( m_cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_LINKx10 ||
                         m_cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_MONEYx10 ||
						 m_cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINTx10 ||
						 m_cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_MONEYx10ByItem ||
						 m_cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT2x10 || m_cType == TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINTx10ByItem ) ? 10 : 1;
		if ( GData.CheckCountry_CH() )
		{
			// When the roster would overflow, a dialog offers the melting pot and no packet is
			// sent. Only the CH dialog also wires OpenStoreWnd to its other button.
			if (GData.PlayerParams.IsHeroFull_CH((uint)nHeroNum))
			{
				AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), TELRELIN.GameData._STRINGDATA_.GetString(4918), OpenStoreWnd, GotoMeltingPotWnd, string.Empty, TELRELIN.GameData._STRINGDATA_.GetString(1268)); 
				return;
			}
		}
		else
		{
			if (GData.PlayerParams.IsHeroFull((uint)nHeroNum))
			{
				AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), TELRELIN.GameData._STRINGDATA_.GetString(4918), null, GotoMeltingPotWnd, string.Empty, TELRELIN.GameData._STRINGDATA_.GetString(1268));
				return;
			}
		}
		NetworkTask.PostPacket( new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard() { cType = (byte)m_cType } );
	}

	/// <summary>
	/// Toggles the window based on m_bShow, the last state passed to ObjShow(bool).
	/// </summary>
	public void ObjShow()
	{
		if ( m_bShow )
		{
			ObjShow( false );
		}
		else
		{
			ObjShow( true );
		}
	}

	public void ObjShow( bool bShow )
	{
		m_bShow = bShow;
		if ( bShow )
		{
			// Activation comes before Init so that Start and OnEnable can run for this object;
			// showing again reruns Init each time.
			if ( !base.gameObject.activeSelf )
				base.gameObject.SetActive( true );
			MainScreen.self.ChangeTitleAndBg( "mainscreen_bg", "ui01" );
			GData.soundManager.PlayLvUpTake();
			Init();
		}
		else
		{
			if ( base.gameObject.activeSelf )
				base.gameObject.SetActive( false );
		}
	}

	void OpenMeltingPotWnd(GameObject obj)
	{
		base.gameObject.SetActive(false);
		MainScreen.self.m_BackKeys.AddWnd( BackKeys.BackBtnType.DRAW_CARD_WND , BackKeys.BackBtnType.HERO_MELTING_POT_WND);
		MainScreen.self.OpenMeltingPotWnd( false, false, false );
	}

	/// <summary>
	/// Reuses an existing melting pot window if there is one, otherwise opens a new one; both paths
	/// hide this window and push a back-key entry first.
	/// </summary>
	void GotoMeltingPotWnd()
	{
		base.gameObject.SetActive( false );
		MainScreen.self.m_BackKeys.AddWnd( BackKeys.BackBtnType.DRAW_CARD_WND , BackKeys.BackBtnType.HERO_MELTING_POT_WND );
		if ( MainScreen.self.m_MeltingPotWnd == null )
		{
			MainScreen.self.OpenMeltingPotWnd( false, false, false );
		}
		else
		{
			MainScreen.self.m_MeltingPotWnd.ObjShow( true, false );
		}
	}

	/// <summary>
	/// Requests point shop data and pushes a back-key entry only when no shop window exists yet.
	/// </summary>
	void OpenStoreWnd()
	{
		if ( BuyShopWnd.m_Self == null )
		{
			MainScreen.self.GetPointShopData( null );
		}
		else
		{
			return;
		}
		MainScreen.self.m_BackKeys.AddWnd( BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.BUY_SHOP_WND );
	}
    
	/// <summary>
	/// Keeps the latest log reply, so a later rotation can redraw from it without another request.
	/// </summary>
	public void UpdateDrawCardLog( TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetDrawCardLog protocol )
	{
		m_DrawCardLog = protocol;
		ShowDrawCardLog();
	}

	public void UpdateVipGetFreeTime()
	{
		lGetFreeTime = GData.PlayerParams.m_CHVIPBounsData.lFreeGetTime;
	}

	/// <summary>
	/// Chooses the log array for the front stone's kind, then rebuilds the grid from scratch. With
	/// no map entry for the selection, the empty array hides the panel.
	/// </summary>
	void ShowDrawCardLog()
	{
		TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[] DrawCardLogs = new TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[0];
		int nIndex;
		if (m_ShowDrawCard.TryGetValue(m_nSelect, out nIndex))
		{
			switch (nIndex)
			{
			case 0:
				DrawCardLogs = m_DrawCardLog.drawCardLogsByLink;
				break;
			case 1:
				DrawCardLogs = m_DrawCardLog.drawCardLogsByPoint;
				break;
			case 2:
				DrawCardLogs = m_DrawCardLog.drawCardLogsByMoney;
				break;
			case 3:
				DrawCardLogs = m_DrawCardLog.drawCardLogsBySpecial;
				break;
			}
		}
		foreach( GameObject DrawObj in m_DrawCardLogObjs )
		{
			// DestroyImmediate rather than Destroy, so the old entries are gone before Reposition
			// lays out the grid below.
			GameObject.DestroyImmediate( DrawObj );
		}
		m_DrawCardLogObjs.Clear();
		if( DrawCardLogs.Length > 0 )
		{
			m_DrawCardLogWnd.gameObject.SetActive( true );
			m_PickUp.gameObject.SetActive(GData.CheckCountry_JP());
			foreach ( TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog drawcardlog in DrawCardLogs )
			{
				HeroBall pHero = GData.dataLoadManager.LoadObject( "HeroBall", "ResGUI/HeroWnd/" ).GetComponent<HeroBall>();
				pHero.gameObject.AddComponent<UIDragPanelContents>();
				// Removes the label's alpha tween so the player-name text stays visible, then
				// moves the label 90 units down.
				GameObject.DestroyImmediate( pHero.m_StateLabel.GetComponent<TweenAlpha>() );
				pHero.m_StateLabel.transform.localPosition = new Vector3( 0, -90, pHero.m_StateLabel.transform.localPosition.z );
				pHero.transform.parent = m_DrawCardLogGrid.transform;
				pHero.transform.localPosition = new Vector3( 0, 0, -5 );
				pHero.transform.localScale = Vector3.one;
				pHero.gameObject.SetActive( true );
				TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA data = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA();
				data.uXID = drawcardlog.xid;
				data.nLevel = 1;
				pHero.UpdateData( data, false, HeroBall.FilterResult.NONE );
				pHero.m_HeroLv.text = "GET!";
				// Names count down from the array length with at least three digits. Example: with
				// 5 entries, the first is named "005" and the last "001". JP then overwrites the
				// name with the player name.
				pHero.name = ( DrawCardLogs.Length - System.Array.IndexOf( DrawCardLogs, drawcardlog ) ).ToString( "00#" );
				if ( GData.CheckCountry_JP() )
				{
					pHero.name = drawcardlog.playerName;
					pHero.m_StateLabel.text = string.Empty;
					pHero.m_HeroLv.text = string.Empty;
				}
				else
				{
					pHero.m_StateLabel.text = drawcardlog.playerName;
				}
				m_DrawCardLogObjs.Add( pHero.gameObject );
			}
			m_DrawCardLogGrid.Reposition();
			// Subtracting the clip range's own y sets it to 0 and keeps x, z and w unchanged.
			m_DrawCardLogGrid.transform.parent.GetComponent<UIPanel>().clipRange -= new Vector4( 0, m_DrawCardLogGrid.transform.parent.GetComponent<UIPanel>().clipRange.y, 0, 0 );
			m_DrawCardLogWnd.Reset();
			m_DrawCardLogWnd.Play( true );
		}
		else
		{
			m_DrawCardLogWnd.gameObject.SetActive( false );
		}
	}

	public void GotoAnnounceWnd(GameObject Obj)
	{
		MainScreen.self.OpenAnnounceWnd( true, BackKeys.BackBtnType.DRAW_CARD_WND );
	}

	/// <summary>
	/// Downloads the slot-3 background from the resource server; on an error the texture is left as
	/// it was.
	/// </summary>
	IEnumerator LoadBackground()
	{
		string m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/drawcard.jpg";
		WWW m_WWW = new WWW( m_PicURL );
		yield return m_WWW;
		if ( m_WWW.error == null )
		{
			m_Point2DrawBackground.mainTexture = m_WWW.texture;
			m_Point2DrawBackground.MakePixelPerfect();
		}
	}

	private void SetAngleEdge()
	{
		// Divides the circle evenly: 360 / Count in integer degrees, converted to radians. Example
		// for Count 3: place 0 at (0, 0, -15) with scale 1.0; place 1 at about (364, 112.5) with
		// scale 0.55; place 2 at about (-364, 112.5).
		float dt = 0.0174532925199433f * ( 360 / m_ShowDrawCard.Count );
		m_StonePos = new Vector3[m_ShowDrawCard.Count];
		m_StoneScale = new Vector3[m_ShowDrawCard.Count];
		for ( int k = 0; k < m_ShowDrawCard.Count; k++ )
		{
			Vector3 v = Vector3.zero;
			v.x = Mathf.Sin( dt * k ) * m_CircleEdge.x + m_CircleCenter.x;
			v.y = Mathf.Cos( dt * k ) * m_CircleEdge.y + m_CircleCenter.y;
			v.z = m_CircleCenter.z;
			if ( k == 0 )
			{
				// Only place 0 is pulled 15 units toward the camera so the front stone draws over
				// the others.
				v.z += -15;
			}
			else
			{
				v.z = v.z;
			}
			m_StonePos[k] = v;

			v = Vector3.zero;
			// Scale follows the same cosine as height, so the front place is 0.7+0.3=1.0 and, with
			// four slots, the back place is 0.7-0.3=0.4.
			float _c = Mathf.Cos( dt * k );
			v.x = m_CircleScaleCenter.x + _c * m_CircleScaleChange.x;
			v.y = m_CircleScaleCenter.y + _c * m_CircleScaleChange.y;
			v.z = m_CircleScaleCenter.z + _c * m_CircleScaleChange.z;
			m_StoneScale[k] = v;
		}
	}
}
