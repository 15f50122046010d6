/*
 * Shows a hero on the map as a looping sprite animation, with optional shadow, surprise and sweat
 * markers as child objects. The public SetHero, SetPvPHero and SetFakeHero methods each reach the
 * private SetHero, which loads the hero's first wait frame, sets the animation prefix, faces left
 * and can attach a particle effect; SetAction later swaps the prefix to pick another action.
 * Marker objects are built lazily on the first Show call and are then just toggled active. Facing
 * is kept by mirroring the object's x scale, so children such as the markers flip with it.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

public class MapHeroObj : MonoBehaviour
{
    public UISpriteAnimation m_UIAni;
    public DB_HERO_DATA m_dbHeroData;
    public ProtoHero m_Hero;
    private bool bShowShadow;
    private bool bShowAmaze;
    private bool bShowSweat;
    private GameObject ShadowObj;
    private GameObject AmazeObj;
    private GameObject SweatObj;
    private HERO_Faceto m_nHeroFaceto;

    /// <summary>
    /// Adds a widget collider only once the sprite load reports back.
    /// </summary>
    private void AfterSetIcon(object obj)
    {
        NGUITools.AddWidgetCollider(base.gameObject);
    }

    /// <summary>
    /// Frame names are built from the hero's SD picture id, an action letter and sPicNum; for
    /// example, a run with sPicNum "01" gives id + "r-01". Values outside the enum fall back to the
    /// wait letter. Does nothing until a hero is set.
    /// </summary>
    public void SetAction(HERO_Action nType, string sPicNum = "")
    {
        if (this.m_Hero != null)
        {
            string prefix = GData.PlayerParams.GetCharaSDPicID(this.m_Hero.uXID, this.m_Hero.bAwakeSDSet);
            switch (nType)
            {
                case HERO_Action.TYPE_WAIT:
                    prefix = prefix + "w-";
                    break;

                case HERO_Action.TYPE_RUN:
                    prefix = prefix + "r-";
                    break;

                case HERO_Action.TYPE_ATTACK:
                    prefix = prefix + "a-";
                    break;

                case HERO_Action.TYPE_HURT:
                    prefix = prefix + "h-";
                    break;

                case HERO_Action.TYPE_CAST:
                    prefix = prefix + "c-";
                    break;

                default:
                    prefix = prefix + "w-";
                    break;
            }
            prefix = prefix + sPicNum;
            // Changing namePrefix switches the frames that UISpriteAnimation plays; the sprite is
            // then resized to its pixel size.
            this.m_UIAni.namePrefix = prefix;
            this.m_UIAni.targetSprite.MakePixelPerfect();
        }
    }

    public void SetEmpty()
    {
        this.m_UIAni.gameObject.SetActive(false);
        this.m_UIAni.enabled = false;
    }

    /// <summary>
    /// Acts only once a DB record has been stored by SetHero or SetPvPHero. It then swaps in aHero
    /// without particles and leaves the animation object shown only if bShow is true.
    /// </summary>
    public void SetFakeHero(ProtoHero aHero, bool bShow = false)
    {
        if (this.m_dbHeroData != null)
        {
            this.SetHero(aHero, false, bShow);
        }
    }

    /// <summary>
    /// Each change of facing negates the x scale, and repeated calls with the same value do
    /// nothing. The field starts at FACETO_LEFT, so the first SetFaceto(FACETO_LEFT) leaves the
    /// scale as it is.
    /// </summary>
    public void SetFaceto(HERO_Faceto nFaceto = 0)
    {
        if (this.m_nHeroFaceto != nFaceto)
        {
            this.m_nHeroFaceto = nFaceto;
            Vector3 localScale = base.gameObject.transform.localScale;
            localScale.x *= -1f;
            base.gameObject.transform.localScale = localScale;
        }
    }

    /// <summary>
    /// Without pHeroData, builds a fresh ProtoHero from the player's hero with the same unique id,
    /// passing only its XID along with 1 and 0. The record must therefore be in
    /// GData.PlayerParams.m_HeroDatas. The shadow is switched on afterwards.
    /// </summary>
    public void SetHero(DB_HERO_DATA dbHeroData, ProtoHero pHeroData = null, bool bSetParticle = true)
    {
        if (dbHeroData != null)
        {
            this.m_dbHeroData = dbHeroData;
            ProtoHero hero = null;
            if (pHeroData == null)
            {
                hero = new ProtoHero(GData.PlayerParams.m_HeroDatas[this.m_dbHeroData.lUniqID].uXID, 1, 0);
            }
            else
            {
                hero = pHeroData;
            }
            this.SetHero(hero, bSetParticle, false);
            this.ShowShadow(true);
        }
    }

    /// <summary>
    /// Passing false for bShow keeps the animation object inactive; the public SetHero and
    /// SetPvPHero pass false here.
    /// </summary>
    private void SetHero(ProtoHero aHero, bool bSetParticle, bool bShow = false)
    {
        this.m_Hero = aHero;
        if (this.m_Hero != null)
        {
            this.m_UIAni.gameObject.SetActive(bShow);
            string picid = GData.PlayerParams.GetCharaSDPicID(this.m_Hero.uXID, this.m_Hero.bAwakeSDSet) + "w-00";
            string picPath = GData.PlayerParams.GetCharaPath(this.m_Hero.uXID, this.m_Hero.bAwakeSDSet);
            // Loads the first wait frame ("w-00") with AfterSetIcon as the completion callback;
            // the prefix and looping at 8 frames per second are set right after.
            this.m_UIAni.targetSprite.LoadAndSetIconExbyCharaSDPic(picid, picPath, new WWWResLoader.LoadResBack(this.AfterSetIcon), null, true, true);
            this.m_UIAni.namePrefix = GData.PlayerParams.GetCharaSDPicID(this.m_Hero.uXID, this.m_Hero.bAwakeSDSet) + "w-";
            this.m_UIAni.framesPerSecond = 8;
            this.m_UIAni.loop = true;
            this.SetAction(HERO_Action.TYPE_WAIT, string.Empty);
            this.SetFaceto(HERO_Faceto.FACETO_LEFT);
            if (bSetParticle)
            {
                // The particle is placed under the sprite's parent, 20 units below the sprite.
                MainScreen.self.SetHeroParticle(aHero.XmlData, this.m_UIAni.targetSprite.transform.parent, this.m_UIAni.targetSprite.transform.localPosition - new Vector3(0f, 20f, 0f));
            }
        }
    }

    /// <summary>
    /// Creates the shadow once, under this object, at the group's Y offset and at 1.3 times its
    /// default scale.
    /// </summary>
    private void SetShadow()
    {
        if ((this.ShadowObj == null) && (this.m_Hero != null))
        {
            this.ShadowObj = new GameObject("ShadowObj");
            this.ShadowObj.transform.parent = base.transform;
            this.ShadowObj.transform.localEulerAngles = Vector3.zero;
            this.ShadowObj.AddComponent<UISprite>().LoadAndSetIconExbyAtlas("UnitShadow", "ui04", true);
            this.ShadowObj.transform.localPosition = new Vector3(0f, (float) this.m_Hero.GroupData.nOffsetY, 1f);
            this.ShadowObj.transform.localScale = (Vector3) (this.ShadowObj.transform.localScale * 1.3f);
        }
    }

    private void SetAmaze()
    {
        if ((this.AmazeObj == null) && (this.m_Hero != null))
        {
            this.AmazeObj = new GameObject("AmazeObj");
            this.AmazeObj.transform.parent = base.transform;
            this.AmazeObj.transform.localEulerAngles = Vector3.zero;
            UISprite sprite = this.AmazeObj.AddComponent<UISprite>();
            sprite.LoadAndSetIconExbyAtlas("amaze_0", "ui14", true);
            sprite.transform.localPosition = new Vector3(-75f, 70f, -10f);
            sprite.MakePixelPerfect();
            // The marker blinks by looping its alpha linearly to 0 over half a second.
            TweenAlpha alpha = this.AmazeObj.AddComponent<TweenAlpha>();
            alpha.method = UITweener.Method.Linear;
            alpha.style = UITweener.Style.Loop;
            alpha.to = 0f;
            alpha.duration = 0.5f;
            alpha.Play(true);
        }
    }

    private void SetSweat()
    {
        if ((this.SweatObj == null) && (this.m_Hero != null))
        {
            this.SweatObj = new GameObject("SweatObj");
            this.SweatObj.transform.parent = base.transform;
            this.SweatObj.transform.localEulerAngles = Vector3.zero;
            this.SweatObj.transform.localPosition = new Vector3(90f, 65f, -10f);
            UISprite sprite = this.SweatObj.AddComponent<UISprite>();
            sprite.LoadAndSetIconExbyAtlas("sweat_0", "ui14", true);
            sprite.MakePixelPerfect();
            // Cycles the sweat_ frames at 4 per second.
            UISpriteAnimation animation = this.SweatObj.AddComponent<UISpriteAnimation>();
            animation.namePrefix = "sweat_";
            animation.framesPerSecond = 4;
            animation.loop = true;
        }
    }

    public void ShowAmaze()
    {
        this.ShowAmaze(!this.bShowAmaze);
    }

    /// <summary>
    /// Builds the marker on first use. This expects m_Hero to be set, since SetAmaze creates
    /// nothing without it; the same holds for ShowShadow and ShowSweat.
    /// </summary>
    public void ShowAmaze(bool bOpen)
    {
        if (this.AmazeObj == null)
        {
            this.SetAmaze();
        }
        this.bShowAmaze = bOpen;
        this.AmazeObj.SetActive(this.bShowAmaze);
    }

    /// <summary>
    /// The parameterless Show methods toggle the current state.
    /// </summary>
    public void ShowShadow()
    {
        this.ShowShadow(!this.bShowShadow);
    }

    public void ShowShadow(bool bOpen)
    {
        if (this.ShadowObj == null)
        {
            this.SetShadow();
        }
        this.bShowShadow = bOpen;
        this.ShadowObj.SetActive(this.bShowShadow);
    }

    public void ShowSweat()
    {
        this.ShowSweat(!this.bShowSweat);
    }

    public void ShowSweat(bool bOpen)
    {
        if (this.SweatObj == null)
        {
            this.SetSweat();
        }
        this.bShowSweat = bOpen;
        this.SweatObj.SetActive(this.bShowSweat);
    }

    /// <summary>
    /// Builds the ProtoHero directly from the given record instead of looking it up in the player's
    /// hero list, then shows the shadow.
    /// </summary>
    public void SetPvPHero(DB_HERO_DATA dbHeroData, bool bSetParticle = true)
    {
        if (dbHeroData != null)
        {
            this.m_dbHeroData = dbHeroData;
            ProtoHero aHero = new ProtoHero(dbHeroData);
            this.SetHero(aHero, bSetParticle, false);
            this.ShowShadow(true);
        }
    }
    /// <summary>
    /// In SetAction, each action maps to one frame-name letter: w, r, a, h or c.
    /// </summary>
    public enum HERO_Action
    {
        TYPE_WAIT,
        TYPE_RUN,
        TYPE_ATTACK,
        TYPE_HURT,
        TYPE_CAST
    }

    public enum HERO_Faceto
    {
        FACETO_LEFT,
        FACETO_RIGHT
    }
}
