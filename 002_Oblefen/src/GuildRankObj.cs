/*
 * Displays one row of a guild ranking from a RANKING_DATA record. Create loads the row prefab,
 * places it, lets it drag its scroll panel, and stores the record. Clone instead adds a second
 * GuildRankObj component to an existing row's GameObject, reusing that row's widget references
 * with new data. SetData and SetGuildData are two ways of writing the record into the labels, and
 * only SetGuildData connects the detail button to GuildDetailWnd under the ranking board window.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GuildRankObj : GeneralWnd<GuildRankObj> {

    public GameObject m_SelfObj;

    public GameObject m_OpenDataBtn;

    public UILabel m_LabelName;

    public UILabel m_LabelLevel;

    public UILabel m_LabelMemberNum;

    public UILabel m_RankingLabel;

    public UILabel m_RankPoint;

    public Vector3 m_Center;

    public RANKING_DATA m_RankingData = new RANKING_DATA();

    public static GuildRankObj Create(Transform Parent, Vector3 Pos, RANKING_DATA cRankingData)
    {
        GuildRankObj pScript = GData.dataLoadManager.LoadObject("GuildRankObj", "ResGUI/BossFightWnd/").GetComponent<GuildRankObj>();
        pScript.transform.parent = Parent;
        pScript.transform.localPosition = Pos;
        pScript.m_Center = Pos;
        pScript.m_SelfObj.AddComponent<UIDragPanelContents>();

        pScript.m_RankingData = cRankingData;

        NGUITools.SetActive(pScript.gameObject, true);

        return pScript;
    }

    /// <summary>
    /// 复制排行榜数据. 
    /// </summary>
    public static GuildRankObj Clone(GuildRankObj src, Vector3 Pos, RANKING_DATA cRankingData)
    {
        // No new GameObject is made: the new component shares the source's labels, so whichever
        // component fills them last sets the text. Pos is stored only in m_Center, and the
        // transform is not moved.
        GuildRankObj obj = src.gameObject.AddComponent<GuildRankObj>();
        obj.m_SelfObj = src.m_SelfObj;
        obj.m_LabelName = src.m_LabelName;
        obj.m_LabelLevel = src.m_LabelLevel;
        obj.m_LabelMemberNum = src.m_LabelMemberNum;
        obj.m_RankingLabel = src.m_RankingLabel;
        obj.m_RankPoint = src.m_RankPoint;
        obj.m_OpenDataBtn = src.m_OpenDataBtn;
        obj.m_RankingData = cRankingData;

        obj.m_Center = Pos;

        return obj;
    }

    public void SetData()
    {
        m_LabelName.text = m_RankingData.BossFightGuildData.pName;
        // SetData prefixes the level with string 177 and formats the points with string 9313,
        // while SetGuildData writes sLevelString and sConditionValueString unchanged.
        m_LabelLevel.text = _STRINGDATA_.GetString(177) + m_RankingData.sLevelString;
        m_LabelMemberNum.text = string.Format(_STRINGDATA_.GetString(9331), m_RankingData.BossFightGuildData.nNum);
        m_RankingLabel.text = m_RankingData.iRankingInt.ToString();
        m_RankPoint.text = string.Format(_STRINGDATA_.GetString(9313), m_RankingData.sConditionValueString);
    }

    public void SetGuildData()
    {
        m_LabelName.text = m_RankingData.sNameString;
        m_LabelLevel.text = m_RankingData.sLevelString;
        m_LabelMemberNum.text = string.Format(_STRINGDATA_.GetString(9331), m_RankingData.BossFightGuildData.nNum);
        m_RankingLabel.text = m_RankingData.iRankingInt.ToString();
        m_RankPoint.text = m_RankingData.sConditionValueString;
        // Assigned with = rather than +=, so calling this again replaces the click handler instead
        // of adding a second one.
        UIEventListener.Get(m_OpenDataBtn).onClick = OpenGuildData;
    }

    void OpenGuildData(GameObject obj)
    {
        // The detail window is parented to the current RankingBoardWnd instance, and its back-key
        // entry is registered right after it opens.
        GuildDetailWnd.Create(GeneralWnd<RankingBoardWnd>.m_Self.transform, new Vector3(0, 0, -70), m_RankingData.BossFightGuildData, string.Empty);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.GUILD_DETAIL);
    }
}
