/*
 * Plays the hero awakening sequence. ShowSuccessAnim hides MainScreen, loads two particle effects
 * chosen from the rank types before and after awakening, plays a timed sound sequence, then starts
 * ShowSuccessAnim2. ShowSuccessAnim2 sets the awakened background and face effect, waits, restores
 * MainScreen, passes the awakened hero to HeroRankUpAwakeningWnd and destroys this window. A click
 * on the window runs SkipAnim, which stops running coroutines, removes the first effect and starts
 * ShowSuccessAnim2 directly. m_Herodata is shared between the coroutines, so ShowSuccessAnim must
 * have started before a skip.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

/// <summary>
/// 武將覺醒動畫用
/// </summary>
public class HeroAwakeAnimWnd : GeneralWnd<HeroAwakeAnimWnd>
{
    /// <summary>
    /// m_particle01 also serves as the check ShowSuccessAnim2 uses to decide whether to show the
    /// background and face effect.
    /// </summary>
    private GameObject m_particle01;
    private GameObject m_particle02;

    /// <summary>
    /// 武將立繪圖
    /// </summary>
    public UISprite m_HeroStandPic;

    /// <summary>
    /// 武將覺醒背景
    /// </summary>
    public UISprite m_AwakeBG;

    /// <summary>
    /// The awakened hero, set at the start of ShowSuccessAnim and read by ShowSuccessAnim2.
    /// </summary>
    DB_HERO_DATA m_Herodata;

    private void Start()
    {
        // Clicking anywhere on the window's own object triggers the skip.
        UIEventListener.Get(this.gameObject).onClick += SkipAnim;
    }

    /// <summary>
    /// 顯示武將覺醒畫面
    /// </summary>
    /// <param name="before"></param>
    /// <param name="after"></param>
    /// <returns></returns>
    public IEnumerator ShowSuccessAnim(DB_HERO_DATA before, DB_HERO_DATA after)
    {
        m_Herodata = after;
        // Waits one frame before hiding MainScreen, then 0.1 seconds before loading the effects.
        yield return null;
        //叫出某武將mainScreen須先關閉
        MainScreen.self.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        string particleName1 = string.Empty;
        string particleName2 = string.Empty;

        //先把該武將名字抓出來
        _HERODATA_ beforeData = _GAMEDATA_<uint, _HERODATA_>.GetData(before.uXID);
        _HERODATA_ afterData = _GAMEDATA_<uint, _HERODATA_>.GetData(after.uXID);

        //覺醒前的武將表
        switch (beforeData.cRankType)
        {
            // Rank type 1 becoming 2 uses the 3006 pair, and 2 becoming 1 uses the 3005 pair. Any
            // other starting type uses 3007 for 1 and 3008 for 2; before 0 and after 2 picks 3008
            // and 3008a. Other combinations leave both names empty.
            case 1:
                if (afterData.cRankType == 2)
                {
                    particleName1 = "3006";  //光
                    particleName2 = "3006a";
                }
                break;
            case 2:
                if (afterData.cRankType == 1)
                {
                    particleName1 = "3005";  //暗
                    particleName2 = "3005a";
                }
                break;
            default:
                if (afterData.cRankType == 1)
                {
                    particleName1 = "3007";  //光
                    particleName2 = "3007a";
                }
                else if (afterData.cRankType == 2)
                {
                    particleName1 = "3008"; //暗
                    particleName2 = "3008a";
                }
                break;
        }
        // 光特效
        m_particle01 = GData.dataLoadManager.LoadParticleObject(particleName1);
        // The effect is parented and shown only when the load returned an object; this one sits at
        // z 10, the second at z -10.
        if (m_particle01 != null)
        {
            m_particle01.transform.parent = this.transform;
            m_particle01.transform.localPosition = new Vector3(0, 0, 10);
            m_particle01.transform.eulerAngles = Vector3.zero;
            m_particle01.transform.localScale = Vector3.one;
        }
        // SetActive runs only when the load returned a particle.
        if (m_particle01 != null)
            m_particle01.gameObject.SetActive(true);
        // 暗背景
        m_particle02 = GData.dataLoadManager.LoadParticleObject(particleName2);
        if (m_particle02 != null)
        {
            m_particle02.transform.parent = this.transform;
            m_particle02.transform.localPosition = new Vector3(0, 0, -10);
            m_particle02.transform.eulerAngles = Vector3.zero;
            m_particle02.transform.localScale = Vector3.one;
        }
        if (m_particle02 != null)
            m_particle02.gameObject.SetActive(true);

        // Only rank types 1 and 2 get three sounds one second apart; for any other type
        // ShowSuccessAnim2 starts right after the effects load.
        switch (afterData.cRankType)
        {
            //不滅
            case 2:
                yield return new WaitForSeconds(1f);
                GData.soundManager.PlaySound("battle_buff07", "ResDATA/SOUND", true);
                yield return new WaitForSeconds(1f);
                GData.soundManager.PlaySound("battle_dark01", "ResDATA/SOUND", true);
                yield return new WaitForSeconds(1f);
                GData.soundManager.PlaySound("battle_ghost01", "ResDATA/SOUND", true);
                break;
            case 1:
                yield return new WaitForSeconds(1f);
                GData.soundManager.PlaySound("battle_light02", "ResDATA/SOUND", true);
                yield return new WaitForSeconds(1f);
                GData.soundManager.PlaySound("battle_buff01", "ResDATA/SOUND", true);
                yield return new WaitForSeconds(1f);
                GData.soundManager.PlaySound("battle_buff06", "ResDATA/SOUND", true);
                break;
        }

        // Started as its own coroutine on this component, so StopAllCoroutines in SkipAnim can
        // stop it as well.
        StartCoroutine(ShowSuccessAnim2());
    }

    /// <summary>
    /// 跳過武將覺醒動畫
    /// </summary>
    /// <param name="obj"></param>
    private void SkipAnim(GameObject obj)
    {
        //叫出某武將mainScreen須先關閉
        MainScreen.self.gameObject.SetActive(false);
        // Stopping every coroutine first keeps a running ShowSuccessAnim or ShowSuccessAnim2 from
        // continuing beside the one started below.
        StopAllCoroutines();
        // After DestroyImmediate, Unity's null comparison treats m_particle01 as null, so a skip
        // bypasses the background step in ShowSuccessAnim2 and goes straight to restoring
        // MainScreen.
        if (m_particle01 != null)
            DestroyImmediate(m_particle01.gameObject);
        StartCoroutine(ShowSuccessAnim2());
    }

    /// <summary>
    /// 其他武將覺醒動畫
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowSuccessAnim2()
    {
        // This step is bypassed when the first effect never loaded or was destroyed by SkipAnim.
        if (m_particle01 != null)
        {
            GData.soundManager.PlaySound("battle_buff02", "ResDATA/SOUND", true);
            var herodata = _GAMEDATA_<uint, _HERODATA_>.GetData(m_Herodata.uXID);
            // The background changes only when cRank is 10; cRankType 0, 1 and 2 pick different
            // backgrounds, and type 2 alone gets an outline of 3 by 3.
            if (herodata.cRank == 10) //神以上的武將
            {
                switch (herodata.cRankType) {
                    case 0: {
                        GeneralWnd<HeroAwakeAnimWnd>.m_Self.m_AwakeBG.LoadAndSetIconExbyAtlas("mainscreen_bg", "ui01", true);
                        break;
                    }
                    case 2: {
                        GeneralWnd<HeroAwakeAnimWnd>.m_Self.m_AwakeBG.LoadAndSetIconExbyAtlas("Enchanted_BG", "ui16", true);
                        GeneralWnd<HeroAwakeAnimWnd>.m_Self.m_HeroStandPic.effectStyle = UISprite.Effect.Outline;
                        GeneralWnd<HeroAwakeAnimWnd>.m_Self.m_HeroStandPic.effectDistance = new Vector2(3, 3);
                        break;
                    }
                    case 1: {
                        GeneralWnd<HeroAwakeAnimWnd>.m_Self.m_AwakeBG.LoadAndSetIconExbyAtlas("Deified_BG", "ui16", true);
                        GeneralWnd<HeroAwakeAnimWnd>.m_Self.m_HeroStandPic.effectStyle = UISprite.Effect.None;
                        break;
                    }
                }
            }
            //設置立繪表情
            HeroDetailWnd.SetFaceEffect(herodata, m_HeroStandPic.transform.parent, new Vector3(0, -125.0f, 0), true);

            // After one second the second effect is hidden, then three more seconds pass before
            // the closing steps.
            yield return new WaitForSeconds(1f);
            if (m_particle02 != null)
                m_particle02.gameObject.SetActive(false);
            yield return new WaitForSeconds(3f);
        }
        // MainScreen is restored before the result window gets the hero, and destroying this
        // window last also ends this coroutine.
        MainScreen.self.gameObject.SetActive(true);
        GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.SetData(m_Herodata);
        DestroyImmediate(this.gameObject);
    }
}
