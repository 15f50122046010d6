/*
 * Plays the full-screen level-up celebration for a hero, then hands control back to
 * HeroLevelUpWnd. Start attaches two particle effects and a click handler; ShowSuccessAnim hides
 * the main screen and plays a timed sound sequence over the hero's h- frames, then chains to
 * ShowSuccessAnim2. That second stage adds another particle, plays w- then c- frames with sound
 * and voice, restores the main screen, rebuilds HeroLevelUpWnd from the stored server reply and
 * destroys this window. A click skips to the second stage.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroLvUpAnimWnd : GeneralWnd<HeroLvUpAnimWnd>
{
	public UISpriteAnimation m_animate;

	/// <summary>
	/// m_particle01 marks the first stage and m_particle02 the second; SkipAnim reads both to tell
	/// which stage is running.
	/// </summary>
	private GameObject m_particle01;
	private GameObject m_particle02;

	/// <summary>
	/// Kept for ShowSuccessAnim2, which can be started either by ShowSuccessAnim or by SkipAnim.
	/// </summary>
	private M2C_UpdataLevelUp m_recvparam;

	public TELRELIN.GameData.ProtoHero m_PHero;
	
	public bool m_ForTeachAnimFlag = true;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick += SkipAnim;

		m_particle01 = GData.dataLoadManager.LoadParticleObject("7a");
		if (m_particle01 != null)
		{
			m_particle01.transform.parent = transform;
			m_particle01.transform.localPosition = Vector3.zero;
			m_particle01.transform.eulerAngles = Vector3.zero;
			m_particle01.transform.localScale = Vector3.one;
			ParticleScaler.AddParticleScaler(m_particle01);

			Animator t_animator = m_particle01.GetComponent<Animator>();
			if (t_animator != null)
			{
				t_animator.enabled = true;
			}
			m_particle01.gameObject.SetActive(true);
		}

		// This effect lives only in a local, so SkipAnim never removes it; being parented here, it
		// goes when this object is destroyed.
		GameObject m_particle03 = GData.dataLoadManager.LoadParticleObject("7b");
		if ((m_particle03))
		{
			m_particle03.transform.parent = transform;
			m_particle03.transform.localPosition = Vector3.zero;
			m_particle03.transform.eulerAngles = Vector3.zero;
			m_particle03.transform.localScale = Vector3.one;
			ParticleScaler.AddParticleScaler(m_particle03);

			Animator m_particle03animator = m_particle03.GetComponent<Animator>();
			if (m_particle03animator != null)
			{
				m_particle03animator.enabled = true;
			}
			m_particle03.gameObject.SetActive(true);
		}
	}

	public IEnumerator ShowSuccessAnim(M2C_UpdataLevelUp recvparam)
	{
		m_recvparam = recvparam;

		// The first yield returns control to HeroLevelUpWnd before the main screen is hidden.
		yield return null;

		MainScreen.self.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.1f);

		m_animate.loop = false;
		m_animate.framesPerSecond = 8;
		if (m_PHero != null)
		{
			string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_PHero.uXID, m_PHero.bAwakeSDSet) + "h-";
			m_animate.namePrefix = SDPicID;
		}
		// Reset restarts the animation from the first frame of the new prefix.
		m_animate.Reset();

		GData.soundManager.PlayFacilitieOpen();

		yield return new WaitForSeconds(0.1f);

		GData.soundManager.PlaySound("facility_upgrade", "ResDATA/SOUND");

		yield return new WaitForSeconds(0.4f);

		GData.soundManager.PlaySound("battle_charge03", "ResDATA/SOUND");

		yield return new WaitForSeconds(0.2f);

		GData.soundManager.PlayClickDoor();

		yield return new WaitForSeconds(0.7f);

		GData.soundManager.PlayFacilitieOpen();

		yield return new WaitForSeconds(0.5f);

		// Timed delays before the second stage add up to 0.1 + 0.1 + 0.4 + 0.2 + 0.7 + 0.5 = 2.0
		// seconds.
		StartCoroutine(ShowSuccessAnim2());
	}

	private void SkipAnim(GameObject obj)
	{
		// Acts only in the first stage, when m_particle01 loaded and m_particle02 is not yet set;
		// stopping all coroutines cancels the timed sequence so the second stage cannot start
		// twice. If the first effect failed to load, clicks do nothing.
		if (m_particle01 != null && m_particle02 == null)
		{
			MainScreen.self.gameObject.SetActive(false);

			StopAllCoroutines();

			DestroyImmediate(m_particle01.gameObject);

			StartCoroutine(ShowSuccessAnim2());
		}
	}

	public IEnumerator ShowSuccessAnim2()
	{
		// The country check picks which particle effect loads for the second stage.
		if (GData.CheckCountry_CH())
		{
			m_particle02 = GData.dataLoadManager.LoadParticleObject("9a");
		}
		else
		{
			m_particle02 = GData.dataLoadManager.LoadParticleObject("8a");
		}

		if (m_particle02 != null)
		{
			m_particle02.transform.parent = transform;
			m_particle02.transform.localPosition = Vector3.zero;
			m_particle02.transform.eulerAngles = Vector3.zero;
			m_particle02.transform.localScale = Vector3.one;
			ParticleScaler.AddParticleScaler(m_particle02);

			Animator t_animator = m_particle02.GetComponent<Animator>();
			if (t_animator != null)
			{
				t_animator.enabled = true;
			}
			m_particle02.gameObject.SetActive(true);
		}

		m_animate.loop = true;
		m_animate.framesPerSecond = 8;
		if (m_PHero != null)
		{
			string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_PHero.uXID, m_PHero.bAwakeSDSet) + "w-";
			m_animate.namePrefix = SDPicID;
		}
		m_animate.Reset();


		GData.soundManager.PlaySound("battle_buff02", "ResDATA/SOUND");

		yield return new WaitForSeconds(0.5f);

		m_animate.loop = false;
		m_animate.framesPerSecond = 8;
		if (m_PHero != null)
		{
			string SDPicID = GData.PlayerParams.GetCharaSDPicID(m_PHero.uXID, m_PHero.bAwakeSDSet) + "c-";
			m_animate.namePrefix = SDPicID;
			GData.soundManager.PlayVoice(m_PHero.GroupData.pVLvup, m_PHero.GroupData.pVPack);
		}
		m_animate.Reset();

		// The c- frames are held for 2.5 seconds before the main screen returns.
		yield return new WaitForSeconds(2.5f);

		MainScreen.self.gameObject.SetActive(true);

		// Rebuilding HeroLevelUpWnd also resets its templevel to the new level.
		GeneralWnd<HeroLevelUpWnd>.m_Self.UpdateWnd(m_recvparam.HeroData, (TELRELIN.Network.Protocols.GameClient.GameServer.C2M_LevelUpHero.HeroLeveUpType)m_recvparam.cResultType);

		//for teach
		m_ForTeachAnimFlag = false;

		if (MainScreen.self.m_HeroWnd != null)
		{
			MainScreen.self.m_HeroWnd.m_SelectHero = m_recvparam.HeroData;
		}


		if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group != null && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_HERO_LV_UP) && NewHandWnd.m_Self.m_Group [1].uGroup == 39)
		{
		}

		else
		{
			if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_HERO_LV_UP_SUCCESS))
			{
				NewHandWnd.ShowNewHand(24);
			}
		}

		// Destroying the object ends this coroutine and removes every particle effect parented to
		// it.
		DestroyImmediate(gameObject);
	}
}
