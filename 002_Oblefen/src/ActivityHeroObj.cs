/*
 * Creates a hero portrait under the given parent: it loads the prefab, places it, looks up the
 * hero group record for xid and loads that record's ball image, named by the id.
 */
using UnityEngine;
using TELRELIN.GameData;

public class ActivityHeroObj : MonoBehaviour {

    public UISprite m_HeroPic;

    public static ActivityHeroObj Create(Transform parent, Vector3 pos, uint xid ) {
        ActivityHeroObj item = GData.dataLoadManager.LoadObject( "ActivityHeroObj", "ResGUI/MapWnd/" ).GetComponent<ActivityHeroObj>();
        item.transform.parent = parent;
        item.transform.localPosition = pos;
        _HEROGROUPDATA_ hero = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData( xid );
        item.m_HeroPic.LoadAndSetIconExbyMercBall( xid.ToString(), hero.pBallPath, null, null);
        NGUITools.SetActive( item.gameObject, true );
        return item;
    }
}
