/*
 * Drives one row of the mail list. Init must run first to store the row index, the owning MailWnd
 * and the drag panel, since the click handlers depend on them. SetData then fills the title, type,
 * sender, send date and days left from a DB_MAIL_TITLE. Clicking the row selects it in the window,
 * hides its new marker and requests the full mail from the server. The check box toggles a mark
 * that the window reads through CheckPic.
 */
using UnityEngine;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System;
using TELRELIN.GameData;

public class MailObj : MonoBehaviour {

	public UISprite m_BG;
	
	public GameObject m_NewMail;
	public GameObject m_Check;
	public GameObject m_CheckPic;
	
	public UILabel m_DateTime;
	public UILabel m_DateRemain;
	public UILabel m_MailTitle;
	public UILabel m_MailType;
	public UILabel m_SenderName;
	
	public UIDragPanelContents m_DragConent;
	
    public MailWnd m_MailWnd;
	
	public int m_nIndex;
	
	public UISprite m_NewGetSprite;

	/// <summary>
	/// Stays 0 until SetData receives a mail, and ClickMail ignores any row whose id is not
	/// positive.
	/// </summary>
	public long lMailID;
	
	// Use this for initialization
	void Start () 
	{
		UIEventListener.Get(m_Check).onClick += ClickCheck;	
		UIEventListener.Get(gameObject).onClick += ClickMail;	
	}

    /// <summary>
    /// Inits the specified n index.
    /// </summary>
    /// <param name="nIndex">N index.</param>
/// <param name="t_MailWnd">T_ mail wnd.</param>
    public void Init(int nIndex, MailWnd t_MailWnd)
    {
        m_nIndex = nIndex;
        m_MailWnd = t_MailWnd;
        m_DragConent.draggablePanel = m_MailWnd.m_MailList;
		
		// The new-mail badge sprite depends on the CheckCountry_CH result.
		if(GData.CheckCountry_CH())
		{
			m_NewGetSprite.LoadAndSetIconExbyAtlas("MapNew_CN", "ui05", true);
		}
		else
		{
			m_NewGetSprite.LoadAndSetIconExbyAtlas("mail_new", "ui05", true);
		}
    }
	
	private void ClickCheck(GameObject obj)
	{
		m_CheckPic.SetActive(!m_CheckPic.activeSelf);
		m_MailWnd.CheckPic();
	}
	
	private void OnPressMail(GameObject go, bool state)
	{
	}
	
	private void ClickMail(GameObject obj)
	{
        // Clicks are dropped while the window's animation flag is set, so a row cannot be opened
        // during a slide.
        if (m_MailWnd != null && !m_MailWnd.m_bPlayAnim && lMailID>0)
        {
            m_MailWnd.ClickMail(m_nIndex);

            m_NewMail.SetActive(false);            

            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_LoadMailData() {lID = lMailID}); 
        }
	}
	
	public void SetState(bool bPress)
	{
		if(bPress)
		{
			m_BG.LoadAndSetIconExbyAtlas("mailframe_on", "ui06", true);
		}
		else
		{
			m_BG.LoadAndSetIconExbyAtlas("mailframe", "ui06", true);
		}
	}

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="aMail">A mail.</param>
    public void SetData(DB_MAIL_TITLE aMail)
    {
		// The check mark is cleared before the null test, so a null mail still unchecks the row
		// but leaves its other labels as they were.
		m_CheckPic.SetActive(false);
		
        if (aMail == null)
            return;
		
		lMailID = aMail.lID;
        m_NewMail.SetActive(!aMail.bIsRead);

        if (aMail.lCTime > 0)
        {
            DateTime tsendTime = new DateTime(aMail.lCTime);
            m_DateTime.text = tsendTime.ToString("MM/dd HH:mm");
			
			// A mail is treated as lasting 30 days from sending. The day count is taken against
			// DateTime.Now and truncated, so 12.7 days left shows as 12.
			DateTime tremainTime = tsendTime.AddDays(30);
            if (tremainTime.Ticks > GData.PlayerParams.GetServerTimeTicks())
            {
				m_DateRemain.text = string.Format(_STRINGDATA_.GetString(5614U), ((int)(tremainTime - DateTime.Now).TotalDays).ToString());
            }
            else
            {
                m_DateRemain.text = string.Empty;                
            }
        }
        else
        {
            m_DateTime.text = string.Empty;
            m_DateRemain.text = string.Empty;
        }

        m_MailTitle.text = aMail.pTitle;
        // Type 0 shows the sender's own name and type 1 a fixed localized sender, while any other
        // type blanks both labels.
        if (aMail.cType == 0)
        {
            m_MailType.text = _STRINGDATA_.GetString(133U);
			m_SenderName.text = aMail.pSName;
        }
        else if (aMail.cType == 1)
        {
            m_MailType.text = _STRINGDATA_.GetString(134U);
			m_SenderName.text = _STRINGDATA_.GetString(132U);
        }
        else
        {
            m_MailType.text = string.Empty;
			m_SenderName.text = string.Empty;
        }
    }
	
}
