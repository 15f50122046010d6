/*
 * Base class for the selectable hero displays: Create loads a prefab named "Hero" plus an index
 * from ResGUI/CreateRoleWnd/, parents it and activates it. Subclasses override the empty animation
 * and colour hooks.
 */
using UnityEngine;
using TELRELIN.GameData;

public class MainHero : MonoBehaviour 
{
    public UISprite m_HeroPic;
    public ProtoHero m_PHero;    

    // Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public virtual void SetData(uint uID)
    {
        // Builds a ProtoHero for the given ID with arguments 1 and CTeamPos.Main_1.
        m_PHero = new ProtoHero(uID, 1, CTeamPos.Main_1);
    }

    public static MainHero Create(Transform Parent, int i)
    {
        // For example, i = 2 loads "Hero2"; the prefab must carry a MainHero component.
        MainHero o = GData.dataLoadManager.LoadObject("Hero" + i, "ResGUI/CreateRoleWnd/").GetComponent<MainHero>();
        o.transform.parent = Parent;
        NGUITools.SetActive(o.gameObject, true);
        return o;
    }

    public virtual void Init()
    {
    }

    public virtual void StartAnimate()
    {
    }

    public virtual void StopAnimate()
    {

    }

    public virtual void ChangePicColor(Color color)
    {
    }
}
