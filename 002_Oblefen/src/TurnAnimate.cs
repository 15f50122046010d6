/*
 * Plays the battle turn banner. StartAnimate clears BattleWnd.bStarted, shows the own-side or
 * enemy label, and runs MyTurn or EnemyTurn as a coroutine. Each coroutine slides four text pieces
 * in from one side with staggered delays while the background fills from 0 to 1. It then snaps the
 * pieces to their rest positions, holds, and slides the whole banner out the far side. Finally it
 * hides the object and calls BattlePlay if BattleWnd's two control flags allow it. EnemyTurn is
 * MyTurn mirrored. With ANIMATE_DUR at 0.25 s, one run takes roughly 0.94 s.
 */
using UnityEngine;
using System.Collections;

public class TurnAnimate : MonoBehaviour
{
    /// <summary>
    /// Base time unit: every tween lasts this long, and every delay or wait is a fraction or
    /// multiple of it.
    /// </summary>
    public const float ANIMATE_DUR = 0.25f;
    public const float ANIMATE_WAIT = 0.25f;

    /// <summary>
    /// Set by Init. When it is null, the animation still plays but skips the bStarted and
    /// BattlePlay steps.
    /// </summary>
    public BattleWnd m_BattleWnd;

    public GameObject m_MainObj;
    public TweenPosition m_MainTweenPos;

    /// <summary>
    /// The background is filled by hand in the coroutines, not by a tween.
    /// </summary>
    public UIFilledSprite m_BGFill;

    public GameObject m_WhoObj;
    public TweenPosition m_WhoTweenPos;

    public GameObject m_MyObj;
    public GameObject m_EnemyObj;

    public GameObject m_SideObj;
    public TweenPosition m_SideTweenPos;

    public GameObject m_TurnAObj;
    public TweenPosition m_TurnATweenPos;
    public GameObject m_TurnBObj;
    public TweenPosition m_TurnBTweenPos;

    /// <summary>
    /// Rest positions of the banner and its four pieces, local to their parents.
    /// </summary>
    public static Vector3 vSelf = new Vector3(0f, 0f, 0f);

    public static Vector3 vWho = new Vector3(0f, 300f, 0f);
    public static Vector3 vSide = new Vector3(0f, 120f, 0f);

    public static Vector3 vTurnA = new Vector3(0.0f, -60f, 0f);
    public static Vector3 vTurnB = new Vector3(-10f, -220f, 0f);

    /// <summary>
    /// Horizontal distance each piece travels in from, and the distance the banner travels out by.
    /// </summary>
    public static Vector3 vOffset = new Vector3(720f, 0f, 0f);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(BattleWnd t_BattleWnd)
    {
        m_BattleWnd = t_BattleWnd;

        // All tweens start disabled, so nothing moves until a turn coroutine sets them up and
        // plays them.
        m_MainTweenPos.enabled = false;

        m_WhoTweenPos.enabled = false;
        m_SideTweenPos.enabled = false;
        m_TurnATweenPos.enabled = false;
        m_TurnBTweenPos.enabled = false;
    }

    public void StartAnimate(bool bLeft)
    {
        // Cleared before the banner plays. Only the end of the coroutine may call BattlePlay
        // again.
        if (m_BattleWnd != null) m_BattleWnd.bStarted = false;

        // bLeft selects the enemy banner; any other call shows the own-turn banner.
        if (bLeft)
        {
            // The object is activated before StartCoroutine because Unity cannot start a coroutine
            // on an inactive GameObject.
            NGUITools.SetActive(gameObject, true);
            m_MyObj.SetActive(false);
            m_EnemyObj.SetActive(true);
            StartCoroutine(EnemyTurn());
        }
        else
        {
            NGUITools.SetActive(gameObject, true);
            m_EnemyObj.SetActive(false);
            m_MyObj.SetActive(true);
            StartCoroutine(MyTurn());
        }
    }

    //背景進入 _ 自己的回合
    public IEnumerator MyTurn()
    {
        // Disables the exit tween from a previous run, so it cannot keep moving the banner after
        // it is reset to vSelf.
        m_MainTweenPos.enabled = false;

        //字進入
        m_MainObj.transform.localPosition = vSelf;

        // Each piece starts 720 units left of its rest position and slides right into place.
        m_WhoObj.transform.localPosition = vWho - vOffset;
        m_WhoTweenPos.ignoreTimeScale = false;
        m_WhoTweenPos.delay = 0.0f;
        m_WhoTweenPos.duration = ANIMATE_DUR;
        m_WhoTweenPos.from = vWho - vOffset;
        m_WhoTweenPos.to = vWho;
        m_WhoTweenPos.method = UITweener.Method.EaseInOut;
        m_WhoTweenPos.style = UITweener.Style.Once;
        m_WhoTweenPos.enabled = true;
        m_WhoTweenPos.Reset();
        m_WhoTweenPos.Play(true);

        m_SideObj.transform.localPosition = vSide - vOffset;
        m_SideTweenPos.ignoreTimeScale = false;
        // Staggered starts: Side at a quarter of ANIMATE_DUR, TurnA at a half, TurnB at three
        // quarters. With 0.25 s that is 0.0625, 0.125 and 0.1875 s, so TurnB lands at 0.4375 s.
        m_SideTweenPos.delay = ANIMATE_DUR / 4f;
        m_SideTweenPos.duration = ANIMATE_DUR;
        m_SideTweenPos.from = vSide - vOffset;
        m_SideTweenPos.to = vSide;
        m_SideTweenPos.method = UITweener.Method.EaseInOut;
        m_SideTweenPos.style = UITweener.Style.Once;
        m_SideTweenPos.enabled = true;
        m_SideTweenPos.Reset();
        m_SideTweenPos.Play(true);

        m_TurnAObj.transform.localPosition = vTurnA - vOffset;
        m_TurnATweenPos.ignoreTimeScale = false;
        m_TurnATweenPos.delay = ANIMATE_DUR / 2f;
        m_TurnATweenPos.duration = ANIMATE_DUR;
        m_TurnATweenPos.from = vTurnA - vOffset;
        m_TurnATweenPos.to = vTurnA;
        m_TurnATweenPos.method = UITweener.Method.EaseInOut;
        m_TurnATweenPos.style = UITweener.Style.Once;
        m_TurnATweenPos.enabled = true;
        m_TurnATweenPos.Reset();
        m_TurnATweenPos.Play(true);

        m_TurnBObj.transform.localPosition = vTurnB - vOffset;
        m_TurnBTweenPos.ignoreTimeScale = false;
        m_TurnBTweenPos.delay = (ANIMATE_DUR + ANIMATE_DUR / 2f) / 2f; ;
        m_TurnBTweenPos.duration = ANIMATE_DUR;
        m_TurnBTweenPos.from = vTurnB - vOffset;
        m_TurnBTweenPos.to = vTurnB;
        m_TurnBTweenPos.method = UITweener.Method.EaseInOut;
        m_TurnBTweenPos.style = UITweener.Style.Once;
        m_TurnBTweenPos.enabled = true;
        m_TurnBTweenPos.Reset();
        m_TurnBTweenPos.Play(true);


        // The fill follows elapsed time, clamped to 1, and updates once per fixed update. Setting
        // it to 1 after the loop ensures it ends full even if the last step stopped short of 1.
        m_BGFill.fillAmount = 0f;
        float fST = Time.time;
        while (fST + ANIMATE_DUR > Time.time)
        {
            // Halfway through, at 0.125 s into the 0.25 s loop, the fill is 0.5.
            float fAmount = (Time.time - fST) / ANIMATE_DUR;
            if (fAmount > 1.0f) fAmount = 1.0f;

            m_BGFill.fillAmount = fAmount;

            yield return new WaitForFixedUpdate();
        }
        m_BGFill.fillAmount = 1f;

        //--------------完全進入定格
        yield return new WaitForSeconds((ANIMATE_DUR + ANIMATE_DUR / 2f) / 2f);

        // The 0.25 s fill plus the 0.1875 s wait add up to 0.4375 s, when TurnB's tween ends. Each
        // tween is then stopped and its piece set exactly at rest, in case a tween fell short.
        m_WhoTweenPos.enabled = false;
        m_WhoObj.transform.localPosition = vWho;

        m_SideTweenPos.enabled = false;
        m_SideObj.transform.localPosition = vSide;

        m_TurnATweenPos.enabled = false;
        m_TurnAObj.transform.localPosition = vTurnA;

        m_TurnBTweenPos.enabled = false;
        m_TurnBObj.transform.localPosition = vTurnB;

        // Holds the finished banner for ANIMATE_DUR before it leaves.
        yield return new WaitForSeconds(ANIMATE_DUR);

        m_MainObj.transform.localPosition = vSelf;
        m_MainTweenPos.ignoreTimeScale = false;
        m_MainTweenPos.delay = 0.0f;
        m_MainTweenPos.duration = ANIMATE_DUR;
        m_MainTweenPos.from = vSelf;
        // The whole banner leaves to the right, the same direction the pieces entered.
        m_MainTweenPos.to = vSelf + vOffset;
        m_MainTweenPos.method = UITweener.Method.EaseInOut;
        m_MainTweenPos.style = UITweener.Style.Once;
        m_MainTweenPos.enabled = true;
        m_MainTweenPos.Reset();
        m_MainTweenPos.Play(true);

        yield return new WaitForSeconds(ANIMATE_DUR);

        // Hidden only after the exit slide's ANIMATE_DUR wait has passed.
        NGUITools.SetActive(gameObject, false);

        // Battle play restarts only if both bCanCtrlStart and bCtrlStart are set. Otherwise this
        // coroutine makes no call and bStarted stays false.
        if (m_BattleWnd != null && m_BattleWnd.bCanCtrlStart && m_BattleWnd.bCtrlStart)
        {
            m_BattleWnd.BattlePlay(true);
        }

        yield break;
    }

    //背景進入 _ 敵方的回合
    public IEnumerator EnemyTurn()
    {
        // Mirror of MyTurn from this point: same delays and waits, with the sign of vOffset
        // flipped.
        m_MainTweenPos.enabled = false;

        //字進入
        m_MainObj.transform.localPosition = vSelf;

        // Pieces start 720 units to the right and slide left into place.
        m_WhoObj.transform.localPosition = vWho + vOffset;
        m_WhoTweenPos.ignoreTimeScale = false;
        m_WhoTweenPos.delay = 0.0f;
        m_WhoTweenPos.duration = ANIMATE_DUR;
        m_WhoTweenPos.from = vWho + vOffset;
        m_WhoTweenPos.to = vWho;
        m_WhoTweenPos.method = UITweener.Method.EaseInOut;
        m_WhoTweenPos.style = UITweener.Style.Once;
        m_WhoTweenPos.enabled = true;
        m_WhoTweenPos.Reset();
        m_WhoTweenPos.Play(true);

        m_SideObj.transform.localPosition = vSide + vOffset;
        m_SideTweenPos.ignoreTimeScale = false;
        m_SideTweenPos.delay = ANIMATE_DUR / 4f;
        m_SideTweenPos.duration = ANIMATE_DUR;
        m_SideTweenPos.from = vSide + vOffset;
        m_SideTweenPos.to = vSide;
        m_SideTweenPos.method = UITweener.Method.EaseInOut;
        m_SideTweenPos.style = UITweener.Style.Once;
        m_SideTweenPos.enabled = true;
        m_SideTweenPos.Reset();
        m_SideTweenPos.Play(true);

        m_TurnAObj.transform.localPosition = vTurnA + vOffset;
        m_TurnATweenPos.ignoreTimeScale = false;
        m_TurnATweenPos.delay = ANIMATE_DUR / 2f;
        m_TurnATweenPos.duration = ANIMATE_DUR;
        m_TurnATweenPos.from = vTurnA + vOffset;
        m_TurnATweenPos.to = vTurnA;
        m_TurnATweenPos.method = UITweener.Method.EaseInOut;
        m_TurnATweenPos.style = UITweener.Style.Once;
        m_TurnATweenPos.enabled = true;
        m_TurnATweenPos.Reset();
        m_TurnATweenPos.Play(true);

        m_TurnBObj.transform.localPosition = vTurnB + vOffset;
        m_TurnBTweenPos.ignoreTimeScale = false;
        m_TurnBTweenPos.delay = (ANIMATE_DUR + ANIMATE_DUR / 2f) / 2f;
        m_TurnBTweenPos.duration = ANIMATE_DUR;
        m_TurnBTweenPos.from = vTurnB + vOffset;
        m_TurnBTweenPos.to = vTurnB;
        m_TurnBTweenPos.method = UITweener.Method.EaseInOut;
        m_TurnBTweenPos.style = UITweener.Style.Once;
        m_TurnBTweenPos.enabled = true;
        m_TurnBTweenPos.Reset();
        m_TurnBTweenPos.Play(true);


        // Same hand-driven fill as MyTurn, from 0 to 1 over ANIMATE_DUR.
        m_BGFill.fillAmount = 0f;
        float fST = Time.time;
        while (fST + ANIMATE_DUR > Time.time)
        {
            float fAmount = (Time.time - fST) / ANIMATE_DUR;
            if (fAmount > 1.0f) fAmount = 1.0f;

            m_BGFill.fillAmount = fAmount;

            yield return new WaitForFixedUpdate();
        }
        m_BGFill.fillAmount = 1f;

        //--------------完全進入定格
        yield return new WaitForSeconds((ANIMATE_DUR + ANIMATE_DUR / 2f) / 2f);

        // Snaps each piece to rest at 0.4375 s, as in MyTurn.
        m_WhoTweenPos.enabled = false;
        m_WhoObj.transform.localPosition = vWho;

        m_SideTweenPos.enabled = false;
        m_SideObj.transform.localPosition = vSide;

        m_TurnATweenPos.enabled = false;
        m_TurnAObj.transform.localPosition = vTurnA;

        m_TurnBTweenPos.enabled = false;
        m_TurnBObj.transform.localPosition = vTurnB;

        yield return new WaitForSeconds(ANIMATE_DUR);

        m_MainObj.transform.localPosition = vSelf;
        m_MainTweenPos.ignoreTimeScale = false;
        m_MainTweenPos.delay = 0.0f;
        m_MainTweenPos.duration = ANIMATE_DUR;
        m_MainTweenPos.from = vSelf;
        // Leaves to the left, opposite to MyTurn's exit.
        m_MainTweenPos.to = vSelf - vOffset;
        m_MainTweenPos.method = UITweener.Method.EaseInOut;
        m_MainTweenPos.style = UITweener.Style.Once;
        m_MainTweenPos.enabled = true;
        m_MainTweenPos.Reset();
        m_MainTweenPos.Play(true);

        yield return new WaitForSeconds(ANIMATE_DUR);

        NGUITools.SetActive(gameObject, false);

        // Same resume rule as MyTurn: both BattleWnd flags must be set before BattlePlay is
        // called.
        if (m_BattleWnd != null && m_BattleWnd.bCanCtrlStart && m_BattleWnd.bCtrlStart)
        {
            m_BattleWnd.BattlePlay(true);
        }

        yield break;
    }
}
