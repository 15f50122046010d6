// Stand-in for NGUI's UIDraggablePanel (with this game's drag-event fields), UIDragPanelContents,
// UIDragScrollView and SpringPanel: a scrolled panel moves its content by moving the panel and its
// clip region the other way.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public enum DragOption
	{
		None,
		OneDirection,
	}

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public DragOption m_DragOption = DragOption.None;
	// How far a drag moves the panel along each axis (0 = not along that axis).
	public Vector3 scale = new Vector3(0f, 1f, 0f);

	// A drag beyond mCallingDragEventRange from the chosen ends sends mDragEvent to mDragEventTarget.
	public GameObject mDragEventTarget;
	public string mDragEvent = string.Empty;
	public Vector2 mCallingDragEventRange = Vector2.zero;
	public bool m_bCallingFromPositiveX;
	public bool m_bCallingFromNegativeX;
	public bool m_bCallingFromPositiveY;
	public bool m_bCallingFromNegativeY;

	[SerializeField] bool mMoved;
	[SerializeField] Vector3 mStartPosition;
	[SerializeField] Vector4 mStartClip;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// A draggable panel is a panel (NGUI requires one on its object).
	void Awake()
	{
		if (GetComponent<UIPanel>() == null) gameObject.AddComponent<UIPanel>();
	}

	// Moves the content by the offset: the panel moves and its clip region moves back, so the region
	// stays where it is on screen.
	public void MoveAbsolute(Vector3 offset)
	{
		UIPanel p = panel;
		if (!mMoved)
		{
			mMoved = true;
			mStartPosition = transform.localPosition;
			mStartClip = p != null ? p.clipRange : Vector4.zero;
		}
		transform.localPosition += offset;
		if (p != null)
		{
			Vector4 clip = p.clipRange;
			clip.x -= offset.x;
			clip.y -= offset.y;
			p.clipRange = clip;
		}
	}

	// Scrolls back to where the panel started.
	public void ResetPosition()
	{
		if (!mMoved) return;
		transform.localPosition = mStartPosition;
		UIPanel p = panel;
		if (p != null) p.clipRange = mStartClip;
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	// The panel that dragging this object scrolls.
	public UIDraggablePanel draggablePanel;
}

public class UIDragScrollView : MonoBehaviour
{
}

// Springs a dragged panel back into place; the game only looks it up and removes it.
public class SpringPanel : MonoBehaviour
{
}
