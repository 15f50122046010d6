/*
 * List cell for one combine recipe. It is built with Create from its prefab, or with Clone onto an
 * existing cell's object, whose widgets it shares. UpdateData binds the click and shows the result
 * item's icon and rank. The icon turns gray when the player is short of any ingredient.
 */
using UnityEngine;
using TELRELIN.GameData;

public class CombineItemViewObj : MonoBehaviour {
    public UISprite  m_Bg;
    public UISprite m_Icon;
    public UISprite m_Star;
    public _COMBINEDATA_ m_ItemDBData;
    public UILabel m_ItemRank;
    public Vector3 m_Center = Vector3.zero;
	/// <summary>
	/// Starts true in Create and Clone, and only UpdateData sets it false. Once a cell has been
	/// marked short, it stays gray on later updates, even if the items are gained, until the cell
	/// is created again.
	/// </summary>
	private bool b_CheckItem = true;
	
	public delegate void ClickItem(CombineItemViewObj CombineItemViewObj);
	public ClickItem m_ClickItem;
	
	public static CombineItemViewObj Create(Transform parentTrans, Vector3 localPos, _COMBINEDATA_ itemDBData, ClickItem clickItem)
	{
        GameObject obj = GData.dataLoadManager.LoadObject("CombineItemViewObj", "ResGUI/CombineWnd/");
		
        CombineItemViewObj script = obj.GetComponent<CombineItemViewObj>();
		script.transform.parent = parentTrans;
		script.transform.localPosition = localPos;
		script.m_ItemDBData = itemDBData;
		
		script.m_ClickItem = clickItem;
        // The cell is named after the result item's id.
        script.name = itemDBData.uCombineItemID.ToString();
		script.b_CheckItem = true;
		NGUITools.SetActive(script.gameObject, true);
        script.m_Center = localPos;
		
		return script;
	}
	
    public static CombineItemViewObj Clone(CombineItemViewObj src, Vector3 localPos, _COMBINEDATA_ itemDBData, ClickItem clickItem)
	{
        CombineItemViewObj script = src.gameObject.AddComponent<CombineItemViewObj>();

        script.m_Bg = src.m_Bg;
        script.m_Icon = src.m_Icon;
        script.m_Star = src.m_Star;
        script.m_ItemRank = src.m_ItemRank;
		
        script.m_Center = localPos;
		
		script.m_ItemDBData = itemDBData;
		script.m_ClickItem = clickItem;
		script.b_CheckItem = true;

		return script;
	}
	void ClickItemObj(GameObject obj)
    {
		if(m_ClickItem != null)
            m_ClickItem(this);
    }

	public void UpdateData()
	{
		UIEventListener.Get(m_Bg.gameObject).onClick = ClickItemObj;

		// With no recipe, only the click handler is bound and the widgets keep whatever they
		// showed before.
		if (m_ItemDBData != null)
		{
			for (int i = 0; i < m_ItemDBData.uItemID.Length; i++)
			{
				// Zero ids are empty ingredient slots and are ignored. nNums holds the required
				// count at the same index.
				if (m_ItemDBData.uItemID[i] != 0 && GData.PlayerParams.GetItemNum(m_ItemDBData.uItemID[i]) < m_ItemDBData.nNums[i])
				{
					b_CheckItem = false;
				}
			}
			_ITEMDATA_ ItemData = _ITEMDATA_.GetData(m_ItemDBData.uCombineItemID);

			m_Icon.LoadAndSetIconExbyItemIcon(ItemData.pIcon, ItemData.pPath);
			if (b_CheckItem)
			{
				m_Icon.color = Color.white;
			}
			else
			{
				m_Icon.color = Color.gray;
			}
			m_ItemRank.text = ItemData.cRank.ToString();
		}
	}
}
