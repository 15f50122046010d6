/*
 * Shows a hero's current level and stats beside a preview of the stats after levelling up, and
 * lets the player confirm the level-up, which is posted to the server. Init builds both snapshots
 * from the hero record and the chosen mode: one level up, or as far as the spendable experience
 * reaches, capped at the hero's level limit. The mode buttons, UpdateWnd and UpdateValue all rerun
 * Init on the same window, so Init rebuilds every label each time. ClickYes sends the request with
 * the current mode, and ShowSuccessAnim either hands off to HeroLvUpAnimWnd when a level was
 * gained or refreshes this window in place.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroLevelUpWnd : GeneralWnd<HeroLevelUpWnd>
{
	/// <summary>
	/// The _L labels show the hero as it is now and the _R labels show the previewed result.
	/// </summary>
	public UILabel m_Level_L;
	public UILabel m_HP_L;
	public UILabel m_ATK_L;
	public UILabel m_DEF_L;

	public UILabel m_Level_R;
	public UILabel m_HP_R;
	public UILabel m_ATK_R;
	public UILabel m_DEF_R;

	public UILabel m_MaxLevelTip;
	public UILabel m_MaxLevelExpTip;

	public UISprite[] m_Arrows;

	public UISprite[] m_AttribSpriteL;
	public UISprite[] m_AttribSpriteR;

	public UISpriteAnimation m_animate;

	public TweenScale m_MeltingPotBtn;

	public GameObject m_LevelUpTypeBtn;
	public GameObject m_MaxLevelUpTypeBtn;

	public UISprite m_LevelUpTypeIcon;
	public UISprite m_MaxLevelUpTypeIcon;

    public DB_HERO_DATA m_HeroDBData;

	/// <summary>
	/// Static, so the chosen mode is shared by every instance and outlives this window; ClickYes
	/// sends it and the mode buttons compare against it.
	/// </summary>
	public static C2M_LevelUpHero.HeroLeveUpType m_Type = C2M_LevelUpHero.HeroLeveUpType.LEVELUP;

	/// <summary>
	/// Color_Normal is used for unchanged values and Color_Up for raised stats.
	/// </summary>
	private Color Color_Normal = new Color(1, 0.90980393f, 0.50980395f);
	private Color Color_Up = new Color(0.9764706f, 1, 0);

	private ProtoHero m_HeroBefore;
	private ProtoHero m_HeroAfter;
	/// <summary>
	/// Level at the last Init; ShowSuccessAnim compares the server's returned level with it to
	/// decide whether a level was actually gained.
	/// </summary>
	private int templevel;

    public AlertWnd m_AlertWnd;
    public bool m_FlagForTeach = false;
	public bool m_FlagForTeachPlayAnim = true;
    /// <summary>
    /// Start time of the current pulse cycle, reset by Update once m_fCycleTime seconds have
    /// passed.
    /// </summary>
    private float m_fLastStartTime = 0;
    private float m_fCycleTime = 2.0f;

	/// <summary>
	/// Wires the two mode buttons and the melting pot button; the mode handlers rerun Init, the
	/// melting pot handler leaves this window.
	/// </summary>
	void Start()
	{
		UIEventListener.Get(m_LevelUpTypeBtn).onClick += SetTypeLevelUp;
		UIEventListener.Get(m_MaxLevelUpTypeBtn).onClick += SetTypeMaxLevelUp;
		UIEventListener.Get(m_MeltingPotBtn.gameObject).onClick += OpenMeltingPotWnd;

	}

	void OnDestroy()
	{

        // ClickYes returns early while this is null.
        m_HeroDBData = null;

	}

	void Update()
	{
        // Restarting the phase after a full cycle keeps the elapsed time below within 0 to
        // m_fCycleTime.
        if (m_fLastStartTime + m_fCycleTime <= Time.time)
        {
            m_fLastStartTime = Time.time;
        }

        // Each alpha is a sine of the cycle phase, 0 to 2π over m_fCycleTime, shifted by its own
        // radian offset so the sprite groups pulse out of step; one second into a two-second cycle
        // the phase is π, so arrow 0 gets sin(π + 0.5) ≈ -0.48 before clamping.
        float fAlpha0 = Mathf.Sin(0.5f + (Time.time - m_fLastStartTime) / m_fCycleTime * 2 * Mathf.PI);
        float fAlpha1 = Mathf.Sin(0.0f + (Time.time - m_fLastStartTime) / m_fCycleTime * 2 * Mathf.PI);
        float fAlpha2 = Mathf.Sin(1.0f + (Time.time - m_fLastStartTime) / m_fCycleTime * 2 * Mathf.PI);
        float fAlpha3 = Mathf.Sin(-0.5f + (Time.time - m_fLastStartTime) / m_fCycleTime * 2 * Mathf.PI);

        // Clamping the troughs keeps sprites from fading out: arrows stay at 0.5 or above and
        // attribute icons at 0.8 or above, with 1 as the sine peak.
        if (fAlpha0 < 0.5f) { fAlpha0 = 0.5f; }
        if (fAlpha1 < 0.5f) { fAlpha1 = 0.5f; }
        if (fAlpha2 < 0.8f) { fAlpha2 = 0.8f; }
        if (fAlpha3 < 0.8f) { fAlpha3 = 0.8f; }


        // Only the first two arrows are driven, so the array needs at least two entries.
        m_Arrows[0].alpha = fAlpha0;
        m_Arrows[1].alpha = fAlpha1;

        foreach (UISprite attribSprite in m_AttribSpriteL)
        {
            attribSprite.alpha = fAlpha2;
        }

        foreach (UISprite attribSprite in m_AttribSpriteR)
        {
            attribSprite.alpha = fAlpha3;
        }

	}

    
	/// <summary>
	/// Rebuilds the window for one hero and mode: it computes the after-level snapshot, fills both
	/// stat columns, sets the melting pot button tween, points the walk animation at the hero's
	/// sprites and configures the alert with either a reason or the cost and a confirm action. A
	/// null hero returns with nothing changed; a mode other than LEVELUP or MAXLEVELUP returns
	/// after the stored hero, mode and before-snapshot have already been replaced, leaving the
	/// labels as they were.
	/// </summary>
	public void Init(DB_HERO_DATA heroDBData, C2M_LevelUpHero.HeroLeveUpType type)
	{
       
        if (heroDBData == null)
			return;
		//teach
		int tempexp = 0;
		// tempexp is the experience the preview may spend: inside the tutorial state checked here
		// it is 5550 only while the play index is 15 to 20 and 0 otherwise; outside it, it is the
		// player's melting pot experience.
		if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_HERO_LV_UP) && NewHandWnd.m_Self.m_Group [1].uGroup == 39)
		{
			if (NewHandWnd.m_Self.m_uPlayIndex >= 15 && NewHandWnd.m_Self.m_uPlayIndex <= 20)
			{
				tempexp = 5550;
			}
		}
		else
		{
			tempexp = GData.PlayerParams.m_SelfData.nMeltingPotExp;
		}
		templevel = heroDBData.nLevel;

		m_Type = type;

		m_HeroDBData = heroDBData;

		m_HeroBefore = new ProtoHero(heroDBData);

		m_HeroAfter = null;

		long exp = 0;

		if (type == C2M_LevelUpHero.HeroLeveUpType.LEVELUP)
		{
            m_FlagForTeach = false;
           
			// The level cap depends on the hero's rank, rank type and the player's own level.
			int levelmax = m_HeroBefore.XmlData.GetLvMax(m_HeroBefore.XmlData.cRank, m_HeroBefore.XmlData.cRankType, GData.PlayerParams.m_SelfData.nLevel);

			// One level up but never past the cap, so at the cap both snapshots share a level;
			// equipment and reinforcement values are copied so only the level differs in the
			// comparison.
			m_HeroAfter = new ProtoHero(heroDBData.uXID, heroDBData.nLevel + 1 < levelmax ? heroDBData.nLevel + 1 : levelmax,
				m_HeroBefore.uWeapon, m_HeroBefore.uWReinHP, m_HeroBefore.uWReinATK, m_HeroBefore.uWReinDEF, m_HeroBefore.uWReinCRIT,
				m_HeroBefore.uArmor, m_HeroBefore.uAReinHP, m_HeroBefore.uAReinATK, m_HeroBefore.uAReinDEF, m_HeroBefore.uAReinCRIT, CTeamPos.None);

			// Cost is the table value for the target level minus the hero's current experience; if
			// GetExp returns 1200 for the target and the hero holds 1000, exp is 200.
			exp = _EXPDATA_.g_HeroExp.GetExp(m_HeroAfter.nLevel) - heroDBData.lExp;

			m_LevelUpTypeIcon.color = Color.white;

			m_MaxLevelUpTypeIcon.color = Color.gray;
           
            // LEVELUP forces a positive x scale on the animation's parent and MAXLEVELUP a
            // negative one, mirroring it.
            m_animate.transform.parent.localScale = new Vector3(Mathf.Abs(m_animate.transform.parent.localScale.x), m_animate.transform.parent.localScale.y, m_animate.transform.parent.localScale.z);
		}
		else if (type == C2M_LevelUpHero.HeroLeveUpType.MAXLEVELUP)
		{
            m_FlagForTeach = true;
            
			// Finds the level reached by adding all spendable experience to the hero's own, then
			// caps it.
			int lv = _EXPDATA_.g_HeroExp.FindLevel(heroDBData.lExp + tempexp);
		
			if (lv > m_HeroBefore.XmlData.GetLvMax(m_HeroBefore.XmlData.cRank, m_HeroBefore.XmlData.cRankType, GData.PlayerParams.m_SelfData.nLevel))
			{
				lv = m_HeroBefore.XmlData.GetLvMax(m_HeroBefore.XmlData.cRank, m_HeroBefore.XmlData.cRankType, GData.PlayerParams.m_SelfData.nLevel);
			}
			// When the spendable experience does not lift the hero past its current level and the
			// hero is below the cap, the preview and cost fall back to the next level instead of
			// the current one.
			if (lv == m_HeroBefore.nLevel && lv != m_HeroBefore.XmlData.GetLvMax(m_HeroBefore.XmlData.cRank, m_HeroBefore.XmlData.cRankType, GData.PlayerParams.m_SelfData.nLevel))
			{
				int levelmax = m_HeroBefore.XmlData.GetLvMax(m_HeroBefore.XmlData.cRank, m_HeroBefore.XmlData.cRankType, GData.PlayerParams.m_SelfData.nLevel);
				m_HeroAfter = new ProtoHero(heroDBData.uXID, heroDBData.nLevel + 1 < levelmax ? heroDBData.nLevel + 1 : levelmax,
						m_HeroBefore.uWeapon, m_HeroBefore.uWReinHP, m_HeroBefore.uWReinATK, m_HeroBefore.uWReinDEF, m_HeroBefore.uWReinCRIT,
						m_HeroBefore.uArmor, m_HeroBefore.uAReinHP, m_HeroBefore.uAReinATK, m_HeroBefore.uAReinDEF, m_HeroBefore.uAReinCRIT, CTeamPos.None);
			}
			else
			{
				m_HeroAfter = new ProtoHero(heroDBData.uXID, lv,
						m_HeroBefore.uWeapon, m_HeroBefore.uWReinHP, m_HeroBefore.uWReinATK, m_HeroBefore.uWReinDEF, m_HeroBefore.uWReinCRIT,
						m_HeroBefore.uArmor, m_HeroBefore.uAReinHP, m_HeroBefore.uAReinATK, m_HeroBefore.uAReinDEF, m_HeroBefore.uAReinCRIT, CTeamPos.None);
			}

			exp = _EXPDATA_.g_HeroExp.GetExp(m_HeroAfter.nLevel) - heroDBData.lExp;
		
			m_LevelUpTypeIcon.color = Color.gray;

			m_MaxLevelUpTypeIcon.color = Color.white;

            m_animate.transform.parent.localScale = new Vector3(-Mathf.Abs(m_animate.transform.parent.localScale.x), m_animate.transform.parent.localScale.y, m_animate.transform.parent.localScale.z);
		}
		else
		{
		
			return;
		}

		m_Level_L.text = m_HeroBefore.nLevel.ToString();
		m_HP_L.text = m_HeroBefore.nHPMax.ToString();
		m_ATK_L.text = m_HeroBefore.nATK.ToString();
		m_DEF_L.text = m_HeroBefore.nDEF.ToString();

		m_Level_R.text = m_HeroAfter.nLevel.ToString();
		m_HP_R.text = m_HeroAfter.nHPMax.ToString();
		m_ATK_R.text = m_HeroAfter.nATK.ToString();
		m_DEF_R.text = m_HeroAfter.nDEF.ToString();

		// Raised values are highlighted: the level label in its own orange, stats in Color_Up, and
		// unchanged ones reset to Color_Normal since labels are reused across Init calls.
		m_Level_R.color = m_HeroAfter.nLevel > m_HeroBefore.nLevel ? new Color(0.95290196f, 0.5921569f, 0.15686275f) : Color_Normal;
		m_HP_R.color = m_HeroAfter.nHPMax > m_HeroBefore.nHPMax ? Color_Up : Color_Normal;
		m_ATK_R.color = m_HeroAfter.nATK > m_HeroBefore.nATK ? Color_Up : Color_Normal;
		m_DEF_R.color = m_HeroAfter.nDEF > m_HeroBefore.nDEF ? Color_Up : Color_Normal;

		// Format string 1143 receives the level cap.
		m_MaxLevelTip.text = string.Format(_STRINGDATA_.GetString(1143), m_HeroBefore.XmlData.GetLvMax(m_HeroBefore.XmlData.cRank, m_HeroBefore.XmlData.cRankType, GData.PlayerParams.m_SelfData.nLevel));
		m_MaxLevelExpTip.text = tempexp.ToString();

		// The melting pot button's tween runs when the player's melting pot experience is at most
		// the cost or no level would be gained, and is stopped otherwise; this reads the real
		// melting pot experience, not tempexp.
		if (GData.PlayerParams.m_SelfData.nMeltingPotExp <= exp || m_HeroBefore.nLevel == m_HeroAfter.nLevel)
		{
			m_MeltingPotBtn.enabled = true;
		}
		else
		{
			m_MeltingPotBtn.enabled = false;
		}

		m_animate.gameObject.SetActive(true);
		// Frame 00 of the hero's w- sprite set is loaded first, then namePrefix lets the animation
		// loop through all frames with that prefix at 8 frames per second.
		string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_HeroBefore.uXID, m_HeroBefore.bAwakeSDSet) + "w-" + "00";
		string path = GData.PlayerParams.GetCharaPath(m_HeroBefore.uXID, m_HeroBefore.bAwakeSDSet);
		m_animate.targetSprite.LoadAndSetIconExbyCharaSDPic(SDPicID, path);
        
		m_animate.namePrefix = GData.PlayerParams.GetCharaSDPicID(m_HeroBefore.uXID, m_HeroBefore.bAwakeSDSet) + "w-";
		m_animate.framesPerSecond = 8;
		m_animate.transform.localPosition = new Vector3(0, -m_HeroBefore.GroupData.nOffsetY, 0);
		m_animate.loop = true;
        
        // Alert choice, in order: at or above the cap, message 1131 with no callback; if spendable
        // experience is short, message 1178 with the missing amount, so exp 200 and tempexp 150
        // shows 50; otherwise message 2006 with the cost and ClickYes as its confirm action.
        if (m_HeroBefore.nLevel >= m_HeroBefore.XmlData.GetLvMax(m_HeroBefore.XmlData.cRank, m_HeroBefore.XmlData.cRankType, GData.PlayerParams.m_SelfData.nLevel))
        {
            m_AlertWnd.Init(_STRINGDATA_.GetString(1131), null, false, true);
        }
        else if (tempexp < exp)
        {
            m_AlertWnd.Init(string.Format(_STRINGDATA_.GetString(1178), (int)exp - tempexp), null, false, true);
        }
        else
        {
            m_AlertWnd.Init(string.Format(_STRINGDATA_.GetString(2006), _STRINGDATA_.GetString(2004), exp, _STRINGDATA_.GetString(5006)), ClickYes, false, true);
            m_AlertWnd.m_OK.SetActive(true);
        }
        m_AlertWnd.SetAutoDestroy(false);
		AlertWnd.m_Self = null;
        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_HERO_LV_UP))
        {
            if (NewHandWnd.m_Self.m_Group[1].uGroup == 39)
            {
            }
        }
	}

	/// <summary>
	/// Confirm callback of the alert: posts a level-up request carrying the stored hero's unique id
	/// and the current mode as a byte, and does nothing when the mode is NONE or no hero is stored.
	/// </summary>
	private void ClickYes()
	{
		if (m_Type == C2M_LevelUpHero.HeroLeveUpType.NONE)
			return;

        if (m_HeroDBData == null)
			return;

		//teach
		if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_HERO_LV_UP))
		{
			if (NewHandWnd.m_Self.m_Group [1].uGroup == 39)
			{
				//交给服务器确认
			}
		}

        C2M_LevelUpHero param = new C2M_LevelUpHero();
        param.lUniqID = m_HeroDBData.lUniqID;
        param.type = (byte)m_Type;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(param);
	}

	private void ClickNo()
	{
		DestroyWnd();
	}

	/// <summary>
	/// Handles the server's level-up result. If the returned level is above templevel, it creates
	/// HeroLvUpAnimWnd in front at z -600, hands it the pre-level-up hero for its sprites and
	/// starts its celebration, which refreshes this window when it ends. Otherwise it plays a
	/// sound, rebuilds this window from the returned record and result type, updates the hero
	/// selection, and outside the checked tutorial state shows new-hand guide 24 if the success
	/// flag is not yet set.
	/// </summary>
	public void ShowSuccessAnim(M2C_UpdataLevelUp recvparam)
	{
      
		if (templevel < recvparam.HeroData.nLevel)
		{
			m_FlagForTeachPlayAnim = false;
			GeneralWnd<HeroLvUpAnimWnd>.Create("HeroLvUpAnimWnd", "ResGUI/HeroWnd", false);
			GeneralWnd<HeroLvUpAnimWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -600);

            string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_HeroBefore.uXID, m_HeroBefore.bAwakeSDSet) + "w-" + "00";
            string path = GData.PlayerParams.GetCharaPath(m_HeroBefore.uXID, m_HeroBefore.bAwakeSDSet);
            GeneralWnd<HeroLvUpAnimWnd>.m_Self.m_animate.targetSprite.LoadAndSetIconExbyCharaSDPic(SDPicID, path);

			GeneralWnd<HeroLvUpAnimWnd>.m_Self.m_animate.namePrefix = GData.PlayerParams.GetCharaSDPicID(m_HeroBefore.uXID, m_HeroBefore.bAwakeSDSet) + "w-";
			GeneralWnd<HeroLvUpAnimWnd>.m_Self.m_PHero = m_HeroBefore;
			GeneralWnd<HeroLvUpAnimWnd>.m_Self.m_animate.framesPerSecond = 8;
			GeneralWnd<HeroLvUpAnimWnd>.m_Self.m_animate.loop = true;

			NGUITools.SetActive(GeneralWnd<HeroLvUpAnimWnd>.m_Self.gameObject, true);

			// The coroutine is owned by the animation window, so it stops when that window is
			// destroyed, not this one.
			GeneralWnd<HeroLvUpAnimWnd>.m_Self.StartCoroutine(GeneralWnd<HeroLvUpAnimWnd>.m_Self.ShowSuccessAnim(recvparam));
		}
		else
		{
			GData.soundManager.PlaySound("facilitie_expup", "ResDATA/SOUND");

			// Going through the static instance means the refresh reaches whichever HeroLevelUpWnd
			// is current.
			GeneralWnd<HeroLevelUpWnd>.m_Self.UpdateWnd(recvparam.HeroData, (TELRELIN.Network.Protocols.GameClient.GameServer.C2M_LevelUpHero.HeroLeveUpType)recvparam.cResultType);

			MainScreen.self.m_HeroWnd.m_SelectHero = recvparam.HeroData;

			if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_HERO_LV_UP) && NewHandWnd.m_Self.m_Group [1].uGroup == 39)
			{
			}

			else
			{
				if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_HERO_LV_UP_SUCCESS))
				{
					NewHandWnd.ShowNewHand(24);
				}
			}
			
		}
	}

	/// <summary>
	/// Rebuilds from a new hero record and mode by rerunning Init.
	/// </summary>
	public void UpdateWnd(DB_HERO_DATA heroDBData, C2M_LevelUpHero.HeroLeveUpType type)
	{
		Init(heroDBData, type);
	}

	/// <summary>
	/// Hides this window and registers it with the melting pot window in the back-key handler
	/// before opening the melting pot.
	/// </summary>
	private void OpenMeltingPotWnd(GameObject obj)
	{
        gameObject.SetActive(false);

		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.HERO_LEVEL_UP_WND, BackKeys.BackBtnType.HERO_MELTING_POT_WND);

		MainScreen.self.OpenMeltingPotWnd(false);
	}

	/// <summary>
	/// Switches to single-level mode, skipping the rebuild when that mode is already active.
	/// </summary>
	private void SetTypeLevelUp(GameObject obj)
	{
		if (m_Type == C2M_LevelUpHero.HeroLeveUpType.LEVELUP)
			return;
        Init(m_HeroDBData, C2M_LevelUpHero.HeroLeveUpType.LEVELUP);
	}

	/// <summary>
	/// Switches to max-level mode, skipping the rebuild when that mode is already active.
	/// </summary>
	private void SetTypeMaxLevelUp(GameObject obj)
	{
		if (m_Type == C2M_LevelUpHero.HeroLeveUpType.MAXLEVELUP)
			return;
        Init(m_HeroDBData, C2M_LevelUpHero.HeroLeveUpType.MAXLEVELUP);
	}

	/// <summary>
	/// Reruns Init with the stored hero and mode so values read from the player's data are picked
	/// up again.
	/// </summary>
	public void UpdateValue()
	{
        Init(m_HeroDBData, m_Type);
	}
}
