/*
 * Animates the second selectable hero: while running, two weapon sprites spin in opposite
 * directions and the body plays a position tween. StopAnimate clears the spin flag and restores
 * both weapons' rotation and the body's position.
 */
using UnityEngine;
using TELRELIN;
using System.Linq;
using System.Collections.Generic;

public class Hero2 : MainHero
{
    public UISprite m_WeaponInner;
    public UISprite m_WeaponOuter;

    public TweenPosition m_TweenHero;
    bool bRotate = false;

    List<UISprite> m_AllSprites = new List<UISprite>();
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (bRotate)
        {
            // Turns by 0.1 degree per frame, so spin speed follows the frame rate.
            m_WeaponInner.transform.Rotate(new Vector3(0f, 0f, 0.1f));
            m_WeaponOuter.transform.Rotate(new Vector3(0f, 0f, -0.1f));
        }
    }

    public override void StartAnimate()
    {
        bRotate = true;
        m_TweenHero.Play(true);
    }

    public override void StopAnimate()
    {
        bRotate = false;
        m_TweenHero.enabled = false;
        m_TweenHero.Reset();
        this.m_TweenHero.transform.localPosition = m_TweenHero.from;
        m_WeaponInner.transform.localRotation = Quaternion.Euler(Vector3.zero);
        m_WeaponOuter.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    public override void ChangePicColor(Color color)
    {
        // The sprite list is cached after the first non-empty lookup, inactive children included.
        if (m_AllSprites.Count == 0)
            m_AllSprites = GetComponentsInChildren<UISprite>(true).ToList<UISprite>();

        foreach (UISprite ii in m_AllSprites)
            ii.color = color;
    }
}
