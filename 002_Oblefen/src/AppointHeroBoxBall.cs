/*
 * A hero ball widget for the appoint-hero list: Create loads it from the ItemWnd prefab, while
 * Clone adds another instance onto an existing ball's game object and reuses that ball's widgets.
 * Both store the ball's layout position in m_Center, its hero row and a click callback. The
 * widgets are filled only later, by UpdateData, which also hooks the button so that a click hands
 * this ball back through ClickHero.
 */
using UnityEngine;
using TELRELIN.GameData;
public class AppointHeroBoxBall : GeneralWnd<AppointHeroBoxBall>
{
	public UISprite m_Rank;
	public UISprite m_Face;
	public UISprite m_Mask;
	public UISprite m_HeroHpBar;
	public UISprite m_Star;
	public UILabel m_HeroLv;
	public GameObject m_HeroBallBtn;
	/// <summary>
	/// Layout position inside the list; the owning window copies it back to localPosition whenever
	/// the ball is in view.
	/// </summary>
	public Vector3 m_Center;
	TELRELIN.GameData._HERODATA_ m_HeroData;
	public TELRELIN.GameData._HERODATA_ m_HeroDBData;
	public ClickHero m_ClickHero;
	// Use this for initialization
	void Start ()
	{
	
	}
	public static AppointHeroBoxBall Create (Transform parentTrans,Vector3 localPos, TELRELIN.GameData._HERODATA_ heroDBData,ClickHero clickHero)
	{
		AppointHeroBoxBall newAppointHeroBoxBall = GData.dataLoadManager.LoadObject("AppointHeroBoxBall","ResGUI/ItemWnd/").GetComponent<AppointHeroBoxBall>();
		newAppointHeroBoxBall.transform.parent = parentTrans;
		newAppointHeroBoxBall.transform.localPosition = localPos;
		NGUITools.SetActive(newAppointHeroBoxBall.gameObject,true);
		newAppointHeroBoxBall.m_Center = localPos;
		newAppointHeroBoxBall.m_HeroDBData = heroDBData;
		newAppointHeroBoxBall.m_ClickHero = clickHero;
		return newAppointHeroBoxBall;
	}
	public static AppointHeroBoxBall Clone(AppointHeroBoxBall src,Vector3 localPos, TELRELIN.GameData._HERODATA_ heroDBData, ClickHero clickHero)
	{
		// Adds the component to src's own game object, not to a new object, so the new ball shares
		// src's transform and the widget references copied below.
		AppointHeroBoxBall newObj = src.gameObject.AddComponent<AppointHeroBoxBall>();
		newObj.m_Rank = src.m_Rank;
		newObj.m_Face = src.m_Face;
		newObj.m_Mask = src.m_Mask;
		newObj.m_HeroHpBar = src.m_HeroHpBar;
		newObj.m_HeroLv = src.m_HeroLv;
		newObj.m_Star = src.m_Star;
		newObj.m_HeroDBData = heroDBData;
		newObj.m_Center = localPos;
		newObj.m_ClickHero = clickHero;
		newObj.m_HeroBallBtn = src.m_HeroBallBtn;
		return newObj;
	}
	public void UpdateData()
	{
		// The level label gets fixed text 8804, not a number taken from the hero row.
		m_HeroLv.text = _STRINGDATA_.GetString(8804);
		
		_HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint,_HEROGROUPDATA_>.GetData(m_HeroDBData.uPicid);
		string path =GData.PlayerParams.GetGroupCharaPic(m_HeroDBData.id,false);
		m_Face.LoadAndSetIconExbyMercBall(path,heroGroupData.pBallPath,null,null);
		m_Rank.spriteName = _HERODATA_.GetPicName(m_HeroDBData.cRank, GData.GetCountryString());
		m_Mask.spriteName = TransData.AttribBallName(m_HeroDBData.cAttrib);
		// The star sprite is picked by rank, e.g. cRank 3 gives "stars_s3"; MakePixelPerfect then
		// sizes the widget to that sprite.
		m_Star.spriteName = "stars_s"+ m_HeroDBData.cRank;
		m_Star.MakePixelPerfect();
		// Assigning onClick replaces any earlier handler, so repeated UpdateData calls still leave
		// a single click handler.
		UIEventListener.Get (m_HeroBallBtn.gameObject).onClick = ClickHeroObj;
	}
	private void ClickHeroObj (GameObject obj)
	{
		if(m_ClickHero != null)
		{
			m_ClickHero.Invoke(this);
		}
	}
	// Update is called once per frame
	void Update ()
	{
	}
	public delegate void ClickHero(AppointHeroBoxBall appointHeroBoxBall);
}
