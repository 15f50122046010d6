// Stand-in for NGUI's NGUITools: the helpers the game calls for showing objects, layers and colliders.
using UnityEngine;

public static class NGUITools
{
	// Showing an object whose children are all hidden shows them too, and so on down, as NGUI does
	// for objects built in Unity 3.5's way (each child active on its own).
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		if (!state) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, true);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	// Puts the object and everything under it on the layer.
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	// Gives the object a box collider (so it can be touched) around the widgets it holds.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Vector3 min = Vector3.zero, max = Vector3.zero;
		bool any = false;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
		{
			Vector3 size = w.transform.localScale;
			UILabel label = w as UILabel;
			if (label != null) size = Vector3.Scale(size, new Vector3(label.relativeSize.x, label.relativeSize.y, 1f));
			Vector3 pos = PositionIn(w.transform, go.transform);
			Vector3 lo = pos - new Vector3(size.x, size.y, 0f) * 0.5f, hi = pos + new Vector3(size.x, size.y, 0f) * 0.5f;
			min = any ? Vector3.Min(min, lo) : lo;
			max = any ? Vector3.Max(max, hi) : hi;
			any = true;
		}
		box.center = (min + max) * 0.5f;
		box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
		return box;
	}

	// Where t stands in the space of its ancestor.
	internal static Vector3 PositionIn(Transform t, Transform ancestor)
	{
		if (t == ancestor) return Vector3.zero;
		Vector3 pos = t.localPosition;
		for (Transform p = t.parent; p != null && p != ancestor; p = p.parent)
			pos = p.localRotation * Vector3.Scale(pos, p.localScale) + p.localPosition;
		return pos;
	}

	internal static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
