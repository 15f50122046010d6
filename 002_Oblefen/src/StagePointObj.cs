/*
 * A stage marker on the map. Create loads the prefab, looks up its map and area data and, when
 * both exist, sets its look and click state through SetData. The last map of an area shows the
 * area's map-point picture at full size, greyed and unclickable while the earlier map's rate is 0.
 * Other markers show an open or closed sprite. A click passes the marker to the stored callback,
 * and StartParticle plays an opening effect that reveals the marker and then calls a finishing
 * action.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;

public class StagePointObj : MonoBehaviour {
	
	public UISprite			m_MainPic;
	public GameObject 		ClickObj;

	public _MAPDATA_		m_MapData;
	public _AREADATA_		m_AreaData;
	
	private System.Action<StagePointObj>	m_ClickFunc;
	
	bool m_LastMap = false;
	
	GameObject m_ParticleMapOpen;
	private System.Action	m_ParticleEndFunc;
	
	public static StagePointObj Create(Transform t_Parent, Vector3 position, System.Action<StagePointObj> ClickFunc, uint mapID, uint areaID, bool isLastMap, bool isFirstMap, bool open)
	{
		StagePointObj t_Wnd = GData.dataLoadManager.LoadObject("StagePointObj", "ResGUI/MapWnd/").GetComponent<StagePointObj>();
		t_Wnd.transform.parent			= t_Parent;
		t_Wnd.transform.localPosition	= position;
		// Default scale is 0.6; SetData raises the last map to 1.
		t_Wnd.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
		
		_MAPDATA_ t_MapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(mapID);
		_AREADATA_ t_AreaData = _GAMEDATA_<uint, _AREADATA_>.GetData(areaID);
		// Returns null when either ID is unknown, so callers must check the result.
		if ( t_MapData == null || t_AreaData == null )
		{
			return null;
		}
		
		t_Wnd.m_MapData = t_MapData;
		t_Wnd.m_AreaData = t_AreaData;
		t_Wnd.m_ClickFunc = ClickFunc;
		t_Wnd.m_LastMap = isLastMap;
		
		t_Wnd.SetData(isLastMap, open);
		t_Wnd.gameObject.SetActive(true);
		
		return t_Wnd;
	}
	
	
	void SetData(bool isLastmap, bool open)
	{
		// Uses +=, so each call adds another click handler.
		UIEventListener.Get(ClickObj.gameObject).onClick += ClickPoint;
		
		if(isLastmap == true)
		{
			_MAPPOINTDATA_ point = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetData(m_AreaData.uMapPoint);
			if(point != null)
			{
				m_MainPic.LoadAndSetIconExbyAtlas(point.pMapPointPicID, "ui17", true);
			}
			transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// Reads the rate of map id−1; a rate of 0 greys the marker and disables its collider.
			byte t_CompleteRate = GData.PlayerParams.GetMapRate(m_MapData.id -1);
			if(t_CompleteRate == 0)
			{
				m_MainPic.color = Color.gray;
				ClickObj.gameObject.GetComponent<Collider>().enabled = false;
			}
			else
			{
				m_MainPic.color = Color.white;
				ClickObj.gameObject.GetComponent<Collider>().enabled = true;
			}
		}
		else
		{
			m_MainPic.LoadAndSetIconExbyAtlas(open == true ? "StagePoint_N" : "StagePoint_D", "ui03", true);
			if(open == true)
				ClickObj.gameObject.GetComponent<Collider>().enabled = true;
			else
				ClickObj.gameObject.GetComponent<Collider>().enabled = false;
		}
	}
	
	void ClickPoint(GameObject Obj)
	{	
		if(m_LastMap == true)
		{
			uint [] t_AreaMaps = _MAPDATA_.GetAreaMaps(m_AreaData.id);
			// For the last map, the click is dropped while the area's second-to-last map has rate
			// 0. Areas with fewer than two maps skip this check.
			if(t_AreaMaps.Length >= 2)
			{
				uint t_AreaLastMapId = t_AreaMaps[t_AreaMaps.Length -2];
				byte t_CompleteRate = GData.PlayerParams.GetMapRate(t_AreaLastMapId);
				if(t_CompleteRate == 0)
				{
					return;
				}
			}	
		}
		if(m_ClickFunc != null)
		{
			m_ClickFunc(this);
		}	
	}
	
	public void StartParticle(System.Action EndFunc)
	{
		m_ParticleEndFunc = EndFunc;
		// Started by name, so StopCoroutine("ParticleGo") can stop it.
		StartCoroutine("ParticleGo");
	}
	
	IEnumerator ParticleGo()
	{
		m_ParticleMapOpen = GData.dataLoadManager.LoadParticleObject("5119");
		// If the effect fails to load, the marker is left unchanged and EndFunc is never called.
		if (m_ParticleMapOpen != null)
		{
			m_ParticleMapOpen.transform.parent = transform;
			m_ParticleMapOpen.transform.localPosition = new Vector3(0.0f, -90.0f, 60.0f);
			m_ParticleMapOpen.transform.eulerAngles = Vector3.zero;
			m_ParticleMapOpen.transform.localScale = Vector3.one;
			
			ParticleScaler.AddParticleScaler(m_ParticleMapOpen);
		
			m_ParticleMapOpen.gameObject.SetActive(true);
			
			// After 1.2 s the marker is revealed: the last map turns white, and other markers
			// switch to the open sprite. The effect is destroyed 1 s later, before EndFunc runs.
			yield return new WaitForSeconds(1.2f);		// 和特效一致
			
			if(m_LastMap == true)
			{
				m_MainPic.color = Color.white;
			}
			else
			{
				m_MainPic.spriteName = "StagePoint_N";
			}
			
			yield return new WaitForSeconds(1.0f);
			
			Object.Destroy(m_ParticleMapOpen.gameObject);
			
			if(m_ParticleEndFunc != null)
			{
				m_ParticleEndFunc();
			}
		}
	}
}
