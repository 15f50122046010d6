/*
 * Builds and runs one hero card in a hero selection list. Create loads the prefab, and Clone adds
 * a second component that reuses another card's widgets. Either factory stores the hero record,
 * filter state, window type and click callback, and can lock the card through a three-step
 * challenge-map lookup. SetData(type) is called afterwards: it reads that stored state to fill the
 * portrait, level, rank, front and back skill panels and buff icons, then SetHeroState greys or
 * restores the card and SetFaceEffect turns on rank effects. A short tap passes through
 * ClickHeroObj to the callback when the state allows it, while holding for 0.3 s without dragging
 * opens a hero detail window instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroWndSkillObj : MonoBehaviour
{	
	public UISprite		m_Rank;  
	public UISprite		m_Rank2;  
	public UISprite 	m_Face;
	public UISprite 	m_Background1;
	public UISprite 	m_Mask;
	public UILabel		m_HeroLv;
	public UILabel      m_StateLabel;
	public UILabel m_HeroStatus;
	/// <summary>
	/// SetFaceEffect indexes this array up to position 16 for rank 10 heroes, so the prefab needs
	/// at least 17 entries.
	/// </summary>
	public GameObject[] m_EffectObj;
	
	[HideInInspector]public Vector3 m_Center;
	
	public GameObject	m_HeroClickObj;
	public GameObject	m_DefeatMarkObj;
	public ClickHero	m_ClickHero;

	public UISprite m_FrontSkillPic;
	public UISprite m_FrontSkillPic2;
	public UISprite m_BackSkillPic;
	public UISprite m_BackSkillPic2;
	
	public UILabel m_FrontTeamTarget;
	public UILabel m_BackTeamTarget;
	public UILabel m_FrontSkillTarget;
	public UILabel m_BackSkillTarget;
	public UILabel m_FrontSkillEffect;
	public UILabel m_BackSkillEffect;
	public UILabel m_FrontEffectNum;
	public UILabel m_BackEffectNum;
	
	public UISprite m_FrontSkillLine;
	public UISprite m_BackSkillLine;
	public UISprite	m_Bg;
	
	public DB_HERO_DATA  m_HeroDBData;
	public _HERODATA_ m_HeroData;
	public _SKILLDATA_ m_FrontSkillData;
	public _SKILLDATA_ m_BackSkillData;
	
	/// <summary>
	/// Read by SetHeroState to choose highlighted or greyed styling and by ClickHeroObj to decide
	/// whether a tap reaches the callback.
	/// </summary>
	[HideInInspector]public HeroSelectWnd_Ver2.FilterResult m_State;
	[HideInInspector]public HeroSelectWnd_Ver2.FilterType m_SelectWndType;

	public UISprite m_LockPic;
	public UILabel m_BeforeMapLabel;
	/// <summary>
	/// Starts true and becomes false only when Create or Clone finds a challenge-map record whose
	/// flag bit is clear; SetData, SetHeroState and ClickHeroObj all read it.
	/// </summary>
	[HideInInspector]public bool m_ChallengeCanUse = true;
	/// <summary>
	/// Replaced by the record found in Create or Clone; its uMapID supplies the map name for the
	/// lock label and the lock alert.
	/// </summary>
	DB_CHALLENGEMAP_DATA m_DBBeforeMap = new DB_CHALLENGEMAP_DATA();

	/// <summary>
	/// Callback that receives this card when ClickHeroObj accepts a tap.
	/// </summary>
	public delegate void ClickHero(HeroWndSkillObj HeroObj);

	public static HeroWndSkillObj Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData, HeroSelectWnd_Ver2.FilterResult filterType, HeroSelectWnd_Ver2.FilterType SelectWndType, 
	                                     ClickHero clickHero, Dictionary<uint, int> heros = null, Dictionary<int, uint> maps = null, Dictionary<uint, DB_CHALLENGEMAP_DATA> db_maps = null)
	{
		// Gets the card prefab from the ResGUI/HeroWnd/ resource folder and takes its
		// HeroWndSkillObj component, whose serialized widget references are then used directly.
		HeroWndSkillObj t = GData.dataLoadManager.LoadObject("HeroWndSkillObj", "ResGUI/HeroWnd/").GetComponent<HeroWndSkillObj>();
		t.transform.parent = parentTrans;
		t.transform.localPosition = localPos;
		t.m_HeroDBData = heroDBData;
		t.m_Center = localPos;
		t.m_ClickHero = clickHero;
		t.m_State = filterType; 	
		t.m_SelectWndType = SelectWndType;
		// UIDragPanelContents is the NGUI component that passes drags on the click area to the
		// enclosing scroll panel, so the list can still scroll while a card is pressed.
		t.m_HeroClickObj.gameObject.AddComponent<UIDragPanelContents>();

		NGUITools.SetActive(t.gameObject, true);
		
		
		// The lock check runs only when all three dictionaries are given; with any of them null
		// the lock sprite is hidden and m_ChallengeCanUse keeps its default true.
		if (heros != null && maps != null && db_maps != null)
		{
			int n_ID = 0;
			
			// Chain of lookups: hero uXID gives an int key in heros, that key gives a uint in
			// maps, and that uint gives the map record in db_maps. A miss at any step leaves the
			// card unlocked and the lock sprite untouched.
			if (heros.TryGetValue(heroDBData.uXID, out n_ID))
			{
				uint n_UID = 0;
				
				if (maps.TryGetValue(n_ID, out n_UID))
				{
					DB_CHALLENGEMAP_DATA DBMAP = new DB_CHALLENGEMAP_DATA();
					
					if (db_maps.TryGetValue(n_UID, out DBMAP))
					{
						t.m_DBBeforeMap = DBMAP;	
						
						// Math.Pow(2, 1) is 2, so only bit 1 of nConditionFlag is tested: a flag
						// of 6 (binary 110) gives 6 & 2 = 2 and the card stays usable, while 5
						// (binary 101) gives 0 and locks it.
						uint flag = Convert.ToUInt32(Math.Pow(2, 1));
						
						if ((DBMAP.nConditionFlag & flag) != 0)
						{
							t.m_ChallengeCanUse = true;
							
						}
						else
						{
							t.m_ChallengeCanUse = false;
						}
					}
				}
			}	
		}
		else
		{
			t.m_LockPic.gameObject.SetActive(false);
		}
		
		
		
		return t;
	}

	/// <summary>
	/// Does not load a new prefab: it adds another HeroWndSkillObj to the source card's own
	/// GameObject and copies every widget reference, so both components drive the same widgets. The
	/// transform is not moved and no drag component is added. m_Center takes localPos.
	/// </summary>
	public static HeroWndSkillObj Clone(HeroWndSkillObj src, Vector3 localPos, DB_HERO_DATA heroDBData, HeroSelectWnd_Ver2.FilterResult filterType, HeroSelectWnd_Ver2.FilterType SelectWndType, 
	                                    ClickHero clickHero, Dictionary<uint, int> heros = null, Dictionary<int, uint> maps = null, Dictionary<uint, DB_CHALLENGEMAP_DATA> db_maps = null)
	{
		HeroWndSkillObj t = src.gameObject.AddComponent<HeroWndSkillObj>();
		t.m_Rank = src.m_Rank;
		t.m_Rank2 = src.m_Rank2;
		t.m_Face = src.m_Face;
		t.m_Background1 = src.m_Background1;
		t.m_Mask = src.m_Mask;
		t.m_HeroLv = src.m_HeroLv;
		t.m_StateLabel = src.m_StateLabel;
		t.m_HeroStatus = src.m_HeroStatus;
		t.m_EffectObj = src.m_EffectObj;
		t.m_Center = src.m_Center;
		t.m_HeroClickObj = src.m_HeroClickObj;
		t.m_FrontSkillPic = src.m_FrontSkillPic;
		t.m_FrontSkillPic2 = src.m_FrontSkillPic2;
		t.m_BackSkillPic = src.m_BackSkillPic;
		t.m_BackSkillPic2 = src.m_BackSkillPic2;
		t.m_FrontTeamTarget = src.m_FrontTeamTarget;
		t.m_BackTeamTarget = src.m_BackTeamTarget;
		t.m_FrontSkillTarget = src.m_FrontSkillTarget;
		t.m_BackSkillTarget = src.m_BackSkillTarget;
		t.m_FrontSkillEffect = src.m_FrontSkillEffect;
		t.m_BackSkillEffect = src.m_BackSkillEffect;
		t.m_FrontEffectNum = src.m_FrontEffectNum;
		t.m_BackEffectNum = src.m_BackEffectNum;
		t.m_FrontSkillLine = src.m_FrontSkillLine;
		t.m_BackSkillLine = src.m_BackSkillLine;
		t.m_Bg = src.m_Bg;
		t.m_LockPic = src.m_LockPic;
		t.m_BeforeMapLabel = src.m_BeforeMapLabel;
		t.m_DefeatMarkObj = src.m_DefeatMarkObj;
		t.m_Center = localPos;
		t.m_State = filterType; 
		t.m_HeroDBData = heroDBData;
		t.m_ClickHero = clickHero;
		t.m_SelectWndType = SelectWndType;

		
		
		// Same three-dictionary lock lookup as in Create, applied to the new component; because
		// that component was just added, m_ChallengeCanUse starts at its field default of true.
		if (heros != null && maps != null && db_maps != null)
		{
			int n_ID = 0;
			
			if (heros.TryGetValue(heroDBData.uXID, out n_ID))
			{
				uint n_UID = 0;
				
				if (maps.TryGetValue(n_ID, out n_UID))
				{
					DB_CHALLENGEMAP_DATA DBMAP = new DB_CHALLENGEMAP_DATA();
					
					if (db_maps.TryGetValue(n_UID, out DBMAP))
					{
						t.m_DBBeforeMap = DBMAP;	
						
						uint flag = Convert.ToUInt32(Math.Pow(2, 1));
						
						if ((DBMAP.nConditionFlag & flag) != 0)
						{
							t.m_ChallengeCanUse = true;
							
						}
						else
						{
							t.m_ChallengeCanUse = false;
						}
					}
				}
			}	
		}
		else
		{
			t.m_LockPic.gameObject.SetActive(false);
		}
		
		
		
		return t;
	}

	/// <summary>
	/// Must run after Create or Clone, since it reads m_HeroDBData, m_State, m_SelectWndType,
	/// m_ChallengeCanUse and m_DBBeforeMap. type 2 selects the uAFSkill and uARSkill pair, and type
	/// 3 selects uPFSkill and uPRSkill. Any other value leaves the front and back skill fields as
	/// they were.
	/// </summary>
	public void SetData(byte type)
	{
		// Assigning onClick with = replaces any earlier handler. A tap that already counted as a
		// long press is ignored here, so it does not also select the hero.
		UIEventListener.Get(m_HeroClickObj.gameObject).onClick = (GameObject x) =>
		{
			if (IsPressLong) return;
			ClickHeroObj(null);
		};
		// Press and drag handlers are removed before being added, so further SetData calls keep a
		// single registration and one press starts one coroutine.
		UIEventListener.Get(m_HeroClickObj.gameObject).onPress -= OnPressEvt;
		UIEventListener.Get(m_HeroClickObj.gameObject).onPress += OnPressEvt;
		UIEventListener.Get(m_HeroClickObj.gameObject).onDrag -= OnDragEvt;
		UIEventListener.Get(m_HeroClickObj.gameObject).onDrag += OnDragEvt;

		ProtoHero hero = new ProtoHero(m_HeroDBData);
		
		if (hero == null)
		{
			return;
		}
		else
		{
			// Sets the lock sprite and label from the result Create or Clone computed. The locked
			// label formats string 10623 with the map name looked up by m_DBBeforeMap.uMapID.
			if (m_ChallengeCanUse)
			{
				m_LockPic.gameObject.SetActive(false);
				m_BeforeMapLabel.text = string.Empty;
			}
			else
			{
				m_LockPic.gameObject.SetActive(true);
				m_BeforeMapLabel.text = string.Format(_STRINGDATA_.GetString(10623), _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_DBBeforeMap.uMapID).pName);
			}
			
			
			// m_HeroData is assigned before the background and effect steps below, because
			// GetBallBaseName and SetFaceEffect both read it.
			m_HeroData = hero.XmlData;
			
			// The portrait path depends on both the hero's uXID and its bAwakeSet value, so
			// different awakening settings of the same hero can show different art.
			string tempPicPath = GData.PlayerParams.GetGroupCharaPic(hero.uXID, hero.bAwakeSet);
			
			m_Face.LoadAndSetIconExbyMercBall(tempPicPath, hero.GroupData.pBallPath);
			
			m_HeroLv.text = string.Format(_STRINGDATA_.GetString(179), hero.nLevel);
			
			m_Rank.spriteName = _HERODATA_.GetPicName(hero.XmlData.cRank, GData.GetCountryString()); 
			
			// The star sprite name is built from the rank (rank 5 gives "stars_s5"), and
			// MakePixelPerfect then resizes the sprite to that image's own size.
			m_Rank2.spriteName = "stars_s" + hero.XmlData.cRank;
			
			m_Rank2.MakePixelPerfect();
			
			m_Mask.spriteName = TransData.AttribBallName(hero.XmlData.cAttrib);
			
			
			this.name = m_HeroDBData.lUniqID.ToString();
			
			
			// Gives "ball_base" plus an optional N or M suffix, loaded from the uiHeroBall atlas.
			m_Background1.LoadAndSetIconExbyAtlas(GetBallBaseName(),"uiHeroBall",true);
			
		
			if (type == 2)
			{
				m_FrontSkillData = _GAMEDATA_<uint, _SKILLDATA_>.GetData(m_HeroData.uAFSkill);
				m_BackSkillData = _GAMEDATA_<uint, _SKILLDATA_>.GetData(m_HeroData.uARSkill);
			}
			else if (type == 3)
			{
				m_FrontSkillData = _GAMEDATA_<uint, _SKILLDATA_>.GetData(m_HeroData.uPFSkill);
				m_BackSkillData = _GAMEDATA_<uint, _SKILLDATA_>.GetData(m_HeroData.uPRSkill);
			}
			
			// All four skill labels are reset to full width (20) before the checks below narrow
			// some of them. Without the reset, a reused card would keep an earlier hero's narrowed
			// scale.
			m_FrontSkillEffect.transform.localScale  = new Vector3(20,20,1);
			m_BackSkillEffect.transform.localScale = new Vector3(20,20,1);
			m_FrontEffectNum.transform.localScale = new Vector3(20,20,1);
			m_BackEffectNum.transform.localScale = new Vector3(20,20,1);
			
			
			
			// In the PVE window a hero with iPvE_HP of 0 shows the defeat mark; ClickHeroObj
			// rejects taps on the same condition.
			if (m_SelectWndType == HeroSelectWnd_Ver2.FilterType.PVE_WND) 
			{
				m_DefeatMarkObj.SetActive(m_HeroDBData.iPvE_HP == 0 ? true : false);
			}
			else 
			{
				m_DefeatMarkObj.SetActive(false);
			}
			
			// The skill panels are filled only when both skill records exist and this component is
			// active and enabled. Otherwise every skill widget keeps its previous text, sprite and
			// visibility.
			if (m_FrontSkillData != null && m_BackSkillData != null && isActiveAndEnabled)
			{
				if (m_FrontSkillData.fAtkScale != 0)
				{
					// fAtkScale is shown as a truncated percentage: 1.5 gives 150, and 1.234 gives
					// 123.4, cast to 123.
					m_FrontEffectNum.text = string.Format(_STRINGDATA_.GetString(9847), (int)(m_FrontSkillData.fAtkScale * 100));
					
					// Four-digit values get a narrower label: 12.5 becomes 1250, which reaches
					// 1000, so the x scale drops from 20 to 15.
					if (m_FrontSkillData.fAtkScale * 100 >= 1000)
					{
						m_FrontEffectNum.transform.localScale = new Vector3(15,20,1);
					}
				}
				else
				{
					m_FrontEffectNum.text = string.Empty;
				}
				
				if (m_BackSkillData.fAtkScale != 0)
				{
					m_BackEffectNum.text = string.Format(_STRINGDATA_.GetString(9847), (int)(m_BackSkillData.fAtkScale * 100));
					
					if (m_BackSkillData.fAtkScale * 100 >= 1000)
					{
						m_BackEffectNum.transform.localScale = new Vector3(15,20,1);
					}
					
				}
				else
				{
					m_BackEffectNum.text = string.Empty;
				}
				
				
				//显示对队伍or敌人
				if (m_FrontSkillData.cTarget == 0 || m_FrontSkillData.cTarget == 1 || m_FrontSkillData.cTarget == 3 || m_FrontSkillData.cTarget == 5 || m_FrontSkillData.cTarget == 7)
				{
					// A cTarget of 0, 1, 3, 5 or 7 puts the front skill on the own-team side with
					// string 9831; every other value takes the enemy branch with 9832. On this
					// side only cActType 0 and 2 change the line sprite and effect text, and other
					// values leave them as they were.
					m_FrontTeamTarget.text = _STRINGDATA_.GetString(9831);
					
					if (m_FrontSkillData.cActType == 0)
					{
						m_FrontSkillLine.LoadAndSetIconExbyAtlas("Role_Bule","ui23",true);
						m_FrontSkillEffect.text = "──";
					}
					else if (m_FrontSkillData.cActType == 2)
					{
						m_FrontSkillLine.LoadAndSetIconExbyAtlas("Role_Green","ui23",true);
						m_FrontSkillEffect.text = _STRINGDATA_.GetString(9838); 
					}
					
					// The own-team helpers are used here and the enemy helpers in the other
					// branch, because the two helper sets give different text and icons for the
					// same target or buff value.
					SetMyTargetLabel(m_FrontSkillData, m_FrontSkillTarget);
					
					if (m_FrontSkillData.uBuff1 != 0)
					{	
						m_FrontSkillPic.gameObject.SetActive(true);
						SetMyBuffPic(m_FrontSkillData.uBuff1, m_FrontSkillPic);
					}
					else
					{
						m_FrontSkillPic.gameObject.SetActive(false);
					}
					
					if (m_FrontSkillData.uBuff2 != 0)
					{
						m_FrontSkillPic2.gameObject.SetActive(true);
						SetMyBuffPic(m_FrontSkillData.uBuff2, m_FrontSkillPic2);
					}
					else
					{
						m_FrontSkillPic2.gameObject.SetActive(false);
					}
				}
				else
				{
					// On the enemy side only cActType 0 and 1 change the line sprite and effect
					// text; 2 or any other value leaves the previous ones.
					m_FrontTeamTarget.text = _STRINGDATA_.GetString(9832);
					
					
					if (m_FrontSkillData.cActType == 0)
					{
						m_FrontSkillLine.LoadAndSetIconExbyAtlas("Role_Pupple","ui23",true);
						m_FrontSkillEffect.text = "──";
					}
					else if (m_FrontSkillData.cActType == 1)
					{
						m_FrontSkillLine.LoadAndSetIconExbyAtlas("Role_Red","ui23",true);
						m_FrontSkillEffect.text = _STRINGDATA_.GetString(9837);
						
						// The text from string 9837 gets a narrower x scale of 14, which the reset
						// at the top of SetData undoes on the next call.
						m_FrontSkillEffect.transform.localScale = new Vector3(14,20,1);
					}
					
					SetEnemyTargetLabel(m_FrontSkillData, m_FrontSkillTarget);
					
					if (m_FrontSkillData.uBuff1 != 0)
					{
						m_FrontSkillPic.gameObject.SetActive(true);
						SetEnemyBuffPic(m_FrontSkillData.uBuff1, m_FrontSkillPic);
					}
					else
					{
						m_FrontSkillPic.gameObject.SetActive(false);
					}
					
					if (m_FrontSkillData.uBuff2 != 0)
					{
						m_FrontSkillPic2.gameObject.SetActive(true);
						SetEnemyBuffPic(m_FrontSkillData.uBuff2, m_FrontSkillPic2);
					}
					else
					{
						m_FrontSkillPic2.gameObject.SetActive(false);
					}
				}
				
				// The back skill follows the same own-team or enemy rule as the front skill, using
				// the same cTarget values 0, 1, 3, 5 and 7.
				if (m_BackSkillData.cTarget == 0 || m_BackSkillData.cTarget == 1 || m_BackSkillData.cTarget == 3 || m_BackSkillData.cTarget == 5 || m_BackSkillData.cTarget == 7)
				{
					m_BackTeamTarget.text = _STRINGDATA_.GetString(9831);
					
					if (m_BackSkillData.cActType == 0)
					{
						m_BackSkillLine.LoadAndSetIconExbyAtlas("Role_Bule","ui23",true);
						m_BackSkillEffect.text = "──";
					}
					else if (m_BackSkillData.cActType == 2)
					{
						m_BackSkillLine.LoadAndSetIconExbyAtlas("Role_Green","ui23",true);
						m_BackSkillEffect.text = _STRINGDATA_.GetString(9838); 
					}
					
					SetMyTargetLabel(m_BackSkillData, m_BackSkillTarget);
					
					if (m_BackSkillData.uBuff1 != 0)
					{
						m_BackSkillPic.gameObject.SetActive(true);
						SetMyBuffPic(m_BackSkillData.uBuff1, m_BackSkillPic);
					}
					else
					{
						m_BackSkillPic.gameObject.SetActive(false);
					}
					
					if (m_BackSkillData.uBuff2 != 0)
					{
						m_BackSkillPic2.gameObject.SetActive(true);
						SetMyBuffPic(m_BackSkillData.uBuff2, m_BackSkillPic2);
					}
					else
					{
						m_BackSkillPic2.gameObject.SetActive(false);
					}
				}
				else
				{
					m_BackTeamTarget.text = _STRINGDATA_.GetString(9832);
					
					
					if (m_BackSkillData.cActType == 0)
					{
						m_BackSkillLine.LoadAndSetIconExbyAtlas("Role_Pupple","ui23",true);
						m_BackSkillEffect.text = "──";
					}
					else if (m_BackSkillData.cActType == 1)
					{
						m_BackSkillLine.LoadAndSetIconExbyAtlas("Role_Red","ui23",true);
						m_BackSkillEffect.text = _STRINGDATA_.GetString(9837); 
						
						m_BackSkillEffect.transform.localScale = new Vector3(14,20,1);
					}
					
					SetEnemyTargetLabel(m_BackSkillData, m_BackSkillTarget);
					
					if (m_BackSkillData.uBuff1 != 0)
					{
						// Unlike the other branches, this one does not activate the sprite first.
						// SetEnemyBuffPic activates it only when the buff record exists, so a
						// missing record leaves the sprite in its current state.
						SetEnemyBuffPic(m_BackSkillData.uBuff1, m_BackSkillPic);
					}
					else
					{
						m_BackSkillPic.gameObject.SetActive(false);
					}
					
					if (m_BackSkillData.uBuff2 != 0)
					{
						SetEnemyBuffPic(m_BackSkillData.uBuff2, m_BackSkillPic2);
					}
					else
					{
						m_BackSkillPic2.gameObject.SetActive(false);
					}
				}
			}
			
			// Styling runs last so that the grey or white colors and alpha values apply to the
			// widgets just filled above.
			SetHeroState();
			SetFaceEffect();
		}
			
			
	}
		
		/// <summary>
		/// Writes a target description for own-team skills. A cTarget that matches none of the
		/// cases leaves the label's earlier text. MY_ONE, MY_ALL, MY_SWEEP and MY_THROUGH use the
		/// same strings as their enemy counterparts.
		/// </summary>
		void SetMyTargetLabel(_SKILLDATA_ skillData, UILabel Label)
		{
			switch(skillData.cTarget)
			{
				case (int)_SKILLDATA_.Target.MYSELF:
				Label.text = _STRINGDATA_.GetString(4411);
				
				break;
				
				case (int)_SKILLDATA_.Target.MY_ONE:
				
				Label.text = _STRINGDATA_.GetString(9833);
				
				break;
				
				case (int)_SKILLDATA_.Target.MY_ALL:
				
				Label.text = _STRINGDATA_.GetString(9836);
				
				break;
				
				case (int)_SKILLDATA_.Target.MY_SWEEP:
				
				Label.text = _STRINGDATA_.GetString(9835);
				
				break;
				
				case (int)_SKILLDATA_.Target.MY_THROUGH:
				
				Label.text = _STRINGDATA_.GetString(9834);
				
				break;
			}
		}
		
		/// <summary>
		/// Enemy-side counterpart of SetMyTargetLabel; it adds the random and location-based
		/// targets, and an unmatched cTarget leaves the label unchanged.
		/// </summary>
		void SetEnemyTargetLabel(_SKILLDATA_ skillData, UILabel Label)
		{
			switch(skillData.cTarget)
			{
				case (int)_SKILLDATA_.Target.ENEMY_ONE:
				
				Label.text = _STRINGDATA_.GetString(9833);
				
				break;
				
				case (int)_SKILLDATA_.Target.ENEMY_ALL:
				
				Label.text = _STRINGDATA_.GetString(9836);
				
				break;
				
				case (int)_SKILLDATA_.Target.ENEMY_SWEEP:
				
				Label.text = _STRINGDATA_.GetString(9835);
				
				break;
				
				case (int)_SKILLDATA_.Target.ENEMY_THROUGH:
				
				Label.text = _STRINGDATA_.GetString(9834);
				
				break;
				
				case (int)_SKILLDATA_.Target.ENEMY_RANDOM1:
				
				Label.text = _STRINGDATA_.GetString(9843);
				
				break;
				
				case (int)_SKILLDATA_.Target.ENEMY_RANDOM2:
				
				Label.text = _STRINGDATA_.GetString(9844);
				
				break;
				
				case (int)_SKILLDATA_.Target.ENEMY_RANDOM3:
				
				Label.text = _STRINGDATA_.GetString(9845);
				
				break;
				
				case (int)_SKILLDATA_.Target.ENEMY_RANDOM2_BY_LOCATION:
				
				Label.text = _STRINGDATA_.GetString(9846);
				
				break;
			}
		}

		/// <summary>
		/// Looks up the buff and chooses an own-side icon from the ui23 atlas by its cBuffType. An
		/// unknown type hides the sprite. A missing buff record changes nothing, so the sprite
		/// stays in whatever state the caller left it.
		/// </summary>
		void SetMyBuffPic(uint BuffID, UISprite BuffPic)
		{
			_BUFFDATA_ m_Buff = _GAMEDATA_<uint, _BUFFDATA_>.GetData(BuffID);
				
			if (m_Buff != null)
			{
				BuffPic.gameObject.SetActive(true);
				
				switch(m_Buff.cBuffType)
				{
					case (int)_BUFFDATA_.BuffType.HP_RECOVERY: //恢复
						BuffPic.LoadAndSetIconExbyAtlas("HP_Recovery", "ui23", true);
						break; 
									
					// The enum member is SP_RECOVERY, but the icon loaded is "My_SpRecovery"; the
					// label beside it gives another description.
					case (int)_BUFFDATA_.BuffType.SP_RECOVERY: //先攻增加  
						BuffPic.LoadAndSetIconExbyAtlas("My_SpRecovery", "ui23", true);
						break; 
						
					case (int)_BUFFDATA_.BuffType.ATK_ADD: 					
						BuffPic.LoadAndSetIconExbyAtlas("My_HpBuff", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.DEF_ADD: 
						BuffPic.LoadAndSetIconExbyAtlas("MY_DefBuff", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.ANTI_DEBUFF: 		
						BuffPic.LoadAndSetIconExbyAtlas("My_DeBuff", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.RESIST_DIZZY: 			
						BuffPic.LoadAndSetIconExbyAtlas("Resist_Dizzy", "ui23", true);
						break;
																
					case (int)_BUFFDATA_.BuffType.RESIST_STONE: 
						BuffPic.LoadAndSetIconExbyAtlas("Resist_Stone", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.RESIST_SILENT: 
						BuffPic.LoadAndSetIconExbyAtlas("Resist_Silent", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.RESIST_SLEEP: 
						BuffPic.LoadAndSetIconExbyAtlas("Resist_Sleep", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.RESIST_DAMAGE: //伤害减免 
						BuffPic.LoadAndSetIconExbyAtlas("Resist_Demage", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.HIT_ME: //嘲讽我方
						BuffPic.LoadAndSetIconExbyAtlas("My_HitMe", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.CRIT_PROB_ADD: 
						BuffPic.LoadAndSetIconExbyAtlas("My_CritProb", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.RESIST_POISON: //中毒减免
						BuffPic.LoadAndSetIconExbyAtlas("Resist_Poison", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.DAMAGE_TURN_HP: 		
						BuffPic.LoadAndSetIconExbyAtlas("Demage_TurnHP", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.ESCAPE: 
						BuffPic.LoadAndSetIconExbyAtlas("My_Escape", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.DAMAGE_OFFSET: //直接减免伤害	
						BuffPic.LoadAndSetIconExbyAtlas("Damage_Offset", "ui23", true);
						break;
					case (int)_BUFFDATA_.BuffType.NEGATIVE_RESIST: //负面状态抵抗	
						BuffPic.LoadAndSetIconExbyAtlas("Negative_Resist", "ui23", true);
						break;
					
					case (int)_BUFFDATA_.BuffType.STATE_SYNC: //状态同步	
						BuffPic.LoadAndSetIconExbyAtlas("State_Sync", "ui23", true);
						break;
					
					// The crowd-control types load the same icons that SetEnemyBuffPic uses for
					// them.
					case (int)_BUFFDATA_.BuffType.DIZZY: //增加眩晕 
						BuffPic.LoadAndSetIconExbyAtlas("Enemy_Dizzy", "ui23", true);
						break; 				
					
					case (int)_BUFFDATA_.BuffType.STONE: //增加石化 
						BuffPic.LoadAndSetIconExbyAtlas("Stone", "ui23", true);
						break; 
						
					case (int)_BUFFDATA_.BuffType.SILENT: //增加沉默 
						BuffPic.LoadAndSetIconExbyAtlas("Enemy_Silent", "ui23", true);
						break; 
					
					case (int)_BUFFDATA_.BuffType.SLEEP: //增加睡眠 
						BuffPic.LoadAndSetIconExbyAtlas("Enemy_Sleep", "ui23", true);
						break; 
	
					default:
						BuffPic.gameObject.SetActive(false);
						break;
				}
			}
	}

    /// <summary>
    /// Enemy-side icon chooser. It covers fewer buff types than SetMyBuffPic, and any type not
    /// listed hides the sprite. The same cBuffType can map to a different icon here, for example
    /// HP_RECOVERY loads "Enemy_Poison".
    /// </summary>
    void SetEnemyBuffPic(uint BuffID, UISprite BuffPic)
    {
        _BUFFDATA_ m_Buff = _GAMEDATA_<uint, _BUFFDATA_>.GetData(BuffID);

        if (m_Buff != null)
        {
            BuffPic.gameObject.SetActive(true);

            switch (m_Buff.cBuffType)
            {
                case (int)_BUFFDATA_.BuffType.HP_RECOVERY:
                    BuffPic.LoadAndSetIconExbyAtlas("Enemy_Poison", "ui23", true);
                    break;

                case (int)_BUFFDATA_.BuffType.SP_RECOVERY:  //降先攻 
                    BuffPic.LoadAndSetIconExbyAtlas("Enemy_SpRecovery", "ui23", true);
                    break;
                
                case (int)_BUFFDATA_.BuffType.ATK_ADD: //攻击减
                    BuffPic.LoadAndSetIconExbyAtlas("Enemy_AtkBuff", "ui23", true);
                    break;
                
                case (int)_BUFFDATA_.BuffType.DEF_ADD: //降防
                    BuffPic.LoadAndSetIconExbyAtlas("Enemy_DefBuff", "ui23", true);
                    break;

                case (int)_BUFFDATA_.BuffType.DIZZY: //增加眩晕 
                    BuffPic.LoadAndSetIconExbyAtlas("Enemy_Dizzy", "ui23", true);
                    break; 	
				
                case (int)_BUFFDATA_.BuffType.STONE: //增加石化 
                    BuffPic.LoadAndSetIconExbyAtlas("Stone", "ui23", true);
                    break;

                case (int)_BUFFDATA_.BuffType.SILENT: //增加沉默 
                    BuffPic.LoadAndSetIconExbyAtlas("Enemy_Silent", "ui23", true);
                    break;

                case (int)_BUFFDATA_.BuffType.SLEEP: //增加睡眠 
                    BuffPic.LoadAndSetIconExbyAtlas("Enemy_Sleep", "ui23", true);
                    break;

                case (int)_BUFFDATA_.BuffType.CRIT_PROB_ADD: //敌人增加 受到逆袭暴击 
                    BuffPic.LoadAndSetIconExbyAtlas("Enemy_CritProb", "ui23", true);
                    break;
					
					case (int)_BUFFDATA_.BuffType.DAMAGE_TURN_HP:// 持续掉血
						BuffPic.LoadAndSetIconExbyAtlas("Demage_TurnHP", "ui23", true);
						break;
					case (int)_BUFFDATA_.BuffType.ESCAPE://禁止逃跑
						BuffPic.LoadAndSetIconExbyAtlas("Escape_Down", "ui23", true);
						break;
					case (int)_BUFFDATA_.BuffType.HIT_ME://嘲讽
						BuffPic.LoadAndSetIconExbyAtlas("Hit_Me_E", "ui23", true);
						break;

                default:
                    BuffPic.gameObject.SetActive(false);
                    break;
            }
        }
    }

        /// <summary>
        /// Highlighting needs both a state in the listed set and a challenge-unlocked card. If
        /// either fails, execution falls through to the grey styling below, so a locked card with
        /// state NONE is greyed with an empty but visible label.
        /// </summary>
        void SetHeroState()
		{
			if (m_State == HeroSelectWnd_Ver2.FilterResult.NONE || m_State == HeroSelectWnd_Ver2.FilterResult.NONE || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM ||
				    m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM ||
				    m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
			{
				if (m_ChallengeCanUse)
				{
					//如果没有状态
					m_StateLabel.gameObject.SetActive(false);
					
					m_Face.color = Color.white;
					m_Rank.color = Color.white;
					m_Rank2.color = Color.white;
					m_HeroLv.alpha = 1;
					m_FrontSkillPic.color = Color.white;
					m_FrontSkillPic2.color = Color.white;
					m_BackSkillPic.color = Color.white;
					m_BackSkillPic2.color = Color.white;
					m_FrontTeamTarget.alpha = 1;
					m_BackTeamTarget.alpha = 1;
					m_FrontSkillTarget.alpha = 1;
					m_BackSkillTarget.alpha = 1;
					m_FrontSkillEffect.alpha = 1;
					m_BackSkillEffect.alpha = 1;
					m_FrontEffectNum.alpha = 1;
					m_BackEffectNum.alpha = 1;
					m_FrontSkillLine.color = Color.white;
					m_BackSkillLine.color = Color.white;
					m_Bg.color = Color.white;
					
					// Only the listed selected and in-team states show the label; SELECTED states
					// also turn it red. Nothing in this method sets the color back, so a label
					// stays red after the card moves to another state.
					if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM)
					{
						m_StateLabel.gameObject.SetActive(true);
						m_StateLabel.text = _STRINGDATA_.GetString(1172);
						m_StateLabel.color = Color.red;
					}
					else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM)
					{
						m_StateLabel.gameObject.SetActive(true);
						m_StateLabel.text = _STRINGDATA_.GetString(1148);
					}
					else if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM)
					{
						m_StateLabel.gameObject.SetActive(true);
						m_StateLabel.text = _STRINGDATA_.GetString(1172);
						m_StateLabel.color = Color.red;
					}
					else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM)
					{
						m_StateLabel.gameObject.SetActive(true);
						m_StateLabel.text = _STRINGDATA_.GetString(1188);
					}
					else if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
					{
						m_StateLabel.gameObject.SetActive(true);
						m_StateLabel.text = _STRINGDATA_.GetString(1172);
						m_StateLabel.color = Color.red;
					}
					else if (m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM)
					{
						m_StateLabel.gameObject.SetActive(true);
						m_StateLabel.text = _STRINGDATA_.GetString(1172);
						m_StateLabel.color = Color.red;
					}
					else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM)
					{
						m_StateLabel.gameObject.SetActive(true);
						m_StateLabel.text = _STRINGDATA_.GetString(1148);
					}
					return;
				}
			}
			
			// Greying uses gray sprite colors and half alpha on labels, the reverse of the values
			// set in the branch above.
			m_StateLabel.gameObject.SetActive(true);
			
			m_Face.color = Color.gray;
			m_Rank.color = Color.gray;
			m_Rank2.color = Color.gray;
			m_HeroLv.alpha = 0.5f;
			m_FrontSkillPic.color = Color.gray;
			m_FrontSkillPic2.color = Color.gray;
			m_BackSkillPic.color = Color.gray;
			m_BackSkillPic2.color = Color.gray;
			m_FrontTeamTarget.alpha = 0.5f;
			m_BackTeamTarget.alpha = 0.5f;
			m_FrontSkillTarget.alpha = 0.5f;
			m_BackSkillTarget.alpha = 0.5f;
			m_FrontSkillEffect.alpha = 0.5f;
			m_BackSkillEffect.alpha = 0.5f;
			m_FrontEffectNum.alpha = 0.5f;
			m_BackEffectNum.alpha = 0.5f;
			m_FrontSkillLine.color = Color.gray;
			m_BackSkillLine.color = Color.gray;
			m_Bg.color = Color.gray;
			
			if (m_State == HeroSelectWnd_Ver2.FilterResult.ADVANTURE)
			{
				m_StateLabel.text = _STRINGDATA_.GetString(1147);
			}
			else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM)
			{
				m_StateLabel.text = _STRINGDATA_.GetString(1148);
			}
			else if (m_State == HeroSelectWnd_Ver2.FilterResult.BINDING)
			{
				m_StateLabel.text = _STRINGDATA_.GetString(1149);
			}
			else if (m_State == HeroSelectWnd_Ver2.FilterResult.COST_NOT_ENOUGH)
			{
				m_StateLabel.text = _STRINGDATA_.GetString(1150);
			}
			else if (m_State == HeroSelectWnd_Ver2.FilterResult.ADVANTURE_STANDYBY)
			{
				m_StateLabel.text = _STRINGDATA_.GetString(1151);
			}	
			else if (m_State == HeroSelectWnd_Ver2.FilterResult.IS_MAINHERO)
			{
				m_StateLabel.text = _STRINGDATA_.GetString(9829);
			}	
			else if (m_State == HeroSelectWnd_Ver2.FilterResult.IS_COST0)
			{
				m_StateLabel.text = _STRINGDATA_.GetString(9828);
			}	
			else if (m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PCTEAM)
			{
				m_StateLabel.text = _STRINGDATA_.GetString(1188);
			}			
			else
			{
				// States with no text of their own get an empty string, and challenge-locked
				// states from the highlight list also reach this point.
				m_StateLabel.text = string.Empty;
			}
	}
	
    /// <summary>
    /// Runs only for short taps, through the onClick handler set up in SetData. It ignores taps
    /// while the component is disabled, when no callback is set, or when the state is outside the
    /// same list SetHeroState highlights.
    /// </summary>
    void ClickHeroObj(GameObject obj)
    {
				if (!enabled) return;
			
					if (m_ClickHero != null)
					{
						if (m_State == HeroSelectWnd_Ver2.FilterResult.NONE || m_State == HeroSelectWnd_Ver2.FilterResult.NONE || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_EDIT_TEAM || 
							    m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_EDIT_TEAM || m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_PVPTEAM || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PVPTEAM ||
							    m_State == HeroSelectWnd_Ver2.FilterResult.IN_TEAM_FOR_GUILDTEAM || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_GUILDTEAM || m_State == HeroSelectWnd_Ver2.FilterResult.SELECTED_FOR_PCTEAM)
						{
							// In the PVE window only the defeat check applies, and
							// m_ChallengeCanUse is not consulted there. Other windows check the
							// challenge lock.
							if (m_SelectWndType == HeroSelectWnd_Ver2.FilterType.PVE_WND)
							{
								if (m_HeroDBData.iPvE_HP == 0)
								{
									return;
								}
								
								m_ClickHero(this);
							}
							else 
							{
								if (m_ChallengeCanUse)
								{
									m_ClickHero(this);
								}
								else
								{
									// Locked cards show an alert instead of calling back; it
									// formats string 10624 with the same map name that the lock
									// label uses.
									AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(10624), _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_DBBeforeMap.uMapID).pName));
								} 
							}
						}
					}
				
	}

    /// <summary>
    /// m_bPressState is true while a press has not been dragged, IsPressLong becomes true once the
    /// 0.3 s wait ends, and temp holds the running press coroutine so that release can stop it.
    /// </summary>
    bool m_bPressState;
    bool IsPressLong;
    Coroutine temp;
    /// <summary>
    /// A press down resets IsPressLong and starts the timer. A release before 0.3 s stops it, so
    /// IsPressLong stays false and the following click goes through.
    /// </summary>
    void OnPressEvt(GameObject go, bool state)
    {
        if (state)
        {
            IsPressLong = false;
            temp = StartCoroutine(OnPressEvtCo());
        }
        else if(temp != null)
        {
            StopCoroutine(temp);
        }
    }
    /// <summary>
    /// Any drag clears m_bPressState, so a press that scrolls the list does not open the detail
    /// window.
    /// </summary>
    void OnDragEvt(GameObject go, Vector2 v2)
    {
        m_bPressState = false;
    }

    IEnumerator OnPressEvtCo()
    {
        m_bPressState = true;
        yield return new WaitForSeconds(0.3f);
        // IsPressLong is set before the drag check, so a press held past 0.3 s still suppresses
        // the click even when a drag stopped the detail window from opening.
        IsPressLong = true;
        if (!m_bPressState) yield break;
        // The detail window is skipped while NewHandWnd is open. Any existing HeroDetailWnd is
        // destroyed first, so only one detail window is shown at a time.
        if (NewHandWnd.m_Self == null)
        {
           if (GeneralWnd<HeroDetailWnd>.m_Self != null) GeneralWnd<HeroDetailWnd>.DestroyWnd();
            if (m_HeroDBData != null && m_HeroDBData != null)
            {
                // For heroes on the logged-in account, the record is replaced by the player's
                // current copy with the same unique ID when one exists, so the window shows fresh
                // values rather than the copy from when the card was built.
                if (m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
                {
                    DB_HERO_DATA tHeroDBData = GData.PlayerParams.GetHeroDataBylUniqID(m_HeroDBData.lUniqID);
                    if (tHeroDBData != null) m_HeroDBData = tHeroDBData;
                }
                 HeroDetailWnd.Create(MainScreen.self.transform.parent,new Vector3(0,0,-1350), m_HeroDBData, true, true, false);
            }
        }
    }
		
		/// <summary>
		/// Hides every effect object first so a reused card drops the previous hero's effects, then
		/// enables a set chosen by cRank. For example, rank 5 enables entries 6 and 9. Ranks 1 and
		/// 2, and any value outside 1 to 10, show nothing.
		/// </summary>
		void SetFaceEffect()
		{
			foreach(GameObject item in m_EffectObj)
			{
				item.SetActive(false);
			}
			_HERODATA_ heroInfo = m_HeroData;
			switch(heroInfo.cRank)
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
					// At rank 10 the set also depends on cRankType: 0, 1 and 2 each share entry 14
					// plus their own entries, and any other cRankType shows nothing.
					switch(heroInfo.cRankType)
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
		/// The suffix comes from cRankType compared with RankType: its own awakening adds "N" and the other's power
		/// adds "M". For any other value, or with no hero data, it stays "ball_base".
		/// </summary>
		string GetBallBaseName()
		{
			string str = "ball_base";
			if (m_HeroData != null) {
				switch (m_HeroData.cRankType)
				{
				case (int)_HERODATA_.RankType.NORMAL_AWAKENING:		
					str += "N";
					break;
				case (int)_HERODATA_.RankType.MAGIC_AWAKENING:
					str += "M";
					break;
				default:
					break;
				}
			}
			
			return str;
		}
		
}
