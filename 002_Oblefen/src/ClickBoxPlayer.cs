/*
 * Runs one click step of a guided tutorial. Play accepts only a CLICK-type step, then shows its
 * comment and builds a click rectangle with four surrounding frame sprites and an arrow.
 * SetCliclDo chooses, by step group and order, what the click triggers. It chains
 * NewHandWnd.m_Self.Play so the next step starts, unless m_bCallBackDo leaves resuming to
 * CallBack. A click hides the frames and runs the delegate. Every setup method reads
 * m_NewHandData, so Play must set it first.
 */
using UnityEngine;
using TELRELIN.GameData;

public class ClickBoxPlayer : MonoBehaviour {

    /// <summary>
    /// True from Play until the step ends. It is cleared on click when no callback is awaited, and
    /// otherwise in CallBack.
    /// </summary>
    public bool m_bIsPlaying = false;

    public GameObject		m_Arrow;        // 方向箭头 箭头是145 x 180的图片 以图片中心为准
    public UISprite			m_UpBlackFram;
    public UISprite			m_DownBlackFram;
    public UISprite			m_LeftBlackFram;
    public UISprite			m_RightBlackFram;
    public UISprite			m_ClickArea;
    public UILabel			m_Comment;
	
	public GameObject		SpeakObj;

    public _NEWHAND_ m_NewHandData;

    // 委托对象
    public delegate void ClickDo();
    public ClickDo m_ClickDo; // 委托对象

    /// <summary>
    /// Set only by BATTLE orders 1 to 4. The clicked action is then expected to resume through
    /// CallBack, so SetCliclDo does not chain the next step and ClickArea keeps m_bIsPlaying true.
    /// </summary>
    public bool m_bCallBackDo;

    private void ClickArea(GameObject Obj)
    {
        // Null for groups SetCliclDo doesn't handle, so a click on such a step does nothing.
        if (m_ClickDo != null)
        {
			// Frames are hidden before the delegate runs, so a step started by the chained
			// NewHandWnd.m_Self.Play can show them again through SetCliclDo.
			SetBtnActive(false);
            if (m_bCallBackDo == false)
            {
                m_bIsPlaying = false;
            }
            m_ClickDo();
        }
    }

	private void SetBtnActive(bool bActive)
	{
        m_UpBlackFram.gameObject.SetActive(bActive);
        m_DownBlackFram.gameObject.SetActive(bActive);
        m_LeftBlackFram.gameObject.SetActive(bActive);
        m_RightBlackFram.gameObject.SetActive(bActive);
		m_Arrow.SetActive(bActive);
        m_ClickArea.gameObject.SetActive(bActive);
	}


    /// <summary>
    /// Resume point for steps with m_bCallBackDo set; ends this step and asks NewHandWnd to play
    /// the next.
    /// </summary>
    public void CallBack()
    {
        m_bIsPlaying = false;
        NewHandWnd.m_Self.Play();
    }

    public void Play(_NEWHAND_ NewHandData)
    {
        if (NewHandData == null)
        {
            return;
        }

        if (NewHandData.PlayType != _NEWHAND_.PLAY_TYPE.CLICK)
        {
            return;
        }

        m_NewHandData = NewHandData;

        if (gameObject.activeInHierarchy == false)
        {
            gameObject.SetActive(true);
        }
        m_bIsPlaying = true;
        // SetCliclDo runs before SetClickArea because group 4, order 3 rewrites the y value in
        // pClickArea, which SetClickArea then parses.
        SetCliclDo();
        SetComment();
        SetClickArea();
    }

    public void SetComment()
    {
        m_Comment.text = m_NewHandData.pComment;
    }

    public void SetClickArea()
    {
        // pClickArea holds x,y,width,height. A non-empty string needs all four parts, and any part
        // that fails to parse becomes 0 through TryParse.
        string[] spilit = m_NewHandData.pClickArea.Split(',');

        float x = 50.0f;
        float y = 50.0f;
        float width = 50.0f;
        float height = 50.0f;

        if (m_NewHandData.pClickArea != string.Empty)
        {
            float.TryParse(spilit[0], out x);
            float.TryParse(spilit[1], out y);
            float.TryParse(spilit[2], out width);
            float.TryParse(spilit[3], out height);
        }

        m_ClickArea.transform.localPosition = new Vector3(x, y, -20.0f);
        m_ClickArea.transform.localScale = new Vector3(width, height, 1.0f);

		// Example: "100,200,80,60" puts the area at (100,200) scaled 80 by 60, and the arrow at
		// (80,290,-21).
		m_Arrow.transform.localPosition = m_ClickArea.transform.localPosition + new Vector3(-20.0f, 90.0f, -1);

		// 部分操作因为用的是contain 模式 需要特殊设置
		// 6.上阵
		// 4.战斗选择章节
		// 16.资源同步
		// 37,第一次触发同步大赛门票时，需要点击
		// 13,好友申请
		// 22,财产申请
		// 43,购买大赛用户
		// 45,大赛随机对战
		// 41,资源界面底下一行点击波动提示框 42设置
		// 40,关卡开启界面点击提示 53,54,55,56,57 大赛界面
		// 101-104 商人关
		if ((m_NewHandData.uGroup == 6 )
            || (m_NewHandData.uGroup == 4 && m_NewHandData.uOrder > 4 )
			|| m_NewHandData.uGroup == 37
			|| m_NewHandData.uGroup == 13
			|| m_NewHandData.uGroup == 22
			|| m_NewHandData.uGroup == 43
			|| m_NewHandData.uGroup == 45
			|| m_NewHandData.uGroup == 41
			|| m_NewHandData.uGroup == 42
			|| m_NewHandData.uGroup == 40
			|| m_NewHandData.uGroup == 53
			|| m_NewHandData.uGroup == 54
			|| m_NewHandData.uGroup == 55
			|| m_NewHandData.uGroup == 56
			|| m_NewHandData.uGroup == 57
			|| m_NewHandData.uGroup == 101
			|| m_NewHandData.uGroup == 102
			|| m_NewHandData.uGroup == 103
			|| m_NewHandData.uGroup == 104
		    || m_NewHandData.uGroup == 46
            )
		{
			// Dividing the size by the scale makes the scaled collider span 1440 by 2560 parent
			// units whatever the rectangle: width 80 gives size 18, and 18 times scale 80 is 1440.
			m_ClickArea.GetComponent<BoxCollider>().size = new Vector3(720.0f / width * 2, 1280.0f / height * 2, 1.0f);
		}
		
		
        // With y=200 and height=60, the upper frame is 440 tall (640−200). The lower frame starts
        // at y 140 and is 780 tall (640+200−60). Negative heights clamp to 0.
        m_UpBlackFram.transform.localPosition = new Vector3(x, y, -20.0f);
        m_UpBlackFram.transform.localScale = new Vector3(width, 640.0f - y > 0.0f ? 640.0f - y : 0.0f, 1.0f);

        m_DownBlackFram.transform.localPosition = new Vector3(x, y - height, -20.0f);
        m_DownBlackFram.transform.localScale = new Vector3(width, 640.0f + y - height > 0.0f ? 640.0f + y - height : 0.0f, 1.0f);

        // Side frames are 1280 tall. With x=100 and width=80, the left frame is 740 wide, and the
        // right one starts at 180 and is 460 wide (640−100−80, clamped at 0).
        m_LeftBlackFram.transform.localPosition = new Vector3(x, 0.0f, -20.0f);
        m_LeftBlackFram.transform.localScale = new Vector3(640.0f + x, 1280.0f, 1.0f);

        m_RightBlackFram.transform.localPosition = new Vector3(x + width, 0.0f, -20.0f);
        m_RightBlackFram.transform.localScale = new Vector3(640.0f - x - width > 0.0f ? 640.0f - x - width : 0.0f, 1280.0f, 1.0f);
		
		// When the rectangle's bottom edge (y − height) is below −400, the speech object moves up
		// to y 1000; otherwise it goes back to the origin.
		SpeakObj.transform.localPosition = (y - height < -400) ? new Vector3(0, 1000, 0) : Vector3.zero; 

    }

    void SetCliclDo()
    {
		SetBtnActive(true);

        // Cleared on every step so delegates from an earlier step don't fire again.
        m_ClickDo = null;
        m_bCallBackDo = false;

        switch (m_NewHandData.uGroup)
        {
            case 3:
                FIRST_TEAM_EDIT();
                break;
            case 4:
                BATTLE();
                break;
            case 37:
            case 40:
            case 41:
            case 42:
            case 43:
            case 45:
            case 46:
            case 49:
            case 53:
            case 54:
            case 55:
            case 56:
            case 57:
			case 6:
			case 101:
			case 102:
			case 103:
			case 104:
			case 13:
			case 17:
			case 22:
                break;
                
			// Unlisted groups return before the click handler is hooked, leaving m_ClickDo null.
			default:
                return;
        }

        if (false == m_bCallBackDo)
        {
            // Added after the group's own action, so the next step plays after it; delegates run
            // in the order they were added.
            m_ClickDo += NewHandWnd.m_Self.Play;
        }

        // Assigned with =, so this replaces any earlier handler instead of stacking another.
        UIEventListener.Get(m_ClickArea.gameObject).onClick = ClickArea;
    }

    void FIRST_TEAM_EDIT()
    {
        switch (m_NewHandData.uOrder)
        {
            case (1):
                m_ClickDo += GeneralWnd<PartyWnd>.m_Self.NewHandUseClickPos1Obj;
                break;
            case (2):
                // Targets the first hero ball whose state is NONE or 0 and whose hero data has
                // uCost 0. A matching ball must exist, because Find then returns null and reading
                // the method from it throws.
                m_ClickDo += GeneralWnd<PartyWnd>.m_Self.m_PartyObj.m_HeroSelectWnd.m_HeroBallObjList.
                    Find((r) => { 
						return (r.m_State == HeroSelectWnd_Ver2.FilterResult.NONE || r.m_State == 0) 
						&& _GAMEDATA_<uint, _HERODATA_>.GetData(r.m_HeroDBData.uXID).uCost == 0; 
					}).NewHandUseClickPos1HeroBall;
                break;
        }
    }

    void BATTLE()
    {
        switch (m_NewHandData.uOrder)
        {
            case (1):
                m_ClickDo += GeneralWnd<MapWnd2>.m_Self.NewHandSetSelectStageArea;
                m_bCallBackDo = true;
                break;
            case (2):
                m_ClickDo += GeneralWnd<MapWnd2>.m_Self.NewHandOpenInviteFriendWnd;
                m_bCallBackDo = true;
                break;
            case (3):


                // Keeps x, width and height, and replaces y with the invite target's world y plus
                // 40. pClickArea must hold at least four comma-separated parts.
                string[] spilit = m_NewHandData.pClickArea.Split(',');

                m_NewHandData.pClickArea = string.Format("{0},{1},{2},{3}", spilit[0], 
					(GeneralWnd<InviteFriendBattleWnd>.m_Self.m_newhandObj.transform.position.y + 40.0f).ToString(),
					spilit[2],
					spilit[3]);

                m_ClickDo += GeneralWnd<InviteFriendBattleWnd>.m_Self.NewHandClickInviteFriendObj;
                m_bCallBackDo = true;
                break;
            case (4):
                m_ClickDo += GeneralWnd<PartyWnd>.m_Self.NewHandGoBattle;
                m_bCallBackDo = true;
                break;
            case (9):
                // Orders 9 to 11 add no action of their own and only show or hide battle buttons,
                // so the click just chains to the next step.
                MainScreen.self.m_BattleWnd.m_MenuBtn.gameObject.SetActive(true);
                break;
            case (10):
                MainScreen.self.m_BattleWnd.m_MenuBtn.gameObject.SetActive(false);
                MainScreen.self.m_BattleWnd.m_SpeedUpBtn.gameObject.SetActive(true);
                break;
            case (11):
                MainScreen.self.m_BattleWnd.m_SpeedUpBtn.gameObject.SetActive(false);
                break;
        }
    }
}
