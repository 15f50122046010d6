/*
 * Displays one PvP ranking row: the main hero's SD picture, a rank label, the name, the level and
 * up to four team hero icons. Create and Clone copy the RANKING_DATA into plain fields such as
 * m_MainHeroID and m_Ranking, and SetData renders from those fields rather than from
 * m_RankingData. m_RankingData is kept for the friend-data tip that the row's button opens.
 */
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Oblefen.Tasks;
using System;
using System.Linq;
using UnityEngine;

public class RankingPVPObj : MonoBehaviour
    {
    public GameObject m_Self;
    public GameObject m_OpenDataBtn;
    public UISprite m_PicSprite;
    public UILabel m_NameLabel;
    public UILabel m_LevelLabel;
    public UILabel m_RankingLabel;
    /// <summary>
    /// Four team slots, indexed alongside m_HeroFace and m_HeroCase; SetData fills or hides each
    /// one.
    /// </summary>
    public GameObject[] m_HeroObj = new GameObject[4];
    public UISprite[] m_HeroFace = new UISprite[4];
    public UISprite[] m_HeroCase = new UISprite[4];
    public _HEROGROUPDATA_ m_GroupData;

    public uint m_MainHeroID; // 主角ID
    public int m_Ranking; // 上的全球排名名次
    public string m_PlayerName; // 玩家名稱
    public string m_PlayerLevel; // 玩家等級
    /// <summary>
    /// Team hero IDs by slot; 0 marks an empty slot.
    /// </summary>
    public uint[] m_TeamMenberID = new uint[0]; // 玩家隊伍

    public Vector3 m_Center;

    public RANKING_DATA m_RankingData = new RANKING_DATA();

    public static RankingPVPObj Create(Transform Parent, Vector3 Pos, RANKING_DATA data)
        {
        GameObject go = GData.dataLoadManager.LoadObject("RankingPVPObj", "ResGUI/RankingBoardWnd/");
        RankingPVPObj comp = go.GetComponent<RankingPVPObj>();
        comp.transform.parent = Parent;
        comp.transform.localPosition = Pos;
        //加入拖曳卷軸
        comp.m_Self.AddComponent<UIDragPanelContents>();
        comp.m_Center = Pos;

        comp.m_MainHeroID = data.uMainHeroID;
        comp.m_Ranking = data.iRankingInt;
        comp.m_PlayerName = data.sNameString;
        // The level text is string 172 followed by the level string from the data.
        comp.m_PlayerLevel = TELRELIN.GameData._STRINGDATA_.GetString(172) + data.sLevelString;
        comp.m_TeamMenberID = data.uPvPTeamHeroID;

        comp.m_RankingData = data;
        NGUITools.SetActive(comp.gameObject, true);

        return comp;
        }

    /// <summary>
    /// Shares the source row's widgets, arrays included, on the same object, so SetData on the
    /// clone redraws the source row.
    /// </summary>
    public static RankingPVPObj Clone(RankingPVPObj src, Vector3 Pos, RANKING_DATA data)
        {
        RankingPVPObj comp = src.gameObject.AddComponent<RankingPVPObj>();

        comp.m_Self = src.m_Self;
        comp.m_PicSprite = src.m_PicSprite;
        comp.m_HeroObj = src.m_HeroObj;
        comp.m_HeroFace = src.m_HeroFace;
        comp.m_HeroCase = src.m_HeroCase;
        comp.m_RankingLabel = src.m_RankingLabel;
        comp.m_NameLabel = src.m_NameLabel;
        comp.m_LevelLabel = src.m_LevelLabel;
        comp.m_GroupData = src.m_GroupData;
        comp.m_OpenDataBtn = src.m_OpenDataBtn;
        comp.m_Center = Pos;
        comp.m_RankingData = data;

        comp.m_MainHeroID = data.uMainHeroID;
        comp.m_Ranking = data.iRankingInt;
        comp.m_PlayerName = data.sNameString;
        comp.m_PlayerLevel = TELRELIN.GameData._STRINGDATA_.GetString(172) + data.sLevelString;
        comp.m_TeamMenberID = data.uPvPTeamHeroID;
        return comp;
        }

    // ----- func -----
    public void SetData()
        {
        _HERODATA_ cHeroData = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(m_MainHeroID);
		// With no hero-table entry, a freshly constructed group record supplies the offset and no
		// picture is loaded. A hero whose group record is missing returns here and leaves every
		// widget untouched.
		var heroGroupData = new _HEROGROUPDATA_();
        if (cHeroData != null)
            {
			heroGroupData = TELRELIN.GameData._GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(cHeroData.uPicid);
			if (heroGroupData == null)
				{
                return;
            	}
            }

        // The picture sits at y = -(nOffsetY + 68); for example, nOffsetY 20 gives -88.
        m_GroupData = heroGroupData;
        // 主角SD
        m_PicSprite.transform.localPosition = new Vector3(0f, (float)-(m_GroupData.nOffsetY + 68), -3f);
        // The SD picture is only loaded when the main hero id exists in the hero table.
        if (cHeroData != null)
        {
            // Loads the first frame ("w-00") of the hero's SD picture from its character path.
            string iconname = GData.PlayerParams.GetCharaSDPicID(cHeroData.id) + "w-00";
            string path = GData.PlayerParams.GetCharaPath(cHeroData.id);
            m_PicSprite.LoadAndSetIconExbyCharaSDPic(iconname, path, false, true);
        }

        // 玩家全球排名
        switch (m_Ranking)
            {
            // Ranks 1 to 3 use their own strings; any other value, 0 included, is formatted into
            // string 8112.
            case 1:
                m_RankingLabel.text = TELRELIN.GameData._STRINGDATA_.GetString(8109);
                break;
            case 2:
                m_RankingLabel.text = TELRELIN.GameData._STRINGDATA_.GetString(8110);
                break;
            case 3:
                m_RankingLabel.text = TELRELIN.GameData._STRINGDATA_.GetString(8111);
                break;
            default:
                m_RankingLabel.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(8112), m_Ranking);
                break;
            }

        // 玩家隊伍
        for (int i = 0; i < 4; i++)
            {
            // A slot is hidden if it lies past the team length, holds ID 0 or names an unknown
            // hero. A team of {101, 0} hides slots 1 to 3 and shows slot 0 only if 101 is in the
            // hero table.
            if (i >= m_TeamMenberID.Count())
                {
                m_HeroObj[i].SetActive(false);
                continue;
                }

            // For a uint this test is true only for 0.
            if (m_TeamMenberID[i] <= 0)
                {
                m_HeroObj[i].SetActive(false);
                continue;
                }

            _HERODATA_ TeamMenberData = TELRELIN.GameData._GAMEDATA_<uint, _HERODATA_>.GetData(m_TeamMenberID[i]);
            if (TeamMenberData == null)
                {
                m_HeroObj[i].SetActive(false);
                continue;
                }

            // The face is set to zero scale before its ball icon load, and the slot is shown only
            // after the icon and the attribute case are set.
            m_HeroFace[i].transform.localScale = new Vector3(0f, 0f, 1f);

            _HEROGROUPDATA_ teamHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(TeamMenberData.uPicid);
            string teamiconname = GData.PlayerParams.GetGroupCharaPic(TeamMenberData.id);
            m_HeroFace[i].LoadAndSetIconExbyMercBall(teamiconname, teamHeroGroupData.pBallPath);
            m_HeroCase[i].spriteName = TransData.AttribBallName(TeamMenberData.cAttrib);
            m_HeroObj[i].SetActive(true);
            }

        m_NameLabel.text = m_PlayerName;
        m_LevelLabel.text = m_PlayerLevel;

        UIEventListener.Get(m_OpenDataBtn).onClick = OpenFrinedData;
        }

    private void OpenFrinedData(GameObject obj)
        {
        // Uses the same check as the other ranking row: the tip opens only for another player with
        // a non-zero account ID.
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
