/*
 * Shows a one-button message popup loaded from a prefab: Create or CreateNoNetworkVer places it,
 * Init sets the text, sizes the background and styles the button, and Start hooks the button to
 * OnOK. OnOK runs the optional callback, then removes the popup unless SetAutoDestroy(false) was
 * called.
 */
using UnityEngine;

public class AlertWnd : GeneralWnd<AlertWnd> {

	public GameObject m_OK;

	public UILabel m_Text;

	public UISprite m_CommentBg;

	public GameObject m_MoveUpObj;
	public GameObject m_MoveDownObj;


	public delegate void OnCallBack();
	public OnCallBack OnOkBack;

	public bool bGUI;

	/// <summary>
	/// Set by Init and removed by Destroy; if Init never ran, Destroy removes only the component.
	/// </summary>
	private GameObject self;
	private bool m_bAutoDestroy = true;

	void Start(){
		GData.soundManager.PlayTipConfirm();
		UIEventListener.Get(m_OK).onClick += OnOK;
	}

	void Update(){
		if(Input.GetKey(KeyCode.K) == true){
			SetBgWH();
		}
	}


	public static AlertWnd Create(Transform parentTrans, Vector3 localPos, string pText, OnCallBack tOnOKBack = null, bool bCancel = false){

		// After the inherited two-argument Create, the popup is reached through m_Self.
		Create ("AlertWnd", "ResGUI/CommonWnd/");
		m_Self.transform.parent = parentTrans;
		m_Self.transform.localPosition = localPos;
		m_Self.Init (pText, tOnOKBack, bCancel);

		NGUITools.SetActive(m_Self.gameObject, true);

		return m_Self;
	}

	public static AlertWnd CreateNoNetworkVer(Transform parentTrans, Vector3 localPos, OnCallBack tOnOKBack){

		// Keeps the prefab's own text by passing m_Text.text back to Init. While a UnityWebView is
		// open, the popup sits at z -1260 and the web view is then closed.
		AlertWnd TempScript = GData.dataLoadManager.LoadObject ("AlertWndNoNetwork", "ResGUI/CommonWnd/").GetComponent<AlertWnd>();
		TempScript.transform.parent = parentTrans;

		if(UnityWebView.m_Self != null){
			TempScript.transform.localPosition = new Vector3(0.0f, 0.0f, -1260.0f);
		}else{
			TempScript.transform.localPosition = localPos;
		}

		TempScript.Init (TempScript.m_Text.text, tOnOKBack);

		TempScript.gameObject.SetActive(true);

		TempScript.bGUI = true;

		if(UnityWebView.m_Self != null){
			UnityWebView.DestroyWnd ();
		}

		return TempScript;
	}

	public void Init( string pText, OnCallBack tOnOKBack, bool bCancel = false, bool bNoFrameChange = false ){
		self = this.gameObject;
		
		m_Text.text = pText;

		if(bNoFrameChange == false){
			SetBgWH ();
		}
		OnOkBack = tOnOKBack;

		UIImageButton tBtn = m_OK.GetComponent<UIImageButton>();

		// The cancel style forces black sprites. Otherwise the sprites are red, except with
		// bNoFrameChange, which keeps the prefab's sprites.
		if(tBtn != null){
			if(bCancel == true){
				tBtn.normalSprite = "BtnBlack";
				tBtn.hoverSprite = "BtnBlack";
				tBtn.pressedSprite = "BtnBlack";
			}else if(bNoFrameChange == false){
				tBtn.normalSprite = "BtnRed";
				tBtn.hoverSprite = "BtnRed";
				tBtn.pressedSprite = "BtnRed";
			}

			tBtn.target.spriteName = tBtn.normalSprite;
			tBtn.target.MakePixelPerfect();
		}
	}

	public void SetBgWH(){

		Transform CommentTrans = m_CommentBg.transform;
		Transform TextTrans = m_Text.transform;
		Vector3 LocalScale = TextTrans.localScale;
		Vector3 RelativeSize = m_Text.relativeSize;

		// The background grows only for text taller than 2 relative units. Example: relative
		// height 4, label y scale 20 and borders of 10 and 10 give fMove 40 and a background y of
		// 100, and place the upper and lower groups at +20 and -20.
		if(RelativeSize.y <= 2){
			return;
		}

		RelativeSize.x = CommentTrans.localScale.x;
		float fMove = (RelativeSize.y-2)*LocalScale.y;
		
		RelativeSize.y *= LocalScale.y;
		RelativeSize.y += (m_CommentBg.border.y+m_CommentBg.border.w);
		RelativeSize.z = 1.0f;
		CommentTrans.localScale = RelativeSize;

		if(m_MoveUpObj != null){
			m_MoveUpObj.transform.localPosition = new Vector3(0.0f, (fMove/2.0f), 0.0f);
		}

		if(m_MoveDownObj != null){
			m_MoveDownObj.transform.localPosition = new Vector3(0.0f, (-(fMove/2.0f)), 0.0f);
		}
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

	public void Destroy(){
		if(self != null){
			Destroy ( self );
		}
		Destroy (this);
	}
}
