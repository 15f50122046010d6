/*
 * Shows a two-button confirm popup loaded from a prefab. Create loads, places and activates it,
 * then calls Init. Init fills the text, sizes the background and stores both callbacks. When no
 * titles are given, it picks them from string table entries 46 and 47, and it may hook the return
 * button. Start later wires OK and Cancel. Each handler plays a sound and runs its callback, then
 * removes the popup unless SetAutoDestroy(false) was called.
 */
using UnityEngine;
using TELRELIN;
using GameData = TELRELIN.GameData;

public class AlertYesNo : GeneralWnd<AlertYesNo> {

	public delegate void OnCallBack();

	public UILabel m_Text;

	public UILabel m_OKTitle;
	public UILabel m_CancelTitle;

	public UISprite m_CommentBg;
	public UISprite m_CancelBG;

	public GameObject m_MoveUpObj;
	public GameObject m_MoveDownObj;

	public GameObject m_OK;
	public GameObject m_Cancel;

	public GameObject m_Point;
	public UILabel m_PointText;

	public GameObject m_Money;
	public UILabel m_MoneyText;

	public OnCallBack OnOkBack;
	public OnCallBack OnCancelBack;

	public GameObject m_ReturnBtn = null;
	private bool m_bReturn;

	private GameObject self;
	private bool m_bAutoDestroy = true;

	void Start(){
		GData.soundManager.PlayTipConfirm();
		UIEventListener.Get(m_OK).onClick += OnOK;
		UIEventListener.Get(m_Cancel).onClick += OnCancel;
	}


	public static AlertYesNo Create(Transform parentTrans, Vector3 localPos, string pText, OnCallBack tOnOKBack, OnCallBack tOnCancelBack = null, 
	                                string pOKTitle = "", string pCancelTitle = "",bool bPoint = false, bool bMoney = false, bool bReturn = false, bool bLeft = false){
		AlertYesNo TempScript = GData.dataLoadManager.LoadObject ("AlertYesNo", "ResGUI/CommonWnd/").GetComponent<AlertYesNo>();
		TempScript.transform.parent = parentTrans;
		TempScript.transform.localPosition = localPos;

		// The popup is activated before Init, whereas AlertWnd runs Init first.
		NGUITools.SetActive (TempScript.gameObject, true);

		TempScript.Init (pText, tOnOKBack, tOnCancelBack,
		                 pOKTitle, pCancelTitle,bPoint, bMoney, bReturn, bLeft);

		return TempScript;
		
	}
	
	public void Init( string pText, OnCallBack tOnOKBack, OnCallBack tOnCancelBack, 
					  string pOKTitle = "", string pCancelTitle = "", bool bPoint = false, bool bMoney = false, bool bReturn = false, bool bLeft = false){
		self = this.gameObject;
		
		m_Text.text = pText;
		SetBgWH ();
		OnOkBack = tOnOKBack;
		OnCancelBack = tOnCancelBack;

		if(bPoint == false && bMoney == true){
			m_Money.transform.localPosition = new Vector3(150f, 120f, -1f);
		}
		
		m_Point.SetActive(false);
		m_Money.SetActive(false);

		// The return button gets a handler only when a cancel callback exists and bReturn is set,
		// but the button is shown either way.
		if(OnCancelBack != null && bReturn == true){
			UIEventListener.Get(m_ReturnBtn).onClick += OnReturn;
		}

		// Only an empty string selects the default title; a null title is stored as is.
		m_OKTitle.text = pOKTitle == string.Empty ? GameData._STRINGDATA_.GetString(46) : pOKTitle;
		string TempStr = GameData._STRINGDATA_.GetString(47);
		m_CancelTitle.text = pCancelTitle == string.Empty ? TempStr : pCancelTitle;

		if(pCancelTitle != TempStr){
			m_CancelBG.LoadAndSetIconExbyAtlas("BtnPurpleSmall", "ui_common01", true);
		}

		m_ReturnBtn.SetActive(true);
		m_bReturn = bReturn;
		m_Text.pivot = (bLeft == true)? UIWidget.Pivot.Left : UIWidget.Pivot.Center;
	}
	
	public void SetBgWH(){
		
		Transform CommentTrans = m_CommentBg.transform;
		Transform TextTrans = m_Text.transform;
		Vector3 LocalScale = TextTrans.localScale;
		Vector3 RelativeSize = m_Text.relativeSize;
		
		// Same rule and numbers as AlertWnd.SetBgWH: text taller than 2 relative units stretches
		// the background and moves the two groups apart by fMove/2 each way.
		if(RelativeSize.y <= 2){
			return;
		}
		
		RelativeSize.x = CommentTrans.localScale.x;
		float fMove = (RelativeSize.y-2)*LocalScale.y;
		
		RelativeSize.y *= LocalScale.y;
		RelativeSize.y += (m_CommentBg.border.y+m_CommentBg.border.w);
		RelativeSize.z = 1.0f;
		CommentTrans.localScale = RelativeSize;
		
		m_MoveUpObj.transform.localPosition = new Vector3(0.0f, (fMove/2.0f), 0.0f);
		m_MoveDownObj.transform.localPosition = new Vector3(0.0f, (-(fMove/2.0f)), 0.0f);
	}

	public void SetAutoDestroy(bool bAuto){
		m_bAutoDestroy = bAuto;
	}

	void OnOK(GameObject obj){
		GData.soundManager.PlayClickNext();
		if(OnOkBack != null)
			OnOkBack();
		if(m_bAutoDestroy)
			Destroy();
	}

	void OnCancel(GameObject obj){
		// A cancel callback plus a title other than entry 47 plays the confirm sound; anything
		// else plays the cancel sound.
		if(OnCancelBack != null && m_CancelTitle.text != GameData._STRINGDATA_.GetString(47)){
			GData.soundManager.PlayClickNext();
		}else{
			GData.soundManager.PlayClickCancel();
		}


		// The callback runs before the popup is destroyed, so it can still read the popup's
		// fields.
		if(OnCancelBack != null)
			OnCancelBack();
		if(m_bAutoDestroy)
			Destroy();
	}

	void OnReturn(GameObject obj){
		if(m_bReturn == false){
			if(OnCancelBack != null)
				OnCancelBack();
		}
		// The cancel sound and auto-destroy apply whatever m_bReturn holds.
		GData.soundManager.PlayClickCancel();
		if(m_bAutoDestroy)
			Destroy();
	}

	public void Destroy(){
		// self is set only by Init; without it, only the component is destroyed.
		if(self != null){
			Destroy ( self );
		}
		Destroy (this);
	}
}
