/*
 * Plays a two-layer sliding door transition with four position tweens. CloseDoor slides the left
 * and right halves from ±360 to the centre, and when the front-left tween finishes, EndCall starts
 * the stored coroutine callback. OpenDoor slides the halves back out and destroys the object when
 * done. CreateParticle is a separate static helper that loads and places a particle effect.
 */
using UnityEngine;
using System.Collections;

public class DoorAnim : GeneralWnd<DoorAnim> {

	public TweenPosition m_TP_DoorFrontL;
	public TweenPosition m_TP_DoorFrontR;
	public TweenPosition m_TP_DoorBackL;
	public TweenPosition m_TP_DoorBackR;

	/// <summary>
	/// The callback returns an IEnumerator because EndCall runs it as a coroutine on this object,
	/// so it stops if the object is destroyed.
	/// </summary>
	public delegate IEnumerator EndCallBack();
	public EndCallBack m_EndCallBack;

	public void CloseDoor(){
		m_TP_DoorFrontL.Reset ();
		m_TP_DoorFrontR.Reset ();
		m_TP_DoorBackL.Reset ();
		m_TP_DoorBackR.Reset ();

		m_TP_DoorFrontL.from = new Vector3 (-360, 0, 0);
		m_TP_DoorFrontR.from = new Vector3 (360, 0, 0);
		m_TP_DoorBackL.from = new Vector3 (-360, 0, 0);
		m_TP_DoorBackR.from = new Vector3 (360, 0, 0);

		m_TP_DoorFrontL.to = new Vector3 (0, 0, 0);
		m_TP_DoorFrontR.to = new Vector3 (0, 0, 0);
		m_TP_DoorBackL.to = new Vector3 (0, 0, 0);
		m_TP_DoorBackR.to = new Vector3 (0, 0, 0);
		m_TP_DoorFrontL.duration = 0.2f;
		m_TP_DoorFrontR.duration = 0.2f;
		m_TP_DoorBackL.duration = 0.2f;
		m_TP_DoorBackR.duration = 0.2f;
		m_TP_DoorFrontL.ignoreTimeScale = false;
		m_TP_DoorFrontR.ignoreTimeScale = false;
		m_TP_DoorBackL.ignoreTimeScale = false;
		m_TP_DoorBackR.ignoreTimeScale = false;

		m_TP_DoorFrontL.Play (true);
		m_TP_DoorFrontR.Play (true);
		m_TP_DoorBackL.Play (true);
		m_TP_DoorBackR.Play (true);

		// Only the front-left tween reports completion; all four share the 0.2 s duration, so it
		// stands for the whole close.
		m_TP_DoorFrontL.eventReceiver = this.gameObject;
		m_TP_DoorFrontL.callWhenFinished = "EndCall";

		GData.soundManager.PlayClickDoor ();
	}

	public void OpenDoor(){
		m_TP_DoorFrontL.from = new Vector3 (0, 0, 0);
		m_TP_DoorFrontR.from = new Vector3 (0, 0, 0);
		m_TP_DoorBackL.from = new Vector3 (0, 0, 0);
		m_TP_DoorBackR.from = new Vector3 (0, 0, 0);
		
		m_TP_DoorFrontL.to = new Vector3 (-360, 0, 0);
		m_TP_DoorFrontR.to = new Vector3 (360, 0, 0);
		m_TP_DoorBackL.to = new Vector3 (-360, 0, 0);
		m_TP_DoorBackR.to = new Vector3 (360, 0, 0);
		m_TP_DoorFrontL.duration = 0.2f;
		m_TP_DoorFrontR.duration = 0.2f;
		m_TP_DoorBackL.duration = 0.2f;
		m_TP_DoorBackR.duration = 0.2f;
		m_TP_DoorFrontL.ignoreTimeScale = false;
		m_TP_DoorFrontR.ignoreTimeScale = false;
		m_TP_DoorBackL.ignoreTimeScale = false;
		m_TP_DoorBackR.ignoreTimeScale = false;

		m_TP_DoorFrontL.Reset ();
		m_TP_DoorFrontR.Reset ();
		m_TP_DoorBackL.Reset ();
		m_TP_DoorBackR.Reset ();

		m_TP_DoorFrontL.Play (true);
		m_TP_DoorFrontR.Play (true);
		m_TP_DoorBackL.Play (true);
		m_TP_DoorBackR.Play (true);

		m_TP_DoorFrontL.eventReceiver = this.gameObject;
		// Finishing the open removes the whole door object, and m_EndCallBack is not called for
		// the open.
		m_TP_DoorFrontL.callWhenFinished = "Destroy";
	}

	void EndCall(){
		if(m_EndCallBack != null){
			StartCoroutine(m_EndCallBack());
		}
	}

	void Destroy(){
		GameObject.Destroy (this.gameObject);
	}

	static public GameObject CreateParticle(string skillName, Transform parent, Vector3 position){
		
		GameObject TempObj = GData.dataLoadManager.LoadParticleObject(skillName);
		
		// Returns null when the loader finds nothing. Otherwise the effect is reset to zero world
		// rotation and unit local scale, then ParticleScaler is added and the effect is activated.
		if(TempObj != null){
			TempObj.transform.parent = parent;
			TempObj.transform.localPosition = position;
			
			TempObj.transform.eulerAngles = Vector3.zero;
			TempObj.transform.localScale = Vector3.one;
			
			ParticleScaler.AddParticleScaler( TempObj );
			
			Animator TempAni = TempObj.GetComponent<Animator> ();
			if (TempAni != null) { 
				TempAni.enabled = true;
			}
			
			TempObj.gameObject.SetActive (true);
			
			return TempObj;
		}
		
		return null;
	}
}
