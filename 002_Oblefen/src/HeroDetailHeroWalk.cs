/*
 * Animates a small hero sprite in the hero detail view with a per-frame state machine run from
 * Update. SetOpen, SetBackType and SetClose only set a SET_ state; on the next frame that state
 * records the start time, duration and start position, picks the sprite animation prefix, and
 * moves on to its running state. Opening runs the hero to x 320, then it switches at random
 * between idling and walking until SetBackType makes it run to x 720 and SetClose stops it. The
 * animation prefixes change only while m_PHero is set.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;

public class HeroDetailHeroWalk : MonoBehaviour 
{
    public enum ActType
    {
        //OPEN和CLOSE表示这个类的最终状态，动画全部走完选择类型之后，保持在这个状态，SET_XXXX表示定义为这种状态，执行一次之后变为XXXX，出现XXXX的状态完全有SET_XXX来定义
        SET_OPEN,
        OPEN,
        SET_IDLE,
        IDLE,
        SET_WALK,
        WALK,
        SET_BACK,
        BACK,
        SET_CLOSE,
        CLOSE,         
        THINK,
    }
    public GameObject m_Hero;
    public UISprite m_HeroSprite;
    public UISpriteAnimation m_HeroSpriteAnim;
    /// <summary>
    /// Start time and length of the current timed move; the open, walk and back moves all reuse
    /// them.
    /// </summary>
    public float m_fWalkStartTime;
    public float m_fWalkTime;
    public float m_fIdleStartTime;
    public float m_fIdleTime;
    public Vector3 m_StartPos;
    public ProtoHero m_PHero;
    /// <summary>
    /// Walk speed is 100 local units per second along x, because the offset is speed times percent
    /// times duration, which equals speed times elapsed time.
    /// </summary>
    private Vector3 m_PxPS = new Vector3(100, 0, 0);
    /// <summary>
    /// Walk direction; true moves toward negative x.
    /// </summary>
    private bool bFaceLeft = true;
    /// <summary>
    /// Starts in OPEN rather than SET_OPEN, so until SetOpen is called Update runs the open move
    /// with whatever values the timing fields hold.
    /// </summary>
    private ActType m_type = ActType.OPEN;
	// Update is called once per frame
	void Update () 
    {
        switch (m_type)
        {
            // Prefix "w-0" is set here and in SET_IDLE and SET_CLOSE, "r-0" while running or
            // walking, and "h-0" when going back.
            case ActType.SET_OPEN:
                {
                    m_fWalkStartTime = Time.time;
                    m_fWalkTime = 0.5f;
                    m_StartPos = m_Hero.transform.localPosition;
                    if (m_PHero != null)
                    {
                        string t_BaseName = GData.PlayerParams.GetCharaSDPicID(m_PHero.uXID, m_PHero.bAwakeSDSet) + "w-0";
                        m_HeroSpriteAnim.namePrefix = t_BaseName;
                    }
                    m_HeroSprite.MakePixelPerfect();
                    m_Hero.transform.localScale = new Vector3(1, 1, 1);
                    bFaceLeft = true;
                    m_type = ActType.OPEN;
                    break;
                }
            case ActType.OPEN:
                {
                    // Percent is clamped at 1 on the last frame, so the hero lands exactly on x
                    // 320 before idling.
                    float percent = (Time.time - m_fWalkStartTime) / m_fWalkTime;
                    if (percent >= 1.0f)
                    {
                        percent = 1.0f;
                        m_type = ActType.SET_IDLE;
                    }
                    if (m_PHero != null)
                    {
                        string t_BaseName = GData.PlayerParams.GetCharaSDPicID(m_PHero.uXID, m_PHero.bAwakeSDSet) + "r-0";
                        m_HeroSpriteAnim.namePrefix = t_BaseName;
                    }
                    m_HeroSprite.MakePixelPerfect();
                    m_Hero.transform.localPosition = Vector3.Lerp(m_StartPos, new Vector3(320, 0, 0), percent);
                    break;
                }
            case ActType.THINK:
                {
                    // Random.Range with ints excludes the upper bound, so this is an even choice
                    // between walking and idling.
                    if (Random.Range(0, 2) == 0)
                    {
                        m_type = ActType.SET_WALK;
                    }
                    else
                    {
                        m_type = ActType.SET_IDLE;
                    }
                    break;
                }
            case ActType.SET_WALK:
                {
                    m_type = ActType.WALK;
                    m_fWalkStartTime = Time.time;
                    // A walk lasts 1 to 5 seconds, so it covers 100 to 500 units.
                    m_fWalkTime = Random.Range(1.0f, 5.0f);
                    m_StartPos = m_Hero.transform.localPosition;
                    if (m_PHero != null)
                    {
                        string t_BaseName = GData.PlayerParams.GetCharaSDPicID(m_PHero.uXID, m_PHero.bAwakeSDSet) + "r-0";
                        m_HeroSpriteAnim.namePrefix = t_BaseName;
                    }
                    m_HeroSprite.MakePixelPerfect();
                    break;
                }
            case ActType.WALK:
                {
                    float percent = (Time.time - m_fWalkStartTime) / m_fWalkTime;
                    if (percent >= 1.0f)
                    {
                        percent = 1.0f;
                        m_type = ActType.THINK;
                    }

                    // Past 320 from the centre, the position folds back from the edge: walking
                    // left from x 0 for 4 s gives a raw -400, which is drawn at -640 - (-400) =
                    // -240. The mirror scale is set while folded, and the direction flips only
                    // when a walk ends folded, so the next walk heads back.
                    if (bFaceLeft)
                    {
                        if (Mathf.Abs(m_StartPos.x - m_PxPS.x * percent * m_fWalkTime) <= 320)
                        {
                            m_Hero.transform.localPosition = m_StartPos - m_PxPS * percent * m_fWalkTime;
                        }
                        else
                        {
                            m_Hero.transform.localPosition = new Vector3(-640f - (m_StartPos.x - m_PxPS.x * percent * m_fWalkTime), m_StartPos.y, m_StartPos.z);
                            m_Hero.transform.localScale = new Vector3(bFaceLeft?-1:1, 1, 1);
                            if (m_type == ActType.THINK)
                            {
                                bFaceLeft = !bFaceLeft;
                            }
                        }
                    }
                    else
                    {
                        if (Mathf.Abs(m_StartPos.x + m_PxPS.x * percent * m_fWalkTime) <= 320)
                        {
                            m_Hero.transform.localPosition = m_StartPos + m_PxPS * percent * m_fWalkTime;
                        }
                        else
                        {
                            m_Hero.transform.localPosition = new Vector3(640f - (m_StartPos.x + m_PxPS.x * percent * m_fWalkTime), m_StartPos.y, m_StartPos.z);
                            m_Hero.transform.localScale = new Vector3(bFaceLeft ? -1 : 1, 1, 1);
                            if (m_type == ActType.THINK)
                            {
                                bFaceLeft = !bFaceLeft;
                            }
                        }
                    }
                    break;
                }
            case ActType.SET_IDLE:
                {
                    m_type = ActType.IDLE;
                    m_fIdleStartTime = Time.time;
                    // Idle lasts 1 to 2.5 seconds before THINK picks again.
                    m_fIdleTime = Random.Range(1.0f, 2.5f);
                    if (m_PHero != null)
                    {
                        string t_BaseName = GData.PlayerParams.GetCharaSDPicID(m_PHero.uXID, m_PHero.bAwakeSDSet) + "w-0";
                        m_HeroSpriteAnim.namePrefix = t_BaseName;
                    }
                    m_HeroSprite.MakePixelPerfect();
                    break;
                }
            case ActType.IDLE:
                {
                    if (m_fIdleStartTime + m_fIdleTime <= Time.time)
                    {
                        m_type = ActType.THINK;
                    }
                    break;
                }
            case ActType.SET_BACK:
                {
                    m_type = ActType.BACK;
                    m_fWalkStartTime = Time.time;
                    m_fWalkTime = 0.5f;
                    m_StartPos = m_Hero.transform.localPosition;
                    if (m_PHero != null)
                    {
                        string t_BaseName = GData.PlayerParams.GetCharaSDPicID(m_PHero.uXID, m_PHero.bAwakeSDSet) + "h-0";
                        m_HeroSpriteAnim.namePrefix = t_BaseName;
                    }
                    m_HeroSprite.MakePixelPerfect();
                    // Scale -1 mirrors the sprite for the run off to x 720.
                    m_Hero.transform.localScale = new Vector3(-1, 1, 1);
                    break;
                }
            case ActType.BACK:
                {
                    float percent = (Time.time - m_fWalkStartTime) / m_fWalkTime;
                    if (percent >= 1.0f)
                    {
                        percent = 1.0f;
                        m_type = ActType.SET_CLOSE;
                    }
                    m_Hero.transform.localPosition = Vector3.Lerp(m_StartPos, new Vector3(720, 0, 0), percent);
                    break;
                }
            // Restores the unmirrored scale and the left-facing direction, then stays still in
            // CLOSE.
            case ActType.SET_CLOSE:
                {
                    m_Hero.transform.localScale = new Vector3(1, 1, 1);
                    bFaceLeft = true;
                    if (m_PHero != null)
                    {
                        string t_BaseName = GData.PlayerParams.GetCharaSDPicID(m_PHero.uXID, m_PHero.bAwakeSDSet) + "w-0";
                        m_HeroSpriteAnim.namePrefix = t_BaseName;
                    }
                    m_HeroSprite.MakePixelPerfect();
                    m_type = ActType.CLOSE;
                    break;
                }
            case ActType.CLOSE:
                {
                    break;
                }
        }
	}
    /// <summary>
    /// Can be called from any state; the current walk or idle is dropped on the next frame.
    /// </summary>
    public void SetBackType()
    {
        m_type = ActType.SET_BACK;
    }
    public void SetOpen()
    {
        m_type = ActType.SET_OPEN;
    }
    public void SetClose()
    {
        m_type = ActType.SET_CLOSE;
    }
}
