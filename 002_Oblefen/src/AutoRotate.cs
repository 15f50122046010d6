/*
 * Rotates the object from m_StartAngle to m_EndAngle over m_fPlayTime seconds of real time,
 * interpolating each Euler component linearly, then pins it to m_EndAngle once when time is up.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public Vector3 m_StartAngle;
    public Vector3 m_EndAngle;
    public float m_fPlayTime = 0f;
    public float m_StartTime = 0f;
    bool bLastEdit = true;
	// Use this for initialization
	void Start ()
    {
        this.m_StartTime = Time.realtimeSinceStartup;
        this.transform.rotation = Quaternion.Euler(m_StartAngle);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_StartTime + m_fPlayTime >= Time.realtimeSinceStartup)
        {
            Vector3 ChangeAngle = m_EndAngle - m_StartAngle;
            // Elapsed fraction of play time; e.g. 0° to 90° over 2 s gives 0.5 and 45° at 1 s.
            float xPercent = (Time.realtimeSinceStartup - m_StartTime) / m_fPlayTime;
            this.transform.rotation = Quaternion.Euler(m_StartAngle + ChangeAngle * xPercent);
        }
        else if(bLastEdit)
        {
            this.transform.rotation = Quaternion.Euler(m_EndAngle);
            bLastEdit = false;
        }
	}
}
