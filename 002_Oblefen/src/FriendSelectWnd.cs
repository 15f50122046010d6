/*
 * Lists friends whose status is FRIEND as rows, with positions 150 units apart by index. Only rows
 * whose centre lies inside the scroll panel's clip area, widened by 75 vertically, are filled in.
 * UpdateData rebuilds every row disabled. UpdateWidges, which LateUpdate also runs while
 * CheckVisibility holds, enables the rows in view and loads their data the first time they become
 * enabled. Choosing a row hands its data to m_EndCallBack, then steps back through BackKeys.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class FriendSelectWnd : GeneralWnd<FriendSelectWnd>
{
	public delegate void EndCallBack(CLIENT_FRIEND_DATA friendData);
	
	public GameObject m_FriendListArea;
	public UIDraggablePanel m_Reset;
	public EndCallBack m_EndCallBack = null;
	
	private List<FriendObj> m_FriendObjList = new List<FriendObj>();
	
	
	void Start()
	{
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.FRIEND_SELECT);
	}
	
	void UpdateWidges () {
		// clipRange holds centre x and y with size z and w. The vertical bounds are shifted by the
		// list area's local y so they can be compared with row centres in list space.
		float left	 = m_Reset.panel.clipRange.x - m_Reset.panel.clipRange.z /2;
		float right	 = m_Reset.panel.clipRange.x + m_Reset.panel.clipRange.z /2;
		float bottom = m_Reset.panel.clipRange.y - m_Reset.panel.clipRange.w /2 - m_FriendListArea.transform.localPosition.y - 75;
		float top	 = m_Reset.panel.clipRange.y + m_Reset.panel.clipRange.w /2 - m_FriendListArea.transform.localPosition.y + 75;
		
		foreach (FriendObj friendObj in m_FriendObjList)
		{
			bool available = friendObj.enabled;
			
			friendObj.enabled = ((friendObj.m_Center.x >= left) && (friendObj.m_Center.x <= right) && (friendObj.m_Center.y >= bottom) && (friendObj.m_Center.y <= top));
	
			if (!available && friendObj.enabled)
			{
				friendObj.SetData();
				
				friendObj.m_HeroBall.UpdateDataForFriend(friendObj.m_FriendData.friendDbHeroData);
			}
			
			if (friendObj.enabled)
			{ 
				friendObj.transform.localPosition = friendObj.m_Center;
			}
		}
		
		m_Reset.panel.Refresh();
	}
	
	void LateUpdate()
	{
		if (m_Reset.panel.CheckVisibility)
		{
			UpdateWidges();
		}
	}
	
	public void UpdateData() {
	
		if (m_FriendObjList.Count() != 0)
		{
			foreach (FriendObj f in m_FriendObjList)
			{
				GameObject.DestroyObject(f.gameObject);
			} 
		}
		
		m_FriendObjList.Clear();
		
		//	显示当前在线的好友
		List<CLIENT_FRIEND_DATA> friendDatas = new List<CLIENT_FRIEND_DATA>();
		
		foreach (CLIENT_FRIEND_DATA f in GData.PlayerParams.m_FriendDatas.Values)
		{
			if (f.dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND)
			{
				friendDatas.Add(f);
			}
		}
		
		const int COLUMN = 6;
		
		for (int i = 0; i < COLUMN; ++i)
		{
			FriendObj prev = null;
			
			// Rows are built column by column. With 8 friends and COLUMN 6, i=0 makes indices 0
			// and 6, i=1 makes 1 and 7, then 2 to 5 get one each. The first row in a column is
			// created and the rest are cloned from the previous one, while positions still follow
			// index.
			for (int j = 0; ((j * COLUMN + i) < friendDatas.Count); ++j)
			{
			
				int index = j * COLUMN + i;
			
				Vector3 p = new Vector3(0, (0 - 150 * index), -5);
				
				if (prev == null)
				{
					FriendObj f = FriendObj.Create(m_FriendListArea.transform, p, friendDatas[index], SelectFriend);
					m_FriendObjList.Add(f);
					prev = f;
				}
				else
				{
					prev = FriendObj.Clone(prev, p, friendDatas[index], SelectFriend);
					m_FriendObjList.Add(prev);
				}
				
				prev.enabled = false;
			}
		}
		
		UpdateWidges();
	}
	
	private void SelectFriend(CLIENT_FRIEND_DATA friendData)
	{
		if (m_EndCallBack != null) m_EndCallBack(friendData);
		
		BackKeys.self.PlayBack(null);
	}
}
