/*
 * Plays a reveal sequence for newly obtained heroes, one hero at a time. A caller passes a
 * dictionary that maps hero records to presentation types into SetData, waits until IsPrepareOK
 * reports that the large face picture has loaded, then calls StartAnim. The PlayAnim coroutine
 * slides the panels in, spawns particle effects and finally allows one click. That click either
 * moves on through AnimFadeout, which loads the next hero and replays, or, after the last entry,
 * invokes m_EndCallBack and destroys the window. Skip and the Escape key end the whole sequence at
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class NewHeroWnd : GeneralWnd<NewHeroWnd>
{
    /// <summary>
    /// Chooses the presentation in PlayAnim: NoLogHero gets the longer face slide and door
    /// particles, and any other value takes the plain path.
    /// </summary>
    public enum NewHeroType : byte
    {
        Rare = 1,       // レア
        NoLogHero = 2,  // 非対象ヒーロー
    }

    /// <summary>
    /// PlayAnim and AnimFadeout rewrite this tween's from, to, duration and method before every
    /// play, so each step sets the full motion itself.
    /// </summary>
    public TweenPosition            m_FaceObj_TP;
    /// <summary>
    /// The info panel is hidden at x = -800 and shown at the origin; PlayAnim and AnimFadeout tween
    /// between these two points.
    /// </summary>
    public TweenPosition            m_InfoObj_TP;
    public UILabel                  m_HeroName;
    public UILabel                  m_HeroGroup;
    public UISprite                 m_HeroRank;
    public UISprite                 m_HeroJob;
    public UISprite                 m_HeroLargeFace;
    public UISprite                 m_HeroRankStar;
    public GameObject               m_SkipBtn;
    public UISprite                 m_BackPic;
    public GameObject               m_FBShareBtn;

    private bool                    m_bInit = false;
    private bool                    m_bShow = false;
    /// <summary>
    /// False from SetData(DB_HERO_DATA) until SetIconCallBack has placed the face picture;
    /// AnimFadeout polls it before starting the next hero.
    /// </summary>
    private bool                    m_bPrepareOK = false;
    /// <summary>
    /// Invoked just before the window destroys itself, whether it ends through Skip, the last click
    /// or one of the share and review handlers.
    /// </summary>
    public EndCallBack              m_EndCallBack;

    public delegate void EndCallBack();

    /// <summary>
    /// Keys and Values are turned into arrays and indexed with the same position; a Dictionary that
    /// is not modified enumerates both in the same order, so entry i of each array belongs
    /// together.
    /// </summary>
    private Dictionary<DB_HERO_DATA, NewHeroType>
                                    m_NewHeroList = new Dictionary<DB_HERO_DATA, NewHeroType>();
    /// <summary>
    /// Holds one past the hero on screen, because each SetData call uses a post-increment; the
    /// current entry is therefore at m_playIndex - 1.
    /// </summary>
    private int                     m_playIndex = 0;
    private _HERODATA_              m_HeroData = null;
    private NewHeroType             m_NowHeroType;

    /// <summary>
    /// Particles spawned for the current hero; PlayAnim destroys them before spawning new ones, and
    /// AnimFadeout fades them out.
    /// </summary>
    private List<GameObject>        m_AnimList = new List<GameObject>();

    /// <summary>
    /// Becomes true only at the very end of PlayAnim and is cleared on the first click, so each
    /// hero accepts exactly one click.
    /// </summary>
    private bool                    bCanClick = false;
    /// <summary>
    /// A public request flag; LateUpdate consumes it and replays the current hero with bFirst
    /// false.
    /// </summary>
    public bool                     m_ReplayAnim = false;

    void     Start()
    {
        // SkipButton初期化
        UIEventListener.Get(m_SkipBtn).onClick += Skip;
        // シェアボタン初期化
        UIEventListener.Get(m_FBShareBtn).onClick = clickShareBtn;
        // The share button is shown only when the TI country check passes and the player is logged
        // in to the share service.
        m_FBShareBtn.SetActive(GData.CheckCountry_TI() && FBImplement.m_self.FBIsPlayerLogin());

        // Selects the back-button sprite by country: JP, then TI, then a default.
        if (GData.CheckCountry_JP())
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_JP", "ui_common01", true);
        else if (GData.CheckCountry_TI())
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_TI", "ui_common01", true);
        else
            m_BackPic.LoadAndSetIconExbyAtlas("back_btn_n", "ui_common01", true);
    }

    void Update()
    {
        // Escape skips the whole sequence, but it is ignored while a NewHandWnd instance exists.
        if (Input.GetKeyDown(KeyCode.Escape) && NewHandWnd.m_Self == null)
        {
            Skip(null);
        }
    }

    void     Init()
    {
        if (!m_bInit)
        {
            m_bInit = true;
        }
    }

    /// <summary>
    /// Toggles visibility by calling the bool overload with the opposite of the current state.
    /// </summary>
    public void     ObjShow()
    {
        if (m_bShow)
            ObjShow(false);
        else
            ObjShow(true);
    }

    public void     ObjShow(bool bShow)
    {
        m_bShow = bShow;

        if (m_bShow)
        {
            if (gameObject.activeSelf == false)
                gameObject.SetActive(true);

            Init();
        }
        else
        {
            if (gameObject.activeSelf == true)
                gameObject.SetActive(false);
        }
    }

    #region サーバー通信
    void clickShareBtn(GameObject Obj)
    {
    }

    void clickShareShotBtnYes()
    {
        FBImplement.m_self.FBScreenshotShare();
    }

    /// <summary>
    /// Replaces the list, shows the first key and leaves m_playIndex at 1. The dictionary must hold
    /// at least one entry, because indexing an empty key array throws IndexOutOfRangeException.
    /// </summary>
    public void SetData(Dictionary<DB_HERO_DATA, NewHeroType> newHeroList)
    {
        m_NewHeroList = newHeroList;
        m_playIndex = 0;

        SetData(m_NewHeroList.Keys.ToArray()[m_playIndex++]);
    }

    /// <summary>
    /// Looks up the static hero data by uXID. If no data is found, m_HeroData stays null, no
    /// widgets change, m_bPrepareOK stays false and StartAnim returns without doing anything.
    /// </summary>
    void     SetData(DB_HERO_DATA HeroData)
    {
        m_bPrepareOK = false;

        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(HeroData.uXID);
        ProtoHero protoHero = new ProtoHero(HeroData);
        m_HeroData = heroData;
        if (m_HeroData != null)
        {
            m_HeroName.text = heroData.pName;
            // Groups 1 to 5 map to localized strings and group 0 clears the label; any other value
            // leaves the previous hero's text in place.
            switch (protoHero.GroupData.cGroup)
            {
                case 1: m_HeroGroup.text = _STRINGDATA_.GetString(1173u); break;
                case 2: m_HeroGroup.text = _STRINGDATA_.GetString(1174u); break;
                case 3: m_HeroGroup.text = _STRINGDATA_.GetString(1175u); break;
                case 4: m_HeroGroup.text = _STRINGDATA_.GetString(1176u); break;
                case 5: m_HeroGroup.text = _STRINGDATA_.GetString(1177u); break;
                case 0: m_HeroGroup.text = string.Empty; break;
            }
            
            // The rank icon name comes from rank and country; only the atlas differs between TI
            // and the other countries.
            if (GData.CheckCountry_TI())
                m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString()), "uiHeroBall", true);
            else
                m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(heroData.cRank, GData.GetCountryString()), "ui_common01", true);

            // The star sprite name is built from the rank; for example, rank 5 gives
            // "stars_big_s5".
            m_HeroRankStar.LoadAndSetIconExbyAtlas("stars_big_s" + heroData.cRank, "uiHeroBall", true);
            // Attributes 1 to 3 pick a job icon; any other value keeps the previous sprite.
            switch (heroData.cAttrib)
            {
                case 1: m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true); break;
                case 2: m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true); break;
                case 3: m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true); break;
            }
            // The face picture loads asynchronously, and m_HeroData is handed through so that
            // SetIconCallBack can finish the layout.
            m_HeroLargeFace.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(protoHero.uXID, protoHero.bAwakeSet), 
				SetIconCallBack, m_HeroData, false, false);
        }
    }

    private void SetIconCallBack(object obj)
    {
        var heroData = obj as _HERODATA_;
        if (heroData != null)
        {
            _HEROGROUPDATA_ groupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
            m_HeroLargeFace.pivot = UIWidget.Pivot.TopLeft;
            // Uses a top-left pivot plus the group's center offset at z = -1; for example,
            // nCenterX 120 and nCenterY -50 give (120, -50, -1).
            m_HeroLargeFace.transform.localPosition = new Vector3(0, 0, -1) + new Vector3(groupData.nCenterX, groupData.nCenterY, 0);
            m_bPrepareOK = true;
        }
    }

    public bool     IsPrepareOK()
    {
        return m_bPrepareOK;
    }

    /// <summary>
    /// bFirst is true for the caller's first hero and false when AnimFadeout or LateUpdate replays,
    /// which selects where the face slides in from.
    /// </summary>
    public void     StartAnim(bool bFirst = true)
    {
        if (m_HeroData == null)
            return;

        StartCoroutine(PlayAnim(bFirst));
    }

    private IEnumerator PlayAnim(bool bFirst)
    {
        // 既存のアニメーションを削除
        if (m_AnimList.Count > 0)
        {
            foreach (GameObject obj in m_AnimList)
            {
                // Destroys the previous hero's particles immediately so that they do not overlap
                // with the new ones spawned below.
                DestroyImmediate(obj);
            }
            m_AnimList.Clear();
        }
        // Puts the info panel back off-screen before it tweens in again later in this coroutine.
        m_InfoObj_TP.transform.localPosition = new Vector3(-800, 0, 0);

        //이전에 출력한 대사가 있을시 중지시킨다
        if (GData.soundManager.VoicePlayer.SoundSource != null)
            GData.soundManager.VoicePlayer.SoundSource.Stop();


        // サウンドのロード
        _HEROGROUPDATA_ groupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_HeroData.uPicid);
        // Plays the hero's voice from the group data after any earlier voice has been stopped.
        GData.soundManager.PlayVoice(groupData.pVList, groupData.pVPack, true);

        yield return new WaitForSeconds(0.5f);

        // レア演出
        if (m_NewHeroList.Values.ToArray()[m_playIndex - 1] == NewHeroType.NoLogHero)
        {
            // NoLogHero path: the first hero slides from x = 0 to 100 in 0.3 s, while later heroes
            // enter from -1024 in 0.5 s; each wait is slightly shorter than its tween.
            if (bFirst)
            {
                m_FaceObj_TP.transform.localPosition = new Vector3(0, -400, 0);
                m_FaceObj_TP.from = new Vector3(0, -400, 0);
                m_FaceObj_TP.to = new Vector3(100, -400, 0);
                m_FaceObj_TP.duration = 0.3f;
                m_FaceObj_TP.method = UITweener.Method.EaseOut;
                m_FaceObj_TP.Reset();
                m_FaceObj_TP.Play(true);

                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                m_FaceObj_TP.transform.localPosition = new Vector3(-1024, -400, 0);
                m_FaceObj_TP.from = new Vector3(-1024, -400, 0);
                m_FaceObj_TP.to = new Vector3(100, -400, 0);
                m_FaceObj_TP.duration = 0.5f;
                m_FaceObj_TP.method = UITweener.Method.EaseOut;
                m_FaceObj_TP.Reset();
                m_FaceObj_TP.Play(true);

                yield return new WaitForSeconds(0.4f);
            }

            // Door particles follow; every one is added to m_AnimList so it can be faded and
            // destroyed later.
            m_AnimList.Add(DoorAnim.CreateParticle("14a", transform, Vector3.zero));
            yield return new WaitForSeconds(0.3f);
            
            // The particle names depend on country, but the two offsets are the same in every
            // branch.
            if (GData.CheckCountry_JP())
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15b1", transform, new Vector3(-288, 303, 20)));
                yield return new WaitForSeconds(0.1f);
                m_AnimList.Add(DoorAnim.CreateParticle("14b2", transform, new Vector3(-183, 62, 25)));
                yield return new WaitForSeconds(0.2f);
            }
            else if (GData.CheckCountry_TI())
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15b3", transform, new Vector3(-288, 303, 20)));
                yield return new WaitForSeconds(0.1f);
                m_AnimList.Add(DoorAnim.CreateParticle("15b2", transform, new Vector3(-183, 62, 25)));
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                m_AnimList.Add(DoorAnim.CreateParticle("14b1", transform, new Vector3(-288, 303, 20)));
                yield return new WaitForSeconds(0.1f);
                m_AnimList.Add(DoorAnim.CreateParticle("14b2", transform, new Vector3(-183, 62, 25)));
                yield return new WaitForSeconds(0.2f);
            }
        }
        else if(bFirst == false)
        {
            // 待機アニメ
            m_FaceObj_TP.transform.localPosition = new Vector3(-1024, -400, 0);
            // For types other than NoLogHero, later heroes slide from -1024 to x = 0. The first
            // such hero has no face slide at all.
            m_FaceObj_TP.from = new Vector3(-1024, -400, 0);
            m_FaceObj_TP.to = new Vector3(0, -400, 0);
            m_FaceObj_TP.duration = 0.3f;
            m_FaceObj_TP.method = UITweener.Method.EaseOut;
            m_FaceObj_TP.Reset();
            m_FaceObj_TP.Play(true);

            yield return new WaitForSeconds(0.3f);
        }

        // The info panel slides in on every path, whatever the hero type.
        m_InfoObj_TP.from = new Vector3(-800, 0, 0);
        m_InfoObj_TP.to = new Vector3(0, 0, 0);
        m_InfoObj_TP.duration = 0.3f;
        m_InfoObj_TP.method = UITweener.Method.EaseOut;
        m_InfoObj_TP.Reset();
        m_InfoObj_TP.Play(true);

        // Rank particles differ by country. JP uses "15r4" for ranks 5 and 6 and "15r5" for rank 7
        // and above; the other countries use one name for rank 4 and another above 4. Lower ranks
        // get none, and z is -40 unless the type is NoLogHero, which uses -20. For example, a
        // rank-6 NoLogHero in JP gets "15r4" at (10, -445, -20).
        if (GData.CheckCountry_JP())
        {
            if (m_HeroData.cRank > 4 && m_HeroData.cRank < 7)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15r4", transform, new Vector3(10, -445, m_NewHeroList.Values.ToArray()[m_playIndex - 1] != NewHeroType.NoLogHero ? -40 : -20)));
            }
            else if (m_HeroData.cRank >= 7)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15r5", transform, new Vector3(10, -445, m_NewHeroList.Values.ToArray()[m_playIndex - 1] != NewHeroType.NoLogHero ? -40 : -20)));
            }
        }
        else if (GData.CheckCountry_TI())
        {
            if (m_HeroData.cRank == 4)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15r6", transform, new Vector3(10, -445, m_NewHeroList.Values.ToArray()[m_playIndex - 1] != NewHeroType.NoLogHero ? -40 : -20)));
            }
            else if (m_HeroData.cRank > 4)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15r7", transform, new Vector3(10, -445, m_NewHeroList.Values.ToArray()[m_playIndex - 1] != NewHeroType.NoLogHero ? -40 : -20)));
            }
        }
        else
        {
            if (m_HeroData.cRank == 4)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("14r4", transform, new Vector3(10, -445, m_NewHeroList.Values.ToArray()[m_playIndex - 1] != NewHeroType.NoLogHero ? -40 : -20)));
            }
            else if (m_HeroData.cRank > 4)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("14r5", transform, new Vector3(10, -445, m_NewHeroList.Values.ToArray()[m_playIndex - 1] != NewHeroType.NoLogHero ? -40 : -20)));
            }
        }

        yield return new WaitForSeconds(0.5f);
        // Heroes of rank 4 or higher also get the rare sound after the final wait.
        if (m_HeroData.cRank >= 4)
        {
            GData.soundManager.PlaySound("unit_rare", "ResDATA/SOUND", true);
        }

        // Clicks made during the sequence are ignored until this point.
        bCanClick = true;
    }

    /// <summary>
    /// Under JP or TI with rank 6 or higher, the review prompt replaces the advance when all of
    /// these hold: quest 1004 exists with cStep 2, nReviewTimes is below 3, string 170 exists and
    /// VOTE_BUTTON is set. The prompt's Yes and No handlers then do the advancing.
    /// </summary>
    void OnClick()
    {
        if (bCanClick)
        {
            bCanClick = false;

            if (GData.CheckCountry_JP() || GData.CheckCountry_TI())
            {
                if (m_HeroData.cRank >= 6)
                {
                    DB_QUEST_DATA rev;
                    if (GData.PlayerParams.m_QuestData.TryGetValue(1004u, out rev) &&
                        rev.cStep == 2 && GData.PlayerParams.m_SelfData.nReviewTimes < 3 &&
                        (_STRINGDATA_.GetString(170u)) != null &&
                        GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.VOTE_BUTTON))
                    {
                        StartCoroutine(clickFiveStarBtn());
                    }
                    else
                    {
                        // Advance rule: once m_playIndex reaches Count, the hero on screen was the
                        // last one. With three heroes, for example, the third SetData leaves the
                        // index at 3, so this click ends the sequence.
                        if (m_playIndex >= m_NewHeroList.Count)
                        {
                            if (m_EndCallBack != null)
                            {
                                m_EndCallBack();
                            }

                            DestroyImmediate(gameObject);
                        }
                        else
                        {
                            StartCoroutine(AnimFadeout());
                        }
                    }

                    // Returns so that the shared advance code below does not run a second time.
                    return;
                }
            }

            if (m_playIndex >= m_NewHeroList.Count)
            {
                if (m_EndCallBack != null)
                {
                    m_EndCallBack();
                }

                DestroyImmediate(gameObject);
            }
            else
            {
                StartCoroutine(AnimFadeout());
            }
        }
    }
    
    /// <summary>
    /// Fades the particles, sends the face off to x = 1024 and the info panel to -800, waits 0.3 s,
    /// then loads the next hero and replays once its picture is ready.
    /// </summary>
    private IEnumerator AnimFadeout()
    {
        GData.soundManager.PlaySound("click_page", "ResDATA/SOUND", true);

        // フレームアニメーションのフェードアウト
        foreach (GameObject obj in m_AnimList)
        {
            foreach (Transform tObj in obj.transform)
            {
                // Reuses a TweenAlpha on each particle child when one exists, otherwise adds one,
                // so repeated fades do not stack components.
                TweenAlpha obj_TA = tObj.gameObject.GetComponent<TweenAlpha>();
                if (obj_TA == null)
                    obj_TA = tObj.gameObject.AddComponent<TweenAlpha>();
                obj_TA.from = 1f;
                obj_TA.to = 0;
                obj_TA.duration = 0.3f;
                obj_TA.method = UITweener.Method.EaseOut;
                obj_TA.Reset();
                obj_TA.Play(true);
            }
        }

        // レア演出のフェードアウト
        if (m_HeroData.cRank >= 4 && m_AnimList.Count > 0)
        {
            // Slides the most recently spawned particle 800 units to the left along with the
            // panels.
            TweenPosition obj_TP = m_AnimList[m_AnimList.Count - 1].AddComponent<TweenPosition>();
            obj_TP.from = obj_TP.transform.localPosition;
            obj_TP.to = obj_TP.transform.localPosition + new Vector3(-800, 0, 0);
            obj_TP.duration = 0.3f;
            obj_TP.method = UITweener.Method.EaseOut;
            obj_TP.Reset();
            obj_TP.Play(true);
        }

        m_FaceObj_TP.from = m_FaceObj_TP.transform.localPosition;
        m_FaceObj_TP.to = new Vector3(1024, -400, 0);
        m_FaceObj_TP.duration = 0.3f;
        m_FaceObj_TP.method = UITweener.Method.EaseOut;
        m_FaceObj_TP.Reset();
        m_FaceObj_TP.Play(true);

        m_InfoObj_TP.from = new Vector3(0, 0, 0);
        m_InfoObj_TP.to = new Vector3(-800, 0, 0);
        m_InfoObj_TP.duration = 0.3f;
        m_InfoObj_TP.method = UITweener.Method.EaseOut;
        m_InfoObj_TP.Reset();
        m_InfoObj_TP.Play(true);

        yield return new WaitForSeconds(0.3f);

        // Callers reach this only when m_playIndex is below Count, so the index is in range.
        DB_HERO_DATA[] list = m_NewHeroList.Keys.ToArray();
        SetData(list[m_playIndex++]);

        // Waits frame by frame for SetIconCallBack before the replay, so the face is never
        // animated before it has been placed.
        while (!IsPrepareOK())
            yield return null;
        StartAnim(false);
    }

    private IEnumerator clickShareBtn()
    {
        yield break;
    }

    private IEnumerator clickFiveStarBtn()
    {
        // Downloads review.txt from the front URL and uses its text as the body of the yes/no
        // dialog.
        WWW www = new WWW(WWWResLoader.WWW_FRONTSTART_URL + "review.txt");
        yield return www;
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550f),
            www.text, clickFiveStarBtnYes, clickFiveStarNo, string.Empty, string.Empty, false, false, false, false);

        yield break;
    }

    /// <summary>
    /// Handles a replay requested through m_ReplayAnim once, then clears the flag.
    /// </summary>
    void LateUpdate()
    {
        if (m_ReplayAnim)
        {
            m_ReplayAnim = false;
            StartAnim(false);
        }
    }

    #endregion

#region Facebook

    /// <summary>
    /// Reports the share result with the current hero's lUniqID: cFBType is 1 on success and 3 on
    /// failure. The success branch reads through m_Self and not through this instance.
    /// </summary>
    public void FBShareCallBack(bool result)
    {
        if (result)
        {
            C2M_FBShare msg = new C2M_FBShare()
            {
                cShareType = 1,
                lValue = m_Self.m_NewHeroList.Keys.ToArray()[m_Self.m_playIndex - 1].lUniqID,
                cFBType = 1,
            };
            NetworkTask.PostPacket(msg);
        }
        else
        {
            C2M_FBShare msg = new C2M_FBShare()
            {
                cShareType = 1,
                lValue = m_NewHeroList.Keys.ToArray()[m_playIndex - 1].lUniqID,
                cFBType = 3,
            };
            NetworkTask.PostPacket(msg);
        }
    }
    
    void OnTimeout(bool bState, object param)
    {

    }

    /// <summary>
    /// Builds the text from the hero name and a rank string at id 136 plus the rank (rank 5 reads
    /// string 141). It then advances at once, without waiting for FBShareCallBack.
    /// </summary>
    void clickShareBtnYes()
    {
        _HERODATA_ heroData = m_HeroData;
        string Info = string.Format(_STRINGDATA_.GetString(204u), heroData.pName + "(" + _STRINGDATA_.GetString(136u + heroData.cRank) + ")");
        FBImplement.m_self.FBShareMessage(_STRINGDATA_.GetString(203u), Info, FBShareCallBack);

        if (m_playIndex >= m_NewHeroList.Count)
        {
            if (m_EndCallBack != null)
            {
                m_EndCallBack();
            }

            DestroyImmediate(gameObject);
        }
        else
        {
            StartCoroutine(AnimFadeout());
        }
    }

    /// <summary>
    /// Declining the share reports cFBType 2 for the current hero, then advances in the same way as
    /// a click.
    /// </summary>
    void clickShareBtnNo()
    {
        C2M_FBShare msg = new C2M_FBShare()
        {
            cShareType = 1,
            lValue = m_NewHeroList.Keys.ToArray()[m_playIndex - 1].lUniqID,
            cFBType = 2,
        };
        NetworkTask.PostPacket(msg);

        if (m_playIndex >= m_NewHeroList.Count)
        {
            if (m_EndCallBack != null)
            {
                m_EndCallBack();
            }

            DestroyImmediate(gameObject);
        }
        else
        {
            StartCoroutine(AnimFadeout());
        }
    }

    /// <summary>
    /// Opens the URL held in string 170, reports the accepted review with cShareType 6 and cFBType
    /// 4, then advances.
    /// </summary>
    void clickFiveStarBtnYes()
    {
		Application.OpenURL(_STRINGDATA_.GetString(170u));  
        C2M_FBShare msg = new C2M_FBShare()
        {
            cShareType = 6,
            lValue = 200113,
            cFBType = 4,
        };
        NetworkTask.PostPacket(msg);

        if (m_playIndex >= m_NewHeroList.Count)
        {
            if (m_EndCallBack != null)
            {
                m_EndCallBack();
            }

            DestroyImmediate(gameObject);
        }
        else
        {
            StartCoroutine(AnimFadeout());
        }
    }

    /// <summary>
    /// Declining the review reports cFBType 2 under cShareType 6, then advances.
    /// </summary>
    void clickFiveStarNo()
    {
        C2M_FBShare msg = new C2M_FBShare()
        {
            cShareType = 6,
            lValue = 200113,
            cFBType = 2,
        };
        NetworkTask.PostPacket(msg);

        if (m_playIndex >= m_NewHeroList.Count)
        {
            if (m_EndCallBack != null)
            {
                m_EndCallBack();
            }

            DestroyImmediate(gameObject);
        }
        else
        {
            StartCoroutine(AnimFadeout());
        }
    }

#endregion

    /// <summary>
    /// Ends the whole sequence wherever m_playIndex stands: the callback runs first, then the
    /// window is destroyed.
    /// </summary>
    void Skip(GameObject go)
    {
        if (m_EndCallBack != null)
        {
            m_EndCallBack();
        }

        DestroyImmediate(gameObject);
    }
}
