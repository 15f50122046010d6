/*
 * Drives the pre-battle versus screen for an immediate fight. SetData fills up to four hero
 * portraits per side by team position and sets both names. A chain of public coroutines then plays
 * the background, area, name, three blood-bar and VS tweens, each starting the next step.
 * MyNameCallBack waits for the battle window to finish loading and then posts the ready packet.
 * ImmediateReady slides both hero areas away, fades the window, may auto-start the battle, and
 * destroys the window. Hero animators build their frame prefix from their own object name plus a
 * "w-" or "r-" suffix, switched at different stages.
 */
using UnityEngine;
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Battle;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;

public class BeforeImmediateFightWnd : GeneralWnd<BeforeImmediateFightWnd>
{
    public const float OPEN_CLOSE_DOOR_TIME = 0.4f;
    #region member

    public GameObject m_VSObj;
    public UILabel m_EnemyName;
    public UILabel m_MyName;

    #region bg
    public TweenAlpha m_EnemyBg;
    public TweenAlpha m_MyTeamBg;
    #endregion

    #region area
    public TweenPosition m_EnemyHeroArea;
    public TweenPosition m_MyTeamHeroArea;
    #endregion

    #region VS
    public TweenPosition m_VSTweenP;
    public TweenScale m_VSTweenS;
    #endregion

    #region alpha

    #region Blood1
    public TweenPosition m_Blood1TweenP;
    public TweenScale m_Blood1TweenS;
    #endregion

    #region Blood2
    public TweenPosition m_Blood2TweenP;
    public TweenScale m_Blood2TweenS;
    #endregion

    #region Blood3
    public TweenPosition m_Blood3TweenP;
    public TweenScale m_Blood3TweenS;
    #endregion

    #region EnemyName
    public TweenAlpha m_EnemyNameA;
    public TweenScale m_EnemyNameS;
    #endregion

    #region MyName
    public TweenAlpha m_MyNameA;
    public TweenScale m_MyNameS;
    #endregion

    #endregion

    #region door
    public TweenPosition m_EnemyObj;
    public TweenPosition m_MyTeamObj;
    #endregion

    #region MyTeam

    /// <summary>
    /// Slots 0..3 match team positions Main_1..Main_4, and the same index is used in the face and
    /// animation arrays.
    /// </summary>
    public GameObject[] m_MyBattleHeroObj = new GameObject[4];
    public UISprite[] m_MyBattleHeroFace = new UISprite[4];
    public UISpriteAnimation[] m_MyHeroAni = new UISpriteAnimation[4];
    /// <summary>
    /// SetData appends one particle object per shown hero and never clears this list, so a second
    /// SetData call adds more entries.
    /// </summary>
    public List<GameObject> m_MyHeroParticles = new List<GameObject>();

    #endregion

    #region enemy
    public GameObject[] m_EnemyBattleHeroObj = new GameObject[4];
    public UISprite[] m_EnemyBattleHeroFace = new UISprite[4];
    public UISpriteAnimation[] m_EnemyHeroAni = new UISpriteAnimation[4];
    public List<GameObject> m_EnemyHeroParticles = new List<GameObject>();

    #endregion
    #endregion

    #region Unity lifeCycle
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    #endregion


    #region other
    /// <summary>
    /// Both loops map each hero's TeamPos to a slot. Any position other than Main_1..Main_4 keeps
    /// the default slot 0, so it shares the first slot.
    /// </summary>
    public void SetData(CHero[] myHeros, CHero[] enemyHeros, string MyName, string EnemyName)
    {
        foreach (var hero in myHeros)
        {
            int idx = 0;
            if (hero.TeamPos == CTeamPos.Main_1)
                idx = 0;
            else if (hero.TeamPos == CTeamPos.Main_2)
                idx = 1;
            else if (hero.TeamPos == CTeamPos.Main_3)
                idx = 2;
            else if (hero.TeamPos == CTeamPos.Main_4)
                idx = 3;

            // A hero with lUniqID 0 marks an empty slot: its object is hidden and no icon or
            // particle is made for it.
            if (hero.lUniqID == 0)
            {
                m_MyBattleHeroObj[idx].SetActive(false);
                continue;
            }
            m_MyBattleHeroObj[idx].SetActive(true);

            // The sprite object's name holds the group id as text, and SetPicActive later parses
            // it back with Convert.ToUInt32 to look up the group data.
            m_MyBattleHeroFace[idx].name = hero.GroupData.id.ToString();
            // The portrait is lowered by the group's nOffsetY plus 68. For example, nOffsetY 12
            // gives localPosition (0, -80, -3).
            m_MyBattleHeroFace[idx].transform.localPosition = new Vector3(0, -hero.GroupData.nOffsetY - 68, -3);

            string iconName = GData.PlayerParams.GetCharaSDPicID(hero.uXID, hero.bAwakeSDSet) + "w-00";
            string iconPath = GData.PlayerParams.GetCharaPath(hero.uXID, hero.bAwakeSDSet);

            // SetPicActive is passed as the load callback, with this sprite as its argument.
            m_MyBattleHeroFace[idx].LoadAndSetIconExbyCharaSDPic(iconName, iconPath, SetPicActive, m_MyBattleHeroFace[idx], true, true);

            // The particle goes under the portrait's parent, 20 units below it. A portrait at y
            // -80 puts the particle at y -100.
            m_MyHeroParticles.Add(MainScreen.self.SetHeroParticleObj(hero.XmlData, m_MyBattleHeroFace[idx].transform.parent,
                m_MyBattleHeroFace[idx].transform.localPosition - new Vector3(0, 20, 0)));
        }
        // Same steps for the enemy side, using the enemy arrays and particle list.
        foreach (var hero in enemyHeros)
        {
            int idx = 0;
            if (hero.TeamPos == CTeamPos.Main_1)
                idx = 0;
            else if (hero.TeamPos == CTeamPos.Main_2)
                idx = 1;
            else if (hero.TeamPos == CTeamPos.Main_3)
                idx = 2;
            else if (hero.TeamPos == CTeamPos.Main_4)
                idx = 3;
            if (hero.lUniqID == 0)
            {
                m_EnemyBattleHeroObj[idx].SetActive(false);
                continue;
            }
            m_EnemyBattleHeroObj[idx].SetActive(true);

            m_EnemyBattleHeroFace[idx].name = hero.GroupData.id.ToString();
            m_EnemyBattleHeroFace[idx].transform.localPosition = new Vector3(0, -hero.GroupData.nOffsetY - 68, -3);

            string iconName = GData.PlayerParams.GetCharaSDPicID(hero.uXID, hero.bAwakeSDSet) + "w-00";
            string iconPath = GData.PlayerParams.GetCharaPath(hero.uXID, hero.bAwakeSDSet);

            m_EnemyBattleHeroFace[idx].LoadAndSetIconExbyCharaSDPic(iconName, iconPath, SetPicActive, m_EnemyBattleHeroFace[idx], true, true);

            m_EnemyHeroParticles.Add(MainScreen.self.SetHeroParticleObj(hero.XmlData, m_EnemyBattleHeroFace[idx].transform.parent,
                m_EnemyBattleHeroFace[idx].transform.localPosition - new Vector3(0, 20, 0)));
        }

        m_MyName.text = MyName;
        m_EnemyName.text = EnemyName;
    }

    /// <summary>
    /// Load callback. It reads the group id from the sprite object's name, points the sprite's
    /// animation at frames prefixed with that group's uSDPicID plus "r-", loops it at 8 fps and
    /// shows it.
    /// </summary>
    private void SetPicActive(System.Object obj)
    {
        UISprite temp = (obj as UISprite);
        UISpriteAnimation ani = temp.gameObject.GetComponent<UISpriteAnimation>();

        if (obj == null)
            return;

        var herogroupdata = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(System.Convert.ToUInt32(temp.gameObject.name));

        ani.namePrefix = herogroupdata.uSDPicID + "r-";
        ani.framesPerSecond = 8;
        ani.loop = true;
        NGUITools.SetActive(ani.gameObject, true);
    }
    #endregion

    #region CALL BACK

    // 准备动画
    public void PlayLoadAnim()
    {
        // Started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("LoadingAnim");
    }

    /// <summary>
    /// Plays the enemy background tween forward, then waits 0.5 s before ending.
    /// </summary>
    IEnumerator LoadingAnim()
    {
        // Enemy BG
        m_EnemyBg.Play(true);

        yield return new WaitForSeconds(0.5f);
    }
    
    // ready
    public void ImmediateReady()
    {
        StartCoroutine("ImmediateOpen");
    }

    /// <summary>
    /// MyBgCallBack and EnemyBgCallBack each open one side's hero area with its forward tween.
    /// </summary>
    public IEnumerator MyBgCallBack()
    {
        // my team area open
        m_MyTeamHeroArea.Play(true);
        yield return null;
    }
    public IEnumerator EnemyBgCallBack()
    {
        // enemy area open
        m_EnemyHeroArea.Play(true);
        yield return null;
    }

    /// <summary>
    /// Switches every own-side hero animator to its "w-" frame set, then fades and scales in the
    /// own name label.
    /// </summary>
    public IEnumerator MyHeroCallBack()
    {
        foreach (var tar in m_MyHeroAni)
        {
            tar.namePrefix = tar.gameObject.name + "w-";
        }

        m_MyNameA.Play(true);
        m_MyNameS.Play(true);
        yield return null;
    }

    public IEnumerator MyNameCallBack()
    {
        yield return new WaitForSeconds(0.2f);
        // The wait repeats in 0.5 s steps until the battle window finishes loading, so the ready
        // packet goes out only after that.
        while (MainScreen.self.m_BattleWnd != null && !MainScreen.self.m_BattleWnd.m_loadFinish)
            yield return new WaitForSeconds(0.5f);

        // The packet carries the stored lImmediateKey as its thread key.
        C2BTask task = (C2BTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.C2BTask);
        C2B_Immediate_Ready send = new C2B_Immediate_Ready();
        send.lThreadKey = GData.PlayerParams.lImmediateKey;
        task.m_C2BNetworkTask.PostPacket(send);
        yield return null;
    }

    /// <summary>
    /// Enemy counterpart of MyHeroCallBack: "w-" frames, then the enemy name fades and scales in.
    /// </summary>
    public IEnumerator EnemyHeroCallBack()
    {
        foreach (var tar in m_EnemyHeroAni)
        {
            tar.namePrefix = tar.gameObject.name + "w-";
        }

        m_EnemyNameA.Play(true);
        m_EnemyNameS.Play(true);
        yield return null;
    }

    // 血条开始
    public IEnumerator EnemyNameCallBack()
    {
        // 血条开始
        m_Blood1TweenP.Play(true);
        m_Blood1TweenS.Play(true);
        yield return null;
    }

    /// <summary>
    /// Blood1CallBack starts the second bar, Blood2CallBack the third, and Blood3CallBack the VS
    /// tweens. Each plays position and scale together.
    /// </summary>
    public IEnumerator Blood1CallBack()
    {
        m_Blood2TweenP.Play(true);
        m_Blood2TweenS.Play(true);
        yield return null;
    }

    public IEnumerator Blood2CallBack()
    {
        m_Blood3TweenP.Play(true);
        m_Blood3TweenS.Play(true);
        yield return null;
    }

    public IEnumerator Blood3CallBack()
    {
        // The VS object is shown before its tweens play, so they are seen from their start.
        m_VSObj.SetActive(true);

        m_VSTweenP.Play(true);
        m_VSTweenS.Play(true);

        yield return null;
    }

    /// <summary>
    /// After a 0.3 s pause the own-team background tween plays forward.
    /// </summary>
    public IEnumerator VSCallBack()
    {
        yield return new WaitForSeconds(0.3f);

        m_MyTeamBg.Play(true);
        yield return null;
    }
    #endregion

    /// <summary>
    /// Exit sequence started by ImmediateReady. It reconfigures both area tweens to slide 900 units
    /// outward over 0.7 s, fades the window over 0.2 s, and then destroys it.
    /// </summary>
    IEnumerator ImmediateOpen()
    {
        // Every hero animator on both sides switches to its "r-" frame set before the slide.
        foreach (var tar in m_MyHeroAni)
        {
            tar.namePrefix = tar.gameObject.name + "r-";
        }
        foreach (var tar in m_EnemyHeroAni)
        {
            tar.namePrefix = tar.gameObject.name + "r-";
        }

        // init
        m_EnemyHeroArea.from = new Vector3(0, 15, -5);
        m_MyTeamHeroArea.from = new Vector3(0, -130, -5);
        m_EnemyHeroArea.to = new Vector3(900, 15, -5);
        m_MyTeamHeroArea.to = new Vector3(-900, -130, -5);
        m_EnemyHeroArea.duration = 0.7f;
        m_MyTeamHeroArea.duration = 0.7f;
        // An empty callWhenFinished means finishing this slide-out calls no method by name.
        m_EnemyHeroArea.callWhenFinished = string.Empty;
        m_MyTeamHeroArea.callWhenFinished = string.Empty;
        // Reset puts each tween back to its start, so Play runs from the new from values.
        m_EnemyHeroArea.Reset();
        m_MyTeamHeroArea.Reset();

        m_EnemyHeroArea.Play(true);
        m_MyTeamHeroArea.Play(true);

        // The wait matches the 0.7 s area duration, so the fade starts once the slide ends.
        yield return new WaitForSeconds(0.7f);

        // alpha disapper
        TweenAlpha tempalpha = this.gameObject.AddComponent<TweenAlpha>();
        tempalpha.duration = 0.2f;
        tempalpha.from = 1;
        tempalpha.to = 0;
        tempalpha.Reset();

        tempalpha.Play(true);

        yield return new WaitForSeconds(0.2f);

        Debug.Log("Finish!!");

        // Auto-start happens only when the IMMEDIATE_FINAL new-hand flag check passes and the
        // saved AUTO_FIGHT preference is above 0. An unset preference reads as 0.
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.IMMEDIATE_FINAL)
            && PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.AUTO_FIGHT.ToString(), 0) > 0)
        {
            MainScreen.self.m_BattleWnd.ClickOnStart(null);
        }

        // The window is destroyed last, after the optional auto-start.
        DestroyWnd();
    }
}
