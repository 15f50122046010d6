/*
 * Chapter picker that cycles through a list of chapter pages with wraparound, driven by the
 * previous and next buttons or by a horizontal drag. Each page change moves m_nindex, records the
 * outgoing page in m_nextindex, and runs a coroutine that slides and cross-fades the two character
 * panels. m_bIsMoving blocks further changes until that coroutine finishes and refreshes the title
 * and description. SetData reads the current chapter type from the MapWnd2 window, and
 * SelectChapter writes the chosen one back. Start must run before any paging, since it sets the
 * wrap limit from the chapter count.
 */
using TELRELIN.GameData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapterSelectWnd : GeneralWnd<ChapterSelectWnd>
{
    public UILabel m_ChapterTitle;
    public UILabel m_ChapterDesc;
    public GameObject m_ChapterArea;
    public GameObject m_NextChapterBtn;
    public GameObject m_PreviousChapterBtn;
    public GameObject m_SelectChapterBtn;
    /// <summary>
    /// m_ChapterList, m_CharaPanelList and m_ObjStartPos are read with the same index, so each
    /// needs an entry for every chapter.
    /// </summary>
    public List<GameObject> m_ChapterList;
    public List<UIPanel> m_CharaPanelList;
    public List<Vector3> m_ObjStartPos;
    /// <summary>
    /// Index of the chapter now shown; it also picks the title and description strings as fixed
    /// base ids plus this index.
    /// </summary>
    private int m_nindex;
    /// <summary>
    /// Despite its name, holds the index of the page being moved away from during a change.
    /// </summary>
    private int m_nextindex;
    private int m_nindexLimit;
    private bool m_bIsMoving;
    /// <summary>
    /// Length in seconds of each page animation, 0.3 from the constructor.
    /// </summary>
    private float m_fMoveSpeed;

    public ChapterSelectWnd()
    {
        this.m_ChapterList = new List<GameObject>();
        this.m_CharaPanelList = new List<UIPanel>();
        this.m_ObjStartPos = new List<Vector3>();
        this.m_fMoveSpeed = 0.3f;
    }

    /// <summary>
    /// Backward animation: the outgoing page (Obj) slides 720 units right from its start and fades
    /// out, while the incoming page (FrontObj) slides in from 720 left of its start and fades in.
    /// At fFactor 0.5 the outgoing page sits 360 right at half alpha and the incoming one 360 left
    /// at half alpha.
    /// </summary>
    private IEnumerator DetailFrontPageEffect(GameObject Obj, GameObject FrontObj, Vector3 StartPos, Vector3 FrontStartPos, UIPanel Panel, UIPanel FrontPanel)
    {
        Vector3 movDis = new Vector3(720f, 0f, 0f);
        float fStartTime = Time.time;
        while ((Time.time - fStartTime) < this.m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / this.m_fMoveSpeed;
            Obj.transform.localPosition = StartPos + (movDis * fFactor);
            FrontObj.transform.localPosition = FrontStartPos - (movDis * (1f - fFactor));
            Panel.SetAlphaRecursive(1f * (1f - fFactor), false);
            FrontPanel.SetAlphaRecursive(1f * fFactor, false);
            yield return new WaitForEndOfFrame();
        }
        // The loop can exit before fFactor reaches 1, so the final positions and alphas are set
        // exactly here before the outgoing page is hidden.
        Obj.transform.localPosition = StartPos + movDis;
        FrontObj.transform.localPosition = FrontStartPos;
        Panel.SetAlphaRecursive(0f, false);
        FrontPanel.SetAlphaRecursive(1f, false);
        Obj.SetActive(false);
        // Labels change only once the motion ends, and then the guard is released.
        this.m_ChapterTitle.text = _STRINGDATA_.GetString((uint) (9631 + this.m_nindex));
        this.m_ChapterDesc.text = _STRINGDATA_.GetString((uint) (9641 + this.m_nindex));
        this.m_bIsMoving = false;
    }

    /// <summary>
    /// Forward animation, mirrored: the incoming page (Obj) enters from 720 right of its start and
    /// fades in, while the outgoing page (FrontObj) leaves to 720 left of its start and fades out.
    /// </summary>
    private IEnumerator DetailNextPageEffect(GameObject Obj, GameObject FrontObj, Vector3 StartPos, Vector3 FrontStartPos, UIPanel Panel, UIPanel FrontPanel)
    {
        Vector3 movDis = new Vector3(720f, 0f, 0f);
        float fStartTime = Time.time;
        while ((Time.time - fStartTime) < this.m_fMoveSpeed)
        {
            float fFactor = (Time.time - fStartTime) / this.m_fMoveSpeed;
            Obj.transform.localPosition = StartPos + (movDis * (1f - fFactor));
            FrontObj.transform.localPosition = FrontStartPos - (movDis * fFactor);
            Panel.SetAlphaRecursive(1f * fFactor, false);
            FrontPanel.SetAlphaRecursive(1f * (1f - fFactor), false);
            yield return new WaitForEndOfFrame();
        }
        Obj.transform.localPosition = StartPos;
        FrontObj.transform.localPosition = FrontStartPos - movDis;
        Panel.SetAlphaRecursive(1f, false);
        FrontPanel.SetAlphaRecursive(0f, false);
        FrontObj.SetActive(false);
        this.m_ChapterTitle.text = _STRINGDATA_.GetString((uint) (9631 + this.m_nindex));
        this.m_ChapterDesc.text = _STRINGDATA_.GetString((uint) (9641 + this.m_nindex));
        this.m_bIsMoving = false;
    }

    private void DragContent(GameObject go, Vector2 delta)
    {
        this.OnDrag(delta);
    }

    private void FrontPage(object obj)
    {
        if (!this.m_bIsMoving)
        {
            // Stepping back from index 0 wraps to the last chapter; with three chapters, 0 becomes
            // 2 and the outgoing page is 0.
            this.m_nindex--;
            this.m_nextindex = this.m_nindex + 1;
            if (this.m_nindex < 0)
            {
                this.m_nindex = this.m_nindexLimit - 1;
                this.m_nextindex = 0;
            }
            this.m_bIsMoving = true;
            // The incoming chapter object is activated before the animation starts.
            this.m_ChapterList[this.m_nindex].gameObject.SetActive(true);
            base.StartCoroutine(this.DetailFrontPageEffect(this.m_CharaPanelList[this.m_nextindex].gameObject, this.m_CharaPanelList[this.m_nindex].gameObject, this.m_ObjStartPos[this.m_nextindex], this.m_ObjStartPos[this.m_nindex], this.m_CharaPanelList[this.m_nextindex], this.m_CharaPanelList[this.m_nindex]));
        }
    }

    private void NextPage(object obj)
    {
        if (!this.m_bIsMoving)
        {
            // Stepping past the last chapter wraps to 0, with the last index as the outgoing page.
            this.m_nindex++;
            this.m_nextindex = this.m_nindex - 1;
            if (this.m_nindex >= this.m_nindexLimit)
            {
                this.m_nindex = 0;
                this.m_nextindex = this.m_nindexLimit - 1;
            }
            this.m_bIsMoving = true;
            this.m_ChapterList[this.m_nindex].gameObject.SetActive(true);
            base.StartCoroutine(this.DetailNextPageEffect(this.m_CharaPanelList[this.m_nindex].gameObject, this.m_CharaPanelList[this.m_nextindex].gameObject, this.m_ObjStartPos[this.m_nindex], this.m_ObjStartPos[this.m_nextindex], this.m_CharaPanelList[this.m_nindex], this.m_CharaPanelList[this.m_nextindex]));
        }
    }

    /// <summary>
    /// Each drag event with more than 10 units of horizontal motion turns one page: dragging left
    /// (negative x) goes forward, and dragging right goes back. The m_bIsMoving checks ignore
    /// further drag events until the animation ends, and nothing happens with one chapter or fewer.
    /// </summary>
    private void OnDrag(Vector2 Delta)
    {
        if (this.m_ChapterList.Count > 1)
        {
            if ((Delta.x < -10f) && !this.m_bIsMoving)
            {
                this.NextPage(null);
            }
            if ((Delta.x > 10f) && !this.m_bIsMoving)
            {
                this.FrontPage(null);
            }
        }
    }

    /// <summary>
    /// Maps index 0 to chapter type 1 and index 1 to type 2; any other index leaves the stored type
    /// unchanged. The map window is then told to change chapter, and BackKeys.self.PlayBack runs.
    /// </summary>
    private void SelectChapter(object obj)
    {
        switch (this.m_nindex)
        {
            case 0:
            {
                GeneralWnd<MapWnd2>.m_Self.m_Info.m_ChaputerType = 1;
                break;
            }
            case 1:
            {
                GeneralWnd<MapWnd2>.m_Self.m_Info.m_ChaputerType = 2;
                break;
            }
        }
        GeneralWnd<MapWnd2>.m_Self.OnChangeChaputer((GameObject) null);
        BackKeys.self.PlayBack(null);
    }

    /// <summary>
    /// Shows only the chapter that matches the map window's current type, covering the first two
    /// list entries, and sets the index to type minus one; for example, type 2 gives index 1 and
    /// the second pair of strings. Needs GeneralWnd&lt;MapWnd2&gt;.m_Self and at least two
    /// chapters.
    /// </summary>
    public void SetData()
    {
        this.m_ChapterList[0].SetActive(GeneralWnd<MapWnd2>.m_Self.m_Info.m_ChaputerType == 1);
        this.m_ChapterList[1].SetActive(GeneralWnd<MapWnd2>.m_Self.m_Info.m_ChaputerType == 2);
        this.m_nindex = GeneralWnd<MapWnd2>.m_Self.m_Info.m_ChaputerType - 1;
        this.m_ChapterTitle.text = _STRINGDATA_.GetString((uint) (9631 + this.m_nindex));
        this.m_ChapterDesc.text = _STRINGDATA_.GetString((uint) (9641 + this.m_nindex));
    }

    private void Start()
    {
        UIEventListener.Get(this.m_NextChapterBtn).onClick += new UIEventListener.VoidDelegate(this.NextPage);
        UIEventListener.Get(this.m_PreviousChapterBtn).onClick += new UIEventListener.VoidDelegate(this.FrontPage);
        UIEventListener.Get(this.m_SelectChapterBtn).onClick += new UIEventListener.VoidDelegate(this.SelectChapter);
        UIEventListener.Get(this.m_ChapterArea).onDrag += new UIEventListener.VectorDelegate(this.DragContent);
        // Paging controls appear only with more than one chapter; the same count becomes the wrap
        // limit used by FrontPage and NextPage.
        this.m_PreviousChapterBtn.SetActive(this.m_ChapterList.Count > 1);
        this.m_NextChapterBtn.SetActive(this.m_ChapterList.Count > 1);
        this.m_nindexLimit = this.m_ChapterList.Count;
    }
}
