/*
 * Shows a detail window for one hero record: stats, experience bar, rank and attribute icons,
 * stacked skill descriptions, group skills, a grid of voice buttons, and choices between normal
 * and awakened pictures. The static Create overloads build the window through the GeneralWnd base.
 * They store the flag word as uBaseFlag, then call UpdateHero, which stores the record and has
 * UpdateData fill the widgets, and then SetVoiceData, which builds the voice grid and shifts the
 * scroll sections. The lock and awakened-picture toggles only flip bits in the stored record's
 * uFlag. DestroyWnd compares those bits with uBaseFlag, posts one packet per changed bit, and then
 * reactivates the main screen. A static six-slot particle array is shared by every SetFaceEffect
 * call, and Update handles Escape-to-close and two-finger pinch scaling of the standing picture.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using Proto = TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// m_Self, used by Create and UpdateData, is the GeneralWnd base's static reference to this window
/// type.
/// </summary>
public class HeroDetailWnd : GeneralWnd<HeroDetailWnd>
{
	/// <summary>
	/// Selects what UpdateData refreshes. ALL refreshes everything. PIC refreshes only the large
	/// face and its normal/awake lights. SD refreshes only the walking SD sprite and its lights.
	/// </summary>
	public enum Type : byte
	{
		ALL = 0,
		SD = 1,
		PIC = 2,
	}

	public UILabel m_HeroName;

	public UILabel m_Level;

	public UILabel m_ExpNum;

	public UILabel m_CV;

	public UILabel m_Illustration;

	public UILabel m_Group;

	public UISprite m_ExpBar;

	public UISprite m_HeroRank;

	public UISprite m_HeroJob;

	public UISprite m_HeroLargeFace;

	public UISprite m_HeroRankStar;

	public UISprite m_HeroDetailBG;

	public UISprite m_HeroGroupBG;

	public UIButton m_DialogBtn;

	public UIButton m_LockBtn;

	public UISprite m_LockIcon;

	public GameObject m_MsgBoardBtn;

	public GameObject m_ShowStandBtn;

	public GameObject m_StatusObj;

	public GameObject m_DialogObj;

	public GameObject m_LockObj;

	public TweenPosition m_Status_TP;

	public UILabel m_HP;

	public UILabel m_ATK;

	public UILabel m_DEF;

	public UILabel m_CRIT;

	public UILabel m_Cost;

	public SkillDesc[] m_SkillDescs;

	public GameObject m_AwakeBtn;

	public UISprite m_AwakeBtnPic;

	public UILabel m_AwakeLabel;

	public GameObject m_HGSkillBlock;

	public UILabel m_HGSkillName;

	public UILabel m_HGSkillDescription;

	public UILabel m_HeroDescription;

	public GameObject m_PicArea;

	public GameObject m_PicNormalLight;

	public GameObject m_PicAwakeLight;

	public GameObject m_PicNormalBtn;

	public GameObject m_PicAwakeBtn;

	public UISprite m_PicNormalPic;

	public UISprite m_PicAwakePic;

	public GameObject m_SDPicArea;

	public GameObject m_SDNormalLight;

	public GameObject m_SDAwakeLight;

	public GameObject m_SDNormalBtn;

	public GameObject m_SDAwakeBtn;

	public UISprite m_SDNormalPic;

	public UISprite m_SDAwakePic;

	public UIGrid m_VoiceGrid;

	/// <summary>
	/// Voice clip names in grid order. An index here matches the key in m_HeroVoiceObjList, and
	/// PlayVoice(int) reads it. It is only filled when SetVoiceData finds the voice switch on and a
	/// non-empty voice pack.
	/// </summary>
	private string[] pVoiceNameArray;

	public GameObject m_CloseStandBtn;

	public GameObject m_ShowStandArea;

	public GameObject m_ScaleObj;

	public GameObject m_DragPanel;

	public GameObject m_AnimObj_HeroPic;

	public UISprite m_StandHero;

	public UISprite m_BackPic;

	public UIPanel m_HeroPanel;

	public HeroDetailScrollWnd m_ScrollWnd;

	/// <summary>
	/// The record currently shown. LockHero and the awake toggles change its uFlag in place, and
	/// ChangeStatus replaces it with generated records.
	/// </summary>
	private Proto.DB_HERO_DATA m_HeroDBData;

	/// <summary>
	/// The record's uFlag as it was when Create ran. DestroyWnd compares bits 0x10, 0x20 and 8
	/// against it to decide which packets to post.
	/// </summary>
	private uint uBaseFlag;

	/// <summary>
	/// Set only by UpdateHero, for a record not owned by the logged-in account whose hero data is
	/// rank 10 with rank type 0. ChangeStatus reads its uRankUp2 and uRankUp3 ids from this base.
	/// </summary>
	private uint m_HeroBaseID;

	public ParticleEmitter m_BgParticle;

	/// <summary>
	/// When true, the window destroys itself one frame after DestroyWnd reactivates the main
	/// screen.
	/// </summary>
	[HideInInspector]
	public bool m_bDestroyOnClick;

	/// <summary>
	/// When true, UpdateData hides the experience number.
	/// </summary>
	[HideInInspector]
	public bool m_bShowFake;

	[HideInInspector]
	public bool m_bChangePage;

	/// <summary>
	/// The form ChangeStatus will move away from. It cycles NORMAL, NORMAL_AWAKENING,
	/// MAGIC_AWAKENING and back to NORMAL.
	/// </summary>
	[HideInInspector]
	public _HERODATA_.RankType m_NowType;

	/// <summary>
	/// Voice buttons keyed by their index in pVoiceNameArray. SetVoiceData destroys and rebuilds
	/// them.
	/// </summary>
	public Dictionary<uint, HeroVoiceObj> m_HeroVoiceObjList = new Dictionary<uint, HeroVoiceObj>();

	/// <summary>
	/// Pinch zoom of the standing picture, kept within 0.75 to 1.5 by Update and reset to 1 by
	/// CloseStandArea.
	/// </summary>
	private float m_scale = 1f;

	/// <summary>
	/// Particle effects shared by all callers of SetFaceEffect. Slots 0 to 2 sit at the given
	/// position, slot 3 sits 10 units nearer (z −10), and slots 4 and 5 sit 20 units farther (z
	/// +20).
	/// </summary>
	private static GameObject[] g_particleObjs = new GameObject[6];

	private void Start()
	{
		// A click on the window's root object itself closes the window, in addition to the
		// dedicated buttons wired below.
		UIEventListener.Get(base.gameObject).onClick += DestroyWnd;
		UIEventListener.Get(m_DialogBtn.gameObject).onClick += OpenDialogBox;
		UIEventListener.Get(m_LockBtn.gameObject).onClick += LockHero;
		UIEventListener.Get(m_MsgBoardBtn).onClick += OpenMsgBoardWnd;
		UIEventListener.Get(m_ShowStandBtn).onClick += ShowStandArea;
		UIEventListener.Get(m_CloseStandBtn).onClick += CloseStandArea;
		UIEventListener.Get(m_AwakeBtnPic.gameObject).onClick += ChangeStatus;
		UIEventListener.Get(m_PicNormalBtn).onClick += AwakeSetHero_Off;
		UIEventListener.Get(m_PicAwakeBtn).onClick += AwakeSetHero_On;
		UIEventListener.Get(m_SDNormalBtn).onClick += AwakeSDSetHero_Off;
		UIEventListener.Get(m_SDAwakeBtn).onClick += AwakeSDSetHero_On;
		// Hides the main screen one frame later, not immediately; see WaitActiveMainScreen.
		StartCoroutine(WaitActiveMainScreen(false));
		m_bChangePage = false;
		m_ScrollWnd.m_bChange = false;
		m_Status_TP.enabled = false;
		// The back-button sprite name depends on the country check, with a generic sprite as
		// fallback.
		if (GData.CheckCountry_JP())
		{
			m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_JP", "ui_common01", isFitSize: true);
		}
		else if (GData.CheckCountry_TI())
		{
			m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_TI", "ui_common01", isFitSize: true);
		}
		else
		{
			m_BackPic.LoadAndSetIconExbyAtlas("back_btn_n", "ui_common01", isFitSize: true);
		}
	}

	private void Update()
	{
		// Escape closes the window unless a NewHandWnd instance is present.
		if (Input.GetKeyDown(KeyCode.Escape) && NewHandWnd.m_Self == null)
		{
			DestroyWnd(null);
		}
		// Pinch handling only runs while the standing picture is shown and at least two fingers
		// touch.
		if (!m_ShowStandArea.activeSelf || Input.touchCount <= 1)
		{
			return;
		}
		// The drag panel is disabled during a pinch and re-enabled when either of the first two
		// touches ends.
		m_DragPanel.SetActive(false);
		Vector2 vector = default(Vector2);
		Vector2 vector2 = default(Vector2);
		Vector2 deltaPosition = default(Vector2);
		Vector2 deltaPosition2 = default(Vector2);
		for (int i = 0; i < 2; i++)
		{
			Touch touch = Input.touches[i];
			if (touch.phase == TouchPhase.Ended)
			{
				m_DragPanel.SetActive(true);
				break;
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				float num = 0f;
				if (i == 0)
				{
					vector = touch.position;
					deltaPosition = touch.deltaPosition;
					continue;
				}
				vector2 = touch.position;
				deltaPosition2 = touch.deltaPosition;
				// The zoom delta adds the x movement of whichever touch is further right to the y
				// movement of whichever is higher. For example, touch 0 at (400,600) moving
				// (+10,+6) and touch 1 at (100,200) give 16; at deltaTime 0.02 the scale grows by
				// 0.32, so spreading the fingers zooms in.
				num = ((!(vector.x > vector2.x)) ? deltaPosition2.x : deltaPosition.x);
				num += ((!(vector.y > vector2.y)) ? deltaPosition2.y : deltaPosition.y);
				m_scale += num * Time.deltaTime;
				// Clamps to 0.75 to 1.5, so a scale of 1.8 becomes 1.5 and 0.6 becomes 0.75.
				float num2 = (!(m_scale > 1.5f)) ? ((!(m_scale < 0.75f)) ? m_scale : 0.75f) : 1.5f;
				m_scale = num2;
				m_ScaleObj.transform.localScale = new Vector3(num2, num2, 1f);
			}
		}
	}

	/// <summary>
	/// When activating, the main screen is turned on at once and the optional self-destroy waits
	/// one frame. When deactivating, the main screen is turned off only after one frame.
	/// </summary>
	private IEnumerator WaitActiveMainScreen(bool bActive)
	{
		if (bActive)
		{
			MainScreen.self.gameObject.SetActive(bActive);
		}
		yield return null;
		if (!bActive)
		{
			MainScreen.self.gameObject.SetActive(bActive);
		}
		else if (m_bDestroyOnClick)
		{
			Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Same as the four-argument overload with closing-destroys-window set to true.
	/// </summary>
	public static HeroDetailWnd Create(Transform parentTrans, Vector3 localPos, long lHeroUniqID)
	{
		return Create(parentTrans, localPos, lHeroUniqID, true);
	}

	/// <summary>
	/// Looks the hero up by unique id in the logged-in player's own hero table.
	/// </summary>
	public static HeroDetailWnd Create(Transform parentTrans, Vector3 localPos, long lHeroUniqID, bool bDestroyOnClick)
	{
		Proto.DB_HERO_DATA value = null;
		GData.PlayerParams.m_HeroDatas.TryGetValue(lHeroUniqID, out value);
		return Create(parentTrans, localPos, value, bDestroyOnClick);
	}

	/// <summary>
	/// Main factory. It records uBaseFlag before any toggle can change it, then fills the window,
	/// parents it under parentTrans at the local origin, and, when bVoice is set and table data
	/// exists, stops any playing voice and plays the hero's list voice.
	/// </summary>
	public static HeroDetailWnd Create(Transform parentTrans, Vector3 localPos, Proto.DB_HERO_DATA heroDBData, bool bDestroyOnClick, bool bVoice = true, bool bShowFake = false)
	{
		Create("HeroDetailWnd", "ResGUI/HeroWnd/", false);
		ProtoHero protoHero = new ProtoHero(heroDBData);
		m_Self.uBaseFlag = heroDBData.uFlag;
		NGUITools.SetActive(m_Self.gameObject, true);
		m_Self.m_bShowFake = bShowFake;
		// UpdateHero must run first, because SetVoiceData reads the m_HeroDBData that it stores.
		m_Self.UpdateHero(heroDBData);
		m_Self.SetVoiceData();
		m_Self.transform.parent = parentTrans;
		m_Self.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_Self.m_bDestroyOnClick = bDestroyOnClick;
		if (bVoice && protoHero != null && protoHero.XmlData != null)
		{
			if (GData.soundManager.VoicePlayer.SoundSource != null)
			{
				GData.soundManager.VoicePlayer.SoundSource.Stop();
			}
			GData.soundManager.PlayVoice(protoHero.GroupData.pVList, protoHero.GroupData.pVPack, true);
		}
		return m_Self;
	}

	/// <summary>
	/// A null record is ignored and leaves the current display as it is. For another account's rank
	/// 10, rank-type-0 hero, the id is kept as the base for ChangeStatus.
	/// </summary>
	public void UpdateHero(Proto.DB_HERO_DATA heroDBData, Type UpdateType = Type.ALL)
	{
		if (heroDBData == null)
		{
			return;
		}
		m_HeroDBData = heroDBData;
		if (m_HeroDBData.lAccID != GData.PlayerParams.m_SelfData.login_id)
		{
			_HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
			if (data.cRank == 10 && data.cRankType == 0)
			{
				m_HeroBaseID = m_HeroDBData.uXID;
			}
		}
		UpdateData(UpdateType);
	}

	/// <summary>
	/// Builds the voice grid and adjusts the scroll sections and title areas for the current
	/// record. The left shifts here are relative, so they rely on this running once per window, as
	/// Create does.
	/// </summary>
	private void SetVoiceData()
	{
		ProtoHero protoHero = new ProtoHero(m_HeroDBData);
		// Voice buttons exist only when the detail-voice system switch is on and the hero's group
		// has a voice pack.
		if (GData.PlayerParams.CheckSystemSwitchFlag(Proto.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.DETAIL_VOICE_SYSTEM) && protoHero.GroupData.pVPack != string.Empty)
		{
			pVoiceNameArray = new string[19]
			{
				protoHero.GroupData.pVList, protoHero.GroupData.pVLogin, protoHero.GroupData.pVBPre, protoHero.GroupData.pVAdv, protoHero.GroupData.pVTalk1, protoHero.GroupData.pVTalk2, protoHero.GroupData.pVTalk3, protoHero.GroupData.pVSkill, protoHero.GroupData.pVDead, protoHero.GroupData.pVBOpen,
				protoHero.GroupData.pVStrike, protoHero.GroupData.pVBWin1, protoHero.GroupData.pVBWin2, protoHero.GroupData.pVBWin3, protoHero.GroupData.pVBFail, protoHero.GroupData.pVIdle, protoHero.GroupData.pVLvup, protoHero.GroupData.pVMofu, protoHero.GroupData.pVGift
			};
			// Destroys the previous buttons from a list snapshot, then clears the dictionary, so a
			// rebuild never leaves stale keys.
			foreach (HeroVoiceObj item in m_HeroVoiceObjList.Values.ToList())
			{
				Object.DestroyImmediate(item.gameObject);
			}
			m_HeroVoiceObjList.Clear();
			HeroVoiceObj heroVoiceObj = null;
			for (int i = 0; i < pVoiceNameArray.Length; i++)
			{
				// Unlock rules by index: 0 to 6, 17 and 18 have no condition. 7 and 8 need hero
				// level 10, 9 and 10 level 20, and 11 and 12 level 30. 13 and 14 need 40 in JP and
				// 30 elsewhere. 15 and 16 need 50 in JP; elsewhere they use the VIP condition with
				// no hero record.
				switch (i)
				{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 17:
				case 18:
					heroVoiceObj = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0f, 0f, -5f), pVoiceNameArray[i], 0, i, HeroVoiceObj.CONDITION_TYPE.NULL, m_HeroDBData);
					break;
				case 7:
				case 8:
					heroVoiceObj = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0f, 0f, -5f), pVoiceNameArray[i], 10, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
					break;
				case 9:
				case 10:
					heroVoiceObj = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0f, 0f, -5f), pVoiceNameArray[i], 20, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
					break;
				case 11:
				case 12:
					heroVoiceObj = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0f, 0f, -5f), pVoiceNameArray[i], 30, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
					break;
				case 13:
				case 14:
					if (GData.CheckCountry_JP())
					{
						heroVoiceObj = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0f, 0f, -5f), pVoiceNameArray[i], 40, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
					}
					else
					{
						heroVoiceObj = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0f, 0f, -5f), pVoiceNameArray[i], 30, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
					}
					break;
				case 15:
				case 16:
					if (GData.CheckCountry_JP())
					{
						heroVoiceObj = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0f, 0f, -5f), pVoiceNameArray[i], 50, i, HeroVoiceObj.CONDITION_TYPE.HERO_LEVEL, m_HeroDBData);
					}
					else
					{
						heroVoiceObj = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0f, 0f, -5f), pVoiceNameArray[i], 0, i, HeroVoiceObj.CONDITION_TYPE.VIP_LEVEL, null);
					}
					break;
				default:
					heroVoiceObj = HeroVoiceObj.Create(m_VoiceGrid.transform, new Vector3(0f, 0f, -5f), pVoiceNameArray[i], 0, i, HeroVoiceObj.CONDITION_TYPE.NULL, null);
					break;
				}
				// Every button routes to PlayVoice(GameObject), which recovers the index from the
				// button.
				UIEventListener.Get(heroVoiceObj.gameObject).onClick += PlayVoice;
				m_HeroVoiceObjList.Add((uint)i, heroVoiceObj);
			}
			m_VoiceGrid.Reposition();
		}
		// Without a voice pack, the voice section (info 4, title 5) is hidden.
		if (protoHero.GroupData.pVPack == string.Empty)
		{
			m_ScrollWnd.m_InfoSections[4].SetActive(false);
			m_ScrollWnd.m_TitleAreaObj[5].SetActive(false);
		}
		// A non-zero value under this PlayerPrefs key means the scroll starts open. Outside JP, a
		// closed start lifts the status, dialog and lock objects by 500. JP always opens the
		// scroll.
		bool flag = ((PlayerPrefs.GetInt(Proto.SVR_DEFINE.PPKEYS_HERO_DETAIL_SCROLL, 0) == 0) ? false : true);
		if (!flag && !GData.CheckCountry_JP())
		{
			m_StatusObj.transform.localPosition += new Vector3(0f, 500f, 0f);
			m_DialogObj.transform.localPosition += new Vector3(0f, 500f, 0f);
			m_LockObj.transform.localPosition += new Vector3(0f, 500f, 0f);
		}
		m_ScrollWnd.SetOpenScroll((!GData.CheckCountry_JP()) ? flag : true);
		m_ShowStandArea.SetActive(false);
		uint[] pHGID = null;
		uint[] pHSkillID = null;
		float num = 0f;
		// Lays out group skills. The first entry fills the template labels, and each later entry
		// clones them. num tracks the bottom of the last description, its y minus height times
		// scale. For example, a description at y −40 with relative height 3 and scale 20 puts the
		// next name at −100 and its description at −122.
		if (protoHero.GroupData.GetHGSkills(out pHGID, out pHSkillID))
		{
			m_HGSkillBlock.SetActive(true);
			_HEROGROUPDATA_ data = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(pHGID[0]);
			if (data != null)
			{
				_HERODATA_ data2 = _GAMEDATA_<uint, _HERODATA_>.GetData(data.uHeroXID);
				CSkill cSkill = new CSkill(pHSkillID[0]);
				if (cSkill != null && data2 != null)
				{
					m_HGSkillName.text = string.Format(_STRINGDATA_.GetString(1180u), cSkill.SkillData.pName, data2.pName);
					m_HGSkillDescription.text = TransData.GetSkillTip(cSkill, protoHero.nATK, protoHero.nDEF, protoHero.nHPMax, GData.GetCountryString()) + "\n";
					num = m_HGSkillDescription.transform.localPosition.y - m_HGSkillDescription.relativeSize.y * m_HGSkillDescription.transform.localScale.y;
					// Stops at the first group id with no table entry, but only skips an entry
					// whose hero data is missing.
					for (int i = 1; i < pHGID.Length; i++)
					{
						data = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(pHGID[i]);
						if (data == null)
						{
							break;
						}
						data2 = _GAMEDATA_<uint, _HERODATA_>.GetData(data.uHeroXID);
						cSkill = new CSkill(pHSkillID[i]);
						if (cSkill == null || data2 == null)
						{
							continue;
						}
						Vector3 localPosition = new Vector3(m_HGSkillName.transform.localPosition.x, num, m_HGSkillName.transform.localPosition.z);
						UILabel component = Object.Instantiate(m_HGSkillName.gameObject).GetComponent<UILabel>();
						UILabel component2 = Object.Instantiate(m_HGSkillDescription.gameObject).GetComponent<UILabel>();
						component.transform.parent = m_HGSkillBlock.transform;
						component2.transform.parent = m_HGSkillBlock.transform;
						component.text = string.Format(_STRINGDATA_.GetString(1180u), cSkill.SkillData.pName, data2.pName);
						component2.text = TransData.GetSkillTip(cSkill, protoHero.nATK, protoHero.nDEF, protoHero.nHPMax, GData.GetCountryString()) + "\n";
						component.transform.localPosition = localPosition;
						component2.transform.localPosition = new Vector3(m_HGSkillDescription.transform.localPosition.x, localPosition.y - 22f, m_HGSkillDescription.transform.localPosition.z);
						num = component2.transform.localPosition.y - component2.relativeSize.y * component2.transform.localScale.y;
					}
				}
			}
			num += m_HGSkillBlock.transform.localPosition.y;
		}
		else
		{
			// With no group skills, section 1 and title 2 are hidden. Later sections and titles
			// slide left by one section width of 720, the same width as the panel clip set in
			// CloseStandArea.
			m_HGSkillBlock.SetActive(false);
			m_ScrollWnd.m_InfoSections[1].SetActive(false);
			m_ScrollWnd.m_TitleAreaObj[2].SetActive(false);
			m_ScrollWnd.m_InfoSections[2].transform.localPosition -= new Vector3(720f, 0f, 0f);
			m_ScrollWnd.m_InfoSections[3].transform.localPosition -= new Vector3(720f, 0f, 0f);
			m_ScrollWnd.m_InfoSections[4].transform.localPosition -= new Vector3(720f, 0f, 0f);
			m_ScrollWnd.m_TitleAreaObj[3].transform.localPosition -= new Vector3(720f, 0f, 0f);
			m_ScrollWnd.m_TitleAreaObj[4].transform.localPosition -= new Vector3(720f, 0f, 0f);
			m_ScrollWnd.m_TitleAreaObj[5].transform.localPosition -= new Vector3(720f, 0f, 0f);
		}
		// For the player's own hero, the picture-choice section shows only for an awakened rank
		// type with an awake picture id (large picture) or awake picture path (SD). If neither
		// exists, the voice section slides left 720 to fill the gap. Other accounts' heroes always
		// hide it and slide.
		if (m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
		{
			bool flag2 = protoHero.XmlData.cRankType != 0 && protoHero.GroupData.pAwakePicID != string.Empty;
			bool flag3 = protoHero.XmlData.cRankType != 0 && protoHero.GroupData.pAwakePicPath != string.Empty;
			m_ScrollWnd.m_InfoSections[3].SetActive(flag2 || flag3);
			m_ScrollWnd.m_TitleAreaObj[4].SetActive(flag2 || flag3);
			m_ScrollWnd.m_InfoSections[4].transform.localPosition -= new Vector3((!(flag2 || flag3)) ? 720 : 0, 0f, 0f);
			m_ScrollWnd.m_TitleAreaObj[5].transform.localPosition -= new Vector3((!(flag2 || flag3)) ? 720 : 0, 0f, 0f);
			m_PicArea.SetActive(flag2);
			m_SDPicArea.SetActive(flag3);
			if (flag2)
			{
				// Both normal and awake thumbnails are loaded so the player can pick between them.
				m_PicNormalPic.LoadAndSetIconExbyMercBall(GData.PlayerParams.GetGroupCharaPic(protoHero.uXID), protoHero.GroupData.pBallPath);
				m_PicAwakePic.LoadAndSetIconExbyMercBall(GData.PlayerParams.GetGroupCharaPic(protoHero.uXID, bIsAwakePic: true), protoHero.GroupData.pBallPath);
			}
			if (flag3)
			{
				m_SDNormalPic.LoadAndSetIconExbyCharaSDPic(GData.PlayerParams.GetCharaSDPicID(protoHero.uXID) + "w-00", GData.PlayerParams.GetCharaPath(protoHero.uXID), null, protoHero, false, true);
				m_SDAwakePic.LoadAndSetIconExbyCharaSDPic(GData.PlayerParams.GetCharaSDPicID(protoHero.uXID, bIsAwakePic: true) + "w-00", GData.PlayerParams.GetCharaPath(protoHero.uXID, bIsAwakePic: true), null, protoHero, false, true);
			}
		}
		else
		{
			m_ScrollWnd.m_InfoSections[3].SetActive(false);
			m_ScrollWnd.m_TitleAreaObj[4].SetActive(false);
			m_ScrollWnd.m_InfoSections[4].transform.localPosition -= new Vector3(720f, 0f, 0f);
			m_ScrollWnd.m_TitleAreaObj[5].transform.localPosition -= new Vector3(720f, 0f, 0f);
		}
	}

	/// <summary>
	/// protoHero comes from the full record. protoHero2 is built from id and level alone; its HP,
	/// ATK and DEF are shown outside JP, and its CRIT is shown everywhere. JP instead shows the
	/// record's stats plus the special-name bonuses.
	/// </summary>
	private void UpdateData(Type UpdateType)
	{
		ProtoHero protoHero = new ProtoHero(m_HeroDBData);
		ProtoHero protoHero2 = new ProtoHero(m_HeroDBData.uXID, m_HeroDBData.nLevel, CTeamPos.Main_1);
		if (UpdateType == Type.ALL)
		{
			_SPECIALNAMEDATA_ data = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(m_HeroDBData.uSPNameXID);
			// Missing hero or group table data blanks every widget and returns from the whole
			// method, skipping the PIC and SD parts as well.
			if (protoHero.XmlData == null || protoHero.GroupData == null)
			{
				m_HeroName.text = string.Empty;
				m_Level.text = string.Empty;
				m_HP.text = string.Empty;
				m_ATK.text = string.Empty;
				m_DEF.text = string.Empty;
				m_CRIT.text = string.Empty;
				m_Cost.text = string.Empty;
				m_CV.text = string.Empty;
				m_Illustration.text = string.Empty;
				m_Group.text = string.Empty;
				m_HeroGroupBG.atlasName = string.Empty;
				m_ExpBar.fillAmount = 0f;
				m_HeroRank.atlas = null;
				m_HeroJob.atlas = null;
				m_HeroRankStar.atlas = null;
				m_ExpNum.text = string.Empty;
				return;
			}
			int lvMax = protoHero.XmlData.GetLvMax(protoHero.XmlData.cRank, protoHero.XmlData.cRankType, GData.PlayerParams.m_SelfData.nLevel);
			long num = 0L;
			long num2 = 0L;
			// lvMax depends on the player's own level as well as the hero's rank. A hero at or
			// above that cap shows MAX.
			if (m_HeroDBData.nLevel <= lvMax)
			{
				// The target level is the next level, capped at lvMax. num is the experience still
				// needed and num2 is the span of the current level. With GetExp(6)=1000,
				// GetExp(5)=600 and lExp 800 at level 5, num=200, num2=400, the bar is half full,
				// and the label reads 200/400.
				ProtoHero protoHero3 = new ProtoHero(m_HeroDBData.uXID, (!(m_HeroDBData.nLevel + 1 < lvMax)) ? lvMax : (m_HeroDBData.nLevel + 1), CTeamPos.Main_1);
				num = _EXPDATA_.g_HeroExp.GetExp(protoHero3.nLevel) - m_HeroDBData.lExp;
				num2 = _EXPDATA_.g_HeroExp.GetExp(protoHero3.nLevel) - _EXPDATA_.g_HeroExp.GetExp(protoHero.nLevel);
			}
			// Special-name bonuses default to 0 when uSPNameXID has no table entry.
			int num3 = (data == null) ? 0 : data.iEffectHP;
			int num4 = (data == null) ? 0 : data.iEffectDEF;
			int num5 = (data == null) ? 0 : data.iEffectATK;
			m_HeroName.text = protoHero.XmlData.pName;
			m_Level.text = protoHero.nLevel.ToString();
			m_HP.text = ((!GData.CheckCountry_JP()) ? protoHero2.nHPMax.ToString() : (protoHero.nHPMax + num3).ToString());
			m_ATK.text = ((!GData.CheckCountry_JP()) ? protoHero2.nATK.ToString() : (protoHero.nATK + num5).ToString());
			m_DEF.text = ((!GData.CheckCountry_JP()) ? protoHero2.nDEF.ToString() : (protoHero.nDEF + num4).ToString());
			// CRIT is stored as a fraction, so 0.25 shows as 25%.
			m_CRIT.text = protoHero2.fCRIT * 100f + "%";
			m_Cost.text = protoHero.XmlData.uCost.ToString();
			// The voice-actor line is empty for the CHL country or when the group has no CV name.
			m_CV.text = ((GData.GetCountry() != GameMainObject.Country.CHL && !string.IsNullOrEmpty(protoHero.GroupData.pCV)) ? (_STRINGDATA_.GetString(180u) + protoHero.GroupData.pCV) : string.Empty);
			m_Illustration.text = protoHero.GroupData.pillustration;
			// Groups 1 to 5 set a label string and a background sprite, and 0 clears both. Any
			// other value leaves whatever the previous update showed.
			switch (protoHero.GroupData.cGroup)
			{
			case 1:
				m_Group.text = _STRINGDATA_.GetString(1173u);
				m_HeroGroupBG.LoadAndSetIconExbyAtlas("BtnTj_y", "ui17", isFitSize: true);
				break;
			case 2:
				m_Group.text = _STRINGDATA_.GetString(1174u);
				m_HeroGroupBG.LoadAndSetIconExbyAtlas("Btn_GD_y", "ui17", isFitSize: true);
				break;
			case 3:
				m_Group.text = _STRINGDATA_.GetString(1175u);
				m_HeroGroupBG.LoadAndSetIconExbyAtlas("Btn_PL_y", "ui17", isFitSize: true);
				break;
			case 4:
				m_Group.text = _STRINGDATA_.GetString(1176u);
				m_HeroGroupBG.LoadAndSetIconExbyAtlas("Btn_Mon_y", "ui17", isFitSize: true);
				break;
			case 5:
				m_Group.text = _STRINGDATA_.GetString(1177u);
				m_HeroGroupBG.LoadAndSetIconExbyAtlas("Btn_Other_y", "ui17", isFitSize: true);
				break;
			case 0:
				m_Group.text = string.Empty;
				m_HeroGroupBG.atlasName = string.Empty;
				break;
			}
			if (m_HeroDBData.nLevel < lvMax)
			{
				// At lvMax num2 would be 0, so that case falls through to MAX below.
				m_ExpBar.fillAmount = 1f - (float)num / (float)num2;
				m_ExpNum.text = m_HeroDBData.lExp - _EXPDATA_.g_HeroExp.GetExp(protoHero.nLevel) + "/" + num2;
			}
			else
			{
				m_ExpBar.fillAmount = 1f;
				m_ExpNum.text = "MAX";
			}
			m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(protoHero.XmlData.cRank, GData.GetCountryString()), "ui_common01", isFitSize: true);
			m_HeroRankStar.LoadAndSetIconExbyAtlas("stars_big_s" + protoHero.XmlData.cRank, "uiHeroBall", isFitSize: true);
			switch (protoHero.XmlData.cAttrib)
			{
			case 1:
				m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", isFitSize: true);
				break;
			case 2:
				m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", isFitSize: true);
				break;
			case 3:
				m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", isFitSize: true);
				break;
			}
			// The player's own hero gets the lock and dialog buttons. Otherwise only a rank-10
			// record with account id 0, such as one made by CreateFakeHero, shows the awake-cycle
			// button.
			if (m_HeroDBData.lAccID == GData.PlayerParams.m_SelfData.login_id)
			{
				m_LockIcon.LoadAndSetIconExbyAtlas((!m_HeroDBData.IsLock()) ? "hero_unlock_btn" : "hero_lock_btn", "ui02", isFitSize: true);
				m_LockBtn.gameObject.SetActive(true);
				m_DialogBtn.gameObject.SetActive(true);
				m_AwakeBtn.SetActive(false);
			}
			else
			{
				m_LockBtn.gameObject.SetActive(false);
				m_DialogBtn.gameObject.SetActive(false);
				m_AwakeBtn.SetActive(protoHero.XmlData.cRank == 10 && m_HeroDBData.lAccID == 0);
			}
			if (m_bShowFake)
			{
				m_ExpNum.gameObject.SetActive(false);
			}
			// The message board needs both the system switch and a logged picture id; the stand
			// button needs only the logged picture id.
			m_MsgBoardBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(Proto.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.MSG_BOARD) && GData.PlayerParams.IsLogHeroPicID(protoHero.XmlData.uPicid));
			m_ShowStandBtn.SetActive(GData.PlayerParams.IsLogHeroPicID(protoHero.XmlData.uPicid));
			// Rank type 0, 1 or 2 picks the awake button art, label, description and background.
			// Type 1 falls back to the normal description when its awake text is empty.
			switch (protoHero.XmlData.cRankType)
			{
			case 0:
				m_AwakeBtnPic.LoadAndSetIconExbyAtlas("awakeningbtn1_h", "ui14", isFitSize: true);
				m_AwakeLabel.text = _STRINGDATA_.GetString(1501u);
				m_HeroDescription.text = protoHero.GroupData.pNormalDesc;
				m_Self.m_HeroDetailBG.LoadAndSetIconExbyAtlas("create_role_bg", "CreateRoleUI", isFitSize: true);
				break;
			case 1:
				m_AwakeBtnPic.LoadAndSetIconExbyAtlas("awakeningbtn2_h", "ui14", isFitSize: true);
				m_AwakeLabel.text = _STRINGDATA_.GetString(1502u);
				m_HeroDescription.text = (string.IsNullOrEmpty(protoHero.GroupData.pAwakeDesc) ? protoHero.GroupData.pNormalDesc : protoHero.GroupData.pAwakeDesc);
				m_Self.m_HeroDetailBG.LoadAndSetIconExbyAtlas("Deified_BG", "ui16", isFitSize: true);
				break;
			case 2:
				m_AwakeBtnPic.LoadAndSetIconExbyAtlas("awakeningbtn_n", "ui14", isFitSize: true);
				m_AwakeLabel.text = _STRINGDATA_.GetString(5227u);
				m_HeroDescription.text = protoHero.GroupData.pDemonDesc;
				m_Self.m_HeroDetailBG.LoadAndSetIconExbyAtlas("Enchanted_BG", "ui16", isFitSize: true);
				break;
			}
			CSkill[] skill = new CSkill[4]
			{
				new CSkill(protoHero.XmlData.uAFSkill),
				new CSkill(protoHero.XmlData.uARSkill),
				new CSkill(protoHero.XmlData.uPFSkill),
				new CSkill(protoHero.XmlData.uPRSkill)
			};
			Proto.DB_EQUIP_BUFF_DATA[] bDatas = new Proto.DB_EQUIP_BUFF_DATA[2]
			{
				(m_HeroDBData.pWBuff.cBufftype == 0) ? null : m_HeroDBData.pWBuff,
				(m_HeroDBData.pABuff.cBufftype == 0) ? null : m_HeroDBData.pABuff
			};
			// Stacks six SkillDesc blocks, so m_SkillDescs needs at least six entries. Each block
			// is filled before its m_MaxPosY is read, and the next block goes at that y plus
			// m_MaxPosY minus a 25 gap. For example, block 0 at y 0 with m_MaxPosY −180 puts block
			// 1 at −205.
			float num6 = 0f;
			float num7 = 25f;
			m_SkillDescs[0].SetSkillDesc(m_HeroDBData, protoHero);
			num6 = m_SkillDescs[0].gameObject.transform.localPosition.y + m_SkillDescs[0].m_MaxPosY - num7;
			m_SkillDescs[1].gameObject.transform.localPosition = new Vector3(m_SkillDescs[1].gameObject.transform.localPosition.x, num6, m_SkillDescs[1].gameObject.transform.localPosition.z);
			m_SkillDescs[1].SetSkillDesc(m_HeroDBData, protoHero, SkillDesc.SKILLTYPE.ACTIVE_BACK);
			num6 = m_SkillDescs[1].gameObject.transform.localPosition.y + m_SkillDescs[1].m_MaxPosY - num7;
			m_SkillDescs[2].gameObject.transform.localPosition = new Vector3(m_SkillDescs[2].gameObject.transform.localPosition.x, num6, m_SkillDescs[2].gameObject.transform.localPosition.z);
			m_SkillDescs[2].SetSkillDesc(m_HeroDBData, protoHero, SkillDesc.SKILLTYPE.PASSIVE_FRONT);
			num6 = m_SkillDescs[2].gameObject.transform.localPosition.y + m_SkillDescs[2].m_MaxPosY - num7;
			m_SkillDescs[3].gameObject.transform.localPosition = new Vector3(m_SkillDescs[3].gameObject.transform.localPosition.x, num6, m_SkillDescs[3].gameObject.transform.localPosition.z);
			m_SkillDescs[3].SetSkillDesc(m_HeroDBData, protoHero, SkillDesc.SKILLTYPE.PASSIVE_BACK);
			num6 = m_SkillDescs[3].gameObject.transform.localPosition.y + m_SkillDescs[3].m_MaxPosY - num7;
			m_SkillDescs[4].gameObject.transform.localPosition = new Vector3(m_SkillDescs[4].gameObject.transform.localPosition.x, num6, m_SkillDescs[4].gameObject.transform.localPosition.z);
			m_SkillDescs[4].SetSkillDesc(m_HeroDBData, protoHero, SkillDesc.SKILLTYPE.WEAPON_SKILL);
			num6 = m_SkillDescs[4].gameObject.transform.localPosition.y + m_SkillDescs[4].m_MaxPosY - num7;
			m_SkillDescs[5].gameObject.transform.localPosition = new Vector3(m_SkillDescs[5].gameObject.transform.localPosition.x, num6, m_SkillDescs[5].gameObject.transform.localPosition.z);
			m_SkillDescs[5].SetSkillDesc(m_HeroDBData, protoHero, SkillDesc.SKILLTYPE.ARMOR_SKILL);
		}
		if (UpdateType == Type.ALL || UpdateType == Type.PIC)
		{
			// Loads the large picture for the current awake choice. SetIconCallBack then positions
			// it and rebuilds the face particles.
			m_HeroLargeFace.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(protoHero.uXID, protoHero.bAwakeSet), SetIconCallBack, protoHero, false, false);
			// The normal/awake lights are touched only when an awake picture exists for an
			// awakened rank type.
			bool flag = protoHero.XmlData.cRankType != 0 && protoHero.GroupData.pAwakePicID != string.Empty;
			if (flag)
			{
				m_PicNormalLight.SetActive(!protoHero.bAwakeSet);
				m_PicAwakeLight.SetActive(protoHero.bAwakeSet);
			}
		}
		// Only ALL (value 0) and SD continue to the SD sprite section.
		if (UpdateType != 0 && UpdateType != Type.SD)
		{
			return;
		}
		string resName = GData.PlayerParams.GetCharaSDPicID(protoHero.uXID, protoHero.bAwakeSDSet) + "r-00";
		string resURL = GData.PlayerParams.GetCharaPath(protoHero.uXID, protoHero.bAwakeSDSet);
		m_ScrollWnd.m_HeroWalk.m_HeroSprite.LoadAndSetIconExbyCharaSDPic(resName, resURL, null, protoHero, false, true);
		// HeroWalk is given the hero so the walking sprite matches the loaded picture.
		m_ScrollWnd.m_HeroWalk.m_PHero = protoHero;
		bool flag2 = protoHero.XmlData.cRankType != 0 && protoHero.GroupData.pAwakePicPath != string.Empty;
		if (flag2)
		{
			m_SDNormalLight.SetActive(!protoHero.bAwakeSDSet);
			m_SDAwakeLight.SetActive(protoHero.bAwakeSDSet);
		}
	}

	/// <summary>
	/// Places the picture with a top-left pivot at the group's center offset. It outlines rank-10,
	/// type-2 faces and clears the effect for rank-10 types 0 and 1. It then reloads the shared
	/// particles under the face's parent at (0,400,−1), with reset.
	/// </summary>
	private void SetIconCallBack(object obj)
	{
		ProtoHero protoHero = obj as ProtoHero;
		if (protoHero != null)
		{
			m_HeroLargeFace.pivot = UIWidget.Pivot.TopLeft;
			m_HeroLargeFace.transform.localPosition = new Vector3(0f, 0f, -1f) + new Vector3(protoHero.GroupData.nCenterX, protoHero.GroupData.nCenterY, 0f);
			if (protoHero.XmlData.cRank == 10)
			{
				switch (protoHero.XmlData.cRankType)
				{
				case 0:
				case 1:
					m_HeroLargeFace.effectStyle = UISprite.Effect.None;
					break;
				case 2:
					m_HeroLargeFace.effectStyle = UISprite.Effect.Outline;
					m_HeroLargeFace.effectDistance = new Vector2(3f, 3f);
					break;
				}
			}
			SetFaceEffect(protoHero.XmlData, m_HeroLargeFace.transform.parent, new Vector3(0f, 400f, -1f), bReset: true);
		}
	}

	/// <summary>
	/// Positions the standing picture with a top-left pivot at the group's center offset, 120
	/// lower, then switches the pivot to center.
	/// </summary>
	private void SetStandCallBack(object obj)
	{
		ProtoHero protoHero = obj as ProtoHero;
		if (protoHero != null)
		{
			m_StandHero.pivot = UIWidget.Pivot.TopLeft;
			m_StandHero.transform.localPosition = new Vector3(protoHero.GroupData.nCenterX, -120f + (float)protoHero.GroupData.nCenterY, -1f);
			m_StandHero.pivot = UIWidget.Pivot.Center;
		}
	}

	/// <summary>
	/// With bReset, existing effects are destroyed first. Without it, the call returns if any slot
	/// still holds an object. Slots this rank does not reload keep destroyed references, which
	/// Unity compares equal to null, so the placement loop skips them.
	/// </summary>
	public static void SetFaceEffect(_HERODATA_ heroData, Transform parent, Vector3 pos, bool bReset)
	{
		_HEROGROUPDATA_ data = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
		if (bReset)
		{
			GameObject[] array = g_particleObjs;
			foreach (GameObject gameObject in array)
			{
				if (gameObject != null)
				{
					Object.DestroyImmediate(gameObject);
				}
			}
		}
		else
		{
			GameObject[] array2 = g_particleObjs;
			foreach (GameObject gameObject2 in array2)
			{
				if (gameObject2 != null)
				{
					return;
				}
			}
		}
		// Ranks pick effects: 3 loads only slot 2. 4 to 9 add a group effect in slot 0, and 5 and
		// 7 add an attribute effect in slot 1. Rank 10 depends on rank type. Ranks outside 3 to 10
		// load nothing.
		switch (heroData.cRank)
		{
		case 4:
		{
			string particleNameByGroup2 = getParticleNameByGroup(heroData.id, data.cGroup);
			g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(particleNameByGroup2);
			// The name concatenates the rank, so rank 4 loads "13r4".
			g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r" + heroData.cRank);
			break;
		}
		case 3:
			g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r" + heroData.cRank);
			break;
		case 5:
		{
			string particleNameByGroup3 = getParticleNameByGroup(heroData.id, data.cGroup);
			g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(particleNameByGroup3);
			particleNameByGroup3 = getParticleNameByAttrib(heroData.cAttrib);
			g_particleObjs[1] = GData.dataLoadManager.LoadParticleObject(particleNameByGroup3);
			g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r" + heroData.cRank);
			break;
		}
		case 6:
		{
			string particleNameByGroup4 = getParticleNameByGroup(heroData.id, data.cGroup);
			g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(particleNameByGroup4);
			g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r5");
			g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("6021");
			break;
		}
		case 7:
		{
			string particleNameByGroup5 = getParticleNameByGroup(heroData.id, data.cGroup);
			g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(particleNameByGroup5);
			particleNameByGroup5 = getParticleNameByAttrib(heroData.cAttrib);
			g_particleObjs[1] = GData.dataLoadManager.LoadParticleObject(particleNameByGroup5);
			g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("6019");
			break;
		}
		case 8:
		{
			string particleNameByGroup = getParticleNameByGroup(heroData.id, data.cGroup);
			g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(particleNameByGroup);
			g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r5");
			g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("6020");
			break;
		}
		case 9:
		{
			string particleNameByGroup6 = getParticleNameByGroup(heroData.id, data.cGroup);
			g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(particleNameByGroup6);
			g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r5");
			g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("6017");
			g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("6018");
			break;
		}
		case 10:
			switch (heroData.cRankType)
			{
			case 1:
				g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("3004");
				g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("3004a");
				break;
			case 2:
				g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("3003a");
				g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("3003");
				break;
			default:
				string particleNameByGroup7 = getParticleNameByGroup(heroData.id, data.cGroup);
				g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject(particleNameByGroup7);
				g_particleObjs[2] = GData.dataLoadManager.LoadParticleObject("13r5");
				g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("6017");
				g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("6018");
				g_particleObjs[5] = GData.dataLoadManager.LoadParticleObject("6020");
				break;
			}
			break;
		}
		GameObject[] array3 = g_particleObjs;
		foreach (GameObject gameObject3 in array3)
		{
			if (gameObject3 != null)
			{
				gameObject3.transform.parent = parent;
				// Each object's slot index picks its offset: slots 0 to 2 at pos, slot 3 at pos
				// with z −10, and slots 4 and 5 at pos with z +20. Rotation and scale are reset so
				// a new parent does not skew the effect.
				gameObject3.transform.localPosition = ((System.Array.IndexOf(g_particleObjs, gameObject3) <= 2) ? pos : ((System.Array.IndexOf(g_particleObjs, gameObject3) != 3) ? (pos + new Vector3(0f, 0f, 20f)) : (pos + new Vector3(0f, 0f, -10f))));
				gameObject3.transform.eulerAngles = Vector3.zero;
				gameObject3.transform.localScale = Vector3.one;
				ParticleScaler.AddParticleScaler(gameObject3);
				gameObject3.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Hides the status, scroll and animated picture, and enables multi-touch so Update can
	/// pinch-zoom. It then loads the standing picture for the current awake choice.
	/// </summary>
	private void ShowStandArea(GameObject go)
	{
		m_Status_TP.gameObject.SetActive(false);
		m_ScrollWnd.gameObject.SetActive(false);
		m_AnimObj_HeroPic.SetActive(false);
		Input.multiTouchEnabled = true;
		ProtoHero protoHero = new ProtoHero(m_HeroDBData);
		m_StandHero.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(protoHero.uXID, protoHero.bAwakeSet), SetStandCallBack, protoHero, false, false);
		m_ShowStandArea.SetActive(true);
	}

	/// <summary>
	/// Undoes ShowStandArea. It also resets the hero panel to the origin with a 720 by 1280 clip
	/// and returns the pinch scale to 1.
	/// </summary>
	private void CloseStandArea(GameObject go)
	{
		m_Status_TP.gameObject.SetActive(true);
		m_ScrollWnd.gameObject.SetActive(true);
		m_AnimObj_HeroPic.SetActive(true);
		m_HeroPanel.gameObject.transform.localPosition = Vector3.zero;
		m_HeroPanel.clipRange = new Vector4(0f, 0f, 720f, 1280f);
		Input.multiTouchEnabled = false;
		m_scale = 1f;
		m_ScaleObj.transform.localScale = new Vector3(1f, 1f, 1f);
		m_ShowStandArea.SetActive(false);
	}

	/// <summary>
	/// Moves to the next form of the base hero: NORMAL loads uRankUp2, NORMAL_AWAKENING loads
	/// uRankUp3, and MAGIC_AWAKENING returns to the base id. If the target id has no table entry,
	/// UpdateHero receives null and keeps the display, while m_NowType still advances.
	/// </summary>
	private void ChangeStatus(GameObject go)
	{
		_HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroBaseID);
		Proto.DB_HERO_DATA dB_HERO_DATA = null;
		switch (m_NowType)
		{
		case _HERODATA_.RankType.NORMAL:
			dB_HERO_DATA = CreateFakeHero(data.uRankUp2);
			break;
		case _HERODATA_.RankType.NORMAL_AWAKENING:
			dB_HERO_DATA = CreateFakeHero(data.uRankUp3);
			break;
		case _HERODATA_.RankType.MAGIC_AWAKENING:
			dB_HERO_DATA = CreateFakeHero(m_HeroBaseID);
			break;
		}
		// A black fade is placed in front at z −450 while the window content changes.
		FadeBlack.FadeIn(0.3f, base.transform, new Vector3(0f, 0f, -450f));
		UpdateHero(dB_HERO_DATA);
		switch (m_NowType)
		{
		case _HERODATA_.RankType.NORMAL:
			m_NowType = _HERODATA_.RankType.NORMAL_AWAKENING;
			break;
		case _HERODATA_.RankType.NORMAL_AWAKENING:
			m_NowType = _HERODATA_.RankType.MAGIC_AWAKENING;
			break;
		case _HERODATA_.RankType.MAGIC_AWAKENING:
			m_NowType = _HERODATA_.RankType.NORMAL;
			break;
		}
	}

	private void DestroyWnd(GameObject go)
	{
		// Acts only while the main screen is inactive. Once WaitActiveMainScreen(true) turns it
		// back on, further close clicks do nothing.
		if (!MainScreen.self.gameObject.activeInHierarchy)
		{
			// Each open window of these types is asked to ResetParticle before this window goes
			// away.
			if (GeneralWnd<HeroRankUpAwakeningWnd>.m_Self != null)
			{
				GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.ResetParticle();
			}
			if (MainScreen.self.m_ChangeMainHeroWnd != null)
			{
				MainScreen.self.m_ChangeMainHeroWnd.ResetParticle();
			}
			if (GeneralWnd<HeroRankUpWnd>.m_Self != null)
			{
				GeneralWnd<HeroRankUpWnd>.m_Self.ResetParticle();
			}
			if (GeneralWnd<CharmShopWnd>.m_Self != null)
			{
				GeneralWnd<CharmShopWnd>.m_Self.ResetParticle();
			}
			// One packet per changed bit: 0x10 lock, 0x20 awake picture, 8 awake SD picture. For
			// example, a base of 0x10 and a current value of 0x30 posts only C2M_AwakeSetHero with
			// bAwakeSet true. Toggling a bit twice posts nothing.
			if ((m_HeroDBData.uFlag & 0x10) != (uBaseFlag & 0x10))
			{
				TELRELIN.NetworkTasks.NetworkTask.PostPacket(new Proto.C2M_LockHero
				{
					lUniqID = m_HeroDBData.lUniqID,
					bLock = ((m_HeroDBData.uFlag & 0x10) != 0)
				});
			}
			if ((m_HeroDBData.uFlag & 0x20) != (uBaseFlag & 0x20))
			{
				TELRELIN.NetworkTasks.NetworkTask.PostPacket(new Proto.C2M_AwakeSetHero
				{
					lUniqID = m_HeroDBData.lUniqID,
					bAwakeSet = ((m_HeroDBData.uFlag & 0x20) != 0)
				});
			}
			if ((m_HeroDBData.uFlag & 8) != (uBaseFlag & 8))
			{
				TELRELIN.NetworkTasks.NetworkTask.PostPacket(new Proto.C2M_AwakeSDSetHero
				{
					lUniqID = m_HeroDBData.lUniqID,
					bAwakeSDSet = ((m_HeroDBData.uFlag & 8) != 0)
				});
			}
			StartCoroutine(WaitActiveMainScreen(true));
		}
	}

	private void OpenDialogBox(GameObject go)
	{
		// The talk window is reparented under this window at z −190 so it draws in front of the
		// detail view.
		MainScreen.self.OpenTalkWnd(m_HeroDBData.uXID);
		MainScreen.self.m_TalkWnd.transform.parent = base.transform;
		MainScreen.self.m_TalkWnd.transform.localPosition = new Vector3(0f, 0f, -190f);
	}

	/// <summary>
	/// Flips bit 0x10 locally, since 0xFFFFFFEF clears exactly that bit, and updates the icon. The
	/// server only learns of it in DestroyWnd.
	/// </summary>
	private void LockHero(GameObject go)
	{
		if ((m_HeroDBData.uFlag & 0x10u) != 0)
		{
			m_HeroDBData.uFlag &= 0xFFFFFFEFu;
		}
		else
		{
			m_HeroDBData.uFlag |= 16u;
		}
		m_LockIcon.LoadAndSetIconExbyAtlas((!m_HeroDBData.IsLock()) ? "hero_unlock_btn" : "hero_lock_btn", "ui02", isFitSize: true);
	}

	private void AwakeSetHero_On(GameObject go)
	{
		AwakeSetHero(flag: true);
	}

	private void AwakeSetHero_Off(GameObject go)
	{
		AwakeSetHero(flag: false);
	}

	/// <summary>
	/// Does nothing when the requested state is already set. Otherwise it flips bit 0x20, fades,
	/// and refreshes only the large picture.
	/// </summary>
	private void AwakeSetHero(bool flag)
	{
		bool flag2 = m_HeroDBData.IsAwakeSet();
		if (flag2 == flag)
		{
			return;
		}
		if (m_HeroDBData.IsAwakeSet())
		{
			m_HeroDBData.uFlag &= 0xFFFFFFDFu;
		}
		else
		{
			m_HeroDBData.uFlag |= 32u;
		}
		FadeBlack.FadeIn(0.3f, base.transform, new Vector3(0f, 0f, -450f));
		UpdateHero(m_HeroDBData, Type.PIC);
	}

	private void AwakeSDSetHero_On(GameObject go)
	{
		AwakeSDSetHero(flag: true);
	}

	private void AwakeSDSetHero_Off(GameObject go)
	{
		AwakeSDSetHero(flag: false);
	}

	/// <summary>
	/// Flips bit 8 (0xFFFFFFF7 clears it), sends the walking sprite back via SetBackType, and
	/// reloads it after a delay in SDReOpen.
	/// </summary>
	private void AwakeSDSetHero(bool flag)
	{
		bool flag2 = m_HeroDBData.IsAwakeSDSet();
		if (flag2 == flag)
		{
			return;
		}
		if (m_HeroDBData.IsAwakeSDSet())
		{
			m_HeroDBData.uFlag &= 0xFFFFFFF7u;
		}
		else
		{
			m_HeroDBData.uFlag |= 8u;
		}
		m_ScrollWnd.m_HeroWalk.SetBackType();
		StartCoroutine(SDReOpen());
	}

	private IEnumerator SDReOpen()
	{
		// One second of scaled game time passes before the sprite is reloaded and HeroWalk.SetOpen
		// runs.
		yield return new WaitForSeconds(1f);
		UpdateHero(m_HeroDBData, Type.SD);
		m_ScrollWnd.m_HeroWalk.SetOpen();
	}

	private void OpenMsgBoardWnd(GameObject go)
	{
		_HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
		if (data != null)
		{
			// Message data is requested by the hero's picture id, not its hero id.
			MsgBoardWnd.C2M_GetMsgDatas(data.uPicid);
		}
	}

	public void PlayVoice(GameObject go)
	{
		// The button's position among the dictionary's values is used as the index into
		// pVoiceNameArray. An object not in the list gives −1.
		HeroVoiceObj component = go.GetComponent<HeroVoiceObj>();
		PlayVoice(System.Array.IndexOf(m_HeroVoiceObjList.Values.ToArray(), component));
	}

	public void PlayVoice(int nIndex)
	{
		// Stops any playing voice first, then plays the named clip from the hero's own voice pack.
		ProtoHero protoHero = new ProtoHero(m_HeroDBData);
		if (GData.soundManager.VoicePlayer.SoundSource != null)
		{
			GData.soundManager.VoicePlayer.SoundSource.Stop();
		}
		GData.soundManager.PlayVoice(pVoiceNameArray[nIndex], protoHero.GroupData.pVPack, true);
	}

	/// <summary>
	/// Groups 3, 2 and 1 map to fixed names. Any other group falls back to the hero id modulo 3, so
	/// id 7 gives "11a" and id 9 gives "11c".
	/// </summary>
	public static string getParticleNameByGroup(uint uHeroID, byte cGroupType)
	{
		string empty = string.Empty;
		switch (cGroupType)
		{
		case 3:
			empty = "11a";
			break;
		case 2:
			empty = "11b";
			break;
		case 1:
			empty = "11c";
			break;
		default:
			switch (uHeroID % 3u)
			{
			case 1u:
				empty = "11a";
				break;
			case 2u:
				empty = "11b";
				break;
			default:
				empty = "11c";
				break;
			}
			break;
		}
		return empty;
	}

	/// <summary>
	/// Only fire, wood and water produce a name; any other attribute returns an empty string.
	/// </summary>
	public static string getParticleNameByAttrib(byte cAttrib)
	{
		string empty = string.Empty;
		switch ((TELRELIN.EquipAttribType)cAttrib)
		{
		case TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
			empty = "12r";
			break;
		case TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
			empty = "12g";
			break;
		case TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
			empty = "12b";
			break;
		}
		return empty;
	}

	public void DetailOnUpOfWndAnim(bool dir)
	{
		// Plays the status tween forward or in reverse according to dir.
		m_Status_TP.Play(dir);
	}

	/// <summary>
	/// Builds a display-only record for a table id: the level is the rank's maximum (rank type 0,
	/// player level 0), and experience, flags and reinforcements are zero. Account id 0 makes
	/// UpdateData treat it as someone else's hero, which is what shows the awake button at rank 10.
	/// </summary>
	private Proto.DB_HERO_DATA CreateFakeHero(uint uHeroID)
	{
		_HERODATA_ data = _GAMEDATA_<uint, _HERODATA_>.GetData(uHeroID);
		// An id with no table entry yields null, which UpdateHero ignores.
		if (data == null)
		{
			return null;
		}
		Proto.DB_HERO_DATA dB_HERO_DATA = new Proto.DB_HERO_DATA();
		// Each generated record takes a fresh unique id from TELRELIN.Utility.lUnique.
		dB_HERO_DATA.lUniqID = TELRELIN.Utility.lUnique;
		dB_HERO_DATA.nLevel = data.GetLvMax(data.cRank, 0, 0);
		dB_HERO_DATA.lAccID = 0L;
		dB_HERO_DATA.lExp = 0L;
		dB_HERO_DATA.uFlag = 0u;
		dB_HERO_DATA.uXID = uHeroID;
		dB_HERO_DATA.lDeleteTime = 0L;
		dB_HERO_DATA.uGP = 0u;
		dB_HERO_DATA.uWeapon = data.uWeapon;
		dB_HERO_DATA.uWReinHP = 0u;
		dB_HERO_DATA.uWReinATK = 0u;
		dB_HERO_DATA.uWReinDEF = 0u;
		dB_HERO_DATA.uWReinCRIT = 0u;
		dB_HERO_DATA.uArmor = data.uArmor;
		dB_HERO_DATA.uAReinHP = 0u;
		dB_HERO_DATA.uAReinATK = 0u;
		dB_HERO_DATA.uAReinDEF = 0u;
		dB_HERO_DATA.uAReinCRIT = 0u;
		return dB_HERO_DATA;
	}
}
