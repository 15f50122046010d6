// Stand-in for NGUI's UIPanel and UIDrawCall's clipping kinds: the panel that holds widgets, with
// its clip region and alpha; nothing is drawn.
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	// Centre (x, y) and size (z, w) of the clip region, in the panel's space: the game's whole
	// screen (720 by 1280), as the scroll panels of its prefabs show what lies on the screen.
	public Vector4 clipRange = new Vector4(0f, 0f, 720f, 1280f);
	public Vector2 clipSoftness = new Vector2(40f, 40f);

	[SerializeField] float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { SetAlphaRecursive(value); }
	}

	// True while the panel is shown, so its scrolled contents are worth culling.
	public bool CheckVisibility
	{
		get { return enabled && gameObject.activeInHierarchy; }
	}

	// Sets the alpha of the panel and of every widget under it.
	public void SetAlphaRecursive(float val)
	{
		mAlpha = Mathf.Clamp01(val);
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = mAlpha;
	}

	// Same, with NGUI's flag to rebuild the widget list first; the list is read fresh each time.
	public void SetAlphaRecursive(float val, bool rebuildList)
	{
		SetAlphaRecursive(val);
	}

	// Rebuilds the panel's draw calls; with nothing drawn there is nothing to rebuild.
	public void Refresh() { }
}
