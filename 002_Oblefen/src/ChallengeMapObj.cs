/*
 * Shows one challenge map entry with its title, three stars read from bit flags, and a background
 * whose tint and sprite follow purchase, story-B and prerequisite state. Clicks pass through gates
 * in order. If the prerequisite map is unfinished, an alert names it. If a story-B map is not
 * bought, a yes/no prompt shows the price and BuyBstory posts a buy packet. Otherwise the stored
 * callback receives this object, provided the component is enabled. Create stores every field
 * before calling SetData, because SetData reads them.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;
using TELRELIN;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class ChallengeMapObj : MonoBehaviour
{
	public delegate void ClickMap(ChallengeMapObj MapObj);
	
	public UISprite[] m_StarPics = new UISprite[3];
	public UISprite m_Bg;
	public UILabel m_StoryTitle;
	public DB_CHALLENGEMAP_DATA m_ChallengeMapData = new DB_CHALLENGEMAP_DATA();
	public ClickMap m_ClickMap;
	
	public GameObject m_ClickObj;
	public GameObject m_SelectObj;
	/// <summary>
	/// Starts true; false tints the background gray and, on a story-B map, makes a click open the
	/// purchase prompt.
	/// </summary>
	private bool m_Buy = true;
	DB_CHALLENGEMAP_DATA m_BeforeMapData;
	bool m_PrepositionFinish;
    bool m_IsStoryB;
	
	/// <summary>
	/// The click map event.
	/// </summary>
	/// <param name='obj'>
	/// Object.
	/// </param>
	private void ClickMapObj(GameObject obj)
	{
		if(!m_PrepositionFinish)
		{
			// Creating the entry with preposition false requires a beforeMap argument, because its
			// map id is read here.
			_CHALLENGEMAPDATA_ b4Map = _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_BeforeMapData.uMapID);
			AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300f), string.Format(_STRINGDATA_.GetString(10617), b4Map.pName), null, false);
			return;
		}
		if(!m_Buy && m_IsStoryB)
		{
            // The price comes from the player's special product record and is formatted into the
            // prompt text.
            uint buyPrice = GData.PlayerParams.GetSpecialProduct(9604).uShopProductPrice;
			AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500f), string.Format(_STRINGDATA_.GetString(10616), buyPrice), BuyBstory, null);
			return;
		}
		if(enabled)
		{
			m_ClickMap(this);
		}
	}

    private void BuyBstory()
    {
        C2M_BuyStoryB C2MmsgBuyBstory = new C2M_BuyStoryB();
        C2MmsgBuyBstory.uSPMapID = m_ChallengeMapData.uSpMapID;
        // Posting the request leaves m_Buy unchanged; Reset is what marks the entry as bought
        // again.
        NetworkTask.PostPacket(C2MmsgBuyBstory);
    }
	
	/// <summary>
	/// Create the specified parent, pos, aData and ClickMap.
	/// </summary>
	/// <param name='parent'>
	/// Parent.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='aData'>
	/// A data.
	/// </param>
	/// <param name='ClickMap'>
	/// Click map.
	/// </param>
	public static ChallengeMapObj Create(Transform parent, Vector3 pos, bool preposition, DB_CHALLENGEMAP_DATA aData, ClickMap ClickMap
        , DB_CHALLENGEMAP_DATA beforeMap = null, bool isBuy = true, bool isBStory = false)
	{
		ChallengeMapObj challengeMapObj = GData.dataLoadManager.LoadObject("ChallengeMapObj","ResGUI/ChallengeWnd/").GetComponent<ChallengeMapObj>();
		challengeMapObj.transform.parent = parent;
		challengeMapObj.transform.localPosition = pos;
		challengeMapObj.m_ChallengeMapData = aData;
		challengeMapObj.m_Buy = isBuy;
		challengeMapObj.m_ClickMap = ClickMap;
		challengeMapObj.m_PrepositionFinish = preposition;
		challengeMapObj.m_BeforeMapData = beforeMap;
		// Lets a drag that starts on the click target scroll the enclosing panel.
		challengeMapObj.m_ClickObj.gameObject.AddComponent<UIDragPanelContents>();

		
		challengeMapObj.gameObject.SetActive(true);
        challengeMapObj.m_IsStoryB = isBStory;
        challengeMapObj.SetData(challengeMapObj.m_IsStoryB);
		return challengeMapObj;
	}
	
	/// <summary>
	/// Restores white before SetData, which grays the background again only if the prerequisite is
	/// still unfinished.
	/// </summary>
	public void Reset()
	{
		m_Buy = true;
		m_Bg.color = Color.white;
		SetData(m_IsStoryB);
	}
	
	private void SetData(bool isBStory)
	{
		// Assigning rather than adding keeps one click handler even when Reset calls SetData
		// again.
		UIEventListener.Get(m_ClickObj.gameObject).onClick = ClickMapObj;
		
		_CHALLENGEMAPDATA_ mapData = _GAMEDATA_<uint, _CHALLENGEMAPDATA_>.GetData(m_ChallengeMapData.uMapID);
		
		m_StoryTitle.text = mapData.pName;

		DB_CHALLENGEMAP_DATA luaData = m_ChallengeMapData;
		uint[] starArray = new uint[3];
		// The masks are 4, 16 and 256, which test bits 2, 4 and 8. With nConditionFlag 20 (4 + 16)
		// the first two stars are lit and the third is dark.
		starArray[0] = Convert.ToUInt32(Math.Pow(2, 2));
		starArray[1] = Convert.ToUInt32(Math.Pow(2, 4));
		starArray[2] = Convert.ToUInt32(Math.Pow(2, 8));
		
		m_StarPics[0].LoadAndSetIconExbyAtlas((luaData.nConditionFlag & starArray[0]) != 0 ? "MissionStar_L" : "MissionStar_D" , "ui25", true);
		m_StarPics[1].LoadAndSetIconExbyAtlas((luaData.nConditionFlag & starArray[1]) != 0 ? "MissionStar_L" : "MissionStar_D" , "ui25", true);
		m_StarPics[2].LoadAndSetIconExbyAtlas((luaData.nConditionFlag & starArray[2]) != 0 ? "MissionStar_L" : "MissionStar_D" , "ui25", true);
		
		// SetData only ever tints the background gray; it returns to white only through Reset.
		if (!m_Buy)
		{
			m_Bg.color = Color.gray;
		}
		if (isBStory)
		{
			// The story-B sprite swap is separate from the color tint, so a locked story-B map
			// shows this sprite in gray.
			m_Bg.LoadAndSetIconExbyAtlas("RaidObjBG", "ui05", true); 
		}
		if(!m_PrepositionFinish)
		{
			m_Bg.color = Color.gray;
		}
	}
}
