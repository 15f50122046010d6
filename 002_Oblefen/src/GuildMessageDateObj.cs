/*
 * Fills a date separator label with the zero-padded month and day, e.g. March 5 gives 03/05. The
 * last separator gets one of two extra strings on a new line, picked by bNoMoreMsg.
 */
using TELRELIN;
using System;
using UnityEngine;

public class GuildMessageDateObj : MonoBehaviour
{
    public UILabel m_LabelDate;
    public BoxCollider m_MsgBC;
    public UIDragPanelContents m_DragPanelContent;

    public void UpdateData(long lDateTime, bool bTheLastOne, bool bNoMoreMsg)
    {
        this.UpdateData(new DateTime(lDateTime), bTheLastOne, bNoMoreMsg);
    }

    public void UpdateData(DateTime nowTime, bool bTheLastOne, bool bNoMoreMsg)
    {
        string text = $"{nowTime.Month:00}" + "/" + $"{nowTime.Day:00}";
        if (bTheLastOne)
        {
            text = text + "\n" + TELRELIN.GameData._STRINGDATA_.GetString((uint) (bNoMoreMsg ? 0x1564 : 0x1565));
        }
        this.m_LabelDate.text = text;
    }
}
