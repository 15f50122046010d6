// Stand-in for NGUI's UIInput, UISlider, UICheckbox and UITexture: they keep the value the game or the
// player gives them (a slider tells its receiver when its value changes).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// The label that shows the text (or defaultText while the text is empty).
	public UILabel label;
	public string defaultText = string.Empty;
	// The longest text taken; 0 = no limit.
	public int maxChars = 0;
	// Sent up the hierarchy when a text is cut to maxChars (empty = no message).
	public string tipfunctionName = string.Empty;
	// True while the input has the keyboard: while it is the object last pressed, as in NGUI.
	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	[SerializeField] string mText = string.Empty;

	// An input shows its text in a label: the one under it when none is given.
	void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label == null) label = gameObject.AddComponent<UILabel>();
	}

	public string text
	{
		get { return mText; }
		set
		{
			string t = value ?? string.Empty;
			bool cut = maxChars > 0 && t.Length > maxChars;
			if (cut) t = t.Substring(0, maxChars);
			mText = t;
			if (label != null) label.text = (t.Length == 0) ? defaultText : t;
			if (cut && !string.IsNullOrEmpty(tipfunctionName))
				gameObject.SendMessageUpwards(tipfunctionName, null, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The keyboard's return: OnSubmit goes to the window that holds the input (NGUI's eventReceiver,
	// which the prefabs point at their window).
	public void Submit()
	{
		gameObject.SendMessageUpwards("OnSubmit", mText, SendMessageOptions.DontRequireReceiver);
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	[SerializeField] int mSteps = 0;
	// The message that tells the receiver of a new value (the value, a float), sent up to the window
	// that holds the slider, the receiver its prefab names.
	public string functionName = "OnSliderChange";

	// The value, 0 to 1; with more than one step it snaps to the nearest step.
	public float sliderValue
	{
		get { return mValue; }
		set { Set(Snap(value)); }
	}

	public int numberOfSteps
	{
		get { return mSteps; }
		set
		{
			mSteps = value;
			Set(Snap(mValue));
		}
	}

	void Set(float v)
	{
		if (v == mValue) return;
		mValue = v;
		if (!string.IsNullOrEmpty(functionName))
			gameObject.SendMessageUpwards(functionName, mValue, SendMessageOptions.DontRequireReceiver);
	}

	float Snap(float v)
	{
		v = Mathf.Clamp01(v);
		if (mSteps > 1) v = Mathf.Round(v * (mSteps - 1)) / (mSteps - 1);
		return v;
	}
}

public class UICheckbox : MonoBehaviour
{
	[SerializeField] bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set { mChecked = value; }
	}

	// A press flips it.
	void OnClick()
	{
		isChecked = !isChecked;
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	// The material the prefab gives the widget (engine data, so a blank one).
	public Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
}
