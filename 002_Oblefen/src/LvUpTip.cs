/*
 * Shows the level-up popup: old and new level, cost and tech point values for both levels, a
 * level-dependent comment, and the main hero's animated sprite over a particle effect. Create
 * loads and parents the prefab, fills the labels, activates it and starts the animation coroutine.
 * The coroutine switches the sprite animation and then enables a looping alpha highlight in
 * Update. Closing runs the caller's callback and destroys the popup, though on TW it may first
 * show a rating prompt or close differently.
 */
using System.Collections;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

// 升级提示
public class LvUpTip : MonoBehaviour
{
    /// <summary>
    /// Create sets this to the most recently created instance.
    /// </summary>
    public static LvUpTip m_Self = null;

    public UILabel m_CostOldValue = null;
    public UILabel m_CostNowValue = null;
    public UILabel m_TPOldValue = null;
    public UILabel m_TPNowValue = null;
    public UILabel m_Comment = null;
    public UILabel m_OldLv = null;
    public UILabel m_NowLv = null;
    public delegate void CloseDo();    // 关闭回调
    public CloseDo m_CloseDo = null;
    public UISprite m_ReturnBtnPic = null;
    public GameObject m_ReturnBtn = null;

    public UISpriteAnimation m_animate = null;
    public System.Collections.Generic.List<UISprite> m_AlphaAniSprites = new System.Collections.Generic.List<UISprite>();
    /// <summary>
    /// Enabled by Play. Once set, Update highlights the sprites in m_AlphaAniSprites one at a time,
    /// one full pass every m_fCycleTime seconds.
    /// </summary>
    private bool m_bStartAlphaAnim = false;
    private float m_fCycleTime = 1.5f;
    private float m_fLastStartTime = 0;

    /// <summary>
    /// Static level from before the level-up. SetData and Return compare it with the current level,
    /// so it must be set before Create.
    /// </summary>
    public static int n_OldLevel = 1;

    void Start()
    {
        // Attaches a particle effect chosen by country, resets its local transform, scales it and
        // enables its Animator.
        GameObject obj = null;
        if (GData.CheckCountry_CH())
        		obj = GData.dataLoadManager.LoadParticleObject("9b");		
		else
        		obj = GData.dataLoadManager.LoadParticleObject("8b");
				
        if (obj != null)
        {
            obj.transform.parent = transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.eulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            ParticleScaler.AddParticleScaler(obj);

            Animator anim = obj.GetComponent<Animator>();
            if (anim != null)
            {
                anim.enabled = true;
            }
        }
		if (GData.CheckCountry_JP())
        {
			m_ReturnBtnPic.LoadAndSetIconExbyAtlas("m_BackPic_JP", "ui_common01", true);
		}
		else if(GData.CheckCountry_TI())
        {
			m_ReturnBtnPic.LoadAndSetIconExbyAtlas("m_BackPic_TI", "ui_common01", true);
		}
		else
        {
			m_ReturnBtnPic.LoadAndSetIconExbyAtlas("back_btn_n", "ui_common01", true);
		}
        
	    obj.gameObject.SetActive(true);
    }

    void Update()
    {

        if (m_bStartAlphaAnim)
        {
            // Restarts the cycle once a full m_fCycleTime has passed.
            if (m_fLastStartTime + m_fCycleTime <= Time.time)
            {
                m_fLastStartTime = Time.time;
            }

            float fDurationTime = m_fCycleTime / m_AlphaAniSprites.Count;
            // Example with 3 sprites: each slot lasts 0.5s, so 0.75s into the cycle gives Index 1.
            int Index = (int)((Time.time - m_fLastStartTime) / fDurationTime);

            for (int i = 0; i < m_AlphaAniSprites.Count; ++i)
            {
                if (i != Index)
                {
                    m_AlphaAniSprites[i].alpha = 0.2f;
                }
                else
                {
                    // fIndex is the fraction of the current slot, and sin peaks at its middle. At
                    // 0.75s, fIndex is 0.5 and alpha is 0.2 + 1 * 0.8 = 1.0. Every other sprite
                    // stays at 0.2.
                    float fIndex = ((Time.time - m_fLastStartTime) % fDurationTime) / fDurationTime;
                    m_AlphaAniSprites[i].alpha = 0.2f + Mathf.Sin(Mathf.PI * fIndex) * 0.8f;
                }
            }
        }
    }

	public void PlayAnim()
    {
        StartCoroutine(Play());
    }

    /// <summary>
    /// Waits 1.6s, swaps the looping animation from the "w-" frames set in SetData to a "c-00"
    /// prefix, then after 0.1s more turns on the alpha highlight.
    /// </summary>
    IEnumerator Play()
    {
        yield return new WaitForSeconds(1f);

        Keyframe[] sin90Frame = new Keyframe[50];
        for (int i = 0; i < sin90Frame.Length; i++)
        {
            float fIndex = (float)i / (float)sin90Frame.Length;
            sin90Frame[i] = new Keyframe(fIndex, Mathf.Sin(Mathf.PI * fIndex));
        }

        yield return new WaitForSeconds(0.6f);

        DB_HERO_DATA DB_Hero = GData.PlayerParams.GetMainHero();
        ProtoHero hero = new ProtoHero(DB_Hero);
        string SDPicID = GData.PlayerParams.GetCharaSDPicID(hero.uXID, hero.bAwakeSDSet) + "c-00";

        m_animate.namePrefix = SDPicID;
        m_animate.Reset();

        yield return new WaitForSeconds(0.1f);
        m_bStartAlphaAnim = true;

        yield break;
    }

    /// <summary>
    /// Order matters. SetData runs before the popup becomes visible. PlayAnim runs after SetActive
    /// because Unity cannot start a coroutine on an inactive object.
    /// </summary>
    public static LvUpTip Create(CloseDo CloseDo = null)
    {
        GameObject goWind = GData.dataLoadManager.LoadObject("LvUpTip", "ResGUI/MainScreen/");
        LvUpTip script = goWind.GetComponent<LvUpTip>();
        script.transform.parent = GData.m_MainPanel.gameObject.transform;
        script.transform.localPosition = new Vector3(0, 0, -1500);
        m_Self = script;
        script.m_CloseDo = CloseDo;

        UIEventListener.Get(script.m_ReturnBtn).onClick = script.Return;

		script.SetData();
        NGUITools.SetActive(script.gameObject, true);
        script.PlayAnim();

        GData.soundManager.PlaySound("facilitie_levelup", "ResDATA/SOUND", true);

        return script;
    }

    void SetData()
    {
        // The labels show the old and current level. Cost and tech point values are looked up for
        // each level in their tables.
        m_OldLv.text = _STRINGDATA_.GetString(172) + n_OldLevel;
        m_NowLv.text = _STRINGDATA_.GetString(172) + GData.PlayerParams.m_SelfData.nLevel;
        m_CostOldValue.text = _EXPDATA_.g_PartyCostPoint.GetExp(n_OldLevel).ToString();
        m_CostNowValue.text = _EXPDATA_.g_PartyCostPoint.GetExp(GData.PlayerParams.m_SelfData.nLevel).ToString();
        m_TPOldValue.text = _EXPDATA_.g_TechPoint.GetExp(n_OldLevel).ToString();
        m_TPNowValue.text = _EXPDATA_.g_TechPoint.GetExp(GData.PlayerParams.m_SelfData.nLevel).ToString();

        // The comment string id is offset by the current level, e.g. level 12 reads string 6012,
        // followed by a fixed second line.
        m_Comment.text = _STRINGDATA_.GetString((uint)(6000+GData.PlayerParams.m_SelfData.nLevel)) + "\n" + _STRINGDATA_.GetString(5706);
	
		DB_HERO_DATA DB_Hero = GData.PlayerParams.GetMainHero();
        ProtoHero hero = new ProtoHero(DB_Hero);
		
		m_animate.gameObject.SetActive(true);
		
		// Shows the main hero's first "w-" frame and loops the "w-" frames at 8 fps, shifted down
		// by the hero's vertical offset.
		string SpriteName = GData.PlayerParams.GetCharaSDPicID(hero.uXID, hero.bAwakeSDSet)+"w-00";
		string SpriteAtlas = GData.PlayerParams.GetCharaPath(hero.uXID, hero.bAwakeSDSet);
		m_animate.targetSprite.LoadAndSetIconExbyCharaSDPic(SpriteName, SpriteAtlas, true, true);
		
		string SDPicID = GData.PlayerParams.GetCharaSDPicID(hero.uXID, hero.bAwakeSDSet) + "w-";
		
        m_animate.namePrefix = SDPicID;
        m_animate.framesPerSecond = 8;

       m_animate.transform.localPosition= new Vector3(0, -hero.GroupData.nOffsetY, 0f);
       
       m_animate.loop = true;
    }

    /// <summary>
    /// Handler for the return button. On TW, a new level that is a multiple of 5 closes at once.
    /// Crossing from below 11 to 11 or more, with string 170 present and the vote switch on, opens
    /// the rating prompt instead. Example: going from 9 to 11 gives the prompt, but going from 9 to
    /// 10 takes the first branch. Every other case just closes.
    /// </summary>
    void Return(GameObject Obj)
    {
        if (GData.PlayerParams.m_SelfData.nLevel % 5 == 0 && GData.CheckCountry_TW())
        {
            if (m_CloseDo != null)
            {
                m_CloseDo();
                Destroy(gameObject);
            }
        }
        else if ((n_OldLevel < 11) && (GData.PlayerParams.m_SelfData.nLevel >= 11) && _STRINGDATA_.GetString(170) != null && GData.CheckCountry_TW()
            && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.VOTE_BUTTON))
        {
            StartCoroutine(clickFiveStarBtn());
        }
        else if (m_CloseDo != null)
        {
            m_CloseDo();
            Destroy(gameObject);
        }
    }

    IEnumerator clickShareBtn()
    {
        yield break;
    }

    /// <summary>
    /// Reports the share result for the current level with share type 2: cFBType 1 on success, 3 on
    /// failure.
    /// </summary>
    public void FBShareCallBack(bool result)
    {
        if (result)
        {
            NetworkTask.PostPacket(new C2M_FBShare() { cShareType = (byte)2, lValue = GData.PlayerParams.m_SelfData.nLevel, cFBType = 1 });
        }
        else
        {
            NetworkTask.PostPacket(new C2M_FBShare() { cShareType = (byte)2, lValue = GData.PlayerParams.m_SelfData.nLevel, cFBType = 3 });
        }
    }

    public static void OnTimeout(bool bState, object param)
    {

    }

    /// <summary>
    /// Posts the share with text formatted from string 206 with the level, then closes. The result
    /// arrives later through FBShareCallBack.
    /// </summary>
    void clickShareBtnYes()
    {
        string strShareContent = string.Format(_STRINGDATA_.GetString(206), GData.PlayerParams.m_SelfData.nLevel);
        FBImplement.m_self.FBShareMessage(_STRINGDATA_.GetString(205), strShareContent, FBShareCallBack);
        if (m_CloseDo != null)
        {
            m_CloseDo();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Declining the share reports cFBType 2 before closing.
    /// </summary>
    void clickShareBtnNo()
    {
        NetworkTask.PostPacket(new C2M_FBShare() { cShareType = (byte)2, lValue = GData.PlayerParams.m_SelfData.nLevel, cFBType = 2 });
        if (m_CloseDo != null)
        {
            m_CloseDo();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// The yes/no alert is placed at z -1550, 50 beyond the popup's -1500. Its handlers close this
    /// popup.
    /// </summary>
    IEnumerator clickFiveStarBtn()
    {
        AlertYesNo.Create(GData.m_MainPanel.transform,
                new Vector3(0f, 0f, -1550f),
                _STRINGDATA_.GetString(220),
                clickFiveStarBtnYes, clickFiveStarNo, string.Empty, string.Empty, false, false, false, false);
        yield break;
    }

    /// <summary>
    /// Opens the link held in string 170 and reports share type 6 with cFBType 4.
    /// </summary>
    void clickFiveStarBtnYes() // 5星评价的下载链接
    {
        Application.OpenURL(_STRINGDATA_.GetString(170));
        NetworkTask.PostPacket(new C2M_FBShare() { cShareType = (byte)6, lValue = GData.PlayerParams.m_SelfData.nLevel, cFBType = 4 });
        if (m_CloseDo != null)
        {
            m_CloseDo();
        }
        DestroyObject(gameObject);        
    }

    /// <summary>
    /// Declining the rating reports share type 6 with cFBType 2, then closes.
    /// </summary>
    void clickFiveStarNo()
    {
        NetworkTask.PostPacket(new C2M_FBShare() { cShareType = (byte)6, lValue = GData.PlayerParams.m_SelfData.nLevel, cFBType = 2 });
        if (m_CloseDo != null)
        {
            m_CloseDo();
        }
        Destroy(gameObject);
    }
}
