/*
 * Binds a slider to one of three volumes: Init loads the stored level (default 1) into a 100-step
 * slider, OnSliderChange applies each new value to the sound manager at once and marks it dirty,
 * and OnDisable writes the slider value under m_Key only if it changed since the last enable.
 * OnSliderClick plays a sample for sound-effect and voice sliders.
 */
using TELRELIN.Network;
using UnityEngine;

public class SoundSilder : MonoBehaviour
{
	public enum SET_WHAT
	{
		BGMValue,
		SEValue,
		VoiceValue
	}

	public UISlider m_Slider;

	public SoundSilder.SET_WHAT m_Key;

	/// <summary>
	/// Holds the level read in Init; later changes go to the slider and sound manager, not here.
	/// </summary>
	private float m_SilderValue;

	private bool bSave;

	private void Start()
	{
		this.Init();
	}

	private void OnEnable()
	{
		this.bSave = false;
	}

	private void OnDisable()
	{
		if (this.bSave)
		{
			PlayerPrefs.SetFloat(this.m_Key.ToString(), this.m_Slider.sliderValue);
		}
	}

	private void Init()
	{
		this.m_Slider.sliderValue = 0f;
		// Quantizes the slider into 100 positions.
		this.m_Slider.numberOfSteps = 100;
		this.m_SilderValue = PlayerPrefs.GetFloat(this.m_Key.ToString(), 1f);
		this.m_Slider.sliderValue = this.m_SilderValue;
	}

	public void OnSliderChange(object Step)
	{
		// Unboxing cast: Step must be a boxed float, or an InvalidCastException is thrown.
		float num = (float)Step;
		switch (this.m_Key)
		{
		case SoundSilder.SET_WHAT.BGMValue:
			GData.soundManager.BgmVolume = num;
			break;
		case SoundSilder.SET_WHAT.SEValue:
			GData.soundManager.SoundVolume = num;
			break;
		case SoundSilder.SET_WHAT.VoiceValue:
			GData.soundManager.VoiceVolume = num;
			break;
		}
		this.bSave = true;
	}

	/// <summary>
	/// Plays feedback for the SE and voice sliders; the BGM slider plays nothing on click.
	/// </summary>
	public void OnSliderClick(object obj)
	{
		switch (this.m_Key)
		{
		case SoundSilder.SET_WHAT.SEValue:
			GData.soundManager.PlayTipConfirm();
			break;
		case SoundSilder.SET_WHAT.VoiceValue:
			GData.soundManager.PlayVoice("Tg01", "31001", true);
			break;
		}
	}
}
