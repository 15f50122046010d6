/*
 * Animates the third selectable hero: four weapon pieces bob with staggered position tweens while
 * the body plays its own tween. Init creates any missing weapon tween from the static origin and
 * target vectors, and StartAnimate enables whichever tweens exist. StopAnimate disables and resets
 * them, then returns the body to its tween start. Colour changes go to every UISprite beneath the
 * hero, which are looked up once and then cached.
 */
using UnityEngine;
using TELRELIN;
using System.Linq;
using System.Collections.Generic;

public class Hero3 : MainHero
{
    public TweenPosition m_TweenWeaponL1;
    public TweenPosition m_TweenWeaponL2;
    public TweenPosition m_TweenWeaponR1;
    public TweenPosition m_TweenWeaponR2;

    public GameObject m_WeaponL1;
    public GameObject m_WeaponL2;
    public GameObject m_WeaponR1;
    public GameObject m_WeaponR2;

    public TweenPosition m_TweenHero;

    /// <summary>
    /// Rest positions for the four weapons; because they are static, a change here affects tweens
    /// created afterwards by any instance.
    /// </summary>
    public static Vector3 vOrigin_L1 = new Vector3(-161f, 143f, -7f);
    public static Vector3 vOrigin_L2 = new Vector3(-131f, 203f, -7f);
    public static Vector3 vOrigin_R1 = new Vector3(111f, 187f, -7f);
    public static Vector3 vOrigin_R2 = new Vector3(61f, 252f, -7f);

    /// <summary>
    /// Each target differs from its origin only in y: L1 and R2 by +10, L2 and R1 by +20.
    /// </summary>
    public static Vector3 vTarget_L1 = new Vector3(-161f, 153f, -7f);
    public static Vector3 vTarget_L2 = new Vector3(-131f, 223f, -7f);
    public static Vector3 vTarget_R1 = new Vector3(111f, 207f, -7f);
    public static Vector3 vTarget_R2 = new Vector3(61f, 262f, -7f);

    List<UISprite> m_AllSprites = new List<UISprite>();
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void Init()
    {
        #region W_LeftDown_1
        // A tween assigned in the inspector is kept; only a missing one is added and configured.
        if (m_TweenWeaponL1 == null)
        {
            m_TweenWeaponL1 = m_WeaponL1.AddComponent<TweenPosition>();
            m_TweenWeaponL1.enabled = false;
            m_TweenWeaponL1.method = UITweener.Method.EaseInOut;
            m_TweenWeaponL1.style = UITweener.Style.PingPong;
            // Delays of 0, 0.1, 0.2 and 0.3 s with a shared 0.8 s duration make the pieces move
            // one after another rather than together.
            m_TweenWeaponL1.delay = 0;
            m_TweenWeaponL1.duration = 0.8f;
            // Vector3 is a struct, so from and to receive copies of the static positions.
            m_TweenWeaponL1.from = vOrigin_L1;
            m_TweenWeaponL1.to = vTarget_L1;
            m_TweenWeaponL1.Reset();
        }
        #endregion

        #region W_LeftDown_2
        if (m_TweenWeaponL2 == null)
        {
            m_TweenWeaponL2 = m_WeaponL2.AddComponent<TweenPosition>();
            m_TweenWeaponL2.enabled = false;
            m_TweenWeaponL2.method = UITweener.Method.EaseInOut;
            m_TweenWeaponL2.style = UITweener.Style.PingPong;
            m_TweenWeaponL2.delay = 0.1f;
            m_TweenWeaponL2.duration = 0.8f;
            m_TweenWeaponL2.from = vOrigin_L2;
            m_TweenWeaponL2.to = vTarget_L2;
            m_TweenWeaponL2.Reset();
        }
        #endregion

        #region W_RightUp_1
        if (m_TweenWeaponR1 == null)
        {
            m_TweenWeaponR1 = m_WeaponR1.AddComponent<TweenPosition>();
            m_TweenWeaponR1.enabled = false;
            m_TweenWeaponR1.method = UITweener.Method.EaseInOut;
            m_TweenWeaponR1.style = UITweener.Style.PingPong;
            m_TweenWeaponR1.delay = 0.2f;
            m_TweenWeaponR1.duration = 0.8f;
            m_TweenWeaponR1.from = vOrigin_R1;
            m_TweenWeaponR1.to = vTarget_R1;
            m_TweenWeaponR1.Reset();
        }
        #endregion

        #region W_RightUp_2
        if (m_TweenWeaponR2 == null)
        {
            m_TweenWeaponR2 = m_WeaponR2.AddComponent<TweenPosition>();
            m_TweenWeaponR2.enabled = false;
            m_TweenWeaponR2.method = UITweener.Method.EaseInOut;
            m_TweenWeaponR2.style = UITweener.Style.PingPong;
            m_TweenWeaponR2.delay = 0.3f;
            m_TweenWeaponR2.duration = 0.8f;
            m_TweenWeaponR2.from = vOrigin_R2;
            m_TweenWeaponR2.to = vTarget_R2;
            m_TweenWeaponR2.Reset();
        }
        #endregion
    }

    public override void StartAnimate()
    {
        // The null checks cover weapons whose tween Init has not created.
        if (m_TweenWeaponL1 != null)
            m_TweenWeaponL1.enabled = true;
        if (m_TweenWeaponL2 != null)
            m_TweenWeaponL2.enabled = true;
        if (m_TweenWeaponR1 != null)
            m_TweenWeaponR1.enabled = true;
        if (m_TweenWeaponR2 != null)
            m_TweenWeaponR2.enabled = true;

        m_TweenHero.Play(true);
    }

    public override void StopAnimate()
    {
        if (m_TweenWeaponL1 != null)
        {
            m_TweenWeaponL1.enabled = false;            
            // Reset puts each tween back at its start so the next enable plays from the origin.
            m_TweenWeaponL1.Reset();
        }
        if (m_TweenWeaponL2 != null)
        {
            m_TweenWeaponL2.enabled = false;
            m_TweenWeaponL2.Reset();
        }
        if (m_TweenWeaponR1 != null)
        {
            m_TweenWeaponR1.enabled = false;
            m_TweenWeaponR1.Reset();
        }
        if (m_TweenWeaponR2 != null)
        {
            m_TweenWeaponR2.enabled = false;
            m_TweenWeaponR2.Reset();
        }

        m_TweenHero.enabled = false;
        m_TweenHero.Reset();
        // Moving the transform directly puts the body back at its start position at once.
        this.m_TweenHero.transform.localPosition = m_TweenHero.from;
    }

    public override void ChangePicColor(Color color)
    {
        // The first call collects sprites including inactive children; an empty result is searched
        // again on the next call.
        if (m_AllSprites.Count == 0)
            m_AllSprites = GetComponentsInChildren<UISprite>(true).ToList<UISprite>();

        foreach (UISprite ii in m_AllSprites)
            ii.color = color;	
    }
}
