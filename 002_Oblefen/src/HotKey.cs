/*
 * A Unity component that turns one main-screen button into a shortcut for a chosen window.
 * UpdateBtn maps an integer to a BtnType and records it. It then passes OnUpdateBtn an icon name,
 * a string-table ID for the caption, and the name of a MainScreen method to message on click.
 * OnUpdateBtn applies the icon, caption and click wiring to this object and sets the new-marker.
 * MainScreen.self is dereferenced for every handled type, so it must be set before UpdateBtn is
 * called.
 */
using TELRELIN;
using System;
using System.Text;
using UnityEngine;
using GameData = TELRELIN.GameData;

/// <summary>
/// 常用ui的btn
/// </summary>
public class HotKey : MonoBehaviour
{
    /// <summary>
    /// 主界面ui显示
    /// </summary>
    public enum BtnType
    {
        /// <summary>
        /// These values are the integers UpdateBtn receives. Only HERO through FRIEND (1–10) have
        /// cases, so 11–16 or any other number leave the button unchanged apart from hiding the
        /// mail counter.
        /// </summary>
        HERO = 1,
        TEAMEDIT = 2,
        STAGE = 3,
        DRAWCARD = 4,
        SHOP = 5,
        INTENSIFY = 6,
        ACHIEVEMENT = 7,
        WORKSHOP = 8,
        BAG = 9,
        FRIEND = 10,
        VOICE = 11,
        ADVENTURE = 12,
        PVP = 13,
        EVENTBOOK = 14,
        MAIL = 15,
        GRIDRANK = 16,
    }
    public BtnType m_BtnType;
    public UISprite m_BtnPic;
    public UILabel m_BtnName;
    /// <summary>
    /// Shown or hidden from OnUpdateBtn's bState, which every call in UpdateBtn passes as false.
    /// </summary>
    public GameObject m_New;
    /// <summary>
    /// Hidden at the start of every UpdateBtn and not shown again anywhere in this class.
    /// </summary>
    public GameObject m_MailNumber;
    public UILabel m_Number;

    void Start()
    { }

    void Update()
    { }

    public void UpdateBtn(int Type)
    {
        // Done before the switch so the counter is off even when Type matches no case.
        m_MailNumber.SetActive(false);
        // For example, 3 becomes STAGE, which loads "StageWndPic", takes caption string 120, and
        // makes a click call OpenMapWnd on MainScreen.
        switch ((BtnType)Type)
        {
            //英雄图签
            case BtnType.HERO:
                m_BtnType = BtnType.HERO;
                OnUpdateBtn("HeroWndPic", 118, "OpenSelectHeroWnd", false, MainScreen.self.gameObject);
                break;
            //队伍编辑
            case BtnType.TEAMEDIT:
                m_BtnType = BtnType.TEAMEDIT;
                OnUpdateBtn("TeamEditWndPic", 133, "OpenTeamEditWnd", false, MainScreen.self.gameObject);
                break;
            //剧情关卡
            case BtnType.STAGE:
                m_BtnType = BtnType.STAGE;
                OnUpdateBtn("StageWndPic", 120, "OpenMapWnd", false, MainScreen.self.gameObject);
                break;
            //招募
            case BtnType.DRAWCARD:
                m_BtnType = BtnType.DRAWCARD;
                OnUpdateBtn("DrawCardWndPic", 119, "OpenDrawCardWnd", false, MainScreen.self.gameObject);
                break;
            //商店
            case BtnType.SHOP:
                m_BtnType = BtnType.SHOP;
                OnUpdateBtn("ShopWndPic", 122, "OpenShopWnd", false, MainScreen.self.gameObject);
                break;
            //强化
            case BtnType.INTENSIFY:
                m_BtnType = BtnType.INTENSIFY;
                OnUpdateBtn("IntensifyWndPic", 124, "OpenIntensifyWnd", false, MainScreen.self.gameObject);
                break;
            //成就
            case BtnType.ACHIEVEMENT:
                m_BtnType = BtnType.ACHIEVEMENT;
                OnUpdateBtn("AchievementWndPic", 123, "OpenAchievementWnd", false, MainScreen.self.gameObject);
                break;
            //工房
            case BtnType.WORKSHOP:
                m_BtnType = BtnType.WORKSHOP;
                OnUpdateBtn("WorkShopWndPic", 121, "OpenWorkShopWnd", false, MainScreen.self.gameObject);
                break;
            //背包
            case BtnType.BAG:
                m_BtnType = BtnType.BAG;
                OnUpdateBtn("ItemWndPic", 134, "OpenBagWnd", false, MainScreen.self.gameObject);
                break;
            //好友
            case BtnType.FRIEND:
                m_BtnType = BtnType.FRIEND;
                OnUpdateBtn("FriendWndPic", 132, "OpenFriendWnd", false, MainScreen.self.gameObject);
                break;

        }

    }
    /// <summary>
    /// Sets icon, localized caption and click target. The click handler is added only once per
    /// button object, and its target and function name are set again on every call.
    /// </summary>
    private void OnUpdateBtn(string BtnPic, uint uTitleID, string pOpenFunc, bool bState, GameObject Obj)
    {
        m_BtnPic.SetIconEx(BtnPic, "main_ui", "ESTDATA/MAIN/", false, true);
        m_BtnName.text = GameData._STRINGDATA_.GetString(uTitleID);
        UIButtonMessage Msg = gameObject.GetComponent<UIButtonMessage>();
        if (Msg == null)
        {
            Msg = gameObject.AddComponent<UIButtonMessage>();
        }
        Msg.target = Obj;
        Msg.functionName = pOpenFunc;
        // With includeChildren false, the click message goes only to the target object and not to
        // its children.
        Msg.trigger = UIButtonMessage.Trigger.OnClick;
        Msg.includeChildren = false;
        m_New.SetActive(bState);
    }
}
