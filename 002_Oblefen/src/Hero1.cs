/*
 * Animates the first selectable hero: a weapon that rocks by rotation, two sprite animations, and
 * a position tween on the body. Init must run before StartAnimate for the weapon tween to exist,
 * and StopAnimate returns everything to rest.
 */
using UnityEngine;
using TELRELIN;
using System.Linq;
using System.Collections.Generic;

public class Hero1 : MainHero
{
    public TweenRotation m_TweenWeapon;
    public GameObject m_Weapon;

    public UISpriteAnimation m_Anisp1;
    public UISpriteAnimation m_Anisp2;

    public TweenPosition m_TweenHero;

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
        // Created once on demand as a 0.8 s ease-in-out ping-pong from 0 to −5 degrees about z,
        // left disabled until StartAnimate.
        if (m_TweenWeapon == null)
        {
            m_TweenWeapon = m_Weapon.AddComponent<TweenRotation>();
            m_TweenWeapon.enabled = false;
            m_TweenWeapon.method = UITweener.Method.EaseInOut;
            m_TweenWeapon.style = UITweener.Style.PingPong;
            m_TweenWeapon.delay = 0;
            m_TweenWeapon.duration = 0.8f;
            m_TweenWeapon.from = new Vector3(0f, 0f, 0f);
            m_TweenWeapon.to = new Vector3(0f, 0f, -5f);
            m_TweenWeapon.Reset();
        }
    }

    public override void StartAnimate()
    {
        if (m_TweenWeapon != null)
            m_TweenWeapon.enabled = true;

        m_Anisp1.enabled = true;
        m_Anisp2.enabled = true;
        m_TweenHero.Play(true);
    }

    public override void StopAnimate()
    {
        if (m_TweenWeapon != null)
        {
            m_TweenWeapon.enabled = false;            
            m_TweenWeapon.Reset();            
        }
        m_Anisp1.enabled = false;
        m_Anisp2.enabled = false;
        m_TweenHero.enabled = false;
        m_TweenHero.Reset();
        // Snaps the body to the tween's start position so a later start begins from rest.
        this.m_TweenHero.transform.localPosition = m_TweenHero.from;
    }

    public override void ChangePicColor(Color color)
    {
        // Sprites, including inactive ones, are gathered on the first call and reused; if none are
        // found, the search repeats on the next call.
        if (m_AllSprites.Count == 0)
            m_AllSprites = GetComponentsInChildren<UISprite>(true).ToList<UISprite>();
        
        foreach (UISprite ii in m_AllSprites)
            ii.color = color;	
    }
}
