/*
 * Drives one entry of the main window's menu list. Init stores the entry's TYPE, then fills its
 * sprite and label from fixed per-type atlas names and string-table IDs. A click is forwarded to
 * the owning MainWnd with the same TYPE, so m_MainWnd must be assigned before the entry can be
 * clicked. A QUEST entry also asks MainScreen to refresh quest data when it is initialised.
 */
using UnityEngine;
using GameData = TELRELIN.GameData;

public class MainWndListObj :  MonoBehaviour
{
    public enum TYPE {
        NEWS,
        EVENT,
        QUEST,
        ITEM,
        ADVENTURE,
        GUILD,
        GIFTBOX,
    }
    public UILabel m_Title;
    public UISprite m_Icon;
    public MainWnd m_MainWnd;
    public TYPE m_Type;

    /// <summary>
    /// Looks up the label text in the string table by a fixed ID for each TYPE; a TYPE without a
    /// case leaves the previous text in place.
    /// </summary>
    private void UpdateTitle()
    {
        switch (m_Type)
        {
            case TYPE.NEWS:
                m_Title.text = GameData._STRINGDATA_.GetString(1001);
                break;
            case TYPE.EVENT:
                m_Title.text = GameData._STRINGDATA_.GetString(1002);
                break;
            case TYPE.QUEST:
                m_Title.text = GameData._STRINGDATA_.GetString(1003);
                break;
            case TYPE.ITEM:
                m_Title.text = GameData._STRINGDATA_.GetString(4903);
                break;
            case TYPE.ADVENTURE:
                m_Title.text = GameData._STRINGDATA_.GetString(4201);
                break;
            case TYPE.GUILD:
                m_Title.text = GameData._STRINGDATA_.GetString(1013);
                break;
            case TYPE.GIFTBOX:
                m_Title.text = GameData._STRINGDATA_.GetString(9101);
                break;
        }
    }
    /// <summary>
    /// NEWS through ADVENTURE load their sprites from one atlas, while GUILD and GIFTBOX load
    /// theirs from a second atlas.
    /// </summary>
    private void UpdateIcon()
    {
        switch (m_Type)
        {
            case TYPE.NEWS:
                m_Icon.LoadAndSetIconExbyAtlas("icon_news", "ui_btnmenu");
                break;
            case TYPE.EVENT:
                m_Icon.LoadAndSetIconExbyAtlas("icon_event", "ui_btnmenu");
                break;
            case TYPE.QUEST:
                m_Icon.LoadAndSetIconExbyAtlas("icon_quest", "ui_btnmenu");
                break;
            case TYPE.ITEM:
                m_Icon.LoadAndSetIconExbyAtlas("itemmenu", "ui_btnmenu");
                break;
            case TYPE.ADVENTURE:
                m_Icon.LoadAndSetIconExbyAtlas("advanture", "ui_btnmenu");
                break;
            case TYPE.GUILD:
                m_Icon.LoadAndSetIconExbyAtlas("GuildBtn", "ui16");
                break;
            case TYPE.GIFTBOX:
                m_Icon.LoadAndSetIconExbyAtlas("GiftBox", "ui16");
                break;
        }
    }

    /// <summary>
    /// Reached through NGUI's OnClick message on this object; it passes m_Type back so MainWnd
    /// decides what the entry opens.
    /// </summary>
    private void OnClick()
    {
        m_MainWnd.OnPressBtn(m_Type);
    }

    public void Init(TYPE type)
    {
        m_Type = type;
        UpdateIcon();
        UpdateTitle();
        // The quest refresh runs only after the icon and title are set.
        if (m_Type == TYPE.QUEST)
            MainScreen.self.UpdateQuestData();
    }
}
