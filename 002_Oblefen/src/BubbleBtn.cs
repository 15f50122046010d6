/*
 * Shows one tappable battle bubble and turns a tap on it into a team command. SetData must run
 * first: it stores the BattleWnd and CBubble, picks the icon, size and optional particle effect
 * from the bubble type, and shows or removes the blocker. Taps reach TouchBubble in two ways:
 * through an NGUI click listener while a NewHandWnd exists, otherwise through a per-frame raycast
 * against m_Collider. TouchBubble sends a TOUCH_BUBBLE command carrying the bubble id, plays a
 * sound and a burst effect, and destroys the bubble. The static g_LastPick is shared by all
 * bubbles, so one pointer position triggers at most one bubble.
 */
using UnityEngine;

using TELRELIN.Battle;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class BubbleBtn : MonoBehaviour
{
    public UISprite m_Hero_Job_Icon;            // 点选泡泡之职业图标

    [HideInInspector]
    public GameObject m_Effect = null;            // 角色对应职业气泡旁环绕特效
    public BoxCollider m_Collider;                // 若无Collider会造成NGUI不统一问题，所以使用自设Collider避免该问题
    public GameObject m_Block;                    // 泡泡阻断用

    private BattleWnd m_BattleWnd;                // 记录BattleWnd进行选泡泡后进行的相关BattleAction动作
    private CBubble m_Bubble;                    // 记录泡泡类型

    /// <summary>
    /// Last pointer position seen, shared by every bubble; the float.MaxValue vector means no
    /// pointer was down and can never equal a real screen position.
    /// </summary>
    private static Vector3 g_LastPick = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

    void Start()
    {
        // 若非新手战，按压泡泡会被Disable
        if (NewHandWnd.m_Self != null)
        {
            // Tutorial path: clicks arrive from NGUI, while Update below stays idle as long as the
            // same window exists.
            UIEventListener.Get(m_Hero_Job_Icon.gameObject).onClick += TouchBubble;
        }
    }

    void Update()
    {
        // While the tutorial window exists, input comes from the click listener added in Start, so
        // the raycast path stands aside.
        if (NewHandWnd.m_Self != null)
        {
            return;
        }

        Vector3 pickPos;
        // A touch wins over the mouse, and any of the three mouse buttons held counts as a press.
        if (Input.touchCount > 0)
        {
            pickPos = Input.GetTouch(0).position;
        }
        else if (Input.GetMouseButton(0) ||
            Input.GetMouseButton(1) ||
            Input.GetMouseButton(2))
        {
            pickPos = Input.mousePosition;
        }
        else
        {
            return;
        }

        // Position unchanged since the previous frame's LateUpdate, or already claimed by another
        // bubble this frame. E.g. a finger resting at (100, 200) triggers on its first frame;
        // LateUpdate then stores (100, 200), and later frames return here until it moves.
        if (g_LastPick == pickPos)
        {
            return;
        }

        Ray ray = GData.m_MainGUICamera.GetComponent<Camera>().ScreenPointToRay(pickPos);
        RaycastHit hit;

        // Tests only this bubble's own collider, with the main GUI camera turning the screen point
        // into a ray.
        if (m_Collider.Raycast(ray, out hit, float.MaxValue))
        {
            // Claims this position before the touch, so bubbles updated later in the same frame
            // see it and return.
            g_LastPick = pickPos;
            TouchBubble(m_Collider.gameObject);
        }
    }

    /// <summary>
    /// Runs after every Update and records the current pointer, so the next frame's Update can tell
    /// a moved pointer from a resting one; the sentinel is restored on release so the next press
    /// always counts.
    /// </summary>
    void LateUpdate()
    {
        if (Input.touchCount > 0)
        {
            g_LastPick = Input.GetTouch(0).position;
        }
        else if (Input.GetMouseButton(0) ||
            Input.GetMouseButton(1) ||
            Input.GetMouseButton(2))
        {
            g_LastPick = Input.mousePosition;
        }
        else
        {
            g_LastPick = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        }
    }

    // 进行点洗泡泡战斗行为
    public void SetData(BattleWnd t_BattleWnd, CBubble bubble)
    {
        m_BattleWnd = t_BattleWnd;
        m_Bubble = bubble;

        m_Hero_Job_Icon.pivot = UIWidget.Pivot.Center;

        // Effects are on unless the stored setting is zero or less; with no saved value the
        // default 1.0 turns them on.
        var playerPrefValue = PlayerPrefs.GetFloat(OnOffBtn.SET_WHAT.BATTLE_EFFECT_VALUE.ToString(), 1.0f) > 0.0f;

        // 设定Bubble属性
        switch (m_Bubble.type)
        {
            // Plain colour, heal and bomb types use the small "_s" effect and shrink the icon to
            // 0.8 of its scale; the "2" types further down use the full effect and keep the icon
            // scale.
            case CBubble.BubbleType.RED: // 红
                {
                    // 设置泡泡
                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6r_s"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_R", "ui04");

                    m_Hero_Job_Icon.transform.localScale *= 0.8f;
                    break;
                }
            case CBubble.BubbleType.GREEN: // 绿
                {
                    // 设置泡泡
                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6g_s"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_G", "ui04");

                    m_Hero_Job_Icon.transform.localScale *= 0.8f;
                    break;
                }
            case CBubble.BubbleType.BLUE: // 蓝
                {
                    // 设置泡泡
                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6b_s"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_B", "ui04");

                    m_Hero_Job_Icon.transform.localScale *= 0.8f;
                    break;
                }
            case CBubble.BubbleType.HEAL: // 黄，辅
                {
                    // 设置泡泡
                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6y_s"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_Heal", "ui04");
                    
                    m_Hero_Job_Icon.transform.localScale *= 0.8f;
                    break;
                }
            case CBubble.BubbleType.BOMB: // 攻击
                {
                    // 设置泡泡

                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6d_s"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_Damage", "ui04");

                    m_Hero_Job_Icon.transform.localScale *= 0.8f;
                    break;
                }
            case CBubble.BubbleType.RED2:
                {
                    // 设置泡泡
                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6r"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_R", "ui04");

                    break;
                }
            case CBubble.BubbleType.GREEN2:
                {
                    // 设置泡泡
                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6g"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_G", "ui04");

                    break;
                }
            case CBubble.BubbleType.BLUE2:
                {
                    // 设置泡泡
                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6b"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_B", "ui04");

                    break;
                }
            case CBubble.BubbleType.HEAL2:
                {
                    // 设置泡泡
                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6y"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_Heal", "ui04");
               
                    break;
                }
            case CBubble.BubbleType.BOMB2:
                {
                    m_Effect = playerPrefValue ? GData.dataLoadManager.LoadParticleObject("6d"): null;
                    m_Hero_Job_Icon.LoadAndSetIconExbyAtlas("BattleIcon_Damage", "ui04");

                    break;
                }
            default:
                // A type not listed removes the bubble at once.
                DestroyImmediate(gameObject);
                break;
        }

        if (m_Effect != null)
        {
            m_Effect.transform.parent = transform;
            // Parented to the bubble and offset -12 on z from its centre.
            m_Effect.transform.localPosition = Vector3.zero + new Vector3(0.0f, 0.0f, -12);
            m_Effect.SetActive(true);

            ParticleScaler.AddParticleScaler(m_Effect);
        }

        // NewHandBattle相关行为
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE) && MainScreen.self.m_BattleWnd.m_BattleAction.m_uWaveID % 100 < 5)
        {
            // The tutorial battle is not yet cleared and the wave number's last two digits are
            // below 5 (e.g. wave 1203 gives 3), so the blocker stays shown; otherwise it is
            // destroyed.
            m_Block.SetActive(true);
        }
        else
        {
            DestroyImmediate(m_Block);
        }
    }

    //  触控泡泡
    private void TouchBubble(GameObject obj)
    {
        // 处于Pause状态时不进行泡泡点击
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE) && NewHandWnd.m_Self != null && !NewHandWnd.m_Self.m_OnlyForBattle.gameObject.activeInHierarchy && Time.timeScale == 0.0f)
        {
            // The tap is ignored only when the tutorial is unfinished, the tutorial window exists
            // without its battle part showing, and time is paused.
            return;
        }

        // The bubble id stored by SetData tells the battle logic which bubble was taken.
        TeamCmd cmd = new TeamCmd(BattleCmd.TOUCH_BUBBLE, m_Bubble.id);
        m_BattleWnd.m_BattleAction.TeamAction(cmd);

        GData.soundManager.PlaySound("unit_sommon", "ResDATA/SOUND", true);

        // 气泡点击后产生气泡消失特效
        GameObject effectObj = GData.dataLoadManager.LoadParticleObject("5");
        // The burst is parented to the bubble's parent, not to the bubble, so it outlives the
        // DestroyImmediate below; z -10 offsets it from the bubble.
        effectObj.transform.parent = transform.parent;
        effectObj.transform.localPosition = transform.localPosition + new Vector3(0.0f, 0.0f, -10);
        effectObj.SetActive(true);

        ParticleScaler.AddParticleScaler(effectObj);

        // NewHandBattle相关行为
        if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.BATTLE))
        {
            // A tap during the unfinished tutorial clears BattleWnd's tutorial stop flag.
            m_BattleWnd.m_bNewHandStop = false;
        }

        // Each bubble can be taken only once.
        DestroyImmediate(gameObject);
    }
}
