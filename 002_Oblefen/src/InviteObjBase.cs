/*
 * Holds one invite row's widgets, with three parallel reward slots (object, icon and count label)
 * that InviteObj fills by index.
 */
using UnityEngine;

public class InviteObjBase : MonoBehaviour
{
    public UILabel m_Title;
    public UILabel m_Tip;
    public UILabel m_Counter;
    public GameObject m_EndMark;
    public GameObject m_GetRewardBtn;  
    public GameObject[] m_RewardItems = new GameObject[3];
    public UISprite[] m_RewardItemPics = new UISprite[3];
    public UILabel[] m_RewardItemNums = new UILabel[3];
}
