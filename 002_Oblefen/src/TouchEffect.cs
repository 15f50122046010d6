/*
 * Spawns a short particle effect where each new touch lands, while bPlay is true. Start builds a
 * container under the main panel, and every effect is parented to it and destroyed after one
 * second.
 */
using UnityEngine;
using TELRELIN.Utils;
public class TouchEffect : MonoBehaviour
{
    public GameObject m_TouchParticle;
    public GameObject m_TouchEffectField;
    private float m_fLastTime = 0f;
    public bool bPlay = true;

    // Use this for initialization
    void Start()
    {
        CreateEffectField();
    }

    // Update is called once per frame
    void Update()
    {
        if (bPlay == false)
            return;

        int nFingerCount = -1;
        // Every finger that begins touching this frame gets its own effect; held or moving fingers
        // do not.
        if ((nFingerCount = Input.touchCount) > 0)
        {
            for (int i = 0; i < nFingerCount; i++)
            {
                Touch m_Touch = Input.GetTouch(i);
                if (m_Touch.phase == TouchPhase.Began)
                {
                    PlayClickEffect(UICamera.mainCamera.ScreenToWorldPoint(m_Touch.position));
                }
            }
        }
    }

    //****利用粒子系统播放点击特效
    void PlayClickEffect(Vector3 pos)
    {
        GameObject Go = GData.dataLoadManager.LoadParticleObject("4");
        // LoadParticleObject returns an inactive instance, so it is activated here.
        Go.SetActive(true);
        Go.transform.parent = m_TouchEffectField.transform;
        // Screen point converted by the UI camera, with depth fixed at -1590.
        Go.transform.position = new Vector3(pos.x, pos.y, -1590);
        Destroy(Go, 1f); //1s粒子消失

    }
    //****创建一个容器目的在与设置特效层级低于UI层级，否正一切父非NGUI层控件都会出问题，还有默认层级大于UI层的情况下层全屏的
    //交互无法进行
    void CreateEffectField()
    {
        m_TouchEffectField = new GameObject();
        m_TouchEffectField.name = "TouchEffectField";
        m_TouchEffectField.transform.parent = GData.m_MainPanel.transform;
    }
}
