/*
 * Runs a picker that shows three MainHero entries on fixed slots, with the entry at index 0 of
 * m_AllMainHero in front, animated and described by the labels. A drag or an arrow click rotates
 * that list, then ChangeLeftOrRight moves every entry from where it stands to the slot of its new
 * index over 0.5 s. The enabled flag of m_EnableBtn serves as a busy lock: a move clears it, the
 * end of each animation sets it again, and the buttons and SelectMain return early while it is
 * off. SelectMain fades out everything except the front hero, blocks input, and hands the front
 * hero to m_SelectMainHero. ReEnter plays the same fade backwards and gives input back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;

public class SelectMainHeroWnd : MonoBehaviour
{
    public delegate void SelectMainHero(ProtoHero PHero);
    /// <summary>
    /// Called once the fade-out started by SelectMain ends, with the front hero's ProtoHero; when
    /// null, the fade finishes and nothing is notified.
    /// </summary>
    public SelectMainHero m_SelectMainHero;

    public GameObject m_DrawCardAllContents;
    public GameObject m_DragArea;
    public GameObject m_SelectBtn;
    /// <summary>
    /// Only its enabled state is read here, as the lock that keeps moves and selection from
    /// overlapping.
    /// </summary>
    public BoxCollider m_EnableBtn;
    public GameObject m_PreHeroBtn;
    public GameObject m_NextHeroBtn;

    public UISprite m_Black;
    public UISprite m_SpriteBrush;
    public UISprite m_SpriteSelectEffect;
    public UISprite m_SelectMainHeroTitle;
    public TweenPosition m_SpriteBrush_TP;
    public UILabel m_HeroComment;
    public TweenAlpha m_HeroComment_TA;
    public UILabel m_HeroName;
    public UILabel m_HeroCost;
    public UILabel m_HeroGroup;
    public UILabel m_Hp;
    public UILabel m_Atk;
    public UILabel m_Def;
    public UISprite m_HeroRank;
    public UISprite m_HeroPic;
    
    /// <summary>
    /// List order is slot order, so index 0 is always the front hero. Init assigns entries by
    /// index, so the list must already hold at least three items, or the List indexer throws.
    /// </summary>
    public List<MainHero> m_AllMainHero = new List<MainHero>();

    /// <summary>
    /// Built in SelectMain and reused by ReEnter, so fading back in restores exactly the set that
    /// was faded out.
    /// </summary>
    private List<UISprite> m_FadeOutSprites = new List<UISprite>();
    private List<UILabel> m_FadeOutLabels = new List<UILabel>();
    /// <summary>
    /// Filled once in Start; every collider in it is disabled during selection and enabled again by
    /// ReEnterAfterAnim.
    /// </summary>
    private List<BoxCollider> m_allBC = new List<BoxCollider>();
    /// <summary>
    /// The three slot tables are parallel by index: slot 0 sits centre-front at full size in white,
    /// and slots 1 and 2 sit right and left at 60% scale in grey.
    /// </summary>
    private Vector3[] m_StonePos = new Vector3[] { new Vector3(0f, 50f, -10f), new Vector3(260f, 280f, 0f), new Vector3(-260f, 280f, 0f) };
    private Vector3[] m_StoneScale = new Vector3[] { new Vector3(1f, 1f, 1f), new Vector3(0.6f, 0.6f, 1f), new Vector3(0.6f, 0.6f, 1f) };
    private Color[] m_StoneColor = new Color[] { Color.white, new Color(0.5f, 0.5f, 0.5f, 1f), new Color(0.5f, 0.5f, 0.5f, 1f) };

    /// <summary>
    /// Minimum horizontal drag, in local units, that counts as a swipe when released; anything
    /// shorter snaps back.
    /// </summary>
    private const float DRAGDIST_OFFSETS = 100f;
    private bool m_bInit;
    private bool m_bShow;
    /// <summary>
    /// Container position when the press began, used on release to measure how far it was dragged.
    /// </summary>
    private Vector3 m_PressedObjPos;
    private Vector3 m_HeroPicScale;

	/// <summary>
	/// Start also hooks the arrow buttons with +=, while Init assigns the drag, press and select
	/// handlers with =.
	/// </summary>
	void Start ()
    {
        // FadeOutAnim waits exactly this duration before fading in, so the brush slide ends before
        // the fade starts.
        m_SpriteBrush_TP.duration = 0.4f;

        // Passing true also collects colliders on inactive children, so selection blocks and
        // restores those as well.
        BoxCollider[] allBCs = GetComponentsInChildren<BoxCollider>(true);
        if (null != allBCs)
        {
            m_allBC = allBCs.ToList();
        }

        // The country checks run in order and the first match picks the title; any other country
        // falls back to the last atlas.
        if (GData.CheckCountry_TI())
        {
            m_SelectMainHeroTitle.LoadAndSetIconExbyAtlas("selecthero_ti", "uiWordForTI", true);
        }
        else if (GData.CheckCountry_CH())
        {
            m_SelectMainHeroTitle.LoadAndSetIconExbyAtlas("selecthero_ch", "uiWordForCH", true);
        }
        else if (GData.CheckCountry_JP())
        {
            m_SelectMainHeroTitle.LoadAndSetIconExbyAtlas("selecthero_JP", "uiWordForJP" , true);
        }
        else
        {
            m_SelectMainHeroTitle.LoadAndSetIconExbyAtlas("create_role_title", "uiWordForTW", true); 
        }
        
        UIEventListener.Get(m_PreHeroBtn).onClick += ChangeLeft;
        UIEventListener.Get(m_NextHeroBtn).onClick += ChangeRight;
	}

    /// <summary>
    /// Guarded by m_bInit so the heroes are created once, however often the window is shown.
    /// </summary>
    private void Init()
    {
        if (!m_bInit)
        {
            // Slot i gets iPicXid[i]: 1003 goes to the front slot, 1001 to the right and 1002 to
            // the left.
            uint[] iPicXid = {1003,1001,1002};
            m_HeroPicScale = m_HeroPic.transform.localScale;

            UIEventListener.Get(m_DragArea).onDrag = DragContent;
            UIEventListener.Get(m_DragArea).onPress = PressContent;
            UIEventListener.Get(m_SelectBtn).onClick = SelectMain;
            
            for (int i = 0; i < 3; i++)
            {
                m_AllMainHero[i] = MainHero.Create(m_DrawCardAllContents.transform, i+1);
                m_AllMainHero[i].SetData(iPicXid[i]);
                m_AllMainHero[i].Init();
                m_AllMainHero[i].transform.localPosition = m_StonePos[i];
                m_AllMainHero[i].transform.localScale = m_StoneScale[i];
                m_AllMainHero[i].ChangePicColor(m_StoneColor[i]);
                // Only the front hero animates; the other two are stopped.
                if (0 == i)
                {
                    m_AllMainHero[i].StartAnimate();
                }
                else
                {
                    m_AllMainHero[i].StopAnimate();
                }
            }

            ChangeTitle(m_AllMainHero[0].m_PHero);

            // Kept hidden until SelectMain's effect coroutine turns it on.
            m_SpriteSelectEffect.gameObject.SetActive(false);

            m_bInit = true;
        }
    }

    #region public Function
    /// <summary>
    /// Toggles from m_bShow, the last requested state, rather than from the object's active flag.
    /// </summary>
    public void ObjShow()
    {
        if (m_bShow)
        {
            ObjShow(false);
        }
        else
        {
            ObjShow(true);
        }
    }

    /// <summary>
    /// Showing activates the object first, then runs Init, which only does work the first time,
    /// then UpdateDate, whose body is empty. Hiding only deactivates.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            Init();

            UpdateDate();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }
    #endregion

    private void UpdateDate()
    {

    }

    #region 拖拉
    /// <summary>
    /// Only delta.x is applied, so the container slides horizontally and keeps its y and z.
    /// </summary>
    void DragContent(GameObject go, Vector2 delta)
    {
        OnDrag(delta);
    }

    void OnDrag(Vector2 delta)
    {
        m_DrawCardAllContents.transform.localPosition += new Vector3(delta.x, 0, 0);
    }

    /// <summary>
    /// Press-down records the start position. Release locks the buttons and then picks an animation
    /// from the distance. For example, a drag of -130 gives |−130| ≥ 100 and a left rotation, while
    /// a drag of +60 snaps back through BackToPoint.
    /// </summary>
    void PressContent(GameObject go, bool state)
    {
        if (state)
        {
            m_PressedObjPos = m_DrawCardAllContents.transform.localPosition;
        }
        else
        {
            m_EnableBtn.enabled = false;

            Vector3 Movement = m_DrawCardAllContents.transform.localPosition - m_PressedObjPos;
            if (Mathf.Abs(Movement.x) >= DRAGDIST_OFFSETS)
            {
                // A negative x, meaning a drag to the left, passes true, which moves the front
                // hero to the back of the list.
                StartCoroutine(ChangeLeftOrRight(Movement.x < 0));
            }
            else
            {
                StartCoroutine("BackToPoint");
            }
        }
    }

    /// <summary>
    /// Moves the container linearly from where it was released back to the origin over 0.5 s, then
    /// unlocks the buttons.
    /// </summary>
    IEnumerator BackToPoint()
    {
        Vector3 startPos = m_DrawCardAllContents.transform.localPosition;
        Vector3 movement = Vector3.zero - startPos;

        float fStartTime = Time.time;
        float fPlayTime = 0.5f;

        while (fStartTime + fPlayTime > Time.time)
        {
            // For example, 0.25 s after the start t is 0.5, so the container is halfway back.
            float t = (Time.time - fStartTime) / fPlayTime;
            m_DrawCardAllContents.transform.localPosition = startPos + movement * t;
            yield return new WaitForEndOfFrame();
        }

        // The loop exits before t reaches 1, so the exact end position is set here.
        m_DrawCardAllContents.transform.localPosition = startPos + movement;
        m_EnableBtn.enabled = true;

        yield break;
    }
    #endregion

    #region 左右移

    /// <summary>
    /// The lock is taken before the coroutine starts, so a second click rejected by the check above
    /// cannot start a second move.
    /// </summary>
    void ChangeLeft(GameObject go)
    {
        if (!m_EnableBtn.enabled)
        {
            return;
        }
        m_EnableBtn.enabled = false;

        StartCoroutine(ChangeLeftOrRight(true));
    }

    void ChangeRight(GameObject go)
    {
        if (!m_EnableBtn.enabled)
        {
            return;
        }
        m_EnableBtn.enabled = false;

        StartCoroutine(ChangeLeftOrRight(false));
    }


    /// <summary>
    /// Rotates the list first, then tweens the container back to the origin while each hero moves,
    /// scales and recolours toward the slot of its new index. The comment text fades out now and
    /// fades back in from ChangeTitle.
    /// </summary>
    IEnumerator ChangeLeftOrRight(bool bLeft)
    {
        PlayCommentTA(false);
        GData.soundManager.PlaySound("click_change", "ResDATA/SOUND", true);

        Vector3 startPos = m_DrawCardAllContents.transform.localPosition;
        Vector3 movement = Vector3.zero - startPos;
        if (bLeft)
        {
            // Left rotation: [A,B,C] becomes [B,C,A], so B moves to the front, C to the right slot
            // and A to the left.
            m_AllMainHero.Add(m_AllMainHero[0]);
            m_AllMainHero.RemoveAt(0);
        }
        else
        {
            // Right rotation: [A,B,C] becomes [C,A,B].
            m_AllMainHero.Insert(0, m_AllMainHero[m_AllMainHero.Count-1]);
            m_AllMainHero.RemoveAt(m_AllMainHero.Count-1);
        }

        // Start values are read after the rotation, so each entry tweens from where it stands now
        // toward its new slot.
        Vector3[] MainHeroStartPos = { m_AllMainHero[0].transform.localPosition, m_AllMainHero[1].transform.localPosition, m_AllMainHero[2].transform.localPosition };
        Vector3[] MainHeroStartScale = { m_AllMainHero[0].transform.localScale, m_AllMainHero[1].transform.localScale, m_AllMainHero[2].transform.localScale };
        Color[] MainHeroStartColor = {m_AllMainHero[0].m_HeroPic.color, m_AllMainHero[1].m_HeroPic.color, m_AllMainHero[2].m_HeroPic.color};

        float fStartTime = Time.time;
        float fPlayTime = 0.5f;
        while (fStartTime + fPlayTime > Time.time)
        {
            float t = (Time.time - fStartTime) / fPlayTime;

            m_DrawCardAllContents.transform.localPosition = startPos + movement * t;
            for (int i = 0; i < 3; i++)
            {
                m_AllMainHero[i].transform.localPosition = MainHeroStartPos[i] + (m_StonePos[i] - MainHeroStartPos[i]) * t;
                m_AllMainHero[i].transform.localScale = MainHeroStartScale[i] + (m_StoneScale[i] - MainHeroStartScale[i]) * t;
                m_AllMainHero[i].ChangePicColor(MainHeroStartColor[i] + (m_StoneColor[i] - MainHeroStartColor[i]) * t);
            }
            yield return new WaitForEndOfFrame();
        }

        // The loop stops short of t = 1, so the container and every hero are snapped to their
        // exact targets.
        m_DrawCardAllContents.transform.localPosition = startPos + movement;
        for (int i = 0; i < 3; i++)
        {
            m_AllMainHero[i].transform.localPosition = m_StonePos[i];
            m_AllMainHero[i].transform.localScale = m_StoneScale[i];
            m_AllMainHero[i].ChangePicColor(m_StoneColor[i]);

            if (0 == i)
            {
                m_AllMainHero[i].StartAnimate();
            }
            else
            {
                m_AllMainHero[i].StopAnimate();
            }
        }
        // The labels switch to the new front hero, and the lock opens only after all of it has
        // finished.
        ChangeTitle(m_AllMainHero[0].m_PHero);
        m_EnableBtn.enabled = true;

        yield break;
    }
    #endregion

    #region 英雄標題相關
    /// <summary>
    /// Fills the labels, picture, rank icon and comment from PHero. A group value not listed in the
    /// switch leaves the previous group text in place.
    /// </summary>
    private void ChangeTitle(ProtoHero PHero)
    {
        m_HeroName.text = PHero.XmlData.pName;
        m_HeroCost.text = PHero.XmlData.uCost.ToString();

        switch (PHero.GroupData.cGroup)
        {
            case (int)EBaseFlavor.Human:
                m_HeroGroup.text = _STRINGDATA_.GetString((uint)EUNITINFOSTRING.UNITINFOSTRING_GROUP1);
                break;

            case (int)EBaseFlavor.Beast:
                m_HeroGroup.text = _STRINGDATA_.GetString((uint)EUNITINFOSTRING.UNITINFOSTRING_GROUP2);
                break;

            case (int)EBaseFlavor.Knight:
                m_HeroGroup.text = _STRINGDATA_.GetString((uint)EUNITINFOSTRING.UNITINFOSTRING_GROUP3);
                break;

            case (int)EBaseFlavor.Mech:
                m_HeroGroup.text = _STRINGDATA_.GetString((uint)EUNITINFOSTRING.UNITINFOSTRING_GROUP4);
                break;

            case (int)EBaseFlavor.Ghost:
                m_HeroGroup.text = _STRINGDATA_.GetString((uint)EUNITINFOSTRING.UNITINFOSTRING_GROUP5);
                break;

            case (int)EBaseFlavor.NONE:
                m_HeroGroup.text = string.Empty;
                break;
        }

        // The picture name is the SD picture id plus "w-00". SetHeroIcon is given as the callback,
        // and PHero is passed along as the object it later receives.
        string idPicName = GData.PlayerParams.GetCharaSDPicID(PHero.uXID, PHero.bAwakeSDSet) + "w-00";
        string pSDpath = GData.PlayerParams.GetCharaPath(PHero.uXID, PHero.bAwakeSDSet);
        m_HeroPic.LoadAndSetIconExbyCharaSDPic(idPicName, pSDpath, SetHeroIcon, PHero, false, true);

        // Only the country check changes the atlas for the rank icon; the picture name comes from
        // the same lookup in both branches.
        if (GData.CheckCountry_TI())
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(TELRELIN.GameData._HERODATA_.GetPicName(PHero.XmlData.cRank,GData.GetCountryString()), "uiHeroBall", true);
        }
        else
        {
            m_HeroRank.LoadAndSetIconExbyAtlas(TELRELIN.GameData._HERODATA_.GetPicName(PHero.XmlData.cRank, GData.GetCountryString()), "ui_common01", true);
        }
        
        m_Hp.text = PHero.nHPMax.ToString();
        m_Atk.text = PHero.nATK.ToString();
        m_Def.text = PHero.nDEF.ToString();

        // The fade-in starts and the text is swapped in the same call, so the new hero's comment
        // is the one that fades in.
        PlayCommentTA(true);
        m_HeroComment.text = "    " + PHero.GroupData.pNormalDesc;
    }

    /// <summary>
    /// Both directions use the same tween and a 0.5 s duration; only from and to are swapped before
    /// it restarts.
    /// </summary>
    private void PlayCommentTA(bool bForward)
    {
        if (bForward)
        {
            m_HeroComment_TA.duration = 0.5f;
            m_HeroComment_TA.from = 0;
            m_HeroComment_TA.to = 1f;
        }
        else
        {
            m_HeroComment_TA.duration = 0.5f;
            m_HeroComment_TA.from = 1f;
            m_HeroComment_TA.to = 0f;
        }
        m_HeroComment_TA.Reset();
        m_HeroComment_TA.Play(true);
    }

    /// <summary>
    /// Does nothing unless the object is a ProtoHero; the picture names are worked out again from
    /// it.
    /// </summary>
    void SetHeroIcon(object obj)
    {
        ProtoHero PHero = obj as ProtoHero;
        if (null != PHero)
        {
            string idPicName = GData.PlayerParams.GetCharaSDPicID(PHero.uXID, PHero.bAwakeSDSet) + "w-00";
            string pSDpath = GData.PlayerParams.GetCharaPath(PHero.uXID, PHero.bAwakeSDSet);
            m_HeroPic.SetIconEx(idPicName, pSDpath, "ResDATA/MERC_PIC/" + pSDpath+ "/", true, true);
        
            // 0.8 of the picture's first scale (kept by Init), so every load shows it at the same size.
            m_HeroPic.transform.localScale = new Vector3(m_HeroPicScale.x*0.8f, m_HeroPicScale.y*0.8f, m_HeroPicScale.z);
            // The y position shifts by the group's nOffsetY at the same 0.8 ratio; for example,
            // nOffsetY 50 gives y = -345 - 40 = -385.
            m_HeroPic.transform.localPosition = new Vector3(-230.5f, -345f + (-PHero.GroupData.nOffsetY * 0.8f), -5f);
        }
    }
    #endregion

    #region 選擇
    /// <summary>
    /// Refused while a move is running. The fade lists start from the active child sprites and
    /// labels, then drop every sprite of the front hero, including inactive ones, and the black
    /// overlay and the select effect, which get their own handling.
    /// </summary>
    void SelectMain(GameObject Obj)
    {
        if (!m_EnableBtn.enabled)
        {
            return;
        }
        
        m_AllMainHero[0].StopAnimate();
        m_FadeOutSprites.Clear();
        m_FadeOutLabels.Clear();
        UISprite[] allSprite = GetComponentsInChildren<UISprite>();
        UILabel[] allLabel = GetComponentsInChildren<UILabel>();
        if (null != allSprite)
        {
            m_FadeOutSprites = allSprite.ToList() ;
            UISprite[] CharaExceptSprite = m_AllMainHero[0].GetComponentsInChildren<UISprite>(true);
            GData.soundManager.PlayVoice(m_AllMainHero[0].m_PHero.GroupData.pVList, m_AllMainHero[0].m_PHero.GroupData.pVPack,true);

            if (null != CharaExceptSprite)
            {
                foreach (UISprite item in CharaExceptSprite)
                {
                    m_FadeOutSprites.Remove(item);
                }
                
            }

            // m_Black is driven separately in FadeOutAnim at half the alpha of the other sprites.
            m_FadeOutSprites.Remove(m_Black);
            m_FadeOutSprites.Remove(m_SpriteSelectEffect);
        }
        if (null != allLabel)
        {
            m_FadeOutLabels = allLabel.ToList();
        }

        // Every collected collider is disabled, so nothing responds while the fade and the
        // callback run.
        foreach (BoxCollider bc in m_allBC)
        {
            bc.enabled = false;
        }

        // The fade-out and the select flash run in parallel; m_SelectMainHero is called only at
        // the end of the fade.
        StartCoroutine(FadeOutAnim(false));

        StartCoroutine("FadeOutSelectEffect");
    }
    #endregion


    /// <summary>
    /// Fades back in the same lists SelectMain built, after taking the brush out of them and
    /// sliding it in first.
    /// </summary>
    public void ReEnter()
    {
        StartCoroutine(FadeOutAnim(true));
    }

    void ReEnterAfterAnim()
    {
        m_AllMainHero[0].StartAnimate();
        foreach (BoxCollider bc in m_allBC)
        {
            bc.enabled = true;
        }
    }

    /// <summary>
    /// Fades from Time.realtimeSinceStartup, so Time.timeScale does not slow or stop it. Alpha runs
    /// from 1 to 0 when fading out, or 0 to 1 when fading in, over 1 s; for example, at t 0.4 of a
    /// fade-out, sprites sit at 0.6 and the black overlay at 0.3.
    /// </summary>
    IEnumerator FadeOutAnim(bool bPlayForward)
    {
        if (bPlayForward)
        {
            m_FadeOutSprites.Remove(m_SpriteBrush);
            m_SpriteBrush.alpha = 1f;
            m_SpriteBrush_TP.Reset();
            m_SpriteBrush_TP.Play(true);
            yield return new WaitForSeconds(m_SpriteBrush_TP.duration);
        }
    

        float fStartTime = Time.realtimeSinceStartup;
        float fPlayTime = 1f;

        while (fStartTime + fPlayTime >= Time.realtimeSinceStartup)
        {
            float t = (Time.realtimeSinceStartup - fStartTime) / fPlayTime;
            float fAlpha = bPlayForward ? t : 1f - t;
            foreach (UISprite spritObj in m_FadeOutSprites)
            {
                spritObj.alpha = fAlpha;
                // Set inside the sprite loop, so m_Black keeps its current alpha when
                // m_FadeOutSprites is empty.
                m_Black.alpha = fAlpha * 0.5f;
            }
            foreach (UILabel labelObj in m_FadeOutLabels)
            {
                labelObj.alpha = fAlpha;
            }

            yield return new WaitForEndOfFrame();
        }
        
        // The loop can end just short of the target, so the final alpha is applied exactly.
        float fFinalAlpha = bPlayForward ? 1f : 0;

        foreach (UISprite spritObj in m_FadeOutSprites)
        {
            spritObj.alpha = fFinalAlpha;
            m_Black.alpha = fFinalAlpha * 0.5f;
        }
        foreach (UILabel labelObj in m_FadeOutLabels)
        {
            labelObj.alpha = fFinalAlpha;
        }


        // Fading in restores the front hero's animation and the colliders. Fading out reports the
        // front hero through the callback.
        if (bPlayForward)
        {
            ReEnterAfterAnim();
        }
        else
        {
            if (null != m_SelectMainHero)
            {
                m_SelectMainHero(m_AllMainHero[0].m_PHero);
            }
        }
        yield break;
    }

    /// <summary>
    /// Flashes the select effect in over 0.2 s and out over 0.3 s on real time, then hides it
    /// again.
    /// </summary>
    IEnumerator FadeOutSelectEffect()
    {
        m_SpriteSelectEffect.gameObject.SetActive(true);
        
        float fStartTime = Time.realtimeSinceStartup;
        float fPlayTime = 0.2f;
        while (fStartTime + fPlayTime >= Time.realtimeSinceStartup)
        {
            float t = (Time.realtimeSinceStartup - fStartTime) / fPlayTime;
            m_SpriteSelectEffect.alpha = t;

            yield return new WaitForEndOfFrame();
        }
        
        fStartTime = Time.realtimeSinceStartup;
        fPlayTime = 0.3f;
        while (fStartTime + fPlayTime >= Time.realtimeSinceStartup)
        {
            float t = (Time.realtimeSinceStartup - fStartTime) / fPlayTime;
            m_SpriteSelectEffect.alpha = 1f-t;
            yield return new WaitForEndOfFrame();
        }

        m_SpriteSelectEffect.gameObject.SetActive(false);
        yield break;
    }
}
