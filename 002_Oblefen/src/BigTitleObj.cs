/*
 * Builds one clickable title row for a map. Create loads the BigTitleObj prefab, parents and
 * positions it, and fills the label from the _VIENTIANEBOOK_ record keyed by the map id. It also
 * wires the tip button, so a click hands that stored map id to the delegate the caller supplied.
 */
using UnityEngine;

public class BigTitleObj : MonoBehaviour {

    public UILabel m_Title;

    public GameObject m_ShowTipBtn;

    public uint m_MapId;

    public ShowStoryDataTip m_ShowStoryDataTip;

    public delegate void ShowStoryDataTip (uint id);

    private void ShowTip(GameObject Obj)
    {
        //显示
        if (m_ShowStoryDataTip != null)
        {
            // With no delegate assigned, a click on the tip button does nothing.
            m_ShowStoryDataTip(m_MapId);
            
        }

    }

	public static BigTitleObj Create(Transform parent,Vector3 pos,uint mapId,ShowStoryDataTip func)
	{
        BigTitleObj item = GData.dataLoadManager.LoadObject("BigTitleObj", "ResGUI/VientianeBookWnd/").GetComponent<BigTitleObj>();
		item.transform.parent = parent;
		item.transform.localPosition = pos;
		item.m_ShowStoryDataTip = func;
        item.gameObject.name = mapId.ToString();
		item.m_MapId = mapId;
		// The GetData result is dereferenced directly, so the map id must have a _VIENTIANEBOOK_
		// record.
		item.m_Title.text = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._VIENTIANEBOOK_>.GetData(mapId).sBigTitle;

        UIEventListener.Get(item.m_ShowTipBtn).onClick = item.ShowTip;

        item.gameObject.AddComponent<UIDragPanelContents>();



        NGUITools.SetActive(item.gameObject, true);
        return item;
    }
}
