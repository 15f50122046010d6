// Stand-in for NGUI's UICamera: the component on the camera that draws the UI. currentTouch is the
// touch being handled (null when none is).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public bool dragStarted;
	}

	public static MouseOrTouch currentTouch;

	// The object that the last press landed on (an input there has the keyboard).
	public static GameObject selectedObject;

	// The camera of the first UICamera in the scene.
	public static Camera mainCamera
	{
		get
		{
			UICamera ui = Object.FindObjectOfType<UICamera>();
			return ui != null ? ui.GetComponent<Camera>() : null;
		}
	}
}
