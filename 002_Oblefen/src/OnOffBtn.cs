/*
 * Shows a two-state toggle for the one setting picked by m_Key, loads its state from PlayerPrefs
 * when the component starts, and applies a new state as soon as the on or off area is clicked.
 * Init reads the stored value and routes clicks through ChangeOn and ChangeOff to Change. Change
 * swaps the sprite, applies the setting's effect, marks it dirty and calls SaveSetting.
 * SaveSetting writes the state and refreshes the battle window's icons. bSave is cleared on each
 * enable, so disabling writes again only if Change ran since then.
 */
using TELRELIN.Network;
using UnityEngine;

public class OnOffBtn : MonoBehaviour
{
	/// <summary>
	/// OFF is 0 and ON is 1: SaveSetting stores this number as a float, and ToString gives the
	/// sprite names "OFF" and "ON".
	/// </summary>
	public enum ON_OR_OFF
	{
		OFF,
		ON
	}

	/// <summary>
	/// Each member's ToString is its PlayerPrefs key, so renaming a member switches to a new key
	/// and the stored value is no longer read.
	/// </summary>
	public enum SET_WHAT
	{
		BGMValue,
		SEValue,
		VoiceValue,
		JOB_VALUE,
		BATTLE_EFFECT_VALUE,
		NOTIFY_VALUE,
		Resoulution_VALUE,
		China_Voice,
		BATTLE_BUFF_VALUE,
		AUTO_FIGHT,
		AUTO_SKILL
	}

	public GameObject m_OnArea;

	public GameObject m_OffArea;

	public UISprite m_Btn;

	public OnOffBtn.ON_OR_OFF m_NowType;

	public OnOffBtn.SET_WHAT m_Key;

	/// <summary>
	/// Set only by Change and cleared by OnEnable; SaveSetting writes nothing while it is false.
	/// </summary>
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
		this.SaveSetting();
	}

	/// <summary>
	/// The icon refresh reads the stored job and buff values, not m_Key, so it runs after a change
	/// to any setting while the battle window is active.
	/// </summary>
	private void SaveSetting()
	{
		if (this.bSave)
		{
			PlayerPrefs.SetFloat(this.m_Key.ToString(), (float)this.m_NowType);
			if (this.m_Key == OnOffBtn.SET_WHAT.Resoulution_VALUE)
			{
				// SetResolution receives true when the state is OFF and false when it is ON.
				GData.gameMainObject.SetResolution(this.m_NowType != OnOffBtn.ON_OR_OFF.ON);
			}
			if (MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.gameObject.activeInHierarchy)
			{
				// A value above zero shows the job icons; a key never saved defaults to 1, so
				// icons show.
				if (PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.JOB_VALUE.ToString(), 1f) > 0f)
				{
					GameObject[] jobIconCollect = MainScreen.self.m_BattleWnd.m_JobIconCollect.ToArray();
					for (int i = 0; i < jobIconCollect.Length; i++)
					{
						GameObject gameObject = jobIconCollect[i];
						// Null entries in the collection are skipped rather than dereferenced.
						if (gameObject != null)
						{
							gameObject.SetActive(true);
						}
					}
				}
				else
				{
					GameObject[] jobIconCollect2 = MainScreen.self.m_BattleWnd.m_JobIconCollect.ToArray();
					for (int j = 0; j < jobIconCollect2.Length; j++)
					{
						GameObject gameObject2 = jobIconCollect2[j];
						if (gameObject2 != null)
						{
							gameObject2.SetActive(false);
						}
					}
				}
				// Same rule as the job icons, applied to the buff icons with their own key.
				if (PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE.ToString(), 1f) > 0f)
				{
					GameObject[] buffCollect = MainScreen.self.m_BattleWnd.m_BuffCollect.ToArray();
					for (int k = 0; k < buffCollect.Length; k++)
					{
						GameObject gameObject3 = buffCollect[k];
						if (gameObject3 != null)
						{
							gameObject3.SetActive(true);
						}
					}
				}
				else
				{
					GameObject[] buffCollect2 = MainScreen.self.m_BattleWnd.m_BuffCollect.ToArray();
					for (int l = 0; l < buffCollect2.Length; l++)
					{
						GameObject gameObject4 = buffCollect2[l];
						if (gameObject4 != null)
						{
							gameObject4.SetActive(false);
						}
					}
				}
			}
		}
	}

	private void Init()
	{
		// For China_Voice the stored float is rebuilt from whether ESTSVoicePath holds a non-empty
		// string, which Change writes; so the toggle follows the voice path.
		if (this.m_Key == OnOffBtn.SET_WHAT.China_Voice)
		{
			if (PlayerPrefs.GetString("ESTSVoicePath") == string.Empty)
			{
				PlayerPrefs.SetFloat("China_Voice", 0f);
			}
			else
			{
				PlayerPrefs.SetFloat("China_Voice", 1f);
			}
		}
		// These three settings count as ON when never saved; every other key defaults to OFF.
		if (this.m_Key == OnOffBtn.SET_WHAT.JOB_VALUE || this.m_Key == OnOffBtn.SET_WHAT.BATTLE_EFFECT_VALUE || this.m_Key == OnOffBtn.SET_WHAT.BATTLE_BUFF_VALUE)
		{
			this.m_NowType = ((PlayerPrefs.GetFloat(this.m_Key.ToString(), 1f) != 0f) ? OnOffBtn.ON_OR_OFF.ON : OnOffBtn.ON_OR_OFF.OFF);
		}
		else
		{
			this.m_NowType = ((PlayerPrefs.GetFloat(this.m_Key.ToString(), 0f) != 0f) ? OnOffBtn.ON_OR_OFF.ON : OnOffBtn.ON_OR_OFF.OFF);
		}
		// Resolution replaces the reading above with an integer read: 1 gives ON, any other value
		// or a missing key gives OFF.
		if (this.m_Key == OnOffBtn.SET_WHAT.Resoulution_VALUE)
		{
			this.m_NowType = ((PlayerPrefs.GetInt(this.m_Key.ToString()) != 1) ? OnOffBtn.ON_OR_OFF.OFF : OnOffBtn.ON_OR_OFF.ON);
		}
		UIEventListener.Get(this.m_OnArea).onClick = new UIEventListener.VoidDelegate(this.ChangeOn);
		UIEventListener.Get(this.m_OffArea).onClick = new UIEventListener.VoidDelegate(this.ChangeOff);
		// Sprite name is the state plus a suffix, e.g. ON becomes "ON_cn" from atlas uiWordForCH;
		// outside CH and JP the plain "ON"/"OFF" sprite is used.
		if (GData.CheckCountry_CH())
		{
			this.m_Btn.LoadAndSetIconExbyAtlas(this.m_NowType + "_cn", "uiWordForCH", true);
		}
		else if (GData.CheckCountry_JP())
		{
			this.m_Btn.LoadAndSetIconExbyAtlas(this.m_NowType + "_JP", "uiWordForJP", true);
		}
		else
		{
			this.m_Btn.spriteName = this.m_NowType.ToString();
		}
	}

	private void ChangeOn(GameObject Obj)
	{
		this.Change(OnOffBtn.ON_OR_OFF.ON);
	}

	private void ChangeOff(GameObject Obj)
	{
		this.Change(OnOffBtn.ON_OR_OFF.OFF);
	}

	/// <summary>
	/// Returns early when the state is unchanged, so clicking the already active side neither
	/// reapplies the effect nor saves.
	/// </summary>
	private void Change(OnOffBtn.ON_OR_OFF OnOrOff)
	{
		if (this.m_NowType == OnOrOff)
		{
			return;
		}
		this.m_NowType = OnOrOff;
		if (GData.CheckCountry_CH())
		{
			this.m_Btn.LoadAndSetIconExbyAtlas(this.m_NowType + "_cn", "uiWordForCH", true);
		}
		else if (GData.CheckCountry_JP())
		{
			this.m_Btn.LoadAndSetIconExbyAtlas(this.m_NowType + "_JP", "uiWordForJP", true);
		}
		else
		{
			this.m_Btn.spriteName = this.m_NowType.ToString();
		}
		// JOB_VALUE, NOTIFY_VALUE, BATTLE_BUFF_VALUE, AUTO_FIGHT and AUTO_SKILL have no case here;
		// job and buff take effect through SaveSetting.
		switch (this.m_Key)
		{
		case OnOffBtn.SET_WHAT.BGMValue:
			// ON sets full volume 1, OFF sets 0; the sound cases below follow the same rule.
			GData.soundManager.BgmVolume = ((this.m_NowType != OnOffBtn.ON_OR_OFF.ON) ? 0f : 1f);
			break;
		case OnOffBtn.SET_WHAT.SEValue:
			GData.soundManager.SoundVolume = ((this.m_NowType != OnOffBtn.ON_OR_OFF.ON) ? 0f : 1f);
			break;
		case OnOffBtn.SET_WHAT.VoiceValue:
			GData.soundManager.VoiceVolume = ((this.m_NowType != OnOffBtn.ON_OR_OFF.ON) ? 0f : 1f);
			break;
		case OnOffBtn.SET_WHAT.BATTLE_EFFECT_VALUE:
			if (MainScreen.self.m_BattleWnd != null)
			{
				// The true argument also collects clouds under inactive children, so hidden clouds
				// get the new state too.
				BGRandomCloud[] componentsInChildren = MainScreen.self.m_BattleWnd.m_BGCloudFront.GetComponentsInChildren<BGRandomCloud>(true);
				BGRandomCloud[] componentsInChildren2 = MainScreen.self.m_BattleWnd.m_BGCloudRear.GetComponentsInChildren<BGRandomCloud>(true);
				BGRandomCloud[] array = componentsInChildren;
				for (int i = 0; i < array.Length; i++)
				{
					BGRandomCloud bGRandomCloud = array[i];
					bGRandomCloud.m_CloudSP.gameObject.SetActive(this.m_NowType == OnOffBtn.ON_OR_OFF.ON);
				}
				BGRandomCloud[] array2 = componentsInChildren2;
				for (int j = 0; j < array2.Length; j++)
				{
					BGRandomCloud bGRandomCloud2 = array2[j];
					bGRandomCloud2.m_CloudSP.gameObject.SetActive(this.m_NowType == OnOffBtn.ON_OR_OFF.ON);
				}
			}
			break;
		case OnOffBtn.SET_WHAT.Resoulution_VALUE:
			GData.gameMainObject.SetResolution(this.m_NowType != OnOffBtn.ON_OR_OFF.ON);
			break;
		case OnOffBtn.SET_WHAT.China_Voice:
			// ON sets VoicePath to "_CH" and OFF to an empty string; storing it lets Init rebuild
			// the toggle state later.
			GData.soundManager.VoicePath = ((this.m_NowType != OnOffBtn.ON_OR_OFF.ON) ? string.Empty : "_CH");
			PlayerPrefs.SetString("ESTSVoicePath", GData.soundManager.VoicePath);
			break;
		}
		// Set before SaveSetting so the value is written now, and written again on disable.
		this.bSave = true;
		this.SaveSetting();
	}

	/// <summary>
	/// Reads the key as an integer: true when it equals 1 or when the key is missing, since the
	/// default is 1.
	/// </summary>
	public static bool IsOnOrOff(OnOffBtn.SET_WHAT What)
	{
		return PlayerPrefs.GetInt(What.ToString(), 1) == 1;
	}
}
