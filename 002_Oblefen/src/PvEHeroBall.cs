/*
 * Draws one hero as a ball with rank, attribute mask, level, PvE HP and SP bars, a mode-dependent
 * status line, party/chosen state, friend mark and rank effects. Create or Clone only store data;
 * UpdateData must then be called to fill the widgets and wire a tap to the SelectHero callback.
 * Start wires press and drag, which share m_bPressState with the OnPressEvtCo coroutine. Holding
 * for 0.3 s without dragging opens a hero detail window.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class PvEHeroBall : MonoBehaviour {

	public delegate void SelectHero(PvEHeroBall aHero);

	public enum ViewStatus : int
	{
		NULL = 0,
		ATK = 1,
		DEF = 2,
	};
	public GameObject m_HeroBallBtn;
	public UISprite m_Rank;
	public UISprite m_Face;
	public UISprite m_Mask;
	public UISprite m_HeroHpBar;
	public UISprite m_HeroSpBar;
	public UISprite m_DeathPic;

	public UISprite m_GuildMark;

	public UILabel m_HeroLv;
	public UILabel m_HeroHp;
    public UILabel m_HeroSp;
	public UILabel m_HeroStatus;
	public UILabel m_HeroState;

	public GameObject[] m_EffectObj;

    public GameObject m_DefeatMarkObj;

	public SelectHero m_SelectHero;

	public Vector3 m_Center;

	public DB_HERO_DATA m_HeroDBData;

	/// <summary>
	/// Chooses the status line in UpdateData: 2 strength, 3 plus HP, 4 plus ATK, 5 plus DEF, 7
	/// feeling level; any other value clears it.
	/// </summary>
	private byte m_viewStatus;

	private TELRELIN.GameData._HERODATA_ m_heroData;
	/// <summary>
	/// On first read, looks up and caches the table entry for m_HeroDBData.uXID; the setter
	/// overrides the cache. SetFaceEffect reads the backing field directly, so it depends on
	/// UpdateData having set this first.
	/// </summary>
	private TELRELIN.GameData._HERODATA_ m_HeroData
	{
		set { m_heroData = value; }
		get
		{
			if(m_heroData != null)
				return m_heroData;

			return m_heroData = TELRELIN.GameData._HERODATA_.GetData(m_HeroDBData.uXID);
		}
	}

	/// <summary>
	/// True while the button is held; a release or any drag clears it, which ends the long-press
	/// loop.
	/// </summary>
	private bool m_bPressState;

	/// <summary>
	/// When true, UpdateData shows text 1172 in red, overriding the party label.
	/// </summary>
	public bool bChoosed = false;

    /// <summary>
    /// Each PvEHeroBall component registers its own press and drag handlers on the button,
    /// including a Clone sharing the same button.
    /// </summary>
    void Start()
    {
		if (GData.CheckCountry_TI())
		{
			m_DeathPic.LoadAndSetIconExbyAtlas("Die_ti", "uiWordForTI");
		}

        UIEventListener.Get(m_HeroBallBtn).onPress += OnPressEvt;
        UIEventListener.Get(m_HeroBallBtn).onDrag += OnDragEvt;
    }

    /// <summary>
    /// Ignores taps on a hero whose iPvE_HP is 0, which UpdateData shows as defeated; it also needs
    /// a callback and an enabled component.
    /// </summary>
    void ToSelectHero(GameObject Obj)
	{
        if (m_HeroDBData.iPvE_HP == 0)
        {
            return;
        }
        if (m_SelectHero != null && m_HeroDBData != null && this.enabled)
		{
			m_SelectHero(this);
		}
	}

	/// <summary>
	/// Does not fill any widget; the caller must call UpdateData afterwards.
	/// </summary>
	public static PvEHeroBall Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, SelectHero func, byte viewStatus)
	{
		PvEHeroBall self = GData.dataLoadManager.LoadObject("PvEHeroBall","ResGUI/MapWnd/").GetComponent<PvEHeroBall>();
		self.transform.parent = parentTrans;
		self.transform.localPosition = localPos;
		NGUITools.SetActive(self.gameObject, true);
		self.m_HeroBallBtn.AddComponent<UIDragPanelContents>();
		self.m_Center = localPos;
		self.m_HeroDBData = heroDBData;
		self.m_SelectHero = func;
		self.m_viewStatus = viewStatus;

		if (GData.CheckCountry_TI())
		{
			self.m_Rank.LoadAndSetIconExbyAtlas("rank1_ti", "uiHeroBall");
		}

		return self;
	}

    /// <summary>
    /// The clone shares every widget of src. The cached table entry is copied from src, loading it
    /// for src's hero if needed, and stays until UpdateData replaces it with the new hero's entry.
    /// </summary>
    public static PvEHeroBall Clone(PvEHeroBall src, Vector3 localPos, DB_HERO_DATA heroDBData, SelectHero func, byte viewStatus)
    {
        PvEHeroBall self = src.gameObject.AddComponent<PvEHeroBall>();
        self.m_HeroBallBtn = src.m_HeroBallBtn;
        self.m_Rank = src.m_Rank;
        self.m_Face = src.m_Face;
        self.m_Mask = src.m_Mask;
        self.m_HeroHpBar = src.m_HeroHpBar;
        self.m_HeroSpBar = src.m_HeroSpBar;
        self.m_GuildMark = src.m_GuildMark;
        self.m_HeroLv = src.m_HeroLv;
        self.m_HeroHp = src.m_HeroHp;
        self.m_HeroSp = src.m_HeroSp;
        self.m_HeroStatus = src.m_HeroStatus;
        self.m_HeroState = src.m_HeroState;
        self.m_EffectObj = src.m_EffectObj;
        self.m_DefeatMarkObj = src.m_DefeatMarkObj;
        self.m_heroData = src.m_heroData;
        self.m_HeroData = src.m_HeroData;
        self.m_DeathPic = src.m_DeathPic;
        self.m_HeroDBData = heroDBData;
        self.m_Center = localPos;
        self.m_SelectHero = func;
        self.m_viewStatus = viewStatus;
        return self;
    }

	public void UpdateData()
    {
        ProtoHero aHero = new ProtoHero(m_HeroDBData);

        if (aHero == null)
        {
            return;
        }

		// Sets the cache to this hero's entry so SetFaceEffect and the feeling lookup use the
		// right rank and picture id.
		m_HeroData = aHero.XmlData;

        string HeroHeadIcon = GData.PlayerParams.GetGroupCharaPic(aHero.uXID, aHero.bAwakeSet);
		m_Face.LoadAndSetIconExbyMercBall(HeroHeadIcon, aHero.GroupData.pBallPath, null);
		m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179), aHero.nLevel);

		m_Rank.spriteName = _HERODATA_.GetPicName(aHero.XmlData.cRank, GData.GetCountryString());
		m_Mask.spriteName = TransData.AttribBallName(aHero.XmlData.cAttrib);

        // iPvE_HP 0 means defeated: the bar is hidden, the defeat mark shown, and the text reads 0
        // over max.
        if (m_HeroDBData.iPvE_HP == 0)
        {
            m_HeroHpBar.gameObject.SetActive(false);
            m_DefeatMarkObj.SetActive(true);
            m_HeroHp.text = "0/" + aHero.nHPMax;
        }
        else if(m_HeroDBData.iPvE_HP == -1)
        {
            // iPvE_HP -1 means full health: the bar gets its full width of 154.
            m_HeroHpBar.gameObject.SetActive(true);
            Vector3 aV3 = new Vector3(154, m_HeroHpBar.gameObject.transform.localScale.y, m_HeroHpBar.gameObject.transform.localScale.z);
            m_HeroHpBar.gameObject.transform.localScale = aV3;

            m_DefeatMarkObj.SetActive(false);
            m_HeroHp.text = aHero.nHPMax + "/" + aHero.nHPMax;
        }
        else
        {
            // Width scales with the remaining share, multiplied before dividing, e.g. 600 of 1200
            // HP gives 154*600/1200 = 77.
            m_HeroHpBar.gameObject.SetActive(true);
            Vector3 aV3 = new Vector3(154 * m_HeroDBData.iPvE_HP / aHero.nHPMax, m_HeroHpBar.gameObject.transform.localScale.y, m_HeroHpBar.gameObject.transform.localScale.z);
            m_HeroHpBar.gameObject.transform.localScale = aV3;

            m_DefeatMarkObj.SetActive(false);
            m_HeroHp.text = m_HeroDBData.iPvE_HP + "/" + aHero.nHPMax;
        }

        m_HeroSpBar.gameObject.SetActive(true);
        // SP is out of 10 on a 155-wide bar, e.g. SP 4 gives 155*4/10 = 62.
        m_HeroSpBar.gameObject.transform.localScale = new Vector3(155 * m_HeroDBData.iPvE_SP / 10, m_HeroSpBar.gameObject.transform.localScale.y, m_HeroSpBar.gameObject.transform.localScale.z);

        m_HeroSp.text = m_HeroDBData.iPvE_SP.ToString() + "/10";

		switch (m_viewStatus)
		{
			case 2:
                int strength = CalculationsData.GetHeroStrength(CalculationsData.GetPlusHP(m_HeroDBData), CalculationsData.GetPlusAtk(m_HeroDBData), CalculationsData.GetPlusDef(m_HeroDBData), m_HeroDBData.nLevel);
				m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9820), strength);
			break;
			case 3:
                m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9817), CalculationsData.GetPlusHP(m_HeroDBData));
			break;
			case 4:
				{
					m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9818), CalculationsData.GetPlusAtk(m_HeroDBData));
				}
				break;
			case 5:
                m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9819), CalculationsData.GetPlusDef(m_HeroDBData));
				break;
            case 7:
                // Feeling is keyed by the hero's picture id and stored in tenths, e.g.
                // iFavorability 35 shows 3.5; a hero with no entry shows 0.
                if (GData.PlayerParams.m_HeroFeelings.ContainsKey(m_HeroData.uPicid))
                {
                    DB_HERO_FEELING aDB_Favorability = GData.PlayerParams.m_HeroFeelings[m_HeroData.uPicid];
                    double HeroFavorabilityLevel = aDB_Favorability.iFavorability / 10d;
                    m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9821), HeroFavorabilityLevel);
                }
                else
                {
                    m_HeroStatus.text = string.Format(_STRINGDATA_.GetString(9821), 0);
                }
                break;

			default:
				m_HeroStatus.text = string.Empty;
			break;
			}

        // Requires AlertPartyWnd.m_Self and its party object to exist; a match on lUniqID means
        // this hero already sits in the party.
        bool ChoosedThis = false;
        foreach (PartyHeroObj HeroObj in AlertPartyWnd.m_Self.m_PartyObj.m_PartyHeroObjs)
        {
            if (HeroObj.m_HeroDBData != null && HeroObj.m_HeroDBData.lUniqID == m_HeroDBData.lUniqID)
            {
                ChoosedThis = true;
                break;
            } 
        }
        // A party hero that is not the current choice is labelled with text 8342 in yellow.
        if (ChoosedThis && !bChoosed)
        {
            m_HeroState.text = _STRINGDATA_.GetString(8342);
            m_HeroState.color = Color.yellow;
        }
        else
        {
            m_HeroState.text = string.Empty;
        }

        if (bChoosed)
        {
            m_HeroState.text = _STRINGDATA_.GetString(1172);
            m_HeroState.color = Color.red;
        }

			// The friend hero data is parsed again on every call; the mark shows only when its
			// unique id equals this hero's.
			DB_HERO_DATA getFriendHeroData = new DB_HERO_DATA();
			getFriendHeroData.Parse(GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData);
			if(m_HeroDBData.lUniqID == getFriendHeroData.lUniqID) {
				m_GuildMark.gameObject.SetActive(true);
			}
			else {
				m_GuildMark.gameObject.SetActive(false);
			}

        // Runs after m_HeroData was set above, because SetFaceEffect reads the cached rank.
        SetFaceEffect();

        // Assigned with =, so calling UpdateData again does not stack tap handlers.
        UIEventListener.Get(m_HeroBallBtn).onClick = ToSelectHero;
    }

	/// <summary>
	/// Hides every effect first, then enables a fixed set by rank: ranks 1 and 2 or unlisted ranks
	/// show none; rank 9 enables indices 0, 3 and 13. Rank 10 picks by cRankType and reaches index
	/// 16, so the array needs at least 17 entries.
	/// </summary>
	void SetFaceEffect()
	{
		
		foreach(GameObject obj in m_EffectObj)
			obj.SetActive(false);
		
	    int nRank = m_heroData.cRank;

	    switch (nRank)
	    {
            case 1:
            case 2:
				break;
	        case 3:
	            m_EffectObj[7].SetActive(true);
				break;
	        case 4:
	            m_EffectObj[8].SetActive(true);
				break;
	        case 5:
	            m_EffectObj[6].SetActive(true);
	            m_EffectObj[9].SetActive(true);
				break;
	        case 6:
	            m_EffectObj[1].SetActive(true);
	            m_EffectObj[10].SetActive(true);
				break;
	        case 7:
	            m_EffectObj[2].SetActive(true);
	            m_EffectObj[11].SetActive(true);
				break;
	        case 8:
	            m_EffectObj[4].SetActive(true);
	            m_EffectObj[12].SetActive(true);
				break;
	        case 9:
	            m_EffectObj[0].SetActive(true);
	            m_EffectObj[3].SetActive(true);
	            m_EffectObj[13].SetActive(true);
				break;
	        case 10:
                switch (m_heroData.cRankType)
	            {
	                case 0:
	                    m_EffectObj[2].SetActive(true);
	                    m_EffectObj[5].SetActive(true);
	                    m_EffectObj[14].SetActive(true);
						break;
	                case 1:
	                    m_EffectObj[14].SetActive(true);
	                    m_EffectObj[15].SetActive(true);
						break;
	                case 2:
	                    m_EffectObj[14].SetActive(true);
	                    m_EffectObj[16].SetActive(true);
						break;
	            }
				break;
		}
	}

    /// <summary>
    /// Any drag cancels a pending long press.
    /// </summary>
    void OnDragEvt(GameObject go, Vector2 v2)
    {
        m_bPressState = false;
    }

    /// <summary>
    /// A new press restarts the long-press coroutine, and StopAllCoroutines ends every other
    /// coroutine on this component; a release only clears the flag.
    /// </summary>
    void OnPressEvt(GameObject go, bool state)
    {
        m_bPressState = state;
        if (state)
        {
            StopAllCoroutines();
            StartCoroutine("OnPressEvtCo");
        }
    }

    /// <summary>
    /// Exits at once while NewHandWnd is open, otherwise polls at each frame end until the press
    /// ends or a drag starts.
    /// </summary>
    IEnumerator OnPressEvtCo()
    {
        float fStartTime = Time.time;
        if (NewHandWnd.m_Self != null)
        {
            yield break;
        }
        while (m_bPressState)
        {
            if (UICamera.currentTouch != null)
            {
                if (UICamera.currentTouch.dragStarted)
                {
                    yield break;
                }
            }
            // After 0.3 s held, any open detail window is replaced by one for this hero.
            if (Time.time - fStartTime >= 0.3f)
            {
                if (HeroDetailWnd.m_Self != null)
                {
                    HeroDetailWnd.DestroyWnd();
                }
                if (m_HeroDBData != null)
                {
                    // For the player's own hero the current copy is fetched by unique id and kept
                    // in m_HeroDBData, so later updates use it too.
                    if (m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
                    {
                        DB_HERO_DATA t_HeroDBData = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
                        if (t_HeroDBData != null)
                        {
                            m_HeroDBData = t_HeroDBData;
                        }
                    }
                    HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0, 0, -1350), m_HeroDBData, true, true, false);
                    // Sets the button sprite back to its normal sprite and resizes it.
                    m_HeroBallBtn.GetComponent<UIImageButton>().target.spriteName = m_HeroBallBtn.GetComponent<UIImageButton>().normalSprite;
                    m_HeroBallBtn.GetComponent<UIImageButton>().target.MakePixelPerfect();
                }
                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }
}
