/*
 * Builds clickable map point markers for a map window by loading a prefab, parenting and
 * positioning it from map point data, and filling its icon, status label, status colour tween and
 * status sprite. Create and SmallCreate follow the same steps. SmallCreate uses a smaller prefab,
 * sets no name label, can use an alternate position and can show the bonus marker. Both pick atlas
 * sprite names by country and show the count marker from player state.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;


public class MapPointObj: MonoBehaviour
{
    public TweenColor m_MapPointStatusTween;
    /// <summary>
    /// Replaced by a newly added TweenAlpha on the picture object when cClear is 1; otherwise left
    /// as the prefab set it.
    /// </summary>
    public TweenAlpha m_MapPointAlpha;
	public UISprite m_MapPointPic;
	public UISprite m_MapPointStatusPic;
    public UILabel m_MapPointName;
    public UILabel m_MapPointStatus;
    /// <summary>
    /// Hidden on creation and shown only from the player-state checks at the end of each factory.
    /// </summary>
    public GameObject m_CountObj;
    public GameObject m_BounsObj;

    public UIDragPanelContents m_DragContent;

    public _MAPPOINTDATA_ m_MapPointData;


    /// <summary>
    /// colorFrom and colorTo default to new Color(), which is transparent black, so the status
    /// tween fades between invisible colours unless callers pass real ones.
    /// </summary>
    public static MapPointObj Create(Transform Parent,_MAPPOINTDATA_ aMapPointData,string pStatus, Color colorFrom = new Color(), Color colorTo = new Color(), byte cClear = 0)
    {
        MapPointObj MapPoint = GData.dataLoadManager.LoadObject("MapPointObj", "ResGUI/MapWnd/").GetComponent<MapPointObj>();

        MapPoint.transform.parent = Parent;
        // aBuildPlace needs at least two entries, read as local x and y; z is fixed at -5.
        MapPoint.transform.localPosition = new Vector3(aMapPointData.aBuildPlace[0], aMapPointData.aBuildPlace[1], -5);

		// The GameObject is named after the map point id, so siblings under Parent are told apart
		// by id.
		MapPoint.name = aMapPointData.id.ToString();

		NGUITools.SetActive(MapPoint.gameObject, true);
		
		MapPoint.m_MapPointData = aMapPointData;
		
        MapPoint.m_MapPointPic.LoadAndSetIconExbyAtlas(aMapPointData.pMapPointPicID, "ui17", true);
        MapPoint.m_MapPointName.text = aMapPointData.pMapPointName;
        MapPoint.m_MapPointStatus.text = pStatus;
        MapPoint.m_MapPointStatusTween.from = colorFrom;
        MapPoint.m_MapPointStatusTween.to = colorTo;
        
        MapPoint.m_CountObj.SetActive(false);
        // Create never shows the bonus marker; only SmallCreate's bBouns can.
        MapPoint.m_BounsObj.SetActive(false);

        string AtlasName;
        string ClearAtlasName;
        // The China check runs first, so it wins if both country checks are true.
        if (GData.CheckCountry_CH())
        {
            AtlasName = "MapClear_CN";
            ClearAtlasName = "MapNew_CN";
        }
        else if (GData.CheckCountry_JP())
        {
            AtlasName = "MapClear_JP";
            ClearAtlasName = "MapNew_JP";
        }
        else
        {
            AtlasName = "MapClear";
            ClearAtlasName = "MapNew";
        }
        
        // cClear picks the status sprite: 1 loads the ClearAtlasName sprite ("MapNew...") and
        // pulses the icon, 2 loads the AtlasName sprite ("MapClear..."), and any other value
        // clears the atlas.
        if (cClear == 1)
        {
            //新的
            MapPoint.m_MapPointStatusPic.LoadAndSetIconExbyAtlas(ClearAtlasName, "ui05", true);

            //设置特效
            MapPoint.m_MapPointAlpha = MapPoint.m_MapPointPic.gameObject.AddComponent<TweenAlpha>();
            // PingPong runs alpha from 0.6 to 1 and back, each leg taking 0.5 seconds, for as long
            // as the component stays.
            MapPoint.m_MapPointAlpha.style = UITweener.Style.PingPong;
            MapPoint.m_MapPointAlpha.from = 0.6f;
            MapPoint.m_MapPointAlpha.to = 1;
            MapPoint.m_MapPointAlpha.duration = 0.5f;

            MapPoint.m_MapPointAlpha.Play(true);
        }
        else if (cClear == 2)
        {
            //打过了
            MapPoint.m_MapPointStatusPic.LoadAndSetIconExbyAtlas(AtlasName, "ui05", true);
        }
        else
        {
            //未开启
            MapPoint.m_MapPointStatusPic.atlas = null;
        }
        // The status sprite object is switched on in every case; with a null atlas it has nothing
        // to draw.
        MapPoint.m_MapPointStatusPic.gameObject.SetActive(true);

        // Boss points show the count marker when bISOpen equals 1; versus points show it when
        // iPvPReward is above zero, so a reward of 0 keeps it hidden.
        if(aMapPointData.cMapType == _MAPPOINTDATA_.MAP_TYPE.BOSS)
        {
            if(GData.PlayerParams.m_DBBossFightData.bISOpen== 1)
            {
                MapPoint.m_CountObj.SetActive(true);
            }
        }
        else if (aMapPointData.cMapType == _MAPPOINTDATA_.MAP_TYPE.VERSUS)
        {
            if (GData.PlayerParams.m_MyPvPBattleData.iPvPReward > 0)
            {
                MapPoint.m_CountObj.SetActive(true);
            }
        }

        return MapPoint;
    }

	public static MapPointObj SmallCreate(Transform Parent, _MAPPOINTDATA_ aMapPointData, string pStatus, Color colorFrom = new Color(), Color colorTo = new Color(), byte cClear = 0, bool bBouns = false)
	{
        MapPointObj MapPoint = GData.dataLoadManager.LoadObject("SmallMapPointObj", "ResGUI/MapWnd/").GetComponent<MapPointObj>();

		MapPoint.transform.parent = Parent;
		
        // The fall position is used only when the switch flag is set and aFallBuildPlace has
        // entries; an empty array falls back to aBuildPlace.
        if (GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.TAKAMAGAHARA_FALL)
            && (aMapPointData.aFallBuildPlace.Length != 0))
        {
            MapPoint.transform.localPosition = new Vector3(aMapPointData.aFallBuildPlace[0], aMapPointData.aFallBuildPlace[1], -5);
        }
        else
        {
            MapPoint.transform.localPosition = new Vector3(aMapPointData.aBuildPlace[0], aMapPointData.aBuildPlace[1], -5);
        }

		MapPoint.name = aMapPointData.id.ToString();

		NGUITools.SetActive(MapPoint.gameObject, true);

        MapPoint.m_MapPointData = aMapPointData;

		MapPoint.m_MapPointPic.LoadAndSetIconExbyAtlas(aMapPointData.pMapPointPicID, "ui17", true);
		// Unlike Create, no name label text is written.
		MapPoint.m_MapPointStatus.text = pStatus;
		MapPoint.m_MapPointStatusTween.from = colorFrom;
		MapPoint.m_MapPointStatusTween.to = colorTo;

		MapPoint.m_CountObj.SetActive(false);
        // The bonus marker follows bBouns, which defaults to false.
        MapPoint.m_BounsObj.SetActive(bBouns);

        string AtlasName;
        string ClearAtlasName;

        if (GData.CheckCountry_CH())
        {
            AtlasName = "MapClear_CN";
            ClearAtlasName = "MapNew_CN";
        }
        else if (GData.CheckCountry_JP())
        {
            AtlasName = "MapClear_JP";
            ClearAtlasName = "MapNew_JP";
        }
        else
        {
            AtlasName = "MapClear";
            ClearAtlasName = "MapNew";
        }

		if (cClear == 1)
		{
			//新的
			MapPoint.m_MapPointStatusPic.LoadAndSetIconExbyAtlas(ClearAtlasName, "ui05", true);
			
			//设置特效
			MapPoint.m_MapPointAlpha = MapPoint.m_MapPointPic.gameObject.AddComponent<TweenAlpha>();
			MapPoint.m_MapPointAlpha.style = UITweener.Style.PingPong;
			MapPoint.m_MapPointAlpha.from = 0.6f;
			MapPoint.m_MapPointAlpha.to = 1;
			MapPoint.m_MapPointAlpha.duration = 0.5f;

			MapPoint.m_MapPointAlpha.Play(true);
		}
		else if (cClear == 2)
		{
			//打过了
			MapPoint.m_MapPointStatusPic.LoadAndSetIconExbyAtlas(AtlasName, "ui05", true);
		}
		else
		{
			//未开启
			MapPoint.m_MapPointStatusPic.atlas = null;
		}
		MapPoint.m_MapPointStatusPic.gameObject.SetActive(true);

        // Only boss points are checked here; versus points never get the count marker from
        // SmallCreate.
        if (aMapPointData.cMapType == _MAPPOINTDATA_.MAP_TYPE.BOSS)
        {
            if (GData.PlayerParams.m_DBBossFightData.bISOpen == 1)
            {
                MapPoint.m_CountObj.SetActive(true);
            }
        }

		return MapPoint;
	}
}
