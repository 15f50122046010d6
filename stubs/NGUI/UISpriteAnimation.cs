// Stand-in for NGUI's UISpriteAnimation (with this game's end callbacks): plays the frames
// "<namePrefix>00", "<namePrefix>01", ... on the target sprite at framesPerSecond. The stand-in's
// atlases list no sprites, so an animation has the one frame "<namePrefix>00"; one that doesn't
// loop ends after that frame's time, turns itself off and calls its end callbacks.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public delegate void EndCallBack();
	public delegate void EndCallBackValue(int value);

	public string namePrefix = string.Empty;
	public int framesPerSecond = 30;
	public bool loop = true;
	// Called when a run that doesn't loop ends; the second with mValue.
	public EndCallBack mEndCallBack;
	public EndCallBackValue mEndCallBackValue;
	public int mValue;

	UISprite mSprite;
	[SerializeField] int mFrame;
	[SerializeField] float mDelta;

	const int FrameCount = 1;

	// The sprite on this object, which shows the frames.
	public UISprite targetSprite
	{
		get
		{
			if (mSprite == null) mSprite = GetComponent<UISprite>();
			return mSprite;
		}
	}

	// An animation goes with a sprite (NGUI requires one on its object).
	void Awake()
	{
		if (GetComponent<UISprite>() == null) gameObject.AddComponent<UISprite>();
	}

	// Back to the first frame.
	public void Reset()
	{
		mFrame = 0;
		mDelta = 0f;
		ShowFrame();
	}

	void Start()
	{
		ShowFrame();
	}

	void ShowFrame()
	{
		UISprite sprite = targetSprite;
		if (sprite != null && !string.IsNullOrEmpty(namePrefix)) sprite.spriteName = namePrefix + mFrame.ToString("00");
	}

	void Update()
	{
		if (framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			if (mFrame + 1 < FrameCount) ++mFrame;
			else if (loop) mFrame = 0;
			else
			{
				enabled = false;
				if (mEndCallBack != null) mEndCallBack();
				if (mEndCallBackValue != null) mEndCallBackValue(mValue);
				return;
			}
			ShowFrame();
		}
	}
}
