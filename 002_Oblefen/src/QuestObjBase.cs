/*
 * Holds the prefab's widgets: title, cost, end mark, click button and three reward slots, each
 * made of an object, a picture and a label.
 */
using UnityEngine;

public class QuestObjBase : MonoBehaviour
{
    public UILabel m_Title;

    public UILabel m_AchievementPoint;

    public UISprite m_EndMarkPic;

    public GameObject m_EndMark;
    public GameObject m_Achievement;
    public GameObject m_ClickQuestBtn;
    public GameObject[] m_RewardItems = new GameObject[3];
    public UISprite[] m_RewardItemPics = new UISprite[3];
    public UILabel[] m_RewardItemNums = new UILabel[3];

    void Start()
    {
        // When CheckCountry_TI is true, the end mark uses the complete_ti sprite.
        if(GData.CheckCountry_TI())
            m_EndMarkPic.LoadAndSetIconExbyAtlas("complete_ti", "uiWordForTI", true);
    }
}
