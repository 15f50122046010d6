/*
 * Shows one boss entry card with HP, owner, level and remaining time from a DB_BOSSFIGHT_DATA
 * record. Create loads the prefab, places it and stores the record. Updatedata fills the widgets
 * from the record and the boss table, and the challenge button sends the record's iAID.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using System;
public class BossFightObj : GeneralWnd<BossFightObj>
{
    public TELRELIN.Network.Protocols.GameClient.GameServer.DB_BOSSFIGHT_DATA m_DBBossData;
    public Vector3 m_Center;
    public UIFilledSprite m_HPBar;
    public UILabel m_HPText;
    public UILabel m_PlayerName;
    public UILabel m_BossName;
    public UILabel m_SupportList;
    public UILabel m_Level;
    public UISprite m_Bg;

    public GameObject m_ChallengeBtn;

    void Start()
    {
        UIEventListener.Get(m_ChallengeBtn).onClick += OnChallengeBtn;
    }

    public static BossFightObj Create(Transform parentTrans, Vector3 localPos, TELRELIN.Network.Protocols.GameClient.GameServer.DB_BOSSFIGHT_DATA dbbossdata)
    {
        BossFightObj wnd = GData.dataLoadManager.LoadObject("BossFightObj", "ResGUI/BossFightWnd/").GetComponent<BossFightObj>();
        wnd.transform.parent = parentTrans;
        wnd.transform.localPosition = localPos;
        wnd.m_DBBossData = dbbossdata;
        NGUITools.SetActive(wnd.gameObject, true);

        wnd.m_Center = localPos;
        return wnd;
    }

    public void Updatedata()
    {
        // If the boss table has no row for this ID and level, no widgets are updated.
        _BOSSFIGHTDATA_ bossdata = CalculationsData.GetBossDataByIDLV(m_DBBossData.iBossID, m_DBBossData.iBOssLV);
        if (bossdata == null)
            return;
        // For example, 2500 of 10000 HP gives a fill of 0.25.
        m_HPBar.fillAmount = (float)m_DBBossData.iBossHP / (float)bossdata.nHp;
        m_HPText.text = m_DBBossData.iBossHP.ToString() + "/" + bossdata.nHp.ToString();
        m_PlayerName.text = string.Format(_STRINGDATA_.GetString(9303), m_DBBossData.pPlayerName);
        m_BossName.text = bossdata.pName;
        m_Level.text = string.Format(_STRINGDATA_.GetString(179), m_DBBossData.iBOssLV);
        // lBossSurvivalTime is read as DateTime ticks and compared with the server time ticks.
        DateTime bossEndTime = new DateTime(m_DBBossData.lBossSurvivalTime);
        DateTime now = new DateTime(GData.PlayerParams.GetServerTimeTicks());
        TimeSpan ts = bossEndTime - now;
        if (now < bossEndTime)
        {
            // ts.Hours is only the hours component, so 1h25m gives (1, 25) and 40 minutes uses the
            // minutes-only string. After expiry, the label keeps its old text.
            if (ts.Hours == 0)
            {
                m_SupportList.text = String.Format(_STRINGDATA_.GetString(9347), ts.Minutes);
            }
            else
            {
                m_SupportList.text = String.Format(_STRINGDATA_.GetString(9366), ts.Hours, ts.Minutes);
            }
        }
    }

    void OnChallengeBtn(GameObject obj)
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetChallengeBossData bossdata = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetChallengeBossData();
        // The record's iAID is sent as lXID.
        bossdata.lXID = m_DBBossData.iAID;
        NetworkTask.PostPacket(bossdata);
    }
}
