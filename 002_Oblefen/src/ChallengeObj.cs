/*
 * Builds one challenge entry in a list: Create loads the prefab, parents and positions it, and
 * stores the data and click callback, while Clone adds a second component to an existing object
 * that shares its title, grid and click target. SetData must run next to hook the click, clear the
 * grid, set the title and fill the grid with up to three hero icons.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;

public class ChallengeObj : MonoBehaviour
{
	public GameObject m_ChallengeClickObj = null;
	public delegate void ClickChallenge( ChallengeObj HeroObj );
	public ClickChallenge m_ClickChallenge;
	
	
	public UILabel m_Title;
	public UIGrid m_Grid;
	[HideInInspector]public Vector3 m_Center;

	public _CHALLENGEDATA_ m_ChallengeData;
	private List<GiftObj> m_HeroObjList = new List<GiftObj>();
	
	void ClickObj( GameObject obj )
	{
		if( this.enabled == true && m_ChallengeClickObj != null )
		{
			// Create and Clone both set the callback, and it is called here without a null check.
			m_ClickChallenge( this );
		}
	}
	
	public static ChallengeObj Create( Transform parentTrans, Vector3 localPos, _CHALLENGEDATA_ challengeData, ClickChallenge clickChallenge  )
	{
		ChallengeObj challengeObj = GData.dataLoadManager.LoadObject( "ChallengeObj" , "ResGUI/ChallengeWnd/" ).GetComponent<ChallengeObj>() ;
		challengeObj.transform.parent = parentTrans;
		challengeObj.transform.localPosition = localPos;	
		challengeObj.m_ChallengeData = challengeData;
		challengeObj.m_Center = localPos;
		challengeObj.m_ClickChallenge = clickChallenge;
		// Lets a drag that starts on the click target scroll the enclosing NGUI panel.
		challengeObj.m_ChallengeClickObj.gameObject.AddComponent<UIDragPanelContents>();
		
		NGUITools.SetActive( challengeObj.gameObject, true );
		
		return challengeObj;
	}
	
	public static ChallengeObj Clone( ChallengeObj src ,  Vector3 localPos ,_CHALLENGEDATA_ challengeData , ClickChallenge clickChallenge)
	{
		// The new component lives on the source's game object, so both refer to the same widgets.
		ChallengeObj challengeObj = src.gameObject.AddComponent<ChallengeObj>();
		challengeObj.m_ChallengeClickObj = src.m_ChallengeClickObj;
		challengeObj.m_Title = src.m_Title;
		challengeObj.m_Grid = src.m_Grid;
		challengeObj.m_Center = localPos;	
		challengeObj.m_ChallengeData = challengeData;
		challengeObj.m_ClickChallenge = clickChallenge;
		return challengeObj;
	}
	
	public void SetData()
	{	
		UIEventListener.Get(m_ChallengeClickObj.gameObject).onClick = ClickObj;
		

				
		if( m_Grid.transform.childCount != 0 )
		{
			for (int i = 0; i < m_Grid.transform.childCount ; i ++)
			{
				GameObject child = m_Grid.transform.GetChild (i).gameObject;
				Destroy (child);
			}
			// Destroy only takes effect at the end of the frame, so the children are also detached
			// at once, and the grid is empty before the new icons are added.
			m_Grid.gameObject.transform.DetachChildren ();
		}	
		
		m_Title.text = m_ChallengeData.pTitle;
		// Only the first three outpost ids are read, and ids with no hero-group data are skipped,
		// so the grid holds zero to three icons.
		for( int i = 0 ; i < 3  ; i++ ){
			_HEROGROUPDATA_ heroGroupData = _HEROGROUPDATA_.GetData( m_ChallengeData.uOutpost[i] );
			if( heroGroupData != null )
			{
				GiftObj giftObj = GiftObj.Create(m_Grid.transform, Vector3.zero, false , heroGroupData.uHeroXID, 0, false, 0); 
				m_HeroObjList.Add(giftObj);
			}
		}
		
		m_Grid.Reposition ();
	}
	
	
}
