/*
 * Lets the player choose how many of item 251 to invest into one guild workshop research level,
 * and sends that count to the server. UpdateData must run first. It sets the maximum, sizes the
 * slider and fills the labels, and the slider and button handlers return early while m_ItemData is
 * null or the maximum is zero. The slider and the plus and minus buttons all change the same
 * m_nInvestNum, then refresh the comment text and the confirm button. Confirming opens a yes/no
 * dialog, and only its yes callback posts the research packet. Closing plays a slide-out tween and
 * then deactivates the object.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GuildWorkShopItemWnd : MonoBehaviour {
    public UISlider m_Slider;
    public UILabel m_InvestNumLabel;
    public UILabel m_ItemName;
    public UILabel m_Comment;
    public UISprite m_Icon;
    public UILabel m_ItemNum;

    public GameObject m_CancelBtn;
    public GameObject m_ConfirmBtn;
    public GameObject m_PlusBtn;
    public GameObject m_MinusBtn;
    public UISprite m_ConfirmBtnSprite;

    public GameObject m_Bg;
    public GameObject m_Front;
    [HideInInspector]
    public TweenPosition m_FrontTP;
    public UISprite m_BackBlack;
    [HideInInspector]
    public TweenAlpha m_BackBlackTA;
    public UISprite m_BackBlack2;
    [HideInInspector]
    public TweenAlpha m_BackBlackTA2;

#region variable
    _ITEMDATA_ m_ItemData;
    _WORKSHOPDATA_ m_WorkShopData;
    /// <summary>
    /// The chosen count. The minus button never lowers it below 1, but the slider can reach 0.
    /// </summary>
    private int m_nInvestNum;
    /// <summary>
    /// The smaller of the count of item 251 the player holds and the points this level still needs.
    /// Only UpdateData sets it.
    /// </summary>
    private int m_nMaxInvestNum;
#endregion variable

#region unity functions

    #region public functions
    void Start () {
        // Plus and minus replace any existing click handler with '=', while the other three append
        // with '+='. A click on the background also cancels.
        UIEventListener.Get (m_CancelBtn).onClick += OnClickCancel;
        UIEventListener.Get (m_ConfirmBtn).onClick += OnClickConfirm;
        UIEventListener.Get (m_Bg).onClick += OnClickCancel;
        UIEventListener.Get (m_PlusBtn).onClick = PlusNum;
        UIEventListener.Get (m_MinusBtn).onClick = MinusNum;
    }
    #endregion public functions

    #region private functions
    #endregion private functions

#endregion unity functions

#region common functions
    #region public functions
    /// <summary>
    /// Maps the slider fraction onto the maximum. With a maximum of 8 and a value of 0.375 the
    /// count is RoundToInt(3) = 3. A value that rounds to the current count changes nothing. Step
    /// must box a float, because the unboxing cast throws otherwise.
    /// </summary>
    public void OnSliderChange(object Step)
    {
        if (m_ItemData == null || m_nMaxInvestNum <= 0)
            return;
        float nValue = (float)Step;
        int nInvestNum = Mathf.RoundToInt (m_nMaxInvestNum * nValue);
        if (m_nInvestNum == nInvestNum)
            return;
        m_nInvestNum = nInvestNum;
        m_InvestNumLabel.text = m_nInvestNum.ToString ();
        SetCommentText ();
        ChangeConfirmBtn ();
    }

    public void PlusNum (GameObject Obj)
    {
        if (m_ItemData == null || m_nMaxInvestNum <= 0)
            return;
        if (m_nInvestNum >= m_nMaxInvestNum)
            return;
        m_nInvestNum++;
        m_InvestNumLabel.text = m_nInvestNum.ToString ();
        // numberOfSteps is the maximum plus one, so this divides by the maximum. With a maximum of
        // 5 and a count of 3 the slider moves to 0.6, and OnSliderChange maps that back to the
        // same count.
        m_Slider.sliderValue = (float)m_nInvestNum / (float)(m_Slider.numberOfSteps - 1);
        SetCommentText ();
        ChangeConfirmBtn ();
    }

    public void MinusNum (GameObject Obj)
    {
        if (m_ItemData == null || m_nMaxInvestNum <= 0)
            return;
        // The buttons stop at 1. Only the slider can select 0, and 0 hides the confirm button.
        if (m_nInvestNum <= 1)
            return;
        m_nInvestNum--;
        m_InvestNumLabel.text = m_nInvestNum.ToString();
        m_Slider.sliderValue = (float)m_nInvestNum / (float)(m_Slider.numberOfSteps - 1);
        SetCommentText ();
        ChangeConfirmBtn ();
    }

    public void UpdateData(_WORKSHOPDATA_ workShopData)
    {
        if (workShopData == null)
            return;
        m_WorkShopData = workShopData;
        // Example: holding 30 of item 251, with 40 of 50 points already invested, leaves 10
        // needed, so the maximum becomes 10 rather than 30.
        m_nMaxInvestNum = (int)GData.PlayerParams.GetItemNum(251u);
        int nInvestNum = GData.PlayerParams.GetInvestedTechItem(m_WorkShopData.id);
        if ((m_WorkShopData.uNeedTechPoint - nInvestNum) < m_nMaxInvestNum)
            m_nMaxInvestNum = (int)(m_WorkShopData.uNeedTechPoint - nInvestNum);
        m_ItemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(251u);
        // Starts at the full maximum with the slider at its right end. numberOfSteps is then set
        // to the maximum plus one, so each step is one item.
        m_Slider.sliderValue = 1;
        m_nInvestNum = m_nMaxInvestNum;
        m_InvestNumLabel.text = m_nInvestNum.ToString ();
        m_ItemNum.text = string.Format(_STRINGDATA_.GetString(7016), GData.PlayerParams.GetItemNum(251u));
        m_Slider.numberOfSteps = m_nMaxInvestNum + 1;
        m_Icon.LoadAndSetIconExbyItemIcon (m_ItemData.pIcon,m_ItemData.pPath,null,null);
        m_ItemName.text = m_ItemData.pName;
        SetCommentText ();
        ChangeConfirmBtn ();
    }
    #endregion public functions

    #region private functions
    /// <summary>
    /// Hides the confirm button when the chosen count is zero.
    /// </summary>
    private void ChangeConfirmBtn()
    {
        m_ConfirmBtn.SetActive (m_nInvestNum > 0);
    }

    private void OnClickCancel(GameObject go)
    {
        PlayAnim (false);
    }

    /// <summary>
    /// Builds three lines: invested versus needed points for this level, the count to invest, and
    /// the item's own comment. It dereferences both fields that UpdateData sets.
    /// </summary>
    private void SetCommentText()
    {
        m_Comment.text = string.Format (_STRINGDATA_.GetString(7007), GData.PlayerParams.GetInvestedTechItem(m_WorkShopData.id),m_WorkShopData.uNeedTechPoint) + "\n" +
            string.Format (_STRINGDATA_.GetString(7008), m_nInvestNum) + "\n" + m_ItemData.pComment;
    }

    /// <summary>
    /// A zero count shows an alert instead of the dialog. SendItem runs only if the player answers
    /// yes.
    /// </summary>
    private void OnClickConfirm(GameObject go)
    {
        if (m_nInvestNum <= 0) {
            AlertWnd.Create (MainScreen.self.transform,new Vector3(0,0,-1500),_STRINGDATA_.GetString(7005));
            return;
        }
        if (m_WorkShopData == null)
            return;
        AlertYesNo.Create (MainScreen.self.transform,new Vector3(0,0,-1500),string.Format(_STRINGDATA_.GetString(7006), m_nInvestNum, m_ItemData.pName),SendItem);
    }

    /// <summary>
    /// Checks the count and data again when the yes callback fires, then posts the count with the
    /// id of the shown level's row.
    /// </summary>
    private void SendItem()
    {
        if (m_nInvestNum <= 0 || m_WorkShopData == null)
            return;
        NetworkTask.PostPacket (new C2M_GuildTechResearch () {
            nItemCount = m_nInvestNum,
            uTechID = m_WorkShopData.id
        });
    }

    /// <summary>
    /// Reloads using the row one id past the highest researched level of the same tech. If that row
    /// does not exist, it refreshes with the current row.
    /// </summary>
    public void UpdateSelf()
    {
        if (m_WorkShopData == null)
            return;
        uint uBuyMaxLevelID = GData.PlayerParams.GetMaxLevelTechID (m_WorkShopData.uTech);
        _WORKSHOPDATA_ TempworkShopData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(uBuyMaxLevelID + 1);
        UpdateData (TempworkShopData != null ? TempworkShopData : m_WorkShopData);
    }

    /// <summary>
    /// Opening slides the front from x 720 to 0 over 0.3 s, and fades the backdrops from 0 to 0.5
    /// and from 0.5 to 1 over 0.2 s. Closing reverses these and starts WaitForCloseWnd. Reset then
    /// Play(true) restarts each tween from its from value.
    /// </summary>
    public void PlayAnim(bool bForward)
    {
        if (m_FrontTP == null)
            m_FrontTP = m_Front.AddComponent<TweenPosition>();
        if (m_BackBlackTA == null)
            m_BackBlackTA = m_BackBlack.gameObject.AddComponent<TweenAlpha>();
        if (m_BackBlackTA2 == null)
            m_BackBlackTA2 = m_BackBlack2.gameObject.AddComponent<TweenAlpha>();

        if (bForward)
        {
            m_FrontTP.from = new Vector3(720, 40, -2);
            m_FrontTP.to = new Vector3(0, 40, -2);
            m_FrontTP.duration = 0.3f;
            m_FrontTP.eventReceiver = null;

            m_BackBlackTA.from = 0.0f;
            m_BackBlackTA.to = 0.5f;
            m_BackBlackTA.duration = 0.2f;

            m_BackBlackTA2.from = 0.5f;
            m_BackBlackTA2.to = 1.0f;
            m_BackBlackTA2.duration = 0.2f;

        }
        else
        {
            m_FrontTP.from = new Vector3(0, 40, -2);
            m_FrontTP.to = new Vector3(720, 40, -2);
            m_FrontTP.duration = 0.3f;
            
            m_BackBlackTA.from = 0.5f;
            m_BackBlackTA.to = 0.0f;
            m_BackBlackTA.duration = 0.2f;

            m_BackBlackTA2.from = 1.0f;
            m_BackBlackTA2.to = 0.5f;
            m_BackBlackTA2.duration = 0.2f;

            StartCoroutine("WaitForCloseWnd");
        }
        m_FrontTP.Reset();
        m_BackBlackTA.Reset();
        m_BackBlackTA2.Reset();
        m_FrontTP.Play(true);
        m_BackBlackTA.Play(true);
        m_BackBlackTA2.Play(true);

    }

    /// <summary>
    /// Deactivates the window 0.2 s after the closing tweens start.
    /// </summary>
    IEnumerator WaitForCloseWnd()
    {
        yield return new WaitForSeconds(0.2f);
        CloseWnd();
    }

    void CloseWnd()
    {
        gameObject.SetActive(false);
    }

    #endregion private functions
#endregion common functions
#region static functions
    #region public functions
    #endregion public functions

    #region private functions
    #endregion private functions
#endregion static functions
}
