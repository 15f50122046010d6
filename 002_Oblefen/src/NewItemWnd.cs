/*
 * Presents a list of newly gained items one at a time. SetData(List) shows the first xid and
 * advances m_playIndex, and StartAnim runs PlayAnim, which slides the item and info panels in,
 * spawns particles by rank and country, and finally allows a click. Each click fades the current
 * item out, shows the next and replays the animation. Once the list is used up the window calls
 * m_EndCallBack and destroys itself, and the skip button or, unless NewHandWnd.m_Self is set,
 * Escape end it the same way at any moment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TELRELIN.GameData;

/// <summary>
/// 新物品窗口
/// </summary>
public class NewItemWnd : GeneralWnd<NewItemWnd> 
{
    public delegate void EndCallBack();

    public TweenPosition m_ItemObj_TP;
    public TweenPosition m_InfoObj_TP;
    public UILabel m_ItemName;
    public UILabel m_ItemComment;
    public GameObject m_SkipBtn;
    public UISprite m_BackPic;

    public UISprite m_ItemPic;
    public UISprite m_ItemRankStar;
    public List<uint> m_GetItemsXid;
    public _ITEMDATA_ m_CurrentItem;

    private bool m_bInit = false;
    private bool m_bShow = false;
    /// <summary>
    /// Particle objects spawned by PlayAnim; they are faded by AnimFadeout and destroyed at the
    /// start of the next run.
    /// </summary>
    private List<GameObject> m_AnimList = new List<GameObject>();
    private bool m_bPrepareOK = false;

    public EndCallBack m_EndCallBack;
    /// <summary>
    /// Index of the next xid to show; it already points past the item on screen.
    /// </summary>
    private int m_playIndex;
    /// <summary>
    /// Set only after PlayAnim finishes and cleared on the first accepted click, so clicks during
    /// an animation or fade are ignored.
    /// </summary>
    private bool bCanClick = false;

    /// <summary>
    /// Set from outside to replay the current item's animation once on the next LateUpdate.
    /// </summary>
    public bool m_ReplayAnim = false;
    #region System

    /// <summary>
    /// 开始
    /// </summary>
    void Start () 
    {
        UIEventListener.Get(m_SkipBtn).onClick += Skip;
        if (GData.CheckCountry_JP())
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_JP", "ui_common01", true);
        }
        else if (GData.CheckCountry_TI())
        {
            m_BackPic.LoadAndSetIconExbyAtlas("m_BackPic_TI", "ui_common01", true);
        }else
        {
            m_BackPic.LoadAndSetIconExbyAtlas("back_btn_n", "ui_common01", true);
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update () 
    {
        if (Input.GetKeyDown(KeyCode.Escape) && null == NewHandWnd.m_Self)
        { 
            Skip(null);
        }
    }
    #endregion

    #region private
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init() 
    {
        if (!m_bInit) 
        {
            m_bInit = true;
        }  
    }
    #endregion

    #region Public
    //###########################Interface
    /// <summary>
    /// 切换显示/隐藏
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
    /// 显示/隐藏
    /// </summary>
    public void ObjShow(bool bShow) 
    {
        m_bShow = bShow;
        if (m_bShow)
        {
            if (!base.gameObject.activeSelf)
                base.gameObject.SetActive(true);  
            Init();
        }
        else 
        {
            if (base.gameObject.activeSelf)
                base.gameObject.SetActive(false); 
        }
    }

    public void SetData(List<uint> getItems)
    {
        m_playIndex = 0;
        m_GetItemsXid = getItems;
        // getItems must hold at least one xid. Reading index 0 leaves m_playIndex at 1, so for
        // three items the next two clicks show the second and third and the fourth click ends the
        // window.
        SetData(m_GetItemsXid.ToArray()[m_playIndex++]);
    }

    public void SetData( uint xid)
    {
        // The xid must exist in the item table, since every following line reads m_CurrentItem.
        m_CurrentItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(xid);

        m_ItemPic.LoadAndSetIconExbyItemIcon(m_CurrentItem.pIcon, m_CurrentItem.pPath, null, null);
        m_ItemName.text = m_CurrentItem.pName;
        m_ItemComment.text = m_CurrentItem.pComment;
        // The star sprite name is built from the rank, so rank 4 loads stars_big_s4.
        m_ItemRankStar.LoadAndSetIconExbyAtlas("stars_big_s" + (int)m_CurrentItem.cRank, "uiHeroBall", true);
        m_bPrepareOK = true;
    }

    public bool IsPrepareOK()
    {
        return m_bPrepareOK;
    }

    public void StartAnim(bool bFirst)
    {
        // Nothing plays until SetData has chosen an item.
        if (null == m_CurrentItem)
            return;

        StartCoroutine(PlayAnim( bFirst));
    }

    IEnumerator PlayAnim(bool bFirst)
    {
        // Clears particles from the previous run so replays do not stack them.
        if (0 < m_AnimList.Count)
        {
            foreach (GameObject obj in m_AnimList)
            {
                DestroyImmediate(obj);
            }
            m_AnimList.Clear();
        }

        // The info panel waits off to the left until the item has slid in.
        m_InfoObj_TP.transform.localPosition = new Vector3(-800, 0, 0);
        yield return new WaitForSeconds(0.5f);

        // The first item slides a short way from x -100 in 0.3 s; later items come from x -1024 in
        // 0.5 s. Counting every wait, clicks are accepted 1.5 s after start for the first item and
        // 1.7 s for later ones.
        if(bFirst)
        {
            m_ItemObj_TP.transform.localPosition = new Vector3(-100, 0, -10);
            m_ItemObj_TP.from = new Vector3(-100, 0, -10);
            m_ItemObj_TP.to = new Vector3(0, 0, -10);
            m_ItemObj_TP.duration = 0.3f;
            m_ItemObj_TP.method = UITweener.Method.EaseOut;
            m_ItemObj_TP.Reset();
            m_ItemObj_TP.Play(true);
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            m_ItemObj_TP.transform.localPosition = new Vector3(-1024, 10, -10);
            m_ItemObj_TP.from = new Vector3(-1024, 0, -10);
            m_ItemObj_TP.to = new Vector3(0, 0, -10);
            m_ItemObj_TP.duration = 0.5f;
            m_ItemObj_TP.method = UITweener.Method.EaseOut;
            m_ItemObj_TP.Reset();
            m_ItemObj_TP.Play(true);
            yield return new WaitForSeconds(0.4f);
        }

        m_AnimList.Add(DoorAnim.CreateParticle("14a", base.transform, Vector3.zero));
        yield return new WaitForSeconds(0.3f);

        m_InfoObj_TP.from = new Vector3(-800, 0, 0);
        m_InfoObj_TP.to = new Vector3(0, 0, 0);
        m_InfoObj_TP.duration = 0.3f;
        m_InfoObj_TP.method = UITweener.Method.EaseOut;
        m_InfoObj_TP.Reset();
        m_InfoObj_TP.Play(true);

        // Rank 3 or 4 and rank 5 and above each get a country-specific particle; ranks below 3 get
        // none.
        if (GData.CheckCountry_JP())
        {
            if (3 <= m_CurrentItem.cRank && m_CurrentItem.cRank <= 4)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15r4", base.transform, new Vector3(10, -445, -40)));
            }
            else if (m_CurrentItem.cRank >= 5)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15r5", base.transform, new Vector3(10, -445, -40)));
            }
        }
        else if (GData.CheckCountry_TI())
        {
            if (3 <= m_CurrentItem.cRank && m_CurrentItem.cRank <= 4)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15r6", base.transform, new Vector3(10, -445, -40)));
            }
            else if (m_CurrentItem.cRank >= 5)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("15r7", base.transform, new Vector3(10, -445, -40)));
            }
        }
        else
        {
            if (3 <= m_CurrentItem.cRank && m_CurrentItem.cRank <= 4)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("14r4", base.transform, new Vector3(10, -445, -40)));
            }
            else if (m_CurrentItem.cRank >= 5)
            {
                m_AnimList.Add(DoorAnim.CreateParticle("14r5", base.transform, new Vector3(10, -445, -40)));
            }
        }
        
        yield return new WaitForSeconds(0.5f);

        bCanClick = true;
    }

    #endregion

    /// <summary>
    /// Invoked by NGUI's OnClick message. When m_playIndex has reached the list's count the window
    /// ends; otherwise the next item is brought in.
    /// </summary>
    private void OnClick()
    {
        if (!bCanClick)
            return;

        bCanClick = false;

        if (m_playIndex >= m_GetItemsXid.Count)
        {
            if (m_EndCallBack != null)
            {
                m_EndCallBack();
            }
            DestroyImmediate(gameObject);
        }
        else
            StartCoroutine(AnimFadeout());
    }

    /// <summary>
    /// 开场后淡出
    /// </summary>
    IEnumerator AnimFadeout()
    {
        GData.soundManager.PlaySound("click_page", "ResDATA/SOUND", true);

        foreach(GameObject obj in m_AnimList)
        {
            // Only the direct children of each particle object get an alpha tween, added when
            // missing, running from 1 to 0 over 0.3 s.
            foreach (Transform tObj in obj.transform)
            {
                TweenAlpha obj_TA;
                obj_TA = tObj.gameObject.GetComponent<TweenAlpha>();
                if (null == obj_TA)
                    obj_TA = tObj.gameObject.AddComponent<TweenAlpha>();

                obj_TA.from = 1;
                obj_TA.to = 0;
                obj_TA.duration = 0.3f;
                obj_TA.method = UITweener.Method.EaseOut;
                obj_TA.Reset();
                obj_TA.Play(true);
            }
        }

        // The item continues off to the right from wherever it stands, while the info panel
        // returns to x -800.
        m_ItemObj_TP.from = m_ItemObj_TP.transform.localPosition;
        m_ItemObj_TP.to = new Vector3(1024, 0, -10);
        m_ItemObj_TP.duration = 0.3f;
        m_ItemObj_TP.method = UITweener.Method.EaseOut;
        m_ItemObj_TP.Reset();
        m_ItemObj_TP.Play(true);

        m_InfoObj_TP.from = new Vector3(0, 0, 0);
        m_InfoObj_TP.to = new Vector3(-800, 0, 0);
        m_InfoObj_TP.duration = 0.3f;
        m_InfoObj_TP.method = UITweener.Method.EaseOut;
        m_InfoObj_TP.Reset();
        m_InfoObj_TP.Play(true);

        yield return new WaitForSeconds(0.3f);

            // After the 0.3 s fade the next item is loaded and m_playIndex advances; the loop
            // waits until IsPrepareOK reports true before starting the non-first animation.
            SetData(m_GetItemsXid.ToArray()[m_playIndex++]);
            while (!IsPrepareOK())
            {
                yield return null;
            }
            StartAnim(false);
    }

    private void LateUpdate()
    {
        if (m_ReplayAnim)
        {
            m_ReplayAnim = false;
            StartAnim(false);
        }
    }

    //------------------------------------------
    // 按跳过按钮
    //------------------------------------------
    void Skip(GameObject go)
    {
        // Skipping ends the window the same way as the last click does, without waiting for any
        // animation.
        if (m_EndCallBack  != null)
        {
            m_EndCallBack();
        }
        DestroyImmediate(gameObject);
    }
}
