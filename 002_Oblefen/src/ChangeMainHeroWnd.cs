/*
 * A MonoBehaviour panel that shows the player's main hero portrait and profile counters, with
 * buttons to pick a new main hero, rename, open the shops, the princess window and achievements.
 * Start wires the button clicks. ObjShow(true) activates the object, plays a sound, runs Init
 * (which copies the profile message into the input only on the first show) and then UpdateDate.
 * UpdateDate fills the labels through SetData and picks the title and background from the main
 * hero's rank. The portrait loads asynchronously, and SetIconCallBack positions it and applies its
 * effects when loading finishes. Hero, message and name changes go out as packets through
 * NetworkTask, and nothing here waits for a reply.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using Oblefen.Tasks;

public class ChangeMainHeroWnd : MonoBehaviour 
{
	public UISprite m_HeroFace;
	public UILabel m_PlayerName;
	public UILabel m_AchievementNum;
	public UILabel m_CharmNum;
	public UILabel m_PVPPointNum;
	public UILabel m_PVEPointNum;
	public UILabel m_ItemNum;
	public UILabel m_HeroNum;
	public GameObject m_OpenSelectHeroWndBtn;
	public GameObject m_GotoPrincessWndBtn;
	public GameObject m_WriteMessageBtn;
	public GameObject m_Rename;
	public GameObject m_GoToCharmShopBtn;
	public GameObject m_GoToPVPShopBtn;
	public GameObject m_GoToPVEShopBtn;
	public GameObject m_GoToAchievementBtn;
	public HeroSelectWnd_Ver2	m_HeroSelectWnd;
	public UIInput m_Input;
	public GameObject m_InputNameWnd;
	
	/// <summary>
	/// Guards Init so the message text is copied from player data only on the first show. Later
	/// shows keep whatever the input holds unless UpdateMessage is called.
	/// </summary>
	bool m_bInit = false;
	
	void Start()
	{
		UIEventListener.Get(m_OpenSelectHeroWndBtn).onClick = OpenSelectHeroWnd;
		UIEventListener.Get(m_GotoPrincessWndBtn).onClick = GotoPrincessWnd;
		UIEventListener.Get (m_Rename).onClick = OnRename;
		UIEventListener.Get (m_GoToCharmShopBtn).onClick = GoToCharmShop;
		UIEventListener.Get (m_GoToPVPShopBtn).onClick = GoToPVPShop;
		UIEventListener.Get (m_GoToPVEShopBtn).onClick = GoToPVEShop;
		UIEventListener.Get (m_GoToAchievementBtn).onClick = GoToAchievement;

		// The princess button is shown only when the server switch flag for that system is set and
		// the level is at least 20. For example, level 19 hides it and level 20 shows it. The
		// check runs only here in Start, so a level-up while this object lives does not toggle the
		// button.
		m_GotoPrincessWndBtn.SetActive (GData.PlayerParams.CheckSystemSwitchFlag (A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PRINCESSMAKER_SYSTEM) && !(GData.PlayerParams.m_SelfData.nLevel < 20));
		// The rename button is visible only when the JP country check passes.
		m_Rename.SetActive (GData.CheckCountry_JP ());
	}
	
	private void Init()
	{
		if (!m_bInit) 
		{
			UpdateMessage ();
			m_bInit = true; 
		}
	}
	
	public void UpdateMessage()
	{
		m_Input.text = GData.PlayerParams.m_SelfData.pMessage;
	}
	
	public void ObjShow(bool bShow)
	{
		if(bShow)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
			}
			
			GData.soundManager.PlayLvUpTake();
			
			// Init must run before UpdateDate so the message is in place when the panel first
			// appears.
			Init();
			
			UpdateDate();
		}
		else 
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	public void UpdateDate()
	{
		SetData (GData.PlayerParams.GetMainHero ());

		ProtoHero proto = new ProtoHero (GData.PlayerParams.GetMainHero ());

		// Only rank 10 heroes get a special background, chosen by cRankType: 0 uses
		// create_role_bg, 1 uses Deified_BG and 2 uses Enchanted_BG. A rank 10 hero with any other
		// type leaves the title and background unchanged, while every other rank uses
		// create_role_bg.
		if (proto.XmlData.cRank == 10) 
		{
			switch(proto.XmlData.cRankType)
			{
			case 0:
				MainScreen.self.ChangeTitleAndBg ("create_role_bg", "CreateRoleUI");
				break;
				
			case 1:
				MainScreen.self.ChangeTitleAndBg ("Deified_BG", "ui16");
				break;
				
			case 2:
				MainScreen.self.ChangeTitleAndBg ("Enchanted_BG", "ui16");
				break;
			}
		}
		else 
		{
			MainScreen.self.ChangeTitleAndBg ("create_role_bg", "CreateRoleUI");
		}

		BackKeys.self.PlayBack (null);
	}
	
	public void SetData(DB_HERO_DATA HeroDBData)
	{
		// Finds the main hero by scanning all held heroes for the first one where IsMainHero is
		// true.
		DB_HERO_DATA HeroData = GData.PlayerParams.m_HeroDatas.Values.ToList ().Find (r => r.IsMainHero ());
		
		ProtoHero protoHero = new ProtoHero(HeroData); 
		// The portrait loads only when both the XML data and the group data resolve; otherwise the
		// previous sprite stays. The counters below are filled in either case.
		if (null != protoHero.XmlData && null != protoHero.GroupData) 
		{
			m_HeroFace.LoadAndSetIconExbyCharaPic (GData.PlayerParams.GetCharaPic (protoHero.uXID, protoHero.bAwakeSet), 
			                                       new WWWResLoader.LoadResBack (SetIconCallBack), protoHero, false);
		}
		
		m_PlayerName.text = GData.PlayerParams.m_SelfData.pName;
		m_AchievementNum.text = GData.PlayerParams.m_SelfData.nAchievement.ToString ();
		m_CharmNum.text = GData.PlayerParams.m_SelfData.nCharms.ToString ();
		m_PVPPointNum.text = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint.ToString ();
		m_PVEPointNum.text = GData.PlayerParams.m_MyPvEBattleData.iPvEPoint.ToString();
		// Items and heroes are shown as held/limit, for example "45/100".
		m_ItemNum.text = string.Format ("{0}/{1}", GData.PlayerParams.GetItemHoldOn (), GData.PlayerParams.GetItemLimit ());
		m_HeroNum.text = string.Format ("{0}/{1}", GData.PlayerParams.GetHeroHoldOn (), GData.PlayerParams.GetHeroLimit ());
	}
	
	/// <summary>
	/// Receives the ProtoHero that SetData passed as the load callback's user object. The portrait
	/// is pivoted top-left and then shifted by the group's centre, so nCenterX 20 and nCenterY -10
	/// put it at (198, -573, 30).
	/// </summary>
	void SetIconCallBack(object obj)
	{
		ProtoHero protoHero = obj as ProtoHero;
		if (null != protoHero) 
		{
			m_HeroFace.pivot = UIWidget.Pivot.TopLeft;
			
			// 位置偏移
			m_HeroFace.transform.localPosition = new Vector3(178.0f, -563.0f, 30.0f) 
				+ new Vector3(protoHero.GroupData.nCenterX, protoHero.GroupData.nCenterY, 0.0f);

			// The face effect is placed at a fixed point under the portrait's parent, independent
			// of the group centre offset.
			HeroDetailWnd.SetFaceEffect (protoHero.XmlData, m_HeroFace.transform.parent, new Vector3(178.0f, -163.0f, 30.0f), true);
			
			// Only rank 10 heroes change the effect style. Types 0 and 1 clear it, type 2 gets a
			// 3-pixel outline, and any other rank keeps whatever style the sprite already had.
			if(protoHero.XmlData.cRank == 10)
			{
				switch(protoHero.XmlData.cRankType)
				{
				case 0:
				case 1:
					m_HeroFace.effectStyle = UISprite.Effect.None;
					break;
					
				case 2:
					m_HeroFace.effectStyle = UISprite.Effect.Outline;
					m_HeroFace.effectDistance = new Vector2(3, 3);
					break;
				}
			}
		}
		return;
	}


	void OpenSelectHeroWnd(GameObject Obj)
	{
		// Opens the selector 300 units in front, filtered for main-hero changes, and routes the
		// selection to ChangeMainHero. The back-key entry registered below lets the back button
		// close it.
		m_HeroSelectWnd = HeroSelectWnd_Ver2.Create(this.transform, new Vector3 (0, 0, -300), 
		                                            HeroSelectWnd_Ver2.WndSize.ROWS_4, 
		                                            1, 
		                                            HeroSelectWnd_Ver2.FilterType.CHANGE_MAIN, 
		                                            ChangeMainHero);
		MainScreen.self.m_BackKeys.AddWnd (BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_SORT_NEW);
	}
	
	void ChangeMainHero(List<DB_HERO_DATA> HeroDatas)
	{
		// An empty selection does nothing, and only the first selected hero is used.
		if (HeroDatas.Count > 0) 
		{
			NetworkTask.PostPacket(new C2M_ChangeMainHero{lUniqID = HeroDatas[0].lUniqID});

			// The voice is looked up through the hero's uXID, then its picture id, then the group
			// data. It plays immediately, before any server response.
			_HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData (_GAMEDATA_<uint, _HERODATA_>.GetData (HeroDatas [0].uXID).uPicid);
			GData.soundManager.PlayVoice(heroGroupData.pVList, heroGroupData.pVPack, true);
		}
	}
	
	void OnSubmit()
	{
		// Text matching the SQL filter is rejected first with string 52, and filter or reserved
		// words are rejected next with string 5605. Only text passing both checks is sent as the
		// new message.
		if(TELRELIN.Utility.IsSQLFilterWord(m_Input.text))
		{
			AlertWnd.Create(GData.m_MainPanel.transform, 
			                new Vector3(0, 0, -1550), _STRINGDATA_.GetString(52), null);
			return;
		}
		
		if (_GAMEDATA_.IsFilterWord(m_Input.text) || _GAMEDATA_.IsReservedWord(m_Input.text)) 
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0,0,-1550), _STRINGDATA_.GetString(5605), null);
			return;
		}
		
		NetworkTask.PostPacket (new C2M_ChangeMessage{pMessage = m_Input.text});
	}
	
	void OnRename(GameObject Obj)
	{
		// Destroys any rename window left from an earlier click so the windows do not stack.
		if (m_InputNameWnd != null) 
		{
			Destroy (m_InputNameWnd.gameObject);
		}

		// TW charges the price of special product 9008. With too few points the player is sent to
		// the charge screen; otherwise a confirm dialog shows the price, and confirming opens the
		// input window through ConfirmToChangeName. JP opens the input directly, and other
		// countries do nothing.
		if (GData.CheckCountry_TW ()) 
		{
			int price = (int)GData.PlayerParams.GetSpecialProduct(9008).uShopProductPrice;

			if (GData.PlayerParams.GetPoints () < price) 
			{
				MainTask.m_MainTask.GoToChargePoint();
				return;
			}

			AlertYesNo.Create( GData.m_MainPanel.transform, 
			                  new Vector3(0,0,-1500), 
			                  string.Format (_STRINGDATA_.GetString(1185), (int)price), 
			                  ConfirmToChangeName, null );
		} 
		else if(GData.CheckCountry_JP())
		{
			m_InputNameWnd = InputWnd.Create_Rename (MainScreen.self.transform, 
			                                       new Vector3 (0.0f, 0.0f, -1300.0f), 
			                                       _STRINGDATA_.GetString (8010), 
			                                       _STRINGDATA_.GetString (9), 
			                                       GData.PlayerParams.m_SelfData.pName, 
			                                       AfterRename, 
			                                       null, 8).gameObject;
		}
	}

	void ConfirmToChangeName()
	{
		m_InputNameWnd = InputWnd.Create_Rename (MainScreen.self.transform, 
		                                       new Vector3 (0.0f, 0.0f, -1300.0f), 
		                                       _STRINGDATA_.GetString (8010), 
		                                       _STRINGDATA_.GetString (9), 
		                                       GData.PlayerParams.m_SelfData.pName, 
		                                       AfterRename, 
		                                       null, 8).gameObject;
	}

	void AfterRename(string pStr)
	{
		// Empty names and names failing CanUseName both show string 5259.
		if (pStr == string.Empty) 
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3 (0f, 0f, -1500f), _STRINGDATA_.GetString (5259), null);
			return;
		}
		
		if (!CanUseName(pStr)) 
		{
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3 (0f, 0f, -1500f), _STRINGDATA_.GetString (5259), null);
			return;
		}
		
		NetworkTask.PostPacket(new C2M_Rename{ new_name = pStr});
	}
	
	/// <summary>
	/// Returns false at the first failing check: a special word, a filter word, a reserved word, a
	/// length over 16, the exact string 9 that the rename window is also given, or an SQL filter
	/// match.
	/// </summary>
	bool CanUseName(string pName)
	{
		if(_GAMEDATA_.IsSpecialWord_Name(pName))
		{
			return false;
		}
		
		if(_GAMEDATA_.IsFilterWord(pName))
		{
			return false;
		}
		
		if (_GAMEDATA_.IsReservedWord (pName)) 
		{
			return false;
		}
		
		if(_GAMEDATA_.IsStringLengthOver(pName, 16))
		{
			return false;
		}
		
		if(pName == _STRINGDATA_.GetString(9))
		{
			return false;
		}
		
		if(TELRELIN.Utility.IsSQLFilterWord(pName))
		{
			return false;
		}
		
		return true;
	}    
	
	/// <summary>
	/// Rebuilds only the face effect for the current main hero, at the same position
	/// SetIconCallBack uses, without reloading the portrait.
	/// </summary>
	public void ResetParticle()
	{
		// 重设粒子效果
		DB_HERO_DATA HeroData = GData.PlayerParams.m_HeroDatas.Values.ToList ().Find (r => r.IsMainHero ());
		
		ProtoHero protoHero = new ProtoHero(HeroData);
		HeroDetailWnd.SetFaceEffect (protoHero.XmlData, m_HeroFace.transform.parent, new Vector3(178.0f, -163.0f, 30.0f), true);
	}
	
	public void GotoPrincessWnd(GameObject Obj)
	{
		// Hides this window through MainScreen's own reference before opening the princess window
		// for the main hero.
		MainScreen.self.m_ChangeMainHeroWnd.gameObject.SetActive (false);
		MainScreen.self.OpenPrincessWnd (GData.PlayerParams.GetMainHero ());
		MainScreen.self.m_BackKeys.AddWnd (BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.PRINCESS_WND);
	}

	void GoToCharmShop(GameObject Obj)
	{
		MainScreen.self.OpenShopStreetWnd (null);
		MainScreen.self.GetCharmShopData (null);
	}

	void GoToPVPShop(GameObject Obj)
	{
		// The PVP shop needs level 10, and below that a note shows string 5705 with "10" filled
		// in. The charm shop has no level check.
		if (GData.PlayerParams.m_SelfData.nLevel < 10) 
		{
			MainScreen.SendNote(string.Format(_STRINGDATA_.GetString(5705), "10"));

			return;
		}

		MainScreen.self.OpenShopStreetWnd (null);
		MainScreen.self.GetPVPShopData (null);
	}

	void GoToPVEShop(GameObject Obj)
	{
		// The PVE shop needs level 30, and below that an alert shows string 8309.
		if (GData.PlayerParams.m_SelfData.nLevel < 30) 
		{
			AlertWnd.Create(GData.m_MainPanel.transform, 
			                new Vector3(0,0,-1500), _STRINGDATA_.GetString(8309), null);

			return;
		}
		
		MainScreen.self.OpenShopStreetWnd (null);
		MainScreen.self.GetPVEShopData (null);
	}

	void GoToAchievement(GameObject Obj)
	{
		MainScreen.self.OpenQuestListWnd ();

		// The quest list reference is checked after opening, and the achievement tab is opened
		// only if that reference exists.
		if (null != MainScreen.self.m_QuestWndList) 
		{
			MainScreen.self.m_QuestWndList.OpenAchievementWnd (null);
		}
	}
}
