/*
 * Shows the hero-draw pool window: a grid of hero balls plus a per-rank list of DrawCardOdds rows,
 * built from server draw data. CreateNew loads the prefab hidden and stores it in m_Self. A
 * CreateHeroBallNew overload then registers the back key, activates the window, clears old rows
 * and fills both grids. The percentage overload hides the rule and reset buttons; the
 * remaining-count overload shows them and accumulates totalTimes, which gates the confirmed reset
 * request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class DrawHeroMenuWnd : MonoBehaviour 
{
	public enum DrawType				//抽卡菜单类型
	{
		MONEY,
		LINK,
		POINT,
	}

	public static DrawHeroMenuWnd m_Self;
	public List<HeroMenuBall> m_HeroBallList = new List<HeroMenuBall>();		//武将球列表
	public UIGrid m_MenuBallGrid;			//武旧版将球格子
	public List<DrawCardOdds> m_DrawCardOddsList = new List<DrawCardOdds>();	//抽将概率列表
	public UIGrid m_DrawCardOddsGrid;		//概率列格子

	public GameObject m_RuleBtn;			//规则按钮
	public GameObject m_ResetBtn;			//重置按钮
	public UISprite m_ResetBtnPic;			//重置按钮图片(背景图片，UISprite_BG)
	public UIDraggablePanel m_DragPanel;	//拖动
	/// <summary>
	/// Sum of nLastTimes over drawn heroes, added to by the remaining-count overload. When it is 0
	/// the reset button is greyed and its click does nothing.
	/// </summary>
	private int totalTimes;					//抽卡池里的奖池总数量

	void Start()
	{
		// Reset clicks go to the GameObject overload of ResetDrawPool, which asks for confirmation
		// before anything is sent.
		UIEventListener.Get(m_ResetBtn).onClick += ResetDrawPool;
		UIEventListener.Get(m_RuleBtn).onClick += OnRuleShow;
	}

    //===========================静态方法================================
    public static DrawHeroMenuWnd CreateNew(Transform parentTrans, Vector3 localPos,byte currencyType)
    {
        DrawHeroMenuWnd drawHeroMenuWnd = null;

        //日服而且用的朋友点或者朋友币，不需要显示重置按钮
        if (GData.CheckCountry_JP() && (currencyType == 0 || currencyType == 1))
        {
            drawHeroMenuWnd = GData.dataLoadManager.LoadObject("DrawHeroMenuWnd_JP", "ResGUI/HeroWnd/").GetComponent<DrawHeroMenuWnd>();
        }
        else
        {
            drawHeroMenuWnd = GData.dataLoadManager.LoadObject("DrawHeroMenuWnd", "ResGUI/HeroWnd/").GetComponent<DrawHeroMenuWnd>();
        }
        
        drawHeroMenuWnd.transform.parent = parentTrans;
        drawHeroMenuWnd.transform.localPosition = localPos;
        m_Self = drawHeroMenuWnd;
        NGUITools.SetActive(drawHeroMenuWnd.gameObject, true);
        // The hierarchy is activated and then the root is hidden, so the window stays invisible
        // until a CreateHeroBallNew call activates it.
        drawHeroMenuWnd.gameObject.SetActive(false);

        if (GData.CheckCountry_JP() && (currencyType == 0 || currencyType == 1))
        {
        }
        else
        {
            drawHeroMenuWnd.m_RuleBtn.SetActive(false);
            drawHeroMenuWnd.m_ResetBtn.SetActive(false);
        }

        return drawHeroMenuWnd;
    }    
    // 多层次返回键重构
    public void CreateHeroBallNew(TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardInfo[] drawCardList, byte currencyType,int[] probs) 
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.DRAW_CARD_MENU);
        base.gameObject.SetActive(true);
        ClearList();
        //天书界面显示球球
        int totalProbs = 0;
        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardInfo drawCardInfo in drawCardList)
        {
            m_HeroBallList.Add(HeroMenuBall.Create(m_MenuBallGrid.transform, new Vector3(0, 0, -10), drawCardInfo.uHeroID, drawCardInfo.nSort));
        }
        m_MenuBallGrid.repositionNow = true;                                //开启重排序

        // Each probs entry is a weight for rank i+1, and the total is the divisor. With probs {1,
        // 2, 0} the total is 3, so rank 1 shows 33.3% and rank 2 shows 66.7% after rounding to one
        // decimal away from zero, and rank 3 is skipped. If every weight is 0, every entry is
        // skipped, so the zero total is never divided by.
        foreach(int w in probs)
        {
            totalProbs += w;
        }

        if (m_DrawCardOddsGrid != null)
        {
            for (int i = 0 ; i < probs.Length ;i++)
            {
                if (probs[i] != 0)//为0的不列出来
                {
                    double prob = System.Math.Round((((double)probs[i] / (double)totalProbs) * 100), 1, MidpointRounding.AwayFromZero);
        
                    //抽卡概率列表
                    m_DrawCardOddsList.Add(DrawCardOdds.Create(m_DrawCardOddsGrid.transform, new Vector3(0, 0, -10), i + 1, prob));
                }
            }
			
            m_DrawCardOddsGrid.repositionNow = true;                        //开启重排序
        }

        m_RuleBtn.SetActive(false);
        m_ResetBtn.SetActive(false);
    }    

    //积分，元宝牌子抽卡
    public void CreateHeroBallNew(TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardInfo[] drawCardList, byte currencyType,TELRELIN.Network.Protocols.GameClient.GameServer.DB_SPDRAW_CARD_DATA spDrawCardData,TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog[] drawCardLogs)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.DRAW_CARD_MENU);
        base.gameObject.SetActive(true);

        ClearList();
        //天书界面显示球球
        
        Dictionary<uint, int> herodictionary  = new Dictionary<uint, int>();
        List<uint> logHeroList = new List<uint>();
        Dictionary<uint, int> indexs = new Dictionary<uint, int>();
        // Maps each hero to its base remaining count and display index. A hero listed twice keeps
        // its last values.
        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.HeroStatus hs in spDrawCardData.nBaseLastTimes)
        {
            herodictionary[hs.uHeroID] = hs.nLastTimes;
            indexs[hs.uHeroID] = hs.nIndex;
        }

        //抽中了几个武将
        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.HeroStatus hs in spDrawCardData.nDrawTimes)
        {
            // Every hero in nDrawTimes must already appear in nBaseLastTimes, or the indexer
            // throws. The subtraction leaves the count still in the pool.
            herodictionary[hs.uHeroID]-=hs.nLastTimes;
            totalTimes += hs.nLastTimes;
        }

        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardLog drawCardLog in drawCardLogs)
        {
            logHeroList.Add(drawCardLog.xid);
        }

        foreach (TELRELIN.Network.Protocols.GameClient.GameServer.DrawCardInfo drawCardInfo in drawCardList)
        {
            // Each hero in drawCardList must be in both dictionaries. IndexOf yields -1 for heroes
            // absent from the draw log.
            m_HeroBallList.Add(HeroMenuBall.CreateLastTime(m_MenuBallGrid.transform, new Vector3(0, 0, -10), drawCardInfo.uHeroID,herodictionary[drawCardInfo.uHeroID],indexs[drawCardInfo.uHeroID],logHeroList.IndexOf(drawCardInfo.uHeroID)));
        }
        m_MenuBallGrid.repositionNow = true;                                //开启重排序

		int[] CulcArry = new int[10]; //可以抽的
		int[] CulcArry2 = new int[10];  //boss奖池里的
        // Remaining counts are summed per hero rank into slot cRank-1, so cRank must be 1 to 10.
        // Heroes in the draw log go to CulcArry2, the rest to CulcArry.
        foreach(uint key in herodictionary.Keys)
        {
            TELRELIN.GameData._HERODATA_ herodata = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(key);
            if (logHeroList.Contains(key))
            {
				CulcArry2 [herodata.cRank -1] = CulcArry2[herodata.cRank -1] + herodictionary [key];
            }
            else
            {
                CulcArry [herodata.cRank -1] = CulcArry[herodata.cRank -1] + herodictionary [key];
            }
        }

        if(m_DrawCardOddsGrid != null)
        {
	        for (int i = 0; i < CulcArry.Length; i ++)
            {
				// A rank is listed if either sum is nonzero. CulcArry2 is passed as the
				// highlighted pick-up count, so rank 3 with sums 5 and 2 reads as the tagged 2
				// then +5.
				if(CulcArry[i] != 0 || CulcArry2 [i] != 0)//为0的不列出来
				{
	                //抽卡概率列表
	                m_DrawCardOddsList.Add(DrawCardOdds.Create(m_DrawCardOddsGrid.transform, new Vector3(0, 0, -10), i+1, CulcArry[i],CulcArry2 [i]));
				}
            }

            m_DrawCardOddsGrid.repositionNow = true;                        //开启重排序
        }

        m_RuleBtn.SetActive(true);
        m_ResetBtn.SetActive(true);
        m_ResetBtnPic.color = (totalTimes == 0 ? Color.gray : Color.white);
    }

	//清除列表
	public void ClearList()
	{
		//武将球 
		foreach (HeroMenuBall ball in m_HeroBallList)
		{
			DestroyImmediate(ball.gameObject);
		}
		m_HeroBallList.Clear();

        // Odds rows are only created when m_DrawCardOddsGrid exists, so they are only destroyed
        // under the same check.
        if (m_DrawCardOddsGrid != null)
        {
            //概率
            foreach (DrawCardOdds drawCardOdds in m_DrawCardOddsList)
            {
                DestroyImmediate(drawCardOdds.gameObject);
            }
            m_DrawCardOddsList.Clear();
        }
	}

	//关闭界面
	public void CloseWnd()
	{
		ClearList();
		DestroyImmediate(gameObject);
	}

    //规则按钮
    private void OnRuleShow(GameObject obj)
    {
        // Opens a rule popup in front of this window, filled from two string table entries with an
        // empty middle text.
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0, 0, -850), TELRELIN.GameData._STRINGDATA_.GetString(1319), string.Empty, TELRELIN.GameData._STRINGDATA_.GetString(1320));
    }
	

    //重置按钮
    private void ResetDrawPool(GameObject go)
    {
        if (totalTimes == 0)
        {
            return;
        }
        // The parameterless ResetDrawPool overload is the yes callback, so the packet is posted
        // only after confirmation.
        AlertYesNo.Create(MainScreen.self.transform, new Vector3(0, 0, -1300), TELRELIN.GameData._STRINGDATA_.GetString(1318), ResetDrawPool);
    }

    //重置奖池
    private void ResetDrawPool()
    {
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ResetDrawPool()
        {
            cType = (byte)GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardObjs[1].m_DrawcardDataEx.drawcardSchedule.drawType         //抽卡类型
        });
    }
}
