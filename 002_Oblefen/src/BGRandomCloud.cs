/*
 * Spawns one background cloud that drifts once from left to right and then removes itself. Create
 * picks a random vertical offset, duration, alpha and scale, places the cloud at the left end of
 * its layer, and sets up m_TweenPos to move it in a straight line to the right end. When the tween
 * ends it calls CloudDestroy by name through its event receiver. Create expects m_TweenPos and
 * m_CloudSP to be assigned already.
 */
using UnityEngine;

public class BGRandomCloud : MonoBehaviour {

	public const float BGCLOUD_MOVE_MIN_DUR = 6.0f;
	public const float BGCLOUD_MOVE_MAX_DUR = 10.0f;
	public const float BGCLOUD_RANDOM_MIN_Y = -60;
	public const float BGCLOUD_RANDOM_MAX_Y = 60;
	public const float BGCLOUD_TRANS_SPEED = 2.0f;
	
	public static Vector3 vSource		= new Vector3(-720.0f, 0, 0);
	public static Vector3 vTarget		= new Vector3(720.0f, 0, 0);
	
	public static Vector3 vCloudFront   = new Vector3(0, -240.0f, 0);
	public static Vector3 vCloudRear    = new Vector3(0, 300.0f, 0);
	
	public TweenPosition m_TweenPos;
	public UISprite      m_CloudSP;
	
	public GameObject self;
	
	void Start () {
	}
	
	void Update () {
	}
	
	public void Create(bool bCloudFront)
	{
		self = gameObject;
		
		Vector3 theCloudPos = Vector3.zero;
		// The same random Y offset, from -60 to 60, is added to both tween ends, so the path stays
		// level.
		Vector3 profPos = new Vector3( 0, TELRELIN.Utility.GetRandomFloat(BGCLOUD_RANDOM_MIN_Y, BGCLOUD_RANDOM_MAX_Y) , 0 );
		float theDur = TELRELIN.Utility.GetRandomFloat(BGCLOUD_MOVE_MIN_DUR, BGCLOUD_MOVE_MAX_DUR);
		
		m_CloudSP.alpha 	= TELRELIN.Utility.GetRandomFloat(0.5f, 1.0f);
		float randomScale 	= TELRELIN.Utility.GetRandomFloat(0.5f, 1.0f);
		transform.localScale = Vector3.Scale(transform.localScale, new Vector3(randomScale,randomScale,1.0f));
		
		if(bCloudFront)
		{
			theCloudPos = vCloudFront;
		}
		else
		{
			theCloudPos = vCloudRear;
			// Rear clouds move at half speed: a rolled 8 s becomes 16 s.
			theDur = theDur*2;
		}
		
		// Example: a front cloud with a Y offset of 20 starts at (-720, -220, 0).
		transform.localPosition = vSource + theCloudPos + profPos;
		
		NGUITools.SetActive(gameObject, true);
		// The sprite is shown only when the battle-effect setting is exactly 1.0. If the setting
		// is unset, the default of 1.0 shows it.
		m_CloudSP.gameObject.SetActive(PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_EFFECT_VALUE.ToString(), 1.0f) == 1.0f);
		
		m_TweenPos.ignoreTimeScale 	= false;
		m_TweenPos.delay 	= 0;
		m_TweenPos.duration = theDur;
		
		m_TweenPos.from	= vSource + theCloudPos + profPos;
		m_TweenPos.to	= vTarget + theCloudPos + profPos;
		
		m_TweenPos.method	= UITweener.Method.Linear;
		m_TweenPos.style	= UITweener.Style.Once;
		
		m_TweenPos.eventReceiver = gameObject;
		// This string must match the CloudDestroy method name, because the tweener calls it by
		// name on the receiver object.
		m_TweenPos.callWhenFinished = "CloudDestroy";
		
		m_TweenPos.enabled	= true;
		
		m_TweenPos.Reset();
		m_TweenPos.Play(true);
	}
	
	public void CloudDestroy()
	{
		if(self != null)
		{
			Destroy(self);
		}
		// Also removes this component, in case self was never set.
		Destroy(this);
	}
}
