/*
 * Fills the gift box detail panel from one DB_GIFTBOX_DATA record and lays it out. SetData clears
 * the previous reward icons, shows the send time and text, and places the reward grid below the
 * text. It then adds one GiftObj per non-zero reward in a fixed order, sizes the list background
 * to the icon count and plays the slide-in tween. The receive button hands the stored record back
 * to the gift box window.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

public class GiftRead : MonoBehaviour {

	public GameObject m_ReceiveBtn;
	public TweenPosition m_GiftRead;
	
	public UILabel m_SendTime;
	public UILabel m_Content;
	
	public UIGrid m_Grid;
	
	public GameObject m_GiftListTitleBG;
	public GameObject m_GiftListBG;
	
	/// <summary>
	/// Set by SetData and read by the receive button, so the button always acts on the record shown
	/// last.
	/// </summary>
	private DB_GIFTBOX_DATA m_GiftData;
	
	public List<GiftObj> m_ItemObjList = new List<GiftObj>();
	
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(m_ReceiveBtn).onClick += ClickReceiveBtn;
	}
	
	private void ClickReceiveBtn(GameObject Obj)
	{
		GeneralWnd<GiftBoxWnd>.m_Self.m_ShouldClose = true;
		// The close flag is raised on the window before the shown record is passed to its claim
		// method.
		GeneralWnd<GiftBoxWnd>.m_Self.GetOneGiftBtn(m_GiftData);
	}
	
	public void SetData(DB_GIFTBOX_DATA giftData)
	{
		m_GiftData = giftData;
		
		if(m_ItemObjList.Count != 0)
		{
			foreach(GiftObj Obj in m_ItemObjList)
			{
				GameObject.DestroyObject(Obj.gameObject);
			}
			
			// Unity runs the destroy later in the frame, so detaching the children keeps the old
			// icons out of the grid's next reposition.
			m_Grid.gameObject.transform.DetachChildren();
			
			m_ItemObjList.Clear();
		}
		
		//发件时间
		m_SendTime.text = new DateTime(giftData.lCTime).ToString("MM/dd HH:mm");
		//发件内容
		m_Content.text = m_GiftData.pContent;
		//发件内容布局
		m_Grid.transform.localPosition = new Vector3
		(
			-158f,
			m_Content.transform.localPosition.y - m_Content.relativeSize.y*m_Content.transform.localScale.y - 130f,
			0.0f
		);
		
		if(m_GiftData.iFreepoints != 0)
		{
			GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, m_GiftData.iFreepoints, false, 2);
			
			if(pObj != null)
			{
				m_ItemObjList.Add(pObj);
			}
		}
		
		if(m_GiftData.iMoney != 0)
		{
			GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, m_GiftData.iMoney, false, 1);
			
			if(pObj != null)
			{
				m_ItemObjList.Add(pObj);
			}
		}

                if (m_GiftData.iLink != 0)
                {
                    GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, m_GiftData.iLink, false, 5);

                    if (pObj != null)
                    {
                        m_ItemObjList.Add(pObj);
                    }
                }

                if (m_GiftData.iCharm != 0)
                {
                    GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, m_GiftData.iCharm, false, 6);

                    if (pObj != null)
                    {
                        m_ItemObjList.Add(pObj);
                    }
                }
		
		if(m_GiftData.uHeroID != 0)
		{
			GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, false, m_GiftData.uHeroID, m_GiftData.iHeroLv, false, 0);
			
			if(pObj != null)
			{
				m_ItemObjList.Add(pObj);
			}
		}
		
		if(m_GiftData.uItemIDs != string.Empty)
		{
			// uItemIDs is a JSON object whose keys are item ids and whose values are counts, for
			// example {"1001":3}.
			JObject aJs = JObject.Parse(m_GiftData.uItemIDs);
			foreach (KeyValuePair<string, JToken> ChildJson in aJs)
			{
                TELRELIN.GameData._ITEMDATA_ _Data = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(Convert.ToUInt32(ChildJson.Key));
				
				// An unknown item id has no data row and is skipped.
				if(_Data == null) continue;
				// A stackable item gets one icon with its count. Any other item gets one icon per
				// unit, capped at five, so a count of 8 gives 5 icons each labelled x1.
				if(_Data.uStackNum != 0)
				{
					GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, Convert.ToUInt32(ChildJson.Key), Convert.ToInt32(ChildJson.Value.ToString()), false, 0);
				
					if(pObj != null)
					{
						m_ItemObjList.Add(pObj);
					}
				}
				else
				{
					int nCount = Convert.ToInt32(ChildJson.Value.ToString())>5?5:Convert.ToInt32(ChildJson.Value.ToString());
					
					for(int i = 0; i < nCount; i ++)
					{
						GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, Convert.ToUInt32(ChildJson.Key), 1, false, 0);
					
						if(pObj != null)
						{
							m_ItemObjList.Add(pObj);
						}
					}
				}
			}
		}
		
		// Asks the grid to lay out the new icons on its next update.
		m_Grid.repositionNow = true;
		
		m_GiftListTitleBG.transform.localPosition = new Vector3
		(
			-166f,
			m_Grid.transform.localPosition.y + 68f,
			-1f
		);
		
		m_GiftListBG.transform.localPosition = new Vector3
		(
			0f,
			m_Grid.transform.localPosition.y + 74f,
			2f
		);
		
		// The height is 44 plus 106 per row of four icons. For example, six icons give ceil(1.5) =
		// 2 rows, so the height is 44 + 212 = 256.
		m_GiftListBG.transform.localScale = new Vector3
		(
			448f,
			44 + Convert.ToInt32(Math.Ceiling(m_ItemObjList.Count / 4.0f) * 106.0),
			1f
		);
		
		m_GiftRead.Play(true);
	}
}
