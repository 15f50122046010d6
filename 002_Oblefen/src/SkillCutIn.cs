/*
 * Builds a battle overlay that shows one hero's picture and skill name. Init attaches two particle
 * effects under m_Effect and turns it on. SetData loads the hero picture, chooses the skill name
 * by row, and mirrors the background by team. It also stops the three alpha tweens and restores
 * them to fully visible. HeroTween and SkillTween slide the picture and the name between the
 * positions the caller passes. AlphaTween fades the picture, background and name out together. The
 * picture loads through callbacks: SetHeroPic places the large picture, or requests the small SD
 * picture, which SetHeroPic_NoFace then places.
 */
using UnityEngine;
using TELRELIN.Battle;

public class SkillCutIn : MonoBehaviour {

    public const string PARTICLE_EFFECT_A = "1000a";
    public const string PARTICLE_EFFECT_B = "1000b";

    public TweenPosition m_HeroTweenPos;
    public TweenAlpha m_HeroTweenAlpha;
    public TweenAlpha m_SkillBgTweenAlpha;
    public TweenAlpha m_SkillNameTweenAlpha;

    public UISprite m_HeroPic;

    public TweenPosition m_SkillTweenPos;

    public GameObject m_Effect;

    public UILabel m_SkillName;
    public GameObject m_SkillBG;

    public void Init()
    {
        //--------------一二张vfx一起組合
        GameObject particle = GData.dataLoadManager.LoadParticleObject(PARTICLE_EFFECT_A);
        // Each effect is optional: if one fails to load it is skipped and the other is still
        // attached. Position and scale are reset locally, and rotation is reset in world space.
        if (particle != null)
        {
            particle.transform.parent = m_Effect.transform;
            particle.transform.localPosition = Vector3.zero;
            particle.transform.eulerAngles = Vector3.zero;
            particle.transform.localScale = Vector3.one;
        }

        GameObject particle2 = GData.dataLoadManager.LoadParticleObject(PARTICLE_EFFECT_B);
        if (particle2 != null)
        {
            particle2.transform.parent = m_Effect.transform;
            particle2.transform.localPosition = Vector3.zero;
            particle2.transform.eulerAngles = Vector3.zero;
            particle2.transform.localScale = Vector3.one;
        }

        // Runs after both effects have been parented, so both are already under m_Effect.
        ParticleScaler.AddParticleScaler(m_Effect);
        NGUITools.SetActive(m_Effect, true);
    }

    public void SetData(CHero aHero)
    {
        // A null hero, or one without GroupData, returns at once and leaves the previous picture,
        // name and alpha untouched. Both picture callbacks read GroupData to place the image.
        if(aHero == null)
            return;
        if(aHero.GroupData == null)
            return;
        
        // A zero scale acts as a marker. SetHeroPic checks whether x is still 0 to choose between
        // placing the large picture and falling back to the SD picture.
        m_HeroPic.transform.localScale = new Vector3(0f, 0f, 1f);
        // The hero is passed as the callback argument, so SetHeroPic can read its team, unit size
        // and GroupData.
        m_HeroPic.LoadAndSetIconExbyCharaPic( GData.PlayerParams.GetCharaPic(aHero.uXID, aHero.bAwakeSet), 
                                              SetHeroPic, aHero);//Facing && Pivot

        string skillName = string.Empty;
        // Front-row heroes show their AF skill name and all others their AR skill name. If the
        // skill or its data is missing, the label is left empty.
        if (aHero.bFront)
        {
            if (aHero.AFSkill != null && aHero.AFSkill.SkillData != null)
                skillName = aHero.AFSkill.SkillData.pName;
        }
        else
        {
            if (aHero.ARSkill != null && aHero.ARSkill.SkillData != null)
                skillName = aHero.ARSkill.SkillData.pName;
        }
        m_SkillName.text = skillName;
        // The background is mirrored horizontally for the team that TeamIndex(true) returns, and
        // left unmirrored for the other team.
        if (aHero.m_cTeam == BattleCalc.TeamIndex(true))
            m_SkillBG.transform.localScale = new Vector3(-1,1,1);
        else
            m_SkillBG.transform.localScale = new Vector3(1,1,1);

        // Stops the fade tweens and restores full alpha, so a cut-in already faded by AlphaTween
        // shows again on its next use.
        m_HeroTweenAlpha.enabled = false;
        m_HeroTweenAlpha.alpha = 1f;

        m_SkillBgTweenAlpha.enabled = false;
        m_SkillBgTweenAlpha.alpha = 1f;

        m_SkillNameTweenAlpha.enabled = false;
        m_SkillNameTweenAlpha.alpha = 1f;
    }

    private void SetHeroPic(object obj)
    {
        CHero aHero = obj as CHero;

        if(aHero != null)
        {
            // A non-zero x scale means the large picture was applied. It is anchored top-left, and
            // only then is it positioned.
            if (m_HeroPic.transform.localScale.x != 0f)
            {
                m_HeroPic.pivot = UIWidget.Pivot.TopLeft;
                //--------------读取人物大图
                if (aHero.m_cTeam == BattleCalc.TeamIndex(true))
                {
                    // The parent is flipped only when the picture's x scale is below 800. The
                    // parent takes the unit-size scale with x negated, which mirrors the picture
                    // horizontally.
                    if (m_HeroPic.transform.localScale.x < 800)
                    {
                        Vector3 vUnitSizeVector3 = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
                        vUnitSizeVector3.x = vUnitSizeVector3.x * -1;
                        m_HeroPic.transform.parent.localScale = vUnitSizeVector3;
                    }
                }
                // The picture is placed 300 units down, then shifted by the group's centre. A
                // centre of (40, 100) ends at (40, -200).
                m_HeroPic.transform.localPosition = new Vector3(0, -300, 0) + new Vector3(aHero.GroupData.nCenterX, aHero.GroupData.nCenterY, 0);
            }
            else
            {
                //--------------读取sd图
                string spname = GData.PlayerParams.GetCharaSDPicID(aHero.uXID, aHero.bAwakeSDSet) + "a-00";
                string path = GData.PlayerParams.GetCharaPath(aHero.uXID, aHero.bAwakeSDSet);
                // The SD sprite name is the SD picture ID plus the "a-00" suffix.
                // SetHeroPic_NoFace receives the hero again once the sprite loads.
                m_HeroPic.LoadAndSetIconExbyCharaSDPic(spname, path, SetHeroPic_NoFace, aHero, false, true);
            }
        }
    }

    //特殊处理
    void SetHeroPic_NoFace(object obj)
    {
        CHero aHero = obj as CHero;

        if (aHero != null)
        {
            // The SD picture is centred rather than anchored top-left. It is mirrored like the
            // large picture, but without the 800 scale check.
            m_HeroPic.pivot = UIWidget.Pivot.Center;
            if (aHero.m_cTeam == BattleCalc.TeamIndex(true))
            {
                Vector3 vUnitSizeVector3 = BattleWnd.GetUnitSizeVector3(aHero.m_UnitSize);
                vUnitSizeVector3.x = vUnitSizeVector3.x * -1;
                m_HeroPic.transform.parent.localScale = vUnitSizeVector3;
            }
            // The offset is negated: an nOffsetY of 50 puts the picture at y = -50.
            m_HeroPic.transform.localPosition = new Vector3(0f, (float)-aHero.GroupData.nOffsetY, 0f);
        }
    }

    //Hero
    //--------------人物移動動畫1
    public void HeroTween(Vector3 vFrom, Vector3 vTo)
    {
        // The object is moved to vFrom before playing, so the first frame does not show where the
        // previous slide ended.
        m_HeroTweenPos.transform.localPosition = vFrom;

        // Runs on scaled time, so changes to Time.timeScale speed up or pause the slide.
        m_HeroTweenPos.ignoreTimeScale = false;
        m_HeroTweenPos.delay = 0.0f;
        m_HeroTweenPos.duration = 0.5f;
        m_HeroTweenPos.from = vFrom;
        m_HeroTweenPos.to = vTo;
        m_HeroTweenPos.method = UITweener.Method.EaseInOut;
        m_HeroTweenPos.style = UITweener.Style.Once;
        m_HeroTweenPos.enabled = true;
        // Rewinding and playing forward restarts the 0.5 s ease-in-out from vFrom on every call.
        m_HeroTweenPos.Reset();
        m_HeroTweenPos.Play(true);
    }

    //Skill
    //--------------技能名稱漸入
    public void SkillTween(Vector3 vFrom, Vector3 vTo)
    {
        // Same setup as HeroTween, applied to the skill-name tween.
        m_SkillTweenPos.transform.localPosition = vFrom;

        m_SkillTweenPos.ignoreTimeScale = false;
        m_SkillTweenPos.delay = 0.0f;
        m_SkillTweenPos.duration = 0.5f;
        m_SkillTweenPos.from = vFrom;
        m_SkillTweenPos.to = vTo;
        m_SkillTweenPos.method = UITweener.Method.EaseInOut;
        m_SkillTweenPos.style = UITweener.Style.Once;
        m_SkillTweenPos.enabled = true;
        m_SkillTweenPos.Reset();
        m_SkillTweenPos.Play(true);
    }

    //--------------3張圖漸出
    public void AlphaTween()
    {
        //Hero
        m_HeroTweenAlpha.ignoreTimeScale = false;
        // All three fades share the same settings, 0.5 s linear from 1 to 0, and start in the same
        // frame. SetData is what sets them back to 1.
        m_HeroTweenAlpha.delay = 0.0f;
        m_HeroTweenAlpha.duration = 0.5f;
        m_HeroTweenAlpha.from = 1f;
        m_HeroTweenAlpha.to = 0f;
        m_HeroTweenAlpha.method = UITweener.Method.Linear;
        m_HeroTweenAlpha.style = UITweener.Style.Once;
        m_HeroTweenAlpha.enabled = true;
        m_HeroTweenAlpha.Reset();
        m_HeroTweenAlpha.Play(true);

        //Bg
        m_SkillBgTweenAlpha.ignoreTimeScale = false;
        m_SkillBgTweenAlpha.delay = 0.0f;
        m_SkillBgTweenAlpha.duration = 0.5f;
        m_SkillBgTweenAlpha.from = 1f;
        m_SkillBgTweenAlpha.to = 0f;
        m_SkillBgTweenAlpha.method = UITweener.Method.Linear;
        m_SkillBgTweenAlpha.style = UITweener.Style.Once;
        m_SkillBgTweenAlpha.enabled = true;
        m_SkillBgTweenAlpha.Reset();
        m_SkillBgTweenAlpha.Play(true);

        //Name
        m_SkillNameTweenAlpha.ignoreTimeScale = false;
        m_SkillNameTweenAlpha.delay = 0.0f;
        m_SkillNameTweenAlpha.duration = 0.5f;
        m_SkillNameTweenAlpha.from = 1f;
        m_SkillNameTweenAlpha.to = 0f;
        m_SkillNameTweenAlpha.method = UITweener.Method.Linear;
        m_SkillNameTweenAlpha.style = UITweener.Style.Once;
        m_SkillNameTweenAlpha.enabled = true;
        m_SkillNameTweenAlpha.Reset();
        m_SkillNameTweenAlpha.Play(true);
    }
}
