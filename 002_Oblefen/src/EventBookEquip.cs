/*
 * Builds one equipment tile for the event book detail pane from a prefab, loads its icon and
 * forwards clicks on its tip button to a callback supplied by the caller. An unowned item gets a
 * gray icon and background, and its clicks do nothing.
 */
using UnityEngine;

public class EventBookEquip : MonoBehaviour {

    public delegate void ShowItem(TELRELIN.GameData._EQUIPDATA_ EquipData);

    public UISprite m_Bg;
    public UISprite m_Pic;
    public GameObject m_ShowItemTipBtn;

    public TELRELIN.GameData._EQUIPDATA_ m_EquipData;
    public ShowItem m_ShowItemTip;
    public bool bCanShowItemTip = false;

    // Update is called once per frame
    void Update () {
        if (Input.GetKey(KeyCode.K))
        {
            SetGray(null);
        }
	}

    /// <summary>
    /// Fires only when SetPic was called with bShow true, so unowned equipment never opens a tip.
    /// </summary>
    void ShowItemTip(GameObject Obj)
    {
        if (bCanShowItemTip && m_ShowItemTip != null)
            m_ShowItemTip(m_EquipData);
    }

    public static EventBookEquip Create(Transform Parent, Vector3 Pos, TELRELIN.GameData._EQUIPDATA_ EquipData, 
        bool bShow, ShowItem ShowItemTip)
    {
        EventBookEquip EventBookEquip = GData.dataLoadManager.LoadObject("EventBookEquip", "ResGUI/EventBookWnd/").GetComponent<EventBookEquip>();
        EventBookEquip.transform.parent = Parent;
        EventBookEquip.transform.localPosition = Pos;
        NGUITools.SetActive(EventBookEquip.gameObject, true);

        EventBookEquip.m_ShowItemTip = ShowItemTip;
        EventBookEquip.m_EquipData = EquipData;

        // The click handler is wired before SetPic runs, but the bCanShowItemTip flag that SetPic
        // sets decides whether a click acts.
        UIEventListener.Get(EventBookEquip.m_ShowItemTipBtn).onClick = EventBookEquip.ShowItemTip;
        EventBookEquip.SetPic(EquipData.pIcon, EquipData.pPath, bShow);
        return EventBookEquip;
    }

    void SetPic(string pPicID, string pPicPath, bool bShow)
    {
        bCanShowItemTip = bShow;
        if (bShow)
        {
            m_Pic.LoadAndSetIconExbyItemIcon(pPicID, pPicPath);
        }
        else
        {
            // Graying waits until the icon load finishes, through this callback, and then turns
            // both the icon and the background gray.
            WWWResLoader.LoadResBack LoadResBack = new WWWResLoader.LoadResBack(this.SetGray);
            m_Pic.LoadAndSetIconExbyItemIcon(pPicID, pPicPath, LoadResBack, m_Pic);
        }
    }

    void SetGray(object obj)
    {
        m_Pic.ChangeGray();
        m_Bg.ChangeGray();
    }
}
