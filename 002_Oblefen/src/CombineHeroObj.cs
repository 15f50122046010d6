/*
 * Displays one hero slot in the job-exchange hero picker: Create instantiates the slot prefab, or
 * Clone attaches a second component that reuses an existing slot's widgets, and UpdateData then
 * fills it from m_HeroDBData. Heroes the player has not logged are shown as a black silhouette
 * named "？？？". A slot is marked as appointed when its hero appears in the recipe currently chosen
 * in CombineWnd. Clicks on the background are forwarded to m_ClickHero with the slot itself as
 * argument.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;


//职业兑换武将

public class CombineHeroObj : MonoBehaviour {
    
    public UISprite 	m_Pic;
    public UISprite 	m_HeroBg;
	public GameObject	m_Appoint;
    public UISpriteAnimation m_Ani;
    public UILabel 		m_HeroName;
    public Vector3 		m_Center;
    public uint 	m_PicID;
    public _HEROGROUPDATA_ 	m_HeroDBData;
	public GameObject	m_HeroObj;

	public delegate void ClickHero(CombineHeroObj CombineHeroObj);
	public ClickHero m_ClickHero;

	private void ClickHeroObj(GameObject obj)
	{
		if(m_ClickHero != null)
			m_ClickHero(this);
	}
	
	/// <summary>
	/// The prefab starts hidden, so it is activated here; the appointed marker is cleared until
	/// UpdateData decides otherwise.
	/// </summary>
	public static CombineHeroObj Create(Transform parentTrans, Vector3 localPos, _HEROGROUPDATA_ heroDBData,ClickHero clickHero)
	{
        GameObject obj = GData.dataLoadManager.LoadObject("CombineHeroObj", "ResGUI/CombineWnd/");

        CombineHeroObj script = obj.GetComponent<CombineHeroObj>();
		script.transform.parent = parentTrans;
		script.transform.localPosition = localPos;
        script.m_HeroDBData = heroDBData;

		script.m_ClickHero = clickHero;
        script.m_Center = localPos;

        NGUITools.SetActive(script.gameObject, true);

		script.m_Appoint.SetActive(false);

		return script;
	}

    /// <summary>
    /// No new GameObject is made: the component is added to src's object and shares all of src's
    /// widgets, so both scripts drive the same sprites and labels.
    /// </summary>
    public static CombineHeroObj Clone(CombineHeroObj src, Vector3 localPos, _HEROGROUPDATA_ heroDBData, ClickHero clickHero)
	{
        CombineHeroObj script = src.gameObject.AddComponent<CombineHeroObj>();

        script.m_HeroBg = src.m_HeroBg;
        script.m_HeroName = src.m_HeroName;
        script.m_Pic = src.m_Pic;
        script.m_PicID = src.m_PicID;
        script.m_Ani = src.m_Ani;

        script.m_HeroObj = src.m_HeroObj;

		script.m_Appoint = src.m_Appoint;

        script.m_Center = localPos;

        script.m_HeroDBData = heroDBData;
        script.m_ClickHero = clickHero;

        return script;
    }

    public void UpdateData()
    {
        UIEventListener.Get(m_HeroBg.gameObject).onClick = ClickHeroObj;
		m_Appoint.SetActive(false);

        // An id of 0 means an empty slot, and the hero widgets are hidden.
        if (m_HeroDBData.id != 0)
        {
            _HERODATA_ data = _HERODATA_.GetData(m_HeroDBData.uHeroXID);
            // The sprite's name carries the hero id so that SetPicActive can look the hero up
            // again when the load finishes; it must be set before the load starts.
            m_Pic.gameObject.name = m_HeroDBData.id.ToString();
            // For example, a uSDPicID of 12 loads the first frame "12w-00".
            string tname = m_HeroDBData.uSDPicID + "w-" + "00";
            m_Pic.LoadAndSetIconExbyCharaSDPic(tname, m_HeroDBData.pPicPath, new WWWResLoader.LoadResBack(SetPicActive), m_Pic,true, true);
            if (!GData.PlayerParams.IsLogHeroPicID(m_HeroDBData.id))
            {
                m_HeroName.text = "？？？";
                m_Ani.enabled = false;
                m_Pic.color = Color.black;
            }
            else
            {
                m_HeroName.text = data.pName;
                m_Ani.enabled = true;
                m_Pic.color = Color.white;
            }
            m_HeroObj.SetActive(true);
        }
        else {
            m_HeroObj.SetActive(false);
        }

		// Runs for empty slots too, and it compares against the recipe selected in CombineWnd, so
		// that selection must be set before UpdateData is called.
		_COMBINEDATA_ CombineData = _COMBINEDATA_.GetData(CombineWnd.m_Self.m_ChoiceItemID);
		foreach (uint AppointId in CombineData.uAppointCharID)
		{
			if (AppointId == m_HeroDBData.id)
			{
				m_Appoint.SetActive(true);
			}
		}
    }

    /// <summary>
    /// Load callback: obj is the m_Pic sprite passed to the loader, and its name holds the hero id.
    /// The animation uses the same "&lt;uSDPicID&gt;w-" prefix as the first frame, so "12w-" plays
    /// frames 12w-00, 12w-01 and so on at 8 fps.
    /// </summary>
    void SetPicActive(object obj)
    {
        UISprite sp = obj as UISprite;
        if (sp == null) return;
        UISpriteAnimation Ani = sp.gameObject.GetComponent<UISpriteAnimation>();

        _HEROGROUPDATA_ HeroGroup = _HEROGROUPDATA_.GetData(Convert.ToUInt32(sp.gameObject.name));

        Ani.namePrefix = HeroGroup.uSDPicID + "w-"; 
        Ani.framesPerSecond = 8;
        Ani.loop = true;
        NGUITools.SetActive(Ani.gameObject, true);
    }
}
