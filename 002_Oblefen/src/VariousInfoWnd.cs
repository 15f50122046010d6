/*
 * Lists announcement banners in a draggable panel. Init builds one VariousInfoObj per entry the
 * first time it is called and only repositions the grid after that. Clicking a banner opens its
 * pUrl in the system browser. ObjShow posts a C2M_GetVariousInfo request on every call, then shows
 * or hides the window.
 */
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System.Collections.Generic;
using UnityEngine;

public class VariousInfoWnd : GeneralWnd<VariousInfoWnd>
{
	public List<VariousInfoObj> m_VariousInfoObjs = new List<VariousInfoObj>();

	public UIDraggablePanel m_DragPanel;

	public GameObject m_DragPanelGrid;

	public UIGrid m_Table;

	/// <summary>
	/// Set after the first Init, so entries passed to later calls are ignored.
	/// </summary>
	private bool m_bInit;

	public void Init(VariousInfo[] datas)
	{
		if (!this.m_bInit)
		{
			VariousInfo[] array = datas;
			for (int i = 0; i < array.Length; i++)
			{
				VariousInfo variousInfo = array[i];
				VariousInfoObj variousInfoObj = null;
				variousInfoObj = GData.dataLoadManager.LoadObject("VariousInfoObj", "ResGUI/SystemSettingWnd/", true).GetComponent<VariousInfoObj>();
				// Padded to nine digits, e.g. nOrder 5 becomes "000000005", so string order of the
				// names matches numeric order.
				variousInfoObj.name = variousInfo.nOrder.ToString("00000000#");
				variousInfoObj.gameObject.SetActive(true);
				variousInfoObj.transform.parent = this.m_DragPanelGrid.transform;
				// Starting position only; m_Table.Reposition lays the items out after the loop.
				variousInfoObj.transform.localPosition = new Vector3(0f, -AnnounceObj.g_TotalHeight, -8f);
				variousInfoObj.SetPic(variousInfo);
				UIEventListener.Get(variousInfoObj.gameObject).onClick += new UIEventListener.VoidDelegate(this.OpenInfo);
				// Makes dragging on a banner scroll m_DragPanel.
				variousInfoObj.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = this.m_DragPanel;
				this.m_VariousInfoObjs.Add(variousInfoObj);
			}
			this.m_bInit = true;
		}
		this.m_Table.Reposition();
	}

	private void OpenInfo(GameObject go)
	{
		VariousInfoObj component = go.GetComponent<VariousInfoObj>();
		// Looks up the entry stored by SetPic on the clicked banner.
		Application.OpenURL(component.m_VariousInfo.pUrl);
	}

	public void ObjShow(bool bShow)
	{
		// The request is posted whether the window is being shown or hidden.
		C2M_GetVariousInfo c2M_GetVariousInfo = new C2M_GetVariousInfo();
		NetworkTask.PostPacket(c2M_GetVariousInfo);
		if (bShow)
		{
			if (!base.gameObject.activeSelf)
			{
				base.gameObject.SetActive(true);
			}
			// Main screen title and background change only when showing.
			MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
		}
		else if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(false);
		}
	}
}
