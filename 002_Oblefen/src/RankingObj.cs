/*
 * Displays one row of a ranking board: the main hero's ball icon plus the rank, name, level,
 * condition label and condition value from a RANKING_DATA. Create instantiates the row prefab and
 * Clone reuses an existing row's widgets; SetData must follow either one to fill the widgets. The
 * row's button opens the player's friend-data tip unless the row belongs to the local player or
 * has no account.
 */
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;
using UnityEngine;

public class RankingObj : MonoBehaviour
    {
    public GameObject m_Self;
    public UISprite m_HeroFace;
    public UISprite m_HeroCase;
    public GameObject m_OpenDataBtn;
    public UILabel m_RankingLabel;
    public UILabel m_NameLabel;
    public UILabel m_LevelLabel;
    public UILabel m_ConditionLabel;
    public UILabel m_ConditionValueLabel;
    public Vector3 m_Center;
    public RANKING_DATA m_RankingData = new RANKING_DATA();

    public static RankingObj Create(Transform Parent, Vector3 Pos, RANKING_DATA cRankingData)
        {
        GameObject go = GData.dataLoadManager.LoadObject("RankingObj", "ResGUI/RankingBoardWnd/");
        RankingObj comp = go.GetComponent<RankingObj>();
        comp.transform.parent = Parent;
        comp.transform.localPosition = Pos;
        comp.m_Center = Pos;
        //加入拖曳卷軸
        comp.m_Self.AddComponent<UIDragPanelContents>();
        comp.m_RankingData = cRankingData;
        NGUITools.SetActive(comp.gameObject, true);

        return comp;
        }

    /// <summary>
    /// Adds a second RankingObj to the source's own object and points it at the same widgets, so
    /// its SetData writes into the source's labels; no prefab is loaded.
    /// </summary>
    public static RankingObj Clone(RankingObj src, Vector3 Pos, RANKING_DATA cRankingData)
        {
        RankingObj comp = src.gameObject.AddComponent<RankingObj>();

        comp.m_Self = src.m_Self;
        comp.m_HeroFace = src.m_HeroFace;
        comp.m_HeroCase = src.m_HeroCase;
        comp.m_RankingLabel = src.m_RankingLabel;
        comp.m_NameLabel = src.m_NameLabel;
        comp.m_LevelLabel = src.m_LevelLabel;
        comp.m_ConditionLabel = src.m_ConditionLabel;
        comp.m_ConditionValueLabel = src.m_ConditionValueLabel;
        comp.m_OpenDataBtn = src.m_OpenDataBtn;

        comp.m_RankingData = cRankingData;
        comp.m_Center = Pos;

        return comp;
        }

    // ----- func -----
    public void SetData()
        {
        _HERODATA_ cHeroData = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingData.uMainHeroID);
        // For an unknown hero ID the face and case sprites keep what they showed before, and the
        // text labels are still set.
        if (cHeroData != null)
            {
            // The face is set to zero scale before LoadAndSetIconExbyMercBall loads the ball icon
            // from the group's ball path.
            m_HeroFace.transform.localScale = new Vector3(0f, 0f, 1f);

            _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(cHeroData.uPicid);
            string iconname = GData.PlayerParams.GetGroupCharaPic(cHeroData.id);
            m_HeroFace.LoadAndSetIconExbyMercBall(iconname, heroGroupData.pBallPath);
            m_HeroCase.spriteName = TransData.AttribBallName(cHeroData.cAttrib);
            }

        m_RankingLabel.text = m_RankingData.iRankingInt.ToString();
        m_NameLabel.text = m_RankingData.sNameString;
        m_LevelLabel.text = m_RankingData.sLevelString;
        m_ConditionLabel.text = m_RankingData.sConditionString;
        m_ConditionValueLabel.text = m_RankingData.sConditionValueString;

        // This is an assignment rather than +=, so calling SetData again still leaves a single
        // click handler.
        UIEventListener.Get(m_OpenDataBtn).onClick = OpenFrinedData;
        }

    private void OpenFrinedData(GameObject obj)
        {
        // The tip opens only for a row with friend data whose account ID is non-zero and differs
        // from the local login ID.
        if (m_RankingData.PlayerData != null
            && m_RankingData.PlayerData.dbFriendData != null
            && m_RankingData.PlayerData.dbFriendData.lFAid != 0
            && m_RankingData.PlayerData.dbFriendData.lFAid != GData.PlayerParams.m_SelfData.login_id)
            {
            FriendDataTip.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1260f));
            FriendDataTip.m_Self.m_infotype = FriendDataTip.INFOTYPE.PLAYER;
            FriendDataTip.m_Self.SetData(m_RankingData.PlayerData);
            }
        }
    }
