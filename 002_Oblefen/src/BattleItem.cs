/*
 * Shows an item dropped in battle as a sprite that bounces and then flies to a target. Create
 * loads the prefab, places it under ParentTrans, records the item ID and keeps its tween off. The
 * icon and pickup sound are set up only when the item ID is in the item data. TweenToPos is a
 * coroutine, so it must be started with StartCoroutine. It reuses the one m_TweenPos for both
 * stages of the motion.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;


public class BattleItem : MonoBehaviour {

	public uint m_uItemID;
	
	public UISprite m_ItemSP;			// 图片
	public TweenPosition m_TweenPos;
	
	/// <summary>
	/// Subtracted from the current position for the bounce, so the item dips 60 units down.
	/// </summary>
	public static Vector3 vShakeOffset = new Vector3(0,60,0);
	
	public IEnumerator TweenToPos(Vector3 vTarPos, float fDurShake, float fDurMove)
	{
		m_TweenPos.ignoreTimeScale 	= false;
		m_TweenPos.delay 	= 0;
		m_TweenPos.duration = fDurShake;
		
		m_TweenPos.from	= transform.localPosition;
		m_TweenPos.to	= transform.localPosition - vShakeOffset;

		m_TweenPos.method	= UITweener.Method.BounceIn;
		m_TweenPos.style	= UITweener.Style.Once;
		
		m_TweenPos.enabled	= true;
		
		m_TweenPos.Reset();
		m_TweenPos.Play(true);
		
		// Waits until the bounce ends before reusing the same tweener. Setting the new from and to
		// earlier would cut the bounce short.
		yield return new WaitForSeconds(fDurShake);
		
		m_TweenPos.ignoreTimeScale 	= false;
		m_TweenPos.delay 	= 0;
		m_TweenPos.duration = fDurMove;
		
		// The move starts wherever the bounce left the item.
		m_TweenPos.from	= transform.localPosition;
		m_TweenPos.to	= vTarPos;
		
		m_TweenPos.method	= UITweener.Method.EaseInOut;
		m_TweenPos.style	= UITweener.Style.Once;
		
		m_TweenPos.enabled	= true;
		
		m_TweenPos.Reset();
		m_TweenPos.Play(true);
	}
	
	public static BattleItem Create( uint uItemID, Transform ParentTrans, Vector3 LocalPos )
    {
		GameObject obj = GData.dataLoadManager.LoadObject("BattleItem", "ResGUI/BattleWnd/");
    	BattleItem aBattleItem = (BattleItem)obj.GetComponent<BattleItem>();
        aBattleItem.transform.parent = ParentTrans;
        aBattleItem.transform.localPosition = LocalPos;
        aBattleItem.transform.eulerAngles = Vector3.zero;
        aBattleItem.transform.localScale = Vector3.one;
        NGUITools.SetActive(aBattleItem.gameObject, true);
		
		aBattleItem.m_uItemID = uItemID;
		// The tween stays off until TweenToPos sets it up and plays it.
		aBattleItem.m_TweenPos.enabled = false;
		
		_ITEMDATA_ aItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData( uItemID );
		
		// An unknown item ID still returns a placed object, but with no icon set and no sound. For
		// known IDs the icon is the fixed "BattleItem_1" sprite, whatever the ID.
		if ( aItem != null )
		{
			aBattleItem.m_ItemSP.LoadAndSetIconExbyAtlas( "BattleItem_1", "ui04", true );
		
			GData.soundManager.PlaySound("click_item", "ResDATA/SOUND", true);
		}
        
        return aBattleItem;
	}
}
