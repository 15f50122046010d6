/*
 * Shows a gift notice: on Start it loads two particle effects into a static two-slot array, places
 * them above the background, and wires clicks on the window and its OK button to close it.
 * UpdateData fills the label from string entry 1313 with the item's name.
 */
using UnityEngine;
using TELRELIN.GameData;
public class DrawCardGiftWnd : GeneralWnd<DrawCardGiftWnd> 
{
	public GameObject m_Bg;
	public UILabel m_Comment;
	public GameObject m_Ok;

    

    private static GameObject[] g_particleObjs = new GameObject[2];

	// Use this for initialization
	void Start () 
	{
        g_particleObjs[0] = GData.dataLoadManager.LoadParticleObject("5743");
        g_particleObjs[1] = GData.dataLoadManager.LoadParticleObject("5743a");
		UIEventListener.Get(gameObject).onClick += CloseWnd;
		UIEventListener.Get(m_Ok).onClick += CloseWnd;
        
        foreach (GameObject obj in g_particleObjs)
        {
            if (obj != null)
            {
                obj.transform.parent = m_Bg.transform.parent;
                obj.transform.localPosition = new Vector3(0, 100, -20);
                obj.transform.eulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                ParticleScaler.AddParticleScaler(obj);
                obj.gameObject.SetActive(true);
            }
        }
		
	}

    void CloseWnd(GameObject obj)
    {
        if (GeneralWnd<DrawCardGiftWnd>.m_Self != null)
        {
            // DestroyImmediate removes the registered instance within the click event itself.
            DestroyImmediate(GeneralWnd<DrawCardGiftWnd>.m_Self.gameObject);
        }
    }

	public void UpdateData(uint itemID)
	{
        // The item is used without a null check, so itemID must exist in the item table.
        _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemID);
		m_Comment.text = string.Format(_STRINGDATA_.GetString(1313), item.pName);
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
