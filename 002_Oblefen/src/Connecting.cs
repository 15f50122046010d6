/*
 * Shows a localized connecting label that pulses, and once m_nMaxTime has passed it starts the
 * coroutine named in m_Coroutine a single time. m_Value tracks elapsed time as a 0–1 fraction of
 * m_nMaxTime, and m_ShowObj appears after half a second.
 */
using UnityEngine;
using System.Collections;

public class Connecting : MonoBehaviour
{
    public UILabel m_Text;
    public GameObject m_Block;

    public float m_Value = 0f;
    public float m_nMaxTime = 0f;
    public bool m_ShowBlock = true;

    public string m_Coroutine;
    float m_Start = 0f;

    public GameObject m_ShowObj;
    float m_WaitShow = 0.5f;

    // Use this for initialization
    void Start()
    {
        m_Start = Time.realtimeSinceStartup;
        NGUITools.SetActive(m_Block, m_ShowBlock);
        NGUITools.SetActive(m_ShowObj, false);
        if (GData.CheckCountry_CH())
            m_Text.text = "资料读取中\n请稍后";
        else if (GData.CheckCountry_TW())
            m_Text.text = "資料讀取中\n請稍後…";
        else
            m_Text.text = "Connecting...";
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.realtimeSinceStartup - m_Start > m_WaitShow)
            NGUITools.SetActive(m_ShowObj, true);

        // Clearing the name after starting makes the timeout fire once; for example, with
        // m_nMaxTime 3 it starts on the first frame past 3 seconds.
        if (m_Coroutine != string.Empty && Time.realtimeSinceStartup - m_Start > m_nMaxTime)
        {
            StartCoroutine(m_Coroutine);
            m_Coroutine = string.Empty;
        }
        else if (m_nMaxTime > 0)
        {
            m_Value = (Time.realtimeSinceStartup - m_Start) / m_nMaxTime;
        }

        m_Value = Mathf.Clamp(m_Value, 0, 1f);
        // Alpha follows |sin(1.2π·t)|, one pulse every 0.83 s; at t = 0.25 s it is about 0.81.
        m_Text.alpha = Mathf.Abs(Mathf.Sin((Time.realtimeSinceStartup - m_Start) * 1.2f * Mathf.PI));
    }

    public IEnumerator D_Disconnected()
    {
        // After 0.2 s this hands off to a BAIDU probe whose success calls DisConnectAct, then
        // removes this indicator.
        yield return new WaitForSeconds(0.2f);
        CheckConnecting.Create(CheckConnecting.TestTarget.BAIDU, AfterCheckInternet, null);
        Destroy(gameObject);
    }

    public IEnumerator D_Loop()
    {
        // Resetting the start time restarts both the m_ShowObj delay and the progress measure.
        m_Start = Time.realtimeSinceStartup;
        yield break;
    }

    void AfterCheckInternet(object obj)
    {
        Oblefen.Tasks.TitleTask.DisConnectAct();
    }
}
