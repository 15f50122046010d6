/*
 * Lays out one guild chat bubble from a GuildMsgObj. It stores the message, fills the name, text
 * and HH:mm time, then sizes the frame and collider from the rendered label sizes and loads the
 * sender's hero icons. Whether the sender is the local player decides which side the time label
 * goes on.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using UnityEngine;

public class GuildMessageTalkerObj : MonoBehaviour
{
    public UILabel m_LabelMsg;
    public UILabel m_LabelName;
    public UILabel m_LabelTime;
    public UISprite m_HeroFace;
    public UISprite m_HeroMask;
    public UISprite m_TalkFrame;
    public BoxCollider m_MsgBC;
    public UIDragPanelContents m_DragPanelContent;
    private GuildMsgObj m_MsgObj;
    private bool m_bPlayerSelf;
    private float fTH_FontShift = 5f;
    private float fTH_FrameShift = 10f;

    public GuildMsgObj GetMsgObj()
    {
        return this.m_MsgObj;
    }

    public bool IsPlayerSelf()
    {
        return this.m_bPlayerSelf;
    }

    public void UpdateData(GuildMsgObj msgObj)
    {
        if (msgObj != null)
        {
            this.m_MsgObj = msgObj;
            // Compares the sender's lAid with the local login id; IsPlayerSelf exposes the result.
            this.m_bPlayerSelf = msgObj.lAid == GData.PlayerParams.m_SelfData.login_id;
            this.m_LabelName.text = msgObj.pName;
            this.m_LabelMsg.text = msgObj.pContent;
            this.m_LabelTime.text = new DateTime(msgObj.lTime).ToString("HH:mm");
            // The time label sits 10 units beyond the name's scaled width, to the left for the
            // player's own messages and to the right otherwise.
            float num = (this.m_LabelName.transform.localScale.x * this.m_LabelName.relativeSize.x) + 10f;
            this.m_LabelTime.transform.localPosition = this.m_LabelName.transform.localPosition + new Vector3(this.m_bPlayerSelf ? -num : num, 0f, 0f);
            float num2 = this.m_LabelMsg.transform.localScale.x * this.m_LabelMsg.relativeSize.x;
            float num3 = 30f * this.m_LabelMsg.relativeSize.y;
            if (GData.CheckCountry_TI())
            {
                Vector3 localPosition = this.m_LabelMsg.gameObject.transform.localPosition;
                localPosition.y += this.fTH_FontShift;
                this.m_LabelMsg.gameObject.transform.localPosition = localPosition;
            }
            // The frame is 50 wider than the scaled text and 16 plus 30 per unit of relative
            // height tall; on TI it also gets a fixed upward shift and extra height.
            this.m_TalkFrame.transform.localScale = new Vector3(50f + num2, 16f + num3, 1f);
            if (GData.CheckCountry_TI())
            {
                Vector3 localScale = this.m_TalkFrame.gameObject.transform.localScale;
                Vector3 vector3 = this.m_TalkFrame.gameObject.transform.localPosition;
                vector3.y += this.fTH_FontShift;
                localScale.y += this.fTH_FrameShift;
                this.m_TalkFrame.gameObject.transform.localPosition = vector3;
                this.m_TalkFrame.gameObject.transform.localScale = localScale;
            }
            // The collider grows by 30*(y-1)-2 for multi-unit text and its centre moves down 15
            // per extra unit; at relativeSize.y 3 the size y is 148 and the centre y is -30.
            float num4 = (this.m_LabelMsg.relativeSize.y <= 1f) ? 0f : ((30f * (this.m_LabelMsg.relativeSize.y - 1f)) - 2f);
            this.m_MsgBC.size = new Vector3(720f, 90f + num4, 1f);
            this.m_MsgBC.center = new Vector3(this.m_MsgBC.center.x, (this.m_LabelMsg.relativeSize.y <= 1f) ? 0f : (-15f * (this.m_LabelMsg.relativeSize.y - 1f)), 0f);
            // Text one unit tall or less pivots top-right, and taller text pivots top-left.
            this.m_LabelMsg.pivot = (this.m_LabelMsg.relativeSize.y <= 1f) ? UIWidget.Pivot.TopRight : UIWidget.Pivot.TopLeft;
            ProtoHero hero = new ProtoHero(msgObj.mainHero);
            // Icons load only when the hero has XML data; otherwise the face and mask sprites are
            // left unchanged.
            if (hero.XmlData != null)
            {
                string japanFileName = GData.PlayerParams.GetGroupCharaPic(hero.uXID, hero.bAwakeSet);
                this.m_HeroFace.LoadAndSetIconExbyMercBall(japanFileName, hero.GroupData.pBallPath, null, null);
                this.m_HeroMask.LoadAndSetIconExbyAtlas(TransData.AttribBallName(hero.XmlData.cAttrib), "ui_common01", true);
            }
        }
    }
}
