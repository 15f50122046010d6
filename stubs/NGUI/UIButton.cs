// Stand-in for NGUI's UIButton, UIImageButton, UIButtonScale and UIButtonMessage: button parts that
// keep their state; a press reaches them as the OnClick message.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The object whose look follows the button's state (this one when none is given); its sprite
	// draws the button, as in NGUI's button prefabs.
	public GameObject tweenTarget;

	void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		if (tweenTarget.GetComponent<UISprite>() == null) tweenTarget.AddComponent<UISprite>();
	}

	// A button takes presses while it is enabled and its collider is on.
	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return enabled && (c == null || c.enabled);
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			else enabled = value;
		}
	}
}

public class UIImageButton : MonoBehaviour
{
	// The sprite that shows the button, and the sprite names for its states.
	public UISprite target;
	public string normalSprite = string.Empty;
	public string hoverSprite = string.Empty;
	public string pressedSprite = string.Empty;

	// The button is drawn by a sprite: the one under it when none is given, else its own.
	void Awake()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		if (target == null) target = gameObject.AddComponent<UISprite>();
	}
}

public class UIButtonScale : MonoBehaviour
{
	// The object that is scaled while the button is pressed (this one when not set).
	public Transform tweenTarget;

	[SerializeField] bool mStarted;
	[SerializeField] Vector3 mScale;

	void Start()
	{
		Remember();
	}

	void Remember()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	// Puts the target back at its own scale.
	public void Reset()
	{
		Remember();
		tweenTarget.localScale = mScale;
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	// Sends functionName (with this object) to target, or to this object when no target is set, and
	// to the target's children too when includeChildren.
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		if (includeChildren)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
