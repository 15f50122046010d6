/*
 * Starts the help background music, then creates one HelpObj for every help record from key 0 up
 * to the highest key. Each one is parented to the table with a collider, and the table then lays
 * them out.
 */
using UnityEngine;
using TELRELIN.GameData;
using System.Collections.Generic;

public class HelpWnd : GeneralWnd<HelpWnd> 
{
	public UITable m_Table;
	public List<GameObject> m_HelpObjs;

	public void Init()
	{
		GData.soundManager.PlayBgm("14_home_take01", "ResDATA/BGM");

		List<_HELPDATA_> exCardStrongDatas = (_GAMEDATA_<uint, _HELPDATA_>.RangeData(0, _GAMEDATA_<uint, _HELPDATA_>.GetMaxKey()));
		foreach (_HELPDATA_ value in exCardStrongDatas)
		{
			HelpObj helpObj = GData.dataLoadManager.LoadObject("HelpObj", "ResGUI/SystemSettingWnd/").GetComponent<HelpObj>();
			helpObj.SetData(value);
			// Zero-padded ids keep the names in id order.
			helpObj.name = value.id.ToString("00#");
			helpObj.transform.parent = this.m_Table.transform;
			helpObj.transform.localPosition = new Vector3(0, 0, -1);
			helpObj.gameObject.SetActive(true);
			NGUITools.AddWidgetCollider(helpObj.gameObject);
			this.m_HelpObjs.Add(helpObj.gameObject);
		}
		m_Table.Reposition();
				MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
	}
}
