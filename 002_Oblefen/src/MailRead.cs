/*
 * Shows one opened mail in a panel that MailShow slides in and out. UpdateMail fills the sender,
 * title, time and text from a DB_MAIL and decides what the respond button does. Type 0 mail offers
 * a reply. Type 1 mail with any reward lists the rewards and offers to claim them while they are
 * unclaimed. ClickRespond then either posts the claim request for the stored mail id or hands the
 * sender to the write panel through MailWnd.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.GameData;

public class MailRead : MailShow {

    public UILabel m_Sender;
    public UILabel m_Title;
    public UILabel m_SendTime;
    public UILabel m_Content;
	
	public UILabel m_RespondLable;
	
	public GameObject m_Delete;
	public GameObject m_Respond;
	
	//Gift
	public GameObject m_GiftList;
	public UIGrid m_Grid;
	
	/// <summary>
	/// Chooses ClickRespond's action. It is reset to false for type 0 and other types, and for type
	/// 1 mail with rewards it is set from bIsGet.
	/// </summary>
	public bool m_CanGetGift;
	
	/// <summary>
	/// Updated only for type 1 mail with rewards, which is the case that sends it in a claim
	/// request.
	/// </summary>
	public long m_MailID;
	
	[HideInInspector]public MailWnd m_MailWnd;
	
	/// <summary>
	/// Kept so that a reply can address the sender's account id.
	/// </summary>
	private DB_MAIL m_DbMailData;
	
	public List<GiftObj> m_GiftObjList = new List<GiftObj>();
    // Use this for initialization
    void Start () 
	{
		UIEventListener.Get(m_Delete).onClick += ClickDelete;
		UIEventListener.Get(m_Respond).onClick += ClickRespond;
    }
	
	private void ClickDelete(GameObject obj)
	{
		if(m_MailWnd != null)
		{
			m_MailWnd.ClickReadMailDelete();
		}
	}

	private void ClickRespond(GameObject obj)
	{
		if(m_CanGetGift)
		{
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetMailGift() {lID = m_MailID});
		}
		else
		{
			if(m_MailWnd != null)
			{
				if(m_MailWnd.m_MailWrite != null)
				{
					m_MailWnd.m_MailWrite.ResetAll();
					// The reply target comes from the stored mail's lSAid, while the receiver name
					// is copied from the sender label.
					m_MailWnd.m_MailWrite.m_TarLoginID = m_DbMailData.lSAid;
				}
			    m_MailWnd.m_Receiver = m_Sender.text;			
			    m_MailWnd.HideReadAndShowWrite();
			}
		}
	}

    /// <summary>
    /// Updates the mail.
    /// </summary>
    /// <param name="aMail">A mail.</param>
    public void UpdateMail(DB_MAIL aMail)
    {
        if (aMail == null)
        {
            return;
        }
        m_DbMailData = aMail;

        if (aMail.cType == 0)
        {
			m_CanGetGift = false;
		    m_RespondLable.text = _STRINGDATA_.GetString(5629U);
			m_Respond.SetActive(true);
			m_GiftList.SetActive(false);
			m_Sender.text = aMail.pSName;
        }
        else if (aMail.cType == 1)
        {
			m_Sender.text = _STRINGDATA_.GetString(132U);

                // A single non-zero reward field counts as a gift, including the PvP and PvE point
                // fields.
                if(aMail.iHeroID != 0 || aMail.iItemID != 0 
                    || aMail.iMoney != 0 || aMail.iFreepoints != 0
                    || aMail.iPvPPoint!=0 || aMail.iPvEPoint!=0)//有礼品
                {
				
				if(m_GiftObjList.Count() != 0)
				{
					foreach(GiftObj Obj in m_GiftObjList)
					{
						GameObject.DestroyObject(Obj.gameObject);
					}
				}
				
				m_GiftObjList.Clear();
				
				// Claimed mail keeps its reward icons but draws them with the stamp, and the
				// respond button is hidden.
				m_CanGetGift = !aMail.bIsGet;
	
				SetGiftList(aMail);
				
				m_Respond.SetActive(m_CanGetGift);
				m_GiftList.SetActive(true);
				m_RespondLable.text = _STRINGDATA_.GetString(4803U);
					
				m_MailID = aMail.lID;
			}
			else//没有礼品
			{
				m_Respond.SetActive(false);
				m_GiftList.SetActive(false);
			}
        }
		else
		{
			m_CanGetGift = false;
			m_RespondLable.text = _STRINGDATA_.GetString(5629U);
			m_GiftList.SetActive(false);
			m_Sender.text = string.Empty;
		}
		
		m_Title.text = aMail.pTitle;
		
		if (aMail.lCTime > 0)
        {
            DateTime tsendTime = new DateTime(aMail.lCTime);
            m_SendTime.text = tsendTime.ToString("MM/dd HH:mm");
        }
        else
        {
            m_SendTime.text = string.Empty;
        }
		
		m_Content.text = aMail.pContent;	
    }
	
	private void SetGiftList(DB_MAIL aMail)
	{
		// Icons are added in a fixed order: money, free points, item, hero, PvP points and PvE
		// points, with special picture codes 1, 2, 0, 0, 3 and 4.
		if(aMail.iMoney != 0)
		{
			GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, aMail.iMoney, aMail.bIsGet, 1);
			
			if(pObj != null)
			{
				m_GiftObjList.Add(pObj);
			}
		}
		
		if(aMail.iFreepoints != 0)
		{
			GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, aMail.iFreepoints, aMail.bIsGet, 2);
			
			if(pObj != null)
			{
				m_GiftObjList.Add(pObj);
			}
		}
		
		if(aMail.iItemID != 0)
		{
			// Item and hero icons pass an amount of 0, so no count label is drawn for them.
			GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, (uint)aMail.iItemID, 0, aMail.bIsGet, 0);
			
			if(pObj != null)
			{
				m_GiftObjList.Add(pObj);
			}
		}
		
		if(aMail.iHeroID != 0)
		{
			GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, false, (uint)aMail.iHeroID, 0, aMail.bIsGet, 0);
			
			if(pObj != null)
			{
				m_GiftObjList.Add(pObj);
			}
		}

            if (aMail.iPvPPoint != 0)
            {
                GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, aMail.iPvPPoint, aMail.bIsGet, 3);

                if (pObj != null)
                {
                    m_GiftObjList.Add(pObj);
                }
            }

            if (aMail.iPvEPoint != 0)
            {
                GiftObj pObj = GiftObj.Create(m_Grid.transform, Vector3.zero, true, 0, aMail.iPvEPoint, aMail.bIsGet, 4);

                if (pObj != null)
                {
                    m_GiftObjList.Add(pObj);
                }
            }
        m_Grid.repositionNow = true;
    }
}
