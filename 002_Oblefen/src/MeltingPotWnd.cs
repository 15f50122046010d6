/*
 * Lets the player pick up to ten heroes and either melt them into melting-pot experience, paid
 * with money or points, or sell them for money and charm, with m_IsSell choosing the mode.
 * ObjShow, MoveToEXPBlock and MoveToMoneyBlock reset the window through Init or InitForMoneyBlock,
 * which close the pot instantly and then play the opening animation. The hero picker, or
 * GetNeedChara's auto-pick, hands a list to SetSelectHero, which redraws the slots and previews
 * the gain. A confirmation dialog then posts C2M_EatHero or C2M_FireHero after saving the
 * pre-request values in m_nTempExp and m_nTempMoney. When AfterM2C_EatHero is called, the closing
 * animation counts the labels up from those saved values to the current player values, then
 * reopens the pot; m_bPlayingAnim blocks mode switches while this runs.
 */
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.Network;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Start wires the click handlers once, while ObjShow can call Init or InitForMoneyBlock on every
/// show, so all per-visit state is reset there rather than in Start.
/// </summary>
public class MeltingPotWnd : MonoBehaviour
{
    /// <summary>
    /// Caps the picker's selection, appears in the "n/10" count label, limits the auto-pick, and in
    /// melting mode is the size an attribute group must exceed to be picked alone.
    /// </summary>
    private const int MAX_SELECT_NUM = 10;

    /// <summary>
    /// Only element 1 is used here: it is the clickable slot area that opens the picker, and it is
    /// shown or hidden together with the pot.
    /// </summary>
    public GameObject[] m_Section;
    /// <summary>
    /// Two objects shown in melting mode; InitForMoneyBlock reads m_MeltingMoneyObject's active
    /// state to decide whether the pot needs a full reset.
    /// </summary>
    public GameObject[] m_MeltingEXPObject;
    public GameObject[] m_MeltingMoneyObject;
    public UIPanel m_SectionPanel;
    /// <summary>
    /// m_HeroFace, m_HeroBallBg, m_HeroBallJobOutLine, m_HeroLv and m_HeroLvIcon are indexed in
    /// parallel by slot; SetSelectHero loops to m_HeroFace.Length, so the others must be at least
    /// as long.
    /// </summary>
    public UISprite[] m_HeroFace;
    public UISprite[] m_HeroBallBg;
    public UISprite[] m_HeroBallJobOutLine;
    public UILabel[] m_HeroLv;
    /// <summary>
    /// The open animation addresses elements 0 to 3, so at least four steam objects are needed.
    /// </summary>
    public GameObject[] m_SteamObjs;
    public GameObject[] m_HeroLvIcon;


    /// <summary>
    /// The two halves of the pot, moved between the open and close positions below.
    /// </summary>
    public UISprite m_TheEightL;
    public UISprite m_TheEightR;
    public GameObject m_SummonBtn;
    public GameObject m_MoneyBlockBtn;
    public GameObject m_MeltingPotBtn;
    public GameObject m_ItemMeltingpotBtn;

    public UILabel m_LabelExp;
    public UILabel m_HeroNum;
    /// <summary>
    /// m_ExpBar shows the stored experience and m_ExpBarPreview the experience after the selected
    /// heroes are melted.
    /// </summary>
    public UISprite m_ExpBar;
    public UISprite m_ExpBarPreview;
    public UIImageButton m_MoneyBtn;
    public UIImageButton m_PointBtn;
    public UILabel m_MoneyLabel;
    public UILabel m_PointLabel;

    public UILabel m_LabelMoney;
    public UILabel m_LabelCharm;
    public UIImageButton m_SellBtn;

    /// <summary>
    /// Auto-pick button, shown only while the pot is open and hidden as soon as the closing
    /// animation starts.
    /// </summary>
    public UIImageButton m_GetNeedBtn;

    /// <summary>
    /// Played forward when the pot closes and backward at the midpoint of the count-up, so the glow
    /// fades in and then out.
    /// </summary>
    public TweenAlpha m_PotLight;



    /// <summary>
    /// The open positions are mirrored at x = ±259; the closed ones cross past the center, with the
    /// left half at +54 and the right half at -54.
    /// </summary>
    private Vector3 m_TheEightLLocPos_Open = new Vector3(-259, 186, 0);
    private Vector3 m_TheEightLLocPos_Close = new Vector3(54, 186, 0);

    private Vector3 m_TheEightRLocPos_Open = new Vector3(259, 186, 0);
    private Vector3 m_TheEightRLocPos_Close = new Vector3(-54, 186, 0);

    //keep tweeners for garbage collection
    private List<UITweener> m_GC_Tweener = new List<UITweener>();

    //base is 720*408
    private Vector4 m_clipRange = new Vector4(0, -23, 720, 408);

    /// <summary>
    /// false means melting mode and true means sell mode; the value selects the picker filter, the
    /// count-up branch and the auto-pick rules.
    /// </summary>
    private bool m_IsSell = false;
    /// <summary>
    /// Costs shown on the money and point buttons and inserted into the melting confirmation text;
    /// both are set in SetPrice.
    /// </summary>
    private int m_nMoneyPrice = 0;
    private int m_nPointPrice = 0;
    /// <summary>
    /// Totals for the current selection, computed in SetSelectHero and used by the sell preview and
    /// the sell confirmation text.
    /// </summary>
    private int m_nGetMoney = 0;
    private int m_nGetCharm = 0;
    //保存熔炼前熔炼炉中的熔炼经验，为了接受网络协议后替身动画用
    private int m_nTempExp = 0;
    //保存熔炼前交易币和魅力值，为了接受网络协议后替身动画用
    private int m_nTempMoney = 0;

    /// <summary>
    /// Shop entry looked up by id in SetPrice; its price becomes the point cost, and a missing
    /// entry gives a cost of 0.
    /// </summary>
    private DB_SHOP_ITEM_DATA m_pointData = null;

    /// <summary>
    /// At most one confirmation dialog is kept; any earlier one is destroyed before a new one is
    /// created.
    /// </summary>
    private AlertYesNo m_AlertYesNoWnd = null;

    public HeroSelectWnd_Ver2 m_HeroSelectWnd = null;

    /// <summary>
    /// Can be null; the picker callback replaces it with its own list, while GetNeedChara fills it
    /// in place.
    /// </summary>
    private List<DB_HERO_DATA> m_SelectHero = null;

    /// <summary>
    /// Set before an open or close coroutine starts and cleared when it finishes; while set,
    /// OnClickTheEight, MoveToEXPBlock and MoveToMoneyBlock do nothing.
    /// </summary>
    private bool m_bPlayingAnim = false;

    /// <summary>
    /// Written only by SwitchPot; it gates OnClickTheEight and GetNeedChara.
    /// </summary>
    private bool m_bPotOpen = false;

    /// <summary>
    /// Registers handlers, which Start does once per component, so repeated Init calls do not stack
    /// them.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_MoneyBtn.gameObject).onClick += OnClickMoneyBtn; 
		UIEventListener.Get(m_PointBtn.gameObject).onClick += OnClickPointBtn; 
        // Clicking the slot area opens the hero picker.
        UIEventListener.Get(m_Section[1].gameObject).onClick += SelectHero;
        UIEventListener.Get(m_SummonBtn.gameObject).onClick += OpenDrawCardWnd;
        UIEventListener.Get(m_SellBtn.gameObject).onClick += SellHeros;
        UIEventListener.Get(m_MoneyBlockBtn).onClick += MoveToMoneyBlock;
        UIEventListener.Get(m_MeltingPotBtn).onClick += MoveToEXPBlock;
        UIEventListener.Get(m_ItemMeltingpotBtn).onClick += MoveToItemMeltingPot;
        UIEventListener.Get(m_GetNeedBtn.gameObject).onClick += GetNeedChara;

        // Keeps the glow tween from playing until the closing animation enables it.
        m_PotLight.enabled = false;
    }

    /// <summary>
    /// Hiding the window mid-animation would otherwise leave the steam tween components on their
    /// objects.
    /// </summary>
    void OnDisable()
    {
        RemoveTweener();
    }

    /// <summary>
    /// Entries that have already been destroyed compare equal to null under Unity's overloaded ==,
    /// so later passes skip them.
    /// </summary>
    void RemoveTweener()
    {
        foreach (UITweener tw in m_GC_Tweener)
        {
            if (tw != null)
            {
                Destroy(tw);
            }
        }
    }

    /// <summary>
    /// Resets the window for melting mode: the pot snaps shut, the selection is cleared, the EXP
    /// widgets are shown, and the opening animation starts. SwitchPot(false) and clearing
    /// m_bPlayingAnim must run before OnClickTheEight, which returns early if the pot is open or an
    /// animation is flagged.
    /// </summary>
    public void Init()
    {
        m_GetNeedBtn.gameObject.SetActive(false);
        SwitchPot(false);
        // An empty list clears every slot and computes a zero preview, and it leaves the labels
        // set just below untouched.
        SetSelectHero(new List<DB_HERO_DATA>());
        SetPrice();
        m_bPlayingAnim = false;
        m_HeroNum.text = "0/" + MAX_SELECT_NUM;
        m_LabelExp.text = GData.PlayerParams.m_SelfData.nMeltingPotExp + "/" + GData.PlayerParams.GetMaxMelitingPotExp();
        // The fill is the stored value divided by the maximum; for example, 300 of 1200 gives
        // 0.25.
        m_ExpBar.fillAmount = ((float)GData.PlayerParams.m_SelfData.nMeltingPotExp) / ((float)GData.PlayerParams.GetMaxMelitingPotExp());

        // In tutorial group 39, before the battle-lose flag is set, play index 5 shows the pot as
        // empty regardless of the stored value.
        if (null != NewHandWnd.m_Self && null != NewHandWnd.m_Self.m_Group && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_BATTLE_LOSE)
            && NewHandWnd.m_Self.m_Group[1].uGroup == 39)
        {
            if (NewHandWnd.m_Self.m_uPlayIndex == 5)
            {
                m_LabelExp.text = "0" + "/" + GData.PlayerParams.GetMaxMelitingPotExp();
                m_ExpBar.fillAmount = ((float)0) / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
            }  
        }
        m_ExpBarPreview.gameObject.SetActive(false);

        foreach (GameObject obj in m_SteamObjs)
        {
            obj.SetActive(false);
        }

        // The empty branch suppresses guide 15 during that tutorial; otherwise the guide is shown
        // until the FIRST_EAT_HERO flag is set.
        if (null != NewHandWnd.m_Self && null != NewHandWnd.m_Self.m_Group && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_BATTLE_LOSE)
            && NewHandWnd.m_Self.m_Group[1].uGroup == 39)
        {
        }
        else
        {
            if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EAT_HERO))
            {
                NewHandWnd.ShowNewHand(15);
            }
        }
        NGUITools.SetActive(m_MeltingEXPObject[0], true);
        NGUITools.SetActive(m_MeltingEXPObject[1], true);
        NGUITools.SetActive(m_MeltingMoneyObject[0], false);
        NGUITools.SetActive(m_MeltingMoneyObject[1], false);
        m_SummonBtn.SetActive(true);

        m_IsSell = false;
        // Starts the opening animation; the argument is not read.
        OnClickTheEight(null);
    }

    /// <summary>
    /// Switches to sell mode. If the money objects are already visible, the pot keeps its state and
    /// is not reopened. ObjShow hides them first, and MoveToMoneyBlock only runs from melting mode,
    /// so both of those paths get the full reset.
    /// </summary>
    public void InitForMoneyBlock()
    {
        bool bInitPot = !m_MeltingMoneyObject[0].activeSelf && !m_MeltingMoneyObject[1].activeSelf;
        m_GetNeedBtn.gameObject.SetActive(false);
        if (bInitPot)
            SwitchPot(false);

        SetSelectHero(new List<DB_HERO_DATA>());
        m_bPlayingAnim = false;
        m_HeroNum.text = "0/" + MAX_SELECT_NUM;

        // Plain values replace any leftover "+ (gain)" preview text.
        m_LabelMoney.text = GData.PlayerParams.m_SelfData.nMoney.ToString();
        m_LabelCharm.text = GData.PlayerParams.m_SelfData.nCharms.ToString();

        foreach (GameObject obj in m_SteamObjs)
        {
            obj.SetActive(false);
        }

        if (bInitPot)
            OnClickTheEight(null);

        if (null != NewHandWnd.m_Self && null != NewHandWnd.m_Self.m_Group && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_BATTLE_LOSE)
            && NewHandWnd.m_Self.m_Group[1].uGroup == 39)
        {
        }
        else
        {
            if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EAT_HERO))
            {
                NewHandWnd.ShowNewHand(15);
            }
        }
        NGUITools.SetActive(m_MeltingEXPObject[0], false);
        NGUITools.SetActive(m_MeltingEXPObject[1], false);
        NGUITools.SetActive(m_MeltingMoneyObject[0], true);
        NGUITools.SetActive(m_MeltingMoneyObject[1], true);
        // Set last; SelectHero and GetNeedChara read the flag to choose their filters.
        m_IsSell = true;
    }

    /// <summary>
    /// Snaps the pot to a state with no animation. Only the open state restores the full clip
    /// range; the closed state hides the slot area.
    /// </summary>
    void SwitchPot(bool bOpen)
    {
        m_bPotOpen = bOpen;

        if (m_bPotOpen)
        {
            m_TheEightL.transform.localPosition = m_TheEightLLocPos_Open;
            m_TheEightR.transform.localPosition = m_TheEightRLocPos_Open;
            m_SectionPanel.clipRange = m_clipRange;
            if (!m_Section[1].gameObject.activeSelf)
            {
                m_Section[1].gameObject.SetActive(true);
            }
        }
        else
        {
            m_TheEightL.transform.localPosition = m_TheEightLLocPos_Close;
            m_TheEightR.transform.localPosition = m_TheEightRLocPos_Close;
            if (m_Section[1].gameObject.activeSelf)
            {
                m_Section[1].gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Only opens the pot; clicks are ignored while an animation runs or the pot is already open.
    /// </summary>
    void OnClickTheEight(GameObject go)
    {
        if (m_bPlayingAnim) return;

        if (m_bPotOpen)
        {
            return;
        }

        m_bPlayingAnim = true;

        StartCoroutine(OnClickTheEightCo(true));
    }

    /// <summary>
    /// Runs the open or close sequence, then applies the final state with SwitchPot, clears
    /// m_bPlayingAnim and destroys the tweens. Open: steam puffs fly out, and the halves slide to 7
    /// units past the open position and settle back. Close: the halves slide shut, the glow plays,
    /// and the labels count up over 24 frames; each close then chains a reopen through
    /// OpenEightAgain.
    /// </summary>
    IEnumerator OnClickTheEightCo(bool bOpen)
    {

        GData.soundManager.PlayFacilitieOpen();

        // Hides every puff first, so no leftover from an earlier run stays visible.
        foreach (GameObject obj in m_SteamObjs)
        {
            obj.SetActive(false);
        }

        if (bOpen) //八卦炉打开的动画
        {
            m_SteamObjs[0].SetActive(true);
            m_SteamObjs[1].SetActive(true);
            //创建炉火
            for (int i = 0; i < 4; ++i)
            {
                m_SteamObjs[i].SetActive(true);

                // Each open adds three new tween components to each puff; they go into
                // m_GC_Tweener so RemoveTweener can destroy them when the coroutine ends.
                TweenPosition TP_Obj = m_SteamObjs[i].gameObject.AddComponent<TweenPosition>();
                TweenAlpha TA_Obj = m_SteamObjs[i].gameObject.AddComponent<TweenAlpha>();
                TweenScale TS_Obj = m_SteamObjs[i].gameObject.AddComponent<TweenScale>();

                // Puffs fade out over 1 s while they keep growing for 1.5 s.
                TP_Obj.duration = 1.0f;
                TA_Obj.from = 1.0f;
                TA_Obj.to = 0.0f;
                TA_Obj.duration = 1.0f;
                TS_Obj.from = new Vector3(0.5f, 0.5f, 1.0f);
                TS_Obj.duration = 1.5f;

                // The puffs form mirrored left and right pairs. Pair 0/1 sits at z 0 and stretches
                // taller; pair 2/3 starts 20 units further in at z -1 and scales evenly. Every
                // puff travels 300 units outward and 300 up.
                if (i == 0)
                {
                    TP_Obj.from = new Vector3(-200, 140, 0);
                    TP_Obj.to = new Vector3(-500, 440, 0);

                    TS_Obj.to = new Vector3(4.0f, 6.0f, 4.0f);
                }
                else if (i == 1)
                {
                    TP_Obj.from = new Vector3(200, 140, 0);
                    TP_Obj.to = new Vector3(500, 440, 0);

                    TS_Obj.to = new Vector3(4.0f, 6.0f, 4.0f);
                }
                else if (i == 2)
                {
                    TP_Obj.from = new Vector3(-180, 140, -1);
                    TP_Obj.to = new Vector3(-480, 440, -1);

                    TS_Obj.to = new Vector3(4.0f, 4.0f, 4.0f);
                }
                else if (i == 3)
                {
                    TP_Obj.from = new Vector3(180, 140, -1);
                    TP_Obj.to = new Vector3(480, 440, -1);

                    TS_Obj.to = new Vector3(4.0f, 4.0f, 4.0f);
                }

                // Placing the puff at its start point before the first frame keeps it from showing
                // at its old position.
                m_SteamObjs[i].transform.localPosition = TP_Obj.from;
                m_GC_Tweener.Add(TP_Obj);
                m_GC_Tweener.Add(TA_Obj);
                m_GC_Tweener.Add(TS_Obj);

                // Yields after each odd index, giving 0.1 s between the two pairs.
                if (i % 2 == 1)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }

            yield return new WaitForSeconds(0.2f);
            // The slot area and the auto-pick button appear before the halves start sliding.
            m_Section[1].gameObject.SetActive(true);
            m_GetNeedBtn.gameObject.SetActive(bOpen);
            //八卦炉
            float fStartTime = Time.time;
            float fPlayTime = 0.2f;
            while (fStartTime + fPlayTime > Time.time)
            {
                // t runs from 0 toward 1; after 0.1 of the 0.2 s, t = 0.5, and the left half sits
                // midway between x 54 and x -266, at x -106.
                float t = (Time.time - fStartTime) / fPlayTime;
                m_TheEightL.transform.localPosition = Vector3.Lerp(m_TheEightLLocPos_Close, m_TheEightLLocPos_Open + new Vector3(-7, 0, 0), t);
                m_TheEightR.transform.localPosition = Vector3.Lerp(m_TheEightRLocPos_Close, m_TheEightRLocPos_Open + new Vector3(7, 0, 0), t);

                // Only the clip width changes, from almost zero up to 720, while position and
                // height stay fixed; at t = 0.5 the width is about 360.
                m_SectionPanel.clipRange = Vector4.Lerp(new Vector4(m_clipRange.x, m_clipRange.y, 0.000001f, m_clipRange.w), m_clipRange, t);

                yield return null;
            }
            // The loop exits before t reaches 1, so the exact end value is set here.
            m_SectionPanel.clipRange = m_clipRange;

            fStartTime = Time.time;
            fPlayTime = 0.1f;
            // A second 0.1 s phase eases the halves back from the 7-unit overshoot to the open
            // positions.
            while (fStartTime + fPlayTime > Time.time)
            {
                float t = (Time.time - fStartTime) / fPlayTime;
                m_TheEightL.transform.localPosition = Vector3.Lerp(m_TheEightLLocPos_Open + new Vector3(-7, 0, 0), m_TheEightLLocPos_Open, t);
                m_TheEightR.transform.localPosition = Vector3.Lerp(m_TheEightRLocPos_Open + new Vector3(7, 0, 0), m_TheEightRLocPos_Open, t);
                yield return null;
            }

            m_TheEightL.transform.localPosition = m_TheEightLLocPos_Open;
            m_TheEightR.transform.localPosition = m_TheEightRLocPos_Open;
            // This pause keeps m_bPlayingAnim set a little longer, so input stays blocked until
            // the settle is visibly done.
            yield return new WaitForSeconds(0.4f);
        }
        else
        {
            // Auto-pick is hidden as soon as closing starts.
            m_GetNeedBtn.gameObject.SetActive(bOpen);

            float fStartTime = Time.time;
            float fPlayTime = 0.2f;
            //八卦炉
            while (fStartTime + fPlayTime > Time.time)
            {
                float t = (Time.time - fStartTime) / fPlayTime;
                // The slide starts from the overshoot position, not from wherever the halves are;
                // callers have already snapped them shut with SwitchPot(false), so they jump out
                // on the first frame and slide closed over 0.2 s.
                m_TheEightL.transform.localPosition = Vector3.Lerp(m_TheEightLLocPos_Open + new Vector3(-7, 0, 0), m_TheEightLLocPos_Close, t);
                m_TheEightR.transform.localPosition = Vector3.Lerp(m_TheEightRLocPos_Open + new Vector3(7, 0, 0), m_TheEightRLocPos_Close, t);

                m_SectionPanel.clipRange = Vector4.Lerp(new Vector4(m_clipRange.x, m_clipRange.y, 0.000001f, m_clipRange.w), m_clipRange, t);

                yield return null;
            }

            m_TheEightL.transform.localPosition = m_TheEightLLocPos_Close;
            m_TheEightR.transform.localPosition = m_TheEightRLocPos_Close;

            // The glow plays forward over 0.2 s and is reversed at step 12 of the count-up.
            m_PotLight.enabled = true;
            m_PotLight.duration = 0.2f;
            m_PotLight.Play(true);

            // Clears the selection and rebuilds the slots and previews from the player values that
            // are already updated.
            SetSelectHero(new List<DB_HERO_DATA>());

            if (!m_IsSell)
            {
                // The count-up starts from the experience saved in ClickYes. With 1000 saved and
                // 1480 now, the delta is 480, so step 6 shows 1000 + 480*6/24 = 1120 using integer
                // division, and step 24 shows the real value.
                int tempExp = GData.PlayerParams.m_SelfData.nMeltingPotExp - m_nTempExp;
                m_ExpBarPreview.gameObject.SetActive(false);
                // 24 steps, one per frame.
                int limit = 24;
                for (int i = 1; i <= limit; i++)
                {
                    if (i == limit)
                    {
                        m_LabelExp.text = GData.PlayerParams.m_SelfData.nMeltingPotExp + "/" + GData.PlayerParams.GetMaxMelitingPotExp();
                        m_ExpBar.fillAmount = ((float)GData.PlayerParams.m_SelfData.nMeltingPotExp) / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
                    }
                    else
                    {
                        m_LabelExp.text = (m_nTempExp + (tempExp * i) / limit) + "/" + GData.PlayerParams.GetMaxMelitingPotExp();
                        m_ExpBar.fillAmount = ((float)(m_nTempExp + (tempExp * i) / limit)) / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
                    }
                    yield return new WaitForEndOfFrame();//等1帧
                    if (i == limit / 2)
                    {
                        m_PotLight.Play(false);
                    }
                }
            }
            else
            {
                // Money starts from m_nTempMoney and charm from m_nTempExp, which SendSellHero
                // loads with the charm value. With charm 50 saved and 74 now, step i shows 50 + i.
                int tempMoney = GData.PlayerParams.m_SelfData.nMoney - m_nTempMoney;
                int tempCharm = GData.PlayerParams.m_SelfData.nCharms - m_nTempExp;
                int limit = 24;
                for (int i = 1; i <= limit; i++)
                {
                    if (i == limit)
                    {
                        m_LabelMoney.text = GData.PlayerParams.m_SelfData.nMoney.ToString();
                        m_LabelCharm.text = GData.PlayerParams.m_SelfData.nCharms.ToString();
                    }
                    else
                    {
                        m_LabelMoney.text = (m_nTempMoney + (tempMoney * i) / limit).ToString();
                        m_LabelCharm.text = (m_nTempExp + (tempCharm * i) / limit).ToString();
                    }
                    yield return new WaitForEndOfFrame();//等1帧
                    if (i == limit / 2)
                    {
                        m_PotLight.Play(false);
                    }
                }
            }

        }
        // Tutorial group 39 at play index 10 shows a fixed 5550 after either animation.
        if (null != NewHandWnd.m_Self && null != NewHandWnd.m_Self.m_Group && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_BATTLE_LOSE)
            && NewHandWnd.m_Self.m_Group[1].uGroup == 39 && NewHandWnd.m_Self.m_uPlayIndex == 10)
        {
            m_LabelExp.text = "5550" + "/" + GData.PlayerParams.GetMaxMelitingPotExp();
            m_ExpBar.fillAmount = ((float)5550) / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
        }  

        // m_bPotOpen changes only here, so GetNeedChara and OnClickTheEight see the old state
        // until the animation finishes.
        SwitchPot(bOpen);
        m_bPlayingAnim = false;

        RemoveTweener();

        // After a melt or sell the pot reopens by itself, ready for the next selection.
        if (!bOpen)
        {
            StartCoroutine(OpenEightAgain());
        }
    }

    /// <summary>
    /// Opens the picker as a child at z -100 with three rows, a cap of MAX_SELECT_NUM and a filter
    /// chosen by mode; the chosen list comes back through SetSelectHero, and a back-key entry is
    /// registered for the picker.
    /// </summary>
    void SelectHero(GameObject go)
    {
        m_HeroSelectWnd = HeroSelectWnd_Ver2.Create(transform, new Vector3(0, 0, -100), HeroSelectWnd_Ver2.WndSize.ROWS_3,
                MAX_SELECT_NUM, (HeroSelectWnd_Ver2.FilterType)(false == m_IsSell ? HeroSelectWnd_Ver2.FilterType.MELTING_POT : HeroSelectWnd_Ver2.FilterType.SELL), SetSelectHero);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_SORT_NEW);
    }
    /// <summary>
    /// Stores the given list itself as the selection. A null list only hides the preview and
    /// restores the experience label, leaving the slots and prices alone. Otherwise it refreshes
    /// the prices, the count, each slot, and the experience, money and charm previews.
    /// </summary>
    public void SetSelectHero(List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA> list)
    {
        m_SelectHero = list;
        if (null == m_SelectHero)
        {
            m_ExpBarPreview.gameObject.SetActive(false);
            m_LabelExp.text = GData.PlayerParams.m_SelfData.nMeltingPotExp + "/" + GData.PlayerParams.GetMaxMelitingPotExp();
            return;
        }

        SetPrice();

        m_HeroNum.text = m_SelectHero.Count + "/" + MAX_SELECT_NUM;
        // Slots past the selection count are reset to the empty look, so a shorter list clears
        // leftovers from a longer one.
        for (int j = 0; j < m_HeroFace.Length; j++)
        {
            if (j < m_SelectHero.Count)
            {
                // Static hero data gives the attribute ball sprite, and the portrait name follows
                // the awakened state.
                var heroData = TELRELIN.GameData._HERODATA_.GetData(m_SelectHero[j].uXID);
                m_HeroBallBg[j].gameObject.SetActive(true);
                m_HeroBallJobOutLine[j].LoadAndSetIconExbyAtlas(TransData.AttribBallName(heroData.cAttrib), "ui_common01", true);

                TELRELIN.GameData._HEROGROUPDATA_ heroPicData = TELRELIN.GameData._HEROGROUPDATA_.GetData(heroData.uPicid);
                string str_halfpic = GData.PlayerParams.GetGroupCharaPic(m_SelectHero[j].uXID, m_SelectHero[j].IsAwakeSet());
                m_HeroFace[j].LoadAndSetIconExbyMercBall(str_halfpic, heroPicData.pBallPath, null, null);
                m_HeroLvIcon[j].SetActive(true);
                m_HeroLv[j].text = "Lv." + m_SelectHero[j].nLevel.ToString();
            }
            else
            {
                // An empty slot clears the face atlas, shows the silence background on the outline
                // sprite, and rescales it to 136 x 135.
                m_HeroFace[j].atlas = null;
                m_HeroBallBg[j].gameObject.SetActive(false);
                m_HeroBallJobOutLine[j].LoadAndSetIconExbyAtlas("silence_heroball_bg", "ui02", true);
                m_HeroBallJobOutLine[j].gameObject.transform.localScale = new Vector3(136, 135, 1);
                m_HeroLvIcon[j].SetActive(false);
            }

        }

        // The workshop bonus is a fraction added on top; a base of 400 with a bonus of 0.25 gives
        // (int)(400 * 1.25) = 500. The preview always uses the MONEY cost type, and OnClickSendBtn
        // recomputes with the type actually chosen.
        float bonus = GData.PlayerParams.GetTechAdd((byte)_WORKSHOPDATA_.Type.MELTING_POT_CHANGE_EXP_UP);
        int addExp = (int)(_HERODATA_.GetMeltingExp(m_SelectHero.ToArray(), C2M_EatHero.COST_TYPE.MONEY) * (1 + bonus));
        m_nGetMoney = _HERODATA_.GetTotalMoney(m_SelectHero.ToArray());
        m_nGetCharm = _HERODATA_.GetTotalCharm(m_SelectHero.ToArray());
        // [FFFF23]...[-] is NGUI colour markup; with an empty selection the labels keep whatever
        // the caller wrote.
        if (m_SelectHero.Count > 0)
        {
            m_LabelExp.text = GData.PlayerParams.m_SelfData.nMeltingPotExp + " + [FFFF23]" + addExp + "[-]/" + GData.PlayerParams.GetMaxMelitingPotExp();
            m_LabelMoney.text = GData.PlayerParams.m_SelfData.nMoney + "[FFFF23] + (" + m_nGetMoney + ")[-]";
            m_LabelCharm.text = GData.PlayerParams.m_SelfData.nCharms + "[FFFF23] + (" + m_nGetCharm + ")[-]";
        }
        // With an empty selection the preview matches the current fill, because addExp is 0.
        m_ExpBarPreview.gameObject.SetActive(true);
        m_ExpBarPreview.fillAmount = ((float)GData.PlayerParams.m_SelfData.nMeltingPotExp + addExp) / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
        // Tutorial group 39: index 5 hides the preview, and index 9 shows a zero base with a
        // preview of 5550.
        if (null != NewHandWnd.m_Self && null != NewHandWnd.m_Self.m_Group && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_BATTLE_LOSE)
            && NewHandWnd.m_Self.m_Group[1].uGroup == 39)
        {
            if (NewHandWnd.m_Self.m_uPlayIndex == 5)
            {
                m_ExpBarPreview.gameObject.SetActive(false);
                m_ExpBarPreview.fillAmount = ((float)0) / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
            }
            if (NewHandWnd.m_Self.m_uPlayIndex == 9)
            {
                m_LabelExp.text = "0" + " + [FFFF23]" + addExp + "[-]/" + GData.PlayerParams.GetMaxMelitingPotExp();
                m_ExpBar.fillAmount = ((float)0) / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
                m_ExpBarPreview.gameObject.SetActive(true);
                m_ExpBarPreview.fillAmount = ((float)5550) / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
            }  
        }
	}

    void OnClickMoneyBtn(GameObject obj)
	{
         OnClickSendBtn(C2M_EatHero.COST_TYPE.MONEY);
	}


    void OnClickPointBtn(GameObject obj)
    {
        OnClickSendBtn(C2M_EatHero.COST_TYPE.POINT);
    }

    /// <summary>
    /// Both pay buttons end here. The method returns silently on an empty selection or on any hero
    /// failing CanFire, though by then the preview has been updated. Otherwise it builds warnings
    /// and opens a dialog whose yes-callback sends the request.
    /// </summary>
    void OnClickSendBtn(C2M_EatHero.COST_TYPE type)
	{
	    if (null == m_SelectHero || m_SelectHero.Count == 0)
	        return;

        // At tutorial index 10 no dialog appears; the scripted close sequence runs instead.
        if (null != NewHandWnd.m_Self && null != NewHandWnd.m_Self.m_Group && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_BATTLE_LOSE)
            && NewHandWnd.m_Self.m_Group[1].uGroup == 39 && NewHandWnd.m_Self.m_uPlayIndex == 10)
        {
            PlayTeachForBattleLose();//新手魅力值大于等于5550时，展示战斗失败的教学

            return;
        }

        float bonus = GData.PlayerParams.GetTechAdd((byte)_WORKSHOPDATA_.Type.MELTING_POT_CHANGE_EXP_UP);
        int addExp = (int)(_HERODATA_.GetMeltingExp(m_SelectHero.ToArray(), type) * (1 + bonus));
        int preExp = GData.PlayerParams.m_SelfData.nMeltingPotExp + addExp;

        // per can exceed 1: 1000 + 500 against a maximum of 1200 gives 1.25, so the bar shows full
        // and the overflow warning is added.
        float per = preExp / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
        m_ExpBarPreview.gameObject.SetActive(true);
        m_ExpBarPreview.fillAmount = per > 1 ? 1.0f : per;
        m_LabelExp.text = GData.PlayerParams.m_SelfData.nMeltingPotExp + " + [FFFF23]" + addExp + "[-]/" + GData.PlayerParams.GetMaxMelitingPotExp();

        string message = string.Empty;
		int maxRank = 0;
		// Every hero is checked before any dialog, and the highest rank is tracked; a rank of 3 or
		// more adds a warning that includes that rank.
		foreach(DB_HERO_DATA data in m_SelectHero)
		{
		    if (!data.CanFire())
		        return;

            ProtoHero hero = new ProtoHero(data);
			if (hero.XmlData.cRank > maxRank)
				maxRank = hero.XmlData.cRank;
		}
		if (maxRank >= 3)
			message += "\n" + string.Format(_STRINGDATA_.GetString(1269), maxRank);
		if (per > 1)
			message += "\n" + _STRINGDATA_.GetString(1238);

	  
        if (null != m_AlertYesNoWnd)
            Destroy(m_AlertYesNoWnd.gameObject);

	    // Both types use string 1136, filled with price, currency name, hero count and experience;
	    // only the callback differs.
	    if (type == C2M_EatHero.COST_TYPE.MONEY)
	    {
	        m_AlertYesNoWnd = AlertYesNo.Create(base.transform, new Vector3(0, -186.5f, -1300), string.Format(_STRINGDATA_.GetString(1136), m_nMoneyPrice, _STRINGDATA_.GetString(101), m_SelectHero.Count, addExp) + message, ClickYesByMoney);
	    }
	    else if (type == C2M_EatHero.COST_TYPE.POINT)
	    {
            m_AlertYesNoWnd = AlertYesNo.Create(base.transform, new Vector3(0, -186.5f, -1300), string.Format(_STRINGDATA_.GetString(1136), m_nPointPrice, _STRINGDATA_.GetString(102), m_SelectHero.Count, addExp) + message, ClickYesByPoint);
	    }

	}

    /// <summary>
    /// Simulates a melt of 5550 experience for the tutorial: it sets the preview and runs the close
    /// animation, and with it the reopen, without posting any request.
    /// </summary>
    void PlayTeachForBattleLose()
    {
        int addExp = 5550;
        int preExp = 5550;

        float per = preExp / ((float)GData.PlayerParams.GetMaxMelitingPotExp());
        m_ExpBarPreview.gameObject.SetActive(true);
        m_ExpBarPreview.fillAmount = per > 1 ? 1.0f : per;
        m_LabelExp.text = "0" + " + [FFFF23]" + addExp + "[-]/" + GData.PlayerParams.GetMaxMelitingPotExp();

        if (null != m_AlertYesNoWnd)
            Destroy(m_AlertYesNoWnd.gameObject);
 
        GData.soundManager.PlayFacilitieClose();
        SwitchPot(false);
        // The flag is set before the coroutine starts, as in AfterM2C_EatHero.
        m_bPlayingAnim = true;
        StartCoroutine(OnClickTheEightCo(false));
    }

    void ClickYesByMoney()
    {
        ClickYes(C2M_EatHero.COST_TYPE.MONEY);
    }

    void ClickYesByPoint()
    {
        ClickYes(C2M_EatHero.COST_TYPE.POINT);
    }

    /// <summary>
    /// Sends every selected hero's unique id and saves the current experience as the count-up
    /// start. The animation waits until AfterM2C_EatHero is called, and the selection is cleared
    /// during that animation, not here.
    /// </summary>
    void ClickYes(C2M_EatHero.COST_TYPE type)
    {
        List<long> luids = new List<long>();
        foreach (var data in m_SelectHero)
        {
            luids.Add(data.lUniqID);
        }
        m_nTempExp = GData.PlayerParams.m_SelfData.nMeltingPotExp;
        NetworkTask.PostPacket(new C2M_EatHero() { cType = (byte)type, HeroUniqIDs = luids.ToArray() });
		GData.soundManager.PlayFacilitieClose();
		
    }

    /// <summary>
    /// Outside tutorial group 39, the money price comes from the selection (0 when it is null) and
    /// the point price from a shop lookup that ignores the selection. Inside that tutorial, only
    /// index 9 writes anything, a pair of zero labels, so the stored prices are not updated.
    /// </summary>
    void SetPrice()
    {
        if (null != NewHandWnd.m_Self && null != NewHandWnd.m_Self.m_Group && !GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.TEACH_BATTLE_LOSE)
            && NewHandWnd.m_Self.m_Group[1].uGroup == 39)
        {
            if (NewHandWnd.m_Self.m_uPlayIndex == 9)
            {
                m_MoneyLabel.text = _STRINGDATA_.GetString(101) + 0;
                m_PointLabel.text = _STRINGDATA_.GetString(102) + 0;
            }   
        }
        else
        {
            m_nMoneyPrice = null == m_SelectHero ? 0 : _HERODATA_.GetMeltingCostMoney(m_SelectHero.ToArray());
            m_MoneyLabel.text = _STRINGDATA_.GetString(101) + m_nMoneyPrice;

            m_pointData = GData.PlayerParams.GetSpecialProduct(5001);
            m_nPointPrice = (int)(m_pointData == null ? 0 : m_pointData.uShopProductPrice);
            m_PointLabel.text = _STRINGDATA_.GetString(102) + m_nPointPrice;
        }

    }

    /// <summary>
    /// Returns the field itself, so a caller holding the list sees and makes changes shared with
    /// this window.
    /// </summary>
    public List<DB_HERO_DATA> GetSelectHero()
    {
        return m_SelectHero;
    }

    /// <summary>
    /// Snaps the pot shut, blocks input and runs the closing count-up from the saved values to the
    /// player's current values.
    /// </summary>
    public void AfterM2C_EatHero(int nAddExp)
    {
        SwitchPot(false);
        m_bPlayingAnim = true;
        StartCoroutine(OnClickTheEightCo(false));
    }

    /// <summary>
    /// The 0.1 s pause follows the close coroutine's final SwitchPot(false), so the reopen starts
    /// from a closed pot.
    /// </summary>
    public IEnumerator OpenEightAgain()
    {
        yield return new WaitForSeconds(0.1f);
        m_bPlayingAnim = true;
        StartCoroutine(OnClickTheEightCo(true));
    }

    /// <summary>
    /// Showing sets the title, background and sound, then initialises by mode; money mode first
    /// hides all four mode objects so InitForMoneyBlock does a full pot reset. Hiding stops every
    /// coroutine, which can leave m_bPlayingAnim set, but the next Init or InitForMoneyBlock clears
    /// it.
    /// </summary>
    public void ObjShow(bool bShow, bool bMoneyBlock = false)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

			MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
            GData.soundManager.PlayLvUpTake();

            if (bMoneyBlock)
            {
                NGUITools.SetActive(m_MeltingEXPObject[0], false);
                NGUITools.SetActive(m_MeltingEXPObject[1], false);
                NGUITools.SetActive(m_MeltingMoneyObject[0], false);
                NGUITools.SetActive(m_MeltingMoneyObject[1], false);
                InitForMoneyBlock();
            }
            else
            {
                Init();
            }
        }
        else
        {
            StopAllCoroutines();
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Passes the OpenType value CloseMeltingPotWnd to the main screen's draw-card opener.
    /// </summary>
    public void OpenDrawCardWnd(GameObject go)
    {
        MainScreen.self.OpenDrawCardWnd(DrawCardWnd_New.OpenType.CloseMeltingPotWnd);
    }

    /// <summary>
    /// Builds a selection from the player's heroes by mode, then shows it through SetSelectHero.
    /// Heroes with a nonzero flag, heroes CanBeAte rejects for the current party, and the hero open
    /// in the level-up window are skipped in both modes.
    /// </summary>
    public void GetNeedChara(GameObject go)
    {
        // Auto-pick only works on an open pot with an empty selection. It fills m_SelectHero in
        // place, creating the list first if the picker left it null.
        if ((!m_bPotOpen) || (null != m_SelectHero && m_SelectHero.Count != 0))
        {
            return;
        }
        if (null == m_SelectHero)
            m_SelectHero = new List<DB_HERO_DATA>();
        m_SelectHero.Clear();
        // Number of heroes picked so far, compared with MAX_SELECT_NUM.
        int limit = 0;

        if (!m_IsSell)
        {
            // Fire, wood and water groups. Heroes with picture id 110024 go into the Top lists
            // regardless of cost, rank or CanEat, and are placed ahead of the rest of their
            // attribute.
            List<DB_HERO_DATA> allAttacker = new List<DB_HERO_DATA>();
            List<DB_HERO_DATA> allDefenser = new List<DB_HERO_DATA>();
            List<DB_HERO_DATA> allSupporter = new List<DB_HERO_DATA>();
            List<DB_HERO_DATA> allAttackerTop = new List<DB_HERO_DATA>();
            List<DB_HERO_DATA> allDefenserTop = new List<DB_HERO_DATA>();
            List<DB_HERO_DATA> allSupporterTop = new List<DB_HERO_DATA>();
            // Keys are the negated group size plus an offset, so ascending order puts the largest
            // group first; the offsets keep tied keys distinct. Fire 3, wood 5 and water 5 give
            // -3, -4.9 and -4.8, so the order is wood, water, fire.
            SortedList<float, DB_HERO_DATA[]> dataSortedByHeroNum = new SortedList<float, DB_HERO_DATA[]>();
            List<DB_HERO_DATA> heroListCanEat = new List<DB_HERO_DATA>();

            foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA Tempdata in GData.PlayerParams.m_HeroDatas.Values)
            {
                if (false == DB_HERO_DATA.CanBeAte(Tempdata.lUniqID, Tempdata.uFlag, GData.PlayerParams.m_Party.ToArray()) || 0 != Tempdata.uFlag)
                {
                    continue;
                }
                if (null != GeneralWnd<HeroLevelUpWnd>.m_Self && GeneralWnd<HeroLevelUpWnd>.m_Self.m_HeroDBData == Tempdata)
                {
                    continue;
                }
                _HERODATA_ xdata = _HERODATA_.GetData(Tempdata.uXID);

                if (xdata.uPicid == 110024)
                {
                    switch (xdata.cAttrib)
                    {
                        case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
                            allAttackerTop.Add(Tempdata);
                            break;
                        case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
                            allDefenserTop.Add(Tempdata);
                            break;
                        case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
                            allSupporterTop.Add(Tempdata);
                            break;
                        default:
                            break;
                    }
                    continue;
                }
                // Other heroes need a nonzero cost, a rank of 2 or lower, and CanEat; any
                // attribute besides fire, wood and water is dropped.
                if (xdata.uCost == 0 || xdata.cRank > 2 || !_HERODATA_.CanEat(Tempdata.uXID)) continue;
                switch (xdata.cAttrib)
                {
                    case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
                        allAttacker.Add(Tempdata);
                        break;
                    case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
                        allDefenser.Add(Tempdata);
                        break;
                    case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
                        allSupporter.Add(Tempdata);
                        break;
                    default:
                        break;
                }
            }

            //from promote to low
            allAttackerTop.AddRange(allAttacker);
            allDefenserTop.AddRange(allDefenser);
            allSupporterTop.AddRange(allSupporter);
            dataSortedByHeroNum.Add(-allAttackerTop.Count, allAttackerTop.ToArray());
            dataSortedByHeroNum.Add(-allDefenserTop.Count + 0.1f, allDefenserTop.ToArray());
            dataSortedByHeroNum.Add(-allSupporterTop.Count + 0.2f, allSupporterTop.ToArray());

            // A group larger than MAX_SELECT_NUM is taken alone, so the pick is all one attribute;
            // groups are tested in fixed fire, wood, water order, not by size, and a group of
            // exactly 10 falls through to the merge.
            if (allAttackerTop.Count > MAX_SELECT_NUM)
            {
                heroListCanEat.AddRange(allAttackerTop);
            }
            else
                if (allDefenserTop.Count > MAX_SELECT_NUM)
                {
                    heroListCanEat.AddRange(allDefenserTop);
                }
                else
                    if (allSupporterTop.Count > MAX_SELECT_NUM)
                    {
                        heroListCanEat.AddRange(allSupporterTop);
                    }
            // Otherwise all groups are merged, largest first, and the first ten are taken below.
            if (heroListCanEat.Count == 0)
            {
                foreach (DB_HERO_DATA[] heroList in dataSortedByHeroNum.Values)
                {
                    heroListCanEat.AddRange(heroList.ToList());
                }
            }

            foreach (DB_HERO_DATA Tempdata in heroListCanEat)
            {
                m_SelectHero.Add(Tempdata);
                limit++;
                if (limit == MAX_SELECT_NUM)
                {
                    break;
                }
            }

        }
        else
        {
            // Sell mode takes the first ten heroes with a nonzero cost, a rank of 3 or lower and
            // CanSell, in the order m_HeroDatas.Values yields them, with no grouping.
            foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA Tempdata in GData.PlayerParams.m_HeroDatas.Values)
            {
                if (false == DB_HERO_DATA.CanBeAte(Tempdata.lUniqID, Tempdata.uFlag, GData.PlayerParams.m_Party.ToArray()) || 0 != Tempdata.uFlag)
                {
                    continue;
                }
                if (null != GeneralWnd<HeroLevelUpWnd>.m_Self && GeneralWnd<HeroLevelUpWnd>.m_Self.m_HeroDBData == Tempdata)
                {
                    continue;
                }
                _HERODATA_ xdata = _HERODATA_.GetData(Tempdata.uXID);

                if (xdata.uCost == 0 || xdata.cRank > 3 || !_HERODATA_.CanSell(Tempdata.uXID)) continue;
                {
                    // This block runs for every hero that passes the filter above.
                    m_SelectHero.Add(Tempdata);
                    limit++;
                }
                if (limit == MAX_SELECT_NUM)
                {
                    break;
                }
            }
        }

        // If nothing qualifies, note 1283 is shown and the selection stays an empty list.
        if (m_SelectHero.Count == 0)
        {
            MainScreen.SendNote(1283);
            return;
        }

        // Passing the same list redraws the slots and previews from it.
        SetSelectHero(m_SelectHero);
    }

    /// <summary>
    /// Acts only from sell mode with no animation running; Init then closes and reopens the pot in
    /// melting mode.
    /// </summary>
    public void MoveToEXPBlock(GameObject go)
    {
        if (!m_IsSell || m_bPlayingAnim)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

		MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
        Init();
    }

    /// <summary>
    /// Acts only from melting mode; the money objects are still hidden, so InitForMoneyBlock resets
    /// and reopens the pot.
    /// </summary>
    public void MoveToMoneyBlock(GameObject go)
    {
        if (m_IsSell || m_bPlayingAnim)
        {
            return;
        }
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        InitForMoneyBlock();
    }

    /// <summary>
    /// With the system switch on, it opens the item window and replaces the top back-key entry with
    /// it under the parent type read beforehand; otherwise alert 2429 is shown.
    /// </summary>
    public void MoveToItemMeltingPot(GameObject go = null)
    {
        if(GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.MELTING_POT))
        {
            BackKeys.BackBtnType oldType = BackKeys.self.GetParentype();
            MainScreen.self.OpenItemMeltingPotWnd(true);
            MainScreen.self.m_BackKeys.RemoveOneWnd();
            MainScreen.self.m_BackKeys.AddWnd(oldType, BackKeys.BackBtnType.ITEM_MELTING_POT_WND);
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(2429), null, false);
        }
    }

    /// <summary>
    /// Validates the selection as the melt path does. A highest rank of 2 or less uses message 1126
    /// with count and money; higher ranks use 1127, which adds the rank and the charm gain. The
    /// totals come from the last SetSelectHero call.
    /// </summary>
    public void SellHeros(GameObject go)
    {
        if (null == m_SelectHero || m_SelectHero.Count == 0)
            return;

		int maxRank = 0;
		foreach(DB_HERO_DATA data in m_SelectHero)
		{
		    if (!data.CanFire())
		        return;

            ProtoHero hero = new ProtoHero(data);
			if (hero.XmlData.cRank > maxRank)
				maxRank = hero.XmlData.cRank;
		}
	
        if (null != m_AlertYesNoWnd)
            DestroyImmediate(m_AlertYesNoWnd.gameObject);
		if(maxRank <= 2)
			m_AlertYesNoWnd = AlertYesNo.Create(base.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(1126), m_SelectHero.Count, m_nGetMoney), SendSellHero);
		else
			m_AlertYesNoWnd = AlertYesNo.Create(base.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(1127), m_SelectHero.Count, maxRank, m_nGetMoney, m_nGetCharm), SendSellHero);

	}

    /// <summary>
    /// Runs later from the dialog, so it rechecks the selection and CanFire and stops without
    /// sending if any hero fails.
    /// </summary>
    private void SendSellHero()
    {
        if (null == m_SelectHero || m_SelectHero.Count == 0)
            return;
        List<long> luids = new List<long>();
        foreach (DB_HERO_DATA data in m_SelectHero)
        {
            if (!data.CanFire())
                return;
            luids.Add(data.lUniqID);
        }
        //记录交易币和魅力值
        m_nTempExp = GData.PlayerParams.m_SelfData.nCharms;
        m_nTempMoney = GData.PlayerParams.m_SelfData.nMoney;
        NetworkTask.PostPacket(new C2M_FireHero() { lUniqID = luids.ToArray() });
        GData.soundManager.PlayFacilitieClose();

    }
}
