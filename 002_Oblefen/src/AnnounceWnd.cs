/*
 * Builds the scrollable list of pinned announcements once, and shows or hides the window. Init
 * keeps only records that are inside their start and end times, flagged for today's weekday and
 * flagged TOP. It groups them by uMateriality and creates one AnnounceObj per record, highest
 * priority first and newest uID first within each priority. Each card is placed at the running
 * AnnounceObj.g_TotalHeight before its SetData call adds that card's height.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class AnnounceWnd : MonoBehaviour 
{
	public UIDraggablePanel m_DragPanel;
	public GameObject m_DragPanelGrid;
    public UITable m_Table;

	public List<AnnounceObj> m_DragMenuBtns = new List<AnnounceObj>();
	private bool m_bInit = false;
    

	public void Init()
	{
        // This is cleared on every call, even when the list already exists and no cards are
        // rebuilt.
        AnnounceObj.g_TotalHeight = 0;

		if (!m_bInit)
		{
		uint flag = 0;
		switch(System.DateTime.Now.DayOfWeek)
		{
		    case DayOfWeek.Monday   : { flag = DB_Announces_DATA.MONDAY; } break;
		    case DayOfWeek.Tuesday  : { flag = DB_Announces_DATA.TUESDAY; } break;
		    case DayOfWeek.Wednesday: { flag = DB_Announces_DATA.WEDNESDAY; } break;
		    case DayOfWeek.Thursday : { flag = DB_Announces_DATA.THURSDAY; } break;
		    case DayOfWeek.Friday   : { flag = DB_Announces_DATA.FRIDAY; } break;
		    case DayOfWeek.Saturday : { flag = DB_Announces_DATA.SATURDAY; } break;
		    case DayOfWeek.Sunday   : { flag = DB_Announces_DATA.SUNDAY; } break;
		}

		List<uint> priority = new List<uint>();
        Dictionary<uint,List<DB_Announces_DATA>> dicPriorityToData = new Dictionary<uint,List<DB_Announces_DATA>>();

		foreach(DB_Announces_DATA announceData in GData.PlayerParams.m_Announces.ToArray())
		{
			// A zero start or end time means no bound on that side; the other times are compared
			// against server time ticks.
			if (announceData.lStartTime != 0 && announceData.lStartTime > GData.PlayerParams.GetServerTimeTicks()) 
			{ continue; }
			if (announceData.lEndTime != 0 && announceData.lEndTime < GData.PlayerParams.GetServerTimeTicks())
			{ continue; }
			if ((announceData.uFlag & flag) == 0) { continue; }
			if ((announceData.uFlag & DB_Announces_DATA.TOP) == 0) { continue; }

            List<DB_Announces_DATA> list = new List<DB_Announces_DATA>();
            if (!dicPriorityToData.TryGetValue(announceData.uMateriality, out list))
            {
                dicPriorityToData[announceData.uMateriality] = new List<DB_Announces_DATA>();
                priority.Add(announceData.uMateriality);
            }
            dicPriorityToData[announceData.uMateriality].Add(announceData);
		}
		// The sort is descending, so a priority of 5 is listed before a priority of 2.
		priority.Sort((uint x, uint y) => { return y.CompareTo(x); });

		uint i = 0;
		foreach (uint prio in priority)
        {
            // sorted from latest to oldest for each priority level
            dicPriorityToData[prio].Sort((DB_Announces_DATA x, DB_Announces_DATA y) => { return y.uID.CompareTo(x.uID); });
            foreach (DB_Announces_DATA msg in dicPriorityToData[prio])
            {
                AnnounceObj objScr = null;
                objScr = GData.dataLoadManager.LoadObject("AnnounceObj", "ResGUI/SystemSettingWnd/", true).GetComponent<AnnounceObj>();
                // The name is zero-padded from the running index, so the names sort in creation
                // order.
                objScr.name = i.ToString("00000000#");
                objScr.gameObject.SetActive(true);
                objScr.transform.parent = this.m_DragPanelGrid.transform;
                objScr.transform.localPosition = new Vector3(0, -AnnounceObj.g_TotalHeight, -8.0f);
                objScr.SetData(msg);
                // Lets drags that start on the link button scroll the panel.
                objScr.m_LinkBtn.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = this.m_DragPanel;

                m_DragMenuBtns.Add(objScr);
                ++i;
            }
        }
		m_bInit = true;
		}
        m_Table.Reposition();
	}

	public void ObjShow(bool bShow)
	{
		// Sends an announcement request on every call, both when showing and when hiding.
		C2M_LoadAnnounces packet = new C2M_LoadAnnounces();
		TELRELIN.NetworkTasks.NetworkTask.PostPacket(packet);

		if (bShow)
		{
			if(!this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(true);
			}
		MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
		}
		else
		{
			if (this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}
