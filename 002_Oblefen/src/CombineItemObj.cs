/*
 * Ingredient cell in the combine detail panel. It shows an item's icon, the owned count and the
 * required count. While it is being built, it clears CombineWnd's m_CanDoOne and m_CanDoTen flags
 * when the player lacks enough for one or ten combines. It only ever clears those flags, never
 * sets them.
 */
using UnityEngine;
using TELRELIN.GameData;

public class CombineItemObj : GeneralWnd<CombineItemObj>
{
    public UISprite  m_Bg;
    public UISprite m_Icon;
    public UISprite m_TransverseBg;
    public UILabel m_ItemNum;
	public UILabel m_ItemNeedNum;
    public _ITEMDATA_ m_ItemData;
    public uint m_ItemIDData;
    public delegate void ClickItem(CombineItemObj CombineItemViewObj);
    public ClickItem m_ClickItem;
	void Start()
	{
		UIEventListener.Get(m_Bg.gameObject).onClick = ClickItemObj;
	}
	/// <summary>
	/// The object is named after the item id so that a sorted grid orders cells by id.
	/// </summary>
	public static CombineItemObj Create(Transform parent, Vector3 pos, uint combineItemData, int Num,ClickItem ClickItem)
	{
		GameObject obj = GData.dataLoadManager.LoadObject("CombineItemObj", "ResGUI/CombineWnd/");

		CombineItemObj script = obj.GetComponent<CombineItemObj>();
		script.transform.parent = parent;
		script.transform.localPosition = pos;
        script.m_ClickItem = ClickItem;
        script.m_ItemIDData = combineItemData;
        NGUITools.SetActive(script.gameObject, true);

        script.m_ItemData = _ITEMDATA_.GetData(combineItemData);
        script.m_ItemNum.text = string.Format(_STRINGDATA_.GetString(8618), GData.PlayerParams.GetItemNum(combineItemData));
		script.m_ItemNeedNum.text ="X" + Num.ToString();
		script.m_Icon.LoadAndSetIconExbyItemIcon(script.m_ItemData.pIcon, script.m_ItemData.pPath);
        
        script.gameObject.name = combineItemData.ToString();

        // For example, with Num 3 and 20 owned, one combine is possible and the icon stays white.
        // Ten combines need 30, so m_CanDoTen is cleared. Having fewer than 3 would also dim the
        // icon to 70% toward black.
        if ((uint)GData.PlayerParams.GetItemNum(combineItemData) < Num)
        {
            CombineWnd.m_Self.m_CanDoOne = false;
            script.m_Icon.color = Color.Lerp(Color.white,Color.black,0.7f);
        }
        else
        {
            script.m_Icon.color = Color.white;
        }
        if ((uint)GData.PlayerParams.GetItemNum(combineItemData) < Num * 10)
        {
            CombineWnd.m_Self.m_CanDoTen = false;
        }
		return script;
	}
	void ClickItemObj(GameObject obj)
    {
		if(m_ClickItem != null)
            m_ClickItem(this);
    }
}
