/*
 * Drives a scroll panel in a hero detail window that rolls open and shut and turns between
 * info-section pages when the stick buttons are clicked. Both buttons go through PageChange. It
 * either rolls the scroll up (close coroutine), unrolls it (open coroutine), or slides the
 * sections sideways while StickRotating animates the stick. Each of these paths clears
 * m_StickIsRolling when it finishes, and clicks are ignored until then. SetOpenScroll sets the
 * final open or closed state without animation, and the coroutines call it when they end.
 * OnDisable saves the open flag to PlayerPrefs.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroDetailScrollWnd : GeneralWnd<HeroDetailScrollWnd>
{
    public UIPanel m_MainScroll;
    public GameObject[] m_InfoSections;
    public TweenPosition[] m_SectionTweenPos;
    public GameObject m_HeroAttribute;
    public TweenPosition m_HeroAttribute_TP;
    public GameObject m_ScrollBtnLeft;
    public GameObject m_ScrollBtnRight;
    public UISprite[] m_ScrollSticksL;
    public UISprite[] m_ScrollSticksR;
    public HeroDetailHeroWalk m_HeroWalk;
    public GameObject[] m_Arrow;
    public UIDragPanelContents m_PanelDrag;

    public GameObject m_TitleArea;
    public GameObject[] m_TitleAreaObj;
    public TweenPosition m_TitleArea_TP;

    bool m_bPlayAnim = false;
    [HideInInspector]
    public bool m_bOpen = false;
    /// <summary>
    /// Set only by SetOpenScroll, so OnDisable writes the preference only after SetOpenScroll has
    /// run at least once.
    /// </summary>
    bool m_bSave = false;
    [HideInInspector]
    public bool m_bChange = false;


    /// <summary>
    /// Local positions of the left stick button: ScrollStickL when fully open, ScrollStickR when
    /// rolled up; the coroutines lerp between the two.
    /// </summary>
    Vector3 ScrollStickL = new Vector3(-324f, -383f, -100f);
    Vector3 ScrollStickR = new Vector3(324f, -383f, -100f);
    Vector4 Main_ClipRange = new Vector4(0f, 0f, 638f, 430f); //!< MainScroll Clip Area 최대치


    /// <summary>
    /// Pages 1 to FindFinalPage() map to m_InfoSections[page - 1].
    /// </summary>
    int m_ThisPage = 1; // 0은 Scroll이 닫힌 상태이며 1이 디폴트!

	void Start()
    {
        UIEventListener.Get(m_ScrollBtnLeft).onClick = OnClickScrollBtnLeft;
        UIEventListener.Get(m_ScrollBtnRight).onClick = OnClickScrollBtnRight;

        // 스크롤스틱이 돌아가는 방식에 맞게 시작할때 봐바의 게임오브젝트를 모두 켜지는게 아니라 첫번째것만 켜야함
        for (int i = 0; i < m_ScrollSticksL.Length; ++i)
        {
            // m_ScrollSticksR is indexed with the left array's length, so both arrays need equal
            // length; StickRotating also uses frames 0 to 3.
            if (i == 0)
                continue;

            m_ScrollSticksL[i].gameObject.SetActive(false);
            m_ScrollSticksR[i].gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        // The value written is 1 for open and 0 for closed.
        if (m_bSave)
            PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_HERO_DETAIL_SCROLL, m_bOpen ? 1 : 0);
    }

    public void SetOpenScroll(bool bOpen)
    {
        SetOpenScroll(bOpen, true);
    }

    /// <summary>
    /// Sets the end state without animation. The coroutines pass bHeroWalk false because they
    /// already drove the hero walk at their start. Opening leaves m_ThisPage unchanged, while
    /// closing sets it to 0.
    /// </summary>
    public void SetOpenScroll(bool bOpen, bool bHeroWalk)
    {
        // The window's collider is enabled only while the scroll is open.
        m_Self.gameObject.GetComponent<Collider>().enabled = bOpen;

        if (bOpen)
        {
            // Arrows 0, 1 and 3 belong to the open state and arrow 2 to the closed state;
            // PageChange later recomputes arrow 3.
            m_Arrow[0].SetActive(true);
            m_Arrow[1].SetActive(true);
            m_Arrow[2].SetActive(false);
            m_Arrow[3].SetActive(true);
            
            m_MainScroll.gameObject.SetActive(true);
            m_MainScroll.clipRange = Main_ClipRange;
            m_ScrollBtnLeft.transform.localPosition = ScrollStickL;
            // Dragging starts on section 0, which is page 1.
            m_PanelDrag.draggablePanel = m_InfoSections[0].gameObject.GetComponent<UIDraggablePanel>();

            m_bOpen = true;

            if (bHeroWalk)
                m_HeroWalk.SetOpen();
        }
        else
        {
            m_Arrow[0].SetActive(false);
            m_Arrow[1].SetActive(false);
            m_Arrow[2].SetActive(true);
            m_Arrow[3].SetActive(false);

            m_MainScroll.gameObject.SetActive(false);
            // Rolled up, the left button sits at the right stick position and stays hidden until
            // OpenScrollCo shows it.
            m_ScrollBtnLeft.transform.localPosition = ScrollStickR;
            m_InfoSections[0].SetActive(false);
            m_TitleAreaObj[0].SetActive(false);
            m_TitleAreaObj[1].SetActive(false);
            m_HeroAttribute.SetActive(false);
            m_ScrollBtnLeft.SetActive(false);
            m_ThisPage = 0;

            m_bOpen = false;

            if (bHeroWalk)
                m_HeroWalk.SetBackType();
        }

        m_bSave = true;
    }

    System.Collections.IEnumerator OpenScrollCo()
    {
        m_MainScroll.gameObject.SetActive(true);
        m_ScrollBtnLeft.SetActive(true);
        m_Arrow[2].SetActive(false);

        m_HeroWalk.SetOpen();

        // Unrolls over 0.5 s. The clip width lerps from 0.1 to 638 and its center x is (638 -
        // width) / 2, which keeps the right edge at 319. For example, at t = 0.5 the width is
        // about 319 and x about 159.5, so the clip spans roughly 0 to 319. Meanwhile the stick
        // moves from x 324 to -324.
        float fStartTime = Time.time;
        float fPlayTime = 0.5f;
        while (fStartTime + fPlayTime > Time.time)
        {
            float t = (Time.time - fStartTime) / fPlayTime;
            
            Vector4 tempClip = Vector4.Lerp(new Vector4(Main_ClipRange.x, Main_ClipRange.y, 0.1f, Main_ClipRange.w),
                                            Main_ClipRange, t);
            m_MainScroll.clipRange = new Vector4((Main_ClipRange.z - tempClip.z) / 2, tempClip.y, tempClip.z, tempClip.w);
            m_ScrollBtnLeft.transform.localPosition = Vector3.Lerp(ScrollStickR, ScrollStickL, t);

            yield return new WaitForEndOfFrame();

        }

        // t stays below 1 inside the loop, so SetOpenScroll(true, false) sets the full clip and
        // the final stick position here, after the content is shown.
        m_InfoSections[0].SetActive(true);
        m_TitleAreaObj[0].SetActive(true);
        m_TitleAreaObj[1].SetActive(true);
        m_HeroAttribute.SetActive(true);

        SetOpenScroll(true, false);
        m_StickIsRolling = false;
    }


    System.Collections.IEnumerator CloseScrollCo()
    {
        // Content is hidden and the clip is reset to full first, so the roll-up starts from the
        // complete open frame. The hero walk switches one frame later.
        m_MainScroll.gameObject.SetActive(true);
        m_Arrow[0].SetActive(false);
        m_Arrow[1].SetActive(false);
        m_Arrow[3].SetActive(false);

        m_InfoSections[0].SetActive(false);
        m_TitleAreaObj[0].SetActive(false);
        m_TitleAreaObj[1].SetActive(false);
        m_HeroAttribute.SetActive(false);
        
        m_MainScroll.clipRange = Main_ClipRange;
        yield return new WaitForEndOfFrame();
        m_HeroWalk.SetBackType();

        float fStartTime = Time.time;
        float fPlayTime = 0.5f;
        while (fStartTime + fPlayTime > Time.time)
        {
            // t runs from 1 down to 0, so the open animation plays backwards and the left edge
            // closes toward the fixed right edge.
            float t = 1 - (Time.time - fStartTime) / fPlayTime;

            Vector4 tempClip = Vector4.Lerp(new Vector4(Main_ClipRange.x, Main_ClipRange.y, 0.1f, Main_ClipRange.w), 
                                            Main_ClipRange, t);
            m_MainScroll.clipRange = new Vector4((Main_ClipRange.z - tempClip.z) / 2, tempClip.y, tempClip.z, tempClip.w);
            m_ScrollBtnLeft.transform.localPosition = Vector3.Lerp(ScrollStickR, ScrollStickL, t);

            yield return new WaitForEndOfFrame();

        }

        m_ScrollBtnLeft.SetActive(false);
        // Sets m_ThisPage to 0 and the closed-state arrows.
        SetOpenScroll(false, false);
        m_StickIsRolling = false;
    }

    /// <summary>
    /// True while a page animation runs; the click handlers ignore input until it is cleared.
    /// </summary>
    bool m_StickIsRolling = false;
    System.Collections.IEnumerator StickRotating(bool reverse)
    {
        // Dragging is disabled on the current panel and on every section while the stick turns.
        m_PanelDrag.draggablePanel.enabled = false;
        foreach (var item in m_InfoSections)
        {
            item.GetComponent<UIDraggablePanel>().enabled = false;
        }

        var start = Time.time;
        // Forward turning starts at frame 1 and counts up, reverse starts at 3 and counts down.
        // last is 0 because Start leaves frame 0 visible.
        int part = reverse ? 3 : 1;
        int last = 0;

        while (true)
        {
            yield return new WaitForEndOfFrame();

            m_ScrollSticksL[last].gameObject.SetActive(false);
            m_ScrollSticksL[part].gameObject.SetActive(true);
            m_ScrollSticksR[last].gameObject.SetActive(false);
            m_ScrollSticksR[part].gameObject.SetActive(true);

            // Exits only when 0.32 s have passed and frame 0 is showing, so the stick always ends
            // on frame 0, which is what Start and the next rotation expect. This can take more
            // than one pass through the four frames.
            if (Time.time >= start + 0.32f && part == 0)
            {
                m_PanelDrag.draggablePanel.enabled = true;
                foreach (var item in m_InfoSections)
                {
                    item.GetComponent<UIDraggablePanel>().enabled = true;
                }
                m_StickIsRolling = false;
                yield break;
            }


            // Each frame holds about 0.08 s, so four frames take about 0.32 s plus the frame
            // waits.
            yield return new WaitForSeconds(0.08f);

            yield return new WaitForEndOfFrame();

            last = part;


            if (reverse)
            {
                part--;
                part = part < 0 ? 3 : part;
            }
            else
            {
                part++;
                part = part > 3 ? 0 : part;
            }
        }

    }

    ///////////////////////////////////////// Click Events ///////////////////////////////////

    public void OnClickScrollBtnLeft(GameObject go)
    {
        // flip 1 lowers the page, so the left button goes back and the right button goes forward.
        if (m_StickIsRolling) return;
        PageChange(1);
    }

    public void OnClickScrollBtnRight(GameObject go)
    {
        if (m_StickIsRolling) return;
        PageChange(-1);
    }

    public void PageChange(int flip)
    {
        m_StickIsRolling = true;

        // Adds 1 when the next page in the direction of travel is page 2 or 4 and its section is
        // inactive, so that page is skipped. Example: on page 1, pressing right (flip -1) targets
        // page 2; if m_InfoSections[1] is inactive, goFastBound is 1 and AfterPage is 1 + 2 = 3.
        int goFastBound = (!m_InfoSections[1].activeSelf && m_ThisPage + flip * -1 == 2 ? 1 : 0) + (!m_InfoSections[3].activeSelf && m_ThisPage + flip * -1 == 4 ? 1 : 0);

        var AfterPage = m_ThisPage + flip * (1 + goFastBound) * -1;

        // A target below 0 or past the last active section cancels the click and releases the
        // lock.
        if (AfterPage < 0 || AfterPage > FindFinalPage())
        {
            m_StickIsRolling = false;
            return;
        }

        // Arrow 0 is turned around and moved slightly once the page is past 1.
        if (AfterPage > 1)
        {
            m_Arrow[0].transform.localRotation = Quaternion.Euler(0, 180, 90);
            m_Arrow[0].transform.localPosition = new Vector3(-328, m_Arrow[0].transform.localPosition.y, m_Arrow[0].transform.localPosition.z);
        }
        else
        {
            m_Arrow[0].transform.localRotation = Quaternion.Euler(0, 0, 90);
            m_Arrow[0].transform.localPosition = new Vector3(-319, m_Arrow[0].transform.localPosition.y, m_Arrow[0].transform.localPosition.z);
        }

        // Reaching 0 from above rolls the scroll up, and reaching 1 from 0 unrolls it. Any other
        // move between open pages slides the sections.
        if (AfterPage == 0 && m_ThisPage > AfterPage)
        {
            StartCoroutine(CloseScrollCo());
            GeneralWnd<HeroDetailWnd>.m_Self.DetailOnUpOfWndAnim(true); // 스크롤을 끄면 DetailWnd를 펼칠때 동기화
        }
        else if (AfterPage == 1 && m_ThisPage < AfterPage)
        {
            StartCoroutine(OpenScrollCo());
            GeneralWnd<HeroDetailWnd>.m_Self.DetailOnUpOfWndAnim(false);
        }
        else if (AfterPage >= 1 && m_ThisPage > 0)
        {
            if (AfterPage > m_InfoSections.Length)
            {
                m_StickIsRolling = false;
                return;
            }

            // Moving forward (flip -1) turns the stick in reverse frame order.
            StartCoroutine(StickRotating(flip < 0 ? true : false));

            for (int i = 0; i < m_InfoSections.Length; ++i)
            {
                // Every section, the hero attribute block (moved together with section 0) and the
                // title area shift by flip * 720 over 0.5 s, so they move left when going forward.
                m_SectionTweenPos[i].from = m_InfoSections[i].transform.localPosition;
                m_SectionTweenPos[i].to = m_InfoSections[i].transform.localPosition + new Vector3(flip * 720f, 0, 0);
                m_SectionTweenPos[i].duration = 0.5f;
                m_SectionTweenPos[i].Reset();

                if (i == 0)
                {
                    m_HeroAttribute_TP.from = m_HeroAttribute.transform.localPosition;
                    m_HeroAttribute_TP.to = m_HeroAttribute.transform.localPosition + new Vector3(flip * 720f, 0, 0);
                    m_HeroAttribute_TP.duration = 0.5f;
                    m_HeroAttribute_TP.Reset();
                    m_HeroAttribute_TP.Play(true);

                }

                m_SectionTweenPos[i].Play(true);
            }

            m_TitleArea_TP.from = m_TitleArea.transform.localPosition;
            m_TitleArea_TP.to = m_TitleArea.transform.localPosition + new Vector3(flip * 720f, 0, 0);
            m_TitleArea_TP.duration = 0.5f;
            m_TitleArea_TP.Reset();
            m_TitleArea_TP.Play(true);
        }

        // Assigned only after the branches, because they compare the old page with the new one.
        m_ThisPage = AfterPage;

        //<! 최대 페이지를 구한이유가 m_ThisPage가 if문안에서 변경된다 
        //<! 변경된 변수로 LastPage를 변경하면 원하지 않는 값이 나오기때문에 함수를 밖으로 빼준다.
        if (m_ThisPage != 0)
            m_PanelDrag.draggablePanel = m_InfoSections[m_ThisPage - 1].GetComponent<UIDraggablePanel>();

        // Arrow 3 stays visible while a later active page exists.
        m_Arrow[3].SetActive(m_ThisPage < FindFinalPage());
    }

    /// <summary>
    /// The last page is the highest active section's index plus 1, so sections after it can't be
    /// reached. If none is active, it returns 1.
    /// </summary>
    public int FindFinalPage()
    {
        for (int i = m_InfoSections.Length - 1; i >= 0; --i)
            if (m_InfoSections[i].activeSelf)
                return i + 1;

        return 1;
    }
}
