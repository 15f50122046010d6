// Stand-ins for NGUI's TweenPosition, TweenScale, TweenRotation, TweenAlpha and TweenColor: the
// UITweener runs of a transform's local position, scale and rotation and of widgets' alpha and colour.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	// A tween added without values (as the other tweens) stands still where the object is.
	void Awake()
	{
		if (from == Vector3.zero && to == Vector3.zero) from = to = transform.localPosition;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.FinishIfInstant();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	void Awake()
	{
		if (from == Vector3.one && to == Vector3.one) from = to = transform.localScale;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.FinishIfInstant();
		return comp;
	}
}

public class TweenRotation : UITweener
{
	// Euler angles.
	public Vector3 from;
	public Vector3 to;

	void Awake()
	{
		if (from == Vector3.zero && to == Vector3.zero) from = to = transform.localEulerAngles;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	void Awake()
	{
		if (from == 1f && to == 1f) from = to = alpha;
	}

	// The alpha of the widget on this object; without one, of the panel here or of every widget under
	// this object.
	public float alpha
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) return p.alpha;
			w = GetComponentInChildren<UIWidget>();
			return w != null ? w.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null)
			{
				w.alpha = value;
				return;
			}
			UIPanel p = GetComponent<UIPanel>();
			if (p != null)
			{
				p.alpha = value;
				return;
			}
			foreach (UIWidget child in GetComponentsInChildren<UIWidget>(true)) child.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		comp.FinishIfInstant();
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	void Awake()
	{
		if (from == Color.white && to == Color.white) from = to = color;
	}

	// The colour of the widget on this object, or of every widget under it when it has none.
	public Color color
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w == null) w = GetComponentInChildren<UIWidget>();
			return w != null ? w.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
			else foreach (UIWidget child in GetComponentsInChildren<UIWidget>(true)) child.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}
}
