/*
 * Builds and fills one row of the PvP battle review list from a PVP_REVIEW_DATA record. Create
 * loads the prefab under a parent, stores the record, wires the review button and then calls Init,
 * which must run after the record is set because every label and sprite is read from it. The
 * pBattle string is used on both paths: it is a comma-separated pair whose first part is the
 * battle index sent to the server and whose second part names the status sprite. Country checks
 * choose between two sets of sprite atlases.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using TELRELIN.GameData;
using GameData = TELRELIN.GameData;



public class PvPReviewObj : MonoBehaviour
{

    public UILabel m_PlayerName;
    public UILabel m_BeforeTime;
    public UILabel m_RankChangeLabel;
    public UISprite m_RankChangeSprite;
    public UISprite m_ResultSprite;
    public UISprite m_HeroFace;
    public UISprite m_HeroCase;
    public UISprite m_StatusSprite;
    public GameObject m_ShowReviewBtn;
    /// <summary>
    /// Set by Create before Init runs; Init and ShowReviewBtn both read it, so neither works before
    /// it is assigned.
    /// </summary>
    PVP_REVIEW_DATA m_ReviewData;
    public static PvPReviewObj Create(Transform parent, Vector3 pos, PVP_REVIEW_DATA cReviewData)
    {
        GameObject obj = GData.dataLoadManager.LoadObject("PvPReviewObj", "ResGUI/MapWnd/");
        PvPReviewObj script = obj.GetComponent<PvPReviewObj>();

        script.transform.parent = parent;

        script.transform.localPosition = pos;
        script.m_ReviewData = cReviewData;

        UIEventListener.Get(script.m_ShowReviewBtn).onClick = script.ShowReviewBtn;

        script.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive(script.gameObject, true);

        // Subtracting from Int64.MaxValue reverses the order, so a newer record with a larger
        // lTime gets a smaller number. Ordering rows by name ascending therefore puts the most
        // recent first.
        Int64 ticket = System.Int64.MaxValue - cReviewData.lTime;
        script.name = ticket.ToString();

        script.Init();

        return script;
    }

    public void ShowReviewBtn(GameObject obj)
    {

        // pBattle must split into exactly two parts, or the click does nothing. The first part
        // goes through Convert.ToInt32, so a non-numeric value throws instead of posting.
        string[] splitStrings = m_ReviewData.pBattle.Split(',');
        if (splitStrings.Count() != 2)
        {
            return;
        }
        NetworkTask.PostPacket(new C2M_SelectPvPReview()
        {
            index = System.Convert.ToInt32(splitStrings[0])
        });

    }

    public void Init()
    {
        m_PlayerName.text = m_ReviewData.sNameString;

        // lTime is read as DateTime ticks and compared with the server's tick clock, not the
        // device clock.
        DateTime befortTime = new DateTime(m_ReviewData.lTime);
        TimeSpan time = new DateTime(GData.PlayerParams.GetServerTimeTicks()) - befortTime;
        // Picks the largest unit whose count is above zero, and each unit has its own format
        // string. For example, 26 hours shows in days and 90 seconds shows in minutes, depending
        // on how Utility.ToInt converts the fractional totals.
        if (Utility.ToInt(time.TotalDays) > 0)
        {
            m_BeforeTime.text = String.Format(GameData._STRINGDATA_.GetString(5269), Utility.ToInt(time.TotalDays));
        }
        else if (Utility.ToInt(time.TotalHours) > 0)
        {
            m_BeforeTime.text = String.Format(GameData._STRINGDATA_.GetString(5268), Utility.ToInt(time.TotalHours));
        }
        else if (Utility.ToInt(time.TotalMinutes) > 0)
        {
            m_BeforeTime.text = String.Format(GameData._STRINGDATA_.GetString(5267), Utility.ToInt(time.TotalMinutes));
        }
        else if (Utility.ToInt(time.TotalSeconds) > 0)
        {
            m_BeforeTime.text = String.Format(GameData._STRINGDATA_.GetString(5266), Utility.ToInt(time.TotalSeconds));
        }
        else
        {
            // A span under one second lands here and shows zero seconds. So does a negative span,
            // where the record is ahead of server time.
            m_BeforeTime.text = String.Format(GameData._STRINGDATA_.GetString(5266), 0);
        }

        // Both branches show iRankingInt unchanged; only the arrow sprite and the result word
        // differ.
        if (m_ReviewData.bResult)
        {
            m_RankChangeLabel.text = m_ReviewData.iRankingInt.ToString();
            m_RankChangeSprite.LoadAndSetIconExbyAtlas("RankDownTip", "ui09");
            if(GData.CheckCountry_TI())
            {
                m_ResultSprite.LoadAndSetIconExbyAtlas("WinIcon_ti", "uiWordForTI");
            }
            else
            {
                m_ResultSprite.LoadAndSetIconExbyAtlas("WinWord", "ui21");
            }
        }
        else
        {
            m_RankChangeLabel.text = m_ReviewData.iRankingInt.ToString();
            m_RankChangeSprite.LoadAndSetIconExbyAtlas("RankUpTip", "ui09");
            if(GData.CheckCountry_TI())
            {
                m_ResultSprite.LoadAndSetIconExbyAtlas("LoseIcon_ti", "uiWordForTI");
            }
            else
            {
                m_ResultSprite.LoadAndSetIconExbyAtlas("LoseWord", "ui21");
            }
        }

        // The second part of pBattle is the status sprite name. For the TI country, the same name
        // with a "_ti" suffix is loaded from the other atlas.
        string[] splitStrings = m_ReviewData.pBattle.Split(',');
        if (splitStrings.Count() == 2)
        {
            if(GData.CheckCountry_TI())
            {
                m_StatusSprite.LoadAndSetIconExbyAtlas(splitStrings[1] + "_ti", "uiWordForTI");
            }
            else
            {
                m_StatusSprite.LoadAndSetIconExbyAtlas(splitStrings[1], "ui09");
            }
            
        }

        _HERODATA_ heroData = _HERODATA_.GetData(m_ReviewData.uMainHeroID);
        // Without hero data, the face and the frame keep their prefab look.
        if (heroData == null)
            return;



        m_HeroFace.transform.localScale = new Vector3(0, 0, 1);
        _HEROGROUPDATA_ groupData = _HEROGROUPDATA_.GetData(heroData.uPicid);
        string group = GData.PlayerParams.GetGroupCharaPic(heroData.id);
        m_HeroFace.LoadAndSetIconExbyMercBall(group, groupData.pBallPath, null);


        // The frame sprite follows the hero's attribute.
        m_HeroCase.spriteName = TransData.AttribBallName(heroData.cAttrib);



    }
}
