// Stands in for the Unity player's display and touch screen: finds the active objects by name or
// path (NAME#N: the Nth of those, in the order that Print shows them), presses and drags them as
// NGUI does (listener onClick and the OnClick message, onPress and onDrag), holds a press while the
// pointer strokes over frames, types into UIInput, and prints the active objects as a tree with
// each label's text and each sprite's name.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class TouchScreen
{
	public static GameObject Find(string nameOrPath)
	{
		int place;
		int mark = nameOrPath.LastIndexOf('#');
		if (mark > 0 && int.TryParse(nameOrPath.Substring(mark + 1), out place) && place > 0)
		{
			nameOrPath = nameOrPath.Substring(0, mark);
		}
		else
		{
			place = 1;
		}
		string[] parts = nameOrPath.Split('/');
		foreach (GameObject root in PlayerLoopStandIn.RootObjects)
		{
			GameObject found = Find(root.transform, parts, ref place);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	// Counts the matches down from place in Print's order; the one that reaches zero is found.
	private static GameObject Find(Transform t, string[] parts, ref int place)
	{
		if (!t.gameObject.activeSelf)
		{
			return null;
		}
		if (Matches(t, parts) && --place == 0)
		{
			return t.gameObject;
		}
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject found = Find(t.GetChild(i), parts, ref place);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	// The last part names the object, the parts before it its nearest parents.
	private static bool Matches(Transform t, string[] parts)
	{
		for (int i = parts.Length - 1; i >= 0; i--)
		{
			if (t == null || t.name != parts[i])
			{
				return false;
			}
			t = t.parent;
		}
		return true;
	}

	public static bool Click(string nameOrPath)
	{
		GameObject go = Find(nameOrPath);
		if (go == null)
		{
			return false;
		}
		// A finger can't press what its window has disabled (UIButton.isEnabled, a collider turned off).
		Collider collider = go.GetComponent<Collider>();
		UIButton button = go.GetComponent<UIButton>();
		if ((collider != null && !collider.enabled) || (button != null && !button.isEnabled))
		{
			return true;
		}
		// The press selects what it lands on, as NGUI's does.
		UICamera.selectedObject = go;
		UIEventListener listener = go.GetComponent<UIEventListener>();
		// A touch goes down and up before it counts as a click, as NGUI tells the listener.
		if (listener != null && listener.onPress != null)
		{
			listener.onPress(go, true);
			listener.onPress(go, false);
		}
		if (listener != null && listener.onClick != null)
		{
			listener.onClick(go);
		}
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// A finger put down on the object, moved dx across and lifted, as NGUI tells the listener.
	public static bool Drag(string nameOrPath, float dx)
	{
		GameObject go = Find(nameOrPath);
		UIEventListener listener = go == null ? null : go.GetComponent<UIEventListener>();
		if (listener == null || listener.onDrag == null)
		{
			return false;
		}
		if (listener.onPress != null)
		{
			listener.onPress(go, true);
		}
		listener.onDrag(go, new Vector2(dx, 0f));
		if (listener.onPress != null)
		{
			listener.onPress(go, false);
		}
		return true;
	}

	// The object a stroke holds pressed, the screen point the pointer strokes around, and the time
	// the finger is lifted.
	private static GameObject s_Held;
	private static Vector3 s_StrokeAt;
	private static double s_LiftAt;

	// A finger put down on the object at the screen point (x, y), moved by Stroking each frame and
	// lifted at liftAt, as NGUI tells the listener.
	public static bool Stroke(string nameOrPath, float x, float y, double liftAt)
	{
		GameObject go = Find(nameOrPath);
		UIEventListener listener = go == null ? null : go.GetComponent<UIEventListener>();
		if (listener == null || listener.onPress == null)
		{
			return false;
		}
		s_Held = go;
		s_StrokeAt = new Vector3(x, y, 0f);
		s_LiftAt = liftAt;
		UnityEngine.Input.mousePosition = s_StrokeAt;
		listener.onPress(go, true);
		return true;
	}

	// Called before each frame: the held finger moves 8 pixels to one side of the point, then to the
	// other, until its time is up and it is lifted.
	public static void Stroking(double now)
	{
		if (s_Held == null)
		{
			return;
		}
		GameObject go = s_Held;
		if (now >= s_LiftAt)
		{
			s_Held = null;
			go.GetComponent<UIEventListener>().onPress(go, false);
			return;
		}
		float side = UnityEngine.Input.mousePosition.x > s_StrokeAt.x ? -8f : 8f;
		UnityEngine.Input.mousePosition = new Vector3(s_StrokeAt.x + side, s_StrokeAt.y, 0f);
	}

	public static bool Input(string nameOrPath, string text)
	{
		GameObject go = Find(nameOrPath);
		UIInput input = go == null ? null : go.GetComponent<UIInput>();
		if (input == null)
		{
			return false;
		}
		input.text = text;
		input.Submit();
		input.selected = false;
		return true;
	}

	public static string Print()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in PlayerLoopStandIn.RootObjects)
		{
			Print(sb, root.transform, 0);
		}
		return sb.ToString();
	}

	private static void Print(StringBuilder sb, Transform t, int depth)
	{
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		sb.Append(' ', depth * 2).Append(t.name);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
		{
			sb.Append(" [label \"").Append(label.text).Append("\"]");
		}
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null)
		{
			sb.Append(" [sprite ").Append(sprite.spriteName).Append("]");
		}
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++)
		{
			Print(sb, t.GetChild(i), depth + 1);
		}
	}
}
