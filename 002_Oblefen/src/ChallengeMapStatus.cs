/*
 * Loads a map status header, parents it at the origin, names its GameObject after the map id and
 * fills in the star total and the map title from game data.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;

public class ChallengeMapStatus : GeneralWnd<ChallengeMapStatus>
{
	public UILabel m_MapTitleLabel;
	public UILabel m_MapStarNumLabel;
	
	[HideInInspector]
	public uint m_MapID;
	
	public static ChallengeMapStatus Create(Transform Parent, uint mapID, int totalStar)
	{
		ChallengeMapStatus cPrimo = GData.dataLoadManager.LoadObject("ChallengeMapStatus", "ResGUI/ChallengeWnd/")
			.GetComponent<ChallengeMapStatus>();
		cPrimo.transform.parent = Parent;
		cPrimo.transform.localPosition = new Vector3(0, 0, 0);
		NGUITools.SetActive(cPrimo.gameObject, true);
		cPrimo.name = mapID.ToString();
		cPrimo.m_MapID = mapID;
		cPrimo.m_MapStarNumLabel.text = totalStar.ToString();
		// The map id must exist in the map table, because pName is read from the result.
		_CHALLENGEMAPDATA_ _cData = _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(mapID);
		cPrimo.m_MapTitleLabel.text = _cData.pName;
		return cPrimo;
	}
}
