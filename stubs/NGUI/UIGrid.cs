// Stand-in for NGUI's UIGrid (with this game's SetStartValue) and UITable: they lay out their
// active children in order, sorted by name when asked.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	// Children per row (Horizontal) or column (Vertical); 0 = all in one line.
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	// Lays the grid out at its next update.
	public bool repositionNow = false;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	internal static List<Transform> ActiveChildren(Transform t, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		// A stable sort, so children of one name keep their order.
		if (sorted)
		{
			List<Transform> ordered = new List<Transform>(list);
			list.Sort((a, b) =>
			{
				int c = string.CompareOrdinal(a.name, b.name);
				return c != 0 ? c : ordered.IndexOf(a).CompareTo(ordered.IndexOf(b));
			});
		}
		return list;
	}

	// Puts the active children into cells: the first at the grid's origin, then along x (down y for
	// Vertical), starting a new line after maxPerLine children.
	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform child in ActiveChildren(transform, sorted))
		{
			float depth = child.localPosition.z;
			child.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}

	// Starts the grid's scroll over: the draggable panel above it goes back to its start.
	public void SetStartValue(bool bResetPanel = true)
	{
		if (!bResetPanel) return;
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag != null) drag.ResetPosition();
	}
}

public class UITable : MonoBehaviour
{
	public bool sorted = true;
	public Vector2 padding = Vector2.zero;

	// Stacks the active children from the top down, each below the bottom of the one before; a
	// child's height is that of the widgets it holds.
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in UIGrid.ActiveChildren(transform, sorted))
		{
			child.localPosition = new Vector3(padding.x, y - padding.y, child.localPosition.z);
			y -= Height(child) + padding.y * 2f;
		}
	}

	static float Height(Transform child)
	{
		float top = 0f, bottom = 0f;
		bool any = false;
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
		{
			UILabel label = w as UILabel;
			float h = w.transform.localScale.y * (label != null ? label.relativeSize.y : 1f);
			float wTop = NGUITools.PositionIn(w.transform, child).y;
			if (!any || wTop > top) top = wTop;
			if (!any || wTop - h < bottom) bottom = wTop - h;
			any = true;
		}
		return any ? top - bottom : 0f;
	}
}
