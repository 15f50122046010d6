/*
 * Lists the heroes an appoint box can grant and lets the player pick one. GetHeroData reads the
 * selected item from ItemDataWnd and follows its special-item row to a list of hero IDs;
 * UpdateHeroData then lays out one ball per hero on a three-column grid. The balls start disabled,
 * and each frame the ones inside the scroll panel's view are enabled, filled the first time they
 * are seen and snapped to their layout spot. Clicking a ball records the choice, opens
 * AppointHeroBoxData and disables every ball's collider until OpenCollider is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;

public class HeroAppointWnd : GeneralWnd<HeroAppointWnd>
{
	public GameObject m_HeroListArea;
	public GameObject m_Arrow;
	public UIDraggablePanel m_HeroReset;
	private List<AppointHeroBoxBall> m_HeroBallList = new List<AppointHeroBoxBall>();
	public AppointHeroBoxBall m_Target;
	public uint m_CheckID;
	/// <summary>
	/// Hero ID of the clicked ball, which AppointHeroBoxData reads when it sends the request.
	/// </summary>
	public uint m_ChoiceHeroID;
	public void GetHeroData()
	{
		List<_HERODATA_> tarHero = new List<_HERODATA_>();

		_ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ItemDataWnd.m_Self.m_ItemID);
		
		// The item row's nSPVal is the key into the special-item table.
		_SPECIALITEMDATA_ rankData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)itemData.nSPVal);
		foreach (int it in rankData.nItem)
		{
			// Zero entries in nItem are skipped.
			if(it != 0)
			{
				_HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData((uint)it);
				tarHero.Add(heroData);
			}
		}
		UpdateHeroData(tarHero);
	}
	
	private void ClickHero (AppointHeroBoxBall obj)
	{
		m_Target = obj;
		m_ChoiceHeroID = m_Target.m_HeroDBData.id;
		// Hides the back button while the popup is open; the popup shows it again.
		BackKeys.self.m_BackBtn.gameObject.SetActive(false);
		AppointHeroBoxData appointHeroBoxData = GeneralWnd<AppointHeroBoxData>.Create("AppointHeroBoxData", "ResGUI/ItemWnd/",false);
		appointHeroBoxData.transform.parent = this.transform;
		appointHeroBoxData.transform.localPosition = new Vector3(0,0,-400);
		appointHeroBoxData.SetData(m_Target.m_HeroDBData);
		NGUITools.SetActive(appointHeroBoxData.gameObject,true);
		foreach(AppointHeroBoxBall item in m_HeroBallList)
		{
			// Disables every ball's collider so that no second popup can be opened underneath this
			// one.
			item.m_HeroBallBtn.GetComponent<Collider>().enabled = false;
		}
	}

	private void UpdateHeroData(List<_HERODATA_> tarHeros) 
	{
		if(m_HeroBallList.Count() != 0)
		{
			foreach (AppointHeroBoxBall item in m_HeroBallList)
			{
				UnityEngine.Object.DestroyObject(item.gameObject);
			}
		}
		m_HeroBallList.Clear();
		// The outer loop walks 15 slots and the inner loop takes the heroes at index i, i+15, i+30
		// and so on; e.g. with 20 heroes, slot 2 gets indices 2 and 17.
		for(int i = 0 ; i < 15 ; i++)
		{
			AppointHeroBoxBall newHero = null;
			for(int j = 0 ; ; j++)
			{
				int heroIndex = j * 15 + i;
				if(heroIndex >= tarHeros.Count)
				{
					break;
				}
				// Because 15 is a multiple of 3, i%3 is the hero's column: columns sit 200 apart
				// starting at -200, and rows step 170 down by heroIndex/3, e.g. index 17 sits at
				// (200,-850).
				Vector3 vector3 = new Vector3(-200 + 200*(i%3),0-170*(heroIndex/3),-50);
				if(newHero == null)
				{
					// The first hero in each slot loads a new prefab; later heroes in the same
					// slot are added by Clone onto that ball's game object.
					AppointHeroBoxBall obj = AppointHeroBoxBall.Create(m_HeroListArea.transform, vector3,tarHeros[heroIndex],ClickHero);
					m_HeroBallList.Add(obj);
					newHero = obj;
				}
				else
				{
					newHero = AppointHeroBoxBall.Clone(newHero,vector3,tarHeros[heroIndex],ClickHero);
					m_HeroBallList.Add(newHero);
				}
				// Starting disabled lets UpdateHeroWidges see the switch to enabled and fill the
				// ball at that point.
				newHero.enabled = false;
			}
		}
		UpdateHeroWidges();
		// The arrow shows only when there are more than 12 balls.
		m_Arrow.SetActive(m_HeroBallList.Count > 12);
	}

	private void UpdateHeroWidges()
	{
		// The visible window comes from the clip range: x is the center minus or plus half the
		// width, and y is the center minus or plus half the height, shifted into the list area's
		// space and padded by 85 on each side. E.g. clip (0,0,600,500) with the area at y 0 gives
		// x from -300 to 300 and y from -335 to 335.
		float center_x1 = m_HeroReset.panel.clipRange.x - m_HeroReset.panel.clipRange.z / 2f ;
		float center_x2 = m_HeroReset.panel.clipRange.x + m_HeroReset.panel.clipRange.z / 2f ;
		float center_y1 = m_HeroReset.panel.clipRange.y - m_HeroReset.panel.clipRange.w  / 2f- m_HeroListArea.transform.localPosition.y - 85;
		float center_y2 = m_HeroReset.panel.clipRange.y + m_HeroReset.panel.clipRange.w  / 2f- m_HeroListArea.transform.localPosition.y + 85;

		foreach(AppointHeroBoxBall appointHero in m_HeroBallList)
		{
			bool isEnabled = appointHero.enabled;
			appointHero.enabled = ((appointHero.m_Center.x >= center_x1) && (appointHero.m_Center.x <=center_x2) && (appointHero.m_Center.y >= center_y1) && (appointHero.m_Center.y <= center_y2));
			if(!isEnabled && appointHero.enabled)
			{
				// Widgets are filled only when a ball first comes into view.
				appointHero.UpdateData();
			}
			if(appointHero.enabled)
			{
				appointHero.transform.localPosition = appointHero.m_Center;
			}
		}
		m_HeroReset.panel.Refresh();
	}

	void LateUpdate()
	{
		// Runs the visibility pass only while the panel's CheckVisibility flag is set.
		if(m_HeroReset.panel.CheckVisibility)
			UpdateHeroWidges();
	}

	public void OpenCollider()
	{
		foreach(AppointHeroBoxBall item in m_HeroBallList)
		{
			item.m_HeroBallBtn.GetComponent<Collider>().enabled = true;
		}
	}
}
