using System;
using System.Collections;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Training scene of LikeAbilityWnd: the hero runs through the course, then stands on success or
/// is hit on failure, and the caller's callback runs at the end. Written from LikeAbilityWnd's
/// call, in the form of the scene windows beside it.
/// </summary>
public class AvoidanceAnimeWnd : GeneralWnd<AvoidanceAnimeWnd>
{
	public MapHeroObj	m_CharUnit = null;

	private Action		CallBackFunction = null;
	private bool		bSuccess = false;
	private bool		bReady = false;

	/// <summary>
	/// With no hero data nothing plays and the callback never runs, as in the other scenes.
	/// </summary>
	public void setData( DB_HERO_DATA dbHeroData , bool Success , Action Callback = null )
	{
		if( !gameObject.activeSelf )	gameObject.SetActive( true );
		CallBackFunction = Callback;
		bSuccess = Success;
		if( dbHeroData == null )	return;

		m_CharUnit.SetHero( dbHeroData , new ProtoHero( dbHeroData ) , false );
		bReady = true;
	}

	/// <summary>
	/// The script starts on the first frame the scene is shown, as in the other scenes: the
	/// likeability window is shown after it is set up.
	/// </summary>
	private void Update()
	{
		if( !bReady )	return;
		bReady = false;
		StartCoroutine( GetActionScript() );
	}

	IEnumerator GetActionScript()
	{
		m_CharUnit.SetAction( MapHeroObj.HERO_Action.TYPE_RUN );
		yield return new WaitForSeconds( 1.0f );
		m_CharUnit.SetAction( bSuccess ? MapHeroObj.HERO_Action.TYPE_WAIT : MapHeroObj.HERO_Action.TYPE_HURT );
		yield return new WaitForSeconds( 0.6f );
		if( CallBackFunction != null )	CallBackFunction();
	}
}
