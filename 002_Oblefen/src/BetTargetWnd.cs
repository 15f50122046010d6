/*
 * A modal window for choosing how many bet units to place on one target. SetData sizes the slider
 * to the number of units the player can afford, capped at SVR_DEFINE.MAX_BET_NUM, and resets the
 * count to 1. The slider, plus and minus controls keep m_nBuyNum between 1 and numberOfSteps and
 * keep the count label matching the slider. Pressing buy rechecks the player's money, asks for
 * confirmation, and on yes posts C2M_GamblerBetEntrant with the target id, the count and
 * CasinoWnd's data for the selected stage.
 */
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols;
using TELRELIN.NetworkTasks;
using System.Linq;
using TELRELIN.GameData;
using Oblefen.Tasks;

public class BetTargetWnd : GeneralWnd<BetTargetWnd>
{
    public UISlider m_Slider;
    public UILabel m_BetTargetName;
    public UILabel m_BetNum;
    public UILabel m_BetPecPrice;
    public UILabel m_BetTotalPrice;
    public GameObject m_BuyBtn;
    public GameObject m_PlusBtn;
    public GameObject m_MinusBtn;
    public GameObject m_Background_Clicker;
    /// <summary>
    /// Number of bet units, from 1 up to m_Slider.numberOfSteps. Each unit costs
    /// SVR_DEFINE.BASIC_BET_MONEY.
    /// </summary>
    int m_nBuyNum;
    //动画组件
    public TweenAlpha m_BackBlackAlpha;
    //背景阴影
    public UISprite m_BackBlack;

    public DB_CASINO_DATA m_BetTargetData;
    void Start()
    {
        UIEventListener.Get(m_BuyBtn).onClick = BetTarget;
        UIEventListener.Get(m_PlusBtn).onClick = PlusNum;
        UIEventListener.Get(m_MinusBtn).onClick = MinusNum;
        UIEventListener.Get(m_Background_Clicker).onClick = CloseWnd;
       
    }

    public void OnSliderChange(object Step)
    {
        float temStep = (float)Step;
        // Maps slider value to a count. Value 0 gives 1 and value 1 gives numberOfSteps; with 10
        // steps, a value of 1/3 gives round(9 × 0.333) + 1 = 4.
        m_nBuyNum = Mathf.RoundToInt((((int)m_Slider.numberOfSteps - 1) * temStep)) + 1;
        m_BetNum.text = m_nBuyNum.ToString();
        m_BetTotalPrice.text = (SVR_DEFINE.BASIC_BET_MONEY * m_nBuyNum).ToString();
    }

    public void PlusNum(GameObject Obj)
    {
        if (m_BetTargetData == null)
            return;

        // Stops at the slider's step count, the affordable maximum set in SetData.
        if(m_nBuyNum >= m_Slider.numberOfSteps)
            return;

        m_nBuyNum++;
        m_BetNum.text = m_nBuyNum.ToString();
        // The inverse of OnSliderChange's mapping, so the slider sits at (n-1)/(steps-1). For
        // example, count 4 of 10 steps gives 3/9.
        m_Slider.sliderValue = (float)(m_nBuyNum - 1) / (m_Slider.numberOfSteps - 1);
    }

    public void MinusNum(GameObject Obj)
    {
        if (m_BetTargetData == null)
            return;

        if (m_nBuyNum <= 1)
            return;

        m_nBuyNum--;
        m_BetNum.text = m_nBuyNum.ToString();
        m_Slider.sliderValue = (float)(m_nBuyNum - 1) / (m_Slider.numberOfSteps - 1);
    }

    /// <summary>
    /// The click handler goes through the back-key PlayBack path, while the parameterless overload
    /// destroys the window directly.
    /// </summary>
    public void CloseWnd(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
    }

    public void CloseWnd()
    {
        DestroyWnd();
    }

    void BetTarget(GameObject Obj)
    {
        // Money is checked again at press time against the current balance. If the cost is too
        // high, note 8229 is shown and nothing is sent.
        if (SVR_DEFINE.BASIC_BET_MONEY * m_nBuyNum > GData.PlayerParams.m_SelfData.nMoney)
        {
            MainScreen.SendNote(8229);
            return;
        }

        if (m_nBuyNum > 0)
        {
            string content = string.Format(_STRINGDATA_.GetString(10348),m_BetTargetData.sNameString,  m_nBuyNum, SVR_DEFINE.BASIC_BET_MONEY * m_nBuyNum);
            // ToBetTarget runs only if the player confirms in AlertYesNo.
            AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), content, ToBetTarget);
        }
    }

    void ToBetTarget()
    {
        // Stage data comes from CasinoWnd at send time, indexed by its m_nSelectStage.
        NetworkTask.PostPacket(new C2M_GamblerBetEntrant()
       {
           lBetid = m_BetTargetData.lAid,
           nBetNum = m_nBuyNum,
           playerGamblerData = CasinoWnd.m_Self.m_GamblerDatas[CasinoWnd.m_Self.m_nSelectStage],
           casinoTimeData = CasinoWnd.m_Self.m_CasinoDatas[CasinoWnd.m_Self.m_nSelectStage],
       });  
    }

    public void SetData(DB_CASINO_DATA TargetData)
    {
        // When the player's money would buy more units than MAX_BET_NUM, the slider gets
        // MAX_BET_NUM steps. Otherwise the step count follows the player's money.
        int MaxItem = GData.PlayerParams.m_SelfData.nMoney / SVR_DEFINE.BASIC_BET_MONEY > SVR_DEFINE.MAX_BET_NUM ? SVR_DEFINE.MAX_BET_NUM : GData.PlayerParams.m_SelfData.nMoney / 1000;
        m_Slider.sliderValue = 0;
        m_Slider.numberOfSteps = MaxItem;

        m_BetTargetData = TargetData;
        m_BetTargetName.text = TargetData.sNameString;
        m_BetPecPrice.text = SVR_DEFINE.BASIC_BET_MONEY.ToString();
        m_nBuyNum = 1;
        m_BetNum.text = m_nBuyNum.ToString();
        m_BetTotalPrice.text = (SVR_DEFINE.BASIC_BET_MONEY * m_nBuyNum).ToString();
    }

    /// <summary>
    /// Replaces any existing backdrop tween with a new TweenAlpha. It enables the window's
    /// colliders only for the forward play, so the window takes no clicks while fading back. The
    /// fade runs from 0.5 to 1 forward, or 1 to 0.5 backward, over 0.2 seconds.
    /// </summary>
    public void PlayAnim(bool bForward)
    {
        if (m_BackBlackAlpha != null)
        {
            Destroy(m_BackBlackAlpha);
        }

        m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();

        BoxCollider[] box = GetComponentsInChildren<BoxCollider>(true);
        if (box != null)
        {
            foreach (BoxCollider comp in box)
            {
                if (comp != null)
                {
                    comp.enabled = bForward;
                }
            }
        }
        if (bForward)
        {
            m_BackBlackAlpha.from = 0.5f;
            m_BackBlackAlpha.to = 1.0f;
            m_BackBlackAlpha.duration = 0.2f;
        }
        else
        {
            m_BackBlackAlpha.from = 1.0f;
            m_BackBlackAlpha.to = 0.5f;
            m_BackBlackAlpha.duration = 0.2f;
        }

        m_BackBlackAlpha.Play(true); 
    }
}
