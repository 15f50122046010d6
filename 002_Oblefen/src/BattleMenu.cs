/*
 * Runs the in-battle pause menu, a list of buttons that slide in on show and slide out before the
 * chosen window opens. ObjShow builds the buttons on first use through Init and animates every
 * transform in m_Ani. The settings, help and skill help buttons pass their opening method to
 * MainScreen.ShowMenu as a callback. The quit button asks for confirmation, then tells the server
 * and closes the battle. SetTitle fills the area, chapter and wave labels according to the
 * battle's stage type.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

public class BattleMenu : MonoBehaviour 
{
	public SystemSettingWnd m_SystemSettingWnd;
	public UIDraggablePanel m_DragPanel;
	public UIGrid m_DragPanelGrid;
	public GameObject m_Help;
	public UILabel m_AreaCh;
	public UILabel m_AreaName;
	public UILabel m_WaveNum;
	public UISprite m_BattleWaveSprite;

	// private variable
	private bool m_bInit = false;


	/// <summary>
	/// These are the transforms ShowMenu animates. Entries set in the inspector come first,
	/// followed by the buttons that Init adds.
	/// </summary>
	public List<Transform> m_Ani = new List<Transform>();

	public void ObjShow(bool bShow)
	{
		if (bShow)
		{
			if(!this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(true);
			}

		// Before the first Init, PVE, point-collect and guild mission stages hide and drop the
		// first preset entry. Init then sets m_bInit, so this runs only once per menu.
		if (MainScreen.self.m_BattleWnd != null && !m_bInit)
		{
			if (MainScreen.self.m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.PVE_STAGE || MainScreen.self.m_BattleWnd.m_StageType == (BattleWnd.STAGETYPE.POINT_COLLECT_STAGE)|| MainScreen.self.m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.GUILD_MISSION_STAGE)
			{
				m_Ani[0].gameObject.SetActive(false);
				m_Ani.RemoveAt(0);
			}
		}

		// Every item is reset to the origin before sliding in, so each show starts from the same
		// place.
		foreach(var v in m_Ani)
		{
			v.localPosition = Vector3.zero;
		}

		this.Init();

		// Each item gets the same offset of 700 along x.
		MainScreen.self.ShowMenu(this.gameObject, m_Ani.ToArray(), Enumerable.Repeat <Vector3>(new Vector3(700, 0, 0), m_Ani.Count).ToArray(), true);

		}
		else
		{
			if(this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(false);
			}
		}
	}

	private void Init()
	{
		if (!m_bInit)
		{
		// Titles and handlers pair by index, so the third button opens the skill help and the
		// fourth asks to quit. Both arrays must keep the same length.
		uint[] titleIDs = new uint[] { 5510, 5515, 9751, 5516 };

		UIEventListener.VoidDelegate[] list = new [] {
				new UIEventListener.VoidDelegate(OpenCWnd01),
				new UIEventListener.VoidDelegate(OpenCWnd02),
				new UIEventListener.VoidDelegate(OpenCWnd04),
                new UIEventListener.VoidDelegate(OpenCWnd03) };

		for (int i = 0; i < titleIDs.Length; i++)
		{
			UIImageButton obj01 = GData.dataLoadManager.LoadObject("MenuBtn01", "ResGUI/CommonWnd/").GetComponent<UIImageButton>();
			obj01.gameObject.SetActive(true);
			obj01.transform.parent = m_DragPanelGrid.transform;
			obj01.transform.localPosition = Vector3.zero;
			obj01.GetComponentInChildren<MenuBtn01>().m_Text.text = _STRINGDATA_.GetString(titleIDs[i]);
            obj01.GetComponent<UIDragPanelContents>().draggablePanel = m_DragPanel;
            UIEventListener.Get(obj01.gameObject).onClick += list[i];
			m_Ani.Add(obj01.transform);
		}

		m_DragPanelGrid.SetStartValue(true);
		m_bInit = true;
		}

        // This runs on every show, unlike the button building above.
        if(GData.CheckCountry_CH())
        {
            m_BattleWaveSprite.LoadAndSetIconExbyAtlas("BattleWave_CN", "ui04", true);
        } 
        else
        {
            m_BattleWaveSprite.LoadAndSetIconExbyAtlas("BattleWave", "ui04", true);
        }
        
        m_DragPanelGrid.Reposition();
    }

	public void OpenCWnd01(GameObject go)
	{
        // Slides the items out by -700 and passes OpenSystemSettingWnd as the callback; the two
        // help variants use -1000.
        MainScreen.self.ShowMenu(this.gameObject, m_Ani.ToArray(), Enumerable.Repeat <Vector3>(new Vector3(-700, 0, 0), m_Ani.Count).ToArray(), false, false,  new MainScreen.CallBack(OpenSystemSettingWnd));
    }

	public void OpenCWnd02(GameObject go)
	{
		MainScreen.self.ShowMenu(this.gameObject, m_Ani.ToArray(), Enumerable.Repeat <Vector3>(new Vector3(-1000, 0, 0), m_Ani.Count).ToArray(), false, false, new MainScreen.CallBack(OpenHelpWnd));
	}

	public void OpenCWnd03(GameObject go)  
	{
		// QuitBattle is handed to the yes/no alert as its callback.
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3 (0, 0, -1300), _STRINGDATA_.GetString(5518), QuitBattle);
    }

    public void OpenCWnd04(GameObject go)
    {
        MainScreen.self.ShowMenu(this.gameObject, m_Ani.ToArray(), Enumerable.Repeat<Vector3>(new Vector3(-1000, 0, 0), m_Ani.Count).ToArray(), false, false, new MainScreen.CallBack(OpenSkillHelpWnd));
    }

    void OpenSystemSettingWnd(object[] NoUse)
	{
		// Registers this window under the battle menu with the back-key handling before showing
		// it.
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BATTLE_MENU, BackKeys.BackBtnType.SYSTEM_SETTING_WND);
		if (m_SystemSettingWnd == null)
		{
			m_SystemSettingWnd = SystemSettingWnd.Create(this.transform, new Vector3 (0, 0, -200));
		}
		m_SystemSettingWnd.ObjShow(true);
	}

	void OpenHelpWnd(object[] NoUse)
	{
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BATTLE_MENU, BackKeys.BackBtnType.BATTLE_HELP);
		// Any existing help panel is destroyed first, and Unity's null comparison then treats it
		// as null, so a fresh panel loads on every open. Help and skill help share this field, so
		// opening one replaces the other.
		if (m_Help != null)
		{
			GameObject.DestroyImmediate(m_Help);
		}

		if (m_Help == null)
		{
			m_Help = GData.dataLoadManager.LoadObject("BattleHelp", "ResGUI/BattleWnd/");
			m_Help.transform.parent = this.transform;
			m_Help.transform.localPosition = new Vector3 (m_Help.transform.localPosition.x, m_Help.transform.localPosition.y, -100);
		}

		m_Help.SetActive(true);
	}

    void OpenSkillHelpWnd(object[] NoUse)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BATTLE_MENU, BackKeys.BackBtnType.BATTLE_SKILL_HELP);
        // Same rebuild as OpenHelpWnd, but with the skill spec panel.
        if (m_Help != null)
        {
            GameObject.DestroyImmediate(m_Help);
        }

        if (m_Help == null)
        {
            m_Help = GData.dataLoadManager.LoadObject("BattleSkillSpec", "ResGUI/BattleWnd/");
            m_Help.transform.parent = this.transform;
            m_Help.transform.localPosition = new Vector3(m_Help.transform.localPosition.x, m_Help.transform.localPosition.y, -100);
        }

        m_Help.SetActive(true);
    }

	public void SetTitle(uint uXID, string pWave)
	{
		// PVE and point-collect stages leave all labels unchanged.
		if (MainScreen.self.m_BattleWnd != null)
		{
			if(MainScreen.self.m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.PVE_STAGE
               ||  MainScreen.self.m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.POINT_COLLECT_STAGE)
			{
				return;
			}
		}

		m_WaveNum.text = pWave;
		if( MainScreen.self.m_BattleWnd != null 
           && MainScreen.self.m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.CHALLENGE_STAGE)
		{
			m_AreaName.text = _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(uXID).pName;
		}
		else
		{
			m_AreaName.text = _GAMEDATA_<uint, _MAPDATA_>.GetData(uXID).pName;
		}

		// Guild mission, boss fight and hit wall stages keep the chapter label as it is.
		if (MainScreen.self.m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.GUILD_MISSION_STAGE
           || MainScreen.self.m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.BOSS_FIGHT_STAGE
           || MainScreen.self.m_BattleWnd.m_StageType == BattleWnd.STAGETYPE.HIT_WALL_STAGE)
		{
		}
		else
		{
			switch (MainScreen.self.m_BattleWnd.m_StageType)
			{
				case BattleWnd.STAGETYPE.CHALLENGE_STAGE:
				{
					m_AreaCh.text = _STRINGDATA_.GetString(10621);
					break;
				}
				default:
				{
					// The area key is the map id divided by 100, so 1203 gives area 12. A name
					// that starts with "[" has its first 8 characters removed.
					string chName = _GAMEDATA_<uint, _AREADATA_>.GetData(uXID / 100).pName;
					m_AreaCh.text = chName.Substring(0, 1) == "[" ? chName.Remove(0, 8) : chName;
					break;
				}
			}
		}
	}

    void QuitBattle()
	{
		C2M_QuitBattle packet = new C2M_QuitBattle();
		// Point-collect, boss fight and hit wall stages send types 1, 2 and 3; every other stage
		// sends 0.
		switch(MainScreen.self.m_BattleWnd.m_StageType)
		{
		case BattleWnd.STAGETYPE.POINT_COLLECT_STAGE :
			packet.bType = (byte)1;
			break;
		case BattleWnd.STAGETYPE.BOSS_FIGHT_STAGE :
			packet.bType = (byte)2;
			break;
		case BattleWnd.STAGETYPE.HIT_WALL_STAGE :
			packet.bType = (byte)3;
			break;
		default :
			packet.bType = (byte)0;
			break;
		}

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);
        // The battle closes locally right after the packet is posted.
        MainScreen.self.m_BattleWnd.CloseBattle(true);
    }
}
